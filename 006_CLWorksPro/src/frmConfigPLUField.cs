/*
 * Lets the user choose which PLU fields are in use, with general fields and logistics fields shown
 * in two checked lists built from the application's PLU field schema. Each list row maps through
 * an index-to-code dictionary back to a schema FieldInfo, whose level sets the check state on load
 * and decides which level is written back on save. Check changes only take effect while a per-list
 * authorization flag is true, because the ItemCheck handlers undo any change made while it is
 * false, so rows are toggled by the click handlers and the buttons. The host calls OnCallFunctions
 * with Save to write the levels through SetPLUFieldLevel and update the in-memory schema, while
 * the disclosure and packing option boxes store their settings as soon as they change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Zaldetor;
using FieldLevels = Zaldetor.LibDefines.FieldLevelType;
using static Zaldetor.LibConfig;
using AlteVik.AppDefines;
using static AlteVik.AppFunctions;
using static AlteVik.WinAPI;
using static AlteVik.AppInformation;
using static AlteVik.AppPath;

namespace CL_Works_Pro
{
    /// <summary>
    /// Implements IDataTransaction so the host can drive the form through OnCallFunctions,
    /// SendDataToMain and ReceiveDataFromMain.
    /// </summary>
    public class frmConfigPLUField : Form, AlteVik.AppDefines.IDataTransaction
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTipField;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Panel pnlFieldList;
        private System.Windows.Forms.Label lblFieldSelTitle;
        private System.Windows.Forms.CheckBox chkUseLogistics;
        private System.Windows.Forms.CheckedListBox chkListPLUField;
        private System.Windows.Forms.Label lblLogisticsField;
        private System.Windows.Forms.Panel pnlLogisticsField;
        private System.Windows.Forms.CheckedListBox chkListLogiticsPLUField;
        private System.Windows.Forms.CheckBox chkUseDisclosureMeatPrice;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.CheckBox chkUsePackingPrice;

        /// <summary>
        /// Maps a row index of chkListPLUField to the field code (FieldInfo.nCode) that row shows;
        /// it is cleared and refilled together with the list in LoadAllFieldData, so its keys match
        /// the current row indices.
        /// </summary>
        private Dictionary<int, int> m_dicListIndexToPluID = new Dictionary<int, int>();
        /// <summary>
        /// Same mapping for chkListLogiticsPLUField rows.
        /// </summary>
        private Dictionary<int, int> m_dicListIndexToPluLogisticID = new Dictionary<int, int>();

        public frmConfigPLUField()
        {
            // InitializeComponent must run first, because it creates the controls and wires their
            // CheckedChanged handlers; Initialization then sets the option boxes, which can
            // already fire those handlers (a stored packing-price flag of 1 rewrites the schema
            // value and reloads the lists) before InitializeFieldSelection builds the lists again.
            InitializeComponent();
            Initialization();
            LoadCaption();
            InitializeFieldSelection();
            // For the AR and IR country codes every control is switched to right-to-left layout
            // through SetRTLToAllControl.
            if (AlteVik.AppInformation.AppCountryCode == AppCountryCodeName.AR || AlteVik.AppInformation.AppCountryCode == AppCountryCodeName.IR)
            {
                AlteVik.AppFunctions.SetRTLToAllControl(this.Controls);
            }
        }

        /// <summary>
        /// Entry point for host commands: only Save does any work and returns the result of
        /// ProcSavePLUField, and any other code returns true.
        /// </summary>
        public bool OnCallFunctions(AlteVik.AppDefines.AppFuncCode functions)
        {
            bool bReturn = true;

            if (functions == AlteVik.AppDefines.AppFuncCode.Save)
            {
                bReturn = ProcSavePLUField();
            }

            return bReturn;
        }

        /// <summary>
        /// Nothing is sent to the main window, so this always reports success.
        /// </summary>
        public bool SendDataToMain(AlteVik.AppDefines.AppFuncCode functions)
        {
            bool bReturn = true;

            return bReturn;
        }

        public void ReceiveDataFromMain(AlteVik.AppDefines.StRecvDataFromScale recvData)
        {
        }

        /// <summary>
        /// Sets the three option boxes from the stored 1/0 settings, then shows only the options
        /// that fit the country code: packing price for KR and disclosure meat price for CN.
        /// chkUseLogistics is shown explicitly for RU and otherwise keeps its designer visibility.
        /// </summary>
        private void Initialization()
        {
            chkUseLogistics.Checked = AlteVik.AppInformation.AppUseLogisticsFields == 1 ? true : false;
            chkUseDisclosureMeatPrice.Checked = AlteVik.AppInformation.AppUseDisclosureMeatPrice == 1 ? true : false;
            chkUsePackingPrice.Checked = AlteVik.AppInformation.AppUsePackingPrice == 1 ? true : false;

            switch (AlteVik.AppInformation.AppCountryCode)
            {
                case AppCountryCodeName.UN:
                    chkUsePackingPrice.Hide();
                    chkUseDisclosureMeatPrice.Hide();
                    break;
                case AppCountryCodeName.KR:
                    chkUsePackingPrice.Show();
                    chkUseDisclosureMeatPrice.Hide();
                    break;
                case AppCountryCodeName.CN:
                    chkUseDisclosureMeatPrice.Show();
                    chkUsePackingPrice.Hide();
                    break;
                case AppCountryCodeName.RU:
                    chkUseLogistics.Show();
                    chkUsePackingPrice.Hide();
                    chkUseDisclosureMeatPrice.Hide();
                    break;
                case AppCountryCodeName.EU:
                    chkUsePackingPrice.Hide();
                    chkUseDisclosureMeatPrice.Hide();
                    break;
                default:
                    chkUsePackingPrice.Hide();
                    chkUseDisclosureMeatPrice.Hide();
                    break;
            }
        }

        /// <summary>
        /// Each GetCaption call passes this form's caption category, a caption key and an English
        /// default text; chkUsePackingPrice keeps its designer text.
        /// </summary>
        public void LoadCaption()
        {
            lblFieldSelTitle.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "FIELD_SEL_TITLE", "Select PLU Fields");
            btnSelectAll.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "BTN_SELECT_ALL", "Select All");
            btnClearAll.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "BTN_CLEAR_ALL", "Clear All");
            btnDefault.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "BTN_DEFAULT", "Default");
            btnRestore.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "BTN_RESTORE", "Restore");
            chkUseLogistics.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "USE_LOGISTICS_FIELDS", "Use Logistics Fields");
            chkUseDisclosureMeatPrice.Text = AlteVik.AppFunctions.GetCaption(AppCaptionCategory.PLUFieldSetForm, "USE_DISCLOSURE_MEAT_PRICE", "Use Disclosure Meat Price");
        }

        /// <summary>
        /// Closing is never blocked, so unsaved check changes are dropped without a prompt.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            bool bReturn = true;

            return bReturn;
        }

        #region Custom Functions

        private void InitializeFieldSelection()
        {
            LoadAllFieldData();
        }

        /// <summary>
        /// Rebuilds both lists from the schema keyed by DB name, skipping entries with an empty
        /// name or level 0. Fields with bLogistics 0 go to the general list and all others to the
        /// logistics list. Example: a non-logistics field with code 12 and level 2 is added as,
        /// say, row 5, shown checked, and the map gets 5 -&gt; 12. Reloading discards any unsaved
        /// check changes.
        /// </summary>
        private void LoadAllFieldData()
        {
            int nIndex = 0;
            Dictionary<string, FieldInfo> dicFieldList;

            // Lists and maps are cleared together so the indices returned by Items.Add start again
            // at 0 and line up with the map keys.
            m_dicListIndexToPluID.Clear();
            m_dicListIndexToPluLogisticID.Clear();
            chkListPLUField.Items.Clear();
            chkListLogiticsPLUField.Items.Clear();

            dicFieldList = AlteVik.AppInformation.GetPLUFieldSchemaByDBName();

            LibConfig libConfig = LibConfig.Instance;

            // Logistics 필드 Use Logistics 체크 안되어있으면 그냥 비활성화
            nIndex = 0;
            // Both flags are set true so that the SetItemCheckState calls below pass the ItemCheck
            // handlers instead of being reverted.
            AuthorizeListPLUFieldCheck = true;
            AuthorizeListPLULogisticsCheck = true;

            foreach (FieldInfo fieldInfo in dicFieldList.Values)
            {
                if (!String.IsNullOrEmpty(fieldInfo.strName) && fieldInfo.nLevel != 0)
                {
                    if (fieldInfo.bLogistics == 0)
                    {
                        nIndex = chkListPLUField.Items.Add(fieldInfo.strName);
                        m_dicListIndexToPluID.Add(nIndex, (int)fieldInfo.nCode);
                        // A field at level 3 starts unchecked; every other level, Lv1 included,
                        // starts checked.
                        if (fieldInfo.nLevel == 3)
                        {
                            chkListPLUField.SetItemCheckState(nIndex, CheckState.Unchecked);
                        }
                        else
                        {
                            chkListPLUField.SetItemCheckState(nIndex, CheckState.Checked);
                        }
                    }
                    else
                    {
                        nIndex = chkListLogiticsPLUField.Items.Add(fieldInfo.strName);
                        m_dicListIndexToPluLogisticID.Add(nIndex, (int)fieldInfo.nCode);
                        if (fieldInfo.nLevel == 3)
                        {
                            chkListLogiticsPLUField.SetItemCheckState(nIndex, CheckState.Unchecked);
                        }
                        else
                        {
                            chkListLogiticsPLUField.SetItemCheckState(nIndex, CheckState.Checked);
                        }

                        // Visibility follows the stored AppUseLogisticsFields setting rather than
                        // the checkbox, and it is only set when at least one logistics field
                        // exists; with none, the list keeps its current visibility.
                        if (AlteVik.AppInformation.AppUseLogisticsFields == 0)
                        {
                            chkListLogiticsPLUField.Enabled = false;
                            chkListLogiticsPLUField.Visible = false;
                            lblLogisticsField.Visible = false;
                        }
                        else
                        {
                            chkListLogiticsPLUField.Enabled = true;
                            chkListLogiticsPLUField.Visible = true;
                            lblLogisticsField.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each non-Lv1 field, picks a level from the row's check state: checked becomes
        /// Lv2_UserUnavailable and unchecked becomes Lv3_OsDependant, while Lv1 fields are left
        /// alone. Each level is written under section PLU_STRUCTURE_ALL with key
        /// PLU_FIELD{code}_LEVEL and also stored in the in-memory schema. Always returns true.
        /// </summary>
        private bool ProcSavePLUField()
        {
            bool bResult = true;
            int nFieldCount = 0;
            int nSelectFieldId = 0;
            int nSelectedLevel = 0;
            CheckState cs = CheckState.Unchecked;
            string strKey = string.Empty;

            // 공용 필드
            nFieldCount = chkListPLUField.Items.Count;
            for (int idx = 0; idx < nFieldCount; idx++)
            {
                // originalLevel is read from GetPLUFieldSchema, which this method itself updates,
                // so after one save it holds the level that save wrote rather than the level the
                // row was loaded with.
                nSelectFieldId = GetFieldInfoByListIndex(m_dicListIndexToPluID, idx).nCode;
                byte originalLevel = GetFieldInfoByListIndex(m_dicListIndexToPluID, idx).nLevel;

                cs = chkListPLUField.GetItemCheckState(idx);
                nSelectedLevel = (int)FieldLevels.Lv1; // default
                // Lv1 fields are mandatory and are never rewritten, whatever their check state.
                if (originalLevel != (int)FieldLevels.Lv1)
                {
                    if (cs == CheckState.Checked)
                    {
                        nSelectedLevel = (int)FieldLevels.Lv2_UserUnavailable;
                    }
                    else
                    {
                        nSelectedLevel = (int)FieldLevels.Lv3_OsDependant;
                    }

                    // Key
                    strKey = string.Format("PLU_FIELD{0}_LEVEL", nSelectFieldId);

                    // Example: field code 7, originally Lv2 and now unchecked, writes the numeric
                    // value of Lv3_OsDependant as text under key PLU_FIELD7_LEVEL.
                    AlteVik.WinAPI.SetPLUFieldLevel("PLU_STRUCTURE_ALL", strKey, nSelectedLevel.ToString(), null);
                    // Keeps the in-memory schema in step with what was just written, so Restore
                    // and later saves see the new level.
                    AlteVik.AppInformation.GetPLUFieldSchema()[nSelectFieldId].nLevel = (byte)nSelectedLevel;
                }
            }

            // 물류 필드
            nFieldCount = chkListLogiticsPLUField.Items.Count;
            for (int idx = 0; idx < nFieldCount; idx++)
            {
                nSelectFieldId = GetFieldInfoByListIndex(m_dicListIndexToPluLogisticID, idx).nCode;
                byte originalLevel = GetFieldInfoByListIndex(m_dicListIndexToPluLogisticID, idx).nLevel;

                cs = chkListLogiticsPLUField.GetItemCheckState(idx);
                nSelectedLevel = (int)FieldLevels.Lv1; // default
                if (originalLevel != (int)FieldLevels.Lv1)
                {
                    if (cs == CheckState.Checked)
                        nSelectedLevel = (int)FieldLevels.Lv2_UserUnavailable;
                    else
                        nSelectedLevel = (int)FieldLevels.Lv3_OsDependant;

                    // 물류를 사용안할 경우 Lv3으로 변경
                    if (!chkUseLogistics.Checked)
                    {
                        // With logistics turned off, every non-Lv1 logistics field is saved as
                        // Lv3_OsDependant, whatever its check state.
                        nSelectedLevel = (int)FieldLevels.Lv3_OsDependant;
                    }

                    // Key
                    strKey = string.Format("PLU_FIELD{0}_LEVEL", nSelectFieldId);

                    AlteVik.WinAPI.SetPLUFieldLevel("PLU_STRUCTURE_ALL", strKey, nSelectedLevel.ToString(), null);

                    // With disclosure meat price on, keys PLU_FIELD14_LEVEL and PLU_FIELD43_LEVEL
                    // are written as 2 here, once for each non-Lv1 logistics row; if there is no
                    // such row, they are not written.
                    if (AlteVik.AppInformation.AppUseDisclosureMeatPrice == 1)
                    {
                        AlteVik.WinAPI.SetPLUFieldLevel("PLU_STRUCTURE_ALL", "PLU_FIELD14_LEVEL", "2", null);
                        AlteVik.WinAPI.SetPLUFieldLevel("PLU_STRUCTURE_ALL", "PLU_FIELD43_LEVEL", "2", null);
                    }

                    AlteVik.AppInformation.GetPLUFieldSchema()[nSelectFieldId].nLevel = (byte)nSelectedLevel;
                }
            }

            // The logistics setting is stored only at save time, unlike the disclosure and packing
            // options, which are stored as soon as their boxes change.
            if (chkUseLogistics.Checked)
                AlteVik.AppInformation.AppUseLogisticsFields = 1;
            else
                AlteVik.AppInformation.AppUseLogisticsFields = 0;

            return bResult;
        }

        /// <summary>
        /// Resolves a row index to its FieldInfo through the given map and then GetPLUFieldSchema.
        /// It returns null when the index has no map entry (for example a SelectedIndex of -1) or
        /// the code is not in the schema.
        /// </summary>
        private FieldInfo GetFieldInfoByListIndex(Dictionary<int, int> dicList, int nIndex)
        {
            int nSelFieldId = 0;
            FieldInfo pFieldInfo = null;

            if (dicList.ContainsKey(nIndex))
            {
                nSelFieldId = dicList[nIndex];
                if (AlteVik.AppInformation.GetPLUFieldSchema().ContainsKey(nSelFieldId))
                {
                    pFieldInfo = AlteVik.AppInformation.GetPLUFieldSchema()[nSelFieldId];
                }
            }

            return pFieldInfo;
        }

        /// <summary>
        /// Row index the tooltip was last set for; it is -1 when the pointer was not over a row.
        /// </summary>
        private int TooltipPLUIndex { get; set; }

        private void checkListBox_MouseMove(object sender, MouseEventArgs e)
        {
            CheckedListBox checkedListBox = sender as CheckedListBox;
            // The row under the pointer is compared with the last tooltip row, so the tooltip is
            // only reset when the pointer moves onto another row.
            if (this.TooltipPLUIndex != checkedListBox.IndexFromPoint(e.Location))
            {
                this.ShowToolTip(checkedListBox);
            }
        }

        private void checkListBox_MouseHover(object sender, EventArgs e)
        {
            CheckedListBox checkedListBox = sender as CheckedListBox;
            this.ShowToolTip(checkedListBox);
        }

        private void ShowToolTip(CheckedListBox checkedListBox)
        {
            // Uses the current cursor position rather than event coordinates, so it also works
            // from MouseHover, whose arguments carry no location.
            this.TooltipPLUIndex = checkedListBox.IndexFromPoint(checkedListBox.PointToClient(Control.MousePosition));
            if (this.TooltipPLUIndex > -1)
            {
                Point _mousePosition = this.PointToClient(Control.MousePosition);
                // The tooltip shows the row's full text, which helps when a field name is wider
                // than the list.
                this.toolTipField.SetToolTip(checkedListBox, checkedListBox.Items[this.TooltipPLUIndex].ToString());
            }
        }


        /// <summary>
        /// Gate flags for the ItemCheck handlers: while a flag is false, any check change on that
        /// list is reverted, so code that sets check states must set the flag true first.
        /// </summary>
        private bool AuthorizeListPLUFieldCheck { get; set; }
        private bool AuthorizeListPLULogisticsCheck { get; set; }

        private void chkListPLUField_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!AuthorizeListPLUFieldCheck)
            {
                // Setting NewValue back to CurrentValue cancels the pending toggle.
                e.NewValue = e.CurrentValue;
            }
        }

        /// <summary>
        /// Toggles a row only when the click lands in the check-box area of the selected row, and
        /// refuses to change Lv1 fields.
        /// </summary>
        private void chkListPLUField_MouseClick(object sender, MouseEventArgs e)
        {
            CheckedListBox checkedListBox = sender as CheckedListBox;
            Point p = checkedListBox.PointToClient(Cursor.Position);
            // The clicked row is taken from SelectedIndex, and a row with no map entry makes the
            // handler return without changing anything.
            int nIndex = checkedListBox.SelectedIndex;

            FieldInfo aFieldInfo = GetFieldInfoByListIndex(m_dicListIndexToPluID, nIndex);

            if (aFieldInfo == null)
                return;

            // Only the leftmost 16 pixels of the row's rectangle count as a click on its check
            // box.
            Rectangle rectangle = checkedListBox.GetItemRectangle(nIndex);
            rectangle.Width = 16;
            // The flag is closed before the hit test, so a click on the row text cannot change the
            // check state.
            AuthorizeListPLUFieldCheck = false;

            if (rectangle.Contains(p))
            {
                // Lv1 rows stay as they are: the warning is shown and the flag stays false.
                if (aFieldInfo.nLevel == (int)FieldLevels.Lv1)
                {
                    MessageBox.Show(GetCaption(AppCaptionCategory.PLUFieldSetForm, "MSG_UNCHECH_FIELD", "This field can not be unchecked."),
                        "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    AuthorizeListPLUFieldCheck = false;
                    return;
                }

                // The flag is opened only around this one SetItemCheckState, so the handler's own
                // toggle passes ItemCheck, and it is closed again right after.
                AuthorizeListPLUFieldCheck = true;

                if (checkedListBox.GetItemCheckState(nIndex) == CheckState.Checked)
                {
                    checkedListBox.SetItemCheckState(nIndex, CheckState.Unchecked);
                }
                else
                {
                    checkedListBox.SetItemCheckState(nIndex, CheckState.Checked);
                }

                AuthorizeListPLUFieldCheck = false;
            }
        }

        /// <summary>
        /// Same gate as the general list, using the logistics flag.
        /// </summary>
        private void chkListLogiticsPLUField_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!AuthorizeListPLULogisticsCheck)
            {
                e.NewValue = e.CurrentValue;
            }
        }

        /// <summary>
        /// Same hit test and toggling as the general list, using the logistics map and flag.
        /// </summary>
        private void chkListLogiticsPLUField_MouseClick(object sender, MouseEventArgs e)
        {
            CheckedListBox checkedListBox = sender as CheckedListBox;
            Point p = checkedListBox.PointToClient(Cursor.Position);
            int nIndex = checkedListBox.SelectedIndex;

            FieldInfo aFieldInfo = GetFieldInfoByListIndex(m_dicListIndexToPluLogisticID, nIndex);

            if (aFieldInfo == null)
                return;

            Rectangle rectangle = checkedListBox.GetItemRectangle(nIndex);
            rectangle.Width = 16;
            AuthorizeListPLULogisticsCheck = false;

            if (rectangle.Contains(p))
            {
                if (aFieldInfo.nLevel == (int)FieldLevels.Lv1)
                {
                    MessageBox.Show(GetCaption(AppCaptionCategory.PLUFieldSetForm, "MSG_UNCHECH_FIELD", "This field can not be unchecked."),
                        "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    AuthorizeListPLULogisticsCheck = false;
                    return;
                }

                AuthorizeListPLULogisticsCheck = true;

                if (checkedListBox.GetItemCheckState(nIndex) == CheckState.Checked)
                {
                    checkedListBox.SetItemCheckState(nIndex, CheckState.Unchecked);
                }
                else
                {
                    checkedListBox.SetItemCheckState(nIndex, CheckState.Checked);
                }

                AuthorizeListPLULogisticsCheck = false;
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Checks every row in both lists, Lv1 included; both flags stay true afterwards until the
        /// next row click closes them.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            AuthorizeListPLUFieldCheck = true;
            for (int nIndex = 0; nIndex < chkListPLUField.Items.Count; nIndex++)
            {
                chkListPLUField.SetItemCheckState(nIndex, CheckState.Checked);
            }

            AuthorizeListPLULogisticsCheck = true;
            for (int nIndex = 0; nIndex < chkListLogiticsPLUField.Items.Count; nIndex++)
            {
                chkListLogiticsPLUField.SetItemCheckState(nIndex, CheckState.Checked);
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            AuthorizeListPLUFieldCheck = true;
            for (int nIndex = 0; nIndex < chkListPLUField.Items.Count; nIndex++)
            {
                // Lv1 rows are skipped so mandatory fields stay checked, and the message below
                // tells the user so.
                if (GetFieldInfoByListIndex(m_dicListIndexToPluID, nIndex).nLevel != (int)FieldLevels.Lv1)
                    chkListPLUField.SetItemCheckState(nIndex, CheckState.Unchecked);
            }

            AuthorizeListPLULogisticsCheck = true;
            for (int nIndex = 0; nIndex < chkListLogiticsPLUField.Items.Count; nIndex++)
            {
                if (GetFieldInfoByListIndex(m_dicListIndexToPluLogisticID, nIndex).nLevel != (int)FieldLevels.Lv1)
                    chkListLogiticsPLUField.SetItemCheckState(nIndex, CheckState.Unchecked);
            }

            MessageBox.Show(GetCaption(AppCaptionCategory.PLUFieldSetForm, "MESSAGE01", "You can not uncheck the essential field"), 
                "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Resets the rows so that only Lv1 fields are checked. Rows are matched by running
        /// counters over GetPLUFieldSchema with the same filter as LoadAllFieldData, so this
        /// depends on that dictionary giving the fields in the same order as the DB-name schema the
        /// lists were built from.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            Dictionary<int, FieldInfo> dicFieldSchema;
            int nIndex = 0;
            int nLogisticsIndex = 0;
            dicFieldSchema = AlteVik.AppInformation.GetPLUFieldSchema();
            AuthorizeListPLUFieldCheck = true;
            AuthorizeListPLULogisticsCheck = true;

            foreach (FieldInfo fieldInfo in dicFieldSchema.Values)
            {
                if (fieldInfo.nLevel > 0 && !String.IsNullOrEmpty(fieldInfo.strName))
                {
                    if (fieldInfo.bLogistics == 0)
                    {
                        if (fieldInfo.nLevel == (int)FieldLevels.Lv1)
                            chkListPLUField.SetItemCheckState(nIndex, CheckState.Checked);
                        else
                            chkListPLUField.SetItemCheckState(nIndex, CheckState.Unchecked);

                        nIndex++;
                    }
                    else
                    {
                        if (fieldInfo.nLevel == (int)FieldLevels.Lv1)
                            chkListLogiticsPLUField.SetItemCheckState(nLogisticsIndex, CheckState.Checked);
                        else
                            chkListLogiticsPLUField.SetItemCheckState(nLogisticsIndex, CheckState.Unchecked);

                        nLogisticsIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Like Default, but it checks both Lv1 and Lv2_UserUnavailable fields, restoring the
        /// states held in the in-memory schema, which ProcSavePLUField updates on each save.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            Dictionary<int, FieldInfo> dicFieldSchema;
            int nIndex = 0;
            int nLogisticsIndex = 0;

            dicFieldSchema = AlteVik.AppInformation.GetPLUFieldSchema();
            AuthorizeListPLUFieldCheck = true;
            AuthorizeListPLULogisticsCheck = true;

            foreach (FieldInfo fieldInfo in dicFieldSchema.Values)
            {
                if (fieldInfo.nLevel > 0 && !String.IsNullOrEmpty(fieldInfo.strName))
                {
                    if (fieldInfo.bLogistics == 0)
                    {
                        if (fieldInfo.nLevel == (int)FieldLevels.Lv1 || fieldInfo.nLevel == (int)FieldLevels.Lv2_UserUnavailable)
                            chkListPLUField.SetItemCheckState(nIndex, CheckState.Checked);
                        else
                            chkListPLUField.SetItemCheckState(nIndex, CheckState.Unchecked);

                        nIndex++;
                    }
                    else
                    {
                        if (fieldInfo.nLevel == (int)FieldLevels.Lv1 || fieldInfo.nLevel == (int)FieldLevels.Lv2_UserUnavailable)
                            chkListLogiticsPLUField.SetItemCheckState(nLogisticsIndex, CheckState.Checked);
                        else
                            chkListLogiticsPLUField.SetItemCheckState(nLogisticsIndex, CheckState.Unchecked);

                        nLogisticsIndex++;
                    }
                }
            }
        }


        /// <summary>
        /// Turning logistics off unchecks every logistics row and hides the list and its label, and
        /// on save the unchecked box forces those fields to Lv3. Turning it on shows the list again
        /// but does not bring back earlier checks.
        /// </summary>
        private void chkUseLogistics_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (sender as CheckBox);
            if (checkBox.Checked)
            {
                chkListLogiticsPLUField.Enabled = true;
                chkListLogiticsPLUField.Visible = true;
                lblLogisticsField.Visible = true;
            }
            else
            {
                for (int nIndex = 0; nIndex < chkListLogiticsPLUField.Items.Count; nIndex++)
                {
                    chkListLogiticsPLUField.SetItemCheckState(nIndex, CheckState.Unchecked); // 언체크로 변경
                }
                chkListLogiticsPLUField.Visible = false;
                lblLogisticsField.Visible = false;
            }
        }

        /// <summary>
        /// Stores the setting at once instead of waiting for Save, then reloads both lists, which
        /// drops any unsaved check changes.
        /// </summary>
        private void chkUseDisclosureMeatPrice_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseDisclosureMeatPrice.Checked)
            {
                AlteVik.AppInformation.AppUseDisclosureMeatPrice = 1;
            }
            else
            {
                AlteVik.AppInformation.AppUseDisclosureMeatPrice = 0;
            }

            LoadAllFieldData();
        }

        private void chkUsePackingPrice_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUsePackingPrice.Checked)
            {
                AlteVik.AppInformation.AppUsePackingPrice = 1;
                // Writes PLU_FIELD100_DATACLASS to the schema file at once, 4 when on and 3 when
                // off; the reload that follows drops any unsaved check changes.
                AlteVik.WinAPI.SetInIValue("PLU_STRUCTURE_ALL", "PLU_FIELD100_DATACLASS", 4.ToString(), AlteVik.AppPath.AppPLUSchemaFile);
            }
            else
            {
                AlteVik.AppInformation.AppUsePackingPrice = 0;
                AlteVik.WinAPI.SetInIValue("PLU_STRUCTURE_ALL", "PLU_FIELD100_DATACLASS", 3.ToString(), AlteVik.AppPath.AppPLUSchemaFile);
            }

            LoadAllFieldData();
        }
        #endregion

        /// <summary>
        /// Disposes the components container, which holds toolTipField.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: it wires ItemCheck, MouseClick, MouseHover and MouseMove on both lists
        /// and CheckedChanged on the three option boxes, which is why it runs before Initialization
        /// sets those boxes; lblHelp starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTipField = new System.Windows.Forms.ToolTip(this.components);
            this.btnRestore = new System.Windows.Forms.Button();
            this.lblHelp = new System.Windows.Forms.Label();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.pnlFieldList = new System.Windows.Forms.Panel();
            this.chkListPLUField = new System.Windows.Forms.CheckedListBox();
            this.lblFieldSelTitle = new System.Windows.Forms.Label();
            this.chkUseLogistics = new System.Windows.Forms.CheckBox();
            this.lblLogisticsField = new System.Windows.Forms.Label();
            this.pnlLogisticsField = new System.Windows.Forms.Panel();
            this.chkListLogiticsPLUField = new System.Windows.Forms.CheckedListBox();
            this.chkUseDisclosureMeatPrice = new System.Windows.Forms.CheckBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.chkUsePackingPrice = new System.Windows.Forms.CheckBox();
            this.pnlFieldList.SuspendLayout();
            this.pnlLogisticsField.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(303, 152);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(117, 27);
            this.btnRestore.TabIndex = 5;
            this.btnRestore.Text = "Restore";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHelp.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lblHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHelp.Location = new System.Drawing.Point(303, 295);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(275, 79);
            this.lblHelp.TabIndex = 6;
            this.lblHelp.Text = "Field Description";
            this.lblHelp.Visible = false;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(303, 119);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(117, 27);
            this.btnDefault.TabIndex = 4;
            this.btnDefault.Text = "Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new System.Drawing.Point(303, 62);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(117, 27);
            this.btnClearAll.TabIndex = 3;
            this.btnClearAll.Text = "Clear All";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(303, 29);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(117, 27);
            this.btnSelectAll.TabIndex = 2;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // pnlFieldList
            // 
            this.pnlFieldList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlFieldList.Controls.Add(this.chkListPLUField);
            this.pnlFieldList.Location = new System.Drawing.Point(12, 30);
            this.pnlFieldList.Name = "pnlFieldList";
            this.pnlFieldList.Size = new System.Drawing.Size(285, 250);
            this.pnlFieldList.TabIndex = 1;
            // 
            // chkListPLUField
            // 
            this.chkListPLUField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkListPLUField.FormattingEnabled = true;
            this.chkListPLUField.HorizontalScrollbar = true;
            this.chkListPLUField.Location = new System.Drawing.Point(0, 0);
            this.chkListPLUField.Margin = new System.Windows.Forms.Padding(0);
            this.chkListPLUField.Name = "chkListPLUField";
            this.chkListPLUField.Size = new System.Drawing.Size(285, 250);
            this.chkListPLUField.TabIndex = 0;
            this.chkListPLUField.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListPLUField_ItemCheck);
            this.chkListPLUField.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chkListPLUField_MouseClick);
            this.chkListPLUField.MouseHover += new System.EventHandler(this.checkListBox_MouseHover);
            this.chkListPLUField.MouseMove += new System.Windows.Forms.MouseEventHandler(this.checkListBox_MouseMove);
            // 
            // lblFieldSelTitle
            // 
            this.lblFieldSelTitle.AutoSize = true;
            this.lblFieldSelTitle.Location = new System.Drawing.Point(10, 11);
            this.lblFieldSelTitle.Name = "lblFieldSelTitle";
            this.lblFieldSelTitle.Size = new System.Drawing.Size(105, 12);
            this.lblFieldSelTitle.TabIndex = 0;
            this.lblFieldSelTitle.Text = "Select PLU Fields";
            // 
            // chkUseLogistics
            // 
            this.chkUseLogistics.AutoSize = true;
            this.chkUseLogistics.Location = new System.Drawing.Point(303, 229);
            this.chkUseLogistics.Name = "chkUseLogistics";
            this.chkUseLogistics.Size = new System.Drawing.Size(101, 16);
            this.chkUseLogistics.TabIndex = 7;
            this.chkUseLogistics.Text = "Use Logistics";
            this.chkUseLogistics.UseVisualStyleBackColor = true;
            this.chkUseLogistics.CheckedChanged += new System.EventHandler(this.chkUseLogistics_CheckedChanged);
            // 
            // lblLogisticsField
            // 
            this.lblLogisticsField.AutoSize = true;
            this.lblLogisticsField.Location = new System.Drawing.Point(10, 276);
            this.lblLogisticsField.Name = "lblLogisticsField";
            this.lblLogisticsField.Size = new System.Drawing.Size(160, 12);
            this.lblLogisticsField.TabIndex = 8;
            this.lblLogisticsField.Text = "Select Logistics PLU Fields";
            // 
            // pnlLogisticsField
            // 
            this.pnlLogisticsField.Controls.Add(this.chkListLogiticsPLUField);
            this.pnlLogisticsField.Location = new System.Drawing.Point(12, 295);
            this.pnlLogisticsField.Name = "pnlLogisticsField";
            this.pnlLogisticsField.Size = new System.Drawing.Size(285, 79);
            this.pnlLogisticsField.TabIndex = 9;
            // 
            // chkListLogiticsPLUField
            // 
            this.chkListLogiticsPLUField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkListLogiticsPLUField.FormattingEnabled = true;
            this.chkListLogiticsPLUField.HorizontalScrollbar = true;
            this.chkListLogiticsPLUField.Location = new System.Drawing.Point(0, 0);
            this.chkListLogiticsPLUField.Margin = new System.Windows.Forms.Padding(0);
            this.chkListLogiticsPLUField.Name = "chkListLogiticsPLUField";
            this.chkListLogiticsPLUField.Size = new System.Drawing.Size(285, 79);
            this.chkListLogiticsPLUField.TabIndex = 0;
            this.chkListLogiticsPLUField.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListLogiticsPLUField_ItemCheck);
            this.chkListLogiticsPLUField.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chkListLogiticsPLUField_MouseClick);
            this.chkListLogiticsPLUField.MouseHover += new System.EventHandler(this.checkListBox_MouseHover);
            this.chkListLogiticsPLUField.MouseMove += new System.Windows.Forms.MouseEventHandler(this.checkListBox_MouseMove);
            // 
            // chkUseDisclosureMeatPrice
            // 
            this.chkUseDisclosureMeatPrice.AutoSize = true;
            this.chkUseDisclosureMeatPrice.Location = new System.Drawing.Point(303, 207);
            this.chkUseDisclosureMeatPrice.Name = "chkUseDisclosureMeatPrice";
            this.chkUseDisclosureMeatPrice.Size = new System.Drawing.Size(175, 16);
            this.chkUseDisclosureMeatPrice.TabIndex = 10;
            this.chkUseDisclosureMeatPrice.Text = "Use Disclosure Meat Price";
            this.chkUseDisclosureMeatPrice.UseVisualStyleBackColor = true;
            this.chkUseDisclosureMeatPrice.CheckedChanged += new System.EventHandler(this.chkUseDisclosureMeatPrice_CheckedChanged);
            // 
            // chkUsePackingPrice
            // 
            this.chkUsePackingPrice.AutoSize = true;
            this.chkUsePackingPrice.Location = new System.Drawing.Point(303, 185);
            this.chkUsePackingPrice.Name = "chkUsePackingPrice";
            this.chkUsePackingPrice.Size = new System.Drawing.Size(128, 16);
            this.chkUsePackingPrice.TabIndex = 11;
            this.chkUsePackingPrice.Text = "Use Packing Price";
            this.chkUsePackingPrice.UseVisualStyleBackColor = true;
            this.chkUsePackingPrice.CheckedChanged += new System.EventHandler(this.chkUsePackingPrice_CheckedChanged);
            // 
            // frmConfigPLUField
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(585, 386);
            this.Controls.Add(this.chkUsePackingPrice);
            this.Controls.Add(this.chkUseDisclosureMeatPrice);
            this.Controls.Add(this.pnlLogisticsField);
            this.Controls.Add(this.lblLogisticsField);
            this.Controls.Add(this.chkUseLogistics);
            this.Controls.Add(this.lblFieldSelTitle);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.pnlFieldList);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnClearAll);
            this.Name = "frmConfigPLUField";
            this.Text = "frmConfigPLUField";
            this.pnlFieldList.ResumeLayout(false);
            this.pnlLogisticsField.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
