/*
 * Covers the failure paths of the CBase helpers that the send jobs depend on. These are
 * SqlHelper's logging and exceptions, OperatorChose with an empty settings file, SendMailHelper's
 * string codes, and FormatHelper's fallbacks for null and unparsable input.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using GarleVia.CBase;
using Xunit;

namespace GarleVia.Tests
{
    /// <summary>The shared helpers' rules and error paths that the send jobs rest on.</summary>
    public class CBaseTests
    {
        [Fact]
        public void SqlHelper_logs_a_failed_statement_and_raises_a_failed_query()
        {
            Ui.Reset();
            // A failing statement gives -1 and leaves one Errorlog*.txt file holding both the
            // database message and the statement text.
            Assert.Equal(-1, Ui.Sql("insert into no_such_table values (1)"));
            var log = File.ReadAllText(Assert.Single(Directory.GetFiles(Ui.Logs, "Errorlog*.txt")));
            Assert.Contains("no such table: no_such_table", log);
            Assert.Contains("insert into no_such_table values (1)", log);
            // ExecuteDataTable does not return a code: it throws the SqlException with the
            // database message.
            var ex = Assert.Throws<SqlException>(() => SqlHelper.ExecuteDataTable("select * from no_such_table"));
            Assert.Contains("no such table: no_such_table", ex.Message);
        }

        [Fact]
        public void OperatorChose_opens_with_an_empty_settings_file()
        {
            // Even with an empty settings file the chooser still opens, and its dataTable stays
            // null.
            Ui.Reset(null, "");
            using (var f = new OperatorChose("", ""))
            {
                Assert.Null(f.dataTable);
            }
        }

        [Fact]
        public void SendMailHelper_answers_minus_2_without_an_account_field_and_minus_1_when_no_server_answers()
        {
            // With cMail null the result is "-1". With only fromEmail and host set it is "-2".
            // With a full account on port 9, where nothing answers, it is "-1," followed by text.
            SendMailHelper.cMail = null;
            Assert.Equal("-1", SendMailHelper.SendMail("s", "b", "to@garlevia.test"));
            SendMailHelper.cMail = new CMailInfo { fromEmail = "erp@garlevia.test", host = "127.0.0.1" };
            Assert.Equal("-2", SendMailHelper.SendMail("s", "b", "to@garlevia.test"));
            SendMailHelper.cMail = new CMailInfo { fromEmail = "erp@garlevia.test", host = "127.0.0.1", port = 9, pwd = "secret" };
            Assert.StartsWith("-1,", SendMailHelper.SendMail("s", "b", "to@garlevia.test"));
        }

        [Fact]
        public void FormatHelper_turns_null_and_bad_values_into_empty_or_zero()
        {
            Assert.Equal("", FormatHelper.FormatToString(null));
            Assert.Equal("", FormatHelper.FormatToString(DBNull.Value));
            Assert.Equal("12", FormatHelper.FormatToString(12));
            // FormatToInt gives 0 for "12a" and for "" but reads " 7" with its leading space as 7.
            // FormatToDouble likewise gives 0 for "x".
            Assert.Equal(0, FormatHelper.FormatToInt("12a"));
            Assert.Equal(0, FormatHelper.FormatToInt(""));
            Assert.Equal(7, FormatHelper.FormatToInt(" 7"));
            Assert.Equal(0d, FormatHelper.FormatToDouble("x"));
            Assert.Equal(1.5d, FormatHelper.FormatToDouble("1.5"));
        }
    }
}
