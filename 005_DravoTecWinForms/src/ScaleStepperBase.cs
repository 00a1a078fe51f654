/*
 * Computes tick positions and step sizes for a numeric chart axis, optionally snapping labels to
 * values held in a data array. The base class keeps a cursor into that array: Reset decides
 * whether custom values are in use, SeekStart places the cursor on the first visible value, and
 * AdvanceBy moves it forward one label span at a time, using the subclass's NextValue to cross
 * gaps. NumericAxisScale rounds the range and step to tidy decimal units. ComputeTickMark reads
 * the Step and cursor that ComputeFirstTick sets up.
 */
using System;
using System.Windows.Forms;

namespace DravoTec.WinForms {
	#region ScaleStepperBase
	internal abstract class ScaleStepperBase {
		protected double Step;
		protected Axis ValueAxis;

		private IDataArray data;
		/// <summary>
		/// Target reached by the last AdvanceBy; ResolveValue returns it instead of the caller's
		/// value while custom data is in use.
		/// </summary>
		private double nextCustomValue;
		/// <summary>
		/// Index of the next unread item in data.
		/// </summary>
		private int itemCustom;
		/// <summary>
		/// Running target label value, pushed forward by one span on each AdvanceBy.
		/// </summary>
		private double currentNextValue;
		private bool isCustomDataArray;
		private int itemsCountToScroll;

		/// <summary>
		/// Returns next value including step.
		/// </summary>
		protected abstract double NextValue(double lastValue);

		public ScaleStepperBase(Axis axis, IDataArray data, int itemsCountToScroll) {
			this.data = data;
			this.ValueAxis = axis;
			this.itemsCountToScroll = itemsCountToScroll;
			Reset();
		}

		/// <summary>
		/// Moves past the custom values covered by the given span.
		/// </summary>
		/// <param name="moveToNextItem">Whether the returned count excludes the current item.</param>
		/// <param name="span">Span between current and next labels.</param>
		/// <param name="nextPos">Current label position.</param>
		/// <returns>The span, or the number of custom items passed.</returns>
		protected double AdvanceBy(bool moveToNextItem, double span, ref double nextPos) {
			if (!this.isCustomDataArray) {
				return span;
			}

			int count = this.itemsCountToScroll;
			// Once the cursor has passed the last item, steps are plain spans and the target stays
			// put.
			if (this.itemCustom >= count) {
				nextPos = this.currentNextValue;
				this.nextCustomValue = this.currentNextValue;
				return span;
			}

			double customValue = this.currentNextValue;
			int skipped = 0;
			nextPos = this.currentNextValue;
			this.currentNextValue += span;
			// Tolerance scales with the span so that equal values still compare equal after
			// floating-point drift.
			double epsilon = span / 1e6;
			bool reachedEnd = false;

			while (true) {
				double val = this.data[this.itemCustom + skipped];
				if (!DataValues.IsHidden(val)) {
					customValue = val;
					// A visible value beyond the target ends the walk if items were already
					// passed. On the first item, the target instead jumps ahead by NextValue steps
					// until it covers that value, so a gap in the data still yields a step.
					if (customValue > this.currentNextValue + epsilon) {
						if (skipped != 0) {
							break;
						}
						while (customValue > this.currentNextValue + epsilon) {
							this.currentNextValue = this.NextValue(this.currentNextValue);
						}
					}
				}

				skipped++;
				if (this.itemCustom + skipped >= count) {
					reachedEnd = true;
					break;
				}
			}

			// At the end of the data, a last value that misses the target counts as one more
			// passed item; an exact hit moves the cursor by one instead. Either way the target
			// snaps to that value.
			if (reachedEnd) {
				if (Math.Abs(customValue - this.currentNextValue) > epsilon) {
					skipped++;
				} else {
					this.itemCustom++;
				}
				this.currentNextValue = customValue;
			}

			this.itemCustom += skipped;
			this.nextCustomValue = this.currentNextValue;

			// Example: data 0,5,10, cursor 0, target 0, span 5. The target becomes 5; items 0 and
			// 5 are passed and 10 stops the walk. The cursor becomes 2 and the method returns 2,
			// or 1 when moveToNextItem is set.
			return moveToNextItem ? skipped - 1 : skipped;
		}

		/// <summary>
		/// Resets positions to virtual and calls appropriate initalization.
		/// </summary>
		protected void Reset() {
			this.itemCustom = 0;

			this.isCustomDataArray = this.data != null && this.data.HasData;
		}

		/// <summary>
		/// Returns first custom position or logical position, if it has no assigned custom value.
		/// </summary>
		/// <param name="pos">logical position</param>
		/// <param name="dpos">offset of the first item</param>
		/// <returns>first custom position</returns>
		protected double SeekStart(double pos, double dpos) {

			if (!this.isCustomDataArray) {
				return pos;
			}

			// values - begin from first visible point
			this.itemCustom = (int) (pos - dpos);
			this.currentNextValue = this.data[this.itemCustom];
			int count = this.itemsCountToScroll;

			while (DataValues.IsHidden(this.currentNextValue)) {
				this.itemCustom++;
				// When every remaining value is hidden, custom mode is switched off and the caller
				// falls back to unit steps from the axis minimum.
				if (this.itemCustom >= count) {
					// no items - from Min to ...
					this.isCustomDataArray = false;
					this.Step = 1;

					return ValueAxis.Min;
				}
				this.currentNextValue = this.data[this.itemCustom];
			}

			return this.currentNextValue;
		}

		protected double ResolveValue(double v) {
			return this.isCustomDataArray ? this.nextCustomValue : v;
		}


		public bool IsDataAvailable {
			get {
				return this.isCustomDataArray;
			}
		}
	}
	#endregion ScaleStepperBase

	//---------------------------------------------------------------------------
	#region NumericAxisScale
	internal class NumericAxisScale : ScaleStepperBase, AxisLayoutInfo {
		public NumericAxisScale(Axis axis, IDataArray data, int itemsCountToScroll)
			: base(axis, data, itemsCountToScroll) {
		}

		// Numeric labels are spaced over the range shown.
		public virtual bool UsesDataRange() { return false; }

		public virtual void AdjustLogRange(ref double min, ref double max) {
			bool forceZero = (this.ValueAxis.Style & AxisStyles.ForceZero) != 0;
			double logBase = this.ValueAxis.LogBase;

			// For log axes, the range widens to whole powers of the base.
			if (logBase != 0) {
				if (forceZero) {
					min = 0;
				} else {
					min = Math.Pow(logBase, GeometryUtils.FloorTolerant(this.ValueAxis.ToScaleSpace(min)));
				}
				max = Math.Pow(logBase, GeometryUtils.CeilingTolerant(this.ValueAxis.ToScaleSpace(max)));
				return;
			}

			if (forceZero) {
				if (min > 0) {
					min = 0;
				}
				if (max < 0) {
					max = 0;
				}
			}

			double d = Math.Abs(max - min);
			if (d == 0) {
				return;
			}

			// Starting from the decade of the span, rounds outward, using finer units until the
			// rounded span is within 110% of the original. Example: 3..17 (d=14) gives 0..20 at
			// unit 10, which is too wide, so unit 1 keeps 3..17.
			int i = (int) GeometryUtils.FloorTolerant(Math.Log10(d));
			double x = min;
			double y = max;
			do {
				double unit = Math.Pow(10, i);
				y = GeometryUtils.CeilingTolerant(max / unit) * unit;
				if (!forceZero) {
					x = GeometryUtils.FloorTolerant(min / unit) * unit;
				}
				i--;
			} while (Math.Abs(y - x) > 1.1 * d);

			min = x;
			max = y;
		}

		public virtual void CalculateStepSize(double range, ref double step, ref double minorStep) {
			AxisFormat format = this.ValueAxis.LabelsFormat.Format;
			int decimals = this.CalculateDecimals(format, this.ValueAxis.LabelsFormat.Decimals);
			// Example: range 100, step 7. The unit is 10, so newStep is 10. With AutoMinorStep,
			// digit 1 becomes 10 with unit 1, giving a minor step of 2.
			int exponent = (int) GeometryUtils.FloorTolerant(Math.Log10(range) - 0.5);
			double unit = Math.Pow(10, exponent);
			double precision = Math.Pow(10, decimals);
			double newStep = GeometryUtils.CeilingTolerant(step / unit) * unit;

			// If rounding up overshoots by more than a tenth of the range, a ten-times finer unit
			// is used, but only while it stays above the smallest displayable decimal.
			if (newStep - step > 0.1 * range) {
				unit /= 10;
				if (unit > Math.Pow(10, -decimals)) {
					newStep = GeometryUtils.CeilingTolerant(step / unit) * unit;
				}
			}

			if ((this.ValueAxis.Style & AxisStyles.AutoMinorStep) == 0) {
				minorStep = 0;
			} else if (newStep >= 2 * step) {
				minorStep = newStep / 10;
			} else {
				int digit = (int) GeometryUtils.FloorTolerant(newStep / unit);
				if (digit == 1) {
					digit = 10;
					unit /= 10;
				}

				if (digit <= 5) {
					minorStep = 1;
				} else if (digit == 6 || digit == 8 || digit == 10) {
					minorStep = 2;
				} else if (digit == 7) {
					minorStep = 7;
				} else if (digit == 9) {
					minorStep = 3;
				}
				minorStep *= unit;
			}

			// Halving is allowed only when rounding at least doubled the step and the half still
			// spans two display units.
			if ((this.ValueAxis.Style & AxisStyles.AllowHalf) != 0 && newStep >= step * 2 && newStep > 2 / precision) {
				newStep /= 2;
			}

			// Both steps are rounded up to the number of decimals the labels can show.
			step = GeometryUtils.CeilingTolerant(newStep * precision) / precision;
			minorStep = GeometryUtils.CeilingTolerant(minorStep * precision) / precision;
		}

		/// <summary>
		/// Returns the offset from min to the first label, or the AdvanceBy count in custom mode.
		/// Example: min 3, Step 5 gives a first label at 5 and an offset of 2.
		/// </summary>
		public virtual double ComputeFirstTick(double min, double dpos, double step, ref bool bDeco) {
			this.Reset();
			this.Step = Math.Abs(step);

			min = this.SeekStart(min, dpos);

			if ((this.ValueAxis.Style & AxisStyles.AutoFirstLabel) != 0) {
				if (this.ValueAxis.LogBase != 0) {
					this.Step *= Math.Pow(this.ValueAxis.LogBase, min - dpos);
				} else {
					double val = Math.Ceiling(min / this.Step) * this.Step;
					return this.AdvanceBy(true, val - min, ref val);
				}
			}

			return 0d;
		}

		private int CalculateDecimals(AxisFormat format, int decimals) {
			switch (format) {
				case AxisFormat.Percentage:
					decimals += 2;
					break;
				case AxisFormat.Scientific:
					{
						// Scientific labels lose one decimal per extra digit of the largest
						// magnitude. For example, 5000 gives d=3.
						double max = Math.Max(System.Math.Abs(this.ValueAxis.Min), System.Math.Abs(this.ValueAxis.Max));
						int d = (int) (Math.Ceiling(System.Math.Log10(max)) - 1);
						decimals -= d;

					}
					break;
				default:
					break;
			}
			return decimals;
		}

		public virtual double ComputeTickMark(double before, double limit, out bool isWhole, out bool borderLabel, ref double pos) {
			borderLabel = true;
			isWhole = this.IsDataAvailable;
			before = this.ResolveValue(before);
			double base2 = this.ValueAxis.LogBase;

			if (base2 != 0) {
				// Example: with base 10 and Step 1, the threshold is 10.1. A label before of 9.5
				// moves Step to 10. A label before of 2 keeps Step, and that label is a border
				// label only with ShowIntermediateLogLabels.
				if (before + this.Step > this.Step * base2 + this.Step / base2) {
					this.Step *= base2;
				} else {
					borderLabel = before == this.Step || (this.ValueAxis.Style & AxisStyles.ShowIntermediateLogLabels) != 0;
				}
			}

			return this.AdvanceBy(false, this.Step, ref pos);
		}

		/// <summary>
		/// Linear stepping that AdvanceBy uses to carry the target across gaps in the data.
		/// </summary>
		protected override double NextValue(double lastValue) {
			return lastValue + this.Step;
		}


		#region ILabelFormat Members

		public virtual string FormatLabel(double v, ValueFormat format) {
			return format.FormatNumber(v);
		}

		#endregion
	}

	#endregion NumericAxisScale
}
