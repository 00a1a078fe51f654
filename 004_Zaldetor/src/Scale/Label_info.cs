/*
 * Holds one label form for sending to a scale: the form's identity and size, a 4 KB layout buffer,
 * send progress counters, bitmap entries and the CL5000J field layout. Label_info implements
 * Data.IData with the LABEL_INFO code and keeps whatever sub data it is given. Label_Info_5000J
 * fills each of its field arrays with new objects, so fields can be written directly by index.
 */
using System;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {
            /// <summary>
            ///  LABEL_INFO 구조체 (라벨 폼 전송 정보) <see cref="Data.Structure"/>
            /// </summary>
            public class Label_info : Data.IData
            {
                #region action(s)
                /// <summary>
                /// Returns the constant Code, so every instance reports the same structure code.
                /// </summary>
                public int GetCode()
                {
                    return Label_info.Code;
                }

                public string GetName()
                {
                    return Label_info.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// Returns 0 until SetSubData stores another value.
                /// </summary>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// The Data.Kind value, cast to int so it can be a const and be returned by
                /// GetCode.
                /// </summary>
                public const int Code = (int)Data.Kind.LABEL_INFO;
                public const string Name = "LABEL_INFO";

                // 5000J 라벨 레이아웃 블록 크기
                public const int LABEL_DATA_SIZE = 4 * 1024;
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public string strFormName;
                public int nFormNumber;
                public int nFormSize;
                public int nLabelWidth;
                public int nLabelHeight;
                public int nDataOffset;

                // 전송 진행 상태
                public int nSendSection;
                /// <summary>
                /// Together with nSendSection and nSentImageNum, these fields start at 0 for each
                /// new instance.
                /// </summary>
                public int nSentCountInSection;
                public int nSentImageNum;

                /// <summary>
                /// Each instance allocates 4 * 1024 = 4096 bytes, all zero, even when no layout is
                /// written.
                /// </summary>
                public byte[] arrLabelData = new byte[LABEL_DATA_SIZE];
                // 라벨 폼 객체 (코덱의 LabelForm)
                public object clLabelForm;
                /// <summary>
                /// Left null, unlike arrLabelData and clLabel_Info_5000J, so assign it before
                /// indexing.
                /// </summary>
                public Bitmap_info[] arrBitmapInfo;
                public Label_Info_5000J clLabel_Info_5000J = new Label_Info_5000J();
                #endregion property(ies)
            }

            /// <summary>
            /// 라벨 이미지 한 개의 위치와 크기
            /// </summary>
            public class Bitmap_info
            {
                public int nImageID;
                public int nImageAddr;
                public int nImageSize;
                public int nImageWidth;
                public int nImageHeight;
            }

            /// <summary>
            /// CL5000J 라벨 레이아웃: 문자열, 바코드, 선/사각형, 이미지 필드
            /// </summary>
            public class Label_Info_5000J
            {
                // 문자열 80 (75 + 바코드 번호는 바코드 문자), 바코드 5, 선 15, 이미지 5
                public const int STR_FIELD_COUNT = 80;
                /// <summary>
                /// These counts size the four arrays below: 80 string fields, 5 barcode fields, 15
                /// line fields and 5 image fields.
                /// </summary>
                public const int BAR_FIELD_COUNT = 5;
                public const int LINE_FIELD_COUNT = 15;
                public const int BMP_FIELD_COUNT = 5;

                public string cName;
                public int nWidth;
                public int nHeight;

                /// <summary>
                /// NewArray creates every element, so arrStrField[i] and the entries of the other
                /// arrays are never null after construction.
                /// </summary>
                public Label_StrField_5000J[] arrStrField = NewArray<Label_StrField_5000J>(STR_FIELD_COUNT);
                public Label_BarField_5000J[] arrBarField = NewArray<Label_BarField_5000J>(BAR_FIELD_COUNT);
                public Label_LineField_5000J[] arrLineField = NewArray<Label_LineField_5000J>(LINE_FIELD_COUNT);
                public Label_BmpField_5000J[] arrBmpField = NewArray<Label_BmpField_5000J>(BMP_FIELD_COUNT);

                /// <summary>
                /// The new() constraint lets the method create each element. The result has nCount
                /// non-null entries. An nCount of 0 gives an empty array, and a negative nCount
                /// throws OverflowException when the array is created.
                /// </summary>
                private static T[] NewArray<T>(int nCount) where T : new()
                {
                    T[] arr = new T[nCount];
                    for (int i = 0; i < nCount; i++)
                        arr[i] = new T();
                    return arr;
                }
            }

            public class Label_StrField_5000J
            {
                public int sx;
                public int sy;
                public byte Id1;
                public byte Id2;
                public int nStrWidth;
                public int nStrHeight;
                public byte nStrRot;
                public byte nChRot;
                public byte nLineSp;
                public byte nJustification;
                public byte DoubleStrikeout;
                public byte nInterChsp;
                public byte nTypeFace;
                public byte nMagx;
                public byte nMagy;
                public byte nStrMirx;
                public byte nWordWrap;
                public byte nStrType;
                public byte nAutoShrinkx;
                public byte nVcentering;
                public bool nEnableExpandByte;
                public byte nUseFixedWidth;
                public int StrLength;
                public int Option;
                public bool nStrExistField;
                /// <summary>
                /// Each string field gets its own 4-byte reserved block, all zero.
                /// </summary>
                public byte[] nReserved = new byte[4];
            }

            public class Label_BarField_5000J
            {
                public byte nBarType;
                public int nBarRot;
                public int nBx;
                public int nBy;
                public int nBarHeight;
                public int nFullHeight;
                public int nCharHeight;
                public byte nBarWidthMag;
                public byte nBearerBarWidth;
                public byte nCheckType;
                public byte nBarHriPos;
                public byte nPrtHri;
                public byte nPrtCheckHri;
                public byte nPrtStartStopHri;
                public byte nUseOcrb;
                public byte nGuard;
                public bool nBarExistField;
                /// <summary>
                /// Each barcode field gets its own 10-byte reserved block, all zero.
                /// </summary>
                public byte[] nReserved = new byte[10];
            }

            public class Label_LineField_5000J
            {
                public byte nType;
                public byte nBw;
                public int x1;
                public int y1;
                public int x2;
                public int y2;
                public byte nW;
                public bool nLineRectExistField;
                /// <summary>
                /// Each line field gets its own 4-byte reserved block, all zero.
                /// </summary>
                public byte[] nReserved = new byte[4];
            }

            public class Label_BmpField_5000J
            {
                public int nX;
                public int nY;
                public int nNo;
                public bool nBmpExistField;
                /// <summary>
                /// Each image field gets its own 10-byte reserved block, all zero.
                /// </summary>
                public byte[] nReserved = new byte[10];
            }
        }
    }
}
