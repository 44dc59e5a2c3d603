/*
 * A Panel that paints its own Text over its normal background in one of three alignments, using
 * TextRenderer with single-line layout. Changing Text or TextAlign invalidates the control, and
 * ResizeRedraw repaints it after every resize so that centred text stays centred.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// Text를 TextAlign 위치에 Font/ForeColor로 그리는 Panel. 버튼이나 탭처럼 쓰입니다.
    /// </summary>
    public class SyviDorImagePanel : Panel
    {
        /// <summary>
        /// Center는 MiddleCenter와 같은 값입니다.
        /// </summary>
        public enum CustomAlignment
        {
            TopLeft,
            MiddleLeft,
            MiddleCenter,
            Center = MiddleCenter
        }

        private CustomAlignment textAlign = CustomAlignment.TopLeft;

        public SyviDorImagePanel()
        {
            ResizeRedraw = true;
        }

        public CustomAlignment TextAlign
        {
            get { return textAlign; }
            set
            {
                textAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// These attributes show Text in the designer's property grid and serialize it, because
        /// Panel hides its Text property.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first so that the text is drawn over any background image.
            base.OnPaint(e);

            TextFormatFlags flags = TextFormatFlags.SingleLine;
            switch (textAlign)
            {
                case CustomAlignment.MiddleLeft:
                    flags |= TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                    break;
                case CustomAlignment.MiddleCenter:
                    flags |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                    break;
                // TopLeft, and any value outside the enum, lands here; Center needs no case
                // because it equals MiddleCenter.
                default:
                    flags |= TextFormatFlags.Top | TextFormatFlags.Left;
                    break;
            }
            // DisplayRectangle is the client area less Padding, so padding insets the text;
            // SingleLine keeps long text from wrapping.
            TextRenderer.DrawText(e.Graphics, Text, Font, DisplayRectangle, ForeColor, flags);
        }
    }
}
