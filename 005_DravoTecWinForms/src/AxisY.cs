/*
 * Vertical axis that passes true as the first argument to the Axis base constructor. It can be
 * given an index at construction. It carries a pane reference that SetPane assigns and that both
 * Pane and GetOwnerPane return.
 */
namespace DravoTec.WinForms {
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using DravoTec.WinForms.Internal;

/// <include file='WinHelp/doc1.xml' path='Help/Class[@name="AxisY"]/*'/>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class AxisY : Axis {
	/// <include file='WinHelp/doc1.xml' path='Help/method[@name="AxisY.AxisY(System.Boolean,System.Boolean)"]/*'/>
	internal AxisY(bool auto) : base(true, auto) {}
	/// <include file='WinHelp/doc1.xml' path='Help/method[@name="AxisY.AxisY()"]/*'/>
	public AxisY() : this(false) {}
	/// <include file='WinHelp/doc1.xml' path='Help/method[@name="AxisY.AxisY()"]/*'/>
	public AxisY(int index) : this(false) {
        ((IRequiresIndex)this).SetIndex(index);
    }

    internal override Pane GetOwnerPane() {
        return pane;
    }

	/// <summary>
	/// This stays null until SetPane is called.
	/// </summary>
	Pane pane;


	/// <internalonly/>
	public override string ToString() {
		// Index 2 gives "Y Axis #3", because the label counts from one.
		return Index == 0 ? "Main Y Axis" : Index == 1 ? "Secondary Y Axis" : string.Format(CultureInfo.InvariantCulture, "Y Axis #{0}", (Index + 1));
	}

	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.Pane"]/*'/>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Pane Pane { get { return pane; } }

    internal void SetPane(Pane pane) {
        // The pane is overwritten without notifying the previous pane or triggering a repaint.
        this.pane = pane;
    }
}
}
