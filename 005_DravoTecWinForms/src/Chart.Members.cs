using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	// Members of Chart that its interfaces and callers require and that no piece of the tree holds.
	// The members that still throw NotImplementedException (the chart's own set-up, layout and
	// painting) are reached only after the licence check has let a chart through.
	public partial class Chart
	{
		#region Fields named by the pieces but declared in none
		// The chart's scale and layout state, read by the painters and the axes.
		internal ScaleInfoBase engine;
		// The parent whose BackColorChanged is hooked, and the handler hooked to it.
		private Control backColorSource;
		private EventHandler backColorHandler;
		private Size exportImageSize;
		private bool highlightLocked;
		private static PointAttributes defaultPointAttributes;
		private static PointAttributes hoverPointAttributes;
		private static PointAttributes selectedPointAttributes;
		private static PointAttributes sharedPointAttributes;
		private ProcessUrlEventHandler processUrlHandler;
		private HitTestEventHandler hitTestMouseHandler;
		private HitTestEventHandler hitTestClickHandler;
		private HitTestEventHandler hitTestDoubleClickHandler;
		private HitTestEventHandler hitTestDragHandler;
		private HitTestEventHandler hitTestTipHandler;
		private PointLabelEventHandler dataChangedHandler;
		private GetTipEventHandler getTipHandler;
		#endregion

		#region Members the pieces call
		internal ChartLicense License { get { return license; } }
		internal IFrame Frame { get { return frame; } }
		internal AttributesBase GlobalAttributes { get { return globalAttributes.Attributes; } }
		internal ScaleInfoBase ScaleInfo { get { return engine; } }
		// Any runtime flag but the Validated lock marks the licence as failed: Pending for a key
		// that did not verify, TimeLimited for an expired trial, a Cryptography* code for a key
		// that could not be read (see ChartLicense.Validate/UpdateState).
		internal bool HasLicenseError { get { return license == null || (license.GetRuntimeFlags() & ~LicenseFeatures.Validated) != 0; } }
		// True while the chart is being loaded (the painters then show no data).
		internal bool IsSerializing { get { return (stateFlags & ChartStateFlags.Loading) != 0; } }

		// Resources are looked up as "DravoTec.WinForms.<name>.resources" in this assembly. The
		// string table "CfxStrings" is plain text (res/CfxStrings.restext); images have no
		// resource here and come back as blank placeholders of the size their callers show.
		private const string ResourcePrefix = "DravoTec.WinForms.";

		internal static object GetResource(string name, bool image)
		{
			object value = null;
			if (resourceSet != null)
				value = resourceSet.GetObject(name);
			if (value == null && image && name.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
				value = CreatePlaceholderImage(name);
			return value;
		}

		private static Image CreatePlaceholderImage(string name)
		{
			// Blank, fully transparent image; a watermark is a wide strip, the rest are icons.
			Size size = name.StartsWith("Watermark", StringComparison.OrdinalIgnoreCase) ? new Size(128, 32) : new Size(32, 32);
			Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(Color.Transparent);
			return bitmap;
		}

		internal ResourceSet GetResourceSet(string name, Type type)
		{
			ResourceManager manager = CreateResourceManager(name, type);
			try
			{
				return manager.GetResourceSet(Culture, true, true);
			}
			catch (MissingManifestResourceException)
			{
				// No such resource in this build: callers get an empty set and fall back to the
				// texts their controls already carry.
				return new ResourceSet(new EmptyResourceReader());
			}
		}

		private static ResourceManager CreateResourceManager(string name, Type type)
		{
			return new ResourceManager(ResourcePrefix + name, typeof(Chart).Assembly, type);
		}

		private void EnsureResources()
		{
			lock (syncRoot)
			{
				if (resourceSet != null)
					return;
				resourceManager = CreateResourceManager("CfxStrings", null);
				resourceSet = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
				// The licence helper reads the public key ("<type>.License.xml") from the same set.
				LicenseHelper.SetResourceSet(resourceSet);
			}
		}

		internal void EnsureStringResources()
		{
			if (resourceSet2 != null)
				return;
			EnsureResources();
			resourceSet2 = resourceManager.GetResourceSet(Culture, true, true);
		}

		private void DisposeResources()
		{
			// resourceSet2 belongs to this chart; the static set is shared by all charts.
			if (resourceSet2 != null)
			{
				resourceSet2.Dispose();
				resourceSet2 = null;
			}
		}

		/// <summary>A reader with no entries, for resource sets this build does not carry.</summary>
		private sealed class EmptyResourceReader : IResourceReader
		{
			public System.Collections.IDictionaryEnumerator GetEnumerator() { return new System.Collections.Hashtable().GetEnumerator(); }
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
			public void Close() { }
			public void Dispose() { }
		}

		private void InitializeDefaults() { throw new NotImplementedException(); }
		private void init() { throw new NotImplementedException(); }
		private void SetMessageText(string key, string text) { throw new NotImplementedException(); }
		internal string GetStringFromTable(string key) { return LookupString(key); }
		// Series colours come from the active palette, repeating after its series entries.
		internal Color GetDefaultSeriesColor(int series) { return activePalette.GetSeriesColor(series); }
		internal SeriesAttributes GetSeriesAttributes(int series) { return seriesAttributes[series]; }
		internal void GetSeriesRange(int series, out int first, out int count) { throw new NotImplementedException(); }
		internal bool IsSeriesVisible(int series) { return GetSeriesAttributes(series).Visible; }
		internal void SetSeriesGallery(int series, int gallery) { throw new NotImplementedException(); }
		internal bool HasChartStyle(ChartStyles style) { return (chartStyles & style) != 0; }
		internal void SetChartStyle(ChartStyles style, bool value)
		{
			SetChartStyles(value ? (chartStyles | style) : (chartStyles & ~style));
			ApplyRepaintFlags(RepaintFlags.InvalidateChart);
		}
		// The scale info keeps a copy for the painters (ScaleInfoBase.IsStyle).
		private void SetChartStyles(ChartStyles styles)
		{
			chartStyles = styles;
			if (engine != null)
				engine.m_chartStyles = styles;
		}
		internal bool IsChangeAllowed(AllowChanges change) { return (allowChanges & change) != 0; }
		// A deferred repaint: the flags wait in the pending updates for the next paint, which the
		// invalidation brings.
		internal void Repaint(RepaintFlags flags)
		{
			if (engine != null)
				engine.m_pendingUpdates |= flags & ~RepaintFlags.Deferred;
			if (drawSurface != null)
				drawSurface.Invalidate();
		}
		internal void PrepareGraphics(IGraphicsEx gx) { throw new NotImplementedException(); }
		private IGraphicsEx CreateInefficientGraphics() { throw new NotImplementedException(); }
		private void LayoutArea(IGraphicsEx gx, bool printing, ref Rectangle bounds) { throw new NotImplementedException(); }
		private void UpdateLayout() { throw new NotImplementedException(); }
		private void SetFont(Font font)
		{
			chartFont = font;
			ApplyRepaintFlags(RepaintFlags.IndicatorFont | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}
		internal void AddBar(IDockableBar bar) { throw new NotImplementedException(); }
		internal void BeginPaint(PaintBar paintBar, IGraphicsEx gx) { throw new NotImplementedException(); }
		internal void EnsureCommands(bool create, bool merge, bool bind) { throw new NotImplementedException(); }
		internal void PrepareCommand() { throw new NotImplementedException(); }
		internal void SetActiveState(bool active) { throw new NotImplementedException(); }
		internal void SetContextObject(IUIObject context) { throw new NotImplementedException(); }
		internal void SetWaitCursor(bool wait) { Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default; }
		internal void ZoomToPercentage(int percentage) { throw new NotImplementedException(); }
		internal void RefreshInitInternal() { throw new NotImplementedException(); }
		internal void UpdateLicenseStatus()
		{
			// Re-derives the lock (ChartLicense.GetInstance/ShouldRevalidate) and lays the chart
			// out again, since a locked licence hides the docked bars.
			license = license.GetInstance(false, false);
			if (engine != null)
				ApplyRepaintFlags(RepaintFlags.Frame | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}
		private void ValidateLicense(bool designMode, bool throwOnError, bool update)
		{
			// The same check the constructor makes. Without throwOnError a refused licence
			// leaves the current one in place (it already carries its own error state).
			License lic;
			if (throwOnError)
				lic = LicenseManager.Validate(typeof(Chart), this);
			else if (!LicenseManager.IsValid(typeof(Chart), this, out lic))
				lic = null;
			if (lic != null)
				license = (ChartLicense)lic;
			if (update)
				UpdateLicenseStatus();
		}
		// Text files are read as data (tab/comma separated values, through the text provider).
		// The binary and XML formats need the chart's persistence writer/reader pair, which this
		// build does not have.
		internal void Import(FileFormat format, Stream stream)
		{
			if (format != FileFormat.Text)
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "Import format not supported ({0})", format));
			DataSource = new DravoTec.WinForms.DataProviders.TextProvider(new StreamReader(stream));
		}
		private void ExportToStream(FileFormat format, Stream stream)
		{
			switch (format)
			{
				case FileFormat.Bitmap:
					using (Bitmap bitmap = ResolveMetaBitmap(null))
						bitmap.Save(stream, ImageFormat.Bmp);
					return;
				case FileFormat.Metafile:
					using (Graphics reference = CreateGraphics())
					{
						IntPtr hdc = reference.GetHdc();
						try
						{
							using (Metafile metafile = new Metafile(stream, hdc))
								PaintMetafile(metafile);
						}
						finally
						{
							reference.ReleaseHdc(hdc);
						}
					}
					return;
				case FileFormat.Text:
					ExportText(stream, new UTF8Encoding(false));
					return;
				default:
					throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "Export format not supported ({0})", format));
			}
		}

		// The size exported images get: ExportImageSize when set, else the control's size.
		private Size ExportSize
		{
			get { return (exportImageSize.Width > 0 && exportImageSize.Height > 0) ? exportImageSize : ClientSize; }
		}

		private void PaintMetafile(Metafile metafile)
		{
			((DockableFrameCore)frame).PaintToMetafile(metafile, ExportSize);
		}
		// The data as text: a header line with the series names, then one line per point with its
		// label and the values of every series, tab separated (hidden values left empty).
		private void ExportText(Stream stream, Encoding encoding)
		{
			DataValues data = dataSet ?? dataValues;
			StreamWriter writer = new StreamWriter(stream, encoding);
			ILabelCollection labels = ((IDataAmbient)this).GetValuesLegend(data, false);
			StringBuilder line = new StringBuilder();
			for (int s = 0; s < data.Series; s++)
			{
				line.Append('\t');
				string name = (seriesAttributes != null && s < seriesAttributes.Count) ? seriesAttributes[s].Text : null;
				line.Append(name ?? string.Format(Culture, GetStringFromTable("LegMask.Series"), s + 1));
			}
			writer.WriteLine(line.ToString());
			for (int p = 0; p < data.Points; p++)
			{
				line.Length = 0;
				line.Append((labels != null) ? labels[p] : null);
				for (int s = 0; s < data.Series; s++)
				{
					line.Append('\t');
					double value = data[s, p];
					if (!DataValues.IsHidden(value))
						line.Append(value.ToString(Culture));
				}
				writer.WriteLine(line.ToString());
			}
			writer.Flush();
		}
		// A metafile of the chart, recorded against reference (the screen when null).
		private Metafile ResolveMetaFile(Graphics reference)
		{
			Graphics g = reference ?? CreateGraphics();
			IntPtr hdc = g.GetHdc();
			Metafile metafile;
			try
			{
				metafile = new Metafile(hdc, EmfType.EmfPlusDual);
			}
			finally
			{
				g.ReleaseHdc(hdc);
				if (reference == null)
					g.Dispose();
			}
			PaintMetafile(metafile);
			return metafile;
		}
		private Bitmap ResolveMetaBitmap(Graphics reference)
		{
			Size size = ExportSize;
			Bitmap bitmap = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
			DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			return bitmap;
		}
		internal Metafile RenderPreview(Graphics reference) { return ResolveMetaFile(reference); }
		internal Bitmap RenderPreviewBitmap(Graphics reference) { return ResolveMetaBitmap(reference); }
		#endregion

		#region IAmbient
		bool IAmbient.DesignMode { get { return DesignMode; } }
		bool IAmbient.HasEvent { get { return processUrlHandler != null; } }
		bool IAmbient.HasExtensions { get { return extensions != null && extensions.Count != 0; } }
		AttributesBase IAmbient.GlobalAttributes { get { return GlobalAttributes; } }
		IHighlightManager IAmbient.HighlightManager { get { return highlightAttributes; } }
		ILegendItemCollection[] IAmbient.LegendBoxItems { get { return legendItemCollections; } }
		ScaleInfoBase IAmbient.ScaleInfo { get { return ScaleInfo; } }
		void IAmbient.AfterUserChange() { throw new NotImplementedException(); }
		ICommand IAmbient.GetCommand(CommandId id) { return Commands[id]; }
		Color IAmbient.GetDefaultSeriesColor(int series) { return GetDefaultSeriesColor(series); }
		Color IAmbient.GetPaletteColor(int index) { return activePalette.Colors[index]; }
		// A series without axes of its own uses the chart's main axes.
		void IAmbient.GetSeriesAxes(int series, out AxisX axisX, out AxisY axisY)
		{
			SeriesAttributes attributes = (seriesAttributes != null && series >= 0 && series < seriesAttributes.Count) ? seriesAttributes[series] : null;
			axisX = (attributes != null && attributes.AxisX != null) ? attributes.AxisX : AxisX;
			axisY = (attributes != null && attributes.AxisY != null) ? attributes.AxisY : AxisY;
		}
		string IAmbient.GetStringFromTable(string key) { return GetStringFromTable(key); }
		bool IAmbient.IsSeriesVisible(int series) { return IsSeriesVisible(series); }
		void IAmbient.PrepareGraphics(IGraphicsEx gx) { PrepareGraphics(gx); }
		void IAmbient.ReloadLegendBox() { ApplyRepaintFlags(RepaintFlags.LegendBoxChanged | RepaintFlags.Legends | RepaintFlags.InvalidateChart); }
		void IAmbient.Repaint(RepaintFlags flags) { ApplyRepaintFlags(flags); }
		void IAmbient.ReplaceAxis(Axis oldAxis, Axis newAxis) { throw new NotImplementedException(); }
		void IAmbient.UpdateScaleInfo(IGraphicsEx gx, bool printing, Rectangle bounds) { throw new NotImplementedException(); }
		bool IAmbient.RightToLeft { get { return RightToLeft == RightToLeft.Yes; } }
		#endregion

		#region IFrameAmbient, IAmbientDisplay
		void IFrameAmbient.UpdateMargin(RepaintFlags flags) { ApplyRepaintFlags(flags | RepaintFlags.UpdateMargins | RepaintFlags.Layout); }
		Font IAmbientDisplay.AmbientFont { get { return Font; } }
		Color IAmbientDisplay.GetElementColor(ElementColor element) { return activePalette.GetElementColor(element); }
		int IAmbientDisplay.LogicalToPhysical(int value) { return (engine != null) ? engine.LogicalToPhysical(value) : value; }
		void IAmbientDisplay.RecalcLayout() { ApplyRepaintFlags(RepaintFlags.Frame | RepaintFlags.Layout | RepaintFlags.InvalidateChart); }
		void IAmbientDisplay.Repaint() { ApplyRepaintFlags(RepaintFlags.InvalidateChart); }
		#endregion

		#region IDataAmbient
		void IDataAmbient.AdjustAxesScale() { ApplyRepaintFlags(RepaintFlags.AxesRecalculate | RepaintFlags.Scale | RepaintFlags.InvalidateChart); }
		void IDataAmbient.ChangeDataSourceAtDesignTime() { throw new NotImplementedException(); }
		void IDataAmbient.DataChanged(DataValues data) { ApplyRepaintFlags(RepaintFlags.DataChanged | RepaintFlags.Points | RepaintFlags.InvalidateChart); }
		void IDataAmbient.DataSizeChanged(DataValues data) { ApplyRepaintFlags(RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points | RepaintFlags.Layout | RepaintFlags.InvalidateChart); }
		bool IDataAmbient.FitNewValue(Axis axis, int series, int point, double value) { throw new NotImplementedException(); }
		SeriesAttributesCollection IDataAmbient.GetSeriesAttributes(DataValues data) { return seriesAttributes; }
		// The values legend is the X axis labels; group asks for its key labels.
		ILabelCollection IDataAmbient.GetValuesLegend(DataValues data, bool group) { return group ? AxisX.KeyLabels : AxisX.Labels; }
		bool IDataAmbient.IsSeriesStacked(int series) { return GetSeriesAttributes(series).Stacked; }
		void IDataAmbient.ReadFromDataProvider(IDataProvider provider) { throw new NotImplementedException(); }
		void IDataAmbient.RemoveSeriesAttributes(int series)
		{
			if (seriesAttributes != null && series >= 0 && series < seriesAttributes.Count)
				seriesAttributes.RemoveAt(series);
		}
		void IDataAmbient.ResetAxesScale()
		{
			foreach (Axis axis in GetAllAxes(true))
				axis.ResetScale();
		}
		// The data shown (dataSet) is data; the values given by the user stay in dataValues.
		void IDataAmbient.SetData(DataValues data) { dataSet = data; }
		#endregion

		#region IDualData, IFrameClient, ILinkHost
		DataValues IDualData.RawData { get { return dataSet; } }
		void IFrameClient.GetAdornmentInfo(ref AdornmentInfo info) { throw new NotImplementedException(); }
		void IFrameClient.PaintClient(PaintBar paintBar, IGraphicsEx gx, ref Rectangle bounds) { throw new NotImplementedException(); }
		bool ILinkHost.HasUrls { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		string ILinkHost.ExpandMacros(string text, IUIObject owner) { throw new NotImplementedException(); }
		int ILinkHost.GetExtensionIndex(object data) { throw new NotImplementedException(); }
		#endregion
	}
}
