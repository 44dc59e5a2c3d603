namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 가상채널 메시지 종류. CloudApp / PreData / PlatformManager 에이전트가 같은 메시지를 서로 다른 이름으로
    /// 부르므로 같은 메시지의 이름들은 같은 값을 가집니다. 전송은 (int)값, 수신은 이름 또는 숫자 문자열.
    /// </summary>
    public enum MSG_TYPE
    {
        SERVER_INIT = 1, VC_INIT_INFO = 1, VC_INIT = 1, INIT = 1, CM_M_FIN = 1,
        RDP_SEQUENCE_NO = 2, VC_INIT_INFO_SEQ = 2, SM_SETSEQNUM = 2,
        APPLICATION_COMPLETE = 3, PRE_DATA_CLIENT_RUN = 3, SM_END = 3,
        PROGRAM_UNAUTHORIZED = 4, UNAUTHORIZED = 4, SM_ERR_HASH = 4,
        PROGRAM_NOT_SETUP = 5, SETUP = 5, SM_ERR_REQAPPDOWN = 5,
        OPEN_URL = 6, PROGRAM_RUN_URL = 6, OEM_AUNTHENTICATION_URL = 6,
        PROSESS_START = 7, PROGRAM_RUN_PROCESS = 7, SERVER_FILE_EXCUTE = 7,
        CC_DOWNLOAD_START = 8, POST_Tsprint_Data_CLIENT = 8, SERVER_FILE_PRINT_CMD = 8,
        SYVIDOR_PRINT_FILECHANNEL = 9, POST_PDF_Data_CLIENT = 9, SERVER_REPORT_PRINT_INFO = 9,
        DRAGDROP_START = 10, POST_PDF_Data_Fail = 10, SERVER_REPROT_PRINT_NOT_USE_POPUP = 10,
        CC_PRINT_UNAUTHORIZED = 11, UnAuthorized_Print = 11, SERVER_ERR_REPORT_PRINT_INFO = 11,
        APPLICATION_RUN_ERROR = 12, CM_REQ_APP_DOWN_FAIL = 12,
        SESSION_EXPIRED = 13, EXPIRED_SESSION = 13,
        HANDLE_INFO = 14, DROP_HANDLE = 14, SM_DRAG_N_DROP = 14,
        DRD_UPDATE_CHECK = 15, DRDESIGNER_UPDATE = 15, SM_RES_UPDATEDRDESIGNER = 15,
        SEND_TO_CLIENT = 16, FILE_TRANSFER_PROTOCOL = 16, CM_BEGIN_UPDATEDRDESIGNER = 16,
        SESSIONLOGIN = 17, FIN = 17,
        DRAGDROP = 18, DROP_INFO = 18, DRAG_N_DROP = 18,
        RDP_DISCONNECTION = 19, DISCONNECTION_CLIENT = 19, PM_FIN = 19,
        VIRTUAL_COLLECTION = 20, PRINT_INFO = 20, CM_PRINTER = 20, MSG_TYPE_PRINTERLIST_SEND = 20,
        VIRTUAL_NPKI = 21, NPKI_INFO = 21, CM_RES_NPKILOCATION = 21,
        UPLOAD_COMPLETED = 22, VC_USBINFO = 22, CM_RES_USB = 22,
        USB_CONNECTION = 23, VC_USBINFO_REMOVE = 23, CM_USBREMOVE = 23,
        RUN_APP = 24, MSG_TYPE_APP_RUN = 24, CM_REQ_APP_DOWN = 24,
        RUN_ENCRYPT_APP = 25, MSG_TYPE_FILE_RUN = 25
    }

    /// <summary>
    /// RDP ActiveX 버전 (6.1, 7.0, 7.1, 8.0, 8.1, 10.0). 폼마다 다른 이름을 쓰므로 같은 버전은 같은 값.
    /// </summary>
    public enum RDP_PROTOCOL
    {
        RDP6 = 0, MP61 = 0,
        RDP7 = 1, MP70 = 1,
        RDP71 = 2, MP71 = 2, RDP_V71 = 2, TWO = 2,
        RDP8 = 3, MP80 = 3, RDP_V80 = 3, THREE = 3,
        RDP81 = 4, MP81 = 4, RDP_V81 = 4, FOUR = 4,
        RDP10 = 5, MP10 = 5, RDP_V10 = 5, FIVE = 5
    }

    public enum CLIENT_TYPE { DEF, SS, SYVIDOR }

    /// <summary>
    /// 파일채널 전송 종류. 폼마다 자기 이름으로 비교하므로 (ToString) 이름마다 값이 다릅니다.
    /// FileChannel 은 이름의 ServerToClient / ClientToServer 접두어로 방향을 정합니다.
    /// </summary>
    public enum FileChannelType
    {
        ServerToClient, SERVERTOCLIENT_PRINT_FILECHANNEL, ServerToClientPrint,
        ClientToServer, CLIENTTOSERVER_PRINT_FILECHANNEL_EX,
        VirtualPrint, CLIENTTOSERVER_PRINT_FILECHANNEL,
        VirtualDRF, DRF_PRINT_FILECHANNEL, DrfPrint,
        VirtualPDF, RDF_PRINT_FILECHANNEL, RdfPrint,
        TsclientPDF, WEP_PRINT_FILECHANNEL, claimReceiptPrint,
        PrintFileDelete
    }

    /// <summary>
    /// 게이트웨이 핸드셰이크의 connectType (이름 그대로 전송)
    /// </summary>
    public enum RDPGWType { PROXY, LOGOFF, RDPClient, SC }

    public enum CHANNEL_ERROR
    {
        SECURE_CHANNE_CONNECTION_FAIL = 1001,
        RDP_SERVER_LOSS = 1005,
        SC_CERT_DUPLICATION_ERROR = 1006,
        RDP_SERVER_STOP = 1007,
        SESSION_EXPIRED = 1009,
        CLOUDAPP_START_ERROR = 1013,
        RETURN_RUNAPPLICATION_TIMEOUT = 1014,
        DISPLAY_SETTINGS_CHANGED = 1016
    }

    public enum WindowsMessageTypes { WM_DEVICECHANGE = 0x0219 }

    /// <summary>
    /// Web 통신 Content-Type
    /// </summary>
    public enum Web_ContentType { APPLICATION_JSON, APPLICATION_JSON_UTF8, application }
}
