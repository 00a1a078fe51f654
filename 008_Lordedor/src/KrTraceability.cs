/*
 * Converts traceability records between KTraceability objects and JSON for an EvleTroClient
 * connection, and the connection's WorkType picks the direction. Downloads go through
 * MakeSendData, Make4Download, SetSendList and GetJsonData, which also joins the separate year,
 * month and day fields into one slaughterDate string. Upload replies go through RecvData and
 * Interprete4Upload, which splits that date back into parts and treats the date and grade keys as
 * optional. The outgoing date is eight digits with no separators, while the incoming one is read
 * at fixed offsets that assume separators, so the two directions use different date layouts.
 * Download and delete replies are only sized by Interprete4Download.
 */
using System;
using System.Collections.Generic;
using System.Net.Json;
using Zaldetor;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Structure = Zaldetor.Scale.Data.Structure;
using EvleTro;
using Newtonsoft.Json.Linq;

namespace Lordedor
{
    internal class KrTraceability
    {
        //--------------------------------------------------------
        // Data 생성 클래스
        //--------------------------------------------------------
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // Throws unless the connection is a EvleTroClient; upload returns null and the delete
            // types return an empty string.
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            string strSendData = "";

            // Values from two enums share this switch; an unmatched WorkType returns the empty
            // string and leaves nResult unchanged.
            switch (nWorkType)
            {
                case (int)EnumZaldetor.ConnectType.cdDownload:
                    strSendData = Make4Download(scaleConnect, iData, ref nResult);
                    break;
                case (int)EnumZaldetor.ConnectType.cdUploadToConnect:
                    nResult = (int)EnumZaldetor.Result.eSuccess;
                    return null;
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETE:
                    nResult = (int)EnumZaldetor.Result.eSuccess;
                    break;
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETEALL:
                    nResult = (int)EnumZaldetor.Result.eSuccess;
                    break;
            }

            return strSendData;
        }
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<KTraceability> listSendData = new List<KTraceability>();

            SetSendList(ref listSendData, iData);

            JsonArrayCollection jsonCollection = null;

            GetJsonData(listSendData, out jsonCollection);


            // Success is set with no check; any failure above appears only as an exception.
            nResult = (int)EnumZaldetor.Result.eSuccess;

            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<KTraceability> lstKTraceability, IData[] iData)
        {
            // A null iData throws on Length.
            for (int i = 0; i < iData.Length; i++)
            {
                // A non-KTraceability element is added as null, and GetJsonData then reads its
                // fields, so every element must be a KTraceability.
                lstKTraceability.Add(iData[i] as KTraceability);
            }
        }

        private static void GetJsonData(List<Structure.KTraceability> lstKTraceability, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (Structure.KTraceability kTrace in lstKTraceability)
            {
                // D4 and D2 zero-pad each part, so year 5, month 3 and day 9 give 00050309. A
                // value wider than its pad width is written in full, which lengthens the string.
                string strDate = string.Format("{0:D4}{1:D2}{2:D2}", kTrace.nSlaughtYear, kTrace.nSlaughtMonth, kTrace.nSlaughtDay);

                JsonObjectCollection jsonObject = new JsonObjectCollection();
                jsonObject.Add(new JsonNumericValue("id", kTrace.nNo));
                jsonObject.Add(new JsonStringValue("traceabilityId", kTrace.strTraceabilityID));
                jsonObject.Add(new JsonStringValue("slaughterHouse", kTrace.strSlaughtHouse));

                // All three parts at zero give 00000000. That value is treated as no date, and a
                // null string value is sent instead.
                if (!"00000000".Equals(strDate))
                    jsonObject.Add(new JsonStringValue("slaughterDate", strDate));
                else
                    jsonObject.Add(new JsonStringValue("slaughterDate", (string)null));

                // nGradeNo is cast to int for the numeric value. Interprete4Upload reads the same
                // krGradeId key back.
                jsonObject.Add(new JsonNumericValue("krGradeId", (int)kTrace.nGradeNo));
                jsonObject.Add(new JsonStringValue("breed", kTrace.strBreed));
                jsonObject.Add(new JsonStringValue("farmName", kTrace.strFarm));

                jsonCollection.Add(jsonObject);
            }
        }

        //----------------------------------------------------

        //--------------------------------------------------------
        // Upload Data 분석 클래스
        //--------------------------------------------------------
        public static KTraceability Make4Upload(List<IData> sendData, ref int nResult)
        {
            return null;
        }
        //--------------------------------------------------------

        //--------------------------------------------------------
        // Delete Data 분석 클래스
        //--------------------------------------------------------
        public static string Make4Delete(IData sendData, ref int nResult)
        {
            return "";
        }
        //--------------------------------------------------------

        //--------------------------------------------------------
        // Delete Data 분석 클래스
        //--------------------------------------------------------
        public static string Make4DeleteAll(IData sendData, ref int nResult)
        {
            return "";
        }
        //--------------------------------------------------------

        //--------------------------------------------------------
        // Data 분석 클래스
        //--------------------------------------------------------
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] dataInfo = null;
            int nWorkType = 0;

            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // Only upload replies are decoded into records. Download and delete replies always
            // report success, and an unmatched WorkType returns null with nResultOfParse
            // unchanged.
            switch (nWorkType)
            {
                case (int)EnumZaldetor.ConnectType.cdUploadToConnect:
                    dataInfo = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)EnumZaldetor.ConnectType.cdDownload:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETE:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETEALL:
                    // The object-typed buffer binds this call to Interprete4Download(object), not
                    // to the string overload.
                    dataInfo = Interprete4Download(btRecvBuffer);
                    nResultOfParse = (int)EnumZaldetor.Result.eSuccess;
                    break;
            }

            return dataInfo;
        }

        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string strJson = recvJsonData.ToString();
            JObject jObject = null;
            try
            {
                jObject = JObject.Parse(strJson);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // The reply must be an object whose content key holds a JSON array, which is re-parsed
            // from its text.
            string strContent = jObject["content"].ToString();

            JArray contentObject = JArray.Parse(strContent);

            // empty must read as True or False in any letter case for the later Convert.ToBoolean,
            // or FormatException is thrown.
            string strEmpty = jObject["empty"].ToString();

            // Sized to the content count before the loop, so records fill in order, and each
            // element must be a JSON object.
            Structure.KTraceability[] kTraceability = new Structure.KTraceability[contentObject.Count];
            int nLoopCount = 0;
            foreach (JObject t in contentObject)
            {
                Structure.KTraceability trace = new Structure.KTraceability();
                // id must be non-negative integer text within UInt32. traceabilityId,
                // slaughterHouse, breed and farmName are required, because a missing key throws on
                // ToString.
                trace.nNo = Convert.ToUInt32(t["id"].ToString());
                trace.strTraceabilityID = t["traceabilityId"].ToString();
                trace.strSlaughtHouse = t["slaughterHouse"].ToString();

                // slaughterDate is optional: a missing key or empty text leaves year, month and
                // day at their defaults.
                if (t["slaughterDate"] != null)
                {
                    string strDate = t["slaughterDate"].ToString();
                    if (strDate != "")
                    {
                        // The year comes from characters 0 to 3, the month from 5 to 6 and the day
                        // from 8 to 9, so the text needs one separator after the year and one
                        // after the month, ten characters in all. A shorter non-empty string
                        // throws ArgumentOutOfRangeException, and each part must fit UInt16.
                        trace.nSlaughtYear = Convert.ToUInt16(strDate.Substring(0, 4));
                        trace.nSlaughtMonth = Convert.ToUInt16(strDate.Substring(5, 2));
                        trace.nSlaughtDay = Convert.ToUInt16(strDate.Substring(8, 2));
                    }
                }
                // krGradeId is optional in the same way. When present, it must be integer text
                // from 0 to 65535, the UInt16 range, or Convert throws.
                if (t["krGradeId"] != null)
                {                    
                    string strGradeId = t["krGradeId"].ToString();
                    if( strGradeId != "")
                    {
                        trace.nGradeNo = Convert.ToUInt16(t["krGradeId"].ToString());
                    }
                }

                trace.strBreed = t["breed"].ToString();

                trace.strFarm = t["farmName"].ToString();

                kTraceability[nLoopCount] = trace;
                nLoopCount++;
            }

            // The array is returned with either code, so -99 does not discard the parsed records.
            if (Convert.ToBoolean(strEmpty))
                nResultOfParse = -99;     //데이터 없음
            else
                nResultOfParse = (int)EnumZaldetor.Result.eSuccess;


            return kTraceability;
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
            string strjson = jsonBuffer.ToString();

            // JArray.Parse throws unless the text is a JSON array.
            JArray contentObject = JArray.Parse(strjson);

            // The length equals the element count, so an empty "[]" gives length 0.
            IData[] dataInfo = new IData[contentObject.Count];

            return dataInfo;
        }
        //--------------------------------------------------------
    }
}
