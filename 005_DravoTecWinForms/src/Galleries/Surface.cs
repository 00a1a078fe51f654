/*
 * Draws a surface gallery as colored 3D bands and lists the band ranges in the chart legend. Paint
 * is called once per series and point and keeps the previous column's screen positions in m_lastY
 * and m_lastX. For each pair of neighbouring points in neighbouring series it builds a
 * quadrilateral, which Draw3DSurface slices into one polygon per value band, each filled with a
 * blended or user-supplied color. The legend methods use the same CalculateStep and color logic,
 * so the legend rows match the painted bands. SineWaveDesign supplies design-time sample data that
 * forms a wave across series and points.
 */
using System;
using System.ComponentModel;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using System.Drawing;
using System.Text;
using System.ComponentModel.Design.Serialization;

namespace DravoTec.WinForms.Galleries {
	/// <summary>
	/// Represents a <see cref="Surface"/> gallery.
	/// </summary>
	[	
		DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4041.29513",
			"System.ComponentModel.Design.Serialization.CodeDomSerializer")
	]
	public sealed class Surface : IGalleryType, IRequiresAmbient, IPersistable, ILegendItemCollection {
		private IAmbient m_ambient;
		/// <summary>
		/// Holds, for each series index, the screen X and Y of that series' last painted value; Y
		/// is -1 when the value was not painted.
		/// </summary>
		private Point[] m_lastY;
		/// <summary>
		/// Holds the Y that the previous Paint call overwrote in its series slot, which is the back
		/// corner of the previous series for the next call.
		/// </summary>
		private int m_lastX;
		private ColorBlender m_cBlender;
		/// <summary>
		/// Number of value bands, computed on the first Paint call and used as the loop count and
		/// the blender's split count.
		/// </summary>
		private int m_maxSplits;
		/// <summary>
		/// Cloned from the paint context only while grid or contour lines are on; Reset disposes
		/// it.
		/// </summary>
		private Pen m_penBorder;
		private string m_designString;
		/// <summary>
		/// A positive value is a user step; zero or a negative value makes CalculateStep derive the
		/// step and store it negated.
		/// </summary>
		private double m_step;
		// persistence begin
		private Color[] m_colors;
		private bool m_contourLines;
		private bool m_showGridLines;
		// persistence end

		/// <summary>
		/// Creates a new instance
		/// </summary>
		public Surface() {
			
		}

		void IRequiresAmbient.SetAmbient(IAmbient ambient) {
			this.m_ambient = ambient;
		}

		/// <summary>
		/// Only contour lines, grid lines and colors are persisted here; the step is not.
		/// </summary>
		void IPersistable.Serialize(bool loading, IPersistBase p) {
			p.Serialize("ShowContourLines", ref m_contourLines, false);
			p.Serialize("ShowGridLines", ref m_showGridLines, false);
			m_colors = (Color[])p.Serialize("Colors", m_colors, null, ObjFlags.Object | ObjFlags.Array);
		}

		void IGalleryType.Reset() {
			if (m_penBorder != null) {
				m_penBorder.Dispose();
				m_penBorder = null;
			}
		}

		int IGalleryType.GetNumSeries(int gallery) {
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery) {
			// The Surface gallery itself allows 3D; any other gallery number handled here adds
			// No3D to the same flag set.
			if (gallery == (int)Gallery.Surface) {
				return 
					GalleryProp.MustCluster | 
					GalleryProp.NoDetect | 
					GalleryProp.XY | 
					GalleryProp.Centered | 
					GalleryProp.Axis | 
					GalleryProp.NoMulti | 
					GalleryProp.NoClip | 
					GalleryProp.ConnectedZAxis | 
					GalleryProp.CustomLegend;
			}
			return 
				GalleryProp.MustCluster | 
				GalleryProp.NoDetect | 
				GalleryProp.XY | 
				GalleryProp.Centered | 
				GalleryProp.Axis | 
				GalleryProp.No3D | 
				GalleryProp.NoMulti | 
				GalleryProp.NoClip | 
				GalleryProp.ConnectedZAxis | 
				GalleryProp.CustomLegend;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase p) {
			switch (attr) {
				case GalleryAttribute.DesignObject : return new SineWaveDesign();
				// Stores the design string so ToString returns it instead of the default name.
				case GalleryAttribute.DesignString : {
					this.m_designString = arg as string;
					return null;
				}
			}
			return null;
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase m, out int nextSeries, out int nextPoint) {
			int x;
			int y;
			// On the first call the slot array is sized to seriesCount + 1 and the band count is
			// fixed, for example min 0, max 47, step 5 gives ceil(9.4) = 10 bands.
			if (m.m_bFirst) {
				if (this.m_lastY == null || this.m_lastY.Length != m.m_scaleInfo.m_seriesCount + 1) {
					this.m_lastY = new Point[m.m_scaleInfo.m_seriesCount + 1];
				}
				double tempStep = CalculateStep(m.m_axisY, m.m_minY, m.m_maxY);
				m_maxSplits = (int) Math.Abs(Math.Ceiling((m.m_maxY - m.m_minY) / tempStep));
			}
			// The blender and border pen are set up once, at the first series and first point,
			// before any band is drawn.
			if (m.m_currentSeries == 0 && m.m_currentPoint == m.m_firstPoint) {
				this.SetColorBlender(m.m_attributesThis.color, m.m_attributesThis.alternateColor, m_maxSplits);
				if (m_showGridLines || m_contourLines) {
					m_penBorder = (Pen)m.m_penBorder.Clone();
				}
				else {
					m_penBorder = null;
				}
			}
			x = m.m_p3DMarker.x;
			if (m.m_bPaint) {
				y = m.m_xyValue;
			}
			else {
				// -1 marks an unpainted value; Draw3DSurface skips any quadrilateral with such a
				// corner.
				y = -1;
			}
			// A cell needs a previous point and a previous series, so nothing is drawn in the
			// first series or at the first point.
			if (m.m_bPaint && m.m_currentSeries != m.m_firstSeries && m.m_currentPoint != m.m_firstPoint) {
				int y1 = 0;
				// y1 is the direction in which series are visited, so currentSeries - y1 is the
				// series drawn just before this one.
				if (m.m_lastSeries < m.m_firstSeries) { 
					y1 = -1;
				}
				else {
					y1 = 1;
				}
				Draw3DSurface(m, x, m_lastY[m.m_currentSeries].X, 
					y, m_lastY[m.m_currentSeries].Y, m_lastX, 
					m_lastY[m.m_currentSeries - y1].Y);
			}
			// The order matters: the old Y is saved to m_lastX before the slot is overwritten with
			// this point's X and Y.
			m_lastX = m_lastY[m.m_currentSeries].Y;
			m_lastY[m.m_currentSeries].X = x;
			m_lastY[m.m_currentSeries].Y = y;
			nextSeries = 1;
			nextPoint = 0;
			// After the final series and point, the cloned border pen is released.
			if (m.m_currentSeries == m.m_lastSeries && m.m_currentPoint == m.m_lastPoint) {
				((IGalleryType)this).Reset();
			}
		}

		/// <summary>
		/// Draws one cell between the current and previous point of this series and of the previous
		/// series, cut into horizontal value bands.
		/// </summary>
		private void Draw3DSurface(PaintMarkBase m, int xFront, int xBack, int yFront, int yBack, int prevSeriesYBack, int prevSeriesYFront) {
			if (yFront == -1 || yBack == -1 || prevSeriesYBack == -1 || prevSeriesYFront == -1) {
				return;
			}
			IEngine3D engine3D = m.m_engine3D;
			Point3D[] box = new Point3D[4];
			Point3D[] region = new Point3D[8];
			int delta = m.m_lastSeries < m.m_firstSeries ? -1 : 1;
			int zBack = m.m_p3DMarker.z + AdornmentRenderer.GetSeriesOffset(m.m_zDist, m.m_currentSeries, m.m_scaleInfo.m_seriesCount);
			// zFront lies one series depth toward the previous series, in the direction given by
			// delta.
			int zFront = zBack - delta * (m.m_zDist + (m.m_zDist / m.m_scaleInfo.m_seriesCount) + 1);
			box[0].x = xBack;
			box[0].y = yBack;
			box[0].z = zBack;
			box[1].x = xBack;
			box[1].y = prevSeriesYBack;
			box[1].z = zFront;
			box[2].x = xFront;
			box[2].y = prevSeriesYFront;
			box[2].z = zFront;
			box[3].x = xFront;
			box[3].y = yFront;
			box[3].z = zBack;
			bool splitDiagonal;
			// When opposite corners 0 and 2 are both above, or both below, corners 1 and 3, the
			// quad is drawn as two triangles sharing the diagonal from corner 0 to corner 2.
			if (box[0].y > box[1].y && box[0].y > box[3].y && box[2].y > box[1].y && box[2].y > box[3].y) {
				splitDiagonal = true;
			}
			else if (box[0].y < box[1].y && box[0].y < box[3].y && box[2].y < box[1].y) {
				splitDiagonal = box[2].y < box[3].y;
			}
			else {
				splitDiagonal = false;
			}
			Axis axis = m.m_axisY;
			double minV = m.m_minY;
			double maxV = m.m_maxY;
			double step = CalculateStep(axis, minV, maxV);
			int curPix = m.m_minYPix;
			double curV = minV;
			this.StartColorBlender();
			// Each pass covers one band from curV - step to curV, with the top clamped to maxV.
			for (int i = 0; i < m_maxSplits; i++) {
				Color color = this.GetSeriesColor(i);
				Brush brush = new SolidBrush(color);
				Pen penFill;
				// With grid lines, the shared cloned pen outlines every band; otherwise a pen in
				// the band's color is made and disposed for each band.
				if (m_showGridLines) {
					penFill = m_penBorder;
				}
				else {
					penFill = new Pen(brush);
				}
				Pen penBorder;
				if (m_contourLines && !m_showGridLines) {
					penBorder = m_penBorder;
				}
				else {
					penBorder = null;
				}
				curV += step;
				if (curV > maxV) {
					curV = maxV;
				}
				int prevPix = curPix;
				curPix = axis.ValueToPixel(m.m_scaleInfo, curV);
				// The band starts one pixel past the previous band's edge.
				prevPix++;
				if (splitDiagonal) {
					box[1].x = xBack;
					box[1].y = prevSeriesYBack;
					box[1].z = zFront;
					// The first triangle uses the previous series' back corner, and the second
					// swaps in the current front corner.
					int count = Renderer3D.ClipPolygon(box, region, curPix, prevPix, 3);
					// A zero count means the polygon has no part inside this band, so nothing is
					// drawn.
					if (count != 0) {
						engine3D.Polygon3D(m.m_gx, region, count, brush, penFill);
						DrawBorder(m.m_gx, engine3D, region, count, prevPix, penBorder);
					}
					box[1].x = xFront;
					box[1].y = yFront;
					box[1].z = zBack;
					count = Renderer3D.ClipPolygon(box, region, curPix, prevPix, 3);
					if (count != 0) {
						engine3D.Polygon3D(m.m_gx, region, count, brush, penFill);
						DrawBorder(m.m_gx, engine3D, region, count, prevPix, penBorder);
					}
				}
				else {
					int count = Renderer3D.ClipPolygon(box, region, curPix, prevPix, 4);
					if (count != 0) {
						engine3D.Polygon3D(m.m_gx, region, count, brush, penFill);
						DrawBorder(m.m_gx, engine3D, region, count, prevPix, penBorder);
					}
				}
				brush.Dispose();
				// The shared grid pen belongs to the instance and is disposed only by Reset.
				if (!m_showGridLines) {
					penFill.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws only those edges of the clipped polygon that are horizontal and lie on the band's
		/// lower edge yMax, so each band shows one contour line.
		/// </summary>
		private void DrawBorder(IGraphicsEx gr, IEngine3D engine3D, Point3D[] box, int length, int yMax, Pen penBorder) {
			if (!m_contourLines || m_showGridLines) {
				return;
			}
			int index;
			int nextIndex;
			for (int i = 1; i <= length; i++) {
				index = i - 1;
				// The modulo closes the polygon; with length 4, i = 4 gives index 3 and nextIndex
				// 0.
				nextIndex = (i) % length;
				if (box[index].y != box[nextIndex].y) {
					continue;
				}
				if (box[index].y != yMax) {
					continue;
				}
				engine3D.DrawLine(gr, penBorder, box[nextIndex].x, box[nextIndex].y, box[nextIndex].z, box[index].x,
					box[index].y, box[index].z);
			}
		}

		/// <summary>
		/// indicate that we need a color blender
		/// </summary>
		private bool UseColorBlender {
			get {
				// Blending is used whenever no custom colors are set, including an empty array.
				return (this.m_colors == null || this.m_colors.Length == 0);
			}
		}

		private void SetColorBlender(Color color1, Color color2, int nSplits) {
			if (UseColorBlender) {
				// An empty alternate color is replaced by one derived from the main color, so the
				// blend always has two ends.
				if (color2.IsEmpty) {
					color2 = AdornmentRenderer.GetAlternateColor(color1, 0.0F);
				}
				m_cBlender = new ColorBlender(color1, color2, nSplits);
			}
		}

		private void StartColorBlender() {
			if (UseColorBlender) {
				m_cBlender.StartBlending();
			}
		}

		private Color GetSeriesColor(int seriesIdx) {
			Color color;
			if (UseColorBlender) {
				// The blender returns colors in call order and ignores seriesIdx, so callers must
				// ask for colors in band order after StartColorBlender.
				return m_cBlender.NextColor();
			}

			// Indices wrap around the custom colors; with 3 colors, index 4 uses entry 1, and an
			// empty entry falls back to the ambient default for that index.
			if (this.m_colors[seriesIdx % this.m_colors.Length].IsEmpty)
				color = m_ambient.GetDefaultSeriesColor(seriesIdx % this.m_colors.Length);
			else
				color = this.m_colors[seriesIdx % this.m_colors.Length];

			return color;
		}

		private double CalculateStep(Axis axis, double minV, double maxV) {
			if (m_step <= 0) {
				// A derived step is stored negated so the Step property still reports 0 and it is
				// not serialized; it is derived again on each call.
				m_step = - axis.CurrentStep;
				if (m_step >= 0) {
					// If the axis step is not positive, a tenth of the range is used, for example
					// min 0 and max 50 give 5.
					m_step = - System.Math.Abs((maxV - minV) / 10);
				}
			}
			return System.Math.Abs(m_step);
		}

		bool ILegendItemCollection.ShowInLegend {
			get {
				if (this.m_ambient != null) {
					// Legend items appear only when the global gallery type is this same instance.
					return this.m_ambient.GlobalAttributes.galleryType == this;
				}
				return false;
			}
		}

		int ILegendItemCollection.CountVisible() {
			Axis axis = this.m_ambient.GlobalAttributes.axisY;
			double minValue;
			double maxValue;
			axis.GetScaledRange(out minValue, out maxValue, true);
			double step = this.CalculateStep(axis, minValue, maxValue);
			// This uses the scaled axis range, the same range that Paint splits into bands.
			return (int)System.Math.Abs(System.Math.Ceiling((maxValue - minValue) / step));
		}

		bool ILegendItemCollection.HasKeyLegends {
			get {
				return false;
			}
		}

		bool ILegendItemCollection.DrawLine(PaintMarkBase m) {
			return false;
		}

		/// <summary>
		/// Legend rows run from the last band down to band 0, or upward when ascending.
		/// </summary>
		void ILegendItemCollection.BeforeLoop(PaintMarkBase m, bool ascendingOrder, bool rightToLeft, ref bool reversed) {
			int rows = ((ILegendItemCollection)this).CountVisible();
			reversed = true;
			m.m_firstSeries = rows - 1;
			m.m_lastSeries = 0;
			if (ascendingOrder) {
				AdornmentRenderer.Swap(ref m.m_firstSeries, ref m.m_lastSeries);
			}

			m.m_seriesSign = ascendingOrder ? 1 : -1;
			// Starts one step before the first row because NextItem advances before it builds each
			// item.
			m.m_currentSeries = m.m_firstSeries - m.m_seriesSign;
			m.SelectSeries(0);
			// The blend ends are swapped for descending order, because GetSeriesColor takes
			// blender colors in call order.
			if (ascendingOrder) {
				this.SetColorBlender(m.m_attributesThis.color, m.m_attributesThis.alternateColor, rows);
			}
			else {
				this.SetColorBlender(m.m_attributesThis.alternateColor, m.m_attributesThis.color, rows);
			}
		}

		void ILegendItemCollection.AfterLoop(PaintMarkBase m) {
		}

		bool ILegendItemCollection.NextItem(PaintMarkBase m, 
			bool ascendingOrder, out string itemText,
			out string secondTextRow, out ILegendBoxItem itemObject,
			out int userFeedbackData) {
			itemText = secondTextRow = null;
			itemObject = null;
			userFeedbackData = -1;
            // Returns false once the last row has been produced.
            if (m.m_currentSeries == m.m_lastSeries) {
                return false;
            }
            m.m_currentSeries += m.m_seriesSign;
            userFeedbackData = m.m_currentSeries;
            Axis axis = m.m_axisY;
            double step = this.CalculateStep(axis, m.m_minY, m.m_maxY);
            ValueFormat tickMarkValueFormat = axis.GetActiveFormat();
            StringBuilder sb = new StringBuilder();
            // Both bounds are padded to the width of the longer formatted axis limit, so the rows
            // line up.
            int len = System.Math.Max(tickMarkValueFormat.FormatNumber(axis.Max).Length,
                tickMarkValueFormat.FormatNumber(axis.Min).Length);
            // With axis Min 0, step 10 and row 2, the text reads "20 - 30".
            double min = axis.Min + step * m.m_currentSeries;
            string val = tickMarkValueFormat.FormatNumber(min);
            val = val.PadLeft(len, ' ');
            sb.Append(val);
            sb.Append(" - ");
            min = axis.Min + step * (m.m_currentSeries + 1);
            val = tickMarkValueFormat.FormatNumber(min);
            val = val.PadLeft(len, ' ');
            sb.Append(val);
            secondTextRow = sb.ToString();
            // The legend marker is set to the band color with no marker shape, and its GDI objects
            // are rebuilt.
            m.m_attributesThis.markerShape = MarkerShape.None;
            m.m_attributesThis.color = GetSeriesColor(m.m_currentSeries);
            m.CreateGDIObjects(true);
            return true;
		}

		Size ILegendItemCollection.GetTextExtent(IGraphicsEx gr, Font font, out bool clearGoodBackColor, out Size measuredSize) {
			measuredSize = Size.Empty;
			Axis axis = m_ambient.GlobalAttributes.axisY;
			ValueFormat tickMarkValueFormat = axis.GetActiveFormat();
			int len = System.Math.Max(tickMarkValueFormat.FormatNumber(axis.Max).Length,
				tickMarkValueFormat.FormatNumber(axis.Min).Length);
			// The width is estimated from nines, one per character of two padded bounds, plus the
			// separator.
			string text = string.Empty.PadLeft(len * 2, '9');
			text = text + " - ";
			clearGoodBackColor = true;
			return gr.MeasureString(text, font).ToSize();
		}

		bool ILegendItemCollection.GetHighlightArgs(Chart chart, int userFeedbackData, DravoTec.WinForms.Internal.Highlight.HighlightEventArgs args) {
			return false;
		}

		ILabelCollection ILegendItemCollection.Labels {
			get {
				return null;
			}
		}

		private void m_Repaint() {
			this.m_Repaint(RepaintFlags.SetSerie | RepaintFlags.PrepareAxes);
		}

		/// <summary>
		/// Every repaint keeps the background; nothing happens before an ambient is set.
		/// </summary>
		private void m_Repaint(RepaintFlags rf) {
			if (this.m_ambient != null) {
				this.m_ambient.Repaint(rf | RepaintFlags.DoNotEraseBackGround);
			}
		}

		/// <summary>
		/// gallery's name
		/// </summary>
		public override string ToString() {
			if (m_designString == null)
				return "Surface";
			return m_designString;
		}

		#region Public properties

		/// <summary>
		/// Add or removes contour lines
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true),
		EldevexDescription("Surface.ShowContourLines")]
		public bool ShowContourLines {
			get {
				return this.m_contourLines;
			}
			set {
				this.m_contourLines = value;
				this.m_Repaint();
			}
		}

		/// <summary>
		/// Gets or sets whether the outline of each Surface level is drawn.
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true),
		EldevexDescription("Surface.ShowGridLines")]
		public bool ShowGridLines {
			get {
				return this.m_showGridLines; 
			}
			set {
				this.m_showGridLines = value;
				this.m_Repaint();
			}
		}

		/// <summary>
		/// Gets or sets the colors used in each Surface level.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public Color[] Colors {
			get {
				return this.m_colors;
			}
			// A copy of the array is stored, so later changes to the caller's array have no
			// effect.
			set {
				if (value == null) {
					this.m_colors = null;
				}
				else {
					this.m_colors = new Color[value.Length];
					value.CopyTo(this.m_colors, 0);
				}
				this.m_Repaint(RepaintFlags.SetAttributes | RepaintFlags.SetConstant);
			}
		}

		/// <summary>
		/// Gets or sets the interval between intermediate levels.
		/// </summary>
		[EldevexDescription("Surface.Step"), NotifyParentProperty(true)]
		public double Step {
			get {
				// Negative values are cached derived steps and are reported as 0.
				return this.m_step < 0 ? 0 : this.m_step;
			}
			set {
				this.m_step = value;
				this.m_Repaint(RepaintFlags.SetAttributes | RepaintFlags.SetConstant);
			}
		}

		/// <summary>
		/// only for serializer
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStep() {
			// Only a positive, user-set step is serialized.
			return this.m_step > 0;
		}

		#endregion

	}

	/// <summary>
	/// Produces design-time sample values for the surface gallery.
	/// </summary>
	internal sealed class SineWaveDesign : IGalleryDesign {
		private double m_min;
		private double m_max;

		public SineWaveDesign() {
			
		}

		void IGalleryDesign.GetRandomData(double[] data, System.Random random, int series, int seriesCount,
			int point, int pointCount) {
			int cycleLength = seriesCount;
			// The value is min + (1 + sin·cos) × (max - min) / 2, which stays between min and max;
			// series 0 gives sin 0, so every point of that series is the midpoint.
			data[0] = m_min + (1 + Math.Sin(series * 2 * Math.PI / (cycleLength - 1)) *
				Math.Cos((point + 5) *2 * Math.PI / (cycleLength - 1))) * (m_max - m_min) / 2;
		}

		/// <summary>
		/// Stores the range that GetRandomData scales its values into.
		/// </summary>
		void IGalleryDesign.SetRange(double min, double max) {
			this.m_min = min;
			this.m_max = max;
		}

		int IGalleryDesign.DesiredSeries {
			get {
				return -1;
			}
		}

		int IGalleryDesign.DesiredPoints {
			get {
				return -1;
			}
		}

		string IGalleryDesign.GetLabel(int point) {
			return null;
		}
	}
}
