/*
 * Converts parameter code/value records to JSON and back, with the connection's WorkType choosing
 * the operation. For WorkType 1000, SetSendList and GetJsonData wrap the records in one object
 * holding a "parameterMatchRequestDto" array of code/value pairs and a "userLoginRequestDto" login
 * object. RecvData hands WorkType 2002 replies to Interprete4Upload, which reads a bare array of
 * parameter objects. It hands 1000, 5000 and 5001 replies to Interprete4Download, which expects
 * the same "parameterMatchRequestDto" property that Make4Download writes.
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
    class Parameter8000
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int type = ((EvleTroClient)scaleConnect).WorkType;
            string json = "";
            // Here 5000 and 5001 do not set nResult; they and any unknown WorkType return the
            // empty string, while 2002 returns null with nResult 1.
            switch (type)
            {
                case 1000: json = Make4Download(scaleConnect, iData, ref nResult); break;
                case 2002: nResult = 1; return null;
                case 5000: break;
                case 5001: break;
            }
            return json;
        }

        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Parameter8000> lstParameter8000 = new List<Zaldetor.Scale.Data.Structure.Parameter8000>();
            SetSendList(ref lstParameter8000, iData);

            // The body is a single JSON object rather than an array, because it carries the
            // parameter list together with a login block.
            JsonObjectCollection jsonObjectCollection;
            GetJsonData(lstParameter8000, out jsonObjectCollection);
            nResult = 1;
            return jsonObjectCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Parameter8000> lstParameter8000, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstParameter8000.Add(iData[i] as Zaldetor.Scale.Data.Structure.Parameter8000);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Parameter8000> lstParameter8000, out JsonObjectCollection jsonObjectCollection)
        {
            jsonObjectCollection = new JsonObjectCollection();

            // Naming the array makes it the "parameterMatchRequestDto" property once it is added
            // to the outer object. Each entry maps nId to "code" and strValue to "value", so nId
            // 101 with strValue "1" gives code 101 and value "1".
            JsonArrayCollection item = new JsonArrayCollection("parameterMatchRequestDto");
            foreach (Zaldetor.Scale.Data.Structure.Parameter8000 data in lstParameter8000)
            {
                JsonObjectCollection subitem = new JsonObjectCollection();
                subitem.Add(new JsonNumericValue("code", data.nId));
                subitem.Add(new JsonStringValue("value", data.strValue));
                item.Add(subitem);
            }
            // The login block holds fixed id and userPwd strings rather than values taken from the
            // records.
            JsonObjectCollection item2 = new JsonObjectCollection("userLoginRequestDto");
            item2.Add(new JsonStringValue("id","dealer"));
            item2.Add(new JsonStringValue("userPwd","<USER_PASSWORD>"));
            // Adding both named members yields an outer object with a "parameterMatchRequestDto"
            // array and a "userLoginRequestDto" object.
            jsonObjectCollection.Add(item);
            jsonObjectCollection.Add(item2);

        }

        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] parameter8000 = null;
            int wTypeCode = 0;
            wTypeCode = ((EvleTroClient)scaleConnect).WorkType;

            switch (wTypeCode)
            {
                case 2002: parameter8000 = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse); break;
                case 1000: parameter8000 = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5000: parameter8000 = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5001: parameter8000 = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
            }

            return parameter8000;
        }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string buffer = recvJsonData.ToString();
            // This reply is a bare JSON array, not a content/empty wrapper, and each element must
            // be a JSON object.
            JArray jsonArr = JArray.Parse(buffer);

            Zaldetor.Scale.Data.Structure.Parameter8000[] arrParameter8000 = new Zaldetor.Scale.Data.Structure.Parameter8000[jsonArr.Count];

            int idx = 0;
            foreach (JObject item in jsonArr)
            {
                Zaldetor.Scale.Data.Structure.Parameter8000 parameter8000 = new Zaldetor.Scale.Data.Structure.Parameter8000();

                // The token itself is passed to Convert.ToUInt32, so a missing "code" key gives 0
                // instead of throwing, and a code of 7 gives 7.
                parameter8000.nId = Convert.ToUInt32(item["code"]);
                // Missing menuName, fieldName or value keys are stored as empty strings rather
                // than null.
                parameter8000.strMenu = item["menuName"] == null ? "" : item["menuName"].ToString();
                parameter8000.strCaption = item["fieldName"] == null ? "" : item["fieldName"].ToString();
                parameter8000.strValue = item["value"] == null ? "" : item["value"].ToString();

                arrParameter8000[idx] = parameter8000;
                idx++;
            }

            // This path always reports 1, so only an exception signals a bad reply.
            nResultOfParse = 1;
            return arrParameter8000;
        }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string buffer = jsonBuffer.ToString();
            JObject jsonObject = JObject.Parse(buffer);
            // The "parameterMatchRequestDto" property must hold an array. Only its length sizes
            // the result, and the slots stay null.
            string strData = jsonObject.SelectToken("parameterMatchRequestDto").ToString();
            JArray jsonArr = JArray.Parse(strData);
            IData[] recvData = new IData[jsonArr.Count];
            return recvData;
        }
    }
}
