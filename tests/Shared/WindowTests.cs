/*
 * Covers FSync behaviour both programs share, each test starting from a reset tongbu/ folder: a
 * template file holding JSON null is rewritten on start and adding a template saves its send time
 * into the settings; the log button creates this month's folder and opens it through xdg-open; and
 * the tray menu hides and restores the window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace GarleVia.Tests
{
    /// <summary>What both programs' FSync hold alike: the start from a null template file, the log folder and tray buttons.</summary>
    public class WindowTests
    {
        [Fact]
        public void Start_rewrites_a_null_template_file_and_add_keeps_the_send_times_without_settings()
        {
            // The template file holds the JSON literal null, not a table.
            Ui.Reset("null");
            using (var f = Ui.Open())
            {
                // On start, a null file is replaced by a template table whose first row has the
                // cbilltype "模拟".
                Assert.Equal("模拟", Ui.SavedTemplates().Rows[0]["cbilltype"]);
                Ui.Click(f, "bt_add", Ui.Fill("txt_cbilltype", "收款", "txt_ctime", "09:00"));
            }
            // The send time is saved to appsetting.txt even though no settings file existed.
            Assert.Equal("09:00", Ui.SavedSettings().stime);
            using (var f = Ui.Open())
            {
                Assert.Equal("09:00", Ui.Get<TextBox>(f, "txt_synctime").Text);
            }
        }

        [Fact]
        public void Log_button_makes_and_opens_the_month_folder()
        {
            Ui.Reset();
            using (var f = Ui.Open())
            {
                // Opened records the path handed to xdg-open, which must be the folder just
                // created.
                var opened = Ui.Opened(() => Ui.Click(f, "bt_logger"));
                var month = Path.Combine(Ui.Logs, DateTime.Now.ToString("yyyy-MM"));
                Assert.True(Directory.Exists(month));
                Assert.Equal(month, opened);
            }
        }

        [Fact]
        public void Tray_menu_hides_and_shows_the_window()
        {
            Ui.Reset();
            using (var f = Ui.Open())
            {
                // Hiding leaves the tray icon visible, so the window can be shown again from its
                // menu.
                Ui.Click(f, "tsmi_hide");
                Assert.False(f.Visible);
                Assert.True(Ui.Get<NotifyIcon>(f, "notifyIcon1").Visible);
                Ui.Click(f, "tsmi_show");
                Assert.True(f.Visible);
                Assert.Equal(FormWindowState.Normal, f.WindowState);
            }
        }
    }
}
