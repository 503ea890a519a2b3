/*
 * Keeps a table of message templates, sends them as webhook posts, and schedules the sends.
 * initform loads the templates from tongbu\dbmsg.xml and the settings from tongbu\appsetting.txt.
 * 开启同步 checks the settings with checkparams and starts timer1, whose tick calls StartSend with the
 * current HH:mm. StartSend picks the matching rows and posts each body, either directly or once
 * per result row of the row's SQL, through webhook. It logs the outcome and puts it at the top of
 * the feedback box. SaveMsgs writes both files and rebuilds the schedule from the rows' times. Two
 * static values are shared: SqlHelper.connStr, set before each run of queries, and sendType, which
 * webhook reads.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using GarleVia.CBase;

namespace GarleVia
{
    public partial class FSync : Form
    {
        /// <summary>
        /// Static so that the static webhook method can read it. It is set from cSetting.type at
        /// load and after the settings dialog. Only "markdown" picks the markdown format; any other
        /// value, including empty, sends plain text.
        /// </summary>
        public static string sendType = "";
        /// <summary>
        /// Decrypted from cSetting.mailinfo at load, or returned by the settings dialog. It stays
        /// null when mailinfo is empty, and checkparams then refuses to start the schedule.
        /// </summary>
        CMailInfo mailInfo;
        /// <summary>
        /// Null until appsetting.txt is read, the settings dialog returns, or SaveMsgs creates it.
        /// stime holds the comma-separated HH:mm list that Timer1_Tick matches against.
        /// </summary>
        CSetting cSetting;
        /// <summary>
        /// The application's startup folder; the tongbu folder with both data files sits under it.
        /// </summary>
        string startPath;
        // The minute (yyyy-MM-dd HH:mm) the timer last sent in, so that each minute sends once.
        string lastSendMinute;
        /// <summary>
        /// InitializeComponent must run first, because initform adds columns to and binds the
        /// designer-created grid and text boxes.
        /// </summary>
        public FSync()
        {
            InitializeComponent();
            initform();
        }

        /// <summary>
        /// Sets up the grid, loads the templates and settings, and wires the button handlers. The
        /// templates are loaded before the grid is bound, and the settings only after it.
        /// </summary>
        private void initform()
        {
            // Each DataPropertyName matches a column of the bound table. The table's xh column has
            // no grid column, so it is hidden but kept; the double-click edit and the template
            // import use it as the row key.
            dgvMsgS.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn { HeaderText = "单据类型", Name = "cbilltype", DataPropertyName = "cbilltype", Width = 120 },
                new DataGridViewTextBoxColumn { HeaderText = "消息SQL", Name = "csqlstr", DataPropertyName = "csqlstr", Width = 150 },
                new DataGridViewTextBoxColumn { HeaderText = "通知群ID", Name = "ctomail", DataPropertyName = "ctomail", Width = 150 },
                new DataGridViewTextBoxColumn { HeaderText = "主题", Name = "csubject", DataPropertyName = "csubject", Width = 150 },
                new DataGridViewTextBoxColumn { HeaderText = "内容", Name = "cbody", DataPropertyName = "cbody", Width = 150 },
                new DataGridViewTextBoxColumn { HeaderText = "发送时间", Name = "ctime", DataPropertyName = "ctime", Width = 100 },
                new DataGridViewTextBoxColumn { HeaderText = "成员ID", Name = "cuserid", DataPropertyName = "cuserid", Width = 100 },
                new DataGridViewTextBoxColumn { HeaderText = "成员手机号", Name = "cphone", DataPropertyName = "cphone", Width = 100 }
            });
            dgvMsgS.ReadOnly = true;
            // Must be false before DataSource is set at the end of this method, or binding would
            // add a second set of columns, including one for xh.
            dgvMsgS.AutoGenerateColumns = false;
            dgvMsgS.AllowUserToAddRows = false;
            dgvMsgS.MultiSelect = false;
            dgvMsgS.CellDoubleClick += DgvMsgS_CellDoubleClick;

            var dt = new DataTable();
            startPath = System.Windows.Forms.Application.StartupPath;
            // The folder is created here so that every later write under tongbu has a directory to
            // go into.
            if (!Directory.Exists($@"{startPath}\tongbu"))
            {
                Directory.CreateDirectory($@"{startPath}\tongbu");
            }
            // Despite the .xml extension, the file holds a DataTable serialized as JSON by
            // Newtonsoft, and SaveMsgs writes it the same way.
            var filepath = $@"{startPath}\tongbu\dbmsg.xml";
            if (File.Exists(filepath))
            {
                var mdstr = File.ReadAllText(filepath);
                // An empty file leaves dt as the new, column-less table; the block below gives it
                // its columns.
                if (mdstr != "")
                {
                    dt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(mdstr);
                }
            }
            #region 临时创建datatable
            // A null result from deserializing gives a fresh table with one placeholder row.
            // Rows.Add with seven values leaves cuserid and cphone at their defaults. The file is
            // rewritten, as JSON, only if it already exists.
            if (dt == null)
            {
                dt = new DataTable();
                dt.Columns.Add("xh");
                dt.Columns.Add("cbilltype");
                dt.Columns.Add("csqlstr");
                dt.Columns.Add("ctomail");
                dt.Columns.Add("csubject");
                dt.Columns.Add("cbody");
                dt.Columns.Add("ctime");
                dt.Columns.Add("cuserid");
                dt.Columns.Add("cphone");// 添加列
                dt.Rows.Add("0", "模拟", "", "", "", "", "");
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                    File.WriteAllText(filepath, Newtonsoft.Json.JsonConvert.SerializeObject(dt));
                }
            }
            // A table without columns, from a missing or empty file, gets the same nine columns
            // and no rows. The grid columns and StartSend read cells by these names.
            if (dt != null && dt.Columns.Count == 0)
            {
                dt.Columns.Add("xh");
                dt.Columns.Add("cbilltype");
                dt.Columns.Add("csqlstr");
                dt.Columns.Add("ctomail");
                dt.Columns.Add("csubject");
                dt.Columns.Add("cbody");
                dt.Columns.Add("ctime");
                dt.Columns.Add("cuserid");
                dt.Columns.Add("cphone");
            }
            #endregion
            dt.TableName = "dt_Msg";
            dgvMsgS.DataSource = dt;

            // bt_insert and the tray menu items are wired in the designer instead.
            bt_add.Click += Bt_add_Click;
            bt_del.Click += Bt_del_Click;
            bt_sync.Click += Bt_sync_Click;
            bt_start.Click += Bt_start_Click;
            bt_stop.Click += Bt_stop_Click;
            bt_savemsg.Click += Bt_savemsg_Click;
            bt_mailtTest.Click += Bt_mailtTest_Click;
            bt_logger.Click += Bt_logger_Click;
            stb_setting.Click += Stb_setting_Click;

            var setpath = $@"{startPath}\tongbu\appsetting.txt";
            if (File.Exists(setpath))
            {
                var mdstr = File.ReadAllText(setpath);
                if (mdstr != "")
                {
                    cSetting = Newtonsoft.Json.JsonConvert.DeserializeObject<CSetting>(mdstr);
                    if (cSetting != null)
                    {
                        // mailinfo holds encrypted JSON: it is decrypted first and then
                        // deserialized into CMailInfo, whose sender and SSL flag fill the hidden
                        // controls.
                        if (cSetting.mailinfo != "")
                        {
                            AesEncryptionHelper aes = new AesEncryptionHelper();
                            string decryptedText = aes.Decrypt(cSetting.mailinfo);
                            mailInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<CMailInfo>(decryptedText);
                            txt_frommail.Text = mailInfo.fromEmail;
                            ckb_ssl.Checked = mailInfo.enableSsl;
                        }
                        txt_zt.Text = cSetting.zt;
                        txt_dbsrv.Text = cSetting.dbname;
                        txt_synctime.Text = cSetting.stime;
                        FSync.sendType=cSetting.type;
                    }
                }
                // Centers the form only when a settings file exists, whether or not it could be
                // read.
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Points the static SqlHelper.connStr at the configured server and database with Windows
        /// authentication. Then it selects the sdoa025 rows whose schedule falls on today. oa02510
        /// picks the kind. 1 is every day. 2 is weekly: oa02521 from 0 to 6 maps to DATEPART
        /// weekday 2…7 and then 1, so 0 is Monday under the default DATEFIRST of 7. 3 is monthly,
        /// on day oa02511. 4 is quarterly, on that day in quarter oa02521+1. 5 is yearly on MM-dd.
        /// 6 is a single yyyy-MM-dd date.
        /// </summary>
        private void CheckTime()
        {
            var csb = new System.Data.SqlClient.SqlConnectionStringBuilder
            {
                InitialCatalog = cSetting.zt,
                IntegratedSecurity = true,
                DataSource = cSetting.dbname
            };
            SqlHelper.connStr = csb.ConnectionString;

            var dt_oa025 = SqlHelper.ExecuteDataTable(
"select * from sdoa025 " +
"where(isnull(oa02510, 0) = 1) " +
"or(isnull(oa02510, 0) = 2 " +
"and DATEPART(WEEKDAY, GETDATE()) = " +
"case isnull(oa02521, 0) when 0 then 2 when 1 then 3 when 2 then 4  when 3 then 5 " +
"when 4 then 6 when 5 then 7 when 6 then 1 end) " +
"or(isnull(oa02510, 0) = 3 and isnull(oa02511, 0) = DATEPART(Day, GETDATE())) " +
"or(isnull(oa02510, 0) = 4 and isnull(oa02511, 0) = DATEPART(Day, GETDATE()) " +
"and DATEPART(QUARTER, GETDATE()) = isnull(oa02521, 0) + 1) " +
"or(isnull(oa02510, 0) = 5 and isnull(oa02511, 0) = FORMAT(GETDATE(), 'MM-dd')) " +
"or(isnull(oa02510, 0) = 6 and isnull(oa02511, 0) = FORMAT(GETDATE(), 'yyyy-MM-dd')) "
);

            // For each scheduled row, it compares oa02522 against the ctime cell of the first grid
            // row whose type contains 工作日志. This runs on the System.Timers thread that
            // Bt_sync_Click started.
            for (int i = 0; i < dt_oa025.Rows.Count; i++)
            {
                DataGridViewRow dr = dgvMsgS.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => !row.IsNewRow && row.Cells["cbilltype"].Value != null && row.Cells["cbilltype"].Value.ToString().Contains("工作日志"));
                string oa02522 = dt_oa025.Rows[i]["oa02522"].ToString();
                if (dr.Cells["ctime"].Value.ToString().Contains(oa02522))
                {
                }
            }
        }

        private void Bt_logger_Click(object sender, EventArgs e)
        {
            // There is one log folder per month, such as logfiles\2024-05. It is created before
            // opening, so the open never targets a missing path.
            var filepath = $@"{System.Windows.Forms.Application.StartupPath}\logfiles\{DateTime.Now.ToString("yyyy-MM")}";
            if (!Directory.Exists(filepath)) Directory.CreateDirectory(filepath);
            // Mono cannot shell-open a folder on Linux, so there it goes to xdg-open.
            if (Environment.OSVersion.Platform == PlatformID.Unix) System.Diagnostics.Process.Start("xdg-open", $"\"{filepath.Replace('\\', '/')}\"");
            else System.Diagnostics.Process.Start(filepath);
        }

        /// <summary>
        /// Asks for a full webhook URL in FMailTest; stomail is used as the URL as is, not as a key
        /// to substitute. Then it posts a fixed markdown test message and reports success only when
        /// the reply's errcode is 0.
        /// </summary>
        private void Bt_mailtTest_Click(object sender, EventArgs e)
        {
            FMailTest fs = new FMailTest(true);
            fs.ShowDialog();
            string url = fs.stomail;
            var data = new
            {
                msgtype = "markdown",
                markdown = new { content = "这是一条测试消息" }
            };

            string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
            // The payload is built whatever the dialog result is, but it is only posted when the
            // dialog returns OK.
            if (fs.DialogResult == DialogResult.OK)
            {
                using (WebClient webClient = new System.Net.WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                    // 发送POST请求
                    byte[] responseBytes = webClient.UploadData(url, "POST", bytes);

                    // 处理响应
                    string responseJson = System.Text.Encoding.UTF8.GetString(responseBytes);
                    JObject responseObj = JObject.Parse(responseJson);
                    int errcode = responseObj.Value<int>("errcode");
                    if (errcode == 0)
                    {
                        MessageBox.Show("发送成功");
                    }
                    else
                    {
                        MessageBox.Show("发送失败");
                    }
                }
            }
        }
        public static string webhook(string text,string token,string userid,string phone)
        {
            
            try
            {
                #region 封装
                string webhook = System.Configuration.ConfigurationManager.AppSettings["webhook"];
                // 构建数据
                JObject obj = new JObject();
                // Splits on commas and drops entries that are only whitespace, without trimming
                // the rest. For example, "u1,,u2 " gives ["u1", "u2 "].
                string[] cuseridarr =string.IsNullOrEmpty(userid) ? new string[0] : userid.Split(',').Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
                string[] cphonearr = string.IsNullOrEmpty(phone) ? new string[0] : phone.Split(',').Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
                // In markdown, user mentions become <@id> tags on a new line after the text. For
                // example, userid "a,b" gives text + "\r\n<@a><@b>". Phone numbers still go into
                // mentioned_mobile_list.
                if (sendType == "markdown")
                {
                    obj["msgtype"] = "markdown";
                    JObject objtext = new JObject();
                    string at_text = "";
                    for (int i = 0; i < cuseridarr.Length; i++)
                    {
                        at_text += @"<@" + cuseridarr[i] + ">";
                    }
                    objtext["content"] = text;
                    if (cuseridarr.Length != 0)
                    {
                        text = text + "\r\n" + at_text;
                        objtext["content"] = text;
                    }
                    if (cphonearr.Length != 0)
                        objtext["mentioned_mobile_list"] = JArray.FromObject(cphonearr);
                    obj["markdown"] = objtext;
                }
                else
                {
                    // In text mode, the user ids go into the mentioned_list array and the content
                    // stays unchanged.
                    obj["msgtype"] = "text";
                    JObject objtext = new JObject();
                    objtext["content"] = text;
                    // 选填参数
                    if (cuseridarr.Length != 0)
                        objtext["mentioned_list"] = JArray.FromObject(cuseridarr);
                    if (cphonearr.Length != 0)
                        objtext["mentioned_mobile_list"] = JArray.FromObject(cphonearr);
                    obj["text"] = objtext;
                }

                string data = obj.ToString();

                #region 转换为字节
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                // The token, which is a template's ctomail key, is substituted into the URL, so
                // each key addresses its own target.
                var sendurl = webhook.Replace("@keyid", token);
                #endregion
                #endregion
                //URL post方式发送数据
                using (System.Net.WebClient webClient = new System.Net.WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                    // 发送POST请求
                    byte[] responseBytes = webClient.UploadData(sendurl, "POST", bytes);

                    // 处理响应
                    string responseJson = System.Text.Encoding.UTF8.GetString(responseBytes);
                    JObject responseObj = JObject.Parse(responseJson);
                    int errcode = responseObj.Value<int>("errcode");
                    if (errcode == 0)
                    {
                        return "发送成功";

                    }
                    else
                    {
                        return "发送失败";
                    }
                }
            }
            catch
            {
                return "发送失败";
            }

        }
        /// <summary>
        /// Saves the grid's bound table as it is now, which includes unsaved edits from the
        /// double-click dialog.
        /// </summary>
        private void Bt_savemsg_Click(object sender, EventArgs e)
        {
            DataTable dt = (dgvMsgS.DataSource as DataTable);
            SaveMsgs(dt);
        }

        private void Bt_stop_Click(object sender, EventArgs e)
        {
            StopRun();
        }

        /// <summary>
        /// Overwrites the template file, then derives the schedule from the rows' times and
        /// rewrites the settings file. Each write deletes the old file first. A success box is
        /// shown after each file.
        /// </summary>
        private void SaveMsgs(DataTable dt)
        {
            var filepath = $@"{startPath}\tongbu\dbmsg.xml";
            if (System.IO.File.Exists(filepath))
            {
                System.IO.File.Delete(filepath);
            }
            string cstr = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            System.IO.File.WriteAllText(filepath, cstr);
            MessageBox.Show("发送内容模板保存成功");

            #region 保存时间
            var ssep = ",";
            // Collects every row's comma-separated times, trims them, removes duplicates and sorts
            // them by clock time. For example, rows "17:00,08:30" and "08:30" give "08:30,17:00".
            // Each entry must parse exactly as HH:mm. The query is lazy, so the parsing and
            // sorting happen in string.Join, after the template file was already written.
            var sepArr = dt.AsEnumerable()
             .Where(row => row["ctime"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ctime"].ToString().Trim()))
             .SelectMany(row => row["ctime"].ToString().Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()))
             .Where(time => !string.IsNullOrWhiteSpace(time))
             .Distinct()
             .OrderBy(time => DateTime.ParseExact(time, "HH:mm", null));
            var timestr = string.Join(ssep, sepArr);
            // Without a settings file the schedule starts one, with no mail account yet.
            if (cSetting == null) cSetting = new CSetting { mailinfo = "" };
            // The timer schedule is replaced by the times found in the templates, so editing a
            // template's time changes when Timer1_Tick sends.
            cSetting.stime = timestr;
            txt_synctime.Text = timestr;
            var setpath = $@"{startPath}\tongbu\appsetting.txt";
            if (System.IO.File.Exists(setpath))
            {
                System.IO.File.Delete(setpath);
            }
            string sSetting = Newtonsoft.Json.JsonConvert.SerializeObject(cSetting);
            try
            {
                System.IO.File.WriteAllText(setpath, sSetting);
                MessageBox.Show("配置文件保存成功");
            }
            catch (Exception)
            {
                MessageBox.Show("写入失败,请重置");
            }
            #endregion
        }

        /// <summary>
        /// Hands the current settings to FSetting. When it returns OK, it takes back both objects,
        /// rewrites appsetting.txt, and refreshes the read-only fields. If the write throws, the
        /// fields are not refreshed, but the new settings stay in memory.
        /// </summary>
        private void Stb_setting_Click(object sender, EventArgs e)
        {
            FSetting fs = new FSetting();
            if (cSetting != null) fs.cSetting = cSetting;
            if (mailInfo != null) fs.cMailInfo = mailInfo;
            fs.ShowDialog();
            if (fs.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                cSetting = fs.cSetting;
                mailInfo = fs.cMailInfo;
                var setpath = $@"{startPath}\tongbu\appsetting.txt";
                if (System.IO.File.Exists(setpath))
                {
                    System.IO.File.Delete(setpath);
                }
                string sSetting = Newtonsoft.Json.JsonConvert.SerializeObject(cSetting);
                try
                {
                    System.IO.File.WriteAllText(setpath, sSetting);
                    MessageBox.Show("保存成功");
                }
                catch (Exception)
                {
                    MessageBox.Show("写入失败,请重置");
                    return;
                }
                txt_dbsrv.Text = cSetting.dbname;
                txt_zt.Text = cSetting.zt;
                txt_synctime.Text = cSetting.stime;
                txt_frommail.Text = mailInfo.fromEmail;
                // Updated here so that the next webhook call uses the newly chosen message format.
                FSync.sendType = cSetting.type;
                ckb_ssl.Checked = mailInfo.enableSsl;
            }
        }

        #region 发送信息
        /// <summary>
        /// 启动发送任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_start_Click(object sender, EventArgs e)
        {
            // An empty ctime makes StartSend take every row, so 马上同步 sends all templates at once,
            // whatever their times.
            StartSend();


        }

        // The CheckTime timers that 开启同步 started.
        List<System.Timers.Timer> checkTimers = new List<System.Timers.Timer>();
        /// <summary>
        /// Stops the minute timer and disposes of every CheckTime timer. It re-enables 开启同步 so that
        /// the schedule can be started again. Deleting a row also goes through here.
        /// </summary>
        private void StopRun()
        {
            timer1.Enabled = false;
            timer1.Stop();
            checkTimers.ForEach(t => t.Dispose());
            checkTimers.Clear();
            bt_sync.Enabled = true;
        }

        /// <summary>
        /// Picks rows and reports results the same way as StartSend, but sends through
        /// wxapi.StartSend instead of the webhook. The recipient comes from the template row's oaid
        /// column and the sender label from its pz01902 column. The mail settings are handed to
        /// SendMailHelper first.
        /// </summary>
        private void StartSendOA(string ctime = "")
        {
            #region 循环
            var dt = (dgvMsgS.DataSource as DataTable);
            List<DataRow> drs = null;
            if (ctime != "")
                drs = dt.AsEnumerable()
           .Where(row => !row.IsNull("ctime") && row.Field<string>("ctime").Contains(ctime)).ToList();
            else
            {
                drs = dt.AsEnumerable().ToList();
            }
            var errstr = "";
            var succstr = "";

            var csb = new System.Data.SqlClient.SqlConnectionStringBuilder
            {
                InitialCatalog = cSetting.zt,
                IntegratedSecurity = true,
                DataSource = cSetting.dbname
            };
            SqlHelper.connStr = csb.ConnectionString;

            #region 设置参数
            // A static assignment, so SendMailHelper uses whichever mail settings were current at
            // the last run.
            SendMailHelper.cMail = mailInfo;
            #endregion
            foreach (var dr in drs)
            {
                if (string.IsNullOrEmpty(FormatHelper.FormatToString(dr["csubject"])) ||
                    string.IsNullOrEmpty(FormatHelper.FormatToString(dr["cbody"])))
                {
                    errstr += string.Format("{0} 未设置 查询语句、主题、内容等 \r\n", dr["cbilltype"]);
                }
                else
                {
                    if (FormatHelper.FormatToString(dr["csqlstr"]) == "")
                    {
                        string ctomail = FormatHelper.FormatToString(dr["oaid"]);
                        string csubject = FormatHelper.FormatToString(dr["csubject"]);
                        string cbody = FormatHelper.FormatToString(dr["cbody"]) + "\r\n 发送时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        wxapi wxapi = new wxapi();
                        bool isresult = wxapi.StartSend(csubject, cbody, "oa发送", "", ctomail, "", ctomail, "YOUR_APP_SECRET", "", "");
                        if (!isresult)
                        {
                            errstr = csubject + " " + ctomail + isresult.ToString();

                        }
                        else
                        {
                            succstr += csubject + " " + ctomail + " 发送成功 \r\n";
                        }
                    }
                    else
                    {

                        var dt_data = SqlHelper.ExecuteDataTable(FormatHelper.FormatToString(dr["csqlstr"]));
                        if (dt_data == null || dt_data.Rows.Count < 1)
                        {
                            errstr += string.Format("{0} 未查询到内容 \r\n", dr["cbilltype"]);
                        }
                        else
                        {
                            if (dt_data.Columns.Contains("ctomail"))
                            {
                                foreach (DataRow dr_data in dt_data.Rows)
                                {
                                    string ctomail = FormatHelper.FormatToString(dr["oaid"]);
                                    string pz01902 = FormatHelper.FormatToString(dr["pz01902"]);
                                    string csubject = FormatHelper.FormatToString(dr["csubject"]) + " " + FormatHelper.FormatToString(dr_data["csubject"]);
                                    string cbody = FormatHelper.FormatToString(dr_data["cbody"]);
                                    wxapi wxapi = new wxapi();
                                    // Each comma-separated id in ctomail gets its own StartSend
                                    // call with the same subject and body.
                                    for(int i=0;i< ctomail.Split(',').Length; i++)
                                    {
                                        bool judge = wxapi.StartSend(csubject, cbody, pz01902, "", ctomail.Split(',')[i], "", ctomail.Split(',')[i], "YOUR_APP_SECRET", "", "");

                                        if (!judge)
                                        {
                                            errstr = csubject + " " + pz01902 + "发送失败";
                                        }
                                        else
                                        {
                                            succstr += csubject + " " + pz01902 + " 发送成功 \r\n";
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // Errors are listed before successes under a timestamp. The new report is put in front
            // of the existing text, so the feedback box shows the newest run first.
            var tmsg = DateTime.Now.ToString("yyyy-MM dd HH:mm") + ":\r\n" + errstr + " \r\n " + succstr + "\r\n";
            if (errstr != "")
            {
                LogHelper.savelogs(errstr, 1);
            }
            if (succstr != "") LogHelper.savelogs(succstr, 0);
            txt_SendFeedMsg.Text = tmsg + txt_SendFeedMsg.Text;
            #endregion
        }
        private void Timer1_Tick(object sender, EventArgs e)
        {
            var dt = DateTime.Now;
            var ctime = dt.ToString("HH:mm");
            // Matches by substring against the saved schedule. For example, "08:30" matches
            // "08:30,17:00". The tick only fires while timer1 runs, every 30000 ms, so a minute
            // has two ticks; only the first sends.
            var minute = dt.ToString("yyyy-MM-dd HH:mm");
            // cSetting is not null here, because timer1 is started only after checkparams has
            // confirmed cSetting and a non-empty stime.
            if (cSetting.stime.Contains(ctime) && lastSendMinute != minute)
            {
                lastSendMinute = minute;
                StartSend(ctime);
            }
        }
        /// <summary>
        /// Sends the templates whose ctime contains the given minute, or all templates when ctime
        /// is empty. For example, "08:30" selects a row with "08:30,17:00". A row with a null ctime
        /// is skipped on a timed run but sent by 马上同步. The connection string is set first because
        /// the row SQL below runs through the static SqlHelper.
        /// </summary>
        private void StartSend(string ctime = "")
        {
            #region 循环
            var dt = (dgvMsgS.DataSource as DataTable);
            List<DataRow> drs = null;
            if (ctime != "")
                drs = dt.AsEnumerable()
           .Where(row => !row.IsNull("ctime") && row.Field<string>("ctime").Contains(ctime)).ToList();
            else
            {
                drs = dt.AsEnumerable().ToList();
            }
            var errstr = "";
            var succstr = "";
            
            var csb = new System.Data.SqlClient.SqlConnectionStringBuilder
            {
                InitialCatalog = cSetting.zt,
                IntegratedSecurity = true,
                DataSource = cSetting.dbname
            };
            SqlHelper.connStr = csb.ConnectionString;

            foreach (var dr in drs)
            {
                // A row without a subject or a body is reported and skipped, even when it has no
                // SQL.
                if (string.IsNullOrEmpty(FormatHelper.FormatToString(dr["csubject"])) ||
                    string.IsNullOrEmpty(FormatHelper.FormatToString(dr["cbody"])))
                {
                    errstr += string.Format("{0} 未设置 查询语句、主题、内容等 \r\n", dr["cbilltype"]);
                }
                else
                {
                    // Without SQL, the body alone is posted to the row's key, with the row's
                    // mentions. The subject appears only in the report, not in the message.
                    if (FormatHelper.FormatToString(dr["csqlstr"]) == "")
                    {
                        string ctomail = FormatHelper.FormatToString(dr["ctomail"]);
                        string csubject = FormatHelper.FormatToString(dr["csubject"]);
                        string cbody = FormatHelper.FormatToString(dr["cbody"]);
                        string cuserid = FormatHelper.FormatToString(dr["cuserid"]);
                        string cphone = FormatHelper.FormatToString(dr["cphone"]);
                        var rtn = webhook(cbody, ctomail, cuserid, cphone);
                        if(rtn.Contains("失败"))
                            errstr +=csubject + " " + ctomail + rtn + " \r\n";
                        else succstr += csubject + " " + ctomail + " 发送成功 \r\n";
                    }
                    else
                    {
                        // With SQL, each result row produces one message. An empty or null result
                        // is reported as "nothing found", and a failed query with its error.
                        DataTable dt_data = null;
                        try { dt_data = SqlHelper.ExecuteDataTable(FormatHelper.FormatToString(dr["csqlstr"])); }
                        catch (Exception ex) { errstr += string.Format("{0} {1} \r\n", dr["cbilltype"], ex.Message); continue; }
                        if (dt_data == null || dt_data.Rows.Count < 1)
                        {
                            errstr += string.Format("{0} 未查询到内容 \r\n", dr["cbilltype"]);
                        }
                        else
                        {
                            // A result set without a ctomail column sends nothing and adds nothing
                            // to the report.
                            if (dt_data.Columns.Contains("ctomail"))
                            {
                                foreach (DataRow dr_data in dt_data.Rows)
                                {
                                    // Joins the row's key and the template's key, then trims stray
                                    // commas. For example, "" + "," + "k1" becomes "k1". Each key
                                    // is a group of its own and is posted to alone.
                                    var ctomail = FormatHelper.FormatToString(dr_data["ctomail"]) + "," + FormatHelper.FormatToString(dr["ctomail"]);
                                    ctomail = ctomail.TrimEnd(',').TrimStart(',');
                                    if (!string.IsNullOrWhiteSpace(ctomail))
                                    {
                                        // A result without csubject or cbody adds nothing to the template's.
                                        string csubject = FormatHelper.FormatToString(dr["csubject"]) + " " + FormatHelper.FormatToString(dt_data.Columns.Contains("csubject") ? dr_data["csubject"] : null);
                                        // The posted text is the template body, a space, and the
                                        // result row's cbody. For example, "库存预警" and "A001 缺货"
                                        // give "库存预警 A001 缺货".
                                        string cbody =
                                           FormatHelper.FormatToString(dr["cbody"]) + " " + FormatHelper.FormatToString(dt_data.Columns.Contains("cbody") ? dr_data["cbody"] : null);
                                        string  cuserid = FormatHelper.FormatToString(dr["cuserid"]);
                                        string cphone= FormatHelper.FormatToString(dr["cphone"]);
                                        // The template's own key is joined to every result row. So
                                        // with three result rows, an empty ctomail in each and the
                                        // template key "k1", k1 is posted to three times, once per
                                        // row. Distinct only removes repeats within one row, such
                                        // as "k1,k1".
                                        foreach (var key in ctomail.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct())
                                        {
                                            var rtn = webhook(cbody, key, cuserid, cphone);
                                            if (rtn.Contains("失败"))
                                                errstr += csubject + " " + key + rtn + " \r\n";
                                            else succstr += csubject + " " + key + " 发送成功 \r\n";
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // The report is built the same way as in StartSendOA: errors first, newest run at the
            // top of the feedback box.
            var tmsg = DateTime.Now.ToString("yyyy-MM dd HH:mm") + ":\r\n" + errstr + " \r\n " + succstr + "\r\n";
            if (errstr != "")
            {
                LogHelper.savelogs(errstr, 1);
            }
            if (succstr != "") LogHelper.savelogs(succstr, 0);
            txt_SendFeedMsg.Text = tmsg + txt_SendFeedMsg.Text;
            #endregion
        }

        #endregion

        /// <summary>
        /// Starts a CheckTime timer for each 工作日志 row, then, if checkparams passes, starts the
        /// 30-second minute timer. The button stays disabled until StopRun.
        /// </summary>
        private void Bt_sync_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in dgvMsgS.Rows)
            {
                if (dr.Cells["cbilltype"].Value != null && dr.Cells["cbilltype"].Value.ToString().Contains("工作日志"))
                {
                    // One thread-pool timer, firing every 6 seconds, is created for each matching
                    // grid row on each click, and StopRun disposes of it. Its callback runs off the
                    // UI thread.
                    System.Timers.Timer timer = new System.Timers.Timer(6000d);
                    checkTimers.Add(timer);
                    timer.Elapsed += (sender1, e1) => CheckTime();
                    timer.AutoReset = true;
                    timer.Start();
                }
            }

            if (checkparams())
            {
                timer1.Enabled = true;
                // Removing before adding keeps exactly one Tick subscription, however often the
                // schedule is stopped and restarted.
                timer1.Tick -= Timer1_Tick;
                timer1.Tick += Timer1_Tick;
                timer1.Start();
                bt_sync.Enabled = false;
            }

        }

        private void Bt_del_Click(object sender, EventArgs e)
        {
            // Scheduling stops before the deletion and is not restarted; 开启同步 has to be clicked
            // again.
            StopRun();
            var dt = (dgvMsgS.DataSource as DataTable);
            DataGridViewRow row = dgvMsgS.CurrentRow;
            DataRowView dr = row?.DataBoundItem as DataRowView;
            if (dr != null)
            {
                if (MessageBox.Show("确定要删除选中 的记录吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Removes the row behind the grid's current row. SaveMsgs then rewrites both
                    // files, so the schedule no longer includes that row's times.
                    dt.Rows.Remove(dr.Row);
                    SaveMsgs(dt);
                }
            }
        }

        /// <summary>
        /// FMsg returns the new row as Msg_item. Rows.Add takes the values in column order, xh
        /// first and cphone last, which is the same order the double-click edit reads as indexes 0
        /// to 8.
        /// </summary>
        private void Bt_add_Click(object sender, EventArgs e)
        {
            FMsg fs = new FMsg();
            fs.ShowDialog();
            if (fs.DialogResult == DialogResult.OK)
            {
                var dt = (dgvMsgS.DataSource as DataTable);
                dt.Rows.Add(fs.Msg_item);
                SaveMsgs(dt);
            }
        }


        /// <summary>
        /// Opens FMsg on the current row. On OK it copies the edited values into every table row
        /// whose xh matches Msg_item[0], then saves. Any exception is swallowed without a message,
        /// so the fields set before the failure stay changed and nothing is saved.
        /// </summary>
        private void DgvMsgS_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            var dt = (dgvMsgS.DataSource as DataTable);
            DataGridViewRow row = dgvMsgS.CurrentRow;
            try
            {
                DataRowView dr = row.DataBoundItem as DataRowView;
                if (dr != null)
                {
                    FMsg fs = new FMsg();
                    fs.FillMsg(dr.Row);
                    fs.ShowDialog();
                    if (fs.DialogResult == DialogResult.OK)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["xh"].ToString() == fs.Msg_item[0].ToString())
                            {
                                dt.Rows[i]["cbilltype"] = fs.Msg_item[1];
                                dt.Rows[i]["csqlstr"] = fs.Msg_item[2];
                                dt.Rows[i]["ctomail"] = fs.Msg_item[3];
                                dt.Rows[i]["csubject"] = fs.Msg_item[4];
                                dt.Rows[i]["cbody"] = fs.Msg_item[5];
                                dt.Rows[i]["ctime"] = fs.Msg_item[6];
                                dt.Rows[i]["cuserid"] = fs.Msg_item[7];
                                dt.Rows[i]["cphone"] = fs.Msg_item[8];
                            }
                        }
                        SaveMsgs(dt);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only when the settings and the mail info both exist. dbname, zt and stime
        /// must be non-empty, and so must fromEmail, host and pwd. The number in each message tells
        /// which of the three checks failed.
        /// </summary>
        private bool checkparams()
        {
            bool isok = false;
            if (cSetting == null || mailInfo == null)
            {
                MessageBox.Show("未配置发送参数1");
                return isok;
            }
            if (cSetting != null)
            {
                if (string.IsNullOrEmpty(cSetting.dbname) || string.IsNullOrEmpty(cSetting.zt) || string.IsNullOrEmpty(cSetting.stime))
                {
                    MessageBox.Show("未配置发送参数2");
                    return isok;
                }
            }
            if (mailInfo != null)
            {
                if (string.IsNullOrEmpty(mailInfo.fromEmail) || string.IsNullOrEmpty(mailInfo.host) ||
                    string.IsNullOrEmpty(mailInfo.pwd) || string.IsNullOrEmpty(FormatHelper.FormatToString(mailInfo.pwd)))
                {
                    MessageBox.Show("未配置发送参数3");
                    return isok;
                }
                isok = true;
            }

            return isok;
        }

        private void tsmi_show_Click(object sender, EventArgs e)
        {
            // Restores the normal window state after showing, so a form that was minimized comes
            // back at full size.
            this.Show();
            WindowState = FormWindowState.Normal;
        }

        private void tsmi_hide_Click(object sender, EventArgs e)
        {
            // The tray icon stays visible so that 显示主界面 can bring the window back.
            this.Hide(); //隐藏窗口，使其不在任务栏显示
            notifyIcon1.Visible = true;//显示托盘图标
        }
        private void FSync_SizeChanged(object sender, EventArgs e)
        {
            // When minimized, the form keeps its taskbar button. Any other size change calls Show,
            // which is how restoring brings the window back.
            if (WindowState == FormWindowState.Minimized)
            {
                StartPosition = FormStartPosition.CenterScreen;
                this.ShowInTaskbar = true;
            }
            else
                this.Show(); //显示窗口
        }
        /// <summary>
        /// 模版导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_insert_Click(object sender, EventArgs e)
        {
            // Imports the rows of the FMmoban table. A row whose xh already exists is skipped, so
            // an import never overwrites an existing template. The xh value is quoted for the
            // Select filter with single quotes doubled; for example, a'b becomes xh='a''b'. Saving
            // once at the end also rebuilds the schedule.
            FMmoban fs = new FMmoban();
            fs.ShowDialog();
            var dt_data = (dgvMsgS.DataSource as DataTable);
            if (fs.DialogResult == DialogResult.OK)
            {
                for (int i = 0; i < fs.dataTable.Rows.Count; i++)
                {
                    var rows_arr = dt_data.Select("xh='" + fs.dataTable.Rows[i]["xh"].ToString().Replace("'", "''") + "'");
                    if (rows_arr.Length == 0)
                    {
                        DataRow dr = dt_data.NewRow();
                        dr["xh"] = fs.dataTable.Rows[i]["xh"];
                        dr["cbilltype"] = fs.dataTable.Rows[i]["cbilltype"];
                        dr["csqlstr"] = fs.dataTable.Rows[i]["csqlstr"];
                        dr["ctomail"] = fs.dataTable.Rows[i]["ctomail"];
                        dr["cbody"] = fs.dataTable.Rows[i]["cbody"];
                        dr["csubject"] = fs.dataTable.Rows[i]["csubject"];
                        // Send times are kept as HH:mm, as FMsg keeps them.
                        dr["ctime"] = FormatHelper.FormatToTimes(FormatHelper.FormatToString(fs.dataTable.Rows[i]["ctime"])) ?? fs.dataTable.Rows[i]["ctime"];
                        dr["cuserid"] = fs.dataTable.Rows[i]["cuserid"];
                        // The imported table supplies the phone numbers in its pz01902 column;
                        // they are stored in cphone.
                        dr["cphone"] = fs.dataTable.Rows[i]["pz01902"];
                        dt_data.Rows.Add(dr);
                    }
                }
                SaveMsgs(dt_data);
            }

            
        }
    }

}
