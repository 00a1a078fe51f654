/*
 * Drives a WinForms ToolTip for an owner control by polling an ITipSource on a timer. Each tick
 * asks the source for text at the current mouse position, shows or hides the tip, and stops the
 * timer with the next interval preset. Mouse moves restart the timer through ClearIfStale, and
 * leaving the control resets it to the initial delay. isShown marks a freshly shown tip, so the
 * next ClearIfStale call consumes that flag instead of restarting the timer.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace DravoTec.WinForms
{
	internal sealed class TooltipController : IDisposable
	{
		private ToolTip toolTip;
		private IDelayTimer delayTimer;
		private string currentText;
		private bool isShown;
		private Control owner;
		private ITipSource tipSource;
		public TooltipController (Control control, ITipSource source, int initialDelay, int autoPopDelay)
		{
			owner = control;
			tipSource = source;
			toolTip = new ToolTip ();
			toolTip.Active = true;
			toolTip.ShowAlways = true;
			if (autoPopDelay > 0)
				toolTip.AutoPopDelay = autoPopDelay;
			// A negative initial delay falls back to the ToolTip's own InitialDelay; a
			// non-positive autoPopDelay leaves AutoPopDelay at its default.
			if (initialDelay < 0)
				initialDelay = toolTip.InitialDelay;
			delayTimer = new DelayTimer (OnDelayElapsed, initialDelay);
		}
		public void Dispose ()
		{
			toolTip.Dispose ();
			if (delayTimer != null) {
				delayTimer.Dispose ();
				delayTimer = null;
			}
		}
		public void SetPersistentText (string text)
		{
			isShown = true;
			currentText = text;
			toolTip.SetToolTip (owner, text);
		}
		public void ShowAtCursor (string text)
		{
			isShown = true;
			currentText = text;
			Point point = owner.PointToClient (Control.MousePosition);
			// Places the tip just below the pointer: a cursor at client (50, 40) shows it at (51,
			// 61).
			point.Offset (1, 21);
			toolTip.Show (text, owner, point);
		}
		public void HideToolTip ()
		{
			currentText = null;
			try {
				toolTip.Hide (owner);
			} catch {
			}
		}
		private void OnDelayElapsed (object sender, EventArgs e)
		{
			Point point = owner.PointToClient (Control.MousePosition);
			string text = tipSource.GetTip (point);
			int interval;
			if (string.IsNullOrEmpty (text)) {
				HideToolTip ();
				interval = toolTip.InitialDelay;
			} else {
				// The tip is reset only when its text differs from what is shown.
				if (currentText != text)
					SetPersistentText (text);
				interval = toolTip.ReshowDelay;
			}
			// Stopping presets the next interval, InitialDelay after an empty tip and ReshowDelay
			// while a tip shows; a later ClearIfStale restarts the timer.
			if (delayTimer != null)
				delayTimer.Stop (interval, false);
		}
		public void CancelDelay ()
		{
			if (delayTimer != null) {
				// -1 keeps the interval unchanged; the timer is disposed and the field cleared so
				// every other method skips it.
				delayTimer.Stop (-1, true);
				delayTimer = null;
			}
		}
		public bool ClearIfStale ()
		{
			if (isShown) {
				isShown = false;
				return true;
			}
			// With tips disabled the timer is not started and all tips are removed from the
			// ToolTip.
			if (tipSource.ToolTipsEnabled ()) {
				if (delayTimer != null)
					delayTimer.Start ();
			} else {
				toolTip.RemoveAll ();
			}
			return false;
		}
		public void SetOwner (Control control, object source)
		{
			owner = control;
			tipSource = (source as ITipSource);
		}
		public void RestartDelay ()
		{
			if (delayTimer != null)
				delayTimer.Stop (toolTip.InitialDelay, false);
			HideToolTip ();
		}
	}
}
