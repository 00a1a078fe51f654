/*
 * Public surface of an axis: its fixed or automatic scale bounds, visibility, title, position,
 * value and pixel conversions, and designer serialization hints. Automatic scaling is kept as the
 * AutoScale bit in `styles`, with `autoMin` at double.MaxValue and `autoMax` at double.MinValue
 * marking bounds that are not set. Most setters change state and then ask for a repaint. The
 * conversion methods and AdjustScale read `Ambient.ScaleInfo`, so they expect an ambient to be
 * attached.
 */
namespace DravoTec.WinForms {
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;


abstract public partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
{
	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.Max"]/*'/>
	[NotifyParentProperty(true)]
	[EldevexDescription("Axis.Max")]
	[RefreshProperties(RefreshProperties.All)]
	[TypeConverter(typeof(MinMaxConverter))]
	public double Max {
		// While no maximum is set, this returns the double.MinValue marker, not a computed bound.
		get { return autoMax; }
		set {
			autoMax = value;
			// A value that IsValidValue accepts becomes a fixed maximum and turns AutoScale off.
			// Any other value restores the double.MinValue marker and turns automatic scaling back
			// on.
			if (IsValidValue(value))
			{
				autoMax = value;
				styles &= ~AxisStyles.AutoScale;
			}
			else
			{
				autoMax = double.MinValue;
				styles |= AxisStyles.AutoScale;
			}
			// The Max region is repainted only in design mode with an ambient attached. The
			// margins are recomputed in every case.
			if (Ambient != null)
			{
				if (Ambient.DesignMode)
					Repaint(RepaintFlags.Max);
			}
			RepaintMargins();
		}
	}
	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.Visible"]/*'/>
	[NotifyParentProperty(true)]
	[DefaultValue(true)]
	[EldevexDescription("Axis.Visible")]
	public bool Visible {
		// Visibility is stored inverted, as the Hide bit, so a cleared bit means the axis is
		// visible.
		get { return (styles & AxisStyles.Hide) == 0; }
		set {
			SetStyle(AxisStyles.Hide, !value);
			// The redraw flag is combined with the axis's own `repaintFlags` field.
			Repaint(RepaintFlags.RedrawAxis | repaintFlags);
		}
	}

	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.LabelsFormat"]/*'/>
	[NotifyParentProperty(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[EldevexDescription("Axis.LabelsFormat")]
	public ValueFormat LabelsFormat { get { return valueFormat; } }
	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.Title"]/*'/>
	[NotifyParentProperty(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[EldevexDescription("Axis.Title")]
	public Title Title {
		get {
			// The title is created on first read. It is wired to the ambient, docked and given
			// this axis as owner only when an ambient is attached at that moment.
			if (axisTitle == null)
			{
				axisTitle = new Title();
				if (Ambient != null)
				{
					ApplyTitleDock(Ambient.ScaleInfo);
					AmbientUtils.SetAmbient(axisTitle, Ambient);
					axisTitle.Owner = (IUIObject)this;
					Repaint(RepaintFlags.Title | repaintFlags);
				}
			}
			return axisTitle;
		}
		set {
			axisTitle = value;
			Repaint(RepaintFlags.RedrawAxis);
		}
	}
	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.ForceZero"]/*'/>
	[NotifyParentProperty(true)]
	[DefaultValue(true)]
	[EldevexDescription("Axis.ForceZero")]
	public bool ForceZero {
		get { return HasStyle(AxisStyles.ForceZero); }
		set { SetStyle(AxisStyles.ForceZero, value); }
	}
	
	/// <include file='WinHelp/doc1.xml' path='Help/Property[@name="Axis.Position"]/*'/>
	[NotifyParentProperty(true)]
	[EldevexDescription("Axis.Position")]
	public AxisPosition Position {
		get { return axisPosition; }
		// A position change requests a repaint of the whole window, not just the axis.
		set { axisPosition = value; Repaint(RepaintFlags.Window); }
	}

	/// <include file='WinHelp/doc1.xml' path='Help/Method[@name="Axis.DistanceToPixel(System.Double)"]/*'/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public int DistanceToPixel(double distance) {
		 // The distance is mapped into scale space, multiplied by `pixelScale`, then rounded by
		 // adding 0.5 and truncating. For example, 3.6 becomes 4.1 and then 4, while 3.4 becomes
		 // 3.9 and then 3.
		 return (int) (ToScaleSpace(distance) * pixelScale + 0.5);
	} 
	/// <summary>
	///     Converts value into pixel coordinates
	/// </summary>
	/// <param name="value">
	///     <c>value</c> to convert into pixel form
	/// </param>
	/// <include file='PinnedEditorDocs.xml' path='docs/members[@name="axisx"]/ValueToPixel/*'/>
	public int ValueToPixel(double value) {
		// This uses the ambient's current scale info, so Ambient must be non-null.
		return ValueToPixel(Ambient.ScaleInfo, value);
	}
	/// <summary>
	///     Converts pixel into equivalent value
	/// </summary>
	/// <param name="pixel">
	///     <c>pixel</c> to convert into value form
	/// </param>
	/// <include file='PinnedEditorDocs.xml' path='docs/members[@name="axisx"]/PixelToValue/*'/>
	public double PixelToValue(int pixel) {
		return PixelToValue(Ambient.ScaleInfo, pixel);
	}
	/// <include file='WinHelp/doc1.xml' path='Help/Method[@name="Axis.ResetScale()"]/*'/>
	public void ResetScale() {
		// Restores both "not set" markers and re-enables automatic scaling.
		autoMin = double.MaxValue;
		autoMax = double.MinValue;
		styles |= AxisStyles.AutoScale;
		Repaint(RepaintFlags.RedrawAxis | repaintFlags);
	}
	/// <include file='WinHelp/doc1.xml' path='Help/Method[@name="Axis.AdjustScale()"]/*'/>
	public void AdjustScale() {
		bool inv;
		styles |= AxisStyles.AutoScale;
		// A minimum still at the marker means no range is known, so only the AutoScale bit is set
		// and nothing is repainted.
		if (autoMin == double.MaxValue)
			return;
		// The range is put in ascending order before UpdateScaleRange and AdjustLogRange run, then
		// swapped back. For example, min 10 and max 0 become 0 and 10, are adjusted, and are
		// restored as 10 and 0, which keeps the inverted order.
		inv = autoMin > autoMax || (styles & AxisStyles.Inverted) != 0;
		if (inv)
			AdornmentRenderer.Swap(ref autoMin, ref autoMax);
		
		UpdateScaleRange(Ambient.ScaleInfo);
		labelFormatter.AdjustLogRange(ref autoMin, ref autoMax);
		if (inv)
			AdornmentRenderer.Swap(ref autoMin, ref autoMax);

		Repaint(RepaintFlags.RedrawAxis | repaintFlags);
	}

	protected internal virtual AxisFlags Flags
	{
		// The base axis reports no flags; subclasses may override this.
		get { return AxisFlags.None; }
	}

	protected internal virtual int GetDistance(int xyDist, int point) {
		// The base returns the distance unchanged and ignores `point`.
		return xyDist;
	}

	protected internal virtual AttributesBase ApplyAttributes(AttributesBase attributes) {
		// The base applies nothing and returns null.
		return null;
	}

	/// <include file='WinHelp/doc1.xml' path='Help/Method[@name="Axis.ShouldSerializeMin"]/*'/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeMin() {
		// Min is persisted only when it is fixed, meaning AutoScale is off and the value is not
		// the double.MaxValue marker.
		return (styles & AxisStyles.AutoScale) == 0 && autoMin != double.MaxValue;
	}
	/// <include file='WinHelp/doc1.xml' path='Help/Method[@name="Axis.ShouldSerializeMax"]/*'/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeMax() {
		return (styles & AxisStyles.AutoScale) == 0 && autoMax != double.MinValue;
	}
	/// <include file='WinHelp/doc1.xml' path='Help/Method[@name="Axis.ShouldSerializePosition"]/*'/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializePosition() {
		// The first axis defaults to Near and is saved only when it is elsewhere. Any other axis
		// is saved only when it is Near.
		return (IsFirstAxis()) != (axisPosition == AxisPosition.Near);
	}

	private enum LabelRotation {
		Horizontal = 0,
		TwoLevels = 1,
		Angle45 = 2,
		Angle90 = 3,
		Fifth = 4,
	}
}
}
