using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library;
using Resources = Zalvinor.Quamevel.Library.Properties.Resources;

namespace Starter.Tests
{
    /// <summary>
    /// The PreData, PlatformManager and VDI sessions the web page opens through the Starter, what the VM side sends
    /// to a session, and DownLoadFiles.
    /// </summary>
    [Collection("Starter")]
    public class SessionTests : IDisposable
    {
        /// <summary>A PreData window whose session ended stays open (only a log-off closes it).</summary>
        public void Dispose()
        {
            StarterFixture.CloseForms(x => x is Form_PreDataMSTSC);
        }

        private static readonly string Tools = Path.Combine(Path.GetTempPath(), "session-tests-" + Guid.NewGuid().ToString("N"));
        private readonly StarterFixture f;

        public SessionTests(StarterFixture fixture)
        {
            f = fixture;
        }

        private string[] With(params string[] more) => f.Alice.Concat(more).ToArray();

        private string[] PreData => With("Year=2023", "Gisu=12", "PreGisu=11", "Ccode=C100", "Cname=Acme");

        /// <summary>A shell script standing where a program is expected; it appends its arguments to path.args.</summary>
        private static string Recorder(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" >> \"$0.args\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path + ".args";
        }

        /// <summary>The Starter's answer as it is (some answers are not JSON).</summary>
        private string Raw(string method, params string[] nameValues)
        {
            string command = StarterFixture.Command(method, nameValues);
            return (string)f.Starter.Invoke(new Func<string>(() => f.Starter.FunctionProxy(command)));
        }

        private static T OpenForm<T>(Func<T, bool> which = null) where T : Form
        {
            T form = null;
            Assert.True(StarterFixture.WaitFor(() => (form = Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible && (which == null || which(x)))) != null, 10000), typeof(T).Name + " did not open");
            return form;
        }

        private static void Click(Control control) =>
            control.Invoke(new MethodInvoker(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty })));

        /// <summary>The message of the popup (Form_Info, Form_Warning) that opens; then closes it.</summary>
        private static string Popup()
        {
            Form popup = null;
            Assert.True(StarterFixture.WaitFor(() => (popup = Application.OpenForms.OfType<Form_Warning>().FirstOrDefault(x => x.Visible)) != null, 10000), "no popup");
            string message = (string)popup.Invoke(new Func<string>(() => popup.Controls.Find("label_Msg", true)[0].Text));
            // Its OK button's DialogResult, as a click gives it (Mono skips a Close while a later modal window is up).
            popup.Invoke(new MethodInvoker(() => popup.DialogResult = DialogResult.OK));
            // A popup is shown only while no other one holds its mutex, which its thread keeps a moment after closing.
            string mutex = popup is Form_Info ? "Run_InfoForm" : "Run_WaringForm";
            Assert.True(StarterFixture.WaitFor(() => { using (new System.Threading.Mutex(false, mutex, out bool free)) return free; }, 5000));
            return message;
        }

        /// <summary>Waits until the disconnection the program started (its log line) has finished: they run one at a time.</summary>
        private void AwaitDisconnection(string closeType, int mark)
        {
            Assert.True(f.WaitLog("closeType : " + closeType, mark));
            f.Call("Disconnection", "Type=UserDisconnect", "Agent=CloudApp");
        }

        private void OpenPreData()
        {
            int mark = f.Mark;
            Assert.Equal("true", (string)f.Call("ConnectionPreData", PreData)["resultMsg"]);
            Assert.True(f.WaitLog("PRE_DATA_CLIENT_RUN", mark));
        }

        [Fact]
        public void ConnectionPreDataOpensThePastDataSessionOnceAndItsLogOffEndsIt()
        {
            f.Disconnect();
            int mark = f.Mark;

            Assert.Equal("true", (string)f.Call("ConnectionPreData", PreData)["resultMsg"]);
            Assert.True(f.WaitLog("method=getAdUserAccountForSmartaOldData clientId=tok-alice", mark));
            Assert.True(f.WaitLog("PreData#", mark, "connected alice"));
            // A second request while the session starts opens no second one.
            Assert.DoesNotContain("\"resultMsg\":\"true\"", Raw("ConnectionPreData", PreData));
            Assert.True(f.WaitLog("\"PreDataYear\":\"2023\"", mark, "<- 1|", "\"DefaultGisu\":\"12\"", "\"PreDataGisu\":\"11\"", "\"PreDataCcode\":\"C100\"", "\"PreDataCname\":\"Acme\"", "\"adID\":\"QUAMEVEL\\\\predata\""));
            Assert.True(f.WaitLog("PRE_DATA_CLIENT_RUN", mark));
            Assert.True(StarterFixture.WaitFor(() => Raw("ConnectionPreData", PreData).Contains("과거데이터조회 초기화가 완료된 상태입니다."), 5000));
            Assert.Equal("E026", (string)f.Call("ExecutePreDataSmartA", PreData)["resultCode"]);

            // Logged in elsewhere: the session ends, and the next request opens a new one.
            mark = f.Mark;
            f.ToVm("PreData SESSIONLOGIN");
            Assert.True(f.WaitLog("PreData#", mark, " closed"));
            AwaitDisconnection("PreDataSessionClose", mark);
            Assert.True(StarterFixture.WaitFor(() => Raw("ConnectionPreData", PreData).Contains("\"resultMsg\":\"true\""), 5000));
            Assert.True(f.WaitLog("PRE_DATA_CLIENT_RUN", mark));

            // The user's log-off logs the PreData account off at the VM and closes the session window.
            Form_PreDataMSTSC window = OpenForm<Form_PreDataMSTSC>();
            mark = f.Mark;
            Assert.Equal("true", (string)f.Call("Disconnection", "Type=PreData_UserLogOff", "Agent=PreDataSmartA")["resultMsg"]);
            Assert.True(f.WaitLog("PreData LOGOFF handshake from alice (predata)", mark));
            Assert.True(f.WaitLog("PreData LOGOFF predata: 1 session(s) logged off", mark));
            Assert.True(StarterFixture.WaitFor(() => window.IsDisposed, 10000));
        }

        [Fact]
        public void ConnectionPreDataIsRefusedWhileAnotherUserHoldsThePastDataVm()
        {
            int mark = f.Mark;
            Process bob = Process.Start(new ProcessStartInfo("mono", Path.Combine(StarterFixture.Bin, "Zalvinor.Quamevel.Starter.exe")) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            try
            {
                bob.StandardInput.WriteLine(StarterFixture.Command("ConnectionPreData", PreData.Select(x => x.Replace("rk-alice-0001", "rk-bob-0002").Replace("alice", "bob")
                    .Replace("EmployeeNo=1001", "EmployeeNo=1002").Replace("Year=2023", "Year=2022")).ToArray()));
                bob.StandardInput.Flush();
                Assert.True(f.WaitLog("PRE_DATA_CLIENT_RUN", mark, "\"PreDataYear\":\"2022\""));

                Assert.Equal("true", (string)f.Call("ConnectionPreData", PreData)["resultMsg"]);
                Assert.True(f.WaitLog("PreData busy: bob holds predata, answered PreData to alice", mark));
                Assert.True(f.WaitLog("method=getExSmartaUserStatus clientId=tok-alice", mark));
                Assert.Equal("Bob 사용자가 접속중입니다. 접속을 종료한 후 사용할 수 있습니다.", Popup());
                AwaitDisconnection("PreDataSessionClose", mark);
            }
            finally
            {
                bob.StandardInput.Close();
                bob.WaitForExit(20000);
            }
        }

        [Fact]
        public void ConnectionPlatformManagerOpensThePlatformManagerAndRunsItsApps()
        {
            int mark = f.Mark;

            Assert.Equal("true", (string)f.Call("ConnectionPlatformManager", With("AppID=pm-app"))["resultMsg"]);
            Assert.True(f.WaitLog("method=getAdUserAccountForPM clientId=tok-alice", mark));
            Assert.True(f.WaitLog("PlatformManager SC handshake from alice (alice)", mark));
            Assert.True(f.WaitLog("-> {\"msgType\":\"INIT\"}", mark));
            Assert.True(f.WaitLog("\"appID\":\"pm-app\"", mark, "<- 1|", "\"rKey\":\"rk-alice-0001\""));
            Assert.True(f.WaitLog("-> {\"msgType\":\"SM_END\",\"appID\":\"pm-app\"}", mark));

            // Once it runs, a second request runs the platform manager app in it, as ExecutePlatformManager runs others.
            mark = f.Mark;
            Assert.True(StarterFixture.WaitFor(() => (string)f.Call("ConnectionPlatformManager", With("AppID=pm-app"))["resultMsg"] == "true" && f.WaitLog("\"appID\":\"124\"", mark, "<- 24|"), 5000));
            Assert.Equal("true", (string)f.Call("ExecutePlatformManager", With("AppID=pm-app2", "Location=platform"))["resultMsg"]);
            Assert.True(f.WaitLog("\"appID\":\"pm-app2\"", mark, "<- 24|"));
            Assert.True(f.WaitLog("-> {\"msgType\":\"SM_END\",\"appID\":\"pm-app2\"}", mark));

            // The platform manager's own policy (drives not redirected) applies, not the app VM's; a reconnection ends
            // the remote desktop, then the same window opens a new channel and remote desktop.
            Form_PlatformManager pm = OpenForm<Form_PlatformManager>();
            Func<bool> redirectDrives = () => ((AxMSTSCLib.AxMsRdpClient9NotSafeForScripting)typeof(Form_PlatformManager)
                .GetField("rdpClient10", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pm)).AdvancedSettings9.RedirectDrives;
            Assert.False(redirectDrives());
            mark = f.Mark;
            Assert.True(pm.BeginInvoke(new MethodInvoker(pm.RDPReConnection)).AsyncWaitHandle.WaitOne(20000));
            Assert.True(f.WaitLog("PlatformManager SC handshake from alice (alice)", mark));
            Assert.True(f.WaitLog("-> {\"msgType\":\"SM_END\",\"appID\":\"pm-app\"}", mark));
            Assert.False(pm.IsDisposed || redirectDrives());

            // FIN from the VM closes it; the next request opens it again.
            mark = f.Mark;
            f.ToVm("PlatformManager FIN");
            Assert.True(f.WaitLog("PlatformManager#", mark, " closed"));
            Assert.Equal(Resources.Page_Refresh, Popup());
            AwaitDisconnection("ExceptionClose", mark);
            Assert.Equal("true", (string)f.Call("ConnectionPlatformManager", With("AppID=pm-app"))["resultMsg"]);
            Assert.True(f.WaitLog("PlatformManager SC handshake from alice (alice)", mark));
        }

        [Fact]
        public void ExecuteVDIOpensTheCloudPcWithItsToolbar()
        {
            f.Connect();
            int mark = f.Mark;

            Assert.Equal("true", (string)f.Call("ExecuteVDI", "VmIP=127.0.0.1")["resultMsg"]);
            Assert.True(f.WaitLog("method=getUserDistVDIVmList clientId=tok-alice", mark, "\"VDIIP\":\"127.0.0.1\""));
            Assert.True(f.WaitLog("VDI PROXY handshake from alice (alice)", mark));
            Form_VDIToolbar toolbar = OpenForm<Form_VDIToolbar>();
            Form_VDI vdi = OpenForm<Form_VDI>();
            Assert.Equal(FormBorderStyle.None, vdi.FormBorderStyle);

            // The maximise button toggles between a window and full screen; the menu's current-monitor item goes full screen.
            Click(toolbar.Controls.Find("imageButton_Maximized", true)[0]);
            Assert.Equal(FormBorderStyle.Sizable, vdi.FormBorderStyle);
            Assert.False(toolbar.Visible);
            ToolStripMenuItem menu = (ToolStripMenuItem)((MenuStrip)toolbar.Controls.Find("menuStrip_VDI", true)[0]).Items[0];
            toolbar.Invoke(new MethodInvoker(() => menu.DropDownItems.Find("ToolStripMenuItem_CurrentMonitor", true)[0].PerformClick()));
            Assert.Equal(FormBorderStyle.None, vdi.FormBorderStyle);
            Assert.True(toolbar.Visible);

            toolbar.BeginInvoke(new MethodInvoker(() => menu.DropDownItems.Find("toolStripMenuItem_Info", true)[0].PerformClick()));
            OpenForm<Form_VDIInfo>();
            StarterFixture.CloseForms(x => x is Form_VDIInfo);

            mark = f.Mark;
            Click(toolbar.Controls.Find("imageButton_Close", true)[0]);
            Assert.True(f.WaitLog("VDI#", mark, " closed"));
            Assert.True(StarterFixture.WaitFor(() => vdi.IsDisposed, 5000));
            Assert.Equal("true", (string)f.Call("ExecuteVDI", "VmIP=127.0.0.1")["resultMsg"]);
            Assert.True(f.WaitLog("VDI PROXY handshake from alice (alice)", mark));

            // The VM dropping the session (remote desktop and channel at once) closes it; the Starter still answers and reopens it.
            vdi = OpenForm<Form_VDI>(x => !x.IsDisposed);
            toolbar = OpenForm<Form_VDIToolbar>(x => !x.IsDisposed);
            f.ToVm("CLOSE VDI");
            Assert.True(StarterFixture.WaitFor(() => vdi.IsDisposed && toolbar.IsDisposed, 10000));
            Assert.True(f.Connected);
            mark = f.Mark;
            Assert.Equal("true", (string)f.Call("ExecuteVDI", "VmIP=127.0.0.1")["resultMsg"]);
            Assert.True(f.WaitLog("VDI PROXY handshake from alice (alice)", mark));

            // Ending the session closes the Cloud PC too.
            vdi = OpenForm<Form_VDI>(x => !x.IsDisposed);
            mark = f.Mark;
            f.Disconnect();
            Assert.True(f.WaitLog("VDI#", mark, " closed"));
            Assert.True(StarterFixture.WaitFor(() => vdi.IsDisposed, 5000));
        }

        /// <summary>
        /// Each form's names for what the VM asks: open a URL, start a program, print through \\tsclient, print a file
        /// sent through FileChannel, send files to print or view (with the form's own file-channel type names), check the
        /// DRDesigner files; then the popups. The prints go through the built PDFPrinter and its gsprint stand-in.
        /// </summary>
        [Theory]
        [InlineData("CloudApp", "OPEN_URL PROSESS_START CC_DOWNLOAD_START SYVIDOR_PRINT_FILECHANNEL SEND_TO_CLIENT DRD_UPDATE_CHECK PROGRAM_UNAUTHORIZED PROGRAM_NOT_SETUP APPLICATION_RUN_ERROR CC_PRINT_UNAUTHORIZED SESSION_EXPIRED HANDLE_INFO RDF_PRINT_FILECHANNEL DRF_PRINT_FILECHANNEL")]
        [InlineData("PreData", "PROGRAM_RUN_URL PROGRAM_RUN_PROCESS POST_Tsprint_Data_CLIENT POST_PDF_Data_CLIENT FILE_TRANSFER_PROTOCOL DRDESIGNER_UPDATE UNAUTHORIZED SETUP APPLICATION_RUN_ERROR UnAuthorized_Print SESSION_EXPIRED DROP_HANDLE VirtualPDF VirtualDRF")]
        [InlineData("PlatformManager", "OEM_AUNTHENTICATION_URL SERVER_FILE_EXCUTE SERVER_FILE_PRINT_CMD SERVER_REPORT_PRINT_INFO CM_BEGIN_UPDATEDRDESIGNER SM_RES_UPDATEDRDESIGNER SM_ERR_HASH SM_ERR_REQAPPDOWN CM_REQ_APP_DOWN_FAIL SERVER_ERR_REPORT_PRINT_INFO EXPIRED_SESSION SM_DRAG_N_DROP RdfPrint DrfPrint")]
        public void ServerMessagesAreHandledOnTheClient(string kind, string names)
        {
            string[] n = names.Split(' ');
            f.Connect(); // FileChannel reaches the VM through the CloudApp session's address and account
            if (kind == "PreData")
                OpenPreData();
            if (kind == "PlatformManager")
            {
                int m = f.Mark;
                Assert.Equal("true", (string)f.Call("ConnectionPlatformManager", With("AppID=pm-app"))["resultMsg"]);
                Assert.True(f.WaitLog("SM_END", m));
            }
            string dir = Path.Combine(Tools, kind);
            // Mono runs a shell-opened name that is a program at that path (its xdg-open fallback never runs here),
            // so a recorder named as the URL under the working folder sees the URL opened.
            string url = Recorder(Path.Combine(dir, "http:/127.0.0.1/notice?a=1&b=2"));
            string file = Recorder(Path.Combine(dir, "file:/etc/passwd"));
            string tool = Recorder(Path.Combine(dir, "tool.sh"));
            string viewer = Recorder(Path.Combine(dir, "C:/DRDesigner/VirturePrint/ViewerStarter.exe"));
            string printerDir = Path.Combine(dir, "C:/MelraliaBizon/DUZONiPLUS/Virtualprinter");
            Directory.CreateDirectory(printerDir);
            foreach (string built in Directory.GetFiles(Path.Combine(StarterFixture.Root, "PDFPrinter/bin/Debug")))
                File.Copy(built, Path.Combine(printerDir, Path.GetFileName(built)));
            string sample = Path.Combine(StarterFixture.Root, "stubs/VmAgent/files/sample.pdf");
            File.Copy(sample, Path.Combine(dir, "job.pdf"));
            Directory.CreateDirectory(Path.Combine(dir, "C:/Users/alice"));
            File.Copy(sample, Path.Combine(dir, "C:/Users/alice/winjob.pdf"));
            Environment.SetEnvironmentVariable("GSPRINT_OUT", Path.Combine(dir, "out"));
            Func<string, bool> printed = page => StarterFixture.WaitFor(() => File.Exists(Path.Combine(dir, "out", page + "_1-end_portrait_01.png")), 20000);
            string cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = dir;
                // A remote window's handle for drag and drop needs user32 and OLE, which this machine lacks; the session goes on.
                f.ToVm(kind + " " + n[11] + " {\"Handle\":\"1\",\"Caption\":\"x\"}");
                f.ToVm(kind + " " + n[0] + " {\"msgURL\":\"file:///etc/passwd\"}");
                f.ToVm(kind + " " + n[0] + " {\"msgURL\":\"http://127.0.0.1/notice?a=1&amp;b=2\"}");
                Assert.True(StarterFixture.WaitFor(() => File.Exists(url), 10000));
                Assert.False(File.Exists(file));

                // A form starts only the print programs it uses itself, named by their Windows paths.
                f.ToVm(kind + " " + n[1] + " {\"msgPath\":\"" + dir + "/tool.sh\",\"msgParameter\":\"-open \",\"msgPrintFile\":\"a.pdf\"}");
                f.ToVm(kind + " " + n[1] + " {\"msgPath\":\"C:\\\\DRDesigner\\\\VirturePrint\\\\ViewerStarter.exe\",\"msgParameter\":\"-open \",\"msgPrintFile\":\"a.pdf\"}");
                Assert.True(StarterFixture.WaitFor(() => File.Exists(viewer), 10000));
                Assert.Equal("-open a.pdf", File.ReadAllText(viewer).Trim());
                Assert.False(File.Exists(tool));
                File.Delete(viewer);

                f.ToVm(kind + " " + n[2] + " {\"msgParameter\":\"job.pdf\"}");
                Assert.True(printed("default/job"));
                f.ToVm(kind + " " + n[2] + " {\"msgParameter\":\"C:\\\\Users\\\\alice\\\\winjob.pdf\"}");
                Assert.True(printed("default/winjob"));
                f.ToVm(kind + " " + n[3] + " {\"msgParameter\":\"C:\\\\reports\\\\sample.pdf\"}");
                Assert.True(printed("default/sample"));
                Assert.Equal(File.ReadAllBytes(sample), File.ReadAllBytes(Path.Combine(dir, "C:/print_temp/sample.pdf")));
                // The VM's print options end in an opening \" that the form closes after the path.
                string sent = "{\"msgParameter\":\"-printer \\\\\\\"Office\\\\\\\" -colour \\\\\\\"\",\"fileChannelInfoList\":[{\"Type\":\"ServerToClient\",\"File\":\"C:\\\\reports\\\\sample.pdf\",\"Path\":\":\\\\print_temp\\\\";
                f.ToVm(kind + " " + n[4] + " " + sent + "report.pdf\"}],\"fileChannelType\":\"" + n[12] + "\"}");
                Assert.True(printed("Office/report"));
                f.ToVm(kind + " " + n[4] + " " + sent + "drf.pdf\"}],\"fileChannelType\":\"" + n[13] + "\"}");
                Assert.True(StarterFixture.WaitFor(() => File.Exists(viewer), 10000));
                Assert.Equal("C:/print_temp/drf.pdf", File.ReadAllText(viewer).Trim());

                // DRDesigner: the listed files and the update date file come through FileChannel, then the VM is told.
                int mark = f.Mark;
                f.ToVm(kind + " " + n[5] + " {\"msgDRdesigner\":[\"C:\\\\drd\",\"2024-01-01\",\"sample.pdf\"]}");
                Assert.True(f.WaitLog("<- 15|", mark, "\"msgResult\":\"true\""));
                Assert.Equal("2024-01-01", File.ReadAllText(Path.Combine(dir, "C:/DRDesigner/VirturePrint/DRD_VP_UPDATE.txt")).Trim());
                Assert.True(File.Exists(Path.Combine(dir, "C:/DRDesigner/VirturePrint/sample.pdf")));
                // Up to date: an older date on the VM fetches nothing.
                mark = f.Mark;
                f.ToVm(kind + " " + n[5] + " {\"msgDRdesigner\":[\"C:\\\\drd\",\"2023-06-01\",\"sample.pdf\"]}");
                Assert.True(f.WaitLog("<- 15|", mark, "\"msgResult\":\"true\""));
                Assert.DoesNotContain(f.LogFrom(mark), l => l.Contains("FileChannel"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }

            // One popup at a time: Mono's text drawing is not safe on two UI threads at once.
            string[] messages = { Resources.Program_Unauthorized, Resources.Program_Not_Setup, Resources.Application_Run_Error, Resources.Print_Unauthorized };
            for (int i = 0; i < messages.Length; i++)
            {
                f.ToVm(kind + " " + n[6 + i]);
                Assert.Equal(messages[i], Popup());
            }
            int closed = f.Mark;
            f.ToVm(kind + " " + n[10]);
            Assert.Equal(Resources.Session_Expired, Popup());
            Assert.True(f.WaitLog(kind + "#", closed, " closed"));
            AwaitDisconnection("SessionExpired", closed);
        }

        [Fact]
        public void DownLoadFilesSavesThePortalsFileOrZipWhereTheUserChooses()
        {
            f.Connect();
            string dir = Path.Combine(Tools, "download");
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            Environment.SetEnvironmentVariable("CYNEBEX_RECORD", Path.Combine(dir, "record.txt"));
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MelraliaISS\CRPIMON").SetValue("ProductVersion", "1.0");
            string portal = "http://127.0.0.1:" + f.PortalPort + "/ctx/";

            Assert.Equal("True", (string)f.Call("DownLoadFiles", "zipURL=" + portal + "files/sample.txt", "Param=", "isMultiFile=false")["resultMsg"]);
            Form dialog = OpenForm<Form>(x => x.GetType().Name == "DialogForm");
            FileDialog save = (FileDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            dialog.Invoke(new MethodInvoker(() =>
            {
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(save)).Text = Path.Combine(dir, "one.txt");
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(save)).PerformClick();
            }));
            Assert.True(StarterFixture.WaitFor(() => File.Exists(Path.Combine(dir, "record.txt")), 10000));
            Assert.Equal(File.ReadAllText(Path.Combine(StarterFixture.Root, "stubs/Portal/files/sample.txt")), File.ReadAllText(Path.Combine(dir, "one.txt")));

            Assert.Equal("True", (string)f.Call("DownLoadFiles", "zipURL=" + portal + "zip?files=sample.txt,sample.pdf", "Param=", "isMultiFile=true")["resultMsg"]);
            dialog = OpenForm<Form>(x => x.GetType().Name == "DialogForm");
            FolderBrowserDialog folder = (FolderBrowserDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            dialog.Invoke(new MethodInvoker(() =>
            {
                folder.SelectedPath = dir;
                ((Button)typeof(FolderBrowserDialog).GetField("okButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(folder)).PerformClick();
            }));
            Assert.True(StarterFixture.WaitFor(() => File.ReadAllLines(Path.Combine(dir, "record.txt")).Length == 2, 10000));
            string zip = File.ReadAllText(File.ReadAllLines(Path.Combine(dir, "record.txt"))[1]);
            Assert.StartsWith("PK", zip);
            Assert.Contains("sample.txt", zip);
            Assert.Contains("sample.pdf", zip);
        }
    }
}
