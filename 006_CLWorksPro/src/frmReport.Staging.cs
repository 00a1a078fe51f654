/*
 * Stages scale report records into temporary DataTables, copies them into the main report tables
 * for saving through the database manager, and draws stored report data into the grid and chart.
 * Each Insert method turns one scale report structure into a row of its matching temp table,
 * stamped with the shared m_uploadDateTime and the scale's IP. DeleteDuplicateData removes rows in
 * a target table that share a temp row's reset moment and scale identity. Each Save method then
 * imports every temp row into its main table and passes that table to ExcuteCmd. On the display
 * side, ShowDataByPeriod splits the picker range into day, month or year windows and hands each to
 * the per-report ShowXByDate method, while ShowTotalData writes a single total row; both rely on
 * AddGridRow, the name lookups and the label helpers.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;

using DBManager;

using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using AlteVik;
using System.Drawing.Printing;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmReport : Form, AppDefines.IDataTransaction
    {
        /// <summary>
        /// Builds one row of m_tableReportClerkTemp from a clerk report record. Nothing reaches the
        /// database here; SaveClerkData later moves every temp row into m_tableReportClerk.
        /// m_uploadDateTime must already hold the upload moment, because every row staged in one
        /// pass copies it into UploadDate and UploadTime.
        /// </summary>
        private void InsertClerkData(Zaldetor.Scale.Data.Structure.Report_clerk data, string strScaleIP = "")
        {
            // Records with a zero sales amount are dropped, so a clerk with no sales leaves no row
            // even when its void or other counters are non-zero.
            if (data.nAmount == 0)
                return;

            DataRow newRow = m_tableReportClerkTemp.NewRow();
            DateTime resetDateTime;

            // arrResetDate holds the year as an offset from 2000, then month and day; arrResetTime
            // holds hour, minute and second. If any date part is zero, the reset moment falls back
            // to 2000-01-01 00:00:00. For example, {0,5,3} gives that fallback, while {24,5,3}
            // with time {13,2,0} gives 2024-05-03 13:02:00. Only zero parts are caught here; any
            // other out-of-range part goes to the DateTime constructor, which throws
            // ArgumentOutOfRangeException.
            if (data.arrResetDate[0] == 0 || data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0)
                resetDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            else
                resetDateTime = new DateTime(data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2]);

            // Both columns receive the same full DateTime. DeleteDuplicateData compares both, so
            // the two values must stay identical for its match to hold.
            newRow["ResetDate"]             = resetDateTime;
            newRow["ResetTime"]             = resetDateTime;
            newRow["ClerkNo"]               = data.nClerk;
            newRow["AmountVolume"]          = data.nAmount;
            newRow["AmountCount"]           = data.nAmountCount;
            newRow["AmountWeight"]          = data.nAmountWeight;
            newRow["AmountQty"]             = data.nAmountQty;

            newRow["VoidVolume"]            = data.nVoid;
            newRow["VoidCount"]             = data.nVoidCount;
            newRow["VoidWeight"]            = data.nVoidWeight;
            newRow["VoidQty"]               = data.nVoidQty;

            newRow["RepackVolume"]          = data.nRepack;
            newRow["RepackCount"]           = data.nRepackCount;
            newRow["RepackWeight"]          = data.nRepackWeight;
            newRow["RepackQty"]             = data.nRepackQty;

            newRow["OverrideVolume"]        = data.nOverride;
            newRow["OverrideCount"]         = data.nOverrideCount;
            newRow["OverrideWeight"]        = data.nOverrideWeight;
            newRow["OverrideQty"]           = data.nOverrideQty;

            newRow["DiscountVolume"]        = data.nDiscount;
            newRow["DiscountCount"]         = data.nDiscountCount;
            newRow["DiscountWeight"]        = data.nDiscountWeight;
            newRow["DiscountQty"]           = data.nDiscountQty;

            newRow["PrepackVolume"]         = data.nPrepack;
            newRow["PrepackCount"]          = data.nPrepackCount;
            newRow["PrepackWeight"]         = data.nPrepackWeight;
            newRow["PrepackQty"]            = data.nPrepackQty;

            newRow["ReturnVolume"]          = data.nReturn;
            newRow["ReturnCount"]           = data.nReturnCount;
            newRow["ReturnWeight"]          = data.nReturnWeight;
            newRow["ReturnQty"]             = data.nReturnQty;

            newRow["PCashVolume"]           = data.nPCash;
            newRow["PCashCount"]            = data.nPCashCount;
            newRow["PCashWeight"]           = data.nPCashWeight;
            newRow["PCashQty"]              = data.nPCashQty;

            newRow["PPinVolume"]            = data.nPPin;
            newRow["PPinCount"]             = data.nPPinCount;
            newRow["PPinWeight"]            = data.nPPinWeight;
            newRow["PPinQty"]               = data.nPPinQty;

            newRow["PCheckVolume"]          = data.nPCheck;
            newRow["PCheckCount"]           = data.nPCheckCount;
            newRow["PCheckWeight"]          = data.nPCheckWeight;
            newRow["PCheckQty"]             = data.nPCheckQty;

            newRow["PCreditVolume"]         = data.nPCredit;
            newRow["PCreditCount"]          = data.nPCreditCount;
            newRow["PCreditWeight"]         = data.nPCreditWeight;
            newRow["PCreditQty"]            = data.nPCreditQty;

            newRow["PCNoteVolume"]          = data.nPNote;
            newRow["PCNoteCount"]           = data.nPNoteCount;
            newRow["PCNoteWeight"]          = data.nPNoteWeight;
            newRow["PCNoteQty"]             = data.nPNoteQty;

            newRow["PCouponVolume"]         = data.nPCoupon;
            newRow["PCouponCount"]          = data.nPCouponCount;
            newRow["PCouponWeight"]         = data.nPCouponWeight;
            newRow["PCouponQty"]            = data.nPCouponQty;

            newRow["PBonusVolume"]          = data.nPBonus;
            newRow["PBonusCount"]           = data.nPBonusCount;
            newRow["PBonusWeight"]          = data.nPBonusWeight;
            newRow["PBonusQty"]             = data.nPBonusQty;

            newRow["PCreditSVolume"]        = data.nPCreditSale;
            newRow["PCreditSCount"]         = data.nPCreditSaleCount;
            newRow["PCreditSWeight"]        = data.nPCreditSaleWeight;
            newRow["PCreditSQty"]           = data.nPCreditSaleQty;

            newRow["ChangeVolume"]          = data.nChange;
            newRow["ChangeCount"]           = data.nChangeCount;
            newRow["ChangeWeight"]          = data.nChangeWeight;
            newRow["ChangeQty"]             = data.nChangeQty;

            newRow["NegativeVolume"]        = data.nNegative;
            newRow["NegativeCount"]         = data.nNegativeCount;
            newRow["NegativeWeight"]        = data.nNegativeWeight;
            newRow["NegativeQty"]           = data.nNegativeQty;

            // CDOpen is the one counter in the clerk row that is not part of a
            // volume/count/weight/quantity group of four.
            newRow["CDOpen"]                = data.nCdOpen;
            // One field feeds both upload columns, so all rows staged in the same pass share a
            // single upload moment. ShowTotalData later filters on the calendar day of UploadDate.
            newRow["UploadDate"]            = m_uploadDateTime;
            newRow["UploadTime"]            = m_uploadDateTime;
            newRow["ScaleID"]               = data.nScaleID;
            // DeleteDuplicateData reads the IP back through this column. strScaleIP defaults to an
            // empty string, so rows staged without an IP match only other rows without one.
            newRow["ScaleIp"]               = strScaleIP;

            m_tableReportClerkTemp.Rows.Add(newRow);
        }

        /// <summary>
        /// Hourly counterpart of InsertClerkData, filling m_tableReportHourlyTemp with amount and
        /// prepack totals for one hour zone. It uses the same reset-date fallback and the same
        /// upload stamping.
        /// </summary>
        private void InsertHourlyData(Zaldetor.Scale.Data.Structure.Report_hourly data, string strScaleIP = "")
        {
            // An hour with no sales amount produces no row.
            if (data.nAmount == 0)
                return;

            DataRow newRow = m_tableReportHourlyTemp.NewRow();
            DateTime resetDateTime;

            if (data.arrResetDate[0] == 0 || data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0)
                resetDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            else
                resetDateTime = new DateTime(data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2]);

            newRow["ResetDate"]             = resetDateTime;
            newRow["ResetTime"]             = resetDateTime;
            // HourZone stores nHour unchanged and identifies the hour bucket the totals belong to.
            newRow["HourZone"]              = data.nHour;
            newRow["AmountVolume"]          = data.nAmount;
            newRow["AmountCount"]           = data.nAmountCount;
            newRow["AmountWeight"]          = data.nAmountWeight;
            newRow["AmountQty"]             = data.nAmountQty;

            newRow["PrepackVolume"]         = data.nPrepack;
            newRow["PrepackCount"]          = data.nPrepackCount;
            newRow["PrepackWeight"]         = data.nPrepackWeight;
            newRow["PrepackQty"]            = data.nPrepackQty;

            newRow["UploadDate"]            = m_uploadDateTime;
            newRow["UploadTime"]            = m_uploadDateTime;
            newRow["ScaleID"]               = data.nScaleID;
            newRow["ScaleIP"]               = strScaleIP;

            m_tableReportHourlyTemp.Rows.Add(newRow);
        }

        /// <summary>
        /// Tax counterpart filling m_tableReportTaxTemp. Unlike the other Insert methods, it has no
        /// zero-amount check, so every tax record passed in becomes a row.
        /// </summary>
        private void InsertTaxData(Zaldetor.Scale.Data.Structure.Report_tax data, string strScaleIP = "")
        {
            DataRow newRow = m_tableReportTaxTemp.NewRow();
            DateTime resetDateTime;

            // Besides zero parts, a month above 12 or a day above 31 also triggers the fallback;
            // for example, {24,13,5} becomes 2000-01-01 instead of throwing. A day that is valid
            // in general but not for its month, such as 31 in April, still reaches the DateTime
            // constructor and throws.
            if (data.arrResetDate[0] == 0 || data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0 || data.arrResetDate[1] > 12 || data.arrResetDate[2] > 31)
                resetDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            else
                resetDateTime = new DateTime(data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2]);

            newRow["ResetDate"] = resetDateTime;
            newRow["ResetTime"] = resetDateTime;
            // The record carries nine tax slots, indices 0 to 8, mapped to the columns numbered 1
            // to 9; each slot pairs a rate with its amount. Arrays shorter than nine elements
            // throw IndexOutOfRangeException.
            newRow["TaxRate1"] = data.arrTaxRate[0];
            newRow["TaxVolume1"] = data.arrTaxPrice[0];
            newRow["TaxRate2"] = data.arrTaxRate[1];
            newRow["TaxVolume2"] = data.arrTaxPrice[1];
            newRow["TaxRate3"] = data.arrTaxRate[2];
            newRow["TaxVolume3"] = data.arrTaxPrice[2];
            newRow["TaxRate4"] = data.arrTaxRate[3];
            newRow["TaxVolume4"] = data.arrTaxPrice[3];
            newRow["TaxRate5"] = data.arrTaxRate[4];
            newRow["TaxVolume5"] = data.arrTaxPrice[4];
            newRow["TaxRate6"] = data.arrTaxRate[5];
            newRow["TaxVolume6"] = data.arrTaxPrice[5];
            newRow["TaxRate7"] = data.arrTaxRate[6];
            newRow["TaxVolume7"] = data.arrTaxPrice[6];
            newRow["TaxRate8"] = data.arrTaxRate[7];
            newRow["TaxVolume8"] = data.arrTaxPrice[7];
            newRow["TaxRate9"] = data.arrTaxRate[8];
            newRow["TaxVolume9"] = data.arrTaxPrice[8];
           
            newRow["UploadDate"] = m_uploadDateTime;
            newRow["UploadTime"] = m_uploadDateTime;
            newRow["ScaleID"] = data.nScaleID;
            newRow["ScaleIP"] = strScaleIP;

            m_tableReportTaxTemp.Rows.Add(newRow);
        }

        /// <summary>
        /// Department counterpart filling m_tableReportDeptTemp with amount, prepack and return
        /// totals per department number, using the same reset-date fallback and upload stamping.
        /// </summary>
        private void InsertDeptData(Zaldetor.Scale.Data.Structure.Report_depart data, string strScaleIP = "")
        {
            // A department with a zero sales amount is skipped even if it has return totals.
            if (data.nAmount == 0)
                return;

            DataRow newRow = m_tableReportDeptTemp.NewRow();
            DateTime resetDateTime;
            if (data.arrResetDate[0] == 0 || data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0)
                resetDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            else
                resetDateTime = new DateTime(data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2]);

            newRow["ResetDate"]             = resetDateTime;
            newRow["ResetTime"]             = resetDateTime;
            newRow["DeptNo"]                = data.nDeptNo;
            newRow["AmountVolume"]          = data.nAmount;
            newRow["AmountCount"]           = data.nAmountCount;
            newRow["AmountWeight"]          = data.nAmountWeight;
            newRow["AmountQty"]             = data.nAmountQty;

            newRow["PrepackVolume"]         = data.nPrepack;
            newRow["PrepackCount"]          = data.nPrepackCount;
            newRow["PrepackWeight"]         = data.nPrepackWeight;
            newRow["PrepackQty"]            = data.nPrepackQty;

            newRow["ReturnVolume"]          = data.nReturn;
            newRow["ReturnCount"]           = data.nReturnCount;
            newRow["ReturnWeight"]          = data.nReturnWeight;
            newRow["ReturnQty"]             = data.nReturnQty;
            
            newRow["UploadDate"]            = m_uploadDateTime;
            newRow["UploadTime"]            = m_uploadDateTime;
            newRow["ScaleIP"]               = strScaleIP;
            newRow["ScaleID"]               = data.nScaleID;

            m_tableReportDeptTemp.Rows.Add(newRow);
        }
        /// <summary>
        /// Removes from dtSource every live row whose ResetDate, ResetTime, ScaleID and ScaleIp
        /// equal those of drTemp, so a temp row can take the place of an earlier copy of the same
        /// scale reset. Delete marks rows loaded from a data source as Deleted and removes rows
        /// still in the Added state outright. dtSource is passed by ref but never reassigned, so
        /// the caller's own table is the one changed.
        /// </summary>
        private void DeleteDuplicateData(DataRow drTemp, ref DataTable dtSource)
        {
            try
            {
                // The key values are read from the temp row through Convert. A DBNull in the date
                // or ScaleID columns throws InvalidCastException, which ends the call in the catch
                // below.
                DateTime resetDate = Convert.ToDateTime(drTemp["ResetDate"]);
                DateTime resetTime = Convert.ToDateTime(drTemp["ResetTime"]);
                int nScaleID = Convert.ToInt32(drTemp["ScaleID"]);
                string strScaleIP = Convert.ToString(drTemp["ScaleIp"]);

                // The column names come from DB.TbReportClerk. Any dtSource passed in must use the
                // same column names, whatever report type it holds.
                // Rows deleted by an earlier call are skipped: reading them would throw and end
                // the search for this row's duplicates.
                var query = dtSource.AsEnumerable().Where(
                        d => d.RowState != DataRowState.Deleted
                        && d.Field<DateTime>(DB.TbReportClerk.col_ResetDate) == resetDate
                        && d.Field<DateTime>(DB.TbReportClerk.col_ResetTime) == resetTime
                        && d.Field<int>(DB.TbReportClerk.col_ScaleID) == nScaleID
                        && d.Field<string>(DB.TbReportClerk.col_ScaleIp) == strScaleIP);
                // The matches must be copied into an array first. Delete removes Added rows from
                // the table's row collection at once, which would break a live enumeration over
                // that collection.
                var arr = query.ToArray();
                foreach (var row in arr)
                {
                    row.Delete();
                }
            }
            catch (Exception ex)
            {
                // The exception is discarded, so the caller gets no sign that matching failed.
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Appends every staged scale row to m_tableReportScale and hands the whole table to
        /// ExcuteCmd under the "TbReportScale" name. ImportRow copies each row together with its
        /// row state, so rows added through Rows.Add arrive as Added. The temp table is not cleared
        /// here, so a second call imports the same rows again.
        /// </summary>
        private void SaveScaleData()
        {
            for (int i = 0; i < m_tableReportScaleTemp.Rows.Count; ++i)
            {
                m_tableReportScale.ImportRow(m_tableReportScaleTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportScale", m_tableReportScale);
        }

        /// <summary>
        /// Same import-then-execute step as SaveScaleData, applied to PLU rows and the
        /// "TbReportPlu" table.
        /// </summary>
        private void SavePluData()
        {
            for (int i = 0; i < m_tableReportPluTemp.Rows.Count; ++i)
            {
                m_tableReportPlu.ImportRow(m_tableReportPluTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportPlu", m_tableReportPlu);
        }

        /// <summary>
        /// Same import-then-execute step, applied to group rows and the "TbReportGroup" table.
        /// </summary>
        private void SaveGroupData()
        {
            for (int i = 0; i < m_tableReportGroupTemp.Rows.Count; ++i)
            {
                m_tableReportGroup.ImportRow(m_tableReportGroupTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportGroup", m_tableReportGroup);
        }

        /// <summary>
        /// Same import-then-execute step, applied to the rows staged by InsertClerkData and the
        /// "TbReportClerk" table.
        /// </summary>
        private void SaveClerkData()
        {
            for (int i = 0; i < m_tableReportClerkTemp.Rows.Count; ++i)
            {
                m_tableReportClerk.ImportRow(m_tableReportClerkTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportClerk", m_tableReportClerk);
        }

        /// <summary>
        /// Same import-then-execute step, applied to the rows staged by InsertHourlyData and the
        /// "TbReportHourly" table.
        /// </summary>
        private void SaveHourlyData()
        {
            for (int i = 0; i < m_tableReportHourlyTemp.Rows.Count; ++i)
            {
                m_tableReportHourly.ImportRow(m_tableReportHourlyTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportHourly", m_tableReportHourly);
        }

        /// <summary>
        /// Same import-then-execute step, applied to the rows staged by InsertTaxData and the
        /// "TbReportTax" table.
        /// </summary>
        private void SaveTaxData()
        {
            for (int i = 0; i < m_tableReportTaxTemp.Rows.Count; ++i)
            {
                m_tableReportTax.ImportRow(m_tableReportTaxTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportTax", m_tableReportTax);
        }

        /// <summary>
        /// Same import-then-execute step, applied to the rows staged by InsertDeptData and the
        /// "TbReportDept" table.
        /// </summary>
        private void SaveDeptData()
        {
            for (int i = 0; i < m_tableReportDeptTemp.Rows.Count; ++i)
            {
                m_tableReportDept.ImportRow(m_tableReportDeptTemp.Rows[i]);
            }

            m_MainDBManager.ExcuteCmd(m_nDBID, "TbReportDept", m_tableReportDept);
        }

        /// <summary>
        /// Converts a database cell to an int, mapping DBNull to 0. Any other value goes through
        /// Convert.ToInt32, which throws FormatException on text that is not a number.
        /// </summary>
        private int GetDBIntData(Object value)
        {
            if (!DBNull.Value.Equals(value))
                return (Convert.ToInt32(value));

            return 0;
        }

        /// <summary>
        /// Maps DBNull to an empty string; any other value goes through Convert.ToString.
        /// </summary>
        private string GetDBStringData(Object value)
        {
            if (!DBNull.Value.Equals(value))
                return (Convert.ToString(value));

            return string.Empty;
        }

        /// <summary>
        /// Visual role of a grid row, applied by AddGridRow.
        /// </summary>
        private enum GridStyle
        {
            Normal,
            Detail,
            SubTotal,
            Period,
            Total
        }

        /// <summary>
        /// Appends one empty row to grdList and styles it by role; Normal keeps the default style.
        /// Callers fill the cells afterwards through grdList.Rows[grdList.RowCount - 1], so no
        /// other row may be added in between.
        /// </summary>
        private void AddGridRow(GridStyle style)
        {
            grdList.Rows.Add();

            switch (style)
            {
                case GridStyle.Normal:
                    break;
                case GridStyle.Detail:
                    grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.ForeColor = Color.Gray;
                    break;
                case GridStyle.SubTotal:
                    // Sub-total rows are shaded only in detail view; with detail view off, they
                    // look like Normal rows.
                    if (chkDetailView.Checked)
                        grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.BackColor = Color.FromArgb(244, 244, 244);
                    break;
                case GridStyle.Period:
                    grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.BackColor = Color.FromArgb(194, 213, 242);
                    break;
                case GridStyle.Total:
                    grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.BackColor = Color.LightSlateGray;
                    grdList.Rows[grdList.RowCount - 1].DefaultCellStyle.ForeColor = Color.White;
                    // Only the four numeric columns get the larger bold font, and each cell gets
                    // its own new Font object. The name and item cells keep the row default.
                    grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Style.Font = new Font("Arial", 12, FontStyle.Bold);
                    grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Style.Font = new Font("Arial", 12, FontStyle.Bold);
                    grdList.Rows[grdList.RowCount - 1].Cells[colQTY.Name].Style.Font = new Font("Arial", 12, FontStyle.Bold);
                    grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Style.Font = new Font("Arial", 12, FontStyle.Bold);
                    break;
            }
        }

        /// <summary>
        /// Counts calendar-month boundaries between two dates and ignores the day. For example, 31
        /// Jan 2024 to 1 Feb 2024 gives 1, and 15 Nov 2023 to 10 Feb 2024 gives (2 - 11) + 12 * 1 =
        /// 3. The result is negative when to is earlier than from.
        /// </summary>
        private int MonthDifference(DateTime from, DateTime to)
        {
            return (to.Month - from.Month) + 12 * (to.Year - from.Year);
        }

        /// <summary>
        /// Clears every grid row before a report is redrawn; ShowTotalData calls this first.
        /// </summary>
        private void InitReportControls()
        {
            grdList.Rows.Clear();
        }

        /// <summary>
        /// Draws report data as a series of consecutive windows. The first switch sets the first
        /// window, the number of extra windows and the chart style from the view type and pickers.
        /// The loop then runs period + 1 times, passing each window to the ShowXByDate method for
        /// m_curReportDataType and moving the window forward one unit. A negative period, which
        /// comes from a "to" date earlier than "from", draws nothing.
        /// </summary>
        private void ShowDataByPeriod(DataTable dt)
        {
            DateTime fromTime = dtpFrom.Value;
            DateTime toTime = dtpTo.Value;
            DateTime temp;
            int period = 0;

            switch (m_curViewType)
            {
                // Summary draws the whole picker range in a single pass, as a column chart without
                // markers.
                case ViewType.Summary:
                    fromTime = dtpFrom.Value;
                    toTime = dtpTo.Value;
                    period = 0;
                    chartReport.Series[0].ChartType = SeriesChartType.Column;
                    chartReport.Series[0].MarkerStyle = MarkerStyle.None;
                    break;
                case ViewType.Daily:
                    fromTime = dtpFrom.Value;
                    // Each Daily window starts and ends at the same DateTime, which keeps
                    // dtpFrom's time of day. How that maps to a day is left to the ShowXByDate
                    // methods.
                    toTime = fromTime;
                    // Whole calendar days between the two dates, so the last day is kept whatever
                    // times of day the pickers hold.
                    period = (int)(dtpTo.Value.Date - dtpFrom.Value.Date).TotalDays;
                    
                    // Daily, Monthly and Yearly all use this line style with circle markers.
                    chartReport.Series[0].BorderWidth = 3;
                    chartReport.Series[0].ChartType = SeriesChartType.Line;
                    chartReport.Series[0].MarkerStyle = MarkerStyle.Circle;
                    chartReport.Series[0].MarkerSize = 7;
                    break;
                case ViewType.Monthly:
                    // The first monthly window runs from the 1st through the last day of dtpFrom's
                    // month; for example, 17 Feb 2024 gives 1 Feb to 29 Feb 2024.
                    temp = new DateTime(dtpFrom.Value.Year, dtpFrom.Value.Month, 1);
                    fromTime = new DateTime(dtpFrom.Value.Year, dtpFrom.Value.Month, 1); ;
                    toTime = temp.AddMonths(1).AddDays(-1);
                    // For example, 17 Feb to 3 Apr gives a period of 2, so three windows are
                    // drawn: February, March and April.
                    period = MonthDifference(dtpFrom.Value, dtpTo.Value);
                    chartReport.Series[0].BorderWidth = 3;
                    chartReport.Series[0].ChartType = SeriesChartType.Line;
                    chartReport.Series[0].MarkerStyle = MarkerStyle.Circle;
                    chartReport.Series[0].MarkerSize = 7;
                    break;
                case ViewType.Yearly:
                    // Yearly windows are whole calendar years. For example, 2022 to 2024 gives a
                    // period of 2 and three windows.
                    fromTime = new DateTime(dtpFrom.Value.Year, 1, 1);
                    toTime = new DateTime(dtpFrom.Value.Year, 12, 31);
                    period = dtpTo.Value.Year - dtpFrom.Value.Year;
                    chartReport.Series[0].BorderWidth = 3;
                    chartReport.Series[0].ChartType = SeriesChartType.Line;
                    chartReport.Series[0].MarkerStyle = MarkerStyle.Circle;
                    chartReport.Series[0].MarkerSize = 7;
                    break;
            }

            for (int i = 0; i <= period; ++i)
            {
                // A report type with no case here draws nothing, but the windows still advance.
                switch (m_curReportDataType)
                {
                    case AppDefines.REPORT_DATA_TYPE.REPORT_SCALE:
                        ShowScaleDataByDate(dt, fromTime, toTime);
                        break;
                    case AppDefines.REPORT_DATA_TYPE.REPORT_PLU:
                        ShowPluDataByDate(dt, fromTime, toTime);
                        break;
                    case AppDefines.REPORT_DATA_TYPE.REPORT_GROUP:
                        ShowGroupDataByDate(dt, fromTime, toTime);
                        break;
                    case AppDefines.REPORT_DATA_TYPE.REPORT_DEPARTMENT:
                        ShowDeptDataByDate(dt, fromTime, toTime);
                        break;
                    case AppDefines.REPORT_DATA_TYPE.REPORT_HOURLY:
                        ShowHourlyDataByDate(dt, fromTime, toTime);
                        break;
                    case AppDefines.REPORT_DATA_TYPE.REPORT_CLERK:
                        ShowClerkDataByDate(dt, fromTime, toTime);
                        break;
                    case AppDefines.REPORT_DATA_TYPE.REPORT_TAX:
                        ShowTaxDataByDate(dt, fromTime, toTime);
                        break;
                }

                // Summary has no case here, because its period of 0 ends the loop after one pass.
                switch (m_curViewType)
                {
                    case ViewType.Daily:
                        fromTime = fromTime.AddDays(1);
                        toTime = fromTime;
                        break;
                    case ViewType.Monthly:
                        // The window start stays on the 1st, but the end must be snapped to the
                        // month's last day. For example, 29 Feb plus one month is 29 Mar; without
                        // the snap, the March window would lose 30 and 31 March.
                        fromTime = fromTime.AddMonths(1);
                        toTime = toTime.AddMonths(1);
                        toTime = new DateTime(toTime.Year, toTime.Month, DateTime.DaysInMonth(toTime.Year, toTime.Month));
                        break;
                    case ViewType.Yearly:
                        fromTime = fromTime.AddYears(1);
                        toTime = toTime.AddYears(1);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the chart x-axis label for a window start. Summary, having no case, returns an
        /// empty string.
        /// </summary>
        private string GetChartLabelX(DateTime dt)
        {
            string retVal = "";

            switch (m_curViewType)
            {
                case ViewType.Daily:
                    string cultureDateFormat;

                    // Only month numbers are compared, so a range from January of one year to
                    // January of the next is also labelled by day alone. Otherwise the label uses
                    // the culture's month-day pattern with full month names shortened; for
                    // example, "MMMM d" becomes "MMM d".
                    if (dtpFrom.Value.Month == dtpTo.Value.Month)
                        cultureDateFormat = "dd";
                    else
                        cultureDateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM");

                    retVal = dt.ToString(cultureDateFormat);
                    break;
                case ViewType.Monthly:
                    // Monthly labels use the culture's year-month pattern.
                    retVal = dt.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern);
                    break;
                case ViewType.Yearly:
                    retVal = dt.ToString("yyyy");
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Builds the period caption for a window. The leading word comes from
        /// AppFunctions.GetCaption, and Daily, Monthly and Yearly use only dtFrom.
        /// </summary>
        private string GetPeriodTitle(DateTime dtFrom, DateTime dtTo)
        {
            string retVal = "";
            string periodTitle = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PERIOD", "Period");

            switch (m_curViewType)
            {
                case ViewType.Summary:
                    // The time is set to midnight on both sides, so two picker values on the same
                    // day show one date, and any other pair shows a "from - to" range.
                    if (new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, 0, 0, 0) == new DateTime(dtTo.Year, dtTo.Month, dtTo.Day, 0, 0, 0))
                        retVal = string.Format("{0}: {1}", periodTitle, dtFrom.ToShortDateString());
                    else
                        retVal = string.Format("{0}: {1} - {2}", periodTitle, dtFrom.ToShortDateString(), dtTo.ToShortDateString());
                    break;
                case ViewType.Daily:
                    retVal = string.Format("{0}: {1}", periodTitle, dtFrom.ToShortDateString());
                    break;
                case ViewType.Monthly:
                    // "Y" is the standard year-month format specifier, the same pattern used by
                    // the Monthly chart labels.
                    retVal = string.Format("{0}: {1}", periodTitle, dtFrom.ToString("Y"));
                    break;
                case ViewType.Yearly:
                    retVal = string.Format("{0}: {1}", periodTitle, dtFrom.ToString("yyyy"));
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Scans m_tablePlu for the row matching both the department and PLU number. If none
        /// matches, the result is empty; if several match, the last one's name wins.
        /// Field&lt;int&gt; throws if either number column holds DBNull.
        /// </summary>
        private string GetPluName(int deptNo, int pluNo)
        {
            string retVal = "";

            foreach (var row in m_tablePlu.AsEnumerable().Where(r => r.Field<int>(TbPLU.col_DeptNo) == deptNo && r.Field<int>(TbPLU.col_PluNo) == pluNo)
                .Select(r => new { Name = r.Field<string>(TbPLU.col_Name) }))
            {
                retVal = row.Name;
            }

            return retVal;
        }

        /// <summary>
        /// Same last-match-wins lookup over m_tableGroup, by group number.
        /// </summary>
        private string GetGroupName(int nGroupNo)
        {
            string retVal = "";

            foreach (var row in m_tableGroup.AsEnumerable().Where(r => r.Field<int>(TbGroup.col_No) == nGroupNo)
                .Select(r => new { Name = r.Field<string>(TbGroup.col_Name) }))
            {
                retVal = row.Name;
            }

            return retVal;
        }

        /// <summary>
        /// Same last-match-wins lookup over m_tableDepartment, by department number.
        /// </summary>
        private string GetDepartmentName(int nDeparementNo)
        {
            string retVal = "";

            foreach (var row in m_tableDepartment.AsEnumerable().Where(r => r.Field<int>(TbDept.col_No) == nDeparementNo)
                .Select(r => new { Name = r.Field<string>(TbDept.col_Name) }))
            {
                retVal = row.Name;
            }

            return retVal;
        }

        /// <summary>
        /// Replaces the grid content with one Total row that sums the amount counters of the dt
        /// rows uploaded within the picker dates.
        /// </summary>
        private void ShowTotalData(DataTable dt)
        {
            InitReportControls();
            AddGridRow(GridStyle.Total);
            try
            {
                // The time of day is dropped on both sides, so the range is inclusive of whole
                // days; for example, a 3–5 May range keeps a row uploaded at 23:59 on 5 May.
                // GroupBy on the constant 1 puts every matching row into a single group, so one
                // Select yields all four sums. With no matching rows there is no group, the loop
                // body never runs, and the Total row stays blank.
                foreach (var grouped in dt.AsEnumerable()
                    .Where(row => new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) >= new DateTime(dtpFrom.Value.Year, dtpFrom.Value.Month, dtpFrom.Value.Day)
                        &&
                        new DateTime(row.Field<DateTime>("UploadDate").Year, row.Field<DateTime>("UploadDate").Month, row.Field<DateTime>("UploadDate").Day) <= new DateTime(dtpTo.Value.Year, dtpTo.Value.Month, dtpTo.Value.Day)
                    ).GroupBy(row => 1)
                    .Select(grouped =>
                            new
                            {
                                Count = grouped.Sum(x => x.Field<int>("AmountCount")),
                                Weight = grouped.Sum(x => x.Field<int>("AmountWeight")),
                                QTY = grouped.Sum(x => x.Field<int>("AmountQty")),
                                Volume = grouped.Sum(x => x.Field<int>("AmountVolume"))
                            })
                )
                {
                    // The loop runs at most once and fills the Total row added above.
                    grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "TOTAL_SALE", "Total Sale");
                    grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = "";
                    grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate(grouped.Count);
                    grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Value = ConvertWeightValue(grouped.Weight);
                    grdList.Rows[grdList.RowCount - 1].Cells[colQTY.Name].Value = ConvertDecimalSeparate(grouped.QTY);
                    grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue(grouped.Volume);
                }
            }
            catch (Exception ex)
            {
                // Errors inside the query show a message box and leave the Total row blank.
                // Examples are a DBNull in a summed column, or an int sum exceeding Int32, which
                // makes Enumerable.Sum throw OverflowException.
                MessageBox.Show(ex.Message, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
