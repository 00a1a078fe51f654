/*
 * Serialises and parses grade records, each a number, a name and an order value, for an
 * EvleTroClient connection, and the connection's WorkType picks the direction. For downloads,
 * MakeSendData hands the IData array to Make4Download, which narrows it to Ktrace_Grade through
 * SetSendList and writes a JSON array through GetJsonData. For upload replies, RecvData passes the
 * buffer to Interprete4Upload, which maps each element of the content array back to a Ktrace_Grade
 * and reports the empty flag through nResultOfParse. Every method is static and the class has no
 * fields, so no setup or call order is needed.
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
    internal class KTraceGrade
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

            // The constants come from two enums and must stay distinct as integers, as the
            // compiler requires for case labels. An unlisted WorkType returns the empty string
            // without touching nResult.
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
            List<Ktrace_Grade> listSendData = new List<Ktrace_Grade>();

            SetSendList(ref listSendData, iData);

            JsonArrayCollection jsonCollection = null;

            GetJsonData(listSendData, out jsonCollection);


            // Success is set without any check, so failures surface only as exceptions from the
            // steps above.
            nResult = (int)EnumZaldetor.Result.eSuccess;

            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<Ktrace_Grade> lstKTraceGrade, IData[] iData)
        {
            // A null iData throws on Length.
            for (int i = 0; i < iData.Length; i++)
            {
                // An element that is not a Ktrace_Grade is added as null, so the list keeps one
                // entry per input.
                lstKTraceGrade.Add(iData[i] as Ktrace_Grade);
            }
        } //End
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Ktrace_Grade> lstKTraceGrade, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (Zaldetor.Scale.Data.Structure.Ktrace_Grade kTraceGrade in lstKTraceGrade)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                // id and gradeOrder are written as numbers, with gradeOrder carrying nOrder.
                // Interprete4Upload reads the same three keys back, so renaming one key means
                // changing both methods.
                jsonObject.Add(new JsonNumericValue("id", kTraceGrade.nNo));
                jsonObject.Add(new JsonStringValue("gradeName", kTraceGrade.strName));
                jsonObject.Add(new JsonNumericValue("gradeOrder", kTraceGrade.nOrder));
                jsonCollection.Add(jsonObject);
            }
        }

        //----------------------------------------------------

        //--------------------------------------------------------
        // Upload Data 분석 클래스
        //--------------------------------------------------------
        public static Structure.Ktrace_Grade Make4Upload(List<IData> sendData, ref int nResult)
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

            // Upload replies are decoded into records. Download and delete replies only have their
            // array length taken and always report success. Other work types return null.
            switch (nWorkType)
            {
                case (int)EnumZaldetor.ConnectType.cdUploadToConnect:
                    dataInfo = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)EnumZaldetor.ConnectType.cdDownload:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETE:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETEALL:
                    // The object-typed buffer selects the Interprete4Download(object) overload,
                    // not the string overload above.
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
            // content must hold a JSON array, which is re-parsed from its text; a missing content
            // key throws on ToString.
            string strContent = jObject["content"].ToString();

            JArray contentObject = JArray.Parse(strContent);

            // Convert.ToBoolean later accepts only True or False in any letter case; other text
            // throws FormatException.
            string strEmpty = jObject["empty"].ToString();

            // Sized to the content count, so the loop fills slots 0 to Count-1 in order. An empty
            // content array gives a zero-length result, and a non-object element makes the foreach
            // cast throw.
            Structure.Ktrace_Grade[] kTraceGrade = new Structure.Ktrace_Grade[contentObject.Count];
            int nLoopCount = 0;
            foreach (JObject t in contentObject)
            {
                Structure.Ktrace_Grade traceGrade = new Structure.Ktrace_Grade();
                // id and gradeOrder must be non-negative integer text within UInt32, so "3" gives
                // 3. A missing key throws on ToString.
                traceGrade.nNo = Convert.ToUInt32(t["id"].ToString());
                traceGrade.strName = t["gradeName"].ToString();
                traceGrade.nOrder = Convert.ToUInt32(t["gradeOrder"].ToString());

                kTraceGrade[nLoopCount] = traceGrade;
                nLoopCount++;
            }

            // The array is returned whether -99 or success is set.
            if (Convert.ToBoolean(strEmpty))
                nResultOfParse = -99;     //데이터 없음
            else
                nResultOfParse = (int)EnumZaldetor.Result.eSuccess;


            return kTraceGrade;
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

            // The length equals the element count, so a two-element reply yields length 2.
            IData[] dataInfo = new IData[contentObject.Count];

            return dataInfo;
        }
        //--------------------------------------------------------
    }
}
