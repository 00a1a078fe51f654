/*
 * Numeric codes of the Ethernet server: results, the unknown scale id, RecvFrom type and work
 * kind, and state-text keys.
 */
namespace Zaldetor.Ethernet.ServerDefine
{
    // 서버(EthernetServer) 결과 코드
    public static class ErrorCode
    {
        /// <summary>
        /// Fail is negative and Success positive, so a sign test tells them apart.
        /// </summary>
        public const int Fail = -1;
        public const int Success = 1;
    }

    // 접속한 저울 ID (모름)
    public static class ScaleKind
    {
        public const int UNKNOWN = -1;
    }

    // RecvFrom.Type
    public static class DataType
    {
        public const int SERVER = 5;
    }

    // RecvFrom.WorkType
    public static class WorkKind
    {
        public const int RECEIVE = 2;
        public const int CONNECTION = 3;
    }

    // RecvSate.StCode (STATE.StateText 의 키)
    public static class StateCode
    {
        public const int SERVER_STATE_CONNECTION_ERR = 5;
        public const int SERVER_STATE_NEW_CONNECTED = 0x0A;
    }
}
