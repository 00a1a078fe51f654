/*
 * Stores per-point display attributes in a hash table keyed by a (series, point) pair, where
 * series -1 holds attributes for a point number in every series. Entries come in through the
 * indexers, SetAttributes or the persistence interface, and each stored entry is stamped with its
 * key, given the current ambient, and followed by a repaint request. The ambient is shared with
 * every stored entry and pushed to all of them again when it changes. Disposing the collection
 * disposes each stored entry.
 */
namespace DravoTec.WinForms {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.Diagnostics;
    using System.Windows.Forms;
    using DravoTec.WinForms;
    using DravoTec.WinForms.Internal;

    [DebuggerDisplay("Count = {m_hashtable.Count} ({this.ToString()})")]
    [DebuggerTypeProxy(typeof(PointAttributesCollectionDebugView))]
    public sealed class PointAttributesCollection : MarshalByRefObject, IListPersist, IDisposable, ICollection, IRequiresAmbient {
        /// <summary>
        /// Stays null when the public constructor is used until SetAmbient runs, so every use
        /// checks it first.
        /// </summary>
        private IAmbient ambient;
        private Hashtable hashtable;

        /// <summary>
        /// Creates a 'PointAttributesCollection'.
        /// </summary>
        public PointAttributesCollection() {
            this.hashtable = new Hashtable();
        }

        internal PointAttributesCollection(IAmbient ambient) {
            this.hashtable = new Hashtable();
            this.ambient = ambient;
        }

        /// <summary>
        /// Each stored value is cast to IRequiresAmbient, so all entries keep the same ambient as
        /// the collection.
        /// </summary>
        void IRequiresAmbient.SetAmbient(IAmbient ambient) {
            this.ambient = ambient;
            if (this.hashtable != null) {
                foreach (DictionaryEntry entry in this.hashtable) {
                    ((IRequiresAmbient)entry.Value).SetAmbient(ambient);
                }
            }
        }

        void IDisposable.Dispose() {
            if (this.hashtable != null) {
                foreach (DictionaryEntry entry in this.hashtable) {
                    ((IDisposable)entry.Value).Dispose();
                }
            }
        }

		internal void Repaint(RepaintFlags flags) {
			if (this.ambient != null) {
				this.ambient.Repaint(flags);
			}
		}

		/// <summary>
		/// Checks two entries: the series -1 entry for this point, then the entry for this exact
		/// series. Each one that exists applies the attributes, and the result is true if either
		/// reports a change. For example, with entries at (-1,3) and (2,3), a call for series 2,
		/// point 3 goes through both, while series 0, point 3 only reaches the first. The same
		/// index value is reused by changing its series field.
		/// </summary>
		internal bool ApplyAttributes(int series, int point, Internal.AttributesBase attributes) {
			SeriesPointIndex index = new SeriesPointIndex(-1, point);
			bool fChanged = false;
			PointAttributes pointAttributes = (PointAttributes)this.hashtable[index];
			if (pointAttributes != null)
				if (pointAttributes.Apply(attributes))
					fChanged = true;
			index.series = series;
			pointAttributes = (PointAttributes)this.hashtable[index];
			if (pointAttributes != null)
				if (pointAttributes.Apply(attributes))
					fChanged = true;
			return fChanged;
		}

		internal PointAttributes GetAttributes(int series, int point) {
			SeriesPointIndex index = new SeriesPointIndex(series, point);
			return (PointAttributes)this.hashtable[index];
		}

		/// <summary>
		/// A null value removes the key. Otherwise the entry records its own series and point. A
		/// layout repaint is requested in both cases, even when the removed key was absent.
		/// </summary>
		internal void SetAttributes(int series, int point, PointAttributes values) {
			SeriesPointIndex index = new SeriesPointIndex(series, point);
			if (values == null) {
				this.hashtable.Remove(index);
			}
			else {
				if (this.ambient != null)
					AmbientUtils.SetAmbient(values, this.ambient);
				values.Series = series;
				values.Point = point;
				this.hashtable[index] = values;
			}
			this.Repaint(RepaintFlags.LayoutModified);
		}

		/// <summary>
		/// Counts entries that are null or report that they removed the code. The result is true
		/// only when that covers every entry, so an empty collection gives 0 == 0, which is true.
		/// </summary>
		internal bool RemoveAttribute(AttributeCode code) {
			int n = 0;
			foreach (DictionaryEntry entry in this.hashtable) {
				PointAttributes pointAttributes = (PointAttributes)entry.Value;
				if (pointAttributes == null || pointAttributes.RemoveAttribute(code))
					n++;
			}
			return n == this.hashtable.Count;
		}

        #region ICollection Members

        IEnumerator IEnumerable.GetEnumerator() {
            return this.hashtable.GetEnumerator();
        }

        void ICollection.CopyTo(Array array, int index) { 
            this.hashtable.CopyTo(array, index);
        }

        object ICollection.SyncRoot { get { return this.hashtable.SyncRoot; } }
        bool ICollection.IsSynchronized { get { return this.hashtable.IsSynchronized; } }

        /// <summary>
        /// Allows you to copy the currently allocated PointAttributes to an array, e.g. to remove some attributes with Clear.
        /// </summary>
        /// <param name="items">The destination array.</param>
        /// <param name="index">The index in the destination array to allocate to.</param>
        public void CopyTo(PointAttributes[] items, int index) {
            // Values come out in the hash table's enumeration order, not in series or point order.
            // The array needs room for Count items starting at index.
            this.hashtable.Values.CopyTo(items, index);
        }

        /// <summary>
        /// Total number of PointAttributes.
        /// </summary>
        public int Count { get { return this.hashtable.Count; } }

        #endregion

        #region IListPersist Members


        /// <summary>
        /// The two names match the order of the index arrays used by SetItem, EnumeratedItemToIndex
        /// and ItemFromIndex: series first, then point.
        /// </summary>
        int IListPersist.GetIndexes(out string[] names) {
            names = new string[]{
                "series",
                "point"
            };
            return 2;
        }

        void IListPersist.SetItem(int[] indexes, object item) {
            this.SetAttributes(indexes[0], indexes[1], (PointAttributes)item);
        }

        /// <summary>
        /// enumItem is a DictionaryEntry from the hash table's enumerator. A null enumItem yields
        /// indexes {0, 0} with a null item.
        /// </summary>
        void IListPersist.EnumeratedItemToIndex(object enumItem, out int[] indexes, out object item) {
            if (enumItem == null) {
                item = null;
                indexes = new int[2];
            }
            else {
                DictionaryEntry entry = (DictionaryEntry)enumItem;
                item = entry.Value;
                SeriesPointIndex id = (SeriesPointIndex)entry.Key;
                indexes = new int[] {
                    id.series,
                    id.point
                };
            }
        }

        /// <summary>
        /// Goes through the indexer getter, so asking for an absent index creates and stores a new
        /// empty entry.
        /// </summary>
        object IListPersist.ItemFromIndex(int[] indexes) {
            return this[indexes[0], indexes[1]];
        }
        #endregion

        // The indexers allow you to access the individual attributes in the list. The indexer id (series, point) is used as a key to
        // the storage dictionary.
        #region Indexers

        /// <summary>
        /// Returns PointAttributes for the specified series and value.
        /// </summary>
        /// <param name="series">The series.</param>
        /// <param name="point">The point number.</param>
        /// <returns>A 'PointAttributes' object.</returns>
        public PointAttributes this[int series, int point] {
            // Never returns null. A missing key gets a fresh entry, stored through SetAttributes,
            // so a plain read can add an entry and trigger a layout repaint.
            get {
                SeriesPointIndex index = new SeriesPointIndex(series, point);
                PointAttributes values = (PointAttributes)this.hashtable[index];
                if (values != null)
                    return values;
                values = new PointAttributes(this.ambient);
                this.SetAttributes(series, point, values);
                return values;
            }
            // SetAttributes has already requested a layout repaint; this asks again with the
            // Update and Plots flags.
            set {
                this.SetAttributes(series, point, value);
                if (this.ambient != null)
                    this.ambient.Repaint(RepaintFlags.Update | RepaintFlags.Plots );
            }
        }

        /// <summary>
        /// Allows access to a point's PointAttributes.
        /// </summary>
        public PointAttributes this[int point] {
            // Uses series -1, the key that ApplyAttributes checks for every series.
            get {
                return this[- 1, point];
            }
            set {
                this[- 1, point] = value;
            }
        }
        #endregion

        /// <summary>
        /// If you want to reset back to the original state then use this function to clear the PointAttributes.
        /// </summary>
        public void Clear() {
            this.hashtable.Clear();
        }

        internal class PointAttributesCollectionDebugView {
            /// <summary>
            /// Hidden so the debugger shows only the entries built by GetEntries.
            /// </summary>
            [ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] PointAttributesCollection that;

            public PointAttributesCollectionDebugView( PointAttributesCollection that ) {
                this.that = that;
            }

            /// <summary>
            /// Fills the array from the last slot backward, so entries appear in reverse of the
            /// hash table's key order.
            /// </summary>
            public Tuple[] GetEntries() {
                Hashtable ht = that.hashtable;
                Tuple[] items = new Tuple[ht.Count];
                int index = items.Length - 1;
                foreach (object key in ht.Keys) {
                    items[index] = new Tuple( ht, (SeriesPointIndex)key, (PointAttributes)ht[key] );
                    --index;
                }
                return items;
            }
        }
	}


}
