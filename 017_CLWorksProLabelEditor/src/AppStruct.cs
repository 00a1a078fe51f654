using System.Windows.Forms;
using System.Collections.Generic;

namespace CL_Works_Pro_LabelEditor
{
    /// <summary>
    ///      -- Added Image Definition --
    ///  - When insert image, set ImageType and Added image file directory.
    /// </summary>
    public struct ADDEDIMAGE_INFO_STRUCT
    {
        /// <summary>
        /// Pairs the kind of an inserted image with the file it came from.
        /// </summary>
        public Define.ImageType ImageType;
        public string strImageFileName;
        public ADDEDIMAGE_INFO_STRUCT(Define.ImageType AddedImageType, string strFileName)
        {
            ImageType = AddedImageType;
            strImageFileName = strFileName;
        }
    }

    /// <summary>
    ///      -- Field size list struct definition --
    ///  - id : field list id
    ///  - type : field list field type
    ///  - name : field list field display name
    /// </summary>
    public struct FIELD_LIST_STRUCT
    {
        public int id;
        public int type;
        public string name;
        public string sampleText;

        public FIELD_LIST_STRUCT(int _id, int _type, string _name, string _sampleText)
        {
            id = _id;
            type = _type;
            name = _name;
            sampleText = _sampleText;
        }
    }

    /// <summary>
    ///      -- Definition field table struct. --
    ///  - 라벨은 기기별로 다른 field를 가지고 있기 때문에 기기별 field mapping 대조를 시키기 위함.
    ///  - index: 라벨목록에서 나타나는 순서 번호
    ///
    /// </summary>
    public struct FIELD_MATCH_STRUCT
    {
        public int index;
        public int cl5000;
        public int cl5000j;
        public int lp17;
        public FIELD_MATCH_STRUCT(int _index, int _cl5000, int _cl5000j, int _lp17)
        {
            index = _index;
            cl5000 = _cl5000;
            cl5000j = _cl5000j;
            lp17 = _lp17;
        }
    }

    /// <summary>
    ///  -- Label Property Class --
    ///
    ///  - Label Property에서 사용되는 각각의 명령 형태에 대한 class
    ///  - command : 'P', 'S'
    ///  - value : 현재 command의 value
    ///  - defaultValue : 현재 command의 기본 value
    ///  - size : 현재 command의 byte 크기
    /// </summary>
    public class CPropertyType
    {
        public char command;
        public int defaultValue;
        public int value;
        public int size;
    }

    /// <summary>
    ///  -- Label Header Class --
    ///  - Label header 구조에 대한 class 정의
    /// </summary>
    public class CLabelHeader
    {
        public string format;
        public string company;
        public string usage;
        public short id;
        public short width;
        public short height;
        /// <summary>
        /// Allocated at fixed lengths of 2 and 4 bytes; assigning a new array replaces these
        /// lengths.
        /// </summary>
        public byte[] version = new byte[2];
        public byte[] model = new byte[4];
        public string name;

        public int sizeLabel;
        public int itemAddr;
        public short itemCount;

        /// <summary>
        /// Room for five image entries; the array holds null references until each CLabelImageInfo
        /// is assigned.
        /// </summary>
        public CLabelImageInfo[] labelImageInfo = new CLabelImageInfo[5];
    }

    /// <summary>
    ///  -- Label Image class --
    /// </summary>
    public class CLabelImageInfo
    {
        public int address;
        public int size;
        public short id;
        public short width;
        public short height;
    }

    /// <summary>
    ///  -- Label Item Info class --
    /// </summary>
    public class CLabelItemInfo
    {
        public short itemId;
        public short itemType;
        public short groupId;
    }

    /// <summary>
    ///  -- Header class --
    /// </summary>
    public class CCmpHeader
    {
        public string format;
        public string company;
        public string usage;
        public short id;
        public short width;
        public short height;
        /// <summary>
        /// Same fixed 2- and 4-byte lengths as the matching fields of CLabelHeader.
        /// </summary>
        public byte[] version = new byte[2];
        public byte[] model = new byte[4];
    }


    public static class DefineFont
    {
        // default
        public const byte DefaultFontId = 3;
        // zaldetor font
        public const byte MaxZaldetorFontId = 7;
        // ttf font
        public const byte MinTTFFontId = 101;
        public const byte MaxTTFFontId = 109;
        public const byte MaxTTFFontSize = 50;  //폰트 최대 사이즈
        public const byte MinTTFFontSize = 5;  //폰트 최소 사이즈
        /// <summary>
        /// Scale range 1 to 5 matches the second number of the FontSizeMatching keys.
        /// </summary>
        public const byte MaxZaldetorFontSize = 5;   //cas폰트 Scale 최대 사이즈
        public const byte MinZaldetorFontSize = 1;   //cas폰트 Scale 최소 사이즈
        // default value
        public const string DefaultFontName = "3. ZALDETOR Font1(8x16)";
        /// <summary>
        /// Comma-separated ids covering exactly MinTTFFontId to MaxTTFFontId.
        /// </summary>
        public const string DefaultTTFFontList = "101,102,103,104,105,106,107,108,109";   //TTF 폰트목록의 기본값

        /// <summary>
        ///  -- ZALDETOR Font Size Matching Table --
        ///  1) Key값 : (CAS폰트리스트 선택값),(폰트 Scale 입력값)
        ///  2) Value값 : (폰트가로),(폰트세로)
        /// </summary>
        public static Dictionary<string, string> FontSizeMatching = new Dictionary<string, string>()
        {
            {"1,1", "5,5"},
            {"1,2", "5,10"},
            {"1,3", "5,15"},
            {"1,4", "5,20"},
            {"1,5", "5,25"},
            {"2,1", "9,6"},
            {"2,2", "9,11"},
            {"2,3", "9,16"},
            {"2,4", "9,21"},
            {"2,5", "9,26"},
            {"3,1", "13,6"},
            {"3,2", "13,11"},
            {"3,3", "13,16"},
            {"3,4", "13,21"},
            {"3,5", "13,26"},
            {"4,1", "18,6"},
            {"4,2", "18,11"},
            {"4,3", "18,16"},
            {"4,4", "18,21"},
            {"4,5", "18,26"},
            {"5,1", "22,6"},
            {"5,2", "22,11"},
            {"5,3", "22,16"},
            {"5,4", "22,21"},
            {"5,5", "22,26"},
        };
    }

    /// <summary>
    ///      -- Font List Struct --
    /// </summary>
    public struct FontMatching
    {
        public int fontId;
        public string fontName;
        public FontMatching(int fontId, string fontName)
        {
            this.fontId = fontId;
            this.fontName = fontName;
        }
    }
}
