/*
 * Fills the on-screen speed-key layout of the keypad form from an Excel workbook through Office
 * COM interop. The import opens the workbook and picks a worksheet by the current scale type or by
 * a configured sheet name. It clears the layout, counts the filled cells to size the progress
 * dialog, and then walks the sheet two rows per key row: odd rows feed normal keys and even rows
 * feed shift keys. Results and errors go to the status dialog, and Excel is closed and its COM
 * objects released on every path out.
 */
using AlteVik;
using AlteVik.AppDefines;
using GarveLor;
using DBManager;
using KeyPad;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
        private bool ProcImportExcelFile()
        {
            bool bResult = false;
            // Read from the shared Excel settings and not used again in this method.
            Dictionary<int, int> dictionary = m_clExcelInfo.m_mapAppFieldToXlField;
            Microsoft.Office.Interop.Excel.Application application;
            Workbook workbook;
            Worksheet worksheet = null;
            object missing = Type.Missing;
            application = new Microsoft.Office.Interop.Excel.Application();
            workbook = application.Workbooks.Open(m_clExcelInfo.m_strExcelFileName, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            // The first sheet whose name equals either the type-derived name or the configured
            // sheet name is chosen. Each skipped sheet is released here, and the chosen one is
            // released only at the end.
            foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet2 in workbook.Worksheets)
            {
                string strTypeSheetName = "";
                // This name depends only on the keypad, not on the sheet, so it is the same for
                // every sheet in the loop. A Pole keypad on the CL7200 model overrides the generic
                // Pole name.
                switch (m_currKeyPadData.Type)
                {
                    case ScaleType.Bench:
                        strTypeSheetName = "Bench Type";
                        break;
                    case ScaleType.Pole:
                        strTypeSheetName = "Pole Type";
                        if (m_currKeyPadData.Model == ScaleModel.CL7200)
                        {
                            strTypeSheetName = "CL7200(Pole Type)";
                        }
                        break;
                    case ScaleType.Hanging:
                        strTypeSheetName = "Haning Type";
                        break;
                    case ScaleType.DoubleBody:
                        strTypeSheetName = "DoubleBody Type";
                        break;
                    case ScaleType.Self:
                        strTypeSheetName = "Selfkey Type";
                        break;
                    case ScaleType.Self100:
                        strTypeSheetName = "Selfkey100 Type";
                        break;
                    case ScaleType.CL5200_Bencn_9x6:
                        strTypeSheetName = "CL5200(Bench Type)";
                        break;
                    case ScaleType.CL5200_Hanging_12x6:
                        strTypeSheetName = "CL5200(Hanging Type)";
                        break;
                    case ScaleType.CL3000_Bench:
                        strTypeSheetName = "CL3000(Bench Type)";
                        break;
                }
                if (worksheet2.Name.CompareTo(strTypeSheetName.ToString()) == 0)
                {
                    worksheet = worksheet2;
                    break;
                }
                if (worksheet2.Name.CompareTo(m_clExcelInfo.m_strSheetName) == 0)
                {
                    worksheet = worksheet2;
                    break;
                }
                releaseObject(worksheet2);
            }
            // No sheet matched, so Excel is shut down and released here, because the try block and
            // final cleanup below are never reached.
            if (worksheet == null)
            {
                m_dlgExcelStatus.SetResult(false, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERR_XLIMPORT_NOSHEET", "Could not find excel sheet."));
                workbook.Close(false, Type.Missing, Type.Missing);
                application.Quit();
                releaseObject(workbook);
                releaseObject(application);
                return bResult;
            }
            try
            {
                string strCellValue = string.Empty;
                // The size is in key rows and columns. The sheet holds twice as many rows, because
                // each key row takes one normal row and one shift row.
                Size size = (Size)KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "KEYPAD_SIZE");
                KeyPadData data = (KeyPadData)m_currKeyPadData;
                int height = size.Height;
                int width = size.Width;
                int value_count = 0;
                // With one used row or none, nothing is cleared or imported, but the dialog still
                // reports completion.
                if (worksheet.UsedRange.Rows.Count > 1)
                {
                    // The whole grid is emptied first, so keys with blank cells come out empty
                    // instead of keeping old PLUs.
                    clearKeyPadLayout(height, width, worksheet);
                    // The count of non-empty cells becomes the progress maximum, so value_count
                    // reaches it when every filled cell has been imported.
                    int value_max = getVaildDataNum(height, width, worksheet);
                    m_dlgExcelStatus.SetMinMax(value_count, value_max);
                    for (int j = 1; j <= (height * 2); j++)
                    {
                        for (int k = 1; k <= width; k++)
                        {
                            // An empty cell gives null, which converts to an empty string and is
                            // then skipped. A numeric cell holding 12 reads as "12". A value such
                            // as 12.5 or any text makes Convert.ToInt32 throw, and the catch below
                            // reports that message, leaving the keys imported so far in place.
                            strCellValue = Convert.ToString(Convert.ToString((worksheet.Cells[j, k] as Range).Value));
                            int nPLUNo = string.IsNullOrEmpty(strCellValue) ? 0 : Convert.ToInt32(strCellValue);
                            // Sheet row j maps to key row (j-1)/2 and column k to key index k-1.
                            // For example, j=3 and j=4 both address key row 1, as its normal key
                            // and its shift key.
                            if (((j % 2) == 0) && (!string.IsNullOrEmpty(strCellValue)))
                            {
                                if (m_currKeyPadData.Model != ScaleModel.CL7200)
                                {
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].ShiftKey.Text = GetPLUNameByDeptNoAndPLUNo(data.DepartmentNo, nPLUNo);
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].ShiftKey.Value = nPLUNo;
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].ShiftKey.Item = KeyItem.PLU;
                                    value_count++;
                                }
                                else if (m_currKeyPadData.Model == ScaleModel.CL7200)
                                {
                                    // On the CL7200, shift values are passed to the keypad data
                                    // under the current main key instead of being written to the
                                    // on-screen controls.
                                    data.SetKeyExcelData(m_currentMainKey, 0, 1, ((j - 1) / 2), k - 1, nPLUNo);
                                    value_count++;
                                }
                            }
                            else if(((j % 2) != 0) && (!string.IsNullOrEmpty(strCellValue)))
                            {
                                if (m_currKeyPadData.Model != ScaleModel.CL7200)
                                {
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].NormalKey.Text = GetPLUNameByDeptNoAndPLUNo(data.DepartmentNo, nPLUNo);
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].NormalKey.Value = nPLUNo;
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].NormalKey.Item = KeyItem.PLU;
                                    value_count++;
                                }
                                else if (m_currKeyPadData.Model == ScaleModel.CL7200)
                                {                               
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].NormalKey.Text = GetPLUNameByDeptNoAndPLUNo(data.DepartmentNo, nPLUNo);
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].NormalKey.Value = nPLUNo;
                                    m_ArrCtrlSpeedKey[((j - 1) / 2)][k - 1].NormalKey.Item = KeyItem.PLU;
                                    value_count++;
                                }
                            }
                            // A 5 ms pause that pumps Windows messages after every cell, so the
                            // progress dialog can repaint during a long import.
                            Delay(5);
                            m_dlgExcelStatus.SetValue(value_count);
                        }
                    }
                    SelectAllKey();
                    ClearKeySelection();
                }
                m_dlgExcelStatus.SetResult(true, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "MSG_XLIMPORE_COMPLETE", "Excel import complete."));
            }
            catch (Exception exception)
            {
                m_dlgExcelStatus.SetResult(false, exception.Message);
            }
            // Closes the workbook without saving, then quits Excel before the COM references are
            // released.
            workbook.Close(false, Type.Missing, Type.Missing);
            application.Quit();
            releaseObject(worksheet);
            releaseObject(workbook);
            releaseObject(application);
            return bResult;
        }

        /// <summary>
        /// Counts the non-empty cells in the first row*2 rows and col columns, the same area the
        /// import reads. Every cell is fetched through COM, so this makes a second full pass over
        /// the sheet.
        /// </summary>
        private int getVaildDataNum(int row, int col, Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet)
        {
            int count = 0;
            for (int i = 1; i <= (row * 2); i++)
            {
                for (int j = 1; j <= col; j++)
                {
                    if (!string.IsNullOrEmpty(Convert.ToString((xlWorkSheet.Cells[i, j] as Range).Value)))
                    {
                        count += 1;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Resets each key's text to null and its item to None over the same row*2 by col area,
        /// with odd sheet rows clearing normal keys and even rows clearing shift keys. The key
        /// Value is left unchanged.
        /// </summary>
        private void clearKeyPadLayout(int row, int col, Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet)
        {
            for (int i = 1; i <= (row * 2); i++)
            {
                for (int j = 1; j <= col; j++)
                {
                    string str = null;
                    if ((i % 2) == 0)
                    {                       
                        m_ArrCtrlSpeedKey[((i - 1) / 2)][j - 1].ShiftKey.Text = str ;                        
                        m_ArrCtrlSpeedKey[((i - 1) / 2)][j - 1].ShiftKey.Item = KeyItem.None;
                    }
                    else if ((i % 2) != 0)
                    {
                        m_ArrCtrlSpeedKey[((i - 1) / 2)][j - 1].NormalKey.Text = str;
                        m_ArrCtrlSpeedKey[((i - 1) / 2)][j - 1].NormalKey.Item = KeyItem.None;
                    }
                }
            }
        }

        /// <summary>
        /// Waits about MS milliseconds by polling the clock instead of sleeping. DoEvents keeps the
        /// form responsive, so other UI events, including user input, can run during the wait. It
        /// returns the time at which the wait ended.
        /// </summary>
        private static DateTime Delay(int MS)
        {
            DateTime now = DateTime.Now;
            TimeSpan span = new TimeSpan(0, 0, 0, 0, MS);
            DateTime time2 = now.Add(span);
            // The loop runs until the current time has passed the deadline, so Delay(0) still
            // makes at least one DoEvents call.
            while (time2 >= now)
            {
                System.Windows.Forms.Application.DoEvents();
                now = DateTime.Now;
            }
            return DateTime.Now;
        }
    }
}
