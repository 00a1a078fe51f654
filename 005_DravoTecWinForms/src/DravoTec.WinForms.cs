using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {

    /// <summary>
    /// The Chart control. This is the main control of the Chart.
    /// </summary>
    public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, System.ComponentModel.ISupportInitialize, IChartBase {

        /// <summary>
        /// Gets or sets the chart allow changes capabilities settings.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public AllowChanges AllowChanges {
	    get {return allowChanges;}
	    set {
		// Any value sharing a bit with All expands to every flag (int.MaxValue), so flags added
		// later are also granted; only values with no All bit are stored as given.
		if ((value & AllowChanges.All) != 0) {
		    allowChanges = (AllowChanges)int.MaxValue;
		}
		else {
		    allowChanges = value;
		}
		// Changing permissions affects the legend box, personalization and dockable bars, so those
		// parts are flagged for rebuilding.
		ApplyRepaintFlags(RepaintFlags.NoLegendBox | RepaintFlags.NoPersonalize | RepaintFlags.NoDockables);
	    }
	}

        /// <summary>
        /// Gets the 3D component of the chart. It is an object that contains all 3d properties of the control.
        /// </summary>
	[Category("Attributes")]
	[EldevexDescription("Chart.Attributes3D")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public Attributes3D View3D {
	    get {return attributes3D;}
	}

        /// <summary>
        /// Gets the plot area margin of the chart. This gives you an object that controls the relative size of the plot area relative to the available space for the chart control.
        /// </summary>
	[EldevexDescription("Chart.PlotAreaMargin")]
	[Category("Layout")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public Margins PlotAreaMargin {
	    get {return margins;}
	}

        /// <summary>
        /// Gets or sets the background color of the chart control.
        /// </summary>	
	[Browsable(false)]
        public override Color BackColor {
            // The ambient holder resolves the colour, so the value read back can differ from the
            // base control's BackColor.
            get {return backColorAmbient.Get(this);}
	    set {
		// The base property is also set so Windows Forms sees the change, while the value the
		// chart reads comes from the ambient holder.
		base.BackColor = value;
		backColorAmbient.Set(value);
		ApplyRepaintFlags(RepaintFlags.NoPaintBackground | RepaintFlags.AmbientChanged);
	    }
	}

        /// <summary>
        /// Gets or sets the foreground color of the chart control. This is the color of the text.
        /// </summary>	
	[EldevexDescription("Chart.ForeColor")]
	[Category("Appearance")]
	public override Color ForeColor {
	    get {return foreColorAmbient.Get(this);}
	    set {
		base.ForeColor = value;
		foreColorAmbient.Set(value);
		ApplyRepaintFlags(RepaintFlags.NoPaintBackground | RepaintFlags.AmbientChanged);
	    }
	}

        /// <summary>
        /// Gets or sets the color of the plot area portion of the diagram area.
        /// </summary>	
	[EldevexDescription("Chart.PlotAreaColor")]
	[Category("Appearance")]
	public Color PlotAreaColor {
	    get {return plotAreaColorAmbient.Get(this);}
	    set {
		plotAreaColorAmbient.Set(value);
		ApplyRepaintFlags(RepaintFlags.PlotAreaBackground);
	    }
	}

        /// <summary>
        /// Gets or sets the color palette. This palette is used by the Chart when the series color property is Color.Empty.
        /// </summary>
	[Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	[EldevexDescription("Chart.Palette")]
	[Category("Appearance")]
	public string Palette {
	    get {return activePalette.Name;}
	    set {
		// A new Palette is built from the name each time; the getter returns that palette's name.
		activePalette = new Palette(value);
		ApplyRepaintFlags(RepaintFlags.NoPaintBackground | RepaintFlags.AmbientChanged);
		// The frame can be null, so bars are told about the colour change only when it exists.
		if (frame != null) frame.SendBarEvent(BarEvent.ChangeColors, null);
	    }
	}

        /// <summary>
        /// Gets or sets the dirty flag of the Chart. The Chart watches changes to itself to decide to prompt for saving before a new File or Opening File is done.
        /// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool Dirty {
	    get {return (stateFlags & ChartStateFlags.modified) != 0;}
	    // This flag drives the save prompt before a new file is created or a file is opened.
	    set {if (value == true) stateFlags |= ChartStateFlags.modified; else stateFlags &= ~ChartStateFlags.modified;}
	}

        /// <summary>
        /// Gets or sets the file contents object being used to repro the current chart.
        /// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public FileContents FileContents {
	    get {return currentFileContents;}
	    set {currentFileContents = value;}
	}

        /// <summary>
        /// Gets or sets the file contents object being used to repro a chart template.
        /// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public FileContents TemplateContents {
	    get {return fileContentsMask;}
	    set {fileContentsMask = value;}
        }

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public DataSourceSettings DataSourceSettings {
	    get {
		if (dataSourceSettings == null) {
		    dataSourceSettings = new DataSourceSettings(this);
		}
		return dataSourceSettings;
	    }
	}

        /// <summary>
        /// Gets or sets the data source.  Only a 2d data source is allowed.
        /// </summary>
	[DefaultValue(null)]
	[EldevexDescription("Chart.DataSource")]
	[AttributeProvider(typeof(IListSource))]
	[Category("Data")]
	[RefreshProperties(RefreshProperties.Repaint)]
	[TypeConverter("System.Windows.Forms.Design.DataSourceConverter")]
	public object DataSource {
	    get {
		// Reading does not create the settings object; with none, the data source is null. Setting
		// it creates the object through DataSourceSettings.
		if (dataSourceSettings == null) {
		    return null;
		}
		return dataSourceSettings.DataSource;
	    }
	    set {DataSourceSettings.DataSource = value;}
	}

        /// <summary>
        /// Gets the random data generator. It is created on the first access.
        /// </summary>
	[Category("Data")]
	[EldevexDescription("Chart.RandomData")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public RandomData RandomData {
	    get {
		if (randomData == null) {
		    // The generator writes into the chart's own data values, so generated data replaces
		    // what Data holds.
		    randomData = new RandomData(dataValues);
		}
		return randomData;
	    }
	}

        /// <summary>
        /// Gets the array of data values that is used by the chart. This property does not generate random data.
        /// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public DataValues Data {
	    get {return dataValues;}
	}

	[Category("Attributes")]
	[EldevexDescription("Chart.AllSeries")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public GlobalAttributes AllSeries {
	    get {return globalAttributes;}
	}

	[EldevexDescription("Chart.Series")]
	[Category("Attributes")]
	[Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public SeriesAttributesCollection Series {
	    get {
		if (seriesAttributes == null) {
		    seriesAttributes = new SeriesAttributesCollection(this);
		    // When the designer is building the control, series come from the designer code
		    // instead of from the current data set, so loading them here would duplicate the
		    // settings.
		    if (!IsInitializingFromDesignerOutput) {
			seriesAttributes.LoadFromData(dataSet);
		    }
		}
		// This runs on every read, not only when the collection is first created.
		InitializeRandomData();
		return seriesAttributes;
	    }
	}

        /// <summary>
        /// Gets the collection of point attributes. The collection is created on the first access.
        /// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public PointAttributesCollection Points {
	    get {
		if (pointAttributes == null) {
		    pointAttributes = new PointAttributesCollection(this);
		}
		return pointAttributes;
	    }
	}

        /// <summary>
        /// Gets the titles managed by the chart control.
        /// </summary>
	[Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	[EldevexDescription("Chart.Titles")]
	[Category("Axes And Titles")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public TitleCollection Titles {
	    get {
		if (titles == null) {
		    titles = new TitleCollection();
		    // The titles are linked to the chart so they inherit ambient settings such as colours
		    // and fonts.
		    AmbientUtils.SetAmbient(titles, this);
		}
		return titles;
	    }
	}

        /// <summary>
        /// Gets the conditional attributes that are attached to the chart.
        /// </summary>	
	[EldevexDescription("Chart.ConditionalAttributes")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	[Category("Attributes")]
	public ConditionalAttributesCollection ConditionalAttributes {
	    get {
		if (conditionalAttributes == null) {
		    // Reading Points here creates the point collection too if it does not exist yet.
		    conditionalAttributes = new ConditionalAttributesCollection(this, Points);
		}
		return conditionalAttributes;
	    }
	}

        /// <summary>
        /// Gets a collection of panes. Each pane is an object that holds a diagram with a set of axes and series.
        /// </summary>
	[Category("Axes And Titles")]
	[EldevexDescription("Chart.Panes")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	public PaneCollection Panes {
	    get {return panes;}
	}

        /// <summary>
        /// Gets the main pane (first pane in the collection) which holds a rectangular diagram.
        /// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public Pane MainPane {
	    // The first pane is always the main pane; the primary Y axes come from it.
	    get {return panes[0];}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public AxisYCollection AxesY {
	    // Y axes belong to the main pane, while X axes are shared in a separate collection.
	    get {return panes[0].Axes;}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public AxisXCollection AxesX {
	    get {return axesXCollection;}
	}

        /// <summary>
        /// Gets the Primary X axis of the chart control. See also <see cref="AxesX"/> if you are looking for additional x axes.
        /// </summary>
	[EldevexDescription("Chart.AxisX")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Category("Axes And Titles")]
	public AxisX AxisX {
	    get {return axesXCollection[0];}
	}

        /// <summary>
        /// Gets the Primary Y axis of the chart control. See also <see cref="AxesY"/> if you are looking for additional y axes.
        /// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[EldevexDescription("Chart.AxisY")]
	[Category("Axes And Titles")]
	public AxisY AxisY {
	    get {return AxesY[0];}
	}

        /// <summary>
        /// Gets a Secondary Y axis of the chart control. See also <see cref="AxesY"/> if you are looking for additional y axes.
        /// </summary>
        [Category("Axes And Titles")]
        [EldevexDescription("Chart.AxisY2")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisY AxisY2 {
            get {
		// Reading AxisY2 has a side effect: if the main pane has only one Y axis, a second one is
		// created and added.
		if (AxesY.Count < 2) {
		    AxesY.Add(new AxisY());
		}
		return AxesY[1];
            }
        }

        /// <summary>
        /// Gets or sets the style of the axes.
        /// </summary>
	[DefaultValue(AxesStyle.FlatFrame)]
	[EldevexDescription("Chart.AxesStyle")]
	[Category("Axes And Titles")]
	public AxesStyle AxesStyle {
	    get {return axesStyle;}
	    set {
		axesStyle = value;
		ApplyRepaintFlags(RepaintFlags.PlotAreaBackground);
	    }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[NoDocCollection]
	public CommandCollection Commands {
	    get {
		EnsureCommands(false, false, false);
		return commands;
	    }
	}

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag series. If true, it is possible to grab a series and drag it to another series.
        /// </summary>
	[Category("User Interaction")]
	[EldevexDescription("Chart.AllowDrag")]
	[DefaultValue(false)]
	public bool AllowDrag {
	    get {return (allowChanges & AllowChanges.AllowDrag) != 0;}
	    set {
		if (value) {
		    allowChanges |= AllowChanges.AllowDrag;
		}
		else {
		    allowChanges &= ~AllowChanges.AllowDrag;
		}

		// The permission flags are copied to of, so the setter keeps both in step.
		engine.m_chartAllowChanges = allowChanges;
	    }
	}

        /// <summary>
        /// Gets or sets a value indicating whether the crosshair lines are displayed.
        /// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool Crosshairs {
	    get {return ((chartStyles & ChartStyles.Crosshairs) != 0);}
	    set {SetChartStyle(ChartStyles.Crosshairs, value);}
	}

        /// <summary>
        /// Gets or sets a value indicating whether the tool tips window is displayed.
        /// </summary>
	[DefaultValue(true)]
	[Category("User Interaction")]
	[EldevexDescription("Chart.ToolTips")]
	public bool ToolTips {
	    get {return ((chartStyles & ChartStyles.ToolTips) != 0);}
	    set {SetChartStyle(ChartStyles.ToolTips, value);}
	}

        /// <summary>
        /// Gets or sets the format of the text in the tool tip.
        /// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string ToolTipFormat {
	    get {return templateName;}
	    set {templateName = value;}
	}

	[EldevexDescription("Chart.ContextMenus")]
	[DefaultValue(true)]
	[Category("User Interaction")]
	public bool ContextMenus {
	    get {return (chartStyles & ChartStyles.MenusOnDemand) != 0;}
	    set {SetChartStyle(ChartStyles.MenusOnDemand, value);}
	}

	[EldevexDescription("Chart.Highlight")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Category("User Interaction")]
	public HighlightAttributes Highlight {
	    get {return highlightAttributes;}
	}

        /// <summary>
        /// An existing object that manages the adding and deleting of series to and from the chart control.
        /// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[EldevexDescription("Chart.Personalize")]
	[Category("User Interaction")]
	public PersonalizeAttributes Personalize {
	    get {return personalizeAttributes;}
	}

        /// <summary>
        /// Gets the toolbar of the chart control.
        /// </summary>
		[EldevexDescription("Chart.ToolBar")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("User Interaction")]
		public ToolBar ToolBar {
			get {
				if (toolBar == null) {
					toolBar = new ToolBar(this);
					// The bar is registered with the chart when it is first read, then bound to
					// the command set so its buttons follow the commands.
					AddBar(toolBar);
					CommandBinder.BindToolBar(Commands, toolBar, false, InteractiveImage);
				}
				return toolBar;
			}
		}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolBar MenuBar {
			get {
				if (menuBar == null) {
					menuBar = new ToolBar(this);
					// A menu bar shows text only, and binding with true builds it as a menu.
					menuBar.ShowImages = false;
					AddBar(menuBar);
					CommandBinder.BindToolBar(Commands, menuBar, true, InteractiveImage);
				}
				return menuBar;
			}
		}

        /// <summary>
        /// Gets the legend box of the chart control.
        /// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[EldevexDescription("Chart.LegendBox")]
	[Category("Attributes")]
	public LegendBox LegendBox {
	    get {
		if (legendBox == null) {
		    legendBox = new LegendBox(this);
		    // The legend box is added as a dockable bar on first read, so reading the property
		    // adds it to the chart.
		    AddBar(legendBox);
		}
		return legendBox;
	    }
	}

        /// <summary>
        /// Gets the datagrid control of the chart control.
        /// </summary>
	[Category("Attributes")]
	[EldevexDescription("Chart.DataEditor")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public DataGrid DataGrid {
	    get {
		if (dataGrid == null) {
		    dataGrid = new DataGrid(this);
		    AddBar(dataGrid);
		}
		return dataGrid;
	    }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public ExtensionCollection Extensions {
	    get {
		if (extensions == null) {
		    extensions = new ExtensionCollection(this);
		}
		return extensions;
	    }
	}

        /// <summary>
        /// Gets or sets the border of the control. The border is a collection of adornments.
        /// </summary>
	[Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[EldevexDescription("Chart.Border")]
	[Category("Appearance")]
	public IBorderAdornment Border {
	    // The border and background are stored on the frame, and the setters route values as
	    // adornments.
	    get {return frame.Border as IBorderAdornment;}
	    set {SetBorder(value as IAdornment);}
	}

        /// <summary>
        /// Gets or sets the background for the entire control. The background is a collections of adornments.
        /// </summary>
	[Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[EldevexDescription("Chart.Background")]
	[Category("Appearance")]
	public IBackgroundAdornment Background {
	    get {return frame.Background as IBackgroundAdornment;}
	    set {SetBackground(value as IAdornment);}
	}

        /// <summary>
        /// Gets or sets the background that is used for the plot area. The plot area background is a collections of adornments.
        /// </summary>
	[EldevexDescription("Chart.PlotAreaBackground")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public IAdornment PlotAreaBackground {
	    get {return adornment;}
	    set {
		adornment = value;
		// The adornment is attached to this chart as its host before the repaint so it can draw
		// against the plot area.
		AttachAdornmentHost(adornment);
		ApplyRepaintFlags(RepaintFlags.PlotAreaBackground);
	    }
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public bool Zoom {
	    get {return isLoaded;}
	    set {
		if (!value)
		{
		    // Turning zoom off resets every axis, including secondary ones, so none stays zoomed
		    // while the others return to full scale.
		    Axis[]	axesx	=	this.GetAllAxes( true );
		    for (int t=0;t<axesx.Length;t++)
		    {
			Axis a = axesx[t];
			a.ZoomOff();
		    }
		    // Clear the flag before the surface reset and repaint so the repaint sees the unzoomed
		    // state.
		    isLoaded = false;
		    drawSurface.ResetState();
		    // Zooming out changes the visible range, so the axis scale must be recomputed along
		    // with the pane layout.
		    ApplyRepaintFlags(RepaintFlags.AxisScale | RepaintFlags.PersonalizePane);
		}
		else {
		    isLoaded = true;
		    // Turning zoom on only updates the pane; axis scales change once the user picks a zoom
		    // area.
		    ApplyRepaintFlags(RepaintFlags.PersonalizePane);
		}
	    }
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public Printer Printer {
	    get {
		if (printer == null) {
		    printer = new Printer(this);
		}
		return printer;
	    }
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public CultureInfo Culture {
	    get {return cultureAmbient.Get(null);}
	    set {
		cultureAmbient.Set(value);
		// Reset these to pick up new localized strings
		if (resourceSet2 != null) {
		    resourceSet2.Dispose();
		    resourceSet2 = null;
		}
		// Commands that already exist are re-initialized with the new culture's strings; if none
		// exist yet they pick up the culture when first created.
		if (commands != null) {
		    ResourceSet resources = GetResourceSet("Tools.Commands", null);
		    ((ICommandCollection)commands).Init(resources, -1, -1, -1, -1, this);
		}

		// Localized text can change size, so the layout is redone as well as the repaint.
		ApplyRepaintFlags(RepaintFlags.ResizeRender | RepaintFlags.AmbientChanged);
    	    }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public RealTimeSettings RealTime {
	    get {return dataValues.RealTime;}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Rectangle ChartAreaRectangle {
	    // Layout is brought up to date first so the rectangle reflects the current size.
	    get {UpdateSizeNow(); return engine.m_rcControl;}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[EldevexDescription("Chart.PageColor")]
	public Color PageColor {
	    // An empty colour means the default page colour is used.
	    get {return pageColor.IsEmpty ? this.DefaultPageColor : pageColor;}
	    set {pageColor = value; ApplyRepaintFlags(RepaintFlags.PlotAreaBackground);}
	}

        /// <summary>
        /// Redoes the chart's axis scale and gridlines. The axes scale will automatically be recalculated when necessary, however if the chart is seeded with pre-existing data, the axes range may not be initially calculated correctly and will have to be recalculated in code.
        /// </summary>
	public void RecalculateScale() {
	    // Clear the pending scale bit first so a deferred update does not recalculate the scale a
	    // second time after this call.
	    engine.m_pendingUpdates &= ~RepaintFlags.Scale;	// flush any pending updates. We're just about to do what's asked anyway.
	    dataSet.RecalculateScale();
	    // A new scale can change label widths, so the layout is redone as well as the axes.
	    ApplyRepaintFlags(RepaintFlags.ControlLayout | RepaintFlags.AxisScale);
	}

        /// <summary>
        /// Use this to tell the chart to hold off repaints while you initialize it via  code when there are lots of properties to set.
        /// </summary>
        /// <seealso cref="EndUpdate"></seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void BeginUpdate() {
	    // Layout is suppressed through a counter on the frame; every BeginUpdate must be matched
	    // by exactly one EndUpdate or CancelUpdate, or layout stays suppressed.
	    stateFlags |= ChartStateFlags.updating;
	    frame.IgnoreLayout++;
	}

        /// <summary>
        /// Use this to tell the chart to resume repainting after being in a suspended state from initializing from code or other chart operation.
        /// </summary>
        /// <seealso cref="BeginUpdate"></seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void EndUpdate() {
	    frame.IgnoreLayout--;
	    stateFlags &= ~ChartStateFlags.updating;
	    // Repaint flags gathered while updating are applied in one pass here.
	    ApplyRepaintFlags(engine.m_pendingUpdates);
	}

        /// <summary>
        /// Use this to cancel any updates that were initializing from code or other chart operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
	public void CancelUpdate() {
	    frame.IgnoreLayout--;
	    stateFlags &= ~ChartStateFlags.updating;
	    // Unlike EndUpdate, the gathered repaint flags are discarded, so changes made during the
	    // update are not drawn until something else triggers a repaint.
	    engine.m_pendingUpdates = 0;
	}
    }
}
