/*
 * Empties a control collection, either disposing each control or only removing it.
 */
using System.Windows.Forms;


public static class Extensions {
	public static void Clear(this Control.ControlCollection controls, bool dispose) {
		// Runs backward so each removal never shifts the indices still to visit.
		for (int i = controls.Count - 1; i >= 0; i--) {
			if (dispose) {
				controls[i].Dispose();
			} else {
				controls.RemoveAt(i);
			}
		}
	}
}
