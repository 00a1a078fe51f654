/*
 * Serialises category-image records into JSON and reads them back from a scale reply, switching on
 * the device's WorkType. The send side writes its payload into sendData.jsonData instead of
 * returning it, and MakeSendData's own return value is null for every WorkType. The receive side
 * parses a content array for 2002 and answers 1000, 5000 and 5001 with one blank record.
 */
using System;
using System.Linq;
using System.Net.Json;
using Zaldetor;
using EvleTro;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Lordedor;

namespace Lordedor
{    
    internal class Category_image
    {
        /// <summary>
        /// 2002, 5000 and 5001 only set nResult to 1 and leave sendData untouched. Any other value
        /// leaves both unchanged.
        /// </summary>
        public static CategoryImage[] MakeSendData(IConnect scaleConnect, ref SendData sendData, ref int nResult)
        {
            CategoryImage[] UserInfo = null;
            int _WorkCommand = 0;
            _WorkCommand = ((ScaleDevice)scaleConnect).WorkType;
            switch (_WorkCommand)
            {
                case 1000:
                    Make4Download( ref sendData, ref nResult);
                    break;
                case 2002:
                    nResult = 1;
                    break;
                case 5000:
                case 5001:
                    nResult = 1;
                    break;
            }
            return UserInfo;
        }

        public static void Make4Download(ref SendData sendData, ref int nResult)
        {
            nResult = (int)ResultOfInterprete.PARSE_ERROR_FAILURE;

            IData[] iData = sendData.arrData.ToArray();

            JsonArrayCollection jsonCollection = new JsonArrayCollection();

            try
            {
                // The foreach casts each element to CategoryImage. An element of another type, or
                // a null one, throws inside the try and stops the loop, and the objects built
                // before it are still written to jsonData.
                foreach (CategoryImage item in iData)
                {
                    JsonObjectCollection subCollection = new JsonObjectCollection();
                    subCollection.Add(new JsonNumericValue("id", item.nNo));
                    subCollection.Add(new JsonStringValue("name", item.strName));

                    jsonCollection.Add(subCollection);
                }
            }
            catch (Exception)
            {
                nResult = (int)ResultOfInterprete.PARSE_ERROR_FAILURE;
            }
            sendData.jsonData = jsonCollection.ToString();

            nResult = 1;
        }

        /// <summary>
        /// Only 2002 parses the reply. 1000, 5000 and 5001 ignore the buffer and return one new
        /// CategoryImage with PARSE_ERROR_NO. Other values return null with nResultOfParse
        /// unchanged.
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
                    iData = new CategoryImage[] { new CategoryImage()};
                    nResultOfParse = (int)ResultOfInterprete.PARSE_ERROR_NO;
                    break;
                case 5000:
                case 5001:
                    iData = new CategoryImage[] { new CategoryImage()};
                    nResultOfParse = (int)ResultOfInterprete.PARSE_ERROR_NO;
                    break;
            }
            return iData;
        }

        /// <summary>
        /// Each content element yields a record with id as uint and name as text; no other fields
        /// are read. The empty flag then chooses between PARSE_EMPTY and PARSE_ERROR_NO.
        /// </summary>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse )
        {
            string _Jsondata = recvJsonData.ToString();
            Newtonsoft.Json.Linq.JObject _o = null;
            try
            {
                _o = Newtonsoft.Json.Linq.JObject.Parse(_Jsondata);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.Message);
            }
            string _SubJson = _o["content"].ToString();
            var array = Newtonsoft.Json.Linq.JArray.Parse(_SubJson);
            string _bIsEmpty = _o["empty"].ToString();

            CategoryImage[] _arrCategoryImage = new CategoryImage[array.Count];
            int i = 0;
            foreach (Newtonsoft.Json.Linq.JObject obj in array)
            {
                CategoryImage _objCategoryImage = new CategoryImage();
                _objCategoryImage.nNo = Convert.ToUInt32(obj["id"].ToString());
                _objCategoryImage.strName = obj["name"].ToString() == null ? "" : obj["name"].ToString();
                _arrCategoryImage[i] = _objCategoryImage;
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

            return _arrCategoryImage;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }


    }
}
