/*
 * Shows a borderless, always-on-top box with the client and RDP protocol versions, and lets the
 * user drag it by its labels, picture, panel or background. The constructor passes the server
 * domain to a library call before building the controls, then fills in the version labels. The
 * designer wires all those surfaces to the same two mouse handlers: a press stores an anchor
 * point, and later moves shift the window by the offset from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Zalvinor.Quamevel.Tray
{
    public partial class Form_Version : Form
    {
        private Point mousePoint;
        
        public delegate void NotifyTrayIconClosedEvent();

        public Form_Version(string serverDomain)
        {
            Library.GlobalSettingUtil.GlobalTypeWrite(serverDomain);
            
            InitializeComponent();

            label_SyviDorVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            Library.RDP_PROTOCOL mstsc_version = Library.ResourcesUtil.MSTSC_VersionCheck();

            string rdp_version = string.Empty;
            // Maps the detected protocol to display text; any value not listed shows as "7.0".
            switch (mstsc_version)
            {
                case Library.RDP_PROTOCOL.RDP6:
                    rdp_version = "6.1";
                    break;
                case Library.RDP_PROTOCOL.RDP7:
                    rdp_version = "7.0";
                    break;
                case Library.RDP_PROTOCOL.RDP71:
                    rdp_version = "7.1";
                    break;
                case Library.RDP_PROTOCOL.RDP8:
                    rdp_version = "8.0";
                    break;
                case Library.RDP_PROTOCOL.RDP81:
                    rdp_version = "8.1";
                    break;
                case Library.RDP_PROTOCOL.RDP10:
                    rdp_version = "10.0";
                    break;
                default:
                    rdp_version = "7.0";
                    break;
            }

            label_RDPVersion.Text = string.Format("v. {0}", rdp_version);
            label_SyviDorVersion.Text = "v. 2.1.0.0";
        }

        private void form_mouseDown(MouseEventArgs e)
        {
            // Coordinates are relative to the control that was pressed, which is the same control
            // that raises the following move events.
            mousePoint = new Point(e.X, e.Y);
        }

        private void form_mouseMove(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Example: pressed at (10,5), now at (14,8) with the left button down, the form
                // moves 4 right and 3 down.
                Location = new Point(this.Left - (mousePoint.X - e.X), this.Top - (mousePoint.Y - e.Y));
            }
        }

        private void TrayIconFormVersion_MouseDown(object sender, MouseEventArgs e)
        {
            form_mouseDown(e);
        }

        private void TrayIconFormVersion_MouseMove(object sender, MouseEventArgs e)
        {
            form_mouseMove(e);
        }

        private void imageButton_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
