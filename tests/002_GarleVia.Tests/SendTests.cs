/*
 * Checks what FSync posts to WeCom webhooks: each test writes templates and settings through Ui,
 * opens the form and presses its buttons, then reads both the feed text box and the JSON lines
 * recorded for the key under GARLEVIA_WECOM_DIR. A fresh tag in table names and message bodies
 * keeps each test's messages apart from earlier runs that share those files.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GarleVia.Tests
{
    /// <summary>002's sends through the SQL Server and WeCom webhook stand-ins.</summary>
    public class SendTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own eight hex
        /// characters.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string key = Ui.Env("GARLEVIA_WECOM_KEY");

        /// <summary>The messages the webhook stand-in took for the key that contain the text.</summary>
        JObject[] Messages(string text)
        {
            // One .jsonl file per webhook key, one posted message per line.
            var file = Path.Combine(Ui.Env("GARLEVIA_WECOM_DIR"), key + ".jsonl");
            // A missing file gives an empty array, so Assert.Empty holds before anything was
            // posted.
            return File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Contains(text)).Select(JObject.Parse).ToArray() : new JObject[0];
        }

        /// <summary>
        /// The type goes into the settings, so both runs check the same sends in each message
        /// format.
        /// </summary>
        [Theory]
        [InlineData("text")]
        [InlineData("markdown")]
        public void Sync_now_posts_each_template_and_each_sql_row_mentioning_the_members(string type)
        {
            // Row1 is addressed to the key; row2 has an empty address and must never be posted.
            Ui.Sql($"create table t{tag} (ctomail text, csubject text, cbody text); " +
                   $"insert into t{tag} values ('{key}', 'row1', 'r1-{tag}'), ('', 'row2', 'r2-{tag}')");
            // Template 1 has no query and its own key, template 2 only a query, and template 3
            // both a query row addressed to an unknown key and its own key.
            Ui.Reset(Ui.Templates(FSyncTests.Columns,
                new object[] { "1", "通知", "", key, "通知", $"plain-{tag}", "08:30", "u1,,u2", "13800000001" },
                new object[] { "2", "订单", $"select ctomail, csubject, cbody from t{tag}", "", "订单", "rows", "08:30", "", "" },
                new object[] { "3", "合并", $"select 'no-such-key' ctomail, 'row3' csubject, 'r3-{tag}' cbody", key, "合并", "both", "08:30", "", "" }), Ui.Settings("08:30", type));
            using (var f = Ui.Open())
            {
                // The send runs inside the click, so the feed is complete once Click returns.
                Ui.Click(f, "bt_start");
                var feed = Ui.Get<TextBox>(f, "txt_SendFeedMsg").Text;
                Assert.Contains("订单 row1 " + key + " 发送成功", feed);
                // The row's key and the template's key are two groups, each posted to alone.
                Assert.Contains("合并 row3 no-such-key发送失败", feed);
                Assert.Contains("合并 row3 " + key + " 发送成功", feed);
            }
            // Only the query-less template carries this text, so exactly one post is expected.
            var plain = Assert.Single(Messages($"plain-{tag}"));
            Assert.Equal(type, (string)plain["msgtype"]);
            var body = plain[type];
            // The mobile list is sent the same way in both formats.
            Assert.Equal(new[] { "13800000001" }, body["mentioned_mobile_list"].Values<string>());
            if (type == "text")
            {
                Assert.Equal($"plain-{tag}", (string)body["content"]);
                // The empty entry between the two commas in "u1,,u2" is dropped.
                Assert.Equal(new[] { "u1", "u2" }, body["mentioned_list"].Values<string>());
            }
            else
            {
                // Markdown puts the mentions into the content after a CRLF instead of a
                // mentioned_list.
                Assert.Equal($"plain-{tag}\r\n<@u1><@u2>", (string)body["content"]);
                Assert.Null(body["mentioned_list"]);
            }
            // A row's message is the template's content, a space, then the row's cbody: "rows r1-"
            // plus the tag.
            Assert.Equal("rows r1-" + tag, (string)Assert.Single(Messages($"r1-{tag}"))[type]["content"]);
            // Row2's empty address means no post at all.
            Assert.Empty(Messages($"r2-{tag}"));
            // Row3 reaches only the template's own key, since its row address failed.
            Assert.Single(Messages($"r3-{tag}"));
        }

        [Fact]
        public void Sync_now_reports_every_template_that_fails()
        {
            // A broken query, two unknown keys and one template with an empty content: none of
            // them can succeed.
            Ui.Reset(Ui.Templates(FSyncTests.Columns,
                new object[] { "0", "坏查询", "select * from no_such_table", key, "坏", "body", "08:30", "", "" },
                new object[] { "1", "通知", "", "no-such-key", $"first-{tag}", "body", "08:30", "", "" },
                new object[] { "2", "订单", "", "other-key", $"second-{tag}", "body", "08:30", "", "" },
                new object[] { "3", "无内容", "", key, "主题", "", "08:30", "", "" }), Ui.Settings("08:30"));
            using (var f = Ui.Open())
            {
                Ui.Click(f, "bt_start");
                var feed = Ui.Get<TextBox>(f, "txt_SendFeedMsg").Text;
                Assert.Contains($"first-{tag} no-such-key发送失败", feed);
                Assert.Contains($"second-{tag} other-key发送失败", feed);
            }
            // All four failures go into a single Error_ file for this month.
            var log = File.ReadAllText(Assert.Single(Ui.MonthLogs("Error_")));
            Assert.Contains($"first-{tag}", log);
            Assert.Contains($"second-{tag}", log);
            Assert.Contains("无内容 未设置 查询语句、主题、内容等", log);
            Assert.Contains("坏查询 no such table: no_such_table", log);
            // No OK_ log is written when nothing was sent.
            Assert.Empty(Ui.MonthLogs("OK_"));
        }

        [Fact]
        public void Timer_posts_the_templates_due_this_minute_until_stopped()
        {
            var now = DateTime.Now;
            // Both this minute and the next, so the template stays due if the clock turns during
            // the run.
            var due = now.ToString("HH:mm") + "," + now.AddMinutes(1).ToString("HH:mm");
            // Two hours on, so this template is never due while the test runs.
            var later = now.AddHours(2).ToString("HH:mm");
            Ui.Reset(Ui.Templates(FSyncTests.Columns,
                new object[] { "1", "到点", "", key, "到点", $"due-{tag}", due, "", "" },
                new object[] { "2", "未到", "", key, "未到", $"later-{tag}", later, "", "" }), Ui.Settings(due + "," + later));
            int minutes;
            using (var f = Ui.Open())
            {
                minutes = Ui.SyncUntilFed(f);
            }
            // One message for each minute the ticks fell in, however many ticks that minute had.
            Assert.InRange(Messages($"due-{tag}").Length, 1, minutes);
            Assert.Empty(Messages($"later-{tag}"));
        }

        [Fact]
        public void Test_send_posts_a_markdown_message_to_the_given_webhook()
        {
            Ui.Reset(null, Ui.Settings("08:30"));
            var url = System.Configuration.ConfigurationManager.AppSettings["webhook"].Replace("@keyid", key);
            // The test message carries no tag, so earlier posts are counted first and only the
            // increase is checked.
            var before = Messages("这是一条测试消息").Length;
            using (var f = Ui.Open())
            {
                // The answer fills the dialog's address and presses OK; the message box text
                // reports the result.
                Assert.Equal(new[] { "发送成功" }, Ui.Click(f, "bt_mailtTest", Ui.Fill("txt_tomail", url)));
                // The same address with an unknown key must fail.
                Assert.Equal(new[] { "发送失败" }, Ui.Click(f, "bt_mailtTest", Ui.Fill("txt_tomail", url.Replace(key, "no-such-key"))));
            }
            var sent = Messages("这是一条测试消息");
            Assert.Equal(before + 1, sent.Length);
            Assert.Equal("markdown", (string)sent.Last()["msgtype"]);
        }
    }
}
