/*
 * A settings page for shared application values: it copies the current AppInformation values into
 * combo boxes and check boxes, shows sample date and time text, and writes the edited values back
 * to AppInformation when the host asks it to save. The constructor builds the controls, fills them
 * through Initialization, and then applies captions. Initialization ends with SetEnableControl,
 * which shows or locks controls for some country codes. Later, OnCallFunctions with Save runs
 * ProcSaveGeneralSetting. The event handlers only refresh the sample labels or switch the
 * nutrition decimal control on or off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AlteVik;
using ExcelManager;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
	/// <summary>
	/// The host drives this form through IDataTransaction. Only the Save function code does any
	/// work, and the other interface members return fixed results.
	/// </summary>
	public class frmConfigGeneral : System.Windows.Forms.Form, AppDefines.IDataTransaction
	{
        #region Designer variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblPriceDecimal;
		private System.Windows.Forms.Label lblWeightDecimal;
		private System.Windows.Forms.Label lblNutriDecimal;
		private System.Windows.Forms.Label lblDateFormat;
		private System.Windows.Forms.Label lblIngredientSize;
		private System.Windows.Forms.ComboBox cmbPriceDecimal;
		private System.Windows.Forms.ComboBox cmbWeightDecimal;
		private System.Windows.Forms.ComboBox cmbNutriDecimal;
		private System.Windows.Forms.ComboBox cmbIngredientSize;
		private System.Windows.Forms.Label lblTimeFormat;
		private System.Windows.Forms.ComboBox cmbTimeFormat;
		private System.Windows.Forms.Label lblExamTime;
		private System.Windows.Forms.GroupBox grpGeneral;
		private System.Windows.Forms.GroupBox grpDateTimePattern;
		private System.Windows.Forms.ComboBox cmbDateFormat;
		private System.Windows.Forms.Label lblExamDate;
		private System.Windows.Forms.Label lblPLUNameSize;
		private System.Windows.Forms.ComboBox cmbPLUNameSize;
        private System.Windows.Forms.CheckBox checkUseDecimalPriceOnExcelImport;
        private System.Windows.Forms.CheckBox chkApplyEURegulation;
        private System.Windows.Forms.CheckBox chkUseOz;
        private GroupBox grpCommCL8000;
        private Label lblAmountData;
        private ComboBox cmbSendCount;
        #endregion

        #region Constructor & Destructor
        public frmConfigGeneral()
		{
			InitializeComponent();

			// This must run after InitializeComponent, because it sets values on controls that
			// InitializeComponent creates.
			Initialization();
			LoadCaption();
			if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.BA
				|| AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.SV)
			{
				// RTL runs last, so it applies to controls that already hold their loaded
				// captions.
				AppFunctions.SetRTLToAllControl(Controls);
			}
        }

        #endregion

        #region Initialize Function
        // Initialize Function
        private void Initialization()
		{
			// Set commom value to all control.
			cmbPriceDecimal.Text = AppInformation.AppPriceDecimal.ToString();
			// Setting Text on a DropDownList combo selects the item whose text matches exactly. If
			// a stored value is not in the designer list (for example, a weight decimal of 6), no
			// item is selected. The text then stays empty, and Save will fail later when it
			// converts that text.
			cmbWeightDecimal.Text = AppInformation.AppWeightDecimal.ToString();
			cmbNutriDecimal.Text = AppInformation.AppNutritionDecimal.ToString();
			cmbIngredientSize.Text = AppInformation.AppIngredientSize.ToString();
            cmbPLUNameSize.Text = AppInformation.AppPLUNameSize.ToString();
			checkUseDecimalPriceOnExcelImport.Checked = AppInformation.AppUseDecimalPointOnImport == 1;
            // If the stored value is 1, CheckedChanged fires here and disables the nutrition
            // decimal controls, even though the box is hidden for every country except CZ.
            chkApplyEURegulation.Checked = AppInformation.AppApplyEURegulation == 1;
            // Both optional check boxes start hidden. SetEnableControl at the end of this method
            // shows them again for the matching countries.
            chkApplyEURegulation.Visible = false;
            chkUseOz.Checked = AppInformation.AppUseOzUnitFixedWeight == 1;
            chkUseOz.Location = new Point(25, 141);
            chkUseOz.Visible = false;

            cmbDateFormat.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "DATEFORMAT_SHORT", "ShortDate Format"));
			cmbDateFormat.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "DATEFORMAT_LONG", "LongDate Format"));
            // The enum value is used as an item index, so the items must be added in this order:
            // short = 0, long = 1. A stored value outside 0..1 throws here. Setting Text also
            // raises SelectedIndexChanged, which already updates lblExamDate before the explicit
            // update below.
            cmbDateFormat.Text = cmbDateFormat.Items[(int)AppInformation.AppDateFormat].ToString();

            cmbTimeFormat.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "TIMEFORMAT_SHORT", "ShortTime Format"));
			cmbTimeFormat.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "TIMEFORMAT_LONG", "LongTime Format"));
			cmbTimeFormat.Text = cmbTimeFormat.Items[(int)AppInformation.AppTimeFormat].ToString();

            cmbSendCount.SelectedIndex = AppInformation.AppSendCountTypeCL8000;

            string strPattern = string.Empty;
			System.DateTime tmNow = System.DateTime.Now;

			strPattern = AppDateTimeFormat.GetDatePattern(AppInformation.AppDateFormat);
			lblExamDate.Text = tmNow.ToString(strPattern);

			strPattern = AppDateTimeFormat.GetTimePattern(AppInformation.AppTimeFormat);
			lblExamTime.Text = tmNow.ToString(strPattern);

			SetEnableControl(AppInformation.AppCountryCode);
		}

        /// <summary>
        /// PE and VE show the oz check box and lock the nutrition decimal combo. CZ shows the EU
        /// regulation check box. Any other country code leaves the controls as Initialization set
        /// them.
        /// </summary>
        private void SetEnableControl(AppDefines.AppCountryCodeName appCountryCodeName)
        {
            switch (appCountryCodeName)
            {
                case AppDefines.AppCountryCodeName.PE:
                    chkUseOz.Visible = true;
                    cmbNutriDecimal.Enabled = false;
                    break;
                case AppDefines.AppCountryCodeName.CZ:
                    chkApplyEURegulation.Visible = true;
                    break;
                case AppDefines.AppCountryCodeName.VE:
                    chkUseOz.Visible = true;
                    cmbNutriDecimal.Enabled = false;
                    break;

            }
        }
        #endregion
        #region Implementations of IDataTransam interface
        // Implementations of IDataTransam interface
        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
		{
			// Any function code other than Save returns false without touching the settings.
			bool bReturn = false;

			if(functions == AppDefines.AppFuncCode.Save)
			{
				bReturn = ProcSaveGeneralSetting();
			}			
			return bReturn;
		}

		public bool SendDataToMain(AppDefines.AppFuncCode functions)
		{
			// Always reports success; this form sends nothing to the main window.
			return true;
		}

        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
        }
        #endregion

        public void LoadCaption()
		{
			// Load caption..
			grpGeneral.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "GENERAL", "General");
			lblPriceDecimal.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "PRICE_DEC_POINT", "Price Decimal Point:");
			lblWeightDecimal.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "WEIGHT_DEC_POINT", "Weight Decimal Point:");
			lblNutriDecimal.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "NUTRI_DEC_POINT", "Nutrition Decimal Point:");
			lblIngredientSize.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "ING_SIZE", "Ingredient Size:");
			grpDateTimePattern.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "DATETIME_PATTERN", "Date/Time Pattern"); 
			lblDateFormat.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "DATE_FORMAT", "Date Format:");
			lblTimeFormat.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "TIME_FORMAT", "Time Format:");
            grpCommCL8000.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "CL8000_COMM", "CL8000 Communication");
            lblAmountData.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, "AMOUNT_OF_DATA_CL8000", "Amount of data simultaneously");

            AppFunctions.SetCaption(AppDefines.AppCaptionCategory.GeneralSetForm, this);
		}

        #region Implementations of IOtherFunctions interface
        public bool ConfirmCloseForm()
		{
			// Always true, so this page never blocks closing, even when edits are unsaved.
			return true;
		}
        #endregion

        #region Implementation of Saving
        // Implementation of Saving
        private bool ProcSaveGeneralSetting()
		{
			bool bReturn = true;

			// All values are assigned inside one try block. If a later conversion throws, the
			// settings assigned before it have already been written to AppInformation.
			try
			{
				// Convert.ToInt32 throws FormatException on empty text, which is what a combo with
				// no selected item returns. The catch below turns that into a warning.
				AppInformation.AppPriceDecimal = Convert.ToInt32(cmbPriceDecimal.Text);
				AppInformation.AppWeightDecimal = Convert.ToInt32(cmbWeightDecimal.Text);
				AppInformation.AppNutritionDecimal = Convert.ToInt32(cmbNutriDecimal.Text);
				AppInformation.AppIngredientSize = Convert.ToInt32(cmbIngredientSize.Text);
                AppInformation.AppPLUNameSize = Convert.ToInt32(cmbPLUNameSize.Text);
				AppInformation.AppUseDecimalPointOnImport = checkUseDecimalPriceOnExcelImport.Checked ? 1:0;
                AppInformation.AppApplyEURegulation = chkApplyEURegulation.Checked ? 1 : 0;
                AppInformation.AppUseOzUnitFixedWeight = chkUseOz.Checked ? 1 : 0;
                // This relies on the same item order as Initialization, so index 0 maps to the
                // first DatePattern value.
                AppInformation.AppDateFormat = (AppDateTimeFormat.DatePattern)cmbDateFormat.SelectedIndex;
				AppInformation.AppTimeFormat = (AppDateTimeFormat.TimePattern)cmbTimeFormat.SelectedIndex;
                AppInformation.AppSendCountTypeCL8000 = cmbSendCount.SelectedIndex;
            }
            catch (Exception error)
			{
				MessageBox.Show(error.Message,"CL-Works Pro",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				// Returning false lets the caller of OnCallFunctions see that the save failed
				// after the warning was shown.
				bReturn = false;
			}

			return bReturn;
		}
        #endregion

        #region '-- Event handling --'

        private void cmbDateFormat_SelectedIndexChanged(object sender, EventArgs e)
		{			
			string strPattern = string.Empty;
			System.DateTime tmNow = System.DateTime.Now;
			// The sample uses the current clock, so the same pattern shows a different text each
			// time the selection changes.
			strPattern = AppDateTimeFormat.GetDatePattern((AppDateTimeFormat.DatePattern)cmbDateFormat.SelectedIndex);
			lblExamDate.Text = tmNow.ToString(strPattern);
		}

		private void cmbTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			string strPattern = string.Empty;
			System.DateTime tmNow = System.DateTime.Now;
			strPattern = AppDateTimeFormat.GetTimePattern((AppDateTimeFormat.TimePattern)cmbTimeFormat.SelectedIndex);
			lblExamTime.Text = tmNow.ToString(strPattern);
		}

        /// <summary>
        /// Several combo boxes have their SelectedValueChanged event wired to this handler, which
        /// does nothing.
        /// </summary>
        private void OncmbDateValueValueChanged(object sender, EventArgs e)
        {
            
        }

        private void chkApplyEURegulation_CheckedChanged(object sender, EventArgs e)
        {
            SetEableNutritionDecimalPoint(sender, e);
        }

        /// <summary>
        /// The check box state drives both the label and the combo: checked disables them,
        /// unchecked enables them. Unchecking re-enables the combo even for PE or VE, where
        /// SetEnableControl had disabled it.
        /// </summary>
        private void SetEableNutritionDecimalPoint(object sender, EventArgs e)
        {
            if ((sender as CheckBox).Checked)
            {
                lblNutriDecimal.Enabled = false;
                cmbNutriDecimal.Enabled = false;
            }
            else
            {
                lblNutriDecimal.Enabled = true;
                cmbNutriDecimal.Enabled = true;
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Components are released only during an explicit dispose, not during finalization.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
        }

        /// <summary>
        /// The item lists here set the only values a user can pick: decimals 0..5, ingredient size
        /// 510, 1022 or 1300, PLU name size 40 or 55, and send count 100, 10 or 1. Changing these
        /// lists changes what Initialization can select and what Save can store.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPriceDecimal = new System.Windows.Forms.Label();
            this.lblWeightDecimal = new System.Windows.Forms.Label();
            this.lblNutriDecimal = new System.Windows.Forms.Label();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.lblIngredientSize = new System.Windows.Forms.Label();
            this.cmbPriceDecimal = new System.Windows.Forms.ComboBox();
            this.cmbWeightDecimal = new System.Windows.Forms.ComboBox();
            this.cmbNutriDecimal = new System.Windows.Forms.ComboBox();
            this.cmbIngredientSize = new System.Windows.Forms.ComboBox();
            this.lblTimeFormat = new System.Windows.Forms.Label();
            this.cmbTimeFormat = new System.Windows.Forms.ComboBox();
            this.lblExamTime = new System.Windows.Forms.Label();
            this.grpGeneral = new System.Windows.Forms.GroupBox();
            this.chkUseOz = new System.Windows.Forms.CheckBox();
            this.chkApplyEURegulation = new System.Windows.Forms.CheckBox();
            this.checkUseDecimalPriceOnExcelImport = new System.Windows.Forms.CheckBox();
            this.lblPLUNameSize = new System.Windows.Forms.Label();
            this.cmbPLUNameSize = new System.Windows.Forms.ComboBox();
            this.grpDateTimePattern = new System.Windows.Forms.GroupBox();
            this.cmbDateFormat = new System.Windows.Forms.ComboBox();
            this.lblExamDate = new System.Windows.Forms.Label();
            this.grpCommCL8000 = new System.Windows.Forms.GroupBox();
            this.lblAmountData = new System.Windows.Forms.Label();
            this.cmbSendCount = new System.Windows.Forms.ComboBox();
            this.grpGeneral.SuspendLayout();
            this.grpDateTimePattern.SuspendLayout();
            this.grpCommCL8000.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPriceDecimal
            // 
            this.lblPriceDecimal.Location = new System.Drawing.Point(23, 26);
            this.lblPriceDecimal.Name = "lblPriceDecimal";
            this.lblPriceDecimal.Size = new System.Drawing.Size(162, 20);
            this.lblPriceDecimal.TabIndex = 0;
            this.lblPriceDecimal.Text = "Price Decimal Point";
            this.lblPriceDecimal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWeightDecimal
            // 
            this.lblWeightDecimal.Location = new System.Drawing.Point(23, 55);
            this.lblWeightDecimal.Name = "lblWeightDecimal";
            this.lblWeightDecimal.Size = new System.Drawing.Size(162, 20);
            this.lblWeightDecimal.TabIndex = 2;
            this.lblWeightDecimal.Text = "Weight Decimal Point";
            this.lblWeightDecimal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNutriDecimal
            // 
            this.lblNutriDecimal.Location = new System.Drawing.Point(23, 84);
            this.lblNutriDecimal.Name = "lblNutriDecimal";
            this.lblNutriDecimal.Size = new System.Drawing.Size(162, 20);
            this.lblNutriDecimal.TabIndex = 4;
            this.lblNutriDecimal.Text = "Nutrition Decimal Point";
            this.lblNutriDecimal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.Location = new System.Drawing.Point(23, 27);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(162, 20);
            this.lblDateFormat.TabIndex = 0;
            this.lblDateFormat.Text = "Date Format";
            this.lblDateFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIngredientSize
            // 
            this.lblIngredientSize.Location = new System.Drawing.Point(308, 55);
            this.lblIngredientSize.Name = "lblIngredientSize";
            this.lblIngredientSize.Size = new System.Drawing.Size(162, 20);
            this.lblIngredientSize.TabIndex = 6;
            this.lblIngredientSize.Text = "Ingredient Size";
            this.lblIngredientSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbPriceDecimal
            // 
            this.cmbPriceDecimal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPriceDecimal.FormattingEnabled = true;
            this.cmbPriceDecimal.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cmbPriceDecimal.Location = new System.Drawing.Point(191, 26);
            this.cmbPriceDecimal.Name = "cmbPriceDecimal";
            this.cmbPriceDecimal.Size = new System.Drawing.Size(86, 20);
            this.cmbPriceDecimal.TabIndex = 1;
            this.cmbPriceDecimal.SelectedValueChanged += new System.EventHandler(this.OncmbDateValueValueChanged);
            // 
            // cmbWeightDecimal
            // 
            this.cmbWeightDecimal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeightDecimal.FormattingEnabled = true;
            this.cmbWeightDecimal.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cmbWeightDecimal.Location = new System.Drawing.Point(191, 55);
            this.cmbWeightDecimal.Name = "cmbWeightDecimal";
            this.cmbWeightDecimal.Size = new System.Drawing.Size(86, 20);
            this.cmbWeightDecimal.TabIndex = 3;
            this.cmbWeightDecimal.SelectedValueChanged += new System.EventHandler(this.OncmbDateValueValueChanged);
            // 
            // cmbNutriDecimal
            // 
            this.cmbNutriDecimal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNutriDecimal.FormattingEnabled = true;
            this.cmbNutriDecimal.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cmbNutriDecimal.Location = new System.Drawing.Point(191, 84);
            this.cmbNutriDecimal.Name = "cmbNutriDecimal";
            this.cmbNutriDecimal.Size = new System.Drawing.Size(86, 20);
            this.cmbNutriDecimal.TabIndex = 5;
            this.cmbNutriDecimal.SelectedValueChanged += new System.EventHandler(this.OncmbDateValueValueChanged);
            // 
            // cmbIngredientSize
            // 
            this.cmbIngredientSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIngredientSize.FormattingEnabled = true;
            this.cmbIngredientSize.Items.AddRange(new object[] {
            "510",
            "1022",
            "1300"});
            this.cmbIngredientSize.Location = new System.Drawing.Point(476, 55);
            this.cmbIngredientSize.Name = "cmbIngredientSize";
            this.cmbIngredientSize.Size = new System.Drawing.Size(86, 20);
            this.cmbIngredientSize.TabIndex = 7;
            this.cmbIngredientSize.SelectedValueChanged += new System.EventHandler(this.OncmbDateValueValueChanged);
            // 
            // lblTimeFormat
            // 
            this.lblTimeFormat.Location = new System.Drawing.Point(23, 56);
            this.lblTimeFormat.Name = "lblTimeFormat";
            this.lblTimeFormat.Size = new System.Drawing.Size(162, 20);
            this.lblTimeFormat.TabIndex = 2;
            this.lblTimeFormat.Text = "Time Format";
            this.lblTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbTimeFormat
            // 
            this.cmbTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeFormat.FormattingEnabled = true;
            this.cmbTimeFormat.Location = new System.Drawing.Point(191, 56);
            this.cmbTimeFormat.Name = "cmbTimeFormat";
            this.cmbTimeFormat.Size = new System.Drawing.Size(192, 20);
            this.cmbTimeFormat.TabIndex = 3;
            this.cmbTimeFormat.SelectedIndexChanged += new System.EventHandler(this.cmbTimeFormat_SelectedIndexChanged);
            this.cmbTimeFormat.SelectedValueChanged += new System.EventHandler(this.OncmbDateValueValueChanged);
            // 
            // lblExamTime
            // 
            this.lblExamTime.AutoSize = true;
            this.lblExamTime.Location = new System.Drawing.Point(387, 60);
            this.lblExamTime.Name = "lblExamTime";
            this.lblExamTime.Size = new System.Drawing.Size(59, 12);
            this.lblExamTime.TabIndex = 3;
            this.lblExamTime.Text = "(10:10:10)";
            // 
            // grpGeneral
            // 
            this.grpGeneral.Controls.Add(this.chkUseOz);
            this.grpGeneral.Controls.Add(this.chkApplyEURegulation);
            this.grpGeneral.Controls.Add(this.checkUseDecimalPriceOnExcelImport);
            this.grpGeneral.Controls.Add(this.lblPLUNameSize);
            this.grpGeneral.Controls.Add(this.cmbPLUNameSize);
            this.grpGeneral.Controls.Add(this.lblNutriDecimal);
            this.grpGeneral.Controls.Add(this.lblPriceDecimal);
            this.grpGeneral.Controls.Add(this.lblWeightDecimal);
            this.grpGeneral.Controls.Add(this.lblIngredientSize);
            this.grpGeneral.Controls.Add(this.cmbPriceDecimal);
            this.grpGeneral.Controls.Add(this.cmbIngredientSize);
            this.grpGeneral.Controls.Add(this.cmbWeightDecimal);
            this.grpGeneral.Controls.Add(this.cmbNutriDecimal);
            this.grpGeneral.Location = new System.Drawing.Point(12, 12);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.Size = new System.Drawing.Size(589, 184);
            this.grpGeneral.TabIndex = 0;
            this.grpGeneral.TabStop = false;
            this.grpGeneral.Text = "General";
            // 
            // chkUseOz
            // 
            this.chkUseOz.AutoSize = true;
            this.chkUseOz.Location = new System.Drawing.Point(25, 141);
            this.chkUseOz.Name = "chkUseOz";
            this.chkUseOz.Size = new System.Drawing.Size(174, 16);
            this.chkUseOz.TabIndex = 12;
            this.chkUseOz.Text = "Use oz unit at fixed weight";
            this.chkUseOz.UseVisualStyleBackColor = true;
            // 
            // chkApplyEURegulation
            // 
            this.chkApplyEURegulation.AutoSize = true;
            this.chkApplyEURegulation.Location = new System.Drawing.Point(341, 119);
            this.chkApplyEURegulation.Name = "chkApplyEURegulation";
            this.chkApplyEURegulation.Size = new System.Drawing.Size(203, 16);
            this.chkApplyEURegulation.TabIndex = 11;
            this.chkApplyEURegulation.Text = "Apply EU Regulation of Nutrition";
            this.chkApplyEURegulation.UseVisualStyleBackColor = true;
            this.chkApplyEURegulation.CheckedChanged += new System.EventHandler(this.chkApplyEURegulation_CheckedChanged);
            // 
            // checkUseDecimalPriceOnExcelImport
            // 
            this.checkUseDecimalPriceOnExcelImport.AutoSize = true;
            this.checkUseDecimalPriceOnExcelImport.Location = new System.Drawing.Point(25, 119);
            this.checkUseDecimalPriceOnExcelImport.Name = "checkUseDecimalPriceOnExcelImport";
            this.checkUseDecimalPriceOnExcelImport.Size = new System.Drawing.Size(310, 16);
            this.checkUseDecimalPriceOnExcelImport.TabIndex = 10;
            this.checkUseDecimalPriceOnExcelImport.Text = "Use Decimal Price/Weight on Excel Import for PLU";
            this.checkUseDecimalPriceOnExcelImport.UseVisualStyleBackColor = true;
            // 
            // lblPLUNameSize
            // 
            this.lblPLUNameSize.Location = new System.Drawing.Point(308, 26);
            this.lblPLUNameSize.Name = "lblPLUNameSize";
            this.lblPLUNameSize.Size = new System.Drawing.Size(162, 20);
            this.lblPLUNameSize.TabIndex = 8;
            this.lblPLUNameSize.Text = "PLU Name Size";
            this.lblPLUNameSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbPLUNameSize
            // 
            this.cmbPLUNameSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPLUNameSize.FormattingEnabled = true;
            this.cmbPLUNameSize.Items.AddRange(new object[] {
            "40",
            "55"});
            this.cmbPLUNameSize.Location = new System.Drawing.Point(476, 26);
            this.cmbPLUNameSize.Name = "cmbPLUNameSize";
            this.cmbPLUNameSize.Size = new System.Drawing.Size(86, 20);
            this.cmbPLUNameSize.TabIndex = 9;
            // 
            // grpDateTimePattern
            // 
            this.grpDateTimePattern.Controls.Add(this.lblDateFormat);
            this.grpDateTimePattern.Controls.Add(this.lblTimeFormat);
            this.grpDateTimePattern.Controls.Add(this.lblExamTime);
            this.grpDateTimePattern.Controls.Add(this.cmbDateFormat);
            this.grpDateTimePattern.Controls.Add(this.lblExamDate);
            this.grpDateTimePattern.Controls.Add(this.cmbTimeFormat);
            this.grpDateTimePattern.Location = new System.Drawing.Point(12, 202);
            this.grpDateTimePattern.Name = "grpDateTimePattern";
            this.grpDateTimePattern.Size = new System.Drawing.Size(589, 92);
            this.grpDateTimePattern.TabIndex = 1;
            this.grpDateTimePattern.TabStop = false;
            this.grpDateTimePattern.Text = "Date/Time Pattern";
            // 
            // cmbDateFormat
            // 
            this.cmbDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateFormat.FormattingEnabled = true;
            this.cmbDateFormat.Location = new System.Drawing.Point(191, 26);
            this.cmbDateFormat.Name = "cmbDateFormat";
            this.cmbDateFormat.Size = new System.Drawing.Size(192, 20);
            this.cmbDateFormat.TabIndex = 1;
            this.cmbDateFormat.SelectedIndexChanged += new System.EventHandler(this.cmbDateFormat_SelectedIndexChanged);
            this.cmbDateFormat.SelectedValueChanged += new System.EventHandler(this.OncmbDateValueValueChanged);
            // 
            // lblExamDate
            // 
            this.lblExamDate.AutoSize = true;
            this.lblExamDate.Location = new System.Drawing.Point(387, 30);
            this.lblExamDate.Name = "lblExamDate";
            this.lblExamDate.Size = new System.Drawing.Size(75, 12);
            this.lblExamDate.TabIndex = 3;
            this.lblExamDate.Text = "(2003-01-01)";
            // 
            // grpCommCL8000
            // 
            this.grpCommCL8000.Controls.Add(this.lblAmountData);
            this.grpCommCL8000.Controls.Add(this.cmbSendCount);
            this.grpCommCL8000.Location = new System.Drawing.Point(13, 300);
            this.grpCommCL8000.Name = "grpCommCL8000";
            this.grpCommCL8000.Size = new System.Drawing.Size(589, 67);
            this.grpCommCL8000.TabIndex = 4;
            this.grpCommCL8000.TabStop = false;
            this.grpCommCL8000.Text = "CL8000 Communication";
            // 
            // lblAmountData
            // 
            this.lblAmountData.Location = new System.Drawing.Point(22, 16);
            this.lblAmountData.Name = "lblAmountData";
            this.lblAmountData.Size = new System.Drawing.Size(162, 38);
            this.lblAmountData.TabIndex = 4;
            this.lblAmountData.Text = "Amount of data Simultaneously";
            this.lblAmountData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSendCount
            // 
            this.cmbSendCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSendCount.FormattingEnabled = true;
            this.cmbSendCount.Items.AddRange(new object[] {
            "100",
            "10",
            "1"});
            this.cmbSendCount.Location = new System.Drawing.Point(190, 26);
            this.cmbSendCount.Name = "cmbSendCount";
            this.cmbSendCount.Size = new System.Drawing.Size(192, 20);
            this.cmbSendCount.TabIndex = 4;
            // 
            // frmConfigGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(614, 415);
            this.Controls.Add(this.grpCommCL8000);
            this.Controls.Add(this.grpDateTimePattern);
            this.Controls.Add(this.grpGeneral);
            this.Name = "frmConfigGeneral";
            this.Text = "frmConfigGeneral";
            this.grpGeneral.ResumeLayout(false);
            this.grpGeneral.PerformLayout();
            this.grpDateTimePattern.ResumeLayout(false);
            this.grpDateTimePattern.PerformLayout();
            this.grpCommCL8000.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
