/*
 * Runs a hidden RemoteApp session to a loopback RDP endpoint. It uses whichever Remote Desktop
 * ActiveX control matches the detected protocol level and exchanges JSON messages with the remote
 * side over the "DZ" virtual channel. ServerConnection opens a secure channel whose connect event
 * calls MSTSCStart, which first configures the control (RDPClientInit) and then connects it
 * (RDPConnection). Incoming channel data goes to ServerMessageHandling, which replies, launches
 * local print programs, or starts file transfers; a shared CountdownEvent counts those down and
 * waiter threads finish them. Outgoing messages are built in a thread-static object, serialized by
 * SerializeVCData and sent by SendData, and closeState makes disconnect handling run once per
 * session.
 */
using AxMSTSCLib;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using Zalvinor.Quamevel.Library.Properties;
using MSTSCLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    public partial class Form_PreDataMSTSC : Form
    {
        /// <summary>
        /// Host given to every control variant in RDPClientInit. The port comes from
        /// connectionInfo.PreDataPort, and the connection is only attempted after
        /// PreDataSecureChannel has reported that it is connected.
        /// </summary>
        private const string SERVER_IP = "127.0.0.1";

        /// <summary>
        /// Index passed to GetWindowLong to read a window's extended style.
        /// </summary>
        private const int GWL_EXSTYLE = -20;

        /// <summary>
        /// Removes whatever OLE drop target a window already has. Shell_WindowActivated calls it
        /// before RegisterDragDrop, because OLE refuses to register a second drop target on the
        /// same window.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern int RevokeDragDrop(IntPtr hwnd);

        /// <summary>
        /// Registers an IOleDropTarget for a window. OLE only accepts this on a single-threaded
        /// apartment thread, which is why the call in Shell_WindowActivated is guarded by an STA
        /// check.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int RegisterDragDrop(IntPtr hwnd, IOleDropTarget pDropTarget);

        /// <summary>
        /// Used when a DROP_HANDLE message arrives, to find which local window the remote handle
        /// should be paired with.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Copies at most count - 1 characters of the window title plus a terminator into text and
        /// returns the copied length. It returns 0 when the window has no title or the call fails.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        private static extern int RegisterWindowMessage(string lpString);

        /// <summary>
        /// 연결끊김 이벤트.
        /// </summary>
        public event Disconnection DisconnectionEvent = discReasonCode => { };

        /// <summary>
        /// 연결끊김 이벤트.
        /// </summary>
        public delegate void Disconnection(int discReasonCode);

        /// <summary>
        /// 액세스 클래스타입
        /// </summary>
        private readonly Type classType = typeof(Form_PreDataMSTSC);

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Secure channel for the current session, replaced on each ServerConnection. Its
        /// OnConnected starts the RDP session and its OnDisconnected tears it down. The teardown
        /// paths unsubscribe both handlers before closing it, so closing the channel does not
        /// re-enter this form.
        /// </summary>
        private SyviDorChannel preSecureChannel = null;
        // 보낼 메시지를 만드는 스레드마다 따로 둔다 (파일 전송 대기 스레드와 UI 스레드가 동시에 보냄)
        [ThreadStatic] private static VirtualChannelData sendVirtualChannelData;
        /// <summary>
        /// Sent as the Handle field of DROP_INFO messages. Because it is static, every instance of
        /// the form shares the same value.
        /// </summary>
        private static string ownerHandle = string.Empty;

        /// <summary>
        /// 연결 정보 클래스.
        /// </summary>
        private readonly ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        /// <summary>
        /// Non-scriptable interface of the active control, taken in RDPClientInit to set
        /// multi-monitor, connection-bar and dynamic-redirection options that the scriptable
        /// interface does not expose.
        /// </summary>
        private IMsRdpClientNonScriptable5 ocx = null;
        /// <summary>
        /// Window handle and caption pairs reported by the remote side. The DROP_HANDLE case in
        /// ServerMessageHandling enqueues one entry and then immediately calls
        /// Shell_WindowActivated, which consumes it, so both ends run on the same call path.
        /// </summary>
        private Queue<RemoteHandleInfo> remoteHandleQueue = new Queue<RemoteHandleInfo>();
        /// <summary>
        /// First-in, first-out list of local file paths or argument strings for pending print jobs.
        /// The message handler enqueues entries, and the SyviDorPrintFinally waiter threads each
        /// dequeue one after the transfers finish, so entries are paired with waiters by order, not
        /// by file.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<string> fileInfoQueue = new System.Collections.Concurrent.ConcurrentQueue<string>();
        /// <summary>
        /// Created anew for each transfer batch with one count per file. FileChannel_OnDisconnected
        /// signals it and each waiter thread blocks on it. A waiter reads this field only when it
        /// calls Wait, so it waits on whichever instance is current at that moment.
        /// </summary>
        private CountdownEvent countEvent = null;
        /// <summary>
        /// Set to 1 when a designer update batch starts. Every file in the batch has its own waiter
        /// thread, and Interlocked.Exchange lets only the first waiter to finish send the
        /// completion reply. For example, with 3 files the first waiter swaps 1 to 0 and replies,
        /// and the other two read 0 and stop.
        /// </summary>
        private int drdUpdateReply = 0;

        /// <summary>
        /// Windows that have already received a drop target. Dictionary.Add throws
        /// ArgumentException for a handle that is already present, and Shell_WindowActivated
        /// silently catches that exception, so a window is never given a second drop target.
        /// </summary>
        private Dictionary<IntPtr, string> captionByHandle = new Dictionary<IntPtr, string>();

        /// <summary>
        /// Held around SendOnVirtualChannel so that messages sent at the same time from the UI
        /// thread and from waiter threads are written whole and never interleave.
        /// </summary>
        private object vcObject = new object();
        private object vcTimerObject = new object();
        /// <summary>
        /// Guards the test-and-set of closeState in PreSecureChannel_OnDisconnected, which can be
        /// reached from the channel thread, the RDP events and message handling.
        /// </summary>
        private object closeObject = new object();

        /// <summary>
        /// True from the moment a teardown starts. While it is set, RdpClient_OnDisconnected
        /// ignores events, so a disconnect this form caused itself is not reported as a failure,
        /// and PreSecureChannel_OnDisconnected does nothing. MSTSCStart clears it for the next
        /// session.
        /// </summary>
        private bool closeState = false;
        private string osBit = string.Empty;
        // VM에 알린 USB 드라이브 (제거를 알리기 위해 장치 변경 사이에 유지)
        private string externalDrive = string.Empty;

        /// <summary>
        /// Selects which of the rdpClient fields exists and is used. Every switch in this class
        /// branches on it, and values not listed there fall back to the rdpClient61 path.
        /// </summary>
        private RDP_PROTOCOL mstscVer = RDP_PROTOCOL.MP61;

        /// <summary>
        /// Builds the hidden form and its single RDP control. A failure is only logged, which can
        /// leave the form without a control, so later members guard control access with the
        /// null-conditional operator.
        /// </summary>
        public Form_PreDataMSTSC()
        {
            // Records the global type for the server domain before any UI is built.
            // SendVirtualChannelInit later reads it back through GetGlobalType.
            GlobalSettingUtil.GlobalTypeWrite(connectionInfo.ServerDomain);

            try
            {
                InitializeComponent();
                // Must run before Init, because Init creates only the control for the detected
                // version. Every other rdpClient field stays null.
                mstscVer = ResourcesUtil.MSTSC_VersionCheck();
                Init();

                // InitializeComponent has already made the form transparent, minimized and absent
                // from the taskbar. Hiding it keeps it invisible until ShowDialog is called.
                this.Hide();
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Creates exactly one ActiveX host. Its saved OcxState comes from the form's resources
        /// under a key built from the control name, and it is wired to the same four handlers
        /// whatever the version. The 1280x1024 size is a placeholder, since RDPClientInit resizes
        /// the control to the virtual screen.
        /// </summary>
        private void Init()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(classType);
            // Control class per version: MP61 and MP70 both use MsRdpClient5, MP71 uses 6, MP80
            // uses 7, MP81 uses 8 and MP10 uses 9. An unknown value takes the MP61 branch through
            // the default label.
            switch (mstscVer)
            {
                default:
                case RDP_PROTOCOL.MP61:
                    this.rdpClient61 = new AxMSTSCLib.AxMsRdpClient5NotSafeForScripting();
                    this.rdpClient61.Enabled = true;
                    this.rdpClient61.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient61.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient61.Name = "rdpClient61";
                    this.rdpClient61.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient61.OcxState")));
                    this.rdpClient61.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient61.TabIndex = 0;
                    // All variants share these handlers, so each handler branches on mstscVer
                    // again to reach the right control.
                    this.rdpClient61.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    this.rdpClient61.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    this.rdpClient61.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    this.rdpClient61.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient61);
                    break;

                case RDP_PROTOCOL.MP70:
                    this.rdpClient70 = new AxMSTSCLib.AxMsRdpClient5NotSafeForScripting();
                    this.rdpClient70.Enabled = true;
                    this.rdpClient70.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient70.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient70.Name = "rdpClient70";
                    this.rdpClient70.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient70.OcxState")));
                    this.rdpClient70.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient70.TabIndex = 0;
                    this.rdpClient70.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    this.rdpClient70.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    this.rdpClient70.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    this.rdpClient70.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient70);
                    break;

                case RDP_PROTOCOL.MP71:
                    this.rdpClient71 = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
                    this.rdpClient71.Enabled = true;
                    this.rdpClient71.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient71.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient71.Name = "rdpClient71";
                    this.rdpClient71.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient71.OcxState")));
                    this.rdpClient71.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient71.TabIndex = 0;
                    this.rdpClient71.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    this.rdpClient71.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    this.rdpClient71.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    this.rdpClient71.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient71);
                    break;

                case RDP_PROTOCOL.MP80:
                    this.rdpClient80 = new AxMSTSCLib.AxMsRdpClient7NotSafeForScripting();
                    this.rdpClient80.Enabled = true;
                    this.rdpClient80.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient80.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient80.Name = "rdpClient80";
                    this.rdpClient80.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient80.OcxState")));
                    this.rdpClient80.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient80.TabIndex = 0;
                    this.rdpClient80.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    this.rdpClient80.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    this.rdpClient80.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    this.rdpClient80.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient80);
                    break;

                case RDP_PROTOCOL.MP81:
                    this.rdpClient81 = new AxMSTSCLib.AxMsRdpClient8NotSafeForScripting();
                    this.rdpClient81.Enabled = true;
                    this.rdpClient81.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient81.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient81.Name = "rdpClient81";
                    this.rdpClient81.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient81.OcxState")));
                    this.rdpClient81.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient81.TabIndex = 0;
                    this.rdpClient81.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    this.rdpClient81.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    this.rdpClient81.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    this.rdpClient81.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient81);
                    break;

                case RDP_PROTOCOL.MP10:
                    this.rdpClient10 = new AxMSTSCLib.AxMsRdpClient9NotSafeForScripting();
                    this.rdpClient10.Enabled = true;
                    this.rdpClient10.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient10.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient10.Name = "rdpClient10";
                    this.rdpClient10.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient10.OcxState")));
                    this.rdpClient10.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient10.TabIndex = 0;
                    this.rdpClient10.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    this.rdpClient10.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    this.rdpClient10.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    this.rdpClient10.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient10);
                    break;
            }

        }

        /// <summary>
        /// Rebuilds the whole session, because the remote desktop size is fixed from
        /// SystemInformation.VirtualScreen when the connection is made.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            RDPReConnection();
        }

        /// <summary>
        /// Starts or restarts the chain. Any previous channel is closed with code 0, and a fresh
        /// PreDataSecureChannel is opened. When it connects, PreSecureChannel_OnConnected calls
        /// MSTSCStart on the UI thread. RDPReConnection also uses this method to begin a new
        /// session.
        /// </summary>
        public void ServerConnection()
        {
            this.preSecureChannel?.CloseChannel(0);

            this.preSecureChannel = new PreDataSecureChannel();
            this.preSecureChannel.OnConnected += new SyviDorChannel.OnConnectHandler(PreSecureChannel_OnConnected);
            this.preSecureChannel.OnDisconnected += new SyviDorChannel.OnDisconnectHandler(PreSecureChannel_OnDisconnected);
            this.preSecureChannel.OpenChannel();
        }

        private void PreSecureChannel_OnConnected(object sender)
        {
            this.connectionInfo.quamevelLog.logger.Info("SecureChannel과 연결되었습니다.");
            this.connectionInfo.LogSystemSend("SecureChannel과 연결되었습니다.");

            try
            {
                // Waits half a second after the channel connects before the RDP session is
                // started.
                Thread.Sleep(500);
                // Reading Handle forces the form's window to be created. Control.Invoke needs a
                // window handle to marshal to, and this form is never shown before this point.
                IntPtr handle = this.Handle;
                // The ActiveX control is created and driven on the UI thread, so the start is
                // marshalled there from the channel's event thread.
                this.Invoke(new MethodInvoker(() =>
                {
                    MSTSCStart();
                }));
            }
            catch (Exception ex1)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex1);
                // If the start cannot even be dispatched, the session is torn down instead of
                // being left half open.
                MSTSCStop();
            }
        }

        /// <summary>
        /// Single entry point for ending a session. It is called by the secure channel with its own
        /// code, by RdpClient_OnDisconnected with -7, -6 or -10, and by message handling with -10
        /// or -9. Under the lock, only the first caller disconnects RDP, closes the channel and
        /// raises DisconnectionEvent. Later calls do nothing until MSTSCStart clears closeState,
        /// and any exception is swallowed.
        /// </summary>
        private void PreSecureChannel_OnDisconnected(object sender, int dis_Code)
        {
            try
            {
                lock (this.closeObject)
                {
                    if (this.closeState != true)
                    {
                        // Set before RDPDisConnection, because that method pumps messages while it
                        // waits. The control's OnDisconnected event raised during that wait then
                        // finds closeState true and is ignored.
                        this.closeState = true;
                        this.RDPDisConnection();
                        this.preSecureChannel.CloseChannel(0);
                        DisconnectionEvent?.Invoke(dis_Code); //공통Host로 접속이 끊긴 코드 전달
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Hides Form.ShowDialog so that the form always covers the virtual screen first. Any
        /// exception from sizing or showing is swallowed, so the caller just returns. Like the base
        /// method, it blocks until the form closes.
        /// </summary>
        public new void ShowDialog(IWin32Window owner)
        {
            try
            {
                this.PreShow(owner);              
                base.ShowDialog(owner);
            }
            catch (Exception)
            {

            }
        }



        /// <summary>
        /// Makes the form a borderless window placed manually over the whole virtual screen, which
        /// spans all monitors. For example, with two 1920x1080 monitors and the secondary one on
        /// the left, the location becomes (-1920, 0) and the size 3840x1080. The first value given
        /// to rect is overwritten.
        /// </summary>
        private void PreShow(IWin32Window owner)
        {
            Rectangle rect = new Rectangle(Location, Size);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            rect = SystemInformation.VirtualScreen;
            Location = rect.Location;
            Size = rect.Size;
        }

        /// <summary>
        /// Public start for a session. Clearing closeState first means disconnects of this new
        /// session are reported again. Configuration must come before Connect, because the control
        /// reads its settings when it connects.
        /// </summary>
        public void MSTSCStart()
        {
            try
            {
                closeState = false;
                RDPClientInit();
                RDPConnection();
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Puts every setting on the control before it connects. Each branch applies the same
        /// values through the AdvancedSettings interface of its control's version: 6 for MP61 and
        /// MP70, 7 for MP71, 8 for MP80, and 9 for MP81 and MP10. Any exception stops the remaining
        /// settings, is logged, and RDPConnection still runs afterwards.
        /// </summary>
        private void RDPClientInit()
        {

            try
            {
                // Records the three redirection policy strings that decide the clipboard, drive
                // and printer settings below.
                connectionInfo.quamevelLog.logger.Info(string.Format("RemoteApp 연결 시작. 클립보드 : {0} / 드라이브 : {1} / 프린터 : {2}", connectionInfo.PreDataVmSecurityInfo.ClipSetUp, connectionInfo.PreDataVmSecurityInfo.StorageSetUp, connectionInfo.PreDataVmSecurityInfo.PrintSetUp));
                connectionInfo.LogSystemSend(string.Format("RemoteApp 연결 시작. 클립보드 : {0} / 드라이브 : {1} / 프린터 : {2}", connectionInfo.PreDataVmSecurityInfo.ClipSetUp, connectionInfo.PreDataVmSecurityInfo.StorageSetUp, connectionInfo.PreDataVmSecurityInfo.PrintSetUp));

                // Several control properties are integers used as booleans, so true is converted
                // to 1 once and reused.
                Int32 trueValue = Convert.ToInt32(true);

                switch (mstscVer)
                {
                    case RDP_PROTOCOL.MP61:
                        // The cast exposes options missing from the scriptable interface: spanning
                        // monitors, hiding the connection bar, and redirecting devices and drives
                        // that appear after connect. OnDeviceChange relies on
                        // RedirectDynamicDrives.
                        ocx = (IMsRdpClientNonScriptable5)rdpClient61.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient61.Size = SystemInformation.VirtualScreen.Size;
                        // The four values are separate bits, so adding them gives the same result
                        // as OR-ing them: 0x80 + 0x10 + 0x100 + 0x8 = 0x198.
                        rdpClient61.AdvancedSettings6.PerformanceFlags = 0x00000080;
                        rdpClient61.AdvancedSettings6.PerformanceFlags += 0x000000010;
                        rdpClient61.AdvancedSettings6.PerformanceFlags += 0x000000100;
                        rdpClient61.AdvancedSettings6.PerformanceFlags += 0x000000008;
                        // The control itself stays hidden. In RemoteProgram mode the remote
                        // application's windows are shown as separate local windows, and the mode
                        // must be set before Connect.
                        rdpClient61.Visible = false;
                        rdpClient61.RemoteProgram.RemoteProgramMode = true;
                        rdpClient61.Server = SERVER_IP;
                        // The credentials come from ADInfo. SendVirtualChannelInit later sends the
                        // same id and password to the remote side.
                        rdpClient61.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient61.AdvancedSettings6.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient61.AdvancedSettings6.RDPPort = connectionInfo.PreDataPort;
                        rdpClient61.AdvancedSettings6.SmartSizing = true;
                        // Remote desktop size equals the local virtual screen. RDPConnection sets
                        // it again right before connecting.
                        rdpClient61.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient61.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        // Value 1 tells the control that this form handles full screen, so setting
                        // FullScreen in RDPConnection does not make the control take over the
                        // display itself.
                        rdpClient61.AdvancedSettings6.ContainerHandledFullScreen = 1;

                        try
                        {
                            // The channel has to be declared before Connect. Its name must match
                            // the "DZ" used in SendOnVirtualChannel. A failure here is ignored and
                            // setup continues.
                            rdpClient61.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient61.ColorDepth = 32;
                        rdpClient61.AdvancedSettings6.EnableWindowsKey = trueValue;
                        rdpClient61.SecuredSettings2.KeyboardHookMode = trueValue;
                        // Older control versions take the connection type as a generic RDP
                        // property, while MP80 and later set the same value 6 through
                        // NetworkConnectionType.
                        rdpClient61.MsRdpClientShell.SetRdpProperty("connection type", 6);
                        rdpClient61.AdvancedSettings6.CachePersistenceActive = trueValue;
                        // Automatic reconnect is off, so a dropped link reaches
                        // RdpClient_OnDisconnected and the DisconnectionEvent path instead of
                        // being retried by the control.
                        rdpClient61.AdvancedSettings6.EnableAutoReconnect = false;
                        rdpClient61.AdvancedSettings6.keepAliveInterval = 100;
                        // Each policy string enables its redirection only if it equals "Y",
                        // ignoring case. "N", an empty string or any other text disables it. A
                        // null string throws, which skips the rest of this setup.
                        rdpClient61.AdvancedSettings6.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient61.AdvancedSettings6.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient61.AdvancedSettings6.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        // Devices, point-of-service devices, ports and smart cards are always
                        // redirected, whatever the policy.
                        rdpClient61.AdvancedSettings6.RedirectDevices = true;
                        rdpClient61.AdvancedSettings6.RedirectPOSDevices = true;
                        rdpClient61.AdvancedSettings6.RedirectPorts = true;
                        rdpClient61.AdvancedSettings6.RedirectSmartCards = true;
                        // Setting 0 plays remote audio on the local computer.
                        rdpClient61.AdvancedSettings6.AudioRedirectionMode = 0;
                        rdpClient61.AdvancedSettings6.BitmapPersistence = 1;
                        rdpClient61.AdvancedSettings6.BitmapPeristence = 1;
                        break;

                    // Same settings as MP61 applied to rdpClient70, which is also an MsRdpClient5
                    // control.
                    case RDP_PROTOCOL.MP70:
                        ocx = (IMsRdpClientNonScriptable5)rdpClient70.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient70.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient70.AdvancedSettings6.PerformanceFlags = 0x00000080;
                        rdpClient70.AdvancedSettings6.PerformanceFlags += 0x000000010;
                        rdpClient70.AdvancedSettings6.PerformanceFlags += 0x000000100;
                        rdpClient70.AdvancedSettings6.PerformanceFlags += 0x000000008;
                        rdpClient70.Visible = false;
                        rdpClient70.RemoteProgram.RemoteProgramMode = true;
                        rdpClient70.Server = SERVER_IP;
                        rdpClient70.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient70.AdvancedSettings6.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient70.AdvancedSettings6.RDPPort = connectionInfo.PreDataPort;
                        rdpClient70.AdvancedSettings6.SmartSizing = true;
                        rdpClient70.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient70.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient70.AdvancedSettings6.ContainerHandledFullScreen = 1;

                        try
                        {
                            rdpClient70.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient70.ColorDepth = 32;
                        rdpClient70.AdvancedSettings6.EnableWindowsKey = trueValue;
                        rdpClient70.SecuredSettings2.KeyboardHookMode = trueValue;
                        rdpClient70.MsRdpClientShell.SetRdpProperty("connection type", 6);
                        rdpClient70.AdvancedSettings6.CachePersistenceActive = trueValue;
                        rdpClient70.AdvancedSettings6.EnableAutoReconnect = false;
                        rdpClient70.AdvancedSettings6.keepAliveInterval = 100;
                        rdpClient70.AdvancedSettings6.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient70.AdvancedSettings6.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient70.AdvancedSettings6.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient70.AdvancedSettings6.RedirectDevices = true;
                        rdpClient70.AdvancedSettings6.RedirectPOSDevices = true;
                        rdpClient70.AdvancedSettings6.RedirectPorts = true;
                        rdpClient70.AdvancedSettings6.RedirectSmartCards = true;
                        rdpClient70.AdvancedSettings6.AudioRedirectionMode = 0;
                        rdpClient70.AdvancedSettings6.BitmapPersistence = 1;
                        rdpClient70.AdvancedSettings6.BitmapPeristence = 1;
                        break;

                    // Same sequence through AdvancedSettings7 on the MsRdpClient6 control.
                    case RDP_PROTOCOL.MP71:
                        ocx = (IMsRdpClientNonScriptable5)rdpClient71.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient71.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient71.AdvancedSettings7.PerformanceFlags = 0x00000080;
                        rdpClient71.AdvancedSettings7.PerformanceFlags += 0x000000010;
                        rdpClient71.AdvancedSettings7.PerformanceFlags += 0x000000100;
                        rdpClient71.AdvancedSettings7.PerformanceFlags += 0x000000008;
                        rdpClient71.Visible = false;
                        rdpClient71.RemoteProgram.RemoteProgramMode = true;
                        rdpClient71.Server = SERVER_IP;
                        rdpClient71.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient71.AdvancedSettings7.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient71.AdvancedSettings7.RDPPort = connectionInfo.PreDataPort;
                        rdpClient71.AdvancedSettings7.SmartSizing = true;
                        rdpClient71.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient71.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient71.AdvancedSettings7.ContainerHandledFullScreen = 1;

                        try
                        {
                            rdpClient71.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient71.ColorDepth = 32;
                        rdpClient71.AdvancedSettings7.EnableWindowsKey = trueValue;
                        rdpClient71.SecuredSettings2.KeyboardHookMode = trueValue;
                        rdpClient71.MsRdpClientShell.SetRdpProperty("connection type", 6);
                        rdpClient71.AdvancedSettings7.CachePersistenceActive = trueValue;
                        rdpClient71.AdvancedSettings7.EnableAutoReconnect = false;
                        rdpClient71.AdvancedSettings7.keepAliveInterval = 100;
                        rdpClient71.AdvancedSettings7.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectDevices = true;
                        rdpClient71.AdvancedSettings7.RedirectPOSDevices = true;
                        rdpClient71.AdvancedSettings7.RedirectPorts = true;
                        rdpClient71.AdvancedSettings7.RedirectSmartCards = true;
                        rdpClient71.AdvancedSettings7.AudioRedirectionMode = 0;
                        rdpClient71.AdvancedSettings7.BitmapPersistence = 1;
                        rdpClient71.AdvancedSettings7.BitmapPeristence = 1;
                        break;

                    // Compared with older versions, this branch sets the connection type through
                    // NetworkConnectionType and also sets VideoPlaybackMode to 1.
                    case RDP_PROTOCOL.MP80:
                        ocx = (IMsRdpClientNonScriptable5)rdpClient80.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient80.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient80.AdvancedSettings8.PerformanceFlags = 0x00000080;
                        rdpClient80.AdvancedSettings8.PerformanceFlags += 0x000000010;
                        rdpClient80.AdvancedSettings8.PerformanceFlags += 0x000000100;
                        rdpClient80.AdvancedSettings8.PerformanceFlags += 0x000000008;
                        rdpClient80.Visible = false;
                        rdpClient80.RemoteProgram.RemoteProgramMode = true;
                        rdpClient80.Server = SERVER_IP;
                        rdpClient80.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient80.AdvancedSettings8.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient80.AdvancedSettings8.RDPPort = connectionInfo.PreDataPort;
                        rdpClient80.AdvancedSettings8.SmartSizing = true;
                        rdpClient80.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient80.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient80.AdvancedSettings8.ContainerHandledFullScreen = 1;

                        try
                        {
                            rdpClient80.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient80.ColorDepth = 32;
                        rdpClient80.AdvancedSettings8.EnableWindowsKey = trueValue;
                        rdpClient80.SecuredSettings2.KeyboardHookMode = trueValue;
                        rdpClient80.AdvancedSettings8.NetworkConnectionType = 6;
                        rdpClient80.AdvancedSettings8.CachePersistenceActive = trueValue;
                        rdpClient80.AdvancedSettings8.EnableAutoReconnect = false;
                        rdpClient80.AdvancedSettings8.keepAliveInterval = 100;
                        rdpClient80.AdvancedSettings8.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient80.AdvancedSettings8.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient80.AdvancedSettings8.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient80.AdvancedSettings8.RedirectDevices = true;
                        rdpClient80.AdvancedSettings8.RedirectPOSDevices = true;
                        rdpClient80.AdvancedSettings8.RedirectPorts = true;
                        rdpClient80.AdvancedSettings8.RedirectSmartCards = true;
                        rdpClient80.AdvancedSettings8.AudioRedirectionMode = 0;
                        rdpClient80.AdvancedSettings8.VideoPlaybackMode = 1;
                        rdpClient80.AdvancedSettings8.BitmapPersistence = 1;
                        rdpClient80.AdvancedSettings8.BitmapPeristence = 1;
                        break;

                    // The MsRdpClient8 control is configured through AdvancedSettings9, like MP10
                    // below.
                    case RDP_PROTOCOL.MP81:
                        ocx = (IMsRdpClientNonScriptable5)rdpClient81.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient81.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient81.AdvancedSettings9.PerformanceFlags = 0x00000080;
                        rdpClient81.AdvancedSettings9.PerformanceFlags += 0x000000010;
                        rdpClient81.AdvancedSettings9.PerformanceFlags += 0x000000100;
                        rdpClient81.AdvancedSettings9.PerformanceFlags += 0x000000008;
                        rdpClient81.Visible = false;
                        rdpClient81.RemoteProgram.RemoteProgramMode = true;
                        rdpClient81.Server = SERVER_IP;
                        rdpClient81.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient81.AdvancedSettings9.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient81.AdvancedSettings9.RDPPort = connectionInfo.PreDataPort;
                        rdpClient81.AdvancedSettings9.SmartSizing = true;
                        rdpClient81.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient81.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient81.AdvancedSettings9.ContainerHandledFullScreen = 1;

                        try
                        {
                            rdpClient81.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient81.ColorDepth = 32;
                        rdpClient81.AdvancedSettings9.EnableWindowsKey = trueValue;
                        rdpClient81.SecuredSettings2.KeyboardHookMode = trueValue;
                        rdpClient81.AdvancedSettings9.NetworkConnectionType = 6;
                        rdpClient81.AdvancedSettings9.CachePersistenceActive = trueValue;
                        rdpClient81.AdvancedSettings9.EnableAutoReconnect = false;
                        rdpClient81.AdvancedSettings9.keepAliveInterval = 100;
                        rdpClient81.AdvancedSettings9.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient81.AdvancedSettings9.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient81.AdvancedSettings9.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient81.AdvancedSettings9.RedirectDevices = true;
                        rdpClient81.AdvancedSettings9.RedirectPOSDevices = true;
                        rdpClient81.AdvancedSettings9.RedirectPorts = true;
                        rdpClient81.AdvancedSettings9.RedirectSmartCards = true;
                        rdpClient81.AdvancedSettings9.AudioRedirectionMode = 0;
                        rdpClient81.AdvancedSettings9.VideoPlaybackMode = 1;
                        rdpClient81.AdvancedSettings9.BitmapPersistence = 1;
                        rdpClient81.AdvancedSettings9.BitmapPeristence = 1;
                        break;

                    // Same as MP81, applied to the MsRdpClient9 control.
                    case RDP_PROTOCOL.MP10:
                        ocx = (IMsRdpClientNonScriptable5)rdpClient10.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient10.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient10.AdvancedSettings9.PerformanceFlags = 0x00000080;
                        rdpClient10.AdvancedSettings9.PerformanceFlags += 0x000000010;
                        rdpClient10.AdvancedSettings9.PerformanceFlags += 0x000000100;
                        rdpClient10.AdvancedSettings9.PerformanceFlags += 0x000000008;
                        rdpClient10.Visible = false;
                        rdpClient10.RemoteProgram.RemoteProgramMode = true;
                        rdpClient10.Server = SERVER_IP;
                        rdpClient10.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient10.AdvancedSettings9.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient10.AdvancedSettings9.RDPPort = connectionInfo.PreDataPort;
                        rdpClient10.AdvancedSettings9.SmartSizing = true;
                        rdpClient10.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient10.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient10.AdvancedSettings9.ContainerHandledFullScreen = 1;

                        try
                        {
                            rdpClient10.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient10.ColorDepth = 32;
                        rdpClient10.AdvancedSettings9.EnableWindowsKey = trueValue;
                        rdpClient10.SecuredSettings2.KeyboardHookMode = trueValue;
                        rdpClient10.AdvancedSettings9.NetworkConnectionType = 6;
                        rdpClient10.AdvancedSettings9.CachePersistenceActive = trueValue;
                        rdpClient10.AdvancedSettings9.EnableAutoReconnect = false;
                        rdpClient10.AdvancedSettings9.keepAliveInterval = 100;
                        rdpClient10.AdvancedSettings9.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient10.AdvancedSettings9.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient10.AdvancedSettings9.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient10.AdvancedSettings9.RedirectDevices = true;
                        rdpClient10.AdvancedSettings9.RedirectPOSDevices = true;
                        rdpClient10.AdvancedSettings9.RedirectPorts = true;
                        rdpClient10.AdvancedSettings9.RedirectSmartCards = true;
                        rdpClient10.AdvancedSettings9.AudioRedirectionMode = 0;
                        rdpClient10.AdvancedSettings9.VideoPlaybackMode = 1;
                        rdpClient10.AdvancedSettings9.BitmapPersistence = 1;
                        rdpClient10.AdvancedSettings9.BitmapPeristence = 1;
                        break;

                    // Matches the default branch of Init, which creates rdpClient61 for unknown
                    // versions, so the control configured here is the one that exists.
                    default:
                        ocx = (IMsRdpClientNonScriptable5)rdpClient61.GetOcx();
                        ocx.UseMultimon = true;
                        ocx.DisableConnectionBar = true;
                        ocx.RedirectDynamicDevices = true;
                        ocx.RedirectDynamicDrives = true;
                        rdpClient61.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient61.AdvancedSettings6.PerformanceFlags = 0x00000080;
                        rdpClient61.AdvancedSettings6.PerformanceFlags += 0x000000010;
                        rdpClient61.AdvancedSettings6.PerformanceFlags += 0x000000100;
                        rdpClient61.AdvancedSettings6.PerformanceFlags += 0x000000008;
                        rdpClient61.Visible = false;
                        rdpClient61.RemoteProgram.RemoteProgramMode = true;
                        rdpClient61.Server = SERVER_IP;
                        rdpClient61.UserName = connectionInfo.ADInfo.id_PreData;
                        rdpClient61.AdvancedSettings6.ClearTextPassword = connectionInfo.ADInfo.password_PreData;
                        rdpClient61.AdvancedSettings6.RDPPort = connectionInfo.PreDataPort;
                        rdpClient61.AdvancedSettings6.SmartSizing = true;
                        rdpClient61.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient61.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient61.AdvancedSettings6.ContainerHandledFullScreen = 1;

                        try
                        {
                            rdpClient61.CreateVirtualChannels("DZ");
                        }
                        catch (Exception)
                        {

                        }

                        rdpClient61.ColorDepth = 32;
                        rdpClient61.AdvancedSettings6.EnableWindowsKey = trueValue;
                        rdpClient61.SecuredSettings2.KeyboardHookMode = trueValue;
                        rdpClient61.MsRdpClientShell.SetRdpProperty("connection type", 6);
                        rdpClient61.AdvancedSettings6.CachePersistenceActive = trueValue;
                        rdpClient61.AdvancedSettings6.EnableAutoReconnect = false;
                        rdpClient61.AdvancedSettings6.keepAliveInterval = 100;
                        rdpClient61.AdvancedSettings6.RedirectClipboard = connectionInfo.PreDataVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient61.AdvancedSettings6.RedirectDrives = connectionInfo.PreDataVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient61.AdvancedSettings6.RedirectPrinters = connectionInfo.PreDataVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient61.AdvancedSettings6.RedirectDevices = true;
                        rdpClient61.AdvancedSettings6.RedirectPOSDevices = true;
                        rdpClient61.AdvancedSettings6.RedirectPorts = true;
                        rdpClient61.AdvancedSettings6.RedirectSmartCards = true;
                        rdpClient61.AdvancedSettings6.AudioRedirectionMode = 0;
                        rdpClient61.AdvancedSettings6.BitmapPersistence = 1;
                        rdpClient61.AdvancedSettings6.BitmapPeristence = 1;
                        break;
                }
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Starts the connection. Connect returns at once, and the outcome arrives later through
        /// OnConnected, OnLoginComplete or OnDisconnected. Every branch reaches
        /// DisplayConnectionBar through AdvancedSettings6, whatever the control version. Errors are
        /// logged, and no disconnect is raised for them.
        /// </summary>
        public void RDPConnection()
        {
            try
            {
                switch (mstscVer)
                {
                    case RDP_PROTOCOL.MP61:
                        // With ContainerHandledFullScreen set, full screen is left to this form,
                        // which PreShow has already stretched over every monitor.
                        rdpClient61.FullScreen = true;
                        rdpClient61.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient61.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient61.AdvancedSettings6.DisplayConnectionBar = false;
                        rdpClient61.Connect();
                        break;

                    case RDP_PROTOCOL.MP70:
                        rdpClient70.FullScreen = true;
                        rdpClient70.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient70.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient70.AdvancedSettings6.DisplayConnectionBar = false;
                        rdpClient70.Connect();
                        break;

                    case RDP_PROTOCOL.MP71:
                        rdpClient71.FullScreen = true;
                        rdpClient71.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient71.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient71.AdvancedSettings6.DisplayConnectionBar = false;
                        rdpClient71.Connect();
                        break;

                    case RDP_PROTOCOL.MP80:
                        rdpClient80.FullScreen = true;
                        rdpClient80.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient80.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient80.AdvancedSettings6.DisplayConnectionBar = false;
                        rdpClient80.Connect();
                        break;

                    case RDP_PROTOCOL.MP81:
                        rdpClient81.FullScreen = true;
                        rdpClient81.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient81.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient81.AdvancedSettings6.DisplayConnectionBar = false;
                        rdpClient81.Connect();
                        break;

                    case RDP_PROTOCOL.MP10:
                        rdpClient10.FullScreen = true;
                        rdpClient10.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient10.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient10.AdvancedSettings6.DisplayConnectionBar = false;
                        // Only the MP10 control waits half a second before connecting.
                        Thread.Sleep(500);
                        rdpClient10.Connect();
                        break;

                    default:
                        rdpClient61.FullScreen = true;
                        rdpClient61.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient61.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient61.AdvancedSettings6.DisplayConnectionBar = false;
                        rdpClient61.Connect();
                        break;
                }
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Restarts the session. It marks the form as closing, tells the remote side with
        /// DISCONNECTION_CLIENT, unsubscribes from the old channel and disconnects RDP, then opens
        /// a new channel through ServerConnection. MSTSCStart clears closeState again once that
        /// channel connects. Exceptions are swallowed, so a failed teardown still tries to
        /// reconnect only if the exception came after ServerConnection started.
        /// </summary>
        public void RDPReConnection()
        {
            try
            {
                closeState = true;
                // The thread-static message object must be set on this thread before
                // SerializeVCData, which reads it and then clears it.
                sendVirtualChannelData = new VirtualChannelData();
                this.SendData(MSG_TYPE.DISCONNECTION_CLIENT, SerializeVCData());
                // Removing a new delegate instance works because delegates compare equal when
                // their target and method match. This stops the old channel's events from reaching
                // this form.
                this.preSecureChannel.OnConnected -= new SyviDorChannel.OnConnectHandler(PreSecureChannel_OnConnected);
                this.preSecureChannel.OnDisconnected -= new SyviDorChannel.OnDisconnectHandler(PreSecureChannel_OnDisconnected);
                RDPDisConnection();
                ServerConnection();
            }
            catch (Exception)
            {
                //I/O 대기중인 작업이 중단됨 - 원격접속 종료 완료
            }
        }

        /// <summary>
        /// Stops the session for good. It is the same teardown as RDPReConnection, but the channel
        /// is closed instead of reopened, and DisconnectionEvent is not raised, so callers of this
        /// method are not told about a disconnect.
        /// </summary>
        public void MSTSCStop()
        {
            try
            {
                closeState = true;
                this.preSecureChannel.OnConnected -= new SyviDorChannel.OnConnectHandler(PreSecureChannel_OnConnected);
                this.preSecureChannel.OnDisconnected -= new SyviDorChannel.OnDisconnectHandler(PreSecureChannel_OnDisconnected);
                RDPDisConnection();
                this.preSecureChannel?.CloseChannel(0);
            }
            catch (Exception)
            {
                //I/O 대기중인 작업이 중단됨 - 원격접속 종료 완료
            }
        }

        /// <summary>
        /// Tells the remote side first, because the virtual channel only works while RDP is still
        /// connected. It then asks the control to disconnect and waits until Connected reads 0.
        /// Application.DoEvents inside the wait lets the control, which lives on this thread,
        /// process its disconnection, and it can also raise RdpClient_OnDisconnected, which
        /// closeState makes harmless.
        /// </summary>
        private void RDPDisConnection()
        {
            try
            {
                sendVirtualChannelData = new VirtualChannelData();
                this.SendData(MSG_TYPE.DISCONNECTION_CLIENT, SerializeVCData());
                this.preSecureChannel.OnConnected -= new SyviDorChannel.OnConnectHandler(PreSecureChannel_OnConnected);
                this.preSecureChannel.OnDisconnected -= new SyviDorChannel.OnDisconnectHandler(PreSecureChannel_OnDisconnected);

                switch (mstscVer)
                {
                    case RDP_PROTOCOL.MP61:
                        rdpClient61?.Disconnect();
                        // Checks every 500 ms, so the wait takes at least half a second even when
                        // the control has already disconnected.
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient61?.Connected != 0);
                        break;

                    case RDP_PROTOCOL.MP70:
                        rdpClient70?.Disconnect();
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient70?.Connected != 0);
                        break;

                    case RDP_PROTOCOL.MP71:
                        rdpClient71?.Disconnect();
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient71?.Connected != 0);
                        break;

                    case RDP_PROTOCOL.MP80:
                        rdpClient80?.Disconnect();
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient80?.Connected != 0);
                        break;

                    case RDP_PROTOCOL.MP81:
                        rdpClient81?.Disconnect();
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient81?.Connected != 0);
                        break;

                    case RDP_PROTOCOL.MP10:
                        rdpClient10?.Disconnect();
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient10?.Connected != 0);
                        break;

                    default:
                        rdpClient61?.Disconnect();
                        do
                        {
                            Thread.Sleep(500);
                            Application.DoEvents();
                        }
                        while (rdpClient61?.Connected != 0);
                        break;
                }

            }
            catch (Exception)
            {
                //I/O 대기중인 작업이 중단됨 - 원격접속 종료 완료
            }
        }

        /// <summary>
        /// Forwards dropped file paths to the remote side as one DROP_INFO message. If the drop
        /// holds just the marker name compared below, the file of that name is read and its lines
        /// become the path list. Paths are joined with '|', for example C:\a.txt and D:\b.pdf
        /// become "C:\a.txt|D:\b.pdf". An empty list makes Substring fail and data without files
        /// gives null; both are only logged and nothing is sent.
        /// </summary>
        private void Form_PreDataMSTSC_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] fileList = e.Data.GetData(DataFormats.FileDrop, false) as string[];

                // The whole entry must equal the marker name, ignoring case, so only a drop whose
                // single entry is exactly that string takes this branch.
                if (fileList.Length == 1 && fileList[0].Equals("DragNDrop_Melralia.MelraliaTransInfo", StringComparison.CurrentCultureIgnoreCase))
                {
                    connectionInfo.quamevelLog.logger.Info("스토리지 탐색기에서 DragDrop 이벤트가 발생했습니다.");
                    connectionInfo.LogSystemSend("스토리지 탐색기에서 DragDrop 이벤트가 발생했습니다.");
                    string txtPath = fileList[0];

                    // Reading the file relative to the working directory only happens when it
                    // exists. Otherwise the marker itself is sent as the path.
                    if (File.Exists(txtPath))
                    {
                        fileList = File.ReadAllLines(txtPath);
                    }
                }

                string resultPath = string.Empty;

                foreach (string str in fileList)
                {
                    resultPath += str + "|";
                }

                // Drops the trailing separator added after the last path.
                resultPath = resultPath.Substring(0, resultPath.Length - 1);

                connectionInfo.quamevelLog.logger.Info(string.Format("DragDrop 파일 : {0}", resultPath));
                connectionInfo.LogSystemSend(string.Format("DragDrop 파일 : {0}", resultPath));

                sendVirtualChannelData = new Library.Classes.VirtualChannelData();
                sendVirtualChannelData.dropPath = resultPath;
                sendVirtualChannelData.Handle = ownerHandle;

                this.SendData(MSG_TYPE.DROP_INFO, SerializeVCData());
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Gives a local remote-application window a drop target that forwards to the matching
        /// remote window. It is called only from the DROP_HANDLE case, with the current foreground
        /// window. A window whose title contains "(원격)" is paired with the newest queued remote
        /// handle, and any other title discards one queued entry. Title reads longer than 255
        /// characters are cut off.
        /// </summary>
        private void Shell_WindowActivated(IntPtr Handle)
        {
            try
            {
                // get window title
                string currentCaption;
                StringBuilder title = new StringBuilder(256);
                GetWindowLong(Handle, GWL_EXSTYLE);

                if (GetWindowText(Handle, title, 256) > 0)
                {
                    currentCaption = title.ToString();

                    RemoteHandleInfo remoteHandle = null;

                    if (currentCaption.Contains("(원격)"))
                    {
                        // Waits up to ten rounds of 100 ms, about one second, for an entry.
                        // DROP_HANDLE enqueues one before calling here, so normally the first
                        // check succeeds.
                        int loopCount = 0;

                        while (true)
                        {
                            if (remoteHandleQueue.Count > 0)
                            {
                                // Keeps only the newest entry and discards older ones, so handles
                                // from messages that arrived earlier are dropped.
                                while (remoteHandleQueue.Count != 0)
                                {
                                    remoteHandle = remoteHandleQueue.Dequeue();
                                }

                                break;
                            }

                            Thread.Sleep(100);
                            loopCount++;
                            if (loopCount == 10)
                            {
                                break;
                            }
                        }

                        // Matches when the local title is the remote caption followed by "(원격)",
                        // ignoring case, or when the remote caption is "SendMsgWnd", whatever the
                        // title is.
                        if (remoteHandle != null && (currentCaption.Equals(string.Format("{0}(원격)", remoteHandle.caption), StringComparison.CurrentCultureIgnoreCase) || remoteHandle.caption.Equals("SendMsgWnd", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            // Throws ArgumentException for a window that was already handled. That
                            // exception is caught below, so the revoke and register steps are
                            // skipped for it.
                            captionByHandle.Add(Handle, currentCaption);
                            RevokeDragDrop(Handle);
                            // Turns off the form's own drop handling so that drops go to the
                            // remote-window targets only.
                            this.AllowDrop = false; //창에 드래그앤 드롭 막음
                            // The remote handle arrives as decimal text and is parsed into a
                            // 32-bit int. A value outside that range throws OverflowException,
                            // which the general catch logs.
                            DragDropTarget dropTarget = new DragDropTarget(this, (IntPtr)int.Parse(remoteHandle.handle));

                            if (Application.OleRequired() == System.Threading.ApartmentState.STA)
                            {
                                RegisterDragDrop(Handle, dropTarget);
                            }
                        }
                    }
                    else
                    {
                        // For a non-remote foreground window the queued entry is discarded.
                        // Dequeue on an empty queue throws InvalidOperationException, which the
                        // general catch logs.
                        remoteHandleQueue.Dequeue();
                    }
                }
            }
            catch (ArgumentException)
            {
                //Handle을 찾지못한 상황, 무시해줌.
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Lists drive letters on external or USB disks through WMI. For each physical disk it
        /// follows the associations to its partitions, then to their logical disks, then looks up
        /// each logical disk's DeviceID. A drive is kept when the disk's MediaType contains
        /// "external" or its InterfaceType contains "usb", ignoring case. Results such as "E:" come
        /// in WMI enumeration order, and SendExternalDevice uses only the first. A missing
        /// MediaType or InterfaceType value throws to the caller.
        /// </summary>
        private List<string> GetExternalDisk()
        {
            List<string> driveLetterList = new List<string>();

            foreach (ManagementObject diskQuery in new ManagementObjectSearcher("select DeviceID, MediaType,InterfaceType from Win32_DiskDrive").Get())
            {
                foreach (ManagementObject partitionQuery in new ManagementObjectSearcher(string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", diskQuery["DeviceID"])).Get())
                {
                    if (partitionQuery != null)
                    {
                        foreach (ManagementObject driveQuery in new ManagementObjectSearcher(string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass= Win32_LogicalDiskToPartition", partitionQuery["DeviceID"])).Get())
                        {
                            if (driveQuery != null)
                            {
                                ManagementObjectCollection.ManagementObjectEnumerator logical = new ManagementObjectSearcher(string.Format("select DeviceID from Win32_LogicalDisk where Name='{0}'", driveQuery["Name"])).Get().GetEnumerator();
                                // Each logical disk name is expected to return one
                                // Win32_LogicalDisk row, so only the first result is read.
                                logical.MoveNext();
                                ManagementObject logicalDriveQuery = (ManagementObject)logical.Current;

                                if (diskQuery["MediaType"].ToString().ToLowerInvariant().Contains("external") || diskQuery["InterfaceType"].ToString().ToLowerInvariant().Contains("usb"))
                                {
                                    driveLetterList.Add(logicalDriveQuery["DeviceID"].ToString());
                                }
                            }
                        }
                    }
                }
            }

            return driveLetterList;
        }

        /// <summary>
        /// Passes a volume arrival or removal to the active control with the raw WM_DEVICECHANGE
        /// parameters, so dynamic drive redirection can add or drop the drive in the session.
        /// SendExternalDevice then updates the USB drive reported to the remote side. Errors are
        /// logged and the message still reaches base.WndProc.
        /// </summary>
        private void OnDeviceChange(ref Message m)
        {
            try
            {
                //리다이렉션할 장치의 목록이 변경되면 다시 호출

                switch (mstscVer)
                {
                    case RDP_PROTOCOL.MP61:
                        ((IMsRdpClientNonScriptable5)rdpClient61?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);
                        break;

                    case RDP_PROTOCOL.MP70:
                        ((IMsRdpClientNonScriptable5)rdpClient70?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);
                        break;

                    case RDP_PROTOCOL.MP71:
                        ((IMsRdpClientNonScriptable5)rdpClient71?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);
                        break;

                    case RDP_PROTOCOL.MP80:
                        ((IMsRdpClientNonScriptable5)rdpClient80?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);
                        break;

                    case RDP_PROTOCOL.MP81:
                        ((IMsRdpClientNonScriptable5)rdpClient81?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);
                        break;
                    case RDP_PROTOCOL.MP10:
                        ((IMsRdpClientNonScriptable5)rdpClient10?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);

                        break;

                    default:
                        ((IMsRdpClientNonScriptable5)rdpClient61?.GetOcx()).NotifyRedirectDeviceChange((UInt32)(int)m.WParam, (Int32)m.LParam);
                        break;
                }

                // The same log line is written for both arrival and removal.
                connectionInfo.quamevelLog.logger.Info("외부 저장장치 연결이 감지되었습니다.");
                connectionInfo.LogSystemSend("외부 저장장치 연결이 감지되었습니다.");
                SendExternalDevice();
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }

        }

        /// <summary>
        /// Reports a disconnect that this form did not start. Events while closeState is set are
        /// ignored. The extended reason is mapped to a code for PreSecureChannel_OnDisconnected,
        /// which passes it on through DisconnectionEvent: replaced by another connection gives -7;
        /// an API-initiated disconnect or logoff, or a server idle timeout, gives -6; anything else
        /// gives -10.
        /// </summary>
        private void RdpClient_OnDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
        {
            if (closeState != true)
            {
                try
                {
                    // Marks the wait for the remote side as over before the session is torn down.
                    VC_ReceiveTimerStop();
                    ExtendedDisconnectReasonCode discReason;

                    switch (mstscVer)
                    {
                        // As in Init, unknown versions read the rdpClient61 control.
                        default:
                        case RDP_PROTOCOL.MP61:
                            discReason = rdpClient61.ExtendedDisconnectReason;
                            break;

                        case RDP_PROTOCOL.MP70:
                            discReason = rdpClient70.ExtendedDisconnectReason;
                            break;

                        case RDP_PROTOCOL.MP71:
                            discReason = rdpClient71.ExtendedDisconnectReason;
                            break;

                        case RDP_PROTOCOL.MP80:
                            discReason = rdpClient80.ExtendedDisconnectReason;
                            break;

                        case RDP_PROTOCOL.MP81:
                            discReason = rdpClient81.ExtendedDisconnectReason;
                            break;

                        case RDP_PROTOCOL.MP10:
                            discReason = rdpClient10.ExtendedDisconnectReason;
                            break;
                    }

                    connectionInfo.quamevelLog.logger.Info(string.Format("RDP Disconnection Reason : {0}", discReason.ToString()));
                    connectionInfo.LogSystemSend(string.Format("RDP Disconnection Reason : {0}", discReason.ToString()));

                    if (discReason == ExtendedDisconnectReasonCode.exDiscReasonReplacedByOtherConnection)
                    {
                        PreSecureChannel_OnDisconnected(sender, -7); //다른 PC에서 접속해서 연결이 끊김.
                        connectionInfo.quamevelLog.logger.Info("다른 PC에서 접속해서 접속이 끊어졌습니다.");
                        connectionInfo.LogSystemSend("다른 PC에서 접속해서 접속이 끊어졌습니다.");
                    }
                    else if (discReason == ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedDisconnect || discReason == ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedLogoff || discReason == ExtendedDisconnectReasonCode.exDiscReasonServerIdleTimeout)
                    {
                        PreSecureChannel_OnDisconnected(sender, -6); //서버쪽 요청으로 연결이 끊김 ex)유휴시간 초과
                        connectionInfo.quamevelLog.logger.Info("서버쪽 요청으로 접속이 끊어졌습니다.");
                        connectionInfo.LogSystemSend("서버쪽 요청으로 접속이 끊어졌습니다.");
                    }
                    else
                    {
                        PreSecureChannel_OnDisconnected(sender, -10); //그 외 서버에서 확인할 수 없는 이유로 연결이 끊김
                    }
                }
                catch (Exception ex1)
                {
                    connectionInfo.quamevelLog.logger.Error(ex1);
                }
            }
        }

        /// <summary>
        /// Once RDP is connected, asks the server to start a fixed program in RemoteApp mode from
        /// its folder, with no file or arguments and no environment expansion. Its startup is only
        /// requested here. Errors are logged and the session stays up.
        /// </summary>
        private void RdpClient_OnConnected(object sender, EventArgs e)
        {
            connectionInfo.quamevelLog.logger.Info("Remote Desktop 연결을 완료했습니다.");
            connectionInfo.LogSystemSend("Remote Desktop 연결을 완료했습니다.");

            try
            {
                switch (mstscVer)
                {
                    default:
                    case RDP_PROTOCOL.MP61:
                        rdpClient61?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "", @"C:\RemoteAppServer", false, "", false);
                        break;

                    case RDP_PROTOCOL.MP70:
                        rdpClient70?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "", @"C:\RemoteAppServer", false, "", false);
                        break;

                    case RDP_PROTOCOL.MP71:
                        rdpClient71?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "", @"C:\RemoteAppServer", false, "", false);
                        break;

                    case RDP_PROTOCOL.MP80:
                        rdpClient80?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "", @"C:\RemoteAppServer", false, "", false);
                        break;

                    case RDP_PROTOCOL.MP81:
                        rdpClient81?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "", @"C:\RemoteAppServer", false, "", false);
                        break;

                    case RDP_PROTOCOL.MP10:
                        rdpClient10?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "", @"C:\RemoteAppServer", false, "", false);
                        break;
                }

                connectionInfo.quamevelLog.logger.Info("RemoteApp 실행 요청하였습니다.");
                connectionInfo.LogSystemSend("RemoteApp 실행 요청하였습니다.");
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Runs after the remote logon succeeds. It resets DisconnectionCount to 0 and closes the
        /// announcer form, and exceptions are swallowed.
        /// </summary>
        private void RdpClient_OnLoginComplete(object sender, EventArgs e)
        {

            try
            {
                connectionInfo.quamevelLog.logger.Info("과거데이터 조회 Remote Desktop 로그인 완료했습니다.");
                connectionInfo.LogSystemSend("과거데이터 조회 Remote Desktop 로그인 완료했습니다.");
                connectionInfo.DisconnectionCount = 0;
                ExecuteForm.CloseAnnouncerForm();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only the "DZ" channel is created in RDPClientInit, so all received data is treated as
        /// its JSON messages.
        /// </summary>
        private void RdpClient_OnChannelReceivedData(object sender, IMsTscAxEvents_OnChannelReceivedDataEvent e)
        {
            ServerMessageHandling(e.data);
        }

        /// <summary>
        /// Sets IsVCReceive to true. It is called on every outcome that ends the wait for the
        /// remote side: RDP disconnect, run result, refusal, session end and handling errors.
        /// </summary>
        private void VC_ReceiveTimerStop()
        {
            try
            {
                connectionInfo.IsVCReceive = true;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Precondition: the calling thread has just set sendVirtualChannelData, because the field
        /// is thread-static and a null value throws. osType is always overwritten with the current
        /// OS info. Clearing the field afterwards stops a later send on this thread from resending
        /// stale data.
        /// </summary>
        private string SerializeVCData()
        {
            sendVirtualChannelData.osType = ResourcesUtil.GetOSInfo();
            string result = Library.JsonUtil.SerializeJSon(sendVirtualChannelData);
            sendVirtualChannelData = null;

            return result;
        }

        /// <summary>
        /// Frames one message. The JSON is URL-encoded, the header records the message type and the
        /// encoded body's byte count, and DataConvert joins them with '&amp;' as the terminator.
        /// URL-encoded text is pure ASCII, so the ISO-8859-1 byte count equals its length; for
        /// example {"a":"b c"} becomes %7b%22a%22%3a%22b+c%22%7d, a bodySize of 25.
        /// </summary>
        public void SendData(MSG_TYPE msg_type, string vcData)
        {
            Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
            HEADER header = new HEADER();
            header.msgType = (int)msg_type;
            header.bodySize = encoding.GetByteCount(HttpUtility.UrlEncode(vcData));

            // Only the write is locked. Encoding runs outside the lock, so threads do not block
            // each other while building messages.
            lock (this.vcObject)
            {
                SendOnVirtualChannel(string.Format("{0}&", VirtualChannelMsgHandler.DataConvert(header, HttpUtility.UrlEncode(vcData))));
            }
        }

        /// <summary>
        /// Writes framed text to the "DZ" channel of whichever control exists. A missing control
        /// makes this a no-op, and send errors are logged, not rethrown, so callers cannot tell
        /// whether a message went out.
        /// </summary>
        private void SendOnVirtualChannel(string vcData)
        {
            try
            {
                switch (mstscVer)
                {
                    default:
                    case RDP_PROTOCOL.MP61:
                        rdpClient61?.SendOnVirtualChannel("DZ", vcData);
                        break;

                    case RDP_PROTOCOL.MP70:
                        rdpClient70?.SendOnVirtualChannel("DZ", vcData);
                        break;

                    case RDP_PROTOCOL.MP71:
                        rdpClient71?.SendOnVirtualChannel("DZ", vcData);
                        break;

                    case RDP_PROTOCOL.MP80:
                        rdpClient80?.SendOnVirtualChannel("DZ", vcData);
                        break;

                    case RDP_PROTOCOL.MP81:
                        rdpClient81?.SendOnVirtualChannel("DZ", vcData);
                        break;

                    case RDP_PROTOCOL.MP10:
                        rdpClient10?.SendOnVirtualChannel("DZ", vcData);
                        break;
                }

            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Answers VC_INIT_INFO with the local environment and session identity: desktop and
        /// documents folders, the freshly detected protocol level, IP and MAC, session keys and
        /// sequence number, the directory credentials, the printer and drive policies, the global
        /// type and the lookup parameters.
        /// </summary>
        private void SendVirtualChannelInit()
        {
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            sendVirtualChannelData.documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            sendVirtualChannelData.rdpProtocol = ResourcesUtil.MSTSC_VersionCheck().ToString();
            sendVirtualChannelData.IP = connectionInfo.LocalIP;
            sendVirtualChannelData.Mac = connectionInfo.LocalMac;
            sendVirtualChannelData.rKey = connectionInfo.RandomKey;
            // Holds the latest value received in a VC_INIT_INFO_SEQ message, or whatever
            // connectionInfo held before one arrived.
            sendVirtualChannelData.sNum = connectionInfo.SequenceNum;
            sendVirtualChannelData.tID = connectionInfo.TokenID;
            sendVirtualChannelData.userID = connectionInfo.UserID;
            sendVirtualChannelData.adID = connectionInfo.ADInfo.id_PreData;
            sendVirtualChannelData.adPW = connectionInfo.ADInfo.password_PreData;
            sendVirtualChannelData.printerUse = connectionInfo.PreDataVmSecurityInfo.PrintSetUp;
            sendVirtualChannelData.driveUse = connectionInfo.PreDataVmSecurityInfo.StorageSetUp;
            sendVirtualChannelData.osType = ResourcesUtil.GetOSInfo();
            sendVirtualChannelData.globalType = GlobalSettingUtil.GetGlobalType(connectionInfo.ServerDomain);
            sendVirtualChannelData.companyNo = connectionInfo.CompanyNo;
            sendVirtualChannelData.PreDataYear = connectionInfo.PreDataYear;
            sendVirtualChannelData.PreDataGisu = connectionInfo.PreDataGisu;
            sendVirtualChannelData.DefaultGisu = connectionInfo.DefaultGisu;
            sendVirtualChannelData.PreDataCcode = connectionInfo.PreDataCcode;
            sendVirtualChannelData.employeeNo = connectionInfo.EmployeeNo;
            sendVirtualChannelData.PreDataCname = connectionInfo.PreDataCname;
            sendVirtualChannelData.hashKey = connectionInfo.HashKey;
            //가상채널로 로그기록 전송하기 위해 추가
            sendVirtualChannelData.appID = "100";
            this.SendData(MSG_TYPE.VC_INIT, SerializeVCData());
        }

        /// <summary>
        /// 프린터 정보를 전송합니다.
        /// </summary>
        /// <param name="printerInfo"></param>
        public void SendPrinterInfo(string printerInfo)
        {
            // Safe to call from any thread in the sense that the message object is per thread and
            // SendData locks the channel write.
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.printInfo = printerInfo;
            SendData(MSG_TYPE.PRINT_INFO, SerializeVCData());
        }

        /// <summary>
        /// NPKI경로를 전송합니다
        /// </summary>
        /// <param name="path"></param>
        private void SendNPKIPath(string path)
        {
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.npki = path;
            SendData(MSG_TYPE.NPKI_INFO, SerializeVCData());
        }

        /// <summary>
        /// 라우팅된 외부디스크 정보를 전송합니다.
        /// </summary>
        private void SendExternalDevice()
        {
            // Tracks a single USB drive in externalDrive across device changes. When nothing is
            // tracked, the first listed drive is reported as a client share path and remembered.
            // When a drive is tracked and still present, nothing is sent. When it has gone, it is
            // forgotten and VC_USBINFO_REMOVE is sent. Other drives present at removal time are
            // only reported on the next call.
            try
            {
                bool check = false;
                List<string> driveList = GetExternalDisk();

                if (string.IsNullOrEmpty(externalDrive))
                {
                    if (driveList.Count > 0)
                    {
                        // The colon is removed to form the redirected share name, so drive "E:" is
                        // reported as \\tsclient\E.
                        string path = string.Format(@"\\tsclient\{0}", driveList[0].Replace(":", ""));
                        connectionInfo.quamevelLog.logger.Info(string.Format("USB Redirection Drive : {0}", path));
                        connectionInfo.LogSystemSend(string.Format("USB Redirection Drive : {0}", path));
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.usb = path;
                        SendData(MSG_TYPE.VC_USBINFO, SerializeVCData());
                        externalDrive = driveList[0];
                        check = true;
                    }
                    else
                    {
                        check = false;
                    }
                }
                else
                {
                    check = false;
                    if (driveList.Count > 0)
                    {
                        foreach (string d in driveList)
                        {
                            if (externalDrive.Equals(d, StringComparison.CurrentCultureIgnoreCase))
                            {
                                check = true;
                            }
                        }
                    }

                    if (!check)
                    {
                        externalDrive = string.Empty;
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.usb = "none";
                        SendData(MSG_TYPE.VC_USBINFO_REMOVE, SerializeVCData());
                    }
                }
            }
            catch (Exception ex1)
            {
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Handles one JSON message from the remote side. The msgType text must exactly match an
        /// MSG_TYPE name, since Enum.Parse is case-sensitive here. An unknown name, like any other
        /// exception, ends the wait, closes the announcer form and is logged, and names without a
        /// case are ignored. Handlers run on the control's event thread, and the transfer cases
        /// block here until every File_Send call has returned.
        /// </summary>
        private void ServerMessageHandling(string serverMsg)
        {
            try
            {
                VirtualChannelData receiveVirtualChannelData = Library.JsonUtil.DeserializeJson<VirtualChannelData>(serverMsg);
                ExecuteForm.CloseAnnouncerForm();
                MSG_TYPE type = (MSG_TYPE)Enum.Parse(typeof(MSG_TYPE), receiveVirtualChannelData.msgType);

                switch (type)
                {
                    case MSG_TYPE.VC_INIT_INFO:
                        // Reply order: session init data, then the certificate folder path, then
                        // the current USB drive. After that, the connection is flagged as ready.
                        SendVirtualChannelInit();
                        SendNPKIPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "Low" + "\\" + "NPKI");
                        SendExternalDevice();
                        connectionInfo.IsVirtualChannelConnection = true; //인증모듈 탐색기에 알림
                        ExecuteForm.CloseAnnouncerForm();
                        break;

                    case MSG_TYPE.VC_INIT_INFO_SEQ:
                        connectionInfo.SequenceNum = receiveVirtualChannelData.sNum;
                        break;

                    case MSG_TYPE.PRE_DATA_CLIENT_RUN:
                        VC_ReceiveTimerStop();
                        connectionInfo.quamevelLog.logger.Info("과거데이터조회용 SmartA 실행을 완료했습니다.");
                        connectionInfo.LogSystemSend("과거데이터조회용 SmartA 실행을 완료했습니다.");
                        connectionInfo.IsPreDataSmartARun = true;
                        break;

                    case MSG_TYPE.UNAUTHORIZED:
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_InfoForm(Resources.Program_Unauthorized);
                        break;

                    case MSG_TYPE.SESSIONLOGIN: //다른 SmartA에 로그인 시, 종료
                        VC_ReceiveTimerStop();
                        PreSecureChannel_OnDisconnected(this, -10);
                        break;

                    case MSG_TYPE.SETUP:
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_WarningForm("E037", Resources.Program_Not_Setup);
                        break;

                    case MSG_TYPE.PROGRAM_RUN_URL:
                        // Decodes the HTML ampersand entity first, so a=1&amp;b=2 becomes a=1&b=2
                        // before the URL is checked.
                        string url = receiveVirtualChannelData.msgURL.Replace("&amp;", "&");

                        if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))  //url만 접근 허용
                        {
                            ProcessUtil.ProcessStart(url, true);
                        }
                        break;

                    case MSG_TYPE.PROGRAM_RUN_PROCESS:
                        // VM이 실행시킬 수 있는 것은 이 폼이 인쇄에 쓰는 로컬 프로그램(인쇄 도우미, DRF 뷰어)뿐이며, 셸을 거치지 않고 인자와 함께 실행함
                        string[] printPrograms = { string.Format(@"{0}:\MelraliaBizon\DUZONiPLUS\Virtualprinter\PDFPrinter.exe", ResourcesUtil.GetSystemDriveLabel()), string.Format(@"{0}:\DRDesigner\VirturePrint\ViewerStarter.exe", ResourcesUtil.GetSystemDriveLabel()) };

                        // The path must equal one of the two allowed programs exactly, using
                        // ordinal comparison that ignores case. The arguments are msgParameter
                        // followed directly by msgPrintFile with nothing in between. The request
                        // is logged whether it matched or not.
                        if (printPrograms.Contains(receiveVirtualChannelData.msgPath, StringComparer.OrdinalIgnoreCase))
                        {
                            ProcessUtil.ProcessStart(receiveVirtualChannelData.msgPath, (receiveVirtualChannelData.msgParameter + receiveVirtualChannelData.msgPrintFile), false);
                        }

                        connectionInfo.quamevelLog.logger.Info(string.Format("sendFileExcutePath : {0} / param : {1}", receiveVirtualChannelData.msgPath, receiveVirtualChannelData.msgParameter));
                        connectionInfo.LogSystemSend(string.Format("sendFileExcutePath : {0} / param : {1}", receiveVirtualChannelData.msgPath, receiveVirtualChannelData.msgParameter));
                        break;

                    case MSG_TYPE.POST_Tsprint_Data_CLIENT:
                        try
                        {
                            connectionInfo.quamevelLog.logger.Info(string.Format("tsclient를 사용한 Print 시작 : {0}", receiveVirtualChannelData.msgParameter));
                            connectionInfo.LogSystemSend(string.Format("tsclient를 사용한 Print 시작 : {0}", receiveVirtualChannelData.msgParameter));
                            VirtualPrinter print = new VirtualPrinter() { filepath = receiveVirtualChannelData.msgParameter };
                            // Printing runs on its own single-threaded apartment background
                            // thread, so channel handling does not wait for it and the thread does
                            // not keep the process alive.
                            Thread mainThread = new Thread(new ThreadStart(print.PrintStart));
                            mainThread.SetApartmentState(ApartmentState.STA);
                            mainThread.IsBackground = true;
                            mainThread.Start();
                        }
                        catch (Exception ex1)
                        {
                            connectionInfo.quamevelLog.logger.Error(ex1);
                        }
                        break;

                    case MSG_TYPE.POST_PDF_Data_CLIENT:
                        connectionInfo.quamevelLog.logger.Info("FileChannel을 사용한 Print 시작");
                        connectionInfo.LogSystemSend("FileChannel을 사용한 Print 시작");

                        // Copies the server file into print_temp on the system drive under its own
                        // file name, with Remove set to true.
                        FileChannelInfo fileChannel_Info = new FileChannelInfo()
                        {
                            Type = FileChannelType.ServerToClient.ToString(),
                            File = receiveVirtualChannelData.msgParameter,
                            FileLength = 0,
                            Path = string.Format(@"{0}:\print_temp\{1}", ResourcesUtil.GetSystemDriveLabel(), Path.GetFileName(receiveVirtualChannelData.msgParameter)),
                            Remove = true
                        };

                        // Created before File_Send starts its waiter thread, so the TsclientPDF
                        // waiter blocks on this one-count instance. The channel's disconnect
                        // releases it, and the waiter then prints the queued path.
                        countEvent = new CountdownEvent(1);

                        // Queued before the transfer starts, so the entry is there when the waiter
                        // dequeues it.
                        this.fileInfoQueue.Enqueue(fileChannel_Info.Path);

                        SyviDorParallel.Invoke(

                            () =>
                            {
                                File_Send(fileChannel_Info, FileChannelType.TsclientPDF);
                            });

                        break;

                    case MSG_TYPE.POST_PDF_Data_Fail:
                        ExecuteForm.Run_InfoForm("");
                        break;

                    case MSG_TYPE.UnAuthorized_Print://미승인 프린터
                        ExecuteForm.Run_InfoForm(Resources.Print_Unauthorized);
                        break;

                    case MSG_TYPE.APPLICATION_RUN_ERROR:
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_WarningForm("", Resources.Application_Run_Error);
                        break;

                    case MSG_TYPE.SESSION_EXPIRED:
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_WarningForm("E034", Resources.Session_Expired);
                        PreSecureChannel_OnDisconnected(this, -9);
                        break;

                    // The remote side reports which remote window a drop should go to. The local
                    // window it belongs to is taken to be the current foreground window.
                    case MSG_TYPE.DROP_HANDLE:
                        RemoteHandleInfo windowHandle = new RemoteHandleInfo();
                        windowHandle.handle = receiveVirtualChannelData.Handle;
                        windowHandle.caption = receiveVirtualChannelData.Caption;
                        this.remoteHandleQueue.Enqueue(windowHandle);

                        IntPtr foreHWnd = GetForegroundWindow();
                        Shell_WindowActivated(foreHWnd);
                        break;

                    // Compares the date on the first line of the local stamp file with the server
                    // date in msgDRdesigner[1]. If the server date is not later, it replies "true"
                    // straight away. Otherwise it transfers the file list from the server folder
                    // named in msgDRdesigner[0], and a missing stamp file always leads to an
                    // update. A date that cannot be parsed ends in the general catch.
                    case MSG_TYPE.DRDESIGNER_UPDATE:
                        string txt_change = string.Format(@"{0}:\DRDesigner\VirturePrint\DRD_VP_UPDATE.txt", ResourcesUtil.GetSystemDriveLabel());
                        FileInfo fInfo = new FileInfo(txt_change.Replace('\\', '/'));

                        if (fInfo.Exists)
                        {
                            StreamReader wReader = new StreamReader(txt_change);
                            DateTime subDate = Convert.ToDateTime(receiveVirtualChannelData.msgDRdesigner[1]);
                            DateTime dDate = Convert.ToDateTime(wReader.ReadLine());

                            wReader.Dispose();

                            if (DateTime.Compare(subDate, dDate) <= 0)
                            {
                                connectionInfo.quamevelLog.logger.Info(string.Format("drDesigner 버전이 서버와 일치합니다. : {0}", dDate.ToString()));
                                connectionInfo.LogSystemSend(string.Format("drDesigner 버전이 서버와 일치합니다. : {0}", dDate.ToString()));
                                sendVirtualChannelData = new VirtualChannelData();
                                sendVirtualChannelData.msgResult = "true";
                                this.SendData(MSG_TYPE.DRDESIGNER_UPDATE, SerializeVCData());
                                // Leaves the whole switch, so no update starts.
                                break;
                            }
                        }

                        connectionInfo.quamevelLog.logger.Info(string.Format("drDesigner 업데이트를 시작합니다."));
                        connectionInfo.LogSystemSend("drDesigner 업데이트를 시작합니다.");
                        // The date slot is replaced with the stamp file name so the stamp file is
                        // downloaded too, and after removing the folder entry the list holds only
                        // file names. For example, [folder, date, a.dll, b.exe] becomes [stamp
                        // file, a.dll, b.exe], which is three transfers into the local viewer
                        // folder.
                        receiveVirtualChannelData.msgDRdesigner[1] = "DRD_VP_UPDATE.txt";
                        string src = receiveVirtualChannelData.msgDRdesigner[0];
                        receiveVirtualChannelData.msgDRdesigner.RemoveAt(0);
                        List<FileChannelInfo> fileChannelInfoList_dr = new List<FileChannelInfo>();

                        foreach (string fileChannelInfo in receiveVirtualChannelData.msgDRdesigner)
                        {
                            FileChannelInfo fileChannel_info = new FileChannelInfo()
                            {
                                Type = FileChannelType.ServerToClient.ToString(),
                                File = string.Format(@"{0}\{1}", src, fileChannelInfo),
                                FileLength = 0,
                                Path = string.Format(@"{0}:\DRDesigner\VirturePrint\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(fileChannelInfo)),
                                Remove = false
                            };

                            fileChannelInfoList_dr.Add(fileChannel_info);
                        }

                        connectionInfo.quamevelLog.logger.Info(string.Format("drDesigner 파일수 : {0}", fileChannelInfoList_dr.Count));
                        connectionInfo.LogSystemSend(string.Format("drDesigner 파일수 : {0}", fileChannelInfoList_dr.Count));
                        // One count per file, and drdUpdateReply is armed so that only one of the
                        // waiter threads sends the final DRDESIGNER_UPDATE reply.
                        countEvent = new CountdownEvent(fileChannelInfoList_dr.Count);
                        drdUpdateReply = 1;

                        // Blocks until every File_Send call has returned, that is, until each
                        // channel has been opened.
                        Parallel.ForEach(fileChannelInfoList_dr, (item) =>
                        {
                            File_Send(item, FileChannelType.VirtualPrint);
                        });

                        break;

                    case MSG_TYPE.FILE_TRANSFER_PROTOCOL:
                        // One count per listed file, including files whose channel type matches
                        // neither branch below.
                        countEvent = new CountdownEvent(receiveVirtualChannelData.fileChannelInfoList.Count);

                        Parallel.ForEach(receiveVirtualChannelData.fileChannelInfoList, (fileChannelInfo) =>
                        {
                            // Each file's path is moved into print_temp on the system drive. For
                            // DRF the queued entry is the local path given to the viewer. Each
                            // waiter later dequeues one entry in order and launches one print.
                            if (receiveVirtualChannelData.fileChannelType.Equals(FileChannelType.VirtualDRF.ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                fileChannelInfo.Path = string.Format(@"{0}:\print_temp\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(fileChannelInfo.Path));
                                File_Send(fileChannelInfo, FileChannelType.VirtualDRF);
                                this.fileInfoQueue.Enqueue(fileChannelInfo.Path);
                            }
                            else if (receiveVirtualChannelData.fileChannelType.Equals(FileChannelType.VirtualPDF.ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                fileChannelInfo.Path = string.Format(@"{0}:\print_temp\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(fileChannelInfo.Path));
                                File_Send(fileChannelInfo, FileChannelType.VirtualPDF);
                                // The queued argument is msgParameter immediately followed by the
                                // local path and one double-quote character.
                                this.fileInfoQueue.Enqueue(string.Format(@"{0}{1}\""", receiveVirtualChannelData.msgParameter , fileChannelInfo.Path));
                            }
                        });

                        break;
                }
            }
            catch (Exception ex1)
            {
                VC_ReceiveTimerStop();
                ExecuteForm.CloseAnnouncerForm();
                connectionInfo.quamevelLog.logger.Error(ex1);
            }
        }

        /// <summary>
        /// Transfers one file on its own FileChannel. The waiter thread is started before the
        /// channel opens, so it is already blocked on countEvent when the transfer ends. The
        /// channel's disconnect event is what signals completion.
        /// </summary>
        private void File_Send(FileChannelInfo fileChannel_Info, FileChannelType fileChannelType)
        {
            SyviDorChannel fileChannel = new FileChannel(fileChannel_Info);
            fileChannel.OnDisconnected += new SyviDorChannel.OnDisconnectHandler(FileChannel_OnDisconnected);
            Thread waitThread = new Thread(new ParameterizedThreadStart(SyviDorPrintFinally)) { IsBackground = true };
            waitThread.Start(fileChannelType);
            fileChannel.OpenChannel();
        }

        /// <summary>
        /// Counts one finished transfer. A signal after the count has reached zero throws
        /// InvalidOperationException, which is swallowed, and a null countEvent makes this a no-op.
        /// </summary>
        private void FileChannel_OnDisconnected(object sender, int dis_Code)
        {
            try
            {
                this.countEvent?.Signal();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Waiter body. It blocks until every transfer of the current batch has signalled and then
        /// finishes according to its type. There is one waiter per file, so each print branch runs
        /// once per file and takes one queue entry.
        /// </summary>
        private void SyviDorPrintFinally(object fileChannelType)
        {
            countEvent.Wait();

            switch (fileChannelType)
            {
                case FileChannelType.VirtualPrint:
                    // 파일마다 대기 스레드가 있으므로 완료 응답은 한 스레드만 보낸다
                    if (Interlocked.Exchange(ref drdUpdateReply, 0) == 0)
                    {
                        break;
                    }
                    connectionInfo.quamevelLog.logger.Info(string.Format("drDesigner 업데이트가 완료되었습니다."));
                    connectionInfo.LogSystemSend("drDesigner 업데이트가 완료되었습니다.");
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    this.SendData(MSG_TYPE.DRDESIGNER_UPDATE, SerializeVCData());
                    break;

                case FileChannelType.VirtualDRF:
                    connectionInfo.quamevelLog.logger.Info("DRF 인쇄를 시작합니다.");
                    connectionInfo.LogSystemSend("DRF 인쇄를 시작합니다.");

                    try
                    {

                        // Pauses 100 ms before launching the viewer on the next queued file.
                        Thread.Sleep(100);
                        string dr_filePath = string.Format(@"{0}:\DRDesigner\VirturePrint\ViewerStarter.exe", ResourcesUtil.GetSystemDriveLabel());

                        if (this.fileInfoQueue.TryDequeue(out string drfFile))
                        {
                            ProcessUtil.ProcessStart(dr_filePath, drfFile, false);
                        }
                    }
                    catch (Exception ex1)
                    {

                        connectionInfo.quamevelLog.logger.Error(ex1);
                    }
                    break;

                // Starts the local PDF printer program with the next queued argument string.
                case FileChannelType.VirtualPDF:
                    connectionInfo.quamevelLog.logger.Info("RDF 인쇄를 시작합니다.");
                    connectionInfo.LogSystemSend("RDF 인쇄를 시작합니다.");

                    try
                    {
                        string rdf2pdf_filePath = string.Format(@"{0}:\MelraliaBizon\DUZONiPLUS\Virtualprinter\PDFPrinter.exe", ResourcesUtil.GetSystemDriveLabel());

                        if (this.fileInfoQueue.TryDequeue(out string rdfArguments))
                        {
                            ProcessUtil.ProcessStart(rdf2pdf_filePath, rdfArguments, false);
                        }
                    }
                    catch (Exception ex1)
                    {

                        connectionInfo.quamevelLog.logger.Error(ex1);
                    }
                    break;

                case FileChannelType.TsclientPDF:
                    // Without a queued path the waiter returns without printing anything.
                    if (!this.fileInfoQueue.TryDequeue(out string tsclientFile))
                    {
                        break;
                    }

                    VirtualPrinter print = new VirtualPrinter() { filepath = tsclientFile };
                    Thread mainThread = new Thread(new ThreadStart(print.PrintStart));
                    mainThread.SetApartmentState(ApartmentState.STA);
                    mainThread.IsBackground = true;
                    mainThread.Start();
                    break;

                // After a completed server-to-client transfer, reports success with a
                // DRDESIGNER_UPDATE message.
                case FileChannelType.ServerToClient:
                    connectionInfo.quamevelLog.logger.Info(string.Format("ServerToClient 전송 완료되었습니다."));
                    connectionInfo.LogSystemSend("ServerToClient 전송 완료되었습니다.");
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    this.SendData(MSG_TYPE.DRDESIGNER_UPDATE, SerializeVCData());
                    break;

                // Reports a completed client-to-server transfer with the same success message.
                case FileChannelType.ClientToServer:
                    connectionInfo.quamevelLog.logger.Info(string.Format("ClientToServer 전송 완료되었습니다."));
                    connectionInfo.LogSystemSend("ClientToServer 전송 완료되었습니다.");
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    this.SendData(MSG_TYPE.DRDESIGNER_UPDATE, SerializeVCData());
                    break;
            }
        }

        /// <summary>
        /// Reacts to WM_DEVICECHANGE only for DBT_DEVICEARRIVAL (0x8000) and
        /// DBT_DEVICEREMOVECOMPLETE (0x8004). It reads dbch_devicetype at offset 4 of the
        /// DEV_BROADCAST_HDR that LParam points to, and goes on only for volumes (2), so other
        /// device kinds are not forwarded. Every message then goes to base.WndProc, and any
        /// exception, including one from the base method, is swallowed.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == (int)WindowsMessageTypes.WM_DEVICECHANGE)
                {
                    switch ((int)m.WParam)
                    {
                        case 0x8000:
                            if (Marshal.ReadInt32(m.LParam, 4) == 2)
                            {
                                OnDeviceChange(ref m);
                            }
                            break;

                        case 0x8004:
                            if (Marshal.ReadInt32(m.LParam, 4) == 2)
                            {
                                OnDeviceChange(ref m);
                            }
                            break;
                    }
                }

                base.WndProc(ref m);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Disposes the designer container when present, then the form. Exceptions from the base
        /// dispose, including those from the hosted ActiveX control, are swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            try
            {
                base.Dispose(disposing);
            }
            catch
            {

            }
        }

        #region
        /// <summary>
        /// Designer setup for a form that never appears by itself. It is transparent, minimized,
        /// borderless, without an icon or taskbar entry, and accepts drops handled by
        /// Form_PreDataMSTSC_DragDrop. The RDP control is added afterwards by Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AccessibleRole = AccessibleRole.None;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7.0F, 12.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_PreDataMSTSC";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form_PreDataMSTSC";
            this.WindowState = FormWindowState.Minimized;
            this.DragDrop += new DragEventHandler(this.Form_PreDataMSTSC_DragDrop);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
