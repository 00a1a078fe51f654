/*
 * Base for border painters: it caches a GDI+ ImageAttributes that tints bitmaps by a border color,
 * and computes border rectangles. UpdateTint and the Color setter decide when that cache is
 * dropped and rebuilt, and LastColor records the color it was built for. The explicit
 * IBorderPainter members turn a ContentAlignment into a PaintStyle through TranslateFlag. They
 * then forward to the abstract Draw, DrawSegment and MeasurePosition that subclasses supply.
 */
namespace DravoTec.WinForms.Adornments
{
	using System.Drawing;
	using System.Drawing.Imaging;
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// Pairs a source rectangle with the bitmap it is cut from; an empty rectangle with a null
	/// image means there is no cell.
	/// </summary>
	struct SpriteFrame
	{
		internal Rectangle Bounds;
		internal Bitmap Image;

		public SpriteFrame(Rectangle prSrcRct, Bitmap bmpImg)
		{
			this.Bounds = prSrcRct;
			this.Image = bmpImg;
		}
	}

	abstract class BorderPainterBase: IBorderPainter
	{
		/// <summary>
		/// Color that ColorAttributes was built for; UpdateTint compares against it to decide on a
		/// rebuild.
		/// </summary>
		internal Color LastColor;
		internal System.Drawing.Imaging.ImageAttributes ColorAttributes;
		/// <summary>
		/// While this is empty and Ambient is set, the ambient element color is used instead.
		/// </summary>
		internal Color FallbackColor;
		internal IAdornment Adornment;
		internal IFrameAmbient Ambient;
		BorderPainter owner;

		public abstract void Draw(IGraphicsEx grPaintTo, PaintStyle flCorner, ref Rectangle rct);

		public abstract void DrawSegment(IGraphicsEx grPaintTo, PaintStyle flCorner, ref Rectangle rct, int nCount, bool fDown);

		public abstract Size MeasurePosition(PaintStyle flCorner);

		public abstract void Paint(ref PaintInfo piInfo, ref Rectangle rct);

		public BorderPainterBase(BorderPainter owner)
		{
			this.owner = owner;
		}

		public virtual void ResetImageAttributes()
		{
			if (ColorAttributes != null)
			{
				ColorAttributes.Dispose();
				ColorAttributes = null;
			}
		}

		public void SetSimpleBorder(SimpleBorderType enBorder)
		{
			Adornment = new SimpleBorder(enBorder);
		}

		/// <summary>
		/// Trims the width so the run between the two measured corners is a whole multiple of
		/// ClientRectangle.Top, and the height likewise with Left. For example, width 100 with
		/// corners 10 and 12 and Top 7 gives 78 % 7 = 1, so the width becomes 99. A zero side skips
		/// its axis, so % never divides by zero.
		/// </summary>
		internal void AdjustBounds(ref Rectangle rctBounds, BorderPainter painter)
		{
			if (painter.ClientRectangle.Top > 0)
			{
				Size sz1 = MeasurePosition(PaintStyle.Code4353), sz2 = MeasurePosition(PaintStyle.Code16643);
				int getOver = rctBounds.Width - sz1.Width - sz2.Width;
				rctBounds.Width -= getOver % painter.ClientRectangle.Top;
			}

			if (painter.ClientRectangle.Left > 0)
			{
				Size sz1 = MeasurePosition(PaintStyle.Code4353), sz2 = MeasurePosition(PaintStyle.Code5126);
				int getOver = rctBounds.Height - sz1.Height - sz2.Height;
				rctBounds.Height -= getOver % painter.ClientRectangle.Left;
			}
		}

		/// <summary>
		/// Treats the child as insets, with Left/Top taken from the near sides and Width/Height
		/// from the far sides: outer (0,0,100,50) with child (2,3,4,5) gives (2,3,94,42).
		/// </summary>
		internal Rectangle ComputeInnerRect(ref Rectangle rctOuterParent, ref Rectangle rctInnerChild)
		{
			return new Rectangle(
				rctOuterParent.Left + rctInnerChild.Left
				, rctOuterParent.Top + rctInnerChild.Top
				, rctOuterParent.Width - rctInnerChild.Left - rctInnerChild.Width
				, rctOuterParent.Height - rctInnerChild.Top - rctInnerChild.Height
				);
		}

		internal Rectangle[] LayoutSegments(BorderEdges[] arScInfo, Rectangle rctInside)
		{
			if (arScInfo == null)
			{
				return null;
			}

			int nLen = arScInfo.Length;

			if (nLen == 0)
			{
				return null;
			}

			Rectangle[] arOuter = new Rectangle[nLen];

			for (int i = 0; i < nLen; ++i)
			{
				// With Left set, the segment starts LeftInset in; with Right as well, it stretches
				// to RightInset short of the right edge, otherwise RightInset is its width. Inside
				// (10,10,100,50) with Left|Right and insets 5 and 5 gives X 15 and width 90.
				if ((arScInfo[i].Edges & EdgeFlags.Left) != 0)
				{
					arOuter[i].X = arScInfo[i].LeftInset + rctInside.X;

					if ((arScInfo[i].Edges & EdgeFlags.Right) != 0)
					{
						arOuter[i].Width = rctInside.Right - arScInfo[i].RightInset - arOuter[i].X;
					}
					else
					{
						arOuter[i].Width = arScInfo[i].RightInset;
					}
				}
				else
				{
					// Without Left, the segment is anchored to the right edge and LeftInset serves
					// as its width; the vertical axis below follows the same rules.
					arOuter[i].X = rctInside.Right - arScInfo[i].RightInset - arScInfo[i].LeftInset;
					arOuter[i].Width = arScInfo[i].LeftInset;
				}

				if ((arScInfo[i].Edges & EdgeFlags.Top) != 0)
				{
					arOuter[i].Y = arScInfo[i].TopInset + rctInside.Y;

					if ((arScInfo[i].Edges & EdgeFlags.Bottom) != 0)
					{
						arOuter[i].Height = rctInside.Bottom - arScInfo[i].BottomInset - arOuter[i].Y;
					}
					else
					{
						arOuter[i].Height = arScInfo[i].BottomInset;
					}
				}
				else
				{
					arOuter[i].Y = rctInside.Bottom - arScInfo[i].BottomInset - arScInfo[i].TopInset;
					arOuter[i].Height = arScInfo[i].TopInset;
				}
			}

			return arOuter;
		}

		/// <summary>
		/// Starts from the identity matrix and sets a diagonal that scales each channel by the base
		/// component over 255. A white pixel thus takes the base color, and base (255,128,0)
		/// roughly halves green and drops blue. Tiling lets small images fill larger rectangles.
		/// </summary>
		internal static ImageAttributes CreateTintAttributes(Color clrBase)
		{
			ImageAttributes iaImageAttributes = new ImageAttributes();
			System.Drawing.Imaging.ColorMatrix scColorMatrix = new System.Drawing.Imaging.ColorMatrix();
			scColorMatrix.Matrix00 = (float) clrBase.R/255.0f;
			scColorMatrix.Matrix11 = (float) clrBase.G/255.0f;
			scColorMatrix.Matrix22 = (float) clrBase.B/255.0f;
			scColorMatrix.Matrix33 = (float) clrBase.A/255.0f;
			iaImageAttributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);
			iaImageAttributes.SetColorMatrix(scColorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

			return iaImageAttributes;
		}

		internal void UpdateTint(BorderPainter painter, Color clrBorder)
		{
			Color clr;
			// Chooses the color in this order: the passed color for a painter flagged
			// MaskExternal, then the ambient color when no FallbackColor is set, then
			// FallbackColor.
			if (painter != null && (painter.Flags & PainterFlags.MaskExternal) != 0)
			{
				clr = clrBorder;
			}
			else if (painter != null && Ambient != null && FallbackColor.IsEmpty)
			{
				clr = ((IAmbientDisplay) Ambient).GetElementColor(painter.FillColorType);
			}
			else
			{
				clr = FallbackColor;
			}

			// The attributes are rebuilt only when the chosen color changed or the cache was
			// already dropped.
			if (clr != LastColor && ColorAttributes != null)
			{
				ColorAttributes.Dispose();
				ColorAttributes = null;
			}

			if (ColorAttributes == null)
			{
				LastColor = clr;
				ColorAttributes = CreateTintAttributes(clr);
			}
		}

		/// <summary>
		/// Returns false, with the bounds only adjusted, when the inner rectangle has zero width;
		/// otherwise replaces the bounds with the inset rectangle.
		/// </summary>
		public virtual bool TryDrawBorder(ref Rectangle rctBounds, bool fAdjust, BorderPainter painter)
		{
			if (fAdjust)
			{
				AdjustBounds(ref rctBounds, painter);
			}

			if (painter.InnerRectangle.Width == 0)
			{
				return false;
			}

			rctBounds = ComputeInnerRect(ref rctBounds, ref painter.InnerRectangle);
			return true;
		}

		/// <summary>
		/// The getter resolves the color as UpdateTint does, but through the owner's fill type. The
		/// setter drops the cache, so the next UpdateTint rebuilds it even for an unchanged color.
		/// </summary>
		public virtual Color Color
		{
			get
			{
				if (Ambient != null && FallbackColor.IsEmpty)
				{
					return ((IAmbientDisplay) Ambient).GetElementColor(owner.FillColorType);
				}
				return FallbackColor;
			}
			set
			{
				FallbackColor = value;
				if (ColorAttributes != null)
				{
					ColorAttributes.Dispose();
				}
				if (Adornment != null)
				{
					Adornment.Color = value;
				}
				ColorAttributes = null;
			}
		}

		void IBorderPainter.DrawCorner(System.Drawing.Graphics grPaintTo
			, Point ptTopLeft, System.Drawing.ContentAlignment flAlign)
		{
			PaintStyle flCorner = TranslateFlag(flAlign);
			Rectangle rc = new Rectangle(ptTopLeft, MeasurePosition(flCorner));
			Draw(new GraphicsEx(grPaintTo), flCorner, ref rc);
		}

		void IBorderPainter.DrawMiddle(System.Drawing.Graphics grPaintTo
			, Rectangle rct, System.Drawing.ContentAlignment flAlign)
		{
			// Top and bottom centers are the horizontal edges; each is drawn as one segment with
			// fDown set.
			bool fDown = flAlign == System.Drawing.ContentAlignment.TopCenter || flAlign == System.Drawing.ContentAlignment.BottomCenter;

			DrawSegment(new GraphicsEx(grPaintTo)
				, TranslateFlag(flAlign), ref rct, 1, fDown);
		}

		Size IBorderPainter.GetSize(System.Drawing.ContentAlignment flAlign)
		{
			return MeasurePosition(TranslateFlag(flAlign));
		}

		PaintStyle TranslateFlag(System.Drawing.ContentAlignment flAlign)
		{
			switch (flAlign)
			{
				case System.Drawing.ContentAlignment.TopLeft: return PaintStyle.Code4353;
				case System.Drawing.ContentAlignment.TopCenter: return PaintStyle.Code41218;
				case System.Drawing.ContentAlignment.TopRight: return PaintStyle.Code16643;
				case System.Drawing.ContentAlignment.MiddleLeft: return PaintStyle.Code6660;
				case System.Drawing.ContentAlignment.MiddleRight: return PaintStyle.Code18949;
				case System.Drawing.ContentAlignment.BottomLeft: return PaintStyle.Code5126;
				case System.Drawing.ContentAlignment.BottomCenter: return PaintStyle.Code41991;
				case System.Drawing.ContentAlignment.BottomRight: return PaintStyle.Code17416;
				// Any other alignment, MiddleCenter included, maps to style 0.
				default: return 0;
			}
		}
	}

}
