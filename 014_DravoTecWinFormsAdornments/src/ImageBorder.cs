/*
 * Draws and lays out a picture-based frame adornment. The frame pieces come from a StockAdornment
 * loaded either from an embedded resource set picked by ImageBorderType or from a .resources file.
 * Load builds or reuses a per-type border cached in the static s_barBorders table, and keeps
 * m_painter (measures and draws pieces) and m_border (geometry rectangles and PainterFlags) in
 * step. IAdornment.Draw takes the per-type mutex and dispatches to DrawBorderNormal,
 * DrawInternalExtended or DrawInternalRect; the first and last of these draw a top row, two sides
 * and a bottom row through DrawBorderCommon. RecalcLayout and RecalcDocked shrink rectangles by
 * the same border sizes, and DrawInternalExtended starts from the info.rBack that DrawBorderNormal
 * stores.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	[TypeConverter( typeof( ImageBorderTypeConverter ) )]
	public sealed class ImageBorder : MarshalByRefObject, IAdornment, IPersistable, IBorderAdornment
	{
		#region FIELDS

		/// <summary>
		/// Resource name of the border image inside a .resources file opened by the file-name
		/// constructor.
		/// </summary>
		internal const string BorderFileName = "border01.bmp";
		internal const string MaskFileName	= "mask01.bmp";
		internal const string MaskExtFileName	= "maskExt01.bmp";

		/// <summary>
		/// Bit of paintInfo.paintBar that makes DrawBorderRow and DrawBorderSide draw into an
		/// offscreen bitmap first and then copy it to the target in one call.
		/// </summary>
		private const int BufferedPaint = 256;

		/// <summary>
		/// Painter that measures and draws the frame pieces and holds the color, fallback color and
		/// ambient. Load replaces it on every type change.
		/// </summary>
		private BorderPainterBase m_painter;
		/// <summary>
		/// Border that supplies the geometry rectangles, flags and gradient data. It is shared
		/// through s_barBorders when m_internalPainter is true.
		/// </summary>
		private BorderPainter m_border;
		/// <summary>
		/// True when m_border came from the shared cache. Dispose then leaves it alive and releases
		/// only the painter's image attributes.
		/// </summary>
		private bool m_internalPainter;
		private ImageBorderType m_type;
		private IAdornmentHost m_host;
		/// <summary>
		/// Index into s_barBorders, or -1 for a border read from a file. Only a non-negative value
		/// makes Draw lock a mutex.
		/// </summary>
		private int m_pos;

		/// <summary>
		/// One entry per ImageBorderType value, holding the cached border (Owner), its lock and the
		/// resource set it loads from (BorderType). OwnerState is a struct, so entries must be
		/// changed through the array element, not through a copy.
		/// </summary>
		static private OwnerState[] s_barBorders;
		/// <summary>
		/// Only initialized here. While true, Load caches new borders in s_barBorders and Draw
		/// locks the per-type mutex.
		/// </summary>
		static private bool	s_bTypeValid = true;

		#endregion FIELDS

		#region CONSTRUCTORS

		/// <summary>
		/// Sizes the table from the enum's value count and points each entry at its own type's
		/// resource set. It then redirects the listed entries so those types read their images from
		/// the Arch, Solid or Rounded resource set instead.
		/// </summary>
		static ImageBorder()
		{
			int size = Enum.GetValues( typeof( ImageBorderType ) ).Length;
			s_barBorders = new OwnerState[ size ];
			for( int i = 0;i < s_barBorders.Length;i++ )
				s_barBorders[ i ].BorderType = (ImageBorderType)i;

			s_barBorders[ 3 ].BorderType = ImageBorderType.Arch;
			s_barBorders[ 4 ].BorderType = ImageBorderType.Arch;
			s_barBorders[ 5 ].BorderType = ImageBorderType.Arch;
			s_barBorders[ 7 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 8 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 9 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 10 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 11 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 12 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 13 ].BorderType = ImageBorderType.Solid;
			s_barBorders[ 17 ].BorderType = ImageBorderType.Rounded;
			s_barBorders[ 18 ].BorderType = ImageBorderType.Rounded;
			s_barBorders[ 19 ].BorderType = ImageBorderType.Rounded;
		}

		/// <summary>
		/// Defaults to the RoundedShadow type with no explicit color.
		/// </summary>
		public ImageBorder() : this( ImageBorderType.RoundedShadow )
		{
		}

		public override string ToString()
		{
			return "Image Skin";
		}

		#region IPersistable interface

		/// <summary>
		/// Uses the same calls for writing and reading: persistObject.Serialize returns the value
		/// to keep, with RoundedShadow as the default for Type. After reading (bSerializing false)
		/// the border is reloaded for the restored type. The restored color survives the reload
		/// because Load carries FallbackColor over.
		/// </summary>
		void IPersistable.Serialize( bool bSerializing, IPersistBase persistObject )
		{
			m_type = (ImageBorderType)persistObject.Serialize( "Type", m_type, ImageBorderType.RoundedShadow );
			persistObject.Serialize( "Color", ref m_painter.FallbackColor );
			if( bSerializing )
				return;
			Load( m_type, true );
		}

		#endregion

		public ImageBorder( ImageBorderType type ) : this( type, Color.Empty )
		{
		}

		/// <summary>
		/// An empty color keeps whatever color the loaded painter already has.
		/// </summary>
		public ImageBorder( ImageBorderType type, Color color )
		{
			Load( type, false );
			if( !color.IsEmpty )
				m_painter.Color = color;
		}

		/// <summary>
		/// Builds a border from a file outside the type cache. m_pos stays -1, so no mutex is used,
		/// and m_internalPainter is false, so Dispose also disposes the border.
		/// </summary>
		public ImageBorder( string fileName )
		{
			m_pos = -1;
			BorderPainter border = null;
			// Only the lower-cased extension is checked; only ".resources" produces a border, and
			// any other extension ends in the exception below.
			string ext = Path.GetExtension( fileName ).ToLower( CultureInfo.CurrentCulture );
			m_internalPainter = false;
			if( ext == ".resources" )
			{
				// The same reader serves as both resource accessors. The text entry is named after
				// the file's base name plus ".txt", so "frame.resources" looks for "frame.txt".
				ResourceSetReader reader = new ResourceSetReader( null, fileName );
				border = new StockAdornment( reader, null, reader, BorderFileName,
										Path.GetFileNameWithoutExtension( fileName ) + ".txt", null );
				reader.Dispose();
			}
			if( border == null )
				throw new Exception();	// not supported yet
			m_painter = border.ReadBorderStyle();
			m_border = border;
		}

		/// <summary>
		/// Borders from the shared cache are left alive because other instances of the same type
		/// use them.
		/// </summary>
		void IDisposable.Dispose()
		{
			m_painter.ResetImageAttributes();
			if( !m_internalPainter )
				m_border.Dispose();
		}

		#endregion CONSTRUCTORS

		/// <summary>
		/// Switches to the border for a type, building it on first use and caching it per type.
		/// bExternal is true when replacing an existing painter, which is then disposed first. The
		/// previous FallbackColor and Ambient are captured before that and reapplied to the new
		/// painter, so a type change keeps a user color and the host's ambient.
		/// </summary>
		private void Load( ImageBorderType type, bool bExternal )
		{
			string resourceName		= null;
			bool bint				= false;
			BorderPainter border	= null;
			OwnerState bar			= default( OwnerState );
			IResourceProvider imageAcc	= null;
			IResourceProvider extAcc = null;
			string path = null;

			int n = (int)type;
			Color clr = Color.Empty;
			IFrameAmbient ambient = null;
			if( m_painter != null )
			{
				clr = m_painter.FallbackColor;
				ambient = m_painter.Ambient;
			}
			if( bExternal )
				( (IDisposable)this ).Dispose();

			m_type = type;
			m_pos = n;
			// bar is a copy of the struct entry; it is only read here.
			bar = s_barBorders[ n ];
			if( bar.Owner != null )
				border = bar.Owner;
			else
			{
				// The StockAdornment gets the type's own name as resource name, while the resource
				// set comes from bar.BorderType. Types redirected in the static constructor
				// therefore share one set but keep their own entry.
				resourceName = type.ToString();
				bint = true;
				imageAcc = new ResourceSetReader( "Res.", bar.BorderType.ToString() );
				extAcc = imageAcc;
				if( bint )
				{
					// A non-empty path from border.txt wraps imageAcc in a parsed view. extAcc
					// keeps the unwrapped reader, which is why both are disposed separately below
					// when they differ.
					BorderPainter.ReadFlags( imageAcc, "border.txt", out path );
					if( !string.IsNullOrEmpty( path ) )
						imageAcc = AdornmentHelpers.ParseEntries( imageAcc, path );
				}
				border = new StockAdornment( imageAcc, null, extAcc, resourceName, null, null );
				// Attaches through the array element so the cached Owner is stored in the table
				// rather than in the local copy.
				if( s_bTypeValid )
					s_barBorders[ n ].Attach( border );
				extAcc.Dispose();
				if( imageAcc != extAcc )
					imageAcc.Dispose();
			}

			// Each load asks the border for its own painter, so instances of one type share
			// m_border but not m_painter state such as Color.
			m_painter = border.ReadBorderStyle();
			m_border = border;
			m_internalPainter = true;
			if( !clr.IsEmpty )
				m_painter.FallbackColor = clr;
			m_painter.Ambient = ambient;
			// Re-announces the border color to the host, if one is set, since the new border's
			// flags may differ.
			SetColor();
		}

		#region METHODS

		/// <summary>
		/// Draws one horizontal row of three pieces from rArea.Left: uiTop at its natural size,
		/// uiCenter stretched to the remaining width, and uiBottom at the end. Rows are placed at y
		/// = sizes.Rounding. When uiTop carries the Code1024 bit, each piece is instead
		/// bottom-aligned to that y, but never placed above sizes.Offset. top returns the row
		/// height used and bottom returns the end piece's height.
		/// </summary>
		private void DrawBorderRow( ref PaintInfo paintInfo, ref Rectangle rArea, ref PaintSettings sizes, PaintStyle uiTop,
									PaintStyle uiCenter, PaintStyle uiBottom, out int top, out int bottom )
		{
			Size szTop = m_painter.MeasurePosition( uiTop );
			Size szCenter = m_painter.MeasurePosition( uiCenter );
			Size szBottom = m_painter.MeasurePosition( uiBottom );

			bool bVert = ( uiTop & PaintStyle.Code1024 ) != 0;
			int w1 = szTop.Width, h1 = szTop.Height;
			int coord = sizes.Rounding;
			Rectangle rInternal = new Rectangle( rArea.Left, coord, w1, h1 );
			int minCoord = sizes.Offset;
			Bitmap bmp = null;
			IGraphicsEx gxe = null;
			Point location = rInternal.Location;
			// Buffered path: the bitmap is rArea.Width wide and as tall as the tallest piece.
			// Drawing happens at origin 0, so coord becomes the bitmap height and bottom alignment
			// lands on the bitmap's bottom edge.
			if( ( (int)paintInfo.paintBar & BufferedPaint ) != 0 )
			{
				h1 = Math.Max( Math.Max( szTop.Height, szCenter.Height ), szBottom.Height );
				bmp = new Bitmap( rArea.Width, h1 );
				gxe = paintInfo.gx;
				paintInfo.gx = new GraphicsEx( Graphics.FromImage( bmp ) );
				rInternal.X = 0;
				rInternal.Y = 0;
				coord = h1;
				minCoord = 0;
			}

			// Example: coord 120, piece height 8 and minCoord 20 give y = 112; with coord 24 the
			// result is clamped to 20.
			if( bVert )
				rInternal.Y = Math.Max( coord - szTop.Height, minCoord );
			m_painter.Draw( paintInfo.gx, uiTop, ref rInternal );
			rInternal.Offset( w1, 0 );
			// The middle piece fills what the two end pieces leave. With width 200 and end pieces
			// of 10 and 12 it is 178 wide.
			rInternal.Width = rArea.Width - w1 - szBottom.Width;
			rInternal.Height = szCenter.Height;
			if( bVert )
				rInternal.Y = Math.Max( coord - szCenter.Height, minCoord );
			m_painter.DrawSegment( paintInfo.gx, uiCenter, ref rInternal,
									bVert ? m_border.ClientRectangle.Height : m_border.ClientRectangle.Top, true );
			rInternal.X = rInternal.Right;
			rInternal.Size = szBottom;
			if( bVert )
				rInternal.Y = Math.Max( coord - szBottom.Height, minCoord );
			m_painter.Draw( paintInfo.gx, uiBottom, ref rInternal );
			top = h1;
			bottom = szBottom.Height;
			// In dual fill mode the caller's Gap and Padding grow to at least the end piece
			// widths, so they reflect the widest corner seen across both rows.
			if( ( sizes.FillMode & ColorMode.Dual ) != 0 )
			{
				sizes.Gap = Math.Max( sizes.Gap, w1 );
				sizes.Padding = Math.Max( sizes.Padding, szBottom.Width );
			}

			// Copies the bitmap back at the row's original position, moved up by its height for
			// bottom-aligned rows. The original graphics wrapper is then restored, and the
			// temporary one and the bitmap are disposed.
			if( gxe != null )
			{
				if( bVert )
					location.Y -= h1;
				gxe.DrawImage( bmp, location.X, location.Y );
				( (IDisposable)paintInfo.gx ).Dispose();
				paintInfo.gx = gxe;
				bmp.Dispose();
			}
		}

		/// <summary>
		/// Draws one vertical side piece stretched over rArea.Height and returns the piece's
		/// measured height. A style with the Code16384 bit is drawn ending at rArea.X rather than
		/// starting there. A non-positive height draws nothing but still returns the height.
		/// </summary>
		private int DrawBorderSide( ref PaintInfo paintInfo, ref Rectangle rArea, int top, PaintStyle style, ref PaintSettings sizes )
		{
			Size size = m_painter.MeasurePosition( style );
			if( rArea.Height <= 0 )
				return size.Height;

			int offset;
			// The tiling offset passed to DrawSegment is ClientRectangle.Left for style Code6660
			// and ClientRectangle.Width for every other style.
			if( style != PaintStyle.Code6660 )
				offset = m_border.ClientRectangle.Width;
			else
				offset = m_border.ClientRectangle.Left;
			if( ( style & PaintStyle.Code16384 ) != 0 )
				rArea.X -= size.Width;
			rArea.Width = size.Width;

			Bitmap bmp = null;
			IGraphicsEx gxe = null;
			Point location = rArea.Location;
			// Same offscreen pattern as DrawBorderRow, with a bitmap exactly one piece wide and
			// rArea.Height tall.
			if( ( (int)paintInfo.paintBar & BufferedPaint ) != 0 )
			{
				bmp = new Bitmap( size.Width, rArea.Height );
				gxe = paintInfo.gx;
				paintInfo.gx = new GraphicsEx( Graphics.FromImage( bmp ) );
				rArea.X = 0;
				rArea.Y = 0;
			}
			m_painter.DrawSegment( paintInfo.gx, style, ref rArea, offset, false );
			if( gxe != null )
			{
				gxe.DrawImage( bmp, location.X, location.Y );
				( (IDisposable)paintInfo.gx ).Dispose();
				paintInfo.gx = gxe;
				bmp.Dispose();
			}
			return size.Height;
		}

		/// <summary>
		/// Draws a full frame in the order top row, left side, right side, bottom row. sizes.Offset
		/// is set from the first row so the second row cannot rise above it, and Thickness and
		/// Margin are filled in for the caller.
		/// </summary>
		private void DrawBorderCommon( ref PaintInfo paintInfo, ref Rectangle rArea, ref PaintSettings sizes )
		{
			Rectangle r = new Rectangle( 0, 0, 0, 0 );
			int top, bottom;
			DrawBorderRow( ref paintInfo, ref rArea, ref sizes, sizes.TopStyle, sizes.BottomStyle, sizes.LeftStyle, out top, out bottom );
			sizes.Offset = Math.Max( top, bottom );
			r.X = rArea.Left;
			r.Y = rArea.Top + top;
			// The left side starts below the first row's start piece and stops above the last
			// row's start piece. With rArea.Top 20, height 100, start piece 8 and last start piece
			// 7, it spans y 28 with height 85.
			r.Height = rArea.Height - ( top + m_painter.MeasurePosition( sizes.RightStyle ).Height );
			int width = DrawBorderSide( ref paintInfo, ref r, top, sizes.BottomLeftStyle, ref sizes );
			r.X = rArea.Right;
			r.Y = rArea.Top + bottom;
			// The right side is measured from the first row's end piece down to the last row's end
			// piece. Passing rArea.Right with a Code16384 style draws it just inside the right
			// edge.
			r.Height = rArea.Height - ( bottom + m_painter.MeasurePosition( sizes.TopRightStyle ).Height );
			DrawBorderSide( ref paintInfo, ref r, top, sizes.BottomRightStyle, ref sizes );
			// Thickness is the first row height plus the value DrawBorderSide returned for the
			// left side.
			top += width;
			sizes.Thickness = top;
			// The last row is anchored to the bottom edge, so vertically aligned pieces end
			// exactly at rArea.Bottom.
			sizes.Rounding = rArea.Bottom;
			DrawBorderRow( ref paintInfo, ref rArea, ref sizes, sizes.RightStyle, sizes.TopLeftStyle, sizes.TopRightStyle, out top, out bottom );
			sizes.Margin = Math.Max( top, bottom );
		}

		/// <summary>
		/// Paints the main frame: optional gradient segments, the outer strips in clrExternal, the
		/// background, the frame pieces, and with bContent the gradient-stop elements. rArea leaves
		/// shrunk to the area inside the frame. The background rectangle is stored in info.rBack
		/// for later docked drawing.
		/// </summary>
		private void DrawBorderNormal( ref AdornmentInfo info, ref PaintInfo paintInfo, ref Rectangle rArea, bool bContent )
		{
			Rectangle rOuter = rArea;
			IGraphicsEx gx = paintInfo.gx;
			if( ( m_border.Flags & PainterFlags.GradientList ) != 0 )
			{
				Rectangle[] rects = m_painter.LayoutSegments( m_border.OuterEdges, rArea );
				if( rects != null )
				{
					Color clrFrom;
					// An empty FallbackColor means the gradient's start color comes from the
					// ambient's fill element color.
					if( m_painter.FallbackColor.IsEmpty )
						clrFrom = ( (IAmbientDisplay)m_painter.Ambient ).GetElementColor( m_border.FillColorType );
					else
						clrFrom = m_painter.FallbackColor;
					Color clrTo = ( (IAmbientDisplay)m_painter.Ambient ).GetElementColor( m_border.GradientColorType );
					Brush gradientBrush = new LinearGradientBrush( rOuter, clrFrom, clrTo, m_border.GradientMode );
					paintInfo.gx.FillRectangles( gradientBrush, rects );
					gradientBrush.Dispose();
				}
			}

			// Tint and bounds are applied after the gradient so that the gradient covers the
			// unadjusted outer rectangle.
			m_painter.UpdateTint( m_border, info.clrExternal );
			m_painter.AdjustBounds( ref rArea, m_border );
			// How much AdjustBounds took off the width and height. These amounts are added to the
			// right and bottom strips so that the removed area is also painted.
			int shDeltaH = rOuter.Width - rArea.Width;
			int shDeltaV = rOuter.Height - rArea.Height;
			Rectangle rRect;
			// Transparent external color skips the outer strips and the external corners entirely.
			// Each strip is drawn only when its OuterRectangle thickness is non-zero.
			if( info.clrExternal != Color.Transparent )
			{
				Brush brush = new SolidBrush( info.clrExternal );
				Rectangle rExt = m_border.OuterRectangle;
				if( rExt.Top != 0 )
				{
					rRect = new Rectangle( rOuter.Left, rOuter.Top, rOuter.Width, rExt.Top );
					gx.FillRectangle( brush, rRect );
				}
				if( rExt.Left != 0 )
				{
					rRect = new Rectangle( rOuter.Left, rOuter.Top, rExt.Left, rOuter.Height );
					gx.FillRectangle( brush, rRect );
				}
				if( rExt.Height != 0 )
				{
					rRect = new Rectangle( rOuter.Left, rOuter.Bottom - rExt.Height - shDeltaV, rOuter.Width, rExt.Height + shDeltaV );
					gx.FillRectangle( brush, rRect );
				}
				if( rExt.Width != 0 )
				{
					rRect = new Rectangle( rOuter.Right - rExt.Width - shDeltaH, rOuter.Top, rExt.Width + shDeltaH, rOuter.Height );
					gx.FillRectangle( brush, rRect );
				}
				brush.Dispose();
				if( ( m_border.Flags & PainterFlags.ExternalCorners ) != 0 )
					m_painter.Paint( ref paintInfo, ref rOuter );
			}

			// Background goes inside the LeftRectangle insets of the adjusted area.
			rRect = m_painter.ComputeInnerRect( ref rArea, ref m_border.LeftRectangle );
			if( !info.bNoBack )
			{
				// With two different background adornments, the colors' alpha picks which run.
				// Alpha 255 draws only paintInfo's, alpha 0 only info's, and anything between
				// draws info's first and then paintInfo's over it.
				if( info.adornmentBack == paintInfo.adornmentBack )
					AdornmentHelpers.DrawAdornment( ref paintInfo, ref rRect, paintInfo.adornmentBack, info.clrBack );
				else
				{
					if( info.clrBack.A != 255 )
						AdornmentHelpers.DrawAdornment( ref paintInfo, ref rRect, info.adornmentBack, info.clrBack );
					if( info.clrBack.A != 0 )
						AdornmentHelpers.DrawAdornment( ref paintInfo, ref rRect, paintInfo.adornmentBack, info.clrBack );
				}
			}

			info.rBack = rRect;
			PaintSettings settings = default( PaintSettings );
			settings.FillMode = default( ColorMode );
			settings.Thickness = 0;
			// FillMode stays default here, so DrawBorderRow does not touch Gap or Padding for the
			// main frame.
			settings.Rounding = rArea.Top;
			settings.PrimaryColor = info.clrBack;
			settings.SecondaryColor = info.clrExternal;
			settings.TopStyle = PaintStyle.Code4353;
			settings.BottomStyle = PaintStyle.Code41218;
			settings.LeftStyle = PaintStyle.Code16643;
			settings.RightStyle = PaintStyle.Code5126;
			settings.TopLeftStyle = PaintStyle.Code41991;
			settings.TopRightStyle = PaintStyle.Code17416;
			settings.BottomLeftStyle = PaintStyle.Code6660;
			settings.BottomRightStyle = PaintStyle.Code18949;
			DrawBorderCommon( ref paintInfo, ref rArea, ref settings );

			// Gradient-stop elements render only for the main frame with a host; the masked docked
			// path passes bContent false.
			if( bContent && ( info.host != null ) && ( m_border.GradientStops != null ) )
			{
				ElementAdornment[] elements = m_border.GradientStops;
				for( int i = 0; i < elements.Length; i++ )
				{
					ElementAdornment element = elements[ i ];
					element.RenderInto( info.host, paintInfo.gx, ref rArea );
				}
			}
			m_painter.TryDrawBorder( ref rArea, false, m_border );
		}

		/// <summary>
		/// Draws the strip for a docked area. With MaskExternal it cuts a BorderWidth or
		/// BorderSpacing strip from rArea, fills it with clrExternal and draws a normal frame in
		/// the rest. Otherwise it takes a slice of info.rBack as the docked background, draws a
		/// three-piece separator and shrinks rArea by the separator size.
		/// </summary>
		private void DrawInternalExtended( ref PaintInfo paintInfo, ref Rectangle rArea, DockArea area,
															ref AdornmentInfo info )
		{
			Rectangle r;
			if( ( m_border.Flags & PainterFlags.MaskExternal ) != 0 )
			{
				int size, coord;
				if( AdornmentHelpers.IsPrimaryArea( area ) )
				{
					size = m_border.BorderWidth;
					rArea.Width -= size;
					// For a side area the strip sits on the inner side: at the shrunk right edge,
					// or at the left with rArea moved right for DockArea.Right. Top and bottom
					// follow the same rule.
					if( area != DockArea.Right )
						coord = rArea.Right;
					else
					{
						coord = rArea.X;
						rArea.X += size;
					}
					r = new Rectangle( coord, rArea.Y, size, rArea.Height );
				}
				else
				{
					size = m_border.BorderSpacing;
					rArea.Height -= size;
					if( area != DockArea.Bottom )
						coord = rArea.Bottom;
					else
					{
						coord = rArea.Y;
						rArea.Y += size;
					}
					r = new Rectangle( rArea.X, coord, rArea.Width, size );
				}
				AdornmentHelpers.DrawAdornment( ref paintInfo, ref r, null, info.clrExternal );
				DrawBorderNormal( ref info, ref paintInfo, ref rArea, false );
				return;
			}

			// Slices the docked background off info.rBack and shrinks rBack by delta. Example,
			// area Right: rBack (0,0,300,200), rArea (250,0,50,200), ShadowRectangle.Width 4 and
			// HighlightRectangle.Width 2 give r.Width 46 at x 254, and rBack shrinks to width 252.
			r = info.rBack;
			int delta;
			if( AdornmentHelpers.IsPrimaryArea( area ) )
			{
				if( area != DockArea.Left )
				{
					r.Width = r.Right - rArea.Right + rArea.Width - m_border.ShadowRectangle.Width;
					r.X = info.rBack.Right - r.Width;
					delta = r.Width + m_border.HighlightRectangle.Width;
				}
				else
				{
					// With InternalLine the slice runs from rBack's left edge to rArea's right
					// edge and no shadow or highlight is added.
					if( ( m_border.Flags & PainterFlags.InternalLine ) != 0 )
					{
						r.Width = rArea.Left - r.Left + rArea.Width;
						delta = r.Width;
					}
					else
					{
						r.Width = r.Left - rArea.Left + rArea.Width;
						r.Width += m_border.ShadowRectangle.Left;
						delta = r.Width + m_border.HighlightRectangle.Left;
					}
					info.rBack.X += delta;
				}
				info.rBack.Width -= delta;
			}
			else
			{
				if( area != DockArea.Top )
				{
					r.Height = r.Bottom - rArea.Bottom + rArea.Height - m_border.ShadowRectangle.Height;
					r.Y = info.rBack.Bottom - r.Height;
					delta = r.Height + m_border.HighlightRectangle.Height;
				}
				else
				{
					if( ( m_border.Flags & PainterFlags.InternalLine ) != 0 )
					{
						r.Height = rArea.Top - r.Top + rArea.Height;
						delta = r.Height;
					}
					else
					{
						r.Height = r.Top - rArea.Top + rArea.Height;
						r.Height += m_border.ShadowRectangle.Top;
						delta = r.Height + m_border.HighlightRectangle.Top;
					}
					info.rBack.Y += delta;
				}
				info.rBack.Height -= delta;
			}

			if( !info.bNoBack )
				AdornmentHelpers.DrawAdornment( ref paintInfo, ref r, paintInfo.adornmentBack, info.clrBack );

			// Separator: a start piece, a middle stretched between the start and end pieces, and
			// an end piece. It extends past rArea by RightRectangle.Top above and
			// RightRectangle.Height below.
			r = rArea;
			if( AdornmentHelpers.IsPrimaryArea( area ) )
			{
				if( !info.bNoAdornment )
				{
					Size szFirst = m_painter.MeasurePosition( PaintStyle.Code2057 );
					Size szLast = m_painter.MeasurePosition( PaintStyle.Code2059 );
					// For DockArea.Left the separator sits BorderWidth in from the right edge;
					// otherwise it is offset by RightRectangle.Left.
					if( area != DockArea.Left )
						r.X += m_border.RightRectangle.Left;
					else
						r.X = r.Right - m_border.BorderWidth;
					r.Y -= m_border.RightRectangle.Top;
					r.Size = szFirst;
					m_painter.Draw( paintInfo.gx, PaintStyle.Code2057, ref r );
					r.Y += szFirst.Height;
					r.Height = rArea.Height + m_border.RightRectangle.Top + m_border.RightRectangle.Height -
									( szFirst.Height + szLast.Height );
					Size szCenter = m_painter.MeasurePosition( PaintStyle.Code2058 );
					r.Width = szCenter.Width;
					m_painter.DrawSegment( paintInfo.gx, PaintStyle.Code2058, ref r, m_border.ClientRectangle.Left, false );
					r.Y = rArea.Bottom - szLast.Height + m_border.RightRectangle.Height;
					r.Size = szLast;
					m_painter.Draw( paintInfo.gx, PaintStyle.Code2059, ref r );
				}
				// Separator space is removed even when bNoAdornment skips drawing, so the layout
				// matches RecalcDocked.
				int width = m_border.RightRectangle.Width;
				if( area == DockArea.Right )
					rArea.X += width;
				rArea.Width -= width;
			}
			else
			{
				if( !info.bNoAdornment )
				{
					Size szFirst = m_painter.MeasurePosition( PaintStyle.Code32780 );
					Size szLast = m_painter.MeasurePosition( PaintStyle.Code32782 );
					if( area != DockArea.Top )
						r.Y += m_border.TopRectangle.Top;
					else
						r.Y = r.Bottom - m_border.BorderSpacing;
					r.X -= m_border.TopRectangle.Left;
					r.Size = szFirst;
					m_painter.Draw( paintInfo.gx, PaintStyle.Code32780, ref r );
					r.X += szFirst.Width;
					r.Width = rArea.Width + m_border.TopRectangle.Left + m_border.TopRectangle.Width -
									( szFirst.Width + szLast.Width );
					Size szCenter = m_painter.MeasurePosition( PaintStyle.Code32781 );
					r.Height = szCenter.Height;
					m_painter.DrawSegment( paintInfo.gx, PaintStyle.Code32781, ref r, m_border.ClientRectangle.Left, true );
					r.X = rArea.Right - szLast.Width + m_border.TopRectangle.Width;
					r.Size = szLast;
					m_painter.Draw( paintInfo.gx, PaintStyle.Code32782, ref r );
				}
				int height = m_border.TopRectangle.Height;
				if( area == DockArea.Bottom )
					rArea.Y += height;
				rArea.Height -= height;
			}
		}

		/// <summary>
		/// Draws an inner frame. When the painter has its own nested adornment, drawing is handed
		/// to it with clrExternal temporarily set to the painter color and restored afterwards.
		/// Otherwise the frame is drawn here and rArea is reduced to the inner client area.
		/// </summary>
		private void DrawInternalRect( ref PaintInfo paintInfo, ref Rectangle rArea, ref AdornmentInfo info )
		{
			IAdornment adornment = m_painter.Adornment;
			if( adornment != null )
			{
				Color clrExternal = info.clrExternal;
				info.clrExternal = m_painter.Color;
				adornment.Draw( AdornmentItem.MainRect, paintInfo.gx, ref rArea, ref info, ref paintInfo );
				info.clrExternal = clrExternal;
				return;
			}

			m_painter.AdjustBounds( ref rArea, m_border );
			PaintStyle bottomStyle, bottomLeftStyle, bottomRightStyle, topLeftStyle;
			// InternalRectExtra selects a separate set of style codes for the bottom row and
			// sides; without it the separator codes are reused.
			if( ( m_border.Flags & PainterFlags.InternalRectExtra ) != 0 )
			{
				bottomStyle = PaintStyle.Code106768;
				bottomLeftStyle = PaintStyle.Code72210;
				bottomRightStyle = PaintStyle.Code84499;
				topLeftStyle = PaintStyle.Code107541;
			}
			else
			{
				bottomStyle = PaintStyle.Code32781;
				bottomLeftStyle = PaintStyle.Code2058;
				bottomRightStyle = PaintStyle.Code2058;
				topLeftStyle = PaintStyle.Code32781;
			}

			PaintSettings settings = default( PaintSettings );
			settings.FillMode = ColorMode.Single;
			// Dual mode when the background differs from the external color and is not
			// transparent. InnerEdges segments are then pre-filled with clrBack, and DrawBorderRow
			// widens Gap and Padding.
			bool bDual = ( info.clrBack != info.clrExternal ) && ( info.clrBack != Color.Transparent );
			if( bDual )
				settings.FillMode = settings.FillMode | ColorMode.Dual;
			settings.Thickness = 0;
			settings.Rounding = rArea.Top;
			settings.PrimaryColor = info.clrBack;
			settings.SecondaryColor = info.clrExternal;
			settings.TopStyle = PaintStyle.Code69903;
			settings.BottomStyle = bottomStyle;
			settings.LeftStyle = PaintStyle.Code82193;
			settings.RightStyle = PaintStyle.Code70676;
			settings.TopLeftStyle = topLeftStyle;
			settings.TopRightStyle = PaintStyle.Code82966;
			settings.BottomLeftStyle = bottomLeftStyle;
			settings.BottomRightStyle = bottomRightStyle;
			if( bDual )
			{
				Rectangle[] rects = m_painter.LayoutSegments( m_border.InnerEdges, rArea );
				if( rects != null )
				{
					Brush brush = new SolidBrush( info.clrBack );
					paintInfo.gx.FillRectangles( brush, rects );
					brush.Dispose();
				}
			}
			DrawBorderCommon( ref paintInfo, ref rArea, ref settings );
			CalcInternalRect( ref rArea );
		}

		/// <summary>
		/// Layout side of DrawInternalExtended: r loses the same strip that drawing removes,
		/// BorderWidth or BorderSpacing with MaskExternal and the separator size otherwise.
		/// outerBorder loses the highlight inset, and for Right or Bottom both rectangles move
		/// their origin.
		/// </summary>
		private void RecalcDocked( ref Rectangle r, ref Rectangle outerBorder, DockArea area )
		{
			int size = 0;
			int outerSize = 0;
			bool bMask = ( m_border.Flags & PainterFlags.MaskExternal ) != 0;
			if( bMask )
				m_painter.TryDrawBorder( ref r, true, m_border );
			if( AdornmentHelpers.IsPrimaryArea( area ) )
			{
				if( bMask )
					size = m_border.BorderWidth;
				else
					size = m_border.RightRectangle.Width;
				if( area == DockArea.Right )
				{
					outerSize = m_border.HighlightRectangle.Width;
					r.X += size;
					outerBorder.X += outerSize;
				}
				else
					outerSize = m_border.HighlightRectangle.Left;
				r.Width -= size;
				outerBorder.Width -= outerSize;
			}
			else
			{
				if( bMask )
					size = m_border.BorderSpacing;
				else
					size = m_border.TopRectangle.Height;
				if( area == DockArea.Bottom )
				{
					outerSize = m_border.HighlightRectangle.Height;
					r.Y += size;
					outerBorder.Y += outerSize;
				}
				else
					outerSize = m_border.HighlightRectangle.Top;
				r.Height -= size;
				outerBorder.Height -= outerSize;
			}
		}

		/// <summary>
		/// Shrinks r to the inner client area, through the nested adornment's layout when there is
		/// one, otherwise by the ExtraRectangle insets.
		/// </summary>
		private void CalcInternalRect( ref Rectangle r )
		{
			IAdornment adornment = m_painter.Adornment;
			if( adornment != null )
			{
				Rectangle outer = r;
				// The nested adornment's outer rectangle result is discarded; only r is returned.
				adornment.RecalcLayout( AdornmentItem.MainRect, ref r, ref outer, 0 );
				return;
			}
			r = m_painter.ComputeInnerRect( ref r, ref m_border.ExtraRectangle );
		}

		/// <summary>
		/// Tells the host which color element the border follows. FillColorType is reported only
		/// when both AmbientColor and Renderable flags are set; otherwise a default ElementColor is
		/// sent.
		/// </summary>
		private void SetColor()
		{
			if( m_host == null )
				return;
			ElementColor colorExternal = default( ElementColor );
			if( ( m_border.Flags & ( PainterFlags.AmbientColor | PainterFlags.Renderable ) )
						== ( PainterFlags.AmbientColor | PainterFlags.Renderable ) )
				colorExternal = m_border.FillColorType;
			m_host.SetElementInfo( AdornmentElement.Border, colorExternal );
		}

		#endregion METHODS

		#region PROPERTIES

		/// <summary>
		/// Always reports the name of the assembly that defines this type. Assignments are ignored,
		/// and ShouldSerializeAssemblyName keeps it out of designer output.
		/// </summary>
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string AssemblyName
		{
			get
			{
				return GetType().Assembly.GetName().Name;
			}
			set
			{
			}
		}

		[EldevexDescriptionAttribute( "ImageBorder.Color" )]
		[NotifyParentProperty( true )]
		public Color Color
		{
			get
			{
				return m_painter.Color;
			}
			// A color change only needs a repaint, so the host is told with both flags false.
			set
			{
				m_painter.Color = value;
				if( m_host != null )
					m_host.OnAdornmentDirty( false, false );
			}
		}

		[EldevexDescriptionAttribute( "ImageBorder.Type" )]
		[NotifyParentProperty( true )]
		[DefaultValue( ImageBorderType.RoundedShadow )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ImageBorderType Type
		{
			get
			{
				return m_type;
			}
			set
			{
				// Reloads only on a real change. The host gets both flags true, since the border
				// geometry may differ.
				if( m_type == value )
					return;
				Load( value, true );
				if( m_host != null )
					m_host.OnAdornmentDirty( true, true );
			}
		}

		#endregion PROPERTIES

		#region IBorderAdornment UI Methods

		/// <summary>
		/// Applies the tint for the given external color to the shared painter before handing it
		/// out.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public IBorderPainter GetPainter( Color colorExternal )
		{
			m_painter.UpdateTint( m_border, colorExternal );
			return m_painter;
		}

		/// <summary>
		/// Designer pattern: Color is written only when FallbackColor is set, and ResetColor clears
		/// it through the Color setter.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeColor()
		{
			return !m_painter.FallbackColor.IsEmpty;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeAssemblyName()
		{
			return false;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Paints the main frame onto a caller's Graphics without a background, through the same
		/// path as IAdornment.Draw.
		/// </summary>
		public void Draw( Graphics g, Rectangle r, Color clrExternal )
		{
			GraphicsEx gx = new GraphicsEx( g );
			AdornmentInfo info = new AdornmentInfo();
			info.bNoBack = true;
			info.clrExternal = clrExternal;
			PaintInfo scaledPaintInfo = new PaintInfo();
			scaledPaintInfo.adornment = this;
			scaledPaintInfo.gx = gx;
			scaledPaintInfo.adornmentInfo = info;
			((IAdornment)this).Draw( AdornmentItem.MainRect, gx, ref r, ref info, ref scaledPaintInfo );
			// Drops the wrapper's reference to the caller's Graphics, which stays owned by the
			// caller.
			gx.Graphics = null;
		}

		#endregion IBorderAdornment UI Methods

		#region IAdornment Members

		/// <summary>
		/// Turns off smoothing for the duration of the draw and serializes drawing per border type
		/// through the cached mutex. The mutex is released in finally even if drawing throws. Every
		/// call returns SmartCaching.
		/// </summary>
		AdornmentFlags IAdornment.Draw( AdornmentItem item, IGraphicsEx g, ref Rectangle r,
											ref AdornmentInfo info, ref PaintInfo paintInfo )
		{
			SmoothFlags smoothSetting = g.Smooth;
			g.Smooth = SmoothFlags.None;
			Mutex mutex = null;
			if( s_bTypeValid && ( m_pos != -1 ) )
			{
				mutex = s_barBorders[ m_pos ].Lock;
				if( mutex != null )
					mutex.WaitOne();
			}
			try
			{
				switch( item )
				{
					case AdornmentItem.MainRect:
						DrawBorderNormal( ref info, ref paintInfo, ref r, true );
						break;
					case AdornmentItem.DockedRect:
						DrawInternalExtended( ref paintInfo, ref r, (DockArea)info.nParam, ref info );
						break;
					case AdornmentItem.InternalRect:
						// The inner frame is drawn only when the border declares the InternalRect
						// flag; otherwise nothing is drawn.
						if( ( m_border.Flags & PainterFlags.InternalRect ) != 0 )
							DrawInternalRect( ref paintInfo, ref r, ref info );
						break;
				}
			}
			finally
			{
				if( mutex != null )
					mutex.ReleaseMutex();
			}
			g.Smooth = smoothSetting;
			return AdornmentFlags.SmartCaching;
		}

		/// <summary>
		/// Layout counterpart of Draw: it shrinks r (and outerBorder) by the same insets that
		/// drawing uses.
		/// </summary>
		void IAdornment.RecalcLayout( AdornmentItem item, ref Rectangle r, ref Rectangle outerBorder, int internalDockPos )
		{
			switch( item )
			{
				case AdornmentItem.MainRect:
					if( ( m_host != null ) && ( m_border.GradientStops != null ) )
					{
						ElementAdornment[] elements = m_border.GradientStops;
						for( int i = 0; i < elements.Length; i++ )
						{
							ElementAdornment element = elements[ i ];
							element.Render( m_host );
						}
					}
					// Without MaskExternal, outerBorder becomes the background rectangle and the
					// border inset is applied only when internalDockPos is 0. With MaskExternal
					// the inset is applied only when internalDockPos is non-zero.
					if( ( m_border.Flags & PainterFlags.MaskExternal ) == 0 )
					{
						outerBorder = m_painter.ComputeInnerRect( ref r, ref m_border.LeftRectangle );
						if( internalDockPos == 0 )
							m_painter.TryDrawBorder( ref r, true, m_border );
					}
					else if( internalDockPos != 0 )
						m_painter.TryDrawBorder( ref r, true, m_border );
					break;
				case AdornmentItem.DockedRect:
					// For docked rects, internalDockPos carries the DockArea value.
					RecalcDocked( ref r, ref outerBorder, (DockArea)internalDockPos );
					break;
				case AdornmentItem.InternalRect:
					if( ( m_border.Flags & PainterFlags.InternalRect ) != 0 )
						CalcInternalRect( ref r );
					break;
			}
		}

		/// <summary>
		/// Primary (side) areas report the vertical span of RightRectangle; other areas report the
		/// horizontal span of TopRectangle.
		/// </summary>
		void IAdornment.GetInternalOffset( IAdornment adornment, DockArea position, out int offset, out int length )
		{
			if( AdornmentHelpers.IsPrimaryArea( position ) )
			{
				offset = m_border.RightRectangle.Top;
				length = m_border.RightRectangle.Height;
				return;
			}
			offset = m_border.TopRectangle.Left;
			length = m_border.TopRectangle.Width;
		}

		/// <summary>
		/// InBack is always set; the other bits follow the border's AdvancedDib, MaskExternal and
		/// InternalLine flags.
		/// </summary>
		AdornmentFlags IAdornment.Flags
		{
			get
			{
				AdornmentFlags flags = AdornmentFlags.InBack;
				if( ( m_border.Flags & PainterFlags.AdvancedDib ) != 0 )
					flags |= AdornmentFlags.InFront;
				if( ( m_border.Flags & PainterFlags.MaskExternal ) == 0 )
					flags |= AdornmentFlags.ExternalCaching;
				if( ( m_border.Flags & PainterFlags.InternalLine ) != 0 )
					flags |= AdornmentFlags.InternalCaching;
				return flags;
			}
		}

		IAdornmentHost IAdornment.Host
		{
			get
			{
				return m_host;
			}
			// value must not be null, because FrameAmbient is read from it and passed to the
			// painter before the host color is announced.
			set
			{
				m_host = value;
				m_painter.Ambient = value.FrameAmbient;
				SetColor();
			}
		}

		#endregion IAdornment Members
	}
}
