using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using AlteVik;
using DBManager;
using ExcelManager;
using GarveLor;
using Zaldetor;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
	/// <summary>
	/// The PLU screen (MENU_PLU): the PLUs of TbPlu in a list (PLUDataListView) paged by
	/// cbPageNumber, the selected PLU in the edit controls (the "vertical window"), save through
	/// CDBManager, import from an Excel workbook (frmExcelImport -> frmSelUpload ->
	/// frmStatusWindow -> ProcImportExcelFile) or a CSV/text file (frmCSVImport ->
	/// ProcImportCSVFile), the barcode of a PLU and the printed list.
	/// </summary>
	public partial class frmPLU
	{
		private const int PAGE_SIZE = 20;

		private frmMain frmMainFrame;
		private DataTable m_PLUDataTable;
		private DataGridView PLUDataListView;
		private CExcelInfor m_clExcelInfo;
		private frmStatusWindow m_dlgExcelStatus;
		// true while an import fills m_PLUDataTable: the list events then leave the edit controls alone
		private bool m_nUpdateData = false;
		// the PLU shown in the edit controls
		private DataRow m_drCurrent = null;
		private int m_nPrintRow = 0;
		// the printed list starts with what identifies a PLU, then the list's other columns
		private static readonly string[] PRINT_FIRST_COLUMNS = { "DeptNo", "PluNo", "Name1", "UnitPrice" };

		/// <summary>
		/// The edit controls and the PLU field (Zaldetor schema ID) each shows.
		/// </summary>
		private Dictionary<Control, int> m_dicEditFields;

		public frmPLU(frmMain fMain)
		{
			frmMainFrame = fMain;
			InitializeComponent();

			m_dicEditFields = new Dictionary<Control, int>()
			{
				{ txtItemDescA, 10 },       // Name1
				{ txtItemPriceA, 6 },       // Unit Price
				{ txtItemDescB, 30 },       // Name2
				{ txtItemPriceB, 91 },      // Special Price
				{ txtItemDescC, 31 },       // Name3
				{ txtItemPriceC, 100 },     // Fixed Weight
				{ txtGradeDesc, 92 },       // Name4
				{ txtRestGradeDesc, 93 },   // Name5
				{ Hold3Days, 16 },          // Sell By Date
				{ Hold3AHoldTime, 17 },     // Sell By Time
				{ Hold3BHoldTime, 19 },     // Packed Time
				{ numClassIndex, 9 },       // Group No
			};
			foreach (Control ctrl in m_dicEditFields.Keys)
			{
				NumericUpDown num = ctrl as NumericUpDown;
				if (num != null)
				{
					num.Maximum = 9999;
					num.ValueChanged += new EventHandler(this.EditControl_Changed);
				}
				else if (ctrl != txtGradeDesc && ctrl != txtRestGradeDesc)
				{
					ctrl.TextChanged += new EventHandler(this.EditControl_Changed);
				}
			}

			PLUDataListView = new DataGridView();
			PLUDataListView.Name = "PLUDataListView";
			// Under the picture and the back/next buttons, above the buttons row.
			PLUDataListView.Location = new Point(pictureBox1.Left, btnBack.Bottom + 4);
			PLUDataListView.Size = new Size(pictureBox1.Width, btnImport.Top - 4 - PLUDataListView.Top);
			PLUDataListView.ReadOnly = true;
			PLUDataListView.AllowUserToAddRows = false;
			PLUDataListView.AllowUserToDeleteRows = false;
			PLUDataListView.MultiSelect = false;
			PLUDataListView.RowHeadersVisible = false;
			PLUDataListView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			PLUDataListView.SelectionChanged += new EventHandler(this.PLUDataListView_SelectionChanged);
			PLUDataListView.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.PLUDataListView_DataBindingComplete);
			PLUDataListView.CellDoubleClick += new DataGridViewCellEventHandler(this.PLUDataListView_CellDoubleClick);
			this.Controls.Add(PLUDataListView);

			// The grade texts stand beside their label on the screen (the designer put them in the
			// text-label tab, outside its bounds).
			this.Controls.Add(txtGradeDesc);
			this.Controls.Add(txtRestGradeDesc);
			btnBack.Visible = true;
			btnNext.Visible = true;
			btnBack.Click += new EventHandler(this.btnBack_Click);
			btnNext.Click += new EventHandler(this.btnNext_Click);
			btnImport.Visible = true;
			pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;

			this.TopLevel = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.Dock = DockStyle.Fill;
			this.Tag = CMenuCode.MENU_PLU;

			LoadCaption();
			LoadPLUData();
		}

		#region Load / show

		private bool OpenMainDB(CDBManager dbManager, out int nDBID)
		{
			return dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
				AppDatabase.AppDBConnectInfo(), out nDBID) == 1;
		}

		/// <summary>
		/// Reads TbPlu into m_PLUDataTable and shows it; the list shows the fields the PLU schema
		/// uses (level 1 and 2).
		/// </summary>
		public bool LoadPLUData()
		{
			CDBManager dbManager = new CDBManager();
			int nDBID;
			DataTable dtPLU = null;
			if (OpenMainDB(dbManager, out nDBID))
			{
				dbManager.SelectCmd(nDBID, "TbPlu", out dtPLU);
				dbManager.CloseDB(nDBID);
			}
			if (dtPLU == null)
			{
				frmDataTable.ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "DB_OPEN_FAIL", "The database could not be opened."),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			m_nUpdateData = true;
			m_PLUDataTable = dtPLU;
			m_PLUDataTable.DefaultView.Sort = "DeptNo, PluNo";
			PLUDataListView.DataSource = m_PLUDataTable.DefaultView;

			SetListColumns();
			foreach (KeyValuePair<Control, int> item in m_dicEditFields)
			{
				string strColumn = GetPLUDBFieldNameByFieldID(item.Value);
				item.Key.Enabled = GetFieldLevel(item.Value) < 3 && m_PLUDataTable.Columns.Contains(strColumn);
			}
			m_nUpdateData = false;

			FillGradeDescLists();
			if (PLUDataListView.Rows.Count > 0)
				SetVerticalWindow(0);
			else
				SetVerticalWindow(-1);
			UpdateStatusInfor();
			return true;
		}

		/// <summary>
		/// The list shows the columns of the fields the schema uses, under the fields' names.
		/// </summary>
		private void SetListColumns()
		{
			Dictionary<int, FieldInfo> dicSchema = AppInformation.GetPLUFieldSchema();
			foreach (DataGridViewColumn col in PLUDataListView.Columns)
			{
				FieldInfo field = dicSchema.Values.FirstOrDefault(f => f.strDBFieldName == col.DataPropertyName);
				col.Visible = field != null && field.nLevel > 0 && field.nLevel < 3;
				if (field != null)
					col.HeaderText = field.strName;
			}
		}

		private void PLUDataListView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
				SetListColumns();
		}

		/// <summary>
		/// The grade lists offer the grade texts (Name4 / Name5) the PLUs already use.
		/// </summary>
		private void FillGradeDescLists()
		{
			ComboBox[][] arrLists = { new ComboBox[] { cbGradeDesc, cbGradeDescGraphic }, new ComboBox[] { cbRestGradeDesc, cbRestGradeDescGraphic } };
			Control[] arrText = { txtGradeDesc, txtRestGradeDesc };
			for (int i = 0; i < arrLists.Length; i++)
			{
				string strColumn = GetPLUDBFieldNameByFieldID(m_dicEditFields[arrText[i]]);
				List<string> lstText = new List<string>();
				if (m_PLUDataTable.Columns.Contains(strColumn))
				{
					foreach (DataRowView drv in m_PLUDataTable.DefaultView)
					{
						string strText = Convert.ToString(drv[strColumn]);
						if (!string.IsNullOrEmpty(strText) && !lstText.Contains(strText))
							lstText.Add(strText);
					}
				}
				foreach (ComboBox cb in arrLists[i])
				{
					cb.Items.Clear();
					cb.Items.AddRange(lstText.ToArray());
				}
			}
		}

		/// <summary>
		/// The edit controls are shown (the screen is not only a list).
		/// </summary>
		private bool IsVerticalEditVisibleEnabled()
		{
			return txtItemAscii.Visible && m_PLUDataTable != null;
		}

		/// <summary>
		/// Shows the PLU of list row nRow in the edit controls (nothing with -1) and selects it.
		/// </summary>
		private void SetVerticalWindow(int nRow)
		{
			bool blUpdate = m_nUpdateData;
			m_nUpdateData = true;
			m_drCurrent = null;
			if (nRow >= 0 && nRow < PLUDataListView.Rows.Count)
			{
				DataRowView drv = PLUDataListView.Rows[nRow].DataBoundItem as DataRowView;
				m_drCurrent = drv != null ? drv.Row : null;
				PLUDataListView.ClearSelection();
				PLUDataListView.Rows[nRow].Selected = true;
				PLUDataListView.CurrentCell = PLUDataListView.Rows[nRow].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
			}

			txtItemAscii.Text = m_drCurrent == null ? string.Empty : string.Format("{0}-{1}", m_drCurrent["DeptNo"], m_drCurrent["PluNo"]);
			foreach (KeyValuePair<Control, int> item in m_dicEditFields)
			{
				string strColumn = GetPLUDBFieldNameByFieldID(item.Value);
				object value = (m_drCurrent != null && m_PLUDataTable.Columns.Contains(strColumn)) ? m_drCurrent[strColumn] : null;
				NumericUpDown num = item.Key as NumericUpDown;
				if (num != null)
				{
					decimal dValue = (value == null || value is DBNull) ? 0 : Convert.ToDecimal(value);
					num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, dValue));
				}
				else
				{
					item.Key.Text = (value == null || value is DBNull) ? string.Empty : Convert.ToString(value);
				}
			}
			pictureBox1.Image = null;
			m_nUpdateData = blUpdate;

			if (nRow >= 0 && !m_nUpdateData)
			{
				int nPage = nRow / PAGE_SIZE;
				if (nPage < cbPageNumber.Items.Count && cbPageNumber.SelectedIndex != nPage)
				{
					m_nUpdateData = true;
					cbPageNumber.SelectedIndex = nPage;
					m_nUpdateData = blUpdate;
				}
			}
		}

		/// <summary>
		/// Total count, page list and the selection in the status bar.
		/// </summary>
		private void UpdateStatusInfor()
		{
			int nTotal = PLUDataListView.Rows.Count;
			txtItemCounter.Text = nTotal.ToString();

			bool blUpdate = m_nUpdateData;
			m_nUpdateData = true;
			int nPages = Math.Max(1, (nTotal + PAGE_SIZE - 1) / PAGE_SIZE);
			cbPageNumber.Items.Clear();
			for (int i = 1; i <= nPages; i++)
				cbPageNumber.Items.Add(i.ToString());
			int nRow = PLUDataListView.CurrentRow != null ? PLUDataListView.CurrentRow.Index : 0;
			cbPageNumber.SelectedIndex = Math.Min(nPages - 1, nRow / PAGE_SIZE);
			m_nUpdateData = blUpdate;

			if (frmMainFrame != null)
				frmMainFrame.ShowPLUStatus(nTotal, m_drCurrent == null ? string.Empty : txtItemAscii.Text);
		}

		#endregion

		#region PLU fields

		private FieldInfo GetFieldInfo(int nFieldID)
		{
			FieldInfo field;
			AppInformation.GetPLUFieldSchema().TryGetValue(nFieldID, out field);
			return field;
		}

		/// <summary>
		/// DB column of a PLU field (empty when the schema does not list it).
		/// </summary>
		private string GetPLUDBFieldNameByFieldID(int nFieldID)
		{
			FieldInfo field = GetFieldInfo(nFieldID);
			return field == null ? string.Empty : field.strDBFieldName;
		}

		/// <summary>
		/// Level of a PLU field: 1 mandatory, 2 used, 3 not used (a field the schema does not list
		/// is not used).
		/// </summary>
		private int GetFieldLevel(int nFieldID)
		{
			FieldInfo field = GetFieldInfo(nFieldID);
			return field == null ? 3 : field.nLevel;
		}

		/// <summary>
		/// A text (cell, CSV field or edit control) as the value of a TbPlu column; empty text is
		/// no value. A text that is not of the column's kind throws.
		/// </summary>
		private object GetConvertedValue(string sValue, string sField)
		{
			Type type = m_PLUDataTable.Columns[sField].DataType;
			if (string.IsNullOrEmpty(sValue) || sValue.Trim().Length == 0)
				return type == typeof(string) ? (object)string.Empty : DBNull.Value;
			if (type == typeof(string))
				return sValue;
			if (type == typeof(DateTime))
				return Convert.ToDateTime(sValue);
			if (type == typeof(bool))
				return sValue.Trim() != "0" && !sValue.Trim().Equals("false", StringComparison.OrdinalIgnoreCase);
			double dValue = double.Parse(sValue.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
			if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
				dValue = Math.Round(dValue);
			return Convert.ChangeType(dValue, type, CultureInfo.InvariantCulture);
		}

		private void EditControl_Changed(object sender, EventArgs e)
		{
			if (m_nUpdateData || m_drCurrent == null || !m_dicEditFields.ContainsKey((Control)sender))
				return;
			string strColumn = GetPLUDBFieldNameByFieldID(m_dicEditFields[(Control)sender]);
			if (!m_PLUDataTable.Columns.Contains(strColumn))
				return;
			NumericUpDown num = sender as NumericUpDown;
			string strValue = num != null ? num.Value.ToString(CultureInfo.CurrentCulture) : ((Control)sender).Text;
			object value;
			try
			{
				value = GetConvertedValue(strValue, strColumn);
			}
			catch (FormatException)
			{
				// Not a number (yet): the row keeps its value until the text is one.
				return;
			}
			if (!object.Equals(m_drCurrent[strColumn], value))
				m_drCurrent[strColumn] = value;
		}

		#endregion

		#region Save / delete

		/// <summary>
		/// Writes the list to TbPlu through CDBManager in one go: rows of the list that TbPlu lacks
		/// are added, changed ones updated, and TbPlu's rows no longer in the list deleted.
		/// </summary>
		public bool SavePLUData()
		{
			PLUDataListView.EndEdit();
			CDBManager dbManager = new CDBManager();
			int nDBID;
			if (!OpenMainDB(dbManager, out nDBID))
				return false;
			int nRet = 0;
			try
			{
				DataTable dtDB;
				if (dbManager.SelectCmd(nDBID, "TbPlu", out dtDB) != 1 || dtDB == null)
					return false;
				dtDB.PrimaryKey = new DataColumn[] { dtDB.Columns["DeptNo"], dtDB.Columns["PluNo"] };
				HashSet<string> setKeys = new HashSet<string>();
				foreach (DataRow dr in m_PLUDataTable.Rows)
				{
					if (dr.RowState == DataRowState.Deleted)
						continue;
					setKeys.Add(dr["DeptNo"] + "-" + dr["PluNo"]);
					DataRow drDB = dtDB.Rows.Find(new object[] { dr["DeptNo"], dr["PluNo"] });
					if (drDB == null)
					{
						drDB = dtDB.NewRow();
						CopyPLURow(dr, drDB);
						dtDB.Rows.Add(drDB);
					}
					else
					{
						CopyPLURow(dr, drDB);
					}
				}
				foreach (DataRow drDB in dtDB.Rows.Cast<DataRow>().ToList())
				{
					if (!setKeys.Contains(drDB["DeptNo"] + "-" + drDB["PluNo"]))
						drDB.Delete();
				}
				nRet = dbManager.ExcuteCmd(nDBID, "TbPlu", dtDB);
			}
			finally
			{
				dbManager.CloseDB(nDBID);
			}
			if (nRet == 1)
			{
				m_PLUDataTable.AcceptChanges();
				FillGradeDescLists();
			}
			else
			{
				frmDataTable.ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "SAVE_FAIL", "Saving the data failed."),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return nRet == 1;
		}

		private static void CopyPLURow(DataRow drFrom, DataRow drTo)
		{
			foreach (DataColumn col in drFrom.Table.Columns)
			{
				if (!drTo.Table.Columns.Contains(col.ColumnName))
					continue;
				object value = drFrom[col];
				if (!object.Equals(drTo[col.ColumnName], value))
					drTo[col.ColumnName] = value;
			}
		}

		private void DeletePLUData(bool blAll)
		{
			if (blAll)
			{
				foreach (DataRowView drv in m_PLUDataTable.DefaultView.Cast<DataRowView>().ToList())
					drv.Row.Delete();
			}
			else if (m_drCurrent != null)
			{
				m_drCurrent.Delete();
			}
			SetVerticalWindow(PLUDataListView.Rows.Count > 0 ? 0 : -1);
			UpdateStatusInfor();
		}

		#endregion

		#region Import

		/// <summary>
		/// Chooses a workbook or a CSV/text file and imports it.
		/// </summary>
		private void ImportFromFile()
		{
			CExcelInfor clExcelInfo = new CExcelInfor();
			clExcelInfo.InitializeExcelInfo();
			clExcelInfo.m_nExcelWorkType = ExcelWorkType.ImportExcel;
			using (OpenFileDialog opDlg = new OpenFileDialog())
			{
				opDlg.Title = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "IMPORT_TITLE", "Please select a file to import");
				opDlg.Filter = clExcelInfo.GetFileDialogFilterString(ExcelWorkType.ImportExcel)
					+ "|CSV File (*.csv)|*.csv|Text File (*.txt)|*.txt|Text File (*.dat)|*.dat";
				if (opDlg.ShowDialog(this) != DialogResult.OK)
					return;
				clExcelInfo.m_strExcelFileName = opDlg.FileName;
			}

			string strExt = Path.GetExtension(clExcelInfo.m_strExcelFileName).ToLowerInvariant();
			if (strExt == ".xls" || strExt == ".xlsx")
			{
				using (frmExcelImport dlgExcel = new frmExcelImport(clExcelInfo))
				{
					dlgExcel.m_strExcelImportFileName = clExcelInfo.m_strExcelFileName;
					dlgExcel.m_arrListPairInfor = GetImportFieldList();
					if (dlgExcel.ShowDialog(this) != DialogResult.OK)
						return;
				}
				bool? blOverWrite = AskUpdateType();
				if (blOverWrite.HasValue)
					ImportExcelFile(clExcelInfo, blOverWrite.Value);
			}
			else
			{
				clExcelInfo.m_nExcelWorkType = strExt == ".csv" ? ExcelWorkType.ImportCSV : (strExt == ".dat" ? ExcelWorkType.ImportDat : ExcelWorkType.ImportText);
				using (frmCSVImport dlgCSV = new frmCSVImport(clExcelInfo))
				{
					if (dlgCSV.ShowDialog(this) != DialogResult.OK)
						return;
					bool? blOverWrite = AskUpdateType();
					if (blOverWrite.HasValue)
						ImportCSVFile(clExcelInfo, dlgCSV, blOverWrite.Value);
				}
			}
		}

		/// <summary>
		/// frmSelUpload: update the list (false) or replace it (true); null when cancelled.
		/// </summary>
		private bool? AskUpdateType()
		{
			using (frmSelUpload dlgSel = new frmSelUpload(false))
			{
				DialogResult ret = dlgSel.ShowDialog(this);
				if (ret == DialogResult.OK)
					return false;
				if (ret == DialogResult.Ignore)
					return true;
				return null;
			}
		}

		/// <summary>
		/// The PLU fields a sheet column can be paired with: those the schema uses that TbPlu has.
		/// </summary>
		public List<StPairList> GetImportFieldList()
		{
			List<StPairList> lstPair = new List<StPairList>();
			foreach (FieldInfo field in AppInformation.GetPLUFieldSchema().Values.OrderBy(f => f.nCode))
			{
				if (field.nLevel > 0 && field.nLevel < 3 && m_PLUDataTable.Columns.Contains(field.strDBFieldName))
				{
					StPairList pair = new StPairList();
					pair.strListColName = field.strName;
					pair.nPLUCode = field.nCode;
					lstPair.Add(pair);
				}
			}
			return lstPair;
		}

		private void ShowStatusWindow(string strTitle)
		{
			m_dlgExcelStatus = new frmStatusWindow(strTitle);
			if (this.Visible)
				m_dlgExcelStatus.Show(this.TopLevelControl as Form ?? this);
		}

		/// <summary>
		/// Imports the sheet and column pairs chosen in frmExcelImport into the list, updating it
		/// or replacing it (blOverWrite); the status window shows the progress and the result.
		/// </summary>
		public bool ImportExcelFile(CExcelInfor clExcelInfo, bool blOverWrite)
		{
			m_clExcelInfo = clExcelInfo;
			ShowStatusWindow(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "IMPORT_EXCEL", "Excel Import"));
			ProcImportExcelFile(blOverWrite);
			FillGradeDescLists();
			return m_dlgExcelStatus.Result;
		}

		/// <summary>
		/// Imports the CSV/text file with the column IDs, start row, delimiter and comment symbol
		/// chosen in frmCSVImport.
		/// </summary>
		public bool ImportCSVFile(CExcelInfor clExcelInfo, frmCSVImport dlgCSV, bool blOverWrite)
		{
			m_clExcelInfo = clExcelInfo;
			ShowStatusWindow(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "IMPORT_CSV", "CSV Import"));
			ProcImportCSVFile(blOverWrite, dlgCSV);
			FillGradeDescLists();
			return m_dlgExcelStatus.Result;
		}

		/// <summary>
		/// The status window of the last import (its result stays shown until it is closed).
		/// </summary>
		public frmStatusWindow ImportStatusWindow
		{
			get { return m_dlgExcelStatus; }
		}

		/// <summary>
		/// Column k of each data line (from the start row, comment lines skipped) goes to the PLU
		/// field frmCSVImport.m_arrIDList[k] (0: the column is not imported). Like the Excel import,
		/// blOverWrite empties the list first; otherwise a line whose DeptNo/PluNo is in the list
		/// updates that PLU and the others are added.
		/// </summary>
		private bool ProcImportCSVFile(bool blOverWrite, frmCSVImport dlgCSV)
		{
			PLUDataListView.ClearSelection();
			m_nUpdateData = true;
			try
			{
				List<string[]> lstLines = new List<string[]>();
				string[] arrLines = File.ReadAllLines(m_clExcelInfo.m_strExcelFileName, Encoding.GetEncoding(AppInformation.AppLanguageCode));
				for (int i = Math.Max(dlgCSV.m_nStartRow, 1) - 1; i < arrLines.Length; i++)
				{
					if (arrLines[i].Trim().Length == 0 || arrLines[i].StartsWith(dlgCSV.m_strCommentSymbol, StringComparison.Ordinal))
						continue;
					lstLines.Add(arrLines[i].Split(dlgCSV.m_chDelimeter));
				}

				Dictionary<int, string> mapColField = new Dictionary<int, string>();
				for (int k = 0; k < frmCSVImport.m_arrIDList.Length; k++)
				{
					string sField = GetPLUDBFieldNameByFieldID(frmCSVImport.m_arrIDList[k]);
					if (frmCSVImport.m_arrIDList[k] > 0 && m_PLUDataTable.Columns.Contains(sField) && !mapColField.ContainsValue(sField))
						mapColField.Add(k, sField);
				}
				if (!mapColField.ContainsValue("PluNo"))
				{
					throw new Exception(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "ERR_NO_PLUNO_COLUMN", "No column is the PLU No."));
				}
				int nDepCol = mapColField.FirstOrDefault(p => p.Value == "DeptNo").Value != null ? mapColField.First(p => p.Value == "DeptNo").Key : -1;
				int nPLUCol = mapColField.First(p => p.Value == "PluNo").Key;

				if (blOverWrite)
				{
					for (int i = m_PLUDataTable.Rows.Count - 1; i >= 0; i--)
					{
						if (m_PLUDataTable.Rows[i].RowState != DataRowState.Deleted)
							m_PLUDataTable.Rows[i].Delete();
					}
				}
				m_dlgExcelStatus.SetMinMax(0, lstLines.Count);
				int nCount = 0;
				foreach (string[] arrValues in lstLines)
				{
					int nDept = 1;
					int nPLU;
					if (nDepCol >= 0 && nDepCol < arrValues.Length)
						Int32.TryParse(arrValues[nDepCol].Trim(), out nDept);
					if (nPLUCol < arrValues.Length && Int32.TryParse(arrValues[nPLUCol].Trim(), out nPLU))
					{
						DataRow[] rows = m_PLUDataTable.Select(string.Format("DeptNo = {0} and PluNo = {1}", nDept, nPLU));
						DataRow dr = rows.Length > 0 ? rows[0] : null;
						if (dr == null)
						{
							dr = m_PLUDataTable.NewRow();
							dr["DeptNo"] = nDept;
							dr["PluNo"] = nPLU;
							m_PLUDataTable.Rows.Add(dr);
						}
						foreach (KeyValuePair<int, string> item in mapColField)
						{
							if (item.Key < arrValues.Length && item.Value != "DeptNo" && item.Value != "PluNo")
								dr[item.Value] = GetConvertedValue(arrValues[item.Key].Trim(), item.Value);
						}
					}
					m_dlgExcelStatus.SetValue(++nCount);
					Application.DoEvents();
					if (m_dlgExcelStatus.ForceStop)
					{
						throw new Exception("Canceled!");
					}
				}
				m_dlgExcelStatus.SetResult(true, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "MSG_CSVIMPORT_COMPLETE", "CSV import complete."));
			}
			catch (Exception ex)
			{
				m_dlgExcelStatus.SetResult(false, ex.Message);
			}
			m_nUpdateData = false;
			if (IsVerticalEditVisibleEnabled())
				SetVerticalWindow(PLUDataListView.Rows.Count > 0 ? 0 : -1);
			UpdateStatusInfor();
			return m_dlgExcelStatus.Result;
		}

		/// <summary>
		/// The Excel objects are COM objects only under Office's interop; the stand-in's are not.
		/// </summary>
		private void releaseObject(object obj)
		{
			if (obj != null && Marshal.IsComObject(obj))
				Marshal.ReleaseComObject(obj);
		}

		#endregion

		#region Print

		/// <summary>
		/// The list of PLUs (the columns the list shows, PRINT_FIRST_COLUMNS first) as a print document.
		/// </summary>
		public PrintDocument GetPrintDocument()
		{
			PrintDocument doc = new PrintDocument();
			doc.DocumentName = this.Text;
			doc.BeginPrint += (s, e) => m_nPrintRow = 0;
			doc.PrintPage += new PrintPageEventHandler(this.PrintDocument_PrintPage);
			return doc;
		}

		private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Func<DataGridViewColumn, int> firstOrder = c => { int n = Array.IndexOf(PRINT_FIRST_COLUMNS, c.DataPropertyName); return n < 0 ? PRINT_FIRST_COLUMNS.Length : n; };
			List<DataGridViewColumn> lstCols = PLUDataListView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(firstOrder).ThenBy(c => c.DisplayIndex).ToList();
			using (Font font = new Font(FontFamily.GenericSansSerif, 8F))
			using (Font fontBold = new Font(FontFamily.GenericSansSerif, 8F, FontStyle.Bold))
			{
				Rectangle rc = e.MarginBounds;
				float fLine = font.GetHeight(e.Graphics) + 2;
				float fColWidth = lstCols.Count > 0 ? (float)rc.Width / Math.Min(lstCols.Count, 8) : rc.Width;
				float y = rc.Top;
				for (int i = 0; i < lstCols.Count && i < 8; i++)
					e.Graphics.DrawString(lstCols[i].HeaderText, fontBold, Brushes.Black, new RectangleF(rc.Left + i * fColWidth, y, fColWidth, fLine));
				y += fLine;
				e.Graphics.DrawLine(Pens.Black, rc.Left, y, rc.Right, y);
				while (m_nPrintRow < PLUDataListView.Rows.Count && y + fLine <= rc.Bottom)
				{
					for (int i = 0; i < lstCols.Count && i < 8; i++)
					{
						string strValue = Convert.ToString(PLUDataListView.Rows[m_nPrintRow].Cells[lstCols[i].Index].FormattedValue);
						e.Graphics.DrawString(strValue, font, Brushes.Black, new RectangleF(rc.Left + i * fColWidth, y, fColWidth, fLine));
					}
					y += fLine;
					m_nPrintRow++;
				}
				e.HasMorePages = m_nPrintRow < PLUDataListView.Rows.Count;
			}
		}

		#endregion

		#region IDataTransaction

		public bool OnCallFunctions(AppDefines.AppFuncCode functions)
		{
			switch (functions)
			{
				case AppDefines.AppFuncCode.Save:
					return SavePLUData();
				case AppDefines.AppFuncCode.Import:
					ImportFromFile();
					return true;
				case AppDefines.AppFuncCode.Print:
					btnPrint.PerformClick();
					return true;
				case AppDefines.AppFuncCode.Delete:
					DeletePLUData(false);
					return true;
				case AppDefines.AppFuncCode.DeleteAll:
					DeletePLUData(true);
					return true;
			}
			return false;
		}

		/// <summary>
		/// The PLUs go to the scales from the multi-download screen, not from here.
		/// </summary>
		public bool SendDataToMain(AppDefines.AppFuncCode functions)
		{
			return false;
		}

		public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
		{
		}

		public void LoadCaption()
		{
			this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "TITLE", "PLU");
			lblItem.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "ITEM_NO", "Item # :");
			label18.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PAGE_NO", "Page # :");
			btnImport.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "BTN_IMPORT", "&IMPORT");
			btnPrint.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "BTN_PRINT", "&PRINT");
			btnPLUExit.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "BTN_EXIT", "&EXIT");
		}

		/// <summary>
		/// Unsaved changes: Yes saves, No drops them, Cancel keeps the screen open.
		/// </summary>
		public bool ConfirmCloseForm()
		{
			if (m_PLUDataTable == null || m_PLUDataTable.GetChanges() == null)
				return true;
			DialogResult ret = frmDataTable.ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "SAVE_CHANGES", "Save the changes?"),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (ret == DialogResult.Yes)
				return SavePLUData();
			return ret == DialogResult.No;
		}

		#endregion

		#region Designer handlers

		private void btnSaveExitImage_Click(object sender, EventArgs e)
		{
			SavePLUData();
		}

		/// <summary>
		/// Draws the shown PLU's barcode: its external barcode, else its item code, else its PLU
		/// number.
		/// </summary>
		private void btnGenerateBarcode_Click(object sender, EventArgs e)
		{
			if (m_drCurrent == null)
				return;
			string strData = m_PLUDataTable.Columns.Contains("ExeBarcode") ? Convert.ToString(m_drCurrent["ExeBarcode"]) : string.Empty;
			if (string.IsNullOrEmpty(strData) && m_PLUDataTable.Columns.Contains("ItemCode") && !(m_drCurrent["ItemCode"] is DBNull) && Convert.ToInt32(m_drCurrent["ItemCode"]) != 0)
				strData = Convert.ToString(m_drCurrent["ItemCode"]);
			if (string.IsNullOrEmpty(strData))
				strData = Convert.ToString(m_drCurrent["PluNo"]);
			barcode1DCtl.BarcodeText = strData;
			pictureBox1.Image = barcode1DCtl.GetBarcodeImage(Math.Min(400, pictureBox1.Width - 20), Math.Min(150, pictureBox1.Height - 20));
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			ImportFromFile();
		}

		private void txtItemCounter_TextChanged(object sender, EventArgs e)
		{
			label17.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "TOTAL_RECORDS", "Total # of Records :");
		}

		private void cbPageNumber_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_nUpdateData || cbPageNumber.SelectedIndex < 0)
				return;
			int nRow = cbPageNumber.SelectedIndex * PAGE_SIZE;
			if (nRow < PLUDataListView.Rows.Count)
			{
				PLUDataListView.FirstDisplayedScrollingRowIndex = nRow;
				SetVerticalWindow(nRow);
			}
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			if (PLUDataListView.CurrentRow != null && PLUDataListView.CurrentRow.Index > 0)
				SetVerticalWindow(PLUDataListView.CurrentRow.Index - 1);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			if (PLUDataListView.CurrentRow != null && PLUDataListView.CurrentRow.Index + 1 < PLUDataListView.Rows.Count)
				SetVerticalWindow(PLUDataListView.CurrentRow.Index + 1);
		}

		private void PLUDataListView_SelectionChanged(object sender, EventArgs e)
		{
			if (m_nUpdateData || PLUDataListView.CurrentRow == null)
				return;
			DataRowView drv = PLUDataListView.CurrentRow.DataBoundItem as DataRowView;
			if (drv != null && drv.Row != m_drCurrent)
			{
				SetVerticalWindow(PLUDataListView.CurrentRow.Index);
				UpdateStatusInfor();
			}
		}

		/// <summary>
		/// A double click on a direct ingredient text (field 99) edits it in frmDIngredientEdit.
		/// </summary>
		private void PLUDataListView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || m_drCurrent == null)
				return;
			string strColumn = PLUDataListView.Columns[e.ColumnIndex].DataPropertyName;
			if (strColumn != GetPLUDBFieldNameByFieldID(99) || GetFieldLevel(99) >= 3)
				return;
			int nCode = Convert.ToInt32(m_drCurrent["PluNo"]);
			string strText = Convert.ToString(m_drCurrent[strColumn]);
			// Korea's editor has the page separator; elsewhere no other text shares the limit.
			using (frmDIngredientEdit dlgEdit = AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.KR
				? new frmDIngredientEdit(nCode, strText) : new frmDIngredientEdit(nCode, strText, 0))
			{
				if (dlgEdit.ShowDialog(this) == DialogResult.OK)
					m_drCurrent[strColumn] = dlgEdit.m_strDirectIngredientStringValue;
			}
		}

		private void btnPLUExit_Click(object sender, EventArgs e)
		{
			if (ConfirmCloseForm())
				Close();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			using (PrintPreviewDialog dlgPreview = new PrintPreviewDialog())
			{
				dlgPreview.Document = GetPrintDocument();
				dlgPreview.ShowDialog(this);
			}
		}

		private void txtGradeDesc_TextChanged(object sender, EventArgs e)
		{
			EditControl_Changed(sender, e);
		}

		private void txtRestGradeDesc_TextChanged(object sender, EventArgs e)
		{
			EditControl_Changed(sender, e);
		}

		private void cbGradeDesc_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbGradeDesc.SelectedIndex >= 0)
				txtGradeDesc.Text = cbGradeDesc.Text;
		}

		private void cbRestGradeDesc_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbRestGradeDesc.SelectedIndex >= 0)
				txtRestGradeDesc.Text = cbRestGradeDesc.Text;
		}

		private void cbGradeDescGraphic_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbGradeDescGraphic.SelectedIndex >= 0)
				txtGradeDesc.Text = cbGradeDescGraphic.Text;
		}

		private void cbRestGradeDescGraphic_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbRestGradeDescGraphic.SelectedIndex >= 0)
				txtRestGradeDesc.Text = cbRestGradeDescGraphic.Text;
		}

		private void frmPLU_MouseClick(object sender, MouseEventArgs e)
		{
			// A click beside the controls ends an edit of the list.
			PLUDataListView.EndEdit();
		}

		#endregion
	}
}
