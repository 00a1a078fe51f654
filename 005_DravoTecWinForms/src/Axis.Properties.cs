using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	/// <summary>
	/// A visual axis for the chart (can be horizontal - X or vertical - Y).
	/// </summary>
	public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
	{
		#region ILegendItemCollection Members

		///<summary>
		///Series or (color) points?
		///</summary>
		bool ILegendItemCollection.ShowInLegend
		{
			get
			{
				// A custom legend takes precedence over every other rule, including the one-series
				// and each-bar cases.
				if ((Ambient.ScaleInfo.m_dwTypeProp & GalleryProp.CustomLegend) != 0)
				{
					return false;
				}
				if ((Ambient.ScaleInfo.m_dwTypeProp & GalleryProp.OneSeries) != 0)
				{
					return true;
				}
				if (Ambient.ScaleInfo.IsFlag(AttributesFlags.EachBar))
				{
					return true;
				}
				// Key labels alone make the axis show its points in the legend, but only when at
				// least one key exists.
				if (keyLabelCollection == null)
				{
					return false;
				}
				return keyLabelCollection.Count > 0;
			}
		}

		///<summary>
		///How much items will be displayed (points or series?)
		/// </summary>
		/// <returns>count</returns>
		int ILegendItemCollection.CountVisible()
		{
			// This is true only when labels exist and at least one of them is empty. Empty labels
			// are left out of the count.
			bool b = labelCollection != null && (labelCollection.CountNotEmpty != labelCollection.Count);
			if (b && Ambient.ScaleInfo.m_nNumMark != Ambient.ScaleInfo.m_pointCount)
			{
				int num = Ambient.ScaleInfo.m_nNumMark;
				for (int i = 0; i < Ambient.ScaleInfo.m_nNumMark; i++)
				{
					if (labelCollection[scrollPosition + i].Length == 0)
					{
						num--;
					}
				}
				return num;
			}
			if (b)
			{
				// The count of non-empty labels is used here because the mark count equals the
				// point count.
				return labelCollection.CountNotEmpty;
			}
			return Ambient.ScaleInfo.m_nNumMark;
		}

		bool ILegendItemCollection.HasKeyLegends
		{
			get
			{
				return HasKeyLegends;
			}
		}

		private bool HasLegends
		{
			get
			{
				if (labelCollection != null)
				{
					return labelCollection.Count > 0;
				}
				return false;
			}
		}

		private bool HasKeyLegends
		{
			get
			{
				if (keyLabelCollection != null)
				{
					return keyLabelCollection.Count > 0;
				}
				return false;
			}
		}

        private static bool HasSharedXData(ScaleInfoBase scaleInfo)
		{
			// Shared X data counts only when it both has data and is shared.
			return scaleInfo.m_data.X.HasData && scaleInfo.m_data.X.Shared;
		}


		///<summary>
		/// Whether or not for the series in the legend to draw a line in addition to the marker (line charts)
		///</summary>
		bool ILegendItemCollection.DrawLine(PaintMarkBase paintMark)
		{
			// A legend line is drawn only for galleries that need a pen and only when the mark is
			// not shown in 3D.
			if ((paintMark.m_dwTypeProp & GalleryProp.NeedPen) == 0)
			{
				return false;
			}
			return !paintMark.IsFlag(AttributesFlags.Show3D);
		}


		void ILegendItemCollection.BeforeLoop(PaintMarkBase paintMark, bool reverse, bool visibleOnly, ref bool reserved)
		{
			if (visibleOnly)
			{
				paintMark.m_firstPoint = paintMark.m_scaleInfo.m_nScrollPos;
				// Only the points currently scrolled into view are covered. For example, a scroll
				// position of 10 and 5 marks gives points 10 to 14.
				paintMark.m_lastPoint = paintMark.m_firstPoint + paintMark.m_scaleInfo.m_nNumMark - 1;
			}
			else
			{
				paintMark.m_firstPoint = 0;
				paintMark.m_lastPoint = paintMark.m_scaleInfo.m_pointCount - 1;
			}
			if (reverse)
			{
				// The bounds are settled before the sign and the cursor are derived from them, so
				// the cursor is placed relative to the final first point.
				AdornmentRenderer.Swap(ref paintMark.m_firstPoint, ref paintMark.m_lastPoint);
			}
			paintMark.m_pointSign = ((!reverse) ? 1 : (-1));
			// The cursor starts one step before the first point so that the first increment in
			// NextItem lands on it. For example, a forward pass with first = 3 starts the cursor
			// at 2, and a reverse pass with first = 7 starts it at 8.
			paintMark.m_currentPoint = paintMark.m_firstPoint - paintMark.m_pointSign;
		}

		void ILegendItemCollection.AfterLoop(PaintMarkBase paintMark)
		{
		}

		///<summary>
		///Iterates over the items.
		///</summary>
		bool ILegendItemCollection.NextItem(PaintMarkBase paintMark, bool option, out string key, out string text, out ILegendBoxItem item, out int index)
		{
			key = null;
			text = null;
			item = null;
			index = -1;
			// The loop stops when the cursor equals the last point exactly. It relies on
			// BeforeLoop having set the sign so that stepping moves the cursor toward that point.
			if (paintMark.m_currentPoint == paintMark.m_lastPoint)
			{
				return false;
			}
			paintMark.m_currentPoint += paintMark.m_pointSign;
			index = paintMark.m_currentPoint;
			// The point is selected before the GDI objects are created, so the objects are built
			// for this point.
			paintMark.SelectPoint(-1, paintMark.m_currentPoint, false);
			paintMark.CreateGDIObjects(false);
			// A gallery without markers, or a 3D gallery other than Scatter, gets a rectangle as
			// its legend marker shape.
			bool flag = (paintMark.m_dwTypeProp & GalleryProp.Marker) == 0 || (paintMark.IsFlag(AttributesFlags.Show3D) && paintMark.m_attributesThis.gallery != Gallery.Scatter);
			if (flag)
			{
				paintMark.m_attributesThis.markerShape = MarkerShape.Rect;
			}
			// The text comes from the first source that has a value: the axis labels, then the
			// shared X value formatted with the active format, then the key, and finally the
			// localized values mask.
			if (HasLegends)
			{
				text = labelCollection[paintMark.m_currentPoint];
			}
			else if (HasSharedXData(paintMark.m_scaleInfo))
			{
				text = GetActiveFormat().FormatNumber(paintMark.m_scaleInfo.m_data.X[paintMark.m_currentPoint]);
			}
			if (HasKeyLegends)
			{
				key = keyLabelCollection[paintMark.m_currentPoint];
			}
			if (text == null)
			{
				text = key;
			}
			if (text == null)
			{
				CultureInfo culture = Ambient.Culture;
				// The mask receives a 1-based number, so point 0 is shown as 1. A missing key is
				// filled with the same number.
				text = string.Format(culture, Ambient.GetStringFromTable("LegMask.Values"), paintMark.m_currentPoint + 1);
				if (key == null)
				{
					key = (paintMark.m_currentPoint + 1).ToString(culture);
				}
			}
			return true;
		}

		Size ILegendItemCollection.GetTextExtent(IGraphicsEx graphics, Font font, out bool textFlag, out Size keySize)
		{
			if (HasKeyLegends)
			{
				// textFlag is an out parameter and must be assigned on every path. The later
				// branches assign it again, so the value returned for the text decides it.
				keySize = keyLabelCollection.GetTextExtent(graphics, font, true, out textFlag);
			}
			else if (HasLegends || HasSharedXData(Ambient.ScaleInfo))
			{
				keySize = Size.Empty;
			}
			else
			{
				textFlag = true;
				// The key width is measured from the truncated autoMax number, which stands in as
				// the widest point number, for example "12" when autoMax is 12.7.
				string s = ((int)autoMax).ToString(Ambient.Culture);
				keySize = graphics.MeasureString(s, font).ToSize();
			}
			if (HasLegends)
			{
				return labelCollection.GetTextExtent(graphics, font, true, out textFlag);
			}
			if (HasSharedXData(Ambient.ScaleInfo))
			{
				textFlag = false;
				return MeasureLabelBounds(graphics, font, true);
			}
			textFlag = true;
			// The mask is measured with the same truncated autoMax, so the size covers the longest
			// generated text.
			string text = string.Format(Ambient.Culture, Ambient.GetStringFromTable("LegMask.Values"), (int)autoMax);
			return graphics.MeasureString(text, font).ToSize();
		}

		bool ILegendItemCollection.GetHighlightArgs(Chart chart, int point, HighlightEventArgs args)
		{
			args.Resolver = new SeriesPointResolver(chart, -1, point);
			// Immediate mode is added to the existing mode rather than replacing it.
			args.Mode |= HighlightModes.Immediate;
			return true;
		}

		/// <summary>
		/// This prefers the point labels, then the key labels. If neither exists, reading Labels
		/// creates an empty collection.
		/// </summary>
		ILabelCollection ILegendItemCollection.Labels
		{
			get
			{
				if (labelCollection != null)
				{
					return labelCollection;
				}
				if (keyLabelCollection != null)
				{
					return keyLabelCollection;
				}
				return Labels;
			}
		}

		#endregion

		/// <summary>
		/// Get or set the force format for a given axis (in a similar way that you specify a given format for a numeric control). 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValueFormat DataFormat
		{
			get
			{
				// The format is created on first access and bound to the Ambient present at that
				// time.
				if (dataFormat == null)
				{
					dataFormat = new ValueFormat(Ambient);
				}
				return dataFormat;
			}
		}

		/// <summary>
		/// Get or set the axis scale unit (a numeric factor applied to every numeric value on displaying on that axis).
		/// E.g.: 1000 unit - 10-1000-2000-100000 => 0.01-1-2-100. This doesn't alter the actual data, just its visual representation.
		/// </summary>
		[EldevexDescription("Axis.ScaleUnit")]
		[DefaultValue(1.0)]
		[NotifyParentProperty(true)]
		public double ScaleUnit
		{
			get
			{
				return labelSpacing2;
			}
			set
			{
				// Zero is stored as 1, so the scale unit never becomes zero and the getter never
				// returns it.
				labelSpacing2 = ((value == 0.0) ? 1.0 : value);
				Repaint(repaintFlags | RepaintFlags.RepaintStall | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Get or set the value step, namely between the markers, e.g.: 0-half-1 has a step of - 0.5.
		/// </summary>
		[EldevexDescription("Axis.Step")]
		[DefaultValue(0.0)]
		[NotifyParentProperty(true)]
		public double Step
		{
			get
			{
				// In design mode an automatic step reads as 0, which matches DefaultValue(0.0).
				if (Ambient != null && Ambient.DesignMode && IsAutoStep)
				{
					return 0.0;
				}
				return labelSpacing;
			}
			set
			{
				labelSpacing = value;
				// A negative step is stored, but no repaint is requested for it.
				if (value >= 0.0)
				{
					Repaint(RepaintFlags.RepaintStall | RepaintFlags.Scrollbar);
				}
			}
		}

		/// <summary>
		/// Get or set the minor step (between the markers), e.g.: 0-half-1 has a step of - 0.5.
		/// This lets us avoid re-scaling and simply add more ticks (minor step), because "step" could actually be the "major step".
		/// </summary>
		[EldevexDescription("Axis.MinorStep")]
		[DefaultValue(0.0)]
		[NotifyParentProperty(true)]
		public double MinorStep
		{
			get
			{
				// In design mode any non-positive minor step reads as 0.
				if (Ambient != null && Ambient.DesignMode && minorStepValue <= 0.0)
				{
					return 0.0;
				}
				return minorStepValue;
			}
			set
			{
				minorStepValue = value;
				Repaint(RepaintFlags.RepaintStall | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Get or set the log base, to work with a logarithmic axis.
		/// <seealso cref="P:DravoTec.WinForms.AxisSectionBase.LogScale"/>
		/// </summary>
		[EldevexDescription("Axis.LogBase")]
		[DefaultValue(0.0)]
		[NotifyParentProperty(true)]
		public double LogBase
		{
			get
			{
				return logBase;
			}
			set
			{
				logBase = value;
				Repaint(repaintFlags | RepaintFlags.RepaintStall | RepaintFlags.Scrollbar | RepaintFlags.CoordsChanged);
			}
		}

		/// <summary>
		/// Get or set the axis font (takes effect on labels and callouts). 
		/// </summary>
		[EldevexDescription("Axis.Font")]
		[NotifyParentProperty(true)]
		public Font Font
		{
			get
			{
				return ambientFont.Get(Ambient);
			}
			set
			{
				ambientFont.Set(value);
				Repaint(repaintFlags | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Get or set the general style (grid lines, 3d, angled, colors...)
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisStyles Style
		{
			get
			{
				return styles;
			}
			set
			{
				styles = value;
				Repaint(repaintFlags | RepaintFlags.RepaintStall | RepaintFlags.Scrollbar | RepaintFlags.CustomProp);
			}
		}

		/// <summary>
		/// Get or set the POINTS<->PIXELS factor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double PixelsPerUnit
		{
			get
			{
				return pixelScale;
			}
			set
			{
				logicalScale = value;
				Repaint(RepaintFlags.RepaintStall | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Get or set wether this axis has an automatic scrollbar, that aditionally enables scrolling a sort of zooming (looking cosely at a subset of the axis). 
		/// </summary>
		/// <value>Default value is false</value>
		[EldevexDescription("Axis.AutoScroll")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool AutoScroll
		{
			get
			{
				// Auto-scroll has no field of its own. It is on whenever logicalScale is non-zero.
				return !(logicalScale == 0.0);
			}
			set
			{
				// Turning it on keeps an existing non-zero scale and only falls back to 40 when
				// none is set. Setting true a second time changes nothing.
				if (value && logicalScale == 0.0)
				{
					logicalScale = 40.0;
				}
				else if (!value)
				{
					logicalScale = 0.0;
				}
				Repaint(repaintFlags | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Get or set the value from which markers are displayed (depends on what you specify as "Step"). 
		/// </summary>
		[EldevexDescription("Axis.LabelValue")]
		[DefaultValue(1.0)]
		[NotifyParentProperty(true)]
		public double LabelValue
		{
			get
			{
				return labelValueScale;
			}
			set
			{
				// Zero is stored as 1, the same as for ScaleUnit.
				labelValueScale = ((value == 0.0) ? 1.0 : value);
				Repaint(repaintFlags | RepaintFlags.RepaintStall | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Access the collection of axis labels.
		/// </summary>
		/// <returns>LabelCollection</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LabelCollection Labels
		{
			get
			{
				if (labelCollection == null)
				{
					// Created on first access, so reading Labels makes HasLegends true only once
					// labels are added.
					labelCollection = CreateLabels();
				}
				return (LabelCollection)labelCollection;
			}
		}

		/// <summary>
		/// Access the collection of axis labels (in scatter charts, the collection of keys to link x-y).
		/// </summary>
		/// <returns>LabelCollection</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LabelCollection KeyLabels
		{
			get
			{
				if (keyLabelCollection == null)
				{
					keyLabelCollection = CreateLabels();
				}
				return (LabelCollection)keyLabelCollection;
			}
		}

		/// <summary>
		/// Get or set angle on which markers (labels) are painted. 
		/// </summary>
		/// <value>Default value is 0. Any value passed is normalized between -90 and 90 degrees.</value>
		/// <returns>Short value from -90 to 90 corresponding to the angle at which labels are rotated.</returns>
		[EldevexDescription("Axis.LabelAngle")]
		[NotifyParentProperty(true)]
		public short LabelAngle
		{
			get
			{
				return labelAngle;
			}
			set
			{
				labelAngle = value;
				GeometryUtils.NormalizeAngle(ref labelAngle);
				// Changing the angle clears SkipLabels, so label skipping is worked out again for
				// the new layout.
				styles &= ~AxisStyles.SkipLabels;
				Repaint(repaintFlags | RepaintFlags.Scrollbar | RepaintFlags.CustomProp);
			}
		}

		/// <summary>
		/// Whether the axis bounds (minimum and maximum) will be computed with a scaling algorithm aware of the chart series data.
		/// </summary>
		/// <value>Default value is true.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoScale
		{
			get
			{
				return HasStyle(AxisStyles.AutoScale);
			}
			set
			{
				SetStyle(AxisStyles.AutoScale, value);
			}
		}

		/// <summary>
		/// Get or set if the user/host gets notificationed when an axis value (limit, step, scale unit) changes via R+C (run time customization).
		/// </summary>
		/// <value>Default value is false.</value>
		[EldevexDescription("Axis.Notify")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Notify
		{
			get
			{
				return HasStyle(AxisStyles.Notify);
			}
			set
			{
				SetStyle(AxisStyles.Notify, value);
				Repaint();
			}
		}

		/// <summary>
		/// The value where markers should start to be drawn, that could potantially be more than the axis minimum value (only for the fixed markers mode).
		/// Thus, this is what controls the visualization of fixed markers (the step is the one controlling where the markers are).
		/// For further details compare FirstLabel to LabelValue.
		/// </summary>
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		[EldevexDescription("Axis.FirstLabel")]
		public int FirstLabel
		{
			get
			{
				return firstLabelIndex;
			}
			set
			{
				firstLabelIndex = value;
				Repaint(RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// Get or set wether labels arranged to not overlap - displaying at two different rows of labels (can be enabled simultaneously with auto rotate).
		/// </summary>
		/// <value>Default value - false</value>
		[EldevexDescription("Axis.Staggered")]
		[NotifyParentProperty(true)]
		public bool Staggered
		{
			get
			{
				return HasStyle(AxisStyles.Show2Levels);
			}
			set
			{
				SetStyle(AxisStyles.Show2Levels, value);
				// Staggering changes the label layout, so SkipLabels is cleared here as well.
				styles &= ~AxisStyles.SkipLabels;
				Repaint(repaintFlags | RepaintFlags.RepaintStall | RepaintFlags.Scrollbar | RepaintFlags.CustomProp);
			}
		}

		/// <summary>
		/// Get or set if the axis values should appear in the reverse order (bottom-up down when vertical, right-to-left when horizontal).
		/// </summary>
		/// <value>Default value is false.</value>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[EldevexDescription("Axis.Inverted")]
		public bool Inverted
		{
			get
			{
				return HasStyle(AxisStyles.Inverted);
			}
			set
			{
				// dataMin equal to double.MaxValue marks a range that is not set yet, and in that
				// case nothing is normalized. Otherwise the ranges are normalized only when their
				// order disagrees with the requested inversion. This runs before the style flag
				// changes.
				if (dataMin != double.MaxValue && ((dataMin > dataMax && !value) || (dataMin < dataMax && value)))
				{
					NormalizeRanges();
				}
				SetStyle(AxisStyles.Inverted, value);
				// Inversion forces a full recalculation and relayout, not just a repaint.
				Repaint(RepaintFlags.Invalidate | RepaintFlags.Recalculate | RepaintFlags.Reset | RepaintFlags.Layout | RepaintFlags.Scrollbar | RepaintFlags.InvalidateChart);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Separation
		{
			get
			{
				return separation;
			}
			set
			{
				separation = value;
				Repaint(repaintFlags | RepaintFlags.Scrollbar);
			}
		}

		/// <summary>
		/// The axis Line object, to customize the line drawn at the axis with its title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EldevexDescription("Axis.Line")]
		[NotifyParentProperty(true)]
		public Line Line
		{
			get
			{
				return axisLine;
			}
		}

		/// <summary>
		/// The position of the visible values in axis, accordingly to the scroll status.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollPosition
		{
			get
			{
				return scrollPosition;
			}
			set
			{
				// Negative positions are clamped to 0. Setting the current value again does
				// nothing.
				if (value < 0)
				{
					value = 0;
				}
				if (value != scrollPosition)
				{
					scrollPosition = value;
					// While repainting is disabled only the field is stored. Scale info and the
					// repaint are not updated, even when painting later resumes.
					if (RepaintDisable == 0)
					{
						UpdateScrollPosition(Ambient.ScaleInfo);
						Repaint(RepaintFlags.RepaintStall | RepaintFlags.Scrollbar);
					}
				}
			}
		}

		/// <summary>
		/// The scroll size of the axis, updated from the current scale information.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int ScrollSize
		{
			get
			{
				// Every read refreshes the scale info first, so scrollSize reflects the current
				// data. This makes reads cost more than a plain field read.
				Ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
				return scrollSize;
			}
		}

		/// <summary>
		/// If the axis is rendered horizontally or vertically (the name is a bit missleading).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal
		{	
			get
			{
				// Without an Ambient the orientation comes only from isYAxis. With one, the scale
				// info decides.
				if (Ambient == null)
				{
					return !isYAxis;
				}
				return IsHorizontal(Ambient.ScaleInfo);
			}
		}
	}
}
