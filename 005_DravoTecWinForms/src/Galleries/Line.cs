/*
 * Draws a line or step series one point per Paint call: each call joins the previous visible point
 * to the current one, then paints the previous point's marker and label, so each marker lands on
 * top of the segments that meet it. The previous position lives in instance fields, so the points
 * of a series must be painted in order, starting at the first point, which clears the started
 * flag. Hidden points are never stored as the previous position, so the line bridges over them.
 * DrawSegment and PaintPointMarker are static and are also called by Pareto with its own
 * coordinates.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// Line gallery.
	/// </summary>
	public sealed class Line : IGalleryType
	{
		/// <summary>
		/// Screen position of the last point that was not hidden; the next Paint call draws its
		/// connector from here.
		/// </summary>
		private int old_x;
		private int old_y;
		private string typeName;
		/// <summary>
		/// False until a visible point has been stored in the current series, so the first point
		/// draws no connector from coordinates left over from an earlier series.
		/// </summary>
		private bool m_started = false;
		
		#region IGalleryType Members

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int gallery)
		{
			return 1;
		}

		/// <summary>
		/// Gallery 8 gets ClipStraight on top of the flags that every other gallery value also
		/// returns.
		/// </summary>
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

		/// <summary>
		/// Highlight returns the point selection attributes used for a plain line chart.
		/// DesignString keeps arg as the name ToString reports, or null if arg is not a string.
		/// Every other attribute, and DesignString itself, yields null.
		/// </summary>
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

			if (painter.m_currentPoint == painter.m_firstPoint)
			{
				m_started = false;
			}

			// A clipped point still gets its connector when the gallery is not Gallery.Lines; for
			// Step, DrawConnector then checks the clip flags leg by leg.
			if (painter.m_bPaint &&
				((int) painter.m_clippedFlags == 0 || painter.m_attributesThis.gallery != Gallery.Lines))
			{
				DrawConnector(painter, x, y, this.old_x, this.old_y);
			}

			// In 3D view the markers are left out, but the labels are still painted.
			PaintPointMarker(painter, this.old_x, this.old_y, x, y,
				!painter.IsFlag(AttributesFlags.Show3D));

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
		/// <param name="painter">The paint context.</param>
		/// <param name="x">The current x.</param>
		/// <param name="y">The current y.</param>
		/// <param name="xPrevious">The previous x.</param>
		/// <param name="yPrevious">The previous y.</param>
		private void DrawConnector(PaintMarkBase painter, int x, int y, int xPrevious, int yPrevious)
		{
			if (!m_started)
				return;

			if (painter.m_attributesThis.gallery != Gallery.Step)
			{
				DrawSegment(painter, x, y, xPrevious, yPrevious);
				return;
			}

			// A step runs as two axis-parallel legs. Moving left, the vertical leg sits at the
			// previous x and the horizontal leg at the new y. Otherwise, the horizontal leg stays
			// at the previous y and the vertical leg sits at the new x. For example, (10,50) to
			// (30,20) draws (10,50)-(30,50) and then (30,50)-(30,20). A leg is skipped when it has
			// zero length or when the point it touches is clipped on that side.
			if (x < xPrevious)
			{
				if (yPrevious != y &&
					(painter.m_clippedFlagsLast & Outside.Right) == 0)
					DrawSegment(painter, xPrevious, y, xPrevious, yPrevious);

				if (xPrevious != x &&
					(painter.m_clippedFlags & Outside.Vertical) == 0)
					DrawSegment(painter, x, y, xPrevious, y);
			}
			else
			{
				if (xPrevious != x &&
					(painter.m_clippedFlagsLast & Outside.Vertical) == 0)
					DrawSegment(painter, x, yPrevious, xPrevious, yPrevious);

				if (yPrevious != y &&
					(painter.m_clippedFlags & Outside.Left) == 0)
					DrawSegment(painter, x, y, x, yPrevious);
			}
		}

		/// <summary>
		/// Draws one segment of the line.
		/// </summary>
		/// <param name="painter">The paint context.</param>
		/// <param name="xEnd">The end x.</param>
		/// <param name="yEnd">The end y.</param>
		/// <param name="xStart">The start x.</param>
		/// <param name="yStart">The start y.</param>
		internal static void DrawSegment(PaintMarkBase painter, int xEnd, int yEnd, int xStart, int yStart)
		{
			if(painter.IsFlag(AttributesFlags.Show3D))
			{
				// Orders the ends so that the quad is always built starting from its left end.
				if (xStart > xEnd)
				{
					AdornmentRenderer.Swap(ref xStart, ref xEnd);
					AdornmentRenderer.Swap(ref yStart, ref yEnd);
				}

				// The quad spans the series depth: vertices 0 and 1 sit at the start x,y at z and
				// at z + m_zWidth, and vertices 2 and 3 sit at the end x,y at z + m_zWidth and at
				// z.
				Point3D[] pos = new Point3D[4];
				pos[0].z = pos[3].z = painter.m_p3DMarker.z;
				pos[1].z = pos[2].z = painter.m_p3DMarker.z + painter.m_zWidth;
				pos[2].x = pos[3].x = xEnd;
				pos[2].y = pos[3].y = yEnd;
				pos[0].x = pos[1].x = xStart;
				pos[0].y = pos[1].y = yStart;

				painter.m_engine3D.Plane(
					painter.m_gx,
					pos,
					4,
					painter.m_brushFill,
					painter.m_bBorders
						? painter.m_penMarker
						: null);
			}
			else if (xEnd != xStart || yEnd != yStart)
			{
				painter.m_gx.DrawLine(painter.m_penBorder, xStart, yStart, xEnd, yEnd);
			}
		}

		/// <summary>
		/// Paints the markers and point labels of the segment ends.
		/// </summary>
		/// <param name="painter">The paint context.</param>
		/// <param name="xPrevious">The previous x.</param>
		/// <param name="yPrevious">The previous y.</param>
		/// <param name="x">The current x.</param>
		/// <param name="y">The current y.</param>
		/// <param name="drawMarkers">Whether markers are drawn.</param>
		internal static void PaintPointMarker(PaintMarkBase painter, int xPrevious, int yPrevious, int x, int y, bool drawMarkers)
		{
			// No markers or labels are painted while m_bDetecting is set.
			if( painter.m_bDetecting )
			{
				return;
			}

			// On every point but the first, the previous point's marker and label are drawn now,
			// after both of its segments. Its highlight attributes are applied first when
			// highlighting is on and that point is selected.
			if (painter.m_currentPoint != painter.m_firstPoint)
			{
				if( (painter.m_flags & (PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker)) != 0 &&
					painter.SelectPoint(painter.m_currentSeries, painter.m_previousPoint, false) )
				{
					painter.CreateGDIObjects(false);
				}

				if( !painter.m_hiddenLast &&
					(int) painter.m_clippedFlagsLast == 0 )
				{
					if (drawMarkers && painter.m_nOriginalMarkerShape != MarkerShape.None)
						painter.DrawMarker(xPrevious, yPrevious, painter.m_p3DMarker.z);

					Point3D pos;
					pos.x = xPrevious;
					pos.y = yPrevious;
					pos.z = painter.m_p3DMarker.z;
					// The label is placed at the projection of the previous point's x,y, using the
					// current point's z.
					Point pt = painter.m_engine3D.Project(ref pos);
					painter.PaintCurrentPointLabel(pt, true);
				}
			}

			// No later call follows the last point, so its own marker and label are painted here,
			// after the marker shape is restored from m_nOriginalMarkerShape.
			if( painter.m_currentPoint == painter.m_lastPoint )
			{
				painter.m_attributesThis.markerShape = painter.m_nOriginalMarkerShape;

				if( painter.SelectPoint(painter.m_currentSeries, painter.m_currentPoint, false) )
				{
					painter.CreateGDIObjects(true);
				}

				if( !painter.m_hidden &&
					(int) painter.m_clippedFlags == 0 )
				{
					if (drawMarkers && painter.m_attributesThis.markerShape != MarkerShape.None)
						painter.DrawMarker(x, y, painter.m_p3DMarker.z);

					Point pt = painter.m_engine3D.Project(ref painter.m_p3DMarker);
					painter.PaintCurrentPointLabel(pt, false);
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
