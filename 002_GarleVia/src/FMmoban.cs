/*
 * Loads message templates from a JSON file into a read-only grid and hands the grid's table back
 * on OK. ShowMoban adds any fixed column the table lacks, so the table always has every expected
 * column, even for an empty file or before any file is opened.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace GarleVia
{
    /// <summary>
    /// 导入模版：从模版文件读取发送内容模板
    /// </summary>
    public partial class FMmoban : Form
    {
        /// <summary>
        /// The loaded templates. FSync.bt_insert_Click reads these columns from each row.
        /// </summary>
        public DataTable dataTable;
        /// <summary>
        /// Columns every shown table gets; a file's own columns keep their order and missing ones
        /// are appended after them.
        /// </summary>
        static readonly string[] columns = { "xh", "cbilltype", "csqlstr", "ctomail", "cbody", "csubject", "ctime", "cuserid", "pz01902" };
        public FMmoban()
        {
            InitializeComponent();
            dgvMsgS.ReadOnly = true;
            dgvMsgS.AllowUserToAddRows = false;
            ShowMoban(null);
        }

        private void ShowMoban(DataTable dt)
        {
            if (dt == null) dt = new DataTable();
            // A column the file lacks is added empty.
            foreach (string col in columns)
            {
                if (!dt.Columns.Contains(col)) dt.Columns.Add(col);
            }
            dgvMsgS.DataSource = dt;
        }

        private void LoadMoban(string path)
        {
            // The file is the JSON that FSync.SaveMsgs writes, read as FSync.initform reads it.
            string file = File.ReadAllText(path);
            // An empty file is shown as the bare column set instead of being parsed.
            ShowMoban(file != "" ? JsonConvert.DeserializeObject<DataTable>(file) : null);
        }

        private void stb_open_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "模版文件|*.xml;*.txt;*.json|所有文件|*.*";
            if (ofd.ShowDialog() == DialogResult.OK) LoadMoban(ofd.FileName);
        }

        private void stb_ok_Click(object sender, EventArgs e)
        {
            dataTable = dgvMsgS.DataSource as DataTable;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void stb_cancel_Click(object sender, EventArgs e)
        {
            // Closing a modal dialog without setting DialogResult leaves it Cancel, and dataTable
            // stays null.
            this.Close();
        }
    }
}
