/*
 * Declares a connection's code, kind and name getters, open, close and open-state checks, and
 * registration of data and state receive callbacks.
 */
using Zaldetor.Scale;

namespace Zaldetor
{
    /// <summary>
    /// COMM Open/Close/Send, UDP/TCP Open/Close/Send 기능 정의
    /// </summary>
    public interface IConnect
    {
        int GetCode();
        int GetKind();
        string GetName();

        int Open();
        int Close();
        bool IsOpen();

        int SetCallBackRecvData(SockReceiveDelegate dgtRecvData);
        int SetCallBackRecvState(DataReceiveDelegate dgtRecvState);
    }
}
