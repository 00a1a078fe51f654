/*
 * Runs one batch transfer of data between this application and a set of scales, tracking progress
 * in a status window. InitCommLibrary creates the shared Scales object once and wires its four
 * receive callbacks. ProcMakeSendInfo then fills m_CommTransInfo with the payload, data type, link
 * type, transfer type and expected item count. StatusWnd_OnAction is driven by the status window:
 * Start opens every listed scale through ProcOpenScale and then calls ProcStartSendAllScale;
 * Cancel and Close shut the links. InitScaleList must have created both per-scale maps before a
 * transfer starts. When the window is disposed after an upload, the data collected per scale is
 * raised through OnReceiveDataFromScale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldetor.ZaldetorIOLib;
using AlteVik;
using AlteVik.AppScale;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;

using Zaldetor;
using System.Data;

namespace CommManager
{
    public partial class AppCommManager
    {
        AlteVik.AppDefines.DataType m_dataType = AlteVik.AppDefines.DataType.None;
        /// <summary>
        /// Library object that every Open and Close goes through. It is created once by
        /// InitCommLibrary, so any method that uses it needs that call first.
        /// </summary>
        Scales m_clScales = null;
        /// <summary>
        /// Progress window for the current transfer. SetStateInformation skips the UI update while
        /// it is null, and the Close action disposes it and sets it back to null.
        /// </summary>
        frmTransmit m_wndStatus = null;
        /// <summary>
        /// Set to true by the Cancel action and cleared by the Start action.
        /// </summary>
        bool m_isTransCancel = false;
        /// <summary>
        /// Set to true by InitCommTransMaxCnt when a nested Plu_image array decides the item count.
        /// Nothing in this code resets it to false.
        /// </summary>
        bool m_isKeypadImgComplete = false;
        /// <summary>
        /// Describes the current transfer. ProcMakeSendInfo creates it lazily and reuses it for
        /// later transfers, and ProcOpenScale and ProcCloseScale read it without a null check.
        /// </summary>
        CCommTransInfo m_CommTransInfo = null;
        /// <summary>
        /// Per-scale send state keyed by strScaleKey. ProcOpenScale removes an entry again when its
        /// open fails, so after opening the map holds only connected scales.
        /// </summary>
        Dictionary<string, CScaleSendInfo> m_mapScaleSendInfo;
        /// <summary>
        /// Data received from each scale, keyed like m_mapScaleSendInfo. SetStateInformation reads
        /// its receive count, and the disposal handler passes each entry to subscribers.
        /// </summary>
        public Dictionary<string, AlteVik.AppDefines.StRecvDataFromScale> m_mapScaleRecvData;
        /// <summary>
        /// Caption list loaded once when the object is built from AppInformation.
        /// </summary>
        Dictionary<AlteVik.AppDefines.DataSubMenuCode, string> m_mapDataMenuList = AlteVik.AppInformation.GetDataSubMenuList();
        /// <summary>
        /// Store sub-menu captions; ProcOpenScale uses the Firmware entry to build its "processing"
        /// status text.
        /// </summary>
        Dictionary<AlteVik.AppDefines.StoreSubMenuCode, string> m_mapStoreMenuList = AlteVik.AppInformation.GetStoreSubMenuList();
        /// <summary>
        /// Commmanager Data 수신 Event
        /// </summary>
        public event ReceiveDataHandler OnReceiveDataFromScale;
        /// <summary>
        /// 전체 선택모드 변경 Event
        /// </summary>
        public static event SetSelectAllCheckboxHandler SetSelectCheckbox;
        /// <summary>
        /// AppCommmanager 생성자
        /// </summary>
        public AppCommManager()
        {

        }

        /// <summary>
        /// CommManager를 활성화 한다
        /// </summary>
        /// <returns>처리 결과 => Error Code Defines 참조</returns>
        public int InitCommLibrary()
        {
            // Always returns 1. A second call does not replace the existing Scales object.
            int nRet = 1;
            if (m_clScales == null)
            {
                // Uses language 0 and the application's PLU schema file. The library's data,
                // state, nutrition and HTTP callbacks are routed to handlers of this class.
                m_clScales = new Scales(0, AlteVik.AppPath.AppPLUSchemaFile, OnDataRecvFromClient, OnStateRecvFromClient, OnDtNutriDataRecvFromDB, OnDataRecvFromHTTPClient);
            }
            return nRet;
        }
        /// <summary>
        /// CommManager를 활성화 한다.
        /// </summary>
        /// <param name="nLanguage">사용할 언어 설정</param>
        /// <param name="strPLUConfigFilePath">Config 파일의 Full Path</param>
        /// <returns>처리 결과 => Error Code Defines 참조</returns>
        public int InitCommLibrary(int nLanguage, string strPLUConfigFilePath)
        {
            // Returns 1 even when the library already exists. In that case nLanguage and
            // strPLUConfigFilePath are ignored, and the settings of the first call remain in
            // effect.
            int nRet = 1;
            if (m_clScales == null)
            {
                m_clScales = new Scales(nLanguage, strPLUConfigFilePath, OnDataRecvFromClient, OnStateRecvFromClient, OnDtNutriDataRecvFromDB, OnDataRecvFromHTTPClient);
            }
            return nRet;
        }
        /// <summary>
        /// Config 파일을 다시 초기화한다
        /// </summary>
        /// <param name="strPLUConfigFilePath">Config 파일의 Full Path</param>
        /// <returns>처리 결과 => Error Code Defines 참조</returns>
        public int ResetConfigFile(string strPLUConfigFilePath)
        {
            // Returns 0 when InitCommLibrary has not run yet. Otherwise it returns whatever
            // LoadConfig reports.
            int nRet = 0;
            if (m_clScales != null)
            {
                nRet = m_clScales.LoadConfig(strPLUConfigFilePath);
            }
            return nRet;
        }
        /// <summary>
        /// Creates the two per-scale maps on first use and empties them on each later call.
        /// ProcOpenScale and the disposal handler use these maps without null checks, so this must
        /// run before either of them.
        /// </summary>
        private void InitScaleList()
        {
            if (m_mapScaleSendInfo == null)
            {
                m_mapScaleSendInfo = new Dictionary<string, CScaleSendInfo>();
            }
            if (m_mapScaleRecvData == null)
            {
                m_mapScaleRecvData = new Dictionary<string, AlteVik.AppDefines.StRecvDataFromScale>();
            }
            m_mapScaleSendInfo.Clear();
            m_mapScaleRecvData.Clear();
        }

        /// <summary>
        /// Handles disposal of the status window. Only Upload, UploadAll and UploadOne transfers
        /// hand results back; download and delete transfers raise nothing. The loop walks the keys
        /// of m_mapScaleSendInfo, so it covers only scales that opened. A scale with no entry in
        /// m_mapScaleRecvData is skipped.
        /// </summary>
        private void m_wndStatus_Disposed(object sender, EventArgs e)
        {
            if (m_CommTransInfo.TransType == TransType.UploadAll ||
                m_CommTransInfo.TransType == TransType.Upload || m_CommTransInfo.TransType == TransType.UploadOne)
            {
                foreach (string strScaleKey in m_mapScaleSendInfo.Keys)
                {
                    if (m_mapScaleRecvData.ContainsKey(strScaleKey) == true)
                    {
                        // With no subscribers the event is null, and raising it would throw. The
                        // check avoids that.
                        if (this.OnReceiveDataFromScale != null)
                        {
                            this.OnReceiveDataFromScale(m_mapScaleRecvData[strScaleKey]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a caption key by transfer type, with an English fallback if the caption is not
        /// found. UploadOne and DeleteOne share no case with Upload, so UploadOne falls to the
        /// default "Communication Status" title.
        /// </summary>
        private string GetTransTitle(TransType nTransType, AlteVik.AppDefines.DataType nDataType)
        {
            string strTitle = string.Empty;
            string strDataType = string.Empty;
            switch (nTransType)
            {
                case TransType.Download:
                    strTitle = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "TITLE_DOWNLOAD", "Download");
                    break;
                case TransType.Upload:
                case TransType.UploadAll:
                    strTitle = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "TITLE_UPLOAD", "Upload");
                    break;
                case TransType.DeleteOne:
                    strTitle = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "TITLE_DELETE", "Delete");
                    break;
                case TransType.DeleteAll:
                    strTitle = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "TITLE_DELETEALL", "Delete All");
                    break;
                default:
                    strTitle = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "TITLE_DEFAULT", "Communication Status");
                    break;
            }
            // Formatting with a single "{0}" returns the caption text unchanged.
            return string.Format("{0}", strTitle);
        }

        /// <summary>
        /// Prepares m_CommTransInfo for a new transfer and always returns 0. The call order
        /// matters. InitCommTransData resets the object first, so all later assignments are made
        /// after Reset. InitCommTransMaxCnt comes last because it reads the TransType, DataType,
        /// Data and NetType that the earlier calls set.
        /// </summary>
        int ProcMakeSendInfo(TransType transType, AlteVik.AppDefines.DataType dataType, object obData)
        {
            int nRet = 0;
            if (m_CommTransInfo == null)
            {
                m_CommTransInfo = new CCommTransInfo();
            }
            InitCommTransData(obData);
            InitCommTransNetType(dataType);
            InitCommTransType(transType);
            InitCommTransMaxCnt();
            return nRet;
        }

        /// <summary>
        /// Stores in nMaxCount how many items the transfer will handle. Download, UploadOne and
        /// DeleteOne count with the download rules, Upload and UploadAll with the upload rules,
        /// DeleteAll always counts 1, and any other type counts 0. For example, an Upload of a PLU
        /// array with 5 elements gives 5.
        /// </summary>
        void InitCommTransMaxCnt()
        {
            TransType transType = m_CommTransInfo.TransType;
            AlteVik.AppDefines.DataType dataType = m_CommTransInfo.DataType;
            object obData = m_CommTransInfo.Data;
            switch (transType)
            {
                case TransType.Download:
                case TransType.UploadOne:
                case TransType.DeleteOne:
                    m_CommTransInfo.nMaxCount = GetDataMaxCount4Download(dataType, obData);
                    // Special shape: an object[] whose [0] and [1] are object arrays and whose
                    // [1][2] is a Plu_image array. In that case the image count replaces the
                    // download count. For example, {object[], {a, b, Plu_image[3]}} gives
                    // GetDataMaxCount4Upload(PluImage, ...) = 3, and the keypad-image flag is set.
                    if (obData is object[])
                    {
                        object[] ob = obData as object[];
                        if (ob[0] is object[] && ob[1] is object[])
                        {
                            object[] ob2 = ob[1] as object[];
                            // The Length test is made on the inner array, since the element read is
                            // ob2[2].
                            if (ob2.Length > 2 && ob2[2] as Zaldetor.Scale.Data.Structure.Plu_image[] != null)
                            {
                                m_CommTransInfo.nMaxCount = GetDataMaxCount4Upload(AlteVik.AppDefines.DataType.PluImage, ob2[2] as Zaldetor.Scale.Data.Structure.Plu_image[]);
                                m_isKeypadImgComplete = true;
                            }
                        }
                    }
                    break;
                case TransType.Upload:
                case TransType.UploadAll:
                    // Upload counting uses its own list of data types. A type missing from that
                    // list ends with a count of 0.
                    m_CommTransInfo.nMaxCount = GetDataMaxCount4Upload(dataType, obData);
                    break;
                case TransType.DeleteAll:
                    // GetDataMaxCount returns 1 for every data type, so a DeleteAll counts as one
                    // step.
                    m_CommTransInfo.nMaxCount = GetDataMaxCount(dataType);
                    break;
                default:
                    m_CommTransInfo.nMaxCount = 0;
                    break;
            }
        }

        void InitCommTransType(TransType transType)
        {
            m_CommTransInfo.TransType = transType;
        }

        /// <summary>
        /// Plu images and standby backgrounds always travel over HTTP. Every other data type uses
        /// the application-wide link type from ScaleManager. ProcOpenScale can still override the
        /// choice for a single scale model.
        /// </summary>
        void InitCommTransNetType(AlteVik.AppDefines.DataType dataType)
        {
            m_CommTransInfo.DataType = dataType;
            if (dataType == AlteVik.AppDefines.DataType.PluImage ||
                dataType == AlteVik.AppDefines.DataType.StandbyBackgrd)
            {
                m_CommTransInfo.NetType = AlteVik.AppScale.ScaleNetworkType.HTTP;
            }
            else
            {
                m_CommTransInfo.NetType = ScaleManager.ScaleNetworkType;
            }
        }

        /// <summary>
        /// Reset runs before Data is stored, so the new payload is not cleared by the reset.
        /// </summary>
        void InitCommTransData(object obData)
        {
            m_CommTransInfo.Reset();
            m_CommTransInfo.Data = obData;
        }

        /// <summary>
        /// Closes every scale in m_mapScaleSendInfo, or does nothing if the map or the library is
        /// missing. A serial link is closed by port name alone; any other link is closed by address
        /// and TCP port. The choice follows m_CommTransInfo.NetType. Entries stay in the map, and
        /// the method always returns 0.
        /// </summary>
        int ProcCloseScale()
        {
            int nRet = 0;
            if (m_mapScaleSendInfo != null && m_clScales != null)
            {
                foreach (CScaleSendInfo cSendInfo in m_mapScaleSendInfo.Values)
                {
                    if (m_CommTransInfo.NetType == ScaleNetworkType.Serial)
                    {
                        m_clScales.Close(cSendInfo.strScaleName);
                    }
                    else
                    {
                        m_clScales.Close(cSendInfo.strScaleName, cSendInfo.nScaleTcpPort);
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// Both branches give 1, so the result is 1 for any data type.
        /// </summary>
        int GetDataMaxCount(AlteVik.AppDefines.DataType dataType)
        {
            int nMaxCnt = 0;
            if (dataType == AlteVik.AppDefines.DataType.AllFunctionKey)
            {
                nMaxCnt = 1;
            }
            else
            {
                nMaxCnt = 1;
            }
            return nMaxCnt;
        }

        /// <summary>
        /// Returns true only when the payload is an object array holding a Plu array at [0] and a
        /// Dt_nutrition array at [1]. Callers pass an object array.
        /// </summary>
        private bool isWithDirectNutri(object obData)
        {
            object[] ob = obData as object[];
            if (ob[0] is Zaldetor.Scale.Data.Structure.Plu[] && ob[1] is Zaldetor.Scale.Data.Structure.Dt_nutrition[])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts the records a download, single upload or single delete will send. The common
        /// rule: a one-dimensional array type has System.Array as its BaseType and counts its
        /// Length, and any single object counts 1. A null payload, or a data type that is not
        /// listed, gives 0.
        /// </summary>
        private int GetDataMaxCount4Download(AlteVik.AppDefines.DataType dataType, object obData)
        {
            int nMaxCnt = 0;
            if (obData == null)
            {
                nMaxCnt = 0;
            }
            else
            {
                switch (dataType)
                {
                    case AlteVik.AppDefines.DataType.Enabled:
                        // When PLUs go together with direct nutrition data, only the PLU array is
                        // counted. For example, {Plu[10], Dt_nutrition[10]} gives 10, not the
                        // outer length of 2.
                        if (isWithDirectNutri(obData))
                        {
                            object[] ob = obData as object[];
                            nMaxCnt = ob[0].GetType().BaseType == typeof(System.Array) ? (ob[0] as System.Array).Length : 1;
                        }
                        else
                        {
                            nMaxCnt = obData.GetType().BaseType == typeof(System.Array) ? (obData as System.Array).Length : 1;
                        }
                        break;
                    case AlteVik.AppDefines.DataType.FixedTare:
                    case AlteVik.AppDefines.DataType.KeyImage:
                    case AlteVik.AppDefines.DataType.PluImage:
                    case AlteVik.AppDefines.DataType.Certification:
                    case AlteVik.AppDefines.DataType.Department:
                    case AlteVik.AppDefines.DataType.PLU:
                    case AlteVik.AppDefines.DataType.TraceDefineMessage:
                    case AlteVik.AppDefines.DataType.Master:
                    case AlteVik.AppDefines.DataType.DefaultMessage:
                    case AlteVik.AppDefines.DataType.Group:
                    case AlteVik.AppDefines.DataType.Message:
                    case AlteVik.AppDefines.DataType.Discount:
                    case AlteVik.AppDefines.DataType.Standalone_Txn:
                    case AlteVik.AppDefines.DataType.Banner:
                    case AlteVik.AppDefines.DataType.RefNutrition:
                    case AlteVik.AppDefines.DataType.Standby:
                    case AlteVik.AppDefines.DataType.MachineInspect:
                    case AlteVik.AppDefines.DataType.ServiceMode:
                    case AlteVik.AppDefines.DataType.DualDisplay:
                    case AlteVik.AppDefines.DataType.Auto_Reset:
                    case AlteVik.AppDefines.DataType.Promotion:
                    case AlteVik.AppDefines.DataType.RunMessage:
                    case AlteVik.AppDefines.DataType.AreaPartial:
                    case AlteVik.AppDefines.DataType.AreaKeyMapInfo:
                    case AlteVik.AppDefines.DataType.AreaBackground:
                    case AlteVik.AppDefines.DataType.ScreenPlu:
                    case AlteVik.AppDefines.DataType.CurrencyUnit:
                    case AlteVik.AppDefines.DataType.Language:
                    case AlteVik.AppDefines.DataType.CheckValidation_DB:
                    case AlteVik.AppDefines.DataType.ManegeraSpecific:
                    case AlteVik.AppDefines.DataType.CheckValidation_Scale:
                    case AlteVik.AppDefines.DataType.StandbyBackgrd:
                    case AlteVik.AppDefines.DataType.ServerUploadFirmwareList:
                    case AlteVik.AppDefines.DataType.OnSale:
                    case AlteVik.AppDefines.DataType.ManegeraNetwork:
                    case AlteVik.AppDefines.DataType.MasterConstants:
                    case AlteVik.AppDefines.DataType.SleepMode:
                    case AlteVik.AppDefines.DataType.NetOperation:
                    case AlteVik.AppDefines.DataType.IpAddress:
                    case AlteVik.AppDefines.DataType.WifiSelectAP:
                    case AlteVik.AppDefines.DataType.WifiBasicSetting:
                    case AlteVik.AppDefines.DataType.WifiAdvancedSetting:
                    case AlteVik.AppDefines.DataType.WifiLMAC:
                    case AlteVik.AppDefines.DataType.TAX:
                    case AlteVik.AppDefines.DataType.ORIGIN:
                    case AlteVik.AppDefines.DataType.BARCODE:
                    case AlteVik.AppDefines.DataType.SYMBOL:
                    case AlteVik.AppDefines.DataType.INGREDIENT:
                    case AlteVik.AppDefines.DataType.KTRACEABILITY:
                    case AlteVik.AppDefines.DataType.KTRACE_GRADE:
                    case AlteVik.AppDefines.DataType.KTRACE_SLAUGHT:
                    case AlteVik.AppDefines.DataType.KTRACE_USE:
                    case AlteVik.AppDefines.DataType.KTRACE_PART:
                    case AlteVik.AppDefines.DataType.STORE:
                    case AlteVik.AppDefines.DataType.CLERK:
                    case AlteVik.AppDefines.DataType.SCROLL_MSG:
                    case AlteVik.AppDefines.DataType.CATEGORY_NAME:
                    case AlteVik.AppDefines.DataType.PRICE_CORRECTION:
                    case AlteVik.AppDefines.DataType.ADVERTISE_MOVIE:
                    case AlteVik.AppDefines.DataType.ALL:
                    // CL8000 키패드: [0] 키패드 크기, [1] 키패드 (두 번 요청)
                    case AlteVik.AppDefines.DataType.KEY8000:
                    case AlteVik.AppDefines.DataType.KEYPAD_SIZE8000:
                    case AlteVik.AppDefines.DataType.STORE_LABELCAPTION:
                        // For example, a Department[4] payload gives 4, and a single Department
                        // object gives 1.
                        nMaxCnt = obData.GetType().BaseType == typeof(System.Array) ? (obData as System.Array).Length : 1;
                        break;
                    case AlteVik.AppDefines.DataType.AllFunctionKey:
                        // An array of function keys is counted in full on a TCP link. On any other
                        // link the count is one less: for example, 6 elements on a serial link
                        // give 5. The link type comes from m_CommTransInfo, which
                        // InitCommTransNetType has already set.
                        if (obData.GetType().BaseType == typeof(System.Array))
                        {
                            if (this.m_CommTransInfo.NetType == ScaleNetworkType.Tcp)
                            {
                                nMaxCnt = (obData as System.Array).Length;
                            }
                            else
                            {
                                nMaxCnt = (obData as System.Array).Length - 1;
                            }
                        }
                        else if(obData is Zaldetor.Scale.Data.Structure.KeyV2SendData)
                        {
                            Zaldetor.Scale.Data.Structure.KeyV2SendData keyV2SendData = obData as Zaldetor.Scale.Data.Structure.KeyV2SendData;
                            if (keyV2SendData != null && keyV2SendData.GetData(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType.KEY_DATA) != null)
                            {
                                if((keyV2SendData.GetData(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType.KEY_DATA) as Zaldetor.Scale.Data.Structure.KeyV2KeyData).KeyData != null)
                                {
                                    nMaxCnt = Enum.GetValues(typeof(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType)).Cast<int>().Max() - 2;
                                }
                                else
                                {
                                    nMaxCnt = 1;
                                }
                            }
                        }
                        else if(obData is Zaldetor.Scale.Data.Structure.Key)
                        {
                            nMaxCnt = 1;
                        }
                        break;
                    // These operations run as a single step, whatever the payload holds.
                    case AlteVik.AppDefines.DataType.SPSCalibrate:
                    case AlteVik.AppDefines.DataType.ScaleInformation:
                    case AlteVik.AppDefines.DataType.CL5200MultiFirmware:
                        nMaxCnt = 1;
                        break;
                    // A firmware payload is an object array whose element [1] holds the items.
                    // Their count is that array's Length, and the count is 0 when [1] is not an
                    // array.
                    case AlteVik.AppDefines.DataType.Firmware:
                        object ob1 = obData.GetType().BaseType == typeof(System.Array) ? (obData as object[])[1] : null;
                        if (ob1.GetType().BaseType == typeof(System.Array))
                        {
                            nMaxCnt = (ob1 as System.Array).Length;
                        }
                        else
                        {
                            nMaxCnt = 0;
                        }
                        break;
                    // Three shapes are accepted. If [0] is null, the count is the length of [1].
                    // If [0] is not an array, the count is the length of the outer array. If [0]
                    // is an array, the count is its own length. For example, {null, string[3]}
                    // gives 3, and {"a", "b"} gives 2.
                    case AlteVik.AppDefines.DataType.FirmwareFromServer5200:
                        object[] ob2 = obData as object[];
                        if (ob2[0] == null)
                        {
                            nMaxCnt = (ob2[1] as System.Array).Length;
                        }
                        else if (ob2[0] is System.Array == false)
                        {
                            nMaxCnt = (ob2 as System.Array).Length;
                        }
                        else
                        {
                            nMaxCnt = (ob2[0] as System.Array).Length;
                        }
                        break;
                    // Data types with no case here, such as REPORT on a download, count 0.
                    default:
                        nMaxCnt = 0;
                        break;
                }
            }
            return nMaxCnt;
        }

        /// <summary>
        /// Counts items for Upload and UploadAll with the same array-or-single rule as the download
        /// counter, but over a different list of types. Here Enabled has no nutrition special case,
        /// REPORT and FirmwareFromServer5200 count generically, and types such as OnSale, TAX or
        /// KEY8000 fall to 0.
        /// </summary>
        private int GetDataMaxCount4Upload(AlteVik.AppDefines.DataType dataType, object obData)
        {
            int nMaxCnt = 0;
            if (obData == null)
            {
                nMaxCnt = 0;
            }
            else
            {
                switch (dataType)
                {
                    case AlteVik.AppDefines.DataType.Enabled:
                    case AlteVik.AppDefines.DataType.FixedTare:
                    case AlteVik.AppDefines.DataType.KeyImage:
                    case AlteVik.AppDefines.DataType.PluImage:
                    case AlteVik.AppDefines.DataType.Certification:
                    case AlteVik.AppDefines.DataType.Department:
                    case AlteVik.AppDefines.DataType.PLU:
                    case AlteVik.AppDefines.DataType.TraceDefineMessage:
                    case AlteVik.AppDefines.DataType.Master:
                    case AlteVik.AppDefines.DataType.DefaultMessage:
                    case AlteVik.AppDefines.DataType.Group:
                    case AlteVik.AppDefines.DataType.Message:
                    case AlteVik.AppDefines.DataType.Discount:
                    case AlteVik.AppDefines.DataType.Banner:
                    case AlteVik.AppDefines.DataType.RefNutrition:
                    case AlteVik.AppDefines.DataType.Standby:
                    case AlteVik.AppDefines.DataType.MachineInspect:
                    case AlteVik.AppDefines.DataType.ServiceMode:
                    case AlteVik.AppDefines.DataType.DualDisplay:
                    case AlteVik.AppDefines.DataType.Auto_Reset:
                    case AlteVik.AppDefines.DataType.Promotion:
                    case AlteVik.AppDefines.DataType.RunMessage:
                    case AlteVik.AppDefines.DataType.AreaPartial:
                    case AlteVik.AppDefines.DataType.AreaKeyMapInfo:
                    case AlteVik.AppDefines.DataType.AreaBackground:
                    case AlteVik.AppDefines.DataType.ScreenPlu:
                    case AlteVik.AppDefines.DataType.CurrencyUnit:
                    case AlteVik.AppDefines.DataType.Language:
                    case AlteVik.AppDefines.DataType.CheckValidation_DB:
                    case AlteVik.AppDefines.DataType.ManegeraSpecific:
                    case AlteVik.AppDefines.DataType.CheckValidation_Scale:
                    case AlteVik.AppDefines.DataType.StandbyBackgrd:
                    case AlteVik.AppDefines.DataType.FirmwareFromServer5200:
                    case AlteVik.AppDefines.DataType.ManegeraNetwork:
                    case AlteVik.AppDefines.DataType.MasterConstants:
                    case AlteVik.AppDefines.DataType.SleepMode:
                    case AlteVik.AppDefines.DataType.NetOperation:
                    case AlteVik.AppDefines.DataType.IpAddress:
                    case AlteVik.AppDefines.DataType.WifiSelectAP:
                    case AlteVik.AppDefines.DataType.WifiBasicSetting:
                    case AlteVik.AppDefines.DataType.WifiAdvancedSetting:
                    case AlteVik.AppDefines.DataType.WifiLMAC:
                    case AlteVik.AppDefines.DataType.REPORT:
                        nMaxCnt = obData.GetType().BaseType == typeof(System.Array) ? (obData as System.Array).Length : 1;
                        break;
                    case AlteVik.AppDefines.DataType.AllFunctionKey:
                        // Same rule as for downloads: a TCP link counts the full array, any other
                        // link counts one less.
                        if (obData.GetType().BaseType == typeof(System.Array))
                        {
                            if (this.m_CommTransInfo.NetType == ScaleNetworkType.Tcp)
                            {
                                nMaxCnt = (obData as System.Array).Length;
                            }
                            else
                            {
                                nMaxCnt = (obData as System.Array).Length - 1;
                            }
                        }
                        else if (obData is Zaldetor.Scale.Data.Structure.KeyV2SendData)
                        {
                            Zaldetor.Scale.Data.Structure.KeyV2SendData keyV2SendData = obData as Zaldetor.Scale.Data.Structure.KeyV2SendData;
                        if (keyV2SendData != null && keyV2SendData.GetData(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType.KEY_DATA) != null)
                        {
                            if ((keyV2SendData.GetData(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType.KEY_DATA) as Zaldetor.Scale.Data.Structure.KeyV2KeyData).KeyData != null)
                            {
                                nMaxCnt = Enum.GetValues(typeof(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType)).Cast<int>().Max() - 2;
                            }
                            else
                            {
                                nMaxCnt = 1;
                            }
                        }
                        }
                        break;
                    case AlteVik.AppDefines.DataType.SPSCalibrate:
                    case AlteVik.AppDefines.DataType.ScaleInformation:
                    case AlteVik.AppDefines.DataType.CL5200MultiFirmware:
                        nMaxCnt = 1;
                        break;
                    case AlteVik.AppDefines.DataType.Firmware:
                        // The firmware items sit at [1] of the object array, as in the download
                        // counter.
                        object ob1 = obData.GetType().BaseType == typeof(System.Array) ? (obData as object[])[1] : null;
                        if (ob1.GetType().BaseType == typeof(System.Array))
                        {
                            nMaxCnt = (ob1 as System.Array).Length;
                        }
                        else
                        {
                            nMaxCnt = 0;
                        }
                        break;
                    default:
                        nMaxCnt = 0;
                        break;
                }
            }
            return nMaxCnt;
        }

        /// <summary>
        /// Dispatches the status window's actions. Start clears the cancel flag, opens the scales
        /// and starts sending; ProcOpenScale's result is not checked, but scales that failed to
        /// open have already been removed from m_mapScaleSendInfo. Cancel sets the flag and closes
        /// the links but keeps the window. Close shuts the links, disposes the window and clears
        /// the field, so later state updates skip it.
        /// </summary>
        void StatusWnd_OnAction(Action StartCancel, List<AlteVik.AppScale.ScaleInfo> lstScaleInfo = null)
        {
            switch (StartCancel)
            {
                case Action.Start:
                    m_isTransCancel = false;
                    ProcOpenScale(lstScaleInfo);
                    ProcStartSendAllScale();
                    break;
                case Action.Cancel:
                    m_isTransCancel = true;
                    ProcCloseScale();
                    break;
                case Action.Close:
                    ProcCloseScale();
                    m_wndStatus.Dispose();
                    m_wndStatus = null;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Scale Open
        /// </summary>
        /// <param name="lstScaleInfo">Scale별 정보를 담은 List</param>
        /// <returns>처리 결과 => Error Code Defines 참조</returns>
        int ProcOpenScale(List<AlteVik.AppScale.ScaleInfo> lstScaleInfo)
        {
            int nRet = 0;
            int nSuccessCnt = 0;
            int nOpenResult = 0;
            string strState = string.Empty;
            string strDefaultState = "Communication Error";
            // Earlier connections are dropped first. If that fails, nothing is opened, the maps
            // are left as they were, and the result is 0.
            if (m_clScales.CloseAllOfScale() == 1)
            {
                // nScaleCount is set to all requested scales, including those that later fail to
                // open.
                m_CommTransInfo.nScaleCount = lstScaleInfo.Count;
                m_mapScaleSendInfo.Clear();
                m_mapScaleRecvData.Clear();
                foreach (AlteVik.AppScale.ScaleInfo clsInfo in lstScaleInfo)
                {
                    CScaleSendInfo cSendInfo = new CScaleSendInfo();
                    // Link type overrides are applied in order. Model code 7200 with function keys
                    // may switch to HTTP through SetNetType, and model code 7200 firmware
                    // downloads pick HTTP or Tcp. Model code 8000 is checked last, so HTTP4Client
                    // always wins for it.
                    ScaleNetworkType netType = m_CommTransInfo.NetType; //network type의 default는 m_CommTransInfo 참조
                    if (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 7200 && m_CommTransInfo.DataType == AlteVik.AppDefines.DataType.AllFunctionKey)  // 7200은 예외
                    {
                        SetNetType(ref netType);
                    }
                    // A firmware download to model code 7200 over serial starts at data index 1.
                    // On a network link, a non-null [0] selects HTTP and shows a "processing"
                    // state. A null [0] selects Tcp and also starts at index 1. Other transfer
                    // types leave the link type as it is.
                    if (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 7200 && m_CommTransInfo.DataType == AlteVik.AppDefines.DataType.Firmware)  // 7200은 예외
                    {
                        object[] oData = null;
                        oData = m_CommTransInfo.Data as object[];
                        if (oData != null)
                        {
                            TransType nTransType = m_CommTransInfo.TransType;
                            switch (nTransType)
                            {
                                case TransType.Download:
                                    if (netType == ScaleNetworkType.Serial)
                                    {
                                        cSendInfo.nCurrentDataIndex = 1;
                                    }
                                    else
                                    {
                                        if (oData[0] != null)
                                        {
                                            netType = ScaleNetworkType.HTTP;
                                            SetStateInformation(clsInfo.strScaleKey, SendState.Working, string.Format("{0} {1}",
                                                m_mapStoreMenuList[AlteVik.AppDefines.StoreSubMenuCode.Firmware],
                                                AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "SEND_PROCESSING", "Processing...")));
                                        }
                                        else
                                        {
                                            netType = ScaleNetworkType.Tcp;
                                            cSendInfo.nCurrentDataIndex = 1;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Same link and start-index rules as the Firmware block above, applied to
                    // FirmwareFromServer5200 payloads.
                    if (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 7200 && m_CommTransInfo.DataType == AlteVik.AppDefines.DataType.FirmwareFromServer5200)  // 7200은 예외
                    {
                        object[] oData = null;
                        oData = m_CommTransInfo.Data as object[];
                        if (oData != null)
                        {
                            TransType nTransType = m_CommTransInfo.TransType;
                            switch (nTransType)
                            {
                                case TransType.Download:
                                    if (netType == ScaleNetworkType.Serial)
                                    {
                                        cSendInfo.nCurrentDataIndex = 1;
                                    }
                                    else
                                    {
                                        if (oData[0] != null)
                                        {
                                            netType = ScaleNetworkType.HTTP;
                                            SetStateInformation(clsInfo.strScaleKey, SendState.Working, string.Format("{0} {1}",
                                                m_mapStoreMenuList[AlteVik.AppDefines.StoreSubMenuCode.Firmware],
                                                AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "SEND_PROCESSING", "Processing...")));
                                        }
                                        else
                                        {
                                            netType = ScaleNetworkType.Tcp;
                                            cSendInfo.nCurrentDataIndex = 1;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    if (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 8000)  // 8000은 무조건 HTTP4Client
                    {
                        netType = ScaleNetworkType.HTTP4Client;
                    }
                    // Default timeout is 3000, replaced below for some KeyImage writes.
                    int nTimeout = 3000;
                    if (m_CommTransInfo.DataType == AlteVik.AppDefines.DataType.KeyImage) // 이미지 쓰는 경우 Timeout 20초로 설정한다
                    {
                        // KeyImage writes get a 20000 ms timeout instead of 3000 ms only on model
                        // codes 3000, 5210 and 6000, or on 5200 and 5500 when the first digit of
                        // strVersion is at least 3.
                        if (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 3000 ||
                            ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 5210 ||
                            ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 6000 ||
                            (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 5200 && (clsInfo.strVersion[0] - '0') >= 3) ||
                            (ScaleManager.GetScaleModelCodeByName(clsInfo.strModel) == 5500 && (clsInfo.strVersion[0] - '0') >= 3))
                        {
                            // The digit is found by subtracting '0' from the first character. For
                            // example, a 5500 with version "3.02" gives 3 and uses 20000; "2.90"
                            // gives 2 and keeps 3000.
                            nTimeout = 20000;
                        }
                    }
                    // Each branch registers the scale under its key before opening and removes it
                    // if the open does not return 1. Add throws when a key is already present, so
                    // scale keys in the list must be unique. Tcp and HTTP4Client prepare send data
                    // only after a successful open; HTTP prepares it before opening.
                    switch (netType)
                    {
                        case ScaleNetworkType.Serial:
                            cSendInfo.strScaleName = clsInfo.strSerialPort;
                            cSendInfo.strScaleKey = clsInfo.strScaleKey;
                            cSendInfo.Step = TransStep.OpenScale;
                            // On a serial link, the send data is prepared before Open is called.
                            SetSendDataEachScale(clsInfo.strScaleKey, ref cSendInfo);
                            m_mapScaleSendInfo.Add(clsInfo.strScaleKey, cSendInfo);
                            // The serial open takes the port and its line settings (baud rate,
                            // data bits, parity, stop bits), together with the computed timeout.
                            nOpenResult = m_clScales.Open(ScaleManager.GetScaleModelCodeByName(clsInfo.strModel), clsInfo.strVersion, clsInfo.strSerialPort, clsInfo.nBaudrate, clsInfo.nDataBit, clsInfo.nParity, clsInfo.nStopBit, nTimeout, 3, PROTOCOL_TYPE.PROTOCOL_ACII);
                            if (nOpenResult != 1)
                            {
                                m_mapScaleSendInfo.Remove(clsInfo.strScaleKey);
                            }
                            else
                            {
                                nSuccessCnt++;
                            }
                            break;
                        case ScaleNetworkType.Tcp:
                            cSendInfo.strScaleName = clsInfo.strIPAddress;
                            cSendInfo.nScaleTcpPort = clsInfo.nTcpPort;
                            cSendInfo.strScaleKey = clsInfo.strScaleKey;
                            cSendInfo.Step = TransStep.OpenScale;
                            m_mapScaleSendInfo.Add(clsInfo.strScaleKey, cSendInfo);
                            // The TCP open takes the scale's IP address and port together with the
                            // computed timeout.
                            nOpenResult = m_clScales.Open(ScaleManager.GetScaleModelCodeByName(clsInfo.strModel), clsInfo.strVersion, clsInfo.strIPAddress, clsInfo.nTcpPort, nTimeout, 3, PROTOCOL_TYPE.PROTOCOL_ACII);
                            if (nOpenResult == 1)
                            {
                                SetSendDataEachScale(clsInfo.strScaleKey, ref cSendInfo);
                                nSuccessCnt++;
                            }
                            else
                            {
                                m_mapScaleSendInfo.Remove(clsInfo.strScaleKey);
                            }
                            break;
                        case ScaleNetworkType.HTTP:
                            cSendInfo.strScaleName = clsInfo.strIPAddress;
                            cSendInfo.nScaleTcpPort = clsInfo.nTcpPort;
                            cSendInfo.strScaleKey = clsInfo.strScaleKey;
                            cSendInfo.Step = TransStep.OpenScale;
                            SetSendDataEachScale(clsInfo.strScaleKey, ref cSendInfo);
                            m_mapScaleSendInfo.Add(clsInfo.strScaleKey, cSendInfo);
                            // The HTTP open takes the address, the port and two credential
                            // strings, with no timeout argument.
                            nOpenResult = m_clScales.Open(ScaleManager.GetScaleModelCodeByName(clsInfo.strModel), clsInfo.strVersion, clsInfo.strIPAddress, clsInfo.nTcpPort, "<SCALE_USER>", "<SCALE_PASSWORD>");
                            if (nOpenResult == 1)
                            {
                                nSuccessCnt++;
                            }
                            else
                            {
                                m_mapScaleSendInfo.Remove(clsInfo.strScaleKey); ;
                            }
                            break;
                        case ScaleNetworkType.HTTP4Client:
                            cSendInfo.strScaleName = clsInfo.strIPAddress;
                            cSendInfo.nScaleTcpPort = clsInfo.nTcpPort;
                            cSendInfo.strScaleKey = clsInfo.strScaleKey;
                            cSendInfo.Step = TransStep.OpenScale;
                            m_mapScaleSendInfo.Add(clsInfo.strScaleKey, cSendInfo);
                            int nScaleModelCode = ScaleManager.GetScaleModelCodeByName(clsInfo.strModel);
                            string strIPAddress = clsInfo.strIPAddress;
                            int nTcpPort = clsInfo.nTcpPort;
                            string strVersion = clsInfo.strVersion;
                            // The store code and the price, weight, percent and nutrition decimal
                            // places come from application-wide settings, so every scale in the
                            // batch receives the same values.
                            int nStoreCode = AppInformation.AppSendCountCL8000;
                            int nPriceDecPoint = AppInformation.AppPriceDecimal;
                            int nWeightDecPoint = AppInformation.AppWeightDecimal;
                            int nPercentDecPoint = AppInformation.AppPercentDecimal;
                            int nNutriDecPoint = AppInformation.AppNutritionDecimal;
                            // Data types outside isAllowDataType8000 are never opened: the 8000 has no record for them.
                            if (isAllowDataType8000(m_CommTransInfo.DataType))
                            {
                                nOpenResult = m_clScales.OpenHTTP(nScaleModelCode, strVersion, strIPAddress, nTcpPort, nTimeout, 3, nPriceDecPoint, nWeightDecPoint, nPercentDecPoint, nNutriDecPoint, nStoreCode);
                            }
                            else
                            {
                                // A data type outside the allowed list is reported as a failed
                                // open with the library's not-supported code.
                                nOpenResult = (int)ErrorCommON.RESULT_NOT_SUPPORT_IN_THISMODEL;
                            }
                            if (nOpenResult == 1)
                            {
                                SetSendDataEachScale(clsInfo.strScaleKey, ref cSendInfo);
                                nSuccessCnt++;
                            }
                            else
                            {
                                m_mapScaleSendInfo.Remove(clsInfo.strScaleKey);
                            }
                            break;
                        default:
                            break;
                    }
                    // Failures are reported per scale. Code -1007 and code -1003 get their own
                    // captions, and every other code gets a generic one. The numeric code is
                    // appended, for example "Wrong Parameter (-1003)" when only the fallback text
                    // is available.
                    if (nOpenResult != 1)
                    {
                        switch (nOpenResult)
                        {
                            case -1007:
                                strState = "ERROR_NOT_SUPPORT_IN_THISMODEL";
                                strDefaultState = "Not support in this model";
                                break;
                            case -1003:
                                strState = "ERROR_WRONG_PARAMETER";
                                strDefaultState = "Wrong Parameter";
                                break;
                            default:
                                strState = "ERROR_DEFAULT";
                                strDefaultState = "Communication Error";
                                break;
                        }
                        SetStateInformation(clsInfo.strScaleKey, SendState.Fail,
                            AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, strState, strDefaultState) + string.Format(" ({0})", nOpenResult));
                    }
                }
                // Any single failure makes the result 0, even though the scales that did open stay
                // in m_mapScaleSendInfo.
                if (nSuccessCnt == lstScaleInfo.Count)
                {
                    nRet = 1;
                }
            }
            return nRet;
        }

        /// <summary>
        /// Switches the link to HTTP for a function-key transfer to model code 7200. That happens
        /// when a Download object-array payload has a non-null element [2], or when a KeyV2SendData
        /// payload carries at least one image file entry. Otherwise netType is left unchanged. An
        /// object-array payload needs at least three elements here.
        /// </summary>
        void SetNetType(ref ScaleNetworkType netType)  // 7200에 내부 이미지 저장하기 위해 넣어두었다
        {

            object[] oData = null;
            oData = m_CommTransInfo.Data as object[];
            if (oData != null)
            {
                TransType nTransType = m_CommTransInfo.TransType;
                switch (nTransType)
                {
                    case TransType.Download:
                        if (oData[2] != null)
                        {
                            netType = ScaleNetworkType.HTTP;
                        }
                        break;
                    default:
                        break;
                }
            }
            if (m_CommTransInfo.Data is Zaldetor.Scale.Data.Structure.KeyV2SendData)
            {
                Zaldetor.Scale.Data.Structure.KeyV2ImageFileData ImageFileData = (m_CommTransInfo.Data as Zaldetor.Scale.Data.Structure.KeyV2SendData).GetData(Zaldetor.Scale.Data.Structure.KeyV2SendData.SendType.IMAGE_FILE_DATA) as Zaldetor.Scale.Data.Structure.KeyV2ImageFileData;
                if (ImageFileData != null && ImageFileData.GetData() != null && ImageFileData.GetData().Count > 0)
                {
                    netType = ScaleNetworkType.HTTP;
                }
            }
        }

        /// <summary>
        /// Returns true only for the data types listed here. ProcOpenScale uses it to open model
        /// code 8000 scales over HTTP4Client.
        /// </summary>
        bool isAllowDataType8000(AlteVik.AppDefines.DataType dataType)
        {
            switch (dataType)
            {
                case AlteVik.AppDefines.DataType.Enabled:
                case AlteVik.AppDefines.DataType.PluImage:
                case AlteVik.AppDefines.DataType.Department:
                case AlteVik.AppDefines.DataType.Group:
                case AlteVik.AppDefines.DataType.Message:
                case AlteVik.AppDefines.DataType.PLU:
                case AlteVik.AppDefines.DataType.TraceDefineMessage:
                case AlteVik.AppDefines.DataType.Master:
                case AlteVik.AppDefines.DataType.Discount:
                case AlteVik.AppDefines.DataType.DefaultMessage:
                case AlteVik.AppDefines.DataType.RefNutrition:
                case AlteVik.AppDefines.DataType.SPSCalibrate:
                case AlteVik.AppDefines.DataType.ScaleInformation:
                case AlteVik.AppDefines.DataType.CL5200MultiFirmware:
                case AlteVik.AppDefines.DataType.CurrencyUnit:
                case AlteVik.AppDefines.DataType.Language:
                case AlteVik.AppDefines.DataType.FirmwareFromServer5200:
                case AlteVik.AppDefines.DataType.ServerUploadFirmwareList:
                case AlteVik.AppDefines.DataType.LANInformation:
                case AlteVik.AppDefines.DataType.FixedTare:
                case AlteVik.AppDefines.DataType.OnSale:
                case AlteVik.AppDefines.DataType.ManegeraSpecific:
                case AlteVik.AppDefines.DataType.Firmware:
                case AlteVik.AppDefines.DataType.StandbyBackgrd:
                case AlteVik.AppDefines.DataType.KeyImage:
                case AlteVik.AppDefines.DataType.ScreenPlu:
                case AlteVik.AppDefines.DataType.SleepMode:
                case AlteVik.AppDefines.DataType.AreaKeyMapInfo:
                case AlteVik.AppDefines.DataType.Promotion:
                case AlteVik.AppDefines.DataType.AreaPartial:
                case AlteVik.AppDefines.DataType.RunMessage:
                case AlteVik.AppDefines.DataType.AreaBackground:
                case AlteVik.AppDefines.DataType.KEY8000:
                case AlteVik.AppDefines.DataType.KEYPAD_SIZE8000:
                case AlteVik.AppDefines.DataType.MasterConstants:
                case AlteVik.AppDefines.DataType.PARAMETER_CL8000:
                case AlteVik.AppDefines.DataType.SPARESALESCREENSETTINGCL8000:
                case AlteVik.AppDefines.DataType.REPORT:
                case AlteVik.AppDefines.DataType.TAX:
                case AlteVik.AppDefines.DataType.ORIGIN:
                case AlteVik.AppDefines.DataType.BARCODE:
                case AlteVik.AppDefines.DataType.SYMBOL:
                case AlteVik.AppDefines.DataType.INGREDIENT:
                case AlteVik.AppDefines.DataType.KTRACEABILITY:
                case AlteVik.AppDefines.DataType.KTRACE_GRADE:
                case AlteVik.AppDefines.DataType.KTRACE_SLAUGHT:
                case AlteVik.AppDefines.DataType.KTRACE_USE:
                case AlteVik.AppDefines.DataType.KTRACE_PART:
                case AlteVik.AppDefines.DataType.STORE:
                case AlteVik.AppDefines.DataType.CLERK:
                case AlteVik.AppDefines.DataType.SCROLL_MSG:
                case AlteVik.AppDefines.DataType.CATEGORY_NAME:
                case AlteVik.AppDefines.DataType.PRICE_CORRECTION:
                case AlteVik.AppDefines.DataType.ADVERTISE_MOVIE:
                case AlteVik.AppDefines.DataType.ADVERTISE_IMAGE:
                case AlteVik.AppDefines.DataType.DATE_INFO:
                case AlteVik.AppDefines.DataType.ALL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a scale's state in the status window, together with the current data and transfer
        /// types and the scale's receive count. TryGetValue replaces the freshly created value with
        /// the stored entry, or with the type's default when the key is absent. Without a window
        /// nothing is shown, and the method always returns 0.
        /// </summary>
        int SetStateInformation(string strScaleKey, SendState state, string strMessage)
        {
            int nRet = 0;
            AlteVik.AppDefines.StRecvDataFromScale clsRecvData;
            clsRecvData = new AlteVik.AppDefines.StRecvDataFromScale();
            m_mapScaleRecvData.TryGetValue(strScaleKey, out clsRecvData);
            if (m_wndStatus != null)
            {
                m_wndStatus.SetState(strScaleKey, state, strMessage, m_CommTransInfo.DataType, m_CommTransInfo.TransType, clsRecvData.nRecvCount);
            }
            return nRet;
        }
        private Zaldetor.Scale.Data.IData[] GetSendDataFromSourceDataCL8000(string strScaleKey, TransType nTransType, AlteVik.AppDefines.DataType nDataType)
        {
            List<Zaldetor.Scale.Data.IData> lstSendCL8000Data = new List<Zaldetor.Scale.Data.IData>();
            return lstSendCL8000Data.ToArray();
        }
    }
}
