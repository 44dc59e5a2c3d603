// Stand-in for the web portal the client's Library (WebServicesUtil) talks to: an HttpListener on
// 127.0.0.1 that answers the portal calls (AD account, VM/security/gateway info, PreData user status,
// session check, user info, log system) from a data file of users and VMs, serves files for
// DownLoadFiles, and writes one log line per request.
// Start: mono Portal.exe [--port N] [--data portal-data.json] [--files dir] [--log file]
// (or env PORTAL_PORT, PORTAL_DATA, PORTAL_FILES, PORTAL_LOG; default port 18080).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal
{
    static class Program
    {
        static JObject data;
        static string filesDir, logFile;
        static readonly object logLock = new object();
        // VM name -> users who were handed that VM, latest last (who holds a PreData VM).
        static readonly Dictionary<string, List<string>> vmUsers = new Dictionary<string, List<string>>();

        static void Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            int port = int.Parse(Arg(args, "--port", "PORTAL_PORT", "18080"));
            data = JObject.Parse(File.ReadAllText(Arg(args, "--data", "PORTAL_DATA", Path.Combine(baseDir, "portal-data.json"))));
            filesDir = Arg(args, "--files", "PORTAL_FILES", Path.Combine(baseDir, "files"));
            logFile = Arg(args, "--log", "PORTAL_LOG", null);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Log("portal listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => { try { Handle(ctx); } catch (Exception ex) { Log("request dropped: " + ex.Message); } });
            }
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

        static void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            string path = req.Url.AbsolutePath;
            string token = req.QueryString["AUTH_A_TOKEN"] ?? req.Headers["clientId"];
            int status = 200;
            string type = "application/json; charset=utf-8", answer;
            byte[] bytes = null;
            try
            {
                if (path.EndsWith("/api/csb"))
                    answer = Csb(req.Headers["method"], body, token).ToString(Formatting.None);
                else if (path.EndsWith("/api/isSession") || path.EndsWith("/api/userInfo"))
                    answer = UserInfo(token).ToString(Formatting.None);
                else if (path.EndsWith("/api/log"))
                    answer = "{\"result\":\"success\"}";
                else if (path.EndsWith("/notice"))
                {
                    type = "text/html; charset=utf-8";
                    answer = "<html><body><h1>Notice</h1><p>No notices.</p></body></html>";
                }
                else if (path.EndsWith("/zip"))
                {
                    type = "application/zip";
                    bytes = Zip(req.QueryString["files"] ?? body);
                    answer = bytes.Length + " bytes zip";
                }
                else if (path.Contains("/files/") && File.Exists(Path.Combine(filesDir, Path.GetFileName(HttpUtility.UrlDecode(path)))))
                {
                    type = "application/octet-stream";
                    bytes = File.ReadAllBytes(Path.Combine(filesDir, Path.GetFileName(HttpUtility.UrlDecode(path))));
                    answer = bytes.Length + " bytes file";
                }
                else
                {
                    status = 404;
                    answer = "not found";
                }
            }
            catch (Exception ex)
            {
                status = 500;
                answer = ex.Message;
            }

            Log(string.Format("{0} {1} service={2} method={3} clientId={4} body={5} -> {6} {7}", req.HttpMethod, req.Url.PathAndQuery,
                req.Headers["service"], req.Headers["method"], req.Headers["clientId"], Short(body), status, Short(answer)));
            try
            {
                bytes = bytes ?? Encoding.UTF8.GetBytes(answer);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception ex)
            {
                Log("reply failed: " + ex.Message);
            }
        }

        static string Short(string s)
        {
            s = (s ?? "").Replace("\r", " ").Replace("\n", " ");
            return s.Length > 300 ? s.Substring(0, 300) + "..." : s;
        }

        static JObject Hashmap(string serverMsg, string resultCode, string errorMessage, object result)
        {
            return new JObject { ["serverMsg"] = serverMsg, ["resultCode"] = resultCode, ["errorMessage"] = errorMessage,
                ["resultList"] = result == null ? null : new JArray(result) };
        }

        static JObject Errors(string code, string message)
        {
            return new JObject { ["errors"] = new JObject { ["code"] = code, ["message"] = message } };
        }

        static JObject FindUser(string token)
        {
            return data["users"].Children<JObject>().FirstOrDefault(u => (string)u["tokenID"] == token);
        }

        // P1 AD account, P2 VM info, P3 PreData user status: the user is found by TokenID and must match
        // the company, employee and portal id the request carries.
        static JObject Csb(string method, string body, string header_Token)
        {
            JObject p = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            JObject user = FindUser((string)p["TokenID"] ?? header_Token);
            if (user == null) return Errors("E002", "Token is not exists.");
            if ((bool?)user["expired"] == true) return Hashmap("error", "E2001", "Session is expired.", null);

            string employee = !string.IsNullOrEmpty((string)p["employee_no"]) ? (string)p["employee_no"] : (int?)p["EmployeeNo"] > 0 ? (string)p["EmployeeNo"] : null;
            if (!Same((string)p["company_no"], user["companyNo"]) || !Same(employee, user["employeeNo"]) || !Same((string)p["portal_id"], user["userID"]))
                return Hashmap("error", "E1001", "User is not exists.", null);

            switch (method)
            {
                case "getAdUserAccount":
                case "getAdUserAccountForSmartaOldData":
                case "getAdUserAccountForPM":
                    string ad = user["ad"] == null ? "NULL" : user["ad"].ToString(Formatting.None);
                    return Hashmap("success", "0000", null, EncryptAes(ad, (string)user["randomKey"]));
                case "getUserDistVmList2": return VmInfo(user, "CloudApp", null);
                case "getUserDistVDIVmList": return VmInfo(user, "VDI", (string)p["VDIIP"]);
                case "getUserSmartaOldVm": return VmInfo(user, "PreData", null);
                case "getUserDistVmForPM": return VmInfo(user, "PlatformManager", null);
                case "getExSmartaUserStatus":
                    JObject vm = UserVm(user, "PreData", null);
                    string holder = null;
                    lock (vmUsers)
                    {
                        if (vm != null && vmUsers.ContainsKey((string)vm["name"]))
                            holder = vmUsers[(string)vm["name"]].LastOrDefault(id => id != (string)user["userID"]);
                    }
                    if (holder == null) return Hashmap("success", "0000", null, null);
                    return Hashmap((string)data["users"].Children<JObject>().First(u => (string)u["userID"] == holder)["name"], "9999", null, null);
            }
            return Hashmap("error", "E1003", "Unknown method " + method, null);
        }

        static bool Same(string asked, JToken own)
        {
            return string.IsNullOrEmpty(asked) || asked == (string)own;
        }

        static JObject UserVm(JObject user, string kind, string ip)
        {
            return data["vms"].Children<JObject>().FirstOrDefault(v => (string)v["kind"] == kind
                && user["vms"].Values<string>().Contains((string)v["name"]) && (string.IsNullOrEmpty(ip) || ip == (string)v["IP"]));
        }

        static JObject VmInfo(JObject user, string kind, string ip)
        {
            JObject vm = UserVm(user, kind, ip);
            if (vm == null) return Hashmap("error", "E1002", "No " + kind + " VM for this user.", null);

            lock (vmUsers)
            {
                if (!vmUsers.ContainsKey((string)vm["name"])) vmUsers[(string)vm["name"]] = new List<string>();
                vmUsers[(string)vm["name"]].Remove((string)user["userID"]);
                vmUsers[(string)vm["name"]].Add((string)user["userID"]);
            }
            JObject result = new JObject
            {
                ["vmInfo"] = new JArray(new JObject { ["IP"] = vm["IP"], ["PORT"] = vm["PORT"], ["UseGateway"] = vm["UseGateway"], ["InnerIP"] = vm["InnerIP"] }),
                ["securityInfo"] = data["securityInfo"],
                ["gatewayInfo"] = vm["gatewayInfo"] ?? new JArray()
            };
            return Hashmap("success", "0000", null, result);
        }

        // P5 session check and P6 user info (ApiGateWayObject).
        static JObject UserInfo(string token)
        {
            JObject user = FindUser(token);
            if (user == null) return Errors("E002", "Token is not exists.");
            return new JObject
            {
                ["timestamp"] = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds,
                ["resultCode"] = (bool?)user["expired"] == true ? 401 : 200,
                ["resultMsg"] = (bool?)user["expired"] == true ? "expired" : "success",
                ["resultData"] = new JObject
                {
                    ["isSession"] = (bool?)user["expired"] != true,
                    ["use_second_certification"] = (string)user["secondCertification"] ?? "F",
                    ["portal_id"] = user["userID"],
                    ["user_name"] = user["name"],
                    ["randomkey"] = user["randomKey"],
                    ["auth_a_token"] = token
                }
            };
        }

        // Several files in one zip: names from ?files=a,b or the body (a,b / files=a,b / ["a","b"]); none = all.
        static byte[] Zip(string names)
        {
            string[] list = HttpUtility.UrlDecode(names ?? "").Replace("files=", "").Split(new[] { ',', ';', '[', ']', '"', ' ', '\r', '\n', '&' }, StringSplitOptions.RemoveEmptyEntries);
            if (list.Length == 0) list = Directory.GetFiles(filesDir).Select(Path.GetFileName).ToArray();
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (string name in list)
                    {
                        using (Stream s = zip.CreateEntry(Path.GetFileName(name)).Open())
                        {
                            byte[] file = File.ReadAllBytes(Path.Combine(filesDir, Path.GetFileName(name)));
                            s.Write(file, 0, file.Length);
                        }
                    }
                }
                return ms.ToArray();
            }
        }

        // The cipher SecurityUtil.DecryptAes reads: AES-256-CBC, PKCS7, key SHA-256(UTF-8 key), zero IV, Base64.
        static string EncryptAes(string text, string key)
        {
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                aes.IV = new byte[16];
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
