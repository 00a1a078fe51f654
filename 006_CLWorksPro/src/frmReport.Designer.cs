namespace CL_Works_Pro
{
    partial class frmReport
    {
        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form 디자이너에서 생성한 코드
        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblCurReportType = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlLeftNormal = new System.Windows.Forms.Panel();
            this.pnlLeftNormal_Period = new System.Windows.Forms.Panel();
            this.lblPeriod = new System.Windows.Forms.Label();
            this.lblRange = new System.Windows.Forms.Label();
            this.cboRange = new System.Windows.Forms.ComboBox();
            this.lblRangeFrom = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.lblRangeTo = new System.Windows.Forms.Label();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.lblDateDesc = new System.Windows.Forms.Label();
            this.btnResetData = new System.Windows.Forms.Button();
            this.pnlLeftNormal_Temp = new System.Windows.Forms.Panel();
            this.lblTempDescription = new System.Windows.Forms.Label();
            this.btnStoreData = new System.Windows.Forms.Button();
            this.btnDiscard = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblReportType = new System.Windows.Forms.Label();
            this.dgvDataType = new System.Windows.Forms.DataGridView();
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.pnlOptionBar = new System.Windows.Forms.Panel();
            this.chkDetailView = new System.Windows.Forms.CheckBox();
            this.chkChart = new System.Windows.Forms.CheckBox();
            this.pnlChartOption = new System.Windows.Forms.Panel();
            this.rdoChartTypeVolume = new System.Windows.Forms.RadioButton();
            this.rdoChartTypeWeight = new System.Windows.Forms.RadioButton();
            this.splitContainerCenter = new System.Windows.Forms.SplitContainer();
            this.grdList = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQTY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.chartReport = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnExcelExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(122)))), ((int)(((byte)(222)))));
            this.pnlTop.Controls.Add(this.lblCurReportType);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1000, 34);
            // 
            // lblCurReportType
            // 
            this.lblCurReportType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCurReportType.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblCurReportType.ForeColor = System.Drawing.Color.White;
            this.lblCurReportType.Name = "lblCurReportType";
            this.lblCurReportType.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblCurReportType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(1000, 626);
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer1.Panel1.Controls.Add(this.pnlLeftNormal);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainerCenter);
            this.splitContainer1.Panel2.Controls.Add(this.pnlOptionBar);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            // 
            // panel2 : report kinds
            // 
            this.panel2.Controls.Add(this.dgvDataType);
            this.panel2.Controls.Add(this.lblReportType);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(250, 250);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CL_Works_Pro.Properties.Resources.report_bt_01;
            this.pictureBox1.Location = new System.Drawing.Point(8, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabStop = false;
            // 
            // lblReportType
            // 
            this.lblReportType.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblReportType.Location = new System.Drawing.Point(46, 4);
            this.lblReportType.Name = "lblReportType";
            this.lblReportType.Size = new System.Drawing.Size(196, 32);
            this.lblReportType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dgvDataType
            // 
            this.dgvDataType.AllowUserToAddRows = false;
            this.dgvDataType.AllowUserToDeleteRows = false;
            this.dgvDataType.AllowUserToResizeRows = false;
            this.dgvDataType.BackgroundColor = System.Drawing.Color.White;
            this.dgvDataType.ColumnHeadersVisible = false;
            this.dgvDataType.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colImage,
            this.colText,
            this.colIndex});
            this.dgvDataType.Location = new System.Drawing.Point(8, 40);
            this.dgvDataType.MultiSelect = false;
            this.dgvDataType.Name = "dgvDataType";
            this.dgvDataType.ReadOnly = true;
            this.dgvDataType.RowHeadersVisible = false;
            this.dgvDataType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataType.Size = new System.Drawing.Size(234, 204);
            this.dgvDataType.SelectionChanged += new System.EventHandler(this.dgvDataType_SelectionChanged);
            // 
            // colImage
            // 
            this.colImage.DefaultCellStyle.NullValue = null;
            this.colImage.Name = "colImage";
            this.colImage.Width = 30;
            // 
            // colText
            // 
            this.colText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colText.Name = "colText";
            // 
            // colIndex
            // 
            this.colIndex.Name = "colIndex";
            this.colIndex.Visible = false;
            // 
            // panel1 : line between the kinds and the period
            // 
            this.panel1.Controls.Add(this.label8);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 6);
            // 
            // label8
            // 
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Location = new System.Drawing.Point(8, 2);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(234, 2);
            // 
            // pnlLeftNormal
            // 
            this.pnlLeftNormal.Controls.Add(this.pnlLeftNormal_Period);
            this.pnlLeftNormal.Controls.Add(this.pnlLeftNormal_Temp);
            this.pnlLeftNormal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLeftNormal.Name = "pnlLeftNormal";
            // 
            // pnlLeftNormal_Period
            // 
            this.pnlLeftNormal_Period.Controls.Add(this.lblPeriod);
            this.pnlLeftNormal_Period.Controls.Add(this.lblRange);
            this.pnlLeftNormal_Period.Controls.Add(this.cboRange);
            this.pnlLeftNormal_Period.Controls.Add(this.lblRangeFrom);
            this.pnlLeftNormal_Period.Controls.Add(this.dtpFrom);
            this.pnlLeftNormal_Period.Controls.Add(this.lblRangeTo);
            this.pnlLeftNormal_Period.Controls.Add(this.dtpTo);
            this.pnlLeftNormal_Period.Controls.Add(this.lblDateDesc);
            this.pnlLeftNormal_Period.Controls.Add(this.btnResetData);
            this.pnlLeftNormal_Period.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLeftNormal_Period.Name = "pnlLeftNormal_Period";
            // 
            // lblPeriod
            // 
            this.lblPeriod.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblPeriod.Location = new System.Drawing.Point(8, 6);
            this.lblPeriod.Name = "lblPeriod";
            this.lblPeriod.Size = new System.Drawing.Size(234, 22);
            // 
            // lblRange
            // 
            this.lblRange.Location = new System.Drawing.Point(8, 34);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(80, 22);
            this.lblRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboRange
            // 
            this.cboRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRange.Location = new System.Drawing.Point(92, 34);
            this.cboRange.Name = "cboRange";
            this.cboRange.Size = new System.Drawing.Size(150, 22);
            this.cboRange.SelectedIndexChanged += new System.EventHandler(this.cboRange_SelectedIndexChanged);
            // 
            // lblRangeFrom
            // 
            this.lblRangeFrom.Location = new System.Drawing.Point(8, 64);
            this.lblRangeFrom.Name = "lblRangeFrom";
            this.lblRangeFrom.Size = new System.Drawing.Size(80, 22);
            this.lblRangeFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(92, 64);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(150, 22);
            this.dtpFrom.ValueChanged += new System.EventHandler(this.dtpRange_ValueChanged);
            // 
            // lblRangeTo
            // 
            this.lblRangeTo.Location = new System.Drawing.Point(8, 94);
            this.lblRangeTo.Name = "lblRangeTo";
            this.lblRangeTo.Size = new System.Drawing.Size(80, 22);
            this.lblRangeTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(92, 94);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(150, 22);
            this.dtpTo.ValueChanged += new System.EventHandler(this.dtpRange_ValueChanged);
            // 
            // lblDateDesc
            // 
            this.lblDateDesc.ForeColor = System.Drawing.Color.DimGray;
            this.lblDateDesc.Location = new System.Drawing.Point(8, 124);
            this.lblDateDesc.Name = "lblDateDesc";
            this.lblDateDesc.Size = new System.Drawing.Size(234, 48);
            // 
            // btnResetData
            // 
            this.btnResetData.Location = new System.Drawing.Point(8, 180);
            this.btnResetData.Name = "btnResetData";
            this.btnResetData.Size = new System.Drawing.Size(234, 32);
            this.btnResetData.UseVisualStyleBackColor = true;
            this.btnResetData.Click += new System.EventHandler(this.btnResetData_Click);
            // 
            // pnlLeftNormal_Temp
            // 
            this.pnlLeftNormal_Temp.BackColor = System.Drawing.Color.LightPink;
            this.pnlLeftNormal_Temp.Controls.Add(this.lblTempDescription);
            this.pnlLeftNormal_Temp.Controls.Add(this.btnStoreData);
            this.pnlLeftNormal_Temp.Controls.Add(this.btnDiscard);
            this.pnlLeftNormal_Temp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLeftNormal_Temp.Name = "pnlLeftNormal_Temp";
            this.pnlLeftNormal_Temp.Visible = false;
            // 
            // lblTempDescription
            // 
            this.lblTempDescription.Location = new System.Drawing.Point(8, 6);
            this.lblTempDescription.Name = "lblTempDescription";
            this.lblTempDescription.Size = new System.Drawing.Size(234, 60);
            // 
            // btnStoreData
            // 
            this.btnStoreData.Location = new System.Drawing.Point(8, 72);
            this.btnStoreData.Name = "btnStoreData";
            this.btnStoreData.Size = new System.Drawing.Size(234, 32);
            this.btnStoreData.UseVisualStyleBackColor = true;
            this.btnStoreData.Click += new System.EventHandler(this.btnStoreData_Click);
            // 
            // btnDiscard
            // 
            this.btnDiscard.Location = new System.Drawing.Point(8, 110);
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.Size = new System.Drawing.Size(234, 32);
            this.btnDiscard.UseVisualStyleBackColor = true;
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // pnlOptionBar
            // 
            this.pnlOptionBar.Controls.Add(this.pnlChartOption);
            this.pnlOptionBar.Controls.Add(this.chkChart);
            this.pnlOptionBar.Controls.Add(this.chkDetailView);
            this.pnlOptionBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOptionBar.Name = "pnlOptionBar";
            this.pnlOptionBar.Size = new System.Drawing.Size(746, 32);
            // 
            // chkDetailView
            // 
            this.chkDetailView.Location = new System.Drawing.Point(8, 6);
            this.chkDetailView.Name = "chkDetailView";
            this.chkDetailView.Size = new System.Drawing.Size(130, 22);
            this.chkDetailView.CheckedChanged += new System.EventHandler(this.chkDetailView_CheckedChanged);
            // 
            // chkChart
            // 
            this.chkChart.Checked = true;
            this.chkChart.Location = new System.Drawing.Point(144, 6);
            this.chkChart.Name = "chkChart";
            this.chkChart.Size = new System.Drawing.Size(100, 22);
            this.chkChart.CheckedChanged += new System.EventHandler(this.chkChart_CheckedChanged);
            // 
            // pnlChartOption
            // 
            this.pnlChartOption.Controls.Add(this.rdoChartTypeVolume);
            this.pnlChartOption.Controls.Add(this.rdoChartTypeWeight);
            this.pnlChartOption.Location = new System.Drawing.Point(250, 2);
            this.pnlChartOption.Name = "pnlChartOption";
            this.pnlChartOption.Size = new System.Drawing.Size(240, 28);
            // 
            // rdoChartTypeVolume
            // 
            this.rdoChartTypeVolume.Checked = true;
            this.rdoChartTypeVolume.Location = new System.Drawing.Point(4, 4);
            this.rdoChartTypeVolume.Name = "rdoChartTypeVolume";
            this.rdoChartTypeVolume.Size = new System.Drawing.Size(110, 22);
            this.rdoChartTypeVolume.CheckedChanged += new System.EventHandler(this.rdoChartType_CheckedChanged);
            // 
            // rdoChartTypeWeight
            // 
            this.rdoChartTypeWeight.Location = new System.Drawing.Point(120, 4);
            this.rdoChartTypeWeight.Name = "rdoChartTypeWeight";
            this.rdoChartTypeWeight.Size = new System.Drawing.Size(110, 22);
            this.rdoChartTypeWeight.CheckedChanged += new System.EventHandler(this.rdoChartType_CheckedChanged);
            // 
            // splitContainerCenter
            // 
            this.splitContainerCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerCenter.Name = "splitContainerCenter";
            this.splitContainerCenter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerCenter.Size = new System.Drawing.Size(746, 546);
            this.splitContainerCenter.SplitterDistance = 300;
            this.splitContainerCenter.Panel1.Controls.Add(this.grdList);
            this.splitContainerCenter.Panel2.Controls.Add(this.pnlChart);
            // 
            // grdList
            // 
            this.grdList.AllowUserToAddRows = false;
            this.grdList.AllowUserToDeleteRows = false;
            this.grdList.AllowUserToResizeRows = false;
            this.grdList.BackgroundColor = System.Drawing.Color.White;
            this.grdList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colItem,
            this.colCount,
            this.colWeight,
            this.colQTY,
            this.colPer,
            this.colVolume});
            this.grdList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdList.Name = "grdList";
            this.grdList.ReadOnly = true;
            this.grdList.RowHeadersVisible = false;
            this.grdList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // colName
            // 
            this.colName.Name = "colName";
            this.colName.Width = 220;
            // 
            // colItem
            // 
            this.colItem.Name = "colItem";
            this.colItem.Width = 110;
            // 
            // colCount
            // 
            this.colCount.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colCount.Name = "colCount";
            // 
            // colWeight
            // 
            this.colWeight.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colWeight.Name = "colWeight";
            // 
            // colQTY
            // 
            this.colQTY.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colQTY.Name = "colQTY";
            // 
            // colPer
            // 
            this.colPer.Name = "colPer";
            this.colPer.Visible = false;
            // 
            // colVolume
            // 
            this.colVolume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVolume.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colVolume.Name = "colVolume";
            // 
            // pnlChart
            // 
            this.pnlChart.Controls.Add(this.chartReport);
            this.pnlChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChart.Name = "pnlChart";
            // 
            // chartReport
            // 
            this.chartReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartReport.Name = "chartReport";
            this.chartReport.Series.Add("Series1");
            // 
            // panel3 : the bottom bar
            // 
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(746, 44);
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnPrint);
            this.panel5.Controls.Add(this.btnExcelExport);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(330, 44);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(4, 6);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(150, 32);
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnExcelExport
            // 
            this.btnExcelExport.Location = new System.Drawing.Point(160, 6);
            this.btnExcelExport.Name = "btnExcelExport";
            this.btnExcelExport.Size = new System.Drawing.Size(160, 32);
            this.btnExcelExport.UseVisualStyleBackColor = true;
            this.btnExcelExport.Click += new System.EventHandler(this.btnExcelExport_Click);
            // 
            // frmReport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1000, 660);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.pnlTop);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmReport";
            this.Text = "Report";
            this.TopLevel = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
