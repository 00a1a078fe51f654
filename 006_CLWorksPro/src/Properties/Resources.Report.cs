// Placeholder images of the report dialogs (frmReportType's and frmReportReset's pictures: report
// of the scale, report of the PC): the program has no .resx, so these are drawn plainly at first use.
using System.Drawing;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        internal static Bitmap report_bt_01 { get { return GetDataMenuIcon("report_bt_01", "Sc", false); } }

        internal static Bitmap report_bt_02 { get { return GetDataMenuIcon("report_bt_02", "PC", false); } }
    }
}
