/*
 * Holds a label header: its text fields, id, size, item address and count, and five slots for
 * image descriptors. Each descriptor gives an address, size, id and dimensions.
 */
namespace Cl5kJr
{
    public class CLabelHeader
    {
        public string format;
        public string company;
        public string usage;
        public short id;
        public short width;
        public short height;
        public string name;
        public int sizeLabel;
        public int itemAddr;
        public short itemCount;

        public byte[] version = new byte[2];
        public byte[] model = new byte[4];
        public CLabelImageInfo[] labelImageInfo = new CLabelImageInfo[5];
    }
    public class CLabelImageInfo
    {
        public int address;
        public int size;

        public short id;
        public short width;
        public short height;
    }
}
