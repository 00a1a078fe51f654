/*
 * Turns uploaded per-clerk counter rows into chart points and grid rows for a single date period.
 * Rows are kept when their UploadDate falls between dateFrom and dateTo, both inclusive and
 * compared by calendar day only. In non-summary views the whole period becomes one chart point. In
 * the summary view each clerk becomes its own point. The grid always gets a period header followed
 * by a subtotal row per clerk, plus detail rows for each counter group when the detail checkbox is
 * ticked. State shared with the rest of the form includes m_curViewType, m_curChartValueType,
 * chartReport, grdList and chkDetailView; every cell write targets the row AddGridRow has just
 * appended.
 */
using CommManager;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AlteVik;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmReport : Form, AppDefines.IDataTransaction
    {
        /// <summary>
        /// Appends to chartReport.Series[0] and grdList without clearing either, so each call adds
        /// to whatever is already there. dt must hold a DateTime UploadDate column, an int ClerkNo
        /// column and an int column for every counter summed below. The time parts of dateFrom and
        /// dateTo are ignored.
        /// </summary>
        private void ShowClerkDataByDate(DataTable dt, DateTime dateFrom , DateTime dateTo)
        {           
            // Scratch variables: amtCount holds each count, weight or quantity before it is
            // formatted, amtVolume holds each volume, and curCnt holds the index of the chart
            // point being filled.
            int amtVolume, amtCount, curCnt;
            // Receives the number parsed back from a formatted display string; the chart is only
            // given values that parse.
            double doubleAmt = 0;
            // Non-summary views chart one point per period, built from all clerks together. The
            // summary view instead charts one point per clerk inside the loop further down.
            if (m_curViewType != ViewType.Summary)
            {
                // Each date is rebuilt from year, month and day, so times are dropped. For
                // example, a row uploaded at 23:59 on the dateTo day is still kept, and dateFrom
                // at 10:00 still admits an 08:00 row on the same day. Grouping by the constant 1
                // puts every matching row into one group. The query therefore yields one element,
                // or none when nothing matches.
                var rows = from row in dt.AsEnumerable()
                           where (new DateTime(row.Field<System.DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) >= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day)
                           && new DateTime(row.Field<System.DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) <= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day))
                           group row by 1 into grouped
                           select new
                           {
                               // Field<int> throws when a column holds DBNull. Enumerable.Sum over
                               // int is checked, so a total above int.MaxValue throws
                               // OverflowException rather than wrapping.
                               Volume = grouped.Sum(x => x.Field<int>("AmountVolume")),
                               Weight = grouped.Sum(x => x.Field<int>("AmountWeight")),
                           };

                #region Chart
                // Taking the point count before adding gives the index of the point about to be
                // added; for example, with 3 existing points the new one is Points[3].
                curCnt = chartReport.Series[0].Points.Count;
                // The point is added before the rows are read. The period therefore occupies a
                // chart slot even when no row matches or the value does not parse; in that case
                // the point keeps the values it was added with.
                chartReport.Series[0].Points.Add(new double[1]);
                // Runs at most once, because the query above has a single group.
                foreach (var item in rows)
                {
                    // Only Weight and Volume fill the point; any other chart value type leaves it
                    // as added.
                    switch (m_curChartValueType)
                    {
                        case ChartValueType.Weight:
                            // The weight is first formatted for display by ConvertWeightValue and
                            // then parsed back to a double. If parsing fails, continue ends the
                            // single pass and the point stays unfilled.
                            if (!double.TryParse(ConvertWeightValue(item.Weight), out doubleAmt)) continue;
                            // The point is labelled by GetChartLabelX applied to the period start,
                            // so each period's point is named after its dateFrom.
                            chartReport.Series[0].Points[curCnt].SetValueXY(GetChartLabelX(dateFrom), doubleAmt);
                            break;
                        case ChartValueType.Volume:
                            // Volume goes through ConvertPriceValue before parsing, so the plotted
                            // number is the price-formatted value rather than the raw integer sum.
                            if (!double.TryParse(ConvertPriceValue(item.Volume), out doubleAmt)) continue;
                            chartReport.Series[0].Points[curCnt].SetValueXY(GetChartLabelX(dateFrom), doubleAmt);
                            break;
                    }
                }
                #endregion
            }
            // Same day-based filter, but grouped by ClerkNo, giving one element per clerk that has
            // rows in the range. Each element carries the sum of every counter column for that
            // clerk. The query is deferred: Any and the foreach each enumerate it, so the filter
            // and sums run once for each.
            var query = from row in dt.AsEnumerable()
                        where (new DateTime(row.Field<System.DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) >= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day)
                        && new DateTime(row.Field<System.DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) <= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day))
                        group row by row.Field<int>("ClerkNo") into grouped
                        select new
                        {
                            // The group key is the clerk number that labels both the chart point
                            // and the grid rows for this clerk.
                            ClerkNo = grouped.Key,
                            AmountVolume = grouped.Sum(x => x.Field<int>("AmountVolume")),
                            AmountCount = grouped.Sum(x => x.Field<int>("AmountCount")),
                            AmountWeight = grouped.Sum(x => x.Field<int>("AmountWeight")),
                            AmountQty = grouped.Sum(x => x.Field<int>("AmountQty")),

                            VoidVolume = grouped.Sum(x => x.Field<int>("VoidVolume")),
                            VoidCount = grouped.Sum(x => x.Field<int>("VoidCount")),
                            VoidWeight = grouped.Sum(x => x.Field<int>("VoidWeight")),
                            VoidQty = grouped.Sum(x => x.Field<int>("VoidQty")),

                            RepackVolume = grouped.Sum(x => x.Field<int>("RepackVolume")),
                            RepackCount = grouped.Sum(x => x.Field<int>("RepackCount")),
                            RepackWeight = grouped.Sum(x => x.Field<int>("RepackWeight")),
                            RepackQty = grouped.Sum(x => x.Field<int>("RepackQty")),

                            OverrideVolume = grouped.Sum(x => x.Field<int>("OverrideVolume")),
                            OverrideCount = grouped.Sum(x => x.Field<int>("OverrideCount")),
                            OverrideWeight = grouped.Sum(x => x.Field<int>("OverrideWeight")),
                            OverrideQty = grouped.Sum(x => x.Field<int>("OverrideQty")),

                            DiscountVolume = grouped.Sum(x => x.Field<int>("DiscountVolume")),
                            DiscountCount = grouped.Sum(x => x.Field<int>("DiscountCount")),
                            DiscountWeight = grouped.Sum(x => x.Field<int>("DiscountWeight")),
                            DiscountQty = grouped.Sum(x => x.Field<int>("DiscountQty")),

                            PrepackVolume = grouped.Sum(x => x.Field<int>("PrepackVolume")),
                            PrepackCount = grouped.Sum(x => x.Field<int>("PrepackCount")),
                            PrepackWeight = grouped.Sum(x => x.Field<int>("PrepackWeight")),
                            PrepackQty = grouped.Sum(x => x.Field<int>("PrepackQty")),

                            ReturnVolume = grouped.Sum(x => x.Field<int> ("ReturnVolume")),
                            ReturnCount = grouped.Sum(x => x.Field<int>("ReturnCount")),
                            ReturnWeight = grouped.Sum(x => x.Field<int>("ReturnWeight")),
                            ReturnQty = grouped.Sum(x => x.Field<int>("ReturnQty")),

                            NegativeVolume = grouped.Sum(x => x.Field<int>("NegativeVolume")),
                            NegativeCount = grouped.Sum(x => x.Field<int>("NegativeCount")),
                            NegativeWeight = grouped.Sum(x => x.Field<int>("NegativeWeight")),
                            NegativeQty = grouped.Sum(x => x.Field<int>("NegativeQty")),

                            #region Payment
                            CDOpen = grouped.Sum(x => x.Field<int>("CDOpen")),

                            PCashVolume = grouped.Sum(x => x.Field<int>("PCashVolume")),
                            PCashCount = grouped.Sum(x => x.Field<int>("PCashCount")),
                            PCashWeight = grouped.Sum(x => x.Field<int>("PCashWeight")),
                            PCashQty = grouped.Sum(x => x.Field<int>("PCashQty")),

                            PPinVolume = grouped.Sum(x => x.Field<int>("PPinVolume")),
                            PPinCount = grouped.Sum(x => x.Field<int>("PPinCount")),
                            PPinWeight = grouped.Sum(x => x.Field<int>("PPinWeight")),
                            PPinQty = grouped.Sum(x => x.Field<int>("PPinQty")),

                            PCheckVolume = grouped.Sum(x => x.Field<int>("PCheckVolume")),
                            PCheckCount = grouped.Sum(x => x.Field<int>("PCheckCount")),
                            PCheckWeight = grouped.Sum(x => x.Field<int>("PCheckWeight")),
                            PCheckQty = grouped.Sum(x => x.Field<int>("PCheckQty")),

                            PCreditVolume = grouped.Sum(x => x.Field<int>("PCreditVolume")),
                            PCreditCount = grouped.Sum(x => x.Field<int>("PCreditCount")),
                            PCreditWeight = grouped.Sum(x => x.Field<int>("PCreditWeight")),
                            PCreditQty = grouped.Sum(x => x.Field<int>("PCreditQty")),

                            PCNoteVolume = grouped.Sum(x => x.Field<int>("PCNoteVolume")),
                            PCNoteCount = grouped.Sum(x => x.Field<int>("PCNoteCount")),
                            PCNoteWeight = grouped.Sum(x => x.Field<int>("PCNoteWeight")),
                            PCNoteQty = grouped.Sum(x => x.Field<int>("PCNoteQty")),

                            PCouponVolume = grouped.Sum(x => x.Field<int>("PCouponVolume")),
                            PCouponCount = grouped.Sum(x => x.Field<int>("PCouponCount")),
                            PCouponWeight = grouped.Sum(x => x.Field<int>("PCouponWeight")),
                            PCouponQty = grouped.Sum(x => x.Field<int>("PCouponQty")),

                            PBonusVolume = grouped.Sum(x => x.Field<int>("PBonusVolume")),
                            PBonusCount = grouped.Sum(x => x.Field<int>("PBonusCount")),
                            PBonusWeight = grouped.Sum(x => x.Field<int>("PBonusWeight")),
                            PBonusQty = grouped.Sum(x => x.Field<int>("PBonusQty")),

                            PCreditSVolume = grouped.Sum(x => x.Field<int>("PCreditSVolume")),
                            PCreditSCount = grouped.Sum(x => x.Field<int>("PCreditSCount")),
                            PCreditSWeight = grouped.Sum(x => x.Field<int>("PCreditSWeight")),
                            PCreditSQty = grouped.Sum(x => x.Field<int>("PCreditSQty"))
                            #endregion
                        };

            // The period header row is added only when at least one clerk has data. A period with
            // no matching rows adds nothing to the grid, although in non-summary views it still
            // gets a chart point above.
            if (query.Any()) //Clerk
            {
                // AddGridRow appends a row, and every following write addresses grdList.RowCount -
                // 1. Each AddGridRow call must therefore come before the cell writes meant for
                // that row.
                AddGridRow(GridStyle.Period);
                // The period title sits in colName of the header row. Clerk rows put their own
                // label in colName and their item captions in colItem.
                grdList.Rows[grdList.RowCount - 1].Cells["colName"].Value = GetPeriodTitle(dateFrom, dateTo);
            }

            foreach (var item in query)
            {
                // In the summary view each clerk gets its own chart point, added before the value
                // is parsed. A value that does not parse leaves that point unfilled, but the
                // clerk's grid rows are still written, because only the chart write is skipped.
                if (m_curViewType == ViewType.Summary)
                {
                    // As above, the count before adding is the new point's index.
                    curCnt = chartReport.Series[0].Points.Count;
                    chartReport.Series[0].Points.Add(new double[1]);
                    // Only Weight and Volume are charted per clerk; other chart value types leave
                    // the point as added.
                    switch (m_curChartValueType)
                    {
                        case ChartValueType.Weight:
                            if (double.TryParse(ConvertWeightValue(item.AmountWeight), out doubleAmt))
                                chartReport.Series[0].Points[curCnt].SetValueXY(string.Format("Clerk:{0}", item.ClerkNo), doubleAmt);
                            break;
                        case ChartValueType.Volume:
                            if (double.TryParse(ConvertPriceValue(item.AmountVolume), out doubleAmt))
                                chartReport.Series[0].Points[curCnt].SetValueXY(string.Format("Clerk:{0}", item.ClerkNo), doubleAmt);
                            break;
                    }
                }
                // One subtotal row per clerk, holding that clerk's totals for the period.
                AddGridRow(GridStyle.SubTotal);
                grdList.Rows[grdList.RowCount - 1].Cells["colName"].Value = string.Format("Clerk: {0}", item.ClerkNo);
                // The item caption is looked up through AppFunctions.GetCaption under the
                // ReportForm category with the key SUB_TOTAL. The detail captions below are fixed
                // strings.
                grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = AppFunctions.GetCaption(
                    AppDefines.AppCaptionCategory.ReportForm, "SUB_TOTAL", "Sub Total");
                // amtCount is reused for count, weight and quantity in turn. Counts and quantities
                // go through ConvertDecimalSeparate, weights through ConvertWeightValue, and
                // volumes through ConvertPriceValue. The same pattern repeats in every detail row
                // below.
                amtCount = item.AmountCount;
                grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                amtCount = item.AmountWeight;
                grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                amtCount = item.AmountQty;
                grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                amtVolume = item.AmountVolume;
                grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);

                // Detail rows appear only when chkDetailView is ticked. They always come in a
                // fixed order under the clerk's subtotal row: seven transaction kinds, then CD
                // Open, then the payment kinds.
                if (chkDetailView.Checked)
                { //Void
                    // Detail rows leave colName empty; the clerk is identified only by the
                    // subtotal row above them.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Void";
                    amtCount = item.VoidCount;
                    // The colour is set after AddGridRow so it applies to the new row. Only the
                    // Void row gets a gray fore colour here; the other detail rows keep whatever
                    // AddGridRow gives them.
                    grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.ForeColor = Color.Gray;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.VoidWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.VoidQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.VoidVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Repack
                    AddGridRow(GridStyle.Detail);
                    // Each detail row reads the matching group of four sums from the clerk's
                    // element: count, weight, quantity and volume.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Repack";
                    amtCount = item.RepackCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.RepackWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.RepackQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.RepackVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Override
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Override";
                    amtCount = item.OverrideCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.OverrideWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.OverrideQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.OverrideVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Discount
                    AddGridRow(GridStyle.Detail);
                    // Discount values are shown exactly as summed; nothing here changes their sign
                    // or subtracts them from the subtotal.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Discount";
                    amtCount = item.DiscountCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.DiscountWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.DiscountQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.DiscountVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Prepack
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Prepack";
                    amtCount = item.PrepackCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PrepackWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PrepackQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PrepackVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Return
                    AddGridRow(GridStyle.Detail);
                    // Return and Negative rows likewise show their sums as stored, without any
                    // sign handling in this method.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Return";
                    amtCount = item.ReturnCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.ReturnWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.ReturnQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.ReturnVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Negative
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Negative";
                    amtCount = item.NegativeCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.NegativeWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.NegativeQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.NegativeVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //CD Open
                    AddGridRow(GridStyle.Detail);
                    // CD Open has a single summed counter, so only colCount is filled. Weight,
                    // quantity and volume stay as AddGridRow left them.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "CD Open";
                    amtCount = item.CDOpen;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    //Cash   
                    AddGridRow(GridStyle.Detail);
                    // Payment rows start with "- " so they read as a sub-list in colItem beneath
                    // the transaction kinds.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Cash";
                    amtCount = item.PCashCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PCashWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PCashQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PCashVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Pin        
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Pin";
                    amtCount = item.PPinCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PPinWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PPinQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PPinVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Check      
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Check";
                    amtCount = item.PCheckCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PCheckWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PCheckQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PCheckVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Credit     
                    AddGridRow(GridStyle.Detail);
                    // The "- Credit" row reads the PCredit columns. "- Credit Sale" further down
                    // reads the separate PCreditS columns.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Credit";
                    amtCount = item.PCreditCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PCreditWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PCreditQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PCreditVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Note
                    AddGridRow(GridStyle.Detail);
                    // The "- Note" row is filled from the PCNote sums.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Note";
                    amtCount = item.PCNoteCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PCNoteWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PCNoteQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PCNoteVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Coupon     
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Coupon";
                    amtCount = item.PCouponCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PCouponWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PCouponQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PCouponVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Bonus      
                    AddGridRow(GridStyle.Detail);
                    // The "- Bonus" row follows the same four-column pattern, using the PBonus
                    // sums.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Bonus";
                    amtCount = item.PBonusCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PBonusWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PBonusQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PBonusVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                    //Credit Sale
                    AddGridRow(GridStyle.Detail);
                    // Credit Sale is the last detail row. The next clerk's subtotal row, or the
                    // next call's period header, follows directly after it.
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Credit Sale";
                    amtCount = item.PCreditSCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate(amtCount);
                    amtCount = item.PCreditSWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue(amtCount);
                    amtCount = item.PCreditSQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate(amtCount);
                    amtVolume = item.PCreditSVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue(amtVolume);
                }
            }
        }
    }
}
