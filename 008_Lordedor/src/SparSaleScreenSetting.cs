/*
 * Converts one sale-screen setting to and from a JSON object, with dates held as three-byte
 * year/month/day arrays. For WorkType 1000, Make4Download passes the records through SetSendList
 * to GetJsonData, which serializes only the first one and renders dates with
 * ConvertTo8000DateFormat, omitting any date that is null or all zero. RecvData sends WorkType
 * 2002 replies to Interprete4Upload, which reads a single object and turns its date strings back
 * into bytes with InterpretDate. Replies for 1000, 5000 and 5001 go to Interprete4Download. An
 * empty date string maps to zero bytes, and zero bytes map back to an omitted field.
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
    class SparSaleScreenSetting
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int type = ((EvleTroClient)scaleConnect).WorkType;
            string json = "";
            // 5000, 5001 and unknown types return the empty string with nResult unchanged; 2002
            // returns null with nResult 1.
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
            List<Zaldetor.Scale.Data.Structure.SparSaleScreenSetting> lstSparSaleScreenSetting = new List<Zaldetor.Scale.Data.Structure.SparSaleScreenSetting>();
            SetSendList(ref lstSparSaleScreenSetting, iData);

            string json;
            GetJsonData(lstSparSaleScreenSetting, out json);
            nResult = 1;
            return json;
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.SparSaleScreenSetting> lstSparSaleScreenSetting, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // An element of another type is stored as null at the same index.
                lstSparSaleScreenSetting.Add(iData[i] as Zaldetor.Scale.Data.Structure.SparSaleScreenSetting);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.SparSaleScreenSetting> lstSparSaleScreenSetting, out string strJson)
        {
            // Only the first element is serialized and the rest are ignored. An empty list throws
            // ArgumentOutOfRangeException.
            Zaldetor.Scale.Data.Structure.SparSaleScreenSetting sparSaleScreenSetting = lstSparSaleScreenSetting[0];

            JObject jsonObject = new JObject();

            // JObject.Add throws on a duplicate property name, so each key is added exactly once.
            jsonObject.Add("id", sparSaleScreenSetting.nId);
            jsonObject.Add("periodType", sparSaleScreenSetting.nPeriodType);
            string strStartDate = ConvertTo8000DateFormat(sparSaleScreenSetting.arrStartDate);
            string strEndDate = ConvertTo8000DateFormat(sparSaleScreenSetting.arrEndDate);
            // A date that renders as an empty string is left out of the object instead of being
            // sent empty.
            if(!strStartDate.Equals(string.Empty))
                jsonObject.Add("periodStdDate", strStartDate);
            if (!strEndDate.Equals(string.Empty))
                jsonObject.Add("periodEndDate", strEndDate);
            // Phrases and font size are always written, even when the dates are omitted.
            jsonObject.Add("advertiseMemo", sparSaleScreenSetting.strAdvertisePhrase);
            jsonObject.Add("pluGuideMemo", sparSaleScreenSetting.strSalePhrase);
            jsonObject.Add("advertiseFontSize", sparSaleScreenSetting.nFontSize);

            strJson = jsonObject.ToString();
        }

        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] sparSaleScreenSetting = null;
            int wTypeCode = 0;
            wTypeCode = ((EvleTroClient)scaleConnect).WorkType;

            switch (wTypeCode)
            {
                case 2002: sparSaleScreenSetting = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse); break;
                case 1000: sparSaleScreenSetting = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5000: sparSaleScreenSetting = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
                case 5001: sparSaleScreenSetting = Interprete4Download(btRecvBuffer); nResultOfParse = 1; break;
            }

            return sparSaleScreenSetting;
        }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string buffer = recvJsonData.ToString();
            // The reply is one JSON object, not an array.
            JObject jsonObject = JObject.Parse(buffer);

            // One setting per reply, so the result is always a one-element array.
            Zaldetor.Scale.Data.Structure.SparSaleScreenSetting[] arrPackStamp = new Zaldetor.Scale.Data.Structure.SparSaleScreenSetting[1];

            Zaldetor.Scale.Data.Structure.SparSaleScreenSetting packStamp = new Zaldetor.Scale.Data.Structure.SparSaleScreenSetting();

            // Converting the token directly turns a JSON number such as 2 into 2, and a missing
            // key into 0.
            packStamp.nId = Convert.ToUInt32(jsonObject["id"]);
            packStamp.nPeriodType = Convert.ToUInt32(jsonObject["periodType"]);
            // Both date keys must be present. Their text goes through InterpretDate, where an
            // empty value becomes zero bytes.
            packStamp.arrStartDate = InterpretDate(jsonObject["periodStdDate"].ToString());
            packStamp.arrEndDate = InterpretDate(jsonObject["periodEndDate"].ToString());
            packStamp.strAdvertisePhrase = jsonObject["advertiseMemo"].ToString() == null ? "" : jsonObject["advertiseMemo"].ToString();
            packStamp.strSalePhrase = jsonObject["pluGuideMemo"].ToString() == null ? "" : jsonObject["pluGuideMemo"].ToString();
            // An empty advertiseFontSize maps to 0; any other value must convert to a UInt32.
            packStamp.nFontSize = jsonObject["advertiseFontSize"].ToString().Equals("") ? 0 : Convert.ToUInt32(jsonObject["advertiseFontSize"]);

            arrPackStamp[0] = packStamp;

            nResultOfParse = 1;
            return arrPackStamp;
        }

        public static IData[] Interprete4Download(object jsonBuffer) 
        {
            // The buffer is not parsed, and the result always has one null slot.
            return new IData[1];
        }

        public static byte[] InterpretDate(string strDate)
        {
            byte[] arrDate = new byte[3];
            // Splitting on '-', '/' and space puts year, month and day in the first three parts
            // for text in yyyy-MM-dd or yyyy/MM/dd form, with or without a trailing space and
            // time.
            string[] arrStrYmd = strDate.Split('-', '/', ' ');

            // Empty text or the literal "Invalid date" yields three zero bytes, which
            // ConvertTo8000DateFormat treats as no date.
            if (strDate.Equals("") || strDate.Equals("Invalid date"))
            {
                arrDate[0] = 0;
                arrDate[1] = 0;
                arrDate[2] = 0;
            }
            else
            {
                // Remove(0, 2) keeps the last two digits of a four-digit year. The day part keeps
                // only its first two characters, so text after the day, such as a "T" and a time,
                // is dropped. Fewer than three parts throws IndexOutOfRangeException, and a part
                // that does not fit a byte throws.
                arrDate[0] = Convert.ToByte(arrStrYmd[0].Remove(0, 2));
                arrDate[1] = Convert.ToByte(arrStrYmd[1]);
                arrDate[2] = Convert.ToByte(arrStrYmd[2].Substring(0, 2));
            }
            return arrDate;
        }

        public static string ConvertTo8000DateFormat(byte[] date)
        {
            // A missing array is treated the same as no date.
            if (date == null)
            {
                return string.Empty;
            }
            // All-zero bytes mean no date; the array must have at least three elements.
            if (date[0] == 0 && date[1] == 0 && date[2] == 0)
                return string.Empty;
            // Each byte is padded to two digits, so 7 becomes "07", and the year gets a "20"
            // prefix to produce yyyy-MM-dd text.
            return string.Format("20{0}-{1}-{2}", date[0].ToString("D2"), date[1].ToString("D2"), date[2].ToString("D2"));
        }
    }
}
