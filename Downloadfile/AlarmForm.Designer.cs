namespace Downloadfile
{
    partial class AlarmForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmForm));
            this.outline = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_err_txt = new System.Windows.Forms.Label();
            this.label_add_txt = new System.Windows.Forms.Label();
            this.pictureBox_error = new System.Windows.Forms.PictureBox();
            this.panel_buttoncover2 = new System.Windows.Forms.Panel();
            this.ok = new System.Windows.Forms.Panel();
            this.ok_button = new System.Windows.Forms.Label();
            this.panel_buttoncover1 = new System.Windows.Forms.Panel();
            this.cancel = new System.Windows.Forms.Panel();
            this.cancel_button = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.outline.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_error)).BeginInit();
            this.panel_buttoncover2.SuspendLayout();
            this.ok.SuspendLayout();
            this.panel_buttoncover1.SuspendLayout();
            this.cancel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // outline
            // 
            this.outline.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(189)))), ((int)(((byte)(189)))));
            this.outline.Controls.Add(this.panel1);
            this.outline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outline.Location = new System.Drawing.Point(0, 0);
            this.outline.Name = "outline";
            this.outline.Padding = new System.Windows.Forms.Padding(1);
            this.outline.Size = new System.Drawing.Size(364, 172);
            this.outline.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.label_err_txt);
            this.panel1.Controls.Add(this.pictureBox_error);
            this.panel1.Controls.Add(this.panel_buttoncover2);
            this.panel1.Controls.Add(this.panel_buttoncover1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(362, 170);
            this.panel1.TabIndex = 1;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // label_err_txt
            // 
            this.label_err_txt.AutoSize = true;
            this.label_err_txt.Font = new System.Drawing.Font("나눔스퀘어 Bold", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label_err_txt.Location = new System.Drawing.Point(40, 66);
            this.label_err_txt.Name = "label_err_txt";
            this.label_err_txt.Size = new System.Drawing.Size(288, 17);
            this.label_err_txt.TabIndex = 11;
            this.label_err_txt.Text = "End Point 프로그램이 설치되지 않았습니다.";
            // 
            // label_add_txt
            // 
            this.label_add_txt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_add_txt.AutoSize = true;
            this.label_add_txt.BackColor = System.Drawing.Color.Transparent;
            this.label_add_txt.Font = new System.Drawing.Font("나눔스퀘어 Light", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label_add_txt.ForeColor = System.Drawing.Color.White;
            this.label_add_txt.Location = new System.Drawing.Point(3, 4);
            this.label_add_txt.Name = "label_add_txt";
            this.label_add_txt.Size = new System.Drawing.Size(141, 13);
            this.label_add_txt.TabIndex = 12;
            this.label_add_txt.Text = "End Point Agent 다운로드";
            this.label_add_txt.Click += new System.EventHandler(this.label_add_txt_Click);
            // 
            // pictureBox_error
            // 
            this.pictureBox_error.Image = global::Downloadfile.Properties.Resources.ico_exc;
            this.pictureBox_error.Location = new System.Drawing.Point(163, 4);
            this.pictureBox_error.Name = "pictureBox_error";
            this.pictureBox_error.Size = new System.Drawing.Size(38, 38);
            this.pictureBox_error.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox_error.TabIndex = 10;
            this.pictureBox_error.TabStop = false;
            // 
            // panel_buttoncover2
            // 
            this.panel_buttoncover2.BackColor = System.Drawing.Color.LightGray;
            this.panel_buttoncover2.Controls.Add(this.ok);
            this.panel_buttoncover2.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panel_buttoncover2.Location = new System.Drawing.Point(187, 110);
            this.panel_buttoncover2.Name = "panel_buttoncover2";
            this.panel_buttoncover2.Padding = new System.Windows.Forms.Padding(1);
            this.panel_buttoncover2.Size = new System.Drawing.Size(64, 32);
            this.panel_buttoncover2.TabIndex = 9;
            // 
            // ok
            // 
            this.ok.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(144)))), ((int)(((byte)(251)))));
            this.ok.Controls.Add(this.ok_button);
            this.ok.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ok.Location = new System.Drawing.Point(1, 1);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(62, 30);
            this.ok.TabIndex = 8;
            this.ok.MouseLeave += new System.EventHandler(this.ok_MouseLeave);
            this.ok.MouseHover += new System.EventHandler(this.ok_MouseHover);
            // 
            // ok_button
            // 
            this.ok_button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ok_button.Font = new System.Drawing.Font("나눔스퀘어 Bold", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ok_button.ForeColor = System.Drawing.Color.White;
            this.ok_button.Location = new System.Drawing.Point(0, 0);
            this.ok_button.Name = "ok_button";
            this.ok_button.Size = new System.Drawing.Size(62, 30);
            this.ok_button.TabIndex = 0;
            this.ok_button.Text = "확인";
            this.ok_button.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ok_button.DoubleClick += new System.EventHandler(this.ok_button_DoubleClick);
            this.ok_button.Click += new System.EventHandler(this.ok_button_Click);
            this.ok_button.MouseLeave += new System.EventHandler(this.ok_MouseLeave);
            this.ok_button.MouseHover += new System.EventHandler(this.ok_MouseHover);
            // 
            // panel_buttoncover1
            // 
            this.panel_buttoncover1.BackColor = System.Drawing.Color.LightGray;
            this.panel_buttoncover1.Controls.Add(this.cancel);
            this.panel_buttoncover1.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panel_buttoncover1.Location = new System.Drawing.Point(102, 110);
            this.panel_buttoncover1.Name = "panel_buttoncover1";
            this.panel_buttoncover1.Padding = new System.Windows.Forms.Padding(1);
            this.panel_buttoncover1.Size = new System.Drawing.Size(64, 32);
            this.panel_buttoncover1.TabIndex = 9;
            // 
            // cancel
            // 
            this.cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.cancel.Controls.Add(this.cancel_button);
            this.cancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cancel.Location = new System.Drawing.Point(1, 1);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(62, 30);
            this.cancel.TabIndex = 8;
            // 
            // cancel_button
            // 
            this.cancel_button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cancel_button.Font = new System.Drawing.Font("나눔스퀘어 Bold", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cancel_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.cancel_button.Location = new System.Drawing.Point(0, 0);
            this.cancel_button.Name = "cancel_button";
            this.cancel_button.Size = new System.Drawing.Size(62, 30);
            this.cancel_button.TabIndex = 0;
            this.cancel_button.Text = "취소";
            this.cancel_button.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("나눔스퀘어 Light", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(103, 154);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "End Point Agent 다운로드";
            this.label1.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(144)))), ((int)(((byte)(251)))));
            this.panel2.Controls.Add(this.label_add_txt);
            this.panel2.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.panel2.Location = new System.Drawing.Point(100, 86);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(150, 20);
            this.panel2.TabIndex = 14;
            this.panel2.Visible = false;
            this.panel2.Click += new System.EventHandler(this.label_add_txt_Click);
            // 
            // alramForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 172);
            this.Controls.Add(this.outline);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "alramForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "alramForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AlarmForm_Load);
            this.outline.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_error)).EndInit();
            this.panel_buttoncover2.ResumeLayout(false);
            this.ok.ResumeLayout(false);
            this.panel_buttoncover1.ResumeLayout(false);
            this.cancel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel outline;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox_error;
        private System.Windows.Forms.Panel panel_buttoncover2;
        private System.Windows.Forms.Panel ok;
        private System.Windows.Forms.Label ok_button;
        private System.Windows.Forms.Panel panel_buttoncover1;
        private System.Windows.Forms.Panel cancel;
        private System.Windows.Forms.Label cancel_button;
        private System.Windows.Forms.Label label_err_txt;
        private System.Windows.Forms.Label label_add_txt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
    }
}
