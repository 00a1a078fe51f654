/*
 * Paints every chart mark by stepping through series and points, one paint step per pass, until a
 * countdown of remaining values reaches zero. PaintMarks saves the graphics clip and drives each
 * pass: BeginLoop, CreateGDIObjects, PaintPoints, then EndLoop. PaintPoints works out whether the
 * value lies outside the axis range and clips the segment from the previous pixel position. It
 * then hands the point to the current gallery type, which reports how to advance. EndLoop uses
 * that report to move to the next series or point, and ResolveClusterSide updates the stack
 * accumulators and the cluster or side-by-side slot whenever a group of series is used up.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
	internal sealed partial class MarkPainter : PaintMarkBase {
		/// <summary>
		/// Moves to the next series or point after one has been painted. nextSeries steps series first
		/// and wraps to the next point; nextPoint steps points first and then moves to the next series.
		/// </summary>
		public override void EndLoop(Int32 nextSeries, Int32 nextPoint) {
			m_previousSeries = m_currentSeries;
			m_previousPoint = m_currentPoint;

			// Series-first stepping moves in the m_seriesSign direction. At the last series it
			// wraps to the first series and advances the point.
			if (nextSeries != 0) {
				Boolean bPointChanged = false;
				Int32 nCluster = m_nCluster;

				while (true) {
					Int32 nSeries = m_currentSeries;
					Boolean bSeriesChanged = false;

					if (m_currentSeries != m_lastSeries) {
						bSeriesChanged = true;
						m_currentSeries += m_seriesSign;
					} else {
						m_currentSeries = m_firstSeries;
						if (m_currentPoint != m_lastPoint) {
							bPointChanged = true;
							ResolveClusterSide(nSeries);
							// Cluster and side slots restart at the end that matches the
							// direction: 0 when going forward, or the highest index when going
							// backward.
							m_nCluster = m_seriesSign > 0 ? 0 : m_nDepth - 1;
							m_nSide = m_seriesSign > 0 ? 0 : m_nSideBySide - 1;
							m_currentPoint += m_pointSign;
							m_nThisCluster = GetReqSeries(m_currentSeries);
						}
					}

					SeriesAttributes at = chartCore.GetSeriesAttributes(m_currentSeries);
					Boolean bVisible = at.Visible;
					Gallery gallery = at.Gallery;

					if (!bVisible && (IsMulti(MultiFlag.Visible) || panes != null))
						continue;

					if (bSeriesChanged)
						ResolveClusterSide(nSeries);

					Boolean bDone;
					// With a single gallery, the first acceptable series ends the search. With
					// mixed galleries, the search stops at a series of the same gallery whose
					// cluster index equals the one saved on entry.
					if (!IsMulti(MultiFlag.Gallery))
						bDone = true;
					else if (m_attributesThis.gallery != gallery)
						bDone = false;
					else
						bDone = nCluster == m_nCluster;

					if (bDone)
						break;

					// At the last point, with no move to a new point, the point resets to the
					// first point and the search stops.
					if (!bPointChanged && m_currentPoint == m_lastPoint) {
						m_currentPoint = m_firstPoint;
						break;
					}
				}
			}

			// Point-first stepping walks the points. After the last point it returns to the first
			// point and moves to the next series, passing over hidden series but never beyond the
			// last series.
			if (nextPoint != 0) {
				if (m_currentPoint != m_lastPoint) {
					m_currentPoint += m_pointSign;
				} else if (m_currentSeries != m_lastSeries) {
					m_currentPoint = m_firstPoint;
					Int32 nSeries = m_currentSeries;
					Boolean bVisible;

					do {
						m_currentSeries += m_seriesSign;
						bVisible = chartCore.IsSeriesVisible(m_currentSeries);
					} while (m_currentSeries != m_lastSeries && (IsMulti(MultiFlag.Visible) || panes != null) && !bVisible);

					ResolveClusterSide(nSeries);
				}
			}

			// PaintMarks keeps looping until this count reaches zero, so each pass consumes one
			// value.
			m_nValues--;
			m_attributesThis.markerShape = m_nOriginalMarkerShape;
			m_gx.CurrentObject = null;
		}

		/// <summary>
		/// The argument is the series index that was current before stepping. Slot changes happen
		/// only when m_nThisCluster, the number of series left in the current group, drops to zero.
		/// </summary>
		private void ResolveClusterSide(Int32 nPoint) {
			m_nThisCluster--;
			if (m_nThisCluster != 0)
				return;

			SeriesAttributes atPrevious = chartCore.GetSeriesAttributes(nPoint);
			Gallery galleryPrevious = atPrevious.Gallery;
			GalleryProp pPrevious = atPrevious.TypeProp;

			SeriesAttributes atCurrent = chartCore.GetSeriesAttributes(m_currentSeries);
			Gallery galleryCurrent = atCurrent.Gallery;
			GalleryProp pCurrent = atCurrent.TypeProp;

			Boolean bNewStack;
			if (!m_scaleInfo.m_multiStacked) {
				bNewStack = m_attributesThis.stacked == Stacked.No;
			} else {
				// Under multi-stacking, a new stack starts when either series of the pair cannot
				// stack or the two galleries differ. The check uses whichever series comes first
				// in the walking direction.
				Boolean bCurrentStacked = chartCore.GetSeriesAttributes(m_currentSeries).Stacked && (pCurrent & GalleryProp.Stacked) != 0;
				if (m_seriesSign >= 0) {
					bNewStack = !bCurrentStacked || (pPrevious & GalleryProp.Stacked) == 0 || galleryPrevious != galleryCurrent;
				} else {
					Boolean bPreviousStacked = chartCore.GetSeriesAttributes(nPoint).Stacked && (pPrevious & GalleryProp.Stacked) != 0;
					bNewStack = !bPreviousStacked || (pCurrent & GalleryProp.Stacked) == 0 || galleryPrevious != galleryCurrent;
				}
			}

			if (bNewStack) {
				m_dAcumMax = 0;
				m_dAcumMin = 0;
			}

			// The countdown reloads from the new series even when the stack continues, so the next
			// group boundary is still found.
			m_nThisCluster = atCurrent.RequiredSeries;

			if (!bNewStack)
				return;

			if (IsFlag(AttributesFlags.Cluster)) {
				// The cluster wraps around. For example, with depth 3 and a forward sign, cluster
				// 2 becomes 3 and then wraps to 0.
				m_nCluster += m_seriesSign;

				Boolean bWrapped;
				if (m_seriesSign > 0)
					bWrapped = m_nCluster >= m_nDepth;
				else
					bWrapped = m_seriesSign < 0 && m_nCluster < 0;

				if (bWrapped)
					m_nCluster = m_seriesSign > 0 ? 0 : m_nDepth - 1;
				return;
			}

			// In mixed galleries, the side slot moves only after a series whose gallery paints
			// side by side.
			if (IsMulti(MultiFlag.Gallery) && (pPrevious & GalleryProp.SideBySide) == 0)
				return;

			m_nSide += m_seriesSign;

			Boolean bSideWrapped;
			if (m_seriesSign > 0)
				bSideWrapped = m_nSide >= m_nSideBySide;
			else
				bSideWrapped = m_seriesSign < 0 && m_nSide < 0;

			if (bSideWrapped)
				m_nSide = m_seriesSign > 0 ? 0 : m_nSideBySide - 1;
		}

		private void SetClipRegion(Rectangle r) {
			if (m_regionClip != null) {
				m_regionClip.Dispose();
			}

			// The rectangle grows by the 3D depth offset, upward and to the right. For example,
			// (10,20,100,50) with an offset of 5 becomes (10,15,105,55).
			r.Width += m_scaleInfo.m_zDesp;
			r.Height += m_scaleInfo.m_zDesp;
			r.Y -= m_scaleInfo.m_zDesp;

			m_regionClip = new Region(r);

		}

		/// <summary>
		/// Realiza el dibujo
		/// </summary>
		public void PaintMarks() {
			Int32 nextSeries;
			Int32 nextPoint;

			m_bDetecting = false;

			m_regionFull = m_gx.Clip;
			SetClipRegion(new Rectangle(m_rcChart.X, m_rcChart.Y, m_rcChart.Width, m_rcChart.Height));

			// GDI objects alone are requested when no highlight mode is active.
			Boolean bCreateGDIOnly = m_modeHighlight == Internal.Highlight.HighlightModes.None;

			while (m_nValues != 0) {
				BeginLoop();
				CreateGDIObjects(bCreateGDIOnly);
				PaintPoints(out nextSeries, out nextPoint);
				EndLoop(nextSeries, nextPoint);
			}

			// Labels are drawn once after all marks, so they appear on top of them.
			if (m_labelRenderer != null)
				m_labelRenderer.Draw(m_gx, m_bConnected);

			m_gx.Clip = m_regionFull;

			if (m_regionFull != null)
				m_regionFull.Dispose();

			m_regionClip.Dispose();
			m_regionClip = null;
			m_regionFull = null;

			m_gx.CurrentObject = null;
		}

		public void PaintPoints(out int nextSeries, out Int32 nextPoint) {
			Outside outside = Outside.None;
			Int32 nmh = 0;
			Point[] aPoints = new Point[3];
			Int32 prev;

			if (!m_hidden) {
				Double d;

				// The small tolerance stops percentage values that sit exactly on the axis limit
				// from counting as outside.
				if ((m_nAccumulate & ACCUMFLAG.ReplacePercentage) != 0)
					d = 0.0001;
				else
					d = 0;

				if (m_dValue + d < m_minY)
					outside |= m_axisY.PixelsPerUnit < 0 ? Outside.Down : Outside.Up;

				if (m_dValue > m_maxY + d)
					outside |= m_axisY.PixelsPerUnit < 0 ? Outside.Up : Outside.Down;

				if (m_scaleInfo.m_bUseXData) {
					Double x = m_scaleInfo.m_data.X[m_currentSeries, m_currentPoint];
					if (x < m_minX)
						outside |= m_axisX.PixelsPerUnit < 0 ? Outside.Right : Outside.Left;
					if (x > m_maxX)
						outside |= m_axisX.PixelsPerUnit < 0 ? Outside.Left : Outside.Right;
				}

				if ((m_dwTypeProp & GalleryProp.NoClip) == 0) {
					RECT r1 = new RECT(m_minXPix, m_minYPix, m_maxXPix, m_maxYPix);
					RECT r2 = new RECT(m_xyLastIndex, m_xyLastValue, m_xyIndex, m_xyValue);

					// A real line segment is clipped only for connected, unstacked, non-straight
					// galleries, from the second point on, when the previous point was visible.
					Boolean bLine = m_bConnected && m_currentPoint != m_firstPoint && m_attributesThis.stacked == Stacked.No && !m_scaleInfo.m_multiStacked && (m_dwTypeProp & GalleryProp.ClipStraight) == 0 && !m_hiddenLast;

					ClipSegmentToRect(ref r1, ref r2, (Int32)m_scaleInfo.m_xSign, (Int32)m_scaleInfo.m_ySign, bLine, m_scaleInfo.m_bUseXData, outside, m_clippedFlags, ref aPoints, ref nmh);
				}
			}

			// The unclipped position is saved so the next point's segment starts from the true
			// previous position, not from a clipped one.
			m_xyLastValue = m_xyValue;
			m_xyLastIndex = m_xyIndex;

			m_clippedFlagsLast = m_clippedFlags;
			prev = m_firstPoint;

			// Clipping produced extra points. Each extra point is painted as a pseudo-point:
			// m_dValue is set to MaxValue and the point range is widened by one step.
			if (nmh > 1) {
				Double d = m_dValue;
				m_dValue = double.MaxValue;
				Int32 nLast = m_lastPoint;

				m_lastPoint += m_lastPoint > m_firstPoint ? 1 : -1;

				Boolean bPaint = m_bPaint;
				m_bPaint = m_bPaint && (m_clippedFlags & Outside.Horizontal) == 0;

				m_xyIndex = aPoints[0].X;
				m_xyValue = aPoints[0].Y;

				GetPointPos();

				Int32 nSegment, nSegmentPossible;
				PaintGallery(out nSegment, out nSegmentPossible);

				m_firstPoint += m_lastPoint > m_firstPoint ? -1 : 1;

				m_bPaint = bPaint;

				m_clippedFlagsLast = Outside.Up;
				m_hiddenLast = m_hidden;

				if (nmh > 2) {
					m_clippedFlags = Outside.None;
					m_xyIndex = aPoints[1].X;
					m_xyValue = aPoints[1].Y;
					GetPointPos();
					PaintGallery(out nSegment, out nSegmentPossible);
				}

				m_dValue = d;
				m_lastPoint = nLast;
			}

			// The current point is drawn at the last clipped position. With no clipped points and
			// an outside value, painting is turned off.
			if (nmh > 0) {
				m_xyIndex = aPoints[nmh - 1].X;
				m_xyValue = aPoints[nmh - 1].Y;
			} else if (outside != Outside.None && (m_dwTypeProp & GalleryProp.NoClip) == 0) {
				m_bPaint = false;
			}

			m_clippedFlags = outside;

			Boolean bMarker = IsStyle(ChartStyles.PaintMarker) && !m_bDetecting && !m_hidden;

			GetPointPos();

			if (bMarker) {
				Point ptMouse = m_engine3D.Project(ref m_p3DMarker);
				PaintMarkerEventArgs pmea = new PaintMarkerEventArgs(m_gx.Graphics, m_currentSeries, m_currentPoint, ptMouse);
				chartCore.OnPrePaintMarker(pmea);
				// A handler that sets Handled stops the gallery from painting this marker, and the
				// current point's label is skipped too.
				if (pmea.Handled)
					m_bPaint = false;
			}

			PaintGallery(out nextSeries, out nextPoint);

			m_firstPoint = prev;
			m_hiddenLast = m_hidden;
			m_xyIndex = m_xyLastIndex;
			m_xyValue = m_xyLastValue;

			Point p = m_engine3D.Project(ref m_p3DMarker);

			if (!m_bConnected && !m_hidden && m_bPaint)
				PaintCurrentPointLabel(p, false);

			if (bMarker)
				chartCore.OnPaintMarker(new PaintMarkerEventArgs(m_gx.Graphics, m_currentSeries, m_currentPoint, p));
		}

		private void PaintGallery(out Int32 nextSeries, out Int32 nextPoint) {

			// The gallery type paints the point and reports the series and point steps that
			// EndLoop takes next.
			m_attributesThis.galleryType.Paint(m_attributesThis.galleryIndex, this, out nextSeries, out nextPoint);

			m_bFirst = false;
		}

		/// <summary>
		/// Near and Far swap; Center comes back unchanged.
		/// </summary>
		private static StringAlignment FlipAlignment(StringAlignment sa) {
			if (sa == StringAlignment.Near)
				sa = StringAlignment.Far;
			else if (sa == StringAlignment.Far)
				sa = StringAlignment.Near;

			return sa;
		}

	}
}
