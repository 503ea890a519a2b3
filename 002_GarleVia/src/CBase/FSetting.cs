using System;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace GarleVia.CBase
{
    /// <summary>
    /// 参数设置：数据库服务、数据账套、发送类型和发送邮箱
    /// </summary>
    public partial class FSetting : Form
    {
        public CSetting cSetting;
        public CMailInfo cMailInfo;
        public FSetting()
        {
            InitializeComponent();
        }

        private void FSetting_Load(object sender, EventArgs e)
        {
            // The caller sets cSetting and cMailInfo before ShowDialog when it has them.
            cmb_type.SelectedIndex = 0;
            if (cSetting != null)
            {
                txt_dbname.Text = cSetting.dbname;
                txt_zt.Text = cSetting.zt;
                if (cSetting.type == "markdown") cmb_type.SelectedIndex = 1;
            }
            // A new account starts from CMailInfo's defaults (port 25, no SSL).
            CMailInfo mail = cMailInfo ?? new CMailInfo();
            txt_fromEmail.Text = mail.fromEmail;
            txt_host.Text = mail.host;
            nud_port.Value = mail.port;
            txt_pwd.Text = mail.pwd;
            ckb_ssl.Checked = mail.enableSsl;
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            if (cSetting == null) cSetting = new CSetting();
            cSetting.dbname = txt_dbname.Text;
            cSetting.zt = txt_zt.Text;
            cSetting.type = cmb_type.Text;
            if (cMailInfo == null) cMailInfo = new CMailInfo();
            cMailInfo.fromEmail = txt_fromEmail.Text;
            cMailInfo.host = txt_host.Text;
            cMailInfo.port = (int)nud_port.Value;
            cMailInfo.pwd = txt_pwd.Text;
            cMailInfo.enableSsl = ckb_ssl.Checked;
            // stime is left as it is. The mail account is kept encrypted; FSync.initform decrypts it.
            AesEncryptionHelper hpr = new AesEncryptionHelper();
            cSetting.mailinfo = hpr.Encrypt(JsonConvert.SerializeObject(cMailInfo));
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
