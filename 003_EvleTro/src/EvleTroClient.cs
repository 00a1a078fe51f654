/*
 * Turns each SendData request from the application into one HTTP call against a scale's REST
 * endpoints and reports the outcome through callbacks. SendData looks at the work type and at the
 * runtime type of the first item in arrData, which GetTypeToString maps to a resource path. The
 * Proc methods then pick the HTTP method, build the URL with the make*Url helpers and take the
 * body from GetJsonDeleteData or the caller's jsonData. They hand all three to makeThreadAndStart,
 * which runs each request on its own new thread in StartDelegateThread, and the handler's result
 * and a 1/0 success flag go to the data callback. SendData therefore returns before any request
 * finishes, and requests issued together may complete in any order.
 */
using Zaldetor;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace EvleTro
{
    using Newtonsoft.Json.Linq;
    using System.Net.Http;
    using System.Threading;
    /// <summary>
    /// HTTP통신 클라이언트
    /// </summary>
    public class EvleTroClient : ScaleDevice, IConnect
    {
        /// <summary>
        /// Performs the actual HTTP exchanges. It is created once in the constructor from the
        /// scale's IP, port and sendCount and is shared by every worker thread that
        /// makeThreadAndStart starts.
        /// </summary>
        public EvleTroHandler mHTTPHandler { get; set; }

        /// <summary>
        /// Kept for makeUploadUrl, which reads the IP and port from here to build the absolute
        /// labelFiles URL; makeImageURL takes them from mHTTPHandler instead.
        /// </summary>
        public HTTPScaleInfo mHttpScaleInfo { get; set; }

        /// <summary>
        /// Serves both as recvFrom.Type and as the state code that Open reports, so STATE.StateText
        /// must have an entry at index 4.
        /// </summary>
        public const int Code = 4;
        public const string Name = "CLIENT";

        /// <summary>
        /// Work types (SendData.WorkType) and the success result, as the Lordedor handlers name
        /// them; the numbers are those of DATA_TYPE.
        /// </summary>
        public const int WORK_DOWNLOAD_DEFAULT = DATA_TYPE.HTTP_DOWNLOAD_DATA;
        public const int WORK_UPLOAD_WAITTIME = DATA_TYPE.HTTP_UPLOAD;
        public const int WORK_UPLOAD = DATA_TYPE.HTTP_UPLOAD_ALL;
        public const int WORK_DELETE_SELECTED = DATA_TYPE.HTTP_DELETE;
        public const int WORK_DELETE_ALL = DATA_TYPE.HTTP_DELETE_BATCH;
        /// <summary>
        /// StartDelegateThread passes 1 to the data callback when the status is 200 OK and 0
        /// otherwise, so this is the value receivers compare against.
        /// </summary>
        public const int RESULT_SUCCESS = 1;
        

        /// <summary>
        /// 클라이언트에서 수신 받기 위한 외부 클래스 콜백 정의
        /// </summary>
        private DataReceiveDelegate m_dgtCallBackRecvState = null;
        /// <summary>
        /// Receives every request's outcome from the worker threads. It is invoked on those
        /// threads, not on the caller's, so a receiver that touches UI or shared state has to
        /// marshal or lock on its own.
        /// </summary>
        private HTTPDataReceiveDelegate m_dgtCallBackRecvData = null;

        /// <summary>
        /// Set true by every SendData call whether or not a request succeeds, and cleared by Close.
        /// IsOpen reports only this flag, not whether the scale can be reached.
        /// </summary>
        public bool isConnected = false;

        /// <summary>
        /// One instance identifies this scale in every callback. It is filled in the constructor
        /// and refreshed in Open, and all worker threads pass the same object.
        /// </summary>
        private RecvFrom recvFrom = new RecvFrom();

        /// <summary>
        /// EvleTroClient 생성자
        /// </summary>
        /// <param name="nId">식별자</param>
        /// <param name="nProtocol">프로토콜</param>
        /// <param name="scaleInfo">저울 정보 (IP, Port)</param>
        public EvleTroClient(int nId, PROTOCOL_TYPE nProtocol, HTTPScaleInfo scaleInfo, DataReceiveDelegate dgtStateToApp, HTTPDataReceiveDelegate dgtHTTPRecvToApp)
        {
            int ret = GetScaleOfModel(scaleInfo.nModel, scaleInfo.strVer, nProtocol);
            // sendCount becomes the page size in every paged read URL built by makeUploadAllUrl,
            // e.g. size=50 when sendCount is 50.
            mHTTPHandler = new EvleTroHandler(nId, scaleInfo.strIP, scaleInfo.nPort, scaleInfo.sendCount);
            mHttpScaleInfo = scaleInfo;

                // ServicePointManager.DefaultConnectionLimit is process-wide. Raising it lets the
                // many threads started by makeThreadAndStart hold concurrent connections to the
                // same host instead of queuing behind the low default per-host limit.
                System.Net.ServicePointManager.DefaultConnectionLimit = 100000;

            // Open later overwrites these with the handler's Id, Ip and Port, which come from the
            // same nId and scaleInfo.
            recvFrom.Id = nId;
            recvFrom.Name = scaleInfo.strIP;
            recvFrom.Port = scaleInfo.nPort;
            // Both setters ignore null, so a null delegate leaves its field at null rather than
            // failing here.
            SetCallBackRecvState(dgtStateToApp);
            SetCallBackRecvDataHTTP(dgtHTTPRecvToApp);
        }

        /// <summary>
        /// 서버로 데이터를 전송한다.
        /// </summary>
        /// <param name="iData"></param>
        /// <returns></returns>
        public override int SendData(IData iData)
        {


            // The flag is set before the work type is examined, so even an unknown work type makes
            // IsOpen true and lets Close reach the handler.
            isConnected = true;
            int ret = (int)ERROR_CODE.ERROR;
            // A direct cast: any IData that is not a SendData throws InvalidCastException here
            // instead of returning ERROR.
            SendData sd = (SendData)iData;
            List<IData> arrData = sd.arrData;

            

            // ERROR is returned only when there is no handler. Otherwise OK comes back as soon as
            // the request thread is started, and the HTTP result arrives later through the data
            // callback.
            if (mHTTPHandler != null)
            {
                string strUrl = "";
                string strJson = "";
                string strType = "";

                // Most branches read arrData[0] to decide the resource, so arrData must hold at
                // least one item; an empty list throws ArgumentOutOfRangeException.
                switch (sd.WorkType)
                {
                    case DATA_TYPE.HTTP_UPLOAD_ONE:
                        ProcUploadOne(sd);
                        break;
                    case DATA_TYPE.HTTP_UPLOAD:
                        ProcUpload(sd);
                        break;
                    //report delete
                    case DATA_TYPE.HTTP_UPLOAD_ALL:
                        // Report_delete maps to "transactions" and Parameter8000 to
                        // "/parameterMatch". Every other type is treated as a paged GET by
                        // ProcUploadAll.
                        strType = GetTypeToString(sd.arrData[0]);
                        if (strType == "transactions")
                        {
                            // No branch in GetJsonDeleteData matches "transactions", so the DELETE
                            // to transactions/all carries an array with nothing added to it.
                            strJson = GetJsonDeleteData(strType, arrData);
                            strUrl = string.Format("{0}/all", strType);
                            makeThreadAndStart(strUrl, HttpMethod.Delete, strJson);
                        }
                        //core, manual control이 HTTP와 같이 사용하기 위해 추가
                        else if (strType == "/parameterMatch")
                        {
                            // The body is built from two fixed fields instead of from arrData, and
                            // it is POSTed to /parameterMatch/all.
                            JsonObjectCollection colObj = new JsonObjectCollection();
                            colObj.Add(new JsonStringValue("id", "dealer"));
                            colObj.Add(new JsonStringValue("userPwd", "<PASSWORD>"));
                            strUrl = string.Format("{0}/all", strType);
                            string jsonData = colObj.ToString();
                            makeThreadAndStart(strUrl, HttpMethod.Post, jsonData);
                        }
                        else
                        {
                            // Falls back to a GET of a page derived from the first item, for
                            // example user/list?page=2&size=50 for a Clerk with nNo 2 and
                            // sendCount 50.
                            ProcUploadAll(sd);
                        }
                        break;


                    // Despite the name, ProcDownloadData sends data to the scale: it POSTs or PUTs
                    // JSON, or uploads a local file as multipart.
                    case DATA_TYPE.HTTP_DOWNLOAD_DATA:
                        ProcDownloadData(sd);
                        break;
                    case DATA_TYPE.HTTP_DELETE:
                        ProcDelete(sd);
                        break;
                    case DATA_TYPE.HTTP_DELETE_BATCH:
                        // Both the path and the body come from the list. Transactions go to
                        // transactions/all and every other type goes to {type}/all/1, e.g.
                        // departments/all/1 with a body listing department numbers.
                        strType = GetTypeToString(sd.arrData[0]);
                        strJson = GetJsonDeleteData(strType, arrData);
                        if (strType == "transactions")
                        {
                            strUrl = string.Format("{0}/all", strType);
                        }
                        else
                        {
                            strUrl = string.Format("{0}/all/1", strType);
                        }
                        makeThreadAndStart(strUrl, HttpMethod.Delete, strJson);
                        break;

                    default:
                        break;
                }
                ret = (int)ERROR_CODE.OK;
            }
            return ret;
        }

        /// <summary>
        /// Reads from the scale. labelFiles is routed to the file-download path by passing
        /// "labelFiles" as the file path with no method; every other type becomes a GET of the URL
        /// returned by makeUploadUrl.
        /// </summary>
        private void ProcUpload(SendData sendData)
        {
            string strDataType = GetTypeToString(sendData.arrData[0]);
            string strUrl = makeUploadUrl(strDataType, sendData);
            
            if (strDataType.Equals("labelFiles"))
            {
                makeThreadAndStart(strUrl, null, null, "labelFiles");
            }
            else
            {
                makeThreadAndStart(strUrl, HttpMethod.Get, null);
            }
        }

        private void ProcConnectTestBeforeComm()
        {
            makeThreadAndStart($"scale-version/clworks", HttpMethod.Get, null);
        }

        /// <summary>
        /// Every item type uses GET here, and the path and paging come entirely from
        /// makeUploadAllUrl.
        /// </summary>
        private void ProcUploadAll(SendData sendData)
        {
            string url = "";
            url = makeUploadAllUrl(sendData);

            makeThreadAndStart(url, HttpMethod.Get, null);
        }

        private void ProcUploadOne(SendData sendData)
        {
            string url = "";
            string strdataType = GetTypeToString(sendData.arrData[0]);
            switch (strdataType)
            {
                case "keypadSize":
                    // A KeyPadSize item with nCol 4 and nRow 3 becomes
                    // keypadTypes/keypadSize?col=4&row=3.
                    url = makeKeyPadSizeURL(sendData);
                    break;
                case "scale-version/clworks":
                    break;
                default:
                    break;
            }

            makeThreadAndStart(url, HttpMethod.Get, null);
        }

        /// <summary>
        /// Deletes on the scale with DELETE. Image and label deletions go to /fileUpload/ with a
        /// body naming the file. All other types go to {type}/list with a body listing their keys,
        /// e.g. origins/list with the origin numbers.
        /// </summary>
        private void ProcDelete(SendData sendData)
        {
            string strDataType = GetTypeToString(sendData.arrData[0]);
            List<IData> arrData = sendData.arrData;
            string strJson = "";
            string url = "";
            HttpMethod method = HttpMethod.Delete;

            // Label deletions also take this branch; their file name comes from the Label_info.
            if (strDataType.Equals("plu_img") || strDataType.Equals("category_img") || strDataType.Equals("label"))
            {
                // The as-cast yields null for a Label_info. That is why the ternary below reads
                // the label's strName first and calls GetFileName only for the image types.
                Plu_image plu_img = sendData.arrData[0] as Plu_image;
                string filename = strDataType.Equals("label")
                    ? (sendData.arrData[0] as Label_info).strName
                    : plu_img.GetFileName();
                // Path.GetFileName strips any directory so only the bare name remains, e.g.
                // img/a.png becomes a.png.
                string ffilename = Path.GetFileName(filename);

                string imgUrl = makeImageURL(ffilename, strDataType);

                //checkSum을 위해 메소드 실행 순서가 중요함.
                url = string.Format("/fileUpload/");

                // GetJsonDeleteData builds a {fileName, type} object for plu_img and category_img
                // from the item's strName. For label it has no branch and returns an array with
                // nothing added.
                strJson = GetJsonDeleteData(strDataType, arrData);
            }
            else
            {
                // string.Format on a string with no placeholders returns it unchanged, so the path
                // is e.g. tare/list.
                url = string.Format(strDataType + "/list");
                strJson = GetJsonDeleteData(strDataType, arrData);
            }
            makeThreadAndStart(url, method, strJson);
        }

        /// <summary>
        /// Sends data to the scale. The method defaults to POST, parameter and /setupScaleInfo use
        /// PUT, and the body is usually the caller's preformatted jsonData. For file types the
        /// local path is passed to makeThreadAndStart as filePath, which makes the worker send a
        /// multipart upload instead of JSON.
        /// </summary>
        private void ProcDownloadData(SendData sendData)
        {
            string strDataType = GetTypeToString(sendData.arrData[0]);
            List<IData> arrData = sendData.arrData;
            HttpMethod method = HttpMethod.Post;
            // parameter is the path for a ScrollMsg with a nonzero nWaitTime. That type takes the
            // default branch below, so the PUT goes to parameter/bulk.
            if (strDataType.Equals("parameter") || strDataType.Equals("/setupScaleInfo")) method = HttpMethod.Put;

            string url = "";
            string strJson = "";
            string filename = "";
            string ffilename = "";

            switch(strDataType)
            {
                case "products":
                    strJson = sendData.jsonData;
                    // Products use the custom bulk endpoint with the caller's JSON, i.e.
                    // products/bulk/custom.
                    url = strDataType + $"/bulk/custom";
                    break;
                case "plu_img":
                case "category_img":
                    Plu_image img = arrData[0] as Plu_image;
                    // filename keeps the full local path for the upload, while only its last
                    // segment goes into the URL's fileName query.
                    filename = img.GetFileName();
                    ffilename = Path.GetFileName(filename);
                    url = makeImageURL(ffilename, strDataType);
                    break;
                case "label":
                    Label_info label_info = arrData[0] as Label_info;
                    filename = label_info.strName;
                    // For labels the file that is read is strName, while the name sent in the URL
                    // is strFormName, so the name stored on the scale can differ from the local
                    // file name.
                    ffilename = label_info.strFormName;
                    url = makeImageURL(ffilename, strDataType);
                    break;
                case "movie":
                    // A slide show's file or a movie (MovieFile): both name their file.
                    IFilePath slideShow = arrData[0] as IFilePath;
                    filename = slideShow.GetFileName();
                    ffilename = Path.GetFileName(filename);
                    // makeImageURL turns "movie" into type=MOVIE for both slide shows and movies.
                    url = makeImageURL(ffilename, strDataType);
                    break;
                case "keypadSize":
                    method = HttpMethod.Get;
                    KeyPadSize keypadSize = arrData[0] as KeyPadSize;
                    int col = keypadSize.nCol;
                    int row = keypadSize.nRow;
                    break;

                case "keypads":
                    // "UiRefresh" in jsonData is a marker. Instead of sending keys, a POST with an
                    // empty body goes to keypads/success. jsonData must not be null here, since
                    // Equals is called on it.
                    if(sendData.jsonData.Equals("UiRefresh"))
                    {
                        url = strDataType + $"/success";
                    }
                    else
                    {
                        Key key = arrData[0] as Key;
                        strJson = sendData.jsonData;
                        url = strDataType ?? "";
                        // The request goes to keypads/ with the trailing slash, carrying the
                        // caller's JSON as body.
                        url = string.Format(strDataType + "/");
                    }
                    break;
                case "/parameterMatch":
                    strJson = sendData.jsonData;
                    url = strDataType;
                    break;

                case "/setupScaleInfo":
                    strJson = sendData.jsonData;
                    // Results in /setupScaleInfo/bulk, sent with the PUT chosen above; the leading
                    // slash comes from GetTypeToString.
                    url = strDataType + $"/bulk";
                    break;
                default:
                    // Any other type follows the same pattern: "UiRefresh" posts an empty body to
                    // {type}/success, and otherwise the JSON goes to {type}/bulk, e.g.
                    // departments/bulk.
                    if(sendData.jsonData.Equals("UiRefresh"))
                    {
                        url = strDataType + $"/success";
                    }
                    else
                    {
                        strJson = sendData.jsonData;
                        url = strDataType + $"/bulk";
                    }
                    break;
            }
            // filename is empty for every JSON case, which makes StartDelegateThread send JSON. A
            // non-empty path makes it upload that file as multipart.
            makeThreadAndStart(url, method, strJson, filename);
        }

        /// <summary>
        /// Starts one background request per call and returns at once. Nothing joins or tracks the
        /// thread, so callers learn the result only through the data callback. The arguments travel
        /// in an object array because ParameterizedThreadStart takes one object, and
        /// StartDelegateThread reads them back by index. The order must stay in step: 0 URI, 1
        /// method, 2 body, 3 file path, 4 thread.
        /// </summary>
        private void makeThreadAndStart(
            string strRequestURI,
            HttpMethod method,
            string strJsonData,
            string filePath = "")
        {
            object[] param = new object[]
            {
                strRequestURI,
                method,
                strJsonData,
                filePath,
                null
            };

            Thread workerThread = new Thread(StartDelegateThread);

            // The thread reference can be stored only after the Thread exists, so slot 4 is filled
            // between construction and Start; the worker reads it back from slot 4.
            param[4] = workerThread;

            workerThread.Start(param);
        }

        /// <summary>
        /// Returns a relative path for most types and an absolute URL for labelFiles. An
        /// unrecognized type yields an empty string.
        /// </summary>
        private string makeUploadUrl(string strDataType, SendData sendData)
        {
            if (strDataType.Equals("scale-version/clworks"))
            {
                return string.Format($"{strDataType}");
            }
            else if (strDataType.Equals("label"))
            {
                // jsonData carries a range as "min_max", e.g. "1_20" becomes
                // setupLabel/labelList?min=1&max=20. Without an underscore strId[1] is out of
                // range and this throws IndexOutOfRangeException.
                string id = sendData.jsonData;
                string[] strId = id.Split('_');

                return string.Format($"setupLabel/labelList" +
                                     $"?" +
                                     $"min={strId[0]}" +
                                     $"&" +
                                     $"max={strId[1]}");
            }
            else if (strDataType.Equals("labelFiles"))
            {
                string strIP = mHttpScaleInfo.strIP;
                int nPort = mHttpScaleInfo.nPort;

                // 라벨 파일 명
                IData[] arrList = sendData.arrData.ToArray();
                // Only the first item's strName is used. StartDelegateThread later parses this
                // absolute URL, and its Path.GetFileName takes this last segment as the label file
                // name.
                Upload_Label_info_8000 _label = arrList[0] as Upload_Label_info_8000;

                string fileName = _label.strName;

                return string.Format($"http://{strIP}:{nPort}/labelFiles/{fileName}");
            }
            else if (strDataType.Equals("parameter"))
            {
                return string.Format($"parameter/slideshow");
            }
            return "";
        }

        /// <summary>
        /// Builds the GET path for a paged read. The page number is the first item's number from
        /// GetUploadNo and the page size is the handler's sendCount, e.g. a Clerk with nNo 3 and
        /// sendCount 50 gives user/list?page=3&amp;size=50.
        /// </summary>
        private string makeUploadAllUrl(SendData sendData)
        {
            int nNo = (int)GetUploadNo(sendData.arrData);
            string strDataType = GetTypeToString(sendData.arrData[0]);

            if (strDataType.Equals("user"))
            {
                return string.Format($"{strDataType}/list" +
                                     $"?" +
                                     $"page={nNo}" +
                                     $"&" +
                                     $"size={mHTTPHandler.sendCount}");
            }
            else if (strDataType.Equals("keypads"))
            {
                // keypads ignores paging and fetches keypads/info.
                return string.Format($"{strDataType}/info");
            }
            else if (strDataType.Equals("products"))
            {
                // Products also pass a sort key, e.g. products?page=0&size=50&sort=productId.
                return string.Format($"{strDataType}" +
                                     $"?" +
                                     $"page={nNo}" +
                                     $"&" +
                                     $"size={mHTTPHandler.sendCount}" +
                                       $"&" +
                       $"sort=productId");

            }
            //core, manual control 때문에 추가
            else if (strDataType.Equals("/parameterMatch"))
            {
                return string.Format($"{strDataType}/all");
            }
            else if(strDataType.Equals("/setupScaleInfo"))
            {
                // Here the number is a record id taken from SparSaleScreenSetting.nId, e.g.
                // /setupScaleInfo/7 for nId 7.
                return string.Format($"{strDataType}/{nNo}");
            }
            else
            {
                // Any other type, including the report paths, uses the plain page and size form,
                // e.g. transactions/report/plu?page=0&size=50. A type with no case in GetUploadNo
                // gets page 0.
                return string.Format($"{strDataType}" +
                                     $"?" +
                                     $"page={nNo}" +
                                     $"&" +
                                     $"size={mHTTPHandler.sendCount}");
            }
        }

        /// <summary>
        /// From ProcUploadOne strDataType is "keypadSize", giving
        /// keypadTypes/keypadSize?col=..&amp;row=... Because of the as-cast, a first item that is
        /// not a KeyPadSize throws NullReferenceException on nCol.
        /// </summary>
        private string makeKeyPadSizeURL(SendData sendData)
        {
            string strDataType = GetTypeToString(sendData.arrData[0]);
            IData[] arrList = sendData.arrData.ToArray();
            KeyPadSize key = sendData.arrData[0] as KeyPadSize;

            int col = key.nCol;
            int row = key.nRow;
            return string.Format($"keypadTypes/{strDataType}" +
                                    $"?" +
                                    $"col={col}" +
                                    $"&" +
                                    $"row={row}");
        }

        private string makeImageURL(string fileName, string strType)
        {
            if (strType.Equals("plu_img"))
            {
                strType = "PRODUCT";
            }
            else if (strType.Equals("category_img"))
            {
                strType = "CATEGORY";
            }
            else if (strType.Equals("label"))
            {
                strType = "LABEL";
            }
            else if (strType.Equals("movie"))
            {
                strType = "MOVIE";
            }

            return string.Format($"http://{mHTTPHandler.Ip}:{mHTTPHandler.Port}" +
                                    $"/fileUpload/" +
                                    $"?" +
                                    $"fileName={fileName}" +
                                    $"&" +
                                    $"type={strType}");
        }

        private string makeJsonData(int nDataType, List<IData> sendList, HttpMethod method)
        {
            string strJson = "";
            if (method == HttpMethod.Get)
            {

            }
            else if (method == HttpMethod.Post)
            {

            }
            else if (method == HttpMethod.Delete)
            {

            }

            return strJson;
        }

        /// <summary>
        /// Serializes a list into a JSON array of objects, one per item, with field names chosen by
        /// the numeric data type. Each case casts every item to one fixed type, so a mixed list
        /// throws InvalidCastException, and an unlisted type code returns the array with nothing
        /// added.
        /// </summary>
        private string GetJsonPostData(int nDataType, List<IData> sendList)
        {
            JsonArrayCollection arrSendList = new JsonArrayCollection();

            switch (nDataType)
            {
                case 12:
                    //departments setupPlu/departments/bulk/Department[20]
                    foreach (var iData in sendList.ToArray())
                    {
                        Depart depart = (Depart)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", depart.nNo));
                        jsonObj.Add(new JsonStringValue("name", depart.strName));
                        jsonObj.Add(new JsonNumericValue("speedKey", depart.nSpeedKey));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 17:
                    //origins	setupPlu/origins/bulk/Origin
                    foreach (var iData in sendList.ToArray())
                    {
                        Origin origin = (Origin)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", origin.nNo));
                        jsonObj.Add(new JsonStringValue("name", origin.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 13:
                    //groups	setupPlu/groups/bulk/Group[20]
                    foreach (var iData in sendList.ToArray())
                    {
                        Group group = (Group)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", group.nNo));
                        jsonObj.Add(new JsonNumericValue("code", group.nNo));
                        jsonObj.Add(new JsonStringValue("name", group.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 19:
                    //barcodes	setupPlu/barcodes/bulk/Barcode
                    foreach (var iData in sendList.ToArray())
                    {
                        Barcode barcode = (Barcode)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", barcode.nNo));
                        jsonObj.Add(new JsonNumericValue("barcodeType", barcode.nType));
                        jsonObj.Add(new JsonNumericValue("formNo", barcode.nFormatNo));
                        jsonObj.Add(new JsonStringValue("format", barcode.strFormat));
                        jsonObj.Add(new JsonStringValue("name", barcode.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 15:
                    //saleMsg	setupPlu/saleMsg/bulk/Sale
                    foreach (var iData in sendList.ToArray())
                    {
                        SaleMsg saleMsg = (SaleMsg)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", saleMsg.nNo));
                        jsonObj.Add(new JsonStringValue("name", saleMsg.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 21:
                    //symbols	setupPlu/symbols/bulk/Symbol
                    foreach (var iData in sendList.ToArray())
                    {
                        Symbol symbol = (Symbol)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", symbol.nNo));
                        jsonObj.Add(new JsonStringValue("name", symbol.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 22:
                    //ingredients	setupPlu/ingredients/bulk/Ingredient
                    foreach (var iData in sendList.ToArray())
                    {
                        Ingredient ingredient = (Ingredient)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", ingredient.nNo));
                        jsonObj.Add(new JsonStringValue("name", ingredient.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 31:
                    //krTraceabilities	setupPlu/krTraceabilities/bulk
                    foreach (var iData in sendList.ToArray())
                    {
                        KTraceability ktrace = (KTraceability)iData;
                        // The slaughter date is packed as zero-padded year, month and day digits,
                        // e.g. year 1, month 2, day 3 gives 00010203.
                        string dummy = string.Format("{0:D4}{1:D2}{2:D2}", ktrace.nSlaughtYear, ktrace.nSlaughtMonth, ktrace.nSlaughtDay);

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", ktrace.nNo));
                        jsonObj.Add(new JsonStringValue("traceabilityId", ktrace.strTraceabilityID));
                        jsonObj.Add(new JsonStringValue("slaughterHouse", ktrace.strSlaughtHouse));
                        jsonObj.Add(new JsonStringValue("slaughterDate", dummy));
                        jsonObj.Add(new JsonNumericValue("krGradeId", ktrace.nGradeNo));
                        jsonObj.Add(new JsonStringValue("breed", ktrace.strBreed));
                        jsonObj.Add(new JsonStringValue("farmName", ktrace.strFarm));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 46:
                    //krGrade	setupPlu/krGrade/bulk
                    foreach (var iData in sendList.ToArray())
                    {
                        Ktrace_Grade ktrace_Grade = (Ktrace_Grade)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", ktrace_Grade.nNo));
                        jsonObj.Add(new JsonStringValue("gradeName", ktrace_Grade.strName));
                        jsonObj.Add(new JsonNumericValue("gradeOrder", ktrace_Grade.nOrder));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 48:
                    //krPart	setupPlu/krPart/bulk
                    foreach (var iData in sendList.ToArray())
                    {
                        Ktrace_Part ktrace_Part = (Ktrace_Part)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", ktrace_Part.nNo));
                        jsonObj.Add(new JsonStringValue("partName", ktrace_Part.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 34:
                    //krSlaughter	setupPlu/krSlaughter/bulk
                    foreach (var iData in sendList.ToArray())
                    {
                        Ktrace_slaught ktrace_slaught = (Ktrace_slaught)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", ktrace_slaught.nNo));
                        jsonObj.Add(new JsonStringValue("slaughterHouseName", ktrace_slaught.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                case 35:
                    //krUse	setupPlu/krUse/bulk
                    foreach (var iData in sendList.ToArray())
                    {
                        Ktrace_Use ktrace_Use = (Ktrace_Use)iData;

                        JsonObjectCollection jsonObj = new JsonObjectCollection();
                        jsonObj.Add(new JsonNumericValue("id", ktrace_Use.nNo));
                        jsonObj.Add(new JsonStringValue("useName", ktrace_Use.strName));

                        arrSendList.Add(jsonObj);
                    }
                    break;
                default:
                    break;
            }

            return arrSendList.ToString();
        }

        /// <summary>
        /// Builds the body for deletions. For most types it is a JSON array of the items' numbers
        /// in list order. Products use "depart-plu" strings, and the two image types return a
        /// single object naming the first item's file. A type string with no branch returns the
        /// array with nothing added, and each branch casts every item, so items of another type
        /// throw InvalidCastException.
        /// </summary>
        private string GetJsonDeleteData(string strDataType, List<IData> sendList)
        {
            JsonArrayCollection arrSendList = new JsonArrayCollection();

            if (strDataType.Equals("products")) //department number - plu number
            {
                foreach (var iData in sendList.ToArray())
                {
                    Plu plu = (Plu)iData;
                    // Products are keyed by department and PLU together, e.g. nDepart 1 and nPLU
                    // 25 give "1-25".
                    string strKey = string.Format("{0}-{1}", plu.nDepart, plu.nPLU);
                    arrSendList.Add(new JsonStringValue()
                    {
                        Value = strKey,
                    });
                }
            }
            else if (strDataType.Equals("barcodes"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Barcode barcode = (Barcode)iData;

                    arrSendList.Add(new JsonNumericValue(barcode.nNo));
                }
            }
            else if (strDataType.Equals("productCategories"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    CategoryName category = (CategoryName)iData;

                    arrSendList.Add(new JsonNumericValue(category.nNo));
                }
            }
            else if (strDataType.Equals("departments"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Depart depart = (Depart)iData;

                    arrSendList.Add(new JsonNumericValue(depart.nNo));
                }
            }
            else if (strDataType.Equals("group"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Group group = (Group)iData;

                    arrSendList.Add(new JsonNumericValue(group.nNo));
                }
            }
            else if (strDataType.Equals("origins"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Origin origin = (Origin)iData;

                    arrSendList.Add(new JsonNumericValue(origin.nNo));
                }
            }
            else if (strDataType.Equals("saleMsg"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    SaleMsg saleMsg = (SaleMsg)iData;

                    arrSendList.Add(new JsonNumericValue(saleMsg.nNo));
                }
            }
            else if (strDataType.Equals("symbol"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Symbol symbol = (Symbol)iData;

                    arrSendList.Add(new JsonNumericValue(symbol.nNo));
                }
            }
            else if (strDataType.Equals("tare"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Tare tare = (Tare)iData;

                    arrSendList.Add(new JsonNumericValue(tare.nNo));
                }
            }
            else if (strDataType.Equals("tax"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Tax tax = (Tax)iData;

                    arrSendList.Add(new JsonNumericValue(tax.nNo));
                }
            }
            else if (strDataType.Equals("storeInfo"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Store store = (Store)iData;

                    arrSendList.Add(new JsonNumericValue(store.nNo));
                }
            }
            else if (strDataType.Equals("user"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Clerk clerk = (Clerk)iData;

                    arrSendList.Add(new JsonNumericValue(clerk.nNo));
                }
            }
            else if (strDataType.Equals("setupPrice/works"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    PriceCorrection priceCorrection = (PriceCorrection)iData;

                    // Price corrections are keyed by nCode, the same field GetUploadNo reads for
                    // them.
                    arrSendList.Add(new JsonNumericValue(priceCorrection.nCode));
                }
            }
            else if (strDataType.Equals("slideshow"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    ScrollMsg msg = (ScrollMsg)iData;

                    arrSendList.Add(new JsonNumericValue(msg.nNo));
                }
            }
            else if (strDataType.Equals("category_img"))
            {
                CategoryImage categoryImage = new CategoryImage();
                IData[] arrList = sendList.ToArray();
                // Only the first item is sent and later items are ignored, so deleting two
                // category images takes two calls.
                categoryImage = arrList[0] as CategoryImage;

                string fileName = Path.GetFileName(categoryImage.strName);
                JObject obj = new JObject();
                obj.Add("fileName", fileName);
                obj.Add("type", "CATEGORY");

                return obj.ToString();
            }
            else if (strDataType.Equals("plu_img"))
            {
                Plu_image plu = new Plu_image();
                IData[] arrList = sendList.ToArray();
                // As with category images, only the first item is used and its name is reduced to
                // the bare file name.
                plu = arrList[0] as Plu_image;

                string fileName = Path.GetFileName(plu.strName);
                JObject obj = new JObject();
                obj.Add("fileName", fileName);
                obj.Add("type", "PRODUCT");

                return obj.ToString();
            }
            else if (strDataType.Equals("parameter"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Parameter8000 parameter = (Parameter8000)iData;

                    // Parameter8000 and SparSaleScreenSetting are keyed by nId rather than nNo.
                    arrSendList.Add(new JsonNumericValue(parameter.nId));
                }
            }
            else if (strDataType.Equals("/setupScaleInfo"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    SparSaleScreenSetting parameter = (SparSaleScreenSetting)iData;

                    arrSendList.Add(new JsonNumericValue(parameter.nId));
                }
            }
            else if (strDataType.Equals("krTraceability"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    KTraceability td = (KTraceability)iData;

                    arrSendList.Add(new JsonNumericValue(td.nNo));
                }
            }
            else if (strDataType.Equals("krGrade"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Ktrace_Grade kg = (Ktrace_Grade)iData;

                    arrSendList.Add(new JsonNumericValue(kg.nNo));
                }
            }
            else if (strDataType.Equals("krPart"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Ktrace_Part kp = (Ktrace_Part)iData;

                    arrSendList.Add(new JsonNumericValue(kp.nNo));
                }
            }
            else if (strDataType.Equals("krSlaughter"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Ktrace_slaught sl = (Ktrace_slaught)iData;

                    arrSendList.Add(new JsonNumericValue(sl.nNo));
                }
            }
            else if (strDataType.Equals("krUse"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Ktrace_Use ul = (Ktrace_Use)iData;

                    arrSendList.Add(new JsonNumericValue(ul.nNo));
                }
            }
            else if (strDataType.Equals("ingredient"))
            {
                foreach (var iData in sendList.ToArray())
                {
                    Ingredient igd = (Ingredient)iData;

                    arrSendList.Add(new JsonNumericValue(igd.nNo));
                }
            }
            return arrSendList.ToString();
        }

        /// <summary>
        /// Maps an item's exact runtime type to the resource path used in URLs. The test is type
        /// equality, so a subclass of a listed type is not matched and gets the empty string, like
        /// any unlisted type. Some types share a path: Key and Key8000 both give keypads, and
        /// SlideShow and MovieFile both give movie.
        /// </summary>
        private string GetTypeToString(IData data)
        {
            System.Type type = data.GetType();
            if (type == typeof(Depart)) return "departments";
            if (type == typeof(Plu)) return "products";
            if (type == typeof(Origin)) return "origins";
            if (type == typeof(Group)) return "group";
            if (type == typeof(SaleMsg)) return "saleMsg";
            if (type == typeof(Barcode)) return "barcodes";
            if (type == typeof(Tax)) return "tax";
            if (type == typeof(Symbol)) return "symbol";
            if (type == typeof(Tare)) return "tare";
            if (type == typeof(CategoryName)) return "productCategories";
            if (type == typeof(Plu_image)) return "plu_img";
            if (type == typeof(CategoryImage)) return "category_img";
            if (type == typeof(Label_info)) return "label";
            if (type == typeof(MovieFile)) return "movie";
            if (type == typeof(VersionInfo)) return "scale-version/clworks";
            if (type == typeof(Store)) return "storeInfo";
            if (type == typeof(Clerk)) return "user";
            if (type == typeof(Key) || type == typeof(Key8000)) return "keypads";
            if (type == typeof(KeyPadSize)) return "keypadSize";
            if (type == typeof(Upload_Label_info_8000)) return "labelFiles";
            if (type == typeof(PriceCorrection)) return "setupPrice/works";
            if (type == typeof(SlideShow)) return "movie";
            if (type == typeof(ScrollMsg))
            {
                // ScrollMsg is the only type whose path depends on its data: a nonzero nWaitTime
                // gives parameter and zero gives slideshow. That choice also changes the delete
                // body and the HTTP method used in ProcDownloadData.
                if ((data as ScrollMsg).nWaitTime != 0) return "parameter";
                else return "slideshow";
            }
            if (type == typeof(Report_scale)) return "transactions/report/scale";
            if (type == typeof(Report_plu)) return "transactions/report/plu";
            if (type == typeof(Report_depart)) return "transactions/report/department";
            if (type == typeof(Report_group)) return "transactions/report/group";
            if (type == typeof(Report_clerk)) return "transactions/report/clerk";
            if (type == typeof(Report_tax)) return "transactions/report/tax";
            if (type == typeof(Report_hourly)) return "transactions/report/hourly";
            if (type == typeof(Report_nonplu)) return "transactions/report/nonPlu";
            // Report_delete maps to the bare transactions path, which SendData extends to
            // transactions/all for deletions.
            if (type == typeof(Report_delete)) return "transactions";

            //core, manual control이 HTTP와 같이 사용하기 위해 추가
            if (type == typeof(Parameter8000)) return "/parameterMatch";

            // These two paths keep a leading slash, so URLs built from them start with one, e.g.
            // /setupScaleInfo/bulk.
            if (type == typeof(SparSaleScreenSetting)) return "/setupScaleInfo";

            if (type == typeof(KTraceability)) return "krTraceability";
            if (type == typeof(Ktrace_Grade)) return "krGrade";
            if (type == typeof(Ktrace_Part)) return "krPart";
            if (type == typeof(Ktrace_slaught)) return "krSlaughter";
            if (type == typeof(Ktrace_Use)) return "krUse";
            if (type == typeof(Ingredient)) return "ingredient";
            if (type == typeof(DateInfo)) return "dateTime";
            return "";
        }

        /// <summary>
        /// Returns the number of the list's first item, which makeUploadAllUrl uses as a page
        /// number or id. The type check is exact, and any type without a case, including reports,
        /// labels and keys, gives 0. The list must not be empty, since element 0 is read
        /// unconditionally.
        /// </summary>
        private uint GetUploadNo(List<IData> listData)
        {
            uint no = 0;

            //원형화가 안돼서 형변환이 안됨.. 
            System.Type type = listData.ToArray().GetValue(0).GetType();
            if (type == typeof(Depart))
            {
                Depart depart = (Depart)listData.ToArray().GetValue(0);
                no = depart.nNo;
            }
            else if (type == typeof(Plu))
            {
                Plu plu = (Plu)listData.ToArray().GetValue(0);
                no = plu.nNo;
            }
            else if (type == typeof(Origin))
            {
                Origin origin = (Origin)listData.ToArray().GetValue(0);
                no = origin.nNo;
            }
            else if (type == typeof(Group))
            {
                Group group = (Group)listData.ToArray().GetValue(0);
                no = group.nNo;
            }
            else if (type == typeof(SaleMsg))
            {
                SaleMsg saleMsg = (SaleMsg)listData.ToArray().GetValue(0);
                no = saleMsg.nNo;
            }
            else if (type == typeof(Barcode))
            {
                Barcode barcode = (Barcode)listData.ToArray().GetValue(0);
                no = barcode.nNo;
            }
            else if (type == typeof(Tax))
            {
                Tax tax = (Tax)listData.ToArray().GetValue(0);
                no = tax.nNo;
            }
            else if (type == typeof(Tare))
            {
                Tare tare = (Tare)listData.ToArray().GetValue(0);
                no = tare.nNo;
            }
            else if (type == typeof(Symbol))
            {
                Symbol symbol = (Symbol)listData.ToArray().GetValue(0);
                no = symbol.nNo;
            }
            else if (type == typeof(CategoryName))
            {
                CategoryName category = (CategoryName)listData.ToArray().GetValue(0);
                no = category.nNo;
            }
            else if (type == typeof(Store))
            {
                Store store = (Store)listData.ToArray().GetValue(0);
                no = store.nNo;
            }
            else if (type == typeof(Clerk))
            {
                Clerk clerk = (Clerk)listData.ToArray().GetValue(0);
                no = clerk.nNo;
            }
            else if (type == typeof(PriceCorrection))
            {
                PriceCorrection clerk = (PriceCorrection)listData.ToArray().GetValue(0);
                // PriceCorrection contributes its nCode rather than an nNo.
                no = clerk.nCode;
            }
            else if (type == typeof(ScrollMsg))
            {
                ScrollMsg clerk = (ScrollMsg)listData.ToArray().GetValue(0);
                no = clerk.nNo;
            }
            //core, manual control 때문에 추가
            else if (type == typeof(Parameter8000))
            {
                Parameter8000 parameter = (Parameter8000)listData.ToArray().GetValue(0);
                // Parameter8000 and SparSaleScreenSetting contribute their nId, which becomes the
                // id segment of /setupScaleInfo/{id}.
                no = parameter.nId;
            }
            else if (type == typeof(SparSaleScreenSetting))
            {
                SparSaleScreenSetting parameter = (SparSaleScreenSetting)listData.ToArray().GetValue(0);
                no = parameter.nId;
            }
            else if (type == typeof(KTraceability))
            {
                KTraceability ktrace = (KTraceability)listData.ToArray().GetValue(0);
                no = ktrace.nNo;
            }
            else if (type == typeof(Ktrace_Grade))
            {
                Ktrace_Grade kgrade = (Ktrace_Grade)listData.ToArray().GetValue(0);
                no = kgrade.nNo;
            }
            else if (type == typeof(Ktrace_Part))
            {
                Ktrace_Part kpart = (Ktrace_Part)listData.ToArray().GetValue(0);
                no = kpart.nNo;
            }
            else if (type == typeof(Ktrace_slaught))
            {
                Ktrace_slaught kslaught = (Ktrace_slaught)listData.ToArray().GetValue(0);
                no = kslaught.nNo;
            }
            else if (type == typeof(Ktrace_Use))
            {
                Ktrace_Use kuse = (Ktrace_Use)listData.ToArray().GetValue(0);
                no = kuse.nNo;
            }
            else if (type == typeof(Ingredient))
            {
                Ingredient ingredient = (Ingredient)listData.ToArray().GetValue(0);
                no = ingredient.nNo;
            }
            return no;
        }

        /// <summary>
        /// 서버와 연결을 initialize 한다.
        /// 서버에 Open 함수가 없어서 여기서는 큰 의미가 없다.
        /// </summary>
        /// <returns></returns>
        public int Open()
        {
            int nRet = (int)ERROR_CODE.ERROR;

            if (mHTTPHandler != null)
            {
                if (m_dgtCallBackRecvState != null)
                {
                    recvFrom.Id = mHTTPHandler.Id;
                    recvFrom.Name = mHTTPHandler.Ip;
                    recvFrom.Port = mHTTPHandler.Port;
                    recvFrom.Type = EvleTroClient.Code;
                    recvFrom.RecvSize = 0;

                    RecvSate state = new RecvSate();
                    state.StCode = EvleTroClient.Code;
                    // STATE.StateText is indexed by the state code, so the text is the entry at
                    // index 4.
                    state.StText = STATE.StateText[state.StCode];

                    m_dgtCallBackRecvState(recvFrom, state);

                    nRet = (int)ERROR_CODE.OK;
                }
            }

            return nRet;
        }

        /// <summary>
        /// 클라이언트에게 데이터를 전달 받기 위한 콜백 함수를 등록한다.
        /// </summary>
        /// <param name="dgtRecvData"></param>
        /// <returns></returns>
        public int SetCallBackRecvDataHTTP(HTTPDataReceiveDelegate dgtRecvData)
        {
            int nRet = (int)ERROR_CODE.ERROR;

            if (dgtRecvData != null)
            {
                m_dgtCallBackRecvData = dgtRecvData;
                nRet = (int)ERROR_CODE.OK;
            }

            return nRet;
        }

        /// <summary>
        /// 클라이언트의 상태를 전달 받기 위한 콜백 함수를 등록한다.
        /// </summary>
        /// <param name="dgtRecvState"></param>
        /// <returns></returns>
        public int SetCallBackRecvState(DataReceiveDelegate dgtRecvState)
        {
            int nRet = (int)ERROR_CODE.ERROR;

            if (dgtRecvState != null)
            {
                m_dgtCallBackRecvState = dgtRecvState;
                nRet = (int)ERROR_CODE.OK;
            }

            return nRet;
        }

        //[쓰레드에서 실행될 메소드 구현 및 변수 선언] 
        // 클라이언트: 비동기
        /// <summary>
        /// 클라이언트: 비동기방식으로 응답시 Data 수신 받음 ( 동기건은 lpParam으로 받음)
        /// </summary>
        /// <param name="obj"></param>
        private void StartDelegateThread(object obj)
        {
            int bRet = 0;
            object[] arrObj = obj as object[];
            string strRequestURI = arrObj[0] as string;
            HttpMethod method = arrObj[1] as HttpMethod;
            string strJsonData = arrObj[2] as string;
            string filePath = arrObj[3] as string;
            Thread thread = arrObj[4] as Thread;
            string strCommand = "";
            HttpStatusCode httpStatusCode = HttpStatusCode.InternalServerError;

            switch (filePath)
            {
                case "":
                    // strJsonData is passed by ref, so after this call it holds whatever the
                    // handler put there, and that is the text handed to the callback.
                    httpStatusCode = mHTTPHandler.SendData(strRequestURI, method, ref strJsonData);
                    break;
                default:
                    if (filePath.Equals("labelFiles"))
                    {
                        string label_file = Path.GetFileName(strRequestURI);
                        string[] fileSplit = label_file.Split('.');
                        // The saved name drops the middle dot-separated part, e.g. A.B.C becomes
                        // A.C. A name with fewer than three parts throws IndexOutOfRangeException.
                        string new_label_filename = $"{fileSplit[0]}.{fileSplit[2]}";
                        // The file is written under Label\Upload in the process's current
                        // directory, not the executable's folder, so the location follows any
                        // change of current directory.
                        string downloadPath = $"{Environment.CurrentDirectory}\\Label\\Upload\\{new_label_filename}";
                        httpStatusCode = mHTTPHandler.DownloadFile(strRequestURI, downloadPath);
                        strCommand = "fileDownload";
                        break;
                    }
                    httpStatusCode = mHTTPHandler.SendDataUsingMultipart(strRequestURI, filePath);
                    // Uploads report the fixed text "fileSend" to the callback instead of a
                    // response body.
                    strJsonData = "fileSend";
                    break;
            }

            if (httpStatusCode == HttpStatusCode.OK) bRet = 1;
            else bRet = 0;

            // The callback runs on this worker thread, so results of concurrent requests can
            // arrive in any order.
            m_dgtCallBackRecvData(recvFrom, strJsonData, bRet);

            thread.Abort();
            mHTTPHandler.Close();
        }

        /// <summary>
        /// Client: TCP - 클라이언트에게 데이터를 전달 받기 위한 콜백 함수를 등록한다.
        /// </summary>
        /// <param name="dgtRecvData"></param>
        /// <returns></returns>
        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            //클라이언트: TCP - 등록 가능함 , UDP/HTTP - 등록 하지 않음
            int nRet = (int)ERROR_CODE.ERROR;
            return nRet;
        }


        public int GetCode()
        {
            return Code;
        }

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Returns the handler's own code, or 0 when there is no handler.
        /// </summary>
        public int GetKind()
        {
            int nRet = 0;
            if (mHTTPHandler != null)
                nRet = mHTTPHandler.GetCode();

            return nRet;
        }

        /// <summary>
        /// True from the first SendData until Close. Each HTTP exchange is per request, so a true
        /// value does not mean the scale is reachable.
        /// </summary>
        public bool IsOpen()
        {
            bool bRet = false;
            bRet = isConnected;
            return bRet;
        }

        /// <summary>
        /// Closes the handler only when IsOpen is true, so a client that never sent anything
        /// returns ERROR and leaves the handler untouched. After a close, the next SendData sets
        /// the flag again.
        /// </summary>
        public int Close()
        {
            int nRet = (int)ERROR_CODE.ERROR;

            if (IsOpen())
            {
                nRet = mHTTPHandler.Close();
                isConnected = false;
            }

            return nRet;
        }

    }
}
