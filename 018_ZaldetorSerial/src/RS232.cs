/*
 * Drives a serial port through System.IO.Ports.SerialPort: Open configures and opens it, SendData
 * writes a frame, and received bytes and state changes go to two delegates registered beforehand.
 * The last frame written is kept so that a System.Threading.Timer ticking every 100 ms can resend
 * it when no reply arrives within Timeout milliseconds. It resends up to Retry times and then
 * reports state -79. The same timer also polls for waiting bytes and feeds them to the receive
 * handler. Open must come before SendData, which returns -103 without a port, and Close drops an
 * open port so the next Open builds a new one.
 */
namespace Zaldetor.Serial
{
    using System;
    using System.IO.Ports;
    using System.Threading;
    using Zaldetor.Scale;
    using static Zaldetor.Scale.Data;
    using static Zaldetor.Scale.Data.Structure;

    public class RS232 : IConnect
    {
        public int Id { get; set; }

        public const int Code = 2;
        public const string Name = "RS232";

        public int m_Baudrate { get; set; }
        public string PortName { get; set; }
        public int m_DataBits { get; set; }
        public int m_Parity { get; set; }
        public int m_StopBits { get; set; }
        public int Timeout { get; set; }
        public int Retry { get; set; }
        public string mStrCountry { get; set; }

        /// <summary>
        /// Null until InitSocket runs, and null again after Close releases an open port; IsOpen
        /// treats null as closed.
        /// </summary>
        public SerialPort thisPort;

        private SockReceiveDelegate m_dgtCallBackRecvData;
        private DataReceiveDelegate m_dgtCallBackRecvState;

        public byte?[] m_arrRecvBuffer;
        public byte?[] m_arrSendBuffer;

        private RecvFrom recvFrom = new RecvFrom();

        /// <summary>
        /// Created by a successful Open and running from then on at DF_TIMER_CYCLE, whether or not
        /// a reply is awaited.
        /// </summary>
        private Timer m_tRetryTimer;
        public TimerCallback m_RetryDelegate;
        /// <summary>
        /// Counts resends already made for the current frame; SendData zeroes it and each timed
        /// resend adds one.
        /// </summary>
        private int m_nRetriedCount;
        // 재시도시 재전송할 백업 데이터
        private byte[] m_arrBackupData;
        // 수신 시간 체크 대기 변수
        private int m_curRetryWaitTime = -1;
        // 수신 시간 만료 Check를 위한 Timer 체크 간격
        public const int DF_TIMER_CYCLE = 100;
        private AutoResetEvent m_autoEvent = new AutoResetEvent(true);

        /// <summary>
        /// Allocates only missing buffers, 10240 and 4096 nullable bytes, and always returns 0; a
        /// second call keeps the existing buffers.
        /// </summary>
        public int InitSendRecvBuffer()
        {
            int nRes = 0;

            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte?[10 * 1024];
            }

            if (m_arrSendBuffer == null)
            {
                m_arrSendBuffer = new byte?[4 * 1024];
            }

            return nRes;
        }

        /// <summary>
        /// Returns 1 after creating a port and hooking DataReceived, or 2 when a port already
        /// exists. Open proceeds on either, since both are positive, and the handler is attached
        /// once per port object.
        /// </summary>
        public int InitSocket()
        {
            int nRes = 0;

            if (thisPort == null)
            {
                thisPort = new SerialPort();
                thisPort.DataReceived += new SerialDataReceivedEventHandler(thisPort_DataReceived);
                nRes = 1;
            }
            else
            {
                nRes = 2;
            }

            return nRes;
        }

        /// <summary>
        /// Defaults give 8 data bits, no parity, one stop bit, a 3000 ms reply timeout and 3
        /// resends; mStrCountry stays null.
        /// </summary>
        public RS232(int nId, string strPort, int nBaudrate)
        {
            this.Id = nId;
            this.PortName = strPort;
            this.m_Baudrate = nBaudrate;
            this.m_DataBits = 8;
            this.m_Parity = 0;
            this.m_StopBits = 1;
            this.Timeout = 3000;
            this.Retry = 3;
        }

        public RS232(int nId, string strPort, int nBaudrate, int nDataBits, int nParity, int nStopBits, int nTimeout, int nRetry, string strCountry)
        {
            this.Id = nId;
            this.PortName = strPort;
            this.m_Baudrate = nBaudrate;
            this.m_DataBits = nDataBits;
            this.m_Parity = nParity;
            this.m_StopBits = nStopBits;
            this.Timeout = nTimeout;
            this.Retry = nRetry;
            this.mStrCountry = strCountry;
        }

        public int GetKind()
        {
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
            bool bRes = false;

            if (thisPort != null)
            {
                bRes = thisPort.IsOpen;
            }

            return bRes;
        }

        /// <summary>
        /// Disposes the retry timer, then returns 1 only when an open port was closed and dropped;
        /// a closed port is kept, and exceptions end in 0.
        /// </summary>
        public int Close()
        {
            int nRes = 0;

            if (thisPort != null)
            {
                try
                {
                    this.m_tRetryTimer.Dispose();

                    if (thisPort.IsOpen == true)
                    {
                        thisPort.Close();
                        thisPort = null;
                        nRes = 1;
                    }
                }
                catch (Exception)
                {
                }
            }

            return nRes;
        }

        public int Open()
        {
            return Open(this.Id, this.PortName, this.m_Baudrate, this.m_DataBits, this.m_Parity, this.m_StopBits, this.Timeout, this.Retry);
        }

        /// <summary>
        /// Resets Timeout and Retry to 3000 ms and 3 before opening, replacing any constructor
        /// values, while data bits, parity and stop bits come from the stored properties.
        /// </summary>
        public int Open(int nId, string strPort, int nBaudrate)
        {
            this.Timeout = 3000;
            this.Retry = 3;

            return Open(nId, strPort, nBaudrate, this.m_DataBits, this.m_Parity, this.m_StopBits, this.Timeout, this.Retry);
        }

        /// <summary>
        /// Returns 1 when the port ends up open and 0 otherwise. Every 0 result, including an empty
        /// port name or a thrown exception, is also reported as state -1002 through the state
        /// callback.
        /// </summary>
        public int Open(int nId, string strPort, int nBaudrate, int nDataBits, int nParity, int nStipBits, int nTimeout, int nRetryCt)
        {
            int nRes = 0;

            try
            {
                if (strPort != "")
                {
                    nRes = InitSocket();

                    if (nRes > 0)
                    {
                        this.Id = nId;
                        this.Timeout = nTimeout;
                        this.Retry = nRetryCt;
                        // Starting a session clears any retry count left from an earlier frame.
                        this.m_nRetriedCount = 0;

                        this.recvFrom.Id = this.Id;
                        this.recvFrom.Name = strPort;
                        this.recvFrom.Port = -1;
                        this.recvFrom.Type = Code;
                        this.recvFrom.RecvSize = 0;

                        // A port left open is closed, which also sets thisPort to null, so
                        // InitSocket has to build a new port before it is configured.
                        if (thisPort.IsOpen == true)
                        {
                            Close();
                            InitSocket();
                        }

                        thisPort.PortName = strPort;
                        thisPort.BaudRate = nBaudrate;
                        thisPort.DataBits = nDataBits;
                        // The integers are cast straight to the enum values, so parity 0 is None,
                        // 2 is Even, and stop bits 1 is One.
                        thisPort.Parity = (Parity)nParity;
                        thisPort.StopBits = (StopBits)nStipBits;

                        thisPort.Open();

                        if (thisPort.IsOpen == true)
                        {
                            // Success is announced as state 4 before the retry timer starts, so a
                            // state callback registered before Open sees it.
                            RecvSate recv = new RecvSate();
                            recv.StCode = 4;
                            recv.StText = STATE.StateText[recv.StCode];

                            if (m_dgtCallBackRecvState != null)
                            {
                                m_dgtCallBackRecvState(this.recvFrom, recv);
                            }

                            m_RetryDelegate = new TimerCallback(RetryTimer_Tick);
                            // First tick after 100 ms, then every 100 ms, until Close disposes the
                            // timer.
                            m_tRetryTimer = new Timer(m_RetryDelegate, m_autoEvent, DF_TIMER_CYCLE, DF_TIMER_CYCLE);

                            nRes = 1;
                        }
                        else
                        {
                            nRes = 0;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                nRes = 0;
                e.Message.ToString();
            }

            if (nRes == 0)
            {
                RecvSate recv = new RecvSate();
                recv.StCode = -1002;
                recv.StText = STATE.StateText[recv.StCode];

                if (m_dgtCallBackRecvState != null)
                {
                    m_dgtCallBackRecvState(recvFrom, recv);
                }
            }

            return nRes;
        }

        public int SendData(IData iData)
        {
            int nRes = 0;

            if (thisPort == null)
            {
                nRes = -103;
                return nRes;
            }

            try
            {
                // 재시도 시 재전송할 데이터 백업
                this.m_nRetriedCount = 0;
                // Keeps the caller's buffer array itself, not a copy, for RetrySendData; iData
                // must be a SendData, or the cast throws and the method returns 0.
                this.m_arrBackupData = ((SendData)iData).btBuffer;
                thisPort.Write(this.m_arrBackupData, 0, this.m_arrBackupData.Length);
                // Starts the reply wait at 0 ms, which each timer tick then advances.
                SetRetryTimer(true);

                nRes = 1;
            }
            catch (Exception)
            {
            }

            return nRes;
        }

        public int RetrySendData()
        {
            int nRes = 0;

            if (thisPort == null)
            {
                nRes = -103;
                return nRes;
            }

            try
            {
                // 백업된 데이터로 재전송 시도
                thisPort.Write(this.m_arrBackupData, 0, this.m_arrBackupData.Length);
                // Restarting the wait gives each resend a full Timeout before the next one.
                SetRetryTimer(true);

                nRes = 1;
            }
            catch (Exception)
            {
            }

            return nRes;
        }

        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            int nRes = 0;

            if (dgtRecvData != null)
            {
                m_dgtCallBackRecvData = dgtRecvData;
                nRes = 1;
            }

            return nRes;
        }

        public int SetCallBackRecvState(DataReceiveDelegate dgtRecvState)
        {
            int nRes = 0;

            if (dgtRecvState != null)
            {
                m_dgtCallBackRecvState = dgtRecvState;
                nRes = 1;
            }

            return nRes;
        }

        private void thisPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs s)
        {
            try
            {
                int nRecvSize = 0;
                // Reads only what is buffered at this moment, so one frame can arrive split across
                // several calls, each passing only its own bytes.
                byte[] arrBuf = new byte[thisPort.BytesToRead];

                nRecvSize = thisPort.Read(arrBuf, 0, arrBuf.Length);
                // The reply wait stops before the callback runs, even when zero bytes were read.
                SetRetryTimer(false);

                if (nRecvSize > 0)
                {
                    recvFrom.RecvSize = nRecvSize;
                    int nSvrRecvRes = m_dgtCallBackRecvData(recvFrom, arrBuf);

                    // A callback result of 8 restarts the wait at 0 ms without resetting
                    // m_nRetriedCount, so later timeouts keep resending the same backed-up frame.
                    if (nSvrRecvRes == 8)
                    {
                        SetRetryTimer(true);
                    }
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// true starts the wait by setting the elapsed time to 0, and false stops it with -1; the
        /// timer counts only while the value is 0 or more.
        /// </summary>
        private void SetRetryTimer(bool blFlag)
        {
            if (blFlag)
            {
                m_curRetryWaitTime = 0;
            }
            else
            {
                m_curRetryWaitTime = -1;
            }
        }

        private void RetryTimer_Tick(Object stateInfo)
        {
            // Mono never raises DataReceived, so waiting bytes are also read here.
            if (thisPort != null && thisPort.IsOpen && thisPort.BytesToRead > 0)
                thisPort_DataReceived(thisPort, null);

            // Negative means no reply is awaited, so only the polling above runs.
            if (m_curRetryWaitTime < 0)
            {
                return;
            }

            // With Timeout 3000, thirty ticks of 100 ms reach 3000 and trigger the check below.
            m_curRetryWaitTime = m_curRetryWaitTime + DF_TIMER_CYCLE;

            if (m_curRetryWaitTime >= Timeout)
            {
                // With Retry 3, resends happen at counts 0, 1 and 2, each restarting the wait. The
                // fourth timeout, about 12 s after SendData, stops waiting and reports -79.
                if (m_nRetriedCount >= Retry)
                {
                    SetRetryTimer(false);

                    if (m_dgtCallBackRecvState != null)
                    {
                        RecvSate recv = new RecvSate();
                        recv.StCode = -79;
                        recv.StText = STATE.StateText[recv.StCode];

                        m_dgtCallBackRecvState(recvFrom, recv);
                    }
                }
                else
                {
                    // RetrySendData restarts the wait before the count rises. If its write throws,
                    // the count still rises and the wait stays past Timeout, so the next tick
                    // tries again.
                    RetrySendData();
                    m_nRetriedCount++;
                }
            }
        }
    }
}
