using System;
using System.Windows.Forms;
namespace DravoTec.WinForms
{
	/// <summary>
	/// Windows Forms timer exposed through the c interface so the tooltip controller can stop,
	/// restart and re-time it.
	/// </summary>
	internal sealed class DelayTimer : Timer, c
	{
		public DelayTimer (EventHandler handler, int interval)
		{
			base.Interval = interval;
			base.Tick += handler;
		}
		void c.a (int interval, bool dispose)
		{
			Stop ();
			// -1 means keep the current interval.
			if (interval != -1)
				base.Interval = interval;
			// Stops before disposing so no tick fires after disposal.
			if (dispose)
				base.Dispose ();
		}
		void c.a ()
		{
			Start ();
		}
		int c.Interval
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
