/*
 * Holds a header's text fields, id, width, height, and preset 2-byte version and 4-byte model
 * arrays.
 */
namespace Cl5kJr
{
    public class CCmpHeader
    {
        public string format;
        public string company;
        public string usage;
        public short id;
        public short width;
        public short height;
        public byte[] version = new byte[2];
        public byte[] model = new byte[4];
    }    
}
