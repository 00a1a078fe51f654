/*
 * Converts group records for a scale client to and from JSON, choosing the path by the client's
 * WorkType. On send, MakeSendData routes a download to Make4Download, which casts each IData to a
 * Group through SetSendList and serializes the list with GetJsonData. On receive, RecvData sends
 * AVOW_DVIC replies to Interprete4Upload, which reads groups out of a wrapper object, and
 * download, config and run replies to Interprete4Download, which only counts elements. Both
 * directions cast the connection to EvleTroClient, so an IConnect of any other class throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Net.Json;
using System.Net.Sockets;
using System.Net.Http;
using System.Net.Http.Headers;

using System.Xml.Serialization;

using Zaldetor;
using EvleTro;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lordedor
{
    class Group
    {
        #region - Send - 
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            string sendData = "";

            // AVOW_DVIC returns null, while CONFIG_MODE and RUN_NORMAL return the empty string,
            // each with nResult 1. Any other WorkType also returns the empty string but leaves
            // nResult as the caller passed it.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                    sendData = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_AVOW_DVIC:
                    nResult = 1;
                    return null;

                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_CONFIG_MODE:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_RUN_NORMAL:
                    nResult = 1;
                    break;

                default:
                    break;
            }


            return sendData;
        }
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Group> lstGroup = new List<Zaldetor.Scale.Data.Structure.Group>();
            SetSendList(ref lstGroup, iData);
            JsonArrayCollection jsonGroup;
            GetJsonData(lstGroup, out jsonGroup);
            nResult = 1;
            return jsonGroup.ToString();
        }
        /// <summary>
        /// The as cast turns any element that is not a Group into a null list entry instead of
        /// throwing, so the list keeps the order and count of iData.
        /// </summary>
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Group> lstGroup, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstGroup.Add(iData[i] as Zaldetor.Scale.Data.Structure.Group);
            }
        }

        /// <summary>
        /// Each group becomes an object with "id" and "name", in list order.
        /// </summary>
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Group> lstGroup, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (var dtGroup in lstGroup)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                jsonObject.Add(new JsonNumericValue("id", dtGroup.nNo));
                jsonObject.Add(new JsonStringValue("name", dtGroup.strName));

                jsonCollection.Add(jsonObject);
            }
        }

        #endregion

        #region - Recv - 

        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] rtnData = null;
            int nWorkType = 0;
            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // Only AVOW_DVIC replies are parsed into groups. For a WorkType not listed here the
            // method returns null and leaves nResultOfParse unchanged.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_AVOW_DVIC:
                    rtnData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;

                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_CONFIG_MODE:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_RUN_NORMAL:
                    rtnData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;
                default:
                    break;
            }

            return rtnData;
        }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string strJsonDate = recvJsonData.ToString();
            JObject objs = null;
            try
            {
                objs = JObject.Parse(strJsonDate);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // The reply must be an object holding "content" and "empty". Content is re-parsed from
            // its text form, so it may be a nested JSON array or a string that contains one.
            string strTestBuffer = objs["content"].ToString();

            JArray gg = JArray.Parse(strTestBuffer);
            string ss = objs["empty"].ToString();

            var _GroupData = new Zaldetor.Scale.Data.Structure.Group[gg.Count];
            int i = 0;
            foreach (JObject jo in gg)
            {
                Zaldetor.Scale.Data.Structure.Group tempData = new Zaldetor.Scale.Data.Structure.Group();
                tempData.nNo = Convert.ToUInt32(jo["id"].ToString());
                tempData.strName = jo["name"].ToString() == null ? "" : jo["name"].ToString();
                _GroupData[i] = tempData;
                i++;
            }
            // The "empty" text goes through Convert.ToBoolean, so "True" and "False" parse in any
            // letter case and other text throws FormatException. True gives -99 and false gives 1,
            // and the groups read are returned in both cases.
            if (Convert.ToBoolean(ss) == true)
            {
                nResultOfParse = -99;
            }
            else
            {
                nResultOfParse = 1;
            }

            IData[] ScDTParsing = _GroupData;
            return ScDTParsing;
        }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strTestBuffer = jsonBuffer.ToString();

            // Only the element count is used: a reply of two objects yields a two-element array
            // whose slots are both null.
            JArray gg = JArray.Parse(strTestBuffer);
            return new IData[gg.Count];
        }

        #endregion
    }
}
