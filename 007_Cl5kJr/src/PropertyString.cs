/*
 * Holds one text field's settings as a value type. Its sequential field order and fixed-size
 * members give it a set layout when marshaled to native code, so reordering or retyping fields
 * changes that layout.
 */
using System;
using System.Runtime.InteropServices;

namespace CL_Works_Pro_LabelEditor
{
	public struct PropertyString
	{
		public int	 FieldType;
		/// <summary>
		/// Marshaled as an inline 1024-character buffer that includes the terminating null, so
		/// longer text is cut to 1023 characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=1024)]
		public String Text;
		public int	Left;
		public int	Top;
		public int	Width;
		public int	Height;
		public byte	Rotation;
		public byte	Opaque;
		public byte	Wordwrap;
		public byte	NoType;
		public byte	Italic;
		public byte	UnderLine;
		public byte	Strikeout;
		public byte	Shadow;
		public byte	Bold;
		public byte	Reverse;
		public byte	DoubleStrikeout;
		public byte	Outline;
		public byte	FontTable;
		public byte	MagnitudeX;
		public byte	MagnitudeY;
		public byte	AutoShrink;
		public byte	Interspacing;
		public byte	LineSpacing;
		public byte	SingleFontID;
		public byte	DoubleFontID;
		public byte	FixedWidth;
		public byte	MirrorX;
		public byte	AlignHorizontal;
		public byte	AlignVertical;
		public byte TextRotation;
	}
}
