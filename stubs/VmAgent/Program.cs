// Stand-in for the VM side the client's channels dial (gateway + remote virtual-channel agent): one TCP
// listener per session kind on 127.0.0.1 (base port +0 CloudApp, +1 PlatformManager, +2 PreData, +3 VDI).
// It speaks the three-round secure-channel handshake, then reads the relayed stream as the remote agent:
// lines "{msgType}|{bodySize}|{urlEncodedJson}&" from the client, lines of VirtualChannelData JSON (msgType
// as the MSG_TYPE name) to the client. It sends the init a form waits for, answers init replies and run
// requests, takes the LOGOFF and RDPClient (FileChannel) connections, and logs every message.
// Server-initiated messages: lines on standard input or in files dropped into the drop folder, each
// "[Kind] [MSG_TYPE] [{json}]" (or CLOSE [Kind] to drop the sessions, HOLD [Kind] to leave the next run
// request unanswered), sent to the live sessions.
// Start: mono VmAgent.exe [--port 13389] [--files dir] [--received dir] [--drop dir] [--log file]
// (or env VMAGENT_PORT, VMAGENT_FILES, VMAGENT_RECEIVED, VMAGENT_DROP, VMAGENT_LOG).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VmAgent
{
    class Session
    {
        public int Id;
        public string Kind, UserID, AdUserName;
        public TcpClient Client;
        public NetworkStream Stream;
        public volatile bool LineSeen, InitAnswered, Closed;
    }

    static class Program
    {
        static readonly string[] kinds = { "CloudApp", "PlatformManager", "PreData", "VDI" };
        // The message each form waits for first, and the answer to a run request.
        static readonly Dictionary<string, string> initMsg = new Dictionary<string, string> { ["CloudApp"] = "SERVER_INIT", ["PlatformManager"] = "INIT", ["PreData"] = "VC_INIT_INFO" };
        static readonly Dictionary<string, string> runDone = new Dictionary<string, string> { ["CloudApp"] = "APPLICATION_COMPLETE", ["PlatformManager"] = "SM_END", ["PreData"] = "PRE_DATA_CLIENT_RUN" };
        static readonly List<Session> sessions = new List<Session>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly object logLock = new object();
        static string filesDir, receivedDir, dropDir, logFile;
        static int lastId;

        static void Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            int port = int.Parse(Arg(args, "--port", "VMAGENT_PORT", "13389"));
            filesDir = Arg(args, "--files", "VMAGENT_FILES", Path.Combine(baseDir, "files"));
            receivedDir = Arg(args, "--received", "VMAGENT_RECEIVED", Path.Combine(baseDir, "received"));
            dropDir = Arg(args, "--drop", "VMAGENT_DROP", Path.Combine(baseDir, "drop"));
            logFile = Arg(args, "--log", "VMAGENT_LOG", null);
            Directory.CreateDirectory(dropDir);

            for (int i = 0; i < kinds.Length; i++)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, port + i);
                listener.Start();
                string kind = kinds[i];
                new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); new Thread(() => Serve(kind, c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
                Log(string.Format("{0} listening on 127.0.0.1:{1}", kind, port + i));
            }
            new Thread(WatchDrop) { IsBackground = true }.Start();

            string line;
            while ((line = Console.In.ReadLine()) != null) Inject(line);
            Thread.Sleep(Timeout.Infinite);
        }

        static string Arg(string[] args, string name, string env, string def)
        {
            int i = Array.IndexOf(args, name);
            if (i >= 0 && i + 1 < args.Length) return args[i + 1];
            return Environment.GetEnvironmentVariable(env) ?? def;
        }

        static void Log(string line)
        {
            line = DateTime.Now.ToString("HH:mm:ss.fff ") + line;
            lock (logLock)
            {
                Console.WriteLine(line);
                if (logFile != null) File.AppendAllText(logFile, line + Environment.NewLine);
            }
        }

        static void Serve(string kind, TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            try
            {
                JObject hs = ReadJson(stream);
                if (hs == null) { client.Close(); return; }
                string connectType = (string)hs["connectType"], adUser = (string)hs["adUserName"], user = (string)hs["UserID"];
                Log(string.Format("{0} {1} handshake from {2} ({3}) VMIP={4} VMPORT={5} seqNum={6}", kind, connectType, user, adUser, hs["VMIP"], hs["VMPORT"], hs["seqNum"]));

                if (connectType == "LOGOFF")
                {
                    List<Session> gone;
                    lock (sessions) gone = sessions.Where(s => s.Kind == kind && s.AdUserName == adUser).ToList();
                    gone.ForEach(s => s.Client.Close());
                    Log(string.Format("{0} LOGOFF {1}: {2} session(s) logged off", kind, adUser, gone.Count));
                    client.Close();
                    return;
                }
                if (connectType == "RDPClient")
                {
                    FileChannel(kind, stream);
                    client.Close();
                    return;
                }

                hs["message"] = "SecureChannel";
                Send(stream, hs.ToString(Formatting.None));
                JObject r = ReadJson(stream);
                if ((string)r?["message"] != "UesrConnectCheck") { Log(kind + " handshake round 1 failed"); client.Close(); return; }

                Session busy, same;
                lock (sessions)
                {
                    busy = sessions.FirstOrDefault(s => s.Kind == "PreData" && kind == "PreData" && s.AdUserName == adUser && s.UserID != user);
                    same = sessions.FirstOrDefault(s => s.Kind == kind && s.UserID == user);
                }
                if (busy != null)
                {
                    r["message"] = "PreData";
                    Send(stream, r.ToString(Formatting.None));
                    Log(string.Format("{0} busy: {1} holds {2}, answered PreData to {3}", kind, busy.UserID, adUser, user));
                    client.Close();
                    return;
                }
                r["message"] = same == null ? "True" : "False";
                Send(stream, r.ToString(Formatting.None));
                r = ReadJson(stream);
                if ((string)r?["message"] != "Connecting") { Log(kind + " handshake round 2 failed"); client.Close(); return; }

                int seq;
                r["message"] = "true";
                r["seqNum"] = int.TryParse((string)r["seqNum"], out seq) ? (seq + 1).ToString() : "1";
                Send(stream, r.ToString(Formatting.None));

                Session session = new Session { Id = Interlocked.Increment(ref lastId), Kind = kind, UserID = user, AdUserName = adUser, Client = client, Stream = stream };
                lock (sessions) sessions.Add(session);
                Log(string.Format("{0}#{1} connected {2} seqNum={3}", kind, session.Id, user, r["seqNum"]));
                if (initMsg.ContainsKey(kind)) new Thread(() => SendInit(session)) { IsBackground = true }.Start();
                ReadLines(session);
            }
            catch (Exception ex)
            {
                Log(kind + " connection error: " + ex.Message);
            }
            finally
            {
                lock (sessions)
                {
                    foreach (Session s in sessions.Where(x => x.Client == client)) s.Closed = true;
                    sessions.RemoveAll(x => x.Client == client);
                }
                client.Close();
            }
        }

        // The init goes out once the relay is up: at the first line from the client or after 1.5 s, and
        // again every 5 s until the form's init reply (the one carrying rKey) comes back.
        static void SendInit(Session s)
        {
            for (int i = 0; i < 12; i++)
            {
                for (int t = 0; t < (i == 0 ? 15 : 50) && !s.InitAnswered && !(i == 0 && s.LineSeen); t++) Thread.Sleep(100);
                if (s.InitAnswered || s.Closed) return;
                Reply(s, new JObject { ["msgType"] = initMsg[s.Kind] });
            }
        }

        static void ReadLines(Session s)
        {
            StreamReader reader = new StreamReader(s.Stream, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                s.LineSeen = true;
                foreach (string frame in line.Trim().Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = frame.Split(new[] { '|' }, 3);
                    if (parts.Length < 3) { Log(string.Format("{0}#{1} <- (not a message) {2}", s.Kind, s.Id, frame)); continue; }
                    string json = HttpUtility.UrlDecode(parts[2]);
                    Log(string.Format("{0}#{1} <- {2}|{3}| {4}", s.Kind, s.Id, parts[0], parts[1], json));
                    try { Answer(s, JObject.Parse(json)); }
                    catch (Exception ex) { Log(string.Format("{0}#{1} bad message: {2}", s.Kind, s.Id, ex.Message)); }
                }
            }
            Log(string.Format("{0}#{1} closed", s.Kind, s.Id));
        }

        // Requests are told apart by their JSON: init data carries rKey, a run request carries appID.
        static void Answer(Session s, JObject vc)
        {
            if (!runDone.ContainsKey(s.Kind)) return;
            bool isInit = !string.IsNullOrEmpty((string)vc["rKey"]);
            if (isInit) s.InitAnswered = true;
            if (isInit && s.Kind == "PreData")
            {
                Reply(s, new JObject { ["msgType"] = runDone[s.Kind], ["appID"] = vc["appID"], ["PreDataYear"] = vc["PreDataYear"], ["PreDataGisu"] = vc["PreDataGisu"],
                    ["DefaultGisu"] = vc["DefaultGisu"], ["PreDataCcode"] = vc["PreDataCcode"], ["PreDataCname"] = vc["PreDataCname"] });
            }
            else if ((isInit && s.Kind == "PlatformManager" && !string.IsNullOrEmpty((string)vc["appID"]))
                || (!isInit && (!string.IsNullOrEmpty((string)vc["appID"]) || !string.IsNullOrEmpty((string)vc["vcGuid"]))))
            {
                lock (held)
                    if (!isInit && held.Remove(s.Kind)) { Log(string.Format("{0}#{1} run request held, no answer", s.Kind, s.Id)); return; }
                Reply(s, new JObject { ["msgType"] = runDone[s.Kind], ["vcGuid"] = vc["vcGuid"], ["appID"] = vc["appID"], ["fileName"] = vc["fileName"] });
            }
        }

        static void Reply(Session s, JObject vc)
        {
            foreach (JProperty p in vc.Properties().Where(p => p.Value.Type == JTokenType.Null).ToList()) p.Remove();
            string json = vc.ToString(Formatting.None);
            Log(string.Format("{0}#{1} -> {2}", s.Kind, s.Id, json));
            try
            {
                lock (s) Send(s.Stream, json + "\n");
            }
            catch (Exception ex)
            {
                Log(string.Format("{0}#{1} send failed: {2}", s.Kind, s.Id, ex.Message));
            }
        }

        static void Send(NetworkStream stream, string text)
        {
            byte[] buf = Encoding.UTF8.GetBytes(text);
            stream.Write(buf, 0, buf.Length);
        }

        // One JSON object, read byte by byte so what follows it stays in the stream.
        static JObject ReadJson(NetworkStream stream)
        {
            MemoryStream ms = new MemoryStream();
            int depth = 0, b;
            bool inString = false, escape = false;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (depth == 0 && b != '{') continue;
                ms.WriteByte((byte)b);
                if (escape) escape = false;
                else if (inString) { if (b == '\\') escape = true; else if (b == '"') inString = false; }
                else if (b == '"') inString = true;
                else if (b == '{') depth++;
                else if (b == '}' && --depth == 0) return JObject.Parse(Encoding.UTF8.GetString(ms.ToArray()));
            }
            return null;
        }

        static byte[] ReadBytes(NetworkStream stream, int count)
        {
            byte[] buf = new byte[count];
            int read = 0, n;
            try
            {
                while (read < count && (n = stream.Read(buf, read, count - read)) > 0) read += n;
            }
            catch (IOException) { }
            return read == count ? buf : buf.Take(read).ToArray();
        }

        // FileChannel framing: int32 length + FileChannelInfo JSON, then by Type: ServerToClient = bool exists,
        // int32 length, bytes, and the client's int32 1122; ClientToServer = the same the other way.
        static void FileChannel(string kind, NetworkStream stream)
        {
            stream.ReadTimeout = 5000;
            int length = BitConverter.ToInt32(ReadBytes(stream, 4), 0);
            JObject info = JObject.Parse(Encoding.UTF8.GetString(ReadBytes(stream, length)));
            string type = (string)info["Type"] ?? "";
            Log(string.Format("{0} FileChannel {1}", kind, info.ToString(Formatting.None)));

            if (type.IndexOf("ClientToServer", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                bool exists = ReadBytes(stream, 1)[0] != 0;
                byte[] content = exists ? ReadBytes(stream, BitConverter.ToInt32(ReadBytes(stream, 4), 0)) : new byte[0];
                Directory.CreateDirectory(receivedDir);
                string target = Path.Combine(receivedDir, Path.GetFileName(((string)info["Path"] ?? (string)info["File"]).Replace('\\', '/')));
                if (exists) File.WriteAllBytes(target, content);
                stream.Write(BitConverter.GetBytes(1122), 0, 4);
                Log(string.Format("{0} FileChannel received {1} bytes -> {2}", kind, content.Length, exists ? target : "(client has no file)"));
            }
            else
            {
                string source = Path.Combine(filesDir, Path.GetFileName(((string)info["File"] ?? "").Replace('\\', '/')));
                bool exists = File.Exists(source);
                stream.Write(BitConverter.GetBytes(exists), 0, 1);
                if (exists)
                {
                    byte[] content = File.ReadAllBytes(source);
                    stream.Write(BitConverter.GetBytes(content.Length), 0, 4);
                    stream.Write(content, 0, content.Length);
                }
                byte[] answer = ReadBytes(stream, 4);
                Log(string.Format("{0} FileChannel sent {1}: client answered {2}", kind, exists ? source : "(no such file)", answer.Length == 4 ? BitConverter.ToInt32(answer, 0).ToString() : "nothing"));
            }
        }

        // "[Kind] [MSG_TYPE] [{json}]" goes to the live sessions (of that kind); "CLOSE [Kind]" drops them.
        static void Inject(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int brace = line.IndexOf('{');
            string[] words = (brace < 0 ? line : line.Substring(0, brace)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string kind = words.FirstOrDefault(w => kinds.Contains(w));
            string msgType = words.FirstOrDefault(w => !kinds.Contains(w));
            List<Session> targets;
            lock (sessions) targets = sessions.Where(s => kind == null || s.Kind == kind).ToList();

            if (msgType == "HOLD")
            {
                lock (held) held.Add(kind ?? "CloudApp");
                Log(string.Format("HOLD {0}: the next run request goes unanswered", kind ?? "CloudApp"));
                return;
            }
            if (msgType == "CLOSE")
            {
                targets.ForEach(s => s.Client.Close());
                Log(string.Format("CLOSE {0}: {1} session(s) dropped", kind ?? "all", targets.Count));
                return;
            }
            try
            {
                JObject vc = brace < 0 ? new JObject() : JObject.Parse(line.Substring(brace));
                if (msgType != null) vc["msgType"] = msgType;
                if (targets.Count == 0) Log("no live session for: " + line);
                targets.ForEach(s => Reply(s, vc));
            }
            catch (Exception ex)
            {
                Log("cannot send '" + line + "': " + ex.Message);
            }
        }

        static void WatchDrop()
        {
            while (true)
            {
                foreach (string file in Directory.GetFiles(dropDir).Where(f => !f.EndsWith(".tmp")).OrderBy(f => f))
                {
                    try
                    {
                        string[] lines = File.ReadAllLines(file);
                        File.Delete(file);
                        foreach (string line in lines) Inject(line);
                    }
                    catch (IOException) { }
                }
                Thread.Sleep(300);
            }
        }
    }
}
