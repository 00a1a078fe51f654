/*
 * Draws chart grid lines and filled grid bands, either flat on the graphics surface or through the
 * 3D engine, and turns gallery properties into accumulation flags. DrawFrontGrids and other
 * callers go through DrawGridLineAt, which maps a value to a pixel and hands it to
 * DrawSideWallLine or DrawBackWallLine. Those methods repeat the line in every pane rectangle.
 * FillGridBand clamps a range to the axis and paints it on the walls or the floor. All of them
 * read the shared scale info, 3D engine and graphics fields.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	#region MarkPainter

	internal sealed partial class MarkPainter : PaintMarkBase
	{
		/// <summary>
		/// Rebuilds m_nAccumulate from scratch, so the if/else must stay first. Later checks only
		/// OR in extra flags: Stacked100 adds PerValue and ReplacePercentage, AcumSeries adds
		/// PerSeries, and cone or pyramid bars with Normal stacking add PerValue.
		/// </summary>
		private void ApplyGalleryProp(GalleryProp galleryProp)
		{
			m_dwTypeProp = galleryProp;
			m_bConnected = ((m_dwTypeProp & GalleryProp.Connected) != 0);
			m_bConnectedMarkers = (m_bConnected && ((m_dwTypeProp & GalleryProp.Marker) != 0));

			if ((m_dwTypeProp & (GalleryProp.Stacked | GalleryProp.Percentage)) != 0)
				m_nAccumulate = ACCUMFLAG.Accumulate;
			else
				m_nAccumulate = ACCUMFLAG.None;

			if ((m_attributesThis != null && m_attributesThis.stacked == Stacked.Stacked100) || attributes.stacked == Stacked.Stacked100)
			{
				m_nAccumulate |= (ACCUMFLAG.PerValue | ACCUMFLAG.ReplacePercentage);
			}

			if ((m_dwTypeProp & GalleryProp.AcumSeries) != 0)
			{
				m_nAccumulate |= ACCUMFLAG.Accumulate | ACCUMFLAG.PerSeries;
			}

			if (m_attributesThis != null && m_attributesThis.stacked == Stacked.Normal && (m_attributesThis.barShape == BarShape.Cone || m_attributesThis.barShape == BarShape.Pyramid))
			{
				m_nAccumulate |= ACCUMFLAG.PerValue;
			}

			// Highlight info is only updated while a highlight mode is active.
			if (m_modeHighlight != 0)
			{
				highlightInfo.ConnectedMarkers = m_bConnectedMarkers;
			}
		}

		/// <summary>
		/// Draws each axis's zero line using the other axis's line style. When all is false, an
		/// axis is drawn only on the pass that matches its GridFront style. For example, an axis
		/// without GridFront is drawn when back is true.
		/// </summary>
		private void DrawFrontGrids(bool all, bool back)
		{
			bool frontY = (m_axisY.Style & AxisStyles.GridFront) != 0;
			if ((all || back != frontY) && m_axisY.StartsAboveZero())
			{
				DrawGridLineAt(back, 0, m_axisY, m_scaleInfo.m_bHorizontal, m_axisX.Line, true, HighlightState.Always);
			}
			if (m_scaleInfo.m_bUseXData)
			{
				bool frontX = (m_axisX.Style & AxisStyles.GridFront) != 0;
				if ((all || back != frontX) && m_axisX.StartsAboveZero())
				{
					DrawGridLineAt(back, 0, m_axisX, !m_scaleInfo.m_bHorizontal, m_axisY.Line, true, HighlightState.Always);
				}
			}
		}

		/// <summary>
		/// Returns the pixel position, or -1 when it falls outside the chart rectangle in that
		/// direction. Passing draw as false lets callers find the position without painting.
		/// Example: if left is 50 and the value maps to 40, it returns -1.
		/// </summary>
		public int DrawGridLineAt(bool back, double value, Axis axis, bool vertical, Line line, bool draw, HighlightState state)
		{
			Pen csPen = CreatePenWithDimming(line, state);
			int val = axis.ValueToPixel(value);

			if (vertical)
			{  // vertical line
				if (val < m_scaleInfo.m_rcChart.left)
					val = -1;
				else if (val > m_scaleInfo.m_rcChart.right)
					val = -1;
				else if (draw)
					DrawSideWallLine(csPen, val, back);
			}
			else
			{  // horizontal line
				if (val < m_scaleInfo.m_rcChart.top)
					val = -1;
				else if (val > m_scaleInfo.m_rcChart.bottom)
					val = -1;
				else if (draw)
					DrawBackWallLine(csPen, val, back);
			}
			csPen.Dispose();
			return val;
		}

		public void DrawBackWallLine(Pen pen, int y, bool back)
		{
			// Chooses the side edge that carries the depth line, and flips that choice when
			// m_x3DSig is negative.
			bool rightSide = (m_scaleInfo.m_x3DSig >= 0) ? back : !back;
			PaneCollection panes = m_scaleInfo.m_bHorizontal ? chartCore.Panes : null;
			foreach (Rectangle r in new PaneEnumerator(panes, m_scaleInfo))
			{
				if (!IsFlag(AttributesFlags.Show3D))
				{
					m_gx.DrawLine(pen, r.Left, y, r.Right, y);
					continue;
				}

				// A back line sits at the wall depth, and a front line sits on the opposite face:
				// 0, or m_zMax when the wall is at 0.
				int z;
				if (back)
					z = m_scaleInfo.m_zWall;
				else if (m_scaleInfo.m_zWall != 0)
					z = 0;
				else
					z = m_scaleInfo.m_zMax;

				m_engine3D.DrawLine(m_gx, pen, r.Left, y, z, r.Right - 1, y, z);

				int x = rightSide ? r.Right - 1 : r.Left;
				// Joins the wall line with a depth line running from z 0 to m_zMax.
				m_engine3D.DrawLine(m_gx, pen, x, y, 0, x, y, m_scaleInfo.m_zMax);
			}
		}

		public void DrawSideWallLine(Pen pen, int x, bool back)
		{
			PaneCollection panes = m_scaleInfo.m_bHorizontal ? null : chartCore.Panes;
			foreach (Rectangle r in new PaneEnumerator(panes, m_scaleInfo))
			{
				if (!IsFlag(AttributesFlags.Show3D))
				{
					m_gx.DrawLine(pen, x, r.Top, x, r.Bottom);
					continue;
				}

				int z;
				if (back)
					z = m_scaleInfo.m_zWall;
				else if (m_scaleInfo.m_zWall != 0)
					z = 0;
				else
					z = m_scaleInfo.m_zMax;

				m_engine3D.DrawLine(m_gx, pen, x, r.Bottom, z, x, r.Top, z);

				// Whether a floor exists decides which edge, bottom or top, carries the depth
				// line.
				bool atBottom = m_scaleInfo.HasFloor ? back : !back;
				int y = atBottom ? r.Bottom : r.Top;
				m_engine3D.DrawLine(m_gx, pen, x, y, 0, x, y, m_scaleInfo.m_zMax);
			}
		}

		public void FillGridBand(Brush brush, Color color, double from, double to, Axis axis)
		{
			double min, max;
			axis.GetScaledRange(out min, out max, true);
			from = AdornmentRenderer.ClampValue(from, min, max);
			to = AdornmentRenderer.ClampValue(to, min, max);
			// The ends are equal when the band lies wholly outside the range, so nothing is
			// painted.
			if (from != to)
			{
				m_engine3D.SelectColor(m_gx, brush, color, BorderEffect.None);
				int yNext = axis.ValueToPixel(to);
				int yPrev = axis.ValueToPixel(from) - 1;
				if (axis.IsHorizontal(m_scaleInfo))
					PaintWalls(brush, yNext, yPrev);
				else
					DrawFloor(brush, yNext, yPrev);
			}
		}

		private void DrawFloor(Brush brush, int yNext, int yPrev)
		{
			// points is the band quad on the back wall at m_zWall. xRectPoints is the same band on
			// the side plane at m_xWall, spanning depth 0 to m_zMax.
			Point3D[] points = new Point3D[4];
			Point3D[] xRectPoints = new Point3D[4];

			points[0].z = points[1].z = points[2].z = points[3].z = m_scaleInfo.m_zWall;
			xRectPoints[0].x = xRectPoints[1].x = xRectPoints[2].x = xRectPoints[3].x = m_scaleInfo.m_xWall;
			xRectPoints[1].z = xRectPoints[2].z = 0;
			xRectPoints[0].z = xRectPoints[3].z = m_scaleInfo.m_zMax;
			xRectPoints[0].y = xRectPoints[1].y = points[0].y = points[1].y = yNext;
			xRectPoints[2].y = xRectPoints[3].y = points[2].y = points[3].y = yPrev;

			Pen brushPen = new Pen(brush);
			try
			{
				PaneCollection panes = m_scaleInfo.m_bHorizontal ? chartCore.Panes : null;
				foreach (Rectangle r in new PaneEnumerator(panes, m_scaleInfo))
				{
					// Insets the band by one pixel inside each pane's left and right edges.
					points[0].x = points[3].x = r.Left + 1;
					points[1].x = points[2].x = r.Right - 1;

					m_engine3D.Polygon3D(m_gx, points, 4, brush, brushPen);
				}
			}
			finally
			{
				brushPen.Dispose();
			}

			// The side plane is only painted in 3D.
			if (IsFlag(AttributesFlags.Show3D))
				m_engine3D.Plane(m_gx, xRectPoints, 4, brush, null);
		}
	}
	#endregion
}
