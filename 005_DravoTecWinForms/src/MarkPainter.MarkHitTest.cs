/*
 * Hit-tests a chart marker's band and sets up pixel-based detection. HitTestMark builds the strip
 * of the plot that belongs to the current point: a full-height column, or a full-width row on
 * horizontal charts, one point-spacing wide. In 3D that strip becomes a box whose eight projected
 * corners give its screen rectangle. It either returns that rectangle or tests a point against it,
 * and it reads marker position and depth fields that a bounds call refreshes. CreateDetectGraphics
 * supplies a one-pixel drawing surface centred on a probe point, and PaneEnumerator yields the
 * plot rectangle of each visible pane.
 */
using System.Collections;
using System.Drawing;

namespace DravoTec.WinForms
{
    using DravoTec.WinForms.Internal;

    internal sealed partial class MarkPainter : PaintMarkBase
    {
        /// <summary>
        /// With computeBounds true it recomputes the marker position, fills bounds and always
        /// returns false. Otherwise bounds is empty and the result is whether (x, y) lies inside
        /// the band, built from the m_xyIndex, m_p3DMarker.z and m_zWidth already stored.
        /// </summary>
        public bool HitTestMark(int x, int y, bool computeBounds, out Rectangle bounds, bool useControlRect)
        {
            RECT r = new RECT();
            RECT area;
            Point cp;
            Point3D[] pts;
            // Start from the uniform spacing between points; a non-linear X axis supplies the
            // spacing at the current point instead.
            int dist = m_scaleInfo.m_xyDist;
            if (!isLinearX)
            {
                dist = m_axisX.GetDistance(dist, m_currentPoint);
            }

            int width;
            // For connected galleries, the last visible point (scroll position plus mark count
            // minus one) has no following segment, so its band is one pixel wide.
            if (m_currentPoint == m_scaleInfo.m_nScrollPos + m_scaleInfo.m_nNumMark - 1 && (m_dwTypeProp & GalleryProp.Connected) != 0)
            {
                width = 1;
            }
            else
            {
                width = dist + 1;
            }

            if ((m_dwTypeProp & GalleryProp.Connected) != 0)
            {
                // Negating width makes the band extend the other way from xyPos. It flips when the
                // point sign is negative and not detecting, or positive while detecting; a zero
                // sign never flips.
                if ((m_pointSign < 0 && !m_bDetecting) || (m_pointSign > 0 && m_bDetecting))
                {
                    width = -width;
                }
            }

            if (useControlRect)
            {
                area = m_scaleInfo.m_rcControl;
            }
            else
            {
                area = m_scaleInfo.m_rcChart;
            }

            if (computeBounds)
            {
                // Refreshing these members here is what later calls with computeBounds false rely
                // on.
                m_xyIndex = GetMarkerPos(m_currentSeries, m_currentPoint, out m_dXValue);
                m_p3DMarker.z = 0;
                m_zWidth = m_scaleInfo.m_zMax;
            }

            int xyPos = m_xyIndex;
            // Centred, unconnected bands straddle the marker. With dist 40 and m_xSign 1, xyPos
            // moves back 20, so a vertical band covers xyIndex-20 to xyIndex+21.
            if ((m_dwTypeProp & GalleryProp.Centered) != 0 && (m_dwTypeProp & GalleryProp.Connected) == 0)
            {
                xyPos -= m_scaleInfo.m_xSign * dist / 2;
            }

            if (IsFlag(AttributesFlags.Show3D))
            {
                pts = new Point3D[8];
                // Seed the extremes inverted so the first projected corner sets all four edges.
                r.left = 20000;
                r.top = 20000;
                r.right = 0;
                r.bottom = 0;
                // The eight corners form a box across the plot area, width along the value axis
                // and m_zWidth deep; corners 0–3 are one end and 4–7 the opposite end.
                if (m_scaleInfo.m_bHorizontal)
                {
                    pts[0].x = area.left;
                    pts[0].y = xyPos;
                    pts[0].z = m_p3DMarker.z;
                    pts[1].x = pts[0].x;
                    pts[1].y = pts[0].y - width;
                    pts[1].z = pts[0].z;
                    pts[2].x = pts[0].x;
                    pts[2].y = pts[0].y;
                    pts[2].z = pts[0].z + m_zWidth;
                    pts[3].x = pts[1].x;
                    pts[3].y = pts[1].y;
                    pts[3].z = pts[2].z;
                    pts[4].x = area.right;
                    pts[4].y = pts[0].y;
                    pts[4].z = pts[0].z;
                    pts[5].x = area.right;
                    pts[5].y = pts[1].y;
                    pts[5].z = pts[1].z;
                    pts[6].x = area.right;
                    pts[6].y = pts[2].y;
                    pts[6].z = pts[2].z;
                    pts[7].x = area.right;
                    pts[7].y = pts[3].y;
                    pts[7].z = pts[3].z;
                }
                else
                {
                    pts[0].x = xyPos;
                    pts[0].y = area.top;
                    pts[0].z = m_p3DMarker.z;
                    pts[1].x = pts[0].x + width;
                    pts[1].y = pts[0].y;
                    pts[1].z = pts[0].z;
                    pts[2].x = pts[0].x;
                    pts[2].y = pts[0].y;
                    pts[2].z = pts[0].z + m_zWidth;
                    pts[3].x = pts[1].x;
                    pts[3].y = pts[1].y;
                    pts[3].z = pts[2].z;
                    pts[4].x = pts[0].x;
                    pts[4].y = area.bottom;
                    pts[4].z = pts[0].z;
                    pts[5].x = pts[1].x;
                    pts[5].y = pts[4].y;
                    pts[5].z = pts[1].z;
                    pts[6].x = pts[2].x;
                    pts[6].y = pts[4].y;
                    pts[6].z = pts[2].z;
                    pts[7].x = pts[3].x;
                    pts[7].y = pts[4].y;
                    pts[7].z = pts[3].z;
                }

                // Project every corner and keep the smallest rectangle enclosing them all.
                for (int idx = 0; idx < 8; idx++)
                {
                    cp = m_engine3D.Project(ref pts[idx]);
                    if (cp.X > r.right)
                    {
                        r.right = cp.X;
                    }
                    if (cp.X < r.left)
                    {
                        r.left = cp.X;
                    }
                    if (cp.Y > r.bottom)
                    {
                        r.bottom = cp.Y;
                    }
                    if (cp.Y < r.top)
                    {
                        r.top = cp.Y;
                    }
                }
            }
            else if (m_scaleInfo.m_bHorizontal)
            {
                r.left = area.left;
                r.right = area.right;
                // In horizontal mode the band's bottom edge sits at xyPos and its top is width
                // above it, or below it when width was negated.
                r.bottom = xyPos;
                r.top = r.bottom - width;
            }
            else
            {
                r.left = xyPos;
                r.right = xyPos + width;
                r.top = area.top;
                r.bottom = area.bottom;
            }

            if (computeBounds)
            {
                // RECT is converted to Rectangle; in bounds mode no hit test is made.
                bounds = (Rectangle)r;
                return false;
            }

            bounds = Rectangle.Empty;
            return r.Contains(x, y);
        }

        /// <summary>
        /// Draws into a 1×1 white bitmap stored in m_bitmapDetect. The same GraphicsEx becomes both
        /// m_gx and m_gxUtil, and the probe point is kept in m_xDetect/m_yDetect.
        /// </summary>
        private IGraphicsEx CreateDetectGraphics(int x, int y)
        {
            m_bitmapDetect = new Bitmap(1, 1);
            m_bitmapDetect.SetPixel(0, 0, Color.White);
            Graphics graphics = Graphics.FromImage(m_bitmapDetect);
            // Translating by (-x, -y) maps the probe point to pixel (0, 0), so only drawing that
            // covers (x, y) can change that pixel from white.
            graphics.TranslateTransform((float)(-x), (float)(-y));
            m_gx = (m_gxUtil = new GraphicsEx(graphics));
            m_gx.Smooth = 0;
            m_xDetect = x;
            m_yDetect = y;
            return m_gx;
        }

        /// <summary>
        /// Enumerates plot rectangles of panes with a nonzero Proportion. With no panes, or a null
        /// collection, it yields the whole chart rectangle once.
        /// </summary>
        private class PaneEnumerator : IEnumerator, IEnumerable
        {
            private PaneCollection m_panes;
            private int m_count;
            private Rectangle m_bounds;
            private ScaleInfoBase m_scaleInfo;
            private int m_index;
            private Pane m_pane;

            /// <summary>
            /// Returns itself, so a second pass needs Reset first.
            /// </summary>
            public IEnumerator GetEnumerator() => this;

            object IEnumerator.Current => m_bounds;

            public bool MoveNext()
            {
                while (true)
                {
                    m_index++;
                    if (m_index >= m_count)
                    {
                        return false;
                    }

                    // Reached only when there are no panes: Reset set the index to -2, so the
                    // first MoveNext gets here at -1 and yields the initial chart rectangle. The
                    // next call stops at index 0.
                    if (m_count <= 0)
                    {
                        return true;
                    }

                    m_pane = m_panes[m_index];
                    m_bounds = m_pane.GetPlotBounds(m_scaleInfo);
                    // Panes with zero proportion are skipped. If every pane has zero proportion,
                    // nothing is yielded.
                    if (m_pane.Proportion != 0d)
                    {
                        return true;
                    }
                }
            }

            public void Reset()
            {
                if (m_count == 0)
                {
                    // Starting at -2 instead of -1 lets the no-pane case pass the end check once
                    // before stopping.
                    m_index = -2;
                }
                else
                {
                    m_index = -1;
                }
            }

            public PaneEnumerator(PaneCollection panes, ScaleInfoBase scaleInfo)
            {
                m_panes = panes;
                m_count = panes?.Count ?? 0;
                // Current starts as the chart rectangle; that value is what the no-pane pass
                // yields.
                m_bounds = (Rectangle)scaleInfo.m_rcChart;
                m_scaleInfo = scaleInfo;
                Reset();
            }

            public Pane CurrentPane()
            {
                // Stays null in the no-pane case.
                return m_pane;
            }

            public int Index()
            {
                return m_index;
            }
        }
    }
}
