namespace Zalvinor.Quamevel.Control
{
    partial class Form_VDIInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dzPanel_Info_pop = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.imagePanel2 = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.imgButton_pop_close = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.imgPanel_info_pop = new Zalvinor.Quamevel.Library.SyviDorImagePanel();
            this.imgButton_ClientPC = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.imgButton_lastConnectTime = new Zalvinor.Quamevel.Library.SyviDorImageButton();
            this.lb_ClientPC = new System.Windows.Forms.Label();
            this.lb_lastConnectTime = new System.Windows.Forms.Label();
            this.ib_ClientIP = new System.Windows.Forms.Label();
            this.dzPanel_Info_pop.SuspendLayout();
            this.imagePanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgButton_pop_close)).BeginInit();
            this.imgPanel_info_pop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgButton_ClientPC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgButton_lastConnectTime)).BeginInit();
            this.SuspendLayout();
            // 
            // dzPanel_Info_pop
            // 
            this.dzPanel_Info_pop.BackColor = System.Drawing.Color.Black;
            this.dzPanel_Info_pop.BackgroundImage = global::Zalvinor.Quamevel.Library.Properties.Resources.popup_info;
            this.dzPanel_Info_pop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.dzPanel_Info_pop.Controls.Add(this.imagePanel2);
            this.dzPanel_Info_pop.Controls.Add(this.imgPanel_info_pop);
            this.dzPanel_Info_pop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dzPanel_Info_pop.Location = new System.Drawing.Point(0, 0);
            this.dzPanel_Info_pop.Name = "dzPanel_Info_pop";
            this.dzPanel_Info_pop.Size = new System.Drawing.Size(303, 303);
            this.dzPanel_Info_pop.TabIndex = 10;
            // 
            // imagePanel2
            // 
            this.imagePanel2.BackColor = System.Drawing.Color.Transparent;
            this.imagePanel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.imagePanel2.Controls.Add(this.imgButton_pop_close);
            this.imagePanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.imagePanel2.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.imagePanel2.ForeColor = System.Drawing.Color.White;
            this.imagePanel2.Location = new System.Drawing.Point(0, 0);
            this.imagePanel2.Name = "imagePanel2";
            this.imagePanel2.Padding = new System.Windows.Forms.Padding(15, 15, 15, 0);
            this.imagePanel2.Size = new System.Drawing.Size(303, 47);
            this.imagePanel2.TabIndex = 2;
            this.imagePanel2.Text = "   ABOUT D-Cloud PC";
            this.imagePanel2.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.MiddleLeft;
            // 
            // imgButton_pop_close
            // 
            this.imgButton_pop_close.BackColor = System.Drawing.Color.Transparent;
            this.imgButton_pop_close.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imgButton_pop_close.Dock = System.Windows.Forms.DockStyle.Right;
            this.imgButton_pop_close.DownImage = global::Zalvinor.Quamevel.Library.Properties.Resources.btn_popup_close;
            this.imgButton_pop_close.HoverImage = global::Zalvinor.Quamevel.Library.Properties.Resources.btn_popup_close;
            this.imgButton_pop_close.Location = new System.Drawing.Point(276, 15);
            this.imgButton_pop_close.Name = "imgButton_pop_close";
            this.imgButton_pop_close.NormalImage = global::Zalvinor.Quamevel.Library.Properties.Resources.btn_popup_close;
            this.imgButton_pop_close.Size = new System.Drawing.Size(12, 32);
            this.imgButton_pop_close.TabIndex = 1;
            this.imgButton_pop_close.TabStop = false;
            this.imgButton_pop_close.Click += new System.EventHandler(this.imgButton_pop_close_Click);
            // 
            // imgPanel_info_pop
            // 
            this.imgPanel_info_pop.BackgroundImage = global::Zalvinor.Quamevel.Library.Properties.Resources.popup_info;
            this.imgPanel_info_pop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.imgPanel_info_pop.Controls.Add(this.imgButton_ClientPC);
            this.imgPanel_info_pop.Controls.Add(this.imgButton_lastConnectTime);
            this.imgPanel_info_pop.Controls.Add(this.lb_ClientPC);
            this.imgPanel_info_pop.Controls.Add(this.lb_lastConnectTime);
            this.imgPanel_info_pop.Controls.Add(this.ib_ClientIP);
            this.imgPanel_info_pop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imgPanel_info_pop.Location = new System.Drawing.Point(0, 0);
            this.imgPanel_info_pop.Name = "imgPanel_info_pop";
            this.imgPanel_info_pop.Size = new System.Drawing.Size(303, 303);
            this.imgPanel_info_pop.TabIndex = 0;
            this.imgPanel_info_pop.Text = "imagePanel1";
            this.imgPanel_info_pop.TextAlign = Zalvinor.Quamevel.Library.SyviDorImagePanel.CustomAlignment.TopLeft;
            // 
            // imgButton_ClientPC
            // 
            this.imgButton_ClientPC.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imgButton_ClientPC.DownImage = global::Zalvinor.Quamevel.Library.Properties.Resources.img_popup_bu;
            this.imgButton_ClientPC.HoverImage = global::Zalvinor.Quamevel.Library.Properties.Resources.img_popup_bu;
            this.imgButton_ClientPC.Location = new System.Drawing.Point(21, 211);
            this.imgButton_ClientPC.Name = "imgButton_ClientPC";
            this.imgButton_ClientPC.NormalImage = global::Zalvinor.Quamevel.Library.Properties.Resources.img_popup_bu;
            this.imgButton_ClientPC.Size = new System.Drawing.Size(4, 4);
            this.imgButton_ClientPC.TabIndex = 4;
            this.imgButton_ClientPC.TabStop = false;
            // 
            // imgButton_lastConnectTime
            // 
            this.imgButton_lastConnectTime.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imgButton_lastConnectTime.DownImage = global::Zalvinor.Quamevel.Library.Properties.Resources.img_popup_bu;
            this.imgButton_lastConnectTime.HoverImage = global::Zalvinor.Quamevel.Library.Properties.Resources.img_popup_bu;
            this.imgButton_lastConnectTime.Location = new System.Drawing.Point(21, 234);
            this.imgButton_lastConnectTime.Name = "imgButton_lastConnectTime";
            this.imgButton_lastConnectTime.NormalImage = global::Zalvinor.Quamevel.Library.Properties.Resources.img_popup_bu;
            this.imgButton_lastConnectTime.Size = new System.Drawing.Size(4, 4);
            this.imgButton_lastConnectTime.TabIndex = 3;
            this.imgButton_lastConnectTime.TabStop = false;
            // 
            // lb_ClientPC
            // 
            this.lb_ClientPC.AutoSize = true;
            this.lb_ClientPC.BackColor = System.Drawing.Color.Transparent;
            this.lb_ClientPC.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lb_ClientPC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.lb_ClientPC.Location = new System.Drawing.Point(31, 208);
            this.lb_ClientPC.Name = "lb_ClientPC";
            this.lb_ClientPC.Size = new System.Drawing.Size(141, 12);
            this.lb_ClientPC.TabIndex = 2;
            this.lb_ClientPC.Text = "PC이름 : SAMPLECLOUD";
            // 
            // lb_lastConnectTime
            // 
            this.lb_lastConnectTime.AutoSize = true;
            this.lb_lastConnectTime.BackColor = System.Drawing.Color.Transparent;
            this.lb_lastConnectTime.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lb_lastConnectTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.lb_lastConnectTime.Location = new System.Drawing.Point(31, 231);
            this.lb_lastConnectTime.Name = "lb_lastConnectTime";
            this.lb_lastConnectTime.Size = new System.Drawing.Size(229, 12);
            this.lb_lastConnectTime.TabIndex = 1;
            this.lb_lastConnectTime.Text = "최근접속시간 : YYYY.MM.DD hh:mm:ss";
            // 
            // ib_ClientIP
            // 
            this.ib_ClientIP.AutoSize = true;
            this.ib_ClientIP.BackColor = System.Drawing.Color.Transparent;
            this.ib_ClientIP.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ib_ClientIP.ForeColor = System.Drawing.Color.White;
            this.ib_ClientIP.Location = new System.Drawing.Point(92, 147);
            this.ib_ClientIP.Name = "ib_ClientIP";
            this.ib_ClientIP.Size = new System.Drawing.Size(104, 12);
            this.ib_ClientIP.TabIndex = 0;
            this.ib_ClientIP.Text = "255.255.255.255";
            this.ib_ClientIP.Visible = false;
            // 
            // Form_VDIInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(303, 303);
            this.Controls.Add(this.dzPanel_Info_pop);
            this.Name = "FormInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormInfo";
            this.TransparencyKey = System.Drawing.Color.Black;
            this.dzPanel_Info_pop.ResumeLayout(false);
            this.imagePanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgButton_pop_close)).EndInit();
            this.imgPanel_info_pop.ResumeLayout(false);
            this.imgPanel_info_pop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgButton_ClientPC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgButton_lastConnectTime)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Zalvinor.Quamevel.Library.SyviDorImagePanel dzPanel_Info_pop;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel imagePanel2;
        private Zalvinor.Quamevel.Library.SyviDorImageButton imgButton_pop_close;
        private Zalvinor.Quamevel.Library.SyviDorImagePanel imgPanel_info_pop;
        private Zalvinor.Quamevel.Library.SyviDorImageButton imgButton_ClientPC;
        private Zalvinor.Quamevel.Library.SyviDorImageButton imgButton_lastConnectTime;
        private System.Windows.Forms.Label lb_ClientPC;
        private System.Windows.Forms.Label lb_lastConnectTime;
        private System.Windows.Forms.Label ib_ClientIP;
    }
}
