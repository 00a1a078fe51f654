/*
 * Parses a label command byte stream and rebuilds its objects on the parent LabelForm.
 * PrtInterpreter queues the bytes and scans them. ESC followed by S, B, L or G picks a string,
 * barcode, line or bitmap context, and each later comma reuses that context, so every command is a
 * context, a letter and its operands. The letter handlers write into four property sets that
 * persist between commands and between calls. Commands such as string text, field type, line
 * drawing or image ID hand the current set to the form. Two-byte operands are read high byte first
 * by GetWordData.
 */
using AlteVik;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CL_Works_Pro_LabelEditor
{
    public class PrtRender
    {
        /// <summary>
        /// Parser context. The first four values are set from control bytes in PrtInterpreter. The
        /// last four are chosen by the letter after ESC and decide which handler a comma byte
        /// resumes. Under ENQ, DLE or GS a comma does nothing, because PrtInterpreter has no branch
        /// for them.
        /// </summary>
        private enum InterpreterType
        {
            ESC = 0,
            GS,
            ENQ,
            DLE,

            String,
            Barcode,
            Line,
            Bitmap,
        };
        /// <summary>
        /// ASCII control codes. PrtInterpreter reacts only to ENQ, DLE, ESC and GS among them.
        /// </summary>
        private const byte SOH = 0x01;
        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        private const byte EOT = 0x04;
        private const byte ENQ = 0x05;
        private const byte ACK = 0x06;
        private const byte BEL = 0x07;
        private const byte BS = 0x08;
        private const byte HT = 0x09;
        private const byte LF = 0x0A;
        private const byte VT = 0x0B;
        private const byte FF = 0x0C;
        private const byte CR = 0x0D;
        private const byte SO = 0x0E;
        private const byte SI = 0x0F;
        private const byte DLE = 0x10;
        private const byte DC1 = 0x11;
        private const byte DC2 = 0x12;
        private const byte DC3 = 0x13;
        private const byte DC4 = 0x14;
        private const byte NAK = 0x15;
        private const byte SYN = 0x16;
        private const byte ETB = 0x17;
        private const byte CAN = 0x18;
        private const byte EM = 0x19;
        private const byte SUB = 0x1A;
        private const byte ESC = 0x1B;
        private const byte FC = 0x1C;
        private const byte GS = 0x1D;
        private const byte RS = 0x1E;
        private const byte US = 0x1F;
        private const byte DEL = 0x7F;

        /// <summary>
        /// Default barcode heights, applied at construction through the BarSet* setters.
        /// </summary>
        static readonly short DF_BAR_FULL_HEIGHT = 120;
        static readonly short DF_BAR_HEIGHT = 104;
        static readonly short DF_BAR_TEXT_HEIGHT = 32;

        /// <summary>
        /// Current context. Because it is a field, it survives between PrtInterpreter calls, so a
        /// buffer that begins with a comma continues the context the previous buffer left.
        /// </summary>
        private InterpreterType m_curInterpreterType;

        /// <summary>
        /// Working property sets. They are filled command by command and never cleared between
        /// objects, so each new field inherits every value not resent. For example, style flags
        /// stay on until '@'.
        /// </summary>
        private PropertyString m_propertyString;
        private PropertyBarcode m_propertyBarcode;
        private PropertyBoxLine m_propertyBoxLine;
        private PropertyImage m_propertyImage;
        
        /// <summary>
        /// Receives every finished object through its AddField* methods and supplies the font table
        /// for the string 'G' command.
        /// </summary>
        private LabelForm m_parentLabelForm;
        /// <summary>
        /// Field definitions, looked up by id in GetFieldSampleText.
        /// </summary>
        private List<FIELD_LIST_STRUCT> m_arrFieldList;

        /// <summary>
        /// Sets the barcode defaults before any stream is parsed, then loads the field list that
        /// string 'F' commands read.
        /// </summary>
        public PrtRender(LabelForm pParent)
        {
            m_parentLabelForm = pParent;

            BarcodeInit();
            m_arrFieldList = CommonFunc.LoadField(); 
        }
        
        /// <summary>
        /// Scans the buffer one command at a time. Example: ESC 'S' 'X' 0x00 0x64 ',' 'Y' 0x00 0x32
        /// sets the string Left to 100. The comma then reuses the string context, so 'Y' sets Top
        /// to 50. Bytes between commands other than the four control codes and the comma are
        /// skipped. A stream cut inside an operand makes Queue.Dequeue throw
        /// InvalidOperationException, which reaches the caller.
        /// </summary>
        public void PrtInterpreter(byte[] data, int size)
        {
            byte b;

            // The handlers take the queue by ref and dequeue their own operands, so on return the
            // loop is positioned at the next command byte.
            Queue<byte> queData = new Queue<byte>();
            foreach (byte item in data)
            {
                queData.Enqueue(item);
            }

            while (queData.Count > 0)
            {
                b = queData.Dequeue();
                switch (b)
                {
                    case ENQ:
                        m_curInterpreterType = InterpreterType.ENQ;
                        break;
                    case DLE:
                        m_curInterpreterType = InterpreterType.DLE;
                        break;
                    // ESC is followed immediately by the context letter, which EscLInterpreter
                    // consumes together with the first property command.
                    case ESC:
                        m_curInterpreterType =  InterpreterType.ESC;
                        ZALDETOR_EscLInterpreter(ref queData);
                        break;
                    case GS:
                        m_curInterpreterType =  InterpreterType.GS;
                        break;
                    // 0x2C is the ASCII comma. It chains another command letter onto the current
                    // context without repeating ESC and the context letter.
                    case 0x2C:
                        switch (m_curInterpreterType)
                        {
                            case InterpreterType.ESC:
                                ZALDETOR_EscLInterpreter(ref queData);
                                break;
                            case InterpreterType.String:
                                ZALDETOR_StrLInterpreter(ref queData);
                                break;
                            case InterpreterType.Barcode:
                                ZALDETOR_BarLInterpreter(ref queData);
                                break;
                            case InterpreterType.Line:
                                ZALDETOR_LineInterpreter(ref queData);
                                break;
                            case InterpreterType.Bitmap:
                                ZALDETOR_BmpLInterpreter(ref queData);
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // 바코드 인식을 초기 설정
        private void BarcodeInit()
        {
            // Order matters here. FullHeight goes first so the 104 bar is not clipped by a smaller
            // full height, and TextHeight goes last so it is checked against the final bar height.
            // If BarHeight starts at zero: full 120 raises bar to 120, bar 104 keeps full 120, and
            // text 32 stays because 104 > 32.
            BarSetFullHeight(DF_BAR_FULL_HEIGHT);
            BarSetBarHeight(DF_BAR_HEIGHT);
            BarSetTextHeight(DF_BAR_TEXT_HEIGHT);

            // These barcode defaults stay in force until a barcode command with the matching
            // letter overrides them.
            m_propertyBarcode.BarSafetyLine = 0;
            m_propertyBarcode.ChecksumType = 1;
            m_propertyBarcode.HRIPrint = 1;
            m_propertyBarcode.UseOcr = 0;
            m_propertyBarcode.HRIPosition = 0;
            m_propertyBarcode.HRIChecksum = 1;
            m_propertyBarcode.HRIStartStop = 1;
        }

        /// <summary>
        /// Sets the bar height. When the bar exceeds the full height, the full height grows to
        /// match and the text band drops to zero. For example, full 120 with bar 130 gives full 130
        /// and text 0.
        /// </summary>
        private void BarSetBarHeight(short height)
        {
            m_propertyBarcode.BarHeight = height;

            if (m_propertyBarcode.FullHeight < height)
            {
                m_propertyBarcode.FullHeight = height;
                m_propertyBarcode.TextHeight = 0;
            }
        }

        /// <summary>
        /// Sets the text height. When it reaches or exceeds the bar height, the text band is
        /// dropped and the bar takes the requested value instead. For example, bar 104 with text
        /// 110 gives bar 110 and text 0.
        /// </summary>
        private void BarSetTextHeight(short height)
        {
            m_propertyBarcode.TextHeight = height;
            if (m_propertyBarcode.BarHeight <= m_propertyBarcode.TextHeight)
            {
                m_propertyBarcode.TextHeight = 0;
                m_propertyBarcode.BarHeight = height;
            }
        }

        /// <summary>
        /// Sets the full height and clamps a taller bar to it with no text band. A zero bar height
        /// is also raised to the full height.
        /// </summary>
        private void BarSetFullHeight(short height)
        {
            m_propertyBarcode.FullHeight = height;
            if (m_propertyBarcode.BarHeight > height)
            {
                m_propertyBarcode.BarHeight = height;
                m_propertyBarcode.TextHeight = 0;
            }
            else
            {
                if (m_propertyBarcode.BarHeight == 0)
                {
                    m_propertyBarcode.BarHeight = height;
                    m_propertyBarcode.TextHeight = 0;
                }
            }
        }
        #region ZALDETOR Assist
        /// <summary>
        /// Reads one unsigned operand byte. It throws InvalidOperationException on an empty queue.
        /// </summary>
        private byte GetByteData(ref Queue<byte> data)
        {
            return data.Dequeue();
        }

        /// <summary>
        /// Reads a two-byte operand with the first byte high: bytes 0x01 0x2C give 300.
        /// </summary>
        private int GetWordData(ref Queue<byte> data)
        {
            byte[] bData = new byte[2];
            for (int i = 0; i < bData.Length; i++)
            {
                bData[i] = data.Dequeue();
            }
            // BitConverter uses the machine byte order, so reversing puts the first stream byte
            // into the high position on little-endian hosts. The value is signed 16-bit and then
            // sign-extended to int, so 0xFF 0xFE yields -2.
            Array.Reverse(bData);
            return BitConverter.ToInt16(bData, 0);
        }
        #endregion
        
        /// <summary>
        /// Resets string magnification to 1:1. It is called only when ESC 'G' starts an image, so
        /// string scaling set earlier by 'M' or 'N' does not carry into later strings.
        /// </summary>
        private void InitStringProperty()
        {
            m_propertyString.MagnitudeX = 1;
            m_propertyString.MagnitudeY = 1;
        }

        #region ZALDETOR Label Intrepretor

        /// <summary>
        /// Reads the context letter after ESC, records it as the current context and passes the
        /// remaining bytes to that handler, which consumes the first property command. An unknown
        /// letter leaves the context as ESC, so a later comma comes back here and reads another
        /// context letter.
        /// </summary>
        private void ZALDETOR_EscLInterpreter(ref Queue<byte> data)
        {
            char b = Convert.ToChar(data.Dequeue());
            switch (b)
            {
                case 'S':
                    m_curInterpreterType = InterpreterType.String;
                    ZALDETOR_StrLInterpreter(ref data);
                    break;
                case 'B':
                    m_curInterpreterType = InterpreterType.Barcode;
                    ZALDETOR_BarLInterpreter(ref data);
                    break;
                case 'L':
                    m_curInterpreterType = InterpreterType.Line;
                    ZALDETOR_LineInterpreter(ref data);
                    break;
                case 'G':
                    m_curInterpreterType = InterpreterType.Bitmap;
                    ZALDETOR_BmpLInterpreter(ref data);   
                    // Runs after the image handler, so the reset affects string properties only,
                    // not the image magnification just read.
                    InitStringProperty();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles one string command. Placement and size letters affect only the string. Rotation,
        /// opacity and magnification are also copied to the barcode and image sets. Alignment,
        /// spacing, font, text rotation, mirror, shrink and fixed-width letters are also copied to
        /// the barcode set, so a later barcode inherits them. Only '[' and 'F' create a field.
        /// </summary>
        private void ZALDETOR_StrLInterpreter(ref Queue<byte> data)
        {
            // Byte count of the text collected by '[', which is also the next write index.
            int temp = 0;

            char b = Convert.ToChar(data.Dequeue());

            switch (b)
            {
                case 'X':
                    m_propertyString.Left = GetWordData(ref data);
                    break;
                case 'Y':
                    m_propertyString.Top = GetWordData(ref data);
                    break;
                case 'R':
                    m_propertyString.Rotation = GetByteData(ref data);
                    m_propertyBarcode.Rotation = m_propertyString.Rotation;
                    m_propertyImage.Rotation = m_propertyString.Rotation;
                    break;
                case 'Q':
                    m_propertyString.Opaque = GetByteData(ref data);
                    m_propertyBarcode.Opaque = m_propertyString.Opaque;
                    m_propertyImage.Opaque = m_propertyString.Opaque;
                    break;
                case 'M':
                    m_propertyString.MagnitudeX = GetByteData(ref data);
                    m_propertyBarcode.MagnitudeX = m_propertyString.MagnitudeX;
                    m_propertyImage.MagnitudeX = m_propertyString.MagnitudeX;
                    break;
                case 'N':
                    m_propertyString.MagnitudeY = GetByteData(ref data);
                    m_propertyBarcode.MagnitudeY = m_propertyString.MagnitudeY;
                    m_propertyImage.MagnitudeY = m_propertyString.MagnitudeY;
                    break;
                case 'W':
                    m_propertyString.Width = GetWordData(ref data);
                    break;
                case 'H':
                    m_propertyString.Height = GetWordData(ref data);
                    break;
                case 'J':
                    m_propertyString.AlignHorizontal = GetByteData(ref data);
                    m_propertyBarcode.AlignHorizontal = m_propertyString.AlignHorizontal;
                    break;
                case 'L':
                    m_propertyString.AlignVertical = GetByteData(ref data);
                    m_propertyBarcode.AlignVertical = m_propertyString.AlignVertical;
                    break;
                case 'S':
                    m_propertyString.Wordwrap = GetByteData(ref data);
                    break;
                case 'P':
                    m_propertyString.Interspacing = GetByteData(ref data);
                    m_propertyBarcode.Interspacing = m_propertyString.Interspacing;
                    break;
                case 'U':
                    m_propertyString.LineSpacing = GetByteData(ref data);
                    m_propertyBarcode.LineSpacing = m_propertyString.LineSpacing;
                    break;
                case 'A':
                    m_propertyString.SingleFontID = GetByteData(ref data);
                    m_propertyBarcode.SingleFontID = m_propertyString.SingleFontID;
                    break;
                case 'B':
                    m_propertyString.DoubleFontID = GetByteData(ref data);
                    m_propertyBarcode.DoubleFontID = m_propertyString.DoubleFontID;
                    break;
                // 'G' reads no operand byte; the font table comes from the parent form instead.
                case 'G':
                    m_propertyString.FontTable = Convert.ToByte(m_parentLabelForm.FontTable);
                    break;
                case 'O':
                    m_propertyString.TextRotation = GetByteData(ref data);
                    m_propertyBarcode.TextRotation = m_propertyString.TextRotation;
                    break;
                case 'E':
                    m_propertyString.MirrorX = GetByteData(ref data);
                    m_propertyBarcode.MirrorX = m_propertyString.MirrorX;
                    break;
                case 'I':
                    m_propertyString.AutoShrink = GetByteData(ref data);
                    m_propertyBarcode.AutoShrink = m_propertyString.AutoShrink;
                    break;
                case 'V':
                    m_propertyString.FixedWidth = GetByteData(ref data);
                    m_propertyBarcode.FixedWidth = m_propertyString.FixedWidth;
                    break;

                // Style letters take no operand and only switch a style on. The style stays on for
                // later strings until '@' clears it.
                case '/':
                    m_propertyString.Italic = 1;
                    break;
                case '!':
                    m_propertyString.Outline = 1;
                    break;
                case '_':
                    m_propertyString.UnderLine = 1;
                    break;
                case '-':
                    m_propertyString.Strikeout = 1;
                    break;
                case '+':
                    m_propertyString.Shadow = 1;
                    break;
                case '*':
                    m_propertyString.Bold = 1;
                    break;
                case '~':
                    m_propertyString.Reverse = 1;
                    break;
                case '=':
                    m_propertyString.DoubleStrikeout = 1;
                    break;

                // Clears every style flag together with NoType.
                case '@':
                    m_propertyString.NoType = 0;
                    m_propertyString.Italic = 0;
                    m_propertyString.Outline = 0;
                    m_propertyString.UnderLine = 0;
                    m_propertyString.Strikeout = 0;
                    m_propertyString.Shadow = 0;
                    m_propertyString.Bold = 0;
                    m_propertyString.Reverse = 0;
                    m_propertyString.DoubleStrikeout = 0;
                    break;
                // Inline text: bytes up to a 0x00 terminator are collected, decoded and added as a
                // string field with FieldType 0. If the queue runs out before the terminator, the
                // bytes are consumed and no field is added.
                case '[':
                    {
                        byte[] txtData = new byte[1024];
                        // The INI setting is read on every text command. Only the exact value
                        // "UTF_8 - 65003" selects UTF-8; any other value uses Encoding.Default.
                        string language = AlteVik.WinAPI.GetInIStrValue("LABEL", "LABEL_LANGUAGE", "English - 1252", AlteVik.AppPath.AppConfigFilePath);
                        while(data.Count > 0)
                        {
                            byte dat = GetByteData(ref data);
                            if (dat == 0x00)
                            {
                                m_propertyString.FieldType = 0;

                                if(language == "UTF_8 - 65003")
                                {
                                    m_propertyString.Text = System.Text.Encoding.UTF8.GetString(txtData, 0, temp);
                                }
                                else
                                {
                                    m_propertyString.Text = System.Text.Encoding.Default.GetString(txtData, 0, temp);
                                }
                                m_parentLabelForm.AddFieldString(m_propertyString);
                                m_propertyString.NoType = 0;
                                break;
                            }

                            // The buffer starts at 1024 bytes and doubles when full, so 1500 text
                            // bytes grow it once, to 2048.
                            if (temp == txtData.Length)
                            {
                                Array.Resize(ref txtData, txtData.Length * 2);
                            }
                            txtData[temp++] = dat;
                        }
                    }
                    break;
                // Data field: the operand picks an entry of the field list, and that entry's
                // sample text becomes the displayed text before the field is added.
                case 'F':
                    m_propertyString.FieldType = GetByteData(ref data);
                    m_propertyString.Text = GetFieldSampleText(m_propertyString.FieldType);
                    m_parentLabelForm.AddFieldString(m_propertyString);
                    m_propertyString.NoType = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles one barcode command by updating the barcode set. Only 'F' adds a barcode to the
        /// form, using every value set so far, including those copied in by string commands.
        /// </summary>
        private void ZALDETOR_BarLInterpreter(ref Queue<byte> data)
        {
            char b = Convert.ToChar(data.Dequeue());

            switch (b)
            {
                case 'X':
                    m_propertyBarcode.Left = GetWordData(ref data);
                    break;
                case 'Y':
                    m_propertyBarcode.Top = GetWordData(ref data);
                    break;
                case 'R':
                    m_propertyBarcode.Rotation = GetByteData(ref data);
                    break;
                case 'Q':
                    m_propertyBarcode.Opaque = GetByteData(ref data);
                    break;
                case 'T':
                    m_propertyBarcode.BarType = GetByteData(ref data);
                    break;
                // 'H' reads three words in the order full, bar, text height and assigns them
                // directly, without the BarSet* clamping. Height mirrors the full height.
                case 'H':
                    m_propertyBarcode.FullHeight = GetWordData(ref data);
                    m_propertyBarcode.BarHeight = GetWordData(ref data);
                    m_propertyBarcode.TextHeight = GetWordData(ref data);
                    m_propertyBarcode.Height = m_propertyBarcode.FullHeight;
                    break;
                case 'W':
                    m_propertyBarcode.BarWidth = GetByteData(ref data);
                    break;
                case 'S':
                    m_propertyBarcode.HRIPrint = GetByteData(ref data);
                    break;
                case 'P':
                    m_propertyBarcode.HRIPosition = GetByteData(ref data);
                    break;
                case 'C':
                    m_propertyBarcode.HRIChecksum = GetByteData(ref data);
                    break;
                case 'O':
                    m_propertyBarcode.HRIStartStop = GetByteData(ref data);
                    break;
                case 'B':
                    m_propertyBarcode.UseOcr = GetByteData(ref data);
                    break;
                case 'G':
                    m_propertyBarcode.BarGuard = GetByteData(ref data);
                    break;
                case 'E':
                    m_propertyBarcode.BarSafetyLine = GetByteData(ref data);
                    break;
                case 'K':
                    m_propertyBarcode.ChecksumType = GetByteData(ref data);
                    break;

                case 'F':
                    m_propertyBarcode.FieldType = GetByteData(ref data);
                    m_parentLabelForm.AddFieldBarcode(m_propertyBarcode);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles one line command. 'X', 'Y' and 'Q' only set the origin and opacity. 'H', 'V',
        /// 'B', 'F' and 'E' read their operands, use the origin as the start point and the word
        /// operands as the end point, and add the shape at once.
        /// </summary>
        private void ZALDETOR_LineInterpreter(ref Queue<byte> data)
        {
            byte b1, b2;
            int x2, y;
            
            char b = Convert.ToChar(data.Dequeue());

            switch (b)
            {
                case 'X':
                    m_propertyBoxLine.Left = GetWordData(ref data);
                    break;
                case 'Y':
                    m_propertyBoxLine.Top = GetWordData(ref data);
                    break;
                case 'Q':
                    m_propertyBoxLine.Opaque = GetByteData(ref data);
                    break;
                // Operands: width byte, colour byte, then the end x as a word; the line runs along
                // the current Top.
                case 'H':
                    b1 = GetByteData(ref data);
                    b2 = GetByteData(ref data);
                    x2 = GetWordData(ref data);

                    AddLabelFormHLine(m_propertyBoxLine.Left, x2, m_propertyBoxLine.Top, b1, b2);
                    break;
                // Operands: width byte, colour byte, then the end y as a word; the line runs along
                // the current Left.
                case 'V':
                    b1 = GetByteData(ref data);
                    b2 = GetByteData(ref data);
                    y = GetWordData(ref data);

                    AddLabelFormVLine(m_propertyBoxLine.Top, y, m_propertyBoxLine.Left,  b1, b2);
                    break;
                // Operands: width byte, colour byte, then the end x and end y words.
                case 'B':
                    b1 = GetByteData(ref data);
                    b2 = GetByteData(ref data);
                    x2 = GetWordData(ref data);
                    y = GetWordData(ref data);

                    AddLabelFormRect(m_propertyBoxLine.Left, m_propertyBoxLine.Top, x2, y,  b1, b2);
                    break;
                // No width byte is read, so the filled rectangle keeps whatever Border the
                // previous shape left.
                case 'F':
                    b2 = GetByteData(ref data);
                    x2 = GetWordData(ref data);
                    y = GetWordData(ref data);
                    AddLabelFormRectFill(m_propertyBoxLine.Left, m_propertyBoxLine.Top, x2, y,  b2);
                    break;
                // No colour byte is read, so the ellipse keeps the previous Color.
                case 'E':
                    b1 = GetByteData(ref data);
                    x2 = GetWordData(ref data);
                    y = GetWordData(ref data);

                    AddLabelFormELLIPSE(m_propertyBoxLine.Left, m_propertyBoxLine.Top, x2, y,  b1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles one image command. Only '{' adds an image, using the one-byte ID read after it,
        /// so IDs range from 0 to 255. 'P' and 'O' consume just the letter.
        /// </summary>
        private void ZALDETOR_BmpLInterpreter(ref Queue<byte> data)
        {
            char b = Convert.ToChar(data.Dequeue());

            switch (b)
            {
                case 'X':
                    m_propertyImage.Left = GetWordData(ref data);
                    break;
                case 'Y':
                    m_propertyImage.Top = GetWordData(ref data);
                    break;
                case 'R':
                    m_propertyImage.Rotation = GetByteData(ref data);
                    break;
                case 'Q':
                    m_propertyImage.Opaque = GetByteData(ref data);
                    break;
                case 'M':
                    m_propertyImage.MagnitudeX = GetByteData(ref data);
                    break;
                case 'N':
                    m_propertyImage.MagnitudeY = GetByteData(ref data);
                    break;
                case 'P':
                case 'O':
                    break;

                case '{':
                    AddLabelFormImage(GetByteData(ref data));
                    break;

                default:

                    break;
            }
        }

        /// <summary>
        /// Horizontal line, type 0. The width counts both end points, so Left 10 and x2 109 give
        /// 100; the height is fixed at 10. It overwrites the shared box-line set, so its Border and
        /// Color carry into later shapes.
        /// </summary>
        private void AddLabelFormHLine(int x1, int x2, int y, byte w, byte bw)
        {
            m_propertyBoxLine.Type = 0;
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = 10;
            m_propertyBoxLine.Border = w;
            m_propertyBoxLine.Color = bw;

            m_parentLabelForm.AddFieldLine(m_propertyBoxLine);
        }

        /// <summary>
        /// Vertical line, type 1, the same with the axes swapped. Top 20 and end y 59 give height
        /// 40, with width 10.
        /// </summary>
        private void AddLabelFormVLine(int y1, int y2, int x, byte w, byte bw)
        {
            m_propertyBoxLine.Type = 1;
            m_propertyBoxLine.Left = x;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Width = 10;
            m_propertyBoxLine.Border = w;
            m_propertyBoxLine.Color = bw;

            m_parentLabelForm.AddFieldLine(m_propertyBoxLine);
        }

        /// <summary>
        /// Outline rectangle, type 2. (x1,y1) and (x2,y2) are inclusive corners, so 0,0 to 99,49
        /// gives 100 by 50. Rectangle, fill and ellipse all go to AddFieldRect and differ only in
        /// Type.
        /// </summary>
        private void AddLabelFormRect(int x1, int y1, int x2, int y2, byte w,  byte bw)
        {
            m_propertyBoxLine.Type = 2;
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Border = w;
            m_propertyBoxLine.Color = bw;

            m_parentLabelForm.AddFieldRect(m_propertyBoxLine);
        }

        /// <summary>
        /// Filled rectangle, type 3. It uses the same inclusive size rule and leaves Border
        /// untouched.
        /// </summary>
        private void AddLabelFormRectFill(int x1, int y1, int x2, int y2, byte bw)
        {
            m_propertyBoxLine.Type = 3;
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Color = bw;
            
            m_parentLabelForm.AddFieldRect(m_propertyBoxLine);
        }

        /// <summary>
        /// Ellipse, type 4, bounded by the inclusive box from (x1,y1) to (x2,y2). Color is left
        /// untouched.
        /// </summary>
        private void AddLabelFormELLIPSE(int x1, int y1, int x2, int y2,  byte w)
        {
            m_propertyBoxLine.Type = 4;
            m_propertyBoxLine.Left = x1;
            m_propertyBoxLine.Top = y1;
            m_propertyBoxLine.Width = x2 - x1 + 1;
            m_propertyBoxLine.Height = y2 - y1 + 1;
            m_propertyBoxLine.Border = w;
            
            m_parentLabelForm.AddFieldRect(m_propertyBoxLine);
        }

        /// <summary>
        /// Stores the ID in the image set and adds the image with the current position, rotation,
        /// opacity and magnification.
        /// </summary>
        private void AddLabelFormImage(int imageID)
        {
            m_propertyImage.ID = imageID;

            m_parentLabelForm.AddFieldImage(m_propertyImage);
        }

        /// <summary>
        /// Finds the first list entry whose id equals fieldType. A non-empty result from
        /// GetSampleTextFromCountry wins; otherwise the entry's sampleText is used. With no
        /// matching id an empty string is returned, and the string field gets empty text.
        /// </summary>
        public string GetFieldSampleText(int fieldType)
        {
            FIELD_LIST_STRUCT  field;
            string sampleText = "";

            for (int i = 0; i < m_arrFieldList.Count; i++)
            {
                field = m_arrFieldList[i];
                if (field.id == fieldType)
                {
                    sampleText = GetSampleTextFromCountry(fieldType);

                    if (sampleText != "")
                    {
                        break;
                    }
                    sampleText = field.sampleText;
                    break;
                }
            }

            return sampleText;
        }

        private string GetSampleTextFromCountry(int id)
        {
            return "";
        }
        #endregion
    }
}
