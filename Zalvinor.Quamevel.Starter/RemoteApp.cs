/*
 * Holds one lazily created RemoteApp, and with it one SyviDorCore, until Close drops it so that
 * the next Instance call builds a fresh one.
 */
using Zalvinor.Quamevel.Control;

namespace Zalvinor.Quamevel.Starter
{
    /// <summary>
    /// SyviDorCore 를 하나만 두고 넘겨주는 싱글톤
    /// </summary>
    public class RemoteApp
    {
        private static RemoteApp remoteApp = null;

        public SyviDorCore SyviDorCore { get; } = new SyviDorCore();

        public static RemoteApp Instance()
        {
            return remoteApp ?? (remoteApp = new RemoteApp());
        }

        public static void Close()
        {
            remoteApp = null;
        }
    }
}
