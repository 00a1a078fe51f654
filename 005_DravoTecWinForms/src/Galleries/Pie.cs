/*
 * Draws a data series as a pie or doughnut chart, finds which slice lies under a point, and stores
 * the pie's layout options. `Paint` and `HitTest` both call `ChartArea` to get the same ellipse.
 * `ChartArea` first reserves room for point labels, then calls `PaintOnlyMark`, which shrinks the
 * rectangle for exploded slices and 3D depth. `Paint` walks the points through the shared
 * `PaintMarkBase`, bracketing each point with `BeginLoop`/`EndLoop`. `HitTest` rebuilds the slice
 * boundaries from the data to map a click to a point. Property setters change the fields and ask
 * the ambient to repaint when one has been supplied through `SetAmbient`.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries {
/// <summary>
/// Represents a Pie gallery type.
/// Derives from <b>IGalleryType</b>.
/// </summary>
	[DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4041.29513", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Pie : IGalleryType, IGalleryTypeHitTest, IPersistable, IRequiresAmbient {
		/// <summary>
		/// Host set through `IRequiresAmbient.SetAmbient`; it stays null until then, so setters
		/// before that only change fields.
		/// </summary>
		private IAmbient _ambient;
		/// <summary>
		/// Text set by the `DesignString` attribute; when it is null, `ToString` falls back to the
		/// fixed name.
		/// </summary>
		private string	_title;
		/// <summary>
		/// Percentage (0..100) of the chart rectangle that labels may take; `ChartArea` keeps at
		/// least the rest for the pie.
		/// </summary>
		private int _maximumLabelMargin;
		/// <summary>
		/// Bit set of `PieOptions`, read by the boolean properties and by the painting code.
		/// </summary>
		private PieOptions _flags;
		private ExplodingMode _explodingMode;
		/// <summary>
		/// Explode offset as a percentage of the radius; used when a point has no separation of its
		/// own and `ExplodingMode` selects the slice.
		/// </summary>
		private int _sliceSeparation;
		/// <summary>
		/// Hole size as a percentage of each radius, applied only to the `Doughnut` gallery.
		/// </summary>
		private int _doughnutThickness;
		private int _labelLineBreak;
		/// <summary>
		/// Degrees; `Paint` negates it, so the first slice starts at -`StartAngle`.
		/// </summary>
		private int _startAngle;
		public Pie(){
			Init();
		}

		/// <summary>
		/// Sets every field to the same default that `Serialize` passes, so values still at the
		/// default round-trip unchanged; also run on `GalleryAttribute.Reset`.
		/// </summary>
		private void Init(){
			_maximumLabelMargin=70;
			_flags=PieOptions.Default;
			_explodingMode=ExplodingMode.None;
			_sliceSeparation=20;
			_doughnutThickness=50;
			_labelLineBreak=10;
			_startAngle=90;
		}

		/// <summary>
		/// Persists settings in both directions through `pb`, into `ref` fields or assigned return
		/// values. The flags take one of two forms, picked by `PersFlags.ExpandedFlags`.
		/// </summary>
		void IPersistable.Serialize(bool loading, IPersistBase pb) {
			uint flags=(uint)_flags;
			// Without expanded flags the whole enum is one entry; otherwise each bit is its own
			// named boolean, and the bits are folded back into `_flags` afterwards.
			if ((pb.Flags & PersFlags.ExpandedFlags)==0){
				_flags=(PieOptions)pb.Serialize("Flags",(Enum)_flags,(Enum)PieOptions.Default);
			}else{
				flags=AdornmentRenderer.SerializeFlag(pb,"Square",flags,(uint)PieOptions.Square2,true,true);
				flags=AdornmentRenderer.SerializeFlag(pb,"Shadows",flags,(uint)PieOptions.Shadows2,false,true);
				flags=AdornmentRenderer.SerializeFlag(pb,"LabelsInside",flags,(uint)PieOptions.LabelsInside2,true,true);
				flags=AdornmentRenderer.SerializeFlag(pb,"ShowLines",flags,(uint)PieOptions.ShowLines2,true,true);
				flags=AdornmentRenderer.SerializeFlag(pb,"Stacked",flags,(uint)PieOptions.Stacked2,false,true);
				_flags=(PieOptions)flags;
			}
			pb.Serialize("MaximumLabelMargin",ref _maximumLabelMargin,70);
			pb.Serialize("SliceSeparation",ref _sliceSeparation,20);
			_explodingMode=(ExplodingMode)pb.Serialize("ExplodingMode",(Enum)_explodingMode,(Enum)ExplodingMode.None);
			pb.Serialize("DoughnutThickness",ref _doughnutThickness,50);
			pb.Serialize("LabelLineBreak",ref _labelLineBreak,10);
			pb.Serialize("StartAngle",ref _startAngle,90);
		}

		void IGalleryType.Reset() {
		}

		/// <summary>
		/// A pie always reports one series.
		/// </summary>
		int IGalleryType.GetNumSeries(int gallery){
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery){
			// Because the result depends on `Stacked`, the `Stacked` setter recomputes the host's
			// cached properties after it changes the flag.
			return GalleryProp.FixedMargins | (Stacked ? GalleryProp.Stacked | GalleryProp.MultipleSeries : GalleryProp.SingleSeries);
		}

		// Set attributes specifics to this gallery.
		object IGalleryType.GetAttr(int gallery,GalleryAttribute attr,object arg,PaintMarkBase pmb) {
			// Only `Highlight` returns a value; `Reset` and `DesignString` update state and return
			// null, like every other attribute.
			switch(attr){
			case GalleryAttribute.Reset:
				Init();
				break;
			case GalleryAttribute.Highlight:
				return Chart.SelectPointAttributes(Gallery.Pie,arg);
			case GalleryAttribute.DesignString:
				_title=arg as string;
				break;
			case GalleryAttribute.NumSeriesPaint:
			default:
				return null;
			}
			return null;
		}

		/// <summary>
		/// Computes the pie's bounding rectangle, centre and radii for the current chart area, and
		/// the 3D depth and slice separation. It also returns a one-pixel-larger outer rectangle
		/// and whether labels had to be squeezed. The result is used by both painting and hit
		/// testing.
		/// </summary>
		private Rectangle ChartArea(PaintMarkBase pmb,out PercLabelInfo pl,out int xCenter,out int yCenter,out int radiusX,out int radiusY,out Rectangle absOuterRect,out bool centered,out int depth,out int sliceSeparation){
			Rectangle rc=pmb.m_rcChart;
			pmb.InitPercentageLabel(out pl);
			centered=false;
			absOuterRect=rc;
			++absOuterRect.Width;++absOuterRect.Height;
			// Room for labels is taken from each side. Either axis is capped so the pie keeps at
			// least (100 - `MaximumLabelMargin`)% of it. Example: width 400, margin 70 gives
			// minWidth 120; a 150-pixel label plus 10 would leave 80, so cxLabel becomes
			// (400-120)/2 = 140 and `centered` is set.
			if (pmb.m_attributesThis.pointLabels.visible){
				int cxLabel=pl.m_szSizeLabel.Width+_labelLineBreak;
				int cyLabel=pl.m_szSizeLabel.Height+_labelLineBreak;
				int minWidth=rc.Width*(100-_maximumLabelMargin)/100;
				if (rc.Width-cxLabel*2<minWidth){
					cxLabel=(rc.Width-minWidth)/2;
					centered=true;
				}
				rc.Width-=cxLabel*2;
				rc.X+=cxLabel;
				int minHeight=rc.Height*(100-_maximumLabelMargin)/100;
				if (rc.Height-cyLabel*2<minHeight){
					cyLabel=(rc.Height-minHeight)/2;
					centered=true;
				}
				rc.Height-=cyLabel*2;
				rc.Y+=cyLabel;
			}
			// The last argument asks `InflateRect` for a square pie when the `Square` option is
			// set.
			AdornmentRenderer.InflateRect(ref rc,out xCenter,out yCenter,out radiusX,out radiusY,(_flags & PieOptions.Square2)!=0);
			PaintOnlyMark(pmb,ref rc,out depth,ref xCenter,ref yCenter,ref radiusX,ref radiusY,out sliceSeparation);
			return rc;
		}

		// Taking into account ExplodingMode.
		private int CalcOffSet(int sliceSeparation,int point,int pointCount) {
			if (sliceSeparation!=0)
				return sliceSeparation;
			switch(_explodingMode) {
				case ExplodingMode.All:
				return _sliceSeparation;
				case ExplodingMode.First:
				return point==0?_sliceSeparation:0;
				case ExplodingMode.Last:
				return (point==pointCount-1)?_sliceSeparation:0;
				default:
				return 0;
			}
		}

		/// <summary>
		/// Paints each slice of the current series, then its label. The loop first walks forward
		/// from `firstPoint` and switches to a backward walk once a slice ends in the back half.
		/// Leaves the clip and `m_currentPoint` as the host expects afterwards.
		/// </summary>
		void IGalleryType.Paint(int gallery,PaintMarkBase pmb,out int nextSeries,out int nextPoint){
			int xCenter,yCenter,radiusX,radiusY;
			Rectangle absOuterRect,rc;
			Flag3D fl3D=Flag3D.None;
			bool centerLabels;
			int depth,sliceSeparation;
			PercLabelInfo pl;
			// Next free vertical position in the left and right label columns when connector lines
			// are drawn; it grows downward so stacked labels do not overlap.
			int nextLeftY=0,nextRightY=0;
			nextSeries=1;
			nextPoint=0;
			bool b3D=pmb.IsFlag(AttributesFlags.Show3D);
			// Same test as in `PaintOnlyMark`: any per-point separation, the `SeparateSlice` multi
			// flag, or an exploding mode means slices are drawn apart.
			bool separated=pmb.m_attributesThis.sliceSeparation!=0 || pmb.IsMulti(MultiFlag.SeparateSlice) || _explodingMode!=ExplodingMode.None;
			rc=ChartArea(pmb,out pl,out xCenter,out yCenter,out radiusX,out radiusY,out absOuterRect,out centerLabels,out depth,out sliceSeparation);
			// Nothing to draw for a degenerate ellipse or a non-positive series total; this also
			// keeps the later divisions by `m_dTotalSeries` and `radiusX` away from zero.
			if (radiusX==0 || radiusY==0 || pmb.m_dTotalSeries<=0)
				return;
			if (depth<=0)
				b3D=false;

			// Get the data connected to this gallery
			IData data=pmb.m_scaleInfo.m_data;
			int pointCount=data.Points;
			int direction=1;
			// Separated 3D pies always start at -90; otherwise the start is -`StartAngle`.
			double angle=(separated && b3D) ? -90 : -_startAngle;
			int firstPoint=0;
			int rotation=(!separated && b3D && pmb.m_engine3D.Rotated) ? pmb.m_engine3D.AngleY : 0;
			// A 3D rotation shifts which point is drawn first. The accumulator starts at
			// rotation/360 of the total and adds point values until it passes the total. Example:
			// total 100, rotation 90 gives 25; values 30, 40, 30 reach 55, 95, then 125, so
			// firstPoint is 2 and angle is -StartAngle + 342.
			if (rotation!=0){
				double acum=rotation*pmb.m_dTotalSeries/360d;
				for(int i=0;i<pointCount;i++){
					double value=Math.Abs(DataValues.ZeroIfHidden(data.Y[pmb.m_currentSeries,i]));
					acum+=value;
					if (acum>pmb.m_dTotalSeries){
						angle=-_startAngle+(acum-value)/pmb.m_dTotalSeries*360d;
						firstPoint=i;
						break;
					}
				}
			}
			// Kept so the backward pass can restart from the same angle.
			double startAngle=angle;

			Rectangle insideRect;
			if (pmb.m_attributesThis.gallery==Gallery.Doughnut){
				insideRect=rc;
				// The hole is the pie rectangle shrunk by `DoughnutThickness` percent of each
				// radius on every side.
				insideRect.Inflate(-(radiusX*_doughnutThickness/100),-(radiusY*_doughnutThickness/100));
				fl3D|=Flag3D.PieHole;
			}else{
				insideRect=Rectangle.Empty;
			}

			Rectangle lastLabelRect=Rectangle.Empty;
			Rectangle labelRect=Rectangle.Empty;
			Region oldClip=null,clipRegion=null;
			// When labels were squeezed they may spill over the chart area, so drawing is clipped
			// to the outer rectangle until the loop ends.
			if (centerLabels){
				clipRegion=new Region(absOuterRect);
				oldClip=pmb.m_gx.Clip;
				pmb.m_gx.Clip=clipRegion;
			}

			int point=firstPoint;
			// Adding pointCount before the modulo keeps the index non-negative when direction is
			// -1. Example: 5 points, point 0, direction -1 gives (0+5-1)%5 = 4.
			for(int count=0;count<pointCount;count++,point+=pointCount+direction){
				point%=pointCount;
				pmb.m_currentPoint=point;
				pmb.BeginLoop();
				// Wraps the host's running accumulator once it passes one full turn of the series
				// total.
				if (pmb.m_dAcumMax>pmb.m_dTotalSeries)
					pmb.m_dAcumMax-=pmb.m_dTotalSeries;
				double percent=pmb.m_dMarkerValue/pmb.m_dTotalSeries;
				// Zero or negative slices are skipped; the `EndLoop` call still closes the loop
				// bracket.
				if (percent<=0){
					pmb.EndLoop(0,0);
					continue;
				}

				double sweep=direction*(percent*360d);
				double endAngle=angle+sweep;
				double midAngle=angle+sweep/2d;
				GeometryUtils.NormalizeAngle(ref endAngle);
				GeometryUtils.NormalizeAngle(ref midAngle);

				// Paint the back slices in reverse order
				if (direction>0 && endAngle>90 && endAngle<270){
					direction=-1;
					point=firstPoint;
					angle=startAngle;
					pmb.m_dAcumMax=0;
					count--;
					pmb.EndLoop(0,0);
					continue;
				}

				int offSet=CalcOffSet(pmb.m_attributesThis.sliceSeparation,point,pointCount);
				pmb.SelectPoint(pmb.m_currentSeries,point,false);
				pmb.CreateGDIObjects(true);
				Rectangle sliceRect=rc;
				Rectangle sliceHole=insideRect;
				int explodeX=0,explodeY=0;
				if (offSet!=0){
					// Explode distance is a percentage of radiusX, scaled by radiusY/radiusX for
					// the vertical part and applied along the slice's middle angle; the hole moves
					// with the slice.
					int explode=offSet*radiusX/100;
					GeometryUtils.PolarToPointRounded(midAngle,explode,explode*radiusY/radiusX,0,0,out explodeX,out explodeY);
					sliceRect.Offset(explodeX,explodeY);
					sliceHole.Offset(explodeX,explodeY);
				}

				if (pmb.IsFlag(AttributesFlags.InternalBorder) || separated){
					fl3D|=Flag3D.InternalBorder;
				}else{
					fl3D&=~Flag3D.InternalBorder;
				}

				double drawFrom,drawSweep,drawMid;
				// For an elliptical pie the angles are converted through `ComputeAngleDegrees`
				// with both radii. The sweep is then corrected by 360 so its sign still matches
				// the walk direction, and a full circle stays exactly 360.
				if (radiusX==radiusY){
					drawSweep=sweep;
					drawFrom=angle;
					drawMid=midAngle;
				}else{
					drawFrom=GeometryUtils.ComputeAngleDegrees(angle,radiusX,radiusY);
					if (sweep!=360d)
						drawSweep=GeometryUtils.ComputeAngleDegrees(angle+sweep,radiusX,radiusY)-drawFrom;
					else
						drawSweep=360d;
					if (direction<0 && drawSweep>0)
						drawSweep-=360d;
					if (direction>0 && drawSweep<0)
						drawSweep+=360d;
					drawMid=GeometryUtils.ComputeAngleDegrees(midAngle,radiusX,radiusY);
				}

				// Paint the slice and the doughnut
				bool shadows=false;
				// Shadows apply only with fill mode 0 or gradient fill, and only when the
				// `Shadows` option is set.
				if (pmb.m_attributesThis.fillMode==0 || pmb.m_attributesThis.fillMode==FillMode.Gradient)
					shadows=(_flags & PieOptions.Shadows2)!=0;
				pmb.m_engine3D.PieSlice(pmb.m_gx,ref sliceRect,drawFrom,drawSweep,pmb.m_brushFill,pmb.m_penBorder,fl3D,depth,ref sliceHole,separated,shadows);

				string sLabel=null;
				if (pmb.m_attributesThis.pointLabels.visible){
					// The percentage text can then be replaced through the point-label event.
					sLabel=pmb.GetPercentageLabel(pl,percent);
					sLabel=pmb.GetPointLabelFromEvent(pmb.m_axisY,sLabel,pmb.m_currentSeries,pmb.m_currentPoint);
				}

				if (sLabel!=null){
					StringAlignment sa=StringAlignment.Near,sa2=StringAlignment.Near;
					int x=0,y=0;
					bool showLines=(_flags & PieOptions.ShowLines2)!=0;
					Size sizeString=pmb.m_gx.MeasureString(sLabel,pmb.m_labelFont).ToSize();
					Pen pen=new Pen(pmb.m_attributesThis.pointLabels.textColor);
					bool placed=false;

					// Try to place the label inside the slice
					if (insideRect.IsEmpty && (_flags & PieOptions.LabelsInside2)!=0){
						double fromAngle=drawFrom;
						double toAngle=drawFrom+drawSweep;
						GeometryUtils.NormalizeAngle(ref fromAngle);
						GeometryUtils.NormalizeAngle(ref toAngle);
						if (sweep<0)
							AdornmentRenderer.Swap(ref fromAngle,ref toAngle);
						double tanFrom=Math.Tan(GeometryUtils.DegreesToRadians(fromAngle));
						double tanTo=Math.Tan(GeometryUtils.DegreesToRadians(toAngle));
						double dxLabel,dyLabel;
						if (Math.Abs(sweep)>270d){
							dxLabel=dyLabel=0d;
						}else if (fromAngle>=270d && toAngle>=270d){
							dyLabel=(sizeString.Width*tanFrom*tanTo-sizeString.Height*tanFrom)/(tanFrom-tanTo);
							dxLabel=dyLabel/tanFrom;
						}else if (fromAngle>=270d && toAngle<=90d){
							dxLabel=sizeString.Height/(tanTo-tanFrom);
							dyLabel=dxLabel*tanFrom;
						}else if (fromAngle>=270d){
							dxLabel=dyLabel=0d;
						}else if (fromAngle<=90d && toAngle<=90d){
							dxLabel=(sizeString.Width*tanFrom+sizeString.Height)/(tanTo-tanFrom);
							dyLabel=dxLabel*tanTo-sizeString.Height;
						}else if (fromAngle<=90d && toAngle<=180d){
							dxLabel=-(sizeString.Width*tanFrom)/(tanFrom-tanTo);
							dyLabel=dxLabel*tanTo;
						}else if (fromAngle<=90d){
							dxLabel=-sizeString.Width;
							dyLabel=0d;
						}else if (fromAngle<=180d && toAngle<=180d){
							dxLabel=(sizeString.Height-sizeString.Width*tanFrom)/(tanFrom-tanTo);
							dyLabel=dxLabel*tanTo;
						}else if (fromAngle<=180d && toAngle<=270d){
							dyLabel=-(sizeString.Height*tanTo)/(tanTo-tanFrom);
							dxLabel=dyLabel/tanTo-sizeString.Width;
						}else if (fromAngle<=180d){
							dxLabel=-sizeString.Width;
							dyLabel=-sizeString.Height;
						}else if (toAngle<=180d){
							dxLabel=0d;
							dyLabel=-sizeString.Height;
						}else{
							dyLabel=-((sizeString.Width*tanFrom+sizeString.Height)*tanTo)/(tanTo-tanFrom);
							dxLabel=(dyLabel+sizeString.Height)/tanFrom;
						}
						labelRect.X=(int)dxLabel+xCenter+explodeX;
						labelRect.Y=(int)dyLabel+yCenter+explodeY;
						labelRect.Size=sizeString;
						// The candidate box is pushed outward along the middle angle; the inside
						// position is used only if that succeeds, otherwise an outside placement
						// follows.
						if (GeometryUtils.TryPushRectangleOut(ref labelRect,ref sliceRect,GeometryUtils.DegreesToRadians(drawMid))){
							x=labelRect.X;
							y=labelRect.Y;
							placed=true;
						}
					}

					if (!placed){
						// Connector lines run from inside the rim to a label column beside the
						// pie. Labels on the left side are right-aligned and those on the right
						// are left-aligned, at the next free y of that column.
						if (showLines){
							// Calculate pointlabels coordinates and draw the slice-label lines
							int lineBreakX=pmb.m_scaleInfo.LogicalToPhysical(_labelLineBreak);
							// The vertical break is scaled by radiusY/radiusX so the inner and
							// outer line points stay on scaled ellipses.
							int lineBreakY=radiusY*lineBreakX/radiusX;
							int vertDir=midAngle>180?1:-1;
							sa2=StringAlignment.Center;
							bool left=midAngle>90 && midAngle<270;
							int edgeX;
							if (left){
								sa=StringAlignment.Far;
								x=rc.Left-lineBreakX-sliceSeparation;
								y=nextLeftY;
								edgeX=rc.Left;
							}else{
								sa=StringAlignment.Near;
								x=rc.Right+lineBreakX+sliceSeparation;
								y=nextRightY;
								edgeX=rc.Right;
							}
							int lineStartX,lineStartY,lineEndX,lineEndY;
							GeometryUtils.PolarToPointRounded(midAngle,radiusX-lineBreakX,radiusY-lineBreakY,xCenter+explodeX,yCenter+explodeY,out lineStartX,out lineStartY);
							GeometryUtils.PolarToPointRounded(midAngle,radiusX+lineBreakX,radiusY+lineBreakY,xCenter+explodeX,yCenter+explodeY,out lineEndX,out lineEndY);
							// When the natural line end sits above the next free slot in the
							// column, the line must bend down to reach the label. The branches
							// choose between a short run just outside the ellipse and a bend at
							// the column edge or along the middle-angle ray.
							if (lineEndY<y){
								int ellipseX,ellipseY;
								GeometryUtils.PolarToPointRounded(midAngle,radiusX+2,radiusY+2,xCenter,yCenter,out ellipseX,out ellipseY);
								if (vertDir*y>=vertDir*ellipseY){
									pmb.m_gx.DrawLine(pen,lineStartX,lineStartY,ellipseX,ellipseY);
									if (y-ellipseY<=sizeString.Height/3){
										pmb.m_gx.DrawLine(pen,ellipseX,ellipseY,x,ellipseY);
									}else{
										pmb.m_gx.DrawLine(pen,ellipseX,ellipseY,edgeX,ellipseY);
										pmb.m_gx.DrawLine(pen,edgeX,ellipseY,x,y);
									}
								}else{
									int elbowX,elbowY;
									if (lineEndY==yCenter){
										// Reached only when lineEndY equals yCenter; the elbow is
										// placed on the vertical at x instead of dividing by zero
										// in the other formula.
										elbowY=(x-xCenter)*(lineEndY-yCenter)/(lineEndX-xCenter)+yCenter;
										elbowX=x;
									}else{
										elbowX=(y-yCenter)*(lineEndX-xCenter)/(lineEndY-yCenter)+xCenter;
										elbowY=y;
									}
									// An elbow beyond the pie's side edge is pulled back onto that
									// edge, and its y is recomputed along the same ray.
									if (left ? elbowX<edgeX : elbowX>edgeX){
										elbowX=edgeX;
										elbowY=(elbowX-xCenter)*(lineEndY-yCenter)/(lineEndX-xCenter)+yCenter;
									}
									pmb.m_gx.DrawLine(pen,lineStartX,lineStartY,elbowX,elbowY);
									pmb.m_gx.DrawLine(pen,elbowX,elbowY,x,y);
								}
							}else{
								// The label goes at the line's own end height when that is at or
								// below the next free slot.
								y=lineEndY;
								pmb.m_gx.DrawLine(pen,lineStartX,lineStartY,lineEndX,lineEndY);
								pmb.m_gx.DrawLine(pen,lineEndX,lineEndY,x,y);
							}
							// The column's next free y moves below this label.
							if (left)
								nextLeftY=y+sizeString.Height;
							else
								nextRightY=y+sizeString.Height;
						}else{
							// Place the label next to the slice, away from the previous label
							GeometryUtils.PolarToPointRounded(midAngle,radiusX,radiusY,xCenter+explodeX,yCenter+explodeY,out x,out y);
							labelRect.Size=sizeString;
							if (midAngle>90 && midAngle<270){
								sa=StringAlignment.Far;
								labelRect.X=x-sizeString.Width;
							}else{
								sa=StringAlignment.Near;
								labelRect.X=x;
							}
							if (midAngle>180){
								sa2=StringAlignment.Far;
								labelRect.Y=y-sizeString.Height;
							}else{
								sa2=StringAlignment.Near;
								labelRect.Y=y;
							}
							// In 3D, labels for slices with a middle angle under 180 move down by
							// the depth so they clear the pie's side wall.
							if (b3D && midAngle<180){
								labelRect.Y+=depth+1;
								y+=depth+1;
							}
							// Only the previous label is checked. An overlap moves this one just
							// past it, in a direction chosen by the 90-degree sector of the middle
							// angle centred on 0, 90, 180 or 270 degrees.
							Rectangle overlap=Rectangle.Intersect(lastLabelRect,labelRect);
							if (!overlap.IsEmpty){
								int shift;
								if (midAngle>=45 && midAngle<135){
									shift=Math.Abs(lastLabelRect.Bottom-labelRect.Top)+1;
									y+=shift;
									labelRect.Y+=shift;
								}else if (midAngle>=135 && midAngle<225){
									shift=Math.Abs(lastLabelRect.Left-labelRect.Right)+1;
									x-=shift;
									labelRect.X-=shift;
								}else if (midAngle>=225 && midAngle<315){
									shift=Math.Abs(lastLabelRect.Top-labelRect.Bottom)+1;
									y-=shift;
									labelRect.Y-=shift;
								}else{
									shift=Math.Abs(lastLabelRect.Right-labelRect.Left)+1;
									x+=shift;
									labelRect.X+=shift;
								}
							}
							lastLabelRect=labelRect;
						}
					}

					pen.Dispose();
					DrawTextStyles dts=DrawTextStyles.None;
					if (pmb.m_attributesThis.pointLabels.richText)
						dts=DrawTextStyles.RichText;
					DrawText drawText=new DrawText(pmb.m_attributesThis.pointLabels.textColor,sa,sa2,dts);
					pmb.PaintPointLabel(drawText,sLabel,new Point(x,y));
					drawText.Dispose();
				}

				// The next slice starts where this one ended, in either walk direction.
				angle+=sweep;
				pmb.EndLoop(0,0);
			}

			// Restores the clip saved before the loop, only when one was replaced.
			if (clipRegion!=null){
				pmb.m_gx.Clip=oldClip;
				clipRegion.Dispose();
			}
			// Lowers the host's value counter by pointCount-1 after the per-point loop and
			// restores `m_currentPoint` from `m_lastPoint`.
			pmb.m_nValues-=pointCount-1;
			pmb.m_currentPoint=pmb.m_lastPoint;
		}

		/// <summary>
		/// Shrinks `rc` for slice separation and 3D depth, then derives the centre and radii from
		/// what remains. It is called only from `ChartArea`.
		/// </summary>
		private void PaintOnlyMark(PaintMarkBase pmb,ref Rectangle rc,out int depth,ref int x,ref int y,ref int cx,ref int cy,out int sliceSeparation) {
			sliceSeparation=0;
			// The base separation is the point's own value, else `_sliceSeparation` when an
			// exploding mode is set. With per-point separations, every point is visited to take
			// the largest, and the previous-point/series markers are reset to -1 afterwards.
			if (pmb.m_attributesThis.sliceSeparation!=0 || pmb.IsMulti(MultiFlag.SeparateSlice) || _explodingMode!=ExplodingMode.None){
				sliceSeparation=pmb.m_attributesThis.sliceSeparation;
				if (sliceSeparation==0 && _explodingMode!=ExplodingMode.None)
					sliceSeparation=_sliceSeparation;
				if (pmb.IsMulti(MultiFlag.SeparateSlice)){
					int count=pmb.m_scaleInfo.m_data.Points;
					for(int i=0;i<count;i++){
						pmb.BeginLoop();
						int pointSeparation=pmb.m_attributesThis.sliceSeparation;
						if (pointSeparation>sliceSeparation)
							sliceSeparation=pointSeparation;
						pmb.EndLoop(0,1);
					}
					pmb.m_previousPoint=pmb.m_previousSeries=-1;
				}
				// Shrinks each half-size by sep/(100+sep), so a slice pushed out by sep percent
				// still fits. Example: half-width 100, sep 20 gives dx 16; the radius becomes 84
				// and 84 plus 20% is about 100.
				if (sliceSeparation!=0){
					int halfWidth=rc.Width/2;
					int halfHeight=rc.Height/2;
					int dx=sliceSeparation*halfWidth/(100+sliceSeparation);
					int dy=sliceSeparation*halfHeight/(100+sliceSeparation);
					rc.Inflate(-dx,-dy);
				}
			}
			depth=0;
			if(pmb.IsFlag(AttributesFlags.Show3D)) {
				// The tilt is folded into 0..89 (exactly 90 becomes 85; default 40). Height and
				// depth are scaled from it, and the rectangle is shortened and moved down so the
				// depth fits below the face.
				int angle=pmb.m_engine3D.Rotated ? pmb.m_engine3D.AngleX : 40;
				if (angle>180)
					angle=360-angle;
				if (angle>=90)
					angle=180-angle;
				if (angle>=90)
					angle=85;
				int height=AdornmentRenderer.Proportion(rc.Height,angle,90);
				depth=AdornmentRenderer.Proportion(rc.Height/3,angle,90);
				rc.Height-=height;
				rc.Y+=(height-depth)/2;
			}
			cx=rc.Width/2;
			cy=rc.Height/2;
			x=(rc.Left+rc.Right)/2;
			y=(rc.Top+rc.Bottom)/2;
		}

		/// <summary>
		/// Finds the slice under (x, y). It uses the same geometry as painting and walks the slice
		/// boundaries backward from the start angle. On success it sets `m_currentPoint` and
		/// returns true.
		/// </summary>
		bool IGalleryTypeHitTest.HitTest(int gallery,PaintMarkBase pmb,int x,int y,out IUIObject o){
			int xCenter,yCenter,radiusX,radiusY;
			Rectangle absOuterRect;
			bool centerLabels;
			int depth,sliceSeparation;
			PercLabelInfo pl;
			o=null;
			if(pmb.m_dTotalSeries == 0) return false;
			bool b3D=pmb.IsFlag(AttributesFlags.Show3D);
			this.ChartArea(pmb,out pl,out xCenter,out yCenter,out radiusX,out radiusY,out absOuterRect,out centerLabels,out depth,out sliceSeparation);
			if (radiusX==0 || radiusY==0) return false;
			bool separated=pmb.m_attributesThis.sliceSeparation!=0 || pmb.IsMulti(MultiFlag.SeparateSlice) || _explodingMode!=ExplodingMode.None;
			int dy=yCenter-y;
			int dx=x-xCenter;
			int distance=(int)Math.Sqrt((double)(dx*dx)+(double)(dy*dy));
			// Dividing by each radius makes the angle of a point on an ellipse match the angle of
			// the slice that contains it.
			double angle=GeometryUtils.Atan2Degrees((double)dx/(double)radiusX,(double)dy/(double)radiusY);
			GeometryUtils.NormalizeAngle(ref angle);
			IData data=pmb.m_scaleInfo.m_data;

			int rotation=0;
			if (!separated && b3D && pmb.m_engine3D.Rotated)
				rotation=pmb.m_engine3D.AngleY;
			// The first slice boundary sits at `StartAngle` minus any 3D rotation, normalized.
			double limit=_startAngle-rotation;
			GeometryUtils.NormalizeAngle(ref limit);

			int point=0;
			// For clicks past the start boundary, the walk moves through the points until the
			// boundary drops below 0. It then steps back one point and adds 360, so the search
			// continues from the wrapped boundary.
			if (angle>limit){
				while (limit>=0){
					limit-=Math.Abs(DataValues.ZeroIfHidden(data.Y[pmb.m_currentSeries,point])/pmb.m_dTotalSeries*360d);
					point++;
				}
				point--;
				limit+=Math.Abs(DataValues.ZeroIfHidden(data.Y[pmb.m_currentSeries,point])/pmb.m_dTotalSeries*360d);
				limit+=360d;
			}
			// Boundaries fall by each point's share of 360 until one passes the click angle;
			// running out of points means no hit.
			for(;;++point){
				if (point>=data.Points) return false;
				limit-=Math.Abs(DataValues.ZeroIfHidden(data.Y[pmb.m_currentSeries,point])/pmb.m_dTotalSeries*360d);
				if (limit<angle) break;
			}

			int outerRadius=0,innerRadius=0,offsetX=0,offsetY=0;
			pmb.SelectPoint(pmb.m_currentSeries,point,false);
			int offSet=this.CalcOffSet(pmb.m_attributesThis.sliceSeparation,point,data.Points);
			if (offSet!=0){
				offsetX=offSet*radiusX/100;
				offsetY=offSet*radiusY/100;
			}
			int px,py;
			// The outer and inner distances are measured along the click angle. The outer one adds
			// the explode offset, and the inner one is the offset plus, for a doughnut, the hole.
			GeometryUtils.PolarToPointRounded(angle,radiusX+offsetX,radiusY+offsetY,0,0,out px,out py);
			outerRadius=(int)Math.Sqrt((double)(px*px+py*py));
			if (gallery==(int)Gallery.Doughnut){
				offsetX+=radiusX*_doughnutThickness/100;
				offsetY+=radiusY*_doughnutThickness/100;
			}
			if (offsetX!=0 || offsetY!=0){
				int ix,iy;
				GeometryUtils.PolarToPointRounded(angle,offsetX,offsetY,0,0,out ix,out iy);
				innerRadius=(int)Math.Sqrt((double)(ix*ix+iy*iy));
			}
			if (distance<=outerRadius && distance>=innerRadius){
				pmb.m_currentPoint=point;
				return true;
			}
			// In 3D, clicks in the lower half that miss the face may still hit the side wall; that
			// counts as a hit when within the depth.
			if (!pmb.IsFlag(AttributesFlags.Show3D) || angle<180d)
				return false;
			pmb.m_currentPoint=point;
			return y+(py-yCenter)<=depth;
		}

		void IRequiresAmbient.SetAmbient(IAmbient ambient) {
			_ambient=ambient;
		}

		/// <summary>
		/// Requests a repaint with data and UI updates; it does nothing before an ambient is set.
		/// </summary>
		private void Repaint(){
			if (_ambient != null){
				_ambient.Repaint(RepaintFlags.UpdateUpperData | RepaintFlags.UpdateUserInterface);
			}
		}

		/// <summary>
		/// Sets or clears the given bits, then repaints.
		/// </summary>
		private void SetFlag(PieOptions flags,bool add){
 			if (add){
				_flags|=flags;
			}else{
				_flags&=~flags;
			}
			Repaint();
		}

		public override string ToString() {
			if (_title != null) {
				return _title;
			}
			return "Pie/Doughnut";
		}
		/// <summary>
		/// Space between plot area and labels.
		/// </summary>
		[EldevexDescription("Pie.MaximumLabelMargin"),NotifyParentProperty(true),DefaultValue(70)]
		public int MaximumLabelMargin{
			get{return _maximumLabelMargin;}
			set{
				// Clamped to 0..100; unlike the other setters this one does not request a repaint.
				_maximumLabelMargin=Math.Max(0,Math.Min(value,100));
			}
		}
		/// <summary>
		/// Indicates whether the pie is elliptical or round.
		/// </summary>
		[DefaultValue(true),EldevexDescription("Pie.Square"),NotifyParentProperty(true)]
		public bool Square{
			get{return (_flags & PieOptions.Square2)!=0;}
			set{SetFlag(PieOptions.Square2, value);
			}
		}
		/// <summary>
		/// Indicates whether the slices are drawn with shadows.
		/// </summary>
		[EldevexDescription("Pie.Shadows"),DefaultValue(false),NotifyParentProperty(true)]
		public bool Shadows{
			get{return (_flags & PieOptions.Shadows2)!=0;}
			set{SetFlag(PieOptions.Shadows2, value);
			}
		}
		/// <summary>
		/// Indicates whether displaying labels inside or outside the pie.
		/// </summary>
		[EldevexDescription("Pie.LabelsInside"),NotifyParentProperty(true),DefaultValue(true)]
		public bool LabelsInside{
			get{return (_flags & PieOptions.LabelsInside2)!=0;}
			set{SetFlag(PieOptions.LabelsInside2, value);
			}
		}
		/// <summary>
		/// Indicates whether displaying the slice-label lines or not.
		/// </summary>
		[EldevexDescription("Pie.ShowLines"),DefaultValue(true),NotifyParentProperty(true)]
		public bool ShowLines{
			get{return (_flags & PieOptions.ShowLines2)!=0;}
			set{SetFlag(PieOptions.ShowLines2, value);
			}
		}
		/// <summary>
		/// Represents whether there can be only the first slice, none of the slices,
		/// only the last or all the slices separated from center.
		/// </summary>
		[EldevexDescription("Pie.ExplodingMode"),DefaultValue(ExplodingMode.None),NotifyParentProperty(true)]
		public ExplodingMode ExplodingMode{
			get{return _explodingMode;}
			set{
				_explodingMode=value;
				Repaint();
			}
		}
		/// <summary>
		/// Represents the offset of the slices.
		/// </summary>
		[EldevexDescription("Pie.SliceSeparation"),NotifyParentProperty(true),DefaultValue(20)]
		public int SliceSeparation{
			get{return _sliceSeparation;}
			set{
				_sliceSeparation=value;
				Repaint();
			}
		}
		/// <summary>
		/// Represents whether the chart is stacked or not.
		/// </summary>
		[NotifyParentProperty(true),EldevexDescription("Pie.Stacked"),DefaultValue(false)]
		public bool Stacked{
			get{return (_flags & PieOptions.Stacked2)!=0;}
			set{
				SetFlag(PieOptions.Stacked2, value);
				// Refreshes the gallery properties cached in the global attributes, because
				// `GetProperties` reports single or multiple series from this flag. It also marks
				// the left ruler dirty.
				if (_ambient != null){
					AttributesBase at=_ambient.GlobalAttributes;
					at.typeProp=at.galleryType.GetProperties((int)at.gallery);
					_ambient.Repaint(RepaintFlags.UpdateUpperData | RepaintFlags.UpdateUserInterface | RepaintFlags.MakeLeftRulerDirty);
				}
			}
		}
		/// <summary>
		/// Represents the thickness of a doughnut gallery.
		/// </summary>
		[EldevexDescription("Pie.DoughnutThickness"),DefaultValue(50),NotifyParentProperty(true)]
		public int DoughnutThickness{
			get{return _doughnutThickness;}
			set{
				// Clamped to 0..100 so the hole never exceeds the radius.
				_doughnutThickness=Math.Max(0,Math.Min(value,100));
				Repaint();
			}
		}
		/// <summary>
		/// Represents the separation of the slice-label lines from the labels.
		/// </summary>
		[DefaultValue(10),EldevexDescription("Pie.LabelLineBreak"),NotifyParentProperty(true)]
		public int LabelLineBreak{
			get{return _labelLineBreak;}
			set{
				_labelLineBreak=value;
				Repaint();
			}
		}
		/// <summary>
		/// Represents the starting angle of the serie.
		/// </summary>
		[NotifyParentProperty(true),EldevexDescription("Pie.StartAngle"),DefaultValue(90)]
		public int StartAngle{
			get{return _startAngle;}
			set{
				_startAngle=value;
				Repaint();
			}
		}
		/// <summary>
		/// Bit flags kept in `_flags`; Default is Square, LabelsInside and ShowLines (value 13),
		/// matching the property defaults.
		/// </summary>
		private enum PieOptions {
			Square2=1,
			Shadows2=2,
			LabelsInside2=4,
			ShowLines2=8,
			Stacked2=16,
			Default=(Square2 | LabelsInside2 | ShowLines2)
		}
	}
}
