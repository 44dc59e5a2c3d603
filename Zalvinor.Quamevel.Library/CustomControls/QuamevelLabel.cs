using System.Windows.Forms;

namespace Zalvinor.Quamevel.Library.CustomControls
{
    /// <summary>
    /// 접속 안내 문구에 쓰는 Label.
    /// </summary>
    public class QuamevelLabel : Label
    {
    }
}
