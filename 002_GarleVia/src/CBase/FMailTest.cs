/*
 * Dialog that asks for one address before a test send: an email recipient, or a webhook address
 * when built with true.
 */
using System;
using System.Windows.Forms;

namespace GarleVia.CBase
{
    /// <summary>
    /// 测试发送：填写收件邮箱，或企业微信群机器人的 webhook 地址
    /// </summary>
    public partial class FMailTest : Form
    {
        public string stomail;
        public FMailTest()
        {
            InitializeComponent();
        }

        public FMailTest(bool webhook) : this()
        {
            if (webhook) label1.Text = "Webhook地址：";
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            // stomail stays null if the dialog is cancelled, so read it only after
            // DialogResult.OK.
            stomail = txt_tomail.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
