using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library.Classes;

namespace Control.Tests
{
    /// <summary>
    /// A fresh ConnectionInfo whose VM is the test's own listener; the portal URL points at a closed
    /// local port, so the log calls go nowhere.
    /// </summary>
    internal static class TestSession
    {
        public static ConnectionInfo Open(int vmPort)
        {
            ConnectionInfo.Close();
            ConnectionInfo connectionInfo = ConnectionInfo.Instance("rk", "7", "token", "127.0.0.1:9/ctx", "user", "co", "1", "hash");
            connectionInfo.ADInfo = new ADinfo { id = @"DOM\user", password = "pw", id_VDI = @"DOM\vdi", password_VDI = "vpw" };
            connectionInfo.AppVmInfo = new Vminfo { IP = "127.0.0.1", PORT = vmPort, UseGateway = 0 };
            connectionInfo.VDIVmInfo = new Vminfo { IP = "127.0.0.1", PORT = vmPort, UseGateway = 0 };
            connectionInfo.AppVMSecurityInfo = new Securityinfo { ClipSetUp = "Y", StorageSetUp = "N", PrintSetUp = "N" };
            return connectionInfo;
        }
    }
}
