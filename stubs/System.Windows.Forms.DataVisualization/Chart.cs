// Stand-in for System.Windows.Forms.DataVisualization.Charting (the chart control of the .NET
// Framework), whose Mono copy throws NotImplementedException when a series is added. Only the
// members that frmReport uses are here: Chart with its Series, each with its points (Add,
// SetValueXY, Clear), chart type (Column, Line), marker, marker size and line width. The chart
// draws its first series plainly: a value axis with grid lines, the columns or the line with its
// markers, and the X labels under the points.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum SeriesChartType
	{
		Point = 0,
		Line = 3,
		Column = 10,
	}

	public enum MarkerStyle
	{
		None = 0,
		Square = 1,
		Circle = 2,
	}

	/// <summary>The chart: draws the points of its series.</summary>
	public class Chart : Control
	{
		private readonly SeriesCollection m_series;

		public Chart()
		{
			m_series = new SeriesCollection(this);
			this.BackColor = Color.White;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public SeriesCollection Series
		{
			get { return m_series; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			if (m_series.Count == 0)
				return;

			Series series = m_series[0];
			List<DataPoint> points = series.Points.ToList();
			double dblMax = 0, dblMin = 0;
			foreach (DataPoint p in points)
			{
				double y = p.YValues.Length > 0 ? p.YValues[0] : 0;
				dblMax = Math.Max(dblMax, y);
				dblMin = Math.Min(dblMin, y);
			}
			if (dblMax == dblMin)
				dblMax = dblMin + 1;

			Font font = this.Font;
			int nLeft = 60, nRight = 10, nTop = 10, nBottom = 30;
			Rectangle plot = new Rectangle(nLeft, nTop, Math.Max(1, this.Width - nLeft - nRight), Math.Max(1, this.Height - nTop - nBottom));
			Func<double, float> toY = v => (float)(plot.Bottom - (v - dblMin) / (dblMax - dblMin) * plot.Height);

			// value axis with five grid lines
			using (Pen gridPen = new Pen(Color.Gainsboro))
			using (Brush textBrush = new SolidBrush(Color.Black))
			{
				for (int i = 0; i <= 4; i++)
				{
					double v = dblMin + (dblMax - dblMin) * i / 4;
					float y = toY(v);
					g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
					string strLabel = v.ToString("#,##0.##", CultureInfo.CurrentCulture);
					SizeF size = g.MeasureString(strLabel, font);
					g.DrawString(strLabel, font, textBrush, plot.Left - size.Width - 4, y - size.Height / 2);
				}
				g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(Pens.Black, plot.Left, toY(0), plot.Right, toY(0));

				if (points.Count == 0)
					return;

				float fSlot = (float)plot.Width / points.Count;
				PointF[] centres = new PointF[points.Count];
				using (Brush barBrush = new SolidBrush(series.Color))
				using (Pen linePen = new Pen(series.Color, Math.Max(1, series.BorderWidth)))
				{
					for (int i = 0; i < points.Count; i++)
					{
						double y = points[i].YValues.Length > 0 ? points[i].YValues[0] : 0;
						float x = plot.Left + fSlot * i + fSlot / 2;
						centres[i] = new PointF(x, toY(y));
						if (series.ChartType == SeriesChartType.Column)
						{
							float fWidth = fSlot * 0.6f;
							float fTop = Math.Min(toY(y), toY(0));
							g.FillRectangle(barBrush, x - fWidth / 2, fTop, fWidth, Math.Abs(toY(y) - toY(0)));
						}

						string strX = points[i].AxisLabel;
						SizeF size = g.MeasureString(strX, font);
						g.DrawString(strX, font, textBrush, x - size.Width / 2, plot.Bottom + 4);
					}
					if (series.ChartType == SeriesChartType.Line && centres.Length > 1)
						g.DrawLines(linePen, centres);
					if (series.MarkerStyle != MarkerStyle.None && series.ChartType != SeriesChartType.Column)
					{
						float r = Math.Max(2, series.MarkerSize) / 2f;
						foreach (PointF c in centres)
						{
							if (series.MarkerStyle == MarkerStyle.Circle)
								g.FillEllipse(barBrush, c.X - r, c.Y - r, 2 * r, 2 * r);
							else
								g.FillRectangle(barBrush, c.X - r, c.Y - r, 2 * r, 2 * r);
						}
					}
				}
			}
		}
	}

	public class SeriesCollection : Collection<Series>
	{
		private readonly Chart m_chart;

		internal SeriesCollection(Chart chart)
		{
			m_chart = chart;
		}

		public Series Add(string name)
		{
			Series series = new Series(name);
			Add(series);
			return series;
		}

		protected override void InsertItem(int index, Series item)
		{
			item.m_chart = m_chart;
			base.InsertItem(index, item);
			m_chart.Invalidate();
		}
	}

	/// <summary>One series: its points and how they are drawn.</summary>
	public class Series
	{
		internal Chart m_chart;
		private readonly DataPointCollection m_points;
		private SeriesChartType m_chartType = SeriesChartType.Column;
		private MarkerStyle m_markerStyle = MarkerStyle.None;
		private int m_nMarkerSize = 5;
		private int m_nBorderWidth = 1;

		public Series() : this(string.Empty)
		{
		}

		public Series(string name)
		{
			this.Name = name;
			this.Color = Color.SteelBlue;
			m_points = new DataPointCollection(this);
		}

		public string Name { get; set; }

		public Color Color { get; set; }

		public DataPointCollection Points
		{
			get { return m_points; }
		}

		public SeriesChartType ChartType
		{
			get { return m_chartType; }
			set { m_chartType = value; Redraw(); }
		}

		public MarkerStyle MarkerStyle
		{
			get { return m_markerStyle; }
			set { m_markerStyle = value; Redraw(); }
		}

		public int MarkerSize
		{
			get { return m_nMarkerSize; }
			set { m_nMarkerSize = value; Redraw(); }
		}

		public int BorderWidth
		{
			get { return m_nBorderWidth; }
			set { m_nBorderWidth = value; Redraw(); }
		}

		internal void Redraw()
		{
			if (m_chart != null)
				m_chart.Invalidate();
		}
	}

	public class DataPointCollection : Collection<DataPoint>
	{
		private readonly Series m_series;

		internal DataPointCollection(Series series)
		{
			m_series = series;
		}

		/// <summary>Adds a point with the given Y values; returns its index.</summary>
		public int Add(params double[] y)
		{
			DataPoint point = new DataPoint();
			point.YValues = y == null || y.Length == 0 ? new double[] { 0 } : (double[])y.Clone();
			Add(point);
			return Count - 1;
		}

		internal List<DataPoint> ToList()
		{
			return new List<DataPoint>(this);
		}

		protected override void InsertItem(int index, DataPoint item)
		{
			item.m_series = m_series;
			base.InsertItem(index, item);
			m_series.Redraw();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			m_series.Redraw();
		}
	}

	/// <summary>One point: its X value (a label or a number) and its Y values.</summary>
	public class DataPoint
	{
		internal Series m_series;

		public DataPoint()
		{
			this.YValues = new double[] { 0 };
			this.AxisLabel = string.Empty;
		}

		public double XValue { get; set; }

		public double[] YValues { get; set; }

		public string AxisLabel { get; set; }

		/// <summary>
		/// A string X becomes the point's axis label; a number its X value. The Y values are
		/// converted to double.
		/// </summary>
		public void SetValueXY(object xValue, params object[] yValue)
		{
			if (xValue is string)
			{
				this.AxisLabel = (string)xValue;
			}
			else if (xValue != null)
			{
				this.XValue = Convert.ToDouble(xValue, CultureInfo.InvariantCulture);
				this.AxisLabel = Convert.ToString(xValue, CultureInfo.CurrentCulture);
			}
			double[] y = new double[yValue == null ? 0 : yValue.Length];
			for (int i = 0; i < y.Length; i++)
				y[i] = Convert.ToDouble(yValue[i], CultureInfo.InvariantCulture);
			this.YValues = y.Length == 0 ? new double[] { 0 } : y;
			if (m_series != null)
				m_series.Redraw();
		}
	}
}
