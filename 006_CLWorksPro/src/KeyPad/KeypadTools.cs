/*
 * Gathers the shared keypad constants, lookup tables and helpers that the keypad data and file
 * classes rely on. The merge-size and color tables work in both directions: ToKeyData reads them
 * forward and FromCtrlKey reverses them with FindKeyByValue, so the values in each table must stay
 * unique. Function-key codes are grouped into numeric ranges that drive both caption lookup and
 * the code table for each key kind. The image helpers load pictures without holding the file open
 * and shrink them to a longest-side limit. The label helpers convert between Windows Forms labels
 * and their stored text and size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.KeyPadDefines;
using SerializeableKeyPad;

namespace KeyPad
{
    /// <summary>
    /// 키패드 공용 상수와 도구 (the members the keypad data classes use).
    /// </summary>
    public static class KeypadTools
    {
        // 카테고리 코드 1..99, 인덱스 카테고리 100
        public const int CATEGORY_MIN_CODE = 1;
        /// <summary>
        /// Category codes run 1 to 99, and code 100 is the index category, so there are at most 100
        /// categories counting it.
        /// </summary>
        public const int CATEGORY_MAX_CODE = 99;
        public const int INDEX_CATEGORY_CODE = CATEGORY_MAX_CODE + 1;
        public const int CATEGORY_MAX_COUNT = INDEX_CATEGORY_CODE;

        // 페이지 코드 1..20 (Key.KEY_PAGE_COUNT)
        public const int PAGE_MIN_VALUE = 1;
        /// <summary>
        /// Inclusive page code range.
        /// </summary>
        public const int PAGE_MAX_VALUE = 20;

        // 알파벳 스피드키: A..Z 한 페이지에 32 키씩
        public const int ALPHABET_PAGE_MAX_CODE = 26;
        /// <summary>
        /// 26 pages of 32 keys give 832 alphabet speed keys.
        /// </summary>
        public const int ALPHABET_KEYCOUNT_PER_PAGE = 32;

        public const int DEFAULT_FONT_SIZE = 12;
        public const int DEFAULT_DEPT_NO = 1;

        public const int CATEGORY_MAX_COUNT_8000 = 99;
        public const int PAGE_MAX_COUNT_8000 = 20;
        public const int ALPHABET_CATEGORY_MAX_CODE = 1;
        public const int DEFAULT_CL7200_SELF_DEPT_NO = 1;
        public const int DEFAULT_KEYPAD_MARGIN = 2;
        public static readonly Size DEFAULT_CTRL_KEY_SIZE = new Size(60, 60);
        // 기능 키 4x1, 확장 키 1x6
        public static readonly Size CTRL_FUNCTION_KEY_ARRAY_SIZE = new Size(4, 1);
        /// <summary>
        /// The 4 x 1 function keys and 1 x 6 extension keys make the 10 special keys of KeyPadData,
        /// at indices 0 to 3 and 4 to 9.
        /// </summary>
        public static readonly Size CTRL_EXTENSION_KEY_ARRAY_SIZE = new Size(1, 6);
        // 기능 페이지에서 이 칸이 PLU 키임을 나타내는 값
        public const uint PLU_KEY_FLAG = 65535;
        /// <summary>
        /// Column names of the tables built by GetFunctionTable.
        /// </summary>
        public const string FIELD_CODE = "Code";
        public const string FIELD_NAME = "Name";
        /// <summary>
        /// The extension without the dot is used to build file names; the filter forms are for
        /// directory searches.
        /// </summary>
        public const string KEYPAD_FILE_EXTENSION = "kpd";
        public const string KEYPAD_FILE_EXTENSION_FILTER = "*.kpd";
        public const string KPC_FILE_EXTENSION_FILTER = "*.kpc";

        /// <summary>
        /// Layout name for each scale type. Reading a type that is not listed here through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<ScaleType, string> dicScaleTypeName = new Dictionary<ScaleType, string>()
        {
            { ScaleType.None, KeyPadLayout.NONE },
            { ScaleType.Bench, KeyPadLayout.BENCH },
            { ScaleType.Pole, KeyPadLayout.POLE },
            { ScaleType.Hanging, KeyPadLayout.HANGING },
            { ScaleType.Self, KeyPadLayout.SELF },
            { ScaleType.Standard, KeyPadLayout.CL8000_STANDARD },
            { ScaleType.DoubleBody, KeyPadLayout.DOUBLE_BODY },
            { ScaleType.CL7200_Self_Alphabet_8x4, KeyPadLayout.CL7200_ALPHABET_8X4 },
            { ScaleType.CL3000_Bench, KeyPadLayout.CL3000_BENCH },
            { ScaleType.CL5200_Bencn_9x6, KeyPadLayout.CL5200_BENCH_9X6 },
            { ScaleType.CL5200_Hanging_12x6, KeyPadLayout.CL5200N_HANGING_12X6 },
            { ScaleType.Self100, KeyPadLayout.SELF100 },
            { ScaleType.CL7200_Self_6x3, KeyPadLayout.CL7200_SELF_6X3 },
            { ScaleType.CL7200_Self_7x4, KeyPadLayout.CL7200_SELF_7X4 },
            { ScaleType.CL7200_Self_8x5, KeyPadLayout.CL7200_SELF_8X5 },
            { ScaleType.CL7200_Self_9x6, KeyPadLayout.CL7200_SELF_9X6 },
            { ScaleType.CL8000_Standard_15in_fixed_8x6, KeyPadLayout.CL8000_STANDARD_15IN_FIXED_8x6 },
            { ScaleType.CL8000_Standard_15in_fixed_7x5, KeyPadLayout.CL8000_STANDARD_15IN_FIXED_7x5 },
            { ScaleType.CL8000_Standard_15in_fixed_5x4, KeyPadLayout.CL8000_STANDARD_15IN_FIXED_5x4 },
            { ScaleType.CL8000_Standard_15in_fixed_4x3, KeyPadLayout.CL8000_STANDARD_15IN_FIXED_4x3 },
            { ScaleType.CL8000_Standard_15in_fixed_3x2, KeyPadLayout.CL8000_STANDARD_15IN_FIXED_3x2 },
            { ScaleType.CL8000_Standard_15in_full_11x7, KeyPadLayout.CL8000_STANDARD_15IN_FULL_11x7 },
            { ScaleType.CL8000_Standard_15in_full_9x6, KeyPadLayout.CL8000_STANDARD_15IN_FULL_9x6 },
            { ScaleType.CL8000_Standard_15in_full_7x4, KeyPadLayout.CL8000_STANDARD_15IN_FULL_7x4 },
            { ScaleType.CL8000_Standard_15in_full_5x3, KeyPadLayout.CL8000_STANDARD_15IN_FULL_5x3 },
            { ScaleType.CL8000_Standard_15in_full_4x2, KeyPadLayout.CL8000_STANDARD_15IN_FULL_4x2 },
            { ScaleType.CL8000_Standard_10in_fixed_5x6, KeyPadLayout.CL8000_STANDARD_10IN_FIXED_5x6 },
            { ScaleType.CL8000_Standard_10in_fixed_4x5, KeyPadLayout.CL8000_STANDARD_10IN_FIXED_4x5 },
            { ScaleType.CL8000_Standard_10in_fixed_3x3, KeyPadLayout.CL8000_STANDARD_10IN_FIXED_3x3 },
            { ScaleType.CL8000_Standard_10in_fixed_2x2, KeyPadLayout.CL8000_STANDARD_10IN_FIXED_2x2 },
            { ScaleType.CL8000_Standard_10in_full_8x6, KeyPadLayout.CL8000_STANDARD_10IN_FULL_8x6 },
            { ScaleType.CL8000_Standard_10in_full_7x5, KeyPadLayout.CL8000_STANDARD_10IN_FULL_7x5 },
            { ScaleType.CL8000_Standard_10in_full_6x4, KeyPadLayout.CL8000_STANDARD_10IN_FULL_6x4 },
            { ScaleType.CL8000_Standard_10in_full_5x4, KeyPadLayout.CL8000_STANDARD_10IN_FULL_5x4 },
            { ScaleType.CL8000_Standard_10in_full_4x3, KeyPadLayout.CL8000_STANDARD_10IN_FULL_4x3 },
            { ScaleType.CL8000_Standard_10in_full_3x2, KeyPadLayout.CL8000_STANDARD_10IN_FULL_3x2 },
            { ScaleType.CL8000_Self_8x5, KeyPadLayout.CL8000_SELF_8X5 },
            { ScaleType.CL8000_Self_7x4, KeyPadLayout.CL8000_SELF_7X4 },
            { ScaleType.CL8000_Self_6x3, KeyPadLayout.CL8000_SELF_6X3 },
            { ScaleType.CL8000_Self_5x3, KeyPadLayout.CL8000_SELF_5X3 },
            { ScaleType.CL8000_Self_4x2, KeyPadLayout.CL8000_SELF_4X2 },
            { ScaleType.CL8000_Self_3x2, KeyPadLayout.CL8000_SELF_3X2 },
            { ScaleType.CL8000_Self_2x1, KeyPadLayout.CL8000_SELF_2X1 },
            { ScaleType.CL8000_Self_1x1, KeyPadLayout.CL8000_SELF_1X1 },
            { ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5, KeyPadLayout.CL8000_15INCH_EXTENDED_TYPE_7x5 },
            { ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4, KeyPadLayout.CL8000_15INCH_EXTENDED_TYPE_6x4 },
            { ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3, KeyPadLayout.CL8000_15INCH_EXTENDED_TYPE_5x3 },
            { ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2, KeyPadLayout.CL8000_15INCH_EXTENDED_TYPE_4x2 },
            { ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4, KeyPadLayout.CL8000_10INCH_EXTENDED_TYPE_5x4 },
            { ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4, KeyPadLayout.CL8000_10INCH_EXTENDED_TYPE_4x4 },
            { ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3, KeyPadLayout.CL8000_10INCH_EXTENDED_TYPE_3x3 },
            { ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2, KeyPadLayout.CL8000_10INCH_EXTENDED_TYPE_3x2 },
        };

        // 점원 키 코드 513..576 (512 + 점원 번호 1..64)
        public static readonly Dictionary<int, int> dicClerkCode = CreateClerkCode();

        // 기능 키 종류별 코드 범위 (최소, 최대)
        public static readonly Dictionary<KeyItem, Point> dicFunctionCodeRange = new Dictionary<KeyItem, Point>()
        {
            { KeyItem.General, new Point(0x0001, 0x00FF) },
            { KeyItem.Pay, new Point(0x0100, 0x017F) },
            { KeyItem.Currency, new Point(0x0180, 0x01FF) },
            { KeyItem.Clerk, new Point(0x0201, 0x0240) },
            { KeyItem.Tare, new Point(0x0300, 0x033F) },
            { KeyItem.Individuality, new Point(0x0400, 0x043F) },
            { KeyItem.Label, new Point(0x0500, 0x053F) },
            { KeyItem.SpecialUse, new Point(0x0600, 0x063F) },
        };

        /// <summary>
        /// Builds dicClerkCode: keys 513 to 576 map to clerk numbers 1 to 64, so 0x0201 = 513 is
        /// clerk 1. These keys are exactly the Clerk range 0x0201 to 0x0240 in
        /// dicFunctionCodeRange.
        /// </summary>
        private static Dictionary<int, int> CreateClerkCode()
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            for (int i = 1; i <= 64; i++)
                dic.Add(512 + i, i);
            return dic;
        }

        /// <summary>
        /// 기능 키 이름: 캡션 파일(KeypadFunction, 코드 4자리 16진수)에 있으면 그 이름, 없으면 종류와 번호.
        /// </summary>
        public static string GetFunctionCaption(KeyItem item, int nValue)
        {
            // A clerk code gets a default caption of the form Clerk n: 0x0205 looks up 0205 and
            // falls back to Clerk 5.
            if (item == KeyItem.Clerk && dicClerkCode.ContainsKey(nValue))
                return AppFunctions.GetCaption(AppCaptionCategory.KeypadFunction, string.Format("{0:X4}", nValue), "Clerk " + dicClerkCode[nValue]);
            // Any other code, including a clerk value outside 513 to 576, falls back to the kind
            // and decimal value, e.g. Pay 256 for 0x0100.
            return AppFunctions.GetCaption(AppCaptionCategory.KeypadFunction, string.Format("{0:X4}", nValue), string.Format("{0} {1}", item, nValue));
        }

        /// <summary>
        /// 기능 키 종류의 코드 목록 (Code, Name)
        /// </summary>
        public static DataTable GetFunctionTable(KeyItem item)
        {
            DataTable tbl = new DataTable(item.ToString());
            tbl.Columns.Add(FIELD_CODE, typeof(int));
            tbl.Columns.Add(FIELD_NAME, typeof(string));
            Point range;
            // A kind with no range, such as None, gives an empty table that still has both
            // columns.
            if (dicFunctionCodeRange.TryGetValue(item, out range))
            {
                // Both ends are inclusive: General yields 255 rows (1 to 255) and Pay 128 rows
                // (256 to 383), each with its caption looked up per code.
                for (int nCode = range.X; nCode <= range.Y; nCode++)
                    tbl.Rows.Add(nCode, GetFunctionCaption(item, nCode));
            }
            return tbl;
        }

        /// <summary>
        /// 파일을 잠그지 않고 이미지를 읽는다. 없거나 읽을 수 없으면 null.
        /// </summary>
        public static Image GetImageFromFile(string strFile)
        {
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
                return null;
            try
            {
                // FileShare.ReadWrite lets other processes keep the file open for writing while it
                // is read.
                using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image img = Image.FromStream(fs))
                {
                    // Image.FromStream needs its stream for the image's whole lifetime, so the
                    // picture is copied into a new Bitmap before both are disposed. The caller
                    // owns the returned Bitmap.
                    return new Bitmap(img);
                }
            }
            catch (Exception)
            {
                // Any read or decode error, such as a file that is not an image, is reported as
                // null instead of thrown.
                return null;
            }
        }

        /// <summary>
        /// 저울로 보낼 크기로 이미지를 줄인다 (nResizeType: 0 = 그대로, 1 = 긴 변 100, 2 = 긴 변 200, 그 외 = 긴 변 값).
        /// </summary>
        public static Image ResizeImage(Image img, int nResizeType)
        {
            if (img == null)
                return null;
            // Type 0 or a negative type means no limit; 1 and 2 map to 100 and 200, and any larger
            // value is taken as the pixel limit itself.
            int nMax = nResizeType == 0 ? 0 : (nResizeType == 1 ? 100 : (nResizeType == 2 ? 200 : nResizeType));
            // Always returns a new Bitmap, even when no shrinking is needed, so the caller
            // disposes it separately from img.
            if (nMax <= 0 || (img.Width <= nMax && img.Height <= nMax))
                return new Bitmap(img);
            // The smaller ratio keeps the aspect: 400x300 at limit 100 gives min(0.25, 0.333) =
            // 0.25, so the result is 100x75.
            float fRatio = Math.Min((float)nMax / img.Width, (float)nMax / img.Height);
            // Truncation can reach 0 for thin images: 1000x5 at limit 100 gives a height of 0.5,
            // so each side is kept at least 1.
            Bitmap bmp = new Bitmap(Math.Max(1, (int)(img.Width * fRatio)), Math.Max(1, (int)(img.Height * fRatio)));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(img, 0, 0, bmp.Width, bmp.Height);
            }
            return bmp;
        }

        /// <summary>
        /// Key span per merge shape as Size(width, height) in keys: DNxN is 1 wide and 2 high, NxDN
        /// 2 wide and 1 high. FromCtrlKey maps a size back to the first shape that has it.
        /// </summary>
        public static readonly Dictionary<MergyFigure, Size> dicMergyFigure = new Dictionary<MergyFigure, Size>()
        {
            { MergyFigure.Merged, new Size(0, 0) },
            { MergyFigure.NxN, new Size(1, 1) },
            { MergyFigure.DNxN, new Size(1, 2) },
            { MergyFigure.NxDN, new Size(2, 1) },
            { MergyFigure.DNxDN, new Size(2, 2) },
            { MergyFigure.TNxDN, new Size(2, 3) },
        };

        /// <summary>
        /// Reverse lookups use Color equality, which also compares whether a color is named. These
        /// entries are built from hex and are unnamed, so a named color such as Color.Black with
        /// the same value does not map back.
        /// </summary>
        public static readonly Dictionary<KeyFontColor, Color> dicKeyFontColorToColor = new Dictionary<KeyFontColor, Color>()
        {
            { KeyFontColor.Black, ColorTranslator.FromHtml("#000000") },
            { KeyFontColor.Red, ColorTranslator.FromHtml("#FF0000") },
            { KeyFontColor.Green, ColorTranslator.FromHtml("#008000") },
            { KeyFontColor.Blue, ColorTranslator.FromHtml("#0000FF") },
            { KeyFontColor.Yellow, ColorTranslator.FromHtml("#FFFF00") },
            { KeyFontColor.Cyan, ColorTranslator.FromHtml("#00FFFF") },
            { KeyFontColor.Magenta, ColorTranslator.FromHtml("#FF00FF") },
            { KeyFontColor.White, ColorTranslator.FromHtml("#FFFFFF") },
            { KeyFontColor.Gray, ColorTranslator.FromHtml("#808080") },
        };

        /// <summary>
        /// Background colors by enum. FromCtrlKey reverses this table and falls back to White when
        /// no entry equals the key's color.
        /// </summary>
        public static readonly Dictionary<KeyBackColor, Color> dicKeyBackColorToColor = new Dictionary<KeyBackColor, Color>()
        {
            { KeyBackColor.White, ColorTranslator.FromHtml("#FFFFFF") },
            { KeyBackColor.Gray, ColorTranslator.FromHtml("#808080") },
            { KeyBackColor.Sky, ColorTranslator.FromHtml("#99CCFF") },
            { KeyBackColor.Blue1, ColorTranslator.FromHtml("#0099FF") },
            { KeyBackColor.Blue2, ColorTranslator.FromHtml("#1F80E2") },
            { KeyBackColor.Green, ColorTranslator.FromHtml("#CCFF99") },
            { KeyBackColor.Orange, ColorTranslator.FromHtml("#FFCC99") },
            { KeyBackColor.Pink, ColorTranslator.FromHtml("#FF99CC") },
            { KeyBackColor.Purple, ColorTranslator.FromHtml("#CC99FF") },
        };

        /// <summary>
        /// Jagged array of the given lengths, T[] for one length, T[][] for two ...
        /// </summary>
        public static T CreateJaggedArray<T>(params int[] lengths)
        {
            // T must be an array type: for int[][], GetElementType gives int[], and
            // CreateJaggedArray<int[][]>(3, 4) returns 3 arrays of 4 ints. A non-array T gives a
            // null element type, and CreateInstance then throws.
            return (T)CreateJaggedArray(typeof(T).GetElementType(), 0, lengths);
        }

        private static object CreateJaggedArray(Type elementType, int nIndex, int[] lengths)
        {
            // lengths must hold at least nIndex + 1 values, so an empty list throws
            // IndexOutOfRangeException.
            Array array = Array.CreateInstance(elementType, lengths[nIndex]);
            // Recursion stops when the element type is no longer an array or the lengths run out.
            // With fewer lengths than levels the inner elements stay null, and extra lengths are
            // ignored.
            if (elementType.IsArray && nIndex + 1 < lengths.Length)
            {
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(CreateJaggedArray(elementType.GetElementType(), nIndex + 1, lengths), i);
            }
            return array;
        }

        /// <summary>
        /// Label of a key without text, in the default font size.
        /// </summary>
        public static Label GetDefaultLabel()
        {
            Label label = new Label();
            label.Text = string.Empty;
            // Keeps the label's default font family and sets the size to 12 points; the new Font
            // belongs to the label.
            label.Font = new Font(label.Font.FontFamily, DEFAULT_FONT_SIZE);
            return label;
        }

        /// <summary>
        /// The stored form of a key label (text and font size); null for no label.
        /// </summary>
        public static SerializeableLabelData GetSerializedLabel(Label label)
        {
            if (label == null)
                return null;

            // Math.Round rounds halves to even, so a 10.5-point font is stored as 10 and an
            // 11.5-point font as 12.
            return new SerializeableLabelData
            {
                Text = label.Text,
                FontSize = (int)Math.Round(label.Font.Size)
            };
        }

        /// <summary>
        /// Key item of a stored key (KeyPadDataV2.KeyType); function keys are general functions.
        /// </summary>
        public static KeyItem GetItemType(int nValue, byte nKeyType)
        {
            // ProductNo keys count as PLU keys and function keys as General; any other byte,
            // including one outside the enum, gives None.
            switch ((KeyPadDataV2.KeyType)nKeyType)
            {
                case KeyPadDataV2.KeyType.PLU:
                case KeyPadDataV2.KeyType.ProductNo:
                    return KeyItem.PLU;
                case KeyPadDataV2.KeyType.Category:
                    return KeyItem.Category;
                case KeyPadDataV2.KeyType.Function:
                    return KeyItem.General;
                default:
                    return KeyItem.None;
            }
        }
    }
}
