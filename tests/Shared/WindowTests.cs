using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace GarleVia.Tests
{
    /// <summary>The log folder and tray buttons, which both programs' FSync hold alike.</summary>
    public class WindowTests
    {
        [Fact]
        public void Log_button_makes_and_opens_the_month_folder()
        {
            Ui.Reset();
            using (var f = Ui.Open())
            {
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
