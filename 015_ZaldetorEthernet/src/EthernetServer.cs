/*
 * Runs a TCP listener that accepts IPv4 clients on a background thread, keeps each accepted socket
 * in a dictionary keyed by remote address and port, and reads from each one asynchronously. Open
 * checks the port, the backlog and both callbacks, then starts ListenerThread. ListenerThread
 * binds, accepts, reports each new connection through the state callback and hands the socket to
 * ReadyReceive. ReadCallback passes received bytes to the data callback and re-arms the read; on a
 * zero-byte read or an exception it closes the socket and drops it from the dictionary. Close sets
 * the shared stop flag and closes every socket, and SendData finds a client by the same key to
 * start a send.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Zaldetor.Ethernet.ServerDefine;

namespace Zaldetor.Ethernet
{
    /// <summary>
    /// Open needs both callbacks, so an instance built by a constructor without delegates must
    /// first get them through SetCallBackRecvState and SetCallBackRecvData.
    /// </summary>
    public class EthernetServer : IServer
    {
        public const int Code = NetKind.SERVER;
        public const string Name = "SERVER";

        /// <summary>
        /// Stays non-null after Close, so a later Open can see that an earlier listener existed,
        /// join its thread and clear this field.
        /// </summary>
        private Socket m_sockServer;
        private int m_nPort;
        private int m_nMaximumConnections = 0;
        private int m_nTimeout;
        private Thread m_thListener;
        private string m_strIP = String.Empty;
        /// <summary>
        /// Starts true so the first Open has nothing to join; ListenerThread checks it before each
        /// Accept, and its catch sets it back to true.
        /// </summary>
        private bool m_blThreadStop = true;

        private Dictionary<string, Socket> m_dicClient;

        /// <summary>
        /// ReadyReceive uses only its length of 10240 bytes, giving each client its own buffer of
        /// that size.
        /// </summary>
        private byte[] m_bArrRecvBuffer;
        /// <summary>
        /// Shared by every SendData call, so it keeps the last buffer that was sent.
        /// </summary>
        private byte[] m_bArrSendBuffer;
        public int m_nRecvExpectSize;
        public int m_nRecvCurSize;

        private SockServerReceiveDelegate m_dgtCallbackRecvData;
        private DataServerReceiveDelegate m_dgtCallbackRecvState;

        public int WorkType { get; set; }
        public int WorkData { get; set; }
        public int WorkDataSub { get; set; }
        public int RecvCountInOneData { get; set; }
        public int SendCountInOneData { get; set; }
        public int RecvDataSize { get; set; }
        public bool IsRecvRemain { get; set; }
        public bool IsSendRemain { get; set; }
        public SendData BackupSendData { get; set; }

        /// <summary>
        /// Port and backlog stay 0 and no callbacks are set, so Open's checks return Fail for an
        /// instance built this way.
        /// </summary>
        public EthernetServer()
        {
            if (m_dicClient == null)
                m_dicClient = new Dictionary<string, Socket>();

            if (m_bArrRecvBuffer == null)
            {
                m_bArrRecvBuffer = new byte[10240];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            m_nTimeout = 15;
        }

        public EthernetServer(int nPort, int nMaximumConnections)
        {
            if (m_dicClient == null)
                m_dicClient = new Dictionary<string, Socket>();

            if (m_bArrRecvBuffer == null)
            {
                m_bArrRecvBuffer = new byte[10240];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            m_nPort = nPort;
            m_nMaximumConnections = nMaximumConnections;

            m_nTimeout = 15;
        }

        public EthernetServer(SockServerReceiveDelegate dgtServerRecvData, DataServerReceiveDelegate dgtServerRecvState)
        {
            // 부가 기능 초기화
            if (m_dicClient == null)
                m_dicClient = new Dictionary<string, Socket>();

            if (m_bArrRecvBuffer == null)
            {
                m_bArrRecvBuffer = new byte[10240];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            // A port of 0 makes Open's first check return Fail; the backlog is 10.
            m_nPort = 0;
            m_nMaximumConnections = 10;
            m_nTimeout = 15;

            SetCallBackRecvState(dgtServerRecvState);
            SetCallBackRecvData(dgtServerRecvData);
        }

        public EthernetServer(int nPort, int nMaximumConnections,
            SockServerReceiveDelegate dgtServerRecvData, DataServerReceiveDelegate dgtServerRecvState)
        {
            // 부가 기능 초기화
            if (m_dicClient == null)
                m_dicClient = new Dictionary<string, Socket>();

            if (m_bArrRecvBuffer == null)
            {
                m_bArrRecvBuffer = new byte[10240];
                m_nRecvExpectSize = 0;
                m_nRecvCurSize = 0;
            }

            m_nPort = nPort;
            m_nMaximumConnections = nMaximumConnections;
            m_nTimeout = 15;

            SetCallBackRecvState(dgtServerRecvState);
            SetCallBackRecvData(dgtServerRecvData);
        }

        #region IServer 멤버
        public int GetCode()
        {
            return NetKind.SERVER;
        }

        /// <summary>
        /// Returns the server code whenever a listening socket exists, from ListenerThread's start
        /// until a later Open clears it; otherwise it returns Fail.
        /// </summary>
        public int GetKind()
        {
            int nRetResult = ErrorCode.Fail;

            if (m_sockServer != null)
            {
                nRetResult = GetCode();
            }

            return nRetResult;
        }

        public string GetName()
        {
            return (Name);
        }

        public int Open()
        {
            int nRetResult = ErrorCode.Fail;

            // A port or backlog below 1, for example port 0, stops Open before any thread starts.
            if (m_nPort < 1 || m_nMaximumConnections < 1)
            {
                return nRetResult;
            }

            if (m_dgtCallbackRecvState == null || m_dgtCallbackRecvData == null)
                return nRetResult;

            // A listener that has already stopped, through Close or an exception, is joined first,
            // and the socket is cleared so the new thread binds a fresh one.
            if (m_blThreadStop && m_thListener != null)
            {
                m_thListener.Join();
                m_sockServer = null;
            }

            // Cleared before Start so the new loop runs. Success comes back once the thread
            // starts, before Bind or Listen, so a bind failure shows up later only through IsOpen.
            m_blThreadStop = false;

            m_thListener = new Thread(new ThreadStart(ListenerThread));
            // A background thread does not keep the process alive on its own.
            m_thListener.IsBackground = true;
            m_thListener.Start();

            nRetResult = ErrorCode.Success;

            return nRetResult;
        }

        private void ListenerThread()
        {
            // The listening socket is created only once per Open; Open clears it after the
            // listener has stopped, so a later Open listens again.
            if (m_sockServer == null)
            {
                m_sockServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    IPEndPoint endpoint;
                    // An empty IP binds to all interfaces; otherwise Parse throws on malformed
                    // text and ends in the catch below.
                    if (string.IsNullOrEmpty(m_strIP))
                    {
                        endpoint = new IPEndPoint(IPAddress.Any, m_nPort);
                    }
                    else
                    {
                        endpoint = new IPEndPoint(IPAddress.Parse(m_strIP), m_nPort);
                    }

                    m_sockServer.Bind(endpoint);
                    m_sockServer.Listen(m_nMaximumConnections);

                    // Accept blocks, so setting the stop flag alone does not end this loop; Close
                    // also closes the listening socket, which makes Accept throw into the catch.
                    while (!m_blThreadStop)
                    {
                        Socket sockClient = m_sockServer.Accept();

                        if (sockClient.Connected)
                        {
                            IPEndPoint remoteEndPoint = sockClient.RemoteEndPoint as IPEndPoint;
                            string strKey = string.Format("{0}_{1}", remoteEndPoint.Address, remoteEndPoint.Port);
                            lock (m_dicClient)
                            {
                                m_dicClient.Add(strKey, sockClient);
                            }

                            if (m_dgtCallbackRecvState != null)
                            {
                                ServerRecvFrom recvFrom = new ServerRecvFrom();
                                recvFrom.Id = ScaleKind.UNKNOWN;
                                recvFrom.Type = DataType.SERVER;
                                recvFrom.WorkType = WorkKind.CONNECTION;
                                recvFrom.RecvSize = 0;
                                recvFrom.Name = remoteEndPoint.Address.ToString();
                                recvFrom.Port = remoteEndPoint.Port;
                                recvFrom.ServerPort = m_nPort;

                                RecvSate recvSate = new RecvSate();
                                recvSate.StCode = StateCode.SERVER_STATE_NEW_CONNECTED;
                                recvSate.StText = STATE.StateText[recvSate.StCode];

                                m_dgtCallbackRecvState(recvFrom, recvSate);
                            }

                            // Reading starts after the connection callback, so the callback sees
                            // the connection before any data for it.
                            ReadyReceive(sockClient);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure, including the one that Close causes, marks the listener as
                    // stopped and closes the socket; clearing the reference is left to Open.
                    m_blThreadStop = true;
                    m_sockServer.Close();
                }
            }
        }

        private void ReadyReceive(Socket sockClient)
        {
            if (sockClient != null)
            {
                try
                {
                    if (sockClient.Connected)
                    {
                        // Each client gets a fresh buffer, so reads from different clients never
                        // share bytes; the socket and its buffer travel together as the async
                        // state.
                        byte[] bArrRecvBuffer = new byte[m_bArrRecvBuffer.Length];
                        sockClient.BeginReceive(bArrRecvBuffer, 0, bArrRecvBuffer.Length, SocketFlags.None,
                            new AsyncCallback(ReadCallback), Tuple.Create(sockClient, bArrRecvBuffer));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void ReadCallback(IAsyncResult ar)
        {
            Tuple<Socket, byte[]> state = ar.AsyncState as Tuple<Socket, byte[]>;
            Socket sockClient = state.Item1;
            byte[] bArrRecvBuffer = state.Item2;
            IPEndPoint remoteEndPoint = null;
            string strKey = null;

            try
            {
                remoteEndPoint = sockClient.RemoteEndPoint as IPEndPoint;
                strKey = remoteEndPoint.ToString().Replace(":", "_");

                // The byte count tells the cases apart: 0 means the peer closed its side.
                int nSize = sockClient.EndReceive(ar);

                if (nSize > 0)
                {
                    if (m_dgtCallbackRecvData != null)
                    {
                        ServerRecvFrom recvFrom = new ServerRecvFrom();
                        recvFrom.Id = ScaleKind.UNKNOWN;
                        recvFrom.Type = DataType.SERVER;
                        recvFrom.WorkType = WorkKind.RECEIVE;
                        recvFrom.RecvSize = nSize;
                        recvFrom.Name = remoteEndPoint.Address.ToString();
                        recvFrom.Port = remoteEndPoint.Port;
                        recvFrom.ServerPort = m_nPort;

                        // The whole buffer is passed on. Only the first RecvSize bytes are new,
                        // for example 12 of 10240, and the rest may still hold bytes from earlier
                        // reads.
                        m_dgtCallbackRecvData(recvFrom, bArrRecvBuffer);
                    }

                    // The read is re-armed with the same state, so each client has one read
                    // pending at a time.
                    sockClient.BeginReceive(bArrRecvBuffer, 0, bArrRecvBuffer.Length, SocketFlags.None,
                        new AsyncCallback(ReadCallback), state);
                }
                else
                {
                    // The closed socket leaves the dictionary under the lock, so Close and
                    // SendData no longer find it.
                    if (sockClient.IsBound)
                    {
                        sockClient.Shutdown(SocketShutdown.Both);
                        sockClient.Close();

                        lock (m_dicClient)
                        {
                            if(m_dicClient.ContainsKey(strKey))
                                m_dicClient.Remove(strKey);
                        }
                    }

                    // A peer closing the connection is reported as a connection error state.
                    if (m_dgtCallbackRecvState != null)
                    {
                        ServerRecvFrom recvFrom = new ServerRecvFrom();
                        recvFrom.Id = ScaleKind.UNKNOWN;
                        recvFrom.Type = DataType.SERVER;
                        recvFrom.WorkType = WorkKind.RECEIVE;
                        recvFrom.RecvSize = 0;
                        recvFrom.Name = remoteEndPoint.Address.ToString();
                        recvFrom.Port = remoteEndPoint.Port;

                        RecvSate recvSate = new RecvSate();
                        recvSate.StCode = StateCode.SERVER_STATE_CONNECTION_ERR;
                        recvSate.StText = STATE.StateText[recvSate.StCode];

                        m_dgtCallbackRecvState(recvFrom, recvSate);
                    }
                }
            }
            catch (Exception)
            {
                // Shutdown can throw on a socket that was reset or already closed, so it has its
                // own try and Close still runs.
                try
                {
                    sockClient.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                sockClient.Close();

                lock (m_dicClient)
                {
                    // strKey is still null if reading RemoteEndPoint failed before the key was
                    // built.
                    if (strKey != null && m_dicClient.ContainsKey(strKey))
                        m_dicClient.Remove(strKey);
                }
            }
        }

        /// <summary>
        /// With a listening socket, the result is the inverse of the stop flag; before any socket
        /// exists it stays true.
        /// </summary>
        public bool IsOpen()
        {
            bool bRetResult = true;

            if (m_sockServer != null)
            {
                bRetResult = !m_blThreadStop;
            }

            return bRetResult;
        }

        public int Close()
        {
            int nRetResult = ErrorCode.Fail;

            // Without a listening socket there is nothing to close, so Close returns Fail.
            if (m_sockServer == null)
            {
                return nRetResult;
            }

            // The flag is set before the sockets close, so the listener loop and its catch see the
            // stop request.
            m_blThreadStop = true;

            lock (m_dicClient)
            {
                foreach (Socket sockClient in m_dicClient.Values)
                {
                    sockClient.Shutdown(SocketShutdown.Both);
                    sockClient.Close();
                }

                m_dicClient.Clear();
            }
            // Closing the listener makes the blocked Accept throw, and ListenerThread's catch
            // handles it.
            m_sockServer.Close();

            m_thListener.Interrupt();

            nRetResult = ErrorCode.Success;

            return nRetResult;
        }

        /// <summary>
        /// Throws KeyNotFoundException when no client is stored under the key; the lookup runs
        /// without the lock.
        /// </summary>
        public Socket GetConnection(string strScaleKey)
        {
            return m_dicClient[strScaleKey];
        }

        public List<string> GetConnectionList()
        {
            return new List<string>();
        }

        public int Disconnect(string strKey)
        {
            int nRetResult = ErrorCode.Fail;

            return nRetResult;
        }

        public int DisconnectAll()
        {
            int nRetResult = ErrorCode.Fail;

            return nRetResult;
        }

        #endregion

        #region OpDataComm 맴버

        /// <summary>
        /// A null delegate is ignored and Fail is returned, so any earlier callback stays in place.
        /// </summary>
        public int SetCallBackRecvState(DataServerReceiveDelegate dgtRecvState)
        {
            int nRetResult = ErrorCode.Fail;

            if (dgtRecvState != null)
            {
                m_dgtCallbackRecvState = dgtRecvState;

                nRetResult = ErrorCode.Success;
            }

            return nRetResult;
        }

        public int SetCallBackRecvData(SockServerReceiveDelegate dgtRecvData)
        {
            int nRetResult = ErrorCode.Fail;

            if (dgtRecvData != null)
            {
                m_dgtCallbackRecvData = dgtRecvData;

                nRetResult = ErrorCode.Success;
            }

            return nRetResult;
        }

        /// <summary>
        /// Success means only that BeginSend started for a connected client with a non-empty
        /// buffer; null input, an unknown key or an empty buffer return Fail.
        /// </summary>
        public int SendData(string strKey, IData iData)
        {
            int nRetResult = ErrorCode.Fail;

            if (strKey == null || iData == null)
            {
                return nRetResult;
            }

            if (m_dicClient.ContainsKey(strKey))
            {
                Socket sockClient = m_dicClient[strKey];
                SendData sendData = iData as SendData;
                // When this SendData has no buffer, the buffer from the previous call is sent
                // again.
                if (sendData.btBuffer != null)
                {
                    m_bArrSendBuffer = sendData.btBuffer;
                }

                if (sockClient.Connected && m_bArrSendBuffer.Length > 0)
                {
                    sockClient.BeginSend(m_bArrSendBuffer, 0, m_bArrSendBuffer.Length, SocketFlags.None,
                            new AsyncCallback(SendCallback), sockClient);

                    nRetResult = ErrorCode.Success;
                }
            }

            return nRetResult;
        }

        /// <summary>
        /// Nothing handles the finished send here, so no result or error reaches the caller.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
        }

        #endregion
    }
}
