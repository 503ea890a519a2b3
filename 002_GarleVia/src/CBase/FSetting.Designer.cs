namespace GarleVia.CBase
{
    partial class FSetting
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
            this.label1 = new System.Windows.Forms.Label();
            this.txt_dbname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_zt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmb_type = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_fromEmail = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txt_host = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nud_port = new System.Windows.Forms.NumericUpDown();
            this.ckb_ssl = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_pwd = new System.Windows.Forms.TextBox();
            this.bt_ok = new System.Windows.Forms.Button();
            this.bt_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 19);
            this.label1.Text = "数据库服务：";
            this.label1.Name = "label1";
            // 
            // txt_dbname
            // 
            this.txt_dbname.Location = new System.Drawing.Point(120, 15);
            this.txt_dbname.Size = new System.Drawing.Size(250, 21);
            this.txt_dbname.Name = "txt_dbname";
            this.txt_dbname.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 49);
            this.label2.Text = "数据账套：";
            this.label2.Name = "label2";
            // 
            // txt_zt
            // 
            this.txt_zt.Location = new System.Drawing.Point(120, 45);
            this.txt_zt.Size = new System.Drawing.Size(250, 21);
            this.txt_zt.Name = "txt_zt";
            this.txt_zt.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 79);
            this.label3.Text = "发送类型：";
            this.label3.Name = "label3";
            // 
            // cmb_type
            // 
            this.cmb_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_type.Items.AddRange(new object[] {
            "text",
            "markdown"});
            this.cmb_type.Location = new System.Drawing.Point(120, 75);
            this.cmb_type.Size = new System.Drawing.Size(250, 20);
            this.cmb_type.Name = "cmb_type";
            this.cmb_type.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 109);
            this.label4.Text = "发起邮箱：";
            this.label4.Name = "label4";
            // 
            // txt_fromEmail
            // 
            this.txt_fromEmail.Location = new System.Drawing.Point(120, 105);
            this.txt_fromEmail.Size = new System.Drawing.Size(250, 21);
            this.txt_fromEmail.Name = "txt_fromEmail";
            this.txt_fromEmail.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 139);
            this.label5.Text = "SMTP服务器：";
            this.label5.Name = "label5";
            // 
            // txt_host
            // 
            this.txt_host.Location = new System.Drawing.Point(120, 135);
            this.txt_host.Size = new System.Drawing.Size(250, 21);
            this.txt_host.Name = "txt_host";
            this.txt_host.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 169);
            this.label6.Text = "端口：";
            this.label6.Name = "label6";
            // 
            // nud_port
            // 
            this.nud_port.Location = new System.Drawing.Point(120, 165);
            this.nud_port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nud_port.Size = new System.Drawing.Size(80, 21);
            this.nud_port.Name = "nud_port";
            this.nud_port.TabIndex = 5;
            // 
            // ckb_ssl
            // 
            this.ckb_ssl.AutoSize = true;
            this.ckb_ssl.Location = new System.Drawing.Point(220, 167);
            this.ckb_ssl.Text = "SSL";
            this.ckb_ssl.UseVisualStyleBackColor = true;
            this.ckb_ssl.Name = "ckb_ssl";
            this.ckb_ssl.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 199);
            this.label7.Text = "授权码：";
            this.label7.Name = "label7";
            // 
            // txt_pwd
            // 
            this.txt_pwd.Location = new System.Drawing.Point(120, 195);
            this.txt_pwd.Size = new System.Drawing.Size(250, 21);
            this.txt_pwd.PasswordChar = '*';
            this.txt_pwd.Name = "txt_pwd";
            this.txt_pwd.TabIndex = 7;
            // 
            // bt_ok
            // 
            this.bt_ok.Location = new System.Drawing.Point(214, 235);
            this.bt_ok.Size = new System.Drawing.Size(75, 25);
            this.bt_ok.Text = "确定";
            this.bt_ok.UseVisualStyleBackColor = true;
            this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
            this.bt_ok.Name = "bt_ok";
            this.bt_ok.TabIndex = 8;
            // 
            // bt_cancel
            // 
            this.bt_cancel.Location = new System.Drawing.Point(295, 235);
            this.bt_cancel.Size = new System.Drawing.Size(75, 25);
            this.bt_cancel.Text = "取消";
            this.bt_cancel.UseVisualStyleBackColor = true;
            this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.TabIndex = 9;
            // 
            // FSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bt_cancel;
            this.ClientSize = new System.Drawing.Size(395, 275);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt_dbname);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt_zt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmb_type);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt_fromEmail);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txt_host);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.nud_port);
            this.Controls.Add(this.ckb_ssl);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txt_pwd);
            this.Controls.Add(this.bt_ok);
            this.Controls.Add(this.bt_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "参数设置";
            this.Load += new System.EventHandler(this.FSetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_dbname;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_zt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmb_type;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_fromEmail;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_host;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nud_port;
        private System.Windows.Forms.CheckBox ckb_ssl;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_pwd;
        private System.Windows.Forms.Button bt_ok;
        private System.Windows.Forms.Button bt_cancel;
    }
}
