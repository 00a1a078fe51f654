/*
 * Declares plain data shapes with no behavior of their own. Small enums cover text alignment,
 * value conversion, keypad movement and search mode. Two structs of public fields hold a scale
 * menu caption entry and a ROM file header; the header has a version string, a few ushort IDs and
 * ulong fields paired as ...Pnt and ...Size. Being structs, both are copied whole on assignment,
 * and their string fields start as null.
 */
namespace CL_Works_Pro
{
    /// <summary>
    /// Text alignment type
    /// </summary>
    internal enum AlignmentType
    {
        /// <summary>
        /// Horizontal choices take 0 to 2 and vertical choices take 3 to 5, so one value names a
        /// position on one axis only.
        /// </summary>
        Left = 0,
        Center = 1,
        Right = 2,
        Top = 3,
        Middle = 4,
        Bottom = 5,
    }

    /// <summary>
    /// Caption data of a scale menu item
    /// </summary>
    public struct CAPTION_DATA
    {
        public ushort nCode;
        public string strCaption;
        public ushort nInputType;
        public ulong nSaveAddr;
        public ushort nSubmenuID;
        public ushort nSubmenuN;
        public ushort nInputLength;
        public ushort nInputDLength;
        public byte bInputIType;
        public byte bInputX;
        public ulong nInputMin;
        public ulong nInputMax;
    }

    /// <summary>
    /// Value conversion type
    /// </summary>
    internal enum CONVERT_TYPE
    {
        Numberic = 0,
        String = 1,
        Date = 2,
        Time = 3,
        DateTime = 4,
    }

    /// <summary>
    /// Keypad move type
    /// </summary>
    public enum MoveType
    {
        Category = 0,
        Page = 1,
    }

    /// <summary>
    /// Header of a ROM file
    /// </summary>
    public struct ROM_FILE_HEADER
    {
        public string strVer;
        public ushort nParamID;
        public ulong nParamPnt;
        public ulong nParamSize;
        public ulong nSymbolPnt;
        public ulong nSymbolSize;
        public ulong nCaptionPnt;
        public ulong nCaptionSize;
        public ulong nOriginPnt;
        public ulong nOriginSize;
        public ushort nKeypadID;
        public ulong nKeypadPnt;
        public ulong nKeypadSize;
        public ulong nFontPnt;
        public ulong nFontSize;
        public ushort nLabelID;
        public ulong nLabelPnt;
        public ulong nLabelSize;
    }

    /// <summary>
    /// Search type
    /// </summary>
    internal enum SEARCH_TYPE
    {
        /// <summary>
        /// The value 3 equals the bitwise OR of 1 and 2.
        /// </summary>
        SearchByName = 1,
        SearchByNumber = 2,
        SearchByNameNumber = 3,
    }
}
