/*
 * Converts barcode records into a JSON array to send to a scale, and converts the scale's JSON
 * replies back into barcode records. MakeSendData and RecvData both read the device's WorkType and
 * pick a builder or an interpreter from it. On the send side, Make4Download casts the records into
 * a typed list with SetSendList, then serialises that list with GetJsonData. On the receive side,
 * Interprete4Upload reads a reply object that has a content array and an empty flag, while
 * Interprete4Download only sizes its result from a bare reply array.
 */
using System;
using System.Collections.Generic;
using System.Net.Json;
using Zaldetor;
using EvleTro;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Newtonsoft.Json.Linq;
namespace Lordedor
{
    internal class Barcode
    {
        /// <summary>
        /// WorkType 1000 yields the JSON array and 2002 returns null. 5000 and 5001 return the
        /// empty string with nResult 1. Any other WorkType returns the empty string and leaves
        /// nResult as the caller passed it.
        /// </summary>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            var nCommand = ((ScaleDevice)scaleConnect).WorkType;
            string _postString = "";
            switch (nCommand)
            {
                case 1000:
                    _postString = Make4Download(scaleConnect, iData,ref nResult);
                    break;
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
            return _postString;
        }

        /// <summary>
        /// nResult is set to 1 only after both passes finish, so an exception thrown while casting
        /// or serialising leaves it unchanged.
        /// </summary>
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Barcode> lstBarcode = new List<Zaldetor.Scale.Data.Structure.Barcode>();
            SetSendList(ref lstBarcode, iData);
            JsonArrayCollection jsonCollection;
            GetJsonData(lstBarcode, out jsonCollection);


            nResult = 1;
            return jsonCollection.ToString();
        }
        /// <summary>
        /// The 'as' cast turns any element that is not a Barcode into a null entry, which
        /// GenerateJsonData then fails on when it reads the fields; list order and length match
        /// iData.
        /// </summary>
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Barcode> lstBarcode, IData[] iData)
        {
            for (var i = 0; i < iData.Length; i++)
            {
                lstBarcode.Add(iData[i] as Zaldetor.Scale.Data.Structure.Barcode);
            }
        }

        /// <summary>
        /// Each record becomes one object with the keys id, name, barcodeType, formNo and format,
        /// in list order. For example, nNo 3, strName "A", nType 1, nFormatNo 2 and strFormat "X"
        /// give the values 3, "A", 1, 2 and "X". An empty list gives an empty JSON array.
        /// </summary>
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Barcode> lstBarcode, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();
            foreach (var item in lstBarcode)
            {
                JsonObjectCollection subCollection = new JsonObjectCollection();
                subCollection.Add(new JsonNumericValue("id", item.nNo));
                subCollection.Add(new JsonStringValue("name", item.strName));
                subCollection.Add(new JsonNumericValue("barcodeType", item.nType));
                subCollection.Add(new JsonNumericValue("formNo", item.nFormatNo));
                subCollection.Add(new JsonStringValue("format", item.strFormat));

                jsonCollection.Add(subCollection);
            }
        }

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
        /// Each element of the content array fills a new Barcode at the same index: id is converted
        /// to uint, and barcodeType and formNo to ushort. Convert throws on text that is not a
        /// number in range; a formNo of 70000, for example, overflows ushort.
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

            Zaldetor.Scale.Data.Structure.Barcode[] _arrBarcode = new Zaldetor.Scale.Data.Structure.Barcode[array.Count];
            int i = 0;
            foreach (JObject obj in array)
            {
                Zaldetor.Scale.Data.Structure.Barcode _objBarcode = new Zaldetor.Scale.Data.Structure.Barcode();
                _objBarcode.nNo = Convert.ToUInt32(obj["id"].ToString());
                _objBarcode.nType = Convert.ToUInt16(obj["barcodeType"].ToString());
                _objBarcode.nFormatNo = Convert.ToUInt16(obj["formNo"].ToString());
                _objBarcode.strFormat = obj["format"].ToString() == null ? "" : obj["format"].ToString();
                _objBarcode.strName = obj["name"].ToString() == null ? "" : obj["name"].ToString();
                _arrBarcode[i] = _objBarcode;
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

            return _arrBarcode;
        }

        /// <summary>
        /// Only the element count of the reply is used. Three elements give a length-3 array whose
        /// slots are all null, and "[]" gives an empty array. JArray.Parse throws if the text is
        /// not a JSON array.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string _json = jsonBuffer.ToString();
            var array = JArray.Parse(_json);

            IData[] iData = new IData[array.Count];
            return iData;
        }
    }
}
