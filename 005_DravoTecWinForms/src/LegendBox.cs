/*
 * Lays out chart legend entries in a docked bar as a grid of rows and columns, paints each entry's
 * text beside a marker or key text, and maps mouse points back to entries for highlighting and hit
 * testing. Layout is lazy: events and property setters set the Layout2 flag, and PrepareGetChild
 * then measures the font and every visible collection to fill symW, symH, lineWidth, lineMargin
 * and the row and column counts. Draw, GetDistributedSize and FindItemFromPoint read those values.
 * The ambient object supplies scale info, the item collections, commands and repaints, so it must
 * be set through the constructor or SetAmbient before layout or painting.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
namespace DravoTec.WinForms
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[ToolboxItem(false)]
	public sealed class LegendBox : DockableBar, IRequiresAmbient, IPersistable, IDisposable, IUIObject, IHitTest, IUIObjPaint, IDockableBarMouse,
		IHighlightSource, HighlightOwner
	{
		// Members constants
		const int ccW = 7;
		const int ccH = 5;
		/// <summary>
		/// Used as the bar's ExternalGap, 2 * 5 = 10.
		/// </summary>
		const int ccExtraText = 2 * ccH;

		// Members
		IAmbient				amb;
		/// <summary>
		/// Total entries to show across all collections, summed during layout; zero makes
		/// ComputeRowsAndColumns return zero rows and columns.
		/// </summary>
		int						visibleCount;
		int						visibleColumns;
		int						visibleRows;
		/// <summary>
		/// Cell width after layout: the widest item text plus lineWidth.
		/// </summary>
		int						symW;
		/// <summary>
		/// Cell height after layout: the tallest item text (at least the font height) plus
		/// lineMargin.
		/// </summary>
		int						symH;
		/// <summary>
		/// Widest symbol or key-text area in any collection, reserved beside the text.
		/// </summary>
		int						lineWidth;
		/// <summary>
		/// Equal to the font height. It is added to symH as row spacing and subtracted again in
		/// GetDistributedSize, so the last row carries no trailing gap.
		/// </summary>
		int						lineMargin;
		/// <summary>
		/// Width of "o" in the legend font, at least 8 pixels; it spaces the symbol from the text.
		/// </summary>
		int						textGap;
		/// <summary>
		/// Half the font height, in pixels.
		/// </summary>
		int						markerSize;
		LegendBoxStyles			flags;
		AmbientColor		textColor;
		AmbientFont			font;
		ContentLayout			contentLayout;
		/// <summary>
		/// Layout2 forces PrepareGetChild before the next paint or size query. Refresh2, set on a
		/// dock change, is turned into Layout2 by the next ChangeClient event.
		/// </summary>
		LegendDirtyFlags		updateFlags;
		/// <summary>
		/// Client rectangle minus margins from the last Draw; FindItemFromPoint hit-tests against
		/// it.
		/// </summary>
		Rectangle				clientInner;
		CustomLegendItemCollection	customItems;
		LegendItemAttributesCollection	itemAttributes;
		int						marginX;
		int						marginY;
		/// <summary>
		/// Entry found by the last HitTest, or null; it backs HitType and ContextData.
		/// </summary>
		SeriesPointIndex		hit;
		HighlightLegendAttributes	highlight;

		// Members Ctor
		public LegendBox() : this(null)
		{
		}




		/// <summary>
		/// amb may be null when built through the public constructor. The highlight object is then
		/// created later, by SetAmbient. Defaults set here: marginX is 5 and marginY is 7.
		/// </summary>
		internal LegendBox(IAmbient amb) : base(ElementColor.AreaLegend)
		{
			this.amb = amb;

			flags = LegendBoxStyles.ShowMenu;
			contentLayout = ContentLayout.Center;

			textColor = new AmbientColor(ElementColor.Font);
			font = new AmbientFont();

			updateFlags |= LegendDirtyFlags.Layout2;

			if (amb != null)
				Ctor();


			PlotAreaOnly = true;
			AutoSize = true;
			Dock = DockArea.Top;
			Compact = true;
			Border = DockBorder.Top;
			ExternalGap = ccExtraText;

			Flags |= BarFlags.SupportTitles;

			marginX = ccH;
			marginY = ccW;

			ZOrder = 30;
		}




		// IRequiresAmbient
		void IRequiresAmbient.SetAmbient(IAmbient amb)
		{
			// Also pushes the ambient into collections that already exist, and marks the layout
			// dirty because scale and fonts may change.
			this.amb = amb;

			Ctor();

			AmbientUtils.SetAmbient(itemAttributes, amb);
			AmbientUtils.SetAmbient(customItems, amb);

			updateFlags |= LegendDirtyFlags.Layout2;
		}




		// IPersistable
		void IPersistable.Serialize(bool store, IPersistBase pb)
		{
			// The same code path loads and saves; store gives the direction, and each pb.Serialize
			// call returns the value to keep. Fields gated by FileVersion keep their current
			// values when older files are read.
			Serialize(store, pb);
			font.Serialize("Font", pb);

			contentLayout = (ContentLayout) pb.Serialize("ContentLayout", contentLayout, ContentLayout.Center);
			flags = (LegendBoxStyles) pb.Serialize("Flags", flags, LegendBoxStyles.ShowMenu);

			textColor.Serialize("TextColor", pb);
			highlight = (HighlightLegendAttributes) pb.Serialize("Highlight", highlight, "HighlightLegendAttributes", ObjFlags.None);

			pb.Serialize("MarginX", ref marginX, ccH);
			pb.Serialize("MarginY", ref marginY, ccW);

			itemAttributes = (LegendItemAttributesCollection) pb.Serialize("ItemAttributes", itemAttributes, "LegendItemAttributesCollection", ObjFlags.Collection);

			if (pb.FileVersion >= 3)
				customItems = (CustomLegendItemCollection) pb.Serialize("CustomItems", customItems, "CustomLegendItemCollection", ObjFlags.Collection);

			if (pb.FileVersion >= 4)
			{
				// A property cannot be passed by ref, so it is copied into a local and written
				// back only when loading.
				bool save = PlotAreaOnly;
				pb.Serialize("PlotAreaOnly", ref save, true);
				if (!store)
					PlotAreaOnly = save;
			}

			// On load, Compact is derived the same way the ContentLayout setter derives it.
			if (!store)
				Compact = contentLayout != ContentLayout.Spread;
		}




		// Ctor
		void Ctor()
		{
			// Reuses a highlight object that deserialization may already have created, retargeting
			// it at this box.
			if (highlight == null)
				highlight = new HighlightLegendAttributes(this);
			else
				highlight.Target = this;

			AmbientUtils.SetAmbient(highlight, amb);
			highlight.Control = Control;
		}




		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			font.Dispose();
			// customItems may still be null here, since it is created lazily.
			AdornmentRenderer.SafeDispose(customItems);
		}




		void Repaint(RepaintFlags repaintFlags)
		{
			if (amb != null)
				amb.Repaint(repaintFlags);
		}




		// Events
		protected override int OnBarEvent(BarEvent barEvent, Object param)
		{
			switch(barEvent)
			{
				case BarEvent.VisibleChanged:
					if (highlight != null)
						highlight.SetControlVisible((bool) param);
					Repaint(RepaintFlags.InvalidateParentArea);
					break;

				// Rows and columns are computed into locals for the offered size and are not
				// stored. Layout is only marked dirty when they differ from the current grid.
				case BarEvent.BestSize:
				{
					// recompute client and deliver best size
					BarBestSize	bb = (BarBestSize) param;
					Size		size = bb.sizeAvail;
					Rectangle	r = new Rectangle(0, 0, size.Width, size.Height);

					// compute rows and columns based on client size
					PrepareGetChild(bb.gx, ref r, bb.printing);

					// Margins apply on both sides, hence the doubling before scaling.
					int mrgX	= amb.ScaleInfo.LogicalToPhysical(marginX * 2);
					int mrgY	= amb.ScaleInfo.LogicalToPhysical(marginY * 2);

					size.Width	-= mrgX;
					size.Height	-= mrgY;

					int rows;
					int columns;
					ComputeRowsAndColumns(bb.nDockPos, ref size, out rows, out columns, false);

					// compute display size
					bb.size		= GetDistributedSize(columns, rows);

					if (rows != visibleRows || columns != visibleColumns)
						updateFlags |= LegendDirtyFlags.Layout2;
					break;
				}

				case BarEvent.SizeChanged:
					// A nonzero parameter requests an immediate repaint; relayout is always
					// requested.
					if ((int) param != 0)
						Repaint();
					updateFlags |= LegendDirtyFlags.Layout2;
					break;

				case BarEvent.ChangeDock:
					updateFlags |= LegendDirtyFlags.Layout2 | LegendDirtyFlags.Refresh2;
					break;

				case BarEvent.PrepareGraphics:
					if (amb != null)
						amb.PrepareGraphics(param as IGraphicsEx);
					break;

				case BarEvent.ChangeClient:
					// A true parameter, or a dock change still pending, turns into a full
					// relayout.
					if ((bool) param || (updateFlags & LegendDirtyFlags.Refresh2) != 0)
					{
						updateFlags |= LegendDirtyFlags.Layout2;
						updateFlags &= ~LegendDirtyFlags.Refresh2;
					}
					break;

				case BarEvent.Init:
				case BarEvent.ChangeColors:
				case BarEvent.Repaint:
				case BarEvent.SetDoubleBuffer:
				case BarEvent.ParentVisible:
				case BarEvent.ShowContextMenu:
				default:
					break;
			}

			return 0;
		}

		/// <summary>
		/// Layout is recomputed only when the layout is dirty and client painting is requested.
		/// Draw's result is returned unchanged.
		/// </summary>
		protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo)
		{
			IGraphicsEx	gx = paintInfo.gx;
			bool		printing = (paint & (PaintBar.PrintBorders | PaintBar.PrintClient)) != 0;
			Rectangle	r = paintInfo.rClient;

			if ((updateFlags & LegendDirtyFlags.Layout2) != 0)
				if ((paint & PaintBar.Client) != 0)
					PrepareGetChild(gx, ref r, printing, ref paintInfo.rMain);

			return Draw(gx, r);
		}

		protected override Size GetCompactDisplaySizeAndLayout(IGraphicsEx gx, Rectangle r, out ContentLayout layout)
		{
			if ((updateFlags & LegendDirtyFlags.Layout2) != 0)
				PrepareGetChild(gx, ref r, false);

			layout = contentLayout;
			return GetDistributedSize(visibleColumns, visibleRows);
		}




		/// <summary>
		/// Worked example at scale 1: columns 2, symW 100, marginX 5 gives 2*100 + 10 + 1 = 211
		/// wide. Rows 3, symH 30, lineMargin 12, marginY 7 gives 3*30 + 14 - 12 + 1 = 93 high.
		/// </summary>
		Size GetDistributedSize(int columns, int rows)
		{
			int	mrgX	= amb.ScaleInfo.LogicalToPhysical(marginX * 2);
			int mrgY	= amb.ScaleInfo.LogicalToPhysical(marginY * 2);

			Size size	= new Size((columns * symW) + mrgX + 1, (rows * symH) + mrgY - lineMargin + 1);
			return size;
		}




		// mouse
		bool IDockableBarMouse.OnMouseDown(MouseEventArgs e)
		{
			return false;
		}




		bool IDockableBarMouse.OnMouseMove(MouseEventArgs e)
		{
			// Hover, click, enter, leave and hover-timer events are all forwarded to the highlight
			// object; returning false leaves them unconsumed.
			highlight.UpdateHover(e, this);

			return false;
		}




		bool IDockableBarMouse.OnMouseUp(MouseEventArgs e)
		{
			highlight.HandleClick(e, this);

			return false;
		}




		void IDockableBarMouse.OnMouseLeave()
		{
			highlight.NotifyMouseLeave(this);
		}




		void IDockableBarMouse.OnMouseEnter()
		{
			highlight.NotifyMouseEnter(this);
		}




		void IDockableBarMouse.OnMouseHover()
		{
			highlight.NotifyMouseHover(this);
		}




		void IDockableBarMouse.OnCancel()
		{
		}




		// IHighlightSource
		bool IHighlightSource.IsHighlight(Chart chart, Point pt, HighlightEventArgs e)
		{
			ILegendItemCollection	items;
			ILegendBoxItem			lbi;
			int						series;

			// items is only read when FindItemFromPoint succeeds, thanks to short-circuit
			// evaluation.
			return FindItemFromPoint(pt, out items, out lbi, out series) && items.GetHighlightArgs(chart, series, e);
		}




		void IHighlightSource.ResetMouse()
		{
			ResetMouseEventArgs();
		}




		void HighlightOwner.HighlightingHandler(Object handler, HighlightEventArgs e)
		{
			HighlightModes	hm = e.Mode;

			// Global mode changes update the highlight mode, non-transition changes repaint, and
			// transition-only notifications are ignored.
			if ((hm & HighlightModes.GlobalChange) != 0)
				this.highlight.SetHighlightMode(hm);
			else if ((hm & HighlightModes.Transition) == 0)
				Repaint();
		}




		// IUIObjPaint
		void IUIObjPaint.GetPaintLocation(out Object objId, out Rectangle r)
		{
			objId	= Control;
			r		= PaintRectangle;
		}




		// IHitTest
		IHitTestElement IHitTest.HitTest(int x, int y)
		{
			ILegendItemCollection	items;
			ILegendBoxItem			lbi;
			int						index;

			// hit is cleared on every call and this box is always returned; HitType then reports
			// whether an entry was found.
			hit = null;
			if (FindItemFromPoint(new Point(x, y), out items, out lbi, out index))
				hit = new SeriesPointIndex(index, 0);

			return this;
		}




		HitType IHitTestElement.HitType
		{
			get => hit != null ? HitType.LegendItem : HitType.Empty;
		}




		Object IHitTestElement.ContextData
		{
			get => hit;
		}




		// IUIObject
		int IUIObject.GetCommandMenu()
		{
			// The dock command id is offset from ToolLeft by the current Dock value; that command
			// is checked before the menu id is returned.
			CommandId	left	= (CommandId) ((int) CommandId.ToolLeft + (int) Dock);
			ICommand	iparam	= amb.GetCommand(left);
			iparam.Checked		= true;
			return 99;
		}

        void IUIObject.OnCommandEvent(Object sender, CommandsEventArgs e, ref bool processed)
		{
			switch((int) e.nID)
			{
                case (int) CommandId.ToolLeft:
					// For dock commands, nID2 carries the chosen DockArea.
					Dock = (DockArea) e.nID2;
					break;

				case (int) CommandId.Font:
					Font = AdornmentRenderer.SelectFont(Font, ref processed);
					break;

				default:
					break;
			}
		}

		String IUIObject.GetString(UIString what)
		{
			switch((int) what)
			{
				case (int) UIString.Name:
					return GetId();

				default:
					return null;
			}
		}

		Object IUIObject.GetValue(UIValue value)
		{
			return null;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}




		/// <summary>
		/// Returns true without drawing when the grid is empty, and false after painting. Row,
		/// column and the text rectangle are shared across collections, so entries flow from one
		/// collection into the next in the same grid.
		/// </summary>
		bool Draw(IGraphicsEx gx, Rectangle r)
		{
			if (visibleRows == 0 || visibleColumns == 0)
				return true;

			Rectangle		bounds = r;
			ScaleInfoBase	si = amb.ScaleInfo;
			int				marginX = si.LogicalToPhysical(this.marginX);
			int				marginY = si.LogicalToPhysical(this.marginY);

			r.Inflate(-marginX, -marginY);
			clientInner = r;

			MarkPainter p = new MarkPainter(amb as Chart, gx);
			p.AttributesGlobal.markerSize = (short) markerSize;

			Rectangle rText = Rectangle.Empty;
			Rectangle rSym = rText;
			rText.X = rSym.X = r.X;
			rText.Y = rSym.Y = r.Y;

			int fontWidth, fontHeight;
			ComputePositions(r, out fontWidth, out fontHeight);

			DrawTextStyles textStyle = DrawTextStyles.None;
			if ((flags & LegendBoxStyles.Wordbreak) == 0)
			{
				textStyle |= DrawTextStyles.SingleLine;
			}
			else
			{
				textStyle |= DrawTextStyles.WordBreak;
			}

			// center single lines vertically
			if (contentLayout == 0 && (flags & LegendBoxStyles.Wordbreak) == 0)
				rText.Y += (fontHeight - symH) / 2;

			// The symbol column sits left of the text, so left-to-right text starts after it; in
			// right-to-left mode the symbol goes on the right instead.
			if (!IsRightToLeft)
				rText.X += lineWidth;

			int row = 0;
			int column = 0;
			foreach (ILegendItemCollection items in MyArray())
			{
				PaintItemCollection(p, items, r, ref rText, ref rSym, ref row, ref column,
					fontWidth, fontHeight, textStyle, ref bounds);
			}

			p.ReleaseResources();

			return false;
		}




		/// <summary>
		/// Also used for hit detection when p.m_bDetecting is set: entries are filled with the
		/// detection brush instead of drawn, and the method returns true once DetectCheck reports a
		/// hit. A collection font is created at most once per call; a per-item font is disposed
		/// after each entry.
		/// </summary>
		bool PaintItemCollection(MarkPainter p, ILegendItemCollection items, Rectangle area,
			ref Rectangle rText, ref Rectangle rSym, ref int row, ref int column,
			int fontWidth, int fontHeight, DrawTextStyles textStyle, ref Rectangle bounds)
		{
			bool	found = false;
			bool	drawSymbols = false;
			int		symbolHeight = 0;
			int		bottom = bounds.Bottom;

			Font	itemFont = Font;
			Font	baseFont = itemFont;
			bool	fontCreated = false;
			Color	baseColor = p.IsStyle(ChartStyles.Monochrome) ? Color.Black : TextColor;
			bool	inverted = false;

			// collection attributes (color, font, orientation)
			if (itemAttributes != null)
			{
				LegendItemAttributes collectionAttr = itemAttributes.Lookup((ILegendBoxItemCollection) items);
				if (collectionAttr != null)
				{
					AdjustTextAttributes(collectionAttr, ref baseColor, ref itemFont);
					if (itemFont != baseFont)
					{
						fontCreated = true;
						baseFont = itemFont;
					}
					inverted = collectionAttr.Inverted;
				}
			}

			StringAlignment horzAlign = IsRightToLeft ? StringAlignment.Far : StringAlignment.Near;
			StringAlignment vertAlign = StringAlignment.Near;

			p.PrepareMarks(false);
			items.BeforeLoop(p, inverted, true, ref drawSymbols);
			if (drawSymbols)
				symbolHeight = fontHeight;

			// Clips the first row to the bounds; with HidePartial, the whole collection is skipped
			// when that row does not fully fit.
			rText.Height = Math.Min(fontHeight, bottom - rText.Y);
			if ((flags & LegendBoxStyles.HidePartial) != 0 && rText.Y + fontHeight - lineMargin > bottom)
				return found;

			DrawText dtText = new DrawText(baseColor, horzAlign, vertAlign, textStyle);
			DrawText dtTextLeft = new DrawText(baseColor, StringAlignment.Near, StringAlignment.Near);
			p.m_flags |= PaintMarkFlags.NoHighlightAttr;
			IGraphicsEx gx = p.m_gx;

			String			keyText;
			String			text;
			ILegendBoxItem	lbi;
			int				index;

			while (items.NextItem(p, false, out keyText, out text, out lbi, out index))
			{
				// Entries without text occupy no cell, matching ComputeOneItemCollection, which
				// ignores empty labels.
				if (string.IsNullOrEmpty(text))
					continue;

				if (rText.Y > area.Bottom)
					break;

				Color itemTextColor = baseColor;
				if (itemAttributes != null)
				{
					LegendItemAttributes itemAttr = itemAttributes.Lookup((ILegendBoxItemCollection) items, index);
					if (itemAttr != null)
					{
						if (!itemAttr.Visible)
							continue;

						AdjustTextAttributes(itemAttr, ref itemTextColor, ref itemFont);
					}
				}

				// Text width is the cell width minus the symbol column, limited by the area's
				// right edge.
				if (horzAlign == StringAlignment.Far)
					rText.Width = Math.Min(fontWidth, area.Right - rText.X) - lineWidth + 1;
				else
					rText.Width = Math.Min(fontWidth - lineWidth, area.Right - rText.X) + 1;

				// Dimmed highlight state also dims the text colour, not just the marker.
				if (p.m_highlightState == HighlightState.Dimmed)
					itemTextColor = p.DimmedColor(itemTextColor);

				// text
				if (!p.m_bDetecting)
				{
					dtText.DrawString(gx, itemFont, text, ref rText, itemTextColor);
				}
				else
				{
					SizeF fillSize = gx.MeasureString(text, itemFont);
					Size sizeText = fillSize.ToSize();
					Rectangle rectFill = AdornmentRenderer.ArrangeRect(ref rText, ref sizeText, horzAlign, vertAlign,
						false, horzAlign == StringAlignment.Far);

					gx.FillRectangle(p.m_brushFill, rectFill);
				}

				// The colon goes on the side facing the text, so it trails the key in
				// left-to-right mode and leads it in right-to-left mode.
				if (items.HasKeyLegends)
				{
					// key legend beside the text
					if (horzAlign == StringAlignment.Far)
						keyText = ":" + keyText;
					else
						keyText += ":";

					if (horzAlign == StringAlignment.Far)
					{
						rSym.X = rText.Right + textGap;
						rSym.Width = Math.Min(lineWidth, area.Right - rSym.X) - 1 - textGap / 4;
					}
					else
					{
						rSym.X = rText.Left - lineWidth + textGap / 4;
						rSym.Width = Math.Min(lineWidth, area.Right - rSym.X) - 1;
					}

					if (!p.m_bDetecting)
					{
						dtTextLeft.DrawString(gx, itemFont, keyText, ref rSym, itemTextColor);
					}
					else
					{
						SizeF fillSize = gx.MeasureString(keyText, itemFont);
						Size sizeText = fillSize.ToSize();
						Rectangle rectFill = AdornmentRenderer.ArrangeRect(ref rSym, ref sizeText, StringAlignment.Near, StringAlignment.Near,
							false, horzAlign == StringAlignment.Far);

						gx.FillRectangle(p.m_brushFill, rectFill);
					}
				}
				else if ((flags & LegendBoxStyles.NoColor) == 0)
				{
					// symbols
					int xSym;
					// Right-to-left markers go past the text's right edge; left-to-right markers
					// are centred in the symbol column before the text.
					if (horzAlign == StringAlignment.Far)
						xSym = Math.Max(rText.Right + textGap, area.X) + markerSize - textGap / 4;
					else
						xSym = rText.X - (lineWidth + textGap / 2) / 2;

					p.PaintMarker(xSym, rText.Y + markerSize, markerSize, symbolHeight, items.DrawLine(p));
				}

				// Restores the collection font for the next entry, disposing the per-item font
				// created by AdjustTextAttributes.
				if (itemFont != baseFont)
				{
					itemFont.Dispose();
					itemFont = baseFont;
				}

				if (p.m_bDetecting && p.DetectCheck())
				{
					found = true;
					break;
				}

				// move right
				column ++;
				if (column < visibleColumns)
				{
					rText.X += fontWidth;
					continue;
				}

				// move down
				rText.X = area.X;
				if (horzAlign != StringAlignment.Far)
					rText.X += lineWidth;
				rText.Y += fontHeight;

				// With HidePartial, painting stops before a row whose bottom (less the row
				// spacing) would pass the bounds.
				if ((flags & LegendBoxStyles.HidePartial) != 0 && rText.Bottom - lineMargin > bottom)
					break;

				rText.Height = Math.Min(fontHeight, bottom - rText.Y);
				rSym.Y = rText.Y;
				rSym.Height = rText.Height;
				column = 0;
				row ++;
				if (row >= visibleRows)
					break;
			} // for each items

			items.AfterLoop(p);
			p.ReleaseResources();

			dtText.Dispose();
			dtTextLeft.Dispose();

			if (fontCreated)
				baseFont.Dispose();

			gx.CurrentObject = null;
			return found;
		}




		void PrepareGetChild(IGraphicsEx gx, ref Rectangle r, bool printing)
		{
			Rectangle main = Rectangle.Empty;
			PrepareGetChild(gx, ref r, printing, ref main);
		}




		/// <summary>
		/// Scale info is updated first because every pixel size below depends on it. A temporary
		/// Graphics is created when none is supplied and disposed at the end. Example: a 12-pixel
		/// font gives lineMargin 12, markerSize 6 and textGap of at least 8; after the pass, symH
		/// becomes the tallest text plus 12.
		/// </summary>
		void PrepareGetChild(IGraphicsEx gx, ref Rectangle r, bool printing, ref Rectangle main)
		{
			if (amb == null)
				return;

			amb.UpdateScaleInfo(gx, printing, main);
			ScaleInfoBase si = amb.ScaleInfo;
			updateFlags &= ~LegendDirtyFlags.Layout2;

			bool myGx = false;
			if (gx == null)
			{
				gx = CreateGraphics();
				myGx = true;
			}

			// reduce client with margins
			Rectangle r1 = r.IsEmpty ? DisplayRectangle : r;

			int mrgX	= si.LogicalToPhysical(MarginX * 2);
			int mrgY	= si.LogicalToPhysical(MarginY * 2);

			Size size	= new Size(r1.Width - mrgX, r1.Height - mrgY);

			Font font = Font;
			// text height
			int h = (int) gx.GetFontHeight(font);
			lineMargin = symH = h;
			markerSize = h / 2;
			// gap between symbol and text
			textGap = Math.Max(gx.MeasureString("o", font).ToSize().Width, 8);

			// init visible count
			visibleCount = 0;
			symW = 0;
			lineWidth = 0;

			// pass 1 - visible counters and sizes
			foreach (ILegendItemCollection items in MyArray())
			{
				ComputeOneLegendItemCollection(items, gx, printing);
			}

			symW += lineWidth;
			symH += lineMargin;
			ComputeRowsAndColumns(Dock, ref size, out visibleRows, out visibleColumns, true);

			if (myGx)
				((IDisposable) gx).Dispose();
		}




		/// <summary>
		/// Collections with no visible entries add nothing. When printing, extents the collection
		/// reports in logical units are scaled to physical pixels so they match the other sizes.
		/// </summary>
		void ComputeOneLegendItemCollection(ILegendItemCollection items, IGraphicsEx gx, bool printing)
		{
			int count = ComputeOneItemCollection(items);
			if (count == 0)
				return;

			Font	font = Font;
			bool	isPhysical;
			Size	keySize;
			Size	size = items.GetTextExtent(gx, font, out isPhysical, out keySize);
			int		fontW = size.Width;
			int		keyW = 0;

			if (items.HasKeyLegends)
				keyW = keySize.Width + textGap;

			if (printing && !isPhysical)
			{
				ScaleInfoBase si = amb.ScaleInfo;
				fontW = si.LogicalToPhysical(fontW);
				keyW = si.LogicalToPhysical(keyW);
			}

			if (IsHorizontal)
				fontW += textGap;

			int symbolW;
			// With markerSize 6 and textGap 8, a marker collection needs 3*6 + 8/2 = 22 pixels of
			// symbol column.
			if (items.HasKeyLegends)
				symbolW = keyW;
			else
				symbolW = markerSize * 3;
			symbolW += textGap / 2;

			visibleCount += count;
			//max width of the text of a single item
			symW = Math.Max(symW, fontW);
			//max width of the symbol of a single item
			lineWidth = Math.Max(lineWidth, symbolW);
			//max height of a single item
			symH = Math.Max(symH, size.Height);
		}




		/// <summary>
		/// Horizontal docks fill rows first: enough columns for all entries at the maximum row
		/// count. Vertical docks fill columns first. Example, horizontal: 7 entries, size 300x40,
		/// symW 100, symH 24, lineMargin 12. Height is 52, so maxRows is 2 and maxCols is 3.
		/// Columns are (7+1)/2 = 4, more than 3, so rows are 2; compact mode then limits columns to
		/// 3, giving 6 cells for 7 entries.
		/// </summary>
		void ComputeRowsAndColumns(DockArea nDockPos, ref Size size, out int rows, out int columns, bool compact)
		{
			rows = 0;
			columns = 0;

			if (visibleCount == 0)
				return;

			int height;
			// Without HidePartial, one lineMargin of slack is added, since the last row needs no
			// spacing after it.
			if ((flags & LegendBoxStyles.HidePartial) == 0)
				height = size.Height + lineMargin;
			else
				height = size.Height + marginY - ExternalGap;

			int maxCols = Math.Min(visibleCount, size.Width / symW);
			int maxRows = Math.Min(visibleCount, height / symH);

			if (AdornmentRenderer.IsHorizontalDock(nDockPos))
			{
				if (maxRows == 0)
					return;

				columns = (visibleCount + maxRows - 1) / maxRows;
				if (columns == 0)
					return;

				if (columns > maxCols)
					rows = Math.Min(visibleCount, maxRows);
				else
					rows = (visibleCount + columns - 1) / columns;
			}
			else
			{
				if (maxCols == 0)
					return;

				rows = (visibleCount + maxCols - 1) / maxCols;
				if (rows == 0)
					return;

				if (rows > maxRows)
					columns = Math.Min(visibleCount, maxCols);
				else
					columns = (visibleCount + rows - 1) / rows;
			}

			if (compact)
			{
				rows = Math.Min(rows, maxRows);
				columns = Math.Min(columns, maxCols);
			}

			// A zero-column result still gets one column, unless HidePartial is set without
			// Wordbreak.
			if (columns == 0)
			{
				if ((flags & LegendBoxStyles.Wordbreak) != 0 || (flags & LegendBoxStyles.HidePartial) == 0)
					columns = 1;
			}
		}




		/// <summary>
		/// Cells are stretched to fill the area along the dock's long side, or both ways when the
		/// layout is at its zero enum value. The divisions assume callers have already rejected an
		/// empty grid.
		/// </summary>
		void ComputePositions(Rectangle area, out int fontWidth, out int fontHeight)
		{
			fontHeight = symH;
			if (AdornmentRenderer.IsVerticalDock(Dock) || contentLayout == 0)
				fontHeight = Math.Max(fontHeight, area.Height / visibleRows);

			fontWidth = symW;
			if (AdornmentRenderer.IsHorizontalDock(Dock) || contentLayout == 0)
				fontWidth = Math.Max(fontWidth, area.Width / visibleColumns);
		}




		// getters


		bool IsRightToLeft
		{
			get
			{
				if (amb.RightToLeft)
					return true;
				else
					return (flags & LegendBoxStyles.RightAlign) != 0;
			}
		}



		/// <summary>
		/// Builds a new list on each call: collections shown in the legend and not hidden by their
		/// collection attribute, sorted by the attribute comparer when attributes exist.
		/// </summary>
		ICollection MyArray()
		{
			ILegendItemCollection[] items;

			items = amb.LegendBoxItems;
			ArrayList all = new ArrayList();
			foreach (ILegendItemCollection item in items)
			{
				if (!item.ShowInLegend)
					continue;

				// has attribute 'Visible'
				bool visible = true;
				if (itemAttributes != null)
				{
					LegendItemAttributes itemAttr = itemAttributes.Lookup((ILegendBoxItemCollection) item);
					if (itemAttr != null && !itemAttr.Visible)
						visible = false;
				}

				if (visible)
					all.Add(item);
			}


			// sorting
			if (itemAttributes != null)
			{
				all.Sort(itemAttributes.GetComparer());
			}


			return all;
		}


		/// <summary>
		/// Starts from the collection's own visible count and subtracts each non-empty label hidden
		/// by a per-index attribute.
		/// </summary>
		int ComputeOneItemCollection(ILegendItemCollection items)
		{
			int visibleCount = items.CountVisible();

			// items hidden by their attributes
			if (itemAttributes != null)
			{
				ILabelCollection labels = items.Labels;
				if (labels != null)
				{
					for (int i = 0; i < labels.Count; i ++)
					{
						if (string.IsNullOrEmpty(labels[i]))
							continue;

						LegendItemAttributes attr = itemAttributes.Lookup((ILegendBoxItemCollection) items, i);
						if (attr != null && !attr.Visible)
							visibleCount --;
					}
				}
			}
			return visibleCount;
		}




		static void AdjustTextAttributes(LegendItemAttributes itemAttr, ref Color color, ref Font font)
		{
			if (!itemAttr.TextColor.IsEmpty)
				color = itemAttr.TextColor;

			// (FontStyle)(-1) marks "no style override". Any other value creates a new Font that
			// the caller must dispose.
			if (itemAttr.FontStyle != (FontStyle) (-1))
				font = new Font(font, itemAttr.FontStyle);
		}




		/// <summary>
		/// Cell index is row * visibleColumns + column, then walked through the collections by
		/// their visible counts. Example: 3 columns and a point in row 1, column 2 give position 5.
		/// Collections counting 4 and 6 leave position 1 in the second collection, that is, its
		/// second visible entry.
		/// </summary>
		bool FindItemFromPoint(Point pt, out ILegendItemCollection items, out ILegendBoxItem lbi, out int index)
		{
			items = null;
			lbi = null;
			index = -1;

			if (visibleRows == 0 || visibleColumns == 0)
				return false;

			if (!clientInner.Contains(pt))
				return false;

			int fontWidth, fontHeight;
			ComputePositions(clientInner, out fontWidth, out fontHeight);

			int column = 0;
			if (visibleColumns > 1)
				column = (pt.X - clientInner.Left) / fontWidth;

			int row = 0;
			if (visibleRows > 1)
				row = (pt.Y - clientInner.Top) / fontHeight;

			// find the collection holding the item
			int position = row * visibleColumns + column;
			foreach (ILegendItemCollection collection in MyArray())
			{
				int count = ComputeOneItemCollection(collection);
				if (count > position)
				{
					items = collection;
					break;
				}
				position -= count;
			}

			if (items == null)
				return false;

			bool inverted = false;
			if (itemAttributes != null)
			{
				LegendItemAttributes attr = itemAttributes.Lookup((ILegendBoxItemCollection) items);
				if (attr != null)
					inverted = attr.Inverted;
			}

			// A detecting painter on a null Graphics lets the collection enumerate its entries
			// exactly as in painting without drawing anything.
			MarkPainter p = new MarkPainter(amb as Chart, new GraphicsEx((Graphics) null));
			p.m_bDetecting = true;
			p.PrepareMarks(false);
			bool drawSymbols = false;
			items.BeforeLoop(p, inverted, true, ref drawSymbols);

			String			keyText;
			String			text;
			ILegendBoxItem	item;
			int				pointIndex;

			while (items.NextItem(p, false, out keyText, out text, out item, out pointIndex))
			{
				if (string.IsNullOrEmpty(text))
					continue;

				// Skips the same empty and hidden entries that painting skips, so positions line
				// up with drawn cells.
				if (itemAttributes != null)
				{
					LegendItemAttributes itemAttr = itemAttributes.Lookup((ILegendBoxItemCollection) items, pointIndex);
					if (itemAttr != null && !itemAttr.Visible)
						continue;
				}

				if (position == 0)
					break;

				position --;
			}

			index = pointIndex;
			items.AfterLoop(p);
			lbi = item;
			p.ReleaseResources();
			return true;
		}




		protected override DockBorder DefaultDockBorder
		{
			get
			{
				return DockBorder.Top;
			}
		}


		protected override DockArea DefaultDock
		{
			get
			{
				return DockArea.Top;
			}
		}


		protected override bool DefaultVisible
		{
			get
			{
				return true;
			}
		}


		public override String ToString()
		{
			return "Legend Box";
		}


		// Properties getter / setter
		[NotifyParentProperty(true)]
		public Color TextColor
		{
			get
			{
				// Falls back to the ambient's colour until one is set; the Font getter works the
				// same way.
				return textColor.Get(amb);
			}

			set
			{
				textColor.Set(value);
				Repaint();
			}
		}




		[Browsable(false)]
		public Font Font
		{
			get
			{
				return font.Get(amb);
			}

			set
			{
				font.Set(value);
				// A font change alters every measured size, so it triggers a frame layout
				// recalculation rather than just a repaint.
				RecalcFrameLayout(true);
			}
		}




		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LegendBoxStyles Style
		{
			get
			{
				return flags;
			}

			set
			{
				flags = value;
				// Only repaints; style bits that affect layout, such as Wordbreak or HidePartial,
				// take effect at the next relayout.
				Repaint();
			}
		}


		[NotifyParentProperty(true), DefaultValue(ContentLayout.Center), EldevexDescription("LegendBox.ContentLayout")]
		public ContentLayout ContentLayout
		{
			get
			{
				return contentLayout;
			}
			set
			{
				contentLayout = value;
				// Spread is the only layout that disables compact sizing.
				Compact = contentLayout != ContentLayout.Spread;
				updateFlags |= LegendDirtyFlags.Layout2;
				Repaint();
			}
		}


		[EldevexDescription("LegendBox.PlotAreaOnly")]
		[NotifyParentProperty(true), DefaultValue(true)]
		public new bool PlotAreaOnly
		{
			get 
			{
				return base.PlotAreaOnly; 
			}
			set
			{ 
				base.PlotAreaOnly = value;
			}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MarginX
		{
			get
			{
				return marginX;
			}

			set
			{
				marginX = value;
				RecalcFrameLayout(true);
			}
		}




		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MarginY
		{
			get
			{
				return marginY;
			}

			set
			{
				marginY = value;
				RecalcFrameLayout(true);
			}
		}




		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HighlightLegendAttributes Highlight
		{
			get
			{
				return highlight;
			}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CustomLegendItemCollection CustomItems
		{
			get
			{
				// Created on first access; until then the null check in Dispose handles the
				// missing collection.
				if (this.customItems == null)
					this.customItems = new CustomLegendItemCollection(this.amb);

				return this.customItems;
			}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LegendItemAttributesCollection ItemAttributes
		{
			get
			{
				// Created on first access; while it is null, every attribute lookup in layout,
				// painting and hit testing is skipped.
				if (this.itemAttributes == null)
					this.itemAttributes = new LegendItemAttributesCollection(this.amb);

				return this.itemAttributes;
			}
		}


		[Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
		[EldevexDescription("LegendBox.Titles")]
		[NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new TitleCollection Titles
		{
			get { return base.Titles; }
		}

		public void SizeToFit()
		{
			// Asks the ambient to refresh the docked bars, which re-runs the size negotiation.
			amb.Repaint(RepaintFlags.RefreshDockableBars | RepaintFlags.HandleChanges);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool ShouldSerializeFont()
		{ 
			// Designer serialization includes the font only when it was set explicitly rather than
			// inherited from the ambient.
			return !font.IsFromAmbient; 
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor()
		{ 
			return !textColor.IsFromAmbient; 
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeCustomItems()
		{ 
			return customItems != null; 
		}
	}





}
