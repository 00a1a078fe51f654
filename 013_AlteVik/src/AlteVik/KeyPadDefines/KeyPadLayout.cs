using System;

namespace AlteVik.KeyPadDefines
{
    public class KeyPadLayout
    {
        /// <summary>
        /// 설정 값 : None
        /// </summary>
        public const string NONE = "None";
        /// <summary>
        /// 설정 값 : Bench
        /// </summary>
        public const string BENCH = "Bench";
        /// <summary>
        /// 설정 값 : Pole
        /// </summary>
        public const string POLE = "Pole";
        /// <summary>
        /// 설정 값 : U
        /// </summary>
        public const string U = "U";
        /// <summary>
        /// 설정 값 : Pole(U)
        /// </summary>
        public const string POLE_U = "Pole(U)";
        /// <summary>
        /// 설정 값 : Hanging
        /// </summary>
        public const string HANGING = "Hanging";
        /// <summary>
        /// 설정 값 : Self
        /// </summary>
        public const string SELF = "Self";
        /// <summary>
        /// 설정 값 : Double Body
        /// </summary>
        public const string DOUBLE_BODY = "Double Body";

        //CL3000
        /// <summary>
        /// 설정 값 : CL3000_Bench
        /// </summary>
        public const string CL3000_BENCH = "CL3000_Bench";

        //CL5200
        /// <summary>
        /// 설정 값 : Bench 9x6
        /// </summary>
        public const string CL5200_BENCH_9X6 = "Bench 9x6";

        /// <summary>
        /// 설정 값 : Hanging 12x6
        /// </summary>
        public const string CL5200N_HANGING_12X6 = "Hanging 12x6";
        
        //CL7200
        /// <summary>
        /// 설정 값 : Self100
        /// </summary>
        public const string SELF100 = "Self100";

        /// <summary>
        /// 설정 값 : Self 6x3
        /// </summary>
        public const string CL7200_SELF_6X3 = "Self 6x3";
        /// <summary>
        /// 설정 값 : Self 7x4
        /// </summary>
        public const string CL7200_SELF_7X4 = "Self 7x4";
        /// <summary>
        /// 설정 값 : Self 8x5
        /// </summary>
        public const string CL7200_SELF_8X5 = "Self 8x5";
        /// <summary>
        /// 설정 값 : Self 9x6
        /// </summary>
        public const string CL7200_SELF_9X6 = "Self 9x6";
        /// <summary>
        /// 설정 값 : ALPHABET 8x4
        /// </summary>
        public const string CL7200_ALPHABET_8X4 = "ALPHABET 8x4";
        
        //CL8000
        /// <summary>
        /// 설정 값 : CL8000 Self 1x1
        /// </summary>
        public const string CL8000_SELF_1X1 = "CL8000 Self 1x1";
        /// <summary>
        /// 설정 값 : CL8000 Self 2x1
        /// </summary>
        public const string CL8000_SELF_2X1 = "CL8000 Self 2x1";
        /// <summary>
        /// 설정 값 : CL8000 Self 3x2
        /// </summary>
        public const string CL8000_SELF_3X2 = "CL8000 Self 3x2";
        /// <summary>
        /// 설정 값 : CL8000 Self 4x2
        /// </summary>
        public const string CL8000_SELF_4X2 = "CL8000 Self 4x2";
        /// <summary>
        /// 설정 값 : CL8000 Self 5x3
        /// </summary>
        public const string CL8000_SELF_5X3 = "CL8000 Self 5x3";
        /// <summary>
        /// 설정 값 : CL8000 Self 6x3
        /// </summary>
        public const string CL8000_SELF_6X3 = "CL8000 Self 6x3";
        /// <summary>
        /// 설정 값 : CL8000 Self 7x4
        /// </summary>
        public const string CL8000_SELF_7X4 = "CL8000 Self 7x4";
        /// <summary>
        /// 설정 값 : CL8000 Self 8x5
        /// </summary>
        public const string CL8000_SELF_8X5 = "CL8000 Self 8x5";
        /// <summary>
        /// 설정 값 : Standard
        /// </summary>
        public const string CL8000_STANDARD = "Standard";
        /// <summary>
        /// 설정 값 : Standard 15in fixed 8x6
        /// </summary>
        public const string CL8000_STANDARD_15IN_FIXED_8x6 = "Standard 15in fixed 8x6";
        /// <summary>
        /// 설정 값 : Standard 15in fixed 7x5
        /// </summary>
        public const string CL8000_STANDARD_15IN_FIXED_7x5 = "Standard 15in fixed 7x5";
        /// <summary>
        /// 설정 값 : Standard 15in fixed 5x4
        /// </summary>
        public const string CL8000_STANDARD_15IN_FIXED_5x4 = "Standard 15in fixed 5x4";
        /// <summary>
        /// 설정 값 : Standard 15in fixed 4x3
        /// </summary>
        public const string CL8000_STANDARD_15IN_FIXED_4x3 = "Standard 15in fixed 4x3";
        /// <summary>
        /// 설정 값 : Standard 15in fixed 3x2
        /// </summary>
        public const string CL8000_STANDARD_15IN_FIXED_3x2 = "Standard 15in fixed 3x2";
        /// <summary>
        /// 설정 값 : Standard 15in full 11x7
        /// </summary>
        public const string CL8000_STANDARD_15IN_FULL_11x7 = "Standard 15in full 11x7";
        /// <summary>
        /// 설정 값 : Standard 15in full 9x6
        /// </summary>
        public const string CL8000_STANDARD_15IN_FULL_9x6 = "Standard 15in full 9x6";
        /// <summary>
        /// 설정 값 : Standard 15in full 7x4
        /// </summary>
        public const string CL8000_STANDARD_15IN_FULL_7x4 = "Standard 15in full 7x4";
        /// <summary>
        /// 설정 값 : Standard 15in full 5x3
        /// </summary>
        public const string CL8000_STANDARD_15IN_FULL_5x3 = "Standard 15in full 5x3";
        /// <summary>
        /// 설정 값 : Standard 15in full 4x2
        /// </summary>
        public const string CL8000_STANDARD_15IN_FULL_4x2 = "Standard 15in full 4x2";
        /// <summary>
        /// 설정 값 : Standard 10in fixed 5x6
        /// </summary>
        public const string CL8000_STANDARD_10IN_FIXED_5x6 = "Standard 10in fixed 5x6";
        /// <summary>
        /// 설정 값 : Standard 10in fixed 4x5
        /// </summary>
        public const string CL8000_STANDARD_10IN_FIXED_4x5 = "Standard 10in fixed 4x5";
        /// <summary>
        /// 설정 값 : Standard 10in fixed 3x3
        /// </summary>
        public const string CL8000_STANDARD_10IN_FIXED_3x3 = "Standard 10in fixed 3x3";
        /// <summary>
        /// 설정 값 : Standard 10in fixed 2x2
        /// </summary>
        public const string CL8000_STANDARD_10IN_FIXED_2x2 = "Standard 10in fixed 2x2";
        /// <summary>
        /// 설정 값 : Standard 10in full 8x6
        /// </summary>
        public const string CL8000_STANDARD_10IN_FULL_8x6 = "Standard 10in full 8x6";
        /// <summary>
        /// 설정 값 : Standard 10in full 7x5
        /// </summary>
        public const string CL8000_STANDARD_10IN_FULL_7x5 = "Standard 10in full 7x5";
        /// <summary>
        /// 설정 값 : Standard 10in full 6x4
        /// </summary>
        public const string CL8000_STANDARD_10IN_FULL_6x4 = "Standard 10in full 6x4";
        /// <summary>
        /// 설정 값 : Standard 10in full 5x4
        /// </summary>
        public const string CL8000_STANDARD_10IN_FULL_5x4 = "Standard 10in full 5x4";
        /// <summary>
        /// 설정 값 : Standard 10in full 4x3
        /// </summary>
        public const string CL8000_STANDARD_10IN_FULL_4x3 = "Standard 10in full 4x3";
        /// <summary>
        /// 설정 값 : Standard 10in full 3x2
        /// </summary>
        public const string CL8000_STANDARD_10IN_FULL_3x2 = "Standard 10in full 3x2";
        /// <summary>
        /// 설정 값 : CL8000 15inch Extended Type 7x5.
        /// </summary>
        public const string CL8000_15INCH_EXTENDED_TYPE_7x5 = "CL8000 15inch Extended Type 7x5";
        /// <summary>
        /// 설정 값 : CL8000 15inch Extended Type 6x4.
        /// </summary>
        public const string CL8000_15INCH_EXTENDED_TYPE_6x4 = "CL8000 15inch Extended Type 6x4";
        /// <summary>
        /// 설정 값 : CL8000 15inch Extended Type 5x3.
        /// </summary>
        public const string CL8000_15INCH_EXTENDED_TYPE_5x3 = "CL8000 15inch Extended Type 5x3";
        /// <summary>
        /// 설정 값 : CL8000 15inch Extended Type 4x2.
        /// </summary>
        public const string CL8000_15INCH_EXTENDED_TYPE_4x2 = "CL8000 15inch Extended Type 4x2";
        /// <summary>
        /// 설정 값 : CL8000 10inch Extended Type 5x4.
        /// </summary>
        public const string CL8000_10INCH_EXTENDED_TYPE_5x4 = "CL8000 10inch Extended Type 5x4";
        /// <summary>
        /// 설정 값 : CL8000 10inch Extended Type 4x4.
        /// </summary>
        public const string CL8000_10INCH_EXTENDED_TYPE_4x4 = "CL8000 10inch Extended Type 4x4";
        /// <summary>
        /// 설정 값 : CL8000 10inch Extended Type 3x3.
        /// </summary>
        public const string CL8000_10INCH_EXTENDED_TYPE_3x3 = "CL8000 10inch Extended Type 3x3";
        /// <summary>
        /// 설정 값 : CL8000 10inch Extended Type 3x2.
        /// </summary>
        public const string CL8000_10INCH_EXTENDED_TYPE_3x2 = "CL8000 10inch Extended Type 3x2";
    }
}
