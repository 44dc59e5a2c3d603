using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalvinor.Quamevel.Control;

namespace Control.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// The constructors and Init() read the forms' own resources; a missing one throws, or (in
        /// Form_PreDataMSTSC, whose constructor catches it) leaves the remote-desktop control out.
        /// </summary>
        [Fact]
        public void EveryFormConstructsWithItsRemoteDesktopControl()
        {
            TestSession.Open(9);
            Form_CloudApp cloudApp = new Form_CloudApp();
            cloudApp.Init();
            Form_PlatformManager platformManager = new Form_PlatformManager();
            platformManager.Init();
            Form_VDI vdi = new Form_VDI();
            vdi.Init();
            Form[] sessions = { cloudApp, platformManager, new Form_PreDataMSTSC(), vdi };
            Form[] others = { new Form_PreDataMSTSCStarter(), new Form_VDIToolbar(), new Form_VDIInfo() };

            foreach (Form form in sessions)
            {
                Assert.Single(form.Controls.OfType<AxMSTSCLib.AxMsRdpClientStandIn>());
            }
            foreach (Form form in sessions.Concat(others))
            {
                form.Dispose();
            }
        }
    }
}
