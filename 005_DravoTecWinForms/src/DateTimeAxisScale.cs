/*
 * Steps and labels a date axis whose positions are converted to and from DateTime through
 * AdornmentRenderer. CalculateStepSize rounds a raw step to whole years or to a table row.
 * ComputeFirstTick then sorts that step into yearly, quarterly, monthly, half-monthly, weekly or
 * plain, chooses label formats and snaps the first tick to a period end. NextValue,
 * ComputeTickMark and FormatLabel read that shared state, so ComputeFirstTick must run first on
 * each pass.
 */
using System;
using System.Windows.Forms;

namespace DravoTec.WinForms
{
	internal class DateTimeAxisScale: ScaleStepperBase, AxisLayoutInfo
	{
		private bool firstLabelAligned;
		private bool monthly;
		private bool yearly;
		private bool halfMonthly;
		private bool weekly;
		private bool quarterly;
		private int lastYear;
		private string labelFormat;
		private string yearSuffix;

		/// <summary>
		/// Each row holds a threshold, the step it yields and the minor step, with thresholds
		/// falling row by row, so the first row whose threshold the raw step exceeds is used.
		/// </summary>
		private static double[,] stepTable = new double[,]
		{
			{ 180.0, 365.0, 30.0 },
			{ 90.0, 180.0, 30.0 },
			{ 60.0, 90.0, 30.0 },
			{ 30.0, 60.0, 15.0 },
			{ 14.0, 30.0, 7.0 },
			{ 7.0, 15.0, 7.0 },
			{ 1.0, 7.0, 1.0 },
			{ 0.5, 1.0, 1.0 },
			{ 0.25, 0.5, 0.041666666666666664 },
			{ 0.125, 0.25, 0.041666666666666664 },
			{ 0.08333333333333333, 0.125, 0.041666666666666664 },
			{ 0.041666666666666664, 0.08333333333333333, 0.041666666666666664 },
			{ 0.020833333333333332, 0.041666666666666664, 0.010416666666666666 },
			{ 0.010416666666666666, 0.020833333333333332, 0.003472222222222222 },
			{ 0.006944444444444444, 0.010416666666666666, 0.003472222222222222 },
			{ 0.003472222222222222, 0.006944444444444444, 0.003472222222222222 },
			{ 0.0006944444444444445, 0.003472222222222222, 0.0006944444444444445 },
			{ 0.00034722222222222224, 0.0006944444444444445, 0.00017361111111111112 },
			{ 0.00017361111111111112, 0.00034722222222222224, 5.787037037037037e-05 },
			{ 0.00011574074074074075, 0.00017361111111111112, 5.787037037037037e-05 },
			{ 5.787037037037037e-05, 0.00011574074074074075, 5.787037037037037e-05 },
			{ 1.1574074074074073e-05, 5.787037037037037e-05, 1.1574074074074073e-05 },
			{ 5.787037037037037e-06, 1.1574074074074073e-05, 1.1574074074074073e-05 }
		};

		public DateTimeAxisScale(Axis axis, IDataArray data, int index)
			: base(axis, data, index)
		{
		}

		// Date labels take their unit (days, months ...) from the span of the data, so it stays
		// the same while the view is scrolled or zoomed.
		public bool UsesDataRange() { return true; }

		public void AdjustLogRange(ref double min, ref double max)
		{
		}

		public void CalculateStepSize(double range, ref double step, ref double minorStep)
		{
			// Steps over 365 become whole multiples of 365, and the minor step is a tenth as many
			// years, rounded up: step 800 gives 3, so the step is 1095 and the minor step 365.
			if (step > 365.0)
			{
				double num = Math.Ceiling(step / 365.0);
				step = num * 365.0;
				minorStep = Math.Ceiling(num / 10.0) * 365.0;
				return;
			}
			double tableStep = 0.0;
			double tableMinorStep = 0.0;
			AxisFormat format = this.ValueAxis.LabelsFormat.Format;
			// Steps below 1 use the table only for the Time or DateTime formats; with any other
			// format they become 1. If no row matches, tableStep stays zero and minorStep copies
			// step.
			if (format == AxisFormat.Time || format == AxisFormat.DateTime || !(step < 1.0))
			{
				int upperBound = DateTimeAxisScale.stepTable.GetUpperBound(0) + 1;
				for (int row = 0; row < upperBound; row++)
				{
					if (step > DateTimeAxisScale.stepTable[row, 0])
					{
						tableStep = DateTimeAxisScale.stepTable[row, 1];
						tableMinorStep = DateTimeAxisScale.stepTable[row, 2];
						break;
					}
				}
			}
			else
			{
				step = 1.0;
			}
			if (tableStep != 0.0)
			{
				step = tableStep;
				minorStep = ((this.ValueAxis.Style & AxisStyles.AutoMinorStep) != 0) ? tableMinorStep : 0.0;
				return;
			}
			minorStep = step;
		}

		public double ComputeFirstTick(double min, double max, double step, ref bool centered)
		{
			bool centerLabels = false;
			this.Reset();
			this.Step = Math.Abs(step);
			min = this.SeekStart(min, max);
			this.quarterly = false;
			this.firstLabelAligned = false;
			this.weekly = false;
			this.halfMonthly = false;
			this.yearly = false;
			this.monthly = false;
			this.lastYear = -1;
			// Here 365 or more is yearly, and labels are centered below 730. An exact multiple of
			// 30 is monthly, with 90 counted as quarterly, and both 30 and 90 are centered. Step
			// 45 gives months 1, but 30 is not 45, so it stays plain.
			if (this.Step >= 365.0)
			{
				this.yearly = true;
				centerLabels = this.Step < 730.0;
			}
			else
			{
				int months = (int)this.Step / 30;
				if (months * 30 == this.Step)
				{
					this.monthly = true;
					if (months == 3)
					{
						this.quarterly = true;
						centerLabels = true;
					}
					else
					{
						centerLabels = months == 1;
					}
				}
				else if (this.Step == 15.0)
				{
					this.halfMonthly = true;
				}
				else if (this.Step == 7.0)
				{
					this.weekly = true;
				}
			}
			this.labelFormat = null;
			this.yearSuffix = null;
			// Without AutoFirstLabel, labelFormat stays null and NextValue skips its month-end
			// realignment.
			if ((this.ValueAxis.Style & AxisStyles.AutoFirstLabel) == 0)
			{
				return 0.0;
			}
			if ((this.ValueAxis.Style & AxisStyles.AutoCenter) != 0 && centerLabels)
			{
				centered = true;
			}
			this.firstLabelAligned = true;
			if (centered)
			{
				this.labelFormat = this.ValueAxis.LabelsFormat.CustomFormat;
				this.yearSuffix = null;
				if (!string.IsNullOrEmpty(this.labelFormat))
				{
					// The custom format is split into semicolon sections: 0 for plain steps, 1
					// monthly, 2 the year suffix, 3 quarterly and 4 yearly. A missing section
					// falls back to the defaults below.
					string[] array = this.labelFormat.Split(new char[]
					{
						';'
					});
					if (this.monthly)
					{
						if (this.quarterly)
						{
							this.labelFormat = ((array.Length < 4) ? null : array[3]);
						}
						else
						{
							this.labelFormat = ((array.Length < 2) ? null : array[1]);
						}
						this.yearSuffix = ((array.Length < 3) ? null : array[2]);
					}
					else if (this.yearly)
					{
						this.labelFormat = ((array.Length < 5) ? null : array[4]);
					}
					else
					{
						this.labelFormat = array[0];
					}
				}
				if (this.yearSuffix == null)
				{
					this.yearSuffix = " `yy";
				}
				if (string.IsNullOrEmpty(this.labelFormat))
				{
					if (this.monthly)
					{
						if (this.quarterly)
						{
							this.labelFormat = "Q{q}";
						}
						else
						{
							this.labelFormat = (this.ValueAxis.LabelsFormat.Format != AxisFormat.LongDate) ? "MMM" : "MMMM";
						}
					}
					else if (this.yearly)
					{
						this.labelFormat = "yyyy";
					}
					else
					{
						this.labelFormat = null;
					}
				}
			}
			DateTime dateTime = AdornmentRenderer.ToDateTime(min);
			if (this.monthly)
			{
				if (this.quarterly)
				{
					// Moves to the last day of the quarter's final month: May gives (5+2)/3*3 = 6,
					// so the result is June 30.
					int month = (dateTime.Month + 2) / 3 * 3;
					dateTime = new DateTime(dateTime.Year, month, DateTime.DaysInMonth(dateTime.Year, month));
				}
				else
				{
					int daysInMonth = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
					if (dateTime.Day != daysInMonth)
					{
						dateTime = new DateTime(dateTime.Year, dateTime.Month, daysInMonth);
					}
				}
			}
			else if (this.halfMonthly)
			{
				if (dateTime.Day <= 15)
				{
					dateTime = new DateTime(dateTime.Year, dateTime.Month, 15);
				}
				else
				{
					dateTime = new DateTime(dateTime.Year, dateTime.Month, DateTime.DaysInMonth(dateTime.Year, dateTime.Month));
				}
			}
			else if (this.weekly)
			{
				// DayOfWeek counts Sunday as 0, so this lands on the next Sunday strictly after
				// the date: a Wednesday adds 4 days and a Sunday adds 7.
				dateTime = dateTime.AddDays((double)(7 - (int)dateTime.DayOfWeek));
			}
			else if (this.yearly)
			{
				dateTime = new DateTime(dateTime.Year, 12, DateTime.DaysInMonth(dateTime.Year, 12));
			}
			else
			{
				dateTime = AdornmentRenderer.ToDateTime(Math.Ceiling(min / this.Step) * this.Step);
			}
			double first = AdornmentRenderer.ScalePosition(dateTime);
			return this.AdvanceBy(true, first - min, ref first);
		}

		public double ComputeTickMark(double value, double max, out bool hasData, out bool isMajor, ref double dataValue)
		{
			isMajor = true;
			hasData = this.IsDataAvailable;
			// At or past max, a fixed 1.0 is returned; otherwise the distance to the next calendar
			// tick goes to AdvanceBy.
			if (value >= max)
			{
				if (this.IsDataAvailable)
				{
					dataValue = this.ResolveValue(value);
				}
				return 1.0;
			}
			value = this.ResolveValue(value);
			double next = this.NextValue(value);
			return this.AdvanceBy(false, next - value, ref dataValue);
		}

		protected override double NextValue(double value)
		{
			DateTime dateTime = AdornmentRenderer.ToDateTime(value);
			if (this.monthly)
			{
				// AddMonths clamps to a shorter month, so Feb 28 plus one month gives Mar 28.
				// Aligned labels then push the date to the month end, Mar 31.
				dateTime = dateTime.AddMonths((int)(this.Step / 30.0));
				if (this.firstLabelAligned)
				{
					int daysInMonth = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
					if (dateTime.Day < daysInMonth)
					{
						dateTime = dateTime.AddDays((double)(daysInMonth - dateTime.Day));
					}
				}
			}
			else if (this.yearly)
			{
				dateTime = dateTime.AddYears((int)(this.Step / 365.0));
			}
			else if (this.halfMonthly)
			{
				// Half-monthly ticks alternate between the 15th and the month end: an earlier day
				// goes to the 15th, the 15th goes to the month end, and the month end goes to the
				// next month's 15th.
				int daysInMonth = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
				if (dateTime.Day < 15)
				{
					dateTime = new DateTime(dateTime.Year, dateTime.Month, 15);
				}
				else if (dateTime.Day != daysInMonth)
				{
					dateTime = new DateTime(dateTime.Year, dateTime.Month, daysInMonth);
				}
				else
				{
					dateTime = new DateTime(dateTime.Year, dateTime.Month, 15);
					dateTime = dateTime.AddMonths(1);
				}
			}
			else
			{
				return value + this.Step;
			}
			return AdornmentRenderer.ScalePosition(dateTime);
		}

		public string FormatLabel(double value, ValueFormat format)
		{
			// labelFormat is null unless labels are centered with a known period, and then the
			// value format does the work.
			if (this.labelFormat == null)
			{
				return format.FormatNumber(value);
			}
			DateTime dateTime = AdornmentRenderer.ToDateTime(value);
			int year = dateTime.Year;
			System.Globalization.CultureInfo culture = format.Culture;
			string text = this.labelFormat;
			if (this.quarterly)
			{
				int quarter = (dateTime.Month - 1) / 3 + 1;
				text = this.labelFormat.Replace("{q}", quarter.ToString(culture));
			}
			// Monthly labels add the year suffix only when the year differs from the previous
			// label. ComputeFirstTick resets lastYear to -1, so the first label always has it.
			if (this.monthly && this.lastYear != year)
			{
				this.lastYear = year;
				return dateTime.ToString(text + this.yearSuffix, culture);
			}
			return dateTime.ToString(text, culture);
		}
	}
}
