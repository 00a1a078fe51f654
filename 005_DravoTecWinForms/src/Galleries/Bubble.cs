/*
 * Draws bubble charts in which each bubble uses two series: the current one gives the position and
 * the next one gives the size. Paint is called once per series, and m_bNegative flips on every
 * call, so alternate calls are skipped with painting turned off. The direction of the series range
 * decides which calls are skipped, and Reset restarts the alternation. A bubble's size scales the
 * size value against its axis's view range and against the pane's smaller side times
 * MaximumBubbleSize. GetAttr supplies RandomDataDesign for design-time data.
 */
namespace DravoTec.WinForms.Galleries
{
	using System;
	using System.ComponentModel;
	using DravoTec.WinForms;
	using DravoTec.WinForms.Internal;

    /// <summary>
	/// The Bubble class contains all relevant member variables and methods for
	/// 'bubble' charts.
	/// </summary>
	public sealed class Bubble : IGalleryType, IRequiresAmbient, IPersistable
	{
		/// <summary>
		/// Default percentage, also used as the persistence default.
		/// </summary>
		const int BUBBLESIZE = 20;
		IAmbient m_ambient;
		int m_maxBubbleSize;
		/// <summary>
		/// Alternation flag that decides whether the current Paint call is a position series or a
		/// size series to skip.
		/// </summary>
		bool m_bNegative;

		/// <summary>
		/// Constructs a <see cref='DravoTec.WinForms.Galleries.Bubble'/> object.
		/// </summary>
		public Bubble()
		{
			m_maxBubbleSize = BUBBLESIZE;
		}

		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			m_ambient = ambient;
		}

		void IPersistable.Serialize(bool writing, IPersistBase persistence)
		{
			persistence.Serialize("MaximumBubbleSize", ref m_maxBubbleSize, BUBBLESIZE);
		}

		void IGalleryType.Reset()
		{
			m_bNegative = false;
		}

		int IGalleryType.GetNumSeries(int gallery)
		{
			return 2;
		}

		GalleryProp IGalleryType.GetProperties(int gallery)
		{
			return GalleryProp.Horz | GalleryProp.Marker | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter)
		{
			switch (attr)
			{
				case GalleryAttribute.DesignObject:
				{
					return new RandomDataDesign();
				}
			}

			return null;
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint)
		{
			bool skip;

			// With first below last, the second, fourth and later calls are skipped; with the
			// order reversed, the first, third and later calls are. A single series is never
			// skipped, but the flag still flips.
			if (painter.m_firstSeries < painter.m_lastSeries)
			{
				skip = m_bNegative;
			}
			else if (painter.m_firstSeries > painter.m_lastSeries)
			{
				skip = !m_bNegative;
			}
			else
			{
				skip = false;
			}

			if (skip)
			{
				painter.m_bPaint = false;
				nextSeries = 1;
				nextPoint = 0;
				m_bNegative = !m_bNegative;
				return;
			}

			m_bNegative = !m_bNegative;
			
			int X = painter.m_p3DMarker.x;
			int Y = painter.m_p3DMarker.y;
			
			AxisY axisy;
			AxisX axisx;

			// Uses the axes of the following series, since that series holds the size values.
			this.m_ambient.GetSeriesAxes(painter.m_currentSeries + 1, out axisx, out axisy);

			double dMarkerValue;
			
			// The final series has no partner, so its size value is 0.
			if (painter.m_currentSeries + 1 < painter.m_scaleInfo.m_seriesCount)
			{
				dMarkerValue = DataValues.ZeroIfHidden(painter.m_scaleInfo.m_data.Y[painter.m_currentSeries + 1, painter.m_currentPoint]);
			}
			else
			{
				dMarkerValue = 0;
			}

			int nMarkerSize = Math.Min(painter.m_rcThisPane.Width, painter.m_rcThisPane.Height);
			double dViewMin, dViewMax;
			axisy.GetViewRange(out dViewMin, out dViewMax, true);
			// Example: a 400x300 pane gives 300, and max size 20 gives 20 * 300 / 200 = 30. A size
			// value halfway through the view range then yields a marker size of 15.
			int nMaxMarkerSize = (int)((dMarkerValue - dViewMin) / (dViewMax - dViewMin) * ((double)(m_maxBubbleSize * nMarkerSize) / 200));

			// Bubbles are drawn only when unclipped. The clip region is set around DrawMarker and
			// then reset to m_regionFull.
			if (painter.m_bPaint && painter.m_clippedFlags == 0)
			{
				Point3D pt1 = new Point3D();
				pt1.x = X;
				pt1.y = Y;
				pt1.z = painter.m_p3DMarker.z + painter.m_zDist / 2;

				if (painter.m_regionClip != null)
				{
					painter.m_gx.Clip = painter.m_regionClip;
				}

				painter.DrawMarker(pt1.x, pt1.y, pt1.z, nMaxMarkerSize);

				if (painter.m_regionClip != null)
				{
					painter.m_gx.Clip = painter.m_regionFull;
				}
			}

			// Drawn bubbles also step to the next series with the same point.
			nextSeries = 1;
			nextPoint = 0;
		}

		void Repaint()
		{
			if (m_ambient != null)
			{
				m_ambient.Repaint(RepaintFlags.UpdateLayout | RepaintFlags.UpdateSeriesAttributes);
			}
		}

		/// <summary>
		/// Returns the string representation for this object.
		/// </summary>
		public override string ToString()
		{
			return "Bubble";
		}

		/// <summary>
		/// MaximumBubbleSize specifies the maximum size of the screen point for
		/// each marker. The maximum size is relative to the size of the panel.
		/// The value is a percentage.
		/// </summary>
		[
		DefaultValue(BUBBLESIZE),
		EldevexDescription("Bubble.MaximumBubbleSize")
		]
		public int MaximumBubbleSize
		{
			get
			{
				return m_maxBubbleSize;
			}

			set
			{
				m_maxBubbleSize = value;
				// Triggers a layout and series-attribute update when an ambient is set.
				Repaint();
			}
		}
	}
}
