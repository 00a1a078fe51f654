/*
 * Fills an abstract border painter's fields from a resource provider by reading values in a strict
 * sequence from one opened entry. ReadBorder reads the flags first, and those flags decide whether
 * the optional values are present: the border type, a border color or fill color type, and the
 * gradient mode, color and outer edges. The fixed run of names, rectangles, counts and edges comes
 * next, then the ReadGradientStops hook, and finally provider.Refresh. Each static helper consumes
 * a fixed number of provider values, so the call order must match the stored order exactly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;
using System.Resources;

namespace DravoTec.WinForms.Adornments
{
	internal abstract class BorderPainter : IDisposable
	{
		internal Rectangle ClientRectangle, OuterRectangle, InnerRectangle, ExtraRectangle;

		/// <summary>
		/// FillColorType stays Background unless a loaded entry supplies a color token that has no
		/// comma.
		/// </summary>
		public BorderPainter() : base()
		{
			this.FillColorType = ElementColor.Background;
		}

		internal Rectangle LeftRectangle, TopRectangle, RightRectangle;
		internal int BorderWidth, BorderSpacing;
		internal string Name;
		internal string Title;
		internal PainterFlags Flags;
		internal ElementAdornment[] GradientStops;
		internal BorderEdges[] InnerEdges;
		internal Rectangle ShadowRectangle, HighlightRectangle;
		internal SimpleBorderType BorderType;
		public abstract void Dispose();
		public abstract BorderPainterBase ReadBorderStyle();
		internal BorderEdges[] OuterEdges;
		internal LinearGradientMode GradientMode;
		internal ElementColor GradientColorType;
		internal Color BorderColor;
		internal ElementColor FillColorType;

		/// <summary>
		/// Consumes four consecutive counts as x, y, width and height, so 2,3,10,5 gives a
		/// rectangle from (2,3) to (12,8).
		/// </summary>
		internal static Rectangle ReadRectangle(IResourceProvider provider)
		{
			int x, y, w, h;
			x = provider.GetCount();
			y = provider.GetCount();
			w = provider.GetCount();
			h = provider.GetCount();
			return new Rectangle(x, y, w, h);
		}


		/// <summary>
		/// Null or empty text yields Transparent, but a part count other than three or four yields
		/// Empty, so the two results tell missing input apart from malformed input; a non-numeric
		/// part makes int.Parse throw.
		/// </summary>
		internal static Color ParseColor(string text)
		{
			string[] parts;
			int alpha, index, red, green, blue;
			if ((text == null) || (text.Length == 0))
			{
				return Color.Transparent;
			}
			parts = text.Split(new Char[] { ',' });
			// "r,g,b" gets alpha 255 and so comes out fully opaque; "a,r,g,b" carries its own
			// alpha. Color.FromArgb throws for components outside 0-255.
			if (parts.Length == 3)
			{
				index = 0;
				alpha = 255;
			}
			else if (parts.Length == 4)
			{
				index = 1;
				alpha = int.Parse(parts[0]);
			}
			else
			{
				return Color.Empty;
			}
			red = int.Parse(parts[index++]);
			green = int.Parse(parts[index++]);
			blue = int.Parse(parts[index++]);
			return Color.FromArgb(alpha, red, green, blue);
		}

		internal static Color ReadColor(IResourceProvider provider)
		{
			return ParseColor(provider.GetName());
		}


		/// <summary>
		/// Reads a count, then five values per edge: flags, then the left, top, right and bottom
		/// insets. A count of zero returns null rather than an empty array, so callers must check
		/// for null.
		/// </summary>
		internal static BorderEdges[] ReadEdges(IResourceProvider provider)
		{
			int i, edgeCount;
			BorderEdges[] edges = null;

			edgeCount = provider.GetCount();
			if (edgeCount == 0)
				return null;

			edges = new BorderEdges[edgeCount];
			for (i = 0; i < edgeCount; i++)
			{
				edges[i].Edges = (EdgeFlags)provider.GetCount();
				edges[i].LeftInset = provider.GetCount();
				edges[i].TopInset = provider.GetCount();
				edges[i].RightInset = provider.GetCount();
				edges[i].BottomInset = provider.GetCount();
			}

			return edges;
		}

		/// <summary>
		/// Parsing ignores case, and Enum.Parse also accepts a comma-separated list of names; an
		/// unknown name throws.
		/// </summary>
		static Enum ReadEnum(IResourceProvider provider, Type type)
		{
			string str = provider.GetName();
			return (Enum)Enum.Parse(type, str, true);
		}

		/// <summary>
		/// If the provider is null or the entry fails to open, nothing is read and every field
		/// keeps its previous value.
		/// </summary>
		protected void ReadBorder(IResourceProvider provider, string resourceName, string entryName)
		{
			string s;
			int stopCount;
			int i;
			if (provider != null)
			{
				if (entryName == null)
				{
					entryName = provider.Resolve(null, resourceName, ".txt", LookupOptions.Fallback);
				}
				if (provider.OpenEntry(entryName))
				{
					this.Flags = (PainterFlags)ReadEnum(provider, typeof(PainterFlags));
					if ((this.Flags & PainterFlags.InternalRectObj) != 0)
					{
						this.BorderType = (SimpleBorderType)ReadEnum(provider, typeof(SimpleBorderType));
					}
					if ((this.Flags & PainterFlags.BorderColor) != 0)
					{
						s = provider.GetName();
						// A token with a comma is a literal color for BorderColor; otherwise it
						// names an ElementColor for FillColorType, so only one of the two is set.
						if (s.IndexOf(',') != -1)
						{
							this.BorderColor = ParseColor(s);
						}
						else
						{
							this.FillColorType = (ElementColor)Enum.Parse(typeof(ElementColor), s, true);
						}
					}
					// This fixed order, with counts placed between rectangles, mirrors the stored
					// data; reordering any read misaligns every later value.
					this.Title = provider.GetName();
					this.Name = provider.GetName();
					this.OuterRectangle = ReadRectangle(provider);
					this.InnerRectangle = ReadRectangle(provider);
					this.LeftRectangle = ReadRectangle(provider);
					this.ClientRectangle = ReadRectangle(provider);
					this.RightRectangle = ReadRectangle(provider);
					this.BorderWidth = provider.GetCount();
					this.TopRectangle = ReadRectangle(provider);
					this.BorderSpacing = provider.GetCount();
					this.ShadowRectangle = ReadRectangle(provider);
					this.HighlightRectangle = ReadRectangle(provider);
					this.InnerEdges = ReadEdges(provider);
					this.ExtraRectangle = ReadRectangle(provider);
					// A zero count leaves GradientStops as it was. Each ElementAdornment
					// constructor consumes its own values from the same provider.
					stopCount = provider.GetCount();
					if (stopCount != 0)
					{
						this.GradientStops = new ElementAdornment[stopCount];
						for (i = 0; i < stopCount; i++)
						{
							this.GradientStops[i] = new ElementAdornment(provider);
						}
					}
					if ((this.Flags & PainterFlags.GradientList) != 0)
					{
						this.GradientMode = (LinearGradientMode)ReadEnum(provider, typeof(LinearGradientMode));
						this.GradientColorType = (ElementColor)ReadEnum(provider, typeof(ElementColor));
						this.OuterEdges = ReadEdges(provider);
					}
					// Subclasses read any trailing data here, before Refresh runs.
					this.ReadGradientStops(provider);
					provider.Refresh();
				}
			}
		}
		protected virtual void ReadGradientStops(IResourceProvider provider)
		{
		}

		/// <summary>
		/// Reads only the flags, skipping the border type token when present, and returns 0 if the
		/// entry cannot be opened.
		/// </summary>
		public static PainterFlags ReadFlags(IResourceProvider provider, string entryName, out string name)
		{
			PainterFlags flags = 0;
			name = null;
			if (provider.OpenEntry(entryName))
			{
				flags = (PainterFlags)ReadEnum(provider, typeof(PainterFlags));
				if ((flags & PainterFlags.InternalRectObj) != 0)
				{
					provider.GetName();
				}
				provider.Refresh();
			}
			return flags;
		}
	}
}
