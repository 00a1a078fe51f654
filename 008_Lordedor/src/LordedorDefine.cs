using Structure = Zaldetor.Scale.Data.Structure;

namespace Lordedor
{
    /// <summary>
    /// Commands LibLordedor dispatches on. ScaleDevice.WorkData holds the GetCode() of the first
    /// record sent, so each command is the code of its record.
    /// </summary>
    public enum DwrCommand
    {
        DWR_FBTN = 3,
        DWR_LBL = 6,
        DWR_PLU = 11,
        DWR_DEPARTMENT = 12,
        DWR_GROUP = 13,
        DWR_TAX = 14,
        DWR_SALE_MSG = 15,
        DWR_ORIGIN = 17,
        DWR_BARCODE = 19,
        DWR_TARE = 20,
        DWR_SYMBOL = 21,
        DWR_DATA_KT_TRACEINGR = 22,
        DWR_DATA_KR_TRACEABILITY = 31,
        DWR_DATA_KT_TRACESLAUGHT = 34,
        DWR_DATA_KT_TRACEUSE = 35,
        DWR_STORE_INFO = 38,
        DWR_HD_SCROLL = 41,
        DWR_CLERK_INFO = 45,
        DWR_DATA_KT_TRACEGRADE = 46,
        DWR_CATEGORY_NAME = 47,
        DWR_DATA_KT_TRACEPART = 48,
        DWR_VERSION_INFO = 58,
        // The report records (Report_scale .. Report_delete, 61..69).
        DWR_HD_VERSION = 61,
        DWR_HD_USERNAME = 62,
        DWR_HD_DATETIME = 63,
        DWR_HD_LOGO = 64,
        DWR_HD_LOGO_V = 65,
        DWR_HD_LOGO_H = 66,
        DWR_HD_LOGO_G = 67,
        DWR_HD_LANEID = 68,
        DWR_HD_TEL = 69,
        DWR_ADJ_PRICE_8000 = 93,
        DWR_SPAR_SALE_SCREEN_SETTING = 96,
        DWR_IMG_DATA_8000 = 1001,
        DWR_FILE_SEND_8000 = Structure.MovieFile.Code,
        DWR_FBTN_8000 = Structure.KeyPadSize.Code,
        DWR_LBL_8000 = Structure.Upload_Label_info_8000.Code,
        DWR_ADJ_PRICE = Structure.PriceCorrection.Code,
        DWR_PARM_8000 = Structure.Parameter8000.Code,
        DWR_SCALE_DATE = Structure.DateInfo.Code,
        // No record carries this code: file sends to the 8000 come as Plu_image, MovieFile or
        // SlideShow records.
        DWR_FILE_SEND = -1
    }

    /// <summary>
    /// Report kinds, as WorkData holds them when a report is read (the Report_* record codes).
    /// </summary>
    public enum BusinessReport
    {
        REPORT_SCALE = 61,
        REPORT_CLERK = 62,
        REPORT_PLU = 63,
        REPORT_NOPLU = 64,
        REPORT_GROUP = 65,
        REPORT_DEPARTMENT = 66,
        REPORT_HOURLY = 67,
        REPORT_TAX = 68,
        REPORT_DELETE = 69
    }

    /// <summary>
    /// HTTP work types under the names of the sale message, report, price and image handlers:
    /// QUERY deletes the records sent, DELETE deletes them all.
    /// </summary>
    public enum HTTPWorkType
    {
        DOWNLOAD = 1000,
        UPLOAD = 2002,
        QUERY = 5000,
        DELETE = 5001
    }

    public enum HTTPResult
    {
        HTTP_EMPTY = -99
    }

    public static class EnumZaldetor
    {
        public enum ConnectType
        {
            cdDownload = 1000,
            cdUploadToConnect = 2002
        }

        public enum Result
        {
            eSuccess = 1
        }
    }

    /// <summary>
    /// HTTP work types under the names of the PLU, tax and version handlers.
    /// </summary>
    public enum WORK_TYPE
    {
        UpLoad = 1000,
        DOWNLOAD = 1000,
        INFO_ACQUISITION = 2000,
        StopUpLoad = 2002,
        UPLOAD = 2002,
        Delete = 5000,
        UPDATE = 5000,
        DeleteAll = 5001,
        BACKUP = 5001
    }

    public enum RESULT
    {
        SUCCESS = 1,
        NO_DATA = -99
    }

    public static class Result
    {
        public const int SUCCESS = 1;
    }

    public enum RESULT_INTERPRETE
    {
        LAST_DATA_CHECK_OF_UPLOAD = -99
    }

    public enum ResultOfInterprete
    {
        PARSE_ERROR_NO = 1,
        PARSE_ERROR_FAILURE = -1,
        PARSE_EMPTY = -99
    }

    public enum ZaldetorResultParse
    {
        DATA = 1,
        EMPTY = -99
    }

    public enum ANY_SCALE_CODE
    {
        PLU_ELEMENT = 11
    }

    public static class TABLE_DEFINE
    {
        public const int PLUTABLE = 11;
    }

    public enum SCALE_TYPE
    {
        SINGLE = 0,
        SELF = 1
    }
}
