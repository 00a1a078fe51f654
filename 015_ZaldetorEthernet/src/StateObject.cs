/*
 * Receive state for one AsycSock connection: its socket, a 1024-byte buffer for each read, and a
 * 10240-byte accumulation buffer with its fill count.
 */
using System.Net.Sockets;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Zaldetor.Ethernet
{
    public class StateObject
    {
        public const int BufferSize = 1024;

        public Socket workSocket;
        public byte[] btBuffer = new byte[BufferSize];
        public byte[] btReceive = new byte[0x2800];
        public int nRecvSize;
    }
}
