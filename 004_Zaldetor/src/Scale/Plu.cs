/*
 * Holds one PLU record as a plain set of public fields that other code fills and reads field by
 * field; the class itself only answers the Data.IData questions. GetCode and GetName return the
 * class constants, so every instance reports the same kind and name whatever its contents, and
 * GetVersion always gives "1.0". The only other per-instance state is the sub-data number, which
 * stays 0 until SetSubData is called. No constructor sets defaults, so every string field starts
 * null and every number starts at 0.
 */
using System;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {
            /// <summary>
            ///  PLU 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Plu : Data.IData
            {
                #region action(s)
                public int GetCode()
                {
                    // Taken from Data.Kind.PLU through the Code constant, so renumbering that Kind
                    // entry changes what every PLU record reports.
                    return Plu.Code;
                }

                public string GetName()
                {
                    return Plu.Name;
                }

                public string GetVersion()
                {
                    return "1.0";
                }

                public int GetSubData()
                {
                    // Returns whatever SetSubData stored last; the record neither checks nor
                    // interprets the number.
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    // Overwrites any earlier value; there is no list of allowed numbers here.
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)Data.Kind.PLU;
                public const string Name = "PLU";
                #endregion constant(s)

                #region property(ies)
                /// <summary>
                /// Kept apart from the public data fields because it describes how the record is
                /// handled, not what the scale stores.
                /// </summary>
                private int m_nSubDataType;
                /// <summary>
                /// The numeric fields use fixed-width unsigned types (byte, UInt16, UInt32), so
                /// assigning from int needs an explicit cast; outside a checked context a too-large
                /// value wraps instead of failing, e.g. 70000 cast to UInt16 becomes 4464.
                /// </summary>
                public UInt32 nNo;
                /// <summary>
                /// Department is UInt16 while the PLU number beside it is UInt32, so the two halves
                /// of a department/PLU pair have different limits (65535 and 4294967295).
                /// </summary>
                public UInt16 nDepart;
                public UInt32 nPLU;
                public byte nPLUType;
                /// <summary>
                /// Eight name lines, each paired by its digit with the font-size byte of the same
                /// digit below (strName1 with nNameFontSize1, up to strName8 with nNameFontSize8);
                /// nothing links them beyond that naming.
                /// </summary>
                public string strName1;
                public string strName2;
                public string strName3;
                public string strName4;
                public string strName5;
                public string strName6;
                public string strName7;
                public string strName8;
                public byte nNameFontSize1;
                public byte nNameFontSize2;
                public byte nNameFontSize3;
                public byte nNameFontSize4;
                public byte nNameFontSize5;
                public byte nNameFontSize6;
                public byte nNameFontSize7;
                public byte nNameFontSize8;
                /// <summary>
                /// Prices are whole unsigned numbers, so a negative price cannot be held and any
                /// decimal places have to be carried by scaling outside this class.
                /// </summary>
                public UInt32 nUnitPrice;
                public UInt32 nSpecialPrice;
                public UInt32 nMembershipPrice;
                public UInt16 nGroup;
                public UInt16 nTaxNo;
                public UInt16 nTareNo;
                public UInt32 nTare;
                public UInt32 nTareLimit;
                public UInt32 nPerTare;
                public UInt16 nBarcode1;
                public UInt16 nBarcode2;
                public string strBarcodeEx;
                public UInt16 nLabel1;
                public UInt16 nLabel2;
                public UInt16 nOrigin;
                public UInt16 nIngredient;
                public UInt16 nNutrifact;
                public UInt16 nTraceability;
                public byte nTraceItemFlag;
                public UInt16 nSaleMSG;
                public UInt16 nPieces;
                public byte nQuatSymbol;
                public UInt32 nFixWeight;
                public UInt32 nItemCode;
                public byte nWeightUnit;
                public byte nPriceType;
                public UInt16 nPackDate;
                public UInt16 nPackTime;
                public UInt32 nSellDate;
                public UInt16 nSellTime;
                public UInt16 nProduceDate;
                public UInt16 nCookDate;
                public byte nPackedDateFlag;
                public byte nPackedTimeFlag;
                public byte nSellByDateFlag;
                public byte nSellByTimeFlag;
                public UInt16 nDirectSize;
                /// <summary>
                /// Three separate ingredient strings; the class does not split or join text across
                /// them or check it against nDirectSize.
                /// </summary>
                public string strDirectIngredient;
                public string strDirectIngredient2;
                public string strDirectIngredient3;
                public UInt16 nPicture;
                public string strPictureFile;
                public string strPrefix;
                public string strGTINCode;
                public byte btGTINType;
                public byte btNetWeightDecimal;
                public string strLOTNo;
                public string strSerialNumber;
                public string strUnitContained;
                public UInt16 nCategoryNo;
                public UInt16 nShortKeyNo;
                /// <summary>
                /// A count next to two department/number slots; nothing in this class ties the
                /// count to how many slots are filled.
                /// </summary>
                public UInt16 nLinkPLUCount;
                public UInt16 nLinkPLUDept1;
                public UInt16 nLinkPLUDept2;
                public UInt32 nLinkPLUNo1;
                public UInt32 nLinkPLUNo2;
                public UInt16 nCouplePLUDept;
                public UInt32 nCouplePLUNo;
                public UInt16 nRefPLUDept;
                public UInt32 nRefPLUNo;
                public UInt16 nBonus;
                
                // 직접 영양성분 요청용 (업로드 중 다음 요청에 넘김)
                public UInt16 deptNo4DirectNutri;
                /// <summary>
                /// Uses the same widths as nDepart and nPLU, so a pair copied from those fields
                /// needs no cast.
                /// </summary>
                public UInt32 pluNo4DirectNutri;
                #endregion property(ies)
            }
        }
    }
}
