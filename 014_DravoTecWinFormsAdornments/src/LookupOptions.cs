/*
 * Bit options for IResourceProvider.Resolve; each member is a distinct single bit.
 */
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	enum LookupOptions
	{
		Exact = 0x01,
		IgnoreCase = 0x02,
		Fallback = 0x04
	}
}
