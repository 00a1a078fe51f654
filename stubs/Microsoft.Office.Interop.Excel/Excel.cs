// Stand-in for Microsoft.Office.Interop.Excel (the COM interop of Microsoft Excel), which is not
// served by NuGet and has no Office or COM behind it here. Only the members that the program
// calls are here (Application, Workbooks.Open/Add, Workbook, Worksheets, Worksheet, Range/Cells
// with Value/Value2, UsedRange, Columns.AutoFit, Interior.Color, NumberFormat(Local), Close,
// SaveAs, Quit). The workbooks are real .xls/.xlsx files, read and written through NPOI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// The Excel application: holds the open workbooks. Nothing is shown; Visible and
	/// DisplayAlerts are kept only as values.
	/// </summary>
	public class Application
	{
		private readonly Workbooks m_workbooks;

		public Application()
		{
			m_workbooks = new Workbooks(this);
		}

		public bool Visible { get; set; }

		public bool DisplayAlerts { get; set; }

		public Workbooks Workbooks
		{
			get { return m_workbooks; }
		}

		/// <summary>
		/// Closes every open workbook without saving.
		/// </summary>
		public void Quit()
		{
			foreach (Workbook wb in new List<Workbook>(m_workbooks.m_list))
			{
				wb.Close(false);
			}
		}
	}

	public class Workbooks : IEnumerable
	{
		internal readonly List<Workbook> m_list = new List<Workbook>();
		private readonly Application m_app;

		internal Workbooks(Application app)
		{
			m_app = app;
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>1-based, as in Excel.</summary>
		public Workbook this[object Index]
		{
			get { return m_list[Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>
		/// Opens an .xls or .xlsx file (the format is read from the content). Only Filename is
		/// used; the other arguments of Excel's Open are accepted and ignored.
		/// </summary>
		public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
			object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
			object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
			object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
		{
			string strPath = Path.GetFullPath(Filename);
			IWorkbook book;
			using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				book = WorkbookFactory.Create(fs);
			}
			Workbook wb = new Workbook(m_app, book, strPath);
			m_list.Add(wb);
			return wb;
		}

		/// <summary>
		/// A new workbook with one sheet, "Sheet1". It is kept as .xlsx until SaveAs names an .xls
		/// file.
		/// </summary>
		public Workbook Add(object Template = null)
		{
			XSSFWorkbook book = new XSSFWorkbook();
			book.CreateSheet("Sheet1");
			Workbook wb = new Workbook(m_app, book, null);
			m_list.Add(wb);
			return wb;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Workbook>(m_list).GetEnumerator();
		}
	}

	public class Workbook
	{
		private readonly Application m_app;
		internal IWorkbook m_book;
		private string m_strPath;
		private Sheets m_sheets;
		private readonly Dictionary<string, ICellStyle> m_dicStyles = new Dictionary<string, ICellStyle>();

		internal Workbook(Application app, IWorkbook book, string strPath)
		{
			m_app = app;
			m_book = book;
			m_strPath = strPath;
			m_sheets = new Sheets(this);
		}

		public Application Application
		{
			get { return m_app; }
		}

		public string FullName
		{
			get { return m_strPath ?? Name; }
		}

		public string Name
		{
			get { return m_strPath != null ? Path.GetFileName(m_strPath) : "Book1"; }
		}

		public Sheets Worksheets
		{
			get { return m_sheets; }
		}

		public Sheets Sheets
		{
			get { return m_sheets; }
		}

		public dynamic ActiveSheet
		{
			get { return m_book.NumberOfSheets > 0 ? m_sheets.GetSheet(m_book.ActiveSheetIndex) : null; }
		}

		/// <summary>
		/// Closes the workbook; with SaveChanges true it is saved first (to Filename when given).
		/// </summary>
		public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
		{
			if (SaveChanges is bool && (bool)SaveChanges)
			{
				if (Filename is string)
					SaveAs(Filename);
				else
					Save();
			}
			m_app.Workbooks.m_list.Remove(this);
		}

		public void Save()
		{
			if (m_strPath == null)
				throw new InvalidOperationException("The workbook has no file name: use SaveAs.");
			Write(m_strPath);
		}

		/// <summary>
		/// Writes the workbook to Filename; an .xls name gets the Excel 97-2003 format, any other
		/// the .xlsx format (the values and number formats are carried over when that changes).
		/// </summary>
		public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
			object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null,
			object ConflictResolution = null, object AddToMru = null, object TextCodepage = null,
			object TextVisualLayout = null, object Local = null)
		{
			string strPath = Path.GetFullPath(Convert.ToString(Filename));
			bool blXls = string.Equals(Path.GetExtension(strPath), ".xls", StringComparison.OrdinalIgnoreCase);
			if (blXls != (m_book is HSSFWorkbook))
			{
				IWorkbook src = m_book;
				m_book = blXls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
				m_dicStyles.Clear();
				m_sheets = new Sheets(this);
				CopyBook(src);
			}
			m_strPath = strPath;
			Write(strPath);
		}

		private void Write(string strPath)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				m_book.Write(ms);
				File.WriteAllBytes(strPath, ms.ToArray());
			}
		}

		private void CopyBook(IWorkbook src)
		{
			IWorkbook dst = m_book;
			for (int s = 0; s < src.NumberOfSheets; s++)
			{
				ISheet sheetSrc = src.GetSheetAt(s);
				ISheet sheetDst = dst.CreateSheet(sheetSrc.SheetName);
				for (int r = sheetSrc.FirstRowNum; r <= sheetSrc.LastRowNum; r++)
				{
					IRow rowSrc = sheetSrc.GetRow(r);
					if (rowSrc == null)
						continue;
					IRow rowDst = sheetDst.CreateRow(r);
					for (int c = Math.Max((int)rowSrc.FirstCellNum, 0); c < rowSrc.LastCellNum; c++)
					{
						ICell cellSrc = rowSrc.GetCell(c);
						if (cellSrc == null)
							continue;
						object value = Range.ReadCell(cellSrc);
						ICell cellDst = rowDst.CreateCell(c);
						string strFormat = cellSrc.CellStyle != null ? cellSrc.CellStyle.GetDataFormatString() : null;
						System.Drawing.Color? color = GetFillColor(cellSrc.CellStyle);
						if ((!string.IsNullOrEmpty(strFormat) && strFormat != "General") || color.HasValue)
						{
							cellDst.CellStyle = GetStyle(cellDst, strFormat, color);
						}
						Range.WriteCell(cellDst, value);
					}
				}
			}
		}

		internal System.Drawing.Color? GetFillColor(ICellStyle style)
		{
			if (style == null || style.FillPattern != FillPattern.SolidForeground)
				return null;
			IColor c = style.FillForegroundColorColor;
			byte[] rgb = c is XSSFColor ? ((XSSFColor)c).RGB : c is HSSFColor ? ((HSSFColor)c).RGB : null;
			if (rgb == null || rgb.Length < 3)
				return null;
			return System.Drawing.Color.FromArgb(rgb[rgb.Length - 3], rgb[rgb.Length - 2], rgb[rgb.Length - 1]);
		}

		/// <summary>
		/// One shared cell style per number format and fill colour (a workbook holds a limited
		/// number of styles).
		/// </summary>
		internal ICellStyle GetStyle(ICell cell, string strFormat, System.Drawing.Color? color)
		{
			ICellStyle styleOld = cell.CellStyle;
			if (strFormat == null)
				strFormat = styleOld != null ? styleOld.GetDataFormatString() : null;
			if (color == null)
				color = GetFillColor(styleOld);
			string strKey = (strFormat ?? "") + "|" + (color.HasValue ? color.Value.ToArgb().ToString() : "");
			ICellStyle style;
			if (!m_dicStyles.TryGetValue(strKey, out style))
			{
				style = m_book.CreateCellStyle();
				if (!string.IsNullOrEmpty(strFormat))
					style.DataFormat = m_book.CreateDataFormat().GetFormat(strFormat);
				if (color.HasValue)
				{
					System.Drawing.Color col = color.Value;
					if (style is XSSFCellStyle)
					{
						((XSSFCellStyle)style).SetFillForegroundColor(new XSSFColor(new byte[] { col.R, col.G, col.B }));
					}
					else
					{
						HSSFColor similar = ((HSSFWorkbook)m_book).GetCustomPalette().FindSimilarColor(col.R, col.G, col.B);
						style.FillForegroundColor = similar.Indexed;
					}
					style.FillPattern = FillPattern.SolidForeground;
				}
				m_dicStyles.Add(strKey, style);
			}
			return style;
		}
	}

	/// <summary>
	/// The worksheets of a workbook, indexed from 1 or by name.
	/// </summary>
	public class Sheets : IEnumerable
	{
		private readonly Workbook m_wb;
		private readonly Dictionary<ISheet, Worksheet> m_dicSheets = new Dictionary<ISheet, Worksheet>();

		internal Sheets(Workbook wb)
		{
			m_wb = wb;
		}

		public int Count
		{
			get { return m_wb.m_book.NumberOfSheets; }
		}

		public dynamic this[object Index]
		{
			get
			{
				if (Index is string)
				{
					int n = m_wb.m_book.GetSheetIndex((string)Index);
					if (n < 0)
						throw new ArgumentException("No sheet named " + Index);
					return GetSheet(n);
				}
				return GetSheet(Convert.ToInt32(Index) - 1);
			}
		}

		/// <summary>
		/// Adds a new sheet at the end (Excel's positioning arguments are ignored).
		/// </summary>
		public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
		{
			int n = 1;
			while (m_wb.m_book.GetSheetIndex("Sheet" + n) >= 0)
				n++;
			m_wb.m_book.CreateSheet("Sheet" + n);
			return GetSheet(m_wb.m_book.NumberOfSheets - 1);
		}

		internal Worksheet GetSheet(int nIndex)
		{
			ISheet sheet = m_wb.m_book.GetSheetAt(nIndex);
			Worksheet ws;
			if (!m_dicSheets.TryGetValue(sheet, out ws))
			{
				ws = new Worksheet(m_wb, sheet);
				m_dicSheets.Add(sheet, ws);
			}
			return ws;
		}

		public IEnumerator GetEnumerator()
		{
			List<Worksheet> list = new List<Worksheet>();
			for (int i = 0; i < Count; i++)
				list.Add(GetSheet(i));
			return list.GetEnumerator();
		}
	}

	public class Worksheet
	{
		internal readonly Workbook m_wb;
		internal readonly ISheet m_sheet;

		internal Worksheet(Workbook wb, ISheet sheet)
		{
			m_wb = wb;
			m_sheet = sheet;
		}

		public string Name
		{
			get { return m_sheet.SheetName; }
			set { m_wb.m_book.SetSheetName(m_wb.m_book.GetSheetIndex(m_sheet), value); }
		}

		internal int MaxRow
		{
			get { return m_wb.m_book is HSSFWorkbook ? 65536 : 1048576; }
		}

		internal int MaxColumn
		{
			get { return m_wb.m_book is HSSFWorkbook ? 256 : 16384; }
		}

		/// <summary>All cells of the sheet; Cells[row, column] is one cell (1-based).</summary>
		public Range Cells
		{
			get { return new Range(this, 1, 1, MaxRow, MaxColumn, RangeKind.Cells); }
		}

		public Range Rows
		{
			get { return new Range(this, 1, 1, MaxRow, MaxColumn, RangeKind.Rows); }
		}

		/// <summary>All columns; Columns["A:C"] is columns A to C.</summary>
		public Range Columns
		{
			get { return new Range(this, 1, 1, MaxRow, MaxColumn, RangeKind.Columns); }
		}

		/// <summary>
		/// The block from the first to the last used row and column (A1 on an empty sheet).
		/// </summary>
		public Range UsedRange
		{
			get
			{
				int nFirstRow = -1, nLastRow = -1, nFirstCol = int.MaxValue, nLastCol = -1;
				for (int r = m_sheet.FirstRowNum; r <= m_sheet.LastRowNum; r++)
				{
					IRow row = m_sheet.GetRow(r);
					if (row == null || row.FirstCellNum < 0)
						continue;
					if (nFirstRow < 0)
						nFirstRow = r;
					nLastRow = r;
					nFirstCol = Math.Min(nFirstCol, row.FirstCellNum);
					nLastCol = Math.Max(nLastCol, row.LastCellNum - 1);
				}
				if (nFirstRow < 0)
					return new Range(this, 1, 1, 1, 1, RangeKind.Cells);
				return new Range(this, nFirstRow + 1, nFirstCol + 1, nLastRow + 1, nLastCol + 1, RangeKind.Cells);
			}
		}

		/// <summary>The range between two addresses ("A1", "AN1") or one address ("A1:AN1").</summary>
		public Range get_Range(object Cell1, object Cell2 = null)
		{
			Range r1 = Cell1 as Range ?? ParseAddress(Convert.ToString(Cell1));
			if (Cell2 == null || Cell2 == Type.Missing)
				return r1;
			Range r2 = Cell2 as Range ?? ParseAddress(Convert.ToString(Cell2));
			return new Range(this, Math.Min(r1.m_nRow1, r2.m_nRow1), Math.Min(r1.m_nCol1, r2.m_nCol1),
				Math.Max(r1.m_nRow2, r2.m_nRow2), Math.Max(r1.m_nCol2, r2.m_nCol2), RangeKind.Cells);
		}

		internal Range ParseAddress(string strAddress)
		{
			string[] parts = strAddress.Replace("$", "").Split(':');
			CellReference a = new CellReference(parts[0]);
			CellReference b = parts.Length > 1 ? new CellReference(parts[1]) : a;
			// "A:AN" names whole columns and "1:3" whole rows.
			int nRow1 = a.Row < 0 ? 1 : a.Row + 1, nRow2 = b.Row < 0 ? MaxRow : b.Row + 1;
			int nCol1 = a.Col < 0 ? 1 : a.Col + 1, nCol2 = b.Col < 0 ? MaxColumn : b.Col + 1;
			return new Range(this, nRow1, nCol1, nRow2, nCol2, RangeKind.Cells);
		}
	}

	internal enum RangeKind
	{
		Cells,
		Rows,
		Columns,
	}

	/// <summary>
	/// A block of cells (1-based, inclusive). Rows and Columns give the same block counted by
	/// rows or by columns.
	/// </summary>
	public class Range : IEnumerable
	{
		private readonly Worksheet m_ws;
		internal readonly int m_nRow1, m_nCol1, m_nRow2, m_nCol2;
		private readonly RangeKind m_kind;

		internal Range(Worksheet ws, int nRow1, int nCol1, int nRow2, int nCol2, RangeKind kind)
		{
			m_ws = ws;
			m_nRow1 = nRow1;
			m_nCol1 = nCol1;
			m_nRow2 = nRow2;
			m_nCol2 = nCol2;
			m_kind = kind;
		}

		public Worksheet Worksheet
		{
			get { return m_ws; }
		}

		public int Row
		{
			get { return m_nRow1; }
		}

		public int Column
		{
			get { return m_nCol1; }
		}

		public Range Cells
		{
			get { return new Range(m_ws, m_nRow1, m_nCol1, m_nRow2, m_nCol2, RangeKind.Cells); }
		}

		public Range Rows
		{
			get { return new Range(m_ws, m_nRow1, m_nCol1, m_nRow2, m_nCol2, RangeKind.Rows); }
		}

		public Range Columns
		{
			get { return new Range(m_ws, m_nRow1, m_nCol1, m_nRow2, m_nCol2, RangeKind.Columns); }
		}

		public int Count
		{
			get
			{
				int nRows = m_nRow2 - m_nRow1 + 1, nCols = m_nCol2 - m_nCol1 + 1;
				switch (m_kind)
				{
					case RangeKind.Rows:
						return nRows;
					case RangeKind.Columns:
						return nCols;
					default:
						return (int)Math.Min(int.MaxValue, (long)nRows * nCols);
				}
			}
		}

		/// <summary>
		/// [row, column] is one cell relative to this block (1-based). Assigning to it sets the
		/// cell's value.
		/// </summary>
		public dynamic this[object RowIndex, object ColumnIndex]
		{
			get { return CellAt(RowIndex, ColumnIndex); }
			set { CellAt(RowIndex, ColumnIndex).Value = value is Range ? ((Range)value).Value : value; }
		}

		/// <summary>
		/// One index: on Rows/Columns the n-th row/column or an address ("A:AN"); on cells the
		/// n-th cell counted along the rows.
		/// </summary>
		public dynamic this[object Index]
		{
			get
			{
				if (Index is string)
				{
					Range r = m_ws.ParseAddress((string)Index);
					return new Range(m_ws, r.m_nRow1, r.m_nCol1, r.m_nRow2, r.m_nCol2, m_kind);
				}
				int n = Convert.ToInt32(Index) - 1;
				switch (m_kind)
				{
					case RangeKind.Rows:
						return new Range(m_ws, m_nRow1 + n, m_nCol1, m_nRow1 + n, m_nCol2, RangeKind.Rows);
					case RangeKind.Columns:
						return new Range(m_ws, m_nRow1, m_nCol1 + n, m_nRow2, m_nCol1 + n, RangeKind.Columns);
					default:
						int nCols = m_nCol2 - m_nCol1 + 1;
						return CellAt(n / nCols + 1, n % nCols + 1);
				}
			}
			set { ((Range)this[Index]).Value = value is Range ? ((Range)value).Value : value; }
		}

		private Range CellAt(object RowIndex, object ColumnIndex)
		{
			int nRow = m_nRow1 + Convert.ToInt32(RowIndex) - 1;
			int nCol = m_nCol1 + Convert.ToInt32(ColumnIndex) - 1;
			return new Range(m_ws, nRow, nCol, nRow, nCol, RangeKind.Cells);
		}

		private bool IsSingleCell
		{
			get { return m_nRow1 == m_nRow2 && m_nCol1 == m_nCol2; }
		}

		/// <summary>
		/// A single cell gives its value (double, string, bool, DateTime for date formats, null
		/// when empty); a block gives object[rows, columns] with 1-based bounds. Setting a value
		/// sets every cell of the block (an object[,] is spread over it).
		/// </summary>
		public object Value
		{
			get { return GetValue(true); }
			set { SetValue(value); }
		}

		/// <summary>As Value, but dates stay numbers.</summary>
		public object Value2
		{
			get { return GetValue(false); }
			set { SetValue(value); }
		}

		public string Text
		{
			get
			{
				ICell cell = GetCell(m_nRow1, m_nCol1, false);
				return cell == null ? string.Empty : new DataFormatter().FormatCellValue(cell);
			}
		}

		private object GetValue(bool blDates)
		{
			if (IsSingleCell)
			{
				return ReadCell(GetCell(m_nRow1, m_nCol1, false), blDates);
			}
			int nRows = m_nRow2 - m_nRow1 + 1, nCols = m_nCol2 - m_nCol1 + 1;
			object[,] values = (object[,])Array.CreateInstance(typeof(object), new int[] { nRows, nCols }, new int[] { 1, 1 });
			for (int r = 0; r < nRows; r++)
				for (int c = 0; c < nCols; c++)
					values[r + 1, c + 1] = ReadCell(GetCell(m_nRow1 + r, m_nCol1 + c, false), blDates);
			return values;
		}

		private void SetValue(object value)
		{
			object[,] values = value as object[,];
			for (int r = m_nRow1; r <= m_nRow2; r++)
			{
				for (int c = m_nCol1; c <= m_nCol2; c++)
				{
					object v = value;
					if (values != null)
					{
						int i = values.GetLowerBound(0) + r - m_nRow1, j = values.GetLowerBound(1) + c - m_nCol1;
						if (i > values.GetUpperBound(0) || j > values.GetUpperBound(1))
							continue;
						v = values[i, j];
					}
					WriteCell(GetCell(r, c, true), v);
				}
			}
		}

		public object NumberFormat
		{
			get
			{
				ICell cell = GetCell(m_nRow1, m_nCol1, false);
				return cell == null || cell.CellStyle == null ? "General" : cell.CellStyle.GetDataFormatString();
			}
			set { ForEachCell(cell => cell.CellStyle = m_ws.m_wb.GetStyle(cell, Convert.ToString(value), null)); }
		}

		public object NumberFormatLocal
		{
			get { return NumberFormat; }
			set { NumberFormat = value; }
		}

		public Interior Interior
		{
			get { return new Interior(this); }
		}

		internal System.Drawing.Color? GetFillColor()
		{
			ICell cell = GetCell(m_nRow1, m_nCol1, false);
			return cell == null ? null : m_ws.m_wb.GetFillColor(cell.CellStyle);
		}

		internal void SetFillColor(System.Drawing.Color color)
		{
			ForEachCell(cell => cell.CellStyle = m_ws.m_wb.GetStyle(cell, null, color));
		}

		/// <summary>
		/// Fits the width of each column of the block to its contents.
		/// </summary>
		public object AutoFit()
		{
			int nLast = Math.Min(m_nCol2, m_nCol1 + 1024);
			for (int c = m_nCol1; c <= nLast; c++)
			{
				m_ws.m_sheet.AutoSizeColumn(c - 1);
			}
			return true;
		}

		/// <summary>Cells of a block larger than the used rows are visited only up to those.</summary>
		private void ForEachCell(Action<ICell> action)
		{
			int nLastRow = Math.Min(m_nRow2, Math.Max(m_ws.m_sheet.LastRowNum + 1, m_nRow1));
			int nLastCol = m_nCol2;
			if (m_nCol2 - m_nCol1 > 1024)
			{
				nLastCol = m_nCol1;
				for (int r = m_nRow1; r <= nLastRow; r++)
				{
					IRow row = m_ws.m_sheet.GetRow(r - 1);
					if (row != null)
						nLastCol = Math.Max(nLastCol, row.LastCellNum);
				}
			}
			for (int r = m_nRow1; r <= nLastRow; r++)
				for (int c = m_nCol1; c <= nLastCol; c++)
					action(GetCell(r, c, true));
		}

		private ICell GetCell(int nRow, int nCol, bool blCreate)
		{
			IRow row = m_ws.m_sheet.GetRow(nRow - 1);
			if (row == null)
			{
				if (!blCreate)
					return null;
				row = m_ws.m_sheet.CreateRow(nRow - 1);
			}
			ICell cell = row.GetCell(nCol - 1);
			if (cell == null && blCreate)
				cell = row.CreateCell(nCol - 1);
			return cell;
		}

		internal static object ReadCell(ICell cell, bool blDates = true)
		{
			if (cell == null)
				return null;
			CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
			switch (type)
			{
				case CellType.Numeric:
					if (blDates && DateUtil.IsCellDateFormatted(cell))
						return cell.DateCellValue;
					return cell.NumericCellValue;
				case CellType.String:
					string str = cell.StringCellValue;
					return string.IsNullOrEmpty(str) ? null : str;
				case CellType.Boolean:
					return cell.BooleanCellValue;
				case CellType.Error:
					return (int)cell.ErrorCellValue;
				default:
					return null;
			}
		}

		/// <summary>
		/// Numbers, booleans and dates keep their type; text is stored as the text it is, so a
		/// value written as "1.300" reads back as "1.300".
		/// </summary>
		internal static void WriteCell(ICell cell, object value)
		{
			if (value == null || value is DBNull)
			{
				cell.SetCellType(CellType.Blank);
				return;
			}
			if (value is bool)
			{
				cell.SetCellValue((bool)value);
				return;
			}
			if (value is DateTime)
			{
				cell.SetCellValue((DateTime)value);
				return;
			}
			if (value is string)
			{
				cell.SetCellValue((string)value);
				return;
			}
			if (value is IConvertible && !(value is char))
			{
				try
				{
					cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
					return;
				}
				catch (FormatException)
				{
				}
				catch (InvalidCastException)
				{
				}
			}
			cell.SetCellValue(Convert.ToString(value));
		}

		public IEnumerator GetEnumerator()
		{
			List<Range> list = new List<Range>();
			int nCount = Count;
			for (int i = 1; i <= nCount; i++)
				list.Add((Range)this[i]);
			return list.GetEnumerator();
		}
	}

	/// <summary>
	/// The fill of a range. Color takes a System.Drawing.Color or an Excel colour number
	/// (0xBBGGRR).
	/// </summary>
	public class Interior
	{
		private readonly Range m_range;

		internal Interior(Range range)
		{
			m_range = range;
		}

		/// <summary>The fill of the first cell as an Excel colour number (white when it has none).</summary>
		public object Color
		{
			get
			{
				System.Drawing.Color? color = m_range.GetFillColor();
				System.Drawing.Color c = color ?? System.Drawing.Color.White;
				return (double)(c.R | (c.G << 8) | (c.B << 16));
			}
			set
			{
				System.Drawing.Color color;
				if (value is System.Drawing.Color)
				{
					color = (System.Drawing.Color)value;
				}
				else
				{
					int n = Convert.ToInt32(value);
					color = System.Drawing.Color.FromArgb(n & 0xFF, (n >> 8) & 0xFF, (n >> 16) & 0xFF);
				}
				m_range.SetFillColor(color);
			}
		}
	}
}
