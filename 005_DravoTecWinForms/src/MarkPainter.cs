/*
 * Builds the per-paint drawing state for a chart and then paints one frame with it. The main
 * constructor copies scale data from the chart, works out which highlight kinds apply, and clones
 * the global attributes. It then adjusts that copy's horizontal, 3D, cluster and stacked flags
 * from the gallery properties, and chooses the 3D renderer that the later painting uses.
 * PaintFrame validates the data and paints the background, then paints the axes, marks or series
 * labels between the pre-paint and post-paint events. The PaintAxis result is handed to
 * PaintNextAxis so that front grids and after-elements land on top of the marks.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms {
	internal sealed partial class MarkPainter : PaintMarkBase {
        #region Constructors
        /// <summary>
        /// Sets only the graphics wrapper, bar mode and highlight state; chartCore, m_scaleInfo and
        /// the attributes stay unset on an instance built this way.
        /// </summary>
        public MarkPainter(IGraphicsEx gx) {
            m_gx = gx;
            m_wPaintBar = PaintBar.Stairs;
            m_highlightState = HighlightState.Normal;
        }

        /// <summary>
        /// Chains to the main constructor with detecting false and sizing true, so highlighting is
        /// resolved and PrepareView3D runs before the graphics wrapper is stored.
        /// </summary>
        public MarkPainter(Chart chart, IGraphicsEx gx)
            : this(chart, false, true) {
            m_gx = gx;
        }

        public MarkPainter(Chart chart, bool detecting, bool sizing) {
            chartCore = chart;
            chartCore      = chart;
            m_culture      = chartCore.Culture;
            m_scaleInfo    = chartCore.ScaleInfo;
            m_engine3D     = m_scaleInfo.m_engine3D;
            m_wPaintBar    = PaintBar.Stairs;
            m_bDetecting   = detecting;

            if (m_scaleInfo.m_bUseXData)
                m_flags |= PaintMarkFlags.UseXData;

            m_nDepth = m_scaleInfo.m_nDepth;
            m_nSideBySide = m_scaleInfo.m_nSideBySide;

            m_highlightManager = chart.Highlight;
            m_highlightState = HighlightState.Normal;

            // Hit detection paints with highlighting fully off; otherwise the chart's mode is kept
            // only when its On bit is set.
            if (detecting) {
                m_modeHighlight = HighlightModes.None;
            } else {
                m_modeHighlight = m_highlightManager.Mode;
                if ((m_modeHighlight & HighlightModes.On) == 0) {
                    m_modeHighlight = HighlightModes.None;
                } else {
                    IHighlightResolver resolver = m_highlightManager.Resolver;
                    // One SeriesPointInfo is shared by all three queries, and the highlighted
                    // series is read from it only when series highlighting is allowed.
                    highlightInfo = new SeriesPointInfo();

                    if (resolver.CanHighlight(
                        HighlightType.Series, highlightInfo) != Highlightable.No)
                    {
                        m_flags |= PaintMarkFlags.HighlightSeries;
                        m_highlightedSeries = highlightInfo.Series;
                    }
                    if (resolver.CanHighlight(
                        HighlightType.Point, highlightInfo) != Highlightable.No)
                    {
                        m_flags |= PaintMarkFlags.HighlightPoint;
                    }
                    if (resolver.CanHighlight(
                        HighlightType.SeriesPoint, highlightInfo) != Highlightable.No)
                    {
                        m_flags |= PaintMarkFlags.HighlightMarker;
                    }
                }
            }

            // The counter is incremented on every construction, and the setup below runs only
            // while it is at most 1 afterwards.
            m_nValidated++;
            if (m_nValidated > 1)
                return;

            attributes = chartCore.GlobalAttributes.Clone();
            // The three fields refer to the same object, so a flag change made through any one of
            // them is seen by all.
            attributesAlias = m_attributesThis = attributes;

            // Marker size is converted from logical to physical units and narrowed to short.
            m_attributesThis.markerSize = (short)m_scaleInfo.LogicalToPhysical(
                m_attributesThis.markerSize);
            // An empty label color falls back to the ambient PointLabelText color through
            // GetColor.
            m_attributesThis.pointLabels.textColor = GetColor(ElementColor.PointLabelText,
                attributes.pointLabels.textColor);
            m_nDepthVal = chartCore.View3D.Depth;
			m_rotatedView = chartCore.View3D.Rotated;
            m_dwTypeExVal = chartCore.ExtraStyle;

            globalMultiMask = chartCore.GlobalAttributes.multiMask;
            m_dwMultiMask = globalMultiMask;

			ApplyGalleryProp(attributes.typeProp);

            // Panes are kept only for axis galleries whose chart has panes to serialize, and
            // pointMarks then gets one slot per pane.
            if (chartCore.ShouldSerializePanes() && (m_dwTypeProp & GalleryProp.Axis) != 0)
                panes = chartCore.Panes;
            else
                panes = null;
            if (panes != null)
                pointMarks = new PaintMarkItem[panes.Count];

            if ((m_dwTypeProp & GalleryProp.Horz) == 0)
                attributes.flags &= ~AttributesFlags.Horizontal;

            if ((m_dwTypeProp & GalleryProp.No3D) != 0)
				attributes.flags &= ~AttributesFlags.Show3D;

            Attributes3D view3D = chartCore.View3D;
            // A gallery that forbids a 3D view gets a fresh, enabled, unrotated renderer in place
            // of a rotated chart view.
            if ((m_dwTypeProp & GalleryProp.No3DView) != 0 && m_rotatedView)
            {
                view3D = new Attributes3D(null);
                view3D.Enabled = true;
                m_engine3D = new Renderer3D(view3D);
                m_rotatedView = false;
            }

            bool multi = IsMulti(MultiFlag.Gallery);
            // The first matching branch wins. A 2D axis gallery loses Cluster even when
            // MustCluster is set, and MustCluster adds Cluster only when the chart is unstacked,
            // not multi-stacked, and either not multi or not an axis gallery.
            if (!IsFlag(AttributesFlags.Show3D) && (m_dwTypeProp & GalleryProp.Axis) != 0)
                attributes.flags &= ~AttributesFlags.Cluster;
            else if ((m_dwTypeProp & GalleryProp.NoCluster) != 0)
                attributes.flags &= ~AttributesFlags.Cluster;
            else if ((m_dwTypeProp & GalleryProp.MustCluster) != 0
                     && (!multi || (m_dwTypeProp & GalleryProp.Axis) == 0)
                     && attributes.stacked == Stacked.No
                     && !m_scaleInfo.m_multiStacked)
                attributes.flags |= AttributesFlags.Cluster;

            if (!multi)
            {
                if ((m_dwTypeProp & GalleryProp.Stacked) == 0)
                    attributes.stacked = Stacked.No;
                if ((m_dwTypeProp & GalleryProp.AlwaysHorz) != 0)
                    attributes.flags |= AttributesFlags.Horizontal;

                // Contour is drawn as a top-down view (AngleX 90, AngleY 0, no perspective,
                // rotated) with Show3D and Cluster forced on. Its depth comes from the control
                // width and height and is skipped when the height is zero.
                if (attributes.gallery == Gallery.Contour)
                {
                    view3D = new Attributes3D(null);
                    view3D.Enabled = true;
                    view3D.AngleX = 90;
                    view3D.AngleY = 0;
                    view3D.Perspective = 0;
                    view3D.Rotated = m_rotatedView = true;
                    m_engine3D = new Renderer3D(view3D);
                    attributes.flags |= AttributesFlags.Show3D | AttributesFlags.Cluster;
                    if (m_scaleInfo.m_rcControl.Height != 0)
                        m_nDepthVal = AdornmentRenderer.Proportion(100, m_scaleInfo.m_rcControl.Width, m_scaleInfo.m_rcControl.Height);
                    // This switches PaintAxis and PaintNextAxis to the reduced pane layout.
                    useFallbackLayout = true;
                }
            }

            // Without Show3D any renderer picked above is replaced by the default one and rotation
            // is cleared.
            if ((attributes.flags & AttributesFlags.Show3D) == 0)
            {
                m_rotatedView = false;
                m_engine3D = Renderer3D.CreateDefault();
            }

            // Detection painting uses a shadowless copy of the view, drops the multi 3D bit and
            // forces monochrome.
            if (detecting)
            {
                if (m_engine3D.Shadow != Shadow.None)
                {
                    Attributes3D view3DEx = view3D.Copy();
                    view3DEx.Shadow = Shadow.None;
                    view3DEx.Enabled = view3D.Enabled;
                    m_engine3D = new Renderer3D(view3DEx);
                }
                m_dwMultiMask &= ~MultiFlag.Show3D;
                m_dwTypeExVal |= ChartStyles.Monochrome;
            }

            // PrepareView3D needs the final m_engine3D and Show3D flag, so it must come after the
            // steps above.
            if (sizing)
                PrepareView3D();

            m_axesStyle = chart.AxesStyle;
            m_axisX = attributes.axisX;
            m_axisY = attributes.axisY;

            isLinearX     = (m_axisX.Flags & AxisFlags.NonLinear) == 0;
            hasPointAttrX = !((m_axisX.Flags & AxisFlags.PointAttr) == 0);
        }
        #endregion
        #region Validation
        /// <summary>
        /// Checks run in order: license error, then serializing or no series or points, then an
        /// inconsistent gallery. The message is filled only when recursive is true, and a license
        /// detail is formatted into it with m_culture.
        /// </summary>
        bool Validate(bool recursive, out string message) {
            message = null;
            if (chartCore.HasLicenseError) {
                if (recursive) {
                    string validationMsg;
                    string name = chartCore.GetLicenseError(out validationMsg);
                    message = chartCore.GetStringFromTable(name);
                    if (validationMsg != null)
                        message = string.Format(m_culture, message, validationMsg);
                }
                return false;
            }
            if (chartCore.IsSerializing
                || m_scaleInfo.m_seriesCount == 0
                || m_scaleInfo.m_pointCount == 0) {
                if (recursive)
                    message = chartCore.GetStringFromTable("NoData");
                return false;
            }
            if ((m_scaleInfo.m_flags & ScaleFlags.InvalidGallery) != 0) {
                if (recursive)
                    message = chartCore.GetStringFromTable("GalleryInconsistency");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same checks and discards the message.
        /// </summary>
        bool Validate() {
            string m_strDummy;
            return Validate(false, out m_strDummy);
        }
        #endregion

        /// <summary>
        /// nTotalMarks stays 0 unless a valid axis gallery is painted.
        /// </summary>
        internal void PaintFrame(IFrame p, PaintBar wPaintBar, out int nTotalMarks) {
            nTotalMarks = 0;

            string sError;
            bool bValidated = Validate(true, out sError);

            // The background is painted before the early returns and is told whether validation
            // passed.
            if ((m_wPaintBar & PaintBar.Rectangle) != 0)
                PaintBarBackground(m_wPaintBar, p.Background, bValidated, p.Origin);

            if (IsStyle(ChartStyles.PaintNoChart))
                return;
            // A chart rectangle with no width or height ends painting before graphics are
            // prepared.
            if (m_scaleInfo.m_rcChart.right <= m_scaleInfo.m_rcChart.left)
                return;
            if (m_scaleInfo.m_rcChart.bottom <= m_scaleInfo.m_rcChart.top)
                return;

            chartCore.PrepareGraphics(m_gx);

            #region Smoothing
			// Smoothing follows the wPaintBar argument, while the background above uses the
			// m_wPaintBar field.
			if ((wPaintBar & PaintBar.Smooth) != 0)
				m_gx.Smooth = SmoothFlags.Everything;
			#endregion

            AxisPaint paintedElt = AxisPaint.None;
            bool bAxis = (m_scaleInfo.m_dwTypeProp & GalleryProp.Axis) != 0;
            bool bShow3D = IsFlag(AttributesFlags.Show3D);
            bool bAxisPainted = false;
            // Marks are prepared only for valid data, and bMarksPrepared later decides whether
            // ReleaseResources runs.
            bool bMarksPrepared = bValidated ? PrepareMarks(bAxis) : false;

			#region Drawing
            string sig = ((ILicense)chartCore.License).Message;
            CustomPaintEventArgs cpe = new CustomPaintEventArgs(m_gx.Graphics, m_scaleInfo.m_rcControl.Width, m_scaleInfo.m_rcControl.Height);
            // A pre-paint handler that sets Handled skips axis, mark and error painting, but
            // OnPostPaint is still raised.
            chartCore.OnPrePaint(cpe);

            if (!cpe.Handled) {
                if (bValidated) {
                    paintedElt = PaintAxis(bShow3D, bAxis);
                    bAxisPainted = true;
                    if (bAxis) {
                        PaintMarks();
                        // For example, 10 marks with scroll position 5 gives 15.
                        nTotalMarks = m_scaleInfo.m_nNumMark + m_scaleInfo.m_nScrollPos;
                    } else {
                        PaintSeriesLabels();
                    }
                } else if (chartCore.CanDrawGraphics(m_gx) && !chartCore.License.CheckFeatureAccess(false)) {
                    // The error text replaces the chart, and sig is cleared so the bottom license
                    // line is not drawn as well.
                    DrawCenteredText(chartCore.Font, sError);
                    sig = null;
                }
            }

            // The second axis pass runs only after the first, so front grids and after-elements
            // are drawn over the marks.
            if (bAxisPainted)
                PaintNextAxis(bShow3D, bAxis, paintedElt);
            if (bMarksPrepared)
                ReleaseResources();

            chartCore.OnPostPaint(cpe);

            // The text sits in a strip one font height tall at the bottom of the control.
            // CurrentObject is cleared during the draw and restored afterwards.
            if (sig != null && !chartCore.License.CheckFeatureAccess(true))
            {
                Font font      = ((IAmbientDisplay)this.chartCore).AmbientFont;
                SolidBrush br  = new SolidBrush(((IAmbientDisplay)this.chartCore).GetElementColor(ElementColor.StateText));
                Rectangle rc   = m_scaleInfo.m_rcControl;
                int nTextPos   = font.Height;
                rc.Y           = rc.Bottom - nTextPos;
                rc.Height      = nTextPos;
                StringFormat m_sfNearMid = new StringFormat();
                m_sfNearMid.Alignment = StringAlignment.Center;
				object currentObject = m_gx.CurrentObject;
				m_gx.CurrentObject   = null;
                m_gx.DrawString(sig, font, br, rc, m_sfNearMid);
				m_gx.CurrentObject = currentObject;
                br.Dispose();
            }

            if ((chartCore.License.GetFlags() & LicenseFeatures.Watermark) != 0)
                DrawWatermark(m_gx, chartCore, 0f);
            #endregion
        }
        #region Axis paint support
        /// <summary>
        /// Returns the AxisPaint bits reported by panes and X axes, which PaintFrame passes to
        /// PaintNextAxis to decide whether an After pass is needed.
        /// </summary>
        AxisPaint PaintAxis(bool show3D, bool axis) {
            #region Axis painting
            AxisPaint paint = AxisPaint.None;
            Rectangle[] margins = m_scaleInfo.GetMarginsArray();

            if (axis && !IsStyle(ChartStyles.OnlyChart))
            {
                chartCore.Panes.DrawAdornments(this, chartCore.PlotAreaBackground, !useFallbackLayout);
                chartCore.AxesX.PrepareAxes(this);

                // With the fallback layout, panes are asked only for their Before elements.
                AxisPaint panePaint = useFallbackLayout
                    ? AxisPaint.Before
                    : AxisPaint.Axis | AxisPaint.Grid | AxisPaint.Labels | AxisPaint.Title | AxisPaint.CustomGrid | AxisPaint.Before;
                paint = chartCore.Panes.DrawAxes(this, margins, panePaint);
                paint |= chartCore.AxesX.CollectAxisPaint(this, margins, AxisPaint.Axis | AxisPaint.Grid | AxisPaint.Labels | AxisPaint.Title |
                    AxisPaint.CustomGrid | AxisPaint.Before);

                // Clustered 3D charts draw axis labels in a separate step.
                if (show3D && IsFlag(AttributesFlags.Cluster))
                    DrawAxisLabels();

                DrawFrontGrids(show3D, true);
            }
            #endregion // Axis painting

			#region Axis titles painting
            // Titles and the PaintBefore extension run whether or not the gallery uses axes.
            if (chartCore.ShouldSerializeTitles())
                chartCore.Titles.Paint(this, margins);
			#endregion // Axis title painting

            if (chartCore.ShouldSerializeExtensions())
            {
                chartCore.Extensions.InvokeExtensionMethod(ExtensionKind.Paint, IPaintXMethod.PaintBefore,
                    new object[] { m_gx, (Rectangle)m_scaleInfo.m_rcControl, m_scaleInfo.IsPrinting, m_scaleInfo.m_nLogX, m_scaleInfo.m_nLogY });
            }
            return paint;
        }
 
        /// <summary>
        /// Draws the back-to-front remainder: front grids, After elements when requested, and grid
        /// marks, then the PaintAfter extension.
        /// </summary>
        void PaintNextAxis(bool show3D, bool axis, AxisPaint paintEvt) {
            if (axis) {
                DrawFrontGrids(show3D, false);
                if ((paintEvt & AxisPaint.After) != 0) {
                    Rectangle[] margins = m_scaleInfo.GetMarginsArray();
                    chartCore.AxesX.CollectAxisPaint(this, margins, paintEvt);
                    // Under the fallback layout, panes receive None so that they draw nothing
                    // more.
                    chartCore.Panes.DrawAxes(this, margins, useFallbackLayout ? AxisPaint.None : paintEvt);
                }
                DrawGridMarks();
            }

            if (chartCore.ShouldSerializeExtensions())
            {
                chartCore.Extensions.InvokeExtensionMethod(ExtensionKind.Paint, IPaintXMethod.PaintAfter,
                    new object[] { m_gx, (Rectangle)m_scaleInfo.m_rcControl, m_scaleInfo.IsPrinting, m_scaleInfo.m_nLogX, m_scaleInfo.m_nLogY });
            }
        }
        #endregion
        #region Colors
        /// <summary>
        /// An empty input color yields the chart's ambient color for that element, and any other
        /// color is returned unchanged.
        /// </summary>
        internal Color GetColor(ElementColor color, Color crInput) {
            if (crInput.IsEmpty)
                return ((IAmbientDisplay)chartCore).GetElementColor(color);
            else
                return crInput;
        }
        #endregion
        #region 3D view
        /// <summary>
        /// Does nothing without Show3D. With a wall width of 4 and m_zMax of 100, the depth range
        /// is -4 to 104.
        /// </summary>
        public void PrepareView3D() {
            if (!IsFlag(AttributesFlags.Show3D))
                return;

            int wallWidth = m_scaleInfo.LogicalToPhysical(m_scaleInfo.m_wallWidth);
            m_engine3D.Resize(ref m_scaleInfo.m_rcControl, -wallWidth, m_scaleInfo.m_zMax + wallWidth, 1);

            RECT rcChart = m_scaleInfo.m_rcChart;
            // The chart rectangle grows by the wall width under a floor, and to the left or right
            // depending on the sign of m_x3DSig.
            if (m_scaleInfo.HasFloor)
                rcChart.bottom = rcChart.bottom + wallWidth;
            if (m_scaleInfo.m_x3DSig < 0)
                rcChart.left = rcChart.left - wallWidth;
            else
                rcChart.right = rcChart.right + wallWidth;

            m_engine3D.SelectView(ref m_scaleInfo.m_rcControl, ref rcChart, -wallWidth, m_scaleInfo.m_zMax + wallWidth);
        }
        #endregion
}

}
