/*
 * Horizontal axis that passes false as the first argument to the Axis base constructor and names
 * itself by index.
 */
namespace DravoTec.WinForms {
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using DravoTec.WinForms.Internal;

/// <include file='WinHelp/doc1.xml' path='Help/class[@name="AxisX"]/*'/>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class AxisX : Axis {
	/// <include file='WinHelp/doc1.xml' path='Help/method[@name="Axis.Axis(System.Boolean,System.Boolean)"]/*'/>
	public AxisX() : this(false) {}

	internal AxisX(bool auto) : base(false, auto) {}

	/// <internalonly/>
	public override string ToString() {
		// Index 0 gives "Main X Axis" and index 1 gives "Secondary X Axis". Index 2 gives "X Axis
		// #3", because the label counts from one.
		return Index == 0 ? "Main X Axis" : Index == 1 ? "Secondary X Axis" : string.Format(CultureInfo.InvariantCulture, "X Axis #{0}", (Index + 1));
	}
}
}
