/*
 * Builds the one scale record that a single step of a CL8000 transfer sends, choosing its type
 * from m_CommTransInfo.DataType and appending it to sendData.arrData. For most types the record is
 * a new object whose number (nNo, nCode or nId) comes from sendInfo.sendPage, so each page of a
 * transfer names one record number. Function keys, label formats and reports always use number 1.
 * Advertising images and select groups instead take prepared objects out of m_CommTransInfo.Data,
 * and reports also set sendData.CommState. MakeUploadAllDataCL8000 repeats MakeUploadDataCL8000
 * except that function keys use Key8000 instead of Key and it adds a DATE_INFO case.
 */
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AlteVik;
using AlteVik.AppDefines;

namespace CommManager
{
    public partial class AppCommManager
    {
        #region CL8000
        /// <summary>
        /// 그룹다운로드를 제외한 CL8000전송자료 셋팅
        /// </summary>
        private void MakeUploadDataCL8000(CScaleSendInfo sendInfo, ref SendData sendData)
        {
            // A one-slot array holds the record: the switch fills slot 0, and only slot 0 is
            // appended at the end. If DataType matches no case, slot 0 stays null and null is what
            // gets appended to arrData.
            Zaldetor.Scale.Data.IData[] sData = new Zaldetor.Scale.Data.IData[1];

            // The type comes from the shared m_CommTransInfo, not from sendInfo, so that field
            // must already describe the transfer in progress when this runs.
            switch (m_CommTransInfo.DataType)
            {
                // sendPage gives the record number to request. The cast to ushort keeps only the
                // low 16 bits in an unchecked context, so a page of 65537 would become number 1.
                // The same pattern repeats for each plain table type down to CLERK.
                case AlteVik.AppDefines.DataType.PLU:
                    sData[0] = new Plu();
                    (sData[0] as Plu).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.DEPART:
                    sData[0] = new Depart();
                    (sData[0] as Depart).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.ORIGIN:
                    sData[0] = new Origin();
                    (sData[0] as Origin).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.BARCODE:
                    sData[0] = new Barcode();
                    (sData[0] as Barcode).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.GROUP:
                    sData[0] = new Group();
                    (sData[0] as Group).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SALE_MSG:
                    sData[0] = new SaleMsg();
                    (sData[0] as SaleMsg).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SYMBOL:
                    sData[0] = new Symbol();
                    (sData[0] as Symbol).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.TARE:
                    sData[0] = new Tare();
                    (sData[0] as Tare).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.TAX:
                    sData[0] = new Tax();
                    (sData[0] as Tax).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.CATEGORY_NAME:
                    sData[0] = new CategoryName();
                    (sData[0] as CategoryName).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.STORE:
                    sData[0] = new Store();
                    (sData[0] as Store).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.CLERK:
                    sData[0] = new Clerk();
                    (sData[0] as Clerk).nNo = (ushort)sendInfo.sendPage;
                    break;

                //기능키
                case AlteVik.AppDefines.DataType.SPECIAL_FUNC:
                // Both function-key types build the same Key record with number 1. The page number
                // is ignored, so every call for these types requests the same record.
                case AlteVik.AppDefines.DataType.NUMBER_FUNC:
                    sData[0] = new Key();
                    (sData[0] as Key).nNo = 1;
                    break;

                // Price correction records are keyed by nCode rather than nNo, still taken from
                // the page.
                case AlteVik.AppDefines.DataType.PRICE_CORRECTION:
                    sData[0] = new PriceCorrection();
                    (sData[0] as PriceCorrection).nCode = (ushort)sendInfo.sendPage;
                    break;
                // Label format always requests record 1, whatever the page.
                case AlteVik.AppDefines.DataType.LABEL_FORMAT:
                    sData[0] = new Label_info();
                    (sData[0] as Label_info).nNo = 1;
                    break;

                //광고
                case AlteVik.AppDefines.DataType.AD_IMG:
                    // Advertising images are sent as the prepared objects themselves rather than
                    // as new empty records. nCurrentDataIndex indexes m_CommTransInfo.Data
                    // directly, so 0 selects the first element. Data must be an IData[]: any other
                    // type makes the as-cast yield null and the indexing throw
                    // NullReferenceException, and an index past the end throws
                    // IndexOutOfRangeException.
                    int nIdx = sendInfo.nCurrentDataIndex;
                    Zaldetor.Scale.Data.IData[] sDataAd = m_CommTransInfo.Data as IData[];
                    sData[0] = sDataAd[nIdx];
                    break;
                case AlteVik.AppDefines.DataType.SCROLL_MSG:
                case AlteVik.AppDefines.DataType.SHOW_SCROLL_MSG:
                    sData[0] = new ScrollMsg();
                    (sData[0] as ScrollMsg).nNo = (ushort)sendInfo.sendPage;
                    // Only an Upload transfer sets nWaitTime to 1. Other transfer types keep
                    // whatever value the new ScrollMsg already holds.
                    if (m_CommTransInfo.TransType == TransType.Upload)
                        (sData[0] as ScrollMsg).nWaitTime = 1;
                    break;

                //보고서
                case AlteVik.AppDefines.DataType.REPORT:

                    // Deleting all reports sends one Report_delete with number 1 and sets
                    // CommState to DELETE_ALL. m_CommTransInfo.Data is not read on this path.
                    if (m_CommTransInfo.TransType == TransType.DeleteAll)
                    {
                        sData[0] = new Report_delete();
                        (sData[0] as Report_delete).nNo = 1;
                        sendData.CommState = (int)AlteVik.AppDefines.PC_ZALDETOR_STATE.DELETE_ALL;

                    }
                    else
                    {
                        // For any other report transfer, Data must be a REPORT_DATA_TYPE[] that
                        // lists which report kind each page requests. If it is not, the as-cast
                        // gives null and the next index throws.
                        REPORT_DATA_TYPE[] data = m_CommTransInfo.Data as REPORT_DATA_TYPE[];
                        // sendPage is one-based here: page 1 reads data[0] and page 3 reads
                        // data[2]. A page of 0, or one beyond the array length, throws
                        // IndexOutOfRangeException.
                        int idx = sendInfo.sendPage - 1;

                        // Each report kind maps to its own record type with number 1, and DELETE
                        // reuses Report_delete. An entry that matches none of these branches
                        // leaves slot 0 null, while the CommState below is still set.
                        if (data[idx] == REPORT_DATA_TYPE.SCALE)
                        {
                            sData[0] = new Report_scale();
                            (sData[0] as Report_scale).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.PLU)
                        {
                            sData[0] = new Report_plu();
                            (sData[0] as Report_plu).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.DEPART)
                        {
                            sData[0] = new Report_depart();
                            (sData[0] as Report_depart).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.GROUP)
                        {
                            sData[0] = new Report_group();
                            (sData[0] as Report_group).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.CLERK)
                        {
                            sData[0] = new Report_clerk();
                            (sData[0] as Report_clerk).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.TAX)
                        {
                            sData[0] = new Report_tax();
                            (sData[0] as Report_tax).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.HOURLY)
                        {
                            sData[0] = new Report_hourly();
                            (sData[0] as Report_hourly).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.UNDEFINED)
                        {
                            sData[0] = new Report_nonplu();
                            (sData[0] as Report_nonplu).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.DELETE)
                        {
                            sData[0] = new Report_delete();
                            (sData[0] as Report_delete).nNo = 1;
                        }
                        // The last page marks the end of the report sequence. With nTotalDataCount
                        // 3, pages 1 and 2 set SEND_REPORT_DATA and page 3 sets
                        // SEND_END_REPORT_DATA.
                        if (sendInfo.sendPage == sendInfo.nTotalDataCount)
                            sendData.CommState = (int)PC_ZALDETOR_STATE.SEND_END_REPORT_DATA;
                        else
                            sendData.CommState = (int)AlteVik.AppDefines.PC_ZALDETOR_STATE.SEND_REPORT_DATA;
                    }
                    break;
                // Keyboard and SPAR screen setting records are keyed by nId instead of nNo, again
                // from the page.
                case AlteVik.AppDefines.DataType.KEYBOARD:
                    sData[0] = new Parameter8000();
                    (sData[0] as Parameter8000).nId = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SPAR_SCREEN_SETTING:
                    sData[0] = new SparSaleScreenSetting();
                    (sData[0] as SparSaleScreenSetting).nId = (ushort)sendInfo.sendPage;
                    break;
                // Each traceability table uses its own record class numbered by the page, like the
                // plain tables above.
                case AlteVik.AppDefines.DataType.KTRACEABILITY:
                    sData[0] = new KTraceability();
                    (sData[0] as KTraceability).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_GRADE:
                    sData[0] = new Ktrace_Grade();
                    (sData[0] as Ktrace_Grade).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_SLAUGHTER:
                    sData[0] = new Ktrace_slaught();
                    (sData[0] as Ktrace_slaught).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_USE_BY:
                    sData[0] = new Ktrace_Use();
                    (sData[0] as Ktrace_Use).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_PART:
                    sData[0] = new Ktrace_Part();
                    (sData[0] as Ktrace_Part).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.INGREDIENT:
                    sData[0] = new Ingredient();
                    (sData[0] as Ingredient).nNo = (ushort)sendInfo.sendPage;
                    break;
                // Select groups bypass the page number. Data must be an object[] whose element 0
                // is an IData[], and sData is replaced by that array, so only its first record is
                // appended below. An empty inner array makes the final sData[0] throw
                // IndexOutOfRangeException, and a null one throws NullReferenceException.
                case AlteVik.AppDefines.DataType.SELECT_GROUP:
                case AlteVik.AppDefines.DataType.PLU_SELECT_GROUP:
                    sData = (m_CommTransInfo.Data as object[])[0] as IData[];
                    break;
            }
            // Exactly one entry is added per call, so a transfer of several records needs one call
            // per page or index.
            sendData.arrData.Add(sData[0]);
        }

        /// <summary>
        /// 그룹다운로드를 제외한 CL8000전송자료 셋팅
        /// </summary>
        private void MakeUploadAllDataCL8000(CScaleSendInfo sendInfo, ref SendData sendData)
        {
            // Uses the same one-slot pattern as MakeUploadDataCL8000. An unmatched DataType here
            // also appends null.
            Zaldetor.Scale.Data.IData[] sData = new Zaldetor.Scale.Data.IData[1];

            // Apart from the function-key record type and the extra DATE_INFO case, each case
            // matches MakeUploadDataCL8000. An edit to a shared case therefore has to be made in
            // both methods to keep them alike.
            switch (m_CommTransInfo.DataType)
            {
                case AlteVik.AppDefines.DataType.PLU:
                    sData[0] = new Plu();
                    (sData[0] as Plu).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.DEPART:
                    sData[0] = new Depart();
                    (sData[0] as Depart).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.ORIGIN:
                    sData[0] = new Origin();
                    (sData[0] as Origin).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.BARCODE:
                    sData[0] = new Barcode();
                    (sData[0] as Barcode).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.GROUP:
                    sData[0] = new Group();
                    (sData[0] as Group).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SALE_MSG:
                    sData[0] = new SaleMsg();
                    (sData[0] as SaleMsg).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SYMBOL:
                    sData[0] = new Symbol();
                    (sData[0] as Symbol).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.TARE:
                    sData[0] = new Tare();
                    (sData[0] as Tare).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.TAX:
                    sData[0] = new Tax();
                    (sData[0] as Tax).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.CATEGORY_NAME:
                    sData[0] = new CategoryName();
                    (sData[0] as CategoryName).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.STORE:
                    sData[0] = new Store();
                    (sData[0] as Store).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.CLERK:
                    sData[0] = new Clerk();
                    (sData[0] as Clerk).nNo = (ushort)sendInfo.sendPage;
                    break;

                //기능키
                case AlteVik.AppDefines.DataType.SPECIAL_FUNC:
                // Function keys here use Key8000 rather than Key, still with the fixed number 1
                // and the page ignored.
                case AlteVik.AppDefines.DataType.NUMBER_FUNC:
                    sData[0] = new Key8000();
                    (sData[0] as Key8000).nNo = 1;
                    break;

                case AlteVik.AppDefines.DataType.PRICE_CORRECTION:
                    sData[0] = new PriceCorrection();
                    (sData[0] as PriceCorrection).nCode = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.LABEL_FORMAT:
                    sData[0] = new Label_info();
                    (sData[0] as Label_info).nNo = 1;
                    break;

                //광고
                case AlteVik.AppDefines.DataType.AD_IMG:
                    // As in the first method, the advertising image is the prepared IData found at
                    // nCurrentDataIndex, not a new object. The same type and range preconditions
                    // apply.
                    int nIdx = sendInfo.nCurrentDataIndex;
                    Zaldetor.Scale.Data.IData[] sDataAd = m_CommTransInfo.Data as IData[];
                    sData[0] = sDataAd[nIdx];
                    break;
                case AlteVik.AppDefines.DataType.SCROLL_MSG:
                case AlteVik.AppDefines.DataType.SHOW_SCROLL_MSG:
                    sData[0] = new ScrollMsg();
                    (sData[0] as ScrollMsg).nNo = (ushort)sendInfo.sendPage;
                    // Again, only an Upload transfer sets nWaitTime to 1.
                    if (m_CommTransInfo.TransType == TransType.Upload)
                        (sData[0] as ScrollMsg).nWaitTime = 1;
                    break;

                //보고서
                case AlteVik.AppDefines.DataType.REPORT:

                    // DeleteAll again skips Data and sets CommState to DELETE_ALL.
                    if (m_CommTransInfo.TransType == TransType.DeleteAll)
                    {
                        sData[0] = new Report_delete();
                        (sData[0] as Report_delete).nNo = 1;
                        sendData.CommState = (int)AlteVik.AppDefines.PC_ZALDETOR_STATE.DELETE_ALL;

                    }
                    else
                    {
                        REPORT_DATA_TYPE[] data = m_CommTransInfo.Data as REPORT_DATA_TYPE[];
                        // Converts the one-based page to a zero-based index, so page 2 reads
                        // data[1].
                        int idx = sendInfo.sendPage - 1;

                        if (data[idx] == REPORT_DATA_TYPE.SCALE)
                        {
                            sData[0] = new Report_scale();
                            (sData[0] as Report_scale).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.PLU)
                        {
                            sData[0] = new Report_plu();
                            (sData[0] as Report_plu).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.DEPART)
                        {
                            sData[0] = new Report_depart();
                            (sData[0] as Report_depart).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.GROUP)
                        {
                            sData[0] = new Report_group();
                            (sData[0] as Report_group).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.CLERK)
                        {
                            sData[0] = new Report_clerk();
                            (sData[0] as Report_clerk).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.TAX)
                        {
                            sData[0] = new Report_tax();
                            (sData[0] as Report_tax).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.HOURLY)
                        {
                            sData[0] = new Report_hourly();
                            (sData[0] as Report_hourly).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.UNDEFINED)
                        {
                            sData[0] = new Report_nonplu();
                            (sData[0] as Report_nonplu).nNo = 1;
                        }
                        else if (data[idx] == REPORT_DATA_TYPE.DELETE)
                        {
                            sData[0] = new Report_delete();
                            (sData[0] as Report_delete).nNo = 1;
                        }
                        // The end-of-report state follows the same test as in the first method. If
                        // nTotalDataCount exceeds the array length, the first page past the last
                        // entry throws at the index before it reaches this comparison.
                        if (sendInfo.sendPage == sendInfo.nTotalDataCount)
                            sendData.CommState = (int)PC_ZALDETOR_STATE.SEND_END_REPORT_DATA;
                        else
                            sendData.CommState = (int)AlteVik.AppDefines.PC_ZALDETOR_STATE.SEND_REPORT_DATA;
                    }
                    break;
                case AlteVik.AppDefines.DataType.KEYBOARD:
                    sData[0] = new Parameter8000();
                    (sData[0] as Parameter8000).nId = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SPAR_SCREEN_SETTING:
                    sData[0] = new SparSaleScreenSetting();
                    (sData[0] as SparSaleScreenSetting).nId = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY:
                    sData[0] = new KTraceability();
                    (sData[0] as KTraceability).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_GRADE:
                    sData[0] = new Ktrace_Grade();
                    (sData[0] as Ktrace_Grade).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_SLAUGHTER:
                    sData[0] = new Ktrace_slaught();
                    (sData[0] as Ktrace_slaught).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_USE_BY:
                    sData[0] = new Ktrace_Use();
                    (sData[0] as Ktrace_Use).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.KTRACEABILITY_PART:
                    sData[0] = new Ktrace_Part();
                    (sData[0] as Ktrace_Part).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.INGREDIENT:
                    sData[0] = new Ingredient();
                    (sData[0] as Ingredient).nNo = (ushort)sendInfo.sendPage;
                    break;

                // DATE_INFO is handled only in this method. In MakeUploadDataCL8000 the same type
                // matches no case and appends null.
                case AlteVik.AppDefines.DataType.DATE_INFO:
                    sData[0] = new DateInfo();
                    (sData[0] as DateInfo).nNo = (ushort)sendInfo.sendPage;
                    break;
                case AlteVik.AppDefines.DataType.SELECT_GROUP:
                case AlteVik.AppDefines.DataType.PLU_SELECT_GROUP:
                    // Select groups take the first record of the IData[] stored at Data[0], with
                    // the same empty-array and null behaviour as above.
                    sData = (m_CommTransInfo.Data as object[])[0] as IData[];
                    break;
            }
            // One record per call is added to arrData, matching the first method.
            sendData.arrData.Add(sData[0]);
        }
        #endregion
    }
}
