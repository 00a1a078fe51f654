/*
 * Builds the request for one scale when a transfer starts, then hands it on or records why nothing
 * was sent. ProcStartSendDataToScale looks up the scale and its entry in m_mapScaleSendInfo and
 * marks that entry ready. For a CL8000 it also resets the paging values (index, total and batch
 * size). ProcMakeSendData then builds a fresh SendData whose DataType and WorkType come from the
 * current transfer in m_CommTransInfo. Other models, and a scale key that is not in the list,
 * fetch their items by data type through GetSendDataFromSourceData, while a CL8000 gets one item
 * per request, picked by sendPage or nCurrentDataIndex, which SetScaleSendInforNext advances
 * between requests. A non-empty batch goes to ProcSendDataToScale, and an empty one ends the send
 * as complete or failed through SetStateInformation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaldetor;
using static Zaldetor.Scale.Data;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.AppScale;
using AppDefines = AlteVik.AppDefines;

using SendData = Zaldetor.Scale.Data.Structure.SendData;

namespace CommManager
{
    public partial class AppCommManager 
    {
        #region SendData
        
        /// <summary>
        /// Data types not listed return an empty array, which the caller reports as no data to
        /// send. Labels, keys, parameters and similar types may add several items, while the others
        /// add one.
        /// </summary>
        private IData[] GetSendDataFromSourceData(string strScaleKey, TransType nTransType, DataType nDataType)
        {
            // Each case appends to this one list, so types that yield several items and types that
            // yield one both end up as a single flat array.
            List<IData> listSendData = new List<IData>();

            switch (nDataType)
            {
                case DataType.PLU:
                    // PLU and PLU image each add exactly one entry, whatever the fetch returns.
                    listSendData.Add(GetPluData(strScaleKey, nTransType));
                    break;
                case DataType.PLU_IMAGE:
                    listSendData.Add(GetPluImageData(strScaleKey, nTransType));
                    break;
                case DataType.LABEL:
                    // AddRange throws on a null argument, so a null result from GetLabelData is
                    // swapped for an empty array and adds no items.
                    listSendData.AddRange(GetLabelData(strScaleKey, nTransType) ?? new IData[0]);
                    break;
                case DataType.DEPT:
                case DataType.GROUP:
                case DataType.TARE:
                case DataType.SALING_MSG:
                case DataType.TAX:
                case DataType.SYMBOL:
                case DataType.BARCODE:
                case DataType.CLASS:
                case DataType.ORIGIN:
                case DataType.SCALE_NAME:
                case DataType.ADVERTISEMENT:
                case DataType.WEIGHT_RANGE:
                case DataType.SERVER_IP:
                case DataType.BAR_MSG:
                case DataType.ACCUMULATED_USE:
                case DataType.INGREDIENT:
                case DataType.KTRACE_USE:
                case DataType.KTRACE_GRADE:
                case DataType.KTRACE_ORIGIN:
                case DataType.KTRACE_SLAUGHT:
                case DataType.KTRACE_PART:
                case DataType.PARAMETER_CL8000:
                case DataType.SPARESALESCREENSETTINGCL8000:
                case DataType.DATA_NUTRITION:
                    // All of these table types share one fetch that gets nDataType to tell them
                    // apart, and each adds one item.
                    listSendData.Add(GetTableData(strScaleKey, nTransType, nDataType));
                    break;
                case DataType.STORE:
                case DataType.CLERK:
                case DataType.STORE_CUSTOMER:
                case DataType.STORE_LINK:
                case DataType.SCROLL_MSG:
                case DataType.STORE_LABELCAPTION:
                case DataType.STORE_SCANNERMAP:
                case DataType.STORE_MOVIE_FILE:
                case DataType.STORE_PRICECORRECTION:
                case DataType.ENVIRONMENT_SETUP:
                case DataType.CATCH_WEIGHT:
                case DataType.LABEL_PRINTER:
                    // These store-level types share GetStoreData in the same way, keyed by
                    // nDataType, with one item each.
                    listSendData.Add(GetStoreData(strScaleKey, nTransType, nDataType));
                    break;
                case DataType.CATEGORY_NAME:
                    // This case and the other AddRange cases below have no null substitute like
                    // the label case has, so these fetches must return an array, which may be
                    // empty.
                    listSendData.AddRange(GetCategoryNameData(strScaleKey, nTransType));
                    break;
                case DataType.DIGITALSIGAGEMESSAGE:
                    listSendData.AddRange(GetRemoteControlData(strScaleKey, nTransType));
                    break;
                case DataType.REPORT:
                    listSendData.Add(GetReportData(strScaleKey, nTransType));
                    break;
                case DataType.KEY:
                    listSendData.AddRange(GetKeyData(strScaleKey, nTransType));
                    break;
                case DataType.KEY_CL7200:
                    listSendData.AddRange(GetCL7200KeyData(strScaleKey, nTransType));
                    break;
                case DataType.PARAMETER:
                    listSendData.AddRange(GetParameterData(strScaleKey, nTransType));
                    break;
                case DataType.PARAMETER_LIST_CL8000:
                case DataType.DATA_PLU_MULTIDOWNLOAD:
                    // The parameter list (or the multi-download batch) is already built by the
                    // caller and is sent unchanged.
                    listSendData.AddRange(m_CommTransInfo.Data as IData[]);
                    break;
                case DataType.DATE_TIME_SYNC:
                    listSendData.Add(GetDateTimeSyncData(strScaleKey, nTransType));
                    break;
                case DataType.LABEL_DELETE:
                    listSendData.AddRange(GetLabelDeleteData(strScaleKey, nTransType));
                    break;
            }
            return listSendData.ToArray();
        }

        /// <summary>
        /// The order matters here: status and CL8000 paging are reset before the data is built,
        /// because the CL8000 builders read sendPage, nCurrentDataIndex and nTotalDataCount from
        /// sendInfo.
        /// </summary>
        private int ProcStartSendDataToScale(string strScaleKey)
        {
            int nRes = 0;
            // A scale key that is not in the list gives null here.
            ScaleInfo scaleTemp = ScaleManager.GetScaleList().Find(s => s.strScaleKey == strScaleKey);

            // An entry for this key must already exist in m_mapScaleSendInfo, even though a key
            // missing from the scale list above is tolerated as null.
            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];

            SendData sendData = new SendData();

            InitProtocolType(scaleTemp, ref sendData);
            InitSacleStatus(ref sendInfo);    

            // Only CL8000 resets its paging counters here. Other models take nTotalDataCount in
            // MakeSendData, after their data is fetched.
            if (scaleTemp != null && scaleTemp.strModel == "CL8000")
            {
                InitSendInfoCL8000(ref sendInfo);
            }

            // For a CL8000 this reads the paging values just reset. For other models it fetches
            // the items and then sets nTotalDataCount.
            ProcMakeSendData(scaleTemp, ref sendInfo, ref sendData);

            // WorkType 2002(Status Query) 일 때 처리
            this.InitExceptionalWorkType(sendData, sendInfo);

            // Only a non-empty batch is passed on to the scale, and the two branches below handle
            // an empty one.
            if (sendData.arrData.Count > 0)
            {
                this.ProcSendDataToScale(sendInfo, sendData);
            }
            else if (m_CommTransInfo.TransType == TransType.Upload && m_CommTransInfo.DataType == DataType.KEY_CL7200 && sendInfo.nCurrentDataIndex == 2)
            {
                SetStateInformation(strScaleKey, SendState.Complete, AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommManager, "SEND_COMPLETE", "Completed"));
            }
            else
            {
                SetStateInformation(strScaleKey, SendState.Fail, AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommManager, "ERROR_NO_DATA_TO_SEND", "No data to Send"));
            }

            // Always returns 0, and the outcome is recorded only through SetStateInformation.
            return nRes;
        }

        /// <summary>
        /// Runs after ProcMakeSendData, so the items were chosen while WorkType was still Check,
        /// and only the WorkType field is switched to Download afterwards.
        /// </summary>
        private void InitExceptionalWorkType(SendData sendData, CScaleSendInfo sendInfo)
        {
            // A status query at index 1 for signage or category names is sent as a download
            // instead.
            if (sendData.WorkType == (int)TransType.Check && sendInfo.nCurrentDataIndex == 1)
            {
                if (m_CommTransInfo.DataType == AppDefines.DataType.DIGITALSIGAGEMESSAGE || m_CommTransInfo.DataType == AppDefines.DataType.CATEGORY_NAME)
                {
                    sendData.WorkType = (int)TransType.Download;
                }
            }
        }

        private void InitProtocolType(ScaleInfo scaleInfo, ref SendData sendData)
        {
            // CL8000 returns before the country check, so its protocol does not depend on the
            // country code.
            if (scaleInfo != null && scaleInfo.strModel == "CL8000")
            {
                sendData.ProtocolType = PROTOCOL_TYPE.PROTOCOL_TYPE_SERIAL_ETHERNET;
                return;
            }

            // For these countries only PLU transfers to models other than CL7200 and CL5200J use
            // the EX protocol. Every other case keeps the default ProtocolType of SendData.
            if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.NO
                || AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.UA
                || AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.MX
                || AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.ZA)
            {
                // A null scale, from a key not in the scale list, skips the model check and keeps
                // the default protocol.
                if (scaleInfo != null)
                {
                    // Only the PLU data type qualifies, so PLU images, labels and table data keep
                    // the default even in these countries.
                    if (scaleInfo.strModel != "CL7200" && scaleInfo.strModel != "CL5200J" && m_CommTransInfo.DataType == DataType.PLU)
                    {
                        //일본 CL7200 빼고 CL5200 계열만 WifiEx 타입으로 전송된다.
                        sendData.ProtocolType = PROTOCOL_TYPE.PROTOCOL_TYPE_SERIAL_ETHERNET_EX;

                    }
                }
            }
        }

        private void InitSacleStatus(ref CScaleSendInfo scaleInfo)
        {
            // The step and status are set before any data is built for this send.
            scaleInfo.Step = TransStep.SendScale;
            scaleInfo.Status = TransStatus.Ready;
        }

        /// <summary>
        /// The page advances by one and the index advances by the number of items received. For
        /// example, index 10 with 5 received becomes 15.
        /// </summary>
        private void SetScaleSendInforNext(ref CScaleSendInfo scaleInfo, int nRecvLength)
        {
            scaleInfo.sendPage++;
            m_mapScaleSendInfo[scaleInfo.strScaleKey].nCurrentDataIndex += nRecvLength;
        }

        private void ProcMakeSendData(ScaleInfo scale, ref CScaleSendInfo sendInfo, ref SendData sendData)
        {
            // InitSendData runs for both branches first, so DataType and WorkType are in place
            // before either builder reads them.
            InitSendData(sendInfo, ref sendData);

            // A scale not found in the list gives a null model, which falls to the default branch
            // and is built like any non-CL8000 model.
            switch (scale != null ? scale.strModel : null)
            {
                case "CL8000":
                    MakeSendDataCL8000(sendInfo, ref sendData);
                    break;
                default:
                    MakeSendData(sendInfo.strScaleKey, ref sendData);
                    break;
            }
        }

        private void InitSendInfoCL8000(ref CScaleSendInfo scaleSendInfo)
        {
            // The slide show ([0] its movie/image files, [1] its entries) sends the files first
            // (sub step ADVERTISE_MOVIE), then the entries (ADVERTISE_IMAGE, see
            // MakeNextStepSendData); a null first element means only the entries are sent.
            if (m_CommTransInfo.DataType == DataType.DIGITALSIGAGEMESSAGE)
            {
                var arrData = m_CommTransInfo.Data as Object[];
                if (arrData[0] == null)
                {
                    // nMaxCount is overwritten with the size of whichever part is sent first, so
                    // the total below covers only that step. For example, 3 files and 10 entries
                    // give 3, while no files and 10 entries give 10.
                    m_CommTransInfo.nMaxCount = (arrData[1] as IData[]).Length;
                    scaleSendInfo.nSubStep = (int)DataType.ADVERTISE_IMAGE;
                }
                else
                {
                    m_CommTransInfo.nMaxCount = (arrData[0] as Structure.SlideShow[]).Length;
                    scaleSendInfo.nSubStep = (int)DataType.ADVERTISE_MOVIE;
                }
            }
            else
            {
                // A zero sub step tells InitSendData to use the transfer's own DataType.
                scaleSendInfo.nSubStep = 0;
            }

            // The index restarts at 0 on every start, and the batch size comes from the
            // application setting.
            int nTotalDataCount = m_CommTransInfo.nMaxCount;
            int nSendCountOnce = AppInformation.AppSendCountCL8000;

            scaleSendInfo.nCurrentDataIndex = 0;
            scaleSendInfo.nTotalDataCount = nTotalDataCount;
            scaleSendInfo.nSendCountOnce = nSendCountOnce;
         }

        private void InitSendData(CScaleSendInfo sendInfo, ref SendData sendData)
        {
            // This replaces whatever sendData held before, so fields set on the earlier object do
            // not carry over.
            sendData = new SendData();

            // The slide show sends its sub step (its files or its entries) as its DataType; only
            // the 8000 has sub steps, the other models send it as the transfer's own DataType.
            if(m_CommTransInfo.DataType == DataType.DIGITALSIGAGEMESSAGE && sendInfo.nSubStep != 0)
            {
                // nSubStep holds a DataType value cast to int (ADVERTISE_MOVIE or
                // ADVERTISE_IMAGE), so it can stand in directly as the DataType sent.
                sendData.DataType = sendInfo.nSubStep;
            }
            else
            {
                sendData.DataType = (int)m_CommTransInfo.DataType;
            }
     
            // WorkType is the transfer type as an int. The builders cast it back to TransType, and
            // some CL8000 cases overwrite it for a single request.
            sendData.WorkType = (int)m_CommTransInfo.TransType;
        }

        private void MakeSendData(ref CScaleSendInfo scaleSendInfo, ref SendData sendData)
        {
            string strScaleKey = scaleSendInfo.strScaleKey;
            TransType transType = (TransType)sendData.WorkType;
            // This overload reads the type through GetDataType rather than the DataType field.
            DataType nDataType = (DataType)sendData.GetDataType();

            IData[] arrData = this.GetSendDataFromSourceData(strScaleKey, transType, nDataType);
            sendData.arrData.AddRange(arrData);
        }

        private void MakeSendData(string strScaleKey, ref SendData sendData)
        {
            TransType transType = (TransType)sendData.WorkType;
            // This cast relies on InitSendData having copied either m_CommTransInfo.DataType or a
            // sub step into the field.
            DataType nDataType = (DataType)sendData.DataType;

            IData[] arrData = this.GetSendDataFromSourceData(strScaleKey, transType, nDataType);
            // The total is read from nMaxCount after the data is fetched.
            m_mapScaleSendInfo[strScaleKey].nTotalDataCount = m_CommTransInfo.nMaxCount;
            sendData.arrData.AddRange(arrData);
        }

        private void MakeSendDataCL8000(CScaleSendInfo sendInfo, ref SendData sendData)
        {
            // Transfer types not listed add nothing, so the send fails as having no data.
            switch (m_CommTransInfo.TransType)
            {
                // Each transfer type has its own builder, and all of them read the same sendInfo
                // paging values.
                case TransType.Download:
                    MakeDownloadDataCL8000(sendInfo, ref sendData);
                    break;
                case TransType.DeleteOne:
                    MakeDeleteDataCL8000(sendInfo, ref sendData);
                    break;
                case TransType.UploadOne:
                    MakeUploadOneDataCL8000(sendInfo, ref sendData);
                    break;
                case TransType.Upload:
                    MakeUploadDataCL8000(sendInfo, ref sendData);
                    break;
                case TransType.UploadAll:
                    MakeUploadAllDataCL8000(sendInfo, ref sendData);
                    break;
                case TransType.DeleteAll:
                    MakeDeleteAllDataCL8000(sendInfo, ref sendData);
                    break;
            }
        }
      
        /// <summary>
        /// Builds a one-item request that asks the CL8000 for a single record. In most cases the
        /// item is an empty structure whose number field is set to sendPage, so page 1 asks for
        /// record 1 and page 2 for record 2 as SetScaleSendInforNext advances the page.
        /// </summary>
        private void MakeUploadOneDataCL8000(CScaleSendInfo sendInfo, ref SendData sendData)
        {
            IData[] data = new IData[1];
            switch (m_CommTransInfo.DataType)
            {
                case DataType.PLU:
                    data[0] = new Structure.Plu();
                    (data[0] as Structure.Plu).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.DEPT:
                    data[0] = new Structure.Depart();
                    (data[0] as Structure.Depart).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.ORIGIN:
                    data[0] = new Structure.Origin();
                    (data[0] as Structure.Origin).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.BARCODE:
                    data[0] = new Structure.Barcode();
                    (data[0] as Structure.Barcode).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.GROUP:
                    data[0] = new Structure.Group();
                    (data[0] as Structure.Group).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.SALING_MSG:
                    data[0] = new Structure.SaleMsg();
                    (data[0] as Structure.SaleMsg).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.SYMBOL:
                    data[0] = new Structure.Symbol();
                    (data[0] as Structure.Symbol).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.TARE:
                    data[0] = new Structure.Tare();
                    (data[0] as Structure.Tare).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.TAX:
                    data[0] = new Structure.Tax();
                    (data[0] as Structure.Tax).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.CATEGORY_NAME:
                    data[0] = new Structure.CategoryName();
                    (data[0] as Structure.CategoryName).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.STORE:
                    data[0] = new Structure.Store();
                    (data[0] as Structure.Store).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.CLERK:
                    data[0] = new Structure.Clerk();
                    (data[0] as Structure.Clerk).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KEY:
                case DataType.KEY_CL7200:
                    data[0] = new Structure.Key();
                    (data[0] as Structure.Key).nNo = 1;
                    break;
                case DataType.PRICE_CORRECTION:
                    data[0] = new Structure.PriceCorrection();
                    (data[0] as Structure.PriceCorrection).nCode = (ushort)sendInfo.sendPage;
                    break;
                case DataType.LABEL:
                    data[0] = new Structure.Label_info();
                    (data[0] as Structure.Label_info).nNo = 1;
                    break;
                case DataType.ALL:
                    {
                        // nCurrentDataIndex picks the item. It starts at 0 from InitSendInfoCL8000
                        // and grows by the received count, so after 5 items have been received it
                        // is 5 and data[5] is sent.
                        int nDataIndex = sendInfo.nCurrentDataIndex;
                        data = m_CommTransInfo.Data as IData[];
                        // For ALL the caller's own array becomes the batch. The item at the
                        // current index is copied into slot 0, which overwrites slot 0 of that
                        // shared array, because only slot 0 is sent below.
                        data[0] = data[nDataIndex];
                    }
                    break;
                case DataType.SCROLL_MSG:
                case DataType.DIGITALSIGAGEMESSAGE:
                    // Scroll messages and signage messages share the ScrollMsg structure and are
                    // numbered by page.
                    data[0] = new Structure.ScrollMsg();
                    (data[0] as Structure.ScrollMsg).nNo = (ushort)sendInfo.sendPage;
                    if (m_CommTransInfo.TransType == TransType.Upload)
                    {
                        (data[0] as Structure.ScrollMsg).nWaitTime = 1;
                    }
                    break;
                case DataType.REPORT:
                    if (m_CommTransInfo.TransType == TransType.DeleteAll)
                    {
                        data[0] = new Structure.Report_delete();
                        (data[0] as Structure.Report_delete).nNo = 1;
                        // A full report delete is a single request with CommState 1, whatever the
                        // page.
                        sendData.CommState = 1;
                    }
                    else
                    {
                        AppDefines.REPORT_DATA_TYPE[] arrReportType = m_CommTransInfo.Data as AppDefines.REPORT_DATA_TYPE[];
                        // sendPage is 1-based here, so page 1 reads arrReportType[0]. A page
                        // greater than the array length throws.
                        AppDefines.REPORT_DATA_TYPE reportType = arrReportType[sendInfo.sendPage - 1];

                        // Each report type maps to its own structure, and every one of them asks
                        // for record 1, so the page chooses which report type is read, not which
                        // record.
                        if (reportType == AppDefines.REPORT_DATA_TYPE.SCALE)
                        {
                            data[0] = new Structure.Report_scale();
                            (data[0] as Structure.Report_scale).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.PLU)
                        {
                            data[0] = new Structure.Report_plu();
                            (data[0] as Structure.Report_plu).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.DEPART)
                        {
                            data[0] = new Structure.Report_depart();
                            (data[0] as Structure.Report_depart).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.GROUP)
                        {
                            data[0] = new Structure.Report_group();
                            (data[0] as Structure.Report_group).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.CLERK)
                        {
                            data[0] = new Structure.Report_clerk();
                            (data[0] as Structure.Report_clerk).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.TAX)
                        {
                            data[0] = new Structure.Report_tax();
                            (data[0] as Structure.Report_tax).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.HOURLY)
                        {
                            data[0] = new Structure.Report_hourly();
                            (data[0] as Structure.Report_hourly).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.NONPLU)
                        {
                            data[0] = new Structure.Report_nonplu();
                            (data[0] as Structure.Report_nonplu).nNo = 1;
                        }
                        else if (reportType == AppDefines.REPORT_DATA_TYPE.DELETE)
                        {
                            data[0] = new Structure.Report_delete();
                            (data[0] as Structure.Report_delete).nNo = 1;
                        }

                        // This compares the 1-based page with nTotalDataCount. The last page sets
                        // CommState to -99 and every earlier page sets it to 1. For example, with
                        // a total of 3, pages 1 and 2 get 1 and page 3 gets -99.
                        if (sendInfo.sendPage == sendInfo.nTotalDataCount)
                        {
                            sendData.CommState = -99;
                        }
                        else
                        {
                            sendData.CommState = 1;
                        }
                    }
                    break;
                case DataType.PARAMETER_CL8000:
                    // Parameter and sale-screen settings are keyed by nId rather than nNo, and the
                    // value still comes from the page.
                    data[0] = new Structure.Parameter8000();
                    (data[0] as Structure.Parameter8000).nId = (ushort)sendInfo.sendPage;
                    break;
                case DataType.SPARESALESCREENSETTINGCL8000:
                    data[0] = new Structure.SparSaleScreenSetting();
                    (data[0] as Structure.SparSaleScreenSetting).nId = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_USE:
                    data[0] = new Structure.Ktrace_Use();
                    (data[0] as Structure.Ktrace_Use).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_GRADE:
                    data[0] = new Structure.Ktrace_Grade();
                    (data[0] as Structure.Ktrace_Grade).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_ORIGIN:
                    data[0] = new Structure.KTraceability();
                    (data[0] as Structure.KTraceability).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_SLAUGHT:
                    data[0] = new Structure.Ktrace_slaught();
                    (data[0] as Structure.Ktrace_slaught).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_PART:
                    data[0] = new Structure.Ktrace_Part();
                    (data[0] as Structure.Ktrace_Part).nNo = (ushort)sendInfo.sendPage;
                    break;
                default:
                    // This nested switch adds the keypad and ingredient cases. A data type matched
                    // neither here nor above leaves data[0] null.
                    switch (m_CommTransInfo.DataType)
                    {
                        case DataType.KEY8000:
                        case DataType.KEYPAD_SIZE8000:
                            {
                                // Data is expected as an object array: element 0 is the prepared
                                // IData array to send, and element 1 holds the key settings, whose
                                // first entry may be a Key8000.
                                object[] arrKeyData = m_CommTransInfo.Data as object[];
                                // For these key types the caller's prepared array replaces the
                                // one-slot array. Rows are adjusted only when slot 0 is a
                                // KeyPadSize and the settings array starts with a Key8000.
                                data = arrKeyData[0] as IData[];
                                object[] arrKeySetting = arrKeyData[1] as object[];
                                if (arrKeySetting != null && arrKeySetting.Length > 0)
                                {
                                    Structure.Key8000 key = arrKeySetting[0] as Structure.Key8000;
                                    if (key != null)
                                    {
                                        // Only slot 0 is checked, since only slot 0 is sent.
                                        Structure.KeyPadSize keyPadSize = data[0] as Structure.KeyPadSize;
                                        if (keyPadSize != null)
                                        {
                                            // This maps the matrix type to a row count. Any value
                                            // not listed leaves nRow as it was supplied.
                                            switch (key.nSelfMetrixType)
                                            {
                                                // For example, nSelfMetrixType 54 sets 4 rows, 56
                                                // sets 3 rows and 57 sets 2 rows.
                                                case 50:
                                                    keyPadSize.nRow = 5;
                                                    break;
                                                case 51:
                                                case 54:
                                                case 55:
                                                    keyPadSize.nRow = 4;
                                                    break;
                                                case 52:
                                                case 56:
                                                    keyPadSize.nRow = 3;
                                                    break;
                                                case 53:
                                                case 57:
                                                    keyPadSize.nRow = 2;
                                                    break;
                                            }
                                        }
                                    }
                                }
                                // 두 번째 요청은 키패드: 보낼 Key8000 은 다운로드, 없으면 저울의 키패드를 읽는다.
                                if (sendInfo.sendPage > 1)
                                {
                                    // The row adjustment above changes the KeyPadSize in the
                                    // prepared array, but that array is replaced from page 2 on,
                                    // so only page 1 sends it and later pages send one Key8000.
                                    Structure.Key8000 key8000 = arrKeySetting != null && arrKeySetting.Length > 0 ? arrKeySetting[0] as Structure.Key8000 : null;
                                    data = new IData[] { key8000 ?? new Structure.Key8000() { nNo = 1 } };
                                    // This overrides the WorkType set by InitSendData for this
                                    // request only. A supplied Key8000 is downloaded, while the
                                    // blank one numbered 1 is sent as UploadAll.
                                    sendData.WorkType = (int)(key8000 != null ? TransType.Download : TransType.UploadAll);
                                }
                            }
                            break;
                        case DataType.INGREDIENT:
                            data[0] = new Structure.Ingredient();
                            (data[0] as Structure.Ingredient).nNo = (ushort)sendInfo.sendPage;
                            break;
                    }
                    break;
            }
            // Each CL8000 request carries exactly one item, taken from slot 0. The page number or
            // the fixed 1 set above picks which record the scale handles.
            sendData.arrData.Add(data[0]);
        }

        #endregion
    }
}
