namespace Zalvinor.Quamevel.Tray
{
    partial class Form_Version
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
            this.label_SyviDorVersion = new System.Windows.Forms.Label();
            this.label_RDPVersion = new System.Windows.Forms.Label();
            this.label_SyviDor = new System.Windows.Forms.Label();
            this.label_RDP = new System.Windows.Forms.Label();
            this.label_Copyright = new System.Windows.Forms.Label();
            this.pictureBox_Cloud = new System.Windows.Forms.PictureBox();
            this.panel_Version = new System.Windows.Forms.Panel();
            this.imageButton_Close = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Cloud)).BeginInit();
            this.panel_Version.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // label_SyviDorVersion
            // 
            this.label_SyviDorVersion.AutoSize = true;
            this.label_SyviDorVersion.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label_SyviDorVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.label_SyviDorVersion.Location = new System.Drawing.Point(283, 144);
            this.label_SyviDorVersion.Name = "label_SyviDorVersion";
            this.label_SyviDorVersion.Size = new System.Drawing.Size(55, 12);
            this.label_SyviDorVersion.TabIndex = 7;
            this.label_SyviDorVersion.Text = "v. 2.0.0.1";
            this.label_SyviDorVersion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.label_SyviDorVersion.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // label_RDPVersion
            // 
            this.label_RDPVersion.AutoSize = true;
            this.label_RDPVersion.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label_RDPVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.label_RDPVersion.Location = new System.Drawing.Point(283, 165);
            this.label_RDPVersion.Name = "label_RDPVersion";
            this.label_RDPVersion.Size = new System.Drawing.Size(35, 12);
            this.label_RDPVersion.TabIndex = 8;
            this.label_RDPVersion.Text = "v. 7.1";
            this.label_RDPVersion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.label_RDPVersion.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // label_SyviDor
            // 
            this.label_SyviDor.AutoSize = true;
            this.label_SyviDor.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_SyviDor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(141)))), ((int)(((byte)(245)))));
            this.label_SyviDor.Location = new System.Drawing.Point(113, 144);
            this.label_SyviDor.Name = "label_SyviDor";
            this.label_SyviDor.Size = new System.Drawing.Size(163, 14);
            this.label_SyviDor.TabIndex = 9;
            this.label_SyviDor.Text = global::Zalvinor.Quamevel.Library.Properties.Resources.SyviDorClient;
            this.label_SyviDor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.label_SyviDor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // label_RDP
            // 
            this.label_RDP.AutoSize = true;
            this.label_RDP.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(129)));
            this.label_RDP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(141)))), ((int)(((byte)(245)))));
            this.label_RDP.Location = new System.Drawing.Point(113, 165);
            this.label_RDP.Name = "label_RDP";
            this.label_RDP.Size = new System.Drawing.Size(130, 14);
            this.label_RDP.TabIndex = 10;
            this.label_RDP.Text = global::Zalvinor.Quamevel.Library.Properties.Resources.RDP_Protocol;
            this.label_RDP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.label_RDP.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // label_Copyright
            // 
            this.label_Copyright.AutoSize = true;
            this.label_Copyright.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label_Copyright.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(141)))), ((int)(((byte)(141)))));
            this.label_Copyright.Location = new System.Drawing.Point(107, 202);
            this.label_Copyright.Name = "label_Copylight";
            this.label_Copyright.Size = new System.Drawing.Size(242, 12);
            this.label_Copyright.TabIndex = 11;
            this.label_Copyright.Text = "Copyright Example Soft. All right reserved.";
            this.label_Copyright.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.label_Copyright.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // pictureBox_Cloud
            // 
            this.pictureBox_Cloud.Image = global::Zalvinor.Quamevel.Library.Properties.Resources.about_b_cloud;
            this.pictureBox_Cloud.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_Cloud.Name = "pictureBox_Cloud";
            this.pictureBox_Cloud.Size = new System.Drawing.Size(443, 118);
            this.pictureBox_Cloud.TabIndex = 13;
            this.pictureBox_Cloud.TabStop = false;
            this.pictureBox_Cloud.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.pictureBox_Cloud.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // panel_Version
            // 
            this.panel_Version.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Version.BackColor = System.Drawing.Color.White;
            this.panel_Version.Controls.Add(this.imageButton_Close);
            this.panel_Version.Controls.Add(this.pictureBox_Cloud);
            this.panel_Version.Controls.Add(this.label_Copyright);
            this.panel_Version.Controls.Add(this.label_RDP);
            this.panel_Version.Controls.Add(this.label_RDPVersion);
            this.panel_Version.Controls.Add(this.label_SyviDor);
            this.panel_Version.Controls.Add(this.label_SyviDorVersion);
            this.panel_Version.Location = new System.Drawing.Point(1, 1);
            this.panel_Version.Name = "panel_Version";
            this.panel_Version.Size = new System.Drawing.Size(443, 230);
            this.panel_Version.TabIndex = 14;
            this.panel_Version.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.panel_Version.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            // 
            // imageButton_Close
            // 
            this.imageButton_Close.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(106)))), ((int)(((byte)(178)))));
            this.imageButton_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imageButton_Close.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton_Close.DownImage = global::Zalvinor.Quamevel.Library.Properties.Resources.popup_close_click;
            this.imageButton_Close.HoverImage = global::Zalvinor.Quamevel.Library.Properties.Resources.popup_close_over;
            this.imageButton_Close.Location = new System.Drawing.Point(422, 6);
            this.imageButton_Close.Name = "imageButton1";
            this.imageButton_Close.NormalImage = global::Zalvinor.Quamevel.Library.Properties.Resources.popup_close_normal;
            this.imageButton_Close.Size = new System.Drawing.Size(15, 15);
            this.imageButton_Close.TabIndex = 14;
            this.imageButton_Close.TabStop = false;
            this.imageButton_Close.Click += new System.EventHandler(this.imageButton_Close_Click);
            // 
            // Form_Version
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(90)))), ((int)(((byte)(150)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(445, 232);
            this.Controls.Add(this.panel_Version);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormVersion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "syviDor Client";
            this.TopMost = true;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrayIconFormVersion_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Cloud)).EndInit();
            this.panel_Version.ResumeLayout(false);
            this.panel_Version.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_SyviDorVersion;
        private System.Windows.Forms.Label label_RDPVersion;
        private System.Windows.Forms.Label label_SyviDor;
        private System.Windows.Forms.Label label_RDP;
        private System.Windows.Forms.Label label_Copyright;
        private System.Windows.Forms.PictureBox pictureBox_Cloud;
        private System.Windows.Forms.Panel panel_Version;
        private Zalvinor.Quamevel.Library.SyviDorImageButton imageButton_Close;
    }
}
