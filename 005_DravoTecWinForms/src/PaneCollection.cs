/*
 * Holds a chart's panes and keeps the pane at index 0 anchored. Clear keeps it, RemoveAt and
 * Remove skip it, Insert moves index 0 to 1, and adding a pane whose Index is 0 replaces slot 0.
 * Internal methods run layout, axis painting, adornment drawing and hit testing over the panes in
 * collection order. They also locate the gap between neighbouring panes so ChartPane can drag it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms
{
	public sealed class PaneCollection: RequiresAmbientCollection, IListPersist, ICollectionEditable
	{
		internal PaneCollection(IAmbient ambient, bool createTopPane) : base(ambient, true, RepaintFlags.RepaintPending | RepaintFlags.Recalcs | RepaintFlags.RecalcsBottomTop | RepaintFlags.Recreate)
		{
			// The one-argument constructor passes true, so that collection starts with the first
			// pane that Clear reads through this[0].
			if (createTopPane)
				base.Add(NewItem());
		}

		internal PaneCollection(IAmbient ambient) : this(ambient, true)
		{
		}

		#region IListPersist
		/// <summary>
		/// Items persist under a single index key, so the returned count is 1.
		/// </summary>
		int IListPersist.GetIndexes(out string[] indexes)
		{
			indexes = new string[]{"index"};
			return 1;
		}

		void IListPersist.SetItem(int[] indexes, object item)
		{
			Add((Pane)item);
		}

		void IListPersist.EnumeratedItemToIndex(object item, out int[] indexes, out object index)
		{
			indexes = new int[1];
			index = item;
			if (item != null)
				indexes[0] = ((Pane)item).Index;
		}

		object IListPersist.ItemFromIndex(int[] indexes)
		{
			// An index at or past Count adds one new Pane before reading, so items must arrive in
			// ascending order for loading to grow the list.
			int idx = indexes[0];
			if (idx >= this.Count)
			{
				this.Add(new Pane());
			}
			return this[idx];
		}
		#endregion

		#region ICollectionEditable
		void ICollectionEditable.EndEdit()
		{
			// After editing, any series whose pane is no longer in the collection has its Pane
			// reset to null.
			foreach (SeriesAttributes sa in ((Chart)(object)this.Ambient).Series)
				if (this.IndexOf(sa.Pane) == -1)
					sa.Pane = null;
		}
		#endregion

		protected override Object NewItem()
		{
			return new Pane(this.Ambient);
		}

		internal void GetPanesBounds(ScaleInfoBase scaleInfo, IGraphicsEx gex, RepaintFlags rf, ref Rectangle sp)
		{
			Rectangle spNow = sp, spNowTemp;
			foreach (Pane p in this)
			{
				// Every pane starts from the original sp, not from the previous pane's result;
				// spNow keeps the largest X, Y, Width and Height seen.
				spNowTemp = sp;
				p.PaintAxesRegion(scaleInfo, gex, rf, ref spNowTemp);
				spNow.X = Math.Max(spNow.X, spNowTemp.X);
				spNow.Y = Math.Max(spNow.Y, spNowTemp.Y);
				spNow.Width = Math.Max(spNow.Width, spNowTemp.Width);
				spNow.Height = Math.Max(spNow.Height, spNowTemp.Height);
			}
			AdornmentRenderer.CopyRect(out sp, ref spNow);
		}

		internal void LayoutPanes(ScaleInfoBase scaleInfo, IGraphicsEx gex, int x, int y)
		{
			int testy, spare, height;
			double totprop;
			testy = 0;
			spare = 0;
			totprop = 0;
			bool first = true;

			// Calc min height and proportions
			foreach (Pane p in this)
			{
				if (p.Visible)
				{
					p.UpdateTitleDock(scaleInfo);
					// spare sums the fixed extent of visible panes; only the first visible pane
					// gets first = true.
					spare += p.CalculateExtent(gex, first);
					totprop += p.Proportion;
					first = false;
				}
			}

			// What remains after fixed extents is shared by proportion; for example, y 400 with
			// spare 100 leaves 300.
			height = y - spare;
			if (y > 0)
			{
				// Calc actual height
				double tprop = totprop;
				foreach (Pane p in this)
					if (p.Visible)
					{
						// tprop counts down the proportion not yet placed, while testy and spare
						// are passed by reference so each pane continues from where the last
						// stopped.
						p.UpdateOffsets(height, tprop, totprop, ref testy, ref spare);
						tprop -= p.Proportion;
					}
			}
			else
			{
				// With no height, every pane resets its offsets, hidden ones included.
				foreach (Pane p in this)
					p.ResetOffsets();
			}

			// Do heights
			foreach (Pane p in this)
				p.PaintAllAxes(scaleInfo, gex, x, y);
		}

		internal AxisPaint DrawAxes(MarkPainter gfx, Rectangle[] axisSize, AxisPaint apaint)
		{
			Rectangle[] prevPane = new Rectangle[axisSize.Length], thisPane = new Rectangle[axisSize.Length];
			axisSize.CopyTo(prevPane, 0);
			AxisPaint result = AxisPaint.None;
			foreach (Pane p in this)
			{
				// Each pane starts from the incoming axis rectangles, and its axis-paint flags are
				// ORed into the result.
				prevPane.CopyTo(thisPane, 0);
				result |= p.ResolveAxisPaint(gfx, thisPane, apaint);
				AdornmentRenderer.CopyRects(axisSize, thisPane);
			}
			return result;
		}

		internal void DrawAdornments(MarkPainter gfx, IAdornment ad, bool bb)
		{
			foreach (Pane p in this)
				p.PaintPane(gfx, ad, bb);
		}

		internal IUIObject HitTestObjects(MarkPainter gfx, Rectangle[] axisSize, int x, int y, bool bAToo)
		{
			Rectangle[] prevPane = new Rectangle[axisSize.Length], thisPane = new Rectangle[axisSize.Length];
			axisSize.CopyTo(prevPane, 0);
			IUIObject uio;

			foreach (Pane p in this)
			{
				prevPane.CopyTo(thisPane, 0);
				// The first pane in collection order that reports a hit wins, and later panes are
				// not tested.
				if ((uio = p.HitTest(gfx, thisPane, x, y, bAToo)) != null)
					return uio;
				AdornmentRenderer.CopyRects(axisSize, thisPane);
			}

			return null;
		}

		internal ChartPane GetTrackAt(int x, int y)
		{
			if (!this.Ambient.ScaleInfo.m_rcChart.Contains(x, y))
				return null;

			bool horz = this.Ambient.ScaleInfo.m_bHorizontal;
			Rectangle rc;
			Pane previous = null;

			foreach (Pane p in this)
			{
				rc = p.BoundingRectangle;
				// A point inside any pane ends the search, so a drag can start only from a gap. In
				// vertical layout the point must lie above this pane's top and within its width;
				// in horizontal layout it must lie right of its left edge and within its height.
				if (rc.Contains(x, y))
					return null;
				if (previous != null)
				{
					if (horz)
					{
						if ((rc.X < x) && (y > rc.Y) && (y < rc.Bottom))
							return new ChartPane(previous, p, horz);
					}
					else if ((rc.Y > y) && (x > rc.X) && (x < rc.Right))
						return new ChartPane(previous, p, horz);
				}
				previous = p;
			}
			return null;
		}

		#region Public members
		public override string ToString()
		{
			return "Panes";
		}

		public new Pane this[int index]
		{
			get
			{
				return (Pane)base[index];
			}
		}

		public Pane HitTest(int x, int y)
		{
			Pane result = null;
			foreach (Pane p in this)
			{
				Rectangle rc = p.BoundingRectangle;
				if (rc.Contains(x, y))
				{
					result = p;
					break;
				}
			}
			return result;
		}

		public override void Clear()
		{
			// Holds the anchored pane across base.Clear so it can be re-added as the only item.
			Pane first = this[0];
			base.Clear();
			base.Add(first);
		}

		public override void RemoveAt(int index)
		{
			if (index != 0)
				base.RemoveAt(index);
		}

		public void AddRange(Pane[] items)
		{
			foreach (Pane p in items)
				this.Add(p);
		}

		public void Add(Pane pane)
		{
			if (pane.Index != 0)
				base.Add(pane);
			else	// Anchored is always first index
				base[0] = pane;
		}

		public void Insert(int index, Pane pane)
		{
			if (index == 0)
				index++;	// first pane can't be moved
			base.Insert(index, pane);
		}

		public void CopyTo(Pane[] items, int index)
		{
			base.CopyTo(items, index);
		}

		public void Remove(Pane pane)
		{
			// Removing the anchored pane is silently ignored, as RemoveAt does for index 0.
			if (pane.Index != 0)
				base.Remove(pane);
		}
		#endregion
	}
}
