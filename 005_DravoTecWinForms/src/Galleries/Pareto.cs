/*
 * Draws each point as a bar centred in its slot and overlays a cumulative line. The line climbs
 * from the bottom to the top of the plot as the running sum reaches the series total. The running
 * sum and the previous line x are instance fields, so points must be painted in order, starting
 * with the first point, which resets the sum. Bars come from Bar.DrawBar, and the line segments
 * and markers come from Line's static helpers.
 */
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// Pareto gallery.
	/// </summary>
	public sealed class Pareto : IGalleryType
	{
		/// <summary>
		/// The x where the previous cumulative segment ended: the bar's right edge in 2D, and its
		/// left edge in 3D.
		/// </summary>
		private int old_x;
		/// <summary>
		/// Sum of the marker values of the points before the current one in this series.
		/// </summary>
		private double sum_value;
		
		#region IGalleryType Members
		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int gallery)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery)
		{
			return
				GalleryProp.NeedPen |
					GalleryProp.MustCluster|
					GalleryProp.Marker |
					GalleryProp.Axis |
					GalleryProp.No3DView |
					GalleryProp.Percentage |
					GalleryProp.AcumScale |
					GalleryProp.AcumSeries |
					GalleryProp.NoCrossTab;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter)
		{
			return null;
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint)
		{
			// Left edge of the bar, centred in its slot: an index of 100, a slot of 40 and a width
			// of 20 give x = 110.
			int x = painter.m_xyIndex + (painter.m_xyDist - painter.m_xyWidth)/2;
			int y = painter.m_xyValue;

			if(painter.m_currentPoint == painter.m_firstPoint)
			{
				sum_value = 0;
			}

			if(painter.m_bPaint)
			{
				Bar.DrawBar(painter, x, y, painter.m_xyWidth, painter.m_minYPix,
					painter.m_p3DMarker.z, painter.m_zWidth,
					Face.All);

				if(!painter.IsFlag(AttributesFlags.Show3D))
					x += painter.m_xyWidth;

				if(!painter.m_bDetecting &&
					painter.m_currentPoint != painter.m_firstPoint &&
					painter.m_dTotalSeries > 0)
				{
					// Maps running sums onto the pixels between m_minYPix and m_maxYPix in
					// proportion to the series total. With min 300, max 100, total 50, sum 20 and
					// value 10, y1 = 220 and y2 = 180. The segment is skipped on the first point
					// and when the total is not positive, which keeps the division defined.
					int y1 = painter.m_minYPix - (int)(sum_value * (painter.m_minYPix - painter.m_maxYPix)/painter.m_dTotalSeries);
					int y2 = painter.m_minYPix - (int)((sum_value + painter.m_dMarkerValue) * (painter.m_minYPix - painter.m_maxYPix)/painter.m_dTotalSeries);

					Line.DrawSegment(painter, x, y2, old_x, y1);
					Line.PaintPointMarker(painter, old_x, y1, x, y2,
						!painter.IsFlag(AttributesFlags.Show3D));
				}
			}

			// The sum is added to even when nothing is painted, so later points keep the right
			// cumulative heights.
			sum_value += painter.m_dMarkerValue;

			old_x = x;
			// Moves the position to the centre of the bar's slot, which GetPointPos then takes as
			// the point's position. The caller restores m_xyIndex before the next point.
			painter.m_xyIndex += painter.m_scaleInfo.m_xSign * painter.m_xyDist/2;
			painter.GetPointPos();

			nextSeries = 0;
			nextPoint = 1;
		}
		#endregion

		/// <summary>
		/// Returns a user friendly string for this object.
		/// </summary>
		public override string ToString()
		{
			return "Pareto";
		}
	}
}
