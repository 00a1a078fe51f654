namespace CL_Works_Pro
{
    partial class frmConfigKeypad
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
        /// 디자이너 기능 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpKeypad = new System.Windows.Forms.GroupBox();
            this.chkUseAutoImageResizing = new System.Windows.Forms.CheckBox();
            this.rdo63 = new System.Windows.Forms.RadioButton();
            this.checkUseDefaultDeptNoOnly = new System.Windows.Forms.CheckBox();
            this.lblResize = new System.Windows.Forms.Label();
            this.rdo96 = new System.Windows.Forms.RadioButton();
            this.rdo85 = new System.Windows.Forms.RadioButton();
            this.rdo74 = new System.Windows.Forms.RadioButton();
            this.rdoNone = new System.Windows.Forms.RadioButton();
            this.grpKeypad.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpKeypad
            // 
            this.grpKeypad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpKeypad.Controls.Add(this.rdoNone);
            this.grpKeypad.Controls.Add(this.chkUseAutoImageResizing);
            this.grpKeypad.Controls.Add(this.rdo63);
            this.grpKeypad.Controls.Add(this.checkUseDefaultDeptNoOnly);
            this.grpKeypad.Controls.Add(this.lblResize);
            this.grpKeypad.Controls.Add(this.rdo96);
            this.grpKeypad.Controls.Add(this.rdo85);
            this.grpKeypad.Controls.Add(this.rdo74);
            this.grpKeypad.Location = new System.Drawing.Point(12, 12);
            this.grpKeypad.Name = "grpKeypad";
            this.grpKeypad.Size = new System.Drawing.Size(433, 138);
            this.grpKeypad.TabIndex = 1;
            this.grpKeypad.TabStop = false;
            this.grpKeypad.Text = "Keypad";
            // 
            // chkUseAutoImageResizing
            // 
            this.chkUseAutoImageResizing.AutoSize = true;
            this.chkUseAutoImageResizing.Location = new System.Drawing.Point(28, 97);
            this.chkUseAutoImageResizing.Name = "chkUseAutoImageResizing";
            this.chkUseAutoImageResizing.Size = new System.Drawing.Size(226, 16);
            this.chkUseAutoImageResizing.TabIndex = 6;
            this.chkUseAutoImageResizing.Text = "Use auto image resizing(CL7200-U)";
            this.chkUseAutoImageResizing.UseVisualStyleBackColor = true;
            // 
            // rdo63
            // 
            this.rdo63.AutoSize = true;
            this.rdo63.Location = new System.Drawing.Point(160, 39);
            this.rdo63.Name = "rdo63";
            this.rdo63.Size = new System.Drawing.Size(50, 16);
            this.rdo63.TabIndex = 5;
            this.rdo63.TabStop = true;
            this.rdo63.Text = "6 x 3";
            this.rdo63.UseVisualStyleBackColor = true;
            // 
            // checkUseDefaultDeptNoOnly
            // 
            this.checkUseDefaultDeptNoOnly.AutoSize = true;
            this.checkUseDefaultDeptNoOnly.Location = new System.Drawing.Point(28, 75);
            this.checkUseDefaultDeptNoOnly.Name = "checkUseDefaultDeptNoOnly";
            this.checkUseDefaultDeptNoOnly.Size = new System.Drawing.Size(210, 16);
            this.checkUseDefaultDeptNoOnly.TabIndex = 4;
            this.checkUseDefaultDeptNoOnly.Text = "Use Default Department No. Only";
            this.checkUseDefaultDeptNoOnly.UseVisualStyleBackColor = true;
            // 
            // lblResize
            // 
            this.lblResize.AutoSize = true;
            this.lblResize.Location = new System.Drawing.Point(26, 41);
            this.lblResize.Name = "lblResize";
            this.lblResize.Size = new System.Drawing.Size(58, 12);
            this.lblResize.TabIndex = 3;
            this.lblResize.Text = "Resize to";
            // 
            // rdo96
            // 
            this.rdo96.AutoSize = true;
            this.rdo96.Location = new System.Drawing.Point(334, 39);
            this.rdo96.Name = "rdo96";
            this.rdo96.Size = new System.Drawing.Size(50, 16);
            this.rdo96.TabIndex = 2;
            this.rdo96.TabStop = true;
            this.rdo96.Text = "9 x 6";
            this.rdo96.UseVisualStyleBackColor = true;
            // 
            // rdo85
            // 
            this.rdo85.AutoSize = true;
            this.rdo85.Location = new System.Drawing.Point(276, 39);
            this.rdo85.Name = "rdo85";
            this.rdo85.Size = new System.Drawing.Size(50, 16);
            this.rdo85.TabIndex = 1;
            this.rdo85.TabStop = true;
            this.rdo85.Text = "8 x 5";
            this.rdo85.UseVisualStyleBackColor = true;
            // 
            // rdo74
            // 
            this.rdo74.AutoSize = true;
            this.rdo74.Location = new System.Drawing.Point(218, 39);
            this.rdo74.Name = "rdo74";
            this.rdo74.Size = new System.Drawing.Size(50, 16);
            this.rdo74.TabIndex = 0;
            this.rdo74.TabStop = true;
            this.rdo74.Text = "7 x 4";
            this.rdo74.UseVisualStyleBackColor = true;
            // 
            // rdoNone
            // 
            this.rdoNone.AutoSize = true;
            this.rdoNone.Location = new System.Drawing.Point(100, 38);
            this.rdoNone.Name = "rdoNone";
            this.rdoNone.Size = new System.Drawing.Size(53, 16);
            this.rdoNone.TabIndex = 7;
            this.rdoNone.TabStop = true;
            this.rdoNone.Text = "None";
            this.rdoNone.UseVisualStyleBackColor = true;
            // 
            // frmConfigKeypad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 162);
            this.Controls.Add(this.grpKeypad);
            this.Name = "frmConfigKeypad";
            this.Text = "frmConfigKeypad";
            this.grpKeypad.ResumeLayout(false);
            this.grpKeypad.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpKeypad;
        private System.Windows.Forms.Label lblResize;
        private System.Windows.Forms.RadioButton rdo96;
        private System.Windows.Forms.RadioButton rdo85;
        private System.Windows.Forms.RadioButton rdo74;
        private System.Windows.Forms.CheckBox checkUseDefaultDeptNoOnly;
        private System.Windows.Forms.RadioButton rdo63;
        private System.Windows.Forms.CheckBox chkUseAutoImageResizing;
        private System.Windows.Forms.RadioButton rdoNone;
    }
}
