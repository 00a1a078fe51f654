/*
 * Runs a TCP listener that accepts clients on its own thread, giving each accepted socket its own
 * receive buffer and a map entry keyed as "address_port". StartListen checks its arguments and
 * both callbacks, then starts ListenWorkerThread, which binds once, loops on Accept, reports each
 * new client to the state callback and starts OnRecvCallBack. That callback forwards each read to
 * the data callback and re-arms itself until the peer closes or a read fails. SendData(ip, port,
 * data) finds a client by that key and sends, and StopListen raises the stop flag, connects to its
 * own port to wake the blocked Accept, then closes every client and the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Zaldetor.Ethernet
{
    public class Server : IConnect
    {
        //====================================================
        //  전역 상수
        public const int Code = 0x08;
        public const string Name = "SERVER";

        //====================================================
        //  글로벌 변수 선언
        private int m_nPort;
        /// <summary>
        /// Passed to Listen as the backlog of pending connections; it does not cap how many clients
        /// stay in m_mapClients.
        /// </summary>
        private int m_nSessionCt;
        /// <summary>
        /// Created and bound by ListenWorkerThread only while null; StopListen sets it back to null
        /// so the next StartListen binds again.
        /// </summary>
        private Socket m_sockListen;
        private SockReceiveDelegate m_dgtCallBackRecvData;
        private DataReceiveDelegate m_dgtCallBackRecvState;
        private int m_nTimeout;
        /// <summary>
        /// Entries are added on the listener thread and removed from socket callbacks under a
        /// lock on the map.
        /// </summary>
        private Dictionary<string, Socket> m_mapClients;
        /// <summary>
        /// Empty means ListenWorkerThread binds to IPAddress.Any, though StartListen refuses an
        /// empty address.
        /// </summary>
        private string m_strIP = "";

        public int WorkType { get; set; }
        public int WorkData { get; set; }
        public int WorkDataSub { get; set; }
        public int RecvCountInOneData { get; set; }
        public int SendCountInOneData { get; set; }
        public int RecvDataSize { get; set; }
        public bool IsRecvRemain { get; set; }
        public bool IsSendRemain { get; set; }

        /// <summary>
        /// Shared by all clients: SendData replaces it only for sub data 9, and other sends reuse
        /// whatever it last held.
        /// </summary>
        public byte[] m_arrSendBuffer;
        /// <summary>
        /// Sets the size of the receive buffer that each accepted client gets for its own reads.
        /// </summary>
        public byte[] m_arrRecvBuffer;
        public int m_nRecvExpectSize;
        public int m_nRecvCurSize;
        public SendData BackupSendData { get; set; }

        public int GetCode()
        {
            return Code;
        }

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Starts true so the listener loop does not run until StartListen clears it; StopListen
        /// sets it again.
        /// </summary>
        private bool IsThreadStop = true;


        //--------------------------------------------
        public Server()
        {
            // This constructor registers no callbacks, so StartListen returns 0 until both are
            // set.
            if (m_mapClients == null)
            {
                m_mapClients = new Dictionary<string, Socket>();
            }
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }
            m_nTimeout = 15;          // 15 초
        }

        //--------------------------------------------
        public Server(SockReceiveDelegate dgtRecvData, DataReceiveDelegate dgtRecvState)
        {
            if (m_mapClients == null)
            {
                m_mapClients = new Dictionary<string, Socket>();
            }
            if (m_arrRecvBuffer == null)
            {
                m_arrRecvBuffer = new byte[0x2800];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            // Placeholders; StartListen overwrites the address, port and session count.
            m_strIP = "";
            m_nPort = 0;
            m_nSessionCt = 10;
            m_nTimeout = 15;          // 15 초

            // A null argument leaves that callback unset, which also makes StartListen refuse to
            // start.
            SetCallBackRecvData(dgtRecvData);
            SetCallBackRecvState(dgtRecvState);
        }
        //==================================================
        // 내용 : 소켓이 열려 있는지 여부 확인
        public bool IsOpen()
        {
            // Listener state comes from IsListen, not from this method.
            bool blOpen = false;

            return blOpen;
        }

        //====================================================
        // 내용 : 데이타 수신을 위해 설정된 콜백 함수 지정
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

        //====================================
        /// <summary>
        /// 수신된 Callback함수
        /// </summary>
        /// <param name="ar"></param>
        public void OnRecvCallBack(IAsyncResult ar)
        {
            // RemoteEndPoint is read inside the try block, so a disposed socket is handled by
            // the catch.
            object[] arrState = (object[])ar.AsyncState;
            // The state is the { socket, buffer } array built in ListenWorkerThread, passed on
            // unchanged with each re-arm.
            Socket sock = (Socket)arrState[0];
            byte[] arrRecvBuffer = (byte[])arrState[1];
            IPEndPoint endPoint = null;
            string strKey = "";

            try
            {
                endPoint = (IPEndPoint)sock.RemoteEndPoint;
                // Rebuilt from RemoteEndPoint in the same "address_port" form as the accept-time
                // key, so the entry can be found again on close. If RemoteEndPoint throws, the key
                // stays empty and the catch removes nothing.
                strKey = string.Format("{0}_{1}", endPoint.Address.ToString(), endPoint.Port);
                // 0 bytes means the peer closed its side.
                Int32 nDataRead = sock.EndReceive(ar);
                if (nDataRead > 0)
                {
                    if (m_dgtCallBackRecvData != null)
                    {
                        RecvFrom recvFrom = new RecvFrom();
                        recvFrom.Id = -1;
                        recvFrom.Type = 5;
                        recvFrom.WorkType = 2;
                        recvFrom.RecvSize = nDataRead;
                        recvFrom.Name = endPoint.Address.ToString();
                        recvFrom.Port = endPoint.Port;

                        // The whole client buffer is passed, so only the first RecvSize bytes
                        // belong to this read.
                        m_dgtCallBackRecvData(recvFrom, arrRecvBuffer);
                    }

                    // Re-armed into the same buffer only after the data callback returns, so that
                    // callback must copy any bytes it keeps.
                    sock.BeginReceive(arrRecvBuffer, 0, arrRecvBuffer.Length,
                          SocketFlags.None, new AsyncCallback(OnRecvCallBack), arrState);
                }
                else
                {
                    // 소켓 종료
                    sock.Shutdown(SocketShutdown.Both);
                    sock.Close();
                    lock (m_mapClients)
                    {
                        if (m_mapClients.ContainsKey(strKey))
                        {
                            m_mapClients.Remove(strKey);
                        }
                    }

                    // A clean close is reported with status 5; the error path in the catch reports
                    // nothing.
                    if (m_dgtCallBackRecvState != null)
                    {
                        RecvFrom recvFrom = new RecvFrom();
                        recvFrom.Id = -1;
                        recvFrom.Type = 5;
                        recvFrom.WorkType = 2;
                        recvFrom.RecvSize = 0;
                        recvFrom.Name = endPoint.Address.ToString();
                        recvFrom.Port = endPoint.Port;

                        RecvSate clRecvSt = new RecvSate();
                        clRecvSt.StCode = 5;
                        clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                        m_dgtCallBackRecvState(recvFrom, clRecvSt);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shutdown is wrapped because it throws on a socket that is already closed or not
                // connected; the map entry is removed either way.
                try
                {
                    sock.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                sock.Close();
                lock (m_mapClients)
                {
                    if (m_mapClients.ContainsKey(strKey))
                    {
                        m_mapClients.Remove(strKey);
                    }
                }
            }
        }

        //====================================
        /// <summary>
        /// 보낸 Callback함수
        /// </summary>
        /// <param name="ar"></param>
        public void OnSendCallback(IAsyncResult ar)
        {
            // The async state is the client socket itself, as passed by SendData.
            Socket sock = (Socket)ar.AsyncState;
            string strKey = "";
            try
            {
                IPEndPoint endPoint = (IPEndPoint)sock.RemoteEndPoint;
                strKey = string.Format("{0}_{1}", endPoint.Address.ToString(), endPoint.Port);
                // A successful send changes nothing else; a failed one closes the client and drops
                // its map entry, as a failed read does.
                sock.EndSend(ar);
            }
            catch (Exception ex)
            {
                try
                {
                    sock.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                sock.Close();
                lock (m_mapClients)
                {
                    if (m_mapClients.ContainsKey(strKey))
                    {
                        m_mapClients.Remove(strKey);
                    }
                }
            }
        }

        //====================================
        /// <summary>
        /// Wait Client
        /// </summary>
        public void ListenWorkerThread()
        {
            // Binding and Listen happen only while no listener is set; a restarted thread reuses a
            // listener that is still set.
            if (m_sockListen == null)
            {
                m_sockListen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                if (string.IsNullOrEmpty(m_strIP))
                {
                    m_sockListen.Bind(new IPEndPoint(IPAddress.Any, m_nPort));
                }
                else
                {
                    // IPAddress.Parse throws FormatException on a bad address. The catch in
                    // StartListen's thread then ends the thread, while StartListen has already
                    // returned 1.
                    m_sockListen.Bind(new IPEndPoint(IPAddress.Parse(m_strIP), m_nPort));
                }
                m_sockListen.Listen(m_nSessionCt);
            }

            while (!IsThreadStop)
            {
                // Accept blocks; during StopListen it is released by the loopback connection from
                // ConnectListenSrv.
                Socket sock = m_sockListen.Accept();
                if (sock.Connected)
                {
                    // Once stopping, the accepted socket, normally the wake-up connection, is
                    // neither registered nor read.
                    if (!IsThreadStop)
                    {
                        IPEndPoint endPoint = (IPEndPoint)sock.RemoteEndPoint;
                        string strKey = string.Format("{0}_{1}", endPoint.Address, endPoint.Port);
                        lock (m_mapClients)
                        {
                            // Dictionary.Add throws ArgumentException if the same address and port
                            // are still in the map, and that exception ends the listener thread
                            // through the catch in StartListen.
                            m_mapClients.Add(strKey, sock);
                        }

                        // 클라이언트 접속 알림
                        if (m_dgtCallBackRecvState != null)
                        {
                            RecvFrom recvFrom = new RecvFrom();
                            recvFrom.Id = -1;
                            recvFrom.Type = 5;
                            recvFrom.WorkType = 3;
                            recvFrom.RecvSize = 0;
                            recvFrom.Name = endPoint.Address.ToString();
                            recvFrom.Port = endPoint.Port;

                            RecvSate clRecvSt = new RecvSate();
                            clRecvSt.StCode = 0x0A;
                            clRecvSt.StText = STATE.StateText[clRecvSt.StCode];

                            m_dgtCallBackRecvState(recvFrom, clRecvSt);
                        }

                        // Each client reads into its own array sized like m_arrRecvBuffer, 10240
                        // bytes with the constructors shown, so reads from different clients never
                        // share a buffer.
                        byte[] arrRecvBuffer = new byte[m_arrRecvBuffer.Length];
                        sock.BeginReceive(arrRecvBuffer, 0, arrRecvBuffer.Length,
                            SocketFlags.None, new AsyncCallback(OnRecvCallBack), new object[] { sock, arrRecvBuffer });
                    }
                }
                // Returning ends the thread.
                if (IsThreadStop)
                {
                    return;
                }
            }
        }

        //====================================================
        // 내용 : 소켓이 연결 여부 확인
        public bool IsListen()
        {
            // A listening socket is never Connected; it listens while it is bound.
            bool blListening = m_sockListen != null && m_sockListen.IsBound;

            if (blListening)
            {
                return blListening;
            }
            return blListening;
        }

        //====================================================
        // 내용 : 클라이언트 접속 대기
        public int StartListen(string strIp, int nPort, int nSessionCt)
        {
            // Returns 0 and starts nothing unless the address is non-empty, the port and session
            // count are at least 1, and both callbacks are set.
            int nRes = 0;

            m_strIP = strIp;
            m_nPort = nPort;
            m_nSessionCt = nSessionCt;

            if (string.IsNullOrEmpty(m_strIP) || m_nPort < 1 || m_nSessionCt < 1)
            {
                return nRes;
            }

            if (m_dgtCallBackRecvData == null || m_dgtCallBackRecvState == null)
            {
                return nRes;
            }

            // Cleared before the thread starts so its loop runs.
            IsThreadStop = false;
            // A new Thread is a foreground thread by default, so this one keeps the process alive
            // while Accept blocks, until StopListen wakes it. Any exception inside is swallowed.
            Thread myThread = new Thread(new ThreadStart(() =>
            {
                try
                {
                    ListenWorkerThread();
                }
                catch (Exception)
                {
                }
            }));
            myThread.Start();

            nRes = 1;
            return nRes;
        }

        /// <summary>
        /// Fake Connect - Accept 대기를 풀기 위해 리슨 포트에 접속
        /// </summary>
        private int ConnectListenSrv()
        {
            int nRes = 0;

            // Fallback used when the host name has no IPv4 address; otherwise the first IPv4
            // address of this host is used.
            string strIp = "127.0.0.1";
            IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ipAddress in ipHost.AddressList)
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    strIp = ipAddress.ToString();
                    break;
                }
            }

            IPAddress curIp = IPAddress.Parse(strIp);
            IPEndPoint endPoint = new IPEndPoint(curIp, m_nPort);
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // The chosen address must reach the listener. If nothing accepts there, Connect
            // throws, and the exception leaves StopListen before any client is closed.
            sock.Connect(endPoint);
            if (sock.Connected)
            {
                // The connection is dropped at once; it exists only to make Accept return.
                sock.Shutdown(SocketShutdown.Both);
                sock.Close();
            }

            nRes = 1;
            return nRes;
        }

        /// <summary>
        /// 서버 종료
        /// </summary>
        public int StopListen()
        {
            int nRes = 0;

            // The flag is set before the wake-up connection so the released Accept sees it and the
            // thread exits.
            IsThreadStop = true;
            ConnectListenSrv();
            // gracefully shutdown all the sockets in the clientSockets map
            List<Socket> listClients;
            lock (m_mapClients)
            {
                // Copied and cleared under the lock, then closed outside it, so receive callbacks
                // that fire for these closes can take the lock.
                listClients = new List<Socket>(m_mapClients.Values);
                m_mapClients.Clear();
            }
            foreach (Socket socket in listClients)
            {
                //Clients를 모두 Shutdwon, Close 시킨다. 
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
            }

            // Returns 1 only when a bound listener was found and closed.
            if (IsListen())
            {
                // A listening socket has no connection to shut down; closing it frees the port.
                m_sockListen.Close();
                // the next StartListen binds a new listener
                m_sockListen = null;
                nRes = 1;
            }

            return nRes;
        }

        public int GetKind()
        {
            int nRet = 0;

            return nRet;
        }

        public int SendData(IData iData)
        {
            int nRet = 0;

            return nRet;
        }

        public int Close()
        {
            int nRet = 0;

            return nRet;
        }

        public int Open()
        {
            int nRet = 0;

            return nRet;
        }

        public int SendData(string strClientIP, int nPort, IData iData)
        {
            int nRet = 0;
            // The key must match the accept-time form: the client IP string and the port joined by
            // an underscore.
            string strKey = string.Format("{0}_{1}", strClientIP, nPort);
            Socket sock;
            bool blFound;
            lock (m_mapClients)
            {
                // Looked up under the lock; the send itself runs outside it.
                blFound = m_mapClients.TryGetValue(strKey, out sock);
            }
            if (blFound)
            {
                SendData sendData = (SendData)iData;
                int nSubData = sendData.GetSubData();
                // Example: a first call with sub data 9 and buffer A sends A, and a later call
                // with any other sub data sends A again. If no buffer was ever set, nothing is
                // sent and 0 is returned.
                if (nSubData == 9 && sendData.btBuffer != null)
                {
                    m_arrSendBuffer = sendData.btBuffer;
                }

                if (sock.Connected && m_arrSendBuffer != null && m_arrSendBuffer.Length > 0)
                {
                    // Completion goes to OnSendCallback, which drops the client if the send fails;
                    // 1 means the send was started.
                    sock.BeginSend(m_arrSendBuffer, 0, m_arrSendBuffer.Length, SocketFlags.None,
                        new AsyncCallback(OnSendCallback), sock);
                    nRet = 1;
                }
            }

            return nRet;
        }
    }
}
