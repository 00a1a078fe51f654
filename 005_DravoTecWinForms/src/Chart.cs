/*
 * Holds the constants and stored state of the Chart control, a Windows Forms Control subclass that
 * also implements ISupportInitialize, ISerializable, IDeserializationCallback and several library
 * interfaces. The fields fall into groups: data values and data source settings; styling such as
 * margins, ambient colors, palette, 3D and axes settings; chart parts such as panes, axes, titles,
 * legend box, data grid, toolbars and commands; one delegate field per event; and painting state
 * such as the draw surface, last size and a painting flag. The resource manager, resource set,
 * built-in palette and palette names are static, so every Chart in the process shares them, while
 * every other field belongs to one instance. Because the class implements ISerializable, a
 * formatter serializes it through GetObjectData and a serialization constructor instead of copying
 * these fields one by one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Media;
using System.Resources;
using System.Runtime.Serialization;
using System.Security;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// The main control that enables you to create charts.
	/// </summary>
	/// <remarks>
	/// <para>The <see cref="Chart"/> control is the main class in the <b>DravoTec for Windows Forms</b> library.
	/// It is multifunctional and can be used to create and manipulate charts. In <b>DravoTec for Windows Forms</b> a chart can
	/// have multiple panes, a pane can have multiple axes, and a pane can have multiple data series.</para>
	/// </remarks>
	[
	DefaultProperty("AllSeries"),
	Serializable,
	LicenseProvider(typeof(ChartLicenseProvider)),
	Designer("DravoTec.Designer.WinFormsDesigner,DravoTec.Designer, Version=7.0.4041.29513")
	]
	public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
	{
		internal const int		DefaultInset = 9;
		private const int		DefaultMargin = 15;
		internal const int		DefaultMaxWidth = 375;
		internal const int		DefaultMaxHeight = 250;

		/// <summary>
		/// Differs from DefaultGallery below, Gantt versus Lines; the two are separate constants
		/// and are not interchangeable.
		/// </summary>
		internal const Gallery	InitialGallery = Gallery.Gantt;

		internal const string	DefaultMaskName = "Mask.Default";

		/// <summary>
		/// As a public const, this value is compiled into every assembly that references it, so
		/// changing it has no effect there until those assemblies are rebuilt.
		/// </summary>
		public const double		Hidden = 1e+108;

		/// <summary>
		/// Hidden from the debugger's variable view and from editor completion, yet still public,
		/// so outside code can use it and gets its value copied in at compile time like Hidden.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const Gallery	DefaultGallery = Gallery.Lines;

		internal const ChartStateFlags		LicenseLevel = ChartStateFlags.b;

		/// <summary>
		/// Holds the same assembly name and version as the Designer attribute on the class; they
		/// are separate literals, so a version change must be made in both places to keep them
		/// equal.
		/// </summary>
		internal const string	DesignerAssemblyName = "DravoTec.Designer, Version=7.0.4041.29513";

		private DataValues		dataValues;

		private DataValues      dataSet;

		private DataSourceSettings dataSourceSettings;

		private Margins			margins;

		private ChartStyles		chartStyles;

		private AllowChanges		allowChanges;
		private DravoTec.WinForms.Internal.SmoothFlags		smoothFlags;
		private bool			isLoaded;

		private AmbientColor	backColorAmbient;

		private AmbientColor	plotAreaColorAmbient;

		private AmbientColor	foreColorAmbient;

		private Color			pageColor;

		private DravoTec.WinForms.Internal.Palette			activePalette;

		private AxesStyle		axesStyle;
		private ChartStateFlags				stateFlags;
		private string			templateName;
		private FileContents	currentFileContents;
		private FileContents	fileContentsMask;

		private AmbientCulture	cultureAmbient;

		private Attributes3D	attributes3D;

		private ChartLicense license;

		/// <summary>
		/// Static, so this resource manager and resource set are created once and shared by all
		/// Chart instances, unlike the per-instance resourceSet2 below.
		/// </summary>
		private static ResourceManager	resourceManager;
		private static ResourceSet		resourceSet;
		private ResourceSet			resourceSet2;

		private IAdornment adornment;

		private AxisXCollection				axesXCollection;

		private GlobalAttributes				globalAttributes;

		private SeriesAttributesCollection				seriesAttributes;

		private PointAttributesCollection				pointAttributes;

		private TitleCollection				titles;

		private PaneCollection			panes;

		private HighlightAttributes			highlightAttributes;

		private ConditionalAttributesCollection	conditionalAttributes;

		private RandomData				randomData;

		private PersonalizeAttributes					personalizeAttributes;

		private ExtensionCollection						extensions;

		private Printer					printer;

		private Font					chartFont;

		private LegendBox				legendBox;

		private DataGrid				dataGrid;

		private IFrame					frame;

		private CommandCollection		commands;

		private ToolBar					toolBar;

		private ToolBar					menuBar;

		private ChartCommandRouter		commandRouter;

		private string[]		labelNames;

		private Hashtable		maskOverrides;

		private int				codePage;

		private ChartState		refreshState;

		private static DravoTec.WinForms.Internal.Palette			builtInPalette;

		private static string[] paletteNames;

		private ILegendItemCollection[] legendItemCollections;

		/// <summary>
		/// Each handler field holds a single delegate value, which under .NET delegate rules can be
		/// a combination of several subscribers invoked in the order they were added.
		/// </summary>
		private CustomPaintEventHandler	customPaintBeforeHandler;

		private CustomPaintEventHandler	customPaintAfterHandler;

		private AxisLabelEventHandler	axisLabelHandler;

		private PointLabelEventHandler	pointLabelHandler;

		private PaintMarkerEventHandler	paintMarkerHandler;

		private PaintMarkerEventHandler	paintMarkerAfterHandler;

		private ConditionalAttributesEventHandler	conditionalAttributesHandler;

		private CommandUIEventHandler	commandUiHandler;

		private CommandUIEventHandler	commandUiAfterHandler;

		private ChangedByUserEventHandler	changedByUserHandler;

		private AxisEventHandler	axisHandler;

		private EventHandler	layoutHandler;

		private UserZoomingEventHandler	userZoomingHandler;

		private EventHandler	attributesChangedHandler;

		private int				initDepth;

		private ChartSurface	drawSurface;

		private Size			lastSize;

		private bool			isPainting;

		private Control qe_placeholder_unused_never;
	}
}
