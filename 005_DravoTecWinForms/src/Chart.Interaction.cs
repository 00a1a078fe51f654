/*
 * Handles the chart control's interaction with users and its host. It picks point attribute sets
 * per gallery, pairs highlight locks, and turns mouse wheel and key input into axis scrolling.
 * Container, frame layout, data and adornment callbacks become repaint flags through
 * ApplyRepaintFlags or invalidation of drawSurface. OnPaint reads the pending Frame and Layout
 * bits in engine.m_pendingUpdates, recalculates layout first when needed, and then paints the
 * frame. It also exports the current view to a stream or the clipboard, and hit-tests points
 * against child controls or the draw surface.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.IO;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using System.Drawing.Imaging;
using System.Security;
using System.Runtime.Serialization;

namespace DravoTec.WinForms
{
    public partial class Chart:Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
    {
        /// <summary>
        /// Returns one cached PointAttributes instance per case, held in static fields, so every
        /// chart and every caller gets the same object and any change to it is seen by all of them.
        /// Lines gets line width 2 and marker size 4, Bar gets default attributes, and Pie chooses
        /// between two border styles depending on the target. Any other gallery returns null.
        /// </summary>
        internal static PointAttributes SelectPointAttributes(DravoTec.WinForms.Gallery gallery, object target)
        {
            // Becomes true only when target is an IHighlightManager whose CanHighlight for Series,
            // with an empty SeriesPointInfo, answers anything other than No.
            bool stylingable = false;
            DravoTec.WinForms.Internal.Highlight.IHighlightManager manager;
            switch (gallery)
            {
                case DravoTec.WinForms.Gallery.Lines:
                    // Built on the first Lines request only; later calls return the same instance
                    // without resetting its width or marker size.
                    if (defaultPointAttributes == null)
                    {
                        defaultPointAttributes = new PointAttributes();
                        defaultPointAttributes.Line.Width = 2;
                        defaultPointAttributes.MarkerSize = 4;
                    }
                    return defaultPointAttributes;
                case DravoTec.WinForms.Gallery.Bar:
                    if (selectedPointAttributes == null)
                    {
                        selectedPointAttributes = new PointAttributes();
                    }
                    return selectedPointAttributes;
                case DravoTec.WinForms.Gallery.Pie:
                    stylingable = false;
                    manager = target as DravoTec.WinForms.Internal.Highlight.IHighlightManager;
                    if (manager != null)
                    {
                        if (manager.CanHighlight
                            (DravoTec.WinForms.Internal.Highlight.HighlightType.Series,
                            new DravoTec.WinForms.Internal.Highlight.SeriesPointInfo()
                            ) != DravoTec.WinForms.Internal.Highlight.Highlightable.No
                            )
                        {
                            stylingable = true;
                        }
                    }
                    // Example: a null target, or one that is not a highlight manager, leaves
                    // stylingable false and yields the attributes with borders drawn between
                    // segments.
                    if (!stylingable)
                    {
                        if (hoverPointAttributes == null)
                        {
                            hoverPointAttributes = new PointAttributes();
                            hoverPointAttributes.Border.BetweenSegments = true;
                            hoverPointAttributes.Border.Width = 2;
                        }
                        return hoverPointAttributes;
                    }
                    if (sharedPointAttributes == null)
                    {
                        sharedPointAttributes = new PointAttributes();
                        sharedPointAttributes.Border.Width = 2;
                    }
                    return sharedPointAttributes;
            }

            // Callers must expect null here for galleries outside Lines, Bar and Pie.
            return null;
        }

        /// <summary>
        /// Does nothing while highlighting is disabled. Otherwise it shows source highlighted as if
        /// by the right button, takes one lock on the manager and marks the command router pending
        /// until ReleaseHighlight runs.
        /// </summary>
        internal void ShowHighlightAt(IUIObject source)
        {
            DravoTec.WinForms.Internal.Highlight.IHighlightManager manager = highlightAttributes;
            if (!highlightAttributes.Enabled)
                return;
            manager.ShowHighlightedObject(source, MouseButtons.Right);
            highlightLocked = true;
            // The lock taken here is balanced by the single Lock(-1) in ReleaseHighlight; highlightLocked
            // records that it is held, so repeated releases never unlock twice.
            manager.Lock(1);
            commandRouter.isPending = true;
        }

        /// <summary>
        /// Only undoes a lock taken by ShowHighlightAt, so a second call, or a call without a prior
        /// show, returns at once. When flag is true, the highlight is cleared after the lock count
        /// is lowered.
        /// </summary>
        internal void ReleaseHighlight(bool flag)
        {
            if (!highlightLocked)
                return;
            highlightLocked = false;
            DravoTec.WinForms.Internal.Highlight.IHighlightManager manager = highlightAttributes;
            manager.Lock(-1);
            if (flag)
                manager.ClearHighlight(null);
        }

        /// <summary>
        /// Each call wraps a new Graphics from CreateGraphics; this method does not dispose it.
        /// </summary>
        private IGraphicsEx GetGraphics()
        {
            return new GraphicsEx(this.CreateGraphics());
        }

        /// <summary>
        /// Falls back to white when there is no parent, or when reading the parent's BackColor
        /// throws SecurityException.
        /// </summary>
        private Color DefaultPageColor
        {
            get
            {
                Color result;
                try
                {
                    result = this.Parent == null ? Color.White : this.Parent.BackColor;
                }
                catch (SecurityException)
                {
                    result = Color.White;
                }
                return result;
            }
        }

        void IAmbientDisplay.ShowContextMenu(Point position, IUIObject element, bool useDefaultMenu)
        {
            this.drawSurface.ShowContextMenu(position, element, useDefaultMenu);
        }

        void IAmbient.SetFocus()
        {
            Focus();
        }

        #region Interface Implementations

        #region IContainerX
        /// <summary>
        /// Returns null until drawSurface exists.
        /// </summary>
        Graphics IContainerX.CreateGraphics()
        {
            if (drawSurface == null) return null;
            return drawSurface.CreateGraphics();
        }

        void IContainerX.Invalidate(Rectangle r)
        {
            // While SuppressInvalidate is set, nothing is invalidated and the Data repaint flag is
            // not queued either.
            if ((stateFlags & ChartStateFlags.SuppressInvalidate) != 0)
                return;

            // An empty rectangle means the whole draw surface is invalidated.
            if (r.IsEmpty)
                drawSurface.Invalidate();
            else
                drawSurface.Invalidate(r);

            // Queues a data repaint for the next paint pass in addition to the invalidation.
            engine.m_pendingUpdates |= RepaintFlags.Data;
        }

        object IContainerX.Window { get { return drawSurface; } }
        #endregion

        #region IChart
        /// <summary>
        /// Maps each frame layout phase to repaint flags. Layout moves drawSurface to e.m_rect.
        /// PreLayoutPaint also lays out the area, tells it whether the frame is printing, and
        /// passes e.m_rect by reference so it can be adjusted. Other states fall through with no
        /// effect.
        /// </summary>
        void IFrameClient.LayoutClient(BarLayoutEventArgs e, LayoutClientState state)
        {
            switch(state)
            {
                case LayoutClientState.Layout:
                    drawSurface.SetBounds(e.m_rect.X, e.m_rect.Y, e.m_rect.Width, e.m_rect.Height);
                    ApplyRepaintFlags(RepaintFlags.Reposition | RepaintFlags.Resize);
                    break;
                case LayoutClientState.PreLayout:
                    ApplyRepaintFlags(RepaintFlags.Recalc);
                    break;
                case LayoutClientState.PreLayoutPaint:
                    ApplyRepaintFlags(RepaintFlags.Resize);
                    LayoutArea(e.m_gx, ((e.m_flags & LayoutFlag.Print) != 0), ref e.m_rect );
                    break;
                case LayoutClientState.LayoutPaint:
                    ApplyRepaintFlags(RepaintFlags.Resize);
                    break;
            }
        }

        void IChartBase.OnMouseDown(DravoTec.WinForms.HitTestEventArgs e)
        {
            OnMouseDown(e);
        }

        void IChartBase.OnMouseUp(DravoTec.WinForms.HitTestEventArgs e)
        {
            OnMouseUp(e);
        }

        void IChartBase.OnMouseMove(DravoTec.WinForms.HitTestEventArgs e)
        {
            OnMouseMove(e);
        }

        void IChartBase.OnMouseClick(DravoTec.WinForms.HitTestEventArgs e)
        {
            OnMouseClick(e);
        }

        void IChartBase.OnMouseDoubleClick(DravoTec.WinForms.HitTestEventArgs e)
        {
            OnMouseDoubleClick(e);
        }
        #endregion

        #region IDataAmbient

        /// <summary>
        /// Marks the affected marker region on the draw surface before the grid bar is considered.
        /// </summary>
        void DravoTec.WinForms.Internal.IDataAmbient.InvalidatePoint(int range, DravoTec.WinForms.Internal.GalleryProp flags, bool redraw, bool mode, int iShape)
        {
            drawSurface.InvalidateMarkerRegion(range, flags, redraw, mode, iShape);

            // The bar in dataGrid is repainted only when it is visible.
            if (CommandBinder.IsBarVisible(dataGrid))
                dataGrid.Repaint();
        }

        void DravoTec.WinForms.Internal.IDataAmbient.ScrollPlotArea(int range, bool ingnoreType, bool redraw)
        {
            drawSurface.InvalidateScrollBand(range, ingnoreType, redraw);
        }

        /// <summary>
        /// Returns null when there is no DataSource, but an empty collection when a source exists
        /// and no provider can be resolved for it, so callers can tell "no source" from
        /// "unrecognized source".
        /// </summary>
        System.ComponentModel.PropertyDescriptorCollection DravoTec.WinForms.Internal.IDataAmbient.CurrentDataSourceColumns
        {
            get
            {
                if (DataSource == null)
                    return null;

                Internal.IDataProvider provider = DataSourceSettings.ResolveDataProvider();
                if (provider == null) 
                    return new PropertyDescriptorCollection(new PropertyDescriptor[0]);

                return provider.GetItemProperties();
            }
        }

        /// <summary>
        /// Unlike CurrentDataSourceColumns, an unrecognized source here yields null rather than an
        /// empty collection.
        /// </summary>
        System.ComponentModel.PropertyDescriptorCollection DravoTec.WinForms.Internal.IDataAmbient.GetDataSourceColumns(object dataSource)
        {
            Internal.IDataProvider provider = DataSourceSettings.DetectDataProvider(dataSource, this);
            if (provider == null) return null;
            return provider.GetItemProperties();
        }
        #endregion

        #region IAdornmentHost
        /// <summary>
        /// Example mapping: redraw false queues AllForce whatever layout is; redraw true with
        /// layout queues Frame and Layout; redraw true alone queues only Frame.
        /// </summary>
        void IAdornmentHost.OnAdornmentDirty(bool redraw, bool layout)
        {
            if (!redraw)
                ApplyRepaintFlags(RepaintFlags.AllForce);
            else if (layout)
                ApplyRepaintFlags(RepaintFlags.Frame | RepaintFlags.Layout);
            else
                ApplyRepaintFlags(RepaintFlags.Frame);
        }

        /// <summary>
        /// paint true also requests a layout pass; false queues a frame repaint only.
        /// </summary>
        void IAdornmentHost.RecalcLayout(bool paint)
        {
            ApplyRepaintFlags(paint ? RepaintFlags.Frame | RepaintFlags.Layout : RepaintFlags.Frame);
        }
        #endregion

        #endregion

        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        protected internal new void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        protected internal new void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Repaints the control when the hooked parent's BackColor changes.
        /// </summary>
        private void OnBackColorChange(object sender, EventArgs args)
        {
            Invalidate();
        }

        /// <summary>
        /// Whenever we assign our control to another parent's control, we will need to hook up
        /// to a new BackColorChanged event (UpdateStyles, reparenting, etc).
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            // A SecurityException from touching Parent is swallowed, which also skips the
            // Invalidate call below.
            try
            {
                if (Parent != null)
                {
                    // The handler is created once and reused so that the later -= removes the very
                    // delegate that was added.
                    if (backColorHandler == null)
                        backColorHandler = new EventHandler(OnBackColorChange);
                    Parent.BackColorChanged += backColorHandler;
                    backColorSource = Parent;
                }
                else
                {
                    // backColorSource holds the parent that was hooked, because Parent is already null when the
                    // control is detached.
                    if (backColorSource != null)
                    {
                        backColorSource.BackColorChanged -= backColorHandler;
                        backColorSource = null;
                    }
                }

                // Repaints after every parent change so the control picks up the new surroundings.
                Invalidate();
            }
            catch (SecurityException) { }
        }

        /// <summary>
        /// Sets the focus on this control
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            // A keyboard extension that reports it handled the focus change stops the base
            // handler, so the GotFocus event is not raised.
            if (extensions != null && extensions.InvokeExtensionMethod(ExtensionKind.Keyboard, IKeyboardXMethod.SetFocus, new object[] { true }))
                return;
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Handles the loss of focus on this control
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            // As with focus gain, a handling extension suppresses the base LostFocus processing.
            if (extensions != null && extensions.InvokeExtensionMethod(ExtensionKind.Keyboard, IKeyboardXMethod.SetFocus, new object[] { false }))
                return;
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Converts mouse wheel movements to scrolling
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // One wheel notch is 120 units of Delta, and integer division drops the rest. Example:
            // Delta -120 in a vertical chart adds 1 to ScrollPosition. A Delta of 60 truncates to
            // 0, so the position stays the same but OnUserScroll is still raised.
            if (!this.engine.m_bHorizontal)
                this.AxisX.ScrollPosition -= e.Delta / 120; // Negated because physical scrolling down means rolling down which means toward higher range.
            else
                this.AxisX.ScrollPosition += e.Delta / 120;

            OnUserScroll(new AxisEventArgs(this.AxisX));
        }

        /// <summary>
        /// Handles keyboard input
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            int dx = 0, dy = 0;

            // Order matters here: a keyboard extension sees the key first, then the base KeyDown
            // event, then an active highlight, and only unhandled keys reach scrolling.
            if (extensions != null && extensions.InvokeExtensionMethod(ExtensionKind.Keyboard, IKeyboardXMethod.KeyDown, new object[] { e }))
                return;

            base.OnKeyDown(e);

            if (e.Handled)
                return;

            // While a highlight is active, it consumes every remaining key and no scrolling
            // happens.
            if (highlightAttributes.IsHighlighting)
            {
                highlightAttributes.HandleKey(true, e, drawSurface);
                return;
            }

            switch (e.KeyCode)
            {
                // A page step is engine.m_nNumMark divided by AxisX.CurrentStep, truncated to int.
                // Example: 20 and 4 give a move of 5 positions.
                case Keys.PageDown: dx = (int)(engine.m_nNumMark / AxisX.CurrentStep); break;
                case Keys.PageUp: dx = -(int)(engine.m_nNumMark / AxisX.CurrentStep); break;
                // End moves exactly to ScrollSize and Home moves to position 0, both expressed as
                // offsets from the current ScrollPosition.
                case Keys.End: dx = AxisX.ScrollSize - AxisX.ScrollPosition; break;
                case Keys.Home: dx = -AxisX.ScrollPosition; break;
                case Keys.Left: dx = -1; break;
                case Keys.Right: dx = 1; break;
                case Keys.Up: dy = 1; break;
                case Keys.Down: dy = -1; break;
            }

            if (engine.m_bHorizontal)
                AdornmentRenderer.Swap(ref dx, ref dy);

            // Each axis is scrolled and reported on its own, and no event is raised for an axis
            // whose offset stayed 0.
            if (dx != 0)
            {
                AxisX.ScrollPosition += dx;
                OnUserScroll(new AxisEventArgs(this.AxisX));
            }

            if (dy != 0)
            {
                AxisY.ScrollPosition += dy;
                OnUserScroll(new AxisEventArgs(this.AxisY));
            }
        }

        /// <summary>
        /// Handles keyboard input
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (extensions != null &&
                extensions.InvokeExtensionMethod(ExtensionKind.Keyboard,
                IKeyboardXMethod.KeyUp,
                new object[] { e }))
            {
                return;
            }
            base.OnKeyUp(e);

            // Key releases reach the highlight only after the extension and the base KeyUp
            // handling have passed on them.
            if ( highlightAttributes.IsHighlighting )
                highlightAttributes.HandleKey(false, e, drawSurface);
        }

        // This will be called whenever the programmer has requested this control be destroyed.
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Auto-save runs only for unsaved changes when the handle is destroyed outside
            // Dispose. While disposing, Disposing is true and nothing is saved.
            if (personalizeAttributes.AutoSave &&
                Dirty &&
                !Disposing)
            {
                personalizeAttributes.Save();
            }
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Marks the frame as sized before the base resize logic runs, then queues a frame
            // repaint.
            frame.HasSize = true;

            base.OnResize(e);
            ApplyRepaintFlags(RepaintFlags.Frame);
        }

        /// <summary>
        /// Handles drawing the control
        /// </summary>
        /// <param name="e">The PaintEventArgs.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting is skipped entirely while the chart is serializing.
            if (IsSerializing)
                return;

            IGraphicsEx igx = new GraphicsEx(e.Graphics);
            Rectangle rc = ClientRectangle;

            // Layout is recalculated only when Frame is pending. The second argument is true only
            // when both Frame and Layout are pending, so Frame alone passes false.
            if ((engine.m_pendingUpdates & RepaintFlags.Frame) != 0)
            {
                RecalculateLayout(igx, (engine.m_pendingUpdates & (RepaintFlags.Frame | RepaintFlags.Layout)) == (RepaintFlags.Frame | RepaintFlags.Layout));
            }

            // rc starts as the full client rectangle and is passed by reference to the frame's
            // paint.
            this.frame.Paint(igx, ref rc, PaintBar.Default);
        }

        /// <summary>
        /// Runs at most once until ClearPendingFlag clears DefaultsSet, and never in design mode.
        /// </summary>
        internal void RestorePersonalization()
        {
            if (DesignMode)
                return;

            if ((stateFlags & ChartStateFlags.DefaultsSet) != 0)
                return;

            // Records the current settings as the default only when nothing can be restored yet
            // and restoring is enabled.
            if (!personalizeAttributes.CanRestore && personalizeAttributes.EnableRestore)
                personalizeAttributes.SetAsDefault();

            stateFlags |= ChartStateFlags.DefaultsSet;
        }

        internal void ClearPendingFlag()
        {
            stateFlags &= ~ChartStateFlags.DefaultsSet;
        }

        /// <summary>
        /// Retrieves the string translation of the Chart control.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Defines the desired size of an image created by a call to Export.
        /// </summary>
        /// <seealso cref="Chart.Export(FileFormat)"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size ExportImageSize
        {
            // The size is only stored here; the export methods read it when rendering.
            get { return exportImageSize; }
            set { exportImageSize = value; }
        }

        /// <summary>
        /// <see cref="Export(FileFormat, Stream)"/> saves the current view of the Chart into a stream in the specified format.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="stream"></param>
        /// <seealso cref="DravoTec.WinForms.Chart.ExportImageSize"/>
        public void Export(FileFormat format, Stream stream)
        {
            // Stream export is fully delegated to ExportToStream, whatever the format.
            ExportToStream(format, stream);
        }

        /// <summary>
        /// <see cref="Export(FileFormat)"/> copies the current view of the Chart to the clipboard in the specified format.
        /// </summary>
        /// <param name="format"></param>
        /// <seealso cref="DravoTec.WinForms.Chart.ExportImageSize"/>
        public void Export(FileFormat format)
        {
            switch (format)
            {
                case FileFormat.Metafile:                   
                    Metafile mtf;
                    // Renders the current view to a metafile and hands its enhanced metafile
                    // handle to the clipboard.
                    mtf = ResolveMetaFile( null );
                    AdornmentRenderer.CopyEnhMetafileToClipboard( this, 14, mtf.GetHenhmetafile() ); 
                    return;
                case FileFormat.Bitmap:						
                    // The bitmap can be disposed right after SetDataObject because true asks the
                    // clipboard to keep the data after the application exits.
                    Bitmap bmp = ResolveMetaBitmap( null ); 
                    Clipboard.SetDataObject( new DataObject( DataFormats.Bitmap, bmp ), true );
                    bmp.Dispose();
                    return;
                case FileFormat.Text:
                    // Text is written as little-endian UTF-16 without a byte order mark and
                    // decoded with Encoding.Unicode, the same encoding, so the characters
                    // round-trip exactly.
                    MemoryStream ms = new MemoryStream();
                    ExportText( ms, new UnicodeEncoding(false, false) );
                    char[] u = System.Text.Encoding.Unicode.GetChars(ms.ToArray());
                    StringBuilder sb = new StringBuilder( u.Length );
                    sb.Append( u );
                    Clipboard.SetDataObject( new DataObject(DataFormats.UnicodeText, sb), true );
					ms.Close();
                    return;
                default:
                    // Every other format, including ones that Export(format, stream) accepts,
                    // throws here.
                    throw new InvalidEnumArgumentException(string.Format( Culture, "Format not supported for the Clipboard ({0})", format.ToString()));
            }
        }

        /// <summary>
        /// Performs a hit test at the specified location.
        /// </summary>
        /// <param name="x">Horizontal coordinate where the test is executed</param>
        /// <param name="y">Vertical coordinate where the test is executed</param>
        /// <param name="absoluteLocation">True if the coordinates are relative to the plot surface</param>
        /// <returns>Hit test arguments structure</returns>
        public HitTestEventArgs HitTest(int x, int y, bool absoluteLocation)
        {
            Control control = null;
            IHitTest hittest;

            // With absoluteLocation, the coordinates are used unchanged against drawSurface.
            if (absoluteLocation)
            {
                control = drawSurface;
            }
            else
            {
                Point p = new Point(x, y);
                try
                {
                    // Example: a child at Left 10, Top 30 hit at (50, 40) is tested at (40, 10).
                    // When no child is found, or the lookup throws SecurityException, control
                    // stays null and the coordinates stay as given.
                    control = GetChildAtPoint(p);
                }
                catch (SecurityException)
                {
                }
                 
                if (control != null)
                {
                    x -= control.Left;
                    y -= control.Top;
                }
            }

            // The result always reports a single left-button click at the tested point, whatever
            // input actually occurred.
            System.Windows.Forms.MouseEventArgs mouseArgs 
                = new System.Windows.Forms.MouseEventArgs(MouseButtons.Left, 1, x, y, 0);

            // A dock bar host is tested through its dock bar; any other child, or none, falls back
            // to the draw surface.
            DockBarHost host = control as DockBarHost;
            if (host != null)
                hittest = host.GetDockBar();
            else
                hittest = drawSurface;

            IHitTestElement iter
                = hittest.HitTest(x, y);

            return new HitTestEventArgs(mouseArgs, control, iter);
        }

        /// <summary>
        /// Performs a hit test at the specified location.
        /// </summary>
        /// <param name="x">Horizontal coordinate where the test is executed</param>
        /// <param name="y">Vertical coordinate where the test is executed</param>
        /// <returns>Hit test arguments structure</returns>
        public HitTestEventArgs HitTest(int x, int y)
        {
            // Treats the coordinates as control-relative, so the child under the point is resolved
            // first.
            return HitTest( x, y, false );
        }

        /// <summary>
        /// Recalculates the layout of the chart immediately.
        /// </summary>
        public void UpdateSizeNow()
        {
            // Recalculates the layout at once through UpdateLayout rather than waiting for the
            // next repaint.
            UpdateLayout();
        }
    }
}
