/*
 * Turns a byte stream of label commands into label fields and hands them to the owning LabelForm.
 * PrtInterpreter copies the bytes into a queue and walks it: ESC plus a group letter picks the
 * string, barcode, line or bitmap interpreter, and a comma repeats another command in the group
 * last chosen. Each interpreter reads a command letter and its operands from the same queue, using
 * GetByteData and GetWordData. It stores the values in the shared property fields, and some
 * letters then pass a finished field to the form. Settings persist between commands, so a field
 * uses whatever was last set before its emit command.
 */
using System; 
using System.Collections.Generic; 
using System.Data; 
using System.Drawing; 
using System.Linq; 
using System.Text; 
using System.Collections; 

namespace Cl5kJr
{
    /// <summary>
    /// Holds the parse state and the current property sets for one label form. The settings carry
    /// over between calls to PrtInterpreter until they are overwritten.
    /// </summary>
    public class PrtRender 
    {
        /// <summary>
        /// ASCII control byte values. PrtInterpreter's top-level switch tests ENQ, ESC, GS and DLE
        /// from this set.
        /// </summary>
        const Byte SOH = 0x01;
        const Byte STX = 0x02;
        const Byte ETX = 0x03;
        const Byte EOT = 0x04;
        const Byte ENQ = 0x05;
        const Byte ACK = 0x06;
        const Byte BEL = 0x07;
        const Byte BS = 0x08;
        const Byte HT = 0x09;
        const Byte LF = 0x0A;
        const Byte VT = 0x0B;
        const Byte FF = 0x0C;
        const Byte CR = 0x0d;
        const Byte SO = 0x0E;
        const Byte SI = 0x0F;
        const Byte DLE = 0x10;
        const Byte DC1 = 0x11;
        const Byte DC2 = 0x12;
        const Byte DC3 = 0x13;
        const Byte DC4 = 0x14;
        const Byte NAK = 0x15;
        const Byte SYN = 0x16;
        const Byte ETB = 0x17;
        const Byte CAN = 0x18;
        const Byte EM = 0x19;
        const Byte SUB = 0x1A;
        const Byte ESC = 0x1B;
        const Byte FC = 0x1C;
        const Byte GS = 0x1D;
        const Byte RS = 0x1E;
        const Byte US = 0x1F;
        const Byte DEL = 0x7F;
        /// <summary>
        /// Remembers which command group is active, so a bare comma can route the next command to
        /// the right interpreter.
        /// </summary>
        enum InterpreterType
        {
            ESC,
            GS,
            ENQ,
            DLE,
            String,
            Barcode,
            Line,
            Bitmap
        }
        /// <summary>
        /// Starts at the first member, ESC, because it is an unset enum field. A comma that comes
        /// before any ESC is therefore handled as an ESC group selector.
        /// </summary>
        InterpreterType m_curInterpreterType;

        /// <summary>
        /// Lookup table searched by GetFieldSampleText, matching on id. It is filled from outside
        /// this class.
        /// </summary>
        public List<FIELD_LIST_STRUCT> m_arrFieldList = new List<FIELD_LIST_STRUCT>();
        /// <summary>
        /// Working property sets that commands update one value at a time. The string interpreter
        /// also copies many of its settings into m_propertyBarcode and m_propertyImage.
        /// </summary>
        public PropertyString m_propertyString;
        public PropertyImage m_propertyImage;
        public PropertyBoxLine m_propertyBoxLine;
        public PropertyBarcode m_propertyBarcode;

        LabelForm m_parentLabelForm;

        /// <summary>
        /// The parent is stored before BarcodeInit runs. Every Add* call and the font-table lookup
        /// go through this reference.
        /// </summary>
        public PrtRender(LabelForm pParent) // label form에 정보를 보내기 위해 new할 때 parent setting 한다.
        {
            m_parentLabelForm = pParent;
            // Gives the barcode properties their defaults before any stream is parsed. A barcode
            // emitted without explicit settings therefore prints its HRI text below, with checksum
            // and start/stop characters.
            BarcodeInit();
        }
        private void BarcodeInit()
        {
            m_propertyBarcode.FieldType     = (Byte)FIELD_BARCODE_TYPE.BARCODE;
            m_propertyBarcode.BarSafetyLine = 0;
            m_propertyBarcode.ChecksumType  = (Byte)CHECKSUM_TYPE.NORMAL;
            m_propertyBarcode.HRIPrint      = (Byte)HRIPRINT.PRINT;
            m_propertyBarcode.UseOcr        = (Byte)OCR.NO_USE;
            m_propertyBarcode.HRIPosition   = (Byte)HRI_POSITION.BELOW;
            m_propertyBarcode.HRIChecksum   = (Byte)HRI_CHECKSUM.PRINT;
            m_propertyBarcode.HRIStartStop  = (Byte)HRI_STARTSTOP.PRINT;
        }
        #region Interpreter
        /// <summary>
        /// label data parser 
        /// 라벨 데이터 해석기
        /// </summary>
        /// <param name="data"></param>
        public void PrtInterpreter(byte[] data, int size)
        {
            byte data1 = 0;
            Queue<byte> que = new Queue<byte>();
            foreach (byte the in data)
            {
                que.Enqueue(the);
            }
            while (que.Count > 0)
            {
                data1 = que.Dequeue();

                switch (data1)
                {
                    // ENQ, GS and DLE only record the mode. A comma that follows them matches no
                    // case below and is ignored.
                    case ENQ:
                        m_curInterpreterType = InterpreterType.ENQ;
                        break;
                    // The byte after ESC is the group letter. For example ESC 'S' 'X' 0x00 0x64
                    // sets the string Left to 100.
                    case ESC:
                        m_curInterpreterType = InterpreterType.ESC;
                        ZALDETOR_EscLInterpreter(ref que);
                        break;
                    case GS:
                        m_curInterpreterType = InterpreterType.GS;
                        break;
                    case DLE:
                        m_curInterpreterType = InterpreterType.DLE;
                        break;
                    // The comma lets a group accept further commands without another ESC and group
                    // letter. For example, after ESC 'S' 'X' 0x00 0x64, the bytes ',' 'Y' 0x00
                    // 0x32 set Top to 50. The group is taken from m_curInterpreterType. In ESC
                    // mode the byte after the comma is read as a new group letter.
                    case (byte)',':
                        switch (m_curInterpreterType)
                        {
                            case InterpreterType.ESC:
                                ZALDETOR_EscLInterpreter(ref que);
                                break;
                            case InterpreterType.String:
                                ZALDETOR_StrLInterpreter(ref que);
                                break;
                            case InterpreterType.Barcode:
                                ZALDETOR_BarLInterpreter(ref que);
                                break;
                            case InterpreterType.Line:
                                ZALDETOR_LineInterpreter(ref que);
                                break;
                            case InterpreterType.Bitmap:
                                ZALDETOR_BmpLInterpreter(ref que);
                                break;
                        }
                        break;
                }
            }
        }
        #region 각종 인터프리터
        /// <summary>
        /// Reads one group letter and switches m_curInterpreterType before passing control on. The
        /// chosen interpreter then consumes its own command letter from the same queue. An unknown
        /// letter is consumed and nothing else happens.
        /// </summary>
        private void ZALDETOR_EscLInterpreter(ref Queue<byte> data)
        {
            // Convert.ToChar on a byte gives the character with the same code, so the letters
            // compare as ASCII.
            char data1 = Convert.ToChar(data.Dequeue());

            switch (data1)
            {
                case 'S':   //문자열 인터프리터
                    m_curInterpreterType = InterpreterType.String;
                    ZALDETOR_StrLInterpreter(ref data);
                    break;
                case 'B':   //바코드    인터프리터
                    m_curInterpreterType = InterpreterType.Barcode;
                    ZALDETOR_BarLInterpreter(ref data);
                    break;
                case 'L':   //라인      인터프리터
                    m_curInterpreterType = InterpreterType.Line;
                    ZALDETOR_LineInterpreter(ref data);
                    break;
                case 'G':   //그래픽    인터프리터
                    m_curInterpreterType = InterpreterType.Bitmap;
                    ZALDETOR_BmpLInterpreter(ref data);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles string commands. Most letters set one property from a one-byte or two-byte
        /// operand. '[' and 'F' send a string field to the form.
        /// </summary>
        private void ZALDETOR_StrLInterpreter(ref Queue<byte> data)
        {
            char data1;
            data1 = Convert.ToChar(data.Dequeue());
            switch (data1)
            {
                /// ESC-S*입력하면 문자열타입으로 프로퍼티 초기화  
                case 'X':   //  X 좌표
                    m_propertyString.Left = GetWordData(ref data);
                    break;
                case 'Y':   //  Y 좌표
                    m_propertyString.Top = GetWordData(ref data);
                    break;
                // Rotation, opacity and magnitudes are written into the barcode and image
                // properties too. A later string setting overrides an earlier value set in the
                // barcode or bitmap group. The barcode and bitmap groups only change their own
                // copy.
                case 'R':   //  Rotate 90도
                    m_propertyString.Rotation = GetByteData(ref data);
                    m_propertyBarcode.Rotation = m_propertyString.Rotation;
                    m_propertyImage.Rotation = m_propertyString.Rotation;
                    break;
                case 'Q':   //  Background Color 흰색0 or 검정1
                    m_propertyString.Opaque = GetByteData(ref data);
                    m_propertyBarcode.Opaque = m_propertyString.Opaque;
                    m_propertyImage.Opaque = m_propertyString.Opaque;
                    break;
                case 'M':   //  Magnitude X
                    m_propertyString.MagnitudeX = GetByteData(ref data);
                    m_propertyBarcode.MagnitudeX = m_propertyString.MagnitudeX;
                    m_propertyImage.MagnitudeX = m_propertyString.MagnitudeX;
                    break;
                case 'N':   //  Magnitude Y
                    m_propertyString.MagnitudeY = GetByteData(ref data);
                    m_propertyBarcode.MagnitudeY = m_propertyString.MagnitudeY;
                    m_propertyImage.MagnitudeY = m_propertyString.MagnitudeY;
                    break;
                case 'W':   //  Width
                    m_propertyString.Width = GetWordData(ref data);
                    break;
                case 'H':   //  Height 
                    m_propertyString.Height = GetWordData(ref data);
                    break;
                // Alignment, spacing, font IDs, character rotation, mirroring, shrink and fixed
                // width are shared with the barcode properties only, not with the image.
                case 'J':   //  정렬 ( 좌우 정렬 )
                    m_propertyString.AlignHorizontal = GetByteData(ref data);
                    m_propertyBarcode.AlignHorizontal = m_propertyString.AlignHorizontal;
                    break;
                case 'L':   //  정렬 ( 상하 정렬 )
                    m_propertyString.AlignVertical = GetByteData(ref data);
                    m_propertyBarcode.AlignVertical = m_propertyString.AlignVertical;
                    break;
                case 'S':   //  Wordwrap 0 : no wordwap, 1 : word wrapping
                    m_propertyString.Wordwrap = GetByteData(ref data);
                    break;
                case 'P':   //  Interspacing
                    m_propertyString.Interspacing = GetByteData(ref data);
                    m_propertyBarcode.Interspacing = m_propertyString.Interspacing;
                    break;
                case 'U':   //  Line Spacing
                    m_propertyString.LineSpacing = GetByteData(ref data);
                    m_propertyBarcode.LineSpacing = m_propertyString.LineSpacing;
                    break;
                case 'A':   //  Single Byte Font ID
                    m_propertyString.SingleFontID = GetByteData(ref data);
                    m_propertyBarcode.SingleFontID = m_propertyString.SingleFontID;
                    break;
                case 'B':   //  Double Byte Font ID
                    m_propertyString.DoubleFontID = GetByteData(ref data);
                    m_propertyBarcode.DoubleFontID = m_propertyString.DoubleFontID;
                    break;
                // Takes no operand from the queue. The value comes from the parent form's
                // FontTable instead, so the next byte is left for the main loop.
                case 'G':   //  Font Code Table
                    m_propertyString.FontTable = Convert.ToByte(m_parentLabelForm.FontTable);
                    break;
                case 'O':   //  Character Rotation
                    m_propertyString.TextRotation = GetByteData(ref data);
                    m_propertyBarcode.TextRotation = m_propertyString.TextRotation;
                    break;
                case 'E':   //  Mirror-X
                    m_propertyString.MirrorX = GetByteData(ref data);
                    m_propertyBarcode.MirrorX = m_propertyString.MirrorX;
                    break;
                case 'I':   //  Auto Shrink
                    m_propertyString.AutoShrink = GetByteData(ref data);
                    m_propertyBarcode.AutoShrink = m_propertyString.AutoShrink;
                    break;
                case 'V':   //  Fixed Width
                    m_propertyString.FixedWidth = GetByteData(ref data);
                    m_propertyBarcode.FixedWidth = m_propertyString.FixedWidth;
                    break;
                
                /// ESC-S/ 입력하면 문자열 스타일 설정  
                case '/'://  Italic 
                    m_propertyString.Italic = 1;
                    break;
                case '!'://  Outline 
                    m_propertyString.Outline = 1;
                    break;
                case '_'://  Underline
                    m_propertyString.UnderLine = 1;
                    break;
                case '-'://  Strikeout 
                    m_propertyString.Strikeout = 1; 
                    break;
                case '+'://  Shadow 
                    m_propertyString.Shadow = 1;
                    break;
                case '*'://  Bold
                    m_propertyString.Bold = 1; 
                    break;
                case '~':// Reverse
                    m_propertyString.Reverse = 1;
                    break;
                case '=':// Double Strikeout
                    m_propertyString.DoubleStrikeout = 1;
                    break;
                
                // Clears every style flag, NoType included, by setting it to
                // FIELD_STRING_TYPE.NONE.
                case '@':  // Normal characters, 스타일 클리어 
                    m_propertyString.NoType     = (byte)FIELD_STRING_TYPE.NONE; 
                    m_propertyString.Italic     = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.Outline    = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.UnderLine  = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.Strikeout  = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.Shadow     = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.Bold       = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.Reverse    = (byte)FIELD_STRING_TYPE.NONE;
                    m_propertyString.DoubleStrikeout=(byte)FIELD_STRING_TYPE.NONE;
                    break;
                
                // Collects bytes up to a 0x00 terminator and decodes them with the system default
                // encoding. The terminator itself is consumed but not kept. For example, 'A' 'B'
                // 0x00 gives the text "AB" with nData 2. If the queue empties before a 0x00
                // arrives, the loop just ends. No field is added and the bytes collected so far
                // are lost.
                case '[':   //  문자열, 스트링 타입 초기화, 프로퍼티스 초기화
                    List<byte> arrByte = new List<byte>();
                    byte   byte1;
                    int nData = 0;
                    while (data.Count > 0)
                    {
                        byte1 = GetByteData(ref data);//  GetByteData
                        if ( byte1 == 0x00)
                        {
                            m_propertyString.FieldType = (byte)FIELD_STRING_TYPE.TEXT;                                              // 필드 타입 설정
                            m_propertyString.Text = Encoding.Default.GetString(arrByte.ToArray(), 0, nData);                        // 텍스트 설정   
                            // Adds the field with the current property values. NoType is cleared
                            // afterwards, so the reset only affects later fields.
                            m_parentLabelForm.AddFieldString(m_propertyString);                                       // Label Form에 그림
                            m_propertyString.NoType = (byte)FIELD_STRING_TYPE.NONE;                                                 // 문자열 스타일 초기화  
                            break;
                        } 
                        else
                        { 
                            arrByte.Add(byte1);
                            nData++;
                        }
                    }
                    break;
                // Reads a field-type byte and fills the text with the sample text for that type.
                // If the type is not in m_arrFieldList, the text is empty. The field is added and
                // NoType is cleared, as in the '[' case.
                case 'F':   //  Fields
                    m_propertyString.FieldType = GetByteData(ref data);                                                  //  필드 타입 설정
                    m_propertyString.Text      = GetFieldSampleText(m_propertyString.FieldType);

                    m_parentLabelForm.AddFieldString(m_propertyString);
                    m_propertyString.NoType    = (byte)FIELD_STRING_TYPE.NONE;
                    break;
            }
        }
        /// <summary>
        /// Handles barcode commands. All letters except 'F' only change m_propertyBarcode. 'F' adds
        /// a barcode field built from all settings so far, including the defaults set by
        /// BarcodeInit and the values copied from string commands.
        /// </summary>
        private void ZALDETOR_BarLInterpreter(ref Queue<byte> data)
        {
            char data1 = Convert.ToChar(data.Dequeue());
            switch (data1)
            {
                case 'X':   // X 좌표
                    m_propertyBarcode.Left = GetWordData(ref data);
                    break;
                case 'Y':   // Y 좌표
                    m_propertyBarcode.Top = GetWordData(ref data);
                    break;
                case 'R':   // Rotation
                    m_propertyBarcode.Rotation = GetByteData(ref data);
                    break;
                case 'Q':   // Background Color
                    m_propertyBarcode.Opaque = GetByteData(ref data);
                    break;
                case 'T':   // Bar Type
                    m_propertyBarcode.BarType = GetByteData(ref data);
                    break;
                // Three words are read in this order: full height, bar height, then text height.
                // The overall Height is set to the full height. For example, operands 0x00 0x64 /
                // 0x00 0x50 / 0x00 0x14 give 100, 80 and 20.
                case 'H':   // Bar Height
                    m_propertyBarcode.FullHeight = GetWordData(ref data);
                    m_propertyBarcode.BarHeight = GetWordData(ref data);
                    m_propertyBarcode.TextHeight = GetWordData(ref data);
                    m_propertyBarcode.Height = m_propertyBarcode.FullHeight;
                    break;
                case 'W':   // Bar widths
                    m_propertyBarcode.BarWidth = GetByteData(ref data);
                    break;
                case 'S':   // HRI Print
                    m_propertyBarcode.HRIPrint = GetByteData(ref data);
                    break;
                case 'P':   // HRI Position
                    m_propertyBarcode.HRIPosition = GetByteData(ref data);
                    break;
                case 'C':   // HRI Checksum Print
                    m_propertyBarcode.HRIChecksum = GetByteData(ref data);
                    break;
                case 'O':   // HRI Start-Stop Print
                    m_propertyBarcode.HRIStartStop = GetByteData(ref data);
                    break;
                case 'B':   // Use SYMBOL OCR
                    m_propertyBarcode.UseOcr = GetByteData(ref data);
                    break;
                case 'G':   // Bar Guard
                    m_propertyBarcode.BarGuard = GetByteData(ref data);
                    break;
                case 'E':   // Bar Safety Line
                    m_propertyBarcode.BarSafetyLine = GetByteData(ref data);
                    break;
                case 'K':   // Checksum Type
                    m_propertyBarcode.ChecksumType = GetByteData(ref data);
                    break;
                case 'F':   // Fields
                    m_parentLabelForm.AddFieldBarcode(m_propertyBarcode);
                    break;
            }
        }
        /// <summary>
        /// Handles line and box commands. 'X', 'Y' and 'Q' set the anchor and colour. 'H', 'V', 'B'
        /// and 'F' read their size operands and send a shape to the form at once.
        /// </summary>
        private void ZALDETOR_LineInterpreter(ref Queue<byte> data)
        {
            char data1 = Convert.ToChar(data.Dequeue());
            byte w;
            byte bw;
            int x1;
            int x2;
            switch (data1)
            {
                case 'X':   //  X 좌표
                    m_propertyBoxLine.Left = GetWordData(ref data);
                    break;
                case 'Y':   //  Y 좌표
                    m_propertyBoxLine.Top = GetWordData(ref data);
                    break;
                case 'Q':   //  Background Color
                    m_propertyBoxLine.Opaque = GetByteData(ref data);
                    break;
                case 'H':   //  Draw Horizontal Line 
                    w = GetByteData(ref data);
                    bw = GetByteData(ref data);
                    x2 = GetWordData(ref data);
                    AddLabelFormHLine(m_propertyBoxLine.Left, x2, m_propertyBoxLine.Top, w, bw);
                    break;
                // The word operand is the end Y coordinate, measured down from the current Top.
                case 'V':   //  Draw Vertical Line 
                    w = GetByteData(ref data);
                    bw = GetByteData(ref data);
                    x2 = GetWordData(ref data);
                    AddLabelFormVLine(m_propertyBoxLine.Top, x2, m_propertyBoxLine.Left, w, bw);
                    break;
                // The two words are the right and bottom coordinates, not a width and height. For
                // example, Left 10, Top 20, right 109 and bottom 69 give a box 100 wide and 50
                // high.
                case 'B':   // Draw Box 
                    w = GetByteData(ref data);
                    bw = GetByteData(ref data);
                    x1 = GetWordData(ref data);
                    x2 = GetWordData(ref data);
                    AddLabelFormRect(m_propertyBoxLine.Left, m_propertyBoxLine.Top, x1, x2, w, bw);
                    break;
                // Reads no border byte. The Border value from an earlier line or box command stays
                // in m_propertyBoxLine.
                case 'F':   // Draw Fill Box
                    bw = GetByteData(ref data);
                    x1 = GetWordData(ref data);
                    x2 = GetWordData(ref data);
                    AddLabelFormRectFill(m_propertyBoxLine.Left, m_propertyBoxLine.Top, x1, x2, bw);
                    break;
            }
        }
        /// <summary>
        /// Handles bitmap commands. These change only m_propertyImage. '{' adds an image field.
        /// </summary>
        private void ZALDETOR_BmpLInterpreter(ref Queue<byte> data)
        {
            char data1 = Convert.ToChar(data.Dequeue());
            switch (data1)
            {
                case 'X':   // X 좌표
                    m_propertyImage.Left = GetWordData(ref data);
                    break;
                case 'Y':   // Y 좌표
                    m_propertyImage.Top = GetWordData(ref data);
                    break;
                case 'R':   // Rotate
                    m_propertyImage.Rotation = GetByteData(ref data);
                    break;
                case 'Q':   //  Background Color, 0:white 1:black
                    m_propertyImage.Opaque = GetByteData(ref data);
                    break;
                case 'M':   // Magnitude X
                    m_propertyImage.MagnitudeX = GetByteData(ref data);
                    break;
                case 'N':   // Magnitude Y
                    m_propertyImage.MagnitudeY = GetByteData(ref data);
                    break;
                // The image ID is a single byte, so it can only be 0 to 255.
                case '{':   //  Bitmap Display
                    AddLabelFormImage(GetByteData(ref data));
                    break;
                case 'O':   //  Define Graphic as OVERLAY Graphic 
                    break;
                case 'P':   //  Delete Loaded Graphic Overlay from Printer
                    break;
            }
        }
        #endregion
        #region 데이터 해석
        /// <summary>
        /// Reads two bytes high byte first. They are reversed before BitConverter.ToInt16, which
        /// reads them in the host's order, normally little-endian. For example 0x01 0x2C becomes
        /// 0x012C, which is 300. The result is signed, so 0xFF 0xFF gives -1 and the range is
        /// -32768 to 32767.
        /// </summary>
        private int GetWordData(ref Queue<byte> data)
        {
            byte[] arrByte = new byte[2];
            for (int i = 0; i < arrByte.Length; i++)
            {
                arrByte[i] = data.Dequeue();
            }
            Array.Reverse(arrByte); 
            return (BitConverter.ToInt16(arrByte,0));
        }
        /// <summary>
        /// Also sets Left and Top, which keeps them equal to the values passed in. Width counts
        /// both end points: x1 100 and x2 100 give width 1. Height is fixed at 10 here.
        /// </summary>
        private void AddLabelFormHLine(int x1, int x2, int y, byte w, byte bw)
        {
            m_propertyBoxLine.Type = (byte)FIELD_BOXLINE_TYPE.HLINE;      
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = 10;
            m_propertyBoxLine.Border = w;
            m_propertyBoxLine.Color = bw;

            m_parentLabelForm.AddFieldLine(m_propertyBoxLine);
        }
        /// <summary>
        /// This is the same as the horizontal case with the axes swapped. Height is y2 - y1 + 1 and
        /// Width is fixed at 10.
        /// </summary>
        private void AddLabelFormVLine(int y1, int y2, int x, byte w, byte bw)
        {
            m_propertyBoxLine.Type = (byte)FIELD_BOXLINE_TYPE.VLINE;      
            m_propertyBoxLine.Left = x;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Width = 10;
            m_propertyBoxLine.Border = w;
            m_propertyBoxLine.Color = bw;
            m_parentLabelForm.AddFieldLine(m_propertyBoxLine);
        }
        /// <summary>
        /// Dequeue throws InvalidOperationException when the queue is empty, so a command whose
        /// operand is missing stops the parse with that exception.
        /// </summary>
        private byte GetByteData(ref Queue<byte> data)
        {
            return (data.Dequeue());
        }
        /// <summary>
        /// The ID is the byte read by the '{' command. Position, rotation and magnitude come from
        /// whatever m_propertyImage holds at that moment.
        /// </summary>
        private void AddLabelFormImage(int imageID)
        {
            m_propertyImage.ID = imageID;
            m_parentLabelForm.AddFieldImage(m_propertyImage);
        }
        /// <summary>
        /// Width and height count both end points, as in the outline box. Border is not written
        /// here.
        /// </summary>
        private void AddLabelFormRectFill(int x1, int y1, int x2, int y2, byte bw)
        {
            m_propertyBoxLine.Type = (byte)FIELD_BOXLINE_TYPE.RECTFILL;      
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Color = bw;
            m_parentLabelForm.AddFieldRect(m_propertyBoxLine);
        }
        /// <summary>
        /// With x2 less than x1, or y2 less than y1, the computed size is zero or negative. It is
        /// passed on unchanged.
        /// </summary>
        private void AddLabelFormRect(int x1, int y1, int x2, int y2, byte w, byte bw)
        {
            m_propertyBoxLine.Type = (byte)FIELD_BOXLINE_TYPE.RECT;      
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Border = w;
            m_propertyBoxLine.Color = bw;
            m_parentLabelForm.AddFieldRect(m_propertyBoxLine);
        } 
        /// <summary>
        /// Returns the first entry in m_arrFieldList whose id matches fieldType. Its text comes
        /// from GetSampleTextFromCountry when that is non-empty, and from sampleText otherwise. The
        /// result is an empty string when no entry matches.
        /// </summary>
        public string GetFieldSampleText(int fieldType)
        {
            FIELD_LIST_STRUCT field;
            string text = "";
            for (int i = 0; i < m_arrFieldList.Count; i++)
            {
                field = m_arrFieldList[i];
                if (field.id == fieldType)
                {
                    text = GetSampleTextFromCountry(fieldType);
                    if (text == "")
                    {
                        text = field.sampleText;
                    }
                    break;
                }
            }
            return text;
        }
        /// <summary>
        /// Returns an empty string for every id, so GetFieldSampleText falls back to the list's
        /// sampleText.
        /// </summary>
        private string GetSampleTextFromCountry(int id)
        {
            return "";
        }
        #endregion
        #endregion

    }
}
