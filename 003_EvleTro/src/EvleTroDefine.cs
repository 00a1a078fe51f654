namespace EvleTro
{
    /// <summary>
    /// Work types of an HTTP exchange (SendData.WorkType); the numbers are the transfer types the
    /// program sends with.
    /// </summary>
    public static class DATA_TYPE
    {
        public const int HTTP_DOWNLOAD_DATA = 1000;
        public const int HTTP_UPLOAD = 2000;
        public const int HTTP_UPLOAD_ONE = 2001;
        public const int HTTP_UPLOAD_ALL = 2002;
        public const int HTTP_DELETE = 5000;
        public const int HTTP_DELETE_BATCH = 5001;
    }

    public enum ERROR_CODE
    {
        ERROR = 0,
        OK = 1
    }
}

namespace EvleTro.EnumHTTP
{
    /// <summary>
    /// The delete work types (DATA_TYPE.HTTP_DELETE, HTTP_DELETE_BATCH) under the names the
    /// Lordedor handlers use.
    /// </summary>
    public enum HTTPWorkType
    {
        DELETE = 5000,
        DELETEALL = 5001
    }
}
