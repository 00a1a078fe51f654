/*
 * Declares the constant and enum families that the CL5000J, report, tax and barcode generators
 * switch on, grouped by generator in the Cl5kJr, Zaldetor, PMLib and Zaldetor.Scale namespaces. No
 * method is declared and nothing is shared at run time; the families agree only through their
 * equal numbers, so a value from one family compares equal, once cast to int, to the same value in
 * another. Many enums give one value several names. For those values, Enum.ToString and the
 * debugger show only one of the names, so a trace or log may name a sibling member rather than the
 * one the code assigned.
 */
using System;

// Constant families the CL5000J generators name, each file under its own names. They all carry
// the one value set Plu.cs writes as literals:
//   connection kind  1 Ethernet, 2 Serial;
//   work type        1000 download, 2000 upload, 2001 upload one, 2002 upload all,
//                    5000 delete one, 5001 delete all;
//   parse result     1 done, 6 continue, 0/8 incomplete, -1003 bad parameter;
//   comm state       1 ok, -97 no data, -99 empty, -95 busy/last, -89 refused, -101 more to
//                    upload, -254 BCC error, -84 bad length, -N the scale's NAK code.
// NAK codes the scale sends at [14]: 0x99 (153), 0x95 (149), 0xFE (254, BCC error).

namespace Cl5kJr
{
    #region Barcode
    /// <summary>
    /// Same values as Zaldetor.ConnectKind and E_KIND, so 1 and 2 mean Ethernet and serial in every
    /// family.
    /// </summary>
    enum Kinds { CA_CONNECT_KIND_IP = 1, CA_CONNECT_KIND_SERIAL = 2 }

    /// <summary>
    /// Work types of the barcode generator; it has no delete-all member, so 5001 has no name here.
    /// </summary>
    static class Sequecns
    {
        public const int CA_SEQ_BAR_DOWNLOAD = 1000;
        public const int CA_SEQ_BAR_GET_ONE_INFO = 2000;
        public const int CA_SEQ_BAR_UPLOAD_ONE = 2001;
        public const int CA_SEQ_BAR_UPLOAD_ALL = 2002;
        public const int CA_SEQ_BAR_DELETE_ONE = 5000;
    }

    /// <summary>
    /// Frame characters of the barcode packets. BGN_CMP and END_CMP are the same ':', so a parser
    /// can tell them apart only by where it meets them.
    /// </summary>
    static class CODE
    {
        public const char STX_W = 'W';
        public const char STX_R = 'R';
        public const char STX_B = 'B';      // barcode command
        public const char START_PAC = 'N';  // lead of a NAK reply
        public const char BGN_DTE = ',';
        public const char BGN_CMP = ':';
        public const char END_CMP = ':';
        /// <summary>
        /// A byte rather than a char, the carriage return that ends a data block is compared
        /// against raw received bytes without a cast.
        /// </summary>
        public const byte END_DTE = 0x0D;
    }

    static class Constant
    {
        public const int CA_CONNECT_DEFAULT_MTU_SIZE = 4096;
        /// <summary>
        /// Worked from the layout: 'W'(1) + 'B'(1) + u32(4) + ','(1) + u16(2) + ':'(1) = 10, the
        /// same as CL6K_CMD_DEF.HEADER.
        /// </summary>
        public const int CA_CONNECT_DEFAULT_PACKET_SIZE_STA = 10;      // 'W','B',u32,',',u16,':'
        /// <summary>
        /// Built from CA_CONNECT_BARCODE_SIZE_FORMAT: 4 + 1 + 31 = 36, so changing the format size
        /// means changing this too.
        /// </summary>
        public const int CA_CONNECT_DEFAULT_PACKET_SIZE_4DNLOAD = 36;  // no(4) + type(1) + format(31)
        public const int CA_CONNECT_BARCODE_SIZE_FORMAT = 31;
    }
    #endregion

    #region Clerk
    enum EConnectionType { eSocketClient = 1, eSerialPort = 2 }

    /// <summary>
    /// eFailed (0) and eReceiving (8) both mean the reply is not yet complete.
    /// </summary>
    enum EResult { eSucceed = 1, eFailed = 0, eReceiving = 8, eUnknownWorkType = -1003 }

    /// <summary>
    /// It mixes negative comm states with the scale's positive NAK bytes, and the two ranges never
    /// overlap.
    /// </summary>
    enum EResult4ScaleInterface
    {
        OK = 1,
        ResponseProblem = -97,
        sendProhibition = -99,
        UnknownResult = -95,
        nSendNG = -89,
        UnknownWorkErr = -84,
        RecvCheckSumProbleam = -254,
        // codes of the scale's NAK
        CanNotChangeByteMode = 0x99,
        /// <summary>
        /// 0x95 is 149, not 95, so it never equals UnknownResult even when negated (-149 versus
        /// -95).
        /// </summary>
        PacketBufferOverFlow = 0x95,
        /// <summary>
        /// 0xFE is 254; negated, it equals RecvCheckSumProbleam (-254).
        /// </summary>
        EtcErr = 0xFE,
    }

    /// <summary>
    /// Lead characters of the scale's replies; ResSimpleRead is the same 'N' as CODE.START_PAC.
    /// </summary>
    static class ECommand
    {
        public const char ResMain = 'G';
        public const char ResWrite = 'W';
        public const char ResSimpleRead = 'N';
        public const char ResClerk = 'c';
    }

    /// <summary>
    /// Here 2000 means set and 2001 means get, while the barcode family uses 2000 and 2001 for
    /// reads, so a work type means something only within its own generator.
    /// </summary>
    static class EWorkType
    {
        public const int eSetIndicator = 2000;
        public const int eGetIndicator = 2001;
        public const int eGetIndicatorAll = 2002;
    }

    enum ECommState { eReadEnd = 1, eRead = -99, eReadIng = -101 }
    #endregion

    #region Group
    /// <summary>
    /// Several members share a value (1 four times, -95 twice). A switch over this enum cannot hold
    /// case labels for both E_LIST_END and E_COMM_COMM_ERR_PARAM_WRONG, because the compiler
    /// rejects duplicate case values.
    /// </summary>
    enum CL6K_E_RESULT
    {
        E_RET_TRUE = 1,
        E_RET_FALSE = 0,
        E_COMM_COMPLETE = 1,
        E_COMM_DOWNINFO_SUCCESS = 1,
        E_COMM_UPINFO_SUCCESS = 1,
        E_LIST_NOT_EXIST = -99,
        E_LIST_END = -95,
        E_RECV_NODATA = -97,
        E_COMM_COMM_ERR_MODE = -89,
        E_COMM_COMM_ERR_PARAM_WRONG = -95,
        E_OTHERINTERFACE = -84,
        E_CHECKSUM_INVALID = -254,
    }

    /// <summary>
    /// Byte offsets into a reply. IDX_Info (14) is where the NAK code sits, matching ER_SCALEMODE
    /// and ER_SCALEPARAMETER.
    /// </summary>
    enum CL6K_CMD_INDEX { IDX_OpCode = 0, IDX_Process = 1, IDX_Length = 7, IDX_UniNo = 10, IDX_ReqLen = 12, IDX_Info = 14 }

    /// <summary>
    /// Byte values of ',', ':' and CR, the same characters as CODE's BGN_DTE, BGN_CMP and END_DTE.
    /// </summary>
    enum CL6K_CMD_DELIMETER { COMMA = 44, COLON = 58, CR = 13 }

    enum CL6K_T_LISTTYPE { T_GROUP_DOWNLOAD = 1000, T_GROUP_UPLOAD = 2002, T_GROUP_DELETEONE = 5000 }

    enum CL6K_CMD_DEF { HEADER = 10, INFO_EMPTY = 3, ER_SCALEMODE = 0x99, ER_SCALEPARAMETER = 0x95 }

    static class CL6K_T_LIST_LENGTH
    {
        /// <summary>
        /// Worked: the group number (4) plus T_GROUP_NAME (32) gives 36.
        /// </summary>
        public const int T_GROUP = 36;                  // no(4) + name(32)
        public const int T_GROUP_NAME = 32;
        public const int T_GROUP_UPLOAD_REQUEST = 4;
        public const int T_GROUP_DELETE_REQUEST = 4;
    }

    enum CL6K_E_CASCODE { NAK = 5 }

    enum CL6K_E_ERROR { CL6K_INVALID_LIST = -1003 }
    #endregion

    #region LabelCaption
    static class KConnectKind
    {
        public enum CONNECT_KIND { ETHERNET = 1, SERIAL = 2 }
    }

    /// <summary>
    /// FAIL and PARSING_FAIL are both 0, so a result cannot tell them apart.
    /// </summary>
    enum RESULT_STATE { SUCCESS = 1, FAIL = 0, PARSING_FAIL = 0, PROCEEDING_GET_PACTET = 8, PARAMETER_ERR = -1003, PACKET_ERR = -84 }

    static class KScale
    {
        /// <summary>
        /// COMPLE_MULTI (-101) means more records follow; COMPLE (1) means the upload has ended.
        /// </summary>
        public enum COMM_STATE { COMPLE = 1, COMPLE_MULTI = -101, RS_ERR_BIN = -99, RS_NONE = -97, RS_ERR_SUM = -254 }
    }

    enum WORKTYPE { DOWNLOAD_LABEL = 1000, UPLOAD_ALLLABEL = 2002, DELETE_ONELABEL = 5000 }
    #endregion

    #region Nutrition
    enum CONNECTION { ETHERNET = 1, SERIAL = 2 }

    /// <summary>
    /// 2000 and 2001 here name weight reads, not uploads as in other families.
    /// </summary>
    enum WORK_TYPE { DOWNLOAD = 1000, IMMEDIATE_WEIGHT = 2000, STABLE_WEIGHT = 2001, UPLOAD_ALL = 2002, DELETE_ONE = 5000 }

    enum LAST_EVENT { SEND_SUCESS = 1, RECV_ERROR_RETRY = -97, RECV_ERROR_NAK = -84, CHECKSUM_ERROR = -254 }

    enum RESULT { NOTIFY_PACKET = 1 }

    /// <summary>
    /// CATEGORY_CODE_ERROR (5) is the same value as CL6K_E_CASCODE.NAK and CMD_ID.NACK.
    /// </summary>
    enum PACKET_CATEGORY { CATEGORY_CODE_ERROR = 5, CATEGORY_UPLOAD_NO_MORE_MESSAGE = 0x99, CATEGORY_UPLOAD_MEMORY_EMPTY = 0x95 }

    enum SEND_EVENT { NOTIFY = 1, ERROR = 0 }

    enum ERROR { NUTR_ERROR_NO_ZERO = -1003 }
    #endregion

    #region Origin, VersionInfo
    /// <summary>
    /// UPLOAD and CW_UP_VERSION share 2000. Here 2001 is named UPLOAD_ALL and 2002 is named
    /// MULTI_UPLOAD.
    /// </summary>
    static class WorkType
    {
        public const int DOWNLOAD = 1000;
        public const int UPLOAD = 2000;
        public const int CW_UP_VERSION = 2000;
        public const int UPLOAD_ALL = 2001;
        public const int MULTI_UPLOAD = 2002;
        public const int DELETE = 5000;
    }

    static class Result
    {
        public const int SUCCESS = 1;
    }
    #endregion

    #region SaleMsg
    static class ScaleConnectKind
    {
        public const int ETHERNET = 1;
        public const int SERIAL = 2;
    }

    static class CommType
    {
        /// <summary>
        /// DOWNLOAD_ONE takes 5000, the value the other families name delete-one.
        /// </summary>
        public enum Request { DOWNLOAD = 1000, UPLOAD = 2000, UPLOAD_ONE = 2001, UPLOAD_ALL = 2002, DOWNLOAD_ONE = 5000 }
    }

    // the scale's reply code at [14]
    enum fMessageData : byte { NAK = 0x95, WG_04_ERR_INVALID_DATA = 0x99, WG_08_ERR_DATA_CHK = 0xFE, UNKNOWN = 0xFF }
    #endregion

    #region PrtRender
    /// <summary>
    /// An enum variable that is never assigned holds 0. For these enums, that is NONE, HLINE,
    /// BARCODE, NORMAL, BELOW or NO_USE, but for HRIPRINT, HRI_CHECKSUM and HRI_STARTSTOP it is a
    /// value with no name.
    /// </summary>
    enum FIELD_STRING_TYPE { NONE = 0, TEXT = 1 }
    enum FIELD_BOXLINE_TYPE { HLINE = 0, VLINE = 1, RECT = 2, RECTFILL = 3 }
    enum FIELD_BARCODE_TYPE { BARCODE = 0 }
    enum CHECKSUM_TYPE { NORMAL = 0 }
    enum HRIPRINT { PRINT = 1 }
    enum HRI_CHECKSUM { PRINT = 1 }
    enum HRI_POSITION { BELOW = 0 }
    enum HRI_STARTSTOP { PRINT = 1 }
    enum OCR { NO_USE = 0 }
    #endregion
}

namespace Zaldetor
{
    /// <summary>Connection kind under the spellings Origin, Report and ScrollMsg use.</summary>
    public static class ConnectKind
    {
        /// <summary>
        /// Six names for the two values, so each caller keeps its own spelling.
        /// </summary>
        public const int Ethernet = 1;
        public const int ETHERNET = 1;
        public const int KIND_ETHERNET = 1;
        public const int Serial = 2;
        public const int SERIAL = 2;
        public const int KIND_SERIAL = 2;
    }

    public enum E_KIND { ETH_CLIENT = 1, SERIAL_PORT = 2 }

    /// <summary>Report upload states (Report.cs).</summary>
    public static class UploadState
    {
        public const int COMM_STATE_RECV_SUCCESS = 1;
        /// <summary>
        /// Equal to COMM_STATE_RECV_SUCCESS, so a state of 1 reads as either.
        /// </summary>
        public const int ETHERNET_STATE_WAIT_FOR_4U_SEND = 1;
        public const int ETHERNET_STATE_WAIT_FOR_RECV_NONE = -99;
        public const int ETHERNET_STATE_WAIT_FOR_RECV_ERROR_CODE = -95;
        public const int ETHERNET_STATE_NAK = -84;
        public const int ETHERNET_STATE_ERROR_BCC = -254;
    }

    /// <summary>Report kinds = the Data.Kind REPORT_* codes.</summary>
    public static class UploadType
    {
        /// <summary>
        /// 61..69 match PMLib.Message and Lordedor.BusinessReport member for member.
        /// </summary>
        public const int UploadScale = 61;
        public const int UploadClerk = 62;
        public const int UploadPLU = 63;
        public const int UploadNonPLU = 64;
        public const int UploadGroup = 65;
        public const int UploadDepart = 66;
        public const int UploadHourly = 67;
        public const int UploadTax = 68;
        public const int UploadDelete = 69;
    }

    /// <summary>
    /// Comm states of SaleMsg (Success/Error) and ScrollMsg (the plain members).
    /// </summary>
    public static class CommState
    {
        public enum Success { SUCCESS = 1 }

        /// <summary>
        /// DIFFERENT_CRC and PROTOCOL are both -254, and REACH_LOWER_BOUND shares -99 with the
        /// outer NO_RECV_DATA.
        /// </summary>
        public enum Error
        {
            MEMORY = 0,
            PACKET_CONTINUING = 8,
            NAK = -97,
            REACH_LOWER_BOUND = -99,
            NOT_FOUND = -95,
            MULTI_FLAG_CHANGED = -101,
            INVALID_MSG = -89,
            DIFFERENT_CRC = -254,
            PROTOCOL = -254,
            INVALID_PARAMETER = -1003,
        }

        public const int RECV_COMP = 1;
        public const int NO_RECV_DATA = -99;
        public const int SERIAL_DISABLE = -95;
        public const int NOT_PERMIT = -89;
        public const int TIME_OUT = -97;
        public const int HD_ERROR_DETECT = -254;
    }

    /// <summary>
    /// ALL_PREVIEW_DELETE (5001) is the delete-all work type.
    /// </summary>
    public enum CL5000_WorkType { DOWNLOAD = 1000, UPLOAD = 2002, DELETE = 5000, ALL_PREVIEW_DELETE = 5001 }

    public enum CL5000_CommState { NO_MORE_DATA = 1, NEXT_SEND = -101 }

    /// <summary>
    /// HD00 is 0xFE (254), the positive NAK code for a BCC error.
    /// </summary>
    public enum ErrCode { EUP00 = -84, FORM00 = -1003, HD00 = 0xFE }

    public enum AckCode { MESSAGE_USER_NOT_PERMIT = 0x99, CLOSE_SERIAL_PORT = 0x95 }

    /// <summary>
    /// Each member's value is its character's code, so a received byte casts straight to STX.
    /// </summary>
    public enum STX : byte { G = (byte)'G', N = (byte)'N', W = (byte)'W' }

    public static class CMD_ID
    {
        public const int NACK = 5;
    }

    /// <summary>Frame bytes and field sizes of the tax generator (Tax.cs).</summary>
    public static class DkPacket
    {
        public const char commandW = 'W';
        public const char commandR = 'R';
        public const char commandG = 'G';
        public const char commandO = 'O';
        public const char commandt = 't';
        public const char divide = ',';
        public const char start_of_data = ':';
        public const byte cr = 0x0D;
        /// <summary>
        /// Field sizes in bytes of a u8, u16 and u32 in a tax frame.
        /// </summary>
        public const int size_byte = 1;
        public const int size_uint16 = 2;
        public const int size_uint32 = 4;
    }
}

namespace PMLib
{
    /// <summary>Report kinds as Report.cs switches on them (= Zaldetor.UploadType).</summary>
    public static class Message
    {
        public const int UploadScale = 61;
        public const int UploadClerk = 62;
        public const int UploadPLU = 63;
        public const int UploadNonPLU = 64;
        public const int UploadGroup = 65;
        public const int UploadDepart = 66;
        public const int UploadHourly = 67;
        public const int UploadTax = 68;
        public const int UploadDelete = 69;
    }
}

namespace Zaldetor.Scale
{
    /// <summary>Scale model numbers (the model codes Scales.Open takes).</summary>
    public static class ScaleModel
    {
        /// <summary>
        /// Model numbers that follow the model names, such as CL5210J as 5210.
        /// </summary>
        public const int CL3500 = 3500;
        public const int CL5000J = 5000;
        public const int CL5010J_IT = 5010;
        public const int CL5200J_IC = 5200;
        public const int CL5210J = 5210;
        public const int CL5500 = 5500;
        public const int CL7200 = 7200;
    }

    /// <summary>Results of the barcode generator (Barcode.cs).</summary>
    public static class Event
    {
        /// <summary>
        /// CONTINUE (8) means more packets are expected; END (1) means the reply is complete.
        /// </summary>
        public enum STATUS { END = 1, CONTINUE = 8, NONE_USING = 0, INVALID_BAR_CODE_NUMBER = -1003 }

        public enum ERROR { LOST_CONNECTION = -97, NOT_ENOUGH_SIZE = -84, PRETARE_ON_PROCESS = -89, CUTTER_ERROR = -95, BAD_CHECK_SUM = -254 }
    }
}
