/*
 * Hosts the remote-session windows and the status, warning and info dialogs. Each starter Form
 * creates its session form in its constructor and shows it modally, with itself as owner, in
 * Start. In Stop it calls MSTSCStop, closes the session form through Invoke on that form's thread,
 * disposes it, and then disposes the starter. ExecuteForm keeps one shared status form shown on an
 * STA background thread. It shows each warning or info message on a new foreground STA thread
 * guarded by a named mutex, so only one of each kind is open at a time.
 */
using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// Sized to nothing, borderless, minimized and kept off the taskbar, so the session form it
    /// owns is the only window seen.
    /// </summary>
    class CloudAppStarter : Form
    {
        public Form_CloudApp form_CloudApp;

        private System.ComponentModel.IContainer components;

        public CloudAppStarter()
        {
            InitializeComponent();

            form_CloudApp = null;
            form_CloudApp = new Form_CloudApp();
        }

        /// <summary>
        /// Blocks in ShowDialog until the session form closes, then disposes this starter even if
        /// Init or the dialog throws. STAThread only takes effect on an entry point, so the calling
        /// thread's apartment is what counts here.
        /// </summary>
        [STAThread]
        public void Start_SyviDorMSTSC()
        {
            try
            {
                form_CloudApp.Init();
                form_CloudApp.ShowDialog(this);
            }
            finally
            {
                this.Dispose(true);
            }
        }

        public void Stop_SyviDorMSTSC()
        {
            try
            {
                if (form_CloudApp != null)
                {
                    form_CloudApp.MSTSCStop();
                    // On the form's own thread; Hide ends its modal loop also when another modal window keeps Close from acting.
                    form_CloudApp.Invoke(new MethodInvoker(() => { form_CloudApp.Close(); form_CloudApp.Hide(); }));

                    // The close and the hide have already run when Invoke returns; this one-second
                    // pause comes before the form is disposed.
                    System.Threading.Thread.Sleep(1000);

                    form_CloudApp.Dispose();
                    form_CloudApp = null;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            finally
            {
                this.Dispose(true);
            }
        }

        /// <summary>
        /// Exceptions from the base Form's Dispose are swallowed, so the finally blocks in Start
        /// and Stop, which may both dispose this starter, do not throw from that call; exceptions
        /// from the container's Dispose are not caught.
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
            catch { }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CloudAppStarter));
            this.SuspendLayout();
            this.ClientSize = new Size(0, 0);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CloudAppStarter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = FormWindowState.Minimized;
            this.ResumeLayout(false);
        }
    }
    /// <summary>
    /// Works like CloudAppStarter, except that Start does not dispose the starter, and Stop invokes
    /// Close alone with no Hide or pause and drops its exceptions without tracing. Without
    /// InitializeComponent, it keeps the default form settings.
    /// </summary>
    class PlatformManagerStarter : Form
    {
        public Form_PlatformManager form_PlatformManager;

        public PlatformManagerStarter()
        {
            form_PlatformManager = null;
            form_PlatformManager = new Form_PlatformManager();
        }

        [STAThread]
        public void Start_PlatformManagerMSTSC()
        {
            form_PlatformManager.Init();
            form_PlatformManager.ShowDialog(this);
        }

        public void Stop_PlatformManagerMSTSC()
        {
            try
            {
                if (form_PlatformManager != null)
                {
                    form_PlatformManager.MSTSCStop();
                    form_PlatformManager.Invoke(new MethodInvoker(form_PlatformManager.Close));
                    form_PlatformManager.Dispose();
                    form_PlatformManager = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Dispose(true);
            }
        }
    }
    /// <summary>
    /// Start disposes the session form, not the starter, once ShowDialog returns, and leaves
    /// form_VDI set; Stop follows PlatformManagerStarter.
    /// </summary>
    class VDIStarter : Form
    {
        public Form_VDI form_VDI;

        public VDIStarter()
        {
            form_VDI = null;
            form_VDI = new Form_VDI();
        }
        public void Start_SyviDorVdiMSTSC()
        {
            form_VDI.Init();
            form_VDI.ShowDialog(this);
            form_VDI?.Dispose();
        }

        public void Stop_SyviDorVdiMSTSC()
        {
            try
            {
                if (form_VDI != null)
                {
                    form_VDI.MSTSCStop();
                    form_VDI.Invoke(new MethodInvoker(form_VDI.Close));
                    form_VDI.Dispose();
                    form_VDI = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Dispose(true);
            }
        }
    }
    /// <summary>
    /// Process-wide holder of the dialogs: form_Connection is made once and reused, while each
    /// warning or info call builds a new form.
    /// </summary>
    public static class ExecuteForm
    {
        private static Form_Connection form_Connection = null;
        private static Form_Warning form_Warning = null;
        private static Form_Info form_Info = null;
        private static ConnectionInfo connectionInfo => ConnectionInfo.Instance();
        private static readonly object formLockObj = new object();

        public static void CloseAnnouncerForm()
        {
            try
            {
                // 숨긴 창의 스레드는 끝나므로 보이는 동안만 (끝난 스레드에 Invoke 하면 돌아오지 않는다)
                if ((form_Connection?.IsHandleCreated ?? false) && form_Connection.Visible)
                {
                    form_Connection?.Invoke(
                        new MethodInvoker(() =>
                        {
                            form_Connection?.Hide();
                        }));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Unlike CloseAnnouncerForm, it checks only that the handle exists, not that the form is
        /// visible; any exception is swallowed.
        /// </summary>
        public static void CloseReconnectionForm()
        {
            try
            {
                if (form_Connection?.IsHandleCreated ?? false)
                {
                    form_Connection?.Invoke(
                        new MethodInvoker(() =>
                        {
                            form_Connection?.Hide();
                        }));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Under formLockObj, makes the status form on first use and, if it is not visible, shows
        /// it modally on a new STA background thread, which will not keep the process running.
        /// </summary>
        [STAThread]
        public static void Run_StatusForm()
        {
            try
            {
                lock (formLockObj)
                {
                    if (form_Connection == null)
                    {
                        form_Connection = new Form_Connection(connectionInfo?.ServerDomain)
                        {
                            TopMost = true,
                            TopLevel = true
                        };
                    }

                    if (!form_Connection.Visible)
                    {
                        System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
                        {
                            try
                            {
                                form_Connection.ShowDialog();
                            }
                            catch (Exception)
                            {
                            }
                        }))
                        {
                            IsBackground = true
                        };
                        thread.SetApartmentState(System.Threading.ApartmentState.STA);
                        thread.Start();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the status form first, then shows the warning on a new foreground STA thread,
        /// which keeps the process alive until the dialog is closed.
        /// </summary>
        public static void Run_WarningForm(string title, string msg)
        {
            try
            {
                CloseAnnouncerForm();

                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
                {
                    // The mutex is requested as owned. If it already exists, bCreateNew is false
                    // and the thread ends without showing anything, so a warning raised while
                    // another is open is dropped, not queued.
                    using (System.Threading.Mutex mutex = new System.Threading.Mutex(true, "Run_WaringForm", out bool bCreateNew))
                    {
                        if (bCreateNew)
                        {
                            using (form_Warning = new Form_Warning(title, msg, connectionInfo?.ServerDomain))
                            {
                                form_Warning.TopMost = true;
                                form_Warning.TopLevel = true;
                                form_Warning.ShowDialog();
                                mutex.ReleaseMutex();
                            }
                        }
                    }
                }));
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = false;
                thread.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as Run_WarningForm but with its own mutex name, so an info and a warning can be
        /// open together, and the status form is not hidden first.
        /// </summary>
        public static void Run_InfoForm(string msg)
        {
            try
            {
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
                {
                    using (System.Threading.Mutex mutex = new System.Threading.Mutex(true, "Run_InfoForm", out bool bCreateNew))
                    {
                        if (bCreateNew)
                        {
                            using (form_Info = new Form_Info(msg, connectionInfo?.ServerDomain))
                            {
                                form_Info.TopMost = true;
                                form_Info.TopLevel = true;
                                form_Info.ShowDialog();
                                mutex.ReleaseMutex();
                            }
                        }
                    }
                }));
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = false;
                thread.Start();
            }
            catch (Exception)
            {
            }
        }
    }
}
