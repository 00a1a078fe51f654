/*
 * Builds one date-range block of a report, adding points to chartReport and rows to grdList from
 * upload rows in a DataTable. ShowScaleDataByDate keeps only rows whose UploadDate falls on a
 * calendar day from dateFrom to dateTo, then groups them by scale. Outside Summary view it first
 * adds a single chart point for the whole range; in Summary view it adds one chart point per scale
 * instead. For every scale it then appends a subtotal row and, if chkDetailView is checked, one
 * detail row per category. Points and rows are only ever added, never cleared, so output from
 * earlier calls stays in place and repeated calls build the report one period at a time.
 */
namespace CL_Works_Pro
{
    using AlteVik;
    using AlteVik.AppDefines;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;

    public partial class frmReport
    {
        /// <summary>
        /// Both range ends are inclusive and only the year, month and day are compared, so the time
        /// of day is ignored. For example, with dateFrom at 18:00 on the 3rd and dateTo at 09:00 on
        /// the 5th, rows uploaded at 06:00 on the 3rd and at 23:59 on the 5th are both kept. dt
        /// must hold UploadDate, ScaleID, ScaleIp and every summed int column. Field&lt;int&gt;
        /// throws InvalidCastException on a DBNull cell, and Enumerable.Sum over int throws
        /// OverflowException when a total passes int.MaxValue.
        /// </summary>
        private void ShowScaleDataByDate(DataTable dt, DateTime dateFrom, DateTime dateTo)
        {
            // Scratch value that each total passes through before it is formatted into a grid
            // cell.
            int ic;
            // Receives the chart value parsed back from a formatted string. A point is only
            // updated when TryParse succeeds.
            double dbl = 0;
            // Index of the chart point just added, so SetValueXY updates that point and not an
            // older one.
            int xIndex;
            // Outside Summary view the chart gets one point for the whole date range, not one per
            // scale.
            if (m_curViewType != ViewType.Summary)
            {
                // Grouping by the constant 1 puts every matching row into a single group, so the
                // query returns one total or, if no row falls in the range, nothing at all.
                var groupedByDate = from row in dt.AsEnumerable()
                                    where new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) >= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day)
                                          && new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) <= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day)
                                    group row by 1
                                        into grouped
                                        select new
                                                   {
                                                       // Only volume and weight are needed here, because
                                                       // only those two can be charted below.
                                                       AmountVolume = grouped.Sum<DataRow>(x => x.Field<int>("AmountVolume")),
                                                       AmountWeight = grouped.Sum<DataRow>(x => x.Field<int>("AmountWeight"))
                                                   };

                DataTable dttemp = dt.Clone();

                // Read before Add, so it equals the new point's index. With 3 points already
                // present, xIndex is 3 and the added point is Points[3].
                xIndex = chartReport.Series[0].Points.Count;

                // The point is added with Y = 0 before any data is known. If no row matches, the
                // chart value type is not handled, or parsing fails, the range still shows as a
                // zero point, keeping one point per call in this view.
                chartReport.Series[0].Points.Add(0);

                // Runs at most once, because the query above yields at most one group.
                foreach (var v in groupedByDate)
                {
                    // Only Weight and Volume are handled. Any other value type leaves the
                    // placeholder at 0 with no X label.
                    switch (m_curChartValueType)
                    {
                        case ChartValueType.Weight:
                            // The raw total is formatted for display and then parsed back to a
                            // double under the current culture. That way the chart uses the same
                            // scaling as the grid's weight column.
                            string strWeight = ConvertWeightValue(v.AmountWeight);
                            if (Double.TryParse(strWeight, out dbl))
                            {
                                // The X label comes from dateFrom only, so each range is named by
                                // its start.
                                this.chartReport.Series[0].Points[xIndex].SetValueXY(GetChartLabelX(dateFrom), dbl);
                            }

                            break;
                        case ChartValueType.Volume:
                            // Volume goes through the price formatter, the same one used for the
                            // grid's volume column, so chart and grid agree.
                            string strVol = ConvertPriceValue(v.AmountVolume);
                            if (Double.TryParse(strVol, out dbl))
                            {
                                // The same point is updated as in the weight case. On a failed
                                // parse it stays at Y = 0.
                                this.chartReport.Series[0].Points[xIndex].SetValueXY(GetChartLabelX(dateFrom), dbl);
                            }

                            break;
                    }
                }
            }

            // Runs in every view type. Rows are grouped by the pair of scale ID and IP, so one ID
            // reported under two IPs gives two groups, each labelled with the same ID. The query
            // is deferred: Any below and the foreach each run it over dt again.
            var listScale = from row in dt.AsEnumerable()
                          where new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) >= new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day)
                          && new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) <= new DateTime(dateTo.Year, dateTo.Month, dateTo.Day)

                          group row by new { ScaleID = row.Field<int>("ScaleID"), ScaleIP = row.Field<string>("ScaleIp") } into grouped
                          select new
                                     {
                                         // Each category column is summed separately per scale,
                                         // giving the totals for the subtotal row and the detail
                                         // rows.
                                         grouped.Key.ScaleID,
                                         grouped.Key.ScaleIP,
                                         AmountVolume = grouped.Sum<DataRow>(x => x.Field<int>("AmountVolume")),
                                         AmountCount = grouped.Sum<DataRow>(x => x.Field<int>("AmountCount")),
                                         AmountWeight = grouped.Sum<DataRow>(x => x.Field<int>("AmountWeight")),
                                         AmountQty = grouped.Sum<DataRow>(x => x.Field<int>("AmountQty")),
                                         VoidVolume = grouped.Sum<DataRow>(x => x.Field<int>("VoidVolume")),
                                         VoidCount = grouped.Sum<DataRow>(x => x.Field<int>("VoidCount")),
                                         VoidWeight = grouped.Sum<DataRow>(x => x.Field<int>("VoidWeight")),
                                         VoidQty = grouped.Sum<DataRow>(x => x.Field<int>("VoidQty")),
                                         RepackVolume = grouped.Sum<DataRow>(x => x.Field<int>("RepackVolume")),
                                         RepackCount = grouped.Sum<DataRow>(x => x.Field<int>("RepackCount")),
                                         RepackWeight = grouped.Sum<DataRow>(x => x.Field<int>("RepackWeight")),
                                         RepackQty = grouped.Sum<DataRow>(x => x.Field<int>("RepackQty")),
                                         OverrideVolume = grouped.Sum<DataRow>(x => x.Field<int>("OverrideVolume")),
                                         OverrideCount = grouped.Sum<DataRow>(x => x.Field<int>("OverrideCount")),
                                         OverrideWeight = grouped.Sum<DataRow>(x => x.Field<int>("OverrideWeight")),
                                         OverrideQty = grouped.Sum<DataRow>(x => x.Field<int>("OverrideQty")),
                                         DiscountVolume = grouped.Sum<DataRow>(x => x.Field<int>("DiscountVolume")),
                                         DiscountCount = grouped.Sum<DataRow>(x => x.Field<int>("DiscountCount")),
                                         DiscountWeight = grouped.Sum<DataRow>(x => x.Field<int>("DiscountWeight")),
                                         DiscountQty = grouped.Sum<DataRow>(x => x.Field<int>("DiscountQty")),
                                         PrepackVolume = grouped.Sum<DataRow>(x => x.Field<int>("PrepackVolume")),
                                         PrepackCount = grouped.Sum<DataRow>(x => x.Field<int>("PrepackCount")),
                                         PrepackWeight = grouped.Sum<DataRow>(x => x.Field<int>("PrepackWeight")),
                                         PrepackQty = grouped.Sum<DataRow>(x => x.Field<int>("PrepackQty")),
                                         ReturnVolume = grouped.Sum<DataRow>(x => x.Field<int>("ReturnVolume")),
                                         ReturnCount = grouped.Sum<DataRow>(x => x.Field<int>("ReturnCount")),
                                         ReturnWeight = grouped.Sum<DataRow>(x => x.Field<int>("ReturnWeight")),
                                         ReturnQty = grouped.Sum<DataRow>(x => x.Field<int>("ReturnQty")),
                                         PCashVolume = grouped.Sum<DataRow>(x => x.Field<int>("PCashVolume")),
                                         PCashCount = grouped.Sum<DataRow>(x => x.Field<int>("PCashCount")),
                                         PCashWeight = grouped.Sum<DataRow>(x => x.Field<int>("PCashWeight")),
                                         PCashQty = grouped.Sum<DataRow>(x => x.Field<int>("PCashQty")),
                                         PPinVolume = grouped.Sum<DataRow>(x => x.Field<int>("PPinVolume")),
                                         PPinCount = grouped.Sum<DataRow>(x => x.Field<int>("PPinCount")),
                                         PPinWeight = grouped.Sum<DataRow>(x => x.Field<int>("PPinWeight")),
                                         PPinQty = grouped.Sum<DataRow>(x => x.Field<int>("PPinQty")),
                                         PCheckVolume = grouped.Sum<DataRow>(x => x.Field<int>("PCheckVolume")),
                                         PCheckCount = grouped.Sum<DataRow>(x => x.Field<int>("PCheckCount")),
                                         PCheckWeight = grouped.Sum<DataRow>(x => x.Field<int>("PCheckWeight")),
                                         PCheckQty = grouped.Sum<DataRow>(x => x.Field<int>("PCheckQty")),
                                         PCreditVolume = grouped.Sum<DataRow>(x => x.Field<int>("PCreditVolume")),
                                         PCreditCount = grouped.Sum<DataRow>(x => x.Field<int>("PCreditCount")),
                                         PCreditWeight = grouped.Sum<DataRow>(x => x.Field<int>("PCreditWeight")),
                                         PCreditQty = grouped.Sum<DataRow>(x => x.Field<int>("PCreditQty")),
                                         PCNoteVolume = grouped.Sum<DataRow>(x => x.Field<int>("PCNoteVolume")),
                                         PCNoteCount = grouped.Sum<DataRow>(x => x.Field<int>("PCNoteCount")),
                                         PCNoteWeight = grouped.Sum<DataRow>(x => x.Field<int>("PCNoteWeight")),
                                         PCNoteQty = grouped.Sum<DataRow>(x => x.Field<int>("PCNoteQty")),
                                         PCouponVolume = grouped.Sum<DataRow>(x => x.Field<int>("PCouponVolume")),
                                         PCouponCount = grouped.Sum<DataRow>(x => x.Field<int>("PCouponCount")),
                                         PCouponWeight = grouped.Sum<DataRow>(x => x.Field<int>("PCouponWeight")),
                                         PCouponQty = grouped.Sum<DataRow>(x => x.Field<int>("PCouponQty")),
                                         PBonusVolume = grouped.Sum<DataRow>(x => x.Field<int>("PBonusVolume")),
                                         PBonusCount = grouped.Sum<DataRow>(x => x.Field<int>("PBonusCount")),
                                         PBonusWeight = grouped.Sum<DataRow>(x => x.Field<int>("PBonusWeight")),
                                         PBonusQty = grouped.Sum<DataRow>(x => x.Field<int>("PBonusQty")),
                                         PCreditSVolume = grouped.Sum<DataRow>(x => x.Field<int>("PCreditSVolume")),
                                         PCreditSCount = grouped.Sum<DataRow>(x => x.Field<int>("PCreditSCount")),
                                         PCreditSWeight = grouped.Sum<DataRow>(x => x.Field<int>("PCreditSWeight")),
                                         PCreditSQty = grouped.Sum<DataRow>(x => x.Field<int>("PCreditSQty")),
                                         ChangeVolume = grouped.Sum<DataRow>(x => x.Field<int>("ChangeVolume")),
                                         ChangeCount = grouped.Sum<DataRow>(x => x.Field<int>("ChangeCount")),
                                         ChangeWeight = grouped.Sum<DataRow>(x => x.Field<int>("ChangeWeight")),
                                         ChangeQty = grouped.Sum<DataRow>(x => x.Field<int>("ChangeQty")),

                                         CustomerVolume = grouped.Sum<DataRow>(x => x.Field<int>("CustomerVolume")),
                                         CustomerCount = grouped.Sum<DataRow>(x => x.Field<int>("CustomerCount")),
                                         CustomerWeight = grouped.Sum<DataRow>(x => x.Field<int>("CustomerWeight")),
                                         CustomerQty = grouped.Sum<DataRow>(x => x.Field<int>("CustomerQty")),
                                         CDOpen = grouped.Sum<DataRow>(x => x.Field<int>("CDOpen"))
                                     };

            // Holds the chart label in Summary view, then the scale ID text for the grid.
            string seriesTitle;

            // The period header row is added only when at least one scale has data in the range,
            // so an empty range adds no grid rows at all.
            if (listScale.Any())
            {
                // Every cell write below targets grdList.Rows[RowCount - 1], so each AddGridRow
                // call is expected to append its row at the end.
                AddGridRow(GridStyle.Period);
                // The period title comes from both dates and goes in the name column of the header
                // row.
                grdList.Rows[grdList.RowCount - 1].Cells["colName"].Value = GetPeriodTitle(dateFrom, dateTo);
            }

            // Scales come out in the order their first matching row appears in dt, since that is
            // how LINQ grouping orders its groups.
            foreach (var v in listScale)
            {
                // In Summary view each scale gets its own chart point. Nothing here checks for
                // labels already present, so calling this for several ranges adds more points that
                // reuse the same "Scale ID:n" labels.
                if (m_curViewType == ViewType.Summary)
                {
                    // Same pattern as the range point above: note the index, add a zero
                    // placeholder, then overwrite it if the parse succeeds.
                    xIndex = chartReport.Series[0].Points.Count;

                    chartReport.Series[0].Points.Add(0);
                    // This chart label has no space after the colon, unlike the grid's name cell
                    // below.
                    seriesTitle = string.Format("Scale ID:{0}", v.ScaleID);

                    switch (m_curChartValueType)
                    {
                        case ChartValueType.Weight:
                            // Weight is formatted and parsed back exactly as for the range point,
                            // so a string that cannot be parsed leaves this scale's point at 0.
                            string strWeight = ConvertWeightValue((int)v.AmountWeight);
                            if (Double.TryParse(strWeight, out dbl))
                            {
                                this.chartReport.Series[0].Points[xIndex].SetValueXY(seriesTitle, dbl);
                            }

                            break;
                        case ChartValueType.Volume:
                            // Volume uses the price formatter. A failed parse leaves the
                            // placeholder value unchanged.
                            string strVol = ConvertPriceValue(v.AmountVolume);
                            if (Double.TryParse(strVol, out dbl))
                            {
                                this.chartReport.Series[0].Points[xIndex].SetValueXY(seriesTitle, dbl);
                            }

                            
                            break;
                    }
                }

                // The subtotal row is added for every scale, whether or not the detail view is on.
                AddGridRow(GridStyle.SubTotal);
                seriesTitle = v.ScaleID.ToString();
                grdList.Rows[grdList.RowCount - 1].Cells["colName"].Value = string.Format("Scale ID: {0}", seriesTitle);
                // The caption is looked up under the SUB_TOTAL key of the report form category,
                // with "Sub Total" passed as the default text.
                grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = AppFunctions.GetCaption(AppCaptionCategory.ReportForm, "SUB_TOTAL", "Sub Total");

                // Every data row uses the same column scheme: count and quantity go through
                // ConvertDecimalSeparate, weight through ConvertWeightValue, and volume through
                // ConvertPriceValue.
                ic = v.AmountCount;
                grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                ic = v.AmountWeight;
                grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                ic = v.AmountQty;
                grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                ic = v.AmountVolume;
                grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                // Detail rows always come in this fixed order under their scale's subtotal: Void,
                // Repack, Override, Discount, Prepack, Return, CD Open, then the payment rows.
                if (chkDetailView.Checked == true)
                {
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Void";
                    ic = v.VoidCount;
                    // The gray foreground is set only on the Void row. Any styling on the other
                    // detail rows comes from AddGridRow.
                    grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.ForeColor = Color.Gray;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.VoidWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.VoidQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.VoidVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // Each category block appends a row, labels it, and fills count, weight,
                    // quantity and volume from that category's sums.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Repack";
                    ic = v.RepackCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.RepackWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.RepackQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.RepackVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // Override is filled the same way as Void and Repack.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Override";
                    ic = v.OverrideCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.OverrideWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.OverrideQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.OverrideVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);
                    
                    // Discount totals come from the Discount columns of the same scale group.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Discount";
                    ic = v.DiscountCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.DiscountWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.DiscountQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.DiscountVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // Prepack totals are shown the same way as the other categories.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Prepack";
                    ic = v.PrepackCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PrepackWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PrepackQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PrepackVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // Return is the last category block before CD Open and the payment rows.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "Return";
                    ic = v.ReturnCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.ReturnWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.ReturnQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.ReturnVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // CD Open has one summed column, so only the count cell is filled. The weight,
                    // quantity and volume cells keep whatever AddGridRow put in them.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "CD Open";
                    ic = v.CDOpen;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);

                    // Payment rows start with "- " in the item text, setting them apart from the
                    // category rows above.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Cash";
                    ic = v.PCashCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCashWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PCashQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCashVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // Each payment row takes its values from the P-prefixed sums with the matching
                    // name.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Pin";
                    ic = v.PPinCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PPinWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PPinQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PPinVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // The check payment row is filled from the PCheck sums.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Check";
                    ic = v.PCheckCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCheckWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PCheckQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCheckVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // The "- Credit" row uses the PCredit sums. The later "- Credit Sale" row uses
                    // the separate PCreditS sums.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Credit";
                    ic = v.PCreditCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCreditWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PCreditQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCreditVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // The "- Note" row is filled from the PCNote sums.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Note";
                    ic = v.PCNoteCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCNoteWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PCNoteQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCNoteVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // The coupon row uses the PCoupon sums in the same four columns.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Coupon";
                    ic = v.PCouponCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCouponWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PCouponQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCouponVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // The bonus row uses the PBonus sums.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Bonus";
                    ic = v.PBonusCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PBonusWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PBonusQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PBonusVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);

                    // "- Credit Sale" is the last row added for each scale, so the next scale's
                    // subtotal row, or the next call's period header, follows right after it.
                    AddGridRow(GridStyle.Detail);
                    grdList.Rows[grdList.RowCount - 1].Cells["colItem"].Value = "- Credit Sale";
                    ic = v.PCreditSCount;
                    grdList.Rows[grdList.RowCount - 1].Cells["colCount"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCreditSWeight;
                    grdList.Rows[grdList.RowCount - 1].Cells["colWeight"].Value = ConvertWeightValue((int)ic);
                    ic = v.PCreditSQty;
                    grdList.Rows[grdList.RowCount - 1].Cells["colQTY"].Value = ConvertDecimalSeparate((int)ic);
                    ic = v.PCreditSVolume;
                    grdList.Rows[grdList.RowCount - 1].Cells["colVolume"].Value = ConvertPriceValue((int)ic);
                }
            }
        }
    }
}
