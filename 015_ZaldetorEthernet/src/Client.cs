/*
 * A ScaleDevice that owns one AsycSock session and forwards callback registration, open, close,
 * open-state, kind and send calls to it, returning 0 or false when Session is null. Constructors
 * build the session from an address and port, adopt an IConnect passed in, or also call
 * GetScaleOfModel to set up the scale. Each one allocates a 0x2800-byte (10240) receive buffer if
 * ScaleDevice left none, plus a fresh arrTransData list.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Zaldetor.Ethernet
{
    public class Client : ScaleDevice, IConnect
    {
        //====================================================
        //  전역 상수
        public const int Code = 0x04;
        public const string Name = "CLIENT";

        /// <summary>
        /// Null after the parameterless constructor until it is set from outside; until then every
        /// forwarding method returns 0 or false.
        /// </summary>
        public AsycSock Session { get; set; }

        public int GetCode()
        {
            return Code;
        }

        public string GetName()
        {
            return Name;
        }

        public bool useDtNutri { get; set; }

        public byte[] arrResetData = new byte[6];


        //--------------------------------------------
        public Client()
        {
            // Allocated only when the base class left it null; 0x2800 is 10240 bytes, the same
            // size as StateObject.btReceive.
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }
            arrTransData = new List<IData>();
        }

        //--------------------------------------------
        public Client(int nId, string strIp, int nPort, int nTimeout, int nRetry)
        {
            Session = new AsycSock(nId, strIp, nPort, nTimeout, nRetry);
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }
            arrTransData = new List<IData>();
        }

        //--------------------------------------------
        public Client(IScale objScale, IConnect objConnect)
        {
            if (objScale != null)
            {
                ScaleInfo = objScale;
            }
            if (objConnect != null)
            {
                // The cast throws InvalidCastException when objConnect is any other IConnect, such
                // as a Server.
                Session = (AsycSock)objConnect;
            }
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
            }
            arrTransData = new List<IData>();
        }

        //--------------------------------------------
        public Client(int nModel, string strVer, int nId, string strIp, int nPort)
        {
            // The model number is cast to PROTOCOL_TYPE and passed as both the model and the
            // protocol.
            PROTOCOL_TYPE nProtocol = (PROTOCOL_TYPE)nModel;
            GetScaleOfModel(nModel, strVer, nProtocol);

            // This AsycSock constructor gives the session 3000 ms and 3 resends.
            Session = new AsycSock(nId, strIp, nPort);
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
            }
            arrTransData = new List<IData>();
        }

        //--------------------------------------------
        public Client(int nModel, string strVer, int nId, string strIp, int nPort, int nTimeout, int nRetry)
        {
            PROTOCOL_TYPE nProtocol = (PROTOCOL_TYPE)nModel;
            GetScaleOfModel(nModel, strVer, nProtocol);

            Session = new AsycSock(nId, strIp, nPort, nTimeout, nRetry);
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
            }
            arrTransData = new List<IData>();
        }

        //--------------------------------------------
        public Client(int nModel, string strVer, int nId, string strIp, int nPort, int nTimeout, int nRetry, PROTOCOL_TYPE nProtocol)
        {
            // Here the protocol is passed in separately instead of being derived from nModel.
            GetScaleOfModel(nModel, strVer, nProtocol);

            Session = new AsycSock(nId, strIp, nPort, nTimeout, nRetry);
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
            }
            arrTransData = new List<IData>();
        }

        //====================================================
        // 내용 : 데이타 수신에 대한 콜백 함수 등록
        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            // Returns 0 for a null delegate or a null Session, otherwise the session's own result.
            int nRes = 0;

            if (dgtRecvData != null)
            {
                if (Session != null)
                {
                    nRes = Session.SetCallBackRecvData(dgtRecvData);
                }
            }

            return nRes;
        }

        //====================================================
        // 내용 : 데이타 전송 상태에 대한 콜백 함수 등록
        public int SetCallBackRecvState(DataReceiveDelegate dgtRecvState)
        {
            int nRes = 0;

            if (dgtRecvState != null)
            {
                if (Session != null)
                {
                    nRes = Session.SetCallBackRecvState(dgtRecvState);
                }
            }

            return nRes;
        }

        //====================================================
        // 내용 : 소켓이 열려 있는지 여부 확인
        public bool IsOpen()
        {
            bool blRes = false;

            if (Session != null)
            {
                blRes = Session.IsOpen();
            }

            return blRes;
        }


        //====================================================
        // 내용 : 지정된 포트를 오픈
        public int Open()
        {
            int nRes = 0;

            if (Session != null)
            {
                // While a connect is pending the session is not yet connected, so the call passes
                // through, and AsycSock's own pending-connect guard stops a second BeginConnect.
                // Returns 0 when already connected.
                if (!Session.IsOpen())
                {
                    nRes = Session.Open();
                }
            }

            return nRes;
        }

        //====================================================
        // 내용 : 네트웍 연결을 위해 IP & Port 설정
        public int Open(int nId, string strIp, int nPort)
        {
            int nRes = 0;

            if (Session != null)
            {
                if (!Session.IsOpen())
                {
                    // This AsycSock overload forces TCP, 3000 ms and 3 resends, replacing whatever
                    // Timeout and Retry the session had.
                    nRes = Session.Open(nId, strIp, nPort);
                }
            }

            return nRes;
        }

        //====================================================
        // 내용 : 지정된 포트를 오픈
        public int Open(int nId, string strPort, int nBaudrate, int nParity)
        {
            int nRes = 0;

            return nRes;
        }

        //====================================================
        // 내용 : 열려 있는 포트를 닫기
        public int Close()
        {
            int nRes = 0;

            // Only a connected session is closed. A socket that exists but is not connected, such
            // as one with a pending connect, is left open and 0 is returned.
            if (IsOpen())
            {
                nRes = Session.Close();
            }

            return nRes;
        }

        //====================================================
        // 내용 : 포트 종류 얻기
        public int GetKind()
        {
            int nRet = 0;

            if (Session != null)
            {
                // Reports the session's AsycSock.Code, not Client.Code, which is what GetCode
                // returns.
                nRet = Session.GetCode();
            }

            return nRet;
        }

        //====================================================
        // 내용 : 포트에 데이타 전송
        public override int SendData(IData iData)
        {
            int nRet = 0;

            if (Session != null)
            {
                // The session casts iData to SendData, so other IData types make it return 0.
                nRet = Session.SendData(iData);
            }

            return nRet;
        }
    }
}
