/*
 * Keeps GDI+ fill brushes and pens for chart marks and draws point markers in many shapes.
 * UpdateFillBrush and RefreshPens compare the current attributes with the values remembered from
 * the last build, replace the held brush or pen only when those differ, dispose the old one and
 * raise NewBrush or NewPen in m_flags. DrawMarker projects a point through the 3D engine when
 * Show3D is set, resolves the shape and hands the held brush and marker pens to the static
 * DrawMarkerShape, which draws around a center point. While m_bDetecting is set (hit testing), the
 * update and drawing methods skip their work and the pen factories return clones of the border
 * pen.
 */
using System;
using DravoTec.WinForms.Internal;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms
{
	internal sealed partial class MarkPainter : PaintMarkBase
	{
		/// <summary>
		/// A new brush is built only when the fill mode, colors or pattern differ from the
		/// remembered ones, or when bRecalc is set for a gradient; otherwise brush stays null and
		/// the current brush is kept.
		/// </summary>
		private void UpdateFillBrush(ref Rectangle rDim, bool bRecalc)
		{
			if( m_bDetecting )
				return;

			Color cFill = m_attributesThis.color;
			Color cAlternateFill = m_attributesThis.alternateColor;
			Color cPenFill = cFill;
			Brush brush = null;
			FillMode fillMode = m_attributesThis.fillMode;

			switch (fillMode)
			{
				case FillMode.Solid:
					// Plain solid color.
					if (m_prevFillMode != FillMode.Solid || cFill != m_fillColor)
						brush = new SolidBrush(cFill);
					break;

				case FillMode.Monochrome:
				case FillMode.Pattern:
					// Monochrome goes through the pattern brush with black on white, and the pen
					// color handed to the 3D engine also becomes white.
					if ( fillMode == FillMode.Monochrome )
					{
						cFill = Color.Black;
						cPenFill = cAlternateFill = Color.White;
					}

					if (m_prevFillMode != FillMode.Pattern || cFill != m_fillColor ||
						cAlternateFill != m_fillColorAlternate || m_attributesThis.pattern != m_prevPattern)
						brush = CreatePatternBrush(cFill, cAlternateFill);
					break;

				// The gradient depends on rDim, so bRecalc forces a rebuild when the geometry
				// changed even if the colors did not.
				case FillMode.Gradient:
					// Gradient fill.
					if (m_prevFillMode != FillMode.Gradient || cFill != m_fillColor ||
						cAlternateFill != m_fillColorAlternate || bRecalc)
						brush = CreateGradientBrush(cFill, cAlternateFill, rDim, bRecalc);
					break;
			}

			if (brush == null)
				return;

			// The 3D engine receives the new brush before the old brush is disposed below.
			if( m_engine3D != null )
				m_engine3D.SelectColor(m_gx, brush, cPenFill, m_attributesThis.borderEffect);

			// Clean the current brush if any.
			if (m_brushFill != null)
				m_brushFill.Dispose();

			// The inputs are remembered so that the next call can tell whether anything changed.
			m_brushFill = brush;
			m_fillColor = cFill;
			m_fillColorAlternate = cAlternateFill;
			m_prevFillMode = fillMode;
			m_prevPattern = m_attributesThis.pattern;

			m_flags |= PaintMarkFlags.NewBrush;
		}

		private void RefreshPens()
		{
			if (m_bDetecting)
				return;

			UpdateBorderPen();
			UpdateMarkerPen();
		}

		private void UpdateBorderPen()
		{
			// Line-type galleries take their pen from the line attributes, and other galleries
			// from the border attributes when borders are enabled.
			bool bBorder = (m_dwTypeProp & GalleryProp.NeedPen) != 0;
			m_bBorders = !IsFlag(AttributesFlags.NoBorders);

			Pen pen = null;

			if( bBorder || m_bBorders )
			{
				LineInfo line = bBorder ? m_attributesThis.line : m_attributesThis.border;
				// For lines the color is the fill color unless UseBorderForLines is set;
				// GetBorderColor still returns black in monochrome.
				line.color = GetBorderColor(bBorder && !IsFlag(AttributesFlags.UseBorderForLines));

				// Rebuilds only when the line info differs from the last one or no pen exists yet.
				if (!line.Equals(ref m_borderInfo) || m_penBorder == null)
				{
					pen = line.CreatePen();
					pen.Alignment = PenAlignment.Right;
					m_borderInfo = line;
				}
			}
			else if( m_penBorder == null || m_penBorder.Color.A != 0 )
				pen = new Pen(Color.Transparent);

			// With neither lines nor borders, the else branch above supplies a transparent pen
			// unless the held pen is already fully transparent, so a border pen exists after any
			// call.
			if( pen == null )
				return;

			if( m_penBorder != null )
				m_penBorder.Dispose();

			m_penBorder = pen;
			m_flags |= PaintMarkFlags.NewPen;
		}

		private void UpdateMarkerPen()
		{
			// Marker's colors determination.
			if( (m_dwTypeProp & GalleryProp.Marker) == 0 )
				return;

			// The held marker pen is reused when the multi mask has neither color flag, there is
			// no border effect and borders are on.
			if (m_penMarker != null &&
				(m_dwMultiMask & (MultiFlag.BorderColor | MultiFlag.Color)) == 0 &&
				m_attributesThis.borderEffect == BorderEffect.None &&
				m_bBorders)
				return;

			if (m_penMarker != null && !m_bDetecting)
				m_penMarker.Dispose();

			// With borders off, the marker outline uses the fill color.
			Color colorText = GetBorderColor(!m_bBorders);
			m_penMarker = AdornmentRenderer.CreatePen(colorText, m_attributesThis.border.width);

			// A raised effect draws the left and top edges in white for a bevel; otherwise both
			// edge pens are the same object.
			if( m_attributesThis.borderEffect == BorderEffect.Raised )
				m_penMarkerLeft = Pens.White;
			else
				m_penMarkerLeft = m_penMarker;
		}

		private Color GetBorderColor(bool bUseFillColor)
		{
			// Checked in order: monochrome gives black, then the fill color if requested, then the
			// plain border color when there is no effect, else a brightness-adjusted fill color.
			if (m_attributesThis.fillMode == FillMode.Monochrome || IsStyle(ChartStyles.Monochrome))
				return Color.Black;

			if (bUseFillColor)
				return m_attributesThis.color;

			if (m_attributesThis.borderEffect == BorderEffect.None)
				return m_attributesThis.border.color;

			return AdornmentRenderer.SelectBrightnessColor(m_attributesThis.borderEffect, m_attributesThis.color);
		}

		public override Pen CreatePen(Line line, ElementColor _fc)
		{
			Color cPen;

			if( m_bDetecting )
				// This branch is for mouse hit testing.
				return AdornmentRenderer.ClonePen(m_penBorder);

			// cPen stays Color.Empty unless the chart is monochrome, in which case black is passed
			// to Line.CreatePen.
			cPen = Color.Empty;
			if (IsStyle(ChartStyles.Monochrome))
				cPen = Color.Black;

			if(line == null)
				// Create pen based on color and LineStyle(solid only).
				return new Pen(GetElementColor(_fc, Color.Empty));

			// Create pen base on Line.
			return line.CreatePen(cPen); 
		}

		public override Pen CreatePenWithDimming(Line line, HighlightState _hs)
		{
			Color cPen;
			Pen thePen;

			if( m_bDetecting )
				return AdornmentRenderer.ClonePen(m_penBorder);

			cPen = line.Color;
			if (IsStyle(ChartStyles.Monochrome))
				cPen = Color.Black;

			// The color is adjusted for the highlight state; a highlighted line is also drawn one
			// pixel wider.
			cPen = ResolveColor(cPen, _hs);
			thePen = line.CreatePen(cPen);

			// highlight line
			if (_hs == HighlightState.Highlighted)
				thePen.Width++;

			return thePen;
		}

		public override Pen CreateBorderPen(Color color, BorderEffect _be, out bool bThinLine)
		{
			Pen penB;

			// With NoBorders the shared Pens.Transparent is returned; any other result is a new
			// pen owned by the caller.
			if(IsFlag(AttributesFlags.NoBorders))
			{
				penB = Pens.Transparent;
				bThinLine = false;
			}
			else
			{
				penB = new Pen( AdornmentRenderer.SelectBrightnessColor(_be, color) );
				bThinLine = true;
			}

			return penB;
		}

		#region Markers

		public static void DrawMarkerShape(IGraphicsEx gx, int x0, int y0, int size,
			MarkerShape shStyle, Brush brushMark, Pen penMark, Pen penMarkLeft,
			bool bMonochrome, Font markerFont, Image img, Color color )
		{
			// The box spans width = 2*size+1 pixels from x1 = x0-size-1; for size 3 and x0 10,
			// width is 7, x1 is 6 and x2 is 13.
			int width = 2 * size + 1;
			Brush brush = bMonochrome ? Brushes.Black : brushMark;
			int x1 = x0 - size - 1;
			int y1 = y0 - size - 1;
			int x2 = x1 + width;
			int y2 = y1 + width;

			MarkerShape shape = shStyle;
			// A picture marker without an image falls back to a rectangle.
			if (shape == MarkerShape.Picture && img == null)
				shape = MarkerShape.Rect;

			switch(shape)
			{
				case MarkerShape.None:
					return;

				case MarkerShape.Rect:
					// Draw Rect.
					gx.FillRectangle(brush, x1, y1, width, width);
					// With two pens, left and top are drawn one pixel inside with the left pen,
					// and right and bottom with the main pen.
					if (penMark == penMarkLeft)
						gx.DrawRectangle(penMark, x1, y1, width, width);
					else
					{
						// Different pens.
						gx.DrawLine(penMarkLeft, x1 + 1, y1 + 1, x1 + 1, y2);
						gx.DrawLine(penMarkLeft, x1 + 1, y1 + 1, x2, y1 + 1);
						gx.DrawLine(penMark, x1, y2, x2, y2);
						gx.DrawLine(penMark, x2, y1, x2, y2);
					}
					return;

				case MarkerShape.Circle:
					gx.FillEllipse(brush, x1, y1, width, width);
					gx.DrawEllipse(penMark, x1, y1, width, width);
					return;

				case MarkerShape.Triangle:
					// Draw Triangle.
					Point[] p4 = new Point[3];
					// Apex at the top, base at y0+size; with a second pen the left edge is redrawn
					// in it.
					p4[0].X = x0;
					p4[0].Y = y0-size;
					p4[1].X = x0-size;
					p4[1].Y = y0+size;
					p4[2].X = x0+size;
					p4[2].Y = y0+size;
					gx.FillPolygon(brush, p4);
					gx.DrawPolygon(penMark, p4);

					if (penMark != penMarkLeft)
						gx.DrawLine(penMarkLeft, p4[0].X, p4[0].Y, p4[1].X, p4[1].Y);
					return;

				case MarkerShape.Diamond:
					// Diamond.
					Point[] p3 = new Point[4];
					p3[0].X = x0;
					p3[0].Y = y0 - size;
					p3[1].X = x0+size;
					p3[1].Y = y0;
					p3[2].X = x0;
					p3[2].Y = y0+size;
					p3[3].X = x0-size;
					p3[3].Y = y0;
					gx.FillPolygon(brush, p3);
					gx.DrawPolygon(penMark, p3);

					if (penMark != penMarkLeft)
						gx.DrawLine(penMarkLeft, p3[0].X, p3[0].Y + 1, p3[3].X + 1, p3[3].Y);
					return;

				// Marble delegates to a shaded ellipse that receives the raw color.
				case MarkerShape.Marble:
					Renderer3D.DrawShadedEllipse(gx, x1, y1, width, width, brush, penMark, true, color);
					return;

				case MarkerShape.HorizontalLine:
					// Draw Horizontal Line.
					gx.FillRectangle(brush, x1, y0, width+1, 1);
					gx.DrawRectangle(penMark, x1-1, y0-1, width+2, 2);
					return;

				case MarkerShape.VerticalLine:
					gx.FillRectangle(brush, x0, y1, 1, width+1);
					gx.DrawRectangle(penMark, x0-1, y1-1, 2, width+2);
					return;

				case MarkerShape.Cross:
					// Cross
					gx.DrawRectangle(penMark, x1-1, y0-1, width+2, 2);
					gx.DrawRectangle(penMark, x0-1, y1-1, 2, width+2);
					gx.FillRectangle(brush, x1, y0, width+1, 1);
					gx.FillRectangle(brush, x0, y1, 1, width+1);
					return;

				case MarkerShape.InvertedTriangle:
					// Draw Invert Triangle.
					Point[] p5 = new Point[3]; 
					// Apex at the bottom, base along y1; with a second pen a line is drawn just
					// inside the base.
					p5[0].X = x0;
					p5[0].Y = y0 + size;
					p5[1].X = x1;
					p5[1].Y = y1;
					p5[2].X = x0 + size;
					p5[2].Y = y1;
					gx.FillPolygon(brush, p5);
					gx.DrawPolygon(penMark, p5);

					if (penMark != penMarkLeft)
						gx.DrawLine(penMarkLeft, x1 + 1, y1 + 1, p5[2].X - 1, y1 + 1);
					return;

				case MarkerShape.X:
					// penX, made from the brush, draws the center of each diagonal, flanked by
					// penMark lines offset one pixel; the last four lines cap the ends.
					Pen penX = AdornmentRenderer.CreatePen(brush);
					gx.DrawLine(penMark, x1 - 1, y1, x2 - 1, y2);
					gx.DrawLine(penX, x1, y1, x2, y2);
					gx.DrawLine(penMark, x1 + 1, y1, x2 + 1, y2);
					gx.DrawLine(penMark, x2 - 1, y1, x1 - 1, y2);
					gx.DrawLine(penX, x2, y1, x1, y2);
					gx.DrawLine(penMark, x2 + 1, y1, x1 + 1, y2);
					gx.DrawLine(penMark, x1 - 1, y1, x1 + 1, y1);
					gx.DrawLine(penMark, x1 - 1, y2, x1 + 1, y2);
					gx.DrawLine(penMark, x2 - 1, y1, x2 + 1, y1);
					gx.DrawLine(penMark, x2 - 1, y2, x2 + 1, y2);
					penX.Dispose();
					return;

				case MarkerShape.Picture:
					// Draw bitmap.
					Rectangle rectT = new Rectangle(x0-size, y0-size, size*2+1, size*2+1);
					gx.DrawImage(img, rectT);
					return;

				case MarkerShape.Many:
					// COMPOSITE
					DrawMarkerShape(gx, x0-1, y0-1, size-1, MarkerShape.Rect, Brushes.Gray, Pens.Black, penMarkLeft, bMonochrome, markerFont, img, color);
					DrawMarkerShape(gx, x0+1, y0+1, size-1, MarkerShape.Circle, Brushes.Gray, Pens.Black, penMarkLeft, bMonochrome, markerFont, img, color);
					DrawMarkerShape(gx, x0, y0+2, size-1, MarkerShape.Triangle, brushMark, penMark, penMarkLeft, bMonochrome, markerFont, img, color);
					return;
			}

			// Only reached for values the switch does not handle; a negative shape value is drawn
			// as the character whose code is its absolute value, centered with markerFont.
			if ((int)shStyle < 0)
			{
				string s = new string((char)Math.Abs((int)shStyle), 1);
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				gx.DrawString(s, markerFont, brush, x0, y0, sf);
				sf.Dispose();
			}
		}

		public override void DrawMarker(int x, int y, int z)
		{
			DrawMarker(x, y, z, (int)m_attributesThis.markerSize);
		}

		public override void DrawMarker(int x, int y, int z, int size)
		{
			if(m_attributesThis.markerShape == MarkerShape.None)
				return;

			if( m_bDetecting )
				return;

			bool bShow3D = IsFlag(AttributesFlags.Show3D);

			Point3D ptVisible;
			// When the engine reports that test point as visible, z is shifted by m_zWidth before
			// any projection.
			if (m_engine3D != null && m_engine3D.IsVisible(0, 0, 100, out ptVisible))
				z += m_zWidth;

			if (bShow3D)
			{
				Point p;
				Point3D p3 = new Point3D();
				p3.x = x;
				p3.y = y;
				p3.z = z;
				// Only the projected 2D position is used for drawing.
				p = m_engine3D.Project(ref p3);
				x = p.X;
				y = p.Y;
			}

			// The series index can turn Many into a concrete shape, and a marble can fall back to
			// a circle.
			MarkerShape ms = ResolveMarkerShape(
				m_currentSeries,
				m_attributesThis.markerShape, 
				m_attributesThis.fillMode);
			DrawMarkerShape(m_gx, x, y, size, ms, m_brushFill,
				m_penMarker, m_penMarkerLeft, IsStyle(ChartStyles.Monochrome), m_markerFont, m_attributesThis.image, m_attributesThis.color);
		}
		#endregion Markers

		public void PaintMarker(int x, int y, int size, int sizeline, bool withBorder)
		{
			MarkerShape ms;
			Pen penBorder;

			ms = ResolveMarkerShape(m_currentSeries, m_attributesThis.markerShape, m_attributesThis.fillMode);

			// draw pen acording to marker style even if markers themselves are not drawn
			bool bMarkers = !((m_dwTypeProp & GalleryProp.Marker) == 0L);
			penBorder = bMarkers ? m_penMarker : m_penBorder;
			Pen penL = bMarkers ? m_penMarkerLeft : m_penBorder;
			// withBorder passes the border pen so that DrawSizedMarker draws a line through the
			// marker; a missing fill brush becomes transparent.
			DrawSizedMarker(m_gx, ms, x, y, size, sizeline, withBorder ? m_penBorder : null,
				m_brushFill != null ? m_brushFill : Brushes.Transparent, penBorder, penL,
				m_markerFont, bMarkers ? IsStyle(ChartStyles.Monochrome) : false, m_attributesThis.image, m_attributesThis.color);
		}

		public static void DrawSizedMarker(IGraphicsEx gx, MarkerShape ms, int x, int y, int size, int sizeline,
			Pen penBorder, Brush brushFill, Pen penMarker, Pen penMarkLeft,
			Font markerFont, bool bMonoChrome, Image img, Color color )
		{
			// A nonzero sizeline draws only a filled bar; for size 5 and sizeline 4 the bar is 10
			// by 4, starting at x-5, y-2.
			if (sizeline != 0)
			{
				gx.FillRectangle(brushFill, x - size, y - sizeline / 2, size * 2, sizeline);
				return;
			}

			if (ms != MarkerShape.Picture && penBorder != null && (int)ms >= 0)
			{
				gx.DrawLine(penBorder, x - size * 3 / 2, y, x + size * 3 / 2, y);
				size /= 2;
			}

			if (ms != MarkerShape.None)
				DrawMarkerShape(gx, x, y, size, ms, brushFill, penMarker, penMarkLeft, bMonoChrome, markerFont, img, color);
		}

		#region Utilities

		public static MarkerShape ResolveMarkerShape(int nSer, MarkerShape msType, FillMode fillMode)
		{
			// Many cycles through shape values 1 to 11 by series index; series 13 gives 3.
			if(msType == MarkerShape.Many)
				msType = (MarkerShape)(1 + nSer % 11);

			// A marble needs a solid fill; with any other fill mode it becomes a plain circle.
			if(msType == MarkerShape.Marble && fillMode != FillMode.Solid)
				msType = MarkerShape.Circle;

			return msType;
		}
		
		#endregion Utilities
	}
}
