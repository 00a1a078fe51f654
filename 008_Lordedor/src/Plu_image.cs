/*
 * Converts image-list entries between the program's Plu_image records and JSON for an HTTP scale
 * link, choosing the path from the WorkType of the EvleTroClient connection. On the send side,
 * only DOWNLOAD builds a body: Make4Download gathers the input records with SetSendList, and
 * GetJsonData turns each one into an object holding id and name. On the receive side, RecvData
 * hands UPLOAD replies to Interprete4Upload, which reads a content array and an empty flag into
 * new Plu_image records and sets the result code. No state is kept between calls; everything moves
 * through parameters and the ref result codes.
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
    /// Static helpers only; the class shares its name with the
    /// Zaldetor.Scale.Data.Structure.Plu_image record, so that record is always written with its
    /// full namespace here.
    /// </summary>
    class Plu_image
    {
        /// <summary>
        /// 원격 -> 스케일로 보내기 전 Contents를 제작
        /// </summary>
        /// <param name="scaleConnect">Hash Table Type의 포멧 </param>
        /// <param name="iData">기존 Benpos플로그램에서 사용중이던 구조체 정보"/></param> 
        /// <returns>JSON Type의 포멧 </returns>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref Int32 nResult)
        {
            // The connection must be a EvleTroClient. Any other IConnect makes this cast throw
            // InvalidCastException.
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            // QUERY and DELETE return this empty string unchanged, while UPLOAD returns null, so
            // callers see three different body shapes.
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
        /// Builds a JSON array of the given records; for one record with nNo 3 and strName "a.bmp"
        /// the result is an array holding one object with id 3 and name "a.bmp". nResult is set to
        /// 1 whenever the conversion finishes.
        /// </summary>
        static public string Make4Download(IConnect scaleConnect, IData[] iData, ref Int32 nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Plu_image> lstPluImage = new List<Zaldetor.Scale.Data.Structure.Plu_image>();
            SetSendList(ref lstPluImage, iData);

            JsonArrayCollection jsonCollection = null;
            GetJsonData(lstPluImage, out jsonCollection);
            nResult = 1;

            return jsonCollection.ToString();
        }

        /// <summary>
        /// Each element is cast with as, so one that is not a Plu_image is added as null and
        /// GetJsonData then throws when it reads that element's fields.
        /// </summary>
        static private void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Plu_image> lstPluImage, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstPluImage.Add(iData[i] as Zaldetor.Scale.Data.Structure.Plu_image);
            }
        }

        /// <summary>
        /// Keeps the input order, so the Nth JSON object matches the Nth record passed to
        /// MakeSendData.
        /// </summary>
        static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Plu_image> lstPluImage,
                                    out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (Zaldetor.Scale.Data.Structure.Plu_image pluImage in lstPluImage)
            {
                JsonObjectCollection jObjList = new JsonObjectCollection();
                jObjList.Add(new JsonNumericValue("id", pluImage.nNo));
                jObjList.Add(new JsonStringValue("name", pluImage.strName));
                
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

            // Only UPLOAD reads the reply body into records and leaves the result code to the
            // parser; the other work types force nResultOfParse to 1.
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


        public static IData[] Interprete4Download(object jsonBuffer)
        {
            IData[] iRecvData = new IData[1];

            return iRecvData;
        }

        /// <summary>
        /// 벤포스에서 사용하는 EXT IMAGE Download 요청 후 처리
        /// </summary>
        /// <param name="recvJsonData">"content" : {"id" : 1, "name" : "오렌지.bmp"}, "empty" : true </param>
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
            }
            catch (Exception oex)
            {
                Console.WriteLine(oex.Message);
            }

            // The content value is printed back to text and parsed again, so it must be a JSON
            // array or JArray.Parse throws.
            string strContent = jobjHtml["content"].ToString(); // View Type에서 결과는 Array타입
            JArray jArrayContent = JArray.Parse(strContent);

            string strEmpty = jobjHtml["empty"].ToString();

            // The output is sized to the content count, so the index i never runs past its end.
            Zaldetor.Scale.Data.Structure.Plu_image[] achievement = new Zaldetor.Scale.Data.Structure.Plu_image[jArrayContent.Count];

            int i = 0;
            // Every content element must be a JSON object, otherwise the cast in this loop throws
            // InvalidCastException.
            foreach (JObject jobj in jArrayContent)
            {
                Zaldetor.Scale.Data.Structure.Plu_image stPluImage = new Zaldetor.Scale.Data.Structure.Plu_image();

                // id must be text for a non-negative integer that fits UInt32, otherwise Convert
                // throws FormatException or OverflowException.
                stPluImage.nNo = Convert.ToUInt32(jobj["id"].ToString());
                stPluImage.strName = jobj["name"].ToString() == null ? "" : jobj["name"].ToString();

                achievement[i] = stPluImage;

                i++;
            }

            // Convert.ToBoolean takes true or false in any letter case and throws on other text. A
            // true flag yields HTTP_EMPTY even when content has rows, and those rows are still
            // returned.
            if (Convert.ToBoolean(strEmpty))
            {
                nResultOfParse = (int)HTTPResult.HTTP_EMPTY;
            }
            else
            {
                nResultOfParse = 1;
            }

            return achievement;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }
    }
}
