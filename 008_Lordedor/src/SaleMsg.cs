/*
 * Converts sale-message entries between the program's SaleMsg records and JSON for an HTTP scale
 * link, choosing the path from the WorkType of the EvleTroClient connection. For DOWNLOAD,
 * Make4Download gathers the input records with SetSendList, and GetJsonData writes each one as an
 * object with id and name. RecvData hands UPLOAD replies to Interprete4Upload, which reads a
 * content array and an empty flag into new SaleMsg records. The other work types go through
 * Interprete4Download, which uses only the length of the reply array. No state is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Json;

using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

using Zaldetor;
using EvleTro;
using Zaldetor.Scale;

using Newtonsoft.Json.Linq;

namespace Lordedor
{
    /// <summary>
    /// Static helpers only; the record type of the same name is always written with its full
    /// namespace.
    /// </summary>
    class SaleMsg
    {
        /// <summary>
        /// 원격 -> 스케일로 보내기 전 Contents를 제작
        /// </summary>
        /// <param name="scaleConnect">Hash Table Type의 포멧 </param>
        /// <param name="iData">기존 Benpos플로그램에서 사용중이던 구조체 정보"/></param> 
        /// <returns>JSON Type의 포멧 </returns>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref Int32 nResult)
        {
            // The connection must be a EvleTroClient, otherwise the cast throws.
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            // QUERY and DELETE return this empty string, while UPLOAD returns null.
            string strMakeBuffer = "";

            switch (nWorkType)
            {
                // Uploads need no request body, so null is returned with a success code of 1.
                case (int)HTTPWorkType.UPLOAD:
                    nResult = 1;
                    return null;
                case (int)HTTPWorkType.DOWNLOAD:
                    strMakeBuffer = Make4Download(scaleConnect, iData, ref nResult);
                    break;
                case (int)HTTPWorkType.QUERY:
                    nResult = 1;
                    break;
                case (int)HTTPWorkType.DELETE:
                    nResult = 1;
                    break;
            }

            return strMakeBuffer;    
        }

        /// <summary>
        /// For one record with nNo 2 and strName "Hi", the body is an array holding one object with
        /// id 2 and name "Hi"; nResult is set to 1 once it is built.
        /// </summary>
        static public string Make4Download(IConnect scaleConnect, IData[] iData, ref Int32 nResult)
        {
            List<Zaldetor.Scale.Data.Structure.SaleMsg> lstSaleMsg= new List<Zaldetor.Scale.Data.Structure.SaleMsg>();
            SetSendList(ref lstSaleMsg, iData);

            JsonArrayCollection jsonCollection = null;
            GetJsonData(lstSaleMsg, out jsonCollection);
            nResult = 1;

            return jsonCollection.ToString();
        }

        /// <summary>
        /// Elements are cast with as, so one of another type is added as null and GetJsonData
        /// throws when it reads that element's fields.
        /// </summary>
        static private void SetSendList(ref List<Zaldetor.Scale.Data.Structure.SaleMsg> lstSaleMsg, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstSaleMsg.Add(iData[i] as Zaldetor.Scale.Data.Structure.SaleMsg);
            }
        }

        static void GetJsonData(List<Zaldetor.Scale.Data.Structure.SaleMsg> lstSaleMsg, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (Zaldetor.Scale.Data.Structure.SaleMsg item in lstSaleMsg)
            {
                JsonObjectCollection jObjList = new JsonObjectCollection();
                jObjList.Add(new JsonNumericValue("id", item.nNo));
                jObjList.Add(new JsonStringValue("name", item.strName));
                
                jsonCollection.Add(jObjList);
            }
        }

        /// <summary>
        /// Recv Json Data -> Convert IDATA
        /// </summary>
        /// <param name="btRecvBuffer">스케일로 부터 상대방(원격)으로 응답한 Message Data</param>
        /// <param name="scaleConnect">스케일 HTTP Client 정보 / HTTPCLient을 생성할 때의 구조체 정보 (HTTPScaleInfo)이다 </param>
        /// <param name="nResultOfParse">원격으로 서버의 응답 결과는 : 1 : Success / -1 : Failed </param>
        /// <returns>Response Object : Hash Table Type</returns>
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref Int32 nResultOfParse)
        {
            IData[] iRecvData = null;
            Int32 nFunctionType = 0;
            nFunctionType = ((EvleTroClient)scaleConnect).WorkType;

            // Only UPLOAD lets the parser set the result code; the other work types always report
            // 1.
            switch (nFunctionType)
            {
                case (int)HTTPWorkType.UPLOAD:
                    iRecvData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)HTTPWorkType.DOWNLOAD:
                    iRecvData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;
                case (int)HTTPWorkType.QUERY:
                    iRecvData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;
                case (int)HTTPWorkType.DELETE:
                    iRecvData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;
            }

            return iRecvData;
        }

        /// <summary>
        /// 벤포스에서 사용하는 MSG Download 요청 후 처리
        /// </summary>
        /// <param name="recvJsonData">"content" : {"id" : 1, "name" : "테스트 메시지1"}, "empty" : true </param>
        /// <param name="scaleConnect">HTTP 클라이언트 정보</param>
        /// <param name="nResultOfParse">Data Parse 성공 또는 실패 여부</param>
        /// <returns>Request Object</returns>
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref Int32 nResultOfParse)
        {
            string strRecvApiData = recvJsonData.ToString();

            JObject jobjHtml = null;
            try
            {
                jobjHtml = JObject.Parse(strRecvApiData);

            } catch(Exception oex)
            {
                Console.WriteLine(oex.Message);
            }

            // content is printed back to text and parsed again, so it must be a JSON array or
            // JArray.Parse throws.
            string strContent = jobjHtml["content"].ToString(); // View Type에서 결과는 Array타입
            JArray jArrayContent = JArray.Parse(strContent);

            string strEmpty = jobjHtml["empty"].ToString();

            // One slot per content element keeps the index i inside the array.
            Zaldetor.Scale.Data.Structure.SaleMsg[] arrSaleMsg = new Zaldetor.Scale.Data.Structure.SaleMsg[jArrayContent.Count];

            int i = 0;
            // Each content element must be a JSON object or the cast throws.
            foreach (JObject jobj in jArrayContent)
            {
                Zaldetor.Scale.Data.Structure.SaleMsg stSaleMsg = new Zaldetor.Scale.Data.Structure.SaleMsg();

                // id must be text for a non-negative integer that fits UInt32, otherwise Convert
                // throws.
                stSaleMsg.nNo = Convert.ToUInt32(jobj["id"].ToString());
                stSaleMsg.strName = jobj["name"].ToString() == null ? "" : jobj["name"].ToString();
                
                arrSaleMsg[i] = stSaleMsg;

                i++;
            }

            // A true empty flag gives HTTP_EMPTY even when rows were read, and those rows are
            // still returned. Text other than true or false throws FormatException.
            if (Convert.ToBoolean(strEmpty))
            {
                nResultOfParse = (int)HTTPResult.HTTP_EMPTY;
            }
            else
            {
                nResultOfParse = 1;
            }

            return arrSaleMsg;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }

        /// <summary>
        /// The reply must be a bare JSON array. Only its count is used, and every slot of the
        /// returned array stays null.
        /// </summary>
        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strRecvApiData = jsonBuffer.ToString();

            JArray jArrayContent = JArray.Parse(strRecvApiData);

            return new IData[jArrayContent.Count];
        }
    }
}
