using AlteVik;
using AppDefines = AlteVik.AppDefines;
using CommManager;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    /// <summary>
    /// 스캐너 맵: TbScannerMap (scan code = Code, mapping code, department, PLU, PLU name). Rows are
    /// added and edited in frmEditScanner, which reads IsExistMappingCode/IsExistScanCode and
    /// writes m_dtData (keyed by the scan code); saved, deleted and sent as the data menu's page.
    /// </summary>
    public class frmStoreScanner : frmDataTable
    {
        protected Button btnNew;
        protected Button btnEdit;

        /// <summary>
        /// The edit dialog: shows it (ShowDialog by default); the dialog writes m_dtData itself.
        /// </summary>
        public static Action<frmEditScanner> ShowEditDialog = frm => frm.ShowDialog();

        public frmStoreScanner(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbScannerMap", "Code", "PluName",
                   AppDefines.AppCaptionCategory.ScannerMapForm, AppDefines.DataType.STORE_SCANNERMAP, dr => AppCommManager.MakeScannerMapData(dr))
        {
            // frmEditScanner finds and adds rows by the scan code alone.
            if (base.m_dtData.Columns.Contains("Code"))
                base.m_dtData.PrimaryKey = new DataColumn[] { base.m_dtData.Columns["Code"] };

            // Rows are added and changed only through frmEditScanner.
            btnNew = new Button();
            btnNew.AutoSize = true;
            btnNew.Name = "btnNew";
            btnNew.Text = btnAdd.Text;
            btnNew.Click += (s, e) => AddScannerMap();
            btnEdit = new Button();
            btnEdit.AutoSize = true;
            btnEdit.Name = "btnEdit";
            btnEdit.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "EDIT", "Edit");
            btnEdit.Click += (s, e) => EditScannerMap();
            Control pnlTool = btnAdd.Parent;
            int nIndex = pnlTool.Controls.GetChildIndex(btnAdd);
            pnlTool.Controls.Add(btnNew);
            pnlTool.Controls.Add(btnEdit);
            pnlTool.Controls.SetChildIndex(btnNew, nIndex);
            pnlTool.Controls.SetChildIndex(btnEdit, nIndex + 1);
            btnAdd.Visible = false;
            dgvDataView.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn col in dgvDataView.Columns)
                {
                    if (col.Name != "colCheck")
                        col.ReadOnly = true;
                }
            };
            dgvDataView.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0)
                    EditScannerMap();
            };
        }

        /// <summary>The page's rows, read and written by frmEditScanner.</summary>
        public new DataTable m_dtData
        {
            get { return base.m_dtData; }
        }

        /// <summary>
        /// True when a live row already maps this mapping code.
        /// </summary>
        public bool IsExistMappingCode(string strMappingCode)
        {
            return base.m_dtData.AsEnumerable().Any(dr => dr.RowState != DataRowState.Deleted
                                                          && Convert.ToString(dr["MappingCode"]) == strMappingCode);
        }

        /// <summary>
        /// True when a live row already has this scan code.
        /// </summary>
        public bool IsExistScanCode(int nScanCode)
        {
            return base.m_dtData.AsEnumerable().Any(dr => dr.RowState != DataRowState.Deleted
                                                          && dr["Code"] != DBNull.Value && Convert.ToInt32(dr["Code"]) == nScanCode);
        }

        /// <summary>
        /// Opens frmEditScanner for a new row, with the lowest free scan code filled in.
        /// </summary>
        public void AddScannerMap()
        {
            int nScanCode = 1;
            while (IsExistScanCode(nScanCode))
                nScanCode++;
            using (frmEditScanner frm = new frmEditScanner(this))
            {
                frm.m_blNew = true;
                frm.SetDataNo(nScanCode);
                ShowEditDialog(frm);
            }
            ProcSearchData(true);
        }

        /// <summary>
        /// Opens frmEditScanner on the current row (its scan and mapping codes stay fixed).
        /// </summary>
        public void EditScannerMap()
        {
            if (dgvDataView.CurrentRow == null || !(dgvDataView.CurrentRow.DataBoundItem is DataRowView))
                return;
            DataRow dr = ((DataRowView)dgvDataView.CurrentRow.DataBoundItem).Row;
            using (frmEditScanner frm = new frmEditScanner(this))
            {
                frm.m_blNew = false;
                frm.SetFormDataToEdit(AppCommManager.MakeScannerMapData(dr));
                ShowEditDialog(frm);
            }
            ProcSearchData(true);
        }
    }
}
