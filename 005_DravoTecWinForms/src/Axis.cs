/*
 * Holds the state and internal helpers of an abstract chart axis: data and automatic ranges, a
 * visible window kept in pixelMin and pixelMax, label settings, and an embedded scroll bar. The
 * scale helpers limit that window to what the pixel length can show and snap its ends to the minor
 * step. UpdateScrollBar then passes the window, as a fraction of the automatic range, to the
 * scroll bar, which PaintAxisBar draws beside the axis line. Drags run through the IUIObjectTrack
 * methods to the scroll bar, and its position comes back through UpdateScrollPosition, which
 * notifies the chart. UpdateScrollBar must run before painting or tracking, since those use
 * scrollBar without creating it.
 */
#undef PERF
#region Using directives

using System;

using System.ComponentModel;
using System.Drawing;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using IGraphicsEx=DravoTec.WinForms.Internal.IGraphicsEx;
#endregion

namespace DravoTec.WinForms
{
	/// <summary>
	/// Axis class defines properties for an axis across all gallery types.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, DravoTec.WinForms.Internal.IRequiresAmbient, DravoTec.WinForms.Internal.IRequiresIndex, IDisposable
	{		
				
		internal const int DefaultAxisSize = 40;
		
		internal const int TickLength = 6;
		
		private const int MinLabelStep = 1;
		
		private const int FullPercent = 100;
		
		private const int ScrollBarStep = 4;
		
		private const double ScaleFactor = 1.5;

		bool isYAxis;

		int axisIndex;
		
		DravoTec.WinForms.Internal.AmbientFont ambientFont;
		
		Line axisLine;
		
		AxisPosition axisPosition;
		
		int separation;
		
		bool layoutDirty;

		DravoTec.WinForms.Internal.RepaintFlags repaintFlags;

		AxisStyles styles;
		
		double dataMin;

		double dataMax;
		
		double autoMin;

		double autoMax;
		
		double pixelMin;

		double pixelMax;
		
		double pixelScale;
		
		double logicalScale;
		
		double logBase;
		
		AxisLayoutInfo labelFormatter;
		
		double labelSpacing;

		double minorStepValue;
		
		double baseValue;
		
		double[] customSteps;

		int scrollSize;
		
		int scrollPosition;
		
		DravoTec.WinForms.Internal.EmbeddedScrollBar scrollBar;

		bool hasCustomScale;
		
		double pixelsPerUnitBeforeZoom;
		
		ValueFormat valueFormat;

		ValueFormat dataFormat;
		
		/// <summary>
		/// Width in axis units of one label slot; GetString divides the offset from autoMin by it
		/// to pick a label index.
		/// </summary>
		double labelValueScale;
		
		double labelSpacing2;

		int firstLabelIndex;
		
		short labelAngle;

		double labelOffset;
		
		int labelPrecision;
		
		System.Drawing.StringTrimming labelTrimming;

        Title axisTitle;

		/// <summary>
		/// Builds a label collection tied to the ambient chart and set to take its labels from the
		/// data.
		/// </summary>
		LabelCollection CreateLabels()
		{
			LabelCollection labels = new LabelCollection(Ambient);
			labels.UseData = true;
			return labels;
		}
		
		DravoTec.WinForms.Internal.ILabelCollection keyLabelCollection;

		DravoTec.WinForms.Internal.ILabelCollection labelCollection;

		AxisSectionCollection sections;

		CustomGridLineCollection customGridLines;
		
		int bottomMargin;
		
		int edgeOffset;
		
		System.Drawing.Rectangle bounds;
		
		/// <summary>
		/// Axis value under the pointer, or NaN when there is none; returned as ContextData and
		/// used by GetString to pick a label.
		/// </summary>
		double hitValue;
		
		/// <summary>
		/// While true, MouseTrack accepts tracking, the hit type is Command and highlighting is
		/// suppressed; EndMouseTrack clears it.
		/// </summary>
		bool isCollapsed;

		/// <summary>
		/// When scroll-zoom applies, pixels divided by the physical scale gives the units that fit
		/// on screen, and the smaller of that and value is returned. Example: pixels 400, scale 2
		/// gives 200, so value 500 becomes 200 while 150 stays 150.
		/// </summary>
		double ComputeScaledValue(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo,double value,int pixels)
		{
			if (CanScrollZoom(scaleInfo))
			{
				double scale=scaleInfo.LogicalToPhysical(logicalScale);
				double scaledValue=pixels/scale;

				if (scaledValue<value)
					value=scaledValue;
			}
			
			return value;
		}

		/// <summary>
		/// Counts how many steps the full range exceeds what fits in pixels, never below zero.
		/// Example: range 100, pixels 300, scale 5 gives 60 visible units, so (100 - 60) / 10 with
		/// step 10 yields 4.
		/// </summary>
		int ComputeTickCount(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo,int pixels,double step)
		{
			int count = 0;
			
			if (!CanScrollZoom(scaleInfo))
				return count;

			double range = Math.Abs(ToScaleSpace(autoMax) - ToScaleSpace(autoMin));
			
			// A zero step returns zero rather than dividing by it.
			if (step==0.0)
				return count;
			
			double scale=scaleInfo.LogicalToPhysical(logicalScale);
			count=(int)GeometryUtils.CeilingTolerant((range - pixels/scale)/step);

			count = Math.Max(count,0);

			return count;
		}

		/// <summary>
		/// Widens the visible window outward to whole minor steps counted from autoMin. Example:
		/// autoMin 0, step 5, window 7..18 becomes 5..20. A zero step leaves the window unchanged.
		/// </summary>
		void AdjustScaleBounds()
		{
			// round values
			double step=Math.Abs(minorStepValue);
			if (step==0)
				return;

			if (logBase==0) 
			{
				if (autoMin<autoMax)
				{
					pixelMin = autoMin + GeometryUtils.FloorTolerant((pixelMin-autoMin)/step)*step;
					pixelMax = autoMin + GeometryUtils.CeilingTolerant((pixelMax-autoMin)/step)*step;
				}
				else
				{
					pixelMin = autoMin + GeometryUtils.CeilingTolerant((pixelMin-autoMin)/step)*step;
					pixelMax = autoMin + GeometryUtils.FloorTolerant((pixelMax-autoMin)/step)*step;
				}

				return;
			}
			
			// With a log base the ends are rounded to whole numbers and then kept within the
			// scale-space bounds of the automatic range.
			pixelMin = Math.Max(ToScaleSpace(autoMin),Math.Floor(pixelMin));
			pixelMax = Math.Min(ToScaleSpace(autoMax),Math.Ceiling(pixelMax));
		}

		#region HasEmbeddedScroll
		/// <summary>
		/// A scroll bar is shown only on screen, only when the chart has the ScrollBars style, and
		/// only with a nonzero scroll size.
		/// </summary>
		bool HasScrollBar(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo)
		{
			// skip for printing
			if (scaleInfo.IsPrinting)
				return false;

			if (!scaleInfo.IsStyle(ChartStyles.ScrollBars))
				return false;

			return (scrollSize!=0);
		}
		#endregion
		#region InitEmbeddedScroll
		/// <summary>
		/// Creates the scroll bar once and reuses it later. Position is set before Initialize,
		/// which receives the length, the thumb proportion and the flags. Example: a window of 20
		/// within a range of 100 gives a proportion of 0.2.
		/// </summary>
		void UpdateScrollBar(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo,int length)
		{
			if (scrollBar==null)
			{
				scrollBar = new EmbeddedScrollBar(this);
			}

			DravoTec.WinForms.Internal.EmbeddedScrollBar.Flags flags = DravoTec.WinForms.Internal.EmbeddedScrollBar.Flags.DrawBox;

			if (IsHorizontal(scaleInfo))
				flags |= DravoTec.WinForms.Internal.EmbeddedScrollBar.Flags.Horz;
			
			scrollBar.Position = scrollPosition;
			scrollBar.Initialize(length,(pixelMax-pixelMin)/(autoMax-autoMin),scrollSize,flags);
		}		
		#endregion


		#region IScrollBarContainer.UpdateScrollPosition
		/// <summary>
		/// Stores the bar's position through the ScrollPosition property and then raises the
		/// chart's user-scroll event for this axis.
		/// </summary>
		void DravoTec.WinForms.Internal.IScrollBarContainer.UpdateScrollPosition(DravoTec.WinForms.Internal.EmbeddedScrollBar bar)
		{
			ScrollPosition = bar.Position;
			Chart chart = (Chart)Ambient;
			chart.OnUserScroll(new AxisEventArgs(this));
		}
		#endregion

		#region IUIObjPaint.GetPaintLocation
		/// <summary>
		/// Reports the container's window and the bounds cached on the axis for repainting.
		/// </summary>
		void DravoTec.WinForms.Internal.IUIObjPaint.GetPaintLocation(out object window, out System.Drawing.Rectangle rect)
		{
			window = ((DravoTec.WinForms.Internal.IContainerX)Ambient).Window;
			rect = bounds;
		}
		#endregion

		#region Paint
		/// <summary>
		/// Rectangle is a struct, so the margin and depth adjustments below change only this local
		/// copy. Horizontal axes shift right by bottomMargin; vertical ones shift down by
		/// edgeOffset; both lose both margins from their length.
		/// </summary>
		void PaintAxisBar(MarkPainter painter,System.Drawing.Rectangle rect,ref DravoTec.WinForms.Internal.AxisPaintInfo paintInfo)
		{			
			DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo = painter.m_scaleInfo;

			if (scaleInfo.m_bHorizontal)
			{
				// recalculate start
				rect.X += bottomMargin;

				// size
				rect.Width -= bottomMargin+edgeOffset;
			}
			else
			{
				// recalculate start
				rect.Y += edgeOffset;

				// size
				rect.Height -= bottomMargin+edgeOffset;
			}

			int position = paintInfo.xyAxis;

			// align with wall
			if (paintInfo.bEmbeddedScroll)
			{
				if (paintInfo.bHorz)
					position += paintInfo.nWall;
				else
					position += -paintInfo.nWall;
			}

			bool farSide = IsOnFarSide(scaleInfo);

			// make it 3D
			if (farSide)
			{
				rect.Offset(scaleInfo.m_zDesp, -scaleInfo.m_zDesp);

				if (paintInfo.bHorz)
					position -= scaleInfo.m_zDesp;
				else
					position += scaleInfo.m_zDesp;
			}

			// The bar is 8 pixels thick with a 1-pixel gap from the axis position; the far side
			// puts it after the position, the near side before it.
			Rectangle barRect;

			if (paintInfo.bHorz)
			{
				if (farSide)
					barRect = new Rectangle(rect.X, position+1, rect.Width, 8);
				else
					barRect = new Rectangle(rect.X, position-8-1, rect.Width, 8);
			}
			else
			{
				if (farSide)
					barRect = new Rectangle(position-8-1, rect.Y, 8, rect.Height);
				else
					barRect = new Rectangle(position+1, rect.Y, 8, rect.Height);
			}

			// A fully transparent plane colour falls back to the background colour; the foreground
			// comes from the axis line when one is set.
			Color backColor = ((DravoTec.WinForms.Internal.IAmbientDisplay)Ambient).GetElementColor(ElementColor.PlannesCol);
			if (backColor.A == 0)
				backColor = ((DravoTec.WinForms.Internal.IAmbientDisplay)Ambient).GetElementColor(ElementColor.Background);

			Color foreColor;
			if (axisLine != null)
				foreColor = axisLine.Color;
			else
				foreColor = ((DravoTec.WinForms.Internal.IAmbientDisplay)Ambient).GetElementColor(ElementColor.AxisLine);

			scrollBar.Paint(painter.m_gx, backColor, foreColor, ref barRect);
		}
		#endregion

		/// <summary>
		/// Finds the largest label box a date format can produce by measuring chosen dates; width
		/// and height maxima are kept independently. The 'M' and 'D' checks run on the sample
		/// formatted with the fixed en-US culture.
		/// </summary>
		Size MeasureLabelSize(IGraphicsEx graphics,Font font,ValueFormat format)
		{
			DateTime date = new DateTime(1970, 12, 21);
			DateTime widestDay = date;
			bool hasDayName = false;
			Size size = MeasureValueText(graphics, font, AdornmentRenderer.ScalePosition(date), 0.0, format);
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
			string text = format.FormatDateTime(date, culture);

			if (text.IndexOf('M') != -1)
			{
				hasDayName = true;
				// Six more days after the sample cover seven consecutive dates, one per weekday;
				// widestDay changes only on a strictly wider result. Days stay in 21..27 of
				// December 1970, so the year is unchanged.
				for (int i = 0; i < 6; i++)
				{
					date = date.AddDays(1);
					Size daySize = MeasureValueText(graphics, font, AdornmentRenderer.ScalePosition(date), 0.0, format);
					if (daySize.Width > size.Width)
						widestDay = date;

					size = new Size(Math.Max(daySize.Width, size.Width), Math.Max(daySize.Height, size.Height));
				}
			}

			if (text.IndexOf('D') == -1)
				return size;

			DateTime widestMonth = widestDay;
			// Tries every month using the widest day's day number, which lies in 21..27 and so is
			// valid in every month.
			for (int month = 1; month <= 12; month++)
			{
				date = new DateTime(widestDay.Year, month, widestDay.Day);
				Size monthSize = MeasureValueText(graphics, font, AdornmentRenderer.ScalePosition(date), 0.0, format);
				if (monthSize.Width > size.Width)
					widestMonth = date;

				size = new Size(Math.Max(monthSize.Width, size.Width), Math.Max(monthSize.Height, size.Height));
			}

			if (!hasDayName)
				return size;

			// Walks at most seven days from the 12th of the widest month to reach the widest
			// weekday, then measures that combination.
			date = new DateTime(1970, widestMonth.Month, 12);
			for (int i = 0; (i < 7) && (date.DayOfWeek != widestDay.DayOfWeek); i++)
				date = date.AddDays(1);

			Size dateSize = MeasureValueText(graphics, font, AdornmentRenderer.ScalePosition(date), 0.0, format);
			size = new Size(Math.Max(dateSize.Width, size.Width), Math.Max(dateSize.Height, size.Height));
			return size;
		}


		#region IUIObject.GetCommandMenu
		/// <summary>
		/// Syncs the check states of the grid, two-level, vertical and interlaced commands with the
		/// axis. Title editing is enabled unless the title is rich text.
		/// </summary>
		int DravoTec.WinForms.Internal.IUIObject.GetCommandMenu() 
		{
			Ambient.GetCommand(CommandId.AxisGrid).Checked = Grids.Major.Visible;
			Ambient.GetCommand(CommandId.Axis2Levels).Checked = HasStyle(AxisStyles.Show2Levels);
			Ambient.GetCommand(CommandId.AxisVertical).Checked = (labelAngle==90);
			Ambient.GetCommand(CommandId.AxisInterlaced).Checked = Grids.Interlaced;

			DravoTec.WinForms.Internal.ICommand editTitle = Ambient.GetCommand(CommandId.EditTitle);
			editTitle.Enabled = (axisTitle == null) || !axisTitle.RichText;

			DravoTec.WinForms.Internal.ICommand contextMenu = Ambient.GetCommand(CommandId.ContextMenuAxis);
            int orderIndex = contextMenu.SubCommands.IndexOf((int)CommandId.AxisOrder);

			// The order command appears only for the primary X axis with a date format; it is
			// inserted two slots before the end of the submenu or removed.
			bool showOrder = IsPrimaryXAxis() && valueFormat.IsDate;

			// Dirty tracking is suspended while the submenu changes and then restored to its
			// earlier setting.
			bool ignoreDirty = contextMenu.Commands.IgnoreDirty;
			contextMenu.Commands.IgnoreDirty = true;

			if (orderIndex<0)
			{
				if (showOrder)
					contextMenu.SubCommands.Insert(contextMenu.SubCommands.Count - 2, (int)CommandId.AxisOrder);
			}
			else if (!showOrder)
				contextMenu.SubCommands.RemoveAt(orderIndex);

			contextMenu.Commands.IgnoreDirty = ignoreDirty;
			
			return 35;
		}
		#endregion
		#region IUIObject.OnEvent
		/// <summary>
		/// Options and EditTitle clear update because they open a dialog or editor, and they return
		/// at once, like Font; toggles fall to the end.
		/// </summary>
		void DravoTec.WinForms.Internal.IUIObject.OnCommandEvent(object sender,DravoTec.WinForms.Internal.CommandsEventArgs e,ref bool update) 
		{			
			CommandId commandId = (CommandId)e.nID;
			switch (commandId)
			{
				case CommandId.Options:
				{
					update = false;
					Ambient.ShowPropertiesDialog(this,2);
					return;
				}
				
				case CommandId.Font:
				{
					Font = AdornmentRenderer.ShowFontDialog(Font,ref update);					
					return;
				}
				
				case CommandId.EditTitle:
				{
					update = false;
					Title.StartEditing();
					return;
				}

				case CommandId.AxisInterlaced:
				{
					Grids.Interlaced = !Grids.Interlaced;
					break;
				}

				case CommandId.AxisVisible:
				{
					Visible = !Visible;
					break;
				}
				
				case CommandId.AxisShowLabels:
				{
					if ((Style & AxisStyles.HideText)!=0)
						Style &= ~AxisStyles.HideText;
					else
						Style |= AxisStyles.HideText;
					
					break;
				}
				
				case CommandId.AxisVertical:
				{
					LabelAngle = (LabelAngle==0) ? (short)90 : (short)0;
					break;
				}
				
				case CommandId.Axis2Levels:
				{
					Staggered = !Staggered;
					break;
				}

				
				// Compact commands only set bContinue, and only for the primary X axis with a date
				// format.
				case CommandId.CompactDay:
				case CommandId.CompactMonth:				
				case CommandId.CompactQuarter:
				case CommandId.CompactYear:
				{					
					if (!IsPrimaryXAxis())
						break;

					if (valueFormat.IsDate)
						e.bContinue = true;
										
					break;
				}

				// Any other command goes to the base class defaults.
				default:
				{					
					base.ApplyDefaults(sender,e);					
					break;
				}
			}

			return;
		}
		#endregion

		#region IUIObject.GetString

		/// <summary>
		/// Text rounds the hit value to the nearest label: autoMin 0, scale 1, hit 2.6 gives
		/// floor(3.1) = 3. Without a hit or legends, it uses the title text, else the table string
		/// for the axis kind. Id gives "Y,pane,index" or "X,index" in the invariant culture; other
		/// types give null.
		/// </summary>
		string DravoTec.WinForms.Internal.IUIObject.GetString(DravoTec.WinForms.Internal.UIString type) 
		{
            switch (type)
			{
				case DravoTec.WinForms.Internal.UIString.Text:
				{
					if (!double.IsNaN(hitValue) && HasLegends)
					{
						double position = (hitValue - autoMin)/labelValueScale;
						int index = (int)GeometryUtils.FloorTolerant(position+0.5);
						return labelCollection[index];
					}

					if (axisTitle!=null)
						return axisTitle.Text;
						
					return (isYAxis ? Ambient.GetStringFromTable("YAxis") : Ambient.GetStringFromTable("XAxis"));
				}

				case DravoTec.WinForms.Internal.UIString.Id:
				{
                    AxisY axisY = this as AxisY;
                    if (axisY != null)
						return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", 'Y', axisY.Pane.Index, axisIndex);

                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", 'X', axisIndex);
				}
			}

			return null;
		}
		#endregion

		#region IUIObject.MouseTrack
		bool DravoTec.WinForms.Internal.IUIObject.MouseTrack(int x, int y) 
		{
			return isCollapsed;
		}
		#endregion
		#region IUIObjectTrack.BeginMouseTrack
		DravoTec.WinForms.Internal.UITrackDirection DravoTec.WinForms.Internal.IUIObjectTrack.BeginMouseTrack(int x, int y)
		{
			return scrollBar.BeginTrack(x, y);
		}
		#endregion
		#region IUIObjectTrack.MouseTracking
		void DravoTec.WinForms.Internal.IUIObjectTrack.MouseTracking(int x, int y)
		{
			scrollBar.Track(x, y);
		}
		#endregion
		#region IUIObjectTrack.EndMouseTrack
		/// <summary>
		/// Clearing isCollapsed here makes later hit tests report the axis again.
		/// </summary>
		void DravoTec.WinForms.Internal.IUIObjectTrack.EndMouseTrack(int x, int y)
		{
			scrollBar.EndTrack();
			isCollapsed = false;
		}
		#endregion


		#region IHitTestElement.HitType
		HitType DravoTec.WinForms.Internal.IHitTestElement.HitType
		{
			get
			{
				return (isCollapsed ? HitType.Command : HitType.Axis);
			}
		}
		#endregion
		#region IHitTestElement.ContextData
		object DravoTec.WinForms.Internal.IHitTestElement.ContextData
		{
			get
			{
				return hitValue;
			}
		}
		#endregion


		#region IHighlightObject.IsHighlight
		/// <summary>
		/// Checks run in order: collapsed gives no highlight; any pressed mouse button highlights
		/// the whole axis; otherwise the boxed double value drives the choice.
		/// </summary>
		bool IHighlightObject.IsHighlight(Chart chart, object data, HighlightEventArgs e)
		{
			if (isCollapsed)
				return false;

			if (e.MouseButton != System.Windows.Forms.MouseButtons.None)
			{
				e.Resolver = new AxisResolver(this);
				e.Mode |= DravoTec.WinForms.Internal.Highlight.HighlightModes.Immediate;
				return true;
			}

			if (data == null)
				return false;

			double value = (double)data;
			
			// Without scroll support the value resolver matches by point value when
			// HighlightValues is set, else by point index.
			if (!IsScrollBarAllowed(Ambient.ScaleInfo.m_bUseXData))
			{
				e.Resolver = new AxisValueResolver(chart, this, value,(((styles & AxisStyles.HighlightValues)!=0)?HighlightCondition.PointValue:HighlightCondition.PointIndex), true);
				e.Mode |= DravoTec.WinForms.Internal.Highlight.HighlightModes.Immediate;
				return true;
			}
			
			IGalleryType galleryType = chart.GalleryAttributes as IGalleryType;

			double min, max;
			GetScaledRange(out min,out max,true);		
			// The value becomes a 1-based point index: non-connected 2.3 gives ceiling 3 and index
			// 2; connected galleries subtract 0.5 and allow one point fewer, so 2.3 gives index 1.
			int count = (int)max;
			
			if ((galleryType.GetProperties(0) & GalleryProp.Connected) != 0)
			{
				value -= 0.5;
				count--;
			}

			int index = (int)GeometryUtils.CeilingTolerant(value) - 1;

			// X-values only
			if (index<0 || index >= count)
				return false;
			
			e.Resolver = new SeriesPointResolver(chart, -1, index, (Pane)null, true, true);
			e.Mode |= DravoTec.WinForms.Internal.Highlight.HighlightModes.Immediate;
			return true;
		}
		#endregion
	}
}
