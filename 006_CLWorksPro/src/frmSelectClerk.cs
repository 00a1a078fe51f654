/*
 * Shows a modal clerk picker: the constructor reads the TbUser table through DBManager and fills a
 * three-column list of code, name and nickname. Selecting a row copies its code and name into the
 * text boxes, and double-clicking a row or pressing OK validates the code. On success the dialog
 * closes with DialogResult.Yes and sets ClerkCode and ClerkName, so callers should read those
 * properties only after a Yes result. Cancel and Escape close it with DialogResult.No.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using KeyPad;

namespace CL_Works_Pro
{
    public partial class frmSelectClerk : Form
    {
        public int ClerkCode
        {
            get;
            set;
        }
        public string ClerkName
        {
            get;
            set;
        }
        
        private DBManager.CDBManager m_MainDB = new DBManager.CDBManager();
        /// <summary>
        /// Connection handle filled by OpenDB and passed to SelectCmd to address that connection.
        /// </summary>
        private int m_nDBID = 0;
        /// <summary>
        /// Stays null when the open fails, leaving the list with headers only.
        /// </summary>
        private DataTable m_tblClerkList;

        public frmSelectClerk()
        {
            InitializeComponent();

            this.LoadCaption();           

            this.InitClerkData();
        }
        private void LoadCaption()
        {
            AlteVik.AppFunctions.SetCaption(AlteVik.AppDefines.AppCaptionCategory.ClerkForm, this);
        }
        private int OpenMainDB()
        {
            return m_MainDB.OpenDB((byte)AlteVik.AppDatabase.GetMainDBConnectionType(), (byte)AlteVik.AppDatabase.GetMainDatabaseType(), AlteVik.AppDatabase.AppDBConnectInfo(), out m_nDBID);
        }

        private void InitClerkData()
        {
            if (OpenMainDB() == (int)AlteVik.AppDefines.DBResult.DB_SUCCESS)
            {
                // Any return other than 1 counts as a read failure; the list is still built from
                // whatever table came back.
                if (m_MainDB.SelectCmd(m_nDBID, "TbUser", out m_tblClerkList) != 1)
                {
                    MessageBox.Show(this, AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed.") + "[CLERK]", "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else  //Open Failure.
            {
                MessageBox.Show(this, AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption, "ERROR_DB_OPEN", "Database Open failed.") + "[CLERK]", "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            string strClerkName = string.Empty;
            string strClerkCode = string.Empty;
            string strClerkNick = string.Empty;

            // Clear removes columns as well as items, so the three columns below are added to an
            // empty header.
            lstviewClerk.Clear();

            lstviewClerk.BeginUpdate();

            lstviewClerk.Columns.Add(KeypadTools.FIELD_CODE);
            lstviewClerk.Columns.Add(KeypadTools.FIELD_NAME);
            lstviewClerk.Columns.Add("Nick Name");

            if (m_tblClerkList != null)
            {
                foreach (DataRow row in m_tblClerkList.Rows)
                {
                    strClerkCode = row["Code"].ToString();
                    strClerkName = row["UserName"].ToString();
                    strClerkNick = row["Nickname"].ToString();

                    lstviewClerk.Items.Add(new ListViewItem(new string[] {strClerkCode, strClerkName, strClerkNick }));
                }
            }
            // Columns are first sized to their content, then resized by header width.
            lstviewClerk.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lstviewClerk.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            lstviewClerk.EndUpdate();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int nInputValue = 0;
            // The typed range is already 0..99 because input is limited to two digits, so this
            // bound rejects only 96 to 99 and empty or unparsable text.
            int nMaxValue = 95;
            bool isValid = int.TryParse(txtboxClerkCode.Text, out nInputValue);

            // The code is not looked up in the loaded table, and the name is whatever the name box
            // holds, edited or not.
            if (isValid && nInputValue <= nMaxValue)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                this.ClerkCode = nInputValue;
                this.ClerkName = txtboxClerkName.Text;
                this.Close();
            }
            else
            {
                MessageBox.Show(this, String.Format("{0}\n\nMAX : {1}", AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.ClerkForm, "NO_RANGE_OVER", "This value is out of range."), nMaxValue), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // For example, entering "97" shows the error with "MAX : 95" and replaces the box
                // text with "95", selected for retyping.
                txtboxClerkCode.Text = nMaxValue.ToString();
                txtboxClerkCode.Select();
                txtboxClerkCode.SelectAll();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }


        private void lstviewClerk_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView lstview = sender as ListView;

            // Deselecting also raises this event with no selected items; the boxes then keep their
            // last values.
            if (lstview.SelectedItems.Count > 0)
            {
                txtboxClerkCode.Text = lstview.SelectedItems[0].SubItems[0].Text;
                txtboxClerkName.Text = lstview.SelectedItems[0].SubItems[1].Text;
            }
        }

        private void lstviewClerk_DoubleClick(object sender, EventArgs e)
        {
            // Routes through the same validation as the OK button.
            btnOK.PerformClick();
        }

        private void ListViewPrograms_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            // Rows alternate shades: index 0 is WhiteSmoke, index 1 White, index 2 WhiteSmoke.
            e.Item.BackColor = e.ItemIndex % 2 == 1 ? Color.White : Color.WhiteSmoke;
            e.Item.UseItemStyleForSubItems = true;
        }

        protected void ListViewPrograms_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Get the column header text alignment:  
            using (StringFormat sf = new StringFormat())
            {
                switch (e.Header.TextAlign)
                {
                    case HorizontalAlignment.Right:
                        sf.Alignment = StringAlignment.Far;
                        break;

                    case HorizontalAlignment.Center:
                        sf.Alignment = StringAlignment.Center;
                        break;
                }

                // Draw the background and the header text  
                e.DrawBackground();
                // Only vertical centering is passed to DrawText.
                e.DrawText(TextFormatFlags.VerticalCenter);
            }
        }

        private void txtboxClerkCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace (char 8) reach the box; marking any other key as handled
            // drops it.
            if (Char.IsDigit(e.KeyChar) == false && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }
    }
}
