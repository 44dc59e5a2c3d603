namespace Zalvinor.Quamevel.Library
{
    partial class Form_Warning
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
            this.panel_Main = new System.Windows.Forms.Panel();
            this.label_Title = new System.Windows.Forms.Label();
            this.label_Msg = new System.Windows.Forms.Label();
            this.label_Code = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.panel_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Main
            // 
            this.panel_Main.BackColor = System.Drawing.Color.White;
            this.panel_Main.Controls.Add(this.button_OK);
            this.panel_Main.Controls.Add(this.label_Code);
            this.panel_Main.Controls.Add(this.label_Msg);
            this.panel_Main.Controls.Add(this.label_Title);
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(1, 1);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(378, 188);
            this.panel_Main.TabIndex = 0;
            // 
            // label_Title
            // 
            this.label_Title.Font = new System.Drawing.Font("돋움", 12.5F, System.Drawing.FontStyle.Bold);
            this.label_Title.Location = new System.Drawing.Point(0, 22);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(378, 20);
            this.label_Title.TabIndex = 1;
            this.label_Title.Text = "경고";
            this.label_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_Msg
            // 
            this.label_Msg.Font = new System.Drawing.Font("돋움", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_Msg.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.label_Msg.Location = new System.Drawing.Point(20, 50);
            this.label_Msg.Name = "label_Msg";
            this.label_Msg.Size = new System.Drawing.Size(338, 62);
            this.label_Msg.TabIndex = 2;
            this.label_Msg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_Code
            // 
            this.label_Code.Font = new System.Drawing.Font("돋움", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_Code.ForeColor = System.Drawing.Color.FromArgb(141, 141, 141);
            this.label_Code.Location = new System.Drawing.Point(0, 114);
            this.label_Code.Name = "label_Code";
            this.label_Code.Size = new System.Drawing.Size(378, 14);
            this.label_Code.TabIndex = 3;
            this.label_Code.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_OK
            // 
            this.button_OK.BackColor = System.Drawing.Color.FromArgb(16, 136, 227);
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_OK.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button_OK.ForeColor = System.Drawing.Color.White;
            this.button_OK.Location = new System.Drawing.Point(139, 140);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(100, 30);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = global::Zalvinor.Quamevel.Library.Properties.Resources.VDI_OK;
            this.button_OK.UseVisualStyleBackColor = false;
            // 
            // Form_Warning
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.ClientSize = new System.Drawing.Size(380, 190);
            this.Controls.Add(this.panel_Main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form_Warning";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Warning";
            this.TopMost = true;
            this.panel_Main.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel_Main;
        protected System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.Label label_Msg;
        private System.Windows.Forms.Label label_Code;
        private System.Windows.Forms.Button button_OK;
    }
}
