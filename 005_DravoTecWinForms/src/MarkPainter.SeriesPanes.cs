/*
 * Paints a chart's series either as a grid of small panes, one per series with its label drawn
 * above, or as a single pane holding every series. It also supplies the per-point values,
 * percentage labels and UI selection objects used while painting. PaintSeriesLabels drives the
 * painting: for each pane it calls LayoutPane, which uses CalculateGridColumns for the grid size.
 * It then brackets PaintGallery between Swap3DEngine and RestoreEngine3D. ComputeValue turns a
 * data point into a start value clamped to the Y range and, when accumulating, into a running
 * stacked total. Positive values stack in m_dAcumMax and negative ones in m_dAcumMin, and
 * ResetAccumulation and ConfigureSeriesPane set both back to zero.
 */
using System;
using System.Drawing;
using System.Text;

namespace DravoTec.WinForms {
	using DravoTec.WinForms.Internal;

	internal sealed partial class MarkPainter : Internal.PaintMarkBase
	{
		/// <summary>
		/// Holds the engine replaced by Swap3DEngine. A non-null value tells RestoreEngine3D to put
		/// it back and turn Show3D on again.
		/// </summary>
		IEngine3D savedEngine3D;

		void ComputeValue()
		{
			double fToSum = m_scaleInfo.m_data.Y[m_currentSeries, m_currentPoint];

			// The start value comes from YFrom for galleries using initial values; otherwise it is
			// the current top of the positive stack or the bottom of the negative stack.
			if (m_scaleInfo.m_data.YFrom.HasData && (m_dwTypeProp & GalleryProp.UseIniValues) != 0)
				m_iniValue = m_scaleInfo.m_data.YFrom[m_currentSeries, m_currentPoint];
			else if (fToSum >= 0d)
			{
				double iniValue = m_iniValue = m_dAcumMax;
				// On an empty stack both branches end at m_fZero, since the accumulator is 0.
				if (iniValue == 0d) m_iniValue += m_fZero;
			}
			else
			{
				double iniValue = m_iniValue = m_dAcumMin;
				if (iniValue == 0d) m_iniValue = m_fZero - m_iniValue;
			}

			// Clamps the start to the axis range, e.g. minY 0, maxY 100 and start 120 give 100.
			if (m_iniValue > m_maxY) 
				m_iniValue=m_maxY;
			else if (m_iniValue < m_minY)
				m_iniValue=m_minY;
			
			if ((m_flags&PaintMarkFlags.UseXData) != 0) m_dXValue = m_scaleInfo.m_data.X[m_currentSeries, m_currentPoint];

			// Without accumulation the raw value is used and the stacks stay untouched.
			if (m_nAccumulate == 0)
			{
				m_dValue = fToSum;
				return;
			}

			m_dMarkerValue = DataValues.ZeroIfHidden(fToSum);
			// Percentage galleries stack absolute values, so every marker grows the positive
			// stack.
			if((m_dwTypeProp & GalleryProp.Percentage) != 0) m_dMarkerValue = Math.Abs(m_dMarkerValue);
			// A zero total skips the division, e.g. a total of 200 turns 50 into 0.25.
			if ((m_nAccumulate & ACCUMFLAG.ReplacePercentage) != 0 && m_dTotalValue != 0d)
				m_dMarkerValue /= m_dTotalValue;

			// With m_dAcumMax at 10 and a marker of 5, m_dValue becomes 15; negative markers grow
			// m_dAcumMin instead.
			if (m_dMarkerValue < 0d)
			{
				m_dAcumMin += m_dMarkerValue;
				m_dValue = m_dAcumMin;
			}
			else 
			{
				m_dAcumMax += m_dMarkerValue;
				m_dValue = m_dAcumMax;
			}
		}
		/// <summary>
		/// UseXData is set only when X data exists and the gallery is XY. No3D galleries on a 3D
		/// chart get a default renderer with Show3D cleared. Callers must call RestoreEngine3D
		/// after painting.
		/// </summary>
		void Swap3DEngine()
		{
			savedEngine3D = null;
			if(m_scaleInfo.m_data.X.HasData && ((m_dwTypeProp&GalleryProp.XY) != 0)) 
			{
				m_flags|=PaintMarkFlags.UseXData;
			}
			else
			{
				m_flags &= ~PaintMarkFlags.UseXData;
			}
			if ((m_dwTypeProp & GalleryProp.No3D) != 0 && IsFlag(AttributesFlags.Show3D)) {
				savedEngine3D = m_engine3D;
				m_engine3D = Renderer3D.CreateDefault();
				m_attributesThis.flags&=~AttributesFlags.Show3D;
			}
		}
		void RestoreEngine3D()
		{
			if (savedEngine3D !=null) 
			{
				m_attributesThis.flags |= AttributesFlags.Show3D;
				m_engine3D = savedEngine3D;
			}
		}
		public void PaintSeriesLabels()
		{
			ILabelCollection labels;
			DrawText drawText;
			int acount, i, labelHeight;
			int nFirst, nLast;

			if(m_scaleInfo.m_visibleSeriesCount == 0) {
				return;
			}

			labels = null;
			// Series labels exist only when the chart has multi flags.
			if(chartCore.HasMultiFlags()) {
				labels = chartCore.Series;
			}

			Color textColor;
			if(IsStyle(ChartStyles.Monochrome))
				textColor = Color.Black;
			else
				textColor = GetElementColor(ElementColor.Text, Color.Empty);
			drawText = new DrawText(textColor, StringAlignment.Center, StringAlignment.Center);

			// Grid mode needs more than one visible series and either a one-series gallery or a
			// multi gallery.
			if (m_scaleInfo.m_visibleSeriesCount > 1 && ((m_scaleInfo.m_dwTypeProp & GalleryProp.OneSeries) != 0 || IsMulti(MultiFlag.Gallery))) {
				acount = CalculateGridColumns();
				i = 0;
				// Steps by GetReqSeries, so a gallery needing several data series paints them as
				// one pane.
				for(m_currentSeries = m_scaleInfo.m_firstSeries; m_currentSeries <= m_scaleInfo.m_lastSeries; m_currentSeries += m_attributesThis.GetReqSeries()) {
					// Setting first and last to the same series confines PaintGallery to this
					// pane's series.
					m_lastSeries = m_firstSeries = m_currentSeries;
					SelectSeries(m_currentSeries);
					// Hidden series are skipped before ++i, so they take no grid cell.
					if(IsFlag(AttributesFlags.HideSeries)) {
						continue;
					}
					labelHeight = LayoutPane(acount, i, m_attributesThis.volume);

					Swap3DEngine();
					PaintGallery(out nFirst, out nLast);
					RestoreEngine3D();

					if(labels != null && labels.Count != 0) {
						string text = labels[m_currentSeries];
						// The label fills the vertical margin LayoutPane returned, directly above
						// the inset pane.
						Rectangle rcLabel = new Rectangle(m_rcChart.X, m_rcChart.Y - labelHeight, m_rcChart.Width, labelHeight);
						drawText.DrawString(m_gx, m_labelFont, text, ref rcLabel);
					}
					++i;
				}
			}
			else {
				m_firstSeries = m_currentSeries = m_scaleInfo.m_firstSeries;
				m_lastSeries = m_scaleInfo.m_lastSeries;
				// Index -1 makes LayoutPane use the whole chart rectangle with no inset.
				LayoutPane(1, -1, 100);
				SelectSeries(m_currentSeries);
				Swap3DEngine();
				PaintGallery(out nFirst, out nLast);
				RestoreEngine3D();
			}
			// Clears the UI object so later drawing is not tied to the last series.
			m_gx.CurrentObject = null;
			drawText.Dispose();
		}
		/// <summary>
		/// Chooses ceil(sqrt(n * aspect)) columns, then drops columns while one fewer still holds
		/// every pane. For example, with 400x200 and n = 5, sqrt(10) gives 4 columns and 2 rows.
		/// 2*3 &gt;= 5 drops to 3, and 2*2 &lt; 5 stops there.
		/// </summary>
		int CalculateGridColumns()
		{
			double aspect = (double)m_scaleInfo.m_rcChart.Width / (double)m_scaleInfo.m_rcChart.Height;
			int nTotalSeries = m_scaleInfo.m_visibleSeriesCount - m_scaleInfo.m_nDepth + 1;
			int columns = (int)Math.Ceiling(Math.Sqrt(nTotalSeries * aspect));
			int rows = (nTotalSeries + columns - 1) / columns;
			while (rows * (columns - 1) >= nTotalSeries) {
				columns--;
			}
			return columns;
		}
		/// <summary>
		/// Cell (index % columns, index / columns) is cut from the chart rectangle and inset by
		/// amounts scaled from 100 - volume. Only the vertical inset is returned, for the label
		/// band. The same series count as CalculateGridColumns keeps the row counts equal.
		/// </summary>
		int LayoutPane(int columns, int index, int volume)
		{
			int nAdjust, cx, cy, x, y, rows;
			int nReturn = 0;
			int nTotalSeries = m_scaleInfo.m_visibleSeriesCount - m_scaleInfo.m_nDepth + 1;
			RECT rcNewPos;
			if (index >= 0) {
				rows = (nTotalSeries + columns - 1) / columns;
				// An index past the grid is clamped to the last cell.
				if (index >= columns * rows) index = columns * rows - 1;
				cx = m_scaleInfo.m_rcChart.Width;
				cy = m_scaleInfo.m_rcChart.Height;
				x = index % columns;
				y = index / columns;
				nReturn = AdornmentRenderer.Proportion(cx, 100 - volume, 200 * columns);
				nAdjust = AdornmentRenderer.Proportion(cy, 100 - volume, 200 * rows);
				rcNewPos = new RECT(m_scaleInfo.m_rcChart.left + AdornmentRenderer.Proportion(cx, x, columns), 
					m_scaleInfo.m_rcChart.top + AdornmentRenderer.Proportion(cy, y, rows),
					m_scaleInfo.m_rcChart.left + AdornmentRenderer.Proportion(cx, x + 1, columns), 
					m_scaleInfo.m_rcChart.top + AdornmentRenderer.Proportion(cy, y + 1, rows));
				m_rcChart = (Rectangle)rcNewPos;
				m_rcChart.Inflate(-nReturn, -nAdjust);
			}
			else {
				rcNewPos = m_scaleInfo.m_rcControl;
				m_rcChart=(Rectangle)m_scaleInfo.m_rcChart;
				nAdjust=0;
			}
			m_scaleInfo.m_zDesp = 0;
			// The depth is taken from the pane width and m_nDepthVal. Unrotated, it is split into
			// depth and a diagonal shift: 100 becomes zMax 73 and zDesp 25.
			if (IsFlag(AttributesFlags.Show3D)) {
				m_scaleInfo.m_zMax = AdornmentRenderer.AtLeastOnePixel(AdornmentRenderer.Proportion(m_rcChart.Width, m_nDepthVal, 100));
				if (!m_engine3D.Rotated) {
					m_scaleInfo.m_zMax = (int)(m_scaleInfo.m_zMax / 1.35355);
					m_scaleInfo.m_zDesp = (int)(m_scaleInfo.m_zMax * 0.35355);
				}
				RECT rcView = new RECT(m_rcChart.Left, m_rcChart.Top, m_rcChart.Right, m_rcChart.Bottom);
				m_engine3D.SelectView(ref rcNewPos, ref rcView, 0, m_scaleInfo.m_zMax);
			}
			else {
				m_scaleInfo.m_zMax = 0;
			}
			// Refreshes the Y range per pane, so the clamp in ComputeValue uses the current axis.
			m_axisY.GetScaledRange(out m_minY,out m_maxY, true);

			return nAdjust;
		}
		/// <summary>
		/// The format is "f" plus the axis decimals, e.g. "f2". A sample label for 100% without
		/// category text sets the label size.
		/// </summary>
		public override void InitPercentageLabel(out PercLabelInfo info)
		{
			info= new PercLabelInfo();
			info.m_sb = new StringBuilder(128);
			info.m_sFormat="f"+m_axisY.GetActiveFormat().Decimals.ToString();
			info.m_pLabel = m_axisX.GetLabelCollection();
			info.m_nLabelCount = info.m_pLabel.Count;
			PrepareLabels(true);
			if(m_attributesThis.pointLabels.visible)
			{
				SizeF sizeF;
				sizeF = m_gx.MeasureString(FormatPercentageLabel(info,1,-1),m_labelFont);
				info.m_szSizeLabel=sizeF.ToSize();
				// With a legend visible, labels omit category text, so no extra width is added.
				if (HasVisibleLegend()) {
					return;
				}
				Size szXLabelsSpace = Size.Empty;
				bool b;
				// Without a legend, labels start with an X label or shared X value, so that text's
				// width is added.
				if (info.m_nLabelCount != 0) {
					szXLabelsSpace = info.m_pLabel.GetTextExtent(m_gx,m_labelFont,false,out b);
				}
				else if(m_scaleInfo.m_data.X.HasData && m_scaleInfo.m_data.X.Shared) {
					szXLabelsSpace = m_axisX.MeasureLabelBounds(m_gx,m_labelFont,true);
				}
				info.m_szSizeLabel.Width+=szXLabelsSpace.Width;
			}
		}
		string FormatPercentageLabel(PercLabelInfo info, double value, int point)
		{
			StringBuilder s;
			// A custom point-label format replaces the whole built text.
			if(m_attributesThis.pointLabels.format != null) {
				return chartCore.GetHitInfoString(m_attributesThis.pointLabels.format,HitType.Point,m_currentSeries,m_currentPoint,GetInfoStringFlag.None);
			}
			s=info.m_sb;
			// The shared builder is emptied so the previous label does not carry over.
			s.Length=0;
			if(point>=0 && !HasVisibleLegend()) {
				if (info.m_nLabelCount != 0) {
					s.Append(info.m_pLabel[point]);
				}
				else if (m_scaleInfo.m_data.X.HasData && m_scaleInfo.m_data.X.Shared) {
					s.Append(m_axisX.GetActiveFormat().FormatNumber(m_scaleInfo.m_data.X[point]));
				}
			}
			if(m_attributesThis.pointLabels.visible) {
				if(s.Length != 0) s.Append(": ");
				// Converts a fraction to percent, e.g. 0.25 with "f2" gives "Apr: 25.00%".
				value*=100.0;
				s.Append(value.ToString(info.m_sFormat,m_culture));
				s.Append("%");
			}
			return s.ToString();
		}
		public override string GetPercentageLabel(PercLabelInfo info, double value)
		{
			return FormatPercentageLabel(info, value, m_currentPoint);
		}
		void ResetAccumulation()
		{
			// Only per-series accumulation restarts the stacks and reloads the series totals.
			if((m_nAccumulate & ACCUMFLAG.PerSeries) != 0) {
				m_dAcumMax=m_dAcumMin=0.0;
				m_dTotalSeries = m_scaleInfo.m_data.GetSeriesTotal(m_currentSeries,out m_dTotalSeriesP,out m_dTotalSeriesN);
			}
		}
		void ApplySeriesAttributes(int series)
		{
			if(chartCore.HasMultiFlags())
			{
				// Overrides go onto a clone and are adopted only when ApplyAttributesAt returns
				// true.
				attributesAlias=attributes.Clone();
				if(chartCore.Series.ApplyAttributesAt(series,attributesAlias))
				{
					m_attributesThis=attributesAlias;
					ApplyGalleryProp(m_attributesThis.typeProp);
				}
			}
			ResetAccumulation();
		}
		void SelectSeriesAttributes(int series)
		{
			// The previous mask is kept so that m_multiUnion holds the union of the old and new multi flags.
			MultiFlag mf=attributesAlias.multiMask;
			// For EachBar charts, series colors are not applied here.
			bool bm=!IsFlag(AttributesFlags.EachBar);
			if(chartCore.HasMultiFlags())
			{
				attributesAlias = attributes.Clone();
				if(bm)
				{
					SeriesAttributesCollection csa = chartCore.Series;
					int np = series;
					// Colors follow the original position when series attributes exist, so
					// reordered series keep their colors.
					if(csa.Count > 0) np = chartCore.GetSeriesAttributes(series).OriginalPosition;
					ApplyColors(attributesAlias,np);
				}
				chartCore.Series.ApplyAttributesAt(series,attributesAlias);
				// The marker size is converted to physical units.
				attributesAlias.markerSize = (short)m_scaleInfo.LogicalToPhysical(attributesAlias.markerSize);
				// Non-stacked galleries are forced to no stacking.
				if((attributesAlias.typeProp & GalleryProp.Stacked) == 0) attributesAlias.stacked = Stacked.No;
			}
			else
			{
				// A clone is taken here only when highlighting.
				if((m_flags &PaintMarkFlags.HighlightSeries) != 0) attributesAlias = attributes.Clone();
				if(bm) ApplyColors(attributesAlias,series);
			}
			ApplyMonochrome(attributesAlias);
			m_attributesThis=attributesAlias;
			m_attributesThis.seriesIndex=series;
			if((m_flags &PaintMarkFlags.HighlightSeries) != 0) DimOrHighlight(series, -2, false);
			ApplyGalleryProp(m_attributesThis.typeProp);
			m_axisX = m_attributesThis.axisX;
			m_axisY = m_attributesThis.axisY;
			// ORs the previous mask into the new series mask.
			m_multiUnion=mf|attributesAlias.multiMask;
			m_currentSeriesAttributes = series;
		}
		/// <summary>
		/// Records this series' side and cluster. If the Y axis belongs to another pane, it loads
		/// that pane's depth, side-by-side count, side, cluster, pixel Y range, bounds and clip,
		/// and restarts the stacks.
		/// </summary>
		void ConfigureSeriesPane(int series)
		{
			if(pointMarks == null) return;
			pointMarks[series].side = m_nSide;
			pointMarks[series].cluster = m_nCluster;
			int pane = m_axisY.GetOwnerPane().Index;
			if(pane == series) return;
			m_dAcumMax=m_dAcumMin=0.0;
			m_nDepth = Math.Max(m_scaleInfo.m_paneInfo[pane].depth, 1);
			m_nSideBySide = Math.Max(m_scaleInfo.m_paneInfo[pane].sideBySide, 1);
			m_nSide=pointMarks[pane].side;
			m_nCluster=pointMarks[pane].cluster;
			// Pane offsets are scaled by m_ySign so they move inward for either axis direction.
			m_minYPix = m_scaleInfo.m_minYPix + m_scaleInfo.m_ySign * panes[pane].OffsetFromMin;
			m_maxYPix = m_scaleInfo.m_maxYPix - m_scaleInfo.m_ySign * panes[pane].OffsetFromMax;
			m_rcThisPane = m_scaleInfo.m_paneInfo[pane].bounds;
			SetClipRegion(m_rcThisPane);
		}
		public override void SelectSeriesUIObject(int series)
		{
			Object so;
			// Without multi flags, or with no attributes, the current object is left unchanged.
			if(chartCore.HasMultiFlags() == false) {
				so = null;
			}
			else {
				so = chartCore.Series.GetAttributesAt(series);
			}
			if(so != null) m_gx.CurrentObject = so;
		}
		public override void SelectSeriesPointUIObject(int series, int point)
		{
			SelectSeriesPointUIObject(series, point, false);
		}
		public override void SelectSeriesPointUIObject(int series, int point, bool inBetween)
		{
			SeriesPointIndex spi = new SeriesPointIndex(series, point);
			spi.inBetween = inBetween;
			m_gx.CurrentObject = spi;
		}
		public override void SelectPointUIObject(int point)
		{
			Object po = null;
			// The point is remapped through GetPointIndex before its attributes are looked up,
			// with series -1.
			point=m_scaleInfo.m_data.GetPointIndex(point);
			if (chartCore.ShouldSerializePoint()) {
				po = chartCore.Points.GetAttributes(-1, point);
			}
			if(po != null) m_gx.CurrentObject = po;
		}
	}
}
