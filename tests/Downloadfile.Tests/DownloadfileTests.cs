/*
 * Drives the download helper end to end on its own STA thread against an in-process HttpListener
 * on a free loopback port. A subclass answers the save-location prompt from a static field. The
 * static constructor prepares a temp folder, points the registry and record variables into it, and
 * starts a background server thread that stores each request's method and body in lastRequest.
 * Outcomes are checked after joining the helper's thread, or by polling Application.OpenForms for
 * visible forms and clicking their controls on the form's own thread. The server, folder, record
 * and lastRequest are shared statics, and they rely on xUnit running one class's tests one after
 * another.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Downloadfile;
using Downloadfile.Common.EndPointHelper;
using Downloadfile.Common.StreamHelper;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// DownloadfileHelper as SyviDorHelper.GetFileDownLoad starts it (its own STA thread), against an HttpListener on 127.0.0.1.
/// The agent's install value lives in a Mono registry under a temp folder (MONO_REGISTRY_PATH); the CyneBex stand-in
/// records downloadComplete paths in CYNEBEX_RECORD. Only the user's choice of destination is given by the test.
/// </summary>
public class DownloadfileTests
{
    /// <summary>
    /// A new GUID folder per run keeps files and the registry from earlier runs out of the way.
    /// </summary>
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "downloadfile-" + Guid.NewGuid().ToString("N"));
    static readonly string Record = Path.Combine(Dir, "record.txt");
    static readonly HttpListener Server = new HttpListener();
    static readonly string Url;
    static string lastRequest;

    static DownloadfileTests()
    {
        Directory.CreateDirectory(Dir);
        // Set in the static constructor, so both variables are in place before any test or helper
        // code runs.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
        Environment.SetEnvironmentVariable("CYNEBEX_RECORD", Record);
        // Binding port 0 and reading the port back finds a free one, which is released again so
        // the HttpListener can use it as a fixed prefix.
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        Server.Prefixes.Add(Url);
        Server.Start();
        // Background, so the endless accept loop does not keep the process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>/file: one text file; /files: a zip of two; /slow: 1 MB sent 4 KB at a time.</summary>
    static void Serve()
    {
        while (true)
        {
            var c = Server.GetContext();
            // A GET has an empty body, so lastRequest becomes "GET " with its trailing space.
            lastRequest = c.Request.HttpMethod + " " + new StreamReader(c.Request.InputStream).ReadToEnd();
            // Every path but /files, /slow included, is named report.txt in Content-Disposition.
            string name = c.Request.Url.AbsolutePath == "/files" ? "files.zip" : "report.txt";
            byte[] body = Encoding.UTF8.GetBytes("hello");
            if (name == "files.zip")
            {
                var zip = new MemoryStream();
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                    foreach (var entry in new[] { "a.txt", "b.txt" })
                        using (var w = new StreamWriter(archive.CreateEntry(entry).Open())) w.Write(entry);
                body = zip.ToArray();
            }
            else if (c.Request.Url.AbsolutePath == "/slow")
                body = new byte[1 << 20];
            c.Response.AddHeader("Content-Disposition", "attachment; filename=" + name);
            c.Response.ContentLength64 = body.Length;
            try
            {
                // Writes 4096-byte pieces and sleeps 20 ms after each only when the body is larger
                // than one piece. /slow therefore takes about 256 × 20 ms, roughly 5 s, which
                // leaves time to press cancel, while "hello" is sent at once.
                for (int i = 0; i < body.Length; i += 4096, Thread.Sleep(body.Length > 4096 ? 20 : 0))
                    c.Response.OutputStream.Write(body, i, Math.Min(4096, body.Length - i));
                c.Response.Close();
            }
            catch (Exception) { } // the client cancelled
        }
    }

    /// <summary>
    /// SelectPath returns the static Picked, so the destination comes from the test. The whole
    /// download runs inside the base constructor, which is why joining the thread waits for it.
    /// </summary>
    class PickedDownload : DownloadfileHelper
    {
        public static string Picked;
        public PickedDownload(string url, string param, bool multi) : base(url, param, multi) { }
        protected override string SelectPath(string fileName, bool isMultiFile) => Picked;
    }

    /// <summary>
    /// Writes ProductVersion under the 64-bit LocalMachine view, which Mono keeps under
    /// MONO_REGISTRY_PATH.
    /// </summary>
    static void SetProductVersion(string value) =>
        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(@"SOFTWARE\MelraliaISS\CRPIMON").SetValue("ProductVersion", value);

    static Thread Start(string picked, string path, string param, bool multi)
    {
        // Start always marks the agent as installed, so the not-installed case below calls
        // CheckEndPoint directly instead of using Start.
        SetProductVersion("1.0");
        PickedDownload.Picked = picked;
        var t = new Thread(() => new PickedDownload(Url + path, param, multi));
        // STA, because the helper shows WinForms forms on this thread.
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        return t;
    }

    static T WaitForm<T>() where T : Form
    {
        // Polls up to 200 times at 50 ms, about 10 s, before giving up.
        for (int i = 0; i < 200; i++, Thread.Sleep(50))
        {
            try
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f != null) return f;
            }
            catch (InvalidOperationException) { } // the list changed while read
        }
        throw new TimeoutException(typeof(T).Name);
    }

    /// <summary>Waits for the AlarmForm, returns its message and presses its OK label as a user does.</summary>
    static string ConfirmAlarm()
    {
        var f = WaitForm<AlarmForm>();
        // Invoke reads the label on the form's own thread; Find searches child controls and takes
        // the first match.
        string text = (string)f.Invoke(new Func<string>(() => f.Controls.Find("label_err_txt", true)[0].Text));
        var ok = f.Controls.Find("ok_button", true)[0];
        // OnClick is protected on Control, so it is called by reflection to raise Click as a mouse
        // press would. BeginInvoke queues it without the test thread waiting on the handler.
        f.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ok, new object[] { EventArgs.Empty })));
        return text;
    }

    [Fact]
    public void Download_SavesOneFileOrAZipOfSeveralAndReportsIt()
    {
        string one = Path.Combine(Dir, "one.txt");
        // A non-empty param is sent as a POST body, as lastRequest confirms.
        Assert.True(Start(one, "file", "id=7", false).Join(30000));
        Assert.Equal("hello", File.ReadAllText(one));
        Assert.Equal("POST id=7", lastRequest);

        // For several files the picked folder is used with the server's name, so the zip lands as
        // files.zip in Dir.
        Assert.True(Start(Dir, "files", "", true).Join(30000));
        using (var zip = ZipFile.OpenRead(Path.Combine(Dir, "files.zip")))
            Assert.Equal(new[] { "a.txt", "b.txt" }, zip.Entries.Select(e => e.FullName));
        Assert.Equal("GET ", lastRequest);

        // The record keeps growing across tests, so only its last two lines are compared, in
        // download order.
        Assert.Equal(new[] { one, Path.Combine(Dir, "files.zip") }, File.ReadAllLines(Record).Skip(File.ReadAllLines(Record).Length - 2));
    }

    [Fact]
    public void CancelledOrRefusedDownload_ShowsItsAlarmForm()
    {
        // Cancel, confirmed in AlarmForm(1): the partial file is removed and not reported.
        string slow = Path.Combine(Dir, "slow.bin");
        var t = Start(slow, "slow", "", false);
        var progress = WaitForm<DownloadForm>();
        // Single asserts that the progress form has exactly one Button, the one pressed to cancel.
        progress.BeginInvoke(new Action(() => progress.Controls.OfType<Button>().Single().PerformClick()));
        Assert.Equal("파일 다운로드를 취소하시겠습니까?", ConfirmAlarm());
        Assert.True(t.Join(30000));
        // The partial file is removed after the cancel is confirmed.
        Assert.False(File.Exists(slow));

        // A path it cannot write (a folder): AlarmForm(4).
        t = Start(Dir, "file", "", false);
        // Dir is a folder, so it cannot be written as a file.
        Assert.Equal("해당경로에는 파일을 다운로드할 수 없습니다.", ConfirmAlarm());
        Assert.True(t.Join(30000));

        // The agent not running: AlarmForm(3), before any request.
        Environment.SetEnvironmentVariable("CYNEBEX_AGENT_CONNECTED", "0");
        // Cleared so that a null afterwards proves no request was made.
        lastRequest = null;
        try
        {
            t = Start(Path.Combine(Dir, "none.txt"), "file", "", false);
            Assert.Equal("End-Point 프로그램이 정상실행되지 않았습니다.", ConfirmAlarm());
            Assert.True(t.Join(30000));
            Assert.Null(lastRequest);
        }
        finally { Environment.SetEnvironmentVariable("CYNEBEX_AGENT_CONNECTED", null); }
        // The record may not exist yet if no download has completed in this run, hence the
        // File.Exists guard.
        Assert.DoesNotContain(slow, File.Exists(Record) ? File.ReadAllLines(Record) : new string[0]);

        // The agent not installed: AlarmForm(2), whose link opens the agent installer's download over https
        // (Mono runs a shell-opened name that is a program at that path, so a recorder there sees it opened).
        string link = Path.Combine(Dir, "https:/www.zalvinor.com/download/inhouse/CRPIMON_Agent_Setup.exe");
        Directory.CreateDirectory(Path.GetDirectoryName(link));
        // The script writes "opened" next to itself, so its ".args" file shows that the link ran
        // it.
        File.WriteAllText(link, "#!/bin/sh\necho opened > \"$0.args\"\n");
        System.Diagnostics.Process.Start("chmod", "+x \"" + link + "\"").WaitForExit();
        // An empty version makes readreg report the agent as not installed.
        SetProductVersion(string.Copy(""));
        string cwd = Environment.CurrentDirectory;
        // The shell-opened name is relative, so Dir as the working directory makes it resolve to
        // the script.
        Environment.CurrentDirectory = Dir;
        try
        {
            t = new Thread(() => EndPointHelper.CheckEndPoint(""));
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            var f = WaitForm<AlarmForm>();
            var label = f.Controls.Find("label_add_txt", true)[0];
            f.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(label, new object[] { EventArgs.Empty })));
            // Waits up to 100 × 100 ms for the script to run.
            for (int i = 0; i < 100 && !File.Exists(link + ".args"); i++) Thread.Sleep(100);
            Assert.True(File.Exists(link + ".args"));
            // Dismisses the form so that CheckEndPoint can return and its thread can be joined.
            ConfirmAlarm();
            Assert.True(t.Join(30000));
        }
        finally { Environment.CurrentDirectory = cwd; }
    }

    [Fact]
    public void Readreg_CountsOnlyANonEmptyProductVersion()
    {
        SetProductVersion(string.Copy("")); // an empty value that is not the "" literal's instance, as a registry read returns it
        // An empty version counts as not installed, and "1.0" counts as installed.
        Assert.False(EndPointHelper.readreg());
        SetProductVersion("1.0");
        Assert.True(EndPointHelper.readreg());
    }

    [Fact]
    public void LineReader_ReturnsOddLengthLastLinesAsTheyAre()
    {
        // "abc" is a last line of odd length with no line end and comes back whole; the third call
        // past the end gives null.
        using (var reader = new LineReader(new MemoryStream(Encoding.ASCII.GetBytes("ab\r\nabc")), Encoding.ASCII))
            Assert.Equal(new[] { "ab", "abc", null }, new[] { reader.ReadLine(), reader.ReadLine(), reader.ReadLine() });
        // A lone trailing "\r" still ends the line "c", and nothing follows it but null.
        using (var reader = new LineReader(new MemoryStream(Encoding.ASCII.GetBytes("ab\r\nc\r")), Encoding.ASCII))
            Assert.Equal(new[] { "ab", "c", null }, new[] { reader.ReadLine(), reader.ReadLine(), reader.ReadLine() });
    }
}
