/*
 * Manages one outgoing TCP connection with asynchronous connect, send and receive, plus two
 * System.Threading timers that run on thread-pool threads. Open stores the settings, InitSocket
 * creates the socket, and BeginConnect hands the result to OpenAsyncCallback. Meanwhile the
 * connect timer gives up after Timeout ms, and the retry timer checks once a second for an
 * unanswered send. After a connect, ReadyReceive and RecvAsyncCallback form a loop: each read goes
 * to the data callback, whose return value either clears the accumulated bytes or restarts the
 * reply wait. SendData keeps its buffer so RetryTimer_Tick can resend it until Retry resends are
 * used up, and thisSocket and the flags are shared by the caller, the socket callbacks and both
 * timers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Zaldetor.Ethernet
{
    public class AsycSock : IConnect
    {
        //====================================================
        //  전역 상수
        public const int Code = 0x01;
        public const string Name = "ETHERNET";
        /// <summary>
        /// Null until InitSocket runs. Close, the failed-connect branch of OpenAsyncCallback and
        /// ConnectTimer_Tick set it back to null, so the next Open builds a new socket.
        /// </summary>
        public Socket thisSocket;    // TCP 메인 소켓
        /// <summary>
        /// Created once by ReadyReceive and reused for every later read. Its accumulated bytes and
        /// count carry across reads until the data callback returns 1 or the peer closes.
        /// </summary>
        private StateObject m_clIocpState;
        /// <summary>
        /// Must be set before the connection receives data. RecvAsyncCallback calls it for every
        /// non-empty read without a null check, and an exception there ends in the catch that
        /// closes the socket.
        /// </summary>
        private SockReceiveDelegate m_dgtCallBackRecvData;
        /// <summary>
        /// Optional; each status report checks it for null first and skips the report when it is
        /// unset.
        /// </summary>
        private DataReceiveDelegate m_dgtCallBackRecvState;
        /// <summary>
        /// Created by Open each time a BeginConnect is started; it calls RetryTimer_Tick at once
        /// and then every 1000 ms.
        /// </summary>
        private Timer m_tRetryTimer;
        /// <summary>
        /// Due after Timeout ms. SetConnectTimer(false) disposes it on the first tick or when the
        /// connect callback runs, so it acts once per attempt.
        /// </summary>
        private Timer m_tConnectTimer;
        /// <summary>
        /// The pending BeginConnect result that ConnectTimer_Tick reads; its AsyncState is the
        /// socket.
        /// </summary>
        private IAsyncResult m_arConnectResult;

        /// <summary>
        /// Time of the last send, resend or wait restart; RetryTimer_Tick measures elapsed
        /// milliseconds from here against Timeout.
        /// </summary>
        private DateTime m_dtmRetryTimeStamp
        {
            get;
            set;
        }
        /// <summary>
        /// True while a reply is awaited. SendData (when Retry &gt; 0), RetrySendData and a data
        /// callback result of 8 set it; every completed receive and every expired wait clear it.
        /// </summary>
        private bool m_blOnTimeOut
        {
            get;
            set;
        }
        /// <summary>
        /// Counts the resends done for the current message: SendData resets it to 0, and
        /// RetryTimer_Tick adds 1 after each resend.
        /// </summary>
        private int m_nRetriedCount;
        /// <summary>
        /// Buffer of the last SendData, kept for RetrySendData. Before any SendData it is null, so
        /// a resend throws inside the try and returns 0.
        /// </summary>
        private byte[] m_arrBackupData;
        /// <summary>
        /// True while a BeginConnect is pending, so Open skips starting a second one; the connect
        /// callback, the connect timer and Close clear it.
        /// </summary>
        private bool m_blOnTryOpen;
        // 리슨 서버인지, 클라이언트인지 구분
        public int IsServer
        {
            get;
            set;
        }
        // ID 번호
        public int Id
        {
            get;
            set;
        }

        //  포트 번호
        public int Port
        {
            get;
            set;
        }
        // IP Address, DNS 주소
        public string Ip
        {
            get;
            set;
        }
        // Timeout 시간(단위 밀리초)
        public int Timeout
        {
            get;
            set;
        }
        /// Re Try 횟수
        public int Retry
        {
            get;
            set;
        }
        /// <summary>
        /// 프로토콜 타입 지정
        /// </summary>
        public ProtocolType SockProtocolType
        {
            get;
            set;
        }

        //====================================================
        //      소켓 초기화
        public int InitSocket()
        {
            // Returns 1 when a new socket is made and 2 when one already exists. It returns 0 when
            // SockProtocolType is not Tcp, because the switch has only a Tcp case.
            int nRes = 0;
            if (thisSocket == null)
            {
                ProtocolType emSockType = SockProtocolType;                     //TCP 기준

                switch (emSockType)
                {
                    case ProtocolType.Tcp:
                        thisSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, SockProtocolType);
                        nRes = 1;
                        break;
                }
            }
            else
            {
                nRes = 2;
            }

            return nRes;
        }

        //----------------------------------------------------
        private RecvFrom recvFrom = new RecvFrom();

        public AsycSock()
        {
            // Ip stays null here, so Open() needs Ip set first: the full Open overload calls Trim
            // on it outside any try block.
            Timeout = 3000;
            Retry = 3;
            SockProtocolType = ProtocolType.Tcp;
        }

        //====================================================
        //  Public 호출 멤버 함수
        //----------------------------------------------------


        //--------------------------------------------
        public AsycSock(int nId, string strIp, int nPort)
        {
            Id = nId; Ip = strIp; Port = nPort;
            Timeout = 3000;
            Retry = 3;
            SockProtocolType = ProtocolType.Tcp;
        }

        //--------------------------------------------
        public AsycSock(int nId, string strIp, int nPort, int nTimeout, int nRetry)
        {
            Id = nId; Ip = strIp; Port = nPort; Timeout = nTimeout; Retry = nRetry;
            SockProtocolType = ProtocolType.Tcp;
        }

        //--------------------------------------------
        public AsycSock(int nId, ProtocolType emSockType, string strIp, int nPort, int nTimeout, int nRetry)
        {
            Id = nId; Ip = strIp; Port = nPort; Timeout = nTimeout; Retry = nRetry;
            SockProtocolType = emSockType;
        }

        //====================================================
        /// <summary>
        ///  데이타 수신을 위해 설정된 콜백 함수 지정
        /// </summary>
        /// <param name="dgtRecvData"></param>
        /// <returns></returns>
        public int SetCallBackRecvData(SockReceiveDelegate dgtRecvData)
        {
            // A null delegate is ignored and returns 0, leaving any earlier callback in place; 1
            // means the delegate was stored.
            int nRes = 0;

            if (dgtRecvData != null)
            {
                m_dgtCallBackRecvData = dgtRecvData;
                nRes = 1;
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
                m_dgtCallBackRecvState = dgtRecvState;
                nRes = 1;
            }

            return nRes;
        }

        //====================================================
        // 내용 : 포트 종류 얻기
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

        //====================================================
        // 내용 : 소켓이 열려 있는지 여부 확인
        public bool IsOpen()
        {
            // Socket.Connected reflects the last completed I/O, so it can stay true after the peer
            // goes away until a send or receive fails.
            bool blOpen = false;

            if (thisSocket != null)
            {
                blOpen = thisSocket.Connected;
            }

            return blOpen;
        }

        //====================================================
        // 내용 : 열려 있는 포트를 닫기
        public int Close()
        {
            // Returns 1 after closing and dropping the socket, and 0 when there was none or
            // closing threw. Shutdown is called only on a connected socket because it throws on
            // one that is not.
            int nRes = 0;

            if (thisSocket != null)
            {
                try
                {
                    if (thisSocket.Connected)
                    {
                        thisSocket.Shutdown(SocketShutdown.Both);  // 데이타 송수신 중단
                    }
                    thisSocket.Close();
                    thisSocket = null;
                    // Connection flags are reset whether or not the socket was connected.
                    m_blOnTryOpen = false;
                    nRes = 1;
                }
                catch
                {
                }

            }

            return nRes;
        }

        //====================================================
        // 내용 : 지정된 포트를 오픈
        public int Open()
        {
            int nRes = 0;

            // Reuses the Id, protocol, Ip, Port, Timeout and Retry stored by a constructor or an
            // earlier Open.
            nRes = Open(Id, SockProtocolType, Ip, Port, Timeout, Retry);

            return nRes;
        }

        //====================================================
        // 내용 : 네트웍 연결을 위해 IP & Port 설정
        public int Open(int nId, string strIp, int nPort)
        {
            // Uses TCP, 3000 ms and 3 resends, overwriting any Timeout and Retry set before.
            int nRes = Open(nId, ProtocolType.Tcp, strIp, nPort, 3000, 3);

            return nRes;
        }

        //====================================================
        // 내용 : 네트웍 연결을 위해 IP & Port 설정
        public int Open(int nId, string strIp, int nPort, int nTimeout, int nRetryCt)
        {
            int nRes = Open(nId, ProtocolType.Tcp, strIp, nPort, nTimeout, nRetryCt);

            return nRes;
        }

        //====================================================
        // 내용 : 네트웍 연결을 위해 IP & Port 설정
        public int Open(int nId, ProtocolType emSockType, string strIp, int nPort, int nTimeout, int nRetryCt)
        {
            int nRes = 0;

            // Throws on a null strIp before any state is changed.
            strIp = strIp.Trim();

            // Stored first so that Open() can later repeat the same connection with no arguments.
            Id = nId;
            Ip = strIp;
            Port = nPort;
            Timeout = nTimeout;
            Retry = nRetryCt;
            SockProtocolType = emSockType;

            nRes = InitSocket();

            // InitSocket gives 1 for a new socket or 2 for an existing one; 0 skips everything and
            // is returned as is.
            if (nRes > 0)
            {
                // recvFrom is the single source tag passed to both callbacks for this connection.
                recvFrom.Id = Id;
                recvFrom.Name = strIp;
                recvFrom.Port = Port;
                recvFrom.Type = 1;
                recvFrom.RecvSize = 0;

                // Close also clears m_blOnTryOpen, so a connected socket is replaced and the guard
                // below lets a new connect start.
                if (thisSocket.Connected)             // 기존에 대기중인 연결 닫기
                {
                    Close();
                    InitSocket();
                }

                if (Ip.Length < 1)
                {
                    nRes = -101;
                }

                if (Port == 0)
                {
                    nRes = -102;
                }

                // Returned when the address check fails, TryParse rejects the address or
                // BeginConnect throws. Only the started-or-pending path sets 1.
                nRes = -107;
                try
                {
                    IPAddress ipAddress;
                    string ipReal = "";
                    // The endpoint is built only when CommonFunction.GetNoneZeroIP succeeds and
                    // its ipReal output parses as a literal IP address; IPAddress.TryParse does no
                    // DNS lookup.
                    if (CommonFunction.GetNoneZeroIP(strIp, ref ipReal) && IPAddress.TryParse(ipReal, out ipAddress))
                    {
                        IPEndPoint endPoint = new IPEndPoint(ipAddress, Port);

                        // While a connect is pending, the call returns 1 without a new attempt or
                        // new timers.
                        if (!m_blOnTryOpen)
                        {
                            // The socket is passed as the async state, which OpenAsyncCallback and
                            // ConnectTimer_Tick cast back to finish or abandon the attempt.
                            IAsyncResult ar = thisSocket.BeginConnect(endPoint, new AsyncCallback(OpenAsyncCallback), thisSocket);
                            m_blOnTryOpen = true;
                            // Example: with Timeout 3000, the connect is abandoned about 3 s after
                            // this line. A send's reply wait, checked once a second, expires
                            // between 3 and about 4 s after the send.
                            SetConnectTimer(true, ar);
                            // 재시도시간
                            m_tRetryTimer = new Timer(RetryTimer_Tick, null, 0, 1000);
                        }

                        // 1 only means a connect was started or is pending; the outcome arrives
                        // later through the state callback.
                        nRes = 1;
                    }
                }
                catch (Exception ex)
                {
                }
            }

            return nRes;
        }

        //====================================================
        // 내용 : 데이타 전송
        public int SendData(IData iData)
        {
            int nRes = 0;

            // -103 means no socket exists yet and -104 that it is not connected; no send is
            // attempted in either case.
            if (thisSocket == null)
            {
                nRes = -103;
                return nRes;
            }

            if (!thisSocket.Connected)
            {
                nRes = -104;
                return nRes;
            }

            try
            {
                // A new message starts its own resend count from zero.
                m_nRetriedCount = 0;
                // iData must be a SendData; any other type throws InvalidCastException inside the
                // try, and the method returns 0.
                m_arrBackupData = ((SendData)iData).btBuffer;
                // Completion goes to SendAsyncCallback, whose body is empty, so 1 only reports
                // that the send was started.
                thisSocket.BeginSend(m_arrBackupData, 0, m_arrBackupData.Length, 0,
                    new AsyncCallback(SendAsyncCallback), thisSocket);

                // 전송후 응답 대기 시간
                if (Retry > 0)
                {
                    // With Retry 0 this send arms no reply wait, so no resend and no timeout
                    // report follow from it.
                    m_dtmRetryTimeStamp = DateTime.Now;
                    m_blOnTimeOut = true;
                }

                nRes = 1;
            }
            catch (Exception ex)
            {
            }

            return nRes;
        }

        //====================================================
        // 내용 : 데이타 재전송
        public int RetrySendData()
        {
            int nRes = 0;

            if (thisSocket == null)
            {
                nRes = -103;
                return nRes;
            }

            if (!thisSocket.Connected)
            {
                nRes = -104;
                return nRes;
            }

            try
            {
                // Unlike SendData, this arms the reply wait whatever Retry is and leaves the
                // resend count to RetryTimer_Tick.
                thisSocket.BeginSend(m_arrBackupData, 0, m_arrBackupData.Length, 0,
                    new AsyncCallback(SendAsyncCallback), thisSocket);

                // 전송후 응답 대기 시간
                m_dtmRetryTimeStamp = DateTime.Now;
                m_blOnTimeOut = true;

                nRes = 1;
            }
            catch (Exception ex)
            {
            }

            return nRes;
        }

        //====================================================
        // 내용 : 수신 대기 설정
        private void ReadyReceive()
        {
            try
            {
                // Called once after connecting and then at the end of each receive callback. At
                // most one receive is outstanding, so the shared state object is never used by two
                // reads at once.
                if (thisSocket != null && thisSocket.Connected)
                {
                    if (m_clIocpState == null)
                    {
                        m_clIocpState = new StateObject();
                    }
                    m_clIocpState.workSocket = thisSocket;
                    thisSocket.BeginReceive(m_clIocpState.btBuffer, 0, StateObject.BufferSize, 0,
                            new AsyncCallback(RecvAsyncCallback), m_clIocpState);
                }
            }
            catch (Exception ex)
            {
            }
        }

        //====================================================
        //------------------------------------------------------------
        // 비동기 Connect callback
        private void OpenAsyncCallback(IAsyncResult ar)
        {
            try
            {
                // Disposing the connect timer first keeps ConnectTimer_Tick from also handling
                // this attempt once the callback has run.
                SetConnectTimer(false, null);
                Socket sock = (Socket)ar.AsyncState;

                // Connected is checked before EndConnect. On failure EndConnect is skipped, the
                // socket is closed and dropped so the next Open builds a new one, and the failure
                // code is reported.
                if (sock.Connected)
                {
                    sock.EndConnect(ar);
                    ReadyReceive();

                    // 상태 메시지 표시
                    if (m_dgtCallBackRecvState != null)
                    {
                        RecvSate clRecvSt = new RecvSate();
                        clRecvSt.StCode = 0x04;
                        clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                        m_dgtCallBackRecvState(recvFrom, clRecvSt);
                    }
                }
                else
                {
                    if (thisSocket != null)
                    {
                        thisSocket.Close();
                        thisSocket = null;
                    }

                    // 상태 메시지 표시
                    if (m_dgtCallBackRecvState != null)
                    {
                        RecvSate clRecvSt = new RecvSate();
                        clRecvSt.StCode = -1002;
                        clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                        m_dgtCallBackRecvState(recvFrom, clRecvSt);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Cleared after both outcomes and after an exception, so a later Open can start a new
            // attempt.
            m_blOnTryOpen = false;
        }

        //------------------------------------------------------------
        // 비동기 Recv callback
        private void RecvAsyncCallback(IAsyncResult ar)
        {
            // Any completed receive, even one with no data or one that throws, ends the reply wait
            // so the retry timer does not resend.
            m_blOnTimeOut = false;
            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket sock = state.workSocket;

                // EndReceive returns the byte count; 0 means the peer closed the connection.
                int nDataRead = sock.EndReceive(ar);
                if (nDataRead > 0)
                {
                    // Bytes are appended only when strictly more room is left than was read.
                    // Example: with 9216 bytes held, a 1024-byte read leaves 10240 - 9216 = 1024,
                    // which is not more than 1024, so the read is reported with -105 and not
                    // appended.
                    if (state.btReceive.Length - state.nRecvSize > nDataRead)
                    {
                        Buffer.BlockCopy(state.btBuffer, 0, state.btReceive, state.nRecvSize, nDataRead);
                        state.nRecvSize += nDataRead;
                    }
                    else
                    {
                        // 상태 메시지 표시
                        if (m_dgtCallBackRecvState != null)
                        {
                            RecvSate clRecvSt = new RecvSate();
                            clRecvSt.StCode = -105;
                            clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                            m_dgtCallBackRecvState(recvFrom, clRecvSt);
                        }
                    }

                    // The callback gets btBuffer, which holds only the latest read, not the
                    // accumulated btReceive; RecvSize says how many leading bytes are new.
                    recvFrom.RecvSize = nDataRead;
                    int nRet = m_dgtCallBackRecvData(recvFrom, state.btBuffer);

                    // 1 empties the accumulation, 8 starts a fresh reply wait from now, and any
                    // other value leaves both as they are.
                    switch (nRet)
                    {
                        case 1:
                            Array.Clear(state.btReceive, 0, state.btReceive.Length);
                            state.nRecvSize = 0;
                            break;
                        case 8:
                            // 응답 대기 재시작
                            m_dtmRetryTimeStamp = DateTime.Now;
                            m_blOnTimeOut = true;
                            break;
                    }

                    // Re-armed only after the callback returns, so btBuffer stays unchanged while
                    // the callback reads it; a callback that keeps the data must copy it.
                    ReadyReceive();
                }
                else
                {
                    // 상태 메시지 표시
                    if (m_dgtCallBackRecvState != null)
                    {
                        RecvSate clRecvSt = new RecvSate();
                        clRecvSt.StCode = 0x05;
                        clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                        m_dgtCallBackRecvState(recvFrom, clRecvSt);
                        Close();
                    }
                    // The accumulated count is reset when the peer closes.
                    state.nRecvSize = 0;
                }
            }
            catch (Exception ex)
            {
                // Only a failure on the current socket closes it, so a late callback from a socket
                // that Close or Open already replaced does not tear down the new connection.
                StateObject stErr = ar.AsyncState as StateObject;
                if (stErr != null && thisSocket != null && stErr.workSocket == thisSocket)
                {
                    try
                    {
                        Close();
                        // 상태 메시지 표시
                        if (m_dgtCallBackRecvState != null)
                        {
                            RecvSate clRecvSt = new RecvSate();
                            clRecvSt.StCode = 0x05;
                            clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                            m_dgtCallBackRecvState(recvFrom, clRecvSt);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        //--------------------------------------
        //  보낸 Callback함수
        private void SendAsyncCallback(IAsyncResult ar)
        {
        }

        //------------------------------------
        private void SetConnectTimer(bool blFlag, IAsyncResult ar)
        {
            if (blFlag)
            {
                // Due time and period are both Timeout, but the first tick disposes the timer, so
                // it fires once.
                m_arConnectResult = ar;
                m_tConnectTimer = new Timer(ConnectTimer_Tick, null, Timeout, Timeout);

                return;
            }

            if (m_tConnectTimer != null)
            {
                m_tConnectTimer.Dispose();
            }
        }

        //------------------------------------
        private void RetryTimer_Tick(object stateInfo)
        {
            // Example with Retry 3 and Timeout 3000: after a send with no reply, resends happen
            // about 3, 6 and 9 s later, raising the count to 3. The next expiry reports -79 and
            // stops.
            if (m_blOnTimeOut)
            {
                if ((DateTime.Now - m_dtmRetryTimeStamp).TotalMilliseconds > Timeout)
                {
                    // Cleared before resending. RetrySendData sets it again, but if the resend
                    // finds no socket or no connection it stays false and no further resends
                    // follow, though the count still rises.
                    m_blOnTimeOut = false;

                    if (m_nRetriedCount >= Retry)
                    {
                        // 상태 메시지 표시
                        if (m_dgtCallBackRecvState != null)
                        {
                            RecvSate clRecvSt = new RecvSate();
                            // With Retry 0 the first expiry reports at once. That wait can only
                            // come from a data callback result of 8, because SendData arms none
                            // when Retry is 0.
                            clRecvSt.StCode = Retry > 0 ? -79 : -22;
                            clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                            m_dgtCallBackRecvState(recvFrom, clRecvSt);
                        }

                        return;
                    }

                    RetrySendData();

                    m_nRetriedCount++;
                }
            }
        }

        //------------------------------------
        private void ConnectTimer_Tick(object stateInfo)
        {
            // Disposed first so the timer does not fire again while this runs.
            SetConnectTimer(false, null);
            try
            {
                // m_arConnectResult.AsyncState is the socket passed to BeginConnect in Open.
                Socket sock = (Socket)m_arConnectResult.AsyncState;

                if (sock.Connected)
                {
                    sock.EndConnect(m_arConnectResult);
                }
                else
                {
                    // Closing the socket ends the pending connect; this path sends no status
                    // report itself.
                    if (thisSocket != null)
                    {
                        thisSocket.Close();
                        thisSocket = null;
                    }
                }

                // Cleared so a later Open can start a new attempt.
                m_blOnTryOpen = false;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
