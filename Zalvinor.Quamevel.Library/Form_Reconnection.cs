/*
 * Shows a borderless, top-most dialog while a connection is retried, with a button to cancel. It
 * handles the server domain, top-most behaviour and dragging in the same way as the connection
 * dialog. The handlers are attached to both the form and its main panel, so dragging works from
 * either surface. A second constructor replaces the first message line and centres it
 * horizontally. A cancel click sets IsCancel, hides the form and raises ConnectionCloseEvent. The
 * form is never closed by a cancel, only hidden.
 */
using Zalvinor.Quamevel.Library.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Library
{
    public partial class Form_Reconnection : Form
    {
        private Point mousePoint = new Point();

        public bool IsCancel { get; private set; } = false;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x00000008;   // Turn on WS_EX_TOPMOST 
                return cp;
            }
        }

        private delegate void StatusFormShowCloseDelegate();

        public delegate void ConnectionClose_Event();
        /// <summary>
        /// Starts with an empty delegate, so the cancel handlers can raise it without a null check.
        /// </summary>
        public event ConnectionClose_Event ConnectionCloseEvent = delegate { };

        public Form_Reconnection(String serverDomain)
        {
            try
            {
                GlobalSettingUtil.GlobalTypeWrite(serverDomain);

                InitializeComponent();

                TopLevel = true;
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        public Form_Reconnection(String msg, String serverDomain)
        {
            try
            {
                GlobalSettingUtil.GlobalTypeWrite(serverDomain);

                InitializeComponent();
                
                label_Msg1.Text = msg;
                // The label auto-sizes to its new text before it is centred. With a 380-pixel
                // client width and a 300-pixel label, X becomes (380 − 300) / 2 = 40. The
                // designer's Y position is kept.
                label_Msg1.Location = new Point((this.ClientSize.Width - label_Msg1.Size.Width) / 2, label_Msg1.Location.Y);

                TopLevel = true;
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        private void Form_Reconnection_MouseDown(object sender, MouseEventArgs e)
        {
            mousePoint = new Point(e.X, e.Y);
        }

        private void Form_Reconnection_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The form moves by the cursor's offset from the press point. A press at (10,10)
                // followed by a move to (14,7) shifts the form by (+4,−3).
                this.Location = new Point(this.Left - (mousePoint.X - e.X),
                                          this.Top - (mousePoint.Y - e.Y));
            }
        }

        private void ImageButton_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.IsCancel = true;
                this.Hide();
                this.ConnectionCloseEvent();
            }
            catch(Exception)
            {

            }            
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://help.example/hc/ko");
        }

        private void Form_Reconnection_Activated(object sender, EventArgs e)
        {
            try
            {
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        private void Form_Reconnection_Deactivate(object sender, EventArgs e)
        {
            try
            {
                // Focus loss reasserts TopMost instead of dropping it, so the dialog stays above
                // other windows.
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        private void syviDorImagePanel_Cancel_MouseDown(object sender, MouseEventArgs e)
        {
            // The cancel button's visible border is the parent panel's gray padding. Pressing the
            // button or hovering over it darkens that border.
            panel_Cancel.BackColor = Color.FromArgb(157, 157, 157);
        }

        private void syviDorImagePanel_Cancel_MouseHover(object sender, EventArgs e)
        {
            panel_Cancel.BackColor = Color.FromArgb(157, 157, 157);
        }

        private void syviDorImagePanel_Cancel_MouseLeave(object sender, EventArgs e)
        {
            // Restores 211,211,211, which is the LightGray set in the designer.
            panel_Cancel.BackColor = Color.FromArgb(211, 211, 211);
        }

        private void syviDorImagePanel_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // IsCancel is set before the event is raised, so a subscriber that reads it during
                // the event sees true. Hide, unlike Close, leaves the form undisposed for the
                // caller.
                this.IsCancel = true;
                this.Hide();
                this.ConnectionCloseEvent();
            }
            catch (Exception)
            {

            }
        }
    }
}
