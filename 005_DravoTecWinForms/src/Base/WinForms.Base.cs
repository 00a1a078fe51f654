// The base-library declarations of namespace DravoTec.WinForms that 005/014 are written against and
// that no file of the tree holds: interfaces, enums, delegates, EventArgs, structs and the
// classes the pieces call. Classes whose logic belongs to the base library are declared with
// the members their callers use.
using System;
using System.Text;
using System.Data;
using System.Reflection;
using Microsoft.Win32;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Internal.UI;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms
{

	/// <summary>
	/// Drawing, color, font, persistence and layout helpers shared by the chart and its
	/// adornments (the obfuscated build calls the same class AttributeSerializer).
	/// </summary>
	public static class AdornmentRenderer
	{
		/// <summary>Parts of the chart an image can be painted into (obfuscated-build name).</summary>
		public enum PaintElement
		{
			e = 0,
		}

		static int Clamp255(int value) { return value < 0 ? 0 : (value > 255 ? 255 : value); }

		// Colors
		public static Color ColorToColor(int alpha, Color color) { return Color.FromArgb(alpha, color); }
		// Components that fall outside 0..255 (shading arithmetic) are pulled back into range.
		public static Color CloserColor(int alpha, int red, int green, int blue) { return Color.FromArgb(Clamp255(alpha), Clamp255(red), Clamp255(green), Clamp255(blue)); }
		public static Color ApplyBorderEffect(BorderEffect effect, Color color) { return GetEffectColor(effect, color); }
		// The colour a border gets for the given effect, derived from the fill colour.
		public static Color GetEffectColor(BorderEffect effect, Color color)
		{
			switch (effect)
			{
				case BorderEffect.None: return color;
				case BorderEffect.Opposite:
					// Dark colours get a light border and light colours a dark one.
					return (color.GetBrightness() < 0.5f) ? LightFloat(50, color) : GetAlternateColor(color, 0.5f);
				case BorderEffect.Raised: return LightFloat(50, color);
				case BorderEffect.Shadow: return GetAlternateColor(color, 0.3f);
				default: return GetAlternateColor(color, 0.6f);
			}
		}
		public static Color SelectBrightnessColor(BorderEffect effect, Color color) { return GetEffectColor(effect, color); }
		// Scales the colour toward black by factor (0 = black, 1 = unchanged), keeping alpha.
		public static Color GetAlternateColor(Color color, float factor)
		{
			return CloserColor(color.A, (int)(color.R * factor), (int)(color.G * factor), (int)(color.B * factor));
		}
		// Moves the colour percent percent of the way toward white, keeping alpha.
		public static Color LightFloat(int percent, Color color)
		{
			return CloserColor(color.A, color.R + (255 - color.R) * percent / 100, color.G + (255 - color.G) * percent / 100, color.B + (255 - color.B) * percent / 100);
		}
		// Colours are written as names ("Red"), "#AARRGGBB"/"#RRGGBB" or "a,r,g,b"/"r,g,b".
		public static Color ParseColor(string text)
		{
			if (IsNullOrEmpty(text))
				return Color.Empty;
			text = text.Trim();
			if (text[0] == '#')
			{
				int argb = int.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				if (text.Length <= 7)
					argb |= unchecked((int)0xFF000000);
				return Color.FromArgb(argb);
			}
			if (text.IndexOf(',') >= 0)
			{
				string[] parts = text.Split(',');
				int[] v = new int[parts.Length];
				for (int i = 0; i < parts.Length; i++)
					v[i] = int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
				if (v.Length == 4)
					return Color.FromArgb(v[0], v[1], v[2], v[3]);
				if (v.Length == 3)
					return Color.FromArgb(v[0], v[1], v[2]);
				throw new FormatException(text);
			}
			return Color.FromName(text);
		}
		public static void GetEditColors(Color color, out Color light, out Color dark) { ColorPrepare(color, out light, out dark); }
		// Light and dark shades of a colour, for 3D edges.
		public static void ColorPrepare(Color color, out Color light, out Color dark)
		{
			light = LightFloat(50, color);
			dark = GetAlternateColor(color, 0.6f);
		}
		// The four shades of a 3D face: highlight, face, shadow and dark shadow.
		public static void GetFaceColors(Color color, out Color light, out Color face, out Color shadow, out Color dark)
		{
			light = LightFloat(50, color);
			face = color;
			shadow = GetAlternateColor(color, 0.7f);
			dark = GetAlternateColor(color, 0.4f);
		}

		// Pens and fonts
		public static Pen CreatePen(Brush brush) { return new Pen(brush); }
		public static Pen CreatePen(Color color, float width) { return new Pen(color, width); }
		public static Pen ClonePen(Pen pen) { return (pen == null) ? null : (Pen)pen.Clone(); }
		// A copy of pen in the border colour that the effect gives for color.
		public static Pen CreateEffectPen(Pen pen, Color color, BorderEffect effect)
		{
			Pen result = (Pen)pen.Clone();
			result.Color = GetEffectColor(effect, color);
			return result;
		}
		public static Font GetDefaultFont() { return new Font(FontFamily.GenericSansSerif, 8.25f); }
		public static Font ChooseFont(Font font, ref bool changed) { return ShowFontDialog(font, ref changed); }
		public static Font GetUserFont(Font font, ref bool changed) { return ShowFontDialog(font, ref changed); }
		public static Font SelectFont(Font font, ref bool changed) { return ShowFontDialog(font, ref changed); }
		// Lets the user pick a font; changed tells whether one was chosen. The old font is
		// returned when the dialog is cancelled.
		public static Font ShowFontDialog(Font font, ref bool changed)
		{
			using (FontDialog dialog = new FontDialog())
			{
				dialog.Font = font;
				changed = dialog.ShowDialog() == DialogResult.OK;
				return changed ? dialog.Font : font;
			}
		}
		// After a resize the font is rebuilt so it no longer shares a handle with the old one.
		public static void SetFontFromResize(ref Font font, bool dispose)
		{
			if (font == null)
				return;
			Font old = font;
			font = new Font(old, old.Style);
			if (dispose)
				old.Dispose();
		}
		public static void Dispose(ref Font font, bool dispose)
		{
			if (font != null && dispose)
				font.Dispose();
			font = null;
		}

		// Numbers, dates and geometry
		// value * numerator / denominator, computed in 64 bits; a zero denominator gives 0.
		public static int Proportion(int value, int numerator, int denominator) { return (denominator == 0) ? 0 : (int)((long)value * numerator / denominator); }
		// A depth in pixels is kept to at least one pixel.
		public static int AtLeastOnePixel(int value) { return Math.Max(value, 1); }
		public static double ClampValue(double value, double min, double max) { return value < min ? min : (value > max ? max : value); }
		public static double LogBase(double value, double logBase) { return Math.Log(value) / Math.Log(logBase); }
		// Dates are placed on value axes as OLE automation dates.
		public static double ScalePosition(DateTime date) { return date.ToOADate(); }
		public static DateTime UnscalePosition(double position) { return ToDateTime(position); }
		public static DateTime ToDateTime(double position)
		{
			// Values outside the OA date range clamp to its ends instead of throwing.
			if (position < -657434.0) position = -657434.0;
			if (position > 2958465.99999999) position = 2958465.99999999;
			return DateTime.FromOADate(position);
		}
		public static bool TryParseDate(string text, string format, CultureInfo culture, out DateTime date)
		{
			if (IsNullOrEmpty(format))
				return DateTime.TryParse(text, culture, DateTimeStyles.None, out date);
			return DateTime.TryParseExact(text, format, culture, DateTimeStyles.None, out date);
		}
		// Text placed in an info string; for a title it starts in upper case.
		public static string FormatText(CultureInfo culture, string text, GetInfoStringFlag flags)
		{
			if ((flags & GetInfoStringFlag.Title) != 0 && !IsNullOrEmpty(text))
				return culture.TextInfo.ToUpper(text[0]) + text.Substring(1);
			return text;
		}
		public static bool IsNullOrEmpty(string text) { return text == null || text.Length == 0; }
		public static void Swap<T>(ref T first, ref T second) { T temp = first; first = second; second = temp; }
		public static void Swap(ref Rectangle r) { r = new Rectangle(r.Y, r.X, r.Height, r.Width); }
		public static void Swap(ref Size s) { s = new Size(s.Height, s.Width); }
		public static void SwapCoordinates(ref int x, ref int y) { Swap(ref x, ref y); }
		// In a horizontal chart the raw pixel's x and y trade places.
		public static void TransformRawPix(ref int x, ref int y) { Swap(ref x, ref y); }
		public static void OrderRange(ref double min, ref double max) { if (min > max) Swap(ref min, ref max); }
		public static void OrderBounds(ref int first, ref int last) { if (first > last) Swap(ref first, ref last); }
		// The depth offset of a series when distance is shared by seriesCount series.
		public static int GetSeriesOffset(int distance, int series, int seriesCount) { return (seriesCount <= 0) ? 0 : Proportion(distance, series, seriesCount); }
		// The start of side number side when width is split into sideBySide bars.
		public static int GetSideOffset(int side, int width, int sideBySide) { return (sideBySide <= 0) ? 0 : Proportion(width, side, sideBySide); }
		public static void MaxSize(Size size, ref Size maxSize)
		{
			maxSize.Width = Math.Max(maxSize.Width, size.Width);
			maxSize.Height = Math.Max(maxSize.Height, size.Height);
		}
		// Places a box of size inside bounds by the alignments (Far mirrored for right-to-left);
		// clip keeps it within bounds.
		public static Rectangle ArrangeRect(ref Rectangle bounds, ref Size size, StringAlignment horizontal, StringAlignment vertical, bool clip, bool rightToLeft)
		{
			if (rightToLeft)
			{
				if (horizontal == StringAlignment.Near) horizontal = StringAlignment.Far;
				else if (horizontal == StringAlignment.Far) horizontal = StringAlignment.Near;
			}
			Rectangle r = new Rectangle(bounds.X, bounds.Y, size.Width, size.Height);
			if (horizontal == StringAlignment.Center) r.X = bounds.X + (bounds.Width - size.Width) / 2;
			else if (horizontal == StringAlignment.Far) r.X = bounds.Right - size.Width;
			if (vertical == StringAlignment.Center) r.Y = bounds.Y + (bounds.Height - size.Height) / 2;
			else if (vertical == StringAlignment.Far) r.Y = bounds.Bottom - size.Height;
			if (clip)
				r.Intersect(bounds);
			return r;
		}
		// Centre and radii of the ellipse inside r; square makes it a circle centred in r (and r
		// becomes its bounding square).
		public static void InflateRect(ref Rectangle r, out int left, out int top, out int right, out int bottom, bool inflate)
		{
			left = r.X + r.Width / 2;
			top = r.Y + r.Height / 2;
			right = r.Width / 2;
			bottom = r.Height / 2;
			if (inflate)
			{
				int radius = Math.Min(right, bottom);
				right = bottom = radius;
				r = new Rectangle(left - radius, top - radius, radius * 2, radius * 2);
			}
		}
		// Takes size off each side of r whose margin bit (1 << DockArea) is set in flags.
		public static void DeflateMargins(ref Rectangle r, RepaintFlags flags, int size)
		{
			if ((flags & RepaintFlags.MarginLeft) != 0) { r.X += size; r.Width -= size; }
			if ((flags & RepaintFlags.MarginRight) != 0) r.Width -= size;
			if ((flags & RepaintFlags.MarginTop) != 0) { r.Y += size; r.Height -= size; }
			if ((flags & RepaintFlags.MarginBottom) != 0) r.Height -= size;
		}
		public static void CopyRect(out Rectangle result, ref Rectangle source) { result = source; }
		public static void CopyRects(Rectangle[] target, Rectangle[] source) { Array.Copy(source, target, Math.Min(source.Length, target.Length)); }
		public static bool IsHorizontalDock(DockArea dock) { return dock == DockArea.Top || dock == DockArea.Bottom; }
		public static bool IsVerticalDock(DockArea dock) { return dock == DockArea.Left || dock == DockArea.Right; }

		// Painting
		// A graphics wrapper for measuring outside a paint, on a screen-compatible surface.
		public static IGraphicsEx GetIGraphicsEx(IAmbient ambient)
		{
			GraphicsEx gx = new GraphicsEx(Graphics.FromHwnd(IntPtr.Zero), true);
			ambient.PrepareGraphics(gx);
			return gx;
		}
		// Fills bounds with the adornment (background object) or, without one, the plain colour.
		public static void PaintBackground(ref PaintInfo paintInfo, ref Rectangle bounds, IAdornment adornment, Color color)
		{
			if (adornment == null)
			{
				using (SolidBrush brush = new SolidBrush(color))
					paintInfo.gx.FillRectangle(brush, bounds);
				return;
			}
			paintInfo.adornmentInfo.clrBack = color;
			paintInfo.r = bounds;
			adornment.Draw(AdornmentItem.Background, paintInfo.gx, ref bounds, ref paintInfo.adornmentInfo, ref paintInfo);
		}
		public static void PaintBackground(IGraphicsEx gx, ref Rectangle bounds, IAdornment adornment, Color color)
		{
			PaintInfo paintInfo = default(PaintInfo);
			paintInfo.gx = gx;
			PaintBackground(ref paintInfo, ref bounds, adornment, color);
		}
		// Draws image centred in bounds with the given opacity (alpha 0 = the image's own).
		public static void PaintImage(IGraphicsEx gx, ref Rectangle bounds, Image image, PaintElement element, Color color, float alpha)
		{
			Rectangle r = new Rectangle(bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			if (alpha <= 0f || alpha >= 1f)
			{
				gx.Graphics.DrawImage(image, r);
				return;
			}
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix33 = alpha;
			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetColorMatrix(matrix);
				gx.Graphics.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
		}
		// A list entry: the selection colours when selected, the window colours otherwise.
		public static void DrawTableText(Graphics g, Rectangle bounds, string text, bool selected)
		{
			g.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, bounds);
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(text, Control.DefaultFont, selected ? SystemBrushes.HighlightText : SystemBrushes.WindowText, bounds, format);
			}
		}
		// Draws a sunken edit border and returns the area inside it.
		public static Rectangle DrawEditBorder(Graphics g, Rectangle bounds, bool enabled)
		{
			ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.Sunken);
			Rectangle inner = bounds;
			inner.Inflate(-2, -2);
			if (!enabled)
				g.FillRectangle(SystemBrushes.Control, inner);
			return inner;
		}
		// Managed scrolling repaints the uncovered area rather than blitting it.
		internal static void ScrollWindow(ChartSurface surface, int dx, int dy, Rectangle bounds, RedrawKind kind) { surface.Invalidate(bounds); }
		// Puts the metafile on the clipboard (format 14 = CF_ENHMETAFILE).
		public static bool CopyEnhMetafileToClipboard(Chart chart, int format, IntPtr metafile)
		{
			try
			{
				using (Metafile mf = new Metafile(metafile, true))
					Clipboard.SetDataObject(new DataObject(DataFormats.EnhancedMetafile, mf.Clone()), true);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		internal static DrawItemCmdEventArgs CreateDrawItemArgs(DrawItemEventArgs e, ICommand command, int index)
		{
			DrawItemCmdState state = 0;
			if ((e.State & DrawItemState.Selected) != 0) state |= DrawItemCmdState.Selected;
			if ((e.State & DrawItemState.Disabled) != 0) state |= DrawItemCmdState.Disabled;
			if ((e.State & DrawItemState.ComboBoxEdit) != 0) state |= DrawItemCmdState.ComboBoxEdit;
			if ((e.State & DrawItemState.Default) != 0) state |= DrawItemCmdState.Default;
			return new DrawItemCmdEventArgs(e.Graphics, e.Font, e.Bounds, index, state, e.Index, 0);
		}
		internal static MeasureItemCmdEventArgs CreateMeasureItemArgs(MeasureItemEventArgs e, ICommand command, int index, int itemIndex)
		{
			MeasureItemCmdEventArgs args = new MeasureItemCmdEventArgs(e.Graphics, Control.DefaultFont, index, itemIndex);
			args.ItemWidth = e.ItemWidth;
			args.ItemHeight = e.ItemHeight;
			return args;
		}

		// Persistence, resources and misc
		// Stores the bit mask of flags as the boolean name; positive false stores the bit
		// inverted (the bit set means false).
		public static uint Serialize(IPersistBase persist, string name, uint flags, uint mask, bool defaultValue, bool positive)
		{
			bool value = ((flags & mask) != 0) == positive;
			persist.Serialize(name, ref value, defaultValue);
			if (value == positive)
				flags |= mask;
			else
				flags &= ~mask;
			return flags;
		}
		public static uint SerializeFlag(IPersistBase persist, string name, uint flags, uint mask, bool defaultValue, bool positive) { return Serialize(persist, name, flags, mask, defaultValue, positive); }
		public static void ParseBool(string text, out bool value)
		{
			value = text != null && (string.Compare(text, "true", StringComparison.OrdinalIgnoreCase) == 0 || text == "1");
		}
		// "x,y" or "x;y"
		public static Point ParsePoint(string text)
		{
			string[] parts = text.Split(',', ';');
			return new Point(int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
		}
		public static object GetResourceObject(ResourceSet resources, string name, bool image)
		{
			if (resources == null)
				return null;
			return resources.GetObject(name, true);
		}
		public static void ResetObject(GlobalAttributes attributes) { ((IPersistable)attributes).Serialize(false, new PersistWriter(default(PersFlags))); }
		public static void SafeDispose(object obj) { IDisposable disposable = obj as IDisposable; if (disposable != null) disposable.Dispose(); }
		public static int GetClickCount(MouseEventArgs e) { return e.Clicks; }
		// Ctrl+Shift with the middle button toggles the overlay.
		public static bool IsOverlayToggle(MouseEventArgs e) { return e.Button == MouseButtons.Middle && (Control.ModifierKeys & (Keys.Control | Keys.Shift)) == (Keys.Control | Keys.Shift); }
		public static bool IsWinXP()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && (os.Version.Major > 5 || (os.Version.Major == 5 && os.Version.Minor >= 1));
		}
		public static Version GetVersion() { return typeof(Chart).Assembly.GetName().Version; }
		// Entries come from the string table as "<key>.0", "<key>.1" ...
		public static void FillComboBox(ComboBox combo, IAmbient ambient, string key, int selected)
		{
			combo.Items.Clear();
			for (int i = 0; ; i++)
			{
				string text = ambient.GetStringFromTable(key + "." + i.ToString(CultureInfo.InvariantCulture));
				if (text == null)
					break;
				combo.Items.Add(text);
			}
			if (selected >= 0 && selected < combo.Items.Count)
				combo.SelectedIndex = selected;
		}
		public static void FillComboBox(ComboBox combo, Type enumType)
		{
			combo.Items.Clear();
			foreach (object value in Enum.GetValues(enumType))
				combo.Items.Add(value);
		}
		public static void FillComboBox(ComboBox combo, int min, int max)
		{
			combo.Items.Clear();
			for (int i = min; i <= max; i++)
				combo.Items.Add(i);
		}
	}

	public class Attributes3D
	{
		public Attributes3D(object obj) { }
		protected Attributes3D() { }
		public int AngleX { get; set; }
		public int AngleY { get; set; }
		public bool Cluster { get; set; }
		public object CombinedAngle { get; set; }
		public bool Enabled { get; set; }
		public int Perspective { get; set; }
		public bool Rotated { get; set; }
		public Shadow Shadow { get; set; }
		// Turns a point given relative to the chart centre (y up) by the view angles, in
		// degrees: first about the vertical axis by AngleY, then about the horizontal axis by
		// AngleX.
		public void Rotate(ref Point3D point3D)
		{
			double angleY = AngleY * Math.PI / 180;
			double angleX = AngleX * Math.PI / 180;
			double x = point3D.x, y = point3D.y, z = point3D.z;
			double x1 = x * Math.Cos(angleY) + z * Math.Sin(angleY);
			double z1 = -x * Math.Sin(angleY) + z * Math.Cos(angleY);
			double y2 = y * Math.Cos(angleX) - z1 * Math.Sin(angleX);
			double z2 = y * Math.Sin(angleX) + z1 * Math.Cos(angleX);
			point3D.x = (int)Math.Round(x1);
			point3D.y = (int)Math.Round(y2);
			point3D.z = (int)Math.Round(z2);
		}
		// A copy of these settings.
		public Attributes3D Copy() { return (Attributes3D)MemberwiseClone(); }
		public int Depth { get; set; }
	}

	public enum AxisFormat
	{
		Currency = 0,
		Date = 1,
		DateTime = 2,
		LongDate = 3,
		None = 4,
		Number = 5,
		Percentage = 6,
		Scientific = 7,
		Time = 8,
	}

	public class CellAttributes
	{
		public CellAttributes() { }
		public Color BackColor { get; set; }
		public Color BorderColor { get; set; }
		public int BorderWidth { get; set; }
		public FontStyle FontStyle { get; set; }
		public Color TextColor { get; set; }
	}

	/// <summary>Attributes of data grid cells, set for one cell (series, point), a whole series
	/// (point -1), a whole point (series -1) or all cells (-1, -1).</summary>
	public class CellAttributesCollection : IRequiresAmbient
	{
		private IAmbient ambient;
		private readonly Hashtable cells = new Hashtable();

		public CellAttributesCollection(IAmbient ambient) { this.ambient = ambient; }
		protected CellAttributesCollection() { }
		void IRequiresAmbient.SetAmbient(IAmbient ambient) { this.ambient = ambient; }

		public CellAttributes this[int series, int point]
		{
			get
			{
				Point key = new Point(series, point);
				CellAttributes attributes = (CellAttributes)cells[key];
				if (attributes == null)
				{
					attributes = new CellAttributes();
					cells[key] = attributes;
					if (ambient != null)
						ambient.Repaint(RepaintFlags.DataGridChanged | RepaintFlags.InvalidateChart);
				}
				return attributes;
			}
		}

		// Applies to attributes what is set for the cell, from the widest setting to the cell's
		// own; false when nothing is set for it.
		public bool TryGetAttributes(CellAttributes attributes, int series, int point)
		{
			bool found = false;
			found |= Apply(attributes, -1, -1);
			found |= Apply(attributes, series, -1);
			found |= Apply(attributes, -1, point);
			found |= Apply(attributes, series, point);
			return found;
		}
		private bool Apply(CellAttributes target, int series, int point)
		{
			CellAttributes set = (CellAttributes)cells[new Point(series, point)];
			if (set == null)
				return false;
			if (!set.BackColor.IsEmpty)
				target.BackColor = set.BackColor;
			if (!set.BorderColor.IsEmpty)
				target.BorderColor = set.BorderColor;
			if (set.BorderWidth != 0)
				target.BorderWidth = set.BorderWidth;
			if (set.FontStyle != FontStyle.Regular)
				target.FontStyle = set.FontStyle;
			if (!set.TextColor.IsEmpty)
				target.TextColor = set.TextColor;
			return true;
		}
	}

	/// <summary>The chart's licence provider (LicenseManager.Validate goes through it). It is the
	/// keyed provider: LicenseHelper.GetLicense takes the saved key from the licence context or
	/// from the key file of the chart's type, and throws LicenseException when there is none.</summary>
	public class ChartLicenseProvider : KeyedLicenseProvider
	{
	}

	/// <summary>The information overlay the drawing surface shows on request: the control veiled at
	/// 40% with the product and licence lines, for a limited time (milliseconds).</summary>
	public class ChartOverlay
	{
		private readonly ChartSurface surface;
		private readonly IAmbient ambient;
		private readonly int lines;
		private Timer timer;
		private bool expired;

		internal ChartOverlay(ChartSurface chartSurface, IAmbient ambient, int lineCount, int duration)
		{
			surface = chartSurface;
			this.ambient = ambient;
			lines = lineCount;
			timer = new Timer();
			timer.Interval = Math.Max(duration, 1);
			timer.Tick += delegate
			{
				expired = true;
				timer.Stop();
				surface.Invalidate();
			};
			timer.Start();
		}
		protected ChartOverlay() { }
		public void Dispose()
		{
			if (timer != null)
			{
				timer.Stop();
				timer.Dispose();
				timer = null;
			}
			expired = true;
		}
		public void Draw(Graphics graphics)
		{
			if (expired)
				return;
			Rectangle bounds = surface.ClientRectangle;
			using (SolidBrush veil = new SolidBrush(Color.FromArgb(102, Color.White)))
				graphics.FillRectangle(veil, bounds);
			Chart chart = (Chart)ambient;
			string[] text = new string[lines];
			Version version = AdornmentRenderer.GetVersion();
			text[0] = string.Format(ambient.Culture, "DravoTec {0}", version);
			if (lines > 1)
				text[1] = ((ILicense)chart.License).Message ?? string.Empty;
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				graphics.DrawString(string.Join(Environment.NewLine, text), chart.Font, Brushes.Black, bounds, format);
			}
		}
	}

	/// <summary>Steps from one colour to another in a given number of steps (Surface bands).</summary>
	public class ColorBlender
	{
		private readonly Color from;
		private readonly Color to;
		private readonly int steps;
		private int index;

		public ColorBlender(Color color, Color color2, int value)
		{
			from = color;
			to = color2;
			steps = Math.Max(value, 1);
		}
		protected ColorBlender() { }
		// The next colour of the blend; after the last step it stays at the end colour.
		public Color NextColor()
		{
			int i = Math.Min(index++, steps);
			return Color.FromArgb(
				from.A + (to.A - from.A) * i / steps,
				from.R + (to.R - from.R) * i / steps,
				from.G + (to.G - from.G) * i / steps,
				from.B + (to.B - from.B) * i / steps);
		}
		public void StartBlending() { index = 0; }
	}

	public class CommandHost : Control
	{
		internal CommandHost(ChartSurface chartSurface) { }
		protected CommandHost() { }
	}

	/// <summary>Enumerates the positions 0..count-1 of a virtual sub-command list.</summary>
	public class CommandVirtualList : IEnumerator
	{
		private readonly int count;
		private int index = -1;

		public CommandVirtualList(int count) { this.count = count; }
		public object Current { get { return index; } }
		public bool MoveNext()
		{
			if (index + 1 >= count)
				return false;
			index++;
			return true;
		}
		public void Reset() { index = -1; }
	}

	/// <summary>The custom grid lines of an axis: lines across the plot area at given values.</summary>
	public class CustomGridLineCollection : CollectionBase, IDisposable, IRequiresAmbient
	{
		// Pixels either side of a line that still hit it.
		private const int HitTolerance = 2;
		private IAmbient ambient;
		private Axis axis;

		public CustomGridLineCollection(object ambient, Axis axis) { this.ambient = ambient as IAmbient; this.axis = axis; }
		protected CustomGridLineCollection() { }
		public Axis Axis
		{
			get { return axis; }
			set
			{
				axis = value;
				foreach (CustomGridLine line in InnerList)
					line.Axis = value;
			}
		}
		public new int Count { get { return InnerList.Count; } }
		public CustomGridLine this[int index] { get { return (CustomGridLine)InnerList[index]; } }
		public int Add(CustomGridLine line)
		{
			line.Axis = axis;
			return List.Add(line);
		}
		protected override void OnInsertComplete(int index, object value) { Repaint(); }
		protected override void OnRemoveComplete(int index, object value) { Repaint(); }
		protected override void OnClearComplete() { Repaint(); }
		private void Repaint()
		{
			if (ambient != null)
				ambient.Repaint(RepaintFlags.InvalidateChart);
		}
		void IRequiresAmbient.SetAmbient(IAmbient ambient) { this.ambient = ambient; }
		void IDisposable.Dispose() { InnerList.Clear(); }

		// The lines are drawn inside the plot area, so they take no room outside it.
		public void AdjustMargins(ScaleInfoBase scaleInfo, Axis axis, RepaintFlags repaintFlags, ref Rectangle bounds, IGraphicsEx gx) { }

		// Where a line at value lies across the plot area; false when it is outside the view.
		private static bool GetLine(ScaleInfoBase scaleInfo, Axis axis, double value, out Point from, out Point to)
		{
			Rectangle plot = scaleInfo.m_rcChart;
			int pixel = axis.ValueToPixel(scaleInfo, value);
			if (axis.IsHorizontal(scaleInfo))
			{
				from = new Point(pixel, plot.Top);
				to = new Point(pixel, plot.Bottom);
				return pixel >= plot.Left && pixel <= plot.Right;
			}
			from = new Point(plot.Left, pixel);
			to = new Point(plot.Right, pixel);
			return pixel >= plot.Top && pixel <= plot.Bottom;
		}

		// The line under the painter's detection point, or null.
		internal IUIObject HitTest(MarkPainter painter, Axis axis, bool text)
		{
			foreach (CustomGridLine line in InnerList)
			{
				Point from, to;
				if (!GetLine(painter.m_scaleInfo, axis, line.Value, out from, out to))
					continue;
				Rectangle hit = Rectangle.FromLTRB(Math.Min(from.X, to.X), Math.Min(from.Y, to.Y), Math.Max(from.X, to.X) + 1, Math.Max(from.Y, to.Y) + 1);
				hit.Inflate(HitTolerance, HitTolerance);
				if (hit.Contains(painter.m_xDetect, painter.m_yDetect))
					return line;
			}
			return null;
		}

		// Lines are drawn in the pass behind the marks, or in front of them when FrontOfData.
		internal void Paint(MarkPainter painter, Axis axis, bool before)
		{
			foreach (CustomGridLine line in InnerList)
			{
				if (line.FrontOfData == before)
					continue;
				Point from, to;
				if (!GetLine(painter.m_scaleInfo, axis, line.Value, out from, out to))
					continue;
				Color color = line.Color.IsEmpty ? Color.Gray : line.Color;
				using (Pen pen = new Pen(color, Math.Max(1, line.Width)))
				{
					pen.DashStyle = line.Style;
					painter.m_gx.Graphics.DrawLine(pen, from, to);
				}
			}
		}
	}
	public class CustomLegendItemCollection
	{
		public CustomLegendItemCollection(IAmbient ambient) { }
		protected CustomLegendItemCollection() { }
	}

	/// <summary>One value array of DataValues (Y, X or YFrom), series by point. Writing past the
	/// allocated size goes through the owner's AdjustSize, which sizes every array; each written
	/// value is offered to the owner's axes (FitNewValue).</summary>
	public class DataArray : IDataArrayEx
	{
		private DataValues data;
		private readonly bool initializeHidden;
		private double[][] values;
		private bool shared;

		public DataArray() { }
		public DataArray(DataValues data, bool initializeHidden)
		{
			this.data = data;
			this.initializeHidden = initializeHidden;
		}

		// Only X arrays (initializeHidden) feed the X axis.
		private bool IsX { get { return initializeHidden; } }

		public double this[int point] { get { return this[0, point]; } set { this[0, point] = value; } }
		public double this[int series, int point]
		{
			get
			{
				if (shared)
					series = 0;
				if (values == null || series < 0 || series >= values.Length || point < 0 || point >= values[series].Length)
					return DataValues.Hidden;
				return values[series][point];
			}
			set
			{
				if (shared)
					series = 0;
				IDataEx owner = data;
				if (owner != null)
					owner.AdjustSize(this, series, point);
				else if (values == null || series >= values.Length || point >= values[series].Length)
					SetSize(Math.Max(series + 1, values == null ? 0 : values.Length), Math.Max(point + 1, (values == null || values.Length == 0) ? 0 : values[0].Length), false);
				values[series][point] = value;
				if (owner != null)
					owner.FitNewValue(series, point, IsX, value);
			}
		}
		public bool HasData { get { return values != null; } }
		// Shared X values are stored once (series 0) and read by every series.
		public bool Shared { get { return shared; } set { shared = value; } }
		// Compacting a group of points takes the average of its shown values.
		public CompactFormulaHandler CompactFormula { get { return Average; } }
		public DataValues Data { get { return data; } set { data = value; } }

		private static double Average(IDataArray array, int series, int first, int last)
		{
			double sum = 0;
			int count = 0;
			for (int p = first; p <= last; p++)
			{
				double v = array[series, p];
				if (DataValues.IsHidden(v))
					continue;
				sum += v;
				count++;
			}
			return (count == 0) ? DataValues.Hidden : sum / count;
		}

		public void Clear() { values = null; }

		public void RemoveSeries(int series)
		{
			if (values == null || series < 0 || series >= values.Length)
				return;
			double[][] n = new double[values.Length - 1][];
			Array.Copy(values, 0, n, 0, series);
			Array.Copy(values, series + 1, n, series, values.Length - series - 1);
			values = n;
		}

		// order[i] is the old index of the series that goes to position i.
		public void ReorderSeries(int[] order)
		{
			if (values == null)
				return;
			double[][] n = new double[values.Length][];
			for (int i = 0; i < n.Length; i++)
				n[i] = (i < order.Length && order[i] >= 0 && order[i] < values.Length) ? values[order[i]] : values[i];
			values = n;
		}

		// Resizes to series x points, keeping the values that fit; new cells start hidden when
		// hidden is set or this is an array that starts hidden (X values), else at zero.
		public void SetSize(int series, int points, bool hidden)
		{
			double fill = (hidden || initializeHidden) ? DataValues.Hidden : 0;
			double[][] n = new double[series][];
			for (int s = 0; s < series; s++)
			{
				double[] row = new double[points];
				int kept = 0;
				if (values != null && s < values.Length)
				{
					kept = Math.Min(points, values[s].Length);
					Array.Copy(values[s], row, kept);
				}
				for (int p = kept; p < points; p++)
					row[p] = fill;
				n[s] = row;
			}
			values = n;
		}

		// Makes room for a series at index series: the rows from there on move up by one and
		// the freed row starts empty.
		public void ShiftData(int series)
		{
			if (values == null || series < 0 || series >= values.Length)
				return;
			int points = values[0].Length;
			for (int s = values.Length - 1; s > series; s--)
				values[s] = values[s - 1];
			double[] row = new double[points];
			double fill = initializeHidden ? DataValues.Hidden : 0;
			for (int p = 0; p < points; p++)
				row[p] = fill;
			values[series] = row;
		}
	}

	/// <summary>IDataProvider over a BindingManagerBase (any source the chart's BindingContext
	/// manages): reads the list the manager holds and reports its changes.</summary>
	public class DataProviderWizardWrapper : IDataProvider
	{
		private readonly BindingManagerBase manager;
		private readonly object dataSource;
		private int position = -1;

		public DataProviderWizardWrapper(BindingManagerBase manager, object dataSource)
		{
			this.manager = manager;
			this.dataSource = dataSource;
			CurrencyManager currency = manager as CurrencyManager;
			if (currency != null)
				currency.ListChanged += delegate { OnDataChanged(); };
		}
		public event DataChangedEventHandler DataChanged;
		public DataProviderFlags Flags { get { return DataProviderFlags.ChangedEvent | DataProviderFlags.ColumnNames; } }
		public int Count { get { return manager.Count; } }
		public int Position { get { return position; } set { position = value; } }
		public object Current
		{
			get
			{
				CurrencyManager currency = manager as CurrencyManager;
				return (currency != null) ? currency.List[position] : manager.Current;
			}
		}
		public PropertyDescriptorCollection GetItemProperties() { return manager.GetItemProperties(); }
		public bool MoveNext()
		{
			if (position + 1 >= manager.Count)
				return false;
			position++;
			return true;
		}
		private void OnDataChanged()
		{
			if (DataChanged != null)
				DataChanged(this, new DataChangedEventArgs());
		}
	}

	/// <summary>IDataProvider over an IDataReader: forward only, size unknown (Count -1).</summary>
	public class DataReaderProvider : IDataProvider
	{
		private readonly IDataReader reader;
		private int position = -1;
		private object[] current;
		private PropertyDescriptorCollection properties;

		public DataReaderProvider(IDataReader reader) { this.reader = reader; }
		public event DataChangedEventHandler DataChanged { add { } remove { } }
		public DataProviderFlags Flags { get { return DataProviderFlags.ColumnNames; } }
		public int Count { get { return -1; } }
		// A reader cannot go back; setting the position only records it.
		public int Position { get { return position; } set { position = value; } }
		public object Current { get { return current; } }
		// One property per column, reading that column of the current row.
		public PropertyDescriptorCollection GetItemProperties()
		{
			if (properties == null)
			{
				PropertyDescriptor[] list = new PropertyDescriptor[reader.FieldCount];
				for (int i = 0; i < list.Length; i++)
					list[i] = new ColumnDescriptor(reader.GetName(i), i, reader.GetFieldType(i));
				properties = new PropertyDescriptorCollection(list);
			}
			return properties;
		}
		public bool MoveNext()
		{
			if (reader.IsClosed || !reader.Read())
				return false;
			current = new object[reader.FieldCount];
			reader.GetValues(current);
			position++;
			return true;
		}

		private sealed class ColumnDescriptor : PropertyDescriptor
		{
			private readonly int ordinal;
			private readonly Type type;
			public ColumnDescriptor(string name, int ordinal, Type type) : base(name, null) { this.ordinal = ordinal; this.type = type; }
			public override Type ComponentType { get { return typeof(object[]); } }
			public override bool IsReadOnly { get { return true; } }
			public override Type PropertyType { get { return type; } }
			public override bool CanResetValue(object component) { return false; }
			public override object GetValue(object component) { return ((object[])component)[ordinal]; }
			public override void ResetValue(object component) { }
			public override void SetValue(object component, object value) { throw new NotSupportedException(); }
			public override bool ShouldSerializeValue(object component) { return false; }
		}
	}

	/// <summary>IDataProvider over a DataTable, through its default view.</summary>
	public class DataTableProvider : DataViewProvider
	{
		public DataTableProvider(DataTable table) : base(table.DefaultView) { }
	}

	/// <summary>IDataProvider over a DataView: its rows in view order; changes to the view are
	/// reported through DataChanged.</summary>
	public class DataViewProvider : IDataProvider
	{
		private readonly DataView view;
		private int position = -1;

		public DataViewProvider(DataView view)
		{
			this.view = view;
			view.ListChanged += delegate
			{
				if (DataChanged != null)
					DataChanged(this, new DataChangedEventArgs());
			};
		}
		public event DataChangedEventHandler DataChanged;
		public DataProviderFlags Flags { get { return DataProviderFlags.ChangedEvent | DataProviderFlags.ColumnNames; } }
		public int Count { get { return view.Count; } }
		public int Position { get { return position; } set { position = value; } }
		public object Current { get { return view[position]; } }
		public PropertyDescriptorCollection GetItemProperties() { return ((ITypedList)view).GetItemProperties(null); }
		public bool MoveNext()
		{
			if (position + 1 >= view.Count)
				return false;
			position++;
			return true;
		}
	}

	/// <summary>Maps one field (column) of a bound data source to its use in the chart.</summary>
	public class FieldMap
	{
		private string name;
		private string displayName;

		public FieldMap() { Usage = FieldUsage.Default; }
		public FieldMap(string name, object usage)
		{
			this.name = name;
			Usage = (usage is FieldUsage) ? (FieldUsage)usage : FieldUsage.Default;
		}
		// The header shown for the field; the field name unless set.
		public string DisplayName { get { return displayName ?? name; } set { displayName = value; } }
		public string Name { get { return name; } set { name = value; } }
		public FieldUsage Usage { get; set; }
	}

	/// <summary>The field maps of a DataSourceSettings, in the order the fields are read.</summary>
	public class FieldMapCollection : IEnumerable
	{
		private readonly ArrayList items = new ArrayList();
		private readonly DataSourceSettings owner;

		public FieldMapCollection() { }
		public FieldMapCollection(DataSourceSettings dataSourceSettings) { owner = dataSourceSettings; }
		public int Count { get { return items.Count; } }
		public static bool IsNullOrEmpty(FieldMapCollection fieldMapCollection) { return fieldMapCollection == null || fieldMapCollection.Count == 0; }
		public void Add(FieldMap fieldMap) { items.Add(fieldMap); }
		// Without explicit maps every field is used by its type: numbers are values, text and
		// dates are labels; other fields are left out.
		public void PopulateWithProperties(PropertyDescriptorCollection propertyDescriptorCollection)
		{
			items.Clear();
			foreach (PropertyDescriptor p in propertyDescriptorCollection)
			{
				Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
				switch (Type.GetTypeCode(type))
				{
					case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
					case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
					case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
						Add(new FieldMap(p.Name, FieldUsage.Value));
						break;
					case TypeCode.String: case TypeCode.DateTime:
						Add(new FieldMap(p.Name, FieldUsage.Label));
						break;
				}
			}
		}
		public FieldMap this[int index] { get { return (FieldMap)items[index]; } set { items[index] = value; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	[Flags]
	public enum FileContents
	{
		AxisSections = 0x1,
		ColorsAndStyles = 0x2,
		CustomGridlines = 0x4,
		Fonts = 0x8,
		General = 0x10,
		None = 0,
		PerPointAttributes = 0x20,
		Scale = 0x40,
		ScrollZoomInfo = 0x80,
		SeriesAttributes = 0x100,
		Text = 0x200,
		Titles = 0x400,
		TitlesText = 0x800,
		Data = 0x1000,
		DataBind = 0x2000,
		DockableBars = 0x4000,
		Extensions = 0x8000,
		License = 0x10000,
		PrinterInfo = 0x20000,
		ReuseExtensions = 0x40000,
		Template = 0x80000,
	}

	public enum FileFormat
	{
		Binary = 0,
		BinaryTemplate = 1,
		Bitmap = 2,
		Metafile = 3,
		Text = 4,
		Xml = 5,
	}

	/// <summary>A bitmap to paint into: RequestBuffer gives its Graphics, PaintBuffer hands the
	/// bitmap over (give true) or keeps it.</summary>
	public class GraphicsBuffer
	{
		private Bitmap bitmap;
		private Graphics graphics;

		public void Dispose()
		{
			if (graphics != null)
				graphics.Dispose();
			if (bitmap != null)
				bitmap.Dispose();
			graphics = null;
			bitmap = null;
		}
		public Bitmap PaintBuffer(bool flag)
		{
			Bitmap result = bitmap;
			if (graphics != null)
				graphics.Flush();
			if (flag)
			{
				// The caller owns the bitmap now.
				if (graphics != null)
					graphics.Dispose();
				graphics = null;
				bitmap = null;
			}
			return result;
		}
		public Graphics RequestBuffer(object obj, int width, int height)
		{
			Dispose();
			bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb);
			graphics = Graphics.FromImage(bitmap);
			return graphics;
		}
	}

	/// <summary>IGraphicsEx over a System.Drawing.Graphics.</summary>
	public class GraphicsEx : IGraphicsEx
	{
		private Graphics graphics;
		private bool ownsGraphics;
		private SmoothFlags smooth;
		private object currentObject;

		public GraphicsEx(Graphics graphics) : this(graphics, false) { }
		public GraphicsEx(Graphics graphics, bool ownsGraphics)
		{
			this.graphics = graphics;
			this.ownsGraphics = ownsGraphics;
		}

		public Graphics Graphics { get { return graphics; } set { graphics = value; } }
		public Region Clip { get { return graphics.Clip; } set { graphics.Clip = value; } }
		public Matrix Transform { get { return graphics.Transform; } set { graphics.Transform = value; } }
		public GraphicsExCaps Caps { get { return GraphicsExCaps.Curves | GraphicsExCaps.Paths; } }
		public object CurrentObject { get { return currentObject; } set { currentObject = value; } }

		public SmoothFlags Smooth
		{
			get { return smooth; }
			set
			{
				smooth = value;
				graphics.SmoothingMode = (value & (SmoothFlags.SmoothingSmooth | SmoothFlags.SmoothingAntiAlias)) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.Default;
				graphics.TextRenderingHint = ((int)value & 8) != 0 ? System.Drawing.Text.TextRenderingHint.AntiAlias : System.Drawing.Text.TextRenderingHint.SystemDefault;
			}
		}

		public float GetFontHeight(Font font) { return font.GetHeight(graphics); }
		public SizeF MeasureString(string text, Font font) { return graphics.MeasureString(text, font); }
		public void DrawArc(Pen pen, int x, int y, int width, int height, double startAngle, double sweepAngle) { graphics.DrawArc(pen, x, y, width, height, (float)startAngle, (float)sweepAngle); }
		public void DrawCurve(Pen pen, Point[] points, int offset, int segments, float tension) { graphics.DrawCurve(pen, points, offset, segments, tension); }
		public void DrawEllipse(Pen pen, int x, int y, int width, int height) { graphics.DrawEllipse(pen, x, y, width, height); }
		public void DrawImage(Image image, int x, int y) { graphics.DrawImage(image, x, y); }
		public void DrawImage(Image image, int x, int y, Rectangle source) { graphics.DrawImage(image, x, y, source, GraphicsUnit.Pixel); }
		public void DrawImage(Image image, Rectangle destination) { graphics.DrawImage(image, destination); }
		public void DrawImage(Image image, RectangleF destination) { graphics.DrawImage(image, destination); }
		public void DrawImage(Image image, Rectangle destination, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit, ImageAttributes attributes) { graphics.DrawImage(image, destination, srcX, srcY, srcWidth, srcHeight, unit, attributes); }
		public void DrawLine(Pen pen, int x1, int y1, int x2, int y2) { graphics.DrawLine(pen, x1, y1, x2, y2); }
		public void DrawPath(Pen pen, GraphicsPath path) { graphics.DrawPath(pen, path); }
		public void DrawPolygon(Pen pen, Point[] points) { graphics.DrawPolygon(pen, points); }
		public void DrawPolygonBorder(Pen pen, Point[] points) { graphics.DrawPolygon(pen, points); }
		public void DrawRectangle(Pen pen, Rectangle rect) { graphics.DrawRectangle(pen, rect); }
		public void DrawRectangle(Pen pen, int x, int y, int width, int height) { graphics.DrawRectangle(pen, x, y, width, height); }
		public void DrawString(string text, Font font, Brush brush, Rectangle layout, StringFormat format) { graphics.DrawString(text, font, brush, layout, format); }
		public void DrawString(string text, Font font, Brush brush, RectangleF layout, StringFormat format) { graphics.DrawString(text, font, brush, layout, format); }
		public void DrawString(string text, Font font, Brush brush, int x, int y, StringFormat format) { graphics.DrawString(text, font, brush, x, y, format); }
		public void DrawStringAngle(string text, Font font, Brush brush, Point origin, StringFormat format, float angle) { DrawRotated(text, font, brush, new RectangleF(origin.X, origin.Y, 0, 0), format, angle, origin); }
		public void DrawStringAngle(string text, Font font, Brush brush, Rectangle layout, StringFormat format, float angle) { DrawRotated(text, font, brush, layout, format, angle, new Point(layout.X + layout.Width / 2, layout.Y + layout.Height / 2)); }
		public void DrawStringAngle(string text, Font font, Brush brush, Rectangle layout, StringFormat format, float angle, Point center) { DrawRotated(text, font, brush, layout, format, angle, center); }
		public void DrawStringAngle(string text, Font font, Brush brush, RectangleF layout, StringFormat format, float angle, Point center) { DrawRotated(text, font, brush, layout, format, angle, center); }
		public void FillEllipse(Brush brush, int x, int y, int width, int height) { graphics.FillEllipse(brush, x, y, width, height); }
		public void FillPath(Brush brush, GraphicsPath path) { graphics.FillPath(brush, path); }
		public void FillPie(Brush brush, Rectangle rect, double startAngle, double sweepAngle) { graphics.FillPie(brush, rect, (float)startAngle, (float)sweepAngle); }
		public void FillPolygon(Brush brush, Point[] points) { graphics.FillPolygon(brush, points); }
		public void FillRectangle(Brush brush, Rectangle rect) { graphics.FillRectangle(brush, rect); }
		public void FillRectangle(Brush brush, int x, int y, int width, int height) { graphics.FillRectangle(brush, x, y, width, height); }
		public void FillRectangles(Brush brush, Rectangle[] rects) { graphics.FillRectangles(brush, rects); }
		// What is drawn next over bounds belongs to the command (for outputs that map areas to
		// objects); a plain Graphics only keeps the current object.
		public void RenderToolBarCommand(int commandId, IUIObject owner, Rectangle bounds) { currentObject = (owner != null) ? (object)owner : commandId; }

		// Rotates the text by angle degrees around center; a zero-size layout draws from the point.
		private void DrawRotated(string text, Font font, Brush brush, RectangleF layout, StringFormat format, float angle, Point center)
		{
			GraphicsState state = graphics.Save();
			graphics.TranslateTransform(center.X, center.Y);
			graphics.RotateTransform(-angle);
			graphics.TranslateTransform(-center.X, -center.Y);
			if (layout.Width == 0 && layout.Height == 0)
				graphics.DrawString(text, font, brush, layout.X, layout.Y, format);
			else
				graphics.DrawString(text, font, brush, layout, format);
			graphics.Restore(state);
		}

		public void Dispose()
		{
			if (ownsGraphics && graphics != null)
				graphics.Dispose();
			graphics = null;
		}
	}

	/// <summary>One grid line of an axis (major, minor or custom).</summary>
	public class GridLine : Line
	{
		public TickMark TickMark { get; set; }
		public bool Visible { get; set; }
	}

	/// <summary>The high-low galleries: each point shows a vertical bar from the low to the high
	/// value with a tick for the close (and, with an open value, a tick for the open), or a
	/// candle body between open and close. The values come from consecutive series: High, Low,
	/// Close for HighLowClose; Open, High, Low, Close for OpenHighLowClose and Candlestick.</summary>
	public class HighLow : IGalleryType, IRequiresAmbient
	{
		private IAmbient ambient;

		public HighLow() { }
		void IRequiresAmbient.SetAmbient(IAmbient ambient) { this.ambient = ambient; }
		public GalleryProp GetProperties(int gallery) { return GalleryProp.Axis | GalleryProp.Horz | GalleryProp.Centered | GalleryProp.No3D | GalleryProp.NoCluster | GalleryProp.MultipleSeries; }
		public int GetNumSeries(int gallery) { return (gallery == (int)Gallery.HighLowClose) ? 3 : 4; }
		public object GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter)
		{
			if (attr == GalleryAttribute.NumSeriesPaint)
				return GetNumSeries(gallery);
			return null;
		}
		public void Reset() { }

		// Called for every series and point; the first series of each group draws the whole
		// group's figure at the point.
		public void Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint)
		{
			nextSeries = 1;
			nextPoint = 0;
			int count = GetNumSeries(gallery);
			int series = painter.m_currentSeries;
			if (series % count != 0 || !painter.m_bPaint || painter.m_clippedFlags != 0)
				return;
			ScaleInfoBase scale = painter.m_scaleInfo;
			if (series + count > scale.m_seriesCount)
				return;
			bool hasOpen = count == 4;
			int point = painter.m_currentPoint;
			double[] values = new double[count];
			for (int i = 0; i < count; i++)
			{
				values[i] = scale.m_data.Y[series + i, point];
				if (DataValues.IsHidden(values[i]))
					return;
			}
			int offset = hasOpen ? 1 : 0;
			double open = hasOpen ? values[0] : 0, high = values[offset], low = values[offset + 1], close = values[offset + 2];

			Axis axisY = painter.m_axisY;
			if (ambient != null)
			{
				AxisX axisXSeries;
				AxisY axisYSeries;
				ambient.GetSeriesAxes(series, out axisXSeries, out axisYSeries);
				axisY = axisYSeries;
			}
			int position = scale.m_bHorizontal ? painter.m_p3DMarker.y : painter.m_p3DMarker.x;
			int marks = Math.Max(1, scale.m_nNumMark);
			Rectangle plot = scale.m_rcChart;
			int tick = Math.Max(2, (scale.m_bHorizontal ? plot.Height : plot.Width) / marks / 4);
			int yHigh = axisY.ValueToPixel(scale, high), yLow = axisY.ValueToPixel(scale, low);
			int yClose = axisY.ValueToPixel(scale, close), yOpen = hasOpen ? axisY.ValueToPixel(scale, open) : 0;

			Graphics g = painter.m_gx.Graphics;
			Color color = painter.PrimaryColor();
			using (Pen pen = new Pen(color))
			{
				Line(g, pen, scale.m_bHorizontal, position, yHigh, position, yLow);
				if (gallery == (int)Gallery.Candlestick)
				{
					int top = Math.Min(yOpen, yClose), size = Math.Max(1, Math.Abs(yOpen - yClose));
					Rectangle body = scale.m_bHorizontal ? new Rectangle(top, position - tick, size, 2 * tick) : new Rectangle(position - tick, top, 2 * tick, size);
					// A falling period (close below open) has a filled body.
					Color fill = (close < open) ? color : painter.GetElementColor(ElementColor.Background, Color.White);
					using (SolidBrush brush = new SolidBrush(fill))
						g.FillRectangle(brush, body);
					g.DrawRectangle(pen, body);
				}
				else
				{
					Line(g, pen, scale.m_bHorizontal, position, yClose, position + tick, yClose);
					if (hasOpen)
						Line(g, pen, scale.m_bHorizontal, position - tick, yOpen, position, yOpen);
				}
			}
		}
		// A line given in (point position, value pixel); horizontal charts swap the two.
		private static void Line(Graphics g, Pen pen, bool horizontal, int p1, int v1, int p2, int v2)
		{
			if (horizontal)
				g.DrawLine(pen, v1, p1, v2, p2);
			else
				g.DrawLine(pen, p1, v1, p2, v2);
		}
	}

	/// <summary>Licence provider that looks up the runtime key of a type, or the key issued for a
	/// calling assembly (by its public-key token). Keys are the licence files the licensee puts
	/// beside the licensed assembly: "&lt;type full name&gt;.lic", or
	/// "&lt;type full name&gt;.&lt;caller token&gt;.lic" for a caller key. The key text is handed to
	/// ChartLicense unchanged, which verifies its signature.</summary>
	public class KeyedLicenseProvider : LicenseProvider
	{
		public string GetLicenseKey(Type type, string callerKey, ref LicenseFeatures error)
		{
			string name = type.FullName;
			if (callerKey != null)
				name += "." + callerKey;
			string path;
			try
			{
				string dir = System.IO.Path.GetDirectoryName(new Uri(type.Assembly.CodeBase).LocalPath);
				path = System.IO.Path.Combine(dir, name + ".lic");
				if (!System.IO.File.Exists(path))
					return null;
				return System.IO.File.ReadAllText(path);
			}
			catch (Exception)
			{
				error = LicenseFeatures.Invalid;
				return null;
			}
		}

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return LicenseHelper.GetLicense(context, type, instance, allowExceptions, this);
		}
	}

	/// <summary>A list of label texts (axis labels, keys, the values legend), indexed by point;
	/// unset entries read as null.</summary>
	public class LabelCollection : ILabelCollection
	{
		private readonly IAmbient ambient;
		private readonly ArrayList items = new ArrayList();

		public LabelCollection(IAmbient ambient) { this.ambient = ambient; }
		// Axis labels (UseData) follow the data: when none is set the axis shows its values.
		public bool UseData { get; set; }
		public string this[int index]
		{
			get { return (index >= 0 && index < items.Count) ? (string)items[index] : null; }
			set
			{
				bool grew = index >= items.Count;
				while (items.Count <= index)
					items.Add(null);
				items[index] = value;
				Changed(grew);
			}
		}
		public int Count { get { return items.Count; } }
		public int CountNotEmpty
		{
			get
			{
				int n = 0;
				foreach (string s in items)
					if (!string.IsNullOrEmpty(s))
						n++;
				return n;
			}
		}
		public bool IsEmpty { get { return CountNotEmpty == 0; } }
		public void Clear()
		{
			items.Clear();
			Changed(true);
		}
		// The largest label; maxValid tells whether any label was measured.
		public Size GetTextExtent(IGraphicsEx gx, Font font, bool centered, out bool maxValid)
		{
			Size max = Size.Empty;
			maxValid = false;
			foreach (string s in items)
			{
				if (string.IsNullOrEmpty(s))
					continue;
				Size size = Size.Ceiling(gx.MeasureString(s, font));
				AdornmentRenderer.MaxSize(size, ref max);
				maxValid = true;
			}
			return max;
		}
		private void Changed(bool sizeChanged)
		{
			if (ambient == null)
				return;
			RepaintFlags rf = RepaintFlags.Repaint | RepaintFlags.AxisXLabelSize | RepaintFlags.AxisYLabelSize;
			if (sizeChanged)
				rf |= RepaintFlags.Layout;
			ambient.Repaint(rf);
		}
	}

	/// <summary>Attributes of the legend box's entries: of a whole legend collection (series,
	/// axis labels ...) or of one item of it (index). Collections are listed in the order their
	/// attributes were first set; the others follow in the chart's order.</summary>
	public class LegendItemAttributesCollection : IRequiresAmbient
	{
		private IAmbient ambient;
		private readonly ArrayList keys = new ArrayList();
		private readonly Hashtable entries = new Hashtable();

		public LegendItemAttributesCollection(IAmbient ambient) { this.ambient = ambient; }
		protected LegendItemAttributesCollection() { }
		void IRequiresAmbient.SetAmbient(IAmbient ambient) { this.ambient = ambient; }

		// The attributes of a collection (index -1) or of one item, made when first asked for.
		public LegendItemAttributes this[ILegendBoxItemCollection items] { get { return Get(items, -1); } }
		public LegendItemAttributes this[ILegendBoxItemCollection items, int index] { get { return Get(items, index); } }
		private LegendItemAttributes Get(ILegendBoxItemCollection items, int index)
		{
			Hashtable perItem = (Hashtable)entries[items];
			if (perItem == null)
			{
				perItem = new Hashtable();
				entries[items] = perItem;
				keys.Add(items);
			}
			LegendItemAttributes attributes = (LegendItemAttributes)perItem[index];
			if (attributes == null)
			{
				attributes = new LegendItemAttributes();
				perItem[index] = attributes;
				if (ambient != null)
					ambient.Repaint(RepaintFlags.LegendBoxChanged | RepaintFlags.InvalidateChart);
			}
			return attributes;
		}

		public LegendItemAttributes Lookup(ILegendBoxItemCollection items) { return Lookup(items, -1); }
		public LegendItemAttributes Lookup(ILegendBoxItemCollection items, int index)
		{
			Hashtable perItem = (items == null) ? null : (Hashtable)entries[items];
			return (perItem == null) ? null : (LegendItemAttributes)perItem[index];
		}
		public System.Collections.IComparer GetComparer() { return new OrderComparer(this); }

		private sealed class OrderComparer : System.Collections.IComparer
		{
			private readonly LegendItemAttributesCollection owner;
			public OrderComparer(LegendItemAttributesCollection owner) { this.owner = owner; }
			private int Order(object items)
			{
				int position = owner.keys.IndexOf(items);
				if (position != -1)
					return position;
				ILegendItemCollection[] all = (owner.ambient != null) ? owner.ambient.LegendBoxItems : null;
				int chartOrder = (all == null) ? -1 : Array.IndexOf(all, items);
				return owner.keys.Count + ((chartOrder == -1) ? int.MaxValue / 2 : chartOrder);
			}
			public int Compare(object x, object y) { return Order(x).CompareTo(Order(y)); }
		}
	}

	/// <summary>The objects already read or written in one persistence pass, by their code, so a
	/// repeated object is stored once and read back as the same instance.</summary>
	public class ObjectTable
	{
		private readonly Hashtable objects = new Hashtable();

		public ObjectTable() { }
		public object Get(long value) { return objects[value]; }
		public void Set(Assembly assembly, long value) { objects[value] = assembly; }
		public void Set(Font font, long value) { objects[value] = font; }
		public void Set(Type type, long value) { objects[value] = type; }
		public void Set(object obj, long value) { objects[value] = obj; }
	}

	public class OffscreenGraphicsBuffer : GraphicsBuffer
	{
		public OffscreenGraphicsBuffer() { }
	}

	/// <summary>Per-pane position of the painter: side-by-side slot and cluster (depth) slot.</summary>
	public struct PaintMarkItem
	{
		public int side;
		public int cluster;
	}

	public class PercLabelInfo
	{
		public PercLabelInfo() { }
		public int m_nLabelCount;
		public ILabelCollection m_pLabel;
		public string m_sFormat;
		public StringBuilder m_sb;
		public Size m_szSizeLabel;
	}

	// A value held in CommandCollection's field (its Dispose reads reader.binaryReader before any Init).
	public struct PersistReader
	{
		public ResourceSet resourceSet;
		public MemoryStream memoryStream;
		public BinaryReader binaryReader;
	}

	/// <summary>Prints the chart: one page with the chart scaled into the page margins.</summary>
	public class Printer
	{
		private readonly Chart chart;
		private readonly PrintDocument document = new PrintDocument();

		public Printer(Chart chart)
		{
			this.chart = chart;
			document.PrintPage += PrintPage;
		}
		protected Printer() { }
		public void PageSetup()
		{
			using (PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.Document = document;
				dialog.ShowDialog(chart);
			}
		}
		public void Print() { document.Print(); }
		public void PrintDialog()
		{
			using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
			{
				dialog.Document = document;
				if (dialog.ShowDialog(chart) == DialogResult.OK)
					document.Print();
			}
		}
		public void PrintPreview()
		{
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = document;
				dialog.ShowDialog(chart);
			}
		}
		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			Size size = chart.ClientSize;
			if (size.Width <= 0 || size.Height <= 0)
				return;
			using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
			{
				chart.DrawToBitmap(bitmap, new Rectangle(Point.Empty, size));
				Rectangle page = e.MarginBounds;
				float scale = Math.Min((float)page.Width / size.Width, (float)page.Height / size.Height);
				e.Graphics.DrawImage(bitmap, page.X, page.Y, size.Width * scale, size.Height * scale);
			}
			e.HasMorePages = false;
		}
	}

	/// <summary>The sample data a chart shows until it gets data of its own: its size and style.
	/// The values themselves are made by the data (DataValues.RandomIfNeeded) and the cross-tab
	/// provider, which read Style.</summary>
	public class RandomData
	{
		private DataValues data;
		private int series;

		public RandomData(DataValues dataValues) { data = dataValues; }
		protected RandomData() { }
		// The number of sample series; changing it resizes the sample data (real data is kept).
		public int Series
		{
			get { return series; }
			set
			{
				series = value;
				if (data != null)
					data.ApplyRandomSize(value, 0, RandomFlags.None);
			}
		}
		public RandomDataStyles Style { get; set; }
		public void AttachData(DataValues dataValues) { data = dataValues; }
		// Makes new sample data (real data is kept).
		public void Update()
		{
			if (data != null)
				data.Randomize(RandomFlags.None);
		}
	}

	/// <summary>Real-time data: values go into a circular buffer of BufferSize points. In loop
	/// mode a point keeps its place and the newest value overwrites the oldest one; otherwise
	/// the oldest point (BufferHead) is shown first.</summary>
	public class RealTimeSettings
	{
		private DataValues data;
		private Line loopMarker;

		public RealTimeSettings(DataValues dataValues) { data = dataValues; }
		protected RealTimeSettings() { }
		public bool AddingValues { get; set; }
		public int BufferHead { get; set; }
		public int BufferSize { get; set; }
		public int DataOffset { get; set; }
		public int LabelOffset { get; set; }
		public RealTimeMode Mode { get; set; }
		// The line drawn at the loop's current position.
		public Line LoopMarker { get { if (loopMarker == null) loopMarker = new Line(); return loopMarker; } }
		// Empties the buffer (the data was cleared or resized).
		public void Reset()
		{
			BufferHead = 0;
			DataOffset = 0;
			LabelOffset = 0;
		}
		public void SetData(DataValues data) { this.data = data; }
		// The buffer index of a point counted from the first one added (DataOffset).
		public int GetBufferIndex(int point)
		{
			point -= DataOffset;
			return (BufferSize == 0) ? point : GetBufferIndex(point, Mode == RealTimeMode.Loop);
		}
		// The buffer index of the point-th point shown.
		public int GetBufferIndex(int point, bool loop)
		{
			if (BufferSize <= 0)
				return point;
			int index = loop ? point : BufferHead + point;
			index %= BufferSize;
			return (index < 0) ? index + BufferSize : index;
		}
	}

	/// <summary>IPersistBase over a registry key: each value is a registry value of the same name
	/// (numbers and colours as invariant text), elements are subkeys. ReadOnly reads, otherwise
	/// values are written.</summary>
	public class RegistryPersist : IPersistBase, IDisposable
	{
		private readonly RegistryKey root;
		private readonly string name;
		private RegistryKey key;
		private readonly Stack elements = new Stack();

		public RegistryPersist(RegistryKey root, string name)
		{
			this.root = root;
			this.name = name;
			Culture = CultureInfo.InvariantCulture;
		}
		public EventHandler CreateObjectDelegate { get; set; }
		public CultureInfo Culture { get; set; }
		public int FileContents { get; set; }
		public int FileVersion { get; set; }
		public PersFlags Flags { get; set; }
		private bool Reading { get { return (Flags & PersFlags.ReadOnly) != 0; } }

		public bool Start(object target, string name, PersFlags flags)
		{
			Flags = flags;
			string path = (name == null) ? this.name : this.name + "\\" + name;
			try
			{
				key = Reading ? root.OpenSubKey(path, false) : root.CreateSubKey(path);
			}
			catch (Exception)
			{
				key = null;
			}
			return key != null;
		}
		public bool CanSerialize(string name) { return !Reading || (key != null && key.GetValue(name) != null); }
		public bool OpenElement(string name)
		{
			RegistryKey sub = Reading ? key.OpenSubKey(name, false) : key.CreateSubKey(name);
			if (sub == null)
				return false;
			elements.Push(key);
			key = sub;
			return true;
		}
		public void CloseElement()
		{
			key.Close();
			key = (RegistryKey)elements.Pop();
		}

		// Reads the text of name (null when absent) or writes text.
		private string Text(string name, string text)
		{
			if (Reading)
			{
				object value = key.GetValue(name);
				return (value == null) ? null : Convert.ToString(value, Culture);
			}
			if (text == null)
				key.DeleteValue(name, false);
			else
				key.SetValue(name, text);
			return text;
		}
		private string ToText(IConvertible value) { return value.ToString(Culture); }

		public bool Serialize(string name, ref bool value, bool defaultValue)
		{
			string text = Text(name, ToText(value));
			if (Reading)
				value = (text == null) ? defaultValue : bool.Parse(text);
			return true;
		}
		public bool Serialize(string name, ref int value, int defaultValue)
		{
			string text = Text(name, ToText(value));
			if (Reading)
				value = (text == null) ? defaultValue : int.Parse(text, Culture);
			return true;
		}
		public bool Serialize(string name, ref short value, short defaultValue)
		{
			string text = Text(name, ToText(value));
			if (Reading)
				value = (text == null) ? defaultValue : short.Parse(text, Culture);
			return true;
		}
		public bool Serialize(string name, ref double value, double defaultValue)
		{
			string text = Text(name, value.ToString("R", Culture));
			if (Reading)
				value = (text == null) ? defaultValue : double.Parse(text, Culture);
			return true;
		}
		public bool Serialize(string name, ref float value, float defaultValue)
		{
			string text = Text(name, value.ToString("R", Culture));
			if (Reading)
				value = (text == null) ? defaultValue : float.Parse(text, Culture);
			return true;
		}
		public bool Serialize(string name, ref string value)
		{
			string text = Text(name, value);
			if (Reading && text != null)
				value = text;
			return text != null;
		}
		public bool Serialize(string name, ref Color value)
		{
			string text = Text(name, value.IsEmpty ? null : string.Format(Culture, "{0},{1},{2},{3}", value.A, value.R, value.G, value.B));
			if (Reading && text != null)
				value = AdornmentRenderer.ParseColor(text);
			return text != null;
		}
		public bool Serialize(string name, ref Point value)
		{
			string text = Text(name, string.Format(Culture, "{0},{1}", value.X, value.Y));
			if (Reading && text != null)
				value = AdornmentRenderer.ParsePoint(text);
			return text != null;
		}
		public bool Serialize(string name, ref Image value)
		{
			// Images are not kept in the registry.
			return false;
		}
		public bool Serialize(string name, ref Font value)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
			string text = Text(name, (value == null) ? null : converter.ConvertToString(null, Culture, value));
			if (Reading && text != null)
				value = (Font)converter.ConvertFromString(null, Culture, text);
			return text != null;
		}
		public Enum Serialize(string name, Enum value, Enum defaultValue)
		{
			string text = Text(name, value.ToString());
			if (!Reading)
				return value;
			return (text == null) ? defaultValue : (Enum)Enum.Parse(defaultValue.GetType(), text);
		}
		// Objects are kept as elements of their own.
		public object Serialize(string name, object value, string typeName, ObjFlags flags)
		{
			IPersistable persistable = value as IPersistable;
			if (persistable == null || !OpenElement(name))
				return value;
			persistable.Serialize(!Reading, this);
			CloseElement();
			return value;
		}
		public void Dispose()
		{
			while (elements.Count != 0)
				CloseElement();
			if (key != null)
				key.Close();
			key = null;
		}
	}

	/// <summary>Reads a dialog's resource entries the way the form designer names them:
	/// "&lt;control name&gt;.&lt;property&gt;", for the control chosen with SetCurrent. A missing
	/// entry reads as null.</summary>
	public class ResourceContext
	{
		private readonly ResourceSet resources;

		public ResourceContext(ResourceSet resourceSet, Type type) { resources = resourceSet; }
		protected ResourceContext() { }
		public string Name { get; set; }
		public object GetObject(string text) { return (resources == null) ? null : resources.GetObject(Name + "." + text); }
		public string GetString(string text) { return (resources == null) ? null : resources.GetString(Name + "." + text); }
		public void SetCurrent(string text) { Name = text; }
	}

	/// <summary>The chart's titles, each docked on one side of the chart.</summary>
	public class TitleCollection : RequiresAmbientCollection
	{
		public TitleCollection() : base(true, RepaintFlags.Title | RepaintFlags.Layout) { }
		protected override object NewItem() { return new TitleDockable(); }
		public TitleDockable this[int index] { get { return (TitleDockable)base[index]; } }
		public void Add(TitleDockable title)
		{
			base.Add(title);
			Repaint(RepaintFlags.Title | RepaintFlags.Layout);
		}
		public override void Clear()
		{
			base.Clear();
			Repaint(RepaintFlags.Title | RepaintFlags.Layout);
		}
		// The first title docked at dock that carries any of flags.
		internal Title FindDocked(DockArea dock, TitleFlags flags)
		{
			foreach (Title title in this)
			{
				if (title.Dock == dock && (title.Flags & flags) != 0)
					return title;
			}
			return null;
		}
		// Paints each title in detection mode and returns the first one under the hit point.
		internal IUIObject HitTest(MarkPainter painter, Rectangle[] areas)
		{
			Rectangle[] free = (Rectangle[])areas.Clone();
			foreach (Title title in this)
			{
				Rectangle parts = Rectangle.Empty;
				title.Paint(painter, free, ref parts, AdornmentRenderer.IsVerticalDock(title.Dock), HighlightState.Normal);
				if (painter.DetectCheck())
					return title;
			}
			return null;
		}
		// Paints the titles into the margins, each carving its size off its dock side.
		internal void Paint(MarkPainter painter, Rectangle[] margins)
		{
			foreach (Title title in this)
			{
				Rectangle parts = Rectangle.Empty;
				title.Paint(painter, margins, ref parts, AdornmentRenderer.IsVerticalDock(title.Dock), HighlightState.Normal);
			}
		}
	}

	/// <summary>A title docked around the chart.</summary>
	public class TitleDockable : Title
	{
		public TitleDockable() { }
		// Opens the in-place editor over the title.
		public void Edit() { StartEditing(); }
	}

	public class ValidationColumnInfo
	{
	}

	public interface AttributesCollectionBase
	{
		void UpdateText(int index, string text);
	}

	/// <summary>Steps and labels of an axis scale: numeric, date/time or custom steps.</summary>
	public interface AxisLayoutInfo
	{
		void AdjustLogRange(ref double min, ref double max);
		void CalculateStepSize(double range, ref double step, ref double minorStep);
		double ComputeFirstTick(double min, double max, double step, ref bool centered);
		double ComputeTickMark(double value, double max, out bool hasData, out bool isMajor, ref double dataValue);
		string FormatLabel(double value, ValueFormat format);
		bool UsesDataRange();
	}


	/// <summary>Base of Axis and AxisSection: the ambient they are attached to, their grids and
	/// text color. Paint, ReSample and GetViewRange (the axis' own drawing and range) are not
	/// written yet and throw.</summary>
	public class AxisSectionBase
	{
		private IAmbient ambient;
		private AxisGrids grids;
		private Color textColor;

		protected AxisSectionBase() { }
		protected AxisSectionBase(IAmbient ambient) { this.ambient = ambient; }

		protected internal IAmbient Ambient { get { return ambient; } }
		public AxisGrids Grids { get { if (grids == null) grids = new AxisGrids(); return grids; } }
		public Color TextColor { get { return textColor; } set { textColor = value; } }
		private int repaintDisable;
		// While non-zero, changes do not repaint (set while values are applied in bulk).
		internal int RepaintDisable { get { return repaintDisable; } set { repaintDisable = value; } }

		public virtual void SetAmbient(IAmbient ambient) { this.ambient = ambient; }
		public virtual object GetValue(UIValue value) { return null; }
		internal void Repaint(RepaintFlags flags)
		{
			if (repaintDisable == 0 && ambient != null)
				ambient.Repaint(flags);
		}
		internal void Repaint() { Repaint(RepaintFlags.InvalidateChart); }
		// No command of its own: the command goes on to the next handler.
		internal void ApplyDefaults(object sender, CommandsEventArgs e) { e.bContinue = true; }
		internal void SerializeSectionBase(IPersistBase persist)
		{
			persist.Serialize("TextColor", ref textColor);
			bool interlaced = Grids.Interlaced;
			persist.Serialize("Interlaced", ref interlaced, false);
			Grids.Interlaced = interlaced;
			Color interlacedColor = Grids.InterlacedColor;
			persist.Serialize("InterlacedColor", ref interlacedColor);
			Grids.InterlacedColor = interlacedColor;
		}
		// The pixel layout of an axis over the plot area (width x height), less the pane's
		// offsets at its two ends: a pane lays out its Y axes, the chart its X axes.
		internal void Paint(ScaleInfoBase scaleInfo, IGraphicsEx gx, int width, int height, int offsetFromMin, int offsetFromMax)
		{
			Axis axis = this as Axis;
			if (axis != null)
				axis.CalculateLayout(scaleInfo, gx, width, height, offsetFromMin, offsetFromMax);
		}
		internal void ReSample(ScaleInfoBase scaleInfo, IGraphicsEx gx, int width, int height, int offsetX, int offsetY)
		{
			Paint(scaleInfo, gx, width, height, offsetX, offsetY);
		}
		// The range the axis shows; scaled gives values (log axes undone) in ascending order.
		internal void GetViewRange(out double min, out double max, bool scaled)
		{
			min = max = 0;
			Axis axis = this as Axis;
			if (axis != null)
				axis.GetScaledRange(out min, out max, scaled);
		}
	}

	/// <summary>The major and minor grid lines of an axis and its interlaced bands.</summary>
	public sealed class AxisGrids
	{
		private GridLine major = new GridLine();
		private GridLine minor = new GridLine();
		private bool interlaced;
		private Color interlacedColor = Color.Empty;

		public GridLine Major { get { return major; } }
		public GridLine Minor { get { return minor; } }
		public bool Interlaced { get { return interlaced; } set { interlaced = value; } }
		public Color InterlacedColor { get { return interlacedColor; } set { interlacedColor = value; } }
		public bool ShouldSerializeInterlacedColor() { return !interlacedColor.IsEmpty; }
	}

	/// <summary>Base of the bars docked around the chart (ToolBar, LegendBox, DataGrid). The frame
	/// lays the visible bars out one after another, each taking its size off its dock side of the
	/// remaining rectangle; the bar then paints its client area there.</summary>
	public class DockableBar : IDisposable, IHitTest, IDockableBar, ITipSource, IRequiresFrameAmbient
	{
		private IAmbient ambient;
		private ElementColor elementColor;
		private IFrameAmbient frameAmbient;
		private DockableFrameCore frame;
		private DockArea dock;
		private bool visible;
		private bool defaultsApplied;

		protected DockableBar() { }
		protected DockableBar(ElementColor elementColor) { this.elementColor = elementColor; }

		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }
		// Bars answer the events they handle; the rest are ignored (0).
		protected virtual int OnBarEvent(BarEvent barEvent, object param) { return 0; }
		// Size the bar needs for its contents; the base bar has the fixed Width x Height.
		protected virtual Size GetCompactDisplaySizeAndLayout(IGraphicsEx gx, Rectangle r, out ContentLayout layout)
		{
			layout = ContentLayout.Center;
			return new Size(Width, Height);
		}
		protected virtual bool PaintClient(PaintBar paint, ref PaintInfo paintInfo) { return false; }
		protected virtual DockBorder DefaultDockBorder { get { return DockBorder.None; } }
		protected virtual DockArea DefaultDock { get { return DockArea.Top; } }
		protected virtual bool DefaultVisible { get { return false; } }

		// Dock, border and visibility start at the bar's defaults.
		private void EnsureDefaults()
		{
			if (defaultsApplied)
				return;
			defaultsApplied = true;
			dock = DefaultDock;
			visible = DefaultVisible;
			Border = DefaultDockBorder;
		}

		protected internal IAmbient Ambient { get { return ambient; } set { ambient = value; } }
		public bool AutoSize { get; set; }
		public DockBorder Border { get; set; }
		public Rectangle ClientRectangle { get; set; }
		public System.Windows.Forms.Control Control { get; set; }
		public Rectangle DisplayRectangleWithBorders { get; set; }
		public Rectangle DisplayRectangle { get; set; }
		public Rectangle PaintRectangle { get; set; }
		public DockArea Dock
		{
			get { EnsureDefaults(); return dock; }
			set { EnsureDefaults(); dock = value; RecalcFrameLayout(true); }
		}
		public int ExternalGap { get; set; }
		public BarFlags Flags { get; set; }
		public BarState State { get; set; }
		public bool IgnoreResize { get; set; }
		public int IgnoreLayout { get; set; }
		public bool IsVertical { get { return AdornmentRenderer.IsVerticalDock(Dock); } set { } }
		public bool IsHorizontal { get { return AdornmentRenderer.IsHorizontalDock(Dock); } set { } }
		public bool PlotAreaOnly { get; set; }
		public bool Visible
		{
			get { EnsureDefaults(); return visible; }
			set { EnsureDefaults(); if (visible != value) { visible = value; RecalcFrameLayout(true); } }
		}
		public bool Compact { get; set; }
		public int ZOrder { get; set; }
		public Color BackColor { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public TitleCollection Titles { get; set; }

		public bool ContainsPoint(int x, int y) { return DisplayRectangle.Contains(x, y); }
		// The bar's border is one pixel on the side facing the chart (DockBorder.Top) or none.
		public void DeflateByMargins(ref Rectangle r, bool inflate)
		{
			if (Border == DockBorder.None)
				return;
			int d = inflate ? 1 : -1;
			r.Inflate(d, d);
		}
		public void PaintInternal(IGraphicsEx gx, PaintBar paintBar)
		{
			PaintInfo paintInfo = default(PaintInfo);
			paintInfo.gx = gx;
			paintInfo.paintBar = paintBar;
			paintInfo.r = DisplayRectangle;
			paintInfo.rClient = ClientRectangle;
			PaintBackground(gx, DisplayRectangle);
			PaintClient(paintBar, ref paintInfo);
		}
		// Lays the whole frame out again (the bar's size or place changed).
		public void RecalcFrameLayout(bool paint)
		{
			if (IgnoreLayout != 0 || frameAmbient == null)
				return;
			frameAmbient.RecalcLayout();
			if (paint)
				frameAmbient.Repaint();
		}
		public void Repaint() { Repaint(DisplayRectangle); }
		public void Repaint(Rectangle r)
		{
			if (Control != null)
				Control.Invalidate(r);
			else if (frameAmbient != null)
				frameAmbient.Repaint();
		}
		public IGraphicsEx CreateGraphics()
		{
			if (Control != null)
				return new GraphicsEx(Control.CreateGraphics(), true);
			return AdornmentRenderer.GetIGraphicsEx(ambient);
		}
		public string GetId() { return GetType().Name; }
		public void PaintBackground(IGraphicsEx gx, Rectangle r)
		{
			Color color = BackColor;
			if (color.IsEmpty && frameAmbient != null)
				color = frameAmbient.GetElementColor(elementColor);
			if (color.IsEmpty || color.A == 0)
				return;
			using (SolidBrush brush = new SolidBrush(color))
				gx.FillRectangle(brush, r);
		}
		// Mouse hover tracking is per control; a bar painted on the chart has nothing to re-arm.
		public void ResetMouseEventArgs() { }
		public virtual IHitTestElement HitTest(int x, int y) { return null; }
		public IFrame Frame { get { return frame; } }
		public void AddToFrame(DockableFrameCore frame) { this.frame = frame; }
		int IDockableBar.BarEvent(BarEvent barEvent, object param) { return OnBarEvent(barEvent, param); }
		public bool Paint(PaintBar paintBar, ref PaintInfo paintInfo) { return PaintClient(paintBar, ref paintInfo); }
		// Laid out unless the layout leaves the bars out.
		public bool PaintTest(LayoutFlag flags) { return (flags & LayoutFlag.IgnoreBars) == 0; }
		// Painted unless the paint leaves the bars out.
		public bool PaintTest(PaintBar paintBar) { return (paintBar & PaintBar.NoBars) == 0; }
		// Takes the bar's size off its dock side of the remaining rectangle.
		public void RecalcLayout(BarLayoutEventArgs e)
		{
			ContentLayout layout;
			Size size = AutoSize || Width == 0 || Height == 0
				? GetCompactDisplaySizeAndLayout(e.m_gx, e.m_rect, out layout)
				: new Size(Width, Height);
			Rectangle r = e.m_rect;
			Rectangle bar;
			switch (Dock)
			{
				case DockArea.Top:
					bar = new Rectangle(r.X, r.Y, r.Width, size.Height);
					r.Y += size.Height + ExternalGap; r.Height -= size.Height + ExternalGap;
					break;
				case DockArea.Bottom:
					bar = new Rectangle(r.X, r.Bottom - size.Height, r.Width, size.Height);
					r.Height -= size.Height + ExternalGap;
					break;
				case DockArea.Left:
					bar = new Rectangle(r.X, r.Y, size.Width, r.Height);
					r.X += size.Width + ExternalGap; r.Width -= size.Width + ExternalGap;
					break;
				default:
					bar = new Rectangle(r.Right - size.Width, r.Y, size.Width, r.Height);
					r.Width -= size.Width + ExternalGap;
					break;
			}
			e.m_rect = r;
			DisplayRectangleWithBorders = bar;
			DisplayRectangle = bar;
			PaintRectangle = bar;
			Rectangle client = bar;
			DeflateByMargins(ref client, false);
			ClientRectangle = client;
			if (Control != null)
				Control.Bounds = bar;
		}
		public virtual string GetTip(Point point) { return null; }
		public virtual bool ToolTipsEnabled() { return false; }
		void IRequiresFrameAmbient.SetAmbient(IFrameAmbient frameAmbient)
		{
			this.frameAmbient = frameAmbient;
			if (ambient == null)
				ambient = frameAmbient as IAmbient;
		}
		public void Serialize(bool save, IPersistBase persist)
		{
			EnsureDefaults();
			dock = (DockArea)persist.Serialize("Dock", dock, DefaultDock);
			bool v = visible;
			persist.Serialize("Visible", ref v, DefaultVisible);
			visible = v;
			bool autoSize = AutoSize;
			persist.Serialize("AutoSize", ref autoSize, false);
			AutoSize = autoSize;
			Border = (DockBorder)persist.Serialize("Border", Border, DefaultDockBorder);
			int gap = ExternalGap;
			persist.Serialize("ExternalGap", ref gap, 0);
			ExternalGap = gap;
			int w = Width, h = Height;
			persist.Serialize("Width", ref w, 0);
			persist.Serialize("Height", ref h, 0);
			Width = w;
			Height = h;
		}
	}

	public interface HighlightOwner
	{
		void HighlightingHandler(object sender, HighlightEventArgs e);
	}

	/// <summary>The plot area margins in logical units (not System.Drawing.Printing.Margins).</summary>
	public class Margins
	{
		private int left, top, right, bottom;

		public Margins() { }
		public Margins(int left, int top, int right, int bottom)
		{
			this.left = left; this.top = top; this.right = right; this.bottom = bottom;
		}

		public int Left { get { return left; } set { left = value; } }
		public int Top { get { return top; } set { top = value; } }
		public int Right { get { return right; } set { right = value; } }
		public int Bottom { get { return bottom; } set { bottom = value; } }
		// Automatic margins (all four unset, -1) are worked out from the chart's contents.
		public bool Auto
		{
			get { return left < 0 && top < 0 && right < 0 && bottom < 0; }
			set { if (value) Reset(); }
		}
		public void Reset() { left = top = right = bottom = -1; }
	}

	/// <summary>Visual attributes of one point or of a set of points (base of ConditionalAttributes
	/// and SeriesAttributes). Each attribute is kept by its AttributeCode only once it is set; an
	/// unset attribute reads from the chart's global attributes.</summary>
	public class PointAttributes : IUIObject, IRequiresAmbient
	{
		private IAmbient ambient;
		private readonly Hashtable values = new Hashtable();
		private BorderAttributes border;
		private Line line;

		public PointAttributes() { }
		public PointAttributes(IAmbient ambient) { this.ambient = ambient; }

		protected internal IAmbient Ambient { get { return ambient; } }
		void IRequiresAmbient.SetAmbient(IAmbient ambient) { SetAmbient(ambient); }
		protected virtual void SetAmbient(IAmbient ambient) { this.ambient = ambient; }

		public Color Color { get { return GetColor(AttributeCode.Color); } set { SetAttribute(AttributeCode.Color, value); } }
		public Color AlternateColor { get { return GetColor(AttributeCode.AlternateColor); } set { SetAttribute(AttributeCode.AlternateColor, value); } }
		public Color TextColor { get { return GetColor(AttributeCode.PointLabels_TextColor); } set { SetAttribute(AttributeCode.PointLabels_TextColor, value); } }
		public BorderAttributes Border { get { if (border == null) border = new BorderAttributes(this); return border; } }
		// The line is a style object of its own; Apply copies what it holds.
		public Line Line { get { if (line == null) line = new Line(); return line; } }
		public short MarkerSize { get { return Get(AttributeCode.MarkerSize, (short)0); } set { SetAttribute(AttributeCode.MarkerSize, value); } }
		public MarkerShape MarkerShape { get { return Get(AttributeCode.MarkerShape, AttributesBase.MarkerShapeDefault); } set { SetAttribute(AttributeCode.MarkerShape, value); } }
		public int Point { get; set; }
		public int Series { get; set; }
		public string Text { get { return (string)GetAttribute(AttributeCode.Text, true); } set { SetAttribute(AttributeCode.Text, value); } }

		private Color GetColor(AttributeCode code)
		{
			object value = GetAttribute(code, true);
			return (value is Color) ? (Color)value : Color.Empty;
		}
		internal T Get<T>(AttributeCode code, T defaultValue)
		{
			object value = GetAttribute(code, true);
			return (value is T) ? (T)value : defaultValue;
		}
		internal bool IsSet(AttributeCode code) { return values.ContainsKey(code); }

		// Copies the attributes set here (and those of the border and line objects) into
		// attributes; false when there was nothing to copy.
		public bool Apply(AttributesBase attributes)
		{
			bool any = false;
			foreach (DictionaryEntry entry in values)
			{
				attributes.SetAttribute((AttributeCode)entry.Key, entry.Value);
				any = true;
			}
			if (line != null && line.Width > 0)
			{
				attributes.SetAttribute(AttributeCode.Line_Width, (short)line.Width);
				attributes.SetAttribute(AttributeCode.Line_Style, line.Style);
				if (!line.Color.IsEmpty)
					attributes.SetAttribute(AttributeCode.Color, line.Color);
				any = true;
			}
			return any;
		}
		// The value set here; with fallback an unset attribute comes from the global attributes.
		protected internal virtual object GetAttribute(AttributeCode code, bool fallback)
		{
			object value = values[code];
			if (value == null && fallback && ambient != null && ambient.GlobalAttributes != null)
				value = ambient.GlobalAttributes.GetAttribute(code);
			return value;
		}
		internal object GetAttribute(AttributeCode code, int series, int point, SeriesPointHitElement hit) { return GetAttribute(code, true); }
		protected internal virtual bool SetAttribute(AttributeCode attributeCode, object attributeValue)
		{
			values[attributeCode] = attributeValue;
			ApplyRepaintFlags(RepaintFlags.SetAttributes | RepaintFlags.InvalidateChart);
			return true;
		}
		public bool RemoveAttribute(AttributeCode code)
		{
			if (!values.ContainsKey(code))
				return false;
			values.Remove(code);
			ApplyRepaintFlags(RepaintFlags.SetAttributes | RepaintFlags.InvalidateChart);
			return true;
		}
		// Each set attribute is stored under its code's name; on load every code is looked for.
		public void SerializeAttributes(bool save, IPersistBase persist)
		{
			foreach (AttributeCode code in Enum.GetValues(typeof(AttributeCode)))
			{
				string name = code.ToString();
				if (save ? !values.ContainsKey(code) : !persist.CanSerialize(name))
					continue;
				object value = values[code];
				Type type = (value != null) ? value.GetType() : CodeType(code);
				if (type == null)
					continue;
				if (type == typeof(Color)) { Color c = (value is Color) ? (Color)value : Color.Empty; persist.Serialize(name, ref c); value = c; }
				else if (type == typeof(short)) { short v = (value is short) ? (short)value : (short)0; persist.Serialize(name, ref v, (short)0); value = v; }
				else if (type == typeof(bool)) { bool v = (value is bool) && (bool)value; persist.Serialize(name, ref v, false); value = v; }
				else if (type == typeof(string)) { string v = value as string; persist.Serialize(name, ref v); value = v; }
				else if (type == typeof(Font)) { Font v = value as Font; persist.Serialize(name, ref v); value = v; }
				else if (type == typeof(Point)) { Point v = (value is Point) ? (Point)value : System.Drawing.Point.Empty; persist.Serialize(name, ref v); value = v; }
				else if (type.IsEnum) { Enum d = (Enum)Enum.ToObject(type, 0); value = persist.Serialize(name, (Enum)(value ?? d), d); }
				else
					continue;
				if (!save)
					values[code] = value;
			}
		}
		// The type a code's value has in AttributesBase (null for object references).
		private static Type CodeType(AttributeCode code)
		{
			object sample = new AttributesBase().GetAttribute(code);
			return (sample == null || sample is Axis || sample is Link || sample is Image) ? null : sample.GetType();
		}
		internal void ApplyRepaintFlags(RepaintFlags flags)
		{
			if (ambient != null)
				ambient.Repaint(flags);
		}

		HitType IHitTestElement.HitType { get { return HitType.Point; } }
		object IHitTestElement.ContextData { get { return this; } }
		object IUIObject.GetValue(UIValue value) { return null; }
		string IUIObject.GetString(UIString what) { return Text; }
		bool IUIObject.MouseTrack(int x, int y) { return false; }
		// No menu of its own.
		int IUIObject.GetCommandMenu() { return -1; }
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool processed) { }
	}

	/// <summary>Border attributes of a series or point, kept as the owner's Border_* attributes.</summary>
	public sealed class BorderAttributes
	{
		private readonly PointAttributes owner;

		internal BorderAttributes(PointAttributes owner) { this.owner = owner; }
		public Color Color { get { return owner.Get(AttributeCode.Border_Color, Color.Empty); } set { owner.SetAttribute(AttributeCode.Border_Color, value); } }
		public int Width { get { return owner.Get(AttributeCode.Border_Width, (short)1); } set { owner.SetAttribute(AttributeCode.Border_Width, (short)value); } }
		public DashStyle Style { get { return owner.Get(AttributeCode.Border_Style, DashStyle.Solid); } set { owner.SetAttribute(AttributeCode.Border_Style, value); } }
		public BorderEffect Effect { get { return owner.Get(AttributeCode.Border_Effect, AttributesBase.BorderEffectDefault); } set { owner.SetAttribute(AttributeCode.Border_Effect, value); } }
		public bool Visible { get { return owner.Get(AttributeCode.Border_Visible, true); } set { owner.SetAttribute(AttributeCode.Border_Visible, value); } }
		public bool UseForLines { get { return owner.Get(AttributeCode.Border_UseForLines, false); } set { owner.SetAttribute(AttributeCode.Border_UseForLines, value); } }
		public bool BetweenSegments { get { return owner.Get(AttributeCode.Border_BetweenSegments, false); } set { owner.SetAttribute(AttributeCode.Border_BetweenSegments, value); } }
	}

	/// <summary>Point label attributes of a series, kept as the owner's PointLabels_* attributes.</summary>
	public sealed class PointLabelAttributes
	{
		private readonly PointAttributes owner;

		internal PointLabelAttributes(PointAttributes owner) { this.owner = owner; }
		public bool Visible { get { return owner.Get(AttributeCode.PointLabels_Visible, false); } set { owner.SetAttribute(AttributeCode.PointLabels_Visible, value); } }
	}

	/// <summary>Visual attributes of a series (base of GlobalAttributes), kept by AttributeCode.
	/// Gallery state (type, index, properties) is kept beside them.</summary>
	public class SeriesAttributes : PointAttributes, IDisposable, ILegendBoxItem, IRequiresIndex
	{
		private PointLabelAttributes pointLabels;
		private PointLabelOrganizer organizer;

		public virtual bool ShouldSerializeGallery() { return IsSet(AttributeCode.Gallery); }
		public virtual bool ShouldSerializeMarkerStep() { return IsSet(AttributeCode.MarkerStep); }
		public virtual bool ShouldSerializeBarShape() { return IsSet(AttributeCode.BarShape); }
		public virtual bool ShouldSerializeMarkerShape() { return IsSet(AttributeCode.MarkerShape); }
		public virtual bool ShouldSerializeMarkerSize() { return IsSet(AttributeCode.MarkerSize); }
		public virtual bool ShouldSerializePattern() { return IsSet(AttributeCode.Pattern); }
		public virtual bool ShouldSerializeFillMode() { return IsSet(AttributeCode.FillMode); }
		public virtual bool ShouldSerializeVolume() { return IsSet(AttributeCode.Volume); }
		public virtual bool ShouldSerializeAlternateColor() { return IsSet(AttributeCode.AlternateColor); }
		public virtual bool ShouldSerializeColor() { return IsSet(AttributeCode.Color); }
		public SeriesAttributes(IAmbient ambient, int value) : base(ambient) { Series = value; OriginalPosition = value; }
		public SeriesAttributes() { Series = -1; }
		public SeriesAttributes(Chart chart, int value) : this((IAmbient)chart, value) { }
		void IRequiresIndex.SetIndex(int index) { Series = index; }

		public AxisX AxisX { get { return (AxisX)GetAttribute(AxisXCode, true); } set { SetAttribute(AxisXCode, value); } }
		public AxisY AxisY { get { return (AxisY)GetAttribute(AxisYCode, true); } set { SetAttribute(AxisYCode, value); } }
		private const AttributeCode AxisXCode = AttributeCode.AxisX;
		private const AttributeCode AxisYCode = AttributeCode.AxisY;
		public BarShape BarShape { get { return Get(AttributeCode.BarShape, default(BarShape)); } set { SetAttribute(AttributeCode.BarShape, value); } }
		public FillMode FillMode { get { return Get(AttributeCode.FillMode, default(FillMode)); } set { SetAttribute(AttributeCode.FillMode, value); } }
		public Gallery Gallery { get { return Get(AttributeCode.Gallery, Gallery.Lines); } set { SetAttribute(AttributeCode.Gallery, value); } }
		public int GalleryIndex { get; set; }
		public IGalleryType GalleryType { get; set; }
		public IGalleryTypeEx GalleryTypeEx { get; set; }
		public int OriginalPosition { get; set; }
		public Pane Pane { get; set; }
		public HatchStyle Pattern { get { return Get(AttributeCode.Pattern, default(HatchStyle)); } set { SetAttribute(AttributeCode.Pattern, value); } }
		public PointLabelAttributes PointLabels { get { if (pointLabels == null) pointLabels = new PointLabelAttributes(this); return pointLabels; } }
		public PointLabelOrganizer PointLabelOrganizer { get { if (organizer == null) { organizer = new PointLabelOrganizer(); AmbientUtils.SetAmbient(organizer, Ambient); } return organizer; } }
		public bool Stacked { get { return Get(AttributeCode.Stacked, DravoTec.WinForms.Stacked.No) != DravoTec.WinForms.Stacked.No; } set { SetAttribute(AttributeCode.Stacked, value ? DravoTec.WinForms.Stacked.Normal : DravoTec.WinForms.Stacked.No); } }
		public int RequiredSeries { get; set; }
		public GalleryProp TypeProp { get; set; }
		public bool Visible { get { return Get(AttributeCode.Visible, true); } set { SetAttribute(AttributeCode.Visible, value); } }
		public short Volume { get { return Get(AttributeCode.Volume, (short)0); } set { SetAttribute(AttributeCode.Volume, value); } }

		// Moves this series to the end / the start of the series (drawing) order.
		public void BringToFront() { MoveTo(int.MaxValue); }
		public void SendToBack() { MoveTo(0); }
		private void MoveTo(int position)
		{
			Chart chart = Ambient as Chart;
			if (chart == null || Series < 0)
				return;
			int count = chart.Data.Series;
			position = Math.Min(position, count - 1);
			int[] order = new int[count];
			int n = 0;
			if (position == 0)
				order[n++] = Series;
			for (int i = 0; i < count; i++)
				if (i != Series)
					order[n++] = i;
			if (position != 0)
				order[n] = Series;
			((IDataEx)chart.Data).ReorderSeries(order);
			ApplyRepaintFlags(RepaintFlags.ResetOrder | RepaintFlags.InvalidateChart);
		}
		public void Dispose() { Dispose(true); }
		protected virtual void Dispose(bool disposing) { }
		// Called once the series is in its collection (it then has its ambient and index).
		public void FinishInitialization()
		{
			if (OriginalPosition < 0)
				OriginalPosition = Series;
		}
		// The number of series this series' gallery paints together.
		public int GetSeriesCount() { return (GalleryType != null) ? GalleryType.GetNumSeries(GalleryIndex) : 1; }
		// Multiple colours: every point of the series gets its own colour.
		public bool IsMultipleColors() { return Ambient != null && Ambient.GlobalAttributes != null && Ambient.GlobalAttributes.IsFlag(AttributesFlags.MultipleColors); }
		// The attribute for series/point: set on this series, else on the global attributes.
		internal object ResolveAttribute(AttributeCode code, int series, int point, GlobalAttributes global)
		{
			object value = GetAttribute(code, false);
			if (value == null && global != null && global != this)
				value = global.GetAttribute(code, false);
			return value;
		}
		// Activates a gallery for this series: its code, index among the gallery types and the type.
		internal void Set(Gallery gallery, int index, IGalleryType type, IGalleryTypeEx typeEx)
		{
			SetAttribute(AttributeCode.Gallery, gallery);
			GalleryIndex = index;
			GalleryType = type;
			GalleryTypeEx = typeEx;
			if (type != null)
			{
				TypeProp = type.GetProperties(index);
				RequiredSeries = type.GetNumSeries(index);
			}
		}
	}

	/// <summary>Read-only property descriptor of a given value type; derived classes supply GetValue.</summary>
	public abstract class TypedDescriptor : PropertyDescriptor
	{
		protected Type m_type;
		protected TypedDescriptor(string name, Type type) : base(name, null) { m_type = type; }
		public override Type ComponentType { get { return typeof(object); } }
		public override bool IsReadOnly { get { return true; } }
		public override Type PropertyType { get { return m_type; } }
		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override void SetValue(object component, object value) { throw new NotSupportedException(); }
		public override bool ShouldSerializeValue(object component) { return false; }
	}

	public interface IDelayTimer : IDisposable
	{
		int Interval {get; set;}
		void Start();
		void Stop(int interval, bool dispose);
	}

	public interface IConditionOwner
	{
		void ConditionChanged();
	}

	/// <summary>Names the axis a user action (scroll, zoom) applies to.</summary>
	public class AxisEventArgs : EventArgs
	{
		private Axis axis;

		public AxisEventArgs(Axis axis) { this.axis = axis; }
		public Axis Axis { get { return axis; } }
	}

	/// <summary>Lets a handler replace the text of an axis label.</summary>
	public class AxisLabelEventArgs : EventArgs
	{
		private Axis axis;
		private string text;
		private bool textChanged;

		public AxisLabelEventArgs(Axis axis, string text) { this.axis = axis; this.text = text; }
		public Axis Axis { get { return axis; } }
		public string Text { get { return text; } set { text = value; textChanged = true; } }
		public bool TextChanged { get { return textChanged; } }
	}

	/// <summary>Raised after the user changed the chart through its toolbar, menus or dialogs.</summary>
	public class ChangedByUserEventArgs : EventArgs
	{
		public ChangedByUserEventArgs() { }
	}

	/// <summary>A command about to be shown or run for a chart element; a handler can take it over.</summary>
	public class CommandUIEventArgs : EventArgs
	{
		private int command;
		private int subCommand;
		private IHitTestElement element;

		public CommandUIEventArgs(int command, IHitTestElement element) : this(command, 0, element) { }
		public CommandUIEventArgs(int command, int subCommand, IHitTestElement element)
		{
			this.command = command;
			this.subCommand = subCommand;
			this.element = element;
		}
		public int Command { get { return command; } }
		public int SubCommand { get { return subCommand; } }
		public IHitTestElement Element { get { return element; } }
		public bool Handled { get; set; }
	}

	/// <summary>Asks a handler which conditional attributes apply to a point.</summary>
	public class ConditionalAttributesEventArgs : EventArgs
	{
		private int series;
		private int point;

		public ConditionalAttributesEventArgs(int series, int point) { this.series = series; this.point = point; Attributes = -1; }
		public int Series { get { return series; } set { series = value; } }
		public int Point { get { return point; } set { point = value; } }
		public int Attributes { get; set; }
	}

	/// <summary>Lets a handler paint before or after the chart; Handled replaces the chart's own painting.</summary>
	public class CustomPaintEventArgs : EventArgs
	{
		private Graphics graphics;
		private int width;
		private int height;

		public CustomPaintEventArgs(Graphics graphics, int width, int height) { this.graphics = graphics; this.width = width; this.height = height; }
		public Graphics Graphics { get { return graphics; } }
		public int Width { get { return width; } }
		public int Height { get { return height; } }
		public bool Handled { get; set; }
	}

	/// <summary>Lets a handler replace the tooltip text of a chart element.</summary>
	public class GetTipEventArgs : EventArgs
	{
		private IUIObject element;

		public GetTipEventArgs(IUIObject element, string text) { this.element = element; Text = text; }
		public object Object { get { return element != null ? element.ContextData : null; } }
		public string Text { get; set; }
	}

	public class HitTestEventArgs : EventArgs
	{
		private IHitTestElement hitElement;

		public HitTestEventArgs(IHitTestElement hitElement) { this.hitElement = hitElement; }
		public HitTestEventArgs(MouseEventArgs mouseArgs, Control control, IHitTestElement hitElement) { this.hitElement = hitElement; }
		public bool Handled { get; set; }
		public object Object { get { return hitElement != null ? hitElement.ContextData : null; } }
	}

	/// <summary>Lets a handler paint a point's marker; Handled skips the chart's own marker.</summary>
	public class PaintMarkerEventArgs : EventArgs
	{
		private Graphics graphics;
		private int series;
		private int point;
		private Point location;

		public PaintMarkerEventArgs(Graphics graphics, int series, int point, Point location)
		{
			this.graphics = graphics; this.series = series; this.point = point; this.location = location;
		}
		public Graphics Graphics { get { return graphics; } }
		public int Series { get { return series; } }
		public int Point { get { return point; } }
		public Point Location { get { return location; } }
		public bool Handled { get; set; }
	}

	/// <summary>Lets a handler replace the label text of a point.</summary>
	public class PointLabelEventArgs : EventArgs
	{
		private int series;
		private int point;
		private Axis axis;
		private string text;
		private bool textChanged;

		public PointLabelEventArgs(string text, int series, int point, Axis axis) { this.text = text; this.series = series; this.point = point; this.axis = axis; }
		public int Series { get { return series; } }
		public int Point { get { return point; } }
		public Axis Axis { get { return axis; } }
		public string Text { get { return text; } set { text = value; textChanged = true; } }
		public bool TextChanged { get { return textChanged; } }
		public bool Handled { get; set; }
	}

	/// <summary>Names the chart element whose link is about to be followed.</summary>
	public class ProcessUrlEventArgs : EventArgs
	{
		private IUIObject element;

		public ProcessUrlEventArgs(IUIObject element) { this.element = element; }
		public object Object { get { return element != null ? element.ContextData : null; } }
	}

	/// <summary>The rectangle the user is zooming to; Handled cancels the chart's own zoom.</summary>
	public class UserZoomingEventArgs : EventArgs
	{
		private int x1, y1, x2, y2;

		public UserZoomingEventArgs(int x1, int y1, int x2, int y2) { this.x1 = x1; this.y1 = y1; this.x2 = x2; this.y2 = y2; }
		public int X1 { get { return x1; } }
		public int Y1 { get { return y1; } }
		public int X2 { get { return x2; } }
		public int Y2 { get { return y2; } }
		public bool Handled { get; set; }
	}

	public delegate void AxisEventHandler(object sender, AxisEventArgs e);

	public delegate void AxisLabelEventHandler(object sender, AxisLabelEventArgs e);

	public delegate void ChangedByUserEventHandler(object sender, ChangedByUserEventArgs e);

	public delegate void CommandEventHandler(object sender, CommandsEventArgs e);

	public delegate void CommandUIEventHandler(object sender, CommandUIEventArgs e);

	public delegate double CompactFormulaHandler(IDataArray data, int series, int first, int last);

	public delegate void ConditionalAttributesEventHandler(object sender, ConditionalAttributesEventArgs e);

	public delegate void CustomPaintEventHandler(object sender, CustomPaintEventArgs e);

	public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);

	public delegate void DrawItemCmdEventHandler(object sender, DrawItemCmdEventArgs e);

	public delegate void GetTipEventHandler(object sender, GetTipEventArgs e);

	public delegate void HighlightEventHandler(object sender, HighlightEventArgs e);

	public delegate void HighlightingEventHandler(object sender, HighlightingEventArgs e);

	public delegate void HitTestEventHandler(object sender, HitTestEventArgs e);

	public delegate void MeasureItemCmdEventHandler(object sender, MeasureItemCmdEventArgs e);

	public delegate void PaintMarkerEventHandler(object sender, PaintMarkerEventArgs e);

	public delegate void PointLabelEventHandler(object sender, PointLabelEventArgs e);

	public delegate void ProcessUrlEventHandler(object sender, ProcessUrlEventArgs e);

	public delegate void RenderItemCmdEventHandler(object sender, RenderItemCmdEventArgs e);

	public delegate void UserZoomingEventHandler(object sender, UserZoomingEventArgs e);

	public enum AxesStyle
	{
		FlatFrame = 0,
		Frame3D = 1,
		Math = 2,
		None = 3,
	}

	public enum AxisPosition
	{
		Far = 0,
		Near = 1,
	}

	public enum BarShape
	{
		Cone = 0,
		Cylinder = 1,
		Pyramid = 2,
		Rectangle = 3,
		Square = 4,
	}

	public enum BorderEffect
	{
		Dark = 0,
		None = 1,
		Opposite = 2,
		Raised = 3,
		Shadow = 4,
	}

	public enum CommandAvailability
	{
		AxesRoutines = 0,
	}

	public enum CommandEventNotify
	{
		Click = 0,
		Count = 1,
		Execute = 2,
		GetCount = 3,
		GetSize = 4,
		Size = 5,
	}

	public enum CommandId
	{
		Antialiasing = 0,
		AxesNone = 1,
		AxesOptionsDialog = 2,
		Axis2Levels = 3,
		AxisGrid = 4,
		AxisInterlaced = 5,
		AxisOrder = 6,
		AxisShowLabels = 7,
		AxisVertical = 8,
		AxisVisible = 9,
		AxisX2Levels = 10,
		AxisXGrid = 11,
		AxisXInterlaced = 12,
		AxisXShowLabels = 13,
		AxisXVertical = 14,
		AxisXVisible = 15,
		BringSeriesToFront = 16,
		Cluster = 17,
		Color = 18,
		ColorCombo = 19,
		ColorSelector = 20,
		CompactDay = 21,
		CompactMonth = 22,
		CompactNone = 23,
		CompactQuarter = 24,
		CompactYear = 25,
		ContextMenuAxis = 26,
		DataGrid = 27,
		EditTitle = 28,
		ExportBitmap = 29,
		ExportData = 30,
		ExportFile = 31,
		ExportMetafile = 32,
		FillModeSolid = 33,
		FirstPredefined = 34,
		Font = 35,
		Gallery = 36,
		LastPredefined = 37,
		LegendBox = 38,
		Line = 39,
		LoadPersonalized = 40,
		MenuBar = 41,
		Options = 42,
		PageSetup = 43,
		PaletteSelector = 44,
		PointLabels = 45,
		Print = 46,
		PrintDialog = 47,
		PrintPreview = 48,
		RestoreDefaults = 49,
		Rotate = 50,
		RotateX = 51,
		RotateY = 52,
		SavePersonalized = 53,
		SendSeriesToBack = 54,
		Show3D = 55,
		StackedNo = 56,
		TextColor = 57,
		ToolBar = 58,
		ToolLeft = 59,
		ToolTop = 60,
		View3D = 61,
		Zoom = 62,
		Zoom100 = 63,
		Zoom150 = 64,
		Zoom200 = 65,
		Zoom400 = 66,
	}

	public enum ContentLayout
	{
		Center = 0,
		Spread = 1,
	}

	/// <summary>A grid line drawn at a given value of an axis; not written yet (its members throw).</summary>
	/// <summary>A line across the plot area at a value of its axis.</summary>
	public class CustomGridLine : IUIObject
	{
		private CustomGridLineHighlight highlight;
		public CustomGridLine() { Width = 1; Style = DashStyle.Solid; }
		public CustomGridLine(double value) : this() { Value = value; }
		public Axis Axis { get; set; }
		public double Value { get; set; }
		public Color Color { get; set; }
		public int Width { get; set; }
		public DashStyle Style { get; set; }
		public string Text { get; set; }
		// Drawn over the marks instead of behind them.
		public bool FrontOfData { get; set; }
		public CustomGridLineHighlight Highlight { get { if (highlight == null) highlight = new CustomGridLineHighlight(); return highlight; } }
		HitType IHitTestElement.HitType { get { return HitType.UIObject; } }
		object IHitTestElement.ContextData { get { return this; } }
		object IUIObject.GetValue(UIValue value) { return (value == UIValue.Y) ? (object)Value : null; }
		string IUIObject.GetString(UIString what) { return (what == UIString.Text || what == UIString.LabelText || what == UIString.ToolTip) ? Text : null; }
		bool IUIObject.MouseTrack(int mx, int my) { return false; }
		int IUIObject.GetCommandMenu() { return -1; }
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool processed) { }
	}

	/// <summary>How a custom grid line takes part in highlighting.</summary>
	public sealed class CustomGridLineHighlight
	{
		public HighlightCondition Condition { get; set; }
		public int Series { get; set; }
	}

	public enum DataElement
	{
		IniValue = 0,
		XValue = 1,
		YValue = 2,
	}

	public enum DataGridHighlightStyle
	{
		Auto = 0,
		Marker = 1,
		None = 2,
		Series = 3,
	}

	public enum DockArea
	{
		Bottom = 0,
		Left = 1,
		Right = 2,
		Top = 3,
	}

	public enum DockBorder
	{
		None = 0,
		Top = 1,
	}

	public enum ExplodingMode
	{
		All = 0,
		First = 1,
		Last = 2,
		None = 3,
	}

	/// <summary>What an extension declares about itself.</summary>
	public class ExtensionInfo
	{
		[Flags]
		public enum Flag
		{
			None = 0,
			NoDesignTimeSerializeSeries = 0x1,
		}

		public Flag Flags { get; set; }
	}

	public enum ExtensionKind
	{
		Keyboard = 0,
		MouseHandler = 1,
		Paint = 2,
	}

	public enum FieldUsage
	{
		ColumnHeading = 0,
		Default = 1,
		FromValue = 2,
		KeyLabel = 3,
		Label = 4,
		RowHeading = 5,
		Value = 6,
		XValue = 7,
	}

	public enum FillMode
	{
		Solid = 0,
		Pattern = 1,
		Gradient = 2,
		Monochrome = 3,
	}

	public enum Gallery
	{
		Bar = 0,
		Contour = 1,
		Cube = 2,
		Curve = 3,
		CurveArea = 4,
		Doughnut = 5,
		Gantt = 6,
		Lines = 7,
		Pie = 8,
		Scatter = 9,
		Step = 10,
		Surface = 11,
		Area = 12,
		Bubble = 13,
		Candlestick = 14,
		HighLowClose = 15,
		None = 16,
		OpenHighLowClose = 17,
		Pareto = 18,
		Pyramid = 19,
		Radar = 20,
	}

	public enum GalleryAttribute
	{
		DesignObject = 0,
		DesignString = 1,
		DynamicSeries = 2,
		DynamicSeriesOnMainGallery = 3,
		Highlight = 4,
		InfoString = 5,
		NumSeriesPaint = 6,
		NumTypes = 7,
		PreparingData = 8,
		Reset = 9,
	}

	public enum GlyphImage
	{
		Arrow = 0,
		Check = 1,
	}

	public enum HighlightCondition
	{
		GreaterThan = 0,
		LessThan = 1,
		PointIndex = 2,
		PointValue = 3,
	}

	public enum HighlightEvent
	{
		Url = 0,
	}

	public enum HighlightSpeed
	{
		Normal = 0,
	}

	public enum HighlightState
	{
		Always = 0,
		Dimmed = 1,
		Highlighted = 2,
		Never = 3,
		Normal = 4,
	}

	public enum HitType
	{
		Axis = 0,
		AxisItemText = 1,
		Between = 2,
		Command = 3,
		Empty = 4,
		LegendItem = 5,
		None = 6,
		Pane = 7,
		Point = 8,
		Scroll = 9,
		Title = 10,
		ToolBar = 11,
		UIObject = 12,
		XAxis = 13,
		Zoom = 14,
	}

	public enum Interlaced
	{
		Horizontal = 0,
		None = 1,
		Vertical = 2,
	}

	public enum LayoutClientState
	{
		Layout = 0,
		LayoutPaint = 1,
		PreLayout = 2,
		PreLayoutPaint = 3,
	}

	public class LegendItemAttributes
	{
		public LegendItemAttributes() { Visible = true; }
		public FontStyle FontStyle { get; set; }
		public bool Inverted { get; set; }
		public Color TextColor { get; set; }
		public bool Visible { get; set; }
	}

	public enum MarkerShape
	{
		Circle = 0,
		Cross = 1,
		Diamond = 2,
		HorizontalLine = 3,
		InvertedTriangle = 4,
		Many = 5,
		Marble = 6,
		None = 7,
		Picture = 8,
		Rect = 9,
		Triangle = 10,
		VerticalLine = 11,
		X = 12,
	}

	public enum PaintScheme
	{
		Flat = 0,
		Office = 1,
	}

	public class ProductNameAttribute
	{
		public string Text { get; set; }
	}

	public enum RandomFlags
	{
		None = 0,
	}

	public enum RealTimeMode
	{
		Loop = 0,
	}

	public enum RedrawKind
	{
		ScrollArea = 0,
	}

	public enum Shadow
	{
		Fixed = 0,
		None = 1,
	}

	public enum Stacked
	{
		No = 0,
		Normal = 1,
		Stacked100 = 2,
	}

	public enum TickMark
	{
		Inside = 0,
		None = 1,
		Outside = 2,
	}

	/// <summary>Context menu ids of the chart's elements (the command table's menu numbers).</summary>
	public static class UIMenu
	{
		public const int DataGrid = 0;
	}

	public enum UIValue
	{
		BackColor = 0,
		Background = 1,
		Color = 2,
		Color1 = 3,
		Color2 = 4,
		CsvHandler = 5,
		HighlightPoint = 6,
		HighlightSeries = 7,
		HintString = 8,
		Link = 9,
		SelectColor = 10,
		TextColor = 11,
		URL = 12,
		Y = 13,
	}

	public enum UsedMargins
	{
		Bottom = 0,
		Left = 1,
		Right = 2,
		Top = 3,
	}

	[Flags]
	public enum ACCUMFLAG
	{
		Accumulate = 0x1,
		None = 0,
		PerSeries = 0x2,
		PerValue = 0x4,
		ReplacePercentage = 0x8,
	}


	[Flags]
	public enum AllowChanges
	{
		AllowDrag = 0x1,
		AxisScale = 0x2,
		AxisStep = 0x4,
		Clipboard = 0x8,
		Fonts = 0x10,
		Gallery = 0x20,
		LogarithmicScale = 0x40,
		Print = 0x80,
		ResizePanes = 0x100,
		Rotate = 0x200,
		SeriesGallery = 0x400,
		Titles = 0x800,
		View3D = 0x1000,
		All = 0x2000,
		Default = 0x4000,
	}

	[Flags]
	public enum AxisFlags
	{
		NonLinear = 0x1,
		None = 0,
		PointAttr = 0x2,
	}

	[Flags]
	public enum AxisStyles
	{
		None = 0,
		AllowHalf = 0x1,
		Notify = 0x2,
		Staggered = 0x4,
		AutoCenter = 0x8,
		AutoFirstLabel = 0x10,
		AutoLabelLayout = 0x20,
		Hide = 0x40,
		AutoMinorStep = 0x80,
		BreakZero = 0x100,
		Centered = 0x200,
		Default = 0x400,
		DetectArea = 0x800,
		AutoScale = 0x1000,
		ForceZero = 0x2000,
		FixRightAligned = 0x4000,
		GridFront = 0x8000,
		HideText = 0x10000,
		HighlightValues = 0x20000,
		Inverted = 0x40000,
		IgnoreLabels = 0x80000,
		LeftAligned = 0x100000,
		LongTick = 0x200000,
		NotClipped = 0x400000,
		RotateText = 0x800000,
		RoundStep = 0x1000000,
		Show2Levels = 0x2000000,
		ShowEnds = 0x4000000,
		ShowIntermediateLogLabels = 0x8000000,
		SingleLine = 0x10000000,
		SkipLabels = 0x20000000,
	}

	[Flags]
	public enum BarFlags
	{
		AdornmentGrabber = 0x1,
		InteractiveOnly = 0x2,
		PaintBackground = 0x4,
		Resizeable = 0x8,
		SupportTitles = 0x10,
	}

	[Flags]
	public enum ChartOperation
	{
		Adornments = 0x1,
		AxisScale = 0x2,
		AxisSections = 0x4,
		Commands = 0x8,
		ConditionalAttributes = 0x10,
		Data = 0x20,
		DataSource = 0x40,
		Extensions = 0x80,
		Labels = 0x100,
		Panes = 0x200,
		PointAttributes = 0x400,
		SeriesAttributes = 0x800,
		Titles = 0x1000,
		Tools = 0x2000,
	}

	[Flags]
	public enum ChartStyles
	{
		AllowScroll = 0x1,
		CacheImage = 0x2,
		Default = 0x4,
		DoubleBuffer = 0x8,
		FastLegends = 0x10,
		GetTipDrag = 0x20,
		HideZLabels = 0x40,
		NoLegInvalidate = 0x80,
		NoTextSmoothing = 0x100,
		Monochrome = 0x200,
		OnlyChart = 0x400,
		PaintMarker = 0x800,
		PaintNoChart = 0x1000,
		ScrollBars = 0x2000,
		Crosshairs = 0x10000,
		ToolTips = 0x20000,
		MenusOnDemand = 0x40000,
	}

	[Flags]
	public enum CommandPaintFlags
	{
		Combo = 0x1,
		ComboEdit = 0x2,
		ExtraCommon = 0x4,
		ForceDisabled = 0x8,
		ForceOwnerDraw = 0x10,
		Horz = 0x20,
		IndentText = 0x40,
		List = 0x80,
		MenuBar = 0x100,
		MenuFixes = 0x200,
		NoCheck = 0x400,
		NoImage = 0x800,
		NoListSel = 0x1000,
		NoSelector = 0x2000,
		Text = 0x4000,
		Toolbar = 0x8000,
	}

	[Flags]
	public enum CommandPaintStyle
	{
		Office = 0x1,
	}

	[Flags]
	public enum CommandStates
	{
		Changed = 0x1,
		Checked = 0x2,
		Default = 0x4,
		Dirty = 0x8,
		Disabled = 0x10,
		DropDown = 0x20,
		HasChildItems = 0x40,
		HasParent = 0x80,
		Invisible = 0x100,
		None = 0,
		SubCommand = 0x200,
		Press = 0x400,
	}

	[Flags]
	public enum CommandStyles
	{
		ChildImage = 0x1,
		Group = 0x2,
		GroupHead = 0x4,
		None = 0,
		OwnerDraw = 0x8,
		PreferImage = 0x10,
		Selector = 0x20,
		SelectorChild = 0x40,
		ShowTextOnly = 0x80,
		SmartList = 0x100,
		TextOnly = 0x200,
		Transposed = 0x400,
		TwoState = 0x800,
		VirtualList = 0x1000,
	}

	[Flags]
	public enum DataProviderFlags
	{
		ChangedEvent = 0x1,
		ColumnNames = 0x2,
		DelayReadToBind = 0x4,
		IsTypedDataContext = 0x8,
		None = 0,
		Random = 0x10,
		RequiredDataSize = 0x20,
	}

	[Flags]
	public enum DataSourceStyles
	{
		KeepLabels = 0x1,
		KeepScale = 0x2,
		KeepSeriesLegend = 0x4,
		RewindBeforeReading = 0x8,
		Transpose = 0x10,
	}

	[Flags]
	public enum DrawItemCmdState
	{
		ComboBoxEdit = 0x1,
		Default = 0x2,
		Disabled = 0x4,
		Selected = 0x8,
		Toolbar = 0x10,
	}

	[Flags]
	public enum GalleryAttrFlag
	{
		IniData = 0x1,
		XData = 0x2,
	}

	[Flags]
	public enum GraphicsExCaps
	{
		Curves = 0x1,
		Paths = 0x2,
	}

	[Flags]
	public enum HiliteFlags
	{
		None = 0,
		Off = 0x1,
		On = 0x2,
		Pushed = 0x4,
	}

	[Flags]
	public enum LegendBoxStyles
	{
		HidePartial = 0x1,
		NoColor = 0x2,
		RightAlign = 0x4,
		ShowMenu = 0x8,
		Wordbreak = 0x10,
	}

	[Flags]
	public enum LegendDirtyFlags
	{
		Layout2 = 0x1,
		Refresh2 = 0x2,
	}

	[Flags]
	public enum LicenseTypes
	{
		Expired = 0x1,
		Invalid = 0x2,
		Trial = 0x4,
	}

	[Flags]
	public enum MultiFlag : long
	{
		AxisX = 0x1L,
		AxisY = 0x2L,
		BkColor = 0x4L,
		Border = 0x8L,
		BorderColor = 0x10L,
		BorderEffect = 0x20L,
		BorderStyle = 0x40L,
		BorderWidth = 0x80L,
		Color = 0x100L,
		CylSides = 0x200L,
		FillMode = 0x400L,
		Gallery = 0x800L,
		InternalBorder = 0x1000L,
		LineCap = 0x2000L,
		Link = 0x4000L,
		MarkerFont = 0x8000L,
		MarkerShape = 0x10000L,
		MarkerSize = 0x20000L,
		MarkerStep = 0x40000L,
		None = 0,
		Pattern = 0x80000L,
		Picture = 0x100000L,
		PointLabelAlignment = 0x200000L,
		PointLabelAngle = 0x400000L,
		PointLabelBackColor = 0x800000L,
		PointLabelBorderColor = 0x1000000L,
		PointLabelBorderWidth = 0x2000000L,
		PointLabelFont = 0x4000000L,
		PointLabelTextColor = 0x8000000L,
		PointLabels = 0x10000000L,
		SeparateSlice = 0x20000000L,
		Show3D = 0x40000000L,
		Stacked = 0x80000000L,
		Tag = 0x100000000L,
		Text = 0x200000000L,
		Visible = 0x400000000L,
		Volume = 0x800000000L,
	}

	[Flags]
	public enum Outside
	{
		Down = 0x1,
		Horizontal = 0x2,
		Left = 0x4,
		None = 0,
		Right = 0x8,
		Up = 0x10,
		Vertical = 0x20,
	}

	[Flags]
	public enum PaintBar
	{
		Adornments = 0x1,
		All = 0x2,
		Background = 0x4,
		Client = 0x8,
		Default = 0x10,
		Export = 0x20,
		Generating = 0x40,
		ImageBackground = 0x80,
		ImageLayout = 0x100,
		IsBarOwner = 0x200,
		IsPaintThrough = 0x400,
		NoBars = 0x800,
		NoWallpaper = 0x1000,
		PaintAdornmentBack = 0x2000,
		PaintBarContent = 0x4000,
		PaintThrough = 0x8000,
		PaintTransparentSurfaces = 0x10000,
		Print = 0x20000,
		PrintBorders = 0x40000,
		PrintClient = 0x80000,
		Rectangle = 0x100000,
		Smooth = 0x200000,
		Stairs = 0x400000,
		UseClientDC = 0x800000,
		UsePaintBufferDC = 0x1000000,
		VirtualPaint = 0x2000000,
		MetafileBalloon = 0x4000000,
		MetafileSequence = 0x8000000,
		Border = 0x10000000,
		Inside = 0x20000000,
	}

	[Flags]
	public enum PaintMarkFlags
	{
		HighlightMarker = 0x1,
		HighlightPoint = 0x2,
		HighlightSeries = 0x4,
		InBetween = 0x8,
		NewBrush = 0x10,
		NewPen = 0x20,
		NoHighlightAttr = 0x40,
		UseXData = 0x80,
	}


	[Flags]
	public enum PersonalizationFlags
	{
		AutoLoad = 0x1,
		AutoSave = 0x2,
		Default = 0x4,
		EnableRestore = 0x8,
		Enabled = 0x10,
	}

	[Flags]
	public enum ProtectionLevel
	{
		Default = 0x1,
		KeepAlways = 0x2,
		KeepWhenExpired = 0x4,
		None = 0,
	}

	[Flags]
	public enum RadarOptions
	{
		ShowLines = 0x1,
		FillArea = 0x2,
		Circular = 0x4,
		Closed = 0x8,
		Shadows = 0x10,
		ClockwiseWithDirection = 0x20,
		Default = 0x40,
	}

	[Flags]
	public enum RandomDataStyles
	{
		FromValues = 0x1,
		Labels = 0x2,
		NegativeValues = 0x4,
		XValues = 0x8,
	}


	[Flags]
	public enum TitleFlags
	{
		None = 0,
		PlotAreaOnly = 0x1,
		Default = 0x2,
		FixedDock = 0x4,
		Floating = 0x8,
		RichText = 0x10,
		Hidden = 0x20,
		HiddenHorizontal = 0x40,
		Added = 0x80,
		HostElement = 0x100,
		PaintPending = 0x200,
		Painted = 0x400,
		StartPosFixed = 0x800,
		d = 0x1000,
	}

	[Flags]
	public enum ToolBarState
	{
		Dirty2 = 0x1,
		HideRequested = 0x2,
		MenuOpen = 0x4,
		NoImages = 0x8,
		Suspended = 0x10,
		Vertical2 = 0x20,
	}

	[Flags]
	public enum ValueFlags
	{
		Numeric = 0x1,
		Quoted = 0x2,
		Text2 = 0x4,
	}

	public interface IAmbient : IFrameAmbient, ILinkHost
	{
		void SetFocus();
		CultureInfo Culture { get; }
		bool DesignMode { get; }
		bool HasEvent { get; }
		bool HasExtensions { get; }
		AttributesBase GlobalAttributes { get; }
		IHighlightManager HighlightManager { get; }
		ILegendItemCollection[] LegendBoxItems { get; }
		bool RightToLeft { get; }
		ScaleInfoBase ScaleInfo { get; }
		void AfterUserChange();
		ICommand GetCommand(CommandId id);
		Color GetDefaultSeriesColor(int series);
		Color GetPaletteColor(int index);
		void GetSeriesAxes(int series, out AxisX axisX, out AxisY axisY);
		string GetStringFromTable(string key);
		bool IsSeriesVisible(int series);
		void PrepareGraphics(IGraphicsEx gx);
		void ReloadLegendBox();
		void Repaint(RepaintFlags flags);
		void ReplaceAxis(Axis oldAxis, Axis newAxis);
		bool ShowPropertiesDialog(object context, int pageNumber);
		void UpdateScaleInfo(IGraphicsEx gx, bool printing, Rectangle bounds);
	}

	public interface IAssignDataProvider
	{
		IDataProvider DataProvider {set;}
	}

	public interface IBackgroundAdornment : IAdornment
	{
	}

	public interface IBorderAdornment : IAdornment
	{
	}

	public interface IChartBase
	{
		void OnMouseClick(HitTestEventArgs e);
		void OnMouseDoubleClick(HitTestEventArgs e);
		void OnMouseDown(HitTestEventArgs e);
		void OnMouseMove(HitTestEventArgs e);
		void OnMouseUp(HitTestEventArgs e);
	}

	public interface ICollectionEditable
	{
		void EndEdit();
	}

	public interface ICollectionOwner
	{
		void SetCollection(AttributesCollectionBase collection);
		string Text { get; set; }
	}

	public interface IDataEx : IData
	{
		IDataEx CompactedData {get;}
		void AdjustSize(IDataArrayEx array, int series, int point);
		void FitNewValue(int serie, int point, bool xValue, double value);
		void RandomIfNeeded(RandomFlags randomFlags);
		void ReorderSeries(int[] order);
		void ShiftData(int series);
		int Points { get; set; }
		int Series { get; set; }
		IDataArray X { get; }
		IDataArray Y { get; }
		IDataArray YFrom { get; }
		void Clear();
		bool CommitChanges();
	}

	public interface IDataProviderEx : IDataProvider
	{
		IDataProvider DataProvider {get;}
		FieldMapCollection TransformFieldMap(FieldMapCollection fieldMap);
		FieldUsage CurrentFieldUsage {get; set;}
		PropertyDescriptorCollection PostColumnItems();
		bool DynamicSeriesIndex {get;}
		bool ForceRandomData {get; set;}
		int Points {get; set;}
		int Series {get; set;}
		object GetDataSource(Chart chart);
		void SetDataSource(object ds);
	}

	public interface IDockableBarMouse
	{
		bool OnMouseDown(MouseEventArgs mea);
		bool OnMouseMove(MouseEventArgs mea);
		bool OnMouseUp(MouseEventArgs mea);
		void OnCancel();
		void OnMouseEnter();
		void OnMouseHover();
		void OnMouseLeave();
	}

	public interface IFrame
	{
		IAdornment Background { get; set; }
		IAdornment Border { get; set; }
		bool FullBorder { get; }
		bool HasSize { get; set; }
		int IgnoreLayout { get; set; }
		Point Origin { get; }
		void AddObjectToShow(object objToShow);
		void DeleteAll(bool disposing, object controlMain);
		void RecalcLayout(IGraphicsEx gx, LayoutFlag flags);
		void SendBarEvent(BarEvent barEvent, object objParam);
		PaintBar Paint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBarBase);
		PaintBar PaintInClient(IGraphicsEx gx, ref Rectangle r, PaintBar paint);
	}

	public interface IGalleryDesign
	{
		int DesiredPoints {get;}
		int DesiredSeries {get;}
		string GetLabel(int point);
		void GetRandomData(double[] data, Random random, int series, int seriesCount, int point, int pointCount);
		void SetRange(double min, double max);
	}

	public interface IGalleryTypeHitTest
	{
		bool HitTest(int gallery,PaintMarkBase pmb,int x,int y,out IUIObject o);
	}

	public interface IHighlightSource
	{
		bool IsHighlight(Chart chart, Point pt, HighlightEventArgs args);
		void ResetMouse();
	}

	public interface IHitTest
	{
		IHitTestElement HitTest(int x, int y);
	}


	public interface ILegendBoxItem
	{
	}

	public interface ILegendItem : ILegendBoxItem
	{
		PointAttributes Attributes {get;}
	}

	public interface ILicense
	{
		bool Expired {get;}
		bool Trial {get;}
		int DaysRemaining {get;}
		string Extra {get;}
		string Message {get;}
		string Serial {get;}
	}

	public interface IPainter
	{
		void Paint(IGraphicsEx gx, Rectangle r);
	}

	public interface IRequiresFrameAmbient
	{
		void SetAmbient(IFrameAmbient frameAmbient);
	}

	internal interface ISettingsPageProvider
	{
		AxisPageBase[] GetDialogPages(OptionsDialog request);
	}

	public interface ITipSource
	{
		string GetTip(Point pt);
		bool ToolTipsEnabled();
	}

	public interface IToolBar
	{
		ICommandCollection Commands {get; set;}
		ICollection Items {get;}
		bool Dirty {get; set;}
		bool HasItems {get;}
		void Init(int[] ids);
	}

	public interface IUIPaint
	{
		Size CalcSize(int gapImage);
		void PaintImage(IGraphicsEx gx, int imageIndex, HiliteFlags hiliteFlags, CommandStates cmdState, ref Rectangle r, ref CommandPaint cmdPaint);
	}

	/// <summary>A series x points array of values (Y, X or YFrom) of the chart data.</summary>
	public interface IDataArray
	{
		double this[int series, int point] { get; set; }
		double this[int point] { get; set; }
		bool HasData { get; }
		bool Shared { get; set; }
	}

	public interface IDataArrayEx : IDataArray
	{
		CompactFormulaHandler CompactFormula { get; }
		DataValues Data { get; set; }
		void Clear();
		void RemoveSeries(int series);
		void ReorderSeries(int[] order);
		void SetSize(int series, int points, bool keep);
		void ShiftData(int series);
	}

	public interface IDataX
	{
	}

	public interface IExtensionX
	{
		ExtensionInfo ExtensionInfo { get; }
		object Attach(IContainerX containerX);
		object Attach(object obj);
		object Attach(Chart chart);
		object InitializeCommands(CommandCollection commandCollection);
	}

	public interface IFrameAmbient : IAmbientDisplay
	{
		void UpdateMargin(RepaintFlags flags);
	}

	public interface IGalleryTypeEx
	{
		bool CanActivate(int gallery, int series);
		void Activate(int gallery, bool activate, int series, Chart chart);
	}

	public interface IKeyboardX
	{
	}

	public enum IKeyboardXMethod
	{
		KeyDown = 0,
		KeyUp = 1,
		SetFocus = 2,
	}

	public interface ILegendBoxItemCollection
	{
	}

	public interface IMouseX
	{
	}

	public enum IMouseXMethod
	{
		MouseDown = 0,
		MouseMove = 1,
		MouseUp = 2,
	}

	public interface IPaintX
	{
	}

	public enum IPaintXMethod
	{
		PaintAfter = 0,
		PaintBefore = 1,
	}

	[Flags]
	public enum BarState
	{
		SplitterDragging = 0x1,
	}

	[Flags]
	public enum ChartResources
	{
		b = 0x1,
		c = 0x2,
		d = 0x4,
		e = 0x8,
		f = 0x10,
		g = 0x20,
		h = 0x40,
		i = 0x80,
		j = 0x100,
		k = 0x200,
		l = 0x400,
		m = 0x800,
		n = 0x1000,
		o = 0x2000,
	}

	[Flags]
	public enum ChartStateFlags
	{
		DefaultsSet = 0x1,
		Disposing = 0x2,
		ExtensionsDetached = 0x4,
		IgnoreBackground = 0x8,
		KeepFont = 0x10,
		Loading = 0x20,
		NoSeriesSerialization = 0x40,
		PaintSuspended = 0x80,
		Persisted = 0x100,
		SkipGalleryValidation = 0x200,
		SuppressInvalidate = 0x400,
		UnmanagedCode = 0x800,
		b = 0x1000,
		modified = 0x2000,
		updating = 0x8000,
	}

	public static class CommandBinder
	{
		// The commands a new tool bar and menu bar show, in order (those the command table holds).
		private static readonly CommandId[] ToolBarCommands = new CommandId[] {
			CommandId.Gallery, CommandId.Color, CommandId.PaletteSelector, CommandId.Show3D, CommandId.Rotate,
			CommandId.AxisGrid, CommandId.LegendBox, CommandId.DataGrid, CommandId.Zoom, CommandId.Print, CommandId.Options };
		private static readonly CommandId[] MenuCommands = new CommandId[] {
			CommandId.Gallery, CommandId.View3D, CommandId.Zoom, CommandId.ExportFile, CommandId.Print, CommandId.Options };

		// Gives the bar the chart's commands and, if it has no items yet, the default set (a menu
		// bar gets the menu entries).
		public static void BindToolBar(CommandCollection commandCollection, ToolBar toolBar, bool menu, bool interactiveImage)
		{
			if (toolBar == null || commandCollection == null)
				return;
			IToolBar bar = toolBar;
			bar.Commands = commandCollection;
			if (bar.HasItems)
				return;
			ICommandCollection cc = commandCollection;
			ArrayList ids = new ArrayList();
			foreach (CommandId id in menu ? MenuCommands : ToolBarCommands)
				if (cc.GetCommandIndexFromID((int)id) != -1)
					ids.Add((int)id);
			bar.Init((int[])ids.ToArray(typeof(int)));
		}
		// The entry of the Gallery command's list that stands for gallery, or null.
		public static Command GetGalleryCommand(ICommandCollection commandCollection, Gallery gallery)
		{
			int index = commandCollection.GetCommandIndexFromID((int)gallery);
			if (index == -1)
				return null;
			return commandCollection.GetCommandFromIndex(index);
		}
		public static bool IsBarVisible(object obj) { return IsBarVisible(obj as IDockableBar); }
		public static bool IsBarVisible(IDockableBar dockableBar) { return dockableBar != null && dockableBar.Visible; }
		// Extension objects other than galleries bring no commands of their own.
		public static void AddExtension() { }
		// An extension gallery gets a command (its id is the gallery key) in the Gallery list.
		public static void AddGalleryCommand(Chart chart, IGalleryType galleryType)
		{
			if (!chart.ShouldSerializeCommands())
				return;
			CommandCollection commands = chart.Commands;
			ICommandCollection cc = commands;
			int subType;
			int key = chart.Extensions.GetGalleryKey(galleryType, out subType);
			if (cc.GetCommandIndexFromID(key) == -1)
			{
				Command command = new Command(key);
				command.Text = Convert.ToString(galleryType.GetAttr(subType, GalleryAttribute.InfoString, null, null), CultureInfo.InvariantCulture);
				commands.Add(command);
			}
			Command list = GetGalleryList(cc);
			if (list != null && list.SubCommands.IndexOf(key) == -1)
				list.SubCommands.Insert(list.SubCommands.Count, key);
		}
		// The gallery with this key is gone: its entry leaves the Gallery list and the commands.
		public static void RemoveGalleryCommand(Chart chart, int key)
		{
			if (!chart.ShouldSerializeCommands())
				return;
			ICommandCollection cc = chart.Commands;
			Command list = GetGalleryList(cc);
			if (list != null)
			{
				int position = list.SubCommands.IndexOf(key);
				if (position != -1)
					list.SubCommands.RemoveAt(position);
			}
			if (cc.GetCommandIndexFromID(key) != -1)
				cc.Remove(key);
		}
		private static Command GetGalleryList(ICommandCollection cc)
		{
			int index = cc.GetCommandIndexFromID((int)CommandId.Gallery);
			return (index == -1) ? null : cc.GetCommandFromIndex(index);
		}
	}

	[Flags]
	public enum FrameFlags
	{
		TransparentContent = 0x1,
		DrawRectValid = 0x2,
		HasSize = 0x4,
		FullLayoutPending = 0x8,
	}

	public static class LabelFactory
	{
		public static ILabelCollection CreateEmpty() { return new LabelCollection(null); }
	}

	/// <summary>Stand-in for the maker's licence server, which checks the issued verification
	/// codes and which this build does not reach: it always refuses, and stays so (the licence
	/// check stays in force).</summary>
	public static class LicenseChecker
	{
		/// <summary>Checks a registered key's verification code: no code verifies here, so the
		/// caller treats the key as unverified (ChartLicense.Validate/CheckFeatureAccess).</summary>
		public static bool Verify(LicenseFeatures flags, string code, ref LicenseFeatures allowed)
		{
			return false;
		}
	}
}

namespace DravoTec.WinForms
{
	/// <summary>One entry of the point-attributes debugger view: the series/point key and its attributes.</summary>
	internal sealed class Tuple
	{
		public readonly SeriesPointIndex Key;
		public readonly PointAttributes Value;

		public Tuple(System.Collections.Hashtable table, SeriesPointIndex key, PointAttributes value)
		{
			Key = key;
			Value = value;
		}
	}
}

namespace DravoTec.WinForms.Internal
{
	/// <summary>Layout of one pane as the scale computes it.</summary>
	public struct PaneInfo
	{
		public Rectangle bounds;
		public int depth;
		public int sideBySide;
		public int seriesCount;
	}
}
