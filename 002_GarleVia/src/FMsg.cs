using System;
using System.Data;
using System.Windows.Forms;
using GarleVia.CBase;

namespace GarleVia
{
    /// <summary>
    /// 发送内容模板：新增或修改一条
    /// </summary>
    public partial class FMsg : Form
    {
        /// <summary>
        /// The template in the column order of FSync's table: xh, cbilltype, csqlstr, ctomail,
        /// csubject, cbody, ctime, cuserid, cphone.
        /// </summary>
        public object[] Msg_item;
        // A new template gets the current time as its number; FillMsg keeps the edited row's.
        string xh = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        public FMsg()
        {
            InitializeComponent();
        }

        public void FillMsg(DataRow dr)
        {
            xh = FormatHelper.FormatToString(dr["xh"]);
            txt_cbilltype.Text = FormatHelper.FormatToString(dr["cbilltype"]);
            txt_csqlstr.Text = FormatHelper.FormatToString(dr["csqlstr"]);
            txt_ctomail.Text = FormatHelper.FormatToString(dr["ctomail"]);
            txt_csubject.Text = FormatHelper.FormatToString(dr["csubject"]);
            txt_cbody.Text = FormatHelper.FormatToString(dr["cbody"]);
            txt_ctime.Text = FormatHelper.FormatToString(dr["ctime"]);
            txt_cuserid.Text = FormatHelper.FormatToString(dr["cuserid"]);
            txt_cphone.Text = FormatHelper.FormatToString(dr["cphone"]);
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            // Send times are kept as HH:mm, the form the timer looks for: "8:30" is kept as "08:30".
            string ctime = FormatHelper.FormatToTimes(txt_ctime.Text);
            if (ctime == null)
            {
                MessageBox.Show("发送时间格式应为 HH:mm，多个用逗号分隔");
                return;
            }
            txt_ctime.Text = ctime;
            Msg_item = new object[] { xh, txt_cbilltype.Text, txt_csqlstr.Text, txt_ctomail.Text, txt_csubject.Text, txt_cbody.Text, txt_ctime.Text, txt_cuserid.Text, txt_cphone.Text };
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
