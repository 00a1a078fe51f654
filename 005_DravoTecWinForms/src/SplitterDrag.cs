/*
 * Tracks a splitter drag that resizes a docked bar, drawing a 4-pixel gray reversible strip in
 * screen coordinates as feedback. The constructor draws the strip at the bar's edge and records
 * the start position on the drag axis. Each mouse move erases the strip by redrawing it, shifts it
 * by the pointer's movement and draws it again. Mouse-up erases it and applies the total movement
 * to the bar's size, while OnCancel only erases it.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
namespace DravoTec.WinForms
{
	internal sealed class SplitterDrag : IDockableBarMouse
	{
		/// <summary>
		/// Smallest width or height a drag can leave the bar with.
		/// </summary>
		private const int MinSize = 10;
		private DockableBar dockBar;
		private Rectangle trackRect;
		/// <summary>
		/// Pointer coordinate on the drag axis at the previous move, used for per-move offsets;
		/// startPosition keeps the value at press.
		/// </summary>
		private int lastPosition;
		private int startPosition;
		bool IDockableBarMouse.OnMouseDown (MouseEventArgs e)
		{
			return false;
		}
		bool IDockableBarMouse.OnMouseMove (MouseEventArgs e)
		{
			Point point = new Point (0, 0);
			int x = e.X;
			int y = e.Y;
			if (dockBar.IsVertical) {
				point.X = x - lastPosition;
				lastPosition = x;
				dockBar.Control.Cursor = Cursors.VSplit;
			} else {
				point.Y = y - lastPosition;
				lastPosition = y;
				dockBar.Control.Cursor = Cursors.HSplit;
			}
			if (point.IsEmpty)
				return false;
			// A reversible fill inverts pixels, so drawing the same rectangle twice restores the
			// screen; this pair moves the strip without leaving trails.
			ControlPaint.FillReversibleRectangle (trackRect, Color.Gray);
			trackRect.Offset (point);
			ControlPaint.FillReversibleRectangle (trackRect, Color.Gray);
			return false;
		}
		bool IDockableBarMouse.OnMouseUp (MouseEventArgs e)
		{
			ControlPaint.FillReversibleRectangle (trackRect, Color.Gray);
			int x = e.X;
			int y = e.Y;
			Rectangle displayRectangleWithBorders = dockBar.DisplayRectangleWithBorders;
			if (dockBar.IsVertical) {
				if (x == startPosition)
					return false;
				// Example: Left dock, press at 100, release at 130 gives delta 30 and width +30;
				// with Right dock the same movement gives -30, shrinking the width, which never
				// drops below MinSize.
				int delta = x - startPosition;
				if (dockBar.Dock == DockArea.Right)
					delta = -delta;
				displayRectangleWithBorders.Width = Math.Max (displayRectangleWithBorders.Width + delta, MinSize);
			} else {
				if (y == startPosition)
					return false;
				int delta = y - startPosition;
				if (dockBar.Dock == DockArea.Bottom)
					delta = -delta;
				displayRectangleWithBorders.Height = Math.Max (displayRectangleWithBorders.Height + delta, MinSize);
			}
			dockBar.DisplayRectangleWithBorders = displayRectangleWithBorders;
			dockBar.AutoSize = false;
			dockBar.RecalcFrameLayout (false);
			return false;
		}
		void IDockableBarMouse.OnMouseLeave ()
		{
		}
		void IDockableBarMouse.OnMouseHover ()
		{
		}
		void IDockableBarMouse.OnMouseEnter ()
		{
		}
		void IDockableBarMouse.OnCancel ()
		{
			ControlPaint.FillReversibleRectangle (trackRect, Color.Gray);
		}
		public SplitterDrag (DockableBar bar, int x, int y)
		{
			dockBar = bar;
			trackRect = dockBar.Control.RectangleToScreen (dockBar.Control.ClientRectangle);
			if (dockBar.IsVertical) {
				// For Left docking the strip sits at the right edge of the control's screen
				// rectangle; otherwise it stays at the left edge.
				if (dockBar.Dock == DockArea.Left)
					trackRect.X = trackRect.Right - 4;
				trackRect.Width = 4;
				lastPosition = x;
			} else {
				if (dockBar.Dock == DockArea.Top)
					trackRect.Y = trackRect.Bottom - 4;
				trackRect.Height = 4;
				lastPosition = y;
			}
			startPosition = lastPosition;
			ControlPaint.FillReversibleRectangle (trackRect, Color.Gray);
			// A SecurityException from Focus is ignored so the drag still proceeds.
			try {
				bar.Control.Focus ();
			} catch (SecurityException) {
			}
		}
	}
}
