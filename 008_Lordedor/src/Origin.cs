/*
 * Converts origin records (an id and a name) to and from JSON for a scale connection, picking the
 * conversion from the client's WorkType. On the send side, MakeSendData hands work type 1000 to
 * Make4Download, which copies the IData items into a typed list through SetSendList and serializes
 * them with GetJsonData. On the receive side, RecvData hands 2002 to Interprete4Upload, which
 * reads a JSON object's "content" array into Origin records, and hands 1000, 5000 and 5001 to the
 * object overload of Interprete4Download. Both entry points report status through ref int
 * parameters.
 */
namespace Lordedor
{
    using System;
    using System.Collections.Generic;
    using Zaldetor;
    using EvleTro;
    using static Zaldetor.Scale.Data;
    using static Zaldetor.Scale.Data.Structure;

    using System.Net.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Origin 구조체
    /// </summary>
    internal class Origin
    {
        #region 구조체 만들기

        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // The connection must be a EvleTroClient, since the cast throws for any other
            // IConnect; WorkType picks what is built.
            int workType = ((EvleTroClient)scaleConnect).WorkType;
            // Because this starts empty, work types 5000 and 5001 return "", and so does any
            // unlisted type. An unlisted type also leaves nResult unchanged.
            String strResult = "";

            switch (workType)
            {
                case 1000:
                    strResult = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                // Nothing is built for 2002, so null comes back with a result of 1.
                case 2002:
                    nResult = 1;
                    return null;

                case 5000:
                    nResult = 1;
                    break;

                case 5001:
                    nResult = 1;
                    break;
            }
            return strResult;
        }

        public static String Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Origin> lstOrigin = new List<Zaldetor.Scale.Data.Structure.Origin>();
            // The list keeps the order of iData, so each JSON element at position i comes from
            // iData[i].
            SetSendList(ref lstOrigin, iData);

            JsonArrayCollection jsonCollection;
            // The output is a JSON array with one object per record, each holding "id" and "name".
            GetJsonData(lstOrigin, out jsonCollection);
            nResult = 1;

            return jsonCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Origin> lstOrigin, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstOrigin.Add(iData[i] as Zaldetor.Scale.Data.Structure.Origin);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Origin> lstOrigin, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Origin origin in lstOrigin)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                // The nNo field is widened to long for the numeric JSON value.
                jsonObject.Add(new JsonNumericValue("id", (long)origin.nNo));
                jsonObject.Add(new JsonStringValue("name", origin.strName));
                
                jsonCollection.Add(jsonObject);
            }
        }

        public static Zaldetor.Scale.Data.Structure.Origin Make4Upload(List<IData> sendData, ref int nResult)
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
        #endregion

        #region 구조체 받기

        public static IData[] RecvData(Object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] iData = null;
            int nWorkType = 0;

            nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            switch (nWorkType)
            {
                case 2002:
                    iData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;

                case 1000:
                // btRecvBuffer is typed Object, so overload resolution picks
                // Interprete4Download(object), which returns IData[], and not the string overload.
                case 5000:
                case 5001:
                    iData = Interprete4Download(btRecvBuffer);
                    // Every one of these three work types is reported as parsed, whatever the
                    // buffer held.
                    nResultOfParse = 1;
                    break;
            }
            return iData;
        }

        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }

        public static IData[] Interprete4Upload(Object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            String strJsonData = recvJsonData.ToString();

            JObject o = null;
            try 
            { 
                o = JObject.Parse(strJsonData); 
            } 
            catch (Exception error) 
            { 
                System.Console.WriteLine(error.Message); 
            }

            // The "content" token is turned back into text and parsed again as a JArray, so it
            // must hold a JSON array.
            String strValues = o["content"].ToString();
            JArray jarrContent = JArray.Parse(strValues);

            // "empty" is kept as text and converted by Convert.ToBoolean below, which accepts
            // "True" or "False" in any case.
            String strEmpty = o["empty"].ToString();

            // The array is sized to the element count, and nCnt fills it in the order of the
            // content.
            Zaldetor.Scale.Data.Structure.Origin[] gotValues = new Zaldetor.Scale.Data.Structure.Origin[jarrContent.Count];
            int nCnt = 0;
            // Each element is cast to JObject, so every entry of content must be a JSON object.
            foreach (JObject j in jarrContent)
            {
                 Zaldetor.Scale.Data.Structure.Origin origin = new Zaldetor.Scale.Data.Structure.Origin();
                 // Convert.ToUInt32 throws on an id that is negative, non-numeric or larger than
                 // uint.MaxValue.
                 origin.nNo = Convert.ToUInt32(j["id"].ToString());
                 origin.strName = (String)j["name"].ToString() ==null ? "" : (String)j["name"].ToString();
                 gotValues[nCnt] = origin;
                 nCnt++;
            }

            // The records are returned either way; only the status differs. For example,
            // {"content":[],"empty":true} yields an empty array with status -99.
            if (Convert.ToBoolean(strEmpty))
            {
                nResultOfParse = -99;
            }
            else
            {
                nResultOfParse = 1;
            }

            IData[] iData;
            // Array covariance lets the Origin[] be returned as IData[] without copying.
            iData = gotValues;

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
            String strJsonData = jsonBuffer.ToString();

            JArray jarrContent = JArray.Parse(strJsonData);
            return new IData[jarrContent.Count];
            
        }

        #endregion
    }
}
