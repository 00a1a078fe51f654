/*
 * Converts ingredient records to and from JSON, with the connection's WorkType choosing the
 * operation. Outgoing data for WorkType 1000 flows from MakeSendData to Make4Download, then
 * SetSendList narrows each IData to an ingredient and GetJsonData writes an array of id/name
 * objects. Incoming text goes through RecvData, which sends WorkType 2002 to Interprete4Upload to
 * build ingredient records from an object with "content" and "empty" fields. RecvData sends 1000,
 * 5000 and 5001 to the object-taking Interprete4Download. Both dispatchers read WorkType at call
 * time, so the connection must carry it before they run.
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
    class Ingredient
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // This cast throws InvalidCastException for any connection that is not a
            // EvleTroClient.
            int type = ((EvleTroClient)scaleConnect).WorkType;
            string json = "";
            // WorkType 1000 builds the JSON body. 2002 sets nResult to 1 and returns null. 5000
            // and 5001 set nResult to 1 and return the empty string. Any other value leaves
            // nResult as it was and returns the empty string.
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
            List<Zaldetor.Scale.Data.Structure.Ingredient> lstIngredient = new List<Zaldetor.Scale.Data.Structure.Ingredient>();
            // SetSendList fills the list in input order, so the JSON array keeps the order of
            // iData.
            SetSendList(ref lstIngredient, iData);

            JsonArrayCollection jsonCollection;
            GetJsonData(lstIngredient, out jsonCollection);
            // nResult is set only after serialization finishes, so an exception in GetJsonData
            // propagates with nResult unchanged.
            nResult = 1;
            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Ingredient> lstIngredient, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // `as` yields null for an element of another type, so the list still holds one
                // entry per element of iData at the same index.
                lstIngredient.Add(iData[i] as Zaldetor.Scale.Data.Structure.Ingredient);
            }
        }
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Ingredient> lstIngredient, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Ingredient data in lstIngredient)
            {
                JsonObjectCollection item = new JsonObjectCollection();
                // Each record becomes an object with a numeric "id" from nNo and a string "name"
                // from strName; for example, nNo 3 and strName "Salt" give an object with id 3 and
                // name "Salt".
                item.Add(new JsonNumericValue("id", data.nNo));
                item.Add(new JsonStringValue("name", data.strName));
                jsonCollection.Add(item);
            }
        }
        

        public static Zaldetor.Scale.Data.Structure.Ingredient Make4Upload(List<IData> sendData, ref int nResult)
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
            IData[] parameter8000 = null;
            int wTypeCode = 0;
            wTypeCode = ((EvleTroClient)scaleConnect).WorkType;

            // 2002 lets Interprete4Upload set nResultOfParse, while 1000, 5000 and 5001 set it to
            // 1 here. Any other WorkType returns null and leaves nResultOfParse unchanged.
            switch (wTypeCode)
            {
                case 2002: parameter8000 = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse); break;
                // btRecvBuffer is typed object, so this call binds to the IData[] overload rather
                // than the string overload that returns a single IData.
                case 1000: parameter8000 = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5000: parameter8000 = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5001: parameter8000 = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
            }

            return parameter8000;
        }
        public static IData Interprete4Download(string jsonBuffer) { return null; }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            // The payload is taken as text through ToString, so either a string or an already
            // parsed JToken can be passed.
            string buffer = recvJsonData.ToString();
            JObject jsonObject = null;
            try
            {
                jsonObject = JObject.Parse(buffer);
            }
            catch (Exception ex)
            {
                // A parse error is written to the console and not rethrown, leaving jsonObject
                // null.
                Console.WriteLine(ex.Message);
            }

            // The reply must be an object with a "content" array and an "empty" flag. The content
            // is turned back into text and reparsed as a JArray.
            string strData = jsonObject["content"].ToString();
            JArray jsonArr = JArray.Parse(strData);
            string strEmpty = jsonObject["empty"].ToString();

            // The result array is sized to the content's element count, so an empty content array
            // yields a zero-length result.
            Zaldetor.Scale.Data.Structure.Ingredient[] arrParameter4000 = new Zaldetor.Scale.Data.Structure.Ingredient[jsonArr.Count];

            int idx = 0;
            // Each content element must be a JSON object; otherwise the foreach cast throws
            // InvalidCastException.
            foreach (JObject item in jsonArr)
            {
                Zaldetor.Scale.Data.Structure.Ingredient parameter4000 = new Zaldetor.Scale.Data.Structure.Ingredient();
                // The id is read as text and converted to UInt32, so 12 gives 12, while a
                // negative, fractional or non-numeric id throws.
                parameter4000.nNo = Convert.ToUInt32(item["id"].ToString());
                parameter4000.strName = item["name"].ToString() == null ? "" : item["name"].ToString();

                arrParameter4000[idx] = parameter4000;
                idx++;
            }

            // Convert.ToBoolean accepts "True" or "False" in any case. A true flag sets the result
            // code to -99 and false sets 1, and the parsed array is returned either way.
            if (Convert.ToBoolean(strEmpty))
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
            // The buffer must be a top-level JSON array. Only its length is used, and the returned
            // slots are left null.
            JArray jsonArr = JArray.Parse(buffer);
            return new IData[jsonArr.Count];
        }
    }
}
