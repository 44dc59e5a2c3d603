/*
 * Holds one process-wide connection record for a remote-app server session. The parameterised
 * Instance splits the URL into domain, port and context root and builds the record once; later
 * calls return that same record until Close clears it. The constructor fills the session fields,
 * reads the local IP and MAC address, and sets the client type from the domain. It also pushes the
 * SSL flag and a cleared session-expiry flag into WebServicesUtil static state, and points
 * QuamevelLog at a per-user folder. The log-sending methods and the registry writer read these
 * stored values back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;

using Microsoft.Win32;
using Zalvinor.Quamevel.Log;
using System.Diagnostics;

namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// ConnectionInfo Class
    /// </summary>
    public class ConnectionInfo
    {
        #region Connection Type Constants
        /// <summary>
        /// CloudApp Connection String
        /// </summary>
        public const string CLOUDAPP = "CloudApp";
        /// <summary>
        /// VDI Connection String
        /// </summary>
        public const string VDI = "VDI";
        /// <summary>
        /// PreData Connection String
        /// </summary>
        public const string PRE_DATA = "PreData";

        /// <summary>
        /// Platform Manager Connection String
        /// </summary>
        public const string PLATFORM_MANAGER = "PlatformManager";
        #endregion

        /// <summary>
        /// The single shared record; it stays null until Instance(...) builds it and becomes null
        /// again after Close.
        /// </summary>
        private static ConnectionInfo connectionInfo = null;
        /// <summary>
        /// Lock object used only by the parameterised Instance while the record is being created.
        /// </summary>
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Port and context root are split out of the URL by Instance and are read back only when
        /// writing server info to the registry.
        /// </summary>
        private readonly string serverPort   = string.Empty;
        private readonly string contextRoot  = string.Empty;
        private readonly string adID         = string.Empty;
        private readonly string adPassword   = string.Empty;

        /// <summary>
        /// 서버 정보를 설정한다.
        /// </summary>
        /// <param name="randomKey">Random Key Source</param>
        /// <param name="sequenceNum">Sequence Number Source</param>
        /// <param name="tokenID">Token ID Source</param>
        /// <param name="serverURL"></param>
        /// <param name="serverDomain"></param>
        /// <param name="serverPort"></param>
        /// <param name="contextRoot"></param>
        /// <param name="userID"></param>
        /// <param name="companyNo">회사코드</param>
        /// <param name="employeeNo">사번</param>
        /// <param name="hashKey">해쉬키</param>
        /// <param name="ieHistoryDel">IE 기록 삭제 여부 가/부</param>
        /// <param name="ieClose">IE 닫기 여부 가/부</param>
        private ConnectionInfo(string randomKey, string sequenceNum, string tokenID,
            string serverURL, string serverDomain, string serverPort, string contextRoot, string userID, string companyNo, string employeeNo, string hashKey, string ieHistoryDel, string ieClose)
        {
            // Building a new record clears the shared session-expiry flag so that a new session
            // does not start as expired.
            WebServicesUtil.isSessionExpire = false;
            string local = string.Empty;
            string mac = string.Empty;

            // The local IP and MAC come back through the ref arguments; they stay empty if the
            // utility leaves them unchanged.
            ResourcesUtil.GetLocalIPMac(ref local, ref mac);

            LocalIP = local;
            LocalMac = mac;

            ServerDomain = serverDomain;
            this.serverPort = serverPort;
            this.contextRoot = contextRoot;
            ServerURL = serverURL;
            UserID = userID;

            RandomKey = randomKey;
            SequenceNum = sequenceNum;
            TokenID = tokenID;

            CompanyNo = companyNo;
            EmployeeNo = employeeNo;
            HashKey = hashKey;

            IeHistoryDel = ieHistoryDel;
            IeClose = ieClose;

            // This must run after ServerDomain is assigned, because SetClientType switches on it.
            SetClientType();

            IsSSL = serverURL.ToLower().Contains("https://");
            // The flag is also copied to WebServicesUtil, so web service calls follow the scheme
            // of the most recently built record.
            WebServicesUtil.isSSL = IsSSL;

            // The install path is fixed under the system drive that ResourcesUtil reports,
            // regardless of the server.
            SetupPath = string.Format("{0}:\\zalvinor\\Quamevel\\QuamevelRemoteApp", ResourcesUtil.GetSystemDriveLabel());

            quamevelLog = QuamevelLog.Instance();

            string localPath = string.Format("{0}\\Zalvinor\\Quamevel\\SS\\RemoteApp\\", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            // Executables whose path contains "QuamevelV" log to their own folder under Personal
            // instead of the SS folder.
            if (Application.ExecutablePath.Contains("QuamevelV"))
            {
                localPath = string.Format("{0}\\Zalvinor\\QuamevelV\\RemoteApp\\", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }

            // Logging is bound to this user's folder before old files are purged from the same
            // folder.
            quamevelLog.SetLogPath(localPath, userID);
            QuamevelLog.Delete(localPath, 5);
        }

        #region Client Type Property
        public CLIENT_TYPE ClientType { get; private set; }
        /// <summary>
        /// Only the first matching case applies, and the domain is lowercased before matching. For
        /// example, "Secondary.Example" becomes "secondary.example" and gives SYVIDOR with
        /// IsDCPE_V2 false. Any unmatched domain gives DEF with IsDCPE_V2 true.
        /// </summary>
        private void SetClientType()
        {
            switch (ServerDomain.ToLower())
            {
                case "primary.example":
                    this.ClientType = CLIENT_TYPE.SS;
                    this.IsDCPE_V2 = false;
                    break;
                // The comparison value is the QUAMEVEL_SERVER_IP environment variable when it is
                // set, otherwise the literal. It is not lowercased, so an environment value with
                // capitals never matches.
                case var serverIp when serverIp == (Environment.GetEnvironmentVariable("QUAMEVEL_SERVER_IP") ?? "203.0.113.10"):
                    this.ClientType = CLIENT_TYPE.SS;
                    this.IsDCPE_V2 = true;
                    break;
                case "secondary.example":
                    this.ClientType = CLIENT_TYPE.SYVIDOR;
                    this.IsDCPE_V2 = false;
                    break;
                default:
                    this.ClientType = CLIENT_TYPE.DEF;
                    this.IsDCPE_V2 = true;
                    break;
            }
        }
        #endregion

        #region Public Properties

        #region Quamevel Information
        public string ServerDomain { get; } = string.Empty;
        public string ServerURL { get; } = string.Empty;
        public string RandomKey { get; } = string.Empty;
        /// <summary>
        /// Unlike RandomKey and TokenID, the sequence number can be replaced after construction.
        /// </summary>
        public string SequenceNum { get; set; } = string.Empty;
        public string PreDataYear { get; set; } = string.Empty;
        public string DefaultGisu { get; set; } = string.Empty;
        public string PreDataGisu { get; set; } = string.Empty;
        public string PreDataCcode { get; set; } = string.Empty;
        public string PreDataCname { get; set; } = string.Empty;
        public string TokenID { get; } = string.Empty;
        public string SetupPath { get; } = string.Empty;
        public string UserID { get; } = string.Empty;
        public string AppID_PlatformManager { get; set; } = string.Empty;

        public int MSTSCPort { get; set; } = 0;
        public int VDIPort { get; set; } = 0;
        public int PreDataPort { get; set; } = 0;
        public int PlatformManagerPort { get; set; } = 0;



        /// <summary>
        /// Set only by SetClientType, so it follows the same case order as ClientType.
        /// </summary>
        public bool IsDCPE_V2 { get; private set; }
        #endregion

        #region Transfer Information
        public ADinfo ADInfo { get; set; } = new ADinfo();

        #region VM Information
        public Vminfo AppVmInfo { get; set; } = new Vminfo();
        public Securityinfo AppVMSecurityInfo { get; set; } = new Securityinfo();
        /// <summary>
        /// The App, VDI, PreData and PlatformManager VM, security and gateway members all start as
        /// empty objects rather than null, so callers can read them before any transfer fills them.
        /// </summary>
        public List<Gatewayinfo> AppVMGatewayInfo { get; set; } = new List<Gatewayinfo>();

        public Vminfo VDIVmInfo { get; set; } = new Vminfo();
        
        public Vminfo PreDataVmInfo { get; set; } = new Vminfo();
        
        public Vminfo PlatformManagerVmInfo { get; set; } = new Vminfo();

        public Securityinfo PreDataVmSecurityInfo { get; set; } = new Securityinfo();
        public Securityinfo PlatformManagerVmSecurityInfo { get; set; } = new Securityinfo();

        public Securityinfo VDIVMSecurityInfo { get; set; } = new Securityinfo();

        public List<Gatewayinfo> VDIVMGatewayInfo { get; set; } = new List<Gatewayinfo>();
        public List<Gatewayinfo> PreDataVMGatewayInfo { get; set; } = new List<Gatewayinfo>();
        public List<Gatewayinfo> PlatformManagerVMGatewayInfo { get; set; } = new List<Gatewayinfo>();
        #endregion

        public VDIList VDIList { get; set; } = new VDIList();

        /// <summary>
        /// Starts as null, unlike most members here; callers must assign it or check it before use.
        /// </summary>
        public ImageList SmallImageList { get; set; } = null;

        /// <summary>
        /// Also starts as null, while AppIDByExtension starts as an empty dictionary.
        /// </summary>
        public Dictionary<int, KeyValuePair<string, string>> AppNameMapByAppID { get; set; } = null;

        public Dictionary<int, string> AppIDByExtension { get; set; } = new Dictionary<int, string>();

        public bool IsVirtualChannelConnection { get; set; } = false;

        public bool IsPlatformManagerVirtualChannelConnection { get; set; } = false;
        public bool IsPreDataVirtualChannelConnection { get; set; } = false;

        public bool IsConnecting { get; set; } = false;
        #endregion

        public string CompanyNo { get; } = string.Empty;
        public string EmployeeNo { get; } = string.Empty;
        public string HashKey { get; } = string.Empty;

        public string LocalIP { get; set; } = string.Empty;
        public string LocalMac { get; set; } = string.Empty;
        public string ExternalDisk { get; set; } = string.Empty;

        public bool IsVCReceive { get; set; } = false;  //MSTSC <-> TalkWeb별도프로그램 확장 가상채널로 실행정보 받아오지 않았을 경우: false
        public Dictionary<string, string> VCDictionary { get; set; } = new Dictionary<string, string>();

        public string IeHistoryDel { get; set; } = string.Empty;
        public string IeClose { get; set; } = string.Empty;
        public int DisconnectionCount { get; set; } = 0;

        /// <summary>
        /// Set once in the constructor to the shared QuamevelLog instance.
        /// </summary>
        public QuamevelLog quamevelLog { get; } = null;
        #region PreData AppCheckerRun 여부
        /// <summary>
        /// PreData User Application Execute 여부
        /// </summary>
        public bool IsPreDataSmartARun { get; set; } = false;
        #endregion

        #region PlatformManager AppCheckerRun 여부
        public bool IsPlatformManagerRun { get; set; } = false;
        #endregion

        #region File Download
        public FileDownloadInfo FileDownloadinfo { get; set; } = new FileDownloadInfo();
        #endregion
        #endregion

        #region Run App Information

        /// <summary>
        /// Run requests are kept in arrival order; callers enqueue and dequeue them.
        /// </summary>
        public Queue<RunAppInfo> RunAppQueue { get; set; } = new Queue<RunAppInfo>();
        #endregion

        /// <summary>
        /// Writes the connection settings under a HKLM key named after the server domain, so each
        /// domain gets its own subkey. Writing HKLM normally needs elevated rights. IsSSL is passed
        /// as a bool but stored with the String value kind.
        /// </summary>
        private void SetRegistryServerInfo()
        {
            string registryPath = string.Format(@"SOFTWARE\melralia\syvidor\{0}", ServerDomain);

            RegistryUtil.RegistryWrite(RegistryBasicKey.LOCAL_MACHINE, registryPath, "WebPotal", ServerURL, RegistryValueKind.String);
            RegistryUtil.RegistryWrite(RegistryBasicKey.LOCAL_MACHINE, registryPath, "ServerIP", ServerDomain, RegistryValueKind.String);
            RegistryUtil.RegistryWrite(RegistryBasicKey.LOCAL_MACHINE, registryPath, "ServerPort", serverPort, RegistryValueKind.String);
            RegistryUtil.RegistryWrite(RegistryBasicKey.LOCAL_MACHINE, registryPath, "ContextRoot", contextRoot, RegistryValueKind.String);
            RegistryUtil.RegistryWrite(RegistryBasicKey.LOCAL_MACHINE, registryPath, "InstallPath", SetupPath, RegistryValueKind.String);
            RegistryUtil.RegistryWrite(RegistryBasicKey.LOCAL_MACHINE, registryPath, "IsSSL", IsSSL, RegistryValueKind.String);
        }

        /// <summary>
        /// Sends a message with the fixed code "0000"; the two-argument overload lets the caller
        /// choose the code. Both overloads pass this record's URL, user, token and hash key.
        /// </summary>
        public void LogSystemSend (string msg)
        {
            WebServicesUtil.RequestLogSystem(ServerURL, UserID, TokenID, "0000", msg, HashKey);
        }
        public void LogSystemSend(string error_code, string msg)
        {
            WebServicesUtil.RequestLogSystem(ServerURL, UserID, TokenID, error_code, msg, HashKey);
        }
        private bool GetSubSession(string randomKey, string sequenceNumber, string tokenID, string url)
        {
            return false;
        }

        /// <summary>
        /// ConnectionInfo Class 의 Instance 를 구한다.
        /// </summary>
        /// <param name="randomKey"></param>
        /// <param name="sequenceNum"></param>
        /// <param name="tokenID"></param>
        /// <param name="URL"></param>
        /// <param name="userID"></param>
        /// <param name="companyNo">회사코드</param>
        /// <param name="employeeNo">사번</param>
        /// <param name="hashKey">해쉬키</param>
        /// <param name="ieHistoryDel">IE 기록 삭제 여부 가/부</param>
        /// <param name="ieClose">IE 닫기 여부 가/부</param>
        /// <returns></returns>
        public static ConnectionInfo Instance(string randomKey, string sequenceNum, string tokenID, string URL, string userID, string companyNo, string employeeNo, string hashKey, string ieHistoryDel = "false", string ieClose = "false")
        {
            // Any exception during parsing or construction is only traced, and the method then
            // returns whatever the field holds, which is null if the first build failed.
            try
            {
                // Once a record exists, all arguments are ignored and the existing record is
                // returned; Close must be called before the next build can take different values.
                if (connectionInfo == null)
                {
                    lock (syncRoot)
                    {
                        if (!URL.Contains("://"))
                        {
                            URL = string.Format("http://{0}", URL);
                        }
                        var remainString = URL.Substring(URL.IndexOf("://") + 3);
                        // A URL with no path ("host" or "host:8443") gets an empty context root.
                        if (!remainString.Contains("/"))
                        {
                            remainString += "/";
                        }

                        var serverPort = string.Empty;
                        var contextRoot = string.Empty;

                        // With "host:8443/app/x" the port is "8443", the context root is "app/x"
                        // (everything after the first '/'), and the domain is "host". For
                        // "host:8443" the added '/' gives port "8443" and an empty context root.
                        if (remainString.Contains(":"))
                        {
                            serverPort = remainString.Substring(remainString.IndexOf(":") + 1);
                            // The port ends at the '/' that starts the path.
                            serverPort = serverPort.Substring(0, serverPort.IndexOf("/"));

                            // The context root is taken after the first '/', so a nested path
                            // keeps its inner slashes.
                            contextRoot = remainString.Substring(remainString.IndexOf("/") + 1);

                            // Only the host part before the ':' is kept as the domain.
                            remainString = remainString.Substring(0, remainString.IndexOf(":"));
                        }
                        else
                        {
                            // Without a port, "host/app" gives context root "app" and domain
                            // "host".
                            contextRoot = remainString.Substring(remainString.IndexOf("/") + 1);

                            // For "host/" from a bare "host", the domain is "host" and the context
                            // root is empty.
                            remainString = remainString.Substring(0, remainString.IndexOf("/"));
                        }

                        // The record is built with the normalised URL and the parsed parts; the
                        // raw input is not kept.
                        connectionInfo = new ConnectionInfo(randomKey, sequenceNum, tokenID, URL, remainString, serverPort, contextRoot, userID, companyNo, employeeNo, hashKey, ieHistoryDel, ieClose);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("Method : Instance / StackTrace : {0} / Message : {1}", ex.StackTrace, ex.Message));
            }


            return connectionInfo;
        }

        /// <summary>
        /// ConnectionInfo Class 의 Instance 를 구한다.
        /// </summary>
        /// <returns></returns>
        public static ConnectionInfo Instance()
        {
            // Does not create a record; it returns null before the first successful build and
            // after Close.
            return connectionInfo;
        }

        /// <summary>
        /// Connection 을 Close 한다.
        /// </summary>
        public static void Close()
        {
            // Only drops the shared reference; the log instance and the WebServicesUtil flags set
            // by the constructor are left unchanged.
            connectionInfo = null;
        }

        public bool IsSSL { get; }
    }
}
