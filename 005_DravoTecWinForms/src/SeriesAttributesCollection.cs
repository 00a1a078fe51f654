using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;


namespace DravoTec.WinForms
{
    /// <summary>
    /// Represents a strongly typed collection of <see cref="SeriesAttributes">SeriesAttributes</see> objects.
    /// <note>Collection cannot contain null items.</note>
    /// </summary>
    /// <example>
    /// To access collection use <see cref="ChartDataSeries.SeriesAttributes">ChartDataSeries.SeriesAttributes</see> property.
    /// </example>   
    public sealed class SeriesAttributesCollection : LabelAwareCollection, IListPersist, ICollectionEditable, ILegendItemCollection, ILabelCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesAttributesCollection">SeriesAttributesCollection</see> class.
        /// </summary>
        public SeriesAttributesCollection()
            : this(null)
        {
        }

        internal SeriesAttributesCollection(IAmbient owner)
            : base(owner, true, RepaintFlags.Data | RepaintFlags.Resize | RepaintFlags.Zoom)
        {
        }

        /// <summary>
        /// Turns a new collection item.
        /// </summary>
        /// <returns>New collection item.</returns>
        protected override object NewItem()
        {
            return new SeriesAttributes();
        }

        internal bool ApplyAttributesAt(int idx, AttributesBase src)
        {
            // An idx at or past Count is not applied and returns false, so callers can pass series
            // indexes beyond the collection.
            return (idx < Count)
                ? this[idx].Apply(src)
                : false;
        }

        internal SeriesAttributes GetAttributesAt(int idx)
        {
            if (idx < base.Count)
            {
                return this[idx];
            }
            return null;
        }

        internal bool RemoveAttributeFromAllItems(AttributeCode typeAttribute)
        {
            int num = 0;
            foreach (SeriesAttributes attributes in this)
            {
                if (attributes.RemoveAttribute(typeAttribute))
                {
                    num++;
                }
            }
            // This is true only if every item held the attribute. An empty collection also returns
            // true, since 0 == 0.
            return (num == base.Count);
        }

        /// <summary>
        /// Handles info event when a complex item object gets inserted.
        /// </summary>
        /// <param name="item">Original item.</param>
        /// <param name="index">Insert index.</param>
        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            // An index of -1 means append, so it becomes the current Count before the base class
            // sees it.
            if (index == -1)
            {
                index = base.Count;
            }
            base.PrepareItemBeforeAdding(item, index);
            SeriesAttributes attributes = item as SeriesAttributes;
            if (attributes != null)
            {
                // FinishInitialization runs only after the base preparation, and only for
                // SeriesAttributes items; other objects pass through unchanged.
                attributes.FinishInitialization();
            }
        }

        internal void LoadFromData(IData data)
        {
            int num = data.Series;
            int count = base.Count;
            // Resizes the collection so Count matches data.Series. Surplus items are trimmed from
            // the end, and missing ones are appended as new SeriesAttributes.
            if (count > num)
            {
                for (int j = num; j < count; j++)
                {
                    // This always removes at index num, because each removal shifts the tail down.
                    // For example, with Count 5 and 3 series, index 3 is removed twice. Each
                    // RemoveAt also requests an Init repaint.
                    this.RemoveAt(num);
                }
            }
            else
            {
                for (int k = count; k < num; k++)
                {
                    base.Add(this.NewItem());
                }
            }
        }

        internal void RemoveAtAndRenumber(int idx)
        {
            // Items after idx move down by one, and so do their OriginalPosition and Series
            // values. For example, removing index 1 of 4 turns the old positions 2 and 3 into 1
            // and 2, keeping ResetOrder and Series indexes contiguous.
            this.RemoveAt(idx);
            int num = base.Count;
            for (int i = idx; i < num; i++)
            {
                this[i].OriginalPosition--;
                this[i].Series--;
            }
        }

        void ICollectionEditable.EndEdit()
        {
            // In design mode the sample data is resized to the edited item count, so the designer
            // preview keeps one series per item.
            if (this.Ambient.DesignMode)
            {
                ((Chart)this.Ambient).RandomData.Series = base.Count;
            }
        }


        #region IList methods
        /// <summary>
        /// Appends an array of <see cref="SeriesAttributes">SeriesAttributes</see> objects to the end of the collection.
        /// </summary>
        /// <param name="array">An array of <see cref="SeriesAttributes">SeriesAttributes</see> objects to be appended to the the end of the collection.</param>
        public void AddRange(SeriesAttributes[] array)
        {
            base.AddRange(array);
        }

        /// <summary>
        /// Appends a single <see cref="SeriesAttributes">SeriesAttributes</see> to the end of the collection.
        /// </summary>
        /// <param name="series">An <see cref="SeriesAttributes">SeriesAttributes</see> object to be appended to the end of the collection.</param>
        public void Add(SeriesAttributes series)
        {
            base.Add(series);
        }

        /// <summary>
        /// Inserts item into the specified position of the collection.
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">An object to insert.</param>
        /// </summary>
        public new void Insert(int index, SeriesAttributes item)
        {
            base.Insert(index, item);
            Repaint(RepaintFlags.Init);
        }

        /// <summary>
        /// Removes item at the specified position of collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            Repaint(RepaintFlags.Init);
        }

        /// <summary>
        /// Gets the item at the specified position.
        /// </summary>
        public new SeriesAttributes this[int index]
        {
            get
            {
                return (SeriesAttributes)base[index];
            }
        }

        /// <summary>
        /// Removes a specified <see cref="SeriesAttributes">SeriesAttributes</see> object from the collection.
        /// </summary>
        /// <param name="item"><see cref="SeriesAttributes">SeriesAttributes</see> object specifying which object to remove.</param>
        public void Remove(SeriesAttributes item)
        {
            base.Remove(item);
            Repaint(RepaintFlags.Init);
        }

        /// <summary>
        /// Copies the entire collection to a one-dimensional array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="items">The one-dimensional array of <see cref="SeriesAttributes">SeriesAttributes</see> objects that is the destination of the elements copied from collection.</param>
        /// <param name="index">The index in the destination array at which copying begins.</param>
        public void CopyTo(SeriesAttributes[] items, int index)
        {
            base.CopyTo(items, index);
        }

        private class OriginalPositionComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // Sorting by OriginalPosition puts the items back in creation order; ResetOrder
                // relies on this.
                return ((SeriesAttributes)x).OriginalPosition - ((SeriesAttributes)y).OriginalPosition;
            }
        }

        /// <summary>
        /// Restores the original order of the series stored in the collection.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Original order of series can be accessed using the <see cref="SeriesAttributes.OriginalPosition">SeriesAttributes.OriginalPosition</see> property.
        /// </para>
        /// <para>
        /// This function serves convert the actual order of series atrributes to the default one, i.e. the order they were initially created.
        /// </para>
        /// </remarks>
        public void ResetOrder()
        {
            Sort(new OriginalPositionComparer());
            Repaint(RepaintFlags.ResetOrder);
        }
        #endregion IList methods

        #region IListPersist
        int IListPersist.GetIndexes(out string[] memberNames)
        {
            memberNames = new string[] { "index" };
            return 1;
        }

        void IListPersist.SetItem(int[] indexes, object item)
        {
            // Persisted items are appended in load order, so the indexes are ignored here.
            Add(item);
        }

        void IListPersist.EnumeratedItemToIndex(object enumItem, out int[] indexes, out object item)
        {
            indexes = new int[1];
            if (enumItem != null)
            {
                // A null item maps to index 0. Otherwise its Series value is persisted as the
                // single "index" member declared in GetIndexes.
                indexes[0] = ((SeriesAttributes)enumItem).Series;
            }
            item = enumItem;
        }

        object IListPersist.ItemFromIndex(int[] indexes)
        {
            int idx = indexes[0];
            // At most one item is appended, so this only fills the slot when idx equals Count. A
            // larger idx still fails on the indexer below.
            if (idx >= Count)
            {
                Add(new SeriesAttributes());
            }
            return this[indexes[0]];
        }
        #endregion IListPersist


        bool ILegendItemCollection.ShowInLegend
        {
            get
            {
                // Series entries appear only when the gallery is neither one-series nor
                // custom-legend, and when the chart is not colouring each bar separately.
                return (
                    (this.Ambient.GlobalAttributes.typeProp & (GalleryProp.OneSeries | GalleryProp.CustomLegend)) == 0 &&
                    !this.Ambient.GlobalAttributes.IsFlag(AttributesFlags.EachBar)
                );
            }
        }


        int ILegendItemCollection.CountVisible()
        {
            ScaleInfoBase si = this.Ambient.ScaleInfo;

            // With no series text at all, every visible series gets a generated label, so the
            // visible count is used as is.
            if (!HasLegends)
            {
                return si.m_visibleSeriesCount;
            }

            int countNotEmpty = ((ILabelCollection)this).CountNotEmpty;
            bool allProvided = (countNotEmpty == base.Count);

            // When some texts are missing and series are hidden or the counts differ, the series
            // with empty text are subtracted from the visible count over the scale's iteration
            // range.
            if (!allProvided && (si.m_visibleSeriesCount != si.m_seriesCount || base.Count != si.m_seriesCount))
            {
                int count = si.m_visibleSeriesCount;

                for (int i = si.m_firstSeries; i != si.m_lastSeries; i += si.m_seriesSign)
                {
                    if (string.IsNullOrEmpty(this[i].Text))
                    {
                        count--;
                    }
                }
                return count;
            }

            // If every item has text, the visible count is used; otherwise the non-empty count is
            // used.
            return allProvided ? si.m_visibleSeriesCount : countNotEmpty;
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
            return (pmb.m_dwTypeProp & GalleryProp.NeedPen) != 0 && !pmb.IsFlag(AttributesFlags.Show3D);
        }


        void ILegendItemCollection.BeforeLoop(PaintMarkBase pmb, bool reverse, bool swapped, ref bool hlSeries)
        {
            LoadFromData(this.Ambient.ScaleInfo.m_data);

            // A swapped legend on stacked or horizontal charts flips direction, so the entries
            // follow the drawn order of the series.
            if (swapped && (pmb.m_attributesThis.stacked != Stacked.No || pmb.m_scaleInfo.m_bHorizontal))
            {
                reverse = !reverse;
            }

            if (reverse)
            {
                // In reverse with 3 series, the loop runs from 2 down to 0 with a step of -1.
                pmb.m_firstSeries = pmb.m_scaleInfo.m_seriesCount - 1;
                pmb.m_lastSeries = 0;
                pmb.m_seriesSign = -1;
            }
            else
            {
                pmb.m_firstSeries = 0;
                pmb.m_lastSeries = pmb.m_scaleInfo.m_seriesCount - 1;
                pmb.m_seriesSign = 1;
            }

            // The cursor starts one step before the first series, because GetFinalText advances
            // before it reads. Forward order starts at -1; reverse order with 3 series starts at
            // 3.
            pmb.m_currentSeries = pmb.m_firstSeries - pmb.m_seriesSign;
            pmb.m_currentPoint = -1;
        }


        void ILegendItemCollection.AfterLoop(PaintMarkBase pmb)
        {
        }


        bool ILegendItemCollection.NextItem(PaintMarkBase pmb,
            bool fontWidth, out string fwword, out string word, out ILegendBoxItem boxItem, out int id)
        {
            word = null;
            fwword = null;
            boxItem = null;
            id = -1;

            // All series have been processed.
            if (pmb.m_currentSeries == pmb.m_lastSeries)
            {
                return false;
            }

            // Get Legend Text.
            bool endReached;
            word = this.GetFinalText(ref pmb.m_currentSeries, pmb.m_seriesSign < 0, fontWidth, pmb.m_lastSeries, out endReached);

            // Every remaining series was hidden, so there are no more entries.
            if (endReached)
            {
                return false;
            }

            // Return Id.
            id = pmb.m_currentSeries;
            boxItem = this[pmb.m_currentSeries];

            // Hit detection needs only the id and box item, so series selection and pen creation
            // are skipped.
            if (pmb.m_bDetecting)
            {
                return true;
            }

            pmb.SelectSeries(pmb.m_currentSeries);

            // Apply Default Mark
            if ((pmb.m_dwTypeProp & GalleryProp.Marker) == 0 ||
                (pmb.IsFlag(AttributesFlags.Show3D) && pmb.m_attributesThis.gallery != Gallery.Scatter))
            {
                pmb.m_attributesThis.markerShape = MarkerShape.Rect;
            }

            // Create Pens
            pmb.CreateGDIObjects(false);
            return true;
        }


        Size ILegendItemCollection.GetTextExtent(IGraphicsEx gdip, Font font, out bool fontWidth, out Size boxSize)
        {
            // Size for the text for sample box 'do re mi'.
            boxSize = Size.Empty;
            // Without any texts, the labels come from the series mask, so the label for Count is
            // measured as the width estimate and fontWidth is set.
            if (!HasLegends)
            {
                fontWidth = true;

                string word = Ambient.GetStringFromTable("LegMask.Series");
                CultureInfo currentCulture = Ambient.Culture;
                word = string.Format(currentCulture, word, Count);
                return gdip.MeasureString(word, font).ToSize();
            }
            return ((ILabelCollection)this).GetTextExtent(gdip, font, true, out fontWidth);
        }


        bool ILegendItemCollection.GetHighlightArgs(Chart chart, int id, HighlightEventArgs eventArgs)
        {
            eventArgs.Resolver = new SeriesPointResolver(chart, id, -1);
            return true;
        }


        ILabelCollection ILegendItemCollection.Labels
        {
            get
            {
                return this;
            }
        }


        bool HasLegends
        {
            get
            {
                return ((ILabelCollection)this).CountNotEmpty != 0;
            }
        }


        void ILabelCollection.Clear()
        {
            this.ClearText();
        }


        string GetFinalText(ref int idx, bool reverse, bool fontWidth, int maxItems, out bool endReached)
        {
            int inc = (reverse ? -1 : 1);
            endReached = false;

            // The index advances before it is read. Hidden series are skipped unless fontWidth is
            // set, which measures all series.
            while (idx != maxItems)
            {
                idx += inc;
                string text = this[idx].Text;
                if (fontWidth || this[idx].Visible)
                {
                    if (!HasLegends)
                    {
                        string word = Ambient.GetStringFromTable("LegMask.Series");
                        CultureInfo currentCulture = Ambient.Culture;
                        // Generated labels are numbered from 1 by OriginalPosition, so a series
                        // keeps its label after reordering.
                        text = string.Format(currentCulture, word, (1 + this[idx].OriginalPosition));
                    }
                    return text;
                }
            }

            // The range ended without a visible series. The index is left at maxItems, so the next
            // call stops at once.
            endReached = true;
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this instance equals a specified <see cref="SeriesAttributesCollection">SeriesAttributesCollection</see>.
        /// </summary>
        /// <param name="obj">A <see cref="SeriesAttributesCollection">SeriesAttributesCollection</see> to compare.</param>
        /// <returns><b>true</b> if obj is a <see cref="SeriesAttributesCollection">SeriesAttributesCollection</see> and its value is the same as this instance; otherwise, <b>false</b>.</returns>
        public override bool Equals(object obj)
        {
            // Any two instances of this collection compare equal, whatever their contents.
            // GetHashCode uses only the type, so it stays consistent with this.
            return obj != null && GetType().Equals(obj.GetType());
        }

        /// <summary>
        /// Returns the hash code for this collection.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        /// <summary>
        /// Converts collection to human-readable string.
        /// </summary>
        /// <returns>The string representation of the collection.</returns>
        public override string ToString()
        {
            return "Series Attributes";
        }

        /// <summary>
        /// Clears every <see cref="SeriesAttributes.Text">SeriesAttributes.Text</see> value.
        /// </summary>
        public void ClearText()
        {
            this.RemoveAttributeFromAllItems(AttributeCode.Text);
            // The text attribute is removed from every item first, and then the cached count is
            // reset, so HasLegends becomes false.
            this.ClearCount();
        }
    }
}
