/*
 * Defines the smaller scale record types, all on the same pattern as Plu: public data fields, Code
 * and Name constants returned by GetCode and GetName, a fixed version "1.0", and a per-instance
 * sub-data number set through SetSubData. Most codes come from Data.Kind, but
 * Upload_Label_info_8000, Parameter8000, PriceCorrection, SparSaleScreenSetting, KeyPadSize and
 * TTFFont use literal numbers, so a Data.Kind change does not move them and a clash with a Kind
 * number would not be caught by the compiler. None of the classes has a constructor: fields start
 * null or 0, except the byte arrays in SparSaleScreenSetting and DateInfo, which are allocated at
 * fixed sizes when the object is created.
 */
using System;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {
            /// <summary>
            ///  DEPART 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Depart : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    // Every instance returns the DEPART kind whatever its nNo, so the code names
                    // the record type, not a particular department.
                    return Depart.Code;
                }

                public string GetName()
                {
                    return Depart.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

                public int GetSubData()
                {
                    // Zero until SetSubData is called; the value is only stored and returned,
                    // never checked.
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)Data.Kind.DEPART;
                public const string Name = "DEPART";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// UInt32 here, while Plu keeps its department reference as UInt16 nDepart, so a
                /// department number above 65535 cannot be copied into a PLU without being cut
                /// down.
                /// </summary>
                public UInt32 nNo;
                public string strName;
                public UInt32 nSpeedKey;
                #endregion property(ies)
            }

            /// <summary>
            ///  GROUP 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Group : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    // Like every record here, the answer depends only on the class, so two Group
                    // instances with different numbers report the same code.
                    return Group.Code;
                }

                public string GetName()
                {
                    return Group.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                public const int Code = (int)Data.Kind.GROUP;
                public const string Name = "GROUP";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// Stored as UInt32, but Plu.nGroup is UInt16, the same width gap as between
                /// Depart.nNo and Plu.nDepart.
                /// </summary>
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  TAX 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Tax : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    // Taken from Data.Kind.TAX, so it follows any renumbering of that Kind entry.
                    return Tax.Code;
                }

                public string GetName()
                {
                    return Tax.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                public const int Code = (int)Data.Kind.TAX;
                public const string Name = "TAX";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                /// <summary>
                /// nType and nValue are kept as raw numbers; this class neither limits nType to
                /// known kinds nor scales nValue, so any meaning of the value comes from the code
                /// that reads it.
                /// </summary>
                public UInt16 nType;
                public UInt32 nValue;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  SALE_MSG 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class SaleMsg : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return SaleMsg.Code;
                }

                public string GetName()
                {
                    return SaleMsg.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                public const int Code = (int)Data.Kind.SALE_MSG;
                public const string Name = "SALE_MSG";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// Plu.nSaleMSG refers to sale messages as UInt16, narrower than this UInt32
                /// number, so only numbers up to 65535 can be referenced from a PLU.
                /// </summary>
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  ORIGIN 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Origin : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return Origin.Code;
                }

                public string GetName()
                {
                    return Origin.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                public const int Code = (int)Data.Kind.ORIGIN;
                public const string Name = "ORIGIN";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// Same width gap as above: Plu.nOrigin is UInt16 while this number is UInt32.
                /// </summary>
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  BARCODE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Barcode : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return Barcode.Code;
                }

                public string GetName()
                {
                    return Barcode.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                public const int Code = (int)Data.Kind.BARCODE;
                public const string Name = "BARCODE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                /// <summary>
                /// nType, nFormatNo and strFormat are independent fields; nothing here keeps
                /// strFormat consistent with nType or nFormatNo.
                /// </summary>
                public UInt16 nType;
                public UInt32 nFormatNo;
                public string strFormat;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  PLU_IMAGE_NAME 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Plu_ImageName : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return Plu_ImageName.Code;
                }

                public string GetName()
                {
                    return Plu_ImageName.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// The kind is PLU_IMAGE_NAME_ONLY while the Name text is "PLU_IMAGE_NAME", so the
                /// reported name does not match the Kind member name and cannot be used to look it
                /// up.
                /// </summary>
                public const int Code = (int)Data.Kind.PLU_IMAGE_NAME_ONLY;
                public const string Name = "PLU_IMAGE_NAME";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// Same types as Plu.nDepart and Plu.nPLU, so a department/PLU pair moves between
                /// the two records without casts.
                /// </summary>
                public UInt16 nDepart;
                public UInt32 nPLU;
                /// <summary>
                /// Only the picture file name is carried, not the Plu.nPicture number.
                /// </summary>
                public string strPictureFile;
                #endregion property(ies)
            }

            /// <summary>
            ///  8000 라벨 업로드 정보 <see cref="Data.Structure"/>
            /// </summary>
            public class Upload_Label_info_8000 : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return Upload_Label_info_8000.Code;
                }

                public string GetName()
                {
                    return Upload_Label_info_8000.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// As a literal, this value is not updated if Data.Kind is renumbered, and a
                /// duplicate with a Kind number would still compile.
                /// </summary>
                public const int Code = 302;     // no Data.Kind number: next to LABEL_5X_JR
                public const string Name = "LABEL_INFO_8000";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                /// <summary>
                /// Name text only; the record holds no label contents or size.
                /// </summary>
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  PARAMETER_8000 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Parameter8000 : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return Parameter8000.Code;
                }

                public string GetName()
                {
                    return Parameter8000.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// Literal code outside Data.Kind, like the 1025 and 1026 codes further down;
                /// keeping these numbers distinct is left to whoever adds a new one.
                /// </summary>
                public const int Code = 1024;    // no Data.Kind number
                public const string Name = "PARAMETER_8000";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nId;
                public UInt32 nNo;
                /// <summary>
                /// The value is held as a string whatever setting it belongs to, so turning it into
                /// a number is left to the code that reads or writes it.
                /// </summary>
                public string strValue;
                public string strMenu;
                public string strCaption;
                /// <summary>
                /// Only a flag carried with the record; nothing in this class acts on it.
                /// </summary>
                public bool blRebootScale;
                #endregion property(ies)
            }

            /// <summary>
            ///  PRICE_CORRECTION 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class PriceCorrection : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return PriceCorrection.Code;
                }

                public string GetName()
                {
                    return PriceCorrection.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// Literal code directly after Parameter8000's 1024.
                /// </summary>
                public const int Code = 1025;    // no Data.Kind number
                public const string Name = "PRICE_CORRECTION";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// nCode is a data field separate from the class constant Code; setting it does not
                /// change what GetCode returns.
                /// </summary>
                public UInt32 nCode;
                public UInt32 nNo;
                public UInt32 nPrice;
                public string strKeyName;
                /// <summary>
                /// Unsigned, so a negative wait time cannot be stored; the class gives no unit.
                /// </summary>
                public UInt32 nWaitTime;
                #endregion property(ies)
            }

            /// <summary>
            ///  SPAR_SALE_SCREEN_SETTING 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class SparSaleScreenSetting : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return SparSaleScreenSetting.Code;
                }

                public string GetName()
                {
                    return SparSaleScreenSetting.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// Literal code outside Data.Kind, so it does not move with that enumeration.
                /// </summary>
                public const int Code = 96;      // no Data.Kind number
                public const string Name = "SPAR_SALE_SCREEN_SETTING";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nId;
                public UInt32 nNo;
                /// <summary>
                /// Numeric settings are kept as UInt32 without range checks; any value from 0 to
                /// 4294967295 is accepted.
                /// </summary>
                public UInt32 nPeriodType;
                public UInt32 nFontSize;
                public string strSalePhrase;
                public string strAdvertisePhrase;
                /// <summary>
                /// Both date arrays are allocated with SCROLLMSG_MAX_DATE bytes when the object is
                /// created, so they are not null unless reassigned; replacing one with an array of
                /// another length is not prevented here.
                /// </summary>
                public byte[] arrStartDate = new byte[(int)SCROLLMSG_DATE.SCROLLMSG_MAX_DATE];
                public byte[] arrEndDate = new byte[(int)SCROLLMSG_DATE.SCROLLMSG_MAX_DATE];
                #endregion property(ies)
            }

            /// <summary>
            ///  KEYPAD_SIZE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class KeyPadSize : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return KeyPadSize.Code;
                }

                public string GetName()
                {
                    return KeyPadSize.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// Literal code outside Data.Kind, like the other 8000-series records.
                /// </summary>
                public const int Code = 4003;    // no Data.Kind number
                public const string Name = "KEYPAD_SIZE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                /// <summary>
                /// Row and column counts are signed int, unlike the unsigned numbers in the other
                /// records, so negative values are accepted here.
                /// </summary>
                public int nRow;
                public int nCol;
                #endregion property(ies)
            }

            /// <summary>
            ///  DATE_INFO 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class DateInfo : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return DateInfo.Code;
                }

                public string GetName()
                {
                    return DateInfo.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// One of the codes taken from Data.Kind, so it follows that enumeration.
                /// </summary>
                public const int Code = (int)Data.Kind.DATE_INFO;
                public const string Name = "DATE_INFO";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// The six-byte arrSystemDate below is allocated at construction; each of its parts
                /// is one byte, so no part can hold a value above 255.
                /// </summary>
                public UInt32 nNo;
                // year, month, day, hour, minute, second
                public byte[] arrSystemDate = new byte[6];
                #endregion property(ies)
            }

            /// <summary>
            ///  TTF_FONT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class TTFFont : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    return TTFFont.Code;
                }

                public string GetName()
                {
                    return TTFFont.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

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
                /// Literal code directly after PriceCorrection's 1025.
                /// </summary>
                public const int Code = 1026;    // no Data.Kind number
                public const string Name = "TTF_FONT";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// Font number and name are independent fields; nothing here checks that
                /// strFontName belongs to nFontNo.
                /// </summary>
                public UInt32 nFontNo;
                public string strFontName;
                #endregion property(ies)
            }
        }
    }
}
