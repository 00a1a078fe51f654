/*
 * Draws a placeholder over a chart frame's background: a logo, an optional banner, a scaled
 * preview of the chart itself and two text lines. Attach makes this object the frame's background
 * and moves the frame's child controls, other than the chart surface, into a private container.
 * Detach moves them back and restores the saved background. The preview is rendered on first draw
 * and cached, with the frame's background, border and controls taken off while it renders. The
 * licensee name and upgrade address come from key=value pairs in the license's extra text, with
 * built-in defaults.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.UI;

namespace DravoTec.WinForms
{
	internal sealed class LogoAdornment : IAdornment, IUIObject
	{
		/// <summary>
		/// The chart serves as the ambient (string table, scale info) and as the initial host;
		/// Attach relies on the chart's Frame being a DockableFrame.
		/// </summary>
		public LogoAdornment(Chart c)
		{
			m_c = c;
			m_ambient = c;
			m_frame = c.Frame as DockableFrame;
			m_host = c;
		}

		/// <summary>
		/// The replaced background is kept so Draw can paint it underneath and Detach can restore
		/// it.
		/// </summary>
		internal void Attach()
		{
			m_background = m_frame.Background;
			m_frame.Background = this;

			Install(m_frame);
		}

		/// <summary>
		/// Disposes the cached preview, returns the controls to the frame's container, then
		/// restores the saved background through the chart.
		/// </summary>
		internal void Detach()
		{
			if(m_image != null)
				m_image.Dispose();

			Uninstall();

			m_c.SetBackground(m_background);
		}

		#region Controls

		/// <summary>
		/// Keeps the first ChartSurface in source and moves every other child to target, in order;
		/// any further ChartSurface is cleared from source and not moved. Children are gathered
		/// first because the collection can't be changed while it is being enumerated.
		/// </summary>
		private static void MoveControls(Control source, Control target)
		{
			Control.ControlCollection sourceControls = source.Controls;
			Control.ControlCollection targetControls = target.Controls;
			ChartSurface surface = null;
			ArrayList others = new ArrayList();

			foreach(Control control in sourceControls)
			{
				if(surface == null)
					surface = control as ChartSurface;

				if(!(control is ChartSurface))
					others.Add(control);
			}

			sourceControls.Clear();
			sourceControls.Add(surface);

			foreach(Control control in others)
				targetControls.Add(control);
		}

		/// <summary>
		/// Points the frame's Controls at the escape container's collection; RestoreControls points
		/// it back at the frame container's own collection.
		/// </summary>
		private void RedirectControls(DockableFrame frame)
		{
			frame.Controls = m_codeEscape.Controls;
		}

		private static void RestoreControls(DockableFrame frame)
		{
			frame.Controls = frame.Container.Controls;
		}

		/// <summary>
		/// A new escape container is created on each call; the full layout that follows skips bars.
		/// </summary>
		internal void Install(DockableFrame frame)
		{
			m_codeEscape = new ContainerControl();
			MoveControls(frame.Container, m_codeEscape);
			frame.Controls = m_codeEscape.Controls;
			frame.RecalcLayout(null, LayoutFlag.FullLayout | LayoutFlag.IgnoreBars);
		}

		/// <summary>
		/// Must follow Install, because m_codeEscape is the container created there; it is disposed
		/// once its controls are back in the frame.
		/// </summary>
		internal void Uninstall()
		{
			MoveControls(m_codeEscape, m_frame.Container);
			m_codeEscape.Dispose();
			m_frame.Controls = m_frame.Container.Controls;
			m_frame.RecalcLayout(null, LayoutFlag.FullLayout);
		}

		#endregion

		#region Upgrade

		private static void OpenUrl(string url)
		{
			Process.Start(url);
		}

		/// <summary>
		/// On Cancel nothing changes; otherwise it may open the upgrade address, then clears
		/// license validation, sets the static skip-check flag, updates status and repaints.
		/// </summary>
		internal static void ShowUpgradePrompt(Chart c)
		{
			DevStudioPromptDialog dialog = new DevStudioPromptDialog(c);
			DialogResult result = dialog.ShowDialog();

			if(result == DialogResult.Cancel)
				return;

			if(dialog.MoreInfoRequested)
			{
				string url = String.Format(CultureInfo.InvariantCulture, "http://{0}", GetUpgradeUrl(c));

				try
				{
					OpenUrl(url);
				}
				catch(SecurityException)
				{
					string msg = String.Format(CultureInfo.InvariantCulture, ((IAmbient)c).GetStringFromTable("DevStudioLink"), url);
					c.ShowErrorMessage(msg, null);
				}
			}

			c.License.ClearValidated();
			ChartLicense.SetSkipCheck(true);
			c.UpdateLicenseStatus();
			c.Invalidate();
		}

		#endregion

		#region IAdornment Members

		/// <summary>
		/// Layout, offsets, colour and the three-argument Draw do nothing; this class paints only
		/// in the AdornmentItem Draw overload.
		/// </summary>
		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle rcOut, ref Rectangle rcBorder, int borderSize)
		{
		}

		void IAdornment.GetInternalOffset(IAdornment base_back, DockArea area, out int offsetX, out int offsetY)
		{
			offsetX = offsetY = 0;
		}

		AdornmentFlags IAdornment.Flags
		{
			get
			{
				return AdornmentFlags.NoFlags;
			}
		}

		IAdornmentHost IAdornment.Host
		{
			set
			{
				m_host = value;
			}
			get
			{
				return m_host;
			}
		}

		System.Drawing.Color IAdornment.Color
		{
			set
			{
			}

			get
			{
				return Color.Empty;
			}
		}

		void IAdornment.Draw(Graphics g, Rectangle rectangle, Color clrBack)
		{
		}

		/// <summary>
		/// A null name means no image for that slot; otherwise the resource is looked up as the
		/// name plus .png.
		/// </summary>
		private static Image LoadImage(string name)
		{
			if(name == null)
				return null;

			return (Image)Chart.GetResource(name + ".png", true);
		}

		/// <summary>
		/// Fills rect, paints the saved background, then lays out logo, banner, preview and text
		/// from rect's size. p is an offset added to positions when drawing without wallpaper.
		/// </summary>
		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx ex, ref Rectangle rect, ref AdornmentInfo info, ref PaintInfo paint)
		{
			Point p = new Point(0, 0);

			Color backColor = info.clrBack;
			bool drawLogo = true;

			Rectangle origRect = rect;
			Rectangle textRect = rect;
				
			SolidBrush brush = new SolidBrush(backColor);
			ex.CurrentObject = this;
			ex.FillRectangle(brush, rect);
			ex.CurrentObject = null;
			brush.Dispose();

			// Paint flags pick the mode: Adornments lays out over the control's full scaled
			// rectangle; NoWallpaper only sets the offset and suppresses logo, preview and text;
			// otherwise the chart's back colour drives text contrast.
			if((paint.paintBar & PaintBar.Adornments) != 0)
			{
				rect = textRect = (Rectangle)m_ambient.ScaleInfo.m_rcControl;
			}
			else if((paint.paintBar & PaintBar.NoWallpaper) != 0)
			{
				if((paint.paintBar & PaintBar.Generating) != 0)
				{
					Point origin = m_frame.Origin;
					p.X = origin.X - rect.Left;
					p.Y = origin.Y - rect.Top;
				}
				else
				{
					p.X = m_ambient.ScaleInfo.m_rcControl.left;
					p.Y = m_ambient.ScaleInfo.m_rcControl.top;
				}

				drawLogo = false;
			}
			else
			{
				backColor = m_c.BackColor;
			}

			Point pBanner = new Point(0, 0);
			Point pLogoXS = new Point(0, 0);

			string logoName1 = "LogoSmall";
			string logoName2 = null;

			int sizeMsgFont = 8;

			Color colorXS;
							
			// Text and banner tint contrast with the background: brightness 0.5 or below gets
			// white.
			if(backColor.GetBrightness() > 0.5)
			{
				colorXS = Color.Black;
			}
			else
			{
				colorXS = Color.White;
			}

			string stringXS = String.Format(CultureInfo.InvariantCulture, m_ambient.GetStringFromTable("DevStudioMsg"), GetLicensee(m_c));
			string stringUpgradeXS = m_ambient.GetStringFromTable("DevStudioUse");

			int sizeMsg = CalcStringHeight(ex, sizeMsgFont, stringXS, rect);

			pLogoXS.Y = rect.Top + 10 + p.Y;

			int logoSizeXS = 54;
			int sizeUpgradeFont;

			// Width picks the layout: below 200 the larger Logo alone at 82 with a 10 pt heading;
			// 200 to 599 adds the small banner with 12 pt; 600 and up the full banner with 14 pt.
			if(rect.Width >= 200)
			{
				if(rect.Width >= 600)
				{
					logoName2 = "DevStudio";
					sizeUpgradeFont = 14;
				}
				else
				{
					logoName2 = "DevStudioSmall";
					sizeUpgradeFont = 12;
				}
			}
			else
			{
				logoName1 = "Logo";
				logoSizeXS = 82;
				sizeUpgradeFont = 10;
			}

			int headerMsgHeight = CalcStringHeight(ex, sizeUpgradeFont, stringUpgradeXS, rect);
			// With rect.Top 0 and no offset, the small logo gives a heading top of 0 + 10 + 54 =
			// 64.
			int headerMsgTop = pLogoXS.Y + logoSizeXS;
			int headerMsgBottom = headerMsgTop + headerMsgHeight;

			// If the heading doesn't fit, fall back to the small logo flush at the top, then to no
			// logo at all; the banner is dropped in both cases.
			if(rect.Height < headerMsgBottom)
			{
				logoName1 = "LogoSmall";
				logoSizeXS = 54;
				pLogoXS.Y = rect.Top + p.Y;
				headerMsgTop = pLogoXS.Y + logoSizeXS;
				headerMsgBottom = headerMsgTop + headerMsgHeight;

				if(rect.Height < headerMsgBottom)
				{
					logoName1 = null;
					logoSizeXS = 0;
					headerMsgTop = pLogoXS.Y;
					headerMsgBottom = headerMsgTop + headerMsgHeight;
				}

				logoName2 = null;
			}

			ImageAttributes imageAttr = null;

			// The static mutex serialises image loading and drawing across every instance.
			m_mutex.WaitOne();

			Image imageXS = LoadImage(logoName1);
			Image imageXS2 = LoadImage(logoName2);

			int imageWidth = (imageXS != null ? imageXS.Width : 0);
			Size size = (imageXS2 != null ? imageXS2.Size : Size.Empty);

			m_mutex.ReleaseMutex();

			// Without a banner only the logo is centred, without p.X; with one, logo and banner
			// are centred as a row and the banner is centred vertically against the logo height.
			if(imageXS2 == null)
			{
				pLogoXS.X = (rect.Left + rect.Right - imageWidth)/2;
			}
			else
			{
				imageAttr = new ImageAttributes();

				// The banner tint scales RGB by the text colour, so black zeroes them; white needs
				// no matrix.
				if(colorXS != Color.White)
				{
					ColorMatrix matrix = new ColorMatrix();
					matrix.Matrix00 = colorXS.R / 255f;
					matrix.Matrix11 = colorXS.G / 255f;
					matrix.Matrix22 = colorXS.B / 255f;

					imageAttr.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				}

				int totalWidth = imageWidth + size.Width;
				pLogoXS.X = rect.Left + (rect.Width - totalWidth) / 2 + p.X;
				pBanner.X = pLogoXS.X + imageWidth;
				pBanner.Y = pLogoXS.Y + (logoSizeXS - size.Height) / 2;
			}

			// The clip keeps all drawing inside the original rect, even after rect is widened to
			// the control rectangle.
			ex.Graphics.SetClip(origRect);
			m_background.Draw(ex.Graphics, origRect, Color.Empty);

			if(drawLogo)
			{
				// The bottom message is dropped if it would overlap the heading; size 0 makes the
				// text helpers skip it.
				if(rect.Height < headerMsgBottom + sizeMsg)
				{
					sizeMsg = 0;
					sizeMsgFont = 0;
				}

				Size sizePreview = Size.Empty;

				// The preview is as wide as logo plus banner at 5:3, e.g. 50 + 300 gives 350 x
				// 210. If less height is left, it shrinks to that height minus 10 at 5:3, or is
				// dropped at 80 or less: 150 left gives 140 high, 233 wide.
				if(imageXS2 != null && rect.Width > 200)
				{
					sizePreview.Width = imageWidth + size.Width;
					sizePreview.Height = sizePreview.Width*3/5;

					int imageSize = rect.Height - (headerMsgBottom + sizeMsg);

					if(imageSize - sizePreview.Height < 0)
					{
						if(imageSize > 80)
						{
							sizePreview.Height = imageSize - 10;
							sizePreview.Width = sizePreview.Height*5/3;
						}
						else
						{
							sizePreview = Size.Empty;
						}
					}

					// Half of the leftover height pushes logo, banner and heading down, centring
					// the block vertically.
					if(!sizePreview.IsEmpty)
					{
						imageSize -= sizePreview.Height;
						imageSize /= 2;

						pLogoXS.Y += imageSize;
						pBanner.Y += imageSize;
						headerMsgTop += imageSize;
						headerMsgBottom += imageSize;
					}
				}

				m_mutex.WaitOne();

				if(imageXS != null)
					ex.DrawImage(imageXS, pLogoXS.X, pLogoXS.Y);

				if(imageXS2 != null)
				{
					if(imageAttr != null)
					{
						Rectangle rcBanner = new Rectangle(pBanner, size);
						ex.DrawImage(imageXS2, rcBanner, 0, 0, size.Width, size.Height, GraphicsUnit.Pixel, imageAttr);
						imageAttr.Dispose();
					}
					else
					{
						ex.DrawImage(imageXS2, pBanner.X, pBanner.Y);
					}
				}

				m_mutex.ReleaseMutex();

				if(!sizePreview.IsEmpty)
				{
					IAdornment frameBorder = null;
					Color savedBackColor = Color.Empty;
					bool detached = false;

					// Only the first draw renders the chart into m_image; later draws reuse it.
					// The back colour is saved only when set explicitly, so it can be put back
					// after rendering.
					if(m_image == null)
					{
						detached = true;
						frameBorder = m_frame.Border;

						if(m_c.ShouldSerializeBackColor())
							savedBackColor = m_c.BackColor;

						m_frame.Background = null;
						m_frame.Border = null;

						RedirectControls(m_frame);
						m_c.License.ClearValidated();

						try
						{
							m_c.IgnoreBackground = true;
							// Renders at four times the box size and is scaled down when drawn; on
							// SecurityException a bitmap at twice the size is used instead.
							m_c.ExportImageSize = new Size(sizePreview.Width*4, sizePreview.Height*4);
							m_image = m_c.RenderPreview(null);
						}
						catch(SecurityException)
						{
							m_c.ExportImageSize = new Size(sizePreview.Width*2, sizePreview.Height*2);
							m_image = m_c.RenderPreviewBitmap(null);
						}

						m_c.IgnoreBackground = false;
						m_c.License.MarkValidated();
					}

					int previewLeft = pLogoXS.X + (imageWidth + size.Width - sizePreview.Width) / 2;
					Rectangle rcPreview = new Rectangle(previewLeft, headerMsgBottom, sizePreview.Width, sizePreview.Height);
					ex.DrawImage(m_image, (RectangleF)rcPreview);

					// Puts back what was taken off above, clears the export size and runs a full
					// layout again.
					if(detached)
					{
						m_frame.Background = this;
						m_frame.Border = frameBorder;

						RestoreControls(m_frame);

						if(!savedBackColor.IsEmpty)
							m_c.BackColor = savedBackColor;

						m_c.ExportImageSize = Size.Empty;
						m_frame.RecalcLayout(null, LayoutFlag.FullLayout | LayoutFlag.NoVisible);
					}
				}

				// The heading starts at headerMsgTop; originY -1 aligns the licensee message to
				// the bottom of textRect.
				DrawCenteredText(ex, textRect, headerMsgTop, sizeUpgradeFont, stringUpgradeXS, colorXS);
				DrawCenteredText(ex, textRect, -1, sizeMsgFont, stringXS, colorXS);
			}

			ex.Graphics.ResetClip();

			// Tile is returned on every path.
			return AdornmentFlags.Tile;
		}

		#endregion

		private static Mutex m_mutex = new Mutex();

		/// <summary>
		/// Preview cached by the first draw and released by Dispose.
		/// </summary>
		private Image m_image = null;
		
		private Chart m_c;
		private IAmbient m_ambient;
		private IAdornmentHost m_host;
		/// <summary>
		/// Background replaced in Attach, painted beneath the logo and restored by Detach.
		/// </summary>
		private IAdornment m_background;
		/// <summary>
		/// Created on first request in GetValue and reused after that.
		/// </summary>
		private Link m_link;

		private DockableFrame m_frame;
		/// <summary>
		/// Holds the frame's child controls while this adornment is installed.
		/// </summary>
		private ContainerControl m_codeEscape;

		#region IDisposable Members

		/// <summary>
		/// Releases the cached preview and the escape container.
		/// </summary>
		void IDisposable.Dispose()
		{
			if(m_image != null)
			{
				m_image.Dispose();
				m_image = null;
			}

			AdornmentRenderer.SafeDispose(m_codeEscape);
		}

		#endregion

		#region IHitTestElement Members

		HitType IHitTestElement.HitType
		{
			get
			{
				return HitType.UIObject;
			}
		}

		object IHitTestElement.ContextData
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region IUIObject Members

		int IUIObject.GetCommandMenu()
		{
			return -1;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs args, ref bool command)
		{
		}

		/// <summary>
		/// Only the URL request returns a value: a Link to the upgrade address, built once and
		/// reused.
		/// </summary>
		object IUIObject.GetValue(UIValue type)
		{
			if(type == UIValue.URL)
			{
				if(m_link == null)
				{
					m_link = new Link();
					m_link.Url = "http://" + GetUpgradeUrl(m_c);
				}

				return m_link;
			}

			return null;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		string IUIObject.GetString(UIString type)
		{
			return null;
		}

		#endregion

		#region Link

		/// <summary>
		/// Returns the text after the first "member=" up to the next ';' or the end of the string,
		/// so extra text "DSN=Foo;DSU=x/" with DSN gives Foo. When the text is null or the key is
		/// absent, the default is returned.
		/// </summary>
		private static string FindValue(Chart c, string member, string valueDef)
		{
			string hint = ((ILicense)c.License).Extra;
			
			string name = String.Format(CultureInfo.InvariantCulture, "{0}=", member);
			int lenName = name.Length;

			int indexOf = (hint != null ? hint.IndexOf(name) : -1);

			if(indexOf == -1)
				return valueDef;

			indexOf += lenName;

			int indexOfSemi = hint.IndexOf(';', indexOf);

			if(indexOfSemi == -1)
				indexOfSemi = hint.Length;
				
			return hint.Substring(indexOf, indexOfSemi - indexOf);
		}

		internal static string GetUpgradeUrl(Chart c)
		{
			return FindValue(c, "DSU", "www.vendor.example/upgradedevstudio/");
		}

		internal static string GetLicensee(Chart c)
		{
			return FindValue(c, "DSN", "Example Vendor");
		}

		#endregion

		#region Drawing Helpers

		/// <summary>
		/// Size 0 means the line is hidden and measures 0; text is measured wrapped to rect.Width,
		/// and null text gives one line of the font's height.
		/// </summary>
		private static int CalcStringHeight(IGraphicsEx ex, int size, string str, Rectangle rect)
		{
			if(size == 0)
				return 0;

			Font f = new Font("Verdana", size);
			int height;

			if(str != null)
			{
				SizeF sf = ex.Graphics.MeasureString(str, f, rect.Width);
				height = (int)sf.Height;
			}
			else
			{
				height = (int)f.GetHeight(ex.Graphics);
			}

			f.Dispose();

			return height;
		}

		/// <summary>
		/// A non-negative originY puts the text's top there, centred unless it is wider than rect;
		/// a negative one keeps rect's top and aligns the text to its bottom. Size 0 draws nothing.
		/// </summary>
		internal static void DrawCenteredText(IGraphicsEx ex, Rectangle rect, int originY, int size, string str, Color clr)
		{
			if(size == 0)
				return;
				
			Font f = new Font("Verdana", size);
			Brush brush = new SolidBrush(clr);
			StringFormat fmt = new StringFormat();

			SizeF sf = ex.MeasureString(str, f);

			Size sz = sf.ToSize();

			fmt.Alignment = StringAlignment.Center;

			if(originY >= 0)
			{
				rect.Y = originY;

				if(sz.Width > rect.Width)
					fmt.Alignment = StringAlignment.Near;
			}
			else
			{
				fmt.LineAlignment = StringAlignment.Far;
			}

			ex.DrawString(str, f, brush, rect, fmt);

			fmt.Dispose();
			brush.Dispose();
			f.Dispose();
		}

		#endregion
	}
}
