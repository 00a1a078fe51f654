/*
 * Places ticks by cycling through the steps array in turn, wrapping back to its start; when the
 * array is null, each method defers to NumericAxisScale.
 */
namespace DravoTec.WinForms
{
	internal class CyclicStepAxis: NumericAxisScale
	{
		private double[] steps;

		private int stepIndex;

		public CyclicStepAxis(Axis axis, double[] steps)
			: base(axis, null, 0)
		{
			this.steps = steps;
		}

		public override double ComputeFirstTick(double min, double max, double step, ref bool centered)
		{
			if (this.steps != null)
			{
				// Walks up from max by the cycling steps until min is reached, and leaves
				// stepIndex on the next step so NextValue continues the cycle.
				double num = max;
				this.stepIndex = 0;
				while (num < min)
				{
					num += this.steps[this.stepIndex];
					this.stepIndex = ++this.stepIndex % this.steps.Length;
				}
				return num - min;
			}
			return base.ComputeFirstTick(min, max, step, ref centered);
		}

		public override double ComputeTickMark(double value, double max, out bool hasData, out bool isMajor, ref double dataValue)
		{
			isMajor = true;
			hasData = true;
			if (this.steps != null)
			{
				return this.NextValue(value) - value;
			}
			return base.ComputeTickMark(value, max, out hasData, out isMajor, ref dataValue);
		}

		protected override double NextValue(double value)
		{
			if (this.steps != null)
			{
				// Keeps the sign of the current Step so that a descending axis stays descending.
				this.Step = ((this.Step >= 0.0) ? this.steps[this.stepIndex] : (-this.steps[this.stepIndex]));
				this.stepIndex = ++this.stepIndex % this.steps.Length;
			}
			return value + this.Step;
		}
	}
}
