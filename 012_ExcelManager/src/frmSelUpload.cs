/*
 * Asks the user whether incoming data should update the existing list or replace it, and reports
 * the choice through DialogResult: OK for update, Ignore for replace. The constructor builds the
 * two buttons, then swaps their texts for looked-up captions, choosing wording for scale retrieval
 * or for import.
 */
using System;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace ExcelManager
{
    public partial class frmSelUpload : Form
    {
        public frmSelUpload(bool IsUpdate = true)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the buttons it relabels are created there.
            LoadCaption(IsUpdate);
        }

        private void LoadCaption(bool IsUpdate)
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "SELECT_UPDATE_TYPE", "Select Update Type");

            // The default true gives scale wording; false gives import wording. Each lookup passes
            // a key and fallback text.
            if (IsUpdate)
            {
                btnUpdatePLU.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_UPDATE", "Update existing data with\u00A0data retrieved from the scale.");
                btnReplacePLU.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_NEW", "Clear all data in list and insert new data retrieved from the scale.");
            }
            else
            {
                btnUpdatePLU.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_IMPORT_UPDATE", "Update existing Data with the Imported Data.");
                btnReplacePLU.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_IMPORT_NEW", "Clear All Data in the List and Insert the Imported Data.");
            }
        }

        private void btnUpdatePLU_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnReplacePLU_Click(object sender, EventArgs e)
        {
            // Ignore marks replace, so it stays distinct from Cancel, which the form returns when
            // closed without a button.
            this.DialogResult = DialogResult.Ignore;
            this.Close();
        }
    }
}
