/*
 * Holds the chart-wide attribute values in one AttributesBase record, persists them, and drives
 * changes of chart type ("gallery") for the whole chart or for a run of series. A gallery change
 * goes from the Gallery setter through SetAttribute to ApplyGalleryChange. SetAttribute may ask
 * for confirmation in design mode and clears per-series overrides. ApplyGalleryChange finds or
 * creates the gallery type object, checks series counts, assigns the gallery and requests a
 * repaint. Gallery type objects are cached per built-in gallery, and a counter lets internal
 * reactivation bypass the prompt and override removal. The constructor must call
 * InitializeAttributes before AttachChart.
 */
namespace DravoTec.WinForms {
	using System;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.Galleries;


	/// <summary>
	/// Contains the global <see cref="DravoTec.WinForms.Internal.AttributesFlags"/> settings.
	/// </summary>
	public sealed class GlobalAttributes : SeriesAttributes, IDisposable, IPersistable {
		/// <summary>
		/// Backing record for every global value; InitializeAttributes points its source back at
		/// this object.
		/// </summary>
		private AttributesBase attr = null;
		/// <summary>
		/// Single SeriesAttributes instance handed out by GetSeriesAttributes; each call retargets
		/// it, so two results cannot be held at once.
		/// </summary>
		SeriesAttributes clone = null;
		private Chart ch = null;
		/// <summary>
		/// Cache of gallery type objects indexed by built-in gallery value minus one; allocated
		/// with 20 slots on first store and persisted as "GalleryArray".
		/// </summary>
		IGalleryType [] galleries = null;
		/// <summary>
		/// Nesting counter: while it is nonzero, SetAttribute stores values without the design-time
		/// prompt and without removing series overrides.
		/// </summary>
		int galHelper = 0;
		bool warnGalleryChange = true;
		/// <summary>
		/// Null until the PointLabelOrganizer getter creates it or Serialize reads one.
		/// </summary>
		private PointLabelOrganizer organizer;

		internal GlobalAttributes(Chart ch) :
			base (ch, -1) {
			// AttachChart writes the axes into attr, so attr must already exist.
			InitializeAttributes(ch);
			AttachChart(ch);
		}


		/// <summary>
		/// Replaces attr and clone outright, discarding earlier values; gallery starts as None,
		/// whereas persistence and ShouldSerializeGallery treat Lines as the default.
		/// </summary>
		internal void InitializeAttributes(IAmbient ambient) {
			this.attr = new DravoTec.WinForms.Internal.AttributesBase();
			this.attr.source = this;
			this.clone = new SeriesAttributes(ambient, -1);
			this.attr.markerFont = new Font("Wingdings", 8);
			this.attr.pointLabels.borderWidth = 1;
			this.attr.link = new Link(this, (ILinkHost)Ambient, Ambient.HasEvent);
			this.attr.gallery = Gallery.None;
			this.warnGalleryChange = true;
		}

		internal void AttachChart(Chart ch) {
			this.ch = ch;
			this.attr.axisX = this.ch.AxisX;
			this.attr.axisY = this.ch.AxisY;
			AmbientUtils.SetAmbient(this.organizer, ch);
		}


		/// <summary>
		/// Defines all the attributes for a given global series.
		/// <see cref="DravoTec.WinForms.Internal.AttributesBase"/>.
		/// </summary>
		internal AttributesBase Attributes {
			get {
				return this.attr;
			}
		}

		// IDisposable:
		void IDisposable.Dispose() {
			// The clone is a separate SeriesAttributes and is disposed on its own; the cached
			// gallery types are only dropped, not disposed.
			base.Dispose();
			if (this.clone != null) {
				((IDisposable)this.clone).Dispose();
			}
			AdornmentRenderer.Dispose(ref this.attr.pointLabels.font, false);
			AdornmentRenderer.Dispose(ref this.attr.markerFont, true);
			this.galleries = null;
		}

		// IPersistable implementation:
		void IPersistable.Serialize(bool afterDeserialization, IPersistBase store) {
			// Each store call is given the current value and a default, and the result is assigned
			// back into the field.
			FileContents contents = (FileContents)store.FileContents;
			if ((contents & FileContents.ColorsAndStyles) != 0) {
				// Without ReadToMemory the flag word, multi mask, border and line go through as
				// whole blocks; with it they are split into named elements and single flag bits.
				if ((store.Flags & PersFlags.ReadToMemory) == 0) {
					this.attr.flags = (AttributesFlags)store.Serialize(null, this.attr.flags, AttributesFlags.None);
					// The multi mask is only handled when series or per-point attributes are part
					// of the contents.
					if ((contents & (FileContents.SeriesAttributes | FileContents.PerPointAttributes)) != 0)
						this.attr.multiMask = (MultiFlag)store.Serialize(null, this.attr.multiMask, (MultiFlag)0);
					this.attr.border.Serialize(afterDeserialization, store);
					this.attr.borderEffect = (BorderEffect)store.Serialize(null, this.attr.borderEffect, BorderEffect.Dark);
					this.attr.line.Serialize(afterDeserialization, store);
				} else {
					// Flag bits are gathered in a local word, each SerializeFlag returning the
					// updated word, and written back to attr only after the Border and Line
					// elements.
					uint flags = (uint)this.attr.flags;
					flags = AdornmentRenderer.SerializeFlag(store, "Horizontal", flags, 512u, false, true);
					flags = AdornmentRenderer.SerializeFlag(store, "MultipleColors", flags, 65536u, false, true);
					// When OpenElement returns false the element's values stay untouched and
					// CloseElement is not called; every CloseElement pairs with a successful
					// OpenElement.
					if (store.OpenElement("Border")) {
						store.Serialize("Width", ref this.attr.border.width, (short)1);
						store.Serialize("Color", ref this.attr.border.color);
						this.attr.border.dashStyle = (DashStyle)store.Serialize("Style", this.attr.border.dashStyle, DashStyle.Solid);
						this.attr.borderEffect = (BorderEffect)store.Serialize("Effect", this.attr.borderEffect, BorderEffect.Dark);
						flags = AdornmentRenderer.SerializeFlag(store, "Visible", flags, 67108864u, true, false);
						flags = AdornmentRenderer.SerializeFlag(store, "UseForLines", flags, 1u, false, true);
						flags = AdornmentRenderer.SerializeFlag(store, "BetweenSegments", flags, 33554432u, false, true);
						store.CloseElement();
					}
					if (store.OpenElement("Line")) {
						store.Serialize("Width", ref this.attr.line.width, (short)2);
						this.attr.line.dashStyle = (DashStyle)store.Serialize("Style", this.attr.line.dashStyle, DashStyle.Solid);
						this.attr.line.startCap = (LineCap)store.Serialize("StartCap", this.attr.line.startCap, LineCap.Flat);
						this.attr.line.endCap = (LineCap)store.Serialize("EndCap", this.attr.line.endCap, LineCap.Flat);
						store.CloseElement();
					}
					this.attr.flags = (AttributesFlags)flags;
				}
				store.Serialize("Color", ref this.attr.color);
				this.attr.fillMode = (FillMode)store.Serialize("FillMode", this.attr.fillMode, FillMode.Solid);
			}
			// Point labels are handled whatever the contents flags say.
			if (store.OpenElement("PointLabels")) {
				this.attr.pointLabels.Serialize(afterDeserialization, store);
				store.CloseElement();
			}
			if ((contents & FileContents.General) != 0) {
				this.galleries = (IGalleryType[])store.Serialize("GalleryArray", this.galleries, null, ObjFlags.ContainsObject | ObjFlags.RequestActivation);
				store.Serialize("Volume", ref this.attr.volume, (short)75);
				store.Serialize("MarkerSize", ref this.attr.markerSize, (short)3);
				this.attr.markerShape = (MarkerShape)store.Serialize("MarkerShape", this.attr.markerShape, MarkerShape.Marble);
				this.attr.barShape = (BarShape)store.Serialize("BarShape", this.attr.barShape, BarShape.Rectangle);
				store.Serialize("Picture", ref this.attr.image);
				this.attr.link = Link.ReadLink(store, this.attr.link);
				this.attr.stacked = (Stacked)store.Serialize("Stacked", this.attr.stacked, Stacked.No);
				store.Serialize("MarkerStep", ref this.attr.markerStep, (short)1);
				// The gallery is read into a local and applied through ActivateGalleryEntry below,
				// not written straight into attr.
				Gallery gallery = (Gallery)store.Serialize("Gallery", this.attr.gallery, Gallery.Lines);
				this.organizer = (PointLabelOrganizer)store.Serialize("PointLabelOrganizer", this.organizer, "PointLabelOrganizer", ObjFlags.None);
				IGalleryType galleryType = null;
				// Values above 20 are extension galleries, the same cutoff used by
				// ApplyGalleryChange and ShouldSerializeGallery. Their index and type object are
				// stored separately, and only in the non-ReadToMemory form; otherwise the type
				// already in attr is used.
				if ((int)gallery > 20) {
					if ((store.Flags & PersFlags.ReadToMemory) == 0) {
						store.Serialize("GalleryIndex", ref this.attr.galleryIndex, 0);
						this.attr.galleryType = (IGalleryType)store.Serialize("GalleryAttributes", this.attr.galleryType, null, ObjFlags.DontCreateNew);
					}
					galleryType = this.attr.galleryType;
				}
				// Activation runs with galHelper raised, so SetAttribute neither prompts nor
				// strips overrides. Passing true to ActivateGalleryEntry skips its Activate calls.
				if (!afterDeserialization) {
					this.galHelper++;
					this.ActivateGalleryEntry(gallery, (int)gallery, galleryType, galleryType as IGalleryTypeEx, true);
					AmbientUtils.SetAmbient(this.attr.galleryType, Ambient);
					this.galHelper--;
					// Every cached type gets the ambient too; the active one is skipped because it
					// was set just above. A null array ends the loop at once.
					IGalleryType [] galleries = this.galleries;
					for (int i = 0; galleries != null && i < galleries.Length; i++) {
						IGalleryType type = galleries[i];
						if (type != this.attr.galleryType)
							AmbientUtils.SetAmbient(type, Ambient);
					}
				}
			}
		}

		internal MultiFlag MultiMask {
			get {
				return this.attr.multiMask;
			}
			set {
				this.attr.multiMask = value;
			}
		}

		/// <summary>
		/// With fallback the value is resolved through ResolveAttribute for series and point -1;
		/// without it, only this object's own stored value is returned.
		/// </summary>
		protected internal override object GetAttribute(AttributeCode attributeCode, bool fallback) {
			if (fallback)
				return this.ResolveAttribute(attributeCode, -1, -1, this);
			else
				return this.attr.GetAttribute(attributeCode);
		}

		protected internal override bool SetAttribute(AttributeCode attributeCode, object attributeValue) {
			// While galHelper is nonzero or the chart is loading designer output, the value is
			// stored and true returned with no prompt and no override removal.
			if (this.galHelper == 0 && !this.ch.IsInitializingFromDesignerOutput) {
				// The prompt appears only in design mode, with warnings on, when some series
				// already overrides this attribute. Any answer but Yes returns false and leaves
				// attr unchanged.
				if (Ambient.DesignMode && this.warnGalleryChange && this.HasMultiFlag(AttributesBase.AttributeCodeToMultiFlag(attributeCode))) {
					string caption = Ambient.GetStringFromTable("Warning");
					string message = String.Format(Ambient.Culture, Ambient.GetStringFromTable("ChangeGlobalProp"), attributeCode);
					if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, this.ch.GetMessageBoxOptions()) != DialogResult.Yes)
						return false;
				}
				// The chart reports success only when no series, point or conditional attributes
				// are left, so no series differs any more and the whole multi mask is cleared.
				if (this.ch.RemoveAttribute(attributeCode))
					this.MultiMask = 0;
			}
			this.attr.SetAttribute(attributeCode, attributeValue);
			return true;
		}

		/// <summary>
		/// The first Activate call reaches the extended type current before Set and the second the
		/// one current after Update. Both are skipped when afterDeserialization is true.
		/// </summary>
		internal void ActivateGalleryEntry(Gallery gallery, int n, IGalleryType type, IGalleryTypeEx typeEx, bool afterDeserialization) {
			if (!afterDeserialization && this.GalleryTypeEx != null)
				this.GalleryTypeEx.Activate(n, false, -1, this.ch);
			this.Set(gallery, n, type, typeEx);
			this.Update();
			if (!afterDeserialization && this.GalleryTypeEx != null)
				this.GalleryTypeEx.Activate(n, true, -1, this.ch);
		}

		// set the type of a given gallery
		internal void StoreGalleryType(Gallery gallery, IGalleryType type, bool afterDeserialization) {
			// Only built-in galleries 1 to 20 fit the 20 slots; the gallery value minus one is the
			// slot.
			if (this.galleries == null)
				this.galleries = new IGalleryType[20];
			AmbientUtils.SetAmbient(type, Ambient);
			this.galleries[(int)gallery - 1] = type;
			// With afterDeserialization the stored type also becomes the active one at once.
			if (afterDeserialization) {
				this.Set(gallery, (int)gallery, type, type as IGalleryTypeEx);
				this.Update();
			}
		}

		/// <summary>
		/// Mirrors the base's current gallery state into attr so readers of attr see the active
		/// type, index and properties.
		/// </summary>
		void Update() {
			this.attr.galleryType = GalleryType;
			this.attr.galleryTypeEx = GalleryTypeEx;
			this.attr.galleryIndex = (int)this.Gallery;
			this.attr.typeProp = TypeProp;
		}

		/// <summary>
		/// Lookup order: the active type if the gallery is unchanged, then the cache, then a new
		/// instance that is cached but not activated. Several galleries share a class (Step uses
		/// Line, Cube and Gantt use Bar, Doughnut uses Pie), and unknown values fall back to Bar.
		/// </summary>
		internal void CreateGalleryType(Gallery gallery, out IGalleryType galleryType, out IGalleryTypeEx galleryTypeEx) {
			galleryTypeEx = null;
			if (gallery == this.attr.gallery && GalleryType != null) {
				galleryType = GalleryType;
				galleryTypeEx = GalleryTypeEx;
				return;
			}
			if (this.galleries != null) {
				galleryType = this.GetGalleryType(gallery);
				if (galleryType != null) {
					galleryTypeEx = galleryType as IGalleryTypeEx;
					return;
				}
			}
			switch (gallery) {
				case Gallery.Lines:
					galleryType = new Galleries.Line();
					break;
				case Gallery.Step:
					galleryType = new Galleries.Line();
					break;
				case Gallery.Bar:
					galleryType = new Bar();
					break;
				case Gallery.Area:
					galleryType = new Area();
					break;
				case Gallery.Scatter:
					galleryType = new Scatter();
					break;
				case Gallery.Pie:
					galleryType = new Pie();
					break;
				case Gallery.Cube:
					galleryType = new Bar();
					break;
				case Gallery.Curve:
					galleryType = new Curve();
					break;
				case Gallery.Pareto:
					galleryType = new Pareto();
					break;
				case Gallery.Pyramid:
					galleryType = new Pyramid();
					break;
				case Gallery.Doughnut:
					galleryType = new Pie();
					break;
				case Gallery.Radar:
					galleryType = new Radar();
					break;
				case Gallery.HighLowClose:
					galleryType = new HighLow();
					break;
				case Gallery.OpenHighLowClose:
					galleryType = new HighLow();
					break;
				case Gallery.Candlestick:
					galleryType = new HighLow();
					break;
				case Gallery.Surface:
					galleryType = new Surface();
					break;
				case Gallery.Contour:
					galleryType = new Surface();
					break;
				case Gallery.Bubble:
					galleryType = new Bubble();
					break;
				case Gallery.Gantt:
					galleryType = new Bar();
					break;
				case Gallery.CurveArea:
					galleryType = new Curve();
					break;
				default:
					galleryType = new Bar();
					break;
			}
			this.StoreGalleryType(gallery, galleryType, false);
			galleryTypeEx = galleryType as IGalleryTypeEx;
		}

		/// <summary>
		/// Returns false with nothing changed when a check fails. With series -1 the whole chart
		/// changes; otherwise a group of series starting near attrSource's series changes.
		/// </summary>
		internal bool ApplyGalleryChange(SeriesAttributes attrSource, Gallery gallery, bool checkSeries) {
			int index;
			int numSeries;
			int totalSeries;
			int series;
			Gallery oldGal;
			IGalleryType oldType;
			IGalleryType newType = null;
			GalleryProp oldProp;
			GalleryProp newProp;
			IGalleryTypeEx typeEx = null;
			RepaintFlags repaint;

			// Designer output is applied without any series checks.
			if (this.ch.IsInitializingFromDesignerOutput)
				checkSeries = false;

			// Extension galleries get their type and index from the chart's extensions; for
			// built-in galleries the index equals the gallery value.
			if ((int)gallery > 20)
				newType = this.ch.Extensions.GetGalleryType((int)gallery, out index);
			else
				index = (int)gallery;
			// Stays 1 when checks are skipped, since totalSeries is then unused.
			totalSeries = 1;
			if (newType != null)
				typeEx = newType as IGalleryTypeEx;
			else
				this.CreateGalleryType(gallery, out newType, out typeEx);
			numSeries = newType.GetNumSeries((int)gallery);
			newProp = newType.GetProperties((int)gallery);
			series = attrSource.Series;

			if (checkSeries) {
				if (typeEx != null && !typeEx.CanActivate((int)attrSource.Gallery, series))
					return false;
				// A single series is checked against Data, a global change against RawData.
				if (series != -1)
					totalSeries = ((IDualData)this.ch).Data.Series;
				else
					totalSeries = ((IDualData)this.ch).RawData.Series;
				if (numSeries > totalSeries)
					return false;
				// A global change needs the total to be a whole number of groups: a 2-series type
				// on 5 series gives 5 % 2 = 1, so it returns false.
				if (series == -1 && totalSeries % numSeries != 0)
					return false;
				// The change falls back to global when the new type cannot be mixed, when it uses
				// all series while no extended type is active, or when the two types differ in
				// being circular.
				if ((newProp & GalleryProp.NoMulti) != 0
					|| (numSeries == totalSeries && this.GalleryTypeEx == null)
					|| (newProp & GalleryProp.Circular) != (this.TypeProp & GalleryProp.Circular))
					series = -1;
			}

			oldGal = attrSource.Gallery;
			oldType = attrSource.GalleryType;
			oldProp = oldType.GetProperties((int)oldGal);
			repaint = RepaintFlags.SetSeries | RepaintFlags.SetSeriesUsed | RepaintFlags.ResetLimits | RepaintFlags.ResetAxisUnits | RepaintFlags.ResetSeriesAppearanceLimit | RepaintFlags.ResetHorizontal | RepaintFlags.ResetPointLabels;

			// A global change clears checkSeries so the per-series block is skipped and
			// ResetGallery is added later; a switch into or out of circular or polar layout also
			// forces a full recalc.
			if (series == -1) {
				checkSeries = false;
				if ((oldProp & (GalleryProp.Circular | GalleryProp.Polar)) != (newProp & (GalleryProp.Circular | GalleryProp.Polar)))
					repaint |= RepaintFlags.Repaint | RepaintFlags.Recalc | RepaintFlags.ResetScale | RepaintFlags.ResetAxisMetrics | RepaintFlags.ResetLegend;
				this.ActivateGalleryEntry(gallery, index, newType, typeEx, false);
			}

			if (checkSeries) {
				int oldNumSeries = oldType.GetNumSeries((int)oldGal);
				// Walks back to the first series of the run still using the old gallery, at most
				// oldNumSeries-1 steps. Example: old group of 4, series 6, series 5 and 4 match
				// and 3 does not, so first is 4.
				int first = series;
				for (int i = 1; i < oldNumSeries && i <= series && this.ch.GetSeriesAttributes(series - i).Gallery == oldGal; i++)
					first--;
				if (first + numSeries > totalSeries)
					return false;
				// A smaller or equal new group is cut to the largest multiple that fits the old
				// one: old 4, new 3 gives 4 - 4 % 3 = 3. A larger new group needs every series in
				// its span to still use the old gallery.
				if (numSeries <= oldNumSeries) {
					numSeries = oldNumSeries - oldNumSeries % numSeries;
				} else {
					for (int i = 0; i < numSeries; i++) {
						if (this.ch.GetSeriesAttributes(first + i).Gallery != oldGal)
							return false;
					}
				}
				// The first numSeries series get the new gallery; the rest of the old group revert
				// to Lines with index 1 and no type.
				int current = first;
				int count;
				for (count = 0; count < numSeries; count++, current++)
					this.ch.GetSeriesAttributes(current).Set(gallery, index, newType, typeEx);
				for (; count < oldNumSeries; count++, current++)
					this.ch.GetSeriesAttributes(current).Set(Gallery.Lines, 1, null, null);
			} else if (series != -1) {
				attrSource.Set(gallery, index, newType, typeEx);
			}

			// If X data exists and the new gallery is not XY while the global one is, the global
			// gallery is switched as well, with galHelper raised to skip the prompt.
			if (checkSeries && this.ch.Data.X.HasData && (newProp & GalleryProp.XY) == 0 && (this.TypeProp & GalleryProp.XY) != 0) {
				this.galHelper++;
				this.ActivateGalleryEntry(gallery, index, newType, typeEx, false);
				this.galHelper--;
			}

			// Horizontal layout depends on the new gallery's properties, so it is recomputed and a
			// change is flagged.
			bool wasHorizontal = Ambient.ScaleInfo.m_bHorizontal;
			Ambient.ScaleInfo.m_bHorizontal = this.IsHorizontalLayout();
			if (wasHorizontal != Ambient.ScaleInfo.m_bHorizontal)
				repaint |= RepaintFlags.ResetHorizontal;
			if (!checkSeries)
				repaint |= RepaintFlags.ResetGallery;
			// Stacking is re-evaluated only for global changes where stacking is on and the
			// stackable property differs between old and new type.
			if (series == -1 && this.attr.stacked != Stacked.No
				&& (oldProp & GalleryProp.Stackable) != (this.GalleryType.GetProperties((int)gallery) & GalleryProp.Stackable))
				repaint |= RepaintFlags.ResetStacked;

			Ambient.Repaint(repaint);
			Ambient.ReloadLegendBox();
			return true;
		}

		/// <summary>
		/// Callers must ensure the cache is allocated and the gallery lies in 1 to 20.
		/// </summary>
		internal IGalleryType GetGalleryType(Gallery gallery) {
			return this.galleries[(int)gallery - 1];
		}

		/// <summary>
		/// An explicit Horizontal flag wins; otherwise the layout is horizontal only for an
		/// always-horizontal type when the series do not use differing galleries.
		/// </summary>
		internal bool IsHorizontalLayout() {
			if (this.attr.IsFlag(AttributesFlags.Horizontal))
				return true;
			if ((this.attr.typeProp & GalleryProp.AlwaysHorz) == 0)
				return false;
			return !HasMultiFlag(MultiFlag.Gallery);
		}

		internal bool HasMultiFlag(MultiFlag flag) {
			return ((this.MultiMask & flag) != 0);
		}

		/// <summary>
		/// Returns the shared clone, so the previous caller's target series is overwritten.
		/// </summary>
		internal SeriesAttributes GetSeriesAttributes(int series) {
			this.clone.Series = series;
			return this.clone;
		}

		internal void ActivateGalleryType(bool activated) {
			if (this.GalleryTypeEx != null) {
				this.GalleryTypeEx.Activate(this.GalleryIndex, activated, -1, this.ch);
			}
		}

		// Properties:
		internal bool WarnOfGalleryChange {
			get {
				return this.warnGalleryChange;
			}
			set {
				this.warnGalleryChange = value;
			}
		}

		// Object overrides
		public override string ToString() {
			return "Global Attributes";
		}

		// Description: 
		//   horizontal chart
		// Returns:
		//   true --- horizontal; false --- otherwise
		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal {
			get{
				return this.attr.IsFlag(AttributesFlags.Horizontal);
			}
			set{
				// Scale info is updated before the repaint so the recalculation uses the new
				// orientation.
				if (Horizontal != value){
					this.attr.SetFlag(AttributesFlags.Horizontal, value);
					Ambient.ScaleInfo.m_bHorizontal = this.IsHorizontalLayout();
					ApplyRepaintFlags(RepaintFlags.Repaint | RepaintFlags.Recalc | RepaintFlags.ResetScale | RepaintFlags.ResetAxisMetrics | RepaintFlags.SetSeries | RepaintFlags.SetSeriesUsed | RepaintFlags.ResetLimits | RepaintFlags.ResetAxisUnits | RepaintFlags.ResetSeriesAppearanceLimit | RepaintFlags.ResetHorizontal | RepaintFlags.ResetPointLabels);
				}
			}
		}

		// Description: 
		//   bar types
		// Returns:
		//   Stacked
		[NotifyParentProperty (true)]
		[DefaultValue (Stacked.No)]
		[EldevexDescriptionAttribute ("GlobalAttributes.Stacked")]
		public Stacked Stacked {
			get{
				return attr.stacked;
			}
			set{
				// Goes through SetAttribute, so the design-time prompt and override removal apply
				// as for any attribute.
				if (attr.stacked != value){
					SetAttribute(AttributeCode.Stacked, value);
					ApplyRepaintFlags(RepaintFlags.SetSeriesUsed | RepaintFlags.ResetStacked);
				}
			}
		}

		// Description: 
		//   chart gallery
		// Returns:
		//   Gallery
		[NotifyParentProperty (true)]
		[RefreshProperties (RefreshProperties.All)]
		[EldevexDescriptionAttribute ("GlobalAttributes.Gallery")]
		public Gallery Gallery {
			get{
				return attr.gallery;
			}
			set{
				// SetAttribute writes the new value into attr, so the old one is restored.
				// ApplyGalleryChange reads attrSource.Gallery as the previous gallery and performs
				// the switch itself, always as a global change.
				Gallery gal = this.attr.gallery;
				if (SetAttribute(AttributeCode.Gallery, value)) {
					this.attr.gallery = gal;
					this.ApplyGalleryChange(this, value, false);
					if (Ambient.DesignMode) {
						ch.RandomData.Update();
					}
				}
			}
		}

		// Description:
		//   Defaults to false : all bars of the same series have the
		// same color and attributes.
		// Returns:
		//   bool
		[NotifyParentProperty (true)]
		[DefaultValue (false)]
		[EldevexDescriptionAttribute ("GlobalAttributes.MultipleColors")]
		public bool MultipleColors {
			get {
				return this.attr.IsFlag(AttributesFlags.EachBar);
			}
			set {
				// No equality check: every assignment reloads the legend and repaints.
				this.attr.SetFlag(AttributesFlags.EachBar, value);
				Ambient.ReloadLegendBox();
				ApplyRepaintFlags(RepaintFlags.SetSeries | RepaintFlags.SetSeriesUsed | RepaintFlags.ResetSeriesSingle | RepaintFlags.ResetColors | RepaintFlags.ResetLegend);
			}
		}

		// Returns:
		//   The PointLabelOrganizer instance.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public PointLabelOrganizer PointLabelOrganizer {
			get {
				// Created on first access and given the chart as ambient.
				if(this.organizer == null) {
					this.organizer = new PointLabelOrganizer();
					AmbientUtils.SetAmbient(this.organizer, this.ch);
				}
				return this.organizer;
			}
		}


		// Not supported properties.


		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new string Text {
			get{
				return base.Text;
			}
			set{
				base.Text = value;
			}
		}

		/// <summary>
		/// These re-declarations only forward to the base and hide the members from the property
		/// grid and designer serialization.
		/// </summary>
		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color Color {
			get{
				return base.Color;
			}
			set{
				base.Color = value;
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color AlternateColor {
			get{
				return base.AlternateColor;
			}
			set{
				base.AlternateColor = value;
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Drawing2D.HatchStyle Pattern {
			get{
				return base.Pattern;
			}
			set{
				base.Pattern = value;
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AxisX AxisX {
			get{
				return base.AxisX;
			}
			set{
				base.AxisX = value;
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AxisY AxisY {
			get {
				return base.AxisY;
			}
			set {
				base.AxisY = value;
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Pane Pane {
			get {
				return base.Pane;
			}
			set {
				base.Pane = value;
			}
		}

		[Browsable (false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible {
			get {
				return base.Visible;
			}
			set {
				base.Visible = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeGallery() {
			return attr.gallery != Gallery.Lines && (int)attr.gallery <= 20;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeMarkerStep() {
			return this.attr.markerStep != 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeBarShape() {
			return attr.barShape != BarShape.Rectangle;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeMarkerShape() {
			return attr.markerShape != MarkerShape.Marble;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeMarkerSize() {
			return attr.markerSize != 3;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializePattern() {
			return attr.pattern != (HatchStyle)(-1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeFillMode() {
			return attr.fillMode != FillMode.Solid;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeVolume() {
			return attr.volume != 75;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeAlternateColor() {
			return !attr.alternateColor.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerializeColor() {
			return !attr.color.IsEmpty;
		}
	}
}
