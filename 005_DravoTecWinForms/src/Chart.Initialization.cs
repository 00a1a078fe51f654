using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Represents a DravoTec Control.
	/// </summary>
    public partial class Chart : Control, IDeserializationCallback, Internal.IFrameClient, Internal.IAdornmentHost, Internal.IContainerX, Internal.IDualData, Internal.IDataAmbient, Internal.IPaintDCHost, Internal.IPersistable, ISerializable, ISupportInitialize, IChartBase
    {
		const int LastBuiltInGallery = 20;
		const int BorderDoubleBufferFlag = 16;

		/// <summary>
        /// Initializes a new instance of the Chart class.
        /// </summary>
        public Chart()
        {
			EnsureResources();

            SuspendLayout();
            license = (Internal.ChartLicense)LicenseManager.Validate(typeof(Chart), this);
			
			InitializeDefaults();
			init();

            ResumeLayout();
		}

		/// <summary>
        /// Initializes a new instance of the Chart class. This constructor is used for the serialization process and it is not used by the user
		/// Infrastructure.
        /// </summary>
		/// <param name="info">
		/// Specifies data to be serialized or deserialized.
		/// </param>
		/// <param name="context">
		/// Specifies the source and destination.
		/// </param>
		protected Chart(SerializationInfo info, StreamingContext context)
			: this()
		{
			// The parameterless constructor has already set defaults and resources. The binary
			// import then overwrites them with the state stored under "Data". That key must match
			// the one written in GetObjectData.
			byte[] bytes = (byte[])info.GetValue("Data", typeof(byte[]));
			System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, false);
			Import(FileFormat.Binary, stream);
		}

		/// <summary>
		/// Calls to methods marked Conditional("NEVER") are removed at compile time, arguments
		/// included, unless NEVER is defined.
		/// </summary>
		[Conditional("NEVER")]
		private static void AttachUiObject(Internal.IUIObject obj)
		{
		}

		bool AllowEvents
		{
			get { return true; }
		}

		/// <summary>
		/// Repaints extension galleries and forces a new layout of the control and its drawing surface
		/// </summary>
		void RefreshLayout()
		{
			// Galleries above 20 are extension galleries. Only they need the explicit
			// GalleryChanged repaint.
			if ((int)globalAttributes.Attributes.gallery > LastBuiltInGallery)
				Repaint(Internal.RepaintFlags.GalleryChanged);
			PerformLayout();
			drawSurface.ResetState();
		}

		/// <summary>
		/// True while the control is being initialized by the designer output
		/// </summary>
		internal bool IsInitializingFromDesignerOutput { get { return initDepth != 0; } }
		/// <summary>See <see cref="ISerializable.GetObjectData"/>.</summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The whole chart goes into a single binary blob under "Data". The serialization
			// constructor reads it back with a binary import, so both sides must use the same key
			// and FileFormat.Binary.
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			Export(FileFormat.Binary, stream);
			byte[] bytes = stream.ToArray();
			info.AddValue("Data", bytes);
		}

		/// <summary>See <see cref="ISerializable.GetObjectData"/>.</summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}

		[Conditional("NEVER")]
		internal static void WritePersistentTarget(Internal.IPersistBase persist, bool write)
		{
		}

		[Conditional("NEVER")]
		internal static void WritePersistentEntry(bool write, Internal.IPersistBase persist, string name, Internal.LicenseFeatures features)
		{
		}

		[Conditional("NEVER")]
		internal static void SetDirtyFlag(bool dirty)
		{
		}

		internal bool CanDrawGraphics(Internal.IGraphicsEx graphics)
		{
			return true;
		}

		[Conditional("NEVER")]
		internal void ResetDrawState()
		{
		}

		[Conditional("NEVER")]
		internal void TrackHyperlink(Internal.ILink link)
		{
		}

		internal void RaiseChangedByUser()
		{
			OnChangedByUser(new ChangedByUserEventArgs());
		}

		/// <summary>
		/// DravoTec internal unique ID
		/// </summary>
		internal string UniqueID
		{
			get
			{
				// An empty name falls back to "Chart1". A parent named "form" gives "form.Chart1".
				// A parent with an empty name still adds the leading dot.
				string parentName = null;
				string id = Name;
				if (String.IsNullOrEmpty(id))
					id = "Chart1";
				if (Parent != null)
					parentName = Parent.Name;
				if (parentName != null)
					id = parentName + "." + id;
				return id;
			}
		}
		#region Shouldserializexxx
		/// <summary>
		/// Serialize the title collection only when it has items
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTitles()
		{
			return titles != null && titles.Count != 0;
		}
		/// <summary>
		/// Serialize the conditional attribute collection only when it has items
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeConditionalAttributes()
		{
			return conditionalAttributes != null && conditionalAttributes.Count != 0;
		}
		/// <summary>
		/// Do not serialize the Commands object if it doesn't exist
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeCommands()
		{
			return commands != null;
		}
		/// <summary>
		/// Serialize the Panes object only when there is more than one pane
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePanes()
		{
			// A single pane is the default, so it is not written.
			return panes.Count > 1;
		}
		/// <summary>
		/// Serialize the legend box only when it exists
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLegendBox()
		{
			return legendBox != null;
		}
		/// <summary>
		/// Serialize the data grid only when it exists
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDataGrid()
		{
			return dataGrid != null;
		}
		/// <summary>
		/// Serialize the tool bar only when it exists
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeToolBar()
		{
			return toolBar != null;
		}
		/// <summary>
		/// Serialize the menu bar only when it exists
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMenuBar()
		{
			return menuBar != null;
		}
		/// <summary>
		/// ShouldSerialize the plot area margin
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePlotAreaMargin()
		{
			// Margins are written only when they are not automatic.
			return !margins.Auto;
		}
		/// <summary>
		/// Reset the plot area margin
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPlotAreaMargin()
		{
			margins.Reset();
		}
		/// <summary>
		/// Serialize the extension collection only when it exists
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeExtensions()
		{
			return extensions != null;
		}
		/// <summary>
		/// Determines whether the gallery should be serialized
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGallery()
		{
			return globalAttributes.ShouldSerializeGallery();
		}
		/// <summary>
		/// Determines whether the galleries specific properties should be serialized
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGalleryAttributes()
		{
			Gallery gallery = globalAttributes.Gallery;
			// Gallery-specific settings are serialized only for persistable attributes of built-in
			// galleries (20 or below).
			return (GalleryAttributes != null && GalleryAttributes is Internal.IPersistable && (int)gallery <= LastBuiltInGallery);
		}
		/// <summary>
		/// Determines whether the palette should be serialized
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePalette()
		{
			return Internal.Palette.IsCustomName(this.Palette);
		}
		#endregion
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new System.Drawing.Size(375, 250);
			}
		}
		/// <summary>
		/// Process keyboard input (Arrow & Navigation Keys)
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (base.IsInputKey(keyData))
				return true;

			// The arrow and navigation keys reach the chart's key handlers instead of moving
			// focus.
			switch (keyData) 
			{
				case Keys.Right:
				case Keys.Left:
				case Keys.Down:
				case Keys.Up:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return false;
		}
		/// <remarks>
		/// If this method is overridden, the base class implementation needs to be invoked also, if the data bindings need to be rebound.
		/// </remarks>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// The data provider is refreshed against the new binding context before the base class
			// raises the event and rebinds.
			DataSourceSettings.RefreshDataProvider();
			base.OnBindingContextChanged(e);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// Gives the frame a size before HandleCreated is raised, so handlers see a laid-out
			// chart.
			if (!frame.HasSize)
				OnResize(e);
			base.OnHandleCreated(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// No bar events or layout while loading. Once the control becomes visible, a resize
			// that arrived while it was hidden is applied with a temporary graphics object, which
			// is disposed afterwards.
			if ((stateFlags & ChartStateFlags.Loading) != 0)
				return;
			frame.SendBarEvent(Internal.BarEvent.ParentVisible, Visible);
			if (Visible && (engine.m_pendingUpdates & Internal.RepaintFlags.ParentResized) != 0)
			{
				Internal.IGraphicsEx g = CreateInefficientGraphics();
				RecalculateLayout(g, false);
				((IDisposable)g).Dispose();
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			// In design mode the base handler is not called, so EnabledChanged is not raised
			// there.
			if (!IsDesignMode)
				base.OnEnabledChanged(e);
		}

		void Internal.IContainerX.NavigateToHyperlink(Internal.ILink link, bool forceCrossPost) { }
		string Internal.ILinkHost.ResolveUrl(string hyperlink) { return hyperlink; }
		string Internal.ILinkHost.GetCrossPostUrl(string href, string postData) { return null; }
		string Internal.ILinkHost.GetPostBackUrl(string href, bool sendData) { return null; }
		void ISupportInitialize.BeginInit()
		{
			// The count nests, so IsInitializingFromDesignerOutput stays true until every
			// BeginInit has a matching EndInit.
			initDepth++;
		}
		void ISupportInitialize.EndInit()
		{
			initDepth--;
		}
		public override System.Drawing.Font Font
		{
			// A font set on the chart takes precedence over the ambient font inherited from the
			// parent.
			get { if (chartFont != null) return chartFont; else return base.Font; }
			set { SetFont(value); base.Font = value; }
		}

		/// <summary>
		/// Control template in binary format
		/// Exports and imports a control template
		/// The Chart display parameters, border, palette, axes, series etc.
		/// Can be exported in binary format
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(true), EditorBrowsable(EditorBrowsableState.Never)]
		public string Template
		{
			get
			{
				// A chart that is not dirty yields null. The setter ignores null, so an unchanged
				// chart round-trips as a no-op.
				if (!Dirty)
					return null;
				MemoryStream stream = new MemoryStream();
				Export(FileFormat.BinaryTemplate, stream);
				stream.Flush();
				byte[] imgArray = stream.ToArray();
				String result = Convert.ToBase64String(imgArray);
				stream.Close();
				return result;
			}
			set
			{
				// Null means there is no template to apply, so the current state is left
				// untouched.
				if (value == null)
					return;
				byte[] imgArray = Convert.FromBase64String(value);
				MemoryStream stream = new MemoryStream(imgArray);
				Import(FileFormat.BinaryTemplate, stream);
				stream.Close();
			}
		}

		// Determine if the object was uninitialized in order to control serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			return (stateFlags & ChartStateFlags.KeepFont) != 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetFont()
		{
			// Returns to the size-derived font and drops KeepFont, so ShouldSerializeFont turns
			// false. A parent-resize repaint then applies the new font.
			AdornmentRenderer.SetFontFromResize(ref chartFont, true);
			stateFlags &= ~ChartStateFlags.KeepFont;
			ApplyRepaintFlags(Internal.RepaintFlags.ParentResized);
		}

		private void InitializeDrawSurface()
		{
			BackColor = backColorAmbient.Get(this);

			// Opaque with AllPaintingInWmPaint means the background is never erased separately.
			// The control must paint every pixel itself.
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.Opaque |
				ControlStyles.Selectable |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer
				, true);
			drawSurface = new ChartSurface(this);
			
			// The chart area is drawn by this child surface, not by the Chart control directly.
			Controls.Add(drawSurface);
		}

		/// <summary>
		/// Removes the frame contents and, unless everything is deleted, puts the drawing surface back
		/// </summary>
		private void UpdateDrawSurfaceControl(bool all)
		{
			if (frame != null)
				frame.DeleteAll(all, drawSurface);
			// Removing everything also removes the surface. Only a partial clear re-adds it.
			if (!all)
				Controls.Add(drawSurface);
		}

		internal void ApplyRepaintFlags(Internal.RepaintFlags flags)
		{
			// Pending updates are recorded before the suspension check, so flags raised while
			// painting is suspended are not lost.
			MarkPendingUpdates(ref flags);
			if ((stateFlags & ChartStateFlags.PaintSuspended) != 0)
				return;

			bool invalidateChart = (flags & Internal.RepaintFlags.InvalidateChart) != 0;
			if ((flags & Internal.RepaintFlags.SizeChanged) != 0)
			{
				// Docked bars are told 1 when the chart area itself is invalidated and 0 when only
				// their size changed.
				int sizeChanged = invalidateChart ? 1 : 0;
				if (drawSurface != null && invalidateChart)
					drawSurface.Invalidate(true);
				// The legend box and data grid react to a size change when all bars, their own
				// flag or the chart invalidation are set.
				if ((flags & (Internal.RepaintFlags.AllBars | Internal.RepaintFlags.LegendBoxChanged | Internal.RepaintFlags.InvalidateChart)) != 0 && legendBox != null)
					((Internal.IDockableBar)legendBox).BarEvent(Internal.BarEvent.SizeChanged, sizeChanged);
				if ((flags & (Internal.RepaintFlags.AllBars | Internal.RepaintFlags.DataGridChanged | Internal.RepaintFlags.InvalidateChart)) != 0 && dataGrid != null)
					((Internal.IDockableBar)dataGrid).BarEvent(Internal.BarEvent.SizeChanged, sizeChanged);
			}
			else
			{
				// Skipped while the engine asks to ignore invalidation draws.
				if (invalidateChart && drawSurface != null && (engine.m_flags & Internal.ScaleFlags.IgnoreInvalDraw) == 0)
					drawSurface.Invalidate();
				// When all bars must repaint, one broadcast through the frame replaces the per-bar
				// repaints below.
				if (invalidateChart && (flags & Internal.RepaintFlags.AllBars) != 0)
				{
					if (frame != null)
						frame.SendBarEvent(Internal.BarEvent.Repaint, null);
				}
				else
				{
					if ((flags & Internal.RepaintFlags.LegendBoxChanged) != 0 && legendBox != null)
						legendBox.Repaint();
					if ((flags & Internal.RepaintFlags.DataGridChanged) != 0 && dataGrid != null)
						dataGrid.Repaint();
					if ((flags & Internal.RepaintFlags.ToolBarChanged) != 0 && toolBar != null)
						toolBar.Repaint();
					if ((flags & Internal.RepaintFlags.MenuBarChanged) != 0 && menuBar != null)
						menuBar.Repaint();
				}
				if ((flags & Internal.RepaintFlags.FrameChanged) != 0)
					Invalidate();
			}
			// A parent resize invalidates this control and all its children, including the drawing
			// surface.
			if ((flags & Internal.RepaintFlags.ParentResized) != 0)
				Invalidate(true);
			if ((flags & Internal.RepaintFlags.Deferred) != 0)
				Repaint(flags);
		}

		private void UpdateDoubleBufferStyle()
		{
			bool doubleBuffer;
			if ((chartStyles & ChartStyles.DoubleBuffer) == 0)
				doubleBuffer = false;
			else
			{
				Internal.IAdornment border = frame.Border;
				// With double buffering on, it stays on when there is no border. With a border, it
				// stays on only when the border sets flag bit 16.
				doubleBuffer = border == null || ((int)border.Flags & BorderDoubleBufferFlag) != 0;
			}
			SetStyle(ControlStyles.OptimizedDoubleBuffer, doubleBuffer);
		}

		void ConfigureDoubleBuffer()
		{
			bool allowDoubleBuffer = (chartStyles & ChartStyles.DoubleBuffer) != 0;
			// A cached image already buffers the drawing, so the surface double-buffers only when
			// CacheImage is off.
			drawSurface.SetControlStyle(ControlStyles.OptimizedDoubleBuffer, allowDoubleBuffer && !HasChartStyle(ChartStyles.CacheImage));
			frame.SendBarEvent(Internal.BarEvent.SetDoubleBuffer, allowDoubleBuffer);
			UpdateDoubleBufferStyle();
		}

		private bool InteractiveImage { get{ return false;} }
		/// <summary>
		/// Recalculates the frame layout, clearing the pending layout updates
		/// </summary>
		void RecalculateLayout(Internal.IGraphicsEx galg, bool fullLayout)
		{
			engine.ResetMargins();
			// FullChanged is cleared up front, so updates requested during the recalculation stay
			// pending.
			engine.m_pendingUpdates &= ~Internal.RepaintFlags.FullChanged;
			Internal.LayoutFlag layoutFlags = Internal.LayoutFlag.Interactive;
			// A locked license lays out the chart without its docked bars.
			if (license.IsLocked())
				layoutFlags |= Internal.LayoutFlag.IgnoreBars;
			if (fullLayout)
				layoutFlags |= Internal.LayoutFlag.FullLayout;
			frame.RecalcLayout(galg, layoutFlags);
		}
		private Rectangle GetClientBounds()
		{
			return drawSurface.ClientRectangle;
		}

		internal string GetHitInfoString(string text, HitType hitType, int series, int point, Internal.GetInfoStringFlag flags)
		{
			return BuildInfoString(text, hitType, series, point, flags, null);
		}

		/// <summary>
		/// Classes required for infrastructure must give Chart access, without exposing these to end users
		/// </summary>
		internal bool IsDesignMode { get { return DesignMode; } }

		internal ChartSurface DrawWindow { get { return drawSurface; } }

		internal MessageBoxOptions GetMessageBoxOptions()
		{
			// Walk up the parent chain. The first control with an explicit Yes or No decides the
			// result, and Inherit moves on to the parent. If no ancestor decides, or reading the
			// chain throws SecurityException, the result is left-to-right options (0).
			try
			{
				Control control = this;
				while (control != null)
				{
					RightToLeft rTL = control.RightToLeft;
					if (rTL == RightToLeft.Yes)
						return MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
					if (rTL == RightToLeft.No)
						return 0;
					control = control.Parent;
				}

				return 0;
			}
			catch (SecurityException)
			{
				return 0;
			}
		}
		internal void ShowErrorMessage(string message, string aboutText)
		{
			System.Windows.Forms.MessageBox.Show(message, aboutText, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, GetMessageBoxOptions());
		}
		internal bool CheckUnmanagedCodePermission()
		{
			try
			{
				// Demand throws SecurityException when the permission is not granted. The outcome
				// is cached in the UnmanagedCode state flag either way, so the flag always
				// reflects the last check.
				SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				p.Demand();
				stateFlags |= ChartStateFlags.UnmanagedCode;
				return true;
			}
			catch (SecurityException)
			{
				stateFlags &= ~ChartStateFlags.UnmanagedCode;
				return false;
			}
		}

	}
}
