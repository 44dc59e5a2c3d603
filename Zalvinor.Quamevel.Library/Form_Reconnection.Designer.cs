namespace Zalvinor.Quamevel.Library
{
    partial class Form_Reconnection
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
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox_Loading = new System.Windows.Forms.PictureBox();
            this.label_Msg1 = new System.Windows.Forms.Label();
            this.label_Msg2 = new System.Windows.Forms.Label();
            this.panel_Main = new System.Windows.Forms.Panel();
            this.syviDorImagePanel_Cancel = new SyviDorImagePanel();
            this.label_Title = new System.Windows.Forms.Label();
            this.panel_Cancel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Loading)).BeginInit();
            this.panel_Main.SuspendLayout();
            this.panel_Cancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Loading
            // 
            this.pictureBox_Loading.Image = global::Zalvinor.Quamevel.Library.Properties.Resources.img_load;
            this.pictureBox_Loading.Location = new System.Drawing.Point(167, 25);
            this.pictureBox_Loading.Name = "pictureBox_Loading";
            this.pictureBox_Loading.Size = new System.Drawing.Size(46, 46);
            this.pictureBox_Loading.TabIndex = 0;
            this.pictureBox_Loading.TabStop = false;
            // 
            // label_Msg1
            // 
            this.label_Msg1.AutoSize = true;
            this.label_Msg1.Font = new System.Drawing.Font("돋움", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_Msg1.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.label_Msg1.Location = new System.Drawing.Point(40, 120);
            this.label_Msg1.Name = "label_Msg1";
            this.label_Msg1.Size = new System.Drawing.Size(304, 13);
            this.label_Msg1.TabIndex = 2;
            this.label_Msg1.Text = "네트워크 연결 상태가 좋지않아 다시 접속중입니다.";
            // 
            // label_Msg2
            // 
            this.label_Msg2.AutoSize = true;
            this.label_Msg2.Font = new System.Drawing.Font("돋움", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_Msg2.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.label_Msg2.Location = new System.Drawing.Point(128, 138);
            this.label_Msg2.Name = "label_Msg2";
            this.label_Msg2.Size = new System.Drawing.Size(132, 13);
            this.label_Msg2.TabIndex = 3;
            this.label_Msg2.Text = "잠시만 기다려주세요.";
            // 
            // panel_Main
            // 
            this.panel_Main.BackColor = System.Drawing.Color.White;
            this.panel_Main.Controls.Add(this.panel_Cancel);
            this.panel_Main.Controls.Add(this.label_Msg2);
            this.panel_Main.Controls.Add(this.label_Msg1);
            this.panel_Main.Controls.Add(this.label_Title);
            this.panel_Main.Controls.Add(this.pictureBox_Loading);
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(1, 1);
            this.panel_Main.Margin = new System.Windows.Forms.Padding(1);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(378, 218);
            this.panel_Main.TabIndex = 10;
            this.panel_Main.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_Reconnection_MouseDown);
            this.panel_Main.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_Reconnection_MouseMove);
            // 
            // syviDorImagePanel_Cancel
            // 
            this.syviDorImagePanel_Cancel.BackColor = System.Drawing.Color.White;
            this.syviDorImagePanel_Cancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syviDorImagePanel_Cancel.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.syviDorImagePanel_Cancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(116)))), ((int)(((byte)(116)))));
            this.syviDorImagePanel_Cancel.Location = new System.Drawing.Point(1, 1);
            this.syviDorImagePanel_Cancel.Name = "syviDorImagePanel_Cancel";
            this.syviDorImagePanel_Cancel.Size = new System.Drawing.Size(100, 30);
            this.syviDorImagePanel_Cancel.TabIndex = 10;
            this.syviDorImagePanel_Cancel.Text = "접속취소";
            this.syviDorImagePanel_Cancel.TextAlign = SyviDorImagePanel.CustomAlignment.MiddleCenter;
            this.syviDorImagePanel_Cancel.Click += new System.EventHandler(this.syviDorImagePanel_Cancel_Click);
            this.syviDorImagePanel_Cancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.syviDorImagePanel_Cancel_MouseDown);
            this.syviDorImagePanel_Cancel.MouseLeave += new System.EventHandler(this.syviDorImagePanel_Cancel_MouseLeave);
            this.syviDorImagePanel_Cancel.MouseHover += new System.EventHandler(this.syviDorImagePanel_Cancel_MouseHover);
            // 
            // label_Title
            // 
            this.label_Title.AutoSize = true;
            this.label_Title.Font = new System.Drawing.Font("돋움", 12.5F, System.Drawing.FontStyle.Bold);
            this.label_Title.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_Title.Location = new System.Drawing.Point(74, 87);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(242, 17);
            this.label_Title.TabIndex = 13;
            this.label_Title.Text = "클라우드앱에 접속 중입니다.";
            // 
            // panel_Cancel
            // 
            this.panel_Cancel.BackColor = System.Drawing.Color.LightGray;
            this.panel_Cancel.Controls.Add(this.syviDorImagePanel_Cancel);
            this.panel_Cancel.Location = new System.Drawing.Point(139, 168);
            this.panel_Cancel.Name = "panel_Cancel";
            this.panel_Cancel.Padding = new System.Windows.Forms.Padding(1);
            this.panel_Cancel.Size = new System.Drawing.Size(102, 32);
            this.panel_Cancel.TabIndex = 0;
            // 
            // Form_Reconnection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.ClientSize = new System.Drawing.Size(380, 220);
            this.Controls.Add(this.panel_Main);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(0, 20);
            this.Name = "Form_Reconnection";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reconnection";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.Form_Reconnection_Activated);
            this.Deactivate += new System.EventHandler(this.Form_Reconnection_Deactivate);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_Reconnection_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_Reconnection_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Loading)).EndInit();
            this.panel_Main.ResumeLayout(false);
            this.panel_Main.PerformLayout();
            this.panel_Cancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBox_Loading;
        private System.Windows.Forms.Label label_Msg1;
        private System.Windows.Forms.Label label_Msg2;
        private System.Windows.Forms.Panel panel_Main;
        private SyviDorImagePanel syviDorImagePanel_Cancel;
        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.Panel panel_Cancel;
    }
}
