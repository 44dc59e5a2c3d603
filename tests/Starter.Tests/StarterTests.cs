/*
 * Drives the starter's web-page commands end to end through the shared fixture. Most tests send
 * one encrypted command with f.Call on the form's thread and check the JSON reply's resultCode and
 * resultMsg. They then confirm side effects by waiting on lines that the portal and VM agent
 * processes print, scanning only from a Mark taken before the call so that output from earlier
 * tests cannot satisfy them. Tests that need a session call f.Connect, which reuses a live one.
 * Whole-program behaviour is tested by piping commands into a separate process with RunProgram,
 * and programs the starter launches are replaced by Recorder scripts.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library;

namespace Starter.Tests
{
    /// <summary>
    /// The jobs the web page drives through QuamevelStarter.FunctionProxy, against the portal and VM stand-ins.
    /// </summary>
    [Collection("Starter")]
    public class StarterTests
    {
        /// <summary>
        /// The single fixture instance shared by every test in the collection, so the session and
        /// the log carry over from one test to the next.
        /// </summary>
        private readonly StarterFixture f;

        public StarterTests(StarterFixture fixture)
        {
            f = fixture;
        }

        /// <summary>A shell script standing where a program is expected; it writes its arguments to path.args.</summary>
        private static string Recorder(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The script writes all its arguments to a file named after itself plus ".args" (via
            // $0), so a test learns both that the program ran and how it was called.
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > \"$0.args\"\n");
            // chmod is awaited so the script is executable before any command can ask the starter
            // to run it.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path + ".args";
        }

        [Fact]
        public void TheProgramAnswersEachStandardInputLineAndEndsWithTheInput()
        {
            string updaterArgs = Recorder(Path.Combine(StarterFixture.Bin, "QuamevelUpdater.exe"));
            // A file left by an earlier run is removed so that the later wait succeeds only on a
            // fresh launch.
            File.Delete(updaterArgs);

            // Both commands go into one process; closing its input is what lets the program end
            // after answering them.
            string[] lines = StarterFixture.RunProgram(StarterFixture.Command("AgentCheck"),
                StarterFixture.Command("ExecuteUpdater", "webPortalURL=http://127.0.0.1:8080/ctx", "WebDomain=127.0.0.1"));

            // One answer line per input line, in order, each the fixed success reply.
            Assert.Equal(new[] { "{\"resultCode\":\"0000\",\"resultMsg\":\"true\"}", "{\"resultCode\":\"0000\",\"resultMsg\":\"true\"}" }, lines);
            // The updater may start after the answer has been written, hence the wait for its
            // argument file.
            Assert.True(StarterFixture.WaitFor(() => File.Exists(updaterArgs), 5000));
            // The updater gets the portal URL first and the domain second.
            Assert.Equal("http://127.0.0.1:8080/ctx 127.0.0.1", File.ReadAllText(updaterArgs).Trim());
        }

        [Theory]
        [InlineData("AgentCheck")]
        [InlineData("Reconnection")]
        [InlineData("AddRefCnt")]
        [InlineData("RemoveRefCnt")]
        [InlineData("UploadCert")]
        public void JobsWithAFixedAnswerAnswerTrue(string method)
        {
            // Sent with no parameters and no session setup, so the answer cannot depend on either.
            JObject result = f.Call(method);

            Assert.Equal("0000", (string)result["resultCode"]);
            Assert.Equal("true", (string)result["resultMsg"]);
        }

        [Fact]
        public void GetNetworkInfoAnswersTheLocalAddressAndMac()
        {
            JObject result = f.Call("GetNetworkInfo");

            Assert.Equal("0000", (string)result["resultCode"]);
            // The expected values come from the same library helpers, so this checks only that the
            // job passes them through.
            Assert.Equal(ResourcesUtil.GetLocalIP(), (string)result["resultMsg"]["IP"]);
            Assert.Equal(ResourcesUtil.GetLocalMac(), (string)result["resultMsg"]["Mac"]);
        }

        [Fact]
        public void IsProcessRunLooksTheProcessUpByName()
        {
            using (Process sleep = Process.Start("sleep", "30"))
            {
                // This job answers "True"/"False" with capitals, unlike the fixed "true" of other
                // jobs.
                Assert.Equal("True", (string)f.Call("IsProcessRun", "Name=sleep")["resultMsg"]);
                sleep.Kill();
            }
            Assert.Equal("False", (string)f.Call("IsProcessRun", "Name=no-such-process-here")["resultMsg"]);
        }

        [Fact]
        public void CreateShortCutPutsTheShortcutOnTheDesktop()
        {
            // The Guid suffix makes the name unique, so the finally block deletes only this test's
            // file.
            string name = "starter-test-" + Guid.NewGuid().ToString("N");
            string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), name + ".lnk");
            try
            {
                Assert.Equal("True", (string)f.Call("CreateShortCut", "Url=http://127.0.0.1/portal", "Param=-x", "ImgPath=/tmp/icon.ico", "Name=" + name)["resultMsg"]);
                // The shortcut is read as text, so the check looks for a TargetPath=... line
                // holding the URL.
                Assert.Contains("TargetPath=http://127.0.0.1/portal", File.ReadAllText(link));
            }
            finally
            {
                File.Delete(link);
            }
        }

        [Fact]
        public void GetLastInputTimeAnswersTheMomentOfTheLastInput()
        {
            Func<DateTime> answer = () => DateTime.ParseExact((string)f.Call("GetLastInputTime")["resultMsg"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Process.Start("xdotool", "key shift").WaitForExit();
            // For example, a key press at 10:00:00 followed by the call at 10:00:03 gives 3 s; the
            // 2 to 5 s range allows for the format's whole seconds and the call's delay.
            System.Threading.Thread.Sleep(3000);

            DateTime last = answer();
            Assert.InRange((DateTime.Now - last).TotalSeconds, 2, 5);
            Process.Start("xdotool", "key shift").WaitForExit();
            // At least two seconds separate the two presses, so even at one-second resolution the
            // new time must be later.
            Assert.True(answer() > last);
        }

        [Fact]
        public void ConnectionOpensTheCloudAppSessionAndDisconnectionLogsOff()
        {
            // Starting without a session makes the log after the mark show the full connect
            // sequence.
            f.Disconnect();
            int mark = f.Mark;

            // The appended flags override Alice's "false" values, because Command fills a
            // dictionary by name and the last value wins.
            Assert.Equal("true", (string)f.Call("Connection", f.Alice.Concat(new[] { "IEClose=true", "IEHistoryDel=true" }).ToArray())["resultMsg"]);
            Assert.True(StarterFixture.WaitFor(() => f.Connected, 20000));
            // Each wait scans from the same mark, so these lines prove the steps happened but not
            // their order.
            Assert.True(f.WaitLog("method=getAdUserAccount clientId=tok-alice", mark));
            Assert.True(f.WaitLog("method=getUserDistVmList2 clientId=tok-alice", mark));
            Assert.True(f.WaitLog("CloudApp PROXY handshake from alice (alice)", mark));
            Assert.True(f.WaitLog("-> {\"msgType\":\"SERVER_INIT\"}", mark));
            Assert.True(f.WaitLog("\"rKey\":\"rk-alice-0001\"", mark, "\"adID\":\"QUAMEVEL\\\\alice\""));
            Assert.True(f.WaitLog("\"type\":\"QUAMEVEL ACE\"", mark, "printInfo"));

            Assert.Equal("true", (string)f.Call("Disconnection", "Type=SyviDorClient_UserLogOff", "Agent=CloudApp")["resultMsg"]);
            Assert.True(f.WaitLog("CloudApp LOGOFF handshake from alice (alice)", mark));
            // Checked once with no wait, since the log-off line has already appeared.
            Assert.False(f.Connected);
            // The session singleton keeps the IE flags that the Connection command carried.
            Assert.Equal("true", ConnectionInfo.Instance().IeClose);
            Assert.Equal("true", ConnectionInfo.Instance().IeHistoryDel);
        }

        [Theory]
        [InlineData("alice", "tok-alice", "True")]
        [InlineData("alice", "tok-bob", "False")]
        [InlineData(null, "tok-alice", "True")]
        [InlineData(null, "tok-bob", "False")]
        public void IDCheckComparesTheCommandWithTheSession(string userID, string tokenID, string expected)
        {
            f.Connect();
            string[] check = { "TokenID=" + tokenID, "PortalURL=127.0.0.1", "CompanyNo=1000" };
            // UserID is optional; the cases show that the token alone decides the answer, with or
            // without it.
            if (userID != null)
                check = check.Concat(new[] { "UserID=" + userID }).ToArray();

            Assert.Equal(expected, (string)f.Call("IDCheck", check)["resultMsg"]);
        }

        [Fact]
        public void ExecuteAppRunsAppsAndFilesOnTheVmAndTheAnswerClearsTheWatchdog()
        {
            f.Connect();
            int mark = f.Mark;

            // The second run adds a file path; in the agent's JSON its backslashes appear doubled.
            Assert.Equal("true", (string)f.Call("ExecuteApp", f.Alice.Concat(new[] { "AppID=app1", "Location=cloud" }).ToArray())["resultMsg"]);
            Assert.Equal("true", (string)f.Call("ExecuteApp", f.Alice.Concat(new[] { "AppID=app2", "Location=cloud", @"Path=C:\docs\a.txt" }).ToArray())["resultMsg"]);

            // The "<- " marker picks out the lines the agent prints for the request.
            Assert.True(f.WaitLog("\"appID\":\"app1\"", mark, "vcGuid", "<- "));
            Assert.True(f.WaitLog("\"appID\":\"app2\"", mark, "\"fileName\":\"C:\\\\docs\\\\a.txt\"", "<- "));
            Assert.True(f.WaitLog("APPLICATION_COMPLETE", mark, "\"appID\":\"app2\""));
            ConnectionInfo session = ConnectionInfo.Instance();
            // Once the VM reports completion, the pending channel entries and the run queue must
            // both empty.
            Assert.True(StarterFixture.WaitFor(() => session.VCDictionary.Count == 0 && session.RunAppQueue.Count == 0, 5000));
            // A normal answer must not drop the session.
            Assert.True(f.Connected);
        }

        [Fact]
        public void ExecuteAppUnansweredForFifteenSecondsReconnectsAndSendsTheRunAgain()
        {
            // No other session window open: under Mono one left by another test keeps the closed window's modal loop running.
            f.Call("Disconnection", "Type=UserDisconnect", "Agent=CloudApp");
            f.Connect();
            int mark = f.Mark;
            // This line on the agent's input makes it hold the next run request without answering.
            f.ToVm("CloudApp HOLD");

            Assert.Equal("true", (string)f.Call("ExecuteApp", f.Alice.Concat(new[] { "AppID=app3", "Location=cloud" }).ToArray())["resultMsg"]);
            Assert.True(f.WaitLog("run request held", mark));
            // The wait is 30 s rather than the 20 s WaitLog allows, since the 15 s timeout runs
            // before the disconnect is logged.
            Assert.True(StarterFixture.WaitFor(() => f.LogFrom(mark).Any(l => l.Contains("closeType : VirtualChannelMsgSendFail")), 30000));
            Assert.True(f.WaitLog("E041", mark));
            Assert.True(f.WaitLog("CloudApp PROXY handshake from alice (alice)", mark));
            // After reconnecting, the held app is sent again and completes.
            Assert.True(f.WaitLog("APPLICATION_COMPLETE", mark, "\"appID\":\"app3\""));
            Assert.True(StarterFixture.WaitFor(() => f.Connected, 10000));
        }

        [Fact]
        public void ApplicationRunStartsTheInstalledLoaderWithTheSecondCertificationToken()
        {
            f.Connect();
            int mark = f.Mark;
            string folder = Path.Combine(Path.GetTempPath(), "starter-loader-" + f.PortalPort);
            // On Unix, Path.Combine treats "C:/..." as relative, so the script lands under the
            // folder; with the current directory set there, the starter's fixed path resolves to
            // it.
            string args = Recorder(Path.Combine(folder, "C:/LorraBex/NeoRS/NeoRSDeskLoader.exe"));
            string cwd = Environment.CurrentDirectory;
            try
            {
                // The current directory belongs to the whole process, so finally restores it for
                // the other tests.
                Environment.CurrentDirectory = folder;
                Assert.Equal("true", (string)f.Call("ApplicationRun", "AppID=neors")["resultMsg"]);
                Assert.True(StarterFixture.WaitFor(() => File.Exists(args), 10000));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }

            Assert.True(f.WaitLog("POST /ctx/api/userInfo?AUTH_A_TOKEN=tok-alice", mark));
            // The loader gets a fixed prefix followed by Base64 text.
            Assert.Matches("^DubleSecretDesk[A-Za-z0-9+/=]+$", File.ReadAllText(args).Trim());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ExecuteSyviDorExplorerStartsTheExplorerWithTheSessionKeys()
        {
            f.Connect();
            string folder = Path.Combine(Path.GetTempPath(), "starter-explorer-" + f.PortalPort);
            // The server address from QUAMEVEL_SERVER_IP makes this an SS client.
            string args = Recorder(Path.Combine(folder, "C:/zalvinor/Quamevel/QuamevelRemoteApp/syviDor.explorer.Client_SS.exe"));
            string cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                Assert.Equal("True", (string)f.Call("ExecuteSyviDorExplorer")["resultMsg"]);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }

            Assert.True(StarterFixture.WaitFor(() => File.Exists(args), 5000));
            // The explorer gets the random key, a number, the token and the portal URL with its
            // context root, in that order.
            Assert.Matches("^rk-alice-0001 [0-9]+ tok-alice http://127.0.0.1:" + f.PortalPort + "/ctx$", File.ReadAllText(args).Trim());

            // While an explorer runs, a second request starts none.
            string running = Path.Combine(folder, "syviDor.explorer.Client_SS.exe");
            // A copy of sleep under the explorer's file name gives a running process with that
            // name.
            File.Copy("/bin/sleep", running);
            using (Process explorer = Process.Start(running, "30"))
            {
                int mark = f.Mark;
                // The answer is still "True"; only the log line shows that nothing was started.
                Assert.Equal("True", (string)f.Call("ExecuteSyviDorExplorer")["resultMsg"]);
                Assert.True(f.WaitLog("StorageExplorer가 이미 실행되어 있습니다.", mark));
                explorer.Kill();
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The changes are appended to Alice's values and override them by name; erin's VM has a
        /// non-numeric port, and port 9 reaches no portal.
        /// </summary>
        [Theory]
        [InlineData("E034", "TokenID=tok-nobody")]
        [InlineData("E031", "EmployeeNo=9999")]
        [InlineData("E032", "TokenID=tok-erin", "UserID=erin")]
        [InlineData("E033", "PortalPort=9")]
        public void ConnectionAnswersTheErrorOfAFailedStart(string code, params string[] changes)
        {
            // In the program itself: a failed start leaves its printer-list thread waiting, which only the program's end stops.
            string[] lines = StarterFixture.RunProgram(StarterFixture.Command("Connection", f.Alice.Concat(changes).ToArray()), StarterFixture.Command("Connected"));

            // The first line answers Connection, and the second shows that no session came up.
            Assert.Equal(code, (string)JObject.Parse(lines[0])["resultCode"]);
            Assert.Equal("False", (string)JObject.Parse(lines[1])["resultMsg"]);
        }

        [Theory]
        [InlineData(1002)]
        [InlineData(1004)]
        [InlineData(1005)]
        public void ADroppedVmConnectionShowsTheReconnectionPopupAndConnectsAgain(int closeCode)
        {
            f.Connect();
            int mark = f.Mark;

            if (closeCode == 1002)
            {
                // Code 1002 comes from the agent actually closing the channel.
                f.ToVm("CLOSE CloudApp");
            }
            else
            {
                // The code the form's RDP and channel handlers pass on when the link to the VM drops.
                // The session's current window, as the program holds it (Mono can keep a closed one listed in OpenForms).
                object starter = typeof(SyviDorCore).GetField("cloudAppStarter", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The session's current window is read from the program's own field rather than
                // from OpenForms.
                Form form = (Form)starter.GetType().GetField("form_CloudApp").GetValue(starter);
                // The private handler is called with a null sender and the close code, as a
                // dropped link would call it.
                typeof(Form_CloudApp).GetMethod("SecureChannel_OnDisconnected", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, closeCode });
            }

            Assert.True(f.WaitLog("SecureChannel_OnDisconnected : " + closeCode, mark));
            Assert.True(f.WaitLog("CloudApp 재접속 Start", mark));
            Assert.True(f.WaitLog("세션만료 체크 시작", mark));
            Assert.True(f.WaitLog("CloudApp PROXY handshake from alice", mark));
            Assert.True(f.WaitLog("\"type\":\"QUAMEVEL ACE\"", mark));
            // FormReconnection returns to null once the popup has done its work and the session is
            // back.
            Assert.True(StarterFixture.WaitFor(() => f.Connected && SyviDorCore.FormReconnection == null, 20000));
            // No reconnection popup may stay visible after the reconnect.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), x => x is Form_Reconnection && x.Visible);
        }
    }
}
