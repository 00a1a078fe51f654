/*
 * Holds an ordered list of conditional attribute rules and turns them into per-point attributes in
 * the chart's point attributes collection. Recalculate clears that collection, then for each point
 * and series UpdatePointAttributes picks the first matching rule, lets the chart's
 * OnConditionalAttributes handler change the choice, and stores the chosen rule or null. Add,
 * Insert, Remove and the other editing members repaint and recalculate; SuspendUpdate and
 * ResumeUpdate bracket batches during which nothing is recalculated. The class re-implements some
 * legend and ambient members of its base and adds a persisted ShowInLegend switch.
 */
using System;
using DravoTec.WinForms.Internal;
using System.Drawing.Design;
using System.Drawing;
using System.Collections.Generic;

namespace DravoTec.WinForms
{
	public class ConditionalAttributesCollection : PointAttributesAwareCollection, ILegendItemCollection, IRequiresAmbient, IPersistable
	{
		/// <summary>
		/// Set by the internal constructor and replaced by RefreshPointsReference with the chart's
		/// Points; it stays null when neither supplies one.
		/// </summary>
		private PointAttributesCollection m_pac;
		/// <summary>
		/// Nesting count from SuspendUpdate and ResumeUpdate; Active needs it to be exactly zero,
		/// so the calls must be balanced.
		/// </summary>
		private int m_suspendedUpdateLevel;
		private bool m_showInLegend = true;

        #region Creation
        public ConditionalAttributesCollection():
            this(null, null)
		{
		}
		
		/// <summary>
		/// The repaint flags are handed to the base; points may be null here and is filled in later
		/// when an ambient is set.
		/// </summary>
		internal ConditionalAttributesCollection( IAmbient ambient, PointAttributesCollection points ) : 
			base( ambient, RepaintFlags.Legend | RepaintFlags.Recalculate | RepaintFlags.Data | RepaintFlags.LayoutArea )
		{
			m_pac = points;
		}

        #endregion
        #region Persistence
        void IPersistable.Serialize(bool writing, IPersistBase pers)
		{
            Serialize( writing );
            // The legend switch is persisted after the base data, with true as its default.
            pers.Serialize( "ShowInLegend", ref m_showInLegend, true);
		}
        #endregion
        #region IRequiresAmbient Members

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            // Order matters: the ambient must be stored first, because RefreshPointsReference
            // reads it to find the chart's Points.
            base.SetAmbient(ambient);
            RefreshPointsReference();
        }

        #endregion
        protected override object NewItem()
		{
			return new ConditionalAttributes();
		}
        #region ILegendItemCollection Members

        /// <summary>
        /// Because the class lists ILegendItemCollection again, these explicit members replace the
        /// base collection's ShowInLegend, CountVisible and DrawLine for legend drawing.
        /// </summary>
        bool ILegendItemCollection.ShowInLegend
        {
            get { return m_showInLegend; }
        }

        int ILegendItemCollection.CountVisible()
        {
            // A collection hidden from the legend has zero entries; otherwise only rules with
            // non-empty labels are counted.
            if ( !((ILegendItemCollection)this).ShowInLegend )
                return 0;
            return ((ILabelCollection)this).CountNotEmpty;
        }

        #endregion

		#region Visuals

        bool ILegendItemCollection.DrawLine(PaintMarkBase pmb)
        {
            // A sample line is drawn only for gallery types that need a pen, and never in 3D.
            if ( ( pmb.m_attributesThis.typeProp & GalleryProp.NeedPen ) != 0 ) {
                return !pmb.IsFlag( AttributesFlags.Show3D );
            }
            return false;
        }
		#endregion
		#region Implementation
        private bool Active
        {
            // A suspended or empty collection is inactive, and Recalculate, Apply and
            // UpdatePointAttributes then do nothing.
            get { return m_suspendedUpdateLevel == 0 && Count > 0; }
        }
        private void FindMatchingAttributes( IData data, ConditionalAttributesEventArgs args )
		{
			int i = args.Series;
			int j = args.Point;
			int k = 0;
			// The first matching rule in collection order wins; if none matches, args.Attributes
			// is left unchanged.
			foreach ( ConditionalAttributes ca in this ) {
				if ( ca.Matches( data, i, j ) ) {
					args.Attributes = k;
					return;
				}
				k ++;
			}
		}
		internal void UpdatePointAttributes( IData data, int series, int point )
		{
			if ( Active ) {
				ConditionalAttributesEventArgs caea = new ConditionalAttributesEventArgs( series, point );
				this.FindMatchingAttributes( data, caea );
                ((Chart)Ambient).OnConditionalAttributes(caea);
				int i = caea.Attributes;
                series = caea.Series;
				// The event's point is translated through the data's GetPointIndex before m_pac is
				// indexed.
				point = data.GetPointIndex( caea.Point );
				// Any index outside the rules, such as one a handler sets, clears the point's
				// attributes. Example: with rules [A, B] and only B matching, i is 1 and the point
				// gets B.
				if ( i >= 0 && i < Count ) {
					m_pac[series, point] = (PointAttributes)this[i];
					} else {
					m_pac[series, point] = null;
				}	
			}
		}
		private void RepaintLayout()
		{
			Repaint( RepaintFlags.Data | RepaintFlags.LayoutArea );
		}
		#endregion
		#region Public members
		public ConditionalAttributes this[int index]
		{
			get {return (ConditionalAttributes) base[index];}
		}
        public bool ShowInLegend
        {
            get { return m_showInLegend; }
            set 
            { 
                m_showInLegend = value;
                RepaintLayout();
            }
        }
		/// <summary>
		/// Rebuilds every point's attributes from the rules. This only happens when the collection
		/// is active and chart data exists, and the loop covers every series for each point.
		/// </summary>
		// Applies the rules that hold whatever the point: those for all series whose condition
		// matches any value (the lowest, zero and the highest). Rules that depend on a point's
		// value reach it through the point attributes Recalculate stores.
		internal void Apply(AttributesBase attributes)
		{
			if ( !Active )
				return;
			foreach ( ConditionalAttributes rule in this ) {
				Condition condition = rule.Condition;
				// Example: a rule for all series whose condition is value > 0 fails at
				// -double.MaxValue and is skipped.
				if ( rule.Series == -1 && condition.Active
					&& condition.Evaluate( -double.MaxValue ) && condition.Evaluate( 0 ) && condition.Evaluate( double.MaxValue ) )
					rule.Apply( attributes );
			}
		}

		public void Recalculate()
		{
			if ( Active && Ambient != null ) {
				if ( Ambient.ScaleInfo.m_data != null ) {
					// Cleared first so that assignments from rules that no longer match or exist
					// do not survive; points with no match end up null.
					m_pac.Clear();
					IData d = Ambient.ScaleInfo.m_data;
					int sc = d.Series;
					int pc = d.Points;
					// Points form the outer loop and series the inner one: with 2 points and 3
					// series the calls go (series 0, point 0), (1, 0), (2, 0), (0, 1) and so on,
					// six in all.
					for ( int i = 0; i < pc; i ++ ) {
						for ( int j = 0; j < sc; j ++ ) {
                            this.UpdatePointAttributes( d, j, i );
						}
					}
					// The layout is repainted only when the rules appear in the legend; the data
					// repaint always follows.
					if ( m_showInLegend )
						RepaintLayout();
					Repaint( RepaintFlags.Data );
				}
			}
		}
		internal void RefreshPointsReference()
		{
			if ( Ambient == null )
				return;
			// Ambient must be a Chart; its Points become the target for later writes.
			m_pac = ((Chart)Ambient).Points;
		}
		public void SuspendUpdate()
		{
			m_suspendedUpdateLevel ++;
		}
		public void ResumeUpdate()
		{
			// Only lowers the level and recalculates nothing, so a caller who batched changes must
			// call Recalculate once the level is back to zero.
			m_suspendedUpdateLevel --;
		}

		public override void Clear()
		{
            base.Clear();
			Repaint ( RepaintFlags.Adornments );
			// No Recalculate here: with no rules the collection is inactive, so the point
			// attributes are cleared directly.
			if ( m_pac != null )
				m_pac.Clear();
		}

		public override void RemoveAt( int index )
		{
			base.RemoveAt( index );
			Repaint ( RepaintFlags.Adornments );
			// With rules left, Recalculate clears and rebuilds m_pac; with none it would return
			// early, so m_pac is cleared here instead.
			if ( Count > 0 ) {
				Recalculate();
			} else if ( m_pac != null ) {
				m_pac.Clear();
			}

		}

		public void Remove( ConditionalAttributes item )
		{
			base.Remove( item );
			Repaint ( RepaintFlags.Adornments );
			if ( Count > 0 ) {
				Recalculate();
			} else if ( m_pac != null ) {
				m_pac.Clear();
			}
		}

		public void AddRange( ConditionalAttributes[] items )
		{
			base.AddRange( items );
			Repaint ( RepaintFlags.Adornments );
            // While updates are suspended, this Recalculate does nothing.
            Recalculate();
		}

		public void Add( ConditionalAttributes item )
		{
			base.Add( item );
			Repaint ( RepaintFlags.Adornments );
	        Recalculate();
		}

		public void Insert ( int index, ConditionalAttributes item )
		{
			base.Insert (index, item);
			Repaint ( RepaintFlags.Adornments );
            Recalculate();
		}

		public void CopyTo( ConditionalAttributes[] items, int index )
		{
			base.CopyTo( items, index );
		}
		#endregion
    }
}
