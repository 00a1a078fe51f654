/*
 * Exposes a scale device over a serial link by holding an RS232 session and forwarding open,
 * close, state, callback and send calls to it. Constructors either take an existing scale and
 * connection, or build the scale from a model number and create a new RS232 session from port
 * settings. Each constructor also prepares the inherited receive buffer and the transfer list.
 * Every forwarding method returns 0 or false when Session is null, so a missing session looks the
 * same as a failed call. Callbacks belong before Open, since the session reports the open result
 * through the state callback.
 */
namespace Zaldetor.Serial
{
    using Zaldetor.Scale;
    using static Zaldetor.Scale.Data;
    using static Zaldetor.Scale.Data.Structure;

    public class Port : ScaleDevice, IConnect
    {
        #region Method

        public RS232 Session { get; set; }
        /// <summary>
        /// Mirrors the session constants, so a Port reports the same code (2) and name as RS232
        /// itself.
        /// </summary>
        public const int Code = RS232.Code;
        public const string Name = RS232.Name;

        public int GetCode()
        {
            return Code;
        }
        public string GetName()
        {
            return Name;
        }

        #endregion

        #region Variable

        public bool useDtNutri { get; set; }

        public byte[] arrResetData = new byte[6];
        #endregion

        #region Function

        public Port()
        {
            // The buffer may already exist from the base class; it is allocated at 10240 bytes
            // only when absent, and the size counters are reset only in that case.
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10 * 1024];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            arrTransData = new System.Collections.Generic.List<IData>();
        }

        public Port(Zaldetor.Scale.IScale objScale, IConnect objConnect)
        {
            if (objScale != null)
            {
                ScaleInfo = objScale;
            }

            if (objConnect != null)
            {
                // The cast requires the connection to be an RS232; any other IConnect
                // implementation throws InvalidCastException here.
                Session = (RS232)objConnect;
            }

            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10 * 1024];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            arrTransData = new System.Collections.Generic.List<IData>();
        }

        public Port(int nModel, string strVer, int nId, string strPort, int nBaudrate, int nParity)
        {
            // The model number doubles as the protocol value, so model 3 is passed on as
            // PROTOCOL_TYPE 3.
            PROTOCOL_TYPE nProtocol = (PROTOCOL_TYPE)nModel;
            GetScaleOfModel(nModel, strVer, nProtocol);
            Session = new RS232(nId, strPort, nBaudrate);
            // Set afterwards because the three-argument RS232 constructor fixes parity at 0, along
            // with 8 data bits, 1 stop bit, a 3000 ms timeout and 3 retries.
            Session.m_Parity = nParity;

            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10 * 1024];
            }

            arrTransData = new System.Collections.Generic.List<IData>();
        }

        public Port(int nModel, string strVer, int nId, string strPort, int nBaudrate, int nDataBits, int nParity, int nStopBits, int nTimeout, int nRetry, PROTOCOL_TYPE nProtocol, string strCountry = "")
        {
            GetScaleOfModel(nModel, strVer, nProtocol);
            Session = new RS232(nId, strPort, nBaudrate, nDataBits, nParity, nStopBits, nTimeout, nRetry, strCountry);

            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[10 * 1024];
            }

            arrTransData = new System.Collections.Generic.List<IData>();
        }

        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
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

        public bool IsOpen()
        {
            bool bRes = false;

            if (Session != null)
            {
                bRes = Session.IsOpen();
            }

            return bRes;
        }

        public int Open()
        {
            int nRes = 0;

            if (Session != null)
            {
                // Opening an already open session is skipped and returns 0, the same value as a
                // missing session.
                if (Session.IsOpen() == false)
                {
                    nRes = Session.Open();
                }
            }

            return nRes;
        }

        public int Open(int nId, string strIp, int nPort)
        {
            int nRes = 0;

            if (Session != null)
            {
                if (Session.IsOpen() == false)
                {
                    nRes = Session.Open(nId, strIp, nPort);
                }
            }

            return nRes;
        }

        public int Open(int nId, string strPort, int nBaudrate, int nParity)
        {
            int nRes = 0;
            return nRes;
        }

        public int Close()
        {
            int nRes = 0;

            // Going through IsOpen means a closed port or a missing session returns 0 without
            // calling the session.
            if (IsOpen())
            {
                nRes = Session.Close();
            }

            return nRes;
        }

        public int GetKind()
        {
            int nRes = 0;
            if (Session != null)
            {
                // Reports the session's connection code, 2 for RS232, or 0 with no session.
                nRes = Session.GetCode();
            }

            return nRes;
        }

        public override int SendData(IData iData)
        {
            int nRes = 0;

            if (Session != null)
            {
                // The session keeps this frame for timed resends, so calling again replaces the
                // pending frame and restarts its retry count.
                nRes = Session.SendData(iData);
            }

            return nRes;
        }
        #endregion
    }
}
