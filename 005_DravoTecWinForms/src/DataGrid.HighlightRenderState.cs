/*
 * A nested value type holds the state for one pass of painting grid cell text with highlight
 * effects. The constructor takes the grid font and scaled paddings. When the highlight manager's
 * mode has the On flag, it also builds a helper set up from the grid's highlight attributes.
 * SetCellStyle must run before PaintCell, which draws with the text objects it creates. PaintCell
 * asks the manager for each cell's state, paints the cell background, draws the padded text and
 * then resets the font and colour. Dispose2 releases the helper and the text objects.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;

namespace DravoTec.WinForms {
	[ToolboxItem(false), TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed partial class DataGrid : DockableBar, IRequiresAmbient, IUIObject, IPersistable, IHitTest, IDockableBarMouse, IScrollBarContainer, IHighlightSource, HighlightOwner {
		struct HighlightRenderState {
			internal MarkPainter painter;
			internal Internal.IGraphicsEx cgx;
			internal Font ncellFont;
			internal Font baseFont;
			internal Color ncellForeColor;
			internal DataGrid grid;
			internal bool monochrome;
			internal int paddingY;
			internal int paddingX;
			internal global::DravoTec.WinForms.HighlightRenderState stateHelper;
			internal Internal.Highlight.SeriesPointInfo pointInfo;
			internal Internal.DrawText seriesFont;
			internal Internal.DrawText strokedFont;
			internal HighlightType type;

			public HighlightRenderState(DataGrid grid, MarkPainter painter, Internal.IGraphicsEx cgx) {
				this.painter = painter;
				this.cgx = cgx;
				this.ncellFont = grid.Font;
				this.baseFont = this.ncellFont;
				this.ncellForeColor = Color.Empty;
				this.grid = grid;
				this.monochrome = painter.IsStyle(ChartStyles.Monochrome);
				// Vertical and horizontal text padding, converted from logical 2 and 1 into
				// physical units through the painter's scale info.
				this.paddingY = painter.m_scaleInfo.LogicalToPhysical(2);
				this.paddingX = painter.m_scaleInfo.LogicalToPhysical(1);
				HighlightModes mode;
				// Without attributes or a manager the mode is None, so stateHelper stays null and
				// PaintCell treats every cell as Normal.
				if (grid.highlightAttributes == null || grid.highlightAttributes.HighlightManager == null)
					mode = HighlightModes.None;
				else
					mode = grid.highlightAttributes.HighlightManager.Mode;

				if ((mode & HighlightModes.On) != 0) {
					stateHelper = new global::DravoTec.WinForms.HighlightRenderState(grid.highlightAttributes.HighlightManager);
					stateHelper.font = ncellFont;
					grid.highlightAttributes.ApplyRenderState(stateHelper);
				}
				else
					stateHelper = null;

				pointInfo = new Internal.Highlight.SeriesPointInfo();
				// One instance is reused for every cell; PaintCell overwrites Series and Point
				// before each lookup.
				pointInfo.ForcePoint = true;
				seriesFont = strokedFont = null;
				type = HighlightType.SeriesPoint;
			}

			// The text of the cells painted next: their highlight type, colour and alignment;
			// the alternate colour (interlaced rows) goes to the second text object, else both
			// are the same.
			internal void SetCellStyle(HighlightType type, Color textColor, Color alternateColor, StringAlignment alignment) {
				this.type = type;
				DisposeHighlightObjects();
				if (monochrome) {
					textColor = Color.Black;
					alternateColor = Color.Empty;
				}
				seriesFont = new Internal.DrawText(textColor, alignment, StringAlignment.Center);
				strokedFont = alternateColor.IsEmpty ? seriesFont : new Internal.DrawText(alternateColor, alignment, StringAlignment.Center);
			}

			internal HighlightState PaintCell(bool gridLines, int serIdx, int pointIdx, int x, int y, 
				ref Rectangle cellRect, string sValue, ref CellLayout layout,
				bool highlightable, bool allowDrawing) {
				Rectangle bkRect = Rectangle.Empty;
				bool restoreFont = false;
				bool dimmed = false;

				HighlightState state = HighlightState.Normal;
				if (stateHelper != null) {
					pointInfo.Series = serIdx;
					pointInfo.Point = pointIdx;
					// The lookup uses the highlight type last set by SetCellStyle together with
					// this cell's series and point indices.
					state = stateHelper.manager.GetState(type, pointInfo);

					if (state == HighlightState.Highlighted)
					{
						restoreFont = true;
						// The styled painter may change ncellFont and ncellForeColor through the
						// refs, so restoreFont is set to reset them afterwards.
						DataGrid.PaintStyledCell(cgx, cellRect, ref ncellFont, ref ncellForeColor, stateHelper);
					}
					else if (state == HighlightState.Dimmed && stateHelper.dimText)
						dimmed = true;
				}

				// For other states the grid paints the cell itself and reports whether it changed
				// the font or colour.
				if (state != HighlightState.Highlighted)
					restoreFont = grid.PaintCell(cgx, x, y, cellRect, ref ncellFont, ref ncellForeColor);

				if (sValue != null)
				{
					// cellRect is a ref parameter and DrawString changes it, so the unpadded
					// rectangle is saved and put back for the caller.
					bkRect = cellRect;
					cellRect.Inflate(-paddingX, -paddingY);

					if (gridLines)
					{
						// Leaves room for the marker. For example, with extraSpace 10 and a padded
						// X of 5, the text starts at 14 and is 10 narrower.
						cellRect.X += layout.extraSpace - 1;
						cellRect.Width -= layout.extraSpace;
					}

					if (highlightable)
					{
						// A dimmed colour is derived from the text object's colour and replaces
						// any colour the cell painting chose.
						if (dimmed)
							ncellForeColor = painter.DimmedColor(strokedFont.Color);
						strokedFont.DrawString(cgx, ncellFont, sValue, ref cellRect, ncellForeColor);
					}
					else
					{
						if (dimmed)
							ncellForeColor = painter.DimmedColor(seriesFont.Color);
						seriesFont.DrawString(cgx, ncellFont, sValue, ref cellRect, ncellForeColor);
					}

					cellRect = bkRect;

					if (gridLines)
					{
						// The marker is drawn only when the layout reserved extra space for it.
						if (layout.extraSpace != 0)
							grid.PaintMarker(painter, cellRect, paddingX, allowDrawing);
						painter.m_gx.CurrentObject = null;
					}
				}

				// Restores the base font and the empty colour so the next cell does not inherit
				// this cell's style.
				if (restoreFont || dimmed)
				{
					ncellForeColor = Color.Empty;
					ncellFont = baseFont;
				}

				return state;
			}

			void DisposeHighlightObjects() {
				if (seriesFont != null) {
					seriesFont.Dispose();
					seriesFont = null;
				}
				if (strokedFont != null) {
					if (strokedFont != seriesFont)
						strokedFont.Dispose();
					strokedFont = null;
				}
			}

			public void Dispose2() {
				if (stateHelper != null) {
					stateHelper.Dispose();
				}
				DisposeHighlightObjects();
			}
		}

	}
}
