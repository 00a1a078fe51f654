namespace CL_Works_Pro
{
    public partial class frmDIngredientEdit
    {
        private const string INGREDIENT = "Ingredient";
        private const string DIRECT_INGREDIENT1 = "Direct Ingredient Editor";
        private const string DIRECT_INGREDIENT2 = "Direct Ingredient2 Editor";
        private const string DIRECT_INGREDIENT3 = "Direct Ingredient3 Editor";

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDIngredientEdit));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblTextLength = new System.Windows.Forms.Label();
            this.txtDirectIngredient = new System.Windows.Forms.TextBox();
            this.btnSeparator = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(313, 283);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 79;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(394, 283);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 78;
            this.btnCancel.Text = "Cencel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblTextLength
            // 
            this.lblTextLength.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblTextLength.AutoSize = true;
            this.lblTextLength.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lblTextLength.Location = new System.Drawing.Point(138, 285);
            this.lblTextLength.Name = "lblTextLength";
            this.lblTextLength.Size = new System.Drawing.Size(37, 19);
            this.lblTextLength.TabIndex = 80;
            this.lblTextLength.Text = "0/0";
            // 
            // txtDirectIngredient
            // 
            this.txtDirectIngredient.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDirectIngredient.Location = new System.Drawing.Point(12, 12);
            this.txtDirectIngredient.Multiline = true;
            this.txtDirectIngredient.Name = "txtDirectIngredient";
            this.txtDirectIngredient.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDirectIngredient.Size = new System.Drawing.Size(457, 265);
            this.txtDirectIngredient.TabIndex = 81;
            this.txtDirectIngredient.TextChanged += new System.EventHandler(this.txtDirectIngredient_TextChanged);
            this.txtDirectIngredient.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDirectIngredient_KeyPress);
            // 
            // btnSeparator
            // 
            this.btnSeparator.Location = new System.Drawing.Point(12, 283);
            this.btnSeparator.Name = "btnSeparator";
            this.btnSeparator.Size = new System.Drawing.Size(71, 28);
            this.btnSeparator.TabIndex = 82;
            this.btnSeparator.Text = "Separator";
            this.btnSeparator.UseVisualStyleBackColor = true;
            this.btnSeparator.Click += new System.EventHandler(this.btnSeparator_Click);
            // 
            // frmDIngredientEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(481, 316);
            this.Controls.Add(this.btnSeparator);
            this.Controls.Add(this.txtDirectIngredient);
            this.Controls.Add(this.lblTextLength);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new System.Drawing.Size(497, 354);
            this.Name = "frmDIngredientEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = DIRECT_INGREDIENT1;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblTextLength;
        private System.Windows.Forms.TextBox txtDirectIngredient;
        private System.Windows.Forms.Button btnSeparator;
    }
}
