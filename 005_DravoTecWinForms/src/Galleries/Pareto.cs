using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// Pareto gallery.
	/// </summary>
	public sealed class Pareto : IGalleryType
	{
		private int old_x;
		private double sum_value;
		
		#region IGalleryType Members
		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int A_0)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int A_0)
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

		object IGalleryType.GetAttr(int A_0, GalleryAttribute A_1, object A_2, PaintMarkBase A_3)
		{
			return null;
		}

		void IGalleryType.Paint(int A_0, PaintMarkBase A_1, out int A_2, out int A_3)
		{
			// Centres within the point slot, then shifts right by the bar width in 2D so the
			// cumulative line starts at the bar's right edge.
			int x = A_1.m_xyIndex + (A_1.m_xyDist - A_1.m_xyWidth)/2;
			int y = A_1.m_xyValue;

			if(A_1.m_currentPoint == A_1.m_firstPoint)
			{
				sum_value = 0;
			}

			if(A_1.m_bPaint)
			{
				Bar.DrawBar(A_1, x, y, A_1.m_xyWidth, A_1.m_minYPix,
					A_1.m_p3DMarker.z, A_1.m_zWidth,
					Face.All);

				if(!A_1.IsFlag(AttributesFlags.Show3D))
					x += A_1.m_xyWidth;

				// Skipped when the total is zero or less to avoid dividing by it, and on the first
				// point, which has no previous end.
				if(!A_1.m_bDetecting &&
					A_1.m_currentPoint != A_1.m_firstPoint &&
					A_1.m_dTotalSeries > 0)
				{
					// Cumulative share mapped to pixels: with a total of 200, running sum 50 and a
					// 400-pixel range, y1 sits 100 pixels above the minimum.
					int y1 = A_1.m_minYPix - (int)(sum_value * (A_1.m_minYPix - A_1.m_maxYPix)/A_1.m_dTotalSeries);
					int y2 = A_1.m_minYPix - (int)((sum_value + A_1.m_dMarkerValue) * (A_1.m_minYPix - A_1.m_maxYPix)/A_1.m_dTotalSeries);

					Line.DrawSegment(A_1, x, y2, old_x, y1);
					Line.PaintPointMarker(A_1, old_x, y1, x, y2,
						!A_1.IsFlag(AttributesFlags.Show3D));
				}
			}

			// The running sum grows even while not painting so later segments stay correct.
			sum_value += A_1.m_dMarkerValue;

			old_x = x;
			// Moves the position to the centre of the bar's slot, which GetPointPos then takes as
			// the point's position. The caller restores m_xyIndex before the next point.
			A_1.m_xyIndex += A_1.m_scaleInfo.m_xSign * A_1.m_xyDist/2;
			A_1.GetPointPos();

			A_2 = 0;
			A_3 = 1;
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
