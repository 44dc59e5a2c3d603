/*
 * Turns mouse wheel movement into whole-line scrolls of the list, keeping leftover wheel delta
 * between events.
 */
using System.Windows.Forms;
using Zalvinor.Quamevel.ListView;

namespace Zalvinor.Quamevel.Tray
{
    /// <summary>
    /// 윈도우 폼 휠 컨트롤
    /// </summary>
    public class QuamevelListView : GlacialList
    {
        private const int WHEEL_DELTA = 120;
        /// <summary>
        /// Wheel delta not yet used for a scroll step; after each event it stays strictly between
        /// -120 and 120.
        /// </summary>
        private int _wheelPos;

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            _wheelPos += e.Delta;
            // Example: a delta of 240 calls ScrollLine(-1) twice and leaves 0, while a delta of 60
            // scrolls nothing and is kept for later.
            while (_wheelPos >= WHEEL_DELTA)
            {
                this.ScrollLine(-1);
                _wheelPos -= WHEEL_DELTA;
            }
            while (_wheelPos <= -WHEEL_DELTA)
            {
                this.ScrollLine(1);
                _wheelPos += WHEEL_DELTA;
            }
            Refresh();
        }
    }
}
