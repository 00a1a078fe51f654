/*
 * Converts tare records between Zaldetor.Scale.Data.Structure.Tare objects, whose nValue is an
 * unsigned integer, and scale JSON carrying the tare as a decimal number. Both directions read
 * nWeightDecimal from the client's mHttpScaleInfo and scale by ten to that power: SetDecimalValue
 * divides on the way out and GetDecimalValue multiplies on the way back. MakeSendData builds a
 * body only for a download. RecvData rebuilds Tare objects from a paged upload reply and, for
 * download and delete replies, returns an array of nulls sized to the reply.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Json;
using Zaldetor;
using static Zaldetor.Scale.Data.Structure;
using static Zaldetor.Scale.Data;
using EvleTro;

namespace Lordedor
{
    class Tare
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {     
            // The connection must be a EvleTroClient; any other IConnect makes this line throw.
            int workType = (scaleConnect as EvleTroClient).WorkType;

            // Returned empty for both delete types and for any unlisted work type; in the unlisted
            // case nResult is not assigned.
            string jsonString = "";

            switch (workType)
            {
                case EvleTroClient.WORK_DOWNLOAD_DEFAULT:
                    jsonString = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                // An upload sends no body, so null is returned together with success.
                case EvleTroClient.WORK_UPLOAD:
                    {
                        nResult = EvleTroClient.RESULT_SUCCESS;
                        return null;
                    }
                case EvleTroClient.WORK_DELETE_SELECTED://멀티삭제
                    {
                        nResult = EvleTroClient.RESULT_SUCCESS;
                        break;
                    }
                case EvleTroClient.WORK_DELETE_ALL:
                    {
                        nResult = EvleTroClient.RESULT_SUCCESS;
                        break;
                    }
            }
            return jsonString;
        }

        /// <summary>
        /// Items are cast with as, so a non-Tare item becomes null and GetJsonData throws when
        /// reading it. Success is always set.
        /// </summary>
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Tare> lstTare = new List<Zaldetor.Scale.Data.Structure.Tare>();
            SetSendList(ref lstTare, iData);
            JsonArrayCollection jsonCollection;
            GetJsonData(scaleConnect, lstTare, out jsonCollection);

            nResult = EvleTroClient.RESULT_SUCCESS;
            return jsonCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Tare> lstTare, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstTare.Add(iData[i] as Zaldetor.Scale.Data.Structure.Tare);
            }
        }

        private static void GetJsonData(IConnect scaleConnect, List<Zaldetor.Scale.Data.Structure.Tare> lstTare, out JsonArrayCollection jsonCollection)
        {
            // The decimal count comes from the connection, so mHttpScaleInfo must already be
            // filled before a download is built.
            var scInfo = (scaleConnect as EvleTroClient).mHttpScaleInfo;
            int nDecimalPointNum = scInfo.nWeightDecimal;

            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Tare data in lstTare)
            {
                JsonObjectCollection itemTemp = new JsonObjectCollection();
                itemTemp.Add(new JsonNumericValue("id", data.nNo));
                itemTemp.Add(new JsonStringValue("name", data.strName));
                // tareValue is written as a decimal and is left out entirely when nValue is 0.
                SetDecimalValue(ref itemTemp, "tareValue", data.nValue, nDecimalPointNum);
                jsonCollection.Add(itemTemp);
            }
        }

        ///
        /// [MAKE] STORE INFORMATION
        /// 
        public static Zaldetor.Scale.Data.Structure.Tare Make4Upload(ref SendData sendData, ref int nResult)
        {
            return null;
        }

        ///
        /// 멀티삭제
        /// 
        public static string Make4Delete(IData sendData, ref int nResult)
        {
            return "";
        }

        ///
        /// 전체삭제
        /// 
        public static string Make4DeleteAll(IData sendData, ref int nResult)
        {
            return "";
        }

        ///
        /// Receive Methods...
        /// 
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            // Stays null, and nResultOfParse is unchanged, for an unlisted work type.
            IData[] recvData = null;
            int workType = 0;

            workType = (scaleConnect as EvleTroClient).WorkType;

            switch (workType)
            {
                case EvleTroClient.WORK_UPLOAD:
                    recvData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case EvleTroClient.WORK_DOWNLOAD_DEFAULT:
                case EvleTroClient.WORK_DELETE_SELECTED:
                case EvleTroClient.WORK_DELETE_ALL:
                    // btRecvBuffer is typed object, so this call binds to the object overload of
                    // Interprete4Download, not the string one.
                    recvData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = EvleTroClient.RESULT_SUCCESS;
                    break;
            }
            return recvData;
        }

        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }
        /// <upload>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            // Uses the same decimal source as the send side, so a value sent and read back under
            // one nWeightDecimal returns as the same integer.
            var scInfo = (scaleConnect as EvleTroClient).mHttpScaleInfo;
            int nDecimalPointNum = scInfo.nWeightDecimal;

            var bufString = recvJsonData.ToString();
            Newtonsoft.Json.Linq.JObject jObj = null;
            // A parse failure is only printed to the console. jObj then stays null, so the content
            // lookup below throws to the caller.
            try
            {
                jObj = Newtonsoft.Json.Linq.JObject.Parse(bufString);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // content holds the entry array; it is turned back into JSON text and parsed as a
            // JArray, and the empty flag later decides EMPTY or DATA.
            string content = jObj["content"].ToString();
            Newtonsoft.Json.Linq.JArray parseJson = Newtonsoft.Json.Linq.JArray.Parse(content);
            string empty = jObj["empty"].ToString();

            Zaldetor.Scale.Data.Structure.Tare[] lstTareRet = new Zaldetor.Scale.Data.Structure.Tare[parseJson.Count];
            int i = 0;
            foreach (Newtonsoft.Json.Linq.JObject item in parseJson)
            {
                Zaldetor.Scale.Data.Structure.Tare tare = new Zaldetor.Scale.Data.Structure.Tare();

                tare.nNo = Convert.ToUInt32(item["id"].ToString());
                tare.strName = (item["name"].ToString() == null ? "" : item["name"].ToString());
                // Scales tareValue back to an integer. A missing key reads as 0, which matches
                // SetDecimalValue leaving out a zero value.
                tare.nValue = GetDecimalValue(item, "tareValue", nDecimalPointNum);

                lstTareRet[i] = tare;
                ++i;
            }
            if (Convert.ToBoolean(empty))
            {
                nResultOfParse = (int)ZaldetorResultParse.EMPTY;
            }
            else
            {
                nResultOfParse = (int)ZaldetorResultParse.DATA;
            }
            IData[] iData = lstTareRet;
            return iData;
        }

        public static IData Interprete4Delete(string jsonBuffer)
        {
            return null;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strBuffer = jsonBuffer.ToString();
            var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(strBuffer);

            return new IData[jsonArray.Count];
        }

        /// <summary>
        /// Divides by ten to the power decimalPointNum, so nValue 1250 with 3 decimals gives 1.25
        /// and with 0 decimals stays 1250. A zero nValue adds no key at all.
        /// </summary>
        private static void SetDecimalValue(ref JsonObjectCollection items, string name, uint nValue, int decimalPointNum)
        {
            double dValue = 0;
            int nDistributionNum = 1;
            for (int j = 0; j < decimalPointNum; j++) nDistributionNum *= 10;
            dValue = (double)nValue * 1.0 / (double)nDistributionNum;
            if (nValue != 0)
            {
                items.Add(new JsonNumericValue(name, dValue));
            }
        }

        private static uint GetDecimalValue(Newtonsoft.Json.Linq.JObject jobj, string key, int nDecimalPointNum)
        {
            double dValue = Convert.ToDouble(jobj[key]);
            int nDistributionNum = 1;
            for (int j = 0; j < nDecimalPointNum; j++) nDistributionNum *= 10;
            uint nUintValue = Convert.ToUInt32(dValue * nDistributionNum);
            return nUintValue;
        }
    }
}
