/*
 * Declares the callback type that IServer.SetCallBackRecvState accepts for parsed server data.
 */
namespace Zaldetor.Scale
{
    public delegate int DataServerReceiveDelegate(Data.Structure.ServerRecvFrom clServerRecvFrom, Data.IData iRecvData);
}
