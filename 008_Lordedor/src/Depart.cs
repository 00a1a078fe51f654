/*
 * Converts department records, each holding a number, a name and a speed key, between
 * Structure.Depart objects and JSON for an EvleTroClient connection, and the connection's WorkType
 * picks the path. Sending a download runs MakeSendData, then Make4Download, SetSendList and
 * GetJsonData, and the result is a JSON array string. Receiving an upload reply runs RecvData into
 * Interprete4Upload, which fills one record per element of the reply's content array. Download and
 * delete replies go only through Interprete4Download, which parses an array and returns an array
 * of the same length.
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
    internal class Depart
    {
        //--------------------------------------------------------
        // Data 생성 클래스
        //--------------------------------------------------------
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // Throws unless the connection is a EvleTroClient.
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            string strSendData = "";

            // An unmatched WorkType keeps strSendData empty and leaves nResult unchanged, while
            // upload exits early with null.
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
            List<Structure.Depart> listSendData = new List<Structure.Depart>();

            SetSendList(ref listSendData, iData);

            JsonArrayCollection jsonCollection = null;

            GetJsonData(listSendData, out jsonCollection);


            nResult = (int)EnumZaldetor.Result.eSuccess;

            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<Structure.Depart> lstDepart, IData[] iData)
        {
            // iData must be non-null, because its Length is read without a check.
            for (int i = 0; i < iData.Length; i++)
            {
                // Elements of another type are added as null through the as cast. GetJsonData
                // reads fields from every entry, so every element must be a Structure.Depart.
                lstDepart.Add(iData[i] as Structure.Depart);
            }
        } //End

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Depart> lstDepart, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (Zaldetor.Scale.Data.Structure.Depart depart in lstDepart)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                // Here id carries the department number, unlike the clerk format, where id carries
                // the name. id and speedKey are numbers and name is a string, matching the keys
                // Interprete4Upload reads.
                jsonObject.Add(new JsonNumericValue("id", depart.nNo));
                jsonObject.Add(new JsonStringValue("name", depart.strName));
                jsonObject.Add(new JsonNumericValue("speedKey", depart.nSpeedKey));
                jsonCollection.Add(jsonObject);
            }
        }

        //----------------------------------------------------

        //--------------------------------------------------------
        // Data 분석 클래스
        //--------------------------------------------------------
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] dataInfo = null;
            int nWorkType = 0;

            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // Download and both delete work types share one branch and always report success; only
            // upload replies become records.
            switch (nWorkType)
            {
                case (int)EnumZaldetor.ConnectType.cdUploadToConnect:
                    dataInfo = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)EnumZaldetor.ConnectType.cdDownload:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETE:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETEALL:
                    // The object-typed buffer binds this call to the Interprete4Download(object)
                    // overload.
                    dataInfo = Interprete4Download(btRecvBuffer);
                    nResultOfParse = (int)EnumZaldetor.Result.eSuccess;
                    break;
            }

            return dataInfo;
        }
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strjson = jsonBuffer.ToString();

            JArray contentObject = JArray.Parse(strjson);

            // Length matches the parsed array's element count, so an empty "[]" gives a
            // zero-length array.
            IData[] dataInfo = new IData[contentObject.Count];

            return dataInfo;
        }
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string strJson = recvJsonData.ToString();

            // This parse has no try/catch, so malformed JSON raises JsonReaderException straight
            // to the caller.
            JObject jObject = JObject.Parse(strJson);

            string strContent = jObject["content"].ToString();

            JArray contentObject = JArray.Parse(strContent);

            string strEmpty = jObject["empty"].ToString();

            // Sized from content before the loop. Each element must be a JSON object carrying id,
            // name and speedKey.
            Structure.Depart[] clerkData = new Structure.Depart[contentObject.Count];
            int nLoopCount = 0;
            foreach (JObject t in contentObject)
            {
                Structure.Depart depart = new Structure.Depart();
                // id and speedKey must be non-negative UInt32 text, so "7" yields 7, while "-1"
                // throws OverflowException.
                depart.nNo = Convert.ToUInt32(t["id"].ToString());
                depart.strName = t["name"].ToString() == null ? "" : t["name"].ToString();
                depart.nSpeedKey = Convert.ToUInt32(t["speedKey"].ToString());

                clerkData[nLoopCount] = depart;
                nLoopCount++;
            }

            // -99 is set when empty reads as true, but the filled array is still returned.
            if (Convert.ToBoolean(strEmpty))
                nResultOfParse = -99;     //데이터 없음
            else
                nResultOfParse = (int)EnumZaldetor.Result.eSuccess;


            return clerkData;
        }
        //--------------------------------------------------------
    }
}
