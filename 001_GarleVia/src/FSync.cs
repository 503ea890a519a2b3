/*
 * Keeps a table of mail templates, sends mail built from SQL Server query results, and runs either
 * on demand or at scheduled HH:mm times. The templates and settings are stored as JSON files in
 * the tongbu folder under the start directory. initform must run after InitializeComponent: it
 * binds the template table to the grid, wires the button handlers and reads the settings,
 * decrypting the mail account. Bt_sync_Click starts the 30-second timer, and Timer1_Tick hands the
 * rows due this minute to StartSend; the manual run uses StartSend with every row. Every template
 * edit goes through SaveMsgs, which rewrites the template file and rebuilds the global send times
 * in the settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GarleVia.CBase;
using System.IO;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Data.SqlClient;

namespace GarleVia
{
    public partial class FSync : Form
    {
        public FSync()
        {
            InitializeComponent();
            // initform reads and writes the controls created by InitializeComponent, so these two
            // calls must stay in this order.
            initform();
        }
        /// <summary>
        /// Mail account decrypted from cSetting.mailinfo. It stays null until a settings file with
        /// mail text is read or the settings dialog returns one, and checkparams refuses to send
        /// while it is null.
        /// </summary>
        CMailInfo mailInfo = null;
        /// <summary>
        /// Holds the database server, the data set, the joined send times and the encrypted mail
        /// text. It is read from and written back to tongbu\appsetting.txt as JSON.
        /// </summary>
        CSetting cSetting = null;
        /// <summary>
        /// Every file path in this class is built from this folder, so it is set in initform before
        /// any file is touched.
        /// </summary>
        string startPath = null;
        // The minute (yyyy-MM-dd HH:mm) the timer last sent in, so that each minute sends once.
        string lastSendMinute = null;

        private void initform()
        {
            //构建表格
            dgvMsgS.Columns.AddRange(new DataGridViewColumn[] { new DataGridViewTextBoxColumn() { HeaderText = "单据类型",Name = "cbilltype",DataPropertyName = "cbilltype", Width = 120 }
            ,new DataGridViewTextBoxColumn() { HeaderText = "消息SQL" ,Name = "csqlstr",DataPropertyName = "csqlstr",Width = 150},
         new DataGridViewTextBoxColumn() { HeaderText = "通知邮箱",Name = "ctomail", DataPropertyName = "ctomail",Width = 150 },
         new DataGridViewTextBoxColumn() { HeaderText = "主题",Name = "csubject", DataPropertyName = "csubject",Width = 150 },
          new DataGridViewTextBoxColumn() { HeaderText = "内容",Name = "cbody",  DataPropertyName = "cbody",Width = 150},
         new DataGridViewTextBoxColumn() { HeaderText = "发送时间" ,Name = "ctime",DataPropertyName = "ctime",Width = 100}
            });
            dgvMsgS.ReadOnly = true;
            // Only the six columns built above are shown. Without this, the bound table's xh
            // column would also get a grid column.
            dgvMsgS.AutoGenerateColumns = false;
            dgvMsgS.AllowUserToAddRows = false;
            dgvMsgS.MultiSelect = false;
            dgvMsgS.CellDoubleClick += DgvMsgS_CellDoubleClick;
            var dt = new DataTable();
             startPath = Application.StartupPath;
            //确认文件夹是否存在
            if (!System.IO.Directory.Exists(startPath + "\\tongbu")) {
                // The tongbu folder holds both the template file and the settings file, and later
                // saves write into it without checking that it exists.
                Directory.CreateDirectory(startPath + "\\tongbu");
            }
            //读取模板配置
            string path = startPath + "\\tongbu\\dbmsg.xml";
            // The file holds the template table as JSON text, even though it is named .xml.
            if (System.IO.File.Exists(path))
            {
                string file = File.ReadAllText(path);
                if (file != "")
                {

                    dt =JsonConvert.DeserializeObject<DataTable>(file);
                }

            }
            // JSON text "null" deserializes to null. In that case a default table with one sample
            // row is built, and the file is rewritten as JSON only if it already exists.
            if (dt==null)
            {
                dt = new DataTable();
                dt.Columns.Add("xh");
                dt.Columns.Add("cbilltype");
                dt.Columns.Add("csqlstr");
                dt.Columns.Add("ctomail");
                dt.Columns.Add("csubject");
                dt.Columns.Add("cbody");
                dt.Columns.Add("ctime");
                dt.Rows.Add(new object[] { "0", "模拟", "", "", "", "", "" });
                if (System.IO.File.Exists(path))
                {
                    File.Delete(path);
                    File.WriteAllText(path, JsonConvert.SerializeObject(dt));
                }
            }
            // A missing or empty file leaves the column-less table made at the start of this
            // method. It gets the seven template columns but no rows, unlike the null case, which
            // also adds a sample row.
            if (dt != null && dt.Columns.Count == 0)
            {
                dt.Columns.Add("xh");
                dt.Columns.Add("cbilltype");
                dt.Columns.Add("csqlstr");
                dt.Columns.Add("ctomail");
                dt.Columns.Add("csubject");
                dt.Columns.Add("cbody");
                dt.Columns.Add("ctime");
            }
            dt.TableName = "dt_Msg";
            // The grid is bound to this very table, so later handlers cast DataSource back to
            // DataTable and edit its rows in place.
            dgvMsgS.DataSource = dt;
            // The button handlers are attached once here; the timer's Tick handler is attached
            // separately in Bt_sync_Click.
            bt_add.Click += Bt_add_Click;
            bt_del.Click += Bt_del_Click;
            bt_sync.Click += Bt_sync_Click;
            bt_start.Click += Bt_start_Click;
            bt_stop.Click += Bt_stop_Click;
            bt_savemsg.Click += Bt_savemsg_Click;
            bt_mailtTest.Click += Bt_mailtTest_Click;
            bt_logger.Click += Bt_logger_Click;

            stb_setting.Click += Stb_setting_Click;


            //读取配置参数
            string setpath = startPath + "\\tongbu\\appsetting.txt";
            if (System.IO.File.Exists(setpath))
            {
                string settingJson= File.ReadAllText(setpath);
                if (settingJson != "")
                {
                    // A settings file whose text is null leaves cSetting null and the text boxes
                    // empty.
                    cSetting = JsonConvert.DeserializeObject<CSetting>(settingJson);
                    if (cSetting != null)
                    {if (cSetting.mailinfo!="") {

                            // mailinfo holds encrypted JSON. Decrypting it gives the CMailInfo
                            // text, and its sender and SSL flag fill the read-only display.
                            AesEncryptionHelper hpr = new AesEncryptionHelper();
                            var data  = hpr.Decrypt(cSetting.mailinfo);
                            mailInfo = JsonConvert.DeserializeObject<CMailInfo>(data);
                            txt_frommail.Text = mailInfo.fromEmail;
                            ckb_ssl.Checked = mailInfo.enableSsl;
                        }
                        // These text boxes are read-only displays. Their values change only
                        // through the settings dialog or, for the send times, through SaveMsgs.
                        txt_zt.Text = cSetting.zt;
                        txt_dbsrv.Text = cSetting.dbname;
                        txt_synctime.Text = cSetting.stime;
                    }
                }
            }
        }

        private void Bt_logger_Click(object sender, EventArgs e)
        {
            // Logs are kept in one folder per month, named yyyy-MM under logfiles. The folder is
            // created first so it exists before the shell opens it.
            var path = Application.StartupPath + "\\logfiles\\" + DateTime.Now.ToString("yyyy-MM");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            // Mono cannot shell-open a folder on Linux, so there it goes to xdg-open.
            if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + path.Replace('\\', '/') + "\"");
            else Process.Start(path);
        }

        private void Bt_mailtTest_Click(object sender, EventArgs e)
        {
            FMailTest fMailTest = new FMailTest();
            fMailTest.ShowDialog();
            if (fMailTest.DialogResult==DialogResult.OK)
            {
                var tomail = fMailTest.stomail;
                // SendMailHelper reads the account from a static field, so it is set before the
                // send. SendMail returns text, and any result containing -1 counts as a failure
                // and is shown with its text.
                SendMailHelper.cMail = mailInfo;
             var rtn=  SendMailHelper.SendMail("测试邮箱发送", "测试邮箱发送", tomail);
                if (rtn.Contains("-1"))
                {
                    MessageBox.Show("发送失败:"+rtn);

                }
                else
                {
                    MessageBox.Show("测试邮箱发送成功");
                }

            }
        }

        private void Bt_savemsg_Click(object sender, EventArgs e)
        {
            // Because the grid is bound to the table itself, this saves the rows as they are
            // currently held in memory.
            var dt = dgvMsgS.DataSource as DataTable;
            SaveMsgs(dt);
        }


        private void Bt_stop_Click(object sender, EventArgs e)
        {
            StopRun();

        }

        private void SaveMsgs(DataTable dt)
        {
                 // Both files are replaced whole: the old file is deleted and the table is
                 // rewritten as JSON.
                 string path = startPath + "\\tongbu\\dbmsg.xml";
                if (System.IO.File.Exists(path))
                {
                File.Delete(path);
                }
                var sdata = JsonConvert.SerializeObject(dt);

                File.WriteAllText(path, sdata);
                MessageBox.Show("发送内容模板保存成功");
            //重新更新 发送时间 进入统一设置该模板 发送的数据
                    char splitChar = ',';
                      // Example: rows with ctime "08:30,23:00" and "23:00, 07:15" split and trim
                      // to 08:30, 23:00, 23:00, 07:15. Distinct leaves three times, and ordering
                      // by clock time gives 07:15, 08:30, 23:00.
                      var hourMinutes = dt.AsEnumerable()
            .Where(row => row["ctime"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ctime"].ToString().Trim()))
            .SelectMany(row => row["ctime"].ToString().Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                           .Select(t => t.Trim()))
            .Where(time => !string.IsNullOrWhiteSpace(time))
            .Distinct()  // 去除重复
            .OrderBy(time => DateTime.ParseExact(time, "HH:mm", null));
                      // The query above is lazy, so ParseExact runs here. A time that does not
                      // match HH:mm exactly throws at this line, after the template file has
                      // already been written.
                      var synctimes = string.Join(splitChar.ToString(), hourMinutes);
                       

                        // The global send times are always rebuilt from the templates, so whatever
                        // stime was stored before is replaced on each save. Without a settings
                        // file they start one, with no mail account yet.
                        if (cSetting == null) cSetting = new CSetting { mailinfo = "" };
                        // cSetting.stime and txt_synctime are kept in step, so the timer uses the
                        // new list from its next tick.
                        cSetting.stime = synctimes;
                        txt_synctime.Text = synctimes;
                        string setpath = startPath + "\\tongbu\\appsetting.txt";
                        // The old settings file is deleted before the write. If the write fails,
                        // only the in-memory cSetting still holds the settings.
                        if (System.IO.File.Exists(setpath))
                        {
                            File.Delete(setpath);
                        }
                        var sSetting = JsonConvert.SerializeObject(cSetting);
                        try
                        {
                            File.WriteAllText(setpath, sSetting);
                            MessageBox.Show("配置文件保存成功");
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("写入失败,请重置");
                        }
                    

        }

        /// <summary>
        ///设置
        /// </summary>
        private void Stb_setting_Click(object sender, EventArgs e)
        {
            FSetting fm = new FSetting();
            // The dialog starts from the current settings and mail account when they exist.
            if(cSetting!=null) fm.cSetting = cSetting;
            if (mailInfo!=null) fm.cMailInfo = mailInfo;
            fm.ShowDialog();
            if (fm.DialogResult==DialogResult.OK)
            {
                // On OK, both objects are replaced by what the dialog returns.
                this.cSetting = fm.cSetting;
                this.mailInfo= fm.cMailInfo;
                //保存配置信息
                string path = startPath + "\\tongbu\\appsetting.txt";
                if (System.IO.File.Exists(path))
                {
                    File.Delete(path);
                }
             
                // Only cSetting is serialized here; at start-up, initform rebuilds the mail
                // account from its mailinfo text.
                var sSetting = JsonConvert.SerializeObject(cSetting);
                try
                {
                    File.WriteAllText(path, sSetting);
                    MessageBox.Show("保存成功");
                }
                catch (Exception)
                {
                    MessageBox.Show("写入失败,请重置");
                    // A failed write returns before the text boxes are refreshed, although
                    // cSetting and mailInfo in memory already hold the new values.
                    return;
                }
                txt_dbsrv.Text = cSetting.dbname;
                txt_zt.Text = cSetting.zt;
                txt_synctime.Text = cSetting.stime;
                txt_frommail.Text = mailInfo.fromEmail;
                ckb_ssl.Checked = mailInfo.enableSsl;
            }
        }
        private void Bt_start_Click(object sender, EventArgs e)
        {
            // A manual run sends every template row at once, whatever its ctime.
            if (checkparams())
            {
                StartSend();
            }
        }

        private void StopRun()
        {
            // Disabling the timer halts the schedule, and bt_sync is enabled again so the schedule
            // can be restarted.
            timer1.Enabled = false;
            timer1.Stop();
            bt_sync.Enabled = true;
        }
        /// <summary>
        /// 定时器
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            //读取当前HH:MM时间 跟 模块设置的发送时间比较 如果相等开始执行发送
            var now = System.DateTime.Now;
            var currtime = now.ToString("HH:mm");
            // This is a substring test on the joined time list. The run fires whenever the current
            // "HH:mm" text appears anywhere in stime, at the first of the minute's two ticks.
            var currminute = now.ToString("yyyy-MM-dd HH:mm");
            if (cSetting.stime.Contains(currtime) && lastSendMinute != currminute)
            {
              lastSendMinute = currminute;
              // Passing the minute narrows StartSend to the rows whose own ctime lists it.
              StartSend(currtime);
            }
        }
        
        /// <summary>
        /// An empty ctime means a manual run and selects every row. Otherwise a row is chosen when
        /// its ctime text contains the minute; for example, 08:30 matches a row with 07:15,08:30.
        /// </summary>
        private  void StartSend( string ctime="")
        {
            DataTable dt = dgvMsgS.DataSource as DataTable;
            List<DataRow> list = null;
            if (ctime != "")
                list =
    dt.AsEnumerable()
      .Where(row => !row.IsNull("ctime") && row.Field<string>("ctime").Contains(ctime))
      .ToList();
            else
            {
                list = dt.AsEnumerable().ToList();
            }
             
            string mes = "";
            string rest = "";

            // The connection uses Windows integrated authentication to the server in dbname and
            // opens the data set in zt. It is rebuilt on every run, so changed settings apply
            // without a restart.
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder
            {
                InitialCatalog = cSetting.zt,
                IntegratedSecurity = true,
                DataSource = cSetting.dbname
            };
            // SqlHelper and SendMailHelper take their connection and account from static fields,
            // which are set here before the loop uses them.
            SqlHelper.connStr = csb.ConnectionString;

            SendMailHelper.cMail = mailInfo;
            foreach (var item in list)
            {
                // Each template falls into one of three cases. With no subject or body it is
                // reported and skipped. With an empty csqlstr it sends one mail to the template's
                // own ctomail. Otherwise the query result drives one mail per returned row.
                if (string.IsNullOrEmpty(FormatHelper.FormatToString(item["csubject"])) || string.IsNullOrEmpty(FormatHelper.FormatToString(item["cbody"])) )
                {
                    mes += string.Format("{0} 未设置 查询语句、主题、内容等 \r\n", item["cbilltype"]);
                } else if (FormatHelper.FormatToString( item["csqlstr"])=="")
                {
                    //模拟检查 
                    var ctomail = FormatHelper.FormatToString(item["ctomail"]);
                    var csubject = FormatHelper.FormatToString(item["csubject"]);
                    // The send time is appended so each mail shows when it went out.
                    var cbody = FormatHelper.FormatToString(item["cbody"])+"\r\n 发送时间:"+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    var rtn=  SendMailHelper.SendMail(csubject, cbody , ctomail);
                    if (rtn.Contains("-1")) mes += csubject + " " + ctomail + rtn + " \r\n";
                    else
                        rest += csubject + " " + ctomail + " 发送成功 \r\n";

                }else
                {
                    DataTable dts = null;
                    // A query that fails is reported with its error, and the run goes on.
                    try { dts = SqlHelper.ExecuteDataTable(FormatHelper.FormatToString(item["csqlstr"])); }
                    catch (Exception ex) { mes += string.Format("{0} {1} \r\n", item["cbilltype"], ex.Message); continue; }
                    // An empty result is reported by bill type, and no mail goes out for that
                    // template.
                    if (dts == null || dts.Rows.Count < 1)
                    {
                        mes += string.Format("{0} 未查询到内容 \r\n", item["cbilltype"]);
                    }
                    else
                    {
                        //开始发送邮件
                        if (dts.Columns.Contains("ctomail"))
                        {
                            // Only a result with a ctomail column is mailed; without one, the
                            // template sends nothing and adds no message.
                            foreach (DataRow dr in dts.Rows)
                            {
                                // Row value A and template value B give A,B. An empty row value
                                // gives ,B, which the trims reduce to B; when both are empty
                                // nothing is left and the row is skipped.
                                var ctomail = FormatHelper.FormatToString(dr["ctomail"])+ ","+FormatHelper.FormatToString(item["ctomail"]);
                                ctomail = ctomail.TrimEnd(',').TrimStart(',');
                                if (!string.IsNullOrWhiteSpace(ctomail)) {
                                    // The subject and body are the template text followed by the
                                    // per-row csubject and cbody columns from the query result,
                                    // where it has them.
                                    var csubject = FormatHelper.FormatToString(item["csubject"])+" "+ FormatHelper.FormatToString(dts.Columns.Contains("csubject") ? dr["csubject"] : null);
                                    var cbody = FormatHelper.FormatToString(item["cbody"]) + " "+ FormatHelper.FormatToString(dts.Columns.Contains("cbody") ? dr["cbody"] : null) + "\r\n 发送时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                    var rtn = SendMailHelper.SendMail(csubject, cbody, ctomail);
                                    if (rtn.Contains("-1")) mes += csubject + " " + ctomail + rtn + " \r\n";
                                    else
                                        rest += csubject + " " + ctomail + " 发送成功 \r\n";
                                
                                }  
                            }
                        }
                    }
                }



            }
            // The block is put in front of the existing feedback text, so the newest run is shown
            // first.
            var feedMsg = DateTime.Now.ToString("yyyy-MM dd HH:mm") + ":\r\n" + mes + " \r\n "+rest+"\r\n";
            if (mes != "") {
                       // Failures go to the log with level 1 and successes with level 0; an empty
                       // list writes nothing.
                       LogHelper.savelogs(mes, 1);
            }
            if (rest != "")
                LogHelper.savelogs(rest, 0);
            txt_SendFeedMsg.Text = feedMsg + txt_SendFeedMsg.Text;

        }
        
        private void Bt_sync_Click(object sender, EventArgs e)
        {
            if (checkparams())
            {
                timer1.Enabled = true;
                // Removing before adding keeps exactly one Tick handler when the schedule is
                // started again after a stop.
                timer1.Tick -= Timer1_Tick;
                timer1.Tick += Timer1_Tick;
                timer1.Start();
                // bt_sync stays disabled while the timer runs, and StopRun enables it again.
                bt_sync.Enabled = false;


            }

        }

        /// <summary>
        /// 删除
        /// </summary>
        private void Bt_del_Click(object sender, EventArgs e)
        {
            // Any delete stops the schedule first, so the timer does not send from the table while
            // it changes. The user must start the schedule again afterwards.
            StopRun();
            DataTable dt = dgvMsgS.DataSource as DataTable;
            if (dgvMsgS.SelectedRows.Count == 0) return;
            DataGridViewRow row = dgvMsgS.SelectedRows[0];
            DataRowView selectedRow = row.DataBoundItem as DataRowView;
            if (selectedRow != null)
            {
                if (MessageBox.Show("确定要删除选中 的记录吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Rows.Remove takes the row out of the table. SaveMsgs then rewrites the file
                    // and rebuilds the send times without it.
                    dt.Rows.Remove(selectedRow.Row);
                    SaveMsgs(dt);
                }

            }
            
        }
        /// <summary>
        /// 新增 
        /// </summary>
        private void Bt_add_Click(object sender, EventArgs e)
        {
            FMsg f = new FMsg();
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                var tb = dgvMsgS.DataSource as DataTable;
                // The dialog's Msg_item becomes a new row at the end, and the save also refreshes
                // the global send times.
                tb.Rows.Add(f.Msg_item);
                SaveMsgs(tb);
            }
        }
        private void DgvMsgS_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataTable dt = dgvMsgS.DataSource as DataTable;
            DataGridViewRow row = dgvMsgS.CurrentRow;
            // No row is current in an empty grid, and then a double-click on a header does nothing.
            DataRowView selectedRow = row?.DataBoundItem as DataRowView;
            if (selectedRow != null)
            {
                FMsg f = new FMsg();
                // The dialog is filled from the chosen row. On OK, its Msg_item replaces the row's
                // values and the table is saved.
                f.FillMsg(selectedRow.Row);
                f.ShowDialog();
                if (f.DialogResult == DialogResult.OK)
                {
                  
                    // ItemArray replaces all column values by position, so Msg_item must follow
                    // the table's column order.
                    selectedRow.Row.ItemArray = f.Msg_item;
                    SaveMsgs(dt);
                }

            }
        }

        // 检查发送参数是否已配置
        bool checkparams()
        {
            // Returns true only when both objects exist and dbname, zt, stime, fromEmail, host and
            // pwd are all non-empty. The numbered messages show which group is missing: 1 when
            // nothing is loaded, 2 for the database or times, 3 for the mail account.
            bool rest = false;
            if (cSetting==null || mailInfo==null)
            {
                MessageBox.Show("未配置发送参数1");
                return rest;
            }
            else
            {
                if (cSetting != null)
                {
                    if (string.IsNullOrEmpty(cSetting.dbname) || string.IsNullOrEmpty(cSetting.zt) || string.IsNullOrEmpty(cSetting.stime))
                    {
                        MessageBox.Show("未配置发送参数2");
                        return rest;
                    }
                }
                if (mailInfo != null)
                {
                    if (string.IsNullOrEmpty(mailInfo.fromEmail) || string.IsNullOrEmpty(mailInfo.host) || string.IsNullOrEmpty(mailInfo.pwd) || string.IsNullOrEmpty(FormatHelper.FormatToString(mailInfo.pwd)))
                    {
                        MessageBox.Show("未配置发送参数3");
                        return rest;
                    }

                    rest = true;
                }
            }
           
            return rest;
        }






        private void tsmi_show_Click(object sender, EventArgs e)
        {
            // The tray menu brings the form back and restores it from the minimized state.
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void tsmi_hide_Click(object sender, EventArgs e)
        {
            this.Hide();
            // The tray icon stays visible so the form can be shown again from its menu.
            this.notifyIcon1.Visible = true;
        }

        private void FSync_SizeChanged(object sender, EventArgs e)
        {
            // Minimizing keeps the taskbar button and sets the form to be centered. Any other size
            // change calls Show.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                this.ShowInTaskbar = true;
            }
            else
            {

                this.Show();
            }
           
              
        }
    }
}
