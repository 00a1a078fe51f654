/*
 * Converts store records (id, name, telephone and description text) between
 * Zaldetor.Scale.Data.Structure.Store objects and scale JSON. MakeSendData chooses by the
 * connection's work type. A download serialises every item into an array of objects, a selected
 * delete sends an array of ids as strings, and an upload sends no body. RecvData rebuilds Store
 * objects from a paged upload reply, whose content array supplies the data and whose empty flag
 * sets the result code. Download and delete replies only yield an array of nulls sized to the
 * reply.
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
    class Store
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {     
            // The connection must be a EvleTroClient; any other IConnect makes this line throw.
            int workType = (scaleConnect as EvleTroClient).WorkType;

            // Returned unchanged for a delete-all and for any unlisted work type; in the unlisted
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
                        // Make4Delete already sets success, so the next assignment writes the same
                        // value again.
                        jsonString = Make4Delete(scaleConnect, iData, ref nResult);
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
        /// Items are cast with as, so an item of another type becomes null and GetJsonData throws
        /// when it reads that item. Success is always set.
        /// </summary>
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Store> lstCategoryName = new List<Zaldetor.Scale.Data.Structure.Store>();
            SetSendList(ref lstCategoryName, iData);
            JsonArrayCollection jsonCollection;
            GetJsonData(lstCategoryName, out jsonCollection);

            nResult = EvleTroClient.RESULT_SUCCESS;
            return jsonCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Store> lstCategoryName, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstCategoryName.Add(iData[i] as Zaldetor.Scale.Data.Structure.Store);
            }
        }

        /// <summary>
        /// Writes one object per store in list order with the keys id, name, telephone and text;
        /// text carries strDescription.
        /// </summary>
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Store> lstStore, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Store store in lstStore)
            {
                JsonObjectCollection itemTemp = new JsonObjectCollection();
                itemTemp.Add(new JsonNumericValue("id", store.nNo));
                itemTemp.Add(new JsonStringValue("name", store.strName));
                itemTemp.Add(new JsonStringValue("telephone", store.strTel));
                itemTemp.Add(new JsonStringValue("text", store.strDescription));

                jsonCollection.Add(itemTemp);
            }
        }
        ///
        /// [MAKE] STORE INFORMATION
        /// 
        public static CategoryName Make4Upload(List<IData> sendData, ref int nResult)
        {
            return null;
        }

        ///
        /// 멀티삭제
        /// 
        public static string Make4Delete(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Store> lstStore = new List<Zaldetor.Scale.Data.Structure.Store>();
            JsonArrayCollection jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Store data in iData)
            {
                JsonStringValue temp = new JsonStringValue();
                temp.Value = data.nNo.ToString();
                jsonCollection.Add(temp);
            }


            nResult = EvleTroClient.RESULT_SUCCESS;
            return jsonCollection.ToString();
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
            // JArray.
            string content = jObj["content"].ToString();
            Newtonsoft.Json.Linq.JArray parseJson = Newtonsoft.Json.Linq.JArray.Parse(content);
            string empty = jObj["empty"].ToString();

            Zaldetor.Scale.Data.Structure.Store[] storeRet = new Zaldetor.Scale.Data.Structure.Store[parseJson.Count];
            int i = 0;
            // Every element must be a JSON object with id, name, telephone and text present,
            // because ToString is called on each token directly.
            foreach (Newtonsoft.Json.Linq.JObject item in parseJson)
            {
                Zaldetor.Scale.Data.Structure.Store store = new Zaldetor.Scale.Data.Structure.Store();

                // id must be the text of an unsigned number, otherwise Convert.ToUInt32 throws.
                store.nNo = Convert.ToUInt32(item["id"].ToString());// code
                store.strName = item["name"].ToString();
                store.strTel = item["telephone"].ToString();
                store.strDescription = item["text"].ToString();

                storeRet[i] = store;
                ++i;
            }
            // The empty flag alone chooses EMPTY or DATA, whatever content held.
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

        public static IData Interprete4Delete(string jsonBuffer)
        {
            return null;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }

        /// <summary>
        /// The reply must be a JSON array. Only its length is used, and an array of that many null
        /// entries is returned.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strBuffer = jsonBuffer.ToString();
            var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(strBuffer);

            return new IData[jsonArray.Count];
        }
    }
}
