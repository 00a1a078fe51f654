/*
 * Declares Excel extension codes (XLSX 1, XLS 2) and a struct pairing a column name with a PLU
 * code.
 */
namespace GarveLor
{
    using System.Windows.Forms;

    public enum ExcelExtentionIndex
    {
        EXT_XLSX = 1,
        EXT_XLS = 2,
    };

    public struct StPairList
    {
        public string strListColName;
        public int nPLUCode;
    }   // [ EXCEL ]
} // namespace GarveLor
