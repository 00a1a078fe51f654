using System;
using System.Windows.Forms;
using System.Drawing;

namespace KeyPad
{
    /// <summary>
    /// The ScaleModel desides a product's model. Integer values are designed in order to make the code easier to written.
    /// </summary>
    public enum ScaleModel
    {
        /// <summary>
        /// None scale model
        /// </summary>
        None = 0,
        /// <summary>
        /// CL3000 scale model
        /// </summary>
        CL3000 = 3000,
        /// <summary>
        /// CL5000 scale model
        /// </summary>
        CL5000 = 5000,
        /// <summary>
        /// CL5000J scale model
        /// </summary>
        CL5000J = 5010,
        /// <summary>
        /// CL5200 scale model
        /// </summary>
        CL5200 = 5200,
        /// <summary>
        /// CL5200J scale model
        /// </summary>
        CL5200J = 5210,
        /// <summary>
        /// CL5500 scale model
        /// </summary>
        CL5500 = 5500,
        /// <summary>
        /// CL7000 scale model
        /// </summary>
        CL7000 = 7000,
        /// <summary>
        /// CL7200 scale model
        /// </summary>
        CL7200 = 7200,
        /// <summary>
        /// CL8000 scale model
        /// </summary>
        CL8000 = 8000,
        /// <summary>
        /// CN1 scale model
        /// </summary>
        CN1 = 6000,
        /// <summary>
        /// LP2 scale model
        /// </summary>
        LP2 = 200,
        /// <summary>
        /// LP2N scale model
        /// </summary>
        LP2N = 210,
        /// <summary>
        /// LP15 scale model
        /// </summary>
        LP15 = 15,
        /// <summary>
        /// LP16 scale model
        /// </summary>
        LP16 = 16,
        /// <summary>
        /// LP17 scale model
        /// </summary>
        LP17 = 17,
        /// <summary>
        /// POSCALE scale model
        /// </summary>
        POSCALE = 90,
        /// <summary>
        /// CT100 scale model
        /// </summary>
        CT100 = 100,
        /// <summary>
        /// CL3500 scale model
        /// </summary>
        CL3500 = 3500
    }

    /// <summary>
    /// The ScaleType decides a product's type. Integer values are designed in order to make the code easier to written. CL8000 series scale use 0~100
    /// </summary>
    public enum ScaleType
    {
        /// <summary>
        /// None scale type
        /// </summary>
        None = 0,
        /// <summary>
        /// Bench Scale
        /// </summary>
        Bench = 1,
        /// <summary>
        /// Pole Scale
        /// </summary>
        Pole = 2,
        /// <summary>
        /// Hanging Scale
        /// </summary>
        Hanging = 3,
        /// <summary>
        /// Self Scale
        /// </summary>
        Self = 4,
        /// <summary>
        /// Standard Scale
        /// </summary>
        Standard = 11,
        /// <summary>
        /// DoubleBody Scale
        /// </summary>
        DoubleBody = 5,
        /// <summary>
        /// Self 8*4 CL7200 Scale
        /// </summary>
        CL7200_Self_Alphabet_8x4 = 8,
        /// <summary>
        /// Bench CL3000 Scale
        /// </summary>
        CL3000_Bench = 7,
        /// <summary>
        /// Bench CL5200 Scale
        /// </summary>
        CL5200_Bencn_9x6 = 6,
        /// <summary>
        /// Hanging CL5200 Scale
        /// </summary>
        CL5200_Hanging_12x6 = 10,
        /// <summary>
        /// Self100 Scale
        /// </summary>
        Self100 = 9,
        /// <summary>
        /// Scale Self 6*3
        /// </summary>
        CL7200_Self_6x3 = 21,
        /// <summary>
        /// Scale Self 7*4
        /// </summary>
        CL7200_Self_7x4 = 17,
        /// <summary>
        /// Scale Self 8*5
        /// </summary>
        CL7200_Self_8x5 = 18,
        /// <summary>
        /// Scale Self 9*6
        /// </summary>
        CL7200_Self_9x6 = 19,

        /// <summary>
        /// Standard 15INCH Fixed CL8000 Scale 8x6 type
        /// </summary>
        CL8000_Standard_15in_fixed_8x6 = 38,
        /// <summary>
        /// Standard 15INCH Fixed CL8000 Scale 7x5 type
        /// </summary>
        CL8000_Standard_15in_fixed_7x5 = 39,
        /// <summary>
        /// Standard 15INCH Fixed CL8000 Scale 5x4 type
        /// </summary>
        CL8000_Standard_15in_fixed_5x4 = 40,
        /// <summary>
        /// Standard 15INCH Fixed CL8000 Scale 4x3 type
        /// </summary>
        CL8000_Standard_15in_fixed_4x3 = 41,
        /// <summary>
        /// Standard 15INCH Fixed CL8000 Scale 3x2 type
        /// </summary>
        CL8000_Standard_15in_fixed_3x2 = 42,
        /// <summary>
        /// Standard 15INCH Full CL8000 Scale 11x7 type
        /// </summary>
        CL8000_Standard_15in_full_11x7 = 43,
        /// <summary>
        /// Standard 15INCH Full CL8000 Scale 9x6 type
        /// </summary>
        CL8000_Standard_15in_full_9x6 = 44,
        /// <summary>
        /// Standard 15INCH Full CL8000 Scale 7x4 type
        /// </summary>
        CL8000_Standard_15in_full_7x4 = 45,
        /// <summary>
        /// Standard 15INCH Full CL8000 Scale 5x3 type
        /// </summary>
        CL8000_Standard_15in_full_5x3 = 46,
        /// <summary>
        /// Standard 15INCH Full CL8000 Scale 4x2 type
        /// </summary>
        CL8000_Standard_15in_full_4x2 = 47,

        /// <summary>
        /// Standard 10INCH Fixed CL8000 Scale 5x6 type
        /// </summary>
        CL8000_Standard_10in_fixed_5x6 = 28,
        /// <summary>
        /// Standard 10INCH Fixed CL8000 Scale 4x5 type
        /// </summary>
        CL8000_Standard_10in_fixed_4x5 = 29,
        /// <summary>
        /// Standard 10INCH Fixed CL8000 Scale 3x3 type
        /// </summary>
        CL8000_Standard_10in_fixed_3x3 = 30,
        /// <summary>
        /// Standard 10INCH Fixed CL8000 Scale 2x2 type
        /// </summary>
        CL8000_Standard_10in_fixed_2x2 = 31,
        /// <summary>
        /// Standard 10INCH Full CL8000 Scale 8x6 type
        /// </summary>
        CL8000_Standard_10in_full_8x6 = 32,
        /// <summary>
        /// Standard 10INCH Full CL8000 Scale 7x5 type
        /// </summary>
        CL8000_Standard_10in_full_7x5 = 33,
        /// <summary>
        /// Standard 10INCH Full CL8000 Scale 6x4 type
        /// </summary>
        CL8000_Standard_10in_full_6x4 = 34,
        /// <summary>
        /// Standard 10INCH Full CL8000 Scale 5x4 type
        /// </summary>
        CL8000_Standard_10in_full_5x4 = 35,
        /// <summary>
        /// Standard 10INCH Full CL8000 Scale 4x3 type
        /// </summary>
        CL8000_Standard_10in_full_4x3 = 36,
        /// <summary>
        /// Standard 10INCH Full CL8000 Scale 3x2 type
        /// </summary>
        CL8000_Standard_10in_full_3x2 = 37,

        /// <summary>
        /// Self CL8000 Scale 8x5 type
        /// </summary>
        CL8000_Self_8x5 = 48,
        /// <summary>
        /// Self CL8000 Scale 7x4 type
        /// </summary>
        CL8000_Self_7x4 = 49,
        /// <summary>
        /// Self CL8000 Scale 6x3 type
        /// </summary>
        CL8000_Self_6x3 = 50,
        /// <summary>
        /// Self CL8000 Scale 5x3 type
        /// </summary>
        CL8000_Self_5x3 = 51,
        /// <summary>
        /// Self CL8000 Scale 4x2 type
        /// </summary>
        CL8000_Self_4x2 = 52,
        /// <summary>
        /// Self CL8000 Scale 3x2 type
        /// </summary>
        CL8000_Self_3x2 = 53,
        /// <summary>
        /// Self CL8000 Scale 2x1 type
        /// </summary>
        CL8000_Self_2x1 = 54,
        /// <summary>
        /// Self CL8000 Scale 1x1 type
        /// </summary>
        CL8000_Self_1x1 = 55,

        /// <summary>
        /// Standard 15INCH Extended CL8000 Scale 7x5 type
        /// </summary>
        CL8000_15INCH_EXTENDED_TYPE_7x5 = 66,
        /// <summary>
        /// Standard 15INCH Extended CL8000 Scale 6x4 type
        /// </summary>
        CL8000_15INCH_EXTENDED_TYPE_6x4 = 67,
        /// <summary>
        /// Standard 15INCH Extended CL8000 Scale 5x3 type
        /// </summary>
        CL8000_15INCH_EXTENDED_TYPE_5x3 = 68,
        /// <summary>
        /// Standard 15INCH Extended CL8000 Scale 4x2 type
        /// </summary>
        CL8000_15INCH_EXTENDED_TYPE_4x2 = 69,
        /// <summary>
        /// Standard 10INCH Extended CL8000 Scale 5x4 type
        /// </summary>
        CL8000_10INCH_EXTENDED_TYPE_5x4 = 70,
        /// <summary>
        /// Standard 10INCH Extended CL8000 Scale 4x4 type
        /// </summary>
        CL8000_10INCH_EXTENDED_TYPE_4x4 = 71,
        /// <summary>
        /// Standard 10INCH Extended CL8000 Scale 3x3 type
        /// </summary>
        CL8000_10INCH_EXTENDED_TYPE_3x3 = 72,
        /// <summary>
        /// Standard 10INCH Extended CL8000 Scale 3x2 type
        /// </summary>
        CL8000_10INCH_EXTENDED_TYPE_3x2 = 73
    }

    /// <summary>
    /// The KeyBackColor is a color designation of the key. It refers to the color of the product.
    /// </summary>
    public enum KeyBackColor
    {
        /// <summary>
        /// White key color
        /// </summary>
        White = 1,	// 백색.   
        /// <summary>
        /// Gray key color
        /// </summary>
        Gray,		// 회색.
        /// <summary>
        /// Sky key color
        /// </summary>
        Sky,		// 하늘색.
        /// <summary>
        /// Blue1 key color
        /// </summary>
        Blue1,		// 남색1.
        /// <summary>
        /// Blue2 key color
        /// </summary>
        Blue2,		// 남색2.
        /// <summary>
        /// Green key color
        /// </summary>
        Green,		// 녹색.
        /// <summary>
        /// Orange key color
        /// </summary>
        Orange,     // 주황색.
        /// <summary>
        /// Pink key color
        /// </summary>
        Pink,		// 붉은색.
        /// <summary>
        /// Purple key color
        /// </summary>
        Purple,		// 보라색.
    }

    /// <summary>
    /// The KeyFontColor is a color designation of the font made on the key.
    /// </summary>
    public enum KeyFontColor
    {
        /// <summary>
        /// Black key color
        /// </summary>
        Black = 1,	// 흑색.
        /// <summary>
        /// Red key color
        /// </summary>
        Red,	// 적색.
        /// <summary>
        /// Green key color
        /// </summary>
        Green,	// 녹색.
        /// <summary>
        /// Blue key color
        /// </summary>
        Blue,	// 청색.
        /// <summary>
        /// Yellow key color
        /// </summary>
        Yellow,	// 황색.
        /// <summary>
        /// Cyan key color
        /// </summary>
        Cyan,	// 청록색.
        /// <summary>
        /// Magenta key color
        /// </summary>
        Magenta,	// 진홍색.
        /// <summary>
        /// White key color
        /// </summary>
        White,	// 백색.
        /// <summary>
        /// Gray key color
        /// </summary>
        Gray,	// 회색.
    }

    /// <summary>
    /// The MergyFigure is a designation of the key shapes.
    /// </summary>
    public enum MergyFigure
    {
        /// <summary>
        /// Merged 
        /// </summary>
        Merged = 0, // or Blank.,
        /// <summary>
        /// NxN
        /// </summary>
        NxN,
        /// <summary>
        /// DNxN
        /// </summary>
        DNxN,
        /// <summary>
        /// NxDN
        /// </summary>
        NxDN,
        /// <summary>
        /// DNxDN
        /// </summary>
        DNxDN,
        /// <summary>
        /// TNxDN
        /// </summary>
        TNxDN,
    }

    /// <summary>
    /// Key Visual Type
    /// </summary>
    public enum KeyVisualStyle
    {
        /// <summary>
        /// CL7kSelf has no explicit value, so it takes 2 from its position after CL7k. Inserting a
        /// member before it shifts that number.
        /// </summary>
        CL5k = 0, CL7k = 1, CL7kSelf 
    }

    /// <summary>
    /// The KeyGroup is a classification of each part of the keypad. Speed key, Funtion key, Additional function key. refer to KeypadData.Excel documnet.
    /// </summary>
    public enum KeyGroup
    {
        /// <summary>
        /// key item None
        /// </summary>
        None = 0,

        /// <summary>
        /// key item Speed
        /// </summary>
        Speed,

        /// <summary>
        /// key item Function
        /// </summary>
        Function,

        /// <summary>
        /// key item Extension
        /// </summary>
        Extension, // Ex, F1, F2, F3, F4, F5, ALPA, NUM or PSC
    }

    /// <summary>
    /// The KeyItem is a designation of the key. It refers to the content of the key stored in the Scale!
    /// </summary>
    public enum KeyItem
    {
        /// <summary>
        /// key item None
        /// </summary>
        None = 0,

        /// <summary>
        /// key item PLU
        /// </summary>
        PLU = 1,			// PLU_CHANGE.

        /// <summary>
        /// key item General
        /// </summary>
        General,			// GENL_FUNCTIN.

        /// <summary>
        /// key item Pay
        /// </summary>
        Pay,				// PAYMENT_TOTAL.

        /// <summary>
        /// key item Clerk
        /// </summary>
        Clerk,				// CLRK_CHANGE.

        /// <summary>
        /// key item Currency
        /// </summary>
        Currency,			// CURRENCY_CHANGE.

        /// <summary>
        /// key item Tare
        /// </summary>
        Tare,				// TARE_FUNCTION.

        /// <summary>
        /// key item Individuality
        /// </summary>
        Individuality,		// INDIVIDUAL_INFOR.

        /// <summary>
        /// key item Label
        /// </summary>
        Label,				// LABEL_FUNCTION.

        /// <summary>
        /// key item SpecialUse
        /// </summary>
        SpecialUse,			// SPECIAL_USE_KEY.

        /// <summary>
        /// key item Category
        /// </summary>
        Category,			//PAGE_MOVE_KEY.
    }

    /// <summary>
    /// The CL8000KeypadType is a designation of the CL8000 keypad type.
    /// </summary>
    public enum CL8000KeypadType
    {
        /// <summary>
        /// key type Fixed
        /// </summary>
        Fixed = 0,
        /// <summary>
        /// key type Full
        /// </summary>
        Full,
    }

    /// <summary>
    /// The CL8000Type is a designation of the CL8000 scale type.
    /// </summary>
    public enum CL8000Type
    {
        /// <summary>
        /// CL8000 scale type Self Type
        /// </summary>
        Self = 0,
        /// <summary>
        /// CL8000 scale type Standard_15in Type
        /// </summary>
        Standard_15in,
        /// <summary>
        /// CL8000 scale type Standard_10in Type
        /// </summary>
        Standard_10in,
    }

    /// <summary>
    /// The ExcelPage is a classification of each page of the keypad.
    /// </summary>
    public enum ExcelPage
    {
        /// <summary>
        /// None excel page
        /// </summary>
        None = 0,
        /// <summary>
        /// Bench excel page
        /// </summary>
        Bench,
        /// <summary>
        /// Pole excel page
        /// </summary>
        Pole,
        /// <summary>
        /// Hanging excel page
        /// </summary>
        Hanging,
        /// <summary>
        /// Self excel page
        /// </summary>
        Self,
        /// <summary>
        /// Self100 excel page
        /// </summary>
        Self100,
        /// <summary>
        /// DoubleBody excel page
        /// </summary>
        DoubleBody,
        /// <summary>
        /// CL3000_Bench excel page
        /// </summary>
        CL3000_Bench,
        /// <summary>
        /// CL5200_Bench excel page
        /// </summary>
        CL5200_Bench,
        /// <summary>
        /// CL7200_Pole excel page
        /// </summary>
        CL7200_Pole,
        /// <summary>
        /// CL5200_Hanging excel page
        /// </summary>
        CL5200_Hanging,
    }

    /// <summary>
    /// The SearchType is a classification of all PLU search type. 
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// Search By PLUNo
        /// </summary>
        PLUNo = 0,
        /// <summary>
        /// Search By PLUName
        /// </summary>
        PLUName = 1,
    }

    /// <summary>
    /// The SelfType is a classification of Self Keypad type. Full Type~Extended Type
    /// </summary>
    public enum SelfType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Self 7x4
        /// </summary>
        Self_7x4 = 1,
        /// <summary>
        /// Self 8x5
        /// </summary>
        Self_8x5 = 2,
        /// <summary>
        /// Self 9x6
        /// </summary>
        Self_9x6 = 3,
        /// <summary>
        /// Self 6x3
        /// </summary>
        Self_6x3 = 5,
        /// <summary>
        /// Self 5x3
        /// </summary>
        Self_5x3 = 7,
        /// <summary>
        /// Self 4x2
        /// </summary>
        Self_4x2 = 8,
        /// <summary>
        /// Self 3x2
        /// </summary>
        Self_3x2 = 9,
        /// <summary>
        /// Self 2x1
        /// </summary>
        Self_2x1 = 10,
        /// <summary>
        /// Self 1x1
        /// </summary>
        Self_1x1 = 11,
    }

    /// <summary>
    /// The IKeypadData interface is a properties of Keypad Data class. User can manage Keypadata by this interface.
    /// </summary>
    public interface IKeypadData
    {
        /// <summary>
        /// Get Scale model by interface call
        /// </summary>
        ScaleModel Model { get; }

        /// <summary>
        /// Get Scale type by interface call
        /// </summary>
        ScaleType Type { get; }

        /// <summary>
        /// Get PLU Count Per Page by interface call
        /// </summary>
        int PLUCountPerPage { get; }

        /// <summary>
        /// Get Scale width by interface call
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Get KeyData by interface call
        /// </summary>
        IKeyData GetKeyData(int nCategory, int nPage, int nY, int nX);

        /// <summary>
        /// Set KeyData by interface call
        /// </summary>
        void SetKeyData(CtrlKeyMain data, int nCategory, int nPage, int nY, int nX);

        /// <summary>
        /// Insert KeyData by interface call. position is nY index's left or right side.
        /// </summary>
        void InsertKeyData(int nCategory, int nPage, int nY, int nX, bool blInsertOnTheLeft);

        /// <summary>
        /// Delete KeyData by interface call.
        /// </summary>
        void DeleteKeyData(int nCategory, int nPage, int nY, int nX);
    }

    /// <summary>
    /// The IKeyData interface is a properties of Key Data class. User can manage KeyData by this interface.
    /// </summary>
    public interface IKeyData
    {
        /// <summary>
        /// Get BackColor by interface call
        /// </summary>
        Color BackColor { get; }

        /// <summary>
        /// Get Image by interface call
        /// </summary>
        Image BackImage { get; }

        /// <summary>
        /// Get a class of NormalKeyData
        /// </summary>
        KeyDataSub NormalKeyData { get; }

        /// <summary>
        /// Get a class of ShiftKeyData
        /// </summary>
        KeyDataSub ShiftKeyData { get; }
     }
}
