using System.Drawing;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 이미지 버튼. 평소에는 NormalImage, 마우스가 올라가면 HoverImage, 누르면 DownImage를 보여줍니다.
    /// PictureBox를 상속하므로 디자이너의 ISupportInitialize 캐스팅이 그대로 동작합니다.
    /// </summary>
    public class SyviDorImageButton : PictureBox
    {
        private Image normalImage;

        public Image NormalImage
        {
            get { return normalImage; }
            set
            {
                normalImage = value;
                Image = value;
            }
        }

        public Image HoverImage { get; set; }

        public Image DownImage { get; set; }

        public DialogResult DialogResult { get; set; } = DialogResult.None;

        protected override void OnMouseEnter(System.EventArgs e)
        {
            Image = HoverImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            Image = NormalImage;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Image = DownImage;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // 버튼 위에서 떼면 hover 상태로, 밖에서 떼면 평소 이미지로 돌아갑니다.
            Image = ClientRectangle.Contains(e.Location) ? HoverImage : NormalImage;
            base.OnMouseUp(e);
        }
    }
}
