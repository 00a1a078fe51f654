using System.Collections.Generic;

namespace Zaldetor
{
    /// <summary>
    /// 통신 종류, 작업 타입, 결과 코드 정의 (CL5000 ASCII 코덱용)
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// Link kinds; the numbers equal the Code of AsycSock (1) and RS232 (2), which GetKind
        /// returns.
        /// </summary>
        public enum Kind
        {
            Ethernet = 1,
            Serial = 2,
        }

        // 처리 결과
        public const int OK = 1;
        public const int NG = -1;

        // 작업 타입 (SendData.WorkType)
        public const int WORKTYPE_DOWNLOAD = 1000;
        public const int WORKTYPE_UPLOAD = 2000;
        public const int WORKTYPE_RELOAD = 2001;
        public const int WORKTYPE_UPLOADALL = 2002;
        public const int WORKTYPE_DOWNLOADCHECK = 5000;
        public const int WORKTYPE_RELOADCHECK = 5001;

        // 패킷 해석 결과 (Scales: 1 완료, 6 계속, 8 폐기)
        public const int RESULT_SUCCESS = 1;
        public const int RESULT_0_INVALID = 0;
        public const int RESULT_0_DATANO_INVALID = 0;

        // 작업 상태 (SendData.CommState)
        public const int WK_DOWNLOAD_OK = 1;
        public const int WK_DOWNLOAD_SCALERESET = 11;
        public const int WK_DOWNLOAD_MAX_MENU_OVER = -91;
        public const int WK_DOWNLOAD_MAX_DATA_OVER = -92;
        public const int WK_DOWNLOAD_DATAEMPTY = -98;
        public const int WK_UPLOAD_OK = 1;
        public const int WK_UPLOAD_DATAEMPTY = -98;
    }

    /// <summary>
    /// Link kinds under the names the codecs use; the same numbers as Define.Kind.
    /// </summary>
    public static class Connect
    {
        public const int KIND_ETHERNET = 1;
        public const int KIND_SERIAL = 2;

        public static class Kind
        {
            public const int ETHERNET = KIND_ETHERNET;
            public const int SERIAL = KIND_SERIAL;
        }
    }

    /// <summary>
    /// Device codes returned by IConnect.GetKind: AsycSock (1), RS232 (2) and FTP (3).
    /// </summary>
    public enum ZALDETOR_DEVICE
    {
        SCALE = 1,
        DFP = 2,
        FTP_SCALE = 3,
    }

    public enum ZALDETOR_CONNECT_STATE
    {
        Close = 0,
        Open = 1,
    }

    /// <summary>
    /// 상태 코드(RecvSate.StCode) 별 문자열
    /// </summary>
    public static class STATE
    {
        public static readonly Dictionary<int, string> StateText = new Dictionary<int, string>()
        {
            { 0, "NONE" },
            { 4, "CONNECTED" },
            { 5, "DISCONNECTED" },
            { 10, "CLIENT CONNECTED" },
            { -22, "RECEIVE TIMEOUT" },
            { -79, "NO RESPONSE (RETRY OVER)" },
            { -105, "RECEIVE BUFFER FULL" },
            { -1002, "CONNECTION FAILED" },
        };
    }
}
