/*
 * Hosts one RemoteApp session in a hidden, screen-spanning form and connects it to local USB
 * drives, printing, file transfers and drag-and-drop. Shown opens a secure channel, and its
 * connect callback runs MSTSCStart on the UI thread. The control's connect event then launches a
 * server program, and ServerMessageHandling dispatches the JSON messages that arrive on the "DZ"
 * virtual channel. Outgoing messages are built in a per-thread VirtualChannelData that
 * SerializeVCData consumes and SendData frames. closeState, under closeObject, lets teardown run
 * once; mstscVer, fixed at construction, picks the control field each switch uses, and Init must
 * create it before MSTSCStart.
 */
using AxMSTSCLib;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using Zalvinor.Quamevel.Library.Common;
using Zalvinor.Quamevel.Library.Log;
using Zalvinor.Quamevel.Library.Properties;
using MSTSCLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    public partial class Form_PlatformManager : Form
    {
        /// <summary>
        /// Milliseconds that VC_ReceiveTimerStart waits after a CM_REQ_APP_DOWN send before
        /// VcReceiveTimer_Elapsed may report RETURN_RUNAPPLICATION_TIMEOUT, i.e. 15 seconds.
        /// </summary>
        private readonly int VC_SEND_RETURN_VALUE_TIME = 15000;

        /// <summary>
        /// RevokeDragDrop and RegisterDragDrop are used together in Shell_WindowActivated to
        /// replace whatever OLE drop target a window already has with a DragDropTarget.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "RevokeDragDrop", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int RevokeDragDrop(nint hwnd);

        [DllImport("ole32.dll")]
        static extern int RegisterDragDrop(nint hwnd, IOleDropTarget pDropTarget);

        /// <summary>
        /// Used when SM_DRAG_N_DROP arrives, to pick the local window whose caption
        /// Shell_WindowActivated inspects.
        /// </summary>
        [DllImport("user32.dll")]
        static extern nint GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(nint hWnd, int nIndex);

        /// <summary>
        /// Copies at most count minus one characters of a window's caption into the buffer and
        /// returns the number copied, 0 when there is no caption or the call fails.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowText(nint hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        static extern int RegisterWindowMessage(string lpString);

        //플랫폼 서버 IP
        private const string SERVER_IP = "127.0.0.1";

        public delegate void Disconnection(int discReasonCode);
        /// <summary>
        /// Subscribers receive a numeric reason: a CHANNEL_ERROR value, the secure channel's own
        /// disconnect code, -10 for a FIN message, or 1016 when showing the form fails. The empty
        /// initial handler keeps the field non-null.
        /// </summary>
        public event Disconnection DisconnectionEvent = delegate (int e) { };
        private System.ComponentModel.IContainer components = null;
        private ConnectionInfo connectionInfo;
        /// <summary>
        /// Secure channel whose OnConnected starts the RDP connection; ServerConnection replaces it
        /// and MSTSCStop closes it and sets it to null.
        /// </summary>
        private SyviDorChannel platformManagerSecureChannel;
        /// <summary>
        /// ThreadStatic, so each thread has its own outgoing message slot. A sender assigns a new
        /// instance, fills it and calls SerializeVCData on the same thread, which reads and clears
        /// it. This lets waiter threads in SyviDorPrintFinally build replies without overwriting a
        /// message being built on the UI thread.
        /// </summary>
        [ThreadStatic] private static VirtualChannelData sendVirtualChannelData;
        private Type classType = typeof(Form_PlatformManager);
        private static string ownerHandle = string.Empty;
        private IMsRdpClientNonScriptable5 ocx;
        /// <summary>
        /// Counts the unfinished file transfers of the current batch. FileChannel_OnDisconnected
        /// signals it and SyviDorPrintFinally waits on it; each new batch assigns a new instance.
        /// </summary>
        private CountdownEvent countEvent;
        /// <summary>
        /// Set to 1 while a drDesigner update reply is owed; SyviDorPrintFinally swaps it back to 0
        /// so only one waiter sends that reply.
        /// </summary>
        private int drdUpdateReply = 0;
        /// <summary>
        /// Reply-timeout timer armed by VC_ReceiveTimerStart; null when no wait is pending.
        /// </summary>
        private System.Timers.Timer vcReceiveTimer;
        /// <summary>
        /// Remote window handle and caption pairs announced by SM_DRAG_N_DROP, waiting to be
        /// matched to a local window in Shell_WindowActivated.
        /// </summary>
        private Queue<RemoteHandleInfo> remoteHandleQueue = new Queue<RemoteHandleInfo>();
        /// <summary>
        /// Local file paths or argument strings waiting to be printed. It is concurrent because
        /// transfer code enqueues while waiter threads dequeue; entries are paired with waiters by
        /// order, not by file.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<string> fileInfoQueue = new System.Collections.Concurrent.ConcurrentQueue<string>();
        /// <summary>
        /// Local windows that already got a drop target, keyed by handle, so a second Add for the
        /// same window throws and the registration is skipped.
        /// </summary>
        private Dictionary<nint, string> captionByHandle = new Dictionary<nint, string>();
        /// <summary>
        /// Guards the stop-and-clear of vcReceiveTimer inside the Elapsed handler.
        /// </summary>
        private object vcTimerObj = new object();
        /// <summary>
        /// Serializes writes to the virtual channel, since SendData runs both on the UI thread and
        /// on waiter threads.
        /// </summary>
        private readonly object vcObject = new object();
        /// <summary>
        /// closeObject guards closeState, which is true while the session is being torn down so
        /// that disconnect events produced by that teardown are ignored.
        /// </summary>
        private readonly object closeObject = new object();
        private bool closeState;
        /// <summary>
        /// Drive letter such as "E:" last reported to the server as a redirected USB drive; empty
        /// when none is reported.
        /// </summary>
        private string driveInfo = string.Empty;
        private string osBit = string.Empty;
        /// <summary>
        /// Detected once per instance; every switch on it uses the matching rdpClient field, and
        /// any value other than the four named versions falls back to rdpClient71.
        /// </summary>
        private RDP_PROTOCOL mstscVer = ResourcesUtil.MSTSC_VersionCheck();

        /// <summary>
        /// Only prepares state: the RDP control is created by Init, and the connection starts from
        /// the Shown event.
        /// </summary>
        public Form_PlatformManager()
        {
            closeState = false;
            connectionInfo = ConnectionInfo.Instance();
            GlobalSettingUtil.GlobalTypeWrite(connectionInfo.ServerDomain);

            InitializeComponent();
        }

        /// <summary>
        /// Stretches the form over the virtual screen and shows it modally. When the dialog ends
        /// for any reason, the finally block disposes all four control fields and the form itself,
        /// so an instance can be shown only once.
        /// </summary>
        public void ShowDialog(IWin32Window owner)
        {

            try
            {
                PreShow(owner);

                base.ShowDialog(owner);
            }
            catch (Exception ex)
            {
                // A failure before or during the modal loop is logged, reported with code 1016 and
                // followed by Close on the UI thread.
                connectionInfo.quamevelLog.InvokeForcedLog(ex);
                DisconnectionEvent?.Invoke(1016);
                this.Invoke(new MethodInvoker(delegate ()
                {
                    Close();
                }));
            }
            finally
            {
                // Null-conditional because Init creates only the field for mstscVer, and
                // RDPDisConnection may already have cleared it.
                rdpClient71?.Dispose();
                rdpClient80?.Dispose();
                rdpClient81?.Dispose();
                rdpClient10?.Dispose();
                Dispose(true);
            }
        }

        /// <summary>
        /// Replaces any existing secure channel with a new one and opens it; the flow continues in
        /// PlatformManagerSecureChannel_OnConnected. It is called from Shown and from
        /// RDPReConnection.
        /// </summary>
        public void ServerConnection()
        {
            try
            {
                // The previous channel is closed with code 0 before the field is reassigned, so
                // the form holds at most one channel.
                platformManagerSecureChannel?.CloseChannel(0);
                platformManagerSecureChannel = new PlatformManagerSecureChannel();
                platformManagerSecureChannel.OnConnected += PlatformManagerSecureChannel_OnConnected;
                platformManagerSecureChannel.OnDisconnected += PlatformManagerSecureChannel_OnDisconnected;
                platformManagerSecureChannel.OpenChannel();
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.InvokeForcedLog(ex);
                // A channel that cannot be created or opened ends the form with
                // SECURE_CHANNE_CONNECTION_FAIL.
                DisconnectionEvent?.Invoke((int)CHANNEL_ERROR.SECURE_CHANNE_CONNECTION_FAIL);
                this.Invoke(new MethodInvoker(delegate ()
                {
                    Close();
                }));
            }
        }

        /// <summary>
        /// Creates exactly one ActiveX control for mstscVer: AxMsRdpClient6, 7, 8 or 9 for V71,
        /// V80, V81 or V10, with unknown versions treated like V71. It wires the same four handlers
        /// and adds the control to Controls. It must run before MSTSCStart and again after
        /// RDPDisConnection clears the field.
        /// </summary>
        [STAThread]
        public void Init()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_PlatformManager));
            switch (mstscVer)
            {
                case RDP_PROTOCOL.RDP_V71:
                    this.rdpClient71 = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
                    this.rdpClient71.Enabled = true;
                    this.rdpClient71.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient71.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient71.Name = "rdpClient71";
                    // The control's initial state is loaded from the form's resources under a key
                    // built from the control name.
                    this.rdpClient71.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient71.OcxState")));
                    // Placeholder size; MSTSCStart resizes the control to the whole virtual screen
                    // before connecting.
                    this.rdpClient71.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient71.TabIndex = 0;
                    // All versions share one handler set, so each handler re-dispatches on
                    // mstscVer to reach the right field.
                    rdpClient71.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    rdpClient71.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    rdpClient71.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    rdpClient71.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);

                    this.Controls.Add(this.rdpClient71);
                    break;
                case RDP_PROTOCOL.RDP_V80:
                    this.rdpClient80 = new AxMSTSCLib.AxMsRdpClient7NotSafeForScripting();
                    this.rdpClient80.Enabled = true;
                    this.rdpClient80.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient80.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient80.Name = "rdpClient80";
                    this.rdpClient80.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient80.OcxState")));
                    this.rdpClient80.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient80.TabIndex = 0;
                    rdpClient80.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    rdpClient80.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    rdpClient80.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    rdpClient80.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);

                    this.Controls.Add(this.rdpClient80);
                    break;
                case RDP_PROTOCOL.RDP_V81:
                    this.rdpClient81 = new AxMSTSCLib.AxMsRdpClient8NotSafeForScripting();
                    this.rdpClient81.Enabled = true;
                    this.rdpClient81.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient81.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient81.Name = "rdpClient81";
                    this.rdpClient81.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient81.OcxState")));
                    this.rdpClient81.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient81.TabIndex = 0;
                    rdpClient81.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    rdpClient81.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    rdpClient81.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    rdpClient81.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);

                    this.Controls.Add(this.rdpClient81);
                    break;
                case RDP_PROTOCOL.RDP_V10:
                    this.rdpClient10 = new AxMSTSCLib.AxMsRdpClient9NotSafeForScripting();
                    this.rdpClient10.Enabled = true;
                    this.rdpClient10.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient10.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient10.Name = "rdpClient10";
                    this.rdpClient10.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient10.OcxState")));
                    this.rdpClient10.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient10.TabIndex = 0;
                    rdpClient10.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    rdpClient10.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    rdpClient10.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    rdpClient10.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);

                    this.Controls.Add(this.rdpClient10);
                    break;
                // Same construction as RDP_V71, so later switches that fall back to rdpClient71
                // find a control there.
                default:
                    this.rdpClient71 = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
                    this.rdpClient71.Enabled = true;
                    this.rdpClient71.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient71.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient71.Name = "rdpClient71";
                    this.rdpClient71.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient71.OcxState")));
                    this.rdpClient71.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient71.TabIndex = 0;
                    rdpClient71.OnConnected += new System.EventHandler(this.RdpClient_OnConnected);
                    rdpClient71.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.RdpClient_OnDisconnected);
                    rdpClient71.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(this.RdpClient_OnChannelReceivedData);
                    rdpClient71.OnLoginComplete += new System.EventHandler(this.RdpClient_OnLoginComplete);

                    this.Controls.Add(this.rdpClient71);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the whole session through RDPReConnection, so the new control is sized from the
        /// current virtual screen when MSTSCStart runs again.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            RDPReConnection();
        }

        /// <summary>
        /// Runs when the secure channel is up, and is the only place in this form that starts
        /// MSTSCStart.
        /// </summary>
        private void PlatformManagerSecureChannel_OnConnected(object sender)
        {
            connectionInfo.quamevelLog.logger.Info("PlatformManager SecureChannel과 연결되었습니다.");
            connectionInfo.LogSystemSend("PlatformManager SecureChannel과 연결되었습니다.");
            try
            {
                // The channel event may arrive off the UI thread, while the ActiveX control has to
                // be driven from the thread that created it, so MSTSCStart is marshalled with
                // Invoke.
                this.Invoke(new MethodInvoker(delegate ()
                {
                    MSTSCStart();
                }));
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Single teardown path, also called directly for RDP drops, FIN and expired sessions.
        /// Under the lock, only the first caller while closeState is false stops MSTSC, raises
        /// DisconnectionEvent with its code and closes the form; later callers only log.
        /// </summary>
        private void PlatformManagerSecureChannel_OnDisconnected(object sender, int dis_Code)
        {
            try
            {
                connectionInfo.quamevelLog.logger.Info("PlatformManagerSecureChannel_OnDisconnected : " + dis_Code.ToString());
                connectionInfo.LogSystemSend("PlatformManagerSecureChannel_OnDisconnected : " + dis_Code.ToString());
                lock (closeObject)
                {
                    if (!closeState)
                    {
                        closeState = true;

                        // MSTSCStop sends PM_FIN, disconnects the control and closes and clears
                        // the secure channel before subscribers hear about the disconnect.
                        MSTSCStop();
                        DisconnectionEvent?.Invoke(dis_Code);
                        // Close must run on the UI thread; when this is already the UI thread,
                        // Invoke runs the delegate directly.
                        this.Invoke(new MethodInvoker(delegate ()
                        {
                            Close();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Makes the form borderless and places it manually over SystemInformation.VirtualScreen.
        /// For example, two 1920x1080 monitors side by side give Location (0,0) and Size 3840x1080;
        /// the form stays transparent through its Opacity of 0.
        /// </summary>
        private void PreShow(IWin32Window owner)
        {
            Rectangle bounds = new Rectangle(Location, Size);
            // StartPosition must be Manual for the Location set below to be kept when the dialog
            // is shown.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;

            bounds = SystemInformation.VirtualScreen;
            Location = bounds.Location;
            Size = bounds.Size;
        }

        /// <summary>
        /// Configures the control chosen by mstscVer and starts connecting; it needs the control
        /// from Init and the UI thread. The branches set the same options through the settings
        /// interface each control version exposes. V71 and the default set the connection type by
        /// property string, V80 and later set VideoPlaybackMode, and V10 alone uses 24-bit color
        /// and traces channel errors.
        /// </summary>
        public void MSTSCStart()
        {
            connectionInfo.quamevelLog.logger.Info($"RemoteApp 연결 시작. 클립보드 : {connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp} / 드라이브 : {connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp} / 프린터 : {connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp}");
            connectionInfo.LogSystemSend($"RemoteApp 연결 시작. 클립보드 : {connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp} / 드라이브 : {connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp} / 프린터 : {connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp}");

            // Re-enables handling of disconnect events for this new session after MSTSCStop or
            // RDPReConnection set the flag during teardown.
            closeState = false;

            // Converts true to 1 for the settings below that take an integer flag rather than a
            // bool.
            int val = Convert.ToInt32(true);
            switch (mstscVer)
            {
                case RDP_PROTOCOL.RDP_V71:
                    // Multi-monitor use, the hidden connection bar and dynamic device and drive
                    // redirection are set on the control's non-scriptable interface rather than on
                    // the wrapper.
                    ocx = (IMsRdpClientNonScriptable5)this.rdpClient71.GetOcx();

                    ocx.UseMultimon = true;
                    ocx.DisableConnectionBar = true;
                    ocx.RedirectDynamicDevices = true;
                    ocx.RedirectDynamicDrives = true;

                    // The control and the remote desktop are both sized to the full virtual screen
                    // across all monitors, replacing the 1280x1024 set in Init.
                    rdpClient71.Size = SystemInformation.VirtualScreen.Size;
                    // The four assignments combine to 0x80 | 0x10 | 0x100 | 0x8 = 0x198, which is
                    // 408.
                    rdpClient71.AdvancedSettings7.PerformanceFlags = 0x80;
                    rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x10;
                    rdpClient71.AdvancedSettings7.PerformanceFlags |= 256;
                    rdpClient71.AdvancedSettings7.PerformanceFlags |= 8;

                    // The control itself stays invisible; in RemoteProgramMode the server's
                    // application windows appear as separate local windows instead of a desktop.
                    this.rdpClient71.Visible = false;
                    rdpClient71.RemoteProgram.RemoteProgramMode = true;
                    // Connects to the loopback address on the port held in connectionInfo; this
                    // runs only after the secure channel has reported connected.
                    rdpClient71.Server = SERVER_IP;
                    rdpClient71.UserName = connectionInfo.ADInfo.id_PlatformManager;
                    rdpClient71.AdvancedSettings7.ClearTextPassword = connectionInfo.ADInfo.password_PlatformManager;
                    rdpClient71.AdvancedSettings7.RDPPort = connectionInfo.PlatformManagerPort;
                    rdpClient71.AdvancedSettings7.SmartSizing = true;
                    rdpClient71.DesktopWidth = SystemInformation.VirtualScreen.Width;
                    rdpClient71.DesktopHeight = SystemInformation.VirtualScreen.Height;
                    rdpClient71.AdvancedSettings7.ContainerHandledFullScreen = 1;
                    // Virtual channels must be created before Connect for "DZ" to exist in the
                    // session; in this branch a failure is ignored and connecting continues.
                    try
                    {
                        rdpClient71.CreateVirtualChannels("DZ");
                    }
                    catch (Exception)
                    {
                    }

                    rdpClient71.ColorDepth = 32;
                    rdpClient71.AdvancedSettings7.EnableWindowsKey = val;
                    rdpClient71.SecuredSettings2.KeyboardHookMode = val;
                    // The connection type is set through the RDP property string here; the newer
                    // branches set the same value 6 through NetworkConnectionType.
                    rdpClient71.MsRdpClientShell.SetRdpProperty("connection type", 6);

                    rdpClient71.AdvancedSettings7.CachePersistenceActive = val;
                    // With automatic reconnection off, a lost connection is not retried by the
                    // control and is handled by RdpClient_OnDisconnected instead.
                    rdpClient71.AdvancedSettings7.EnableAutoReconnect = false;
                    rdpClient71.AdvancedSettings7.keepAliveInterval = 100;

                    // Clipboard, drive and printer redirection follow the VM security settings,
                    // and only "Y" in either case enables each one. Any other value, including an
                    // empty string, disables it.
                    rdpClient71.AdvancedSettings7.RedirectClipboard = connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient71.AdvancedSettings7.RedirectDrives = connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient71.AdvancedSettings7.RedirectPrinters = connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient71.AdvancedSettings7.RedirectDevices = true;
                    rdpClient71.AdvancedSettings7.RedirectPOSDevices = true;
                    rdpClient71.AdvancedSettings7.RedirectPorts = true;
                    rdpClient71.AdvancedSettings7.RedirectSmartCards = true;
                    rdpClient71.AdvancedSettings7.AudioRedirectionMode = 0;
                    rdpClient71.AdvancedSettings7.BitmapPersistence = 1;
                    rdpClient71.AdvancedSettings7.BitmapPeristence = 1;
                    // Full screen is requested while ContainerHandledFullScreen is set, so
                    // full-screen window handling is left to the hosting container.
                    rdpClient71.FullScreen = true;
                    rdpClient71.AdvancedSettings7.DisplayConnectionBar = false;

                    // Connect returns before the session is up; success arrives as OnConnected and
                    // failure as OnDisconnected.
                    rdpClient71.Connect();
                    break;
                case RDP_PROTOCOL.RDP_V80:
                    ocx = (IMsRdpClientNonScriptable5)this.rdpClient80.GetOcx();

                    ocx.UseMultimon = true;
                    ocx.DisableConnectionBar = true;
                    ocx.RedirectDynamicDevices = true;
                    ocx.RedirectDynamicDrives = true;

                    rdpClient80.Size = SystemInformation.VirtualScreen.Size;
                    rdpClient80.AdvancedSettings8.PerformanceFlags = 0x80;
                    rdpClient80.AdvancedSettings8.PerformanceFlags |= 0x10;
                    rdpClient80.AdvancedSettings8.PerformanceFlags |= 256;
                    rdpClient80.AdvancedSettings8.PerformanceFlags |= 8;

                    this.rdpClient80.Visible = false;
                    rdpClient80.RemoteProgram.RemoteProgramMode = true;
                    rdpClient80.Server = SERVER_IP;
                    rdpClient80.UserName = connectionInfo.ADInfo.id_PlatformManager;
                    rdpClient80.AdvancedSettings8.ClearTextPassword = connectionInfo.ADInfo.password_PlatformManager;
                    rdpClient80.AdvancedSettings8.RDPPort = connectionInfo.PlatformManagerPort;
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
                    rdpClient80.AdvancedSettings8.EnableWindowsKey = val;
                    rdpClient80.SecuredSettings2.KeyboardHookMode = val;
                    // Same connection type value 6 as the V71 branch, set through the typed
                    // property this settings interface offers.
                    rdpClient80.AdvancedSettings8.NetworkConnectionType = 6u;

                    rdpClient80.AdvancedSettings8.CachePersistenceActive = val;
                    rdpClient80.AdvancedSettings8.EnableAutoReconnect = false;
                    rdpClient80.AdvancedSettings8.keepAliveInterval = 100;

                    rdpClient80.AdvancedSettings8.RedirectClipboard = connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient80.AdvancedSettings8.RedirectDrives = connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient80.AdvancedSettings8.RedirectPrinters = connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient80.AdvancedSettings8.RedirectDevices = true;
                    rdpClient80.AdvancedSettings8.RedirectPOSDevices = true;
                    rdpClient80.AdvancedSettings8.RedirectPorts = true;
                    rdpClient80.AdvancedSettings8.RedirectSmartCards = true;
                    rdpClient80.AdvancedSettings8.AudioRedirectionMode = 0;
                    // VideoPlaybackMode is set only in the V80, V81 and V10 branches.
                    rdpClient80.AdvancedSettings8.VideoPlaybackMode = 1;
                    rdpClient80.AdvancedSettings8.BitmapPersistence = 1;
                    rdpClient80.AdvancedSettings8.BitmapPeristence = 1;
                    rdpClient80.FullScreen = true;
                    rdpClient80.AdvancedSettings8.DisplayConnectionBar = false;

                    rdpClient80.Connect();
                    break;
                case RDP_PROTOCOL.RDP_V81:
                    ocx = (IMsRdpClientNonScriptable5)this.rdpClient81.GetOcx();

                    ocx.UseMultimon = true;
                    ocx.DisableConnectionBar = true;
                    ocx.RedirectDynamicDevices = true;
                    ocx.RedirectDynamicDrives = true;

                    rdpClient81.Size = SystemInformation.VirtualScreen.Size;
                    rdpClient81.AdvancedSettings9.PerformanceFlags = 0x80;
                    rdpClient81.AdvancedSettings9.PerformanceFlags |= 0x10;
                    rdpClient81.AdvancedSettings9.PerformanceFlags |= 256;
                    rdpClient81.AdvancedSettings9.PerformanceFlags |= 8;

                    this.rdpClient81.Visible = false;
                    rdpClient81.RemoteProgram.RemoteProgramMode = true;
                    rdpClient81.Server = SERVER_IP;
                    rdpClient81.UserName = connectionInfo.ADInfo.id_PlatformManager;
                    rdpClient81.AdvancedSettings9.ClearTextPassword = connectionInfo.ADInfo.password_PlatformManager;
                    rdpClient81.AdvancedSettings9.RDPPort = connectionInfo.PlatformManagerPort;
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
                    rdpClient81.AdvancedSettings9.EnableWindowsKey = val;
                    rdpClient81.SecuredSettings2.KeyboardHookMode = val;
                    rdpClient81.AdvancedSettings9.NetworkConnectionType = 6u;

                    rdpClient81.AdvancedSettings9.CachePersistenceActive = val;
                    rdpClient81.AdvancedSettings9.EnableAutoReconnect = false;
                    rdpClient81.AdvancedSettings9.keepAliveInterval = 100;

                    rdpClient81.AdvancedSettings9.RedirectClipboard = connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient81.AdvancedSettings9.RedirectDrives = connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient81.AdvancedSettings9.RedirectPrinters = connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient81.AdvancedSettings9.RedirectDevices = true;
                    rdpClient81.AdvancedSettings9.RedirectPOSDevices = true;
                    rdpClient81.AdvancedSettings9.RedirectPorts = true;
                    rdpClient81.AdvancedSettings9.RedirectSmartCards = true;
                    rdpClient81.AdvancedSettings9.AudioRedirectionMode = 0;
                    rdpClient81.AdvancedSettings9.VideoPlaybackMode = 1;
                    rdpClient81.AdvancedSettings9.BitmapPersistence = 1;
                    rdpClient81.AdvancedSettings9.BitmapPeristence = 1;
                    rdpClient81.FullScreen = true;
                    rdpClient81.AdvancedSettings9.DisplayConnectionBar = false;

                    rdpClient81.Connect();
                    break;
                case RDP_PROTOCOL.RDP_V10:
                    ocx = (IMsRdpClientNonScriptable5)this.rdpClient10.GetOcx();

                    ocx.UseMultimon = true;
                    ocx.DisableConnectionBar = true;
                    ocx.RedirectDynamicDevices = true;
                    ocx.RedirectDynamicDrives = true;

                    rdpClient10.Size = SystemInformation.VirtualScreen.Size;
                    rdpClient10.AdvancedSettings9.PerformanceFlags = 0x80;
                    rdpClient10.AdvancedSettings9.PerformanceFlags |= 0x10;
                    rdpClient10.AdvancedSettings9.PerformanceFlags |= 256;
                    rdpClient10.AdvancedSettings9.PerformanceFlags |= 8;

                    this.rdpClient10.Visible = false;
                    rdpClient10.RemoteProgram.RemoteProgramMode = true;
                    rdpClient10.Server = SERVER_IP;
                    rdpClient10.UserName = connectionInfo.ADInfo.id_PlatformManager;
                    rdpClient10.AdvancedSettings9.ClearTextPassword = connectionInfo.ADInfo.password_PlatformManager;
                    rdpClient10.AdvancedSettings9.RDPPort = connectionInfo.PlatformManagerPort;
                    rdpClient10.AdvancedSettings9.SmartSizing = true;
                    rdpClient10.DesktopWidth = SystemInformation.VirtualScreen.Width;
                    rdpClient10.DesktopHeight = SystemInformation.VirtualScreen.Height;
                    rdpClient10.AdvancedSettings9.ContainerHandledFullScreen = 1;
                    try
                    {
                        // Unlike the other branches, this one writes a channel-creation failure to
                        // Trace before continuing.
                        rdpClient10.CreateVirtualChannels("DZ");
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }

                    // This branch alone connects with 24-bit color; the other branches use 32.
                    rdpClient10.ColorDepth = 24;
                    rdpClient10.AdvancedSettings9.EnableWindowsKey = val;
                    rdpClient10.SecuredSettings2.KeyboardHookMode = val;
                    rdpClient10.AdvancedSettings9.NetworkConnectionType = 6u;

                    rdpClient10.AdvancedSettings9.CachePersistenceActive = val;
                    rdpClient10.AdvancedSettings9.EnableAutoReconnect = false;
                    rdpClient10.AdvancedSettings9.keepAliveInterval = 100;


                    rdpClient10.AdvancedSettings9.RedirectClipboard = connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient10.AdvancedSettings9.RedirectDrives = connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient10.AdvancedSettings9.RedirectPrinters = connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient10.AdvancedSettings9.RedirectDevices = true;
                    rdpClient10.AdvancedSettings9.RedirectPOSDevices = true;
                    rdpClient10.AdvancedSettings9.RedirectPorts = true;
                    rdpClient10.AdvancedSettings9.RedirectSmartCards = true;
                    rdpClient10.AdvancedSettings9.AudioRedirectionMode = 0;
                    rdpClient10.AdvancedSettings9.VideoPlaybackMode = 1;
                    rdpClient10.AdvancedSettings9.BitmapPersistence = 1;
                    rdpClient10.AdvancedSettings9.BitmapPeristence = 1;
                    rdpClient10.FullScreen = true;
                    rdpClient10.AdvancedSettings9.DisplayConnectionBar = false;

                    rdpClient10.Connect();
                    break;
                // Unknown versions repeat the RDP_V71 configuration on rdpClient71, which Init
                // also creates for them.
                default:
                    ocx = (IMsRdpClientNonScriptable5)this.rdpClient71.GetOcx();

                    ocx.UseMultimon = true;
                    ocx.DisableConnectionBar = true;
                    ocx.RedirectDynamicDevices = true;
                    ocx.RedirectDynamicDrives = true;

                    rdpClient71.Size = SystemInformation.VirtualScreen.Size;
                    rdpClient71.AdvancedSettings7.PerformanceFlags = 0x80;
                    rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x10;
                    rdpClient71.AdvancedSettings7.PerformanceFlags |= 256;
                    rdpClient71.AdvancedSettings7.PerformanceFlags |= 8;

                    this.rdpClient71.Visible = false;
                    rdpClient71.RemoteProgram.RemoteProgramMode = true;
                    rdpClient71.Server = SERVER_IP;
                    rdpClient71.UserName = connectionInfo.ADInfo.id_PlatformManager;
                    rdpClient71.AdvancedSettings7.ClearTextPassword = connectionInfo.ADInfo.password_PlatformManager;
                    rdpClient71.AdvancedSettings7.RDPPort = connectionInfo.PlatformManagerPort;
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
                    rdpClient71.AdvancedSettings7.EnableWindowsKey = val;
                    rdpClient71.SecuredSettings2.KeyboardHookMode = val;
                    rdpClient71.MsRdpClientShell.SetRdpProperty("connection type", 6);

                    rdpClient71.AdvancedSettings7.CachePersistenceActive = val;
                    rdpClient71.AdvancedSettings7.EnableAutoReconnect = false;
                    rdpClient71.AdvancedSettings7.keepAliveInterval = 100;

                    rdpClient71.AdvancedSettings7.RedirectClipboard = connectionInfo.PlatformManagerVmSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient71.AdvancedSettings7.RedirectDrives = connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient71.AdvancedSettings7.RedirectPrinters = connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                    rdpClient71.AdvancedSettings7.RedirectDevices = true;
                    rdpClient71.AdvancedSettings7.RedirectPOSDevices = true;
                    rdpClient71.AdvancedSettings7.RedirectPorts = true;
                    rdpClient71.AdvancedSettings7.RedirectSmartCards = true;
                    rdpClient71.AdvancedSettings7.AudioRedirectionMode = 0;
                    rdpClient71.AdvancedSettings7.BitmapPersistence = 1;
                    rdpClient71.AdvancedSettings7.BitmapPeristence = 1;
                    rdpClient71.FullScreen = true;
                    rdpClient71.AdvancedSettings7.DisplayConnectionBar = false;

                    rdpClient71.Connect();
                    break;
            }
        }

        /// <summary>
        /// Tears down and rebuilds the session. It sends PM_FIN while the channel is still up,
        /// detaches and drops the control, recreates it with Init, and opens a new secure channel
        /// whose connect callback runs MSTSCStart again.
        /// </summary>
        public void RDPReConnection()
        {
            try
            {
                // Set before anything is torn down, so disconnect events raised by the old control
                // are ignored; MSTSCStart clears it for the new session.
                closeState = true;
                sendVirtualChannelData = new VirtualChannelData();
                // PM_FIN goes out first, while the control is still connected and can still carry
                // it.
                SendData(MSG_TYPE.PM_FIN, SerializeVCData());

                // Handlers are detached before ServerConnection closes this channel, so closing it
                // cannot run the one-shot teardown and close the form.
                platformManagerSecureChannel.OnConnected -= PlatformManagerSecureChannel_OnConnected;
                platformManagerSecureChannel.OnDisconnected -= PlatformManagerSecureChannel_OnDisconnected;

                RDPDisConnection();
                // RDPDisConnection left the control field null, so Init must create a fresh
                // control before the new connection starts.
                Init();

                ServerConnection();
            }
            catch (Exception ex)
            {
                // Failures are rethrown as a plain Exception whose message is the original
                // exception's full text, including its stack trace.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Ends the session from this side: it sends PM_FIN, disconnects the control and closes and
        /// clears the secure channel. PlatformManagerSecureChannel_OnDisconnected calls it as part
        /// of the one-shot teardown.
        /// </summary>
        public void MSTSCStop()
        {
            try
            {
                connectionInfo.quamevelLog.logger.Info("PlatformManagerMSTSCStop");
                connectionInfo.LogSystemSend("PlatformManagerMSTSCStop");

                // Set first so OnDisconnected events raised while the control disconnects are
                // ignored by RdpClient_OnDisconnected.
                closeState = true;
                sendVirtualChannelData = new VirtualChannelData();
                SendData(MSG_TYPE.PM_FIN, SerializeVCData());

                if (platformManagerSecureChannel != null)
                {
                    // Detaching before CloseChannel keeps the close from calling back into
                    // PlatformManagerSecureChannel_OnDisconnected.
                    platformManagerSecureChannel.OnConnected -= PlatformManagerSecureChannel_OnConnected;
                    platformManagerSecureChannel.OnDisconnected -= PlatformManagerSecureChannel_OnDisconnected;
                    platformManagerSecureChannel.IsClose = false;

                    // The RDP control is fully disconnected before the secure channel is closed
                    // and the field cleared.
                    RDPDisConnection();

                    platformManagerSecureChannel.CloseChannel(0);
                    platformManagerSecureChannel = null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Disconnect completes in the background, so each branch pumps messages every 100 ms with
        /// DoEvents until Connected reads 0. It then clears the field so Init can create a new
        /// control; only the V10 branch also disposes it. Events raised during the pump reach
        /// handlers re-entrantly, and callers set closeState first so those handlers do nothing.
        /// Errors are logged and not thrown.
        /// </summary>
        private void RDPDisConnection()
        {
            try
            {
                connectionInfo.quamevelLog.logger.Info("PlatformManager RDPDisConnection 호출");
                connectionInfo.LogSystemSend("PlatformManager RDPDisConnection 호출");
                switch (mstscVer)
                {
                    case RDP_PROTOCOL.RDP_V71:
                        if (rdpClient71 != null)
                        {
                            rdpClient71?.Disconnect();
                            // Polls at 100 ms intervals; DoEvents lets the control process the
                            // messages it needs to finish disconnecting on this thread.
                            do
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            while (rdpClient71?.Connected != 0);
                            rdpClient71 = null;
                        }
                        break;
                    case RDP_PROTOCOL.RDP_V80:
                        if (rdpClient80 != null)
                        {
                            rdpClient80?.Disconnect();
                            do
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            while (rdpClient80?.Connected != 0);
                            rdpClient80 = null;
                        }
                        break;
                    case RDP_PROTOCOL.RDP_V81:
                        if (rdpClient81 != null)
                        {
                            rdpClient81?.Disconnect();
                            do
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            while (rdpClient81?.Connected != 0);
                            rdpClient81 = null;
                        }
                        break;
                    case RDP_PROTOCOL.RDP_V10:
                        if (rdpClient10 != null)
                        {
                            rdpClient10.Disconnect();

                            do
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            while (rdpClient10.Connected != 0);
                            // Only this branch disposes the control before dropping the reference;
                            // ShowDialog's finally disposes whatever field remains.
                            rdpClient10.Dispose();
                            rdpClient10 = null;
                        }
                        break;
                    default:
                        if (rdpClient71 != null)
                        {
                            rdpClient71?.Disconnect();
                            do
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            while (rdpClient71?.Connected != 0);
                            rdpClient71 = null;
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Sends the dropped file paths to the server as one DRAG_N_DROP message, joined with '|'.
        /// For example, C:\a.txt and D:\b.png become "C:\a.txt|D:\b.png".
        /// </summary>
        private void Form_PlatformManager_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The result is null when the drop carries no file list; the resulting exception
                // is logged and nothing is sent.
                var fileList = e.Data.GetData(DataFormats.FileDrop, false) as string[];
                var dropPath = string.Empty;

                // A single dropped entry equal to the fixed marker name, compared
                // case-insensitively, is replaced by the contents of the file of that name if it
                // exists, one path per line. Otherwise the marker itself is sent as the path.
                if (fileList.Length == 1 && fileList[0].Equals("DragNDrop_Melralia.MelraliaTransInfo", StringComparison.CurrentCultureIgnoreCase))
                {
                    connectionInfo.quamevelLog.logger.Info("스토리지 탐색기에서 DragDrop 이벤트가 발생했습니다.");
                    connectionInfo.LogSystemSend("스토리지 탐색기에서 DragDrop 이벤트가 발생했습니다.");

                    var listFilePath = fileList[0];
                    if (File.Exists(listFilePath))
                    {
                        fileList = File.ReadAllLines(listFilePath);
                    }
                }

                // Each path is followed by '|', and the last one is cut off afterwards. An empty
                // list makes that Substring call throw, so the error is logged and nothing is
                // sent.
                foreach (string item in fileList)
                {
                    dropPath += item + "|";
                }

                //drop Path
                dropPath = dropPath.Substring(0, dropPath.Length - 1);

                connectionInfo.quamevelLog.logger.Info($"DragDrop 파일 : {dropPath}");
                connectionInfo.LogSystemSend($"DragDrop 파일 : {dropPath}");

                // Handle is filled from the static ownerHandle, which this code starts as an empty
                // string.
                sendVirtualChannelData = new VirtualChannelData();
                sendVirtualChannelData.dropPath = dropPath;
                sendVirtualChannelData.Handle = ownerHandle;
                SendData(MSG_TYPE.DRAG_N_DROP, SerializeVCData());
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Gives a local window that shows a remote application the drop target for its server-side
        /// window. Only captions containing the "(원격)" marker qualify, and the announcement from
        /// SM_DRAG_N_DROP must name the same caption, or use the caption "SendMsgWnd". Any
        /// ArgumentException, including a duplicate handle, is skipped silently; other errors are
        /// logged.
        /// </summary>
        private void Shell_WindowActivated(nint Handle)
        {
            try
            {
                string caption = string.Empty;

                // A 256-character buffer reads at most 255 caption characters; a 0 result means no
                // caption, and the window is then left alone.
                StringBuilder sbText = new StringBuilder(256);
                GetWindowLong(Handle, (int)WindowLong.GWL_EXSTYLE);

                if (GetWindowText(Handle, sbText, 256) > 0)
                {
                    caption = sbText.ToString();

                    RemoteHandleInfo remoteHandle = null;

                    if (caption.Contains("(원격)"))
                    {
                        // Waits for an announcement for up to 10 polls 100 ms apart, about one
                        // second, blocking the calling thread. If none arrives, remoteHandle stays
                        // null and nothing is registered.
                        int retryCount = 0;
                        do
                        {
                            if (remoteHandleQueue.Count > 0)
                            {
                                // The queue is drained so only the newest announcement is used;
                                // older ones are discarded.
                                while (remoteHandleQueue.Count != 0)
                                {
                                    remoteHandle = remoteHandleQueue.Dequeue();
                                }
                                break;
                            }
                            Thread.Sleep(100);
                            retryCount++;
                        }
                        while (retryCount < 10);

                        // For example, an announced caption "Report" matches a local window titled
                        // "Report(원격)", compared case-insensitively in the current culture.
                        if (remoteHandle != null && (caption.Equals($"{remoteHandle.caption}(원격)", StringComparison.CurrentCultureIgnoreCase)
                            || remoteHandle.caption.Equals("SendMsgWnd", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            // The handle is recorded before registering. A handle already present
                            // makes Add throw ArgumentException, which the empty catch turns into
                            // a skip, so each window is set up once.
                            captionByHandle.Add(Handle, caption);

                            // Any existing drop target is revoked first, because RegisterDragDrop
                            // fails on a window that already has one.
                            RevokeDragDrop(Handle);

                            // Drops on the registered window go to the target built on the next
                            // line, which receives this form and the remote window handle.
                            AllowDrop = false;
                            // The announced handle is parsed as a decimal int, so "132456" becomes
                            // handle 132456; a non-numeric value throws FormatException, which is
                            // logged.
                            DragDropTarget target = new DragDropTarget(this, new IntPtr(int.Parse(remoteHandle.handle)));

                            // RegisterDragDrop requires an OLE single-threaded apartment;
                            // OleRequired initializes OLE on this thread and reports its apartment
                            // state.
                            if (Application.OleRequired() == ApartmentState.STA)
                            {
                                RegisterDragDrop(Handle, target);
                            }
                        }
                    }
                    else
                    {
                        // A foreground window without the marker discards the oldest queued
                        // announcement; on an empty queue, Dequeue throws and the general catch
                        // logs it.
                        remoteHandleQueue.Dequeue();
                    }
                }
            }
            catch (ArgumentException)
            {
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Lists the drive letters of partitions on physical disks whose media type contains
        /// "external" or whose interface type contains "usb", compared case-insensitively. The
        /// lookup walks WMI from each disk drive to its partitions and then to their logical disks.
        /// For example, a USB stick with one partition mounted as E: yields ["E:"]; an empty list
        /// means no such drive.
        /// </summary>
        private List<string> GetExternalDisk()
        {
            List<string> externalDisks = new List<string>();

            foreach (ManagementObject drive in new ManagementObjectSearcher("select DeviceID, MediaType,InterfaceType from Win32_DiskDrive").Get())
            {
                // Associators queries follow the disk-to-partition link for the current physical
                // disk only.
                foreach (ManagementObject partition in new ManagementObjectSearcher($"associators of {{Win32_DiskDrive.DeviceID='{drive["DeviceID"]}'}} where AssocClass = Win32_DiskDriveToDiskPartition")
                          .Get())
                {
                    if (partition != null)
                    {
                        foreach (ManagementObject disk in new ManagementObjectSearcher($"associators of {{Win32_DiskPartition.DeviceID='{partition["DeviceID"]}'}} where AssocClass= Win32_LogicalDiskToPartition").Get())
                        {
                            if (disk != null)
                            {
                                // Only the first logical disk returned for the name is used for
                                // its DeviceID.
                                var logicalDisk = new ManagementObjectSearcher($"select DeviceID from Win32_LogicalDisk where Name='{disk["Name"]}'").Get().GetEnumerator();
                                logicalDisk.MoveNext();
                                var queryObj = (ManagementObject)logicalDisk.Current;
                                if (drive["MediaType"].ToString().ToLowerInvariant().Contains("external")
                                    || drive["InterfaceType"].ToString().ToLowerInvariant().Contains("usb"))
                                {
                                    externalDisks.Add(queryObj["DeviceID"].ToString());
                                }
                            }
                        }
                    }
                }
            }
            return externalDisks;
        }

        /// <summary>
        /// Forwards the raw device-change parameters to the active control's
        /// NotifyRedirectDeviceChange so dynamic drive redirection sees the volume change, then
        /// re-evaluates the USB state with SendExternalDevice. WndProc routes both volume arrivals
        /// and removals here.
        /// </summary>
        private void OnDeviceChange(ref Message m)
        {
            try
            {
                // WParam and LParam are narrowed to 32 bits before being passed to the control.
                switch (mstscVer)
                {
                    case RDP_PROTOCOL.RDP_V71:
                        ((IMsRdpClientNonScriptable5)this.rdpClient71?.GetOcx()).NotifyRedirectDeviceChange((uint)(int)m.WParam, (int)m.LParam);
                        break;
                    case RDP_PROTOCOL.RDP_V80:
                        ((IMsRdpClientNonScriptable5)this.rdpClient80?.GetOcx()).NotifyRedirectDeviceChange((uint)(int)m.WParam, (int)m.LParam);
                        break;
                    case RDP_PROTOCOL.RDP_V81:
                        ((IMsRdpClientNonScriptable5)this.rdpClient81?.GetOcx()).NotifyRedirectDeviceChange((uint)(int)m.WParam, (int)m.LParam);
                        break;
                    case RDP_PROTOCOL.RDP_V10:
                        ((IMsRdpClientNonScriptable5)this.rdpClient10?.GetOcx()).NotifyRedirectDeviceChange((uint)(int)m.WParam, (int)m.LParam);
                        break;
                    default:
                        ((IMsRdpClientNonScriptable5)this.rdpClient71?.GetOcx()).NotifyRedirectDeviceChange((uint)(int)m.WParam, (int)m.LParam);
                        break;
                }
                connectionInfo.quamevelLog.logger.Info("외부 저장장치 연결이 감지되었습니다.");
                connectionInfo.LogSystemSend("외부 저장장치 연결이 감지되었습니다.");
                SendExternalDevice();
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Maps an RDP drop to a reason code and sends it through the one-shot teardown. Nothing
        /// happens while closeState is true, which also keeps the IsClose read away from the null
        /// channel that MSTSCStop leaves behind.
        /// </summary>
        private void RdpClient_OnDisconnected(object sender, AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEvent e)
        {
            if (!closeState)
            {
                if (!platformManagerSecureChannel.IsClose)
                {
                    try
                    {
                        // Marks the launch reply as received, so a pending 15-second timeout
                        // cannot raise a second DisconnectionEvent.
                        VC_ReceiveTimerStop();
                        ExtendedDisconnectReasonCode extendedDiscReasonCode;
                        // The extended reason is read from whichever control field mstscVer
                        // selects.
                        switch (mstscVer)
                        {
                            case RDP_PROTOCOL.RDP_V71:
                                extendedDiscReasonCode = rdpClient71.ExtendedDisconnectReason;
                                break;
                            case RDP_PROTOCOL.RDP_V80:
                                extendedDiscReasonCode = rdpClient80.ExtendedDisconnectReason;
                                break;
                            case RDP_PROTOCOL.RDP_V81:
                                extendedDiscReasonCode = rdpClient81.ExtendedDisconnectReason;
                                break;
                            case RDP_PROTOCOL.RDP_V10:
                                extendedDiscReasonCode = rdpClient10.ExtendedDisconnectReason;
                                break;
                            default:
                                extendedDiscReasonCode = rdpClient71.ExtendedDisconnectReason;
                                break;
                        }

                        connectionInfo.quamevelLog.logger.Info($"RDP Disconnection Reason : {extendedDiscReasonCode.ToString()}");
                        connectionInfo.LogSystemSend($"RDP Disconnection Reason : {extendedDiscReasonCode.ToString()}");
                        // Being replaced by another connection maps to SC_CERT_DUPLICATION_ERROR;
                        // the teardown runs before the log lines below.
                        if (extendedDiscReasonCode == ExtendedDisconnectReasonCode.exDiscReasonReplacedByOtherConnection)
                        {
                            PlatformManagerSecureChannel_OnDisconnected(sender, (int)CHANNEL_ERROR.SC_CERT_DUPLICATION_ERROR);
                            connectionInfo.quamevelLog.logger.Info("다른 PC에서 접속해서 접속이 끊어졌습니다.");
                            connectionInfo.LogSystemSend("다른 PC에서 접속해서 접속이 끊어졌습니다.");
                        }
                        else if (extendedDiscReasonCode == ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedDisconnect
                            || extendedDiscReasonCode == ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedLogoff
                            || extendedDiscReasonCode == ExtendedDisconnectReasonCode.exDiscReasonServerIdleTimeout)
                        {
                            // API-initiated disconnect or logoff and a server idle timeout all map
                            // to RDP_SERVER_STOP.
                            PlatformManagerSecureChannel_OnDisconnected(sender, (int)CHANNEL_ERROR.RDP_SERVER_STOP);
                            connectionInfo.quamevelLog.logger.Info("서버쪽 요청으로 접속이 끊어졌습니다.");
                            connectionInfo.LogSystemSend("서버쪽 요청으로 접속이 끊어졌습니다.");
                        }
                        else
                        {
                            // Every other extended reason maps to RDP_SERVER_LOSS.
                            PlatformManagerSecureChannel_OnDisconnected(sender, (int)CHANNEL_ERROR.RDP_SERVER_LOSS);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionInfo.quamevelLog.logger.Error(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Once the session is up, asks the server to start its fixed executable in RemoteApp mode.
        /// The executable path and working directory are on the server side, and the call passes
        /// empty arguments.
        /// </summary>
        private void RdpClient_OnConnected(object sender, EventArgs e)
        {
            connectionInfo.quamevelLog.logger.Info("Remote Desktop 연결을 완료했습니다.");
            connectionInfo.LogSystemSend("Remote Desktop 연결을 완료했습니다.");
            try
            {
                switch (mstscVer)
                {
                    case RDP_PROTOCOL.RDP_V71:
                        rdpClient71?.RemoteProgram.ServerStartProgram("C:\\RemoteAppServer\\SyviDorVirtualChannel.exe", "", "C:\\RemoteAppServer", false, "", false);
                        break;
                    case RDP_PROTOCOL.RDP_V80:
                        rdpClient80?.RemoteProgram.ServerStartProgram("C:\\RemoteAppServer\\SyviDorVirtualChannel.exe", "", "C:\\RemoteAppServer", false, "", false);
                        break;
                    case RDP_PROTOCOL.RDP_V81:
                        rdpClient81?.RemoteProgram.ServerStartProgram("C:\\RemoteAppServer\\SyviDorVirtualChannel.exe", "", "C:\\RemoteAppServer", false, "", false);
                        break;
                    case RDP_PROTOCOL.RDP_V10:
                        rdpClient10?.RemoteProgram.ServerStartProgram("C:\\RemoteAppServer\\SyviDorVirtualChannel.exe", "", "C:\\RemoteAppServer", false, "", false);
                        break;
                    default:
                        rdpClient71?.RemoteProgram.ServerStartProgram("C:\\RemoteAppServer\\SyviDorVirtualChannel.exe", "", "C:\\RemoteAppServer", false, "", false);
                        break;
                }
                connectionInfo.quamevelLog.logger.Info("RemoteApp 실행 요청하였습니다.");
                connectionInfo.LogSystemSend("RemoteApp 실행 요청하였습니다.");
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// A completed login resets connectionInfo's disconnection counter and closes the announcer
        /// form.
        /// </summary>
        private void RdpClient_OnLoginComplete(object sender, EventArgs e)
        {
            connectionInfo.quamevelLog.logger.Info("플랫폼관리자 Remote Desktop 로그인 완료했습니다.");
            connectionInfo.LogSystemSend("플랫폼관리자 Remote Desktop 로그인 완료했습니다.");
            connectionInfo.DisconnectionCount = 0;
            ExecuteForm.CloseAnnouncerForm();
        }

        /// <summary>
        /// Every message on the virtual channel goes straight to ServerMessageHandling as JSON
        /// text.
        /// </summary>
        private void RdpClient_OnChannelReceivedData(object sender, AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEvent e)
        {
            ServerMessageHandling(e.data);
        }

        /// <summary>
        /// Does not touch the timer: it only sets IsVCReceive. The timer still fires, but
        /// VcReceiveTimer_Elapsed then sees the flag and reports nothing.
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
        /// Consumes the calling thread's sendVirtualChannelData: it stamps the OS type, serializes
        /// to JSON and clears the slot. Every call therefore needs a fresh assignment on the same
        /// thread first.
        /// </summary>
        private string SerializeVCData()
        {
            sendVirtualChannelData.osType = ResourcesUtil.GetOSInfo();
            string vcData = JsonUtil.SerializeJSon(sendVirtualChannelData);
            // Clearing the slot keeps a later message from carrying fields left over from this
            // one.
            sendVirtualChannelData = null;
            return vcData;
        }

        /// <summary>
        /// Frames one message and writes it to the "DZ" channel. The body is URL-encoded and its
        /// byte length goes into the header. For example, {"a":1} encodes to %7b%22a%22%3a1%7d, 17
        /// characters, so bodySize is 17.
        /// </summary>
        public void SendData(MSG_TYPE msg_type, string vcData)
        {
            // Code page 28591 is ISO-8859-1, one byte per character, so for URL-encoded ASCII text
            // the byte count equals the character count.
            Encoding encoding = Encoding.GetEncoding(28591);
            HEADER header = new HEADER();
            header.msgType = (int)msg_type;
            header.bodySize = encoding.GetByteCount(HttpUtility.UrlEncode(vcData));

            // The lock keeps messages sent at the same time from the UI thread and waiter threads
            // from interleaving on the channel.
            lock (vcObject)
            {
                // A '&' is appended after each framed message; UrlEncode turns any '&' in the body
                // into %26, so the appended one can only mark the end.
                SendOnVirtualChannel($"{VirtualChannelMsgHandler.DataConvert(header, HttpUtility.UrlEncode(vcData))}&");
            }

            // Only CM_REQ_APP_DOWN arms the 15-second wait for a reply from the server.
            if (msg_type == MSG_TYPE.CM_REQ_APP_DOWN)
            {
                VC_ReceiveTimerStart();
            }
        }

        /// <summary>
        /// Writes to the "DZ" channel that MSTSCStart created before connecting; a missing control
        /// is skipped, and send errors are logged, not thrown.
        /// </summary>
        private void SendOnVirtualChannel(string vcData)
        {
            try
            {
                switch (mstscVer)
                {
                    case RDP_PROTOCOL.RDP_V71:
                        rdpClient71?.SendOnVirtualChannel("DZ", vcData);
                        break;
                    case RDP_PROTOCOL.RDP_V80:
                        rdpClient80?.SendOnVirtualChannel("DZ", vcData);
                        break;
                    case RDP_PROTOCOL.RDP_V81:
                        rdpClient81?.SendOnVirtualChannel("DZ", vcData);
                        break;
                    case RDP_PROTOCOL.RDP_V10:
                        rdpClient10?.SendOnVirtualChannel("DZ", vcData);
                        break;
                    default:
                        rdpClient71?.SendOnVirtualChannel("DZ", vcData);
                        break;
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Arms a single 15-second wait for the server to acknowledge an application launch. Any
        /// handler calling VC_ReceiveTimerStop before then marks it answered.
        /// </summary>
        private void VC_ReceiveTimerStart()
        {
            connectionInfo.quamevelLog.logger.Info("앱 실행명령 전송 대기 시작합니다.");
            connectionInfo.LogSystemSend("앱 실행명령 전송 대기 시작합니다.");
            // Starting again replaces any pending wait, so only the latest launch request is
            // timed.
            if (vcReceiveTimer != null)
            {
                vcReceiveTimer.Stop();
                vcReceiveTimer = null;
            }

            // Cleared just before the timer starts, so only replies that come after this request
            // count.
            connectionInfo.IsVCReceive = false;
            // The timer repeats by default, but the Elapsed handler stops and clears it on the
            // first tick, so it fires once.
            vcReceiveTimer = new System.Timers.Timer
            {
                Interval = VC_SEND_RETURN_VALUE_TIME,
                SynchronizingObject = this //Elapsed 이벤트를 동일 스레드에서 처리하기 위해
            };
            vcReceiveTimer.Elapsed += new ElapsedEventHandler(VcReceiveTimer_Elapsed);
            vcReceiveTimer.Start();
        }

        /// <summary>
        /// When the wait ends, it stops and clears the timer under vcTimerObj. If no reply arrived,
        /// it raises DisconnectionEvent with RETURN_RUNAPPLICATION_TIMEOUT but leaves the form
        /// open. For example, a CM_REQ_APP_DOWN send followed by 15000 ms with no SM_END, error or
        /// FIN produces that event.
        /// </summary>
        private void VcReceiveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The lock keeps a concurrent restart from being nulled halfway through the stop.
                lock (vcTimerObj)
                {
                    if (vcReceiveTimer != null)
                    {
                        vcReceiveTimer.Stop();
                        vcReceiveTimer = null;
                    }
                }

                if (!connectionInfo.IsVCReceive)
                {
                    connectionInfo.quamevelLog.logger.Error("앱 실행명령 전송에 실패하였습니다.");
                    DisconnectionEvent?.Invoke((int)CHANNEL_ERROR.RETURN_RUNAPPLICATION_TIMEOUT);
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Answers INIT with the client's folders, protocol version, network identity, session
        /// values, account fields, policy settings and app ID from connectionInfo, sent as
        /// CM_M_FIN.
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
            sendVirtualChannelData.sNum = connectionInfo.SequenceNum;
            sendVirtualChannelData.tID = connectionInfo.TokenID;
            sendVirtualChannelData.userID = connectionInfo.UserID;
            sendVirtualChannelData.adID = connectionInfo.ADInfo.id_PlatformManager;
            sendVirtualChannelData.adPW = connectionInfo.ADInfo.password_PlatformManager;
            sendVirtualChannelData.printerUse = connectionInfo.PlatformManagerVmSecurityInfo.PrintSetUp;
            sendVirtualChannelData.driveUse = connectionInfo.PlatformManagerVmSecurityInfo.StorageSetUp;
            sendVirtualChannelData.osType = ResourcesUtil.GetOSInfo();
            sendVirtualChannelData.globalType = GlobalSettingUtil.GetGlobalType(connectionInfo.ServerDomain);
            sendVirtualChannelData.companyNo = connectionInfo.CompanyNo;
            sendVirtualChannelData.employeeNo = connectionInfo.EmployeeNo;
            sendVirtualChannelData.hashKey = connectionInfo.HashKey;
            sendVirtualChannelData.appID = connectionInfo.AppID_PlatformManager;
            SendData(MSG_TYPE.CM_M_FIN, SerializeVCData());
        }

        /// <summary>
        /// Sends one printer description string as CM_PRINTER.
        /// </summary>
        public void SendPrinterInfo(string printerInfo)
        {
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.printInfo = printerInfo;
            SendData(MSG_TYPE.CM_PRINTER, SerializeVCData());
        }

        /// <summary>
        /// Sends one path as CM_RES_NPKILOCATION.
        /// </summary>
        private void SendNPKIPath(string path)
        {
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.npki = path;
            SendData(MSG_TYPE.CM_RES_NPKILOCATION, SerializeVCData());
        }

        //외부디스크 재확인 메소드
        private void SendExternalDevice()
        {
            // Keeps the server's view of the redirected USB drive in step with driveInfo. With
            // nothing reported, it announces the first external drive found. With a drive
            // reported, it sends CM_USBREMOVE once that letter disappears. While the reported
            // drive is still present, nothing is sent.
            try
            {
                var recheckExternalDrive = false;
                var externalDrives = GetExternalDisk();

                // Empty driveInfo means no drive has been reported yet, so only an announcement
                // can follow.
                if (string.IsNullOrEmpty(driveInfo))
                {
                    if (externalDrives.Count > 0)
                    {
                        // Only the first external drive is reported; its colon is removed to form
                        // the redirected share name.
                        var useUsbRedirect = externalDrives[0].Replace(":", "");
                        // For example, "E:" becomes \\tsclient\E, the name under which a
                        // redirected client drive appears in the session.
                        var useUsbFileName = $"\\\\tsclient\\{useUsbRedirect}";

                        connectionInfo.quamevelLog.logger.Info($"USB Redirection Drive : {useUsbFileName}");
                        connectionInfo.LogSystemSend($"USB Redirection Drive : {useUsbFileName}");

                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.usb = useUsbFileName;
                        SendData(MSG_TYPE.CM_RES_USB, SerializeVCData());

                        // The full letter with colon is stored, which is the form compared on
                        // later checks.
                        driveInfo = externalDrives[0];
                        recheckExternalDrive = true;
                    }
                    else
                    {
                        recheckExternalDrive = false;
                    }
                }
                else
                {
                    recheckExternalDrive = false;
                    // A case-insensitive match against any current external drive keeps the
                    // reported drive.
                    if (externalDrives.Count > 0)
                    {
                        foreach (var item in externalDrives)
                        {
                            if (driveInfo.Equals(item, StringComparison.CurrentCultureIgnoreCase))
                            {
                                recheckExternalDrive = true;
                            }
                        }

                    }

                    // Once the reported drive is gone, driveInfo is reset so the next device
                    // change can announce a new drive.
                    if (!recheckExternalDrive)
                    {
                        driveInfo = string.Empty;
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.usb = "none";
                        SendData(MSG_TYPE.CM_USBREMOVE, SerializeVCData());
                    }
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Dispatches one JSON message from the server by its msgType name. Any failure, such as
        /// bad JSON or an unknown type, marks the launch reply as received, closes the announcer
        /// form and is logged. Types with no case here are ignored.
        /// </summary>
        private void ServerMessageHandling(string serverMsg)
        {
            try
            {
                VirtualChannelData receiveVirtualChannelData = JsonUtil.DeserializeJson<VirtualChannelData>(serverMsg);
                // Enum.Parse matches the member name case-sensitively, so "SM_END" maps to
                // MSG_TYPE.SM_END and an unknown name throws into the catch below.
                MSG_TYPE msg_type = (MSG_TYPE)Enum.Parse(typeof(MSG_TYPE), receiveVirtualChannelData.msgType);//string to enum

                switch (msg_type)
                {
                    // The server's first message: it gets the init data first, then the current
                    // USB state, before the channel is flagged as connected.
                    case MSG_TYPE.INIT:
                        //초기화 
                        SendVirtualChannelInit();
                        SendExternalDevice();
                        connectionInfo.IsPlatformManagerVirtualChannelConnection = true;
                        //close AnnouncerForm
                        ExecuteForm.CloseAnnouncerForm();
                        break;
                    // Stores the server-assigned sequence number, which the next
                    // SendVirtualChannelInit sends back as sNum.
                    case MSG_TYPE.SM_SETSEQNUM:
                        connectionInfo.SequenceNum = receiveVirtualChannelData.sNum;
                        break;
                    // Normal completion: the reply wait ends quietly and the platform manager is
                    // flagged as running.
                    case MSG_TYPE.SM_END:
                        //정상종료
                        VC_ReceiveTimerStop();
                        //close AnnouncerForm
                        ExecuteForm.CloseAnnouncerForm();
                        connectionInfo.IsPlatformManagerRun = true;
                        connectionInfo.quamevelLog.logger.Info("플랫폼 관리자 실행을 완료했습니다.");
                        connectionInfo.LogSystemSend("플랫폼 관리자 실행을 완료했습니다.");
                        break;
                    // A failed server-side check ends the reply wait and shows the unauthorized
                    // notice.
                    case MSG_TYPE.SM_ERR_HASH:
                        //서버쪽 인증실패
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_InfoForm(Resources.Program_Unauthorized);
                        break;
                    // FIN goes through the one-shot teardown with code -10.
                    case MSG_TYPE.FIN:
                        VC_ReceiveTimerStop();
                        //MSTSC가 서버 혹은 Client에 의해 종료된경우
                        PlatformManagerSecureChannel_OnDisconnected(this, -10);
                        break;
                    // A failed application download ends the reply wait and shows warning E037.
                    case MSG_TYPE.SM_ERR_REQAPPDOWN:
                        //CM_REQAPPDOWN 실패
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_WarningForm("E037", Resources.Program_Not_Setup);
                        break;
                    case MSG_TYPE.OEM_AUNTHENTICATION_URL:
                        //OEM인증페이지
                        var authenticationURL = receiveVirtualChannelData.msgURL.Replace("&amp;", "&");
                        // Only absolute http or https URLs are opened, after the HTML-escaped
                        // ampersand is undone, so "a=1&amp;b=2" becomes "a=1&b=2".
                        if (Uri.TryCreate(authenticationURL, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                        {
                            ProcessUtil.ProcessStart(authenticationURL, true);
                        }
                        break;
                    case MSG_TYPE.SERVER_FILE_EXCUTE:
                        // VM이 실행시킬 수 있는 것은 이 폼이 인쇄에 쓰는 로컬 프로그램(인쇄 도우미, DRF 뷰어)뿐이며, 셸을 거치지 않고 인자와 함께 실행함
                        string[] printPrograms = { $"{ResourcesUtil.GetSystemDriveLabel()}:\\MelraliaBizon\\DUZONiPLUS\\Virtualprinter\\PDFPrinter.exe", $"{ResourcesUtil.GetSystemDriveLabel()}:\\DRDesigner\\VirturePrint\\ViewerStarter.exe" };
                        // The match is on the whole path, ordinal and case-insensitive, with the
                        // drive letter from GetSystemDriveLabel; any other path is logged but not
                        // run.
                        if (printPrograms.Contains(receiveVirtualChannelData.msgPath, StringComparer.OrdinalIgnoreCase))
                        {
                            // Arguments are msgParameter directly followed by msgPrintFile, with
                            // no separator added between them.
                            ProcessUtil.ProcessStart(receiveVirtualChannelData.msgPath, receiveVirtualChannelData.msgParameter + receiveVirtualChannelData.msgPrintFile, false);
                        }

                        connectionInfo.quamevelLog.logger.Info($"sendFileExcutePath : {receiveVirtualChannelData.msgPath}" +
                            $" / param : {receiveVirtualChannelData.msgParameter}");
                        connectionInfo.LogSystemSend($"sendFileExcutePath : {receiveVirtualChannelData.msgPath}" +
                            $" / param : {receiveVirtualChannelData.msgParameter}");
                        break;
                    // Prints the server-named file on a new STA thread, so this message handler
                    // returns at once.
                    case MSG_TYPE.SERVER_FILE_PRINT_CMD:
                        try
                        {
                            connectionInfo.quamevelLog.logger.Info($"tsclient를 사용한 Print 시작 : {receiveVirtualChannelData.msgParameter}");
                            connectionInfo.LogSystemSend($"tsclient를 사용한 Print 시작 : {receiveVirtualChannelData.msgParameter}");
                            VirtualPrinter virtualPrinter = new VirtualPrinter();
                            virtualPrinter.filepath = receiveVirtualChannelData.msgParameter;
                            Thread tsclientPrint = new Thread(new ThreadStart(virtualPrinter.PrintStart));
                            tsclientPrint.SetApartmentState(ApartmentState.STA);
                            // A foreground thread keeps the process alive until printing finishes.
                            tsclientPrint.IsBackground = false;
                            tsclientPrint.Start();
                        }
                        catch (Exception ex)
                        {
                            connectionInfo.quamevelLog.logger.Error(ex);
                        }
                        break;
                    case MSG_TYPE.SERVER_REPORT_PRINT_INFO:
                        FileChannelInfo fileChannel_Info;
                        connectionInfo.quamevelLog.logger.Info($"FileChannel을 사용한 Print 시작");
                        connectionInfo.LogSystemSend($"FileChannel을 사용한 Print 시작");
                        // Describes a single server-to-client copy into print_temp on the system
                        // drive. The file is flagged for removal, and its length is 0 because it
                        // is not known in advance.
                        fileChannel_Info = new FileChannelInfo();
                        fileChannel_Info.Type = FileChannelType.ServerToClientPrint.ToString();
                        fileChannel_Info.File = receiveVirtualChannelData.msgParameter;
                        fileChannel_Info.FileLength = 0;
                        fileChannel_Info.Path = $"{ResourcesUtil.GetSystemDriveLabel()}:\\print_temp\\{Path.GetFileName(receiveVirtualChannelData.msgParameter)}";
                        fileChannel_Info.Remove = true;

                        // A batch of one transfer; its completion wakes the claimReceiptPrint
                        // waiter.
                        countEvent = new CountdownEvent(1);
                        var action = new Action[] { () =>
                            {
                                File_Send(fileChannel_Info, FileChannelType.claimReceiptPrint);
                            }
                        };
                        // The local path is queued before the transfer starts, so the waiter finds
                        // it when the countdown reaches zero.
                        fileInfoQueue.Enqueue(fileChannel_Info.Path);

                        SyviDorParallel.Invoke(action);
                        break;
                    // Shows the info form with an empty message.
                    case MSG_TYPE.SERVER_REPROT_PRINT_NOT_USE_POPUP:
                        ExecuteForm.Run_InfoForm("");
                        break;
                    case MSG_TYPE.SERVER_ERR_REPORT_PRINT_INFO:
                        ExecuteForm.Run_InfoForm(Resources.Print_Unauthorized);
                        break;
                    case MSG_TYPE.CM_REQ_APP_DOWN_FAIL:
                        VC_ReceiveTimerStop();
                        ExecuteForm.Run_WarningForm("", Resources.Application_Run_Error);
                        break;
                    case MSG_TYPE.EXPIRED_SESSION:
                        // Marking the reply received first keeps a pending launch timeout from
                        // raising a second DisconnectionEvent.
                        VC_ReceiveTimerStop();
                        // 창을 먼저 닫는다 (모달 팝업이 떠 있는 동안 Mono는 다른 폼의 Close를 무시한다)
                        PlatformManagerSecureChannel_OnDisconnected(this, (int)CHANNEL_ERROR.SESSION_EXPIRED);
                        ExecuteForm.Run_WarningForm("E034", Resources.Session_Expired);
                        break;
                    case MSG_TYPE.SM_DRAG_N_DROP:
                        var remoteInfo = new RemoteHandleInfo();
                        remoteInfo.handle = receiveVirtualChannelData.Handle;
                        remoteInfo.caption = receiveVirtualChannelData.Caption;

                        // The announcement is queued before the window check, so
                        // Shell_WindowActivated finds it on its first poll.
                        remoteHandleQueue.Enqueue(remoteInfo);

                        // The current foreground window is the one checked against the
                        // announcement.
                        var handle = GetForegroundWindow();
                        Shell_WindowActivated(handle);
                        break;
                    // msgDRdesigner holds the server folder at index 0, the server's update stamp
                    // at index 1 and the file names after that. The local stamp file decides
                    // whether anything is downloaded.
                    case MSG_TYPE.SM_RES_UPDATEDRDESIGNER:
                        var drPath = $"{ResourcesUtil.GetSystemDriveLabel()}:\\DRDesigner\\VirturePrint\\DRD_VP_UPDATE.txt";
                        // Without a local stamp file, the full update below runs.
                        if (new FileInfo(drPath.Replace('\\', '/')).Exists)
                        {
                            StreamReader reader = new StreamReader(drPath);
                            // Both stamps are parsed with the current culture; an unparsable value
                            // throws and the outer catch logs it.
                            DateTime serverUpdateDate = Convert.ToDateTime(receiveVirtualChannelData.msgDRdesigner[1]);
                            DateTime localUpdateDate = Convert.ToDateTime(reader.ReadLine());
                            reader.Dispose();
                            // A server stamp equal to or older than the local one means up to
                            // date; for equal stamps, Compare returns 0.
                            if (DateTime.Compare(serverUpdateDate, localUpdateDate) <= 0)
                            {
                                connectionInfo.quamevelLog.logger.Info($"drDesigner 버전이 서버와 일치합니다. : {localUpdateDate.ToString()}");
                                connectionInfo.LogSystemSend($"drDesigner 버전이 서버와 일치합니다. : {localUpdateDate.ToString()}");
                                sendVirtualChannelData = new VirtualChannelData();
                                sendVirtualChannelData.msgResult = "true";
                                SendData(MSG_TYPE.SM_RES_UPDATEDRDESIGNER, SerializeVCData());
                                // return leaves the handler, skipping the download.
                                return;
                            }
                        }
                        connectionInfo.quamevelLog.logger.Info($"drDesigner 업데이트를 시작합니다.");
                        connectionInfo.LogSystemSend($"drDesigner 업데이트를 시작합니다.");

                        // Replaces the stamp with the stamp file's own name, so it is downloaded
                        // too. For example, [folder, stamp, "x.dll", "y.dat"] becomes
                        // ["DRD_VP_UPDATE.txt", "x.dll", "y.dat"] once the folder is removed
                        // below.
                        receiveVirtualChannelData.msgDRdesigner[1] = "DRD_VP_UPDATE.txt";
                        var fileFullPath = receiveVirtualChannelData.msgDRdesigner[0];
                        // The folder is kept in fileFullPath, and each remaining name is fetched
                        // from folder\name into the local VirturePrint folder.
                        receiveVirtualChannelData.msgDRdesigner.RemoveAt(0);
                        List<FileChannelInfo> drDesignList = new List<FileChannelInfo>();
                        foreach (var item in receiveVirtualChannelData.msgDRdesigner)
                        {
                            var drData = new FileChannelInfo()
                            {
                                Type = FileChannelType.ServerToClientPrint.ToString(),
                                File = $"{fileFullPath}\\{item}",
                                FileLength = 0,
                                Path = $"{ResourcesUtil.GetSystemDriveLabel()}:\\DRDesigner\\VirturePrint\\{Path.GetFileName(item)}",
                                Remove = false
                            };
                            drDesignList.Add(drData);
                        }
                        connectionInfo.quamevelLog.logger.Info($"drDesigner 파일수 : {drDesignList.Count}");
                        connectionInfo.LogSystemSend($"drDesigner 파일수 : {drDesignList.Count}");
                        // One countdown for the whole set. With three files, three waiter threads
                        // are started, and all of them wake when the third transfer signals.
                        countEvent = new CountdownEvent(drDesignList.Count);
                        // Arms the single reply; the first waiter to swap it back to 0 sends
                        // SM_RES_UPDATEDRDESIGNER.
                        drdUpdateReply = 1;
                        // ClientToServer only selects the post-transfer step in
                        // SyviDorPrintFinally; each transfer's own Type stays ServerToClientPrint.
                        Parallel.ForEach(drDesignList, item =>
                        {
                            File_Send(item, FileChannelType.ClientToServer);
                        });
                        break;
                    case MSG_TYPE.CM_BEGIN_UPDATEDRDESIGNER:
                        // One countdown per batch, sized to the list; one fileChannelType applies
                        // to every item in the message.
                        countEvent = new CountdownEvent(receiveVirtualChannelData.fileChannelInfoList.Count);
                        Parallel.ForEach(receiveVirtualChannelData.fileChannelInfoList, fileChannelInfo =>
                        {
                            // DrfPrint and RdfPrint items both have their local path moved under
                            // print_temp on the system drive before the transfer.
                            if (receiveVirtualChannelData.fileChannelType.Equals(FileChannelType.DrfPrint.ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                fileChannelInfo.Path = $"{ResourcesUtil.GetSystemDriveLabel()}:\\print_temp\\{Path.GetFileName(fileChannelInfo.Path)}";

                                File_Send(fileChannelInfo, FileChannelType.DrfPrint);
                                // The local path is queued for a DRF waiter, which opens the
                                // viewer with it.
                                fileInfoQueue.Enqueue(fileChannelInfo.Path);
                            }
                            else if (receiveVirtualChannelData.fileChannelType.Equals(FileChannelType.RdfPrint.ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                fileChannelInfo.Path = $"{ResourcesUtil.GetSystemDriveLabel()}:\\print_temp\\{Path.GetFileName(fileChannelInfo.Path)}";

                                File_Send(fileChannelInfo, FileChannelType.RdfPrint);
                                // The queued RDF argument is msgParameter, then the local path,
                                // then a backslash and a double quote.
                                fileInfoQueue.Enqueue($"{receiveVirtualChannelData.msgParameter}{fileChannelInfo.Path}\\\"");
                            }
                        });
                        break;
                }
            }
            catch (Exception ex)
            {
                // Marking the reply received keeps the launch timeout from also firing after a
                // failed message.
                VC_ReceiveTimerStop();
                ExecuteForm.CloseAnnouncerForm();
                connectionInfo.quamevelLog.logger.Error(ex);
            }
        }

        /// <summary>
        /// Starts one file transfer. The channel's disconnect counts down countEvent, and a
        /// separate foreground thread waits for the whole batch and then runs the step chosen by
        /// fileChannelType. fileChannelType is separate from fileChannel_Info.Type.
        /// </summary>
        private void File_Send(FileChannelInfo fileChannel_Info, FileChannelType fileChannelType)
        {
            var fileChannel = new FileChannel(fileChannel_Info);
            fileChannel.OnDisconnected += FileChannel_OnDisconnected;

            // One waiter thread per file; non-background, so the process stays alive while
            // transfers are pending.
            Thread printFinally = new Thread(new ParameterizedThreadStart(SyviDorPrintFinally));
            printFinally.IsBackground = false;
            printFinally.Start(fileChannelType);

            // The waiter thread is already blocked in Wait before the channel opens.
            fileChannel.OpenChannel();
        }

        /// <summary>
        /// Any channel disconnect, whether the transfer succeeded or not, counts as one finished
        /// transfer. When the count is already zero, the exception from Signal is swallowed.
        /// </summary>
        private void FileChannel_OnDisconnected(object sender, int dis_Code)
        {
            try
            {
                //파일전송완료
                countEvent?.Signal();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Blocks until the batch countdown reaches zero, then performs the follow-up for its file
        /// type. Every waiter of a batch wakes together, so the queue-based cases each take one
        /// queued entry, and one-time replies are guarded.
        /// </summary>
        private void SyviDorPrintFinally(object fileChannelType)
        {
            // countEvent is read when Wait is reached, so the thread waits on whichever batch
            // counter is current at that moment.
            countEvent.Wait();

            switch ((FileChannelType)fileChannelType)
            {
                case FileChannelType.ClientToServer:
                    // 파일마다 대기 스레드가 있으므로 완료 응답은 한 스레드만 보낸다
                    if (Interlocked.Exchange(ref drdUpdateReply, 0) == 0)
                    {
                        break;
                    }
                    connectionInfo.quamevelLog.logger.Info($"drDesigner 업데이트가 완료되었습니다.");
                    connectionInfo.LogSystemSend($"drDesigner 업데이트가 완료되었습니다.");
                    // Reports the finished drDesigner update to the server with msgResult "true".
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    SendData(MSG_TYPE.SM_RES_UPDATEDRDESIGNER, SerializeVCData());
                    break;
                // Each DRF waiter launches the viewer at most once, with one queued path.
                case FileChannelType.DrfPrint:
                    connectionInfo.quamevelLog.logger.Info($"DRF 인쇄를 시작합니다.");
                    connectionInfo.LogSystemSend($"DRF 인쇄를 시작합니다.");
                    try
                    {
                        Thread.Sleep(100);
                        // With three DRF files, three viewers start, one per queued path in queue
                        // order, not necessarily the file this waiter's transfer carried.
                        if (fileInfoQueue.TryDequeue(out string drfFile))
                        {
                            ProcessUtil.ProcessStart($"{ResourcesUtil.GetSystemDriveLabel()}:\\DRDesigner\\VirturePrint\\ViewerStarter.exe", drfFile, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionInfo.quamevelLog.logger.Error(ex);
                    }

                    break;
                // Each RDF waiter launches the PDF printer program once with the argument string
                // built in CM_BEGIN_UPDATEDRDESIGNER.
                case FileChannelType.RdfPrint:
                    connectionInfo.quamevelLog.logger.Info($"RDF 인쇄를 시작합니다.");
                    connectionInfo.LogSystemSend($"RDF 인쇄를 시작합니다.");
                    try
                    {
                        if (fileInfoQueue.TryDequeue(out string rdfFile))
                        {
                            ProcessUtil.ProcessStart($"{ResourcesUtil.GetSystemDriveLabel()}:\\MelraliaBizon\\DUZONiPLUS\\Virtualprinter\\PDFPrinter.exe", rdfFile, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        connectionInfo.quamevelLog.logger.Error(ex);
                    }

                    break;
                // Prints one queued local path on a new STA thread, as SERVER_FILE_PRINT_CMD does.
                case FileChannelType.claimReceiptPrint:
                    VirtualPrinter virtualPrinter = new VirtualPrinter();
                    // TryDequeue writes straight into filepath; an empty queue leaves nothing to
                    // print, and the case ends.
                    if (!fileInfoQueue.TryDequeue(out virtualPrinter.filepath))
                    {
                        break;
                    }
                    Thread tsclientPrint = new Thread(new ThreadStart(virtualPrinter.PrintStart));
                    tsclientPrint.SetApartmentState(ApartmentState.STA);
                    tsclientPrint.IsBackground = false;
                    tsclientPrint.Start();
                    break;
                // Replies SM_RES_UPDATEDRDESIGNER with "true", as the update path does.
                case FileChannelType.ServerToClientPrint:
                    connectionInfo.quamevelLog.logger.Info($"ServerToClient 전송 완료되었습니다.");
                    connectionInfo.LogSystemSend($"ServerToClient 전송 완료되었습니다.");
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    SendData(MSG_TYPE.SM_RES_UPDATEDRDESIGNER, SerializeVCData());
                    break;
                // Replies SM_RES_UPDATEDRDESIGNER with "true", as the update path does.
                case FileChannelType.PrintFileDelete:
                    connectionInfo.quamevelLog.logger.Info($"ClientToServer 전송 완료되었습니다.");
                    connectionInfo.LogSystemSend($"ClientToServer 전송 완료되었습니다.");
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    SendData(MSG_TYPE.SM_RES_UPDATEDRDESIGNER, SerializeVCData());
                    break;
            }
        }

        #region OVERRIDE EVENT
        /// <summary>
        /// Intercepts WM_DEVICECHANGE for volume arrivals and removals before normal processing.
        /// Any exception, including one from base.WndProc, is swallowed here.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == (int)WindowMessage.WM_DEVICECHANGE)
                {
                    switch (m.WParam.ToInt32())
                    {
                        // 0x8000 is DBT_DEVICEARRIVAL.
                        case 0x8000:
                            // LParam points to a DEV_BROADCAST_HDR whose device type is at offset
                            // 4; 2 is DBT_DEVTYP_VOLUME, so only drive-letter volumes reach
                            // OnDeviceChange.
                            if (Marshal.ReadInt32(m.LParam, 4) == 0x00000002)
                            {
                                OnDeviceChange(ref m);
                            }
                            break;
                        // 0x8004 is DBT_DEVICEREMOVECOMPLETE, checked the same way for volumes.
                        case 0x8004:
                            if (Marshal.ReadInt32(m.LParam, 4) == 0x00000002)
                            {
                                OnDeviceChange(ref m);
                            }
                            break;

                    }
                }
                // Every message, including handled device changes, still goes to the base form.
                base.WndProc(ref m);
            }
            catch
            {

            }
        }
        #endregion

        /// <summary>
        /// Connecting starts only after the form is shown, when the window handle exists for the
        /// Invoke calls made from channel callbacks.
        /// </summary>
        private void Form_PlatformManager_Shown(object sender, EventArgs e)
        {
            ServerConnection();
        }

        /// <summary>
        /// Disposes the designer components and then the base form. Exceptions from base disposal,
        /// which includes the hosted controls, are swallowed; ShowDialog's finally always ends
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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

        /// <summary>
        /// Starts the form minimized, fully transparent, borderless and out of the taskbar, with
        /// drop enabled. Shown and DragDrop are the only events wired here, and Shown starts
        /// ServerConnection.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form_PlatformManager
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_PlatformManager";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form_PlatformManager";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Shown += new System.EventHandler(this.Form_PlatformManager_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form_PlatformManager_DragDrop);
            this.ResumeLayout(false);
        }
    }
}
