/*
 * Translates a scale keypad layout between the Key structure and a JSON array of key objects, with
 * Key8000 as an alternate shape. On download, the first IData (reshaped by ToKey if it is a
 * Key8000) goes to GetJsonData, which walks every category and page, sizes the grid with
 * SetRowAndCol and emits one object per key with a non-zero PLU through AddJsonObject. On upload,
 * Interprete4Upload fills a blank 99-category keypad from MakeKeyData, and RecvData converts the
 * result through ToKey8000 when the first item of the client's BackupSendData is a Key8000. Colour
 * codes travel as hex strings and are mapped both ways by paired tables.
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
    class Key
    {
        #region - Send - 
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            string sendData = "";

            // DOWNLOAD is the only case that builds a payload. NEW_DVIC and AVOW_DVIC return null,
            // and CONFIG_MODE and RUN_NORMAL return the empty string, each with nResult 1. Any
            // other WorkType returns the empty string and leaves nResult untouched.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                    sendData = Make4Download(scaleConnect, iData, ref nResult);
                    break;

                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_NEW_DVIC:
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

        public static string Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            string jsonKeypad = "";
            // Only the first element is sent. A Key is used as it is; otherwise the element is
            // read as a Key8000 and reshaped by ToKey, so iData[0] must be one of these two types.
            Zaldetor.Scale.Data.Structure.Key dtKeypad = iData[0] as Zaldetor.Scale.Data.Structure.Key ?? ToKey(iData[0] as Key8000);
            jsonKeypad = GetJsonData(dtKeypad);
            nResult = 1;
            return jsonKeypad;
        }

        /// <summary>
        /// CL8000 의 Key8000 을 같은 모양의 Key 로 (카테고리의 키패드 항목이 페이지가 된다).
        /// </summary>
        private static Zaldetor.Scale.Data.Structure.Key ToKey(Key8000 key8000)
        {
            // Only the number, the style and the categories are set here. Sub data and function
            // pages stay as the new Key's constructor leaves them, and GetJsonData reads neither
            // of them.
            Zaldetor.Scale.Data.Structure.Key key = new Zaldetor.Scale.Data.Structure.Key();
            key.nNo = key8000.nNo;
            key.nSelfMetrixType = key8000.nSelfMetrixType;
            key.arrPLUCategory = new KeyPLUCategory[key8000.arrPLUCategory.Length];
            for (int i = 0; i < key.arrPLUCategory.Length; i++)
            {
                key.arrPLUCategory[i] = new KeyPLUCategory();
                key.arrPLUCategory[i].blUseCategory = key8000.arrPLUCategory[i].blUseCategory;
                // The page array is assigned by reference, so the Key and the Key8000 share the
                // same page objects. A null item array becomes an empty page list, so GetJsonData
                // emits nothing for that category; ToKey8000 assigns no items for categories that
                // are not in use.
                key.arrPLUCategory[i].arrPLUPage = key8000.arrPLUCategory[i].arrKeypadItem ?? new KeyPLUPage[0];
            }
            return key;
        }

        /// <summary>
        /// 읽어 온 Key 를 CL8000 의 Key8000 으로 (쓰인 카테고리의 페이지만 옮긴다).
        /// </summary>
        private static Key8000 ToKey8000(Zaldetor.Scale.Data.Structure.Key key)
        {
            Key8000 key8000 = new Key8000();
            key8000.nNo = key.nNo;
            key8000.nSelfMetrixType = key.nSelfMetrixType;
            // Sub data is carried through Get/SetSubData. arrFunctionPage is the same array
            // object, not a copy.
            key8000.SetSubData(key.GetSubData());
            key8000.arrFunctionPage = key.arrFunctionPage;
            key8000.arrPLUCategory = new Key8000PLUCategory[key.arrPLUCategory.Length];
            for (int i = 0; i < key8000.arrPLUCategory.Length; i++)
            {
                key8000.arrPLUCategory[i] = new Key8000PLUCategory();
                key8000.arrPLUCategory[i].blUseCategory = key.arrPLUCategory[i].blUseCategory;
                // Categories that are not in use keep only their flag, and any pages they had on
                // the Key are dropped.
                if (key.arrPLUCategory[i].blUseCategory == false)
                    continue;
                KeyPLUPage[] arrPage = key.arrPLUCategory[i].arrPLUPage;
                key8000.arrPLUCategory[i].arrKeypadItem = new Key8000KeypadItem[arrPage.Length];
                for (int j = 0; j < arrPage.Length; j++)
                {
                    // Each page becomes a keypad item whose five arrays reference the page's own
                    // arrays, so an edit made through either object shows in both.
                    Key8000KeypadItem item = new Key8000KeypadItem();
                    item.arrPlu = arrPage[j].arrPlu;
                    item.arrPluName = arrPage[j].arrPluName;
                    item.arrImgName = arrPage[j].arrImgName;
                    item.arrProductNo = arrPage[j].arrProductNo;
                    item.arrDesign = arrPage[j].arrDesign;
                    key8000.arrPLUCategory[i].arrKeypadItem[j] = item;
                }
            }
            return key8000;
        }

        #region - Set - 
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Key> lstOrigin, IData[] iData)
        {
            for (int i = 0; i < iData.Length; i++)
            {
                lstOrigin.Add(iData[i] as Zaldetor.Scale.Data.Structure.Key);
            }
        }

        private static string GetJsonData(Zaldetor.Scale.Data.Structure.Key dtKeypad)
        {
            // Rows and columns start at 0, so a style code that SetRowAndCol does not list leaves
            // a 0 by 0 grid, and no keys are emitted for any page.
            int nRow = 0, nCol = 0;
            int nKeypadStyle = dtKeypad.nSelfMetrixType;
            SetRowAndCol(ref nRow, ref nCol, nKeypadStyle);            

            JsonArrayCollection jsonCollection = new JsonArrayCollection();

            // Category and page numbers are 1-based positions. The page number resets at each
            // category, and a category with no pages still uses up a number: with categories of 2,
            // 0 and 1 pages the emitted pairs are (1,1), (1,2) and (3,1).
            int nCategoryNo = 1;
            int nPageNo = 1;

            foreach (var pluCategory in dtKeypad.arrPLUCategory)
            {
                foreach (var pluPage in pluCategory.arrPLUPage)
                {
                    AddJsonObject(pluPage, nCategoryNo, nPageNo, nRow, nCol, ref jsonCollection, nKeypadStyle);
                    nPageNo += 1;
                }
                nCategoryNo += 1;
                nPageNo = 1;
            }

            return jsonCollection.ToString();
        }

        private static void SetRowAndCol(ref int nRow, ref int nCol, int nKeyMetrixStyle)
        {
            // Maps the style code to a grid size, and several codes share one size. For example
            // 36, 8 and 31 all give 2 rows by 4 columns, which is 8 keys per page; style 1, which
            // Interprete4Upload assigns, gives 4 by 7, which is 28 keys.
            switch (nKeyMetrixStyle)
            {
                case 39:
                    nRow = 1;
                    nCol = 1;
                    break;
                case 38:
                case 10:
                    nRow = 1;
                    nCol = 2;
                    break;
                case 15:
                    nRow = 2;
                    nCol = 2;
                    break;
                case 37:
                case 9:
                case 26:
                case 21:
                    nRow = 2;
                    nCol = 3;
                    break;
                case 36:
                case 8:
                    nRow = 2;
                    nCol = 4;
                    break;
                case 14:
                    nRow = 3;
                    nCol = 3;
                    break;
                case 35:
                case 7:
                    nRow = 3;
                    nCol = 5;
                    break;
                case 34:
                case 5:
                    nRow = 3;
                    nCol = 6;
                    break;
                case 31:
                    nRow = 2;
                    nCol = 4;
                    break;
                case 25:
                case 20:
                    nRow = 3;
                    nCol = 4;
                    break;
                case 13:
                    nRow = 5;
                    nCol = 4;
                    break;
                case 30:
                    nRow = 3;
                    nCol = 5;
                    break;
                case 24:
                case 19:
                    nRow = 4;
                    nCol = 5;
                    break;
                case 12:
                    nRow = 6;
                    nCol = 5;
                    break;
                case 18:
                    nRow = 4;
                    nCol = 6;
                    break;
                case 33:
                case 1:
                case 29:
                    nRow = 4;
                    nCol = 7;
                    break;
                case 23:
                case 17:
                    nRow = 5;
                    nCol = 7;
                    break;
                case 32:
                case 2:
                    nRow = 5;
                    nCol = 8;
                    break;
                case 22:
                case 16:
                    nRow = 6;
                    nCol = 8;
                    break;
                case 28:
                    nRow = 6;
                    nCol = 9;
                    break;
                case 27:
                    nRow = 7;
                    nCol = 11;
                    break;
            }
        }

        private static void AddJsonObject(Zaldetor.Scale.Data.Structure.KeyPLUPage dtPage, int nCategoryNo, int nPageNo, int nRow, int nCol, ref JsonArrayCollection jArrCollection, int keypadTypeId)
        {
            int nKeyNo = 0;

            // Keys are numbered row by row, so nKeyNo equals j*nCol+i: with 3 columns, the key at
            // x=2, y=1 is index 5. Every page array indexed below must have at least nRow*nCol
            // entries.
            for (int j = 0; j < nRow; j++)
            {
                for (int i = 0; i < nCol; i++)
                {
                    uint nPlu = dtPage.arrPlu[nKeyNo];

                    // A zero PLU marks an empty key and nothing is emitted for it, but nKeyNo
                    // still advances below, so later keys keep their grid position.
                    if (nPlu != 0)
                    {
                        string strproductName = dtPage.arrPluName[nKeyNo];
                        string imgName = dtPage.arrImgName[nKeyNo].strPictureFile;

                        string strFontColor = GetStrFontColor(dtPage.arrDesign[nKeyNo].nFontColorCode);
                        string strBackColor = GetStrBackColor(dtPage.arrDesign[nKeyNo].nBackColorCode);

                        int nFontSize = dtPage.arrDesign[nKeyNo].nFontSize;

                        JsonObjectCollection jsonObject = new JsonObjectCollection();
                        // The PLU number is written as typeId, productId and productShortCode
                        // alike. The department comes from the image entry of the same key.
                        jsonObject.Add(new JsonNumericValue("categoryId", nCategoryNo));
                        jsonObject.Add(new JsonNumericValue("page", nPageNo));
                        jsonObject.Add(new JsonNumericValue("typeId", nPlu));
                        jsonObject.Add(new JsonNumericValue("productId", nPlu));
                        jsonObject.Add(new JsonNumericValue("productShortCode", nPlu));
                        jsonObject.Add(new JsonNumericValue("departmentId", dtPage.arrImgName[nKeyNo].nDepart));
                        jsonObject.Add(new JsonStringValue("type", "PRODUCT"));
                        jsonObject.Add(new JsonStringValue("name", strproductName));
                        jsonObject.Add(new JsonStringValue("imgName", imgName));
                        // "i" carries the key index that Interprete4Upload uses to put the key
                        // back into arrPlu and arrDesign. "x" and "y" are the column and the row,
                        // and every key is 1 by 1.
                        jsonObject.Add(new JsonNumericValue("i", nKeyNo));
                        jsonObject.Add(new JsonNumericValue("h", 1));
                        jsonObject.Add(new JsonNumericValue("w", 1));
                        jsonObject.Add(new JsonNumericValue("x", i));
                        jsonObject.Add(new JsonNumericValue("y", j));
                        jsonObject.Add(new JsonBooleanValue("isImgUpdate", true));
                        jsonObject.Add(new JsonNumericValue("fontSize", nFontSize));
                        jsonObject.Add(new JsonStringValue("backgroundColor", strBackColor.ToString()));
                        jsonObject.Add(new JsonStringValue("fontColor", strFontColor.ToString()));
                        jsonObject.Add(new JsonBooleanValue("moved", false));

                        jArrCollection.Add(jsonObject);
                    }

                    nKeyNo += 1;
                }
            }
        }

        //색상 코드 
        private static string GetStrBackColor(int nColorCode)
        {
            // Codes outside the listed cases fall back to "#FFFFFF", which GetBackColorNo maps to
            // 1.
            switch ((KeyBackColor)nColorCode)
            {
                case KeyBackColor.White:
                    return "#FFFFFF";
                case KeyBackColor.Gray:
                    return "#808080";
                case KeyBackColor.Sky:
                    return "#99CCFF";
                case KeyBackColor.Blue1:
                    return "#0099FF";
                case KeyBackColor.Blue2:
                    return "#1F80E2";
                case KeyBackColor.Green:
                    return "#CCFF99";
                case KeyBackColor.Orange:
                    return "#FFCC99";
                case KeyBackColor.Pink:
                    return "#FF99CC";
                case KeyBackColor.Purple:
                    return "#CC99FF";
                default:
                    return "#FFFFFF"; //WHITE
            }
        }

        private static byte GetBackColorNo(string strColorCode)
        {
            // Matches exactly and case-sensitively against the strings GetStrBackColor produces.
            // "#ffffff" or any other text falls to the default of 1, the number that "#FFFFFF"
            // also gets.
            switch (strColorCode)
            {
                case "#FFFFFF":
                    return 1;
                case "#808080":
                    return 2;
                case "#99CCFF":
                    return 3;
                case "#0099FF":
                    return 4;
                case "#1F80E2":
                    return 5;
                case "#CCFF99":
                    return 6;
                case "#FFCC99":
                    return 7;
                case "#FF99CC":
                    return 8;
                case "#CC99FF":
                    return 9;
                default:
                    return 1; //WHITE
            }
        }

        //폰트 색상 
        //#000000   | black
        //#FFFF00   | Yllow
        //#FF0000   | Red
        //#0000FF   | Blue
        //#00FFFF   | Cyan
        //#008000   | Green
        //#FF00FF   | Magenta
        //#FFFFFF   | White
        private static string GetStrFontColor(int nColorCode)
        {
            // Codes outside the listed cases fall back to black, "#000000". Gray uses "#808080"
            // here and in the background table.
            switch ((KeyFontColor)nColorCode)
            {
                case KeyFontColor.Black:
                    return "#000000";
                case KeyFontColor.Red:
                    return "#FF0000";
                case KeyFontColor.Green:
                    return "#008000";
                case KeyFontColor.Blue:
                    return "#0000FF";
                case KeyFontColor.Yellow:
                    return "#FFFF00";
                case KeyFontColor.Cyan:
                    return "#00FFFF";
                case KeyFontColor.Magenta:
                    return "#FF00FF";
                case KeyFontColor.White:
                    return "#FFFFFF";
                case KeyFontColor.Gray:
                    return "#808080";
                default:
                    return "#000000";
            }
        }
        private static byte GetFontColorNo(string strColorCode)
        {
            // Reverses GetStrFontColor for the nine strings it produces, matching exactly and
            // case-sensitively. Any other text, including lowercase hex, yields 1, the number for
            // "#000000".
            switch (strColorCode)
            {
                case "#000000":
                    return 1;
                case "#FF0000":
                    return 2;
                case "#008000":
                    return 3;
                case "#0000FF":
                    return 4;
                case "#FFFF00":
                    return 5;
                case "#00FFFF":
                    return 6;
                case "#FF00FF":
                    return 7;
                case "#FFFFFF":
                    return 8;
                case "#808080":
                    return 9;
                default:
                    return 1;
            }
        }
        #endregion

        public static Zaldetor.Scale.Data.Structure.Origin Make4Upload(List<IData> sendData, ref int nResult
                          )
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

        #endregion

        #region - Recv - 
        public static IData[] RecvData(object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            IData[] rtnData = null;
            int nWorkType = 0;
            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            // WorkTypes not listed return null and leave nResultOfParse untouched.
            switch (nWorkType)
            {
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_NEW_DVIC:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_AVOW_DVIC:
                    rtnData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);
                    // CL8000 은 Key8000 으로 물었으니 Key8000 으로 돌려준다.
                    if (((EvleTroClient)scaleConnect).BackupSendData.arrData[0] is Key8000)
                        rtnData = new IData[] { ToKey8000(rtnData[0] as Zaldetor.Scale.Data.Structure.Key) };
                    break;
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_DOWNLOAD:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_CONFIG_MODE:
                case (int)ScaleDevice.BgWorkType.BG_WORK_TYPE_RUN_NORMAL:
                    // Because btRecvBuffer is typed object, this call binds to
                    // Interprete4Download(object), which returns one new Key, and not to the
                    // string overload.
                    rtnData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = 1;
                    break;

                default:
                    break;
            }

            return rtnData;
        }

        public static IData Interprete4Download(string jsonBuffer)
        {
            return null;
        }

        public static IData[] Interprete4Upload(object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse)
        {
            string strTestBuffer = recvJsonData.ToString();
            // The reply must be a JSON array of key objects in the form AddJsonObject writes. Text
            // that is not an array throws from JArray.Parse.
            JArray recvJArr = JArray.Parse(strTestBuffer);
            Zaldetor.Scale.Data.Structure.Key dtKeypad = new Zaldetor.Scale.Data.Structure.Key();
            // MakeKeyData gives 99 categories of 99 pages, so categoryId and page can each address
            // at most 99. Every key starts empty, and only keys present in the reply are filled.
            MakeKeyData(ref dtKeypad);

            // The rebuilt keypad always gets style 1, sub data 4 and number 1, whatever grid the
            // JSON came from. Style 1 is the 4 by 7 grid in SetRowAndCol.
            dtKeypad.nSelfMetrixType = 1;
            dtKeypad.SetSubData(4);
            dtKeypad.nNo = 1;

            foreach (JObject jsonObj in recvJArr)
            {
                // Entries whose productId text is empty are skipped before any field is converted.
                if (jsonObj["productId"].ToString().Equals(""))
                {
                    continue;
                }

                int nCategoryStart = Convert.ToInt32(jsonObj["categoryId"]);
                // productId must fit in 0..65535, and page and i must not be negative; otherwise
                // Convert throws OverflowException out of this method.
                UInt16 nplu = Convert.ToUInt16(jsonObj["productId"]);
                UInt32 nPage = Convert.ToUInt32(jsonObj["page"]);
                UInt32 nKeyNo = Convert.ToUInt32(jsonObj["i"]);

                // The 1-based categoryId and page are checked against both parallel arrays before
                // indexing, and the key index against both per-key arrays. An out-of-range entry
                // is therefore dropped without touching the keypad.
                if (nCategoryStart < 1
                    || nCategoryStart > dtKeypad.arrPLUCategory.Length
                    || nCategoryStart > dtKeypad.arrFunctionPage.Length)
                {
                    continue;
                }

                var functionPage = dtKeypad.arrFunctionPage[nCategoryStart - 1];
                var pluCategory = dtKeypad.arrPLUCategory[nCategoryStart - 1];

                if (nPage < 1
                    || nPage > functionPage.arrFunction.Length
                    || nPage > pluCategory.arrPLUPage.Length)
                {
                    continue;
                }

                var pluPage = pluCategory.arrPLUPage[nPage - 1];

                if (nKeyNo >= pluPage.arrDesign.Length
                    || nKeyNo >= pluPage.arrPlu.Length)
                {
                    continue;
                }

                //----------plu--------------
                if (nplu != 0)
                    dtKeypad.arrPLUCategory[nCategoryStart - 1].blUseCategory = true;
                //---------------------------

                dtKeypad.arrFunctionPage[nCategoryStart - 1].arrFunction[nPage - 1] = 65535;

                // Convert.ToByte throws OverflowException for a fontSize above 255.
                byte fontSize = Convert.ToByte(jsonObj["fontSize"]);
                string backgroundColor = jsonObj["backgroundColor"].ToString();
                string fontColor = jsonObj["fontColor"].ToString();

                #region -KeyPAd- 
                // Colours arrive as hex strings and are turned back into codes by the reverse
                // tables. The key size is always set to 1.
                dtKeypad.arrPLUCategory[nCategoryStart - 1].arrPLUPage[nPage - 1].arrDesign[nKeyNo].nBackColorCode = GetBackColorNo(backgroundColor);
                dtKeypad.arrPLUCategory[nCategoryStart - 1].arrPLUPage[nPage - 1].arrDesign[nKeyNo].nFontColorCode = GetFontColorNo(fontColor);
                dtKeypad.arrPLUCategory[nCategoryStart - 1].arrPLUPage[nPage - 1].arrDesign[nKeyNo].nFontSize = fontSize;
                dtKeypad.arrPLUCategory[nCategoryStart - 1].arrPLUPage[nPage - 1].arrDesign[nKeyNo].nKeySize = 1;

                dtKeypad.arrPLUCategory[nCategoryStart - 1].arrPLUPage[nPage - 1].arrPlu[nKeyNo] = nplu;
                #endregion
            }

            nResultOfParse = 1;
            Zaldetor.Scale.Data.Structure.Key[] ScDTParsing = new Zaldetor.Scale.Data.Structure.Key[1];
            ScDTParsing[0] = dtKeypad;

            return ScDTParsing;
        }

        private static void MakeKeyData(ref Zaldetor.Scale.Data.Structure.Key keyData)
        {
            // Functions array로 만들기
            keyData.arrFunctionPage = new Zaldetor.Scale.Data.Structure.KeyFunctionPage[99];

            for (int i = 0; i < 99; i++)
            {
                keyData.arrFunctionPage[i] = new Zaldetor.Scale.Data.Structure.KeyFunctionPage();
            }

            // PLU Array로 만들기
            keyData.arrPLUCategory = new Zaldetor.Scale.Data.Structure.KeyPLUCategory[99];

            for (int i = 0; i < 99; i++)
            {
                keyData.arrPLUCategory[i] = new Zaldetor.Scale.Data.Structure.KeyPLUCategory();

                // 페이지 Array로 만들기
                keyData.arrPLUCategory[i].arrPLUPage = new KeyPLUPage[99];

                for (int j = 0; j < 99; j++)
                {
                    keyData.arrPLUCategory[i].arrPLUPage[j] = new KeyPLUPage();
                }
            }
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
            string strTestBuffer = jsonBuffer.ToString();
            // The reply is parsed only to require a JSON array. Its contents are ignored, and a
            // single new Key is returned.
            JArray recvJArr = JArray.Parse(strTestBuffer);
            return new IData[] { new Zaldetor.Scale.Data.Structure.Key() };
        }
        #endregion
    }
}
