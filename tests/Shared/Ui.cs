using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarleVia.CBase;
using Newtonsoft.Json;
using Xunit;

// The tests share tongbu/, logfiles/ and the helpers' static state, as the program does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarleVia.Tests
{
    /// <summary>
    /// Drives FSync as a person would: the files it keeps in tongbu/, its buttons, and the modal
    /// dialogs and message boxes they open, answered from a WinForms timer. The hosts' stand-ins
    /// are those that run.sh starts, named by GARLEVIA_* variables.
    /// </summary>
    static class Ui
    {
        public static readonly string Tongbu = Path.Combine(Application.StartupPath, "tongbu");
        public static readonly string Logs = Path.Combine(Application.StartupPath, "logfiles");

        public static string Env(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? throw new InvalidOperationException(name + " is not set: run the tests by run.sh test");
        }

        /// <summary>Empty tongbu/ and logfiles/ folders, then the given templates and settings.</summary>
        public static void Reset(string dbmsg = null, string appsetting = null)
        {
            foreach (var dir in new[] { Tongbu, Logs })
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(Tongbu);
            if (dbmsg != null) File.WriteAllText(Path.Combine(Tongbu, "dbmsg.xml"), dbmsg);
            if (appsetting != null) File.WriteAllText(Path.Combine(Tongbu, "appsetting.txt"), appsetting);
        }

        /// <summary>appsetting.txt as FSetting saves it, for the stand-ins' SQL Server and SMTP.</summary>
        public static string Settings(string stime, string type = "text")
        {
            var mail = new CMailInfo { fromEmail = "erp@garlevia.test", host = "127.0.0.1", port = int.Parse(Env("GARLEVIA_SMTP_PORT")), pwd = "secret" };
            var setting = new CSetting { dbname = Env("GARLEVIA_SQLSERVER"), zt = "UF001", stime = stime, type = type };
            setting.mailinfo = new AesEncryptionHelper().Encrypt(JsonConvert.SerializeObject(mail));
            return JsonConvert.SerializeObject(setting);
        }

        /// <summary>dbmsg.xml as SaveMsgs writes it.</summary>
        public static string Templates(string[] columns, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (var col in columns) dt.Columns.Add(col);
            foreach (var row in rows) dt.Rows.Add(row);
            return JsonConvert.SerializeObject(dt);
        }

        public static DataTable SavedTemplates()
        {
            return JsonConvert.DeserializeObject<DataTable>(File.ReadAllText(Path.Combine(Tongbu, "dbmsg.xml")));
        }

        public static CSetting SavedSettings()
        {
            return JsonConvert.DeserializeObject<CSetting>(File.ReadAllText(Path.Combine(Tongbu, "appsetting.txt")));
        }

        /// <summary>Runs SQL on the stand-in SQL Server, in the catalog that Settings names.</summary>
        public static int Sql(string sql)
        {
            SqlHelper.connStr = new System.Data.SqlClient.SqlConnectionStringBuilder { DataSource = Env("GARLEVIA_SQLSERVER"), InitialCatalog = "UF001", IntegratedSecurity = true }.ConnectionString;
            return SqlHelper.ExecuteNonQuery(sql);
        }

        /// <summary>The mails in the SMTP stand-in's Maildir that contain the text.</summary>
        public static string[] Mails(string text)
        {
            return Directory.GetFiles(Path.Combine(Env("GARLEVIA_MAILDIR"), "new")).Select(File.ReadAllText).Where(m => m.Contains(text)).ToArray();
        }

        /// <summary>The log files of this month whose names start with the prefix.</summary>
        public static string[] MonthLogs(string prefix)
        {
            var dir = Path.Combine(Logs, DateTime.Now.ToString("yyyy-MM"));
            return Directory.Exists(dir) ? Directory.GetFiles(dir, prefix + "*") : new string[0];
        }

        public static FSync Open()
        {
            var form = new FSync();
            form.Show();
            return form;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>Clicks a button or menu item of the form, answering what it opens (see Act).</summary>
        public static List<string> Click(Form form, string control, params Action<Form>[] answers)
        {
            var item = Get<object>(form, control);
            return Act(() =>
            {
                if (item is ToolStripItem tsi) tsi.PerformClick();
                else ((Button)item).PerformClick();
            }, answers);
        }

        /// <summary>
        /// Runs the action; each modal dialog it opens is handed to the next answer, and each
        /// message box is confirmed (Yes where it asks). Returns the message boxes' texts.
        /// </summary>
        public static List<string> Act(Action action, params Action<Form>[] answers)
        {
            var messages = new List<string>();
            var queue = new Queue<Action<Form>>(answers);
            var handled = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
                if (dialog == null) return;
                handled.Add(dialog);
                if (dialog.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(Get<string>(dialog, "msgbox_text"));
                    dialog.DialogResult = Get<MessageBoxButtons>(dialog, "msgbox_buttons") == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
                }
                else if (queue.Count > 0) queue.Dequeue()(dialog);
                else dialog.Close();
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            Assert.Empty(queue);
            return messages;
        }

        /// <summary>Lets the form's timers run until the condition holds, 5 s at most.</summary>
        public static void PumpUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// 开启同步 with a fast tick until the first send shows in the feed, a second of ticks more,
        /// then 停止. Returns how many clock minutes the ticks fell in (1 or 2).
        /// </summary>
        public static int SyncUntilFed(Form form)
        {
            var first = DateTime.Now.ToString("HH:mm");
            Click(form, "bt_sync");
            var timer = Get<Timer>(form, "timer1");
            Assert.True(timer.Enabled);
            Assert.False(Get<Button>(form, "bt_sync").Enabled);
            timer.Interval = 100;  // instead of waiting 30 s for the tick
            var feed = Get<TextBox>(form, "txt_SendFeedMsg");
            PumpUntil(() => feed.Text != "");
            var more = DateTime.Now.AddSeconds(1);
            PumpUntil(() => DateTime.Now > more);
            Click(form, "bt_stop");
            Assert.False(timer.Enabled);
            Assert.True(Get<Button>(form, "bt_sync").Enabled);
            return first == DateTime.Now.ToString("HH:mm") ? 1 : 2;
        }

        /// <summary>An answer: fills the dialog's named controls, then presses its OK button.</summary>
        public static Action<Form> Fill(params string[] nameValues)
        {
            return dialog =>
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    var control = dialog.Controls.Find(nameValues[i], true).Single();
                    var value = nameValues[i + 1];
                    if (control is NumericUpDown nud) nud.Value = decimal.Parse(value);
                    else if (control is ComboBox cmb) cmb.SelectedItem = value;
                    else if (control is CheckBox ckb) ckb.Checked = bool.Parse(value);
                    else control.Text = value;
                }
                Get<Button>(dialog, "bt_ok").PerformClick();
            };
        }

        /// <summary>Runs the action with a recording xdg-open first on the PATH; returns what it was asked to open.</summary>
        public static string Opened(Action action)
        {
            var bin = Path.Combine(Path.GetTempPath(), "garlevia-open-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            var opened = Path.Combine(bin, "opened.txt");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
            return File.Exists(opened) ? File.ReadAllText(opened).Trim() : null;
        }

        /// <summary>Double-clicks a row of the template grid, as the user does to edit it.</summary>
        public static void DoubleClickRow(DataGridView grid, int row)
        {
            grid.CurrentCell = grid.Rows[row].Cells[0];
            Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, row));
        }
    }
}
