/*
 * Sets up and tears down the state for one pass over chart marks, and decides how each mark is
 * highlighted or dimmed. PrepareMarks clones the attributes into a working copy and resets the
 * cursors and caches. On an axis pass it also works out the first and last series and point from
 * the scale info, allowing for scrolling, an inverted X axis and reversed detection passes.
 * BeginLoop is then called once per mark to select the series and point, decide whether a marker
 * shows and compute pixel positions. ReleaseResources disposes what the pass created and ends the
 * 3D paint that PrepareMarks began.
 */
namespace DravoTec.WinForms
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using DravoTec.WinForms.Internal;
    using DravoTec.WinForms.Internal.Highlight;

    internal sealed partial class MarkPainter : PaintMarkBase
    {
        /// <summary>
        /// Without an axis, returns true right after setting the full range 0..m_nNumMark-1 and
        /// skips the rest of the setup. With an axis, returns false when there are no marks or no
        /// visible series, and otherwise returns whether any values are visible.
        /// </summary>
        public bool PrepareMarks(bool axis)
        {
            int visiblePoints = 0;

            if (m_engine3D != null)
                m_engine3D.BeginPaint();

            // Later changes to colors and marker shape (ApplyHighlight, BeginLoop) are made on
            // this clone through m_attributesThis, and paintAttributes refers to the same object.
            AttributesBase attr = this.attributes.Clone();
            m_attributesThis = attr;
            this.paintAttributes = attr;

            // Any highlight mode adds the per-point color flag, because dimming changes colors
            // point by point; BeginLoop copies globalMultiMask into m_dwMultiMask for each mark.
            if (m_modeHighlight != HighlightModes.None)
                this.globalMultiMask |= MultiFlag.Color;

            this.ApplyGalleryProp(this.attributes.typeProp);
            m_bAxis = axis;
            m_rcChart = (Rectangle)m_scaleInfo.m_rcChart;
            m_rcThisPane = m_rcChart;
            m_bFirst = true;
            // -1 never matches a real index, so the first BeginLoop treats the series as new and
            // configures it.
            m_previousSeries = m_previousPoint = -1;

            if (!axis)
            {
                m_firstSeries = m_scaleInfo.m_firstSeries;
                m_lastSeries = m_scaleInfo.m_lastSeries;
                m_firstPoint = 0;
                m_lastPoint = m_scaleInfo.m_nNumMark - 1;
                m_pointSign = 1;
                m_seriesSign = 1;
                return true;
            }

            if (m_scaleInfo.m_nNumMark == 0 || m_scaleInfo.m_visibleSeriesCount == 0)
                return false;

            // Caps the visible count by the points left after scrolling. Example: 10 marks, 25
            // points, scroll 20 gives min(10, 5) = 5; with an inverted axis, min(10, 45) = 10.
            visiblePoints = Math.Min(m_scaleInfo.m_nNumMark,
                                     this.chartCore.AxisX.Inverted ? m_scaleInfo.m_pointCount + m_scaleInfo.m_nScrollPos
                                                                              : m_scaleInfo.m_pointCount - m_scaleInfo.m_nScrollPos);
            m_firstSeries = m_scaleInfo.m_firstSeries;
            m_lastSeries = m_scaleInfo.m_lastSeries;
            // Clamps to the last visible slot and then adds the scroll offset: with first 0, last
            // 9, visiblePoints 5 and scroll 20, the range becomes 20..24.
            m_firstPoint = Math.Min(m_scaleInfo.m_firstPoint, visiblePoints - 1) + m_scaleInfo.m_nScrollPos;
            m_lastPoint = Math.Min(m_scaleInfo.m_lastPoint, visiblePoints - 1) + m_scaleInfo.m_nScrollPos;

            if (this.chartCore.AxisX.Inverted)
            {
                // On an inverted axis the range moves by the points not shown. Example: 25 points
                // with 10 visible shifts both ends by 15.
                m_firstPoint += m_scaleInfo.m_pointCount - visiblePoints;
                m_lastPoint += m_scaleInfo.m_pointCount - visiblePoints;
            }

            m_pointSign = m_scaleInfo.m_pointSign;
            m_seriesSign = m_scaleInfo.m_seriesSign;

            // A detecting pass runs in the opposite order: the point range is always reversed, and
            // the series range only when the chart is neither stacked nor multi-stacked.
            if (m_bDetecting)
            {
                AdornmentRenderer.Swap(ref m_firstPoint, ref m_lastPoint);
                m_pointSign = -m_pointSign;

                if (m_attributesThis.stacked == Stacked.No && !m_scaleInfo.m_multiStacked)
                {
                    m_seriesSign = -m_seriesSign;
                    AdornmentRenderer.Swap(ref m_firstSeries, ref m_lastSeries);
                }
            }

            // Cluster and side counters start at 0 when series run forward and at their last index
            // when they run backward, matching m_seriesSign.
            m_nCluster = m_seriesSign > 0 ? 0 : m_nDepth - 1;
            m_nSide = m_seriesSign > 0 ? 0 : m_nSideBySide - 1;
            m_nThisCluster = GetReqSeries(m_firstSeries);

            if (this.pointMarks != null)
            {
                for (int i = 0; i < this.pointMarks.Length; i++)
                {
                    // Same start rule per pane, taken from that pane's own depth and side-by-side
                    // counts; pointMarks[i] pairs with m_paneInfo[i].
                    this.pointMarks[i].cluster = m_seriesSign > 0 ? 0 : m_scaleInfo.m_paneInfo[i].depth - 1;
                    this.pointMarks[i].side = m_seriesSign > 0 ? 0 : m_scaleInfo.m_paneInfo[i].sideBySide - 1;
                }
            }

            m_currentSeries = m_firstSeries;
            m_currentPoint = m_firstPoint;
            m_xyValue = m_xyIndex = -1;
            m_brushClipped = new SolidBrush(Color.Gray);
            // Count of visible point and series pairs; the return value is true only when it is
            // positive.
            m_nValues = visiblePoints * m_scaleInfo.m_visibleSeriesCount;
            m_minYPix = m_scaleInfo.m_minYPix;
            m_maxYPix = m_scaleInfo.m_maxYPix;
            m_minXPix = m_scaleInfo.m_minXPix;
            m_maxXPix = m_scaleInfo.m_maxXPix;

            // The label organizer is kept only when enabled, and then it is reset for this pass;
            // ReleaseResources later disposes its labels.
            if (this.chartCore.AllSeries.PointLabels.Visible)
            {
                this.m_labelRenderer = this.chartCore.AllSeries.PointLabelOrganizer;
                if (this.m_labelRenderer.Enabled)
                    this.m_labelRenderer.Reset();
                else
                    this.m_labelRenderer = null;
            }

            // Clears the cached line, colors and hatch so values left from an earlier pass are not
            // reused.
            this.cachedLineInfo = default(LineInfo);
            this.cachedForeColor = Color.Empty;
            this.cachedBackColor = Color.Empty;
            this.cachedHatchStyle = HatchStyle.Horizontal;
            return m_nValues > 0;
        }

        /// <summary>
        /// Brushes, font, pens and label resources are freed only outside a detecting pass. The
        /// clipped brush, detection bitmap, graphics helper, cached pen and brush, and label
        /// renderer are always freed. Each field is set to null after disposal, so a second call
        /// does nothing more.
        /// </summary>
        public void ReleaseResources()
        {
            if (m_brushClipped != null)
            {
                m_brushClipped.Dispose();
                m_brushClipped = null;
            }

            if (!m_bDetecting)
            {
                if (m_brushFill != null)
                {
                    m_brushFill.Dispose();
                    m_brushFill = null;
                }

                if (m_markerFont != null)
                {
                    m_markerFont.Dispose();
                    m_markerFont = null;
                }

                if (m_penBorder != null)
                {
                    m_penBorder.Dispose();
                    m_penBorder = null;
                }

                if (m_penMarker != null)
                {
                    m_penMarker.Dispose();
                    m_penMarker = null;
                }

                if (m_udtLabels != null)
                {
                    m_udtLabels.Dispose();
                    m_udtLabels = null;
                }

                if (m_udtLabelsInvert != null)
                {
                    m_udtLabelsInvert.Dispose();
                    m_udtLabelsInvert = null;
                }
            }

            if (m_bitmapDetect != null)
            {
                m_bitmapDetect.Dispose();
                m_bitmapDetect = null;
            }

            if (m_gxUtil != null)
            {
                ((IDisposable)m_gxUtil).Dispose();
                m_gxUtil = null;
            }

            // Pairs with the BeginPaint call made in PrepareMarks.
            if (m_engine3D != null)
                m_engine3D.EndPaint();

            if (this.cachedBrush != null)
            {
                this.cachedBrush.Dispose();
                this.cachedBrush = null;
            }

            if (this.cachedPen != null)
            {
                this.cachedPen.Dispose();
                this.cachedPen = null;
            }

            if (this.m_labelRenderer != null)
            {
                this.m_labelRenderer.DisposeLabels();
                this.m_labelRenderer = null;
            }
        }

        public bool HasHighlight
        {
            get
            {
                return m_modeHighlight != HighlightModes.None;
            }
        }

        /// <summary>
        /// Stores the state in every case. Highlighted applies the manager's highlight attributes
        /// unless NoHighlightAttr is set. Dimmed changes colors only when the mode includes Dimmed.
        /// Any other state changes no attributes.
        /// </summary>
        public override void ApplyHighlight(HighlightState state)
        {
            m_highlightState = state;

            if (state == HighlightState.Highlighted)
            {
                if ((m_flags & PaintMarkFlags.NoHighlightAttr) == 0)
                    m_highlightManager.ApplyHighlight(m_attributesThis);
                return;
            }

            if ((m_modeHighlight & HighlightModes.Dimmed) != 0 && state == HighlightState.Dimmed)
            {
                m_attributesThis.color = DimmedColor(m_attributesThis.color);
                m_attributesThis.alternateColor = DimmedColor(m_attributesThis.alternateColor);
                m_attributesThis.pointLabels.textColor = DimmedColor(m_attributesThis.pointLabels.textColor);
                m_attributesThis.pointLabels.backColor = DimmedColor(m_attributesThis.pointLabels.backColor);
                m_attributesThis.pointLabels.borderColor = DimmedColor(m_attributesThis.pointLabels.borderColor);
                // Marks these colors as set per point so the dimmed values take effect for this
                // mark.
                m_attributesThis.multiMask |= MultiFlag.BorderColor | MultiFlag.Color | MultiFlag.PointLabelTextColor |
                                              MultiFlag.PointLabelBackColor | MultiFlag.PointLabelBorderColor;
            }
        }

        /// <summary>
        /// Returns true whenever the resolved state is anything other than Normal.
        /// </summary>
        public override bool DimOrHighlight(int series, int point, bool inBetween)
        {
            HighlightState state = this.ResolveHighlightState(series, point, inBetween);
            ApplyHighlight(state);
            return state != HighlightState.Normal;
        }

        /// <summary>
        /// Negative series values are special codes: -3 always gives Normal, -2 always gives
        /// Highlighted, and -1 means a point across all series. The shared highlightInfo is reused,
        /// so fields not set for a given type keep their earlier values.
        /// </summary>
        private HighlightState ResolveHighlightState(int series, int point, bool inBetween)
        {
            HighlightType type;

            if (series == -3)
                return HighlightState.Normal;

            if (series == -2)
                return HighlightState.Highlighted;

            if (series == -1)
            {
                type = HighlightType.Point;
                this.highlightInfo.Point = point;
            }
            else if (point >= 0)
            {
                type = HighlightType.SeriesPoint;
                this.highlightInfo.Series = series;
                this.highlightInfo.Point = point;
                this.highlightInfo.InBetween = inBetween;
            }
            else
            {
                type = HighlightType.Series;
                this.highlightInfo.Series = series;
            }

            return m_highlightManager.GetState(type, this.highlightInfo);
        }

        /// <summary>
        /// A color is dimmed for both Dimmed and Never states, but only when the highlight mode
        /// includes Dimmed.
        /// </summary>
        public Color ResolveColor(Color color, HighlightState state)
        {
            if ((m_modeHighlight & HighlightModes.Dimmed) != 0 &&
                (state == HighlightState.Dimmed || state == HighlightState.Never))
                color = DimmedColor(color);

            return color;
        }

        /// <summary>
        /// An empty color is returned as it is. Otherwise alpha is 96 for one-series gallery types
        /// and 32 for the rest. With NoTransparency set, the translucent color is painted onto a
        /// white pixel and the opaque result is read back.
        /// </summary>
        public override Color DimmedColor(Color color)
        {
            if (color.IsEmpty)
                return color;

            GalleryProp galleryProp = this.attributes.typeProp;
            int alpha = (galleryProp & GalleryProp.OneSeries) != 0 ? 96 : 32;
            Color dimmed = AdornmentRenderer.ColorToColor(alpha, color);

            if ((galleryProp & GalleryProp.NoTransparency) == 0)
                return dimmed;

            // The 1x1 bitmap and its graphics wrapper are created on first use and kept until
            // ReleaseResources.
            if (m_bitmapDetect == null)
            {
                m_bitmapDetect = new Bitmap(1, 1);
                Graphics graphics = Graphics.FromImage(m_bitmapDetect);
                m_gxUtil = new GraphicsEx(graphics);
            }

            // The pixel is reset to white on each call so earlier blends do not pile up; the 4x4
            // fill covers the single pixel.
            m_bitmapDetect.SetPixel(0, 0, Color.White);
            Brush brush = new SolidBrush(dimmed);
            m_gxUtil.FillRectangle(brush, 0, 0, 4, 4);
            brush.Dispose();
            dimmed = m_bitmapDetect.GetPixel(0, 0);
            return dimmed;
        }

        public override AttributesBase Attributes
        {
            get
            {
                return this.attributes;
            }
        }

        /// <summary>
        /// Must run once for each mark, after PrepareMarks has set up the cursors and ranges.
        /// </summary>
        public override void BeginLoop()
        {
            m_dwMultiMask = this.globalMultiMask;
            this.pointMultiMask = MultiFlag.None;
            int series = m_currentSeries;

            // On a new series, resets clipping and hidden tracking, selects the series and
            // configures the pane owning the Y axis.
            if (m_currentSeries != m_previousSeries)
            {
                m_clippedFlags = m_clippedFlagsLast = Outside.None;
                m_hiddenCount = 0;
                int pane = m_axisY.GetOwnerPane().Index;
                series = SelectSeries(m_currentSeries);
                this.ConfigureSeriesPane(pane);
            }

            // Connected marks moving forward select the previous point, which is where the segment
            // starts. On the first point of a connected series a point is selected only when
            // highlighting is on.
            if (!m_bConnected || m_currentPoint != m_firstPoint)
                SelectPoint(series, m_bConnected && m_pointSign > 0 ? m_currentPoint - 1 : m_currentPoint, true);
            else if ((m_modeHighlight & HighlightModes.On) != 0)
                SelectPoint(series, m_currentPoint, true);

            // Saved because the code below may set markerShape to None for this mark.
            m_nOriginalMarkerShape = m_attributesThis.markerShape;
            int pointIndex = m_currentPoint;
            int step;

            // A positive step marks every step-th point, and 0 counts as 1. A negative step adds
            // step-1 to the index as an offset. Example, step 3 and not connected: points 2, 5, 8
            // get markers; step -3 gives points 0, 3, 6.
            if (m_attributesThis.markerStep >= 0)
            {
                step = Math.Max((int)m_attributesThis.markerStep, 1);
            }
            else
            {
                step = -m_attributesThis.markerStep;
                pointIndex += step - 1;
            }

            if (m_bConnected)
            {
                // Connected marks also lose their marker while clipped. With step 3, points 0, 3,
                // 6 keep it.
                if (m_clippedFlags != Outside.None || pointIndex % step != 0)
                    m_attributesThis.markerShape = MarkerShape.None;
            }
            else if ((pointIndex + 1) % step != 0)
            {
                m_attributesThis.markerShape = MarkerShape.None;
            }

            m_bPaint = true;

            if (!m_bAxis)
            {
                this.ComputeValue();
                return;
            }

            m_xyDist = m_scaleInfo.m_xyDist;

            // With a linear X axis, when pixels do not divide evenly, a point gets one extra pixel
            // if its rounded start plus the base distance falls short of the next start. Example:
            // PixelsPerUnit 10.5 and base 10 give point 0 a distance of 11 (0+10 vs 11) and point
            // 1 a distance of 10 (11+10 = 21).
            if (this.isLinearX)
            {
                bool extraPixel = m_scaleInfo.m_nRemainder != 0 &&
                    (int)(m_currentPoint * this.chartCore.AxisX.PixelsPerUnit + 0.5) + m_xyDist !=
                    (int)((m_currentPoint + 1) * this.chartCore.AxisX.PixelsPerUnit + 0.5);

                if (extraPixel)
                    m_xyDist++;
            }
            else
            {
                m_xyDist = m_axisX.GetDistance(m_xyDist, m_currentPoint);
            }

            // volume is a percentage of the slot distance.
            m_xyWidth = m_xyDist * m_attributesThis.volume / 100;

            // Per-point totals are computed once per point, not for every series. They are divided
            // by 100 when percentages replace values but the Y labels are not formatted as
            // percentages.
            if (m_currentPoint != m_previousPoint)
            {
                m_dAcumMin = m_dAcumMax = 0d;

                if ((m_nAccumulate & ACCUMFLAG.PerValue) != 0)
                {
                    m_dTotalValue = m_scaleInfo.m_data.GetPointTotal(m_currentPoint, out m_dTotalValueP, out m_dTotalValueN);

                    if ((m_nAccumulate & ACCUMFLAG.ReplacePercentage) != 0 &&
                        !this.attributes.axisY.LabelsFormat.IsPercentage)
                        m_dTotalValue /= 100d;
                }
            }

            this.ComputeValue();
            m_xyZero = m_axisY.ValueToPixel(m_scaleInfo, m_iniValue);
            m_xyIndex = GetMarkerPos(m_currentSeries, m_currentPoint, out m_dXValue);

            // While m_hiddenCount is nonzero, m_bPaint is false; the counter drops by one on each
            // mark.
            if (m_hiddenCount != 0)
                m_hiddenCount--;

            if (m_scaleInfo.m_data.IsHidden(m_currentSeries, m_currentPoint))
            {
                m_hidden = true;
                m_xyValue = m_minYPix;

                // A hidden point in a connected series sets the counter to 2, or to 1 with
                // interpolation. With 2, the next visible point brings it to 1 and is not painted
                // either; with 1, painting resumes at the next point.
                if (m_bConnected && m_hiddenCount == 0)
                    m_hiddenCount = m_scaleInfo.m_data.InterpolateHidden ? 1 : 2;
                else
                    m_hiddenCount++;
            }
            else
            {
                m_xyValue = m_axisY.ValueToPixel(m_scaleInfo, m_dValue);
                m_hidden = false;
            }

            m_bPaint = m_bPaint && m_hiddenCount == 0;
            // Centers the mark's z width inside its cluster's depth slot.
            m_p3DMarker.z = m_nCluster * m_zDist + (m_zDist - m_zWidth) / 2;
        }
    }
}
