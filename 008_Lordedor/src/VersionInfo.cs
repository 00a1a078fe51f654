/*
 * Reads a scale's version report for the connection's current work type. Sending builds no body:
 * MakeSendData returns an empty string, or null for upload. RecvData sends UPLOAD and
 * INFO_ACQUISITION replies to Interprete4Upload. That method reads six top-level fields of a
 * single JSON object into one VersionInfo record and derives a numeric model and a scale type from
 * them. A DOWNLOAD reply is only counted, as with other data kinds.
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
    class VersionInfo
    {
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int workType = ((EvleTroClient)scaleConnect).WorkType;
            string jsonData = "";

            switch (workType)
            {
                // A download builds no body here and leaves nResult as the caller set it.
                case (int)WORK_TYPE.DOWNLOAD:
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
                default:
                    break;
            }
            return jsonData;
        }

        /// <summary>
        /// Maps each category record to an object holding its number as "id" and its text as
        /// "name".
        /// </summary>
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.CategoryName> lstCategoryName, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (Zaldetor.Scale.Data.Structure.CategoryName categoryName in lstCategoryName)
            {
                JsonObjectCollection itemInfo = new JsonObjectCollection();

                itemInfo.Add(new JsonNumericValue("id", categoryName.nNo));
                itemInfo.Add(new JsonStringValue("name", categoryName.strCategoryName));

                jsonCollection.Add(itemInfo);
            }
        }



        public static Zaldetor.Scale.Data.Structure.CategoryName Make4Upload(List<IData> sendData, ref int nResult)
        {
            return null;
        }

        public static string Make4Delete(IData sendData, ref int nResult)
        {
            string jsonData = "";

            return jsonData;
        }

        public static string Make4DeleteAll(IData sendData, ref int nResult)
        {
            string jsonData = "";

            return jsonData;
        }


         /// <summary>  
        ///   저울이 전송한 데이터를 Parsing하여 바이너리로  Data를 만든다.
        /// </summary>  
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] iData = null;
            int workType = 0;

            workType = ((EvleTroClient)scaleConnect).WorkType;
            switch (workType)
            {
                // UPLOAD and INFO_ACQUISITION share one parser, which sets nResultOfParse itself.
                case (int)WORK_TYPE.UPLOAD:
                    iData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;

                case (int)WORK_TYPE.DOWNLOAD:
                    // btRecvBuffer is typed object, so this call binds to the object overload that
                    // counts array elements, not the string overload that returns null.
                    iData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = (int)RESULT.SUCCESS;
                    break;

                // UPDATE returns null data but reports success. BACKUP and unlisted types return
                // null and leave the result unchanged.
                case (int)WORK_TYPE.UPDATE:
                    nResultOfParse = (int)RESULT.SUCCESS;
                    break;

                case (int)WORK_TYPE.BACKUP:
                    break;
                case (int)WORK_TYPE.INFO_ACQUISITION:
                    iData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
            }

            return iData;
        }



        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }

        /// <summary>
        /// Unlike tax replies, the six fields sit at the top level of the object rather than under
        /// "content". A parse failure is only printed, and the next line then throws on the null
        /// object.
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

            // The parsed object is written back to text and parsed again, so joContent holds the
            // same fields as joRecvData.
            string strContent = joRecvData.ToString();
            JObject joContent = JObject.Parse(strContent);

            Zaldetor.Scale.Data.Structure.VersionInfo[] sqVersionInfo = new Zaldetor.Scale.Data.Structure.VersionInfo[1];

            Zaldetor.Scale.Data.Structure.VersionInfo sqVersionInfoChild = new Zaldetor.Scale.Data.Structure.VersionInfo();

                sqVersionInfoChild.strNation = joContent["country"].ToString();
                sqVersionInfoChild.strModel = joContent["model"].ToString();
                sqVersionInfoChild.strLanguage = joContent["language"].ToString();
                sqVersionInfoChild.strType = joContent["type"].ToString();
                // Replace removes every 'V', not just a leading one. For example, "V1.2" becomes
                // "1.2".
                sqVersionInfoChild.strVersion = joContent["version"].ToString().Replace("V", "");
                sqVersionInfoChild.strCustomer = joContent["customer"].ToString();

                // The model text must be a whole number from 0 to 65535; "3000" gives 3000, and
                // anything else makes Convert.ToUInt16 throw.
                sqVersionInfoChild.nScaleModel = Convert.ToUInt16(sqVersionInfoChild.strModel);
                // Only the exact, case-sensitive text "self" selects SELF, and any other type text
                // selects SINGLE.
                sqVersionInfoChild.nScaleType = (uint)(sqVersionInfoChild.strType.Equals("self") ? SCALE_TYPE.SELF : SCALE_TYPE.SINGLE);

                sqVersionInfo[0] = sqVersionInfoChild;

                // Success is set only after every field has been read; a missing key makes its
                // lookup return null, and the ToString call on it throws first.
                nResultOfParse = (int)RESULT.SUCCESS;
                return sqVersionInfo;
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
        /// Parses the reply only to count its top-level array elements and returns that many null
        /// entries; a non-array reply throws.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string btRecvBuffer = jsonBuffer.ToString();

            JArray jaRecvData = JArray.Parse(btRecvBuffer);

            return new IData[jaRecvData.Count];
        }
    }
}
