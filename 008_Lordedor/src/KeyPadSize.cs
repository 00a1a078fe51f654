/*
 * Carries keypad grid sizes for a scale client, with the direction chosen by the client's
 * WorkType. On send, only UPLOAD_ONE builds a payload: each IData is cast to a KeyPadSize and
 * written as a JSON array of col/row objects. On receive, UPLOAD_ONE replies are read as a plain
 * success flag and answered with one default KeyPadSize, while download and config replies are
 * only counted.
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
    class KeyPadSize
    {
        #region - Send - 
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            string sendData = "";

            // DOWNLOAD and unlisted WorkTypes return the empty string and leave nResult as passed.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_UPLOAD_ONE:
                    sendData = Make4UploadOne(scaleConnect, iData, ref nResult);
                    break;

                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                    break;
                default:
                    break;
            }

            return sendData;
        }

        public static string Make4UploadOne(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.KeyPadSize> lstKeyPadSize = new List<Zaldetor.Scale.Data.Structure.KeyPadSize>();
            SetSendList(ref lstKeyPadSize, iData);
            JsonArrayCollection jsonKeyPadSize;
            GetJsonData(lstKeyPadSize, out jsonKeyPadSize);
            // nResult is set to 1 whatever the list holds, so an empty iData still reports success
            // with an empty JSON array.
            nResult = 1;
            return jsonKeyPadSize.ToString();
        }

        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.KeyPadSize> lstDepart = new List<Zaldetor.Scale.Data.Structure.KeyPadSize>();
            SetSendList(ref lstDepart, iData);
            JsonArrayCollection jsonDepart;
            GetJsonData(lstDepart, out jsonDepart);
            nResult = 1;
            return jsonDepart.ToString();
        }
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.KeyPadSize> lstDepart, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // Elements that are not a KeyPadSize become null entries through the as cast,
                // which keeps the list aligned with iData.
                lstDepart.Add(iData[i] as Zaldetor.Scale.Data.Structure.KeyPadSize);
            }
        }

        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.KeyPadSize> lstKeyPadSize, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (var dtKeyPadSize in lstKeyPadSize)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                jsonObject.Add(new JsonNumericValue("col", dtKeyPadSize.nCol));
                jsonObject.Add(new JsonNumericValue("row", dtKeyPadSize.nRow));
                
                jsonCollection.Add(jsonObject);
            }
        }
        #endregion

        #region - Recv - 

        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] rtnData = null;
            int nWorkType = 0;
            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // RUN_NORMAL is not listed, so it falls to the default: the result is null and
            // nResultOfParse is unchanged.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_UPLOAD_ONE:
                    rtnData = Interprete4UploadOne(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_CONFIG_MODE:
                    rtnData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;

                default:
                    break;
            }

            return rtnData;
        }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strTestBuffer = jsonBuffer.ToString();
            JArray recvJArr = JArray.Parse(strTestBuffer);
            // Returns an array of recvJArr.Count null slots. A reply that is not an array throws
            // from JArray.Parse.
            return new IData[recvJArr.Count];
        }

        public static IData[] Interprete4UploadOne(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string strTestBuffer = recvJsonData.ToString();
            // The single returned KeyPadSize is always newly constructed; nothing from the reply
            // is copied into it.
            var t = new Zaldetor.Scale.Data.Structure.KeyPadSize[1];
            Zaldetor.Scale.Data.Structure.KeyPadSize t2 = new Zaldetor.Scale.Data.Structure.KeyPadSize();
            t[0] = t2;

            // The comparison is exact and case-sensitive: only the text "True" gives 1, and
            // "true", "1" or an empty reply give 0.
            if (strTestBuffer.Equals("True"))
            {
                //복수개를 한번에 데이터를 가져지고 올때에는  nResultOfParse 값의 체크를 잘하여 올바른값의 리턴이 필요하다.
                nResultOfParse = 1;
            }
            else
            {
                nResultOfParse = 0;
            }

            IData[] asdas = t;
            return asdas;
        }
        #endregion
    }
}
