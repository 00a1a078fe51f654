/*
 * Two typed axis collections, one for X axes and one for Y axes, sit on top of AxisCollection.
 * Each one supplies the concrete axis type for new items and for the main axis, and casts the base
 * indexer to that type. Each one also keeps the axis at position 0 in place: an insert aimed at
 * index 0 is moved to index 1, and removing the axis whose Index is 0 does nothing. The Y
 * collection also holds a Pane and gives it to each axis when the collection is built, when an
 * axis is added and when the ambient is reset.
 */
using System;
using System.Drawing.Drawing2D;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
   /// <include file='FX.xml' path='FX/Axis/AxisXCollection/class/*' />
   public sealed class AxisXCollection : AxisCollection
   {
      internal AxisXCollection(IAmbient ambient) :
         base(ambient)
      {
      }

      /// <include file='FX.xml' path='FX/AxisXCollection/this/get/*' />
      /// <include file='FX.xml' path='FX/AxisXCollection/this/set/*' />
      public new AxisX this[int index]
      {
         get
         {
            // The cast throws InvalidCastException if the slot holds something that is not an
            // AxisX.
            return (AxisX)base[index];
         }
         set
         {
            // Replacement goes through ReplaceAxis and not through a plain slot assignment.
            ReplaceAxis(index, value);
         }
      }


      #region AxisCollection Members
	

      protected override object NewItem()
      {
         return new AxisX();
      }

      protected override Axis NewMainAxis()
      {
         return new AxisX(true);
      }
	#endregion

      /// <summary>
      /// Every axis is resampled with the same old scale info, graphics and size, and with both
      /// offsets at zero.
      /// </summary>
      internal void DrawAxes(ScaleInfoBase siOld, IGraphicsEx gx, int width, int height)
      {
         foreach (Axis axis in this)
         {
            axis.ReSample(siOld, gx, width, height, 0, 0);
         }
      }
      /// <include file='FX.xml' path='FX/AxisXCollection/AddRange/*' />
      public void AddRange(AxisX[] items)
      {
         // Each axis goes through Add one at a time, so each one gets the base collection's
         // per-item handling.
         foreach (AxisX axisX in items)
         {
            Add(axisX);
         }
      }

      /// <include file='FX.xml' path='FX/AxisXCollection/Add/*' />
      public void Add(AxisX item)
      {
         base.Add(item);
      }

      /// <include file='FX.xml' path='FX/AxisXCollection/Insert/*' />
      public void Insert(int index, AxisX item)
      {
         // Index 0 is held by the main axis, so a request for 0 is moved to 1. For example,
         // Insert(0, a) places a second.
         if (index == 0) index = 1;
		base.Insert(index, item);
         // The repaint runs after the insert has finished.
         Repaint();
      }

      /// <include file='FX.xml' path='FX/AxisXCollection/CopyTo/*' />
      public void CopyTo(AxisX[] items, int item)
      {
         base.CopyTo(items, item);
      }


      /// <include file='FX.xml' path='FX/AxisXCollection/Remove/*' />
      public void Remove(AxisX item)
		{
         // The main axis is never removed. The call returns quietly and raises no error.
         if (item.Index == 0) return;   // skip main axis
         base.Remove(item);
      }
   }

   /// <include file='FX.xml' path='FX/Axis/AxisYCollection/class/*' />
   public sealed class AxisYCollection : AxisCollection, IRequiresAmbient
   {
      /// <summary>
      /// This pane is given to every Y axis. It stays fixed for the life of the collection.
      /// </summary>
      private Pane pane;

      internal AxisYCollection(IAmbient ambient, Pane pane) : 
         base(ambient)
      {
         this.pane = pane;		
         // This gives the pane to any axes that already exist once the base constructor has run.
         foreach(AxisY axisY in this) 
         {
            axisY.SetPane(this.pane);
         }
		}

      #region IRequiresAmbient Members

      void IRequiresAmbient.SetAmbient(IAmbient ambient)
      {
         // The ambient is updated first, and then the pane is given again to every axis.
         base.SetAmbient(ambient);
         foreach (AxisY axisY in this)
         {
		      axisY.SetPane(this.pane);
	      }
      }

      #endregion

      
      /// <include file='FX.xml' path='FX/AxisYCollection/this/get/*' />
      /// <include file='FX.xml' path='FX/AxisYCollection/this/set/*' />
      public new AxisY this[int index]
      {
         get
         {
            return (AxisY)base[index];
         }
         set
         {
            ReplaceAxis(index, value);
         }
      }


		#region AxisCollection members
		protected override object NewItem()
		{
			return new AxisY();
		}

		protected override Axis NewMainAxis()
		{
			return new AxisY(true);
		}

		/// <summary>
		/// The pane is set before the base step, which handles the ambient and the index.
		/// </summary>
		protected override void PrepareItemBeforeAdding(object item, int index)
		{
			((AxisY)item).SetPane(pane);

         base.PrepareItemBeforeAdding(item, index);
		}
		#endregion

	

      /// <include file='FX.xml' path='FX/AxisYCollection/AddRange/*' />
      public void AddRange(AxisY[] items)
      {
         foreach (AxisY axis in items)
         {
            Add(axis);
         }
      }

      /// <include file='FX.xml' path='FX/AxisYCollection/Add/*' />
      public void Add(AxisY item)
      {
         base.Add(item);
      }

      /// <include file='FX.xml' path='FX/AxisYCollection/Insert/*' />
      public void Insert(int index, AxisY item)
      {
         // This follows the same rule as the X collection. Unlike AxisXCollection.Insert, it makes
         // no extra Repaint call after inserting.
         if (index == 0) index = 1;
         base.Insert(index, item);
      }

      /// <include file='FX.xml' path='FX/AxisYCollection/CopyTo/*' />
      public void CopyTo(AxisY[] items, int item)
      {
         base.CopyTo(items, item);
      }

      /// <include file='FX.xml' path='FX/AxisYCollection/Remove/*' />
      public void Remove(AxisY item)
      {
         if (item.Index == 0) return;  // skip main axis
         base.Remove(item);
      }

	
   }
}
