using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MSTSCLib;
using Zalvinor.Quamevel.Library;

namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// VDI 전체 데스크톱 창. VdiChannel의 로컬 포트(VDIPort)로 원격 데스크톱을 연결하고,
    /// 전체 화면에서는 Form_VDIToolbar를 연결 표시줄 대신 띄웁니다.
    /// </summary>
    public class Form_VDI : Form
    {
        #region 멤버

        //서버 IP (VdiChannel 로컬 리스너)
        private readonly String SERVER_IP = "127.0.0.1";
        private readonly Size WINDOW_SIZE = new Size(1280, 800);
        private ConnectionInfo connectionInfo = null;
        private VdiChannel vdiChannel = null;
        private AxMSTSCLib.AxMsRdpClient6NotSafeForScripting rdpClient = null;
        private IMsRdpClientNonScriptable5 ocx5 = null;
        private Form_VDIToolbar form_VDIToolbar = null;
        private bool closeState = false;
        private bool fullScreen = false;

        #endregion

        #region 초기화

        public Form_VDI()
        {
            connectionInfo = ConnectionInfo.Instance();
            GlobalSettingUtil.GlobalTypeWrite(connectionInfo.ServerDomain);

            this.BackColor = Color.Black;
            this.ClientSize = WINDOW_SIZE;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cloud PC";
            this.Shown += new EventHandler(Form_VDI_Shown);
            this.Resize += new EventHandler(Form_VDI_Resize);
            this.FormClosing += new FormClosingEventHandler(Form_VDI_FormClosing);
        }

        /// <summary>
        /// 원격 데스크톱 컨트롤과 툴바를 만듭니다. ShowDialog 직전에 try 없이 호출되므로 예외를 내보내지 않습니다.
        /// </summary>
        public void Init()
        {
            try
            {
                this.rdpClient = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
                this.rdpClient.Dock = DockStyle.Fill;
                this.rdpClient.Name = "rdpClient";
                this.rdpClient.OnConnected += new EventHandler(RdpClient_OnConnected);
                this.rdpClient.OnLoginComplete += new EventHandler(RdpClient_OnLoginComplete);
                this.rdpClient.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(RdpClient_OnDisconnected);
                this.Controls.Add(this.rdpClient);

                this.form_VDIToolbar = new Form_VDIToolbar();
                this.form_VDIToolbar.MaximizedEvent += ToggleFullScreen;
                this.form_VDIToolbar.DoubleClickEvent += ToggleFullScreen;
                this.form_VDIToolbar.MinimizedEvent += VDIToolbar_MinimizedEvent;
                this.form_VDIToolbar.CloseEvent += VDIToolbar_CloseEvent;
                this.form_VDIToolbar.CurrentMonitorMaximizedEvent += VDIToolbar_CurrentMonitorMaximizedEvent;
                this.form_VDIToolbar.AllMonitorMaximizedEvent += VDIToolbar_AllMonitorMaximizedEvent;
                this.form_VDIToolbar.CtrlAltDelEvent += VDIToolbar_CtrlAltDelEvent;
                this.form_VDIToolbar.InfoEvent += VDIToolbar_InfoEvent;
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// VdiChannel 연결
        /// </summary>
        public void ServerConnection()
        {
            try
            {
                vdiChannel = new VdiChannel();
                vdiChannel.OnConnected += new SyviDorChannel.OnConnectHandler(VdiChannel_OnConnected);
                vdiChannel.OnDisconnected += new SyviDorChannel.OnDisconnectHandler(VdiChannel_OnDisconnected);
                vdiChannel.OpenChannel();
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
                this.MSTSCStop();
                this.Close();
            }
        }

        #endregion

        #region VdiChannel 이벤트 처리

        private void VdiChannel_OnConnected(Object sender)
        {
            this.connectionInfo.quamevelLog.logger.Info("VdiChannel과 연결 되었습니다.");
            connectionInfo.LogSystemSend("VdiChannel과 연결 되었습니다.");
            try
            {
                this.Invoke(new MethodInvoker(delegate () { this.MSTSCStart(); }));
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        private void VdiChannel_OnDisconnected(Object sender, int dis_Code)
        {
            this.connectionInfo.quamevelLog.logger.Info("VdiChannel_OnDisconnected : " + dis_Code.ToString());
            connectionInfo.LogSystemSend("VdiChannel_OnDisconnected : " + dis_Code.ToString());
            CloseByDisconnection();
        }

        #endregion

        #region 원격처리

        /// <summary>
        /// VDI 계정과 보안정책(리디렉션)으로 전체 데스크톱 연결을 시작합니다.
        /// </summary>
        private void MSTSCStart()
        {
            int value = Convert.ToInt32(true);

            this.ocx5 = (IMsRdpClientNonScriptable5)rdpClient.GetOcx();
            ocx5.UseMultimon = false;
            ocx5.DisableConnectionBar = true;
            ocx5.RedirectDynamicDevices = true;
            ocx5.RedirectDynamicDrives = true;

            Rectangle screen = Screen.FromControl(this).Bounds;
            rdpClient.RemoteProgram.RemoteProgramMode = false;
            rdpClient.Server = SERVER_IP;
            rdpClient.UserName = connectionInfo.ADInfo.id_VDI;
            rdpClient.AdvancedSettings7.ClearTextPassword = connectionInfo.ADInfo.password_VDI;
            rdpClient.AdvancedSettings7.RDPPort = connectionInfo.VDIPort;
            rdpClient.AdvancedSettings7.SmartSizing = true;
            rdpClient.DesktopWidth = screen.Width;
            rdpClient.DesktopHeight = screen.Height;
            rdpClient.ColorDepth = 32;
            rdpClient.AdvancedSettings7.ContainerHandledFullScreen = 1;
            rdpClient.AdvancedSettings7.DisplayConnectionBar = false;
            rdpClient.AdvancedSettings7.EnableWindowsKey = value;
            rdpClient.SecuredSettings2.KeyboardHookMode = value;
            rdpClient.AdvancedSettings7.EnableAutoReconnect = false;
            rdpClient.AdvancedSettings7.RedirectClipboard = String.Equals(connectionInfo.VDIVMSecurityInfo.ClipSetUp, "Y", StringComparison.CurrentCultureIgnoreCase);
            rdpClient.AdvancedSettings7.RedirectDrives = String.Equals(connectionInfo.VDIVMSecurityInfo.StorageSetUp, "Y", StringComparison.CurrentCultureIgnoreCase);
            rdpClient.AdvancedSettings7.RedirectPrinters = String.Equals(connectionInfo.VDIVMSecurityInfo.PrintSetUp, "Y", StringComparison.CurrentCultureIgnoreCase);
            rdpClient.Connect();

            this.FullScreenMode(screen, false);
        }

        /// <summary>
        /// 원격 프로토콜 종료. 다른 스레드에서도 불리며 여러 번 불러도 됩니다.
        /// </summary>
        public void MSTSCStop()
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                try
                {
                    this.Invoke(new MethodInvoker(this.MSTSCStop));
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
                return;
            }

            try
            {
                this.closeState = true;

                if (this.vdiChannel != null)
                {
                    this.vdiChannel.OnConnected -= new SyviDorChannel.OnConnectHandler(VdiChannel_OnConnected);
                    this.vdiChannel.OnDisconnected -= new SyviDorChannel.OnDisconnectHandler(VdiChannel_OnDisconnected);
                    this.vdiChannel.CloseChannel(0);
                    this.vdiChannel = null;
                }

                if (this.rdpClient != null)
                {
                    this.rdpClient.Disconnect();
                    while (this.rdpClient.Connected != 0)
                    {
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    this.rdpClient.Dispose();
                    this.rdpClient = null;
                }

                if (this.form_VDIToolbar != null)
                {
                    this.form_VDIToolbar.Close();
                    this.form_VDIToolbar.Dispose();
                    this.form_VDIToolbar = null;
                }
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 채널이나 원격 데스크톱이 끊기면 창을 닫습니다. 채널은 CloseChannel의 잠금 안에서 부르므로 창 스레드를 기다리지 않고,
        /// 둘이 함께 끊겨도 먼저 도착한 쪽만 닫습니다.
        /// </summary>
        private void CloseByDisconnection()
        {
            try
            {
                if (!this.closeState)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        if (this.closeState)
                        {
                            return;
                        }
                        this.MSTSCStop();
                        this.Close();
                    }));
                }
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        private void RdpClient_OnConnected(object sender, EventArgs e)
        {
            this.connectionInfo.quamevelLog.logger.Info("VDI Remote Desktop 연결을 완료했습니다.");
            connectionInfo.LogSystemSend("VDI Remote Desktop 연결을 완료했습니다.");
        }

        private void RdpClient_OnLoginComplete(object sender, EventArgs e)
        {
            this.connectionInfo.quamevelLog.logger.Info("VDI Remote Desktop 로그인 완료했습니다.");
            connectionInfo.LogSystemSend("VDI Remote Desktop 로그인 완료했습니다.");
        }

        private void RdpClient_OnDisconnected(object sender, AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEvent e)
        {
            this.connectionInfo.quamevelLog.logger.Info(string.Format("VDI RDP Disconnection Reason : {0}", e.discReason));
            connectionInfo.LogSystemSend(string.Format("VDI RDP Disconnection Reason : {0}", e.discReason));
            CloseByDisconnection();
        }

        #endregion

        #region 화면 처리

        /// <summary>
        /// 테두리 없이 bounds를 덮고, 툴바를 위쪽 가운데에 띄웁니다.
        /// </summary>
        private void FullScreenMode(Rectangle bounds, bool allMonitor)
        {
            if (this.ocx5 != null)
            {
                this.ocx5.UseMultimon = allMonitor;
            }

            this.fullScreen = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Normal;
            this.Bounds = bounds;

            if (this.form_VDIToolbar != null)
            {
                this.form_VDIToolbar.Location = new Point(bounds.X + (bounds.Width - this.form_VDIToolbar.Width) / 2, bounds.Y);
                if (!this.form_VDIToolbar.Visible)
                {
                    this.form_VDIToolbar.Show(this);
                }
                this.form_VDIToolbar.FadeStop();
            }
        }

        /// <summary>
        /// 테두리 있는 창으로 돌아가고 툴바를 숨깁니다.
        /// </summary>
        private void WindowMode()
        {
            this.fullScreen = false;
            this.form_VDIToolbar?.Hide();
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.WindowState = FormWindowState.Normal;
            this.ClientSize = WINDOW_SIZE;
            this.CenterToScreen();
        }

        private void ToggleFullScreen()
        {
            if (this.fullScreen)
            {
                this.WindowMode();
            }
            else
            {
                this.FullScreenMode(Screen.FromControl(this).Bounds, false);
            }
        }

        private void VDIToolbar_MinimizedEvent()
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// 툴바의 클릭 처리가 끝난 뒤 닫습니다 (FormClosing에서 MSTSCStop).
        /// </summary>
        private void VDIToolbar_CloseEvent()
        {
            this.BeginInvoke(new MethodInvoker(this.Close));
        }

        private void VDIToolbar_CurrentMonitorMaximizedEvent()
        {
            this.FullScreenMode(Screen.FromControl(this).Bounds, false);
        }

        private void VDIToolbar_AllMonitorMaximizedEvent()
        {
            this.FullScreenMode(SystemInformation.VirtualScreen, true);
        }

        /// <summary>
        /// Ctrl+Alt+Del 스캔코드를 누름 3개, 뗌 3개 순서로 원격 세션에 보냅니다.
        /// </summary>
        private void VDIToolbar_CtrlAltDelEvent()
        {
            try
            {
                bool[] keyUp = new bool[] { false, false, false, true, true, true };
                int[] keyData = new int[] { 0x1D, 0x38, 0x53, 0x53, 0x38, 0x1D };
                this.rdpClient?.Focus();
                this.ocx5?.SendKeys(keyData.Length, keyUp, keyData);
            }
            catch (Exception ex)
            {
                this.connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        private void VDIToolbar_InfoEvent()
        {
            using (Form_VDIInfo form_VDIInfo = new Form_VDIInfo())
            {
                form_VDIInfo.StartPosition = FormStartPosition.CenterScreen;
                form_VDIInfo.TopMost = true;
                form_VDIInfo.ShowDialog(this);
            }
        }

        #endregion

        #region 폼 이벤트

        private void Form_VDI_Shown(object sender, EventArgs e)
        {
            this.ServerConnection();
        }

        /// <summary>
        /// 창 모드에서 최대화하면 전체 화면으로 바꿉니다.
        /// </summary>
        private void Form_VDI_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.FullScreenMode(Screen.FromControl(this).Bounds, false);
            }
        }

        private void Form_VDI_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.MSTSCStop();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        #endregion
    }
}
