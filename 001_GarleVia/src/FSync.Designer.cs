namespace GarleVia
{
    partial class FSync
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FSync));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.stb_setting = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bt_stop = new System.Windows.Forms.Button();
            this.ckb_ssl = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_dbsrv = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.bt_savemsg = new System.Windows.Forms.Button();
            this.bt_start = new System.Windows.Forms.Button();
            this.bt_sync = new System.Windows.Forms.Button();
            this.bt_del = new System.Windows.Forms.Button();
            this.bt_add = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_frommail = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_synctime = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txt_zt = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dgvMsgS = new System.Windows.Forms.DataGridView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.bt_mailtTest = new System.Windows.Forms.Button();
            this.txt_SendFeedMsg = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.bt_logger = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_show = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_hide = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMsgS)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stb_setting});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1026, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // stb_setting
            // 
            this.stb_setting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stb_setting.Image = ((System.Drawing.Image)(resources.GetObject("stb_setting.Image")));
            this.stb_setting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stb_setting.Name = "stb_setting";
            this.stb_setting.Size = new System.Drawing.Size(60, 22);
            this.stb_setting.Text = "参数设置";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bt_logger);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txt_SendFeedMsg);
            this.panel1.Controls.Add(this.bt_mailtTest);
            this.panel1.Controls.Add(this.bt_stop);
            this.panel1.Controls.Add(this.ckb_ssl);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.txt_dbsrv);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.bt_savemsg);
            this.panel1.Controls.Add(this.bt_start);
            this.panel1.Controls.Add(this.bt_sync);
            this.panel1.Controls.Add(this.bt_del);
            this.panel1.Controls.Add(this.bt_add);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txt_frommail);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txt_synctime);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txt_zt);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1026, 180);
            this.panel1.TabIndex = 1;
            // 
            // bt_stop
            // 
            this.bt_stop.Location = new System.Drawing.Point(604, 87);
            this.bt_stop.Name = "bt_stop";
            this.bt_stop.Size = new System.Drawing.Size(115, 30);
            this.bt_stop.TabIndex = 18;
            this.bt_stop.Text = "停止";
            this.bt_stop.UseVisualStyleBackColor = true;
            // 
            // ckb_ssl
            // 
            this.ckb_ssl.AutoSize = true;
            this.ckb_ssl.Enabled = false;
            this.ckb_ssl.Location = new System.Drawing.Point(468, 104);
            this.ckb_ssl.Name = "ckb_ssl";
            this.ckb_ssl.Size = new System.Drawing.Size(90, 16);
            this.ckb_ssl.TabIndex = 17;
            this.ckb_ssl.Text = "邮箱SSL验证";
            this.ckb_ssl.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(241, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 16;
            this.label7.Text = "只支持本地模式";
            // 
            // txt_dbsrv
            // 
            this.txt_dbsrv.Location = new System.Drawing.Point(115, 15);
            this.txt_dbsrv.Name = "txt_dbsrv";
            this.txt_dbsrv.ReadOnly = true;
            this.txt_dbsrv.Size = new System.Drawing.Size(122, 21);
            this.txt_dbsrv.TabIndex = 15;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(35, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 12);
            this.label6.TabIndex = 14;
            this.label6.Text = "数据库服务：";
            // 
            // bt_savemsg
            // 
            this.bt_savemsg.Location = new System.Drawing.Point(243, 148);
            this.bt_savemsg.Name = "bt_savemsg";
            this.bt_savemsg.Size = new System.Drawing.Size(115, 30);
            this.bt_savemsg.TabIndex = 13;
            this.bt_savemsg.Text = "保存指令";
            this.bt_savemsg.UseVisualStyleBackColor = true;
            // 
            // bt_start
            // 
            this.bt_start.Location = new System.Drawing.Point(604, 48);
            this.bt_start.Name = "bt_start";
            this.bt_start.Size = new System.Drawing.Size(115, 30);
            this.bt_start.TabIndex = 12;
            this.bt_start.Text = "马上同步";
            this.bt_start.UseVisualStyleBackColor = true;
            // 
            // bt_sync
            // 
            this.bt_sync.Location = new System.Drawing.Point(604, 10);
            this.bt_sync.Name = "bt_sync";
            this.bt_sync.Size = new System.Drawing.Size(115, 30);
            this.bt_sync.TabIndex = 11;
            this.bt_sync.Text = "开启同步";
            this.bt_sync.UseVisualStyleBackColor = true;
            // 
            // bt_del
            // 
            this.bt_del.Location = new System.Drawing.Point(151, 155);
            this.bt_del.Name = "bt_del";
            this.bt_del.Size = new System.Drawing.Size(75, 23);
            this.bt_del.TabIndex = 10;
            this.bt_del.Text = "删除";
            this.bt_del.UseVisualStyleBackColor = true;
            // 
            // bt_add
            // 
            this.bt_add.Location = new System.Drawing.Point(70, 155);
            this.bt_add.Name = "bt_add";
            this.bt_add.Size = new System.Drawing.Size(75, 23);
            this.bt_add.TabIndex = 9;
            this.bt_add.Text = "新增";
            this.bt_add.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 165);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "详细指令";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(117, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(269, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "时间(HH:mm)，多个时间用逗号隔开,如23:00,1:10";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 127);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "发起邮箱：";
            // 
            // txt_frommail
            // 
            this.txt_frommail.Location = new System.Drawing.Point(115, 123);
            this.txt_frommail.Name = "txt_frommail";
            this.txt_frommail.ReadOnly = true;
            this.txt_frommail.Size = new System.Drawing.Size(446, 21);
            this.txt_frommail.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "发送时间：";
            // 
            // txt_synctime
            // 
            this.txt_synctime.Location = new System.Drawing.Point(115, 73);
            this.txt_synctime.Name = "txt_synctime";
            this.txt_synctime.ReadOnly = true;
            this.txt_synctime.Size = new System.Drawing.Size(446, 21);
            this.txt_synctime.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "数据账套：";
            // 
            // txt_zt
            // 
            this.txt_zt.Location = new System.Drawing.Point(115, 43);
            this.txt_zt.Name = "txt_zt";
            this.txt_zt.ReadOnly = true;
            this.txt_zt.Size = new System.Drawing.Size(446, 21);
            this.txt_zt.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dgvMsgS);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 205);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1026, 315);
            this.panel2.TabIndex = 2;
            // 
            // dgvMsgS
            // 
            this.dgvMsgS.BackgroundColor = System.Drawing.SystemColors.InactiveBorder;
            this.dgvMsgS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMsgS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMsgS.Location = new System.Drawing.Point(0, 0);
            this.dgvMsgS.Name = "dgvMsgS";
            this.dgvMsgS.RowTemplate.Height = 23;
            this.dgvMsgS.Size = new System.Drawing.Size(1026, 315);
            this.dgvMsgS.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            // 
            // bt_mailtTest
            // 
            this.bt_mailtTest.Location = new System.Drawing.Point(604, 126);
            this.bt_mailtTest.Name = "bt_mailtTest";
            this.bt_mailtTest.Size = new System.Drawing.Size(115, 30);
            this.bt_mailtTest.TabIndex = 19;
            this.bt_mailtTest.Text = "测试邮箱是否有效";
            this.bt_mailtTest.UseVisualStyleBackColor = true;
            // 
            // txt_SendFeedMsg
            // 
            this.txt_SendFeedMsg.Location = new System.Drawing.Point(744, 37);
            this.txt_SendFeedMsg.Multiline = true;
            this.txt_SendFeedMsg.Name = "txt_SendFeedMsg";
            this.txt_SendFeedMsg.ReadOnly = true;
            this.txt_SendFeedMsg.Size = new System.Drawing.Size(226, 119);
            this.txt_SendFeedMsg.TabIndex = 20;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(742, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 21;
            this.label8.Text = "发送监测说明";
            // 
            // bt_logger
            // 
            this.bt_logger.Location = new System.Drawing.Point(877, 13);
            this.bt_logger.Name = "bt_logger";
            this.bt_logger.Size = new System.Drawing.Size(93, 23);
            this.bt_logger.TabIndex = 22;
            this.bt_logger.Text = "打开日志路径";
            this.bt_logger.UseVisualStyleBackColor = true;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "邮箱发送系统";
            this.notifyIcon1.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_show,
            this.tsmi_hide});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(137, 48);
            // 
            // tsmi_show
            // 
            this.tsmi_show.Name = "tsmi_show";
            this.tsmi_show.Size = new System.Drawing.Size(180, 22);
            this.tsmi_show.Text = "显示主界面";
            this.tsmi_show.Click += new System.EventHandler(this.tsmi_show_Click);
            // 
            // tsmi_hide
            // 
            this.tsmi_hide.Name = "tsmi_hide";
            this.tsmi_hide.Size = new System.Drawing.Size(180, 22);
            this.tsmi_hide.Text = "隐藏";
            this.tsmi_hide.Click += new System.EventHandler(this.tsmi_hide_Click);
            // 
            // FSync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1026, 520);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FSync";
            this.Text = "邮件消息推送系统";
            this.SizeChanged += new System.EventHandler(this.FSync_SizeChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMsgS)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton stb_setting;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bt_start;
        private System.Windows.Forms.Button bt_sync;
        private System.Windows.Forms.Button bt_del;
        private System.Windows.Forms.Button bt_add;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_frommail;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_synctime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_zt;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dgvMsgS;
        private System.Windows.Forms.Button bt_savemsg;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_dbsrv;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox ckb_ssl;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button bt_stop;
        private System.Windows.Forms.Button bt_mailtTest;
        private System.Windows.Forms.TextBox txt_SendFeedMsg;
        private System.Windows.Forms.Button bt_logger;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmi_show;
        private System.Windows.Forms.ToolStripMenuItem tsmi_hide;
    }
}
