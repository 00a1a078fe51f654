/*
 * Lets the user tick which report categories to upload from the scale and whether to delete the
 * scale's report data afterwards. On construction, seven category captions go into a checked list,
 * and each check state plus the delete option is restored from the application's INI file under
 * section REPORT. Pressing OK with at least one category checked keeps the OK result and writes
 * the states back; with none checked, the dialog stays open. The caller then uses
 * GetSelectReportType, which turns checked list positions into REPORT_DATA_TYPE values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro.SubForms.ReportForms
{
    /// <summary>
    /// Report type form
    /// </summary>
    public class frmReportType : Form
    {
        /// <summary>
        /// Six is the position of the seventh item added in InitControls, the tax rate entry.
        /// </summary>
        const int ReportTypeTax = 6;

        /// <summary>
        /// Class constructor
        /// </summary>
        public frmReportType()
        {
            // InitControls fills the list with captions itself; LoadCaption then sets only the
            // form, label, check box and button texts.
            InitializeComponent();
            InitControls();
            LoadCaption();
        }

        /// <summary>
        /// Initialize UI
        /// </summary>
        private void InitControls()
        {
            // The order of these Add calls fixes each item's index, which is both the number in
            // its INI key and the REPORT_DATA_TYPE it maps to.
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_SCALE", "Scale"));
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_PLU", "PLU"));
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_GROUP", "Group"));
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_DEPARTMENT", "Department"));
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_HOURLY", "Hourly"));
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_CLERK", "Clerk"));
            lstReportType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "MENU_TAXRATE", "Taxrate"));

            int reportType = 0;
            for (int i = 0; i < lstReportType.Items.Count; i++)
            {
                // When no value is stored, the passed "1" is used, so a first run shows every
                // category checked. Convert.ToBoolean gives true for any nonzero int, so a stored
                // 0 unchecks the item.
                reportType = WinAPI.GetInIIntValue("REPORT", "REPORT_MENU_CHECK" + i, "1", AppPath.AppConfigFilePath);
                lstReportType.SetItemChecked(i, System.Convert.ToBoolean(reportType));
            }
            // The delete option is read the same way and also starts checked when no value is
            // stored.
            reportType = WinAPI.GetInIIntValue("REPORT", "REPORT_CLEAR_CHECK", "1", AppPath.AppConfigFilePath);
            chkScaleDelete.Checked = System.Convert.ToBoolean(reportType);
        }

        /// <summary>
        /// Load UI string
        /// </summary>
        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "UPLOAD_REPORT", "Upload Report");
            this.lblDescription.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "REPORT_UPLOAD_DESC", "Select the report category from the scale, then press [OK] button.");
            this.chkScaleDelete.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "SCALE_DELETE", "Delete the report data from the scale after success exporting the report.");
            this.btnOK.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "OK", "OK");
            this.btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "CANCEL", "Cancel");
        }

        /// <summary>
        /// Get the report type selected by user on the form
        /// </summary>
        /// <returns>Report data type array</returns>
        public AppDefines.REPORT_DATA_TYPE[] GetSelectReportType()
        {
            // Returns null, not an empty array, when nothing is checked.
            if (lstReportType.CheckedItems.Count <= 0)
            {
                return null;
            }

            // The array gets one extra slot when the delete box is checked, and the final entry is
            // REPORT_DATA_TYPE.REPORT_DELETE.
            int reportDataSize = lstReportType.CheckedItems.Count;

            if (this.chkScaleDelete.Checked)
            {
                reportDataSize++;
            }

            AppDefines.REPORT_DATA_TYPE[] retuenData = new AppDefines.REPORT_DATA_TYPE[reportDataSize];

            int itemIndex = 0;
            // CheckedItems follows list order, so the result is sorted by category. Example: with
            // PLU and Hourly checked and delete on, the array has size 3 and holds the values 1, 4
            // and REPORT_DELETE.
            foreach (object checkedItem in lstReportType.CheckedItems)
            {
                // IndexOf maps the caption back to its position, and the cast relies on
                // REPORT_DATA_TYPE numbering these categories in the same order.
                retuenData[itemIndex++] = (AppDefines.REPORT_DATA_TYPE)(lstReportType.Items.IndexOf(checkedItem));
            }

            if (this.chkScaleDelete.Checked)
            {
                retuenData[itemIndex] = AppDefines.REPORT_DATA_TYPE.REPORT_DELETE;
            }

            return retuenData;
        }

        #region event handler
        /// <summary>
        /// Event handler of OK button's Click event 
        /// </summary>
        /// <param name="sender">Event fired object</param>
        /// <param name="e">Event data</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int selectCount = 0;
            foreach (object checkedItem in lstReportType.CheckedItems)
            {
                selectCount++;
            }

            if (selectCount == 0)
            {
                // btnOK carries DialogResult.OK from the designer, and WinForms assigns it to the
                // form before raising Click, so setting None here keeps the dialog open.
                this.DialogResult = DialogResult.None;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                // Settings are saved only on a valid OK; Cancel leaves the INI file as it was.
                WriteReportTypeSetting();
            }
        }

        /// <summary>
        /// Save the state of report selection
        /// </summary>
        private void WriteReportTypeSetting()
        {
            for (int i = 0; i < lstReportType.Items.Count; i++)
            {
                // Convert.ToInt32 turns the check state into 1 or 0, the same form InitControls
                // reads back.
                WinAPI.SetInIValue("REPORT", "REPORT_MENU_CHECK" + i,
                    Convert.ToInt32(lstReportType.GetItemChecked(i)).ToString(),
                    AppPath.AppConfigFilePath);
            }

            WinAPI.SetInIValue("REPORT", "REPORT_CLEAR_CHECK", Convert.ToInt32(chkScaleDelete.Checked).ToString(), AppPath.AppConfigFilePath);
        }

        /// <summary>
        /// Event handler of List view's SelectedValueChanged event 
        /// </summary>
        /// <param name="sender">Event fired object</param>
        /// <param name="e">Event data</param>
        private void lstReportType_SelectedValueChanged(object sender, EventArgs e)
        {
            // Runs when the list selection changes and enables OK only while at least one item is
            // checked at that moment. The designer leaves OK enabled at the start.
            if (lstReportType.CheckedItems.Count == 0)
            {
                this.btnOK.Enabled = false;
            }
            else
            {
                this.btnOK.Enabled = true;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckedListBox lstReportType;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkScaleDelete;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.lstReportType = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chkScaleDelete = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lstReportType
            // 
            this.lstReportType.CheckOnClick = true;
            this.lstReportType.Font = new System.Drawing.Font("맑은 고딕", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lstReportType.FormattingEnabled = true;
            this.lstReportType.Location = new System.Drawing.Point(12, 72);
            this.lstReportType.Name = "lstReportType";
            this.lstReportType.Size = new System.Drawing.Size(370, 202);
            this.lstReportType.TabIndex = 1;
            this.lstReportType.SelectedValueChanged += new System.EventHandler(this.lstReportType_SelectedValueChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(154, 366);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(111, 29);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(271, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(111, 29);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(12, 18);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(360, 40);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Select the report category from the scale, then press [OK] button.";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightPink;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.chkScaleDelete);
            this.panel1.Location = new System.Drawing.Point(13, 285);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(369, 58);
            this.panel1.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CL_Works_Pro.Properties.Resources.report_bt_01;
            this.pictureBox1.Location = new System.Drawing.Point(13, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(41, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // chkScaleDelete
            // 
            this.chkScaleDelete.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkScaleDelete.Location = new System.Drawing.Point(66, 11);
            this.chkScaleDelete.Name = "chkScaleDelete";
            this.chkScaleDelete.Size = new System.Drawing.Size(294, 40);
            this.chkScaleDelete.TabIndex = 0;
            this.chkScaleDelete.Text = "Delete the report data from the scale after success exporting the report.";
            this.chkScaleDelete.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkScaleDelete.UseVisualStyleBackColor = true;
            // 
            // frmReportType
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(394, 407);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstReportType);
            this.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upload Report";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
