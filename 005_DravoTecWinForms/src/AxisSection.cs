/*
 * An AxisSection is a coloured band on an axis between the values From and To, with optional text,
 * a font style and a visibility flag. It saves and loads its state through IPersistable, writing
 * scale, font and colour fields only when the matching FileContents flags are set. When the
 * section is painted, it records the axis as its fallback UI object. Menus, commands and strings
 * that the section does not handle itself are then passed to that axis. The owning collection
 * gives the section its index and its collection through interface calls, and the Text setter uses
 * both to keep the collection's text in step. For highlighting, the section chooses a resolver and
 * reads its own highlight states from the painter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
   /// <include file='FX.xml' path='FX/AxisSection/class[5]/*' />
   /// <include file='FX.xml' path='FX/Axis/class[1]/*' />
   ///	<exclude file='Enumerables.xml' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.AUTO"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.COMPUTED"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.DATETIME"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.TEXT"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.NUMERIC"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.NONE"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.COPY"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.INHERIT"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.STACK"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.VALUES"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.XVALUES"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.TOP"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.FRONT"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.OPEN"]' />
   ///	<exclude file='FX.xml' path='FX/SType/enum[@Name="SType.CHILD"]' />
   public class AxisSection :
      AxisSectionBase,
      IPersistable, IRequiresAmbient, IUIObject, IHighlightObject, IRequiresIndex, ICollectionOwner, ILegendBoxItem
   {
      /// <summary>
      /// This is set through ICollectionOwner. The Text setter uses it to push the new text to the
      /// collection at this section's index.
      /// </summary>
      private AttributesCollectionBase sectionCollection;
      private FontStyle			fontStyle;
      /// <summary>
      /// The range starts unbounded at both ends, negative infinity to positive infinity.
      /// </summary>
      private double				from;
      private double			   to;
      private AmbientColor		backColor;
      private int				series;
      private int				point;
      /// <summary>
      /// This is only assigned in PaintSection or through FallBackUIObject. Until one of those
      /// runs, it is null.
      /// </summary>
      private IUIObject     fallbackUIObject;
      /// <summary>
      /// This is the position in the owning collection, set through IRequiresIndex. It must be
      /// current for Text updates and editor keys to point at this section.
      /// </summary>
      private int          index;
      private bool         visible = true;
      private string       text;
      private Axis         axis;
      /// <summary>
      /// When this is set, highlighting compares axis values instead of matching the section's
      /// range.
      /// </summary>
      internal bool        highlightLocked;

      /// <include file='FX.xml' path='FX/Axis/AxisSection/constructor[@type="default"]/*' />
      public AxisSection() : base(null)
      {
         fontStyle = FontStyle.Regular;
         from = double.NegativeInfinity;
         to = double.PositiveInfinity;
         // Both series and point start at -3. Nothing in this class reads them.
         this.series = this.point = -3;

         // The back colour stays ambient until it is set explicitly.
         backColor = new AmbientColor(ElementColor.AxisBack);

      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/constructor[@type="double,double,Color"]/*' />
      public AxisSection(double from, double to, Color backColor) : this()
      {
         this.from = from;
         this.to = to;
         // The colour is written into the ambient colour, so ShouldSerializeBackColor then reports
         // true.
         this.backColor.Set(backColor);
      }

      #region IPersistable Members

      void IPersistable.Serialize(bool isWriting, IPersistBase pb)
      {
         FileContents fileContents = (FileContents)pb.FileContents;

         // The base section data is serialized first. Visible and Text are then written whatever
         // the FileContents flags say.
         SerializeSectionBase(pb);

         pb.Serialize("Visible",    ref visible, true);
         pb.Serialize("Text",       ref text);

         // From and To are written only when the Scale flag is set. Each call passes a default
         // value matching the constructor's defaults.
         if ((fileContents & FileContents.Scale) != 0)
         {
            pb.Serialize("From", ref from, double.NegativeInfinity);
            pb.Serialize("To",   ref to,   double.PositiveInfinity);
         }
         if ((fileContents & FileContents.Fonts) != 0)
            fontStyle = (FontStyle)pb.Serialize("FontStyle", fontStyle, FontStyle.Regular);
         if ((fileContents & FileContents.ColorsAndStyles) != 0)
            backColor.Serialize("BackColor", pb);
      }

      #endregion

      #region IRequiresIndex Members

      void IRequiresIndex.SetIndex(int index)
      {
         this.index = index;
      }

      #endregion

      internal IUIObject FallBackUIObject
      {
         set { fallbackUIObject = value; }
      }

      #region ICollectionOwner Members

      void ICollectionOwner.SetCollection(AttributesCollectionBase collection)
      {
         sectionCollection = collection;
      }

      #endregion

      #region IHitTestElement Members

      HitType IHitTestElement.HitType
      {
         get { return HitType.AxisItemText; }
      }

      object IHitTestElement.ContextData
      {
         get { return axis.LastHitValue; }
      }

      #endregion

      #region IUIObject Members

      /// <summary>
      /// The fallback's menu result is ignored. The call only lets the axis prepare its commands
      /// before the grid check state is set from the major grid.
      /// </summary>
      int IUIObject.GetCommandMenu()
      {
         fallbackUIObject.GetCommandMenu();

         Ambient.GetCommand(CommandId.AxisGrid).Checked = Grids.Major.Visible;

         return (int)(CommandAvailability.AxesRoutines);
      }

      void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool repaintChart)
      {
         // Defaults are applied first. Only if the event should still continue is it handed to the
         // axis, with bContinue cleared before the handoff.
         ApplyDefaults(sender, e);
         if (e.bContinue && fallbackUIObject != null)
         {
            e.bContinue = false;
            fallbackUIObject.OnCommandEvent(sender, e, ref repaintChart);
         }
      }

      string IUIObject.GetString(UIString strId)
      {
         switch (strId)
         {
            case UIString.Name:
               return ToString();
            case UIString.EditorKeys:
               string s = fallbackUIObject.GetString(UIString.EditorKeys);
               // The key string is 'S', then the index, then the fallback's keys. For example,
               // index 2 with fallback keys k gives "S,2,k".
               return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", 'S', index, s);
            default:
               return fallbackUIObject.GetString(strId);
         }
      }

      bool IUIObject.MouseTrack(int mx, int my)
      {
         return false;
      }

      #endregion

      #region IHighlightObject Members

      /// <summary>
      /// Check if the object is highlighted
      /// </summary>
      /// <param name="theChart">The current Chart</param>
      /// <param name="value">The value this Element is assigned for Highlight purpose</param>
      /// <param name="e">Container for additional information</param>
      /// <returns>Always true, after the resolver for this section has been set</returns>
      /// <exclude />
      bool IHighlightObject.IsHighlight(Chart theChart, object value, HighlightEventArgs e)
      {
         // When locked, the highlight value must be a boxed double, because it is unboxed straight
         // into the axis value comparison.
         if (highlightLocked && axis != null)
         {
            e.Resolver = new AxisValueResolver(theChart, axis, (double)value, HighlightCondition.GreaterThan, true);
         }
         else
         {
            e.Resolver = new AxisSectionResolver(theChart, axis, this);
         }

         // Immediate mode is added to the existing mode flags without clearing them. The method
         // reports a highlight every time.
         e.Mode |= HighlightModes.Immediate;
         return true;
      }

      #endregion

		/// <summary>
		/// Both states come from one test object built from the axis and this section. When the
		/// painter has no highlight, both are set to Normal and the method returns false.
		/// </summary>
		internal bool GetHighlightStates(MarkPainter p, out HighlightState backColor, out HighlightState textBackColor)
		{
         if (p.HasHighlight())
         {
            AxisSectionTest test = new AxisSectionTest(axis, this);

				backColor = p.m_highlightManager.GetState(HighlightType.AxisSection, test);
				textBackColor = p.m_highlightManager.GetState(HighlightType.AxisSectionText, test);
            return true;
			}
			backColor = textBackColor = HighlightState.Normal;
			return false;
		}

		internal void PaintSection(MarkPainter hdc, Axis axis, HighlightState backColorState)
		{
			Color sectionColor = BackColor;
         // Invisible or transparent sections draw nothing and leave CurrentObject and the fallback
         // unchanged.
         if (!visible || sectionColor == Color.Transparent) return;

         object lastCurrentObject = null;
         hdc.m_gx.CurrentObject = this;
         // The axis being painted becomes the fallback, so later UI calls go to the axis that
         // painted this section most recently.
         this.fallbackUIObject = axis as IUIObject;

			// Monochrome mode replaces the colour with light gray before the highlight state
			// changes it.
			if (hdc.IsStyle(ChartStyles.Monochrome))
				sectionColor = Color.LightGray;
			sectionColor = hdc.ResolveColor(sectionColor, backColorState);

			// The brush is disposed once the band between From and To has been filled.
			using (Brush brush = new SolidBrush(sectionColor))
				hdc.FillGridBand(brush, sectionColor, from, to, axis);

         // lastCurrentObject is always null, so CurrentObject ends up null and is not returned to
         // an earlier value.
         hdc.m_gx.CurrentObject = lastCurrentObject;
		}

      /// <summary>
      /// Converts to string
      /// </summary>
      /// <returns>The section text, or its range when no text is set</returns>
      public override string ToString()
      {
         // With no text, the section shows its range. For example, 1 to 5 gives "From 1 To 5" in
         // the current culture.
         if (String.IsNullOrEmpty(text))
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "From {0} To {1}", from, to);
         else
            return text;
      }

      /// <summary>
      /// The axis to which this section belongs
      /// </summary>
      [
      Browsable(false),
      DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
      EditorBrowsable(EditorBrowsableState.Never)
      ]
      public Axis Axis
      {
         get { return axis; }
         internal set { axis = value; }
      }


      /// <include file='FX.xml' path='FX/Axis/AxisSection/From/*' />
      [
      DefaultValue(double.NegativeInfinity),
      NotifyParentProperty(true),
      EldevexDescription("AxisSection.From")
      ]
      public double From
      {
         get 
         { 
            return from; 
         }
         set 
         { 
            from = value;
            Repaint();
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/To/*' />
      [
      DefaultValue(double.PositiveInfinity),
      NotifyParentProperty(true),
      EldevexDescription("AxisSection.To")
      ]
      public double To
      {
         get 
         { 
            return to; 
         }
         set 
         { 
            to = value;
            Repaint();
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/FontStyle/*' />
      [
      DefaultValue(FontStyle.Regular),
      NotifyParentProperty(true),
      EldevexDescription("AxisSection.FontStyle")
      ]
      public FontStyle FontStyle
      {
         get 
         { 
            return fontStyle; 
         }
         set 
         { 
            fontStyle = value;
            Repaint();
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/BackColor/*' />
      [
      EldevexDescription("AxisSection.BackColor")
      ]
      public Color BackColor
      {
         get
         {
            // An explicit colour or the ambient's axis back colour is resolved on each read.
            return backColor.Get(Ambient);
         }
         set
         {
            backColor.Set(value);
            Repaint();
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/Visible/*' />
      [
      DefaultValue(true),
      NotifyParentProperty(true),
      EldevexDescription("AxisSection.Visible")
      ]
      public bool Visible
      {
         get
         {
            return visible;
         }
         set
         {
            visible = value;
            Repaint();
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/Text/*' />
      [
      NotifyParentProperty(true),
      EldevexDescription("AxisSection.Text")
      ]
      public string Text
      {
         get 
         { 
            return text; 
         }
         set 
         { 
            text = value;
            // The collection's copy of the text is updated only after the section has been
            // attached to a collection.
            if (sectionCollection != null)
               sectionCollection.UpdateText(index, this.text);

            Repaint();
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/Series/*' />
      [
      DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
      Browsable(false)
      ]
      public int Series
      {
         get 
         { 
            return series; 
         }
         set
         {
            series = value;
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/Point/*' />
      [
      DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
      Browsable(false)
      ]
      public int Point
      {
         get 
         { 
            return point; 
         }
         set
         {
            point = value;
         }
      }

      /// <include file='FX.xml' path='FX/Axis/AxisSection/ShouldSerializeBackColor/*' />
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ShouldSerializeBackColor()
      {
         // The colour is saved only when it was set explicitly and not inherited from the ambient.
         return !backColor.IsFromAmbient;
      }
   }
}
