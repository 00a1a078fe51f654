/*
 * Three value types hold position, size and styling fields for label elements: a barcode with text
 * formatting, a box or line, and an image. They have no behavior of their own. Their string fields
 * carry ByValTStr marshaling attributes, so when marshaled they become fixed-size inline character
 * buffers. Because C# structs use sequential layout by default, field order and field types define
 * the unmanaged layout and must not be reordered.
 */
using System;
using System.Runtime.InteropServices;

namespace CL_Works_Pro_LabelEditor
{
    public struct PropertyBarcode
    {
        public Int32 FieldType;
        /// <summary>
        /// Marshaled as an inline buffer of 50 characters, and the marshaler truncates longer
        /// strings to fit, including the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String SampleNumber;

        public Int32 Left;
        public Int32 Top;
        public Int32 Width;
        public Int32 Height;
        public Int32 Rotation;
        public Byte Opaque;

        public Byte BarType;
        public Int32 FullHeight;
        public Int32 BarHeight;
        public Int32 TextHeight;
        public Byte HRIPosition;
        public Byte HRIPrint;
        public Byte HRIChecksum;
        public Byte HRIStartStop;
        public Byte BarWidth;
        public Byte BarGuard;
        public Byte BarSafetyLine;
        public Byte UseOcr;
        public Byte ChecksumType;
        public Byte MagnitudeX;
        public Byte MagnitudeY;

        public Byte AutoShrink;
        public Byte Interspacing;
        public Byte LineSpacing;
        public Byte SingleFontID;
        public Byte DoubleFontID;
        public Byte FixedWidth;
        public Byte MirrorX;
        public Byte AlignHorizontal;
        public Byte AlignVertical;
        public Byte TextRotation;
        public Byte Wordwrap;
        public Byte FontTable;
        public Byte Italic;
        public Byte Outline;
        public Byte UnderLine;
        public Byte Shadow;
        public Byte Bold;
        public Byte Strikeout;
        public Byte DoubleStrikeout;
        public Byte Reverse;
    }

    public struct PropertyBoxLine
    {
        public Int32 Left;
        public Int32 Top;
        public Int32 Width;
        public Int32 Height;
        public Byte Opaque;

        public Byte Border;
        public Byte Type;
        public Byte Color;
    }

    public struct PropertyImage
    {
        public Int32 Left;
        public Int32 Top;
        public Int32 Width;
        public Int32 Height;
        public Int32 Rotation;
        public Byte Opaque;

        public Byte MagnitudeX;
        public Byte MagnitudeY;
        /// <summary>
        /// Marshaled as an inline buffer of 2048 characters, which makes this struct much larger in
        /// unmanaged form than the other two.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
        public String CmpPath;
        public Int32 ID;
    }
}
