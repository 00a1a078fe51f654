/*
 * Paints a single series as a stack of pyramid or cone sections, one per point, sized by each
 * point's share of the series total. Paint derives a base rectangle from the chart area and walks
 * the points in an order chosen from the view angle. For each point it computes the section's
 * vertical span from the accumulated value, hands it to the 3D engine, and can place a percentage
 * label through PaintLabel. While detecting, a hit ends the pass early. Property setters request a
 * fast repaint through the ambient object once SetAmbient has supplied one.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

using System.ComponentModel;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// Pyramid 3D geometry
	/// </summary>
    [System.ComponentModel.Design.Serialization.DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4041.29513", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
    public sealed class Pyramid : IGalleryType, IRequiresAmbient, IPersistable
	{
		/// <summary>
		/// Null until SetAmbient runs; Redraw skips the repaint while it is null, so property
		/// changes before then only update the field.
		/// </summary>
		IAmbient m_ambient;
		private int faces;
		private bool m_shadow2d;
		private bool m_bInverted;
		private bool m_fCone;
		private int m_nSeparation;
		private bool m_fDistributeHeight;

		/// <summary>
		/// Pyramid class constructor
		/// </summary>
		public Pyramid()
		{
			// These defaults match the DefaultValue attributes and the defaults passed in
			// Serialize.
			this.faces = 4;
			this.m_nSeparation = 5;
		}

		void IRequiresAmbient.SetAmbient(IAmbient p_ambient)
		{
			m_ambient = p_ambient;
		}

		void IPersistable.Serialize(bool p_bRead, IPersistBase p_cf)
		{
			p_cf.Serialize("Faces", ref this.faces, 4);
			p_cf.Serialize("Shadow2D", ref m_shadow2d, false);
			p_cf.Serialize("Conic", ref m_fCone, false);
			p_cf.Serialize("Inverted", ref m_bInverted, false);
			p_cf.Serialize("Separation", ref m_nSeparation, 5);
			// DistributeHeight only takes part for file version 9 or later, so older data leaves
			// the field at its current value.
			if (p_cf.FileVersion >= 9)
			{
				p_cf.Serialize("DistributeHeight", ref m_fDistributeHeight, false);
			}
		}

		void IGalleryType.Reset()
		{
		}

		/// <summary>
		/// Always one series, matching the OneSeries flag in GetProperties.
		/// </summary>
		int IGalleryType.GetNumSeries(int gallery)
		{
			return 1;
		}

        GalleryProp IGalleryType.GetProperties(int gallery)
		{
			return
                GalleryProp.OneSeries |
                GalleryProp.NoDetect |
                GalleryProp.Percentage |
                GalleryProp.NoCluster |
                GalleryProp.AcumSeries;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase p_pmb)
		{
			switch (attr)
			{
				// Highlighting reuses the pie gallery's point attributes; every other attribute
				// yields null.
				case GalleryAttribute.Highlight:
					return Chart.SelectPointAttributes(Gallery.Pie, arg);
			}
			return null;
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase p_pmb, out int nextSeries, out int nextPoint)
		{
			PercLabelInfo rgPercentageInfo;

			nextSeries = 1;
			nextPoint = 0;
			p_pmb.InitPercentageLabel(out rgPercentageInfo);
			IData dataThis = p_pmb.m_scaleInfo.m_data;
			int nPoints = dataThis.Points;
			// The base rectangle is the chart area with the depth offset m_zDesp taken off the
			// width and height and the top pushed down by the same amount.
			Rectangle rcBase = p_pmb.m_rcChart;
			rcBase.Width -= p_pmb.m_scaleInfo.m_zDesp;
			rcBase.Y += p_pmb.m_scaleInfo.m_zDesp;
			rcBase.Height -= p_pmb.m_scaleInfo.m_zDesp;
			int nOriginalHeight = rcBase.Height;
			int nOriginalWidth = rcBase.Width;
			// Area of the triangle whose height is the chart height less one Separation gap
			// between each pair of points and whose base is the width; for height 200, width 100
			// and no gap it is 10000.
			double dEtaSq = ((double) nOriginalHeight - (double) (this.m_nSeparation * (nPoints - 1))) * ((double)rcBase.Width) / 2.0;
			// Height-to-width ratio; a triangle of area A with this slope is sqrt(2 * A * ratio)
			// tall, which turns an area share back into a height.
			double dSqAlpha = (double)nOriginalHeight / (double)nOriginalWidth;
			Face faceFlags = Face.Adjustment |
				(Face) p_pmb.m_attributesThis.borderEffect;

            int nHeight;
            int nDepth;
            int nOffset;
            int yBase;
            int yEnd;
            int nOffsetTop;
            Flag3D flags;
            Point3D vertex3;
            Point3D point3D2;
            bool fHit;

            // Flat charts drop shadows on faces.
            if (!p_pmb.IsFlag(AttributesFlags.Show3D))
                faceFlags |= Face.NoShadows;

            // A nonzero gap exposes each section's top and bottom, so those faces are added for
            // every section.
            if (this.m_nSeparation != 0)
                faceFlags |= Face.Top | Face.Bottom;

            // Heights are measured from yBase in the nOffset direction: from the top edge downward
            // normally, from the bottom edge upward when inverted, with the depth passed to the
            // engine negated to match.
            if (this.Inverted)
            {
                nDepth = -nOriginalHeight;
                nOffset = -1;
                yBase = rcBase.Bottom;
                yEnd = rcBase.Y;
            }
            else
            {
                nDepth = nOriginalHeight;
                nOffset = 1;
                yBase = rcBase.Y;
                yEnd = rcBase.Bottom;
            }

            // Seeds the corners so the first section in either order starts on an edge: going
            // forward, vertex3.y becomes point3D2.y + nOffset * Separation = yBase; going
            // backward, point3D2.y becomes vertex3.y - nOffset * Separation = yEnd.
            vertex3.x = rcBase.Left;
            vertex3.y = yEnd + nOffset * this.m_nSeparation;
            vertex3.z = 0;
            point3D2.x = rcBase.Right;
            point3D2.y = yBase - nOffset * this.m_nSeparation;
            point3D2.z = p_pmb.m_scaleInfo.m_zMax;
            fHit = false;
            int nBaseCenter = (rcBase.Right + rcBase.Left) / 2;

            // Upright pyramids walk from the last point to the first when AngleX is 90 or less,
            // inverted ones when it exceeds 90; m_pointSign and the first, last and current point
            // are set accordingly for BeginLoop and EndLoop.
            bool fReverse = this.Inverted ? (p_pmb.m_engine3D.AngleX > 90) : (p_pmb.m_engine3D.AngleX <= 90);
            if (fReverse)
            {
                p_pmb.m_pointSign = -1;
                p_pmb.m_firstPoint = p_pmb.m_currentPoint = nPoints - 1;
                p_pmb.m_lastPoint = 0;
            }
            else
            {
                p_pmb.m_pointSign = 1;
                p_pmb.m_firstPoint = p_pmb.m_currentPoint = 0;
                p_pmb.m_lastPoint = nPoints - 1;
            }

            // Without 3D the pyramid always uses four faces, whatever Faces holds.
            int nFaces = p_pmb.IsFlag(AttributesFlags.Show3D) ? this.faces : 4;
            nHeight = 0;
            int nPoint;

            for (nPoint = 0; nPoint < nPoints; nPoint++)
            {
                p_pmb.BeginLoop();

                // Zero or hidden values draw no section and leave both corners as they were for
                // the next point.
                if (p_pmb.m_dMarkerValue == 0.0 || DataValues.IsHidden(p_pmb.m_dMarkerValue))
                    continue;

                // Forward: the section runs from one gap past the previous section's end to the
                // height for m_dAcumMax / m_dTotalSeries of the total.
                if (p_pmb.m_pointSign >= 0)
                {
                    // Height mode scales the full height directly, so a share of 0.25 of 200 gives
                    // 50.
                    if (this.DistributeHeight)
                        nHeight = (int) (Math.Abs(p_pmb.m_dAcumMax) / p_pmb.m_dTotalSeries * nOriginalHeight);
                    else
                    {
                        // Area mode: with area 10000 and ratio 2, a share of 0.25 gives surface
                        // 2500 and height sqrt(2 * 2500 * 2) = 100, so a quarter of the area takes
                        // half the height.
                        double surface = p_pmb.m_dAcumMax * dEtaSq / p_pmb.m_dTotalSeries;
                        nHeight = (int) Math.Sqrt(Math.Abs(2.0 * surface * dSqAlpha));
                    }
                    vertex3.y = point3D2.y + nOffset * this.m_nSeparation;
                    point3D2.y = yBase + nOffset * nHeight;
                }
                else
                {
                    // Backward: heights come from the complement of the share, the part of the
                    // total beyond m_dAcumMax, and the section ends one gap before the previous
                    // section's start.
                    if (this.DistributeHeight)
                        nHeight = nOriginalHeight - (int) (p_pmb.m_dAcumMax / p_pmb.m_dTotalSeries * nOriginalHeight);
                    else
                    {
                        double dAcumSurface = dEtaSq - p_pmb.m_dAcumMax * dEtaSq / p_pmb.m_dTotalSeries;
                        nHeight = (int) Math.Sqrt(Math.Abs(2.0 * dAcumSurface * dSqAlpha));
                    }
                    point3D2.y = vertex3.y - nOffset * this.m_nSeparation;
                    vertex3.y = yBase + nOffset * nHeight;
                }

                // Distance from the base edge opposite the apex to the section's far corner,
                // passed to the engine with the section.
                if (this.Inverted)
                    nOffsetTop = rcBase.Y - point3D2.y;
                else
                    nOffsetTop = rcBase.Bottom - point3D2.y;

                flags = Flag3D.None;

                if (!p_pmb.IsFlag(AttributesFlags.Show3D) && !this.m_shadow2d)
                    flags |= Flag3D.NoShadow;

                if (p_pmb.IsFlag(AttributesFlags.InternalBorder))
                    flags |= Flag3D.InternalBorder;

                p_pmb.SelectPoint(p_pmb.m_currentSeries, p_pmb.m_currentPoint, false);
                p_pmb.CreateGDIObjects(true);

                // The final section in loop order always gets top and bottom faces, even with no
                // separation.
                Face facesThis = faceFlags;
                if (nPoint == nPoints - 1)
                    facesThis |= Face.Top | Face.Bottom;

                // The cone draws the same span but takes no face count.
                if (!this.Conic)
                    p_pmb.m_engine3D.Pyramid(p_pmb.m_gx,
                        vertex3, point3D2, p_pmb.m_brushFill, p_pmb.m_penBorder,
                        null, facesThis, flags, nDepth, nOffsetTop, nFaces);
                else
                    p_pmb.m_engine3D.Cone(p_pmb.m_gx,
                        vertex3, point3D2, p_pmb.m_brushFill, p_pmb.m_penBorder,
                        null, facesThis, flags, nDepth, nOffsetTop);

                // The point's own share of the total, used only for the percentage label.
                double dRatio = p_pmb.m_dMarkerValue / p_pmb.m_dTotalSeries;

                if (p_pmb.m_bDetecting)
                {
                    if (p_pmb.DetectCheck())
                    {
                        fHit = true;
                        // On a hit the loop stops early. nextSeries and nextPoint are then reported
                        // as 0 and the point counters are left where they stopped.
                        break;
                    }
                }
                else if (p_pmb.m_attributesThis.pointLabels.visible)
                {
                    PaintLabel(p_pmb, ref rgPercentageInfo, nOriginalWidth, nOriginalHeight, ref vertex3, ref point3D2, nBaseCenter, yBase, dRatio);
                }
                p_pmb.EndLoop(0, 1);
            }

            if (fHit)
            {
                nextSeries = nextPoint = 0;
                return;
            }

            // The whole series was drawn in one pass, so m_nValues drops by all points but one (by
            // 4 for five points), and the current point is left at the last point of the chosen
            // order.
            p_pmb.m_nValues -= nPoints - 1;
            p_pmb.m_currentPoint = p_pmb.m_lastPoint;
		}

        /// <summary>
        /// p_vertex1 is the section's corner on the apex side and p_vertex2 the one on the base
        /// side; p_nApexY is the y the heights are measured from.
        /// </summary>
        private void PaintLabel(PaintMarkBase p_pmb, ref PercLabelInfo percInfo, int p_nBaseWidth, int p_nBaseHeight, ref Point3D p_vertex1, ref Point3D p_vertex2, int p_nCenterX, int p_nApexY, double p_dRatio)
        {
            Point3D labelPoint = default(Point3D);
            StringAlignment alignment = p_pmb.m_attributesThis.pointLabels.alignment;
            StringAlignment lineAlignment = p_pmb.m_attributesThis.pointLabels.lineAlignment;
            // In 3D the horizontal alignment is forced to Near, both for placement and for the
            // DrawText below.
            if (p_pmb.IsFlag(AttributesFlags.Show3D))
            {
                alignment = StringAlignment.Near;
            }
            // Near picks the section's upper corner on screen and Far its lower one in either
            // orientation, since inverting swaps which corner is upper; any other value uses the
            // midpoint.
            switch (lineAlignment)
            {
                case StringAlignment.Near:
                    labelPoint.y = this.Inverted ? p_vertex2.y : p_vertex1.y;
                    break;

                case StringAlignment.Far:
                    labelPoint.y = this.Inverted ? p_vertex1.y : p_vertex2.y;
                    break;

                default:
                    labelPoint.y = (p_vertex1.y + p_vertex2.y) / 2;
                    break;
            }
            if (alignment == StringAlignment.Center)
            {
                labelPoint.x = p_nCenterX;
            }
            else
            {
                // Otherwise the label moves sideways by nOffsetX, which Proportion derives from
                // the label's distance to the apex y, half the base width and the base height.
                int nOffsetX = AdornmentRenderer.Proportion(labelPoint.y - p_nApexY, p_nBaseWidth / 2, p_nBaseHeight);
                bool fAtLeft;
                // Upright, Far goes left of center and Near right; inverted swaps the sides.
                if (this.Inverted)
                    fAtLeft = alignment == StringAlignment.Near;
                else
                    fAtLeft = alignment == StringAlignment.Far;

                if (fAtLeft)
                    labelPoint.x = p_nCenterX - nOffsetX;
                else
                    labelPoint.x = p_nCenterX + nOffsetX;

                // A further half label height (m_cyLabel / 2) is then taken off for Far and added
                // otherwise.
                if (alignment == StringAlignment.Far)
                    labelPoint.x = labelPoint.x - p_pmb.m_cyLabel / 2;
                else
                    labelPoint.x = labelPoint.x + p_pmb.m_cyLabel / 2;
            }
            // The anchor sits at half the maximum depth before projection to screen coordinates.
            labelPoint.z = p_pmb.m_scaleInfo.m_zMax / 2;
            Point projection = p_pmb.m_engine3D.Project(ref labelPoint);
            string sText = p_pmb.GetPercentageLabel(percInfo, p_dRatio);
            // The formatted percentage is passed through GetAxisLabelFromEvent with the Y axis,
            // and its result becomes the painted text.
            sText = p_pmb.GetAxisLabelFromEvent(p_pmb.m_axisY, sText);
            DrawTextStyles drawTextStyles = DrawTextStyles.None;
            if (p_pmb.m_attributesThis.pointLabels.richText)
            {
                drawTextStyles = DrawTextStyles.RichText;
            }
            DrawText dt = new DrawText(
                p_pmb.m_attributesThis.pointLabels.textColor, 
                alignment,
                lineAlignment,
                drawTextStyles);
            p_pmb.PaintPointLabel(dt, sText, projection);
            dt.Dispose();
        }

        #region Private methods

		/// <summary>
		/// Fast repaint after a property change; does nothing before an ambient object is set.
		/// </summary>
		void Redraw()
		{
			if (m_ambient != null)
				m_ambient.Repaint(RepaintFlags.RepaintFast);
		}

		#endregion
        
        #region Overrides

		/// <summary>
		/// Gallery's name
		/// </summary>
		/// <returns>A string which represents the gallery's name</returns>
		public override string ToString()
		{
			return "Pyramid";
		}

		#endregion
		#region Properties

		/// <summary>
		/// Number of faces of the pyramid (at least 3).
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("Pyramid.Faces")]
		[DefaultValue(4)]
		public int Faces
		{
			get
			{
				return this.faces;
			}
			set
			{
				// Values below 3 are raised to 3.
				this.faces = Math.Max(value, 3);
				Redraw();
			}
		}

		/// <summary>
		/// Determines whether the pyramid is drawn with shadows when the chart is not shown in 3D.
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("Pyramid.Shadow2D")]
		[DefaultValue(false)]
		public bool Shadow2D
		{
			get
			{
				return this.m_shadow2d;
			}
			set
			{
				this.m_shadow2d = value;
				Redraw();
			}
		}

		/// <summary>
		/// Determines whether the pyramid is drawn upside down.
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("Pyramid.Inverted")]
		[DefaultValue(false)]
		public bool Inverted
		{
			get
			{
				return this.m_bInverted;
			}
			set
			{
				this.m_bInverted = value;
				Redraw();
			}
		}

		/// <summary>
		/// Determines whether a cone is drawn instead of a pyramid.
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("Pyramid.Conic")]
		[DefaultValue(false)]
		public bool Conic
		{
			get
			{
				return this.m_fCone;
			}
			set
			{
				this.m_fCone = value;
				Redraw();
			}
		}
		/// <summary>
		/// Gap between the sections of the pyramid.
		/// </summary>
		[EldevexDescription("Pyramid.Separation")]
		[NotifyParentProperty(true)]
		[DefaultValue(5)]
		public int Separation
		{
			get
			{
				return this.m_nSeparation;
			}
			set
			{
				// Also feeds the area computation in Paint, where one gap per pair of points is
				// taken off the height.
				this.m_nSeparation = value;
				Redraw();
			}
		}

		/// <summary>
		/// Determines whether the height of each section, instead of its area, follows the values.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool DistributeHeight
		{
			get
			{
				return this.m_fDistributeHeight;
			}
			set
			{
				this.m_fDistributeHeight = value;
				Redraw();
			}
		}

		#endregion
	}
}
