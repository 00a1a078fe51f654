/*
 * Generates design-time bubble sizes. SetRange stores the midpoint as m_min and the span as
 * m_scale. GetRandomData writes m_min + r * (m_scale - m_min) into data[1]; for example, range
 * 0..100 gives values in [50, 100).
 */
using System;

namespace DravoTec.WinForms.Galleries
{
	using DravoTec.WinForms.Internal;

	sealed class RandomDataDesign : IGalleryDesign
	{
		double m_scale;
		double m_min;

		public RandomDataDesign()
		{
		}

		void IGalleryDesign.GetRandomData(double[] data, Random random, int series, int seriesCount, int point, int pointCount)
		{
			double value = m_min + (random.NextDouble() * (m_scale - m_min));
			data[1] = value;
		}

		void IGalleryDesign.SetRange(double min, double max)
		{
			m_min = min + (max - min) / 2;
			m_scale = max - min;
		}

		int IGalleryDesign.DesiredSeries
		{
			get
			{
				return -1;
			}
		}

		int IGalleryDesign.DesiredPoints
		{
			get
			{
				return -1;
			}
		}

		string IGalleryDesign.GetLabel(int point)
		{
			return null;
		}
	}
}
