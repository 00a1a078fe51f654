using System;
using System.Text;
using static Zaldetor.Scale.Data;
using System.Net.Http;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using Zaldetor;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data.Structure;
using System.Net.Http.Headers;
using System.Net;
using System.IO;

namespace EvleTro
{
    /// <summary>
    /// Implements both ScaleDevice and IConnect; the overridden SendData(IData) returns 0 without
    /// sending, so only the string-based overloads reach the network.
    /// </summary>
    public class EvleTroHandler : ScaleDevice, IConnect
    {
        /// <summary>
        /// Returned by GetKind and GetCode, and put into recvFrom.Type when Open reports state.
        /// </summary>
        public const int Code = 9;
        public const string Name = "HTTP";
        public int IsServer { get; set; }
        public int Id { get; set; }
        public int Port { get; set; }
        public string Ip { get; set; }
        public int Timeout { get; set; }
        public int Retry { get; set; }

        public int sendCount { get; set; }

        /// <summary>
        /// One instance reused for every state notification, so each Open overwrites its fields
        /// instead of allocating a new object.
        /// </summary>
        private RecvFrom recvFrom = new RecvFrom();

        /// <summary>
        /// Created once in the constructor and shared by every Send*Data helper; IsOpen only checks
        /// it for null, and Close disposes it.
        /// </summary>
        HttpClient httpClient;
        public string m_strScaleUri { get; set; }
        public string SockProtocolType { get; set; }

        /// <summary>
        /// Null until SetCallBackRecvState succeeds; Open invokes it only when set.
        /// </summary>
        private DataReceiveDelegate m_dgtCallBackRecvState;
        private HTTPDataReceiveDelegate m_dgtCallBackRecvData; 

        
        public EvleTroHandler(int nId, string strIp, int nPort, int sendCount)
            
        {
            this.Id = nId;
            this.Ip = strIp;
            this.Port = nPort;
            this.Timeout = 3000;
            this.Retry = 3;
            this.sendCount = sendCount;
            SockProtocolType = Name;
            httpClient = new HttpClient();
            // Timeout is in milliseconds. Retry is never read here.
            httpClient.Timeout = TimeSpan.FromMilliseconds(Timeout);
            
            m_strScaleUri = string.Format("http://{0}:{1}", this.Ip, this.Port);
            httpClient.BaseAddress = new Uri(m_strScaleUri);
            // Added to the default headers, so every request from this client asks for JSON.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }
        /// <summary>
        /// Opens no connection: it only tells a registered state listener that the device is in
        /// state 4 with RecvSize 0, and returns 1 whether or not a listener is set.
        /// </summary>
        public int Open()
        {
            /* Execute State CallBack */
            if (m_dgtCallBackRecvState != null)
            {
                recvFrom.Id = Id;
                recvFrom.Name = Ip;
                recvFrom.Port = Port;
                recvFrom.Type = Code;
                recvFrom.RecvSize = 0;

                RecvSate RecvState = new RecvSate();
                RecvState.StCode = 4;
                // The text comes from STATE.StateText at the same code, so that table must have an
                // entry at index 4.
                RecvState.StText = STATE.StateText[RecvState.StCode];

                m_dgtCallBackRecvState(recvFrom, RecvState);
            }
            return 1;
        }

        public override int SendData(IData iData)
        {
            return 0;
        }
        /// <summary>
        /// HTTP 인터페이스 통신
        /// </summary>
        public System.Net.HttpStatusCode SendData(string strRequestUri, HttpMethod method, ref string jsonData)
        {
            // Only GET, PUT and POST are matched here; every other verb falls through to the
            // DELETE helper at the end.
            if(method == HttpMethod.Get)
            {
                return SendGetData(strRequestUri, ref jsonData);
            }
            else if (method == HttpMethod.Put)
            {
                return SendPutData(strRequestUri, ref jsonData);
            }
            else if(method == HttpMethod.Post)
            {
                // The match is exact and case-sensitive, so "/parameterMatch/all/" or
                // "parameterMatch/all" go to SendPostData instead of the helper that always parses
                // the reply.
                if ("/parameterMatch/all".Equals(strRequestUri))
                {
                    return SendPostData_Parameter8000(strRequestUri, ref jsonData);
                }
                else
                {
                    return SendPostData(strRequestUri, ref jsonData);
                }
            }
            // Any verb not matched above, for instance PATCH or HEAD, is sent as DELETE.
            return SendDeleteData(strRequestUri, ref jsonData);            
        }
        /// <summary>
        /// Get 인터페이스 통신
        /// </summary>
        public System.Net.HttpStatusCode SendGetData(string strRequestUri, ref string jsonData)
        {
            // BadRequest is what the caller gets when no response arrives, such as a timeout after
            // 3000 ms or a path that cannot form a Uri.
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.BadRequest;
            try
            {
                Uri uri = new Uri(new Uri(httpClient.BaseAddress.ToString()), strRequestUri);
                // .Result blocks the calling thread until the reply arrives or the client timeout
                // throws; the exception arrives wrapped and is caught below.
                var result = httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Get, uri)).Result;
                var resultContent = result.Content.ReadAsStringAsync().Result;
                // The status is stored before parsing, so if the body is not JSON or lacks "data",
                // the catch still returns the real status and jsonData keeps its incoming value.
                httpStatus = result.StatusCode;
                JObject rootObject = JObject.Parse(resultContent);
                // For a body {"code":0,"data":[1,2],"message":"ok"}, jsonData becomes the text of
                // the array [1,2].
                jsonData = rootObject["data"].ToString(); //데이터 추출
                
            }
            catch (Exception ex)
            {
                return httpStatus;
            }
            return httpStatus;
        }
        /// <summary>
        /// Post 인터페이스 통신
        /// </summary>
        public System.Net.HttpStatusCode SendPostData(string strRequestUri, ref string jsonData)
        {
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.BadRequest;
            try
            {
                Uri uri = new Uri(new Uri(httpClient.BaseAddress.ToString()), strRequestUri);                
                // jsonData is sent as a UTF-8 application/json body; a null jsonData makes
                // StringContent throw, which the catch turns into BadRequest.
                var result = httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, uri)
                { Content = new StringContent(jsonData, Encoding.UTF8, "application/json") }).Result;
                httpStatus = result.StatusCode;
                // On 200 OK jsonData keeps the request text unchanged; on any other status,
                // including 201 or 204, it is replaced by the reply's "data" field if that parse
                // succeeds.
                if (httpStatus != System.Net.HttpStatusCode.OK)
                {
                    var resultContent = result.Content.ReadAsStringAsync().Result;
                    JObject rootObject = JObject.Parse(resultContent);
                    jsonData = rootObject["data"].ToString(); //데이터 추출
                }
            }
            catch (Exception ex)
            {
                return httpStatus;
            }
            return httpStatus;
        }

        /// <summary>
        /// Post 인터페이스 통신
        /// </summary>
        public System.Net.HttpStatusCode SendPostData_Parameter8000(string strRequestUri, ref string jsonData)
        {
            // Unlike SendPostData it parses the reply whatever the status, so after a successful
            // call jsonData holds the returned "data" rather than the request text.
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.BadRequest;
            try
            {
                Uri uri = new Uri(new Uri(httpClient.BaseAddress.ToString()), strRequestUri);
                var result = httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, uri)
                { Content = new StringContent(jsonData, Encoding.UTF8, "application/json") }).Result;
                var resultContent = result.Content.ReadAsStringAsync().Result;
                httpStatus = result.StatusCode;
                JObject rootObject = JObject.Parse(resultContent);
                jsonData = rootObject["data"].ToString(); //데이터 추출

            }
            catch (Exception ex)
            {
                return httpStatus;
            }
            return httpStatus;
        }

        /// <summary>
        /// PUT 인터페이스 통신
        /// </summary>
        public System.Net.HttpStatusCode SendPutData(string strRequestUri, ref string jsonData)
        {
            // Follows SendPostData with PUT: the body comes from jsonData, and the reply's "data"
            // is copied back only when the status is not OK.
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.BadRequest;
            try
            {
                Uri uri = new Uri(new Uri(httpClient.BaseAddress.ToString()), strRequestUri);
                var result = httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Put, uri)
                { Content = new StringContent(jsonData, Encoding.UTF8, "application/json") }).Result;
                httpStatus = result.StatusCode;
                if (httpStatus != System.Net.HttpStatusCode.OK)
                {
                    var resultContent = result.Content.ReadAsStringAsync().Result;
                    JObject rootObject = JObject.Parse(resultContent);
                    jsonData = rootObject["data"].ToString(); //데이터 추출
                }
            }
            catch (Exception ex)
            {
                return httpStatus;
            }
            return httpStatus;
        }
        
        /// <summary>
        /// delete 인터페이스 통신
        /// </summary>
        public System.Net.HttpStatusCode SendDeleteData(string strRequestUri, ref string jsonData)
        {
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.BadRequest;
            try
            {
                Uri uri = new Uri(new Uri(httpClient.BaseAddress.ToString()), strRequestUri);
                // DELETE carries jsonData as its body too, so a null string fails before sending
                // and returns BadRequest.
                var result = httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Delete, uri)
                { Content = new StringContent(jsonData, Encoding.UTF8, "application/json") }).Result;
                httpStatus = result.StatusCode;
                if (httpStatus != System.Net.HttpStatusCode.OK)
                {
                    var resultContent = result.Content.ReadAsStringAsync().Result;
                    JObject rootObject = JObject.Parse(resultContent);
                    jsonData = rootObject["data"].ToString(); //데이터 추출
                }

            }
            catch (Exception ex)
            {
                return httpStatus;
            }
            return httpStatus;

        }
        /// <summary>
        /// url 파일 다운로드 - url주소에 파일있을 경우
        /// </summary>
        /// <param name="remoteUrl"></param>
        /// <param name="downloadPath"></param>
        /// <returns></returns>
        public System.Net.HttpStatusCode DownloadFile(string remoteUrl, string downloadPath)
        {
            var result = System.Net.HttpStatusCode.BadRequest;
            System.Net.WebClient myWebClient = new System.Net.WebClient();
            // Blocks until the file is written to downloadPath; there is no catch, so a failed
            // download throws to the caller, and any normal return reports OK.
            myWebClient.DownloadFile(remoteUrl, downloadPath);
            result = System.Net.HttpStatusCode.OK;
            return result;
        }
        /// <summary>
        /// 파일 업로드
        /// </summary>
        /// <param name="url"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public System.Net.HttpStatusCode SendDataUsingMultipart(string url, string files = null)
        {
            HttpWebRequest request = null;
            System.Net.WebResponse response = null;
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.BadRequest;

            try
            {
                request = System.Net.WebRequest.Create(url) as HttpWebRequest;

                // Through its ref parameter setRequestParam replaces this request with a new one
                // for the same url, configured as a multipart POST.
                setRequestParam(url, ref request);

                // The body must be fully written and closed before GetResponse, which sends the
                // request and waits for the reply.
                using (Stream newStream = request.GetRequestStream())
                {
                    WriteStream(newStream, files);
                }

                using (response = request.GetResponse())
                {
                    // HttpWebRequest throws WebException for error statuses such as 404, so those
                    // come back as BadRequest from the catch rather than from this line.
                    httpStatus = (response as HttpWebResponse).StatusCode;
                }
                
            }
            catch(Exception ex)
            {
                return System.Net.HttpStatusCode.BadRequest;
            }
            return httpStatus;
        }
                
        private void setRequestParam(string url, ref HttpWebRequest request)
        {
            // Must equal the boundary in WriteStream character for character, because the server
            // splits the body on this value.
            String boundary = "----WebKitFormBoundaryM7mYCeQJ1PmDskmc";
            request = System.Net.WebRequest.Create(url) as HttpWebRequest;
            request.ContentType = "multipart/form-data; boundary=" + boundary; ;
            request.Method = "POST";
            request.KeepAlive = true;
            // DefaultCredentials supplies the current process identity if the server requests
            // authentication.
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.Accept = "*/*";
        }

        /// <summary>
        /// Writes at most one part, named "file" with filename "show.jpg" whatever the real file is
        /// called, then the closing delimiter; if files is null or no such file exists, only the
        /// closing delimiter is sent.
        /// </summary>
        private void WriteStream(Stream requestStream, string files)
        {
            String boundary = "----WebKitFormBoundaryM7mYCeQJ1PmDskmc";
            // The part goes out as CRLF--boundary CRLF, headers, a blank line, the file bytes,
            // then CRLF--boundary-- CRLF.
            byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
            byte[] endbytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            byte[] boundarybytes2 = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
            if (files != null)
            {
                if (File.Exists(files))
                {
                    int bytesRead = 0;
                    // Copies in 2048-byte chunks so the file is streamed rather than loaded whole;
                    // a 5000-byte file goes out as 2048, 2048 and 904 bytes.
                    byte[] buffer = new byte[2048];
                    string Item1 = "file";
                    string Item2 = "show.jpg";
                    string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                    string header = string.Format(headerTemplate, Item1, Item2);
                    byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
                    requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                    requestStream.Write(headerbytes, 0, headerbytes.Length);

                    using (FileStream fileStream = new FileStream(files, FileMode.Open,
                        FileAccess.Read))
                    {
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            requestStream.Write(buffer, 0, bytesRead);
                        }
                        fileStream.Close();
                    }
                }
            }
            requestStream.Write(endbytes, 0, endbytes.Length);
            // Closed here, and the caller's using then disposes the already closed stream, which
            // Stream permits.
            requestStream.Close();
        }
  
        /// <summary>
        /// SetCallBack
        /// </summary>
        /// <param name="dgtRecvState"></param>
        /// <returns></returns>
        public int SetCallBackRecvState(DataReceiveDelegate dgtRecvState)
        {
            // A null delegate returns Define.NG and leaves any earlier callback in place; a
            // non-null one replaces the previous callback.
            int result = (int)Define.NG;

            /* 유무만 체크 하여 전달 */
            if (dgtRecvState != null)
            {
                m_dgtCallBackRecvState = dgtRecvState;
                result = (int)Define.OK;
            }
            return result;
        }

        public int SetCallBackRecvData(HTTPDataReceiveDelegate dgtRecvData)
        {
            // Same rule as SetCallBackRecvState: null is refused with NG and keeps the stored
            // delegate.
            int result = (int)Define.NG;

            /* 유무만 체크 하여 전달 */
            if (dgtRecvData != null)
            {
                m_dgtCallBackRecvData = dgtRecvData;
                result = (int)Define.OK;
            }
            return result;
        }

        

        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            // Ignores the socket-style delegate and always returns 0.
            return 0;
        }

        public int GetKind()
        {
            // Kind and code are the same constant, 9.
            return Code;
        }

        public int GetCode()
        {
            return Code;
        }

        public string GetName()
        {
            return Name;
        }

        public bool IsOpen()
        {
            // Close disposes the client without clearing the field, so this stays true after
            // Close.
            bool result = false;
            if (httpClient != null) result = true;
            return result;
        }

        public int Close()
        {
            int result = (int)Define.NG;

            // After this, every Send*Data call throws inside its try and returns BadRequest.
            httpClient.Dispose();
            result = (int)Define.OK;

            return result;
        }
        
        
        private void RecvAsyncCallback()
        {
            // Only writes a start marker to the debug output.
            Debug.WriteLine("RecvAsyncCallback() - Start");

        }
    }

}
