/*
 * Runs a hidden window that turns each decrypted JSON command into a call on the RemoteApp
 * singleton's SyviDorCore and returns a JSON result string. Main's reader thread hands every input
 * line to FunctionProxy through Invoke, so commands run one at a time on this form's UI thread,
 * and a lock serializes them as well. FunctionProxy decrypts the line, restores colons,
 * deserializes it, dispatches on Method and wraps the outcome with JsonUtil. Connection commands
 * store the IE close and history flags that Disconnection later passes on. A disconnection event
 * swaps in a fresh RemoteApp instance, which every later command then uses.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Zalvinor.Quamevel.Control;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Log;
using Zalvinor.Quamevel.Library.Classes;
using System.Security.Cryptography;
using System.Text;
using System.Drawing;

namespace Zalvinor.Quamevel.Starter
{
    /// <summary>
    /// The form is never visible; it exists so that commands have a UI thread and message loop to
    /// run on through Invoke.
    /// </summary>
    public class QuamevelStarter : Form
    {
        /// <summary>
        /// Reads through the current remoteApp field, so after a disconnection swaps the instance,
        /// this reflects the new core rather than the closed one.
        /// </summary>
        public bool IsConnecting
        {
            get
            {
                return this.remoteApp.SyviDorCore.IsConnecting;
            }
        }

        /// <summary>
        /// Reports the core's IsInitSuccess flag, so "connected" here means initialization
        /// succeeded. The Connected command returns this value, and Connection refuses to start
        /// while it is true.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return this.remoteApp.SyviDorCore.IsInitSuccess;
            }
        }

        /// <summary>
        /// Checked by ConnectionPreData: once this is true, further pre-data connection requests
        /// return a status message instead of initializing again.
        /// </summary>
        public bool IsPreDataConnected
        {
            get
            {
                return this.remoteApp.SyviDorCore.IsPreDataConnected;
            }
        }

        /// <summary>
        /// Decides which branch ConnectionPlatformManager takes: initialize when false, run the
        /// virtual application directly when true.
        /// </summary>
        public bool IsPlatformManagerConnected
        {
            get
            {
                return this.remoteApp.SyviDorCore.IsPlatformManagerConnected;
            }
        }

        /// <summary>
        /// Lock object that FunctionProxy holds for the whole of each command, so two commands
        /// never interleave even if called from more than one thread.
        /// </summary>
        object obj = new object();
        /// <summary>
        /// Taken from the singleton at construction and replaced in SyviDorCore_DisconnectionEvent;
        /// every wrapper method reads it at call time, so none of them keeps a stale core.
        /// </summary>
        RemoteApp remoteApp = RemoteApp.Instance();
        string encryptValue = string.Empty;
        /// <summary>
        /// Set by Connection and ConnectionPreData from the request, and forced to "false" by
        /// ConnectionPlatformManager. Disconnection sends it later, so it stays empty if no
        /// connection command has run.
        /// </summary>
        private string ieHistoryDel = string.Empty;
        /// <summary>
        /// Paired with ieHistoryDel: written by the connection commands and read only when a
        /// Disconnection command arrives.
        /// </summary>
        private string ieClose = string.Empty;
        private QuamevelLog quamevelLog;
        private System.ComponentModel.IContainer components;

        public QuamevelStarter()
        {
            try
            {
                // Logging is set up before anything else so that later failures in FunctionProxy
                // and the wrappers have a logger to write to.
                quamevelLog = QuamevelLog.Instance();

                // Default log folder under the user's Documents folder. The branch below picks a
                // different folder when the executable path contains "QuamevelV".
                var logPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}\Zalvinor\Quamevel\SS\RemoteApp\";
                // 세션모델에서 QuamevelV버전 사용구분
                if (Application.ExecutablePath.Contains("QuamevelV"))
                {
                    logPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}\Zalvinor\QuamevelV\RemoteApp\";
                }
                quamevelLog.SetLogPath(logPath, "");
                // Calls QuamevelLog.Delete on the chosen folder each time the starter is
                // constructed.
                QuamevelLog.Delete(logPath, 5);

            }
            catch (Exception e)
            {
                // Console output was redirected to standard error in Main, so this message cannot
                // corrupt the one-line-per-result protocol on standard output.
                Console.WriteLine(e.ToString());
            }

            InitializeComponent();
            // Subscribed after InitializeComponent. The handler re-subscribes itself on each
            // replacement instance, so later disconnections are also caught.
            this.remoteApp.SyviDorCore.DisconnectionEvent += SyviDorCore_DisconnectionEvent;
        }

        /// <summary>
        /// Returns exactly one result string per input line. Decryption, JSON parse and dispatch
        /// failures all end in the catch block as an E046 result instead of an exception.
        /// </summary>
        public string FunctionProxy(string value)
        {
            lock (this.obj)
            {
                string result = string.Empty;
                bool isSuccess = false;

                try
                {
                    // Input must be Base64 of AES-CBC ciphertext. Bad Base64 or bad padding throws
                    // here and is reported as E046.
                    value = AES_decrypt(value);
                    // After decryption, every asterisk becomes a colon before parsing, e.g.
                    // {"Method"*"AgentCheck"} becomes {"Method":"AgentCheck"}. Asterisks inside
                    // values are replaced too.
                    value = value.Replace(@"*", ":");
                    JsonObject jsonObject = JsonUtil.DeserializeJson<JsonObject>(value);
                    ResultObject resultObject = new ResultObject();

                    // A Method that matches no case, and HostAppRun, leaves result as the empty
                    // string. That empty string is then logged and returned.
                    switch (jsonObject.Method)
                    {
                        case "AgentCheck":
                            result = JsonUtil.resultData("0000", "true");
                            break;
                        case "Connected":
                            result = JsonUtil.resultData("0000", this.IsConnected.ToString());
                            break;
                        case "Connection":
                            // Starts initialization only when the core is neither connecting nor
                            // connected. Otherwise it answers 0000 with a status message, so a
                            // repeated request does not start a second initialization.
                            if (!this.IsConnecting && !this.IsConnected)
                            {
                                // Builds the server address as IP:port/contextRoot, e.g. PortalIP
                                // "host", PortalPort "8080", ContextRoot "app" gives
                                // "host:8080/app".
                                string ipAddr = string.Format("{0}:{1}/{2}", jsonObject.Params.PortalIP, jsonObject.Params.PortalPort, jsonObject.Params.ContextRoot);
                                this.ieHistoryDel = jsonObject.Params.IEHistoryDel;
                                this.ieClose = jsonObject.Params.IEClose;

                                // bool.Parse throws on a missing or non-boolean isCompanyChange.
                                // That exception aborts the command with E046 before Init is
                                // reached.
                                string resultmsg = this.Init(jsonObject.Params.RandomKey, jsonObject.Params.SeqNum, jsonObject.Params.TokenID, ipAddr, jsonObject.Params.UserID, "true", jsonObject.Params.CompanyNo, jsonObject.Params.EmployeeNo, bool.Parse(jsonObject.Params.isCompanyChange), jsonObject.Params.hashKey);

                                // A core reply of "true" is wrapped as a 0000 success. Any other
                                // string is returned unchanged as the whole response. The same
                                // pattern repeats in the cases below.
                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            else
                                result = JsonUtil.resultData("0000", "CloudApp 초기화가 진행중이거나 완료된 상태입니다.");
                            break;
                        case "ConnectionPreData":
                            // Unlike Connection, this checks only the pre-data flag, not whether
                            // an initialization is in progress.
                            if (!this.IsPreDataConnected)
                            {
                                string ipAddr = string.Format("{0}:{1}/{2}", jsonObject.Params.PortalIP, jsonObject.Params.PortalPort, jsonObject.Params.ContextRoot);
                                this.ieHistoryDel = jsonObject.Params.IEHistoryDel;
                                this.ieClose = jsonObject.Params.IEClose;

                                string resultmsg = this.InitPreData(jsonObject.Params.RandomKey, jsonObject.Params.SeqNum, jsonObject.Params.TokenID, ipAddr, jsonObject.Params.UserID, "true", jsonObject.Params.CompanyNo, jsonObject.Params.EmployeeNo, bool.Parse(jsonObject.Params.isCompanyChange), jsonObject.Params.hashKey, jsonObject.Params.Year, jsonObject.Params.Gisu, jsonObject.Params.PreGisu, jsonObject.Params.Ccode, jsonObject.Params.Cname);

                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            else
                                result = JsonUtil.resultData("0000", "과거데이터조회 초기화가 완료된 상태입니다.");
                            break;
                        case "ConnectionPlatformManager":
                            {
                                // The address is built before the branch because both the
                                // initialization path and the already-connected path need it.
                                string ipAddr = $"{jsonObject.Params.PortalIP}:{jsonObject.Params.PortalPort}/{jsonObject.Params.ContextRoot}";

                                if (!this.IsPlatformManagerConnected)
                                {
                                    // Platform manager sessions always record "false" for both IE
                                    // flags. A later Disconnection therefore sends "false" unless
                                    // another connection command overwrites them.
                                    this.ieHistoryDel = "false";
                                    this.ieClose = "false";

                                    string resultmsg = this.InitPlatformManager(jsonObject.Params.RandomKey, jsonObject.Params.SeqNum, jsonObject.Params.TokenID, ipAddr, jsonObject.Params.UserID, "true", jsonObject.Params.CompanyNo, jsonObject.Params.EmployeeNo, bool.Parse(jsonObject.Params.isCompanyChange), jsonObject.Params.hashKey, jsonObject.Params.AppID);

                                    if (resultmsg.Equals("true"))
                                        result = JsonUtil.resultData("0000", resultmsg);
                                    else
                                        result = resultmsg;
                                }
                                else
                                {
                                    // When the platform manager is already connected, it launches
                                    // a virtual application with a fixed AppID and location
                                    // "platform", passing an empty file path.
                                    string resultmsg = this.RunVirtualApplication("124", "platform", "", jsonObject.Params.RandomKey, jsonObject.Params.SeqNum, jsonObject.Params.TokenID, ipAddr, jsonObject.Params.UserID, "true", jsonObject.Params.CompanyNo, jsonObject.Params.EmployeeNo, jsonObject.Params.hashKey);

                                    if (resultmsg.Equals("true"))
                                        result = JsonUtil.resultData("0000", resultmsg);
                                    else
                                        result = resultmsg;
                                }
                            }
                            break;
                        case "IDCheck":
                            // A request without UserID is routed to the older token-only check.
                            // Both paths report false if the core throws.
                            if (jsonObject.Params.UserID == null)
                                isSuccess = this.IsIDChecked_Old(jsonObject.Params.TokenID, jsonObject.Params.PortalURL, jsonObject.Params.CompanyNo);
                            else
                                isSuccess = this.IsIDChecked(jsonObject.Params.UserID, jsonObject.Params.TokenID, jsonObject.Params.PortalURL, jsonObject.Params.CompanyNo);

                            result = JsonUtil.resultData("0000", isSuccess.ToString());
                            break;
                        case "Reconnection":
                            result = JsonUtil.resultData("0000", "true");
                            break;
                        case "Disconnection":
                            // Uses the flags stored by the last connection command, not values
                            // from this request. It always answers "true" because Disconnection
                            // logs and swallows its own errors.
                            this.Disconnection(this.ieClose, this.ieHistoryDel, jsonObject.Params.Type, jsonObject.Params.Agent);
                            result = JsonUtil.resultData("0000", "true");
                            break;
                        case "ApplicationRun":
                            {
                                string resultmsg = this.RunApplication(jsonObject.Params.AppID);
                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            break;
                        case "ExecuteApp":
                            {
                                string serverDomain = string.Format("{0}:{1}/{2}", jsonObject.Params.PortalIP, jsonObject.Params.PortalPort, jsonObject.Params.ContextRoot);

                                string resultmsg = this.RunVirtualApplication(jsonObject.Params.AppID, jsonObject.Params.Location, jsonObject.Params.Path, jsonObject.Params.RandomKey, jsonObject.Params.SeqNum, jsonObject.Params.TokenID, serverDomain, jsonObject.Params.UserID, "true", jsonObject.Params.CompanyNo, jsonObject.Params.EmployeeNo, jsonObject.Params.hashKey);
                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            break;
                        case "ExecuteVDI":
                            {
                                string resultmsg = this.RunVDI(jsonObject.Params.VmIP);
                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            break;
                        case "ExecutePreDataSmartA":
                            {
                                string resultmsg = this.RunPreDataSmartA(jsonObject.Params.Year, jsonObject.Params.Gisu, jsonObject.Params.PreGisu, jsonObject.Params.Ccode, jsonObject.Params.Cname);
                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            break;
                        case "ExecutePlatformManager":
                            {
                                string serverDomain = string.Format("{0}:{1}/{2}", jsonObject.Params.PortalIP, jsonObject.Params.PortalPort, jsonObject.Params.ContextRoot);

                                string resultmsg = this.RunVirtualApplication(jsonObject.Params.AppID, jsonObject.Params.Location, jsonObject.Params.Path, jsonObject.Params.RandomKey, jsonObject.Params.SeqNum, jsonObject.Params.TokenID, serverDomain, jsonObject.Params.UserID, "true", jsonObject.Params.CompanyNo, jsonObject.Params.EmployeeNo, jsonObject.Params.hashKey);
                                if (resultmsg.Equals("true"))
                                    result = JsonUtil.resultData("0000", resultmsg);
                                else
                                    result = resultmsg;
                            }
                            break;
                        case "ExecuteSyviDorExplorer":
                            isSuccess = this.RunStorageExplorer();
                            result = JsonUtil.resultData("0000", isSuccess.ToString());
                            break;
                        case "GetNetworkInfo":
                            string networkInfo = this.GetUserIPMac();
                            // GetUserIPMac returns "ip|mac", or an empty string on failure.
                            // Splitting "" gives a one-element array, so failure falls into the
                            // M002 branch.
                            string[] netInfoArr = networkInfo.Split('|');
                            Resultmsg nwClass = new Resultmsg();
                            if (netInfoArr != null && netInfoArr.Length >= 2)
                            {
                                resultObject.resultCode = "0000";
                                nwClass.IP = netInfoArr[0];
                                nwClass.Mac = netInfoArr[1];
                            }
                            else
                            {
                                resultObject.resultCode = "M002";
                            }
                            resultObject.resultMsg = networkInfo;
                            // The serialized resultMsg is the Resultmsg object, whose IP and Mac
                            // stay unset in the M002 case.
                            resultObject.resultMsg = nwClass;
                            result = JsonUtil.SerializeJSon(resultObject);
                            break;
                        case "AddRefCnt":
                            resultObject.resultCode = "0000";
                            resultObject.resultMsg = "true";
                            result = JsonUtil.SerializeJSon(resultObject);
                            break;
                        case "RemoveRefCnt":
                            resultObject.resultCode = "0000";
                            resultObject.resultMsg = "true";
                            result = JsonUtil.SerializeJSon(resultObject);
                            break;
                        case "IsProcessRun":
                            isSuccess = this.IsProcessRun(jsonObject.Params.Name);
                            result = JsonUtil.resultData("0000", isSuccess.ToString());
                            break;
                        case "CreateShortCut":
                            // Calls the static IconImageUtil helper directly instead of going
                            // through the core.
                            isSuccess = IconImageUtil.CreateShortCut(jsonObject.Params.Url, jsonObject.Params.Param, jsonObject.Params.ImgPath, jsonObject.Params.Name);
                            result = JsonUtil.resultData("0000", isSuccess.ToString());
                            break;
                        case "UploadCert":
                            result = JsonUtil.resultData("0000", "true");
                            break;
                        case "GetLastInputTime":
                            result = JsonUtil.resultData("0000", this.GetLastInputTime());
                            break;
                        case "ExecuteUpdater":
                            //Updater 수행
                            Zalvinor.Quamevel.Library.UpdateUtil.ExecuteUpdater(jsonObject.Params.webPortalURL, jsonObject.Params.WebDomain);
                            result = JsonUtil.resultData("0000", "true");
                            break;
                        case "DownLoadFiles":
                            isSuccess = this.GetFileDownLoad(jsonObject.Params.zipURL, jsonObject.Params.Param, jsonObject.Params.isMultiFile);
                            // A failed download helper is the one case that reports its own error
                            // code, E029, instead of the generic E046.
                            if (isSuccess)
                                result = JsonUtil.resultData("0000", isSuccess.ToString());
                            else
                                result = JsonUtil.resultData("E029", "다운로드 헬퍼 실행에 실패했습니다.");
                            break;
                        case "HostAppRun":
                            break;
                    }

                    // Every handled command is logged with its method name and the exact response,
                    // including empty ones.
                    this.quamevelLog.logger.Info(string.Format("{0} result : {1}", jsonObject.Method, result));
                }
                catch (Exception er)
                {
                    this.quamevelLog.logger.Error(string.Format("FunctionProxy 오류 발생 : {0}", er.ToString()));
                    // Any exception in parsing or dispatch becomes E046 with the library's
                    // resource message, and the core is asked to close its message box.
                    result = JsonUtil.resultData("E046", Zalvinor.Quamevel.Library.Properties.Resources.Application_Run_Error);
                    remoteApp.SyviDorCore.CloseMessageBox();
                }

                this.encryptValue = string.Empty;

                return result;
            }
        }

        /// <summary>
        /// Passes the connection parameters to the core's Init and returns its reply string as-is;
        /// FunctionProxy decides how to wrap it.
        /// </summary>
        public string Init(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string autoConnection, string companyNo, string employeeNo, bool isCompanyChange, string hashKey)
        {
            return this.remoteApp.SyviDorCore.Init(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey);
        }

        /// <summary>
        /// Closes the current RemoteApp, takes a new instance and subscribes this handler to it.
        /// Later commands and the status properties use the new core.
        /// </summary>
        void SyviDorCore_DisconnectionEvent()
        {
            RemoteApp.Close();
            this.remoteApp = RemoteApp.Instance();
            this.remoteApp.SyviDorCore.DisconnectionEvent += SyviDorCore_DisconnectionEvent;
        }

        /// <summary>
        /// Same pattern as Init, but it also carries the year and the gisu and company values for
        /// the pre-data session.
        /// </summary>
        public string InitPreData(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string autoConnection, string companyNo, string employeeNo, bool isCompanyChange, string hashKey, string year, string defaultGisu, string preDataGisu, string ccode, string cname)
        {
            return this.remoteApp.SyviDorCore.InitPreData(randomKey, sequenceNumber, tokenID, url, userID, autoConnection, companyNo, employeeNo, hashKey, year, defaultGisu, preDataGisu, ccode, cname);
        }

        public string InitPlatformManager(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string autoConnection, string companyNo, string employeeNo, bool isCompanyChange, string hashKey, string appID)
        {
            return this.remoteApp.SyviDorCore.InitPlatformManager(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey, appID);
        }

        /// <summary>
        /// Used by ExecuteApp, ExecutePlatformManager and the connected branch of
        /// ConnectionPlatformManager, with the server address already formatted by the caller.
        /// </summary>
        public string RunVirtualApplication(string appID, string fileLocation, string filePath, string randomKey, string sequenceNumber, string tokenID, string url, string userID, string autoConnection, string companyNo, string employeeNo, string hashKey)
        {
            return this.remoteApp.SyviDorCore.RunVirtualApplication(appID, fileLocation, filePath, randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey);
        }

        /// <summary>
        /// Returns the core's success flag directly; the DownLoadFiles case maps false to E029.
        /// </summary>
        public bool GetFileDownLoad(string zipUrl, string param, string isMultiFile)
        {
            return this.remoteApp.SyviDorCore.GetFileDownLoad(zipUrl, param, isMultiFile);
        }

        public string RunApplication(string appID)
        {
            return this.remoteApp.SyviDorCore.RunApplication(appID);
        }

        public string RunVDI(string ip)
        {
            return this.remoteApp.SyviDorCore.RunVDI(ip);
        }

        public string RunPreDataSmartA(string year, string defaultGisu, string preDataGisu, string ccode, string cname)
        {
            return this.remoteApp.SyviDorCore.RunPreDataSmartA(year, defaultGisu, preDataGisu, ccode, cname);
        }

        /// <summary>
        /// Returns true when the core call completes without throwing. Any exception is logged and
        /// reported as false.
        /// </summary>
        public bool RunStorageExplorer()
        {
            bool result = false;

            try
            {
                this.remoteApp.SyviDorCore.RunStorageExplorer();
                result = true;
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("RunStorageExplorer 오류 발생 : {0}", er.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string if the core throws, so the caller still sends a 0000 response,
        /// with an empty value.
        /// </summary>
        public string GetLastInputTime()
        {
            string result = string.Empty;

            try
            {
                result = this.remoteApp.SyviDorCore.GetLastInputTime();
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("GetLastInputTime 오류 발생 : {0}", er.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Combines local IP and MAC with a pipe. GetNetworkInfo relies on that separator to split
        /// them back apart.
        /// </summary>
        public string GetUserIPMac()
        {
            string result = string.Empty;

            try
            {
                result = string.Format("{0}|{1}", ResourcesUtil.GetLocalIP(), ResourcesUtil.GetLocalMac());
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("GetUserIPMac 오류 발생 : {0}", er.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Returns false both when the process is not running and when the check throws. The log is
        /// the only way to tell these apart.
        /// </summary>
        public bool IsProcessRun(string processName)
        {
            bool result = false;
            try
            {
                result = this.remoteApp.SyviDorCore.IsProcessRun(processName);
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("IsProcessRun 오류 발생 : {0}", er.ToString()));
            }

            return result;
        }

        public bool IsIDChecked(string userID, string tokenID, string serverDomain, string companyNo)
        {
            bool result = false;
            try
            {
                result = this.remoteApp.SyviDorCore.IsIDChecked(userID, tokenID, serverDomain, companyNo);
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("IsIDChecked 오류 발생 : {0}", er.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Logs that the older token-only check is in use before calling it. On error it logs under
        /// the IsIDChecked name.
        /// </summary>
        public bool IsIDChecked_Old(string tokenID, string serverDomain, string companyNo)
        {
            bool result = false;
            try
            {
                this.quamevelLog.logger.Info("구버전 기능인 IsIDChecked_Old 사용합니다.");
                result = this.remoteApp.SyviDorCore.IsIDChecked_Old(tokenID, serverDomain, companyNo);
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("IsIDChecked 오류 발생 : {0}", er.ToString()));
            }

            return result;
        }

        public void Disconnection(string isIEClose, string isLogRemove, string closeType, string mainAgent)
        {
            try
            {
                // The IE close and history flags are copied into the ConnectionInfo singleton
                // before the core is asked to disconnect.
                if (ConnectionInfo.Instance() != null) { ConnectionInfo.Instance().IeClose = isIEClose; ConnectionInfo.Instance().IeHistoryDel = isLogRemove; }
                // The null-conditional call skips disconnecting when the core is null, and the
                // command still reports success.
                this.remoteApp.SyviDorCore?.Disconnection(closeType, mainAgent);
            }
            catch (Exception er)
            {
                this.quamevelLog.logger.Error(string.Format("Disconnection 오류 발생 : {0}", er.ToString()));
            }
        }

        string AES_decrypt(string input)
        {
            // Decrypts with AES-256 in CBC mode with PKCS7 padding, using a fixed key and IV, so
            // the same ciphertext always yields the same text.
            var aes = new RijndaelManaged();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // The UTF-8 bytes of the key must come to 32 to match KeySize 256; otherwise assigning
            // Key throws.
            aes.Key = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000");
            aes.IV = new byte[16];

            var decrypt = aes.CreateDecryptor();
            byte[] plainBytes = null;
            using (var ms = new MemoryStream())
            {
                // Disposing the CryptoStream at the end of this block writes the final block and
                // strips the padding. That is why ms.ToArray is read only after this block closes.
                using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
                {
                    byte[] cipherBytes = Convert.FromBase64String(input);
                    cs.Write(cipherBytes, 0, cipherBytes.Length);
                }

                plainBytes = ms.ToArray();
            }

            return Encoding.UTF8.GetString(plainBytes);
        }

        /// <summary>
        /// 디버그 모드로 Quamevel.Starter를 실행 할 경우 사용됨.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugRun()
        {
            // Asks to attach a debugger. The Conditional attribute removes calls to DebugRun from
            // builds without DEBUG defined.
            Debugger.Launch();
        }

        /// <summary>
        /// Standard form disposal: releases the components container if one was created, then the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a zero-size, borderless form with no icon or taskbar entry, so running it shows
        /// nothing on screen while still providing the message loop.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QuamevelStarter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form1";
            this.ResumeLayout(false);
        }
    }
}
