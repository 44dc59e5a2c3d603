/*
 * Defines plain data models, each a set of public auto-properties with no behavior, along with
 * ConfigUtil, which reads and edits appSettings entries in a .NET configuration file. The models
 * hold no shared state and need no call order. They nest only through properties: Hashmap holds an
 * Errors, and Resultlist holds lists of Securityinfo and Vminfo. Every ConfigUtil method opens the
 * configuration again through OpenConfiguration, choosing the file from its configFile argument.
 * The writing methods save and then refresh the appSettings section, so later reads through
 * ConfigurationManager see the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// Container only: the data models sit in this namespace, so callers name them as Classes.Hashmap,
    /// Classes.SessionInfo and so on. Property names carry the exact key spelling and casing of the
    /// exchanged data, so with a name-based serializer, renaming a property changes which field it
    /// binds to.
    /// </summary>
    namespace Classes
    {


        /// <summary>
        /// Pairs a Hashmap payload with two image URL strings; each reference property stays null
        /// unless it is set.
        /// </summary>
        public class CSBJsonObject
        {
            public Hashmap hashMap { get; set; }
            public string ImageUrl { get; set; }
            public string MobileImageUrl { get; set; }
        }

        /// <summary>
        /// Describes a local application by path, name and installer URL, with a bool successFlag
        /// and a free-text result.
        /// </summary>
        public class LocalAppJsonObject
        {
            public bool successFlag { get; set; }
            public string AppPath { get; set; }
            public string AppName { get; set; }
            public string AppInstallerUrl { get; set; }
            public string result { get; set; }
        }

        /// <summary>
        /// Wraps a single Errors object, for payloads whose only content is the error part.
        /// </summary>
        public class ErrorData
        {
            public Errors errors { get; set; }
        }

        /// <summary>
        /// General response shape with status text and a code in errorMessage, serverMsg and
        /// resultCode, a loosely typed resultList, and several value fields.
        /// </summary>
        public class Hashmap
        {
            public string errorMessage { get; set; }
            public string serverMsg { get; set; }
            public string resultCode { get; set; }
            /// <summary>
            /// Elements are typed object, so their runtime type is whatever the serializer produces
            /// for untyped values, and callers must inspect or convert each element before reading
            /// its fields.
            /// </summary>
            public List<object> resultList { get; set; }
            public string useYn { get; set; }
            public string codeName { get; set; }
            public string hiddenYn { get; set; }
            /// <summary>
            /// UP_DT is a long while IN_DT is a string, so UP_DT binds only to a numeric value and
            /// stays 0 when absent.
            /// </summary>
            public long UP_DT { get; set; }
            /// <summary>
            /// value1 is a string but value2 to value5 are object, so only value1 can be read
            /// without a type check or conversion.
            /// </summary>
            public object value5 { get; set; }
            public string IN_DT { get; set; }
            public string comment { get; set; }
            public object value3 { get; set; }
            public object value4 { get; set; }
            public string value1 { get; set; }
            public object value2 { get; set; }
            /// <summary>
            /// Uses the same Errors type as ErrorData.errors, so one error payload maps onto either
            /// shape.
            /// </summary>
            public Errors errors { get; set; }

        }

        public class Errors
        {
            public string message { get; set; }
            public string code { get; set; }
        }

        /// <summary>
        /// Describes one application: display text, many image and icon paths, numeric identifiers
        /// and limits, security settings, VM endpoints and a token.
        /// </summary>
        public class Resultlist
        {   
            public string errorMsg { get; set; }
            public string AppExplain { get; set; }
            public string MobileIconSmall { get; set; }
            public string AppImageWinIcon2 { get; set; }
            public string AppImageWinIcon1 { get; set; }
            public string AppImageAll { get; set; }
            public string AppImageWinIcon4 { get; set; }
            public string AppImageWinIcon3 { get; set; }
            /// <summary>
            /// The numeric members here (id, LisenceCount, AppID, AppRunType, LimitCount, AppOrder)
            /// are float, which holds whole numbers exactly only up to 16,777,216; 16,777,217 reads
            /// back as 16,777,216, and callers that need an int must cast.
            /// </summary>
            public float id { get; set; }
            public string MobileFileIcon { get; set; }
            public string MobileIconAll { get; set; }
            public string AppPath { get; set; }
            public string AppImageSubSmall { get; set; }
            public string AppImageSubHalf { get; set; }
            public string AppExtention { get; set; }
            public string AppImageHalf { get; set; }
            public string AppName { get; set; }
            public float LisenceCount { get; set; }
            public string AppImageDefault { get; set; }
            public string AppImageSmall { get; set; }
            public float AppID { get; set; }
            public string ProgramID { get; set; }
            public float AppRunType { get; set; }
            public float LimitCount { get; set; }
            public string CreateTime { get; set; }
            public float AppOrder { get; set; }
            public string AppImageSubAll { get; set; }
            public string HiddenYn { get; set; }
            public string AppFileName { get; set; }
            /// <summary>
            /// Both lists stay null when absent, so callers check for null before iterating.
            /// </summary>
            public List<Securityinfo> securityInfo { get; set; }
            public List<Vminfo> vmInfo { get; set; }
            /// <summary>
            /// Typed object rather than Gatewayinfo, so its contents must be converted before their
            /// fields can be read.
            /// </summary>
            public object gatewayInfo { get; set; }
            public string Seq { get; set; }
            public string TokenID { get; set; }
            /// <summary>
            /// result is a bool here but a string in LocalAppJsonObject, so the same incoming value
            /// cannot bind to both.
            /// </summary>
            public bool result { get; set; }
        }

        /// <summary>
        /// Settings for clipboard, storage, printing and VM certificate use, each kept as a string
        /// rather than a bool, so callers compare them as text.
        /// </summary>
        public class Securityinfo
        {
            public string ClipSetUp { get; set; }
            public string StorageSetUp { get; set; }
            public string PrintSetUp { get; set; }
            public string UseVMCert { get; set; }
        }
        /// <summary>
        /// Holds an int port range from startPort to endPort and four path strings.
        /// </summary>
        public class PreDataSmartAInfo
        {
            public int startPort { get; set; }
            public int endPort { get; set; }
            public string preDataSmartAPath { get; set; }
            public string userConfigPath { get; set; }
            public string sdbPath { get; set; }
            public string sdbPortPath { get; set; }
        }

        /// <summary>
        /// PORT and UseGateway are float; TCP ports end at 65,535, well under float's exact-integer
        /// limit, so casting PORT to int loses nothing.
        /// </summary>
        public class Vminfo
        {
            public float PORT { get; set; }
            public float UseGateway { get; set; }
            public string InnerIP { get; set; }
            public string IP { get; set; }
        }

        /// <summary>
        /// port is a string here, unlike the numeric Vminfo.PORT, so it must be parsed before being
        /// used as a number.
        /// </summary>
        public class Gatewayinfo
        {
            public string port { get; set; }
            public string GatewayName { get; set; }
            public string ip { get; set; }
        }

        /// <summary>
        /// Wraps a list of Vdilist entries and a success flag; the list is null when absent,
        /// whatever successFlag holds.
        /// </summary>
        public class VDIList
        {
            public List<Vdilist> vdiList { get; set; }
            public bool successFlag { get; set; }
        }
        public class Vdilist
        {
            public string UserConnectID { get; set; }
            public string VirtualMachineConnectID { get; set; }
            public string VmName { get; set; }
            /// <summary>
            /// VmName and VMName are separate properties that differ only in case; which one
            /// receives a value depends on the key spelling in the data and on whether the
            /// serializer matches names case-sensitively.
            /// </summary>
            public string VMName { get; set; }
            public string locationID { get; set; }
            public string VdiAlias { get; set; }
            public string VmState { get; set; }
        }

        /// <summary>
        /// Four id and password string pairs, one for each suffix: none, _VDI, _PreData and
        /// _PlatformManager.
        /// </summary>
        public class ADinfo
        {
            public string id { get; set; }
            public string password { get; set; }
            public string id_VDI { get; set; }
            public string password_VDI { get; set; }
            public string id_PreData { get; set; }
            public string password_PreData { get; set; }
            public string id_PlatformManager { get; set; }
            public string password_PlatformManager { get; set; }
        }

        /// <summary>
        /// One file entry with type, name, length, path, and flags for removal and existence;
        /// FileLength is an int, so a length above 2,147,483,647 bytes does not fit.
        /// </summary>
        public class FileChannelInfo
        {
            public string Type { get; set; }
            public string File { get; set; }
            public int FileLength { get; set; }
            public string Path { get; set; }
            public bool Remove { get; set; }
            public bool Exists { get; set; }
        }

        /// <summary>
        /// Two int fields: a message type and a body size.
        /// </summary>
        public  class HEADER
        {
            public int msgType { get; set; }
            public int bodySize { get; set; }
        }

        /// <summary>
        /// Pairs an MSG_TYPE value with the VirtualChannelData it applies to.
        /// </summary>
        public class RunAppInfo
        {   
            public MSG_TYPE msg_Type { get; set; }
            public VirtualChannelData virtualChannelData { get; set; }
        }


        /// <summary>
        /// Nearly every field is a string, including flag-like ones such as printerUse, driveUse
        /// and usb, so their values are compared as text; ime is the only int, and it stays 0 when
        /// absent.
        /// </summary>
        public class VirtualChannelData
        {
            public string vcGuid { get; set; }
            public string sender { get; set; }
            public string type { get; set; }
            public string osType { get; set; }
            public string dropPath { get; set; }
            public string Handle { get; set; }
            public string Caption { get; set; }
            public string desktopPath { get; set; }
            public string documentPath { get; set; }
            public string rdpProtocol { get; set; }
            public string IP { get; set; }
            public string Mac { get; set; }
            public string rKey { get; set; }
            public string sNum { get; set; }
            public string tID { get; set; }
            public string userID { get; set; }
            public string adID { get; set; }
            public string adPW { get; set; }
            public string printerUse { get; set; }
            public string driveUse { get; set; }
            public string globalType { get; set; }
            public string usb { get; set; }
            public string printInfo { get; set; }
            /// <summary>
            /// fileChannelInfoList carries several entries and fileChannelInfo a single one; either
            /// may be null.
            /// </summary>
            public List<FileChannelInfo> fileChannelInfoList { get; set; }
            public string fileChannelType { get; set; }
            public string npki { get; set; }
            public string msgType { get; set; }
            public string msgURL { get; set; }
            public string msgPath { get; set; }
            public string msgParameter { get; set; }
            public string msgResult { get; set; }
            /// <summary>
            /// The only list of strings in this type; it stays null unless set, which is distinct
            /// from an empty list.
            /// </summary>
            public List<string> msgDRdesigner { get; set; }
            public string msgPrintFile { get; set; }
            public string appID { get; set; }
            public string appName { get; set; }
            public string programID { get; set; }
            public string fileName { get; set; }
            public FileChannelInfo fileChannelInfo { get; set; }
            public int ime { get; set; }
            public string companyNo { get; set; }
            public string employeeNo { get; set; }
            public string PreDataYear { get; set; }
            public string DefaultGisu { get; set; }
            public string PreDataGisu { get; set; }
            public string PreDataCcode { get; set; }
            public string PreDataCname { get; set; }
            public string hashKey { get; set; }

        }
        /// <summary>
        /// All sixteen fields are strings, including VMPORT, so the port must be parsed before use
        /// as a number.
        /// </summary>
        public class HandShakeData
        {
            public string adUserName { get; set; }
            public string tokenID { get; set; }
            public string randomKey { get; set; }
            public string seqNum { get; set; }
            public string url { get; set; }
            public string osType { get; set; }
            public string deviceID { get; set; }
            public string IP { get; set; }
            public string connectType { get; set; }
            public string VMIP { get; set; }
            public string VMPORT { get; set; }
            public string UserID { get; set; }
            public string Mac { get; set; }
            public string adPW { get; set; }
            public string message { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// Storage request with portal and company identifiers, a token, a file path and a hash
        /// string.
        /// </summary>
        public class StorageData
        {
            public string portalID { get; set; }
            public string companyNO { get; set; }
            public string TokenID { get; set; }
            public string fileRealPath { get; set; }
            public string hashData { get; set; }
        }

        /// <summary>
        /// Storage response whose resultList is plain strings; CloudStorageJsonobject has the same
        /// status fields but carries token maps instead.
        /// </summary>
        public class StorageJsonobject
        {   
            public string serverMsg { get; set; }
            public string resultCode { get; set; }
            public List<string> resultList { get; set; }
        }
        public class CloudStorageJsonobject
        {
            public string serverMsg { get; set; }
            public string resultCode { get; set; }
            /// <summary>
            /// Each list element maps string keys to a StorageTokenID, so one element can carry
            /// several named token pairs; an element with two keys yields two nasTokenId and
            /// objectTokenId pairs.
            /// </summary>
            public List<Dictionary<string, StorageTokenID>> resultList { get; set; }
        }
        public class StorageTokenID
        {
            public string nasTokenId { get; set; }
            public string objectTokenId { get; set; }
        }
        

        /// <summary>
        /// Has the same shape as JsonObject, a Method name with its Params, but the two are
        /// distinct types, so an instance of one cannot be passed where the other is expected.
        /// </summary>
        public class ClientAgentObject
        {
            public string Method { get; set; }
            public Params Params { get; set; }
        }

        public class JsonObject
        {
            public string Method { get; set; }
            public Params Params { get; set; }
        }

        public class Otherdrivelist
        {
            public string driveName { get; set; }
            public string driveVolumeLabel { get; set; }
        }
        /// <summary>
        /// Every member is a string, including number- and flag-like ones such as HostPort,
        /// TimerSec, IEClose and isMultiFile, so callers parse or compare them as text, and any
        /// member not set stays null.
        /// </summary>
        public class Params
        {
            public string Agent { get; set; }
            public string AppID { get; set; }
            public string authentiCode { get; set; }
            public string certFilePassword { get; set; }
            public string ContextRoot { get; set; }
            public string driveName { get; set; }
            public string encFileList { get; set; }
            public string filePath { get; set; }
            public string folderPath { get; set; }
            public string fromDriveName { get; set; }
            public string HostIP { get; set; }
            public string HostName { get; set; }
            public string HostPort { get; set; }
            public string IEClose { get; set; }
            public string IEHistoryDel { get; set; }
            public string ImgPath { get; set; }
            public string isCertExists { get; set; }
            public string Location { get; set; }
            public string mobilePubKey { get; set; }
            public string Name { get; set; }
            public string newCertFilePassword { get; set; }
            public string Param { get; set; }
            public string password { get; set; }
            public string Path { get; set; }
            public string PortalIP { get; set; }
            public string PortalPort { get; set; }
            public string PortalURL { get; set; }
            public string RandomKey { get; set; }
            public string selectDisk { get; set; }
            public string SeqNum { get; set; }
            public string siteDomain_userID { get; set; }
            public string storagePubKey { get; set; }
            public string TimerSec { get; set; }
            public string toDriveName { get; set; }
            public string TokenID { get; set; }
            public string Type { get; set; }
            public string Url { get; set; }
            public string UserID { get; set; }
            public string VmIP { get; set; }
            public string VMName { get; set; }
            public string webIDPassword { get; set; }
            public string webPortalURL { get; set; }
            public string WebDomain { get; set; }
            public string CompanyNo { get; set; }
            public string EmployeeNo { get; set; }
            public string isCompanyChange { get; set; }
            public string hashKey { get; set; }
            public string zipURL { get; set; }
            public string isMultiFile { get; set; }
            public string Year { get; set; }
            public string Gisu { get; set; }
            public string PreGisu { get; set; }
            public string Ccode { get; set; }
            public string Cname { get; set; }
        }

        public class Resultmsg
        {
            public string IP { get; set; }
            public string Mac { get; set; }
        }

        /// <summary>
        /// Certificate details, key strings, a drive list and a resultCode; resultMsg is object, so
        /// its runtime type depends on the serializer and must be checked before use.
        /// </summary>
        public class ResultObject
        {   
            public string certName { get; set; }
            public string createDate { get; set; }
            public string encPrivateKey { get; set; }
            public string encRandomKey { get; set; }
            public string endDate { get; set; }
            public string filePath { get; set; }
            /// <summary>
            /// An array rather than a List, so its length is fixed once bound.
            /// </summary>
            public Otherdrivelist[] otherDriveList { get; set; }
            public string publicKey { get; set; }
            public string resultCode { get; set; }
            public object resultMsg { get; set; }
            public string systemDrive { get; set; }
        }

        /// <summary>
        /// Session fields: identifiers and keys as strings, SecAuthYn and UserQrCon as bools, and
        /// logincount and LoginLimit as ints that default to 0.
        /// </summary>
        public class SessionInfo
        {
            public string UserID { get; set; }
            public string RandomKey { get; set; }
            public string EncryptedSequenceNumber { get; set; }
            public string TokenID { get; set; }
            public bool SecAuthYn { get; set; }
            public int logincount { get; set; }
            public string errorMessage { get; set; }
            public string errorCode { get; set; }
            public string webPotal { get; set; }
            public string port { get; set; }
            public string contextRoot { get; set; }
            public string ServerURL{ get; set; }
            public string UserConnectedID{ get; set; }
            public string SecAuthUID { get; set; }
            public string JoinType { get; set; }
            public bool UserQrCon { get; set; }
            public int LoginLimit { get; set; }
            public string bizConnId { get; set; }

        }

        /// <summary>
        /// handle is a pointer-sized IntPtr, while RemoteHandleInfo keeps its handle as a string,
        /// so moving a value between them needs a conversion.
        /// </summary>
        public class DragDropInfo
        {   
            public IntPtr handle { get; set; }
            public List<string> filePathList { get; set; }
        }

        public class RemoteHandleInfo
        {   
            public string handle { get; set; }
            public string caption { get; set; }
        }


        /// <summary>
        /// AppID and appID, and employee_no (string) and EmployeeNo (int), are separate properties;
        /// which one is filled depends on the key spelling and the serializer's case handling, and
        /// EmployeeNo defaults to 0.
        /// </summary>
        public class CSBParam
        {
            public string TokenID { get; set; }
            public string company_no { get; set; }
            public string VDIIP { get; set; }
            public string AppID { get; set; }
            public string appID { get; set; }
            public string state { get; set; }
            public string userID { get; set; }
            public string vmName { get; set; }
            public string employee_no { get; set; }
            public int EmployeeNo { get; set; }
            public string portal_id { get; set; }
        }

        /// <summary>
        /// timestamp is an int, so a value above 2,147,483,647, such as the 13-digit
        /// 1,000,000,000,000, does not fit.
        /// </summary>
        public class ApiGateWayObject
        {
            public int timestamp { get; set; }
            public int resultCode { get; set; }
            public string resultMsg { get; set; }
            public Resultdata resultData { get; set; }
        }

        public class Resultdata
        {
            public bool isSession { get; set; }
            public int portal_member_no { get; set; }
            public string use_second_certification { get; set; }
            public string randomkey { get; set; }
            public string user_email { get; set; }
            public string user_name { get; set; }
            public string session_key { get; set; }
            /// <summary>
            /// Each entry stores company_no and employee_no as ints, unlike the string company_no
            /// and employee_no in CSBParam.
            /// </summary>
            public Company_List[] company_list { get; set; }
            public string portal_id { get; set; }
            public string auth_a_token { get; set; }
            public int user_no { get; set; }
        }

        public class Company_List
        {
            public string ceo_name_kr { get; set; }
            public int company_type { get; set; }
            public string auth_level { get; set; }
            public string organization_full_name { get; set; }
            public string company_reg_no { get; set; }
            /// <summary>
            /// Typed object, so it may hold text or another shape and must be checked before use.
            /// </summary>
            public object position_name { get; set; }
            public int employee_no { get; set; }
            public int company_no { get; set; }
            public string company_code { get; set; }
            public int organization_no { get; set; }
            public string company_name_kr { get; set; }
        }

        /// <summary>
        /// All three members are strings; isMultiFile is compared as text, not read as a bool.
        /// </summary>
        public class FileDownloadInfo
        {
            public string zipUrl { get; set; }
            public string param { get; set; }
            public string isMultiFile { get; set; }
        }

        /// <summary>
        /// Four strings for a log record: an id, a token, an error code and a message.
        /// </summary>
        public class LogSystemInfo
        {
            public string quamevel_id { get; set; }
            public string oauth_token { get; set; }
            public string error_code { get; set; }
            public string message { get; set; }
        }
    }

    /// <summary>
    /// Static helpers over the appSettings section; the Configuration object is never cached, so
    /// each call reads the file again.
    /// </summary>
    public class ConfigUtil
    {
        /// <summary>
        /// A null, empty or whitespace path selects the running executable's own config file; any
        /// other value is used as the file path through an ExeConfigurationFileMap.
        /// ConfigurationUserLevel.None picks the application-level file rather than a per-user one.
        /// </summary>
        private static System.Configuration.Configuration OpenConfiguration(string configFile)
        {   
            System.Configuration.Configuration config = null;

            if (string.IsNullOrWhiteSpace(configFile) == true)
            {
                config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            }
            else
            {
                System.Configuration.ExeConfigurationFileMap map = new System.Configuration.ExeConfigurationFileMap();
                map.ExeConfigFilename = configFile;

                config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None);
            }

            return config;

        }

        //설정파일 셋팅
        public static void SetAppConfig(string key, string val, string configFile)
        {
            // Updates the value when the key exists and adds it otherwise, so two calls with the
            // same key leave one entry holding the last value. Save with Modified writes the
            // changed settings, and RefreshSection then drops the cached section so later
            // ConfigurationManager.AppSettings reads see the new value without a restart.
            try
            {
                System.Configuration.Configuration config = OpenConfiguration(configFile);

                // AllKeys is a string array, so Contains here is LINQ's exact, case-sensitive
                // comparison.
                if (config.AppSettings.Settings.AllKeys.Contains(key) == true)
                {
                    config.AppSettings.Settings[key].Value = val;
                }
                else
                {
                    config.AppSettings.Settings.Add(key, val);
                }

                config.Save(System.Configuration.ConfigurationSaveMode.Modified);

                System.Configuration.ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //설정파일에서 해당 키의 값을 반환
        public static string GetAppConfig(string key, string configFile)
        {
            // A missing key returns string.Empty, the same as a key whose value is empty, so
            // callers cannot tell the two apart.
            System.Configuration.Configuration config = OpenConfiguration(configFile);

            string val = string.Empty;
            if (config.AppSettings.Settings.AllKeys.Contains(key) == true)
            {
                val = config.AppSettings.Settings[key].Value;
            }

            return val;
        }

        //설정파일에서 해당 키값을 삭제
        public static void RemoveAppConfig(string key, string configFile)
        {
            // When the key is absent nothing is saved or refreshed, so removing a missing key does
            // nothing.
            System.Configuration.Configuration config = OpenConfiguration(configFile);

            if (config.AppSettings.Settings.AllKeys.Contains(key) == true)
            {
                config.AppSettings.Settings.Remove(key);
                config.Save(System.Configuration.ConfigurationSaveMode.Modified);

                System.Configuration.ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
            }
        }
    }
}
