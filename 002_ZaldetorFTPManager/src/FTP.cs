/*
 * Moves files between the local machine and a scale's FTP server. SendDataToScale picks upload,
 * download or delete from a work-type code, builds the server folder from the data's runtime type,
 * and reports results through two delegates that must be registered first. Uploads run
 * asynchronously: PutToScale passes an FtpState to EndGetStreamCallback, which then passes it to
 * EndGetResponseCallback. Downloads use WebClient's async completion event, and deletes run
 * synchronously. Every path reports through the one shared m_recvFrom record, whose fields Open
 * fills and DownloadFileCompleted updates.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data.Structure;
using System.Net.Sockets;
using System.Net;
using System.ComponentModel;
using System.Threading;
using static Zaldetor.Scale.Data;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Net.Security;

namespace Zaldetor.FTPManager
{
    /// <summary>
    /// Per-upload context passed as AsyncState through the begin/end callbacks; each PutToScale
    /// call creates its own instance.
    /// </summary>
    public class FtpState
    {
        ManualResetEvent wait;
        FtpWebRequest request;
        string fileName;
        Exception operationException = null;
        string status;

        public FtpState()
        {
            // Starts unsignaled; the upload callbacks Set it when the transfer completes or fails
            // with a WebException.
            wait = new ManualResetEvent(false);
        }

        public ManualResetEvent OperationComplete
        {
            get { return wait; }
        }

        public FtpWebRequest Request
        {
            get { return request; }
            set { request = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        public Exception OperationException
        {
            get { return operationException; }
            set { operationException = value; }
        }
        public string StatusDescription
        {
            get { return status; }
            set { status = value; }
        }
    }

    public class FTP : IConnect
    {
        #region - Constructor and Destructor.

        public int Model { get; set; }
        public int ID { get; set; }
        public int Port { get; set; }
        public string IP { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }

        #endregion

        #region - Public Fields.

        public const int Code = 3;
        public const string Name = "FTP";
        #endregion


        #region - Private Fields.

        /// <summary>
        /// Folder suffixes that GetDestinationFolder appends to the caller's base URI.
        /// </summary>
        private static readonly string VIDEO_PATH = "/movie";
        private static readonly string PLU_IMAGE_PATH = "/image";
        private static readonly string CATEGORY_IMAGE_PATH = "/category_image";

        /// <summary>
        /// Stored by SetCallBackRecvData and SetCallBackRecvState and invoked without null checks,
        /// so both must be set before Open or any transfer that reports through them.
        /// </summary>
        SockReceiveDelegate m_dgtCallBackRecvData;
        DataReceiveDelegate m_dgtCallBackRecvState;
        /// <summary>
        /// Single sender record shared by every callback; Open fills its identity fields and
        /// DownloadFileCompleted overwrites RecvSize.
        /// </summary>
        private RecvFrom m_recvFrom = new RecvFrom();

        #endregion

        #region - Constructor and Destructor.


        public FTP(int nModel, int nId, string strIp, int nPort, string strUser, string strPw)
        {
            Model = nModel;
            ID = nId;
            IP = strIp;
            Port = nPort;
            UserID = strUser;
            Password = strPw;
        }

        #endregion
        #region - Public methods.

        /// <summary>
        /// Returns 1 when the delegate is stored; for null it returns 0 and keeps any delegate set
        /// earlier.
        /// </summary>
        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            int nRet = 0;
            if (dgtRecvData != null)
            {
                m_dgtCallBackRecvData = dgtRecvData;
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Same contract as SetCallBackRecvData: 1 when stored, 0 and no change for null.
        /// </summary>
        public int SetCallBackRecvState(DataReceiveDelegate dgtRecvState)
        {
            int nRet = 0;
            if (dgtRecvState != null)
            {
                m_dgtCallBackRecvState = dgtRecvState;
                nRet = 1;
            }
            return nRet;
        }

        public int GetKind()
        {
            return Code;
        }

        #endregion

        #region - IConnect members.

        public int GetCode()
        {
            return Code;
        }

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Always reports false, so FTPClient.Open calls Open on every attempt and FTPClient.Close
        /// never reaches Close.
        /// </summary>
        public bool IsOpen()
        {
            bool bRet = false;
            return bRet;
        }

        public int Close()
        {
            int nRet = 0;

            nRet = 1;
            return nRet;
        }

        /// <summary>
        /// Opens no network connection. It fills m_recvFrom with this session's id, IP, port and
        /// kind (3), resets RecvSize to 0, reports state code 4 through the state delegate, and
        /// returns 1.
        /// </summary>
        public int Open()
        {
            int nRet = 0;
            RecvSate state = new RecvSate();
            state.StCode = 4;
            state.StText = STATE.StateText[state.StCode];
            m_recvFrom.Id = ID;
            m_recvFrom.Name = IP;
            m_recvFrom.Port = Port;
            m_recvFrom.Type = GetKind();
            m_recvFrom.RecvSize = 0;
            m_dgtCallBackRecvState(m_recvFrom, state);

            nRet = 1;
            return nRet;
        }

        /// <summary>
        /// The IConnect overload does nothing and returns 0; transfers go through SendDataToScale.
        /// </summary>
        public int SendData(IData iData)
        {
            int nRet = 0;
            return nRet;
        }

        /// <summary>
        /// Dispatches on workType: 1000 uploads, 2000 downloads, 5000 deletes. Any other value
        /// returns 0 without contacting the server; otherwise the chosen operation's result is
        /// returned.
        /// </summary>
        public int SendDataToScale(int workType, string strUri, IData iData)
        {
            int nRet = 0;
            IFilePath target = iData as IFilePath;
            // Data that is not an IFilePath yields an empty file name. PutToScale then fails its
            // File.Exists check, and DeleteInScale and GetFromScale return early.
            string strFileLocation = target != null ? target.GetFileName() : string.Empty;
            // For a Plu_image and base URI U, destination becomes U/image; for data of any other
            // type outside the mapped ones no folder is appended and U is used as is.
            string destination = string.Format("{0}{1}", strUri, GetDestinationFolder(iData));

            switch (workType)
            {
                case 1000:
                    nRet = PutToScale(destination, strFileLocation);
                    break;
                case 2000:
                    // A download needs a local target folder, so data without IFileDestinationPath
                    // returns 0.
                    IFileDestinationPath destinationTarget = iData as IFileDestinationPath;
                    nRet = destinationTarget != null ? GetFromScale(destination, strFileLocation, destinationTarget.DestinationPath) : 0;
                    break;
                case 5000:
                    nRet = DeleteInScale(destination, strFileLocation);
                    break;
                default:
                    break;
            }
            return nRet;
        }

        /// <summary>
        /// Maps the data's runtime type to a server folder: category images to /category_image,
        /// other Plu_image data to /image, movies and slide shows to /movie, and anything else to
        /// an empty suffix.
        /// </summary>
        private static string GetDestinationFolder(IData data)
        {
            string destination = string.Empty;

            if (data is Plu_image)
            {
                // The CategoryImage test sits inside the Plu_image branch, so a CategoryImage goes
                // to /category_image only when it is also a Plu_image.
                destination = data is CategoryImage ? CATEGORY_IMAGE_PATH : PLU_IMAGE_PATH;
            }
            else if (data is MovieFile || data is SlideShow)
            {
                destination = VIDEO_PATH;
            }
            return destination;
        }

        /// <summary>
        /// Starts an asynchronous binary upload and returns 0 only when the local file does not
        /// exist. Success or failure is reported later by the callbacks.
        /// </summary>
        private int PutToScale(string strUri, string strFileLocation)
        {
            int nRet = 0;
            FtpState state = new FtpState();
            if (!File.Exists(strFileLocation))
                return nRet;

            // The server path keeps only the local file's name: local C:\data\a.png under base
            // U/image becomes U/image/a.png.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(string.Format("{0}/{1}", strUri, Path.GetFileName(strFileLocation)));
            request.UseBinary = true;
            request.Timeout = 3000;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(UserID, Password);
            // ContentLength comes from the file on disk before the stream is opened;
            // EndGetStreamCallback then writes the file's full contents.
            request.ContentLength = new FileInfo(strFileLocation).Length;
            state.Request = request;
            state.FileName = strFileLocation;

            request.BeginGetRequestStream(EndGetStreamCallback, state);

            // BeginGetRequestStream returns before the callbacks run, so this reads
            // OperationException as it stands at that moment. Failures inside the callbacks reach
            // the caller through the state delegate instead.
            if (state.OperationException == null)
                nRet = 1;

            return nRet;
        }

        /// <summary>
        /// Synchronous delete: a GetFileSize probe checks the server first, and only a connection
        /// failure stops the delete. Returns 0 for an empty name or an unreachable server,
        /// otherwise 1.
        /// </summary>
        private int DeleteInScale(string strUri, string strFileName)
        {
            int nRet = 0;
            FtpState state = new FtpState();
            if (string.IsNullOrEmpty(strFileName))
                return nRet;

            string serverPath = string.Format("{0}/{1}", strUri, Path.GetFileName(strFileName));
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(serverPath);
            request.Credentials = new NetworkCredential(UserID, Password);
            // The one-second timeout applies to the probe only; the delete request built below
            // keeps the default timeout.
            request.Timeout = 1000;

            try
            {
                request.Method = WebRequestMethods.Ftp.GetFileSize;
                FtpWebResponse _response = (FtpWebResponse)request.GetResponse();
                _response.Close();
            }
            catch (WebException ex)
            {
                RecvSate state_ = new RecvSate();
               

                // ConnectFailure reports state -1002 and returns 0 without firing the data
                // callback. Any other WebException status falls through to the delete attempt.
                switch (ex.Status)
                {
                    case WebExceptionStatus.ConnectFailure :
                        state_.StCode = -1002;
                        state_.StText = STATE.StateText[state_.StCode];
                        m_dgtCallBackRecvState(m_recvFrom, state_);
                        return nRet;
                    default: 
                        break;
                }
            }

            // A fresh request is built because an FtpWebRequest cannot be reused once its response
            // has been taken; any exception from the delete is discarded.
            try
            {
                request = (FtpWebRequest)WebRequest.Create(serverPath);
                request.Credentials = new NetworkCredential(UserID, Password);
                request.Method = WebRequestMethods.Ftp.DeleteFile;
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
            }
            catch
            {
            }
            // The data callback fires once, whether the delete succeeded or not; the method
            // returns 1 in both cases.
            m_dgtCallBackRecvData(m_recvFrom, null);
            nRet = 1;
            return nRet;
        }

        /// <summary>
        /// Starts an asynchronous download into strDestinationPath under the remote file's name and
        /// returns 1 once started. An empty name also returns 1; it returns 0 only when starting
        /// throws, and the outcome arrives in DownloadFileCompleted.
        /// </summary>
        private int GetFromScale(string strUri, string strFileName, string strDestinationPath)
        {
            int nRet = 1;
            if (string.IsNullOrEmpty(strFileName))
                return nRet;

            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleted);
                    client.Credentials = new NetworkCredential(UserID, Password);
                    // The source is strUri/name and the target is strDestinationPath/name; both
                    // use only the file-name part of strFileName.
                    client.DownloadFileAsync(new Uri(string.Format("{0}/{1}", strUri, Path.GetFileName(strFileName))), Path.Combine(strDestinationPath, Path.GetFileName(strFileName)));
                }
            }
            catch
            {
                nRet = 0;
            }
            return nRet;
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // RecvSize carries the outcome to the data delegate: -1 when the download failed, 1
            // when it succeeded.
            m_recvFrom.RecvSize = e.Error != null ? -1 : 1;
            m_dgtCallBackRecvData(m_recvFrom, null);
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// First upload callback: finishes opening the request stream, writes the file, then chains
        /// to EndGetResponseCallback with the same FtpState.
        /// </summary>
        private void EndGetStreamCallback(IAsyncResult ar)
        {
            FtpState state = (FtpState)ar.AsyncState;

            try
            {
                // The whole file is read into memory; ContentLength was set before the request
                // stream was started.
                byte[] bytes = File.ReadAllBytes(state.FileName);
                using (Stream requestStream = state.Request.EndGetRequestStream(ar))
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                state.Request.BeginGetResponse(new AsyncCallback(EndGetResponseCallback), state);
            }
            catch (WebException e)
            {
                // Records the failure and signals the completion event before notifying the state
                // delegate.
                state.OperationException = e;
                state.OperationComplete.Set();
                RecvSate state_ = new RecvSate();
                // Only ConnectFailure sets a code (-1002); for other statuses StCode keeps the
                // value a new RecvSate starts with, and that code indexes STATE.StateText.
                switch (e.Status)
                {
                    case WebExceptionStatus.ConnectFailure :
                        state_.StCode = -1002;
                        break;
                }
                state_.StText = STATE.StateText[state_.StCode];
                m_dgtCallBackRecvState(m_recvFrom, state_);
            }
        }

        /// <summary>
        /// Second upload callback. On success it closes the response, saves its status text,
        /// signals completion and fires the data delegate once; on WebException it reports through
        /// the state delegate the same way EndGetStreamCallback does.
        /// </summary>
        void EndGetResponseCallback(IAsyncResult ar)
        {
            FtpState state = (FtpState)ar.AsyncState;
            FtpWebResponse response = null;
            try
            {
                response = (FtpWebResponse)state.Request.EndGetResponse(ar);
                response.Close();
                state.StatusDescription = response.StatusDescription;
                state.OperationComplete.Set();
                m_dgtCallBackRecvData(m_recvFrom, null);
            }
            catch (WebException e)
            {
                state.OperationException = e;
                state.OperationComplete.Set();
                RecvSate state_ = new RecvSate();
                switch (e.Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                        state_.StCode = -1002;
                        break;
                }
                state_.StText = STATE.StateText[state_.StCode];
                m_dgtCallBackRecvState(m_recvFrom, state_);
            }
        }

        #endregion
    }
}
