namespace CL_Works_Pro
{
    partial class frmPresetLayout
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPresetLayout));
            this.rdoFixed = new System.Windows.Forms.RadioButton();
            this.rdoFree = new System.Windows.Forms.RadioButton();
            this.grpFixed = new System.Windows.Forms.GroupBox();
            this.rdo1by1 = new System.Windows.Forms.RadioButton();
            this.rdo2by3 = new System.Windows.Forms.RadioButton();
            this.rdo2by2 = new System.Windows.Forms.RadioButton();
            this.rdo2by1 = new System.Windows.Forms.RadioButton();
            this.rdo1by2 = new System.Windows.Forms.RadioButton();
            this.grpFree = new System.Windows.Forms.GroupBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblPreview = new System.Windows.Forms.Label();
            this.picPresetImage = new System.Windows.Forms.PictureBox();
            this.grpFixed.SuspendLayout();
            this.grpFree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPresetImage)).BeginInit();
            this.SuspendLayout();
            // 
            // rdoFixed
            // 
            this.rdoFixed.AutoSize = true;
            this.rdoFixed.Location = new System.Drawing.Point(71, 26);
            this.rdoFixed.Name = "rdoFixed";
            this.rdoFixed.Size = new System.Drawing.Size(54, 16);
            this.rdoFixed.TabIndex = 0;
            this.rdoFixed.TabStop = true;
            this.rdoFixed.Text = "Fixed";
            this.rdoFixed.UseVisualStyleBackColor = true;
            this.rdoFixed.Click += new System.EventHandler(this.PresetRadioButton_Click);
            // 
            // rdoFree
            // 
            this.rdoFree.AutoSize = true;
            this.rdoFree.Location = new System.Drawing.Point(414, 26);
            this.rdoFree.Name = "rdoFree";
            this.rdoFree.Size = new System.Drawing.Size(48, 16);
            this.rdoFree.TabIndex = 1;
            this.rdoFree.TabStop = true;
            this.rdoFree.Text = "Free";
            this.rdoFree.UseVisualStyleBackColor = true;
            this.rdoFree.Click += new System.EventHandler(this.PresetRadioButton_Click);
            // 
            // grpFixed
            // 
            this.grpFixed.Controls.Add(this.rdo1by1);
            this.grpFixed.Controls.Add(this.rdo2by3);
            this.grpFixed.Controls.Add(this.rdo2by2);
            this.grpFixed.Controls.Add(this.rdo2by1);
            this.grpFixed.Controls.Add(this.rdo1by2);
            this.grpFixed.Location = new System.Drawing.Point(12, 53);
            this.grpFixed.Name = "grpFixed";
            this.grpFixed.Size = new System.Drawing.Size(256, 138);
            this.grpFixed.TabIndex = 2;
            this.grpFixed.TabStop = false;
            // 
            // rdo1by1
            // 
            this.rdo1by1.AutoSize = true;
            this.rdo1by1.Checked = true;
            this.rdo1by1.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.rdo1by1.Location = new System.Drawing.Point(15, 38);
            this.rdo1by1.Name = "rdo1by1";
            this.rdo1by1.Size = new System.Drawing.Size(46, 17);
            this.rdo1by1.TabIndex = 47;
            this.rdo1by1.TabStop = true;
            this.rdo1by1.Text = "1x1";
            this.rdo1by1.UseVisualStyleBackColor = true;
            this.rdo1by1.Click += new System.EventHandler(this.FixedRadioButton_Click);
            // 
            // rdo2by3
            // 
            this.rdo2by3.AutoSize = true;
            this.rdo2by3.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.rdo2by3.Location = new System.Drawing.Point(110, 96);
            this.rdo2by3.Name = "rdo2by3";
            this.rdo2by3.Size = new System.Drawing.Size(46, 17);
            this.rdo2by3.TabIndex = 46;
            this.rdo2by3.Text = "3x2";
            this.rdo2by3.UseVisualStyleBackColor = true;
            this.rdo2by3.Click += new System.EventHandler(this.FixedRadioButton_Click);
            // 
            // rdo2by2
            // 
            this.rdo2by2.AutoSize = true;
            this.rdo2by2.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.rdo2by2.Location = new System.Drawing.Point(15, 96);
            this.rdo2by2.Name = "rdo2by2";
            this.rdo2by2.Size = new System.Drawing.Size(46, 17);
            this.rdo2by2.TabIndex = 45;
            this.rdo2by2.Text = "2x2";
            this.rdo2by2.UseVisualStyleBackColor = true;
            this.rdo2by2.Click += new System.EventHandler(this.FixedRadioButton_Click);
            // 
            // rdo2by1
            // 
            this.rdo2by1.AutoSize = true;
            this.rdo2by1.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.rdo2by1.Location = new System.Drawing.Point(202, 37);
            this.rdo2by1.Name = "rdo2by1";
            this.rdo2by1.Size = new System.Drawing.Size(46, 17);
            this.rdo2by1.TabIndex = 44;
            this.rdo2by1.Text = "2x1";
            this.rdo2by1.UseVisualStyleBackColor = true;
            this.rdo2by1.Click += new System.EventHandler(this.FixedRadioButton_Click);
            // 
            // rdo1by2
            // 
            this.rdo1by2.AutoSize = true;
            this.rdo1by2.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.rdo1by2.Location = new System.Drawing.Point(107, 37);
            this.rdo1by2.Name = "rdo1by2";
            this.rdo1by2.Size = new System.Drawing.Size(46, 17);
            this.rdo1by2.TabIndex = 43;
            this.rdo1by2.Text = "1x2";
            this.rdo1by2.UseVisualStyleBackColor = true;
            this.rdo1by2.Click += new System.EventHandler(this.FixedRadioButton_Click);
            // 
            // grpFree
            // 
            this.grpFree.Controls.Add(this.lblHeight);
            this.grpFree.Controls.Add(this.lblWidth);
            this.grpFree.Controls.Add(this.numHeight);
            this.grpFree.Controls.Add(this.numWidth);
            this.grpFree.Location = new System.Drawing.Point(302, 53);
            this.grpFree.Name = "grpFree";
            this.grpFree.Size = new System.Drawing.Size(256, 138);
            this.grpFree.TabIndex = 3;
            this.grpFree.TabStop = false;
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point(57, 39);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(40, 12);
            this.lblHeight.TabIndex = 3;
            this.lblHeight.Text = "Height";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(57, 86);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(35, 12);
            this.lblWidth.TabIndex = 2;
            this.lblWidth.Text = "Width";
            // 
            // numHeight
            // 
            this.numHeight.Location = new System.Drawing.Point(150, 35);
            this.numHeight.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHeight.Name = "numHeight";
            this.numHeight.Size = new System.Drawing.Size(38, 21);
            this.numHeight.TabIndex = 1;
            this.numHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHeight.ValueChanged += new System.EventHandler(this.Numeric_ValueChanged);
            // 
            // numWidth
            // 
            this.numWidth.Location = new System.Drawing.Point(150, 82);
            this.numWidth.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWidth.Name = "numWidth";
            this.numWidth.Size = new System.Drawing.Size(38, 21);
            this.numWidth.TabIndex = 0;
            this.numWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWidth.ValueChanged += new System.EventHandler(this.Numeric_ValueChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(286, 499);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 42;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(205, 499);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 41;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblPreview
            // 
            this.lblPreview.AutoSize = true;
            this.lblPreview.Location = new System.Drawing.Point(256, 468);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(50, 12);
            this.lblPreview.TabIndex = 43;
            this.lblPreview.Text = "Preview";
            // 
            // picPresetImage
            // 
            this.picPresetImage.Location = new System.Drawing.Point(74, 213);
            this.picPresetImage.Name = "picPresetImage";
            this.picPresetImage.Size = new System.Drawing.Size(414, 250);
            this.picPresetImage.TabIndex = 4;
            this.picPresetImage.TabStop = false;
            // 
            // frmPresetLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 534);
            this.Controls.Add(this.lblPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.picPresetImage);
            this.Controls.Add(this.grpFree);
            this.Controls.Add(this.grpFixed);
            this.Controls.Add(this.rdoFree);
            this.Controls.Add(this.rdoFixed);
            this.Name = "frmPresetLayout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preset Layout";
            this.grpFixed.ResumeLayout(false);
            this.grpFixed.PerformLayout();
            this.grpFree.ResumeLayout(false);
            this.grpFree.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPresetImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rdoFixed;
        private System.Windows.Forms.RadioButton rdoFree;
        private System.Windows.Forms.GroupBox grpFixed;
        private System.Windows.Forms.GroupBox grpFree;
        private System.Windows.Forms.PictureBox picPresetImage;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton rdo2by3;
        private System.Windows.Forms.RadioButton rdo2by2;
        private System.Windows.Forms.RadioButton rdo2by1;
        private System.Windows.Forms.RadioButton rdo1by2;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown numHeight;
        private System.Windows.Forms.NumericUpDown numWidth;
        private System.Windows.Forms.RadioButton rdo1by1;
    }
}
