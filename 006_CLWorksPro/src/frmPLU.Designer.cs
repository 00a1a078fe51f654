namespace CL_Works_Pro
{
    partial class frmPLU
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPLU));
            this.barcode1DCtl = new DataMatrix.BarcodeCtrl(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSaveExitImage = new System.Windows.Forms.PictureBox();
            this.btnGenerateBarcode = new System.Windows.Forms.PictureBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.lblItem = new System.Windows.Forms.Label();
            this.txtItemAscii = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtItemDescA = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtItemPriceA = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtItemPriceB = new System.Windows.Forms.TextBox();
            this.txtItemDescB = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtItemCounter = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.PictureBox();
            this.btnNext = new System.Windows.Forms.PictureBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cbPageNumber = new System.Windows.Forms.ComboBox();
            this.btnPLUExit = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.txtGradeDesc = new System.Windows.Forms.TextBox();
            this.txtRestGradeDesc = new System.Windows.Forms.TextBox();
            this.txtItemDate = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabTextLabel = new System.Windows.Forms.TabPage();
            this.cbGradeDesc = new System.Windows.Forms.ComboBox();
            this.cbRestGradeDesc = new System.Windows.Forms.ComboBox();
            this.tabGraphicLabel = new System.Windows.Forms.TabPage();
            this.numClassIndex = new System.Windows.Forms.NumericUpDown();
            this.Hold3AHoldTime = new System.Windows.Forms.NumericUpDown();
            this.Hold3BHoldTime = new System.Windows.Forms.NumericUpDown();
            this.txtItemPriceC = new System.Windows.Forms.TextBox();
            this.txtItemDescC = new System.Windows.Forms.TextBox();
            this.Hold3Days = new System.Windows.Forms.NumericUpDown();
            this.cbGradeDescGraphic = new System.Windows.Forms.ComboBox();
            this.cbRestGradeDescGraphic = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSaveExitImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGenerateBarcode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabTextLabel.SuspendLayout();
            this.tabGraphicLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numClassIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hold3AHoldTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hold3BHoldTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hold3Days)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(341, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(622, 337);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // btnSaveExitImage
            // 
            this.btnSaveExitImage.Image = global::CL_Works_Pro.Properties.Resources.pluSaveExit;
            this.btnSaveExitImage.Location = new System.Drawing.Point(813, 514);
            this.btnSaveExitImage.Name = "btnSaveExitImage";
            this.btnSaveExitImage.Size = new System.Drawing.Size(153, 52);
            this.btnSaveExitImage.TabIndex = 270;
            this.btnSaveExitImage.TabStop = false;
            this.btnSaveExitImage.Click += new System.EventHandler(this.btnSaveExitImage_Click);
            // 
            // btnGenerateBarcode
            // 
            this.btnGenerateBarcode.Image = global::CL_Works_Pro.Properties.Resources.pluBarcode;
            this.btnGenerateBarcode.Location = new System.Drawing.Point(3, 514);
            this.btnGenerateBarcode.Name = "btnGenerateBarcode";
            this.btnGenerateBarcode.Size = new System.Drawing.Size(153, 52);
            this.btnGenerateBarcode.TabIndex = 272;
            this.btnGenerateBarcode.TabStop = false;
            this.btnGenerateBarcode.Click += new System.EventHandler(this.btnGenerateBarcode_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnImport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnImport.Location = new System.Drawing.Point(317, 514);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(153, 52);
            this.btnImport.TabIndex = 278;
            this.btnImport.Text = "&IMPORT";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // lblItem
            // 
            this.lblItem.AutoSize = true;
            this.lblItem.BackColor = System.Drawing.Color.Transparent;
            this.lblItem.Location = new System.Drawing.Point(43, 29);
            this.lblItem.Name = "lblItem";
            this.lblItem.Size = new System.Drawing.Size(52, 16);
            this.lblItem.TabIndex = 291;
            this.lblItem.Text = "Item # :";
            // 
            // txtItemAscii
            // 
            this.txtItemAscii.Location = new System.Drawing.Point(96, 26);
            this.txtItemAscii.Name = "txtItemAscii";
            this.txtItemAscii.ReadOnly = true;
            this.txtItemAscii.Size = new System.Drawing.Size(205, 20);
            this.txtItemAscii.TabIndex = 303;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(12, 123);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 16);
            this.label12.TabIndex = 304;
            this.label12.Text = "Item /A Desc :";
            // 
            // txtItemDescA
            // 
            this.txtItemDescA.Location = new System.Drawing.Point(96, 120);
            this.txtItemDescA.MaxLength = 25;
            this.txtItemDescA.Name = "txtItemDescA";
            this.txtItemDescA.Size = new System.Drawing.Size(205, 20);
            this.txtItemDescA.TabIndex = 305;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(20, 155);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(77, 16);
            this.label13.TabIndex = 306;
            this.label13.Text = "Item /A Price :";
            // 
            // txtItemPriceA
            // 
            this.txtItemPriceA.Location = new System.Drawing.Point(96, 152);
            this.txtItemPriceA.Name = "txtItemPriceA";
            this.txtItemPriceA.Size = new System.Drawing.Size(205, 20);
            this.txtItemPriceA.TabIndex = 307;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Location = new System.Drawing.Point(20, 192);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(72, 16);
            this.label14.TabIndex = 308;
            this.label14.Text = "Grade Desc :";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(12, 288);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(84, 16);
            this.label15.TabIndex = 309;
            this.label15.Text = "Item /B Price :";
            // 
            // txtItemPriceB
            // 
            this.txtItemPriceB.Location = new System.Drawing.Point(96, 285);
            this.txtItemPriceB.Name = "txtItemPriceB";
            this.txtItemPriceB.Size = new System.Drawing.Size(205, 20);
            this.txtItemPriceB.TabIndex = 312;
            // 
            // txtItemDescB
            // 
            this.txtItemDescB.Location = new System.Drawing.Point(96, 253);
            this.txtItemDescB.MaxLength = 25;
            this.txtItemDescB.Name = "txtItemDescB";
            this.txtItemDescB.Size = new System.Drawing.Size(205, 20);
            this.txtItemDescB.TabIndex = 311;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Location = new System.Drawing.Point(12, 256);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(84, 16);
            this.label16.TabIndex = 310;
            this.label16.Text = "Item /B Desc :";
            // 
            // txtItemCounter
            // 
            this.txtItemCounter.Location = new System.Drawing.Point(467, 415);
            this.txtItemCounter.MaxLength = 25;
            this.txtItemCounter.Name = "txtItemCounter";
            this.txtItemCounter.Size = new System.Drawing.Size(115, 20);
            this.txtItemCounter.TabIndex = 313;
            this.txtItemCounter.Visible = false;
            this.txtItemCounter.TextChanged += new System.EventHandler(this.txtItemCounter_TextChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(464, 394);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(110, 16);
            this.label17.TabIndex = 314;
            this.label17.Text = "Total # of Records :";
            this.label17.Visible = false;
            // 
            // btnBack
            // 
            this.btnBack.Image = global::CL_Works_Pro.Properties.Resources.pluBack;
            this.btnBack.Location = new System.Drawing.Point(622, 370);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(31, 30);
            this.btnBack.TabIndex = 315;
            this.btnBack.TabStop = false;
            this.btnBack.Visible = false;
            // 
            // btnNext
            // 
            this.btnNext.Image = global::CL_Works_Pro.Properties.Resources.pluNext;
            this.btnNext.Location = new System.Drawing.Point(659, 370);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(31, 30);
            this.btnNext.TabIndex = 316;
            this.btnNext.TabStop = false;
            this.btnNext.Visible = false;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Location = new System.Drawing.Point(43, 60);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(51, 16);
            this.label18.TabIndex = 317;
            this.label18.Text = "Page # :";
            // 
            // cbPageNumber
            // 
            this.cbPageNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageNumber.FormattingEnabled = true;
            this.cbPageNumber.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cbPageNumber.Location = new System.Drawing.Point(97, 58);
            this.cbPageNumber.Name = "cbPageNumber";
            this.cbPageNumber.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbPageNumber.Size = new System.Drawing.Size(71, 24);
            this.cbPageNumber.TabIndex = 318;
            this.cbPageNumber.SelectedIndexChanged += new System.EventHandler(this.cbPageNumber_SelectedIndexChanged);
            this.cbPageNumber.Click += new System.EventHandler(this.cbPageNumber_SelectedIndexChanged);
            // 
            // btnPLUExit
            // 
            this.btnPLUExit.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnPLUExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPLUExit.Location = new System.Drawing.Point(654, 514);
            this.btnPLUExit.Name = "btnPLUExit";
            this.btnPLUExit.Size = new System.Drawing.Size(153, 52);
            this.btnPLUExit.TabIndex = 319;
            this.btnPLUExit.Text = "&EXIT";
            this.btnPLUExit.UseVisualStyleBackColor = false;
            this.btnPLUExit.Click += new System.EventHandler(this.btnPLUExit_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPrint.Location = new System.Drawing.Point(160, 514);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(153, 52);
            this.btnPrint.TabIndex = 320;
            this.btnPrint.Text = "&PRINT";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // txtGradeDesc
            // 
            this.txtGradeDesc.Location = new System.Drawing.Point(96, 189);
            this.txtGradeDesc.MaxLength = 25;
            this.txtGradeDesc.Name = "txtGradeDesc";
            this.txtGradeDesc.Size = new System.Drawing.Size(240, 20);
            this.txtGradeDesc.TabIndex = 324;
            this.txtGradeDesc.TextChanged += new System.EventHandler(this.txtGradeDesc_TextChanged);
            // 
            // txtRestGradeDesc
            // 
            this.txtRestGradeDesc.Location = new System.Drawing.Point(96, 224);
            this.txtRestGradeDesc.MaxLength = 25;
            this.txtRestGradeDesc.Name = "txtRestGradeDesc";
            this.txtRestGradeDesc.Size = new System.Drawing.Size(240, 20);
            this.txtRestGradeDesc.TabIndex = 325;
            this.txtRestGradeDesc.TextChanged += new System.EventHandler(this.txtRestGradeDesc_TextChanged);
            // 
            // txtItemDate
            // 
            this.txtItemDate.Location = new System.Drawing.Point(509, 395);
            this.txtItemDate.MaxLength = 25;
            this.txtItemDate.Name = "txtItemDate";
            this.txtItemDate.Size = new System.Drawing.Size(43, 20);
            this.txtItemDate.TabIndex = 326;
            this.txtItemDate.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabTextLabel);
            this.tabControl1.Controls.Add(this.tabGraphicLabel);
            this.tabControl1.Location = new System.Drawing.Point(-6, 388);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(340, 125);
            this.tabControl1.TabIndex = 327;
            // 
            // tabTextLabel
            // 
            this.tabTextLabel.Controls.Add(this.txtItemCounter);
            this.tabTextLabel.Controls.Add(this.txtItemDate);
            this.tabTextLabel.Controls.Add(this.txtRestGradeDesc);
            this.tabTextLabel.Controls.Add(this.txtGradeDesc);
            this.tabTextLabel.Location = new System.Drawing.Point(4, 25);
            this.tabTextLabel.Name = "tabTextLabel";
            this.tabTextLabel.Padding = new System.Windows.Forms.Padding(3);
            this.tabTextLabel.Size = new System.Drawing.Size(332, 96);
            this.tabTextLabel.TabIndex = 0;
            this.tabTextLabel.Text = "Text Label";
            this.tabTextLabel.UseVisualStyleBackColor = true;
            // 
            // cbGradeDesc
            // 
            this.cbGradeDesc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.cbGradeDesc.FormattingEnabled = true;
            this.cbGradeDesc.Location = new System.Drawing.Point(96, 189);
            this.cbGradeDesc.Name = "cbGradeDesc";
            this.cbGradeDesc.Size = new System.Drawing.Size(240, 96);
            this.cbGradeDesc.TabIndex = 328;
            this.cbGradeDesc.Visible = false;
            this.cbGradeDesc.SelectedIndexChanged += new System.EventHandler(this.cbGradeDesc_SelectedIndexChanged);
            // 
            // cbRestGradeDesc
            // 
            this.cbRestGradeDesc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.cbRestGradeDesc.FormattingEnabled = true;
            this.cbRestGradeDesc.Location = new System.Drawing.Point(96, 224);
            this.cbRestGradeDesc.Name = "cbRestGradeDesc";
            this.cbRestGradeDesc.Size = new System.Drawing.Size(240, 32);
            this.cbRestGradeDesc.TabIndex = 329;
            this.cbRestGradeDesc.Visible = false;
            this.cbRestGradeDesc.SelectedIndexChanged += new System.EventHandler(this.cbRestGradeDesc_SelectedIndexChanged);
            // 
            // tabGraphicLabel
            // 
            this.tabGraphicLabel.AutoScroll = true;
            this.tabGraphicLabel.Controls.Add(this.cbRestGradeDescGraphic);
            this.tabGraphicLabel.Controls.Add(this.cbGradeDescGraphic);
            this.tabGraphicLabel.Controls.Add(this.Hold3Days);
            this.tabGraphicLabel.Controls.Add(this.txtItemDescC);
            this.tabGraphicLabel.Controls.Add(this.txtItemPriceC);
            this.tabGraphicLabel.Controls.Add(this.Hold3BHoldTime);
            this.tabGraphicLabel.Controls.Add(this.Hold3AHoldTime);
            this.tabGraphicLabel.Controls.Add(this.numClassIndex);
            this.tabGraphicLabel.Location = new System.Drawing.Point(4, 25);
            this.tabGraphicLabel.Name = "tabGraphicLabel";
            this.tabGraphicLabel.Padding = new System.Windows.Forms.Padding(3);
            this.tabGraphicLabel.Size = new System.Drawing.Size(332, 96);
            this.tabGraphicLabel.TabIndex = 1;
            this.tabGraphicLabel.Text = "Graphic Label";
            this.tabGraphicLabel.UseVisualStyleBackColor = true;
            // 
            // numClassIndex
            // 
            this.numClassIndex.Location = new System.Drawing.Point(161, 9);
            this.numClassIndex.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numClassIndex.Name = "numClassIndex";
            this.numClassIndex.Size = new System.Drawing.Size(130, 20);
            this.numClassIndex.TabIndex = 0;
            // 
            // Hold3AHoldTime
            // 
            this.Hold3AHoldTime.Location = new System.Drawing.Point(161, 36);
            this.Hold3AHoldTime.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Hold3AHoldTime.Name = "Hold3AHoldTime";
            this.Hold3AHoldTime.Size = new System.Drawing.Size(130, 20);
            this.Hold3AHoldTime.TabIndex = 1;
            // 
            // Hold3BHoldTime
            // 
            this.Hold3BHoldTime.Location = new System.Drawing.Point(161, 63);
            this.Hold3BHoldTime.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Hold3BHoldTime.Name = "Hold3BHoldTime";
            this.Hold3BHoldTime.Size = new System.Drawing.Size(130, 20);
            this.Hold3BHoldTime.TabIndex = 2;
            // 
            // txtItemPriceC
            // 
            this.txtItemPriceC.Location = new System.Drawing.Point(93, 129);
            this.txtItemPriceC.Name = "txtItemPriceC";
            this.txtItemPriceC.Size = new System.Drawing.Size(205, 20);
            this.txtItemPriceC.TabIndex = 319;
            // 
            // txtItemDescC
            // 
            this.txtItemDescC.Location = new System.Drawing.Point(93, 94);
            this.txtItemDescC.MaxLength = 25;
            this.txtItemDescC.Name = "txtItemDescC";
            this.txtItemDescC.Size = new System.Drawing.Size(205, 20);
            this.txtItemDescC.TabIndex = 318;
            // 
            // Hold3Days
            // 
            this.Hold3Days.Location = new System.Drawing.Point(161, 93);
            this.Hold3Days.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Hold3Days.Name = "Hold3Days";
            this.Hold3Days.Size = new System.Drawing.Size(130, 20);
            this.Hold3Days.TabIndex = 3;
            // 
            // cbGradeDescGraphic
            // 
            this.cbGradeDescGraphic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.cbGradeDescGraphic.FormattingEnabled = true;
            this.cbGradeDescGraphic.Location = new System.Drawing.Point(237, 123);
            this.cbGradeDescGraphic.Name = "cbGradeDescGraphic";
            this.cbGradeDescGraphic.Size = new System.Drawing.Size(73, 96);
            this.cbGradeDescGraphic.TabIndex = 320;
            this.cbGradeDescGraphic.SelectedIndexChanged += new System.EventHandler(this.cbGradeDescGraphic_SelectedIndexChanged);
            // 
            // cbRestGradeDescGraphic
            // 
            this.cbRestGradeDescGraphic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.cbRestGradeDescGraphic.FormattingEnabled = true;
            this.cbRestGradeDescGraphic.Location = new System.Drawing.Point(238, 137);
            this.cbRestGradeDescGraphic.Name = "cbRestGradeDescGraphic";
            this.cbRestGradeDescGraphic.Size = new System.Drawing.Size(72, 32);
            this.cbRestGradeDescGraphic.TabIndex = 331;
            this.cbRestGradeDescGraphic.SelectedIndexChanged += new System.EventHandler(this.cbRestGradeDescGraphic_SelectedIndexChanged);
            // 
            // frmPLU
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.HotTrack;
            this.ClientSize = new System.Drawing.Size(999, 572);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnPLUExit);
            this.Controls.Add(this.cbPageNumber);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.txtItemPriceB);
            this.Controls.Add(this.txtItemDescB);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.txtItemPriceA);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.txtItemDescA);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtItemAscii);
            this.Controls.Add(this.lblItem);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnGenerateBarcode);
            this.Controls.Add(this.btnSaveExitImage);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "frmPLU";
            this.Text = "Print Label";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmPLU_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSaveExitImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGenerateBarcode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabTextLabel.ResumeLayout(false);
            this.tabTextLabel.PerformLayout();
            this.tabGraphicLabel.ResumeLayout(false);
            this.tabGraphicLabel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numClassIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hold3AHoldTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hold3BHoldTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hold3Days)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBox1;
        private DataMatrix.BarcodeCtrl barcode1DCtl;
        private System.Windows.Forms.PictureBox btnSaveExitImage;
        private System.Windows.Forms.PictureBox btnGenerateBarcode;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Label lblItem;
        private System.Windows.Forms.TextBox txtItemAscii;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtItemDescA;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtItemPriceA;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtItemPriceB;
        private System.Windows.Forms.TextBox txtItemDescB;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtItemCounter;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.PictureBox btnBack;
        private System.Windows.Forms.PictureBox btnNext;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cbPageNumber;
        private System.Windows.Forms.Button btnPLUExit;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.TextBox txtGradeDesc;
        private System.Windows.Forms.TextBox txtRestGradeDesc;
        private System.Windows.Forms.TextBox txtItemDate;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabTextLabel;
        private System.Windows.Forms.TabPage tabGraphicLabel;
        private System.Windows.Forms.ComboBox cbRestGradeDesc;
        private System.Windows.Forms.ComboBox cbGradeDesc;
        private System.Windows.Forms.NumericUpDown Hold3BHoldTime;
        private System.Windows.Forms.NumericUpDown Hold3AHoldTime;
        private System.Windows.Forms.NumericUpDown numClassIndex;
        private System.Windows.Forms.NumericUpDown Hold3Days;
        private System.Windows.Forms.TextBox txtItemDescC;
        private System.Windows.Forms.TextBox txtItemPriceC;
        private System.Windows.Forms.ComboBox cbRestGradeDescGraphic;
        private System.Windows.Forms.ComboBox cbGradeDescGraphic;



    }
}
