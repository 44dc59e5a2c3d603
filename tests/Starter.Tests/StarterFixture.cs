using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalvinor.Quamevel.Starter;

namespace Starter.Tests
{
    [CollectionDefinition("Starter")]
    public class StarterCollection : ICollectionFixture<StarterFixture> { }

    /// <summary>
    /// The portal and VM stand-ins as mono processes on free ports, and the Starter's hidden form on its
    /// own UI thread, fed commands the way Program feeds them (encrypted like the web page, run by Invoke).
    /// </summary>
    public sealed class StarterFixture : IDisposable
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(StarterFixture).Assembly.Location);
        public static readonly string Root = Path.GetFullPath(Path.Combine(Bin, "../../../.."));
        public readonly int PortalPort, VmPort;
        public QuamevelStarter Starter;
        private readonly Process portal, vmAgent;
        private readonly string dataFile;
        private readonly List<string> log = new List<string>();

        public StarterFixture()
        {
            Environment.SetEnvironmentVariable("QUAMEVEL_SERVER_IP", "127.0.0.1");
            VmPort = FreePorts(4);
            do PortalPort = FreePorts(1); while (PortalPort >= VmPort && PortalPort < VmPort + 4);
            string data = File.ReadAllText(Path.Combine(Root, "stubs/Portal/portal-data.json"));
            for (int i = 0; i < 4; i++)
                data = data.Replace((13389 + i).ToString(), (VmPort + i).ToString());
            JObject json = JObject.Parse(data);
            json["users"][0]["secondCertification"] = "T"; // alice's ApplicationRun carries the token
            // erin: a user whose VM record the client cannot read (PORT is not a number).
            ((JArray)json["vms"]).Add(JObject.Parse("{'name':'bad1','kind':'CloudApp','IP':'127.0.0.1','PORT':'none','UseGateway':0}"));
            ((JArray)json["users"]).Add(JObject.Parse("{'userID':'erin','tokenID':'tok-erin','randomKey':'rk-alice-0001','companyNo':'1000','employeeNo':'1001','vms':['bad1'],'ad':{'id':'QUAMEVEL\\\\erin','password':'pw'}}"));
            dataFile = Path.Combine(Path.GetTempPath(), "starter-tests-" + PortalPort + ".json");
            File.WriteAllText(dataFile, json.ToString());
            portal = Run("stubs/Portal/bin/Debug/Portal.exe", "--port " + PortalPort + " --data " + dataFile);
            vmAgent = Run("stubs/VmAgent/bin/Debug/VmAgent.exe", "--port " + VmPort + " --drop " + dataFile + ".drop");
            Assert.True(WaitLog("portal listening", 0) && WaitLog("VDI listening", 0), "stand-ins did not start");

            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                Starter = new QuamevelStarter();
                Starter.Shown += (s, e) => shown.Set();
                Application.Run(Starter);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(20000), "Starter form did not show");
        }

        public string[] Alice => new[] { "PortalIP=127.0.0.1", "PortalPort=" + PortalPort, "ContextRoot=ctx", "RandomKey=rk-alice-0001", "SeqNum=1",
            "TokenID=tok-alice", "UserID=alice", "CompanyNo=1000", "EmployeeNo=1001", "isCompanyChange=false", "hashKey=h", "IEClose=false", "IEHistoryDel=false" };

        /// <summary>One command answered on the form's thread, as Program hands it over.</summary>
        public JObject Call(string method, params string[] nameValues)
        {
            string command = Command(method, nameValues);
            return JObject.Parse((string)Starter.Invoke(new Func<string>(() => Starter.FunctionProxy(command))));
        }

        /// <summary>Commands piped into the Starter program itself; its answer lines once the input has ended and it has exited.</summary>
        public static string[] RunProgram(params string[] commands)
        {
            Process starter = Process.Start(new ProcessStartInfo("mono", Path.Combine(Bin, "Zalvinor.Quamevel.Starter.exe"))
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            foreach (string command in commands)
                starter.StandardInput.WriteLine(command);
            starter.StandardInput.Close();
            string[] lines = starter.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.True(starter.WaitForExit(20000), "the Starter did not end with its input");
            return lines;
        }

        /// <summary>A command as the web page sends it: {Method, Params} with ':' as '*', AES, Base64.</summary>
        public static string Command(string method, params string[] nameValues)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            foreach (string nameValue in nameValues)
                parameters[nameValue.Substring(0, nameValue.IndexOf('='))] = nameValue.Substring(nameValue.IndexOf('=') + 1);
            byte[] plain = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Method = method, Params = parameters }).Replace(":", "*"));
            using (RijndaelManaged aes = new RijndaelManaged { KeySize = 256, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7,
                Key = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000"), IV = new byte[16] })
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
        }

        public bool Connected => (string)Call("Connected")["resultMsg"] == "True";

        /// <summary>A CloudApp session for alice, opened once and shared by the tests that need one.</summary>
        public void Connect()
        {
            if (Connected)
                return;
            int mark = Mark;
            Assert.Equal("true", (string)Call("Connection", Alice)["resultMsg"]);
            Assert.True(WaitFor(() => Connected, 20000), "CloudApp session did not come up");
            // The printer list goes out once the virtual channel is up; wait for it so no test ends the session under it.
            Assert.True(WaitLog("\"type\":\"QUAMEVEL ACE\"", mark));
        }

        public void Disconnect()
        {
            if (Connected)
                Call("Disconnection", "Type=UserDisconnect", "Agent=CloudApp");
            Assert.True(WaitFor(() => !Connected, 10000));
        }

        public int Mark { get { lock (log) return log.Count; } }

        public string[] LogFrom(int from) { lock (log) return log.Skip(from).ToArray(); }

        /// <summary>Waits until a line logged by the portal or the VM side at or after <paramref name="from"/> contains every text.</summary>
        public bool WaitLog(string text, int from, params string[] more)
        {
            return WaitFor(() => { lock (log) return log.Skip(from).Any(l => l.Contains(text) && more.All(l.Contains)); }, 20000);
        }

        public void ToVm(string line)
        {
            vmAgent.StandardInput.WriteLine(line);
            vmAgent.StandardInput.Flush();
        }

        public static bool WaitFor(Func<bool> condition, int ms)
        {
            for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < ms; Thread.Sleep(100))
                if (condition())
                    return true;
            return condition();
        }

        /// <summary>
        /// Closes every form still open (popups included) on its own thread; a modal one is ended as a dialog,
        /// since Mono's Close skips a form while a later modal form is up, and its thread would keep the process alive.
        /// </summary>
        public static void CloseForms(Func<Form, bool> which)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(which).ToList())
            {
                try { form.Invoke(new MethodInvoker(() => { if (form.Modal) form.DialogResult = DialogResult.Cancel; else form.Close(); })); }
                catch (Exception) { }
            }
        }

        public void Dispose()
        {
            try { Disconnect(); } catch (Exception) { }
            CloseForms(f => true);
            foreach (Process process in new[] { portal, vmAgent })
            {
                try { process.Kill(); } catch (Exception) { }
            }
            File.Delete(dataFile);
            Directory.Delete(dataFile + ".drop", true);
        }

        private Process Run(string exe, string args)
        {
            Process process = new Process { StartInfo = new ProcessStartInfo("mono", Path.Combine(Root, exe) + " " + args)
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true } };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            return process;
        }

        private static int FreePorts(int count)
        {
            for (int port = 20000 + new Random().Next(20000); ; port += count)
            {
                List<TcpListener> listeners = new List<TcpListener>();
                try
                {
                    foreach (int p in Enumerable.Range(port, count))
                    {
                        listeners.Add(new TcpListener(IPAddress.Loopback, p));
                        listeners.Last().Start();
                    }
                    return port;
                }
                catch (SocketException) { }
                finally { listeners.ForEach(l => l.Stop()); }
            }
        }
    }
}
