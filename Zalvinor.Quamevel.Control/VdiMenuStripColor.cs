/*
 * Colour table for a Windows Forms professional menu renderer. A highlighted item gets a solid
 * pale blue fill, while the selection gradient and the item and menu borders are all white.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    internal class VdiMenuStripColor : ProfessionalColorTable
    {
        public override Color MenuItemSelected
        {
            get
            {
                // Solid fill for the highlighted item: RGB 230, 243, 255, a light blue.
                return Color.FromArgb(230, 243, 255);
            }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return Color.White;
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return Color.White;
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                return Color.White;
            }
        }

        public override Color MenuBorder
        {
            get
            {
                return Color.White;
            }
        }
    }
}
