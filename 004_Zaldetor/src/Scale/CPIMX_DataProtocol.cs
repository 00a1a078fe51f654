/*
 * Declares callback signatures that pass received data to a handler, either as parsed IData or as
 * raw socket bytes.
 */
namespace Zaldetor.Scale
{
    public delegate System.Collections.Generic.Dictionary<string, string> DtNutriDataRecvFromDBDelegate(int deptNo, int pluNo);

    // 비지니스 데이타 수신 델리게이트
    public delegate int DataReceiveDelegate(Data.Structure.RecvFrom clRecvFrom, Data.IData iRecvData);
    public delegate int SockReceiveDelegate(Data.Structure.RecvFrom clRecvFrom, byte[] arrBuffer);
}
