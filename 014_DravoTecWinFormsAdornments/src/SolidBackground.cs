/*
 * Background adornment that holds one color. Until a host is attached the color lives in the local
 * field; once attached, reads come from the host's frame ambient and writes go to both. Its
 * IAdornment.Draw returns no flags, so AdornmentHelpers.DrawAdornment falls back to filling the
 * bounds with the caller's color.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class SolidBackground : MarshalByRefObject, DravoTec.WinForms.Internal.IAdornment, DravoTec.WinForms.Internal.IPersistable, IBackgroundAdornment
	{
		Internal.IAdornmentHost host;
        Color color;

		public SolidBackground()
		{
		}

        public SolidBackground(Color color)
        {
            this.color = color;
        }

		public override string ToString()
		{
			return "Solid Color";
		}

		void DravoTec.WinForms.Internal.IPersistable.Serialize(bool save, DravoTec.WinForms.Internal.IPersistBase archive)
		{
		}

		Internal.AdornmentFlags DravoTec.WinForms.Internal.IAdornment.Draw(DravoTec.WinForms.Internal.AdornmentItem item, 
			DravoTec.WinForms.Internal.IGraphicsEx gx, ref Rectangle layout, ref DravoTec.WinForms.Internal.AdornmentInfo adornmentInfo,
			ref DravoTec.WinForms.Internal.PaintInfo paintInfo)
		{
			return 0;
        }

        public void Draw(Graphics g, Rectangle r, Color clrExternal)
        {
        }

        void DravoTec.WinForms.Internal.IAdornment.RecalcLayout(DravoTec.WinForms.Internal.AdornmentItem item, ref Rectangle layout,
			ref Rectangle intersect, int metaFile)
		{
		}

		void DravoTec.WinForms.Internal.IAdornment.GetInternalOffset(DravoTec.WinForms.Internal.IAdornment adornment,
			DockArea dockArea, out int hor, out int vert)
		{
			hor = vert = 0;
		}

		DravoTec.WinForms.Internal.AdornmentFlags DravoTec.WinForms.Internal.IAdornment.Flags
		{
			get
			{
				return 0;
			}
		}

		Internal.IAdornmentHost DravoTec.WinForms.Internal.IAdornment.Host
		{
			get
			{
				return host;
			}
			set
			{
				// Pushes a stored non-empty color into the new host as Color1, so a color set
				// before attaching survives; value must be non-null whenever a color is stored.
				host = value;
				if (!color.IsEmpty)
					host.SetElementInfo(Internal.AdornmentElement.Color1, color);
			}
		}

		Color DravoTec.WinForms.Internal.IAdornment.Color
		{
			get
			{
				return Color.Empty;
			}
			set
			{
			}
		}

		void IDisposable.Dispose()
		{
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string AssemblyName
		{
			get
			{
				return this.GetType().Assembly.GetName().Name;
			}
			set
			{
			}
		}

		public Color Color
		{
			get
			{
				// With a host the local field is ignored and Color1 is read from the frame
				// ambient.
				if (host != null)
					return host.FrameAmbient.GetElementColor(ElementColor.Color1);
				return color;
			}
			
			set
			{
				// Update the host, repaint, then mark the adornment dirty; the local field is set
				// either way so serialization sees it.
				if (host != null)
				{
					host.SetElementInfo(AdornmentElement.Color1, value);
					host.FrameAmbient.Repaint();
					host.OnAdornmentDirty(false, false);
				}
				color = value;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor()
		{
			// Checks the local field, not the host, so a color held only by the host is not
			// written.
			return !color.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColor()
		{
			// Goes through the property so an attached host also receives Color.Empty.
			Color = Color.Empty;
		}
	}
}
