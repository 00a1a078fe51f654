/*
 * Manages a set of scale connections and drives multi-step data jobs over them. The Open overloads
 * register a Client (Ethernet), Port (serial), FTPClient or EvleTroClient (HTTP) in m_mapClients
 * under "<ip>_<port>" or "<port name>_-1", then open it. The public SendData resets the device's
 * step counter and hands the job to SendDataToScale, which records the job on the device and
 * encodes one item or frame with the codec for its protocol (LibCl5k, LibCl5kJr or LibLordedor).
 * Replies come back on the devices' callbacks. OnRecvFromSocket decodes them and either sends the
 * item's next frame through SendRemainData, or lets HandleSucess or HandleSuccessFTP advance the
 * job using counters kept on the device (CountOnMultiSend, SendCountInOneStep, arrTransData); the
 * next request goes out before the application delegate is told. HTTP replies go through
 * OnRecvFromHTTP, and connection state goes through OnStateFromSocket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zaldetor.FTPManager;
using Zaldetor.Interpreter;
using Zaldetor.Ethernet;
using Zaldetor.Serial;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using System.Windows.Forms;

namespace Zaldetor.ZaldetorIOLib
{
    public class Scales
    {
        #region constants
        /// <summary>
        /// Error codes are negative. The Open family returns 1 or the device's own Open result on
        /// success, Close returns 1, and DeleteScale returns 0.
        /// </summary>
        private const int PARAM_INVALID = -1003;
        private const int NOT_SUPPORT_IP = -1007;
        /// <summary>
        /// ETHERNET_ALREADY_OPEN and ETHERNET_CANNOT_DELETE share the value -1001, so a caller
        /// testing return values cannot tell them apart by number alone.
        /// </summary>
        private const int ETHERNET_ALREADY_OPEN = -1001;
        private const int ETHERNET_CANNOT_DELETE = -1001;
        private const int ETHERNET_NOT_FOUND = -1004;
        private const int ETHERNET_CANNOT_CLOSE = -1006;
        private const int SEND_TARGET_NOT_FOUND = -104;
        /// <summary>
        /// Used as the port half of serial keys: a link named COM3 is stored as "COM3_-1". It
        /// cannot collide with an Ethernet key, because Ethernet registration refuses ports below
        /// 1.
        /// </summary>
        private const int ZALDETOR_SERIAL_PORT = -1;

        /// <summary>
        /// Work types are compared with SendData.WorkType and with the WorkType the device keeps
        /// for the running job. They decide how HandleSucess and HandleSuccessFTP continue or end a
        /// job.
        /// </summary>
        private const int WORK_DOWN_ADD = 1000;
        private const int HEADER_KEY500 = 2000;
        private const int HEADER_KEY500_PROGRAM = 2001;
        private const int HEADER_KEY500_SET = 2002;
        private const int WORK_DOWNLOAD_IMAGE = 5000;
        private const int WORK_DOWNLOAD_IMAGE_PROGRAM = 5001;

        /// <summary>
        /// These are the values of nResultOfParse and of the count GenerateSendData returns. 1
        /// means finished and 6 means more frames follow for this item; 7 is handled like 6 in
        /// OnRecvFromSocket, and 8 drops the reply. A result of 0 in OnRecvFromSocket means the
        /// reply is still incomplete.
        /// </summary>
        private const int RESULT_SUCCESS = 1;
        private const int RESULT_CONTINUE = 6;
        private const int RESULT_SOCK_CONTINUE = 7;
        private const int RESULT_DISCARD = 8;

        /// <summary>
        /// Communication states come from the codec (nCommState) and reach the application in
        /// SendData.CommState. COMM_CONTINUE tells the application that another request of the same
        /// job has already gone out.
        /// </summary>
        private const int COMM_NONE = 0;
        private const int DATA_SUCCESS = 1;
        private const int COMPLETE_PLU_NEXT_SEQ = 3;
        private const int DATA_AND_DB_SUCCESS = 9;
        private const int COMM_REBOOT = 11;
        private const int COMM_CLOSE = 12;
        private const int COMM_CONTINUE = -16;
        private const int NO_VALID_DATA = -98;
        private const int ADD_CATEGORY = -99;
        private const int HAVE_TO_KEY500_CATEGORY = -101;
        private const int HAVE_TO_KEY500_TABLE = -102;

        /// <summary>
        /// Protocol types are model numbers cast to PROTOCOL_TYPE. AddScale uses the model number
        /// when no protocol is given, so model 5010 selects PROTOCOL_5010 and with it LibCl5kJr.
        /// </summary>
        private const PROTOCOL_TYPE PROTOCOL_3000 = (PROTOCOL_TYPE)3000;
        private const PROTOCOL_TYPE PROTOCOL_5000 = (PROTOCOL_TYPE)5000;
        private const PROTOCOL_TYPE PROTOCOL_5010 = (PROTOCOL_TYPE)5010;
        private const PROTOCOL_TYPE PROTOCOL_5200 = (PROTOCOL_TYPE)5200;
        private const PROTOCOL_TYPE PROTOCOL_5210 = (PROTOCOL_TYPE)5210;
        private const PROTOCOL_TYPE PROTOCOL_5500 = (PROTOCOL_TYPE)5500;
        private const PROTOCOL_TYPE PROTOCOL_7000 = (PROTOCOL_TYPE)7000;
        private const PROTOCOL_TYPE PROTOCOL_7200 = (PROTOCOL_TYPE)7200;
        #endregion

        #region fields
        /// <summary>
        /// Every registered device is stored here. The key is "&lt;ip&gt;_&lt;port&gt;" for
        /// Ethernet, FTP and HTTP devices and "&lt;port name&gt;_-1" for serial links. Each public
        /// call rebuilds the key from its arguments, so the address must be passed in the same form
        /// every time.
        /// </summary>
        private Dictionary<string, IConnect> m_mapClients;
        /// <summary>
        /// m_dgtRecvToApp receives decoded replies wrapped in a SendData. m_dgtStateToApp receives
        /// the connection state records forwarded by OnStateFromSocket.
        /// </summary>
        private Zaldetor.Scale.DataReceiveDelegate m_dgtRecvToApp;
        private Zaldetor.Scale.DataReceiveDelegate m_dgtStateToApp;
        /// <summary>
        /// OnDtNutriDataFromCommManager looks this up while LibCl5k decodes. Only the nutrition
        /// constructors set it.
        /// </summary>
        private Zaldetor.Scale.DtNutriDataRecvFromDBDelegate m_dgtDtNutriRecvFromDB;
        /// <summary>
        /// Receives the records read from 8000 (HTTP) scales; set only by the six-argument
        /// constructor.
        /// </summary>
        private Zaldetor.Scale.HTTPDataReceiveDelegate m_dgtHTTPRecvToApp;
        /// <summary>
        /// This is the shared LibConfig.Instance. A config loaded through any constructor or
        /// through LoadConfig changes what every Scales object, every codec created afterwards and
        /// getFieldLevel see.
        /// </summary>
        private LibConfig m_libConfig = LibConfig.Instance;
        /// <summary>
        /// Language code handed to the codecs. SendDataToScale also uses it as SendData.CurLanguage
        /// when a job gives 0.
        /// </summary>
        private int m_nLanguage;
        /// <summary>
        /// When set, replies to the application are marshalled to this form's thread with Invoke.
        /// The socket callbacks then call the application delegate only when InvokeRequired is
        /// true.
        /// </summary>
        private Form m_Application;
        #endregion

        #region constructor
        /// <summary>
        /// Uses language 0 and the default config path. No form is stored, so application delegates
        /// run directly on the thread that delivers each reply.
        /// </summary>
        public Scales(Zaldetor.Scale.DataReceiveDelegate dgtRecv, Zaldetor.Scale.DataReceiveDelegate dgtState)
        {
            this.m_nLanguage = 0;
            this.m_libConfig.LoadConfigFile(Default.GetConfigPathName());
            // The field starts null, so each constructor creates the map here.
            if (m_mapClients == null)
            {
                m_mapClients = new Dictionary<string, IConnect>();
            }
            m_dgtRecvToApp = dgtRecv;
            m_dgtStateToApp = dgtState;
        }

        /// <summary>
        /// This language rule is shared by the later constructors. Values above 100 are kept as
        /// they are, 1 to 99 are converted with Language.GetISOCode, and 100, 0 or negatives become
        /// 0. Example: 250 stays 250, and 5 becomes GetISOCode(5).
        /// </summary>
        public Scales(int nLanguage, string strConfigPath, Zaldetor.Scale.DataReceiveDelegate dgtRecv, Zaldetor.Scale.DataReceiveDelegate dgtState)
        {
            // An empty path falls back to the default config; a null path throws here on Length.
            if (strConfigPath.Length < 1)
            {
                strConfigPath = Default.GetConfigPathName();
            }

            if (nLanguage > 100) this.m_nLanguage = nLanguage;
            else if (nLanguage < 100 && nLanguage > 0)
            {
                this.m_nLanguage = Language.GetISOCode(nLanguage);
            }
            else
            {
                this.m_nLanguage = 0;
            }

            this.m_libConfig.LoadConfigFile(strConfigPath); 
            if (m_mapClients == null)
            {
                  m_mapClients = new Dictionary<string, IConnect>();
            }
            m_dgtRecvToApp = dgtRecv;
            m_dgtStateToApp = dgtState;
        }

        /// <summary>
        /// Same as the previous constructor, plus the form through which replies to the application
        /// are marshalled.
        /// </summary>
        public Scales(int nLanguage, string strConfigPath, Zaldetor.Scale.DataReceiveDelegate dgtRecv, Zaldetor.Scale.DataReceiveDelegate dgtState, object obApp)
        {
            if (strConfigPath.Length < 1)
            {
                strConfigPath = Default.GetConfigPathName();
            }
            if (nLanguage > 100) this.m_nLanguage = nLanguage;
            else if (nLanguage < 100 && nLanguage > 0)
            {
                this.m_nLanguage = Language.GetISOCode(nLanguage);
            }
            else
            {
                this.m_nLanguage = 0;
            }
            this.m_libConfig.LoadConfigFile(strConfigPath);
            if (m_mapClients == null)
            {
                m_mapClients = new Dictionary<string, IConnect>();
            }
            m_dgtRecvToApp = dgtRecv;
            m_dgtStateToApp = dgtState;
            // A null obApp leaves m_Application null, which means direct calls. An object that
            // isn't a Form throws InvalidCastException here.
            m_Application = (Form)obApp;
        }

        /// <summary>
        /// No form is stored, so application callbacks run on the thread that delivers each reply.
        /// </summary>
        public Scales(int nLanguage, string strConfigPath, 
            Zaldetor.Scale.DataReceiveDelegate dgtRecv, Zaldetor.Scale.DataReceiveDelegate dgtState,
            Zaldetor.Scale.DtNutriDataRecvFromDBDelegate dgtDtNutriRecvFromDB)
        {
            if (strConfigPath.Length < 1)
            {
                strConfigPath = Default.GetConfigPathName();
            }

            if (nLanguage > 100) this.m_nLanguage = nLanguage;
            else if (nLanguage < 100 && nLanguage > 0)
            {
                this.m_nLanguage = Language.GetISOCode(nLanguage);
            }
            else
            {
                this.m_nLanguage = 0;
            }

            this.m_libConfig.LoadConfigFile(strConfigPath);
            if (m_mapClients == null)
            {
                m_mapClients = new Dictionary<string, IConnect>();
            }
            m_dgtRecvToApp = dgtRecv;
            m_dgtStateToApp = dgtState;
            m_dgtDtNutriRecvFromDB = dgtDtNutriRecvFromDB;
        }

        /// <summary>
        /// The nutrition constructor plus the delegate that receives what 8000 (HTTP) scales send
        /// back.
        /// </summary>
        public Scales(int nLanguage, string strConfigPath,
            Zaldetor.Scale.DataReceiveDelegate dgtRecv, Zaldetor.Scale.DataReceiveDelegate dgtState,
            Zaldetor.Scale.DtNutriDataRecvFromDBDelegate dgtDtNutriRecvFromDB,
            Zaldetor.Scale.HTTPDataReceiveDelegate dgtHTTPRecv)
            : this(nLanguage, strConfigPath, dgtRecv, dgtState, dgtDtNutriRecvFromDB)
        {
            m_dgtHTTPRecvToApp = dgtHTTPRecv;
        }
        #endregion

        #region http (8000)
        /// <summary>
        /// Registers an 8000 scale, which talks JSON over HTTP, under "&lt;ip&gt;_&lt;port&gt;" and
        /// opens it. The decimals tell the codec how prices, weights, percentages and nutrition
        /// values are written; nSendCount is the number of records in one request. Returns 1,
        /// PARAM_INVALID, ETHERNET_ALREADY_OPEN or the client's Open result.
        /// </summary>
        public int OpenHTTP(int nModel, string strVer, string strIP, int nPort, int nTimeout, int nRetry,
            int nPriceDecimal, int nWeightDecimal, int nPercentDecimal, int nNutriDecimal, int nSendCount)
        {
            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            // Version, timeout and retry are not validated here, unlike the socket Open. Only the
            // model, the address and the port must be usable.
            if (nModel < 1 || string.IsNullOrEmpty(strIP) || nPort < 1)
            {
                return PARAM_INVALID;
            }

            // If the key already holds a device of any kind, nothing new is created. That device
            // is opened as it is, with its earlier settings.
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (!m_mapClients.ContainsKey(key))
            {
                EvleTro.HTTPScaleInfo scaleInfo = new EvleTro.HTTPScaleInfo();
                scaleInfo.strIP = strIP;
                scaleInfo.nPort = nPort;
                scaleInfo.nModel = nModel;
                scaleInfo.strVer = strVer;
                scaleInfo.sendCount = nSendCount;
                scaleInfo.nPriceDecimal = nPriceDecimal;
                scaleInfo.nWeightDecimal = nWeightDecimal;
                scaleInfo.nPercentDecimal = nPercentDecimal;
                scaleInfo.nNutriDecimal = nNutriDecimal;

                // The map's current size becomes the client's index. Its state and reply callbacks
                // come back through OnStateFromSocket and OnRecvFromHTTP.
                EvleTro.EvleTroClient httpScale = new EvleTro.EvleTroClient(m_mapClients.Count, (PROTOCOL_TYPE)nModel, scaleInfo,
                    new Zaldetor.Scale.DataReceiveDelegate(OnStateFromSocket),
                    new Zaldetor.Scale.HTTPDataReceiveDelegate(OnRecvFromHTTP));
                // The client is registered before Open runs, so a failed Open leaves it in the
                // map. Close(ip, port) removes an entry that isn't open.
                m_mapClients.Add(key, httpScale);
            }

            return Open(strIP, nPort);
        }

        /// <summary>
        /// Turns the records of one job into JSON (LibLordedor) and hands them to the scale's HTTP
        /// client. The reply arrives later through OnRecvFromHTTP.
        /// </summary>
        private int SendDataToHTTPScale(EvleTro.EvleTroClient httpScale, SendData clData)
        {
            int nResult = 0;

            // The job is recorded on the client before encoding. WorkData takes the kind code of
            // the first record only.
            httpScale.WorkType = clData.WorkType;
            httpScale.WorkData = clData.arrData[0].GetCode();
            httpScale.WorkDataSub = clData.GetSubData();
            // BackupSendData keeps the whole job. OnRecvFromHTTP reads the client's WorkType back
            // when the reply comes.
            httpScale.BackupSendData = clData;

            LibLordedor libLordedor = new LibLordedor(m_libConfig);
            // The codec writes the JSON into clData and reports through nResult. A value of 0 or
            // less means nothing was encoded; that value is returned and nothing is sent.
            clData.jsonData = libLordedor.GenerateSendData(m_nLanguage, httpScale, clData.arrData.ToArray(), ref nResult);
            if (nResult > 0)
            {
                // Otherwise the client's SendData result is returned, and the reply arrives later
                // on its own thread.
                nResult = httpScale.SendData(clData);
            }
            return nResult;
        }

        /// <summary>
        /// Called on the HTTP client's worker thread with the reply (JSON, or "fileSend") and 1
        /// when the scale answered 200. The reply is read back into records (LibLordedor) and
        /// passed to the application with the parse result: 1 ok, -99 no (more) data, 0 or less
        /// failed.
        /// </summary>
        public int OnRecvFromHTTP(RecvFrom clRecvFrom, object objRecvData, int nResult)
        {
            int nResultOfParse = 0;
            // A null sender or an unregistered key returns 0 without calling the application.
            if (null == clRecvFrom)
            {
                return nResultOfParse;
            }

            // The sender's name and port rebuild the key under which OpenHTTP registered the
            // client.
            string key = string.Format("{0}_{1}", clRecvFrom.Name, clRecvFrom.Port);
            if (!m_mapClients.ContainsKey(key))
            {
                return nResultOfParse;
            }

            IConnect connectDev = m_mapClients[key];
            // The registered device is cast to ScaleDevice to read the job's WorkType, so a client
            // reaching this method must be a ScaleDevice or the cast throws.
            clRecvFrom.WorkType = ((ScaleDevice)connectDev).WorkType;

            IData[] arrRecvData = null;
            // When the scale didn't answer 200 (nResult not 1) or sent nothing, no decoding
            // happens. The application then gets null records with result 0.
            if (nResult == 1 && null != objRecvData)
            {
                try
                {
                    LibLordedor libLordedor = new LibLordedor(m_libConfig);
                    arrRecvData = libLordedor.InterpretRecvData(objRecvData, ref connectDev, ref nResultOfParse);
                }
                catch (Exception)
                {
                    // A reply that is not what the codec expects ends the job as failed.
                    arrRecvData = null;
                    nResultOfParse = -1;
                }
            }

            if (null != m_dgtHTTPRecvToApp)
            {
                // A form that doesn't need Invoke still gets the direct call, so the HTTP delegate
                // runs whenever it is set. This differs from the socket callbacks.
                if (this.m_Application != null && m_Application.InvokeRequired)
                {
                    m_Application.Invoke(m_dgtHTTPRecvToApp, new object[] { clRecvFrom, arrRecvData, nResultOfParse });
                }
                else
                {
                    m_dgtHTTPRecvToApp(clRecvFrom, arrRecvData, nResultOfParse);
                }
            }

            // The parse result is also returned to the HTTP client that raised the callback.
            return nResultOfParse;
        }
        #endregion

        #region open
        /// <summary>
        /// Ethernet open. It validates the arguments, replaces an empty or unknown version with the
        /// model's default, registers the device and opens it. A timeout below 1000 is refused, and
        /// nProtocol 0 lets AddScale use the model number as the protocol.
        /// </summary>
        public int Open(int nModel, string strVer, string strIP, int nPort, int nTimeout, int nRetry, PROTOCOL_TYPE nProtocol = 0)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (nModel < 1 || strIP.Length < 1 || nPort < 1 || nTimeout < 1000)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            strVer = strVer.Trim();
            // Example: model 5500 with an empty version gets "2.00.0,1.7,1". Model 5010 or 7000
            // gets "", which AddScale then rejects with PARAM_INVALID.
            if (string.IsNullOrEmpty(strVer) || !VERSION.IsCorrectVersion(strVer, nModel))
            {
                strVer = GetDefaultVersion(nModel);
            }

            // AddScale returns 1 even when the key was already registered. In that case the stored
            // device is opened, not the one described by these arguments.
            nRet = AddScale(nModel, strVer, strIP, nPort, nTimeout, nRetry, nProtocol);
            if (nRet > 0)
            {
                nRet = Open(strIP, nPort);
            }
            return nRet;
        }

        /// <summary>
        /// Serial open. It needs a baud rate and a timeout of at least 100 each (the Ethernet
        /// timeout floor is 1000). The link is keyed by port name and -1.
        /// </summary>
        public int Open(int nModel, string strVer, string strPort, int nBaudrate, int nDataBits, int nParity, int nStopBits, int nTimeout, int nRetry, PROTOCOL_TYPE nProtocol = 0)
        {
            int nRet = 0;
            if ((null != strPort))
            {
                strPort = strPort.Trim();
            }
            if (nModel < 1 || nBaudrate < 100 || strPort.Length < 1 || nTimeout < 100)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            strVer = strVer.Trim();
            if (string.IsNullOrEmpty(strVer) || !VERSION.IsCorrectVersion(strVer, nModel))
            {
                strVer = GetDefaultVersion(nModel);
            }

            nRet = AddScale(nModel, strVer, strPort, nBaudrate, nDataBits, nParity, nStopBits, nTimeout, nRetry, nProtocol);
            if (nRet > 0)
            {
                // Opened through the key built from the trimmed port name. Later Close, IsOpen and
                // SendData calls build the key without trimming, so they must pass the name in
                // that same form.
                nRet = Open(strPort);
            }

            return nRet;
            
        }

        /// <summary>
        /// FTP open, accepted only for model 7200. Any other model returns NOT_SUPPORT_IP after the
        /// argument check.
        /// </summary>
        public int Open(int nModel, string strVer, string strIP, int nPort, string strUser, string strPw)
        {
            int nRet = 0;

            // strVer may be empty but not null. Null fails here; empty falls through to the
            // default below.
            if (string.IsNullOrEmpty(strIP) || nPort < 1 || nModel < 1 || strVer == null)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }
            if (nModel != 7200)
            {
                //Not Support FTP Com
                nRet = NOT_SUPPORT_IP;
                return nRet;
            }

            // For model 7200 the default version is "2.95.0,1.7,1".
            if (string.IsNullOrEmpty(strVer) || !VERSION.IsCorrectVersion(strVer.Trim(), nModel))
            {
                strVer = GetDefaultVersion(nModel);
            }

            strIP = strIP.Trim();

            // User and password go to the FTPClient only when it is created. An existing entry
            // keeps the credentials it was built with.
            nRet = AddScale(nModel, strVer, strIP, nPort, strUser, strPw); //ex 7200
            if (nRet > 0)
            {
                nRet = Open(strIP, nPort, strUser, strPw);
            }

            return nRet;  
        }

        /// <summary>
        /// Builds a Client for "&lt;ip&gt;_&lt;port&gt;" and registers it with both socket
        /// callbacks, unless the key already exists. Returns 1 in both cases, or PARAM_INVALID.
        /// </summary>
        private int AddScale(int nModel, string strVer, string strIP, int nPort, int nTimeout, int nRetry, PROTOCOL_TYPE nProtocol = 0)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (nModel < 1 || strVer.Length < 1 || strIP.Length < 1 || nPort < 1 || nTimeout < 1000)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // The device's index is the map size before adding. Example: with two devices
            // registered, the next one gets index 2.
            int nLen = m_mapClients.Count;
            if (nProtocol == 0)
            {
                nProtocol = (PROTOCOL_TYPE)nModel;
            }

            // The Client is constructed before the key check. On a duplicate key it is built and
            // dropped without being registered or opened.
            Client EthScale = new Client(nModel, strVer, nLen, strIP, nPort, nTimeout, nRetry, nProtocol);

            // Key Compare

            string key = string.Format("{0}_{1}", strIP, nPort);
            if (!m_mapClients.ContainsKey(key))
            {
                // Raw bytes go to OnRecvFromSocket and connection state goes to OnStateFromSocket.
                EthScale.SetCallBackRecvData(new Zaldetor.Scale.SockReceiveDelegate(OnRecvFromSocket));
                EthScale.SetCallBackRecvState(new Zaldetor.Scale.DataReceiveDelegate(OnStateFromSocket));
                m_mapClients.Add(key, EthScale);
            }

            nRet = 1;
            return nRet;
        }

        /// <summary>
        /// Serial counterpart. The port name is the first half of the key and ZALDETOR_SERIAL_PORT
        /// the second; the baud rate is not checked again here.
        /// </summary>
        private int AddScale(int nModel, string strVer, string strPort, int nBaudrate, int DataBits, int nParity, int nStopBits, int nTimeout, int nRetry, PROTOCOL_TYPE nProtocol = 0)
        {
            int nRet = 0;

            if ((null != strPort))
            {
                strPort = strPort.Trim();
            }

            if (nModel < 1 || strVer.Length < 1 || strPort.Length < 1 || nTimeout < 100)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            int nLen = m_mapClients.Count;
            if (nProtocol == 0)
            {
                nProtocol = (PROTOCOL_TYPE)nModel;
            }

            // Port receives the model, version, index and line settings. As in the Ethernet case,
            // an existing key keeps its old Port.
            Port RsScale = new Port(nModel, strVer, nLen, strPort, nBaudrate, DataBits, nParity, nStopBits, nTimeout, nRetry, nProtocol);

            // Key Compare

            string key = string.Format("{0}_{1}", strPort, ZALDETOR_SERIAL_PORT);
            if (!m_mapClients.ContainsKey(key))
            {
                RsScale.SetCallBackRecvData(new Zaldetor.Scale.SockReceiveDelegate(OnRecvFromSocket));
                RsScale.SetCallBackRecvState(new Zaldetor.Scale.DataReceiveDelegate(OnStateFromSocket));
                m_mapClients.Add(key, RsScale);
            }

            nRet = 1;
            return nRet;
        }

        /// <summary>
        /// FTP counterpart. strVer is checked for length but is not handed to FTPClient, and no
        /// protocol is set.
        /// </summary>
        private int AddScale(int nModel, string strVer, string strIP, int nPort, string strUser, string strPw)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (nModel < 1 || strVer.Length < 1 || strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            int nLen = m_mapClients.Count;
            FTPClient FtpScale = new FTPClient(nModel, nLen, strIP, nPort, strUser, strPw);


            // Key 비교
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (!m_mapClients.ContainsKey(key))
            {
                FtpScale.SetCallBackRecvData(new Zaldetor.Scale.SockReceiveDelegate(OnRecvFromSocket));
                FtpScale.SetCallBackRecvState(new Zaldetor.Scale.DataReceiveDelegate(OnStateFromSocket));
                m_mapClients.Add(key, FtpScale);
            }

            nRet = 1;
            return nRet;
        }
        #endregion

        #region close
      
        /// <summary>
        /// Removes a closed serial link from the map. An open link is kept and
        /// ETHERNET_CANNOT_DELETE is returned. Success returns 0, not 1.
        /// </summary>
        private int DeleteScale(string strPort)
        {
            int nRet = 0;

            if ((null != strPort))
            {
                strPort = strPort.Trim();
            }

            if (strPort.Length < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // Key 생성하여 비교
            string key = string.Format("{0}_{1}", strPort, ZALDETOR_SERIAL_PORT);
            // The port name is used as given, after trimming, in the serial key form.
            if (m_mapClients.ContainsKey(key))
            {
                IConnect comm = (IConnect)m_mapClients[key];
                if (comm.IsOpen() == false)
                {
                    // Open 되어있지 않다면 Object 도 삭제해 준다.
                    m_mapClients.Remove(key);
                }
                else
                {
                    nRet = ETHERNET_CANNOT_DELETE;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }
        
        /// <summary>
        /// Same rule for "&lt;ip&gt;_&lt;port&gt;" devices: an entry is removed only while it is
        /// closed.
        /// </summary>
        private int DeleteScale(string strIP, int nPort)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // Key 생성하여 비교
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect comm = (IConnect)m_mapClients[key];
                if (comm.IsOpen() == false)
                {
                    // Open 되어있지 않다면 Object 도 삭제해 준다.
                    m_mapClients.Remove(key);
                }
                else
                {
                    nRet = ETHERNET_CANNOT_DELETE;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }

        /// <summary>
        /// Closes every device and removes those that report closed afterwards. Returns 1 only when
        /// the map ends up empty, including when it was empty already; otherwise returns 0 and
        /// keeps the devices that are still open.
        /// </summary>
        private int DeleteAllOfScale()
        {
            int nRet = 0;

            // Copy to KeyString array for iterating since Remove method
            // affect enumerater.

            string[] keyArray = new string[m_mapClients.Count];
            m_mapClients.Keys.CopyTo(keyArray, 0);

            foreach (string keyData in keyArray)
            {
                if (m_mapClients.ContainsKey(keyData))
                {
                    // The result of Close is not checked; only IsOpen afterwards decides whether
                    // the entry is removed.
                    m_mapClients[keyData].Close();
                    if ((bool)!m_mapClients[keyData].IsOpen())
                    {
                        m_mapClients.Remove(keyData);
                    }
                }
            }

            if (m_mapClients.Count == 0)
            {
                nRet = 1;
            }

            return nRet;
        }
        
        /// <summary>
        /// Opens an already registered serial link, building the key from strPort without trimming.
        /// Returns the device's Open result, ETHERNET_ALREADY_OPEN or ETHERNET_NOT_FOUND.
        /// </summary>
        private int Open(string strPort)
        {
            int nRet = 0;
            string key = "";
            if (string.IsNullOrEmpty(strPort))
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 만들어서 비교.
            key = string.Format("{0}_{1}", strPort, ZALDETOR_SERIAL_PORT);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                if (scale.IsOpen() == false)
                {
                    nRet = scale.Open();
                }
                else
                {
                    nRet = ETHERNET_ALREADY_OPEN;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;

        }

        /// <summary>
        /// Same as the serial overload for "&lt;ip&gt;_&lt;port&gt;" devices, but the address is
        /// trimmed first.
        /// </summary>
        private int Open(string strIP, int nPort)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }
            // key 만들어서 비교.
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                if (scale.IsOpen() == false)
                {
                    nRet = scale.Open();
                }
                else
                {
                    nRet = ETHERNET_ALREADY_OPEN;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;

        }

        /// <summary>
        /// FTP variant. It opens the registered FTPClient exactly like the Ethernet overload, using
        /// the credentials the client got when it was created.
        /// </summary>
        private int Open(string strIP, int nPort, string userID, string pw)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return (nRet);
            }
            // key 만들어서 비교.
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                if (scale.IsOpen() == false)
                {
                    nRet = scale.Open();
                }
                else
                {
                    nRet = ETHERNET_ALREADY_OPEN;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;

        }

        /// <summary>
        /// Closes and unregisters a serial link. An open link that fails to close stays in the map
        /// and ETHERNET_CANNOT_CLOSE is returned; a link that wasn't open is removed and counts as
        /// success.
        /// </summary>
        public int Close(string strPort)
        {
            int nRet = 0;

            // The port name is not trimmed here, so it must match the trimmed name used on Open.
            if (string.IsNullOrEmpty(strPort))
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strPort, ZALDETOR_SERIAL_PORT);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                if (scale.IsOpen() == true)
                {
                    // Only a Close result of exactly 1 counts as closed. Any other value keeps the
                    // entry registered.
                    if (scale.Close() == 1)
                    {
                        m_mapClients.Remove(key);
                        nRet = 1;
                    }
                    else
                    {
                        nRet = ETHERNET_CANNOT_CLOSE;
                    }
                }
                else
                {
                    // V.1.2.252.0 부터 Open이 않되어있을 때 Map에서 지우기
                    // V.1.2.253.0 부터 Open이 않되어있을 때 때 성공 리턴
                    m_mapClients.Remove(key);
                    nRet = 1;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }

        /// <summary>
        /// Ethernet, FTP and HTTP counterpart, keyed by the trimmed address and the port.
        /// </summary>
        public int Close(string strIP, int nPort)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                if (scale.IsOpen() == true)
                {
                    if (scale.Close() == 1)
                    {
                        m_mapClients.Remove(key);
                        nRet = 1;
                    }
                    else
                    {
                        nRet = ETHERNET_CANNOT_CLOSE;
                    }
                }
                else
                {
                    // V.1.2.252.0 부터 Open이 않되어있을 때 Map에서 지우기
                    // V.1.2.253.0 부터 Open이 않되어있을 때 때 성공 리턴
                    m_mapClients.Remove(key);
                    nRet = 1;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }

        /// <summary>
        /// Public form of the close-all loop. A device whose Close leaves it open stays registered,
        /// and the method then returns 0.
        /// </summary>
        public int CloseAllOfScale()
        {
            int nRet = 0;

            // Copy to KeyString array for iterating since Remove method 
            // affect enumerater.
            string[] keyArray = new string[m_mapClients.Count];
            m_mapClients.Keys.CopyTo(keyArray, 0);

            foreach (string keyData in keyArray)
            {
                if (m_mapClients.ContainsKey(keyData))
                {
                    m_mapClients[keyData].Close();
                    if ((bool)!m_mapClients[keyData].IsOpen())
                    {
                        m_mapClients.Remove(keyData);
                    }
                }
            }

            if (m_mapClients.Count == 0)
            {
                nRet = 1;
            }

            return nRet;

        }

        #endregion

        #region is open
        /// <summary>
        /// 연결이 되어 있는지 검사를 한다. (strPort는 Port 번호로 구별함)
        /// </summary>
        /// <param name="strPort">Scale의 포트 번호(Port 번호로 입력해 주세요)</param>
        /// <returns>
        ///         1 : 연결 됨
        ///         0 : 연결이 안됨
        /// </returns>
        public int IsOpen(string strPort)
        {
            int nRet = 0;

            // Besides the two connection states, this can return PARAM_INVALID or
            // ETHERNET_NOT_FOUND. The port name is used untrimmed.
            if (string.IsNullOrEmpty(strPort))
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strPort, ZALDETOR_SERIAL_PORT);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect tk = m_mapClients[key];
                if (tk.IsOpen() == true)
                {
                    nRet = (int)ZALDETOR_CONNECT_STATE.Open;
                }
                else
                {
                    nRet = (int)ZALDETOR_CONNECT_STATE.Close;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }

        /// <summary>
        /// 연결이 되어 있는지 검사를 한다. (IP, Port번호 체크)
        /// </summary>
        /// <param name="strIP">Scale의 IP</param>
        /// <param name="nPort">Scale의 Port 번호</param>
        /// <returns>
        ///         1 : 연결 됨
        ///         0 : 연결이 안됨
        /// </returns>
        public int IsOpen(string strIP, int nPort)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            // A registered but unopened device gives the Close state, while an unregistered one
            // gives ETHERNET_NOT_FOUND.
            if (strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect tk = m_mapClients[key];
                if (tk.IsOpen() == true)
                {
                    nRet = (int)ZALDETOR_CONNECT_STATE.Open;
                }
                else
                {
                    nRet = (int)ZALDETOR_CONNECT_STATE.Close;
                }
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }
        #endregion is open

        #region send : command from host   
        /// <summary>
        /// Sends to a serial link. Like the Ethernet overload, it restarts the link's
        /// SendCountInOneStep, so each job begins at its first sequence element.
        /// </summary>
        public int SendData(string strPort, SendData clData)
        {
            int nRet = 0;

            // An unregistered port returns SEND_TARGET_NOT_FOUND. A registered link is passed to
            // SendDataToScale whether or not it is open.
            if (string.IsNullOrEmpty(strPort))
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strPort, ZALDETOR_SERIAL_PORT);
            if (m_mapClients.ContainsKey(key))
            {
                // Only ScaleDevice instances have their step counter reset here.
                if (m_mapClients[key] is ScaleDevice)
                {
                    ((ScaleDevice)m_mapClients[key]).SendCountInOneStep = 0;
                }
                nRet = SendDataToScale(key, clData);
            }
            else // Open이 되어있지 않을 때.
            {
                nRet = SEND_TARGET_NOT_FOUND;
            }

            return nRet;
        }
        
        /// <summary>
        /// Ethernet, FTP and HTTP counterpart; strIP and nPort are not validated. A null address
        /// gives the key "_&lt;port&gt;", which AddScale and OpenHTTP never register because they
        /// refuse empty addresses, so SEND_TARGET_NOT_FOUND comes back.
        /// </summary>
        public int SendData(string strIP, int nPort, SendData clData)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strIP, nPort);
            if (m_mapClients.ContainsKey(key))
            {
                if (m_mapClients[key] is ScaleDevice)
                {
                    ((ScaleDevice)m_mapClients[key]).SendCountInOneStep = 0;
                }
                nRet = SendDataToScale(key, clData);
            }
            else // Open이 되어있지 않을 때.
            {
                nRet = SEND_TARGET_NOT_FOUND;
            }

            return nRet;
        }

        /// <summary>
        /// Encodes and sends one item or frame of a job to the device under strKey. It serves both
        /// new jobs and the reply handlers that continue one, so it reads and updates the counters
        /// kept on the device. Returns the device's send result, the codec's count when nothing was
        /// built, NOT_SUPPORT_IP when no remaining item could be encoded, or 0.
        /// </summary>
        private int SendDataToScale(string strKey, SendData clData)
        {
            int nRet = 0;


            // An empty job sends nothing, returns 0 and leaves the device state untouched.
            if (clData.arrData.Count == 0)
            {
                return nRet;
            }
            // CurLanguage 0 means the language chosen at construction is used.
            if (clData.CurLanguage == 0)
            {
                clData.CurLanguage = m_nLanguage;
            }


            // 보낼 데이터 준비하기...
            IConnect scale = m_mapClients[strKey];
            int multiDataCount = 0;
            // The dictionary indexer above throws for an unknown key, so every caller checks the
            // key first. This test only covers a null entry.
            if (null != scale)
            {
                int nCount = 0;
                // SCALE and DFP devices are handled as ScaleDevice, which holds the per-job
                // counters and backups used below.
                if (scale.GetKind() == (int)ZALDETOR_DEVICE.SCALE || scale.GetKind() == (int)ZALDETOR_DEVICE.DFP)
                {

                    ScaleDevice rsScale = (ScaleDevice)scale;
                    // Job state is recorded when a job starts (CountOnMultiSend is 0) and on every
                    // item of a multi-item download. An upload that continues with
                    // CountOnMultiSend above 0 keeps the state recorded at its start.
                    if (rsScale.CountOnMultiSend == 0 || clData.WorkType == WORK_DOWN_ADD)
                    {
                        // The set-aside list is cleared only at the start of a download. Items set
                        // aside by the NOT_SUPPORT_IP branch below therefore survive its recursive
                        // calls.
                        if (rsScale.CountOnMultiSend == 0 && clData.WorkType == WORK_DOWN_ADD)
                        {
                            rsScale.arrTransData.Clear();
                        }
                        rsScale.WorkType = clData.WorkType;
                        // WorkData is the kind code of the item about to go out. SendRemainData
                        // and OnRecvFromSocket read it back.
                        rsScale.WorkData = clData.arrData[rsScale.CountOnMultiSend].GetCode();
                        rsScale.WorkDataSub = clData.GetSubData();
                        rsScale.BackupSendData = clData;
                        SendData TmpData = new SendData();
                        // TempData becomes a new SendData holding the job's item list (the same
                        // item objects) and its WorkType. OnRecvFromSocket later sends further
                        // frames from it.
                        CopyDataToTemp(rsScale.WorkData, ref TmpData, ref clData);
                        rsScale.TempData = TmpData;

                        // Upload jobs are also kept as BackupUploadData, which HandleSucess
                        // resends for each further record.
                        if (clData.WorkType == HEADER_KEY500 ||
                            clData.WorkType == HEADER_KEY500_PROGRAM ||
                            rsScale.WorkType == HEADER_KEY500_SET)
                        {
                            rsScale.BackupUploadData = clData;
                        }
                    }

                    // Per-frame counters and partial-reply flags restart for every item. A
                    // remaining-send flag left by an earlier item therefore cannot divert the next
                    // reply.
                    rsScale.TotalSendCount = 0;
                    rsScale.SendStep = 0;
                    rsScale.SendCountInOneData = 0;
                    rsScale.RecvCountInOneData = 0;
                    rsScale.RecvDataSize = 0;
                    rsScale.IsSendRemain = false;
                    rsScale.IsRecvRemain = false;
                    rsScale.LabelInfo = null;


                    // For multi-item downloads and key uploads, the item index is the device's
                    // CountOnMultiSend; otherwise item 0 is encoded. Example: a download of 3
                    // items with CountOnMultiSend 1 encodes arrData[1].
                    if (clData.WorkType == WORK_DOWN_ADD || clData.WorkType == HEADER_KEY500 || clData.WorkType == HEADER_KEY500_PROGRAM)
                    {
                        if (clData.arrData.Count > 1)
                        {
                            multiDataCount = rsScale.CountOnMultiSend;
                        }
                    }

                    // Remain Receive Buffer
                    Array.Clear(rsScale.m_arrRecvBuffer, 0, rsScale.m_arrRecvBuffer.Length);
                    // Together with the buffer clear above, the size counters restart, so the
                    // reply to this frame is assembled from empty.
                    rsScale.m_nRecvCurSize = 0;
                    rsScale.m_nRecvExpectSize = 0;

                    // A nonzero protocol on the job overrides the device's protocol and stays on
                    // the device for later jobs.
                    if (clData.ProtocolType != 0) rsScale.ProtocolType = clData.ProtocolType;
                    // A protocol that isn't listed leaves nCount at 0, so nothing is sent and 0 is
                    // returned.
                    switch (rsScale.ProtocolType)
                    {
                        case PROTOCOL_3000:
                        case PROTOCOL_5000:
                        case PROTOCOL_5200:
                        case PROTOCOL_5210:
                        case PROTOCOL_5500:
                        case PROTOCOL_7000:
                        case PROTOCOL_7200:
                            {
                                LibCl5k libcl5k = new LibCl5k(m_libConfig);
                                clData.btBuffer = libcl5k.GenerateSendData(m_nLanguage, scale, clData.arrData[multiDataCount], ref nCount);
                            }
                            break;
                        case PROTOCOL_5010:
                            {
                                LibCl5kJr libcl5kJr = new LibCl5kJr(m_libConfig);
                                clData.btBuffer = libcl5kJr.GenerateSendData(m_nLanguage, scale, clData.arrData[multiDataCount], ref nCount);
                            }
                            break;
                    }

                    // nCount above 0 means a frame was built. RESULT_CONTINUE means this item
                    // needs further frames, which go out through SendRemainData once the scale
                    // answers.
                    if (nCount > 0)
                    {
                        nRet = rsScale.SendData(clData);
                        rsScale.SendCountInOneData++;
                        if (nCount == RESULT_CONTINUE)
                        {
                            rsScale.IsSendRemain = true;
                        }
                    }
                    else if (nCount == NOT_SUPPORT_IP && clData.WorkType == WORK_DOWN_ADD && clData.arrData.Count > 1)
                    {
                        // A kind the codec has no frame for is passed over in a multi-item download and
                        // kept to be reported at the end of the job (HandleSucess); the next item goes out.
                        rsScale.arrTransData.Add(clData.arrData[multiDataCount]);
                        // Example: items 1 and 2 of a 3-item download have no frame. Item 1 is set
                        // aside and the count becomes 2; the recursive call sets aside item 2 and
                        // the count reaches 3. The count is then reset to 0 and NOT_SUPPORT_IP is
                        // returned through both calls.
                        rsScale.CountOnMultiSend++;
                        if (rsScale.CountOnMultiSend < clData.arrData.Count)
                        {
                            nRet = SendDataToScale(strKey, clData);
                        }
                        else
                        {
                            rsScale.CountOnMultiSend = 0;
                            nRet = nCount;
                        }
                    }
                    else
                    {
                        // 데이터 생성에 실패 한 경우는 그대로 Error 반환
                        nRet = nCount;
                    }
                }
                else if (scale.GetKind() == (int)ZALDETOR_DEVICE.FTP_SCALE)
                {
                    // FTP devices record the job at its start and on every item of a download or
                    // image download. CountOnMultiSend is the item index, or the position in the
                    // PLU sequence for a single key job.
                    FTPClient ftpScale = (FTPClient)scale;
                    if (ftpScale.CountOnMultiSend == 0 || clData.WorkType == WORK_DOWN_ADD || clData.WorkType == WORK_DOWNLOAD_IMAGE)
                    {
                        ftpScale.WorkType = clData.WorkType;
                        ftpScale.BackupSendData = clData;
                        ftpScale.WorkData = clData.arrData[ftpScale.CountOnMultiSend].GetCode();
                        ftpScale.WorkDataSub = clData.GetSubData();
                    }

                    ftpScale.SendCountInOneData = 0;
                    ftpScale.RecvCountInOneData = 0;
                    ftpScale.RecvDataSize = 0;
                    ftpScale.IsSendRemain = false;
                    ftpScale.IsRecvRemain = false;
                    ftpScale.LabelInfo = null;

                    // Multi-item KEY500 uploads are also indexed by CountOnMultiSend here;
                    // WORK_DOWNLOAD_IMAGE is included, unlike the scale path.
                    if (clData.WorkType == WORK_DOWN_ADD || clData.WorkType == WORK_DOWNLOAD_IMAGE || clData.WorkType == HEADER_KEY500)
                    {
                        if (clData.arrData.Count > 1)
                        {
                            multiDataCount = ftpScale.CountOnMultiSend;
                        }
                    }

                    // Remain Receive Buffer
                    Array.Clear(ftpScale.m_arrRecvBuffer, 0, ftpScale.m_arrRecvBuffer.Length);
                    ftpScale.m_nRecvCurSize = 0;
                    ftpScale.m_nRecvExpectSize = 0;

                    string strUri = GetFtpUri(ftpScale);
                    if (strUri.Length > 0)
                    {
                        IData iData = null;
                        // A single KeyV2RecvData job sends the Plu_image at position
                        // CountOnMultiSend of its PLU sequence. When that entry isn't a Plu_image,
                        // iData stays null and is still passed to the client.
                        if (clData.arrData != null && clData.arrData.Count == 1 && clData.arrData[0] is KeyV2RecvData)
                        {
                            KeyV2RecvData kpData = (KeyV2RecvData)clData.arrData[0] as KeyV2RecvData;
                            ISeq seqPlu = kpData.GetData(KeyV2RecvData.ReceiveType.PLU) as ISeq;
                            Plu_image iPluData = seqPlu.GetSeqData(ftpScale.CountOnMultiSend) as Plu_image;
                            if (null != iPluData)
                            {
                                iData = iPluData;
                            }
                        }
                        else
                        {
                            iData = clData.arrData[multiDataCount];
                        }
                        // SendCountInOneData only counts sends; this path has no remaining-frame
                        // handling.
                        nRet = ftpScale.SendData(clData.WorkType, strUri, iData);
                        ftpScale.SendCountInOneData++;
                    }
                }// FTP 계통의 Scale에게 Data 보내기
                else if (scale is EvleTro.EvleTroClient)
                {
                    // Devices of no earlier kind that are EvleTroClient go over HTTP. Any other
                    // kind falls through, and 0 is returned.
                    nRet = SendDataToHTTPScale((EvleTro.EvleTroClient)scale, clData);
                }
            }




            return nRet;
        }

        /// <summary>
        /// Replaces TempData with a new SendData holding OriginData's WorkType and the same item
        /// objects. ProtocolType and CurLanguage are not copied, so SendRemainData falls back to
        /// m_nLanguage when CurLanguage is 0 and keeps the device protocol when ProtocolType is 0.
        /// Always returns 1.
        /// </summary>
        private int CopyDataToTemp(int nDataType, ref SendData TempData, ref SendData OriginData)
        {
            int nRet = 0;
            int nCount = 0;
            int nMaxLen = 0;
            // Temp Data Instance 생성.
            TempData = new SendData();

            nMaxLen = OriginData.arrData.Count; // Original Data의 크기.
            TempData.WorkType = OriginData.WorkType;
            IData[] arrTemp = new SendData[nMaxLen]; // Data들 List Object에 담기
            arrTemp = OriginData.arrData.ToArray();

            // 데이터 복사.
            for (nCount = 0; nCount < nMaxLen; nCount++)
            {
                TempData.arrData.Add(arrTemp[nCount]);
            }
            nRet = 1;
            return nRet;

        }

        /// <summary>
        /// Sends a single Reboot_scale item to the device that sent clRecvFrom, as a WORK_DOWN_ADD
        /// job. Because it goes through SendDataToScale, it replaces the job state recorded on the
        /// device. Returns the send result, or 0 for an unknown key.
        /// </summary>
        private int RebootScale(RecvFrom clRecvFrom)
        {
            int nRet = 0;
            string key = string.Format("{0}_{1}", clRecvFrom.Name, clRecvFrom.Port);

            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                SendData clBuffer = new SendData();
                clBuffer.WorkType = WORK_DOWN_ADD;

                Reboot_scale clData = new Reboot_scale();

                clBuffer.arrData.Add(clData);
                nRet = SendDataToScale(key, clBuffer);
            }


            return nRet;
        }

        /// <summary>
        /// Closes the device that sent clRecvFrom according to its kind. SCALE and FTP_SCALE go
        /// through Close(name, port); DFP goes through Close(name), which builds the serial key.
        /// Close results are not kept and 0 is always returned; other kinds are left alone.
        /// </summary>
        private int CloseScale(RecvFrom clRecvFrom)
        {
            int nRet = 0;

            string key = string.Format("{0}_{1}", clRecvFrom.Name, clRecvFrom.Port);
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
                switch (scale.GetKind())
                {
                    case (int)ZALDETOR_DEVICE.SCALE:
                        Close(clRecvFrom.Name, clRecvFrom.Port);
                        break;
                    case (int)ZALDETOR_DEVICE.DFP:
                        Close(clRecvFrom.Name);
                        break;
                    case (int)ZALDETOR_DEVICE.FTP_SCALE:
                        Close(clRecvFrom.Name, clRecvFrom.Port);
                        break;
                }
            }

            return nRet;
        }

        /// <summary>
        /// Validates the address and looks the device up. Returns 0 when found, PARAM_INVALID or
        /// ETHERNET_NOT_FOUND otherwise, and changes nothing on the device.
        /// </summary>
        private int SetConnectFlag(string strIP, int nPort, bool blState)
        {
            int nRet = 0;

            if ((null != strIP))
            {
                strIP = strIP.Trim();
            }

            if (strIP.Length < 1 || nPort < 1)
            {
                nRet = PARAM_INVALID;
                return nRet;
            }

            // key 생성하여 비교
            string key = string.Format("{0}_{1}", strIP, nPort);
            // A found device is only fetched; no flag is set on it.
            if (m_mapClients.ContainsKey(key))
            {
                IConnect scale = (IConnect)m_mapClients[key];
            }
            else
            {
                nRet = ETHERNET_NOT_FOUND;
            }

            return nRet;
        }

        #region socket event Inner class object

        private string GetFtpUri(FTPClient FtpScale)
        {
            string hostIP = string.Empty;
            CommonFunction.GetNoneZeroIP(FtpScale.Session.IP, ref hostIP);

            return string.Format("ftp://{0}", hostIP);
        }

        /// <summary>
        /// Sends the next frame of an item whose encoding needs several frames. Unlike
        /// SendDataToScale, it neither resets counters nor records job state. It acts only on SCALE
        /// and DFP devices and returns 0 for other kinds or when the codec builds nothing.
        /// </summary>
        private int SendRemainData(string strKey, SendData clData)
        {
            int nRet = 0;
            if (clData.CurLanguage == 0)
            {
                clData.CurLanguage = m_nLanguage;
            }

            // 보낼 데이터 준비하기...
            IConnect scale = m_mapClients[strKey];

            if (null != scale)
            {
                int nCount = 0;
                int multiDataCount = 0;
                if (scale.GetKind() == (int)ZALDETOR_DEVICE.SCALE || scale.GetKind() == (int)ZALDETOR_DEVICE.DFP)
                {
                    ScaleDevice rsScale = (ScaleDevice)scale;

                    // Only multi-item downloads pick the item by CountOnMultiSend. Other jobs,
                    // KEY500 uploads included, continue with arrData[0].
                    if (clData.WorkType == WORK_DOWN_ADD && clData.arrData.Count > 1)
                    {
                        multiDataCount = rsScale.CountOnMultiSend;
                    }

                    int curCode = clData.arrData[multiDataCount].GetCode();

                    // Remain Receive Buffer
                    Array.Clear(rsScale.m_arrRecvBuffer, 0, rsScale.m_arrRecvBuffer.Length);
                    rsScale.m_nRecvCurSize = 0;
                    rsScale.m_nRecvExpectSize = 0;

                    // As in SendDataToScale, a nonzero protocol on the job overrides the device's
                    // protocol.
                    if (clData.ProtocolType != 0) rsScale.ProtocolType = clData.ProtocolType;
                    switch (rsScale.ProtocolType)
                    {
                        case PROTOCOL_3000:
                        case PROTOCOL_5000:
                        case PROTOCOL_5200:
                        case PROTOCOL_5210:
                        case PROTOCOL_5500:
                        case PROTOCOL_7000:
                        case PROTOCOL_7200:
                            {
                                LibCl5k libcl5k = new LibCl5k(m_libConfig);
                                clData.btBuffer = libcl5k.GenerateSendData(m_nLanguage, scale, clData.arrData[multiDataCount], ref nCount);
                            }
                            break;
                        case PROTOCOL_5010:
                            {
                                LibCl5kJr libcl5kJr = new LibCl5kJr(m_libConfig);
                                clData.btBuffer = libcl5kJr.GenerateSendData(m_nLanguage, scale, clData.arrData[multiDataCount], ref nCount);
                            }
                            break;

                    }

                    if (nCount > 0)
                    {
                        // The job passed in is what gets encoded: TempData when called from
                        // OnRecvFromSocket, the full BackupSendData when called from HandleSucess.
                        nRet = rsScale.SendData(clData);
                        rsScale.SendCountInOneData++;
                        // For key jobs, each further frame also advances SendCountInOneStep, the
                        // counter HandleSucess uses to walk a sequence.
                        if (rsScale.WorkData == (int)Kind.KEY)
                        {
                            rsScale.SendCountInOneStep++;
                        }          

                        // The remaining-send flag stays set while the codec keeps returning
                        // RESULT_CONTINUE. After that, the next reply goes to the normal
                        // completion path; if the codec builds nothing, the flag is left as it
                        // was.
                        if (nCount != RESULT_CONTINUE) rsScale.IsSendRemain = false;
                    }
                }
            }

            return nRet;
        }

        /// <summary>
        /// Maps a ZALDETOR_DATA code to a new, empty structure of the matching type. An unlisted
        /// code returns null.
        /// </summary>
        private IData GenerateDataStructure(int nDataType)
        {
            IData iRet = null;
            switch (nDataType)
            {
                case (int)Kind.PLU:
                    iRet = new Plu();
                    break;
                // PLU_IMAGE creates Plu_ImageName, a different type from the Plu_image that FTP
                // sends read from a key job.
                case (int)Kind.PLU_IMAGE:
                    iRet = new Plu_ImageName();
                    break;
                case (int)Kind.DEPART:
                    iRet = new Depart();
                    break;
                case (int)Kind.BARCODE:
                    iRet = new Barcode();
                    break;
                case (int)Kind.SYMBOL:
                    iRet = new Symbol();
                    break;
                case (int)Kind.GROUP:
                    iRet = new Group();
                    break;
                case (int)Kind.TARE:
                    iRet = new Tare();
                    break;
                case (int)Kind.TAX:
                    iRet = new Tax();
                    break;
                case (int)Kind.DISCOUNT:
                    iRet = new Discount();
                    break;
                case (int)Kind.NUTRITION:
                    iRet = new Nutrition();
                    break;
                case (int)Kind.INGREDIENT:
                    iRet = new Ingredient();
                    break;
                case (int) Kind.DT_INGREDIENT:
                    iRet = new Dt_ingredient();
                    break;
                case (int)Kind.CURRENCY:
                    iRet = new Currency();
                    break;
                case (int)Kind.PICTURE:
                    iRet = new Picture();
                    break;
                case (int)Kind.SLAUGHT:
                    iRet = new Slaught();
                    break;
                case (int)Kind.CUTTING:
                    iRet = new Cutting();
                    break;
                case (int)Kind.TRACEABILITY:
                    iRet = new Traceability();
                    break;
                case (int)Kind.ORIGIN:
                    iRet = new Origin();
                    break;
                case (int)Kind.CLERK:
                    iRet = new Clerk();
                    break;
                case (int)Kind.KTRACEABILITY:
                    iRet = new KTraceability();
                    break;
                case (int)Kind.KTRACE_SLAUGHT:
                    iRet = new Ktrace_slaught();
                    break;
                case (int)Kind.KTRACE_USE:
                    iRet = new Ktrace_Use();
                    break;
                case (int)Kind.KTRACE_PART:
                    iRet = new Ktrace_Part();
                    break;
                case (int)Kind.KTRACE_HARMFUL:
                    iRet = new Ktrace_Harmful();
                    break;
                case (int)Kind.KTRACE_GRADE:
                    iRet = new Ktrace_Grade();
                    break;
                case (int)Kind.STORE:
                    iRet = new Store();
                    break;
                case (int)Kind.CUSTOMER:
                    iRet = new Customer();
                    break;
                case (int)Kind.SALE_MSG:
                    iRet = new SaleMsg();
                    break;
                case (int)Kind.SCROLL_MSG:
                    iRet = new ScrollMsg();
                    break;
                case (int)Kind.KEY:
                    iRet = new Key();
                    break;
                case (int)Kind.LABEL_INFO:
                    iRet = new Label_info();
                    break;
                case (int)Kind.VERSION_INFO:
                    iRet = new VersionInfo();
                    break;
                case (int)Kind.REPORT_PLU:
                    iRet = new Report_plu();
                    break;
                case (int)Kind.REPORT_SCALE:
                    iRet = new Report_scale();
                    break;
                case (int)Kind.REPORT_DEPART:
                    iRet = new Report_depart();
                    break;
                case (int)Kind.REPORT_GROUP:
                    iRet = new Report_group();
                    break;
                case (int)Kind.REPORT_HOURLY:
                    iRet = new Report_hourly();
                    break;
                case (int)Kind.REPORT_TAX:
                    iRet = new Report_tax();
                    break;
                case (int)Kind.REPORT_CLERK:
                    iRet = new Report_clerk();
                    break;
                case (int)Kind.CATEGORYNAME:
                    iRet = new CategoryName();
                    break;
                case (int)Kind.PARAMETER:
                    iRet = new Parameter_and_menu();
                    break;
                default:
                    break;
            }

            return iRet;
        }

        #endregion
        #endregion

        #region callback methods (to application, from socket)
        /// <summary>
        /// Called by Client, Port and FTPClient with each received chunk. It stamps the job's
        /// WorkType on clRecvFrom and decodes the bytes with the codec for the device's protocol.
        /// Depending on the parse result it then waits for more bytes, finishes or continues the
        /// job through HandleSucess or HandleSuccessFTP, sends the next frame of the current item,
        /// or drops the reply. Returns what those steps return, or 0.
        /// </summary>
        public int OnRecvFromSocket(RecvFrom clRecvFrom, byte[] arrBuffer)
        {
            int nAnalysis = 0;
            if (null == clRecvFrom)
            {
                return nAnalysis;
            }

            // Unknown senders are ignored and 0 is returned.
            string Key = string.Format("{0}_{1}", clRecvFrom.Name, clRecvFrom.Port);
            if (m_mapClients.ContainsKey(Key))
            {

                ScaleDevice RsScale = null;
                FTPClient siFTP = null;
                IConnect connectDev = m_mapClients[Key];
                IData InterpretedData = null;
                PROTOCOL_TYPE Protocol_Type = 0;
                int WorkType = 0;
                int nResultOfParse = 0;
                int nCommState = 0;
                switch (connectDev.GetKind())
                {
                    case (int)ZALDETOR_DEVICE.SCALE:
                    case (int)ZALDETOR_DEVICE.DFP:
                        // An empty chunk from a scale is ignored before decoding.
                        if (arrBuffer.Length < 1)
                        {
                            return nAnalysis;
                        }
                        RsScale = (ScaleDevice)connectDev;
                        clRecvFrom.WorkType = RsScale.WorkType;
                        // WorkType here holds the kind code of the item in flight (WorkData), not
                        // the job's work type.
                        WorkType = RsScale.WorkData;
                        Protocol_Type = RsScale.ProtocolType;
                        break;
                    // Ftp Scale
                    case (int)ZALDETOR_DEVICE.FTP_SCALE:
                        siFTP = (FTPClient)connectDev;
                        clRecvFrom.WorkType = siFTP.WorkType;
                        WorkType = siFTP.WorkData;    // Work Type
                        // FTP replies carry no payload to decode. Protocol_Type stays 0, so
                        // neither codec runs and InterpretedData stays null; the result is 1 when
                        // RecvSize is 0 or more and -1 when it is negative.
                        nResultOfParse = (clRecvFrom.RecvSize < 0) ? -1 : 1; // no sock : -1 , sock : 1
                        break;

                }
                // Devices of any other kind leave both the protocol and nResultOfParse at 0, so
                // nothing below happens for them.
                switch (Protocol_Type)
                {
                    case PROTOCOL_3000:
                    case PROTOCOL_5000:
                    case PROTOCOL_5200:
                    case PROTOCOL_5210:
                    case PROTOCOL_5500:
                    case PROTOCOL_7000:
                    case PROTOCOL_7200:
                        {
                            LibCl5k libcl5k = new LibCl5k(m_libConfig);
                            // Only LibCl5k gets the nutrition lookup; LibCl5kJr decodes without
                            // it.
                            libcl5k.SetDtNutriRecvFromDB(OnDtNutriDataFromCommManager);
                            // nResultOfParse and nCommState come back from the codec and drive the
                            // switch below and the completion handlers.
                            InterpretedData = libcl5k.InterpreteRecvData(m_nLanguage, arrBuffer, clRecvFrom.RecvSize, ref connectDev, ref nResultOfParse, ref nCommState);
                        }
                        break;
                    case PROTOCOL_5010:
                        {
                            LibCl5kJr libcl5kJr = new LibCl5kJr(m_libConfig);
                            InterpretedData = libcl5kJr.InterpreteRecvData(m_nLanguage, arrBuffer, clRecvFrom.RecvSize, ref connectDev, ref nResultOfParse, ref nCommState);
                        }
                        break;
                }
                switch (nResultOfParse)
                {
                    case 0:
                        {
                            // 부분적인 데이터를 왕창 받더라도, Success가 아닌 상태로 받을 수 있으니까 아무일도 하지 않는다.
                        }                        
                        break;
                    // A failed parse (-1) also goes to the completion handlers, which end or
                    // report the job with it. Only RESULT_SUCCESS lets a sequence or multi-item
                    // job move on.
                    case -1:
                    case RESULT_SUCCESS:
                        switch (connectDev.GetKind())
                        {
                            case (int)ZALDETOR_DEVICE.SCALE:
                            case (int)ZALDETOR_DEVICE.DFP:
                                nAnalysis = HandleSucess(Key, RsScale, clRecvFrom, InterpretedData, nResultOfParse, nCommState, WorkType);
                                break;
                            // Ftp 계열의 Protocol일 때,
                            case (int)ZALDETOR_DEVICE.FTP_SCALE:
                                nAnalysis = HandleSuccessFTP(Key, siFTP, clRecvFrom, InterpretedData, nResultOfParse);
                                break;
                        }
                        break;
                    // More frames are due for the current item. The remaining-send flag is raised,
                    // and the next frame is built from TempData, the copy taken when the job was
                    // recorded.
                    case RESULT_CONTINUE:
                    case RESULT_SOCK_CONTINUE:
                        SendData TempData = new SendData();
                        SendData sBackupData = null;
                        int iBackupWorkType = 0;
                        switch (connectDev.GetKind())
                        {
                            case (int)ZALDETOR_DEVICE.SCALE:
                            case (int)ZALDETOR_DEVICE.DFP:
                                RsScale.IsSendRemain = true;
                                sBackupData = RsScale.TempData;
                                iBackupWorkType = RsScale.BackupSendData.WorkType;
                                break;
                        }
                        // SendRemainData's result becomes this method's return value.
                        nAnalysis = SendRemainData(Key, sBackupData);
                        // The partial reply is wrapped with the codec's state and the job's work
                        // type. Only label-info work passes it on to the application.
                        TempData.CommState = nCommState;
                        TempData.WorkType = iBackupWorkType;
                        TempData.arrData.Add(InterpretedData);

                        // With a form present, the delegate runs only through Invoke when
                        // InvokeRequired is true. Without a form it is called directly.
                        if (WorkType == (int)Kind.LABEL_INFO)
                        {
                            if (this.m_Application != null)
                            {
                                if (m_Application.InvokeRequired)
                                {
                                    m_Application.Invoke(m_dgtRecvToApp, new object[] { clRecvFrom, TempData });
                                }
                            }
                            else if (null != m_dgtRecvToApp)
                            {
                                m_dgtRecvToApp(clRecvFrom, TempData);
                            }
                        }
                        break;
                    case RESULT_DISCARD:
                        nAnalysis = RESULT_DISCARD;    // 재송신을 하지 않겠다. 무시한다.
                        break;
                    default:
                        break;
                }
            } // key Check.

            return nAnalysis;
        }
        /// <summary>
        /// Decides what follows a finished reply from a SCALE or DFP device, and reports it. While
        /// the current item still has frames to send, it only sends the next frame. Otherwise,
        /// depending on the job's shape and work type, it may send the next sequence step, record
        /// or item, then build a SendData with the state for m_dgtRecvToApp. Returns the last send
        /// or helper result, the parse result after a direct callback, or 0.
        /// </summary>
        private int HandleSucess(string strKey, ScaleDevice scale, RecvFrom clRecvFrom, IData InterpretedData, int nResultOfParse, int nCommState, int nDataType)
        {
            int nRet = 0;

            SendData clBuffer = new SendData();
            if (scale.IsSendRemain == false)
            {
                // 보낸 데이터가 멀티 프레임으로 1개인 경우
                if (scale.BackupSendData.arrData.Count == 1 && scale.BackupSendData.arrData[0] is ISeq)
                {
                    // A single job item that is a sequence is sent element by element.
                    // SendCountInOneStep counts the elements done, and the whole job is resent for
                    // each one. Example: with elements 0 to 2, a good reply to element 2 finds
                    // IsAvailable(3) false, so the step is reset to 0 and the codec's final state
                    // is reported.
                    ISeq iSeqBackupData = scale.BackupSendData.arrData[0] as ISeq;
                    switch (scale.WorkType)
                    {
                        case WORK_DOWN_ADD:
                            // COMM_CONTINUE tells the application more elements follow. A failed
                            // reply or the last element ends the sequence here.
                            if (nResultOfParse == RESULT_SUCCESS && iSeqBackupData.IsAvailable(scale.SendCountInOneStep + 1))
                            {
                                // The counter is raised before the resend, so the following reply
                                // checks availability against the element after this one.
                                scale.SendCountInOneStep++;
                                nRet = SendDataToScale(strKey, scale.BackupSendData);
                                clBuffer.CommState = COMM_CONTINUE;
                                clBuffer.WorkType = scale.BackupSendData.WorkType;
                                clBuffer.arrData.Add(InterpretedData);
                            }
                            else
                            {
                                scale.SendCountInOneStep = 0;
                                clBuffer.CommState = nCommState;
                                clBuffer.WorkType = scale.BackupSendData.WorkType;
                                clBuffer.arrData.Add(InterpretedData);
                            }
                            break;
                        case WORK_DOWNLOAD_IMAGE:
                            if (nResultOfParse == RESULT_SUCCESS && iSeqBackupData.IsAvailable(scale.SendCountInOneStep + 1))
                            {
                                scale.SendCountInOneStep++;
                                nRet = SendDataToScale(strKey, scale.BackupSendData);
                                clBuffer.CommState = COMM_CONTINUE;
                                clBuffer.WorkType = scale.BackupSendData.WorkType;
                                clBuffer.arrData.Add(InterpretedData);
                            }
                            else
                            {
                                scale.SendCountInOneStep = 0;
                                clBuffer.CommState = nCommState;
                                clBuffer.WorkType = scale.BackupSendData.WorkType;
                                clBuffer.arrData.Add(InterpretedData);
                            }
                            break;
                        // Image program jobs take one step: the counter is reset and the codec's
                        // state is reported. Any other work type in this branch leaves clBuffer
                        // empty, and that empty buffer is still reported.
                        case WORK_DOWNLOAD_IMAGE_PROGRAM:
                            {
                                scale.SendCountInOneStep = 0;
                                clBuffer.CommState = nCommState;
                                clBuffer.WorkType = scale.BackupSendData.WorkType;
                                clBuffer.arrData.Add(InterpretedData);
                                break;
                            }
                    }
                }
                else if (scale.WorkType == HEADER_KEY500_SET || ((scale.WorkType == HEADER_KEY500 || scale.WorkType == HEADER_KEY500_PROGRAM) && scale.BackupUploadData.arrData.Count > 1))
                {
                    // Uploads: a KEY500_SET job, or a KEY500 or KEY500_PROGRAM job with several
                    // upload items, fetches record after record. Each HAVE_TO_KEY500 state asks
                    // for another request; a data success state ends the upload with everything
                    // collected in arrTransData.
                    if (nCommState == HAVE_TO_KEY500_CATEGORY || nCommState == HAVE_TO_KEY500_TABLE)
                    {
                        // Table replies advance the upload but are not collected.
                        if (nCommState != HAVE_TO_KEY500_TABLE)
                        {
                            scale.arrTransData.Add(InterpretedData);
                        }
                        // Each request raises the upload count by one; it is reset when the upload
                        // ends.
                        scale.CountOnMultiSend++;

                        // When the PLU nutrition field's level isn't 3, the department and number
                        // of the PLU just received are written into the first upload item, and
                        // that item is also placed in BackupSendData. The cast requires the first
                        // upload item to be a Plu.
                        bool isUse = IsUse4DtNutrifactData(InterpretedData);
                        if (isUse) {
                            var plu = (Plu)InterpretedData;
                            var temp = (Plu)scale.BackupUploadData.arrData[0];
                            temp.deptNo4DirectNutri = plu.nDepart;
                            temp.pluNo4DirectNutri = plu.nPLU;
                            scale.BackupSendData.arrData[0] = temp;
                        }
                       
                        // SendDataToScale skips job recording here, because CountOnMultiSend is
                        // above 0 and the work type isn't WORK_DOWN_ADD. The counters and backups
                        // of this upload therefore carry over.
                        nRet = SendDataToScale(strKey, scale.BackupUploadData);
                        clBuffer.arrData.Add(InterpretedData);
                        clBuffer.CommState = COMM_CONTINUE;
                    }
                    else if (nCommState == DATA_SUCCESS || nCommState == DATA_AND_DB_SUCCESS)
                    {
                        // Example: with three records collected and DATA_AND_DB_SUCCESS, the
                        // application gets the three records plus this reply, and the state is
                        // lowered to DATA_SUCCESS. With nothing collected and plain DATA_SUCCESS,
                        // it gets only this reply with NO_VALID_DATA.
                        clBuffer.CommState = nCommState;
                        if (scale.arrTransData.Count > 0)
                        {
                            foreach (var iDataStruct in scale.arrTransData)
                            {
                                clBuffer.arrData.Add(iDataStruct);
                            }

                            if (nCommState == DATA_AND_DB_SUCCESS)
                            {
                                clBuffer.arrData.Add(InterpretedData);
                                clBuffer.CommState = DATA_SUCCESS;
                            }
                        }
                        else
                        {
                            clBuffer.arrData.Add(InterpretedData);
                            if (nCommState == DATA_AND_DB_SUCCESS)
                            {
                                clBuffer.CommState = DATA_SUCCESS;
                            }
                            else
                            {
                                clBuffer.CommState = NO_VALID_DATA;
                            }
                        }
                        // Upload counters are cleared so the next job starts at its first record.
                        clBuffer.WorkType = scale.WorkType;
                        scale.arrTransData.Clear();
                        scale.CountOnMultiSend = 0;
                        scale.LastUploadNo = 0;

                    }
                    else
                    {
                        // Any other state ends the upload and hands over what was collected, with
                        // the codec's state.
                        clBuffer.CommState = nCommState;
                        foreach (var iDataStruct in scale.arrTransData)
                        {
                            clBuffer.arrData.Add(iDataStruct);
                        }
                        clBuffer.WorkType = scale.WorkType;
                        scale.arrTransData.Clear();
                        scale.CountOnMultiSend = 0;
                        scale.LastUploadNo = 0;
                    }

                }
                else if (scale.WorkType == HEADER_KEY500 || scale.WorkType == HEADER_KEY500_PROGRAM)
                {
                    // A single KeyV2RecvData job walks its categories. Only HEADER_KEY500 is
                    // handled, so a HEADER_KEY500_PROGRAM job of this form reports an empty
                    // buffer.
                    if (scale.BackupSendData.arrData.Count == 1 && scale.BackupSendData.arrData[0] is KeyV2RecvData)
                    {
                        KeyV2RecvData plural = scale.BackupSendData.arrData[0] as KeyV2RecvData;

                        if (scale.WorkType == HEADER_KEY500)
                        {
                            if (nResultOfParse == RESULT_SUCCESS)
                            {
                                switch (nCommState)
                                {
                                    case HAVE_TO_KEY500_CATEGORY:
                                        // While the current data type comes before PLU, another
                                        // category step is counted and sent. Outside that range
                                        // nothing is filled in.
                                        if (plural.CurrentDataType >= 0 && plural.CurrentDataType < KeyV2RecvData.ReceiveType.PLU)
                                        {
                                            scale.SendCountInOneStep++;
                                            clBuffer.CommState = COMM_CONTINUE;
                                            clBuffer.WorkType = scale.BackupSendData.WorkType;
                                            clBuffer.arrData.Add(InterpretedData);
                                            nRet = SendDataToScale(strKey, scale.BackupSendData);
                                        }
                                        break;
                                    // Category가 추가 돼야 할 때
                                    case ADD_CATEGORY:
                                        if (plural.CurrentDataType >= 0 && plural.CurrentDataType < KeyV2RecvData.ReceiveType.PLU)
                                        {
                                            // The category position and step are reset, and
                                            // ADD_CATEGORY is reported without sending anything.
                                            plural.CurrentCategorySequence = 0;
                                            scale.SendCountInOneStep = 0;
                                            clBuffer.CommState = ADD_CATEGORY;
                                            clBuffer.WorkType = scale.BackupSendData.WorkType;
                                            clBuffer.arrData.Add(InterpretedData);
                                        }
                                        break;
                                    default:
                                        {
                                            clBuffer.CommState = nCommState;
                                            clBuffer.WorkType = scale.BackupSendData.WorkType;
                                            clBuffer.arrData.Add(InterpretedData);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // A failed parse resets the walk and reports COMM_NONE with no
                                // data.
                                plural.CurrentCategorySequence = 0;
                                scale.SendCountInOneStep = 0;
                                clBuffer.CommState = COMM_NONE;
                                clBuffer.WorkType = scale.BackupSendData.WorkType;
                            }
                        }

                    }
                    else // 파일 업로드
                    {
                        // Other KEY500 jobs are single-request file uploads. Either data success
                        // state is reported as DATA_SUCCESS along with this reply.
                        if (nCommState == DATA_SUCCESS || nCommState == DATA_AND_DB_SUCCESS) clBuffer.CommState = DATA_SUCCESS;
                        else clBuffer.CommState = nCommState;
                        clBuffer.arrData.Add(InterpretedData);
                        clBuffer.WorkType = scale.WorkType;
                        scale.arrTransData.Clear();
                        scale.CountOnMultiSend = 0;
                        scale.LastUploadNo = 0;
                    }
                }
                else if (scale.WorkType == WORK_DOWN_ADD && scale.BackupSendData.arrData.Count > 1)
                {
                    // Multi-item download: CountOnMultiSend moves to the next item, and the job
                    // goes on only after a good reply. Example: with 3 items, the reply to item 0
                    // raises the count to 1 and item 1 is sent; the reply to item 2 raises it to 3
                    // and the job ends.
                    scale.CountOnMultiSend++;
                    bool isNext = scale.BackupSendData.arrData.Count > scale.CountOnMultiSend && nResultOfParse == RESULT_SUCCESS;
                    if (isNext)
                    {
                        // The resend may itself skip items that have no frame, as in
                        // SendDataToScale, so its result is checked next.
                        nRet = SendDataToScale(strKey, scale.BackupSendData);
                        // NOT_SUPPORT_IP: none of the items left had a frame, so the job ends here.
                        isNext = nRet != NOT_SUPPORT_IP;
                    }
                    if (isNext)
                    {
                        // A DATA_SUCCESS in the middle of a job is reported as COMM_CONTINUE; any
                        // other state is passed through unchanged.
                        if (nCommState == DATA_SUCCESS)
                        {
                            clBuffer.CommState = COMM_CONTINUE;
                        }
                        else
                        {
                            clBuffer.CommState = nCommState;
                        }
                        clBuffer.arrData.Add(InterpretedData);
                    }
                    else
                    {
                        clBuffer.CommState = nCommState;
                        clBuffer.arrData.Add(InterpretedData);
                        // The items passed over for want of a frame are reported with the end of the job.
                        if (scale.arrTransData.Count > 0 && nCommState == DATA_SUCCESS)
                        {
                            clBuffer.CommState = NOT_SUPPORT_IP;
                            clBuffer.arrData.AddRange(scale.arrTransData);
                        }
                        scale.arrTransData.Clear();

                        scale.CountOnMultiSend = 0;
                        // COMM_REBOOT and COMM_CLOSE end the job as DATA_SUCCESS, then reboot or
                        // close the device. CloseScale can remove the device from the map, and
                        // both happen before the application is told.
                        if (nCommState == COMM_REBOOT)
                        {
                            clBuffer.CommState = DATA_SUCCESS;
                            nRet = RebootScale(clRecvFrom);
                        }
                        else if (nCommState == COMM_CLOSE)
                        {
                            clBuffer.CommState = DATA_SUCCESS;
                            nRet = CloseScale(clRecvFrom);
                        }
                    }
                    clBuffer.WorkType = scale.BackupSendData.WorkType;

                }
                else
                {
                    // Single-request jobs: the codec's state is reported with this reply, and the
                    // counters are cleared.
                    clBuffer.CommState = nCommState;

                    if (scale.BackupSendData != null)
                    {
                        clBuffer.WorkType = scale.BackupSendData.WorkType;
                    }


                    clBuffer.arrData.Add(InterpretedData);
                    scale.CountOnMultiSend = 0;
                    scale.LastUploadNo = 0;
                    if (nCommState == COMM_REBOOT)
                    {
                        clBuffer.CommState = DATA_SUCCESS;
                        nRet = RebootScale(clRecvFrom);
                    }
                    else if (nCommState == COMM_CLOSE)
                    {
                        clBuffer.CommState = DATA_SUCCESS;
                        nRet = CloseScale(clRecvFrom);
                    }
                }


                // With a form, the delegate runs only through Invoke when InvokeRequired is true,
                // and nRet keeps the send result. Without a form it is called directly, and the
                // parse result is returned.
                if (null != m_dgtRecvToApp)
                {
                    if (this.m_Application != null)
                    {
                        if (m_Application.InvokeRequired)
                        {
                            m_Application.Invoke(m_dgtRecvToApp, new object[] { clRecvFrom, clBuffer });
                        }
                    }
                    else
                    {
                        m_dgtRecvToApp(clRecvFrom, clBuffer);
                        nRet = nResultOfParse;
                    }
                }

            }
            else // 받은 데이터에 대한 결과에 따라, 프로그램, 업로드, 다운로드 - 50바이트
            {
                // When the item still has frames left, the next frame is built from the whole job
                // backup. The application hears nothing until the reply to the last frame.
                clBuffer = scale.BackupSendData;
                nRet = SendRemainData(strKey, clBuffer);
            }

            // Cleared on both paths.
            scale.IsRecvRemain = false;

            return nRet;

        }

        /// <summary>
        /// True only for a Plu reply when field fld_DTNutriFact has a level other than 3. A field
        /// missing from the PLU schema counts as level 3, so the result is then false.
        /// </summary>
        private bool IsUse4DtNutrifactData(IData InterpretedData)
        {
            bool isUse = false;
            int fld_DTNutriFact = 400;
            int level = this.getFieldLevel(fld_DTNutriFact);
            if (InterpretedData is Zaldetor.Scale.Data.Structure.Plu && level != 3)
            {
                isUse = true;
            }
            return isUse;
        }

        /// <summary>
        /// Returns the configured level of a PLU field, or 3 when the PLU table schema doesn't list
        /// it. Reads LibConfig.Instance, the same object as m_libConfig.
        /// </summary>
        private int getFieldLevel(int fieldId)
        {
            int user_level = 3;

            var dicField = LibConfig.Instance.GetTableSchema((int)Zaldetor.Scale.Data.Kind.PLU);
            if (dicField.ContainsKey(fieldId))
            {
                FieldInfo info = LibConfig.Instance.GetFieldInfo(fieldId);
                user_level = info.nLevel;
            }

            return user_level;
        }

        /// <summary>
        /// Completion handler for FTP devices. The decoded data is not used: each branch reports a
        /// job item (or the key job itself) from BackupSendData instead. It sends the next item or
        /// image when one is due, then calls the application. Returns the send result, the
        /// delegate's result after a direct call, or 0.
        /// </summary>
        private int HandleSuccessFTP(string strKey, FTPClient ftpScale, RecvFrom clRecvFrom, IData InterpretedData, int nResultOfParse)
        {
            int nRet = 0;
            SendData clBuffer = new SendData();

            if (ftpScale.IsSendRemain == false)
            {
                // 리시브한 데이터에 대한 결과에 따라, 프로그램, 업로드, 다운로드 - FTP System은 아래와 같이 바뀜
                if ((ftpScale.WorkType == WORK_DOWN_ADD ||
                    ftpScale.WorkType == WORK_DOWNLOAD_IMAGE) && ftpScale.BackupSendData.arrData.Count > 1)
                {
                    // Example: with 2 images, the reply to image 0 raises the count to 1 and sends
                    // image 1, and the application gets image 1 with COMM_CONTINUE. The reply to
                    // image 1 raises the count to 2, the count is reset, and DATA_SUCCESS is
                    // reported with image 0.
                    ftpScale.CountOnMultiSend++;
                    if (ftpScale.BackupSendData.arrData.Count > ftpScale.CountOnMultiSend && nResultOfParse == RESULT_SUCCESS)
                    {
                        nRet = SendDataToScale(strKey, ftpScale.BackupSendData);
                        clBuffer.CommState = COMM_CONTINUE;
                    }
                    else
                    {
                        // The end of the download is reported as DATA_SUCCESS, both after the last
                        // item and after a reply that wasn't RESULT_SUCCESS.
                        clBuffer.CommState = DATA_SUCCESS;
                        ftpScale.CountOnMultiSend = 0;
                    }
                    InterpretedData = ftpScale.BackupSendData.arrData[ftpScale.CountOnMultiSend];
                    clBuffer.arrData.Add(InterpretedData);
                    clBuffer.WorkType = ftpScale.BackupSendData.WorkType;
                }
                else if ((ftpScale.WorkType == HEADER_KEY500 || ftpScale.WorkType == HEADER_KEY500_PROGRAM) &&
                    ftpScale.BackupSendData.arrData.Count == 1 && ftpScale.BackupSendData.arrData[0] is KeyV2RecvData)
                {
                    // A single key job steps through its PLU images. Each good reply sends the
                    // next image and reports DATA_SUCCESS; after the last image,
                    // COMPLETE_PLU_NEXT_SEQ is reported with result 1.
                    if (nResultOfParse == RESULT_SUCCESS)
                    {
                        KeyV2RecvData pluralData = ftpScale.BackupSendData.arrData[0] as KeyV2RecvData;
                        if (pluralData != null)
                        {
                            ISeq seqPlu = pluralData.GetData(KeyV2RecvData.ReceiveType.PLU) as ISeq;
                            // IsAvailable checks the position after the current one, and
                            // CountOnMultiSend is raised only when that position exists.
                            if (seqPlu != null && seqPlu.IsAvailable(ftpScale.CountOnMultiSend + 1))
                            {
                                ftpScale.CountOnMultiSend++;
                                clBuffer.CommState = DATA_SUCCESS;
                                nRet = SendDataToScale(strKey, ftpScale.BackupSendData);
                            }
                            else
                            {
                                clBuffer.CommState = COMPLETE_PLU_NEXT_SEQ;
                                nRet = RESULT_SUCCESS;
                            }
                        }
                    }
                    else
                    {
                        // A failed reply stops the walk with COMM_NONE.
                        clBuffer.CommState = COMM_NONE;
                    }
                    // The application receives the key job object itself, not the image just sent.
                    InterpretedData = ftpScale.BackupSendData.arrData[0];
                    clBuffer.arrData.Add(InterpretedData);
                }
                else if ((ftpScale.WorkType == HEADER_KEY500 || ftpScale.WorkType == HEADER_KEY500_PROGRAM) &&
                    ftpScale.BackupSendData.arrData.Count > 1)
                {
                    // Multi-item key uploads move to the next item the same way as downloads,
                    // clearing LastUploadNo when they end.
                    ftpScale.CountOnMultiSend++;
                    if(ftpScale.BackupSendData != null)
                    {
                        clBuffer.WorkType = ftpScale.BackupSendData.WorkType;
                    }

                    if (ftpScale.BackupSendData.arrData.Count > ftpScale.CountOnMultiSend && nResultOfParse == RESULT_SUCCESS)
                    {
                        nRet = SendDataToScale(strKey, ftpScale.BackupSendData);
                        clBuffer.CommState = COMM_CONTINUE;
                    }
                    else
                    {
                        clBuffer.CommState = DATA_SUCCESS;
                        ftpScale.CountOnMultiSend = 0;
                        ftpScale.LastUploadNo = 0;
                    }
                    InterpretedData = ftpScale.BackupSendData.arrData[ftpScale.CountOnMultiSend];
                    clBuffer.arrData.Add(InterpretedData);

                }
                else
                {
                    // Any other job is reported as DATA_SUCCESS with its first item, whatever the
                    // parse result was.
                    clBuffer.CommState = DATA_SUCCESS;
                    if (ftpScale.BackupSendData != null)
                    {
                        clBuffer.WorkType = ftpScale.BackupSendData.WorkType;
                    }

                    InterpretedData = ftpScale.BackupSendData.arrData[0];
                    clBuffer.arrData.Add(InterpretedData);
                    ftpScale.CountOnMultiSend = 0;
                    ftpScale.LastUploadNo = 0;
                }

                // Same delivery rule as HandleSucess, except that the direct call's return value
                // becomes the result.
                if (null != m_dgtRecvToApp)
                {
                    if (this.m_Application != null)
                    {
                        if (m_Application.InvokeRequired)
                        {
                            m_Application.Invoke(m_dgtRecvToApp, new object[] { clRecvFrom, clBuffer });
                        }
                    }
                    else
                    {
                        nRet = m_dgtRecvToApp(clRecvFrom, clBuffer);
                    }
                }

            }
            else // 받은 데이터에 대한 결과에 따라, 프로그램, 업로드, 다운로드 - 50바이트
            {
                // SendRemainData acts only on SCALE and DFP devices, so for an FTP client this
                // sends nothing and returns 0.
                clBuffer = ftpScale.BackupSendData;
                nRet = SendRemainData(strKey, clBuffer);
            }

            ftpScale.IsRecvRemain = false;
            return nRet;
        }
        #endregion

        #region callback methods (from application for messages, inactive, active from 
        /// <summary>
        /// Stamps the job's work type on clRecvFrom and forwards a device's state record to
        /// m_dgtStateToApp on the caller's thread, without Invoke. Returns the delegate's result,
        /// or 0 when either argument is null, the sender is unknown or no delegate was given.
        /// </summary>
        public int OnStateFromSocket(RecvFrom clRecvFrom, IData iRecvData)
        {
            int nRet = 0;
            // The non-short-circuit | evaluates both null tests; the outcome matches ||.
            if ((null == clRecvFrom | null == iRecvData))
            {
                return nRet;
            }

            string key = string.Format("{0}_{1}", clRecvFrom.Name, clRecvFrom.Port);
            if (m_mapClients.ContainsKey(key))
            {

                int Worktype = 0;
                IConnect scale = (IConnect)m_mapClients[key];
                // Kinds other than these three leave the work type at 0.
                switch (scale.GetKind())
                {
                    case (int)ZALDETOR_DEVICE.SCALE:
                    case (int)ZALDETOR_DEVICE.DFP:
                        ScaleDevice rsScale = (ScaleDevice)scale;
                        Worktype = rsScale.WorkType;    // Work Type
                        break;
                    case (int)ZALDETOR_DEVICE.FTP_SCALE:
                        FTPClient siFTP = (FTPClient)scale;
                        Worktype = siFTP.WorkType;  // Work Type
                        break;
                }

                clRecvFrom.WorkType = Worktype;
                if (null != m_dgtStateToApp)
                {
                    // 보내준다.
                    nRet = m_dgtStateToApp(clRecvFrom, iRecvData);
                }
            }

            return nRet;
        }
        #endregion

        #region method for others
        /// <summary>
        /// Site code가 바뀌었을 경우 설정 파일을 새로 읽어 온다.
        /// </summary>
        /// <param name="strConfigPath"></param>
        /// <returns></returns>
        public int LoadConfig(string strConfigPath)
        {
            int nRet = 0;
            // Reloads the shared config used by every codec created afterwards. The result is
            // always 0.
            m_libConfig.LoadConfigFile(strConfigPath);
            return nRet;
        }
        public int SetPluFieldUseable(List<int> arrField)
        {
            // Passes the list to the shared config and returns its result.
            int nRes = m_libConfig.SetPluFieldUse(arrField);
            return nRes;
        }
        public int GetPluFieldUseable(out List<int> arrField)
        {
            // arrField is filled by the shared config.
            int nRes = m_libConfig.GetPluFieldUse(out arrField);
            return nRes;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Version Info가 안들어 왔을 때 Default값 생성
        /// </summary>
        /// <param name="nModel"></param>
        /// <returns></returns>
        // Model No.에 따른 기본 버전 정보를 반환합니다.
        // 접속할 장비의 Version을 모르는 경우에 사용합니다.
        private string GetDefaultVersion(int nModel)
        {
            // Each listed model has a fixed version string. Models 5010, 7000, 15, 16, 17, 100,
            // 200 and 210, and any unlisted model, get "", which AddScale rejects, so those models
            // need a valid version from the caller.
            string strVersion = "";
            switch (nModel)
            {
                case 3000: strVersion = "1.00.0,1.7,1"; break;
                case 5000: strVersion = "1.00.0,1.7,1"; break;
                case 5200: strVersion = "1.00.0,1.7,1"; break;
                case 5210: strVersion = "1.00.0,1.7,1"; break;
                case 5500: strVersion = "2.00.0,1.7,1"; break;
                case 5010: strVersion = ""; break;
                case 7000: strVersion = ""; break;
                case 7200: strVersion = "2.95.0,1.7,1"; break;
                case 15: strVersion = ""; break;
                case 16: strVersion = ""; break;
                case 17: strVersion = ""; break;
                case 200: strVersion = ""; break;
                case 210: strVersion = ""; break;
                case 100: strVersion = ""; break;
                default: strVersion = ""; break;
            }
            return strVersion;
        }

        /// <summary>
        /// Called by LibCl5k during decoding. Without the delegate from the nutrition constructor
        /// it returns an empty set.
        /// </summary>
        private Dictionary<String, String> OnDtNutriDataFromCommManager(int deptNo, int pluNo)
        {
            if (this.m_dgtDtNutriRecvFromDB == null)
            {
                return new Dictionary<String, String>();
            }
            // The delegate's answer, null included, goes back to LibCl5k unchanged.
            return this.m_dgtDtNutriRecvFromDB(deptNo, pluNo);
        }
        #endregion
    }
}
