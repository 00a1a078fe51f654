/*
 * Wraps an FTP session behind IConnect: the constructors create or adopt the FTP object. The
 * callback setters, open/close checks, kind lookup and SendData forward to it, returning 0 or
 * false when no session is set. SendData with a work type and URI is the transfer entry point,
 * while the IData-only overload returns 0.
 */
using System.Collections.Generic;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Zaldetor.FTPManager
{
    /// <summary>
    /// FTPClient
    /// </summary>
    public class FTPClient : IConnect
    {
        public const int Code = 3;
        public const string Name = "FTP";

        #region - Constructor and Destructor.
        public byte[] m_arrBackBuffer;

        public byte[] m_arrRecvBuffer;
        /// <summary>
        /// Expected and received byte counts for the receive buffer; the first two constructors set
        /// both to 0.
        /// </summary>
        public int m_nRecvExpectSize;
        public int m_nRecvCurSize;
        public int CountOnMultiSend;
        public int LastUploadNo;

        public int WorkType { get; set; }

        public int WorkData { get; set; }

        public int WorkDataSub { get; set; }

        public PROTOCOL_TYPE ProtocolType { get; set; }

        /// <summary>
        /// FTP session
        /// </summary>
        public FTP Session { get; set; }

        public int RecvCountInOneData { get; set; }

        public int SendCountInOneData { get; set; }

        /// <summary>
        /// 스케일 정보
        /// </summary>
        public IScale ScaleInfo { get; set; }

        /// <summary>
        /// Created with the object, so the list is not null after construction unless it is
        /// reassigned.
        /// </summary>
        public List<IData> arrTransData = new List<IData>();

        public Label_info LabelInfo { get; set; }

        public int RecvDataSize { get; set; }

        public bool IsRecvRemain { get; set; }

        public bool IsSendRemain { get; set; }

        public SendData BackupSendData { get; set; }

        #endregion

        #region - Constructor and Destructor.

        /// <summary>
        /// Leaves Session null, so every forwarding method returns 0 or false until Session is
        /// assigned.
        /// </summary>
        public FTPClient()
        {
            // The field has no initializer, so this test always passes inside a constructor and a
            // 10240-byte receive buffer is allocated.
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10240];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="objScale">IScale</param>
        /// <param name="objConnect">IConnect</param>
        public FTPClient(IScale objScale, IConnect objConnect)
        {
            // A null scale or connection leaves the matching property unset.
            if (objScale != null)
            {
                this.ScaleInfo = objScale;
            }

            if (objConnect != null)
            {
                // The cast requires the connection to be an FTP; any other IConnect type throws
                // InvalidCastException.
                this.Session = (FTP)objConnect;
            }

            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10240];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }
        }

        /// <summary>
        /// Builds its own FTP session from the connection settings; the receive counters are not
        /// set here and keep their default of 0.
        /// </summary>
        public FTPClient(int nModel, int nId, string strIP, int nPort, string strUser, string strPw)
        {
            this.Session = new FTP(nModel, nId, strIP, nPort, strUser, strPw);
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10240];
            }
        }
        #endregion


        #region - Public methods.

        /// <summary>
        /// Returns 0 when either the delegate or the session is missing, otherwise the session's
        /// result.
        /// </summary>
        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            int nRet = 0;
            if (dgtRecvData != null && Session != null)
            {
                nRet = Session.SetCallBackRecvData(dgtRecvData);
            }
            return nRet;
        }

        public int SetCallBackRecvState(DataReceiveDelegate dgtRecvState)
        {
            int nRet = 0;
            if (dgtRecvState != null && Session != null)
            {
                nRet = Session.SetCallBackRecvState(dgtRecvState);
            }
            return nRet;
        }

        #endregion

        #region - IConnect Members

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
            bool bRet = false;
            if (Session != null)
            {
                bRet = Session.IsOpen();
            }
            return bRet;
        }

        public int Open()
        {
            int nRet = 0;
            // FTP.IsOpen returns false, so Open is forwarded every time a session exists, and the
            // session's result is returned.
            if (Session != null && !Session.IsOpen())
            {
                nRet = Session.Open();
            }
            return nRet;
        }

        public int Close()
        {
            int nRet = 0;
            // Close forwards only when IsOpen is true, which FTP.IsOpen never reports, so this
            // returns 0.
            if (IsOpen())
            {
                nRet = Session.Close();
            }
            return nRet;
        }

        /// <summary>
        /// Returns the session's code (3 for FTP), or 0 without a session; unlike GetCode, it
        /// depends on Session being set.
        /// </summary>
        public int GetKind()
        {
            int nRet = 0;
            if (Session != null)
            {
                nRet = Session.GetCode();
            }
            return nRet;
        }

        /// <summary>
        /// Forwards work types 1000, 2000 or 5000 to the session's SendDataToScale; returns 0
        /// without a session.
        /// </summary>
        public int SendData(int workType, string strUri, IData iData)
        {
            int nRet = 0;
            if (Session != null)
            {
                nRet = Session.SendDataToScale(workType, strUri, iData);
            }
            return nRet;
        }

        /// <summary>
        /// Always returns 0; transfers need the overload that takes a work type and URI.
        /// </summary>
        public int SendData(IData iData)
        {
            int nRet = 0;
            return nRet;
        }
        #endregion
    }
}
