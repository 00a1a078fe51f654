/*
 * Translates advertisement scroll entries between Zaldetor.Scale.Data.Structure.ScrollMsg objects
 * and the JSON the scale exchanges. On the sending side, MakeSendData picks a builder by work
 * type. A download runs the items through SetSendList and GetJsonData, which write either a lone
 * wait-time object or an array of per-entry objects whose dates and times come from the
 * ConvertTo8000 helpers. On the receiving side, RecvData dispatches by the same work type. A paged
 * upload reply is rebuilt into entries, with InterpretDate and InterpretTime reversing those
 * formats; a wait-time reply becomes a single entry; download and delete replies only yield an
 * array sized to the reply.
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
    /// <summary>
    /// Builds request JSON for advertisement scroll settings and parses the scale's replies; every
    /// entry point casts the connection to EvleTroClient and reads its WorkType.
    /// </summary>
    class ScrollMsg
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {     
            // The connection must be a EvleTroClient; any other IConnect makes the cast yield null
            // and this line throws.
            int workType = (scaleConnect as EvleTroClient).WorkType;

            // Stays empty for both delete work types and for any unlisted work type, so those send
            // an empty body. For an unlisted type, nResult also keeps its incoming value.
            string jsonString = "";

            switch (workType)
            {
                case EvleTroClient.WORK_DOWNLOAD_DEFAULT:
                    jsonString = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                // Uploads send no body, so null is returned rather than an empty string, and
                // nResult is marked successful.
                case EvleTroClient.WORK_UPLOAD:
                case EvleTroClient.WORK_UPLOAD_WAITTIME:
                    {
                        nResult = EvleTroClient.RESULT_SUCCESS;
                        return null;
                    }
                // Neither delete work type builds a body; each only reports success, and the empty
                // jsonString is returned.
                case EvleTroClient.WORK_DELETE_ALL://전체삭제
                {
                    nResult = EvleTroClient.RESULT_SUCCESS;
                    break;
                }
                case EvleTroClient.WORK_DELETE_SELECTED://멀티삭제
                    {
                        nResult = EvleTroClient.RESULT_SUCCESS;
                        break;
                    }
            }
            return jsonString;
        }

        /// <summary>
        /// Serialises every item and always reports success. Items are cast with as, so an item of
        /// another type becomes a null list entry, and GetJsonData throws when it reads that entry.
        /// </summary>
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.ScrollMsg> lstScrollMsg = new List<Zaldetor.Scale.Data.Structure.ScrollMsg>();
            SetSendList(ref lstScrollMsg, iData);
            string jsonCollection;
            GetJsonData(lstScrollMsg, out jsonCollection);

            nResult = EvleTroClient.RESULT_SUCCESS;
            return jsonCollection;
        }

        /// <summary>
        /// Fills the caller's list in iData order. That order matters, because the first element
        /// alone decides the wait-time branch in GetJsonData.
        /// </summary>
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.ScrollMsg> lstSaleMsg, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstSaleMsg.Add(iData[i] as Zaldetor.Scale.Data.Structure.ScrollMsg);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.ScrollMsg> lstScrollMsg, out string strJson)
        {
            JsonArrayCollection jsonCollection = new JsonArrayCollection();
            // Only the first entry is checked. A non-zero nWaitTime there sends a single object
            // such as {"advertisementWaitTime": 30}, and every other entry is ignored. An empty
            // list throws here, because element 0 is read unconditionally.
            if (lstScrollMsg[0].nWaitTime != 0)
            {

                JsonObjectCollection itemTemp = new JsonObjectCollection();
                itemTemp.Add(new JsonNumericValue("advertisementWaitTime", lstScrollMsg[0].nWaitTime));

                strJson = itemTemp.ToString();
            }
            else
            {
                // With no wait time, each entry becomes one object in a JSON array, so the body is
                // an array even for a single entry.
                foreach (Zaldetor.Scale.Data.Structure.ScrollMsg scrollMsg in lstScrollMsg)
                {
                    JsonObjectCollection itemTemp = new JsonObjectCollection();
                    itemTemp.Add(new JsonNumericValue("id", scrollMsg.nNo));
                    itemTemp.Add(new JsonNumericValue("dateSetting", scrollMsg.blDateSetting ? 1 : 0));
                    itemTemp.Add(new JsonNumericValue("useAdvertisement", scrollMsg.blUse ? 1 : 0));
                    itemTemp.Add(new JsonStringValue("fileName", scrollMsg.strMessage));
                    // The keys hour, minute and second are filled from nFontSize, nBlinkCt and
                    // nSpeed. Each is omitted when zero, so a zero is never sent explicitly.
                    if (scrollMsg.nFontSize > 0) itemTemp.Add(new JsonNumericValue("hour", scrollMsg.nFontSize));
                    if (scrollMsg.nBlinkCt > 0) itemTemp.Add(new JsonNumericValue("minute", scrollMsg.nBlinkCt));
                    if (scrollMsg.nSpeed > 0) itemTemp.Add(new JsonNumericValue("second", scrollMsg.nSpeed));

                    // The helpers return an empty string for an unset value, and the matching key
                    // is then left out of the object below.
                    string strStartTime = ConvertTo8000TimeFormat(scrollMsg.arrStartTime);
                    string strStartDate = ConvertTo8000DateFormat(scrollMsg.arrStartDate);
                    string strEndTime = ConvertTo8000TimeFormat(scrollMsg.arrEndTime);
                    string strEndDate = ConvertTo8000DateFormat(scrollMsg.arrEndDate);

                    if (!strStartTime.Equals(string.Empty)) itemTemp.Add(new JsonStringValue("startTime", strStartTime));
                    if (!strStartDate.Equals(string.Empty)) itemTemp.Add(new JsonStringValue("startDate", strStartDate));
                    if (!strEndTime.Equals(string.Empty)) itemTemp.Add(new JsonStringValue("endTime", strEndTime));
                    if (!strEndDate.Equals(string.Empty)) itemTemp.Add(new JsonStringValue("endDate", strEndDate));

                    // arrWeek is read by index, with Monday at 0 through Sunday at 6, so it needs
                    // at least seven elements.
                    itemTemp.Add(new JsonBooleanValue("monday", scrollMsg.arrWeek[0]));
                    itemTemp.Add(new JsonBooleanValue("tuesday", scrollMsg.arrWeek[1]));
                    itemTemp.Add(new JsonBooleanValue("wednesday", scrollMsg.arrWeek[2]));
                    itemTemp.Add(new JsonBooleanValue("thursday", scrollMsg.arrWeek[3]));
                    itemTemp.Add(new JsonBooleanValue("friday", scrollMsg.arrWeek[4]));
                    itemTemp.Add(new JsonBooleanValue("saturday", scrollMsg.arrWeek[5]));
                    itemTemp.Add(new JsonBooleanValue("sunday", scrollMsg.arrWeek[6]));

                    jsonCollection.Add(itemTemp);
                }

                strJson = jsonCollection.ToString();
            }

        }

        /// <summary>
        /// Pads each byte to two digits and prefixes the first with 20, so a year byte of 5 becomes
        /// 2005 and a month byte of 3 becomes 03. Only all three bytes being zero counts as unset;
        /// a partly zero date is still formatted.
        /// </summary>
        public static string ConvertTo8000DateFormat(byte[] date)
        {
            if (date[0] == 0 && date[1] == 0 && date[2] == 0)//일자를 지원하지 않는 경우 0바이트가 올 수있음.
                return string.Empty;
            else
                return string.Format("20{0}-{1}-{2}", date[0].ToString("D2"), date[1].ToString("D2"), date[2].ToString("D2"));
        }

        /// <summary>
        /// Uses only the first two bytes, so 9 and 5 give 09:05 and any third byte is ignored. Both
        /// bytes being zero returns an empty string, so a time of 00:00 is treated as unset and
        /// left out of the JSON.
        /// </summary>
        public static string ConvertTo8000TimeFormat(byte[] time)
        {
            return (time[0] == 0 && time[1] == 0) ? string.Empty : string.Format("{0}:{1}", time[0].ToString("D2"), time[1].ToString("D2"));
        }

        ///
        /// Receive Methods...
        /// 
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            // Stays null, and nResultOfParse keeps its incoming value, when WorkType matches none
            // of the cases.
            IData[] recvData = null;
            int workType = 0;

            workType = (scaleConnect as EvleTroClient).WorkType;

            switch (workType)
            {
                case EvleTroClient.WORK_UPLOAD:
                    recvData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                // The reply is read as a bare number. Success is set here because
                // Interprete4UploadWaitTime never assigns nResultOfParse.
                case EvleTroClient.WORK_UPLOAD_WAITTIME:
                    recvData = Interprete4UploadWaitTime(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    nResultOfParse = EvleTroClient.RESULT_SUCCESS;
                    break;
                // Download and delete replies carry no entries to rebuild; only their element
                // count is used.
                case EvleTroClient.WORK_DOWNLOAD_DEFAULT:
                case EvleTroClient.WORK_DELETE_SELECTED:
                case EvleTroClient.WORK_DELETE_ALL:
                    recvData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = EvleTroClient.RESULT_SUCCESS;
                    break;
            }
            return recvData;
        }

        /// <summary>
        /// Expects the whole reply text to be an unsigned number such as 30 and wraps it as
        /// nWaitTime in a one-element array; the entry's other fields keep their defaults.
        /// Non-numeric text makes Convert.ToUInt32 throw.
        /// </summary>
        public static IData[] Interprete4UploadWaitTime(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            Zaldetor.Scale.Data.Structure.ScrollMsg[] arrWaitTime = new Zaldetor.Scale.Data.Structure.ScrollMsg[1];
            Zaldetor.Scale.Data.Structure.ScrollMsg scrollMsgWaitTime = new Zaldetor.Scale.Data.Structure.ScrollMsg();
            scrollMsgWaitTime.nWaitTime = Convert.ToUInt32(recvJsonData.ToString());
            arrWaitTime[0] = scrollMsgWaitTime;
            IData[] iData = arrWaitTime;

            return iData;
        }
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
            // The reply is an object whose content property holds the entry array. That array is
            // turned back into JSON text and parsed again as a JArray.
            string content = jObj["content"].ToString();
            Newtonsoft.Json.Linq.JArray parseJson = Newtonsoft.Json.Linq.JArray.Parse(content);
            // The empty flag is read now but applied after the loop, where it alone chooses EMPTY
            // or DATA regardless of how many entries content held.
            string empty = jObj["empty"].ToString();

            Zaldetor.Scale.Data.Structure.ScrollMsg[] scrollMsgRet = new Zaldetor.Scale.Data.Structure.ScrollMsg[parseJson.Count];
            int i = 0;
            // Every array element must be a JSON object; the foreach cast throws for any other
            // token.
            foreach (Newtonsoft.Json.Linq.JObject item in parseJson)
            {
                Zaldetor.Scale.Data.Structure.ScrollMsg scrollMsg = new Zaldetor.Scale.Data.Structure.ScrollMsg();

                scrollMsg.nNo = Convert.ToUInt32(item["id"].ToString());
                scrollMsg.strMessage = item["fileName"].ToString() == null ? "" : item["fileName"].ToString();
                // The send side writes these flags as 1 or 0. Convert.ToBoolean on the token turns
                // either a number or a JSON boolean into bool, so 1 gives true.
                scrollMsg.blUse = Convert.ToBoolean(item["useAdvertisement"]);
                scrollMsg.blDateSetting = Convert.ToBoolean(item["dateSetting"]);

                scrollMsg.arrWeek[0] = Convert.ToBoolean(item["monday"]);
                scrollMsg.arrWeek[1] = Convert.ToBoolean(item["tuesday"]);
                scrollMsg.arrWeek[2] = Convert.ToBoolean(item["wednesday"]);
                scrollMsg.arrWeek[3] = Convert.ToBoolean(item["thursday"]);
                scrollMsg.arrWeek[4] = Convert.ToBoolean(item["friday"]);
                scrollMsg.arrWeek[5] = Convert.ToBoolean(item["saturday"]);
                scrollMsg.arrWeek[6] = Convert.ToBoolean(item["sunday"]);

                // Reverses the send mapping: hour, minute and second fill nFontSize, nBlinkCt and
                // nSpeed, and an empty text reads as 0. A value above 255 makes Convert.ToByte
                // throw.
                scrollMsg.nFontSize = item["hour"].ToString() == string.Empty ? (byte)0 : Convert.ToByte(item["hour"]);
                scrollMsg.nBlinkCt = item["minute"].ToString() == string.Empty ? (byte)0 : Convert.ToByte(item["minute"]);
                scrollMsg.nSpeed = item["second"].ToString() == string.Empty ? (byte)0 : Convert.ToByte(item["second"]);

                // Empty or "Invalid date" texts come back as all-zero bytes. That is the same
                // value the ConvertTo8000 helpers treat as unset, so such fields are omitted again
                // if the entry is re-sent.
                scrollMsg.arrStartDate = InterpretDate(item["startDate"].ToString());
                scrollMsg.arrEndDate = InterpretDate(item["endDate"].ToString());
                scrollMsg.arrStartTime = InterpretTime(item["startTime"].ToString());
                scrollMsg.arrEndTime = InterpretTime(item["endTime"].ToString());

                scrollMsgRet[i++] = scrollMsg;
            }
            if (Convert.ToBoolean(empty))
            {
                nResultOfParse = (int)ZaldetorResultParse.EMPTY;
            }
            else
            {
                nResultOfParse = (int)ZaldetorResultParse.DATA;
            }
            IData[] iData = scrollMsgRet;
            return iData;
        }

        /// <summary>
        /// Reverses ConvertTo8000DateFormat. The year part loses its first two characters, so 2005
        /// becomes 5, while month and day are parsed unchanged. A non-empty text with fewer than
        /// three hyphen-separated parts throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] InterpretDate(string strDate)
        {
            byte[] btDate = new byte[3];
            string[] dateSplit = strDate.Split('-');
            if (strDate.Equals("") || strDate.Equals("Invalid date"))
            {
                btDate[0] = 0;
                btDate[1] = 0;
                btDate[2] = 0;
            }
            else
            {
                btDate[0] = Convert.ToByte(dateSplit[0].Remove(0, 2));
                btDate[1] = Convert.ToByte(dateSplit[1]);
                btDate[2] = Convert.ToByte(dateSplit[2]);
            }
            return btDate;
        }
        /// <summary>
        /// Reads the parts before and after the first colon, so 09:05 and 09:05:30 both give {9, 5,
        /// 0}. A non-empty text without a colon throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] InterpretTime(string strTime)
        {
            byte[] btTime = new byte[3];
            string[] timeSplit = strTime.Split(':');
            if (strTime.Equals("") || strTime.Equals("Invalid date"))
            {
                btTime[0] = 0;
                btTime[1] = 0;
                btTime[2] = 0;
            }
            else
            {
                btTime[0] = Convert.ToByte(timeSplit[0]);
                btTime[1] = Convert.ToByte(timeSplit[1]);
                btTime[2] = 0;//Second 없음.
            }
            return btTime;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }

        /// <summary>
        /// Only counts the reply. Text starting with { is parsed as an object and its property
        /// count is used; anything else is parsed as an array and its element count is used. The
        /// result holds that many null entries, so a three-element array reply gives three nulls.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strBuffer = jsonBuffer.ToString();

            if (strBuffer[0].Equals('{'))
            {
                var jsonArray = Newtonsoft.Json.Linq.JObject.Parse(strBuffer);
                return new IData[jsonArray.Count];
            }
            else
            {
                var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(strBuffer);
                return new IData[jsonArray.Count];
            }

        }
    }
}
