/*
 * Shows a dialog in which the user picks one of four report resets: Z1, Z2 or both on the scale,
 * or the PC data. The three scale radio buttons sit in one group box and the PC button sits in
 * another. WinForms clears sibling radio buttons only inside one container, so the CheckedChanged
 * handlers uncheck the other box by hand. Each handler also records the choice in m_resetType and
 * enables the Reset button, which starts disabled. Reset sets DialogResult to OK, after which the
 * caller reads ResetMode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CL_Works_Pro;
using AlteVik;
using System.Collections.Concurrent;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro.SubForms.ReportForms
{
    /// <summary>
    /// Report Reset form
    /// </summary>
    public class frmReportReset : Form
    {
        #region member fields
        /// <summary>
        /// Report reset type
        /// </summary>
        ResetType m_resetType;
        #endregion region

        #region properties
        /// <summary>
        /// Get the Reset mode witch user selected
        /// </summary>
        public ResetType ResetMode
        {
            // Returns ResetZ1_SCALE until a radio button is checked, since the field starts at its
            // default value 0.
            get { return m_resetType; }
        }

        /// <summary>
        /// Report Reset type
        /// </summary>
        public enum ResetType
        {
            /// <summary>
            /// Reset Z1 Core report data 
            /// </summary>
            ResetZ1_SCALE = 0,
            /// <summary>
            /// Reset Z2 Core report data 
            /// </summary>
            ResetZ2_SCALE = 1,
            /// <summary>
            /// Reset Z1 & Z2 Core report data 
            /// </summary>
            ResetZ1_Z2_SCALE,
            /// <summary>
            /// Reset PC report data 
            /// </summary>
            PC,
        }
        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        public frmReportReset()
        {
            // InitializeComponent must run first because LoadCaption writes into the controls it
            // creates.
            InitializeComponent();
            LoadCaption();
        }

        /// <summary>
        /// Load UI string
        /// </summary>
        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "RESET_REPORT", "Reset Report");
            // The radio button and its group box both use the SCALE_DATA key, and the PC pair both
            // use PC_DATA, so one caption entry sets two controls.
            this.rdoResetScale.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "SCALE_DATA", "Scale Data");
            this.rdoPCData.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PC_DATA", "PC Data");
            this.btnReset.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "RESET", "Reset");
            this.rdoResetZ1Data.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "RESET_Z1_DATA", "Reset Z1 Data");
            this.rdoResetZ2Data.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "RESET_Z2_DATA", "Reset Z2 Data");
            this.grpScaleData.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "SCALE_DATA", "Scale Data");
            this.grpPCData.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReportForm, "PC_DATA", "PC Data");
        }

        #region event handler
        /// <summary>
        /// Event handler of Reset button's Click event 
        /// </summary>
        /// <param name="sender">Event fired object</param>
        /// <param name="e">Event data</param>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // The button has no DialogResult of its own in the designer, so this assignment is
            // what ends the dialog with OK. It can only be clicked after a choice has enabled it.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Event handler of PC Data's CheckedChanged event 
        /// </summary>
        /// <param name="sender">Event fired object</param>
        /// <param name="e">Event data</param>
        private void rdoPCData_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radBtn = sender as RadioButton;
            if (radBtn == null)
            {
                return;
            }

            // Only the checking event acts. Unchecking the three scale buttons below raises their
            // own handler with Checked false, which does nothing, so the m_resetType set here is
            // not overwritten.
            if (radBtn.Checked)
            {
                this.btnReset.Enabled = true;
                rdoResetZ1Data.Checked = false;
                rdoResetZ2Data.Checked = false;
                rdoResetScale.Checked = false;

                m_resetType = ResetType.PC;
            }
        }

        /// <summary>
        /// Event handler of Scale Data's CheckedChanged event 
        /// </summary>
        /// <param name="sender">Event fired object</param>
        /// <param name="e">Event data</param>
        private void rdoResetDataInScale_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to all three scale radio buttons; the one just checked arrives as sender.
            RadioButton radBtn = sender as RadioButton;
            if (radBtn == null)
            {
                return;
            }
            // Unchecking rdoPCData below raises its handler with Checked false, which returns
            // without touching m_resetType.
            if (radBtn.Checked)
            {
                DoCheckResetDataInScale(radBtn.Checked);
                this.btnReset.Enabled = true;
                rdoPCData.Checked = false;
            }
        }
        #endregion

        /// <summary>
        /// Set the Reset type
        /// </summary>
        /// <param name="IsChecked">Determines whether radio button is checked.  </param>
        private void DoCheckResetDataInScale(bool IsChecked)
        {
            // Tests the buttons in the order Z1, Z2, both and stops at the first whose state
            // equals IsChecked. With true passed in, picking Z2 finds Z1 false and Z2 true, so
            // ResetZ2_SCALE is stored. If none match, m_resetType keeps its old value.
            if (rdoResetZ1Data.Checked == IsChecked)
            {
                m_resetType = ResetType.ResetZ1_SCALE;
                return;
            }

            if (rdoResetZ2Data.Checked == IsChecked)
            {
                m_resetType = ResetType.ResetZ2_SCALE;
                return;
            }

            if (rdoResetScale.Checked == IsChecked)
            {
                m_resetType = ResetType.ResetZ1_Z2_SCALE;
                return;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.RadioButton rdoResetScale;
        private System.Windows.Forms.RadioButton rdoPCData;
        private System.Windows.Forms.GroupBox grpScaleData;
        private System.Windows.Forms.GroupBox grpPCData;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.RadioButton rdoResetZ1Data;
        private System.Windows.Forms.RadioButton rdoResetZ2Data;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null test is what lets this
            // call pass through to base.Dispose.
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
            this.btnReset = new System.Windows.Forms.Button();
            this.rdoPCData = new System.Windows.Forms.RadioButton();
            this.rdoResetScale = new System.Windows.Forms.RadioButton();
            this.grpScaleData = new System.Windows.Forms.GroupBox();
            this.rdoResetZ1Data = new System.Windows.Forms.RadioButton();
            this.rdoResetZ2Data = new System.Windows.Forms.RadioButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.grpPCData = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.grpScaleData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grpPCData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnReset
            // 
            this.btnReset.Enabled = false;
            this.btnReset.Location = new System.Drawing.Point(149, 237);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(166, 34);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // rdoPCData
            // 
            this.rdoPCData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoPCData.Location = new System.Drawing.Point(55, 76);
            this.rdoPCData.Name = "rdoPCData";
            this.rdoPCData.Size = new System.Drawing.Size(143, 63);
            this.rdoPCData.TabIndex = 1;
            this.rdoPCData.Text = " PC Data";
            this.rdoPCData.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rdoPCData.UseVisualStyleBackColor = true;
            this.rdoPCData.CheckedChanged += new System.EventHandler(this.rdoPCData_CheckedChanged);
            // 
            // rdoResetScale
            // 
            this.rdoResetScale.AutoEllipsis = true;
            this.rdoResetScale.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoResetScale.Location = new System.Drawing.Point(23, 153);
            this.rdoResetScale.Name = "rdoResetScale";
            this.rdoResetScale.Size = new System.Drawing.Size(175, 31);
            this.rdoResetScale.TabIndex = 0;
            this.rdoResetScale.Text = "Reset Z1 & Z2 Data";
            this.rdoResetScale.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rdoResetScale.UseVisualStyleBackColor = true;
            this.rdoResetScale.CheckedChanged += new System.EventHandler(this.rdoResetDataInScale_CheckedChanged);
            // 
            // grpScaleData
            // 
            this.grpScaleData.Controls.Add(this.rdoResetZ1Data);
            this.grpScaleData.Controls.Add(this.rdoResetZ2Data);
            this.grpScaleData.Controls.Add(this.pictureBox1);
            this.grpScaleData.Controls.Add(this.rdoResetScale);
            this.grpScaleData.Location = new System.Drawing.Point(15, 28);
            this.grpScaleData.Name = "grpScaleData";
            this.grpScaleData.Size = new System.Drawing.Size(204, 189);
            this.grpScaleData.TabIndex = 3;
            this.grpScaleData.TabStop = false;
            this.grpScaleData.Text = "Scale Data";
            // 
            // rdoResetZ1Data
            // 
            this.rdoResetZ1Data.AutoEllipsis = true;
            this.rdoResetZ1Data.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoResetZ1Data.Location = new System.Drawing.Point(23, 79);
            this.rdoResetZ1Data.Name = "rdoResetZ1Data";
            this.rdoResetZ1Data.Size = new System.Drawing.Size(175, 31);
            this.rdoResetZ1Data.TabIndex = 3;
            this.rdoResetZ1Data.Text = "Reset Z1 Data";
            this.rdoResetZ1Data.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rdoResetZ1Data.UseVisualStyleBackColor = true;
            this.rdoResetZ1Data.CheckedChanged += new System.EventHandler(this.rdoResetDataInScale_CheckedChanged);
            // 
            // rdoResetZ2Data
            // 
            this.rdoResetZ2Data.AutoEllipsis = true;
            this.rdoResetZ2Data.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoResetZ2Data.Location = new System.Drawing.Point(23, 116);
            this.rdoResetZ2Data.Name = "rdoResetZ2Data";
            this.rdoResetZ2Data.Size = new System.Drawing.Size(175, 31);
            this.rdoResetZ2Data.TabIndex = 2;
            this.rdoResetZ2Data.Text = "Reset Z2 Data";
            this.rdoResetZ2Data.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rdoResetZ2Data.UseVisualStyleBackColor = true;
            this.rdoResetZ2Data.CheckedChanged += new System.EventHandler(this.rdoResetDataInScale_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CL_Works_Pro.Properties.Resources.report_bt_01;
            this.pictureBox1.Location = new System.Drawing.Point(70, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(58, 50);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // grpPCData
            // 
            this.grpPCData.Controls.Add(this.pictureBox2);
            this.grpPCData.Controls.Add(this.rdoPCData);
            this.grpPCData.Location = new System.Drawing.Point(242, 28);
            this.grpPCData.Name = "grpPCData";
            this.grpPCData.Size = new System.Drawing.Size(204, 189);
            this.grpPCData.TabIndex = 4;
            this.grpPCData.TabStop = false;
            this.grpPCData.Text = "PC Data";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::CL_Works_Pro.Properties.Resources.report_bt_02;
            this.pictureBox2.Location = new System.Drawing.Point(86, 20);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(40, 50);
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // frmReportReset
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(472, 287);
            this.Controls.Add(this.grpScaleData);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.grpPCData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportReset";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Reset Report";
            this.grpScaleData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grpPCData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
