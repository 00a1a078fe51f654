/*
 * Declares the report form's private view kinds, with platform-compatibility warning CA1416
 * suppressed around this part of the class.
 */
#pragma warning disable CA1416
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms.DataVisualization.Charting;

using DBManager;
using CommManager;
using AlteVik;

namespace CL_Works_Pro
{
    public partial class frmReport : Form, AlteVik.AppDefines.IDataTransaction
    {
        /// <summary>
        /// Values run 0 to 3 in declaration order, so reordering members changes their numbers.
        /// </summary>
        private enum ViewType : int
        {
            Summary,
            Daily,
            Monthly,
            Yearly
        }

    }
}
#pragma warning restore CA1416
