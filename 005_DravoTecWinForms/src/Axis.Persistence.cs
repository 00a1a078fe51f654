/*
 * Part of the abstract Axis class that holds its scale and label properties, scrolling and zooming
 * of the visible range, saving and loading through IPersistable, disposal, ambient propagation and
 * the choice of label formatter for each layout. Property setters write a private field and then
 * call Repaint with flags naming what must be recomputed. SetScrollView clamps a requested range
 * to autoMin/autoMax and stores it in pixelMin/pixelMax. Zoom records logicalScale once so that
 * ZoomOff can restore it. Serialize reads or writes groups of fields selected by FileContents
 * flags, and CalculateLayout runs its scale, title, formatter, margin, label, scroll and
 * pixel-scale steps in a fixed order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;


namespace DravoTec.WinForms
{
	public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
	{
		/// <summary>
		/// Hidden from the designer and property grid. A non-null value makes CreateLabelFormatter
		/// return a CyclicStepAxis instead of a numeric or date scale.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double[] CustomSteps
		{
			get
			{
				return customSteps;
			}
			set
			{
				if (value == null)
				{
					customSteps = null;
				}
				else
				{
					// The setter stores its own copy, so later changes to the caller's array do
					// not alter the axis steps.
					customSteps = new double[value.Length];
					value.CopyTo(customSteps, 0);
				}
				Repaint(RepaintFlags.Scale | RepaintFlags.Layout);
			}
		}

		/// <summary>
		/// Backed by labelOffset, which the constructor sets to 1.5 and Serialize saves under
		/// "LineSpacing". The setter keeps the pending repaintFlags and adds Layout.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double LineSpacing
		{
			get
			{
				return labelOffset;
			}
			set
			{
				labelOffset = value;
				Repaint(repaintFlags | RepaintFlags.Layout);
			}
		}

		/// <summary>
		/// Backed by labelPrecision, which defaults to 100 and is serialized only when the file
		/// version is 5 or later.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int MaxSizePercentage
		{
			get
			{
				return labelPrecision;
			}
			set
			{
				labelPrecision = value;
				Repaint(repaintFlags | RepaintFlags.Layout);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public StringTrimming LabelTrimming
		{
			get
			{
				return labelTrimming;
			}
			set
			{
				labelTrimming = value;
				Repaint(RepaintFlags.Layout);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("DravoTec.Designer.BratetoCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
		[EldevexDescription("Axis.CustomGridLines")]
		public CustomGridLineCollection CustomGridLines
		{
			// Created on first read, so this getter never returns null.
			// ShouldSerializeCustomGridLines checks the field instead, so that check does not
			// create a collection.
			get
			{
				if (customGridLines == null)
				{
					customGridLines = new CustomGridLineCollection(Ambient, this);
				}
				return customGridLines;
			}
		}

		[EldevexDescription("Axis.Sections")]
		[Editor("DravoTec.Designer.BratetoCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisSectionCollection Sections
		{
			// Created on first read, like CustomGridLines. ReleaseSections and Serialize can
			// replace or clear the field afterwards.
			get
			{
				if (sections == null)
				{
					sections = new AxisSectionCollection(Ambient, this);
				}
				return sections;
			}
		}

		/// <summary>
		/// These protected accessors give derived classes direct access to the auto range, the view
		/// range and the pixel scale, with no validation.
		/// </summary>
		protected double MinValidated
		{
			get
			{
				return autoMin;
			}
			set
			{
				autoMin = value;
			}
		}

		protected double MaxValidated
		{
			get
			{
				return autoMax;
			}
			set
			{
				autoMax = value;
			}
		}

		protected double MinView
		{
			get
			{
				return pixelMin;
			}
			set
			{
				pixelMin = value;
			}
		}

		protected double MaxView
		{
			get
			{
				return pixelMax;
			}
			set
			{
				pixelMax = value;
			}
		}

		protected double CalculatedPixelsPerUnit
		{
			get
			{
				return pixelScale;
			}
			set
			{
				pixelScale = value;
			}
		}

		/// <summary>
		/// Read-only view of bottomMargin, which CalculateLayout subtracts from the available
		/// length.
		/// </summary>
		protected int PaneOffsetFromMin
		{
			get
			{
				return bottomMargin;
			}
		}

		/// <summary>
		/// The scale info is refreshed first, so IsScrollBarAllowed and the clamping below see
		/// current values.
		/// </summary>
		public void SetScrollView(double min, double max)
		{
			Ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
			ScaleInfoBase scaleInfo = Ambient.ScaleInfo;
			if (IsScrollBarAllowed(scaleInfo.m_bUseXData))
			{
				min -= 0.5;
				max += 0.5;
			}
			// Clamping works for either orientation. With auto range 0..10, a request of -2..5
			// becomes 0..5 and is applied. A request of 12..15 becomes 12..10, fails min < max and
			// returns without changing anything.
			if (autoMin > autoMax)
			{
				min = Math.Min(min, autoMin);
				max = Math.Max(max, autoMax);
				if (min <= max)
				{
					return;
				}
			}
			else
			{
				min = Math.Max(min, autoMin);
				max = Math.Min(max, autoMax);
				if (min >= max)
				{
					return;
				}
			}
			// logicalScale is zeroed here, which is why Zoom saves it before calling this method.
			pixelMin = ToScaleSpace(min);
			pixelMax = ToScaleSpace(max);
			logicalScale = 0.0;
			layoutDirty = true;
			RepaintFlags flags = RepaintFlags.Scale | RepaintFlags.Layout;
			// Legend flags are added only for the primary X axis when it is shown in the legend.
			if (IsPrimaryXAxis() && ((ILegendItemCollection)this).ShowInLegend)
			{
				flags |= RepaintFlags.Legend | RepaintFlags.LegendSize;
			}
			Repaint(flags);
		}

		/// <summary>
		/// Reads the range through GetScaledRange. For an X axis that does not use X data, 0.5 is
		/// removed from each end.
		/// </summary>
		public void GetScrollView(out double min, out double max)
		{
			GetScaledRange(out min, out max, false);
			if (!(isYAxis || Ambient.ScaleInfo.m_bUseXData))
			{
				min += 0.5;
				max -= 0.5;
			}
		}

		public void Zoom(double min, double max)
		{
			// Only the first Zoom after a ZoomOff saves logicalScale, so nested zooms still return
			// to the unzoomed scale. The save must happen before SetScrollView clears
			// logicalScale.
			if (!hasCustomScale)
			{
				hasCustomScale = true;
				pixelsPerUnitBeforeZoom = logicalScale;
			}
			SetScrollView(min, max);
			AdjustScaleBounds();
		}

		/// <summary>
		/// Does nothing unless zoomed. It restores the saved scale, and the primary X axis also
		/// gets the Commands repaint flag.
		/// </summary>
		public void ZoomOff()
		{
			if (!hasCustomScale)
			{
				return;
			}
			logicalScale = pixelsPerUnitBeforeZoom;
			hasCustomScale = false;
			RepaintFlags flags = RepaintFlags.Zoom | RepaintFlags.Scale | RepaintFlags.Layout;
			if (IsPrimaryXAxis())
			{
				flags |= RepaintFlags.Commands;
			}
			Repaint(flags);
		}

		/// <summary>
		/// dataMin and autoMin start at double.MaxValue and the maxima at its negative, an empty
		/// inverted range. These values match the Min/Max defaults Serialize uses when AutoScale is
		/// off.
		/// </summary>
		internal Axis(bool yAxis, bool nearPosition)
		{
			isYAxis = yAxis;
			valueFormat = new ValueFormat(Ambient);
			labelSpacing2 = (labelValueScale = 1.0);
			styles = AxisStyles.Default;
			autoMin = (dataMin = double.MaxValue);
			autoMax = (dataMax = -1.7976931348623157E+308);
			pixelScale = 1.0;
			separation = 4;
			axisPosition = (nearPosition ? AxisPosition.Near : AxisPosition.Far);
			ambientFont = default(AmbientFont);
			axisLine = new Line(ElementColor.Outline);
			axisIndex = -1;
			labelOffset = 1.5;
			hitValue = double.NaN;
			labelPrecision = 100;
			labelTrimming = StringTrimming.None;
		}

		/// <summary>
		/// Designer ShouldSerialize pattern: the font is saved only when it is not inherited from
		/// the ambient.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			return !ambientFont.IsFromAmbient;
		}

		/// <summary>
		/// The angle is saved only when it is non-zero and the AutoLabelLayout style is off;
		/// Staggered follows the same style test.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLabelAngle()
		{
			return labelAngle != 0 && !HasStyle(AxisStyles.AutoLabelLayout);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStaggered()
		{
			return Staggered && !HasStyle(AxisStyles.AutoLabelLayout);
		}

		/// <summary>
		/// Sections are saved only when the collection is non-empty and either there is no ambient
		/// or the ambient has no extensions. Grid lines below use the same test.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSections()
		{
			if (sections == null || sections.Count <= 0)
			{
				return false;
			}
			if (Ambient == null)
			{
				return true;
			}
			return !Ambient.HasExtensions;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeCustomGridLines()
		{
			if (customGridLines == null || customGridLines.Count == 0)
			{
				return false;
			}
			if (Ambient == null)
			{
				return true;
			}
			return !Ambient.HasExtensions;
		}

		/// <summary>
		/// One method both saves and loads: each persist.Serialize call passes the field with a
		/// default value. axisStyles keeps the styles from before loading so the Hide bit can be
		/// restored later.
		/// </summary>
		void IPersistable.Serialize(bool saving, IPersistBase persist)
		{
			FileContents fileContents = (FileContents)persist.FileContents;
			AxisStyles axisStyles = styles;
			persist.Serialize("Index", ref axisIndex, axisIndex);
			if (fileContents.HasFlag(FileContents.General))
			{
				styles = (AxisStyles)persist.Serialize("Style", styles, AxisStyles.Default);
				// In XML, each SerializeFlag call reads or writes one bit of the style mask under
				// its own name, and the combined mask replaces styles.
				if ((persist.Flags & PersFlags.Xml) != 0)
				{
					uint num = (uint)styles;
					num = AdornmentRenderer.SerializeFlag(persist, "AutoScale", num, 4096u, true, true);
					num = AdornmentRenderer.SerializeFlag(persist, "Notify", num, 2u, false, true);
					num = AdornmentRenderer.SerializeFlag(persist, "Visible", num, 64u, true, false);
					num = AdornmentRenderer.SerializeFlag(persist, "ForceZero", num, 8192u, true, true);
					num = AdornmentRenderer.SerializeFlag(persist, "Staggered", num, 4u, false, true);
					num = AdornmentRenderer.SerializeFlag(persist, "Inverted", num, 262144u, false, true);
					styles = (AxisStyles)num;
				}
				valueFormat = (ValueFormat)persist.Serialize("LabelsFormat", valueFormat, "ValueFormat", ObjFlags.None);
				dataFormat = (ValueFormat)persist.Serialize("DataFormat", dataFormat, "ValueFormat", ObjFlags.None);
				persist.Serialize("LogBase", ref logBase, 0.0);
				persist.Serialize("LabelAngle", ref labelAngle, (short)0);
				SerializeSectionBase(persist);
				persist.Serialize("FirstLabel", ref firstLabelIndex, 0);
				axisLine = (Line)persist.Serialize("Line", axisLine, "Line", ObjFlags.Embedded);
				// The default position depends on IsFirstAxis, not on the nearPosition given to
				// the constructor.
				axisPosition = (AxisPosition)persist.Serialize("Position", axisPosition, IsFirstAxis() ? AxisPosition.Near : AxisPosition.Far);
				persist.Serialize("Separation", ref separation, 4);
				persist.Serialize("LineSpacing", ref labelOffset, 1.5);
				if (persist.FileVersion >= 5)
				{
					persist.Serialize("MaxSizePercentage", ref labelPrecision, 100);
					labelTrimming = (StringTrimming)persist.Serialize("LabelTrimming", labelTrimming, StringTrimming.None);
				}
			}
			if (fileContents.HasFlag(FileContents.Text))
			{
				labelCollection = (ILabelCollection)persist.Serialize("Labels", labelCollection, "LabelCollection", ObjFlags.Library);
				keyLabelCollection = (ILabelCollection)persist.Serialize("KeyLabels", keyLabelCollection, "LabelCollection", ObjFlags.Library);
				// After loading, both label collections take UseData from whether this is the
				// primary X axis.
				if (!saving)
				{
					if (labelCollection != null)
					{
						((LabelCollection)labelCollection).UseData = IsPrimaryXAxis();
					}
					if (keyLabelCollection != null)
					{
						((LabelCollection)keyLabelCollection).UseData = IsPrimaryXAxis();
					}
				}
			}
			if (fileContents.HasFlag(FileContents.Fonts))
			{
				ambientFont.Serialize("Font", persist);
			}
			if (fileContents.HasFlag(FileContents.Scale))
			{
				// With AutoScale off, the limits are compared against the constructor's
				// empty-range values. With AutoScale on, the current values are passed as their
				// own defaults.
				if ((styles & AxisStyles.AutoScale) == 0)
				{
					persist.Serialize("Min", ref dataMin, double.MaxValue);
					persist.Serialize("Max", ref dataMax, -1.7976931348623157E+308);
				}
				else
				{
					persist.Serialize("Min", ref dataMin, dataMin);
					persist.Serialize("Max", ref dataMax, dataMax);
				}
				// Negative or NaN values pass themselves as the default; other values pass 0. For
				// example, -1 gives default -1, and 2.5 gives default 0.
				persist.Serialize("Step", ref labelSpacing, (!(labelSpacing >= 0.0)) ? labelSpacing : 0.0);
				persist.Serialize("MinorStep", ref minorStepValue, (!(minorStepValue >= 0.0)) ? minorStepValue : 0.0);
				persist.Serialize("ScaleUnit", ref labelSpacing2, 1.0);
				persist.Serialize("LabelValue", ref labelValueScale, 1.0);
				persist.Serialize("PixelsPerUnit", ref logicalScale, 0.0);
				// For an XML load an empty array is supplied when none exists. An empty result is
				// then turned back into null, so customSteps is always either null or non-empty,
				// which is the test CreateLabelFormatter uses.
				if (!saving && customSteps == null && (persist.Flags & PersFlags.Xml) != 0)
				{
					customSteps = new double[0];
				}
				customSteps = (double[])persist.Serialize("CustomSteps", customSteps, string.Empty, ObjFlags.Array);
				if (customSteps != null && customSteps.Length == 0)
				{
					customSteps = null;
				}
			}
			else if (!saving)
			{
				// When the Scale group is skipped during a load, the Hide bit is put back to its
				// pre-load value, so the loaded Style cannot change it.
				styles &= ~AxisStyles.Hide;
				styles |= axisStyles & AxisStyles.Hide;
			}
			if (fileContents.HasFlag(FileContents.ScrollZoomInfo))
			{
				persist.Serialize("ScrollPosition", ref scrollPosition, 0);
				persist.Serialize("Zoomed", ref hasCustomScale, false);
				persist.Serialize("PixelsPerUnitBeforeZoom", ref pixelsPerUnitBeforeZoom, 0.0);
			}
			if (fileContents.HasFlag(FileContents.Titles))
			{
				axisTitle = (Title)persist.Serialize("Title", axisTitle, "Title", ObjFlags.None);
			}
			if (fileContents.HasFlag(FileContents.AxisSections))
			{
				sections = (AxisSectionCollection)persist.Serialize("Sections", sections, "AxisSectionCollection", ObjFlags.Library);
				if (!saving && sections != null)
				{
					// Loaded sections are re-attached to this axis as their owner. Grid lines
					// below are handled the same way.
					sections.Axis = this;
				}
			}
			if (!fileContents.HasFlag(FileContents.CustomGridlines))
			{
				return;
			}
			customGridLines = (CustomGridLineCollection)persist.Serialize("CustomGridlines", customGridLines, "CustomGridLineCollection", ObjFlags.Library);
			if (!saving && customGridLines != null)
			{
				customGridLines.Axis = this;
			}
		}

		/// <summary>
		/// Releases labels, sections, grid lines, the title, the font and the scroll bar.
		/// </summary>
		void IDisposable.Dispose()
		{
			ResetLabels();
			ReleaseSections();
			ReleaseCustomGridLines();
			AdornmentRenderer.SafeDispose(axisTitle);
			ambientFont.Dispose();
			AdornmentRenderer.SafeDispose(scrollBar);
			AdornmentRenderer.SafeDispose(axisTitle);
		}

		/// <summary>
		/// Passes the new ambient to every child object and sets the title's owner back to this
		/// axis.
		/// </summary>
		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			SetAmbient(ambient);
			AmbientUtils.SetAmbient(customGridLines, ambient);
			AmbientUtils.SetAmbient(labelCollection, ambient);
			AmbientUtils.SetAmbient(keyLabelCollection, ambient);
			AmbientUtils.SetAmbient(axisTitle, ambient);
			AmbientUtils.SetAmbient(axisLine, ambient);
			AmbientUtils.SetAmbient(valueFormat, ambient);
			AmbientUtils.SetAmbient(dataFormat, ambient);
			AmbientUtils.SetAmbient(sections, ambient);
			if (axisTitle != null)
			{
				axisTitle.Owner = this;
			}
		}

		void IRequiresIndex.SetIndex(int index)
		{
			axisIndex = index;
		}

		private bool HasStyle(AxisStyles style)
		{
			return (styles & style) != 0;
		}

		private void SetStyle(AxisStyles style, bool value)
		{
			if (value)
			{
				styles |= style;
			}
			else
			{
				styles &= ~style;
			}
		}

		/// <summary>
		/// Clearing the field lets the next CustomGridLines read create a fresh collection.
		/// </summary>
		internal void ReleaseCustomGridLines()
		{
			if (customGridLines != null)
			{
				((IDisposable)customGridLines).Dispose();
				customGridLines = null;
			}
		}

		protected void UpdateScrollSize(int value)
		{
			scrollSize = value;
		}

		/// <summary>
		/// The steps run in order, with the margins set before the length is derived. For an X axis
		/// with width 400, bottomMargin 30 and edgeOffset 10, size is 360. A hidden axis skips
		/// label arrangement and only resets its scroll range.
		/// </summary>
		internal void CalculateLayout(ScaleInfoBase scaleInfo, IGraphicsEx graphics, int width, int height, int marginStart, int marginEnd)
		{
			UpdateScaleRange(scaleInfo);
			ApplyTitleDock(scaleInfo);
			UpdateLabelFormatter(scaleInfo);
			SetMargins(marginStart, marginEnd);
			int size = isYAxis ? height : width;
			size -= bottomMargin + edgeOffset;
			if (Visible)
			{
				ArrangeLabels(scaleInfo, graphics, size, false);
				UpdateScroll(scaleInfo, size, false);
			}
			else
			{
				ResetScrollRange();
			}
			UpdatePixelScale(size, false);
			if (HasScrollBar(scaleInfo))
			{
				UpdateScrollBar(scaleInfo, size);
			}
			// The pending repaint flags are cast to UsedMargins and added to the scale info.
			scaleInfo.m_usedMargins |= (UsedMargins)repaintFlags;
		}

		private void UpdateLabelFormatter(ScaleInfoBase scaleInfo)
		{
			labelFormatter = CreateLabelFormatter(scaleInfo, null);
		}

		/// <summary>
		/// Precedence: custom steps give a CyclicStepAxis. A date-or-later format with an empty
		/// label collection gives a DateTimeAxisScale. Anything else gives a NumericAxisScale.
		/// </summary>
		internal AxisLayoutInfo CreateLabelFormatter(ScaleInfoBase scaleInfo, IData data)
		{
			if (customSteps != null)
			{
				return new CyclicStepAxis(this, customSteps);
			}
			IDataArray dataArray;
			int points;
			if (data != null)
			{
				dataArray = data.X;
				points = data.Points;
			}
			else
			{
				// Without explicit data, only the primary X axis that does not use X data takes
				// the scale info's X array. The point count comes from Ambient.ScaleInfo, not from
				// the scaleInfo parameter.
				if (IsPrimaryXAxis() && !scaleInfo.m_bUseXData)
				{
					dataArray = scaleInfo.m_data.X;
				}
				else
				{
					dataArray = null;
				}
				points = Ambient.ScaleInfo.m_pointCount;
			}
			// This relies on the order of AxisFormat: Date and every value after it are treated as
			// date formats.
			if (valueFormat.Format >= AxisFormat.Date)
			{
				ILabelCollection labels = GetLabelCollection();
				if (labels.IsEmpty)
				{
					return new DateTimeAxisScale(this, dataArray, points);
				}
			}
			return new NumericAxisScale(this, dataArray, points);
		}

		internal void SetBaseValue(double value)
		{
			baseValue = value;
		}
	}
}
