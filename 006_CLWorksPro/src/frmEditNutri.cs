/*
 * A modal dialog that edits one nutrition record. The constructor takes a field table (column,
 * slot in the record's value array, power of ten) and a base size scale, and InitializeComponent
 * builds a label and a box for the seven head columns followed by one per field. ShowRecord fills
 * the boxes from a record, dividing each stored whole number by its scale. OK runs SaveData, which
 * checks the numeric boxes and hands a column-to-value map to the parent's SaveNutriData, and
 * closes the dialog only if that succeeds. frmEditNutri supplies the full field table with a base
 * size scale of 10.
 */
using AlteVik;
using AlteVik.AppDefines;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static Zaldetor.Scale.Data.Structure;

namespace CL_Works_Pro
{
    /// <summary>
    /// The edit dialog shared by the nutrition editors: the head fields (code, description,
    /// serving texts, unit, serving and base size) and one box per nutrition value.
    /// A record's values are whole numbers scaled per field (frmDataNutri.GetNutritionFromDataRow_*),
    /// the boxes show them divided back; OK stores the row through frmDataNutri.SaveNutriData.
    /// </summary>
    public class frmEditNutriBase : Form
    {
        /// <summary>
        /// One nutrition value: its TbNutriFact column, its slot in the record's arrValue and the
        /// power of ten it is scaled by.
        /// </summary>
        protected struct NutriField
        {
            public string strColumn;
            public int nSlot;
            public int nScale;

            public NutriField(string column, int slot, int scale)
            {
                strColumn = column;
                nSlot = slot;
                nScale = scale;
            }
        }

        private frmDataNutri m_frmParent;
        /// <summary>
        /// Fixed for the dialog's life; both InitializeComponent and ShowRecord/SaveData walk it in
        /// the same order.
        /// </summary>
        private NutriField[] m_arrFields;
        private int m_nBaseSizeScale;
        /// <summary>
        /// Keyed by column name, so every later lookup by "Code", "ServSize" or a field column
        /// finds the box built for it; a repeated column would replace the earlier entry.
        /// </summary>
        private Dictionary<string, TextBox> m_dicBox = new Dictionary<string, TextBox>();
        private TableLayoutPanel tblFields;
        private Button btnOK;
        private Button btnCancel;

        protected frmEditNutriBase()
        {
        }

        /// <summary>
        /// The fields must be set before InitializeComponent, which reads m_arrFields to build the
        /// boxes and size the window.
        /// </summary>
        protected frmEditNutriBase(frmDataNutri parent, NutriField[] fields, int nBaseSizeScale)
        {
            m_frmParent = parent;
            m_arrFields = fields;
            m_nBaseSizeScale = nBaseSizeScale;
            InitializeComponent();
        }

        /// <summary>
        /// Window height grows with the box count: with 7 head columns and frmEditNutri's 17
        /// fields, (24 + 1) / 2 = 12 rows gives 60 + 28 × 12 = 396, capped at 700.
        /// </summary>
        private void InitializeComponent()
        {
            AppCaptionCategory cat = AppCaptionCategory.NutritionForm;
            this.tblFields = new TableLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.tblFields.Dock = DockStyle.Fill;
            this.tblFields.AutoScroll = true;
            this.tblFields.ColumnCount = 4;
            for (int i = 0; i < 4; i++)
                this.tblFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

            List<string> listHead = new List<string> { "Code", "Description", "ServSizeText", "ServPer", "NutriUnit", "ServSize", "BaseSize" };
            foreach (string strColumn in listHead)
                AddBox(strColumn, AppFunctions.GetCaption(cat, strColumn, strColumn));
            foreach (NutriField field in m_arrFields)
                AddBox(field.strColumn, AppFunctions.GetCaption(cat, field.strColumn, field.strColumn));
            m_dicBox["Code"].ReadOnly = true;

            FlowLayoutPanel pnlButton = new FlowLayoutPanel();
            pnlButton.Dock = DockStyle.Bottom;
            pnlButton.FlowDirection = FlowDirection.RightToLeft;
            pnlButton.Height = 36;
            this.btnCancel.Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "CANCEL", "Cancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnOK.Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "OK", "OK");
            this.btnOK.Click += (s, e) =>
            {
                if (SaveData())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            };
            pnlButton.Controls.Add(this.btnCancel);
            pnlButton.Controls.Add(this.btnOK);

            this.Controls.Add(this.tblFields);
            this.Controls.Add(pnlButton);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(640, Math.Min(700, 60 + 28 * ((listHead.Count + m_arrFields.Length + 1) / 2)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = AppFunctions.GetCaption(cat, "TITLE", "Nutrition");
            this.ResumeLayout(false);
        }

        private void AddBox(string strColumn, string strCaption)
        {
            Label lbl = new Label();
            lbl.Text = strCaption;
            lbl.AutoSize = true;
            lbl.Anchor = AnchorStyles.Left;
            TextBox txt = new TextBox();
            txt.Name = "txt" + strColumn;
            txt.Dock = DockStyle.Fill;
            // Label and box are added one after the other into the four-column table, so each
            // table row holds two label-box pairs.
            this.tblFields.Controls.Add(lbl);
            this.tblFields.Controls.Add(txt);
            m_dicBox[strColumn] = txt;
        }

        /// <summary>
        /// The edit box of one column (the head fields and the nutrition values).
        /// </summary>
        public TextBox GetFieldBox(string strColumn)
        {
            TextBox txt;
            return m_dicBox.TryGetValue(strColumn, out txt) ? txt : null;
        }

        /// <summary>
        /// Shows a record: the scaled whole numbers divided back by their field's power of ten.
        /// </summary>
        protected void ShowRecord(UInt32 nNo, string strName, string strServingSize, string strServingPer,
                                  UInt32 nServingUnit, UInt32 nServingSize, UInt32 nBaseSize, UInt32[] arrValue)
        {
            m_dicBox["Code"].Text = nNo.ToString();
            m_dicBox["Description"].Text = strName ?? string.Empty;
            m_dicBox["ServSizeText"].Text = strServingSize ?? string.Empty;
            m_dicBox["ServPer"].Text = strServingPer ?? string.Empty;
            m_dicBox["NutriUnit"].Text = nServingUnit.ToString();
            m_dicBox["ServSize"].Text = nServingSize.ToString();
            // Base size uses the page-wide scale, not a field's: with scale 10, a stored 1000
            // shows as 100.
            m_dicBox["BaseSize"].Text = ((decimal)nBaseSize / m_nBaseSizeScale).ToString();
            foreach (NutriField field in m_arrFields)
            {
                // A slot past the end of arrValue, or a null array, shows as 0 rather than
                // failing.
                UInt32 nValue = (arrValue != null && field.nSlot < arrValue.Length) ? arrValue[field.nSlot] : 0;
                // Worked example: TotalFat is slot 2 with scale 10, so a stored 125 shows as 12.5.
                m_dicBox[field.strColumn].Text = ((decimal)nValue / field.nScale).ToString();
            }
        }

        /// <summary>
        /// Checks the boxes and stores the row. A value that is not a number, or is negative, is
        /// refused with its box focused.
        /// </summary>
        public bool SaveData()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Code comes from the read-only box that ShowRecord filled, so it is the record's own
            // number.
            values["Code"] = Convert.ToInt32(m_dicBox["Code"].Text);
            values["Description"] = m_dicBox["Description"].Text;
            values["ServSizeText"] = m_dicBox["ServSizeText"].Text;
            values["ServPer"] = m_dicBox["ServPer"].Text;

            List<string> listNumber = new List<string> { "NutriUnit", "ServSize", "BaseSize" };
            foreach (NutriField field in m_arrFields)
                listNumber.Add(field.strColumn);
            foreach (string strColumn in listNumber)
            {
                string strText = m_dicBox[strColumn].Text.Trim();
                // An empty box passes the check and is stored as 0.
                double dValue = 0;
                // double.TryParse follows the current culture, so the decimal separator is the
                // user's.
                if (strText != string.Empty && (!double.TryParse(strText, out dValue) || dValue < 0))
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "INVALID_VALUE", "Please enter a valid number."),
                                    "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    m_dicBox[strColumn].Focus();
                    return false;
                }
                // Values are stored as shown in the box (12.5, not 125); no rescaling happens
                // here.
                values[strColumn] = dValue;
            }
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes 2
            // and 3.5 becomes 4.
            values["NutriUnit"] = Convert.ToInt32(values["NutriUnit"]);

            // On failure the dialog stays open with the user's entries kept, because the OK
            // handler closes only on true.
            if (!m_frmParent.SaveNutriData(values))
            {
                MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SAVE_FAIL", "Saving the data failed."),
                                "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The nutrition editor of the countries with neither the EU rule nor the US/Canada label:
    /// every value of the Nutrition record.
    /// </summary>
    public class frmEditNutri : frmEditNutriBase
    {
        // frmDataNutri.GetNutritionFromDataRow_UK: slot and power of ten of each column
        protected static readonly NutriField[] FIELDS_NUTRITION = new NutriField[]
        {
            new NutriField("Energy", 16, 1),
            new NutriField("Calories", 0, 1),
            new NutriField("CaloriesFat", 1, 10),
            new NutriField("TotalFat", 2, 10),
            new NutriField("SaturatedFat", 3, 10),
            new NutriField("TransFat", 4, 10),
            new NutriField("Cholesterole", 5, 1),
            new NutriField("Sodium", 6, 1),
            new NutriField("Carbohydrate", 7, 10),
            new NutriField("DietaryFibers", 8, 10),
            new NutriField("Sugars", 9, 10),
            new NutriField("Protein", 10, 10),
            new NutriField("Salt", 15, 100),
            new NutriField("VitaminA", 11, 1),
            new NutriField("Calcium", 12, 1),
            new NutriField("VitaminC", 13, 1),
            new NutriField("Iron", 14, 1),
        };

        // 새 데이터 추가 여부
        public bool m_blNew;

        /// <summary>
        /// Uses the full field table, where Energy sits first in the layout although it is slot 16.
        /// </summary>
        public frmEditNutri(frmDataNutri parent)
            : base(parent, FIELDS_NUTRITION, 10)
        {
        }

        /// <summary>
        /// Lets a derived editor supply its own field list while keeping the base size scale of 10.
        /// </summary>
        protected frmEditNutri(frmDataNutri parent, NutriField[] fields)
            : base(parent, fields, 10)
        {
        }

        public void SetFormDataToEdit(Nutrition data)
        {
            // The record's scaled values pass through unchanged; ShowRecord does the dividing.
            ShowRecord(data.nNo, data.strName, data.strServingSize, data.strServingPer,
                       data.nServingUnit, data.nServingSize, data.nBaseSize, data.arrValue);
        }
    }
}
