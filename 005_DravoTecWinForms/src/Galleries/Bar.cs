/*
 * Supplies the drawing logic for bar, cube and Gantt charts. The host reads layout flags from
 * GetProperties, and those flags depend on Overlap: bars are placed side by side unless
 * overlapped. For each point, Paint works out the bar's slot along the category axis from the
 * painter's shared state and chooses which 3D faces show for stacked bars. It then hands the
 * geometry to DrawBar, which builds two 3D corner points and sends them to the painter's 3D engine
 * by bar shape. Paint also moves the painter's position on and tells the caller whether to step to
 * the next series or the next point.
 */
using System;

namespace DravoTec.WinForms.Galleries
{
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using DravoTec.WinForms;
    using DravoTec.WinForms.Internal;

    /// <summary>
	/// The Bar class contains all relevant member variables and methods for
	/// 'bar' charts.
	/// </summary>
	[DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4041.29513", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Bar : IGalleryType, IRequiresAmbient, IPersistable
	{
		/// <summary>
		/// Host given through SetAmbient; while it is null, changing Overlap stores the value but
		/// triggers no recalculation or repaint.
		/// </summary>
		IAmbient m_ambient;
		/// <summary>
		/// Filled from the DesignString attribute in GetAttr; ToString returns it when set and
		/// "Bar" otherwise.
		/// </summary>
		string m_designString;
		/// <summary>
		/// When false, GetProperties adds SideBySide, so series share a point's slot in adjacent
		/// strips instead of overlapping.
		/// </summary>
		bool m_overlap;

		/// <summary>
		/// Constructs a <see cref='DravoTec.WinForms.Galleries.Bar'/> object.
		/// </summary>
		public Bar()
		{
		}

		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			m_ambient = ambient;
		}

		void IPersistable.Serialize(bool writing, IPersistBase persistence)
		{
			// The same call serves reading and writing, with false as the default value.
			persistence.Serialize("Overlap", ref m_overlap, false);
		}

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int gallery)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int gallery)
		{
			GalleryProp prop = 0;

			// Any other gallery value leaves prop at 0, so the result can only be the SideBySide
			// bit. Cube lacks Stacked and UseIniValues, and Gantt adds AlwaysHorz.
			switch (gallery)
			{
				case (int)Gallery.Bar:
				{
					prop = GalleryProp.Stacked | GalleryProp.Horz | GalleryProp.Cylinder | GalleryProp.Axis | GalleryProp.UseIniValues;
					break;
				}

				case (int)Gallery.Cube:
				{
					prop = GalleryProp.Horz | GalleryProp.Cylinder | GalleryProp.Axis;
					break;
				}

				case (int)Gallery.Gantt:
				{
					prop = GalleryProp.Stacked | GalleryProp.Horz | GalleryProp.Cylinder | GalleryProp.Axis | GalleryProp.UseIniValues | GalleryProp.AlwaysHorz;
					break;
				}
			}

			if (!m_overlap) 
			{
				prop |= GalleryProp.SideBySide;
			}

			return prop;
		}

		object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase painter)
		{
			switch (attr)
			{
				case GalleryAttribute.Highlight:
				{
					// Only Highlight yields a value; DesignString stores arg, which is null when
					// it isn't a string.
					return Chart.SelectPointAttributes(Gallery.Bar, arg);
				}

				case GalleryAttribute.DesignString:
				{
					m_designString = arg as string;
					break;
				}

				case GalleryAttribute.NumSeriesPaint:
				{
					break;
				}
			}

			return null;
		}

		void IGalleryType.Paint(int gallery, PaintMarkBase painter, out int nextSeries, out int nextPoint)
		{
			int xyStart = painter.m_xyValue;
			int xyWidth;
			// Centers the bar group within the point spacing. For example, m_xyDist 20 and
			// m_xyWidth 11 give (20 - 11 + 1) / 2 = 5 pixels, applied in the m_xSign direction.
			int offset = (painter.m_xyDist - painter.m_xyWidth + 1) / 2;
			int xyIndex = painter.m_xyIndex + painter.m_scaleInfo.m_xSign * offset;

			// With several side-by-side series, a strip's width is the gap between its own side
			// offset and the next one's, so adjacent strips meet even after rounding.
			if (painter.m_nSideBySide > 1)
			{
				int xyNext = xyIndex + painter.m_scaleInfo.m_xSign *
					(AdornmentRenderer.GetSideOffset(painter.m_nSide + 1, painter.m_xyWidth, painter.m_nSideBySide));
				xyIndex += painter.m_scaleInfo.m_xSign *
					(AdornmentRenderer.GetSideOffset(painter.m_nSide, painter.m_xyWidth, painter.m_nSideBySide));
				xyWidth = Math.Abs(xyNext - xyIndex);
			}
			else
			{
				// Clamped to 1 so a bar is never zero pixels wide.
				xyWidth = Math.Max(painter.m_xyWidth / painter.m_nSideBySide, 1);
			}
			
			if (painter.m_bPaint)
			{
				Face facesVisible = Face.All;

				// Stacked 3D bars drop their top and bottom faces by default. In multi-stacked
				// mode they get full caps when m_dMarkerValue equals m_dValue; otherwise only the
				// first series does. Other segments get StackTop or StackBottom depending on the
				// sign of value times PixelsPerUnit. While detecting, only the last series gets
				// these cap faces.
				if (painter.m_attributesThis.stacked != 0 && painter.IsFlag(AttributesFlags.Show3D))
				{
					facesVisible = Face.Front | Face.Back | Face.Right | Face.Left;

					if (!painter.m_bDetecting || painter.m_currentSeries == painter.m_lastSeries)
					{
						bool showCaps;

						if (painter.m_scaleInfo.m_multiStacked)
						{
							showCaps = painter.m_dMarkerValue == painter.m_dValue;
						}
						else
						{
							showCaps = painter.m_currentSeries == painter.m_firstSeries;
						}

						if (showCaps)
						{
							facesVisible |= (Face.Top | Face.Bottom);
						}
						else if (painter.m_dValue * painter.m_axisY.PixelsPerUnit > 0)
						{
							facesVisible |= Face.StackTop;
						}
						else
						{
							facesVisible |= Face.StackBottom;
						}
					}
				}

				// Border-effect faces are added only for real drawing, not during detection.
				if (!painter.m_bDetecting)
				{
					facesVisible |= (Face)painter.m_attributesThis.borderEffect;
				}
					
				DrawBar(painter, xyIndex, xyStart, xyWidth, painter.m_xyZero, painter.m_p3DMarker.z, painter.m_zWidth, facesVisible);
			}

			// Runs even when m_bPaint is false, so the painter's position advances to the bar's
			// center (half its width in the xSign direction) before GetPointPos.
			painter.m_xyIndex = xyIndex + painter.m_scaleInfo.m_xSign * xyWidth / 2;
			painter.GetPointPos();

			// nextSeries = 1 with nextPoint = 0 keeps later series in the same slot (stacked, multi-stacked, or
			// non-clustered 3D). Otherwise nextSeries = 0 with nextPoint = 1.
			if ((!painter.IsFlag(AttributesFlags.Cluster) && painter.IsFlag(AttributesFlags.Show3D)) ||
				painter.m_attributesThis.stacked != 0 ||
				painter.m_scaleInfo.m_multiStacked)
			{
				nextSeries = 1;
				nextPoint = 0;
			}
			else
			{
				nextSeries = 0;
				nextPoint = 1;
			}
		}

		/// <summary>
		/// Turns a slot (index, width) and a value span (start to end) into ptFrom/ptTo corners,
		/// swapping the roles of the axes for horizontal charts. It then draws a cuboid, cylinder,
		/// cone or pyramid with the painter's brushes and the given faces.
		/// </summary>
		internal static void DrawBar(PaintMarkBase painter, int xyIndex, int xyStart, int xyWidth, int xyEnd, int z, int zWidth, Face faces)
		{
			z = Math.Max(z, 0);
			xyWidth = Math.Max(xyWidth, 1);

			// A flat 2D bar without borders and with zero length is stretched by one pixel so that
			// it still shows.
			if (xyStart == xyEnd && !painter.IsFlag(AttributesFlags.Show3D) && !painter.m_bBorders)
			{
				xyEnd++;
			}

			bool isCube = painter.m_attributesThis.gallery == Gallery.Cube;
			// For cubes, the end is the last value plus the width in the bar's direction, clamped
			// to the pixel range. For example, last value 100 and width 12 give 112. If the clamp
			// lands on the start, nothing is drawn.
			int current = painter.m_xyLastValue;
			int amt = -xyWidth;

			if (xyEnd >= xyStart)
			{
				amt = xyWidth;
			}

			int temp = current + amt;

			if (isCube)
			{
				xyEnd = Math.Min(temp, painter.m_minYPix);
				xyEnd = Math.Max(xyEnd, painter.m_maxYPix);

				if (xyEnd == xyStart)
				{
					return;
				}
			}

			// Horizontal charts: the width becomes the value span and the start becomes the far
			// edge of the thickness. Index and end are swapped so the corners below describe the
			// rotated box, and both y values move back one pixel.
			if (painter.m_scaleInfo.m_bHorizontal)
			{
				int size = xyWidth - 1;

				xyWidth = xyStart - xyEnd;
				xyStart = xyIndex + painter.m_scaleInfo.m_xSign * size;
				AdornmentRenderer.Swap(ref xyIndex, ref xyEnd);

				xyStart--;
				xyEnd--;
			}

			Point3D ptFrom = new Point3D();
			ptFrom.x = xyIndex;
			ptFrom.y = xyStart;
			ptFrom.z = z;

			Point3D ptTo = new Point3D();
			ptTo.x = xyIndex + xyWidth;
			ptTo.y = xyEnd;
			ptTo.z = z + zWidth;

			// The clipped brush is passed only when some clipped flag is set.
			Brush brushClipped = painter.m_clippedFlags != 0 ? painter.m_brushClipped : null;
			Flag3D flags = Flag3D.None;

			if (painter.m_scaleInfo.m_bHorizontal)
			{
				flags |= Flag3D.Horizontal;
			}

			if (painter.IsFlag(AttributesFlags.InternalBorder))
			{
				flags |= Flag3D.InternalBorder;
			}

			BarShape shape = painter.m_attributesThis.barShape;
				
			switch (shape)
			{
				case BarShape.Rectangle:
					painter.m_engine3D.Cuboid(painter.m_gx, 
						ptFrom, 
						ptTo, 
						painter.m_brushFill, 
						painter.m_penBorder,
						brushClipped,
						faces,
						flags);
					break;

				case BarShape.Cylinder:
					painter.m_engine3D.Cylinder(painter.m_gx, 
						ptFrom, 
						ptTo, 
						painter.m_brushFill, 
						painter.m_penBorder,
						brushClipped,
						faces,
						flags);
					break;

				case BarShape.Cone:
				case BarShape.Pyramid:
					int nDistance = 0;
					int nAreaSize = 0;

					// For stacked cones and pyramids, nDistance is the pixel length of the whole
					// stack and nAreaSize is this segment's length. For Stacked100, the stack
					// length is 1 with percentage labels and 100 otherwise; in other stacked modes
					// it is the negative or positive total, matching the value's sign. Unstacked
					// shapes pass 0 for both.
					if (painter.m_attributesThis.stacked != 0)
					{
						double dx;

						if (painter.m_attributesThis.stacked == Stacked.Stacked100)
						{
							if (painter.m_axisY.LabelsFormat.IsPercentage)
							{
								dx = 1;
							}
							else
							{
								dx = 100;
							}
						}
						else if (painter.m_dValue < 0)
						{
							dx = painter.m_dTotalValueN;
						}
						else
						{
							dx = painter.m_dTotalValueP;
						}

						nDistance = painter.m_axisY.DistanceToPixel(dx);
						nAreaSize = painter.m_axisY.DistanceToPixel(painter.m_dValue - painter.m_dMarkerValue);
					}

					if (shape == BarShape.Cone)
					{
						painter.m_engine3D.Cone(painter.m_gx, 
							ptFrom, 
							ptTo, 
							painter.m_brushFill, 
							painter.m_penBorder,
							brushClipped,
							faces, flags, nDistance, nAreaSize);
					}
					else
					{
						painter.m_engine3D.Pyramid(painter.m_gx, 
							ptFrom, 
							ptTo, 
							painter.m_brushFill, 
							painter.m_penBorder,
							brushClipped,
							faces, flags, nDistance, nAreaSize
							, 4
							);
					}
					break;
			}
		}
		
		/// <summary>
		/// Returns the string representation for this object.
		/// </summary>
		public override string ToString()
		{
			// A null design string falls back to the gallery name.
			return m_designString == null ? "Bar" : m_designString;
		}

		/// <summary>
		/// Overlap specifies the way data is being plotted.
		/// </summary>
		[
		NotifyParentProperty(true),
		EldevexDescription("Bar.Overlap"),
		DefaultValue(false)
		]
		public bool Overlap
		{
			get
			{
				return m_overlap;
			}

			set
			{
				m_overlap = value;
				
				if (m_ambient != null)
				{
					AttributesBase atts = m_ambient.GlobalAttributes;

					// GetProperties depends on m_overlap, so the global typeProp is recomputed
					// before the repaint that rebuilds layout and series attributes.
					atts.typeProp = 
						atts.galleryType.GetProperties((int)atts.gallery);
					m_ambient.Repaint(RepaintFlags.InvalidatePanes | RepaintFlags.UpdateLayout | RepaintFlags.UpdateSeriesAttributes);
				}
			}
		}
	}
}
