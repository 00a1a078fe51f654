/*
 * Paints one axis of a chart: its tick marks, grid lines, interlaced grid bands and labels,
 * running a minor pass and then a major pass over the axis range. PaintAxis takes the drawing
 * context and scale from the MarkPainter and the per-axis layout from AxisPaintInfo. It asks
 * labelFormatter for the first tick and each later step, and asks the optional sections object for
 * per-value attributes. Each tick is then handed to DrawTickMarks or DrawReverseTickMarks and to
 * PaintLabel. The method writes gaps, offsets and the last x/y position back into info, so callers
 * read those after the call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Represents the base class for an axis. Derives from AxisSectionBase and implements the IPersistable. 
    /// Functions include Configuring axes, labels, calculating how to display values, plotting and highlighting axes.
    /// </summary>
    public abstract partial class Axis : AxisSectionBase, IPersistable, Internal.ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
    {
        #region -- private --

        /// <summary>
        /// Draws ticks, grids, bands and labels for the range min..max. rects[info.nRectangleIndex]
        /// bounds the plot area. info.back selects the back or front layer. When the painter is
        /// detecting, the pass stops at the first label that passes DetectCheck.
        /// </summary>
        private void PaintAxis(PaintMarkBase markPaint, System.Drawing.Rectangle[] rects, RepaintFlags flags, AxisPaint axisPaint, ref SectionAttributes attributes, ref AxisPaintInfo info, double min, double max)
        {
            // The cast is unchecked, so markPaint must be a MarkPainter; anything else fails on
            // the next line.
            MarkPainter painter = markPaint as MarkPainter;
            IGraphicsEx gx = painter.m_gx;
            ScaleInfoBase scaleInfoBase = painter.m_scaleInfo;
            bool is3D = painter.IsFlag(AttributesFlags.Show3D);
            SmoothFlags smoothFlags = gx.Smooth;

            // Ticks at the plot edges are skipped unless the edge is drawn anyway: with no axes
            // style, with a 3D math style, or when the repaint flags name this axis's side.
            bool drawFirstEdge = painter.m_axesStyle == AxesStyle.None || (is3D && painter.m_axesStyle == AxesStyle.Math);
            int x = 0;
            int y = 0;

            if (info.bHorz)
            {
                if (info.bAxis2)
                {
                    if ((RepaintFlags.AxisTop & flags) != 0)
                    {
                        drawFirstEdge = true;
                    }
                }
                else
                {
                    if ((RepaintFlags.AxisBottom & flags) != 0)
                    {
                        drawFirstEdge = true;
                    }
                }
                // horz axis
                y = info.xyAxis;
                // The gap from the axis line is the base gap plus either the 3D wall depth or the
                // tick length. In 3D the wall is used only for the first axis of a group that is
                // not on the z wall.
                info.yGap = info.nGap;

                if (is3D && info.zAxis != scaleInfoBase.m_zWall && info.bFirstInGroup && info.nWall != 0)
                {
                    info.yGap += info.nWall;
                }
                else
                {
                    info.yGap += info.nTick;
                }
            }
            else
            {
                if (info.bAxis2)
                {
                    if ((RepaintFlags.AxisRight & flags) != 0)
                    {
                        drawFirstEdge = true;
                    }
                }
                else
                {
                    if ((RepaintFlags.AxisLeft & flags) != 0)
                    {
                        drawFirstEdge = true;
                    }
                }
                // vertical axis
                x = info.xyAxis;
                info.xGap = info.nGap;

                if (is3D && info.zAxis != scaleInfoBase.m_zWall && info.bFirstInGroup && info.nWall != 0)
                {
                    // For vertical axes the wall depth is subtracted with the sign of m_x3DSig, so
                    // the gap follows the 3D projection direction.
                    info.xGap -= scaleInfoBase.m_x3DSig * info.nWall;
                }
                else
                {
                    info.xGap += info.nTick;
                }
            }

            // The far edge is also drawn in math style, even when the near edge is not.
            bool drawLastEdge = drawFirstEdge || painter.m_axesStyle == AxesStyle.Math;

            bool useXData = IsScrollBarAllowed(scaleInfoBase.m_bUseXData);
            double halfOffset = 0.0;
            if (useXData)
            {
                // With x data, values name slot centres, so the range is shifted by half a slot.
                // For example, max 10 becomes 9.5 and the first value becomes min + 0.5.
                halfOffset = 0.5;
                max -= halfOffset;
            }

            // A separate minor pass runs only when the minor step is nonzero and differs from the
            // label spacing. In that case the loop runs twice, minor first and then major, because
            // the flag is set to true at the end of each pass.
            bool major = (minorStepValue == labelSpacing) || (minorStepValue == 0);
            bool repeat = true;

            while (repeat)
            {
                bool paintLabels;
                int intervalCount;
                double step;
                GridLine gridLine;
                if (major)
                {
                    // Labels are painted only in the major pass, and only if the text is not
                    // hidden and the caller asked for labels.
                    paintLabels = (styles & AxisStyles.HideText) == 0 && (axisPaint & AxisPaint.Labels) != 0;
                    intervalCount = firstLabelIndex;
                    step = labelSpacing;  // this is the main grid interval in the axis
                    gridLine = this.Grids.Major;
                    repeat = false;
                }
                else
                {
                    paintLabels = false;
                    intervalCount = 0;
                    step = minorStepValue;
                    gridLine = this.Grids.Minor;
                }
                // Grid lines go in the back layer unless GridFront is set, in which case they go
                // only in the front layer. No grid is drawn while detecting.
                attributes.ReadGridInfo(painter, gridLine, info.highlightGridState);
                attributes.major = major;

                if (painter.m_bDetecting)
                {
                    attributes.showGrid = false;
                }

                if (info.back && (styles & AxisStyles.GridFront) != 0)
                {
                    attributes.showGrid = false;
                }

                if (!info.back && (styles & AxisStyles.GridFront) == 0)
                {
                    attributes.showGrid = false;
                }
                info.lastLabelIndex = -1;

                info.labelOffset = 0;

                int realTimeOffset = 0;
                double labelShift = 0.0;

                if (useXData)
                {
                    labelShift = halfOffset;
                    realTimeOffset = scaleInfoBase.m_data.RealTimeDataOffset;
                    info.labelOffset = scaleInfoBase.m_data.RealTimeLabelOffset;
                }

                // calc min and max values
                bool fromZero = StartsAboveZero();
                double value = fromZero ? 0.0 : min + halfOffset;

                bool centered = major && (styles & AxisStyles.Centered) != 0;

                double start = ToScaleSpace(fromZero ? 0.0 : info.paintMin + halfOffset);
                // ComputeFirstTick gives the distance to the first tick and may switch centering
                // on or off. A negative result is clamped to zero.
                step = System.Math.Max(labelFormatter.ComputeFirstTick(ToScaleSpace(value), start, step, ref centered), 0.0);

                // Centered labels force the end ticks to be clamped, so the label slots between
                // ticks close at min and max.
                bool clampEnds = (styles & AxisStyles.ShowEnds) != 0 || centered;

                int tickSize = info.nTick;
                if (!major)
                {
                    // Minor ticks are half length by integer division, so a 7-pixel tick becomes
                    // 3.
                    tickSize /= 2;
                }
                info.gridOffset = 0.0;

                if (centered)
                {
                    if (useXData)
                    {
                        info.gridOffset = halfOffset;
                    }
                    if ((styles & AxisStyles.LongTick) != 0 && major && !painter.m_rotatedView)
                    {
                        if (info.nTick < 0)
                        {
                            // Long ticks on a centered axis are extended by the label size in the
                            // direction the tick already points.
                            tickSize -= info.labelPixels;
                        }
                        else
                        {
                            tickSize += info.labelPixels;
                        }
                    }
                }

                // On a linear axis, the major pass starts after firstLabelIndex intervals of the
                // minor step. For example, index 3 with minor step 2 gives a start of 6, or 5 with
                // x data because the half-slot shift is already applied.
                if (logBase == 0 && intervalCount != 0)
                {
                    double distance = intervalCount;
                    if (minorStepValue > 0)
                    {
                        distance *= minorStepValue;
                    }

                    if (useXData)
                    {
                        step = distance - 1.0;
                    }
                    else
                    {
                        step = distance;
                    }
                }

                info.dataOffset = 0.0;
                if (useXData && realTimeOffset != 0)
                {
                    double range = System.Math.Abs(labelSpacing);
                    // With a real-time offset, dataOffset is the part of (offset minus label
                    // offset) left over after whole label spacings. The first tick is also pushed
                    // to the next spacing boundary. For example, offset 7 and spacing 5 give a
                    // remainder of 2, so the step grows by 3.
                    info.dataOffset = realTimeOffset - info.labelOffset - GeometryUtils.FloorTolerant((realTimeOffset - info.labelOffset) / range) * range;
                    int remainder = (int)(realTimeOffset - GeometryUtils.FloorTolerant(realTimeOffset / range) * range);
                    if (remainder != 0)
                    {
                        step += range - remainder;
                    }
                }
                value += step;
                // The index counts ticks from the truncated start value and decides which bands
                // are interlaced.
                int index = (int)(min + halfOffset);

                if (sections != null)
                {
                    sections.ResetState(false);
                }

                int pixel = 0;
                int startPixel = centered ? ValueToPixel(min) : 0;
                int lastPixel = startPixel;
                bool reachedMin = false;
                bool reachedMax = false;
                int direction = 1;
                bool first = true;
                bool secondLevel;
                bool showLabel;

                while (true)
                {
                    // The tolerance is a thousandth of the step, so rounding error does not drop
                    // the tick at max or min.
                    double tolerance = direction * (step / 1000.0);
                    bool forceLabel = false;

                    if (value > max + tolerance)
                    {
                        // Past max, one extra tick is snapped exactly to max when ends are
                        // clamped, and it is forced to carry a label. The step is reset to the
                        // distance from the previous tick, so centered labels and bands fit the
                        // short last slot.
                        if (clampEnds && !reachedMax && value != max + step)
                        {
                            step = max - (value - step);
                            reachedMax = true;
                            value = max;
                            lastPixel = pixel;
                            forceLabel = true;
                        }
                        else
                        {
                            if (!fromZero)
                            {
                                break;
                            }
                            // continue painting on the negative side
                            value = -step;
                            step = -step;
                            direction = -1;
                            index = 1;
                            if (sections != null)
                            {
                                sections.RestoreAttributes(ref attributes);
                                sections.ResetState(true);
                            }
                            continue;
                        }
                    }

                    if (value < min - tolerance)
                    {
                        // Below min, painting stops unless one clamped tick exactly at min is
                        // still owed.
                        if (!clampEnds || reachedMin || value == min + step)
                        {
                            break;
                        }
                        value = min;
                        reachedMin = true;
                        lastPixel = pixel;
                        forceLabel = true;
                    }

                    double labelPos = info.dataOffset;
                    double labelValue = value + info.labelOffset + info.dataOffset;
                    // ComputeTickMark gives the next step and may also change the label value, the
                    // second-level flag and label visibility. The step is clamped to zero or more
                    // before the walk direction is applied.
                    double nextStep = direction * System.Math.Max(labelFormatter.ComputeTickMark(value, max, out secondLevel, out showLabel, ref labelValue), 0.0);
                    labelValue = labelValue * labelValueScale / labelSpacing2;

                    if (sections != null)
                    {
                        // Sections may replace tick, grid and interlace attributes for the part of
                        // the axis that contains this label value.
                        info.axisSection = sections.FindNextSection(painter, this, major, labelValue, ref attributes);
                    }
                    bool showTick = !(attributes.tickMark == TickMark.None);

                    bool interlace = major && attributes.interlaced && info.back && !painter.m_bDetecting;
                    // Bands are filled on alternating ticks. The parity is taken against the
                    // real-time offset so bands do not flicker as data scrolls. Band ends are
                    // swapped on the reverse walk so the lower value comes first.
                    if (interlace && (index & 1) != (realTimeOffset & 1))
                    {
                        SolidBrush sb = new SolidBrush(attributes.colorInterlaced);
                        if (direction < 0)
                        {
                            painter.FillGridBand(sb, attributes.colorInterlaced, value + nextStep + info.gridOffset, value + info.gridOffset, this);
                        }
                        else
                        {
                            painter.FillGridBand(sb, attributes.colorInterlaced, value + info.gridOffset, value + info.gridOffset + nextStep, this);
                        }
                        sb.Dispose();
                    }

                    // The current object is cleared while ticks and grids are drawn and then
                    // restored before labels, so only labels are attributed to it.
                    object obj = gx.CurrentObject;
                    gx.CurrentObject = null;
                    pixel = ValueToPixel(scaleInfoBase, value + info.gridOffset);

                    if (attributes.dashLine)
                    {
                        // Smoothing is turned off for dashed lines and restored right after the
                        // tick is drawn.
                        gx.Smooth = SmoothFlags.None;
                    }

                    if (info.bHorz)
                    {
                        x = pixel;
                        if (showTick || attributes.showGrid)
                        {
                            // Ticks within one pixel of the plot rectangle's left or right edge
                            // are skipped unless that edge is drawn.
                            if ((drawLastEdge || x < rects[info.nRectangleIndex].Right - 1) &&
                                (drawFirstEdge || x > rects[info.nRectangleIndex].Left + 1))
                            {
                                DrawReverseTickMarks(painter, ref info, x, ref attributes, tickSize);
                            }
                        }
                    }
                    else
                    {
                        y = pixel;
                        if (showTick || attributes.showGrid)
                        {
                            // For vertical axes the top edge is moved by edgeOffset and the bottom
                            // edge by bottomMargin before the same one-pixel test.
                            if ((drawLastEdge || y > rects[info.nRectangleIndex].Top + edgeOffset + 1) &&
                                (drawFirstEdge || y < rects[info.nRectangleIndex].Bottom - bottomMargin - 1))
                            {
                                DrawTickMarks(painter, ref info, y, ref attributes, tickSize);
                            }
                        }
                    }

                    if (attributes.dashLine)
                    {
                        gx.Smooth = smoothFlags;
                    }

                    if (centered)
                    {
                        // Centered labels sit half a step back from the tick, between two ticks.
                        // The first label has no tick before it, so it is either shifted by the
                        // half slot, forced on, or hidden when the step is zero.
                        labelPos -= step / 2.0 - labelShift;
                        if (first)
                        {
                            if (useXData)
                            {
                                labelPos -= halfOffset;
                            }
                            else if (step != 0.0)
                            {
                                forceLabel = true;
                            }
                            else
                            {
                                showLabel = false;
                            }
                        }
                    }
                    gx.CurrentObject = obj;

                    if (paintLabels && showLabel &&
                        (labelPos == 0.0 || value + labelPos <= max || value + labelPos >= min))
                    {
                        // check window range
                        if (info.clipped && customSteps != null)
                        {
                            // For clipped axes with custom steps, each label's size and bounds
                            // depend on its own step, so they are recomputed for every tick.
                            Size labelSize = ComputeLabelSize(step, info.clipped, info.bHorz, info.useTwoLevels, info.szLabel);
                            info.rcLabel = GetAlignedBounds(info.alignment, info.lineAlignment, labelSize);
                        }

                        PaintLabel(painter, ref info, x, y, ref attributes, value, index, pixel, ref lastPixel, ref startPixel, forceLabel, labelPos, labelValue, secondLevel);

                        if (painter.m_bDetecting && painter.DetectCheck())
                        {
                            // A hit during detection is recorded in axisPaintRet and ends the
                            // walk.
                            info.axisPaintRet = info.axisPaintRet | AxisPaint.Detected;
                            break;
                        }
                    }

                    // next
                    index++;
                    // The step returned by ComputeTickMark becomes the step for the next tick, so
                    // the spacing between ticks can vary.
                    step = nextStep;
                    value += step;
                    first = false;
                }

                if (sections != null)
                {
                    // Attributes changed by sections are restored so the next pass starts from the
                    // axis's own settings.
                    sections.RestoreAttributes(ref attributes);
                }

                if (attributes.penGrid != null)
                {
                    attributes.penGrid.Dispose();
                }

                // After the minor pass, the loop repeats as the major pass. The major pass itself
                // cleared the repeat flag, so the loop ends after it.
                major = true;
            }

            // The last tick pixel and the axis line position are stored for the caller.
            info.xAct = x;
            info.yAct = y;
        }

        #endregion
    }
}
