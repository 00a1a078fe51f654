// Placeholder images of the config pages (frmConfigDatabase's connection test buttons): the
// program has no .resx, so these are drawn plainly at first use.
using System.Drawing;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        internal static Bitmap popCheck { get { return GetDataMenuIcon("popCheck", "OK", false); } }

        internal static Bitmap menuDeleteCheck { get { return GetDataMenuIcon("menuDeleteCheck", "OK", false); } }
    }
}
