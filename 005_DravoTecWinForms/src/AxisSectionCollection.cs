/*
 * Holds an axis's sections and serves them both to the axis painter and to the legend. For
 * painting, ResetState runs first, then FindNextSection is called for each tick value in ascending
 * order. It walks the sections forward once, swapping the caller's label, grid and tick attributes
 * for the section's own and restoring the axis attributes outside sections. For the legend,
 * BeforeLoop sets a range and direction in PaintMarkBase's series counters, and NextItem advances
 * one section per call.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	public class AxisSectionCollection : LabelAwareCollection, IRequiresAmbient, ILegendItemCollection
	{
		private int m_currentSection;
		private double m_valueMin;
		private double m_valueMax;
		private AxisSection m_highlightedSection;
		private bool m_reversed;
		private SectionAttributes m_sectionAttrDefault;
		private SectionAttributes m_sectionAttrBackup;
		private Axis axis;
		private bool m_invalidate;

		public AxisSectionCollection()
			: this(null, null)
		{
		}

		internal AxisSectionCollection(IAmbient ambient, Axis axis)
			: base(ambient, false, RepaintFlags.Repaint)
		{
			this.axis = axis;
		}

		protected override object NewItem()
		{
			return new AxisSection();
		}

		protected override void PrepareItemBeforeAdding(object item, int index)
		{
			base.PrepareItemBeforeAdding(item, index);
			AxisSection section = (AxisSection)item;
			section.Axis = this.axis;
		}

		/// <summary>
		/// Must run before each painting pass: the infinite bounds force the first call into the
		/// search loop, and m_invalidate makes it capture the caller's attributes as the backup.
		/// </summary>
		internal void ResetState(bool reversed)
		{
			m_currentSection = -1;
			m_valueMax = m_valueMin = Double.NegativeInfinity;
			m_highlightedSection = null;
			m_reversed = reversed;
			m_invalidate = true;
		}

		/// <summary>
		/// The search only moves forward, so sections must be in ascending From order without
		/// overlap, and values must arrive in ascending order. Example with sections [0,10] and
		/// [20,30]: value 5 selects the first section. Value 15 steps to the second, finds 15 &lt;
		/// 20, steps back and returns null. Value 25 then steps forward again and selects [20,30].
		/// </summary>
		internal AxisSection FindNextSection(
			MarkPainter renderEngine,
			Axis axis, 
			bool major,
			double value,
			ref SectionAttributes attr)
		{
			int sectionCount = Count;
			bool found = true;

			// Only the first attributes after ResetState are the axis's own; later calls may pass
			// attributes already altered for a section.
			if (m_invalidate)
			{
				m_sectionAttrBackup = attr;
				m_invalidate = false;
			}

			// Reversed axes negate the value and the bounds and start from the last section. A
			// section from 0 to 10 becomes [-10, 0], and value 5 becomes -5.
			if (m_reversed)
				value = -value;

			// A value inside the current range returns the same section without reapplying
			// attributes, so attr keeps what the earlier call set.
			if (value < m_valueMin)
				found = false;
			else if (value <= m_valueMax) // shortcut for performance
				return m_highlightedSection;
			else
			{
				while (value > m_valueMax)
				{
					if (m_currentSection >= sectionCount - 1)
					{
						found = false;
						break;
					}

					m_currentSection++;
					m_highlightedSection = this[m_reversed ? sectionCount - 1 - m_currentSection : m_currentSection];

					m_valueMin = m_reversed ? -m_highlightedSection.To : m_highlightedSection.From;
					double sectionTo = m_reversed ? -m_highlightedSection.From : m_highlightedSection.To;

					if (value < m_valueMin)
					{
						// Stepping back lets a later value retry this section, while m_valueMin
						// keeps its start so smaller values fail at once.
						m_currentSection--;
						found = false;
						break;
					}

					m_valueMax = sectionTo;
				}
			}

			// The previous section's objects are disposed and attr is reset before new overrides,
			// so they never leak into the next range.
			this.m_sectionAttrDefault.Dispose();
			attr = m_sectionAttrBackup;

			if (!found || !m_highlightedSection.Visible)
			{
				renderEngine.m_gx.CurrentObject = axis;
				return null;
			}

			HighlightState elementState, fontState;
			m_highlightedSection.GetHighlightStates(renderEngine, out elementState, out fontState);
			renderEngine.m_gx.CurrentObject = m_highlightedSection;

			// This holds the objects created below, so the next call or RestoreAttributes can
			// dispose them.
			m_sectionAttrDefault = new SectionAttributes();

			// set new font and text color
			if (major)
			{
				// Font and text color change only for major ticks, and a new font is built only
				// when the style differs.
				FontStyle fontStyle = m_highlightedSection.FontStyle;

				if (fontStyle != attr.font.Style)
					attr.font = m_sectionAttrDefault.font = new Font(attr.font.Name, attr.font.Size, fontStyle);

				Color color = m_highlightedSection.TextColor;

				if (!color.IsEmpty)
				{
					color = renderEngine.ResolveColor(color, fontState);
					attr.udt = m_sectionAttrDefault.udt = new DrawText(attr.udt, color);
				}
			}

			// set grids
			GridLine gridCfg = major ? m_highlightedSection.Grids.Major : m_highlightedSection.Grids.Minor;
			attr.showGrid = gridCfg.Visible;

			if (attr.showGrid)
				attr.penGrid = m_sectionAttrDefault.penGrid = gridCfg.CreatePen(Color.Empty);

			TickMark tm = major ? m_highlightedSection.Grids.Major.TickMark : m_highlightedSection.Grids.Minor.TickMark;

			// TickMark.None keeps the axis's own tick mark.
			if (tm != TickMark.None)
				attr.tickMark = tm;

			if (m_highlightedSection.Grids.ShouldSerializeInterlacedColor())
			{
				attr.colorInterlaced = renderEngine.ResolveColor(m_highlightedSection.Grids.InterlacedColor, elementState);
				attr.interlaced = m_highlightedSection.Grids.Interlaced;
			}

			m_highlightedSection.FallBackUIObject = axis;
			return m_highlightedSection;
		}

		/// <summary>
		/// Call after the pass to dispose the last section's objects and return the axis's original
		/// attributes.
		/// </summary>
		internal void RestoreAttributes(ref SectionAttributes attr)
		{
			this.m_sectionAttrDefault.Dispose();
			attr = this.m_sectionAttrBackup;
		}

        public new AxisSection this[int index]
		{
			get
			{
				return (AxisSection)base[index];
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public Axis Axis
		{
			get { return axis; }
			internal set
			{
				axis = value;

				// Existing sections are retargeted here; sections added later get the axis in
				// PrepareItemBeforeAdding.
				foreach (AxisSection axisSection in this)
					axisSection.Axis = value;
			}
		}

		public void AddRange(AxisSection[] items)
		{
			base.AddRange(items);
		}

		public void Add(AxisSection axisSection)
		{
			base.Add(axisSection);
		}

		public void Insert(int index, AxisSection axisSection)
		{
			base.Insert(index, axisSection);
		}

		public void CopyTo(AxisSection[] items, int index)
		{
			base.CopyTo(items, index);
		}

		public void Remove(AxisSection item)
		{
			base.Remove(item);
		}

		#region ILegendItemCollection Members

		bool ILegendItemCollection.ShowInLegend
		{
			get
			{
				return !(Count == 0);
			}
		}

		int ILegendItemCollection.CountVisible()
		{
			return ((ILabelCollection)this).CountNotEmpty;
		}

		bool ILegendItemCollection.HasKeyLegends
		{
			get 
			{
				return false;
			}
		}

		bool ILegendItemCollection.DrawLine(PaintMarkBase pmb)
		{
			return false;
		}

		void ILegendItemCollection.BeforeLoop(PaintMarkBase pmb, bool reverseLegend, bool ppis, ref bool first4LastInPie)
		{
			// The cursor starts one step before first, so the first NextItem lands on first. With
			// 3 sections reversed, first is 2, last is 0, sign is -1 and current is 3. With no
			// sections, current already equals last, so NextItem returns false at once.
			pmb.m_firstSeries = 0;
			pmb.m_lastSeries = Count - 1;

			if (reverseLegend)
				AdornmentRenderer.Swap(ref pmb.m_firstSeries, ref pmb.m_lastSeries);

			pmb.m_seriesSign = reverseLegend ? -1 : 1;
			pmb.m_currentSeries = pmb.m_firstSeries - pmb.m_seriesSign;
		}

		void ILegendItemCollection.AfterLoop(PaintMarkBase pmb)
		{
		}

		bool ILegendItemCollection.NextItem(PaintMarkBase pmb, bool ppis, out string label, out string key, out ILegendBoxItem lbitem, out int style)
		{
			label = null;
			key = null;
			lbitem = null;
			style = -1;

			if (pmb.m_currentSeries == pmb.m_lastSeries)
				return false;

			pmb.m_currentSeries += pmb.m_seriesSign;
			style = pmb.m_currentSeries;

			AxisSection section = this[pmb.m_currentSeries];

			pmb.m_attributesThis.markerShape = MarkerShape.Rect;
			pmb.m_attributesThis.color = section.BackColor;

			// A fully transparent back color falls back to the text color for the marker.
			if (pmb.m_attributesThis.color.A == 0)
				pmb.m_attributesThis.color = section.TextColor;

			pmb.m_attributesThis.flags |= AttributesFlags.NoBorders;

			if (pmb.m_modeHighlight != HighlightModes.None)
				pmb.DimOrHighlight(section.Series, section.Point, false);

			pmb.CreateGDIObjects(false);

			key = section.Text;
			lbitem = section;

			return true;
		}

		Size ILegendItemCollection.GetTextExtent(IGraphicsEx gs, Font font, out bool maxOk, out Size textSizeMark)
		{
			textSizeMark = Size.Empty;
			return ((ILabelCollection)this).GetTextExtent(gs, font, false, out maxOk);
		}

		bool ILegendItemCollection.GetHighlightArgs(Chart chart, int index, HighlightEventArgs args)
		{
			AxisSection section = this[index];
			return ((IHighlightObject)section).IsHighlight(chart, null, args);
		}

		ILabelCollection ILegendItemCollection.Labels
		{
			get 
			{
				return (ILabelCollection)this;
			}
		}

		#endregion
	}
}
