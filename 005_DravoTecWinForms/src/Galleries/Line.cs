using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// Line gallery.
	/// </summary>
	public sealed class Line : IGalleryType
	{
		private int old_x;
		private int old_y;
		private string typeName;
		private bool m_started = false;
		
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
			switch(gallery)
			{
			case 8:
				return GalleryProp.NeedPen |
					GalleryProp.Connected|
					GalleryProp.Horz |
					GalleryProp.Marker |
					GalleryProp.XY |
					GalleryProp.Centered |
					GalleryProp.Axis |
					GalleryProp.ClipStraight;
			default:
				return GalleryProp.NeedPen |
					GalleryProp.Connected|
					GalleryProp.Horz |
					GalleryProp.Marker |
					GalleryProp.XY |
					GalleryProp.Centered |
					GalleryProp.Axis;
			}
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter)
		{
			switch(attr)
			{
			case GalleryAttribute.Highlight:
				return Chart.SelectPointAttributes(Gallery.Lines, arg);
			case GalleryAttribute.DesignString:
				this.typeName = arg as string;
				break;
			case GalleryAttribute.NumSeriesPaint:
				break;
			}
			return null;
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint)
		{
			int x = painter.m_p3DMarker.x;
			int y = painter.m_p3DMarker.y;

			// Restarting on the first point keeps a new series from joining to the previous
			// series' last point.
			if (painter.m_currentPoint == painter.m_firstPoint)
			{
				m_started = false;
			}

			// A clipped point still connects unless the gallery is plain Lines.
			if (painter.m_bPaint &&
				((int) painter.m_clippedFlags == 0 || painter.m_attributesThis.gallery != Gallery.Lines))
			{
				DrawConnector(painter, x, y, this.old_x, this.old_y);
			}

			PaintPointMarker(painter, this.old_x, this.old_y, x, y,
				!painter.IsFlag(AttributesFlags.Show3D));

			// Hidden points do not become the anchor, so the next visible point joins to the last
			// visible one across the gap.
			if (!painter.m_hidden)
			{
				this.old_x = x;
				this.old_y = y;
				m_started = true;
			}

			nextSeries = 0;
			nextPoint = 1;
		}

		/// <summary>
		/// Draws the connection between the current point and the previous one.
		/// </summary>
		/// <param name="A_0">The paint context.</param>
		/// <param name="A_1">The current x.</param>
		/// <param name="A_2">The current y.</param>
		/// <param name="A_3">The previous x.</param>
		/// <param name="A_4">The previous y.</param>
		private void DrawConnector(PaintMarkBase A_0, int A_1, int A_2, int A_3, int A_4)
		{
			// The first painted point of a series has no predecessor, so nothing is joined until
			// one visible point has been stored.
			if (!m_started)
				return;

			if (A_0.m_attributesThis.gallery != Gallery.Step)
			{
				DrawSegment(A_0, A_1, A_2, A_3, A_4);
				return;
			}

			// Step lines are drawn as two axis-aligned legs; the order and clip tests depend on
			// whether x runs backwards (current left of previous) or forwards.
			if (A_1 < A_3)
			{
				// Backwards: the vertical leg sits at the previous x, skipped when y is unchanged
				// or the previous point was clipped past the right edge.
				if (A_4 != A_2 &&
					(A_0.m_clippedFlagsLast & Outside.Right) == 0)
					DrawSegment(A_0, A_3, A_2, A_3, A_4);

				if (A_3 != A_1 &&
					(A_0.m_clippedFlags & Outside.Vertical) == 0)
					DrawSegment(A_0, A_1, A_2, A_3, A_2);
			}
			else
			{
				// Forwards: the horizontal leg stays at the previous y, then the vertical leg
				// rises at the current x unless that point is clipped past the left edge.
				if (A_3 != A_1 &&
					(A_0.m_clippedFlagsLast & Outside.Vertical) == 0)
					DrawSegment(A_0, A_1, A_4, A_3, A_4);

				if (A_4 != A_2 &&
					(A_0.m_clippedFlags & Outside.Left) == 0)
					DrawSegment(A_0, A_1, A_2, A_1, A_4);
			}
		}

		/// <summary>
		/// Draws one segment of the line.
		/// </summary>
		/// <param name="A_0">The paint context.</param>
		/// <param name="A_1">The end x.</param>
		/// <param name="A_2">The end y.</param>
		/// <param name="A_3">The start x.</param>
		/// <param name="A_4">The start y.</param>
		internal static void DrawSegment(PaintMarkBase A_0, int A_1, int A_2, int A_3, int A_4)
		{
			if(A_0.IsFlag(AttributesFlags.Show3D))
			{
				// The 3D plane is built left to right, so both ends are swapped together to keep
				// each x paired with its own y.
				if (A_3 > A_1)
				{
					AdornmentRenderer.Swap(ref A_3, ref A_1);
					AdornmentRenderer.Swap(ref A_4, ref A_2);
				}

				Point3D[] pos = new Point3D[4];
				pos[0].z = pos[3].z = A_0.m_p3DMarker.z;
				pos[1].z = pos[2].z = A_0.m_p3DMarker.z + A_0.m_zWidth;
				pos[2].x = pos[3].x = A_1;
				pos[2].y = pos[3].y = A_2;
				pos[0].x = pos[1].x = A_3;
				pos[0].y = pos[1].y = A_4;

				A_0.m_engine3D.Plane(
					A_0.m_gx,
					pos,
					4,
					A_0.m_brushFill,
					A_0.m_bBorders
						? A_0.m_penMarker
						: null);
			}
			else if (A_1 != A_3 || A_2 != A_4)
			{
				A_0.m_gx.DrawLine(A_0.m_penBorder, A_3, A_4, A_1, A_2);
			}
		}

		/// <summary>
		/// Paints the markers and point labels of the segment ends.
		/// </summary>
		/// <param name="A_0">The paint context.</param>
		/// <param name="A_1">The previous x.</param>
		/// <param name="A_2">The previous y.</param>
		/// <param name="A_3">The current x.</param>
		/// <param name="A_4">The current y.</param>
		/// <param name="A_5">Whether markers are drawn.</param>
		internal static void PaintPointMarker(PaintMarkBase A_0, int A_1, int A_2, int A_3, int A_4, bool A_5)
		{
			if( A_0.m_bDetecting )
			{
				return;
			}

			// Markers and labels for a point are drawn one call late, together with the following
			// segment, so they sit above the line; the last point is finished in the same call.
			if (A_0.m_currentPoint != A_0.m_firstPoint)
			{
				if( (A_0.m_flags & (PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker)) != 0 &&
					A_0.SelectPoint(A_0.m_currentSeries, A_0.m_previousPoint, false) )
				{
					A_0.CreateGDIObjects(false);
				}

				if( !A_0.m_hiddenLast &&
					(int) A_0.m_clippedFlagsLast == 0 )
				{
					if (A_5 && A_0.m_nOriginalMarkerShape != MarkerShape.None)
						A_0.DrawMarker(A_1, A_2, A_0.m_p3DMarker.z);

					Point3D pos;
					pos.x = A_1;
					pos.y = A_2;
					pos.z = A_0.m_p3DMarker.z;
					Point pt = A_0.m_engine3D.Project(ref pos);
					A_0.PaintCurrentPointLabel(pt, true);
				}
			}

			if( A_0.m_currentPoint == A_0.m_lastPoint )
			{
				// The marker shape is restored before the last point is drawn, since highlighting
				// may have changed it.
				A_0.m_attributesThis.markerShape = A_0.m_nOriginalMarkerShape;

				if( A_0.SelectPoint(A_0.m_currentSeries, A_0.m_currentPoint, false) )
				{
					A_0.CreateGDIObjects(true);
				}

				if( !A_0.m_hidden &&
					(int) A_0.m_clippedFlags == 0 )
				{
					if (A_5 && A_0.m_attributesThis.markerShape != MarkerShape.None)
						A_0.DrawMarker(A_3, A_4, A_0.m_p3DMarker.z);

					Point pt = A_0.m_engine3D.Project(ref A_0.m_p3DMarker);
					A_0.PaintCurrentPointLabel(pt, false);
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns a user friendly string for this object.
		/// </summary>
		public override string ToString()
		{
			return this.typeName != null
				? this.typeName
				: "Line";
		}
	}
}
