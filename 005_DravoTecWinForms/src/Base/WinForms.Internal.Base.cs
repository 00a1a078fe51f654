// The base-library declarations of namespace DravoTec.WinForms.Internal that 005/014 are written against and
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
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Internal.UI;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Passed by ref to IAdornment.Draw and IFrameClient.GetAdornmentInfo and held inside
	/// PaintInfo. As a struct it is copied on every plain assignment, so a callee changes the
	/// caller's copy only when it receives it by ref.
	/// </summary>
	public struct AdornmentInfo
	{
		public DockBorder dockBorder;
		public IAdornment adornmentBack;
		public bool bNoAdornment;
		public bool bNoBack;
		public Color clrBack;
		public Color clrExternal;
		public IAdornmentHost host;
		public int nParam;
		public Point ptOffset;
		public Rectangle rBack;
	}

	/// <summary>
	/// A value type of axis painting settings, so assigning it or passing it by value copies every
	/// field; a caller that must see a callee's changes has to pass it by ref. axisPaintRet holds
	/// AxisPaint bits, which may be combined.
	/// </summary>
	public struct AxisPaintInfo
	{
		public int adjustedSize;
		public StringAlignment alignment;
		public AxisPaint axisPaintRet;
		public AxisSection axisSection;
		public bool bAxis2;
		public bool bEmbeddedScroll;
		public bool bFirstInGroup;
		public bool bHorz;
		public bool back;
		public bool clipped;
		public double dataOffset;
		public double gridOffset;
		public IGraphicsEx gx;
		public bool hasLabels;
		public HighlightState highlightGridState;
		public int iDir;
		public bool is3D;
		public int labelOffset;
		public int labelPixels;
		public int lastLabelIndex;
		public StringAlignment lineAlignment;
		public int nGap;
		public int nRectangleIndex;
		public int nSeparation;
		public int nTick;
		public int nWall;
		public ILabelCollection pLabel;
		public double paintMin;
		public Rectangle rcLabel;
		public bool rightAligned;
		public bool scrollBarVisible;
		public int sizeTitle;
		public Size szLabel;
		public bool useTwoLevels;
		public int xAct;
		public int xGap;
		public int xyAxis;
		public int yAct;
		public int yGap;
		public int zAxis;
	}

	/// <summary>A scroll bar drawn inside a chart element (axis, data grid) rather than a
	/// window: Paint places it, the element routes hits and mouse tracking to it, and a moved
	/// thumb is reported through IScrollBarContainer.UpdateScrollPosition.</summary>
	public class EmbeddedScrollBar
	{
		/// <summary>
		/// Smallest thumb length in pixels, so a tiny visible share still leaves something to grab.
		/// ThumbLength still caps it at the track length, so a track shorter than six pixels gets a
		/// thumb exactly as long as the track.
		/// </summary>
		private const int MinThumb = 6;
		/// <summary>
		/// Told of each position change made through SetPosition. It stays null after the protected
		/// constructor, and then position changes happen without notice.
		/// </summary>
		private IScrollBarContainer container;
		/// <summary>
		/// Set only by Paint. Until the first Paint it is an empty rectangle, so IsHit is false
		/// everywhere, BeginTrack returns None, and TrackLength and ThumbLength both work out to
		/// zero.
		/// </summary>
		private Rectangle bounds;
		private Flags flags;
		/// <summary>
		/// Upper end of Position, never negative after Initialize. Position runs from 0 to range
		/// inclusive; with a range of 0 the thumb stays at the end where position 0 is drawn.
		/// </summary>
		private int range;
		/// <summary>
		/// Share of the whole that is visible, in (0, 1]. It starts at 1, so a bar painted before
		/// Initialize shows a thumb filling the track.
		/// </summary>
		private double visibleFraction = 1;
		private int position;
		/// <summary>
		/// Drag state: BeginTrack sets these on a press on the thumb, Track reads them, and
		/// EndTrack clears tracking. Each Track move is measured from the press point and from the
		/// position held at that moment, not from the previous move, so rounding does not build up
		/// over a long drag.
		/// </summary>
		private bool tracking;
		private int trackStart;
		private int trackStartPosition;

		public EmbeddedScrollBar(IScrollBarContainer scrollBarContainer) { container = scrollBarContainer; }
		/// <summary>
		/// The cast requires the axis to implement IScrollBarContainer and throws
		/// InvalidCastException otherwise; a null axis becomes a null container.
		/// </summary>
		public EmbeddedScrollBar(Axis axis) : this((IScrollBarContainer)axis) { }
		/// <summary>
		/// Leaves container null, so SetPosition notifies no one.
		/// </summary>
		protected EmbeddedScrollBar() { }
		/// <summary>
		/// Sets or clears only the Horz bit and keeps the others. Initialize replaces all flags, so
		/// a value set here before Initialize is lost unless the flags passed to Initialize carry
		/// Horz.
		/// </summary>
		public bool Horizontal { get { return (flags & Flags.Horz) != 0; } set { flags = value ? (flags | Flags.Horz) : (flags & ~Flags.Horz); } }
		/// <summary>
		/// Clamps into 0..range: with range 50, 70 becomes 50 and -3 becomes 0. Setting this
		/// property never calls the container; only SetPosition does.
		/// </summary>
		public int Position { get { return position; } set { position = Math.Max(0, Math.Min(value, range)); } }

		// length: the bar's length in pixels; scale: the visible share of the whole (a data grid
		// gives page/count, at most 1) or the pixels per visible unit (an axis, above 1); range:
		// how far the position can go (0..range).
		public void Initialize(int length, double scale, int range, Flags flags)
		{
			// Replaces every flag, orientation and direction included.
			this.flags = flags;
			// A negative range is treated as 0.
			this.range = Math.Max(0, range);
			// A scale that cannot be used (zero, negative, NaN or infinite) falls back to a thumb
			// that fills the whole track.
			if (scale <= 0 || double.IsNaN(scale) || double.IsInfinity(scale))
				visibleFraction = 1;
			else if (scale <= 1)
				visibleFraction = scale;
			else
			{
				// For an axis the scale is pixels per unit, so visible is the number of units the
				// bar length shows. Length 200 at 4 pixels per unit gives 50 units; with range 150
				// the fraction is 50 / (50 + 150) = 0.25. A grid that passes 0.1 keeps 0.1
				// unchanged in the branch above.
				double visible = length / scale;
				// The guard keeps the division off zero when both the visible units and the range
				// are 0, as with length 0 and range 0; the fraction is then 1.
				visibleFraction = (visible + this.range > 0) ? visible / (visible + this.range) : 1;
			}
			// Re-clamps the current position into the new range without calling the container. A
			// position of 120 with a new range of 80 becomes 80.
			Position = position;
		}

		/// <summary>
		/// Measured on the bounds stored by the last Paint.
		/// </summary>
		private int TrackLength { get { return Horizontal ? bounds.Width : bounds.Height; } }
		/// <summary>
		/// Track 200 at fraction 0.25 gives 50. At fraction 0.01 the length would be 2, so it is
		/// raised to MinThumb, 6. On a 4-pixel track the result is 4.
		/// </summary>
		private int ThumbLength { get { return Math.Min(TrackLength, Math.Max(MinThumb, (int)(TrackLength * visibleFraction))); } }
		// Position 0 is at the left, or at the top with Top2Bottom, else at the bottom.
		private int ThumbOffset
		{
			get
			{
				// free is the room the thumb can move in, and offset scales position over it. The
				// product is taken in long so free times position cannot overflow int. With free
				// 150, range 300 and position 100, offset is 50.
				int free = TrackLength - ThumbLength;
				int offset = (range == 0) ? 0 : (int)((long)free * position / range);
				// A bottom-up vertical bar mirrors the offset, so position 0 sits at the bottom.
				// In the same example the thumb starts 100 pixels below the top.
				return (Horizontal || (flags & Flags.Top2Bottom) != 0) ? offset : free - offset;
			}
		}
		/// <summary>
		/// The thumb spans the bar's full cross size; only its place and length along the bar vary.
		/// </summary>
		private Rectangle ThumbBounds
		{
			get
			{
				return Horizontal
					? new Rectangle(bounds.X + ThumbOffset, bounds.Y, ThumbLength, bounds.Height)
					: new Rectangle(bounds.X, bounds.Y + ThumbOffset, bounds.Width, ThumbLength);
			}
		}
		/// <summary>
		/// Picks the coordinate along the bar's own axis: x when horizontal, y otherwise.
		/// </summary>
		private int Along(int x, int y) { return Horizontal ? x : y; }

		// A press on the thumb starts a drag; elsewhere on the bar it pages toward the press.
		public UITrackDirection BeginTrack(int x, int y)
		{
			// A press outside the last painted bounds does nothing and returns None.
			if (!IsHit(x, y))
				return UITrackDirection.None;
			if (ThumbBounds.Contains(x, y))
			{
				// Only a press on the thumb starts a drag. The return value tells the caller which
				// axis to follow: Horizontal or UpDown.
				tracking = true;
				trackStart = Along(x, y);
				trackStartPosition = position;
				return Horizontal ? UITrackDirection.Horizontal : UITrackDirection.UpDown;
			}
			// One page is the visible amount in position units. It is recovered from fraction =
			// visible / (visible + range) as range × fraction / (1 − fraction), so range 150 at
			// fraction 0.25 gives 50. The page is at least 1, so a press always moves when there
			// is room.
			int page = Math.Max(1, (int)Math.Round(range * visibleFraction / Math.Max(1e-9, 1 - visibleFraction)));
			// Compares the press with the thumb's leading edge, its left or top; a press on the
			// thumb itself was handled above.
			bool beforeThumb = Along(x, y) < Along(ThumbBounds.X, ThumbBounds.Y);
			// Position grows to the right, or downward with Top2Bottom, but upward on a bottom-up
			// vertical bar. On that bar a press above the thumb therefore pages forward.
			bool forward = (Horizontal || (flags & Flags.Top2Bottom) != 0) ? !beforeThumb : beforeThumb;
			// Position clamps the step, so paging past either end stops there, and the container
			// hears of it only if the value changed. Paging never starts a drag, hence the None.
			SetPosition(position + (forward ? page : -page));
			return UITrackDirection.None;
		}
		public void Track(int x, int y)
		{
			// Moves without a drag started on the thumb are ignored.
			if (!tracking)
				return;
			int free = TrackLength - ThumbLength;
			// When the thumb fills the track there is nowhere to move. Returning here also keeps a
			// zero free out of the division below.
			if (free <= 0)
				return;
			int delta = Along(x, y) - trackStart;
			// On a bottom-up vertical bar, moving the mouse up gives a negative y delta, which
			// must raise the position.
			if (!Horizontal && (flags & Flags.Top2Bottom) == 0)
				delta = -delta;
			// Pixels map to position units in the ratio range / free. With range 300 and free 150,
			// a 30-pixel drag adds 60 to the position held at the press, and the result is then
			// clamped.
			SetPosition(trackStartPosition + (int)Math.Round((double)delta * range / free));
		}
		/// <summary>
		/// The position stays where the last Track put it; nothing snaps back.
		/// </summary>
		public void EndTrack() { tracking = false; }
		private void SetPosition(int value)
		{
			// Notifies the container only when the clamped value actually changed, so dragging or
			// paging beyond an end does not repeat the call.
			int old = position;
			Position = value;
			if (position != old && container != null)
				container.UpdateScrollPosition(this);
		}

		/// <summary>
		/// Convert.ToInt32 turns null into 0, rounds fractional values to the nearest integer
		/// (halves to even), and throws on strings that are not numbers.
		/// </summary>
		public bool IsHit(object x, object y) { return IsHit(Convert.ToInt32(x), Convert.ToInt32(y)); }
		/// <summary>
		/// Rectangle.Contains includes the left and top edges but not the right and bottom ones.
		/// </summary>
		public bool IsHit(int x, int y) { return bounds.Contains(x, y); }
		/// <summary>
		/// gx must be an IGraphicsEx, else the cast throws InvalidCastException.
		/// </summary>
		public void Paint(object gx, Color backColor, Color foreColor, ref Rectangle bounds) { Paint((IGraphicsEx)gx, backColor, foreColor, ref bounds); }
		// The track in the back colour (boxed with DrawBox), the thumb in the fore colour.
		public void Paint(IGraphicsEx gx, Color backColor, Color foreColor, ref Rectangle bounds)
		{
			// The only place bounds is stored, so hit tests and drags use the rectangle of the
			// last Paint; a bar that has never been painted cannot be clicked. The ref rectangle
			// is only read.
			this.bounds = bounds;
			Graphics g = gx.Graphics;
			using (SolidBrush back = new SolidBrush(backColor))
				g.FillRectangle(back, bounds);
			Rectangle thumb = ThumbBounds;
			// Insets the thumb by one pixel on each long side. On a vertical bar 10 pixels wide,
			// the thumb is 8 wide and starts at X + 1, so the track colour shows beside it.
			thumb.Inflate(Horizontal ? 0 : -1, Horizontal ? -1 : 0);
			using (SolidBrush fore = new SolidBrush(foreColor))
				g.FillRectangle(fore, thumb);
			// Uses Width − 1 and Height − 1 because DrawRectangle with a one-pixel pen covers one
			// pixel past the given size. Without this, the right and bottom lines would fall
			// outside bounds.
			if ((flags & Flags.DrawBox) != 0)
				using (Pen pen = new Pen(foreColor))
					g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}
		/// <summary>
		/// Bit values, combined with |. Horz and Top2Bottom set the orientation and the direction
		/// in which position grows, and DrawBox adds the outline in Paint.
		/// </summary>
		[Flags]
		public enum Flags
		{
			None = 0,
			Horz = 0x1,
			Top2Bottom = 0x8,
			DrawBox = 0x2,
			Designer = 0x4,
		}
	}

	public class MinMaxConverter
	{
	}

	/// <summary>
	/// Passed by ref to IDockableBar.Paint and IAdornmentHost.PaintBackground. It holds an
	/// AdornmentInfo by value, so copying a PaintInfo copies that too.
	/// </summary>
	public struct PaintInfo
	{
		public IAdornment adornment;
		public IAdornment adornmentBack;
		public AdornmentInfo adornmentInfo;
		public IGraphicsEx gx;
		public PaintBar paintBar;
		public Rectangle r;
		public Rectangle rClient;
		public Rectangle rMain;
	}

	public class ScaleInfoBase
	{
		/// <summary>
		/// Static, so one value serves every instance; zero or below turns LogicalToScreen into a
		/// pass-through.
		/// </summary>
		public static int ScreenDpi { get; set; }
		public bool EvenSpacing { get; set; }
		public bool HasFloor { get; set; }
		public bool IsPrinting { get; set; }
		public bool m_bHorizontal;
		public bool m_bUseXData;
		public IData m_data;
		public IData m_dataRaw;
		public GalleryProp m_dwTypeProp;
		public IEngine3D m_engine3D;
		public int m_firstSeries;
		public int m_lastSeries;
		public int m_minXPix;
		public int m_minYPix;
		/// <summary>
		/// The number of points from the scroll position to the end, as set by RecalculateData;
		/// ScrollDataTo also uses it as the page size.
		/// </summary>
		public int m_nNumMark;
		public int m_nRemainder;
		/// <summary>
		/// Kept in 0..max(0, points − marks) by ScrollDataTo, which RecalculateData calls again
		/// after the data changes.
		/// </summary>
		public int m_nScrollPos;
		public PaneInfo[] m_paneInfo;
		public RepaintFlags m_pendingUpdates;
		public int m_pointCount;
		public RECT m_rcChart;
		public RECT m_rcControl;
		public bool m_rotatedView;
		public int m_seriesCount;
		public int m_seriesSign;
		public UsedMargins m_usedMargins;
		public int m_visibleSeriesCount;
		public int m_wallWidth;
		public int m_x3DSig;
		public int m_xSign;
		public int m_xWall;
		public int m_xyDist;
		public int m_ySign;
		public int m_zDesp;
		public int m_zMax;
		public int m_zSig;
		public int m_zWall;
		public int m_maxXPix;
		public int m_maxYPix;
		public int m_nSideBySide;
		public int m_nDepth;
		// The chart's styles and global attributes, which IsStyle/IsFlag read.
		public ChartStyles m_chartStyles;
		public AttributesBase m_attributes;
		// Resolution of the device drawn on (screen or printer), in dots per inch.
		public int m_physicalDpi;
		// Logical units are pixels at 96 dpi.
		public const int LogicalDpi = 96;

		/// <summary>
		/// Integer arithmetic truncates: at 120 dpi, 10 becomes 1200 / 96 = 12 and 5 becomes 600 /
		/// 96 = 6.
		/// </summary>
		public static int LogicalToScreen(int value) { return (ScreenDpi <= 0) ? value : value * ScreenDpi / LogicalDpi; }
		// The four margin areas around the chart rectangle, indexed by DockArea, then the chart
		// rectangle itself at [4].
		public Rectangle[] GetMarginsArray()
		{
			// With control (0, 0, 400, 300) and chart (50, 20, 300, 250): bottom is (50, 270, 300,
			// 30), left (0, 20, 50, 250), right (350, 20, 50, 250) and top (50, 0, 300, 20). Top
			// and bottom take the chart's width and left and right its height, so the four corner
			// squares belong to no area.
			Rectangle chart = (Rectangle)m_rcChart;
			Rectangle control = (Rectangle)m_rcControl;
			// Five slots, so each DockArea value used must lie in 0..3; otherwise it overwrites
			// the chart slot or throws IndexOutOfRangeException.
			Rectangle[] areas = new Rectangle[5];
			areas[(int)DockArea.Bottom] = new Rectangle(chart.Left, chart.Bottom, chart.Width, control.Bottom - chart.Bottom);
			areas[(int)DockArea.Left] = new Rectangle(control.Left, chart.Top, chart.Left - control.Left, chart.Height);
			areas[(int)DockArea.Right] = new Rectangle(chart.Right, chart.Top, control.Right - chart.Right, chart.Height);
			areas[(int)DockArea.Top] = new Rectangle(chart.Left, control.Top, chart.Width, chart.Top - control.Top);
			areas[4] = chart;
			return areas;
		}
		/// <summary>
		/// True when any bit in change is allowed, not only when all are; IsStyle works the same
		/// way.
		/// </summary>
		public bool IsChangeAllowed(AllowChanges change) { return (m_chartAllowChanges & change) != 0; }
		/// <summary>
		/// False when no attributes object is set.
		/// </summary>
		public bool IsFlag(AttributesFlags flag) { return m_attributes != null && m_attributes.IsFlag(flag); }
		public bool IsStyle(ChartStyles style) { return (m_chartStyles & style) != 0; }
		/// <summary>
		/// Goes through the double overload and truncates toward zero: at 150 dpi, 10 becomes
		/// 15.625 and then 15.
		/// </summary>
		public int LogicalToPhysical(int value) { return (int)LogicalToPhysical((double)value); }
		/// <summary>
		/// A device resolution of zero or below returns the value unchanged; at 200 dpi, 12 becomes
		/// 25.
		/// </summary>
		public double LogicalToPhysical(double value) { return (m_physicalDpi <= 0) ? value : value * m_physicalDpi / LogicalDpi; }
		// Scrolls so the first visible point is position, kept within the data.
		public void ScrollDataTo(int position)
		{
			// The last start that still fills a screen of m_nNumMark points. With 100 points and
			// 20 marks it is 80, so 95 becomes 80 and −5 becomes 0; with fewer points than marks
			// it is 0. Only the field is set here; nothing repaints.
			int max = Math.Max(0, m_pointCount - m_nNumMark);
			m_nScrollPos = Math.Max(0, Math.Min(position, max));
		}
		public bool m_multiStacked;
		public int m_firstPoint;
		public int m_lastPoint;
		public int m_pointSign;
		public double m_nLogX;
		public double m_nLogY;
		public ScaleFlags m_flags;
		public AllowChanges m_chartAllowChanges;
		// Counts of the data shown: series (and how many are visible), points, and the marks
		// from the scroll position to the end.
		public void RecalculateData()
		{
			// Without data every count drops to 0, while the scroll position and series range keep
			// their old values.
			if (m_data == null)
			{
				m_seriesCount = m_pointCount = m_visibleSeriesCount = m_nNumMark = 0;
				return;
			}
			m_seriesCount = m_data.Series;
			m_pointCount = m_data.Points;
			// X values count only when the X array exists and reports data.
			m_bUseXData = m_data.X != null && m_data.X.HasData;
			SeriesAttributesCollection series = m_data.GetSeriesAttributes();
			m_visibleSeriesCount = 0;
			// A series counts as visible when there is no attribute collection, when its index
			// lies past the collection's end, or when its entry is Visible. Five series against
			// three entries, one of them hidden, give 4.
			for (int i = 0; i < m_seriesCount; i++)
				if (series == null || i >= series.Count || series[i].Visible)
					m_visibleSeriesCount++;
			m_firstSeries = 0;
			// With no series this is −1, so a loop from m_firstSeries to m_lastSeries runs zero
			// times.
			m_lastSeries = m_seriesCount - 1;
			// Clamped with the m_nNumMark left by the previous pass, which is recomputed only on
			// the next line. With 100 points, an old m_nNumMark of 20 and scroll 90, the position
			// becomes 80 and m_nNumMark 20. On a first pass with m_nNumMark still 0, the scroll
			// stays 90 and m_nNumMark becomes 10.
			ScrollDataTo(m_nScrollPos);
			m_nNumMark = m_pointCount - m_nScrollPos;
			m_nRemainder = 0;
		}
		// A new layout: the axes mark again which margins they use.
		public void ResetMargins() { m_usedMargins = 0; }
	}

	public class SeriesIndexConverter
	{
	}

	/// <summary>Base of MarkPainter: the painting state the galleries, axes and legends read, and
	/// the members MarkPainter implements.</summary>
	public abstract class PaintMarkBase
	{
		/// <summary>
		/// Fills the PercLabelInfo that GetPercentageLabel then takes together with each value to
		/// format.
		/// </summary>
		public abstract void InitPercentageLabel(out PercLabelInfo info);
		public abstract string GetPercentageLabel(PercLabelInfo info, double value);
		/// <summary>
		/// These virtual members have empty bodies, so a subclass overrides only the ones it needs,
		/// and calling the base version does nothing.
		/// </summary>
		public virtual void SelectSeriesUIObject(int series) { }
		public virtual void SelectSeriesPointUIObject(int series, int point) { }
		public virtual void SelectSeriesPointUIObject(int series, int point, bool inBetween) { }
		public virtual void SelectPointUIObject(int point) { }
		public abstract int GetReqSeries(int nSubType);
		public abstract Color PrimaryColor();
		public abstract Color SecondaryColor();
		public abstract bool DetectCheck();
		public virtual void ResetDetect() { }
		public abstract int SelectSeries(int series);
		public abstract bool SelectPoint(int series, int point, bool detect);
		public virtual void CreateGDIObjects(bool update) { }
		public virtual void EndLoop(Int32 nextSeries, Int32 nextPoint) { }
		public virtual void ApplyHighlight(HighlightState state) { }
		public abstract bool DimOrHighlight(int series, int point, bool inBetween);
		public abstract Color DimmedColor(Color color);
		public abstract AttributesBase Attributes { get; }
		public virtual void BeginLoop() { }
		public abstract Pen CreatePen(Line line, ElementColor _fc);
		public abstract Pen CreatePenWithDimming(Line line, HighlightState _hs);
		public abstract Pen CreateBorderPen(Color color, BorderEffect _be, out bool bThinLine);
		public virtual void DrawMarker(int x, int y, int z) { }
		public virtual void DrawMarker(int x, int y, int z, int size) { }
		public virtual void PaintCurrentPointLabel(Point position, bool previous) { }
		public virtual void PaintPointLabel(DrawText drawText, string text, Point position) { }
		public abstract string GetPointLabelFromEvent(Axis axis, string text, int series, int point);
		public abstract string GetAxisLabelFromEvent(Axis axis, string text);
		public abstract int GetMarkerPos(int series, int point, out double value);
		public virtual void GetPointPos() { }
		/// <summary>
		/// IsFlag reads this first and falls back to m_attributesThis when it is null.
		/// </summary>
		public AttributesBase AttributesGlobal { get; set; }
		public Color InsideColor { get; set; }
		public AttributesBase attributes;
		public Color cachedBackColor;
		public Brush cachedBrush;
		public Color cachedForeColor;
		public HatchStyle cachedHatchStyle;
		public LineInfo cachedLineInfo;
		public Pen cachedPen;
		/// <summary>
		/// GetElementColor casts this to IAmbientDisplay to look up the chart's default colours.
		/// </summary>
		public Chart chartCore;
		public MultiFlag globalMultiMask;
		public SeriesPointInfo highlightInfo;
		public bool isLinearX;
		public AttributesBase m_attributesThis;
		public AxesStyle m_axesStyle;
		public Axis m_axisX;
		public Axis m_axisY;
		public bool m_bBorders;
		public bool m_bConnected;
		public bool m_bDetecting;
		public bool m_bFirst;
		public bool m_bHitMarker;
		public bool m_bPaint;
		public Brush m_brushClipped;
		public Brush m_brushFill;
		public Outside m_clippedFlags;
		public Outside m_clippedFlagsLast;
		public CultureInfo m_culture;
		public int m_currentPoint;
		public int m_currentSeries;
		public int m_cyLabel;
		public double m_dAcumMax;
		public double m_dMarkerValue;
		public double m_dTotalSeries;
		public double m_dTotalValueN;
		public double m_dTotalValueP;
		public double m_dValue;
		public double m_dXValue;
		public GalleryProp m_dwTypeProp;
		public IEngine3D m_engine3D;
		public double m_fZero;
		public int m_firstPoint;
		public int m_firstSeries;
		public PaintMarkFlags m_flags;
		public IGraphicsEx m_gx;
		public bool m_hidden;
		public int m_hiddenCount;
		public bool m_hiddenLast;
		/// <summary>
		/// HasHighlight needs this to be set and Enabled.
		/// </summary>
		public IHighlightManager m_highlightManager;
		public HighlightState m_highlightState;
		public double m_iniValue;
		public Brush m_labelBrush;
		public Chart m_labelEvents;
		public Font m_labelFont;
		public Point m_labelOffset;
		public Point m_labelOffsetUser;
		public Pen m_labelPen;
		public PointLabelOrganizer m_labelRenderer;
		public StringAlignment m_labelsAlignment;
		public StringAlignment m_labelsLineAlignment;
		public int m_lastPoint;
		public int m_lastSeries;
		public int m_maxXPix;
		public double m_maxY;
		public int m_maxYPix;
		public int m_minXPix;
		public double m_minY;
		public int m_minYPix;
		public HighlightModes m_modeHighlight;
		public MarkerShape m_nOriginalMarkerShape;
		public int m_nSide;
		public int m_nSideBySide;
		public int m_nValues;
		public Point3D m_p3DMarker;
		public Pen m_penBorder;
		public Pen m_penMarker;
		public int m_pointSign;
		public int m_previousPoint;
		public int m_previousSeries;
		public Rectangle m_rcChart;
		public Rectangle m_rcThisPane;
		public Region m_regionClip;
		public Region m_regionFull;
		public bool m_rotatedView;
		public ScaleInfoBase m_scaleInfo;
		public int m_seriesSign;
		public DrawText m_udtLabels;
		public DrawText m_udtLabelsInvert;
		public PaintBar m_wPaintBar;
		public int m_xDetect;
		public int m_xyDist;
		public int m_xyIndex;
		public int m_xyLastValue;
		public int m_xyValue;
		public int m_xyWidth;
		public int m_xyZero;
		public int m_yDetect;
		public int m_zDist;
		public int m_zWidth;
		public AttributesBase paintAttributes;
		public PaintMarkItem[] pointMarks;
		public MultiFlag pointMultiMask;
		public Color BackColor { get; set; }
		public AttributesBase attributesAlias;
		public bool hasPointAttrX;
		public bool hitContext;
		public bool isStacked;
		public MultiFlag m_accumulatedMask;
		public bool m_axisAttributesActive;
		public bool m_bAxis;
		public bool m_bConnectedMarkers;
		public Bitmap m_bitmapDetect;
		public LineInfo m_borderInfo;
		public int m_currentSeriesAttributes;
		public double m_dAcumMin;
		public double m_dTotalSeriesN;
		public double m_dTotalSeriesP;
		public double m_dTotalValue;
		/// <summary>
		/// The mask IsMulti tests.
		/// </summary>
		public MultiFlag m_dwMultiMask;
		/// <summary>
		/// The style bits IsStyle tests, Monochrome among them. This class reads this field, while
		/// ScaleInfoBase reads its own m_chartStyles.
		/// </summary>
		public ChartStyles m_dwTypeExVal;
		public Color m_fillColor;
		public Color m_fillColorAlternate;
		public GraphicsEx m_gxUtil;
		public int m_highlightedSeries;
		public Brush m_labelBackBrush;
		public Pen m_labelBorderPen;
		public Font m_markerFont;
		public double m_maxX;
		public double m_minX;
		public ACCUMFLAG m_nAccumulate;
		public int m_nCluster;
		public int m_nDepth;
		public int m_nDepthVal;
		public int m_nThisCluster;
		public int m_nValidated;
		public Pen m_penMarkerLeft;
		public FillMode m_prevFillMode;
		public HatchStyle m_prevPattern;
		public int m_xyLastIndex;
		public PaneCollection panes;
		public MultiFlag m_multiUnion;
		public AttributesBase ul;
		public bool useFallbackLayout;
		public static Image va;
		// A highlight is on when the chart has a highlight manager that is enabled.
		public bool HasHighlight() { return m_highlightManager != null && m_highlightManager.Enabled; }
		// Chart-wide attribute flags (Show3D, Cluster ...).
		public bool IsFlag(object obj) { AttributesBase global = AttributesGlobal ?? m_attributesThis; return global != null && global.IsFlag((AttributesFlags)obj); }
		// Whether the attribute differs between series (the multi mask of this paint).
		public bool IsMulti(object obj) { return (m_dwMultiMask & (MultiFlag)obj) != 0; }
		/// <summary>
		/// obj is unboxed as ChartStyles, so a boxed value of an unrelated type throws
		/// InvalidCastException. The result is true when any of the given bits is set.
		/// </summary>
		public bool IsStyle(object obj) { return (m_dwTypeExVal & (ChartStyles)obj) != 0; }
		// An explicit colour wins; otherwise the chart's colour for the element. Monochrome
		// paints every element black.
		public Color GetElementColor(ElementColor elementColor, Color color)
		{
			// Checked first, so monochrome overrides even an explicit colour.
			if (IsStyle(ChartStyles.Monochrome))
				return Color.Black;
			// Only Color.Empty means that no colour was given. Color.Transparent is not Empty and
			// so counts as explicit.
			if (!color.IsEmpty)
				return color;
			// chartCore must implement IAmbientDisplay or the cast throws InvalidCastException;
			// when it is null the call throws NullReferenceException.
			return ((IAmbientDisplay)chartCore).GetElementColor(elementColor);
		}
	}

	/// <summary>A command event: the command id, its sub-item, and the element it came from.</summary>
	public class CommandsEventArgs : EventArgs
	{
		/// <summary>
		/// Leaves control null and both positions at 0.
		/// </summary>
		public CommandsEventArgs(int id, int id2) { nID = id; nID2 = id2; }
		public CommandsEventArgs(object control, int id, int pos, int pos2, int id2)
		{
			this.control = control; nID = id; nPos = pos; nPos2 = pos2; nID2 = id2;
		}
		/// <summary>
		/// Public fields that hold false, null or 0 until a constructor or handler sets them.
		/// </summary>
		public bool bContinue;
		public object control;
		public int nID;
		public int nID2;
		public CommandEventNotify nNotify;
		public int nPos;
		public int nPos2;
		public Size size;
		public IUIObject uiObject;
	}

	public enum AdornmentElement
	{
		Border = 0,
		Color1 = 1,
	}

	public enum AdornmentItem
	{
		Adornments = 0,
		All = 1,
		Background = 2,
		DockedRect = 3,
		ForCalcs = 4,
		InternalRect = 5,
		MainRect = 6,
		FormFill = 7,
	}

	public enum AttributeCode
	{
		AlternateColor = 0,
		AxisX = 1,
		AxisY = 2,
		BarShape = 3,
		Border_BetweenSegments = 4,
		Border_Color = 5,
		Border_Effect = 6,
		Border_Style = 7,
		Border_UseForLines = 8,
		Border_Visible = 9,
		Border_Width = 10,
		Color = 11,
		DelayedMultiMask = 12,
		FillMode = 13,
		Gallery = 14,
		Line_EndCap = 15,
		Line_StartCap = 16,
		Line_Style = 17,
		Line_Width = 18,
		Link = 19,
		MarkerFont = 20,
		MarkerShape = 21,
		MarkerSize = 22,
		MarkerStep = 23,
		Pattern = 24,
		Picture = 25,
		PointLabels_Alignment = 26,
		PointLabels_Angle = 27,
		PointLabels_BackColor = 28,
		PointLabels_BorderColor = 29,
		PointLabels_BorderWidth = 30,
		PointLabels_Font = 31,
		PointLabels_Format = 32,
		PointLabels_LineAlignment = 33,
		PointLabels_Offset = 34,
		PointLabels_RichText = 35,
		PointLabels_TextColor = 36,
		PointLabels_Visible = 37,
		SeparateSlice = 38,
		Stacked = 39,
		Tag = 40,
		Text = 41,
		Visible = 42,
		Volume = 43,
	}

	public enum BarEvent
	{
		BestSize = 0,
		ChangeClient = 1,
		ChangeColors = 2,
		ChangeDock = 3,
		Init = 4,
		ParentVisible = 5,
		PrepareGraphics = 6,
		Repaint = 7,
		SetDoubleBuffer = 8,
		ShowContextMenu = 9,
		SizeChanged = 10,
		VisibleChanged = 11,
	}

	/// <summary>
	/// PaintMarkBase.GetElementColor turns one of these into a colour through IAmbientDisplay when
	/// no explicit colour is given.
	/// </summary>
	public enum ElementColor
	{
		AreaLegend = 0,
		AxisBack = 1,
		AxisLabels = 2,
		AxisLine = 3,
		Back = 4,
		Backdrop = 5,
		Background = 6,
		Color1 = 7,
		DataGridAltBack = 8,
		DataGridAltText = 9,
		DataGridBack = 10,
		DataGridBar = 11,
		DataGridHeaderBack = 12,
		DataGridHeaderText = 13,
		DataGridHighlightBorderColor = 14,
		DataGridHighlightColor = 15,
		DataGridHighlightTextColor = 16,
		DataGridLines = 17,
		DataGridText = 18,
		Font = 19,
		Foreground = 20,
		Grid = 21,
		Menu = 22,
		Outline = 23,
		PlannesCol = 24,
		PointLabelText = 25,
		RectAmbient = 26,
		RectMotto = 27,
		StateText = 28,
		Text = 29,
		TitleBackground = 30,
		TitleText = 31,
		DefaultLine = 32,
	}

	public enum GetInfoStringFlag
	{
		None = 0,
		Title = 1,
	}

	public enum UIString
	{
		EditorKeys = 0,
		HighlightKey = 1,
		Id = 2,
		LabelText = 3,
		Name = 4,
		ObjectId = 5,
		Text = 6,
		Tip = 7,
		ToolTip = 8,
		UniqueHashKey = 9,
		VisibleName = 10,
	}

	/// <summary>
	/// None is 5, not 0, so default(UITrackDirection) or an unset field reads as Both.
	/// EmbeddedScrollBar.BeginTrack returns only None, Horizontal or UpDown.
	/// </summary>
	public enum UITrackDirection
	{
		Both = 0,
		Free = 1,
		Halt = 2,
		Horizontal = 3,
		Horz = 4,
		None = 5,
		UpDown = 6,
		Vert = 7,
		Vertical = 8,
	}

	/// <summary>
	/// NoFlags is a bit of its own (0x10) while None is 0, so testing for NoFlags is not the same
	/// as comparing with None.
	/// </summary>
	[Flags]
	public enum AdornmentFlags
	{
		ExternalCaching = 0x1,
		InBack = 0x2,
		InFront = 0x4,
		InternalCaching = 0x8,
		NoFlags = 0x10,
		NonClientSpace = 0x20,
		None = 0,
		SmartCaching = 0x40,
		Tile = 0x80,
		Aborted = 0x100,
		Painted = 0x200,
		Transparent = 0x400,
		TransparentContentSurface = 0x800,
	}

	/// <summary>
	/// Passed on through IsFlag in ScaleInfoBase and PaintMarkBase, both of which answer false when
	/// they have no attributes object.
	/// </summary>
	[Flags]
	public enum AttributesFlags
	{
		None = 0,
		UseBorderForLines = 0x1,
		Cluster = 0x2,
		EachBar = 0x4,
		NoBorders = 0x8,
		Show3D = 0x10,
		Horizontal = 0x200,
		MultipleColors = 0x10000,
		InternalBorder = 0x2000000,
		HideSeries = 0x4000000,
	}

	/// <summary>
	/// Bits that can be combined; AxisPaintInfo.axisPaintRet carries them.
	/// </summary>
	[Flags]
	public enum AxisPaint
	{
		After = 0x1,
		Axis = 0x2,
		Before = 0x4,
		CustomGrid = 0x8,
		Detected = 0x10,
		Grid = 0x20,
		Labels = 0x40,
		None = 0,
		Title = 0x80,
		Body = 0x100,
	}

	[Flags]
	public enum CommandMenuFlags
	{
		ExternalHandler = 0x1,
		TopMenu = 0x2,
	}

	[Flags]
	public enum DrawTextStyles
	{
		ExpandTabs = 0x1,
		NoClipping = 0x2,
		NoSnap = 0x4,
		None = 0,
		RichText = 0x8,
		RightAlignBug = 0x10,
		SingleLine = 0x20,
		WordBreak = 0x40,
	}

	[Flags]
	public enum Face
	{
		Adjustment = 0x1,
		All = 0x2,
		Back = 0x4,
		Bottom = 0x8,
		BottomBorder = 0x10,
		Front = 0x20,
		Left = 0x40,
		LeftBorder = 0x80,
		NoShadows = 0x100,
		NoSideBorders = 0x200,
		Right = 0x400,
		RightBorder = 0x800,
		StackBottom = 0x1000,
		StackTop = 0x2000,
		Top = 0x4000,
		TopBorder = 0x8000,
	}

	[Flags]
	public enum Flag3D
	{
		CubeExactBorder = 0x1,
		Horizontal = 0x2,
		InternalBorder = 0x4,
		NoShadow = 0x8,
		None = 0,
		PieHole = 0x10,
	}

	/// <summary>
	/// Backed by long because the bits from SingleSeries (0x100000000) up lie beyond 32 bits, and
	/// SideBySide takes bit 31.
	/// </summary>
	[Flags]
	public enum GalleryProp : long
	{
		AcumScale = 0x1L,
		AcumSeries = 0x2L,
		AlwaysHorz = 0x4L,
		Axis = 0x8L,
		Centered = 0x10L,
		Circular = 0x20L,
		ClipStraight = 0x40L,
		Connected = 0x80L,
		ConnectedZAxis = 0x100L,
		CustomLegend = 0x200L,
		Cylinder = 0x400L,
		FixedMargins = 0x800L,
		ForcePointLabel = 0x1000L,
		ForcesZoom = 0x2000L,
		Horz = 0x4000L,
		InfoString = 0x8000L,
		Marker = 0x10000L,
		MultipleSeries = 0x20000L,
		MustCluster = 0x40000L,
		NeedPen = 0x80000L,
		No3D = 0x100000L,
		No3DView = 0x200000L,
		NoClip = 0x400000L,
		NoCluster = 0x800000L,
		NoCrossTab = 0x1000000L,
		NoDetect = 0x2000000L,
		NoMulti = 0x4000000L,
		NoTransparency = 0x8000000L,
		OneSeries = 0x10000000L,
		Percentage = 0x20000000L,
		Polar = 0x40000000L,
		SideBySide = 0x80000000L,
		SingleSeries = 0x100000000L,
		Stackable = 0x200000000L,
		Stacked = 0x400000000L,
		UseIniValues = 0x800000000L,
		XY = 0x1000000000L,
	}

	[Flags]
	public enum LayoutFlag
	{
		BuiltinBorder = 0x1,
		ClientImage = 0x2,
		FullLayout = 0x4,
		IgnoreBars = 0x8,
		NoVisible = 0x10,
		Print = 0x20,
		PrintLike = 0x40,
		Interactive = 0x80,
	}

	/// <summary>
	/// Backed by long for the same reason: TreatFieldsAsProperties and UntypedItems use bits 32 and
	/// 33.
	/// </summary>
	[Flags]
	public enum ObjFlags : long
	{
		Array = 0x1L,
		Collection = 0x2L,
		ContainsObject = 0x4L,
		Contents = 0x8L,
		DefaultIfEmpty = 0x10L,
		DontCreateNew = 0x20L,
		Embedded = 0x40L,
		FillList = 0x80L,
		IOPropertiesOnly = 0x100L,
		Library = 0x200L,
		NoCount = 0x400L,
		NoEnum = 0x800L,
		NoNew = 0x1000L,
		None = 0,
		Object = 0x2000L,
		OptionalForLoad = 0x4000L,
		RequestActivation = 0x8000L,
		Reuse = 0x10000L,
		SerializeCollectionAsSingleObject = 0x20000L,
		SerializeDefaultValues = 0x40000L,
		SkipCommands = 0x80000L,
		UseCreator = 0x100000L,
		UseTypeStr = 0x200000L,
		ValueArray = 0x400000L,
		Xml = 0x800000L,
		AppendPath = 0x1000000L,
		ArrayItems = 0x2000000L,
		Empty = 0x4000000L,
		InheritToItems = 0x8000000L,
		Inherited = 0x10000000L,
		PersistIEnumerableOnly = 0x20000000L,
		Reference = 0x40000000L,
		SkipOpen = 0x80000000L,
		TreatFieldsAsProperties = 0x100000000L,
		UntypedItems = 0x200000000L,
	}


	[Flags]
	public enum PersFlags
	{
		Code = 0x1,
		ReadOnly = 0x2,
		Types = 0x4,
		Unicode = 0x8,
		CaseMatch = 0x10,
		IncludeCommon = 0x20,
		LoadToLocalPath = 0x40,
		Objects = 0x80,
		None = 0,
		Layout = 0x100,
		Lightweight = 0x200,
		ReadToMemory = 0x400,
		Xml = 0x800,
		Designer = 0x1000,
		Inherited = 0x2000,
		SkipCommands = 0x4000,
		IOPropertiesOnly = 0x8000,
		ExpandedFlags = 0x10000,
	}

	/// <summary>
	/// Backed by long, so bits up to 0x2000000000000000 fit.
	/// </summary>
	[Flags]
	public enum RepaintFlags : long
	{
		AdornmentLayout = 0x1L,
		Adornments = 0x2L,
		AllForce = 0x4L,
		AmbientChanged = 0x8L,
		Axes = 0x10L,
		AxesRecalculate = 0x20L,
		AxisBottom = 0x40L,
		AxisLeft = 0x80L,
		AxisRight = 0x100L,
		AxisScale = 0x200L,
		AxisTop = 0x400L,
		AxisXLabelSize = 0x800L,
		AxisYLabelSize = 0x1000L,
		Border = 0x2000L,
		ChartArea = 0x4000L,
		CheckAllCommands = 0x8000L,
		CheckAxesCommands = 0x10000L,
		ClearBackBuffer = 0x20000L,
		CloseCachedSurfaces = 0x40000L,
		Commands = 0x80000L,
		Compact = 0x100000L,
		ControlLayout = 0x200000L,
		CoordsChanged = 0x400000L,
		CustomProp = 0x800000L,
		Data = 0x1000000L,
		DataChanged = 0x2000000L,
		DoNotEraseBackGround = 0x4000000L,
		DontResetAttributes = 0x8000000L,
		DontUpdateData = 0x10000000L,
		DynamicData = 0x20000000L,
		FL_RENDER_DEFAULT = 0x40000000L,
		FL_RENDER_POINT = 0x80000000L,
		FL_RENDER_POINTLABELS = 0x100000000L,
		FL_RENDER_WINDOW = 0x200000000L,
		Frame = 0x400000000L,
		FullRepaint = 0x800000000L,
		Gallery = 0x1000000000L,
		HandleChanges = 0x2000000000L,
		Idle = 0x4000000000L,
		IndicatorFont = 0x8000000000L,
		Init = 0x10000000000L,
		Invalidate = 0x20000000000L,
		InvalidateChart = 0x40000000000L,
		InvalidateCustom = 0x80000000000L,
		InvalidatePanes = 0x100000000000L,
		InvalidateParent = 0x200000000000L,
		InvalidateParentArea = 0x400000000000L,
		InvalidateSeriesLayout = 0x800000000000L,
		Layout = 0x1000000000000L,
		LayoutAll = 0x2000000000000L,
		LayoutArea = 0x4000000000000L,
		LayoutModified = 0x8000000000000L,
		Legend = 0x10000000000000L,
		LegendBox = 0x20000000000000L,
		LegendSize = 0x40000000000000L,
		Legends = 0x80000000000000L,
		MakeLeftRulerDirty = 0x100000000000000L,
		MarginBottom = 0x200000000000000L,
		MarginLeft = 0x400000000000000L,
		MarginRight = 0x800000000000000L,
		MarginTop = 0x1000000000000000L,
		Marker = 0x2000000000000000L,
		Max = 0x1L,
		MetaFileBkg = 0x2L,
		NoDockables = 0x4L,
		NoLegendBox = 0x8L,
		NoPaintBackground = 0x10L,
		NoPersonalize = 0x20L,
		Optimize = 0x40L,
		PersonalizePane = 0x80L,
		PlotAreaBackground = 0x100L,
		Plots = 0x200L,
		Points = 0x400L,
		PrepareAxes = 0x800L,
		RebandAll = 0x1000L,
		Recalc = 0x2000L,
		Recalcs = 0x4000L,
		RecalcsBottomTop = 0x8000L,
		Recalculate = 0x10000L,
		Recreate = 0x20000L,
		RedrawAxis = 0x40000L,
		RefreshDockableBars = 0x80000L,
		Repaint = 0x100000L,
		RepaintAll = 0x200000L,
		RepaintFast = 0x400000L,
		RepaintPending = 0x800000L,
		RepaintStall = 0x1000000L,
		Reposition = 0x2000000L,
		Reset = 0x4000000L,
		ResetAxisMetrics = 0x8000000L,
		ResetAxisUnits = 0x10000000L,
		ResetColors = 0x20000000L,
		ResetGallery = 0x40000000L,
		ResetHorizontal = 0x80000000L,
		ResetLegend = 0x100000000L,
		ResetLimits = 0x200000000L,
		ResetOrder = 0x400000000L,
		ResetPointLabels = 0x800000000L,
		ResetScale = 0x1000000000L,
		ResetSeriesAppearanceLimit = 0x2000000000L,
		ResetSeriesSingle = 0x4000000000L,
		ResetStacked = 0x8000000000L,
		Resize = 0x10000000000L,
		ResizeAndRepaint = 0x20000000000L,
		ResizeRender = 0x40000000000L,
		Scale = 0x80000000000L,
		ScaleRecalculate = 0x100000000000L,
		ScrollBarLabelSizeRecalc = 0x200000000000L,
		Scrollbar = 0x400000000000L,
		Series = 0x800000000000L,
		SetAttributes = 0x1000000000000L,
		SetConstant = 0x2000000000000L,
		SetSerie = 0x4000000000000L,
		SetSeries = 0x8000000000000L,
		SetSeriesUsed = 0x10000000000000L,
		Title = 0x20000000000000L,
		Toggles = 0x40000000000000L,
		Unconditional = 0x80000000000000L,
		Update = 0x100000000000000L,
		UpdateAxes = 0x200000000000000L,
		UpdateDataAndView = 0x400000000000000L,
		UpdateLayout = 0x800000000000000L,
		UpdateMargins = 0x1000000000000000L,
		UpdateSeries = 0x2000000000000000L,
		UpdateSeriesAttributes = 0x1L,
		UpdateTrends = 0x2L,
		UpdateUpperData = 0x4L,
		UpdateUserInterface = 0x8L,
		UpdateView = 0x10L,
		VolumeChanged = 0x20L,
		Window = 0x40L,
		Zoom = 0x80L,
		AllBars = 0x100L,
		DataGridChanged = 0x200L,
		Deferred = 0x400L,
		Detection = 0x800L,
		FrameChanged = 0x1000L,
		FullChanged = 0x2000L,
		GalleryChanged = 0x4000L,
		LegendBoxChanged = 0x8000L,
		MenuBarChanged = 0x10000L,
		NoRepaint = 0x20000L,
		Paint3D = 0x40000L,
		ParentResized = 0x80000L,
		SizeChanged = 0x100000L,
		SizeRecalc = 0x200000L,
		ToolBarChanged = 0x400000L,
		Tracking = 0x800000L,
	}

	[Flags]
	public enum ScaleFlags
	{
		InvalidGallery = 0x1,
		IgnoreInvalDraw = 0x2,
	}

	[Flags]
	public enum SmoothFlags
	{
		Everything = 0x1,
		None = 0,
		SmoothingAntiAlias = 0x2,
		SmoothingSmooth = 0x4,

	}

	/// <summary>
	/// Draw takes AdornmentInfo and PaintInfo by ref, so an adornment can change the caller's
	/// copies of both.
	/// </summary>
	public interface IAdornment : IDisposable
	{
		AdornmentFlags Draw(AdornmentItem item, IGraphicsEx g, ref Rectangle r, ref AdornmentInfo info, ref PaintInfo paintInfo);
		AdornmentFlags Flags {get;}
		Color Color {get; set;}
		IAdornmentHost Host {get; set;}
		void Draw(Graphics g, Rectangle rectangle, Color clrBack);
		void GetInternalOffset(IAdornment adornment, DockArea position, out int offset, out int length);
		void RecalcLayout(AdornmentItem item, ref Rectangle r, ref Rectangle outerBorder, int internalDockPos);
	}

	public interface IAdornmentHost
	{
		IFrameAmbient FrameAmbient {get;}
		object GetElementInfo(IGraphicsEx graphics, AdornmentElement element);
		void DrawElement(IGraphicsEx graphics, AdornmentElement element, ref Rectangle bounds);
		void OnAdornmentDirty(bool redraw, bool layout);
		void PaintBackground(ref PaintInfo paintInfo, ref Rectangle bounds, DockBorder border);
		void RecalcLayout(bool paint);
		void SetElementInfo(AdornmentElement element, object value);
	}

	public interface IAmbientDisplay
	{
		void ShowContextMenu(Point position, IUIObject element, bool useDefaultMenu);
		Font AmbientFont { get; }
		/// <summary>
		/// PaintMarkBase.GetElementColor falls back to this when it has no explicit colour and the
		/// chart is not monochrome.
		/// </summary>
		Color GetElementColor(ElementColor element);
		int LogicalToPhysical(int value);
		void RecalcLayout();
		void Repaint();
	}

	public interface ICommand
	{
		CommandStates State {get; set;}
		ICommandCollection Commands {get;}
		ISubCommandList SubCommands {get;}
		int ImageIndex {get; set;}
		int ParentIndex {get; set;}
		int Position {get;}
		string Text {get; set;}
		bool Checked { get; set; }
		bool Enabled { get; set; }
		int ID { get; }
		CommandStyles Style { get; }
	}

	public interface ICommandCollection
	{
		Command this[int commandId] { get; }
		Command GetCommandFromIndex(int pos);
		ILinkHost LinkHost {get;}
		Image LoadImage(string name);
		ICommandPaint Painter {get; set;}
		bool DelayedInit(bool forceBitmapCreation);
		bool IgnoreDirty {get; set;}
		bool Interactive {get; set;}
		bool IsReserved(int id);
		bool PushCommand(object parent, int commandId, ICommand command, bool abort, IUIObject uiObject);
		event CommandEventHandler CommandChange;
		event CommandEventHandler CommandEvent;
		event DrawItemCmdEventHandler DrawItem;
		event MeasureItemCmdEventHandler MeasureItem;
		event RenderItemCmdEventHandler RenderItem;
		int GetCommandIndexFromID(int id);
		int GetGroupHead(ICommand command, out int offset);
		int Merge(ResourceSet asd, int z);
		int ProcessPush(object parent, int me, ICommand command, out int index);
		int ReserveCommands(int space);
		void Init(ResourceSet asd, int imageWidth, int idMin, int idMax, int firstId, ILinkHost linkUI);
		void OnCommandChange(object parent, int itemId, int uiType, int check, int expand);
		void OnCommandEvent(CommandsEventArgs e);
		void OnDrawItem(Graphics gfx, Font font, int parentId, int type, int left, int top, int width, int height, DrawItemCmdState state, int position);
		void OnMeasureItem(MeasureItemCmdEventArgs e);
		void OnRederItem(RenderItemCmdEventArgs e);
		void PushCommand(object parent, int me, ICommand command, Point position, CommandEventHandler callback, CommandMenuFlags menuStyle);
		void Remove(int id);
		void ResetReserved();
		void ShowCommandMenu(ICommand command, int id, object parent, Point position, CommandEventHandler callback, CommandMenuFlags menuStyle, IUIObject uiObject);
		Font Font { get; }
	}

	public interface ICommandPaint
	{
		CommandPaintStyle Style {get; set;}
		Font Font {get; set;}
		void Dispose();
		void Paint(ICommandCollection cmds, IGraphicsEx gx, ref Rectangle r, CommandPaintFlags flags, ICommand cmd, HiliteFlags hiliteFlags, ref CommandPaint cmdPaint, int nCmd, int nExtra);
		void SetImage(Image img, int wImg, int hImg);
		void OnDrawItem(ICommandCollection cmds, DrawItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd);
		void OnMeasureItem(ICommandCollection cmds, MeasureItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd);
		int SelectorBox { get; }
		int SeparatorGap { get; }
		Size SizeFull { get; }
		Size SizeGap { get; }
		void SyncSystem(bool force, CommandStyles style);
	}

	public interface ICommandUI
	{
		Font MenuFont {get;}
		Size MenuCheckSize {get;}
		bool IsClient {get;}
		void ShowMenu(object context, Point location, ICommandCollection coll, ICommand command, CommandEventHandler drawEvent, CommandMenuFlags flags, CommandEventHandler handler, IUIObject uio);
	}

	public interface IContainerX : ILinkHost
	{
		AttributesBase GetAttributesBase(int series, int point, object tag);
		Graphics CreateGraphics();
		LicenseTypes CheckExtension(string extensionName, out string message);
		bool ValidateSeriesGallery {get; set;}
		object Window {get;}
		string[] PaletteNames {get; set;}
		void Invalidate(Rectangle r);
		void NavigateToHyperlink(ILink link, bool forceCrossPost);
		void SetDirty();
	}

	/// <summary>
	/// ScaleInfoBase.RecalculateData reads Series, Points, X and GetSeriesAttributes from it, and
	/// copes with a null attribute collection.
	/// </summary>
	public interface IData
	{
		ILabelCollection GetValuesLegend(bool group);
		SeriesAttributesCollection GetSeriesAttributes();
		bool IsHidden(int serie, int p);
		double GetPointTotal(int point, out double dTotalPos, out double dTotalNeg);
		double GetSeriesTotal(int series, out double dmax, out double dmin);
		int GetPointIndex(int logicalPoint);
		int GetPointIndexFromOffset(int offsetedPoint);
		int RealTimeDataOffset {get;}
		int RealTimeHeadPosition {get;}
		int RealTimeLabelOffset {get;}
		void ResumeUpdate();
		int Series { get; set; }
		int Points { get; set; }
		IDataArray X { get; }
		IDataArray Y { get; }
		IDataArray YFrom { get; }
		void SuspendUpdate();
		bool InterpolateHidden { get; }
	}

	public interface IDataAmbient : IAmbient
	{
		PropertyDescriptorCollection CurrentDataSourceColumns {get;}
		PropertyDescriptorCollection GetDataSourceColumns(object dataSource);
		void InvalidatePoint(int range, GalleryProp flags, bool redraw, bool mode, int iShape);
		void ScrollPlotArea(int range, bool ingnoreType, bool redraw);
		void AdjustAxesScale();
		void ChangeDataSourceAtDesignTime();
		void DataChanged(DataValues data);
		void DataSizeChanged(DataValues data);
		bool FitNewValue(Axis axis, int series, int point, double value);
		SeriesAttributesCollection GetSeriesAttributes(DataValues data);
		ILabelCollection GetValuesLegend(DataValues data, bool group);
		bool IsSeriesStacked(int series);
		void ReadFromDataProvider(IDataProvider provider);
		void RemoveSeriesAttributes(int series);
		void ResetAxesScale();
		void SetData(DataValues data);
	}

	public interface IDataProvider
	{
		DataProviderFlags Flags {get;}
		PropertyDescriptorCollection GetItemProperties();
		bool MoveNext();
		event DataChangedEventHandler DataChanged;
		int Count {get;}
		int Position {get; set;}
		object Current {get;}
	}

	public interface IDualData
	{
		DataValues Data { get; }
		DataValues RawData { get; }
	}

	public interface IEngine3D
	{
		Shadow Shadow {get;}
		bool Rotated {get;}
		int AngleX {get;}
		int AngleY {get;}
		void DrawLine(IGraphicsEx g,Pen pen,int x1,int y1,int z1,int x2,int y2,int z2);
		bool IsVisible(int x,int y,int z, out Point3D output);
		void LineTo3D(IGraphicsEx g,Pen pen,int x,int y,int z);
		void MoveTo3D(IGraphicsEx g,int x,int y,int z);
		void Polygon3D(IGraphicsEx g, Point3D[]s,int sCount, Brush bkg, Pen outline);
		void Trapezoid(IGraphicsEx g, Point3D start,Point3D end, Brush inner,Pen outline, Brush frontBrush, Face face, Flag3D flags, int hTrapFactor,int wTrapFactor);
		void BeginPaint();
		void Cone(IGraphicsEx g, Point3D start,Point3D end, Brush inner,Pen outline, Brush frontBrush, Face face, Flag3D flags, int hTrapFactor,int wTrapFactor);
		void Cuboid(IGraphicsEx g, Point3D start,Point3D end, Brush inner,Pen outline, Brush frontBrush, Face face, Flag3D flags);
		void Cylinder(IGraphicsEx g, Point3D start,Point3D end, Brush inner,Pen outline, Brush frontBrush, Face face, Flag3D flags);
		void EndPaint();
		void EraseBkgnd(IGraphicsEx g,Color color);
		void PieSlice(IGraphicsEx g, ref Rectangle bounds,double startAngle,double extent, Brush innerBk,Pen outer, Flag3D flags,int depth,ref Rectangle inner,bool cullableFront,bool cullableBack);
		void Plane(IGraphicsEx g, Point3D[]s,int sCount, Brush bkg,Pen outline);
		Point Project(ref Point3D p);
		void Pyramid(IGraphicsEx g,Point3D start,Point3D end, Brush innerBk,Pen outlined, Brush frontBrush,Face face,Flag3D flags, int hTrapFactor,int wTrapFactor,int sides);
		void Resize(ref RECT rc,int maxWidth,int maxHeight,int maxDepth);
		void SelectColor(IGraphicsEx g, Brush inner,Color color,BorderEffect be);
		void SelectView(ref RECT parentrc, ref RECT clientrc, int minDepth,int maxDepth);
		void Transform(ref Point3D s);
	}

	public interface IFrameClient : IFrameAmbient
	{
		void LayoutClient(BarLayoutEventArgs e, LayoutClientState state);
		void GetAdornmentInfo(ref AdornmentInfo info);
		void PaintClient(PaintBar paintBar, IGraphicsEx gx, ref Rectangle bounds);
	}

	public interface IGalleryType
	{
		GalleryProp GetProperties(int gallery);
		int GetNumSeries(int gallery);
		object GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter);
		void Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint);
		void Reset();
	}

	public interface ILabelCollection
	{
		Size GetTextExtent(IGraphicsEx gs, Font newFont, bool centered, out bool maxValid);
		bool IsEmpty {get;}
		int Count {get;}
		int CountNotEmpty {get;}
		string this[int Ptr] {get; set;}
		void Clear();
	}

	public interface ILegendItemCollection
	{
		ILabelCollection Labels {get;}
		Size GetTextExtent(IGraphicsEx g, Font font, out bool hasAlt, out Size altExtent);
		bool DrawLine(PaintMarkBase m);
		bool GetHighlightArgs(Chart chart, int id, HighlightEventArgs eventArgs);
		bool HasKeyLegends {get;}
		bool NextItem(PaintMarkBase m, bool ascendingOrder, out string itemText, out string secondTextRow, out ILegendBoxItem itemObject, out int userFeedbackData);
		bool ShowInLegend {get;}
		int CountVisible();
		void AfterLoop(PaintMarkBase m);
		void BeforeLoop(PaintMarkBase m, bool ascendingOrder, bool rightToLeft, ref bool reversed);
	}

	public interface ILink
	{
		bool IsEmpty {get;}
		bool PostBack {get;}
		string FinalUrl {get;}
	}

	public interface ILinkHost
	{
		string GetCrossPostUrl(string href, string postData);
		string GetPostBackUrl(string href, bool sendData);
		string ResolveUrl(string hyperlink);
		bool HasUrls { get; set; }
		string ExpandMacros(string text, IUIObject owner);
		int GetExtensionIndex(object data);
	}

	public interface IListPersist
	{
		int GetIndexes(out string[] indexes);
		object ItemFromIndex(int[] indexes);
		void EnumeratedItemToIndex(object enumItem, out int[] indexes, out object item);
		void SetItem(int[] indexes, object item);
		void Clear();
	}

	public interface IPaintDCHost
	{
		IUIObject BuildUIObject(object data);
	}

	/// <summary>A store that persistable objects write themselves to and read themselves from:
	/// each Serialize call reads or writes one named value, depending on the store.</summary>
	public interface IPersistBase
	{
		EventHandler CreateObjectDelegate { get; set; }
		CultureInfo Culture { get; set; }
		int FileContents { get; set; }
		int FileVersion { get; set; }
		PersFlags Flags { get; set; }
		bool Start(object target, string name, PersFlags flags);
		bool CanSerialize(string name);
		bool OpenElement(string name);
		void CloseElement();
		/// <summary>
		/// value is ref, so a single call can serve both directions: the store reads the field when
		/// writing and assigns it when reading.
		/// </summary>
		bool Serialize(string name, ref bool value, bool defaultValue);
		bool Serialize(string name, ref int value, int defaultValue);
		bool Serialize(string name, ref short value, short defaultValue);
		bool Serialize(string name, ref double value, double defaultValue);
		bool Serialize(string name, ref float value, float defaultValue);
		bool Serialize(string name, ref string value);
		bool Serialize(string name, ref Color value);
		bool Serialize(string name, ref Point value);
		bool Serialize(string name, ref Image value);
		bool Serialize(string name, ref Font value);
		Enum Serialize(string name, Enum value, Enum defaultValue);
		object Serialize(string name, object value, string typeName, ObjFlags flags);
	}

	public interface IPersistable
	{
		void Serialize(bool bSave, IPersistBase ser);
	}

	public interface IRequiresAmbient
	{
		void SetAmbient(IAmbient Ambient);
	}

	public interface IRequiresIndex
	{
		void SetIndex(int index);
	}

	/// <summary>
	/// EmbeddedScrollBar.SetPosition calls this, passing itself, after a change that survives
	/// clamping, so the container reads the new Position from sb.
	/// </summary>
	public interface IScrollBarContainer
	{
		void UpdateScrollPosition(EmbeddedScrollBar sb);
	}

	public interface ISubCommandList : IEnumerable
	{
		int this[int index] { get; }
		int VirtualCount {get;}
		int Count { get; }
		int SelectedIndex { get; set; }
		int IndexOf(int commandId);
		void Insert(int index, int commandId);
		void Insert(int index, CommandId commandId);
		void RemoveAt(int index);
	}

	public interface IUIObjPaint
	{
		void GetPaintLocation(out object objId, out Rectangle r);
	}

	public interface IHitTestElement
	{
		HitType HitType {get;}
		object ContextData {get;}
	}
	public interface IUIObject : IHitTestElement
	{
		object GetValue(UIValue value);
		string GetString(UIString what);
		bool MouseTrack(int mx, int my);
		int GetCommandMenu();
		void OnCommandEvent(object sender, CommandsEventArgs e, ref bool processed);
	}

	/// <summary>
	/// Begin, track and end follow the same order as EmbeddedScrollBar's BeginTrack, Track and
	/// EndTrack.
	/// </summary>
	public interface IUIObjectTrack : IUIObject
	{
		UITrackDirection BeginMouseTrack(int x, int y);
		void EndMouseTrack(int nHitX, int nHitY);
		void MouseTracking(int nHitX, int nHitY);
	}

	/// <summary>A bar the frame docks around the chart (DockableBar).</summary>
	public interface IDockableBar
	{
		System.Windows.Forms.Control Control { get; }
		DockArea Dock { get; }
		int ExternalGap { get; }
		IFrame Frame { get; }
		bool Visible { get; set; }
		int ZOrder { get; }
		void AddToFrame(DockableFrameCore frame);
		int BarEvent(BarEvent barEvent, object param);
		/// <summary>
		/// paintInfo comes by ref, so a bar can change the caller's copy.
		/// </summary>
		bool Paint(PaintBar paintBar, ref PaintInfo paintInfo);
		bool PaintTest(LayoutFlag flags);
		bool PaintTest(PaintBar paintBar);
		void RecalcLayout(BarLayoutEventArgs e);
	}

	/// <summary>The drawing surface the chart paints on: a Graphics with the chart's own
	/// helpers (rotated text, smoothing modes, the object being painted).</summary>
	public interface IGraphicsEx : IDisposable
	{
		/// <summary>
		/// EmbeddedScrollBar.Paint draws directly on this Graphics rather than through the other
		/// members.
		/// </summary>
		Graphics Graphics { get; }
		Region Clip { get; set; }
		Matrix Transform { get; set; }
		SmoothFlags Smooth { get; set; }
		GraphicsExCaps Caps { get; }
		object CurrentObject { get; set; }
		float GetFontHeight(Font font);
		SizeF MeasureString(string text, Font font);
		void DrawArc(Pen pen, int x, int y, int width, int height, double startAngle, double sweepAngle);
		void DrawCurve(Pen pen, Point[] points, int offset, int segments, float tension);
		void DrawEllipse(Pen pen, int x, int y, int width, int height);
		void DrawImage(Image image, int x, int y);
		void DrawImage(Image image, int x, int y, Rectangle source);
		void DrawImage(Image image, Rectangle destination);
		void DrawImage(Image image, RectangleF destination);
		void DrawImage(Image image, Rectangle destination, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit, ImageAttributes attributes);
		void DrawLine(Pen pen, int x1, int y1, int x2, int y2);
		void DrawPath(Pen pen, GraphicsPath path);
		void DrawPolygon(Pen pen, Point[] points);
		void DrawPolygonBorder(Pen pen, Point[] points);
		void DrawRectangle(Pen pen, Rectangle rect);
		void DrawRectangle(Pen pen, int x, int y, int width, int height);
		void DrawString(string text, Font font, Brush brush, Rectangle layout, StringFormat format);
		void DrawString(string text, Font font, Brush brush, RectangleF layout, StringFormat format);
		void DrawString(string text, Font font, Brush brush, int x, int y, StringFormat format);
		void DrawStringAngle(string text, Font font, Brush brush, Point origin, StringFormat format, float angle);
		void DrawStringAngle(string text, Font font, Brush brush, Rectangle layout, StringFormat format, float angle);
		void DrawStringAngle(string text, Font font, Brush brush, Rectangle layout, StringFormat format, float angle, Point center);
		void DrawStringAngle(string text, Font font, Brush brush, RectangleF layout, StringFormat format, float angle, Point center);
		void FillEllipse(Brush brush, int x, int y, int width, int height);
		void FillPath(Brush brush, GraphicsPath path);
		void FillPie(Brush brush, Rectangle rect, double startAngle, double sweepAngle);
		void FillPolygon(Brush brush, Point[] points);
		void FillRectangle(Brush brush, Rectangle rect);
		void FillRectangle(Brush brush, int x, int y, int width, int height);
		void FillRectangles(Brush brush, Rectangle[] rects);
		void RenderToolBarCommand(int commandId, IUIObject owner, Rectangle bounds);
	}

	[Flags]
	public enum LicenseFeatures : long
	{
		CallerMismatch = 0x1L,
		CallerRestricted = 0x2L,
		CallerVerified = 0x4L,
		CryptographyDoesNotVerify = 0x8L,
		CryptographySHA1Null = 0x10L,
		CryptographyStringNotValid = 0x20L,
		CryptographyVerifyHashFalse = 0x40L,
		CryptographyVerifyHashThrows = 0x80L,
		Days = 0x100L,
		Expired = 0x200L,
		ExpiredMessage = 0x400L,
		Extended = 0x800L,
		Extra = 0x1000L,
		GraceDays = 0x2000L,
		Initialized = 0x4000L,
		Invalid = 0x8000L,
		Message = 0x10000L,
		None = 0,
		OmitTrialLimit = 0x20000L,
		Override = 0x40000L,
		Pending = 0x80000L,
		Protection = 0x100000L,
		Registered = 0x200000L,
		Reserved1 = 0x400000L,
		Reserved2 = 0x800000L,
		Reserved3 = 0x1000000L,
		Reserved4 = 0x2000000L,
		Reserved5 = 0x4000000L,
		Reserved6 = 0x8000000L,
		Serial = 0x10000000L,
		SerialPrefix = 0x20000000L,
		TimeLimited = 0x40000000L,
		TrialLimit = 0x80000000L,
		Unverified = 0x100000000L,
		Validated = 0x200000000L,
		VerificationCode = 0x400000000L,
		Watermark = 0x800000000L,
	}
}
