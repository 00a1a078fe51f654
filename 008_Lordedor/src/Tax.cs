/*
 * Converts tax records to and from JSON for a scale connection, choosing the path from the
 * connection's WorkType. On the send side, a download runs MakeSendData, then Make4Download,
 * SetSendList and GetJsonData, which turn each record into an object with id, ratio and type, and
 * return the array's text. On the receive side, RecvData sends an upload reply to
 * Interprete4Upload, which reads a "content" array and an "empty" flag into Tax records. Other
 * receive paths only count the reply's array elements. The ratio is held as hundredths in nValue
 * in both directions.
 */
using System;
using System.Collections.Generic;

using Zaldetor;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

using System.Net.Json;
using EvleTro;

using System.Net.NetworkInformation;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Lordedor
{
    class Tax
    {
        /// <summary>
        /// scaleConnect must be a EvleTroClient or the cast throws. Only DOWNLOAD builds a body;
        /// UPLOAD returns null, UPDATE and BACKUP return an empty string and report success.
        /// </summary>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int workType = ((EvleTroClient)scaleConnect).WorkType;
            string jsonData = "";

            switch (workType)
            {
                case (int)WORK_TYPE.DOWNLOAD: 
                    jsonData = Make4Download(scaleConnect, iData, ref nResult);
                    break;
                case (int)WORK_TYPE.UPLOAD: // can not
                    nResult = (int)RESULT.SUCCESS;
                    return null;
                case (int)WORK_TYPE.UPDATE:
                    nResult = (int)RESULT.SUCCESS;
                    break;
                case (int)WORK_TYPE.BACKUP:
                    nResult = (int)RESULT.SUCCESS;
                    break;
                // Any other work type returns an empty string and leaves nResult as the caller set
                // it.
                default:
                    break;
            }
            return jsonData;
        }

        /// <summary>
        /// Reports success whatever the input, because no step here checks the records or the
        /// conversion.
        /// </summary>
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Tax> lstTax = new List<Zaldetor.Scale.Data.Structure.Tax>();
            SetSendList(ref lstTax, iData);

            JsonArrayCollection jsonCollection;
            GetJsonData(lstTax, out jsonCollection);

            nResult = (int)RESULT.SUCCESS;
            return jsonCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Tax> lstTax, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // The as cast yields null for an element that is not a Tax, and that null is added
                // to the list as it is.
                lstTax.Add(iData[i] as Zaldetor.Scale.Data.Structure.Tax);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Tax> lstTax, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.Tax tax in lstTax)
            {
                JsonObjectCollection itemInfo = new JsonObjectCollection();

                itemInfo.Add(new JsonNumericValue("id", tax.nNo));

                // Writes the ratio with two decimal places. A zero ratio adds neither the ratio
                // key nor its text, so that object carries only id and type.
                SetDecimalValue(ref itemInfo, "ratio", tax.nValue, 2) ;
                itemInfo.Add(new JsonNumericValue("type", (int)tax.nType));

                jsonCollection.Add(itemInfo);
            }
        }
        

        /// <summary>
        /// Divides nValue by 10 raised to decimalPointNum. For example, nValue 1050 with 2 gives
        /// digit 100 and value 10.5, added as "ratio". The text "10.50" is added under the key
        /// "name". The text always uses two decimals, whatever decimalPointNum is.
        /// </summary>
        private static void SetDecimalValue(
            ref JsonObjectCollection items, string name, uint nValue, int decimalPointNum)
        {
            double value = 0;

            int digit = 1;
            for (int i = 0; i < decimalPointNum; i++)
                digit *= 10;

            value = (double)nValue * 1.0 / digit;

            if (nValue != 0)
            {
                items.Add(new JsonNumericValue(name, value));

                // Without a culture argument this formats with the current culture, so the decimal
                // separator may differ from the invariant '.' used when reading uploads.
                string strValue = string.Format("{0:f2}", value);
                items.Add(new JsonStringValue("name", strValue));
            }
        }


        /// <summary>
        /// Upload replies are parsed into records, and the callee sets the result itself. Download,
        /// update and backup replies give an array of nulls as long as the reply's JSON array.
        /// Unlisted work types return null and leave the result unchanged.
        /// </summary>
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] iData = null;
            int workType = 0;

            workType = ((EvleTroClient)scaleConnect).WorkType;
            switch (workType)
            {
                case (int)WORK_TYPE.UPLOAD:
                    iData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;

                case (int)WORK_TYPE.DOWNLOAD:
                case (int)WORK_TYPE.UPDATE:
                case (int)WORK_TYPE.BACKUP:
                    iData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = (int)RESULT.SUCCESS;
                    break;

                default:
                    break;
            }

            return iData;
        }


        /// <summary>
        /// Expects an object whose "content" is an array of tax objects and whose "empty" is
        /// boolean text. A parse failure is only printed, so joRecvData stays null and the
        /// "content" lookup below throws.
        /// </summary>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string btRecvBuffer = recvJsonData.ToString();

            JObject joRecvData = null;
            try
            {
                joRecvData = JObject.Parse(btRecvBuffer);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            string strContent = joRecvData["content"].ToString();            
            JArray jaContent = JArray.Parse(strContent);
            string strEmpty = joRecvData["empty"].ToString();

            // The output array is sized from the element count, so each element fills exactly one
            // slot in order.
            Zaldetor.Scale.Data.Structure.Tax[] sqTax = new Zaldetor.Scale.Data.Structure.Tax[jaContent.Count];

            int index = 0;
            foreach (JObject joRecvonfig in jaContent)
			{
                Zaldetor.Scale.Data.Structure.Tax sqTaxChild = new Zaldetor.Scale.Data.Structure.Tax();

                sqTaxChild.nNo = Convert.ToUInt32(joRecvonfig["id"].ToString());
                sqTaxChild.strName = joRecvonfig["name"].ToString()=="" ? "" : joRecvonfig["name"].ToString();
                sqTaxChild.nType = Convert.ToUInt16(joRecvonfig["type"].ToString());

                double dbRatio = 0.0f;
                string strRatio = "";
                dbRatio = joRecvonfig["ratio"].ToString() == "" ? 0 :
                    Convert.ToDouble(joRecvonfig["ratio"]);
                // Invariant culture makes '.' the separator, so removing it turns the two-decimal
                // text into hundredths. For example, 10.5 gives "10.50", then "1050", then 1050,
                // and 0 gives "000", then 0. A negative ratio yields text like "-100", and
                // Convert.ToUInt32 throws on it.
                strRatio = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", dbRatio);
                strRatio = strRatio.Replace(".", "");            
                sqTaxChild.nValue = Convert.ToUInt32(strRatio);

                sqTax[index] = sqTaxChild;
                index++;
			}

            // When "empty" is true the result is NO_DATA, yet any records parsed from content are
            // still returned.
            if (Convert.ToBoolean(strEmpty))
            {
                nResultOfParse = (int)RESULT.NO_DATA;
            }
            else
            {
                nResultOfParse = (int)RESULT.SUCCESS;
            }

            return sqTax;
        }

        /// <summary>
        /// Parses the reply only to count its top-level array elements. The returned array holds
        /// that many null entries, and a reply that is not a JSON array throws from JArray.Parse.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string btRecvBuffer = jsonBuffer.ToString();

            JArray jaRecvData = JArray.Parse(btRecvBuffer);

            return new IData[jaRecvData.Count];
        }
    }

}
