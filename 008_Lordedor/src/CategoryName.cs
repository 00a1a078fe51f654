/*
 * Converts category-name records to and from the JSON a scale exchanges, choosing the work by the
 * device's WorkType. On send, SetSendList casts the records into a typed list and GetJsonData
 * writes one object per record, mapping the boolean key flag to "Y" or "N". On receive,
 * Interprete4Upload reverses that mapping from a content array and trims image paths to file
 * names. The object overload of Interprete4Download creates one blank record per reply element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zaldetor;
using EvleTro;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using System.Net.Json;
using Newtonsoft.Json.Linq;
namespace Lordedor
{
    internal class CategoryName
    {
        /// <summary>
        /// WorkType 1000 builds the JSON array and 5000 goes to Make4DeleteOne. 2002 returns null,
        /// and 5001 returns the empty string with nResult 1. Any other value returns the empty
        /// string and leaves nResult untouched.
        /// </summary>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            var nCommand = ((ScaleDevice)scaleConnect).WorkType;
            string _postString = "";
            switch (nCommand)
            {
                case 1000:
                    _postString = Make4Download(scaleConnect, iData, ref nResult);
                    break;
                case 2002:
                    nResult = 1;
                    return null;
                case 5000:
                    _postString = Make4DeleteOne(scaleConnect, iData, ref nResult);
                    break;
                case 5001:
                    nResult = 1;
                    break;
            }
            return _postString;
        }

        /// <summary>
        /// Filling the list still pushes each element through the cast, but the list is then
        /// dropped. The payload is the empty string and nResult is 1.
        /// </summary>
        public static string Make4DeleteOne(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.CategoryName> lstCategoryName = new List<Zaldetor.Scale.Data.Structure.CategoryName>();
            SetSendList(ref lstCategoryName, iData);
            nResult = 1;
            return "";
        }

        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.CategoryName> lstCategoryName = new List<Zaldetor.Scale.Data.Structure.CategoryName>();
            SetSendList(ref lstCategoryName, iData);
            JsonArrayCollection jsonCollection;
            GetJsonData(lstCategoryName, out jsonCollection);
            nResult = 1;
            return jsonCollection.ToString();
        }

        /// <summary>
        /// The 'as' cast turns any element that is not a CategoryName into a null entry, so the
        /// list stays aligned with iData index for index.
        /// </summary>
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.CategoryName> lstCategoryName, IData[] iData)
        {
            for (var i = 0; i < iData.Length; i++)
            {
                lstCategoryName.Add(iData[i] as Zaldetor.Scale.Data.Structure.CategoryName);
            }
        }

        /// <summary>
        /// nNo maps to id, nCategoryNo to departmentId and strCategoryName to name. For example,
        /// nNo 5, nCategoryNo 2 and blCategoryKey false give id 5, departmentId 2 and active "N".
        /// </summary>
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.CategoryName> lstCategoryName, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (var item in lstCategoryName)
            {
                JsonObjectCollection subCollection = new JsonObjectCollection();
                subCollection.Add(new JsonNumericValue("id", item.nNo));
                subCollection.Add(new JsonNumericValue("departmentId", item.nCategoryNo));
                subCollection.Add(new JsonStringValue("name", item.strCategoryName));
                var useCheck = item.blCategoryKey ? "Y" : "N";
                subCollection.Add(new JsonStringValue("active", useCheck));
                // The image is sent as a bare file name. On upload the name read back is cut to its
                // file name, so it round-trips as a name only.
                subCollection.Add(new JsonStringValue("imgName", item.strCategoryImage));

                jsonCollection.Add(subCollection);
            }
        }

        public static Zaldetor.Scale.Data.Structure.CategoryName Make4Upload(List<IData> sendData, ref int nResult)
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

        /// <summary>
        /// The buffer is typed object, so overload resolution sends it to the object overload of
        /// Interprete4Download, not the string one. 2002 lets Interprete4Upload set the parse
        /// result. 1000, 5000 and 5001 set it to 1. Other values return null.
        /// </summary>
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] iData = null;
            int _WorkCommand = 0;
            _WorkCommand = ((ScaleDevice)scaleConnect).WorkType;

            switch (_WorkCommand)
            {
                case 2002:
                    iData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case 1000:
                    iData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;
                case 5000:
                case 5001:
                    iData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;
            }
            return iData;
        }

        /// <summary>
        /// Overload resolution picks this overload only for arguments typed string.
        /// </summary>
        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }

        /// <summary>
        /// Reads the content array and the empty flag. The departmentId written on send is not read
        /// back, so nCategoryNo keeps whatever a new CategoryName holds.
        /// </summary>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string _Jsondata = recvJsonData.ToString();
            JObject _o = null;
            try
            {
                _o = JObject.Parse(_Jsondata);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.Message);
            }
            string _SubJson = _o["content"].ToString();
            var array = JArray.Parse(_SubJson);
            string _bIsEmpty = _o["empty"].ToString();

            Zaldetor.Scale.Data.Structure.CategoryName[] _arrCategoryName = new Zaldetor.Scale.Data.Structure.CategoryName[array.Count];
            int i = 0;
            foreach (JObject obj in array)
            {
                Zaldetor.Scale.Data.Structure.CategoryName _objCategoryName = new Zaldetor.Scale.Data.Structure.CategoryName();
                _objCategoryName.nNo = Convert.ToUInt32(obj["id"].ToString());
                _objCategoryName.strCategoryName = obj["name"].ToString();
                // Only the exact, case-sensitive text "Y" gives true; "y", "N" or anything else
                // gives false.
                var useCheck = obj["active"].ToString().Equals("Y") ? true : false;
                _objCategoryName.blCategoryKey = useCheck;
                var imgString = obj["imgName"].ToString();

                // Path.GetFileName keeps the text after the last directory separator, so
                // "img/cat/fruit.png" gives "fruit.png".
                _objCategoryName.strCategoryImage = (Path.GetFileName(imgString));

                _arrCategoryName[i] = _objCategoryName;
                i++;
            }

            if (Convert.ToBoolean(_bIsEmpty))
            {
                nResultOfParse = (int)ResultOfInterprete.PARSE_EMPTY;
            }
            else
            {
                nResultOfParse = (int)ResultOfInterprete.PARSE_ERROR_NO;
            }

            return _arrCategoryName;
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
        /// Each slot is filled so callers get one record per item in the reply array. An empty
        /// reply array "[]" yields an empty result.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string _json = jsonBuffer.ToString();
            var array = JArray.Parse(_json);

            IData[] iData = new IData[array.Count];
            // The slots hold default-constructed records; no field is taken from the reply.
            for (var i = 0; i < iData.Length; i++)
            {
                iData[i] = new Zaldetor.Scale.Data.Structure.CategoryName();
            }
            return iData;
        }
    }
}
