/*
 * Draws an area gallery by filling a 3D trapezoid between the stored previous point of a series
 * and the current point. The interface Paint keeps that previous point in PointEntry slots across
 * calls, decides which faces and borders each segment gets, and then tells the caller whether to
 * move to the next series or the next point. Hidden points do not replace the stored point; they
 * mark it Done so that a later call can close the area with its trailing edge. The private Paint
 * draws the trapezoid and, when the Y axis breaks at zero, splits a segment that crosses the zero
 * line into two.
 */
namespace DravoTec.WinForms.Galleries {
	using DravoTec.WinForms.Internal;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;

	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public sealed class Area : IGalleryType {
		/// <summary>
		/// Holds one entry per series in stacked or multi-stacked mode, otherwise a single entry;
		/// it is reallocated whenever the needed count changes, which drops all stored state.
		/// </summary>
		private PointEntry[] area;

		void IGalleryType.Reset() {
		}

		int IGalleryType.GetNumSeries(int gallery) {
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery) {
			return GalleryProp.Connected | GalleryProp.MustCluster | GalleryProp.Stacked | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.UseIniValues;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase pm) {
			switch (attr) {
				case GalleryAttribute.Highlight:
					return Chart.SelectPointAttributes(Gallery.Lines, arg);
			}
			return null;
		}

		private void Alloc(int num) {
			this.area = new PointEntry[num];
			for (int i = 0; i < num; i++) {
				this.area[i] = new PointEntry();
			}
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase pm, out int nextSeries, out int nextPoint) {
			PointEntry c;
			Stacked stacked = pm.m_attributesThis.stacked;
			// In per-series mode each series keeps its own previous point, and the caller is told
			// to advance by series instead of by point.
			bool perSeries = stacked != Stacked.No || pm.m_scaleInfo.m_multiStacked;

			if (perSeries) {
				if (this.area == null || this.area.Length != pm.m_scaleInfo.m_seriesCount)
					Alloc(pm.m_scaleInfo.m_seriesCount);
				c = this.area[pm.m_currentSeries];
			} else {
				if (this.area == null || this.area.Length != 1)
					Alloc(1);
				c = this.area[0];
			}

			int x = pm.m_p3DMarker.x;
			int y = pm.m_p3DMarker.y;
			int zero = pm.m_xyZero;
			Face leading, trailing;

			// The sign of the point step sets the drawing direction, so it decides whether the
			// left or the right face leads a segment.
			if (pm.m_pointSign > 0) {
				leading = Face.Left | Face.LeftBorder;
				trailing = Face.Right | Face.RightBorder;
			} else {
				leading = Face.Right | Face.RightBorder;
				trailing = Face.Left | Face.LeftBorder;
			}

			// The first point has no predecessor, so nothing is drawn for it and the stored flags
			// are cleared.
			if (pm.m_currentPoint == pm.m_firstPoint) {
				pm.m_bPaint = false;
				c.Pending = false;
				c.Done = false;
				c.Hidden = false;
				c.PreviousHidden = false;
			}

			bool interpolate = pm.m_scaleInfo.m_data.InterpolateHidden;
			if (c.Hidden && !interpolate)
				pm.m_bPaint = false;

			// A stored point followed by hidden points, or by a hidden last point, is closed with
			// a zero-width trapezoid that draws only the trailing face.
			if (c.Pending && (c.Done || (pm.m_hidden && pm.m_currentPoint == pm.m_lastPoint))) {
				if ((!pm.m_hidden && !interpolate) || pm.m_currentPoint == pm.m_lastPoint)
					Paint(pm, c.X, c.Y, c.X, c.Y, c.Z, c.Z, trailing | (Face)pm.m_attributesThis.borderEffect);
			}

			// A segment is drawn only if the position changed or 3D is on, because a zero-length
			// flat segment would draw nothing.
			if (c.Pending && pm.m_bPaint && (x != c.X || y != c.Y || pm.IsFlag(AttributesFlags.Show3D))) {
				if (pm.m_currentPoint == pm.m_firstPoint) {
					// draw a single point as a rectangle
					if (pm.m_firstPoint == pm.m_lastPoint)
						Paint(pm, x, y, x + 1, y, zero, zero, Face.All);
				} else {
					Face face = Face.TopBorder | Face.BottomBorder | (Face)pm.m_attributesThis.borderEffect;

					if (pm.IsFlag(AttributesFlags.InternalBorder)) {
						if (pm.m_dValue == System.Double.MaxValue)
							face |= Face.NoSideBorders | Face.LeftBorder;
						else if (c.Value == System.Double.MaxValue) {
							face |= Face.NoSideBorders;
							leading &= ~(Face.LeftBorder | Face.RightBorder);
						}
					} else
						face |= Face.NoSideBorders;

					// The leading face is drawn on the first real segment, and after a hidden
					// point when hidden points are not interpolated.
					if (pm.m_currentPoint == pm.m_firstPoint + pm.m_pointSign || (c.PreviousHidden && !interpolate))
						face |= leading;

					if (pm.m_currentPoint == pm.m_lastPoint)
						face |= trailing;

					// For stacked series only the first series gets both top and bottom; later
					// series get Top when the value maps to non-negative pixels, otherwise Bottom.
					if (stacked == Stacked.No)
						face |= Face.Top | Face.Bottom;
					else if (!pm.m_bDetecting || pm.m_currentSeries == pm.m_lastSeries) {
						if (pm.m_currentSeries == pm.m_firstSeries)
							face |= Face.Top | Face.Bottom;
						else if (pm.m_dValue * pm.m_axisY.PixelsPerUnit >= 0d)
							face |= Face.Top;
						else
							face |= Face.Bottom;
					}

					Paint(pm, c.X, c.Y, x, y, c.Z, zero, face);
				}
			}

			// A hidden point leaves the stored coordinates unchanged, so the next visible point
			// still joins to the last visible one.
			if (pm.m_hidden) {
				c.Done = true;
			} else {
				c.X = x;
				c.Y = y;
				c.Z = zero;
				c.Value = pm.m_dValue;
				c.Pending = true;
				c.Done = false;
			}

			c.PreviousHidden = c.Hidden;
			c.Hidden = pm.m_hidden;

			// Per-series mode clears clipping and moves on to the next series; otherwise the loop
			// moves on to the next point.
			if (perSeries) {
				pm.m_clippedFlags = Outside.None;
				nextSeries = 1;
				nextPoint = 0;
			} else {
				nextSeries = 0;
				nextPoint = 1;
			}
		}

		private static void Paint(PaintMarkBase pm, int pzx1, int pzy1, int pzx2, int pzy2, int pzz, int pqq, Face face) {
			Point3D p0 = new Point3D();
			Point3D p1 = new Point3D();

			// The endpoints are put in left-to-right order, and the zero levels are swapped with
			// them so that each stays with its x.
			if (pzx1 > pzx2) {
				AdornmentRenderer.Swap(ref pzx1, ref pzx2);
				AdornmentRenderer.Swap(ref pzy1, ref pzy2);
				AdornmentRenderer.Swap(ref pzz, ref pqq);
			}

			p0.z = pm.m_p3DMarker.z;
			p1.z = pm.m_p3DMarker.z + pm.m_zWidth;

			Brush brush = pm.m_clippedFlags != Outside.None ? pm.m_brushClipped : null;
			// qq is the pixel row of the zero value, and the split test below compares against it.
			int qq = pm.m_axisY.ValueToPixel(pm.m_scaleInfo, pm.m_fZero);

			// The split needs zero inside the Y range and distinct x values, since the slope below
			// divides by pzx2 - pzx1.
			bool breakZero = (pm.m_axisY.Style & AxisStyles.BreakZero) != 0 && pm.m_minY <= 0d && pm.m_maxY >= 0d && pzx2 != pzx1 && !pm.m_scaleInfo.m_data.YFrom.HasData;
			bool topCrosses = (pzy1 > qq && pzy2 < qq) || (pzy1 < qq && pzy2 > qq);

			if (breakZero && topCrosses) {
				double m, d;
				if ((pzz > qq && pqq < qq) || (pzz < qq && pqq > qq)) {
					m = (double)(pqq - pzz) / (double)(pzx2 - pzx1);
					d = pzz - m * pzx1;
				} else {
					m = (double)(pzy2 - pzy1) / (double)(pzx2 - pzx1);
					d = pzy1 - m * pzx1;
				}
				// The line is y = m*x + d. For example, with x going from 0 to 10, y from 10 to 30
				// and qq = 20, m = 2 and d = 10, so ix = 5.
				int ix = (int)((qq - d) / m);

				p0.x = pzx1;
				p0.y = pzy1;
				p1.x = ix;
				p1.y = qq;

				if (pzy1 < qq)
					pm.m_engine3D.Trapezoid(pm.m_gx, p0, p1, pm.m_brushFill, pm.m_penBorder, brush, face, Flag3D.None, pzz - qq, qq - pzy1);
				else
					pm.m_engine3D.Trapezoid(pm.m_gx, p0, p1, pm.m_brushFill, pm.m_penBorder, brush, face, Flag3D.None, pzz > qq ? pzz - qq : 0, qq - pzy1);

				p0.x = ix;
				p0.y = qq;
				p1.x = pzx2;
				p1.y = pzy2;

				if (pzy2 <= qq)
					pm.m_engine3D.Trapezoid(pm.m_gx, p0, p1, pm.m_brushFill, pm.m_penBorder, brush, face, Flag3D.None, qq - pzy2, pqq - qq);
				else
					pm.m_engine3D.Trapezoid(pm.m_gx, p0, p1, pm.m_brushFill, pm.m_penBorder, brush, face, Flag3D.None, qq - pzy2, pqq > qq ? pqq - qq : 0);
			}
			else {
				p0.x = pzx1;
				p0.y = pzy1;
				p1.x = pzx2;
				p1.y = pqq;
				pm.m_engine3D.Trapezoid(pm.m_gx, p0, p1, pm.m_brushFill, pm.m_penBorder, brush, face, Flag3D.CubeExactBorder, pzz - pqq, pzy2 - pzy1);
			}
			// Markers are drawn after the fill so that they stay on top of it.
			Line.PaintPointMarker(pm, pzx1, pzy1, pzx2, pzy2, false);
		}

		public override string ToString() {
			return "Area";
		}

		/// <summary>
		/// Stores the last visible point's pixel position, its zero level and its value, plus flags
		/// for the hidden and pending state.
		/// </summary>
		private class PointEntry {
			public int X;
			public int Y;
			public int Z;
			public bool Hidden;
			public bool PreviousHidden;
			public double Value;
			public bool Pending;
			public bool Done;
		}
	}
}
