namespace GarleVia.CBase
{
    partial class OperatorChose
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperatorChose));
            this.dgvMsgS = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.stb_ok = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMsgS)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMsgS
            // 
            this.dgvMsgS.BackgroundColor = System.Drawing.SystemColors.InactiveBorder;
            this.dgvMsgS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMsgS.Location = new System.Drawing.Point(0, 28);
            this.dgvMsgS.Name = "dgvMsgS";
            this.dgvMsgS.RowTemplate.Height = 23;
            this.dgvMsgS.Size = new System.Drawing.Size(800, 426);
            this.dgvMsgS.TabIndex = 3;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stb_ok,
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(666, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // stb_ok
            // 
            this.stb_ok.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stb_ok.Image = ((System.Drawing.Image)(resources.GetObject("stb_ok.Image")));
            this.stb_ok.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stb_ok.Name = "stb_ok";
            this.stb_ok.Size = new System.Drawing.Size(36, 22);
            this.stb_ok.Text = "确定";
            this.stb_ok.Click += new System.EventHandler(this.stb_ok_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(36, 22);
            this.toolStripButton1.Text = "取消";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // OperatorChose
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 450);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.dgvMsgS);
            this.Name = "OperatorChose";
            this.Text = "操作员选择";
            this.Shown += new System.EventHandler(this.OperatorChose_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMsgS)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvMsgS;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton stb_ok;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
    }
}
