/*
 * Declares plain data holders nested in Data.Structure, each implementing IData. They cover report
 * totals (clerk, PLU, non-PLU, group, department, hourly, tax), report delete and start-time
 * records, discount, trace, parameter, reboot, command and weight messages, and four transaction
 * record layouts. Every holder pairs a constant Code and Name, returned by GetCode and GetName,
 * with public fields and a private sub-data integer written by SetSubData and read by GetSubData.
 * Only Parameter_and_menu has logic: it looks IDs up in 16-bit keyed tables. CL5000JrHeader
 * gathers single-character constants, and ISeq declares index-based access.
 */
using System;
using System.Collections.Generic;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        /// <summary>
        /// 데이타 구조
        /// </summary>
        public partial class Structure
        {

            /// <summary>
            /// Holds one clerk report row: reset and current date and time as three-byte arrays,
            /// the common header fields, and integer totals grouped by prefix. Code 62 identifies
            /// the holder through IData; ReportID_CL5000, 7 here, is a separate number kept
            /// alongside it.
            /// </summary>
            public class Report_clerk : IData
            {
                /// <summary>
                /// Code and Name are const, so any caller compiled against them embeds the literal
                /// value; changing one requires rebuilding those callers, not just this assembly.
                /// </summary>
                public const int Code = 62;
                public const string Name = "REPORT_CLERK";
                /// <summary>
                /// Seven report classes carry this constant, using the values 2 through 8 with no
                /// two alike; Report_delete and Report_StartTime have none.
                /// </summary>
                public const int ReportID_CL5000 = 7;

                /// <summary>
                /// Reachable only through SetSubData and GetSubData, and 0 for a new instance.
                /// IData exposes only the getter, so setting it needs the concrete type.
                /// </summary>
                private int m_nSubDataType;

                /// <summary>
                /// Each date and time array is allocated with three zero bytes per instance. The
                /// fields are public and writable, so a caller can replace an array with one of
                /// another length, and an Array.Copy past index 2 of the original throws.
                /// </summary>
                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];

                /// <summary>
                /// nNo, strName and nPeriodType open most holders in this file; strName stays null
                /// until assigned.
                /// </summary>
                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nScaleID;
                public int nScaleMode;
                public int nClerk;
                public int nKCash;
                public int nAmount;
                /// <summary>
                /// From nAmount on, each prefix comes as a group of four ints (value, Count,
                /// Weight, Qty), all signed 32-bit and 0 until set, so a total above 2147483647
                /// cannot be held.
                /// </summary>
                public int nAmountCount;
                public int nAmountWeight;
                public int nAmountQty;
                public int nVoid;
                public int nVoidCount;
                public int nVoidWeight;
                public int nVoidQty;
                public int nRepack;
                public int nRepackCount;
                public int nRepackWeight;
                public int nRepackQty;
                public int nOverride;
                public int nOverrideCount;
                public int nOverrideWeight;
                public int nOverrideQty;
                public int nDiscount;
                public int nDiscountCount;
                public int nDiscountWeight;
                public int nDiscountQty;
                public int nPrepack;
                public int nPrepackCount;
                public int nPrepackWeight;
                public int nPrepackQty;
                public int nReturn;
                public int nReturnCount;
                public int nReturnWeight;
                public int nReturnQty;
                public int nPCash;
                public int nPCashCount;
                public int nPCashWeight;
                public int nPCashQty;
                public int nPPin;
                public int nPPinCount;
                public int nPPinWeight;
                public int nPPinQty;
                public int nPCheck;
                public int nPCheckCount;
                public int nPCheckWeight;
                public int nPCheckQty;
                public int nPCredit;
                public int nPCreditCount;
                public int nPCreditWeight;
                public int nPCreditQty;
                public int nPNote;
                public int nPNoteCount;
                public int nPNoteWeight;
                public int nPNoteQty;
                public int nPCoupon;
                public int nPCouponCount;
                public int nPCouponWeight;
                public int nPCouponQty;
                public int nPBonus;
                public int nPBonusCount;
                public int nPBonusWeight;
                public int nPBonusQty;
                public int nPCreditSale;
                public int nPCreditSaleCount;
                public int nPCreditSaleWeight;
                public int nPCreditSaleQty;
                public int nChange;
                public int nChangeCount;
                public int nChangeWeight;
                public int nChangeQty;
                public int nNegative;
                public int nNegativeCount;
                public int nNegativeWeight;
                public int nNegativeQty;

                /// <summary>
                /// A single int with no Count/Weight/Qty companions, unlike the grouped totals
                /// above it.
                /// </summary>
                public int nCdOpen;

                #region Interface Implementation
                /// <summary>
                /// Returns the const, so every instance reports 62 whatever its fields hold; the
                /// value identifies the class, not the row.
                /// </summary>
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
                }

                /// <summary>
                /// Returns a literal, not a field. Every report, command, weight and message holder
                /// here returns "1.0", while the four transaction records return "1.6.0".
                /// </summary>
                public string GetVersion()
                {
                    return "1.0";
                }

                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// Stores the value as given with no range check; negatives and zero are kept
                /// unchanged.
                /// </summary>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion
            }

            /// <summary>
            /// PLU report row: the same date, time and header fields as the clerk report, then
            /// department, PLU number and type, and Price/Count/Weight/PCS groups for label,
            /// prepack and sale, ending with nTax.
            /// </summary>
            public class Report_plu : IData
            {
                public const int Code = 63;
                public const string Name = "REPORT_PLU";
                public const int ReportID_CL5000 = 2;

                private int m_nSubDataType;

                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];

                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nScaleID;

                public int nDeptNo;
                public int nPluNo;
                public int nPluType;
                /// <summary>
                /// nTotalCount is stored independently and is not computed from the label, prepack
                /// or sale counts anywhere in this class.
                /// </summary>
                public int nTotalCount;
                public int nLabelPrice;
                public int nLabelCount;
                public int nLabelWeight;
                public int nLabelPCS;
                public int nPrepackPrice;
                public int nPrepackCount;
                public int nPrepackWeight;
                public int nPrepackPCS;
                public int nSalePrice;
                public int nSaleCount;
                public int nSaleWeight;
                public int nSalePCS;
                public int nTax;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// The smallest report row. It holds only reset date and time and the three common
            /// header fields, with no current date/time arrays and no nScaleID, unlike the other
            /// classes that carry ReportID_CL5000.
            /// </summary>
            public class Report_nonplu : IData
            {
                public const int Code = 64;
                public const string Name = "REPORT_NONPLU";
                public const int ReportID_CL5000 = 3;

                private int m_nSubDataType;

                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];

                /* NON PLU Data */
                public int nNo;
                public string strName;
                public int nPeriodType;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Group report row: header fields and nScaleID, then the group number and Amount and
            /// Prepack groups of four.
            /// </summary>
            public class Report_group : IData
            {
                public const int Code = 65;
                public const string Name = "REPORT_GROUP";
                public const int ReportID_CL5000 = 4;

                private int m_nSubDataType;

                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];

                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nScaleID;

                public int nGroupNo;
                public int nAmount;
                public int nAmountCount;
                public int nAmountWeight;
                public int nAmountQty;
                public int nPrepack;
                public int nPrepackCount;
                public int nPrepackWeight;
                public int nPrepackQty;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Department report row with Amount, Prepack and Return groups of four. nScaleID is
            /// declared after the totals rather than beside the header fields as in the other
            /// reports.
            /// </summary>
            public class Report_depart : IData
            {
                public const int Code = 66;
                public const string Name = "REPORT_DEPART";
                public const int ReportID_CL5000 = 5;

                private int m_nSubDataType;

                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];

                public int nNo;
                public string strName;
                public int nPeriodType;

                public int nDeptNo;
                public int nAmount;
                public int nAmountCount;
                public int nAmountWeight;
                public int nAmountQty;
                public int nPrepack;
                public int nPrepackCount;
                public int nPrepackWeight;
                public int nPrepackQty;
                public int nReturn;
                public int nReturnCount;
                public int nReturnWeight;
                public int nReturnQty;
                public int nScaleID;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Hourly report row keyed by nHour, with the same Amount and Prepack groups as the
            /// group report.
            /// </summary>
            public class Report_hourly : IData
            {
                public const int Code = 67;
                public const string Name = "REPORT_HOURLY";
                public const int ReportID_CL5000 = 6;

                private int m_nSubDataType;

                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];

                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nScaleID;

                public int nHour;
                public int nAmount;
                public int nAmountCount;
                public int nAmountWeight;
                public int nAmountQty;
                public int nPrepack;
                public int nPrepackCount;
                public int nPrepackWeight;
                public int nPrepackQty;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Tax report row: header fields, a main version number, a sale count, weight, piece
            /// and price totals, and three tax arrays.
            /// </summary>
            public class Report_tax : IData
            {
                public const int Code = 68;
                public const string Name = "REPORT_TAX";
                public const int ReportID_CL5000 = 8;

                private int m_nSubDataType;

                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];

                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nScaleID;

                public int nScaleMainVersion;
                public int nSaleCount;

                public int nWeight;
                public int nPcs;
                public int nPrice;

                /// <summary>
                /// Three ten-element arrays allocated per instance and zero-filled. Valid indexes
                /// are 0 to 9, and index 10 throws IndexOutOfRangeException.
                /// </summary>
                public int[] arrTaxType = new int[10];
                public int[] arrTaxRate = new int[10];
                public int[] arrTaxPrice = new int[10];

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Has no ReportID_CL5000 and no totals. Its fields are the common header, nPart,
            /// nStartNo, nEndNo and the reset date and time, declared after the numbers rather than
            /// first.
            /// </summary>
            public class Report_delete : IData
            {
                public const int Code = 69;
                public const string Name = "REPORT_DELETE";

                private int m_nSubDataType;

                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nPart;
                public int nStartNo;
                public int nEndNo;
                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Code 102 holder with only reset date and time and a number. nNo is UInt32 here while
            /// the report rows use int, so copying between them needs an explicit cast.
            /// </summary>
            public class Report_StartTime : IData
            {
                public const int Code = 102;
                public const string Name = "REPORT_STARTTIME";

                private int m_nSubDataType;
                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];

                public UInt32 nNo;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Global_discount, Ktrace_and_harmful and Reboot_scale share one shape (nCommState, an
            /// unsigned nNo and strName) and differ only in Code and Name.
            /// </summary>
            public class Global_discount : IData
            {
                public const int Code = 150;
                public const string Name = "GLOBAL_DISCOUNT";

                private int m_nSubDataType;

                /// <summary>
                /// A plain int with no enum behind it, 0 on a new instance; any value is stored
                /// unchanged.
                /// </summary>
                public int nCommState;
                public UInt32 nNo;
                public string strName;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Same fields as Global_discount under Code 200; GetName returns "KTRACE_AND_HARMFUL".
            /// </summary>
            public class Ktrace_and_harmful : IData
            {
                public const int Code = 200;
                public const string Name = "KTRACE_AND_HARMFUL";

                private int m_nSubDataType;

                public int nCommState;
                public UInt32 nNo;
                public string strName;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Parameter message: an ID in nNo, a value of any type in obValue and a reboot flag.
            /// Its static tables answer whether an ID is known and whether its value is text.
            /// </summary>
            public class Parameter_and_menu : IData
            {
                public const int Code = 1004;
                public const string Name = "PARAMETER";

                private int m_nSubDataType;

                public int nCommState;
                /// <summary>
                /// UInt32 like the uint parameter of ContainsParameter and IsStringTypeParam, so
                /// nNo can be passed to both without a cast.
                /// </summary>
                public UInt32 nNo;
                public string strName;
                /// <summary>
                /// False on a new instance; nothing in this class sets it.
                /// </summary>
                public Boolean blRebootScale;

                /// <summary>
                /// Values match the byte kept in PARAMETER_DATA.bBitFlag, which IsStringTypeParam
                /// compares after casting each member to Byte. Numbering starts at 1, so a flag of
                /// 0 matches no member.
                /// </summary>
                public enum PARAM_TYPE
                {
                    Type_8 = 1,
                    Type_16 = 2,
                    Type_String = 3,
                    Type_Mask = 4,
                    Type_32 = 5,
                };
                /// <summary>
                /// Holds a boxed value, so a reader must unbox to the exact stored type: a boxed
                /// Int32 cannot be unboxed directly as UInt16.
                /// </summary>
                public Object obValue;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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

                /*
                 * Parameter & Option List
                 */
                public static bool ContainsParameter(uint nID)
                {
                    // Checks the parameter table first, then the menu table. In the default
                    // unchecked context the (ushort) cast keeps only the low 16 bits, so 65541 is
                    // looked up as 5.
                    return (dicParameterList.ContainsKey((ushort)nID)) || (dicMenuList.ContainsKey((ushort)nID));
                }

                /// <summary>
                /// Looks the ID up in the parameter table alone, with the same 16-bit narrowing,
                /// and reads no instance field.
                /// </summary>
                public bool IsStringTypeParam(uint nID)
                {
                    Boolean blResult = false;
                    // Call ContainsParameter first: this indexer lookup has no fallback for an ID
                    // missing from the table. paramData is a copy of the struct, so changing it
                    // does not touch the table entry.
                    PARAMETER_DATA paramData = dicParameterList[(ushort)nID];
                    // Only Type_String (3) yields true. Type_8, Type_16, Type_32, Type_Mask and
                    // any unlisted flag leave blResult false, so a flag of 4 returns false.
                    switch (paramData.bBitFlag)
                    {
                        case (Byte)PARAM_TYPE.Type_8:
                            {
                                blResult = false;
                                break;
                            }
                        case (Byte)PARAM_TYPE.Type_16:
                            {
                                blResult = false;
                                break;
                            }
                        case (Byte)PARAM_TYPE.Type_32:
                            {
                                blResult = false;
                                break;
                            }
                        case (Byte)PARAM_TYPE.Type_String:
                            {
                                blResult = true;
                                break;
                            }

                    }
                    return blResult;
                }
                #endregion
            }

            /// <summary>
            /// GetName returns "OTHER_COMMAND", not a name based on the class, so lookups by name
            /// must use that string; Code is 1005.
            /// </summary>
            public class Reboot_scale : IData
            {
                public const int Code = 1005;
                public const string Name = "OTHER_COMMAND";

                private int m_nSubDataType;

                public int nCommState;
                public UInt32 nNo;
                public string strName;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Value-type descriptor for one parameter: ID, caption table number and text, memory
            /// size, a type flag compared against PARAM_TYPE, and a start bit and bit count.
            /// Because it is a struct, every assignment copies it.
            /// </summary>
            public struct PARAMETER_DATA
            {
                public UInt16 nFuncCode;      // Function Code (Parameter ID)
                public UInt16 nCaptionNum;   // Caption String Table Number
                public String strCaption;     // Caption
                public Byte bSizeMemory;      // Size
                public Byte bBitFlag;         // Bit Flag
                public Byte bStartBit;        // Bit Ę¼Î»ÖĂ 
                public Byte bCountBit;        // Bit ÓĂÁ¿

                /// <summary>
                /// Assigns all seven fields. The Byte parameters named with an n prefix fill the
                /// b-prefixed fields, for example nBitFlag into bBitFlag.
                /// </summary>
                public PARAMETER_DATA(UInt16 nFuncCode,
                                                            UInt16 nCaptionNum,
                                                            String strCaption,
                                                            Byte nSizeMemory,
                                                            Byte nBitFlag,
                                                            Byte nStartBit,
                                                            Byte nCountBit)
                {
                    this.nFuncCode = nFuncCode;
                    this.nCaptionNum = nCaptionNum;
                    this.strCaption = strCaption;
                    this.bSizeMemory = nSizeMemory;
                    this.bBitFlag = nBitFlag;
                    this.bStartBit = nStartBit;
                    this.bCountBit = nCountBit;
                }
            }

            /// <summary>
            /// Command message: main and sub command from COMMAND_TYPE, a device number, and free
            /// string and int fields. Both command fields start as None (0) on a new instance.
            /// </summary>
            public class Command : IData
            {
                public const int Code = 10001;
                public const string Name = "COMMAND";

                private int m_nSubDataType;

                /// <summary>
                /// Members after None take 1, 2 and 3 in declaration order, so inserting a member
                /// in the middle shifts the numeric values of all later ones.
                /// </summary>
                public enum COMMAND_TYPE
                {
                    None = 0,
                    Zero,
                    Tare,
                    BalaceScaleContinuousOutput,
                };

                public COMMAND_TYPE MainCommand;
                public COMMAND_TYPE SubCommand;
                public int nDeviceNo;
                /// <summary>
                /// strData and strReserve are null until assigned; nReserve starts at 0.
                /// </summary>
                public string strData;
                public string strReserve;
                public int nReserve;

                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// Weight reading: text weight and unit, device number, stability, weight type, lamp
            /// flags and an untyped extra value.
            /// </summary>
            public class Weight : IData
            {
                public const int Code = 11000;
                public const string Name = "WEIGHT";

                private int m_nSubDataType;

                /// <summary>
                /// Six independent flags, all false in a new instance; nothing here enforces
                /// combinations such as Net together with Tare.
                /// </summary>
                public class CLampCondition
                {
                    public bool Stable;
                    public bool Hold;
                    public bool Print;
                    public bool Net;
                    public bool Tare;
                    public bool Zero;
                }

                /// <summary>
                /// Unknown is 0, so a new Weight reports Unknown until StableState is set; Overload
                /// is 3.
                /// </summary>
                public enum STABLE_STATE
                {
                    Unknown = 0,
                    Unstable,
                    Stable,
                    Overload
                }

                /// <summary>
                /// None is 0 and is the value of WeightType on a new instance.
                /// </summary>
                public enum WEIGHT_TYPE
                {
                    None = 0,
                    Gross,
                    Net
                }

                /// <summary>
                /// The weight is kept as text, not a number. Parsing it with
                /// StringConvertTo&lt;Double&gt; returns the supplied default when the text does
                /// not parse.
                /// </summary>
                public String strWeight;
                public String strUnit;
                public int nDeviceNo;
                /// <summary>
                /// Untyped and null unless set. Whoever reads it must cast to the type that was
                /// stored.
                /// </summary>
                public Object objAdditionInfo1;
                public STABLE_STATE StableState;
                public WEIGHT_TYPE WeightType;
                /// <summary>
                /// Created inline, so a fresh instance never has a null LampCondition. The field is
                /// public, so a caller can still replace it or set it to null.
                /// </summary>
                public CLampCondition LampCondition = new CLampCondition();
                #region Interface Implementation
                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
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
                #endregion
            }

            /// <summary>
            /// One transaction record layout. The V01, V03, V04 and V09 classes all return Code 52
            /// and version "1.6.0", so GetCode and GetVersion alone cannot tell them apart; the
            /// concrete type does.
            /// </summary>
            public class TransactionRecordV01 : IData
            {
                public const int Code = 52;
                public const string Name = "TRANSACTION_RECORD_V01";

                /// <summary>
                /// The auto-properties up to DataNumber are separate from the fields below: ScaleID
                /// and bScaleID, and Clerk and bClerk, coexist, and nothing here keeps each pair in
                /// step.
                /// </summary>
                public int ScaleID { get; set; }                    // Scale ID
                public int DepartmentID { get; set; }               // Department ID
                public int ScaleLock { get; set; }                  // Scale MASTER & SLAVE
                /// <summary>
                /// Holds raw bytes, not text. Only the constructor allocates it, giving it nine
                /// zero bytes.
                /// </summary>
                public byte[] EthernetIP { get; set; }              // Ethernet IP [xxx.xxx.xxx.xxx]
                public int Port { get; set; }
                public int ServiceType { get; set; }
                public int Clerk { get; set; }                      // Clerk (SECONDARY FUNCTION RESERVED)
                public int TailNumber { get; set; }
                public int DataNumber { get; set; }

                private int m_nSubDataType;

                /// <summary>
                /// Byte fields hold 0 to 255 and UInt32 fields up to 4294967295; assigning a wider
                /// value needs an explicit cast, which truncates in an unchecked context.
                /// </summary>
                public Byte bTransactionType;           // Transaction type
                public Byte bScaleID;                   // Scale ID
                public Byte bSerialNo;                  // Í¬¹¹ÅÌÊý¾ÝĐňşĹ

                public UInt32 nStatusNegative;          // (Last Item Status) Negative Function Status
                public UInt32 nStatusReturn;            // (Last Item Status) Return Function Status
                public UInt32 nStatusVoid;              // (Last Item Status) Void Function Status
                public UInt32 nStatusPrepack;           // (Last Item Status) Prepack Function Status
                public UInt32 nStatusLabel;             // (Last Item Status)Label Print Function Status
                public UInt32 nStatusOverride;          // (Last Item Status)Price Override Function Status       
                public UInt32 nStatusAdd;               // (Last Item Status)Add Print Function Status
                public UInt32 nStatusNoVoid;            // Void Can be Canceled With No Void Through This Key
                public Byte bPLUType;                   // PLU ŔŕĐÍ
                public Byte bDept;                      // Department
                public UInt32 nPLU;                     // First PLU
                public Byte bGroup;                     // Group Àŕ±đ
                public Byte bClerk;                     // Clerk
                public UInt32 nCode;                    // larger PLU Code
                public UInt32 nWeight;                  // Total Weight
                /// <summary>
                /// nQty and nPCS are 16-bit, so counts above 65535 cannot be stored.
                /// </summary>
                public UInt16 nQty;                     // Á¿ oF Pieces Qty.
                public UInt16 nPCS;                   // Pounds of Pieces
                public UInt32 nUnitPrice;               // Unit Price
                public UInt32 nVolume;                  // Total Volume
                public UInt32 nDiscountVolume;          // Discount Volume
                public UInt16 nWeightUnit;              // Weight Unit Type
                public UInt32 nTransactionCounter;      // Transaction Counter
                public Byte bTaxType;                   // Tax Type
                public Byte bTaxNumber;                 // Tax Number
                public UInt32 nTax;                     // Tax Total     
                public UInt32 nTicketNumber;            // Txn No
                public UInt16 nStatus2;                 // Status for the .nStatus
                public UInt16 nCreditCustomerNo;        // CustomerNo No

                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
                }

                public string GetVersion()
                {
                    return "1.6.0";
                }

                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                /// <summary>
                /// Without this constructor EthernetIP would start null, because the auto-property
                /// has no initializer.
                /// </summary>
                public TransactionRecordV01()
                {
                    EthernetIP = new byte[9];
                }
            }

            /// <summary>
            /// Adds to the V01 fields an individual-number index, an overridden price, a 55-byte
            /// first name line and a 6-byte sale date.
            /// </summary>
            public class TransactionRecordV03 : IData
            {
                public const int Code = 52;
                public const string Name = "TRANSACTION_RECORD_V04";

                public int ScaleID { get; set; }                    // Scale ID
                public int DepartmentID { get; set; }               // Department ID
                public int ScaleLock { get; set; }                  // Scale MASTER & SLAVE
                public byte[] EthernetIP { get; set; }              // Ethernet IP [xxx.xxx.xxx.xxx]
                public int Port { get; set; }
                public int ServiceType { get; set; }
                public int Clerk { get; set; }                      // Clerk (SECONDARY FUNCTION RESERVED)
                public int TailNumber { get; set; }
                public int DataNumber { get; set; }

                private int m_nSubDataType;

                public Byte bTransactionType;           // Transaction type
                public Byte bScaleID;                   // Scale ID
                public Byte bSerialNo;                  // Í¬¹¹ÅÌÊý¾ÝĐňşĹ

                public UInt32 nStatusNegative;          // (Last Item Status) Negative Function Status
                public UInt32 nStatusReturn;            // (Last Item Status) Return Function Status
                public UInt32 nStatusVoid;              // (Last Item Status) Void Function Status
                public UInt32 nStatusPrepack;           // (Last Item Status) Prepack Function Status
                public UInt32 nStatusLabel;             // (Last Item Status)Label Print Function Status
                public UInt32 nStatusOverride;          // (Last Item Status)Price Override Function Status       
                public UInt32 nStatusAdd;               // (Last Item Status)Add Print Function Status
                public UInt32 nStatusNoVoid;            // Void Can be Canceled With No Void Through This Key

                public Byte bPLUType;                   // PLU ŔŕĐÍ
                public Byte bDept;                      // Department
                public UInt32 nPLU;                     // First PLU
                public Byte bGroup;                     // Group Àŕ±đ
                public Byte bClerk;                     // Clerk
                /// <summary>
                /// int here but UInt32 in V01, V04 and V09, so copying between records needs a
                /// cast; a UInt32 above 2147483647 becomes negative when cast to int unchecked.
                /// </summary>
                public int nCode;                    // larger PLU Code

                public UInt32 nWeight;                  // Total Weight
                public UInt16 nQty;                     // Á¿ oF Pieces Qty.
                public UInt16 nPCS;                   // Pounds of Pieces
                public UInt32 nUnitPrice;               // Unit Price
                public UInt32 nVolume;                  // Total Volume
                public UInt32 nDiscountVolume;          // Discount Volume
                public UInt16 nWeightUnit;              // Weight Unit Type
                public UInt32 nTransactionCounter;      // Transaction Counter
                public Byte bTaxType;                   // Tax Type
                public Byte bTaxNumber;                 // Tax Number
                public UInt32 nTax;                     // Tax Total     
                public UInt32 nTicketNumber;            // Txn No
                public UInt16 nStatus2;                 // Status for the .nStatus
                public Byte bIndividualNoIndex;         // Slaught Data Individual Number index
                public UInt16 nCreditCustomerNo;
                public UInt32 nOverriddenPrice;         // Overridden Value (PLU Price each) 

                /// <summary>
                /// Fixed buffers allocated per instance. Array.Copy from a longer source must limit
                /// the length to the buffer size, or it throws ArgumentException.
                /// </summary>
                public byte[] bArrName1 = new byte[55];      // Name 1st line
                public byte[] bArrSaleDate = new byte[6];   // Time sale record was generated (Used if EL1.5)

                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
                }

                public string GetVersion()
                {
                    return "1.6.0";
                }

                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                public TransactionRecordV03()
                {
                    EthernetIP = new byte[9];
                }
            }

            /// <summary>
            /// Takes the V03 fields except nOverriddenPrice and adds slaughter data, a
            /// slaughterhouse number, a reserved byte, and buffers for three name lines, barcode,
            /// individual number, grade, breed, farm, prefix, sale date and system date.
            /// </summary>
            public class TransactionRecordV04 : IData
            {
                public const int Code = 52;
                public const string Name = "TRANSACTION_RECORD_V04";

                public int ScaleID { get; set; }                    // Scale ID
                public int DepartmentID { get; set; }               // Department ID
                public int ScaleLock { get; set; }                  // Scale MASTER & SLAVE
                public byte[] EthernetIP { get; set; }              // Ethernet IP [xxx.xxx.xxx.xxx]
                public int Port { get; set; }
                public int ServiceType { get; set; }
                public int Clerk { get; set; }                      // Clerk (SECONDARY FUNCTION RESERVED)
                public int TailNumber { get; set; }
                public int DataNumber { get; set; }

                private int m_nSubDataType;

                public Byte bTransactionType;           // Transaction type
                public Byte bScaleID;                   // Scale ID
                public Byte bSerialNo;                  // Í¬¹¹ÅÌÊý¾ÝĐňşĹ

                public UInt32 nStatusNegative;          // (Last Item Status) Negative Function Status
                public UInt32 nStatusReturn;            // (Last Item Status) Return Function Status
                public UInt32 nStatusVoid;              // (Last Item Status) Void Function Status
                public UInt32 nStatusPrepack;           // (Last Item Status) Prepack Function Status
                public UInt32 nStatusLabel;             // (Last Item Status)Label Print Function Status
                public UInt32 nStatusOverride;          // (Last Item Status)Price Override Function Status       
                public UInt32 nStatusAdd;               // (Last Item Status)Add Print Function Status
                public UInt32 nStatusNoVoid;            // Void Can be Canceled With No Void Through This Key

                public Byte bPLUType;                   // PLU ŔŕĐÍ
                public Byte bDept;                      // Department
                public UInt32 nPLU;                     // First PLU
                public Byte bGroup;                     // Group Àŕ±đ
                public Byte bClerk;                     // Clerk
                public UInt32 nCode;                    // larger PLU Code

                public UInt32 nWeight;                  // Total Weight
                public UInt16 nQty;                     // Á¿ oF Pieces Qty.
                public UInt16 nPCS;                   // Pounds of Pieces
                public UInt32 nUnitPrice;               // Unit Price
                public UInt32 nVolume;                  // Total Volume
                public UInt32 nDiscountVolume;          // Discount Volume
                public UInt16 nWeightUnit;              // Weight Unit Type
                public UInt32 nTransactionCounter;      // Transaction Counter
                public Byte bTaxType;                   // Tax Type
                public Byte bTaxNumber;                 // Tax Number
                public UInt32 nTax;                     // Tax Total     
                public UInt32 nTicketNumber;            // Txn No
                public UInt16 nStatus2;                 // Status for the .nStatus
                public Byte bIndividualNoIndex;         // Slaught Data Individual Number index
                public UInt16 nCreditCustomerNo;
                public UInt32 nSlaughtData;             // Header (if any) Associated with Each Ticket (Animal Weight)
                public Byte bSlaughterHouseNo;

                public Byte bReserved;                // 1 Byte(1)           ±ŁÁô×Ö˝Ú

                public byte[] bArrName1 = new byte[55];      // Name 1st line
                public byte[] bArrName2 = new byte[55];      // Name 2nd line
                public byte[] bArrName3 = new byte[55];      // Name 3rd line
                /// <summary>
                /// 32 bytes here but 20 in V09, so moving barcode data between the two layouts must
                /// bound the copy by the smaller length.
                /// </summary>
                public byte[] bArrBarCodeData = new byte[32]; // 32 Bytes, Variable Length Barcode Data
                public byte[] bArrIndividualNo = new byte[20]; // 20 Bytes, Individual Number
                public byte[] bArrGrade = new byte[10]; // 10 Bytes, Grade
                public byte[] bArrBreed = new byte[10]; // 10 Bytes, Breed
                public byte[] bArrFarm = new byte[20]; // 20 Bytes, Farm
                public byte[] bArrPrefix = new byte[11]; // 11 Bytes, Prefix
                public byte[] bArrSaleDate = new byte[6];   // 6 Bytes, Time sale record was generated (Used if EL1.5)
                public byte[] bArrSystemDate = new byte[6]; // Time slaught record was recorded (History Record Date & time)

                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
                }

                public string GetVersion()
                {
                    return "1.6.0";
                }

                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                public TransactionRecordV04()
                {
                    EthernetIP = new byte[9];
                }
            }

            /// <summary>
            /// Same as V04 except that bTicketSaleOrder replaces bSlaughterHouseNo and the barcode
            /// buffer is 20 bytes.
            /// </summary>
            public class TransactionRecordV09 : IData
            {
                public const int Code = 52;
                public const string Name = "TRANSACTION_RECORD_V09";

                public int ScaleID { get; set; }                    // Scale ID
                public int DepartmentID { get; set; }               // Department ID
                public int ScaleLock { get; set; }                  // Scale MASTER & SLAVE
                public byte[] EthernetIP { get; set; }              // Ethernet IP [xxx.xxx.xxx.xxx]
                public int Port { get; set; }
                public int ServiceType { get; set; }
                public int Clerk { get; set; }                      // Clerk (SECONDARY FUNCTION RESERVED)
                public int TailNumber { get; set; }
                public int DataNumber { get; set; }

                private int m_nSubDataType;

                public Byte bTransactionType;           // Transaction type
                public Byte bScaleID;                   // Scale ID
                public Byte bSerialNo;                  // Í¬¹¹ÅÌÊý¾ÝĐňşĹ

                public UInt32 nStatusNegative;          // (Last Item Status) Negative Function Status
                public UInt32 nStatusReturn;            // (Last Item Status) Return Function Status
                public UInt32 nStatusVoid;              // (Last Item Status) Void Function Status
                public UInt32 nStatusPrepack;           // (Last Item Status) Prepack Function Status
                public UInt32 nStatusLabel;             // (Last Item Status)Label Print Function Status
                public UInt32 nStatusOverride;          // (Last Item Status)Price Override Function Status       
                public UInt32 nStatusAdd;               // (Last Item Status)Add Print Function Status
                public UInt32 nStatusNoVoid;            // Void Can be Canceled With No Void Through This Key

                public Byte bPLUType;                   // PLU category
                public Byte bDept;                      // Department
                public UInt32 nPLU;                     // First PLU
                public Byte bGroup;                     // Group
                public Byte bClerk;                     // Clerk
                public UInt32 nCode;                    // larger PLU Code

                public UInt32 nWeight;                  // Total Weight
                public UInt16 nQty;                     // Qty. of Pieces
                public UInt16 nPCS;                     // total pieces of pieces
                public UInt32 nUnitPrice;               // Unit Price
                public UInt32 nVolume;                  // Total Volume
                public UInt32 nDiscountVolume;          // Discount Volume
                public UInt16 nWeightUnit;              // Weight Unit Type
                public UInt32 nTransactionCounter;      // Transaction Counter
                public Byte bTaxType;                   // Tax Type
                public Byte bTaxNumber;                 // Tax Number
                public UInt32 nTax;                     // Tax Total     
                public UInt32 nTicketNumber;            // Txn No
                public UInt16 nStatus2;                 // Status for the .nStatus
                public Byte bIndividualNoIndex;         // Slaught Data Individual Number index
                public UInt16 nCreditCustomerNo;
                public UInt32 nSlaughtData;             // Header (if any) Associated with Each Ticket (Animal Weight)
                public Byte bTicketSaleOrder;           // ˝»Ň×ĽÇÂĽ ŔŰĽĆÖµ ąö˝ĂŔ¸·Î  »ý¼şµÇ´Â ÇĐ˝Ŕ¸¦ ŔúŔĺÇÔ
                public Byte bReserved;                  // 1 Byte  ±ŁÁô×Ö˝Ú  

                public byte[] bArrName1 = new byte[55];      // Name 1st line
                public byte[] bArrName2 = new byte[55];      // Name 2nd line
                public byte[] bArrName3 = new byte[55];      // Name 3rd line
                public byte[] bArrBarCodeData = new byte[20]; // 20 Bytes, Variable Length Barcode Data(ÇÁ¸°ĆŽżëµ panner±×łÉ ŔúŔĺ)
                public byte[] bArrIndividualNo = new byte[20]; // 20 Bytes, Individual Number
                public byte[] bArrGrade = new byte[10]; // 10 Bytes, Grade
                public byte[] bArrBreed = new byte[10]; // 10 Bytes, Breed
                public byte[] bArrFarm = new byte[20]; // 20 Bytes, Farm
                public byte[] bArrPrefix = new byte[11]; // 11 Bytes, Prefix
                public byte[] bArrSaleDate = new byte[6];   // 6 Bytes, Time sale record was generated (Used if EL1.5)
                public byte[] bArrSystemDate = new byte[6]; // Time slaught record was recorded (History Record Date & time)


                public int GetCode()
                {
                    return Code;
                }

                public string GetName()
                {
                    return Name;
                }

                public string GetVersion()
                {
                    return "1.6.0";
                }

                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                public TransactionRecordV09()
                {
                    EthernetIP = new byte[9];
                }
            }
        }

        /// <summary>
        /// Single-character constants. 'G', 'W' and 'N' each serve two names
        /// (RESPONSE_DOWNLOAD_SUCCESS and SALEMSG, DOWNLOAD and RESPONSE_UPLOAD_SUCCESS,
        /// RESPONSE_ERROR and SALEINFO), so one switch cannot use both names of a pair as case
        /// labels.
        /// </summary>
        public class CL5000JrHeader
        {
            public const char UPLOAD = 'R'; // Read
            public const char DOWNLOAD = 'W'; // Write
            public const char PLU = 'L'; // LARGE PLU
            /// <summary>
            /// Some constants differ only by case ('L' and 'l', 'S' and 's', 'C' and 'c', 'T' and
            /// 't'), so comparisons against them must stay case-sensitive.
            /// </summary>
            public const char PLU_SECOND_DT_ING = 'l'; // LARGE PLU SECOND DT ING

            public const char LOGISTICS_PLU = '#'; // LOGISTICS PLU
            public const char LOGISTICS_PLU_SECOND_DT_ING = '$'; // LOGISTICS PLU SECOND DT ING
            public const char RESPONSE_DOWNLOAD_SUCCESS = 'G';
            public const char RESPONSE_UPLOAD_SUCCESS = 'W';
            public const char RESPONSE_ERROR = 'N';
            public const char DT_ING = 'D'; // Dieting
            public const char INGRDIENT = 'M'; // Ingredients
            public const char LABEL = 'A'; // Label Header Table
            public const char KEY = 'K';
            public const char ORIGIN = 'O'; // Country of Origin
            public const char SALEMSG = 'G'; // Sale Message
            public const char STORE = 'S'; // Store Information
            public const char PARAM = 'P'; // Operation Parameter
            public const char ID = 'I'; // Model ID
            public const char VERSION = 'V'; // Model Version
            public const char BITMAP = 'J'; // BITPMAP
            public const char BARCODE = 'B'; // PLU Barcode
            public const char TARE = 'T'; // Taring
            public const char REPORT = 'U'; // All Report
            public const char FLASH = 'F'; // FLASH Memory
            public const char EEPROM = 'E'; // EEPROM Related
            public const char SALEINFO = 'N'; // Sale Information
            public const char PCS = 'Y'; // PCS Setting
            public const char NUTRIFACT = 'C'; // NutriFact
            public const char SCROLLMSG = 'H'; // Scroll Message
            public const char CAPTION = 'X'; // Name
            public const char GROUP = 'Q'; // Group
            public const char SAFETYCODE = 's'; // SAFETY CODE
            public const char CLERK = 'c'; // CLERK
            public const char TAX = 't'; // TAX
            public const char Label_5x = 'd';  // Bridge5X 레이블러 지원

        }

        /// <summary>
        /// The contract every Structure class implements. SetSubData is not part of it, so code
        /// holding only an IData can read the sub-data value but not change it.
        /// </summary>
        public interface IData
        {
            int GetCode();
            int GetSubData();

            String GetName();
            String GetVersion();
        }

        /// <summary>
        /// Declares index-based access: IsAvailable tests an int sequence number, and GetSeqData
        /// returns an untyped object for it that callers must cast.
        /// </summary>
        public interface ISeq
        {
            object GetSeqData(int nSeq);
            bool IsAvailable(int nSeq);
        }
    }
}
