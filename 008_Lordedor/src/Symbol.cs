/*
 * Converts symbol records (id and name) between Zaldetor.Scale.Data.Structure.Symbol objects and
 * scale JSON. MakeSendData builds a body only for a download, as an array of {id, name} objects.
 * Uploads get null and both delete types an empty string, each with success. RecvData turns a
 * paged upload reply into Symbol objects, with the reply's empty flag choosing EMPTY or DATA. For
 * download and delete replies it returns only an array of nulls sized to the reply array.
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
    class Symbol
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {     
            // The connection must be a EvleTroClient; any other IConnect makes this line throw.
            int workType = (scaleConnect as EvleTroClient).WorkType;

            string jsonString = "";

            switch (workType)
            {
                case EvleTroClient.WORK_DOWNLOAD_DEFAULT:
                    jsonString = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                case EvleTroClient.WORK_UPLOAD:
                    {
                        nResult = EvleTroClient.RESULT_SUCCESS;
                        return null;
                    }
                // Unlike Store, a selected delete here builds no id list, and the empty string is
                // returned.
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
        /// Items are cast with as, so a non-Symbol item becomes null and GetJsonData throws when
        /// reading it. Success is always set.
        /// </summary>
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Symbol> lstSymbol = new List<Zaldetor.Scale.Data.Structure.Symbol>();
            SetSendList(ref lstSymbol, iData);
            JsonArrayCollection jsonCollection;
            GetJsonData(lstSymbol, out jsonCollection);

            nResult = EvleTroClient.RESULT_SUCCESS;
            return jsonCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Symbol> lstSymbol, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstSymbol.Add(iData[i] as Zaldetor.Scale.Data.Structure.Symbol);
            }
        }

        /// <summary>
        /// Keeps list order, and each symbol yields only the keys id and name.
        /// </summary>
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Symbol> lstSymbol, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Symbol store in lstSymbol)
            {
                JsonObjectCollection itemTemp = new JsonObjectCollection();
                itemTemp.Add(new JsonNumericValue("id", store.nNo));
                itemTemp.Add(new JsonStringValue("name", store.strName));

                jsonCollection.Add(itemTemp);
            }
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
                    // btRecvBuffer is typed object, so this call binds to the object-typed
                    // Interprete4Download.
                    recvData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = EvleTroClient.RESULT_SUCCESS;
                    break;
            }
            return recvData;
        }
        /// <upload>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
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
            string content = jObj["content"].ToString();
            Newtonsoft.Json.Linq.JArray parseJson = Newtonsoft.Json.Linq.JArray.Parse(content);
            // empty is applied after the loop and alone decides EMPTY or DATA.
            string empty = jObj["empty"].ToString();

            Zaldetor.Scale.Data.Structure.Symbol[] storeRet = new Zaldetor.Scale.Data.Structure.Symbol[parseJson.Count];
            int i = 0;
            // Each element must be a JSON object carrying id and name; a missing key throws when
            // ToString is called on it.
            foreach (Newtonsoft.Json.Linq.JObject item in parseJson)
            {
                Zaldetor.Scale.Data.Structure.Symbol store = new Zaldetor.Scale.Data.Structure.Symbol();

                // id must be the text of an unsigned number, otherwise Convert.ToUInt32 throws.
                store.nNo = Convert.ToUInt32(item["id"].ToString());// code
                store.strName = item["name"].ToString() == null ? "" : item["name"].ToString();

                storeRet[i] = store;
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
            IData[] iData = storeRet;
            return iData;
        }

        /// <summary>
        /// The reply must be a JSON array. Only its length is used, giving that many null entries.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strBuffer = jsonBuffer.ToString();
            var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(strBuffer);

            return new IData[jsonArray.Count];
        }
    }
}
