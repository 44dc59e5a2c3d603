namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 알림 창. 오류 안내 창과 같은 모양으로 msg를 보여주고 확인을 누르면 닫힙니다.
    /// </summary>
    public class Form_Info : Form_Warning
    {
        public Form_Info(string msg, string serverDomain) : base(string.Empty, msg, serverDomain)
        {
            label_Title.Text = "알림";
            Text = "Info";
        }
    }
}
