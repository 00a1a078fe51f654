/*
 * Computes and draws 3D-style edges from a single base color. DrawEdge derives four shades from
 * that color, then draws an outer and an inner one-pixel band, reversing the order when Swap is
 * set. DrawEdge3D paints each band, and CalcEdge then shrinks the working rectangle so the next
 * band sits inside it. Middle fills whatever area remains, and Adjust copies the shrunk rectangle
 * back to the caller. DrawOuterEdge and DrawInnerEdge skip painting when the graphics object is
 * null but still shrink the rectangle, and CalcEdge can be called alone to measure a border's
 * size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Internal
{
	public struct SimpleBorderCore
	{
		#region interface
		/// <summary>
		/// Each band present (Outer, Inner) adds one pixel. With both bands and Rect, the rectangle
		/// (10,10,100,50) becomes (12,12,96,46); with Left only, X goes from 10 to 12 and Width
		/// from 100 to 98.
		/// </summary>
		public static void CalcEdge(ref Rectangle r, BorderCoreType wEdge, BorderCoreFlag wFlags, bool bFlat)
		{
			int nWidth = 0;

			if ((wEdge & BorderCoreType.Outer) != 0)
				nWidth++;
			if ((wEdge & BorderCoreType.Inner) != 0)
				nWidth++;

			// Rect must match all of its bits; a partial set of sides falls through to the
			// per-side handling below.
			if ((wFlags & BorderCoreFlag.Rect) == BorderCoreFlag.Rect)
			{
				r.Inflate(-nWidth, -nWidth);
				return;
			}

			if ((wFlags & BorderCoreFlag.Left) != 0)
			{
				r.X += nWidth;
				r.Width -= nWidth;
			}
			if ((wFlags & BorderCoreFlag.Top) != 0)
			{
				r.Y += nWidth;
				r.Height -= nWidth;
			}

			// Flat edges paint no dark right or bottom lines, so those sides are not trimmed
			// either.
			if ((wEdge & BorderCoreType.Flat) != 0)
				return;

			if ((wFlags & BorderCoreFlag.Right) != 0)
			{
				// With bFlat, the Right and Bottom cases also move the origin, which shifts the
				// rectangle instead of only narrowing it.
				if (bFlat)
					r.X += nWidth;
				r.Width -= nWidth;
			}
			if ((wFlags & BorderCoreFlag.Bottom) != 0)
			{
				if (bFlat)
					r.Y += nWidth;
				r.Height -= nWidth;
			}
		}
		#endregion

		#region private
		#region private methods
		/// <summary>
		/// Raised uses light at the top-left and dark-side at the bottom-right, and sunken uses
		/// dark then light. Anything else paints both sides in one color: dark, light or the base
		/// color.
		/// </summary>
		internal static void DrawOuterEdge(IGraphicsEx gx, ref Rectangle rc, BorderCoreType wEdge, BorderCoreFlag wFlags, Color aClrSrc, Color aClrDark, Color aClrDarkSide, Color aClrLight, Color aClrLightSide)
		{
			Color aClrTop = Color.Empty;
			Color aClrBottom = Color.Empty;

			if ((wEdge & BorderCoreType.RaisedOuter) == BorderCoreType.RaisedOuter)
			{
				aClrTop = aClrLight;
				aClrBottom = aClrDarkSide;
			}
			else if ((wEdge & BorderCoreType.SunkenOuter) == BorderCoreType.SunkenOuter)
			{
				aClrTop = aClrDark;
				aClrBottom = aClrLight;
			}
			else
			{
				if ((wEdge & BorderCoreType.DarkOuter) == BorderCoreType.DarkOuter)
					aClrTop = aClrDark;
				else if ((wEdge & BorderCoreType.LightOuter) == BorderCoreType.LightOuter)
					aClrTop = aClrLight;
				else
					aClrTop = aClrSrc;
				aClrBottom = aClrTop;
			}

			if (gx != null)
				DrawEdge3D(gx, rc, aClrTop, aClrBottom, wFlags, wEdge);

			CalcEdge(ref rc, BorderCoreType.Outer, wFlags, false);
		}

		/// <summary>
		/// A raised inner band softens its top to light-side when the outer band is also raised.
		/// Any other inner band is treated as sunken, and its bottom uses light-side when the outer
		/// band is also sunken.
		/// </summary>
		internal static void DrawInnerEdge(IGraphicsEx gx, ref Rectangle rc, BorderCoreType wEdge, BorderCoreFlag wFlags, Color aClrSrc, Color aClrDark, Color aClrDarkSide, Color aClrLight, Color aClrLightSide)
		{
			Color aClrTop = Color.Empty;
			Color aClrBottom = Color.Empty;

			if ((wEdge & BorderCoreType.RaisedInner) == BorderCoreType.RaisedInner)
			{
				if ((wEdge & BorderCoreType.RaisedOuter) == BorderCoreType.RaisedOuter)
					aClrTop = aClrLightSide;
				else
					aClrTop = aClrLight;
				aClrBottom = aClrDark;
			}
			else
			{
				aClrTop = aClrDarkSide;
				if ((wEdge & BorderCoreType.SunkenOuter) == BorderCoreType.SunkenOuter)
					aClrBottom = aClrLightSide;
				else
					aClrBottom = aClrLight;
			}

			if (gx != null)
				DrawEdge3D(gx, rc, aClrTop, aClrBottom, wFlags, wEdge);

			CalcEdge(ref rc, BorderCoreType.Inner, wFlags, false);
		}

		/// <summary>
		/// Rectangle is a struct, so rDraw is a working copy and rSrc changes only through Adjust.
		/// </summary>
		public static void DrawEdge(IGraphicsEx gx, ref Rectangle rSrc, BorderCoreType wEdge, BorderCoreFlag wFlags, Color clr, bool bForceSystem)
		{
			Color clrDark, clrDarkSide;
			Color clrLight;
			Color clrLightSide;
			Rectangle rDraw;

			Calc3DColors(clr, out clrDark, out clrDarkSide, out clrLight, out clrLightSide);
			rDraw = rSrc;

			if ((wFlags & BorderCoreFlag.Swap) != 0)
			{
				// When both bands are drawn swapped, the inner band is first trimmed by one pixel
				// at each end along the edge. The Inflate afterwards undoes only that trimming, so
				// the outer band is drawn on the rectangle already shrunk by the inner band.
				if ((wEdge & BorderCoreType.Inner) != 0)
				{
					if ((wEdge & BorderCoreType.Outer) != 0)
					{
						if ((wFlags & BorderCoreFlag.Left) != 0)
							rDraw.Inflate(0, -1);
						else
							rDraw.Inflate(-1, 0);
					}
					DrawInnerEdge(gx, ref rDraw, wEdge, wFlags, clr, clrDark, clrDarkSide, clrLight, clrLightSide);
					if ((wEdge & BorderCoreType.Outer) != 0)
					{
						if ((wFlags & BorderCoreFlag.Left) != 0)
							rDraw.Inflate(0, 1);
						else
							rDraw.Inflate(1, 0);
					}
				}
				if ((wEdge & BorderCoreType.Outer) != 0)
					DrawOuterEdge(gx, ref rDraw, wEdge, wFlags, clr, clrDark, clrDarkSide, clrLight, clrLightSide);
			}
			else
			{
				if ((wEdge & BorderCoreType.Outer) != 0)
					DrawOuterEdge(gx, ref rDraw, wEdge, wFlags, clr, clrDark, clrDarkSide, clrLight, clrLightSide);
				if ((wEdge & BorderCoreType.Inner) != 0)
					DrawInnerEdge(gx, ref rDraw, wEdge, wFlags, clr, clrDark, clrDarkSide, clrLight, clrLightSide);
			}

			// Fills the area inside the bands with the base color; this needs a non-null gx.
			if ((wFlags & BorderCoreFlag.Middle) != 0)
			{
				Brush br = new SolidBrush(clr);
				gx.FillRectangle(br, rDraw);
				br.Dispose();
			}

			if ((wFlags & BorderCoreFlag.Adjust) != 0)
				rSrc = rDraw;
		}

		/// <summary>
		/// Draws one-pixel lines. For a 10x5 rectangle at (0,0) with Rect, the light lines are
		/// (0,0,1,4) and (0,0,9,1), and the dark lines are (9,0,1,4) and (0,4,10,1), so the dark
		/// bottom line covers the bottom-right corner.
		/// </summary>
		internal static void DrawEdge3D(IGraphicsEx gx, Rectangle rc, Color aClrLight, Color aClrDark, BorderCoreFlag wFlags, BorderCoreType wEdge)
		{
			Brush brLight;
			Brush brDark;
			int x, y, dxRight, dyBottom, dx, dy;
			int tmp;

			brLight = new SolidBrush(aClrLight);
			brDark = new SolidBrush(aClrDark);

			x = rc.X;
			y = rc.Y;
			dxRight = rc.Right - 1;
			dyBottom = rc.Bottom - 1;
			dx = rc.Width - 1;
			dy = rc.Height - 1;

			if ((wFlags & BorderCoreFlag.Rect) == BorderCoreFlag.Rect)
			{
				gx.FillRectangle(brLight, x, y, 1, dy);
				gx.FillRectangle(brLight, x, y, dx, 1);
				gx.FillRectangle(brDark, dxRight, y, 1, dy);
				gx.FillRectangle(brDark, x, dyBottom, dx + 1, 1);
			}
			else
			{
				if ((wFlags & BorderCoreFlag.Left) != 0)
				{
					// Swap exchanges the columns, so the light line is painted on the right and
					// the later dark line on the left.
					if ((wFlags & BorderCoreFlag.Swap) != 0)
					{
						tmp = x;
						x = dxRight;
						dxRight = tmp;
					}
					gx.FillRectangle(brLight, x, y, 1, dy);
				}
				if ((wFlags & BorderCoreFlag.Top) != 0)
				{
					if ((wFlags & BorderCoreFlag.Swap) != 0)
					{
						tmp = y;
						y = dyBottom;
						dyBottom = tmp;
					}
					// The top line starts at rc.X, not at the swapped x.
					gx.FillRectangle(brLight, rc.X, y, dx, 1);
				}
				if ((wEdge & BorderCoreType.Flat) == 0)
				{
					if ((wFlags & BorderCoreFlag.Right) != 0)
						gx.FillRectangle(brDark, dxRight, rc.Y, 1, dy);
					if ((wFlags & BorderCoreFlag.Bottom) != 0)
						gx.FillRectangle(brDark, rc.X, dyBottom, dx + 1, 1);
				}
			}

			brLight.Dispose();
			brDark.Dispose();
		}

		/// <summary>
		/// Adding 1 first maps 255 to 192 and 128, and base 127 to 96 and 64. Because FromArgb with
		/// three components is used, the results are opaque whatever the base alpha.
		/// </summary>
		private static void CalcDarkColors(Color clrBase, out Color clrDark, out Color clrDarkSide)
		{
			int r = (int)((int)(clrBase.R) + 1);
			int g = (int)((int)(clrBase.G) + 1);
			int b = (int)((int)(clrBase.B) + 1);

			clrDark = Color.FromArgb(r * 3 / 4, g * 3 / 4, b * 3 / 4);

			clrDarkSide = Color.FromArgb(r / 2, g / 2, b / 2);
		}

		/// <summary>
		/// A third is added for light and a seventh for light-side, capped at 255: 120 gives 160
		/// and 137, and 200 gives 255 and 228. A black base stays black.
		/// </summary>
		private static void CalcLightColors(Color clrBase, out Color clrLight, out Color clrLightSide)
		{
			int r = (int)clrBase.R;
			int g = (int)clrBase.G;
			int b = (int)clrBase.B;

			clrLight = Color.FromArgb(Math.Min(255, r + r / 3), Math.Min(255, g + g / 3), Math.Min(255, b + b / 3));
			clrLightSide = Color.FromArgb(Math.Min(255, r + r / 7), Math.Min(255, g + g / 7), Math.Min(255, b + b / 7));
		}

		private static void Calc3DColors(Color clrBase, out Color clrDark, out Color clrDarkSide, out Color clrLight, out Color clrLightSide)
		{
			CalcDarkColors(clrBase, out clrDark, out clrDarkSide);
			CalcLightColors(clrBase, out clrLight, out clrLightSide);
		}
		#endregion
		#endregion
	}
}
