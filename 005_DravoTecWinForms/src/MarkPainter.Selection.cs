/*
 * Sets up a marker painter for each series and each point, and prepares its GDI resources.
 * SelectSeries picks the series attributes and may redirect to another series through a gallery
 * attribute. It then calls ComputeLayout, which sets the axis ranges, the zero baseline and the
 * depth sizes. SelectPoint swaps in per-point attribute copies and ORs their multi flags into
 * m_accumulatedMask. PrepareLabels and CreateGDIObjects read that mask to rebuild only the fonts,
 * brushes and pens whose settings changed.
 */
namespace DravoTec.WinForms
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using DravoTec.WinForms.Internal;

    internal sealed partial class MarkPainter : PaintMarkBase
    {
        /// <summary>
        /// Must run after the series attributes are selected, because it reads m_attributesThis for
        /// the marker shape and the volume.
        /// </summary>
        void ComputeLayout()
        {
            if (m_bAxis)
            {
                m_axisY.GetScaledRange(out m_minY, out m_maxY, true);
                m_axisX.GetScaledRange(out m_minX, out m_maxX, true);

                var topMax = m_axisY.Min;
                var bottomMax = m_axisY.Max;
                if (topMax > bottomMax)
                    AdornmentRenderer.Swap(ref topMax, ref bottomMax);

                // The baseline is the Y minimum unless BreakZero is set. With BreakZero it is 0
                // when the range spans zero, otherwise the edge nearest zero. For example, -5..10
                // gives 0, -10..-2 gives -2, and 3..8 gives 3.
                if ((m_axisY.Style & AxisStyles.BreakZero) == 0)
                    m_fZero = m_minY;
                else
                    if (m_minY <= 0 && m_maxY >= 0)
                        m_fZero = 0;
                    else if (m_maxY < 0)
                        m_fZero = m_maxY;
                    else
                        m_fZero = m_minY;
            }

            if ((m_dwTypeProp & GalleryProp.Marker) == 0)
                m_attributesThis.markerShape = MarkerShape.None;
            else if (!IsMulti(MultiFlag.MarkerShape))
                m_attributesThis.markerShape = attributes.markerShape;

            if (IsMulti(MultiFlag.Gallery))
                m_bFirst = true;

            // Each depth slot gets zMax / depth. With more than one slot, the width is scaled by
            // volume percent; for example, zMax 100, depth 4 and volume 80 give a distance of 25
            // and a width of 20.
            m_zDist = m_scaleInfo.m_zMax / m_nDepth;
            if (m_nDepth <= 1)
                m_zWidth = m_zDist;
            else
                m_zWidth = m_zDist * m_attributesThis.volume / 100;

            // When point attributes are serialized, labels are prepared per point in SelectPoint
            // instead.
            if (!chartCore.ShouldSerializePoint())
                this.PrepareLabels(false);
        }

        /// <summary>
        /// Returns the series actually used, which can differ from the argument when a point is
        /// current and the gallery reports a dynamic series.
        /// </summary>
        public override int SelectSeries(int series)
        {
            this.SelectSeriesAttributes(series);

            if (m_currentPoint != -1)
            {
                var o = m_attributesThis.galleryType.GetAttr(m_attributesThis.galleryIndex, GalleryAttribute.DynamicSeries, 0, this);

                // The main gallery is asked as a fallback only when the current gallery gave
                // nothing and both its type and its index differ from the main gallery's.
                if (o == null && m_attributesThis.galleryType != attributes.galleryType && m_attributesThis.galleryIndex != attributes.galleryIndex)
                    o = attributes.galleryType.GetAttr(attributes.galleryIndex, GalleryAttribute.DynamicSeriesOnMainGallery, 0, this);

                if (o != null && (int)o != series)
                {
                    series = (int)o;
                    this.SelectSeriesAttributes(series);
                }
            }

            // Layout and accumulation are reset after the final series is known, so they reflect
            // the redirected series.
            this.ComputeLayout();
            this.ResetAccumulation();
            return series;
        }

        public override bool SelectPoint(int series, int point, bool detect)
        {
            // The previous point's mask is captured before m_attributesThis is replaced, so flags
            // changed by the last point still reach m_accumulatedMask.
            MultiFlag multiMask = 0;
            if (m_attributesThis != attributesAlias)
                multiMask = m_attributesThis.multiMask;

            var nativePoint = point;
            // The native index is kept for DimOrHighlight, while the mapped index is used for
            // attributes, colors and pointIndex.
            point = m_scaleInfo.m_data.GetPointIndex(point);

            bool isBar;
            if ((m_dwTypeProp & GalleryProp.OneSeries) != 0)
                isBar = true;
            else
                isBar = IsFlag(AttributesFlags.EachBar);

            // Axis attributes left active by the previous point are dropped, so they do not carry
            // over.
            if (m_axisAttributesActive)
                m_attributesThis = attributesAlias;

            if (isBar)
            {
                // In one-series galleries or with EachBar, every point gets its own clone, colored
                // by its point index.
                m_attributesThis = attributesAlias.Clone();
                this.ApplyColors(m_attributesThis, point);
            }

            var changed = false;
            var labelsChanged = false;
            var highlight = false;

            if (chartCore.ShouldSerializePoint())
            {
                // A clone is taken before applying point attributes, so the shared attributesAlias
                // is never modified.
                if (!isBar)
                    m_attributesThis = attributesAlias.Clone();
                chartCore.Points.ApplyAttributes(series, point, m_attributesThis);
                labelsChanged = true;
                if (m_modeHighlight != 0)
                    highlight = true;
                changed = true;
            }
            else
            {
                if (m_modeHighlight != 0)
                    highlight = !((m_flags & (PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker)) == 0) | isBar;

                if (highlight)
                {
                    if (!isBar)
                        m_attributesThis = attributesAlias.Clone();
                    labelsChanged = true;
                }
            }

            m_attributesThis.pointIndex = point;
            m_axisAttributesActive = false;
            if (hasPointAttrX)
            {
                // Per-point X-axis attributes replace the current attributes when present, and
                // they mark labels for rebuilding.
                var axisAbscissaAttr = m_axisX.ApplyAttributes(m_attributesThis);
                if (axisAbscissaAttr != null)
                {
                    m_axisAttributesActive = true;
                    m_attributesThis = axisAbscissaAttr;
                    labelsChanged = true;
                }
            }

            if (highlight)
                changed |= this.DimOrHighlight(series, nativePoint, detect);

            // Monochrome is applied last, so it overrides colors set by point, bar or axis
            // attributes.
            this.ApplyMonochrome(m_attributesThis);

            if (m_attributesThis != attributesAlias)
                m_accumulatedMask |= multiMask | m_attributesThis.multiMask;

            if (labelsChanged)
                this.PrepareLabels(false);

            // True when serialized point attributes were applied or DimOrHighlight reported a
            // change.
            return changed;
        }

        void PrepareLabels(bool force)
        {
            // force prepares the labels even while detecting and when they are hidden.
            if (m_bDetecting && !force)
                return;

            if (!force && !m_attributesThis.pointLabels.visible && (m_dwTypeProp & GalleryProp.ForcePointLabel) == 0)
                return;

            // The font, alignment and height are rebuilt only on first use, or when an accumulated
            // flag touches them.
            if (m_labelFont == null || (m_accumulatedMask &
                (MultiFlag.PointLabelAlignment |
                 MultiFlag.PointLabelAngle |
                 MultiFlag.AxisY |
                 MultiFlag.PointLabelTextColor |
                 MultiFlag.PointLabelFont)) != 0)
            {
                if (m_attributesThis.pointLabels.font == null)
                    m_labelFont = ((IAmbientDisplay)chartCore).AmbientFont;
                else
                    m_labelFont = m_attributesThis.pointLabels.font;

                m_labelsAlignment = m_attributesThis.pointLabels.alignment;
                m_labelsLineAlignment = m_attributesThis.pointLabels.lineAlignment;

                // An inverted Y axis flips both alignments. Stacking then flips the line alignment
                // again and makes the label height negative.
                if (m_axisY.Inverted)
                {
                    m_labelsAlignment = FlipAlignment(m_labelsAlignment);
                    m_labelsLineAlignment = FlipAlignment(m_labelsLineAlignment);
                }

                m_cyLabel = (int)m_gx.GetFontHeight(m_labelFont);
                if (attributes.stacked != 0)
                {
                    m_labelsLineAlignment = FlipAlignment(m_labelsLineAlignment);
                    m_cyLabel = -m_cyLabel;
                }

                // Horizontal charts swap the two alignments, flipping each one.
                if (m_scaleInfo.m_bHorizontal)
                {
                    var tempValue = m_labelsAlignment;
                    m_labelsAlignment = FlipAlignment(m_labelsLineAlignment);
                    m_labelsLineAlignment = FlipAlignment(tempValue);
                }

                // The user offset is rotated for horizontal charts. Offset (3, 5) becomes (3, -5)
                // in a vertical chart and (5, -3) in a horizontal one.
                if (m_scaleInfo.m_bHorizontal)
                {
                    m_labelOffsetUser.X = m_attributesThis.pointLabels.offset.Y;
                    m_labelOffsetUser.Y = -m_attributesThis.pointLabels.offset.X;
                }
                else
                {
                    m_labelOffsetUser.X = m_attributesThis.pointLabels.offset.X;
                    m_labelOffsetUser.Y = -m_attributesThis.pointLabels.offset.Y;
                }

                // Both m_udtLabels objects are disposed and cleared whenever the font and
                // alignment settings are rebuilt.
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

            // The back brush is rebuilt when none exists and a back color is set, or when the back
            // color flag has accumulated. An empty back color creates no new brush.
            if ((m_labelBackBrush == null && !m_attributesThis.pointLabels.backColor.IsEmpty) ||
                (m_accumulatedMask & MultiFlag.PointLabelBackColor) != 0)
            {
                // The old brush is disposed only when no m_labelRenderer is set; with one, the
                // reference is just replaced.
                if (m_labelBackBrush != null && m_labelRenderer == null)
                {
                    m_labelBackBrush.Dispose();
                    m_labelBackBrush = null;
                }
                if (!m_attributesThis.pointLabels.backColor.IsEmpty)
                    m_labelBackBrush = new SolidBrush(m_attributesThis.pointLabels.backColor);
            }

            // The border pen follows the same rule, and it is also rebuilt when the border width
            // changes.
            if ((m_labelBorderPen == null && !m_attributesThis.pointLabels.borderColor.IsEmpty) ||
                (m_accumulatedMask &
                (MultiFlag.PointLabelBorderColor |
                 MultiFlag.PointLabelBorderWidth)) != 0)
            {
                if (m_labelBorderPen != null && m_labelRenderer == null)
                {
                    m_labelBorderPen.Dispose();
                    m_labelBorderPen = null;
                }
                if (!m_attributesThis.pointLabels.borderColor.IsEmpty)
                    m_labelBorderPen = AdornmentRenderer.CreatePen(m_attributesThis.pointLabels.borderColor, m_attributesThis.pointLabels.borderWidth);
            }
        }

        void ApplyColors(AttributesBase atts, int index)
        {
            // A pattern of (HatchStyle)(-1) makes each index pick its own hatch; for example,
            // index 3 uses (HatchStyle)3.
            atts.pattern = attributes.pattern == (HatchStyle)(-1) ? (HatchStyle)index : attributes.pattern;
            if (attributes.color.IsEmpty)
                atts.color = chartCore.GetDefaultSeriesColor(index);
            else
                atts.color = attributes.color;

            // Without an explicit alternate color, it is derived from the color just chosen
            // through the opposite border effect.
            if (attributes.alternateColor.IsEmpty)
                atts.alternateColor = AdornmentRenderer.ApplyBorderEffect(BorderEffect.Opposite, atts.color);
            else
                atts.alternateColor = attributes.alternateColor;
            // Both masks are flagged, so the next CreateGDIObjects update rebuilds the brushes and
            // pens for the new colors.
            m_dwMultiMask |= MultiFlag.BorderColor | MultiFlag.Color | MultiFlag.Pattern;
            atts.multiMask |= MultiFlag.BorderColor | MultiFlag.Color | MultiFlag.Pattern;
        }

        public void ApplyMonochrome(AttributesBase atts)
        {
            if (IsStyle(ChartStyles.Monochrome))
            {
                atts.alternateColor = Color.White;
                atts.color = Color.Black;
                atts.pointLabels.textColor = Color.Black;
                atts.fillMode = FillMode.Monochrome;
            }
        }

        public override void CreateGDIObjects(bool update)
        {
            if (m_bDetecting)
                return;

            // Clears these flag bits before the GDI objects are rebuilt.
            m_flags &= ~(PaintMarkFlags)24;

            // With update false, every object is rebuilt. With update true, only the groups whose
            // multi flags have accumulated are rebuilt.
            if (!update || (m_accumulatedMask & (MultiFlag.Picture | MultiFlag.FillMode | MultiFlag.Color | MultiFlag.BkColor | MultiFlag.Pattern)) != 0)
            {
                Rectangle bounds;
                // The fill brush is sized to the pane owning the Y axis when panes exist,
                // otherwise to the whole chart rectangle.
                if (m_scaleInfo.m_paneInfo != null)
                    bounds = m_scaleInfo.m_paneInfo[m_axisY.GetOwnerPane().Index].bounds;
                else
                    bounds = m_rcChart;

                this.UpdateFillBrush(ref bounds, true);
            }

            if (!update || (m_accumulatedMask & (MultiFlag.BorderWidth | MultiFlag.BorderStyle | MultiFlag.BorderColor | MultiFlag.BorderEffect | MultiFlag.Color | MultiFlag.LineCap)) != 0)
            {
                this.RefreshPens();
            }

            var flag = !((m_accumulatedMask & (MultiFlag.MarkerSize | MultiFlag.MarkerFont)) == 0);
            // On an update, the marker font is recreated only for marker galleries, and only when
            // the marker size or font changed or no font exists yet.
            if (!update || ((m_dwTypeProp & GalleryProp.Marker) != 0 && (flag || m_markerFont == null)))
            {
                this.CreateMarkerFont();
            }
        }

        public void CreateMarkerFont()
        {
            // Only negative marker shapes are drawn with a font, so other shapes leave
            // m_markerFont untouched.
            if (m_attributesThis.markerShape >= 0)
                return;
            var n = m_attributesThis.markerFont.Name;
            var f = m_attributesThis.markerFont.Style;
            // The font size comes from the marker size; for example, a marker size of 4 gives a
            // 9-point font.
            var i = m_attributesThis.markerSize * 2 + 1;
            if (m_markerFont != null)
                m_markerFont.Dispose();
            m_markerFont = new Font(n, i, f);
        }
    }
}
