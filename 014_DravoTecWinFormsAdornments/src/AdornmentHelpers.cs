/*
 * Helpers shared by the adornment code: naming and loading resources from this assembly, turning a
 * provider entry string into one provider or a group, filling a rectangle with a plain color when
 * an adornment does not paint it, and sorting dock areas into left/right and top/bottom.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace DravoTec.WinForms.Adornments
{
	sealed class AdornmentHelpers
	{
		internal static string GetResourceName(string name)
		{
			// Prefixes the namespace of the adornment enums, for example "Frame" becomes
			// "DravoTec.WinForms.Adornments.Frame".
			return ImageBorderType.Embed.GetType().Namespace + "." + name;
		}

		internal static ResourceManager CreateResourceManager(string name)
		{
			return new ResourceManager(GetResourceName(name), typeof(AdornmentHelpers).Module.Assembly);
		}

		/// <summary>
		/// A string not starting with ';' names one provider; otherwise each ';'-separated segment
		/// after the leading one becomes a grouped provider. For ";a;b": i=1, k=2 gives "a"; i=3,
		/// k=-1 gives "b" and the loop breaks. A trailing ';' adds no empty segment, but ";;a"
		/// passes "" first.
		/// </summary>
		internal static IResourceProvider ParseEntries(IResourceProvider provider, string entries)
		{
			if (entries == null || entries.Length == 0)
				return provider;
			if (entries[0] != ';')
				return provider.CreateProvider(entries);
			ResourceSetGroup group = new ResourceSetGroup();
			for (int length = entries.Length, i = 1, j, k; i < length; i = k + 1)
			{
				k = entries.IndexOf(';', i);
				if (k == -1)
					j = length - i;
				else
					j = k - i;
				String s = entries.Substring(i, j);
				group.AddSource(provider.CreateProvider(s));
				if (k == -1)
					break;
			}
			return group;
		}

		internal static void DrawAdornment(ref DravoTec.WinForms.Internal.PaintInfo paintInfo, ref Rectangle bounds, DravoTec.WinForms.Internal.IAdornment adornment, Color color)
		{
			// A null adornment, or one whose Draw result lacks the Painted flag, gets the solid
			// fill instead.
			if (adornment != null && (adornment.Draw(DravoTec.WinForms.Internal.AdornmentItem.FormFill, paintInfo.gx, ref bounds, ref paintInfo.adornmentInfo, ref paintInfo) & DravoTec.WinForms.Internal.AdornmentFlags.Painted) != 0)
				return;
			SolidBrush sb = new SolidBrush(color);
			paintInfo.gx.FillRectangle(sb, bounds);
			sb.Dispose();
		}

		internal static bool IsSecondaryArea(DockArea dockArea)
		{
			return dockArea == DockArea.Bottom || dockArea == DockArea.Top;
		}

		internal static bool IsPrimaryArea(DockArea dockArea)
		{
			return dockArea == DockArea.Left || dockArea == DockArea.Right;
		}
	}
}
