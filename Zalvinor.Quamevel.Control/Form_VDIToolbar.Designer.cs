namespace Zalvinor.Quamevel.Control
{
    partial class Form_VDIToolbar
    {
        /// <summary>
        ///  필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  사용 중인 모든 리소스를 정리합니다.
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
        ///  디자이너 지원에 필요한 메서드입니다.
        ///  이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_VDIToolbar));
            this.pictureBox_Icon = new System.Windows.Forms.PictureBox();
            this.imageButton_Minimized = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.imageButton_Maximized = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.imageButton_Close = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.menuStrip_VDI = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItem_Menu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_CtrlAltDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_CurrentMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.label_Title = new System.Windows.Forms.Label();
            this.ToolStripMenuItem_AllMonitor = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Minimized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Maximized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).BeginInit();
            this.menuStrip_VDI.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Icon
            // 
            this.pictureBox_Icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_Icon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Icon.Image")));
            this.pictureBox_Icon.Location = new System.Drawing.Point(6, 3);
            this.pictureBox_Icon.Name = "pictureBox_Icon";
            this.pictureBox_Icon.Size = new System.Drawing.Size(20, 22);
            this.pictureBox_Icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_Icon.TabIndex = 7;
            this.pictureBox_Icon.TabStop = false;
            this.pictureBox_Icon.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.pictureBox_Icon.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // imageButton_Minimized
            // 
            this.imageButton_Minimized.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imageButton_Minimized.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton_Minimized.DownImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Minimized.DownImage")));
            this.imageButton_Minimized.HoverImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Minimized.HoverImage")));
            this.imageButton_Minimized.Location = new System.Drawing.Point(893, 0);
            this.imageButton_Minimized.Name = "imageButton_Minimized";
            this.imageButton_Minimized.NormalImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Minimized.NormalImage")));
            this.imageButton_Minimized.Size = new System.Drawing.Size(43, 28);
            this.imageButton_Minimized.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imageButton_Minimized.TabIndex = 10;
            this.imageButton_Minimized.TabStop = false;
            this.imageButton_Minimized.Click += new System.EventHandler(this.ImageButton_Minimized_Click_1);
            this.imageButton_Minimized.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.imageButton_Minimized.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // imageButton_Maximized
            // 
            this.imageButton_Maximized.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imageButton_Maximized.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton_Maximized.DownImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Maximized.DownImage")));
            this.imageButton_Maximized.HoverImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Maximized.HoverImage")));
            this.imageButton_Maximized.Location = new System.Drawing.Point(936, 0);
            this.imageButton_Maximized.Name = "imageButton_Maximized";
            this.imageButton_Maximized.NormalImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Maximized.NormalImage")));
            this.imageButton_Maximized.Size = new System.Drawing.Size(43, 28);
            this.imageButton_Maximized.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imageButton_Maximized.TabIndex = 9;
            this.imageButton_Maximized.TabStop = false;
            this.imageButton_Maximized.Click += new System.EventHandler(this.ImageButton_Maximized_Click_1);
            this.imageButton_Maximized.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.imageButton_Maximized.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // imageButton_Close
            // 
            this.imageButton_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imageButton_Close.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton_Close.DownImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Close.DownImage")));
            this.imageButton_Close.HoverImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Close.HoverImage")));
            this.imageButton_Close.Location = new System.Drawing.Point(979, 0);
            this.imageButton_Close.Margin = new System.Windows.Forms.Padding(0);
            this.imageButton_Close.Name = "imageButton_Close";
            this.imageButton_Close.NormalImage = ((System.Drawing.Image)(resources.GetObject("imageButton_Close.NormalImage")));
            this.imageButton_Close.Size = new System.Drawing.Size(43, 28);
            this.imageButton_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imageButton_Close.TabIndex = 8;
            this.imageButton_Close.TabStop = false;
            this.imageButton_Close.Click += new System.EventHandler(this.ToolStripMenuItem_Close_Click);
            this.imageButton_Close.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.imageButton_Close.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // menuStrip_VDI
            // 
            this.menuStrip_VDI.BackColor = System.Drawing.Color.White;
            this.menuStrip_VDI.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip_VDI.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(129)));
            this.menuStrip_VDI.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Menu});
            this.menuStrip_VDI.Location = new System.Drawing.Point(31, 2);
            this.menuStrip_VDI.Name = "menuStrip_VDI";
            this.menuStrip_VDI.Size = new System.Drawing.Size(49, 24);
            this.menuStrip_VDI.TabIndex = 11;
            this.menuStrip_VDI.Text = "menuStrip1";
            this.menuStrip_VDI.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.menuStrip_VDI.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // ToolStripMenuItem_Menu
            // 
            this.ToolStripMenuItem_Menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_CtrlAltDel,
            this.ToolStripMenuItem_CurrentMonitor,
            this.ToolStripMenuItem_AllMonitor,
            this.toolStripMenuItem_Info});
            this.ToolStripMenuItem_Menu.Name = "ToolStripMenuItem_Menu";
            this.ToolStripMenuItem_Menu.Size = new System.Drawing.Size(41, 20);
            this.ToolStripMenuItem_Menu.Text = "메뉴";
            this.ToolStripMenuItem_Menu.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.ToolStripMenuItem_Menu.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // toolStripMenuItem_CtrlAltDel
            // 
            this.toolStripMenuItem_CtrlAltDel.BackColor = System.Drawing.Color.White;
            this.toolStripMenuItem_CtrlAltDel.Name = "toolStripMenuItem_CtrlAltDel";
            this.toolStripMenuItem_CtrlAltDel.Size = new System.Drawing.Size(214, 22);
            this.toolStripMenuItem_CtrlAltDel.Text = "Ctrl+Alt+Del 전송";
            this.toolStripMenuItem_CtrlAltDel.Click += new System.EventHandler(this.ToolStripMenuItem_CtrlAltDel_Click);
            this.toolStripMenuItem_CtrlAltDel.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.toolStripMenuItem_CtrlAltDel.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // toolStripMenuItem_Info
            // 
            this.toolStripMenuItem_Info.Name = "toolStripMenuItem_Info";
            this.toolStripMenuItem_Info.Size = new System.Drawing.Size(214, 22);
            this.toolStripMenuItem_Info.Text = "VDI 정보";
            this.toolStripMenuItem_Info.Click += new System.EventHandler(this.ToolStripMenuItem_Info_Click);
            this.toolStripMenuItem_Info.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.toolStripMenuItem_Info.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // ToolStripMenuItem_CurrentMonitor
            // 
            this.ToolStripMenuItem_CurrentMonitor.Name = "ToolStripMenuItem_CurrentMonitor";
            this.ToolStripMenuItem_CurrentMonitor.Size = new System.Drawing.Size(214, 22);
            this.ToolStripMenuItem_CurrentMonitor.Text = "현재 모니터에서 전체 화면";
            this.ToolStripMenuItem_CurrentMonitor.Click += new System.EventHandler(this.ToolStripMenuItem_CurrentMonitor_Click);
            this.ToolStripMenuItem_CurrentMonitor.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.ToolStripMenuItem_CurrentMonitor.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // label_Title
            // 
            this.label_Title.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.label_Title.AutoSize = true;
            this.label_Title.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(129)));
            this.label_Title.Location = new System.Drawing.Point(481, 8);
            this.label_Title.Margin = new System.Windows.Forms.Padding(0);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(59, 12);
            this.label_Title.TabIndex = 12;
            this.label_Title.Text = "Cloud PC";
            this.label_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_VDIToolbar_MouseDown);
            this.label_Title.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.label_Title.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // ToolStripMenuItem_AllMonitor
            // 
            this.ToolStripMenuItem_AllMonitor.Name = "ToolStripMenuItem_AllMonitor";
            this.ToolStripMenuItem_AllMonitor.Size = new System.Drawing.Size(214, 22);
            this.ToolStripMenuItem_AllMonitor.Text = "모든 모니터에서 전체 화면";
            this.ToolStripMenuItem_AllMonitor.Click += new System.EventHandler(this.ToolStripMenuItem_AllMonitor_Click);
            this.ToolStripMenuItem_AllMonitor.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.ToolStripMenuItem_AllMonitor.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            // 
            // Form_VDIToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1022, 28);
            this.Controls.Add(this.pictureBox_Icon);
            this.Controls.Add(this.menuStrip_VDI);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.imageButton_Minimized);
            this.Controls.Add(this.imageButton_Maximized);
            this.Controls.Add(this.imageButton_Close);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form_VDIToolbar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form_VDIToolbar";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_VDIToolbar_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_VDIToolbar_MouseDown);
            this.MouseEnter += new System.EventHandler(this.Form_VDIToolbar_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.Form_VDIToolbar_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Minimized)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Maximized)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton_Close)).EndInit();
            this.menuStrip_VDI.ResumeLayout(false);
            this.menuStrip_VDI.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_Icon;
        private Library.SyviDorImageButton imageButton_Minimized;
        private Library.SyviDorImageButton imageButton_Maximized;
        private Library.SyviDorImageButton imageButton_Close;
        private System.Windows.Forms.MenuStrip menuStrip_VDI;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Menu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_CtrlAltDel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Info;
        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_CurrentMonitor;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_AllMonitor;
    }
}
