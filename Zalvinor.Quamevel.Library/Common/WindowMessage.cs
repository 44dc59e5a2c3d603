/*
 * Named constants for a Windows message and a window-long index.
 */
namespace Zalvinor.Quamevel.Library.Common
{
    public enum WindowMessage { WM_DEVICECHANGE = 0x0219 }

    public enum WindowLong { GWL_EXSTYLE = -20 }
}
