/*
 * Sends the client's HTTP calls to the portal and keeps a little state about the last server used.
 * RequestPlatform and RequestApiGateway build {serverURL}/{path} and go through Request. Request
 * records the server's host and port, reads the body as UTF-8, returns the body of an HTTP error
 * response as well, and gives "NetworkError" when no response arrives. RequestLogSystem only
 * enqueues: one background thread, started on the first log call, posts the queued entries in
 * order. IsInternetConnected probes the host and port last recorded and caches the answer for one
 * second.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Melralia.SyviDor.Common.Utility;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 포털 통신. 요청은 {serverURL}/{endPoint} 로 보내며, 연결 실패 시 "NetworkError" 를 돌려줍니다.
    /// </summary>
    public static class WebServicesUtil
    {
        /// <summary>
        /// Returned by Request in place of a body whenever the call throws anything other than a
        /// WebException that carries an HTTP response.
        /// </summary>
        private const string NETWORK_ERROR = "NetworkError";
        private const string logSystemEndPoint = "api/log";
        private const string noticeEndPoint = "notice";

        public static bool isSSL;
        public static bool isSessionExpire;

        /// <summary>
        /// Host and port of the last server contacted, plus the cached probe result and its time;
        /// Remember writes them and IsInternetConnected reads them.
        /// </summary>
        private static Uri lastServerUri;
        private static bool lastConnected;
        private static DateTime lastCheckTime = DateTime.MinValue;
        /// <summary>
        /// Each entry is {url, json, tokenID}; RequestLogSystem adds entries and the single LogSend
        /// thread takes them.
        /// </summary>
        private static readonly BlockingCollection<string[]> logQueue = new BlockingCollection<string[]>();
        private static Thread logThread;

        public static class QuamevelEndPoint
        {
            public const string csbEndPoint = "api/csb";
            public const string isSessionEndPoint = "api/isSession";
            public const string userInfoEndPoint = "api/userInfo";
        }

        public static class VSBServices
        {
            public const string ActiveDirectorySvc = "ActiveDirectorySvc";
            public const string ReAppSvc = "ReAppSvc";
        }

        public static class VSBMethods
        {
            public const string getAdUserAccount = "getAdUserAccount";
            public const string getAdUserAccountForSmartaOldData = "getAdUserAccountForSmartaOldData";
            public const string getAdUserAccountForPM = "getAdUserAccountForPM";
            public const string getUserDistVmList2 = "getUserDistVmList2";
            public const string getUserDistVDIVmList = "getUserDistVDIVmList";
            public const string getUserSmartaOldVm = "getUserSmartaOldVm";
            public const string getUserDistVmForPM = "getUserDistVmForPM";
            public const string getExSmartaUserStatus = "getExSmartaUserStatus";
        }

        public static class StorageServices
        {
            public const string storageService = "storageService";
        }

        public static class StorageMethods
        {
            public const string getStorageFilePath = "getStorageFilePath";
        }

        /// <summary>
        /// 플랫폼 서비스 호출: POST {serverURL}/{endPoint}, 헤더 service / method / clientId(tokenID)
        /// </summary>
        public static string RequestPlatform(string serverURL, string endPoint, string service, string method, string tokenID, string jsonParam, string hashKey, Web_ContentType contentType, string companyNo)
        {
            string url = string.Format("{0}/{1}", serverURL, endPoint);
            // The send is wrapped in a lambda so Request can record the server first and turn any
            // failure into an error body or "NetworkError" instead of an exception.
            return Request(url, () => WebRequestHelper.GetResponse(url, jsonParam, "POST", ContentType(contentType), tokenID, service, method));
        }

        /// <summary>
        /// API 게이트웨이 호출: {httpMethod} {serverURL}/{uri}, 헤더 clientId(tokenID)
        /// </summary>
        public static string RequestApiGateway(string serverURL, string uri, string tokenID, string param, string httpMethod, string hashKey, Web_ContentType contentType)
        {
            string url = string.Format("{0}/{1}", serverURL, uri);
            // Unlike RequestPlatform, no service or method header is passed, and the verb comes
            // from the caller.
            return Request(url, () => WebRequestHelper.GetResponse(url, param, httpMethod, ContentType(contentType), tokenID));
        }

        /// <summary>
        /// 로그 시스템 전송: POST {serverURL}/api/log (LogSystemInfo). 호출자를 기다리게 하지 않으며 예외를 던지지 않습니다.
        /// </summary>
        public static void RequestLogSystem(string serverURL, string userID, string tokenID, string errorCode, string message, string hashKey)
        {
            try
            {
                // Recording the log server here lets IsInternetConnected probe it even if no other
                // request has been made yet.
                Remember(serverURL);
                string json = JsonUtil.SerializeJSon(new Classes.LogSystemInfo { quamevel_id = userID, oauth_token = tokenID, error_code = errorCode, message = message });
                // The lock ensures that concurrent first calls start only one sender thread. It is
                // a background thread, so it never keeps the process alive at exit.
                lock (logQueue)
                {
                    if (logThread == null)
                    {
                        logThread = new Thread(LogSend) { IsBackground = true };
                        logThread.Start();
                    }
                }
                // BlockingCollection uses a FIFO queue by default, so entries are posted in the
                // order they were logged; Add returns without waiting for the POST.
                logQueue.Add(new[] { string.Format("{0}/{1}", serverURL, logSystemEndPoint), json, tokenID });
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        private static void LogSend()
        {
            // GetConsumingEnumerable blocks while the queue is empty and ends only if adding is
            // marked complete, so this thread sits waiting for the next entry.
            foreach (string[] item in logQueue.GetConsumingEnumerable())
            {
                try
                {
                    // Closing the response frees its connection. A failed POST is traced and
                    // dropped, never retried, and the loop moves on to the next entry.
                    WebRequestHelper.GetResponse(item[0], item[1], "POST", ContentType(Web_ContentType.APPLICATION_JSON_UTF8), item[2]).Close();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// 마지막으로 사용한 포털 서버에 TCP 연결이 되는지 확인합니다 (결과는 잠시 보관).
        /// </summary>
        public static bool IsInternetConnected()
        {
            Uri uri = lastServerUri;
            // Before any request there is no server to probe, so the method reports only whether
            // some network interface is up.
            if (uri == null)
            {
                return NetworkInterface.GetIsNetworkAvailable();
            }
            // A call within 1000 ms of the last probe reuses its answer; for example, after a
            // probe at t=0, a call at 500 ms is served from the cache and one at 1200 ms probes
            // again.
            if ((DateTime.Now - lastCheckTime).TotalMilliseconds < 1000)
            {
                return lastConnected;
            }
            bool connected = false;
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // Wait(2000) is false if the connect takes longer than 2 seconds; a refused
                    // connection makes Wait throw, which is caught below as false.
                    connected = client.ConnectAsync(uri.Host, uri.Port).Wait(2000) && client.Connected;
                }
            }
            catch (Exception)
            {
                connected = false;
            }
            // Failures are cached too, so for one second an unreachable server reads as
            // disconnected without a new probe.
            lastConnected = connected;
            lastCheckTime = DateTime.Now;
            return connected;
        }

        /// <summary>
        /// 포털 공지사항 페이지({serverUrl}/notice)를 브라우저로 엽니다. executablePath 가 있으면 그 프로그램으로 엽니다.
        /// </summary>
        public static void WebPageOpen(string executablePath, string serverUrl, string webPortal, string tokenID, string userID, string flag)
        {
            try
            {
                // tokenID and userID are escaped, with null read as empty; flag is inserted as
                // given.
                string url = string.Format("{0}/{1}?tokenID={2}&userID={3}&flag={4}", serverUrl, noticeEndPoint, Uri.EscapeDataString(tokenID ?? ""), Uri.EscapeDataString(userID ?? ""), flag);
                if (string.IsNullOrEmpty(executablePath))
                {
                    // With no executable, only the URL is started, so the system's handler for
                    // URLs chooses the program.
                    Process.Start(url);
                }
                else
                {
                    Process.Start(executablePath, url);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        private static string Request(string url, Func<HttpWebResponse> send)
        {
            try
            {
                // Recording before sending means the server is remembered even when the call then
                // fails, so the next connectivity probe targets it.
                Remember(url);
                using (HttpWebResponse response = send())
                {
                    return ReadBody(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                // 오류 응답의 본문은 그대로 돌려줍니다 (호출자가 "errors" 를 확인)
                using (errorResponse)
                {
                    return ReadBody(errorResponse);
                }
            }
            catch (Exception ex)
            {
                // WebExceptions without a response (name lookup, refused connection, timeout) and
                // every other exception end up here.
                Trace.WriteLine(ex.ToString());
                return NETWORK_ERROR;
            }
        }

        private static string ReadBody(HttpWebResponse response)
        {
            // The body is always decoded as UTF-8, whatever charset the response declares.
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void Remember(string url)
        {
            Uri uri;
            // Only a change of host or port counts: a new path on the same server keeps the cached
            // probe, and a string that is not an absolute URI is ignored.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (lastServerUri == null || uri.Host != lastServerUri.Host || uri.Port != lastServerUri.Port))
            {
                lastServerUri = uri;
                // MinValue makes the next IsInternetConnected call probe the new server instead of
                // returning the old server's cached answer.
                lastCheckTime = DateTime.MinValue;
            }
        }

        private static string ContentType(Web_ContentType contentType)
        {
            // Only APPLICATION_JSON_UTF8 adds the charset; every other member maps to plain
            // application/json.
            return contentType == Web_ContentType.APPLICATION_JSON_UTF8 ? "application/json; charset=utf-8" : "application/json";
        }
    }
}
