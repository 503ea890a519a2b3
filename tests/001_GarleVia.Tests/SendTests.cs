/*
 * Exercises 001's three sending paths: the sync-now button, the timer and the mail test. Each path
 * runs against a database and a mail server whose contents the tests read back. Every test builds
 * a random eight-character tag into its table names, addresses and subjects, so it picks out only
 * its own rows and mails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GarleVia.Tests
{
    /// <summary>001's sends through the SQL Server and SMTP stand-ins: 马上同步, the timer and the test mail.</summary>
    public class SendTests
    {
        /// <summary>
        /// The "N" format gives hex digits with no hyphens, and the first eight are kept.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void Sync_now_mails_each_template_and_each_sql_row_with_ctomail()
        {
            // The middle row has an empty ctomail, so only rows one and three are expected to be
            // mailed, which makes two mails at 508.
            Ui.Sql($"create table t{tag} (ctomail text, csubject text, cbody text); " +
                   $"insert into t{tag} values ('r1-{tag}@garlevia.test', 'row1', 'b1'), ('', 'row2', 'b2'), ('r3-{tag}@garlevia.test', 'row3', 'b3')");
            // The four templates cover a query on a missing table, a fixed recipient with no
            // query, recipients taken from query rows, and an empty subject that must be reported
            // instead of sent.
            Ui.Reset(Ui.Templates(FSyncTests.Columns,
                new object[] { "0", "坏查询", "select * from no_such_table", "", "坏", "body", "08:30" },
                new object[] { "1", "通知", "", $"a-{tag}@garlevia.test", $"plain-{tag}", "body", "08:30" },
                new object[] { "2", "订单", $"select ctomail, csubject, cbody from t{tag}", "", $"sql-{tag}", "rows", "08:30" },
                new object[] { "3", "无主题", "", $"c-{tag}@garlevia.test", "", "body", "08:30" }), Ui.Settings("08:30"));
            using (var f = Ui.Open())
            {
                Ui.Click(f, "bt_start");
                var feed = Ui.Get<TextBox>(f, "txt_SendFeedMsg").Text;
                // The template lacking a subject is named in the feed by its cbilltype, since it
                // has no subject to show.
                Assert.Contains("无主题 未设置 查询语句、主题、内容等", feed);
                Assert.Contains("坏查询 no such table: no_such_table", feed);
                // A row's feed line is the template subject, then the row's csubject, then the
                // address and the success text.
                Assert.Contains($"sql-{tag} row3 r3-{tag}@garlevia.test 发送成功", feed);
            }
            Assert.Single(Ui.Mails($"plain-{tag}"));
            var rows = Ui.Mails($"sql-{tag}");
            Assert.Equal(2, rows.Length);
            // The mail subject is the template's csubject, a space, then the row's csubject, for
            // example "sql-tag row1".
            Assert.Contains(rows, m => m.Contains($"To: r1-{tag}@garlevia.test") && m.Contains($"Subject: sql-{tag} row1"));
            Assert.Empty(Ui.Mails($"c-{tag}"));
            // Exactly one error log is expected, named Error_ plus twelve digits, and it must
            // mention the template with no subject.
            var error = Assert.Single(Ui.MonthLogs("Error_"));
            Assert.Matches(@"Error_[0-9]{12}\.txt$", error);
            Assert.Contains("无主题", File.ReadAllText(error));
            Assert.Contains($"plain-{tag}", File.ReadAllText(Assert.Single(Ui.MonthLogs("OK_"))));
        }

        [Fact]
        public void Sync_now_checks_the_settings_first()
        {
            // The settings' send-time list is empty, so sync-now must stop at its settings check
            // before any mail goes out.
            Ui.Reset(Ui.Templates(FSyncTests.Columns, new object[] { "1", "通知", "", $"a-{tag}@garlevia.test", $"plain-{tag}", "body", "" }), Ui.Settings(""));
            using (var f = Ui.Open())
            {
                Assert.Equal(new[] { "未配置发送参数2" }, Ui.Click(f, "bt_start"));
            }
            Assert.Empty(Ui.Mails($"plain-{tag}"));
        }

        [Fact]
        public void Timer_sends_the_templates_due_this_minute_until_stopped()
        {
            var now = DateTime.Now;
            // Due covers this minute and the next, so a run that crosses a minute boundary still
            // matches. "Later" is two hours off and must never fire during the run.
            var due = now.ToString("HH:mm") + "," + now.AddMinutes(1).ToString("HH:mm");
            var later = now.AddHours(2).ToString("HH:mm");
            Ui.Reset(Ui.Templates(FSyncTests.Columns,
                new object[] { "1", "到点", "", $"d-{tag}@garlevia.test", $"due-{tag}", "body", due },
                new object[] { "2", "未到", "", $"l-{tag}@garlevia.test", $"later-{tag}", "body", later }), Ui.Settings(due + "," + later));
            int minutes;
            using (var f = Ui.Open())
            {
                minutes = Ui.SyncUntilFed(f);
            }
            // One mail for each minute the ticks fell in, however many ticks that minute had.
            Assert.InRange(Ui.Mails($"due-{tag}").Length, 1, minutes);
            Assert.Empty(Ui.Mails($"later-{tag}"));
        }

        [Fact]
        public void Mail_test_sends_to_the_given_address()
        {
            Ui.Reset(null, Ui.Settings("08:30"));
            using (var f = Ui.Open())
            {
                var shown = Ui.Click(f, "bt_mailtTest", Ui.Fill("txt_tomail", $"t-{tag}@garlevia.test"));
                Assert.Equal(new[] { "测试邮箱发送成功" }, shown);
            }
            // The typed address must appear as the mail's To header.
            Assert.Contains($"To: t-{tag}@garlevia.test", Assert.Single(Ui.Mails($"t-{tag}@")));
        }
    }
}
