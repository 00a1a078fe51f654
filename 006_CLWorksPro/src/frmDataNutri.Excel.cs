using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using Excel = Microsoft.Office.Interop.Excel;

namespace CL_Works_Pro
{
    /// <summary>
    /// Excel import and export of a data page's grid (frmDataNutri): the first sheet's first row
    /// names the table's columns, each further row is one record. The workbook goes through
    /// Microsoft.Office.Interop.Excel.
    /// </summary>
    public class CDataExcelManager
    {
        private const string EXCEL_FILE_FILTER = "Excel (*.xlsx;*.xls)|*.xlsx;*.xls";

        /// <summary>
        /// Reads a workbook into dtData: a row whose key (the table's first key column, else its
        /// first column) is already there is changed, any other row is added.
        /// </summary>
        /// <param name="dataType">the kind of data (the sheet's name on export)</param>
        /// <param name="dgvView">the grid showing dtData</param>
        /// <param name="nFirstColumn">the grid's first data column (the ones before are check boxes)</param>
        /// <param name="dtData">the table the rows go into</param>
        /// <param name="strFileName">the workbook; empty: the user chooses it</param>
        /// <returns>the number of rows read, -1 when nothing was read</returns>
        public int ImportExcel(DataType dataType, DataGridView dgvView, int nFirstColumn, DataTable dtData, string strFileName = "")
        {
            if (string.IsNullOrEmpty(strFileName))
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = EXCEL_FILE_FILTER;
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return -1;
                    strFileName = dlg.FileName;
                }
            }

            Excel.Application excelApp = new Excel.Application();
            try
            {
                Excel.Workbook workbook = excelApp.Workbooks.Open(strFileName);
                if (workbook.Worksheets.Count < 1)
                    return -1;
                Excel.Worksheet sheet = (Excel.Worksheet)workbook.Worksheets[1];
                Excel.Range used = sheet.UsedRange;
                int nLastRow = used.Row + used.Rows.Count - 1;
                int nLastCol = used.Column + used.Columns.Count - 1;

                // 첫 행의 제목 -> 테이블 컬럼 (컬럼 이름 또는 grid 의 제목)
                Dictionary<int, DataColumn> dicColumn = new Dictionary<int, DataColumn>();
                for (int nCol = 1; nCol <= nLastCol; nCol++)
                {
                    string strTitle = Convert.ToString(((Excel.Range)sheet.Cells[1, nCol]).Value2);
                    DataColumn col = FindColumn(dgvView, nFirstColumn, dtData, strTitle);
                    if (col != null)
                        dicColumn[nCol] = col;
                }
                if (dicColumn.Count == 0)
                    return -1;

                DataColumn colKey = dtData.PrimaryKey.Length > 0 ? dtData.PrimaryKey[0] : dtData.Columns[0];
                int nCount = 0;
                for (int nRow = 2; nRow <= nLastRow; nRow++)
                {
                    Dictionary<DataColumn, object> values = new Dictionary<DataColumn, object>();
                    foreach (KeyValuePair<int, DataColumn> pair in dicColumn)
                    {
                        object obValue = ((Excel.Range)sheet.Cells[nRow, pair.Key]).Value2;
                        values[pair.Value] = ConvertValue(obValue, pair.Value.DataType);
                    }
                    if (!values.ContainsKey(colKey) || values[colKey] == DBNull.Value)
                        continue;

                    DataRow drTarget = null;
                    foreach (DataRow dr in dtData.Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted && Equals(dr[colKey], values[colKey]))
                        {
                            drTarget = dr;
                            break;
                        }
                    }
                    bool blNew = drTarget == null;
                    if (blNew)
                        drTarget = dtData.NewRow();
                    foreach (KeyValuePair<DataColumn, object> pair in values)
                        drTarget[pair.Key] = pair.Value;
                    if (blNew)
                        dtData.Rows.Add(drTarget);
                    nCount++;
                }
                workbook.Close(false);
                return nCount;
            }
            finally
            {
                excelApp.Quit();
            }
        }

        /// <summary>
        /// Writes the grid's rows (as shown, after its filter) to a workbook: a title row of the
        /// table's column names, then one row per record.
        /// </summary>
        /// <param name="strFileName">the workbook; empty: the user chooses it</param>
        /// <returns>the number of rows written, -1 when nothing was written</returns>
        public int ExportExcel(DataType dataType, DataGridView dgvView, string strFileName)
        {
            if (string.IsNullOrEmpty(strFileName))
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Filter = EXCEL_FILE_FILTER;
                    dlg.FileName = dataType.ToString() + ".xlsx";
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return -1;
                    strFileName = dlg.FileName;
                }
            }

            List<DataGridViewColumn> listColumn = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn col in dgvView.Columns)
            {
                if (!string.IsNullOrEmpty(col.DataPropertyName))
                    listColumn.Add(col);
            }
            listColumn.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));

            Excel.Application excelApp = new Excel.Application();
            try
            {
                Excel.Workbook workbook = excelApp.Workbooks.Add();
                Excel.Worksheet sheet = (Excel.Worksheet)workbook.Worksheets[1];
                sheet.Name = dataType.ToString();
                for (int nCol = 0; nCol < listColumn.Count; nCol++)
                    ((Excel.Range)sheet.Cells[1, nCol + 1]).Value2 = listColumn[nCol].DataPropertyName;

                int nRow = 2;
                foreach (DataGridViewRow row in dgvView.Rows)
                {
                    for (int nCol = 0; nCol < listColumn.Count; nCol++)
                    {
                        object obValue = row.Cells[listColumn[nCol].Index].Value;
                        ((Excel.Range)sheet.Cells[nRow, nCol + 1]).Value2 = (obValue == DBNull.Value) ? null : obValue;
                    }
                    nRow++;
                }
                workbook.SaveAs(strFileName);
                workbook.Close(false);
                return nRow - 2;
            }
            finally
            {
                excelApp.Quit();
            }
        }

        private static DataColumn FindColumn(DataGridView dgvView, int nFirstColumn, DataTable dtData, string strTitle)
        {
            if (string.IsNullOrEmpty(strTitle))
                return null;
            strTitle = strTitle.Trim();
            if (dtData.Columns.Contains(strTitle))
                return dtData.Columns[strTitle];
            for (int i = nFirstColumn; i < dgvView.Columns.Count; i++)
            {
                DataGridViewColumn col = dgvView.Columns[i];
                if (col.HeaderText == strTitle && dtData.Columns.Contains(col.DataPropertyName))
                    return dtData.Columns[col.DataPropertyName];
            }
            return null;
        }

        private static object ConvertValue(object obValue, Type type)
        {
            if (obValue == null || (obValue is string && ((string)obValue).Trim() == string.Empty))
                return type == typeof(string) ? (object)string.Empty : DBNull.Value;
            if (type == typeof(DateTime) && obValue is double)
                return DateTime.FromOADate((double)obValue);
            return Convert.ChangeType(obValue, type);
        }
    }
}
