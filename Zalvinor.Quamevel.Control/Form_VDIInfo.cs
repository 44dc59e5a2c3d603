/*
 * Borderless popup form built from the designer layout; the constructor records the connection's
 * server domain through GlobalSettingUtil before creating controls, and the close button closes
 * it.
 */
using Zalvinor.Quamevel.Library;
using System;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    public partial class Form_VDIInfo : Form
    {
        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        public Form_VDIInfo()
        {
            GlobalSettingUtil.GlobalTypeWrite(connectionInfo.ServerDomain);

            InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.None;

            // Enabled before the transparent BackColor below, which WinForms rejects without this
            // style.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = System.Drawing.Color.Transparent;
        }

        private void imgButton_pop_close_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception)
            {

            }
        }
    }
}
