/*
 * Hosts a hidden, full-screen Remote Desktop ActiveX control in RemoteApp mode for one session.
 * Once the form is shown it opens a secure channel whose connect callback starts RDP to the
 * loopback address, and disconnects from either side funnel into SecureChannel_OnDisconnected,
 * which raises DisconnectionEvent once and tears everything down. Init must run first, since it
 * creates the single control, picked by MSTSC version, that every later switch on mstscVer
 * dereferences. A named virtual channel then carries URL-encoded JSON both ways: SendData frames
 * outgoing messages and ServerMessageHandling dispatches incoming ones to printing, file
 * transfers, device redirection, drag-and-drop and run-app replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using MSTSCLib;
using Microsoft.Win32;
using System.Threading;
using System.Web;
using System.Threading.Tasks;
using Zalvinor.Quamevel.Library.Properties;
using System.Runtime.InteropServices.ComTypes;

namespace Zalvinor.Quamevel.Control
{
    public partial class Form_CloudApp : Form
    {
        #region 멤버

        //서버 IP (vm ip)
        private readonly String SERVER_IP = "127.0.0.1";
        /// <summary>
        /// Handed to ComponentResourceManager in Init so each control variant can load its saved
        /// OcxState blob from this form's resources.
        /// </summary>
        private System.Type classType = typeof(Form_CloudApp);
        /// <summary>
        /// Assigned in MSTSCStart from GetOcx of whichever control is active; through it the code
        /// turns on multi-monitor, hides the connection bar and enables dynamic device and drive
        /// redirection, settings the scriptable wrapper does not set here.
        /// </summary>
        private IMsRdpClientNonScriptable5 ocx5;
        private IMsRdpClientNonScriptable7 ocx7;
        /// <summary>
        /// Shared singleton that carries credentials, redirection policy, logging and the
        /// cross-call state (VCDictionary, RunAppQueue, ExternalDisk) that several methods below
        /// read and change.
        /// </summary>
        private ConnectionInfo connectionInfo = null;
        /// <summary>
        /// Concurrent because paths are enqueued from Parallel.ForEach workers and message handlers
        /// and dequeued by the threads running SyviDorPrintFinally; each finished print transfer
        /// consumes one entry.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<String> fileInfoQueue = new System.Collections.Concurrent.ConcurrentQueue<String>();
        /// <summary>
        /// Filled by HANDLE_INFO messages and drained by Shell_WindowActivated; it is a plain
        /// Queue, so it relies on both running on the thread that raises the channel-data event.
        /// </summary>
        private Queue<RemoteHandleInfo> remoteHandleQueue = new Queue<RemoteHandleInfo>();
        /// <summary>
        /// Window handles that already received a drop target; Dictionary.Add throws
        /// ArgumentException on a repeated handle, which Shell_WindowActivated catches and ignores,
        /// so each handle is registered only once.
        /// </summary>
        private Dictionary<IntPtr, String> captionByHandle = new Dictionary<IntPtr, String>();
        /// <summary>
        /// Replaced on every ServerConnection call and set to null by MSTSCStop;
        /// RdpClient_OnDisconnected reads its IsClose flag, so it must be non-null whenever a
        /// disconnect can arrive while closeState is false.
        /// </summary>
        private SyviDorChannel secureChannel = null;
        /// <summary>
        /// Milliseconds a RUN_APP or RUN_ENCRYPT_APP request may wait for a reply carrying its
        /// GUID, 15000 ms being 15 seconds, before VcReceiveTimer_CallBack closes the form.
        /// </summary>
        private readonly int VC_SEND_RETURN_VALUE_TIME = 15000;
        /// <summary>
        /// Each thread gets its own copy, so a sender must create the object and call
        /// SerializeVCData on the same thread; SerializeVCData nulls it afterwards, leaving nothing
        /// for the next message.
        /// </summary>
        [ThreadStatic]
        private static VirtualChannelData sendVirtualChannelData;
        /// <summary>
        /// Guards connectionInfo.VCDictionary, which SendData adds to, ServerMessageHandling
        /// removes from and the timeout callback reads and clears, each from possibly different
        /// threads.
        /// </summary>
        private object vcTimerObj = new object();
        /// <summary>
        /// Serializes writes to the virtual channel; SendData takes it and SendOnVirtualChannel
        /// takes it again, which Monitor allows because the lock is re-entrant on the same thread.
        /// </summary>
        private readonly object vcObject = new object();
        /// <summary>
        /// Makes the check-and-set of closeState in SecureChannel_OnDisconnected atomic, so the
        /// teardown runs once even when RDP and the secure channel report loss at the same time.
        /// </summary>
        private readonly object closeObject = new object();
        /// <summary>
        /// Replaced for each batch of file transfers with the number of channels in it;
        /// FileChannel_OnDisconnected signals it and every SyviDorPrintFinally thread of the batch
        /// waits on it.
        /// </summary>
        private CountdownEvent countEvent = null;
        /// <summary>
        /// Set to 1 before a DRD update batch starts; the first finishing thread swaps it back to 0
        /// and sends the single completion reply, the others see 0 and skip it.
        /// </summary>
        private int drdUpdateReply = 0;
        /// <summary>
        /// One-shot timer that hides the notify icon after the balloon has been shown;
        /// ShowBalloonTip, BalloonTipCallBack and the BalloonTipClosed handler each stop and
        /// dispose it before clearing the field.
        /// </summary>
        private System.Threading.Timer balloonTipTimer = null;
        /// <summary>
        /// Static, so it is shared by every instance; true means the session is being closed on
        /// purpose, which makes RdpClient_OnDisconnected ignore the resulting RDP disconnect and
        /// makes SecureChannel_OnDisconnected run its teardown only once.
        /// </summary>
        private static bool closeState;
        /// <summary>
        /// Static latch so only the first display-settings change of an instance triggers the
        /// disconnect path; the constructor resets it to false.
        /// </summary>
        private static bool displayChange;
        /// <summary>
        /// Evaluated once per instance as a field initializer; every switch in the class selects
        /// the same control from it, so it must match the control Init created.
        /// </summary>
        private readonly RDP_PROTOCOL mstscVer = ResourcesUtil.MSTSC_VersionCheck();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon CloudAppNotifyIcon;
        /// <summary>
        /// Standard device-broadcast event codes carried in wParam of WM_DEVICECHANGE, compared in
        /// WndProc to react only to arrival and completed removal.
        /// </summary>
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        /// <summary>
        /// Device type value compared against the header's device-type field in WndProc so only
        /// volume (drive letter) events are forwarded.
        /// </summary>
        private const int DBT_DEVTYP_VOLUME = 2;
        /// <summary>
        /// Static string copied into each DRAGDROP message as the Handle field; whoever shows the
        /// form is expected to set it before files are dropped.
        /// </summary>
        public static String ownerHandle { get; set; }
        public delegate void Disconnection(int discReasonCode);
        /// <summary>
        /// Starts with a no-op handler so raising it without subscribers does nothing; subscribers
        /// receive a CHANNEL_ERROR value cast to int describing why the session ended.
        /// </summary>
        public event Disconnection DisconnectionEvent = new Disconnection(e => { });

        #endregion

        #region Import Dll

        /// <summary>
		/// 해당 핸들에서 Drop 받는것을 해제합니다.
		/// </summary>
		/// <param name="hwnd">해당 핸들에 대한 포인터</param>
		/// <returns></returns>
		[DllImport("ole32.dll")]
        public static extern Int32 RevokeDragDrop(IntPtr hwnd);

        /// <summary>
        /// 해당 핸들에 Drop을 받을 수 있도록 등록합니다.
        /// </summary>
        /// <param name="hwnd">해당 핸들에 대한 포인터</param>
        /// <param name="pDropTarget">IDropTarget 포인터</param>
        /// <returns></returns>
        [DllImport("ole32.dll")]
        private static extern Int32 RegisterDragDrop(IntPtr hwnd, IOleDropTarget pDropTarget);

        /// <summary>
        /// 현재 사용중인 Active Window 핸들을 가져옵니다.
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// 해당 핸들의 window 속성을 가져옵니다.
        /// </summary>
        /// <param name="hWnd">핸들</param>
        /// <param name="nIndex">윈도우 속성</param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// 해당 핸들의 window text (title)을 가져옵니다.
        /// </summary>
        /// <param name="hWnd">핸들</param>
        /// <param name="text"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        /// <summary>
        /// Win32 call that returns a system-wide message identifier for the given name, creating it
        /// on first use.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int RegisterWindowMessage(string lpString);

        #endregion

        #region 초기화

        /// <summary>
        /// Resets the two static flags before anything else so a previous instance's closed or
        /// display-changed state cannot suppress this session's disconnect handling, then loads the
        /// shared connection settings.
        /// </summary>
        public Form_CloudApp()
        {
            Form_CloudApp.closeState = false;
            Form_CloudApp.displayChange = false;
            connectionInfo = ConnectionInfo.Instance();
            GlobalSettingUtil.GlobalTypeWrite(connectionInfo.ServerDomain);
            InitializeComponent();
        }

        /// <summary>
        /// Hides the Form overload with the same signature and shows the dialog without an owner;
        /// the call blocks until the form closes, after which the finally block disposes whichever
        /// RDP control exists and the form itself.
        /// </summary>
        public void ShowDialog(IWin32Window owner)
        {
            try
            {
                this.ShowDialog();
            }
            catch(Exception ex)
            {
                connectionInfo.quamevelLog.Equals(ex);
                // A failure while showing is reported to subscribers as a start error before the
                // form is closed through Invoke.
                DisconnectionEvent?.Invoke((int)CHANNEL_ERROR.CLOUDAPP_START_ERROR);
                this.Invoke(new MethodInvoker(delegate () { this.Close(); }));
            }
            finally
            {
                // Only one of the four controls is created by Init, so the null-conditional calls
                // skip the others; RDPDisConnection may already have disposed and nulled the
                // active one.
                rdpClient71?.Dispose();
                rdpClient80?.Dispose();
                rdpClient81?.Dispose();
                rdpClient10?.Dispose();
                this.Dispose(true);
            }
        }

        /// <summary>
        /// SecureChannel 연결
        /// </summary>
        public void ServerConnection()
        {
            try
            {
                // Closing a previous channel before replacing it keeps only one secure channel
                // open per form.
                if (secureChannel != null)
                    secureChannel.CloseChannel(0);

                // The handlers are attached before OpenChannel so a connect or disconnect raised
                // during opening is not missed.
                secureChannel = new SecureChannel();
                secureChannel.OnConnected += new SyviDorChannel.OnConnectHandler(SecureChannel_OnConnected);
                secureChannel.OnDisconnected += new SyviDorChannel.OnDisconnectHandler(SecureChannel_OnDisconnected);
                // On success the connect callback starts RDP; if anything here throws, the form
                // reports a secure channel failure and closes.
                secureChannel.OpenChannel();
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.Equals(ex);
                DisconnectionEvent?.Invoke((int)CHANNEL_ERROR.SECURE_CHANNE_CONNECTION_FAIL);
                this.Invoke(new MethodInvoker(delegate () { this.Close(); }));
            }
        }

        /// <summary>
        /// Builds the ActiveX control matching mstscVer, wires its four events to the shared
        /// handlers and adds it to the form; it must be called before the form is shown, because
        /// the connect path dereferences the control created here.
        /// </summary>
        [STAThread]
        public void Init()
        {
            // Subscribed here and removed in several places (the change handler itself,
            // SecureChannel_OnDisconnected, FormClosing) so the static SystemEvents source does
            // not keep calling a closed form.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(classType);

            ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
            switch (mstscVer)
            {
                // Each case differs only in the control class and field it fills; the default
                // branch builds the same control as TWO, so an unrecognised version still gets a
                // usable control.
                case RDP_PROTOCOL.TWO:
                    this.rdpClient71 = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
                    this.rdpClient71.Enabled = true;
                    this.rdpClient71.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient71.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient71.Name = "rdpClient71";
                    // OcxState must be assigned before the control is added to Controls, since the
                    // saved state is applied when the ActiveX object is created.
                    this.rdpClient71.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient71.OcxState")));
                    // Initial size only; MSTSCStart resizes the control to the whole virtual
                    // screen before connecting.
                    this.rdpClient71.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient71.TabIndex = 0;
                    // rdpClient71

                    this.rdpClient71.OnConnected += new EventHandler(RdpClient_OnConnected);
                    this.rdpClient71.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(RdpClient_OnDisconnected);
                    this.rdpClient71.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(RdpClient_OnChannelReceivedData);
                    this.rdpClient71.OnLoginComplete += new EventHandler(RdpClient_OnLoginComplete);
                    // Adding the control to the form creates the underlying ActiveX object, which
                    // later GetOcx and Connect calls depend on.
                    this.Controls.Add(this.rdpClient71);

                    break;
                case RDP_PROTOCOL.THREE:
                    this.rdpClient80 = new AxMSTSCLib.AxMsRdpClient7NotSafeForScripting();
                    this.rdpClient80.Enabled = true;
                    this.rdpClient80.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient80.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient80.Name = "rdpClient80";
                    this.rdpClient80.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient80.OcxState")));
                    this.rdpClient80.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient80.TabIndex = 0;
                    // rdpClient80

                    this.rdpClient80.OnConnected += new EventHandler(RdpClient_OnConnected);
                    this.rdpClient80.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(RdpClient_OnDisconnected);
                    this.rdpClient80.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(RdpClient_OnChannelReceivedData);
                    this.rdpClient80.OnLoginComplete += new EventHandler(RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient80);
                    break;
                case RDP_PROTOCOL.FOUR:
                    this.rdpClient81 = new AxMSTSCLib.AxMsRdpClient8NotSafeForScripting();
                    this.rdpClient81.Enabled = true;
                    this.rdpClient81.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient81.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient81.Name = "rdpClient81";
                    this.rdpClient81.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient81.OcxState")));
                    this.rdpClient81.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient81.TabIndex = 0;
                    // rdpClient81

                    this.rdpClient81.OnConnected += new EventHandler(RdpClient_OnConnected);
                    this.rdpClient81.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(RdpClient_OnDisconnected);
                    this.rdpClient81.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(RdpClient_OnChannelReceivedData);
                    this.rdpClient81.OnLoginComplete += new EventHandler(RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient81);

                    break;
                case RDP_PROTOCOL.FIVE:
                    this.rdpClient10 = new AxMSTSCLib.AxMsRdpClient9NotSafeForScripting();
                    this.rdpClient10.Enabled = true;
                    this.rdpClient10.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient10.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient10.Name = "rdpClient10";
                    this.rdpClient10.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient10.OcxState")));
                    this.rdpClient10.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient10.TabIndex = 0;
                    // rdpClient10

                    this.rdpClient10.OnConnected += new EventHandler(RdpClient_OnConnected);
                    this.rdpClient10.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(RdpClient_OnDisconnected);
                    this.rdpClient10.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(RdpClient_OnChannelReceivedData);
                    this.rdpClient10.OnLoginComplete += new EventHandler(RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient10);
                    break;
                // Same construction as the TWO case, used for any other version value.
                default:
                    this.rdpClient71 = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
                    this.rdpClient71.Enabled = true;
                    this.rdpClient71.Location = new System.Drawing.Point(0, 0);
                    this.rdpClient71.Margin = new System.Windows.Forms.Padding(0);
                    this.rdpClient71.Name = "rdpClient71";
                    this.rdpClient71.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("rdpClient71.OcxState")));
                    this.rdpClient71.Size = new System.Drawing.Size(1280, 1024);
                    this.rdpClient71.TabIndex = 0;
                    // rdpClient71

                    this.rdpClient71.OnConnected += new EventHandler(RdpClient_OnConnected);
                    this.rdpClient71.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(RdpClient_OnDisconnected);
                    this.rdpClient71.OnChannelReceivedData += new AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEventHandler(RdpClient_OnChannelReceivedData);
                    this.rdpClient71.OnLoginComplete += new EventHandler(RdpClient_OnLoginComplete);
                    this.Controls.Add(this.rdpClient71);

                    break;
            }
        }

        /// <summary>
        /// 디스플레이 설정 변경 시 연결을 종료하고 다시 접속하도록 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // The latch makes repeated change notifications, which can arrive in bursts, run the
            // disconnect path only once.
            if (!Form_CloudApp.displayChange)
            {
                Form_CloudApp.displayChange = true;
                // Unsubscribing before the three-second wait keeps further changes from queuing
                // more calls to this handler.
                SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
                // Blocks the raising thread for three seconds before the session is torn down.
                Thread.Sleep(3000);
                connectionInfo.quamevelLog.logger.Info("디스플레이 변경이 감지되어서 다시 접속 진행합니다.");
                connectionInfo.LogSystemSend("디스플레이 변경이 감지되어서 다시 접속 진행합니다.");
                // Reuses the normal disconnect path with a display-changed code; subscribers to
                // DisconnectionEvent receive that code and decide what happens next.
                SecureChannel_OnDisconnected(null, (int)CHANNEL_ERROR.DISPLAY_SETTINGS_CHANGED);
            }
        }
        #endregion

        #region SecureChannel 이벤트 처리
        /// <summary>
        /// SecureChannel 연결
        /// </summary>
        /// <param name="sender"></param>
        private void SecureChannel_OnConnected(Object sender)
        {
            this.connectionInfo.quamevelLog.logger.Info("SecureChannel과 연결 되었습니다.");
            connectionInfo.LogSystemSend("SecureChannel과 연결 되었습니다.");
            try
            {
                // The callback can arrive off the UI thread, so MSTSCStart is marshalled to the
                // form's thread, where the ActiveX control lives; Invoke needs the window handle,
                // which exists because the channel is opened from the Shown handler.
                this.Invoke(new MethodInvoker(delegate ()
                {
                    this.MSTSCStart();
                }));
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());

                throw ex;
            }

        }

        /// <summary>
        /// SecureChannel 연결 해제
        /// </summary>
        /// <param name="sender"></param>
        private void SecureChannel_OnDisconnected(Object sender, int dis_Code)
        {
            try
            {
                this.connectionInfo.quamevelLog.logger.Info("SecureChannel_OnDisconnected : " + dis_Code.ToString());
                connectionInfo.LogSystemSend("SecureChannel_OnDisconnected : " + dis_Code.ToString());
                // Detaching here stops a later display change from re-entering this path after the
                // session is already ending.
                SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
                lock (closeObject)
                {
                    // First caller wins: the event fires, closeState is set and the session is
                    // stopped; later calls, from either RDP or the secure channel, find closeState
                    // true and do nothing.
                    if (!Form_CloudApp.closeState)
                    {
                        // Subscribers are told the reason before MSTSCStop runs, so they see the
                        // original disconnect code rather than anything the teardown produces.
                        this.DisconnectionEvent?.Invoke(dis_Code);
                        Form_CloudApp.closeState = true;
                        // MSTSCStop sends RDP_DISCONNECTION, disconnects RDP and closes the secure
                        // channel; it runs inside the lock so a concurrent disconnect waits until
                        // the teardown has finished.
                        this.MSTSCStop();
                        // Close must run on the UI thread; Invoke blocks until the form has
                        // processed it.
                        this.Invoke(new MethodInvoker(delegate () { this.Close(); }));
                        this.connectionInfo.quamevelLog.logger.Info("Form_CloudApp 종료");
                        connectionInfo.LogSystemSend("Form_CloudApp 종료");
                    }
                }
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }
        #endregion

        #region UI 이벤트 처리

        /// <summary>
        /// Stretches a borderless form over the whole virtual screen, the bounding rectangle of all
        /// monitors, while keeping it minimized and out of the taskbar.
        /// </summary>
        private void PreShow(IWin32Window owner)
        {
            Rectangle rectangle = new Rectangle(this.Location, this.Size);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            // The rectangle built from the current location is replaced by the virtual screen
            // bounds, so only the latter decides position and size.
            rectangle = SystemInformation.VirtualScreen;
            this.Location = rectangle.Location;
            this.Size = rectangle.Size;
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
        }
        /// <summary>
        /// 풍선도움말을 표사한다 (실행대기창, 버전이 낮을때)
        /// </summary>
        private void ShowBalloonTip()
        {
            // The icon must be visible for ShowBalloonTip to display anything.
            this.CloudAppNotifyIcon.Visible = true;

            // Any timer left from an earlier call is stopped and disposed first so only one hide
            // callback is pending.
            if (balloonTipTimer != null)
            {
                balloonTipTimer.Change(Timeout.Infinite, Timeout.Infinite);
                balloonTipTimer.Dispose();
                balloonTipTimer = null;
            }

            // The timer is created unstarted and started by Change: first callback after 5000 ms,
            // where BalloonTipCallBack stops and disposes it.
            balloonTipTimer = new System.Threading.Timer(new TimerCallback(BalloonTipCallBack));
            balloonTipTimer.Change(5000, 1);
            // The balloon is asked to stay for 5000 ms, matching the timer's due time, so the icon
            // is hidden about when the tip disappears.
            this.CloudAppNotifyIcon.ShowBalloonTip(5000);
        }

        /// <summary>
        /// 풍선도움말을 수거한다
        /// </summary>
        public void CloseBalloonTip()
        {
            // Can run from the timer thread, the BalloonTipClosed handler and FormClosing; the
            // icon is hidden and its image cleared before disposal so it disappears from the
            // notification area.
            if (this.CloudAppNotifyIcon != null)
            {
                this.CloudAppNotifyIcon.Visible = false;
                this.CloudAppNotifyIcon.Icon = null;
                this.CloudAppNotifyIcon?.Dispose();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the balloon timer fires; it stops the timer so it does
        /// not fire again, then removes the icon.
        /// </summary>
        private void BalloonTipCallBack(object sender)
        {
            try
            {
                connectionInfo.quamevelLog.logger.Info("BalloonTip CallBack");
                // The same stop-and-dispose sequence as in ShowBalloonTip; the field is cleared so
                // the BalloonTipClosed handler will not dispose it a second time.
                if (balloonTipTimer != null)
                {
                    balloonTipTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    balloonTipTimer.Dispose();
                    balloonTipTimer = null;
                }
                CloseBalloonTip();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }
        #endregion

        #region 원격처리, 다른 클래스

        /// <summary>
        /// 원격 프로토콜 시작
        /// </summary>
        private void MSTSCStart()
        {
            // Configures the active control and calls Connect; exceptions are rethrown, so from
            // SecureChannel_OnConnected they propagate out of the Invoke call.
            try
            {
                this.connectionInfo.quamevelLog.logger.Info(string.Format("RemoteApp 연결 시작. 클립보드 : {0} / 드라이브 : {1} / 프린터 : {2}",
                connectionInfo.AppVMSecurityInfo.ClipSetUp, connectionInfo.AppVMSecurityInfo.StorageSetUp, connectionInfo.AppVMSecurityInfo.PrintSetUp));
                connectionInfo.LogSystemSend(string.Format("RemoteApp 연결 시작. 클립보드 : {0} / 드라이브 : {1} / 프린터 : {2}",
                connectionInfo.AppVMSecurityInfo.ClipSetUp, connectionInfo.AppVMSecurityInfo.StorageSetUp, connectionInfo.AppVMSecurityInfo.PrintSetUp));
                this.connectionInfo.quamevelLog.logger.Info(string.Format("mstscVer 버전 : {0}", mstscVer));

                // Cleared before connecting so the upcoming RDP disconnect events are handled
                // again after a previous stop.
                Form_CloudApp.closeState = false;
                // Convert.ToInt32(true) is 1; it is used for the integer-typed switches (Windows
                // key, keyboard hook, persistent cache) below.
                int value = Convert.ToInt32(true);

                ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
                switch (mstscVer)
                {
                    // Only the TWO and default branches show the balloon tip, whose text asks the
                    // user to update Windows because the remote protocol version is old.
                    case RDP_PROTOCOL.TWO:
                        ShowBalloonTip();
                        // Non-scriptable switches are set through the raw OCX before any
                        // connection settings are applied.
                        this.ocx5 = (IMsRdpClientNonScriptable5)rdpClient71.GetOcx();
                        ocx5.UseMultimon = true;
                        ocx5.DisableConnectionBar = true;
                        ocx5.RedirectDynamicDevices = true;
                        ocx5.RedirectDynamicDrives = true;

                        // Sizing the control, and below the desktop width and height, to the
                        // virtual screen makes the remote session span every monitor.
                        this.rdpClient71.Size = SystemInformation.VirtualScreen.Size;
                        // The four bits combine into one mask: 0x80 | 0x10 | 0x100 | 0x08 = 0x198
                        // (408 decimal).
                        rdpClient71.AdvancedSettings7.PerformanceFlags = 0x00000080;

                        rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x00000010;
                        rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x00000100;
                        rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x00000008;

                        // The control stays hidden; with RemoteProgramMode set, remote
                        // applications appear as their own local windows instead of a desktop
                        // inside the control.
                        rdpClient71.Visible = false;
                        rdpClient71.RemoteProgram.RemoteProgramMode = true;
                        // The RDP connection always goes to the loopback address; only the port
                        // from connectionInfo varies, and it is opened after the secure channel
                        // reported a connection.
                        rdpClient71.Server = SERVER_IP;
                        rdpClient71.UserName = connectionInfo.ADInfo.id;
                        rdpClient71.AdvancedSettings7.ClearTextPassword = connectionInfo.ADInfo.password;
                        rdpClient71.AdvancedSettings7.RDPPort = connectionInfo.MSTSCPort;
                        rdpClient71.AdvancedSettings7.SmartSizing = true;
                        rdpClient71.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient71.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient71.AdvancedSettings7.ContainerHandledFullScreen = 1;
                        // The virtual channel has to be declared before Connect; if declaring it
                        // fails, the error is only traced and the connection continues without it,
                        // so later sends and receives have no channel to use.
                        try
                        {
                            rdpClient71.CreateVirtualChannels("DZ");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.ToString());
                        }
                        rdpClient71.ColorDepth = 24;
                        rdpClient71.AdvancedSettings7.EnableWindowsKey = value;
                        rdpClient71.SecuredSettings2.KeyboardHookMode = value;
                        // The TWO variant sets the connection type through SetRdpProperty; the
                        // newer variants use the NetworkConnectionType setting with the same value
                        // 6.
                        rdpClient71.MsRdpClientShell.SetRdpProperty("connection type", 6);
                        rdpClient71.AdvancedSettings7.CachePersistenceActive = value;
                        rdpClient71.AdvancedSettings7.EnableAutoReconnect = false;
                        rdpClient71.AdvancedSettings7.keepAliveInterval = 100;

                        // A policy value of "Y", in any letter case, enables the redirection; any
                        // other value disables it, and a null value throws, which aborts the
                        // start.
                        rdpClient71.AdvancedSettings7.RedirectClipboard = connectionInfo.AppVMSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectDrives = connectionInfo.AppVMSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectPrinters = connectionInfo.AppVMSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectDevices = true;
                        rdpClient71.AdvancedSettings7.RedirectPOSDevices = true;
                        rdpClient71.AdvancedSettings7.RedirectPorts = true;
                        rdpClient71.AdvancedSettings7.RedirectSmartCards = true;
                        rdpClient71.AdvancedSettings7.AudioRedirectionMode = 0;
                        rdpClient71.AdvancedSettings7.BitmapPersistence = 1;
                        rdpClient71.AdvancedSettings7.BitmapPeristence = 1;
                        rdpClient71.FullScreen = true;
                        rdpClient71.AdvancedSettings7.DisplayConnectionBar = false;
                        // Connect returns before the session is established; progress arrives
                        // through OnConnected, OnLoginComplete and OnDisconnected.
                        rdpClient71.Connect();

                        break;
                    // Same configuration on AdvancedSettings8, plus VideoPlaybackMode, without the
                    // balloon tip.
                    case RDP_PROTOCOL.THREE:
                        this.ocx5 = (IMsRdpClientNonScriptable5)rdpClient80.GetOcx();
                        ocx5.UseMultimon = true;
                        ocx5.DisableConnectionBar = true;
                        ocx5.RedirectDynamicDevices = true;
                        ocx5.RedirectDynamicDrives = true;

                        this.rdpClient80.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient80.AdvancedSettings8.PerformanceFlags = 0x00000080;
                        rdpClient80.AdvancedSettings8.PerformanceFlags |= 0x00000010;
                        rdpClient80.AdvancedSettings8.PerformanceFlags |= 0x00000100;
                        rdpClient80.AdvancedSettings8.PerformanceFlags |= 0x00000008;

                        rdpClient80.Visible = false;
                        rdpClient80.RemoteProgram.RemoteProgramMode = true;
                        rdpClient80.Server = SERVER_IP;
                        rdpClient80.UserName = connectionInfo.ADInfo.id;
                        rdpClient80.AdvancedSettings8.ClearTextPassword = connectionInfo.ADInfo.password;
                        rdpClient80.AdvancedSettings8.RDPPort = connectionInfo.MSTSCPort;
                        rdpClient80.AdvancedSettings8.SmartSizing = true;
                        rdpClient80.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient80.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient80.AdvancedSettings8.ContainerHandledFullScreen = 1;
                        try
                        {
                            rdpClient80.CreateVirtualChannels("DZ");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.ToString());
                        }
                        rdpClient80.ColorDepth = 24;
                        rdpClient80.AdvancedSettings8.EnableWindowsKey = value;
                        rdpClient80.SecuredSettings2.KeyboardHookMode = value;
                        // NetworkConnectionType replaces the SetRdpProperty call used by the TWO
                        // variant.
                        rdpClient80.AdvancedSettings8.NetworkConnectionType = 6;
                        rdpClient80.AdvancedSettings8.CachePersistenceActive = value;
                        rdpClient80.AdvancedSettings8.EnableAutoReconnect = false;
                        rdpClient80.AdvancedSettings8.keepAliveInterval = 100;

                        rdpClient80.AdvancedSettings8.RedirectClipboard = connectionInfo.AppVMSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient80.AdvancedSettings8.RedirectDrives = connectionInfo.AppVMSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient80.AdvancedSettings8.RedirectPrinters = connectionInfo.AppVMSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient80.AdvancedSettings8.RedirectDevices = true;
                        rdpClient80.AdvancedSettings8.RedirectPOSDevices = true;
                        rdpClient80.AdvancedSettings8.RedirectPorts = true;
                        rdpClient80.AdvancedSettings8.RedirectSmartCards = true;
                        rdpClient80.AdvancedSettings8.AudioRedirectionMode = 0;
                        rdpClient80.AdvancedSettings8.VideoPlaybackMode = 1;
                        rdpClient80.AdvancedSettings8.BitmapPersistence = 1;
                        rdpClient80.AdvancedSettings8.BitmapPeristence = 1;
                        rdpClient80.FullScreen = true;
                        rdpClient80.AdvancedSettings8.DisplayConnectionBar = false;
                        rdpClient80.Connect();

                        break;
                    case RDP_PROTOCOL.FOUR:
                        this.ocx5 = (IMsRdpClientNonScriptable5)rdpClient81.GetOcx();
                        ocx5.UseMultimon = true;
                        ocx5.DisableConnectionBar = true;
                        ocx5.RedirectDynamicDevices = true;
                        ocx5.RedirectDynamicDrives = true;

                        this.rdpClient81.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient81.AdvancedSettings9.PerformanceFlags = 0x00000080;
                        rdpClient81.AdvancedSettings9.PerformanceFlags |= 0x00000010;
                        rdpClient81.AdvancedSettings9.PerformanceFlags |= 0x00000100;
                        rdpClient81.AdvancedSettings9.PerformanceFlags |= 0x00000008;

                        rdpClient81.Visible = false;
                        rdpClient81.RemoteProgram.RemoteProgramMode = true;
                        rdpClient81.Server = SERVER_IP;
                        rdpClient81.UserName = connectionInfo.ADInfo.id;
                        rdpClient81.AdvancedSettings9.ClearTextPassword = connectionInfo.ADInfo.password;
                        rdpClient81.AdvancedSettings9.RDPPort = connectionInfo.MSTSCPort;
                        rdpClient81.AdvancedSettings9.SmartSizing = true;
                        rdpClient81.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient81.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient81.AdvancedSettings9.ContainerHandledFullScreen = 1;
                        try
                        {
                            rdpClient81.CreateVirtualChannels("DZ");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.ToString());
                        }
                        rdpClient81.ColorDepth = 24;
                        rdpClient81.AdvancedSettings9.EnableWindowsKey = value;
                        rdpClient81.SecuredSettings2.KeyboardHookMode = value;
                        rdpClient81.AdvancedSettings9.NetworkConnectionType = 6;
                        rdpClient81.AdvancedSettings9.CachePersistenceActive = value;
                        rdpClient81.AdvancedSettings9.EnableAutoReconnect = false;
                        rdpClient81.AdvancedSettings9.keepAliveInterval = 100;

                        rdpClient81.AdvancedSettings9.RedirectClipboard = this.connectionInfo.AppVMSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient81.AdvancedSettings9.RedirectDrives = this.connectionInfo.AppVMSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient81.AdvancedSettings9.RedirectPrinters = this.connectionInfo.AppVMSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient81.AdvancedSettings9.RedirectDevices = true;
                        rdpClient81.AdvancedSettings9.RedirectPOSDevices = true;
                        rdpClient81.AdvancedSettings9.RedirectPorts = true;
                        rdpClient81.AdvancedSettings9.RedirectSmartCards = true;
                        rdpClient81.AdvancedSettings9.AudioRedirectionMode = 0;
                        rdpClient81.AdvancedSettings9.VideoPlaybackMode = 1;
                        rdpClient81.AdvancedSettings9.BitmapPersistence = 1;
                        rdpClient81.AdvancedSettings9.BitmapPeristence = 1;
                        // FOUR and FIVE additionally turn on bandwidth detection.
                        rdpClient81.AdvancedSettings9.BandwidthDetection = true;
                        rdpClient81.FullScreen = true;
                        rdpClient81.AdvancedSettings9.DisplayConnectionBar = false;
                        rdpClient81.Connect();

                        break;
                    case RDP_PROTOCOL.FIVE:
                        this.ocx5 = (IMsRdpClientNonScriptable5)rdpClient10.GetOcx();
                        ocx5.UseMultimon = true;
                        ocx5.DisableConnectionBar = true;
                        ocx5.RedirectDynamicDevices = true;
                        ocx5.RedirectDynamicDrives = true;

                        this.rdpClient10.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient10.AdvancedSettings9.PerformanceFlags = 0x00000080;
                        rdpClient10.AdvancedSettings9.PerformanceFlags |= 0x00000010;
                        rdpClient10.AdvancedSettings9.PerformanceFlags |= 0x00000100;
                        rdpClient10.AdvancedSettings9.PerformanceFlags |= 0x00000008;

                        rdpClient10.Visible = false;
                        rdpClient10.RemoteProgram.RemoteProgramMode = true;
                        rdpClient10.Server = SERVER_IP;
                        rdpClient10.UserName = connectionInfo.ADInfo.id;
                        rdpClient10.AdvancedSettings9.ClearTextPassword = connectionInfo.ADInfo.password;
                        rdpClient10.AdvancedSettings9.RDPPort = connectionInfo.MSTSCPort;
                        rdpClient10.AdvancedSettings9.SmartSizing = true;
                        rdpClient10.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient10.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient10.AdvancedSettings9.ContainerHandledFullScreen = 1;
                        try
                        {
                            rdpClient10.CreateVirtualChannels("DZ");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.ToString());
                        }
                        rdpClient10.ColorDepth = 24;
                        rdpClient10.AdvancedSettings9.EnableWindowsKey = value;
                        rdpClient10.SecuredSettings2.KeyboardHookMode = value;
                        rdpClient10.AdvancedSettings9.NetworkConnectionType = 6;
                        rdpClient10.AdvancedSettings9.CachePersistenceActive = value;
                        rdpClient10.AdvancedSettings9.EnableAutoReconnect = false;
                        rdpClient10.AdvancedSettings9.keepAliveInterval = 100;

                        rdpClient10.AdvancedSettings9.RedirectClipboard = connectionInfo.AppVMSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient10.AdvancedSettings9.RedirectDrives = connectionInfo.AppVMSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient10.AdvancedSettings9.RedirectPrinters = connectionInfo.AppVMSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient10.AdvancedSettings9.RedirectDevices = true;
                        rdpClient10.AdvancedSettings9.RedirectPOSDevices = true;
                        rdpClient10.AdvancedSettings9.RedirectPorts = true;
                        rdpClient10.AdvancedSettings9.RedirectSmartCards = true;
                        rdpClient10.AdvancedSettings9.AudioRedirectionMode = 0;
                        rdpClient10.AdvancedSettings9.VideoPlaybackMode = 1;
                        rdpClient10.AdvancedSettings9.BitmapPersistence = 1;
                        rdpClient10.AdvancedSettings9.BitmapPeristence = 1;
                        rdpClient10.AdvancedSettings9.BandwidthDetection = true;
                        rdpClient10.FullScreen = true;
                        rdpClient10.AdvancedSettings9.DisplayConnectionBar = false;
                        rdpClient10.Connect();

                        break;


                    // Mirrors the TWO branch exactly, so an unrecognised version is treated like
                    // the oldest supported control.
                    default:
                        ShowBalloonTip();
                        this.ocx5 = (IMsRdpClientNonScriptable5)rdpClient71.GetOcx();
                        ocx5.UseMultimon = true;
                        ocx5.DisableConnectionBar = true;
                        ocx5.RedirectDynamicDevices = true;
                        ocx5.RedirectDynamicDrives = true;

                        this.rdpClient71.Size = SystemInformation.VirtualScreen.Size;
                        rdpClient71.AdvancedSettings7.PerformanceFlags = 0x00000080;

                        rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x00000010;
                        rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x00000100;
                        rdpClient71.AdvancedSettings7.PerformanceFlags |= 0x00000008;

                        rdpClient71.Visible = false;
                        rdpClient71.RemoteProgram.RemoteProgramMode = true;
                        rdpClient71.Server = SERVER_IP;
                        rdpClient71.UserName = connectionInfo.ADInfo.id;
                        rdpClient71.AdvancedSettings7.ClearTextPassword = connectionInfo.ADInfo.password;
                        rdpClient71.AdvancedSettings7.RDPPort = connectionInfo.MSTSCPort;
                        rdpClient71.AdvancedSettings7.SmartSizing = true;
                        rdpClient71.DesktopWidth = SystemInformation.VirtualScreen.Width;
                        rdpClient71.DesktopHeight = SystemInformation.VirtualScreen.Height;
                        rdpClient71.AdvancedSettings7.ContainerHandledFullScreen = 1;
                        try
                        {
                            rdpClient71.CreateVirtualChannels("DZ");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.ToString());
                        }
                        rdpClient71.ColorDepth = 24;
                        rdpClient71.AdvancedSettings7.EnableWindowsKey = value;
                        rdpClient71.SecuredSettings2.KeyboardHookMode = value;
                        rdpClient71.MsRdpClientShell.SetRdpProperty("connection type", 6);
                        rdpClient71.AdvancedSettings7.CachePersistenceActive = value;
                        rdpClient71.AdvancedSettings7.EnableAutoReconnect = false;
                        rdpClient71.AdvancedSettings7.keepAliveInterval = 100;

                        rdpClient71.AdvancedSettings7.RedirectClipboard = this.connectionInfo.AppVMSecurityInfo.ClipSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectDrives = this.connectionInfo.AppVMSecurityInfo.StorageSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
                        rdpClient71.AdvancedSettings7.RedirectPrinters = this.connectionInfo.AppVMSecurityInfo.PrintSetUp.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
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
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Tells the server side the RDP session is ending, detaches this form from the current
        /// secure channel and opens a new one, whose connect callback runs MSTSCStart again.
        /// </summary>
        private void RDPReConnection()
        {
            try
            {
                // Setting closeState first makes RdpClient_OnDisconnected ignore the RDP
                // disconnect this triggers; MSTSCStart clears it again once the new channel
                // connects.
                Form_CloudApp.closeState = true;
                sendVirtualChannelData = new VirtualChannelData();
                this.SendData(MSG_TYPE.RDP_DISCONNECTION, this.SerializeVCData());
                // Removing the handlers before ServerConnection closes the old channel means that
                // channel's events no longer reach this form.
                this.secureChannel.OnConnected -= new SyviDorChannel.OnConnectHandler(SecureChannel_OnConnected);
                this.secureChannel.OnDisconnected -= new SyviDorChannel.OnDisconnectHandler(SecureChannel_OnDisconnected);
                this.ServerConnection();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// 원격 프로토콜 종료
        /// </summary>
        public void MSTSCStop()
        {
            try
            {
                this.connectionInfo.quamevelLog.logger.Info("MSTSCStop");
                connectionInfo.LogSystemSend("MSTSCStop");
                // Detaching before CloseChannel means any disconnect the channel raises while
                // closing no longer calls SecureChannel_OnDisconnected.
                if (this.secureChannel != null)
                {
                    this.secureChannel.OnConnected -= new SyviDorChannel.OnConnectHandler(SecureChannel_OnConnected);
                    this.secureChannel.OnDisconnected -= new SyviDorChannel.OnDisconnectHandler(SecureChannel_OnDisconnected);
                }
                // Must be set before RDPDisConnection so RdpClient_OnDisconnected ignores the
                // disconnect it causes.
                Form_CloudApp.closeState = true;
                sendVirtualChannelData = new VirtualChannelData();
                // The RDP_DISCONNECTION message is sent while the control still exists; once
                // RDPDisConnection nulls it, sends are silently dropped.
                this.SendData(MSG_TYPE.RDP_DISCONNECTION, this.SerializeVCData());

                if (this.secureChannel != null)
                {
                    // IsClose is set to false just before the controls and channel are shut down.
                    this.secureChannel.IsClose = false;
                    // Runs only when a secure channel exists; without one the RDP control is left
                    // connected here.
                    this.RDPDisConnection();

                    this.secureChannel.CloseChannel(0);
                    this.secureChannel = null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Disconnects the active control, waits until it reports not connected, then disposes it
        /// and clears the field so later null-conditional calls skip it.
        /// </summary>
        private void RDPDisConnection()
        {
            try
            {
                this.connectionInfo.quamevelLog.logger.Info("RDPDisConnection 호출");
                connectionInfo.LogSystemSend("RDPDisConnection 호출");
                ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
                switch (mstscVer)
                {
                    case RDP_PROTOCOL.TWO:
                        if (rdpClient71 != null)
                        {
                            rdpClient71.Disconnect();
                            // Polls every 100 ms while Application.DoEvents pumps messages, which
                            // lets the control process its own disconnect; there is no time limit.
                            while (rdpClient71.Connected != 0)
                            {
                                System.Threading.Thread.Sleep(100);
                                System.Windows.Forms.Application.DoEvents();
                            }

                            // After disposal the field is nulled, so ShowDialog's finally and
                            // SendOnVirtualChannel see no control.
                            rdpClient71.Dispose();
                            rdpClient71 = null;
                        }
                        break;
                    case RDP_PROTOCOL.THREE:
                        if (rdpClient80 != null)
                        {
                            rdpClient80.Disconnect();
                            while (rdpClient80.Connected != 0)
                            {
                                System.Threading.Thread.Sleep(100);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            rdpClient80.Dispose();
                            rdpClient80 = null;
                        }
                        break;
                    case RDP_PROTOCOL.FOUR:
                        if (rdpClient81 != null)
                        {
                            rdpClient81.Disconnect();
                            while (rdpClient81.Connected != 0)
                            {
                                System.Threading.Thread.Sleep(100);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            rdpClient81.Dispose();
                            rdpClient81 = null;
                        }
                        break;
                    case RDP_PROTOCOL.FIVE:
                        if (rdpClient10 != null)
                        {
                            rdpClient10.Disconnect();
                            while (rdpClient10.Connected != 0)
                            {
                                System.Threading.Thread.Sleep(100);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            rdpClient10.Dispose();
                            rdpClient10 = null;
                        }
                        break;
                    default:
                        if (rdpClient71 != null)
                        {
                            rdpClient71.Disconnect();
                            while (rdpClient71.Connected != 0)
                            {
                                System.Threading.Thread.Sleep(100);
                                System.Windows.Forms.Application.DoEvents();
                            }

                            rdpClient71.Dispose();
                            rdpClient71 = null;
                        }
                        break;
                }
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException ex)
            {
                // COM errors from a control that is already gone are traced rather than logged;
                // other failures go to the error log.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            catch (COMException ex2)
            {
                System.Diagnostics.Trace.WriteLine(ex2.ToString());
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }
        #endregion

        #region DragDrop Event


        /// <summary>
        /// Collects the dropped file paths, joins them with "|" and sends them as one DRAGDROP
        /// message tagged with ownerHandle.
        /// </summary>
        private void Form_CloudApp_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // A drop that carries no file list yields null here, and the next line then
                // throws, which the catch logs.
                String[] pathArr = e.Data.GetData(DataFormats.FileDrop, false) as String[];
                String pathStr = String.Empty;

                // A single dropped item with this exact marker name is a list file: when it
                // exists, its lines replace the dropped item as the paths to send.
                if (pathArr.Length == 1 && pathArr[0].Equals("DragNDrop_Melralia.MelraliaTransInfo", StringComparison.CurrentCultureIgnoreCase))
                {
                    connectionInfo.LogSystemSend("스토리지 탐색기에서 DragDrop 이벤트가 발생했습니다.");
                    this.connectionInfo.quamevelLog.logger.Info("스토리지 탐색기에서 DragDrop 이벤트가 발생했습니다.");
                    String file = pathArr[0];


                    if (System.IO.File.Exists(file))
                    {
                        pathArr = System.IO.File.ReadAllLines(file);
                    }
                }

                // For ["a", "b"] the loop builds "a|b|" and the Substring below trims the last
                // separator to give "a|b"; an empty array gives Substring(0, -1), which throws
                // into the catch.
                foreach (String path in pathArr)
                {
                    pathStr += path + "|";
                }

                pathStr = pathStr.Substring(0, pathStr.Length - 1);
                connectionInfo.quamevelLog.logger.Info(string.Format("DragDrop 파일 : {0}", pathStr));
                connectionInfo.LogSystemSend(string.Format("DragDrop 파일 : {0}", pathStr));
                // The thread-static payload is filled on this thread right before SerializeVCData
                // consumes it.
                sendVirtualChannelData = new VirtualChannelData();
                sendVirtualChannelData.dropPath = pathStr;
                sendVirtualChannelData.Handle = Form_CloudApp.ownerHandle;
                SendData(MSG_TYPE.DRAGDROP, SerializeVCData());
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        #endregion

        #region Function

        /// <summary>
        /// Active 된 window가 무엇인지 체크
        /// DragDrop window 핸들 확인하기 위한것.
        /// </summary>
        /// <param name="Handle">현재 Active된 window 핸들</param>
        private void Shell_WindowActivated(IntPtr Handle)
        {
            // Links a remote application window to its remote handle so drops onto it are
            // forwarded to the server.
            String caption = string.Empty;
            StringBuilder Title;

            try
            {
                // Captions longer than 255 characters are truncated by the 256-character buffer.
                Title = new StringBuilder(256);
                PInvokeUtil.GetWindowLong(Handle, (int)Library.Common.WindowLong.GWL_EXSTYLE);

                // Windows without a caption are ignored, and their queued handle info stays in the
                // queue.
                if (PInvokeUtil.GetWindowText(Handle, Title, 256) > 0)
                {
                    caption = Title.ToString();
                    RemoteHandleInfo remoteHandleInfo = null;

                    // Only captions containing the "(원격)" marker are candidates; any other
                    // foreground window removes one queued entry in the else branch.
                    if (caption.Contains("(원격)"))
                    {
                        int Count = 0;

                        // Waits up to ten rounds of 100 ms (about one second) for handle info;
                        // once the queue is non-empty it is drained and only the most recent entry
                        // is kept.
                        do
                        {
                            if (remoteHandleQueue.Count > 0)
                            {
                                while (remoteHandleQueue.Count != 0)
                                {
                                    remoteHandleInfo = remoteHandleQueue.Dequeue();
                                }

                                break;
                            }

                            Thread.Sleep(100);
                            Count++;
                        } while (Count < 10);

                        // A match needs the caption to equal the entry's caption followed by
                        // "(원격)", ignoring case, or the entry's caption to be "SendMsgWnd".
                        if (remoteHandleInfo != null && (caption.Equals(String.Format("{0}(원격)", remoteHandleInfo.caption), StringComparison.CurrentCultureIgnoreCase)
                            || remoteHandleInfo.caption.Equals("SendMsgWnd", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            // Add throws ArgumentException for a handle already registered, which
                            // the empty catch swallows, so a window gets its drop target only
                            // once.
                            captionByHandle.Add(Handle, caption);
                            // Any existing OLE drop target on the window is revoked first, since
                            // RegisterDragDrop fails for a window that already has one.
                            RevokeDragDrop(Handle);
                            // The form itself stops accepting drops once a remote window has its
                            // own target.
                            this.AllowDrop = false;
                            // The remote handle arrives as decimal text; int.Parse throws
                            // FormatException for anything else, which the general catch logs.
                            DragDropTarget target = new DragDropTarget(this, new IntPtr(int.Parse(remoteHandleInfo.handle)));

                            // OLE drag-and-drop registration needs an STA thread, so on any other
                            // apartment the target is created but not registered.
                            if (Application.OleRequired() == ApartmentState.STA)
                                RegisterDragDrop(Handle, target);
                        }
                    }
                    else
                    {
                        // Dequeue throws on an empty queue; that exception is caught and logged by
                        // the general catch.
                        remoteHandleQueue.Dequeue();
                    }
                }
            }
            catch (ArgumentException)
            {
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 외부 저장장치 리스트 가져오는 메서드
        /// </summary>
        /// <returns>외부 저장장치 리스트</returns>
        private List<String> GetExternalDisk()
        {
            List<String> usbList = new List<String>();
            try
            {
                // Only the outer searcher is disposed by using; the per-disk and per-partition
                // searchers are created for each item.
                using (ManagementObjectSearcher moSearcher = new ManagementObjectSearcher("select * from Win32_DiskDrive"))
                {
                    foreach (ManagementObject diskDrive in moSearcher.Get())
                    {
                        // ASSOCIATORS OF queries follow the disk-to-partition link by the disk's
                        // relative WMI path.
                        ManagementObjectSearcher partitionSearcher = new ManagementObjectSearcher(
                            "associators of {" + diskDrive.Path.RelativePath + "} where AssocClass = Win32_DiskDriveToDiskPartition");

                        foreach (ManagementObject partition in partitionSearcher.Get())
                        {
                            try
                            {
                                ManagementObjectSearcher logicalDiskSearcher = new ManagementObjectSearcher(
                                    "associators of {" + partition.Path.RelativePath + "} where AssocClass = Win32_LogicalDiskToPartition");

                                foreach (ManagementObject logicalDisk in logicalDiskSearcher.Get())
                                {
                                    try
                                    {
                                        // A null property value converts to an empty string, which
                                        // matches neither test, so such disks are skipped instead
                                        // of throwing.
                                        String interfaceType = Convert.ToString(diskDrive.Properties["InterfaceType"].Value);
                                        String mediaType = Convert.ToString(diskDrive.Properties["MediaType"].Value);
                                        String driveName = Convert.ToString(logicalDisk.Properties["DeviceId"].Value);

                                        // A disk matches when either test passes; every logical
                                        // disk on a matching physical disk is listed.
                                        if (interfaceType.Equals("usb", StringComparison.CurrentCultureIgnoreCase) || 
                                            mediaType.Equals("external", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            usbList.Add(driveName);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // An error on one logical disk is logged and the loop
                                        // moves on to the next one.
                                        this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
                                        connectionInfo.LogSystemSend("E042", "외부 저장장치 리스트를 가져오지 못했습니다.");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
                                connectionInfo.LogSystemSend("E042", "외부 저장장치 리스트를 가져오지 못했습니다.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
                connectionInfo.LogSystemSend("E042", "외부 저장장치 리스트를 가져오지 못했습니다.");
            }

            // An empty list means no external disk was found or every query failed.
            return usbList;
        }

        /// <summary>
        /// USB 재접속 체크
        /// </summary>
        /// <param name="m">message정보가 들어있는 Form Message</param>
        private void OnDeviceChange(ref Message m)
        {
            try
            {
                ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
                switch (mstscVer)
                {
                    // If the active control is null, the null-conditional cast yields null and the
                    // method call throws; the catch logs it and the device thread is not started.
                    case RDP_PROTOCOL.TWO:
                        ((IMsRdpClientNonScriptable5)rdpClient71?.GetOcx())
                        .NotifyRedirectDeviceChange((uint)m.WParam, (int)m.LParam);
                        break;
                    case RDP_PROTOCOL.THREE:
                        ((IMsRdpClientNonScriptable5)rdpClient80?.GetOcx())
                        .NotifyRedirectDeviceChange((uint)m.WParam, (int)m.LParam);
                        break;
                    case RDP_PROTOCOL.FOUR:
                        ((IMsRdpClientNonScriptable5)rdpClient81?.GetOcx())
                        .NotifyRedirectDeviceChange((uint)m.WParam, (int)m.LParam);
                        break;
                    case RDP_PROTOCOL.FIVE:
                        ((IMsRdpClientNonScriptable5)rdpClient10?.GetOcx())
                        .NotifyRedirectDeviceChange((uint)m.WParam, (int)m.LParam);
                        break;
                    default:
                        ((IMsRdpClientNonScriptable5)rdpClient71?.GetOcx())
                        .NotifyRedirectDeviceChange((uint)m.WParam, (int)m.LParam);
                        break;
                }

                connectionInfo.quamevelLog.logger.Info("외부 저장장치 연결이 감지되었습니다.");
                connectionInfo.LogSystemSend("외부 저장장치 연결이 감지되었습니다.");
                // The re-check runs in a background STA thread because SendExternalDevice sleeps
                // three seconds and runs WMI queries, which would block the window procedure.
                Thread externalDeviceThread = new Thread(new ThreadStart(SendExternalDevice));
                externalDeviceThread.IsBackground = true;
                externalDeviceThread.SetApartmentState(ApartmentState.STA);
                externalDeviceThread.Start();
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 원격프로토콜 연결 종료시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RdpClient_OnDisconnected(object sender, AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEvent e)
        {
            // Short-circuit order matters: once closeState is true, secureChannel, which MSTSCStop
            // may have nulled, is not read.
            if (Form_CloudApp.closeState == false && this.secureChannel.IsClose == false)
            {
                try
                {
                    // Any pending run-app wait is ended first so the timeout does not fire for a
                    // session already known to be gone.
                    this.VC_ReceiveTimerStop();
                    // exCode is reassigned from the active control in every branch below; a null
                    // control throws into the catch before any comparison.
                    ExtendedDisconnectReasonCode exCode = ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedDisconnect;

                    ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
                    switch (mstscVer)
                    {
                        case RDP_PROTOCOL.TWO:
                            exCode = rdpClient71.ExtendedDisconnectReason;
                            break;
                        case RDP_PROTOCOL.THREE:
                            exCode = rdpClient80.ExtendedDisconnectReason;
                            break;
                        case RDP_PROTOCOL.FOUR:
                            exCode = rdpClient81.ExtendedDisconnectReason;
                            break;
                        case RDP_PROTOCOL.FIVE:
                            exCode = rdpClient10.ExtendedDisconnectReason;
                            break;
                        default:
                            exCode = rdpClient71.ExtendedDisconnectReason;
                            break;
                    }

                    // Replacement by another connection maps to SC_CERT_DUPLICATION_ERROR;
                    // API-initiated disconnect or logoff and server idle timeout map to
                    // RDP_SERVER_STOP; any other reason maps to RDP_SERVER_LOSS.
                    if (exCode == ExtendedDisconnectReasonCode.exDiscReasonReplacedByOtherConnection)
                    {
                        this.SecureChannel_OnDisconnected(sender, (int)CHANNEL_ERROR.SC_CERT_DUPLICATION_ERROR);
                        this.connectionInfo.quamevelLog.logger.Info("다른 PC에서 접속해서 접속이 끊어졌습니다.");
                        connectionInfo.LogSystemSend("다른 PC에서 접속해서 접속이 끊어졌습니다.");
                    }
                    else if (exCode == ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedDisconnect
                        || exCode == ExtendedDisconnectReasonCode.exDiscReasonAPIInitiatedLogoff
                        || exCode == ExtendedDisconnectReasonCode.exDiscReasonServerIdleTimeout)
                    {
                        // The three matched reasons are treated as an intentional stop by the
                        // server side.
                        this.SecureChannel_OnDisconnected(sender, (int)CHANNEL_ERROR.RDP_SERVER_STOP);
                        this.connectionInfo.quamevelLog.logger.Info("서버쪽 요청으로 접속이 끊어졌습니다.");
                        connectionInfo.LogSystemSend("서버쪽 요청으로 접속이 끊어졌습니다.");
                    }
                    else
                    {
                        // This reason is logged only by the shared line after the if chain, unlike
                        // the two branches above.
                        this.SecureChannel_OnDisconnected(sender, (int)CHANNEL_ERROR.RDP_SERVER_LOSS);
                    }

                    this.connectionInfo.quamevelLog.logger.Info(string.Format("RDP Disconnection Reason : {0}", exCode.ToString()));
                    connectionInfo.LogSystemSend(string.Format("RDP Disconnection Reason : {0}", exCode.ToString()));
                }
                catch (Exception ex)
                {
                    this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// 원격프로토콜 연결 완료시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RdpClient_OnConnected(object sender, EventArgs e)
        {
            this.connectionInfo.quamevelLog.logger.Info("Remote Desktop 연결을 완료했습니다.");
            connectionInfo.LogSystemSend("Remote Desktop 연결을 완료했습니다.");

            try
            {
                ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
                switch (mstscVer)
                {
                    // The null-conditional call skips the request if the control has already been
                    // disposed.
                    case RDP_PROTOCOL.TWO:
                        rdpClient71?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "",
                        @"C:\RemoteAppServer", false, "", false);
                        break;
                    case RDP_PROTOCOL.THREE:
                        rdpClient80?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "",
                        @"C:\RemoteAppServer", false, "", false);
                        break;
                    case RDP_PROTOCOL.FOUR:
                        rdpClient81?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "",
                        @"C:\RemoteAppServer", false, "", false);
                        break;
                    case RDP_PROTOCOL.FIVE:
                        rdpClient10?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "",
                        @"C:\RemoteAppServer", false, "", false);
                        break;
                    default:
                        rdpClient71?.RemoteProgram.ServerStartProgram(@"C:\RemoteAppServer\SyviDorVirtualChannel.exe", "",
                        @"C:\RemoteAppServer", false, "", false);
                        break;
                }

                // Logged as requested only; whether the program started shows up later as channel
                // messages.
                this.connectionInfo.quamevelLog.logger.Info("RemoteApp 실행 요청하였습니다.");
                connectionInfo.LogSystemSend("RemoteApp 실행 요청하였습니다.");
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Remote Desktop 로그인 완료
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RdpClient_OnLoginComplete(object sender, EventArgs e)
        {
            this.connectionInfo.quamevelLog.logger.Info("Remote Desktop 로그인 완료했습니다.");
            connectionInfo.LogSystemSend("Remote Desktop 로그인 완료했습니다.");

            // Reset to 0 on every successful login.
            connectionInfo.DisconnectionCount = 0;

            // The hide and the clearing of the static field both run inside Invoke on the
            // reconnection form's own thread.
            if (SyviDorCore.FormReconnection != null)
            {
                SyviDorCore.FormReconnection.Invoke(new MethodInvoker(() => { SyviDorCore.FormReconnection.Hide(); SyviDorCore.FormReconnection = null; }));
            }
        }

        /// <summary>
        /// 원격프로토콜 데이터 수신
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RdpClient_OnChannelReceivedData(object sender, AxMSTSCLib.IMsTscAxEvents_OnChannelReceivedDataEvent e)
        {
            // Every chunk received on the channel is treated as one complete JSON message.
            ServerMessageHandling(e.data);
        }


        /// <summary>
        /// Ends a run-app wait: it sets IsVCReceive and removes one entry from RunAppQueue; any
        /// failure, such as nothing left to remove, is only traced.
        /// </summary>
        private void VC_ReceiveTimerStop()
        {
            try
            {
                this.connectionInfo.IsVCReceive = true;
                this.connectionInfo.RunAppQueue.Dequeue();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 전송하는 object 직렬화
        /// </summary>
        /// <returns></returns>
        private String SerializeVCData()
        {
            // osType is filled in for every outgoing message, whichever sender built the payload.
            sendVirtualChannelData.osType = ResourcesUtil.GetOSInfo();
            String vcData = JsonUtil.SerializeJSon(sendVirtualChannelData);
            // Cleared after serialization so a stale payload cannot be sent by the next message on
            // this thread; calling this without first assigning the field throws
            // NullReferenceException.
            sendVirtualChannelData = null;

            return vcData;
        }

        /// <summary>
        /// Frames one message: for run-app types it stamps a fresh GUID and starts the reply
        /// timeout, then builds a header with the type and body length, and sends header plus
        /// URL-encoded body terminated by "&amp;".
        /// </summary>
        public void SendData(MSG_TYPE msg_type, String vcData)
        {
            // ISO-8859-1 gives one byte per character, so for URL-encoded ASCII text the byte
            // count equals the character count.
            Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
            HEADER msgHeader = new HEADER();
            String vcGuidKey = String.Empty;

            // Only these two types expect a reply carrying their GUID, so only they are tracked
            // and timed.
            if (msg_type == MSG_TYPE.RUN_APP || msg_type == MSG_TYPE.RUN_ENCRYPT_APP)
            {
                // The GUID is inserted by deserializing the body, setting vcGuid and serializing
                // again, so the caller's JSON is rewritten.
                vcGuidKey = Guid.NewGuid().ToString();
                VirtualChannelData vcDataObj = JsonUtil.DeserializeJson<VirtualChannelData>(vcData);
                vcDataObj.vcGuid = vcGuidKey;
                vcData = JsonUtil.SerializeJSon(vcDataObj);

                // Registered under vcTimerObj before the timer starts, so the timeout callback
                // always finds the entry unless a reply removed it.
                lock (this.vcTimerObj)
                {
                    this.connectionInfo.VCDictionary.Add(vcGuidKey, msg_type.ToString());
                }

                this.VC_ReceiveTimerStart(vcGuidKey);
            }

            msgHeader.msgType = (int)msg_type;
            // bodySize counts the URL-encoded form: "a b" becomes "a+b", so bodySize is 3.
            msgHeader.bodySize = encoding.GetByteCount(HttpUtility.UrlEncode(vcData));

            // Header, body and terminator go out under one lock so messages from different threads
            // are not interleaved on the channel.
            lock (this.vcObject)
            {
                // The trailing "&" ends each frame on the channel.
                this.SendOnVirtualChannel(String.Format("{0}&", VirtualChannelMsgHandler.DataConvert(msgHeader, HttpUtility.UrlEncode(vcData))));
            }
        }

        /// <summary>
        /// 원격프로토콜 가상채널로 데이터 전송
        /// </summary>
        /// <param name="vcData">전송할 데이터</param>
        private void SendOnVirtualChannel(String vcData)
        {
            try
            {
                // Sending to a null control does nothing, so messages sent after RDPDisConnection
                // are silently dropped; any error from the control is logged, not thrown.
                lock (this.vcObject)
                {
                    ///MSTSC 버전 업데이트로 인해 switch 문으로 구분 하였습니다.
                    switch (mstscVer)
                    {
                        case RDP_PROTOCOL.TWO:
                            // Every send uses the virtual channel name declared in MSTSCStart; a
                            // different name here would not match the declared channel.
                            rdpClient71?.SendOnVirtualChannel("DZ", vcData);
                            break;
                        case RDP_PROTOCOL.THREE:
                            rdpClient80?.SendOnVirtualChannel("DZ", vcData);
                            break;
                        case RDP_PROTOCOL.FOUR:
                            rdpClient81?.SendOnVirtualChannel("DZ", vcData);
                            break;
                        case RDP_PROTOCOL.FIVE:
                            rdpClient10?.SendOnVirtualChannel("DZ", vcData);
                            break;
                        default:
                            rdpClient71?.SendOnVirtualChannel("DZ", vcData);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 실행명령 수신대기 시간지정
        /// </summary>
        /// <param name="vcGuid"></param>
        private void VC_ReceiveTimerStart(String vcGuid)
        {
            // Starts a 15-second one-shot wait keyed by the message GUID; the callback decides at
            // expiry whether a reply arrived.
            try
            {
                // The timer object is not stored on the form; the callback receives it as its
                // state and reads the GUID from it.
                QuamevelTimer quamevelTimer = new QuamevelTimer(vcGuid, new TimerCallback(VcReceiveTimer_CallBack), VC_SEND_RETURN_VALUE_TIME);
                this.connectionInfo.quamevelLog.logger.Info(string.Format("앱 실행명령 전송 대기 시작합니다. vcGuid : {0}", vcGuid));
                connectionInfo.LogSystemSend(string.Format("앱 실행명령 전송 대기 시작합니다. vcGuid : {0}", vcGuid));
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// RemoteApp에서 응답이 없을시 Close
        /// </summary>
        /// <param name="sender"></param>
        private void VcReceiveTimer_CallBack(Object sender)
        {
            try
            {
                // The timer is stopped and disposed before anything else so it cannot fire again.
                QuamevelTimer quamevelTimer = sender as QuamevelTimer;
                quamevelTimer.threadingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                quamevelTimer.threadingTimer.Dispose();

                lock (this.vcTimerObj)
                {
                    String value;

                    // The GUID is still present only if no reply removed it in
                    // ServerMessageHandling, which means the request timed out.
                    if (this.connectionInfo.VCDictionary.TryGetValue(quamevelTimer.TimerGuid, out value))
                    {
                        // The whole dictionary is cleared, so every other pending run-app request
                        // is dropped together with the timed-out one.
                        this.connectionInfo.VCDictionary.Clear();
                        this.connectionInfo.quamevelLog.logger.Error(string.Format("Form_CloudApp 실행명령 전송에 실패하였습니다. vcGuid : {0}", quamevelTimer.TimerGuid));
                        connectionInfo.LogSystemSend("E041", "Form_CloudApp 실행명령 전송에 실패하였습니다.");
                        this.DisconnectionEvent?.Invoke((int)CHANNEL_ERROR.RETURN_RUNAPPLICATION_TIMEOUT);
                        // 상태 팝업을 먼저 닫는다 (모달 팝업이 이 창을 비활성으로 둔 동안 Mono는 Close를 무시한다)
                        ExecuteForm.CloseAnnouncerForm();
                        // The form is re-enabled before Close so a disabled form does not block
                        // the close.
                        this.Invoke(new MethodInvoker(delegate () { this.Enabled = true; this.Close(); }));
                    }
                    else
                    {
                        // On a reply in time, RunAppQueue is emptied instead.
                        connectionInfo.RunAppQueue.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 연결 시 최초 데이터 전송
        /// </summary>
        private void SendVirtualChannelInit()
        {
            sendVirtualChannelData = new VirtualChannelData
            {
                desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                rdpProtocol = ResourcesUtil.MSTSC_VersionCheck().ToString(),
                IP = connectionInfo.LocalIP,
                Mac = connectionInfo.LocalMac,
                rKey = connectionInfo.RandomKey,
                sNum = connectionInfo.SequenceNum,
                tID = connectionInfo.TokenID,
                userID = connectionInfo.UserID,
                adID = connectionInfo.ADInfo.id,
                adPW = connectionInfo.ADInfo.password,
                printerUse = connectionInfo.AppVMSecurityInfo.PrintSetUp,
                driveUse = connectionInfo.AppVMSecurityInfo.StorageSetUp,
                osType = ResourcesUtil.GetOSInfo(),
                globalType = GlobalSettingUtil.GetGlobalType(connectionInfo.ServerDomain),
                companyNo = connectionInfo.CompanyNo,
                employeeNo = connectionInfo.EmployeeNo,
                hashKey = connectionInfo.HashKey
            };

            // Sent as SERVER_INIT, the same type as the request it answers.
            SendData(MSG_TYPE.SERVER_INIT, SerializeVCData());
        }

        /// <summary>
        /// Printer 정보를 전송하는 메서드
        /// </summary>
        public void SendPrinterInfo(String printerInfo)
        {
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.printInfo = printerInfo;
            SendData(MSG_TYPE.VIRTUAL_COLLECTION, SerializeVCData());
        }

        /// <summary>
        /// NPKI 경로를 보내는 메서드
        /// </summary>
        /// <param name="path"></param>
        private void SendNPKIPath(string path)
        {
            sendVirtualChannelData = new VirtualChannelData();
            sendVirtualChannelData.npki = path;
            SendData(MSG_TYPE.VIRTUAL_NPKI, SerializeVCData());
        }

        /// <summary>
        /// 외부 저장장치 관련 처리
        /// </summary>
        private void SendExternalDevice()
        {
            try
            {
                // Waits three seconds so a newly attached drive has time to show up in WMI before
                // querying.
                Thread.Sleep(3000);
                bool isExist = false;
                List<String> usbList = GetExternalDisk();

                // With nothing recorded, only the first detected disk is reported; if none is
                // present, nothing is sent.
                if (String.IsNullOrEmpty(connectionInfo.ExternalDisk))
                {
                    if (usbList.Count > 0)
                    {
                        // "E:" becomes "\\tsclient\E", the path under which the redirected client
                        // drive is reached from the remote session.
                        String driveName = string.Format("\\\\tsclient\\{0}", usbList[0].Replace(":",""));
                        connectionInfo.quamevelLog.logger.Info(string.Format("USB Redirection Drive : {0}", driveName));
                        connectionInfo.LogSystemSend(string.Format("USB Redirection Drive : {0}", driveName));
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.usb = driveName;
                        SendData(MSG_TYPE.UPLOAD_COMPLETED, SerializeVCData());
                        // Recorded so later calls can tell whether this same drive is still
                        // present.
                        connectionInfo.ExternalDisk = usbList[0];
                        isExist = true;
                    }
                    else
                    {
                        isExist = false;
                    }
                }
                else
                {
                    // With a drive recorded, it is checked against the current list; if it is
                    // still there nothing is sent and other new drives are not reported.
                    isExist = false;

                    if (usbList.Count > 0)
                    {
                        foreach (String driveName in usbList)
                        {
                            // Drive names compare ignoring case, so "e:" matches "E:".
                            if (connectionInfo.ExternalDisk.Equals(driveName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                isExist = true;
                            }
                        }
                    }

                    // The recorded drive is gone: the record is cleared and the server receives
                    // "none" so a later arrival is reported again as new.
                    if (!isExist)
                    {
                        connectionInfo.ExternalDisk = String.Empty;
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.usb = "none";
                        SendData(MSG_TYPE.USB_CONNECTION, SerializeVCData());
                    }
                }

            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Parses one JSON message from the channel, first clearing any pending run-app wait for
        /// its GUID, then acts on its msgType; any exception stops the run-app wait and is logged,
        /// and the announcer form is closed in every case.
        /// </summary>
        private void ServerMessageHandling(String serverMsg)
        {
            try
            {
                // Malformed JSON throws here and ends in the catch below.
                VirtualChannelData receiveVirtualChannelData = JsonUtil.DeserializeJson<VirtualChannelData>(serverMsg);

                // Removing the GUID under the lock is what makes the pending timeout callback
                // treat the request as answered.
                if (!String.IsNullOrEmpty(receiveVirtualChannelData.vcGuid))
                {
                    lock (this.vcTimerObj)
                    {
                        this.connectionInfo.VCDictionary.Remove(receiveVirtualChannelData.vcGuid);
                        this.connectionInfo.quamevelLog.logger.Info(string.Format("{0} VCDictionary에서 제거", receiveVirtualChannelData.vcGuid));
                    }
                }

                // Enum.Parse throws ArgumentException for an unknown type name, which the catch
                // handles like any other failure; known types without a case are ignored.
                MSG_TYPE msg_type = (MSG_TYPE)Enum.Parse(typeof(MSG_TYPE), receiveVirtualChannelData.msgType);

                switch (msg_type)
                {
                    // The server's init request is answered in order: the init payload, the local
                    // path, then an external-disk check in the background; only then is the
                    // channel marked connected.
                    case MSG_TYPE.SERVER_INIT:
                        this.SendVirtualChannelInit();
                        // The folder path is concatenated without a separator:
                        // "C:\Users\x\AppData\Local" becomes "C:\Users\x\AppData\LocalLow\NPKI".
                        this.SendNPKIPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"Low\NPKI");

                        Thread externalDeviceThread = new Thread(new ThreadStart(SendExternalDevice));
                        externalDeviceThread.IsBackground = true;
                        externalDeviceThread.SetApartmentState(ApartmentState.STA);
                        externalDeviceThread.Start();

                        // Set last, after the init replies were sent.
                        connectionInfo.IsVirtualChannelConnection = true;
                        break;
                    // Stores the sequence number the server sent; later init payloads read it back
                    // from connectionInfo.
                    case MSG_TYPE.RDP_SEQUENCE_NO:
                        connectionInfo.SequenceNum = receiveVirtualChannelData.sNum;
                        break;
                    // A completed launch ends the run-app wait.
                    case MSG_TYPE.APPLICATION_COMPLETE:
                        {
                            this.connectionInfo.quamevelLog.logger.Info("App 실행을 완료했습니다.");
                            connectionInfo.LogSystemSend("App 실행을 완료했습니다.");
                            this.VC_ReceiveTimerStop();
                        }
                        break;
                    // Unauthorized and not-installed replies also end the wait before the user
                    // sees the message.
                    case MSG_TYPE.PROGRAM_UNAUTHORIZED:
                        {
                            this.VC_ReceiveTimerStop();
                            ExecuteForm.Run_InfoForm(Resources.Program_Unauthorized);
                        }
                        break;
                    case MSG_TYPE.PROGRAM_NOT_SETUP:
                        {
                            this.VC_ReceiveTimerStop();
                            ExecuteForm.Run_WarningForm("E037", Resources.Program_Not_Setup);
                        }
                        break;
                    // Opens a URL sent by the server in the local default handler.
                    case MSG_TYPE.OPEN_URL:
                        {
                            // The server sends "&" escaped as "&amp;", which is undone before the
                            // URL is parsed.
                            string openURL = receiveVirtualChannelData.msgURL.Replace("&amp;", "&");

                            // Only absolute http or https URLs are opened; anything else is
                            // dropped without logging.
                            if (Uri.TryCreate(openURL, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                            {
                                ProcessUtil.ProcessStart(openURL, true);
                            }
                        }
                        break;
                    // Launches one of two local print programs with arguments from the message.
                    case MSG_TYPE.PROSESS_START:
                        {
                            // VM이 실행시킬 수 있는 것은 이 폼이 인쇄에 쓰는 로컬 프로그램(인쇄 도우미, DRF 뷰어)뿐이며, 셸을 거치지 않고 인자와 함께 실행함
                            String[] printPrograms = { String.Format("{0}:\\MelraliaBizon\\DUZONiPLUS\\Virtualprinter\\PDFPrinter.exe", ResourcesUtil.GetSystemDriveLabel()), String.Format("{0}:\\DRDesigner\\VirturePrint\\ViewerStarter.exe", ResourcesUtil.GetSystemDriveLabel()) };

                            if (printPrograms.Contains(receiveVirtualChannelData.msgPath, StringComparer.OrdinalIgnoreCase))
                            {
                                // The path must equal one of the two programs, ignoring case; the
                                // argument string is msgParameter followed directly by
                                // msgPrintFile.
                                ProcessUtil.ProcessStart(receiveVirtualChannelData.msgPath, receiveVirtualChannelData.msgParameter + receiveVirtualChannelData.msgPrintFile, false);
                            }
                            // The request is logged whether or not the path matched.
                            this.connectionInfo.quamevelLog.logger.Info(string.Format("sendFileExcutePath : {0} / param : {1}", receiveVirtualChannelData.msgPath, receiveVirtualChannelData.msgParameter));
                            connectionInfo.LogSystemSend(string.Format("sendFileExcutePath : {0} / param : {1}", receiveVirtualChannelData.msgPath, receiveVirtualChannelData.msgParameter));
                        }
                        break;
                    // Starts a local print job for the file path given in msgParameter.
                    case MSG_TYPE.CC_DOWNLOAD_START:
                        {
                            try
                            {
                                connectionInfo.quamevelLog.logger.Info(string.Format("tsclient를 사용한 Print 시작 : {0}", receiveVirtualChannelData.msgParameter));
                                connectionInfo.LogSystemSend(string.Format("tsclient를 사용한 Print 시작 : {0}", receiveVirtualChannelData.msgParameter));
                                VirtualPrinter virtualPrinter = new VirtualPrinter();
                                virtualPrinter.filepath = receiveVirtualChannelData.msgParameter;
                                Thread printThread = new Thread(new ThreadStart(virtualPrinter.PrintStart));
                                printThread.SetApartmentState(ApartmentState.STA);
                                // A foreground STA thread: the process stays alive until the print
                                // thread finishes.
                                printThread.IsBackground = false;
                                printThread.Start();
                            }
                            catch (Exception ex)
                            {
                                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                            }
                        }
                        break;
                    // Downloads one file from the server to print_temp on the system drive, then
                    // prints it once the transfer channel closes.
                    case MSG_TYPE.SYVIDOR_PRINT_FILECHANNEL:
                        {
                            connectionInfo.quamevelLog.logger.Info("FileChannel을 사용한 Print 시작");
                            connectionInfo.LogSystemSend("FileChannel을 사용한 Print 시작");
                            FileChannelInfo fileChannel_Info = new FileChannelInfo
                            {
                                Type = FileChannelType.SERVERTOCLIENT_PRINT_FILECHANNEL.ToString(),
                                File = receiveVirtualChannelData.msgParameter,
                                FileLength = 0,
                                Path = String.Format("{0}:\\print_temp\\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(receiveVirtualChannelData.msgParameter)),
                                Remove = true
                            };
                            // A count of 1 matches the single transfer, so the waiting thread is
                            // released by its one disconnect signal.
                            countEvent = new CountdownEvent(1);
                            // The target path is queued before the transfer starts, so the WEP
                            // branch of SyviDorPrintFinally finds it after the wait.
                            fileInfoQueue.Enqueue(fileChannel_Info.Path);
                            // The channel type recorded in the info is server-to-client, but the
                            // completion branch is chosen by the WEP type passed here.
                            SyviDorParallel.Invoke(() => this.File_Send(fileChannel_Info, FileChannelType.WEP_PRINT_FILECHANNEL));
                        }
                        break;
                    // Shows the info form with empty text; the finally block of this method closes
                    // the announcer form.
                    case MSG_TYPE.DRAGDROP_START:
                        {
                            ExecuteForm.Run_InfoForm("");
                            break;
                        }
                    case MSG_TYPE.CC_PRINT_UNAUTHORIZED:
                        {
                            ExecuteForm.Run_InfoForm(Resources.Print_Unauthorized);
                        }
                        break;
                    case MSG_TYPE.APPLICATION_RUN_ERROR:
                        {
                            this.VC_ReceiveTimerStop();
                            ExecuteForm.Run_WarningForm("", Resources.Application_Run_Error);
                        }
                        break;
                    // Ends the run-app wait and the session, then warns about the expired session.
                    case MSG_TYPE.SESSION_EXPIRED:
                        {
                            this.VC_ReceiveTimerStop();
                            // 창을 먼저 닫는다 (모달 팝업이 떠 있는 동안 Mono는 다른 폼의 Close를 무시한다)
                            SecureChannel_OnDisconnected(this, (int)CHANNEL_ERROR.SESSION_EXPIRED);
                            ExecuteForm.Run_WarningForm("E034", Resources.Session_Expired);
                        }
                        break;
                    // Queues the remote window's handle and caption, then checks the current
                    // foreground window against it at once.
                    case MSG_TYPE.HANDLE_INFO:
                        {
                            RemoteHandleInfo remoteHandle = new RemoteHandleInfo();
                            remoteHandle.handle = receiveVirtualChannelData.Handle;
                            remoteHandle.caption = receiveVirtualChannelData.Caption;
                            // The queue entry is consumed in Shell_WindowActivated, which runs on
                            // this same thread.
                            remoteHandleQueue.Enqueue(remoteHandle);
                            IntPtr ptr = GetForegroundWindow();

                            // The foreground window can be a local window of a remote application,
                            // whose caption carries the remote marker Shell_WindowActivated looks
                            // for.
                            this.Shell_WindowActivated(ptr);
                        }
                        break;
                    // msgDRdesigner holds a source directory at index 0, the server's update date
                    // at index 1 and file names after that; the local stamp file's first line is
                    // the local date.
                    case MSG_TYPE.DRD_UPDATE_CHECK:
                        {
                            String filePath = String.Format("{0}:\\DRDesigner\\VirturePrint\\DRD_VP_UPDATE.txt", ResourcesUtil.GetSystemDriveLabel());

                            // With no local stamp file the comparison is skipped and a full update
                            // runs.
                            if (new System.IO.FileInfo(filePath.Replace('\\', '/')).Exists)
                            {
                                System.IO.StreamReader drd_Update_Date_File = new System.IO.StreamReader(filePath);
                                // Dates are parsed with Convert.ToDateTime using the current
                                // culture; an unparsable value throws into the catch.
                                DateTime fileRealUpdateDate = Convert.ToDateTime(receiveVirtualChannelData.msgDRdesigner[1]);
                                DateTime fileUpdateDate = Convert.ToDateTime(drd_Update_Date_File.ReadLine());
                                drd_Update_Date_File.Dispose();

                                // When the server date is not later than the local one, the client
                                // is up to date and replies "true" right away.
                                if (DateTime.Compare(fileRealUpdateDate, fileUpdateDate) <= 0)
                                {
                                    connectionInfo.quamevelLog.logger.Info(string.Format("drDesigner 버전이 서버와 일치합니다. : {0}", fileUpdateDate.ToString()));
                                    connectionInfo.LogSystemSend(string.Format("drDesigner 버전이 서버와 일치합니다. : {0}", fileUpdateDate.ToString()));
                                    sendVirtualChannelData = new VirtualChannelData();
                                    sendVirtualChannelData.msgResult = "true";
                                    SendData(MSG_TYPE.DRD_UPDATE_CHECK, SerializeVCData());
                                    // Returning here still runs the finally block, which closes
                                    // the announcer form.
                                    return;
                                }
                            }

                            connectionInfo.quamevelLog.logger.Info("drDesigner 업데이트를 시작합니다.");
                            connectionInfo.LogSystemSend("drDesigner 업데이트를 시작합니다.");
                            // Index 1 is overwritten with the stamp file's name, so the stamp file
                            // is downloaded along with the other files and records the new date.
                            receiveVirtualChannelData.msgDRdesigner[1] = "DRD_VP_UPDATE.txt";
                            String sendfilePath = receiveVirtualChannelData.msgDRdesigner[0];
                            // After removing the directory, [dir, date, a.dll, b.dat] becomes
                            // [DRD_VP_UPDATE.txt, a.dll, b.dat], three transfers from dir\name
                            // into the local print folder.
                            receiveVirtualChannelData.msgDRdesigner.RemoveAt(0);
                            List<FileChannelInfo> drdInfo = new List<FileChannelInfo>();

                            foreach (String msgParameter in receiveVirtualChannelData.msgDRdesigner)
                            {
                                FileChannelInfo fileChannel_Info = new FileChannelInfo
                                {
                                    Type = FileChannelType.SERVERTOCLIENT_PRINT_FILECHANNEL.ToString(),
                                    File = String.Format(@"{0}\{1}", sendfilePath, msgParameter),
                                    FileLength = 0,
                                    Path = String.Format("{0}:\\DRDesigner\\VirturePrint\\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(msgParameter)),
                                    Remove = false
                                };
                                drdInfo.Add(fileChannel_Info);
                            }

                            connectionInfo.quamevelLog.logger.Info(string.Format("drDesigner 파일수 : {0}", drdInfo.Count));
                            connectionInfo.LogSystemSend(string.Format("drDesigner 파일수 : {0}", drdInfo.Count));
                            // The countdown equals the number of transfers, so the waiting threads
                            // run only after every channel has disconnected.
                            countEvent = new CountdownEvent(drdInfo.Count);
                            // Armed before any transfer starts; SyviDorPrintFinally swaps it back
                            // to 0 so only one completion reply is sent.
                            drdUpdateReply = 1;

                            // Each File_Send starts its own waiting thread, so N files mean N
                            // threads released together when the countdown reaches zero.
                            Parallel.ForEach(drdInfo, delegate (FileChannelInfo item)
                            {
                                File_Send(item, FileChannelType.CLIENTTOSERVER_PRINT_FILECHANNEL);
                            });
                        }
                        break;
                    // Downloads each listed file to print_temp and prints it with the program
                    // matching the channel type.
                    case MSG_TYPE.SEND_TO_CLIENT:
                        {
                            // Replaced for this batch; every file's channel signals it once on
                            // disconnect.
                            countEvent = new CountdownEvent(receiveVirtualChannelData.fileChannelInfoList.Count);
                            Parallel.ForEach(receiveVirtualChannelData.fileChannelInfoList, delegate (FileChannelInfo fileChannelInfo)
                            {
                                if (receiveVirtualChannelData.fileChannelType.Equals(FileChannelType.DRF_PRINT_FILECHANNEL.ToString(),StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Only the file name of the server path is kept, under
                                    // print_temp on the system drive.
                                    fileChannelInfo.Path = String.Format("{0}:\\print_temp\\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(fileChannelInfo.Path));
                                    this.File_Send(fileChannelInfo, FileChannelType.DRF_PRINT_FILECHANNEL);
                                    fileInfoQueue.Enqueue(fileChannelInfo.Path);
                                }
                                else if (receiveVirtualChannelData.fileChannelType.Equals(FileChannelType.RDF_PRINT_FILECHANNEL.ToString(), StringComparison.CurrentCultureIgnoreCase))
                                {
                                    fileChannelInfo.Path = String.Format("{0}:\\print_temp\\{1}", ResourcesUtil.GetSystemDriveLabel(), System.IO.Path.GetFileName(fileChannelInfo.Path));
                                    this.File_Send(fileChannelInfo, FileChannelType.RDF_PRINT_FILECHANNEL);
                                    // For RDF files the queued argument is msgParameter, then the
                                    // local path, then a backslash and a double quote, passed to
                                    // the print program as one argument string.
                                    fileInfoQueue.Enqueue(String.Format("{0}{1}\\\"", receiveVirtualChannelData.msgParameter, fileChannelInfo.Path));
                                }
                            });
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // On failure the run-app wait is ended so the timeout does not fire later for the
                // same request.
                this.VC_ReceiveTimerStop();
                ExecuteForm.CloseAnnouncerForm();
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
            finally
            {
                // Runs on every path, including the early return in DRD_UPDATE_CHECK.
                ExecuteForm.CloseAnnouncerForm();
            }
        }
        /// <summary>
        /// Starts one file transfer and a thread that waits for the whole batch and then performs
        /// the follow-up for fileChannelType.
        /// </summary>
        private void File_Send(FileChannelInfo fileChannel_Info, FileChannelType fileChannelType)
        {
            FileChannel fileChannel = new FileChannel(fileChannel_Info);
            fileChannel.OnDisconnected += new SyviDorChannel.OnDisconnectHandler(this.FileChannel_OnDisconnected);
            // The waiting thread is started before OpenChannel, so a channel that disconnects at
            // once still releases it.
            new Thread(SyviDorPrintFinally) { IsBackground = false }.Start(fileChannelType);
            // When the channel disconnects, FileChannel_OnDisconnected signals the shared
            // countdown.
            fileChannel.OpenChannel();
        }

        /// <summary>
        /// Each transfer's disconnect counts down the current batch; a signal after the count
        /// reached zero throws InvalidOperationException, which is only traced.
        /// </summary>
        private void FileChannel_OnDisconnected(object sender, int dis_Code)
        {
            try
            {
                countEvent.Signal();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Runs after the countdown reaches zero and performs the step for the given channel type;
        /// types without a case do nothing.
        /// </summary>
        private void SyviDorPrintFinally(object fileChannelType)
        {
            // A null countdown means no wait at all.
            countEvent?.Wait();

            switch ((FileChannelType)fileChannelType)
            {
                // Interlocked.Exchange returns the previous value and stores 0, so only the first
                // thread sees 1 and goes on to reply.
                case FileChannelType.CLIENTTOSERVER_PRINT_FILECHANNEL:
                    // 파일마다 대기 스레드가 있으므로 완료 응답은 한 스레드만 보낸다
                    if (Interlocked.Exchange(ref drdUpdateReply, 0) == 0)
                    {
                        break;
                    }
                    connectionInfo.quamevelLog.logger.Info("drDesigner 업데이트가 완료되었습니다.");
                    connectionInfo.LogSystemSend("drDesigner 업데이트가 완료되었습니다.");
                    sendVirtualChannelData = new VirtualChannelData();
                    sendVirtualChannelData.msgResult = "true";
                    SendData(MSG_TYPE.DRD_UPDATE_CHECK, SerializeVCData());
                    break;
                // Each DRF thread takes one queued path and opens it with the viewer program; an
                // empty queue means no launch.
                case FileChannelType.DRF_PRINT_FILECHANNEL:
                    {
                        connectionInfo.quamevelLog.logger.Info("DRF 인쇄를 시작합니다.");
                        connectionInfo.LogSystemSend("DRF 인쇄를 시작합니다.");
                        try
                        {
                            // Waits 100 ms before taking the queued path.
                            System.Threading.Thread.Sleep(100);
                            if (fileInfoQueue.TryDequeue(out String drfFile))
                            {
                                ProcessUtil.ProcessStart(String.Format("{0}:\\DRDesigner\\VirturePrint\\ViewerStarter.exe", ResourcesUtil.GetSystemDriveLabel()), drfFile, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            connectionInfo.quamevelLog.logger.Error(ex.ToString());
                        }
                    }
                    break;
                // Each RDF thread takes one queued argument string and passes it to the print
                // program.
                case FileChannelType.RDF_PRINT_FILECHANNEL:
                    {
                        connectionInfo.quamevelLog.logger.Info("RDF 인쇄를 시작합니다.");
                        connectionInfo.LogSystemSend("RDF 인쇄를 시작합니다.");
                        try
                        {
                            if (fileInfoQueue.TryDequeue(out String rdfFile))
                            {
                                ProcessUtil.ProcessStart(String.Format("{0}:\\MelraliaBizon\\DUZONiPLUS\\Virtualprinter\\PDFPrinter.exe", ResourcesUtil.GetSystemDriveLabel()), rdfFile, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            connectionInfo.quamevelLog.logger.Error(ex.ToString());
                        }
                    }
                    break;
                // Takes one queued path straight into the printer object's filepath; with an empty
                // queue no print thread is started.
                case FileChannelType.WEP_PRINT_FILECHANNEL:
                    {
                        VirtualPrinter virtualPrinter = new VirtualPrinter();
                        if (!fileInfoQueue.TryDequeue(out virtualPrinter.filepath))
                        {
                            break;
                        }
                        Thread printThread = new Thread(new ThreadStart(virtualPrinter.PrintStart));
                        printThread.SetApartmentState(ApartmentState.STA);
                        printThread.IsBackground = false;
                        printThread.Start();
                    }
                    break;
                // Both remaining types answer with the same DRD_UPDATE_CHECK "true" reply once
                // their transfers finish.
                case FileChannelType.SERVERTOCLIENT_PRINT_FILECHANNEL:
                    {
                        connectionInfo.quamevelLog.logger.Info("ServerToClient 전송 완료되었습니다.");
                        connectionInfo.LogSystemSend("ServerToClient 전송 완료되었습니다.");
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.msgResult = "true";
                        SendData(MSG_TYPE.DRD_UPDATE_CHECK, SerializeVCData());
                    }
                    break;
                case FileChannelType.CLIENTTOSERVER_PRINT_FILECHANNEL_EX:
                    {
                        connectionInfo.quamevelLog.logger.Info("ClientToServer 전송 완료되었습니다.");
                        connectionInfo.LogSystemSend("ClientToServer 전송 완료되었습니다.");
                        sendVirtualChannelData = new VirtualChannelData();
                        sendVirtualChannelData.msgResult = "true";
                        SendData(MSG_TYPE.DRD_UPDATE_CHECK, SerializeVCData());
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// window message check
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                ///USB 또는 외부저장장치의 연결/해제를 인식한경우에만 처리
                if (m.Msg == (int)WindowsMessageTypes.WM_DEVICECHANGE)
                { 
                    // Only WM_DEVICECHANGE arrivals and completed removals are examined; every
                    // other message goes straight to base.WndProc.
                    switch (m.WParam.ToInt32())
                    {
                        case DBT_DEVICEARRIVAL:
                            // LParam points to a device broadcast header whose device type field
                            // sits at offset 4, after the 4-byte size field; only volume events
                            // are forwarded.
                            if (Marshal.ReadInt32(m.LParam, 4) == DBT_DEVTYP_VOLUME)
                                OnDeviceChange(ref m);
                            break;
                        case DBT_DEVICEREMOVECOMPLETE:
                            if (Marshal.ReadInt32(m.LParam, 4) == DBT_DEVTYP_VOLUME)
                                OnDeviceChange(ref m);
                            break;
                    } 
                }

                // Every message reaches base.WndProc unless an exception occurs first, in which
                // case it is only traced.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 설정한 Balloon Tip 이 종료되었을 경우 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloudAppNotifyIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            // Closing the balloon before the timer fires makes the timer unnecessary, so it is
            // stopped and disposed the same way as in the timer callback.
            if (balloonTipTimer != null)
            {
                balloonTipTimer.Change(Timeout.Infinite, Timeout.Infinite);
                balloonTipTimer.Dispose();
                balloonTipTimer = null;
            }

            CloseBalloonTip();
        }

        /// <summary>
        /// 폼 종료 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_CloudApp_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
                CloseBalloonTip();
                // With the dictionary cleared, a run-app timer that fires later finds no entry and
                // takes the branch that empties RunAppQueue instead of closing again.
                this.connectionInfo.VCDictionary.Clear();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 폼 출력 후 처리되는 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_CloudApp_Shown(object sender, EventArgs e)
        {
            // The connection starts only after the form is shown, so the window handle that later
            // Invoke calls need already exists.
            this.ServerConnection();
        }

        #region Dispose/InitializeComponent
        /// <summary>
        /// Disposes designer components, then the base form; exceptions from the base disposal,
        /// such as from ActiveX children, are swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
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
        /// Sets up a form the user never sees (zero size, zero opacity, minimized, no taskbar
        /// entry) that accepts drops, plus a notify icon whose balloon warns about an old remote
        /// protocol version; it also hooks the closing, shown and drop handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_CloudApp));
            this.CloudAppNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // CloudAppNotifyIcon
            // 
            this.CloudAppNotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.CloudAppNotifyIcon.BalloonTipText = "윈도우의 원격프로토콜 버전이 낮습니다. \r\n클라우드앱 사용 시 끊김 현상이 발생할 수 있습니다.\r\n윈도우 업데이트를 최신으로 진행해주세요.";
            this.CloudAppNotifyIcon.BalloonTipTitle = "CloudApp";
            this.CloudAppNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("CloudAppNotifyIcon.Icon")));
            this.CloudAppNotifyIcon.Text = "CloudApp";
            this.CloudAppNotifyIcon.BalloonTipClosed += new System.EventHandler(this.CloudAppNotifyIcon_BalloonTipClosed);
            // 
            // Form_CloudApp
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
            this.Name = "Form_CloudApp";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "CloudApp";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_CloudApp_FormClosing);
            this.Shown += new System.EventHandler(this.Form_CloudApp_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form_CloudApp_DragDrop);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
