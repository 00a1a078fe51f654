#pragma warning disable CA1416
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms.DataVisualization.Charting;

using ZALDETORUtil;
using DBManager;
using AppSetting;
using ExcelManager;
using CommManager;
using AlteVik;
using ZALDETORUserControl;
using ZALDETORDataObject;

namespace CL_Works_Pro
{
    public partial class frmReport : Form, AlteVik.AppDefines.IDataTransaction
    {
        /// <summary>
        /// Period granularity for the report view; Summary shows totals without breaking sales down
        /// by date.
        /// </summary>
        private enum ViewType : int
        {
            Summary,
            Daily,
            Monthly,
            Yearly
        }

        /// <summary>
        /// Row kinds in the report grid, running from the overall total down to detail rows.
        /// </summary>
        private enum GridStyle : int
        {
            Total,
            Period,
            SubTotal,
            Normal,
            Detail
        }

        /// <summary>
        /// Measure the chart plots: sold weight or sold volume.
        /// </summary>
        private enum ChartValueType : int
        {
            Weight,
            Volume
        }
    }
}
#pragma warning restore CA1416
