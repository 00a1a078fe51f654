/*
 * Plain data holders with public fields. ScaleNetCardInfo keeps network-card settings as char
 * fields plus char arrays created at fixed lengths for each instance. ScaleInfo combines how a
 * scale is reached — TCP address and port, or serial port name, baud rate, parity, data and stop
 * bits — with its name, model, version, timeout and retry count.
 */
using System.Runtime.CompilerServices;

namespace AlteVik.AppScale
{
    public class ScaleNetCardInfo
    {
        /// <summary>
        /// A C# char is a 16-bit UTF-16 unit, so each char field and array element is 16 bits wide.
        /// </summary>
        public char cmd_flag;

        public ushort sport;

        public ushort aport;

        public ushort cport;

        public ushort dport;

        public char exptime;

        public char baud;

        public char cfg_flag;

        /// <summary>
        /// Code that fills these arrays should keep the lengths set here: 2 for ver, 6 for mac, and
        /// 4 each for sip, gw, smask and aip.
        /// </summary>
        public char[] ver = new char[2];

        public char[] mac = new char[6];

        public char[] sip = new char[4];

        public char[] gw = new char[4];

        public char[] smask = new char[4];

        public char[] aip = new char[4];
    }

    public class ScaleInfo
    {
        public ScaleNetworkType ScaleCommType;

        public int nCategory;

        public string strScaleKey;

        public string strIPAddress;

        public int nTcpPort;

        public string strSerialPort;

        public int nBaudrate;

        public int nParity;

        public int nDataBit;

        public int nStopBit;

        public string strName;

        public string strVersion;

        public string strModel;

        public int nType;

        public string strCountry;

        public int nTimeout;

        public int nRetryNum;

        public int nListIndex;

        public int id;

        public string strLanguage;

        public string strVendor;

        public int nAutoScaleId;
    }
}
