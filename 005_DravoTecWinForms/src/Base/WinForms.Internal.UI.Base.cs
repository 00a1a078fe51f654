// The base-library declarations of namespace DravoTec.WinForms.Internal.UI that 005/014 are written against and
// that no file of the tree holds: interfaces, enums, delegates, EventArgs, structs and the
// classes the pieces call. Classes whose logic belongs to the base library are declared with
// the members their callers use.
using System;
using System.Text;
using System.Data;
using System.Reflection;
using Microsoft.Win32;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Internal.UI;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Internal.UI
{
	/// <summary>The resource set type the dialogs ask their ResourceManager for: a plain
	/// ResourceSet read from the dialog's embedded resources.</summary>
	public class ResourceSetOptimized : ResourceSet
	{
		public ResourceSetOptimized(Stream stream) : base(stream) { }
		public ResourceSetOptimized(IResourceReader reader) : base(reader) { }
	}
}
