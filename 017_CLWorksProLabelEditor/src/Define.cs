/*
 * Gathers the label editor's shared constants, static lookup tables and enums into one class,
 * Define, which holds only constants, static fields and nested types, so callers read them as
 * Define.X without an instance. Two tables describe data fields: m_stFieldList gives each field ID
 * a value kind, a caption and sample text, and m_stFieldMatch pairs the same IDs with three
 * further codes. Their row orders differ, so the two line up only through the ID, never by index.
 * BarcodeTextTable and m_barcodeCnvTable are read by position, and most enums number their members
 * implicitly, so the order of entries in this file is part of what they mean. The static arrays
 * are built once by the type initializer and then shared by every reader.
 */
using System;

namespace CL_Works_Pro_LabelEditor
{
    /// <summary>
    /// Nothing here needs an instance. The class is not marked static, so `new Define()` compiles,
    /// but the object it makes has no state of its own.
    /// </summary>
    public class Define
    {
		/// <summary>
		/// Public const values are copied into each calling assembly at compile time. After
		/// changing any constant in this class, every assembly that reads it must be rebuilt, or
		/// that assembly keeps using the old value.
		/// </summary>
		public const string			DF_TITLE_NAME			= "LabelEditor Pro";

		public const int			DF_MAX_IMAGESIZE			= 8192;

		public const int			TPH_ROW_BYTE				= 80;
		public const int			MAX_FORM_LEN				= 3200;

		/// <summary>
		/// This literal is not computed from TPH_ROW_BYTE and MAX_FORM_LEN, even though 80 × 3200
		/// also gives 256000. Editing either of those two constants leaves this value unchanged.
		/// </summary>
		public const int			DF_LABEL_PIXEL				= 256000; 

		/// <summary>
		/// The item-type codes run 1 to 12 with no gaps or repeats. They are plain ints rather than
		/// an enum, so the compiler checks neither range nor uniqueness. A new kind needs an unused
		/// number, or two kinds would compare equal in any switch or test on these values.
		/// </summary>
		public const int			DF_ITEMTYPE_BARCODE			= 1;
		public const int			DF_ITEMTYPE_TEXT			= 2;
		public const int			DF_ITEMTYPE_FIELD			= 3;
		public const int			DF_ITEMTYPE_LINE			= 4;
		public const int			DF_ITEMTYPE_BOX				= 5;
		public const int			DF_ITEMTYPE_IMAGE			= 6;
		public const int			DF_ITEMTYPE_LABEL			= 7;
		public const int			DF_ITEMTYPE_GROUPITEM		= 8;
		public const int			DF_ITEMTYPE_PRICE			= 9;
		public const int			DF_ITEMTYPE_WEIGHT			= 10;
		public const int			DF_ITEMTYPE_DATE			= 11;
		public const int			DF_ITEMTYPE_LIVESTOCK		= 12;

		/// <summary>
		/// Only two data-type codes exist, 1 and 2. Because they are plain ints, nothing stops a
		/// caller from passing some other number where one of these is expected.
		/// </summary>
		public const int			DF_DATATYPE_BYTE			= 1;
		public const int			DF_DATATYPE_WORD			= 2;

		public const int			DF_SIZE_LABEL_HEADER		= 128;
		public const int			DF_SIZE_CMP_HEADER			= 32;

		public const byte			BARCODE_TYPE_QR				= 37;
		public const byte			BARCODE_TYPE_DATAMATRIX		= 38;


		/// <summary>
		/// Each row pairs a field ID from m_stFieldList (first argument) with three further codes.
		/// -1 fills every column where a field has no counterpart, so code reading this table must
		/// test for -1 before using a value as an index or code. The rows are not sorted by ID, so
		/// a lookup has to search by value, not by position.
		/// </summary>
		public static FIELD_MATCH_STRUCT[] m_stFieldMatch = 
		{
			new FIELD_MATCH_STRUCT(0, 0, -1, -1),
			new FIELD_MATCH_STRUCT(1, 1, -1, -1),
			new FIELD_MATCH_STRUCT(115, 115, 33, 33),
			new FIELD_MATCH_STRUCT(9, 9, 32, 32),
			new FIELD_MATCH_STRUCT(2, 2, 31, 31),
			new FIELD_MATCH_STRUCT(10, 10, -1, -1),
			new FIELD_MATCH_STRUCT(29, 29, 2, 2),
			new FIELD_MATCH_STRUCT(30, 30, 3, 3),
			new FIELD_MATCH_STRUCT(31, 31, 41, 41),
			new FIELD_MATCH_STRUCT(47, 47, -1, -1),
			new FIELD_MATCH_STRUCT(32, 32, -1, -1),
			new FIELD_MATCH_STRUCT(33, 33, -1, -1),
			new FIELD_MATCH_STRUCT(34, 34, -1, -1),
			new FIELD_MATCH_STRUCT(48, 48, -1, -1),
			new FIELD_MATCH_STRUCT(11, 11, 34, 34),
			new FIELD_MATCH_STRUCT(101, 101, 24, 24),
			new FIELD_MATCH_STRUCT(132, 132, -1, -1),
			new FIELD_MATCH_STRUCT(108, 108, -1, -1),
			new FIELD_MATCH_STRUCT(112, 112, 25, 25),
			new FIELD_MATCH_STRUCT(133, 133, -1, -1),
			new FIELD_MATCH_STRUCT(134, 134, -1, -1),
			new FIELD_MATCH_STRUCT(6, 6, 36, 36),
			new FIELD_MATCH_STRUCT(113, 113, -1, -1),
			new FIELD_MATCH_STRUCT(109, 109, -1, -1),
			new FIELD_MATCH_STRUCT(102, 102, 37, 37),
			new FIELD_MATCH_STRUCT(114, 114, -1, -1),
			new FIELD_MATCH_STRUCT(110, 110, -1, -1),
			new FIELD_MATCH_STRUCT(3, 3, 38, 38),
			new FIELD_MATCH_STRUCT(5, 5, 26, 26),
			new FIELD_MATCH_STRUCT(8, 8, -1, -1),
			new FIELD_MATCH_STRUCT(111, 111, -1, -1),
			new FIELD_MATCH_STRUCT(13, 13, 28, 28),
			new FIELD_MATCH_STRUCT(14, 14, 35, 35),
			new FIELD_MATCH_STRUCT(15, 15, 27, 27),
			new FIELD_MATCH_STRUCT(16, 16, 19, 19),
			new FIELD_MATCH_STRUCT(17, 17, 20, 20),
			new FIELD_MATCH_STRUCT(18, 18, 17, 17),
			new FIELD_MATCH_STRUCT(19, 19, 18, 18),
			new FIELD_MATCH_STRUCT(20, 20, 14, 43),
			new FIELD_MATCH_STRUCT(22, 22, 21, 21),
			new FIELD_MATCH_STRUCT(50, 50, -1, -1),
			new FIELD_MATCH_STRUCT(55, 55, 4, 4),
			new FIELD_MATCH_STRUCT(25, 25, 5, 5),
			new FIELD_MATCH_STRUCT(26, 26, -1, 6),
			new FIELD_MATCH_STRUCT(75, -1, -1, 7),
			new FIELD_MATCH_STRUCT(76, -1, -1, 8),
			new FIELD_MATCH_STRUCT(77, -1, -1, 9),
			new FIELD_MATCH_STRUCT(78, -1, -1, 10),
			new FIELD_MATCH_STRUCT(79, -1, -1, 11),
			new FIELD_MATCH_STRUCT(80, -1, -1, 12),
			new FIELD_MATCH_STRUCT(81, -1, -1, 13),
			new FIELD_MATCH_STRUCT(82, -1, -1, 14),
			new FIELD_MATCH_STRUCT(90, 90, 13, -1),
			new FIELD_MATCH_STRUCT(100, 100, -1, -1),
			new FIELD_MATCH_STRUCT(116, 116, 23, 23),
			new FIELD_MATCH_STRUCT(24, 24, 29, 29),
			new FIELD_MATCH_STRUCT(23, 23, -1, -1),
			new FIELD_MATCH_STRUCT(131, 131, -1, -1),
			new FIELD_MATCH_STRUCT(135, 135, 15, 15),
			new FIELD_MATCH_STRUCT(105, 105, 39, 39),
			new FIELD_MATCH_STRUCT(138, 138, 40, -1),
			new FIELD_MATCH_STRUCT(139, 139, 42, 42),
			new FIELD_MATCH_STRUCT(128, 128, -1, -1),
			new FIELD_MATCH_STRUCT(106, 106, -1, -1),
			new FIELD_MATCH_STRUCT(107, 107, -1, -1),
			new FIELD_MATCH_STRUCT(130, 130, -1, -1),
			new FIELD_MATCH_STRUCT(137, 137, 16, 16),
			new FIELD_MATCH_STRUCT(117, 117, -1, -1),
			new FIELD_MATCH_STRUCT(119, 119, 43, 46),
			new FIELD_MATCH_STRUCT(118, 118, 44, 45),
			new FIELD_MATCH_STRUCT(120, 120, 45, 44),
			new FIELD_MATCH_STRUCT(35, 35, -1, -1),
			new FIELD_MATCH_STRUCT(36, 36, -1, -1),
			new FIELD_MATCH_STRUCT(37, 37, -1, -1),
			new FIELD_MATCH_STRUCT(38, 38, -1, -1),
			new FIELD_MATCH_STRUCT(39, 39, -1, -1),
			new FIELD_MATCH_STRUCT(40, 40, -1, -1),
			new FIELD_MATCH_STRUCT(41, 41, -1, -1),
			new FIELD_MATCH_STRUCT(42, 42, -1, -1),
			new FIELD_MATCH_STRUCT(43, 43, -1, -1),
			new FIELD_MATCH_STRUCT(44, 44, -1, -1),
			new FIELD_MATCH_STRUCT(45, 45, -1, -1),
			new FIELD_MATCH_STRUCT(46, 46, -1, -1),
			new FIELD_MATCH_STRUCT(122, 122, -1, -1),
			new FIELD_MATCH_STRUCT(123, 123, -1, -1),
			new FIELD_MATCH_STRUCT(140, 140, -1, -1),
			new FIELD_MATCH_STRUCT(141, 141, -1, -1),
			new FIELD_MATCH_STRUCT(142, 142, -1, -1),
			new FIELD_MATCH_STRUCT(143, 143, -1, -1),
			new FIELD_MATCH_STRUCT(144, 144, -1, -1),
			new FIELD_MATCH_STRUCT(145, 145, -1, -1),
			new FIELD_MATCH_STRUCT(146, 146, -1, -1),
			new FIELD_MATCH_STRUCT(147, 147, -1, -1),
			new FIELD_MATCH_STRUCT(148, 148, -1, -1),
			new FIELD_MATCH_STRUCT(149, 149, -1, -1),
			new FIELD_MATCH_STRUCT(150, 150, -1, -1),
			new FIELD_MATCH_STRUCT(151, 151, -1, -1),
			new FIELD_MATCH_STRUCT(152, 152, -1, -1),
			new FIELD_MATCH_STRUCT(153, 153, -1, -1),
			new FIELD_MATCH_STRUCT(154, 154, -1, -1),
			new FIELD_MATCH_STRUCT(155, 155, -1, -1),
			new FIELD_MATCH_STRUCT(156, 156, -1, -1),
			new FIELD_MATCH_STRUCT(157, 157, -1, -1),
			new FIELD_MATCH_STRUCT(158, 158, -1, -1),
			new FIELD_MATCH_STRUCT(159, 159, -1, -1),
			new FIELD_MATCH_STRUCT(160, 160, -1, -1),
			new FIELD_MATCH_STRUCT(161, 161, -1, -1),
			new FIELD_MATCH_STRUCT(162, 162, -1, -1),
			new FIELD_MATCH_STRUCT(163, 163, -1, -1),
			new FIELD_MATCH_STRUCT(164, 164, -1, -1),
			new FIELD_MATCH_STRUCT(170, 170, 60, -1),
			new FIELD_MATCH_STRUCT(171, 171, 61, -1),
			new FIELD_MATCH_STRUCT(172, 172, 62, -1),
			new FIELD_MATCH_STRUCT(173, 173, 63, -1),
			new FIELD_MATCH_STRUCT(174, 174, -1, -1),
			new FIELD_MATCH_STRUCT(175, 175, -1, -1),
			new FIELD_MATCH_STRUCT(176, 176, -1, -1),
			new FIELD_MATCH_STRUCT(177, 177, 70, -1),
			new FIELD_MATCH_STRUCT(178, 178, 68, -1),
			new FIELD_MATCH_STRUCT(179, 179, -1, -1),
			new FIELD_MATCH_STRUCT(180, 180, 69, -1),
			new FIELD_MATCH_STRUCT(181, 181, -1, -1),
			new FIELD_MATCH_STRUCT(182, 182, -1, -1),
			new FIELD_MATCH_STRUCT(183, 183, 64, -1),
			new FIELD_MATCH_STRUCT(184, 184, -1, -1),
			new FIELD_MATCH_STRUCT(185, 185, -1, -1),
			new FIELD_MATCH_STRUCT(186, 186, -1, -1),
			new FIELD_MATCH_STRUCT(187, 187, -1, -1),
			new FIELD_MATCH_STRUCT(188, 188, -1, -1),
			new FIELD_MATCH_STRUCT(189, 189, 65, -1),
			new FIELD_MATCH_STRUCT(193, 193, 66, -1),
			new FIELD_MATCH_STRUCT(194, 194, -1, -1),
			new FIELD_MATCH_STRUCT(195, 195, -1, -1),
			new FIELD_MATCH_STRUCT(190, 190, 73, -1),
			new FIELD_MATCH_STRUCT(191, 191, -1, -1),
			new FIELD_MATCH_STRUCT(192, 192, -1, -1),
			new FIELD_MATCH_STRUCT(196, 196, 74, -1),
			new FIELD_MATCH_STRUCT(197, 197, -1, -1),
			new FIELD_MATCH_STRUCT(198, 198, 78, -1),
			new FIELD_MATCH_STRUCT(199, 199, 79, -1),
			new FIELD_MATCH_STRUCT(200, 200, -1, -1),
			new FIELD_MATCH_STRUCT(169, 169, -1, -1),
			new FIELD_MATCH_STRUCT(168, 168, -1, -1),
			new FIELD_MATCH_STRUCT(201, 201, 50, -1),
			new FIELD_MATCH_STRUCT(202, 202, 49, -1),
			new FIELD_MATCH_STRUCT(203, 203, -1, -1),
			new FIELD_MATCH_STRUCT(204, 204, -1, -1),
			new FIELD_MATCH_STRUCT(205, 205, -1, -1),
			new FIELD_MATCH_STRUCT(206, 206, -1, -1),
			new FIELD_MATCH_STRUCT(207, 207, -1, -1),
			new FIELD_MATCH_STRUCT(211, 211, -1, -1),
			new FIELD_MATCH_STRUCT(208, 208, -1, -1),
			new FIELD_MATCH_STRUCT(209, 209, -1, -1),
			new FIELD_MATCH_STRUCT(103, 103, -1, -1),
			new FIELD_MATCH_STRUCT(104, 104, -1, -1),
			new FIELD_MATCH_STRUCT(210, 210, -1, -1),
			new FIELD_MATCH_STRUCT(212, 212, -1, -1),
			new FIELD_MATCH_STRUCT(240, 240, -1, -1),
			new FIELD_MATCH_STRUCT(250, 250, -1, -1),
			new FIELD_MATCH_STRUCT(121, 121, -1, -1),
			new FIELD_MATCH_STRUCT(231, 231, 71, -1),
			new FIELD_MATCH_STRUCT(232, 232, 72, -1),
			new FIELD_MATCH_STRUCT(213, 213, 47, -1),
			new FIELD_MATCH_STRUCT(214, 214, 48, -1),
			new FIELD_MATCH_STRUCT(215, 215, 46, -1),
			new FIELD_MATCH_STRUCT(233, 233, 67, -1),
			new FIELD_MATCH_STRUCT(234, 234, 59, -1),
			new FIELD_MATCH_STRUCT(235, -1, 6, 50),
			new FIELD_MATCH_STRUCT(236, -1, 7, 51),
			new FIELD_MATCH_STRUCT(237, -1, 8, 52),
			new FIELD_MATCH_STRUCT(238, -1, 9, 53),
			new FIELD_MATCH_STRUCT(239, -1, 10, 54),
			new FIELD_MATCH_STRUCT(251, -1, 51, 55),
			new FIELD_MATCH_STRUCT(252, -1, 52, 56),
			new FIELD_MATCH_STRUCT(253, -1, 53, 57),
			new FIELD_MATCH_STRUCT(254, -1, 54, 58),
			new FIELD_MATCH_STRUCT(255, -1, 55, 59),
			new FIELD_MATCH_STRUCT(230, 230, -1, -1),
			new FIELD_MATCH_STRUCT(60, -1, -1, 60),
			new FIELD_MATCH_STRUCT(61, -1, -1, 61),
			new FIELD_MATCH_STRUCT(62, -1, -1, 62),
			new FIELD_MATCH_STRUCT(63, -1, -1, 63),
			new FIELD_MATCH_STRUCT(64, -1, -1, 64),
			new FIELD_MATCH_STRUCT(65, -1, -1, 65),
			new FIELD_MATCH_STRUCT(66, -1, -1, 66),
			new FIELD_MATCH_STRUCT(67, -1, -1, 67),
			new FIELD_MATCH_STRUCT(68, -1, -1, 68),
			new FIELD_MATCH_STRUCT(69, -1, -1, 69),
			new FIELD_MATCH_STRUCT(70, -1, -1, 70),
			new FIELD_MATCH_STRUCT(71, -1, -1, 71),
			new FIELD_MATCH_STRUCT(72, -1, -1, 72),
			new FIELD_MATCH_STRUCT(73, -1, -1, 73),
			new FIELD_MATCH_STRUCT(74, -1, -1, 74),
			new FIELD_MATCH_STRUCT(228, 228, -1, 43),
			new FIELD_MATCH_STRUCT(229, 229, -1, 44),
			new FIELD_MATCH_STRUCT(124, 124, -1, -1),
			new FIELD_MATCH_STRUCT(125, 125, -1, -1),
			new FIELD_MATCH_STRUCT(126, 126, -1, -1),
			new FIELD_MATCH_STRUCT(127, 127, -1, -1),
			new FIELD_MATCH_STRUCT(94, 94, -1, -1),
			new FIELD_MATCH_STRUCT(95, 95, -1, -1),
			new FIELD_MATCH_STRUCT(96, 96, -1, -1),
			new FIELD_MATCH_STRUCT(216, 216, 22, -1),
			new FIELD_MATCH_STRUCT(136, 136, -1, -1),
			new FIELD_MATCH_STRUCT(129, 129, -1, -1)
		};

		/// <summary>
		/// Sample barcode strings, read by index; the inline labels name each slot. Its 14 entries
		/// run from Num at 0 to Full at 13, and inserting or removing a row shifts every later
		/// index. Combined slots join two digit runs with one space. For example, index 1 gives
		/// "012345678901 12": 12 digits, a space, then 2 digits. The array is static but not
		/// readonly, so any code can replace or edit an entry for every reader.
		/// </summary>
		public static string[] BarcodeTextTable = 
		{
			/* Num */			"0123456789012",   
			/* Num + Price */	"012345678901 12",
 			/* Num + Total */	"012345678901 12345",
			/* Weight */		"0123456",
			/* Weight + Price */"0123456 12",
			/* Weight + Total */"0123456 12345",
			/* Price */			"01234567890",
			/* Price + Price */	"01234567890 12",
			/* Price + Total */	"01234567890 12345",
			/* User */			"012345",
			/* User + Price */	"012345 12",
			/* User + Total */	"012345 12345",
			/* Basic */			"012345",
			/* Full */			"012345678901"
		};

		/// <summary>
		/// Converts a barcode position into a byte code: the comment row names the 17 positions and
		/// the next line holds the 17 values in the same order. Index 3 (EAN13 in the header)
		/// yields 6, and index 16 yields 38. An index of 17 or more throws
		/// IndexOutOfRangeException. Indexes 0 and 4 both yield 0, so a code cannot always be
		/// turned back into a unique position. The readonly modifier fixes only the array
		/// reference; its elements can still be overwritten.
		/// </summary>
		public readonly static byte[] m_barcodeCnvTable = 
		{				//	EAN8, UPCE,  UPCA, EAN13, I25, CODE128, CODE39, CODE 93, TELEPEN, CODABAR, MSI, POSTAL, VIN,  CODEIT, DBIT, ITF14,  DBEXT
			0,  2,		3,		6,		0,		15,		17,		20,		22,		26,		30,		32,		33,		34,		35,		37,		38

		};


		/// <summary>
		/// Pairs a display caption with a BarcodeSize value. It gives a list or selector an object
		/// that shows readable text while carrying the enum value behind it.
		/// </summary>
		public class BarcodeSizeComboBoxItem
		{
			public string Caption { get; set; }
			public BarcodeSize Value { get; set; }

			/// <summary>
			/// Stores both arguments as given, with no checks. A null caption is accepted and later
			/// comes back from ToString as null.
			/// </summary>
			public BarcodeSizeComboBoxItem(string caption, BarcodeSize barcodeSize)
			{
				this.Caption = caption;
				this.Value = barcodeSize;
			}

			/// <summary>
			/// Returning Caption means anything that shows this object through ToString displays
			/// the caption rather than the nested type's full name.
			/// </summary>
			public override string ToString()
			{
				return this.Caption;
			}
		}

		/// <summary>
		/// A single enum holds both axes. Left, Right and Center (0 to 2) are horizontal, and Top,
		/// Middle and Bottom (3 to 5) are vertical. Values are implicit after Left, so Middle is 4;
		/// inserting a member renumbers everything after it.
		/// </summary>
		public enum AlignMode
		{
			Left = 0, Right, Center, Top, Middle, Bottom
		}

		/// <summary>
		/// Sizes are numbered 1 to 8 with no zero member. Because of this, default(BarcodeSize),
		/// such as an unset field, is 0, which matches none of the named sizes.
		/// </summary>
		public enum BarcodeSize
		{
			SIZE1 = 1,
			SIZE2 = 2,
			SIZE3 = 3,
			SIZE4 = 4,
			SIZE5 = 5,
			SIZE6 = 6,
			SIZE7 = 7,
			SIZE8 = 8,
		}

		/// <summary>
		/// Numbers run implicitly from HorizontalLine = 0 to Ellipse = 4, so FillRect is 3. Any
		/// code that stores or compares these as ints depends on this order.
		/// </summary>
		public enum BoxLineType
		{
			HorizontalLine = 0, VerticalLine, FrameRect,	FillRect,	Ellipse
		}

		/// <summary>
		/// Values run from None = 0 to DrawRect = 3. None is 0, so a field of this type that was
		/// never assigned reads as None.
		/// </summary>
		public enum EditStatus
		{
			None = 0, ReDim, SelectRect, DrawRect
		}

		/// <summary>
		/// Has 48 members numbered implicitly from FieldType = 0 to ImageID = 47. For example,
		/// Rotation is 6, BarType is 31 and ChecksumType is 43. Inserting a member anywhere but at
		/// the end shifts the number of every later member, so any place that keeps or indexes by
		/// the numeric value would silently point at a different property.
		/// </summary>
		public enum FieldProperty
		{
			FieldType = 0, Text, Left, Top, Width, Height, 
			Rotation, Opaque, Wordwrap, NoType, Italic,
			Underline, Strikeout, Shadow, Bold, Reverse,
			DoubleStrikeout, Outline, FontTable, MagnitudeX, MagnitudeY,
			AutoShrink, Interspacing, LineSpacing, SingleFontID, DoubleFontID,
			FixedWidth, MirrorX, AlignHorizontal, AlignVertical, TextRotation,
			BarType, FullHeight, BarHeight, TextHeight, HRIPosition,
			HRIPrint, HRIChecksum, HRIStartStop, BarWidth, BarGuard,
			/// <summary>
			/// ImageID is the last member at 47. The trailing comma after it is legal C# and lets a
			/// new member be appended without touching this line.
			/// </summary>
			BarSafetyLine, UseOcr, ChecksumType,	Type,	Color, Border, ImageID,
		}

		/// <summary>
		/// Values run from String = 0 to Rect = 4. This enum is separate from the DF_ITEMTYPE_*
		/// ints above, whose numbering starts at 1 and covers more kinds, so values of the two
		/// cannot be used in place of each other.
		/// </summary>
		public enum FieldType
		{
			String = 0, Barcode, Image, Line, Rect,
		}

		/// <summary>
		/// Each row is (field ID, value kind, caption, sample text). The value kind is 0 or an
		/// itemTypeInfo member cast to int. For example, the row for ID 101 has kind
		/// DF_WEIGHT_TYPE, which is 2, and sample "99999". Rows are grouped loosely, not sorted by
		/// ID, so finding a field means searching for its ID. The two long ingredient samples are
		/// joined from string literals with +, which the compiler folds into one constant string.
		/// Like the other static tables, the array is not readonly and is shared by every reader.
		/// </summary>
		public static FIELD_LIST_STRUCT[] m_stFieldList =
		{
			new FIELD_LIST_STRUCT(0, 0, "STATICSTRING", "Static"),
			new FIELD_LIST_STRUCT(1, 0, "Department Name", "Bakery"),
			new FIELD_LIST_STRUCT(115, 0, "Department Number", "999"),
			new FIELD_LIST_STRUCT(9, 0, "Group Number", "999"),
			new FIELD_LIST_STRUCT(2, 0, "PLU Number", "999999"),
			new FIELD_LIST_STRUCT(10, 0, "PLU Name(1, 2, 3 ALL)", "French Bread"),
			new FIELD_LIST_STRUCT(29, 0, "PLU Name1", "French Bread"),
			new FIELD_LIST_STRUCT(30, 0, "PLU Name2", "With Popies"),
			new FIELD_LIST_STRUCT(31, 0, "PLU Name3", "Baked Fresh In-Store Daily"),
			new FIELD_LIST_STRUCT(47, 0, "Additional Info 1", "Additional Info 1"),
			new FIELD_LIST_STRUCT(32, 0, "Additional Info 2", "Additional Info 2"),
			new FIELD_LIST_STRUCT(33, 0, "Additional Info 3", "Additional Info 3"),
			new FIELD_LIST_STRUCT(34, 0, "Additional Info 4", "Additional Info 4"),
			new FIELD_LIST_STRUCT(48, 0, "Additional Info 5", "Additional Info 5"),
			new FIELD_LIST_STRUCT(11, 0, "Item Code", "99"),
			new FIELD_LIST_STRUCT(101, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Weight", "99999"),
			new FIELD_LIST_STRUCT(132, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Discount Weight", "99999"),
			new FIELD_LIST_STRUCT(108, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Discount Weight(Mark Down)", "99999"),
			new FIELD_LIST_STRUCT(112, (int)itemTypeInfo.DF_QTY_TYPE, "Quantity", "99"),
			new FIELD_LIST_STRUCT(133, (int)itemTypeInfo.DF_QTY_TYPE, "Discount Quantity", "99"),
			new FIELD_LIST_STRUCT(134, (int)itemTypeInfo.DF_QTY_TYPE, "Discount Quantity(Mark Down)", "99"),
			new FIELD_LIST_STRUCT(6, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Unit Price", "999999"),
			new FIELD_LIST_STRUCT(113, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Discount Unit Price", "999999"),
			new FIELD_LIST_STRUCT(109, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Discount Unit Price(Mark Down)", "999999"),
			new FIELD_LIST_STRUCT(102, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Total Price", "9999999"),
			new FIELD_LIST_STRUCT(114, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Discount Total Price", "9999999"),
			new FIELD_LIST_STRUCT(110, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Discount Total Price(Mark Down)", "9999999"),
			new FIELD_LIST_STRUCT(3, 0, "Prefix Code", "99"),
			new FIELD_LIST_STRUCT(5, 0, "Unit Weight", "1kg"),
			new FIELD_LIST_STRUCT(8, 0, "Tax Rate", "99.99"),
			new FIELD_LIST_STRUCT(111, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Tax Price", "9999999"),
			new FIELD_LIST_STRUCT(13, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Tare Weight", "99999"),
			new FIELD_LIST_STRUCT(14, 0, "Pieces(by-PCS)", "99"),
			new FIELD_LIST_STRUCT(15, 0, "Quantity Symbol", "pcs"),
			new FIELD_LIST_STRUCT(16, (int)itemTypeInfo.DF_DATE_TYPE, "Sell By Date", "2004-10-13"),
			new FIELD_LIST_STRUCT(17, (int)itemTypeInfo.DF_TIME_TYPE, "Sell By Time", "13:30:39"),
			new FIELD_LIST_STRUCT(18, (int)itemTypeInfo.DF_DATE_TYPE, "Packed On Date", "2004-10-13"),
			new FIELD_LIST_STRUCT(19, (int)itemTypeInfo.DF_TIME_TYPE, "Packed On Time", "13:30:39"),
			new FIELD_LIST_STRUCT(20, (int)itemTypeInfo.DF_DATE_TYPE, "Produced Date", "2004-10-13"),
			new FIELD_LIST_STRUCT(22, (int)itemTypeInfo.DF_DATE_TYPE, "Cook By Date", "2004-10-13"),
			new FIELD_LIST_STRUCT(21, (int)itemTypeInfo.DF_DATE_TYPE, "Julian Date", "0123"),
			new FIELD_LIST_STRUCT(50, 0, "Bonus Point", "999"),
			new FIELD_LIST_STRUCT(55, 0, "Origin", "KOREA"),
			new FIELD_LIST_STRUCT(25, 0, "Ingredient", "INGREDIENT : Water, "
				+ "Enriched Flor "
				+ "(Bleached Flour, Niacin, Oron, Thiamine Mononitrate, Riboflavin), "
				+ "Hydrgenated Vegetable Oil (Soybean or Cottonseed), Sugar, Dextrose, "
				+ "Baking Powder (Sodium Acid Pyrophosphate, Baking Soda), modified Corn Starch, "
				+ "Salt, High Fructose Corn Syrup, Corn Starch, Citric Acid, Sodium Stearoyl Lactylate, "
				+ "Artificial and Natural Flavor, Sodium Phosphate, Calcium Glutinate, Calcium Sulfate."),
			new FIELD_LIST_STRUCT(26, 0, "Ingredient2", "INGREDIENT : Water, "
				+ "Enriched Flor "
				+ "(Bleached Flour, Niacin, Oron, Thiamine Mononitrate, Riboflavin), "
				+ "Hydrgenated Vegetable Oil (Soybean or Cottonseed), Sugar, Dextrose, "
				+ "Baking Powder (Sodium Acid Pyrophosphate, Baking Soda), modified Corn Starch, "
				+ "Salt, High Fructose Corn Syrup, Corn Starch, Citric Acid, Sodium Stearoyl Lactylate, "
				+ "Artificial and Natural Flavor, Sodium Phosphate, Calcium Glutinate, Calcium Sulfate."),
			new FIELD_LIST_STRUCT(28, 0, "Julian Date(Packed)", "0123"),
			new FIELD_LIST_STRUCT(75, 0, "Ingredient3",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(76, 0, "Ingredient4",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(77, 0, "Ingredient5",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(78, 0, "Ingredient6",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(79, 0, "Ingredient7",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(80, 0, "Ingredient8",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(81, 0, "Ingredient9",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(82, 0, "Ingredient10",  "INGREDIENT"),
			new FIELD_LIST_STRUCT(90, 0, "Sales Message", "This is a sales message."),
			new FIELD_LIST_STRUCT(100, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Reference Net Weight", "99999"),
			new FIELD_LIST_STRUCT(116, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Reference Gross Weight", "99999"),
			new FIELD_LIST_STRUCT(24, 0, "Percent Tare", "99.99"),
			new FIELD_LIST_STRUCT(23, 0, "Percent Tare Limit", "99.99"),
			new FIELD_LIST_STRUCT(131, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Discount Saved Price", "9999999"),
			new FIELD_LIST_STRUCT(135, 0, "Label Serial Number", "9999"),
			new FIELD_LIST_STRUCT(105, (int)itemTypeInfo.DF_STRING_TYPE, "Store Name", "Demo Shop"),
			new FIELD_LIST_STRUCT(138, (int)itemTypeInfo.DF_STRING_TYPE, "Store Telephone", "012-345-6789"),
			new FIELD_LIST_STRUCT(139, (int)itemTypeInfo.DF_STRING_TYPE, "Store Text", "Best shop"),
			new FIELD_LIST_STRUCT(128, 0, "Clerk Number", "99"),
			new FIELD_LIST_STRUCT(106, (int)itemTypeInfo.DF_STRING_TYPE, "Clerk Name", "Alex K"),
			new FIELD_LIST_STRUCT(107, (int)itemTypeInfo.DF_STRING_TYPE, "Customer Name", "Robin"),
			new FIELD_LIST_STRUCT(130, 0, "Customer Number", "99"),
			new FIELD_LIST_STRUCT(137, 0, "Scale Number", "99"),

			new FIELD_LIST_STRUCT(117, 0, "Day Of Week(Packed On)", "MON"),
			new FIELD_LIST_STRUCT(119, 0, "Currency Rate", "1$new FIELD_LIST_STRUCT(0.785"),
			new FIELD_LIST_STRUCT(118, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Second Currency Total Price", "9999999"),
			new FIELD_LIST_STRUCT(120, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "Second Currency Unit Price", "999999"),

			new FIELD_LIST_STRUCT(35, 0, "(T)Traceability No", "99"),
			new FIELD_LIST_STRUCT(36, 0, "(T)Born in Country", "999"),
			new FIELD_LIST_STRUCT(37, 0, "(T)Bred in Country", "999"),
			new FIELD_LIST_STRUCT(38, 0, "(T)Slaughter House", "99"),
			new FIELD_LIST_STRUCT(39, 0, "(T)Slaughter Country", "999"),
			new FIELD_LIST_STRUCT(40, 0, "(T)Cutting Hall", "99"),
			new FIELD_LIST_STRUCT(41, 0, "(T)Cutting Country", "999"),
			new FIELD_LIST_STRUCT(42, 0, "(T)Reference", "99"),
			new FIELD_LIST_STRUCT(43, 0, "(T)Born in Country Number", "999"),
			new FIELD_LIST_STRUCT(44, 0, "(T)Bred in Country Number", "999"),
			new FIELD_LIST_STRUCT(45, 0, "(T)Slaughter House Number", "99"),
			new FIELD_LIST_STRUCT(46, 0, "(T)Cutting Hall Number", "99"),

			new FIELD_LIST_STRUCT(140, 0, "(N)Serving Size", "1 Cup"),	
			new FIELD_LIST_STRUCT(141, 0, "(N)Servings Per", "9"),
			new FIELD_LIST_STRUCT(142, 0, "(N)Calories", "999"),
			new FIELD_LIST_STRUCT(143, 0, "(N)Calories From Fat", "999"),
			new FIELD_LIST_STRUCT(144, 0, "(N)Total Fat", "999"),
			new FIELD_LIST_STRUCT(145, 0, "(N)Saturated Fat", "999"),
			new FIELD_LIST_STRUCT(146, 0, "(N)Cholesterol", "999"),
			new FIELD_LIST_STRUCT(147, 0, "(N)Sodium", "999"),
			new FIELD_LIST_STRUCT(148, 0, "(N)Total Carbohydrates", "999"),
			new FIELD_LIST_STRUCT(149, 0, "(N)Dietary Fibers", "999"),
			new FIELD_LIST_STRUCT(150, 0, "(N)Sugars", "999"),
			new FIELD_LIST_STRUCT(151, 0, "(N)Protein", "999"),
			new FIELD_LIST_STRUCT(152, 0, "(N)Vitamin A", "999"),
			new FIELD_LIST_STRUCT(153, 0, "(N)Calcium", "999"),
			new FIELD_LIST_STRUCT(154, 0, "(N)Vitamin C", "999"),
			new FIELD_LIST_STRUCT(155, 0, "(N)Iron", "999"),
			new FIELD_LIST_STRUCT(156, 0, "(N)Total Fat DV", "999"),	
			new FIELD_LIST_STRUCT(157, 0, "(N)Saturated Fat DV", "999"),
			new FIELD_LIST_STRUCT(158, 0, "(N)Cholesterol DV", "999"),
			new FIELD_LIST_STRUCT(159, 0, "(N)Sodium DV", "999"),
			new FIELD_LIST_STRUCT(160, 0, "(N)Total Carbohydrates DV", "999"),
			new FIELD_LIST_STRUCT(161, 0, "(N)Dietary Fibers DV", "999"),
			new FIELD_LIST_STRUCT(162, 0, "(N)Protein DV", "999"),
			new FIELD_LIST_STRUCT(163, 0, "(N)Trans Fat", "999"),
			new FIELD_LIST_STRUCT(164, 0, "(N)Base Size", "999"),

			new FIELD_LIST_STRUCT(170, 0, "(C)Total Price", "TOTAL PRICE $"),
			new FIELD_LIST_STRUCT(171, 0, "(C)Unit Price", "UNIT PRICE $"),
			new FIELD_LIST_STRUCT(172, 0, "(C)Weight", "WEIGHT"),
			new FIELD_LIST_STRUCT(173, 0, "(C)Tare", "TARE"),
			new FIELD_LIST_STRUCT(174, 0, "(C)Saved Price", "SAVED PRICE"),
			new FIELD_LIST_STRUCT(175, 0, "(C)Regular Price", "REGULAR PRICE"),
			new FIELD_LIST_STRUCT(176, 0, "(C)Tax Price", "TAX PRICE"),
			new FIELD_LIST_STRUCT(177, 0, "(C)Packed On Date", "PACKED ON DATE"),
			new FIELD_LIST_STRUCT(178, 0, "(C)Sell By Date", "SELL BY DATE"),
			new FIELD_LIST_STRUCT(179, 0, "(C)Cook By Date", "COOK BY DATE"),
			new FIELD_LIST_STRUCT(180, 0, "(C)Produced Date", "PRODUCED DATE"),
			new FIELD_LIST_STRUCT(181, 0, "(C)Packed On Time", "PACKED ON TIME"),
			new FIELD_LIST_STRUCT(182, 0, "(C)Sell By Time", "SELL BY TIME"),
			new FIELD_LIST_STRUCT(183, 0, "(C)Quantity", "QUANTITY"),
			new FIELD_LIST_STRUCT(184, 0, "(C)Reference", "REFERENCE"),
			new FIELD_LIST_STRUCT(185, 0, "(C)Born In", "BORN IN"),
			new FIELD_LIST_STRUCT(186, 0, "(C)Bred In", "BRED IN"),
			new FIELD_LIST_STRUCT(187, 0, "(C)Slaghtered In", "SLAGHTERED IN"),
			new FIELD_LIST_STRUCT(188, 0, "(C)Cut In", "CUT IN"),
			new FIELD_LIST_STRUCT(189, 0, "(C)Net Weight", "NET WEIGHT"),
			new FIELD_LIST_STRUCT(193, 0, "(C)Gross Weight", "GROSS WEIGHT"),
			new FIELD_LIST_STRUCT(194, 0, "(C)Percent Tare", "% TARE"),
			new FIELD_LIST_STRUCT(195, 0, "(C)Percent Tare Limit", "% TARE LIMIT"),
			new FIELD_LIST_STRUCT(190, 0, "(C)(TOTAL)Total Count", "TOTAL COUNT"),
			new FIELD_LIST_STRUCT(191, 0, "(C)(TOTAL)Payment Price", "PAYMENT PRICE"),
			new FIELD_LIST_STRUCT(192, 0, "(C)(TOTAL)Change Price", "CHANGE PRICE"),
			new FIELD_LIST_STRUCT(196, 0, "(C)(TOTAL)Total Price", "TOTAL PRICE $"),
			new FIELD_LIST_STRUCT(197, 0, "(C)(TOTAL)Total Tax", "TOTAL TAX"),
			new FIELD_LIST_STRUCT(198, 0, "(C)Second Currency Total Price", "TOTAL PRICE"),
			new FIELD_LIST_STRUCT(199, 0, "(C)Second Currency Unit Price", "UNIT PRICE"),
			new FIELD_LIST_STRUCT(200, 0, "(C)(TOTAL)Second Currency Total Price", "TOTAL PRICE"),
			new FIELD_LIST_STRUCT(169, 0, "(C)(TOTAL)Void Count", "VOID COUNT"),
			new FIELD_LIST_STRUCT(168, 0, "(C)(TOTAL)Void Price", "VOID PRICE $"),

			new FIELD_LIST_STRUCT(201, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Total Price", "9999999"),
			new FIELD_LIST_STRUCT(202, 0, "(TOTAL)Total Count", "9999"),
			new FIELD_LIST_STRUCT(203, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Void Price", "9999999"),
			new FIELD_LIST_STRUCT(204, 0, "(TOTAL)Void Count", "9999"),
			new FIELD_LIST_STRUCT(205, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Internal Tax Amount", "9999999"),
			new FIELD_LIST_STRUCT(206, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)External Tax Amount", "9999999"),
			new FIELD_LIST_STRUCT(207, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Total Price(Exclude Tax)", "9999999"),
			new FIELD_LIST_STRUCT(211, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Total Price(Include Tax)", "9999999"),
			new FIELD_LIST_STRUCT(208, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Payment Price", "9999999"),
			new FIELD_LIST_STRUCT(209, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Change Price", "9999999"),
			new FIELD_LIST_STRUCT(103, (int)itemTypeInfo.DF_DATE_TYPE, "(TOTAL)Current Date", "2004-10-13"),
			new FIELD_LIST_STRUCT(104, (int)itemTypeInfo.DF_TIME_TYPE, "(TOTAL)Current Time", "13:30:39"),
			new FIELD_LIST_STRUCT(210, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Total Tax Amount", "9999999"),
			new FIELD_LIST_STRUCT(212, (int)itemTypeInfo.DF_BASIC_PRICE_TYPE, "(TOTAL)Second Currency Total Price", "9999999"),

			new FIELD_LIST_STRUCT(240, (int)itemTypeInfo.DF_STRING_TYPE, "Barcode", "1234567890123"),
			new FIELD_LIST_STRUCT(250, 0, "Image", "Image"),
			new FIELD_LIST_STRUCT(121, 0, "Prepack(Alpha Week)", "A"),

			new FIELD_LIST_STRUCT(231, 0, "(C)(TOTAL)Total Weight", "TOTAL WT"),
			new FIELD_LIST_STRUCT(232, 0, "(C)(TOTAL)Total Quantity", "TOTAL QTY"),
			new FIELD_LIST_STRUCT(213, (int)itemTypeInfo.DF_WEIGHT_TYPE, "(TOTAL)Total Weight", "99999"),
			new FIELD_LIST_STRUCT(214, (int)itemTypeInfo.DF_QTY_TYPE, "(TOTAL)Total Quantity", "99"),
			new FIELD_LIST_STRUCT(215, (int)itemTypeInfo.DF_STRING_TYPE, "(TOTAL)Total Title", "SUB TOTAL"),
			new FIELD_LIST_STRUCT(230, 0, "(C)Origin", "ORIGIN"),
			new FIELD_LIST_STRUCT(233, 0, "(C)Ingredient", "INGREDIENT"),
			new FIELD_LIST_STRUCT(234, 0, "(C)PLU Number", "PLU #"),
			new FIELD_LIST_STRUCT(235, 0, "(C)Caption Text1", "Caption 1"),
			new FIELD_LIST_STRUCT(236, 0, "(C)Caption Text2", "Caption 2"),
			new FIELD_LIST_STRUCT(237, 0, "(C)Caption Text3", "Caption 3"),
			new FIELD_LIST_STRUCT(238, 0, "(C)Caption Text4", "Caption 4"),
			new FIELD_LIST_STRUCT(239, 0, "(C)Caption Text5", "Caption 5"),

			new FIELD_LIST_STRUCT(251, 0, "(C)Caption Text6", "Caption 6"),
			new FIELD_LIST_STRUCT(252, 0, "(C)Caption Text7", "Caption 7"),
			new FIELD_LIST_STRUCT(253, 0, "(C)Caption Text8", "Caption 8"),
			new FIELD_LIST_STRUCT(254, 0, "(C)Caption Text9", "Caption 9"),
			new FIELD_LIST_STRUCT(255, 0, "(C)Caption Text10", "Caption 10"),
			new FIELD_LIST_STRUCT(60, 0, "Account Title", "Acount Title"),
			new FIELD_LIST_STRUCT(61, 0, "Account Subtitle", "Acount Subtitle"),
			new FIELD_LIST_STRUCT(62, 0, "Account Description", "Account Description"),
			new FIELD_LIST_STRUCT(63, 0, "Account Start Date String", "Account Start Date String"),
			new FIELD_LIST_STRUCT(64, 0, "Account Start Date Value", "Account Start Date Value"),
			new FIELD_LIST_STRUCT(65, 0, "Account Date String", "Account Date String"),
			new FIELD_LIST_STRUCT(66, 0, "Account Date Value", "Account Date Value"),
			new FIELD_LIST_STRUCT(67, 0, "Account Total Weight String", "Account Total Weight String"),
			new FIELD_LIST_STRUCT(68, 0, "Account Total Weight Value", "Account Total Weight Value"),
			new FIELD_LIST_STRUCT(69, 0, "Account Total PCS String", "Account Total PCS String"),
			new FIELD_LIST_STRUCT(70, 0, "Account Total PCS Value", "Account Total PCS Value"),
			new FIELD_LIST_STRUCT(71, 0, "Account Sale QTY String", "Account Sale QTY String"),
			new FIELD_LIST_STRUCT(72, 0, "Account Sale QTY Value", "Account Sale QTY Value"),
			new FIELD_LIST_STRUCT(73, 0, "Account Price String", "Account Price String"),
			new FIELD_LIST_STRUCT(74, 0, "Account Price Value", "Account Price Value"),

			new FIELD_LIST_STRUCT(122, 0, "Slaughter house", "Slaughter house"),
			new FIELD_LIST_STRUCT(123, 0, "Individual no & Slaughter house", "Individual no & Slaughter house"),

			new FIELD_LIST_STRUCT(228, 0, "PLU Name4(KR)", "Name4..."),
			new FIELD_LIST_STRUCT(229, 0, "PLU Name5(KR)", "Name5..."),
			new FIELD_LIST_STRUCT(124, (int)itemTypeInfo.DF_WEIGHT_TYPE, "Reference 2nd Net Weight", "99999"),
			new FIELD_LIST_STRUCT(125, 0, "MeatPart", "MeatPart"),
			new FIELD_LIST_STRUCT(126, 0, "GradeList", "Grade : 1++  1+  1  2  3 etc"),
			new FIELD_LIST_STRUCT(127, 0, "GradeMark", "GradeMark"),

			new FIELD_LIST_STRUCT(94, 0, "PLU Name6(KR)", "Name6..."),
			new FIELD_LIST_STRUCT(95, 0, "PLU Name7(KR)", "Name7..."),
			new FIELD_LIST_STRUCT(96, 0, "PLU Name8(KR)", "Name8..."),
			new FIELD_LIST_STRUCT(227, 0, "LOT Number", "LOT Number"),
			new FIELD_LIST_STRUCT(12, 0, "Batch LOT Number", "99999"),
			new FIELD_LIST_STRUCT(27, 0, "Batch Number", "20"),

			new FIELD_LIST_STRUCT(129, 0, "(N)Sugar Daily Value", "999"),
			new FIELD_LIST_STRUCT(217, 0, "(N)Vitamin D", "999"),
			new FIELD_LIST_STRUCT(218, 0, "(N)Added Sugars", "999"),
			new FIELD_LIST_STRUCT(219, 0, "(N)Potassium", "999"),
			new FIELD_LIST_STRUCT(220, 0, "(N)Vitamin D DV", "999"),
			new FIELD_LIST_STRUCT(221, 0, "(N)Added Sugars DV", "999"),
			new FIELD_LIST_STRUCT(222, 0, "(N)Potassium DV", "999"),
			new FIELD_LIST_STRUCT(221, 0, "(N)Added Sugars DV", "999"),
			new FIELD_LIST_STRUCT(223, 0, "(N)Calcium DV", "999"),
			new FIELD_LIST_STRUCT(224, 0, "(N)Iron DV", "999")
		};

		/// <summary>
		/// Pairs a font number with a display name. Positions 0 to 4 hold the numbers 3 to 7 in
		/// sequence, so for the current rows the position equals the number minus 3. A row added
		/// out of sequence would break that, and matching on the number does not depend on it.
		/// </summary>
		public static FontMatching[] m_zaldetorFontMatching = 
		{
			new FontMatching(3, "ZALDETOR Font1(8x16)"),
			new FontMatching(4, "ZALDETOR Font2(12x24)"),
			new FontMatching(5, "ZALDETOR Font3(6x12)"),
			new FontMatching(6, "ZALDETOR Font4(8x24)"),
			new FontMatching(7, "Custom 1"),
		};

		/// <summary>
		/// ImageField is 0 and Recycle is 1. A variable of this type that was never assigned reads
		/// as ImageField.
		/// </summary>
		public enum ImageType
		{
			ImageField = 0, Recycle,
		}

		/// <summary>
		/// Values run implicitly from Select = 0 to Image = 6, for example Rectangle is 4. Select
		/// holds 0, so an unassigned MakeOption reads as Select. New members belong at the end if
		/// the existing numbers must stay fixed.
		/// </summary>
		public enum MakeOption
		{
			Select = 0, String, Field, Line, Rectangle, Barcode, Image,
		}

		/// <summary>
		/// Value kind of a field in m_stFieldList (its second column), telling the editor how to
		/// format the sample. 0 there means plain text, so the kinds start at 1.
		/// </summary>
		public enum itemTypeInfo
		{
			/// <summary>
			/// Values run implicitly from DF_STRING_TYPE = 1 up to DF_TIME_TYPE = 6, so
			/// DF_WEIGHT_TYPE is 2, DF_BASIC_PRICE_TYPE is 4 and DF_DATE_TYPE is 5. m_stFieldList
			/// stores these as (int) casts. Reordering the members, or inserting one before the
			/// end, would change the number stored for existing fields.
			/// </summary>
			DF_STRING_TYPE = 1, DF_WEIGHT_TYPE, DF_QTY_TYPE, DF_BASIC_PRICE_TYPE, DF_DATE_TYPE, DF_TIME_TYPE,
		}
    }
}
