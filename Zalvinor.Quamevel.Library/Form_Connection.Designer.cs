namespace Zalvinor.Quamevel.Library
{
    partial class Form_Connection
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
            this.panel_Title = new System.Windows.Forms.Panel();
            this.quamevelLabel_Msg3 = new Zalvinor.Quamevel.Library.CustomControls.QuamevelLabel();
            this.quamevelLabel_Msg2 = new Zalvinor.Quamevel.Library.CustomControls.QuamevelLabel();
            this.quamevelLabel_Msg1 = new Zalvinor.Quamevel.Library.CustomControls.QuamevelLabel();
            this.panel_Main = new System.Windows.Forms.Panel();
            this.label_Msg = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Loading)).BeginInit();
            this.panel_Title.SuspendLayout();
            this.panel_Main.SuspendLayout();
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
            // panel_Title
            // 
            this.panel_Title.Controls.Add(this.quamevelLabel_Msg3);
            this.panel_Title.Controls.Add(this.quamevelLabel_Msg2);
            this.panel_Title.Controls.Add(this.quamevelLabel_Msg1);
            this.panel_Title.Location = new System.Drawing.Point(74, 87);
            this.panel_Title.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Title.Name = "panel_Title";
            this.panel_Title.Size = new System.Drawing.Size(231, 17);
            this.panel_Title.TabIndex = 9;
            // 
            // quamevelLabel_Msg3
            // 
            this.quamevelLabel_Msg3.AutoSize = true;
            this.quamevelLabel_Msg3.Font = new System.Drawing.Font("돋움", 12.5F, System.Drawing.FontStyle.Bold);
            this.quamevelLabel_Msg3.Location = new System.Drawing.Point(145, 0);
            this.quamevelLabel_Msg3.Margin = new System.Windows.Forms.Padding(0);
            this.quamevelLabel_Msg3.Name = "quamevelLabel_Msg3";
            this.quamevelLabel_Msg3.Size = new System.Drawing.Size(86, 17);
            this.quamevelLabel_Msg3.TabIndex = 9;
            this.quamevelLabel_Msg3.Text = "중입니다.";
            // 
            // quamevelLabel_Msg2
            // 
            this.quamevelLabel_Msg2.AutoSize = true;
            this.quamevelLabel_Msg2.Font = new System.Drawing.Font("돋움", 12.5F, System.Drawing.FontStyle.Bold);
            this.quamevelLabel_Msg2.Location = new System.Drawing.Point(106, 0);
            this.quamevelLabel_Msg2.Margin = new System.Windows.Forms.Padding(0);
            this.quamevelLabel_Msg2.Name = "quamevelLabel_Msg2";
            this.quamevelLabel_Msg2.Size = new System.Drawing.Size(44, 17);
            this.quamevelLabel_Msg2.TabIndex = 8;
            this.quamevelLabel_Msg2.Text = "접속";
            // 
            // quamevelLabel_Msg1
            // 
            this.quamevelLabel_Msg1.AutoSize = true;
            this.quamevelLabel_Msg1.Font = new System.Drawing.Font("돋움", 12.5F, System.Drawing.FontStyle.Bold);
            this.quamevelLabel_Msg1.Location = new System.Drawing.Point(0, 0);
            this.quamevelLabel_Msg1.Margin = new System.Windows.Forms.Padding(0);
            this.quamevelLabel_Msg1.Name = "quamevelLabel_Msg1";
            this.quamevelLabel_Msg1.Size = new System.Drawing.Size(116, 17);
            this.quamevelLabel_Msg1.TabIndex = 7;
            this.quamevelLabel_Msg1.Text = "클라우드앱에";
            // 
            // panel_Main
            // 
            this.panel_Main.BackColor = System.Drawing.Color.White;
            this.panel_Main.Controls.Add(this.label_Msg);
            this.panel_Main.Controls.Add(this.panel_Title);
            this.panel_Main.Controls.Add(this.pictureBox_Loading);
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(1, 1);
            this.panel_Main.Margin = new System.Windows.Forms.Padding(1);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(378, 151);
            this.panel_Main.TabIndex = 10;
            this.panel_Main.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_Main_MouseDown);
            this.panel_Main.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_Main_MouseMove);
            // 
            // label_Msg
            // 
            this.label_Msg.AutoSize = true;
            this.label_Msg.Font = new System.Drawing.Font("돋움", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_Msg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.label_Msg.Location = new System.Drawing.Point(128, 120);
            this.label_Msg.Name = "label_Msg";
            this.label_Msg.Size = new System.Drawing.Size(132, 13);
            this.label_Msg.TabIndex = 3;
            this.label_Msg.Text = "잠시만 기다려주세요.";
            // 
            // Form_Connection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.ClientSize = new System.Drawing.Size(380, 153);
            this.Controls.Add(this.panel_Main);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(0, 20);
            this.Name = "Form_Connection";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Connection";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.Form_Connection_Activated);
            this.Deactivate += new System.EventHandler(this.Form_Connection_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Connection_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Loading)).EndInit();
            this.panel_Title.ResumeLayout(false);
            this.panel_Title.PerformLayout();
            this.panel_Main.ResumeLayout(false);
            this.panel_Main.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBox_Loading;
        private CustomControls.QuamevelLabel quamevelLabel_Msg1;
        private System.Windows.Forms.Panel panel_Title;
        private CustomControls.QuamevelLabel quamevelLabel_Msg3;
        private CustomControls.QuamevelLabel quamevelLabel_Msg2;
        private System.Windows.Forms.Panel panel_Main;
        private System.Windows.Forms.Label label_Msg;
    }
}
