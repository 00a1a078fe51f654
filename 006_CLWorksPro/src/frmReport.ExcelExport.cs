/*
 * Writes a per-scale summary report into an Excel worksheet through Office Interop, as one part of
 * the frmReport form. ExportScaleData passes the source table and date range to convertDay4Tai. It
 * then fills row 1 with forty localized column captions and writes one row per converted record
 * below it. The worksheet is the form's m_xlWorkSheet field, which must already point at an open
 * sheet before the method runs; this method neither creates nor saves the workbook. After the rows
 * are written, columns A to AN are auto-fitted and the header row gets a light blue fill.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommManager;
using AlteVik;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Office.Interop.Excel;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmReport : Form, AlteVik.AppDefines.IDataTransaction
    {
        /// <summary>
        /// The column layout is positional. The header block and the per-row block each advance
        /// colNo once per cell, so each header and its data column must stay in the same order.
        /// Both blocks produce 40 columns, which is why the ranges after the loop end at AN, the
        /// 40th column. Adding or removing a field means changing both blocks and the A:AN ranges
        /// together.
        /// </summary>
        private void ExportScaleData(System.Data.DataTable dt, DateTime dateFrom, DateTime dateTo)
        {
            // The rows come from convertDay4Tai rather than from dt directly. Each item is read by
            // column name in the loop, so every name used there must be present on what it
            // returns, including ResetDate, ScaleID, AmountVolume and the others. If it yields no
            // items, the sheet holds only the header row.
            var new_scale_data = convertDay4Tai(dt, dateFrom, dateTo);
            // Excel cell indices start at 1. Row 1 is the header, and the loop increments rowNo
            // before writing, so the first record lands on row 2.
            int rowNo = 1;
            int colNo = 1;
            // Set Header
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "DATE", "Date");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "Time", "Time");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "SCALE_ID", "Scale ID");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "VOLUME", "Volume");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "VOLUME_WEIGHT", "Volume Weight");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "VOLUME_COUNT", "Volume Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "VOLUME_QTY", "Volume Qty");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "VOID", "Void");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "VOID_COUNT", "Void Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "REPACK", "Repack");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "REPACK_COUNT", "Repack Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "OVERRIDE", "Override");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "OVERRIDE_COUNT", "Override Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "DISCOUNT", "Discount");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "DISCOUNT_COUNT", "Discount Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PREPACK", "Prepack");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PREPACK_COUNT", "Prepack Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "RETURN", "Return");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "RETURN COUNT", "Return Count");
            // The captions from Cash through Credit Sale Count carry a leading dash in their
            // English text. They head the pay code columns 20 to 35, written under the Pay Code
            // Summary section of each row.
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CASH", "- Cash");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CASH_COUNT", "- Cash Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PIN", "- Pin");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PIN_COUNT", "- Pin Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CHECK", "- Check");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CHECK_COUNT", "- Check Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CREDIT", "- Credit");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CREDIT_COUNT", "- Credit Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "NOTE", "- Note");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "NOTE_COUNT", "- Note Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "COUPON", "- Coupon");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "COUPON_COUNT", "- Coupon Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "BONUS", "- Bonus");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "BONUS_COUNT", "- Bonus Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CREDIT_SALE", "- Credit Sale");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CREDIT_SALE_COUNT", "- Credit Sale Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CHANGE", "Change");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CHANGE_COUNT", "Change Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CUSTOMER", "Customer");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CUSTOMER_COUNT", "Customer Count");
            m_xlWorkSheet.Cells[rowNo, colNo++] = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CD_OPEN", "CD Open");
            foreach (var row_da in new_scale_data)
            {
                // colNo is reset to 1 for each record, so every row starts in column A.
                colNo = 1;
                rowNo++;
                // ResetDate is converted twice and split into separate date and time text columns.
                // ToShortDateString and ToShortTimeString use the current culture's patterns, so
                // the written text depends on the machine's regional settings.
                m_xlWorkSheet.Cells[rowNo, colNo++] = Convert.ToDateTime(row_da["ResetDate"]).ToShortDateString();
                m_xlWorkSheet.Cells[rowNo, colNo++] = Convert.ToDateTime(row_da["ResetDate"]).ToShortTimeString();
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["ScaleID"];
                // The format is set before colNo is advanced, so this line and the next address
                // the same cell. The cell's local number format comes from ConvertPriceValue
                // applied to zero, and then the converted amount is written into that cell. This
                // pair repeats for every amount column from here through CustomerVolume.
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["AmountVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertWeightValue(0L);
                // Weight uses the same two-step pattern with ConvertWeightValue, so column 5 gets
                // weight formatting instead of price formatting.
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertWeightValue(row_da["AmountWeight"]);
                // Count and quantity values are written as they come from the row, with no
                // conversion and no explicit number format.
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["AmountCount"];
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["AmountQty"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["VoidVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["VoidCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["RepackVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["RepackCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["OverrideVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["OverrideCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["DiscountVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["DiscountCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PrepackVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PrepackCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["ReturnVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["ReturnCount"];
                // Pay Code Summary
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                // Each pay code gives a price-formatted volume column and a count column, in the
                // same order as the dashed header captions. For example, PCashVolume goes to
                // column 20 and PCashCount to column 21, because ReturnCount ended at column 19.
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PCashVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PCashCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PPinVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PPinCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PCheckVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PCheckCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PCreditVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PCreditCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PCNoteVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PCNoteCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PCouponVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PCouponCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PBonusVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PBonusCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["PCreditSVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["PCreditSCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                // Change and Customer follow the pay codes as columns 36 to 39, using the same
                // pattern of setting the price format before writing the value.
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["ChangeVolume"]);
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["ChangeCount"];
                m_xlWorkSheet.Cells[rowNo, colNo].NumberFormatLocal = ConvertPriceValue(0L);
                m_xlWorkSheet.Cells[rowNo, colNo++] = ConvertPriceValue(row_da["CustomerVolume"]);
                // CustomerCount fills column 39. That leaves CDOpen, written raw with no number
                // format, as column 40, the last one covered by the A:AN ranges after the loop.
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["CustomerCount"];
                // CD Open
                m_xlWorkSheet.Cells[rowNo, colNo++] = row_da["CDOpen"];
            }
            // Format column width
            m_xlWorkSheet.Columns["A:AN"].AutoFit();
            // Format column header
            m_xlWorkSheet.get_Range("A1", "AN1").Cells.Interior.Color = Color.FromArgb(221, 235, 247);
        }
    }
}
