/*
 * A dialog that lists operators who have a non-empty OA id, together with their linked employee,
 * and lets the user tick rows. The constructor reads JSON settings from a file under the start-up
 * folder and points the shared SqlHelper connection at that server. It then queries the list and
 * builds the grid columns before the form is shown. On Shown, rows whose operator name appears in
 * the comma list passed to the constructor are pre-ticked. The OK button copies the ticked rows
 * into dataTable and sets DialogResult to OK; the cancel button just closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GarleVia.CBase
{
    public partial class OperatorChose : Form
    {
        /// <summary>
        /// Stays null when the settings file is missing, empty or holds a JSON null.
        /// </summary>
        CSetting cSetting;
        /// <summary>
        /// A comma-separated list of operator names to pre-tick, matched against the pz01902
        /// column.
        /// </summary>
        public string txtp1;
        public string txtoa1;
        public OperatorChose(string txtp,string txtoa)
        {
            InitializeComponent();
           
            // Runs before txtp1 and txtoa1 are assigned; those fields are first read in the Shown
            // handler.
            ChosePeople();
            txtp1 = txtp;
            txtoa1 = txtoa;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        void isGouxuan(string txtp, string txtoa)
        {
            dgvMsgS.Refresh();
            dgvMsgS.Update();
            // Both strings must be non-empty for any pre-ticking, although only txtp is matched; a
            // null txtp would throw at Split.
            if (txtp != "" && txtoa != "")
            {
                for (int i = 0; i < txtp.Split(',').Length; i++)
                {
                    foreach (DataGridViewRow row in dgvMsgS.Rows)
                    {
                        // DBNull cells give "" through ToString. The break ticks only the first
                        // matching row per name, so txtp "A,B" ticks the first row named A and the
                        // first row named B.
                        if (row.Cells["pz01902"].Value.ToString() == txtp.Split(',')[i])
                        {
                            dgvMsgS.CommitEdit(DataGridViewDataErrorContexts.Commit); // 确保之前编辑提交

                            // 将该行对应复选框选中
                            DataGridViewCheckBoxCell checkCell = dgvMsgS.Rows[row.Index].Cells["colCheckBox"] as DataGridViewCheckBoxCell;
                            if (checkCell != null)
                            {
                                checkCell.Value = true;
                                dgvMsgS.RefreshEdit(); // 提示 grid 刷新
                            }
                            break; // 找到后跳出循环
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 选择操作员
        /// </summary>
        public DataTable dataTable;
        /// <summary>
        /// Adds columns and data only when the settings file exists. Otherwise the grid stays
        /// empty, and stb_ok_Click yields a table with no columns or rows.
        /// </summary>
        void ChosePeople()
        {
            string exeFolder = Application.StartupPath;
            string configPath = exeFolder + "\\tongbu\\appsetting.txt";
            if (File.Exists(configPath))
            {
                string strr = File.ReadAllText(configPath);
                //解析并加载配置文件
                if (strr != "")
                {
                    // A JSON literal null also deserialises to null, which the return below
                    // handles.
                    cSetting = Newtonsoft.Json.JsonConvert.DeserializeObject<CSetting>(strr);
                }
                // An empty file holds no server to ask: the list stays empty, as without a file.
                if (cSetting == null) return;
                System.Data.SqlClient.SqlConnectionStringBuilder builder = new System.Data.SqlClient.SqlConnectionStringBuilder();
                builder.InitialCatalog = cSetting.zt;
                // Uses Windows authentication, so the connection runs under the current user's
                // account and no password is stored.
                builder.IntegratedSecurity = true;
                builder.DataSource = cSetting.dbname;

                // Sets the static connection string that every later SqlHelper call in the process
                // uses.
                SqlHelper.connStr = builder.ConnectionString;

                // The left join keeps operators with no matching employee; for those rows st00603
                // and st00602 are DBNull. Rows with a null or empty pz01937 are excluded.
                string strsql= "select st00603,st00602,pz01902,pz01937 from sdpz019 left join sdst006 on st00601 = pz01907 where isnull(pz01937,'') !=''";
                // ExecuteDataTable does not catch errors, so a failed connection or query throws
                // out of the constructor.
                DataTable st = SqlHelper.ExecuteDataTable(strsql);
                //构建可 Checkbox 的列
                DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
                checkBoxColumn.HeaderText = "选择";
                checkBoxColumn.Name = "colCheckBox";
                checkBoxColumn.Width = 40;
                checkBoxColumn.FalseValue = false;
                checkBoxColumn.TrueValue = true;
                dgvMsgS.Columns.AddRange(
                    new DataGridViewTextBoxColumn
                    {
                        HeaderText = "员工编号",
                        Name = "st00603",
                        DataPropertyName = "st00603",
                        Width = 80
                    },
                    new DataGridViewTextBoxColumn
                    {
                        HeaderText = "员工姓名",
                        Name = "st00602",
                        DataPropertyName = "st00602",
                        Width = 120
                    },
                    new DataGridViewTextBoxColumn
                    {
                        HeaderText = "绑定操作员姓名",
                        Name = "pz01902",
                        DataPropertyName = "pz01902",
                        Width = 150
                    },
                    new DataGridViewTextBoxColumn
                    {
                        HeaderText = "OAid",
                        Name = "pz01937",
                        DataPropertyName = "pz01937",
                        Width = 150
                    }
                );
                // The checkbox goes in at index 0, which DgvMsgS_CellClick relies on when it
                // checks ColumnIndex 0 and Cells[0].
                dgvMsgS.Columns.Insert(0, checkBoxColumn);
                // With the whole grid read-only, clicks never enter edit mode. Ticks change only
                // when the click handler sets the cell value in code.
                dgvMsgS.ReadOnly = true;

                // 取消自动生成列
                dgvMsgS.AutoGenerateColumns = false;
                dgvMsgS.AllowUserToAddRows = false;
                dgvMsgS.MultiSelect = false; // 单选行
                dgvMsgS.Columns["colCheckBox"].ReadOnly = true;
                dgvMsgS.AllowUserToAddRows = false;
                dgvMsgS.EditMode = DataGridViewEditMode.EditOnEnter;
                dgvMsgS.CellClick += DgvMsgS_CellClick;
                // Bound last; the unbound checkbox cells start as null, which stb_ok_Click treats
                // as unticked.
                dgvMsgS.DataSource = st;
            }
        }
        private void DgvMsgS_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row, so header clicks do not toggle anything.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                dgvMsgS.CommitEdit(DataGridViewDataErrorContexts.Commit); // 确保之前编辑提交

                // 将该行对应复选框选中状态切换
                DataGridViewCheckBoxCell checkCell = dgvMsgS.Rows[e.RowIndex].Cells[0] as DataGridViewCheckBoxCell;
                if (checkCell != null)
                {
                    // A cell that was never ticked holds null, read as false, so the first click
                    // ticks it.
                    bool isChecked = Convert.ToBoolean(checkCell.Value ?? false);
                    checkCell.Value = !isChecked;
                    dgvMsgS.RefreshEdit(); // 提示 grid 刷新
                }
            }
        }

        private void stb_ok_Click(object sender, EventArgs e)
        {
            //执行选中操作
            dataTable = new DataTable();

            // 动态添加列（去掉复选框列）
            foreach (DataGridViewColumn col in dgvMsgS.Columns)
            {
                if (col.Name == "colCheckBox")
                    continue;

                // Each grid column except the checkbox becomes a string-typed table column with
                // the same name, in grid order.
                dataTable.Columns.Add(col.Name, typeof(string));
            }

            foreach (DataGridViewRow row in dgvMsgS.Rows)
            {
                if (row.IsNewRow) continue;

                DataGridViewCheckBoxCell checkCell = row.Cells["colCheckBox"] as DataGridViewCheckBoxCell;
                if (checkCell != null && checkCell.Value != null)
                {
                    bool isChecked = Convert.ToBoolean(checkCell.Value);
                    if (isChecked)
                    {
                        DataRow newRow = dataTable.NewRow();
                        // colIndex is the position in dataTable and lags the grid index i by one
                        // after the skipped checkbox. For example, grid column 1 (st00603) goes to
                        // table column 0.
                        int colIndex = 0;
                        for (int i = 0; i < dgvMsgS.Columns.Count; i++)
                        {
                            if (dgvMsgS.Columns[i].Name == "colCheckBox")
                                continue;

                            object cellValue = row.Cells[i].Value;
                            if (cellValue == null)
                            {
                                // Null cells become DBNull so the row can be added; bound DBNull
                                // values pass through as they are.
                                newRow[colIndex] = DBNull.Value;
                            }
                            else
                            {
                                newRow[colIndex] = cellValue;
                            }
                            colIndex++;
                        }
                        dataTable.Rows.Add(newRow);
                    }
                }
            }
            // The caller of ShowDialog reads dataTable after OK. The cancel button closes without
            // setting this, so ShowDialog reports Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void OperatorChose_Shown(object sender, EventArgs e)
        {
            // Runs on Shown, after the grid has created its bound rows, so the row loop in
            // isGouxuan has rows to match.
            this.isGouxuan(txtp1, txtoa1);
        }
    }
}
