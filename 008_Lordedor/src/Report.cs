/*
 * Turns sales-report replies from a scale into typed report records, and builds no request bodies.
 * RecvData chooses a path from the connection's WorkType. For UPLOAD, Interprete4Upload reads the
 * price and weight decimal places from the client's HTTPScaleInfo, parses the reply as a JSON
 * array and picks a reader by the ScaleDevice WorkData code. The scale, PLU, department, group and
 * hourly readers share one pattern: each row gives scaleId, the six-digit sysDate and sysTime, and
 * its totals, and money and weight are scaled to integers by GetDecimalValue. The result code
 * comes from BackupSendData.CommState, not from the parse.
 */
using System;

using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

using Zaldetor;
using EvleTro;
using Zaldetor.Scale;

using Newtonsoft.Json.Linq;

namespace Lordedor
{
    /// <summary>
    /// The same connection object is cast to EvleTroClient and to ScaleDevice, so it must be usable
    /// as both.
    /// </summary>
    class Report
    {
        /// <summary>
        /// Report sends no JSON: UPLOAD returns null, and the other known work types return an
        /// empty string. For DOWNLOAD, nResult keeps whatever value the caller passed in.
        /// </summary>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref Int32 nResult)
        {
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            string strMakeBuffer = "";

            switch (nWorkType)
            {
                case (int)HTTPWorkType.UPLOAD:
                    nResult = 1;
                    return null;
                case (int)HTTPWorkType.DOWNLOAD:
                    break;
                case (int)HTTPWorkType.QUERY:
                    nResult = 1;
                    break;
                case (int)HTTPWorkType.DELETE:
                    nResult = 1;
                    break;
            }

            return strMakeBuffer;    
        }

        /// <summary>
        /// Recv Json Data -> Convert IDATA
        /// </summary>
        /// <param name="btRecvBuffer">스케일로 부터 상대방(원격)으로 응답한 Message Data</param>
        /// <param name="scaleConnect">스케일 HTTP Client 정보 / HTTPCLient을 생성할 때의 구조체 정보 (HTTPScaleInfo)이다 </param>
        /// <param name="nResultOfParse">원격으로 서버의 응답 결과는 : 1 : Success / -1 : Failed </param>
        /// <returns>Response Object : Hash Table Type</returns>
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref Int32 nResultOfParse)
        {
            IData[] iRecvData = null;
            Int32 nFunctionType = 0;
            nFunctionType = ((EvleTroClient)scaleConnect).WorkType;

            // DOWNLOAD and QUERY return null records with result 1. DELETE returns the single
            // Report_delete record and takes its result from CommState.
            switch (nFunctionType)
            {
                case (int)HTTPWorkType.UPLOAD:
                    iRecvData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)HTTPWorkType.DOWNLOAD:
                    nResultOfParse = 1;
                    break;
                case (int)HTTPWorkType.QUERY:
                    nResultOfParse = 1;
                    break;
                case (int)HTTPWorkType.DELETE:
                    iRecvData = Interprete4Download(btRecvBuffer);
                    // This code comes from the device's BackupSendData, so it reflects the state
                    // of the send rather than anything in this reply.
                    nResultOfParse = ((ScaleDevice)scaleConnect).BackupSendData.CommState;
                    break;
            }

            return iRecvData;
        }

        /// <summary>
        /// 벤포스에서 사용하는 REPORT Upload 
        /// 벤포스에서 스케일로 전송 후 처리에 대한 응답
        /// </summary>
        /// <param name="recvJsonData">"message": "Scale Business data Received(REPORT_SCALE,1)."}</param>
        /// <param name="scaleConnect">HTTP 클라이언트 정보</param>
        /// <param name="nResultOfParse">Data Parse 성공 또는 실패 여부</param>
        /// <returns>Request Object</returns>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref Int32 nResultOfParse)
        {
            //Scale 단위정보를 Get
            HTTPScaleInfo stScaleInfo = (scaleConnect as EvleTroClient).mHttpScaleInfo;
            // These are counts of decimal places, not factors; GetDecimalValue turns them into
            // powers of ten.
            int price = stScaleInfo.nPriceDecimal;
            int weight = stScaleInfo.nWeightDecimal;

            string strRecvApiData = recvJsonData.ToString();

            // The reply body must be a bare JSON array, otherwise JArray.Parse throws. The reply
            // to REPORT_DELETE carries no rows and is not read.
            JArray jArrayContent = ((ScaleDevice)scaleConnect).WorkData == (Int32)BusinessReport.REPORT_DELETE ? null : JArray.Parse(strRecvApiData);

            // Stays null when WorkData matches none of the report codes, and the caller then
            // receives null.
            IData[] iDataArr = null;
            switch (((ScaleDevice)scaleConnect).WorkData)
            {
                case (Int32)BusinessReport.REPORT_SCALE:
                    iDataArr = Interprete4Upload_scale(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_CLERK:
                    iDataArr = Interprete4Upload_clerk(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_PLU:
                    iDataArr = Interprete4Upload_plu(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_DEPARTMENT:
                    iDataArr = Interprete4Upload_dept(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_GROUP:
                    iDataArr = Interprete4Upload_group(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_NOPLU:
                    iDataArr = Interprete4Upload_nonPlu(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_HOURLY:
                    iDataArr = Interprete4Upload_hourly(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_TAX:
                    iDataArr = Interprete4Upload_tax(jArrayContent, price, weight);
                    break;
                case (Int32)BusinessReport.REPORT_DELETE:
                    // The raw reply is passed on, but Interprete4Download builds its record
                    // without reading it.
                    iDataArr = Interprete4Download(recvJsonData);
                    break;
            }

            // Every report type, the delete included, ends with the device CommState as the parse
            // result.
            nResultOfParse = ((ScaleDevice)scaleConnect).BackupSendData.CommState;

            return iDataArr;
        }

        /// <summary>
        /// An empty array still yields one default Report_scale, so a successful parse always
        /// returns at least one record. Each element must be a JSON object.
        /// </summary>
        public static IData[] Interprete4Upload_scale(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_scale[] arrData = new Report_scale[array.Count];

            if (array.Count == 0)
            {
                arrData = new Report_scale[1];
                arrData[0] = new Report_scale();
                return arrData;
            }
            else 
            {
                int nCount = 0;
                foreach (JObject jobj in array)
                {
                    Report_scale reportData = new Report_scale();

                    reportData.nScaleID = Convert.ToInt32(jobj["scaleId"].ToString());
                    // sysDate and sysTime are split into three two-digit decimal bytes, so
                    // "123456" gives 12, 34 and 56. Text shorter than six characters throws
                    // ArgumentOutOfRangeException, and anything after the sixth character is
                    // ignored.
                    for (int i = 0; i < 3; i++)
                    {
                        reportData.arrResetDate[i] = Convert.ToByte(jobj["sysDate"].ToString().Substring(i * 2, 2), 10);
                        reportData.arrResetTime[i] = Convert.ToByte(jobj["sysTime"].ToString().Substring(i * 2, 2), 10);
                    }

                    // Money and weight arrive as decimals and are stored as scaled integers; see
                    // GetDecimalValue for the rounding.
                    reportData.nAmount = GetDecimalValue(jobj, "total_price", nPriceDecimal);
                    // pluCount and qty must be integer text that fits Int32, or Convert throws.
                    reportData.nAmountCount = Convert.ToInt32(jobj["pluCount"].ToString());
                    reportData.nAmountWeight = GetDecimalValue(jobj, "weight", nWeightDecimal);
                    reportData.nAmountQty = Convert.ToInt32(jobj["qty"].ToString());

                    arrData[nCount] = reportData;
                    nCount++;
                }
                return arrData;
            }
        }

        /// <summary>
        /// Same row pattern as the scale report, with department_id, product_id and product_type
        /// added. An empty array gives one default Report_plu.
        /// </summary>
        public static IData[] Interprete4Upload_plu(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_plu[] arrData = new Report_plu[array.Count];

            if (array.Count == 0)
            {
                arrData = new Report_plu[1];
                arrData[0] = new Report_plu();
                return arrData;
            }
            else
            {
                int nCount = 0;
                foreach (JObject jobj in array)
                {
                    Report_plu reportData = new Report_plu();

                    reportData.nScaleID = Convert.ToInt32(jobj["scaleId"].ToString());
                    for (int i = 0; i < 3; i++)
                    {
                        reportData.arrResetDate[i] = Convert.ToByte(jobj["sysDate"].ToString().Substring(i * 2, 2), 10);
                        reportData.arrResetTime[i] = Convert.ToByte(jobj["sysTime"].ToString().Substring(i * 2, 2), 10);
                    }

                    reportData.nDeptNo = Convert.ToInt32(jobj["department_id"].ToString());
                    reportData.nPluNo = Convert.ToInt32(jobj["product_id"].ToString());
                    reportData.nPluType = Convert.ToInt32(jobj["product_type"].ToString());

                    reportData.nSaleCount = Convert.ToInt32(jobj["pluCount"].ToString());
                    reportData.nSalePrice = GetDecimalValue(jobj, "total_price", nPriceDecimal);
                    reportData.nSaleWeight = GetDecimalValue(jobj, "weight", nWeightDecimal);
                    reportData.nSalePCS = Convert.ToInt32(jobj["qty"].ToString());

                    arrData[nCount] = reportData;
                    nCount++;
                }

                return arrData;
            }            
        }

        /// <summary>
        /// Same row pattern with department_id added; an empty array gives one default
        /// Report_depart.
        /// </summary>
        public static IData[] Interprete4Upload_dept(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_depart[] arrData = new Report_depart[array.Count];
            
            if (array.Count == 0)
            {
                arrData = new Report_depart[1];
                arrData[0] = new Report_depart();
                return arrData;
            } 
            else
            {
                int nCount = 0;
                foreach (JObject jobj in array)
                {
                    Report_depart reportData = new Report_depart();

                    reportData.nScaleID = Convert.ToInt32(jobj["scaleId"].ToString());
                    for (int i = 0; i < 3; i++)
                    {
                        reportData.arrResetDate[i] = Convert.ToByte(jobj["sysDate"].ToString().Substring(i * 2, 2), 10);
                        reportData.arrResetTime[i] = Convert.ToByte(jobj["sysTime"].ToString().Substring(i * 2, 2), 10);
                    }

                    reportData.nDeptNo = Convert.ToInt32(jobj["department_id"].ToString());
                    reportData.nAmount = GetDecimalValue(jobj, "total_price", nPriceDecimal);
                    reportData.nAmountCount = Convert.ToInt32(jobj["pluCount"].ToString());
                    reportData.nAmountWeight = GetDecimalValue(jobj, "weight", nWeightDecimal);
                    reportData.nAmountQty = Convert.ToInt32(jobj["qty"].ToString());

                    arrData[nCount] = reportData;
                    nCount++;
                }

                return arrData;
            }
        }

        /// <summary>
        /// The buffer is not read; a single default Report_delete is always returned.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            Report_delete[] array = new Report_delete[1];
            array[0] = new Report_delete();
            return array;
        }

        /// <summary>
        /// Same row pattern with group_code added; an empty array gives one default Report_group.
        /// </summary>
        public static IData[] Interprete4Upload_group(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_group[] arrData = new Report_group[array.Count];

            if (array.Count == 0)
            {
                arrData = new Report_group[1];
                arrData[0] = new Report_group();
                return arrData;
            }
            else
            {
                int nCount = 0;
                foreach (JObject jobj in array)
                {
                    Report_group reportData = new Report_group();

                    reportData.nScaleID = Convert.ToInt32(jobj["scaleId"].ToString());
                    for (int i = 0; i < 3; i++)
                    {
                        reportData.arrResetDate[i] = Convert.ToByte(jobj["sysDate"].ToString().Substring(i * 2, 2), 10);
                        reportData.arrResetTime[i] = Convert.ToByte(jobj["sysTime"].ToString().Substring(i * 2, 2), 10);
                    }
                    reportData.nGroupNo = Convert.ToInt32(jobj["group_code"].ToString());
                    reportData.nAmount = GetDecimalValue(jobj, "total_price", nPriceDecimal);
                    reportData.nAmountCount = Convert.ToInt32(jobj["pluCount"].ToString());
                    reportData.nAmountWeight = GetDecimalValue(jobj, "weight", nWeightDecimal);
                    reportData.nAmountQty = Convert.ToInt32(jobj["qty"].ToString());

                    arrData[nCount] = reportData;
                    nCount++;
                }

                return arrData;
            }
        }

        public static IData[] Interprete4Upload_tax(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_tax[] arrData = new Report_tax[1];
            arrData[0] = new Report_tax();
            return arrData;
        }

        public static IData[] Interprete4Upload_clerk(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_clerk[] arrData = new Report_clerk[1];
            arrData[0] = new Report_clerk();
            return arrData;
        }

        /// <summary>
        /// Same row pattern with hour added; an empty array gives one default Report_hourly.
        /// </summary>
        public static IData[] Interprete4Upload_hourly(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_hourly[] arrData = new Report_hourly[array.Count];
            
            if (array.Count == 0)
            {
                arrData = new Report_hourly[1];
                arrData[0] = new Report_hourly();
                return arrData;
            }
            else
            {
                int nCount = 0;
                foreach (JObject jobj in array)
                {
                    Report_hourly reportData = new Report_hourly();

                    reportData.nScaleID = Convert.ToInt32(jobj["scaleId"].ToString());
                    for (int i = 0; i < 3; i++)
                    {
                        reportData.arrResetDate[i] = Convert.ToByte(jobj["sysDate"].ToString().Substring(i * 2, 2), 10);
                        reportData.arrResetTime[i] = Convert.ToByte(jobj["sysTime"].ToString().Substring(i * 2, 2), 10);
                    }

                    reportData.nHour = Convert.ToInt32(jobj["hour"].ToString());
                    reportData.nAmount = GetDecimalValue(jobj, "total_price", nPriceDecimal);
                    reportData.nAmountCount = Convert.ToInt32(jobj["pluCount"].ToString());
                    reportData.nAmountWeight = GetDecimalValue(jobj, "weight", nWeightDecimal);
                    reportData.nAmountQty = Convert.ToInt32(jobj["qty"].ToString());

                    arrData[nCount] = reportData;
                    nCount++;
                }

                return arrData;
            }
        }

        public static IData[] Interprete4Upload_nonPlu(JArray array, int nPriceDecimal, int nWeightDecimal)
        {
            Report_nonplu[] arrData = new Report_nonplu[1];
            arrData[0] = new Report_nonplu();
            return arrData;
        }

        static int GetDecimalValue(JObject jobj, string key, int nDecimalPointNum)
        {
            double dSrcValue = Convert.ToDouble(jobj[key]);

            int nPoint = 1;
            // Multiplies by 10 once per decimal place, so zero or a negative count leaves the
            // factor at 1.
            for (int i = 0; i < nDecimalPointNum; i++) nPoint *= 10;

            int nTgtValue = Convert.ToInt32(dSrcValue * nPoint);

            return nTgtValue;
        }

    }
}
