namespace Zalvinor.Quamevel.Library {
    partial class Form_NoticePopup {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panel_Title = new System.Windows.Forms.Panel();
            this.imageButton_Close = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.label_NoticeTop = new System.Windows.Forms.Label();
            this.panel_Body = new System.Windows.Forms.Panel();
            this.panel_BodyMain = new System.Windows.Forms.Panel();
            this.richTextBox_NoticeBody = new System.Windows.Forms.RichTextBox();
            this.panel_BodyFoot = new System.Windows.Forms.Panel();
            this.pictureBox_CloseDay = new System.Windows.Forms.PictureBox();
            this.checkBox_CloseDay = new System.Windows.Forms.CheckBox();
            this.panel_NoticeTitle = new System.Windows.Forms.Panel();
            this.label_NoticeTitle = new System.Windows.Forms.Label();
            this.pictureBox_Left = new System.Windows.Forms.PictureBox();
            this.pictureBox_Right = new System.Windows.Forms.PictureBox();
            this.panel_Bottom = new System.Windows.Forms.Panel();
            this.imagePanel_NoticePage = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.panel_Master = new System.Windows.Forms.Panel();
            this.panel_Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).BeginInit();
            this.panel_Body.SuspendLayout();
            this.panel_BodyMain.SuspendLayout();
            this.panel_BodyFoot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_CloseDay)).BeginInit();
            this.panel_NoticeTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Left)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Right)).BeginInit();
            this.panel_Bottom.SuspendLayout();
            this.panel_Master.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Title
            // 
            this.panel_Title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(133)))), ((int)(((byte)(219)))));
            this.panel_Title.Controls.Add(this.imageButton_Close);
            this.panel_Title.Controls.Add(this.label_NoticeTop);
            this.panel_Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Title.Location = new System.Drawing.Point(0, 0);
            this.panel_Title.Name = "panel_Title";
            this.panel_Title.Size = new System.Drawing.Size(443, 33);
            this.panel_Title.TabIndex = 17;
            this.panel_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            this.panel_Title.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_MouseMove);
            // 
            // imageButton_Close
            // 
            this.imageButton_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imageButton_Close.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton_Close.DownImage = Zalvinor.Quamevel.Library.Properties.Resources.popup_close_click;
            this.imageButton_Close.HoverImage = Zalvinor.Quamevel.Library.Properties.Resources.popup_close_over;
            this.imageButton_Close.Location = new System.Drawing.Point(419, 9);
            this.imageButton_Close.Name = "imageButton_Close";
            this.imageButton_Close.NormalImage = Zalvinor.Quamevel.Library.Properties.Resources.popup_close_normal;
            this.imageButton_Close.Size = new System.Drawing.Size(15, 15);
            this.imageButton_Close.TabIndex = 0;
            this.imageButton_Close.TabStop = false;
            this.imageButton_Close.Click += new System.EventHandler(this.imageButton_Close_Click);
            // 
            // label_NoticeTop
            // 
            this.label_NoticeTop.AutoSize = true;
            this.label_NoticeTop.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(129)));
            this.label_NoticeTop.ForeColor = System.Drawing.Color.White;
            this.label_NoticeTop.Location = new System.Drawing.Point(12, 12);
            this.label_NoticeTop.Name = "label_NoticeTop";
            this.label_NoticeTop.Size = new System.Drawing.Size(57, 12);
            this.label_NoticeTop.TabIndex = 0;
            this.label_NoticeTop.Text = "공지사항";
            this.label_NoticeTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            this.label_NoticeTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_MouseMove);
            // 
            // panel_Body
            // 
            this.panel_Body.Controls.Add(this.panel_BodyMain);
            this.panel_Body.Controls.Add(this.panel_BodyFoot);
            this.panel_Body.Controls.Add(this.panel_NoticeTitle);
            this.panel_Body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Body.Location = new System.Drawing.Point(0, 33);
            this.panel_Body.Name = "panel_Body";
            this.panel_Body.Size = new System.Drawing.Size(443, 517);
            this.panel_Body.TabIndex = 18;
            // 
            // panel_BodyMain
            // 
            this.panel_BodyMain.Controls.Add(this.richTextBox_NoticeBody);
            this.panel_BodyMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_BodyMain.Location = new System.Drawing.Point(0, 40);
            this.panel_BodyMain.Name = "panel_BodyMain";
            this.panel_BodyMain.Size = new System.Drawing.Size(443, 435);
            this.panel_BodyMain.TabIndex = 16;
            // 
            // richTextBox_NoticeBody
            // 
            this.richTextBox_NoticeBody.BackColor = System.Drawing.Color.White;
            this.richTextBox_NoticeBody.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox_NoticeBody.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.richTextBox_NoticeBody.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.richTextBox_NoticeBody.Location = new System.Drawing.Point(32, 20);
            this.richTextBox_NoticeBody.Name = "richTextBox_NoticeBody";
            this.richTextBox_NoticeBody.ReadOnly = true;
            this.richTextBox_NoticeBody.Size = new System.Drawing.Size(385, 393);
            this.richTextBox_NoticeBody.TabIndex = 1;
            this.richTextBox_NoticeBody.Text = "";
            // 
            // panel_BodyFoot
            // 
            this.panel_BodyFoot.Controls.Add(this.pictureBox_CloseDay);
            this.panel_BodyFoot.Controls.Add(this.checkBox_CloseDay);
            this.panel_BodyFoot.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_BodyFoot.Location = new System.Drawing.Point(0, 475);
            this.panel_BodyFoot.Name = "panel_BodyFoot";
            this.panel_BodyFoot.Size = new System.Drawing.Size(443, 42);
            this.panel_BodyFoot.TabIndex = 2;
            // 
            // pictureBox_CloseDay
            // 
            this.pictureBox_CloseDay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_CloseDay.Image = Zalvinor.Quamevel.Library.Properties.Resources.checkbox;
            this.pictureBox_CloseDay.Location = new System.Drawing.Point(13, 14);
            this.pictureBox_CloseDay.Name = "pictureBox_CloseDay";
            this.pictureBox_CloseDay.Size = new System.Drawing.Size(13, 13);
            this.pictureBox_CloseDay.TabIndex = 15;
            this.pictureBox_CloseDay.TabStop = false;
            this.pictureBox_CloseDay.Click += new System.EventHandler(this.pictureBox_CloseDay_Click);
            // 
            // checkBox_CloseDay
            // 
            this.checkBox_CloseDay.AutoSize = true;
            this.checkBox_CloseDay.BackColor = System.Drawing.Color.White;
            this.checkBox_CloseDay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.checkBox_CloseDay.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(129)));
            this.checkBox_CloseDay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.checkBox_CloseDay.Location = new System.Drawing.Point(14, 12);
            this.checkBox_CloseDay.Name = "checkBox_CloseDay";
            this.checkBox_CloseDay.Size = new System.Drawing.Size(144, 16);
            this.checkBox_CloseDay.TabIndex = 14;
            this.checkBox_CloseDay.Text = "하루동안 창 열지 않기";
            this.checkBox_CloseDay.UseVisualStyleBackColor = false;
            this.checkBox_CloseDay.Click += new System.EventHandler(this.checkBox_CloseDay_Click);
            // 
            // panel_NoticeTitle
            // 
            this.panel_NoticeTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.panel_NoticeTitle.Controls.Add(this.label_NoticeTitle);
            this.panel_NoticeTitle.Controls.Add(this.pictureBox_Left);
            this.panel_NoticeTitle.Controls.Add(this.pictureBox_Right);
            this.panel_NoticeTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_NoticeTitle.Location = new System.Drawing.Point(0, 0);
            this.panel_NoticeTitle.Name = "panel_NoticeTitle";
            this.panel_NoticeTitle.Size = new System.Drawing.Size(443, 40);
            this.panel_NoticeTitle.TabIndex = 0;
            // 
            // label_NoticeTitle
            // 
            this.label_NoticeTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.label_NoticeTitle.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_NoticeTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.label_NoticeTitle.Location = new System.Drawing.Point(17, 14);
            this.label_NoticeTitle.Name = "label_NoticeTitle";
            this.label_NoticeTitle.Size = new System.Drawing.Size(352, 12);
            this.label_NoticeTitle.TabIndex = 26;
            this.label_NoticeTitle.Text = "샘플그룹 프라이빗 클라우드 플랫폼 샘플그룹 프라이빗 클라우드 플랫폼 샘플그룹 프라이빗 클라우드 플랫폼 ";
            // 
            // pictureBox_Left
            // 
            this.pictureBox_Left.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Left.Image = Zalvinor.Quamevel.Library.Properties.Resources.btn_arrow_left_normal;
            this.pictureBox_Left.Location = new System.Drawing.Point(383, 16);
            this.pictureBox_Left.Name = "pictureBox_Left";
            this.pictureBox_Left.Size = new System.Drawing.Size(7, 10);
            this.pictureBox_Left.TabIndex = 30;
            this.pictureBox_Left.TabStop = false;
            this.pictureBox_Left.Click += new System.EventHandler(this.pictureBox_Left_Click);
            this.pictureBox_Left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Left_MouseDown);
            this.pictureBox_Left.MouseLeave += new System.EventHandler(this.pictureBox_Left_MouseLeave);
            this.pictureBox_Left.MouseHover += new System.EventHandler(this.pictureBox_Left_MouseHover);
            // 
            // pictureBox_Right
            // 
            this.pictureBox_Right.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Right.Image = Zalvinor.Quamevel.Library.Properties.Resources.btn_arrow_right_normal;
            this.pictureBox_Right.Location = new System.Drawing.Point(400, 16);
            this.pictureBox_Right.Name = "pictureBox_Right";
            this.pictureBox_Right.Size = new System.Drawing.Size(7, 10);
            this.pictureBox_Right.TabIndex = 31;
            this.pictureBox_Right.TabStop = false;
            this.pictureBox_Right.Click += new System.EventHandler(this.pictureBox_Right_Click);
            this.pictureBox_Right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Right_MouseDown);
            this.pictureBox_Right.MouseLeave += new System.EventHandler(this.pictureBox_Right_MouseLeave);
            this.pictureBox_Right.MouseHover += new System.EventHandler(this.pictureBox_Right_MouseHover);
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.panel_Bottom.Controls.Add(this.imagePanel_NoticePage);
            this.panel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Bottom.Location = new System.Drawing.Point(0, 550);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Size = new System.Drawing.Size(443, 48);
            this.panel_Bottom.TabIndex = 20;
            // 
            // imagePanel_NoticePage
            // 
            this.imagePanel_NoticePage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(136)))), ((int)(((byte)(227)))));
            this.imagePanel_NoticePage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imagePanel_NoticePage.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(129)));
            this.imagePanel_NoticePage.ForeColor = System.Drawing.Color.White;
            this.imagePanel_NoticePage.Location = new System.Drawing.Point(166, 10);
            this.imagePanel_NoticePage.Name = "imagePanel_NoticePage";
            this.imagePanel_NoticePage.Size = new System.Drawing.Size(107, 28);
            this.imagePanel_NoticePage.TabIndex = 4;
            this.imagePanel_NoticePage.Text = "공지사항 페이지";
            this.imagePanel_NoticePage.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.MiddleCenter;
            this.imagePanel_NoticePage.Click += new System.EventHandler(this.imagePanel_NoticePage_Click);
            this.imagePanel_NoticePage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imagePanel_NoticePage_MouseDown);
            this.imagePanel_NoticePage.MouseLeave += new System.EventHandler(this.imagePanel_NoticePage_MouseLeave);
            this.imagePanel_NoticePage.MouseHover += new System.EventHandler(this.imagePanel_NoticePage_MouseHover);
            // 
            // panel_Master
            // 
            this.panel_Master.BackColor = System.Drawing.Color.White;
            this.panel_Master.Controls.Add(this.panel_Body);
            this.panel_Master.Controls.Add(this.panel_Bottom);
            this.panel_Master.Controls.Add(this.panel_Title);
            this.panel_Master.Location = new System.Drawing.Point(1, 1);
            this.panel_Master.Name = "panel_Master";
            this.panel_Master.Size = new System.Drawing.Size(443, 598);
            this.panel_Master.TabIndex = 0;
            // 
            // Form_NoticePopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(133)))), ((int)(((byte)(219)))));
            this.ClientSize = new System.Drawing.Size(445, 600);
            this.Controls.Add(this.panel_Master);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form_NoticePopup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form_NoticePopup";
            this.Deactivate += new System.EventHandler(this.Form_NoticePopup_Deactivate);
            this.panel_Title.ResumeLayout(false);
            this.panel_Title.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).EndInit();
            this.panel_Body.ResumeLayout(false);
            this.panel_BodyMain.ResumeLayout(false);
            this.panel_BodyFoot.ResumeLayout(false);
            this.panel_BodyFoot.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_CloseDay)).EndInit();
            this.panel_NoticeTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Left)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Right)).EndInit();
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Master.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_Title;
        private SyviDorImageButton imageButton_Close;
        private System.Windows.Forms.Label label_NoticeTop;
        private System.Windows.Forms.Panel panel_Body;
        private System.Windows.Forms.Panel panel_Bottom;
        private System.Windows.Forms.Panel panel_Master;
        private SyviDorImagePanel imagePanel_NoticePage;
        private System.Windows.Forms.Panel panel_NoticeTitle;
        private System.Windows.Forms.Label label_NoticeTitle;
        private System.Windows.Forms.PictureBox pictureBox_CloseDay;
        private System.Windows.Forms.CheckBox checkBox_CloseDay;
        private System.Windows.Forms.Panel panel_BodyMain;
        private System.Windows.Forms.RichTextBox richTextBox_NoticeBody;
        private System.Windows.Forms.PictureBox pictureBox_Left;
        private System.Windows.Forms.PictureBox pictureBox_Right;
        private System.Windows.Forms.Panel panel_BodyFoot;
    }
}
