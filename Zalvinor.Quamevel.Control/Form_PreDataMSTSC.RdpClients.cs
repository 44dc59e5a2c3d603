namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// The remote-desktop controls Init() creates, one per RDP version.
    /// </summary>
    public partial class Form_PreDataMSTSC
    {
        private AxMSTSCLib.AxMsRdpClient5NotSafeForScripting rdpClient61;
        private AxMSTSCLib.AxMsRdpClient5NotSafeForScripting rdpClient70;
        private AxMSTSCLib.AxMsRdpClient6NotSafeForScripting rdpClient71;
        private AxMSTSCLib.AxMsRdpClient7NotSafeForScripting rdpClient80;
        private AxMSTSCLib.AxMsRdpClient8NotSafeForScripting rdpClient81;
        private AxMSTSCLib.AxMsRdpClient9NotSafeForScripting rdpClient10;
    }
}
