/*
 * Serves as the drawing and mouse-input surface of a Chart. OnPaint either renders straight to the
 * screen or, with the CacheImage style, into a bitmap it reuses until the ClearBackBuffer flag is
 * raised. Each mouse event goes first to chart extensions, then to the chart's own events (which
 * can set Handled), and only then to the chart element under the pointer. Drags follow a fixed
 * order: BeginMouseTrack on a single left press, MouseTracking on each move, EndMouseTrack on
 * release, with m_tracker, m_lastTracker and m_trackDir holding the drag state between events.
 * When no element takes the drag, the surface itself draws a zoom rectangle or crosshairs.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Windows.Forms;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Internal.UI;

namespace DravoTec.WinForms
{
	#region class ChartSurface implementation
	// chart canvas class
	internal sealed class ChartSurface : Control,
		IHitTest, IHighlightSource,
		ISettingsPageProvider, ITipSource, IUIObjectTrack
	{
		#region fields

		/// <summary>
		/// Menu id returned by GetCommandMenu, which ShowContextMenu uses as the first item when
		/// the right-click hits the surface itself.
		/// </summary>
		private const int ChartMenuId = 34;

		private Chart m_chart;
		private IAmbient m_ambient;
		/// <summary>
		/// Read once here, so later reads use the object ScaleInfo returned at construction.
		/// </summary>
		private ScaleInfoBase m_scaleInfo;
		/// <summary>
		/// Client area minus the border, as laid out in OnResize; DisplayRectangle returns it.
		/// </summary>
		private Rectangle m_displayRectangle;
		/// <summary>
		/// Written through ObjectAt's out parameter; HitType reports it when no drag is running.
		/// </summary>
		private HitType m_hitTest;
		/// <summary>
		/// Object picked on mouse down; click, double-click, mouse-up and the context menu act on
		/// it, and mouse-up sets it back to null.
		/// </summary>
		private IUIObject m_lastTracker;
		/// <summary>
		/// Non-null only while a drag is in progress; meanwhile tooltips, hover highlighting and
		/// new mouse-downs are suppressed.
		/// </summary>
		private IUIObjectTrack m_tracker;
		private TooltipController m_service;
		/// <summary>
		/// True after an extension consumed a mouse move, so GetTip returns null.
		/// </summary>
		private bool m_skipTip;
		private DragMode m_trackDir;
		/// <summary>
		/// Client coordinates, centred on startingPoint and clipped to the plot area.
		/// </summary>
		private Rectangle zoomRect;
		private Point startingPoint;
		/// <summary>
		/// Point.Empty means no crosshair has been drawn yet in this drag.
		/// </summary>
		private Point lastPoint;
		private ChartOverlay m_overlay;
		/// <summary>
		/// Pane track found under the pointer by the last mouse move; on mouse down it replaces the
		/// hit object.
		/// </summary>
		private ChartPane splitter;
		private HighlightEventHandler m_highlightedHandler;
		private IHighlightManager m_highlight;
		private Control contextMenuHost;
		private Cursor m_zoomCursor;
		/// <summary>
		/// Rendered chart image, used only with the CacheImage style.
		/// </summary>
		private Bitmap m_backBuffer;

		#endregion fields

		#region constructor/destructor

		public ChartSurface(Chart chart)		// constructor
		{
			SuspendLayout();
			m_chart = chart;
			m_ambient = chart;
			m_scaleInfo = m_ambient.ScaleInfo;
			// set default behaviour
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// This call runs after the first one, so OptimizedDoubleBuffer ends up off;
			// ShowOverlay and HideOverlay switch it later.
			SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer, false);

            m_service = new TooltipController(this, this, 2000, 30000);
			m_highlight = m_chart.Highlight;
			// The handler delegate is kept in a field so the same instance can later be removed.
			EnableHighlight(true);
			// Loads the icon as a manifest resource scoped to this type's namespace.
			m_zoomCursor = new Cursor(typeof(ChartSurface), "Res.ZoomCursor.ico");
			ResumeLayout();
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				m_service.Dispose();
				if (m_backBuffer != null)
				{
					// Nulled so a later OnPaint would allocate a new bitmap.
					m_backBuffer.Dispose();
					m_backBuffer = null;
				}
			}
			m_zoomCursor.Dispose();
			base.Dispose(disposing);
		}

		#endregion constructor/destructor

		#region IHighlightSource implementation

		/// <summary>
		/// When nothing is hit, ObjectAt returns this surface, which does not implement
		/// IHighlightObject, so the answer is false.
		/// </summary>
		bool IHighlightSource.IsHighlight(Chart settings, Point pt, HighlightEventArgs e)
		{
			IUIObject uio = this.ObjectAt(pt.X, pt.Y);
			IHighlightObject seg = uio as IHighlightObject;
			if (seg != null)
				return seg.IsHighlight(m_chart, uio.ContextData, e);
			return false;
		}

		void IHighlightSource.ResetMouse()
		{
			ResetMouseEventArgs();
		}

		private void EnableHighlight(bool enable)
		{
			if (enable)
			{
				if (m_highlightedHandler == null)
					m_highlightedHandler = new HighlightEventHandler(OnHighlighted);
				m_highlight.Highlighted += m_highlightedHandler;
			}
			else
			{
				m_highlight.Highlighted -= m_highlightedHandler;
				m_highlightedHandler = null;
			}
		}

		private void OnHighlighted(object sender, HighlightEventArgs e)
		{
			HighlightModes mode = e.Mode;
			// Transition notifications are ignored; every other mode marks the back buffer stale
			// so the next paint redraws.
			if ((mode & HighlightModes.Transition) != 0)
				return;
			RefreshChart();
		}

		#endregion

		#region singleton tooltips

		string ITipSource.GetTip(Point pt)
		{
			// An extension owns the mouse, so no tip is shown.
			if (m_skipTip)
				return null;

			IUIObject uio = this.ObjectAt(pt.X, pt.Y);
			// The surface's own GetString returns an empty string, so empty chart areas have no
			// tip unless a GetTip handler sets Text.
			string tip = uio.GetString(UIString.Tip);
			GetTipEventArgs e = new GetTipEventArgs(uio, tip);
			m_chart.OnGetTip(e);
			return e.Text;
		}

		bool ITipSource.ToolTipsEnabled()
		{
            // Tips are shown only while no drag is running.
            return m_chart.ToolTips && m_tracker == null;
		}

        internal void ShowTip(string toolTip)
        {
            try
            {
                m_service.ShowAtCursor(toolTip);
            }
            catch (SecurityException)
            {
                // Ignore. Tooltips just won't be visible if a security exception occurs.
            }
        }

        internal void HideTip()
        {
            try
            {
                m_service.HideToolTip();
            }
            catch (SecurityException)
            {
                // Ignore. Tooltips just won't be visible if a security exception occurs.
            }
        }

        internal void RefreshTip(string toolTip)
        {
            try
            {
                m_service.SetPersistentText(toolTip);
            }
            catch (SecurityException)
            {
                // Ignore. Tooltips just won't be visible if a security exception occurs.
            }
        }

		#endregion singleton tooltips

		#region message handlers

		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting is skipped while the chart serializes and when the client area has zero
			// width or height.
			if (m_chart.IsSerializing)
				return;

			Rectangle rc = ClientRectangle;

			if (rc.Width == 0 || rc.Height == 0)
				return;

            bool cacheImages = m_chart.HasChartStyle(ChartStyles.CacheImage);
            IGraphicsEx gr;

            if (cacheImages)
            {
                if (m_backBuffer != null)
                {
                    // Reuses the cached image unless someone raised ClearBackBuffer since the last
                    // render.
                    if ((m_scaleInfo.m_pendingUpdates & RepaintFlags.ClearBackBuffer) == 0)
                    {
                        e.Graphics.DrawImage(m_backBuffer, rc.Location);
                        PaintOverlay(e.Graphics);
                        return;
                    }
                    m_backBuffer.Dispose();
                }
                // The new bitmap matches the current client size exactly.
                m_backBuffer = new Bitmap(rc.Width, rc.Height);
                Graphics g = Graphics.FromImage(m_backBuffer);
                gr = new GraphicsEx(g);
            }
            else
            {
                gr = new GraphicsEx(e.Graphics, false);			// painter
            }

            // The frame paints the border and shrinks rc by ref to the inner area; scale info and
            // chart content are then computed for that smaller rectangle.
            PaintBar pb = m_chart.Frame.PaintInClient(gr, ref rc, PaintBar.All);		// paint border
            m_ambient.UpdateScaleInfo(gr, false, rc);	// recalculate rcChart (static side)
            m_chart.BeginPaint(pb, gr);

            if (cacheImages)
                e.Graphics.DrawImage(m_backBuffer, ClientRectangle.Location);

            // Cleared on both paths, so the next cached paint reuses the bitmap.
            m_scaleInfo.m_pendingUpdates &= ~RepaintFlags.ClearBackBuffer;
            PaintOverlay(e.Graphics);
            ((IDisposable)gr).Dispose();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			m_displayRectangle = ClientRectangle;
			IFrame frame = m_chart.Frame;
			if (!frame.FullBorder)
			{
				IAdornment border = frame.Border;
				if (border != null)
				{
					Rectangle rcBorder = m_displayRectangle;
					// RecalcLayout shrinks m_displayRectangle by ref; rcBorder exists only to fill
					// the second ref argument.
					border.RecalcLayout(AdornmentItem.All, ref m_displayRectangle, ref rcBorder, 0);
				}
			}
            m_chart.ApplyRepaintFlags(RepaintFlags.ResizeAndRepaint);
		}

		private void RefreshChart()
		{
			m_chart.ApplyRepaintFlags(RepaintFlags.ClearBackBuffer);
		}

        private void PaintOverlay(Graphics g)
        {
            if (m_overlay != null)
            {
                // Watermark and overlay draw after the chart content, so they sit on top.
                MarkPainter.DrawWatermark(new GraphicsEx(g), m_chart, 0.4f);
                m_overlay.Draw(g);
            }
        }

		#endregion message handlers

		#region hit testing

		public IUIObject ObjectAt(int xClient, int yClient)
		{
			// A new painter runs per call; as a side effect m_hitTest is overwritten.
			MarkPainter hitTestLogic = new MarkPainter(m_chart, true, true);
			IUIObject uio = hitTestLogic.HitTest(xClient, yClient, out m_hitTest);
			if (uio == null)
				uio = this;
			return uio;
		}

		HitType IHitTestElement.HitType
		{
			get
			{
				// During a drag, the drag kind wins over the last hit result.
				switch (m_trackDir)
				{
					case DragMode.Scroll:
						return HitType.Scroll;
					case DragMode.Zoom:
						return HitType.Zoom;
				}
				return m_hitTest;
			}
		}

		object IHitTestElement.ContextData { get { return null; } }

		IHitTestElement IHitTest.HitTest(int x, int y)
		{
			return ObjectAt(x, y);
		}

		#endregion hit testing

		#region overlay

		/// <summary>
		/// Returns true when mouse-down handling should continue. An open overlay is hidden and
		/// handling goes on; a toggle gesture opens the overlay and stops; any other press just
		/// goes on.
		/// </summary>
		private bool ProcessOverlayToggle(MouseEventArgs e)
		{
			if (m_overlay != null)
			{
				HideOverlay();
				return true;
			}

			if (AdornmentRenderer.IsOverlayToggle(e))
			{
				ShowOverlay();
				return false;
			}
			return true;
		}

		private void ShowOverlay()
		{
			// Double buffering stays on while the overlay is shown.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			m_overlay = new ChartOverlay(this, m_ambient, 2, 30000);
			Invalidate();
		}

		private void HideOverlay()
		{
			m_overlay.Dispose();
			// Restores buffering from the chart's DoubleBuffer style, and Refresh repaints at
			// once.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, (m_chart.ExtraStyle & ChartStyles.DoubleBuffer) != 0);
			m_overlay = null;
			Refresh();
		}

		#endregion overlay

		#region state

		internal void ResetState()
		{
			RestoreCursor();
			m_skipTip = false;
			m_trackDir = DragMode.None;
			m_tracker = null;
		}

		internal IUIObject GetActiveObject()
		{
			if (m_lastTracker != null)
				return m_lastTracker;
			return this;
		}

		#endregion state

		#region mouse message handlers

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// With an expired license, the press only shows the upgrade prompt.
			if (((ILicense)m_chart.License).Expired)
			{
				LogoAdornment.ShowUpgradePrompt(m_chart);
				return;
			}

			// A second press during a drag is ignored.
			if (m_tracker != null)
				return;

			m_chart.Focus();

			if (!ProcessOverlayToggle(e))
				return;

			if (m_chart.ShouldSerializeExtensions())
			{
				if (m_chart.Extensions.InvokeExtensionMethod(ExtensionKind.MouseHandler, IMouseXMethod.MouseDown, new object[] { e }))
					return;
			}

			IUIObject mouseHitObject = this.ObjectAt(e.X, e.Y);
			HitTestEventArgs hte = new HitTestEventArgs(e, this, mouseHitObject);
			// Taken before the chart's handler runs, so the handler cannot affect which presses
			// start tracking.
			int clickCount = AdornmentRenderer.GetClickCount(e);
			m_chart.OnMouseDown(hte);
			if (hte.Handled)
				return;

			m_chart.SetActiveState(false);
			if (splitter != null) // pane splitter takes precedence
				mouseHitObject = splitter;

			m_lastTracker = mouseHitObject;
			m_tracker = null;

			// Only a single left click can start tracking; other presses only record
			// m_lastTracker.
			if (e.Button != MouseButtons.Left || clickCount != 1)
				return;

			if (m_chart.Zoom || m_chart.Crosshairs)
			{
				// If the hit element will not track, highlighting is cleared and the surface takes
				// over, so zoom or crosshairs start. For example, pressing on a marker with Zoom
				// on falls back to the surface, whose MouseTrack is true inside the plot area.
				if (!mouseHitObject.MouseTrack(e.X, e.Y))
				{
					m_highlight.ClearHighlight(null);
					m_lastTracker = this;
				}
			}

			if (m_lastTracker.MouseTrack(e.X, e.Y))
			{
				// Any object returning true from MouseTrack must implement IUIObjectTrack for this
				// cast to succeed; the returned direction selects the cursor.
				m_tracker = (IUIObjectTrack)m_lastTracker;
				SetSplitFocus(m_tracker.BeginMouseTrack(e.X, e.Y));
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// While dragging, only a left release ends the drag.
			if (m_tracker != null && e.Button != MouseButtons.Left)
				return;

			if (m_chart.ShouldSerializeExtensions())
			{
				if (m_chart.Extensions.InvokeExtensionMethod(ExtensionKind.MouseHandler, IMouseXMethod.MouseUp, new object[] { e }))
					return;
			}

			m_skipTip = false;
			HitTestEventArgs hte = new HitTestEventArgs(e, this, m_lastTracker);
			m_chart.OnMouseUp(hte);
			// m_lastTracker is null when the press was stopped early, for example by the overlay
			// toggle or an extension.
			if (hte.Handled || m_lastTracker == null)
				return;

			if (e.Button == MouseButtons.Left && m_highlight != null)
			{
                m_highlight.ClearHighlight(null);
				m_highlight.Ignore(this);
			}

			if (e.Button == MouseButtons.Right)
			{
				// The menu opens for the object picked on mouse down, not for the one under the
				// release point.
				ShowContextMenu(new Point(e.X, e.Y), m_lastTracker, false);
			}
			else if (m_tracker != null)
			{
				m_tracker.EndMouseTrack(e.X, e.Y);
				RestoreCursor();
				m_tracker = null;
			}
			else if (((ILinkHost)m_ambient).HasUrls)
			{
				object url = m_lastTracker.GetValue(UIValue.Link);
				if (url != null)
					m_chart.OnProcessUrl(m_lastTracker);
			}

			// Every mouse-up that gets this far clears the picked object.
			m_lastTracker = null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (m_chart.ShouldSerializeExtensions())
			{
				if (m_chart.Extensions.InvokeExtensionMethod(ExtensionKind.MouseHandler, IMouseXMethod.MouseMove, new object[] { e }))
				{
					m_skipTip = true;
					return;
				}
			}

			m_skipTip = false;
			// The chart's event sees the current tracker, which is null when no drag is running.
			HitTestEventArgs hte = new HitTestEventArgs(e, this, (IHitTestElement)m_tracker);
			m_chart.OnMouseMove(hte);
			if (hte.Handled)
				return;

			if (m_tracker != null)
			{
				m_tracker.MouseTracking(e.X, e.Y);
				return;
			}

			// Stops when the tooltip controller reports it cleared a stale tip.
			if (m_service.ClearIfStale())
				return;

			if (m_highlight != null)
				m_highlight.OnMouseMove(e.X, e.Y, this);

			if (m_chart.IsChangeAllowed(AllowChanges.ResizePanes))
			{
				// Resets the cursor set for the previous splitter before looking up the new one.
				if (splitter != null)
					RestoreCursor();
                splitter = m_chart.Panes.GetTrackAt(e.X, e.Y);
				if (splitter != null)
				{
					// A splitter under the pointer gets the split cursor and skips the link check.
					SetSplitFocus();
					return;
				}
			}

			if (((ILinkHost)m_ambient).HasUrls)
			{
				IUIObject hit = this.ObjectAt(e.X, e.Y);
				ILink url = null;
				// Reference comparison; the surface itself carries no link.
				if ((object)hit != this)
				{
					url = hit.GetValue(UIValue.Link) as ILink;
					// Links without a FinalUrl count as no link, so the cursor is restored.
					if (url != null && url.FinalUrl == null)
						url = null;
				}

				if (url != null)
					SetHandCursor();
				else
					RestoreCursor();
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
            m_chart.OnMouseClick(new HitTestEventArgs(e, this, m_lastTracker));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
            m_chart.OnMouseDoubleClick(new HitTestEventArgs(e, this, m_lastTracker));
		}

		#endregion mouse message handlers

		#region IUIObject implementation

		int IUIObject.GetCommandMenu()
		{
			ICommand cmd = m_ambient.GetCommand(CommandId.EditTitle);
			if (m_chart.IsChangeAllowed(AllowChanges.Titles))
				cmd.Enabled = m_chart.Titles.Count == 0 || !m_chart.Titles[0].RichText;
			else
				cmd.Enabled = false;
			return ChartMenuId;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool stop)
		{
		}

		string IUIObject.GetString(UIString what)
		{
			return string.Empty;
		}

		object IUIObject.GetValue(UIValue value)
		{
			switch (value)
			{
				case UIValue.Color1:
					return m_chart.BackColor;
				case UIValue.Color2:
					return Color.Black;
			}
			return null;
		}

		bool IUIObject.MouseTrack(int xClient, int yClient)
		{
			// With zoom on, tracking starts only inside the plot area. Otherwise the Crosshairs
			// setting decides, anywhere on the surface.
			if (m_chart.Zoom && m_ambient.ScaleInfo.m_rcChart.Contains(xClient, yClient))
				return true;

			return m_chart.Crosshairs;
		}

		#endregion IUIObject implementation

		#region IUIObjectTrack implementation

		UITrackDirection IUIObjectTrack.BeginMouseTrack(int xClient, int yClient)
		{
			startingPoint = new Point(xClient, yClient);
			zoomRect = new Rectangle(xClient, yClient, 0, 0);

			// Crosshair drags run in Scroll mode.
			m_trackDir = m_chart.Zoom ? DragMode.Zoom : DragMode.Scroll;
			// Empty, so the first DrawRects in MouseTracking draws no crosshair.
			lastPoint = Point.Empty;

			if (m_trackDir == DragMode.Zoom)
				SetZoomCursor();
			// None matches no case in SetSplitFocus, so the cursor set here stays.
			return UITrackDirection.None;
		}

		void IUIObjectTrack.MouseTracking(int xClient, int yClient)
		{
			HideTip();
			// Reversible drawing: this call erases the previous frame or crosshair, and the call
			// after the update draws the new one.
			DrawRects();

			int dx = Math.Abs(startingPoint.X-xClient);
			int dy = Math.Abs(startingPoint.Y-yClient);

			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				if (dx >= dy)
					dx = dy;
				else
					dy = dx;
			}

			// The rectangle is mirrored around the start point. Start (100,80) and pointer
			// (130,90) give dx 30, dy 10 and the rectangle (70,70,60,20); with Shift held both
			// become 10, giving the square (90,70,20,20).
			zoomRect = new Rectangle(startingPoint.X-dx, startingPoint.Y-dy, dx*2, dy*2);
			zoomRect.Intersect((Rectangle)m_scaleInfo.m_rcChart);
			lastPoint = new Point(xClient, yClient);
			DrawRects();

			// The coordinate tip appears only in crosshair mode with tooltips on.
			if (m_trackDir != DragMode.Scroll || !m_chart.ToolTips)
				return;

			// On horizontal charts the X axis runs vertically, so the pixel coordinates are
			// swapped before conversion.
			if (m_scaleInfo.m_bHorizontal)
				AdornmentRenderer.SwapCoordinates(ref xClient, ref yClient);

			CultureInfo ci = m_chart.Culture;
			string text = string.Format(ci, "{0}, {1}", m_chart.AxisX.GetActiveFormat().FormatNumber(m_chart.AxisX.PixelToValue(xClient)), m_chart.AxisY.GetActiveFormat().FormatNumber(m_chart.AxisY.PixelToValue(yClient)));
			// With GetTipDrag, handlers may rewrite the coordinate text.
			if (m_chart.HasChartStyle(ChartStyles.GetTipDrag))
			{
                GetTipEventArgs ee = new GetTipEventArgs(this, text);
                m_chart.OnGetTip(ee);
                text = ee.Text;
			}

			Rectangle rc = ClientRectangle;
			if (rc.Contains(xClient, yClient))
				ShowTip(text);
		}

		void IUIObjectTrack.EndMouseTrack(int xClient, int yClient)
		{
			switch (m_trackDir)
			{
				case DragMode.Scroll:
                    if (m_chart.ToolTips)
						HideTip();
					// One more reversible draw erases the last crosshair.
					DrawRects();
					break;
				case DragMode.Zoom:
					// Passes the corners of the clipped rectangle; Update repaints at once.
					m_chart.ApplyUserZoom(zoomRect.X, zoomRect.Y, zoomRect.Right, zoomRect.Bottom);
					Update();
					break;
			}
			m_trackDir = DragMode.None;
		}

		#endregion IUIObjectTrack implementation

		#region rectangle zooming

		private void DrawRects()
		{
			try
			{
				DrawRects2();
			}
			catch (SecurityException) // Security Permission section
			{
				// just don't draw zoom rects
			}
		}

		private void DrawRects2()
		{
			if (m_trackDir == DragMode.Zoom)
			{
				// A rectangle clipped entirely outside the plot area is not drawn.
				if (zoomRect.IsEmpty)
					return;
				ControlPaint.DrawReversibleFrame(RectangleToScreen(zoomRect), Color.Transparent, FrameStyle.Dashed);
				return;
			}

			// Crosshair lines span the control area in screen coordinates; each line is drawn only
			// when the pointer lies within that line's range.
			Rectangle rc = RectangleToScreen((Rectangle)m_scaleInfo.m_rcControl);
			if (lastPoint.IsEmpty)
				return;

			Point pt = PointToScreen(lastPoint);
			if (pt.Y >= rc.Y && pt.Y <= rc.Bottom)
				ControlPaint.DrawReversibleLine(new Point(rc.Left, pt.Y), new Point(rc.Right, pt.Y), Color.Transparent);
			if (pt.X >= rc.X && pt.X <= rc.Right)
				ControlPaint.DrawReversibleLine(new Point(pt.X, rc.Top), new Point(pt.X, rc.Bottom), Color.Transparent);
		}

		internal void InvalidateScrollBand(int delta, bool updateAxis, bool useMinorStep)
		{
			// delta is in axis steps; zero does nothing.
			if (delta == 0)
				return;

			Axis axis = m_chart.AxisX;

			if (m_chart.ShouldSerializeLegendBox() && ((ILegendItemCollection)axis).ShowInLegend)
				m_chart.LegendBox.Repaint();
			if (m_chart.ShouldSerializeDataGrid())
				m_chart.DataGrid.Repaint();

			// 3D, uneven spacing or X data cannot be shifted as pixels, so the whole chart is
			// redrawn.
			if (m_scaleInfo.IsFlag(AttributesFlags.Show3D) || !m_scaleInfo.EvenSpacing || m_scaleInfo.m_bUseXData)
			{
				RefreshChart();
				return;
			}

			try
			{
				// Crosshairs are erased before the pixels move and redrawn afterwards; otherwise
				// the reversible lines would scroll with the image.
				if (m_trackDir != DragMode.None)
					DrawRects();

				Rectangle rc = (Rectangle)m_scaleInfo.m_rcChart;
				double step = useMinorStep ? Math.Abs(axis.MinorStep) : 1d;
				bool centered = (m_scaleInfo.m_dwTypeProp & GalleryProp.Centered) != 0 && !m_scaleInfo.m_bUseXData;
				int offset = centered ? m_scaleInfo.m_xyDist / 2 : 0;
				// Pixels to shift: delta 2, step 1 and 25 pixels per unit give -50.
				int scroll = (int)(-(delta * step * axis.PixelsPerUnit));
				// Band length: xyDist 20 with 10 marks gives 180 when centred and 200 otherwise.
				int length = centered ? m_scaleInfo.m_xyDist * (m_scaleInfo.m_nNumMark - 1) : m_scaleInfo.m_xyDist * m_scaleInfo.m_nNumMark;

				int axisSize;
				if (updateAxis)
				{
					GraphicsEx g = new GraphicsEx(CreateGraphics());
					axisSize = axis.GetAdjustedSize(m_scaleInfo, g);
					g.Dispose();
				}
				else
					axisSize = 6;

				if (m_scaleInfo.m_bHorizontal)
				{
					rc.X -= axisSize;
					rc.Width += axisSize;
					rc.Height -= offset;
					rc.Y = rc.Bottom - length + 1;
					// Horizontal charts scroll vertically, with the band widened to the left by
					// the axis size.
					AdornmentRenderer.ScrollWindow(this, 0, -scroll, rc, RedrawKind.ScrollArea);
				}
				else
				{
					// The band reaches down over the axis and starts after the half-spacing
					// offset.
					rc.Height += axisSize;
					rc.X += offset + 1;
					rc.Width = length - 1;
					AdornmentRenderer.ScrollWindow(this, scroll, 0, rc, RedrawKind.ScrollArea);
					Rectangle rcInvalid = rc;

					int markerSize = (m_scaleInfo.m_dwTypeProp & GalleryProp.Marker) != 0 ? m_chart.AllSeries.Attributes.markerSize : 0;

					// Thin strips at both ends and along the band, sized by the marker, are
					// repainted because markers may straddle the scrolled edge.
					if (centered)
					{
						rcInvalid.X = rc.X - markerSize - 1;
						rcInvalid.Width = markerSize + 2;
						Invalidate(rcInvalid);
						rcInvalid.X = rc.Right - 1;
						rcInvalid.Width = markerSize + 2;
						Invalidate(rcInvalid);
						rcInvalid = new Rectangle(rc.X - markerSize - 1, rc.Y - markerSize - 1, rc.Width + (markerSize + 1) * 2, (markerSize + 1) * 2);
						Invalidate(rcInvalid);

						if (!updateAxis)
						{
							rcInvalid.Y = rc.Bottom;
							Invalidate(rcInvalid);
						}
					}

					// Axis label areas under the plot at the left and right ends, each one label
					// step wide, are invalidated so labels entering and leaving are redrawn.
					if (updateAxis)
					{
						rcInvalid.Y = m_scaleInfo.m_rcChart.bottom + 1;
						rcInvalid.Height = m_scaleInfo.m_rcControl.bottom - rcInvalid.Y;
						int stepSize = (int)Math.Abs(axis.CurrentStep * axis.PixelsPerUnit);
						rcInvalid.X = m_scaleInfo.m_rcControl.left;
						rcInvalid.Width = m_scaleInfo.m_rcChart.left + stepSize - rcInvalid.X;
						Invalidate(rcInvalid);
						rcInvalid.X = m_scaleInfo.m_rcChart.right - stepSize;
						rcInvalid.Width = m_scaleInfo.m_rcControl.right - rcInvalid.X;
						Invalidate(rcInvalid);
					}
				}

				if (m_trackDir != DragMode.None)
					DrawRects();
			} // try
			catch (SecurityException) // Security Permission section
			{
				// Falls back to a full redraw when scrolling is not permitted.
				RefreshChart();
				return;
			}
		}

		public override Rectangle DisplayRectangle
		{
			get { return m_displayRectangle; }
		}

		internal void SetControlStyle(ControlStyles controlStyle, bool value)
		{
			SetStyle(controlStyle, value);
		}

		#endregion // rectangle zooming

		#region private members

		private void SetSplitFocus(UITrackDirection trackDir)
		{
			switch (trackDir)
			{
			// Halt falls back to the split cursor; other values leave the cursor unchanged.
			case UITrackDirection.Horz:		Cursor = Cursors.SizeWE; break;//Horz
			case UITrackDirection.Vert:		Cursor = Cursors.SizeNS; break;//Vert
			case UITrackDirection.Free:		Cursor = Cursors.SizeAll; break;//Free
			case UITrackDirection.Halt:		SetSplitFocus(); break;
			}
		}

        private void RestoreCursor()
        {
            ResetCursor();
        }

        private void SetHandCursor()
        {
            Cursor = Cursors.Hand;
        }

        private void SetSplitFocus()
        {
            // Horizontal charts get the vertical-split cursor, others the horizontal one.
            Cursor = m_scaleInfo.m_bHorizontal ? Cursors.VSplit : Cursors.HSplit;
        }

        private void SetZoomCursor()
		{
			Cursor = m_zoomCursor;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
            // Makes this surface the tooltip owner each time the pointer enters.
            m_service.SetOwner(this, this);
            m_highlight.OnMouseEnter(this);
            m_chart.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// While dragging, the tooltip delay and highlight state are left alone.
			if (m_tracker == null)
			{
				m_service.RestartDelay();
				m_highlight.OnMouseLeave(this);
			}
			m_chart.OnMouseLeave(e);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			// Hover highlighting runs only when no drag is active and no extension consumed the
			// last move.
			if (m_tracker == null && m_trackDir == DragMode.None && !m_skipTip)
			{
				m_highlight.OnMouseHover(this, this);
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
            if (m_chart.IsDesignMode)
            {
                // In design mode the control is disabled, so it receives no mouse input.
                this.Enabled = false;
            }
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			// The tooltip delay is cancelled and the overlay released before the window handle
			// goes.
			m_service.CancelDelay();
			if (m_overlay != null)
			{
				m_overlay.Dispose();
				m_overlay = null;
			}
			base.OnHandleDestroyed(e);
        }

        internal void RefocusChart()
        {
            m_chart.SetActiveState(true);
        }

		#endregion

		#region ContextMenu editing ----

        internal void ShowContextMenu(Point menuLocation, IUIObject startWith, bool screenCoordinates)
        {
            if (startWith == null)
                startWith = this;

            // Convert menu location to client coordinates before showing context menu.
            if (screenCoordinates)
                menuLocation = PointToClient(menuLocation);

            // The location is converted first; with context menus off nothing is shown.
            if (!m_chart.ContextMenus)
                return;

            int startItem = startWith.GetCommandMenu();
            // A menu id of -1 means the object has no menu.
            if (startItem == -1)
                return;

            if (contextMenuHost == null)
            {
                // With unmanaged code permission, a zero-size child hosts the menu; otherwise the
                // surface itself does.
                if (m_chart.CheckUnmanagedCodePermission())
                    // Adds a wrapper control to the chart to provide a parent to the context menu we show below.
                    CreateContextMenuHost();
                else
                    contextMenuHost = this;
            }

            // The context object is set only when the separate host is used.
            if ((object)contextMenuHost != this)
                m_chart.SetContextObject(m_lastTracker);

            ((ICommandCollection)m_chart.Commands).ShowCommandMenu(null, startItem, contextMenuHost, menuLocation, null, CommandMenuFlags.ExternalHandler, startWith);

            // Repaints once the menu call returns.
            m_chart.Repaint(RepaintFlags.Unconditional);
		}

		private void CreateContextMenuHost()
		{
			contextMenuHost = new CommandHost(this);
			contextMenuHost.Size = new Size(0, 0);
			this.Controls.Add(contextMenuHost);
			contextMenuHost.Visible = true;
		}

		AxisPageBase[] ISettingsPageProvider.GetDialogPages(OptionsDialog request)
		{
			AxisPageBase[] pages = new AxisPageBase[3];
			// String resources are loaded before the three pages read their resource sets.
			m_chart.EnsureStringResources();

			pages[0] = new ChartSettingsPanel(m_chart.GetResourceSet("UI.GeneralPage", typeof(ResourceSetOptimized)));
			pages[1] = new SeriesEditorPage(m_chart.GetResourceSet("UI.SeriesPage", typeof(ResourceSetOptimized)));
			pages[2] = new AxisSettingsPage(m_chart.GetResourceSet("UI.AxisPage", typeof(ResourceSetOptimized)));

			return pages;
		}

		internal void InvalidateMarkerRegion(int curpoint, GalleryProp mktype/*same as AttributeProp*/, bool updateMax, bool verScroll, int extra)
		{
			Rectangle rect;
			MarkPainter hitLogic = new MarkPainter(m_chart, false, false);
			hitLogic.m_currentPoint = curpoint;
			hitLogic.m_dwTypeProp = mktype;
			// Gets the rectangle of the marker at curpoint.
			hitLogic.HitTestMark(0, 0, true, out rect, verScroll);
			bool firstFlag = curpoint == m_scaleInfo.m_nScrollPos;

			// For any point but the first visible one, the area grows by one spacing toward the
			// previous point, so the connecting segment is repainted too.
			if (!firstFlag && updateMax)
			{
                if (m_scaleInfo.m_bHorizontal)
                    rect.Height += m_scaleInfo.m_xyDist;
                else
                {
                    rect.X -= m_scaleInfo.m_xyDist;
                    rect.Width += m_scaleInfo.m_xyDist;
                }
			}

			if (extra != 0)
				rect.Inflate(extra, extra);

            // Marks the cached image stale so the next paint renders again.
            m_scaleInfo.m_pendingUpdates |= RepaintFlags.ClearBackBuffer;
            Invalidate(rect);

            if (firstFlag && updateMax)
            {
                // The last visible mark: scroll position 5 with 10 marks gives index 14.
                hitLogic.m_currentPoint = m_scaleInfo.m_nNumMark + m_scaleInfo.m_nScrollPos - 1;
                hitLogic.HitTestMark(0, 0, true, out rect, verScroll);
                if (extra != 0)
                    rect.Inflate(extra, extra);
                Invalidate(rect);
            }
		}

		private enum DragMode
		{
			/// <summary>
			/// None means no drag; Scroll also covers crosshair drags.
			/// </summary>
			None = 0,
			Scroll = 1,
			Zoom = 2
		}

		#endregion

	} // class ChartSurface

	#endregion class ChartSurface implementation

}
