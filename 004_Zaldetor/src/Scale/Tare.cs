using System;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {
            /// <summary>
            ///  TARE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public partial class Tare : Data.IData
            {
                #region action(s)
                /// <summary>
                /// TARE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>TARE</returns>
                public string GetName()
                {
                    // Returns the shared Tare.Name constant, so every instance reports the same
                    // name whatever sub-type it carries.
                    return Tare.Name;
                }

                /// <summary>
                /// TARE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    // The version string is fixed at "1.0" for every record type here and does not
                    // change with the sub-type set through SetSubData.
                    return "1.0";
                }

                /// <summary>
                /// TARE 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// TARE 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    // Any int is stored without a range check, so the caller must pass a value
                    // from CTSERIES_LIB_SUB_CODE that fits this record type.
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)
            }


            /// <summary>
            ///  SYMBOL 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Symbol : Data.IData
            {
                #region action(s)
                /// <summary>
                /// SYMBOL 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>SYMBOL 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Symbol.Code;
                }

                /// <summary>
                /// SYMBOL 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>SYMBOL</returns>
                public string GetName()
                {
                    return Symbol.Name;
                }

                /// <summary>
                /// SYMBOL 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// SYMBOL 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// SYMBOL 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// The type code comes from CTSERIES_LIB_CODE. Code and Name together identify the
                /// record to the exchange layer, so a change here changes what the scale receives.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_SYMBOL;
                public const string Name = "SYMBOL";
                #endregion constant(s)

                #region property(ies)
                /// <summary>
                /// Holds the value last passed to SetSubData and is 0 until it is set.
                /// </summary>
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  INGREDIENT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ingredient : Data.IData
            {
                #region action(s)
                /// <summary>
                /// INGREDIENT 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>INGREDIENT 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ingredient.Code;
                }
                

                /// <summary>
                /// INGREDIENT 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>INGREDIENT</returns>
                public string GetName()
                {
                    return Ingredient.Name;
                }

                /// <summary>
                /// INGREDIENT 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// INGREDIENT 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// INGREDIENT 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// Ingredient and Dt_ingredient use different type codes, so the two cannot be
                /// swapped even though both carry nNo and strName.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_INGREDIENT;
                public const string Name = "INGREDIENT";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;

                #endregion property(ies)
            }

            /// <summary>
            ///  DT_INGREDIENT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Dt_ingredient : Data.IData
            {
                #region action(s)
                /// <summary>
                /// DT_INGREDIENT 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>DT_INGREDIENT 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Dt_ingredient.Code;
                }



                /// <summary>
                /// DT_INGREDIENT 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>DT_INGREDIENT</returns>
                public string GetName()
                {
                    return Dt_ingredient.Name;
                }

                /// <summary>
                /// DT_INGREDIENT 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// DT_INGREDIENT 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// DT_INGREDIENT 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_DT_INGREDIENT;
                public const string Name = "DT_INGREDIENT";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// nCommState is an int with no defined values in this class. It is 0 on a new
                /// instance.
                /// </summary>
                public int nCommState;
                public UInt32 nNo;
                public string strName;

                #endregion property(ies)
            }

            /// <summary>
            ///  NUTRITION 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Nutrition : Data.IData
            {
                #region action(s)
                /// <summary>
                /// NUTRITION 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>NUTRITION 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Nutrition.Code;
                }

                /// <summary>
                /// NUTRITION 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>NUTRITION</returns>
                public string GetName()
                {
                    return Nutrition.Name;
                }

                /// <summary>
                /// NUTRITION 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// NUTRITION 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// NUTRITION 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constants(s)
                /// <summary>
                /// Nutrition, NutritionEU and Dt_nutrition each report their own Name, but
                /// Nutrition and Dt_nutrition share TYPE_NUTRITION as their type code.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_NUTRITION;
                public const string Name = "NUTRITION";
                /// <summary>
                /// The V01 and V02 sub-type values are the ones meant for SetSubData on this
                /// record.
                /// </summary>
                public const int SUB_NUTRITION_V01ONE = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_NUTRITION;    // V01  ( 실제 사용 # )
                public const int SUB_NUTRITION_V02ONE = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_NUTRITION_V02;    // V02  ( 실제 사용 # )
                #endregion constants(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public UInt32 nType;
                public string strName;
                public string strServingSize;
                public string strServingPer; //serving unit 
                /// <summary>
                /// The constructor always allocates this array, so it is non-null on a new instance
                /// until a caller replaces it.
                /// </summary>
                public UInt32[] arrValue;
                public UInt32 nBaseSize;
                public UInt32 nServingSize; //serving size
                public UInt32 nServingUnit;
                /// <summary>
                /// This flag defaults to false, and nothing in this class reads it.
                /// </summary>
                public bool useDirectNutrifact;
                /// <summary>
                /// The array length is fixed at NUTRITION_MAX_NUTRITION entries, one slot per
                /// nutrition value. Code that indexes it must stay below that length or it throws
                /// IndexOutOfRangeException.
                /// </summary>
                public Nutrition()
                {
                    // No field initializer runs before this check, so the condition is always true
                    // here and the array is always allocated.
                    if (arrValue == null)
                        arrValue = new UInt32[(int)NUTRITION_VALUE.NUTRITION_MAX_NUTRITION];     // Nutrition Value
                }
                #endregion system
            }

            /// <summary>
            ///  NUTRITION_EU 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class NutritionEU : Data.IData
            {
                #region action(s)
                /// <summary>
                /// NutritionEU 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>NutritionEU 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return NutritionEU.Code;
                }

                /// <summary>
                /// NutritionEU 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>NutritionEU</returns>
                public string GetName()
                {
                    return NutritionEU.Name;
                }

                /// <summary>
                /// NutritionEU 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// NutritionEU 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// NutritionEU 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constants(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_NUTRITION_EU;
                /// <summary>
                /// The Name is "NUTRITION_EU_2011" rather than the class name. The string is the
                /// record's identity, so it must not be renamed to match the class.
                /// </summary>
                public const string Name = "NUTRITION_EU_2011";
                /// <summary>
                /// These sub-type values are the same ones Nutrition uses, so only the type code
                /// tells the EU record apart from the other one.
                /// </summary>
                public const int SUB_NUTRITION_V01ONE = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_NUTRITION;    // V01  ( 실제 사용 # )
                public const int SUB_NUTRITION_V02ONE = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_NUTRITION_V02;    // V02  ( 실제 사용 # )
                #endregion constants(s)

                #region property(ies)
                private int m_nSubDataType;

                public UInt32 nNo;
                public UInt32 nType;
                public string strName;
                public string strServingSize;
                public string strServingPer; //serving unit 
                /// <summary>
                /// Its length differs from Nutrition.arrValue because it uses
                /// NUTRITION_MAX_NUTRITION_EU_2011. Copying values between the two needs a
                /// per-index bound.
                /// </summary>
                public UInt32[] arrValue;
                public UInt32 nBaseSize;
                public UInt32 nServingSize; //serving size
                public UInt32 nServingUnit;
                /// <summary>
                /// The array is sized for the EU value set and is always allocated, because no
                /// field initializer runs before the null check.
                /// </summary>
                public NutritionEU()
                {
                    if (arrValue == null)
                      arrValue = new UInt32[(int)NUTRITION_VALUE.NUTRITION_MAX_NUTRITION_EU_2011];     // Nutrition Value
                }
                #endregion system
            }

            /// <summary>
            ///  DT_NUTRITION 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Dt_nutrition : Data.IData
            {
                #region action(s)
                /// <summary>
                /// DT_NUTRITION 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>DT_NUTRITION 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    // This returns TYPE_NUTRITION, the same code as Nutrition, so a dispatcher
                    // keyed only on the code cannot tell the two apart. GetName returns
                    // "DT_NUTRITION".
                    return Dt_nutrition.Code;
                }

                public int GetPluNo()
                {
                    return pluNo;
                }
                public int GetDeptNo()
                {
                    return deptNo;
                }
                public int GetBaseSize()
                {
                    // The size fields here are int, while Nutrition holds them as UInt32. Values
                    // above int.MaxValue cannot be carried over unchanged.
                    return nBaseSize;
                }
                public int GetServingSize()
                {
                    return nServingSize;
                }
                public int GetServingUnit()
                {
                    return nServingUnit;
                }
                /// <summary>
                /// The stored array reference is returned directly, so writes by the caller change
                /// this record's values.
                /// </summary>
                public UInt32[] GetArrValue()
                {
                    // The array is null until SetArrValue is called, because this class has no
                    // constructor that allocates it.
                    return arrValue;
                }
                /// <summary>
                /// The string fields are null until their setters are called.
                /// </summary>
                public string GetStrName()
                {
                    return strName;
                }
                public string GetStrServingSize()
                {
                    return strServingSize;
                }
                public string GetStrServingPer()
                {
                    return strServingPer;
                }
        
                public bool GetUseDirectNutri()
                {
                    return useDirectNutrifact;
                }

                public void SetPluNo(int pluNo)
                {
                    this.pluNo = pluNo;
                }
                public void SetDeptNo(int deptNo)
                {
                    this.deptNo = deptNo;
                }
                public void SetStrName( string strName )
                {
                    this.strName = strName;
                }
                public void SetStrServingSize( string strServingSize)
                {
                    this.strServingSize = strServingSize;
                }
                public void SetStrServingPer( string strServingPer)
                {
                    this.strServingPer = strServingPer;
                }
                /// <summary>
                /// The reference is stored without copying and without a length check. Later
                /// changes to the caller's array show through this record.
                /// </summary>
                public void SetArrValue( UInt32[] arrValue)
                {
                    this.arrValue = arrValue;
                }
                /// <summary>
                /// A negative int is accepted as it is. Nothing here converts it to the unsigned
                /// form that Nutrition uses.
                /// </summary>
                public void SetBaseSize( int nBaseSize)
                {
                   this.nBaseSize = nBaseSize;
                }
                public void SetServingSize(int nServingSize)
                {
                   this.nServingSize = nServingSize;
                }
                public void SetServingUnit( int nServingUnit)
                {
                    this.nServingUnit = nServingUnit;
                }

                /// <summary>
                /// useDirectNutrifact is also a public field, so it can be set without this method.
                /// </summary>
                public void SetUseDirectNutri( bool useDirectNutrifact)
                {
                    this.useDirectNutrifact = useDirectNutrifact;
                }

                /// <summary>
                /// DT_NUTRITION 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return 0;
                }



                /// <summary>
                /// DT_NUTRITION 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>DT_NUTRITION</returns>
                public string GetName()
                {
                    return Dt_nutrition.Name;
                }

                /// <summary>
                /// DT_NUTRITION 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_NUTRITION;
                public const string Name = "DT_NUTRITION";
                #endregion constant(s)

                #region property(ies)
                public int pluNo;
                public int deptNo;
                public int nBaseSize;
                public int nServingSize; //serving size
                public int nServingUnit;
                public string strName;
                public string strServingSize;
                public string strServingPer; //serving unit 
                public UInt32[] arrValue;
                public bool useDirectNutrifact;
                #endregion property(ies)
            }


            /// <summary>
            ///  PICTURE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Picture : Data.IData
            {
                #region action(s)
                /// <summary>
                /// PICTURE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>PICTURE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Picture.Code;
                }

                /// <summary>
                /// PICTURE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>PICTURE</returns>
                public string GetName()
                {
                    return Picture.Name;
                }

                /// <summary>
                /// PICTURE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// PICTURE 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// PICTURE 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// Picture has no sub-type constants of its own. Its sub-type is whatever the
                /// caller stores through SetSubData.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_PICTURE;
                public const string Name = "PICTURE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;

                #endregion property(ies)
            }

            /// <summary>
            ///  TRACEABILITY 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Traceability : Data.IData
            {
                #region action(s)
                /// <summary>
                /// TRACEABILITY 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>TRACEABILITY 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Traceability.Code;
                }

                /// <summary>
                /// TRACEABILITY 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>TRACEABILITY</returns>
                public string GetName()
                {
                    return Traceability.Name;
                }

                /// <summary>
                /// TRACEABILITY 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// TRACEABILITY 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// TRACEABILITY 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_TRACEABILITY;
                public const string Name = "TRACEABILITY";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                /// <summary>
                /// These four values hold numbers of other records rather than names: Nation
                /// records for the two nation fields, and Slaught and Cutting records for the other
                /// two, which is a relation between the nNo values.
                /// </summary>
                public UInt32 nBornNation;
                public UInt32 nBredNation;
                public UInt32 nSlaughtHouse;
                public UInt32 nCuttingHall;
                #endregion property(ies)
            }

            /// <summary>
            ///  NATION 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Nation : Data.IData
            {
                #region action(s)
                /// <summary>
                /// NATION 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>NATION 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Nation.Code;
                }

                /// <summary>
                /// NATION 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>NATION</returns>
                public string GetName()
                {
                    return Nation.Name;
                }

                /// <summary>
                /// NATION 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// NATION 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// NATION 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_NATION;
                public const string Name = "NATION";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  SLAUGHT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Slaught : Data.IData
            {
                #region action(s)
                /// <summary>
                /// SLAUGHT 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>SLAUGHT 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Slaught.Code;
                }

                /// <summary>
                /// SLAUGHT 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>SLAUGHT</returns>
                public string GetName()
                {
                    return Slaught.Name;
                }

                /// <summary>
                /// SLAUGHT 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// SLAUGHT 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// SLAUGHT 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_SLAUGHT;
                public const string Name = "SLAUGHT";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                /// <summary>
                /// nNation is taken as the nNo of a Nation record, going by the field name.
                /// </summary>
                public UInt32 nNation;
                #endregion property(ies)
            }

            /// <summary>
            ///  CUTTING 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Cutting : Data.IData
            {
                #region action(s)
                /// <summary>
                /// CUTTING 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>CUTTING 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Cutting.Code;
                }

                /// <summary>
                /// CUTTING 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>CUTTING</returns>
                public string GetName()
                {
                    return Cutting.Name;
                }

                /// <summary>
                /// CUTTING 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// CUTTING 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// CUTTING 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_CUTTING;
                public const string Name = "CUTTING";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public UInt32 nNation;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACEABILITY 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class KTraceability : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACEABILITY 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACEABILITY 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return KTraceability.Code;
                }

                /// <summary>
                /// KTRACEABILITY 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACEABILITY</returns>
                public string GetName()
                {
                    return KTraceability.Name;
                }

                /// <summary>
                /// KTRACEABILITY 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACEABILITY 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACEABILITY 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// Five livestock sub-types are defined. The fields below are grouped by the
                /// version comments that added them, so the sub-type decides which groups are in
                /// use.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACEABILITY;
                public const string Name = "KTRACEABILITY";
                public const int SUB_LIVESTOCK_V01 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LIVESTOCK; // V01 ( 실제 사용 # )
                public const int SUB_LIVESTOCK_V02 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LIVESTOCK_V02; // V02 ( 실제 사용 # )
                public const int SUB_LIVESTOCK_V03 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LIVESTOCK_V03; // V03 ( 실제 사용 # )
                public const int SUB_LIVESTOCK_V04 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LIVESTOCK_V04; // V04 ( 실제 사용 # ) 
                /// <summary>
                /// V05 is the highest livestock sub-type constant defined here, although the fields
                /// below include a group commented as V06.
                /// </summary>
                public const int SUB_LIVESTOCK_V05 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LIVESTOCK_V05; // V05 ( 실제 사용 # )
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;

                public string strTraceabilityID;
                /// <summary>
                /// The date parts are kept as separate UInt16 year, month and day values rather
                /// than as a DateTime. Example: 2023, 4, 15.
                /// </summary>
                public UInt16 nType;
                public UInt16 nBirthYear;
                public UInt16 nBirthMonth;
                public UInt16 nBirthDay;
                public string strGrade;

                public UInt16 nSlaughtYear;
                public UInt16 nSlaughtMonth;
                public UInt16 nSlaughtDay;
                public UInt32 nWeight;

                public string strBreed;
                public string strFarm;
                public string strReserved;
                public UInt16 nSex;
                public string strSlaughtHouse;

                public string strSlaughtResult;
                public string strBrand;
                public string strFeed;
                public string strDrug;
                public string strCuttingHall;

                /// <summary>
                /// nMoveCt is kept separately from the arrays, whose length is fixed at
                /// TRACEABILITY_MAX_MOVE_NO. A count larger than that length would index past the
                /// end of the arrays.
                /// </summary>
                public UInt16 nMoveCt;
                public UInt16[] arrMoveNo;
                public string[] arrMoveOwner;
                public string[] arrMoveGuide;
                public UInt16[] arrMoveYear;
                public UInt16[] arrMoveMonth;
                public UInt16[] arrMoveDay;
                public string[] arrMoveFarm;
                public string strLotPart;

                //newly added for Korean V04;
                public UInt16 nTraceabilityCt;
                /// <summary>
                /// This array is sized by TRACEABILITY_MAX_CODE_NO, not by the move maximum, and
                /// nTraceabilityCt should not go above its length.
                /// </summary>
                public string[] arrTraceabilityID;

                //newly added for Korean V05
                public UInt16 nAction;
                public UInt16 nHarmful;

                //newly added for Korean V06
                public UInt16 nGradeNo;
                /// <summary>
                /// Every array is allocated here, so they are all non-null on a new instance. The
                /// seven move arrays share one length.
                /// </summary>
                public KTraceability()
                {
                    // No field initializer runs first, so each null check is true and every array
                    // is created at construction.
                    if (arrMoveNo == null) arrMoveNo = new UInt16[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    // The string arrays start with null elements, not empty strings.
                    if (arrMoveOwner == null) arrMoveOwner = new string[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    if (arrMoveGuide == null) arrMoveGuide = new string[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    if (arrMoveYear == null) arrMoveYear = new UInt16[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    if (arrMoveMonth == null) arrMoveMonth = new UInt16[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    if (arrMoveDay == null) arrMoveDay = new UInt16[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    if (arrMoveFarm == null) arrMoveFarm = new string[(int)TRACEABILITY_NO.TRACEABILITY_MAX_MOVE_NO];
                    if (arrTraceabilityID == null) arrTraceabilityID = new string[(int)TRACEABILITY_NO.TRACEABILITY_MAX_CODE_NO];

                }
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_HARMFUL 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_Harmful : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_HARMFUL 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_HARMFUL 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_Harmful.Code;
                }

                /// <summary>
                /// KTRACE_HARMFUL 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_HARMFUL</returns>
                public string GetName()
                {
                    return Ktrace_Harmful.Name;
                }

                /// <summary>
                /// KTRACE_HARMFUL 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_HARMFUL 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_HARMFUL 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_HARMFUL;
                public const string Name = "KTRACE_HARMFUL";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public string strTraceabilityID;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_USE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_Use : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_USE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_USE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_Use.Code;
                }

                /// <summary>
                /// KTRACE_USE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_USE</returns>
                public string GetName()
                {
                    return Ktrace_Use.Name;
                }

                /// <summary>
                /// KTRACE_USE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_USE 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_USE 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_USE;
                public const string Name = "KTRACE_USE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_PART 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_Part : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_PART 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_PART 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_Part.Code;
                }

                /// <summary>
                /// KTRACE_PART 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_PART</returns>
                public string GetName()
                {
                    return Ktrace_Part.Name;
                }

                /// <summary>
                /// KTRACE_PART 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_PART 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_PART 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_PART;
                public const string Name = "KTRACE_PART";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_MOVE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_move : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_MOVE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_MOVE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_move.Code;
                }

                /// <summary>
                /// KTRACE_MOVE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_MOVE</returns>
                public string GetName()
                {
                    return Ktrace_move.Name;
                }

                /// <summary>
                /// KTRACE_MOVE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_MOVE 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_MOVE 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_MOVE;
                public const string Name = "KTRACE_MOVE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;

                public int nCommState;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_LOT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_lot : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_LOT 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_LOT 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_lot.Code;
                }

                /// <summary>
                /// KTRACE_LOT 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_LOT</returns>
                public string GetName()
                {
                    return Ktrace_lot.Name;
                }

                /// <summary>
                /// KTRACE_LOT 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_LOT 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_LOT 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_LOT;
                public const string Name = "KTRACE_LOT";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_SLAUGHT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_slaught : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_SLAUGHT 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_SLAUGHT 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_slaught.Code;
                }

                /// <summary>
                /// KTRACE_SLAUGHT 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_SLAUGHT</returns>
                public string GetName()
                {
                    return Ktrace_slaught.Name;
                }

                /// <summary>
                /// KTRACE_SLAUGHT 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_SLAUGHT 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_SLAUGHT 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_SLAUGHT;
                public const string Name = "KTRACE_SLAUGHT";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  KTRACE_GRADE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Ktrace_Grade : Data.IData
            {
                #region action(s)
                /// <summary>
                /// KTRACE_GRADE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>KTRACE_GRADE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Ktrace_Grade.Code;
                }

                /// <summary>
                /// KTRACE_GRADE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>KTRACE_GRADE</returns>
                public string GetName()
                {
                    return Ktrace_Grade.Name;
                }

                /// <summary>
                /// KTRACE_GRADE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// KTRACE_GRADE 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// KTRACE_GRADE 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_KTRACE_GRADE;
                public const string Name = "KTRACE_GRADE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                /// <summary>
                /// nOrder and nAnimalKind have no defined values in this class. Both are 0 on a new
                /// instance.
                /// </summary>
                public UInt32 nOrder;
                public UInt16 nAnimalKind;
                #endregion property(ies)
            }

            /// <summary>
            ///  SCANNERMAP 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class ScannerMap : Data.IData
            {
                #region action(s)
                /// <summary>
                /// SCANNERMAP 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>SCANNERMAP 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return ScannerMap.Code;
                }

                /// <summary>
                /// SCANNERMAP 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>SCANNER_MAP</returns>
                public string GetName()
                {
                    return ScannerMap.Name;
                }

                /// <summary>
                /// SCANNERMAP 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// SCANNERMAP 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// SCANNERMAP 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// The Name is "SCANNER_MAP", with an underscore, although the class is ScannerMap.
                /// The string, not the class name, is what gets reported.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_SCANNERMAP;
                public const string Name = "SCANNER_MAP";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                /// <summary>
                /// strMappingCode maps to one PLU, identified by nDeptNo together with nPlu.
                /// </summary>
                public string strMappingCode;
                public UInt16 nDeptNo;
                public UInt32 nPlu;
                #endregion property(ies)
            }

            /// <summary>
            ///  DISCOUNT 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Discount : Data.IData
            {
                #region action(s)
                /// <summary>
                /// DISCOUNT 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>DISCOUNT 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Discount.Code;
                }

                /// <summary>
                /// DISCOUNT 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>DISCOUNT</returns>
                public string GetName()
                {
                    return Discount.Name;
                }

                /// <summary>
                /// DISCOUNT 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// DISCOUNT 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위데이터</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// DISCOUNT 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_DISCOUNT;
                public const string Name = "DISCOUNT";
                /// <summary>
                /// SUB_DISC is the V01 sub-type. The other constants below are V02 variants.
                /// </summary>
                public const int SUB_DISC = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_DISC;      // V01  ( 실제 사용 # )
                public const int SUB_DISC_V02 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_DISC_V02;      // V02  ( 실제 사용 # )
                /// <summary>
                /// The four *_GLOBAL values are sub-types for the weight, amount, quantity and
                /// priority settings, following their comments.
                /// </summary>
                public const int SUB_DISC_V02_WEIGHT_GLOBAL = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_DISC_V02_weight_global;      // V02  weight
                public const int SUB_DISC_V02_COUNT_GLOBAL = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_DISC_V02_count_global;      // V02  amount
                public const int SUB_DISC_V02_PCS_GLOBAL = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_DISC_V02_pcs_global;      // V02  quantity
                public const int SUB_DISC_PRIORITY_GLOBAL = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_DISC_V02_priority_global;      // V02  priority
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public UInt32 nDeptNo;
                public UInt32 nPluNo;
                public UInt16 nPluType;
                public UInt16 nDiscountType;
                public UInt16 nTarget1;
                public UInt32 nValue1;
                public UInt16 nTarget2;
                public UInt32 nValue2;
                /// <summary>
                /// Each date and time array is allocated with exactly 3 bytes. A caller that
                /// replaces one must keep that length.
                /// </summary>
                public byte[] arrStartDate = new byte[3];
                public byte[] arrEndDate = new byte[3];
                public byte[] arrStartTime = new byte[3];
                public byte[] arrEndTime = new byte[3];
                /// <summary>
                /// There is one flag per entry of DISCOUNT_DAY, up to DISCOUNT_MAX_DAY. They all
                /// start false.
                /// </summary>
                public bool[] arrWeek = new bool[(int)DISCOUNT_DAY.DISCOUNT_MAX_DAY];
                public bool blFSP;
                public UInt32 nPriority;
                #endregion property(ies)
            }

            /// <summary>
            ///  DISCOUNT_KEY 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class DiscountKey : Data.IData
            {
                #region action(s)
                /// <summary>
                /// DISCOUNT_KEY 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>DISCOUNT_KEY 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return DiscountKey.Code;
                }

                /// <summary>
                /// DISCOUNT_KEY 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>DISCOUNT_KEY</returns>
                public string GetName()
                {
                    return DiscountKey.Name;
                }

                /// <summary>
                /// DISCOUNT_KEY 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// DISCOUNT_KEY 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    // The backing field is named m_nSebDataType. It behaves the same as
                    // m_nSubDataType in the other types.
                    return m_nSebDataType;
                }

                /// <summary>
                /// DISCOUNT_KEY 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSebDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                /// <summary>
                /// The code is _V6_TYPE_DISKEY1, a different member family from the TYPE_* codes
                /// the other records use.
                /// </summary>
                public const int Code = (int)CTSERIES_LIB_CODE._V6_TYPE_DISKEY1;
                public const string Name = "DISCOUNT_KEY";
                #endregion constant(s)

                #region property(ies)
                private int m_nSebDataType;
                public UInt32 nNo;
                public UInt32 nDiscountRate;
                #endregion property(ies)
            }

            /// <summary>
            ///  STORE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Store : Data.IData
            {
                #region action(s)
                /// <summary>
                /// STORE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>STORE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Store.Code;
                }

                /// <summary>
                /// STORE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>STORE</returns>
                public string GetName()
                {
                    return Store.Name;
                }

                /// <summary>
                /// STORE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// STORE 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// STORE 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_STORE;
                public const string Name = "STORE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public string strTel;
                public string strDescription;
                #endregion property(ies)
            }

            /// <summary>
            ///  SCALE_CONFIG 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class ScaleConfig : Data.IData
            {
                #region action(s)
                /// <summary>
                /// SCALE_CONFIG 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>SCALE_CONFIG 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return ScaleConfig.Code;
                }

                /// <summary>
                /// SCALE_CONFIG 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>SCALE_CONFIG</returns>
                public string GetName()
                {
                    return ScaleConfig.Name;
                }

                /// <summary>
                /// SCALE_CONFIG 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// SCALE_CONFIG 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// SCALE_CONFIG 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_SCALE_CONFIG;
                public const string Name = "SCALE_CONFIG";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;
                public byte nIP1;
                public byte nIP2;
                public byte nIP3;
                public byte nIP4;
                /// <summary>
                /// nPort is a UInt32, but only values up to 65535 are valid TCP or UDP ports.
                /// </summary>
                public UInt32 nPort;
                #endregion property(ies)
            }

            /// <summary>
            ///  CURRENCY 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Currency : Data.IData
            {
                #region action(s)
                /// <summary>
                /// CURRENCY 구조체의 Code를 반환한다
                /// </summary>
                /// <returns>CURRENCY 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Currency.Code;
                }

                /// <summary>
                /// CURRENCY 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>CURRENCY</returns>
                public string GetName()
                {
                    return Currency.Name;
                }

                /// <summary>
                /// CURRENCY 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// CURRENCY 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// CURRENCY 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_CURRENCY;
                public const string Name = "CURRENCY";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  CLERK 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Clerk : Data.IData
            {
                #region action(s)
                /// <summary>
                /// CLERK 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>CLERK 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Clerk.Code;
                }

                /// <summary>
                /// CLERK 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>CLERK</returns>
                public string GetName()
                {
                    return Clerk.Name;
                }

                /// <summary>
                /// CLERK 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// CLERK 구조체의 하위데이터를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// CLERK 구조체의 하위데이터를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위데이터</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_CLERK;
                public const string Name = "CLERK";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public string strNickName;
                /// <summary>
                /// The password is held as a plain string field, public like every other field
                /// here.
                /// </summary>
                public string strPassword;
                /// <summary>
                /// The level values come from CLERK_LEVEL, according to the trailing comment. The
                /// field itself accepts any UInt32.
                /// </summary>
                public UInt32 nLevel; //CLERK_LEVEL    
                #endregion property(ies)
            }

            /// <summary>
            ///  CATEGORYNAME 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class CategoryName : Data.IData
            {
                #region action(s)
                /// <summary>
                /// CATEGORYNAME 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>CATEGORYNAME 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return CategoryName.Code;
                }

                /// <summary>
                /// CATEGORYNAME 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>CATEGORYNAME</returns>
                public string GetName()
                {
                    return CategoryName.Name;
                }

                /// <summary>
                /// CATEGORYNAME 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// CATEGORYNAME 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// CATEGORYNAME 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_CATEGORYNAME;
                public const string Name = "CATEGORYNAME";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public UInt32 nCategoryNo;
                public string strCategoryName;
                public bool blCategoryKey;
                public string strCategoryImage;
                #endregion property(ies)
            }

            /// <summary>
            ///  SCROLLMSG 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class ScrollMsg : Data.IData
            {
                #region action(s)
                /// <summary>
                /// SCROLLMSG 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>SCROLLMSG 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return ScrollMsg.Code;
                }

                /// <summary>
                /// SCROLLMSG 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>SCROLLMSG</returns>
                public string GetName()
                {
                    return ScrollMsg.Name;
                }

                /// <summary>
                /// SCROLLMSG 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// SCROLLMSG 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// SCROLLMSG 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_SCROLLMSG;
                public const string Name = "SCROLLMSG";
                /// <summary>
                /// SUB_SCROLLMSG and SUB_SCROLLMSG_V01 have the same value, so a comparison against
                /// either one matches both.
                /// </summary>
                public const int SUB_SCROLLMSG = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_SCROLLMSG;   // V01 ( 실제 사용 # )
                public const int SUB_SCROLLMSG_V01 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_SCROLLMSG;   // V01 ( 실제 사용 # )
                public const int SUB_SCROLLMSG_V02 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_SCROLLMSG_V02; // V02 ( 실제 사용 # )
                public const int SUB_SCROLLMSG_V03 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_SCROLLMSG_V03; // V03 ( 실제 사용 # )
                /// <summary>
                /// V04 maps to the LABEL_IMAGE sub code rather than to a SCROLLMSG one, and its
                /// comment marks it as no longer used.
                /// </summary>
                public const int SUB_SCROLLMSG_V04 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LABEL_IMAGE; // V04 ( 실제 사용 # ) -> 더이상 사용 안함. LABEL_IMAGE 구조체를 사용함. V02.20 에 TITLE MESSAGE 이미지 기능을 위해 추가됨
                /// <summary>
                /// This sub-type carries the wait time, which is kept in nWaitTime.
                /// </summary>
                public const int SUB_SCROLLMSG_WAITTIME_GLOBAL = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_SCROLLMSG_ptop_waittime_global;
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public byte nEffect;
                public string strMessage;
                public byte nSpeed;
                public byte nBlinkCt;
                public byte nFontSize;
                public byte nImageId;
                public bool blUse; //  사용유무                
                public bool blDateSetting; // 날짜 설정                
                /// <summary>
                /// These four arrays are sized in the constructor from SCROLLMSG_DATE and
                /// SCROLLMSG_TIME. The Discount arrays with similar names are fixed at 3 bytes
                /// instead.
                /// </summary>
                public byte[] arrStartDate;
                public byte[] arrEndDate;
                public byte[] arrStartTime;
                public byte[] arrEndTime;
                public UInt32 nWaitTime;
                /// <summary>
                /// The week flags are sized by SAMEDAY_MAX, not by DISCOUNT_DAY as in Discount.
                /// </summary>
                public bool[] arrWeek = new bool[(int)SAMEDAY_MAX.MAX_SAMEDAY];
                /// <summary>
                /// The constructor allocates the four date and time arrays, so they are non-null on
                /// a new instance.
                /// </summary>
                public ScrollMsg()
                {
                    if (arrStartDate == null) arrStartDate = new byte[(int)SCROLLMSG_DATE.SCROLLMSG_MAX_DATE];
                    if (arrEndDate == null) arrEndDate = new byte[(int)SCROLLMSG_DATE.SCROLLMSG_MAX_DATE];
                    if (arrStartTime == null) arrStartTime = new byte[(int)SCROLLMSG_TIME.SCROLLMSG_MAX_TIME];
                    if (arrEndTime == null) arrEndTime = new byte[(int)SCROLLMSG_TIME.SCROLLMSG_MAX_TIME];
                }
                #endregion property(ies)
            }

            /// <summary>
            ///  CATEGORYIMAGE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class CategoryImage : Plu_image
            {
                /// <summary>
                /// The step order is part of the protocol. A download sends the file first and then
                /// the category name.
                /// </summary>
                public enum DownloadSendStep
                {
                    /// <summary>
                    /// None is -1, so that no step is selected, and the real steps count up from 0.
                    /// </summary>
                    None = -1,
                    FTPSendFile = 0,
                    CategoryName,
                }
                /// <summary>
                /// An upload runs in the opposite order to a download: the category name first,
                /// then the file.
                /// </summary>
                public enum UploadSendStep
                {
                    None = -1,
                    CategoryName = 0,
                    FTPSendFile
                }
            }

            /// <summary>
            ///  MOVIE_FILE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class MovieFile : Data.IData, IFilePath
            {
                #region action(s)
                /// <summary>
                /// MOVIE_FILE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>MOVIE_FILE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return MovieFile.Code;
                }

                /// <summary>
                /// MOVIE_FILE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>MOVIE_FILE</returns>
                public string GetName()
                {
                    return MovieFile.Name;
                }

                /// <summary>
                /// MOVIE_FILE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// MOVIE_FILE 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// MOVIE_FILE 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                /// <summary>
                /// The file name is strName itself, so renaming the record also changes the file
                /// that IFilePath points to.
                /// </summary>
                public string GetFileName()
                {
                    return this.strName;
                }

                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_MOVIE_FILE;
                public const string Name = "MOVIE_FILE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  LABEL_CAPTION 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Label_Caption : Data.IData
            {
                #region action(s)
                /// <summary>
                /// LABEL_CAPTION 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>LABEL_CAPTION 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Label_Caption.Code;
                }

                /// <summary>
                /// LABEL_CAPTION 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>LABEL_CAPTION</returns>
                public string GetName()
                {
                    return Label_Caption.Name;
                }

                /// <summary>
                /// LABEL_CAPTION 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// LABEL_CAPTION 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// LABEL_CAPTION 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_LABEL_CAPTION;
                public const string Name = "LABEL_CAPTION";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  SLIDE_SHOW 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class SlideShow : Data.IData, IFilePath, IFileDestinationPath
            {
                /// <summary>
                /// A download sends the file first and then the scroll message. An upload reverses
                /// the order.
                /// </summary>
                public enum DownloadSendStep
                {
                    None = -1,
                    FTPSendFile = 0,
                    ScrollMessage
                }
                public enum UploadSendStep
                {
                    None = -1,
                    ScrollMessage = 0,
                    FTPSendFile
                }
                #region action(s)
                /// <summary>
                /// SLIDE_SHOW 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>SLIDE_SHOW 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return SlideShow.Code;
                }

                /// <summary>
                /// SLIDE_SHOW 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>SLIDE_SHOW</returns>
                public string GetName()
                {
                    return SlideShow.Name;
                }

                /// <summary>
                /// SLIDE_SHOW 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// SLIDE_SHOW 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// SLIDE_SHOW 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                /// <summary>
                /// Returns strName, which may be null because nothing initialises it.
                /// </summary>
                public string GetFileName()
                {
                    return this.strName;
                }

                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_SLIDE_SHOW;
                public const string Name = "SLIDE_SHOW";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public string strName;
                /// <summary>
                /// The constructor sets this to an empty string, so it is never null unless a
                /// caller assigns null.
                /// </summary>
                public string DestinationPath { get; set; }

                public SlideShow()
                {
                    DestinationPath = string.Empty;
                }

                #endregion property(ies)
            }

            /// <summary>
            ///  VERSIONINFO 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class VersionInfo : Data.IData
            {
                #region action(s)
                /// <summary>
                /// VERSIONINFO 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>VERSIONINFO 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return VersionInfo.Code;
                }

                /// <summary>
                /// VERSIONINFO 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>VERSIONINFO</returns>
                public string GetName()
                {
                    return VersionInfo.Name;
                }

                /// <summary>
                /// VERSIONINFO 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// VERSIONINFO 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// VERSIONINFO 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_VERSIONINFO;
                public const string Name = "VERSIONINFO";
                /// <summary>
                /// The sub-types select either a scale model or the count of remaining PLU,
                /// ingredient or transaction records.
                /// </summary>
                public const int SUB_LP17 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_LP17;
                public const int SUB_CT100 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CT100;
                public const int SUB_POSCALE = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_POSCALE;
                public const int SUB_CL3000 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL3000;
                public const int SUB_CL5000 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL5000;
                public const int SUB_CL5000J = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL5000J;
                public const int SUB_CL5200 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL5200;
                public const int SUB_CL5200J = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL5200J;
                public const int SUB_CL5500 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL5500;
                public const int SUB_CL7200 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_CL7200;
                public const int SUB_REMAIN_PLU = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_REMAIN_PLU;
                public const int SUB_REMAIN_INGREDIENT = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_REMAIN_INGREDIENT;
                public const int SUB_REMAIN_TRANSACTION = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_REMAIN_TRANS;
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public UInt32 nScaleModel;
                public UInt32 nScaleClass;
                public UInt32 nScaleType;
                public UInt32 nScaleId;
                public UInt32 nMainVer;
                public UInt32 nSubVer;
                public UInt32 nDataVer;
                public UInt32 nNation;
                /// <summary>
                /// nRemainCt and nRemainType belong with the SUB_REMAIN_* sub-types above.
                /// </summary>
                public UInt32 nRemainCt;
                public UInt32 nRemainType;
                public string strNation;
                public string strReserve;
                // 8000 (HTTP) 버전 정보
                public string strModel;
                public string strType;
                public string strVersion;
                public string strCustomer;
                public string strLanguage;
                #endregion property(ies)
            }

            /// <summary>
            ///  CUSTOMER 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Customer : Data.IData
            {
                #region action(s)
                /// <summary>
                /// CUSTOMER 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>CUSTOMER 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Customer.Code;
                }

                /// <summary>
                /// CUSTOMER 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>CUSTOMER</returns>
                public string GetName()
                {
                    return Customer.Name;
                }

                /// <summary>
                /// CUSTOMER 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// CUSTOMER 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// CUSTOMER 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_CUSTOMER;
                public const string Name = "CUSTOMER";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public string strTel;
                /// <summary>
                /// nCreditLimit is unsigned, so it cannot hold a negative limit.
                /// </summary>
                public UInt32 nCreditLimit;
                public string strAdd1;
                public string strAdd2;
                public string strAdd3;
                #endregion property(ies)
            }

            /// <summary>
            ///  CHANGE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Change : Data.IData
            {
                #region action(s)
                /// <summary>
                /// CHANGE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>CHANGE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Change.Code;
                }

                /// <summary>
                /// CHANGE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>CHANGE</returns>
                public string GetName()
                {
                    return Change.Name;
                }

                /// <summary>
                /// CHANGE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// CHANGE 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// CHANGE 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_CHANGE;
                public const string Name = "CHANGE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public int nCommState;
                public UInt32 nNo;
                public string strName;
                #endregion property(ies)
            }

            /// <summary>
            ///  REPORT_SCALE 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Report_scale : Data.IData
            {
                #region action(s)
                /// <summary>
                /// REPORT_SCALE 구조체의 코드를 반환한다
                /// </summary>
                /// <returns>REPORT_SCALE 구조체의 코드 <see cref="CTSERIES_LIB_CODE"/></returns>
                public int GetCode()
                {
                    return Report_scale.Code;
                }

                /// <summary>
                /// REPORT_SCALE 구조체의 이름을 반환한다
                /// </summary>
                /// <returns>REPORT_SCALE</returns>
                public string GetName()
                {
                    return Report_scale.Name;
                }

                /// <summary>
                /// REPORT_SCALE 구조체의 버전을 반환한다
                /// </summary>
                /// <returns>1.0</returns>
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// REPORT_SCALE 구조체의 하위구조체를 반환한다
                /// </summary>
                /// <returns>하위구조체</returns>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                /// <summary>
                /// REPORT_SCALE 구조체의 하위구조체를 설정한다
                /// </summary>
                /// <param name="nSubData">설정할 하위구조체</param>
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)CTSERIES_LIB_CODE.TYPE_REPORT_SCALE;
                public const string Name = "REPORT_SCALE";

                /// <summary>
                /// V01 and V02 report sub-types are defined. ReportID_CL5000 is a report
                /// identifier, not a sub-type.
                /// </summary>
                public const int SUB_REPORT_SCALE = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_REPORTSCALE;
                public const int SUB_REPORT_SCALE_V02 = (int)CTSERIES_LIB_SUB_CODE.SUB_CLTYPE_REPORTSCALE_V02;
                
                public const int ReportID_CL5000 = (int)REPORT_ID.REPORT_ID_CL5000;
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                /// <summary>
                /// The fields are signed int, unlike the UInt32 numbers in the other records.
                /// Totals above int.MaxValue wrap around silently.
                /// </summary>
                public int nNo;
                public string strName;
                public int nPeriodType;
                public int nScaleID;
                public int nScaleMode;
                public int nTaxId;
                public int nTaxType;
                public int nTaxRate;
                public int nTax;
                /// <summary>
                /// Each category keeps four values: an amount, a count, a weight and a quantity.
                /// Example: nVoid, nVoidCount, nVoidWeight and nVoidQty.
                /// </summary>
                public int nKCash;
                public int nAmount;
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
                public int nCustomer;
                public int nCustomerCount;
                public int nCustomerWeight;
                public int nCustomerQty;
                public int nCdOpen;
                public int nSaleCount;
                public int nWeight;
                public int nPcs;
                public int nPrice;
                /// <summary>
                /// The reset and current date and time arrays are allocated at exactly 3 bytes
                /// each.
                /// </summary>
                public byte[] arrResetDate = new byte[3];
                public byte[] arrResetTime = new byte[3];
                public byte[] arrDate = new byte[3];
                public byte[] arrTime = new byte[3];
                #endregion property(ies)
            }
        }
    }
}
