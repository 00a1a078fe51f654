/*
 * Handles dragging the divider between two neighbouring panes. The constructor records the two
 * panes, their combined proportion and the union of their bounds. Each tracked mouse move turns
 * the pointer position into a new split of that combined proportion. The other interface members
 * return empty or fixed answers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	internal class ChartPane: IUIObjectTrack
	{
		private Pane paneTop, paneBottom;
		private Rectangle rc;
		private double prop;
		private bool horizontal;

		internal ChartPane(Pane paneT, Pane paneB, bool horz)
		{
			paneTop = paneT;
			paneBottom = paneB;
			// The sum stays fixed for the whole drag, so moving the divider only shifts share
			// between these two panes.
			prop = paneTop.Proportion + paneBottom.Proportion;
			rc = Rectangle.Union(paneT.BoundingRectangle, paneB.BoundingRectangle);
			horizontal = horz;
		}

		public HitType HitType
		{
			get
			{
				return HitType.None;
			}
		}

		public object ContextData
		{
			get
			{
				return null;
			}
		}

		public string GetString(UIString nString)
		{
			return null;
		}

		public object GetValue(UIValue nValue)
		{
			return null;
		}

		public int GetCommandMenu()
		{
			return -1;
		}

		public void OnCommandEvent(object objSender, CommandsEventArgs command, ref bool changed)
		{
		}

		public bool MouseTrack(int x, int y)
		{
			return true;
		}

		public UITrackDirection BeginMouseTrack(int lastx, int lasty)
		{
			return UITrackDirection.UpDown;
		}

		public void MouseTracking(int x, int y)
		{
			double px = 0;
			if (horizontal)
			{
				if (x < rc.X)
					x = rc.X;
				if (x > rc.Right)
					x = rc.Right;
				// In horizontal layout the share is measured from the right edge. For example,
				// with prop 2, rc.X 0, width 200 and x 50, px = 2 - 50*2/200 = 1.5.
				px = prop - (x - rc.X) * prop / rc.Width;
			}
			else
			{
				if (y < rc.Y)
					y = rc.Y;
				if (y > rc.Bottom)
					y = rc.Bottom;
				px = (y - rc.Y) * prop / rc.Height;
			}
			// Clamps to 1%–99% of the total so neither pane collapses to nothing; with prop 2 the
			// range is 0.02 to 1.98.
			px = Math.Min(Math.Max(px, this.prop * 0.01), this.prop * 0.99);
			paneTop.Proportion = px;
			// Taken from the stored total, so the two proportions always add back to prop.
			paneBottom.Proportion = this.prop - paneTop.Proportion;
		}

		public void EndMouseTrack(int x, int y)
		{
		}
	}
}
