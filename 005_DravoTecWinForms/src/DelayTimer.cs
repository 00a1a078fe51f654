using System;
using System.Windows.Forms;
namespace DravoTec.WinForms
{
	/// <summary>
	/// Windows Forms timer exposed through the IDelayTimer interface so the tooltip controller can stop,
	/// restart and re-time it.
	/// </summary>
	internal sealed class DelayTimer : Timer, IDelayTimer
	{
		public DelayTimer (EventHandler handler, int interval)
		{
			base.Interval = interval;
			base.Tick += handler;
		}
		void IDelayTimer.Stop (int interval, bool dispose)
		{
			Stop ();
			// -1 means keep the current interval.
			if (interval != -1)
				base.Interval = interval;
			// Stops before disposing so no tick fires after disposal.
			if (dispose)
				base.Dispose ();
		}
		void IDelayTimer.Start ()
		{
			Start ();
		}
		int IDelayTimer.Interval
		{
			get
			{
				return base.Interval;
			}
			set
			{
				base.Interval = value;
			}
		}
	}
}
