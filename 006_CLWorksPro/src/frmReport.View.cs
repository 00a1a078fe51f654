/*
 * Shows the report kind picked in dgvDataType as grid rows and a chart, reading the stored report
 * tables or, while an upload waits, the temp tables, and handles storing or discarding that
 * upload, resetting reports, Excel export and printing. The selection, period and option handlers
 * set the shared state (m_curReportDataType, m_curViewType, m_curChartValueType, chkDetailView)
 * and then call ShowData, which rebuilds the whole view from that state. m_isTempReport is set
 * only through SetTempReportView and is read by ShowData and ExportExcel, so both always work on
 * the same table. Printing keeps its position in m_nPrintRow across PrintPage calls, and Excel
 * export shares the m_xlWorkSheet field with its writers for the length of one export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AlteVik;
using AlteVik.AppDefines;
using CommManager;
using CL_Works_Pro.SubForms.ReportForms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmReport: 화면 표시 (ShowData), 임시 보고서 화면, DB 열기, 세금/시간대/부서 보고서, 버튼 처리
    /// (저장, 취소, 초기화, 엑셀, 인쇄).
    /// </summary>
    public partial class frmReport
    {
        /// <summary>
        /// Built once on the first print or preview and reused after that. Its handlers read the
        /// grid as it is at print time, so a reused document always prints the current view.
        /// </summary>
        private PrintDocument m_printDocument;
        /// <summary>
        /// Index of the next grid row to print. It carries over between PrintPage calls so each
        /// page resumes where the last one stopped, and BeginPrint sets it back to 0.
        /// </summary>
        private int m_nPrintRow;

        #region // Show
        /// <summary>
        /// Shows the chosen report kind over the chosen period: the temp tables while an upload
        /// waits to be stored, else the stored tables. A Total row comes first, then the periods.
        /// </summary>
        private void ShowData()
        {
            // May be null for a kind GetReportTable does not list or for a table that is not
            // loaded. The check comes only after the clearing below, so a null table leaves an
            // empty view rather than the previous report.
            DataTable dt = GetReportTable( m_curReportDataType, m_isTempReport );

            InitReportControls();
            // The points are cleared so the new chart starts at index 0; every chart helper takes
            // its next index from Points.Count.
            chartReport.Series[0].Points.Clear();

            // MultiSelect is off, so at most one row is selected. Cell 1 is the text column. With
            // no selection the title keeps its old text.
            foreach ( DataGridViewRow row in dgvDataType.SelectedRows )
            {
                lblCurReportType.Text = Convert.ToString( row.Cells[1].Value );
            }

            if ( dt == null )
            {
                return;
            }

            // The tax report has rates and their amounts only: it has no overall total row.
            if ( m_curReportDataType != AppDefines.REPORT_DATA_TYPE.REPORT_TAX )
            {
                ShowTotalData( dt );
            }

            ShowDataByPeriod( dt );
            // Without this, the first row would show as selected after the refill.
            grdList.ClearSelection();
        }

        /// <summary>
        /// Every kind has a stored table and a temp table of the same shape. A kind not listed here
        /// gives null, and callers treat null as nothing to show.
        /// </summary>
        private DataTable GetReportTable( AppDefines.REPORT_DATA_TYPE reportType, bool isTemp )
        {
            switch ( reportType )
            {
                case AppDefines.REPORT_DATA_TYPE.REPORT_SCALE:      return isTemp ? m_tableReportScaleTemp : m_tableReportScale;
                case AppDefines.REPORT_DATA_TYPE.REPORT_PLU:        return isTemp ? m_tableReportPluTemp : m_tableReportPlu;
                case AppDefines.REPORT_DATA_TYPE.REPORT_GROUP:      return isTemp ? m_tableReportGroupTemp : m_tableReportGroup;
                case AppDefines.REPORT_DATA_TYPE.REPORT_DEPARTMENT: return isTemp ? m_tableReportDeptTemp : m_tableReportDept;
                case AppDefines.REPORT_DATA_TYPE.REPORT_HOURLY:     return isTemp ? m_tableReportHourlyTemp : m_tableReportHourly;
                case AppDefines.REPORT_DATA_TYPE.REPORT_CLERK:      return isTemp ? m_tableReportClerkTemp : m_tableReportClerk;
                case AppDefines.REPORT_DATA_TYPE.REPORT_TAX:        return isTemp ? m_tableReportTaxTemp : m_tableReportTax;
            }
            return null;
        }

        /// <summary>
        /// The uploaded (not yet stored) report is shown with Save/Discard in place of the period
        /// choice; the normal view shows the period choice again.
        /// </summary>
        private void SetTempReportView( bool isTemp )
        {
            // Only sets the mode. Callers call ShowData afterwards so the grid switches to the
            // matching table.
            m_isTempReport = isTemp;

            pnlLeftNormal_Temp.Visible = isTemp;
            pnlLeftNormal_Period.Visible = !isTemp;
            // Reset stays off while an upload is pending, so stored data cannot be wiped while the
            // Save/Discard choice is still open.
            btnResetData.Enabled = !isTemp;
        }

        /// <summary>
        /// Rows of dt uploaded between the two days (both included). DateTime values carry no
        /// calendar, so the days compare the same in a Thai (Buddhist era) culture.
        /// </summary>
        private IEnumerable<DataRow> convertDay4Tai( DataTable dt, DateTime dateFrom, DateTime dateTo )
        {
            // Only the day parts are compared, so the time of day on either bound is ignored.
            // Example: a from-value of 23:00 on day 3 and a to-value of 08:00 on day 3 both keep
            // every row uploaded on day 3. If the from-day is later than the to-day, no row
            // matches. The result is lazy, so each enumeration filters the table again.
            return dt.AsEnumerable().Where( row => row.Field<DateTime>( "UploadDate" ).Date >= dateFrom.Date
                                                && row.Field<DateTime>( "UploadDate" ).Date <= dateTo.Date );
        }

        /// <summary>
        /// Adds one chart point for the period (by amount or weight) outside the Summary view.
        /// </summary>
        private void AddPeriodChartPoint( DateTime dateFrom, int nVolume, int nWeight )
        {
            // The index is read before the placeholder 0 is added, so it points at the new point
            // that AddChartValue then overwrites.
            int index = chartReport.Series[0].Points.Count;
            chartReport.Series[0].Points.Add( 0 );
            AddChartValue( index, GetChartLabelX( dateFrom ), nVolume, nWeight );
        }

        private void AddChartValue( int index, string strLabel, int nVolume, int nWeight )
        {
            double dblValue;
            // The chart uses the same formatted value as the grid and parses it back to a number.
            // If the formatted string does not parse in the current culture, the point keeps its
            // placeholder 0 and gets no X label.
            string strValue = m_curChartValueType == ChartValueType.Weight ? ConvertWeightValue( (long)nWeight ) : ConvertPriceValue( (long)nVolume );
            if ( double.TryParse( strValue, out dblValue ) )
            {
                chartReport.Series[0].Points[index].SetValueXY( strLabel, dblValue );
            }
        }

        private void AddSubTotalRow( string strName, int nCount, int nWeight, int nQty, int nVolume )
        {
            // Cells are set by column name on the row just added, which is always the last row.
            // colPer is left empty.
            AddGridRow( GridStyle.SubTotal );
            grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = strName;
            // The localized caption is used, with the English text as fallback when no caption
            // exists.
            grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = AppFunctions.GetCaption( AppCaptionCategory.ReportForm, "SUB_TOTAL", "Sub Total" );
            grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate( nCount );
            grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Value = ConvertWeightValue( (long)nWeight );
            grdList.Rows[grdList.RowCount - 1].Cells[colQTY.Name].Value = ConvertDecimalSeparate( nQty );
            grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue( (long)nVolume );
        }

        private void AddDetailRow( string strItem, int nCount, int nWeight, int nQty, int nVolume )
        {
            AddGridRow( GridStyle.Detail );
            // The name cell stays empty, so a detail row reads as a breakdown of the sub total row
            // above it.
            grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = strItem;
            grdList.Rows[grdList.RowCount - 1].Cells[colCount.Name].Value = ConvertDecimalSeparate( nCount );
            grdList.Rows[grdList.RowCount - 1].Cells[colWeight.Name].Value = ConvertWeightValue( (long)nWeight );
            grdList.Rows[grdList.RowCount - 1].Cells[colQTY.Name].Value = ConvertDecimalSeparate( nQty );
            grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue( (long)nVolume );
        }

        private void AddPeriodRow( DateTime dateFrom, DateTime dateTo )
        {
            AddGridRow( GridStyle.Period );
            // Only the name cell is filled. This row marks the start of one period's block in the
            // grid.
            grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = GetPeriodTitle( dateFrom, dateTo );
        }

        /// <summary>
        /// Department report of the period: one sub total per department (detail: prepack and
        /// return); the Summary chart has one point per department.
        /// </summary>
        private void ShowDeptDataByDate( DataTable dt, DateTime dateFrom, DateTime dateTo )
        {
            var rows = convertDay4Tai( dt, dateFrom, dateTo );

            // Outside Summary each period adds exactly one chart point, the sum over all of its
            // rows. The point is added even when the period has no rows, so every period shows on
            // the chart, with 0 if it is empty.
            if ( m_curViewType != ViewType.Summary )
            {
                AddPeriodChartPoint( dateFrom, rows.Sum( x => x.Field<int>( "AmountVolume" ) ), rows.Sum( x => x.Field<int>( "AmountWeight" ) ) );
            }

            // Sorting before grouping makes the groups come out in DeptNo order, because GroupBy
            // keeps first-appearance order. Example: rows with DeptNo 3, 1, 3 give department 1
            // from one row, then department 3 from the two rows summed.
            var query = from row in rows
                        orderby row.Field<int>( "DeptNo" )
                        group row by row.Field<int>( "DeptNo" ) into grouped
                        select new
                        {
                            DeptNo = grouped.Key,
                            AmountVolume = grouped.Sum( x => x.Field<int>( "AmountVolume" ) ),
                            AmountCount = grouped.Sum( x => x.Field<int>( "AmountCount" ) ),
                            AmountWeight = grouped.Sum( x => x.Field<int>( "AmountWeight" ) ),
                            AmountQty = grouped.Sum( x => x.Field<int>( "AmountQty" ) ),
                            PrepackVolume = grouped.Sum( x => x.Field<int>( "PrepackVolume" ) ),
                            PrepackCount = grouped.Sum( x => x.Field<int>( "PrepackCount" ) ),
                            PrepackWeight = grouped.Sum( x => x.Field<int>( "PrepackWeight" ) ),
                            PrepackQty = grouped.Sum( x => x.Field<int>( "PrepackQty" ) ),
                            ReturnVolume = grouped.Sum( x => x.Field<int>( "ReturnVolume" ) ),
                            ReturnCount = grouped.Sum( x => x.Field<int>( "ReturnCount" ) ),
                            ReturnWeight = grouped.Sum( x => x.Field<int>( "ReturnWeight" ) ),
                            ReturnQty = grouped.Sum( x => x.Field<int>( "ReturnQty" ) )
                        };

            // A period with no departments gets no header row, so empty periods leave no trace in
            // the grid.
            if ( query.Any() )
            {
                AddPeriodRow( dateFrom, dateTo );
            }

            foreach ( var c in query )
            {
                string strName = string.Format( "DID:{0}({1})", c.DeptNo, GetDepartmentName( c.DeptNo ) );
                // In Summary the chart has one point per department instead of one per period.
                // Each point is labeled with the same DID text as the grid.
                if ( m_curViewType == ViewType.Summary )
                {
                    int index = chartReport.Series[0].Points.Count;
                    chartReport.Series[0].Points.Add( 0 );
                    AddChartValue( index, strName, c.AmountVolume, c.AmountWeight );
                }

                AddSubTotalRow( strName, c.AmountCount, c.AmountWeight, c.AmountQty, c.AmountVolume );

                // With detail on, each department gets two detail rows below its sub total,
                // Prepack first and Return second.
                if ( chkDetailView.Checked )
                {
                    AddDetailRow( "Prepack", c.PrepackCount, c.PrepackWeight, c.PrepackQty, c.PrepackVolume );
                    AddDetailRow( "Return", c.ReturnCount, c.ReturnWeight, c.ReturnQty, c.ReturnVolume );
                }
            }
        }

        /// <summary>
        /// Hourly report of the period: one sub total per hour zone (detail: prepack); the
        /// Summary chart has one point per hour.
        /// </summary>
        private void ShowHourlyDataByDate( DataTable dt, DateTime dateFrom, DateTime dateTo )
        {
            var rows = convertDay4Tai( dt, dateFrom, dateTo );

            // As in the department report, one chart point per period outside Summary, added even
            // when the period is empty.
            if ( m_curViewType != ViewType.Summary )
            {
                AddPeriodChartPoint( dateFrom, rows.Sum( x => x.Field<int>( "AmountVolume" ) ), rows.Sum( x => x.Field<int>( "AmountWeight" ) ) );
            }

            // The hours come out in ascending HourZone order, with one group for each hour that
            // has at least one row.
            var query = from row in rows
                        orderby row.Field<int>( "HourZone" )
                        group row by row.Field<int>( "HourZone" ) into grouped
                        select new
                        {
                            HourZone = grouped.Key,
                            AmountVolume = grouped.Sum( x => x.Field<int>( "AmountVolume" ) ),
                            AmountCount = grouped.Sum( x => x.Field<int>( "AmountCount" ) ),
                            AmountWeight = grouped.Sum( x => x.Field<int>( "AmountWeight" ) ),
                            AmountQty = grouped.Sum( x => x.Field<int>( "AmountQty" ) ),
                            PrepackVolume = grouped.Sum( x => x.Field<int>( "PrepackVolume" ) ),
                            PrepackCount = grouped.Sum( x => x.Field<int>( "PrepackCount" ) ),
                            PrepackWeight = grouped.Sum( x => x.Field<int>( "PrepackWeight" ) ),
                            PrepackQty = grouped.Sum( x => x.Field<int>( "PrepackQty" ) )
                        };

            if ( query.Any() )
            {
                AddPeriodRow( dateFrom, dateTo );
            }

            foreach ( var c in query )
            {
                // The same zone number fills both halves. Example: HourZone 9 gives "09:00 -
                // 09:59", and the chart label is just "09".
                string strName = string.Format( "{0:00}:00 - {0:00}:59", c.HourZone );
                if ( m_curViewType == ViewType.Summary )
                {
                    int index = chartReport.Series[0].Points.Count;
                    chartReport.Series[0].Points.Add( 0 );
                    AddChartValue( index, string.Format( "{0:00}", c.HourZone ), c.AmountVolume, c.AmountWeight );
                }

                AddSubTotalRow( strName, c.AmountCount, c.AmountWeight, c.AmountQty, c.AmountVolume );

                if ( chkDetailView.Checked )
                {
                    AddDetailRow( "Prepack", c.PrepackCount, c.PrepackWeight, c.PrepackQty, c.PrepackVolume );
                }
            }
        }

        /// <summary>
        /// Tax report of the period: the nine rate slots of every row, summed by rate (a rate of 0
        /// is an unused slot). The chart shows amounts only (a tax has no weight).
        /// </summary>
        private void ShowTaxDataByDate( DataTable dt, DateTime dateFrom, DateTime dateTo )
        {
            // The filtered rows are materialized once, because the query below is enumerated up to
            // three times (Sum, Any, foreach).
            var rows = convertDay4Tai( dt, dateFrom, dateTo ).ToList();

            // Each row is spread over its nine slots, TaxRate1..9 with TaxVolume1..9, and the
            // volumes are summed per rate across all rows and slots. Example: row A has slot 1 at
            // rate 10 with 500; row B has slot 1 at rate 5 with 200 and slot 3 at rate 10 with
            // 300. The result is rate 5 = 200 and rate 10 = 800, sorted by rate.
            var query = from row in rows
                        from slot in Enumerable.Range( 1, 9 )
                        let rate = row.Field<int>( "TaxRate" + slot )
                        where rate != 0
                        group row.Field<int>( "TaxVolume" + slot ) by rate into grouped
                        orderby grouped.Key
                        select new
                        {
                            TaxRate = grouped.Key,
                            TaxVolume = grouped.Sum()
                        };

            if ( m_curViewType != ViewType.Summary )
            {
                // The period point is the sum over all rates. Weight is passed as 0, so with
                // Weight chosen the point shows the formatted zero.
                AddPeriodChartPoint( dateFrom, query.Sum( x => x.TaxVolume ), 0 );
            }

            if ( query.Any() )
            {
                AddPeriodRow( dateFrom, dateTo );
            }

            foreach ( var c in query )
            {
                // The rate is shown through the price formatter, so it gets the same separators as
                // an amount.
                string strName = string.Format( "{0}: {1}", AppFunctions.GetCaption( AppCaptionCategory.ReportForm, "TAX_RATE", "Tax Rate" ), ConvertPriceValue( (long)c.TaxRate ) );
                if ( m_curViewType == ViewType.Summary )
                {
                    int index = chartReport.Series[0].Points.Count;
                    chartReport.Series[0].Points.Add( 0 );
                    AddChartValue( index, strName, c.TaxVolume, 0 );
                }

                // Tax rows fill only name, item and volume. Count, weight and quantity stay empty
                // because tax slots carry none of them.
                AddGridRow( GridStyle.SubTotal );
                grdList.Rows[grdList.RowCount - 1].Cells[colName.Name].Value = strName;
                grdList.Rows[grdList.RowCount - 1].Cells[colItem.Name].Value = AppFunctions.GetCaption( AppCaptionCategory.ReportForm, "SUB_TOTAL", "Sub Total" );
                grdList.Rows[grdList.RowCount - 1].Cells[colVolume.Name].Value = ConvertPriceValue( (long)c.TaxVolume );
            }
        }
        #endregion

        #region // DB
        private int OpenMainDB()
        {
            // Returns the OpenDB result and writes the connection id into m_nDBID, which
            // ResetPCData uses and closes.
            return m_MainDBManager.OpenDB( (byte)AppDatabase.GetMainDBConnectionType()
                                         , (byte)AppDatabase.GetMainDatabaseType()
                                         , AppDatabase.AppDBConnectInfo()
                                         , out m_nDBID );
        }

        private void ClearTempTables()
        {
            // Only the rows are removed, so each table keeps its columns for the next upload.
            // Tables that were never created are skipped.
            foreach ( DataTable dt in new DataTable[] { m_tableReportScaleTemp, m_tableReportPluTemp, m_tableReportGroupTemp, m_tableReportDeptTemp,
                                                        m_tableReportHourlyTemp, m_tableReportClerkTemp, m_tableReportTaxTemp } )
            {
                if ( dt != null )
                {
                    dt.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// A stored row of the same scale and reset time as an uploaded one is the same report
        /// read before: it is replaced, not counted twice.
        /// </summary>
        private void DeleteDuplicateRows( DataTable dtTemp, DataTable dtSource )
        {
            // Every uploaded row is checked against the stored table, one at a time. An empty temp
            // table removes nothing.
            foreach ( DataRow row in dtTemp.Rows )
            {
                DeleteDuplicateData( row, ref dtSource );
            }
        }
        #endregion

        #region // Event handler
        private void dgvDataType_SelectionChanged( object sender, EventArgs e )
        {
            // Cell 2 is the hidden index column, which holds the numeric report kind. This also
            // fires when the selection is cleared, and the guard skips that case and rows without
            // an index.
            if ( dgvDataType.SelectedRows.Count == 0 || dgvDataType.SelectedRows[0].Cells[2].Value == null )
            {
                return;
            }

            m_curReportDataType = (AppDefines.REPORT_DATA_TYPE)Convert.ToInt32( dgvDataType.SelectedRows[0].Cells[2].Value );
            ShowData();
        }

        private void cboRange_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( cboRange.SelectedIndex < 0 )
            {
                return;
            }

            // The combo's item position is cast straight to ViewType, so the items must be listed
            // in the order of the enum.
            m_curViewType = (ViewType)cboRange.SelectedIndex;
            ShowData();
        }

        private void dtpRange_ValueChanged( object sender, EventArgs e )
        {
            // Both pickers share this handler, so changing either bound re-renders the report at
            // once.
            ShowData();
        }

        private void chkDetailView_CheckedChanged( object sender, EventArgs e )
        {
            ShowData();
        }

        private void chkChart_CheckedChanged( object sender, EventArgs e )
        {
            // Collapsing the lower panel lets the grid take the whole center area. The chart data
            // is not rebuilt here.
            splitContainerCenter.Panel2Collapsed = !chkChart.Checked;
            pnlChartOption.Visible = chkChart.Checked;
        }

        private void rdoChartType_CheckedChanged( object sender, EventArgs e )
        {
            // Moving the choice raises CheckedChanged on both buttons. The one being unchecked
            // returns here, so ShowData runs once.
            if ( !( (RadioButton)sender ).Checked )
            {
                return;
            }

            m_curChartValueType = rdoChartTypeWeight.Checked ? ChartValueType.Weight : ChartValueType.Volume;
            ShowData();
        }

        /// <summary>
        /// Stores the uploaded report: the earlier copies of the same reports are replaced, the
        /// uploaded rows are added to the report tables, and the stored report is shown.
        /// </summary>
        private void btnStoreData_Click( object sender, EventArgs e )
        {
            // A null stored scale table is taken to mean the stored tables are not loaded, so
            // nothing is stored.
            if ( m_tableReportScale == null )
            {
                return;
            }

            // Earlier copies are removed before the Save calls, so the stored tables never end up
            // holding both the old and the new copy of the same report.
            DeleteDuplicateRows( m_tableReportScaleTemp, m_tableReportScale );
            DeleteDuplicateRows( m_tableReportPluTemp, m_tableReportPlu );
            DeleteDuplicateRows( m_tableReportGroupTemp, m_tableReportGroup );
            DeleteDuplicateRows( m_tableReportDeptTemp, m_tableReportDept );
            DeleteDuplicateRows( m_tableReportHourlyTemp, m_tableReportHourly );
            DeleteDuplicateRows( m_tableReportClerkTemp, m_tableReportClerk );
            DeleteDuplicateRows( m_tableReportTaxTemp, m_tableReportTax );

            SaveScaleData();
            SavePluData();
            SaveGroupData();
            SaveDeptData();
            SaveHourlyData();
            SaveClerkData();
            SaveTaxData();

            // The temp rows are cleared only after all seven kinds are saved. The view then goes
            // back to the period choice and shows the stored data.
            ClearTempTables();
            SetTempReportView( false );
            ShowData();
        }

        private void btnDiscard_Click( object sender, EventArgs e )
        {
            // The uploaded rows are dropped and the stored tables are left untouched.
            ClearTempTables();
            SetTempReportView( false );
            ShowData();
        }

        /// <summary>
        /// Reset: the scale's report (the report delete sent to the chosen scales) or the reports
        /// stored on the PC.
        /// </summary>
        private void btnResetData_Click( object sender, EventArgs e )
        {
            frmReportReset frmReset = new frmReportReset();

            if ( frmReset.ShowDialog() != DialogResult.OK )
            {
                return;
            }

            // Only the PC reset asks for confirmation here. The scale reset sends a delete-all of
            // the report summary to the scales through the main frame and changes no local table.
            if ( frmReset.ResetMode == frmReportReset.ResetType.PC )
            {
                if ( MessageBox.Show( AppFunctions.GetCaption( AppCaptionCategory.ReportForm, "RESET_PC_CONFIRM", "All report data stored on the PC will be deleted. Do you want to continue?" ), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }

                ResetPCData();
            }
            else
            {
                frmMainFrame.SendTransDataToScale( TransType.DeleteAll, AppDefines.DataType.REQUEST_REPORT_SUMMARY, null );
            }
        }

        private void ResetPCData()
        {
            // Each of the seven report tables gets its PRESET command. The connection is then
            // closed and the tables are reloaded, so the view shows what the database now holds.
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportScale.TABLEID, DBManager.CDBHeaderUtil.ReportScale.CommandID.PRESET, null );
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportPlu.TABLEID, DBManager.CDBHeaderUtil.ReportPlu.CommandID.PRESET, null );
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportGroup.TABLEID, DBManager.CDBHeaderUtil.ReportGroup.CommandID.PRESET, null );
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportClerk.TABLEID, DBManager.CDBHeaderUtil.ReportClerk.CommandID.PRESET, null );
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportHourly.TABLEID, DBManager.CDBHeaderUtil.ReportHourly.CommandID.PRESET, null );
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportTax.TABLEID, DBManager.CDBHeaderUtil.ReportTax.CommandID.PRESET, null );
            m_MainDBManager.ExcuteCmd( m_nDBID, DBManager.CDBHeaderUtil.ReportDept.TABLEID, DBManager.CDBHeaderUtil.ReportDept.CommandID.PRESET, null );
            m_MainDBManager.CloseDB( m_nDBID );

            LoadDataFromDB();
            ShowData();
        }

        private void btnExcelExport_Click( object sender, EventArgs e )
        {
            using ( SaveFileDialog dlgSave = new SaveFileDialog() )
            {
                dlgSave.Filter = "Excel Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook (*.xls)|*.xls";
                // Excel before 2007 (version 12) opens only the older format.
                dlgSave.FilterIndex = ( m_nExcelVersion > 0 && m_nExcelVersion < 12 ) ? 2 : 1;
                // The default name is Report_ followed by today's date as year, month and day
                // digits.
                dlgSave.FileName = string.Format( "Report_{0:yyyyMMdd}", DateTime.Now );

                if ( dlgSave.ShowDialog() == DialogResult.OK )
                {
                    ExportExcel( dlgSave.FileName );
                }
            }
        }

        /// <summary>
        /// Writes the shown report to a workbook: the scale report with all its columns
        /// (ExportScaleData), the other kinds as the grid shows them.
        /// </summary>
        private void ExportExcel( string strFileName )
        {
            // Excel is started through COM interop before the try, so a failure to start it is not
            // caught by the handler below.
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbook xlWorkBook = xlApp.Workbooks.Add();

            try
            {
                // Worksheets are numbered from 1. The writers below reach the sheet only through
                // this field, which is valid only during this call.
                m_xlWorkSheet = xlWorkBook.Worksheets[1];

                DataTable dt = GetReportTable( m_curReportDataType, m_isTempReport );
                // The scale report is written from its table over the picker range. Every other
                // kind, and the scale report with no table, is written from the grid as shown.
                if ( m_curReportDataType == AppDefines.REPORT_DATA_TYPE.REPORT_SCALE && dt != null )
                {
                    ExportScaleData( dt, dtpFrom.Value, dtpTo.Value );
                }
                else
                {
                    ExportGridData();
                }

                xlWorkBook.SaveAs( strFileName );
            }
            catch ( Exception ex )
            {
                // An error is reported in a message box. The finally block still closes the
                // workbook without saving and quits Excel.
                MessageBox.Show( ex.Message, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Stop );
            }
            finally
            {
                xlWorkBook.Close( false );
                xlApp.Quit();
                m_xlWorkSheet = null;
            }
        }

        private void ExportGridData()
        {
            // Only visible columns are written, in on-screen order, so the hidden colPer never
            // appears.
            List<DataGridViewColumn> columns = grdList.Columns.Cast<DataGridViewColumn>().Where( c => c.Visible ).OrderBy( c => c.DisplayIndex ).ToList();

            for ( int c = 0; c < columns.Count; c++ )
            {
                // Headers go in row 1 and grid row r goes to sheet row r + 2. Example: grid row 0
                // in its third visible column lands in cell (2, 3).
                m_xlWorkSheet.Cells[1, c + 1] = columns[c].HeaderText;
            }

            for ( int r = 0; r < grdList.RowCount; r++ )
            {
                for ( int c = 0; c < columns.Count; c++ )
                {
                    object value = grdList.Rows[r].Cells[columns[c].Index].Value;
                    // Empty cells stay blank. Values are written as the text the grid shows,
                    // formatting included.
                    if ( value != null )
                    {
                        m_xlWorkSheet.Cells[r + 2, c + 1] = Convert.ToString( value );
                    }
                }
            }

            m_xlWorkSheet.Columns.AutoFit();
            // Only the header cells, from column 1 to the last exported column, get the light blue
            // fill.
            m_xlWorkSheet.get_Range( m_xlWorkSheet.Cells[1, 1], m_xlWorkSheet.Cells[1, columns.Count] ).Interior.Color = Color.FromArgb( 221, 235, 247 );
        }

        private void btnPrint_Click( object sender, EventArgs e )
        {
            using ( PrintPreviewDialog dlgPreview = new PrintPreviewDialog() )
            {
                // The same document is reused, and its BeginPrint resets the row position, so
                // every preview starts at the first row.
                dlgPreview.Document = GetPrintDocument();
                dlgPreview.ShowDialog();
            }
        }

        /// <summary>
        /// The shown grid as a document: the report kind and the period, the column headers, then
        /// the rows, over as many pages as they need.
        /// </summary>
        private PrintDocument GetPrintDocument()
        {
            if ( m_printDocument == null )
            {
                m_printDocument = new PrintDocument();
                m_printDocument.DocumentName = lblCurReportType.Text;
                // Without this reset, printing from the preview after it has been rendered would
                // start past the last row and print no rows.
                m_printDocument.BeginPrint += ( s, e ) => m_nPrintRow = 0;
                m_printDocument.PrintPage += new PrintPageEventHandler( this.PrintDocument_PrintPage );
            }

            return m_printDocument;
        }

        private void PrintDocument_PrintPage( object sender, PrintPageEventArgs e )
        {
            List<DataGridViewColumn> columns = grdList.Columns.Cast<DataGridViewColumn>().Where( c => c.Visible ).OrderBy( c => c.DisplayIndex ).ToList();
            Rectangle bounds = e.MarginBounds;
            // Column widths are scaled so the grid's total width fits the margin width, and the
            // Max avoids dividing by zero when no column is visible. Example: a margin of 650
            // against columns totalling 1300 px draws a 220 px column at 110.
            int nTotalWidth = Math.Max( 1, columns.Sum( c => c.Width ) );
            float y = bounds.Top;

            using ( Font fontTitle = new Font( "Arial", 12, FontStyle.Bold ) )
            using ( Font font = new Font( "Arial", 9 ) )
            using ( Font fontBold = new Font( "Arial", 9, FontStyle.Bold ) )
            {
                // Every row gets the font height plus 4 units, and that same height sets how many
                // rows fit on a page.
                float fLine = font.GetHeight( e.Graphics ) + 4;

                // The title and headers are drawn on every call, so each page repeats them before
                // its rows.
                e.Graphics.DrawString( string.Format( "{0}  {1} - {2}", lblCurReportType.Text, dtpFrom.Value.ToShortDateString(), dtpTo.Value.ToShortDateString() ), fontTitle, Brushes.Black, bounds.Left, y );
                y += fontTitle.GetHeight( e.Graphics ) + 8;

                float x = bounds.Left;
                foreach ( DataGridViewColumn column in columns )
                {
                    float fWidth = (float)bounds.Width * column.Width / nTotalWidth;
                    e.Graphics.DrawString( column.HeaderText, fontBold, Brushes.Black, new RectangleF( x, y, fWidth, fLine ) );
                    x += fWidth;
                }
                y += fLine;
                e.Graphics.DrawLine( Pens.Black, bounds.Left, y, bounds.Right, y );

                // Rows are drawn while the next one still fits above the bottom margin.
                // m_nPrintRow moves forward with each row, so the next page continues from here.
                while ( m_nPrintRow < grdList.RowCount && y + fLine <= bounds.Bottom )
                {
                    DataGridViewRow row = grdList.Rows[m_nPrintRow];
                    x = bounds.Left;
                    foreach ( DataGridViewColumn column in columns )
                    {
                        float fWidth = (float)bounds.Width * column.Width / nTotalWidth;
                        string strValue = Convert.ToString( row.Cells[column.Index].Value );
                        StringFormat format = new StringFormat();
                        // Columns that are right-aligned in the grid (count, weight, quantity,
                        // volume) are right-aligned in their print cell as well.
                        if ( column.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight )
                        {
                            format.Alignment = StringAlignment.Far;
                        }
                        e.Graphics.DrawString( strValue, font, Brushes.Black, new RectangleF( x, y, fWidth, fLine ), format );
                        x += fWidth;
                    }
                    y += fLine;
                    m_nPrintRow++;
                }
            }

            // While rows remain, the print system calls PrintPage again for another page, starting
            // at m_nPrintRow.
            e.HasMorePages = m_nPrintRow < grdList.RowCount;
        }
        #endregion
    }
}
