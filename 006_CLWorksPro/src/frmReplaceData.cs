/*
 * A modal dialog for editing one replace entry: the user picks a field from a key-to-name
 * dictionary passed in, then types source and target text. The constructors build the controls,
 * bind the combo box to the dictionary and load captions; the second one also pre-fills all three
 * inputs. Only when OK passes validation are the results copied into the public fields and
 * DialogResult set to OK, so callers should read those fields after an OK result.
 */
using AlteVik;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public class frmReplaceData : Form
    {
        #region Variables
        /// <summary>
        /// These four results keep their defaults unless OK is accepted, so they are only
        /// meaningful after an OK result.
        /// </summary>
        public int m_nID = 0;
        public string m_strFieldName = string.Empty;
        public string m_strSourceText = string.Empty;
        public string m_strTargetText = string.Empty;

        /// <summary>
        /// Field key to display name; the keys become the combo box's SelectedValue.
        /// </summary>
        Dictionary<int, string> m_dicPLUFieldInfo = new Dictionary<int, string>();

        private Dictionary<int, ReplaceData> m_dicReplaceData = new Dictionary<int, ReplaceData>();
        #endregion

        #region Controls
        private IContainer components = null;
        private Label lblField;
        private Label lblSourceText;
        private Label lblTargetText;
        private ComboBox cmbFieldName;
        private TextBox txtSourceText;
        private TextBox txtTargetText;
        private Button btnCancel;
        private Button btnOK;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because InitControls and LoadCaption use the
        /// controls it creates.
        /// </summary>
        public frmReplaceData(Dictionary<int, string> dicReplaceData)
        {
            m_dicPLUFieldInfo = dicReplaceData;

            InitializeComponent();
            InitControls();
            LoadCaption();
        }
        #endregion 

        #region Constructor
        public frmReplaceData(Dictionary<int, string> dicReplaceData, int nCode
                                                                    , string strSrcTxt, string strTarTxt)
        {
            m_dicPLUFieldInfo = dicReplaceData;

            InitializeComponent();
            InitControls();
            LoadCaption();

            // This works only after InitControls has bound the combo box, since SelectedValue is
            // matched against the dictionary keys.
            cmbFieldName.SelectedValue = nCode;
            txtSourceText.Text = strSrcTxt;
            txtTargetText.Text = strTarTxt;
        }
        #endregion

        #region Init Controls
        /// <summary>
        /// Replaces the texts set in the designer with captions looked up for this form's category.
        /// </summary>
        private void LoadCaption()
        {
            Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "TITLE_REPLACE_EDIT", "Edit Replace Data");
            lblField.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "FIELD", "Field");
            lblSourceText.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "SOURCE_TEXT", "Source Text");
            lblTargetText.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "TARGET_TEXT", "Target Text");

            btnOK.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "BTN_OK", "OK");
            btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "BTN_CANCEL", "Cancel");
        }
        private void InitControls()
        {
            // A BindingSource over a dictionary lists KeyValuePair items, so an entry {3: "Name"}
            // shows "Name" and gives SelectedValue 3.
            cmbFieldName.DataSource = new BindingSource(m_dicPLUFieldInfo, null);
            cmbFieldName.DisplayMember = "Value";
            cmbFieldName.ValueMember = "Key";
        }
        #endregion
        /// <summary>
        /// An empty source box is reported first, so only one message appears per click; the dialog
        /// stays open until both boxes have text.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSourceText.Text))
            {
                // InputSrcText
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "MSG_INPUT_SRC_TEXT", "Please Input the Source Text."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (string.IsNullOrEmpty(txtTargetText.Text))
            {
                // InputTarTest
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.EditReplaceDataForm, "MSG_INPUT_TAR_TEXT", "Please Input the Target Text."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The same test is repeated because the messages above do not stop the method.
            // Whitespace-only text passes it.
            if (!string.IsNullOrEmpty(txtSourceText.Text) && !string.IsNullOrEmpty(txtTargetText.Text))
            {
                m_strFieldName = cmbFieldName.Text;
                m_strSourceText = txtSourceText.Text;
                m_strTargetText = txtTargetText.Text;
                // SelectedValue holds the boxed int key of the chosen entry.
                m_nID = Convert.ToInt32(cmbFieldName.SelectedValue);
                // Setting DialogResult closes the modal dialog and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
        }

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel closes the dialog through its DialogResult without setting the result fields.
        /// AcceptButton makes Enter run btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmReplaceData));
            this.lblField = new Label();
            this.lblSourceText = new Label();
            this.lblTargetText = new Label();
            this.cmbFieldName = new ComboBox();
            this.txtSourceText = new TextBox();
            this.txtTargetText = new TextBox();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.Location = new Point(26, 31);
            this.lblField.Name = "lblField";
            this.lblField.Size = new Size(36, 12);
            this.lblField.TabIndex = 70;
            this.lblField.Text = "Field:";
            // 
            // lblSourceText
            // 
            this.lblSourceText.AutoSize = true;
            this.lblSourceText.Location = new Point(26, 57);
            this.lblSourceText.Name = "lblSourceText";
            this.lblSourceText.Size = new Size(78, 12);
            this.lblSourceText.TabIndex = 71;
            this.lblSourceText.Text = "Source Text:";
            // 
            // lblTargetText
            // 
            this.lblTargetText.AutoSize = true;
            this.lblTargetText.Location = new Point(26, 84);
            this.lblTargetText.Name = "lblTargetText";
            this.lblTargetText.Size = new Size(74, 12);
            this.lblTargetText.TabIndex = 72;
            this.lblTargetText.Text = "Target Text:";
            // 
            // cmbFieldName
            // 
            this.cmbFieldName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFieldName.FormattingEnabled = true;
            this.cmbFieldName.Location = new Point(111, 27);
            this.cmbFieldName.Name = "cmbFieldName";
            this.cmbFieldName.Size = new Size(156, 20);
            this.cmbFieldName.TabIndex = 73;
            // 
            // txtSourceText
            // 
            this.txtSourceText.Location = new Point(111, 53);
            this.txtSourceText.Name = "txtSourceText";
            this.txtSourceText.Size = new Size(412, 21);
            this.txtSourceText.TabIndex = 74;
            // 
            // txtTargetText
            // 
            this.txtTargetText.Location = new Point(111, 80);
            this.txtTargetText.Name = "txtTargetText";
            this.txtTargetText.Size = new Size(412, 21);
            this.txtTargetText.TabIndex = 75;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(448, 119);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 76;
            this.btnCancel.Text = "Cencel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(367, 119);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 77;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // frmReplaceData
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(537, 154);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtTargetText);
            this.Controls.Add(this.txtSourceText);
            this.Controls.Add(this.cmbFieldName);
            this.Controls.Add(this.lblTargetText);
            this.Controls.Add(this.lblSourceText);
            this.Controls.Add(this.lblField);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReplaceData";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Edit Replace Data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    #region ReplaceData
    /// <summary>
    /// Holds a field code with its source and target text; the private setters mean values are set
    /// only through the constructor.
    /// </summary>
    class ReplaceData
    {
        public int nCode { get; private set; }
        public string strSourceText { get; private set; }
        public string strTargetText { get; private set; }

        public ReplaceData(int nCode, string strSourceText, string strTargetText)
        {
            this.nCode = nCode;
            this.strSourceText = strSourceText;
            this.strTargetText = strTargetText;
        }
    }
    #endregion
}
