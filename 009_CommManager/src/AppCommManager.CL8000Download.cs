/*
 * Builds the records for one request of a scale transfer, sends the request to the scale and
 * reports the result. The builders read the shared m_CommTransInfo (data type, transfer type and
 * the Data payload, whose layout depends on the type) and the per-scale CScaleSendInfo cursor
 * (nCurrentDataIndex, nSendCountOnce, sendPage), and append the request's records to
 * sendData.arrData. ProcSendDataToScale hands the built SendData to m_clScales over a network or
 * serial link, and ShowTransResult turns the result code into status text or, in a batch of kinds,
 * treats a not-supported code as a kind passed over. The next-request methods reset status and
 * move the cursor. For multi-stage jobs, MakeNextStepSendData first rewrites m_CommTransInfo's
 * types and Data and only then builds the following request, so the builders always see the new
 * stage.
 */
using System;
using Zaldetor.ZaldetorIOLib;
using static Zaldetor.Scale.Data;
using AlteVik;
using System.Linq;
using System.Collections.Generic;
using System.Net.Sockets;
using AlteVik.AppScale;
using System.Windows.Forms;
// ReSharper disable once RedundantNameQualifier
using GlobalStruct = Zaldetor.Scale.Data.Structure;
using AlteVik.AppDefines;

namespace CommManager
{
    public partial class AppCommManager
    {
        /// <summary>
        /// Builds a one-record request that names a data number instead of carrying data. The
        /// record class comes from m_CommTransInfo.DataType, and its number field is set from
        /// sendInfo.sendPage, so sendPage 7 for TARE gives a Tare with nNo 7. The ushort cast keeps
        /// only the low 16 bits, so sendPage 65537 becomes 1. Whatever is in slot 0 of sendBuffer
        /// at the end is the record appended. For reports this also sets sendData.CommState.
        /// </summary>
        private void MakeDeleteAllDataCL8000(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = new IData[1];
            switch (m_CommTransInfo.DataType)
            {
                case DataType.PLU:
                    sendBuffer[0] = new GlobalStruct.Plu();
                    (sendBuffer[0] as GlobalStruct.Plu).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.DEPT:
                    sendBuffer[0] = new GlobalStruct.Depart();
                    (sendBuffer[0] as GlobalStruct.Depart).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.ORIGIN:
                    sendBuffer[0] = new GlobalStruct.Origin();
                    (sendBuffer[0] as GlobalStruct.Origin).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.BARCODE:
                    sendBuffer[0] = new GlobalStruct.Barcode();
                    (sendBuffer[0] as GlobalStruct.Barcode).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.GROUP:
                    sendBuffer[0] = new GlobalStruct.Group();
                    (sendBuffer[0] as GlobalStruct.Group).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.MESSAGE:
                    sendBuffer[0] = new GlobalStruct.SaleMsg();
                    (sendBuffer[0] as GlobalStruct.SaleMsg).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.SYMBOL:
                    sendBuffer[0] = new GlobalStruct.Symbol();
                    (sendBuffer[0] as GlobalStruct.Symbol).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.TARE:
                    sendBuffer[0] = new GlobalStruct.Tare();
                    (sendBuffer[0] as GlobalStruct.Tare).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.TAX:
                    sendBuffer[0] = new GlobalStruct.Tax();
                    (sendBuffer[0] as GlobalStruct.Tax).nNo = (ushort)sendInfo.sendPage;
                    break;


                //지종명 삭제
                case DataType.ITEM_LARGE:
                    sendBuffer[0] = new GlobalStruct.CategoryName();
                    (sendBuffer[0] as GlobalStruct.CategoryName).nNo = (ushort)sendInfo.sendPage;
                    break;

                //가맹점
                case DataType.STORE_OPEN:
                    sendBuffer[0] = new GlobalStruct.Store();
                    (sendBuffer[0] as GlobalStruct.Store).nNo = (ushort)sendInfo.sendPage;
                    break;

                // 계산원(판매내역) 삭제
                case DataType.CLERK_LOCAL:
                    sendBuffer[0] = new GlobalStruct.Clerk();
                    (sendBuffer[0] as GlobalStruct.Clerk).nNo = (ushort)sendInfo.sendPage;
                    break;

                // Keys and keypads ignore sendPage and always ask for number 1.
                case DataType.KEY:
                case DataType.KEYPAD:
                    sendBuffer[0] = new GlobalStruct.Key();
                    (sendBuffer[0] as GlobalStruct.Key).nNo = 1;
                    break;
                // Price corrections carry the page in nCode rather than nNo.
                case DataType.VAR_PRICE:
                    sendBuffer[0] = new GlobalStruct.PriceCorrection();
                    (sendBuffer[0] as GlobalStruct.PriceCorrection).nCode = (ushort)sendInfo.sendPage;
                    break;
                // Label info ignores sendPage and asks for number 1, like keys.
                case DataType.LABEL_INFO:
                    sendBuffer[0] = new GlobalStruct.Label_info();
                    (sendBuffer[0] as GlobalStruct.Label_info).nNo = 1;
                    break;
                // For label formats, sendBuffer becomes the Data array itself and the record at
                // nCurrentDataIndex is copied into its first slot. The cast does not copy the
                // array, so slot 0 of m_CommTransInfo.Data is overwritten. Only that record is
                // sent. With index 0 nothing changes.
                case DataType.LABEL_FORMAT:
                    int nIndex = sendInfo.nCurrentDataIndex;
                    sendBuffer = m_CommTransInfo.Data as IData[];
                    sendBuffer[0] = sendBuffer[nIndex];
                    break;
                case DataType.ADVERTISE_IMAGE:
                case DataType.ADVERTISE_MOVIE:
                    // Advert images and movies share the ScrollMsg key, numbered by sendPage.
                    sendBuffer[0] = new GlobalStruct.ScrollMsg();
                    (sendBuffer[0] as GlobalStruct.ScrollMsg).nNo = (ushort)sendInfo.sendPage;

                    if (m_CommTransInfo.TransType == TransType.Upload)
                    {
                        //해당 데이터 번호만 읽는 경우 무조건 1로 지정함
                        (sendBuffer[0] as GlobalStruct.ScrollMsg).nWaitTime = 1;
                    }
                    break;
                case DataType.REPORT:
                    #region REPORT
                    // DeleteAll clears reports with a single Report_delete and sets the state to
                    // SEND, without paging through report kinds.
                    if (m_CommTransInfo.TransType == TransType.DeleteAll)
                    {
                        sendBuffer[0] = new GlobalStruct.Report_delete();
                        (sendBuffer[0] as GlobalStruct.Report_delete).nNo = 1;
                        sendData.CommState = (int)DataComm8000State.SEND;
                    }
                    else
                    {
                        // Otherwise Data lists the report kinds to fetch, one per page. sendPage
                        // is 1-based, so page 1 reads data[0] and page 3 reads data[2]. A kind
                        // that the chain below does not match leaves slot 0 null.
                        REPORT_DATA_TYPE[] data = (REPORT_DATA_TYPE[])m_CommTransInfo.Data;
                        int nIndex1 = sendInfo.sendPage - 1;
                        if (data[nIndex1] == REPORT_DATA_TYPE.SCALE)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_scale();
                            (sendBuffer[0] as GlobalStruct.Report_scale).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.PLU)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_plu();
                            (sendBuffer[0] as GlobalStruct.Report_plu).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.DEPART)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_depart();
                            (sendBuffer[0] as GlobalStruct.Report_depart).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.GROUP)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_group();
                            (sendBuffer[0] as GlobalStruct.Report_group).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.CLERK)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_clerk();
                            (sendBuffer[0] as GlobalStruct.Report_clerk).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.TAX)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_tax();
                            (sendBuffer[0] as GlobalStruct.Report_tax).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.HOURLY)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_hourly();
                            (sendBuffer[0] as GlobalStruct.Report_hourly).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.NONPLU)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_nonplu();
                            (sendBuffer[0] as GlobalStruct.Report_nonplu).nNo = 1;
                        }
                        else if (data[nIndex1] == REPORT_DATA_TYPE.DEP)
                        {
                            sendBuffer[0] = new GlobalStruct.Report_delete();
                            (sendBuffer[0] as GlobalStruct.Report_delete).nNo = 1;
                        }

                        // The last page ends the exchange. With nTotalDataCount 3, pages 1 and 2
                        // set CommState to SEND and page 3 sets FINISH.
                        if (sendInfo.sendPage == sendInfo.nTotalDataCount)
                        {
                            sendData.CommState = (int)DataComm8000State.FINISH;
                        }
                        else
                        {
                            sendData.CommState = (int)DataComm8000State.SEND;
                        }

                    }
                    break;
                #endregion
                // Parameters and spare-sale screen settings put the page in nId rather than nNo.
                case DataType.PARAM:
                    sendBuffer[0] = new GlobalStruct.Parameter8000();
                    (sendBuffer[0] as GlobalStruct.Parameter8000).nId = (ushort)sendInfo.sendPage;
                    break;
                case DataType.SPARE_SALE_SCREEN_SETTING:
                    sendBuffer[0] = new GlobalStruct.SparSaleScreenSetting();
                    (sendBuffer[0] as GlobalStruct.SparSaleScreenSetting).nId = (ushort)sendInfo.sendPage;
                    break;

                // The traceability kinds are keyed by page in nNo, like the basic tables.
                case DataType.K_TRACEABILITY:
                    sendBuffer[0] = new GlobalStruct.KTraceability();
                    (sendBuffer[0] as GlobalStruct.KTraceability).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_GRADE:
                    sendBuffer[0] = new GlobalStruct.Ktrace_Grade();
                    (sendBuffer[0] as GlobalStruct.Ktrace_Grade).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KSLAUGHT:
                    sendBuffer[0] = new GlobalStruct.Ktrace_slaught();
                    (sendBuffer[0] as GlobalStruct.Ktrace_slaught).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_USE:
                    sendBuffer[0] = new GlobalStruct.Ktrace_Use();
                    (sendBuffer[0] as GlobalStruct.Ktrace_Use).nNo = (ushort)sendInfo.sendPage;
                    break;
                case DataType.KTRACE_PART:
                    sendBuffer[0] = new GlobalStruct.Ktrace_Part();
                    (sendBuffer[0] as GlobalStruct.Ktrace_Part).nNo = (ushort)sendInfo.sendPage;
                    break;

                case DataType.PLUINGREDIENT:
                    sendBuffer[0] = new GlobalStruct.Ingredient();
                    (sendBuffer[0] as GlobalStruct.Ingredient).nNo = (ushort)sendInfo.sendPage;
                    break;

                // These types build no record, so slot 0 stays null and a null entry is appended
                // below. The default case does the same.
                case DataType.BACKGROUND_IMAGE:
                case DataType.BUTTONUP_IMAGE:
                case DataType.BUTTON_DOWN_IMAGE:
                case DataType.ITEM_LARGE_IMAGE:
                case DataType.ITEM_MID_IMAGE:
                case DataType.ITEM_SMALL_IMAGE:

                case DataType.SCALE_DATE:
                case DataType.SYSTEM_KEY:
                case DataType.INGREDIENT:
                    break;
                // For COMM_DELETE, Data is an object[] whose first element is the prepared record
                // array. Only that array's first record is sent.
                case DataType.COMM_DELETE:
                    sendBuffer = ((m_CommTransInfo.Data as object[])[0] as IData[]);
                    break;
                default:
                    break;
            }

            // Only slot 0 goes into the request, so each call adds exactly one entry, whichever
            // array sendBuffer points at.
            sendData.arrData.Add(sendBuffer[0]);
        }

        /// <summary>
        /// Deletes a batch of prepared records. Data is a flat IData[], and up to nSendCountOnce
        /// records starting at nCurrentDataIndex are appended, stopping early at the array's end.
        /// With 25 records, index 20 and a batch size of 10, records 20 to 24 are added.
        /// </summary>
        private void MakeDeleteDataCL8000(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = null;
            sendBuffer = (m_CommTransInfo.Data as IData[]);

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }
        /// <summary>
        /// Sends each data type to the builder that knows how that type's Data payload is laid out.
        /// Any type not listed goes to the Else builder, which reads Data as a flat record array
        /// through GetSendData.
        /// </summary>
        private void MakeDownloadDataCL8000(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            switch (m_CommTransInfo.DataType)
            {
                case DataType.PLU:
                    {
                        this.MakeDownloadDataCL8000_PLU(sendInfo, ref sendData);
                    }
                    break;
                case DataType.LABEL_INFO:
                    {
                        this.MakeDownloadDataCL8000_Label(sendInfo, ref sendData);
                    }
                    break;
                case DataType.KEYPAD:
                case DataType.KEY:
                    {
                        this.MakeDownloadDataCL8000_Keypad(sendInfo, ref sendData);
                    }
                    break;
                case DataType.PLU_IMAGE:
                    {
                        this.MakeDownloadDataCL8000_PluImage(sendInfo, ref sendData);
                    }
                    break;
                case DataType.ITEM_LARGE_IMAGE:
                    {
                        this.MakeDownloadDataCL8000_CategoryImage(sendInfo, ref sendData);
                    }
                    break;
                case DataType.ITEM_LARGE:
                    {
                        this.MakeDownloadDataCL8000_CategoryName(sendInfo, ref sendData);
                    }
                    break;
                case DataType.ADVERTISE_IMAGE:
                case DataType.ADVERTISE_MOVIE:
                    {
                        this.MakeDownloadDataCL8000_MovieAndSlide(sendInfo, ref sendData);
                    }
                    break;
                case DataType.SCALE_DATE:
                    {
                        this.MakeDownloadDataCL8000_ScaleDate(sendInfo, ref sendData);
                    }
                    break;

                case DataType.PARAM:
                    {
                        this.MakeDownloadDataCL8000_Parameter(sendInfo, ref sendData);
                    }
                    break;
                case DataType.ALL:
                    {
                        this.MakeDownloadDataCL8000_Multi(sendInfo, ref sendData);
                    }
                    break;
                default:
                    {
                        this.MakeDownloadDataCL8000_Else(sendInfo, ref sendData);
                    }
                    break;
            }
        }

        /// <summary>
        /// Scale date is a single record held directly in Data and is sent as it is. The paging
        /// fields of sendInfo are not read.
        /// </summary>
        private void MakeDownloadDataCL8000_ScaleDate(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData iSendData = m_CommTransInfo.Data as IData;
            sendData.arrData.Add(iSendData);
        }

        // Slide and Movie Data
        private void MakeDownloadDataCL8000_MovieAndSlide(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;
            object[] objData = m_CommTransInfo.Data as object[];

            // nSubStep chooses the source array: Data[1] holds the slide show's entries and
            // Data[0] its movie/image files (the Movie page sends its files alone, as Data
            // itself). nMaxCount follows whichever array is used.
            if (sendInfo.nSubStep == (int)DataType.ADVERTISE_IMAGE)
            {
                sendBuffer = objData[1] as IData[];
                m_CommTransInfo.nMaxCount = sendBuffer.Length;
            }
            else
            {
                // The fallback covers a flat file list. Through array covariance, a record array
                // passes the object[] cast, and its first element is then a single record, not an
                // array.
                sendBuffer = objData[0] as IData[] ?? objData as IData[];
                // The 8000 takes one file per request (EvleTroClient uploads the first record's).
                nDataCount = 1;

                // If neither source gives an array, Data[0] is taken as the single file and
                // wrapped, so nMaxCount becomes 1.
                if (sendBuffer == null)
                {
                    sendBuffer = new IData[1];
                    sendBuffer[0] = objData[0] as IData;
                    m_CommTransInfo.nMaxCount = sendBuffer.Length;
                }
                else
                {
                    m_CommTransInfo.nMaxCount = sendBuffer.Length;
                }
            }

            // In the file branch the batch size is forced to 1, so only the record at nIndex is
            // added. The slide branch keeps nSendCountOnce: with 4 slides, index 2 and a batch of
            // 5, slides 2 and 3 are added.
            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
            // nSentCount records how many records this request carries.
            sendInfo.nSentCount = sendData.arrData.Count;
        }

        // Data Sync (several kinds in one batch): the 8000 takes one kind per request, as the
        // request's URL comes from its first record, so a request ends where the kind changes.
        private void MakeDownloadDataCL8000_Multi(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // The batch is read as one flat array that mixes record types.
            IData[] sendBuffer = GetSendData(m_CommTransInfo.Data);
            int nIndex = sendInfo.nCurrentDataIndex;

            // The loop stops at the batch size, at the array's end, or at the first record whose
            // runtime type differs from the one at nIndex. With [Plu, Plu, Tare], index 0 and a
            // batch of 10, only the two Plu records go and nSentCount is 2. A request starting at
            // index 2 then carries the Tare.
            for (int i = nIndex; i < (nIndex + sendInfo.nSendCountOnce) && i < sendBuffer.Length; i++)
            {
                if (sendBuffer[i].GetType() != sendBuffer[nIndex].GetType())
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
            sendInfo.nSentCount = sendData.arrData.Count;
        }

        // CategoryName(지종명) Data
        private void MakeDownloadDataCL8000_CategoryName(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;

            object[] objData = m_CommTransInfo.Data as object[];

            // Data comes in three layouts. A null first element means the image stage has already
            // run: MakeNextStepSendData clears Data[0] when it moves from ITEM_LARGE_IMAGE to
            // ITEM_LARGE, and the names stay in Data[1].
            if (objData[0] == null)
            {
                sendBuffer = objData[1] as IData[];
            }
            else if (objData[0] is IData[] == false)
            {
                // The category name page sends its names alone, as Data itself.
                sendBuffer = objData as IData[];
            }
            else
            {
                // An image array in Data[0] means images go first. This request sends those images
                // and relabels the job ITEM_LARGE_IMAGE. When that stage ends,
                // MakeNextStepSendData switches the job back to names and clears Data[0].
                sendBuffer = objData[0] as IData[];
                m_CommTransInfo.DataType = DataType.ITEM_LARGE_IMAGE;
            }

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }

        // 지종이미지 데이터
        private void MakeDownloadDataCL8000_CategoryImage(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;

            // Category images sit in Data[0], read through an object[] cast. The result is null
            // unless that array's runtime type is an array of records.
            sendBuffer = ((m_CommTransInfo.Data as object[])[0] as object[]) as IData[];

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }

        // PLU Image 블럭 단위 데이터
        private void MakeDownloadDataCL8000_PluImage(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;

            object objSendData = m_CommTransInfo.Data;


            // A keypad image job keeps its images in the third element of the object[] at Data[1].
            // MakeNextStepSendData takes the image count from the same place when it moves a
            // LABEL_FORMAT_ALL job on to PLU_IMAGE. Otherwise Data is the flat image array.
            if (isKeyPadImage(objSendData) == true)
            {
                sendBuffer = ((objSendData as object[])[1] as object[])[2] as IData[];
            }
            else
            {
                sendBuffer = objSendData as IData[];
            }

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }
        /// <summary>
        /// Tells the nested keypad layout from a flat one by whether Data's first element is itself
        /// a record array. A flat IData[] also passes the object[] cast through array covariance,
        /// but its first element is a single record, so the result is false.
        /// </summary>
        private bool isKeyPadImage(object objSendData)
        {
            if ((objSendData as object[])[0] is IData[])
                return true;
            return false;
        }
        // PLU 데이터-
        private void MakeDownloadDataCL8000_PLU(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            IData[] sendBuffer = null;
            // The nLevel of field info 400 decides how the PLU records are laid out in Data.
            Zaldetor.FieldInfo fieldInfo = Zaldetor.LibConfig.Instance.GetFieldInfo(400);
            int nLevel = fieldInfo.nLevel;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nTotalDataCount = sendInfo.nTotalDataCount;
            int nDataCount = sendInfo.nSendCountOnce;

            // At the two CL5000 levels, Data holds two parallel arrays, and each index adds a
            // pair, one record from each. A batch of 5 therefore puts 10 records in the request.
            // The second array must be at least as long as the part of the first that is read.
            if (nLevel == (int)DefineLevel.SPEC_CL5000 ||
                nLevel == (int)DefineLevel.SPEC_CL5000J
                )
            {
                sendBuffer = ((m_CommTransInfo.Data as object[])[0] as IData[]);
                IData[] sendBuffer1 = ((m_CommTransInfo.Data as object[])[1] as IData[]);

                for (int i = nIndex; i < (nIndex + nDataCount); i++)
                {
                    if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                    {
                        break;
                    }

                    sendData.arrData.Add(sendBuffer[i]);
                    sendData.arrData.Add(sendBuffer1[i]);
                }
            }
            else if (nLevel == (int)DefineLevel.SPEC_CL8000)
            {
                sendBuffer = m_CommTransInfo.Data as IData[];

                for (int i = nIndex; i < (nIndex + nDataCount); i++)
                {
                    if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                    {
                        break;
                    }

                    sendData.arrData.Add(sendBuffer[i]);
                }
            }
        }

        // Parameter 데이터
        private void MakeDownloadDataCL8000_Parameter(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // Parameters are not paged by nSendCountOnce. The batch size is the whole array
            // length, so everything from nCurrentDataIndex to the end goes in one request: with 40
            // parameters and index 0, all 40 are added.
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;

            sendBuffer = GetSendData(m_CommTransInfo.Data);
            int nDataCount = sendBuffer.Length;

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }

        // 그 외의 데이터
        private void MakeDownloadDataCL8000_Else(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // Any other data type is a flat array paged by nCurrentDataIndex and nSendCountOnce.
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;

            sendBuffer = GetSendData(m_CommTransInfo.Data);

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }

        /// <summary>
        /// Reads Data as a record array. Both casts are reference conversions, so nothing is
        /// copied. The result is null when Data is not an array or its runtime element type is not
        /// compatible with IData, for example an array created as new object[n] even if it holds
        /// records.
        /// </summary>
        private IData[] GetSendData(object data)
        {
            return ((data as object[]) as IData[]);
        }

        // 레이블(1개) 데이터
        private void MakeDownloadDataCL8000_Label(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // A single label record held directly in Data.
            IData sendBuffer = null;
            sendBuffer = (m_CommTransInfo.Data as IData);
            sendData.arrData.Add(sendBuffer);
        }

        // 키패드
        private void MakeDownloadDataCL8000_Keypad(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // The keypad record is the first element of the object[] stored at Data[1], beside the
            // image array that the keypad image builder reads.
            object[] sendBuffer = ((m_CommTransInfo.Data as object[])[1] as object[]);
            sendData.arrData.Add(sendBuffer[0] as IData);
        }

        // 이미지 데이터 전송 준비
        private void SetSendDataCL8000_Image(CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // Pages a flat image array like the Else builder, but casts Data straight to IData[]
            // without GetSendData.
            IData[] sendBuffer = null;

            int nIndex = sendInfo.nCurrentDataIndex;
            int nDataCount = sendInfo.nSendCountOnce;

            sendBuffer = (m_CommTransInfo.Data as IData[]);

            for (int i = nIndex; i < (nIndex + nDataCount); i++)
            {
                if (i == sendBuffer.Count()) // 더이상 보낼 데이터가 없는 경우
                {
                    break;
                }
                sendData.arrData.Add(sendBuffer[i]);
            }
        }


        /// <summary>
        /// Sends one built request to the scale whose key is in sendInfo, then reports the outcome.
        /// Once m_isTransCancel is set, nothing is sent and nothing is reported. The scale's Status
        /// is set to Wait before each send.
        /// </summary>
        private void ProcSendDataToScale(CScaleSendInfo sendInfo, GlobalStruct.SendData dataSend)
        {
            int nResult = (int)TransResult.Failure;
            string strScaleKey = sendInfo.strScaleKey;
            string strScaleName = m_mapScaleSendInfo[strScaleKey].strScaleName;
            int nScaleTcpPort = m_mapScaleSendInfo[strScaleKey].nScaleTcpPort;

            if (m_isTransCancel == false)
            {
                switch (m_CommTransInfo.NetType)
                {
                    #region Network
                    // Network links reach the scale by name and TCP port. The serial link below
                    // uses the name alone.
                    case ScaleNetworkType.HTTP:
                    case ScaleNetworkType.ETHERNET:
                    case ScaleNetworkType.USB:
                        {
                            // DLL에서 BEGIN, END 2개의 Event밖에 발생하지 않기 때문에 State 사용
                            if ((int)m_CommTransInfo.DataType == (int)DataType.REPORT)
                            {
                                // For reports, the status line names the kind being fetched, taken
                                // from the code of the request's first record.
                                SetStateInformation(strScaleKey,
                                    SendState.Working,
                                    string.Format("{0}...", GetReportTypeString(dataSend.arrData[0].GetCode()))
                                    );
                            }
                            m_mapScaleSendInfo[strScaleKey].Status = TransStatus.Wait;
                            // 데이터 전송
                            nResult = m_clScales.SendData(
                                strScaleName,
                                nScaleTcpPort,
                                dataSend);
                        }
                        break;
                    #endregion
                    case ScaleNetworkType.RS232:
                        {
                            m_mapScaleSendInfo[strScaleKey].Status = TransStatus.Wait;
                            nResult = m_clScales.SendData(strScaleName, dataSend);
                        }
                        break;
                    // An unknown network type sends nothing, so nResult stays at Failure and is
                    // reported as a failure.
                    default:
                        break;
                }
                ShowTransResult(strScaleKey, nResult);
            }
        }

        private void ShowTransResult(string strScaleKey, int nResult)
        {
            // Success shows nothing. A failure shows a caption with the numeric code added,
            // for example "Communication Error (-3)".
            if (nResult == (int)ErrorCommON.SUCCESS)
            {
                /* 정상 처리인 경우 */
                return;
            }
            // In a batch of kinds (Data Sync, the report upload) a kind that this scale's codec has
            // no record for is passed over: the later kinds are sent, and the row ends
            // "Completed - Not support in this model (-1007)".
            bool isBatch = m_CommTransInfo.DataType == DataType.DATA_PLU_MULTIDOWNLOAD
                || (m_CommTransInfo.DataType == DataType.REPORT && m_CommTransInfo.TransType == TransType.SCALE_GET_REQUEST);
            // Two conditions must hold together: the not-supported code and a batch job. Any other
            // failing code, or this code outside a batch, falls through to the failure text below.
            if (nResult == (int)ErrorCommON.RESULT_NOT_SUPPORT_IN_THISMODEL && isBatch)
            {
                // nPassedOver keeps the code on the scale's entry.
                m_mapScaleSendInfo[strScaleKey].nPassedOver = nResult;
                // The model decides how the passed-over kind is handled. A scale not found in the
                // list goes to one of the other two branches.
                ScaleInfo scale = ScaleManager.GetScaleList().Find(s => s.strScaleKey == strScaleKey);
                if (scale != null && scale.strModel == "CL8000")
                {
                    // as a request that the 8000 answered with nothing
                    ProcRecvDataFromHTTPScale(strScaleKey, null, 1);
                }
                else if (m_CommTransInfo.DataType == DataType.DATA_PLU_MULTIDOWNLOAD)
                {
                    // the scale library has passed over every kind left in the batch: the job ends
                    ProcTransStatus(strScaleKey, TransStatus.Complete, nResult, 0);
                }
                else
                {
                    // as the scale's own -1007 for a kind it passed over
                    GlobalStruct.SendData passedOver = new GlobalStruct.SendData();
                    passedOver.CommState = nResult;
                    ProcRecvDataFromScale(strScaleKey, passedOver);
                }
                return;
            }

            // Marks the row failed, with the captioned text and the numeric code.
            SetStateInformation(strScaleKey, SendState.Fail, GetTransResultText(nResult));
        }

        /// <summary>
        /// 전송 결과 코드의 문구, 예: "Not support in this model (-1007)"
        /// </summary>
        private string GetTransResultText(int nResult)
        {
            string strCaptionCode = string.Empty;
            string strCaptionText = string.Empty;

            // Two codes have their own caption. Every other failing code gets the generic
            // communication error.
            if (nResult == (int)ErrorCommON.RESULT_NOT_SUPPORT_IN_THISMODEL)
            {
                strCaptionCode = "ERROR_NOT_SUPPORT_IN_THISMODEL";
                strCaptionText = "Not support in this model";
            }
            else if (nResult == (int)ErrorCommON.ERROR_COMMAND_WRONG_PARAMETER)
            {
                strCaptionCode = "ERROR_WRONG_PARAMETER";
                strCaptionText = "Wrong Parameter";
            }
            else
            {
                strCaptionCode = "ERROR_DEFAULT";
                strCaptionText = "Communication Error";
            }

            // The caption is looked up by code in the MainFrame category, with the English text as
            // the default, and the numeric code follows in parentheses.
            return AppFunctions.GetCaption(AppCaptionCategory.MainFrame, strCaptionCode, strCaptionText)
                   + string.Format(" ({0})", nResult);
        }

        /// <summary>
        /// Moves the scale on by one position and sends what GetSendDataFromSourceData returns for
        /// it. Step and Status are reset to SendScale and Ready, and the index is advanced before
        /// sendInfo is read. sendInfo is the same map entry, so the build sees the new index.
        /// </summary>
        private int ProcNextSendDataToScale(string strScaleKey)
        {
            int nResult = (int)TransResult.Failure;

            GlobalStruct.SendData dataSend = new GlobalStruct.SendData();

            m_mapScaleSendInfo[strScaleKey].Step = TransStep.SendScale;
            m_mapScaleSendInfo[strScaleKey].Status = TransStatus.Ready;
            m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex++;

            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];

            dataSend.arrData.AddRange(GetSendDataFromSourceData(strScaleKey,
                                                                m_CommTransInfo.TransType,
                                                                m_CommTransInfo.DataType));
            // An empty result means the source has nothing more for this scale, so the row is
            // marked Completed and nothing is sent.
            if (dataSend.arrData.Count > 0)
            {
                // Barcode data and the report delete (sent as the report reset is) go to the scale
                // under their own work types, and every other type uses the transfer type.
                if (dataSend.arrData[0].GetCode() == (int)RAW_WIPER_TYPE.BARCODE)
                {
                    dataSend.WorkType = (int)LOCAL_CONTROL.DOWNLOAD_BARCODE_ALL;
                }
                else if (dataSend.arrData[0].GetCode() == GlobalStruct.Report_delete.Code)
                {
                    dataSend.WorkType = (int)TransType.DeleteAll;
                }
                else
                {
                    dataSend.WorkType = (int)m_CommTransInfo.TransType;
                }
                ProcSendDataToScale(sendInfo, dataSend);
            }
            else
            {
                SetStateInformation(strScaleKey,
                                    SendState.Complete,
                                    AppFunctions.GetCaption(AppCaptionCategory.MainFrame,
                                            "SEND_COMPLETE", "Completed"));
            }
            return nResult;
        }


        /// <summary>
        /// Builds and sends the next request over the HTTP path. The status is reset and nSentCount
        /// is passed to SetScaleSendInforNext before the build, so the build sees the cursor as
        /// that call leaves it.
        /// </summary>
        private int SendNextDataHTTP(string strScaleKey, IData iData = null, int nSentCount = 0)
        {
            int nResult = (int)TransResult.Failure;

            GlobalStruct.SendData dataSend = new GlobalStruct.SendData();

            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];

            InitSacleStatus(ref sendInfo);
            SetScaleSendInforNext(ref sendInfo, nSentCount);

            dataSend.WorkType = (int)m_CommTransInfo.TransType;

            // When iData is supplied, it is sent alone instead of the next batch.
            if (iData == null)
            {
                MakeNextSendData(ref sendInfo, ref dataSend);
            }
            else
            {
                MakeSendDataCompleteForScaleUI(ref sendInfo, ref dataSend, iData);
            }
            ProcSendDataToScale(sendInfo, dataSend);

            return nResult;
        }

        /// <summary>
        /// Ends the current stage and starts the next, since MakeNextStepSendData may change the
        /// data and transfer types before it builds. WorkType is read first, so it carries the
        /// transfer type from before any such switch.
        /// </summary>
        private int ProcCompleteAndSendNextDataHTTP(string strScaleKey, IData iData = null, int nSentCount = 0)
        {
            int nResult = (int)TransResult.Failure;

            GlobalStruct.SendData dataSend = new GlobalStruct.SendData();

            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
            InitSacleStatus(ref sendInfo);

            dataSend.WorkType = (int)m_CommTransInfo.TransType;

            if (iData == null)
            {
                MakeNextStepSendData(ref sendInfo, ref dataSend);
            }

            ProcSendDataToScale(sendInfo, dataSend);

            return nResult;
        }

        /// <summary>
        /// Replaces the next batch with one record from the caller. InitSendData prepares the
        /// request from sendInfo, and then iData is added.
        /// </summary>
        private void MakeSendDataCompleteForScaleUI(ref CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData, IData iData)
        {
            InitSendData(sendInfo, ref sendData);
            sendData.arrData.Add(iData);
        }

        /* 데이터 수신 후, 다음 데이터 요청을 위한 처리 */
        private int ProcUploadNextSendDataToScaleHTTP(string strScaleKey)
        {
            int nResult = (int)TransResult.Failure;

            GlobalStruct.SendData dataSend = new GlobalStruct.SendData();
            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];

            InitSacleStatus(ref sendInfo);

            dataSend.WorkType = (int)m_CommTransInfo.TransType;
            MakeNextSendData(ref sendInfo, ref dataSend);

            ProcSendDataToScale(sendInfo, dataSend);

            return nResult;
        }

        /// <summary>
        /// Moves a multi-stage job to its next stage by rewriting m_CommTransInfo and resetting the
        /// cursor, then builds that stage's first request through MakeSendDataCL8000. A type with
        /// no listed next stage is built again as it stands.
        /// </summary>
        private void MakeNextStepSendData(ref CScaleSendInfo sendInfo, ref GlobalStruct.SendData sendData)
        {
            // After the label formats and keypad, the keypad images are downloaded next as
            // PLU_IMAGE. They are counted from the image array in the third element of Data[1],
            // and m_isKeypadImgComplete is set.
            if (m_CommTransInfo.DataType == DataType.LABEL_FORMAT_ALL)
            {
                m_CommTransInfo.DataType = DataType.PLU_IMAGE;
                m_CommTransInfo.TransType = TransType.Download;

                GlobalStruct.Plu_image[] ImageData =
                    ((m_CommTransInfo.Data as object[])[1] as object[])[2] as GlobalStruct.Plu_image[];

                m_listBuffer.Clear();
                sendInfo.nCurrentDataIndex = 0;
                sendInfo.nTotalDataCount = ImageData.Length;
                m_mapScaleSendInfo[sendInfo.strScaleKey].nTotalDataCount = ImageData.Length;
                m_isKeypadImgComplete = true;
            }
            else if (m_CommTransInfo.DataType == DataType.KEYPAD_ALL)
            {
                m_CommTransInfo.DataType = DataType.KEY;
                m_CommTransInfo.TransType = TransType.UploadAll;
                m_listBuffer.Clear();
                sendInfo.nCurrentDataIndex = 0;
            }
            else if (m_CommTransInfo.DataType == DataType.LABEL_INFO)
            {
                m_CommTransInfo.DataType = DataType.LABEL_FORMAT;
                m_CommTransInfo.TransType = TransType.Upload;
                m_CommTransInfo.Data = m_listBuffer.ToArray();
                m_mapScaleSendInfo[sendInfo.strScaleKey].nCurrentDataIndex = 0;
                m_mapScaleSendInfo[sendInfo.strScaleKey].nTotalDataCount = m_listBuffer.ToArray().Length;
                m_listBuffer.Clear();
            }
            else if (m_CommTransInfo.DataType == DataType.ITEM_LARGE_IMAGE)
            {
                m_CommTransInfo.DataType = DataType.ITEM_LARGE;
                m_CommTransInfo.TransType = TransType.Download;
                object[] objData = m_CommTransInfo.Data as object[];
                objData[0] = null;
                m_CommTransInfo.Data = objData;
                m_mapScaleSendInfo[sendInfo.strScaleKey].nTotalDataCount = (objData[1] as GlobalStruct.CategoryName[]).Length;
                m_mapScaleSendInfo[sendInfo.strScaleKey].nCurrentDataIndex = 0;
                m_listBuffer.Clear();
            }
            else if (m_CommTransInfo.DataType == DataType.ADVERTISE_MOVIE || m_CommTransInfo.DataType == DataType.DIGITALSIGAGEMESSAGE)
            {
                m_CommTransInfo.TransType = TransType.Download;
                object[] objData = m_CommTransInfo.Data as object[];
                if (sendInfo.nSubStep == (int)DataType.ADVERTISE_MOVIE)
                {
                    sendInfo.nSubStep = (int)DataType.ADVERTISE_IMAGE;
                }
                m_CommTransInfo.Data = objData;
                m_mapScaleSendInfo[sendInfo.strScaleKey].nTotalDataCount = (objData[1] as GlobalStruct.ScrollMsg[]).Length;
                m_mapScaleSendInfo[sendInfo.strScaleKey].nCurrentDataIndex = 0;
                m_listBuffer.Clear();
            }

            // InitSendData runs before the build so the request starts from the updated sendInfo
            // and the new stage's types.
            InitSendData(sendInfo, ref sendData);
            MakeSendDataCL8000(sendInfo, ref sendData);
        }
    }
}
