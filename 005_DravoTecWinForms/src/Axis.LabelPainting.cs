/*
 * Draws the label side of a chart axis: a highlighted axis value with its tick mark and boxed
 * readout, single tick labels in 2D or projected 3D, and the axis line. It also carves the label
 * band out of a layout rectangle, resolves dimming from the highlight state, and picks the label
 * rotation and alignment. The methods share state through the ref AxisPaintInfo and
 * SectionAttributes passed by the caller, and through fields such as bounds and labelAngle.
 * ComputeLabelAngle writes info.alignment and info.lineAlignment, and PaintLabel reads
 * info.alignment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DravoTec.WinForms{ 
#region Axis
public abstract partial class Axis
{
	#region Axis code
#region Axis:SubRoutines
    /// <summary>
    /// Draws only when highlight mode includes On, the axis itself is Highlighted and its AxisValue
    /// is highlightable; any other case returns before drawing anything.
    /// </summary>
    private void PaintAxisValue(MarkPainter painter, ref Internal.AxisPaintInfo info, 
		    ref Internal.SectionAttributes attr, int x, int y)
    {
	    if ((painter.m_modeHighlight & Internal.Highlight.HighlightModes.On) == 0)
		    return;
	    Internal.IGraphicsEx gx = painter.m_gx;
	    Internal.Highlight.AxisValue av = new Internal.Highlight.AxisValue(this);
	    Internal.Highlight.IHighlightResolver ihr = painter.m_highlightManager.Resolver;
	    bool ok = false;
	    if (ihr.GetState(Internal.Highlight.HighlightType.Axis, av) == HighlightState.Highlighted)
		    ok = ihr.CanHighlight(Internal.Highlight.HighlightType.AxisValue, av) 
		        != Internal.Highlight.Highlightable.No;
	    if (!ok)
		    return;

	    // Tick styling comes from the major grid tick mark and is forced to HighlightState.Always,
	    // so the marker is not dimmed.
	    attr.ReadLineInfo(painter, Grids.Major, Grids.Major.TickMark, true, HighlightState.Always);
	    double value = av.Value;
	    // The marker sits at value plus gridOffset, while the printed text further down uses
	    // labelOffset plus dataOffset instead.
	    int dv = ValueToPixel(value + info.gridOffset);
	    // Smoothing is switched off while a dashed tick is drawn and restored afterwards, so the
	    // graphics state is unchanged on return.
	    Internal.SmoothFlags nSmoothSave = gx.Smooth;
	    if (attr.dashLine)
		    gx.Smooth = Internal.SmoothFlags.None;
	    if (info.bHorz)
	    {
		    x = dv;
		    DrawReverseTickMarks(painter, ref info, x, ref attr, info.nTick);
	    }
	    else 
	    {
		    y = dv;
		    DrawTickMarks(painter, ref info, y, ref attr, info.nTick);
	    }
	    if (attr.dashLine)
		    gx.Smooth = nSmoothSave;

	    // On the back pass only the tick is drawn; the Grid and After flags in axisPaintRet record
	    // that more painting is needed, and the label box is left for that pass.
	    if (info.back)
	    {
		    info.axisPaintRet |= 
			    Internal.AxisPaint.Grid | Internal.AxisPaint.After;
		    return;
	    }

	    double valuem = value + info.labelOffset + info.dataOffset;
	    string s = labelFormatter.FormatLabel(valuem, GetActiveFormat());
	    Size sz = info.gx.MeasureString(s, Font).ToSize();

	    // The box sits 6 pixels from the tick. On a horizontal axis, axis 2 puts it left of and
	    // below the point, and the other axis puts it right of and above. A vertical axis only
	    // changes the side and drops it 4 pixels.
	    if (info.bHorz)
	    {
		    if (info.bAxis2)
		    {
			    x -= sz.Width + 6;
			    y += 6;
		    }
		    else
		    {
			    x += 6;
			    y -= sz.Height + 6;
		    }
	    }
	    else
	    {
		    if (info.bAxis2)
			    x -= sz.Width + 6;
		    else
			    x += 6;
		    y += 4;
	    }

	    Rectangle rc = new Rectangle(new Point(x, y), sz);
	    // The box is padded by 2 by 1 pixels for the fill and border, then shrunk back so the text
	    // starts at the unpadded corner.
	    rc.Inflate(2, 1);
	    info.gx.FillRectangle(SystemBrushes.Info, rc);
	    info.gx.DrawRectangle(Pens.Black, rc);
	    rc.Inflate(-2, -1);
	    info.gx.DrawString(s, Font, Brushes.Black, rc.X, rc.Y, StringFormat.GenericDefault);
    }

    private void PaintLabel(MarkPainter painter, ref Internal.AxisPaintInfo info, int x, int y, 
		    ref Internal.SectionAttributes attr, double value, 
		    int tick, int position, ref int lastPosition, ref int lastPositionAlt, bool checkOverlap, double offset, 
		    double labelValue, bool checkUnclipped)
    {
	    // A label offset different from the grid offset moves the label along the axis to its own
	    // pixel.
	    if (offset != info.gridOffset)
	    {
		    int ix = ValueToPixel(value + offset);
		    if (info.bHorz)
			    x = ix;
		    else
			    y = ix;
	    }

	    x -= info.xGap;
	    y += info.yGap;

	    Point point;
	    // In 3D the point is projected. A label on the wall plane is pushed off it by zSig times
	    // nWall.
	    if (info.is3D)
	    {
		    Internal.Point3D point3D = new Internal.Point3D();
		    point3D.x = x;
		    point3D.y = y;
		    point3D.z = info.zAxis;

		    Internal.ScaleInfoBase info2 = painter.m_scaleInfo;
		    if (info.zAxis == info2.m_zWall)
			    point3D.z = point3D.z + info2.m_zSig * info.nWall;
		    point = painter.m_engine3D.Project(ref point3D);
	    }
	    else
		    point = new Point(x, y);

	    // With two-level labels, ticks whose parity matches labelOffset go to the second row. For
	    // example, with labelOffset 0, tick 2 is moved and tick 3 is not; the row is one label
	    // height or width away in the iDir direction.
	    bool alternate = info.useTwoLevels && (tick & 1) == (info.labelOffset & 1);
	    if (alternate)
	    {
		    if (info.bHorz)
			    point.Y += info.iDir * info.szLabel.Height;
		    else
			    point.X -= info.iDir * info.szLabel.Width;
	    }

	    if (info.rightAligned && info.alignment == StringAlignment.Far)
		    point.X += info.szLabel.Width;

	    string s = string.Empty;
	    // Label index example: paintMin 0, dataOffset 0, scale 1 and value 2.95 give floor(3.05) =
	    // 3; the added 0.1 absorbs rounding just below a whole step.
	    int l = (int)GeometryUtils.FloorTolerant((value - info.paintMin + info.dataOffset) / labelValueScale + 0.1);
	    if (info.hasLabels)
	    {
		    // A label with the same index as lastLabelIndex stays empty, so a repeated index
		    // prints nothing.
		    if (l != info.lastLabelIndex)
			    s = info.pLabel[l];
	    }
	    else
	    {
		    s = labelFormatter.FormatLabel(labelValue, valueFormat);
		    // Overlap check per row: for example, with lastPosition 100, position 130 and a
		    // measured width of 40, 40 is greater than 30, so the label is blanked and
		    // lastPosition stays 100.
		    if (checkOverlap || (!info.clipped && checkUnclipped))
		    {
			    int space = Math.Abs(position - (alternate ? lastPositionAlt : lastPosition));
			    Size szLabel = info.gx.MeasureString(s, attr.font).ToSize();
			    if (labelAngle != 0)
				    RotateSize(info.bHorz, ref szLabel, labelAngle);

			    if (info.bHorz ? szLabel.Width > space : szLabel.Height > space)
				    s = string.Empty;
			    else if (alternate)
				    lastPositionAlt = position;
			    else
				    lastPosition = position;
		    }
	    }

	    Rectangle rc = new Rectangle(info.rcLabel.Left + point.X, info.rcLabel.Top + point.Y, 
		    info.rcLabel.Width, info.rcLabel.Height);
	    // In detecting mode the label rectangle is filled solid black instead of drawing text,
	    // then the method returns.
	    if (painter.m_bDetecting)
	    {
		    info.gx.FillRectangle(Brushes.Black, rc);
		    return;
	    }

	    // An event handler on the painter may replace the text before it is drawn.
	    s = painter.GetAxisLabelFromEvent(this, s);
	    if (!info.clipped)
	    {
		    attr.udt.DrawString(info.gx, attr.font, s, point);
		    return;
	    }

	    // A clipped label that is allowed to wrap gets adjustedSize as its height.
	    if ((attr.udt.FormatFlags & StringFormatFlags.NoWrap) == 0)
		    rc.Height = info.adjustedSize;
	    attr.udt.DrawString(info.gx, attr.font, s, ref rc);
    }

    /// <summary>
    /// Reserves a strip of adjustedSize, capped at the rectangle's size, as the label bounds and
    /// removes it from rects[nRectangleIndex]. For example, a horizontal non-axis-2 band of height
    /// 100 with adjustedSize 30 yields a 30-high top strip and leaves the rectangle at Y+30 with
    /// height 70.
    /// </summary>
    private void ComputeLabelBounds(Rectangle[] rects, ref Internal.AxisPaintInfo info)
    {
	    Rectangle aa = rects[info.nRectangleIndex];
	    if (!info.bHorz)
	    {
		    int width = Math.Min(info.adjustedSize, aa.Width);
		    if (info.bAxis2)
		    {
			    bounds = new Rectangle(aa.Left, aa.Top, width, aa.Height);
			    aa.X += width;
		    }
		    else 
		    {
			    bounds = new Rectangle(aa.Right - width, aa.Top, width, aa.Height);
		    }
		    aa.Width -= width;
		    // The strip is then trimmed by edgeOffset and bottomMargin so labels stay clear of the
		    // corners.
		    bounds.Y += edgeOffset;
		    bounds.Height -= bottomMargin + edgeOffset;
	    }
	    else 
	    {
		    int height = Math.Min(info.adjustedSize, aa.Height);
		    if (info.bAxis2)
		    {
			    bounds = new Rectangle(aa.Left, aa.Bottom - height, aa.Width, height);
		    }
		    else 
		    {
			    bounds = new Rectangle(aa.Left, aa.Top, aa.Width, height);
			    aa.Y += height;
		    }
		    aa.Height -= height;
		    bounds.X += bottomMargin;
		    bounds.Width -= bottomMargin + edgeOffset;
	    }
	    rects[info.nRectangleIndex] = aa;
    }

    /// <summary>
    /// Returns Never when highlighting is Off and Normal when the axis cannot be highlighted.
    /// Otherwise it returns the resolver state, and Dimmed dims both colors through
    /// painter.DimmedColor.
    /// </summary>
    private HighlightState ResolveHighlight(MarkPainter painter, ref Color lineColor, ref Color labelColor)
    {
	    HighlightState a = HighlightState.Never;
	    if (painter.m_modeHighlight == Internal.Highlight.HighlightModes.Off)
		    return a;
	    bool bColor1 = false, bColor2 = false;
	    Internal.Highlight.AxisValue av = 
		    new Internal.Highlight.AxisValue(this);
	    Internal.Highlight.IHighlightResolver ihr = 
		    painter.m_highlightManager.Resolver;
	    if (ihr.CanHighlight(Internal.Highlight.HighlightType.Axis, 
		    av) == Internal.Highlight.Highlightable.No)
		    a = HighlightState.Normal;
	    else
	    {
		    av.Axis = this;
		    a = ihr.GetState(Internal.Highlight.HighlightType.Axis, av);
		    if (a == HighlightState.Dimmed)
			    bColor2 = bColor1 = true;
	    }
	    if (bColor2)
		    labelColor = painter.DimmedColor(labelColor);
	    if (bColor1)
		    lineColor = painter.DimmedColor(lineColor);
	    return a;
    }

    /// <summary>
    /// Positions the axis labels: sets the alignment and returns the actual rotation
    /// </summary>
    private int ComputeLabelAngle(MarkPainter painter, Rectangle[] rects, 
		    ref Internal.AxisPaintInfo info, out Internal.DrawTextStyles textStyles)
    {
	    // The result is in tenths of a degree: a labelAngle of 45 yields 450 before any 3D
	    // correction.
	    int nu = this.labelAngle * 10;
	    bool _bHorz = info.bHorz;
	    // For a horizontal axis in a rotated view with RotateText, the on-screen slope of the
	    // horizontal line from the center of rects[5] to its right edge is added. When AngleY is
	    // between 90 and 270, that vector is taken in the opposite direction.
	    if (painter.m_rotatedView && info.bHorz && (styles & AxisStyles.RotateText) != 0)
	    {
		    Internal.Point3D pt1 = new Internal.Point3D();
		    int cX = (rects[5].Right + rects[5].Left) / 2;
		    int cY = (rects[5].Bottom + rects[5].Top) / 2;
		    pt1.x = cX;
		    pt1.y = cY;
		    pt1.z = 0;
		    painter.m_engine3D.Transform(ref pt1);

		    Internal.Point3D pt2 = new Internal.Point3D();
		    pt2.x = rects[5].Right;
		    pt2.y = cY;
		    pt2.z = 0;
		    painter.m_engine3D.Transform(ref pt2);

		    if (painter.m_engine3D.AngleY < 270 && painter.m_engine3D.AngleY > 90)
			    nu += (int)(GeometryUtils.RadiansToDegrees(Math.Atan2((double)pt2.y - (double)pt1.y, (double)pt1.x - (double)pt2.x)) * 10.0);
		    else
			    nu += (int)(GeometryUtils.RadiansToDegrees(Math.Atan2((double)pt1.y - (double)pt2.y, (double)pt2.x - (double)pt1.x)) * 10.0);
	    }
	    else if (painter.m_rotatedView)
	    {
		    // In a rotated view without that correction, labels are aligned as if not horizontal,
		    // and a horizontal axis loses two-level labels.
		    _bHorz = false;
		    info.useTwoLevels = info.useTwoLevels && !info.bHorz;
	    }

	    StringAlignment lp = StringAlignment.Near;
	    StringAlignment lq = StringAlignment.Far;
	    StringAlignment lineNear = StringAlignment.Near;
	    StringAlignment lineFar = StringAlignment.Far;
	    StringAlignment lm = StringAlignment.Center;

	    // Rotated labels get centered line alignment. A 90 or 270 degree angle on a vertical axis
	    // centers the text, with line alignment set by whether axis 2 matches the upward
	    // direction. A downward angle on a horizontal axis swaps near and far.
	    if (this.labelAngle != 0 && !painter.m_bDetecting)
	    {
		    bool upward = this.labelAngle <= 180;
		    bool vertical = this.labelAngle == 90 || this.labelAngle == 270;
		    _bHorz = false;
		    lineFar = lineNear = StringAlignment.Center;
		    if (vertical && !info.bHorz)
		    {
			    lq = lp = StringAlignment.Center;
			    lm = info.bAxis2 == upward ? StringAlignment.Near : StringAlignment.Far;
		    }
		    else if (!upward && info.bHorz)
		    {
			    lq = StringAlignment.Near;
			    lp = StringAlignment.Far;
		    }
	    }

	    textStyles = Internal.DrawTextStyles.None;

	    if (info.bHorz)
	    {
		    info.lineAlignment = info.bAxis2 ? lineFar : lineNear;
		    if (_bHorz)
		    {
			    info.alignment = StringAlignment.Center;
		    }
		    else
		    {
			    // The side is chosen from whether zSig equals x3DSig, inverted when there is no
			    // floor, compared with bAxis2.
			    bool lr = painter.m_scaleInfo.m_zSig == painter.m_scaleInfo.m_x3DSig;
			    if (!painter.m_scaleInfo.HasFloor)
				    lr = !lr;

			    if (info.bAxis2 == lr)
				    info.alignment = lq;
			    else
				    info.alignment = lp;

			    textStyles |= Internal.DrawTextStyles.SingleLine;
		    }
	    }
	    else 
	    {
		    info.lineAlignment = lm;
		    if (this.labelAngle == 0)
			    info.alignment = (styles & AxisStyles.LeftAligned) != 0 ? lp : lq;
		    else
			    info.alignment = info.bAxis2 ? lp : lq;
	    }
	    return nu;
    }


    /// <summary>
    /// Draws the line through the 3D engine one iDir step outside xyAxis, spanning the rectangle
    /// minus bottomMargin and edgeOffset. The pen is disposed in finally even if drawing throws.
    /// </summary>
    private void DrawAxisLine(MarkPainter painter, Rectangle[] rects, ref Internal.AxisPaintInfo info)
    {
	    Pen pen = painter.CreatePen(axisLine, Internal.ElementColor.DefaultLine);
	    try
	    {
		    if (info.bHorz)
		    {
			    painter.m_engine3D.DrawLine(painter.m_gx, pen, rects[info.nRectangleIndex].Left + bottomMargin, info.xyAxis - info.iDir, info.zAxis, rects[info.nRectangleIndex].Right - edgeOffset - 1, info.xyAxis - info.iDir, info.zAxis);
		    }
		    else
		    {
			    painter.m_engine3D.DrawLine(painter.m_gx, pen, info.xyAxis + info.iDir, rects[info.nRectangleIndex].Top + edgeOffset + 1, info.zAxis, info.xyAxis + info.iDir, rects[info.nRectangleIndex].Bottom - bottomMargin, info.zAxis);
		    }
	    }
	    finally
	    {
		    if (pen != null)
			    pen.Dispose();
	    }
    }
#endregion

	#endregion
} 
#endregion Axis
}
