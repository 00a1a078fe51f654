/*
 * Paints one axis through a MarkPainter, or hit-tests it when the painter is in detection mode,
 * with both jobs sharing the same layout pass. PaintAxis builds an AxisPaintInfo, handles the
 * scroll bar, and tests axis sections. It then draws or detects grid and labels, followed by the
 * title and custom grid. HitTestSection finds the section under a point, scanning from the last
 * entry to the first.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint,
		IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable {

		AxisSection HitTestSection(MarkPainter painter, int x, int y) {
			if (sections == null)
				return null;
			// In 3D each band is filled through the painter and DetectCheck decides the hit, so no
			// pixel-to-value mapping is used.
			if (painter.IsFlag(AttributesFlags.Show3D)) {
				for (int i = sections.Count - 1; i >= 0; i--) {
					AxisSection axisSection = sections[i];
					painter.FillGridBand(painter.m_brushFill, painter.m_attributesThis.color, axisSection.From, axisSection.To, this);
					if (painter.DetectCheck())
						return axisSection;
				}
				return null;
			}
			int pixel = IsHorizontal(painter.m_scaleInfo) ? x : y;
			double value = PixelToValue(pixel);
			// Bounds are inclusive and later entries win on overlap; with sections [0,10] and
			// [10,20], value 10 returns the second.
			for (int i = sections.Count - 1; i >= 0; i--) {
				AxisSection axisSection = sections[i];
				if (value >= axisSection.From && value <= axisSection.To)
					return axisSection;
			}
			return null;
		}

		internal AxisPaint PaintAxis(MarkPainter painter, Rectangle[] rects, ref RepaintFlags repaint, AxisPaint paint, out AxisSection section) {
			section = null;
			// No valid range or zero label spacing paints nothing and leaves layoutDirty as it
			// was.
			if (!HasValidRange() || labelSpacing == 0.0)
				return AxisPaint.None;
			layoutDirty = false;
			ScaleInfoBase scaleInfo = painter.m_scaleInfo;
			IGraphicsEx gx = painter.m_gx;
			bool bShow3D = painter.IsFlag(AttributesFlags.Show3D);
			AxisPaintInfo axisPaintInfo = BuildPaintInfo(scaleInfo, gx, bShow3D, rects);
			// A hidden bar drops its reference unless the axis is collapsed; while detecting, a
			// hit on the bar returns Before and skips every later test.
			if (!axisPaintInfo.scrollBarVisible) {
				if (!isCollapsed)
					scrollBar = null;
			}
			else if (!painter.m_bDetecting)
				PaintAxisBar(painter, rects[5], ref axisPaintInfo);
			else if (scrollBar.IsHit(painter.m_xDetect, painter.m_yDetect))
				return AxisPaint.Before;

			HighlightState highlightState = HighlightState.Normal;
			// Sections are tested only when the detect point is inside the chart rectangle; a hit
			// clears highlightLocked and returns before grid and label detection.
			if (painter.m_bDetecting && sections != null && painter.m_rcChart.Contains(painter.m_xDetect, painter.m_yDetect)) {
				section = HitTestSection(painter, painter.m_xDetect, painter.m_yDetect);
				if (section != null) {
					section.highlightLocked = false;
					return AxisPaint.Detected;
				}
			}

			if (painter.m_bDetecting && !painter.m_rotatedView && (styles & AxisStyles.DetectArea) != AxisStyles.None)
				axisPaintInfo.axisPaintRet = HitTest(painter, ref axisPaintInfo, ref section);
			else if ((paint & (AxisPaint.Grid | AxisPaint.Labels)) != AxisPaint.None) {
				// Horizontal axes read bit 2 when bAxis2 is set and bit 8 otherwise, while
				// vertical axes read bits 4 and 1. A clear bit marks the axis first in its group;
				// for example, horizontal with bAxis2 set and repaint 8 gives true.
				if (axisPaintInfo.bHorz)
					axisPaintInfo.bFirstInGroup = ((int)repaint & 2) == 0 && axisPaintInfo.bAxis2 || ((int)repaint & 8) == 0 && !axisPaintInfo.bAxis2;
				else
					axisPaintInfo.bFirstInGroup = ((int)repaint & 4) == 0 && axisPaintInfo.bAxis2 || ((int)repaint & 1) == 0 && !axisPaintInfo.bAxis2;

				if (!axisPaintInfo.scrollBarVisible && !axisPaintInfo.bFirstInGroup)
					DrawAxisLine(painter, rects, ref axisPaintInfo);

				Color color = painter.IsStyle(ChartStyles.Monochrome) ? Color.Black : TextColor;
				// color3 keeps the text color from before highlight resolution, and it is restored
				// for the axis value at the end.
				Color color3 = color;
				Color interlacedColor2 = this.Grids.InterlacedColor;
				highlightState = ResolveHighlight(painter, ref color, ref interlacedColor2);
				axisPaintInfo.highlightGridState = highlightState;
				// The grid never draws as Highlighted; the unreduced state is kept in
				// highlightState for the title.
				if (axisPaintInfo.highlightGridState == HighlightState.Highlighted)
					axisPaintInfo.highlightGridState = HighlightState.Normal;

				DrawTextStyles textStyles;
				int num = ComputeLabelAngle(painter, rects, ref axisPaintInfo, out textStyles);
				Size size = ComputeLabelSize(labelSpacing, axisPaintInfo.clipped, axisPaintInfo.bHorz, axisPaintInfo.useTwoLevels, axisPaintInfo.szLabel);
				axisPaintInfo.rcLabel = GetAlignedBounds(axisPaintInfo.alignment, axisPaintInfo.lineAlignment, size);

				// Single-line text wins over word breaking; word breaking applies only to clipped
				// multi-line labels.
				if ((styles & AxisStyles.SingleLine) != AxisStyles.None || !axisPaintInfo.hasLabels || axisPaintInfo.useTwoLevels)
					textStyles |= DrawTextStyles.SingleLine;
				else if (axisPaintInfo.clipped)
					textStyles |= DrawTextStyles.WordBreak;

				if (!axisPaintInfo.clipped)
					textStyles |= DrawTextStyles.NoClipping;

				if (axisPaintInfo.hasLabels && (styles & AxisStyles.FixRightAligned) != AxisStyles.None)
					textStyles |= DrawTextStyles.RightAlignBug;

				axisPaintInfo.back = !((paint & AxisPaint.Before) == AxisPaint.None);
				// During the back pass a GridFront axis reports Grid and After in its result.
				if (axisPaintInfo.back && (styles & AxisStyles.GridFront) != AxisStyles.None)
					axisPaintInfo.axisPaintRet |= AxisPaint.Grid | AxisPaint.After;

				double min, max;
				GetScaledRange(out min, out max, true);
				SectionAttributes sectionAttributes = default(SectionAttributes);
				sectionAttributes.udt = new DrawText(color, axisPaintInfo.alignment, axisPaintInfo.lineAlignment, textStyles, num);
				sectionAttributes.udt.Trimming = labelTrimming;
				sectionAttributes.font = ambientFont.Get(Ambient);
				sectionAttributes.colorInterlaced = interlacedColor2;
				sectionAttributes.interlaced = this.Grids.Interlaced;
				// The section reported to the caller comes from this overload's AxisPaintInfo.
				PaintAxis(painter, rects, repaint, paint, ref sectionAttributes, ref axisPaintInfo, min, max);
				section = axisPaintInfo.axisSection;
				sectionAttributes.udt.Color = color3;
				PaintAxisValue(painter, ref axisPaintInfo, ref sectionAttributes, axisPaintInfo.xAct, axisPaintInfo.yAct);
				// The DrawText is disposed once labels and the axis value have used it.
				sectionAttributes.udt.Dispose();
			}

			// A detection hit returns here, skipping label bounds, title and custom grid.
			if (painter.m_bDetecting && (axisPaintInfo.axisPaintRet & AxisPaint.Detected) != AxisPaint.None)
				return axisPaintInfo.axisPaintRet;

			ComputeLabelBounds(rects, ref axisPaintInfo);
			// This axis's repaint flags are merged into the caller's, so the bits read above are
			// seen by later axes.
			repaint |= repaintFlags;
			if ((paint & AxisPaint.Title) != AxisPaint.None)
				PaintTitleArea(painter, bounds, ref axisPaintInfo, highlightState);

			gx.CurrentObject = null;
			PaintCustomGrid(painter, paint, ref axisPaintInfo);
			return axisPaintInfo.axisPaintRet;
		}
	}
}
