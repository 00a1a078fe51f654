/*
 * Paints the chart's background layers and handles hit testing for the mark painter.
 * PaintBarBackground fills the control area with the back color and then always asks the 3D engine
 * to erase with that color. PaintWalls draws one wall polygon per pane rectangle and can add a
 * floor plane. DrawAxisLabels and DrawGridMarks add series labels along the depth axis and a
 * real-time loop marker line. HitTest draws marks in black onto detection graphics and brackets
 * them with PrepareMarks and ReleaseResources, while DetectCheck and ResetDetect read and reset
 * pixel (0,0) of the detection bitmap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
internal sealed partial class MarkPainter : PaintMarkBase
{
	private void PaintWalls(Brush gray, int x1, int x2)
	{
		// Both polygons have four corners: the wall sits at depth m_zWall and spans x1..x2, and
		// the floor lies on the chart bottom from z 0 to m_zMax.
		Point3D[] wall = new Point3D[4];
		Point3D[] floor = new Point3D[4];
		wall[0].z = wall[1].z = wall[2].z = wall[3].z = m_scaleInfo.m_zWall;
		floor[0].y = floor[1].y = floor[2].y = floor[3].y = m_rcChart.Bottom;
		floor[0].z = floor[1].z = 0;
		floor[2].z = floor[3].z = m_scaleInfo.m_zMax;
		// Corners 0 and 3 take x1 and corners 1 and 2 take x2, so once y is set per pane the wall
		// runs top-left, top-right, bottom-right, bottom-left.
		wall[0].x = wall[3].x = floor[0].x = floor[3].x = x1;
		wall[1].x = wall[2].x = floor[1].x = floor[2].x = x2;
		Pen pen = new Pen(gray);
		try
		{
			// Horizontal charts pass null instead of the pane list to the enumerator, and each
			// item it yields is a Rectangle.
			IEnumerator enumerator = new PaneEnumerator(m_scaleInfo.m_bHorizontal ? null : chartCore.Panes, m_scaleInfo).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Rectangle rectangle = (Rectangle)enumerator.Current;
					// The one-pixel inset at the top and bottom keeps each wall inside its pane's
					// edges.
					wall[0].y = wall[1].y = rectangle.Top + 1;
					wall[2].y = wall[3].y = rectangle.Bottom - 1;
					m_engine3D.Polygon3D(m_gx, wall, 4, gray, pen);
				}
			}
			finally
			{
				// The enumerator is used through the non-generic IEnumerator, so it is disposed by
				// hand, as foreach would do.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		finally
		{
			if (pen != null)
			{
				((IDisposable)pen).Dispose();
			}
		}
		// The floor is drawn only in 3D when the scale reports a floor, and with a null pen, so it
		// has no outline.
		if (IsFlag(AttributesFlags.Show3D) && m_scaleInfo.HasFloor)
		{
			m_engine3D.Plane(m_gx, floor, 4, gray, null);
		}
	}

	public override int GetReqSeries(int nSubType)
	{
		return chartCore.GetSeriesAttributes(nSubType).RequiredSeries;
	}

	public void DrawCenteredText(Font font, string text)
	{
		Rectangle bounds = (Rectangle)m_scaleInfo.m_rcControl;
		// Inflate(-10, 10) narrows the width by 20 and grows the height by 20, so 300x200 becomes
		// 280x220, shifted by +10 in X and -10 in Y.
		bounds.Inflate(-10, 10);
		DrawText drawText = new DrawText(GetElementColor(ElementColor.Foreground, m_attributesThis.pointLabels.textColor), StringAlignment.Center, StringAlignment.Center, DrawTextStyles.WordBreak);
		drawText.DrawString(m_gx, font, text, ref bounds);
		drawText.Dispose();
	}

	public override Color PrimaryColor()
	{
		// Monochrome style forces white here and in SecondaryColor.
		return (!IsStyle(ChartStyles.Monochrome)) ? ((IAmbientDisplay)chartCore).GetElementColor(ElementColor.Back) : Color.White;
	}

	public override Color SecondaryColor()
	{
		return (!IsStyle(ChartStyles.Monochrome)) ? ((IAmbientDisplay)chartCore).GetElementColor(ElementColor.Outline) : Color.White;
	}

	public void PaintBarBackground(PaintBar paintBar, IAdornment adornment, bool fillMargins, Point offset)
	{
		// Margins are filled as separate strips only for an axis gallery with a non-empty chart
		// rectangle, no adornment and no OnlyChart style.
		bool flag = fillMargins && !IsStyle(ChartStyles.OnlyChart) && (m_dwTypeProp & GalleryProp.Axis) != 0 && !m_scaleInfo.m_rcChart.IsEmpty() && adornment == null;
		Color backColor = BackColor;
		if (backColor != Color.Transparent)
		{
			Rectangle rect = (Rectangle)m_scaleInfo.m_rcControl;
			Color plotBackColor = InsideColor;
			// Four strips leave the plot area unpainted, which applies only in 2D when the plot
			// color is opaque and differs from the back color. For example, with control top 0,
			// bottom 400 and chart top 50, bottom 350, the top strip is 51 high and the bottom
			// strip starts at 350 and is 50 high.
			if (flag && !IsFlag(AttributesFlags.Show3D) && plotBackColor.A == 255 && backColor != plotBackColor)
			{
				SolidBrush solidBrush = new SolidBrush(backColor);
				rect.Height = m_scaleInfo.m_rcChart.top - m_scaleInfo.m_rcControl.top + 1;
				m_gx.FillRectangle(solidBrush, rect);
				rect.Y = m_scaleInfo.m_rcChart.bottom;
				rect.Height = m_scaleInfo.m_rcControl.bottom - m_scaleInfo.m_rcChart.bottom;
				m_gx.FillRectangle(solidBrush, rect);
				rect.Y = m_scaleInfo.m_rcControl.top;
				rect.Height = m_scaleInfo.m_rcControl.bottom - m_scaleInfo.m_rcControl.top;
				// The side strips span the full control height, and the left strip gets the same
				// +1 width as the top strip.
				rect.X = m_scaleInfo.m_rcChart.right;
				rect.Width = m_scaleInfo.m_rcControl.right - m_scaleInfo.m_rcChart.right;
				m_gx.FillRectangle(solidBrush, rect);
				rect.X = m_scaleInfo.m_rcControl.left;
				rect.Width = m_scaleInfo.m_rcChart.left - m_scaleInfo.m_rcControl.left + 1;
				m_gx.FillRectangle(solidBrush, rect);
				solidBrush.Dispose();
			}
			else
			{
				PaintInfo paintInfo = default(PaintInfo);
				paintInfo.gx = m_gx;
				paintInfo.adornmentInfo.ptOffset = offset;
				paintInfo.adornmentInfo.host = chartCore;
				paintInfo.paintBar = paintBar;
				AdornmentRenderer.PaintBackground(ref paintInfo, ref rect, adornment, backColor);
			}
		}
		// This erase runs even when the back color is transparent.
		m_engine3D.EraseBkgnd(m_gx, BackColor);
	}

	private bool HasVisibleLegend()
	{
		return chartCore.ShouldSerializeLegendBox() && chartCore.LegendBox.Visible;
	}

	/// <summary>
	/// Series names are returned as labels only for clustered charts with depth above 1, Z labels
	/// shown, no visible legend and multi flags set. Otherwise, or when the collection is empty,
	/// the method returns null and callers draw nothing.
	/// </summary>
	internal ILabelCollection GetLabelCollection()
	{
		if (!IsFlag(AttributesFlags.Cluster))
		{
			return null;
		}
		if (m_scaleInfo.m_nDepth <= 1)
		{
			return null;
		}
		if (IsStyle(ChartStyles.HideZLabels))
		{
			return null;
		}
		if (this.HasVisibleLegend())
		{
			return null;
		}
		ILabelCollection labelCollection = null;
		if (chartCore.HasMultiFlags())
		{
			labelCollection = chartCore.Series;
		}
		if (labelCollection == null || labelCollection.Count == 0)
		{
			return null;
		}
		return labelCollection;
	}

	private void DrawAxisLabels()
	{
		ILabelCollection labelCollection = this.GetLabelCollection();
		if (labelCollection == null)
		{
			return;
		}
		int wallWidth = m_scaleInfo.LogicalToPhysical(m_scaleInfo.m_wallWidth);
		Point3D p3d = default(Point3D);
		// When m_x3DSig is negative, labels are anchored past the right edge plus the wall width;
		// otherwise they go before the left edge.
		p3d.x = ((m_scaleInfo.m_x3DSig < 0) ? (m_scaleInfo.m_rcChart.right + wallWidth) : (m_scaleInfo.m_rcChart.left - wallWidth));
		p3d.y = m_scaleInfo.m_rcChart.bottom;
		p3d.z = 0;
		bool bSpecial = !((m_dwTypeProp & GalleryProp.ConnectedZAxis) == 0);
		// Each series gets an equal integer slice of the depth, so m_zMax 120 with depth 4 gives
		// 30.
		int bandDepth = m_scaleInfo.m_zMax / m_scaleInfo.m_nDepth;
		StringFormat stringFormat = new StringFormat();
		try
		{
			// Text aligns Far only in a rotated view where the z and x3D signs match.
			stringFormat.Alignment = ((!m_rotatedView || m_scaleInfo.m_zSig != m_scaleInfo.m_x3DSig) ? StringAlignment.Near : StringAlignment.Far);
			stringFormat.LineAlignment = ((!bSpecial || m_engine3D.AngleX != 90) ? StringAlignment.Near : StringAlignment.Center);
			Font font = m_axisX.Font;
			Brush brush = new SolidBrush(this.GetElementColor(ElementColor.AxisLabels, Color.Empty));
			try
			{
				int series = m_scaleInfo.m_data.Series;
				string text = default(string);
				Point point = default(Point);
				for (int i = 0; i < series; i++)
				{
					// Hidden series are skipped but keep their band index i, so visible labels
					// stay over their own bands.
					if (chartCore.GetSeriesAttributes(i).Visible)
					{
						text = labelCollection[i];
						if (bSpecial)
						{
							p3d.z = bandDepth * i + AdornmentRenderer.Proportion(bandDepth, i, series);
						}
						else
						{
							// The label sits at the middle of its band, so series 2 with bandDepth
							// 30 gets z 75.
							p3d.z = bandDepth * i + bandDepth / 2;
						}
						point = m_engine3D.Project(ref p3d);
						m_gx.DrawString(text, font, brush, point.X, point.Y, stringFormat);
					}
				}
			}
			finally
			{
				brush.Dispose();
			}
		}
		finally
		{
			stringFormat.Dispose();
		}
	}

	private void DrawGridMarks()
	{
		// The marker is drawn only on screen and only in loop mode.
		if (m_scaleInfo.IsPrinting || chartCore.RealTime.Mode != RealTimeMode.Loop)
		{
			return;
		}
		// A head position of 0 means the newest point is the last point; otherwise it is the one
		// before the head, so head 5 gives 4.
		int newestPoint = (m_scaleInfo.m_data.RealTimeHeadPosition != 0) ? (m_scaleInfo.m_data.RealTimeHeadPosition - 1) : (m_scaleInfo.m_pointCount - 1);
		// The method stops when the newest point lies outside the visible window [m_nScrollPos,
		// m_nScrollPos + m_nNumMark).
		if (newestPoint < m_scaleInfo.m_nScrollPos || newestPoint - m_scaleInfo.m_nScrollPos >= m_scaleInfo.m_nNumMark)
		{
			return;
		}
		// These shared fields are set before GetMarkerPos, which receives them as arguments and
		// also stores the x value in m_dXValue.
		m_currentPoint = newestPoint;
		m_currentSeries = 0;
		m_xyIndex = GetMarkerPos(m_currentSeries, m_currentPoint, out m_dXValue);
		if ((m_scaleInfo.m_dwTypeProp & GalleryProp.Centered) == 0)
		{
			// Non-centered galleries shift by half a point spacing, so xyDist 20 with xSign 1 adds
			// 10.
			m_xyIndex += m_scaleInfo.m_xSign * m_scaleInfo.m_xyDist / 2;
		}
		Pen pen = CreatePen(chartCore.RealTime.LoopMarker, ElementColor.Grid);
		// Vertical charts draw the line on the side wall and horizontal charts on the back wall.
		if (!m_scaleInfo.m_bHorizontal)
		{
			this.DrawSideWallLine(pen, m_xyIndex, false);
		}
		else
		{
			this.DrawBackWallLine(pen, m_xyIndex, false);
		}
		pen.Dispose();
	}

	public static void DrawWatermark(IGraphicsEx gx, Chart chart, float alpha)
	{
		// The resource is fetched only while the field is null, and a null image skips all
		// drawing.
		if (va == null)
		{
			va = (Image)Chart.GetResource("Watermark.png", true);
		}
		Image image = va;
		if (image != null)
		{
			IAmbient ambient = chart;
			ScaleInfoBase scaleInfo = ambient.ScaleInfo;
			Rectangle rect = (Rectangle)scaleInfo.m_rcChart;
			AdornmentRenderer.PaintImage(gx, ref rect, image, AdornmentRenderer.PaintElement.e, chart.PlotAreaColor, alpha);
			// After the image is painted over the chart rectangle, both version strings go in the
			// control's bottom-right corner and the serial goes in its top-right corner.
			Version version = AdornmentRenderer.GetVersion();
			string text = string.Format(ambient.Culture, "DravoTec {0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
			version = Environment.Version;
			string text2 = string.Format(ambient.Culture, "Framework {0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
			rect = (Rectangle)scaleInfo.m_rcControl;
			// The text alpha is alpha*255 truncated, so 0.5 gives 127.
			DrawText drawText = new DrawText(AdornmentRenderer.CloserColor((int)(alpha * 255f), 0, 0, 0), StringAlignment.Far, StringAlignment.Far);
			drawText.DrawString(gx, ((IAmbientDisplay)ambient).AmbientFont, text2 + " - " + text, ref rect);
			drawText.Dispose();
			string stringFromTable = ambient.GetStringFromTable("Serial");
			// The table entry is used as a format string, with the generated serial as argument
			// {0}.
			stringFromTable = string.Format(ambient.Culture, stringFromTable, chart.License.GenerateSerial());
			drawText = new DrawText(AdornmentRenderer.CloserColor((int)(alpha * 255f), 0, 0, 0), StringAlignment.Far, StringAlignment.Near);
			drawText.DrawString(gx, ((IAmbientDisplay)ambient).AmbientFont, stringFromTable, ref rect);
			drawText.Dispose();
		}
	}

	public override bool DetectCheck()
	{
		Color pixel = m_bitmapDetect.GetPixel(0, 0);
		// A hit is any channel below 255 at pixel (0,0), and ResetDetect sets it back to white.
		return pixel.R != byte.MaxValue || pixel.G != byte.MaxValue || pixel.B != byte.MaxValue;
	}

	public override void ResetDetect()
	{
		m_bitmapDetect.SetPixel(0, 0, Color.White);
	}

	private Brush CreatePatternBrush(Color foreColor, Color backColor)
	{
		// An attribute image takes priority over any hatch pattern.
		Image image = m_attributesThis.image;
		if (image != null)
		{
			return new TextureBrush(image);
		}
		int patternIndex;
		// A negative pattern means one pattern per series, and the modulo wraps the index into
		// HatchStyle values 0..52, so series 60 gives 7.
		if ((int)m_attributesThis.pattern >= 0)
		{
			patternIndex = (int)m_attributesThis.pattern;
		}
		else
		{
			patternIndex = m_currentSeries;
		}
		int hatch = patternIndex % 53;
		return new HatchBrush((HatchStyle)hatch, foreColor, backColor);
	}

	private Brush CreateGradientBrush(Color color1, Color color2, Rectangle bounds, bool adjust)
	{
		if (adjust)
		{
			bounds.Inflate(1, 1);
			// In non-rotated 3D, the bounds move by the projected cluster depth and grow by
			// 0.35355 of m_zWidth, so a width of 40 adds 14 pixels right and up.
			if (IsFlag(AttributesFlags.Show3D) && !m_rotatedView)
			{
				Point3D point3D = default(Point3D);
				point3D.x = 0;
				point3D.y = 0;
				point3D.z = m_nCluster * m_zDist;
				Point point = m_engine3D.Project(ref point3D);
				bounds.Offset(point.X, point.Y);
				int depthOffset = (int)((double)m_zWidth * 0.35355);
				bounds.Width += depthOffset;
				bounds.Y -= depthOffset;
				bounds.Height += depthOffset;
			}
		}
		// The color2 argument is always replaced by the attribute's alternate color.
		color2 = m_attributesThis.alternateColor;
		return new LinearGradientBrush(bounds, color1, color2, m_scaleInfo.m_bHorizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
	}

	public IUIObject HitTest(int x, int y, out HitType hitType)
	{
		hitType = HitType.None;
		if (!Validate())
		{
			return null;
		}
		// The chart rectangle is widened and raised by m_zDesp so that points on projected depth
		// faces count as inside.
		Rectangle rectangle = new Rectangle(m_scaleInfo.m_rcChart.left, m_scaleInfo.m_rcChart.top, m_scaleInfo.m_rcChart.Width, m_scaleInfo.m_rcChart.Height);
		rectangle.Width += m_scaleInfo.m_zDesp;
		rectangle.Height += m_scaleInfo.m_zDesp;
		rectangle.Y -= m_scaleInfo.m_zDesp;
		bool contains = rectangle.Contains(x, y);
		this.CreateDetectGraphics(x, y);
		if (contains && (m_scaleInfo.m_dwTypeProp & GalleryProp.Axis) != 0)
		{
			// An axis chart reports Between for any point inside the area, and marker tests may
			// then set a more specific type.
			hitType = HitType.Between;
		}
		IUIObject result = null;
		if (this.PrepareMarks(true))
		{
			// Marks are drawn in plain black for detection, with a border at least 3 wide.
			m_penBorder = AdornmentRenderer.CreatePen(Color.Black, (float)Math.Max(3, (int)ul.border.width));
			m_brushFill = Brushes.Black;
			m_penMarker = Pens.Black;
			m_penMarkerLeft = Pens.Black;
			// Axis galleries are tested per marker and all others per series.
			if ((m_dwTypeProp & GalleryProp.Axis) != 0)
			{
				result = this.HitTestMarker(contains, x, y);
			}
			else
			{
				result = this.HitTestSeries(contains, x, y);
			}
			m_penBorder.Dispose();
		}
		// Resources are released whether or not PrepareMarks succeeded.
		this.ReleaseResources();
		return result;
	}
}
}
