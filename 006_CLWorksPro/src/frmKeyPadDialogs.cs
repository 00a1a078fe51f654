/*
 * Provides a shared base dialog with a top-down stack of caption/control rows and OK/Cancel
 * buttons, plus small dialogs built on it. Each subclass constructor adds its controls with AddRow
 * and seeds its public properties. Its OnConfirm override copies the control values back into
 * those properties. OK runs OnConfirm and closes with OKResult only when it returns true. Cancel
 * closes through its DialogResult without calling OnConfirm, so the properties keep their
 * constructor values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using KeyPad;

namespace CL_Works_Pro
{
    /// <summary>
    /// 키패드 편집기의 작은 대화상자들이 쓰는 틀: 위에서 아래로 쌓이는 입력 줄과 확인/취소 단추.
    /// </summary>
    public class frmKeyPadDialogBase : Form
    {
        private FlowLayoutPanel pnlRows;
        protected Button btnOK;
        protected Button btnCancel;

        public frmKeyPadDialogBase(string strTitle)
        {
            this.Text = strTitle;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            pnlRows = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            btnCancel = new Button() { Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "BTN_CANCEL", "Cancel"), DialogResult = DialogResult.Cancel };
            btnOK = new Button() { Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "BTN_OK", "OK") };
            // btnOK has no DialogResult of its own, so the form stays open unless OnConfirm
            // returns true. That lets a subclass show an error and keep the user in the dialog.
            btnOK.Click += (s, e) => { if (OnConfirm()) { this.DialogResult = OKResult; this.Close(); } };
            // With RightToLeft flow, the first button added sits at the far right, so Cancel ends
            // up right of OK.
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            this.Controls.Add(pnlRows);
            this.Controls.Add(pnlButtons);
            // Enter triggers btnOK's Click, so it runs the same OnConfirm check. Escape maps to
            // Cancel.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// 확인 단추가 돌려주는 결과
        /// </summary>
        protected virtual DialogResult OKResult { get { return DialogResult.OK; } }

        /// <summary>
        /// 확인을 눌렀을 때 값을 읽는다; false 면 닫지 않는다.
        /// </summary>
        protected virtual bool OnConfirm() { return true; }

        protected T AddRow<T>(string strCaption, T ctrl) where T : Control
        {
            FlowLayoutPanel row = new FlowLayoutPanel() { AutoSize = true, WrapContents = false };
            row.Controls.Add(new Label() { Text = strCaption, Width = 120, TextAlign = ContentAlignment.MiddleLeft });
            // Narrow controls are widened to 200 pixels so the rows line up, e.g. a 100-pixel
            // combo becomes 200. Wider ones such as the 260-pixel file box keep their width, and
            // check and radio buttons keep theirs.
            if (ctrl.Width < 200 && !(ctrl is CheckBox) && !(ctrl is RadioButton)) ctrl.Width = 200;
            row.Controls.Add(ctrl);
            pnlRows.Controls.Add(row);
            return ctrl;
        }

        /// <summary>
        /// Selects the matching item when it is in the list, otherwise the first one. An empty list
        /// leaves no selection.
        /// </summary>
        protected static ComboBox NewCombo<T>(IEnumerable<T> items, T selected)
        {
            ComboBox cmb = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (T item in items) cmb.Items.Add(item);
            cmb.SelectedItem = selected;
            if (cmb.SelectedIndex < 0 && cmb.Items.Count > 0) cmb.SelectedIndex = 0;
            return cmb;
        }

        protected void ShowError(string strKey, string strDefault)
        {
            // The message text comes from the KeyPadForm caption table with strDefault as
            // fallback, and the dialog title is reused as the box title.
            MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, strKey, strDefault), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// 키 이름 바꾸기
    /// </summary>
    public class frmEditKeyName : frmKeyPadDialogBase
    {
        private TextBox txtName;
        public string KeyName { get; private set; }

        public frmEditKeyName(string strKeyName)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_KEY_NAME", "Key name"))
        {
            // Keeps the passed name so a cancelled dialog still reports the original.
            KeyName = strKeyName;
            txtName = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KEY_NAME", "Name"), new TextBox() { Text = strKeyName ?? string.Empty });
        }

        protected override bool OnConfirm()
        {
            KeyName = txtName.Text;
            return true;
        }
    }

    /// <summary>
    /// 키 모양 (글자 크기, 글자 색, 바탕 색, 이름): CL7200/CL8000
    /// </summary>
    public class frmEditKeyStyle : frmKeyPadDialogBase
    {
        private NumericUpDown numFontSize;
        private ComboBox cmbFontColor;
        private ComboBox cmbBackColor;
        private TextBox txtName;

        public new int FontSize { get; private set; }
        public KeyFontColor FontColor { get; private set; }
        public KeyBackColor BackgroundColor { get; private set; }
        public string strKeyName { get; private set; }

        public frmEditKeyStyle(KeyPadData data, CtrlKeyMain key) : this(key) { }
        public frmEditKeyStyle(KeyPadDataV2 data, CtrlKeyMain key) : this(key) { }

        private frmEditKeyStyle(CtrlKeyMain key)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_KEY_STYLE", "Key style"))
        {
            FontSize = key.NormalKey.FontSize;
            // Reverse lookups turn the key's actual colors into enum values, falling back to Black
            // and White when a color is not in the tables.
            FontColor = KeypadTools.dicKeyFontColorToColor.FindKeyByValue(key.ForeColor, KeyFontColor.Black);
            BackgroundColor = KeypadTools.dicKeyBackColorToColor.FindKeyByValue(key.BackgroundColor, KeyBackColor.White);
            strKeyName = key.NormalKey.Text;

            // The value is clamped into 6..72 because a NumericUpDown rejects a Value outside
            // Minimum/Maximum, e.g. a stored size of 80 shows as 72 and 4 shows as 6.
            numFontSize = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "FONT_SIZE", "Font size"), new NumericUpDown() { Minimum = 6, Maximum = 72, Value = Math.Max(6, Math.Min(72, FontSize)) });
            cmbFontColor = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "FONT_COLOR", "Font color"), NewCombo(KeypadTools.dicKeyFontColorToColor.Keys, FontColor));
            cmbBackColor = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "BACK_COLOR", "Back color"), NewCombo(KeypadTools.dicKeyBackColorToColor.Keys, BackgroundColor));
            txtName = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KEY_NAME", "Name"), new TextBox() { Text = strKeyName ?? string.Empty });
        }

        protected override bool OnConfirm()
        {
            FontSize = (int)numFontSize.Value;
            // These casts need an item to be selected. NewCombo provides one whenever the color
            // tables have entries.
            FontColor = (KeyFontColor)cmbFontColor.SelectedItem;
            BackgroundColor = (KeyBackColor)cmbBackColor.SelectedItem;
            strKeyName = txtName.Text;
            return true;
        }
    }

    /// <summary>
    /// 키 이미지 고르기: 파일을 골라 키 크기로 미리 보고, Yes 로 돌려준다.
    /// </summary>
    public class frmImageEditor : frmKeyPadDialogBase
    {
        private PictureBox picPreview;
        private TextBox txtFile;
        public string CurrentFile { get; private set; }

        /// <summary>
        /// Callers of this dialog must test for DialogResult.Yes rather than OK.
        /// </summary>
        protected override DialogResult OKResult { get { return DialogResult.Yes; } }

        public frmImageEditor(int nWidth, int nHeight, string strFile)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_IMAGE_EDITOR", "Key image"))
        {
            CurrentFile = strFile;
            txtFile = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "IMAGE_FILE", "Image file"), new TextBox() { ReadOnly = true, Text = strFile ?? string.Empty, Width = 260 });
            Button btnBrowse = AddRow(string.Empty, new Button() { Text = "..." });
            btnBrowse.Width = 60;
            // The preview is at least 40 by 40 pixels, e.g. a 30 by 90 key gives a 40 by 90 box.
            // Zoom mode keeps the picture's aspect ratio inside it.
            picPreview = AddRow(string.Empty, new PictureBox() { Size = new Size(Math.Max(40, nWidth), Math.Max(40, nHeight)), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle });
            picPreview.Image = KeypadTools.GetImageFromFile(strFile);
            // Browsing only updates the text box and preview; CurrentFile changes only when the
            // choice is confirmed.
            btnBrowse.Click += (s, e) =>
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Image|*.bmp;*.jpg;*.jpeg;*.png;*.gif";
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = ofd.FileName;
                    picPreview.Image = KeypadTools.GetImageFromFile(ofd.FileName);
                }
            };
        }

        protected override bool OnConfirm()
        {
            // Rejects an empty path, a file that is not on disk, or an extension that fails the
            // image check, and keeps the dialog open.
            if (string.IsNullOrEmpty(txtFile.Text) || !File.Exists(txtFile.Text) || !txtFile.Text.ValidateImageFileExtension())
            {
                ShowError("MSG_INVALID_IMAGE", "Choose an image file.");
                return false;
            }
            CurrentFile = txtFile.Text;
            return true;
        }
    }

    /// <summary>
    /// 새 CL5000 계열 키패드의 부서 고르기 (부서 표: Code, DeptName)
    /// </summary>
    public class frmSelectDeptNo : frmKeyPadDialogBase
    {
        private ComboBox cmbDept;
        public int DeptNo { get; private set; }

        public frmSelectDeptNo(DataTable tblDept)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_SELECT_DEPT", "Department"))
        {
            // Starts from the default department so the property has a value even if the dialog is
            // cancelled.
            DeptNo = KeypadTools.DEFAULT_DEPT_NO;
            cmbDept = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "DEPARTMENT", "Department"), new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList });
            if (tblDept != null && tblDept.Columns.Contains("Code"))
            {
                foreach (DataRow row in tblDept.Rows)
                {
                    // Each row becomes a number/text pair, e.g. Code 3 and DeptName "Meat" give
                    // "3. Meat". Without a DeptName column the text is just "3. ".
                    int nCode = row["Code"].ToType(0);
                    string strName = tblDept.Columns.Contains("DeptName") ? row["DeptName"].ToType(string.Empty) : string.Empty;
                    cmbDept.Items.Add(new KeyValuePair<int, string>(nCode, string.Format("{0}. {1}", nCode, strName)));
                }
            }
            // Guarantees at least one entry, so setting SelectedIndex to 0 below cannot fail.
            if (cmbDept.Items.Count == 0)
                cmbDept.Items.Add(new KeyValuePair<int, string>(KeypadTools.DEFAULT_DEPT_NO, KeypadTools.DEFAULT_DEPT_NO.ToString()));
            // The combo shows the formatted Value, while OnConfirm reads the numeric Key.
            cmbDept.DisplayMember = "Value";
            cmbDept.SelectedIndex = 0;
        }

        protected override bool OnConfirm()
        {
            // DropDownList style and the guaranteed first selection mean SelectedItem is always
            // one of the added pairs here.
            DeptNo = ((KeyValuePair<int, string>)cmbDept.SelectedItem).Key;
            return true;
        }
    }

    /// <summary>
    /// CL7200 U/Pole 키패드 형식: 카테고리와 페이지가 있는 V2 또는 예전 형식
    /// </summary>
    public class frmSelectCL7200UKeypadStyle : frmKeyPadDialogBase
    {
        private RadioButton rdoV2;
        public bool IsV2 { get; private set; }

        public frmSelectCL7200UKeypadStyle()
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_KEYPAD_STYLE", "Keypad style"))
        {
            // Starts as V2, matching the pre-checked first radio button and the result of a
            // cancelled dialog.
            IsV2 = true;
            rdoV2 = AddRow(string.Empty, new RadioButton() { Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "STYLE_V2", "Categories and pages"), Checked = true, AutoSize = true });
            AddRow(string.Empty, new RadioButton() { Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "STYLE_V1", "Key sets"), AutoSize = true });
        }

        protected override bool OnConfirm()
        {
            // Only rdoV2 is read, so the result is V2 exactly when that button is checked.
            IsV2 = rdoV2.Checked;
            return true;
        }
    }
}
