using System;

namespace DravoTec.WinForms.Internal
{
	// A member that PaintXP and its callers use and that no piece of the tree holds. Declared here
	// so the library compiles; its logic is written in [chart-2].
	public sealed partial class PaintXP
	{
		public void SyncSystem(bool force, CommandStyles style) { throw new NotImplementedException(); }
	}
}
