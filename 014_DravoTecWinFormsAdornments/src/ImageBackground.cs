/*
 * Paints an image, or a plain colour when no image is set, as a chart background inside a
 * host-managed area. The host calls RecalcLayout first to store the available rectangle, and the
 * interface Draw later uses it as the target for placing the image. Draw then picks the colour,
 * works out the target and offset, and renders by mode: Stretch, Clipped, Tile, Center or
 * Watermark. The cached pixel format must be kept in step with the image, so the Image setter and
 * a Serialize read both refresh it. Each property setter asks an attached host to repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Adornment to embed bitmap/vector image into chart.
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class ImageBackground : MarshalByRefObject, IAdornment, IPersistable, IBackgroundAdornment
	{
		private ImageMode mode;
		private Image image;
		/// <summary>
		/// Set only by RecalcLayout; when non-empty, Draw uses it instead of the passed rectangle
		/// as the target for stretching and centring.
		/// </summary>
		private Rectangle rectAvail;
		private IAdornmentHost host;
		/// <summary>
		/// Empty means no own colour: FillBackColor then falls back to the colour Draw worked out
		/// from the paint info or the frame ambient.
		/// </summary>
		private Color backColor;
		/// <summary>
		/// Cached from the image; Draw tests its alpha bits to decide whether Stretch and Tile must
		/// fill the background first.
		/// </summary>
		private PixelFormat pixelFormat;

		#region Public Methods

		/// <summary>
		/// Default is constructor.
		/// </summary>
		public ImageBackground()
		{
		}

		/// <summary>
		/// Constructor with path to image file.
		/// </summary>
		/// <param name="path">
		/// Path to image file.
		/// </param>
		public ImageBackground(string path)
		{
            // Goes through the Image setter so the pixel format is cached; no host is attached
            // yet, so no repaint is requested.
            this.Image = System.Drawing.Image.FromFile(path);
		}

        /// <summary>
        /// Constructor width image.
        /// </summary>
        /// <param name="image">
        /// Image object.
        /// </param>
        public ImageBackground(Image image)
        {
            this.Image = image;
        }

		/// <summary>
		/// Returns adornment's text representation which is 'Image'.
		/// </summary>
		/// <returns>
		/// A string value equal to 'Image'.
		/// </returns>
		public override string ToString()
		{
			return "Image";
		}

		/// <summary>
		/// Serializes adornment to store or read information about it.
		/// </summary>
		/// <param name="read">
		/// True for read operation, false for write operation.
		/// </param>
		/// <param name="io">
		/// IO object to be used in serialization.
		/// </param>
		void IPersistable.Serialize(bool read, IPersistBase io)
		{
            // Mode defaults to Stretch when absent; Image and BackColor are read or written in
            // place through their fields.
            mode = (ImageMode)io.Serialize("Mode", mode, ImageMode.Stretch);            
            io.Serialize("Image", ref this.image);
            io.Serialize("BackColor", ref backColor);
			// A read fills the image field directly, bypassing the Image setter, so the cached
			// pixel format has to be refreshed here.
			if (read)
				this.pixelFormat = image != null? image.PixelFormat: PixelFormat.Undefined;
		}

		void IDisposable.Dispose()
		{
			// The adornment disposes any image it holds, including one passed to the constructor
			// or the Image setter.
			if (this.image != null)
				this.image.Dispose();
		}
		#endregion

		#region Utilities

		private Rectangle GetImageSection(System.Drawing.Size imageSize, Point client, Rectangle boundary, int left, int top)
		{
			// The section starts at the client offset inside the image and runs to the image's far
			// edge. A zero or negative width or height means the offset is past the image, and
			// nothing is drawn.
			Rectangle imageSection = new Rectangle(client.X, client.Y, imageSize.Width - client.X, imageSize.Height - client.Y);
			if (imageSection.Width <= 0 || imageSection.Height <= 0)
				return Rectangle.Empty;

			// Trims the width so the section ends at the boundary; e.g. a 200x100 image, client
			// (50,0), left 0, boundary right 120: width 150 becomes 120.
			if (left + imageSection.Width > boundary.Right)
				imageSection.Width = boundary.Right - left;

			if (top + imageSection.Height > boundary.Bottom)
				imageSection.Height = boundary.Bottom - top;

			return imageSection;
		}

		private void FillBackColor(IGraphicsEx gx, Rectangle r, Color clrBack)
		{
			// The adornment's own BackColor wins over the colour Draw passes in.
			Color color = this.backColor.IsEmpty ? clrBack : this.backColor;
			Brush brush = new SolidBrush(color);
			gx.FillRectangle(brush, r);
			brush.Dispose();
		}
		#endregion -------- Utilities

		#region IAdornment interface implementation
		/// <summary>
		/// Ignores the item type, bounds and ordering key; it only remembers the available
		/// rectangle for the next Draw.
		/// </summary>
		void IAdornment.RecalcLayout(AdornmentItem type, ref Rectangle rectBounds, ref Rectangle rectAvail, int orderingKey)
		{
			// set rectAvail as image section
            this.rectAvail = rectAvail;
		}

		void IAdornment.GetInternalOffset(IAdornment toChild, DockArea toChildDock, out int ls, out int ts)
		{
			// Child adornments get no internal offset.
			ls = ts = 0;
		}

		AdornmentFlags IAdornment.Flags
		{
			get {
				return AdornmentFlags.None;
			}
		}

		IAdornmentHost IAdornment.Host
		{
			get {
				return this.host;
			}
			set {
				this.host = value;
			}
		}

		/// <summary>
		/// Unsupported in this version.
		/// </summary>
		Color IAdornment.Color
		{
			get {
				return Color.Transparent;
			}
			set {
			}
		}
		#endregion

		#region IAdornment implementation

        AdornmentFlags IAdornment.Draw(AdornmentItem type, IGraphicsEx gx, ref Rectangle r, ref AdornmentInfo ai, ref PaintInfo pi)
		{
            // When neither the paint info nor the ambient supplies a colour, clrBack stays empty
            // and only a non-empty BackColor gives the fill a colour.
            Color clrBack = ai.clrBack;
            // If the paint info gives no colour and a host is set, the frame's ambient background
            // colour is used.
            if (clrBack.IsEmpty && ai.host != null)
                clrBack = (ai.host.FrameAmbient as IAmbientDisplay).GetElementColor(ElementColor.Background);

            // With no image there is only the background fill.
            if (image == null) {
                FillBackColor(gx, r, clrBack);
                return AdornmentFlags.NonClientSpace;
            }

            Rectangle rectDraw;
            if (!rectAvail.IsEmpty)
                rectDraw = rectAvail;
            else
                rectDraw = r;

            Point offset = ai.ptOffset;
            // Without the balloon flag the target is shifted back by the scroll offset; with
            // balloon but no sequence it falls back to r; with both flags rectDraw is left
            // unshifted.
            if ((pi.paintBar & PaintBar.MetafileBalloon) == 0)
                rectDraw.Offset(-offset.X, -offset.Y);
            else if ((pi.paintBar & PaintBar.MetafileSequence) == 0)
                rectDraw = r;

            // Either alpha bit means transparent pixels could show stale content, so those modes
            // paint the background underneath.
            bool hasAlpha = (this.pixelFormat & (PixelFormat.Alpha | PixelFormat.PAlpha)) != 0;
            Size imageSize = image.Size;
            Rectangle rectSource = Rectangle.Empty;
            ImageMode drawMode = mode;
            // Watermark needs a bitmap colour matrix, so a metafile image is stretched instead.
            if (drawMode == ImageMode.Watermark && image is Metafile)
                drawMode = ImageMode.Stretch;

            switch (drawMode) {
                case ImageMode.Stretch: {
                    if (hasAlpha)
                        FillBackColor(gx, r, clrBack);

                    // rectDraw can be larger than r (e.g. the stored available rectangle), so
                    // drawing is clipped to r and the clip cleared afterwards.
                    Region clip = new Region(r);
                    gx.Clip = clip;
                    gx.DrawImage(image, (RectangleF)rectDraw);
                    clip.Dispose();
                    gx.Clip = null;
                    break;
                }

                case ImageMode.Clipped:
                    FillBackColor(gx, r, clrBack);
                    // The section starts at the scroll offset inside the image; with the sequence
                    // flag set and balloon clear its origin is replaced by r's location.
                    rectSource = GetImageSection(imageSize, offset, r, r.X, r.Y);
                    if ((pi.paintBar & PaintBar.MetafileSequence) != 0 && (pi.paintBar & PaintBar.MetafileBalloon) == 0)
                        rectSource.Location = r.Location;
                    gx.DrawImage(image, r.X, r.Y, rectSource);
                    break;

                case ImageMode.Tile: {
                    if (hasAlpha)
                        FillBackColor(gx, r, clrBack);

                    // The tiling phase follows the offset-shifted origin, so tiles stay aligned
                    // while scrolling.
                    Point pt = r.Location;
                    if ((pi.paintBar & PaintBar.MetafileBalloon) == 0)
                        pt.Offset(offset);

                    // Modulo gives where in the image the first row starts; e.g. height 64 and
                    // pt.Y 150 start at row 22, so the first row is 42 high.
                    rectSource.Y = pt.Y % imageSize.Height;
                    int top = r.Top;
                    // Each row, like each column below, is trimmed at r's far edge.
                    while (top < r.Bottom) {
                        rectSource.X = pt.X % imageSize.Width;
                        rectSource.Height = imageSize.Height - rectSource.Y;
                        if (top + rectSource.Height > r.Bottom)
                            rectSource.Height = r.Bottom - top;

                        int left = r.Left;
                        while (left < r.Right) {
                            rectSource.Width = imageSize.Width - rectSource.X;
                            if (left + rectSource.Width > r.Right)
                                rectSource.Width = r.Right - left;

                            gx.DrawImage(image, left, top, rectSource);
                            // Only the first column starts mid-image; later ones start at the
                            // image's left edge.
                            rectSource.X = 0;
                            left += rectSource.Width;
                        }
                        // Likewise only the first row starts mid-image.
                        rectSource.Y = 0;
                        top += rectSource.Height;
                    }
                    break;
                }

                case ImageMode.Center:
                case ImageMode.Watermark: {
                    FillBackColor(gx, r, clrBack);
                    // Centres in rectDraw; e.g. width 300 with a 100-wide image puts x at
                    // rectDraw.X + 100.
                    int x = rectDraw.X + (rectDraw.Width - imageSize.Width) / 2;
                    int y = rectDraw.Y + (rectDraw.Height - imageSize.Height) / 2;
                    rectSource = new Rectangle(0, 0, imageSize.Width, imageSize.Height);

                    // The four checks trim the source to r on each side; e.g. x = r.X - 20 starts
                    // the source 20 pixels in, 20 narrower, drawn at r.X.
                    if (x + rectSource.Width > r.Right)
                        rectSource.Width = r.Right - x;
                    if (y + rectSource.Height > r.Bottom)
                        rectSource.Height = r.Bottom - y;
                    if (x < r.X) {
                        rectSource.Width -= r.X - x;
                        rectSource.X = r.X - x;
                        x = r.X;
                    }
                    if (y < r.Y) {
                        rectSource.Height -= r.Y - y;
                        rectSource.Y = r.Y - y;
                        y = r.Y;
                    }

                    if (drawMode == ImageMode.Center) {
                        gx.DrawImage(image, x, y, rectSource);
                    }
                    else {
                        FillBackColor(gx, r, clrBack);
                        ImageAttributes attrs = new ImageAttributes();
                        ColorMatrix matrix = new ColorMatrix();
                        matrix.Matrix33 = 0.4f; // matrix.Matrix33 = 0.4f is 40% opacity

                        // The matrix is applied only to bitmap drawing.
                        attrs.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                        // Destination size equals source size, so the watermark is drawn unscaled
                        // at 40% opacity.
                        gx.DrawImage(image, new Rectangle(x, y, rectSource.Width, rectSource.Height), rectSource.X, rectSource.Y, rectSource.Width, rectSource.Height, GraphicsUnit.Pixel, attrs);
                    }
                    break;
                }
            }

			// Every path reports non-client space.
			return AdornmentFlags.NonClientSpace;
		}
		#endregion
	
		#region Various

		/// <summary>
		/// Gets/sets image mode. Default is ImageMode.Stretch.
		/// </summary>
		[DefaultValue(ImageMode.Stretch)]
		[NotifyParentPropertyAttribute(true)]
        [EldevexDescription("ImageBackground.Mode")]
		public ImageMode Mode
		{
			get {
				return mode;
			}
			set {
				mode = value;
				// Mode, Image and BackColor changes all request a repaint from an attached host.
				if (this.host != null)
					this.host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>
		/// Gets/sets Image object. Defaults to null
		/// </summary>
		[DefaultValue(null)]
		[NotifyParentPropertyAttribute(true)]
        [EldevexDescription("ImageBackground.Image")]
		public Image Image
		{
			get {
				return this.image;
			}
			set {
				this.image = value;
				// Kept next to the assignment so the alpha test in Draw always matches the current
				// image.
				this.pixelFormat = image != null? image.PixelFormat: PixelFormat.Undefined;
				if (this.host != null)
					this.host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>
		/// Gets/sets BackColor property which represents adornment's back color.
		/// </summary>
        [EldevexDescription("ImageBackground.BackColor")]
		[NotifyParentPropertyAttribute(true)]
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                this.backColor = value;
				if (this.host != null)
					this.host.OnAdornmentDirty(false, false);
            }
        }

        /// <summary>
        /// Draws the adornment
        /// </summary>
        /// <param name="g">
        /// A Graphics object to be drawn into 
        /// </param>
        /// <param name="r">
        /// Adornment canvas
        /// </param>
        /// <param name="clrExternal">
        /// External color
        /// </param>
        public void Draw(Graphics g, Rectangle r, Color clrExternal)
        {
            // Wraps the caller's Graphics and routes through the interface Draw as a background
            // item; only clrExternal and the paint info's adornment and graphics are filled in.
            GraphicsEx gx = new GraphicsEx(g);
            AdornmentInfo ai = new AdornmentInfo();
            ai.clrExternal = clrExternal;
            PaintInfo pi = new PaintInfo();
            pi.adornment = this;
            pi.gx = gx;
            ((IAdornment)this).Draw(AdornmentItem.Background, gx, ref r, ref ai, ref pi);
            // Drops the wrapper's reference to the caller's Graphics once drawing is done.
            gx.Graphics = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // BackColor is persisted only when set; ResetBackColor goes through the setter, so the
            // host is also notified.
            return !this.backColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAssemblyName()
        {
            // AssemblyName is never persisted and its setter ignores values; the getter reports
            // the name of the assembly defining the runtime type.
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string AssemblyName
        {
            get { return this.GetType().Assembly.GetName().Name; }
            set { }
        }

        #endregion
    }
}
