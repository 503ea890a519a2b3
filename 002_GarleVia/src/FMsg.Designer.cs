namespace GarleVia
{
    partial class FMsg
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
            this.txt_cbilltype = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_csqlstr = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_ctomail = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_csubject = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txt_cbody = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txt_ctime = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_cuserid = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txt_cphone = new System.Windows.Forms.TextBox();
            this.bt_ok = new System.Windows.Forms.Button();
            this.bt_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 19);
            this.label1.Text = "单据类型：";
            this.label1.Name = "label1";
            // 
            // txt_cbilltype
            // 
            this.txt_cbilltype.Location = new System.Drawing.Point(110, 15);
            this.txt_cbilltype.Size = new System.Drawing.Size(360, 21);
            this.txt_cbilltype.Name = "txt_cbilltype";
            this.txt_cbilltype.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 49);
            this.label2.Text = "消息SQL：";
            this.label2.Name = "label2";
            // 
            // txt_csqlstr
            // 
            this.txt_csqlstr.Location = new System.Drawing.Point(110, 45);
            this.txt_csqlstr.Multiline = true;
            this.txt_csqlstr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_csqlstr.Size = new System.Drawing.Size(360, 80);
            this.txt_csqlstr.Name = "txt_csqlstr";
            this.txt_csqlstr.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 138);
            this.label3.Text = "通知群ID：";
            this.label3.Name = "label3";
            // 
            // txt_ctomail
            // 
            this.txt_ctomail.Location = new System.Drawing.Point(110, 134);
            this.txt_ctomail.Size = new System.Drawing.Size(360, 21);
            this.txt_ctomail.Name = "txt_ctomail";
            this.txt_ctomail.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 168);
            this.label4.Text = "主题：";
            this.label4.Name = "label4";
            // 
            // txt_csubject
            // 
            this.txt_csubject.Location = new System.Drawing.Point(110, 164);
            this.txt_csubject.Size = new System.Drawing.Size(360, 21);
            this.txt_csubject.Name = "txt_csubject";
            this.txt_csubject.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 198);
            this.label5.Text = "内容：";
            this.label5.Name = "label5";
            // 
            // txt_cbody
            // 
            this.txt_cbody.Location = new System.Drawing.Point(110, 194);
            this.txt_cbody.Multiline = true;
            this.txt_cbody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_cbody.Size = new System.Drawing.Size(360, 80);
            this.txt_cbody.Name = "txt_cbody";
            this.txt_cbody.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 287);
            this.label6.Text = "发送时间：";
            this.label6.Name = "label6";
            // 
            // txt_ctime
            // 
            this.txt_ctime.Location = new System.Drawing.Point(110, 283);
            this.txt_ctime.Size = new System.Drawing.Size(360, 21);
            this.txt_ctime.Name = "txt_ctime";
            this.txt_ctime.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(110, 309);
            this.label9.Text = "时间(HH:mm)，多个时间用逗号隔开,如23:00,1:10";
            this.label9.Name = "label9";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 335);
            this.label7.Text = "成员ID：";
            this.label7.Name = "label7";
            // 
            // txt_cuserid
            // 
            this.txt_cuserid.Location = new System.Drawing.Point(110, 331);
            this.txt_cuserid.Size = new System.Drawing.Size(360, 21);
            this.txt_cuserid.Name = "txt_cuserid";
            this.txt_cuserid.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 365);
            this.label8.Text = "成员手机号：";
            this.label8.Name = "label8";
            // 
            // txt_cphone
            // 
            this.txt_cphone.Location = new System.Drawing.Point(110, 361);
            this.txt_cphone.Size = new System.Drawing.Size(360, 21);
            this.txt_cphone.Name = "txt_cphone";
            this.txt_cphone.TabIndex = 7;
            // 
            // bt_ok
            // 
            this.bt_ok.Location = new System.Drawing.Point(214, 398);
            this.bt_ok.Size = new System.Drawing.Size(75, 25);
            this.bt_ok.Text = "确定";
            this.bt_ok.UseVisualStyleBackColor = true;
            this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
            this.bt_ok.Name = "bt_ok";
            this.bt_ok.TabIndex = 8;
            // 
            // bt_cancel
            // 
            this.bt_cancel.Location = new System.Drawing.Point(295, 398);
            this.bt_cancel.Size = new System.Drawing.Size(75, 25);
            this.bt_cancel.Text = "取消";
            this.bt_cancel.UseVisualStyleBackColor = true;
            this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.TabIndex = 9;
            // 
            // FMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bt_cancel;
            this.ClientSize = new System.Drawing.Size(500, 438);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt_cbilltype);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt_csqlstr);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt_ctomail);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt_csubject);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txt_cbody);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txt_ctime);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txt_cuserid);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txt_cphone);
            this.Controls.Add(this.bt_ok);
            this.Controls.Add(this.bt_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FMsg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "发送内容模板";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_cbilltype;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_csqlstr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_ctomail;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_csubject;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_cbody;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txt_ctime;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_cuserid;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txt_cphone;
        private System.Windows.Forms.Button bt_ok;
        private System.Windows.Forms.Button bt_cancel;
    }
}
