#region

using System.Collections.Generic;
using Zaldetor.Ethernet;
using Zaldetor.Interpreter;
using Zaldetor.Scale;
using Zaldetor.Scale.Data;
using Zaldetor.Scale.Data.Structure;

#endregion

namespace Zaldetor.ZaldetorIOLib {
    /// <summary>
    ///     Server manage class(include open, close)
    /// </summary>
    public class ServerManager {
        private Dictionary<int, IServer> m_dicServers;                  // key:port,value:server
        private DataServerReceiveDelegate m_dgtDataToApp;               // delegate to receive data
        private DataServerReceiveDelegate m_dgtStateToApp;              // delegate to receive state

        /// <summary>
        /// Servers are keyed by port, so each port has at most one server.
        /// </summary>
        public ServerManager(DataServerReceiveDelegate dgtState, DataServerReceiveDelegate dgtRecv) {
            m_dicServers = new Dictionary<int, IServer>();
            m_dgtStateToApp = dgtState;
            m_dgtDataToApp = dgtRecv;
        }

        /// <summary>
        /// Add server
        /// </summary>
        private int AddServer(int nPort, int nMaximumConnections) {
            int nRet = 0;

            // parameter error
            if (nPort < 1 || nMaximumConnections < 1) {
                return nRet;
            }

            if (!m_dicServers.ContainsKey(nPort)) {
                EthernetServer clEthernet = new EthernetServer(nPort, nMaximumConnections);
                // Both callbacks are attached before the server is stored and opened, so state and
                // data from the first connection already reach this manager.
                clEthernet.SetCallBackRecvState(OnReceiveStateFromServer);
                clEthernet.SetCallBackRecvData(OnReceiveDataFromServer);

                m_dicServers.Add(nPort, clEthernet);

                nRet = 1;
            }

            return nRet;
        }

        /// <summary>
        /// Get server
        /// </summary>
        private IServer GetServer(int nPort) {
            IServer iServer = null;

            // A port that is not registered gives null, and Open then returns 0.
            if (m_dicServers.ContainsKey(nPort)) {
                iServer = m_dicServers[nPort];
            }

            return iServer;
        }

        /// <summary>
        /// Open server
        /// </summary>
        public int Open(int nPort, int nMaximumConnections) {
            int nRet = 0;

            // parameter error
            if (nPort < 1 || nMaximumConnections < 1) {
                return nRet;
            }

            // A registered server that is no longer open (its listener could not bind, or has
            // stopped) is dropped, so that it is opened again below.
            IServer clStopped = GetServer(nPort);
            if (clStopped != null && !clStopped.IsOpen()) {
                m_dicServers.Remove(nPort);
            }

            // AddServer returns 0 when the port is already registered, so opening a port twice
            // returns 0 without calling Open again.
            if (AddServer(nPort, nMaximumConnections) == 1) {
                IServer clServer = GetServer(nPort);
                if (clServer != null) {
                    nRet = clServer.Open();
                }
            }

            return nRet;
        }

        /// <summary>
        /// Close server by port
        /// </summary>
        public int Close(int nPort) {
            int nRet = 0;

            // parameter error
            if (nPort < 1) {
                return nRet;
            }

            // contain in dictionary
            if (m_dicServers.ContainsKey(nPort)) {
                IServer clServer = m_dicServers[nPort];

                // server is open
                if (clServer.IsOpen()) {
                    if (clServer.Close() == 1) {
                        // The entry is removed only after a successful close. A registered server
                        // that is not open, or whose Close does not return 1, stays in the
                        // dictionary and the method returns 0.
                        m_dicServers.Remove(nPort);
                        nRet = 1;
                    }
                }
            }

            return nRet;
        }

        /// <summary>
        /// Get server is open by port
        /// </summary>
        public bool IsOpen(int nPort) {
            bool bRet = false;

            // parameter error
            if (nPort < 1) {
                return bRet;
            }

            // contain in dictionary
            if (m_dicServers.ContainsKey(nPort)) {
                IServer clServer = m_dicServers[nPort];
                bRet = clServer.IsOpen();
            }

            return bRet;
        }

        /// <summary>
        /// Send data to client
        /// </summary>
        /// <param name="iClSever">IServer</param>
        /// <param name="strClientKey">Client unique identification</param>
        /// <param name="iData">IData</param>
        private int SendData(IServer iClSever, string strClientKey, IData iData) {
            int nRet = 0;

            // parameter error
            if (iClSever == null || strClientKey == null || iData == null) {
                return nRet;
            }

            // local server
            if (m_dicServers.ContainsValue(iClSever)) {
                if (iClSever is EthernetServer) {
                    nRet = iClSever.SendData(strClientKey, iData);
                }
            } else {
                // -104 means the server passed in is not one managed by this instance. A managed
                // server that is not an EthernetServer yields 0 and nothing is sent.
                nRet = -104;
            }

            return nRet;
        }

        /// <summary>
        /// On receive data from server
        /// </summary>
        /// <param name="clServerRecvFrom">[in] Server receive from client info</param>
        /// <param name="bArrBuffer">[in] Receive data(Cl5k protocol)</param>
        private int OnReceiveDataFromServer(ServerRecvFrom clServerRecvFrom, byte[] bArrBuffer) {
            int nRet = 0;

            // parameter error
            if (clServerRecvFrom == null || bArrBuffer == null) {
                return nRet;
            }

            if (m_dicServers.ContainsKey(clServerRecvFrom.ServerPort)) {
                IServer clServer = m_dicServers[clServerRecvFrom.ServerPort];
                string strClientKey = string.Format("{0}_{1}", clServerRecvFrom.Name, clServerRecvFrom.Port);

                if (bArrBuffer.Length < 0) {
                    return nRet;
                }

                // crate RECV data. Cl5k=>IData
                IData iData = null;
                LibCl5kServer clLibCl5k = new LibCl5kServer();
                iData = clLibCl5k.InterpreteRecvData(bArrBuffer, ref nRet);
                // Only a result of 1 from interpretation builds a reply. Any other code is
                // returned to the server unchanged and the application is not called.
                switch (nRet) {
                    case 1:
                        // create SEND data
                        SendData clSendData = new SendData();
                        clSendData.arrData.Add(iData);
                        // nRet now holds the result of GenerateSendData. If the application does
                        // not accept the record, that value is what gets returned.
                        clSendData.btBuffer = clLibCl5k.GenerateSendData(ref iData, ref nRet);

                        // callback to app
                        if (m_dgtDataToApp(clServerRecvFrom, clSendData) == 1) {
                            // call the "send" function to send data
                            nRet = SendData(clServer, strClientKey, clSendData);
                        }
                        break;
                }
            }

            return nRet;
        }

        /// <summary>
        /// OnReceiveStateFromServer
        /// </summary>
        private int OnReceiveStateFromServer(ServerRecvFrom clServerRecvFrom, IData iRecvData) {
            int nRet = 0;

            // parameter error
            if (clServerRecvFrom == null || iRecvData == null) {
                return nRet;
            }

            // callback application
            if (m_dgtStateToApp != null) {
                nRet = m_dgtStateToApp(clServerRecvFrom, iRecvData);
            }

            return nRet;
        }
    }
}
