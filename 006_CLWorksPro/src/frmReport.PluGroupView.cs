/*
 * Turns a DataTable of uploaded sales rows into report blocks, either per department-and-PLU pair
 * or per group. Each method keeps rows whose UploadDate falls on a calendar day from dateFrom
 * through dateTo inclusive, ignoring time of day, and sums the integer amount columns. In
 * non-summary views each call adds one chart point for the whole period; in summary view it adds
 * one point per PLU or group. The grid gets a Period header row, then a SubTotal row per key, plus
 * Detail rows when chkDetailView is checked. Both methods only append to chartReport.Series[0] and
 * grdList, so each call adds to what earlier calls left there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AlteVik;
using AlteVik.AppDefines;

namespace CL_Works_Pro
{
	public partial class frmReport : Form, IDataTransaction
	{
		#region << Event Section >>

		#endregion

		#region << Function Section >>

		/// <summary>
		/// Adds one period's PLU figures to the chart and grid; the chart value is weight or volume
		/// depending on m_curChartValueType.
		/// </summary>
		private void ShowPluDataByDate(DataTable dt, DateTime dateFrom, DateTime dateTo)
		{
			// Outside summary view the chart shows one bar per period rather than one per PLU.
			if (m_curViewType != ViewType.Summary)
			{
				// Grouping by the constant 1 folds every matching row into a single group, so the
				// query has one element, or none if no rows match. The dates are rebuilt from
				// year, month and day only: a row at 3 May 14:20 passes a dateFrom of 3 May 18:00.
				var query = from row in dt.AsEnumerable()
							where new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
							>= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day) &&
							new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
							<= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day)
							orderby row.Field<int>("DeptNo")
							group row by 1 into grouped
							select new
							{
								AmountVolume = grouped.Sum(x => x.Field<int>("AmountVolume")),
								AmountWeight = grouped.Sum(x => x.Field<int>("AmountWeight")),
							};

				// The count is read before Add, so index points at the point about to be appended.
				int index = chartReport.Series[0].Points.Count;

				// The point is added with Y 0 before the query runs, so an empty period or a
				// failed parse still leaves a zero point, without the date label.
				chartReport.Series[0].Points.Add(0);

				double dblValue = 0;
				foreach (var c in query)
				{
					switch (m_curChartValueType)
					{
						case ChartValueType.Weight:
							// The display text from ConvertWeightValue is parsed back to a double;
							// if that text does not parse, the point keeps its Y of 0.
							if (double.TryParse(ConvertWeightValue(c.AmountWeight), out dblValue))
							{
								chartReport.Series[0].Points[index].SetValueXY(GetChartLabelX(dateFrom), dblValue);
							}
							break;
						case ChartValueType.Volume:
							if (double.TryParse(ConvertPriceValue(c.AmountVolume), out dblValue))
							{
								chartReport.Series[0].Points[index].SetValueXY(GetChartLabelX(dateFrom), dblValue);
							}
							break;
					}
				}
			}

			// Rows are summed per department and PLU pair. Because GroupBy keeps first-appearance
			// order, the preceding orderby yields groups in ascending DeptNo, then PluNo.
			// Field<int> throws on a DBNull cell, and the int Sum throws on overflow.
			var total = from row in dt.AsEnumerable()
						where new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
						>= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day) &&
						new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
						<= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day)
						orderby row.Field<int>("DeptNo"), row.Field<int>("PluNo")
						group row
						   by new
						   {
							   DeptNo = row.Field<int>("DeptNo"),
							   PluNo = row.Field<int>("PluNo")
						   } into grouped
						select new
						{
							DeptNo = grouped.Key.DeptNo,
							PluNo = grouped.Key.PluNo,
							AmountVolume = grouped.Sum(x => x.Field<int>("AmountVolume")),
							AmountCount = grouped.Sum(x => x.Field<int>("AmountCount")),
							AmountWeight = grouped.Sum(x => x.Field<int>("AmountWeight")),
							AmountQty = grouped.Sum(x => x.Field<int>("AmountQty")),
							LabelVolume = grouped.Sum(x => x.Field<int>("LabelVolume")),
							LabelCount = grouped.Sum(x => x.Field<int>("LabelCount")),
							PrepackVolume = grouped.Sum(x => x.Field<int>("PrepackVolume")),
							PrepackWeight = grouped.Sum(x => x.Field<int>("PrepackWeight")),
							Tax = grouped.Sum(x => x.Field<int>("Tax"))
						};

			// The Period header is added only when at least one pair exists, so a period with no
			// rows adds nothing to the grid. The query is deferred and runs again in the loop
			// below.
			if (total.Any())
			{
				AddGridRow(GridStyle.Period);

				// Values are written into the last row, which holds only if AddGridRow appends at
				// the end.
				grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = GetPeriodTitle(dateFrom, dateTo);
			}

			foreach (var c in total)
			{
				// In summary view, PLU numbers of 1000000 and above get grid rows but no chart
				// point. For example, PLU 1000005 appears in the grid but not on the chart.
				if ((m_curViewType == ViewType.Summary) && (c.PluNo < 1000000))
				{
					int index = chartReport.Series[0].Points.Count;

					chartReport.Series[0].Points.Add(0);

					double dblValue = 0;
					switch (m_curChartValueType)
					{
						case ChartValueType.Weight:
							if (double.TryParse(ConvertWeightValue(c.AmountWeight), out dblValue))
							{
								// The bar label is the PLU name followed by its number in
								// brackets.
								chartReport.Series[0].Points[index].SetValueXY(string.Format("{0}({1})", GetPluName(c.DeptNo, c.PluNo), c.PluNo), dblValue);
							}
							break;
						case ChartValueType.Volume:
							if (double.TryParse(ConvertPriceValue(c.AmountVolume), out dblValue))
							{
								chartReport.Series[0].Points[index].SetValueXY(string.Format("{0}({1})", GetPluName(c.DeptNo, c.PluNo), c.PluNo), dblValue);
							}
							break;
					}
				}

				AddGridRow(GridStyle.SubTotal);

				grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = string.Format("Dept:{0}, #{1}, {2}", c.DeptNo, c.PluNo, GetPluName(c.DeptNo, c.PluNo));
				// The caption lookup falls back to "Sub Total" as its default text.
				grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.ReportForm, "SUB_TOTAL", "Sub Total");
				grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate(c.AmountCount);
				grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Value = ConvertWeightValue(c.AmountWeight);
				grdList.Rows[grdList.RowCount - 1].Cells[colQTY.Name].Value = ConvertDecimalSeparate(c.AmountQty);
				grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(c.AmountVolume);

				// With detail view on, three extra rows follow each subtotal: label-print count
				// and volume, prepack weight and volume, then tax.
				if (chkDetailView.Checked)
				{
					AddGridRow(GridStyle.Detail);

					grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = "Label Print";
					grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate(c.LabelCount);
					grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(c.LabelVolume);

					AddGridRow(GridStyle.Detail);

					grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = "Prepack";

					grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Value = ConvertWeightValue(c.PrepackWeight);
					grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(c.PrepackVolume);

					AddGridRow(GridStyle.Detail);

					grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = "Tax";

					grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(c.Tax);
				}
			}
		}

		/// <summary>
		/// Works like ShowPluDataByDate but keys only on GroupNo. Every group is charted in summary
		/// view, and the detail section is a single Prepack row.
		/// </summary>
		private void ShowGroupDataByDate(DataTable dt, DateTime dateFrom, DateTime dateTo)
		{
			if (m_curViewType != ViewType.Summary)
			{
				// As in the PLU version, the constant key yields one combined element per period,
				// and the orderby has no effect on the sums.
				var query = from row in dt.AsEnumerable()
							where new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
							>= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day) &&
							new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
							<= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day)
							orderby row.Field<int>("GroupNo")
							group row by 1 into grouped
							select new
							{
								AmountVolume = grouped.Sum(x => x.Field<int>("AmountVolume")),
								AmountWeight = grouped.Sum(x => x.Field<int>("AmountWeight")),
							};

				// The index is taken before Add so it addresses the new zero-valued point that
				// SetValueXY fills.
				int index = chartReport.Series[0].Points.Count;

				chartReport.Series[0].Points.Add(0);

				double dblValue = 0;
				foreach (var c in query)
				{
					switch (m_curChartValueType)
					{
						case ChartValueType.Weight:
							if (double.TryParse(ConvertWeightValue(c.AmountWeight), out dblValue))
							{
								chartReport.Series[0].Points[index].SetValueXY(GetChartLabelX(dateFrom), dblValue);
							}
							break;
						case ChartValueType.Volume:
							if (double.TryParse(ConvertPriceValue(c.AmountVolume), out dblValue))
							{
								chartReport.Series[0].Points[index].SetValueXY(GetChartLabelX(dateFrom), dblValue);
							}
							break;
					}
				}
			}

			// Groups come out in ascending GroupNo because GroupBy keeps the order of the rows
			// sorted just before it.
			var total = from row in dt.AsEnumerable()
						where new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
						>= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day) &&
						new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day)
						<= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day)
						orderby row.Field<int>("GroupNo")
						group row by row.Field<int>("GroupNo") into grouped
						select new
						{
							GroupNo = grouped.Key,
							AmountVolume = grouped.Sum(x => x.Field<int>("AmountVolume")),
							AmountCount = grouped.Sum(x => x.Field<int>("AmountCount")),
							AmountWeight = grouped.Sum(x => x.Field<int>("AmountWeight")),
							AmountQty = grouped.Sum(x => x.Field<int>("AmountQty")),
							PrepackVolume = grouped.Sum(x => x.Field<int>("PrepackVolume")),
							PrepackCount = grouped.Sum(x => x.Field<int>("PrepackCount"))
						};

			// No Period header is added when no group has rows in the range.
			if (total.Any())
			{
				AddGridRow(GridStyle.Period);

				grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = GetPeriodTitle(dateFrom, dateTo);
			}

			foreach (var c in total)
			{
				// Unlike the PLU version, there is no number cutoff here, so every group gets a
				// chart point.
				if (m_curViewType == ViewType.Summary)
				{
					int index = chartReport.Series[0].Points.Count;

					chartReport.Series[0].Points.Add(0);

					double dblValue = 0;
					switch (m_curChartValueType)
					{
						case ChartValueType.Weight:
							if (double.TryParse(ConvertWeightValue(c.AmountWeight), out dblValue))
							{
								// The chart label matches the grid's SubTotal name cell, so bars
								// and rows can be matched by eye.
								chartReport.Series[0].Points[index].SetValueXY(string.Format("GID:{0}({1})", c.GroupNo, GetGroupName(c.GroupNo)), dblValue);
							}
							break;
						case ChartValueType.Volume:
							if (double.TryParse(ConvertPriceValue(c.AmountVolume), out dblValue))
							{
								chartReport.Series[0].Points[index].SetValueXY(string.Format("GID:{0}({1})", c.GroupNo, GetGroupName(c.GroupNo)), dblValue);
							}
							break;
					}
				}

				AddGridRow(GridStyle.SubTotal);

				grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = string.Format("GID:{0}({1})", c.GroupNo, GetGroupName(c.GroupNo));
				grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.ReportForm, "SUB_TOTAL", "Sub Total");
				grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate(c.AmountCount);
				grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Value = ConvertWeightValue(c.AmountWeight);
				grdList.Rows[grdList.RowCount - 1].Cells[colQTY.Name].Value = ConvertDecimalSeparate(c.AmountQty);
				grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(c.AmountVolume);

				// The group detail row shows prepack count and volume; the row leaves weight and
				// tax unset.
				if (chkDetailView.Checked)
				{
					AddGridRow(GridStyle.Detail);

					grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = "Prepack";

					grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate(c.PrepackCount);
					grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(c.PrepackVolume);
				}
			}
		}
		#endregion
	}
}
