/*
 * Draws the chart's data as a dockable table of row headers, column headers and value cells, lets
 * the user scroll it, and, when editing is allowed, edit one cell at a time in place. UpdateLayout
 * reads the ambient's scale info and data, sizes cells from measured labels, swaps the two
 * CellLayout ranges when the grid is vertical, and lets ApplyScrollRanges pick page sizes and
 * scroll bars. The layoutDirty flag makes painting and size queries redo that work only when
 * needed. PaintBody then draws the background, grid lines, both header strips and the values from
 * the same range state. Mouse and highlight handlers turn pixel positions into rows and columns,
 * and then into series and point indices, through TryHitCell, GetCellBounds, ComputeVisibleIndices
 * and ComputeCellIndices; a double click opens a TextBox whose text is written back by
 * CommitEditText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	/// <summary>
	/// The data grid.
	/// </summary>
	public sealed partial class DataGrid : DockableBar, IRequiresAmbient, IPersistable, IUIObject, IScrollBarContainer, IDockableBarMouse, IHitTest, IHighlightSource, HighlightOwner
	{

		#region contants

		/// <summary>
		/// Logical padding above and below the text of a row, turned into pixels by
		/// LogicalToPhysical; the row height is the font height plus twice this padding plus one
		/// pixel.
		/// </summary>
		private const int CellPadding = 2;
		/// <summary>
		/// Logical width of one grid line, also turned into pixels before it is used in cell and
		/// header widths.
		/// </summary>
		private const int LineWidth = 1;
		/// <summary>
		/// Percentage of the total bar area the grid may claim along its docked direction in
		/// BestSize, and the value serialization treats as the default.
		/// </summary>
		private const int DefaultMaxSizePercent = 25;

		#endregion contants

		#region Members

		/// <summary>
		/// Source of scale info, axes, colors, font and focus. It stays null when the public
		/// constructor is used until IRequiresAmbient.SetAmbient runs, and most methods below
		/// dereference it without checking.
		/// </summary>
		private IAmbient ambient;

		/// <summary>
		/// Chosen in UpdateLayout from either the raw or the processed data of the scale info.
		/// Dispose clears it, and OnEditLostFocus returns early when it is null.
		/// </summary>
		private IDataEx data;
		/// <summary>
		/// Set whenever a setting, size or ambient change invalidates cell sizes or page sizes;
		/// UpdateLayout clears it, and painting or size queries rebuild the layout only while it is
		/// set.
		/// </summary>
		private bool layoutDirty;

		// horizontal scroll bar
		private CellLayout horizontalRange;

		// vertical scroll bar
		private CellLayout verticalRange;

		/// <summary>
		/// True when the column legend items reported a label extent; the header painters then draw
		/// the label instead of the text for the points axis.
		/// </summary>
		private bool hasLabelExtent;
		/// <summary>
		/// True when data is the raw data of the scale info; a double click starts an edit only in
		/// that case.
		/// </summary>
		private bool usesSharedData;
		/// <summary>
		/// True when the columns are aligned with the chart's X axis; the points axis then takes
		/// its page size and scroll position from the scale info instead of its own scroll bar.
		/// </summary>
		private bool chartSizeFlag;
		/// <summary>
		/// Leftover pixels when the content width does not divide evenly into columns;
		/// GetCellBounds spreads them over the columns and SetContentBounds adds them to the
		/// content width.
		/// </summary>
		private int remainder;
		/// <summary>
		/// Cached IsVertical. When it is true, rows stand for points and columns for series, and
		/// most index math swaps series and point.
		/// </summary>
		private bool isVertical;
		/// <summary>
		/// When set, each series takes two neighboring rows, or columns when vertical: the even one
		/// holds X values and the odd one Y values, so counts are doubled and indices halved.
		/// </summary>
		private bool useHiddenSeriesLayout;
		/// <summary>
		/// True when shared X values are shown as column headers through AxisLabelCollection
		/// instead of in rows of their own.
		/// </summary>
		private bool xValuesShared;
		/// <summary>
		/// Current width of one data column in pixels; it can grow in Spread layout or take the
		/// chart's tick spacing when aligned.
		/// </summary>
		private int cellWidth;
		private int rowHeight;
		/// <summary>
		/// Column width as measured before alignment or spreading; GetContentSize uses it so that
		/// the reported size does not feed back into itself.
		/// </summary>
		private int baseCellWidth;
		/// <summary>
		/// Area of the visible data cells, below the header row and right of the row headers.
		/// </summary>
		private Rectangle contentBounds;
		/// <summary>
		/// Whole grid area including the header row and the row-header column; hit testing and cell
		/// bounds measure from its corner.
		/// </summary>
		private Rectangle gridBounds;
		/// <summary>
		/// Each ambient value returns its own setting when one is set and otherwise falls back to
		/// the ambient; the ShouldSerialize methods test which case applies.
		/// </summary>
		private AmbientFont ambientFont;
		private AmbientColor backColorDataAmbient;
		private AmbientColor textColorDataAmbient;
		private AmbientColor backColorDataAlternateAmbient;
		private AmbientColor textColorDataAlternateAmbient;
		private AmbientColor backColorHeaderAmbient;
		private AmbientColor textColorHeaderAmbient;
		private AmbientColor verticalGridColorAmbient;
		private AmbientColor horizontalGridColorAmbient;
		private bool markersVisible;
		private Interlaced interlaceMode;
		private bool headerVisible;
		private ContentLayout layoutMode;
		private bool hiddenSeriesVisible;
		/// <summary>
		/// Kept as a short because serialization stores it under "MaxSizePercentage" as a short;
		/// zero means BestSize applies no cap.
		/// </summary>
		private short maxSizePercent;
		private bool xValuesHidden;
		private bool rawDataEnabled;
		private bool xValuesHeaderMode;
		private bool editingLocked;
		/// <summary>
		/// Created on demand by the Cells getter or loaded by Serialize, so it may be null;
		/// PaintCell treats null as no attributes.
		/// </summary>
		private CellAttributesCollection cellAttributes;
		/// <summary>
		/// Series and point under the cursor from the last IHitTest.HitTest call, exposed as
		/// ContextData.
		/// </summary>
		private SeriesPointIndex hitIndex;
		private HighlightDataGridAttributes highlightAttributes;
		/// <summary>
		/// Text the editor showed when the current cell was entered. Commits compare against it to
		/// skip unchanged cells, and a Tab key up restores it.
		/// </summary>
		private string editText;
		/// <summary>
		/// Scroll bar being dragged between a mouse down and the matching up or cancel; while it is
		/// set, hover and highlight handling are suppressed.
		/// </summary>
		private EmbeddedScrollBar activeScrollBar;
		/// <summary>
		/// Delegates kept so that OnEditLostFocus can detach the same instances BeginEdit attached.
		/// </summary>
		private EventHandler focusLostHandler;
		private KeyEventHandler keyDownHandler;
		private KeyEventHandler keyUpHandler;
		#endregion Members

		#region Constructor
		/// <summary>
		/// Creates a DataGrid instance
		/// </summary>
		public DataGrid() : this( null )
		{}

		/// <summary>
		/// Both ranges start with page size -1 and selection -1, meaning no layout yet and no cell
		/// being edited. Highlight attributes are only created here when an ambient is passed;
		/// otherwise SetAmbient creates them.
		/// </summary>
		internal DataGrid(IAmbient Ambient ) : base(ElementColor.DataGridBar)
		{
			ambient = Ambient;
			markersVisible		= true;
			headerVisible		= true;
			interlaceMode		= Interlaced.None;
			verticalRange.pageSize		=
				horizontalRange.pageSize		= -1;
			xValuesHeaderMode = true;
			// A vertical selection of -1 is what the mouse handlers test to decide that no edit is
			// open and hover or click highlighting may run.
			verticalRange.selection			=
				horizontalRange.selection			= -1;
			maxSizePercent	= DefaultMaxSizePercent;
			backColorDataAmbient		= new AmbientColor(ElementColor.DataGridBack);
			textColorDataAmbient		= new AmbientColor(ElementColor.DataGridText);
			backColorDataAlternateAmbient	= new AmbientColor(ElementColor.DataGridAltBack);
			textColorDataAlternateAmbient	= new AmbientColor(ElementColor.DataGridAltText);
			backColorHeaderAmbient	= new AmbientColor(ElementColor.DataGridHeaderBack);
			textColorHeaderAmbient	= new AmbientColor(ElementColor.DataGridHeaderText);
			verticalGridColorAmbient		= new AmbientColor(ElementColor.DataGridLines);
			horizontalGridColorAmbient		= new AmbientColor(ElementColor.DataGridLines);
			ambientFont				= new AmbientFont();
			// The grid starts read-only, so a double click does not open an editor until ReadOnly
			// is cleared.
			editingLocked		= true;
			layoutMode	= ContentLayout.Spread;
			layoutDirty = true;
			this.AutoSize		= true;
			this.Dock = DockArea.Bottom;
			this.Flags |= BarFlags.PaintBackground;
			this.Border = DockBorder.None;
			this.ExternalGap = 5;
			this.ZOrder = 20;
			if ( ambient != null )
			{
				EnsureHighlightAttributes();
			}
		}

		/// <summary>
		/// Runs on BarEvent.Init so that Compact matches the layout mode before the first size
		/// query.
		/// </summary>
		private void InitializeLayout()
		{
			UpdateCompactMode();
		}
		#endregion Constructor

		#region IDisposable
		/// <summary>
		/// The font wrapper is released after the base bar. Clearing data makes a late LostFocus
		/// from an open editor return before it touches the disposed grid.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			ambientFont.Dispose();
			data = null;
		}
		#endregion IDisposable

		#region IRequiresAmbient Members

		/// <summary>
		/// Pushes the new ambient into the cell attributes and highlight attributes and marks the
		/// layout dirty, since scale info, fonts and colors all come from the ambient.
		/// </summary>
		void IRequiresAmbient.SetAmbient( IAmbient Ambient )
		{
			ambient = Ambient;
			AmbientUtils.SetAmbient( cellAttributes, Ambient );

			EnsureHighlightAttributes();

			layoutDirty = true;
		}

		#endregion

		#region IPersistable Members

		/// <summary>
		/// One method both loads and saves: each ser call reads or writes its key depending on
		/// bSave. After loading, isVertical and Compact are refreshed so that they match the
		/// restored settings.
		/// </summary>
		void IPersistable.Serialize( bool bSave, IPersistBase ser )
		{
			Serialize( bSave, ser );

			ambientFont.Serialize( "Font", ser );
			layoutMode = (ContentLayout)ser.Serialize( "ContentLayout", (Enum)layoutMode, (Enum)ContentLayout.Spread );
			interlaceMode = (Interlaced) ser.Serialize( "Interlaced", (Enum)interlaceMode, (Enum)Interlaced.None );
			backColorDataAmbient.Serialize( "BackColorData", ser );
			textColorDataAmbient.Serialize( "TextColorData", ser );
			backColorDataAlternateAmbient.Serialize( "BackColorDataAlternate", ser );
			textColorDataAlternateAmbient.Serialize( "TextColorDataAlternate", ser );
			verticalGridColorAmbient.Serialize( "VerticalGridColor", ser );
			horizontalGridColorAmbient.Serialize( "HorizontalGridColor", ser );
			backColorHeaderAmbient.Serialize( "BackColorHeader", ser );
			textColorHeaderAmbient.Serialize( "TextColorHeader", ser );
			ser.Serialize( "ShowMarkers", ref markersVisible, true );
			ser.Serialize( "ShowHeader", ref headerVisible, true );
			ser.Serialize( "ShowHiddenSeries", ref hiddenSeriesVisible, false );
			ser.Serialize( "MaxSizePercentage", ref maxSizePercent, (short)DefaultMaxSizePercent );
			ser.Serialize( "ReadOnly", ref editingLocked, true );
			ser.Serialize( "UseRawData", ref rawDataEnabled, false );
			ser.Serialize( "XValuesAsHeaders", ref xValuesHeaderMode, true );
			// Optional on load, so older data may leave the collection null until Cells is first
			// read.
			cellAttributes = (CellAttributesCollection)ser.Serialize( "Cells", cellAttributes, "CellAttributesCollection", ObjFlags.OptionalForLoad );
			highlightAttributes = (HighlightDataGridAttributes) ser.Serialize("Highlight", highlightAttributes, "HighlightDataGridAttributes", ObjFlags.None);
			// Restored scroll positions are not clamped here; the next ApplyScrollRanges caps them
			// at the number of hidden columns or rows.
			ser.Serialize( "FirstColumn", ref horizontalRange.scrollPosition, 0 );
			ser.Serialize( "FirstRow", ref verticalRange.scrollPosition, 0 );

			// Files with a FileVersion below 8 do not carry this key, so xValuesHidden keeps its
			// current value for them.
			if (ser.FileVersion >= 8)
			{
				ser.Serialize( "HideXValues", ref xValuesHidden, false );
			}

			isVertical		= IsVertical;
			UpdateCompactMode();
		}

		#endregion

		#region implementation

		/// <summary>
		/// No-op while no ambient is attached.
		/// </summary>
		private void RepaintAmbient( RepaintFlags rf )
		{
			if ( ambient != null )
				ambient.Repaint( rf );
		}

		/// <summary>
		/// Creates the highlight attributes once and afterwards only re-points them at this grid,
		/// then hands them the ambient and host control. It reads ambient, so it must run after
		/// ambient is assigned.
		/// </summary>
		private void EnsureHighlightAttributes()
		{
			HighlightOwner owner = this;
			if ( highlightAttributes == null )
			{
				highlightAttributes = new HighlightDataGridAttributes( owner );
			}
			else
			{
				((HighlightLegendAttributes)highlightAttributes).Target = owner;
			}

			AmbientUtils.SetAmbient( highlightAttributes, ambient );
			highlightAttributes.Control = Control;
		}

		/// <summary>
		/// Called by an embedded scroll bar when it moves; only the scroll position of the matching
		/// range changes, so a repaint is enough and no relayout is needed.
		/// </summary>
		void IScrollBarContainer.UpdateScrollPosition( EmbeddedScrollBar sb )
		{
			if ( sb.Horizontal )
				horizontalRange.scrollPosition = sb.Position;
			else
				verticalRange.scrollPosition = sb.Position;
			Repaint();
		}

		/// <summary>
		/// Decides whether the point under the cursor starts a highlight. It refuses while a scroll
		/// bar is dragged or outside any cell. For data cells the DataCells style narrows the
		/// target: None refuses, Series drops the point, and Auto drops the point unless the
		/// gallery has the OneSeries flag. Header cells keep one index at -1. The resolver is then
		/// told whether the series type is connected.
		/// </summary>
		bool IHighlightSource.IsHighlight( Chart chart, Point pt, HighlightEventArgs args )
		{
			int row, column, series, point;

			if ( activeScrollBar != null )
				return false;
			if ( !TryHitCell( pt.X, pt.Y, out row, out column ))
				return false;

			ComputeVisibleIndices( row, column, out series, out point );

			if ( ( series != -1 ) && ( point != -1 ) )
			{
				// A data cell yields no highlight when the request already carries Immediate mode.
				if ( ( args.Mode & HighlightModes.Immediate ) != 0 )
					return false;

				switch ( highlightAttributes.DataCells )
				{
					case DataGridHighlightStyle.None:
						return false;
					case DataGridHighlightStyle.Auto:
						if ( ( ambient.ScaleInfo.m_dwTypeProp & GalleryProp.OneSeries ) == 0 )
							point = -1;
						break;
					case DataGridHighlightStyle.Series:
						point = -1;
						break;
				}
			}

			if ( highlightAttributes.Immediate )
				args.Mode |= HighlightModes.Immediate;

			GalleryProp typeProp;

			// A negative series, as from a column header, has no series of its own, so the global
			// type flags decide connectedness.
			if ( series >= 0 )
				typeProp = chart.Series[series].TypeProp;
			else
				typeProp = ambient.GlobalAttributes.typeProp;

			bool isConnected = ( typeProp & GalleryProp.Connected ) != 0;

			args.Resolver = new SeriesPointResolver(chart, series, point, null, false, isConnected);
			return true;
		}

		void IHighlightSource.ResetMouse()
		{
			ResetMouseEventArgs();
		}

		/// <summary>
		/// Turns a client point into an absolute row and column, where column 0 is the row header
		/// and row 0 is the header row when it is shown. Example: labelWidth 60, cellWidth 40,
		/// relative x 130 gives (130-60)/40+1 = 2, and a horizontal scroll of 3 gives column 5. The
		/// outputs are written before the count check, so callers must not trust them when it
		/// returns false.
		/// </summary>
		private bool TryHitCell( int x, int y, out int row, out int column )
		{
			x -= gridBounds.X;
			y -= gridBounds.Y;

			column = ( x < verticalRange.labelWidth ) ? 0 : ( x - verticalRange.labelWidth ) / cellWidth + 1;
			row = y / rowHeight;

			if ( ( verticalRange.count == 0 ) || ( horizontalRange.count == 0 ) )
				return false;

			int rowCount = headerVisible ? verticalRange.pageSize + 1 : verticalRange.pageSize;
			bool inside = ( column <= horizontalRange.pageSize ) && ( row < rowCount );
			// Points outside the visible page give -1/-1. A corner point with the header shown
			// falls through to the corner check below instead.
			if ( !inside && ( ( column + row > 0 ) || !headerVisible ) )
			{
				row = column = -1;
				return false;
			}

			// The header row stays fixed while scrolling. Without a header, row 0 is already a
			// data row, so it is shifted as well.
			if ( !headerVisible || ( row > 0 ) )
				row += verticalRange.scrollPosition;
			// The row-header column stays fixed; only data columns follow the horizontal scroll.
			if ( column > 0 )
				column += horizontalRange.scrollPosition;

			// the top-left corner cell is not a hit
			if ( ( row == 0 ) && ( column == 0 ) && headerVisible )
				return false;
			return true;
		}

		/// <summary>
		/// Inverse of TryHitCell. It subtracts the scroll positions, skips one pixel of grid line
		/// on the left and top, and leaves the right and bottom line free. The remainder is spread
		/// by column position: remainder 6, pageSize 3 and a column two places into the page shift
		/// the cell right by 6*2/3 = 4 pixels.
		/// </summary>
		private Rectangle GetCellBounds( int row, int column )
		{
			Rectangle rc = gridBounds;

			if ( column == 0 )
			{
				// row header
				rc.Width = verticalRange.labelWidth - 1;
			}
			else
			{
				rc.X += verticalRange.labelWidth + ( column - 1 - horizontalRange.scrollPosition ) * cellWidth + 1;
				rc.Width = cellWidth - 1;
			}

			// Row 0 is drawn at the top of the grid without a scroll offset; every other row is
			// placed relative to the first visible row.
			if ( row != 0 )
			{
				rc.Y += ( row - verticalRange.scrollPosition ) * rowHeight + 1;
			}
			rc.Height = rowHeight - 1;

			rc.Offset( remainder * ( column - horizontalRange.scrollPosition ) / horizontalRange.pageSize, 0 );
			return rc;
		}

		/// <summary>
		/// State for one axis of the grid. It is a struct, so code changes it through the
		/// verticalRange and horizontalRange fields or by ref, and a copy would not update the
		/// grid. count excludes the header, scrollPosition is the first visible index, and
		/// labelWidth is only set on verticalRange. selection counts the header row as 0 when it is
		/// shown.
		/// </summary>
		internal struct CellLayout
		{
			public int count;
			public int scrollPosition;
			public int pageSize;
			public int labelWidth;
			public ILegendItemCollection legendItems;
			public int extraSpace;
			public EmbeddedScrollBar scrollBar;
			public int selection;

			/// <summary>
			/// Reuses the existing bar when there is one, then sets the thumb proportion and range:
			/// count 20 with pageSize 5 gives a 0.25 thumb and a maximum position of 15. Callers
			/// only attach when count exceeds pageSize.
			/// </summary>
			public void AttachScrollBar( IScrollBarContainer container, int size, EmbeddedScrollBar.Flags flags )
			{
				if ( scrollBar == null )
				{
					scrollBar = new EmbeddedScrollBar( container );
				}
				scrollBar.Position = scrollPosition;
				scrollBar.Initialize( size, (double)pageSize / (double)count, count - pageSize, flags );
			}

			/// <summary>
			/// Keeps the bar's thumb in step after code changes scrollPosition directly; it does
			/// nothing while no bar is attached.
			/// </summary>
			public void SyncScrollBar()
			{
				if ( scrollBar != null )
				{
					scrollBar.Position = scrollPosition;
				}
			}
		}

		/// <summary>
		/// Builds the text shown in the editor for the selected cell. Column 0 reads the row-header
		/// label, header row 0 reads the column-header label, and anything else formats the axis
		/// value divided by ScaleUnit. With the header shown, selection row 3 is data row index 2.
		/// </summary>
		private string GetLabelText( out Axis axis )
		{
			string s;
			axis = null;
			if ( horizontalRange.selection == 0 )
			{
				// With paired X/Y rows, both rows of a pair share one series label: rows 4 and 5
				// both read label 2.
				int divisor = ( useHiddenSeriesLayout && !isVertical ) ? 2 : 1;
				ILabelCollection labels = GetLabelCollection( !isVertical );
				s = labels[ComputeCellPosition( headerVisible ? verticalRange.selection - 1 : verticalRange.selection, true ) / divisor];
			}
			else if ( ( verticalRange.selection == 0 ) && headerVisible )
			{
				int divisor = ( useHiddenSeriesLayout && isVertical ) ? 2 : 1;
				ILabelCollection labels = GetLabelCollection( isVertical );
				s = labels[ComputeCellPosition( horizontalRange.selection - 1, false ) / divisor];
			}
			else
			{
				// A hidden value gives a null string here, which the return turns into an empty
				// string.
				double val = GetAxisValue( headerVisible ? verticalRange.selection - 1 : verticalRange.selection, horizontalRange.selection - 1, out axis, true );
				if ( DataValues.IsHidden( val ))
				{
					s = null;
				}
				else
				{
					s = axis.GetActiveFormat().FormatWithTemporaryPattern( val / axis.ScaleUnit );
				}
			}
			// Never returns null, so CommitEditText can call Equals on editText.
			return ( s == null ) ? string.Empty : s;
		}

		/// <summary>
		/// Returns verticalRange's items when X_axis differs from isVertical and horizontalRange's
		/// otherwise. Because SwapRanges exchanges the item collections in vertical mode,
		/// GetLabelText gets row-header labels for column 0 and column-header labels for row 0 in
		/// both orientations.
		/// </summary>
		private ILabelCollection GetLabelCollection( bool X_axis )
		{
			ILegendItemCollection items = ( X_axis != isVertical ) ? verticalRange.legendItems : horizontalRange.legendItems;

			// Shared X values are shown as formatted data through AxisLabelCollection, so header
			// edits write to data.X instead of to label text.
			if ( xValuesShared && ( items is AxisX ) )
			{
				return new AxisLabelCollection( items as Axis, data );
			}
			return items.Labels;
		}

		/// <summary>
		/// Arrow and Tab keys go to HandleEditNavigation. Return ends the edit by moving focus to
		/// the ambient, which fires OnEditLostFocus and commits. Escape clears the selection first,
		/// so the commit in OnEditLostFocus finds no selection and the typed text is dropped.
		/// </summary>
		private void OnEditKeyDown( object sender, KeyEventArgs e )
		{
			TextBox tb = (TextBox) sender;
			switch ( e.KeyCode )
			{
				case Keys.Tab:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					e.Handled = HandleEditNavigation( tb, e.KeyCode, e.Modifiers );
					break;
				case Keys.Return:
					e.Handled = true;
					ambient.SetFocus();
					break;
				case Keys.Escape:
					e.Handled = true;
					// Balances the LockHighlight(1) from BeginEdit.
					if ( verticalRange.selection != -1 )
						highlightAttributes.LockHighlight( -1 );
					verticalRange.selection = horizontalRange.selection = -1;
					ambient.SetFocus();
					break;
			}
		}

		/// <summary>
		/// Runs on key up. With AcceptsTab set, a Tab can leave text in the box; the box is reset
		/// to editText, which HandleEditNavigation has already set for the new cell, and
		/// reselected.
		/// </summary>
		private void OnEditTabKey( object sender, KeyEventArgs e )
		{
			if ( e.KeyCode == Keys.Tab )
			{
				TextBox tb = (TextBox) sender;
				tb.Text = editText;
				tb.SelectAll();
				e.Handled = true;
				return;
			}
			e.Handled = false;
		}

		/// <summary>
		/// Returns true when the key is consumed, even at an edge where nothing moves, and false to
		/// let the TextBox handle it. For example, a plain Left or Right only moves the caret. The
		/// row is made header-inclusive by adding one when the header is hidden, so data rows are
		/// 1-based in the checks below.
		/// </summary>
		private bool HandleEditNavigation( TextBox tb, Keys key, Keys modif )
		{
			int row = verticalRange.selection;
			int column = horizontalRange.selection;
			if ( !headerVisible )
				row++;

			int prevRow = row,
				prevColumn = column;
			int adjColumn = 0,
				adjRow = 0;
			Axis axis;

			if ( key == Keys.Tab )
			{
				// Tab is forced to carry Control so that it passes the Control checks of the Left
				// and Right cases: Tab moves right, Shift+Tab moves left.
				modif = modif | Keys.Control;
				key = ( ( modif & Keys.Shift ) != 0 ) ? Keys.Left : Keys.Right;
			}

			switch (key)
			{
				case Keys.Left:
					if ( ( modif & Keys.Control ) == 0 )
						return false;
					adjColumn = -1;
					// Example: with 5 columns, Left from column 1 sets adjColumn 4 and adjRow -1,
					// landing on column 5 of the row above.
					if ( column == 1 )
					{
						// wrap to the end of the previous row
						adjColumn = horizontalRange.count - 1;
						adjRow = -1;
					}
					break;
				case Keys.Up:
					adjRow = -1;
					break;
				case Keys.Right:
					if ( ( modif & Keys.Control ) == 0 )
						return false;
					// Right from the row-header column, selection 0, does not move.
					if ( horizontalRange.selection > 0 )
					{
						adjColumn = 1;
						if ( column == horizontalRange.count )
						{
							// wrap to the start of the next row
							adjColumn = -( horizontalRange.count - 1 );
							adjRow = 1;
						}
					}
					break;
				case Keys.Down:
					// Down does not leave the header row; it moves only from a data row or when no
					// header is shown.
					if ( ( verticalRange.selection > 0 ) || !headerVisible )
						adjRow = 1;
					break;
				default:
					return false;
			}

			row += adjRow;
			column += adjColumn;

			// Moves that leave the grid are swallowed without a commit. A row below 1 is accepted
			// only when the row did not change, which allows sideways moves on header row 0 and
			// blocks Up from the first data row into the header.
			if ( ( row < 1 ) && ( row != prevRow ) )
				return true;
			if ( row > verticalRange.count )
				return true;
			if ( ( column < 1 ) && ( column != prevColumn ) )
				return true;
			if ( column > horizontalRange.count )
				return true;

			// The old cell is committed before the selection changes, because CommitEditText reads
			// the selection to find its target.
			CommitEditText( tb.Text );
			verticalRange.selection += adjRow;
			horizontalRange.selection += adjColumn;

			// A data row r is visible when scrollPosition < r <= scrollPosition + pageSize.
			// Example: scroll 2 and page 4 show rows 3 to 6, so moving down to 7 scrolls to 3,
			// clamped to [0, count - pageSize].
			if ( ( adjRow != 0 ) && ( ( row <= verticalRange.scrollPosition ) || ( row > verticalRange.scrollPosition + verticalRange.pageSize ) ) )
			{
				verticalRange.scrollPosition += adjRow;
				verticalRange.scrollPosition = Math.Max(verticalRange.scrollPosition,0);
				verticalRange.scrollPosition = Math.Min(verticalRange.scrollPosition, verticalRange.count - verticalRange.pageSize);
				verticalRange.SyncScrollBar();
				Repaint();
			}

			if ( ( adjColumn != 0 ) && ( ( column <= horizontalRange.scrollPosition ) || ( column > horizontalRange.scrollPosition + horizontalRange.pageSize ) ) )
			{
				horizontalRange.scrollPosition += adjColumn;
				horizontalRange.scrollPosition = Math.Max(horizontalRange.scrollPosition,0);
				horizontalRange.scrollPosition = Math.Min(horizontalRange.scrollPosition, horizontalRange.count - horizontalRange.pageSize);
				horizontalRange.SyncScrollBar();
				Repaint();
			}

			// Loads the new cell's text and records it as the baseline for the next commit before
			// placing the editor over the new cell.
			editText = GetLabelText( out axis );
			tb.Text = editText;
			PositionEditor( tb );
			tb.SelectAll();

			RefreshHighlight( true );

			return true;
		}

		/// <summary>
		/// Leaves the editor where it is when the selection is -1 or beyond the counts; otherwise
		/// it sizes the box to the cell interior from GetCellBounds.
		/// </summary>
		private void PositionEditor( TextBox tb )
		{
			if ( ( verticalRange.selection < 0 ) || ( verticalRange.selection > verticalRange.count ) ||
				( horizontalRange.selection < 0 ) || ( horizontalRange.selection > horizontalRange.count ) )
				return;

			Rectangle r = GetCellBounds( verticalRange.selection, horizontalRange.selection );
			tb.Location = r.Location;
			tb.Size = r.Size;
		}

		/// <summary>
		/// Ends an edit: commits the text, removes the highlight, clears the selection, detaches
		/// the handlers, returns focus and removes the box. A SecurityException while detaching or
		/// removing is swallowed, so focus still returns to the chart.
		/// </summary>
		private void OnEditLostFocus(object sender, EventArgs e)
		{
			if ( data == null )
				return;

			TextBox tb = (TextBox) sender;
			CommitEditText( tb.Text );
			RefreshHighlight( false );
			highlightAttributes.HighlightManager.Ignore( this );
			if ( verticalRange.selection != -1 )
				highlightAttributes.LockHighlight( -1 );
			// Cleared only after the commit, which needs the selection. Once cleared, the mouse
			// handlers resume hover and click highlighting.
			verticalRange.selection = horizontalRange.selection = -1;

			try
			{
				tb.LostFocus -= focusLostHandler;
				tb.KeyDown -= keyDownHandler;
				tb.KeyUp -= keyUpHandler;
			}
			catch (System.Security.SecurityException)
			{}

			ambient.SetFocus();

			try
			{
				tb.Hide();
				tb.Parent.Controls.Remove( tb );
			}
			catch (System.Security.SecurityException)
			{}
		}

		/// <summary>
		/// true highlights the series and point of the selected cell and false removes the
		/// highlight; nothing happens while the ambient's highlight manager is disabled.
		/// </summary>
		private void RefreshHighlight( bool val )
		{
			int series, point;
			if ( !ambient.HighlightManager.Enabled )
				return;

			if ( val )
			{
				ComputeVisibleIndices( verticalRange.selection, horizontalRange.selection, out series, out point );
				highlightAttributes.HighlightSeriesPoint( ambient as Chart, series, point );
			}
			else
			{
				highlightAttributes.RemoveHighlight();
			}
		}

		/// <summary>
		/// Needs a selection already written by TryHitCell. It locks the highlight, builds a
		/// borderless multiline TextBox with the header or data colors, places it over the cell and
		/// attaches the stored handlers. If attaching or focusing throws a SecurityException, the
		/// box is disposed and false is returned.
		/// </summary>
		private bool BeginEdit()
		{
			Axis axis;
			Color backColor, textColor, editBackColor, unused;

			if ( ( verticalRange.selection < 0 ) || ( horizontalRange.selection < 0 ) )
				return false;

			highlightAttributes.LockHighlight( 1 );
			TextBox tb = new TextBox();
			editText = GetLabelText( out axis );
			tb.Text = editText;
			tb.BorderStyle = BorderStyle.None;

			if ( ( verticalRange.selection == 0 ) && headerVisible )
			{
				backColor = BackColorHeader;
				textColor = TextColorHeader;
			}
			else
			{
				textColor = TextColorData;
				backColor = BackColorData;
			}

			AdornmentRenderer.GetEditColors( backColor, out editBackColor, out unused );
			tb.CausesValidation = false;
			tb.ForeColor = textColor;
			// The edit background is only applied when it is fully opaque; otherwise the TextBox
			// keeps its own background.
			if ( editBackColor.A == 255 )
				tb.BackColor = editBackColor;

			tb.Multiline = true;
			tb.WordWrap = false;
			tb.Font = Font;
			PositionEditor( tb );
			tb.Parent = Control;
			tb.Show();
			focusLostHandler = new EventHandler( OnEditLostFocus );
			keyDownHandler = new KeyEventHandler( OnEditKeyDown );
			keyUpHandler = new KeyEventHandler( OnEditTabKey );

			try
			{
				tb.LostFocus += focusLostHandler;
				tb.KeyDown += keyDownHandler;
				tb.KeyUp += keyUpHandler;
				tb.AcceptsTab = true;
				tb.Focus();
				tb.SelectAll();
			}
			catch (System.Security.SecurityException)
			{
				tb.Dispose();
				return false;
			}

			RefreshHighlight( true );
			return true;
		}

		/// <summary>
		/// Maps a series and point back to an absolute row and column, the inverse of
		/// ComputeVisibleIndices. Example: series 3 with series 1 hidden becomes 2, paired X/Y
		/// layout doubles it to 4, and the header makes row 5; point 0 becomes column 1. An index
		/// of -1 lands on the header row or the row-header column.
		/// </summary>
		private void ComputeCellIndices( int series, int point, out int row, out int column )
		{
			if ( HasHiddenSeries )
			{
				int count = series;
				// Counts only the series before this one; the loop does not run for a negative
				// series.
				for ( int i = 0; i < count; i++ )
				{
					if ( !IsSeriesShown( i ) )
						series--;
				}
			}

			if ( useHiddenSeriesLayout )
				series *= 2;

			if ( isVertical )
				AdornmentRenderer.Swap( ref point, ref series );

			column = point + 1;
			row = headerVisible ? series + 1 : series;
		}

		/// <summary>
		/// Turns an absolute row and column into series and point. It drops the header row and
		/// row-header column, expands past hidden series with ComputeCellPosition, swaps back when
		/// vertical, and halves for paired rows. Example (not vertical, header shown, paired,
		/// nothing hidden): row 4 gives index 3, which is the Y row of series 1; column 2 gives
		/// point 1.
		/// </summary>
		private void ComputeVisibleIndices( int row, int column, out int series, out int point )
		{
			int index = headerVisible ? row - 1 : row;
			series = ComputeCellPosition( index, true );
			point = ComputeCellPosition( column - 1, false );

			if ( isVertical )
				AdornmentRenderer.Swap( ref point, ref series );

			// The series > 0 guard keeps -1 as -1, since -1/2 is 0 in C# integer division.
			if ( useHiddenSeriesLayout && ( series > 0 ) )
				series = series / 2;
		}

		/// <summary>
		/// Writes the editor text back to the cell under the selection. It does nothing when there
		/// is no selection or the text is unchanged. Header cells go through the label collection
		/// and trigger a relayout; data cells are parsed with the axis format and stored in the X
		/// or Y array before CommitChanges. The user event may cancel the change or replace the
		/// text first.
		/// </summary>
		private void CommitEditText( string text )
		{
			int series, point;
			Axis axis;

			if ( ( verticalRange.selection < 0 ) || ( horizontalRange.selection < 0 ) )
				return;

			if ( editText.Equals( text ) )
				return;

			ComputeVisibleIndices( verticalRange.selection, horizontalRange.selection, out series, out point );

			if ( ( series == -1 ) || ( point == -1 ) )
			{
				// a header cell
				if ( RaiseLabelChanged( ref text, series, point, null ) )
					return;

				// Math.Max picks whichever of series or point is not -1 as the label index.
				ILabelCollection labels = GetLabelCollection( point == -1 );
				labels[Math.Max( series, point )] = text;
				layoutDirty = true;
				Repaint();
				return;
			}

			// Replaces series and point with the data indices ResolveAxisValue used, which are
			// already halved for paired X/Y rows, and gets the axis that decides between X and Y.
			double oldValue = ResolveAxisValue( headerVisible ? verticalRange.selection - 1 : verticalRange.selection, horizontalRange.selection - 1, out axis, out series, out point, true );
			if ( RaiseLabelChanged( ref text, series, point, axis ) )
				return;

			double newValue;
			if ( text.Length == 0 )
			{
				// An empty entry stores the constant 1e108 instead of being parsed;
				// AxisLabelCollection does the same for header X values.
				newValue = 1e108;
			}
			else
			{
				try
				{
					// An unchanged value or text the format cannot parse ends the commit without
					// touching the data.
					newValue = axis.GetActiveFormat().Parse( text );
					if ( newValue == oldValue )
						return;
				}
				catch ( FormatException )
				{
					return;
				}
			}

			if ( axis.YAxis )
				data.Y[series, point] = newValue;
			else
				data.X[series, point] = newValue;

			data.CommitChanges();
		}

		/// <summary>
		/// Raises the chart's user-change event. It returns true when a handler set Handled, and
		/// the caller then stops. A handler may also replace the text through TextChanged. Without
		/// a Chart ambient it returns false, and the commit goes ahead.
		/// </summary>
		private bool RaiseLabelChanged( ref string text, int series, int point, Axis axis )
		{
			Chart chart = ambient as Chart;
			if ( chart == null )
				return false;

			PointLabelEventArgs args = new PointLabelEventArgs( text, series, point, axis );
			chart.OnDataChangedByUser( args );
			if ( args.Handled )
				return true;

			if ( args.TextChanged )
				text = args.Text;
			return false;
		}

		/// <summary>
		/// Bar notifications. Init sets compact mode, ChangeClient with true and every SizeChanged
		/// mark the layout dirty, and BestSize reports the preferred size. PrepareGraphics and
		/// VisibleChanged forward to the ambient and the highlight attributes.
		/// </summary>
		protected override int OnBarEvent(BarEvent barEvent, object param)
		{
			switch (barEvent)
			{
				case BarEvent.Init:
					InitializeLayout();
					break;
				case BarEvent.ChangeClient:
					if ((bool)param)
						layoutDirty = true;
					break;
				case BarEvent.SizeChanged:
					layoutDirty = true;
					if ((int)param != 0)
						Repaint();
					break;
				case BarEvent.BestSize:
				{
					BarBestSize bbs = (BarBestSize)param;
					bool horizontal = AdornmentRenderer.IsHorizontalDock(bbs.nDockPos);
					bool vertical = AdornmentRenderer.IsVerticalDock(bbs.nDockPos);
					int nWidth = bbs.rTotal.Width;
					int nHeight = bbs.rTotal.Height;
					// Example: a total height of 400 at 25 percent lets a bottom-docked grid take
					// 100 pixels. A percentage of 0 leaves the totals uncapped.
					if (maxSizePercent != 0)
					{
						nWidth = nWidth * maxSizePercent / 100;
						nHeight = nHeight * maxSizePercent / 100;
					}

					Rectangle rc;
					// A horizontal dock gets the full available width and the capped height, a
					// vertical dock the capped width and full height, and any other dock the whole
					// available size.
					if (horizontal)
						rc = new Rectangle(0, 0, bbs.sizeAvail.Width, nHeight);
					else if (vertical)
						rc = new Rectangle(0, 0, nWidth, bbs.sizeAvail.Height);
					else
						rc = new Rectangle(0, 0, bbs.sizeAvail.Width, bbs.sizeAvail.Height);

					UpdateLayoutBounds(bbs.gx, ref rc, bbs.printing);
					bbs.size = GetContentSize();
					// The 8 pixels match the strip PaintHorizontalScrollBar and
					// PaintVerticalScrollBar draw outside the content.
					if (CanScrollColumns())
						bbs.size.Height += 8;
					if (CanScrollRows())
						bbs.size.Width += 8;
					// The layout was computed against a trial rectangle, so the next paint must
					// compute it again for the real client area.
					layoutDirty = true;
					break;
				}
				case BarEvent.PrepareGraphics:
					if (ambient != null)
						ambient.PrepareGraphics(param as IGraphicsEx);
					break;
				case BarEvent.VisibleChanged:
					if (highlightAttributes != null)
						highlightAttributes.SetControlVisible((bool)param);
					RepaintAmbient(RepaintFlags.Layout);
					break;
			}
			return 0;
		}

		/// <summary>
		/// Rebuilds the layout only when it is dirty, then reports the content size plus room for
		/// any needed scroll bar, along with the configured layout mode.
		/// </summary>
		protected override Size GetCompactDisplaySizeAndLayout(IGraphicsEx gx, Rectangle r, out ContentLayout layout)
		{
			Size sz;
			if (layoutDirty)
			{
				UpdateLayoutBounds( gx, ref r, false );
			}
			sz = GetContentSize();
			if (CanScrollRows())
				sz.Width += 8;
			if (CanScrollColumns())
				sz.Height += 8;
			layout = layoutMode;
			return sz;
		}

		/// <summary>
		/// Prepares a MarkPainter for markers, refreshes a dirty layout against the client and main
		/// rectangles, paints, and releases the painter's resources.
		/// </summary>
		protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo)
		{
			bool printing = (paint & (PaintBar.Print | PaintBar.Export)) != 0;

			MarkPainter PM = new MarkPainter(ambient as Chart, paintInfo.gx);
			PM.PrepareMarks(false);

			if (layoutDirty)
			{
				UpdateLayout( paintInfo.gx, ref paintInfo.rClient, printing, ref paintInfo.rMain );
			}

			this.PaintBody(PM, paintInfo.rClient, printing);
			PM.ReleaseResources();

			return true;
		}

		/// <summary>
		/// Uses baseCellWidth, not the spread or aligned width, so the reported size reflects the
		/// content itself. Example: labelWidth 60, baseCellWidth 40 and 5 columns give 261 wide;
		/// rowHeight 20, 4 rows and a header give 101 high.
		/// </summary>
		private Size GetContentSize()
		{
			int width = verticalRange.labelWidth + baseCellWidth * horizontalRange.pageSize + 1;
			int height;
			if (headerVisible)
				height = rowHeight * (verticalRange.pageSize + 1);
			else
				height = rowHeight * verticalRange.pageSize;
			return new Size(width, height + 1);
		}

		/// <summary>
		/// Stores the series and point under (x, y) in hitIndex for ContextData and returns the
		/// grid itself as the hit element.
		/// </summary>
		IHitTestElement IHitTest.HitTest(int x, int y)
		{
			int row, column;
			TryHitCell(x, y, out row, out column);
			int series, point;
			ComputeVisibleIndices(row, column, out series, out point);
			hitIndex = new SeriesPointIndex(series, point);
			return this;
		}

		HitType IHitTestElement.HitType
		{
			get
			{
				// hitIndex stays null only until the first HitTest call; after that the grid
				// reports an XAxis hit.
				if (hitIndex == null)
				{
					return HitType.None;
				}
				else
				{
					return HitType.XAxis;
				}
			}
		}

		object IHitTestElement.ContextData
		{
			get
			{
				return hitIndex;
			}
		}

		/// <summary>
		/// Marks the dock command for the current side as checked by adding the Dock value to
		/// ToolTop, then returns the grid's menu id.
		/// </summary>
		int IUIObject.GetCommandMenu()
		{
			CommandId id = (CommandId)((int)CommandId.ToolTop + (int)Dock);
			ICommand cmd = ambient.GetCommand(id);
			cmd.Checked = true;
			return UIMenu.DataGrid;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool handled)
		{
			// For ToolLeft, the second command id carries the new dock area; the Font command lets
			// the user pick a font and may set handled.
			CommandId id = (CommandId)e.nID;
			switch (id)
			{
				case CommandId.ToolLeft:
					Dock = (DockArea)e.nID2;
					break;

				case CommandId.Font:
					Font = AdornmentRenderer.ChooseFont( Font, ref handled );
					break;
			}
		}

		/// <summary>
		/// Only the identifier string is supplied; any other request returns null.
		/// </summary>
		string IUIObject.GetString(UIString stringId)
		{
			UIString id = stringId;
			if ( id == UIString.Id )
				return GetId();
			return null;
		}

		object IUIObject.GetValue(UIValue valueId)
		{
			return null;
		}

		bool IUIObject.MouseTrack(int mx, int my)
		{
			return false;
		}

		/// <summary>
		/// Layers are drawn in order: background, row lines and bands, column lines and bands, row
		/// headers, column headers, then values, each over the previous one. Smoothing and
		/// antialiasing are turned off for cell painting and restored afterwards.
		/// </summary>
		private void PaintBody(MarkPainter PM, Rectangle r, bool bPrinting)
		{
			SetContentBounds(r);
			IGraphicsEx gx = PM.m_gx;
			PM.m_flags |= PaintMarkFlags.NoHighlightAttr;
			PaintBackground(PM);
			HighlightRenderState state = new HighlightRenderState(this, PM, gx);
			SmoothFlags smooth = gx.Smooth;
			gx.Smooth = smooth & ~(SmoothFlags.SmoothingSmooth | SmoothFlags.SmoothingAntiAlias);
			PaintRowBands(PM.m_gx, ref state);
			PaintColumnBands(PM.m_gx, ref state);
			PaintDataRows(PM, ref state);
			if (headerVisible)
				PaintHeaderRows(PM, ref state);
			PaintDataCells(ref state);
			gx.Smooth = smooth;
			state.Dispose2();

			// After printing, the layout was built for the print target, so it is marked dirty for
			// the next screen paint; scroll bars are not drawn on print output.
			if (bPrinting)
			{
				layoutDirty = true;
				return;
			}
			PaintScrollBars(gx);
		}

		// Paints the background of the header row and of the data area
		private void PaintBackground( MarkPainter PM )
		{
			// Monochrome output draws only one black line at the top of the grid instead of filled
			// areas.
			bool bIsMono = PM.IsStyle( ChartStyles.Monochrome );
			if ( bIsMono )
			{
				PM.m_gx.DrawLine( Pens.Black, contentBounds.X, gridBounds.Y, contentBounds.Right, gridBounds.Y );
				return;
			}

			Brush brush;
			if ( headerVisible )
			{
				brush = new SolidBrush(BackColorHeader);
				// The header fill starts at contentBounds.X, and the data fill starts at
				// contentBounds.Y, so the corner above the row headers is filled by neither.
				Rectangle rc = new Rectangle(contentBounds.X, gridBounds.Y, contentBounds.Width, rowHeight);
				PM.m_gx.FillRectangle(brush, rc);
				brush.Dispose();
			}

			brush = new SolidBrush(BackColorData);
			PM.m_gx.FillRectangle(brush, gridBounds.X, contentBounds.Y, contentBounds.Width + verticalRange.labelWidth, contentBounds.Height);
			brush.Dispose();
		}

		// Paints the horizontal grid lines and the horizontal interlaced bands
		private void PaintRowBands(IGraphicsEx gx, ref HighlightRenderState state)
		{
			// Draws a one-pixel line at the top of each visible row and, with horizontal
			// interlacing, fills every other row. Parity is counted from the scroll position, so a
			// band stays with its data row while scrolling: scroll 1 makes the first visible row
			// an alternate one.
			Brush lineBrush = new SolidBrush(state.monochrome ? Color.Black : HorizontalGridColor);
			Brush bandBrush = null;
			if (interlaceMode == Interlaced.Horizontal)
			{
				bandBrush = new SolidBrush(state.monochrome ? Color.LightGray : BackColorDataAlternate);
			}

			Rectangle line = new Rectangle(gridBounds.X, 0, contentBounds.Width + (contentBounds.X - gridBounds.X), 1);
			Rectangle cell = new Rectangle(gridBounds.X, contentBounds.Y, verticalRange.labelWidth, rowHeight);

			if (headerVisible)
				gx.FillRectangle(lineBrush, contentBounds.X, gridBounds.Y, contentBounds.Width, 1);

			for (int i = 0; i < verticalRange.pageSize; i++)
			{
				// Row edges come from AdornmentRenderer.Proportion over the content height, so
				// rounding is spread across the rows instead of collecting at the bottom.
				cell.Height = contentBounds.Y + AdornmentRenderer.Proportion(i + 1, contentBounds.Height, verticalRange.pageSize) - cell.Y;
				line.Y = cell.Y;
				bool alternate = (interlaceMode == Interlaced.Horizontal) && ((i + verticalRange.scrollPosition) % 2 == 1);
				if (alternate)
					gx.FillRectangle(bandBrush, line.X + 1, line.Y + 1, line.Width - 1, rowHeight);
				gx.FillRectangle(lineBrush, line);
				cell.Y = cell.Bottom;
			}

			// A closing line is drawn at the bottom edge of the content.
			line.Y = contentBounds.Bottom;
			gx.FillRectangle(lineBrush, line);
			lineBrush.Dispose();
			if (bandBrush != null)
				bandBrush.Dispose();
		}

		// Paints the vertical grid lines and the vertical interlaced bands
		private void PaintColumnBands(IGraphicsEx gx, ref HighlightRenderState state)
		{
			// Draws the left border, then one vertical line per visible column reaching up through
			// the header, with bands on columns where (index + scroll) is even. When the page runs
			// past the last column, an extra line closes the last real column, and the right
			// border is one pixel taller than the others.
			Brush lineBrush = new SolidBrush(state.monochrome ? Color.Black : VerticalGridColor);
			Brush bandBrush = null;
			if (interlaceMode == Interlaced.Vertical)
			{
				bandBrush = new SolidBrush(state.monochrome ? Color.LightGray : BackColorDataAlternate);
			}

			Rectangle line = new Rectangle(gridBounds.X, contentBounds.Y, 1, contentBounds.Height + 1);
			gx.FillRectangle(lineBrush, line);
			line.Y = gridBounds.Y;
			line.Height = contentBounds.Height + (contentBounds.Y - gridBounds.Y);
			Rectangle cell = new Rectangle(contentBounds.X, gridBounds.Y, cellWidth, rowHeight);

			for (int i = 0; i < horizontalRange.pageSize; i++)
			{
				cell.Width = contentBounds.X + AdornmentRenderer.Proportion(i + 1, contentBounds.Width, horizontalRange.pageSize) - cell.X;
				line.X = cell.X;
				if ((interlaceMode == Interlaced.Vertical) && ((i + horizontalRange.scrollPosition) % 2 == 0))
					gx.FillRectangle(bandBrush, line.X + 1, contentBounds.Y + 1, cellWidth, contentBounds.Height - 1);
				gx.FillRectangle(lineBrush, line);
				cell.X = cell.Right;
			}

			if (horizontalRange.scrollPosition + horizontalRange.pageSize > horizontalRange.count)
			{
				line.X = cell.X;
				gx.FillRectangle(lineBrush, line);
			}

			line.X = contentBounds.Right;
			line.Height += 1;
			gx.FillRectangle(lineBrush, line);
			lineBrush.Dispose();
			if (bandBrush != null)
				bandBrush.Dispose();
		}

		// Paints the row headers
		private void PaintDataRows(MarkPainter PM, ref HighlightRenderState state)
		{
			// Paints the row headers. The painter's current series, or point when vertical, is
			// advanced by the first visible index, so legend items line up with the visible rows.
			// With paired rows only even rows draw a header, so each pair gets one item, and the
			// first index is halved rounding up: 3 becomes 2.
			bool pairedRows = useHiddenSeriesLayout && !isVertical;
			int lastRow = verticalRange.scrollPosition + verticalRange.pageSize;
			lastRow = Math.Min(lastRow, verticalRange.count);
			int firstIndex = ComputeCellPosition(verticalRange.scrollPosition, true);
			if (pairedRows)
				firstIndex = (firstIndex + 1) / 2;

			bool cancel = false;
			verticalRange.legendItems.BeforeLoop(PM, false, false, ref cancel);
			bool drawLine = verticalRange.legendItems.DrawLine(PM);
			StringAlignment alignment = ambient.RightToLeft ? StringAlignment.Far : StringAlignment.Near;
			Color alternateColor = (interlaceMode == Interlaced.Horizontal) ? TextColorDataAlternate : Color.Empty;
			state.SetCellStyle(isVertical ? HighlightType.Point : HighlightType.Series, TextColorData, alternateColor, alignment);

			if (isVertical)
				PM.m_currentPoint += PM.m_pointSign * firstIndex;
			else
				PM.m_currentSeries += PM.m_seriesSign * firstIndex;

			Rectangle cell = new Rectangle(gridBounds.X, contentBounds.Y, verticalRange.labelWidth, rowHeight);
			for (int row = verticalRange.scrollPosition; row < lastRow; row++)
			{
				cell.Height = contentBounds.Y + AdornmentRenderer.Proportion(row - verticalRange.scrollPosition + 1, contentBounds.Height, verticalRange.pageSize) - cell.Y;
				if (!pairedRows || ((row & 1) == 0))
				{
					string label, text;
					ILegendBoxItem item;
					int index;
					// Hidden entries are included when hidden series are shown or when the rows
					// are points; the loop ends early once the items run out.
					if (!verticalRange.legendItems.NextItem(PM, hiddenSeriesVisible || isVertical, out label, out text, out item, out index))
						break;

					string cellText = (hasLabelExtent && isVertical) ? label : text;
					bool alternate = (interlaceMode == Interlaced.Horizontal) && (row % 2 == 1);
					state.PaintCell(true, index, index, row, -1, ref cell, cellText, ref verticalRange, alternate, drawLine);
				}
				cell.Y = cell.Bottom;
			}

			verticalRange.legendItems.AfterLoop(PM);
		}

		// Paints the column headers
		private void PaintHeaderRows(MarkPainter PM, ref HighlightRenderState state)
		{
			// Mirror of PaintDataRows for the column headers: centered text, no alternate color,
			// and the painter advanced along the opposite index.
			bool pairedColumns = useHiddenSeriesLayout && isVertical;
			int lastColumn = horizontalRange.scrollPosition + horizontalRange.pageSize;
			lastColumn = Math.Min(lastColumn, horizontalRange.count);
			int firstIndex = ComputeCellPosition(horizontalRange.scrollPosition, false);
			if (pairedColumns)
				firstIndex = (firstIndex + 1) / 2;

			bool cancel = false;
			horizontalRange.legendItems.BeforeLoop(PM, false, false, ref cancel);
			bool drawLine = horizontalRange.legendItems.DrawLine(PM);
			state.SetCellStyle(isVertical ? HighlightType.Series : HighlightType.Point, TextColorHeader, Color.Empty, StringAlignment.Center);

			if (isVertical)
				PM.m_currentSeries += PM.m_seriesSign * firstIndex;
			else
				PM.m_currentPoint += PM.m_pointSign * firstIndex;

			Rectangle cell = new Rectangle(contentBounds.X, gridBounds.Y, cellWidth, rowHeight);
			for (int column = horizontalRange.scrollPosition; column < lastColumn; column++)
			{
				cell.Width = contentBounds.X + AdornmentRenderer.Proportion(column - horizontalRange.scrollPosition + 1, contentBounds.Width, horizontalRange.pageSize) - cell.X;
				if (!pairedColumns || ((column & 1) == 0))
				{
					string label, text;
					ILegendBoxItem item;
					int index;
					if (!horizontalRange.legendItems.NextItem(PM, hiddenSeriesVisible || !isVertical, out label, out text, out item, out index))
						break;

					string cellText = (hasLabelExtent && !isVertical) ? label : text;
					state.PaintCell(true, index, index, -1, column, ref cell, cellText, ref horizontalRange, false, drawLine);
				}
				cell.X = cell.Right;
			}

			horizontalRange.legendItems.AfterLoop(PM);
		}

		// Paints the values of the visible cells
		private void PaintDataCells(ref HighlightRenderState state)
		{
			// Paints the visible values row by row. rowIndex and columnIndex are data indices that
			// start past hidden series and are advanced past further hidden ones here, so
			// ResolveAxisValue is called without translation. Cells outside gridBounds are
			// skipped, and painting stops once a cell starts past the bottom or right edge.
			int width = contentBounds.Width;
			int height = contentBounds.Height;
			int lastColumn = horizontalRange.scrollPosition + horizontalRange.pageSize;
			lastColumn = Math.Min(lastColumn, horizontalRange.count);
			int firstColumnIndex = ComputeCellPosition(horizontalRange.scrollPosition, false);
			int lastRow = verticalRange.scrollPosition + verticalRange.pageSize;
			lastRow = Math.Min(lastRow, verticalRange.count);
			int rowIndex = ComputeCellPosition(verticalRange.scrollPosition, true);

			Color alternateColor = (interlaceMode != Interlaced.None) ? TextColorDataAlternate : Color.Empty;
			state.SetCellStyle(HighlightType.SeriesPoint, TextColorData, alternateColor, StringAlignment.Far);

			Rectangle cell = contentBounds;
			int row = verticalRange.scrollPosition;
			while (row < lastRow)
			{
				cell.Height = contentBounds.Y + AdornmentRenderer.Proportion(row - verticalRange.scrollPosition + 1, height, verticalRange.pageSize) - cell.Y;
				if (cell.Bottom >= gridBounds.Y)
				{
					if (cell.Y > gridBounds.Bottom)
						return;

					if (!isVertical && HasHiddenSeries)
					{
						// With paired rows, a pair is skipped as a whole: with series 1 hidden,
						// rowIndex 2 jumps to 4.
						int step = useHiddenSeriesLayout ? 2 : 1;
						while (!IsSeriesShown(rowIndex / step))
							rowIndex += step;
					}

					int columnIndex = firstColumnIndex;
					cell.X = contentBounds.X;
					for (int column = horizontalRange.scrollPosition; column < lastColumn; column++, columnIndex++)
					{
						cell.Width = contentBounds.X + AdornmentRenderer.Proportion(column - horizontalRange.scrollPosition + 1, width, horizontalRange.pageSize) - cell.X;
						if (cell.Right >= gridBounds.X)
						{
							if (cell.X > gridBounds.Right)
								break;

							if (isVertical && HasHiddenSeries)
							{
								int step = useHiddenSeriesLayout ? 2 : 1;
								while (!IsSeriesShown(columnIndex / step))
									columnIndex += step;
							}

							Axis axis;
							int series, point;
							double val = ResolveAxisValue(rowIndex, columnIndex, out axis, out series, out point, false);
							// Values are divided by the axis ScaleUnit before formatting; hidden
							// values give null text.
							string text = DataValues.IsHidden(val) ? null : axis.GetActiveFormat().FormatNumber(val / axis.ScaleUnit);

							bool alternate;
							// Interlace parity uses the absolute row or column, so it matches the
							// bands drawn by PaintRowBands and PaintColumnBands.
							if (interlaceMode == Interlaced.Horizontal)
								alternate = row % 2 != 0;
							else if (interlaceMode == Interlaced.Vertical)
								alternate = column % 2 != 0;
							else
								alternate = false;

							state.PaintCell(false, series, point, row, column, ref cell, text, ref horizontalRange, alternate, false);
						}
						cell.X = cell.Right;
					}
				}
				row++;
				rowIndex++;
				cell.Y = cell.Bottom;
			}
		}

		private int ComputeCellPosition(int index, bool rows)
		{
			// Maps a visible position to a data index that skips hidden series, but only along the
			// axis that shows series; the other axis and grids without hidden series return the
			// index unchanged. Example with step 1 and series 1 hidden: index 1 ends at series 2.
			// With step 2 and series 0 hidden: index 3 gives 2*2 + 1 = 5, the Y row of series 2.
			if ((rows == isVertical) || !HasHiddenSeries)
				return index;

			int visible = 0;
			int series = -1;
			int step = useHiddenSeriesLayout ? 2 : 1;
			while (visible <= index)
			{
				series++;
				if (IsSeriesShown(series))
					visible += step;
			}
			return series * step + index % step;
		}

		private void PaintScrollBars(IGraphicsEx gx)
		{
			// A scroll bar that is no longer needed is dropped, so mouse handling stops hitting
			// it. CurrentObject names the grid only while the bars are drawn.
			gx.CurrentObject = this;
			if (CanScrollColumns())
				PaintHorizontalScrollBar(gx);
			else
				horizontalRange.scrollBar = null;

			if (CanScrollRows())
				PaintVerticalScrollBar(gx);
			else
				verticalRange.scrollBar = null;
			gx.CurrentObject = null;
		}

		private bool CanScrollColumns()
		{
			// Needs more columns than fit on the page. In a non-vertical grid aligned to the
			// chart, the points axis follows the chart's scroll state instead, so no bar is shown.
			if (horizontalRange.pageSize >= horizontalRange.count)
				return false;
			if (isVertical)
				return true;
			return !chartSizeFlag;
		}

		private bool CanScrollRows()
		{
			// Same test for rows. Here alignment only suppresses the bar when the grid is vertical
			// and the rows are points.
			if (verticalRange.pageSize >= verticalRange.count)
				return false;
			if (!isVertical)
				return true;
			return !chartSizeFlag;
		}

		private void PaintHorizontalScrollBar(IGraphicsEx gx)
		{
			// The bar occupies an 8-pixel strip directly under the data cells.
			Rectangle rc = new Rectangle(contentBounds.X, contentBounds.Bottom, contentBounds.Width, 8);
			horizontalRange.scrollBar.Paint(gx, BackColorData, HorizontalGridColor, ref rc);
		}

		private void PaintVerticalScrollBar(IGraphicsEx gx)
		{
			// The bar occupies an 8-pixel strip directly right of the data cells.
			Rectangle rc = new Rectangle(contentBounds.Right, contentBounds.Y, 8, contentBounds.Height);
			verticalRange.scrollBar.Paint(gx, BackColorData, VerticalGridColor, ref rc);
		}

		// Paints a cell with the attributes set in the Cells collection; returns false when none apply
		private bool PaintCell(IGraphicsEx gx, int series, int point, Rectangle rc, ref Font font, ref Color textColor)
		{
			// Border width 1 and the horizontal grid color are preset as defaults before the
			// lookup. The method returns false without drawing when there is no collection or no
			// matching entry; otherwise it draws the frame and passes any text color or font style
			// override back by ref.
			CellAttributes attributes = new CellAttributes();
			attributes.BorderWidth = 1;
			attributes.BorderColor = HorizontalGridColor;

			if (cellAttributes == null)
				return false;
			if (!cellAttributes.TryGetAttributes(attributes, series, point))
				return false;

			Pen pen = null;
			Brush brush = null;
			// A pen is only created when the border differs from an empty color or width 1.
			if ((attributes.BorderColor != Color.Empty) || (attributes.BorderWidth != 1))
				pen = new Pen(attributes.BorderColor, (float)attributes.BorderWidth);
			if (attributes.BackColor != Color.Empty)
				brush = new SolidBrush(attributes.BackColor);

			PaintCellFrame(gx, rc, brush, pen);

			if (brush != null)
				brush.Dispose();
			if (pen != null)
				pen.Dispose();

			if (attributes.TextColor != Color.Empty)
				textColor = attributes.TextColor;
			if (attributes.FontStyle != FontStyle.Regular)
				font = new Font(font, attributes.FontStyle);
			return true;
		}

		/// <summary>
		/// Takes font, text color, brush and pen from the render state and draws the frame with
		/// them.
		/// </summary>
		private static void PaintStyledCell(IGraphicsEx gx, Rectangle rc, ref Font font, ref Color textColor, DravoTec.WinForms.HighlightRenderState renderState)
		{
			font = renderState.font;
			textColor = renderState.textColor;
			PaintCellFrame(gx, rc, renderState.brush, renderState.pen);
		}

		/// <summary>
		/// The fill is inset by one pixel from the top and left, so grid lines stay visible; the
		/// border is drawn on the full rectangle. rc is a copy, so the caller's rectangle does not
		/// change.
		/// </summary>
		private static void PaintCellFrame(IGraphicsEx gx, Rectangle rc, Brush brush, Pen pen)
		{
			Rectangle frame = rc;
			rc.X += 1;
			rc.Y += 1;
			rc.Height -= 1;
			rc.Width -= 1;
			if (brush != null)
				gx.FillRectangle(brush, rc);
			if (pen != null)
				gx.DrawRectangle(pen, frame);
		}

		private void PaintMarker(MarkPainter PM, Rectangle rc, int offset, bool highlighted)
		{
			// Markers are a third of the row height, centered vertically. Example: rowHeight 21
			// gives size 7, centered at left + offset + 14.
			int size = rowHeight / 3;
			PM.m_attributesThis.markerSize = (short)size;
			PM.PaintMarker(rc.Left + offset + (rowHeight + size) / 2, (rc.Top + rc.Bottom) / 2, size, 0, highlighted);
		}

		/// <summary>
		/// Convenience form of ResolveAxisValue for callers that need only the value and axis.
		/// </summary>
		private double GetAxisValue(int row, int column, out Axis axis, bool translate)
		{
			int series, point;
			return ResolveAxisValue(row, column, out axis, out series, out point, translate);
		}

		/// <summary>
		/// translate is true for selection-based visible indices that still need expansion past
		/// hidden series, and false in PaintDataCells, which expands them itself. With paired rows,
		/// even series rows read X and odd ones read Y after halving: row 5 gives the Y value of
		/// series 2. The raw value is returned; callers divide by ScaleUnit for display.
		/// </summary>
		private double ResolveAxisValue(int row, int column, out Axis axis, out int series, out int point, bool translate)
		{
			bool useX;
			AxisX axisX;
			AxisY axisY;

			if (translate)
			{
				row = ComputeCellPosition(row, true);
				column = ComputeCellPosition(column, false);
			}

			series = row;
			point = column;
			if (isVertical)
				AdornmentRenderer.Swap(ref series, ref point);

			if (useHiddenSeriesLayout)
			{
				// even rows hold the X values, odd rows the Y values
				useX = (series & 1) == 0;
				series = series / 2;
			}
			else
			{
				useX = false;
			}

			ambient.GetSeriesAxes(series, out axisX, out axisY);
			if (useHiddenSeriesLayout && useX)
			{
				axis = axisX;
				return data.X[series, point];
			}

			axis = axisY;
			return data.Y[series, point];
		}

		/// <summary>
		/// Runs a layout with an empty scale rectangle, for size queries that have no main
		/// rectangle.
		/// </summary>
		private void UpdateLayoutBounds(IGraphicsEx gx, ref Rectangle rClient, bool bPrinting)
		{
			Rectangle rScale = Rectangle.Empty;
			UpdateLayout( gx, ref rClient, bPrinting, ref rScale);
		}

		/// <summary>
		/// Order matters. Scale info is refreshed before data is picked. Label sizes and extraSpace
		/// are set in the unswapped orientation before SwapRanges. Header widths are measured after
		/// the swap, so they use the final column items. Chart alignment runs before
		/// ApplyScrollRanges, which depends on the final cell width. A temporary graphics object is
		/// made when none is passed and is disposed before the scroll ranges are set.
		/// </summary>
		private void UpdateLayout(IGraphicsEx gx, ref Rectangle rClient, bool bPrinting, ref Rectangle rScale)
		{
			if (ambient == null)
				return;

			ambient.UpdateScaleInfo(gx, bPrinting, rScale);
			ScaleInfoBase scaleInfo = ambient.ScaleInfo;
			data = (IDataEx)(rawDataEnabled ? scaleInfo.m_dataRaw : scaleInfo.m_data);
			usesSharedData = (object)data == (object)scaleInfo.m_dataRaw;
			// Cleared early, so nested calls during this pass do not start another layout.
			layoutDirty = false;
			Font font = Font;
			bool disposeGraphics = false;
			if (gx == null)
			{
				gx = CreateGraphics();
				disposeGraphics = true;
			}

			isVertical = IsVertical;
			bool showX = data.X.HasData ? !xValuesHidden : false;
			// Shared X values with header mode become column headers. X data that is present,
			// shown and not used as headers switches to paired X/Y rows; the two cases exclude
			// each other.
			xValuesShared = xValuesHeaderMode && showX && data.X.Shared;
			useHiddenSeriesLayout = showX && !xValuesShared;

			// Counts all series when hidden ones are shown and only visible ones otherwise; paired
			// rows then double the row count.
			int seriesCount = hiddenSeriesVisible ? data.Series : scaleInfo.m_visibleSeriesCount;
			int pointCount = data.Points;
			verticalRange.count = seriesCount;
			if (useHiddenSeriesLayout)
				verticalRange.count = verticalRange.count * 2;
			horizontalRange.count = pointCount;

			UpdateLabelSizes(gx, font, scaleInfo, seriesCount);
			verticalRange.legendItems = GetLegendItems(true);
			horizontalRange.legendItems = GetLegendItems(false);
			if (isVertical)
				SwapRanges();

			MeasureLabels(gx, scaleInfo, font);
			ApplyScaleInfo(scaleInfo);

			if (disposeGraphics)
				((IDisposable)gx).Dispose();

			ApplyScrollRanges(scaleInfo, ref rClient);
		}

		/// <summary>
		/// Finds the widest value label over the shown series' Y axes, and X axes too when rows are
		/// paired; the cell width is that width plus two line widths and a pixel. Example marker
		/// space: font 13 and padding 2 give rowHeight 18, so 18 + 1 + 6 = 25. It goes on the row
		/// headers, or on the column headers when the gallery draws one series or each bar
		/// separately.
		/// </summary>
		private void UpdateLabelSizes(IGraphicsEx gx, Font font, ScaleInfoBase scaleInfo, int seriesCount)
		{
			Size maxSize = new Size(0, 0);
			int series = 0;
			int shown = 0;
			// The loop stops after seriesCount shown series, skipping hidden ones along the way.
			while (shown < seriesCount)
			{
				if (IsSeriesShown(series))
				{
					AxisX axisX;
					AxisY axisY;
					ambient.GetSeriesAxes(series, out axisX, out axisY);
					Size size = axisY.MeasureLabelBounds(gx, font, true);
					AdornmentRenderer.MaxSize(size, ref maxSize);
					if (useHiddenSeriesLayout)
					{
						size = axisX.MeasureLabelBounds(gx, font, true);
						AdornmentRenderer.MaxSize(size, ref maxSize);
					}
					shown++;
				}
				series++;
			}

			int padding = scaleInfo.LogicalToPhysical(CellPadding);
			int lineWidth = scaleInfo.LogicalToPhysical(LineWidth);
			int fontHeight = (int)gx.GetFontHeight(font);
			cellWidth = maxSize.Width + lineWidth * 2 + 1;
			rowHeight = fontHeight + padding * 2 + 1;

			if (!markersVisible)
			{
				horizontalRange.extraSpace = verticalRange.extraSpace = 0;
				return;
			}

			bool eachBar = ((scaleInfo.m_dwTypeProp & GalleryProp.OneSeries) != 0) || scaleInfo.IsFlag(AttributesFlags.EachBar);
			int markerSpace = rowHeight + lineWidth + rowHeight / 3;
			verticalRange.extraSpace = !eachBar ? markerSpace : 0;
			horizontalRange.extraSpace = eachBar ? markerSpace : 0;
		}

		private void MeasureLabels(IGraphicsEx gx, ScaleInfoBase scaleInfo, Font font)
		{
			// The column header width prefers the label extent when one exists, which also sets
			// hasLabelExtent for the painters. Row headers get the row items' text width. Both
			// widths add marker space and four line widths, and cells are widened to the header
			// width only while the header row is shown.
			int lineWidth = scaleInfo.LogicalToPhysical(LineWidth);
			bool partial;
			Size labelExtent;
			Size size = horizontalRange.legendItems.GetTextExtent(gx, font, out partial, out labelExtent);
			hasLabelExtent = !labelExtent.IsEmpty;
			if (hasLabelExtent)
				size = labelExtent;

			int headerWidth = size.Width;
			size = verticalRange.legendItems.GetTextExtent(gx, font, out partial, out labelExtent);
			verticalRange.labelWidth = size.Width;
			headerWidth += horizontalRange.extraSpace + lineWidth * 4;
			verticalRange.labelWidth += verticalRange.extraSpace + lineWidth * 4;

			if (headerVisible)
				cellWidth = Math.Max(headerWidth, cellWidth);
		}

		// Aligns the columns with the chart's X axis when possible
		private void ApplyScaleInfo(ScaleInfoBase scaleInfo)
		{
			// Saves the measured width before any alignment. Alignment needs the processed data,
			// Spread layout, an axis gallery without X data, a non-vertical grid and chart, and
			// row labels that fit in the chart's left margin. Even then the chart's tick spacing
			// must be at least the cell width, or alignment is dropped.
			baseCellWidth = cellWidth;
			remainder = 0;

			if (((object)data == (object)scaleInfo.m_data) && (layoutMode == ContentLayout.Spread) &&
				((scaleInfo.m_dwTypeProp & GalleryProp.Axis) != 0) && !scaleInfo.m_bUseXData)
			{
				chartSizeFlag = !isVertical && !scaleInfo.m_bHorizontal &&
					(verticalRange.labelWidth <= scaleInfo.m_rcChart.left - scaleInfo.m_rcControl.left);
			}
			else
			{
				chartSizeFlag = false;
			}

			if (!chartSizeFlag)
				return;

			if (scaleInfo.m_xyDist >= cellWidth)
			{
				remainder = scaleInfo.m_nRemainder;
				// The row headers are stretched to the chart's left margin, so the columns start
				// under the first tick.
				verticalRange.labelWidth = scaleInfo.m_rcChart.left - scaleInfo.m_rcControl.left + 1;
				cellWidth = scaleInfo.m_xyDist;
			}
			else
			{
				chartSizeFlag = false;
			}
		}

		private void ApplyScrollRanges(ScaleInfoBase scaleInfo, ref Rectangle rClient)
		{
			// At most two passes. The first measures with the whole client area; if a scroll bar
			// is needed, 8 pixels are taken off and the page sizes are measured once more.
			// Example: 10 columns of 40 plus labelWidth 60 in 300 pixels leave (460-300)/40 = 4
			// hidden, so the page is 6 and the scroll is capped at 4. In chart-aligned mode the
			// scale info supplies the page and scroll, and the loop stops at once.
			bool adjusted = false;
			int width = rClient.Width;
			int height = rClient.Height;

			while (true)
			{
				int rows = headerVisible ? verticalRange.count + 1 : verticalRange.count;
				double hiddenColumns = ((double)(horizontalRange.count * cellWidth + verticalRange.labelWidth) - (double)width) / cellWidth;
				double hiddenRows = ((double)(rows * rowHeight) - (double)height) / rowHeight;
				hiddenColumns = Math.Max(hiddenColumns, 0d);
				hiddenRows = Math.Max(hiddenRows, 0d);

				int hidden = (int)Math.Ceiling(hiddenColumns);
				horizontalRange.scrollPosition = Math.Min(hidden, horizontalRange.scrollPosition);
				horizontalRange.pageSize = horizontalRange.count - hidden;
				hidden = (int)Math.Ceiling(hiddenRows);
				verticalRange.scrollPosition = Math.Min(hidden, verticalRange.scrollPosition);
				verticalRange.pageSize = verticalRange.count - hidden;

				if (chartSizeFlag)
				{
					if (isVertical)
					{
						verticalRange.pageSize = scaleInfo.m_nNumMark;
						verticalRange.scrollPosition = scaleInfo.m_nScrollPos;
					}
					else
					{
						horizontalRange.pageSize = scaleInfo.m_nNumMark;
						horizontalRange.scrollPosition = scaleInfo.m_nScrollPos;
					}
					break;
				}

				if (adjusted)
					break;

				// make room for the scroll bars and measure again
				adjusted = true;
				if (CanScrollColumns())
					height -= 8;
				if (CanScrollRows())
					width -= 8;
			}

			// At least one row and one column stay on the page, which also keeps the divisions
			// below from dividing by zero.
			verticalRange.pageSize = Math.Max(1, verticalRange.pageSize);
			horizontalRange.pageSize = Math.Max(1, horizontalRange.pageSize);

			// Spread layout widens cells to fill the width and keeps the rest as remainder.
			// Example: width 300, labelWidth 60 and 6 columns give (300-61)/6 = 39, so the cells
			// stay at 40, and the remainder is 239 % 6 = 5.
			if (!chartSizeFlag && (layoutMode == ContentLayout.Spread))
			{
				cellWidth = Math.Max(cellWidth, (width - verticalRange.labelWidth - 1) / horizontalRange.pageSize);
				remainder = (width - verticalRange.labelWidth - 1) % horizontalRange.pageSize;
			}

			SetContentBounds(rClient);

			// Bars are attached only after the content bounds are known, since their length is the
			// content width or height.
			if (CanScrollColumns())
				horizontalRange.AttachScrollBar(this, contentBounds.Width, EmbeddedScrollBar.Flags.Horz | EmbeddedScrollBar.Flags.DrawBox);
			if (CanScrollRows())
				verticalRange.AttachScrollBar(this, contentBounds.Height, EmbeddedScrollBar.Flags.DrawBox | EmbeddedScrollBar.Flags.Top2Bottom);
		}

		private void SetContentBounds(Rectangle rc)
		{
			// gridBounds is the whole client area. The content area sits below the header row and
			// right of the row headers, and its size comes from the page sizes rather than the
			// client size, with the remainder added to its width.
			gridBounds = contentBounds = rc;
			if (headerVisible)
				contentBounds.Y += rowHeight;
			contentBounds.Height = verticalRange.pageSize * rowHeight;
			contentBounds.X += verticalRange.labelWidth;
			contentBounds.Width = horizontalRange.pageSize * cellWidth + remainder;
		}

		private ILegendItemCollection GetLegendItems(bool series)
		{
			// true returns the series attributes of the processed data; false returns the global X
			// axis, which supplies the point labels.
			if (series)
				return ambient.ScaleInfo.m_data.GetSeriesAttributes();
			return ambient.GlobalAttributes.axisX;
		}

		private bool IsSeriesShown(int series)
		{
			// Shows every series when hidden series are shown and otherwise asks the ambient.
			return hiddenSeriesVisible || ambient.IsSeriesVisible(series);
		}

		private void SwapRanges()
		{
			// Only marker space, counts and item collections are exchanged; scroll positions, page
			// sizes and labelWidth stay with their range.
			AdornmentRenderer.Swap(ref horizontalRange.extraSpace, ref verticalRange.extraSpace);
			AdornmentRenderer.Swap(ref horizontalRange.count, ref verticalRange.count);
			ILegendItemCollection items = verticalRange.legendItems;
			verticalRange.legendItems = horizontalRange.legendItems;
			horizontalRange.legendItems = items;
		}

		private void UpdateCompactMode()
		{
			// Any layout other than Spread makes the bar compact.
			Compact = layoutMode != ContentLayout.Spread;
		}

		bool IDockableBarMouse.OnMouseMove( MouseEventArgs mea )
		{
			// A dragged scroll bar takes every move; hover highlighting runs only while no edit is
			// open. The move is never reported as handled.
			if ( activeScrollBar != null )
			{
				activeScrollBar.Track( mea.X, mea.Y );
			}
			else if ( verticalRange.selection == -1 )
			{
				highlightAttributes.UpdateHover( mea, this );
			}
			return false;
		}

		bool IDockableBarMouse.OnMouseDown( MouseEventArgs mea )
		{
			// A single click tracks the scroll bars, a double click edits the cell
			int x;
			int y;

			// Focus moves to the chart even for other buttons. A single left click starts tracking
			// a hit scroll bar, the horizontal bar first, and is reported as handled whether or
			// not a bar was hit.
			ambient.SetFocus();
			x = mea.X;
			y = mea.Y;

			if ( mea.Button != MouseButtons.Left )
				return false;

			int clicks = AdornmentRenderer.GetClickCount( mea );
			if ( clicks == 1 )
			{
				if ( ( horizontalRange.scrollBar != null ) && horizontalRange.scrollBar.IsHit( x, y ) )
				{
					activeScrollBar = horizontalRange.scrollBar;
					activeScrollBar.BeginTrack( x, y );
				}
				else if ( ( verticalRange.scrollBar != null ) && verticalRange.scrollBar.IsHit( x, y ) )
				{
					activeScrollBar = verticalRange.scrollBar;
					activeScrollBar.BeginTrack( x, y );
				}
				return true;
			}

			if ( clicks != 2 )
				return false;
			// A double click edits only when the grid is not read-only, shows raw data and hits a
			// cell. TryHitCell writes straight into the two selection fields.
			if ( editingLocked )
				return false;
			if ( !usesSharedData )
				return false;
			if ( !TryHitCell( x, y, out verticalRange.selection, out horizontalRange.selection ) )
				return false;

			return BeginEdit();
		}

		bool IDockableBarMouse.OnMouseUp( MouseEventArgs mea )
		{
			// Ends any scroll bar drag; a click highlight is handled only while no edit is open.
			if ( mea.Button != MouseButtons.Left )
				return false;

			if ( activeScrollBar != null )
			{
				activeScrollBar.EndTrack();
				activeScrollBar = null;
			}

			if ( verticalRange.selection == -1 )
				highlightAttributes.HandleClick( mea, this );
			return false;
		}

		void IDockableBarMouse.OnMouseLeave()
		{
			// Leaving while dragging a bar or editing sends no notification.
			if ( activeScrollBar != null )
				return;
			if ( verticalRange.selection == -1 )
				highlightAttributes.NotifyMouseLeave( this );
		}

		void IDockableBarMouse.OnMouseEnter()
		{
			// Enter and hover notifications are passed on only while no edit is open.
			if ( verticalRange.selection == -1 )
				( (HighlightLegendAttributes)highlightAttributes ).NotifyMouseEnter( this );
		}

		void IDockableBarMouse.OnMouseHover()
		{
			if ( verticalRange.selection == -1 )
				highlightAttributes.NotifyMouseHover( this );
		}

		void IDockableBarMouse.OnCancel()
		{
			// A canceled mouse capture ends any scroll bar drag.
			if ( activeScrollBar != null )
			{
				activeScrollBar.EndTrack();
				activeScrollBar = null;
			}
		}

		void HighlightOwner.HighlightingHandler( object sender, HighlightEventArgs args )
		{
			// A global change only updates the highlight mode. Otherwise the resolver, taken from
			// the args during a transition, is asked with info starting at -1/-1. An answer
			// without the Unknown bit counts as affecting a particular cell; otherwise the whole
			// grid is repainted. The affected cell is scrolled into view if needed, or its
			// rectangle is repainted.
			HighlightModes mode = args.Mode;
			if ( ( mode & HighlightModes.GlobalChange ) != 0 )
			{
				highlightAttributes.SetHighlightMode( mode );
				return;
			}

			IHighlightResolver resolver = highlightAttributes.HighlightManager.Resolver;
			if ( ( args.Mode & HighlightModes.Transition ) != 0 )
				resolver = args.Resolver;

			SeriesPointInfo info = new SeriesPointInfo();
			info.Series = -1;
			info.Point = -1;
			info.ForcePoint = true;
			Highlightable highlightable = resolver.CanHighlight( HighlightType.SeriesPoint, info );

			bool affected;
			// When series-point highlighting is refused, the series and point answers decide
			// instead, and either one without Unknown is enough.
			if ( highlightable == Highlightable.No )
			{
				affected = ( resolver.CanHighlight( HighlightType.Series, info ) & Highlightable.Unknown ) == 0;
				if ( ( resolver.CanHighlight( HighlightType.Point, info ) & Highlightable.Unknown ) == 0 )
					affected = true;
			}
			else
			{
				affected = ( highlightable & Highlightable.Unknown ) == 0;
			}

			bool update = false;
			if ( !affected )
			{
				Repaint();
			}
			else
			{
				int row, column;
				ComputeCellIndices( info.Series, info.Point, out row, out column );

				if ( ( info.Series != -1 ) || ( info.Point != -1 ) )
				{
					// scroll the highlighted cell into view
					int columnScroll = 0;
					// Column 0 and the header row stay in view, so they never cause scrolling.
					if ( column != 0 )
						columnScroll = ClampToBounds( horizontalRange.scrollPosition, horizontalRange.pageSize, horizontalRange.count, column );

					int rowScroll = 0;
					if ( ( row != 0 ) || !headerVisible )
						rowScroll = ClampToBounds( verticalRange.scrollPosition, verticalRange.pageSize, verticalRange.count, row );

					// Any scroll needs a full repaint, so the cell rectangle below is not used.
					if ( ( columnScroll != 0 ) || ( rowScroll != 0 ) )
					{
						horizontalRange.scrollPosition += columnScroll;
						horizontalRange.SyncScrollBar();
						verticalRange.scrollPosition += rowScroll;
						verticalRange.SyncScrollBar();
						Repaint();
						return;
					}
				}

				Rectangle rc = GetCellBounds( row, column );
				// A whole series extends the repaint to the grid's edge along its direction, and a
				// point-only change extends it the other way; both also force an immediate Update.
				if ( info.Series != -1 )
				{
					if ( info.Point == -1 )
					{
						if ( isVertical )
							rc.Height = Height - rc.Top;
						else
							rc.Width = Width - rc.Left;
						update = true;
					}
				}
				else
				{
					if ( isVertical )
						rc.Width = Width - rc.Left;
					else
						rc.Height = Height - rc.Top;
					update = true;
				}

				// Grows the rectangle by the grid line, and doubles it for paired rows so both the
				// X and the Y row of the pair are repainted.
				rc.X -= 1;
				rc.Width += 1;
				rc.Inflate( 1, 1 );
				if ( useHiddenSeriesLayout )
				{
					if ( isVertical )
						rc.Width *= 2;
					else
						rc.Height *= 2;
				}
				Repaint( rc );
			}

			if ( update )
				Control.Update();
		}

		// Returns the scroll offset needed to bring the index into the visible page
		private static int ClampToBounds( int first, int pageSize, int count, int index )
		{
			// index counts data positions from 1 and is visible when first < index <= first +
			// pageSize; at first 0, anything up to the last visible position counts as visible.
			// Otherwise the offset puts the index about half a page inside, clamped to the data.
			// Example: first 10, page 5, count 30, index 20 gives 20-15+2 = 7. Example: index 3
			// gives 3-10-1-2 = -10, which takes the view to the start.
			int last = first + pageSize;
			if ( ( ( index > first ) || ( first <= 0 ) ) && ( index <= last ) )
				return 0;

			int delta = ( index <= first ) ? index - first - 1 : index - last;
			if ( index <= last )
			{
				delta -= pageSize / 2;
				if ( delta + first < 0 )
					delta = -first;
			}
			else
			{
				delta += pageSize / 2;
				if ( delta + first + pageSize > count )
					delta = count - first - pageSize;
			}
			return delta;
		}

		#endregion implementation

		#region Properties

		private bool HasHiddenSeries
		{
			get
			{
				// Showing hidden series means none count as hidden; otherwise the total and
				// visible counts from the scale info are compared.
				if (!hiddenSeriesVisible )
				{
					return ( ambient.ScaleInfo.m_seriesCount != ambient.ScaleInfo.m_visibleSeriesCount );
				}
				return false;
			}
		}

		internal bool UseChartSize
		{
			get
			{
				// Exposes whether the columns are aligned to the chart's X axis in the current
				// layout.
				return this.chartSizeFlag;
			}
		}

		protected override DockBorder DefaultDockBorder
		{
			get
			{
				return DockBorder.None;
			}
		}

		protected override DockArea DefaultDock
		{
			get
			{
				return DockArea.Bottom;
			}
		}

		public override string ToString()
		{
			return "Data Grid";
		}

		/// <summary>
		/// The font.
		/// </summary>
		[Browsable( false)]
		public Font Font
		{
			get
			{
				// Falls back to the ambient's font unless one was set here.
				return ambientFont.Get( ambient );
			}
			set
			{
				// A font change relayouts the whole frame, since row height and cell widths depend
				// on it.
				ambientFont.Set( value );
				RecalcFrameLayout(true);
			}
		}
		
		/// <summary>
		///  The background color of the data cells.
		/// </summary>
		[EldevexDescription("DataGrid.BackColorData")]
		[NotifyParentProperty(true)]
		public Color BackColorData
		{
			get
			{
				return backColorDataAmbient.Get(ambient);
			}
			// Color setters only repaint; colors do not affect the layout.
			set
			{
				backColorDataAmbient.Set( value );
				Repaint();
			}
		}

		/// <summary>
		/// The text color of tha data cell.
		/// </summary>
		[EldevexDescription("DataGrid.TextColorData")]
		[NotifyParentProperty(true)]
		public Color TextColorData
		{
			get
			{
				return textColorDataAmbient.Get(ambient);
			}
			set
			{
				textColorDataAmbient.Set(value);
				Repaint();
			}
		}

		/// <summary>
		/// The alternate background color of the data cells.
		/// </summary>
		[EldevexDescription("DataGrid.BackColorDataAlternate")]
		[NotifyParentProperty(true)]
		public Color BackColorDataAlternate
		{
			get
			{
				return backColorDataAlternateAmbient.Get(ambient);
			}
			set
			{
				backColorDataAlternateAmbient.Set(value);
				Repaint();
			}
		}

		/// <summary>
		/// The alternate text color of the data cells.
		/// </summary>
		[EldevexDescription("DataGrid.TextColorDataAlternate")]
		[NotifyParentProperty(true)]
		public Color TextColorDataAlternate
		{
			get
			{
				return textColorDataAlternateAmbient.Get(ambient);
			}
			set
			{
				textColorDataAlternateAmbient.Set( value );
				Repaint();
			}
		}

		/// <summary>
		/// The header background color.
		/// </summary>
		[EldevexDescription("DataGrid.BackColorHeader")]
		[NotifyParentProperty(true)]
		public System.Drawing.Color BackColorHeader
		{
			get
			{
				return backColorHeaderAmbient.Get(ambient);
			}
			set
			{
				backColorHeaderAmbient.Set( value );
				Repaint();
			}
		}

		/// <summary>
		/// The text color of the header.
		/// </summary>
		[EldevexDescription("DataGrid.TextColorHeader")]
		[NotifyParentProperty(true)]
		public Color TextColorHeader
		{
			get
			{
				return textColorHeaderAmbient.Get(ambient);
			}
			set
			{
				textColorHeaderAmbient.Set(value);
				Repaint();
			}
		}

		/// <summary>
		/// The vertical grid color.
		/// </summary>
		[EldevexDescription("DataGrid.VerticalGridColor")]
		[NotifyParentProperty(true)]
		public Color VerticalGridColor
		{
			get
			{
				return verticalGridColorAmbient.Get(ambient);
			}
			set
			{
				verticalGridColorAmbient.Set( value );
				Repaint();
			}
		}

		/// <summary>
		/// The horizontal gird color.
		/// </summary>
		[EldevexDescription("DataGrid.HorizontalGridColor")]
		[NotifyParentProperty(true)]
		public Color HorizontalGridColor
		{
			get
			{
				return horizontalGridColorAmbient.Get(ambient);
			}
			set
			{
				horizontalGridColorAmbient.Set(value);
				Repaint();
			}
		}

		/// <summary>
		/// The layout of the content of the DataGrid.
		/// </summary>
		[EldevexDescription("DataGrid.ContentLayout")]
		[NotifyParentProperty(true)]
		[DefaultValue(ContentLayout.Spread)]
		public ContentLayout ContentLayout
		{
			get
			{
				return layoutMode;
			}
			// Compact mode and the layout follow the new mode; Spread is the only mode that widens
			// cells and allows chart alignment.
			set
			{
				layoutMode = value;
				UpdateCompactMode();
				layoutDirty = true;
				Repaint();
			}
		}

		/// <summary>
		/// Whether rows or columns should be drawn interlaced.
		/// </summary>
		[EldevexDescription("DataGrid.Interlaced")]
		[NotifyParentProperty(true)]
		[DefaultValue(Interlaced.None)]
		public Interlaced Interlaced
		{
			get
			{
				return interlaceMode;
			}
			// Interlacing changes only colors, so a repaint is enough.
			set
			{
				interlaceMode = value;
				Repaint();
			}
		}

		/// <summary>
		/// Show markers next to data values?
		/// </summary>
		[EldevexDescription("DataGrid.ShowMarkers")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowMarkers
		{
			get
			{
				return markersVisible;
			}
			// Marker space changes header widths, so the layout is marked dirty.
			set
			{
				markersVisible = value;
				layoutDirty = true;
				Repaint();
			}
		}

		/// <summary>
		/// Show the header row?
		/// </summary>
		[EldevexDescription("DataGrid.ShowHeader")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowHeader
		{
			get
			{
				return headerVisible;
			}
			// The header row changes the grid height and the meaning of row 0 in every index, so
			// the frame is relaid out.
			set
			{
				headerVisible = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Show hidden series?
		/// </summary>
		[EldevexDescription("DataGrid.ShowHiddenSeries")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool ShowHiddenSeries
		{
			get
			{
				return hiddenSeriesVisible;
			}
			set
			{
				hiddenSeriesVisible = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// The selected scroll position.
		/// </summary>
		[EldevexDescription("DataGrid.ScrollPosition")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public int ScrollPosition
		{
			// Refers to the points axis: the horizontal range unless the grid is vertical.
			get
			{
				if ( !isVertical )
				{
					return horizontalRange.scrollPosition;
				}
				else
				{
					return verticalRange.scrollPosition;
				}
			}
			set
			{
				// The setter does not clamp; the next layout caps the position at the number of
				// hidden columns or rows.
				if ( !isVertical )
				{
					horizontalRange.scrollPosition = value;
					horizontalRange.SyncScrollBar();
				}
				else
				{
					verticalRange.scrollPosition = value;
					verticalRange.SyncScrollBar();
				}
				Repaint();
			}
		}

		/// <summary>
		/// The scroll size.
		/// </summary>
		[EldevexDescription("DataGrid.ScrollSize")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public int ScrollSize
		{
			get
			{
				// Refreshes the ambient's scale info first, then returns how far the points axis
				// can scroll, count minus page size.
				ambient.UpdateScaleInfo( null, false, System.Drawing.Rectangle.Empty );
				if ( !isVertical )
				{
					return horizontalRange.count - horizontalRange.pageSize;
				}
				else
				{
					return verticalRange.count - verticalRange.pageSize;
				}
			}
		}

		/// <summary>
		/// The maximum percentage to use.
		/// </summary>
		[EldevexDescription("DataGrid.MaxSizePercentage")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public short MaxSizePercentage
		{
			get
			{
				return maxSizePercent;
			}
			set
			{
				// Only used by BestSize, so a repaint is enough; the new cap applies at the next
				// size negotiation.
				maxSizePercent = value;
				Repaint();
			}
		}

		/// <summary>
		/// X values column hiding.
		/// </summary>
		/// <value>Default is false (the X values column is shown).</value>
		[EldevexDescription("DataGrid.HideXValues")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public bool HideXValues
		{
			get
			{
				return xValuesHidden;
			}
			set
			{
				// Hiding X values changes the paired-row layout and the counts, so the frame is
				// relaid out.
				xValuesHidden = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Show X data as headers?
		/// </summary>
		/// <remarks>
		/// The default value is <b>true</b>.</remarks>
		[EldevexDescription("DataGrid.XValuesAsHeaders")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public bool XValuesAsHeaders
		{
			get
			{
				return xValuesHeaderMode;
			}
			set
			{
				xValuesHeaderMode = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Highlight.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public HighlightDataGridAttributes Highlight
		{
			get
			{
				return highlightAttributes;
			}
		}

		/// <summary>
		/// Whether the raw data is displayed.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseRawData
		{
			get
			{
				return rawDataEnabled;
			}
			set
			{
				// Switching between raw and processed data also decides whether double-click
				// editing is possible.
				rawDataEnabled = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Can the user modify any of the data displayed within the DataGrid?
		/// </summary>
		/// <value>Default is true.</value>
		[EldevexDescription("DataGrid.ReadOnly")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ReadOnly
		{
			get
			{
				return editingLocked;
			}
			// Only checked when a double click would start an edit; an editor that is already open
			// stays open.
			set
			{
				editingLocked = value;
			}
		}

		/// <summary>
		/// Gives you access to the Cells collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public CellAttributesCollection Cells
		{
			get
			{
				// Created on first access with the current ambient, so it may be null until then
				// or until it is loaded.
				if ( cellAttributes == null )
				{
					cellAttributes = new CellAttributesCollection( ambient );
				}
				return cellAttributes;
			}
		}

		/// <summary>
		/// Gets whether the Font property value should be 
		/// serialized based on how the Font field is being pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeFont()
		{
			// Following the designer ShouldSerialize pattern, a value is saved only when it was
			// set here rather than taken from the ambient.
			return !ambientFont.IsFromAmbient;
		}
		/// <summary>
		/// Gets whether the BackColorData property value should be
		/// serialized based on how the BackColorData field is being 
		/// pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeBackColorData()
		{
			return !backColorDataAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the TextColorData property value should be
		/// serialized based on how the TextColorData field is being 
		/// pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeTextColorData()
		{
			return !textColorDataAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the BackColorDataAlternate property value should 
		/// be serialized based on how the BackColorDataAlternate field is 
		/// being pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeBackColorDataAlternate()
		{
			return !backColorDataAlternateAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the TextColorDataAlternate property value should
		/// be serialized based on how the TextColorDataAlternate field is
		/// being pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeTextColorDataAlternate()
		{
			return !textColorDataAlternateAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the BackColorHeader property value should be 
		/// serialized based on how the BackColorHeader field is being
		/// pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeBackColorHeader()
		{
			return !backColorHeaderAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the TextColorHeader property value should be
		/// serialized based on how the TextColorHeader field is being
		/// pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeTextColorHeader()
		{
			return !textColorHeaderAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the VerticalGridColor property value should be
		/// serialized based on how the VerticalGridColor field is being
		/// pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeVerticalGridColor()
		{
			return !verticalGridColorAmbient.IsFromAmbient;
		}

		/// <summary>
		/// Gets whether the HorizontalGridColor property value should be 
		/// serialized based on how the HorizontalGridColor field is
		/// being pulled.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeHorizontalGridColor()
		{
			return !horizontalGridColorAmbient.IsFromAmbient;
		}
		#endregion Properties

		#region class AxisLabelCollection
		/// <summary>
		/// Presents X data values as a label collection, formatted with the axis format fixed at
		/// construction, so shared X values can serve as column headers. Reads format each value
		/// and show hidden values as empty text. Writes parse the text and store it back into
		/// data.X, ignoring unchanged or unparsable input.
		/// </summary>
		[DefaultMember("Item")]
		private class AxisLabelCollection : ILabelCollection
		{
			private IData data;
			private ValueFormat format;

			public AxisLabelCollection(Axis axis, IData data)
			{
				this.format = axis.GetActiveFormat();
				this.data = data;
			}

			string ILabelCollection.this[int Ptr]
			{
				get
				{
					// Reads the X value at Ptr; a hidden value is shown as an empty string.
					double x = data.X[Ptr];
					if (!DataValues.IsHidden(x))
					{
						return format.FormatNumber(x);
					}
					else
					{
						return String.Empty;
					}
				}
				set
				{
					// A negative index is turned back into a position: -1 becomes 0 and -2 becomes
					// 1.
					if (Ptr < 0)
					{
						Ptr = -(Ptr + 1);
					}

					double newValue;
					try
					{
						double oldValue = data.X[Ptr];
						// Empty or null text stores the same 1e108 constant CommitEditText uses
						// for empty data cells.
						if (String.IsNullOrEmpty(value))
							newValue = 1e108;
						else
							newValue = format.Parse(value);

						if (oldValue == newValue)
							return;
					}
					catch (FormatException)
					{
						return;
					}
					data.X[Ptr] = newValue;
				}
			}

			int ILabelCollection.CountNotEmpty
			{
				get
				{
					// Counts one label per data point; no label is reported as empty.
					return this.data.Points;
				}
			}

			int ILabelCollection.Count
			{
				get
				{
					return this.data.Points;
				}
			}

			bool ILabelCollection.IsEmpty
			{
				get
				{
					return false;
				}
			}

			public Size GetTextExtent(IGraphicsEx gr, Font font, bool anyVisible, out bool hasPartiallyVisible)
			{
				// Reports an empty size and no partially visible label.
				hasPartiallyVisible = false;
				return Size.Empty;
			}

			public void Clear()
			{
			}
		}
		#endregion class AxisLabelCollection
	}
}
