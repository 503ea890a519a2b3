namespace GarleVia
{
    partial class FMmoban
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvMsgS = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.stb_open = new System.Windows.Forms.ToolStripButton();
            this.stb_ok = new System.Windows.Forms.ToolStripButton();
            this.stb_cancel = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMsgS)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMsgS
            // 
            this.dgvMsgS.BackgroundColor = System.Drawing.SystemColors.InactiveBorder;
            this.dgvMsgS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMsgS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMsgS.Location = new System.Drawing.Point(0, 25);
            this.dgvMsgS.Name = "dgvMsgS";
            this.dgvMsgS.RowTemplate.Height = 23;
            this.dgvMsgS.Size = new System.Drawing.Size(800, 425);
            this.dgvMsgS.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stb_open,
            this.stb_ok,
            this.stb_cancel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(800, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // stb_open
            // 
            this.stb_open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stb_open.Name = "stb_open";
            this.stb_open.Size = new System.Drawing.Size(36, 22);
            this.stb_open.Text = "打开";
            this.stb_open.Click += new System.EventHandler(this.stb_open_Click);
            // 
            // stb_ok
            // 
            this.stb_ok.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stb_ok.Name = "stb_ok";
            this.stb_ok.Size = new System.Drawing.Size(36, 22);
            this.stb_ok.Text = "确定";
            this.stb_ok.Click += new System.EventHandler(this.stb_ok_Click);
            // 
            // stb_cancel
            // 
            this.stb_cancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stb_cancel.Name = "stb_cancel";
            this.stb_cancel.Size = new System.Drawing.Size(36, 22);
            this.stb_cancel.Text = "取消";
            this.stb_cancel.Click += new System.EventHandler(this.stb_cancel_Click);
            // 
            // FMmoban
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.dgvMsgS);
            this.Controls.Add(this.toolStrip1);
            this.Name = "FMmoban";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "导入模版";
            ((System.ComponentModel.ISupportInitialize)(this.dgvMsgS)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvMsgS;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton stb_open;
        private System.Windows.Forms.ToolStripButton stb_ok;
        private System.Windows.Forms.ToolStripButton stb_cancel;
    }
}
