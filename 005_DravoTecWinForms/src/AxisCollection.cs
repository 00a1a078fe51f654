/*
 * Ordered list of axes in which slot 0 always holds the main axis, created by NewMainAxis during
 * construction. Add, RemoveAt and Clear all keep that slot filled. The IListPersist members
 * identify each axis by one integer index for persistence. Painting, preparation and hit testing
 * walk the axes in list order.
 */
namespace DravoTec.WinForms {
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;


/// <summary>
/// <c>AxisCollection</c> is a class that is used to manage <c>Axis</c>.
/// </summary>
public abstract class AxisCollection : RequiresAmbientCollection, IListPersist {
	/// <summary>
	/// This is called from the base constructor, before any derived constructor body has run.
	/// </summary>
	protected abstract Axis NewMainAxis();

	internal AxisCollection(IAmbient data) : base(data, true, RepaintFlags.Window | RepaintFlags.DynamicData) {
		Axis axis = NewMainAxis();
		Add(axis);
	}

	int IListPersist.GetIndexes(out string[] sIndexes) {
		sIndexes = new string[]{ "index" };
		return 1;
	}

	void IListPersist.SetItem(int[] indexes, object item) {
		Add((Axis) item);
	}

	void IListPersist.EnumeratedItemToIndex(object item, out int[] indexes, out object newItem) {
		indexes = new int[1];
		newItem = item;
		if(item != null)
			indexes[0] = ((Axis) item).Index;
	}

	object IListPersist.ItemFromIndex(int[] indexes) {
		int index = indexes[0];
		// The list is padded with NewItem until the index exists. For example, with Count 1 and
		// index 3, three items are added.
		while(index >= Count) {
			base.Add(NewItem());
		}
		return this[index];
	}

	internal void PaintAxes(ScaleInfoBase scale, IGraphicsEx g, RepaintFlags repaintFlags, ref Rectangle rc) {
		// Each axis draws into the rectangle left by the previous axes, and the final rectangle is
		// copied back to `rc`.
		Rectangle rcScaled = rc;
		foreach(Axis axis in this)
			axis.DrawAxis(scale, g, ref rcScaled, repaintFlags);
		AdornmentRenderer.CopyRect(out rc, ref rcScaled);
	}

	internal AxisPaint CollectAxisPaint(MarkPainter t, Rectangle[] rc, AxisPaint styles) {
		AxisPaint axisPaint = AxisPaint.None;
        RepaintFlags repaintFlags = 0;
		foreach(Axis axis in this) {
			AxisSection axisSection;
			// The paint results of all axes are OR'd together.
			axisPaint |= axis.PaintAxis(t, rc, ref repaintFlags, styles, out axisSection);
		}
		return axisPaint;
	}

	internal void PrepareAxes(MarkPainter t) {
		foreach(Axis axis in this)
			axis.PaintSections(t);
	}

	internal IUIObject FindUIObjectAt(MarkPainter t, Rectangle[] rc, int mouseX, int mouseY, bool justAxis) {
		IUIObject hit;
        RepaintFlags repaintFlags = 0;
		foreach(Axis axis in this)
			if((hit = axis.HitTestObject(t, mouseX, mouseY, rc, ref repaintFlags, justAxis)) != null)
				return hit;
		return null;
	}

	public override void RemoveAt(int index) {
		// Removing index 0 is silently ignored, which keeps the main axis.
		if(index != 0)
			base.RemoveAt(index);
	}
	/// <include file='PinnedEditorDocs.xml' path='docs/members[@name="AxisCollection"]/Add(axis)/*'/>
	protected void Add(Axis axis) {
		// An axis whose Index is 0 replaces the main axis instead of being appended.
		if(axis.Index == 0)
			this[0] = axis;
		else
			base.Add(axis);
	}
	/// <include file='PinnedEditorDocs.xml' path='docs/members[@name="AxisCollection"]/Clear()/*'/>
	public override void Clear() {
		// The main axis is saved and re-added, so a cleared collection still holds it.
		object axis = this[0];
		base.Clear();
		base.Add(axis);
	}

	internal void ReplaceAxis(int index, Axis value) {
		if(index >= Count)
			throw new ArgumentOutOfRangeException("index");
		if(value == null)
			throw new ArgumentNullException();
		Axis axis = (Axis) this[index];
		this[index] = value;
		// The new axis takes over the old axis's position before the ambient is told of the swap.
		value.Position = axis.Position;
		Ambient.ReplaceAxis(axis, value);
	}
}
}
