/*
 * Paints the value label for the current chart point, and holds helpers for label events, marker
 * positions and segment clipping. PaintCurrentPointLabel reads the point's Y value, picks a cached
 * DrawText by whether that value lies below m_iniValue, and shifts the position by the label,
 * marker and user offsets. It builds the text from a format string or the Y axis number format,
 * and GetPointLabelFromEvent may rewrite or suppress it. PaintPointLabel then either queues the
 * label on m_labelRenderer or draws an optional background and the text itself. m_currentPoint is
 * moved for the duration and put back before each return that follows the move.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    internal sealed partial class MarkPainter : PaintMarkBase
    {
        public override void PaintCurrentPointLabel(Point position, bool previous)
        {
            if (!this.m_attributesThis.pointLabels.visible)
            {
                return;
            }
            // A label is skipped when the clipping flags for the point being labelled (previous or
            // current) are nonzero, so labels are only drawn for unclipped points.
            if (previous && this.m_clippedFlagsLast != 0)
            {
                return;
            }
            if (!previous && this.m_clippedFlags != 0)
            {
                return;
            }
            if (this.m_bDetecting)
            {
                return;
            }

            // m_currentPoint is shared state, so it is saved here. It must be restored on both
            // exits below, or later painting would read the wrong point.
            int savedPoint = this.m_currentPoint;
            if (previous)
            {
                // Steps back one point in the direction of travel given by m_pointSign, to label
                // the point painted before this one.
                this.m_currentPoint -= this.m_pointSign;
            }

            double value = this.m_scaleInfo.m_data.Y[this.m_currentSeries, this.m_currentPoint];
            if (DataValues.IsHidden(value))
            {
                this.m_currentPoint = savedPoint;
                return;
            }

            Point offset = this.m_labelOffset;
            // The angle is held in tenths of a degree, so an angle of 45 becomes 450. It is
            // divided by 10 again for the marker offset.
            int angle = this.m_attributesThis.pointLabels.angle * 10;
            DrawTextStyles styles = DrawTextStyles.NoClipping;
            if (this.m_attributesThis.pointLabels.richText)
            {
                styles |= DrawTextStyles.RichText;
            }

            DrawText drawText;
            // Values below the initial value grow the other way from the baseline, so they use a
            // mirrored DrawText and a mirrored horizontal offset.
            if (this.m_dValue < this.m_iniValue)
            {
                // Both DrawText objects are created once and cached. Their color, alignment,
                // styles and angle come from the first label that needs them.
                if (this.m_udtLabelsInvert == null)
                {
                    StringAlignment labelsAlignment = this.m_labelsAlignment;
                    StringAlignment labelsLineAlignment = this.m_labelsLineAlignment;
                    // Which alignment to flip depends on orientation. On a horizontal chart with
                    // rotated text, or a vertical chart with unrotated text, the line alignment
                    // faces the baseline. Otherwise the horizontal alignment does.
                    if (this.m_scaleInfo.m_bHorizontal != (angle == 0))
                    {
                        labelsLineAlignment = FlipAlignment(labelsLineAlignment);
                    }
                    else
                    {
                        labelsAlignment = FlipAlignment(labelsAlignment);
                    }
                    this.m_udtLabelsInvert = new DrawText(this.m_attributesThis.pointLabels.textColor, labelsAlignment, labelsLineAlignment, styles, angle);
                }
                drawText = this.m_udtLabelsInvert;
                offset.X = -offset.X;
            }
            else
            {
                if (this.m_udtLabels == null)
                {
                    this.m_udtLabels = new DrawText(this.m_attributesThis.pointLabels.textColor, this.m_labelsAlignment, this.m_labelsLineAlignment, styles, angle);
                }
                drawText = this.m_udtLabels;
            }

            // This offset is only added when the label is drawn directly. A label renderer gets
            // the marker size through AddLabel instead.
            if ((this.m_labelRenderer == null) && ((this.m_dwTypeProp & GalleryProp.Marker) != 0) && (this.m_attributesThis.markerShape != 0))
            {
                int offsetX;
                int offsetY;
                if (angle == 0)
                {
                    offsetX = 0;
                    offsetY = -(this.m_attributesThis.markerSize + 1);
                }
                else
                {
                    double radians = GeometryUtils.DegreesToRadians(angle / 10.0);
                    // The gap (marker size + 1) is rotated with the text. With size 4 and a
                    // 90-degree angle, offsetY truncates to 0 and offsetX is -5.
                    offsetY = (int) (-Math.Cos(radians) * (this.m_attributesThis.markerSize + 1));
                    offsetX = (int) (-Math.Sin(radians) * (this.m_attributesThis.markerSize + 1));
                }
                // With size 4 and angle 0, offsetY is -5. Near alignment moves the label 5 pixels
                // down and Far moves it 5 pixels up. Center alignment adds nothing.
                if (this.m_labelsLineAlignment == StringAlignment.Near)
                {
                    offset.Y -= offsetY;
                    offset.X -= offsetX;
                }
                else if (this.m_labelsLineAlignment == StringAlignment.Far)
                {
                    offset.Y += offsetY;
                    offset.X += offsetX;
                }
            }

            string label;
            if (this.m_attributesThis.pointLabels.format != null)
            {
                label = this.m_labelEvents.GetHitInfoString(this.m_attributesThis.pointLabels.format, HitType.Point, this.m_currentSeries, this.m_currentPoint, default(GetInfoStringFlag));
            }
            else
            {
                // Without a format, the raw value is divided by the axis ScaleUnit before
                // formatting. A value of 2500 with a unit of 1000 formats 2.5.
                label = this.m_axisY.GetActiveFormat().FormatNumber(value / this.m_axisY.ScaleUnit);
            }
            label = this.GetPointLabelFromEvent(this.m_axisY, label, this.m_currentSeries, this.m_currentPoint);
            offset.Offset(this.m_labelOffsetUser.X, this.m_labelOffsetUser.Y);

            // A centered label on an unconnected bar-like point is moved to halfway between the
            // marker and the m_xyZero baseline. Both ends are projected through the 3D engine.
            if (!this.m_bConnected && ((this.m_dwTypeProp & GalleryProp.UseIniValues) != 0)
                && (this.m_attributesThis.pointLabels.alignment == StringAlignment.Center)
                && (this.m_attributesThis.pointLabels.lineAlignment == StringAlignment.Center))
            {
                Point3D point3D = default(Point3D);
                point3D.z = this.m_p3DMarker.z;
                Point projected;
                if (this.m_scaleInfo.m_bHorizontal)
                {
                    point3D.y = this.m_p3DMarker.y;
                    point3D.x = this.m_xyZero;
                    projected = this.m_engine3D.Project(ref point3D);
                    // Only the value coordinate is averaged. The other coordinate is taken from
                    // the projection, not from the incoming position.
                    projected.X = (position.X + projected.X) / 2;
                }
                else
                {
                    point3D.x = this.m_p3DMarker.x;
                    point3D.y = this.m_xyZero;
                    projected = this.m_engine3D.Project(ref point3D);
                    projected.Y = (position.Y + projected.Y) / 2;
                }
                position.X = projected.X;
                position.Y = projected.Y;
            }

            position.Y += offset.Y;
            position.X += offset.X;
            // A null label means an event handler marked it handled, so nothing is painted. The
            // current point is still restored.
            if (label != null)
            {
                this.PaintPointLabel(drawText, label, position);
            }
            this.m_currentPoint = savedPoint;
        }

        public override void PaintPointLabel(DrawText drawText, string text, Point position)
        {
            if (this.m_labelRenderer != null)
            {
                // The renderer gets the marker clearance (size + 1), or 0 when the series has no
                // marker, and adds the label itself.
                int markerOffset;
                if (((this.m_dwTypeProp & GalleryProp.Marker) != 0) && (this.m_attributesThis.markerShape != 0))
                {
                    markerOffset = this.m_attributesThis.markerSize + 1;
                }
                else
                {
                    markerOffset = 0;
                }
                this.m_labelRenderer.AddLabel(drawText, text, position, markerOffset, this.m_labelFont, this.m_labelBrush, this.m_labelPen);
                return;
            }

            // CurrentObject is cleared while the label is drawn and restored afterwards.
            object currentObject = this.m_gx.CurrentObject;
            this.m_gx.CurrentObject = null;
            if ((this.m_labelBrush != null) || (this.m_labelPen != null))
            {
                Rectangle bounds;
                // When GetTextBounds returns polygon points, the background follows that polygon.
                // Otherwise it falls back to the rectangle passed out in bounds.
                Point[] polygonPoints = drawText.GetTextBounds(this.m_gx, this.m_labelFont, text, position, out bounds);
                if (polygonPoints != null)
                {
                    // The fill comes before the outline so the pen's border stays visible on top
                    // of the brush.
                    if (this.m_labelBrush != null)
                    {
                        this.m_gx.FillPolygon(this.m_labelBrush, polygonPoints);
                    }
                    if (this.m_labelPen != null)
                    {
                        this.m_gx.DrawPolygon(this.m_labelPen, polygonPoints);
                    }
                }
                else
                {
                    if (this.m_labelBrush != null)
                    {
                        this.m_gx.FillRectangle(this.m_labelBrush, bounds);
                    }
                    if (this.m_labelPen != null)
                    {
                        this.m_gx.DrawRectangle(this.m_labelPen, bounds);
                    }
                }
            }
            drawText.DrawString(this.m_gx, this.m_labelFont, text, position);
            this.m_gx.CurrentObject = currentObject;
        }

        public override string GetPointLabelFromEvent(Axis axis, string text, int series, int point)
        {
            // Only axes with the Notify style raise the event. All others return the text
            // unchanged.
            if ((axis.Style & AxisStyles.Notify) == 0)
            {
                return text;
            }
            PointLabelEventArgs args = new PointLabelEventArgs(text, series, point, axis);
            this.m_labelEvents.OnGetPointLabel(args);
            if (args.TextChanged)
            {
                text = args.Text;
            }
            // Handled wins over any changed text. Returning null tells PaintCurrentPointLabel to
            // draw nothing.
            if (args.Handled)
            {
                return null;
            }
            return text;
        }

        public override string GetAxisLabelFromEvent(Axis axis, string text)
        {
            if ((axis.Style & AxisStyles.Notify) == 0)
            {
                return text;
            }
            AxisLabelEventArgs args = new AxisLabelEventArgs(axis, text);
            this.m_labelEvents.OnGetAxisLabel(args);
            // Unlike point labels, axis labels cannot be suppressed here. Only a changed text is
            // taken.
            if (!args.TextChanged)
            {
                return text;
            }
            return args.Text;
        }

        public override int GetMarkerPos(int series, int point, out double value)
        {
            Axis axis = this.m_axisX;
            // With UseXData the X value is read from the data. Otherwise the point index is mapped
            // onto the axis range.
            if ((this.m_flags & PaintMarkFlags.UseXData) != 0)
            {
                value = this.m_scaleInfo.m_data.X[series, point];
            }
            else if ((axis.Style & AxisStyles.Inverted) == 0)
            {
                // Non-inverted: with ValidatedMin 0, point 3 gives 3, or 3.5 when centered.
                value = point + axis.ValidatedMin;
                if ((this.m_dwTypeProp & GalleryProp.Centered) != 0)
                {
                    value += 0.5;
                }
            }
            else
            {
                // Inverted: with ValidatedMax 10, point 3 gives 14, or 13.5 when centered.
                value = axis.ValidatedMax + point + 1.0;
                if ((this.m_dwTypeProp & GalleryProp.Centered) != 0)
                {
                    value -= 0.5;
                }
            }
            return axis.ValueToPixel(value);
        }

        private static void AddClipPointsOnHorizontalEdge(ref RECT segment, ref RECT clip, ref Point[] points, ref int count, int x)
        {
            // At most two crossing points are kept, which leaves the third slot of points for the
            // segment end added by ClipSegmentToRect.
            if (count >= 2)
            {
                return;
            }
            // A zero-width segment is skipped, so the width passed as the last argument to
            // Proportion is never zero.
            if (segment.right == segment.left)
            {
                return;
            }
            // y is found at the given x from segment.top, using AdornmentRenderer.Proportion of
            // the segment's height, the x offset from segment.left and its width. The point is
            // kept only if y lies within clip's top and bottom.
            int y = segment.top + AdornmentRenderer.Proportion(segment.bottom - segment.top, x - segment.left, segment.right - segment.left);
            if ((y < clip.top) || (y > clip.bottom))
            {
                return;
            }
            points[count++] = new Point(x, y);
        }

        private static void AddClipPointsOnVerticalEdge(ref RECT segment, ref RECT clip, ref Point[] points, ref int count, int y)
        {
            if (count >= 2)
            {
                return;
            }
            if (segment.top == segment.bottom)
            {
                return;
            }
            // Mirror of the horizontal case: x is found at the given y, and the point is kept only
            // if x lies within clip's left and right.
            int x = segment.left + AdornmentRenderer.Proportion(segment.right - segment.left, y - segment.top, segment.bottom - segment.top);
            if ((x < clip.left) || (x > clip.right))
            {
                return;
            }
            points[count++] = new Point(x, y);
        }

        private static void ClipSegmentToRect(ref RECT clipRect, ref RECT segment, int scaleX, int scaleY, bool clipTopBottom, bool clipLeftRight, Outside startOutside, Outside endOutside, ref Point[] points, ref int count)
        {
            // Both rectangles are passed by ref, so the caller's clipRect and segment are left
            // scaled after this call.
            clipRect.left = clipRect.left * scaleX;
            clipRect.top = clipRect.top * scaleY;
            clipRect.right = clipRect.right * scaleX;
            clipRect.bottom = clipRect.bottom * scaleY;
            segment.left = segment.left * scaleX;
            segment.top = segment.top * scaleY;
            segment.right = segment.right * scaleX;
            segment.bottom = segment.bottom * scaleY;

            if (clipTopBottom)
            {
                Outside outside = startOutside | endOutside;
                // Here the segment is left out when it is horizontally outside and both ends share
                // the same bits under mask 12. Neither this early return nor the next one appends
                // the end point, so count is unchanged.
                if (((outside & Outside.Horizontal) != 0) && (((int) startOutside & 12) == ((int) endOutside & 12)))
                {
                    return;
                }
                if ((startOutside == endOutside) && ((outside & Outside.Vertical) == 0))
                {
                    return;
                }

                int minY = Math.Min(segment.top, segment.bottom);
                int maxY = Math.Max(segment.top, segment.bottom);
                RECT rect = default(RECT);
                rect.left = Math.Max(clipRect.left, Math.Min(segment.left, segment.right));
                rect.top = Math.Max(clipRect.top, minY);
                rect.right = Math.Min(clipRect.right, Math.Max(segment.left, segment.right)) + 1;
                // rect is the overlap of the clip rectangle and the segment's bounding box,
                // widened by one on the right and bottom so edge points count as inside.
                rect.bottom = Math.Min(clipRect.bottom, maxY) + 1;

                if (!rect.IsEmpty())
                {
                    if ((outside & Outside.Up) != 0)
                    {
                        AddClipPointsOnVerticalEdge(ref segment, ref rect, ref points, ref count, clipRect.top);
                    }
                    if ((outside & Outside.Down) != 0)
                    {
                        AddClipPointsOnVerticalEdge(ref segment, ref rect, ref points, ref count, clipRect.bottom);
                    }
                }

                if (clipLeftRight)
                {
                    if ((outside & Outside.Vertical) != 0)
                    {
                        // For the left and right edges, the vertical limit of rect is reset to the
                        // segment's own y range whenever the segment leaves through the top or
                        // bottom.
                        rect.top = minY;
                        rect.bottom = maxY + 1;
                    }
                    if ((outside & Outside.Left) != 0)
                    {
                        AddClipPointsOnHorizontalEdge(ref segment, ref rect, ref points, ref count, clipRect.left);
                    }
                    if ((outside & Outside.Right) != 0)
                    {
                        AddClipPointsOnHorizontalEdge(ref segment, ref rect, ref points, ref count, clipRect.right);
                    }
                }
            }

            // With two crossings, they are ordered so the one nearer segment.left in X comes
            // first. This keeps the points in the order the segment runs.
            if ((count == 2) && (Math.Abs(points[0].X - segment.left) > Math.Abs(points[1].X - segment.left)))
            {
                AdornmentRenderer.Swap(ref points[0], ref points[1]);
            }

            // The segment's end point is always appended after any crossings, so points needs room
            // for count + 1 entries.
            points[count].X = segment.right;
            points[count].Y = segment.bottom;
            count++;

            for (int i = 0; i < count; i++)
            {
                // Each point is clamped into the scaled clip rectangle, then multiplied by scaleX
                // and scaleY.
                if (points[i].X < clipRect.left)
                {
                    points[i].X = clipRect.left;
                }
                else if (points[i].X > clipRect.right)
                {
                    points[i].X = clipRect.right;
                }
                if (points[i].Y < clipRect.top)
                {
                    points[i].Y = clipRect.top;
                }
                else if (points[i].Y > clipRect.bottom)
                {
                    points[i].Y = clipRect.bottom;
                }
                points[i].X *= scaleX;
                points[i].Y *= scaleY;
            }
        }

        public override void GetPointPos()
        {
            // On a horizontal chart the value runs along x and the point index along y. Otherwise
            // the roles are swapped.
            if (this.m_scaleInfo.m_bHorizontal)
            {
                this.m_p3DMarker.x = this.m_xyValue;
                this.m_p3DMarker.y = this.m_xyIndex;
                return;
            }
            this.m_p3DMarker.x = this.m_xyIndex;
            this.m_p3DMarker.y = this.m_xyValue;
        }
    }
}
