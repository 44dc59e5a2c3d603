using System;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 알림 창. msg를 보여주고 확인을 누르면 닫힙니다.
    /// </summary>
    public partial class Form_Info : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x00000008;   // Turn on WS_EX_TOPMOST 
                return cp;
            }
        }

        public Form_Info(string msg, string serverDomain)
        {
            try
            {
                GlobalSettingUtil.GlobalTypeWrite(serverDomain);

                InitializeComponent();

                label_Msg.Text = msg;

                TopLevel = true;
                TopMost = true;
            }
            catch (Exception)
            {

            }
        }
    }
}
