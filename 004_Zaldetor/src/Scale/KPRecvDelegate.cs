/*
 * Declares the callback type invoked when HTTP data is received.
 */
namespace Zaldetor.Scale
{
    public delegate int HTTPDataReceiveDelegate(Data.Structure.RecvFrom clRecvFrom, object iRecvData, int nResult);
}
