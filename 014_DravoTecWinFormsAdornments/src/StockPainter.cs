/*
 * Builds a stock border painter from two sprite sheets, one for the border image and one for its
 * mask, each a list of cell rectangles over a source bitmap. The constructor reads the skin and
 * may merge a round or square stock set into cells 15 and up. It then pre-renders cells: with
 * ExtractBitmaps every style is copied into its own bitmap, otherwise only the edge cells of
 * nonzero client sides are rendered, expanded by tiling. Once any cell is rendered, a sheet serves
 * per-cell bitmaps instead of its shared images.
 */
namespace DravoTec.WinForms.Adornments
{
	using System;
	using System.Drawing;

	internal sealed class StockAdornment: BorderPainter, IDisposable
	{
		internal SpriteSheet BorderSheet;
		internal SpriteSheet MaskSheet;
		/// <summary>
		/// Stock sets shared by all instances; LoadRes replaces them only when the Stock.txt entry
		/// opens.
		/// </summary>
		static BorderImageSet scRoundResources;
		static BorderImageSet scSquareResources;

		public StockAdornment(IResourceProvider scResStock, IResourceProvider scResRound, IResourceProvider scResSquare, string gsrVersion, string gsrCopyrightInfo, Bitmap gbmpIcon)
		{
			ReadBorder(scResSquare, gsrVersion, gsrCopyrightInfo);
			// InternalRectObj takes precedence over the stock sets. Otherwise the rounded flag
			// picks the round set, else the square one, and the mask sheet takes that set's mask
			// image.
			if ((Flags & PainterFlags.InternalRectObj) != 0)
			{
				Flags |= PainterFlags.InternalRect;
			}
			else if ((Flags & (PainterFlags.ExtractBitmaps | PainterFlags.RoundedRectStock)) != 0)
			{
				LoadRes();
				Flags |= PainterFlags.InternalRect;
				BorderImageSet mask = (Flags & PainterFlags.RoundedRectStock) != 0 ? scRoundResources : scSquareResources;
				BorderSheet.ApplySet(mask, false);
				MaskSheet.ApplySet(mask, true);
			}
			// Copies each style from Code1 up to, but not including, Code26 into its own
			// unexpanded bitmap, and skips the edge expansion below.
			if ((Flags & PainterFlags.ExtractBitmaps) != 0)
			{
				for (PaintStyle flText = PaintStyle.Code1; flText < PaintStyle.Code26; flText++)
				{
					BorderSheet.LoadCell(flText, false);
					MaskSheet.LoadCell(flText, false);
				}
				return;
			}
			// Each nonzero client side gets its edge cell tiled into a long strip.
			if (ClientRectangle.Left != 0)
			{
				Init(PaintStyle.Code6660);
			}
			if (ClientRectangle.Right != 0)
			{
				Init(PaintStyle.Code18949);
			}
			if (ClientRectangle.Top != 0)
			{
				Init(PaintStyle.Code41218);
			}
			if (ClientRectangle.Bottom != 0)
			{
				Init(PaintStyle.Code41991);
			}
		}

		/// <summary>
		/// The mask cell is expanded only when MaskScale is set.
		/// </summary>
		void Init(PaintStyle flText)
		{
			BorderSheet.LoadCell(flText, true);
			if ((Flags & PainterFlags.MaskScale) != 0)
			{
				MaskSheet.LoadCell(flText, true);
			}
		}

		protected override void ReadGradientStops(IResourceProvider scResource)
		{
			// The skins carry no images (res/Borders.restext): a missing one is a blank pixel, which
			// no cell of their empty sprite sheets refers to.
			Bitmap scSkinResource = (Bitmap) scResource.LoadImage("ImgBorder.bmp") ?? new Bitmap(1, 1);
			Bitmap scMaskResource = (Bitmap) scResource.LoadImage("ImgMask.bmp") ?? new Bitmap(1, 1);
			scMaskResource.MakeTransparent(Color.Black);
			BorderSheet = SpriteSheet.LoadSheet(scResource, scSkinResource);
			if (BorderSheet == null)
			{
				BorderSheet = new SpriteSheet();
			}
			// A skin without mask cells of its own reuses a copy of the border cells over the mask
			// bitmap.
			MaskSheet = SpriteSheet.LoadSheet(scResource, scMaskResource);
			if (MaskSheet == null)
			{
				MaskSheet = new SpriteSheet(BorderSheet, scMaskResource);
			}
		}

		/// <summary>
		/// Reads both stock sets from the local resource set, then disposes the reader whether or
		/// not the entry opened.
		/// </summary>
		static void LoadRes()
		{
			IResourceProvider scLocalRes = new ResourceSetReader("Res.", "Stock");
			if (scLocalRes.OpenEntry("Stock.txt"))
			{
				scRoundResources = new BorderImageSet(scLocalRes, "Round");
				scSquareResources = new BorderImageSet(scLocalRes, "Square");
				scLocalRes.Refresh();
			}
			scLocalRes.Dispose();
		}

		public override void Dispose()
		{
		}

		void IDisposable.Dispose()
		{
			Dispose();
		}

		/// <summary>
		/// A non-empty BorderColor becomes the painter's FallbackColor, so the ambient color is
		/// consulted only when none is set.
		/// </summary>
		public override BorderPainterBase ReadBorderStyle()
		{
			ImageBorderPainter painter = new ImageBorderPainter(this);
			if (!BorderColor.IsEmpty)
			{
				painter.FallbackColor = BorderColor;
			}
			return painter;
		}
	}

	internal sealed class BorderImageSet
	{
		internal Bitmap BorderImage;
		internal Bitmap MaskImage;
		internal Rectangle[] CellRects;

		/// <summary>
		/// The skin name is appended to the file names, so "Round" reads ImgBorderRound.bmp and
		/// ImgMaskRound.bmp; black in the mask becomes transparent.
		/// </summary>
		public BorderImageSet(IResourceProvider res, string strSkin)
		{
			BorderImage = (Bitmap) res.LoadImage(string.Format("ImgBorder{0}.bmp", strSkin));
			MaskImage = (Bitmap) res.LoadImage(string.Format("ImgMask{0}.bmp", strSkin));
			MaskImage.MakeTransparent(Color.Black);
			CellRects = SpriteSheet.LoadCells(res);
		}
	}

	internal sealed class SpriteSheet
	{
		Rectangle[] prBounds;
		Bitmap[] ar;
		Bitmap scRender4Border;
		Bitmap scRender4Mask;

		/// <summary>
		/// Both image references start at the same bitmap; ApplySet can later point the mask
		/// reference elsewhere.
		/// </summary>
		SpriteSheet(Rectangle[] prBounds, Bitmap bmpRender)
		{
			this.prBounds = prBounds;
			scRender4Border = scRender4Mask = bmpRender;
		}

		public SpriteSheet()
		{}

		public SpriteSheet(SpriteSheet sc, Bitmap bmpRender)
			: this((Rectangle[]) sc.prBounds.Clone(), bmpRender)
		{}

		/// <summary>
		/// Reads integers in order: the slot count (-1 gives null), the entry count, then for each
		/// entry a slot index followed by X, Y, width and height. Skipped slots stay empty: a count
		/// of 4 with one entry at index 2 holding (0,0,8,8) yields Empty, Empty, that rectangle,
		/// Empty.
		/// </summary>
		public static Rectangle[] LoadCells(IResourceProvider dorRes)
		{
			int nBounds = dorRes.GetCount();

			if (nBounds == -1)
			{
				return null;
			}

			Rectangle[] arRet = new Rectangle[nBounds];
			int nResBnd = dorRes.GetCount();
			int nRetInd = 0, nResInd;

			for (nResInd = 0; nResInd < nResBnd; ++nResInd)
			{
				int nNextInd = dorRes.GetCount();

				for (; nRetInd < nNextInd; nRetInd++)
					arRet[nRetInd] = Rectangle.Empty;

				int X = dorRes.GetCount();
				int Y = dorRes.GetCount();
				int cx = dorRes.GetCount();
				int cy = dorRes.GetCount();
				arRet[nRetInd++] = new Rectangle(X, Y, cx, cy);
			}

			return arRet;
		}

		public static SpriteSheet LoadSheet(IResourceProvider dorSkinRes, Bitmap bmpRender)
		{
			Rectangle[] arBounds = LoadCells(dorSkinRes);

			if (arBounds == null)
			{
				return null;
			}

			return new SpriteSheet(arBounds, bmpRender);
		}

		public bool IsEmpty
		{
			get
			{
				return prBounds == null;
			}
		}

		/// <summary>
		/// Widens the list to 23 slots, keeps its own cells at the start and puts the set's cells
		/// from slot 15 on. Only the mask image is repointed, to the set's mask or border bitmap.
		/// </summary>
		public void ApplySet(BorderImageSet set, bool fMask)
		{
			Rectangle[] arBounds = new Rectangle[23];
			Array.Copy(prBounds, 0, arBounds, 0, prBounds.Length);
			Array.Copy(set.CellRects, 0, arBounds, 15, set.CellRects.Length);
			scRender4Mask = fMask ? set.MaskImage : set.BorderImage;
			prBounds = arBounds;
		}

		public SpriteFrame this[PaintStyle nId]
		{
			get
			{
				// The low five bits of the style select the slot; a slot past the end of the list
				// yields a frame with no image.
				int nInd = (int) nId & 31;

				if (prBounds == null || nInd >= prBounds.Length)
					return new SpriteFrame(Rectangle.Empty, null);

				Bitmap bmp;
				if (ar != null)
				{
					bmp = ar[nInd];
				}
				else if ((nId & PaintStyle.Code65536) != 0)
				{
					bmp = scRender4Mask;
				}
				else
				{
					bmp = scRender4Border;
				}

				return new SpriteFrame(prBounds[nInd], bmp);
			}
		}

		/// <summary>
		/// Copies the source cell pixel by pixel, then steps one cell width along X or one cell
		/// height along Y. It repeats until that edge of the destination is reached, always making
		/// at least one copy.
		/// </summary>
		void Render(Bitmap bmpSrc, Rectangle scSrcRect, Bitmap bmpDst, bool fTileX)
		{
			int nX = scSrcRect.Width;
			int nY = scSrcRect.Height;
			int nSrcX = scSrcRect.X;
			int nSrcY = scSrcRect.Y;
			int nDstX = 0, nDstY = 0;

			do
			{
				for (int nSrcXOurs = 0; nSrcXOurs < nX; ++nSrcXOurs)
					for (int nSrcYOurs = 0; nSrcYOurs < nY; ++nSrcYOurs)
						bmpDst.SetPixel(nDstX + nSrcXOurs, nDstY + nSrcYOurs, bmpSrc.GetPixel(nSrcX + nSrcXOurs, nSrcY + nSrcYOurs));

				if (fTileX)
					nDstX += nX;
				else
					nDstY += nY;
			}
			while (fTileX ? nDstX < bmpDst.Width : nDstY < bmpDst.Height);
		}

		const int nXDefault = 200, nYDefault = 200;

		/// <summary>
		/// Returns true when there is nothing to render or the cell was rendered. Returns false,
		/// changing nothing, when expansion is requested for a style with neither direction bit
		/// set.
		/// </summary>
		public bool LoadCell(PaintStyle nId, bool fExpand)
		{
			SpriteFrame frame = this[nId];

			if (frame.Image == null || frame.Bounds.Width == 0 || frame.Bounds.Height == 0)
				return true;

			Size scSize = frame.Bounds.Size;
			Size scMinSize = scSize;

			if (fExpand)
			{
				if ((nId & PaintStyle.Code32768) != 0)
				{
					// Sets the size to the next multiple of the cell size above 200, so the tiling
					// ends exactly at the edge. A 30-pixel cell gives 200 + 30 - 20 = 210, and an
					// 8-pixel cell gives 208.
					scSize.Width = nXDefault + scMinSize.Width - nXDefault % scMinSize.Width;
				}
				else if ((nId & PaintStyle.Code2048) != 0)
				{
					scSize.Height = nYDefault + scMinSize.Height - nYDefault % scMinSize.Height;
				}
				else
				{
					return false;
				}
			}

			Bitmap bmpRender = new Bitmap(scSize.Width, scSize.Height);
			Render(frame.Image, frame.Bounds, bmpRender, (nId & PaintStyle.Code32768) != 0);

			// The first render fills every slot with its shared source, the mask image for slots
			// 15 to 22 and the border image for the rest, so cells not yet rendered still draw
			// from the right bitmap.
			if (ar == null)
			{
				ar = new Bitmap[prBounds.Length];
				for (int n = 0; n < prBounds.Length; n++)
					ar[n] = n >= 15 && n <= 22 ? scRender4Mask : scRender4Border;
			}

			// The rendered bitmap starts at the origin, so the cell rectangle moves there.
			int nInd = (int) nId & 31;
			prBounds[nInd] = new Rectangle(0, 0, scSize.Width, scSize.Height);
			ar[nInd] = bmpRender;
			return true;
		}
	}
}
