/*
 * Receives encrypted JSON commands, decrypts them and dispatches them by method name to drive one
 * remote session per process. That session is a static ConnectionInfo plus a SyviDorHelper, shared
 * by every instance of the class. The CloudApp, PlatformManager and PreData init paths create the
 * session and helper, register system event handlers, then start a session window on its own STA
 * thread; static flags keep each path from starting twice. Run commands are queued on the session
 * and sent on background threads that wait for the virtual channel. When a window closes, the
 * stored closeCode picks between warning, disconnecting and reconnecting.
 */
using Zalvinor.Quamevel.Control;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;

namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// Most state lives in static fields, so several instances share one session, one helper and
    /// one set of init flags, while the lock objects and the PreData starter belong to each
    /// instance.
    /// </summary>
    public class SyviDorCore
    {
        public delegate void Disconnection_Event();
        /// <summary>
        /// Starts with an empty handler, so raising it in SyvidorHelper_CloseEvent works even when
        /// no one has subscribed.
        /// </summary>
        public event Disconnection_Event DisconnectionEvent = () => { };

        /// <summary>
        /// Holds the current session; it stays null until an init path or Disconnection assigns it,
        /// and Init, ReConnection and the Connection request each replace it with a new one. Many
        /// methods dereference it directly, so they assume an init path has already run.
        /// </summary>
        private static ConnectionInfo connectionInfo = null;
        /// <summary>
        /// Created anew by every init path and by ReConnection; Disconnection and
        /// SyvidorHelper_CloseEvent set it to null, which RunVirtualApplication reads as "not
        /// initialized" and answers by running Init again.
        /// </summary>
        private static SyviDorHelper syvidorHelper = null;
        /// <summary>
        /// Each starter owns one session window; ConnectionCloudApp and
        /// ConnectionPlatformManagerStart replace theirs on every start, while vdiStarter is reset
        /// to null when its form closes so RunVDI can build a new one.
        /// </summary>
        private static CloudAppStarter cloudAppStarter = null;
        private static VDIStarter vdiStarter = null;
        private static PlatformManagerStarter platformManagerStarter = null;

        /// <summary>
        /// Last disconnect reason reported by a session window, or 1014 set by SendData after a
        /// send timeout. Form_CloseEvent reads it when a window closes and resets it to 0
        /// afterwards, and ShowReconnectionPopup reads it before that reset to choose the popup
        /// message.
        /// </summary>
        private static int closeCode = 0;
        /// <summary>
        /// Instance-level locks: functionObj serializes FunctionProxy, the three init locks each
        /// guard one init path, and disconnectionObj serializes Disconnection. Because they are per
        /// instance, they only order calls made through the same object.
        /// </summary>
        private object functionObj = new object();
        private object initCloudAppObj = new object();
        private object initPreDataObj = new object();
        private object initPlatformManagerObj = new object();
        private object disconnectionObj = new object();
        /// <summary>
        /// Refers to the most recently started printer thread; a later StartGetPrinterInfo
        /// overwrites it, which is why GetPrinterInfo clears it only while it still points at the
        /// running thread.
        /// </summary>
        private System.Threading.Thread GetPrinterInfoThread;
        /// <summary>
        /// Set by RunPreDataMstsc; Disconnection reads it to unhook the PreData disconnect handler
        /// when the request comes from PreDataSmartA.
        /// </summary>
        private Form_PreDataMSTSCStarter form_PreDataMSTSCStarter;

        /// <summary>
        /// Set true when a path's session window is started, not when the remote session is up.
        /// Each init path checks its own flag to avoid starting twice and the other two to decide
        /// whether the system event handlers still need registering; Disconnection stops the
        /// session timer only when all three are false.
        /// </summary>
        private static bool isCloudAppInitSuccess = false;
        private static bool isPreDataInitSuccess = false;
        private static bool isPlatformManagerInitSuccess = false;

        public bool IsConnecting
        {
            get
            {
                // Reads false while no session exists.
                return connectionInfo?.IsConnecting ?? false;
            }
        }

        /// <summary>
        /// CloudApp 초기화 시행 여부
        /// </summary>
        public bool IsInitSuccess
        {
            get
            {
                // Reflects the session's virtual channel flag, which is separate from
                // isCloudAppInitSuccess, so a started CloudApp window alone does not make this
                // true.
                return connectionInfo?.IsVirtualChannelConnection ?? false;
            }
        }

        /// <summary>
        /// PreDataMstsc 초기화 시행 여부
        /// </summary>
        public bool IsPreDataConnected
        {
            get
            {
                // Like the properties around it, falls back to false with no session; PreData and
                // PlatformManager each keep their own running flag on the session.
                return connectionInfo?.IsPreDataSmartARun ?? false;
            }
        }

        /// <summary>
        /// PlatformManager 초기화 시행 여부
        /// </summary>
        public bool IsPlatformManagerConnected
        {
            get
            {
                return connectionInfo?.IsPlatformManagerRun ?? false;
            }
        }

        /// <summary>
        /// Created lazily by ShowReconnectionPopup and kept across reconnects, so a later reconnect
        /// reuses the same form; it goes back to null only when the popup logic throws.
        /// </summary>
        public static Library.Form_Reconnection FormReconnection
        {
            get; set;
        }

        /// <summary>
        /// Only sets up logging; no session or helper exists until an init path runs.
        /// </summary>
        public SyviDorCore()
        {
            try
            {
                // 로그 경로설정
                var log = Zalvinor.Quamevel.Log.QuamevelLog.Instance();
                // Logs go under the user's Documents folder; a process whose executable path
                // contains "QuamevelV" uses the separate folder chosen below.
                string logPath = string.Format(@"{0}\Zalvinor\Quamevel\SS\RemoteApp\", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (System.Windows.Forms.Application.ExecutablePath.Contains("QuamevelV"))
                {
                    logPath = string.Format(@"{0}\Zalvinor\QuamevelV\RemoteApp\", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                }
                // Delete runs on the same folder right after the path is set, so both calls must
                // agree on that folder if either is changed.
                log.SetLogPath(logPath, "");
                Zalvinor.Quamevel.Log.QuamevelLog.Delete(logPath, 5);
            }
            catch (Exception)
            {
                // 로그 경로 설정 오류 메시지 출력
                ExecuteForm.Run_WarningForm("E046", Library.Properties.Resources.Application_Run_Error);
            }
        }

        /// <summary>
        /// UrlProtocol 함수 우회 전송
        /// </summary>
        public string FunctionProxy(string value)
        {
            // Stays empty when the method name matches no case or when an exception escapes before
            // a case sets it, so callers can receive an empty string.
            string result = string.Empty;
            bool isIDChecked = false;
            var log = Zalvinor.Quamevel.Log.QuamevelLog.Instance();

            // Requests are handled one at a time per instance; a slow case such as Connection,
            // which can wait on the network and on ShowReconnectionPopup-style checks, holds back
            // every other request on this object.
            lock (functionObj)
            {
                try
                {
                    // The payload arrives AES-encrypted; after decryption every '*' becomes ':' so
                    // the text parses as JSON, for example {"Method"*"AgentCheck"} turns into
                    // {"Method":"AgentCheck"}. A '*' meant as data is converted too.
                    value = Library.SecurityUtil.DecryptAesForClientAgent(value);
                    value = value.Replace("*", ":");

                    // Each case reads its arguments from jsonData.Params; fields a case does not
                    // use may be absent from the request.
                    var jsonData = Library.JsonUtil.DeserializeJson<Library.Classes.JsonObject>(value);
                    // Only GetNetworkInfo, AddRefCnt and RemoveRefCnt serialize this object
                    // directly; every other case builds its reply with resultData.
                    var resdata = new Library.Classes.ResultObject();

                    switch (jsonData.Method)
                    {
                        case "AgentCheck":
                            // Lets the caller confirm the agent is present; it always answers
                            // "0000" with "true" and touches no state.
                            result = Library.JsonUtil.resultData("0000", @"true");
                            break;

                        // # 웹 클라이언트 -> 호스트 UrlProtocol 전송 -> syviDor.Control.dll FunctionProxy()
                        case "Connected":
                            result = Library.JsonUtil.resultData("0000", (IsInitSuccess).ToString());
                            break;

                        case "Connection":
                            // Starts CloudApp only when the session is neither connecting nor
                            // connected, otherwise answers "0000" with an already-started message.
                            // Unlike Init, this path passes the request's IEHistoryDel and IEClose
                            // values to the session instead of "false".
                            if (!IsConnecting && !IsInitSuccess)
                            {
                                ExecuteForm.CloseAnnouncerForm();

                                lock (initCloudAppObj)
                                {
                                    try
                                    {
                                        if (!isCloudAppInitSuccess)
                                        {
                                            // 세션 정보 생성
                                            ConnectionInfo.Close();
                                            // Any existing session is closed first, then a fresh
                                            // one is built whose server URL joins IP, port and
                                            // context root as "IP:Port/ContextRoot"; for example
                                            // host, 8443 and ctx give "host:8443/ctx".
                                            connectionInfo = ConnectionInfo.Instance(jsonData.Params.RandomKey, jsonData.Params.SeqNum, jsonData.Params.TokenID, string.Format("{0}:{1}/{2}", jsonData.Params.PortalIP, jsonData.Params.PortalPort, jsonData.Params.ContextRoot), jsonData.Params.UserID, jsonData.Params.CompanyNo, jsonData.Params.EmployeeNo, jsonData.Params.hashKey, jsonData.Params.IEHistoryDel, jsonData.Params.IEClose);
                                            // Setting this before the slow connection work makes
                                            // IsConnecting true, so a repeated Connection request
                                            // gets the already-started reply instead of building a
                                            // second session.
                                            connectionInfo.IsConnecting = true;
                                            int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                                            connectionInfo.quamevelLog.logger.Info(string.Format("{0} CloudApp Start : {1}", connectionInfo.ServerURL, pid));
                                            connectionInfo.LogSystemSend(string.Format("{0} CloudApp Start", connectionInfo.ServerURL));

                                            // Printer lookup and the session timer both use the
                                            // new helper, so it is created before either starts.
                                            syvidorHelper = new SyviDorHelper();

                                            // 프린터 정보 얻어오기
                                            StartGetPrinterInfo();
                                            // 세션체크 타이머 실행
                                            syvidorHelper.SessionTimerStart();
                                            // 시스템 종료 이벤트 등록
                                            if (!isPlatformManagerInitSuccess && !isPreDataInitSuccess)
                                            {
                                                // Removing each handler before adding it keeps at
                                                // most one subscription, since handlers made from
                                                // the same method on the same instance compare
                                                // equal. The guard skips this when another init path
                                                // is already active, because that path registered
                                                // them.
                                                Microsoft.Win32.SystemEvents.SessionEnding -= new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                                                Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                                                Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                                                Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                                            }

                                            // 연결 시작 호출
                                            result = ConnectionStart("CloudApp");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // 로그 파일에 기록
                                        connectionInfo.quamevelLog.logger.Error(string.Format("초기화 오류 발생 : {0}", ex.Message));

                                        // Exception 정보 전송
                                        Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E021", string.Format("초기화 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                                        // The full exception goes to the log system, and the
                                        // caller gets E021 with the CloudApp failure message.
                                        result = Library.JsonUtil.resultData("E021", Library.Properties.Resources.CloudApp_Init_Failed);
                                    }
                                }
                            }
                            else
                            {
                                // Answered as success so the web page does not treat a repeated
                                // Connection request as an error.
                                result = Library.JsonUtil.resultData("0000", (@"CloudApp 초기화가 진행중이거나 완료된 상태입니다."));
                            }
                            break;

                        case "ConnectionPlatformManager":
                            // Built once and shared by both branches: the new session uses it as
                            // its server URL, and the direct app run passes it on for a possible
                            // Init.
                            var pmConnectionString = string.Format("{0}:{1}/{2}", jsonData.Params.PortalIP, jsonData.Params.PortalPort, jsonData.Params.ContextRoot);

                            // A running PlatformManager gets the app run directly with a fixed app
                            // ID instead of the request's AppID; otherwise the status indicator is
                            // shown and the init sequence runs.
                            if (!IsPlatformManagerConnected)
                            {
                                // 가로 세로 3개의 원으로 선회하는 연결상태표시등
                                ExecuteForm.Run_StatusForm();

                                try
                                {
                                    lock (initPlatformManagerObj)
                                    {
                                        if (!isPlatformManagerInitSuccess)
                                        {
                                            // An existing session, such as one made by CloudApp,
                                            // is reused so both sides share one ConnectionInfo;
                                            // only when none exists is a new one built, with both
                                            // IE flags "false".
                                            if (connectionInfo == null)
                                            {
                                                // 세션 정보 생성
                                                connectionInfo = ConnectionInfo.Instance(jsonData.Params.RandomKey, jsonData.Params.SeqNum, jsonData.Params.TokenID, pmConnectionString, jsonData.Params.UserID, jsonData.Params.CompanyNo, jsonData.Params.EmployeeNo, jsonData.Params.hashKey, "false", "false");
                                            }

                                            // 플랫폼매니저 App ID 임시 설정.
                                            connectionInfo.AppID_PlatformManager = jsonData.Params.AppID;

                                            connectionInfo.quamevelLog.logger.Info(string.Format("{0} PlatformManager Start", connectionInfo.ServerURL));
                                            connectionInfo.LogSystemSend(string.Format("{0} PlatformManager Start", connectionInfo.ServerURL));

                                            syvidorHelper = new SyviDorHelper();
                                            // 세션체크 타이머 실행
                                            syvidorHelper.SessionTimerStart();
                                            // 시스템 종료 이벤트 등록
                                            if (!isCloudAppInitSuccess && !isPreDataInitSuccess)
                                            {
                                                Microsoft.Win32.SystemEvents.SessionEnding -= new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                                                Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                                                Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                                                Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                                            }

                                            // 연결 시작 호출
                                            result = ConnectionStart("PlatformManager");
                                        }
                                        else
                                        {
                                            // Already initialized but not reported running, so the
                                            // app goes to the platform channel instead of starting
                                            // a second PlatformManager window.
                                            result = RunVirtualApplication(jsonData.Params.AppID, "platform", "", jsonData.Params.RandomKey, jsonData.Params.SeqNum, jsonData.Params.TokenID, pmConnectionString, jsonData.Params.UserID, jsonData.Params.CompanyNo, jsonData.Params.EmployeeNo, jsonData.Params.hashKey);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // 로그 파일에 기록
                                    connectionInfo.quamevelLog.logger.Error(string.Format("플랫폼관리자 초기화 오류 발생 : {0}", ex.Message));

                                    // Exception 정보 전송
                                    Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E023", string.Format("플랫폼관리자 초기화 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                                    // The flag is cleared so the next request retries init; the
                                    // reply is the raw resource text, not a JSON result.
                                    isPlatformManagerInitSuccess = false;
                                    result = Library.Properties.Resources.CloudApp_Init_Failed;
                                }
                            }
                            else
                            {
                                // 플랫폼매니저 App ID 임시 설정.
                                result = RunVirtualApplication("124", "platform", "", jsonData.Params.RandomKey, jsonData.Params.SeqNum, jsonData.Params.TokenID, pmConnectionString, jsonData.Params.UserID, jsonData.Params.CompanyNo, jsonData.Params.EmployeeNo, jsonData.Params.hashKey);
                            }

                            // Only a bare "true" is wrapped as a "0000" result; anything else
                            // passes through unchanged. For example "true" from
                            // RunVirtualApplication becomes a 0000 JSON reply, while an error JSON
                            // from ConnectionStart or the raw init-failed text is returned as is.
                            if (result.Equals("true"))
                            {
                                result = Library.JsonUtil.resultData("0000", result);
                            }
                            break;

                        // Tells the web page whether the request still matches the current
                        // session; a caller that sends no UserID gets the older check, which skips
                        // the user comparison.
                        case "IDCheck":
                            // 현재 로그인된 ID와 토큰ID가 달라지는 경우
                            // 계정 변경, 같은 ID로 다른 업체 연결됨
                            if (jsonData.Params.UserID == null)
                            {
                                isIDChecked = IsIDChecked_Old(jsonData.Params.TokenID, jsonData.Params.PortalURL, jsonData.Params.CompanyNo);
                            }
                            else
                            {
                                isIDChecked = IsIDChecked(jsonData.Params.UserID, jsonData.Params.TokenID, jsonData.Params.PortalURL, jsonData.Params.CompanyNo);
                            }

                            result = Library.JsonUtil.resultData("0000", isIDChecked.ToString());
                            break;

                        case "Reconnection":
                            // 웹 브라우저가 팝업을 열었을 때를 대비한 하위 호환성
                            result = Library.JsonUtil.resultData("0000", "true");
                            break;

                        case "Disconnection":
                            // 세션 종료
                            Disconnection(jsonData.Params.Type, jsonData.Params.Agent);

                            // The reply is "true" whatever Disconnection did, since Disconnection
                            // handles its own errors.
                            result = Library.JsonUtil.resultData("0000", "true");
                            break;

                        case "ApplicationRun":
                            // RunApplication already returns a JSON error on failure, so only
                            // "true" needs wrapping.
                            var appRunResult = RunApplication(jsonData.Params.AppID);
                            if (appRunResult.Equals("true"))
                            {
                                result = Library.JsonUtil.resultData("0000", appRunResult);
                            }
                            else
                            {
                                result = appRunResult;
                            }
                            break;

                        case "ExecuteApp":
                            var executeAppConnectionString = string.Format("{0}:{1}/{2}", jsonData.Params.PortalIP, jsonData.Params.PortalPort, jsonData.Params.ContextRoot);
                            // Location becomes the message type and Path the file to open; a
                            // non-empty Path makes RunVirtualApplication send a file-run message
                            // instead of an app-run one. Without a helper, RunVirtualApplication
                            // first runs Init with these connection values.
                            var executeResult = RunVirtualApplication(jsonData.Params.AppID, jsonData.Params.Location, jsonData.Params.Path, jsonData.Params.RandomKey, jsonData.Params.SeqNum, jsonData.Params.TokenID, executeAppConnectionString, jsonData.Params.UserID, jsonData.Params.CompanyNo, jsonData.Params.EmployeeNo, jsonData.Params.hashKey);
                            if (executeResult.Equals("true"))
                            {
                                result = Library.JsonUtil.resultData("0000", executeResult);
                            }
                            else
                            {
                                result = executeResult;
                            }
                            break;

                        case "ExecuteVDI":
                            // RunVDI returns an empty string when a VDI window already exists, and
                            // that empty value is passed back unchanged as the reply.
                            var vdiResult = RunVDI(jsonData.Params.VmIP);
                            if (vdiResult.Equals("true"))
                            {
                                result = Library.JsonUtil.resultData("0000", vdiResult);
                            }
                            else
                            {
                                result = vdiResult;
                            }
                            break;

                        case "ExecutePlatformManager":
                            var pmString = string.Format("{0}:{1}/{2}", jsonData.Params.PortalIP, jsonData.Params.PortalPort, jsonData.Params.ContextRoot);
                            // Same handling as ExecuteApp; a Location of "platform" routes the
                            // command to the PlatformManager channel in SendData.
                            var pmResult = RunVirtualApplication(jsonData.Params.AppID, jsonData.Params.Location, jsonData.Params.Path, jsonData.Params.RandomKey, jsonData.Params.SeqNum, jsonData.Params.TokenID, pmString, jsonData.Params.UserID, jsonData.Params.CompanyNo, jsonData.Params.EmployeeNo, jsonData.Params.hashKey);
                            if (pmResult.Equals("true"))
                            {
                                result = Library.JsonUtil.resultData("0000", pmResult);
                            }
                            else
                            {
                                result = pmResult;
                            }
                            break;

                        case "GetNetworkInfo":
                            // Fills an IP and MAC pair; on failure the reply carries E047 and the
                            // exception message instead.
                            var ipMac = new Library.Classes.Resultmsg();

                            try
                            {
                                ipMac.IP = Library.ResourcesUtil.GetLocalIP();
                                ipMac.Mac = Library.ResourcesUtil.GetLocalMac();
                                resdata.resultCode = "0000";
                                resdata.resultMsg = ipMac;
                            }
                            catch (Exception ex)
                            {
                                // 로그 파일에 기록
                                connectionInfo.quamevelLog.logger.Error(string.Format("GetUserIPMac 오류 발생 : {0}", ex.ToString()));
                                resdata.resultCode = "E047";
                                resdata.resultMsg = ex.Message;
                            }

                            result = Library.JsonUtil.SerializeJSon(resdata);
                            break;

                        case "AddRefCnt":
                            // Acknowledges the reference count request without keeping any count.
                            resdata.resultCode = "0000";
                            resdata.resultMsg = "true";
                            result = Library.JsonUtil.SerializeJSon(resdata);
                            break;

                        case "RemoveRefCnt":
                            // Like AddRefCnt, replies success and changes nothing.
                            resdata.resultCode = "0000";
                            resdata.resultMsg = "true";
                            result = Library.JsonUtil.SerializeJSon(resdata);
                            break;

                        case "IsProcessRun":
                            // The check is delegated to ProcessUtil by process name.
                            bool isRun = IsProcessRun(jsonData.Params.Name);
                            result = Library.JsonUtil.resultData("0000", isRun.ToString());
                            break;

                        case "CreateShortCut":
                            // The shortcut result is reported under code "0000" even when it is
                            // false, so callers must read the value rather than the code.
                            var shortCutResult = Library.IconImageUtil.CreateShortCut(jsonData.Params.Url, jsonData.Params.Param, jsonData.Params.ImgPath, jsonData.Params.Name);
                            result = Library.JsonUtil.resultData("0000", shortCutResult.ToString());
                            break;

                        case "UploadCert":
                            // Replies success without handling any certificate data.
                            result = Library.JsonUtil.resultData("0000", @"true");
                            break;

                        case "GetLastInputTime":
                            result = Library.JsonUtil.resultData("0000", GetLastInputTime());
                            break;

                        case "ExecuteUpdater":
                            // Success is reported as soon as ExecuteUpdater returns; the reply
                            // carries nothing about the update outcome.
                            Library.UpdateUtil.ExecuteUpdater(jsonData.Params.webPortalURL, jsonData.Params.WebDomain);
                            result = Library.JsonUtil.resultData("0000", @"true");
                            break;

                        case "DownLoadFiles":
                            // "true" only means the download thread started; a later download
                            // failure is not reflected. A false result, from an exception before
                            // the thread starts, becomes E029.
                            var downloadResult = GetFileDownLoad(jsonData.Params.zipURL, jsonData.Params.Param, jsonData.Params.isMultiFile);
                            if (downloadResult)
                            {
                                result = Library.JsonUtil.resultData("0000", downloadResult.ToString());
                            }
                            else
                            {
                                result = Library.JsonUtil.resultData("E029", "다운로드 헬퍼 실행에 실패했습니다.");
                            }
                            break;
                    }

                    // The reply is URL-decoded as UTF-8 for the log entry only; the returned
                    // string is not changed. A request whose method matched no case logs an empty
                    // result.
                    log.logger.Info(string.Format("{0} result : {1}", jsonData.Method, HttpUtility.UrlDecode(result.Replace("%20", "+"), System.Text.Encoding.UTF8)));
                }
                catch (Exception ex)
                {
                    // 로그 파일에 기록
                    log.logger.Error(string.Format("FunctionProxy 오류 발생 : {0}", ex.ToString()));
                    // On any exception the announcer form is closed and the result keeps whatever
                    // was set before the failure, often the empty string.
                    CloseMessageBox();
                }
            }

            return result;
        }

        /// <summary>
        /// 접속 초기화
        /// </summary>
        public string Init(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string companyNo, string employeeNo, string hashKey)
        {
            // The announcer is closed before taking the lock, so it closes even while another init
            // call still holds initCloudAppObj.
            ExecuteForm.CloseAnnouncerForm();
            string result = string.Empty;

            lock (initCloudAppObj)
            {
                try
                {
                    // A call after CloudApp has started returns an empty string rather than
                    // "true", which RunVirtualApplication passes back instead of queueing its
                    // command.
                    if (!isCloudAppInitSuccess)
                    {
                        // 세션 정보 생성
                        ConnectionInfo.Close();
                        // Closes any previous session, then creates one with both IE flags
                        // "false"; unlike the Connection request, Init has no way to pass them.
                        connectionInfo = ConnectionInfo.Instance(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey, "false", "false");
                        connectionInfo.IsConnecting = true;
                        int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                        connectionInfo.quamevelLog.logger.Info(string.Format("{0} CloudApp Start : {1}", connectionInfo.ServerURL, pid));
                        connectionInfo.LogSystemSend(string.Format("{0} CloudApp Start", connectionInfo.ServerURL));

                        syvidorHelper = new SyviDorHelper();

                        // 프린터 정보 얻어오기
                        StartGetPrinterInfo();
                        // 세션체크 타이머 실행
                        syvidorHelper.SessionTimerStart();
                        // 시스템 종료 이벤트 등록
                        if (!isPlatformManagerInitSuccess && !isPreDataInitSuccess)
                        {
                            Microsoft.Win32.SystemEvents.SessionEnding -= new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                            Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                            Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                        }

                        // 연결 시작 호출
                        result = ConnectionStart("CloudApp");
                    }
                }
                catch (Exception ex)
                {
                    // 로그 파일에 기록
                    connectionInfo.quamevelLog.logger.Error(string.Format("초기화 오류 발생 : {0}", ex.Message));

                    // Exception 정보 전송
                    Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E021", string.Format("초기화 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                    // This E021 JSON is also what RunVirtualApplication hands back when its
                    // fallback Init fails.
                    result = Library.JsonUtil.resultData("E021", Library.Properties.Resources.CloudApp_Init_Failed);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the CloudApp session after a dropped connection. It differs from Init in three
        /// ways: it logs through the old session before replacing it, it waits for
        /// ShowReconnectionPopup to confirm internet and session status, and it marks the session
        /// connecting only after that check succeeds.
        /// </summary>
        public string ReConnection(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string companyNo, string employeeNo, string hashKey)
        {
            string result = string.Empty;

            lock (initCloudAppObj)
            {
                try
                {
                    if (!isCloudAppInitSuccess)
                    {
                        // The old session still holds the server URL here, so the restart is
                        // logged against it before Close replaces it.
                        connectionInfo.quamevelLog.logger.Info(string.Format("{0} CloudApp 재접속 Start", connectionInfo.ServerURL));
                        connectionInfo.LogSystemSend(string.Format("{0} CloudApp 재접속 Start", connectionInfo.ServerURL));

                        // 세션 정보 생성
                        ConnectionInfo.Close();
                        connectionInfo = ConnectionInfo.Instance(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey, "false", "false");

                        // The helper must exist before the popup, because ShowReconnectionPopup
                        // uses it to check the session status.
                        syvidorHelper = new SyviDorHelper();

                        // Blocks until the popup loop returns "success", "fail" or "running";
                        // "running" means a popup is already open, and like "fail" it is returned
                        // without starting anything.
                        result = ShowReconnectionPopup();
                        if (result.Equals("success", StringComparison.CurrentCultureIgnoreCase))
                        {
                            connectionInfo.IsConnecting = true;

                            // 프린터 정보 얻어오기
                            StartGetPrinterInfo();
                            // 세션체크 타이머 실행
                            syvidorHelper.SessionTimerStart();
                            // 시스템 종료 이벤트 등록
                            if (!isPlatformManagerInitSuccess && !isPreDataInitSuccess)
                            {
                                Microsoft.Win32.SystemEvents.SessionEnding -= new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                                Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                                Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                                Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                            }

                            // 연결 시작 호출
                            result = ConnectionStart("CloudApp");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // 로그 파일에 기록
                    connectionInfo.quamevelLog.logger.Error(string.Format("재접속 오류 발생 : {0}", ex.Message));

                    // Exception 정보 전송
                    Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E021", string.Format("초기화 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                    // The local log says reconnect, but the log system and the caller get the same
                    // E021 code and message as a failed Init.
                    result = Library.JsonUtil.resultData("E021", Library.Properties.Resources.CloudApp_Init_Failed);
                }
            }

            return result;
        }

        /// <summary>
        /// Shows the reconnect popup on its own thread and polls every 10 ms from the calling
        /// thread until the internet is reachable or the user cancels. Once online it checks the
        /// session once: "true" yields "success", anything else hides the popup, warns for known
        /// codes and yields "fail".
        /// </summary>
        public string ShowReconnectionPopup()
        {
            string result = string.Empty;

            try
            {
                if (FormReconnection == null)
                {
                    // closeCode still holds the code that led here, because Form_CloseEvent resets
                    // it only after ReConnection returns; 1016 and 1014 each get their own
                    // message, and every other code gets the form's default text.
                    if (closeCode == 1016)
                    {
                        FormReconnection = new Library.Form_Reconnection("디스플레이 변경이 감지되어서 다시 접속중입니다.", connectionInfo?.ServerDomain);
                    }
                    else if (closeCode == 1014)
                    {
                        FormReconnection = new Library.Form_Reconnection("앱 실행 명령 전송에 실패해서 다시 접속중입니다.", connectionInfo?.ServerDomain);
                    }
                    else
                    {
                        FormReconnection = new Library.Form_Reconnection(connectionInfo?.ServerDomain);
                    }
                    FormReconnection.TopMost = true;
                    FormReconnection.TopLevel = true;
                    // The handler is attached only when the form is created, so a reused popup
                    // runs Disconnection once per cancel rather than once per reconnect attempt.
                    FormReconnection.ConnectionCloseEvent += Form_Reconnection_ConnectionCloseEvent;
                }

                // If an earlier reconnect still has the popup open, this call returns "running" at
                // once and does no polling.
                if (FormReconnection.Visible)
                {
                    return "running";
                }
                else
                {
                    // ShowDialog blocks its thread, so the dialog gets its own STA thread while
                    // this one keeps polling; it is a foreground thread, which keeps the process
                    // alive while the popup is open.
                    System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        FormReconnection.ShowDialog();
                    }));
                    t.SetApartmentState(System.Threading.ApartmentState.STA);
                    t.IsBackground = false;
                    t.Start();
                }

                connectionInfo.quamevelLog.logger.Info("인터넷 연결 상태 확인 시작");

                // Counts 10 ms polls while offline; reaching 6000 means about 6000 × 10 ms = 60 s,
                // at which point "not connected" is logged and the count starts over.
                int num = 0;
                // Loops only while the user has not cancelled; IsCancel is set on the popup's
                // thread and read here.
                while (!FormReconnection.IsCancel)
                {
                    System.Threading.Thread.Sleep(10);

                    if (Library.WebServicesUtil.IsInternetConnected())
                    {
                        connectionInfo.quamevelLog.logger.Info("인터넷 연결 확인 완료. 세션만료 체크 시작");
                        connectionInfo.LogSystemSend("인터넷 연결 확인 완료. 세션만료 체크 시작");

                        // The helper checks the CloudApp session on the server and returns "true"
                        // or a JSON ResultObject.
                        var res = syvidorHelper.IsSessionStatus("CloudApp");

                        if (!res.Equals("true"))
                        {
                            // 세션만료 체크 실패
                            FormReconnection.Hide();

                            var sessionStatus = Library.JsonUtil.DeserializeJson<Library.Classes.ResultObject>(res);
                            // E031, E033 and E034 show their warnings; any other code skips the
                            // warning but still returns "fail".
                            switch (sessionStatus.resultCode)
                            {
                                case "E031":
                                    ExecuteForm.Run_WarningForm("E031", Library.Properties.Resources.UserInfo_Get_Failed);
                                    break;

                                case "E033":
                                    ExecuteForm.Run_WarningForm("E033", Library.Properties.Resources.User_Network_Unstable);
                                    break;

                                case "E034":
                                    ExecuteForm.Run_WarningForm("E034", "");
                                    break;
                            }

                            result = "fail";
                            return result;
                        }
                        else
                        {
                            result = "success";
                            return result;
                        }
                    }
                    else
                    {
                        if (num == 6000)
                        {
                            // 60초에 한 번씩 로그 확인
                            connectionInfo.quamevelLog.logger.Info("인터넷 연결 안됨");
                            connectionInfo.LogSystemSend("인터넷 연결 안됨");
                            num = 0;
                        }
                    }
                    num += 1;
                }

                // Reached only when the user cancelled before the internet came back.
                result = "fail";
            }
            catch (Exception ex)
            {
                // Tears down the shared form and rethrows, so ReConnection's catch reports E021
                // and the next reconnect builds a new popup.
                FormReconnection.Close();
                FormReconnection.ConnectionCloseEvent -= Form_Reconnection_ConnectionCloseEvent;
                FormReconnection = null;

                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Cancelling the reconnect popup ends the CloudApp session through the normal
        /// Disconnection path.
        /// </summary>
        private void Form_Reconnection_ConnectionCloseEvent()
        {
            Disconnection("ReConnectionCancel", "CloudApp_FormClosing");
        }

        /// <summary>
        /// PlatformManager 초기화
        /// </summary>
        public string InitPlatformManager(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string companyNo, string employeeNo, string hashKey, string appID)
        {
            // Starts the PlatformManager session or, when it is already initialized, sends the app
            // straight to the platform channel. It shares the session with CloudApp when one
            // exists and builds a new one only when none does.
            string result = string.Empty;

            // 가로 세로 3개의 원으로 선회하는 연결상태표시등
            ExecuteForm.Run_StatusForm();

            // The lock is taken inside the try, so an exception from the locked block reaches the
            // catch with the lock already released.
            try
            {
                lock (initPlatformManagerObj)
                {
                    if (!isPlatformManagerInitSuccess)
                    {
                        if (connectionInfo == null)
                        {
                            // 세션 정보 생성
                            connectionInfo = ConnectionInfo.Instance(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey, "false", "false");
                        }

                        // 플랫폼매니저 App ID 임시 설정.
                        connectionInfo.AppID_PlatformManager = appID;

                        connectionInfo.quamevelLog.logger.Info(string.Format("{0} PlatformManager Start", connectionInfo.ServerURL));
                        connectionInfo.LogSystemSend(string.Format("{0} PlatformManager Start", connectionInfo.ServerURL));

                        syvidorHelper = new SyviDorHelper();

                        // 세션체크 타이머 실행
                        syvidorHelper.SessionTimerStart();
                        // 시스템 종료 이벤트 등록
                        if (!isCloudAppInitSuccess && !isPreDataInitSuccess)
                        {
                            Microsoft.Win32.SystemEvents.SessionEnding -= new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                            Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                            Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                        }

                        // 연결 시작 호출
                        result = ConnectionStart("PlatformManager");
                    }
                    else
                    {
                        // Already initialized: the app ID goes to the platform channel as an
                        // app-run message with no file path.
                        result = RunVirtualApplication(appID, "platform", "", randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey);
                    }
                }
            }
            catch (Exception ex)
            {
                // 로그 파일에 기록
                connectionInfo.quamevelLog.logger.Error(string.Format("플랫폼관리자 초기화 오류 발생 : {0}", ex.Message));

                // Exception 정보 전송
                Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E023", string.Format("플랫폼관리자 초기화 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                isPlatformManagerInitSuccess = false;
                // Unlike Init, the failure reply is the raw resource text rather than a JSON
                // result, and the flag is cleared so the next call retries.
                result = Library.Properties.Resources.CloudApp_Init_Failed;
            }

            return result;
        }

        /// <summary>
        /// Starts the PreData session: prepares the session and helper, then stores the year and
        /// company values and starts the PreData window through RunPreDataSmartA. Returns "true"
        /// once that thread starts, an empty string when PreData is already initialized, or the raw
        /// failure text.
        /// </summary>
        public string InitPreData(string randomKey, string sequenceNumber, string tokenID, string url, string userID, string autoConnection, string companyNo, string employeeNo, string hashKey, string year, string defaultGisu, string preDataGisu, string ccode, string cname)
        {
            string result = string.Empty;

            // 가로 세로 3개의 원으로 선회하는 연결상태표시등
            ExecuteForm.Run_StatusForm();

            lock (initPreDataObj)
            {
                try
                {
                    if (!isPreDataInitSuccess)
                    {
                        // Closes and rebuilds only when there is no session object, so an existing
                        // CloudApp or PlatformManager session is kept and reused.
                        if (connectionInfo == null)
                        {
                            // 세션 정보 생성
                            ConnectionInfo.Close();
                            connectionInfo = ConnectionInfo.Instance(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey, "false", "false");
                        }
                        connectionInfo.quamevelLog.logger.Info(string.Format("{0} SyviDor Start", connectionInfo.ServerURL));
                        connectionInfo.LogSystemSend(string.Format("{0} SyviDor Start", connectionInfo.ServerURL));

                        syvidorHelper = new SyviDorHelper();
                        // 세션체크 타이머 실행
                        syvidorHelper.SessionTimerStart();
                        // Only this path subscribes to the helper's CloseEvent, so helper-driven
                        // teardown reaches SyvidorHelper_CloseEvent only for a helper created
                        // here.
                        syvidorHelper.CloseEvent += new SyviDorHelper.CloseDelegate(SyvidorHelper_CloseEvent);
                        // 시스템 종료 이벤트 등록
                        if (!isCloudAppInitSuccess && !isPlatformManagerInitSuccess)
                        {
                            Microsoft.Win32.SystemEvents.SessionEnding -= new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                            Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                            Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                        }

                        // isPreDataInitSuccess is set later, on the thread ConnectionPreData runs
                        // on, once the helper accepts the PreData connection info.
                        result = RunPreDataSmartA(year, defaultGisu, preDataGisu, ccode, cname);
                    }
                }
                catch (Exception ex)
                {
                    // 로그 파일에 기록
                    connectionInfo.quamevelLog.logger.Error(string.Format("과거데이터조회 초기화 오류 발생 : {0}", ex.Message));

                    // Exception 정보 전송
                    Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E022", string.Format("과거데이터조회 초기화 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                    result = Library.Properties.Resources.CloudApp_Init_Failed;
                }
            }

            return result;
        }

        /// <summary>
        /// 절전모드 돌입시
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // Power mode changes are only logged, locally and to the log system; the connection is
            // left running.
            connectionInfo.quamevelLog.logger.Info(e.Mode.ToString());
            connectionInfo.LogSystemSend(e.Mode.ToString());
        }


        /// <summary>
        /// 로그 오프될 시
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            try
            {
                // The reason reported by Windows becomes the closeType sent to the server; any
                // exception is written only to Trace so it does not escape into the system event
                // dispatch.
                connectionInfo.quamevelLog.logger.Info(e.Reason.ToString());
                connectionInfo.LogSystemSend(e.Reason.ToString());

                Disconnection(e.Reason.ToString(), "QuamevelRemoteApp");
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 과거데이터조회 연결
        /// </summary>
        public void ConnectionPreData()
        {
            // Runs on the STA thread started by RunPreDataSmartA. The PreData window is created
            // and started on this same thread, and only after the helper returns "true" for the
            // PreData connection info.
            try
            {
                connectionInfo.quamevelLog.logger.Info("ConnectionPreData 시작");
                connectionInfo.LogSystemSend("ConnectionPreData 시작");
                // 클라우드앱 연결에 필요한 정보를 syviDor.API로 전송
                if (syvidorHelper.SetCloudAppConnectionInfo("PreData", "").Equals("true"))
                {
                    // The flag is set before the window starts, so other init paths see PreData as
                    // active and skip registering the system event handlers again.
                    isPreDataInitSuccess = true;
                    RunPreDataMstsc();
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                // Clearing the running flag lets a later RunPreDataSmartA start again;
                // isPreDataInitSuccess is left as it was.
                connectionInfo.IsPreDataSmartARun = false;
            }
        }

        /// <summary>
        /// 가상화 프로그램 실행
        /// </summary>
        public string RunVirtualApplication(string appID, string type, string filePath, string randomKey, string sequenceNumber, string tokenID, string url, string userID, string companyNo, string employeeNo, string hashKey)
        {
            // Queues and sends one app or file run command over the virtual channel. When no
            // helper exists, it first runs Init with the given connection values and, if that
            // returns "true", calls itself once more to queue the command.
            string result = string.Empty;

            try
            {
                ExecuteForm.Run_StatusForm();

                connectionInfo?.quamevelLog.logger.Info("RunVirtualApplication 시작");
                connectionInfo?.LogSystemSend("RunVirtualApplication 시작");

                // A helper exists only between an init path and the Disconnection or close event
                // that drops it, so its presence is the test for an existing session.
                if (syvidorHelper != null)
                {
                    var virtualData = new Library.Classes.VirtualChannelData
                    {
                        appID = appID,
                        fileName = filePath,
                        type = type
                    };

                    Library.MSG_TYPE msgType = Library.MSG_TYPE.MSG_TYPE_APP_RUN;

                    // An empty or null file path sends an app-run message; any path sends a
                    // file-run message, for example "C:\doc.txt" gives MSG_TYPE_FILE_RUN.
                    if (string.IsNullOrEmpty(virtualData.fileName))
                        msgType = Library.MSG_TYPE.MSG_TYPE_APP_RUN;
                    else
                        msgType = Library.MSG_TYPE.MSG_TYPE_FILE_RUN;

                    var runAppInfo = new Library.Classes.RunAppInfo
                    {
                        msg_Type = msgType,
                        virtualChannelData = virtualData
                    };

                    // The command stays on the session's queue so that, after a send timeout with
                    // code 1014, Form_CloseEvent can send every queued command again on the
                    // reconnected session.
                    connectionInfo.RunAppQueue.Enqueue(runAppInfo);

                    // The send runs on a background thread that may wait about 75 s for the
                    // channel, so "true" means queued, not delivered.
                    RequestSendData(msgType, virtualData);
                    result = "true";
                }
                else
                {
                    // Without a helper the CloudApp session is initialized first; any reply from
                    // Init other than "true" is returned to the caller as is.
                    ExecuteForm.CloseAnnouncerForm();
                    result = Init(randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey);
                    if (result.Equals("true"))
                    {
                        result = RunVirtualApplication(appID, type, filePath, randomKey, sequenceNumber, tokenID, url, userID, companyNo, employeeNo, hashKey);
                    }
                }
            }
            catch (Exception ex)
            {
                if (connectionInfo != null)
                {
                    connectionInfo.quamevelLog.logger.Error(ex.ToString());

                    // Exception 정보 전송
                    Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E025", string.Format("가상화 프로그램 또는 파일 실행 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                    // 상태 초기화
                    connectionInfo.IsVirtualChannelConnection = false;
                }

                ExecuteForm.CloseAnnouncerForm();
                // On failure the channel flag is cleared so IsInitSuccess reports false, and the
                // caller gets E025.
                result = Library.JsonUtil.resultData("E025", Library.Properties.Resources.Application_Run_Error + Library.Properties.Resources.SyviDorClient_Init_Failed);
            }

            return result;
        }

        /// <summary>
        /// VDI 실행
        /// </summary>
        [STAThread]
        public string RunVDI(string ip)
        {
            // Starts a VDI window for the given IP only when none exists; otherwise it does
            // nothing and returns an empty string. The helper's answer is returned, and the window
            // starts on a background STA thread only when that answer is "true".
            string result = string.Empty;

            try
            {
                connectionInfo.quamevelLog.logger.Info("RunVDI 시작");
                connectionInfo.LogSystemSend("RunVDI 시작");

                if (vdiStarter == null)
                {
                    // 클라우드앱 연결에 필요한 정보를 syviDor.API로 전송
                    result = syvidorHelper.SetCloudAppConnectionInfo("VDI", ip);
                    if (result.Equals("true"))
                    {
                        vdiStarter = new VDIStarter();
                        // The handler clears vdiStarter when the window closes, which is what lets
                        // the next RunVDI create a new one.
                        vdiStarter.form_VDI.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Form_VdiStarter_FormClosed);

                        System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                        {
                            vdiStarter.Start_SyviDorVdiMSTSC();
                        }))
                        {
                            IsBackground = true
                        };
                        t.SetApartmentState(System.Threading.ApartmentState.STA);
                        t.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());

                // Exception 정보 전송
                Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E026", string.Format("VDI 실행 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                // A failure reports E026 both to the caller and to the log system.
                result = Library.JsonUtil.resultData("E026", Library.Properties.Resources.VDI_DoNot_Run + Library.Properties.Resources.VDI_Run_Failed);
            }

            return result;
        }

        /// <summary>
        /// 과거데이터조회 실행
        /// </summary>
        public string RunPreDataSmartA(string year, string defaultGisu, string preDataGisu, string ccode, string cname)
        {
            // Starts PreData only when it is not already running; the values are saved on the
            // session first so disconnect codes -1 and -2 can restart it with the same values.
            string result = string.Empty;

            try
            {
                if (connectionInfo.IsPreDataSmartARun == false)
                {
                    ExecuteForm.Run_StatusForm();

                    connectionInfo.quamevelLog.logger.Info("RunPreDataSmartA 시작");
                    connectionInfo.LogSystemSend("RunPreDataSmartA 시작");

                    connectionInfo.PreDataYear = year;
                    connectionInfo.DefaultGisu = defaultGisu;
                    connectionInfo.PreDataGisu = preDataGisu;
                    connectionInfo.PreDataCcode = ccode;
                    connectionInfo.PreDataCname = cname;

                    // A foreground thread, so the process stays alive while ConnectionPreData and
                    // the PreData window run on it.
                    System.Threading.Thread predataThread = new System.Threading.Thread(new System.Threading.ThreadStart(ConnectionPreData));
                    predataThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    predataThread.IsBackground = false;
                    predataThread.Start();

                    result = "true";
                }
                else
                {
                    // Already running: the caller gets E026 and nothing is started.
                    result = Library.JsonUtil.resultData("E026", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.Application_Run_Error);
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());

                // Exception 정보 전송
                Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E027", string.Format("과거데이터조회 실행 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                // Unlike the E026 path, an exception returns the raw resource text, not a JSON
                // result.
                result = Library.Properties.Resources.SyviDorClient_Run_Failed;
            }

            return result;
        }

        /// <summary>
        /// StorageExplorer 실행
        /// </summary>
        public void RunStorageExplorer()
        {
            // Starts the storage explorer for this session's client type unless a process with
            // that name already runs. Key, sequence number, token and server URL are passed as
            // four space-separated arguments, so a value containing a space would shift the ones
            // after it.
            try
            {
                connectionInfo.quamevelLog.logger.Info("RunStorageExplorer 시작");
                connectionInfo.LogSystemSend("RunStorageExplorer 시작");

                // For a ClientType of "A" the file is syviDor.explorer.Client_A.exe, and the
                // process check looks for syviDor.explorer.Client_A.
                string fileName = string.Format(@"syviDor.explorer.Client_{0}.exe", connectionInfo.ClientType);

                if (System.Diagnostics.Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(fileName)).Length == 0)
                {
                    var path = string.Format(@"{0}\{1}", connectionInfo.SetupPath, fileName);
                    string arg = string.Format("{0} {1} {2} {3}", connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL);
                    Library.ProcessUtil.ProcessStart(path, arg, false);
                }
                else
                {
                    connectionInfo.quamevelLog.logger.Info("StorageExplorer가 이미 실행되어 있습니다.");
                    connectionInfo.LogSystemSend("StorageExplorer가 이미 실행되어 있습니다.");
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 프로그램 실행
        /// </summary>
        public string RunApplication(string appID)
        {
            // The helper's answer is returned as is; an exception becomes E024, which
            // FunctionProxy passes on unchanged.
            try
            {
                connectionInfo.quamevelLog.logger.Info("RunApplication 시작");
                connectionInfo.LogSystemSend("RunApplication 시작");

                return syvidorHelper.RunApp(appID);
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                return Library.JsonUtil.resultData("E024", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.Application_Run_Error);
            }
        }

        /// <summary>
        /// 메시지박스 닫기
        /// </summary>
        public void CloseMessageBox()
        {
            ExecuteForm.CloseAnnouncerForm();
        }

        /// <summary>
        /// 클라이언트 연결 해지
        /// </summary>
        public void Disconnection(string closeType, string mainAgent)
        {
            // Ends the CloudApp and PlatformManager sessions, reports the close to the server and,
            // when nothing else is active, stops the session timer. closeType is the reason sent
            // to the server and mainAgent names the requester; both are logged. The lock keeps two
            // teardowns on this instance from interleaving.
            lock (disconnectionObj)
            {
                try
                {
                    // Without a session, the parameterless Instance() is used so the log calls
                    // below have an object to work with.
                    connectionInfo = connectionInfo ?? ConnectionInfo.Instance();
                    connectionInfo.quamevelLog.logger.Info(string.Format("Disconnection 시작. {0} (으)로부터 종료 요청이 왔습니다. closeType : {1}", mainAgent, closeType));
                    connectionInfo.LogSystemSend(string.Format("Disconnection 시작. {0} (으)로부터 종료 요청이 왔습니다. closeType : {1}", mainAgent, closeType));

                    // The close handlers are removed first so that, if the stops below close the
                    // session windows, Form_CloudApp_FormClosed and
                    // Form_PlatformManager_FormClosed do not call Form_CloseEvent and come back
                    // into Disconnection.
                    if (!(cloudAppStarter is null))
                    {
                        if (!(cloudAppStarter?.form_CloudApp is null))
                        {
                            cloudAppStarter.form_CloudApp.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(Form_CloudApp_FormClosed);
                            cloudAppStarter.form_CloudApp.DisconnectionEvent -= Form_CloudApp_DisconnectionEvent;
                        }
                    }

                    if (!(platformManagerStarter is null))
                    {
                        if (!(platformManagerStarter?.form_PlatformManager is null))
                        {
                            platformManagerStarter.form_PlatformManager.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(Form_PlatformManager_FormClosed);
                        }
                    }

                    // CloudApp and PlatformManager state are cleared whatever mainAgent is;
                    // PreData keeps running unless a PreData logoff or SyvidorHelper_CloseEvent
                    // ends it.
                    ExecuteForm.CloseAnnouncerForm();
                    CloudAppConnectionStatusClear();
                    PlatformManagerConnectionStatusClear();

                    // PreDataSmartA 종료
                    if (mainAgent.Equals("PreDataSmartA", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The match ignores case, so "predatasmarta" also unhooks the handler.
                        form_PreDataMSTSCStarter.DisconnectionEvent -= Form_PreDataMSTSCStarter_DisconnectionEvent;
                    }

                    // 웹서버로 종료정보 전송
                    syvidorHelper?.EndPointLogOut(connectionInfo.IeClose, connectionInfo.IeHistoryDel, closeType, mainAgent);

                    // The two logoff types each open a channel; only the PreData one does more
                    // once connected, ending the PreData side through SyvidorHelper_CloseEvent
                    // code 2.
                    switch (closeType)
                    {
                        case "SyviDorClient_UserLogOff":
                            LogoffChannel logoffChannel = new LogoffChannel();
                            logoffChannel.OnConnected += new Library.SyviDorChannel.OnConnectHandler(this.LogoffChannel_OnConnected);
                            logoffChannel.OpenChannel();
                            break;

                        case "PreData_UserLogOff":
                            PreDataLogoffChannel preDatalogoffChannel = new PreDataLogoffChannel();
                            preDatalogoffChannel.OnConnected += new Library.SyviDorChannel.OnConnectHandler(this.PreDataLogoffChannel_OnConnected);
                            preDatalogoffChannel.OpenChannel();
                            break;
                    }

                    // The CloudApp and PlatformManager flags were just cleared, so this mostly
                    // depends on PreData: while it is active the helper and its session timer
                    // stay. A DisplayChange close also keeps them, because Form_CloseEvent follows
                    // it with ReConnection.
                    if (!isCloudAppInitSuccess && !isPreDataInitSuccess && !isPlatformManagerInitSuccess && !closeType.Equals("DisplayChange", StringComparison.CurrentCultureIgnoreCase))
                    {
                        connectionInfo.quamevelLog.logger.Info("종료 완료");
                        connectionInfo.LogSystemSend("종료 완료");

                        // 세션체크 타이머 종료
                        syvidorHelper?.SessionTimerStop();
                        syvidorHelper = null;
                    }
                }
                catch (Exception ex)
                {
                    // If teardown fails, the error is reported as E030 and the agent process is
                    // ended by name, chosen from the executable path the same way as the log
                    // folder.
                    if (connectionInfo != null)
                    {
                        // Exception 정보 전송
                        Library.WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E030", string.Format("클라우드앱 종료 오류 발생 : {0}", ex.ToString()), connectionInfo.HashKey);

                        // 상태 초기화
                        connectionInfo.IsVirtualChannelConnection = false;
                        // 로그 파일에 기록
                        connectionInfo?.quamevelLog?.logger?.Error(ex);
                    }

                    if (System.Windows.Forms.Application.ExecutablePath.Contains("QuamevelV"))
                    {
                        Library.ProcessUtil.ProcessKillByName("QuamevelVRemoteApp");
                    }
                    else
                    {
                        Library.ProcessUtil.ProcessKillByName("QuamevelRemoteApp");
                    }
                }
            }
        }

        /// <summary>
        /// 로그오프 완료
        /// </summary>
        private void PreDataLogoffChannel_OnConnected(object sender)
        {
            // Code 2 ends only the PreData side and leaves the helper and session in place.
            SyvidorHelper_CloseEvent(2);
        }

        /// <summary>
        /// 로그오프 완료
        /// </summary>
        private void LogoffChannel_OnConnected(object sender)
        {
        }

        /// <summary>
        /// 로컬 IP, Mac 정보 얻기
        /// </summary>
        public string GetIPMacAddress()
        {
            // Returns the local IP and MAC joined by '|'.
            return string.Format("{0}|{1}", Library.ResourcesUtil.GetLocalIP(), Library.ResourcesUtil.GetLocalMac());
        }

        /// <summary>
        /// 프로세스가 실행된 상태인지 확인
        /// </summary>
        /// <param name="processName">프로세스 명</param>
        /// <returns></returns>
        public bool IsProcessRun(string processName)
        {
            return Library.ProcessUtil.IsProcessRun(processName);
        }

        /// <summary>
        /// 연결정보 체크
        /// </summary>
        public bool IsIDChecked(string userID, string tokenID, string serverDomain, string companyNo)
        {
            // True only when user ID, server domain and company number all match the session and
            // the token matches too; all comparisons ignore case under the current culture. For
            // example, a session for user "u1" with token "t1" returns false for "u1" with token
            // "t2".
            if (connectionInfo == null)
            {
                return false;
            }
            else if (connectionInfo.UserID.Equals(userID, StringComparison.CurrentCultureIgnoreCase) && connectionInfo.ServerDomain.Equals(serverDomain, StringComparison.CurrentCultureIgnoreCase) && connectionInfo.CompanyNo.Equals(companyNo, StringComparison.CurrentCultureIgnoreCase))
            {
                if (connectionInfo.TokenID.Equals(tokenID, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 연결정보 체크
        /// - 계정 변경 시, 같은 ID로 다른 업체 연결..
        /// </summary>
        public bool IsIDChecked_Old(string tokenID, string serverDomain, string companyNo)
        {
            // Compares token, server domain and company number but not the user ID; with no
            // session it returns false.
            if (connectionInfo == null)
            {
                return false;
            }
            else if (connectionInfo.TokenID.Equals(tokenID, StringComparison.CurrentCultureIgnoreCase) && connectionInfo.ServerDomain.Equals(serverDomain, StringComparison.CurrentCultureIgnoreCase) && connectionInfo.CompanyNo.Equals(companyNo, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 로컬시간으로부터 마지막 입력시간을 얻어온다.
        /// </summary>
        public string GetLastInputTime()
        {
            // Turns idle time into a local timestamp: Windows reports the tick count of the last
            // input, and its distance from the current tick count is the idle time in
            // milliseconds.
            string time = string.Empty;

            try
            {
                Library.PInvokeUtil.LASTINPUTINFO lastInput = new Library.PInvokeUtil.LASTINPUTINFO();

                // The Win32 call needs cbSize set to the structure size before it fills in the
                // rest.
                lastInput.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(lastInput);
                Library.PInvokeUtil.GetLastInputInfo(ref lastInput);
                // Both values are milliseconds since boot, and unsigned subtraction stays correct
                // across the tick counter wraparound. For example 120000 − 90000 = 30000 ms idle,
                // so the reply is the local time 30 s ago as "yyyyMMddHHmmss".
                uint dwTime = (uint)Environment.TickCount - lastInput.dwTime;

                System.DateTime currentTime = System.DateTime.Now.AddMilliseconds(-(double)dwTime);
                time = currentTime.ToString("yyyyMMddHHmmss");
            }
            catch (System.Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                // Failure returns the literal "error", which FunctionProxy still sends under code
                // "0000".
                time = "error";
            }
            return time;
        }

        /// <summary>
        /// 연결 시작
        /// </summary>
        private string ConnectionStart(string type)
        {
            // Sends the connection info for the given type to the helper and, if it answers
            // "true", starts that type's session window. No internet, a helper refusal or an
            // exception all end in Disconnection; the result is "true", the helper's refusal text,
            // E033, or an error code picked from the failing method.
            string result = string.Empty;

            try
            {
                connectionInfo.quamevelLog.logger.Info(string.Format("{0} Connection 시작", type));
                connectionInfo.LogSystemSend(string.Format("{0} Connection 시작", type));

                if (Library.WebServicesUtil.IsInternetConnected())
                {
                    // The helper's reply is also this method's result, so "true" reaches the init
                    // caller unchanged.
                    result = syvidorHelper.SetCloudAppConnectionInfo(type, "");
                    if (result.Equals("true"))
                    {
                        switch (type)
                        {
                            case "CloudApp":
                                ConnectionCloudApp();
                                break;

                            case "PlatformManager":
                                ConnectionPlatformManagerStart();
                                break;
                        }
                    }
                    else
                    {
                        // On refusal the helper's answer is returned as is, and the partly set up
                        // session is torn down.
                        Disconnection("ConnectionStartFail", "CloudApp");
                    }
                }
                else
                {
                    result = Library.JsonUtil.resultData("E033", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.User_Network_Unstable);
                    Disconnection("InternetNotConnected", "QuamevelRemoteApp");
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());

                // The error code is chosen from the name of the method that threw: an exception
                // from GetUserADInfo becomes E031, and ".ctor" means a constructor threw, which
                // picks a code by type. Any other source leaves the result as it was, often empty.
                if (ex.TargetSite.Name.Equals("GetAppPermissionList", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = Library.JsonUtil.resultData("E035", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.Failed_Get_Deployd_Programs);
                }
                else if (ex.TargetSite.Name.Equals("GetUserADInfo", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = Library.JsonUtil.resultData("E031", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.UserInfo_Get_Failed);
                }
                else if (ex.TargetSite.Name.Equals("GetUserVMInfo", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = Library.JsonUtil.resultData("E032", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.ServerInfo_Get_Failed);
                }
                else if (ex.TargetSite.Name.Equals(".ctor", StringComparison.CurrentCultureIgnoreCase))
                {
                    switch (type)
                    {
                        case "CloudApp":
                            result = Library.JsonUtil.resultData("E021", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.CloudApp_Init_Failed);
                            break;
                        case "PlatformManager":
                            result = Library.JsonUtil.resultData("E023", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.PlatformManager_Init_Failed);
                            break;
                        case "PreData":
                            result = Library.JsonUtil.resultData("E022", Library.Properties.Resources.SyviDorClient_Run_Failed + Library.Properties.Resources.PreData_Init_Failed);
                            break;
                    }
                }

                // Every exception path disconnects after the result has been chosen.
                Disconnection("ConnectionStartFail", "QuamevelRemoteApp");
            }
            return result;
        }

        /// <summary>
        /// CloudApp 연결
        /// </summary>
        [STAThread]
        private void ConnectionCloudApp()
        {
            // The handlers are attached before the thread starts so a disconnect code or close
            // raised early is not missed.
            cloudAppStarter = new CloudAppStarter();
            cloudAppStarter.form_CloudApp.DisconnectionEvent += Form_CloudApp_DisconnectionEvent;
            cloudAppStarter.form_CloudApp.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Form_CloudApp_FormClosed);

            // The window runs on a background STA thread, so this method returns at once and the
            // thread does not keep the process alive on exit.
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                cloudAppStarter.Start_SyviDorMSTSC();
            }))
            {
                IsBackground = true
            };
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();

            // Set as soon as the thread is started, before the remote session connects;
            // Form_CloudApp_FormClosed clears it.
            isCloudAppInitSuccess = true;
        }
        /// <summary>
        /// Clears CloudApp state, then lets Form_CloseEvent act on the code stored by
        /// Form_CloudApp_DisconnectionEvent. The flags must be cleared first, because several codes
        /// call ReConnection, which only starts when isCloudAppInitSuccess is false.
        /// </summary>
        private void Form_CloudApp_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                connectionInfo.quamevelLog.logger.Info(@"Form_CloudApp_FormClosed");
                connectionInfo.LogSystemSend(@"Form_CloudApp_FormClosed");

                // 밸룬팁 닫기
                cloudAppStarter?.form_CloudApp?.CloseBalloonTip();
                // 상태원복
                connectionInfo.IsVirtualChannelConnection = false;
                isCloudAppInitSuccess = false;

                // 클라우드앱 종료시 수행작업 시작
                Form_CloseEvent("CloudApp_FormClosed");
            }
            catch (Exception ex)
            {
                // 상태원복
                connectionInfo.IsVirtualChannelConnection = false;

                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// PlatformManager 연결 시작
        /// </summary>
        [STAThread]
        private void ConnectionPlatformManagerStart()
        {
            // Same start pattern as ConnectionCloudApp for the PlatformManager window, with the
            // flag set once the thread is started.
            platformManagerStarter = new PlatformManagerStarter();
            platformManagerStarter.form_PlatformManager.DisconnectionEvent += Form_PlatformManagerMSTSCStarter_DisconnectionEvent;
            platformManagerStarter.form_PlatformManager.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Form_PlatformManager_FormClosed);

            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                platformManagerStarter.Start_PlatformManagerMSTSC();
            }))
            {
                IsBackground = true
            };
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            isPlatformManagerInitSuccess = true;
        }
        /// <summary>
        /// Clears PlatformManager state before Form_CloseEvent runs, so the code handling sees it
        /// as stopped.
        /// </summary>
        private void Form_PlatformManager_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                // 클라우드앱 상태원복
                connectionInfo.IsPlatformManagerVirtualChannelConnection = false;
                connectionInfo.IsPlatformManagerRun = false;
                isPlatformManagerInitSuccess = false;

                // 클라우드앱 종료시 수행작업 시작
                Form_CloseEvent("PlatformManager_FormClosed");
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// PreDataSmartA MSTSC
        /// </summary>
        [STAThread]
        private void RunPreDataMstsc()
        {
            // Runs on the caller's thread, which is the STA thread from RunPreDataSmartA; the
            // handler is attached before Start_PreDataMSTSC so no code is missed.
            form_PreDataMSTSCStarter = new Form_PreDataMSTSCStarter();
            form_PreDataMSTSCStarter.DisconnectionEvent += Form_PreDataMSTSCStarter_DisconnectionEvent;
            form_PreDataMSTSCStarter.Start_PreDataMSTSC();
        }

        /// <summary>
        /// 연결 종료 코드 받기
        /// </summary>
        private void Form_CloudApp_DisconnectionEvent(int discReasonCode)
        {
            // Only stores the code; it is acted on when the window's FormClosed event runs
            // Form_CloseEvent.
            closeCode = discReasonCode;
        }

        /// <summary>
        /// 연결 종료 코드 받기
        /// </summary>
        private void Form_PlatformManagerMSTSCStarter_DisconnectionEvent(int discReasonCode)
        {
            // Same for PlatformManager; both windows write the one shared closeCode, so the last
            // reported code wins.
            closeCode = discReasonCode;
        }

        /// <summary>
        /// 연결 종료 코드 받기
        /// </summary>
        private void Form_PreDataMSTSCStarter_DisconnectionEvent(int discReasonCode)
        {
            // Unlike the other two windows, PreData acts on its code at once. Both flags are
            // cleared first, which is what lets RunPreDataSmartA restart it for -1 and -2, since
            // it refuses while IsPreDataSmartARun is true.
            try
            {
                connectionInfo.IsPreDataSmartARun = false;
                isPreDataInitSuccess = false;
                switch (discReasonCode)
                {
                    case -1: // PreDataMstsc Disconnection 이벤트 미처리
                        RunPreDataSmartA(connectionInfo.PreDataYear, connectionInfo.DefaultGisu, connectionInfo.PreDataGisu, connectionInfo.PreDataCcode, connectionInfo.PreDataCname);
                        break;
                    case -2: // 접속 도중 네트워크 불안정 등으로 인한 Disconnection
                        connectionInfo.quamevelLog.logger.Info("네트워크 불안정으로 접속이 끊어졌습니다. 재접속 진행합니다.");
                        connectionInfo.LogSystemSend("네트워크 불안정으로 접속이 끊어졌습니다. 재접속 진행합니다.");

                        RunPreDataSmartA(connectionInfo.PreDataYear, connectionInfo.DefaultGisu, connectionInfo.PreDataGisu, connectionInfo.PreDataCcode, connectionInfo.PreDataCname);
                        break;
                    // -3 and -4 both show the secure channel warning before disconnecting; -6 and
                    // -7 disconnect first and then show a warning with empty code and text.
                    case -3:
                        ExecuteForm.Run_WarningForm("E038", Library.Properties.Resources.SecureChannel_Connect_Failed);
                        Disconnection("SecureChannelConnectFailed", "PreDataSmartA");
                        break;
                    case -4:
                        ExecuteForm.Run_WarningForm("E038", Library.Properties.Resources.SecureChannel_Connect_Failed);
                        Disconnection("SecureChannelConnectFailed", "PreDataSmartA");
                        break;
                    case -6:
                        Disconnection("ServerRequestDisconnect", "PreDataSmartA");
                        ExecuteForm.Run_WarningForm("", "");
                        break;
                    case -7:
                        Disconnection("AnotherPcConnectionDisconnect", "PreDataSmartA");
                        ExecuteForm.Run_WarningForm("", "");
                        break;
                    case -8:
                        Disconnection("PreDataSmartA", "PreDataSmartA");
                        break;
                    case -9:
                        Disconnection("SessionExpired", "PreDataSmartA");
                        break;
                    case -10:
                        Disconnection("PreDataSessionClose", "PreDataSmartA");
                        break;
                    // A normal end: the flags are already cleared and nothing else happens.
                    case -5: // 과거데이터 mstsc 정상 종료
                        break;
                    // Any other code asks the user to refresh the page and disconnects as
                    // PreDataExceptionClose.
                    default:
                        ExecuteForm.Run_WarningForm("", Library.Properties.Resources.Page_Refresh);
                        Disconnection("PreDataExceptionClose", "PreDataSmartA");
                        break;
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Acts on the stored code when a CloudApp or PlatformManager window closes: warns and
        /// disconnects, disconnects and reconnects, or only reconnects. The code is reset to 0 at
        /// the end, so a later close with no reported code takes the normal-end case.
        /// </summary>
        public void Form_CloseEvent(string type)
        {
            // Copied once so the switch works on the code present at entry, even if another thread
            // writes closeCode meanwhile.
            int discReasonCode = closeCode;

            switch (discReasonCode)
            {
                case 1000: // the secure channel with the RdpGateway could not be established
                    connectionInfo.quamevelLog.logger.Info("RdpGateway와 handshake에 실패했습니다.");
                    connectionInfo.LogSystemSend("RdpGateway와 handshake에 실패했습니다.");

                    ExecuteForm.Run_WarningForm("E038", Library.Properties.Resources.SecureChannel_Connect_Failed);
                    Disconnection("SecureChannelConnectFailed", type);
                    break;
                case 1001: // the connection with the RdpGateway could not be established.
                    connectionInfo.quamevelLog.logger.Info("RdpGateway와 연결에 실패했습니다.");
                    connectionInfo.LogSystemSend("RdpGateway와 연결에 실패했습니다.");

                    ExecuteForm.Run_WarningForm("E038", Library.Properties.Resources.SecureChannel_Connect_Failed);
                    Disconnection("SecureChannelConnectFailed", type);
                    break;
                case 1002: // 네트워크 불안정 등으로 인한 Disconnection
                    connectionInfo.quamevelLog.logger.Info("RdpGateway와 접속이 끊겼습니다. 재접속 시도합니다.");
                    connectionInfo.LogSystemSend("RdpGateway와 접속이 끊겼습니다. 재접속 시도합니다.");

                    // Disconnection runs before ReConnection so the reconnect starts from cleared
                    // state; 1004 and 1005 call ReConnection directly, relying on the CloudApp
                    // close handler having already cleared isCloudAppInitSuccess.
                    Disconnection("RdpGatewayDisconnection", type);
                    ReConnection(connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.CompanyNo, connectionInfo.EmployeeNo, connectionInfo.HashKey);
                    break;
                case 1003: // the connection with the mstsc_Server could not be established.
                    connectionInfo.quamevelLog.logger.Info("mstsc_Server와 연결에 실패했습니다.");
                    connectionInfo.LogSystemSend("mstsc_Server와 연결에 실패했습니다.");

                    ExecuteForm.Run_WarningForm("E039", Library.Properties.Resources.Server_Network_Unstable);
                    Disconnection("SecureChannelConnectFailed", type);
                    break;
                case 1004: // 네트워크 불안정 등으로 인한 Disconnection
                    connectionInfo.quamevelLog.logger.Info("mstsc_Server와 접속이 끊겼습니다. 재접속 시도합니다.");
                    connectionInfo.LogSystemSend("mstsc_Server와 접속이 끊겼습니다. 재접속 시도합니다.");

                    ReConnection(connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.CompanyNo, connectionInfo.EmployeeNo, connectionInfo.HashKey);
                    break;
                case 1005: // 네트워크 불안정 등으로 인한 Disconnection
                    connectionInfo.quamevelLog.logger.Info("mstsc(rdp) 접속이 끊겼습니다. 재접속 시도합니다.");
                    connectionInfo.LogSystemSend("mstsc(rdp) 접속이 끊겼습니다. 재접속 시도합니다.");

                    ReConnection(connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.CompanyNo, connectionInfo.EmployeeNo, connectionInfo.HashKey);
                    break;
                // 1006 and 1007 show an information form rather than a warning before
                // disconnecting.
                case 1006: // Disconnected by other connection
                    ExecuteForm.Run_InfoForm(Library.Properties.Resources.ProgramClose_SameID_Connect);
                    Disconnection("AnotherPcConnectionDisconnect", type);
                    break;
                case 1007: // 세션종료
                    ExecuteForm.Run_InfoForm(Library.Properties.Resources.Disconnect_From_Server);
                    Disconnection("SessionClose", type);
                    break;
                case 1008: // 사용자가 접속 종료
                    Disconnection("UserDisconnect", type);
                    break;
                case 1009: // 세션 접속종료
                    Disconnection("SessionExpired", type);
                    break;
                case 1013:
                    // 클라우드앱 Control 만들기 실패
                    Disconnection("CloudAppControlCreateFail", type);
                    ReConnection(connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.CompanyNo, connectionInfo.EmployeeNo, connectionInfo.HashKey);
                    break;
                case 1014:
                    // 명령 전송 실패
                    var tempQueue = connectionInfo.RunAppQueue;
                    Disconnection("VirtualChannelMsgSendFail", type);
                    // While ReConnection runs, closeCode is still 1014, so the popup shows the
                    // send-failure message.
                    ReConnection(connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.CompanyNo, connectionInfo.EmployeeNo, connectionInfo.HashKey);
                    
                    if (tempQueue.Count > 0)
                    {
                        foreach (var item in tempQueue)
                        {
                            RequestSendData(item.msg_Type, item.virtualChannelData);
                        }
                    }
                    
                    break;
                case 1015:
                    // 다시/세션종료 클릭
                    Disconnection("ReconnectionCancel", type);
                    break;
                case 1016:
                    // 디스플레이 변경으로 인한 종료
                    Disconnection("DisplayChange", type);
                    // closeCode is still 1016 during ReConnection, so the popup shows the
                    // display-change message, and the "DisplayChange" close type kept the helper
                    // and session timer alive.
                    ReConnection(connectionInfo.RandomKey, connectionInfo.SequenceNum, connectionInfo.TokenID, connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.CompanyNo, connectionInfo.EmployeeNo, connectionInfo.HashKey);
                    break;
                case 9999:
                    ExecuteForm.Run_WarningForm("", Library.Properties.Resources.Server_Network_Unstable);
                    Disconnection("ConnectionStartFail", type);
                    break;
                case 0: // 정상 종료
                    break;
                case 1010: // 원격앱 닫힘
                case 1011: // 원격앱 로그아웃
                case 1012: // 작업 중지
                // Codes 1010 to 1012 share the default path with any unknown code: a refresh
                // warning, a log of the code and an ExceptionClose disconnect.
                default:
                    ExecuteForm.Run_WarningForm("", Library.Properties.Resources.Page_Refresh);
                    connectionInfo.quamevelLog.logger.Info(@"처리되지 않은 에러 코드 : " + closeCode.ToString());
                    connectionInfo.LogSystemSend(@"처리되지 않은 에러 코드 : " + closeCode.ToString());

                    Disconnection("ExceptionClose", type);
                    break;
            }
            // Resetting to 0 keeps a stale code from steering the next window close or the next
            // reconnect popup message.
            closeCode = 0;
        }

        /// <summary>
        /// 자료 전송요청 함수
        /// </summary>
        private void RequestSendData(Zalvinor.Quamevel.Library.MSG_TYPE msgType, Zalvinor.Quamevel.Library.Classes.VirtualChannelData virtualChannelData)
        {
            // Each message gets its own background STA thread, so several sends can wait on the
            // channel at once and their delivery order is not fixed.
            System.Threading.Thread sendDataThread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                SendData(msgType, virtualChannelData);
            }))
            {
                IsBackground = true
            };
            sendDataThread.SetApartmentState(System.Threading.ApartmentState.STA);
            sendDataThread.Start();
        }

        /// <summary>
        /// 가상채널로 자료 전송
        /// </summary>
        private void SendData(Zalvinor.Quamevel.Library.MSG_TYPE msgType, Zalvinor.Quamevel.Library.Classes.VirtualChannelData virtualChannelData)
        {
            // Fills in OS and security settings, then waits for the matching virtual channel
            // before sending. The wait is 7500 polls of 10 ms, about 75 s. On timeout it sets
            // closeCode to 1014 and closes the window, whose close handler runs Form_CloseEvent to
            // reconnect and resend the queue.
            try
            {
                var sendSuccess = true;
                int timer = 0;

                // OS 정보 수정
                virtualChannelData.osType = Library.ResourcesUtil.GetOSInfo();
                // These fields are written onto the caller's object before serializing, so the
                // same object held on the session's run queue carries them too.
                virtualChannelData.printerUse = connectionInfo.AppVMSecurityInfo.PrintSetUp;
                virtualChannelData.driveUse = connectionInfo.AppVMSecurityInfo.StorageSetUp;
                // json_Data
                string json_data = Library.JsonUtil.SerializeJSon(virtualChannelData);

                // "platform" in any case goes to the PlatformManager channel; every other type,
                // including the printer list, goes to CloudApp.
                if (virtualChannelData.type.Equals("platform", StringComparison.CurrentCultureIgnoreCase))
                {
                    while (!connectionInfo.IsPlatformManagerVirtualChannelConnection)
                    {
                        // 대기 시간 초과시 에러 처리
                        if (timer >= (7500))
                        {
                            sendSuccess = false;
                            break;
                        }

                        timer += 1;
                        System.Threading.Thread.Sleep(10);
                    }

                    if (!sendSuccess)
                    {
                        connectionInfo.quamevelLog.logger.Error(@"실행명령 전송에 실패하였습니다.");
                        connectionInfo.LogSystemSend("E040", "실행명령 전송에 실패하였습니다.");

                        // The code is set before Close because closing raises the window's
                        // FormClosed handler, which reads closeCode through Form_CloseEvent.
                        closeCode = 1014;

                        platformManagerStarter?.form_PlatformManager?.Close();
                        platformManagerStarter?.Dispose();
                    }
                    else
                    {
                        // 데이터 전송 요청
                        platformManagerStarter?.form_PlatformManager.SendData(msgType, json_data);
                        connectionInfo.quamevelLog.logger.Info(@"플랫폼 관리자 명령 전송");
                        connectionInfo.LogSystemSend("플랫폼 관리자 명령 전송");
                    }
                }
                else
                {
                    while (!connectionInfo.IsVirtualChannelConnection)
                    {
                        // 대기 시간 초과시 에러 처리
                        if (timer >= (7500))
                        {
                            sendSuccess = false;
                            break;
                        }

                        timer += 1;
                        System.Threading.Thread.Sleep(10);
                    }

                    if (!sendSuccess)
                    {
                        connectionInfo.quamevelLog.logger.Error(@"실행명령 전송에 실패하였습니다.");
                        connectionInfo.LogSystemSend("E040", "실행명령 전송에 실패하였습니다.");

                        closeCode = 1014;

                        cloudAppStarter?.form_CloudApp?.Close();
                        cloudAppStarter?.Dispose();
                    }
                    else
                    {
                        // 데이터 전송 요청
                        cloudAppStarter?.form_CloudApp.SendData(msgType, json_data);
                        connectionInfo.quamevelLog.logger.Info(@"클라우드앱 명령 전송");
                        connectionInfo.LogSystemSend("클라우드앱 명령 전송");
                    }
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());

                // Any failure marks the CloudApp channel as down and the session as not
                // connecting, even when the send was for the platform channel.
                connectionInfo.IsVirtualChannelConnection = false;
                connectionInfo.IsConnecting = false;
            }
        }

        /// <summary>
        /// zip다운로드
        /// </summary>
        /// <param name="param"></param>
        public bool GetFileDownLoad(string zipUrl, string param, string isMultiFile)
        {
            // The helper method takes no arguments, so the three values are placed on the shared
            // session before its thread starts; true only means the thread started.
            bool result = false;
            try
            {
                connectionInfo.FileDownloadinfo.zipUrl = zipUrl;
                connectionInfo.FileDownloadinfo.param = param;
                connectionInfo.FileDownloadinfo.isMultiFile = isMultiFile;

                System.Threading.Thread fileDownThread = new System.Threading.Thread(new System.Threading.ThreadStart(syvidorHelper.GetFileDownLoad))
                {
                    IsBackground = true
                };
                fileDownThread.SetApartmentState(System.Threading.ApartmentState.STA);
                fileDownThread.Start();
                result = true;
            }
            catch (System.Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 과거데이터조회 MSTSC 종료 이벤트
        /// </summary>
        private void Form_PreDataMSTSCStarter_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Clears the running flag and drops the starter so the next PreData start creates a
            // new one.
            connectionInfo.IsPreDataSmartARun = false;
            form_PreDataMSTSCStarter = null;
        }

        /// <summary>
        /// VDI 종료 이벤트
        /// </summary>
        private void Form_VdiStarter_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                // Unhooks itself, stops the VDI session and clears vdiStarter so the next RunVDI
                // passes its null check.
                vdiStarter.form_VDI.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(Form_VdiStarter_FormClosed);
                vdiStarter.Stop_SyviDorVdiMSTSC();
                vdiStarter = null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 프린트 정보 얻어오기 : PrintInfo.exe
        /// </summary>
        public void StartGetPrinterInfo()
        {
            // Each call starts a new foreground STA thread and overwrites the field, so only the
            // latest thread is tracked.
            GetPrinterInfoThread = new System.Threading.Thread(new System.Threading.ThreadStart(GetPrinterInfo));
            GetPrinterInfoThread.SetApartmentState(System.Threading.ApartmentState.STA);
            GetPrinterInfoThread.IsBackground = false;
            GetPrinterInfoThread.Start();
        }
        private void GetPrinterInfo()
        {
            // Asks the helper for the printer list, labels it with a fixed type and sends it like
            // any other command; since that type is not "platform", the send waits on the CloudApp
            // channel.
            Library.Classes.VirtualChannelData vcPrinterData = syvidorHelper.GetPrinterInfo();
            vcPrinterData.type = @"QUAMEVEL ACE";
            RequestSendData(Library.MSG_TYPE.MSG_TYPE_PRINTERLIST_SEND, vcPrinterData);
            // 이 스레드는 여기서 끝난다. 다음 연결이 새 스레드를 넣지 않았을 때만 비운다.
            if (GetPrinterInfoThread == System.Threading.Thread.CurrentThread)
            {
                GetPrinterInfoThread = null;
            }
        }

        /// <summary>
        /// CloudApp 연결 상태 리셋
        /// </summary>
        private void CloudAppConnectionStatusClear()
        {
            // Clears the two session flags only when a session exists, and stops any VDI window
            // along with the CloudApp window.
            if (connectionInfo != null)
            {
                connectionInfo.IsConnecting = false;
                connectionInfo.IsVirtualChannelConnection = false;
            }

            cloudAppStarter?.Stop_SyviDorMSTSC();
            vdiStarter?.Stop_SyviDorVdiMSTSC();

            isCloudAppInitSuccess = false;
        }

        /// <summary>
        /// PlatformManager 연결 상태 리셋
        /// </summary>
        private void PlatformManagerConnectionStatusClear()
        {
            // The PlatformManager counterpart; it leaves the CloudApp flags untouched.
            if (connectionInfo != null)
            {
                connectionInfo.IsPlatformManagerRun = false;
                connectionInfo.IsPlatformManagerVirtualChannelConnection = false;
            }

            platformManagerStarter?.Stop_PlatformManagerMSTSC();

            isPlatformManagerInitSuccess = false;
        }

        /// <summary>
        /// Ends parts of the session on the helper's request or after a PreData logoff. 0 and 1 end
        /// everything, close the global session and raise DisconnectionEvent; 2 ends PreData only;
        /// 3 clears all flags and stops VDI and the session timer but keeps the helper; other
        /// values clear the flags and go through Disconnection.
        /// </summary>
        private void SyvidorHelper_CloseEvent(int closeType)
        {
            try
            {
                switch (closeType)
                {
                    case 0:
                        // 전체 종료
                        if (connectionInfo != null)
                        {
                            connectionInfo.IsConnecting = false;
                            connectionInfo.IsVirtualChannelConnection = false;
                            connectionInfo.IsPreDataSmartARun = false;
                            connectionInfo.IsPlatformManagerRun = false;
                        }

                        isCloudAppInitSuccess = false;
                        isPreDataInitSuccess = false;
                        isPlatformManagerInitSuccess = false;
                        // Case 0 stops the VDI, PreData and PlatformManager sessions; case 1 also
                        // disposes the VDI and PreData starters but does not stop PlatformManager.
                        vdiStarter?.Stop_SyviDorVdiMSTSC();
                        form_PreDataMSTSCStarter?.Stop_PreDataMSTSC();
                        platformManagerStarter?.Stop_PlatformManagerMSTSC();
                        syvidorHelper.SessionTimerStop();

                        // Dropping the helper makes the next RunVirtualApplication go through Init
                        // again.
                        syvidorHelper = null;

                        // 전역 ConnectionInfo 인스턴스 초기화
                        ConnectionInfo.Close();

                        DisconnectionEvent();
                        break;

                    case 1:
                        // 전체 종료
                        if (connectionInfo?.IsVirtualChannelConnection ?? false)
                        {
                            connectionInfo.IsVirtualChannelConnection = false;
                        }

                        if (connectionInfo?.IsPreDataSmartARun ?? false)
                        {
                            connectionInfo.IsPreDataSmartARun = false;
                        }

                        if (connectionInfo?.IsPlatformManagerRun ?? false)
                        {
                            connectionInfo.IsPlatformManagerRun = false;
                        }

                        isCloudAppInitSuccess = false;
                        isPreDataInitSuccess = false;
                        isPlatformManagerInitSuccess = false;
                        vdiStarter?.Stop_SyviDorVdiMSTSC();
                        form_PreDataMSTSCStarter?.Stop_PreDataMSTSC();
                        vdiStarter?.Dispose();
                        form_PreDataMSTSCStarter?.Dispose();
                        syvidorHelper.SessionTimerStop();
                        syvidorHelper = null;

                        // 전역 ConnectionInfo 인스턴스 초기화
                        ConnectionInfo.Close();

                        DisconnectionEvent();
                        break;

                    case 2:
                        // PreData
                        if (connectionInfo?.IsPreDataSmartARun ?? false)
                        {
                            connectionInfo.IsPreDataSmartARun = false;
                        }

                        isPreDataInitSuccess = false;
                        form_PreDataMSTSCStarter?.Stop_PreDataMSTSC();
                        form_PreDataMSTSCStarter?.Dispose();
                        break;

                    case 3:
                        // VDI
                        if (connectionInfo?.IsVirtualChannelConnection ?? false)
                        {
                            connectionInfo.IsVirtualChannelConnection = false;
                        }

                        if (connectionInfo?.IsPreDataSmartARun ?? false)
                        {
                            connectionInfo.IsPreDataSmartARun = false;
                        }

                        if (connectionInfo?.IsPlatformManagerRun ?? false)
                        {
                            connectionInfo.IsPlatformManagerRun = false;
                        }

                        isCloudAppInitSuccess = false;
                        isPreDataInitSuccess = false;
                        isPlatformManagerInitSuccess = false;
                        vdiStarter?.Stop_SyviDorVdiMSTSC();
                        vdiStarter?.Dispose();
                        syvidorHelper.SessionTimerStop();
                        break;

                    default:
                        if (connectionInfo?.IsVirtualChannelConnection ?? false)
                        {
                            connectionInfo.IsVirtualChannelConnection = false;
                        }

                        if (connectionInfo?.IsPreDataSmartARun ?? false)
                        {
                            connectionInfo.IsPreDataSmartARun = false;
                        }

                        if (connectionInfo?.IsPlatformManagerRun ?? false)
                        {
                            connectionInfo.IsPlatformManagerRun = false;
                        }

                        isCloudAppInitSuccess = false;
                        isPreDataInitSuccess = false;
                        isPlatformManagerInitSuccess = false;
                        Disconnection("SyvidorHelper_Close", "QuamevelRemoteApp");
                        break;
                }
                // Every branch waits 500 ms before returning, holding the thread that raised the
                // event.
                System.Threading.Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                connectionInfo.IsVirtualChannelConnection = false;
            }
        }

        /// <summary>
        /// 디버깅 동안만 권장하는 코드
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugRun()
        {
            // Conditional("DEBUG") removes every call to this method from non-DEBUG builds; in a
            // DEBUG build it prompts to attach a debugger.
            System.Diagnostics.Debugger.Launch();
        }
    }
}
