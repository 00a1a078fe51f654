/*
 * Imports PLU rows from one named worksheet of an Excel workbook into the form's PLU data table
 * through Excel interop. A map from application field IDs to Excel column numbers decides which
 * cells feed which table columns, and the department and PLU-number columns identify each row. A
 * replace import deletes the table rows first, while an update import edits matching rows and adds
 * new ones. Nutrition rows can go straight to their database in one session, and progress, cancel
 * and outcome pass through the status dialog before Excel is closed and its COM objects released.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;

using AlteVik;
using AlteVik.AppDefines;
using System.Reflection;
using System.Linq;

namespace CL_Works_Pro
{
	public partial class frmPLU : Form, IDataTransaction
	{
		#region Excel 입출력
		/// <summary>
		/// blOverWrite picks a replace import (true) or an update import (false); the outcome is
		/// reported through m_dlgExcelStatus.
		/// </summary>
		private bool ProcImportExcelFile(bool blOverWrite)
		{
			bool rt = false;
			PLUDataListView.ClearSelection();

			Dictionary<int, string> mapXlField = null;
			// Keys are application field IDs and values are 1-based Excel column numbers; field 1
			// is read as the department column and field 2 as the PLU-number column.
			Dictionary<int, int> mapXl = m_clExcelInfo.m_mapAppFieldToXlField;

			Microsoft.Office.Interop.Excel.Application excelApp;
			Microsoft.Office.Interop.Excel.Workbook excelWorkbook;
			Microsoft.Office.Interop.Excel.Worksheet excelWorkSheet = null;
			object oMissiong = System.Reflection.Missing.Value;

			excelApp = new Microsoft.Office.Interop.Excel.Application();
			excelApp.Visible = false;
			excelWorkbook = excelApp.Workbooks.Open(m_clExcelInfo.m_strExcelFileName,
				oMissiong, oMissiong, oMissiong, oMissiong, oMissiong, oMissiong,
				oMissiong, oMissiong, oMissiong, oMissiong, oMissiong, oMissiong,

				oMissiong, oMissiong);

			// The flag stays raised while rows are added or changed and is lowered again before
			// either return.
			m_nUpdateData = true;
			foreach (Microsoft.Office.Interop.Excel.Worksheet workSheet in excelWorkbook.Worksheets)
			{
				if (workSheet.Name.CompareTo(m_clExcelInfo.m_strSheetName) == 0)
				{
					excelWorkSheet = workSheet;
					break;
				}
				// Each sheet that does not match is released at once; the matching sheet is
				// released only after the import ends.
				releaseObject(workSheet);
			}
			if (excelWorkSheet == null)
			{
				m_dlgExcelStatus.SetResult(false, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERR_XLIMPORT_NOSHEET", "Could not find excel sheet."));
				m_nUpdateData = false;
				excelWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
				excelApp.Quit();
				releaseObject(excelWorkbook);
				releaseObject(excelApp);
				return rt;
			}

			// Inverts the map to Excel column to table column name, keeping only columns above
			// zero, so unmapped fields are never read.
			mapXlField = new Dictionary<int, string>();
			foreach (int nAppField in mapXl.Keys)
			{
				if (mapXl.ContainsKey(nAppField))
				{
					int nXlField = mapXl[nAppField];
					if (nXlField > 0)
					{
						mapXlField.Add(nXlField, GetPLUDBFieldNameByFieldID(nAppField));
					}
				}
			}

			try
			{
				int nCount = 0;
				Microsoft.Office.Interop.Excel.Range usedRange = excelWorkSheet.UsedRange;
				// Row 1 is taken as the header, so a sheet with only a header imports nothing but
				// still reports completion.
				if (usedRange.Rows.Count > 1)//Loat some Data
				{
					mapXlField.Keys.Min();

					int nDepXlIndex = mapXl[1];
					int nPLUNoXlIndex = mapXl[2];

					int nDept = 0;
					int nPLU = 0;
					if (nPLUNoXlIndex < 0)
					{
						throw new Exception(string.Format("Invalid Index!\nPLUNo : {0}", nPLUNoXlIndex));
					}
					// 여기서 오버라이트 가 false일 경우 먼저 가지고 와야 한다. 없으면 추가
					if (blOverWrite && m_PLUDataTable.Rows.Count > 0)
					{
						// Rows are deleted from the end backwards so the indexes still to visit
						// stay valid while the collection changes.
						for (int i = m_PLUDataTable.Rows.Count - 1; i >= 0; i--)
						{
							m_PLUDataTable.Rows[i].Delete();
						}
					}
					//20141020_Excel 정보영양성분 부가기능 사용하지 않는 제품을 영양성분 테이블에 insert하는 문제 픽스
					m_dlgExcelStatus.SetMinMax(nCount, usedRange.Rows.Count - 1);
					string sField = string.Empty;
					string sWhere = string.Empty;
					string sValue = string.Empty;
					string colDeptNo = m_PLUDataTable.Columns["DeptNo"].ColumnName;
					string colLUNo = m_PLUDataTable.Columns["PluNo"].ColumnName;
					int nExistRowCount = 0;
					DataRow[] rows = null;
					DBHandlerForNutri dbSessionForNutri = null;
					// Direct nutrition writes happen only when field 400 has a level below 3. A
					// replace import drops all existing nutrition rows, an update import only
					// replaces those of the PLUs it reads; nothing is written if it stops midway.
					if (GetFieldLevel(400) < 3)
					{
						dbSessionForNutri = new DBHandlerForNutri();
						dbSessionForNutri.DBOpen();
						if (blOverWrite)
						{
							DeleteAllDtNutriDB(dbSessionForNutri);
						}
					}

					for (int nRow = 2; nRow <= usedRange.Rows.Count; nRow++)
					{
						// Rows with an empty PLU-number cell are skipped and do not count toward
						// progress.
						if (excelWorkSheet.Cells[nRow, nPLUNoXlIndex].Value != null)
						{
							if (nDepXlIndex > 0)
							{
								Int32.TryParse(Convert.ToString(excelWorkSheet.Cells[nRow, nDepXlIndex].Value), out nDept);
							}
							else
							{
								nDept = 1;
							}
							// A PLU cell that does not parse as an integer skips the whole row.
							if (Int32.TryParse(excelWorkSheet.Cells[nRow, nPLUNoXlIndex].Value.ToString(), out nPLU))
							{
								DataRow drBase = m_PLUDataTable.NewRow();
								if (!blOverWrite)
								{
									// In update mode, looks up an existing row with the same
									// department and PLU number; only when none is found is a new
									// row added.
									sWhere = string.Format("{0} = {1} and {2} = {3}", colDeptNo, nDept, colLUNo, nPLU);
									rows = m_PLUDataTable.Select(sWhere);
									nExistRowCount = rows.Count();
								}
								
								if (blOverWrite || (!blOverWrite && nExistRowCount == 0))
								{
									drBase["DeptNo"] = (nDepXlIndex > 0 ? nDept : 1);
									drBase["PluNo"] = nPLU;
									m_PLUDataTable.Rows.Add(drBase);
									drBase.AcceptChanges();
								}
								int iColCount = 0;
								// department 1 when the sheet has none, as for the PLU row
								int xlColCategory = 1;
								int xlColIndex = 0;
								foreach (int nXlIndex in mapXlField.Keys)
								{
									sField = mapXlField[nXlIndex];
									if (!string.IsNullOrEmpty(sField))
									{
										if (sField == "DeptNo")
										{
											sValue = Convert.ToString(excelWorkSheet.Cells[nRow, nXlIndex].Value);
											if (string.IsNullOrEmpty(sValue))
											{
												sValue = "1";
											}
											else
											{
												sValue = Convert.ToString(excelWorkSheet.Cells[nRow, nXlIndex].Value);
											}
											xlColCategory = Convert.ToInt32(sValue);
										}
									
										else
										{
											sValue = Convert.ToString(excelWorkSheet.Cells[nRow, nXlIndex].Value);
											if (sField == "PluNo")
											{
												xlColIndex = Convert.ToInt32(sValue);
											}
										}


										// The value always goes to drBase; when an existing row
										// was found, drBase was never added to the table, so the
										// change that stays is the one copied into rows[0].
										drBase[sField] = GetConvertedValue(sValue, sField);

										if (nExistRowCount > 0)
										{
											rows[0][sField] = GetConvertedValue(sValue, sField);

										}

									}
									iColCount++;
								}
								// data base로 바로 전송
								if (dbSessionForNutri != null)
								{
									DirectNutriDTO directNutriDTO = new DirectNutriDTO(xlColCategory, xlColIndex);
									// iColCount equals the number of mapped Excel columns read for
									// this row.
									SetNutriDtoFromXl(ref directNutriDTO, excelWorkSheet, nRow, iColCount);
									InsertXlDataToDtNutri(dbSessionForNutri, directNutriDTO);
								}
								m_dlgExcelStatus.SetValue(nCount);
								nCount++;

								// Lets the status dialog handle its cancel button mid-import; a
								// cancel throws and lands in the catch below, skipping the
								// nutrition commit.
								Application.DoEvents();
								if (m_dlgExcelStatus.ForceStop)
								{
									throw new Exception("Canceled!");
								}
							}
						}
					}
					// the nutrition rows are written only once the whole sheet is read
					if (dbSessionForNutri != null)
					{
						dbSessionForNutri.Commit();
					}
				}
				m_dlgExcelStatus.SetValue(nCount);
				m_dlgExcelStatus.SetResult(true, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "MSG_XLIMPORE_COMPLETE", "Excel import complete."));
			}
			catch (Exception ex)
			{
				// Any failure inside the import, cancel included, is shown as the dialog's result
				// text instead of being rethrown.
				m_dlgExcelStatus.SetResult(false, ex.Message);
			}

			m_nUpdateData = false;
			
			// Refreshes the vertical edit panel from the first grid row once the grid has been
			// refilled.
			if (IsVerticalEditVisibleEnabled() && PLUDataListView.Rows.Count > 0)
			{
				SetVerticalWindow(0);
			}

			// The workbook is closed without saving, so the source file is never changed by the
			// import.
			excelWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
			excelApp.Quit();

			releaseObject(excelWorkSheet);
			releaseObject(excelWorkbook);
			releaseObject(excelApp);
			
			UpdateStatusInfor();
			return rt;
		}
		/// <summary>
		/// Runs the session's delete query, clearing all nutrition rows before a replace import
		/// writes new ones in the same session.
		/// </summary>
		private void DeleteAllDtNutriDB(DBHandlerForNutri dbSessionForNutri)
        {
            dbSessionForNutri.SetDeleteQuery();
            dbSessionForNutri.ExecuteQuery();
		}
		#endregion
	}
}
