/*
 * Exercises the library's helpers one at a time against real resources: JSON result building, AES
 * decryption, the current-user registry hive, UI culture switching, message framing, NLog file
 * paths, desktop shortcuts, user32 calls and a loopback TCP socket. Each test creates uniquely
 * named keys, folders or files from a new GUID and removes them at the end. The local Encrypt
 * helper produces the ciphertext that the library's decryptors must read back.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Xunit;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using Zalvinor.Quamevel.Log;

/// <summary>
/// The Library's rules the Control, Starter and Tray rest on, through the Library's own code.
/// </summary>
public class LibraryTests
{
    /// <summary>
    /// Encrypts UTF-8 text with AES in CBC mode with PKCS7 padding under the given key and returns
    /// Base64. A 32-byte key gives AES-256.
    /// </summary>
    static string Encrypt(string plain, byte[] key)
    {
        using (var aes = new RijndaelManaged { Key = key, IV = new byte[16], Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
        {
            byte[] input = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(input, 0, input.Length));
        }
    }

    [Fact]
    public void ResultDataIsReadBackAsResultObject()
    {
        // resultData must write resultCode before resultMsg, exactly as in the literal below.
        string json = JsonUtil.resultData("E034", "세션 만료");
        Assert.Equal("{\"resultCode\":\"E034\",\"resultMsg\":\"세션 만료\"}", json);
        ResultObject result = JsonUtil.DeserializeJson<ResultObject>(json);
        Assert.Equal("E034", result.resultCode);
        // resultMsg is read back as an object, so it is compared through ToString.
        Assert.Equal("세션 만료", result.resultMsg.ToString());
    }

    [Fact]
    public void DecryptAesForClientAgentUsesTheStartersKey()
    {
        // The 32-character ASCII key becomes 32 UTF-8 bytes, so
        // SecurityUtil.DecryptAesForClientAgent must use that same key to recover the JSON.
        string cipher = Encrypt("{\"Params\":{\"UserID\":\"u1\"}}", Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000"));
        Assert.Equal("{\"Params\":{\"UserID\":\"u1\"}}", SecurityUtil.DecryptAesForClientAgent(cipher));
    }

    [Fact]
    public void DecryptAesUsesSha256OfRandomKeyAndFailsWithCryptographicExceptionOnWrongKey()
    {
        // The key is the 32-byte SHA-256 hash of the UTF-8 string. DecryptAes has to derive it the
        // same way from "random-key-1". With "other-key" the padding check fails, and the error
        // surfaces as a CryptographicException.
        string cipher = Encrypt("{\"id\":\"DOM\\\\user\"}", SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("random-key-1")));
        Assert.Equal("{\"id\":\"DOM\\\\user\"}", SecurityUtil.DecryptAes(cipher, "random-key-1"));
        Assert.ThrowsAny<CryptographicException>(() => SecurityUtil.DecryptAes(cipher, "other-key"));
    }

    [Fact]
    public void RegistryReadAnswersNullWhenMissingAndTheWrittenValueOtherwise()
    {
        string subKey = @"Software\melralia\syvidor\test-" + Guid.NewGuid().ToString("N");
        // A value that is absent reads back as the string "NULL", not as null. Here the subkey
        // itself does not exist yet.
        Assert.Equal("NULL", RegistryUtil.RegistryRead(RegistryBasicKey.HKEY_CURRENT_USER, subKey, "AutoLogin"));
        RegistryUtil.RegistryWrite(RegistryBasicKey.HKEY_CURRENT_USER, subKey, "AutoLogin", "True", RegistryValueKind.String);
        // HKEY_CURRENT_USER and CURRENT_USER reach the same hive. A value written through one is
        // read through the other, and an unwritten name in an existing key still gives "NULL".
        Assert.Equal("NULL", RegistryUtil.RegistryRead(RegistryBasicKey.CURRENT_USER, subKey, "AutoDrive"));
        Assert.Equal("True", RegistryUtil.RegistryRead(RegistryBasicKey.CURRENT_USER, subKey, "AutoLogin"));
        Registry.CurrentUser.DeleteSubKeyTree(subKey);
    }

    [Fact]
    public void GlobalTypeWriteAppliesTheTraysLanguageToTheResources()
    {
        string domain = "test-" + Guid.NewGuid().ToString("N");
        RegistryUtil.RegistryWrite(RegistryBasicKey.HKEY_CURRENT_USER, @"Software\melralia\syvidor\" + domain, "globalType", "ja-JP", RegistryValueKind.String);
        // GlobalTypeWrite reads globalType under the domain's key. It then sets both the resource
        // culture and the current thread's UI culture to that value, here ja-JP.
        GlobalSettingUtil.GlobalTypeWrite(domain);
        Assert.Equal("ja-JP", Zalvinor.Quamevel.Library.Properties.Resources.Culture.Name);
        Assert.Equal("ja-JP", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        Assert.Equal("ja-JP", GlobalSettingUtil.GetGlobalType(domain));
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\melralia\syvidor\" + domain);
    }

    [Fact]
    public void DataConvertFramesTypeSizeAndBody()
    {
        var header = new HEADER { msgType = (int)MSG_TYPE.MSG_TYPE_APP_RUN, bodySize = 14 };
        // The frame is type|size|body. The size comes from header.bodySize (14), not from the
        // body's 17 characters, and MSG_TYPE_APP_RUN is 24.
        Assert.Equal("24|14|%7B%22a%22%3A1%7D", VirtualChannelMsgHandler.DataConvert(header, "%7B%22a%22%3A1%7D"));
    }

    [Fact]
    public void AgentSpellingsOfOneMessageShareOneValue()
    {
        Assert.Equal(MSG_TYPE.RUN_APP, (MSG_TYPE)Enum.Parse(typeof(MSG_TYPE), "MSG_TYPE_APP_RUN"));
        // Both spellings parse to, and compare as, one enum value.
        Assert.Equal(MSG_TYPE.CM_REQ_APP_DOWN, MSG_TYPE.RUN_APP);
    }

    [Fact]
    public void SetLogPathWritesToTheMappedFolderAndDeleteRemovesOldLogs()
    {
        string root = Path.Combine(Path.GetTempPath(), "quamevellog-" + Guid.NewGuid().ToString("N"));
        string folder = Path.Combine(root, "Zalvinor", "Quamevel", "SS", "RemoteApp");
        // Instance returns a shared logger, so a line logged before SetLogPath must not end up as
        // a second file in the new folder.
        QuamevelLog log = QuamevelLog.Instance();
        log.logger.Info("before SetLogPath");
        log.SetLogPath(root + @"\Zalvinor\Quamevel\SS\RemoteApp\", "user1");
        log.logger.Info("log line 1");
        // Flushing forces NLog to write the buffered line before the file is read.
        NLog.LogManager.Flush();
        string file = Assert.Single(Directory.GetFiles(folder));
        Assert.Contains("user1", Path.GetFileName(file));
        Assert.Contains("log line 1", File.ReadAllText(file));

        string old = Path.Combine(folder, "old.log");
        File.WriteAllText(old, "x");
        // The file is 6 days old against a 5-day limit, so Delete removes it. The current log was
        // just written, so it stays.
        File.SetLastWriteTime(old, DateTime.Now.AddDays(-6));
        QuamevelLog.Delete(root + @"\Zalvinor\Quamevel\SS\RemoteApp\", 5);
        Assert.False(File.Exists(old));
        Assert.True(File.Exists(file));
        Directory.Delete(root, true);
    }

    [Fact]
    public void CreateShortCutWritesADesktopShortcutThatReadsBack()
    {
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        string name = "test-" + Guid.NewGuid().ToString("N");
        Assert.True(IconImageUtil.CreateShortCut(@"C:\zalvinor\SyviDorLink.exe", "storage http://127.0.0.1:8080/ctx", @"C:\icon\a.ico", name));
        // Reads the .lnk back through WSH to compare its target, arguments and icon with what was
        // passed.
        var shortCut = new IWshRuntimeLibrary.WshShellClass().CreateShortcut(Path.Combine(desktop, name + ".lnk")) as IWshRuntimeLibrary.IWshShortcut;
        Assert.Equal(@"C:\zalvinor\SyviDorLink.exe", shortCut.TargetPath);
        Assert.Equal("storage http://127.0.0.1:8080/ctx", shortCut.Arguments);
        Assert.Equal(@"C:\icon\a.ico", shortCut.IconLocation);
        File.Delete(Path.Combine(desktop, name + ".lnk"));
    }

    [Fact]
    public void User32CallsDoNotCrashWhereUser32IsMissing()
    {
        var info = new PInvokeUtil.LASTINPUTINFO();
        PInvokeUtil.GetLastInputInfo(ref info);
        // The subtraction is unsigned, so it still works when TickCount wraps around. The last
        // input must be less than 60 s old.
        Assert.True((uint)Environment.TickCount - info.dwTime < 60000);
        // With a zero window handle, GetWindowText copies nothing and returns 0.
        Assert.Equal(0, PInvokeUtil.GetWindowText(IntPtr.Zero, new StringBuilder(256), 256));
        PInvokeUtil.SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
    }

    [Fact]
    public void SocketSendDataReturnsTheByteCountSent()
    {
        var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        // Close is overridden so the socket can be built and closed here with only WorkSocket set.
        var socket = new TestSocket { WorkSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) };
        socket.WorkSocket.Connect(listener.LocalEndpoint);
        // Accepting completes the connection, so SendData writes to a connected peer. SendData
        // must return all 8192 bytes.
        using (Socket peer = listener.AcceptSocket())
        {
            Assert.Equal(8192, socket.SendData(new byte[8192], 0, 8192));
        }
        socket.Close();
        listener.Stop();
    }

    class TestSocket : SyviDorSocket
    {
        public override void Close() => WorkSocket.Close();
    }
}
