/*
 * Adapts a collection of legend items to the chart legend's iteration protocol, giving one legend
 * entry per item. BeforeLoop sets the first index, last index and step on the shared
 * PaintMarkBase. Each NextItem call then advances that cursor, applies the item's attributes to a
 * copy of the global ones, applies any highlight and creates the GDI objects for drawing. Text
 * extents and labels come from the collection itself through ILabelCollection, and derived classes
 * can re-implement ILegendItemCollection to replace single members such as ShowInLegend or
 * DrawLine.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using System.Drawing.Design;

namespace DravoTec.WinForms
{
	public abstract class PointAttributesAwareCollection: LabelAwareCollection, ILegendItemCollection, IRequiresAmbient
	{
        #region Creation
        protected PointAttributesAwareCollection( IAmbient ambient, RepaintFlags repaintFlags ):
            base( ambient, true, repaintFlags )
		{
		}
		#endregion
        #region IRequiresAmbient Members
        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            base.SetAmbient(ambient);
        }
        #endregion
        #region ILegendItemCollection Members

        bool ILegendItemCollection.ShowInLegend
        {
            // Shown in the legend only when it has items; CountVisible then counts every item.
            get { return (this.Count != 0); }
        }
        int ILegendItemCollection.CountVisible()
        {
            return this.Count;
        }
        void ILegendItemCollection.BeforeLoop(PaintMarkBase paintmk, bool reverse, bool hasKeyLegends, ref bool hasAltHeader)
        {
            // Example: Count 3 with reverse gives first 2, last 0, step -1 and current 3, so
            // NextItem visits 2, 1, 0. With Count 0, current already equals last either way, so
            // NextItem stops at once.
            paintmk.m_firstSeries = 0;
            paintmk.m_lastSeries = Count - 1;
            if ( reverse ) {
                AdornmentRenderer.Swap(ref paintmk.m_firstSeries, ref paintmk.m_lastSeries);
            }
            paintmk.m_seriesSign = (reverse ? -1 : 1);
            // Current starts one step before first because NextItem advances before reading an
            // item.
            paintmk.m_currentSeries = paintmk.m_firstSeries - paintmk.m_seriesSign;
        }
        void ILegendItemCollection.AfterLoop(PaintMarkBase paintmk)
        {
        }
        bool ILegendItemCollection.NextItem(PaintMarkBase paintmk, bool leaveGdiObjects, out string altText, out string text, out ILegendBoxItem item, out int lastAdded)
        {
            // Ends the loop once the last index has been returned; the out values are cleared for
            // the caller.
            if (paintmk.m_currentSeries == paintmk.m_lastSeries) {
                text = null;
                altText = null;
                item = null;
                lastAdded = -1;
                return false;
            }
            paintmk.m_currentSeries += paintmk.m_seriesSign;
            // lastAdded reports the index just produced.
            lastAdded = paintmk.m_currentSeries;
            // A fresh clone of the global attributes for each item keeps one item's attributes
            // from leaking into the next item or into the global set.
            paintmk.m_attributesThis = paintmk.AttributesGlobal.Clone();
            ILegendItem ili = (ILegendItem)this[paintmk.m_currentSeries];
            ili.Attributes.Apply( paintmk.m_attributesThis );
            text = paintmk.m_attributesThis.text;
            altText = null;
            item = ili;
            if ( paintmk.m_modeHighlight != HighlightModes.None ) {
                // The highlight state is looked up by the item's attributes, and only when
                // highlighting is on.
                HighlightState state = paintmk.m_highlightManager.GetState(Internal.Highlight.HighlightType.Attributes, ili.Attributes);
                paintmk.ApplyHighlight(state);
            }

            Link link = (Link)ili.Attributes.GetAttribute(AttributeCode.Link, false);
            if (link != null) {
                // The item's attributes become the graphics wrapper's current object only when
                // they carry a Link, and this happens before the GDI objects are created.
                paintmk.m_gx.CurrentObject = ili.Attributes;
            }
            paintmk.CreateGDIObjects(false);
            return true;
        }
        Size ILegendItemCollection.GetTextExtent(IGraphicsEx g, Font font, out bool hasAlt, out Size altExtent)
        {
            // Items have no alternate text, so the alternate extent is always empty.
            altExtent = Size.Empty;
           return ((ILabelCollection)this).GetTextExtent(g, font, false, out hasAlt);
        }
        bool ILegendItemCollection.GetHighlightArgs(Chart chart, int index, Internal.Highlight.HighlightEventArgs args)
        {
            // Highlighting for the entry is resolved through the item's attributes, and success is
            // reported for any index.
            args.Resolver = new PointAttributesResolver(chart, ((ILegendItem)this[index]).Attributes);
            return true;
        }
        bool ILegendItemCollection.HasKeyLegends
        {
            get { return false; }
        }
        bool ILegendItemCollection.DrawLine(PaintMarkBase pmb)
        {
            // No sample line by default; ConditionalAttributesCollection replaces this with its
            // own rule.
            return false;
        }
        ILabelCollection ILegendItemCollection.Labels
        {
            // The collection is its own label source, which GetTextExtent above also uses.
            get { return this; }
        }
        #endregion
    }
}
