/*
 * Handles the painting and hit-testing side of a chart axis: tick marks, grid and wall lines in
 * flat and 3D modes, the axis title, sections, the interactive area, and the Min property. The
 * same routines serve both drawing and detection. When painter.m_bDetecting is set, shapes are
 * filled into the detection surface and painter.DetectCheck decides whether the point was hit.
 * PaintTitleArea and PaintCustomGrid record what they did as AxisPaint bits in info.axisPaintRet.
 * HitTestObject reads the same After, Before and Detected bits back from PaintAxis's result to
 * choose between the title, the collapsed axis, a section or the axis itself.
 */
namespace DravoTec.WinForms
{
	/// <summary>
	/// Represents the abstract horizontal or vertical axis.
	/// </summary>
	/// <seealso cref="AxisX"/>
	/// <seealso cref="AxisY"/>
	/// <seealso cref="AxisY2"/>
	/// <seealso cref="Chart"/>
	public abstract partial class Axis : DravoTec.WinForms.AxisSectionBase, DravoTec.WinForms.Internal.IPersistable, DravoTec.WinForms.Internal.ILegendItemCollection, DravoTec.WinForms.Internal.IScrollBarContainer, DravoTec.WinForms.Internal.IUIObjPaint, DravoTec.WinForms.Internal.IUIObjectTrack, DravoTec.WinForms.Internal.Highlight.IHighlightObject, DravoTec.WinForms.Internal.IRequiresAmbient, DravoTec.WinForms.Internal.IRequiresIndex, System.IDisposable
	{
        #region Private Methods

        /// <summary>
        /// Draws one tick plus its grid line at coordinate pos. In 3D only the wall grid line is
        /// drawn and the tick is skipped. In 2D the tick spans x around info.xyAxis at y=pos. With
        /// xyAxis=100, size=5 and iDir=0, Inside gives 100..105, Outside gives 95..100 and any
        /// other non-zero value gives 95..105.
        /// </summary>
        private static void DrawTickMarks( MarkPainter painter, ref DravoTec.WinForms.Internal.AxisPaintInfo info, int pos, ref DravoTec.WinForms.Internal.SectionAttributes attributes, int size )
		{
			if( painter.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D ) )
				DrawWallLine( painter, attributes.penGrid, pos, attributes.showGrid, ref info, size );			
			else
			{
				// A zero tick-mark value draws no tick, but the grid line below is still drawn
				// when showGrid is set.
				if( attributes.tickMark != 0 )
				{
					painter.m_gx.DrawLine( 
						attributes.penGrid, 
						attributes.tickMark == TickMark.Inside ? info.xyAxis + info.iDir : info.xyAxis - size + info.iDir, pos, 
						attributes.tickMark != TickMark.Outside ? info.xyAxis + size + info.iDir : info.xyAxis, pos );
				}
				if( attributes.showGrid )
					painter.DrawBackWallLine( attributes.penGrid, pos, true );
			}
		}

		/// <summary>
		/// Mirror of DrawTickMarks for the other orientation. The tick is vertical at x=pos and its
		/// offsets from xyAxis have the opposite sign. For example, Inside runs from xyAxis-iDir to
		/// xyAxis-size-iDir. The grid goes to the side wall in 2D and through DrawBackWallLine in
		/// 3D.
		/// </summary>
		private static void DrawReverseTickMarks( MarkPainter painter, ref DravoTec.WinForms.Internal.AxisPaintInfo info, int pos, ref DravoTec.WinForms.Internal.SectionAttributes attributes, int size )
		{
			if( painter.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D ) )
				DrawBackWallLine( painter, attributes.penGrid, pos, attributes.showGrid, ref info, size );
			else
			{
				if( attributes.tickMark != 0 )
					painter.m_gx.DrawLine( 
						attributes.penGrid, pos,
						attributes.tickMark == TickMark.Inside ? info.xyAxis - info.iDir : info.xyAxis + size - info.iDir,
						pos,
						attributes.tickMark != TickMark.Outside ? info.xyAxis - size - info.iDir : info.xyAxis );
				if( attributes.showGrid )
					painter.DrawSideWallLine( attributes.penGrid, pos, true );
			}
		}

		/// <summary>
		/// Draws a grid line at y=pos. A non-zero info.nWall replaces size as the line length. When
		/// the axis lies at wall depth, the line runs in depth from m_zWall to m_zWall+m_zSig*size.
		/// Otherwise it runs horizontally from xyAxis to xyAxis+m_x3DSig*(size-1); with size=40 and
		/// m_x3DSig=-1 that is xyAxis to xyAxis-39.
		/// </summary>
		private static void DrawWallLine( MarkPainter painter, System.Drawing.Pen pen, int pos, bool showGrid, ref DravoTec.WinForms.Internal.AxisPaintInfo info, int size )
		{
			DravoTec.WinForms.Internal.ScaleInfoBase s;
			s = painter.m_scaleInfo;
			
			if( painter.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D ) )
			{
				if( showGrid )
				{
					if( info.nWall != 0 )
						size = info.nWall;

					if( info.zAxis == s.m_zWall )
						painter.m_engine3D.DrawLine( painter.m_gx, pen, info.xyAxis - 1, pos, s.m_zWall, info.xyAxis - 1, pos, s.m_zWall + s.m_zSig * size ); 
					else
						painter.m_engine3D.DrawLine( painter.m_gx, pen, info.xyAxis, pos, info.zAxis, info.xyAxis + s.m_x3DSig * ( size - 1 ), pos, info.zAxis ); 
				}
			}
			else if( showGrid )
				painter.DrawBackWallLine( pen, pos, info.back ); 
		}

		/// <summary>
		/// Counterpart of DrawWallLine with x fixed at pos and y varied. Off the wall the line
		/// covers xyAxis..xyAxis+size-1 at depth zAxis; on the wall it runs in depth at y=xyAxis+1.
		/// Without a floor, a second line is drawn at wall depth from the chart bottom to top-1.
		/// </summary>
		private static void DrawBackWallLine( MarkPainter painter, System.Drawing.Pen pen, int pos, bool showGrid, ref DravoTec.WinForms.Internal.AxisPaintInfo info, int size )
		{
			DravoTec.WinForms.Internal.ScaleInfoBase s;
			s = painter.m_scaleInfo;

			if( painter.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D ) )
			{
				if( showGrid )
				{
					if( info.nWall != 0 )
						size = info.nWall;

					if( info.zAxis != s.m_zWall )
						painter.m_engine3D.DrawLine( painter.m_gx, pen, pos, info.xyAxis, info.zAxis, pos, info.xyAxis + size - 1, info.zAxis ); 
					else
						painter.m_engine3D.DrawLine( painter.m_gx, pen, pos, info.xyAxis + 1, s.m_zWall, pos, info.xyAxis + 1, s.m_zWall + s.m_zSig * size ); 


					if( ! s.HasFloor )
						painter.m_engine3D.DrawLine( painter.m_gx, pen, pos, s.m_rcChart.bottom, s.m_zWall, pos, s.m_rcChart.top - 1, s.m_zWall ); 
				}
			}
			else if( showGrid )
				painter.DrawSideWallLine( pen, pos, info.back ); 
		}

		/// <summary>
		/// Custom grid lines are painted only when the CustomGrid bit is requested and no detection
		/// pass is running. The Before bit is forwarded so the lines can be drawn in the earlier or
		/// the later pass.
		/// </summary>
		private void PaintCustomGrid( MarkPainter painter, DravoTec.WinForms.Internal.AxisPaint paint, ref DravoTec.WinForms.Internal.AxisPaintInfo info )
		{
			if( ( paint & DravoTec.WinForms.Internal.AxisPaint.CustomGrid ) != 0 && ! painter.m_bDetecting )
			{
				if( this.customGridLines != null )
				{
					this.customGridLines.Paint( painter, this, ( paint & DravoTec.WinForms.Internal.AxisPaint.Before ) != 0 ); 
					// Reports CustomGrid and After back through info so the caller knows this pass
					// drew custom lines.
					info.axisPaintRet |= ( DravoTec.WinForms.Internal.AxisPaint.CustomGrid | DravoTec.WinForms.Internal.AxisPaint.After );
				}
			}
		}
		
		#region Internal Axis Painting

		/// <summary>
		/// Paints the axis title, or in a detection pass tests whether the point lies on it. With
		/// no title, neither happens.
		/// </summary>
		private void PaintTitleArea( MarkPainter painter, System.Drawing.Rectangle area, ref DravoTec.WinForms.Internal.AxisPaintInfo info, DravoTec.WinForms.HighlightState hst )
		{
			System.Drawing.Rectangle rc;

			if( this.axisTitle == null )
				return;

			rc = ComputeTitleBounds( painter, area, ref info );
			if( painter.m_bDetecting )
			{
				// The bounds are filled solid so DetectCheck can tell whether the tested point
				// falls inside the title rectangle.
				painter.m_gx.FillRectangle( System.Drawing.Brushes.Black, rc );	
				if( painter.DetectCheck() )
				{
					// After marks a title hit, which HitTestObject turns into returning the title.
					// With the DetectArea style the Body bit is also cleared, so the axis body is
					// not reported as well.
					info.axisPaintRet |= DravoTec.WinForms.Internal.AxisPaint.After;
					if( ( styles & AxisStyles.DetectArea ) != 0 )
						info.axisPaintRet &= ~DravoTec.WinForms.Internal.AxisPaint.Body;
				}
			}
			else
				axisTitle.Paint( painter, null, ref rc, false, hst );
		}

		/// <summary>
		/// Places a strip of thickness info.sizeTitle inside area. In 2D a horizontal axis puts it
		/// nSeparation below the top, or for bAxis2 nSeparation above the bottom. With Y=0,
		/// Bottom=100, sizeTitle=20 and nSeparation=5 the bAxis2 strip starts at Y=76. Vertical
		/// axes do the same along X.
		/// </summary>
		private static System.Drawing.Rectangle ComputeTitleBounds( MarkPainter painter, System.Drawing.Rectangle area, ref DravoTec.WinForms.Internal.AxisPaintInfo info )
		{
			DravoTec.WinForms.Internal.ScaleInfoBase s;
			int px;

			s = painter.m_scaleInfo;

			if( painter.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D ) )
			{
				// The original width is kept in px because area.Width is overwritten with the
				// title size and px is still needed to position the strip.
				px = area.Width;
				area.Width = info.sizeTitle;

				if( info.bHorz )
				{
					area.X = info.xyAxis;

					// Projects the top and bottom of the strip at the axis depth, so the title
					// height matches the projected axis. X is then set so the strip ends px pixels
					// right of the projected point.
					DravoTec.WinForms.Internal.Point3D pt3D1 = new DravoTec.WinForms.Internal.Point3D( area.X, area.Y, info.zAxis );
					DravoTec.WinForms.Internal.Point3D pt3D2 = new DravoTec.WinForms.Internal.Point3D( area.X, area.Bottom, info.zAxis );
					System.Drawing.Point ptPixel1 = painter.m_engine3D.Project( ref pt3D1 );
					System.Drawing.Point ptPixel2 = painter.m_engine3D.Project( ref pt3D2 );

					
					area.X = ptPixel1.X + px - area.Width;
					area.Y = ptPixel1.Y;
					area.Height = ptPixel2.Y - ptPixel1.Y;
				}
				else
				{
					// area.X+px equals xyAxis, so the projected points lie on the axis line and
					// the strip is placed px pixels to their left.
					area.X = info.xyAxis - px;

					DravoTec.WinForms.Internal.Point3D pt3D1 = new DravoTec.WinForms.Internal.Point3D( area.X + px, area.Y, info.zAxis );
					DravoTec.WinForms.Internal.Point3D pt3D2 = new DravoTec.WinForms.Internal.Point3D( area.X + px, area.Bottom, info.zAxis );
					System.Drawing.Point ptPixel1 = painter.m_engine3D.Project( ref pt3D1 );
					System.Drawing.Point ptPixel2 = painter.m_engine3D.Project( ref pt3D2 );

					
					area.X = ptPixel1.X - px;
					area.Y = ptPixel1.Y;
					area.Height = ptPixel2.Y - ptPixel1.Y;
				}
			}
			else
			{
				if( info.bHorz )
				{
					if( info.bAxis2 )
					{
						area.Y = area.Bottom - info.sizeTitle - info.nSeparation + 1;
					}
					else
					{
						area.Y += info.nSeparation;
					}
					area.Height = info.sizeTitle;
				}
				else
				{
					if( info.bAxis2 )
					{
						// Right of the area.
						area.X = area.Right - info.sizeTitle - info.nSeparation + 1;
					}
					else
					{
						area.X += info.nSeparation;
					}
					area.Width = info.sizeTitle;
				}
			}		
			// In both modes the result is shifted right and up by m_zDesp.
			area.Offset( s.m_zDesp, -s.m_zDesp );					
			return area; 
		}

		/// <summary>
		/// Docks the title according to where the axis lies. Horizontal axes dock Left or Right,
		/// vertical axes Top or Bottom. The d flag is cleared first and set again only on the far
		/// side, so it always matches the current side.
		/// </summary>
		private void ApplyTitleDock( DravoTec.WinForms.Internal.ScaleInfoBase s )
		{
			if( this.axisTitle == null ) return;
			
			this.axisTitle.Flags &= ~DravoTec.WinForms.TitleFlags.d;

			if( this.IsHorizontal( s ) )
				this.axisTitle.Dock = this.IsOnFarSide( s ) ? DockArea.Left : DockArea.Right;
			else
				this.axisTitle.Dock = this.IsOnFarSide( s ) ? DockArea.Top : DockArea.Bottom;
			if( this.IsOnFarSide( s ) ) this.axisTitle.Flags |= DravoTec.WinForms.TitleFlags.d;	  
		}
		#endregion

		#region Painting
		/// <summary>
		/// Sections are painted in collection order, so later sections cover earlier ones. Nothing
		/// is painted during detection.
		/// </summary>
		internal void PaintSections( MarkPainter painter )
		{
			AxisSection pSection;
			HighlightState hst;
			HighlightState hsev;

			if( this.sections == null || painter.m_bDetecting )
				return;
			foreach( AxisSection o1 in this.sections )  
			{
				pSection = o1;
				pSection.GetHighlightStates( painter, out hst, out hsev );
				pSection.PaintSection( painter, this, hst );
			}
		}

		/// <summary>
		/// Because of Conditional("SERVER"), calls to this method are compiled away unless SERVER
		/// is defined where it is called. Tagging gx.CurrentObject ties the drawn shapes to this
		/// axis and is reset to null afterwards.
		/// </summary>
		[System.Diagnostics.Conditional( "SERVER" )]
		private void PaintInteractiveArea( MarkPainter painter, System.Drawing.Rectangle[] rects, ref DravoTec.WinForms.Internal.AxisPaintInfo info ) 
		{
			DravoTec.WinForms.Internal.IGraphicsEx gx;
			gx = painter.m_gx;

			// The whole-bounds shape is drawn only when there are no sections.
			if( this.sections == null || this.sections.Count == 0 )
			{
				gx.CurrentObject = this;
				if( painter.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D ) )
				{
					DravoTec.WinForms.Internal.Point3D[] points;
						
					points = new DravoTec.WinForms.Internal.Point3D[4];
					points[0] = new DravoTec.WinForms.Internal.Point3D( this.bounds.X, this.bounds.Y, info.zAxis );
					points[1] = new DravoTec.WinForms.Internal.Point3D( this.bounds.Right, this.bounds.Y, info.zAxis );
					points[2] = new DravoTec.WinForms.Internal.Point3D( this.bounds.Right, this.bounds.Bottom, info.zAxis );
					points[3] = new DravoTec.WinForms.Internal.Point3D( this.bounds.X, this.bounds.Bottom, info.zAxis );

					painter.m_engine3D.Polygon3D( painter.m_gx, points, 4, System.Drawing.Brushes.Transparent, null );
				}
				else
				{
					// Transparent is needed anyway to capture mouse events.
					gx.FillRectangle( System.Drawing.Brushes.Transparent, this.bounds );
				}
				gx.CurrentObject = null;
			}

			if( info.scrollBarVisible )
			{
				gx.CurrentObject = this;
				// The scroll bar rectangle is taken from rects[5], so rects must hold at least six
				// entries.
				this.PaintAxisBar( painter, rects[5], ref info );
				gx.CurrentObject = null;
			}
		}

		/// <summary>
		/// Finds the object under (x,y) by running PaintAxis as a detection pass.
		/// </summary>
		internal DravoTec.WinForms.Internal.IUIObject HitTestObject( MarkPainter px, int x, int y, System.Drawing.Rectangle[] rects, ref DravoTec.WinForms.Internal.RepaintFlags flags, bool detectCustomGrid )
		{
			DravoTec.WinForms.Internal.AxisPaint bne;
			AxisSection pSection;
			int px_pixel;
			double nRound, nPixel, nValue;

			// isCollapsed is reset on every call and set again only when the collapsed axis itself
			// is hit.
			this.isCollapsed = false;

			// Custom grid detection returns directly and records no hit value.
			if( detectCustomGrid )
			{
				// Detect for customgrid
				if( customGridLines != null ) 
					return customGridLines.HitTest( px, this, false );
				return null;
			}

			bne = PaintAxis( px, rects, ref flags, DravoTec.WinForms.Internal.AxisPaint.Axis | DravoTec.WinForms.Internal.AxisPaint.Grid | DravoTec.WinForms.Internal.AxisPaint.Labels | DravoTec.WinForms.Internal.AxisPaint.Title | DravoTec.WinForms.Internal.AxisPaint.CustomGrid | DravoTec.WinForms.Internal.AxisPaint.Before, out pSection );
			// Without Detected, After means the title was hit and Before means the collapsed axis
			// was hit; otherwise nothing was hit.
			if( ( bne & DravoTec.WinForms.Internal.AxisPaint.Detected ) == 0 )
			{
				if( ( bne & DravoTec.WinForms.Internal.AxisPaint.After ) != 0 )
				{
					return this.axisTitle;
				}
				else if( ( bne & DravoTec.WinForms.Internal.AxisPaint.Before ) != 0 )
				{
					this.isCollapsed = true;
					return this;
				}
				return null;
			}

			// Horizontal axes use x and vertical axes use y.
			if ( IsHorizontal( px.m_scaleInfo ) )
			{
				px_pixel = x;
			}
			else
			{
				px_pixel = y;
			}
			nPixel = PixelToValue( px_pixel );

			// With a scroll bar allowed, half a unit is subtracted from the value.
			if( IsScrollBarAllowed( px.m_scaleInfo.m_bUseXData ) )
				nPixel -= 0.5;

			// Snaps to the minor step, or to the label spacing when there is no minor step. With
			// autoMin=0, step 10 and value 23.4, the truncation gives 20. That value is kept only
			// if 20 maps back to exactly the same pixel.
			if( minorStepValue != 0 )
				nRound = minorStepValue;
			else
				nRound = labelSpacing;

			nValue = ( ( int )( ( nPixel - autoMin ) / nRound ) ) * nRound;
			nValue += autoMin;
			if( ValueToPixel( nValue ) == px_pixel )
				nPixel = nValue;

			// The value is stored so LastHitValue can expose it afterwards.
			hitValue = nPixel;

			if( pSection == null )
				return this;
			return pSection;
		}
		#endregion

		#region Misc Private Stuff
		/// <summary>
		/// Returns the computed range bound autoMin, not the user-set Min (dataMin).
		/// </summary>
		internal double ValidatedMin
		{
			get{ return autoMin; }
		}

		internal double ValidatedMax
		{
			get{ return autoMax; }
		}

		internal double LastHitValue
		{
			get{ return hitValue; }
		}


        /// <summary>
        /// Exchanges collections with the caller. The caller gets the current Labels and KeyLabels,
        /// and the axis fields take the caller's collections. The incoming references are saved
        /// first because the ref parameters are overwritten before the fields are assigned.
        /// </summary>
        internal void SwapLabels( ref DravoTec.WinForms.Internal.ILabelCollection labels, ref DravoTec.WinForms.Internal.ILabelCollection keyLabels )
        {
            DravoTec.WinForms.Internal.ILabelCollection i0 = labels;
            DravoTec.WinForms.Internal.ILabelCollection i1 = keyLabels;

            labels = this.Labels;
            keyLabels = this.KeyLabels;

            this.labelCollection = i0;
            this.keyLabelCollection = i1;
        }

		internal void ReleaseSections()
		{
			// Disposes the collection and sets it to null, so PaintSections and
			// PaintInteractiveArea then behave as if there were no sections.
			if( this.sections != null ) { ( ( System.IDisposable )this.sections ).Dispose(); this.sections = null; }
		}

		internal bool YAxis
		{
			get{ return isYAxis; }
		}
		#endregion
		#endregion

		#region Reserved Methods
        /// <summary>
        /// Clears and drops both label collections, then requests a size recalculation. The primary
        /// X axis also requests 3D, detection and tracking updates.
        /// </summary>
        internal void ResetLabels()
        {
            DravoTec.WinForms.Internal.RepaintFlags flags;

            if( this.labelCollection != null )
            {
                this.labelCollection.Clear();
                this.labelCollection = null;
            }
            if( this.keyLabelCollection != null )
            {
                this.keyLabelCollection.Clear();
                this.keyLabelCollection = null;
            }

            flags = DravoTec.WinForms.Internal.RepaintFlags.SizeRecalc;

            if( IsPrimaryXAxis() )
                flags |= (DravoTec.WinForms.Internal.RepaintFlags.Paint3D | DravoTec.WinForms.Internal.RepaintFlags.Detection | DravoTec.WinForms.Internal.RepaintFlags.Tracking);

            Repaint( flags );
        }
		
		/// <summary>
		/// double.MaxValue and double.MinValue act as the "not set" markers for Min.
		/// </summary>
		private static bool IsValidValue( double value )
		{
			return value != double.MaxValue && value != double.MinValue;
		}
		#endregion

		#region AXIS properties in alphabetical order...

		/// <summary>
		/// Gets or sets a minimum value for the axis. You can use the MaxValue and MinValue from the Double structure to set the Min property back to its default.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(DravoTec.WinForms.Internal.MinMaxConverter))]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[DravoTec.WinForms.Internal.EldevexDescription("Axis.Min")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public double Min 
		{
			get{ return dataMin; }
			set
			{ 
				// A real value switches off AutoScale. Either marker stores double.MaxValue and
				// switches AutoScale back on, so setting double.MinValue also reads back as
				// double.MaxValue.
				if( IsValidValue( value ) )
				{
					dataMin = value; 
					styles &= ~AxisStyles.AutoScale;
				}
				else
				{
					dataMin = double.MaxValue; 
					styles |= AxisStyles.AutoScale;
				}
				// In design mode Repaint is called with NoRepaint before the margins are
				// recomputed.
				if( Ambient != null && Ambient.DesignMode )
					Repaint( DravoTec.WinForms.Internal.RepaintFlags.NoRepaint );  
				RepaintMargins();
			}
		}
		#endregion
	}
}
