/*
 * Runs the control library's channels against a VM side that the test plays itself: a TcpListener
 * on a free loopback port, whose number goes into a fresh ConnectionInfo through TestSession.Open.
 * The secure and pre-data channels are built by reflection from their type names. Each is opened
 * and then driven round by round over the accepted socket, while ManualResetEventSlim objects
 * catch its OnConnected and OnDisconnected events with a timeout. File channel tests read a
 * brace-delimited JSON greeting and then a length-prefixed JSON header. They then exchange frames
 * made of a marker byte 1, a four-byte length and the bytes, closed by a four-byte 1122
 * acknowledgement.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;

namespace Control.Tests
{
    /// <summary>
    /// The channels against a VM side the test holds: a listener on 127.0.0.1.
    /// </summary>
    public class ChannelTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which the constructor reads back from
        /// LocalEndpoint after Start. xUnit builds a new instance for each test, so each test gets
        /// its own listener and session.
        /// </summary>
        private readonly TcpListener vm = new TcpListener(IPAddress.Loopback, 0);
        private readonly ConnectionInfo connectionInfo;

        public ChannelTests()
        {
            vm.Start();
            // ConnectionInfo is reached through a static Instance, so this replaces whatever an
            // earlier test left there with a session whose VM is this listener.
            connectionInfo = TestSession.Open(((IPEndPoint)vm.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            vm.Stop();
        }

        private Socket Accept()
        {
            Socket socket = vm.AcceptSocket();
            // With a 10 second timeout, a Receive that the channel never answers throws instead of
            // hanging the run.
            socket.ReceiveTimeout = 10000;
            return socket;
        }

        private static SyviDorChannel NewSecureChannel()
        {
            // The type is loaded by name from the assembly that holds ConnectionInfo. The true
            // argument lets Activator use a non-public parameterless constructor, and the result
            // is used only through its SyviDorChannel base.
            Type type = typeof(ConnectionInfo).Assembly.GetType("Zalvinor.Quamevel.Control.SecureChannel");
            return (SyviDorChannel)Activator.CreateInstance(type, true);
        }

        /// <summary>One handshake message: one JSON object per send.</summary>
        private static JObject Receive(Socket socket)
        {
            // Each handshake message must arrive whole in one Receive and fit in 4096 bytes, or
            // Parse sees a partial or merged text.
            byte[] buffer = new byte[4096];
            int length = socket.Receive(buffer);
            return JObject.Parse(Encoding.UTF8.GetString(buffer, 0, length));
        }

        private static void Send(Socket socket, JObject message)
        {
            socket.Send(Encoding.UTF8.GetBytes(message.ToString()));
        }

        private static byte[] ReadExactly(Socket socket, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count;)
            {
                // Receive may return fewer bytes than asked, so the loop reads into the remaining
                // part until count bytes are in. A return of 0 means the peer closed, which fails
                // the assert instead of looping forever.
                int n = socket.Receive(data, read, count - read, SocketFlags.None);
                Assert.True(n > 0, "connection closed early");
                read += n;
            }
            return data;
        }

        /// <summary>The file channel's handshake has no delimiter: read up to its closing brace.</summary>
        private static JObject ReadJsonObject(Socket socket)
        {
            StringBuilder json = new StringBuilder();
            int depth = 0;
            bool inString = false;
            do
            {
                // One byte at a time, so nothing past the closing brace is consumed and the
                // length-prefixed header stays in the socket. The byte-to-char cast reads the
                // greeting as single-byte text.
                char c = (char)ReadExactly(socket, 1)[0];
                json.Append(c);
                // A quote not preceded by a backslash toggles inString, so braces inside string
                // values leave depth alone. For {"a":"}"}, the quoted brace is skipped, and depth
                // goes 1 to 0 only at the last character.
                if (c == '"' && json.Length > 1 && json[json.Length - 2] != '\\') inString = !inString;
                if (!inString && c == '{') depth++;
                if (!inString && c == '}') depth--;
            } while (depth > 0);
            return JObject.Parse(json.ToString());
        }

        [Fact]
        public void SecureChannelAnswersTheThreeRoundsThenStoresTheSequenceNumberAndConnects()
        {
            SyviDorChannel channel = NewSecureChannel();
            ManualResetEventSlim connected = new ManualResetEventSlim();
            // The event can be raised on another thread, hence the wait with a timeout instead of
            // a plain flag.
            channel.OnConnected += sender => connected.Set();
            channel.OpenChannel();

            using (Socket socket = Accept())
            {
                JObject hello = Receive(socket);
                Assert.Equal("user", (string)hello["adUserName"]);
                Assert.Equal("PROXY", (string)hello["connectType"]);

                // The channel's own hello is sent back with only message changed, so every other
                // field stays as the channel sent it. "SecureChannel" is answered with
                // "UesrConnectCheck", "TRUE" with "Connecting", and "true" plus a seqNum ends the
                // exchange.
                hello["message"] = "SecureChannel";
                Send(socket, hello);
                Assert.Equal("UesrConnectCheck", (string)Receive(socket)["message"]);

                hello["message"] = "TRUE";
                Send(socket, hello);
                Assert.Equal("Connecting", (string)Receive(socket)["message"]);

                hello["message"] = "true";
                hello["seqNum"] = "42";
                Send(socket, hello);
                Assert.True(connected.Wait(5000));
                // The string seqNum "42" must be stored as is, and MSTSCPort must be set to
                // something other than 0 once connected.
                Assert.Equal("42", connectionInfo.SequenceNum);
                Assert.NotEqual(0, connectionInfo.MSTSCPort);
            }
            channel.CloseChannel(0);
        }

        [Theory]
        [InlineData("Busy", null)]
        [InlineData("SecureChannel", "PreData")]
        public void SecureChannelClosesWith1000WhenTheVmAnswersOtherwise(string first, string second)
        {
            SyviDorChannel channel = NewSecureChannel();
            int code = -1;
            ManualResetEventSlim closed = new ManualResetEventSlim();
            // code starts at -1, so the Equal check after the wait can only pass if the handler
            // ran with 1000.
            channel.OnDisconnected += (sender, disCode) => { code = disCode; closed.Set(); };
            channel.OpenChannel();

            using (Socket socket = Accept())
            {
                JObject hello = Receive(socket);
                hello["message"] = first;
                Send(socket, hello);
                if (second != null)
                {
                    // The reply to the first round is read off before the second answer goes out,
                    // keeping one message per Receive on both sides.
                    Receive(socket);
                    hello["message"] = second;
                    Send(socket, hello);
                }
                Assert.True(closed.Wait(5000));
            }
            Assert.Equal(1000, code);
        }

        [Theory]
        [InlineData("http://portal.example", "portal.example")]
        [InlineData("127.0.0.1:8443", "127.0.0.1")]
        public void ConnectionInfoTakesAServerUrlWithNoPath(string url, string domain)
        {
            ConnectionInfo.Close();
            Assert.Equal(domain, ConnectionInfo.Instance("rk", "7", "token", url, "user", "co", "1", "hash")?.ServerDomain);
        }

        private SyviDorChannel NewPreDataChannel(string name, string account)
        {
            connectionInfo.ADInfo.id_PreData = account;
            connectionInfo.PreDataVmInfo = new Vminfo { IP = "10.0.0.7", PORT = 3389, UseGateway = 1 };
            connectionInfo.PreDataVMGatewayInfo = new System.Collections.Generic.List<Gatewayinfo> { new Gatewayinfo { ip = "127.0.0.1", port = ((IPEndPoint)vm.LocalEndpoint).Port.ToString() } };
            return (SyviDorChannel)Activator.CreateInstance(typeof(ConnectionInfo).Assembly.GetType("Zalvinor.Quamevel.Control." + name), true);
        }

        [Fact]
        public void PreDataSecureChannelClosesWithMinus3WhenItsAccountHasNoDomain()
        {
            // "predata" has no backslash domain part, unlike "DOM\predata" in the next test.
            SyviDorChannel channel = NewPreDataChannel("PreDataSecureChannel", "predata");
            int code = 0;
            ManualResetEventSlim closed = new ManualResetEventSlim();
            channel.OnDisconnected += (sender, disCode) => { code = disCode; closed.Set(); };
            channel.OpenChannel();

            using (Socket socket = Accept())
            {
                Assert.True(closed.Wait(5000));
                // A Receive that returns 0 shows that the channel closed the socket without
                // sending anything first.
                Assert.Equal(0, socket.Receive(new byte[16]));
            }
            Assert.Equal(-3, code);
        }

        [Fact]
        public void PreDataLogoffChannelNamesThePastDataVmAndAccountToTheGateway()
        {
            // With "DOM\predata", adUserName carries only the part after the backslash. VMIP and
            // VMPORT name the pre-data VM, not the gateway the socket reached, and the int port
            // 3389 arrives as the string "3389".
            NewPreDataChannel("PreDataLogoffChannel", @"DOM\predata").OpenChannel();

            using (Socket socket = Accept())
            {
                JObject hello = Receive(socket);
                Assert.Equal("LOGOFF", (string)hello["connectType"]);
                Assert.Equal("predata", (string)hello["adUserName"]);
                Assert.Equal("10.0.0.7", (string)hello["VMIP"]);
                Assert.Equal("3389", (string)hello["VMPORT"]);
            }
        }

        /// <summary>Opens a FileChannel; the event is set when it reports its close.</summary>
        private static ManualResetEventSlim OpenFileChannel(FileChannelInfo info)
        {
            FileChannel channel = new FileChannel(info);
            ManualResetEventSlim closed = new ManualResetEventSlim();
            // The handler is attached before OpenChannel so that a close raised while opening is
            // not missed.
            channel.OnDisconnected += (sender, disCode) => closed.Set();
            channel.OpenChannel();
            return closed;
        }

        [Fact]
        public void FileChannelReceivesAFileSentFromTheServerAndAcknowledgesIt()
        {
            // The GUID folder does not exist yet, so the final read succeeds only if the channel
            // creates it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "print.pdf");
            ManualResetEventSlim closed = OpenFileChannel(new FileChannelInfo { Type = "ServerToClient", File = @"C:\print_temp\print.pdf", Path = path });

            byte[] content = Encoding.ASCII.GetBytes("%PDF-1.4 placeholder");
            using (Socket socket = Accept())
            {
                Assert.Equal("RDPClient", (string)ReadJsonObject(socket)["connectType"]);
                // The greeting is followed by a four-byte length and that many bytes of JSON,
                // whose File field names the remote file.
                int length = BitConverter.ToInt32(ReadExactly(socket, 4), 0);
                JObject info = JObject.Parse(Encoding.UTF8.GetString(ReadExactly(socket, length)));
                Assert.Equal(@"C:\print_temp\print.pdf", (string)info["File"]);

                // The frame is marker 1, the length in BitConverter byte order, then the content.
                // The 20 bytes here make a 25-byte frame with the content at offset 5.
                byte[] reply = new byte[1 + 4 + content.Length];
                reply[0] = 1;
                BitConverter.GetBytes(content.Length).CopyTo(reply, 1);
                content.CopyTo(reply, 5);
                socket.Send(reply);

                // A whole received file is acknowledged with the four-byte value 1122.
                Assert.Equal(1122, BitConverter.ToInt32(ReadExactly(socket, 4), 0));
            }
            Assert.True(closed.Wait(5000));
            Assert.Equal(content, File.ReadAllBytes(path));
        }

        [Fact]
        public void FileChannelSendsAWholeLocalFileLargerThanOneChunkAndRemovesIt()
        {
            string file = Path.GetTempFileName();
            // 20000 bytes from a fixed seed give the same content each run; ReadExactly gathers
            // them however the channel splits its sends.
            byte[] content = new byte[20000];
            new Random(1).NextBytes(content);
            File.WriteAllBytes(file, content);
            ManualResetEventSlim closed = OpenFileChannel(new FileChannelInfo { Type = "ClientToServer", File = file, Path = @"C:\upload\a.bin", Remove = true });

            using (Socket socket = Accept())
            {
                ReadJsonObject(socket);
                // Skips the JSON header by its length prefix.
                ReadExactly(socket, BitConverter.ToInt32(ReadExactly(socket, 4), 0));
                Assert.Equal(1, ReadExactly(socket, 1)[0]);
                Assert.Equal(content.Length, BitConverter.ToInt32(ReadExactly(socket, 4), 0));
                Assert.Equal(content, ReadExactly(socket, content.Length));
                // The channel closes, and with Remove = true deletes the local file, only after
                // this acknowledgement.
                socket.Send(BitConverter.GetBytes(1122));
                Assert.True(closed.Wait(5000));
            }
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void FileChannelKeepsNoPartOfAFileWhoseSenderStopsEarlyAndSendsNoSuccess()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "print.pdf");
            ManualResetEventSlim closed = OpenFileChannel(new FileChannelInfo { Type = "ServerToClient", File = @"C:\print_temp\print.pdf", Path = path });

            using (Socket socket = Accept())
            {
                ReadJsonObject(socket);
                ReadExactly(socket, BitConverter.ToInt32(ReadExactly(socket, 4), 0));
                // 100 bytes announced, 5 sent, then the connection ends.
                socket.Send(new byte[] { 1, 100, 0, 0, 0, 1, 2, 3, 4, 5 });
                // Shutting down only the send side lets the channel see end of stream after 5 of
                // the 100 announced bytes, while the test can still receive.
                socket.Shutdown(SocketShutdown.Send);
                Assert.True(closed.Wait(5000));
                // A return of 0 shows the channel closed without sending 1122 for the short file.
                Assert.Equal(0, socket.Receive(new byte[4]));
            }
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void FileChannelKeepsTheLocalFileWhenTheServerDropsTheUpload()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[20000]);
            ManualResetEventSlim closed = OpenFileChannel(new FileChannelInfo { Type = "ClientToServer", File = file, Path = @"C:\upload\a.bin", Remove = true });

            using (Socket socket = Accept())
            {
                ReadJsonObject(socket);
                ReadExactly(socket, BitConverter.ToInt32(ReadExactly(socket, 4), 0));
                // Reads the 5-byte frame head and 100 content bytes, then the socket is disposed
                // with no 1122. The local file must stay even though Remove is true.
                ReadExactly(socket, 5 + 100);
            }
            Assert.True(closed.Wait(5000));
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        [Theory]
        [InlineData("ServerToClient")]
        [InlineData("ClientToServer")]
        public void FileChannelClosesWhenItsLocalFileIsInUse(string type)
        {
            string file = Path.GetTempFileName();
            // FileShare.None holds the file so the channel cannot open it. File and Path are the
            // same, so both directions meet the lock.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                ManualResetEventSlim closed = OpenFileChannel(new FileChannelInfo { Type = type, File = file, Path = file });

                using (Socket socket = Accept())
                {
                    ReadJsonObject(socket);
                    ReadExactly(socket, BitConverter.ToInt32(ReadExactly(socket, 4), 0));
                    // A 5-byte frame gives the ServerToClient case data to write; the test only
                    // requires that either direction ends with a close.
                    socket.Send(new byte[] { 1, 5, 0, 0, 0, 1, 2, 3, 4, 5 });
                    Assert.True(closed.Wait(5000));
                }
            }
            // Deleted only after the using block has released the lock.
            File.Delete(file);
        }
    }
}
