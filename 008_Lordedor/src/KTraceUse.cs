/*
 * Converts usage records (Ktrace_Use) to and from JSON, with the connection's WorkType choosing
 * the operation. For WorkType 1000, MakeSendData hands the records to Make4Download, where
 * SetSendList casts them and GetJsonData writes an array of id/useName objects. RecvData passes
 * WorkType 2002 replies to Interprete4Upload, which turns a "content" array into records and maps
 * the "empty" flag to a result code. It passes 1000, 5000 and 5001 to the object-taking
 * Interprete4Download.
 */
using System.Collections.Generic;
using static Zaldetor.Scale.Data.Structure;
using System.Net.Json;
using System;
using Zaldetor;
using static Zaldetor.Scale.Data;
using EvleTro;
using Newtonsoft.Json.Linq;

namespace Lordedor
{
    class KTraceUse
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // This cast throws unless the connection is a EvleTroClient.
            int type = ((EvleTroClient)scaleConnect).WorkType;
            string json = "";
            // Only 1000 builds a body. 2002 returns null, and 5000 and 5001 return the empty
            // string, all three with nResult 1. Other WorkTypes return the empty string with
            // nResult unchanged.
            switch (type)
            {
                case 1000: json = Make4Download(scaleConnect, iData, ref nResult); break;
                case 2002: nResult = 1; return null;
                case 5000: nResult = 1; break;
                case 5001: nResult = 1; break;
            }
            return json;
        }

        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Ktrace_Use> lstKTraceUse = new List<Ktrace_Use>();
            // Records keep their iData order in the list and in the JSON array.
            SetSendList(ref lstKTraceUse, iData);

            JsonArrayCollection jsonCollection;
            GetJsonData(lstKTraceUse, out jsonCollection);
            nResult = 1;
            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<Ktrace_Use> lstKTraceUse, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // A non-Ktrace_Use element becomes a null entry instead of being skipped.
                lstKTraceUse.Add(iData[i] as Ktrace_Use);
            }
        }
        private static void GetJsonData(List<Ktrace_Use> lstKTraceUse, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Ktrace_Use data in lstKTraceUse)
            {
                JsonObjectCollection item = new JsonObjectCollection();
                item.Add(new JsonNumericValue("id", data.nNo));
                // The key "useName" matches the one Interprete4Upload reads, so a record with nNo
                // 4 and strName "Retail" goes out as id 4 and useName "Retail".
                item.Add(new JsonStringValue("useName", data.strName));
                jsonCollection.Add(item);
            }
        }
        

        public static Ktrace_Use Make4Upload(List<IData> sendData, ref int nResult)
        {
            return null;
        }
        public static string Make4Delete(IData sendData, ref int nResult)
        {
            return "";
        }
        public static string Make4DeleteAll(IData sendData, ref int nResult)
        {
            return "";
        }

        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] ktrace_Use = null;
            int wTypeCode = 0;
            wTypeCode = ((EvleTroClient)scaleConnect).WorkType;

            // 2002 lets the parser set nResultOfParse. The other listed types set it to 1, and any
            // other WorkType returns null with it unchanged.
            switch (wTypeCode)
            {
                case 2002: ktrace_Use = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse); break;
                // The object argument resolves to the IData[] overload of Interprete4Download, not
                // the string one.
                case 1000: ktrace_Use = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5000: ktrace_Use = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5001: ktrace_Use = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
            }

            return ktrace_Use;
        }
        public static IData Interprete4Download(string jsonBuffer) { return null; }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string buffer = recvJsonData.ToString();
            JObject jsonObject = null;
            try
            {
                jsonObject = JObject.Parse(buffer);
            }
            catch(Exception ex)
            {
                // Parse failures are printed and swallowed, leaving jsonObject null.
                Console.WriteLine(ex.Message);
            }

            // The reply must hold a "content" array and an "empty" flag at its top level.
            string strData = jsonObject["content"].ToString();
            JArray jsonArr = JArray.Parse(strData);
            string strEmpty = jsonObject["empty"].ToString();

            // The array length equals the content count, so an empty content array gives an empty
            // result.
            Ktrace_Use[] arrParameter4000 = new Ktrace_Use[jsonArr.Count];

            int idx = 0;
            // Every content entry must be a JSON object for the foreach cast to succeed.
            foreach (JObject item in jsonArr)
            {
                Ktrace_Use parameter4000 = new Ktrace_Use();
                // The id is converted from its text, so only non-negative whole numbers within
                // UInt32 range are accepted.
                parameter4000.nNo = Convert.ToUInt32(item["id"].ToString());
                // A JSON null useName yields an empty string, because the token's text is used.
                parameter4000.strName = item["useName"].ToString();

                arrParameter4000[idx] = parameter4000;
                idx++;
            }

            // An "empty" flag of true gives -99 and false gives 1; the parsed records are returned
            // in both cases.
            if(Convert.ToBoolean(strEmpty))
            {
                nResultOfParse = -99;
            }
            else
            {
                nResultOfParse = 1;
            }
            return arrParameter4000;
        }

        public static IData Interprete4Delete(string jsonBuffer) { return null; }
        public static IData Interprete4DeleteAll(string jsonBuffer) { return null; }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string buffer = jsonBuffer.ToString();
            JArray jsonArr = JArray.Parse(buffer);
            // The buffer must parse as a JSON array, and only its length is used to size the
            // null-filled result.
            return new IData[jsonArr.Count];
        }
    }
}
