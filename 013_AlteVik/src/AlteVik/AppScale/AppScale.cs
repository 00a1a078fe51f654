/*
 * Declares the column positions of the scale list and the kinds of scale connection, where some
 * older names are kept as aliases with the same values.
 */
namespace AlteVik.AppScale
{
    //-- ScaleListColumn
    public enum ScaleListColumn
    {
        /// <summary>
        /// Values run from zero with no gaps, so a cast to int gives a column position, e.g.
        /// ScaleName gives 6.
        /// </summary>
        CheckBox = 0,
        Id4ExtNetwork = 1,
        TCPIPOrSerialPort = 2,
        TCPPortOrBaudRate = 3,
        ScaleModel = 4,
        ScaleType = 5,
        ScaleName = 6,
        ScaleState = 7,
        ScaleVersion = 8,
        ScaleNation = 9,
        ScaleLanguage = 10,
        ScaleVendor = 11,
        AutoScaleID = 12,
    }

    //-- ScaleNetworkType
    public enum ScaleNetworkType
    {
        SerialPort = 1,
        TCPIP = 2,
        FTP = 3,
        HTTP = 4,
        USB = 5,
        HTTP4Client = 6,
        // Names of the CommManager (009) versions, with the same values.
        Serial = SerialPort, RS232 = SerialPort, Tcp = TCPIP, ETHERNET = TCPIP,
    }
} // namespace AlteVik.AppScale
