/*
 * Implements the reset, zoom, adornment, repaint and style members of the chart control.
 * ResetByFlags takes a set of ChartOperation flags and clears, disposes or rebuilds each selected
 * part in a fixed order. The stateFlags Disposing bit decides whether parts are released for good
 * or replaced with defaults. ApplyUserZoom converts a pixel rectangle into value ranges on every
 * axis between UserZooming and UserZoom events. MarkPendingUpdates widens repaint flags before
 * merging them into the engine's pending set, and the property setters request repaints through
 * ApplyRepaintFlags.
 */
namespace DravoTec.WinForms
{
    using DravoTec.WinForms.Adornments;
    using DravoTec.WinForms.Internal;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Media;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;


    public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
    {
        /// <summary>Resets or releases the parts of the chart selected by the given operation flags.</summary>
        /// <param name="operation">The parts of the chart to reset.</param>
        private void ResetByFlags(ChartOperation operation)
        {
            // Read once at the start, this bit drives every later choice between releasing a part
            // for good and rebuilding it with defaults.
            bool disposing = (stateFlags & ChartStateFlags.Disposing) != 0;

            // The layout suppression counter is raised here and lowered at the end of the method,
            // so a reset nested inside another reset keeps layout off until the outer one
            // finishes.
            if (frame != null)
                frame.IgnoreLayout++;

            if ((operation & ChartOperation.Data) != 0)
            {
                // Both fields receive the same fresh instance, so later reads through either one
                // see the same empty data.
                dataSet = dataValues = new DataValues(this);
            }

            if ((operation & ChartOperation.SeriesAttributes) != 0)
            {
                if (seriesAttributes != null)
                {
                    ((IDisposable)seriesAttributes).Dispose();
                    seriesAttributes.Clear();
                    seriesAttributes = null;
                }

                // Point attributes are tied to series attributes, so resetting series always also
                // resets points, even if the caller did not ask for it.
                operation |= ChartOperation.PointAttributes;

                // Clearing the multi mask here is what makes HasMultiFlags report false after a
                // series reset.
                if (globalAttributes != null)
                    globalAttributes.MultiMask = MultiFlag.None;
            }

            if ((operation & ChartOperation.PointAttributes) != 0 && pointAttributes != null)
            {
                ((IDisposable)pointAttributes).Dispose();
                pointAttributes.Clear();
                pointAttributes = null;
            }

            if ((operation & ChartOperation.ConditionalAttributes) != 0 && conditionalAttributes != null)
            {
                ((IDisposable)conditionalAttributes).Dispose();
                conditionalAttributes.Clear();
                conditionalAttributes = null;
            }

            if ((operation & ChartOperation.Panes) != 0)
            {
                panes.Clear();
                axesXCollection.Clear();
            }

            if ((operation & (ChartOperation.AxisSections | ChartOperation.AxisScale)) != 0)
            {
                // GetAllAxes(true) is walked once, and each axis gets whichever of the two
                // operations was requested.
                foreach (Axis axis in GetAllAxes(true))
                {
                    if ((operation & ChartOperation.AxisSections) != 0)
                        axis.ReleaseSections();

                    if ((operation & ChartOperation.AxisScale) != 0)
                        axis.ResetScale();
                }
            }

            if ((operation & ChartOperation.Titles) != 0 && titles != null)
            {
                ((IDisposable)titles).Dispose();
                titles.Clear();
                titles = null;
            }

            if ((operation & ChartOperation.Labels) != 0)
            {
                // This step runs after the series attributes step, so when that flag is also set
                // seriesAttributes is already null and only the axis labels are reset.
                if (seriesAttributes != null)
                    seriesAttributes.ClearText();

                foreach (Axis axis in GetAllAxes(true))
                    axis.ResetLabels();
            }

            if ((operation & ChartOperation.Tools) != 0)
            {
                toolBar = null;
                menuBar = null;
                dataGrid = null;
                legendBox = null;

                // Personalization settings are disposed only on final disposal; a plain tools
                // reset drops the references to the other tools but keeps this object.
                if (personalizeAttributes != null && disposing)
                    personalizeAttributes.Dispose();

                commandRouter = null;
                UpdateDrawSurfaceControl(disposing);
            }

            if ((operation & ChartOperation.Adornments) != 0)
            {
                // On final disposal the adornments are released and nulled; otherwise the default
                // border and gradient background are installed again.
                if (disposing)
                {
                    AdornmentRenderer.SafeDispose(Background);
                    Background = null;
                    AdornmentRenderer.SafeDispose(Border);
                    Border = null;
                    AdornmentRenderer.SafeDispose(adornment);
                    adornment = null;
                }
                else
                {
                    ApplyDefaultBorder();
                    ApplyDefaultBackground();
                }
            }

            if ((operation & ChartOperation.Commands) != 0)
            {
                if (commands != null)
                {
                    commands.Dispose();
                    commands = null;
                }

                // Commands are rebuilt only when not disposing. If the Tools flag was also set,
                // toolBar and menuBar were already nulled above, so the rewiring below then has
                // nothing to do.
                if (!disposing)
                {
                    EnsureCommands(false, false, false);

                    if (toolBar != null)
                        ((IToolBar)toolBar).Commands = commands;

                    if (menuBar != null)
                        ((IToolBar)menuBar).Commands = commands;
                }
            }

            if (extensions != null && (operation & ChartOperation.Extensions) != 0)
            {
                if (disposing)
                {
                    // The items are copied into an array before the collection is reset, so the
                    // disposal loop walks a snapshot that does not depend on the emptied
                    // collection.
                    object[] items = new object[extensions.Count];
                    extensions.CopyTo(items, 0);
                    extensions.ResetCollection(false);

                    foreach (object item in items)
                    {
                        IDisposable disposable = item as IDisposable;
                        if (disposable != null)
                            disposable.Dispose();
                    }
                }
                else
                {
                    extensions.ResetCollection(true);
                }

                // The field is nulled in both branches, so the next access must start from a new
                // collection.
                extensions = null;
            }

            if ((operation & ChartOperation.DataSource) != 0)
            {
                if (disposing)
                    AdornmentRenderer.SafeDispose(dataSourceSettings);

                dataSourceSettings = null;
            }

            // This balances the increment at the top; the two are paired only when frame is
            // non-null at both points.
            if (frame != null)
                frame.IgnoreLayout--;
        }

        #region ZoomingOnAxis
        /// <summary>Zooms all axes to the given rectangle, in pixels, and publishes the zoom events.</summary>
        /// <param name="x">The X coordinate of the first corner.</param>
        /// <param name="y">The Y coordinate of the first corner.</param>
        /// <param name="x2">The X coordinate of the opposite corner.</param>
        /// <param name="y2">The Y coordinate of the opposite corner.</param>
        /// <remarks>
        /// <para>When using this version you should listen to <see cref="UserZooming" qualify="true" /> and <see cref="UserZoom" qualify="true" /> events to collect all zoom window definition you need in your application.</para>
        /// </remarks>
        internal void ApplyUserZoom(int x, int y, int x2, int y2)
        {
            // publish event to use which zoom rectangle we finished to define
            UserZoomingEventArgs e = new UserZoomingEventArgs(x, y, x2, y2);
            // Subscribers get the raw, unordered corners and can cancel the built-in zoom by
            // setting Handled.
            OnUserZooming(e);
            if (e.Handled)
                return;// do not continue if user handled event

            // For a horizontal chart each corner's x and y are exchanged, and then both pairs are
            // put in descending order. Otherwise both pairs go in ascending order; for example
            // x=200, x2=50 becomes x=50, x2=200.
            if (engine.m_bHorizontal)
            {
                AdornmentRenderer.Swap(ref x, ref y);
                AdornmentRenderer.Swap(ref x2, ref y2);

                if (x < x2)
                    AdornmentRenderer.Swap(ref x, ref x2);

                if (y < y2)
                    AdornmentRenderer.Swap(ref y, ref y2);
            }
            else
            {
                if (x > x2)
                    AdornmentRenderer.Swap(ref x, ref x2);

                if (y > y2)
                    AdornmentRenderer.Swap(ref y, ref y2);
            }

            // BeginUpdate and EndUpdate bracket the zooming of all axes, and UserZoom is raised
            // only after EndUpdate.
            BeginUpdate();
            Axis[] axes = GetAllAxes(true);

            foreach (Axis axis in axes)
            {
                // Null entries in the axis array are skipped.
                if (null == axis)
                    continue;

                if (axis.YAxis)
                {
                    // magnifying glass
                    double d1, d2;
                    // Y axes are zoomed between the values at pixel y2 and pixel y, which is the
                    // reverse of the corner order used for X axes.
                    d1 = axis.PixelToValue(y2);
                    d2 = axis.PixelToValue(y);
                    axis.Zoom(d1, d2);
                }
                else
                {
                    double min = axis.PixelToValue(x);
                    double max = axis.PixelToValue(x2);

                    // When the X axis is not using X data and does not show dates, its range is
                    // narrowed with the tolerant ceiling and floor helpers instead of using the
                    // raw converted values.
                    if (!engine.m_bUseXData && !axis.LabelsFormat.IsDateTime)
                    {
                        min = GeometryUtils.CeilingTolerant(min);
                        max = GeometryUtils.FloorTolerant(max);
                    }

                    axis.Zoom(min, max);
                }
            }

            EndUpdate();

            OnUserZoom(EventArgs.Empty);

        }
        #endregion
        /// <summary>
        /// Gives other internal code raw read and write access to the whole state bit set,
        /// including the Disposing bit that ResetByFlags reads.
        /// </summary>
        internal ChartStateFlags InternalFlag
        {
            get
            {
                return stateFlags;
            }
            set
            {
                stateFlags = value;
            }
        }

        /// <summary>
        /// Sets or clears only the IgnoreBackground bit and leaves the other state bits unchanged.
        /// </summary>
        internal bool IgnoreBackground
        {
            get
            {
                return ((stateFlags & ChartStateFlags.IgnoreBackground) != 0); // special flag
            }
            set
            {
                if (value)
                    stateFlags |= ChartStateFlags.IgnoreBackground;
                else
                    stateFlags &= ~ChartStateFlags.IgnoreBackground;
            }
        }

        /// <summary>Sets the background of the chart to the desired new value.</summary>
        /// <param name="background">The new background to set.</param>
        internal void SetBackground(IAdornment background)
        {
            // The adornment is stored on the frame, and the chart becomes its host when the value
            // is non-null. A null value just clears it.
            frame.Background = background;
            if (null != background)
            {
                background.Host = this;
            }
            ApplyRepaintFlags((RepaintFlags)0x102020);
        }

        /// <summary>Sets the border of the chart to the desired new value.</summary>
        /// <param name="border">The new border.</param>
        internal void SetBorder(IAdornment border)
        {
            frame.Border = border;
            if (null != border)
            {
                border.Host = this;
            }
            // Unlike SetBackground, a border change re-evaluates the double-buffer style instead
            // of applying repaint flags.
            UpdateDoubleBufferStyle();
        }


        /// <summary>Sets default gradient background to the component.</summary>
        private void ApplyDefaultBackground()
        {
            // ResetByFlags calls this, together with ApplyDefaultBorder, when the adornments are
            // reset without disposing.
            SetBackground(new GradientBackground((GradientType)1));
        }

        /// <summary>Sets default border to the component.</summary>
        private void ApplyDefaultBorder()
        {
            SetBorder(new ImageBorder((ImageBorderType)18));
        }

        /// <summary>
        /// The flags are expanded in a cascade, and because the parameter is passed by ref, the
        /// caller sees the expanded set. Bit 0x4000 or 0x200000 adds 0x1000, 0x1000 adds 0x2f, and
        /// any bit in 0xcf adds 16. For example, 0x4000 becomes 0x503f, and that whole set is ORed
        /// into the engine's pending updates.
        /// </summary>
        void MarkPendingUpdates(ref RepaintFlags flags)
        {
            // This bit raises AttributesChanged before any expansion, and it is still merged into
            // the pending updates afterwards.
            if (((int)flags & 0x2000000) != 0)
            {
                OnAttributesChanged(EventArgs.Empty);
            }
            if (((int)flags & 0x204000) != 0)
            {
                flags |= (RepaintFlags)0x1000;
            }
            if (((int)flags & 0x1000) != 0)
            {
                flags |= (RepaintFlags)0x2f;
            }
            if (((int)flags & 0xcf) != 0)
            {
                flags |= (RepaintFlags)16;
            }
            engine.m_pendingUpdates |= flags;
        }


        /// <summary>Makes sure the names of the built-in palette schemes have been loaded.</summary>
        private void LoadPalettes()
        {
            // The check on labelNames runs without the lock, and the fill is guarded again by
            // paletteNames inside a lock on the Chart type. Once labelNames is set, later calls
            // return at once.
            if (null == labelNames)
            {
                lock (typeof(Chart))
                {
                    if (null == paletteNames)
                    {
                        // load palette schemes names
                        paletteNames = new string[10];
                        builtInPalette.GetSubPalettes("Default", paletteNames, new int[] { 0 });
                        builtInPalette.GetSubPalettes("Schemes", paletteNames, new int[] { -1, 1, 6, 8 });
                        builtInPalette.GetSubPalettes("Schemes2", paletteNames, new int[] { -1, 2, 5 });
                        builtInPalette.GetSubPalettes("DravoTec6", paletteNames, new int[] { -1, -1, 4, 3 });
                        builtInPalette.GetSubPalettes("Schemes3", paletteNames, new int[] { 7 });
                        builtInPalette.GetSubPalettes("HighContrast", paletteNames, new int[] { 9 });
                    }

                    labelNames = paletteNames;
                }
            }
        }

        /// <summary>Checks if the chart has been dirtied by a multimask.</summary>
        /// <returns>True if gallery has been changed, false otherwise.</returns>
        internal bool HasMultiFlags()
        {
            // This is true only while series attributes exist and the global multi mask is not
            // None.
            return (seriesAttributes != null && globalAttributes.MultiMask != MultiFlag.None);
        }

        void InitializeRandomData()
        {
            // Nothing is generated while the chart is being built from designer output or is being
            // serialized.
            if (IsInitializingFromDesignerOutput || IsSerializing)
                return;

            ((IDataEx)dataValues).RandomIfNeeded(RandomFlags.None);
            // This requires seriesAttributes to be non-null, which does not hold right after
            // ResetByFlags with the SeriesAttributes flag.
            seriesAttributes.LoadFromData(dataSet);
        }

        /// <summary>Gets or sets a value indicating whether the chart is drawn with anti-aliasing.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Antialiasing
        {
            get
            {
                // Bit 8 is masked out, so only the other bits count. The value 8 reads as false,
                // while 11 leaves 3 and reads as true.
                return ((int)smoothFlags & ~8) != 0;
            }
            set
            {
                // Turning it off stores 0 when the NoTextSmoothing style is set and 8 otherwise.
                // The getter reports false in both cases.
                if (value)
                    smoothFlags = (SmoothFlags)11;
                else
                    smoothFlags = HasChartStyle(ChartStyles.NoTextSmoothing) ? (SmoothFlags)0 : (SmoothFlags)8;

                ApplyRepaintFlags((RepaintFlags)0x110020);
            }
        }

        /// <summary>Gets or sets the gallery type used by all series.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(false)]
        public Gallery Gallery
        {
            get
            {
                // Forwards straight to the global attributes; no repaint is requested here.
                return globalAttributes.Gallery;
            }
            set
            {
                globalAttributes.Gallery = value;
            }
        }

        /// <summary>Gets or sets the object holding the attributes of the current gallery type.</summary>
        [EldevexDescription("Chart.GalleryAttributes")]
        [Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4041.29513", typeof(UITypeEditor))]
        [Browsable(false)]
        [Category("Attributes")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public object GalleryAttributes
        {
            get
            {
                return globalAttributes.GalleryType;
            }
            set
            {
                // A Gallery value is routed through the Gallery property. Any value that is not an
                // IGalleryType is ignored without an error.
                if (typeof(Gallery).IsInstanceOfType(value))
                {
                    Gallery = (Gallery)value;
                    return;
                }

                IGalleryType galleryType = value as IGalleryType;
                if (galleryType == null)
                    return;

                int subType;
                // A non-zero key from registration is used with sub type 0. Otherwise the key and
                // sub type are looked up from the existing extensions.
                int gallery = Extensions.RegisterExtension(galleryType);
                if (gallery != 0)
                    subType = 0;
                else
                    gallery = extensions.GetGalleryKey(galleryType, out subType);

                // Change warnings are switched off only while the gallery entry is activated, and
                // are restored right after.
                globalAttributes.WarnOfGalleryChange = false;
                globalAttributes.ActivateGalleryEntry((Gallery)gallery, subType, galleryType, value as IGalleryTypeEx, false);
                globalAttributes.WarnOfGalleryChange = true;
                Repaint((RepaintFlags)0xf0000);
                ApplyRepaintFlags((RepaintFlags)0x1f003f);

                // In design mode the sample data is refreshed so the designer shows the new
                // gallery type.
                if (IsDesignMode)
                    RandomData.Update();
            }
        }

        /// <summary>Gets or sets additional chart styles.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartStyles ExtraStyle
        {
            get
            {
                return chartStyles;
            }
            set
            {
                // The old value is kept so the method can tell which style bits actually changed.
                ChartStyles oldStyle = chartStyles;
                SetChartStyles(value);

                // The double buffer is reconfigured only when bit 0x2 or bit 0x400 changed. For
                // example, going from 0x2 to 0 triggers it, but going from 0x2 to 0x3 does not.
                if (((int)chartStyles & 0x2) != ((int)oldStyle & 0x2) || ((int)chartStyles & 0x400) != ((int)oldStyle & 0x400))
                    ConfigureDoubleBuffer();

                // A repaint is requested after every assignment, even when the styles did not
                // change.
                ApplyRepaintFlags((RepaintFlags)0x30);
            }
        }

    }
}
