/*
 * Shows a borderless, top-most waiting dialog while a connection is being made. The constructor
 * passes the server domain to GlobalSettingUtil before the controls are built. Top-most status is
 * set by the window style at creation and by the TopMost property, and reasserted whenever focus
 * changes. CloseForm may be called from any thread. Dragging the white main panel moves the whole
 * form.
 */
using System;
using System.Windows.Forms;
using Zalvinor.Quamevel.Library.Properties;
using System.Drawing;

namespace Zalvinor.Quamevel.Library
{
    public partial class Form_Connection : Form
    {
        /// <summary>
        /// Cursor position, relative to the panel, at the last mouse press. MouseMove measures drag
        /// offsets from this anchor.
        /// </summary>
        private Point mousePoint = new Point();
        public bool IsCancel { get; private set; } = false;

        /// <summary>
        /// The top-most bit is applied when the window handle is created, so it does not depend on
        /// TopMost being set later.
        /// </summary>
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
        /// Starts with an empty delegate, so it can be raised without a null check even when
        /// nothing subscribes.
        /// </summary>
        public event ConnectionClose_Event ConnectionCloseEvent = delegate { };

        public Form_Connection(String serverDomain)
        {
            try
            {
                // Runs before InitializeComponent. An exception here or during layout is
                // swallowed, which can leave the form only partly built.
                GlobalSettingUtil.GlobalTypeWrite(serverDomain);
                
                InitializeComponent();

                TopLevel = true;
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        public void CloseForm()
        {
            try
            {
                // Off the UI thread, BeginInvoke queues this same method on the UI thread and
                // returns at once, without waiting for the close.
                if (this.InvokeRequired == true)
                {
                    this.BeginInvoke(new StatusFormShowCloseDelegate(CloseForm));
                }
                else
                {
                    TopLevel = false;
                    TopMost = false;

                    Close();
                }
            }
            catch (Exception)
            {

            }
        }

        private void Form_Connection_Activated(object sender, EventArgs e)
        {
            try
            {
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        private void Form_Connection_Deactivate(object sender, EventArgs e)
        {
            try
            {
                // Deactivate sets TopMost again rather than clearing it, so the form stays above
                // other windows after losing focus.
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }

        private void panel_Main_MouseDown(object sender, MouseEventArgs e)
        {
            mousePoint = new Point(e.X, e.Y);
        }

        private void panel_Main_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // If the press was at (10,10) and the cursor is now at (15,12), the form moves by
                // (+5,+2). The panel moves with the cursor, so later offsets stay small.
                this.Location = new Point(this.Left - (mousePoint.X - e.X),
                                          this.Top - (mousePoint.Y - e.Y));
            }
        }

        private void Form_Connection_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                TopLevel = false;
                TopMost = false;
            }
            catch (Exception)
            {

            }
        }
    }
}
