/*
 * Draws a series as a smooth curve or a filled curve area in two passes over its points. On the
 * first pass, Paint stores each valued point's pixel position in a buffer that keeps two spare
 * slots at each end. AddSegment records each run of stored points as four integers. At the last
 * point, BuildLineInfo fills the spare slots from neighbouring data and, when the device's curve
 * drawing isn't used, solves a spline, after which the current point is rewound. On the second
 * pass, each run is drawn through DrawArea and DrawCurve before its markers, and ResetState clears
 * the state at the last point.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// Represents the curve gallery type.
	/// </summary>
	[DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4041.29513", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Curve : IGalleryType, IPersistable, IRequiresAmbient
	{
		/// <summary>
		/// Read by Initialize when painting starts; when false, the spline computed here is used
		/// even if the device can draw curves.
		/// </summary>
		private bool	native;
		/// <summary>
		/// Passed only to the device's own curve and path calls; the computed spline ignores it.
		/// </summary>
		private float	tension;

		/// <summary>
		/// Set through SetAmbient; while null, changing a property requests no repaint.
		/// </summary>
		IAmbient	m_iAmbient;

		void IPersistable.Serialize(bool set, IPersistBase p)
		{
			// These defaults match the values the constructor assigns.
			p.Serialize("Native", ref this.native, true);
			p.Serialize("Tension", ref this.tension, 0.5f);
		}

		void IRequiresAmbient.SetAmbient(IAmbient a)
		{
			m_iAmbient = a;
		}

		#region Class methods and data

		public Curve()
		{
			// Two slots at each end of the point buffer are kept for neighbour points, so the
			// first stored point lands at index 2.
			m_startIndex = 2;
			native = true;
			tension = 0.5f;
		}

		void IGalleryType.Reset()
		{
			ResetState();
		}

		/// <summary>
		/// Clears the per-pass bookkeeping so the next first-pass call writes from slot
		/// m_startIndex with no segment records; m_linesInfo must already exist, which Initialize
		/// ensures inside Paint.
		/// </summary>
		internal void ResetState()
		{
			m_count		   = m_startIndex;
			m_bDrawn	   = false;
			m_lastIndex	   = m_startIndex;
			m_linesInfo.Clear();
			m_lineInfo     = null;
			m_lineInfoIndex	 = 0;
		}

		int IGalleryType.GetNumSeries(int gallery)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery)
		{
			// Gallery 6 adds pen and marker properties and drops clustering; every other value
			// gets the clustered set.
			if (gallery == 6)
				return GalleryProp.NeedPen | GalleryProp.Connected | GalleryProp.Marker | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.NoClip;
			else
				return GalleryProp.Connected | GalleryProp.MustCluster | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.NoClip;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase p)
		{
			switch (attr)
			{
				case GalleryAttribute.Highlight:
					// Highlighting reuses the point attributes chosen for the line gallery.
					return Chart.SelectPointAttributes(Gallery.Lines, arg);

				case GalleryAttribute.DesignString:
				{
					// The stored string replaces the name returned by ToString; a non-string
					// argument stores null and restores the default.
					this.designString = arg as string;
					return null;
				}

				case GalleryAttribute.NumSeriesPaint:
					return null;

				default:
					return null;
			}
		}

		/// <summary>
		/// Called once per point, and nextSeries and nextPoint are always 0 and 1 here. The first
		/// call for a series sizes the buffers and clears state; calls before m_bDrawn is set
		/// collect points, and later calls draw the stored runs and markers.
		/// </summary>
		void IGalleryType.Paint(int gallery, PaintMarkBase p, out int nextSeries, out int nextPoint)
		{
			int	x, y;
			bool hasValue = false, newSegment = false;

			nextSeries	= 0;
			nextPoint	= 1;

			if (p.m_bFirst)
			{
				Initialize(p);
				ResetState();
				m_segmentPoint = p.m_firstPoint;
			}

			x = p.m_p3DMarker.x;
			y = p.m_p3DMarker.y;

			if (m_bDrawn)
			{
				// the lines are already drawn, fill the areas and paint the markers
				if (m_lineInfoIndex < m_lineInfo.Length &&
					m_lineInfo[m_lineInfoIndex + 1] == p.m_currentPoint - p.m_pointSign)
				{
					// A run is drawn when the current point is the one right after its recorded
					// first data point, so its curve is painted before the marker of its second
					// point; the cursor then moves to the next four-integer record.
					DrawArea(p, m_lineInfoIndex, m_lineInfoIndex + 4);
					m_lineInfoIndex += 4;
				}

				bool noBounds = false;
				if (!p.IsFlag(AttributesFlags.Show3D))
					noBounds = (p.m_attributesThis.gallery == Gallery.Curve);
				Line.PaintPointMarker(p, m_x, m_y, x, y, noBounds);

				if (p.m_dValue != double.MaxValue)
					m_count++;

				// The last point ends the second pass, leaving the object ready for the next
				// series.
				if (p.m_currentPoint == p.m_lastPoint)
					ResetState();

				m_x = x;
				m_y = y;
				return;
			}

			// double.MaxValue marks a point without a value; such points are skipped unless they
			// are the last one, which still has to close the final run.
			bool noValue = (p.m_dValue == double.MaxValue);
			if (noValue && p.m_currentPoint != p.m_lastPoint)
				return;

			hasValue = !noValue;
			// When the series has hidden points, a hidden point closes the running segment and is
			// not stored; in both branches the new segment starts at the current data point and
			// the current buffer slot.
			if (hasValue && p.m_hiddenCount != 0)
			{
				if (p.m_hidden)
				{
					newSegment = AddSegment(p, true);
					hasValue = false;
				}
				else
				{
					newSegment = true;
				}

				if (newSegment)
				{
					m_segmentPoint = p.m_currentPoint;
					m_lastIndex = m_count;
				}
			}

			// A pen or brush change after at least one stored point closes the run there, and the
			// next run starts one slot back so both curves share that point. Example: with points
			// in slots 2 to 5 and m_count 6, the new run starts at slot 5.
			if ((p.m_flags & (PaintMarkFlags.NewBrush | PaintMarkFlags.NewPen)) != 0 &&
				m_count != m_startIndex && hasValue && AddSegment(p, false))
			{
				m_segmentPoint = p.m_currentPoint - p.m_pointSign;
				m_lastIndex = m_count - 1;
			}

			if (hasValue)
			{
				// X is the marker pixel and Y is the pixel value p.m_xyValue; m_lastPos keeps the
				// last filled slot for BuildLineInfo.
				m_pts[m_count].X = x;
				m_pts[m_count].Y = p.m_xyValue;
				m_lastPos = m_count;
				m_count++;
			}

			if (!noValue)
				p.m_nValues++;

			if (p.m_currentPoint == p.m_lastPoint)
			{
				// At the last point the final run is closed, the write slot returns to
				// m_startIndex and the current point is set one step before the first point;
				// m_bDrawn switches later calls to drawing.
				AddSegment(p, true);
				m_bDrawn = true;
				m_count = m_startIndex;
				p.m_currentPoint = p.m_firstPoint - p.m_pointSign;
				p.m_bHitMarker = false;
				m_segmentPoint = p.m_firstPoint;
				BuildLineInfo(p);
			}

			// Each first-pass call resets the record cursor, so drawing starts with the first
			// record.
			m_lineInfoIndex = 0;
		}

		private void Initialize(PaintMarkBase p)
		{
			// The buffer holds every mark plus m_startIndex spare slots at each end; for example,
			// 10 marks give 14 slots.
			int size = p.m_scaleInfo.m_nNumMark;

			if (p.IsFlag(AttributesFlags.Show3D))
			{
				m_bUseCurve = false;
			}
			else
			{
				GraphicsExCaps caps = p.m_gx.Caps;
				m_bUseCurve = (caps & GraphicsExCaps.Curves) != 0;
				m_bUsePath = (caps & GraphicsExCaps.Paths) != 0;
			}

			if (!native)
				m_bUseCurve = false;

			if (m_linesInfo == null)
				m_linesInfo = new ArrayList();

			size += m_startIndex * 2;
			// Arrays are reused while the mark count is unchanged; the spline arrays match the
			// point buffer slot for slot.
			if (m_pts != null && m_pts.Length == size)
				return;

			m_pts = new Point[size];
			m_diagonal = new double[size];
			m_rightSide = new double[size];
			m_secondDerivative = new double[size];
		}

		/// <summary>
		/// Draws count segments from buffer slot start, where point is the data point of the first
		/// one. Returns false only when hit detection finds the segment, after setting
		/// p.m_currentPoint to the hit point.
		/// </summary>
		private bool DrawCurve(PaintMarkBase p, int start, int count, int point)
		{
			int length = m_pts.Length;
			int segments, i, next, last;

			if (start >= length)
				return true;

			// Clamped so that start + segments stays inside the buffer.
			segments = System.Math.Min(length - start - 1, count);

			// When detecting with X data or without device curves, each segment is tested alone so
			// a hit can be tied to one point; on a hit, the current point becomes that segment's
			// far end.
			if (p.m_bDetecting &&
				((p.m_flags & PaintMarkFlags.UseXData) != 0 || !m_bUseCurve) &&
				segments > 1)
			{
				// detect segment by segment
				for (i = 0; i < segments; i++)
				{
					next = point + p.m_pointSign;
					if (!DrawCurve(p, start, 1, point))
					{
						p.m_currentPoint = next;
						return false;
					}
					start++;
					point = next;
				}
				return true;
			}

			if (!m_bUseCurve)
			{
				for (i = 0; i < segments; i++, start++)
				{
					// Without device curves, each segment is rasterized from the computed spline.
					DrawArea(p, start, i, segments,
						m_pts[start].X, m_pts[start].Y, m_pts[start + 1].X, m_pts[start + 1].Y);
				}
			}
			else
			{
				// GDI+ reports some invalid drawing arguments as OutOfMemoryException; the empty
				// catch below skips the segment instead of ending the paint.
				try
				{
					if (p.m_attributesThis.gallery == Gallery.CurveArea)
					{
						// The curve runs from first to last point; pt then goes down from the last
						// point to the zero line, across to the first point's x, and up to the
						// first point, closing the area.
						Point[] pt = new Point[4];
						GraphicsPath gp = new GraphicsPath();

						if (segments <= 1 && segments >= m_pts.Length)
							gp.AddLine(m_pts[start], m_pts[start + segments]);
						else
							gp.AddCurve(m_pts, start, segments, tension);

						pt[0] = m_pts[start + segments];
						pt[1] = new Point(m_pts[start + segments].X, p.m_xyZero);
						pt[2] = new Point(m_pts[start].X, p.m_xyZero);
						pt[3] = m_pts[start];
						gp.AddLines(pt);
						p.m_gx.FillPath(p.m_brushFill, gp);
						p.m_gx.DrawPath(p.m_penBorder, gp);
						gp.Dispose();

						// Internal borders add a vertical line from each point but the last down
						// to the zero line.
						if (p.IsFlag(AttributesFlags.InternalBorder))
						{
							for (i = start; i < start + segments; i++)
								p.m_gx.DrawLine(p.m_penBorder, m_pts[i].X, m_pts[i].Y, m_pts[i].X, p.m_xyZero);
						}
					}
					else if (m_bUsePath)
					{
						GraphicsPath gp = new GraphicsPath();
						gp.AddCurve(m_pts, start, segments, tension);
						p.m_gx.DrawPath(p.m_penBorder, gp);
						gp.Dispose();
					}
					else
					{
						p.m_gx.DrawCurve(p.m_penBorder, m_pts, start, segments, tension);
					}
				}
				catch (System.OutOfMemoryException)
				{
				}
			}

			// Without a hit, drawing continues with the next segment.
			if (!p.m_bDetecting || !p.DetectCheck())
				return true;

			// last is the data point at the far end; the hit point is the start in a forward
			// series and the far end in a reversed one.
			last = point + count * p.m_pointSign;
			if (p.m_pointSign > 0)
				p.m_currentPoint = point;
			else
				p.m_currentPoint = last;

			// For several segments with index-based X, the hit point comes from the test's X pixel
			// converted to a value, less one, and clamped to the run's data range.
			if ((p.m_flags & PaintMarkFlags.UseXData) == 0 && segments != 1)
			{
				p.m_currentPoint = (int)p.m_axisX.PixelToValue(p.m_xDetect) - 1;
				if (point > last)
					AdornmentRenderer.Swap(ref point, ref last);
				p.m_currentPoint = System.Math.Max(p.m_currentPoint, point);
				p.m_currentPoint = System.Math.Min(p.m_currentPoint, last);
			}
			return false;
		}

		/// <summary>
		/// Walks from data point i in direction sign, skipping hidden values, and writes up to
		/// m_startIndex pixel positions into the slots beyond pos. It returns how many it found,
		/// which is fewer near the ends of the data.
		/// </summary>
		private int GetCoords(PaintMarkBase p, int i, int pos, int sign)
		{
			double value;
			int count = 0;

			while (count < m_startIndex)
			{
				i += sign * p.m_pointSign;

				if (i < 0 || i >= p.m_scaleInfo.m_pointCount)
					break;

				value = p.m_scaleInfo.m_data.Y[p.m_currentSeries, i];
				if (DataValues.IsHidden(value))
					continue;

				pos += sign;
				m_pts[pos].Y = p.m_axisY.ValueToPixel(p.m_scaleInfo, value);
				m_pts[pos].X = p.GetMarkerPos(p.m_currentSeries, i, out value);
				count++;
			}
			return count;
		}

		/// <summary>
		/// Records the run from m_lastIndex to m_count as a closing flag (1 when last), its first
		/// data point, its first slot and its end slot. Returns false when fewer than two points
		/// were stored, and then writes nothing.
		/// </summary>
		private bool AddSegment(PaintMarkBase p, bool last)
		{
			if (System.Math.Abs(m_count - m_lastIndex) <= 1)
				return false;

			if (m_lastIndex != m_count)
			{
				// save control info in linesInfo
				m_linesInfo.Add(last ? 1 : 0);
				m_linesInfo.Add(m_segmentPoint);
				m_linesInfo.Add(m_lastIndex);
				m_linesInfo.Add(m_count);
			}
			return true;
		}

		private void BuildLineInfo(PaintMarkBase p)
		{
			int first = m_startIndex;
			// Reads up to two points before the first point into slots 1 and 0, and slots left
			// empty copy the outermost filled one. Example: with one neighbour found, idx is 1 and
			// slot 0 copies slot 1.
			int before = GetCoords(p, p.m_firstPoint, m_startIndex, -1);
			int after;
			int idx = first - before;
			Point temp = m_pts[idx];

			// repeat the first point to the beginning of the buffer
			for (idx--; idx >= 0; idx--)
				m_pts[idx] = temp;

			// The same is done after the last stored point, out to the buffer's end.
			after = GetCoords(p, p.m_lastPoint, m_lastPos, 1);
			idx = m_lastPos + after;

			// repeat the last point to the end of the buffer
			if (idx < m_pts.Length)
			{
				temp = m_pts[idx];
				for (idx++; idx < m_pts.Length; idx++)
					m_pts[idx] = temp;
			}

			// The spline spans the padded range, so neighbour points shape the ends of the visible
			// curve.
			if (!m_bUseCurve)
				ComputeSpline(first - before, m_lastPos + after);

			m_lineInfo = (int[])m_linesInfo.ToArray(typeof(int));
		}

		private void DrawArea(PaintMarkBase p, int left, int max)
		{
			int point, start, end, count;

			if (p.m_regionClip != null)
				p.m_gx.Clip = p.m_regionClip;

			// Reads the records from index left up to max; count is the number of segments, one
			// less than the stored points. Example: start 2 and end 6 give 3 segments.
			max = System.Math.Min(m_lineInfo.Length, max);
			for (int idx = left; idx < max; )
			{
				// skip the segment flag
				idx++;
				point = m_lineInfo[idx++];
				start = m_lineInfo[idx++];
				end = m_lineInfo[idx++];
				count = System.Math.Abs(end - start) - 1;

				if (count < 1)
					continue;

				// A hit stops the loop, so the detected point stays in p.m_currentPoint.
				if (!DrawCurve(p, start, count, point))
					break;
			}

			if (p.m_regionClip != null)
				p.m_gx.Clip = p.m_regionFull;
		}

		/// <summary>
		/// Horizontal pixel distance from this slot to the next; it may be zero or negative.
		/// </summary>
		private double LineLength(int index)
		{
			double result;
			result = m_pts[index + 1].X - m_pts[index].X;
			return result;
		}

		/// <summary>
		/// Solves for the second derivatives of a natural cubic spline over slots first to last,
		/// with both ends held at zero. The tridiagonal system is reduced by forward elimination
		/// and then back substitution; zero widths and diagonals become 1 to avoid dividing by
		/// zero.
		/// </summary>
		private void ComputeSpline(int first, int last)
		{
			int i;
			double width, previousWidth;

			for (i = first + 1; i < last; i++)
			{
				m_diagonal[i] = 2 * (m_pts[i + 1].X - m_pts[i - 1].X);
				if (m_diagonal[i] == 0)
					m_diagonal[i] = 1;
			}

			for (i = first + 1; i < last; i++)
			{
				width = LineLength(i);
				if (width == 0)
					width = 1;
				previousWidth = LineLength(i - 1);
				if (previousWidth == 0)
					previousWidth = 1;
				m_rightSide[i] = 6 * ((m_pts[i + 1].Y - m_pts[i].Y) / width - (m_pts[i].Y - m_pts[i - 1].Y) / previousWidth);
			}

			m_secondDerivative[first] = 0;
			m_secondDerivative[last] = 0;

			for (i = first + 1; i < last - 1; i++)
			{
				m_rightSide[i + 1] -= m_rightSide[i] * LineLength(i) / m_diagonal[i];
				m_diagonal[i + 1] -= LineLength(i) * LineLength(i) / m_diagonal[i];
			}

			for (i = last - 1; i > first; i--)
				m_secondDerivative[i] = (m_rightSide[i] - LineLength(i) * m_secondDerivative[i + 1]) / m_diagonal[i];
		}

		/// <summary>
		/// Rasterizes the spline between slots index and index+1, whose end points are (x1,y1) and
		/// (x2,y2). Segments wholly left or right of the plot are skipped, and xSign makes that
		/// test hold for a reversed axis.
		/// </summary>
		private void DrawArea(PaintMarkBase p, int index, int segment, int segments,
			int x1, int y1, int x2, int y2)
		{
			IGraphicsEx gfxEx;
			int x, y, xSign = p.m_scaleInfo.m_xSign;

			if (x1 * xSign < p.m_minXPix * xSign && x2 * xSign < p.m_minXPix * xSign)
				return;
			if (x1 * xSign > p.m_maxXPix * xSign && x2 * xSign > p.m_maxXPix * xSign)
				return;

			gfxEx = p.m_gx;

			if (p.IsFlag(AttributesFlags.Show3D))
			{
				IEngine3D engine = p.m_engine3D;
				Point3D visible;
				Point3D from = new Point3D();
				Point3D to = new Point3D();
				Face faces, edgeFaces, segmentFaces;
				int z, z2, edgeX, crossX, crossY;
				bool clipped;

				z = p.m_p3DMarker.z;
				z2 = z;
				// Whether a point behind the plot is visible decides which depth edge is offset by
				// the z width.
				if (engine.IsVisible(0, 0, -100, out visible))
					z2 += p.m_zWidth;
				else
					z += p.m_zWidth;

				edgeX = p.m_bDetecting ? x1 : x2;

				if (x1 > x2)
				{
					AdornmentRenderer.Swap(ref x1, ref x2);
					AdornmentRenderer.Swap(ref y1, ref y2);
					edgeFaces = p.m_bDetecting ? Face.RightBorder : Face.LeftBorder;
				}
				else
				{
					edgeFaces = p.m_bDetecting ? Face.LeftBorder : Face.RightBorder;
				}

				// Edge border faces go only on the last segment of a run, and only for the area
				// gallery.
				if (segment != segments - 1)
					edgeFaces = 0;

				if (p.m_attributesThis.gallery == Gallery.CurveArea)
				{
					faces = Face.Front | Face.Back | Face.Top | Face.Bottom | Face.NoSideBorders;
				}
				else
				{
					faces = Face.Top | Face.Bottom | Face.NoSideBorders;
					edgeFaces = 0;
				}

				from.z = z;
				to.z = z2;
				y = y1;
				clipped = false;
				x = x1;

				// In 3D the segment is drawn as trapezoids up to six pixels wide, each ending at
				// the spline value.
				while (x < x2)
				{
					from.x = x;
					from.y = y;
					x += 6;
					x = System.Math.Min(x, x2);
					to.x = x;
					y = GetCurveY(x, index);

					if (p.m_attributesThis.gallery == Gallery.CurveArea)
					{
						// m_minYPix is the bottom pixel and m_maxYPix the top, so a larger y lies
						// lower and is clamped to the bottom.
						y = System.Math.Min(y, p.m_minYPix);
						y = System.Math.Max(y, p.m_maxYPix);
						from.y = System.Math.Min(from.y, p.m_minYPix);
						from.y = System.Math.Max(from.y, p.m_maxYPix);
						to.y = p.m_xyZero;

						segmentFaces = faces;
						if (from.x == edgeX || to.x == edgeX)
							segmentFaces |= edgeFaces;

						Brush brushClipped;
						if (p.m_clippedFlags != 0)
							brushClipped = p.m_brushClipped;
						else
							brushClipped = null;

						engine.Trapezoid(gfxEx, from, to, p.m_brushFill, p.m_penBorder, brushClipped, segmentFaces, Flag3D.None, 0, y - from.y);
						continue;
					}

					to.y = y;

					// A piece that leaves the plot is cut where it crosses the bottom or top edge:
					// the end moves to the crossing when leaving, the start when re-entering. A
					// clipped piece that crosses neither edge is skipped.
					if (clipped || y > p.m_minYPix || y < p.m_maxYPix)
					{
						if (y == from.y)
							continue;

						// find where the segment crosses the plot boundaries
						p.m_clippedFlags = Outside.Up;
						crossX = (int)((double)((p.m_minYPix - from.y) * (x - from.x)) / (double)(y - from.y) + from.x);
						if (crossX >= from.x && crossX <= x)
						{
							crossY = p.m_minYPix;
						}
						else
						{
							crossX = (int)((double)((p.m_maxYPix - from.y) * (x - from.x)) / (double)(y - from.y) + from.x);
							if (crossX < from.x || crossX > x)
							{
								clipped = true;
								continue;
							}
							crossY = p.m_maxYPix;
						}

						if (clipped)
						{
							from.x = crossX;
							from.y = crossY;
						}
						else
						{
							to.x = crossX;
							to.y = crossY;
						}

						clipped = y > p.m_minYPix || y < p.m_maxYPix;
					}
					else
					{
						clipped = false;
					}

					engine.Trapezoid(gfxEx, from, to, p.m_brushFill, p.m_penBorder, null, faces, Flag3D.None, from.y - to.y, to.y - from.y);
				}

				// The left border is drawn when internal borders are on or the segment starts at
				// slot 2, the first stored point.
				if (p.m_attributesThis.gallery == Gallery.CurveArea &&
					(p.IsFlag(AttributesFlags.InternalBorder) || index == 2))
				{
					engine.MoveTo3D(gfxEx, x1, p.m_xyZero, z);
					engine.LineTo3D(gfxEx, p.m_penBorder, x1, y1, z);
					engine.LineTo3D(gfxEx, p.m_penBorder, x1, y1, z2);
				}
				return;
			}

			if (x1 > x2)
			{
				AdornmentRenderer.Swap(ref x1, ref x2);
				AdornmentRenderer.Swap(ref y1, ref y2);
			}

			x1 = System.Math.Max(p.m_minXPix, x1);
			x2 = System.Math.Min(p.m_maxXPix, x2);

			bool wasClipped = true, isClipped = true;
			int lastX = 0, lastY = 0;
			SmoothFlags smooth = gfxEx.Smooth;
			// Smoothing is off while the single-pixel steps are drawn, then restored.
			gfxEx.Smooth = 0;
			y = 0;

			for (x = x1; x <= x2; x++)
			{
				// The end columns use the exact point values; the others take the spline value.
				if (x == x1)
					y = y1;
				else if (x == x2)
					y = y2;
				else
					y = GetCurveY(x, index);

				if (y > p.m_minYPix || y < p.m_maxYPix)
				{
					y = System.Math.Min(y, p.m_minYPix);
					y = System.Math.Max(y, p.m_maxYPix);
					isClipped = true;
					p.m_clippedFlags = Outside.Up;
				}
				else
				{
					isClipped = false;
				}

				if (x == x1)
				{
					lastX = x;
					lastY = y;
				}

				// A line joins the last drawn column unless both it and this column were clamped,
				// so no line runs along the plot edge.
				if (!wasClipped || !isClipped)
				{
					gfxEx.DrawLine(p.m_penBorder, lastX, lastY, x, y);
					lastX = x;
					lastY = y;
				}

				if (p.m_attributesThis.gallery == Gallery.CurveArea)
					gfxEx.FillRectangle(p.m_brushFill, x, y, 1, p.m_xyZero - y);

				wasClipped = isClipped;
			}

			gfxEx.Smooth = smooth;

			if (p.m_attributesThis.gallery != Gallery.CurveArea)
				return;

			gfxEx.DrawLine(p.m_penBorder, x1, p.m_xyZero, x2, p.m_xyZero);

			// The left border is drawn for the segment that starts after the first point; the
			// right one uses x - 1 because the loop leaves x at x2 + 1.
			if (p.m_currentPoint == p.m_firstPoint + 1)
				gfxEx.DrawLine(p.m_penBorder, x1, p.m_xyZero, x1, y1);

			if (p.m_currentPoint == p.m_lastPoint || p.IsFlag(AttributesFlags.InternalBorder))
				gfxEx.DrawLine(p.m_penBorder, x - 1, p.m_xyZero, x - 1, y);
		}

		/// <summary>
		/// Returns t cubed minus t, the spline weight used by GetCurveY.
		/// </summary>
		private static double Cb(double _Cp0)
		{
			return _Cp0 * _Cp0 * _Cp0 - _Cp0;
		}

		/// <summary>
		/// Evaluates the cubic spline between slots index and index+1 at pixel x. Example: the
		/// points (0,100) and (10,50) with zero second derivatives give t = 0.4 and y = 80 at x =
		/// 4.
		/// </summary>
		private int GetCurveY(int x, int index)
		{
			double t, y, correction;
			double length = LineLength(index);

			if (length == 0)
				length = 1;

			t = (x - m_pts[index].X) / length;
			y = t * m_pts[index + 1].Y + (1 - t) * m_pts[index].Y;
			correction = LineLength(index) * LineLength(index) *
				(Cb(t) * m_secondDerivative[index + 1] + Cb(1 - t) * m_secondDerivative[index]) / 6;
			return (int)(y + correction);
		}

		/// <summary>
		/// Asks the ambient, when one was set, to invalidate and repaint the gallery after a
		/// property change.
		/// </summary>
		private void Refresh()
		{
			if (m_iAmbient != null)
				m_iAmbient.Repaint(RepaintFlags.Invalidate | RepaintFlags.Gallery);
		}

		#endregion

		public override string ToString()
		{
			if (designString != null)
			{
				return designString;
			}
			return "Curve";
		}

		/// <summary>
		/// Gets or sets whether the graphics device's own curve drawing is used.
		/// </summary>
		[EldevexDescription("Curve.Native"), NotifyParentProperty(true), DefaultValue(true)]
		public bool Native
		{
			get{ return native;  }
			set{ native = value; Refresh(); }
		}

		/// <summary>
		/// Gets or sets the tension of the curve.
		/// </summary>
		[NotifyParentProperty(true), EldevexDescription("Curve.Tension"), DefaultValue(0.5f)]
		public float Tension
		{
			get{ return tension;  }
			set{ tension = value; Refresh();  }
		}

		#region Data Areas

		/// <summary>
		/// Pixel position of the previous marker during the drawing pass.
		/// </summary>
		private int m_x;
		private int m_y;
		/// <summary>
		/// Next write slot in the first pass; in the second pass it counts points with values.
		/// </summary>
		private int m_count;
		private bool m_bDrawn;
		/// <summary>
		/// Point pixels with m_startIndex spare slots at each end; the three double arrays hold the
		/// spline system for the same slots.
		/// </summary>
		private Point[] m_pts;
		private double[] m_diagonal;
		private double[] m_rightSide;
		private double[] m_secondDerivative;
		/// <summary>
		/// Segment records as they are added; m_lineInfo is the array copy read while drawing.
		/// </summary>
		private ArrayList m_linesInfo;
		private int[] m_lineInfo;
		/// <summary>
		/// First slot and first data point of the run being collected.
		/// </summary>
		private int m_lastIndex;
		private int m_segmentPoint;
		/// <summary>
		/// Index of the next four-integer record to draw.
		/// </summary>
		private int m_lineInfoIndex;
		private bool m_bUseCurve;
		private bool m_bUsePath;
		private int m_startIndex;
		private int m_lastPos;
		private string designString;

		#endregion
	}
}
