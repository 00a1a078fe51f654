/*
 * Lets the user pick where parameter captions come from: one .rom file, or a parameter .csv file
 * with an optional PLU .csv file. The constructor picks the radio button from the extension of the
 * previous path. SetEnable ties the ROM box and the parameter box, with their browse buttons, to
 * their radio buttons. BrowseFile fills a box from an open-file dialog. Only OK copies the trimmed
 * paths into the three public fields and empties the ones the other choice does not use, so after
 * Cancel they keep their empty initial values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// 파라미터 파일 선택 (frmParameter): either a scale .rom file, or a parameter caption .csv
    /// file, with or without a PLU caption .csv file. OK hands the names back in m_strROMFile,
    /// m_strParameterFile and m_strPLUFile.
    /// </summary>
    public class frmSelectParameterFile : Form
    {
        /// <summary>
        /// Filled only by OK with the trimmed text box values; a field the chosen option does not
        /// use is set to empty.
        /// </summary>
        public string m_strParameterFile = string.Empty;
        public string m_strPLUFile = string.Empty;
        public string m_strROMFile = string.Empty;

        private RadioButton rdoRom;
        private RadioButton rdoCSV;
        private TextBox txtROMFile;
        private TextBox txtParameterFile;
        private TextBox txtPLUFile;
        private Button btnROMFile;
        private Button btnParameterFile;
        private Button btnPLUFile;
        private Button btnOK;
        private Button btnCancel;

        /// <param name="strParameterFile">the last parameter file (.rom or .csv)</param>
        /// <param name="strPLUFile">the last PLU caption file</param>
        public frmSelectParameterFile(string strParameterFile, string strPLUFile)
        {
            InitializeComponent();
            LoadCaption();

            // GetExtension keeps the dot and the comparison ignores case, so a previous path
            // ending in .ROM or .rom selects the ROM option; any other path, or none, takes the
            // CSV branch.
            if (!string.IsNullOrEmpty(strParameterFile) && frmParameter.FILE_ROM.Equals(Path.GetExtension(strParameterFile), StringComparison.OrdinalIgnoreCase))
            {
                txtROMFile.Text = strParameterFile;
                rdoRom.Checked = true;
            }
            else
            {
                txtParameterFile.Text = strParameterFile ?? string.Empty;
                // The CSV option is chosen when either previous path is given; with both empty the
                // dialog falls back to the ROM option with blank boxes.
                rdoCSV.Checked = !string.IsNullOrEmpty(strParameterFile) || !string.IsNullOrEmpty(strPLUFile);
                rdoRom.Checked = !rdoCSV.Checked;
            }
            txtPLUFile.Text = strPLUFile ?? string.Empty;
            // Called directly so the enabled state matches the radio buttons whether or not a
            // CheckedChanged event fired during construction.
            SetEnable();
        }

        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm, "SELECT_FILE", "Parameter file");
            rdoRom.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm, "ROM_FILE", "ROM file (.rom)");
            rdoCSV.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm, "CSV_FILE", "Caption files (.csv): parameter / PLU");
            btnOK.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "OK", "OK");
            btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "CANCEL", "Cancel");
        }

        private void SetEnable()
        {
            txtROMFile.Enabled = btnROMFile.Enabled = rdoRom.Checked;
            txtParameterFile.Enabled = btnParameterFile.Enabled = rdoCSV.Checked;
        }

        private void BrowseFile(TextBox txtFile, string strExtension)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // With strExtension ".ext" the filter reads "*.ext|*.ext|*.*|*.*": the first entry
                // shows only that extension, the second shows all files.
                dlg.Filter = string.Format("*{0}|*{0}|*.*|*.*", strExtension);
                // InitialDirectory is set only when the box already names an existing file;
                // otherwise the dialog opens in its default folder.
                if (File.Exists(txtFile.Text))
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(txtFile.Text);
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The ROM file carries the PLU captions too, so the PLU file goes with the CSV choice.
            if (rdoRom.Checked)
            {
                m_strROMFile = txtROMFile.Text.Trim();
                m_strParameterFile = string.Empty;
                m_strPLUFile = string.Empty;
            }
            else
            {
                m_strROMFile = string.Empty;
                m_strParameterFile = txtParameterFile.Text.Trim();
                m_strPLUFile = txtPLUFile.Text.Trim();
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.rdoRom = new RadioButton();
            this.rdoCSV = new RadioButton();
            this.txtROMFile = new TextBox();
            this.txtParameterFile = new TextBox();
            this.txtPLUFile = new TextBox();
            this.btnROMFile = new Button();
            this.btnParameterFile = new Button();
            this.btnPLUFile = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.rdoRom.Name = "rdoRom";
            this.rdoRom.Location = new Point(12, 12);
            this.rdoRom.Size = new Size(420, 22);
            this.rdoRom.CheckedChanged += (s, e) => SetEnable();
            this.txtROMFile.Name = "txtROMFile";
            this.txtROMFile.Location = new Point(30, 38);
            this.txtROMFile.Size = new Size(370, 21);
            this.btnROMFile.Name = "btnROMFile";
            this.btnROMFile.Location = new Point(404, 36);
            this.btnROMFile.Size = new Size(30, 24);
            this.btnROMFile.Text = "...";
            this.btnROMFile.Click += (s, e) => BrowseFile(txtROMFile, frmParameter.FILE_ROM);

            this.rdoCSV.Name = "rdoCSV";
            this.rdoCSV.Location = new Point(12, 72);
            this.rdoCSV.Size = new Size(420, 22);
            this.rdoCSV.CheckedChanged += (s, e) => SetEnable();
            this.txtParameterFile.Name = "txtParameterFile";
            this.txtParameterFile.Location = new Point(30, 98);
            this.txtParameterFile.Size = new Size(370, 21);
            this.btnParameterFile.Name = "btnParameterFile";
            this.btnParameterFile.Location = new Point(404, 96);
            this.btnParameterFile.Size = new Size(30, 24);
            this.btnParameterFile.Text = "...";
            this.btnParameterFile.Click += (s, e) => BrowseFile(txtParameterFile, frmParameter.FILE_CSV);
            this.txtPLUFile.Name = "txtPLUFile";
            this.txtPLUFile.Location = new Point(30, 126);
            this.txtPLUFile.Size = new Size(370, 21);
            this.btnPLUFile.Name = "btnPLUFile";
            this.btnPLUFile.Location = new Point(404, 124);
            this.btnPLUFile.Size = new Size(30, 24);
            this.btnPLUFile.Text = "...";
            this.btnPLUFile.Click += (s, e) => BrowseFile(txtPLUFile, frmParameter.FILE_CSV);

            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(262, 164);
            this.btnOK.Size = new Size(84, 28);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(350, 164);
            this.btnCancel.Size = new Size(84, 28);
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(446, 204);
            this.Controls.AddRange(new Control[] { this.rdoRom, this.txtROMFile, this.btnROMFile, this.rdoCSV,
                this.txtParameterFile, this.btnParameterFile, this.txtPLUFile, this.btnPLUFile, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmSelectParameterFile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
