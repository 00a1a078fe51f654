/*
 * Hosts a DockableBar as a Windows control, forwarding painting, resizing and visibility changes
 * to the bar. Each mouse event goes first to the chart's hit-test dispatcher, then to the bar's
 * own mouse handler, and only then to splitter handling. When a resizable bar is pressed near its
 * splitter edge, the mouse handler is swapped for a SplitterDrag and the bar's SplitterDragging
 * state is set. Mouse-up or Escape puts the bar back as handler and clears that flag. A
 * TooltipController owned by the host is nudged on mouse move and leave, and is disposed with the
 * control.
 */
using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
namespace DravoTec.WinForms
{
	internal sealed class DockBarHost : Control
	{
		private DockableBar dockBar;
		/// <summary>
		/// Receives mouse events the dispatcher leaves unhandled; normally the bar itself, replaced
		/// by a SplitterDrag while a splitter drag is in progress.
		/// </summary>
		private IDockableBarMouse mouseHandler;
		private IChartBase hitTestDispatcher;
		/// <summary>
		/// Element hit at mouse-down, reused for the up, click and double-click arguments so they
		/// report what was pressed rather than what is under the pointer on release; cleared at
		/// mouse-up.
		/// </summary>
		private IHitTestElement pressedElement;
		private TooltipController toolTip;
		public DockBarHost (DockableBar bar)
		{
			// Negative delays make the controller keep the ToolTip's default initial delay and
			// auto-pop delay.
			toolTip = new TooltipController (this, bar, -1, -1);
			SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle (ControlStyles.Selectable, false);
			// Runs before dockBar is assigned, so SetVisibleCore sees a null bar here; its null
			// check covers that case.
			Visible = false;
			dockBar = bar;
			mouseHandler = bar as IDockableBarMouse;
			SetHitTestDispatcher (bar.Ambient as IChartBase);
		}
		protected override void Dispose (bool disposing)
		{
			if (disposing)
				toolTip.Dispose ();
			base.Dispose (disposing);
		}
		internal DockableBar GetDockBar ()
		{
			return dockBar;
		}
		internal void ResetMouseState ()
		{
			ResetMouseEventArgs ();
		}
		internal void SetDoubleBuffered (bool value)
		{
			SetStyle (ControlStyles.OptimizedDoubleBuffer, value);
		}
		internal void SetHitTestDispatcher (IChartBase dispatcher)
		{
			hitTestDispatcher = dispatcher;
		}
		protected override void OnKeyDown (KeyEventArgs e)
		{
			base.OnKeyDown (e);
			// Escape during a splitter drag lets the drag erase its track strip through OnCancel,
			// then ends the drag without resizing the bar.
			if ((dockBar.State & BarState.SplitterDragging) != 0 && e.KeyCode == Keys.Escape) {
				mouseHandler.OnCancel ();
				EndSplitterDrag ();
			}
		}
		protected override void OnMouseDown (MouseEventArgs e)
		{
			base.OnMouseDown (e);
			HitTestEventArgs hitTestEventArgs = HitTestAt (e);
			pressedElement = hitTestEventArgs.Object as IHitTestElement;
			// The dispatcher gets the press first, then the bar's handler; a splitter drag starts
			// only if neither claims it.
			if (hitTestDispatcher != null && hitTestEventArgs != null) {
				hitTestDispatcher.OnMouseDown (hitTestEventArgs);
				if (hitTestEventArgs.Handled)
					return;
			}
			if (mouseHandler != null && mouseHandler.OnMouseDown (e))
				return;
			if ((dockBar.Flags & BarFlags.Resizeable) != 0)
				BeginSplitterDrag (e);
		}
		protected override void OnMouseMove (MouseEventArgs e)
		{
			base.OnMouseMove (e);
			HitTestEventArgs hitTestEventArgs = CreateHitTestArgs (e, null);
			if (hitTestDispatcher != null && hitTestEventArgs != null) {
				hitTestDispatcher.OnMouseMove (hitTestEventArgs);
				if (hitTestEventArgs.Handled)
					return;
			}
			toolTip.ClearIfStale ();
			// During a drag the cursor is left to SplitterDrag; otherwise hovering the splitter
			// edge shows the split cursor and skips the bar's handler.
			if ((dockBar.Flags & BarFlags.Resizeable) != 0 && (dockBar.State & BarState.SplitterDragging) == 0) {
				if (UpdateSplitterCursor (e))
					return;
			}
			if (mouseHandler != null)
				mouseHandler.OnMouseMove (e);
		}
		protected override void OnMouseUp (MouseEventArgs e)
		{
			base.OnMouseUp (e);
			HitTestEventArgs hitTestEventArgs = CreateHitTestArgs (e, pressedElement);
			if (hitTestDispatcher != null && hitTestEventArgs != null) {
				hitTestDispatcher.OnMouseUp (hitTestEventArgs);
				if (hitTestEventArgs.Handled)
					return;
			}
			bool flag = false;
			if (mouseHandler != null) {
				flag = mouseHandler.OnMouseUp (e);
				// Runs after the handler, so a SplitterDrag has already applied the resize before
				// the bar is restored as handler; it does nothing when no drag is active.
				EndSplitterDrag ();
			}
			// An unclaimed right-button release opens the ambient context menu at the screen
			// point, for the element that was pressed, if any.
			if (!flag && e.Button == MouseButtons.Right) {
				Point point = new Point (e.X, e.Y);
				point = PointToScreen (point);
				dockBar.Ambient.ShowContextMenu (point, hitTestEventArgs.Object as IUIObject, true);
			}
			pressedElement = null;
		}
		protected override void OnMouseClick (MouseEventArgs e)
		{
			base.OnMouseClick (e);
			if (hitTestDispatcher != null)
				hitTestDispatcher.OnMouseClick (CreateHitTestArgs (e, pressedElement));
		}
		protected override void OnMouseDoubleClick (MouseEventArgs e)
		{
			base.OnMouseDoubleClick (e);
			if (hitTestDispatcher != null)
				hitTestDispatcher.OnMouseDoubleClick (CreateHitTestArgs (e, pressedElement));
		}
		protected override void OnMouseEnter (EventArgs e)
		{
			if (mouseHandler != null)
				mouseHandler.OnMouseEnter ();
		}
		protected override void OnMouseLeave (EventArgs e)
		{
			base.OnMouseLeave (e);
			// Leaving the control resets the tooltip timer to the initial delay and hides any tip.
			toolTip.RestartDelay ();
			if (mouseHandler != null)
				mouseHandler.OnMouseLeave ();
		}
		protected override void OnMouseHover (EventArgs e)
		{
			base.OnMouseHover (e);
			if (mouseHandler != null)
				mouseHandler.OnMouseHover ();
		}
		protected override void OnParentChanged (EventArgs e)
		{
			base.OnParentChanged (e);
			dockBar.RecalcFrameLayout (true);
		}
		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			((IDockableBar)dockBar).BarEvent (BarEvent.ChangeClient, !dockBar.IgnoreResize);
		}
		protected override void OnPaint (PaintEventArgs e)
		{
			IGraphicsEx graphics = new GraphicsEx (e.Graphics);
			dockBar.PaintInternal (graphics, PaintBar.All);
		}
		/// <summary>
		/// No separate background erase happens; OnPaint has the bar paint the whole control.
		/// </summary>
		protected override void OnPaintBackground (PaintEventArgs e)
		{
		}
		private void EndSplitterDrag ()
		{
			if ((dockBar.State & BarState.SplitterDragging) != 0) {
				// Restores the bar as mouse handler after BeginSplitterDrag replaced it with a
				// SplitterDrag.
				mouseHandler = (dockBar as IDockableBarMouse);
				dockBar.State &= ~BarState.SplitterDragging;
			}
		}
		private Rectangle GetClientDisplayRectangle ()
		{
			Rectangle clientRectangle = ClientRectangle;
			// A zero-sized client area is returned as is, without deflating it by the bar's
			// margins.
			if (clientRectangle.Width == 0 || clientRectangle.Height == 0)
				return clientRectangle;
			dockBar.DeflateByMargins (ref clientRectangle, false);
			return clientRectangle;
		}
		/// <summary>
		/// The splitter lies at the bar's client width or height for Left or Top docking, and at
		/// offset 0 otherwise; the pointer counts as on it within 3 pixels. Example: Left-docked
		/// with width 200, x 198 gives |198-200| = 2 &lt; 4, so true; a Right-docked bar matches
		/// any x below 4.
		/// </summary>
		private bool IsOverSplitter (int x, int y)
		{
			int num = 0;
			int position;
			bool flag = dockBar.IsVertical;
			if (flag) {
				if (dockBar.Dock == DockArea.Left) {
					Rectangle clientRectangle = dockBar.ClientRectangle;
					num = clientRectangle.Width;
				}
				position = x;
			} else {
				if (dockBar.Dock == DockArea.Top) {
					Rectangle clientRectangle2 = dockBar.ClientRectangle;
					num = clientRectangle2.Height;
				}
				position = y;
			}
			return Math.Abs (position - num) < 4;
		}
		protected override void OnVisibleChanged (EventArgs e)
		{
			if (dockBar != null)
				dockBar.RecalcFrameLayout (true);
		}
		protected override void SetVisibleCore (bool value)
		{
			if (dockBar != null)
				((IDockableBar)dockBar).BarEvent (BarEvent.VisibleChanged, value);
			base.SetVisibleCore (value);
		}
		protected override void OnHandleDestroyed (EventArgs e)
		{
			// Disposes the tooltip timer and drops it, so later tooltip calls skip it.
			toolTip.CancelDelay ();
		}
		public override Rectangle DisplayRectangle
		{
			get
			{
				return GetClientDisplayRectangle ();
			}
		}
		private void BeginSplitterDrag (MouseEventArgs e)
		{
			if (IsOverSplitter (e.X, e.Y)) {
				mouseHandler = new SplitterDrag (dockBar, e.X, e.Y);
				dockBar.State |= BarState.SplitterDragging;
			}
		}
		private bool UpdateSplitterCursor (MouseEventArgs e)
		{
			if (IsOverSplitter (e.X, e.Y)) {
				Cursor = (dockBar.IsVertical ? Cursors.VSplit : Cursors.HSplit);
				return true;
			}
			Cursor = Cursors.Arrow;
			return false;
		}
		private HitTestEventArgs HitTestAt (MouseEventArgs e)
		{
			IHitTestElement hitTestElement = null;
			// Only points inside the bar are hit-tested; elsewhere the args carry no element.
			if (dockBar.ContainsPoint (e.X, e.Y))
				hitTestElement = ((IHitTest)dockBar).HitTest (e.X, e.Y);
			return CreateHitTestArgs (e, hitTestElement);
		}
		private HitTestEventArgs CreateHitTestArgs (MouseEventArgs e, IHitTestElement element)
		{
			return new HitTestEventArgs (e, this, element);
		}
	}
}
