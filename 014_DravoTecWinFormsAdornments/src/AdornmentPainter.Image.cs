/*
 * Paints image borders from two sprite sheets: for each paint style a back frame is drawn through
 * the inherited color attributes, and the fore frame, when it has an image, is drawn over it
 * without attributes. Whole areas stretch both frames, while edge segments either stretch them
 * with a one-pixel trim or tile them along the edge. Corners are drawn at natural size with a tint
 * taken from the paint info. Edge sizes measured from the frames shrink a rectangle to the inside
 * of the border when the base painter does not handle it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;
using System.Diagnostics.CodeAnalysis;

namespace DravoTec.WinForms.Adornments
{
	internal sealed class ImageBorderPainter : BorderPainterBase
	{
        StockAdornment adornment;

		internal SpriteSheet primarySource; // fore
		internal SpriteSheet secondarySource; // back
		internal PainterFlags flags;

		public ImageBorderPainter(StockAdornment source) : base(source)
		{
			adornment = source;
			this.primarySource = adornment.BorderSheet;
			this.secondarySource = adornment.MaskSheet;
			this.flags = adornment.Flags;

			// With InternalRectObj set, the adornment's border type is passed to SetSimpleBorder;
			// otherwise that type is not used here.
			if ((flags & (PainterFlags.InternalRectObj)) != 0)
			{
                this.SetSimpleBorder(adornment.BorderType);
            }
        }

		public override void Draw(IGraphicsEx gx, PaintStyle which, ref Rectangle rect)
		{
			SpriteFrame fore, back;

            // The back frame's image is drawn without a null check, so each style drawn needs a
            // back frame; the fore frame may be empty.
            fore = this.primarySource[which];
            back = this.secondarySource[which];
            gx.DrawImage(back.Image, rect, back.Bounds.X, back.Bounds.Y, back.Bounds.Width, back.Bounds.Height, GraphicsUnit.Pixel, ColorAttributes);
            if (fore.Image != null) 
            { 
                gx.DrawImage(fore.Image, rect, fore.Bounds.X, fore.Bounds.Y, fore.Bounds.Width, fore.Bounds.Height, GraphicsUnit.Pixel, (ImageAttributes)null); 
            }
		}

		public override void DrawSegment(IGraphicsEx gx, PaintStyle which, ref Rectangle rect, int subtype, bool inPicture)
		{
			SpriteFrame fore = this.primarySource[which];
			SpriteFrame back = this.secondarySource[which];
			Rectangle foreRect = fore.Bounds;
			Rectangle backRect = back.Bounds;

			int backX = backRect.X;
			int backY = backRect.Y;
			int backWidth = backRect.Width;
			int backHeight = backRect.Height;
			int foreX = foreRect.X;
			int foreY = foreRect.Y;
			int foreWidth = foreRect.Width;
			int foreHeight = foreRect.Height;

			bool tileBack = false;
			// MaskScale changes the back frame from stretching to tiling, but only for non-zero
			// subtypes; subtype 0 always stretches.
			if (((flags & PainterFlags.MaskScale) != 0) && (subtype != 0))
			{
				tileBack = true;
			}
			else if (inPicture)
			{
				// Running horizontally, one source column is trimmed from each side before
				// stretching, so a 12-pixel-wide frame supplies columns 1 to 10. Vertically, one
				// row is trimmed from the top and one from the bottom instead.
				gx.DrawImage(back.Image, rect, backX + 1, backY, backWidth - 2, backHeight, GraphicsUnit.Pixel, ColorAttributes);
			}
			else
			{
				gx.DrawImage(back.Image, rect, backX, backY + 1, backWidth, backHeight - 2, GraphicsUnit.Pixel, ColorAttributes);
			}

			// Subtype 0 stretches the fore frame with the same one-pixel trim and stops; every
			// other subtype tiles it below.
			if (subtype == 0)
			{
				if (fore.Image == null)
					return;

				if (inPicture)
					gx.DrawImage(fore.Image, rect, foreX + 1, foreY, foreWidth - 2, foreHeight, GraphicsUnit.Pixel, (ImageAttributes)null);
				else
					gx.DrawImage(fore.Image, rect, foreX, foreY + 1, foreWidth, foreHeight - 2, GraphicsUnit.Pixel, (ImageAttributes)null);
				return;
			}

			int curX = rect.Left;
			int curY = rect.Top;
			int limit;
			Rectangle tile = new Rectangle(curX, curY, foreRect.Width, foreRect.Height);

			if (inPicture)
			{
				if (tileBack)
				{
					limit = rect.Right - backWidth;
					// Whole tiles are drawn while one still fits. With Left 0, Right 25 and width
					// 10, tiles go at 0 and 10, leaving curX at 20 for a 5-pixel partial tile cut
					// from the frame's left part.
					while (curX <= limit)
					{
						gx.DrawImage(back.Image, tile, backX, backY, backWidth, backHeight, GraphicsUnit.Pixel, ColorAttributes);
						tile.X += backWidth;
						curX += backWidth;
					}

					if (curX < rect.Right)
					{
						tile.Width = rect.Right - curX;
						gx.DrawImage(back.Image, tile, backX, backY, tile.Width, backHeight, GraphicsUnit.Pixel, ColorAttributes);
					}

					// Resetting the position and the tile makes the fore tiles start again at the
					// left edge, over the back tiles.
					curX = rect.Left;
					tile = new Rectangle(curX, curY, foreRect.Width, foreRect.Height);
				}

				if (fore.Image == null)
					return;

				limit = rect.Right - foreWidth;
				while (curX <= limit)
				{
					gx.DrawImage(fore.Image, tile, foreX, foreY, foreWidth, foreHeight, GraphicsUnit.Pixel, (ImageAttributes)null);
					tile.X += foreWidth;
					curX += foreWidth;
				}

				if (curX < rect.Right)
				{
					tile.Width = rect.Right - curX;
					gx.DrawImage(fore.Image, tile, foreX, foreY, tile.Width, foreHeight, GraphicsUnit.Pixel, (ImageAttributes)null);
				}
			}
			else
			{
				if (tileBack)
				{
					// Same tiling down the edge; the partial tile takes the top rows of the frame.
					limit = rect.Bottom - backHeight;
					while (curY <= limit)
					{
						gx.DrawImage(back.Image, tile, backX, backY, backWidth, backHeight, GraphicsUnit.Pixel, ColorAttributes);
						tile.Y += backHeight;
						curY += backHeight;
					}

					if (curY < rect.Bottom)
					{
						tile.Height = rect.Bottom - curY;
						gx.DrawImage(back.Image, tile, backX, backY, backWidth, tile.Height, GraphicsUnit.Pixel, ColorAttributes);
					}

					curY = rect.Top;
					tile = new Rectangle(curX, curY, foreRect.Width, foreRect.Height);
				}

				if (fore.Image == null)
					return;

				limit = rect.Bottom - foreHeight;
				while (curY <= limit)
				{
					gx.DrawImage(fore.Image, tile, foreRect.X, foreRect.Y, foreRect.Width, foreRect.Height, GraphicsUnit.Pixel, (ImageAttributes)null);
					tile.Y += foreHeight;
					curY += foreHeight;
				}

				if (curY < rect.Bottom)
				{
					tile.Height = rect.Bottom - curY;
					gx.DrawImage(fore.Image, tile, foreRect.X, foreRect.Y, foreWidth, tile.Height, GraphicsUnit.Pixel, (ImageAttributes)null);
				}
			}
		}

		private void DrawCorner(IGraphicsEx gx, PaintStyle which, Point corner, ImageAttributes attributes)
		{
			SpriteFrame frame;
			Rectangle bounds;
			Rectangle target;
			frame = this.secondarySource[which];
			bounds = frame.Bounds;
			// The point is the corner the frame must end on. A style with the Code1024 bit moves
			// it up by the frame height, and one with Code16384 moves it left by the frame width;
			// with both bits, a 6x6 frame for (100, 50) is drawn from (94, 44).
			if ((which & PaintStyle.Code1024) != 0)
			{
				corner.Y -= bounds.Height;
			}
			if ((which & PaintStyle.Code16384) != 0)
			{
				corner.X -= bounds.Width;
			}
			target = new Rectangle(corner, bounds.Size);
			gx.DrawImage(frame.Image, target, bounds.X, bounds.Y, bounds.Width, bounds.Height, GraphicsUnit.Pixel, attributes);
		}

		public override void Paint(ref PaintInfo pa, ref Rectangle rect)
		{
			// One tint built from the external color serves all four corners, which read only the
			// back sheet, and it is disposed after the last one.
			ImageAttributes attributes = BorderPainterBase.CreateTintAttributes(pa.adornmentInfo.clrExternal);
			IGraphicsEx gx = pa.gx;
			this.DrawCorner(gx, PaintStyle.Code4375, new Point(rect.Left, rect.Top), attributes);
			this.DrawCorner(gx, PaintStyle.Code16664, new Point(rect.Right, rect.Top), attributes);
			this.DrawCorner(gx, PaintStyle.Code5145, new Point(rect.Left, rect.Bottom), attributes);
			this.DrawCorner(gx, PaintStyle.Code17434, new Point(rect.Right, rect.Bottom), attributes);
            ((IDisposable)attributes).Dispose();
		}

		public override bool TryDrawBorder(ref Rectangle rect, bool inPicture, BorderPainter style)
		{
			// If the base painter handles the border, its answer stands and the frames are not
			// measured; otherwise this path always returns true.
			if (base.TryDrawBorder(ref rect, inPicture, style))
			{
				return true;
			}
			Size top;
			Size bottom;
			Size left;
			Size right;
			top = this.MeasurePosition(PaintStyle.Code256);
			bottom = this.MeasurePosition(PaintStyle.Code1024);
			left = this.MeasurePosition(PaintStyle.Code4096);
			right = this.MeasurePosition(PaintStyle.Code16384);
			// Shrinks to the inside of the border: 100x50 with top 4, bottom 6, left 3 and right 5
			// moves by (3, 4) and becomes 92x40.
			rect.Y += top.Height;
			rect.Height -= (top.Height + bottom.Height);
			rect.X += left.Width;
			rect.Width -= (left.Width + right.Width);
			return true;
		}

		public override Size MeasurePosition(PaintStyle position)
		{
			SpriteSheet sheet;
            // Sizes come from the fore sheet unless it is empty, in which case the back sheet is
            // used.
            sheet = this.primarySource.IsEmpty ? this.secondarySource : this.primarySource;

			if (position != 0)
			{
				SpriteFrame frame;
				frame = sheet[position];
				// When the chosen sheet has no image here, the back sheet's frame size is returned
				// instead.
				if (frame.Image == null)
				{
					Rectangle backBounds;
					backBounds = this.secondarySource[position].Bounds;
					return backBounds.Size;
				}
				Rectangle frameBounds;
				frameBounds = sheet[position].Bounds;
				return frameBounds.Size;
			}

			PaintStyle first;
			PaintStyle second;
			switch (position)
			{
				case PaintStyle.Code256:
					first = PaintStyle.Code4353;
					second = PaintStyle.Code16643;
                    break;

				case PaintStyle.Code4096:
					first = PaintStyle.Code4353;
					second = PaintStyle.Code5126;
                    break;

				case PaintStyle.Code16384:
					first = PaintStyle.Code16643;
					second = PaintStyle.Code17416;
                    break;

				case PaintStyle.Code512:
					first = PaintStyle.Code6660;
					second = PaintStyle.Code18949;
                    break;

				case PaintStyle.Code1024:
					first = PaintStyle.Code5126;
					second = PaintStyle.Code17416;
                    break;

				default:
					return new Size(0, 0);
			}
			Rectangle firstBounds;
			firstBounds = sheet[first].Bounds;
			Size firstSize;
			firstSize = firstBounds.Size;
			Rectangle secondBounds;
			secondBounds = sheet[second].Bounds;
			Size secondSize;
			secondSize = secondBounds.Size;
			// Width and height are each the larger of the two frames' values, taken separately:
			// 4x6 and 5x3 give 5x6.
			return new Size(Math.Max(firstSize.Width, secondSize.Width), Math.Max(firstSize.Height, secondSize.Height));
		}
    }
}
