/*
 * Keeps the extension objects of a chart and groups them by the interfaces they implement, so
 * callers can dispatch to just the painting, mouse, keyboard or data handlers. lists[0] is the
 * main list: it holds gallery types and IExtensionX objects in insertion order, and the other
 * slots hold the same objects filtered by extensionTypes. AddInternal is the common entry point
 * for Add, RegisterExtension and deserialization through ReplaceOrAdd. SetChart attaches or
 * detaches everything at once, and the chart's NoSeriesSerialization flag is recomputed from the
 * attached extensions. galleryMap maps integer command keys to gallery types and is filled only
 * through MapGalleryType.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
	public sealed class ExtensionCollection : ICollection, IPersistable {
		/// <summary>
		/// Pairs a gallery type with an index; stored as the value in galleryMap under a command
		/// key.
		/// </summary>
		internal sealed class GalleryEntry {
			internal IGalleryType	GalleryType;
			internal int			Index;

			public GalleryEntry(IGalleryType galleryType, int index) {
				GalleryType = galleryType;
				Index = index;
			}
		}

		/// <summary>
		/// Parallel to extensionTypes: slot i holds the objects assignable to extensionTypes[i].
		/// Slot 0 always exists; the other slots stay null until a matching extension is added, and
		/// ResetCollection sets them back to null.
		/// </summary>
		ArrayList[]  lists;
		Chart  chart;
		/// <summary>
		/// Null until MapGalleryType first runs; SetChart(null) drops it again.
		/// </summary>
		Hashtable  galleryMap;
		/// <summary>
		/// Fallback that OnCreateObject calls when no stored component matches the requested type.
		/// </summary>
		EventHandler  createObjectDelegate;
		static Type[]  extensionTypes;

		public ExtensionCollection() {
			// Relies on the static constructor having filled extensionTypes, so there is one slot
			// per extension kind.
			lists = new ArrayList[extensionTypes.Length];
			lists[0] = new ArrayList();
		}

		internal ExtensionCollection(Chart chart) :
			this() {
			this.chart = chart;
		}

		/// <summary>
		/// Writes "Count" and then "Item0" to "Item{Count-1}", with numbers formatted in the
		/// persistence culture; a count of 2 gives the keys "Item0" and "Item1". When reading, each
		/// item goes through ReplaceOrAdd, so a loaded object takes the place of an existing one of
		/// a compatible type instead of being added a second time.
		/// </summary>
		void IPersistable.Serialize(bool serializing, IPersistBase persistence) {
			int num = 0;
			System.Globalization.CultureInfo ci = persistence.Culture;
			if ( !serializing ) {
				int count = 0;
				persistence.Serialize("Count", ref count, 0);
				num = 0;
				while ( num < count ) {
					object extension = persistence.Serialize("Item" + num.ToString(ci), null, null, ObjFlags.UseTypeStr);
					ReplaceOrAdd(extension);
					num++;
				}
				return;
			}

			num = this.MainList.Count;
			persistence.Serialize("Count", ref num, 0);
			num = 0;
			foreach (object extension in this.MainList)
			{
				persistence.Serialize("Item" + num.ToString(ci), extension, null, ObjFlags.UseTypeStr);
				num++;
			}
		}

		void RemoveFromLists(object extension) {
			for ( int index = 0; index < extensionTypes.Length; index++ ) {
				Type type = extensionTypes[index];
				if ( type.IsInstanceOfType(extension) && lists[index] != null ) {
					lists[index].Remove(extension);
				}
			}
		}

		/// <summary>
		/// Replaces, in every list the object belongs to, each entry whose runtime type the new
		/// object is an instance of, meaning the same class or a subclass. If nothing matched, it
		/// adds the object through AddInternal with no container, so nothing is attached and no
		/// commands are initialized.
		/// </summary>
		void ReplaceOrAdd(object extension) {
			bool flag = false;
			for ( int index = 0; index < extensionTypes.Length; index++ ) {
				Type type = extensionTypes[index];
				if ( type.IsInstanceOfType(extension) && lists[index] != null ) {
					ArrayList list = lists[index];
					for ( int num = 0; num < list.Count; num++ ) {
						if ( list[num] != null && list[num].GetType().IsInstanceOfType(extension) ) {
							list[num] = extension;
							flag = true;
						}
					}
				}
			}
			if ( !flag )
			{
				this.AddInternal((IContainerX)null, extension);
			}
		}

		/// <summary>
		/// When the gallery type is not mapped, GetGalleryKey returns its fixed fallback key, and
		/// that key is still the one removed and passed to CommandBinder.
		/// </summary>
		void RemoveGalleryType(object extension) {
			IGalleryType galleryType = extension as IGalleryType;
			if ( galleryType != null ) {
				int index;
				int key = this.GetGalleryKey(galleryType, out index);
				if ( galleryMap != null ) {
					this.galleryMap.Remove(key);
				}
				if ( chart != null ) {
					CommandBinder.RemoveGalleryCommand(chart, key);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.MainList.GetEnumerator();
		}

		internal int RegisterExtension(object extension) {
			return this.AddInternal((IContainerX)this.chart, extension);
		}

		/// <summary>
		/// When clearing, the active gallery is first switched away from any extension-provided
		/// type. SetChart(null) then detaches everything and removes the gallery commands, and the
		/// saved chart is restored afterwards so the collection stays bound to its chart.
		/// </summary>
		internal void ResetCollection(bool clear) {
			Chart savedChart = this.chart;
			if ( clear ) {
				foreach (object obj in this.MainList)
				{
					if (ResetGalleryIfActive(obj, this.chart))
						break;
				}
				this.SetChart((Chart)null);
			}
			// Starts at 1 because lists[0] is MainList and must never become null; it is only
			// emptied.
			for ( int num = 1; num < lists.Length; num++ ) {
				if ( lists[num] != null ) {
					lists[num].Clear();
					lists[num] = null;
				}
			}
			lists[0].Clear();
			if ( clear ) {
				this.chart = savedChart;
			}
		}

		ArrayList MainList
		{
			get {
				return lists[0];
			}
		}

		/// <summary>
		/// Returns null with index 0 when the key has no entry or no map exists yet.
		/// </summary>
		internal IGalleryType GetGalleryType(int key, out int index) {
			ExtensionCollection.GalleryEntry entry = null;
			index = 0;
			if ( galleryMap != null && (entry = (ExtensionCollection.GalleryEntry)galleryMap[key]) != null ) {
				index = entry.Index;
				return entry.GalleryType;
			}
			return null;
		}

		/// <summary>
		/// Scans the map linearly, comparing references, and returns the fixed value 29482 when
		/// there is no map or no match.
		/// </summary>
		internal int GetGalleryKey(IGalleryType galleryType, out int index) {
			index = 0;
			if ( galleryMap != null ) {
				foreach (DictionaryEntry dictionaryEntry in galleryMap)
				{
					ExtensionCollection.GalleryEntry entry = (ExtensionCollection.GalleryEntry)dictionaryEntry.Value;
					if ( entry.GalleryType == galleryType ) {
						index = entry.Index;
						int num = (int)dictionaryEntry.Key;
						return num;
					}
				}
				return 29482;
			}
			return 29482;
		}

		internal int AddInternal(IContainerX container, object extension) {
			if ( chart != null ) {
				AmbientUtils.SetAmbient(extension, this.chart);
			}
			IGalleryType galleryType = extension as IGalleryType;
			IExtensionX extensionX = extension as IExtensionX;
			if ( galleryType != null ) {
				// A gallery type whose exact runtime type is already present takes that entry's
				// place instead of being appended. With a map present, the NumTypes consecutive
				// keys starting at the old key are repointed; for example, old key 100 with
				// NumTypes 3 updates keys 100, 101 and 102, and 100 is returned.
				for ( int num = 0; num < lists[0].Count; num++ ) {
					object existing = lists[0][num];
					if ( existing.GetType() != extension.GetType() ) {
						continue;
					}
					if ( extension != existing ) {
						lists[0][num] = extension;
					}
					if ( galleryMap == null ) {
						return 0;
					}
					int index;
					int key = GetGalleryKey(existing as IGalleryType, out index);
					int numTypes = (int)galleryType.GetAttr(0, GalleryAttribute.NumTypes, 0, null);
					for ( int i = 0; i < numTypes; i++ ) {
						ExtensionCollection.GalleryEntry entry = (ExtensionCollection.GalleryEntry)galleryMap[key + i];
						entry.GalleryType = galleryType;
					}
					return key;
				}
				// A gallery type that is also IExtensionX reaches MainList through the loop below,
				// where slot 0 (object) matches everything, so it is not added here as well.
				if ( extensionX == null ) {
					lists[0].Add(galleryType);
				}
				if ( chart != null ) {
					CommandBinder.AddGalleryCommand(chart, galleryType);
				}
			}
			if ( extensionX != null ) {
				CommandBinder.AddExtension();
				for ( int i = 0; i < extensionTypes.Length; i++ ) {
					Type type = extensionTypes[i];
					if ( type.IsInstanceOfType(extensionX) ) {
						if ( lists[i] == null ) {
							lists[i] = new ArrayList();
						}
						lists[i].Add(extensionX);
					}
				}
				// The container is null on the deserialization path, so the extension is stored
				// but not attached and adds no commands there.
				if ( container != null ) {
					extensionX.Attach(container);
					UpdateSeriesFlag(extensionX);
					if ( chart.ShouldSerializeCommands() ) {
						ICommandCollection commands = this.chart.Commands;
						// The previous IgnoreDirty value is restored rather than set to false, so
						// a caller that had already suppressed it keeps that setting.
						bool ignoreDirty = commands.IgnoreDirty;
						commands.IgnoreDirty = true;
						extensionX.InitializeCommands(this.chart.Commands);
						commands.IgnoreDirty = ignoreDirty;
					}
				}
			}
			IAmbient ambient = chart;
			// In design mode the chart's property descriptors are refreshed so that properties
			// added by the extension show up. Non-replacing adds return 0.
			if ( ambient != null && ambient.DesignMode ) {
				TypeDescriptor.Refresh(chart);
			}
			return 0;
		}

		/// <summary>
		/// Overwrites any existing entry for the same key.
		/// </summary>
		internal void MapGalleryType(int key, IGalleryType galleryType, int index) {
			if ( galleryMap == null ) {
				galleryMap = new Hashtable();
			}
			galleryMap[key] = new ExtensionCollection.GalleryEntry(galleryType, index);
		}

		/// <summary>
		/// If any attached extension sets NoDesignTimeSerializeSeries, the chart's NoSeriesSerialization flag is kept
		/// set.
		/// </summary>
		static bool IsSeriesSerializationSuppressed(IExtensionX extension) {
			return (extension.ExtensionInfo.Flags & ExtensionInfo.Flag.NoDesignTimeSerializeSeries) != 0;
		}

		/// <summary>
		/// Only ever sets the flag; RefreshSeriesFlag is what clears it.
		/// </summary>
		void UpdateSeriesFlag(IExtensionX extension) {
			if ( IsSeriesSerializationSuppressed(extension) ) {
				this.chart.InternalFlag |= ChartStateFlags.NoSeriesSerialization;
			}
		}

		/// <summary>
		/// Clears the flag and sets it again as soon as one extension still in the main list asks
		/// for it. Does nothing when no chart is bound.
		/// </summary>
		void RefreshSeriesFlag() {
			if ( this.chart != null ) {
				this.chart.InternalFlag &= ~ChartStateFlags.NoSeriesSerialization;
				foreach (object obj in this.MainList)
				{
					IExtensionX extensionX = obj as IExtensionX;
					if ( extensionX != null && IsSeriesSerializationSuppressed(extensionX) ) {
						this.chart.InternalFlag |= ChartStateFlags.NoSeriesSerialization;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The int value of kind indexes both lists and extensionTypes. The method named by
		/// methodId is looked up on that interface by reflection and invoked on each extension in
		/// order; the first one that returns true stops the loop. Returns false when that kind has
		/// no list or no extension handled the call.
		/// </summary>
		internal bool InvokeExtensionMethod(ExtensionKind kind, Enum methodId, params object[] args) {
			int num = (int)kind;
			if ( lists[num] != null ) {
				string text = methodId.ToString();
				foreach (object obj in lists[num])
				{
					MethodInfo method = extensionTypes[num].GetMethod(text);
					if ( method != null && (bool)method.Invoke(obj, BindingFlags.Default, null, args, System.Globalization.CultureInfo.InvariantCulture) ) {
						return true;
					}
				}
				return false;
			}
			return false;
		}

		internal void InitializeCommands(CommandCollection commands) {
			ICommandCollection commandCollection = commands as ICommandCollection;
			bool ignoreDirty = commandCollection.IgnoreDirty;
			commandCollection.IgnoreDirty = true;
			foreach (object obj in this.MainList)
			{
				IExtensionX extensionX = obj as IExtensionX;
				if ( extensionX != null ) {
					extensionX.InitializeCommands(commands);
				}
			}
			commandCollection.IgnoreDirty = ignoreDirty;
		}

		/// <summary>
		/// Attaching runs in this order: reserved commands are reset, each extension is attached,
		/// the commands are initialized, and then gallery commands are registered. Detaching
		/// removes every mapped gallery command and drops the map, detaches extensions from last to
		/// first, and recomputes the flag while the chart is still set, because RefreshSeriesFlag
		/// does nothing once chart is null.
		/// </summary>
		internal void SetChart(Chart chart) {
			if ( chart != null ) {
				this.chart = chart;
				if ( this.chart.ShouldSerializeCommands() ) {
					((ICommandCollection)this.chart.Commands).ResetReserved();
				}
				foreach (object obj in this.MainList)
				{
					IExtensionX extensionX = obj as IExtensionX;
					if ( extensionX != null ) {
						AmbientUtils.SetAmbient(obj, chart);
						extensionX.Attach(chart);
						UpdateSeriesFlag(extensionX);
					}
				}
				if ( this.chart.ShouldSerializeCommands() ) {
					this.InitializeCommands(this.chart.Commands);
				}
				foreach (object obj in this.MainList)
				{
					IGalleryType galleryType = obj as IGalleryType;
					if ( galleryType != null ) {
						CommandBinder.AddGalleryCommand(chart, galleryType);
					}
				}
				return;
			}
			if ( this.chart != null && this.chart.ShouldSerializeCommands() ) {
				((ICommandCollection)this.chart.Commands).ResetReserved();
			}
			if ( this.chart != null && galleryMap != null ) {
				foreach (DictionaryEntry dictionaryEntry in galleryMap)
					CommandBinder.RemoveGalleryCommand(this.chart, (int)dictionaryEntry.Key);
				this.galleryMap = null;
			}
			int num = MainList.Count - 1;
			while ( num >= 0 ) {
				IExtensionX extensionX = this.MainList[num] as IExtensionX;
				if ( extensionX != null ) {
					extensionX.Attach(null);
				}
				num--;
			}
			this.RefreshSeriesFlag();
			this.chart = null;
		}

		/// <summary>
		/// If the chart's active gallery is this extension, it switches back to Gallery.Lines and
		/// returns true, which lets ResetCollection stop after the first match.
		/// </summary>
		static bool ResetGalleryIfActive(object extension, Chart chart) {
			IGalleryTypeEx galleryTypeEx = extension as IGalleryTypeEx;
			if ( galleryTypeEx != null && chart != null ) {
				GlobalAttributes allSeries = chart.AllSeries;
				if ( allSeries.GalleryTypeEx == galleryTypeEx ) {
					Gallery gallery = Gallery.Lines;
					allSeries.ActivateGalleryEntry(gallery, (int)gallery, allSeries.GetGalleryType(gallery), null, false);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches only IComponent entries, comparing type names as strings, and hands back the
		/// stored instance so it is reused instead of created again.
		/// </summary>
		internal void OnCreateObject(object sender, EventArgs e) {
			CreateSerializedObjectEventArgs createSerializedObjectEventArgs = (CreateSerializedObjectEventArgs)e;
			foreach (object obj in this.MainList)
			{
				if ( obj is System.ComponentModel.IComponent && obj.GetType().ToString() == createSerializedObjectEventArgs.Type.ToString() ) {
					createSerializedObjectEventArgs.Object = obj;
					return;
				}
			}
			if ( this.createObjectDelegate != null ) {
				this.createObjectDelegate(sender, e);
			}
		}

		internal EventHandler CreateObjectDelegate {
			get {
				return this.createObjectDelegate;
			}
			set {
				this.createObjectDelegate = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count
		{
			get {
				return this.MainList.Count;
			}
		}

		public void Add(object obj) {
			this.AddInternal((IContainerX)this.chart, obj);
		}

		/// <summary>
		/// Runs the steps in this order: drop the object from the lists, switch the gallery if it
		/// is active, detach it, recompute the series flag, then remove its gallery command
		/// mapping.
		/// </summary>
		public void Remove(object obj) {
			RemoveFromLists(obj);
			ResetGalleryIfActive(obj, chart);
			IExtensionX extensionX = obj as IExtensionX;
			if ( extensionX != null ) {
				extensionX.Attach(null);
				this.RefreshSeriesFlag();
			}
			this.RemoveGalleryType(obj);
		}

		public object this[int n]
		{
			// Returns null when n is at or past Count; a negative n is passed on to ArrayList.
			get {
				ArrayList mainList = MainList;
				if ( n < mainList.Count )
					return mainList[n];
				return null;
			}
		}

		/// <summary>
		/// Returns the first assignable object in insertion order, or null.
		/// </summary>
		public object Find(Type type) {
			ArrayList mainList = MainList;
			foreach (object obj in mainList)
			{
				if ( type.IsInstanceOfType(obj) ) {
					return obj;
				}
			}
			return null;
		}

		public int IndexOf(object extension) {
			return MainList.IndexOf(extension);
		}

		public void Clear() {
			this.ResetCollection(true);
		}

		public void CopyTo(Array array, int index) {
			this.MainList.CopyTo(array, index);
		}

		object ICollection.SyncRoot
		{
			get {
				return this.MainList.SyncRoot;
			}
		}

		bool ICollection.IsSynchronized
		{
			get {
				return this.MainList.IsSynchronized;
			}
		}

		/// <summary>
		/// The order of this array fixes the list slots, so ExtensionKind values cast to int in
		/// InvokeExtensionMethod must match these positions.
		/// </summary>
		static ExtensionCollection() {
			extensionTypes = new Type[]{typeof(object), typeof(IPaintX), typeof(IMouseX), typeof(IKeyboardX), typeof(IDataX)};
		}
	}
}
