/*
 * Drives 001's FSync window and checks both its controls and what it writes back to disk. Each
 * test starts from given templates and settings, opens a fresh window, then clicks buttons or
 * fills dialogs. Templates use the seven columns in Columns. Whenever templates change, the
 * send-time list stored with the settings is expected to be rebuilt from the templates' ctime
 * values, sorted and without duplicates, and the old list is dropped rather than merged.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarleVia.CBase;
using Newtonsoft.Json;
using Xunit;

namespace GarleVia.Tests
{
    /// <summary>001's window: templates and settings kept in tongbu/, and the buttons that edit them.</summary>
    public class FSyncTests
    {
        /// <summary>
        /// SendTests reuses these columns. The empty-start test compares them as an ordered
        /// sequence, so the order matters as much as the names.
        /// </summary>
        public static readonly string[] Columns = { "xh", "cbilltype", "csqlstr", "ctomail", "csubject", "cbody", "ctime" };

        /// <summary>
        /// Each of the two templates has one send time, 08:30 and 17:00, so every expected
        /// send-time list below can be traced from these two plus the test's own edit.
        /// </summary>
        static string TwoTemplates()
        {
            return Ui.Templates(Columns,
                new object[] { "1", "订单", "", "a@garlevia.test", "新订单", "请处理", "08:30" },
                new object[] { "2", "发货", "", "b@garlevia.test", "发货单", "已发货", "17:00" });
        }

        [Fact]
        public void Start_shows_the_kept_templates_and_settings()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            using (var f = Ui.Open())
            {
                // The grid's DataSource must be a DataTable, or this cast throws and the test
                // fails.
                var dt = (DataTable)Ui.Get<DataGridView>(f, "dgvMsgS").DataSource;
                Assert.Equal(new[] { "订单", "发货" }, dt.AsEnumerable().Select(r => r["cbilltype"]));
                Assert.Equal("erp@garlevia.test", Ui.Get<TextBox>(f, "txt_frommail").Text);
                Assert.False(Ui.Get<CheckBox>(f, "ckb_ssl").Checked);
                Assert.Equal("UF001", Ui.Get<TextBox>(f, "txt_zt").Text);
                Assert.Equal(Ui.Env("GARLEVIA_SQLSERVER"), Ui.Get<TextBox>(f, "txt_dbsrv").Text);
                // The stored send-time list is shown as given, with no reordering.
                Assert.Equal("08:30,17:00", Ui.Get<TextBox>(f, "txt_synctime").Text);
            }
        }

        [Fact]
        public void Start_without_files_gives_an_empty_table_of_the_template_columns()
        {
            Ui.Reset();
            using (var f = Ui.Open())
            {
                var dt = (DataTable)Ui.Get<DataGridView>(f, "dgvMsgS").DataSource;
                // Even with nothing kept, the bound table must carry every column, in this exact
                // order, and no rows.
                Assert.Equal(Columns, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Empty(dt.Rows);
            }
        }

        [Fact]
        public void Setting_saves_the_mail_account_encrypted_and_refreshes_the_fields()
        {
            Ui.Reset();
            using (var f = Ui.Open())
            {
                // txt_fromEmail is the settings field, while txt_frommail is the one shown on the
                // main window. The assertions after the click show that saving copies the new
                // values onto the main window.
                var shown = Ui.Click(f, "stb_setting", Ui.Fill("txt_dbname", "127.0.0.1,1433", "txt_zt", "UF002",
                    "txt_fromEmail", "push@garlevia.test", "txt_host", "smtp.garlevia.test", "nud_port", "465", "txt_pwd", "code-1", "ckb_ssl", "true"));
                Assert.Equal(new[] { "保存成功" }, shown);
                Assert.Equal("push@garlevia.test", Ui.Get<TextBox>(f, "txt_frommail").Text);
                Assert.True(Ui.Get<CheckBox>(f, "ckb_ssl").Checked);
                Assert.Equal("UF002", Ui.Get<TextBox>(f, "txt_zt").Text);
            }
            var saved = File.ReadAllText(Path.Combine(Ui.Tongbu, "appsetting.txt"));
            // The password must not appear as plain text anywhere in appsetting.txt.
            Assert.DoesNotContain("code-1", saved);
            var setting = Ui.SavedSettings();
            // mailinfo decrypts with AesEncryptionHelper to JSON for a CMailInfo, so the whole
            // account is stored as one encrypted object.
            var mail = JsonConvert.DeserializeObject<CMailInfo>(new AesEncryptionHelper().Decrypt(setting.mailinfo));
            // The port typed as "465" comes back as the number 465, and "true" comes back as a
            // bool.
            Assert.Equal(new object[] { "smtp.garlevia.test", 465, "code-1", true }, new object[] { mail.host, mail.port, mail.pwd, mail.enableSsl });
            // A second, fresh window shows the values were written to disk and were not only held
            // by the first window.
            using (var f = Ui.Open())
            {
                Assert.Equal("push@garlevia.test", Ui.Get<TextBox>(f, "txt_frommail").Text);
                Assert.Equal("127.0.0.1,1433", Ui.Get<TextBox>(f, "txt_dbsrv").Text);
            }
        }

        [Fact]
        public void Add_saves_the_template_and_rebuilds_the_send_times()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            using (var f = Ui.Open())
            {
                // Answered from the dialog's own loop, so that Ui's timer answers the message box.
                var shown = Ui.Click(f, "bt_add", dialog => dialog.BeginInvoke((Action)(() =>
                {
                    // "7.05" uses a dot, so it must bring up the HH:mm format message, which is
                    // the first entry at 419, before the second fill's times are accepted.
                    Ui.Fill("txt_ctime", "7.05")(dialog);
                    Ui.Fill("txt_cbilltype", "收款", "txt_ctomail", "c@garlevia.test",
                        "txt_csubject", "收款单", "txt_cbody", "已收款", "txt_ctime", " 23:00, 08:30,7:05")(dialog);
                })));
                // The order is refusal, then the template save, then the settings save: adding
                // writes the templates before the send-time list.
                Assert.Equal(new[] { "发送时间格式应为 HH:mm，多个用逗号分隔", "发送内容模板保存成功", "配置文件保存成功" }, shown);
                // Kept 08:30,17:00 plus the new 23:00,08:30,07:05 gives one 08:30 after dropping
                // duplicates, and sorting yields 07:05,08:30,17:00,23:00.
                Assert.Equal("07:05,08:30,17:00,23:00", Ui.Get<TextBox>(f, "txt_synctime").Text);
            }
            var added = Ui.SavedTemplates().Rows[2];
            // The template keeps its own times in the order typed, only trimmed and padded: "
            // 23:00, 08:30,7:05" becomes "23:00,08:30,07:05".
            Assert.Equal(new object[] { "收款单", "23:00,08:30,07:05" }, new[] { added["csubject"], added["ctime"] });
            // A new template's xh is FMsg's yyyyMMddHHmmssfff stamp, which is seventeen digits.
            Assert.Matches("^[0-9]{17}$", (string)added["xh"]);
            Assert.Equal("07:05,08:30,17:00,23:00", Ui.SavedSettings().stime);
        }

        [Fact]
        public void Save_command_writes_the_table_and_the_send_times_of_all_templates()
        {
            // No template uses 09:00, so getting 08:30,17:00 back shows the list was rebuilt from
            // the templates alone.
            Ui.Reset(TwoTemplates(), Ui.Settings("09:00"));
            using (var f = Ui.Open())
            {
                Ui.Click(f, "bt_savemsg");
            }
            Assert.Equal(2, Ui.SavedTemplates().Rows.Count);
            Assert.Equal("08:30,17:00", Ui.SavedSettings().stime);
        }

        [Fact]
        public void Double_click_edits_the_template_in_place()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            using (var f = Ui.Open())
            {
                // Row index 1 is the 发货 template, so the dialog must open filled with its subject.
                Ui.Act(() => Ui.DoubleClickRow(Ui.Get<DataGridView>(f, "dgvMsgS"), 1), dialog =>
                {
                    Assert.Equal("发货单", dialog.Controls.Find("txt_csubject", true)[0].Text);
                    Ui.Fill("txt_csubject", "发货通知", "txt_ctime", "18:00")(dialog);
                });
            }
            var saved = Ui.SavedTemplates();
            // The xh values and their order are unchanged: the edit replaces row "2" where it
            // stands instead of appending a copy.
            Assert.Equal(new object[] { "1", "2" }, saved.AsEnumerable().Select(r => r["xh"]));
            Assert.Equal(new object[] { "发货通知", "18:00" }, new[] { saved.Rows[1]["csubject"], saved.Rows[1]["ctime"] });
            // 17:00 disappears because no template uses it any more.
            Assert.Equal("08:30,18:00", Ui.SavedSettings().stime);
        }

        [Fact]
        public void Delete_removes_the_selected_template_after_asking()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            using (var f = Ui.Open())
            {
                var grid = Ui.Get<DataGridView>(f, "dgvMsgS");
                grid.Rows[0].Selected = true;
                var shown = Ui.Click(f, "bt_del");
                // The first message must be the confirmation question. The deletion seen
                // afterwards shows it was answered yes.
                Assert.Equal("确定要删除选中 的记录吗？", shown[0]);
            }
            Assert.Equal(new object[] { "2" }, Ui.SavedTemplates().AsEnumerable().Select(r => r["xh"]));
            // Only template "2" remains, so its 17:00 is the whole list.
            Assert.Equal("17:00", Ui.SavedSettings().stime);
        }
    }
}
