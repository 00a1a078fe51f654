using System;

namespace DravoTec.WinForms.Galleries
{
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// This design object fills the bubble-size value in each sample point with random data.
	/// </summary>
	sealed class RandomDataDesign : IGalleryDesign
	{
		double m_scale;
		double m_min;

		public RandomDataDesign()
		{
		}

		void IGalleryDesign.GetRandomData(double[] A_0, Random A_1, int A_2, int A_3, int A_4, int A_5)
		{
			double value = m_min + (A_1.NextDouble() * (m_scale - m_min));
			A_0[1] = value;
		}

		void IGalleryDesign.SetRange(double A_0, double A_1)
		{
			// Sizes fall in the upper half of the range: for example, with a range of 0 to 10,
			// m_min is 5 and values fall between 5 and 10.
			m_min = A_0 + (A_1 - A_0) / 2;
			m_scale = A_1 - A_0;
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

		string IGalleryDesign.GetLabel(int A_0)
		{
			return null;
		}
	}
}
