using System.Collections.Generic;
using System.Net.Sockets;

using Zaldetor.Scale;
using static Zaldetor.Scale.Data;

namespace Zaldetor
{
    /// <summary>
    /// Connection server: opens a listener, tracks scales by key and routes their data to
    /// callbacks.
    /// </summary>
    public interface IServer
    {
        int GetCode();
        int GetKind();
        string GetName();

        ///listenr 생성 및 데이타 receive동기
        int Open();

        ///모두 종료
        int Close();

        /// <summary>
        /// Tells whether Open succeeded and Close has not been called since.
        /// </summary>
        bool IsOpen();

        ///통신 Ip, port가져오기
        Socket GetConnection(string strScaleKey);
        /// <summary>
        /// Keys returned here are the ones GetConnection, Disconnect and SendData accept.
        /// </summary>
        List<string> GetConnectionList();

        ///지정 통신 해제
        int Disconnect(string strKey);

        ///모든 통신 종료
        int DisconnectAll();

        ///ScaleKey 저울번호 5010MAS-F/0988/생성된 DateTime ticks
        int SendData(string strKey, IData iData);

        ///데이타 받은 상태 알림
        int SetCallBackRecvData(SockServerReceiveDelegate dgtRecvState);

        ///접속상태 알림
        int SetCallBackRecvState(DataServerReceiveDelegate dgtRecvData);
    }
}

namespace Zaldetor.Scale
{
    /// <summary>
    /// Server-side hook for raw received bytes.
    /// </summary>
    public delegate int SockServerReceiveDelegate(Data.Structure.ServerRecvFrom clServerRecvFrom, byte[] bArrBuffer);
}
