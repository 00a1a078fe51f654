/*
 * Converts slaughterhouse records (Ktrace_slaught) to and from JSON, with the connection's
 * WorkType choosing the operation. For WorkType 1000, MakeSendData calls Make4Download, which
 * narrows the inputs with SetSendList and serializes them with GetJsonData into an array of
 * id/slaughterHouseName objects. RecvData routes WorkType 2002 replies to Interprete4Upload, which
 * reads a "content" array and an "empty" flag into records and a result code. It routes 1000, 5000
 * and 5001 to the object-taking Interprete4Download.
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
    class KTraceSlaught
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // The connection must be a EvleTroClient, or this cast throws InvalidCastException.
            int type = ((EvleTroClient)scaleConnect).WorkType;
            string json = "";
            // 1000 produces JSON. 2002 returns null with nResult 1. 5000 and 5001 return the empty
            // string with nResult 1. Unknown types return the empty string and leave nResult
            // untouched.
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
            List<Ktrace_slaught> lstKTraceSlaught = new List<Ktrace_slaught>();
            // The list is built in iData order, so the output array keeps that order.
            SetSendList(ref lstKTraceSlaught, iData);

            JsonArrayCollection jsonCollection;
            GetJsonData(lstKTraceSlaught, out jsonCollection);
            nResult = 1;
            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<Ktrace_slaught> lstKTraceSlaught, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // An element that is not a Ktrace_slaught is stored as null, keeping indexes
                // aligned with iData.
                lstKTraceSlaught.Add(iData[i] as Ktrace_slaught);
            }
        }
        private static void GetJsonData(List<Ktrace_slaught> lstKTraceSlaught, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Ktrace_slaught data in lstKTraceSlaught)
            {
                JsonObjectCollection item = new JsonObjectCollection();
                // nNo is written as the numeric "id" and strName as "slaughterHouseName", the same
                // key Interprete4Upload reads back.
                item.Add(new JsonNumericValue("id", data.nNo));
                item.Add(new JsonStringValue("slaughterHouseName", data.strName));
                jsonCollection.Add(item);
            }
        }
        

        public static Ktrace_slaught Make4Upload(List<IData> sendData, ref int nResult)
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
            IData[] ktrace_slaught = null;
            int wTypeCode = 0;
            wTypeCode = ((EvleTroClient)scaleConnect).WorkType;

            // Only 2002 leaves the result code to the parser. The download types force it to 1,
            // and an unmatched WorkType returns null without touching it.
            switch (wTypeCode)
            {
                case 2002: ktrace_slaught = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse); break;
                // Passing the object-typed buffer picks the Interprete4Download overload that
                // returns IData[].
                case 1000: ktrace_slaught = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5000: ktrace_slaught = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5001: ktrace_slaught = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
            }
            return ktrace_slaught;
        }
        public static IData Interprete4Download(string jsonBuffer) { return null; }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            // Any object can be passed, since its ToString output is what gets parsed.
            string buffer = recvJsonData.ToString();
            JObject jsonObject = null;
            try
            {
                jsonObject = JObject.Parse(buffer);
            }
            catch (Exception ex)
            {
                // The exception is only printed, so execution continues with jsonObject still
                // null.
                System.Console.WriteLine(ex.Message);
            }

            // "content" is serialized back to text and reparsed as an array, and "empty" is kept
            // as text for the later boolean conversion.
            string strData = jsonObject["content"].ToString();
            JArray jsonArr = JArray.Parse(strData);
            string strEmpty = jsonObject["empty"].ToString();
            

            // One slot per content element, so a zero-length content array returns an empty array.
            Ktrace_slaught[] arrKtrace_Slaught = new Ktrace_slaught[jsonArr.Count];

            int idx = 0;
            // The foreach casts every element to JObject, so a non-object entry throws
            // InvalidCastException.
            foreach (JObject item in jsonArr)
            {
                

                Ktrace_slaught ktrace_Slaught = new Ktrace_slaught();
                // The id text must parse as a UInt32; "40" gives 40, and a negative or non-numeric
                // value throws.
                ktrace_Slaught.nNo = Convert.ToUInt32(item["id"].ToString());
                // The name is copied as the token's text, so a JSON null becomes an empty string.
                ktrace_Slaught.strName = item["slaughterHouseName"].ToString();

                arrKtrace_Slaught[idx] = ktrace_Slaught;
                idx++;
            }

            // An "empty" value of true reports -99 and false reports 1. Text other than true or
            // false in any case throws FormatException.
            if (Convert.ToBoolean(strEmpty))
            {
                nResultOfParse = -99;
            }
            else
            {
                nResultOfParse = 1;
            }

            return arrKtrace_Slaught;
        }

        public static IData Interprete4Delete(string jsonBuffer) { return null; }
        public static IData Interprete4DeleteAll(string jsonBuffer) { return null; }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string buffer = jsonBuffer.ToString();
            // A top-level JSON array is required, and only its element count shapes the returned
            // array, whose entries stay null.
            JArray jsonArr = JArray.Parse(buffer);
            return new IData[jsonArr.Count];
        }
    }
}
