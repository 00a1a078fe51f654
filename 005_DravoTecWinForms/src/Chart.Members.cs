using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	// Members of Chart that its interfaces and callers require and that no piece of the tree holds.
	// The chart's own set-up, layout and painting are reached only after the licence check has
	// let a chart through.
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

		// Value settings of a new chart; the objects come in init.
		private void InitializeDefaults()
		{
			stateFlags = ChartStateFlags.Loading;
			chartStyles = ChartStyles.Default | ChartStyles.DoubleBuffer | ChartStyles.ToolTips | ChartStyles.AllowScroll | ChartStyles.ScrollBars;
			allowChanges = AllowChanges.AxisScale | AllowChanges.AxisStep | AllowChanges.Clipboard | AllowChanges.Fonts | AllowChanges.Gallery
				| AllowChanges.LogarithmicScale | AllowChanges.Print | AllowChanges.ResizePanes | AllowChanges.Rotate | AllowChanges.SeriesGallery
				| AllowChanges.Titles | AllowChanges.View3D;
			smoothFlags = (SmoothFlags)11;
			axesStyle = AxesStyle.FlatFrame;
			pageColor = Color.Empty;
			backColorAmbient = new AmbientColor(ElementColor.Background);
			plotAreaColorAmbient = new AmbientColor(ElementColor.Backdrop);
			foreColorAmbient = new AmbientColor(ElementColor.Foreground);
			cultureAmbient = default(AmbientCulture);
			// A saved chart holds everything; a template its looks (no data, licence or printer).
			currentFileContents = FileContents.AxisSections | FileContents.ColorsAndStyles | FileContents.CustomGridlines | FileContents.Fonts
				| FileContents.General | FileContents.PerPointAttributes | FileContents.Scale | FileContents.ScrollZoomInfo | FileContents.SeriesAttributes
				| FileContents.Text | FileContents.Titles | FileContents.TitlesText | FileContents.Data | FileContents.DataBind | FileContents.DockableBars
				| FileContents.Extensions | FileContents.License | FileContents.PrinterInfo;
			fileContentsMask = FileContents.AxisSections | FileContents.ColorsAndStyles | FileContents.CustomGridlines | FileContents.Fonts
				| FileContents.General | FileContents.Scale | FileContents.SeriesAttributes | FileContents.Titles | FileContents.DockableBars | FileContents.Template;
			margins = new Margins();
			margins.Reset();
			lock (typeof(Chart))
			{
				if (builtInPalette == null)
					builtInPalette = new Internal.Palette(Internal.Palette.DefaultPaletteName);
			}
			activePalette = new Internal.Palette(Internal.Palette.DefaultPaletteName);
			attributes3D = new Attributes3D(this);
			engine = new ScaleInfoBase();
			engine.m_engine3D = new Renderer3D(attributes3D);
			engine.m_chartStyles = chartStyles;
			engine.m_chartAllowChanges = allowChanges;
			engine.m_physicalDpi = ScaleInfoBase.LogicalDpi;
			lastSize = Size.Empty;
		}

		// The chart's parts: axes and panes first (the global attributes link to the main axes),
		// then data, frame with its drawing surface, adornments and the font.
		private void init()
		{
			axesXCollection = new AxisXCollection(this);
			panes = new PaneCollection(this);
			dataSet = dataValues = new DataValues(this);
			globalAttributes = new GlobalAttributes(this);
			globalAttributes.Gallery = DefaultGallery;
			highlightAttributes = new HighlightAttributes(this);
			titles = new TitleCollection();
			AmbientUtils.SetAmbient(titles, this);
			personalizeAttributes = new PersonalizeAttributes(this);
			engine.m_attributes = globalAttributes.Attributes;
			engine.m_data = dataValues;
			engine.m_dataRaw = dataSet;

			frame = new DockableFrame(this);
			InitializeDrawSurface();
			ApplyDefaultBorder();
			ApplyDefaultBackground();
			AdornmentRenderer.SetFontFromResize(ref chartFont, true);
			ConfigureDoubleBuffer();

			stateFlags &= ~ChartStateFlags.Loading;
			InitializeRandomData();
			ApplyRepaintFlags(RepaintFlags.Frame | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}

		// A replaced message text (string table entry); null drops the replacement.
		private void SetMessageText(string key, string text)
		{
			if (maskOverrides == null)
				maskOverrides = new Hashtable();
			if (text == null)
				maskOverrides.Remove(key);
			else
				maskOverrides[key] = text;
			ApplyRepaintFlags(RepaintFlags.InvalidateChart);
		}
		internal string GetStringFromTable(string key) { return LookupString(key); }
		// Series colours come from the active palette, repeating after its series entries.
		internal Color GetDefaultSeriesColor(int series) { return activePalette.GetSeriesColor(series); }
		internal SeriesAttributes GetSeriesAttributes(int series) { return seriesAttributes[series]; }
		// The block of data series one series attribute stands for (a high-low gallery covers
		// several consecutive series).
		internal void GetSeriesRange(int series, out int first, out int count)
		{
			first = 0;
			count = 1;
			int total = (dataValues != null) ? dataValues.Series : 0;
			while (first < total)
			{
				count = Math.Max(1, Series[first].GetSeriesCount());
				if (series < first + count)
					return;
				first += count;
			}
			first = series;
			count = 1;
		}
		internal bool IsSeriesVisible(int series) { return GetSeriesAttributes(series).Visible; }
		// Line-style ids (LineStyleBase + style) select the Lines gallery; -1 means all series.
		private const int LineStyleBase = 29481;
		internal void SetSeriesGallery(int series, int gallery)
		{
			Gallery value = (gallery >= LineStyleBase) ? Gallery.Lines : (Gallery)gallery;
			if (series < 0)
				globalAttributes.Gallery = value;
			else
				Series[series].Gallery = value;
			RaiseChangedByUser();
		}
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
		internal void PrepareGraphics(IGraphicsEx gx)
		{
			gx.Smooth = smoothFlags;
		}
		// A graphics on the control itself, for layouts outside a paint; the caller disposes it.
		private IGraphicsEx CreateInefficientGraphics()
		{
			return new GraphicsEx(CreateGraphics(), true);
		}
		// The area left to the chart by the docked bars becomes the scale's control rectangle.
		private void LayoutArea(IGraphicsEx gx, bool printing, ref Rectangle bounds)
		{
			((IAmbient)this).UpdateScaleInfo(gx, printing, bounds);
		}
		private void UpdateLayout()
		{
			IGraphicsEx gx = CreateInefficientGraphics();
			try
			{
				RecalculateLayout(gx, true);
			}
			finally
			{
				((IDisposable)gx).Dispose();
			}
		}
		private void SetFont(Font font)
		{
			chartFont = font;
			ApplyRepaintFlags(RepaintFlags.IndicatorFont | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}
		internal void AddBar(IDockableBar bar)
		{
			((DockableFrameCore)frame).Add(bar, IsDesignMode);
			ApplyRepaintFlags(RepaintFlags.Frame | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}
		// Paints the chart area: the painter draws background, axes and marks (or the licence or
		// no-data text) into the scale's rectangles.
		internal void BeginPaint(PaintBar paintBar, IGraphicsEx gx)
		{
			if (isPainting)
				return;
			isPainting = true;
			try
			{
				MarkPainter painter = new MarkPainter(this, gx);
				painter.m_wPaintBar = paintBar | PaintBar.Rectangle;
				int totalMarks;
				painter.PaintFrame(frame, paintBar, out totalMarks);
				engine.m_pendingUpdates &= ~(RepaintFlags.Data | RepaintFlags.Points);
			}
			finally
			{
				isPainting = false;
			}
		}
		// The command table comes from the "Tools.Commands" resource set; a build without it
		// keeps an empty collection. The router is attached once the collection exists.
		private const int CommandImageWidth = 16;
		internal void EnsureCommands(bool create, bool merge, bool bind)
		{
			if (commands == null)
			{
				commands = new CommandCollection();
				create = true;
				merge = false;
			}
			if (create)
			{
				ResourceSet set = GetResourceSet("Tools.Commands", null);
				if (set.GetObject("Commands") != null)
				{
					if (merge)
						((ICommandCollection)commands).Merge(set, 0);
					else
						((ICommandCollection)commands).Init(set, CommandImageWidth, (int)CommandId.FirstPredefined, -1, (int)ChartCommandRouter.PrimaryCommandId, this);
				}
				if (commandRouter == null)
				{
					commandRouter = new ChartCommandRouter();
					commandRouter.Attach(this);
				}
			}
			if (bind)
			{
				CommandBinder.BindToolBar(commands, toolBar, false, InteractiveImage);
				CommandBinder.BindToolBar(commands, menuBar, true, InteractiveImage);
			}
		}
		// Before a command runs, pending scale work is done so it acts on what is shown.
		internal void PrepareCommand()
		{
			if ((engine.m_pendingUpdates & (RepaintFlags.AxesRecalculate | RepaintFlags.Scale)) != 0)
				engine.RecalculateData();
		}
		// Leaving the chart (a click elsewhere) drops the highlight; returning takes the focus.
		internal void SetActiveState(bool active)
		{
			if (active)
			{
				if (drawSurface != null && drawSurface.CanFocus)
					drawSurface.Focus();
			}
			else if (!highlightLocked)
				ReleaseHighlight(false);
		}
		// The object a context menu was opened on, read by the commands it runs.
		private IUIObject contextObject;
		internal IUIObject ContextObject { get { return contextObject; } }
		internal void SetContextObject(IUIObject context)
		{
			contextObject = context;
		}
		internal void SetWaitCursor(bool wait) { Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default; }
		// Zooms the X axes so percentage/100 of the current view is shown, e.g. 200 shows half
		// the points, centred on the middle of the view.
		internal void ZoomToPercentage(int percentage)
		{
			if (percentage <= 0)
				return;
			BeginUpdate();
			foreach (Axis axis in GetAllAxes(true))
			{
				if (axis == null || axis.YAxis)
					continue;
				double min, max;
				axis.GetScrollView(out min, out max);
				double middle = (min + max) / 2;
				double half = (max - min) * 50 / percentage;
				axis.Zoom(middle - half, middle + half);
			}
			EndUpdate();
			OnUserZoom(EventArgs.Empty);
		}
		// After personalization is restored: the whole chart is laid out and drawn again.
		internal void RefreshInitInternal()
		{
			globalAttributes.AttachChart(this);
			engine.m_attributes = globalAttributes.Attributes;
			engine.m_bHorizontal = globalAttributes.IsHorizontalLayout();
			ConfigureDoubleBuffer();
			RefreshLayout();
			ApplyRepaintFlags(RepaintFlags.Frame | RepaintFlags.Layout | RepaintFlags.Scale | RepaintFlags.InvalidateChart);
		}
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
		// Template mode of the persistence (see SerializeChart).
		private const PersFlags TemplateFlag = (PersFlags)2;

		// Text files are read as data (tab/comma separated values, through the text provider);
		// binary files and templates restore the chart (a template only its TemplateContents).
		// There is no XML reader.
		internal void Import(FileFormat format, Stream stream)
		{
			if (format == FileFormat.Binary || format == FileFormat.BinaryTemplate)
			{
				BinaryPersistReader reader = new BinaryPersistReader(stream);
				if (format == FileFormat.BinaryTemplate)
				{
					reader.Flags = TemplateFlag;
					reader.FileContents = (int)fileContentsMask;
				}
				stateFlags |= ChartStateFlags.Loading;
				try
				{
					((IPersistable)this).Serialize(false, reader);
				}
				finally
				{
					stateFlags &= ~ChartStateFlags.Loading;
				}
				return;
			}
			if (format != FileFormat.Text)
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "Import format not supported ({0})", format));
			DataSource = new DravoTec.WinForms.DataProviders.TextProvider(new StreamReader(stream));
		}
		private void ExportToStream(FileFormat format, Stream stream)
		{
			switch (format)
			{
				case FileFormat.Binary:
				case FileFormat.BinaryTemplate:
				{
					BinaryPersistWriter writer = new BinaryPersistWriter(stream);
					if (format == FileFormat.BinaryTemplate)
					{
						writer.Flags = TemplateFlag;
						writer.FileContents = (int)fileContentsMask;
					}
					else
						writer.FileContents = (int)currentFileContents;
					((IPersistable)this).Serialize(true, writer);
					writer.Flush();
					return;
				}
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
		void IAmbient.AfterUserChange() { RaiseChangedByUser(); }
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
		// The series and the global attributes that pointed at the replaced axis move to the new one.
		void IAmbient.ReplaceAxis(Axis oldAxis, Axis newAxis)
		{
			if (globalAttributes != null)
			{
				AttributesBase attributes = globalAttributes.Attributes;
				if (attributes.axisX == oldAxis)
					attributes.axisX = (AxisX)newAxis;
				if (attributes.axisY == oldAxis)
					attributes.axisY = (AxisY)newAxis;
			}
			if (seriesAttributes != null)
			{
				for (int i = 0; i < seriesAttributes.Count; i++)
				{
					SeriesAttributes series = seriesAttributes[i];
					if (series.AxisX == oldAxis)
						series.AxisX = (AxisX)newAxis;
					if (series.AxisY == oldAxis)
						series.AxisY = (AxisY)newAxis;
				}
			}
			ApplyRepaintFlags(RepaintFlags.AxesRecalculate | RepaintFlags.Scale | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}
		// The scale's rectangles and counts for a paint (or print) into bounds: the plot area is
		// bounds less the margins (DefaultMargin on each side while they are automatic).
		void IAmbient.UpdateScaleInfo(IGraphicsEx gx, bool printing, Rectangle bounds)
		{
			engine.IsPrinting = printing;
			Graphics g = (gx != null) ? gx.Graphics : null;
			engine.m_physicalDpi = (printing && g != null) ? (int)g.DpiX : ScaleInfoBase.LogicalDpi;
			engine.m_rcControl = new RECT(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
			engine.m_chartStyles = chartStyles;
			engine.m_chartAllowChanges = allowChanges;
			engine.m_attributes = globalAttributes.Attributes;
			engine.m_dwTypeProp = globalAttributes.Attributes.typeProp;
			engine.m_bHorizontal = globalAttributes.IsHorizontalLayout();
			engine.m_data = dataValues;
			engine.m_dataRaw = dataSet;
			engine.m_seriesCount = dataValues.Series;
			engine.m_pointCount = dataValues.Points;
			RepaintFlags scaleFlags = RepaintFlags.AxesRecalculate | RepaintFlags.Scale | RepaintFlags.DataChanged;
			if ((engine.m_pendingUpdates & scaleFlags) != 0)
			{
				// The axes' repaint requests while their scale is worked out only mark pending
				// work; they must not invalidate the surface being painted.
				ChartStateFlags saved = stateFlags;
				stateFlags |= ChartStateFlags.PaintSuspended;
				try
				{
					engine.RecalculateData();
					dataSet.RecalculateScale();
				}
				finally
				{
					stateFlags = saved;
				}
				engine.m_pendingUpdates &= ~scaleFlags;
			}

			int left = margins.Auto ? DefaultMargin : Math.Max(0, margins.Left);
			int top = margins.Auto ? DefaultMargin : Math.Max(0, margins.Top);
			int right = margins.Auto ? DefaultMargin : Math.Max(0, margins.Right);
			int bottom = margins.Auto ? DefaultMargin : Math.Max(0, margins.Bottom);
			left = engine.LogicalToPhysical(left);
			top = engine.LogicalToPhysical(top);
			right = engine.LogicalToPhysical(right);
			bottom = engine.LogicalToPhysical(bottom);
			Rectangle plot = Rectangle.FromLTRB(bounds.Left + left, bounds.Top + top, Math.Max(bounds.Left + left, bounds.Right - right), Math.Max(bounds.Top + top, bounds.Bottom - bottom));
			engine.m_rcChart = new RECT(plot.Left, plot.Top, plot.Right, plot.Bottom);
			if ((engine.m_dwTypeProp & GalleryProp.Axis) != 0)
			{
				// Automatic margins also make room for the axes (labels, titles) on the sides
				// they use; then each axis gets its pixel layout over the plot area.
				if (margins.Auto)
				{
					RepaintFlags sides = RepaintFlags.MarginLeft | RepaintFlags.MarginRight | RepaintFlags.MarginTop | RepaintFlags.MarginBottom;
					axesXCollection.PaintAxes(engine, gx, sides, ref plot);
					panes.GetPanesBounds(engine, gx, sides, ref plot);
					if (plot.Width < 0)
						plot.Width = 0;
					if (plot.Height < 0)
						plot.Height = 0;
					engine.m_rcChart = new RECT(plot.Left, plot.Top, plot.Right, plot.Bottom);
				}
				axesXCollection.DrawAxes(engine, gx, plot.Width, plot.Height);
				panes.LayoutPanes(engine, gx, plot.Width, plot.Height);
			}
		}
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
		void IDataAmbient.AdjustAxesScale()
		{
			foreach (Axis axis in GetAllAxes(true))
				if (axis.AutoScale)
					axis.AdjustScale();
			ApplyRepaintFlags(RepaintFlags.InvalidateChart);
		}
		// In the designer a new source replaces the shown sample data: the data and the labels
		// are cleared before the random data is made again.
		void IDataAmbient.ChangeDataSourceAtDesignTime()
		{
			ResetByFlags(ChartOperation.Data | ChartOperation.Labels);
			ApplyRepaintFlags(RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Layout | RepaintFlags.InvalidateChart);
		}
		void IDataAmbient.DataChanged(DataValues data) { ApplyRepaintFlags(RepaintFlags.DataChanged | RepaintFlags.Points | RepaintFlags.InvalidateChart); }
		void IDataAmbient.DataSizeChanged(DataValues data) { ApplyRepaintFlags(RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points | RepaintFlags.Layout | RepaintFlags.InvalidateChart); }
		// True when a value set by hand falls inside the axis's scale; otherwise the scale is
		// recalculated at the next paint.
		bool IDataAmbient.FitNewValue(Axis axis, int series, int point, double value)
		{
			if (value == Hidden || axis == null)
				return true;
			if (value >= axis.Min && value <= axis.Max)
				return true;
			ApplyRepaintFlags(RepaintFlags.AxesRecalculate | RepaintFlags.Scale | RepaintFlags.InvalidateChart);
			return false;
		}
		SeriesAttributesCollection IDataAmbient.GetSeriesAttributes(DataValues data) { return seriesAttributes; }
		// The values legend is the X axis labels; group asks for its key labels.
		ILabelCollection IDataAmbient.GetValuesLegend(DataValues data, bool group) { return group ? AxisX.KeyLabels : AxisX.Labels; }
		bool IDataAmbient.IsSeriesStacked(int series) { return GetSeriesAttributes(series).Stacked; }
		// Each numeric column becomes a series and each row a point; the first text column gives
		// the X axis labels. Empty (DBNull) values are hidden points.
		void IDataAmbient.ReadFromDataProvider(IDataProvider provider)
		{
			PropertyDescriptorCollection properties = provider.GetItemProperties();
			ArrayList valueColumns = new ArrayList();
			PropertyDescriptor labelColumn = null;
			foreach (PropertyDescriptor property in properties)
			{
				Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
				if (type == typeof(string))
				{
					if (labelColumn == null)
						labelColumn = property;
				}
				else if (type.IsPrimitive || type == typeof(decimal))
					valueColumns.Add(property);
			}
			ArrayList rows = new ArrayList();
			while (provider.MoveNext())
				rows.Add(provider.Current);

			BeginUpdate();
			dataValues.Series = valueColumns.Count;
			dataValues.Points = rows.Count;
			for (int p = 0; p < rows.Count; p++)
			{
				for (int s = 0; s < valueColumns.Count; s++)
				{
					object value = ((PropertyDescriptor)valueColumns[s]).GetValue(rows[p]);
					dataValues[s, p] = (value == null || value is DBNull) ? Hidden : Convert.ToDouble(value, CultureInfo.InvariantCulture);
				}
				if (labelColumn != null)
				{
					object label = labelColumn.GetValue(rows[p]);
					AxisX.Labels[p] = (label == null || label is DBNull) ? string.Empty : label.ToString();
				}
			}
			for (int s = 0; s < valueColumns.Count; s++)
				Series[s].Text = ((PropertyDescriptor)valueColumns[s]).DisplayName;
			EndUpdate();
		}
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
		void IFrameClient.GetAdornmentInfo(ref AdornmentInfo info)
		{
			info.host = this;
			info.clrBack = BackColor;
			info.adornmentBack = (frame != null) ? frame.Background : null;
			info.clrExternal = (Parent != null) ? Parent.BackColor : (pageColor.IsEmpty ? BackColor : pageColor);
		}
		// Paints the chart into bounds on a graphics that is not the drawing surface (printing,
		// export).
		void IFrameClient.PaintClient(PaintBar paintBar, IGraphicsEx gx, ref Rectangle bounds)
		{
			((IAmbient)this).UpdateScaleInfo(gx, (paintBar & (PaintBar.Print | PaintBar.PrintClient)) != 0, bounds);
			BeginPaint(paintBar, gx);
		}
		private bool hasUrls;
		bool ILinkHost.HasUrls { get { return hasUrls; } set { hasUrls = value; } }
		// Macros in a link: %l the label, %v the value, %s the series and %p the point of the
		// element, %% a percent sign.
		string ILinkHost.ExpandMacros(string text, IUIObject owner)
		{
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c != '%' || i == text.Length - 1)
				{
					result.Append(c);
					continue;
				}
				char macro = char.ToLowerInvariant(text[++i]);
				switch (macro)
				{
					case 'l': result.Append(owner.GetString(UIString.LabelText)); break;
					case 'v': result.Append(Convert.ToString(owner.GetValue(UIValue.Y), CultureInfo.InvariantCulture)); break;
					case 's': result.Append(owner.GetString(UIString.Name)); break;
					case 'p': result.Append(owner.GetString(UIString.Id)); break;
					case '%': result.Append('%'); break;
					default: result.Append(c).Append(text[i]); break;
				}
			}
			return result.ToString();
		}
		int ILinkHost.GetExtensionIndex(object data) { return (extensions != null) ? extensions.IndexOf(data) : -1; }
		#endregion
	}
}
