/*
 * Wraps user32 and shell32 calls so that, where those libraries cannot be loaded, each wrapper
 * catches only DllNotFoundException and EntryPointNotFoundException and returns a neutral value.
 * Only the last-input query has a real fallback: it asks the X server's screen saver extension for
 * the idle time and turns it into a tick-count timestamp shaped like the Windows result. Other
 * exceptions from the native calls still reach the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// user32 / shell32 호출. 해당 DLL 이 없는 시스템(Linux)에서는 호출자를 멈추지 않도록 중립값을 돌려줍니다.
    /// </summary>
    public static class PInvokeUtil
    {
        /// <summary>
        /// On Windows the native call expects cbSize to hold the struct size before the call; the X
        /// fallback never reads it and only sets dwTime.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll", EntryPoint = "GetLastInputInfo")]
        private static extern bool NativeGetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Field order mirrors the Xss info struct; the unsigned long fields use UIntPtr so they
        /// match the pointer-sized C type on 64-bit Linux. Only idle is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct XScreenSaverInfo
        {
            public IntPtr window;
            public int state;
            public int kind;
            public UIntPtr til_or_since;
            public UIntPtr idle;
            public UIntPtr eventMask;
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libXss.so.1")]
        private static extern int XScreenSaverQueryInfo(IntPtr display, IntPtr drawable, ref XScreenSaverInfo info);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int NativeGetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto)]
        private static extern int NativeGetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("shell32.dll", EntryPoint = "SHChangeNotify")]
        private static extern void NativeSHChangeNotify(int wEventId, int uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// 마지막 입력 시간. user32 가 없으면 X 디스플레이의 화면보호기 확장이 알려주는 유휴 시간으로 구합니다
        /// (dwTime = 현재 TickCount - 유휴 ms). 디스플레이나 libXss 가 없으면 지금 입력한 것으로 봅니다.
        /// </summary>
        public static bool GetLastInputInfo(ref LASTINPUTINFO plii)
        {
            try
            {
                return NativeGetLastInputInfo(ref plii);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                uint idle;
                bool known = XIdleTime(out idle);
                // Example: TickCount 1,000,000 and idle 30,000 ms give dwTime 970,000, so a caller
                // computing TickCount minus dwTime gets the idle span back. When the X query
                // fails, idle stays 0, dwTime means now, and false is returned.
                plii.dwTime = (uint)Environment.TickCount - idle;
                return known;
            }
        }

        private static bool XIdleTime(out uint idle)
        {
            idle = 0;
            try
            {
                // A zero pointer asks Xlib for the display named by the DISPLAY environment
                // variable; a zero result means no reachable X server.
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                if (display == IntPtr.Zero)
                    return false;
                try
                {
                    XScreenSaverInfo info = new XScreenSaverInfo();
                    // A zero status means the screen saver extension is unavailable on this
                    // display.
                    if (XScreenSaverQueryInfo(display, XDefaultRootWindow(display), ref info) == 0)
                        return false;
                    // idle is in milliseconds; the cast keeps only the low 32 bits.
                    idle = (uint)info.idle.ToUInt64();
                    return true;
                }
                finally
                {
                    // Runs on every path after a successful open, including the early return
                    // above.
                    XCloseDisplay(display);
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // A missing libX11 or libXss is treated the same as having no display.
                return false;
            }
        }

        public static int GetWindowLong(IntPtr hWnd, int nIndex)
        {
            try
            {
                return NativeGetWindowLong(hWnd, nIndex);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // Returns 0, the same value the native call gives on failure.
                return 0;
            }
        }

        public static int GetWindowText(IntPtr hWnd, StringBuilder text, int count)
        {
            try
            {
                return NativeGetWindowText(hWnd, text, count);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // Reports zero characters copied.
                return 0;
            }
        }

        public static void SHChangeNotify(int wEventId, int uFlags, IntPtr dwItem1, IntPtr dwItem2)
        {
            try
            {
                NativeSHChangeNotify(wEventId, uFlags, dwItem1, dwItem2);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
            }
        }
    }
}
