/*
 * Hit testing for a chart painter: from a cursor position, these methods find the axis element,
 * pane object, title or series point underneath it. HitTestSeries picks the grid cell when series
 * are drawn in separate panes, lays out that pane and applies that series' attributes. It then
 * asks the gallery to hit test, or replays the gallery's Paint with this painter. HitTestMarker
 * checks axes first, then a gallery's own hit test, then walks every point through
 * BeginLoop/EndLoop, comparing the cursor with each projected marker. If no point matches, it
 * falls back to layout objects. All methods read and change the painter's shared current series,
 * point and scale state.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    internal sealed partial class MarkPainter:PaintMarkBase
    {
        #region HitTestSeries

        /// <summary>
        /// Resolves the series under the cursor, then the point within it. Grid example: 5 visible
        /// series, depth 1, 3 columns gives 5 cells in 2 rows. On a 300x200 chart each cell is
        /// 100x100, so an offset of (250,150) lands in col 2, row 1, index 5.
        /// </summary>
        private IUIObject HitTestSeries(bool IsPosition, int x, int y)
        {
            int seriesCount;
            int columns = 0;
            int index = 0;
            SeriesAttributes seriesAttributes;
            int indexTarget;
            IGalleryType g;
            bool found;
            IGalleryTypeHitTest gi;
            IUIObject Info;
            int nextSeries, nextPoint;

            // With includeAxes false only titles can match, and only when IsPosition is false, so
            // position queries always pass through here.
            IUIObject spot = FindLayoutObject(IsPosition, x, y, false);
            if (spot != null)
                return spot;

            // Non-position queries need nothing beyond the title check.
            if (!IsPosition)
                return null;

            seriesCount = m_scaleInfo.m_seriesCount;

            // Select series
            if (m_scaleInfo.m_visibleSeriesCount > 1 &&
                ((m_scaleInfo.m_dwTypeProp & GalleryProp.OneSeries) != 0 || IsMulti(MultiFlag.Gallery)))
            {
                // The count of grid cells is the visible series count reduced by m_nDepth - 1.
                // Columns and rows are derived from it, rounding rows up.
                int visibleSeriesCount = m_scaleInfo.m_visibleSeriesCount - m_scaleInfo.m_nDepth + 1;
                columns = CalculateGridColumns();
                int rows = (visibleSeriesCount + columns - 1) / columns;
                int serieWidth = (m_scaleInfo.m_rcChart.right - m_scaleInfo.m_rcChart.left) / columns;
                int serieHeight = (m_scaleInfo.m_rcChart.bottom - m_scaleInfo.m_rcChart.top) / rows;
                int col = (x - m_scaleInfo.m_rcChart.left) / serieWidth;
                int row = (y - m_scaleInfo.m_rcChart.top) / serieHeight;
                index = row * columns + col;

                // When every series is visible, the cell index maps straight to a series by
                // multiplying by the series each cell consumes.
                if (!IsMulti(MultiFlag.Gallery) && m_scaleInfo.m_visibleSeriesCount == seriesCount)
                    m_currentSeries = index * attributesAlias.GetReqSeries();
                else
                {
                    // Walks the series in RequiredSeries steps, counting only visible ones, and
                    // stops at the visible series whose ordinal equals the cell index. With series
                    // 0 visible, series 1 hidden and series 2 visible, index 1 gives series 2.
                    int column = 0;
                    int series = 0;
                    while (series < seriesCount)
                    {
                        seriesAttributes = chartCore.GetSeriesAttributes(series);
                        if (seriesAttributes.Visible)
                        {
                            if (column >= index)
                                break;
                            column++;
                        }
                        series += seriesAttributes.RequiredSeries;
                    }
                    m_currentSeries = series;
                }

                m_firstSeries = m_lastSeries = m_currentSeries;
                // A cell past the last visible series leaves the walk at seriesCount, so an empty
                // cell hits nothing.
                if (m_currentSeries >= seriesCount)
                    return null;

                LayoutPane(columns, index, (int)attributesAlias.volume);
            }
            else
            {
                // In a single pane the whole series range from the scale info is tested, using one
                // column, no cell index and a value of 100.
                m_firstSeries = m_currentSeries = m_scaleInfo.m_firstSeries;
                m_lastSeries = m_scaleInfo.m_lastSeries;
                LayoutPane(1, -1, 100);
            }

            // Attributes and labels must be prepared before the gallery is queried, because the
            // gallery reads them through this painter.
            ApplySeriesAttributes(m_currentSeries);
            PrepareLabels(true);

            indexTarget = attributesAlias.galleryIndex;
            g = attributesAlias.galleryType;
            found = false;
            gi = g as IGalleryTypeHitTest;
            Info = null;

            if (gi != null)
            {
                if (gi.HitTest(indexTarget, this, x, y, out Info))
                    found = true;
            }
            else
            {
                // Galleries without their own hit test are found by running Paint with the
                // hit-test painter; nextSeries and nextPoint both 0 counts as a hit.
                m_bAxis = false;
                // Swap3DEngine and RestoreEngine3D bracket the Paint replay, so the painter's
                // normal 3D engine is back in place afterwards.
                Swap3DEngine();
                g.Paint(indexTarget, this, out nextSeries, out nextPoint);
                RestoreEngine3D();

                if (nextSeries == 0 && nextPoint == 0)
                    found = true;
            }

            // A hit with no object from the gallery is reported as the current series and point.
            // The flag passed is true unless the InBetween flag is set.
            if (found && Info == null)
                Info = new SeriesPointHitElement(chartCore, m_currentSeries, m_currentPoint, (m_flags & PaintMarkFlags.InBetween) == 0, hitContext);

            return Info;
        }

        #endregion

        #region FindLayoutObject

        /// <summary>
        /// Searches the X axes, then pane objects, only when includeAxes is set and the OnlyChart
        /// style is off. Titles are searched only for non-position queries, and only when
        /// ShouldSerializeTitles is true. Otherwise it returns null.
        /// </summary>
        private IUIObject FindLayoutObject(bool IsPosition, int x, int y, bool includeAxes)
        {
            IUIObject spot;
            Rectangle [] areas = m_scaleInfo.GetMarginsArray();

            if (includeAxes && !IsStyle (ChartStyles.OnlyChart))
            {
                if (null != (spot = chartCore.AxesX.FindUIObjectAt(this, areas, x, y, false)))
                    return spot;
                else if (null != (spot = chartCore.Panes.HitTestObjects(this, areas, x, y, false)))
                    return spot;
            }

            if (!IsPosition && chartCore.ShouldSerializeTitles())
            {
                IUIObject title = chartCore.Titles.HitTest(this, areas);
                if (title != null)
                    return title;
            }

            return null;
        }

        #endregion

        #region FindAxisObject

        /// <summary>
        /// Same axis-then-pane search as FindLayoutObject, but passing true as the last argument.
        /// It returns null when detect is false or the OnlyChart style is set.
        /// </summary>
        private IUIObject FindAxisObject(int x, int y, bool detect)
        {
            IUIObject spot;
            Rectangle [] areas = m_scaleInfo.GetMarginsArray();

            if (!detect || IsStyle (ChartStyles.OnlyChart))
                return null;

            if (null != (spot = chartCore.AxesX.FindUIObjectAt(this, areas, x, y, true)))
                return spot;
            else if (null != (spot = chartCore.Panes.HitTestObjects(this, areas, x, y, true)))
                return spot;

            return null;
        }

        #endregion

        #region HitTestMarker

        /// <summary>
        /// Returns the first axis object, gallery object or series point found under (x, y), else a
        /// layout object.
        /// </summary>
        private IUIObject HitTestMarker(bool IsPosition, int x, int y)
        {
            IUIObject Info;
            GlobalAttributes AllSeries;
            IGalleryTypeHitTest gi;
            int series, point;
            bool savedHit, hit;

            Info = FindAxisObject(x, y, true);
            if (Info != null)
                return Info;

            AllSeries = chartCore.AllSeries;
            gi = AllSeries.GalleryType as IGalleryTypeHitTest;
            if (gi != null)
            {
                // A false result from the gallery clears IsPosition. The point loop is then
                // skipped and the fallback checks only titles. A true result with no object still
                // walks the points.
                if (gi.HitTest(AllSeries.GalleryIndex, this, x, y, out Info))
                {
                    if (Info != null)
                        return Info;
                }
                else
                    IsPosition = false;
            }

            isStacked = attributes.stacked != Stacked.No || m_scaleInfo.m_multiStacked;
            series = point = -1;
            savedHit = false;
            hit = false;

            if (IsPosition)
            {
                bool marked = false;

                // NoDetect galleries zero the value count, so the loop never runs.
                if ((m_dwTypeProp & GalleryProp.NoDetect) != 0)
                    m_nValues = 0;

                while (m_nValues != 0)
                {
                    BeginLoop();

                    int markerSize;
                    // The tolerance is the marker size for centered marker galleries that draw a
                    // shape, 2 pixels for connected lines, else 0. A size 4 marker at (100,50)
                    // accepts x 96..104 and y 46..54.
                    if ((m_dwTypeProp & (GalleryProp.Marker | GalleryProp.Centered)) == (GalleryProp.Marker | GalleryProp.Centered)
                        && m_attributesThis.markerShape != MarkerShape.None)
                        markerSize = m_attributesThis.markerSize;
                    else if (m_bConnected)
                        markerSize = 2;
                    else
                        markerSize = 0;

                    m_bHitMarker = hit = false;

                    // Hidden points, or points with no tolerance, count as hits only for
                    // unconnected galleries.
                    if (markerSize == 0 || m_scaleInfo.m_data.IsHidden(m_currentSeries, m_currentPoint))
                        hit = !m_bConnected;
                    else
                    {
                        GetPointPos();
                        Point markerPosition = m_engine3D.Project(ref m_p3DMarker);

                        if (x > markerPosition.X + markerSize || x < markerPosition.X - markerSize ||
                            y > markerPosition.Y + markerSize || y < markerPosition.Y - markerSize)
                        {
                            // An unconnected point outside its marker box clears m_bPaint, so
                            // HitTestMark is skipped for it.
                            if (!m_bConnected)
                                m_bPaint = false;
                        }
                        else
                            m_bHitMarker = hit = true;
                    }

                    if (m_bPaint && !m_scaleInfo.m_bUseXData)
                    {
                        Rectangle rcMark;
                        m_bPaint = HitTestMark(x, y, false, out rcMark, false);
                    }

                    int nextSeries, nextPoint;
                    PaintPoints(out nextSeries, out nextPoint);

                    // When nothing is stacked, the first match wins. The break skips EndLoop for
                    // that point.
                    if (m_bHitMarker || DetectCheck())
                    {
                        if (!isStacked)
                        {
                            series = m_currentSeriesAttributes;
                            point = m_currentPoint;
                            break;
                        }

                        // Stacked points keep scanning. The saved point changes when the series
                        // changes, on a marker hit, or before any marker hit. This way later
                        // non-marker matches in the same series keep an earlier marker hit.
                        if (series != m_currentSeries || m_bHitMarker || !marked)
                        {
                            point = m_currentPoint;
                            savedHit = hit;
                        }

                        series = m_currentSeriesAttributes;
                        ResetDetect();

                        if (m_bHitMarker)
                            marked = true;
                    }

                    EndLoop(nextSeries, nextPoint);
                }
            }

            // When no point matched, axes, panes and titles are searched instead.
            if (series < 0 || point < 0)
                return FindLayoutObject(IsPosition, x, y, true);

            if (isStacked)
                hit = savedHit;

            m_attributesThis.galleryType.Reset();

            if (m_bConnected)
            {
                // For connected lines the first point always counts as a hit. Otherwise, with a
                // positive m_pointSign, the previous point is reported.
                hit = hit || m_currentPoint == m_firstPoint;
                if (!hit && m_pointSign > 0)
                    point = m_currentPoint - 1;
            }

            SeriesPointHitElement element = new SeriesPointHitElement(chartCore, series, point, hit, hitContext);
            Rectangle hitArea = Rectangle.Empty;

            if (hit)
            {
                // The hit area is centered on the most recently projected marker position.
                Point center = m_engine3D.Project(ref m_p3DMarker);
                int width, height;

                if ((m_dwTypeProp & (GalleryProp.Marker | GalleryProp.Centered)) == (GalleryProp.Marker | GalleryProp.Centered))
                    width = height = m_attributesThis.markerSize;
                else
                {
                    // Bars use half the per-series slot width by 3 pixels, swapped when
                    // horizontal. With m_xyWidth 40 and 2 series side by side, width is 10, giving
                    // a 20x6 area.
                    width = m_xyWidth / (m_scaleInfo.m_nSideBySide * 2);
                    height = 3;
                    if (m_scaleInfo.m_bHorizontal)
                        AdornmentRenderer.Swap(ref width, ref height);
                }

                hitArea = new Rectangle(center.X - width, center.Y - height, width * 2, height * 2);
            }

            element.SetHitArea(hitArea, m_dwTypeProp, (int)m_attributesThis.markerSize);
            return element;
        }

        #endregion

    }
}
