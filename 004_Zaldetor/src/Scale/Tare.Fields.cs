/*
 * Declares two records nested in Data.Structure: a tare entry and a PLU image file entry. Each
 * reports a fixed code taken from Data.Kind and a fixed name. Plu_image also keeps a sub-data type
 * that SetSubData stores and GetSubData reads back. It reports strName as its file name and holds
 * a settable destination path.
 */
using System;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {
            /// <summary>
            ///  TARE 구조체 (코드, 필드) <see cref="Data.Structure"/>
            /// </summary>
            public partial class Tare
            {
                #region action(s)
                /// <summary>
                /// Returns the class constant, not an instance field, so every Tare gives the same
                /// code.
                /// </summary>
                public int GetCode()
                {
                    return Tare.Code;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)Data.Kind.TARE;
                public const string Name = "TARE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public string strName;
                public byte nType;
                public UInt32 nValue;
                #endregion property(ies)
            }

            /// <summary>
            ///  PLU 이미지 파일 구조체 <see cref="Data.Structure"/>
            /// </summary>
            public class Plu_image : Data.IData, IFilePath, IFileDestinationPath
            {
                #region action(s)
                public int GetCode()
                {
                    return Plu_image.Code;
                }

                public string GetName()
                {
                    return Plu_image.Name;
                }

                public string GetVersion()
                {
                    // The version is the literal "1.0" for every instance, whatever its field
                    // values.
                    return "1.0";
                }

                /// <summary>
                /// Gives the value SetSubData last stored, or 0 before any call, since that is the
                /// default of an int field.
                /// </summary>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }

                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                public string GetFileName()
                {
                    // The file name is strName as it stands, so it is null until strName is
                    // assigned.
                    return this.strName;
                }
                #endregion action(s)

                #region constant(s)
                public const int Code = (int)Data.Kind.PLU_IMAGE;
                public const string Name = "PLU_IMAGE";
                #endregion constant(s)

                #region property(ies)
                private int m_nSubDataType;
                public UInt32 nNo;
                public UInt16 nDepart;
                public UInt32 nPLU;
                public string strName;
                public string DestinationPath { get; set; }
                #endregion property(ies)
            }
        }
    }
}
