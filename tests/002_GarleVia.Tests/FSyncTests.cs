/*
 * Drives 002's FSync window. Its templates have nine columns, adding cuserid and cphone, and its
 * settings also hold a send type. The tests cover loading, saving settings, adding, saving,
 * editing by xh, deleting the current row and importing from a file. After each change the saved
 * send-time list must be the sorted union of the templates' times without duplicates, for example
 * 08:00, 08:30 and 17:00 after the import.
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
    /// <summary>002's window: templates and settings kept in tongbu/, and the buttons that edit them.</summary>
    public class FSyncTests
    {
        /// <summary>
        /// These are in FMsg's Msg_item order, so a dialog's result lines up with a table row
        /// column by column.
        /// </summary>
        public static readonly string[] Columns = { "xh", "cbilltype", "csqlstr", "ctomail", "csubject", "cbody", "ctime", "cuserid", "cphone" };

        /// <summary>
        /// The second template's phone is empty.
        /// </summary>
        static string TwoTemplates()
        {
            return Ui.Templates(Columns,
                new object[] { "1", "订单", "", "key-1", "新订单", "请处理", "08:30", "u1", "13800000001" },
                new object[] { "2", "发货", "", "key-2", "发货单", "已发货", "17:00", "u2", "" });
        }

        [Fact]
        public void Start_shows_the_kept_templates_and_settings()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00", "markdown"));
            using (var f = Ui.Open())
            {
                var dt = (DataTable)Ui.Get<DataGridView>(f, "dgvMsgS").DataSource;
                Assert.Equal(new[] { "u1", "u2" }, dt.AsEnumerable().Select(r => r["cuserid"]));
                Assert.Equal("UF001", Ui.Get<TextBox>(f, "txt_zt").Text);
                Assert.Equal("08:30,17:00", Ui.Get<TextBox>(f, "txt_synctime").Text);
                Assert.Equal("erp@garlevia.test", Ui.Get<TextBox>(f, "txt_frommail").Text);
                // sendType is static, so the loaded value outlives this window and carries into
                // later tests in the same process.
                Assert.Equal("markdown", FSync.sendType);
            }
        }

        [Fact]
        public void Setting_saves_the_send_type_and_the_encrypted_mail_account()
        {
            Ui.Reset();
            using (var f = Ui.Open())
            {
                // No port is entered here, so the saved account's port comes from the form's
                // default.
                var shown = Ui.Click(f, "stb_setting", Ui.Fill("txt_dbname", "127.0.0.1,1433", "txt_zt", "UF002", "cmb_type", "markdown",
                    "txt_fromEmail", "push@garlevia.test", "txt_host", "smtp.garlevia.test", "txt_pwd", "code-2"));
                Assert.Equal(new[] { "保存成功" }, shown);
                Assert.Equal("markdown", FSync.sendType);
                Assert.Equal("127.0.0.1,1433", Ui.Get<TextBox>(f, "txt_dbsrv").Text);
            }
            var setting = Ui.SavedSettings();
            Assert.Equal("markdown", setting.type);
            var mail = JsonConvert.DeserializeObject<CMailInfo>(new AesEncryptionHelper().Decrypt(setting.mailinfo));
            // With no port typed, the stored account is expected to carry 25.
            Assert.Equal(new object[] { "push@garlevia.test", 25, "code-2" }, new object[] { mail.fromEmail, mail.port, mail.pwd });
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
                    // "8点" is not HH:mm, so the first OK must be refused before the second fill is
                    // accepted.
                    Ui.Fill("txt_ctime", "8点")(dialog);
                    Ui.Fill("txt_cbilltype", "收款", "txt_ctomail", "key-3", "txt_csubject", "收款单",
                        "txt_cbody", "已收款", "txt_ctime", "23:00, 8:30", "txt_cuserid", "u3", "txt_cphone", "13800000003")(dialog);
                })));
                Assert.Equal("发送时间格式应为 HH:mm，多个用逗号分隔", shown[0]);
            }
            var added = Ui.SavedTemplates().Rows[2];
            // "23:00, 8:30" is trimmed and padded to "23:00,08:30" in the order typed. The cuserid
            // and cphone values are stored as typed.
            Assert.Equal(new object[] { "收款单", "23:00,08:30", "u3", "13800000003" }, new[] { added["csubject"], added["ctime"], added["cuserid"], added["cphone"] });
            // 08:30 and 17:00 plus 23:00 and 08:30 gives 08:30,17:00,23:00 once duplicates are
            // dropped and the times sorted.
            Assert.Equal("08:30,17:00,23:00", Ui.SavedSettings().stime);
        }

        [Fact]
        public void Save_command_writes_the_send_times_of_all_templates()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("09:00"));
            using (var f = Ui.Open())
            {
                // Saving writes the templates first and the settings second, and each shows its
                // own message.
                Assert.Equal(new[] { "发送内容模板保存成功", "配置文件保存成功" }, Ui.Click(f, "bt_savemsg"));
            }
            // The 09:00 kept before is gone, because no template uses it.
            Assert.Equal("08:30,17:00", Ui.SavedSettings().stime);
        }

        [Fact]
        public void Double_click_replaces_the_row_with_the_same_xh()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            using (var f = Ui.Open())
            {
                // Row index 0 is template "1". Only its subject and cuserid are changed.
                Ui.Act(() => Ui.DoubleClickRow(Ui.Get<DataGridView>(f, "dgvMsgS"), 0),
                    Ui.Fill("txt_csubject", "订单提醒", "txt_cuserid", "u1,u9"));
            }
            var saved = Ui.SavedTemplates();
            Assert.Equal(new object[] { "1", "2" }, saved.AsEnumerable().Select(r => r["xh"]));
            // cuserid keeps the comma list exactly as typed, and the untouched cphone survives the
            // replacement.
            Assert.Equal(new object[] { "订单提醒", "u1,u9", "13800000001" }, new[] { saved.Rows[0]["csubject"], saved.Rows[0]["cuserid"], saved.Rows[0]["cphone"] });
        }

        [Fact]
        public void Delete_removes_the_current_template_after_asking()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            using (var f = Ui.Open())
            {
                var grid = Ui.Get<DataGridView>(f, "dgvMsgS");
                // Here the current cell, not a selected row, picks which template is deleted.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                Assert.Equal("确定要删除选中 的记录吗？", Ui.Click(f, "bt_del")[0]);
            }
            Assert.Equal(new object[] { "1" }, Ui.SavedTemplates().AsEnumerable().Select(r => r["xh"]));
            // With template "2" gone, only 08:30 remains.
            Assert.Equal("08:30", Ui.SavedSettings().stime);
        }

        [Fact]
        public void Import_adds_the_new_templates_with_pz01902_as_phone()
        {
            Ui.Reset(TwoTemplates(), Ui.Settings("08:30,17:00"));
            // The file has an .xml name but holds the table as JSON written by Json.NET.
            var file = Path.Combine(Path.GetTempPath(), "garlevia-moban-" + Guid.NewGuid().ToString("N") + ".xml");
            var moban = new DataTable();
            // The import file has no csqlstr column and gives the phone under pz01902.
            foreach (var col in new[] { "xh", "cbilltype", "ctomail", "csubject", "cbody", "ctime", "cuserid", "pz01902" }) moban.Columns.Add(col);
            // xh "2" already exists, so this row must be skipped, while xh "3" is new.
            moban.Rows.Add("2", "重复", "key-9", "不导入", "x", "09:00", "u9", "139");
            moban.Rows.Add("3", "工作日志", "key-3", "日志", "请填写", "8:00", "u3", "13800000003");
            File.WriteAllText(file, JsonConvert.SerializeObject(moban));
            using (var f = Ui.Open())
            {
                Ui.Click(f, "bt_insert", dialog =>
                {
                    Ui.Call(dialog, "LoadMoban", file);
                    // Both file rows are listed in the dialog before import, the duplicate
                    // included.
                    Assert.Equal(2, Ui.Get<DataGridView>(dialog, "dgvMsgS").Rows.Count);
                    Ui.Get<ToolStripButton>(dialog, "stb_ok").PerformClick();
                });
            }
            var saved = Ui.SavedTemplates();
            Assert.Equal(new object[] { "1", "2", "3" }, saved.AsEnumerable().Select(r => r["xh"]));
            // The existing row wins over the duplicate: xh "2" keeps 发货, not 重复.
            Assert.Equal("发货", saved.Rows[1]["cbilltype"]);
            // "8:00" is padded to "08:00", and pz01902 lands in cphone.
            Assert.Equal(new object[] { "日志", "08:00", "13800000003" }, new[] { saved.Rows[2]["csubject"], saved.Rows[2]["ctime"], saved.Rows[2]["cphone"] });
            // csqlstr was missing from the file, so the imported row leaves it null.
            Assert.True(saved.Rows[2].IsNull("csqlstr"));
            // The skipped duplicate's 09:00 is not added to the send times.
            Assert.Equal("08:00,08:30,17:00", Ui.SavedSettings().stime);
        }
    }
}
