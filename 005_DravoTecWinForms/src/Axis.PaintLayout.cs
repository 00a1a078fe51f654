/*
 * Works out where an axis and its labels go and tracks the axis's visible range. BuildPaintInfo
 * fills one AxisPaintInfo from the scale info and five layout rectangles; ApplyLabelClipping and
 * RotateSize then trim and turn the measured label size. UpdateScaleRange sets autoMin/autoMax,
 * and UpdateScroll derives scrollPosition, scrollSize and the visible pixelMin/pixelMax from those
 * limits, so it must run after the range is set. HitTest reads the same paint info to find which
 * part of the axis lies under the detect point.
 */
namespace DravoTec.WinForms
{
  using System;
  using System.Drawing;

  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;

  /// <summary>
  /// Represents an axis on the chart.
  /// </summary>
  public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
  {
    /// <summary>
    /// Gives the text rectangle relative to an anchor at the origin: Near starts at the anchor, Far
    /// ends at it, Center straddles it. For a 40x20 size with Center/Center the result is X=-20,
    /// Y=-10+1=-9. The Far and Center cases reuse the Near result for Y and change only X.
    /// </summary>
    static Rectangle GetAlignedBounds(StringAlignment sax, StringAlignment say, Size sz)
    {
      switch (sax)
      {
        default:
          switch (say)
          {
            default:
              return new Rectangle(0, 0, sz.Width, sz.Height);
            case StringAlignment.Far:
              return new Rectangle(0, -sz.Height, sz.Width, sz.Height);
            case StringAlignment.Center:
              return new Rectangle(0, -sz.Height / 2 + 1, sz.Width, sz.Height);
          }
        case StringAlignment.Far:
          {
            Rectangle r = GetAlignedBounds(StringAlignment.Near, say, sz);
            r.X = -sz.Width;
            return r;
          }
        case StringAlignment.Center:
          {
            Rectangle r = GetAlignedBounds(StringAlignment.Near, say, sz);
            r.X = -sz.Width / 2;
            return r;
          }
      }
    }

    /// <summary>
    /// Without a width margin the given margin size is returned unchanged. Otherwise the wall width
    /// in pixels, doubled when labels are fitted, replaces the width if bHeightMargin is set and
    /// the height if not, and the result is rotated by labelAngle.
    /// </summary>
    Size ComputeLabelSize(double dWallWidth,
      bool bWidthMargin, bool bHeightMargin, bool bFitLabels,
      Size szMargin)
    {
      if(!bWidthMargin)
        return szMargin;

      int nMargins = Math.Abs(DistanceToPixel(Math.Abs(dWallWidth)));
      if (bFitLabels)
        nMargins *= 2;

      Size sz = new Size();

      if(bHeightMargin)
      {
        sz.Width = nMargins;
        sz.Height = szMargin.Height;
      }
      else
      {
        sz.Height = nMargins;
        sz.Width = szMargin.Width;
      }

      RotateSize(bHeightMargin, ref sz, labelAngle);
      return sz;
    }

    /// <summary>
    /// Swaps a label box for the bounding box of the text turned by yAngle. When bHeightMargin is
    /// set the width is capped at Height/sin. For 100x20 at 30° the width is 86+10=96, capped to
    /// 40, and the height is (int)(50+8.66)=58. Only the Height*cos term is halved there.
    /// </summary>
    static void RotateSize(bool bHeightMargin, ref Size szMargin, int yAngle)
    {
      if (yAngle == 0)
        return;

      double dTheta = GeometryUtils.DegreesToRadians(yAngle);

      double dSin = Math.Abs(Math.Sin(dTheta));
      double dCos = Math.Abs(Math.Cos(dTheta));

      if(bHeightMargin) 
      { 
        int nWidth = (int)(szMargin.Width * dCos + szMargin.Height * dSin);
        // The tolerance keeps the division away from a near-zero sine.
        if (dSin > 1e-13)
        {
          int nMaxWidth = (int)(szMargin.Height / dSin);
          if (nMaxWidth < nWidth)
            nWidth = nMaxWidth;
        }
        szMargin.Height = (int)(szMargin.Width * dSin + szMargin.Height * dCos / 2d);
        szMargin.Width  = nWidth;
        return;
      }

      // The other case caps the height at Height/cos and sets the width to the full rotated
      // bounding width.
      int nHeight = (int)(szMargin.Width * dSin + szMargin.Height * dCos);
      if (dCos > 1e-13)
      {
        int nMaxHeight = (int)(szMargin.Height / dCos);
        if (nMaxHeight < nHeight)
          nHeight = nMaxHeight;
      }
      szMargin.Width  = (int)(szMargin.Width * dCos + szMargin.Height * dSin);
      szMargin.Height = nHeight;
    }

    /// <summary>
    /// The rectangles are used by index: 0 right edge and 2 left edge for vertical axes, 3 top and
    /// 1 bottom for horizontal axes, and 4 as the text bounds for label clipping.
    /// </summary>
    private AxisPaintInfo BuildPaintInfo(
      ScaleInfoBase scaleInfo,
      IGraphicsEx gx,
      bool is3D,
      Rectangle[] r)
    {
      AxisPaintInfo api = new AxisPaintInfo();
      api.gx = gx;
      api.is3D = is3D;
      api.axisPaintRet = AxisPaint.None;

      api.bAxis2  = axisPosition == AxisPosition.Far;
      api.bHorz   = IsHorizontal (scaleInfo);
      api.scrollBarVisible = HasScrollBar (scaleInfo);
      // Only the first near-side axis of a 3D chart with the ScrollBars style draws its scroll bar
      // inside the wall, so the axis line is not moved by the bar.
      api.bEmbeddedScroll    = api.scrollBarVisible && is3D &&
        scaleInfo.IsStyle (ChartStyles.ScrollBars)
        && !api.bAxis2
        && IsFirstAxis();

      api.nGap        = scaleInfo.LogicalToPhysical (1);
      api.nSeparation = scaleInfo.LogicalToPhysical (separation);

      // A visible scroll bar takes a fixed 8 pixels, used both as the axis offset and in
      // adjustedSize.
      int nScroll;
      if(api.scrollBarVisible)
        nScroll = 8;
      else
        nScroll = 0;

      int nOffset;
      if(api.bEmbeddedScroll)
        nOffset = 0;
      else
        nOffset = nScroll;

      int nWall = scaleInfo.LogicalToPhysical (scaleInfo.m_wallWidth);
      // With an embedded bar the wall must be at least 8 logical units thick to hold it, and no
      // ticks are drawn.
      if(is3D && api.bEmbeddedScroll)
      {
        api.nTick = 0;
        api.nWall = scaleInfo.LogicalToPhysical(Math.Max(scaleInfo.m_wallWidth,8));
      }
      else if(is3D)
      {
        api.nWall = nWall;
        if(api.nWall == 0)
          api.nTick = scaleInfo.LogicalToPhysical(6);
        else
          api.nTick = 0;
      }
      else
      {
        api.nWall = 0;
        api.nTick = scaleInfo.LogicalToPhysical(6);
      }

      api.rightAligned  = false;

      if(api.bHorz)
      {
        if(api.bAxis2)
        {
          api.zAxis       = scaleInfo.m_zWall;
          // Far-side axes draw their ticks outward in the opposite direction, so the tick length
          // is negated; nGap later copies this sign.
          api.nTick       = -api.nTick;
          api.nRectangleIndex     = 1;
          api.xyAxis      = r[api.nRectangleIndex].Bottom - nOffset;
        }
        else
        {
          api.zAxis       = scaleInfo.HasFloor ? ((scaleInfo.m_zSig>0) ? 0 : scaleInfo.m_zMax) : scaleInfo.m_zWall;
          api.nRectangleIndex     = 3;
          api.xyAxis      = r[api.nRectangleIndex].Top + nOffset;
        }
      }
      else
      {
        if(api.bAxis2)
        {
          api.xyAxis      = r[2].Left + nOffset;
          api.nTick       = -api.nTick;
          api.nRectangleIndex     = 2;
        }
        else
        {
          api.xyAxis      = r[0].Right - nOffset;
          api.nRectangleIndex     = 0;
        }

        // rightAligned must be computed from the position setting before bAxis2 is replaced below
        // by the z-sign-aware far-side test; iDir then follows the replaced value.
        api.rightAligned  = !(api.bAxis2 == (scaleInfo.m_zSig < 0));
        api.bAxis2 = IsOnFarSide(scaleInfo);
        api.zAxis = api.bAxis2 != (scaleInfo.m_x3DSig > 0) ?
          scaleInfo.m_zMax : 0;
      }

      api.nGap      = (api.nTick < 0) ? -api.nGap : api.nGap;

      if(axisTitle != null)
        api.sizeTitle = axisTitle.MeasureHeight(api.gx);
      else
        api.sizeTitle = 0;
      api.useTwoLevels = (styles & AxisStyles.Show2Levels) != 0;
      api.clipped = (styles & AxisStyles.NotClipped) == 0 && (!IsAutoStep || customSteps != null);
      api.iDir    = (api.bAxis2) ? -1 : 1;

      // Labels are clipped before they are rotated, so labelPrecision limits the unrotated width.
      api.pLabel  = MeasureLabels (api.gx, false, out api.szLabel);
      ApplyLabelClipping (r, ref api);

      if (labelAngle != 0)
        RotateSize (api.bHorz, ref api.szLabel, labelAngle);

      api.hasLabels = !api.pLabel.IsEmpty;

      api.labelPixels = (api.bHorz) ? api.szLabel.Height : api.szLabel.Width;
      api.lastLabelIndex = -1;
      api.labelOffset = 0;

      // paintMin is the smaller limit, whichever way the axis runs.
      api.paintMin = (autoMin < autoMax) ? autoMin : autoMax;

      api.yGap      = 0;
      api.xGap      = 0;

      api.gridOffset  = 0;
      api.dataOffset  = 0;
      api.adjustedSize  = api.labelPixels;

      // adjustedSize is the thickness the axis needs beside the plot. For example 30 label pixels
      // shown on two levels give 60, plus 8 for a separate scroll bar, separation 2, gap 1 and
      // tick 6 gives 77.
      if((styles & AxisStyles.HideText) != 0)
      {
        api.adjustedSize = 0;
      }
      else 
      {
        if((styles & AxisStyles.Show2Levels) != 0)
        {
          api.adjustedSize = api.adjustedSize*2;
        }
      }
      if(!api.bEmbeddedScroll && api.scrollBarVisible)
        api.adjustedSize += 8;
        
      api.adjustedSize += api.nSeparation + Math.Abs(api.nGap) + Math.Abs(api.nTick) + api.sizeTitle;
      return api;
    }

    /// <summary>
    /// labelPrecision is a percentage of the text-bounds dimension across the axis, and 100 turns
    /// clipping off. With a width of 200 and a precision of 40 the limit is 80, so a 120-pixel
    /// label becomes 80 and is marked clipped unless NotClipped is set.
    /// </summary>
    void ApplyLabelClipping(Rectangle[] r, ref AxisPaintInfo api)
    {
      if(labelPrecision == 100)
        return;

      Rectangle rTextBounds = r[4];

      int w;
      if(api.bHorz)
        w = rTextBounds.Height;
      else
        w = rTextBounds.Width;
      w = w * labelPrecision / 100;

      if(api.szLabel.Width > w)
      {
        api.szLabel.Width = w;
        api.clipped = ((styles & AxisStyles.NotClipped) == 0);
      }

      // An empty text rectangle means the layout is not ready yet, so a repaint is requested
      // through Ambient when one is set.
      if (!rTextBounds.IsEmpty)
        return;
      if (Ambient == null)
        return;
      Ambient.Repaint(repaintFlags);
    }

    internal void UpdateScaleRange(ScaleInfoBase scaleInfo) 
    {
      // Secondary axes, Y axes and X axes that use X data take the raw data range. The primary
      // category X axis instead gets half-unit padding around each point: with AutoScale and 10
      // points the range is 0.5 to 10.5.
      if(!IsPrimaryXAxis() || scaleInfo.m_bUseXData)
      {
        autoMin = dataMin;
        autoMax = dataMax;
        return;
      }

      if(AutoScale)
        autoMin = 1.0;
      else
        autoMin = dataMin;

      autoMin -= 0.5d;
      autoMax = autoMin + scaleInfo.m_pointCount;

      if((styles & AxisStyles.Inverted) != 0) 
        AdornmentRenderer.Swap(ref autoMin, ref autoMax);
    }

    /// <summary>
    /// double.MaxValue in autoMin and -double.MaxValue in autoMax mark a range that has not been
    /// set.
    /// </summary>
    private bool HasValidRange()
    {
      if ((styles & AxisStyles.Hide) != 0)
        return false;
      if (autoMin == double.MaxValue)
        return false;
      return autoMax != -double.MaxValue;
    }

    private bool IsRangeInverted()
    {
      if (autoMin == double.MaxValue)
        return false;
      if (autoMin == -double.MaxValue)
        return true;
      return autoMin > autoMax;
    }

    /// <summary>
    /// Determines whether the axis is horizontal on the specified
    /// scale information.
    /// </summary>
    /// <param name="scaleInfo">The scale information.</param>
    /// <returns>
    /// 	<c>true</c> if the specified axis is horizontal; otherwise, <c>false</c>.
    /// </returns>
    protected internal bool IsHorizontal (ScaleInfoBase scaleInfo)
    {
      // In a chart with m_bHorizontal set the roles swap, and the Y axis is the horizontal one.
      if (scaleInfo.m_bHorizontal)
        return isYAxis;
      return !isYAxis;
    }

    private bool IsScrollBarAllowed(bool bUseXData)
    {
      return !bUseXData && IsPrimaryXAxis();
    }

    private bool IsPrimaryXAxis()
    {
      return !isYAxis && IsFirstAxis();
    }

    /// <summary>
    /// For vertical axes a negative z sign mirrors the scene, so the Far setting lands on the near
    /// side and the reverse.
    /// </summary>
    private bool IsOnFarSide(ScaleInfoBase scaleInfo)
    {
      bool b = axisPosition == AxisPosition.Far;
      if (IsHorizontal(scaleInfo))
        return b;
      if (scaleInfo.m_zSig >= 0)
        return b;
      return !b;
    }

    protected internal bool IsY()
    {
      return isYAxis;
    }

    private bool IsFirstAxis()
    {
      return axisIndex == 0;
    }

    internal virtual Pane GetOwnerPane ()
    {
      return null;
    }

    internal int Index
    {
      get { return axisIndex; }
    }

    /// <summary>
    /// Returns true only with BreakZero set and a scaled range that strictly spans zero.
    /// </summary>
    internal bool StartsAboveZero()
    {
      if ((styles & AxisStyles.BreakZero) == 0)
        return false;

      double dMin;
      double dMax;
      GetScaledRange(out dMin, out dMax, true);
      if (!(dMin < 0d))
        return false;
      return dMax > 0d;
    }

    internal bool IsAutoStep
    {
      // A label spacing of zero or less selects automatic steps; CurrentStep uses its magnitude
      // either way.
      get { return labelSpacing <= 0d; }
    }

    internal double CurrentStep
    {
      get { return Math.Abs(labelSpacing); }
    }

    private bool CanScrollZoom (ScaleInfoBase scaleInfo)
    {
      if ((scaleInfo.m_dwTypeProp & GalleryProp.Axis) == 0)
        return false;
      if (!scaleInfo.IsStyle(ChartStyles.AllowScroll) && !hasCustomScale)
        return false;
      return logicalScale != 0d;
    }

    internal bool Zoomed
    {
      get {return hasCustomScale;}
    }

    internal bool CalculateScrollFromMinMax
    {
      get {return layoutDirty;}
    }

    /// <summary>
    /// Flooring positive values and ceiling the rest rounds pixelScale toward zero, with tolerance
    /// for values already close to whole.
    /// </summary>
    internal void RoundStep ()
    {
      if(pixelScale > 0) 
      {
        pixelScale = GeometryUtils.FloorTolerant (pixelScale);
        return;
      }
      pixelScale = GeometryUtils.CeilingTolerant(pixelScale);
    }

    private void UpdateScrollMetrics(ScaleInfoBase scaleInfo, int pixels, bool bExcludeMargins)
    {
      if (bExcludeMargins)
        pixels -= bottomMargin + edgeOffset;

      // With no room left the scroll state resets to empty; a zero step instead keeps the previous
      // state.
      if (pixels <= 0)
      {
        scrollPosition = 0;
        scrollSize = 0;
        return;
      }

      double dStep = GetEffectiveStep();
      if (dStep == 0d)
        return;

      int nOldScrollSize = scrollSize;
      // With layoutDirty, the scroll state is derived from the visible pixelMin/pixelMax: the
      // position counts steps hidden before the view, the size adds the steps hidden after it, and
      // logicalScale relates the pixel count minus the 8-pixel bar to the visible span. Otherwise
      // the size is the tick count and the position is clamped into it.
      if (layoutDirty)
      {
        scrollPosition = (int) GeometryUtils.FloorTolerant(Math.Abs((pixelMin - ToScaleSpace(autoMin)) / ToScaleSpace(dStep)));
        scrollSize = scrollPosition + (int) GeometryUtils.CeilingTolerant(Math.Abs(ToScaleSpace(autoMax) - pixelMax) / ToScaleSpace(dStep));
        logicalScale = (pixels - 8) / Math.Abs(pixelMax - pixelMin);
      }
      else
      {
        scrollSize = ComputeTickCount(scaleInfo, pixels, dStep);
        scrollPosition = Math.Min(scrollPosition, scrollSize);
      }

      // A repaint is requested only when the scroll bar switches between needed and not needed.
      if ((scrollSize != 0) != (nOldScrollSize != 0))
        Repaint(repaintFlags);
    }

    private void UpdateScrollPosition(ScaleInfoBase scaleInfo)
    {
      double dStep = GetEffectiveStep();
      // On an inverted range the step is negated so that pixelMin and pixelMax move toward each
      // other.
      if (autoMin > autoMax)
        dStep = -dStep;

      if (dStep == 0d)
      {
        pixelMin = ToScaleSpace(autoMin);
        pixelMax = ToScaleSpace(autoMax);
        return;
      }

      // pixelMin moves in by the steps before the position and pixelMax by the steps after it, so
      // the window is scrollSize steps narrower than the full range.
      pixelMin = ToScaleSpace(autoMin) + scrollPosition * ToScaleSpace(dStep);
      pixelMax = ToScaleSpace(autoMax) - (scrollSize - scrollPosition) * ToScaleSpace(dStep);

      if (IsScrollBarAllowed(scaleInfo.m_bUseXData))
        scaleInfo.ScrollDataTo((int)(pixelMin - autoMin));
    }

    private double GetEffectiveStep()
    {
      // The minor step is used when set, so scrolling moves by minor ticks; otherwise it falls
      // back to the label spacing.
      double dStep = Math.Abs(minorStepValue);
      if (dStep == 0)
        dStep = Math.Abs(labelSpacing);
      return dStep;
    }

    /// <summary>
    /// Updates the scroll range and position.
    /// </summary>
    /// <param name="scaleInfo">The scale information.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="bExcludeMargins">if set to <c>true</c> the margins are taken off the pixels.</param>
    internal void UpdateScroll(ScaleInfoBase scaleInfo, int pixels, bool bExcludeMargins)
    {
      UpdateScrollMetrics(scaleInfo, pixels, bExcludeMargins);
      UpdateScrollPosition(scaleInfo);
    }

    /// <summary>
    /// Shows the whole range with nothing scrolled away.
    /// </summary>
    private void ResetScrollRange()
    {
      pixelMax = autoMax;
      pixelMin = autoMin;
    }

    private AxisPaint HitTest(
      MarkPainter painter,
      ref AxisPaintInfo api,
      ref AxisSection sec)
    {
      // sec is set only when the point misses the title; outside the bounds or on the title it
      // keeps the caller's value.
      if (!bounds.Contains(painter.m_xDetect, painter.m_yDetect))
        return AxisPaint.None;

      if (axisTitle != null)
      {
        Rectangle rTitle = ComputeTitleBounds(painter, bounds, ref api);
        if (rTitle.Contains(painter.m_xDetect, painter.m_yDetect))
          return AxisPaint.After;
      }

      sec = HitTestSection (painter, painter.m_xDetect, painter.m_yDetect);
      // The highlight lock keeps the found section highlighted.
      if (sec != null)
        sec.highlightLocked = true;

      return AxisPaint.Detected;
    }
  }
}
