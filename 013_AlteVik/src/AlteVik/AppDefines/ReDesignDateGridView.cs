/*
 * A DataGridView that adds right-to-left drawing and its own Ctrl+C / Ctrl+V handling. The base
 * CellPainting and EditingControlShowing events go to private handlers. These apply right-to-left
 * layout when the static IsRightToLeft flag is set, then forward to one stored subscriber.
 * ProcessCmdKey rebuilds the list of primary-key column names on each Ctrl+C, then copies either
 * the current cell or the checked rows. Ctrl+V later uses that list to keep key columns from being
 * overwritten. Grid column 0 is treated as a check column, so grid column n lines up with table
 * column n − 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AlteVik.AppDefines
{
	public class ReDesignDateGridView : DataGridView
	{
		private DataGridViewCellPaintingEventHandler dgvCellPaintingEvent;

		private DataGridViewEditingControlShowingEventHandler dgvEditingControlShowing;

		/// <summary>
		/// Rebuilt only on Ctrl+C with a data source set. Until then lstPrimarKey is null, and
		/// CopyCurrentCellData and PasteDataToDataGridView do nothing.
		/// </summary>
		private DataColumn[] arrPrimaryKey;

		private List<string> lstPrimarKey;

		/// <summary>
		/// Static, so one setting governs every instance. Only this class can read it.
		/// </summary>
		public static bool IsRightToLeft
		{
			private get;
			set;
		}

		/// <summary>
		/// Recorded by CopyCurrentCellData. PasteCurrentCellData uses it to allow a value edited
		/// through a combo box to paste back only into the column it came from.
		/// </summary>
		private int nCopyedColumnIndex
		{
			get;
			set;
		}

		private Type tpCopyedCellEditType
		{
			get;
			set;
		}

		/// <summary>
		/// Holds a single subscriber; adding a new handler replaces the previous one. The base
		/// handler stays registered once, so the wrapper runs once per paint.
		/// </summary>
		public new event DataGridViewCellPaintingEventHandler CellPainting
		{
			add
			{
				this.dgvCellPaintingEvent = value;
				base.CellPainting -= this.dgvDataView_CellPaintingEvent;
				base.CellPainting += this.dgvDataView_CellPaintingEvent;
			}
			remove
			{
				this.dgvCellPaintingEvent = null;
				base.CellPainting -= this.dgvDataView_CellPaintingEvent;
			}
		}

		/// <summary>
		/// Same single-subscriber pattern as CellPainting. Remove clears the stored handler
		/// whatever value is passed.
		/// </summary>
		public new event DataGridViewEditingControlShowingEventHandler EditingControlShowing
		{
			add
			{
				this.dgvEditingControlShowing = value;
				base.EditingControlShowing -= this.dgvDataView_EditingControlShowing;
				base.EditingControlShowing += this.dgvDataView_EditingControlShowing;
			}
			remove
			{
				this.dgvEditingControlShowing = null;
				base.EditingControlShowing -= this.dgvDataView_EditingControlShowing;
			}
		}

		/// <summary>
		/// The wrappers are hooked up here so that right-to-left handling works even when nobody
		/// subscribes.
		/// </summary>
		public ReDesignDateGridView()
		{
			base.DoubleBuffered = true;
			this.dgvCellPaintingEvent = null;
			base.CellPainting += this.dgvDataView_CellPaintingEvent;
			this.dgvEditingControlShowing = null;
			base.EditingControlShowing += this.dgvDataView_EditingControlShowing;
		}

		/// <summary>
		/// The clipboard format name is the cell's value type name, e.g. "System.Int32". A paste
		/// therefore only succeeds into a cell of the same value type. The column index is lowered
		/// by one to skip the check column when looking up the table column.
		/// </summary>
		private void CopyCurrentCellData()
		{
			if (this.lstPrimarKey != null && (DataRowView)base.Rows[base.CurrentCell.RowIndex].DataBoundItem != null && base.CurrentCell.RowIndex >= 0 && base.CurrentCell.ColumnIndex >= 0 && !this.lstPrimarKey.Contains(((DataRowView)base.Rows[base.CurrentCell.RowIndex].DataBoundItem).Row.Table.Columns[base.CurrentCell.ColumnIndex - 1].ColumnName))
			{
				Clipboard.SetData(base.CurrentCell.ValueType.ToString(), base.CurrentCell.Value);
				this.nCopyedColumnIndex = base.CurrentCell.ColumnIndex;
				this.tpCopyedCellEditType = base.CurrentCell.EditType;
			}
		}

		/// <summary>
		/// Needs at least one selected row, but it copies the rows whose column-0 cell reads true,
		/// in index order. Columns from 1 on are joined by tabs and rows by '\n'. For example,
		/// checked rows (A,B) and (C,D) give "A\tB\nC\tD".
		/// </summary>
		public void CopySelectedRowsDataToClipBoard()
		{
			if (base.SelectedRows.Count == 0)
			{
				return;
			}
			StringBuilder stringBuilder = new StringBuilder(1024);
			DataGridViewRow item = null;
			List<int> list = new List<int>();
			foreach (DataGridViewRow row in base.Rows)
			{
				if (row.Cells[0].Value.ToType<bool>(false))
				{
					list.Add(row.Index);
				}
			}
			list.Sort();
			for (int i = 0; i < list.Count; i++)
			{
				item = base.Rows[list[i]];
				for (int j = 1; j < item.Cells.Count; j++)
				{
					stringBuilder.Append(string.Format("{0}\t", item.Cells[j].Value));
				}
				// Drops the tab left after the last cell of the row.
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
				stringBuilder.Append('\n');
			}
			if (base.SelectedRows.Count > 0 && stringBuilder.Length > 0)
			{
				// Drops the '\n' after the last row, so the text has no trailing line break.
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			if (stringBuilder.Length != 0)
			{
				Clipboard.Clear();
				Clipboard.SetText(stringBuilder.ToString());
			}
		}

		/// <summary>
		/// For data cells outside check-box columns, this draws the background and right-aligned
		/// right-to-left text itself. It then sets Handled, so the default painting is skipped.
		/// Header cells (index −1) keep their default painting. The subscriber still runs
		/// afterwards and sees Handled already set.
		/// </summary>
		public void dgvDataView_CellPaintingEvent(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (ReDesignDateGridView.IsRightToLeft && e.ColumnIndex >= 0 && e.RowIndex >= 0 && base.Columns[e.ColumnIndex].GetType().Name != typeof(DataGridViewCheckBoxColumn).Name)
			{
				e.PaintBackground(e.CellBounds, true);
				TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.RightToLeft);
				e.Handled = true;
			}
			if (this.dgvCellPaintingEvent != null)
			{
				this.dgvCellPaintingEvent(this, e);
			}
		}

		private void dgvDataView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (ReDesignDateGridView.IsRightToLeft)
			{
				e.Control.RightToLeft = RightToLeft.Yes;
			}
			if (this.dgvEditingControlShowing != null)
			{
				this.dgvEditingControlShowing(this, e);
			}
		}

		/// <summary>
		/// "\r\n" is swapped for "¤" before the split, so only a bare '\n', as written by
		/// CopySelectedRowsDataToClipBoard, starts a new row. CRLF pairs survive inside cell text
		/// and are restored when written. Rows fill downward from the current row. Value k goes to
		/// grid column k + 1. Values that fall past the last row or past the row's cells are
		/// skipped, as are primary-key columns.
		/// </summary>
		public void PasteDataToDataGridView()
		{
			string[] arrLines = Clipboard.GetText().Replace("\r\n", "¤").Split(new char[]
			{
				'\n'
			});
			if (arrLines.Length == 0 || base.SelectedRows.Count == 0)
			{
				return;
			}
			string[] arrValues = null;
			int i = base.CurrentCell.RowIndex;
			for (int j = 0; j < arrLines.Length; j++)
			{
				arrValues = arrLines[j].Split(new char[]
				{
					'\t'
				});
				for (int k = 0; k < arrValues.Length; k++)
				{
					if (base.Rows.Count > i && base.Rows[i].DataBoundItem != null && base.Rows[i].Cells.Count - 1 >= k + 1 && this.lstPrimarKey != null && !this.lstPrimarKey.Contains(((DataRowView)base.Rows[i].DataBoundItem).Row.Table.Columns[k].ColumnName))
					{
						base.Rows[i].Cells[k + 1].Value = (arrValues[k].Contains("¤") ? arrValues[k].Replace("¤", "\r\n") : arrValues[k]);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// The clipboard must hold data under the current cell's value type name. If the last copy
		/// came from a combo-box cell, the target must also be the same column index.
		/// </summary>
		private void PasteCurrentCellData()
		{
			if (base.SelectedCells.Count > 0 && ((Clipboard.ContainsData(base.CurrentCell.ValueType.ToString()) && this.tpCopyedCellEditType != typeof(DataGridViewComboBoxEditingControl)) || (Clipboard.ContainsData(base.CurrentCell.ValueType.ToString()) && this.tpCopyedCellEditType == typeof(DataGridViewComboBoxEditingControl) && this.nCopyedColumnIndex == base.CurrentCell.ColumnIndex)))
			{
				base.CurrentCell.Value = Clipboard.GetData(base.CurrentCell.ValueType.ToString());
			}
		}

		/// <summary>
		/// Ctrl+C and Ctrl+V return true, so the base grid's own copy and paste never run. Every
		/// other key goes to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result;
			if (keyData == (Keys.Control | Keys.C))
			{
				if (base.DataSource != null)
				{
					// DataSource must be a DataTable or a BindingSource whose DataSource is a
					// DataTable; any other type makes these casts throw.
					this.arrPrimaryKey = ((base.DataSource.GetType() != typeof(BindingSource)) ? ((DataTable)base.DataSource).PrimaryKey : ((DataTable)((BindingSource)base.DataSource).DataSource).PrimaryKey);
					this.lstPrimarKey = new List<string>(from e in this.arrPrimaryKey.AsEnumerable<DataColumn>()
					select e.ColumnName);
				}
				// With the current cell in a data column (index > 0) a single cell is copied.
				// Otherwise, with no current cell or the check column current, the checked rows
				// are copied.
				if (base.CurrentCell != null && base.CurrentCell.RowIndex >= 0 && base.CurrentCell.ColumnIndex > 0)
				{
					this.CopyCurrentCellData();
				}
				else
				{
					this.CopySelectedRowsDataToClipBoard();
				}
				result = true;
			}
			else
			{
				if (keyData == (Keys.Control | Keys.V))
				{
					// The same split as for copy: a data column pastes one typed value, while the
					// check column pastes multi-row text.
					if (base.CurrentCell != null && base.CurrentCell.ColumnIndex > 0)
					{
						this.PasteCurrentCellData();
					}
					else if (base.CurrentCell != null)
					{
						this.PasteDataToDataGridView();
					}
					result = true;
				}
				else
				{
					result = base.ProcessCmdKey(ref msg, keyData);
				}
			}
			return result;
		}
	}
}
