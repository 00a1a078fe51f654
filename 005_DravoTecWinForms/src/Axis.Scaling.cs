/*
 * Works out an axis's label spacing and minor step from its range and the pixels available, and
 * converts values between data, scale space (logarithmic when logBase is nonzero) and screen
 * pixels. ArrangeLabels picks which range to divide and measures the labels, then ComputeLabelStep
 * derives the step. On horizontal axes with automatic label layout it tries each label rotation
 * and keeps the one that gives a smaller step. IncludeValue widens dataMin and dataMax as values
 * arrive. ValueToPixel and PixelToValue read pixelMin, pixelScale and bottomMargin, so
 * UpdatePixelScale and SetMargins must run before them. Steps computed here are stored as negative
 * numbers.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
namespace DravoTec.WinForms
{
	public abstract partial class Axis: AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IRequiresAmbient, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresIndex, IDisposable
	{		
		internal void ArrangeLabels(ScaleInfoBase scaleInfo, IGraphicsEx g, int nPixels, bool indent)
		{
			// A nonpositive minor step is cleared here so that ComputeLabelStep works it out again
			// further down; a positive, user-set value is kept.
			if (minorStepValue <= 0)
				minorStepValue = 0;
			// Hidden axes, axes with a fixed step and axes whose autoMin is not yet valid keep
			// their current spacing.
			if ((styles & AxisStyles.Hide) != 0 || !IsAutoStep || !IsValidValue(autoMin))
				return;

			if (logBase != 0)
			{	// Logarithmic scale
				// For base 10 and autoMin 250, log10 is 2.39, its floor is 2, and the spacing
				// becomes -100.
				this.labelSpacing = - Math.Pow(logBase, Math.Floor(this.ToScaleSpace(autoMin)));
				return;
			}

			// Linear scale
			if (indent)
				nPixels -= bottomMargin + edgeOffset;
			// The formatter is created on first use, because UsesDataRange and CalculateStepSize
			// below need it.
			if (labelFormatter == null)
				UpdateLabelFormatter(scaleInfo);

			double	dtemp;
			// The range to divide is the data span when the formatter works on data and the layout
			// is clean, the pixel span in scale space when the layout is dirty, and the auto span
			// otherwise.
			if (labelFormatter.UsesDataRange() && !layoutDirty)
			{
				if (!IsValidValue(dataMax) || !IsValidValue(dataMin))
					return;
				dtemp = dataMax - dataMin;
			}
			else if (layoutDirty)
				dtemp = Math.Abs(pixelMax - pixelMin);
			else
				dtemp = Math.Abs(autoMax - autoMin);

			// With no room in pixels, the whole range becomes one step.
			if (nPixels < 0)
			{
				labelSpacing = -Math.Abs(dtemp);
				return;
			}
			dtemp = ComputeScaledValue(scaleInfo, dtemp, nPixels);
			// A zero scaled range leaves nothing to divide, so the spacing is set to zero.
			if (dtemp == 0)
			{
				labelSpacing = 0;
				return;
			}

			Size size;
			bool labels;
			ILabelCollection xLabels = this.MeasureLabels(g, false, out size);
			labels = !xLabels.IsEmpty;
			// The style and angle are saved so that a repaint is requested only when the layout
			// really changes.
			AxisStyles lOldAxisStyle = this.styles;
			int lOldAxisType = this.labelAngle;

			// Automatic layout starts from horizontal labels, which gives the baseline step.
			if ((this.styles & (AxisStyles.AutoLabelLayout)) != AxisStyles.None)
				ApplyLabelRotation(LabelRotation.Horizontal);
			ComputeLabelStep(scaleInfo, dtemp, nPixels, size, labels);

			if (!IsHorizontal(scaleInfo) || (styles & AxisStyles.AutoLabelLayout) == AxisStyles.None || !labels)
				return;

			LabelRotation bestRotation = LabelRotation.Horizontal;
			// Rotations from TwoLevels to Angle90 are tried in enum order. A rotation is recorded
			// when its step is smaller than the step of the rotation tried just before it.
			for (LabelRotation rotation = LabelRotation.TwoLevels; rotation <= LabelRotation.Angle90; rotation++)
			{
				double previousSpacing = Math.Abs(labelSpacing);
				ApplyLabelRotation(rotation);
				ComputeLabelStep(scaleInfo, dtemp, nPixels, size, labels);
				if (Math.Abs(labelSpacing) < previousSpacing)
					bestRotation = rotation;
			}
			ApplyLabelRotation(bestRotation);
			// The repaint is limited to the margin this axis affects.
			if (styles != lOldAxisStyle || lOldAxisType != labelAngle)
				Repaint(repaintFlags);
		}


		private void ComputeLabelStep(ScaleInfoBase scaleInfo, double range, int nPixels, Size size, bool hasLabels)
		{
			// The step is the range divided by how many padded labels fit in nPixels, kept at
			// least baseValue and rounded to multiples of labelSpacing2 and labelValueScale.
			bool isHorizontal = this.IsHorizontal(scaleInfo);
			int nLabelSize = scaleInfo.LogicalToPhysical((int)this.Font.Size);

			// Two-level labels alternate between rows, so twice the pixels are available and the
			// padding is halved. This does not apply to horizontal axes in a rotated view.
			if ((styles & AxisStyles.Show2Levels) != AxisStyles.None && (!scaleInfo.m_rotatedView || !isHorizontal))
			{
				nPixels *= 2;
				nLabelSize /= 2;
			}

			// The width is padded by the font size in device units, and the height is scaled by
			// labelOffset.
			size.Width += nLabelSize;
			size.Height = (int)(size.Height * labelOffset);
			if (labelAngle != 0)
				RotateSize(isHorizontal, ref size, labelAngle);

			int nMaxAspectRatio;
			// In a rotated 3D view, the origin and a point nPixels along the axis are projected.
			// The label count comes from their X distance, or from their Y distance when that is
			// larger, unless the axis is horizontal with rotated text.
			if (scaleInfo.m_rotatedView) 
			{
				Point3D p3 = new Point3D();
				p3.z = p3.y = p3.x = 0;
				Point rCenterPoint = scaleInfo.m_engine3D.Project(ref p3);
				if (isHorizontal)
					p3.x = nPixels;
				else
					p3.y = nPixels;
				Point _p3 = scaleInfo.m_engine3D.Project(ref p3);
				nMaxAspectRatio = Math.Abs(_p3.X - rCenterPoint.X) / size.Width;
				if (!isHorizontal || (styles & AxisStyles.RotateText) == AxisStyles.None)
					nMaxAspectRatio = Math.Max(Math.Abs(_p3.Y - rCenterPoint.Y) / size.Height, nMaxAspectRatio);
			}
			else
			{
				// For example, 400 pixels and labels 50 wide give 8 labels.
				nMaxAspectRatio = nPixels / (isHorizontal ? size.Width : size.Height);
			}

			// At least one label is assumed, so the division never uses zero. A range of 100 over
			// 8 labels gives 12.5.
			double dtemp = Math.Abs(range / Math.Max(nMaxAspectRatio, 1));
			dtemp = Math.Max(dtemp, baseValue);
			double dForcedStep = dtemp;
			// Round steps are applied only when there are no explicit labels. The formatter may
			// change both the major step and the minor step.
			if (!hasLabels && (styles & AxisStyles.RoundStep) != AxisStyles.None)
			{
				labelFormatter.CalculateStepSize(range, ref dForcedStep, ref dtemp);
			}
			// A zero step marks both the spacing and the minor step as -1.
			if (dForcedStep == 0)
			{
				minorStepValue = labelSpacing = -1;
				return;
			}
			if (labelSpacing2 != 1)
			{
				dForcedStep = GeometryUtils.CeilingTolerant(dForcedStep / labelSpacing2) * labelSpacing2;
			}
			// When there are explicit labels or a label scale, the minor step is the same as the
			// major step.
			if (hasLabels || labelValueScale != 1)
			{	// round step
				dtemp = dForcedStep = GeometryUtils.CeilingTolerant(dForcedStep / labelValueScale) * labelValueScale;
			}
			labelSpacing = -dForcedStep;
			if (minorStepValue <= 0)
				minorStepValue = -dtemp;
		}

		internal RepaintFlags AffectedMargins { get { return repaintFlags; } }

		private void ApplyLabelRotation(LabelRotation level)
		{
			// Each case sets Show2Levels and labelAngle together. Any other value leaves both
			// unchanged.
			switch(level)
			{
				default:
					break;
				case LabelRotation.TwoLevels:
					styles|=AxisStyles.Show2Levels;
					labelAngle=0;
					break;
				case LabelRotation.Horizontal:
					styles&=~AxisStyles.Show2Levels;
					labelAngle=0;
					break;
				case LabelRotation.Angle45:
					styles&=~AxisStyles.Show2Levels;
					labelAngle=45;
					break;
				case LabelRotation.Angle90:
					styles&=~AxisStyles.Show2Levels;
					labelAngle=90;
					break;
			}
		}

		private void NormalizeRanges()
		{
			AdornmentRenderer.OrderRange(ref dataMin, ref dataMax);
			AdornmentRenderer.OrderRange(ref autoMin, ref autoMax);
		}

		/// <summary>
		/// Return true if new max or min has been set
		/// </summary>
		internal bool IncludeValue(double newValue)
		{
			bool ret = false;
			// When autoscaling is off, or the value is hidden, the range is not touched.
			if ((styles&AxisStyles.AutoScale)==0) return false;
			if (DataValues.IsHidden(newValue)) return false;
			// On an inverted axis, dataMin holds the larger bound and dataMax the smaller. Pairs
			// in ascending order, or still holding the double.MaxValue start value, go through
			// OrderRange first.
			if ((styles & AxisStyles.Inverted) != 0)
			{
				if (dataMin < dataMax || dataMin == double.MaxValue)
				{
					NormalizeRanges();
				}
				if (newValue < dataMax)
				{
					dataMax = newValue;
					ret = true;
				}
				if (newValue > dataMin)
				{
					dataMin = newValue;
					ret = true;
				}
				return ret;
			}

			if (newValue < dataMin)
			{
				dataMin = newValue;
				ret = true;
			}
			if (newValue > dataMax)
			{
				dataMax = newValue;
				ret = true;
			}
			return ret;			
		}

		/// <summary>
		/// Returns value format (first one or second one).
		/// </summary>
		internal ValueFormat GetActiveFormat()
		{
			if (dataFormat==null)
				return valueFormat;
			else return dataFormat;
		}

		internal void GetScaledRange(out double min, out double max, bool logScaleAware)
		{
			// When the log scale is taken into account, the result is converted back from scale
			// space and returned in ascending order. For base 10, pixel bounds 2 and 0 give 1 and
			// 100.
			if (!logScaleAware)
			{
				min = pixelMin;
				max = pixelMax;
				return;
			}
			if (pixelMin < pixelMax)
			{
				min = FromScaleSpace(pixelMin);
				max = FromScaleSpace(pixelMax);
			}
			else
			{
				min = FromScaleSpace(pixelMax);
				max = FromScaleSpace(pixelMin);
			}
		}

		private void UpdatePixelScale(int xy, bool indent)
		{
			int nWidth = xy;
			if (indent)
			{
				nWidth -= bottomMargin + edgeOffset;
			}
			// This gives pixels per scale unit: 400 pixels over 0..100 gives 4. It falls back to 1
			// when autoMin is unset or the range is zero, so there is no division by zero.
			pixelScale = (autoMin != double.MaxValue && pixelMin != pixelMax) ? nWidth / (pixelMax - pixelMin) : 1;
		}

		protected internal virtual int ValueToPixel(ScaleInfoBase scaleInfo, double dValue) 
		{
			// Adding 0.5 before the int cast rounds nonnegative positions. Clamping to about ±2^30
			// keeps the cast, and the margin and origin added after it, within int range.
			double nPos = (ToScaleSpace(dValue) - pixelMin) * pixelScale + 0.5;
			if (nPos > 1073741823) nPos = 1073741823;
			else if (nPos < -1073741824) nPos = -1073741824;
			nPos += bottomMargin;
			if (!isYAxis) return scaleInfo.m_minXPix + scaleInfo.m_xSign * (int)nPos;
			else return scaleInfo.m_minYPix + scaleInfo.m_ySign * (int)nPos;
		}

		protected internal virtual double PixelToValue(ScaleInfoBase scaleInfo, int xyPixel)
		{
			double dpos;
			// This reverses ValueToPixel by removing the origin and margin, dividing by the signed
			// scale and adding pixelMin, then leaving scale space.
			if (!isYAxis)
				dpos = (xyPixel - scaleInfo.m_minXPix + scaleInfo.m_ySign * bottomMargin) / (pixelScale * scaleInfo.m_xSign) + pixelMin;
			else dpos = (xyPixel - scaleInfo.m_minYPix - scaleInfo.m_ySign * bottomMargin) / (pixelScale * scaleInfo.m_ySign) + pixelMin;
			return FromScaleSpace(dpos);
		}


		/// <summary>
		/// Calculates Exponent
		/// </summary>
		internal double FromScaleSpace(double value)
		{
			if (logBase!=0)
			{
				if (logBase==Math.E)
					return Math.Exp(value);
				return Math.Pow(logBase,value);
			}
			return value;
		}

		/// <summary>
		/// Calculates Log(base)
		/// </summary>
		internal double ToScaleSpace(double value)
		{
			if (logBase!=0)
			{
				// On a log axis, zero and negative values map to minus the format's decimal count.
				if (value<=0)
				{
					return -valueFormat.Decimals;
				}
				if (logBase==10) // optimalization
				{
					return Math.Log10(value);
				}
				if (logBase==Math.E)
				{
					return Math.Log(value);
				}
				return AdornmentRenderer.LogBase(value,logBase);
			}
			return value;
		}

		internal void UpdateAffectedMargins(ScaleInfoBase scaleInfo)
		{
			bool	fHorizontal = IsHorizontal(scaleInfo);
			// Axes on the far side affect the top or right margin, and other axes the bottom or
			// left margin. Both value formats are told which one.
			if (IsOnFarSide(scaleInfo))
				this.repaintFlags = fHorizontal ? RepaintFlags.MarginTop : RepaintFlags.MarginRight;
			else
				this.repaintFlags = fHorizontal ? RepaintFlags.MarginBottom : RepaintFlags.MarginLeft;
			valueFormat.AffectedMargins = this.repaintFlags;
			if (dataFormat != null) 
			{
				dataFormat.AffectedMargins = this.repaintFlags;
			}
		}

		private void SetMargins(int lower, int upper)
		{
			bottomMargin=lower;
			edgeOffset=upper;
		}

		internal void DrawAxis(ScaleInfoBase scaleInfo, IGraphicsEx g, ref Rectangle rc, RepaintFlags flags)
		{
			UpdateAffectedMargins(scaleInfo);
			// Only axes whose margin is being repainted recompute their range and shrink rc by
			// their own size.
			if ((repaintFlags & flags) != 0)
			{
				UpdateScaleRange(scaleInfo);
				AdornmentRenderer.DeflateMargins(ref rc, repaintFlags, GetAdjustedSize(scaleInfo, g));
				if (customGridLines != null)
					customGridLines.AdjustMargins(scaleInfo, this, flags, ref rc, g);
			}
		}
	
		private void RepaintMargins()
		{
			Repaint(repaintFlags|RepaintFlags.InvalidateParent|RepaintFlags.Layout);
		}

		/// <summary>
		/// Return adjusted size
		/// </summary>
		internal int GetAdjustedSize(ScaleInfoBase scaleInfo, IGraphicsEx g)
		{
			// An axis without a valid range takes up no space. Otherwise full paint info is built
			// just to read the size.
			if (!this.HasValidRange())
			{
				return 0;
			}
			Rectangle[] rects = scaleInfo.GetMarginsArray();
			bool three = scaleInfo.IsFlag(AttributesFlags.Show3D);
			return BuildPaintInfo(scaleInfo, g, three, rects).adjustedSize;
		}

		internal ILabelCollection GetLabelCollection()
		{
			ILabelCollection retval = null;
			// Key labels are used when they are non-empty, and regular labels otherwise. With
			// IgnoreLabels set, or with no collection, an empty collection is returned instead of
			// null.
			if ((styles&(AxisStyles.IgnoreLabels))==0)
			{
				bool hasLabels=false;
				retval = keyLabelCollection;
				if (keyLabelCollection != null)
					hasLabels = !keyLabelCollection.IsEmpty;
				if (!hasLabels)
					retval = labelCollection;
			}
			if (retval == null)
				retval = LabelFactory.CreateEmpty();
			return retval;
		}

		private ILabelCollection MeasureLabels(IGraphicsEx g, bool useActiveFormat, out Size labelSize)
		{
			ILabelCollection labels = this.GetLabelCollection();
			Size size;
			if (!labels.IsEmpty)
			{
				bool clipped;
				size = labels.GetTextExtent(g, Font, true, out clipped);
			}
			else
			{
				size = MeasureLabelBounds(g, Font, useActiveFormat);
			}
			// The measured extent is padded by 2 pixels in width and 1 in height.
			labelSize = new Size(size.Width + 2, size.Height + 1);
			return labels;
		}

		private Size MeasureValueText(IGraphicsEx g, Font font, double value, double fallback, ValueFormat format)
		{
			// An invalid auto bound falls back to the data bound. If both are invalid, the text
			// measures as zero.
			if (!IsValidValue(value))
				value = fallback;
			if (!IsValidValue(value))
				return new Size(0,0);
			// The text is measured as it will be shown, scaled by labelValueScale and divided by
			// labelSpacing2.
			string s = format.FormatNumber(value * labelValueScale / labelSpacing2);
			SizeF sizeString = g.MeasureString(s, font);
			return sizeString.ToSize();
		}

		internal Size MeasureLabelBounds(IGraphicsEx g, Font font, bool useActiveFormat)
		{
			Size size2;
			Size size;
			ValueFormat mFormat;
			if (useActiveFormat)
				mFormat = GetActiveFormat();
			else
				mFormat = valueFormat;
			// Date and time formats are measured by MeasureLabelSize. Other formats take the
			// larger extent of the texts for the maximum and the minimum.
			if (mFormat.IsDateTime)
				return MeasureLabelSize(g, font, mFormat);
			size2 = this.MeasureValueText(g, font, autoMax, dataMax, mFormat);
			size = MeasureValueText(g, font, autoMin, dataMin, mFormat);
			return new Size(Math.Max(size.Width, size2.Width), Math.Max(size.Height, size2.Height));
		}
	}
}
