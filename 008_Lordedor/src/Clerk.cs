/*
 * Converts clerk records between Structure.Clerk objects and the JSON exchanged over an
 * EvleTroClient connection, and the connection's WorkType picks the direction. On the send side,
 * MakeSendData routes a download to Make4Download. Make4Download narrows the IData array to a
 * typed list through SetSendList and serialises it with GetJsonData. On the receive side, RecvData
 * routes an upload reply to Interprete4Upload, which reads the reply's content array and empty
 * flag into Structure.Clerk records. Download and delete replies go to Interprete4Download, which
 * only sizes an array. All methods are static and keep no shared state; status codes travel back
 * through ref integers.
 */
using System.Collections.Generic;
using System.Net.Json;
using Zaldetor;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Structure = Zaldetor.Scale.Data.Structure;
using EvleTro;
using Newtonsoft.Json.Linq;
using System;

namespace Lordedor
{
    internal class Clerk
    {
        //--------------------------------------------------------
        // Data 생성 클래스
        //--------------------------------------------------------
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // The connection must be a EvleTroClient; any other IConnect makes this cast throw.
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            string strSendData = "";

            // The case labels mix ConnectType and HTTPWorkType constants cast to int, and C#
            // rejects duplicate case values, so the four must stay distinct integers. A WorkType
            // matching none of them falls through to return the empty string, with nResult left as
            // the caller set it.
            switch (nWorkType)
            {
                case (int)EnumZaldetor.ConnectType.cdDownload:
                    strSendData = Make4Download(scaleConnect, iData, ref nResult);
                    break;
                case (int)EnumZaldetor.ConnectType.cdUploadToConnect:
                    // An upload sends no body, so this case returns null, while the two delete
                    // cases return the empty string.
                    nResult = (int)EnumZaldetor.Result.eSuccess;
                    return null;
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETE:
                    nResult = (int)EnumZaldetor.Result.eSuccess;
                    break;
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETEALL:
                    nResult = (int)EnumZaldetor.Result.eSuccess;
                    break;
            }

            return strSendData;
        }
        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Structure.Clerk> listSendData = new List<Structure.Clerk>();

            SetSendList(ref listSendData, iData);

            JsonArrayCollection jsonCollection = null;

            GetJsonData(listSendData, out jsonCollection);


            // Success is set without any check, and nothing above sets a failure code, so a
            // problem surfaces only as an exception.
            nResult = (int)EnumZaldetor.Result.eSuccess;

            // Each input element becomes one object in the JSON array, so an empty iData yields an
            // empty array.
            return jsonCollection.ToString();
        }
        private static void SetSendList(ref List<Structure.Clerk> lstCategoryName, IData[] iData)
        {
            // iData must not be null, since its Length is read directly.
            for (int i = 0; i < iData.Length; i++)
            {
                // The as cast yields null for any element that is not a Structure.Clerk, and that
                // null is still added. The list therefore keeps the same length and order as
                // iData, and GetJsonData then reads fields from every entry.
                lstCategoryName.Add(iData[i] as Structure.Clerk);
            }
        } //End
        private static void GetJsonData(List<Zaldetor.Scale.Data.Structure.Clerk> lstClerk, out JsonArrayCollection jsonCollection)
        {
            jsonCollection = new JsonArrayCollection();

            foreach (Zaldetor.Scale.Data.Structure.Clerk clerk in lstClerk)
            {
                JsonObjectCollection jsonObject = new JsonObjectCollection();
                // The JSON keys differ from the field names: code carries nNo and id carries
                // strName. code and userLevel are written as numbers and the other three as
                // strings. Interprete4Upload reads the same five keys back, so both sides must
                // change together.
                jsonObject.Add(new JsonNumericValue("code", clerk.nNo));
                jsonObject.Add(new JsonStringValue("id", clerk.strName));
                jsonObject.Add(new JsonStringValue("userNick", clerk.strNickName));
                jsonObject.Add(new JsonNumericValue("userLevel", clerk.nLevel));
                jsonObject.Add(new JsonStringValue("userPwd", clerk.strPassword));
                jsonCollection.Add(jsonObject);
            }
        }

        //----------------------------------------------------

        //--------------------------------------------------------
        // Upload Data 분석 클래스
        //--------------------------------------------------------
        public static Structure.CategoryName Make4Upload(List<IData> sendData, ref int nResult)
        {
            return null;
        }
        //--------------------------------------------------------

        //--------------------------------------------------------
        // Delete Data 분석 클래스
        //--------------------------------------------------------
        public static string Make4Delete(IData sendData, ref int nResult)
        {
            return "";
        }
        //--------------------------------------------------------

        //--------------------------------------------------------
        // Delete Data 분석 클래스
        //--------------------------------------------------------
        public static string Make4DeleteAll(IData sendData, ref int nResult)
        {
            return "";
        }
        //--------------------------------------------------------

        //--------------------------------------------------------
        // Data 분석 클래스
        //--------------------------------------------------------
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] dataInfo = null;
            int nWorkType = 0;

            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // Only upload replies are decoded into records. Download and delete replies go through
            // Interprete4Download and always report success. An unmatched WorkType returns null
            // and leaves nResultOfParse untouched.
            switch (nWorkType)
            {
                case (int)EnumZaldetor.ConnectType.cdUploadToConnect:
                    dataInfo = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    break;
                case (int)EnumZaldetor.ConnectType.cdDownload:
                    // btRecvBuffer is typed object, so this call binds to the
                    // Interprete4Download(object) overload rather than the string one.
                    dataInfo = Interprete4Download(btRecvBuffer);
                    nResultOfParse = (int)EnumZaldetor.Result.eSuccess;
                    break;
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETE:
                case (int)EvleTro.EnumHTTP.HTTPWorkType.DELETEALL:
                    dataInfo = Interprete4Download(btRecvBuffer);
                    nResultOfParse = (int)EnumZaldetor.Result.eSuccess;
                    break;
            }

            return dataInfo;
        }

        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }
        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            // Any object whose ToString yields the JSON text is accepted; a null argument throws
            // here.
            string strJson = recvJsonData.ToString();
            JObject jObject = null;
            try
            {
                jObject = JObject.Parse(strJson);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // The reply must be an object with a content key holding a JSON array, which is
            // re-parsed from its text. A missing key throws on ToString.
            string strContent = jObject["content"].ToString();

            JArray contentObject = JArray.Parse(strContent);

            // The text of empty later goes to Convert.ToBoolean, which accepts True or False in
            // any letter case; any other text throws FormatException.
            string strEmpty = jObject["empty"].ToString();

            // The array is sized to the content count before the loop, so slots 0 to Count-1 are
            // filled in order. An element that is not a JSON object makes the foreach cast throw.
            Structure.Clerk[] clerkData = new Structure.Clerk[contentObject.Count];
            int nLoopCount = 0;
            foreach (JObject t in contentObject)
            {
                Structure.Clerk clerk = new Structure.Clerk();
                // code and userLevel must be non-negative integer text within UInt32 range, so
                // "12" gives 12, while "-1" throws OverflowException and non-numeric text throws
                // FormatException.
                clerk.nNo = Convert.ToUInt32(t["code"].ToString());
                clerk.strName = t["id"].ToString();
                clerk.strNickName = t["userNick"].ToString();
                clerk.nLevel = Convert.ToUInt32(t["userLevel"].ToString());
                clerk.strPassword = t["userPwd"].ToString();

                clerkData[nLoopCount] = clerk;
                nLoopCount++;
            }

            // The array built above is returned whichever code is set.
            if (Convert.ToBoolean(strEmpty))
                nResultOfParse = -99;     //데이터 없음
            else
                nResultOfParse = (int)EnumZaldetor.Result.eSuccess;
            

            return clerkData;
        }
        public static IData Interprete4Delete(string jsonBuffer)
        {
            return null;
        }
        public static IData Interprete4DeleteAll(string jsonBuffer)
        {
            return null;
        }

        public static IData[] Interprete4Download(object jsonBuffer)
        {
            string strjson = jsonBuffer.ToString();

            // The text must parse as a JSON array, or JArray.Parse throws.
            JArray contentObject = JArray.Parse(strjson);

            // The length equals the top-level element count, so a three-element reply gives length
            // 3.
            IData[] dataInfo = new IData[contentObject.Count];

            return dataInfo;
        }
        //--------------------------------------------------------
    }
}
