/*
 * RequiresAmbientCollection is the base for collections built on an ArrayList whose items share
 * one ambient. Before an item is stored, PrepareItemBeforeAdding hands it the ambient and, when
 * positions are tracked, its index. Changes to the list then trigger a repaint through that
 * ambient. When supportPosition is set, Insert and RemoveAt renumber the items that move, so each
 * IRequiresIndex item's index matches its slot. Replacing the ambient sends it to every current
 * item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

namespace DravoTec.WinForms.Internal
{
   [
   TypeConverter(typeof(CollectionConverter)),
   DebuggerTypeProxy(typeof(RequiresAmbientCollection.CollectionDebugView)),
   DebuggerDisplay("Count = {Count} ({this.ToString()})")
   ]
   public abstract class RequiresAmbientCollection : MarshalByRefObject, ICollection, IRequiresAmbient, IDisposable
   {
      private IAmbient ambient;
      private ArrayList items;
      /// <summary>
      /// When this is true, items that implement IRequiresIndex are told their slot whenever they
      /// are added, inserted, replaced or shifted.
      /// </summary>
      private bool supportPosition;
      /// <summary>
      /// These flags are used for every repaint after a change to the list.
      /// </summary>
      private RepaintFlags repaintFlags;

      protected abstract object NewItem();

      protected RequiresAmbientCollection(bool supportPosition, RepaintFlags repaintFlags) :
         this((IAmbient)null, supportPosition, repaintFlags)
      {
      }

      protected RequiresAmbientCollection(IAmbient ambient, bool supportPosition, RepaintFlags repaintFlags)
      {
         this.ambient = ambient;
         this.repaintFlags = repaintFlags;
         this.items = new ArrayList();
         this.supportPosition = supportPosition;
      }

      #region IRequiresAmbient Members

      void IRequiresAmbient.SetAmbient(IAmbient ambient)
      {
         SetAmbient(ambient);
      }

      #endregion

      protected virtual void SetAmbient(IAmbient ambient)
      {
         this.ambient = ambient;
         foreach (object item in this)
         {
            // Each current item receives the new ambient. Items added later receive it in
            // PrepareItemBeforeAdding.
            AmbientUtils.SetAmbient(item, ambient);
         }
      }

      #region ICollection Members

      void ICollection.CopyTo(Array array, int index)
      {
         items.CopyTo(array, index);
      }

      bool ICollection.IsSynchronized
      {
         get { return items.IsSynchronized; }
      }

      object ICollection.SyncRoot
      {
         get { return items.SyncRoot; }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return items.GetEnumerator();
      }

      #endregion

      #region IDisposable Members

      void IDisposable.Dispose()
      {
         // Items that implement IDisposable are disposed. The list itself is left as it is.
         foreach (object item in items)
         {
            IDisposable disposable = item as IDisposable;
            if (disposable != null)
               disposable.Dispose();
         }
      }

      #endregion

      protected void Repaint()
      {
         // This overload casts the ambient to IAmbientDisplay, so the ambient must implement that
         // interface or the cast throws.
         if (ambient != null)
            ((IAmbientDisplay)ambient).Repaint();
      }

      protected void Repaint(RepaintFlags flags)
      {
         if (ambient != null)
            ambient.Repaint(flags);
      }

      /// <summary>
      /// With no ambient, items keep whatever ambient they already had. Subclasses can add steps
      /// here but should call this base version.
      /// </summary>
      protected virtual void PrepareItemBeforeAdding(object item, int index)
      {
         if (ambient != null)
            AmbientUtils.SetAmbient(item, ambient);

         if (supportPosition)
            SetItemIndex(item, index);
      }

      protected object this[int index]
      {
         get
         {
            return items[index];
         }
         set
         {
            // The slot is replaced first and the new item is prepared with its slot index. This
            // path makes no repaint.
            items[index] = value;
            PrepareItemBeforeAdding(value, index);
         }
      }

      protected IAmbient Ambient
      {
         get { return ambient; }
         set { ambient = value; }
      }

      private static void SetItemIndex(object item, int index)
      {
         IRequiresIndex requiresIndex = item as IRequiresIndex;
         if (requiresIndex != null)
            requiresIndex.SetIndex(index);
      }

      protected void Remove(object item)
      {
         int index = items.IndexOf(item);
         if (index >= 0)
            RemoveAt(index);
      }

      protected void Add(object item)
      {
         // Count is taken before the add, so the new item's index equals its future position. For
         // example, with 3 items the new one gets 3.
         PrepareItemBeforeAdding(item, Count);
         items.Add(item);
         Repaint(repaintFlags);
      }

      protected void AddRange(ICollection collection)
      {
         int index = Count;
         foreach (object item in collection)
         {
            // Indices continue from the old Count. For example, adding two items to three gives
            // them 3 and 4, and all of them are prepared before any is stored.
            PrepareItemBeforeAdding(item, index++);
         }

         items.AddRange(collection);
         Repaint(repaintFlags);
      }

      protected void Insert(int index, object item)
      {
         // The -1 here is temporary. When positions are tracked, the correct index is set below.
         PrepareItemBeforeAdding(item, -1);
         items.Insert(index, item);

         if (supportPosition)
         {
            // The items from the insert point onward are renumbered. For example, inserting N at 1
            // into [A,B] gives N 1 and B 2.
            for (int i = index; i < items.Count; i++)
               SetItemIndex(items[i], i);

            SetItemIndex(item, index);
         }

         Repaint(repaintFlags);
      }

      protected void CopyTo(object[] items, int index)
      {
         this.items.CopyTo(items, index);
      }

      protected void Sort(IComparer comparer)
      {
         items.Sort(comparer);
      }

      [Browsable(false)]
      public int Count
      {
         get { return items.Count; }
      }

      public virtual void Clear()
      {
         // No repaint is made before the list is empty. Removed items are not disposed.
         items.Clear();
         Repaint(repaintFlags);
      }

      public virtual void RemoveAt(int index)
      {
         items.RemoveAt(index);

         if (supportPosition)
         {
            // Every later item moves down one place. For example, removing slot 0 from [A,B,C]
            // makes B 0 and C 1.
            for (int i = index; i < items.Count; i++)
               SetItemIndex(items[i], i);
         }

         Repaint(repaintFlags);
      }

      public int IndexOf(object obj)
      {
         return items.IndexOf(obj);
      }

      public bool Contains(object item)
      {
         return items.Contains(item);
      }

      /// <summary>
      /// The debugger shows the collection's items as a flat array instead of the wrapper's fields.
      /// </summary>
      private class CollectionDebugView
      {
         [DebuggerBrowsable(DebuggerBrowsableState.Never)]
         private RequiresAmbientCollection collection;

         public CollectionDebugView(RequiresAmbientCollection collection)
         {
            this.collection = collection;
         }

         public object[] GetItems()
         {
            if (collection.items == null)
               return null;

            return collection.items.ToArray();
         }
      }
   }
}
