/*
 * Draws a radar (polar) chart and hit-tests it. Option bits live in _flags; each property setter
 * changes one bit and asks the ambient to repaint. Paint sizes the plot from the rectangle less
 * the X-axis label size. PreparePolygons then draws the circle or polygon web, its sectors and X
 * labels and returns the number of sectors, and PaintTicksAndLabels draws the Y rings. After that
 * each series is walked point by point: a value becomes a radius along its angle, and PaintSegment
 * draws every segment and its starting marker. When pb.m_bDetecting is set, the same walk finds
 * which segment or marker is under the test point instead of drawing.
 */
namespace DravoTec.WinForms.Galleries
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;

	using DravoTec.WinForms.Adornments;
	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.DataProviders;

	[DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4041.29513","System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Radar : IGalleryType, IRequiresAmbient, IPersistable
	{
		/// <summary>
		/// Bit set behind every property; Change is the only writer apart from LoadDefaults and
		/// Serialize.
		/// </summary>
		RadarOptions	_flags = RadarOptions.Default;
		/// <summary>
		/// Stays null until SetAmbient runs, and until then Repaint does nothing.
		/// </summary>
		IAmbient m_ambient;
		
		public Radar()
		{
			LoadDefaults();
		}

		private void LoadDefaults()
		{
			_flags = RadarOptions.Default;
		}

		#region IPersistable Members

		/// <summary>
		/// In designer mode each option is read or written as its own named bit, passed through the
		/// running value v; otherwise the whole bit set is persisted as one value against
		/// RadarOptions.Default.
		/// </summary>
		void IPersistable.Serialize(bool bReading, IPersistBase ppb)
		{
			if ((ppb.Flags & PersFlags.Designer) != 0) {
				uint v = (uint)_flags;
				v = AdornmentRenderer.Serialize(ppb, "ShowLines",		v, 1, true,		true);
				v = AdornmentRenderer.Serialize(ppb, "FillArea",		v, 2, false,	true);
				v = AdornmentRenderer.Serialize(ppb, "Circular",		v, 4, false,	true);
				v = AdornmentRenderer.Serialize(ppb, "Closed",		v, 8, true,		true);
				v = AdornmentRenderer.Serialize(ppb, "Clockwise",		v, 32,true,		true);
				v = AdornmentRenderer.Serialize(ppb, "Shadows",		v, 16,false,	true);
				_flags = (RadarOptions)v;
			} else
				_flags = (RadarOptions)ppb.Serialize(null, _flags, RadarOptions.Default);
		}

		#endregion

		#region IGalleryType Members

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int gallery)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery)
		{
			return GalleryProp.NeedPen|GalleryProp.Connected|GalleryProp.Marker|GalleryProp.XY|GalleryProp.No3D|GalleryProp.NoCluster|GalleryProp.NoCrossTab;
		}

		/// <summary>
		/// Reset restores the default options, and Highlight reuses the point selection of the line
		/// gallery; every other attribute yields null.
		/// </summary>
		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase pb)
		{
			switch (attr) {
				case GalleryAttribute.Reset :
					this.LoadDefaults();
					break;
				case GalleryAttribute.PreparingData :
					break;
				case GalleryAttribute.Highlight :
					return Chart.SelectPointAttributes(Gallery.Lines, arg);
			}
			return null;
		}

		/// <summary>
		/// The nPoints argument is replaced by the data's point count. nextSeries of 1 lets the
		/// caller move on after one call.
		/// </summary>
		void IGalleryType.Paint(int nPoints, PaintMarkBase pb, out int nextSeries, out int nextPoint)
		{		
			Size				sz;
			ILabelCollection	pLabels;
			Rectangle			rc;
			int					nLabels;
			int					xCenter, yCenter, xRadius, yRadius;
			bool				bXValues;
			double				ang, dInc, dStep;
			int					nSteps;
			bool				bDetected, bStop;
			int					hitSeries, hitPoint;

			nextSeries = 1;
			nextPoint = 0;
			IData vs = pb.m_scaleInfo.m_data;
			nPoints = vs.Points;
			rc = pb.m_rcChart;

			// Shrinks the plot by one label width and height on each side so rim labels fit. With
			// no label collection, the width of the point count printed as a number is used
			// instead.
			if (pb.m_axisX.Visible) {
				pLabels = pb.m_axisX.GetLabelCollection();
				nLabels = pLabels.Count;
				if (nLabels == 0) {
					string s = string.Format(pb.m_culture, "{0}", nPoints);
					SizeF tsz = pb.m_gx.MeasureString(s, pb.m_axisX.Font);
					sz = tsz.ToSize();
				} else {	
					bool bStaggered;
					sz = pLabels.GetTextExtent(pb.m_gx, pb.m_axisX.Font, false, out bStaggered);
				}
				rc.Inflate(-sz.Width, -sz.Height);
			}
			AdornmentRenderer.InflateRect(ref rc, out xCenter, out yCenter, out xRadius, out yRadius, true);
			// Radii are kept at least 1 so the value scale below never becomes zero.
			xRadius = Math.Max(xRadius, 1);
			yRadius = Math.Max(yRadius, 1);
			bXValues = (pb.m_flags & PaintMarkFlags.UseXData) != 0;
			// One sector per point, for example 8 points give 45 degrees each.
			dInc = 360.0 / nPoints;

			// Spoke spacing is the fixed X step if there is one. Otherwise it is one spoke per
			// point, or 45 degrees when points carry their own X angles.
			if (!pb.m_axisX.IsAutoStep)
				dStep = pb.m_axisX.Step;
			else if (!bXValues)
				dStep = dInc;
			else
				dStep = 45;
			
			// Counter-clockwise drawing is done by negating both increments, so angles decrease.
			if (!Clockwise) {
				dInc = -dInc;
				dStep = -dStep;
			}

			nSteps = this.PreparePolygons(pb, xCenter, yCenter, xRadius, yRadius, rc, dStep);
			// A false return means the Y range is empty (min >= max), so nothing is plotted and no
			// division by zero occurs in fator.
			if (!PaintTicksAndLabels(pb, xCenter, yCenter, xRadius, yRadius, dStep, nSteps, Circular))
				return;

			// Without X data the first point sits at -90 degrees, which matches the 270-degree
			// start of the web once normalized.
			ang = bXValues ? 0 : -90;
			bDetected = false;
			bStop = false;
			hitSeries = 0;
			hitPoint = 0;

			for (int aSeries = pb.m_firstSeries; aSeries <= pb.m_lastSeries; aSeries++) {
				pb.m_currentSeries = aSeries;
				pb.SelectSeries(aSeries);
				if (pb.IsFlag(AttributesFlags.HideSeries))
					continue;

				bool	bFirstHidden = false;
				int		x = 0, y = 0, lastX = 0, lastY = 0, firstX = 0, firstY = 0;
				double	prevValue = 0;
				double	minValue = pb.m_minY;
				double	maxValue = pb.m_maxY;
				// Pixels per value unit: radius 100 over a range of 0..50 gives 2, so a value of
				// 25 lands 50 pixels out. The same radius is used for both axes.
				double	fator = xRadius / (maxValue - minValue);

				for (int aPoint = 0; aPoint < nPoints; aPoint++) {
					pb.m_currentPoint = aPoint;
					pb.BeginLoop();
					pb.CreateGDIObjects(true);
					// After a segment-only hit, bDetected is already true, so one more point is
					// processed; that lets the marker at the far end of the hit segment be tested
					// before stopping.
					bStop = bDetected;
					double dValue = pb.m_dValue;
					if (bXValues)
						ang = Clockwise ? pb.m_dXValue : -pb.m_dXValue;
					GeometryUtils.NormalizeAngle(ref ang);

					// A hidden point draws no line. The previous point still gets its marker, at
					// lastX/lastY, through a segment call with bNoSegment true.
					if (DataValues.IsHidden(dValue)) {
						if (aPoint == 0)
							bFirstHidden = true;
						else if (!DataValues.IsHidden(prevValue) && !this.PaintSegment(pb, lastX, lastY, x, y, aSeries, aPoint, aPoint - 1, true, xCenter, yCenter, ref hitSeries, ref hitPoint)) {
							bDetected = true;
							if ((pb.m_flags & PaintMarkFlags.InBetween) == 0)
								bStop = true;
							if (bStop)
								break;
						}
					} else {
						// Values outside the Y range leave x and y unchanged, so the next segment
						// starts from the last plotted position.
						if ((dValue <= maxValue) && (dValue >= minValue)) {
							dValue -= minValue;
							int r = (int)(dValue * fator);
							GeometryUtils.PolarToPointRounded(ang, r, r, xCenter, yCenter, out x, out y);
							if (aPoint == 0) {
								firstX = x;
								firstY = y;
							} else if (!DataValues.IsHidden(prevValue) && !this.PaintSegment(pb, lastX, lastY, x, y, aSeries, aPoint, aPoint - 1, false, xCenter, yCenter, ref hitSeries, ref hitPoint)) {
								bDetected = true;
								if ((pb.m_flags & PaintMarkFlags.InBetween) == 0)
									bStop = true;
								if (bStop)
									break;
							}
						}
						lastX = x;
						lastY = y;
						if (bStop)
							break;
					}

					prevValue = dValue;
					ang += dInc;
					pb.EndLoop(0, 0);
				}

				// A hit in an earlier series ends the whole walk.
				if (bStop)
					break;
				if (DataValues.IsHidden(prevValue))
					continue;

				pb.m_bConnected = false;
				pb.BeginLoop();
				pb.CreateGDIObjects(true);
				// When open, the closing call goes from the last point to itself, so it draws only
				// the last point's marker and label.
				if (!Closed) {
					firstX = x;
					firstY = y;
				}
				// With a hidden first point, the closing line is skipped but the last marker is
				// still drawn.
				if (!this.PaintSegment(pb, x, y, firstX, firstY, aSeries, pb.m_currentPoint, pb.m_currentPoint, bFirstHidden, xCenter, yCenter, ref hitSeries, ref hitPoint)) {
					bDetected = true;
					break;
				}
				pb.EndLoop(0, 0);

				if (bFirstHidden || pb.m_bDetecting || !Closed)
					continue;

				// Redraws point 0's marker after the closing line. markerPoint -1 makes
				// PaintSegment skip the point label.
				pb.m_currentPoint = 0;
				pb.m_bConnected = false;
				pb.BeginLoop();
				pb.CreateGDIObjects(true);
				this.PaintSegment(pb, firstX, firstY, firstX, firstY, aSeries, 0, -1, true, xCenter, yCenter, ref hitSeries, ref hitPoint);
				pb.EndLoop(0, 0);
			}

			// A hit reports the series and point that were found, and nextSeries and nextPoint of
			// zero stop the caller from advancing, so the hit stays current.
			if (bDetected) {
				pb.m_currentSeries = hitSeries;
				pb.m_currentPoint = hitPoint;
				nextPoint = nextSeries = 0;
				return;
			}
			// With 8 points this subtracts 7 from the value count, and the current point moves to
			// the last one.
			pb.m_nValues -= nPoints - 1;
			pb.m_currentPoint = pb.m_lastPoint;
		}

		private int PreparePolygons(PaintMarkBase pb, int xCenter, int yCenter, int xRadius, int yRadius, Rectangle rc, double dStep)
		{
			int		nSteps;
			Pen		pen, penLines, penBorder;
			Color	color, insideColor, textColor;
			Brush	brushSolid, brush;
			int		r, g, b;
			ILabelCollection pLabels;
			Axis	pAxisX;
			Font	font;
			GridLine		axisGrid;
			bool			bDrawGrids, bDrawLabels;
			double			angle;
			int				lastX, lastY, lx, ly;

			pAxisX = pb.m_axisX;
			bool monochrome = pb.IsStyle(ChartStyles.Monochrome);
			Point[] array = new Point[3];
			array[0].X = xCenter;
			array[0].Y = yCenter;
			bool bCircular = Circular;
			bool bShadows = Shadows;
			insideColor = pb.InsideColor; 
			// Truncated sector count: a step of 45 gives 8, while a step of 50 gives 7, which
			// leaves the last 10 degrees without a sector.
			nSteps = (int)Math.Abs(360.0 / dStep);

			// Shadow shading needs a visible, non-monochrome inside colour. Each channel changes
			// by its value over nSteps+1 per sector, for example R 200 over 9 sectors gives 22.
			if (bShadows && (insideColor.A != 0) && !monochrome) {
				r = insideColor.R / (nSteps + 1);
				g = insideColor.G / (nSteps + 1);
				b = insideColor.B / (nSteps + 1);
			} else {
				bShadows = false;
				r = g = b = 0;
			}

			brushSolid = new SolidBrush(insideColor);
			penLines = pAxisX.Line.CreatePen(Color.Empty);
			penBorder = pb.m_axisY.Line.CreatePen(Color.Empty);

			// Shadows fill the circle pie by pie inside the loop, so the solid ellipse fill is
			// used only without them.
			if (bCircular && !pb.m_bDetecting) {
				if (!bShadows)
					pb.m_gx.FillEllipse(brushSolid, rc.Left, rc.Top, xRadius*2, yRadius*2);
				pb.m_gx.DrawEllipse(penLines, rc.Left, rc.Top, xRadius*2, yRadius*2);
			}

			axisGrid = pAxisX.Grids.Major;
			bDrawGrids = axisGrid.Visible;
			pen = null;
			if (bDrawGrids)
				pen = pb.CreatePen(axisGrid, ElementColor.Grid);

			pLabels = pAxisX.GetLabelCollection();
			int	nLabels = pLabels.Count;
			font = pAxisX.Font;
			textColor = monochrome ? Color.Black : pAxisX.TextColor;

			// Matches Paint's starting angle: 0 with X data, otherwise 270.
			angle = ((pb.m_flags & PaintMarkFlags.UseXData) != 0) ? 0 : 270;
			color = insideColor;
			brush = brushSolid;
			pb.m_gx.CurrentObject = null;
			GeometryUtils.PolarToPointRounded(angle, xRadius, yRadius, xCenter, yCenter, out lastX, out lastY);

			// Each pass labels the spoke at lastX/lastY and then advances to the next one. The
			// triangle center, last, next forms one polygon sector.
			for (int i = 0; i < nSteps; i++) {
				bDrawLabels = !pb.m_bDetecting && pAxisX.Visible;
				if (bDrawLabels)
					PaintLabel(pb, nSteps, pLabels, nLabels, font, textColor, lastX, lastY, angle, i);

				angle += dStep;
				GeometryUtils.NormalizeAngle(ref angle);
				GeometryUtils.PolarToPointRounded(angle, xRadius, yRadius, xCenter, yCenter, out lx, out ly);
				array[1].X = lastX;
				array[1].Y = lastY;
				array[2].X = lx;
				array[2].Y = ly;
				if (Clockwise)
					AdornmentRenderer.Swap(ref array[1], ref array[2]);

				if (!pb.m_bDetecting) {
					if (bShadows)
						brush = new SolidBrush(color);

					if (!bCircular) {
						pb.m_gx.FillPolygon(brush, array);
						pb.m_gx.DrawLine(penLines, lastX, lastY, lx, ly);
					} else if (bShadows)
						pb.m_gx.FillPie(brush, rc, angle - dStep, dStep);

					if (bShadows)
						brush.Dispose();

					// Spokes are drawn only when the X axis is visible. The first spoke uses the Y
					// axis line pen, and the others need visible grids.
					if (((i == 0) || bDrawGrids) && bDrawLabels)
						pb.m_gx.DrawLine((i == 0) ? penBorder : pen, xCenter, yCenter, lastX, lastY);
				}
				lastX = lx;
				lastY = ly;

				if (bShadows) {
					// Darkens through the first half of the sectors and lightens back through the
					// second; with 8 sectors, i 0..3 darken and 4..7 lighten.
					if (i < (nSteps + 1) / 2)
						color = AdornmentRenderer.CloserColor(insideColor.A, color.R - r, color.G - g, color.B - b);
					else if (i != nSteps)
						color = AdornmentRenderer.CloserColor(insideColor.A, color.R + r, color.G + g, color.B + b);
					else
						color = insideColor;
				}
			}

			penLines.Dispose();
			penBorder.Dispose();
			if (pen != null)
				pen.Dispose();
			brushSolid.Dispose();
			return nSteps;
		}

		/// <summary>
		/// Aligns the text by where it sits on the rim. Between 90 and 270 degrees it ends at the
		/// point, exactly 90 or 270 centres it, and from 180 on it sits above the point.
		/// </summary>
		private static void PaintLabel(
			PaintMarkBase pb, 
			int nSteps, 
			ILabelCollection pLabels, 
			int nLabels, 
			Font font, 
			Color color, 
			int x, int y, 
			double angle, int index)
		{
			StringAlignment hor, ver;
			DrawText	dt;
			string		str;

			hor = ver = StringAlignment.Near;
			if ((angle == 270.0) || (angle == 90.0))
				hor = StringAlignment.Center;
			else if ((angle >= 90.0) && (angle <= 270.0))
				hor = StringAlignment.Far;

			ver = (angle >= 180.0) ? StringAlignment.Far : StringAlignment.Near;

			// Text comes from the label collection by spoke index first. Otherwise it is the
			// 1-based index under an auto step, index times the step under a fixed step, or
			// degrees with X data: index 3 of 8 gives 135°.
			if (nLabels != 0) {
				str = pLabels[index];
			} else if ((pb.m_flags & PaintMarkFlags.UseXData) == 0) {
				ValueFormat vf = pb.m_axisX.LabelsFormat;
				double value;
				if (pb.m_axisX.IsAutoStep)
					value = index + 1;
				else
					value = index * pb.m_axisX.CurrentStep;
				str = vf.FormatNumber(value);
			} else {
				str = pb.m_axisX.LabelsFormat.FormatNumber(index * 360.0 / nSteps) + "°";
			}

			str = pb.GetAxisLabelFromEvent(pb.m_axisX, str);
			dt = new DrawText(color, hor, ver);
			dt.DrawString(pb.m_gx, font, str, new Point(x, y));
			dt.Dispose();
		}

		/// <summary>
		/// Draws one ring per Y step, and its return value tells Paint whether plotting can go on.
		/// </summary>
		private static bool PaintTicksAndLabels(PaintMarkBase pb, int xCenter, int yCenter, int xRadius, int yRadius, double dStep, int nSteps, bool bCircular)
		{
			double minValue = pb.m_minY;
			double maxValue = pb.m_maxY;
			if (minValue >= maxValue)
				return false;

			Axis axis = pb.m_axisY;
			AxisStyles style = axis.Style;
			// Hidden axis or hit testing draws no rings but still lets Paint continue.
			if (((style & AxisStyles.Hide) != 0) || pb.m_bDetecting)
				return true;

			if (axis.IsAutoStep)
				axis.ArrangeLabels(pb.m_scaleInfo, pb.m_gx, yRadius, true);

			double dInc = axis.CurrentStep;
			bool bShowText = (style & AxisStyles.HideText) == 0;
			// A step that is not positive would never end the ring loop below.
			if (!(dInc > 0))
				return true;

			ValueFormat vf = axis.LabelsFormat;
			Font font = axis.Font;
			bool monochrome = pb.IsStyle(ChartStyles.Monochrome);
			ILabelCollection pLabels = axis.GetLabelCollection();
			int nLabels = pLabels.Count;

			Color	color = monochrome ? Color.Black : axis.TextColor;
			GridLine axisGrid = axis.Grids.Major;

			bool 
				bDrawLines = axisGrid.Visible;

			Pen pen = pb.CreatePen(axisGrid, ElementColor.Grid);
			DrawText dt = new DrawText(color, StringAlignment.Near, StringAlignment.Near);

			double fator = xRadius / (maxValue - minValue);

			SizeF tsz = pb.m_gx.MeasureString(vf.FormatNumber(pb.m_maxY), font);
			Size sz = tsz.ToSize();
			int height = sz.Height;

			int oldX = 0, oldY = 0;
			// Rings run from min plus one step up to max: 0..100 by 25 gives radii for 25, 50, 75
			// and 100.
			for (double val = minValue + dInc; val <= maxValue; val += dInc) {
				double angle = 270;
				int r = (int)((val - minValue) * fator);
				if (bDrawLines && bCircular)
					pb.m_gx.DrawEllipse(pen, xCenter - r, yCenter - r, r * 2, r * 2);

				// Goes through nSteps+1 angles so the polygon ring returns to its 270-degree
				// start. The top point carries the value label, offset 4 pixels and centred on the
				// height of the max label, plus a small tick.
				for (int i = 0; i <= nSteps; i++) {
					int x, y;
					GeometryUtils.PolarToPointRounded(angle, r, r, xCenter, yCenter, out x, out y);
					if (i == 0) {
						if (bShowText) {
							// The 0.1 keeps floor from dropping a step on rounding: 50 over a
							// label value of 25 gives 2.1, so index 2.
							string s0 = (nLabels == 0) ? vf.FormatNumber(val) : pLabels[(int)GeometryUtils.FloorTolerant((val - minValue) / axis.LabelValue + 0.1)];
							s0 = pb.GetAxisLabelFromEvent(axis, s0);
							dt.DrawString(pb.m_gx, font, s0, new Point(x + 4, y - height / 2));
						}
						pb.m_gx.DrawLine(pen, x - 2, y, x + 2, y);
					} else {
						// Circular rings are already drawn as ellipses, and hidden grids need only
						// the tick.
						if (!bDrawLines || bCircular)
							break;
						pb.m_gx.DrawLine(pen, oldX, oldY, x, y);
					}
					angle += dStep;
					oldX = x;
					oldY = y;
				}
			}

			dt.Dispose();
			pen.Dispose();
			return true;
		}

		/// <summary>
		/// Draws the segment from (x1,y1) to (x2,y2) and the marker at its start. It returns false
		/// only when hit testing finds it, with hitSeries and hitPoint set.
		/// </summary>
		private bool PaintSegment(PaintMarkBase pb, int x1, int y1, int x2, int y2, int series, int point, int markerPoint, bool bNoSegment, int xCenter, int yCenter, ref int hitSeries, ref int hitPoint)
		{
			bool detect = false;
			bool bDetecting = pb.m_bDetecting;

			if (!bNoSegment) {
				if (FillArea) {
					Point[] array = new Point[3];
					array[0].X = x1;
					array[0].Y = y1;
					array[1].X = x2;
					array[1].Y = y2;
					array[2].X = xCenter;
					array[2].Y = yCenter;
					pb.m_gx.FillPolygon(pb.m_brushFill, array);
				}
				if (ShowLines)
					pb.m_gx.DrawLine(pb.m_penBorder, x1, y1, x2, y2); 
				// A line hit sets InBetween so Paint keeps scanning for a marker hit, and resets
				// the detect state before the marker is tested.
				if (bDetecting && pb.DetectCheck()) {
					hitSeries = series;
					hitPoint = markerPoint;
					pb.m_flags |= PaintMarkFlags.InBetween;
					detect = true;
					pb.ResetDetect();
				}
			}

			int index = point;
			int step;
			// A positive step n marks every nth index, and 0 counts as 1. A negative step is
			// shifted: -3 marks points 1, 4, 7.
			if (pb.m_attributesThis.markerStep >= 0)
				step = Math.Max(pb.m_attributesThis.markerStep, (short)1);
			else {
				step = -pb.m_attributesThis.markerStep;
				index += step - 1;
			}

			if ((pb.m_attributesThis.markerShape != MarkerShape.None) && ((index % step) == 0)) {
				if (((pb.m_flags & (PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker)) != 0) && pb.SelectPoint(pb.m_currentSeries, markerPoint, false))
					pb.CreateGDIObjects(true);
				pb.DrawMarker(x1, y1, 0);
				// A marker hit clears InBetween, so Paint stops at once with this point.
				if (bDetecting && pb.DetectCheck()) {
					pb.m_flags &= ~PaintMarkFlags.InBetween;
					hitSeries = series;
					hitPoint = markerPoint;
					return false;
				}
			}

			if (bDetecting)
				return !detect;

			pb.m_gx.CurrentObject = null;
			// Point labels are skipped for markerPoint -1. The second argument tells whether the
			// marker belongs to a different point than the segment.
			if (pb.m_attributesThis.pointLabels.visible && (markerPoint != -1))
				pb.PaintCurrentPointLabel(new Point(x1, y1), markerPoint != point);
			return true;
		}

		#endregion
								  
		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			m_ambient = ambient;
		}

		/// <summary>
		/// Sets or clears the given bits, then repaints without reloading data or resetting
		/// attributes.
		/// </summary>
		void Change(RadarOptions flags, bool bChanged)
		{
			if (bChanged)
				_flags |= flags;
			else
				_flags &= ~flags;
			Repaint();
		}

		private void Repaint()
		{
			if (m_ambient != null) {
				m_ambient.Repaint(RepaintFlags.DontUpdateData | RepaintFlags.DontResetAttributes);
			}
		}

		public override string ToString()
		{
			return "Radar / Polar";
		}
	
		[EldevexDescriptionAttribute("Radar.ShowLines")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowLines
		{
			get { return (_flags & RadarOptions.ShowLines) != 0; }
			set { Change(RadarOptions.ShowLines, value); }
		}

		[DefaultValue(false)]
		[EldevexDescriptionAttribute("Radar.FillArea")]
		[NotifyParentProperty(true)]
		public bool FillArea {
			get { return (_flags & RadarOptions.FillArea) != 0; }
			set { Change(RadarOptions.FillArea, value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool Circular {
			get { return (_flags & RadarOptions.Circular) != 0; }
			set { Change(RadarOptions.Circular, value); }
		}

		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Closed {
			get { return (_flags & RadarOptions.Closed) != 0; }
			set { Change(RadarOptions.Closed, value); }
		}

		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Shadows {
			get { return (_flags & RadarOptions.Shadows) != 0; }
			set { Change(RadarOptions.Shadows, value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool Clockwise {
			get { return (_flags & RadarOptions.ClockwiseWithDirection) != 0; }
			set { Change(RadarOptions.ClockwiseWithDirection, value);}
		}
	}
}
