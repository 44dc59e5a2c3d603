using System;
using System.Windows.Forms;
using Zalvinor.Quamevel.Library.Properties;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 오류 안내 창. title은 오류 코드(예: "E034", 없으면 ""), msg는 안내 문구입니다. 확인을 누르면 닫힙니다.
    /// </summary>
    public partial class Form_Warning : Form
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

        public Form_Warning(string title, string msg, string serverDomain)
        {
            try
            {
                GlobalSettingUtil.GlobalTypeWrite(serverDomain);

                InitializeComponent();

                // 문구 없이 오면 오류 코드가 뜻하는 문구를 보여줍니다.
                // E034는 세션 만료, 코드가 없으면 서버 쪽에서 접속이 끊긴 경우입니다.
                if (string.IsNullOrEmpty(msg))
                {
                    msg = title == "E034" ? Resources.Session_Expired : Resources.Disconnect_From_Server;
                }
                label_Code.Text = title;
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
