namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// The remote-desktop controls Init() creates, one per RDP version.
    /// </summary>
    public partial class Form_PlatformManager
    {
        private AxMSTSCLib.AxMsRdpClient6NotSafeForScripting rdpClient71;
        private AxMSTSCLib.AxMsRdpClient7NotSafeForScripting rdpClient80;
        private AxMSTSCLib.AxMsRdpClient8NotSafeForScripting rdpClient81;
        private AxMSTSCLib.AxMsRdpClient9NotSafeForScripting rdpClient10;
    }
}
