/*
 * Stand-in for the Microsoft Remote Desktop ActiveX control (mstscax.dll, imported as AxMSTSCLib and
 * MSTSCLib), which Linux lacks. It draws no desktop and speaks no RDP. It keeps only what the host
 * forms rely on: Connect() opens a TCP connection to Server:RDPPort; OnConnected and OnLoginComplete
 * follow on the thread that called Connect(). SendOnVirtualChannel writes the data as one UTF-8 line
 * ("\n"-terminated). Each line that comes back raises OnChannelReceivedData. Disconnect() closes the
 * connection, and Connected reads 0 afterwards. When the far side closes, OnDisconnected is raised:
 * an orderly close gives discReason 3 and ExtendedDisconnectReason exDiscReasonAPIInitiatedDisconnect,
 * a broken connection 264 and exDiscReasonNoInfo, and a failed connect 516 and exDiscReasonNoInfo.
 * Settings (AdvancedSettingsN, RemoteProgram, SecuredSettings2, MsRdpClientShell, GetOcx()) are
 * kept only as values, because the renderer they tune does not exist here.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MSTSCLib;

namespace MSTSCLib
{
    /// <summary>The non-scriptable interface GetOcx() is cast to.</summary>
    public interface IMsRdpClientNonScriptable5
    {
        bool UseMultimon { get; set; }
        bool DisableConnectionBar { get; set; }
        bool RedirectDynamicDevices { get; set; }
        bool RedirectDynamicDrives { get; set; }
        void NotifyRedirectDeviceChange(uint wParam, int lParam);
        void SendKeys(int numKeys, bool[] pbArrayKeyUp, int[] plKeyData);
    }

    public interface IMsRdpClientNonScriptable7 : IMsRdpClientNonScriptable5
    {
    }

    public enum ExtendedDisconnectReasonCode
    {
        exDiscReasonNoInfo = 0,
        exDiscReasonAPIInitiatedDisconnect = 1,
        exDiscReasonAPIInitiatedLogoff = 2,
        exDiscReasonServerIdleTimeout = 3,
        exDiscReasonServerLogonTimeout = 4,
        exDiscReasonReplacedByOtherConnection = 5,
    }

    /// <summary>AdvancedSettings6..9 all return this one object.</summary>
    public class MsRdpClientAdvancedSettings
    {
        public int PerformanceFlags { get; set; }
        public string ClearTextPassword { internal get; set; }
        public int RDPPort { get; set; } = 3389;
        public bool SmartSizing { get; set; }
        public int ContainerHandledFullScreen { get; set; }
        public int EnableWindowsKey { get; set; }
        public int CachePersistenceActive { get; set; }
        public bool EnableAutoReconnect { get; set; }
        public int keepAliveInterval { get; set; }
        public bool RedirectClipboard { get; set; }
        public bool RedirectDrives { get; set; }
        public bool RedirectPrinters { get; set; }
        public bool RedirectDevices { get; set; }
        public bool RedirectPOSDevices { get; set; }
        public bool RedirectPorts { get; set; }
        public bool RedirectSmartCards { get; set; }
        public int AudioRedirectionMode { get; set; }
        public int BitmapPersistence { get; set; }
        public int BitmapPeristence { get; set; }
        public bool DisplayConnectionBar { get; set; }
        public uint NetworkConnectionType { get; set; }
        public uint VideoPlaybackMode { get; set; }
        public bool BandwidthDetection { get; set; }
    }

    public class MsRdpClientRemoteProgram
    {
        public bool RemoteProgramMode { get; set; }

        /// <summary>
        /// Starting a program inside the remote session belongs to the RDP stack. The stand-in's
        /// connection carries only virtual-channel lines, so the far side starts its agent itself.
        /// </summary>
        public void ServerStartProgram(string bstrExecutablePath, string bstrFilePath, string bstrWorkingDirectory,
            bool vbExpandEnvVarInWorkingDirectoryOnServer, string bstrArguments, bool vbExpandEnvVarInArgumentsOnServer)
        {
        }
    }

    public class MsRdpClientSecuredSettings
    {
        public int KeyboardHookMode { get; set; }
    }

    public class MsRdpClientShellSettings
    {
        private readonly System.Collections.Generic.Dictionary<string, object> properties = new System.Collections.Generic.Dictionary<string, object>();

        public void SetRdpProperty(string szProperty, object value)
        {
            properties[szProperty] = value;
        }
    }
}

namespace AxMSTSCLib
{
    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    public delegate void IMsTscAxEvents_OnChannelReceivedDataEventHandler(object sender, IMsTscAxEvents_OnChannelReceivedDataEvent e);

    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }

    public class IMsTscAxEvents_OnChannelReceivedDataEvent
    {
        public string chanName;
        public string data;

        public IMsTscAxEvents_OnChannelReceivedDataEvent(string chanName, string data)
        {
            this.chanName = chanName;
            this.data = data;
        }
    }

    /// <summary>The one class behind AxMsRdpClient5..9NotSafeForScripting.</summary>
    public class AxMsRdpClientStandIn : Control, IMsRdpClientNonScriptable7
    {
        /// <summary>discReason values the real control reports for these cases.</summary>
        private const int DISC_REMOTE_BY_SERVER = 3;
        private const int DISC_SOCKET_CONNECT_FAILED = 516;
        private const int DISC_NETWORK_ERROR = 264;

        private readonly MsRdpClientAdvancedSettings advancedSettings = new MsRdpClientAdvancedSettings();
        private readonly object sendLock = new object();
        private TcpClient tcpClient;
        private NetworkStream stream;
        private SynchronizationContext eventContext;
        private volatile short connected;
        private volatile bool localClose;
        private string channelName = string.Empty;

        public event EventHandler OnConnected;
        public event EventHandler OnLoginComplete;
        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;
        public event IMsTscAxEvents_OnChannelReceivedDataEventHandler OnChannelReceivedData;

        public AxHost.State OcxState { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }
        public int DesktopWidth { get; set; }
        public int DesktopHeight { get; set; }
        public int ColorDepth { get; set; }
        public bool FullScreen { get; set; }

        /// <summary>0 not connected, 1 connected, 2 connecting.</summary>
        public short Connected => connected;

        public ExtendedDisconnectReasonCode ExtendedDisconnectReason { get; private set; }

        public MsRdpClientAdvancedSettings AdvancedSettings6 => advancedSettings;
        public MsRdpClientAdvancedSettings AdvancedSettings7 => advancedSettings;
        public MsRdpClientAdvancedSettings AdvancedSettings8 => advancedSettings;
        public MsRdpClientAdvancedSettings AdvancedSettings9 => advancedSettings;
        public MsRdpClientRemoteProgram RemoteProgram { get; } = new MsRdpClientRemoteProgram();
        public MsRdpClientSecuredSettings SecuredSettings2 { get; } = new MsRdpClientSecuredSettings();
        public MsRdpClientShellSettings MsRdpClientShell { get; } = new MsRdpClientShellSettings();

        public bool UseMultimon { get; set; }
        public bool DisableConnectionBar { get; set; }
        public bool RedirectDynamicDevices { get; set; }
        public bool RedirectDynamicDrives { get; set; }

        public object GetOcx()
        {
            return this;
        }

        /// <summary>Device redirection belongs to the RDP stack this stand-in does not have.</summary>
        public void NotifyRedirectDeviceChange(uint wParam, int lParam)
        {
        }

        /// <summary>Keystrokes belong to the RDP input stream this stand-in does not have.</summary>
        public void SendKeys(int numKeys, bool[] pbArrayKeyUp, int[] plKeyData)
        {
        }

        public void CreateVirtualChannels(string newVal)
        {
            channelName = newVal;
        }

        /// <summary>
        /// Returns at once. The connection is made on a worker thread, and the events are raised
        /// through the synchronization context of the calling (UI) thread.
        /// </summary>
        public void Connect()
        {
            if (connected != 0)
            {
                return;
            }

            eventContext = SynchronizationContext.Current;
            localClose = false;
            connected = 2;
            ExtendedDisconnectReason = ExtendedDisconnectReasonCode.exDiscReasonNoInfo;

            string server = Server;
            int port = advancedSettings.RDPPort;
            new Thread(() => Run(server, port)) { IsBackground = true, Name = "RdpStandIn" }.Start();
        }

        public void Disconnect()
        {
            localClose = true;
            CloseConnection();
        }

        /// <summary>Thread-safe: the forms send from several threads.</summary>
        public void SendOnVirtualChannel(string chanName, string chanData)
        {
            NetworkStream s = stream;
            if (connected != 1 || s == null)
            {
                throw new InvalidOperationException("Not connected");
            }

            byte[] line = Encoding.UTF8.GetBytes(chanData + "\n");
            lock (sendLock)
            {
                s.Write(line, 0, line.Length);
            }
        }

        private void Run(string server, int port)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(server, port);
            }
            catch (Exception)
            {
                client.Close();
                if (!localClose)
                {
                    connected = 0;
                    Raise(() => OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(DISC_SOCKET_CONNECT_FAILED)));
                }
                return;
            }

            NetworkStream ns = client.GetStream();
            lock (sendLock)
            {
                if (localClose)
                {
                    client.Close();
                    return;
                }
                tcpClient = client;
                stream = ns;
                connected = 1;
            }

            Raise(() => OnConnected?.Invoke(this, EventArgs.Empty));
            Raise(() => OnLoginComplete?.Invoke(this, EventArgs.Empty));

            int discReason = DISC_REMOTE_BY_SERVER;
            try
            {
                StreamReader reader = new StreamReader(ns, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string data = line;
                    Raise(() => OnChannelReceivedData?.Invoke(this, new IMsTscAxEvents_OnChannelReceivedDataEvent(channelName, data)));
                }
            }
            catch (Exception)
            {
                discReason = DISC_NETWORK_ERROR;
            }

            if (!localClose)
            {
                // An orderly close by the far side is a server-initiated disconnect; a broken
                // connection carries no further information.
                ExtendedDisconnectReason = discReason == DISC_REMOTE_BY_SERVER
                    ? ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedDisconnect
                    : ExtendedDisconnectReasonCode.exDiscReasonNoInfo;
                CloseConnection();
                Raise(() => OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(discReason)));
            }
        }

        private void CloseConnection()
        {
            lock (sendLock)
            {
                connected = 0;
                stream = null;
                tcpClient?.Close();
                tcpClient = null;
            }
        }

        private void Raise(Action action)
        {
            try
            {
                if (eventContext != null)
                {
                    eventContext.Post(_ => action(), null);
                }
                else
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                // The form may already be gone.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                localClose = true;
                CloseConnection();
            }
            base.Dispose(disposing);
        }
    }

    public class AxMsRdpClient5NotSafeForScripting : AxMsRdpClientStandIn
    {
    }

    public class AxMsRdpClient6NotSafeForScripting : AxMsRdpClientStandIn
    {
    }

    public class AxMsRdpClient7NotSafeForScripting : AxMsRdpClientStandIn
    {
    }

    public class AxMsRdpClient8NotSafeForScripting : AxMsRdpClientStandIn
    {
    }

    public class AxMsRdpClient9NotSafeForScripting : AxMsRdpClientStandIn
    {
    }
}
