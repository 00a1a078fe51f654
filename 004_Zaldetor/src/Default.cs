/*
 * Shared constants for connection kinds, timeouts, buffer sizes, file names, receive header
 * lengths per model and CL-5000J limits. Two lookups build file paths under the current working
 * directory and return an empty string when the file is absent.
 */
using System;
using System.IO;
using Zaldetor.Scale;

namespace Zaldetor
{
    /// <summary>
    /// Connection kinds as short codes; the trailing comments pair each code with a port, and
    /// SERVER jumps from 4 to 8.
    /// </summary>
    public class NetKind
    {
        //Network Command
        public const short ETHERNET = 1;					//port 1
        public const short RS232 = 2;						//port 2
        public const short FTP = 3;						//port 3
        public const short CLIENT = 4;						//port 4
        public const short SERVER = 8;						//port 8
    }

    public class Default
    {
        //Default Value
        public const int NOTHING = 0;
        public const short USER_LEVEL = 2;					// USER LEVEL (2)
        /// <summary>
        /// These values and the buffer sizes below are declared short, so any new value must stay
        /// at or below 32767.
        /// </summary>
        public const short TIMEOUT = 3000;					// 3000ms
        public const short RETRYCOUNT = 3;
        public const short UDP_TIMEOUT = 1000;				// UDP MESSAGE RECV WAIT TIME
        public const short UDP_RETRYCOUNT = 1;				// UDP RETRY COUNT FOR MESSAGE

        public const short RECV_BUFFER_SIZE = 10240;
        public const short SEND_BUFFER_SIZE = 4096;
        public const short LABEL_IMAGE_SIZE = 8192;
        public const short SOCKET_READ_BUFFER_SIZE = 1024;
        public const short ENCODING_BUFFER = 512;
        public const short DECODING_BUFFER = 512;


        public const string CONFIG_FILE_NAME = "ZaldetorConfig.ini";			//Used Global;
        public const string PLU_CAPTION_FILE_NAME = "plu.cap";			//Used DataHandler;

        public const int SERIAL_KEY_PORT = -1;

        /// <summary>
        /// Header lengths per model; several models share 10, so a length alone does not identify a
        /// model.
        /// </summary>
        public const int RECEIVE_HEADER_CL5000_15 = 15;                     //CL-5000 6.14 Proc;
        public const int RECEIVE_HEADER_CL5000_16 = 16;                     //CL-5000 6.14 Proc;
        public const int RECEIVE_HEADER_CL5000_17 = 17;                     //CL-5000 6.14 Proc;
        public const int RECEIVE_HEADER_CL5000_18 = 18;                     //CL-5000 6.14 Proc;
        public const int RECEIVE_HEADER_CL5000_19 = 19;                     //CL-5000 6.14 Proc;
        public const int RECEIVE_HEADER_CL5000_21 = 21;                     //CL-5000 6.14 Proc;
        public const int RECEIVE_HEADER_CL5000J = 10;                       //CL-5000J Proc;
        public const int RECEIVE_HEADER_CT100 = 10;                         //Label Printer Proc;
        public const int RECEIVE_HEADER_LP17 = 10;                          //LP-17 Proc;
        public const int RECEIVE_HEADER_LP17_SHORT = 3;                     //LP-17 Proc;


        #region CL-5000J Definition
        /// <summary>
        /// The logistics limits differ from the plain ones only in the third ingredient slot, 600
        /// against 450, and add a fourth.
        /// </summary>
        public const int CL5000J_DIRECTING_MAX_WITH_PLU = 450;
        public const int CL5000J_DIRECTING_MAX_FULL = 2100;
        public const int CL5000J_DIRECTING_MAX_ONLY_ING_1 = 600;
        public const int CL5000J_DIRECTING_MAX_ONLY_ING_2 = 600;
        public const int CL5000J_DIRECTING_MAX_ONLY_ING_3 = 450;

        public const int CL5000J_KEY_COUNT = 72;

        public const int CL5000J_LOGISTICS_PLU_LEGNTH = 344;

        public const int CL5000J_LOGISTICS_DIRECTING_MAX_FULL = 2100;
        public const int CL5000J_LOGISTICS_DIRECTING_MAX_ONLY_ING_1 = 600;
        public const int CL5000J_LOGISTICS_DIRECTING_MAX_ONLY_ING_2 = 600;
        public const int CL5000J_LOGISTICS_DIRECTING_MAX_ONLY_ING_3 = 600;
        public const int CL5000J_LOGISTICS_DIRECTING_MAX_ONLY_ING_4 = 600;
        #endregion

        public const int DF_CL5000JR_CHECKSUM = 2;

        public const byte DF_CODE_CR = 13;

        public static string GetConfigPathName()
        {
            // Environment.CurrentDirectory follows the process working directory rather than the
            // program's folder; for a working directory of C:\App the result is
            // C:\App\ZaldetorConfig.ini.
            string strPathName = string.Format("{0}\\{1}", Environment.CurrentDirectory, Default.CONFIG_FILE_NAME);
            // Callers get "" rather than null for a missing file and must test for empty.
            if (false == File.Exists(strPathName))
                strPathName = ""; //Nothing

            return strPathName;
        }

        public static string GetPLUIniPathName()
        {
            // Same rule as the config path, with a Caption subfolder, for example
            // C:\App\Caption\plu.cap.
            string strPathName = string.Format("{0}\\Caption\\{1}", Environment.CurrentDirectory, Default.PLU_CAPTION_FILE_NAME);
            if (false == File.Exists(strPathName))
                strPathName = ""; //Nothing

            return strPathName;
        }
    }
}
