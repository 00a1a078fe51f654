/*
 * Exchanges label form records with a scale client, routed by the client's WorkType. On send, a
 * download turns the first Label_info into a one-element JSON array of id and name. NEW_DVIC
 * chooses by the type of the first item: a Label_info asks for the number range, and an
 * Upload_Label_info_8000 sends its strName text unchanged. On receive, NEW_DVIC and AVOW_DVIC
 * replies are read into Upload_Label_info_8000 records, and the other listed work types only count
 * array elements.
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
    class Label
    {
        #region - Send - 
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            string sendData = "";

            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                    sendData = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_NEW_DVIC:
                    // Dispatch looks only at the runtime type of iData[0]. If it is neither type,
                    // sendData stays empty and nResult is left as passed.
                    if (iData[0] is Zaldetor.Scale.Data.Structure.Label_info)
                        sendData = Make4UploadCount(scaleConnect, iData, ref nResult);
                    else if (iData[0] is Zaldetor.Scale.Data.Structure.Upload_Label_info_8000)
                        sendData = Make4Upload(scaleConnect, iData, ref nResult);
                    // 실제로 라벨 데이터 , 라벨 번호 이름 01^햄버거^02^피자^03^통닭^04^감자튀김^05^핫도그
                    break;

                // AVOW_DVIC returns null, while CONFIG_MODE and RUN_NORMAL return the empty
                // string, all with nResult 1.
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

        public static string Make4UploadCount(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            //Item 카운트 정보
            uint nStart = 51;

            //최대 카운트
            uint nEnd = 99;
            nResult = 1;

            // The inputs are ignored. The range is fixed and formatted as start_end, which gives
            // "51_99".
            return string.Format("{0}_{1}", nStart, nEnd);
        }

        public static string Make4Upload(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // 라벨 데이터 리스트 전송
                Zaldetor.Scale.Data.Structure.Upload_Label_info_8000 dtSection = iData[0] as Zaldetor.Scale.Data.Structure.Upload_Label_info_8000;

                // The name text is returned as the payload unchanged, without any JSON wrapping.
                string jsonResult = dtSection.strName;

                nResult = 1;

            return jsonResult;
        }

        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            //Send라벨 리스트 
            List<Zaldetor.Scale.Data.Structure.Label_info> lstLabel = new List<Zaldetor.Scale.Data.Structure.Label_info>();
            JsonArrayCollection jsonCollection = new JsonArrayCollection();
            
            // Only iData[0] is sent even when more items are passed, so the array always holds
            // exactly one object.
            lstLabel.Add(iData[0] as Zaldetor.Scale.Data.Structure.Label_info);
            GetJsonData(lstLabel, out jsonCollection);
            nResult = 1;

            return jsonCollection.ToString();
        }

        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Label_info> lstOrigin, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstOrigin.Add(iData[i] as Zaldetor.Scale.Data.Structure.Label_info);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Label_info> lstLabel, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (var dtLabel in lstLabel)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                // The name is taken from strFormName, while Interprete4Upload fills strName on a
                // different type.
                jsonObject.Add(new JsonNumericValue("id", dtLabel.nNo));
                jsonObject.Add(new JsonStringValue("name", dtLabel.strFormName));

                jsonCollection.Add(jsonObject);
            }
        }

        #endregion

        #region - Unused -

        public static Zaldetor.Scale.Data.Structure.Origin Make4Upload(List<IData> sendData, ref int nResult
                          )
        {
            // 차후 사용만을 대비해 놓아둘 뿐
            return null;
        }

        public static string Make4Delete(IData sendData, ref int nResult)
        {
            // 차후 사용만을 대비해 놓아둘 뿐
            return "";
        }

        public static string Make4DeleteAll(IData sendData, ref int nResult)
        {
            // 차후 사용만을 대비해 놓아둘 뿐
            return "";
        }

        #endregion

        #region - Recv - 
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] rtnData = null;
            int nWorkType = 0;
            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // WorkTypes not listed return null and leave nResultOfParse unchanged.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_NEW_DVIC:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_AVOW_DVIC:
                    rtnData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_CONFIG_MODE:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_RUN_NORMAL:
                    // Because btRecvBuffer is typed object, this call binds to
                    // Interprete4Download(object), which counts elements, and not to the string
                    // overload that returns null.
                    rtnData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;	// 내려 받을 것이 없다
                    break;

                default:
                    break;
            }

            return rtnData;
        }

        public static IData Interprete4Download(string jsonBuffer)
        {
            // 차후 사용만을 대비해 놓아둘 뿐
            return null;
        }

        //Recv가 실패할때 failpacket으로 인해, Result를 바꿔준다.
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            Zaldetor.Scale.Data.Structure.Upload_Label_info_8000[] _TouchData = null;

            try
            {
                string strTestBuffer = recvJsonData.ToString();
                string ss = strTestBuffer.ToString();
                // The reply must be a JSON array of objects with id and name, and each id must
                // convert to a non-negative uint.
                JArray recvJArr = JArray.Parse(ss);

                _TouchData = new Zaldetor.Scale.Data.Structure.Upload_Label_info_8000[recvJArr.Count];
                int i = 0;

                foreach (JObject jo in recvJArr)
                {
                    Zaldetor.Scale.Data.Structure.Upload_Label_info_8000 tempData = new Zaldetor.Scale.Data.Structure.Upload_Label_info_8000();
                    tempData.nNo = Convert.ToUInt32(jo["id"].ToString());
                    tempData.strName = jo["name"].ToString() == null ? "" : jo["name"].ToString();
                    _TouchData[i] = tempData;
                    i++;

                }

                // This is reached only after every element converts; any exception while parsing
                // or converting goes to the catch instead.
                nResultOfParse = 1;
            }
            catch (Exception)
            {
                nResultOfParse = 0; // 정확히는 값을 받아 오지 않아서 문제가 생겼을 수 있음
            }

            // After a failure the result is null if parsing failed, or the partly filled array
            // with trailing null slots if a later element failed.
            IData[] ScDTParsing = _TouchData;
            return ScDTParsing;
        }

        public static IData Interprete4Delete(string jsonBuffer)
        {
            // 차후 사용만을 대비해 놓아둘 뿐
            return null;
        }

        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            // 차후 사용만을 대비해 놓아둘 뿐
            return null;
        }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strTestBuffer = jsonBuffer.ToString();

            JArray recvJArr = JArray.Parse(strTestBuffer);

            // Returns recvJArr.Count null slots; the array's content is not read.
            return new IData[recvJArr.Count];
        }
        #endregion
    }
}
