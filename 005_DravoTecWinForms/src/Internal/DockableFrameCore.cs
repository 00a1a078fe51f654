using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// A border where you can place contents and a background adornment.
	/// </summary>
	public abstract class DockableFrameCore: IPersistable, IFrame
	{
		//
		// internal data
		private IFrameClient frameClient;
		private RECT barGaps;
		private IAdornmentHost adornmentHost;
		private IAdornment border;
		private IAdornment background;
		private Rectangle drawRect;
		private Rectangle backRect;
		private Point origin;
		private FrameFlags frameFlags;
		private Rectangle insideRect;
		private int ignoreLayout;
		private Title title;
		private ArrayList bars;

        /// <summary>
        /// Gets or sets a rectangle that bounds all bars.
        /// </summary>
        public abstract Rectangle OutsideRectangle 
        {
			get;set;
		}

        /// <summary>
        /// Called after a bar has been added.
        /// </summary>
        /// <param name="bar">Specifies the added bar.</param>
        public abstract void PostAdd(IDockableBar bar);
		//
		// .ctor
		//
		/// \brief Initializes a new instance of the DockableFrameCore class.
		protected DockableFrameCore(IFrameClient frameClient)
		{
			this.frameClient = frameClient;
			this.origin = new Point(0, 0);
			this.bars = new ArrayList();
			this.adornmentHost = frameClient as IAdornmentHost;
		}

		public void Dispose()
		{
			++this.IgnoreLayout;
			if(this.border != null) {
				((IDisposable)this.border).Dispose();
				this.border = null;
			}
			if(this.background != null) {
				((IDisposable)this.background).Dispose();
				this.background = null;
			}
		}
        /// <summary>
        /// Gets or sets the border.
        /// </summary>
        public IAdornment Border {
			get
			{
				return this.border;
			}
			set
			{
				this.border = value;
				if(this.border != null)
					this.border.Host = adornmentHost;
				GetAdornmentInfo(this.border);
				adornmentHost.RecalcLayout(true);
			}
		}
        /// <summary>
        /// Gets or sets the background area.
        /// </summary>
        public IAdornment Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;
				if(this.background != null)
					this.background.RecalcLayout(AdornmentItem.Background, ref this.drawRect, ref this.backRect, 0);
			}
		}

		/// \brief Gets the AmbientFrame that hosts this frame.
		public IFrameAmbient Ambient
		{
			get
			{
				return this.frameClient;
			}
		}
		/// \brief Gets whether this frame has a border.
		public bool FullBorder
		{
			get
			{
				return (this.frameFlags & FrameFlags.DrawRectValid) != 0;
			}
		}
		/// \brief Gets or sets a value indicating whether this frame already has a computed size.
		public bool HasSize
		{
			get
			{
				return (this.frameFlags & FrameFlags.HasSize) != 0;
			}
			set
			{
				if(value)
					this.frameFlags |= FrameFlags.HasSize;
				else
					this.frameFlags &= ~FrameFlags.HasSize;
			}
		}
        /// <summary>
        /// Gets or sets a value indicating whether layout requests are ignored.
        /// </summary>
        public int IgnoreLayout
		{
			get
			{
				return this.ignoreLayout;
			}
			set
			{
				this.ignoreLayout = value;
			}
		}
		/// \brief Gets the point where content area start.
		public Point Origin 
		{
			get
			{
				return this.origin;
			}
		}
		/// \brief Gets the content rectangle.
		public Rectangle InsideRectangle
		{
			get
			{
				return this.insideRect;
			}
		}
		/// \brief Gets the gaps given by the bars.
		public RECT Gaps
		{
			get
			{
				return this.barGaps;
			}
		}

        /// <summary>
        /// Gets the border info.
        /// </summary>
        /// <param name="info">Specifies a structure containing adornment data to be filled with.</param>
        public IAdornment GetAdornmentInfo(ref AdornmentInfo info)
		{
			this.frameClient.GetAdornmentInfo(ref info);
			return this.border;
		}

        /// <summary>
        /// Recalculates the frame layout. 
        /// </summary>
        /// <param name="gx">Specifies the graphics object used to paint. You can specify null if the graphics object does not matter for layout (for example, only few regions are changed within same scale).</param>
        /// <param name="flags">Specifies layout flags.</param>
        public void RecalcLayout(IGraphicsEx gx, LayoutFlag flags)
		{
			Rectangle r = OutsideRectangle;
			this.LayoutFrame(gx, flags, ref r);
		}
		/// \brief Recalculates the layout.
		/// \param gx The Graphics object.
		/// \param flags A LayoutFlag value specifing the layout request.
		/// \param rect A Rectangle object indicating the area to be filled by bars and content.
		internal void LayoutFrame(IGraphicsEx gx, LayoutFlag flags, ref Rectangle rect)
		{
			IAdornment adornment;
			RECT gaps;
			bool bTransparent, bCalcDraw;
			BarLayoutEventArgs ble;
			Rectangle rClient;

			// A nonzero IgnoreLayout skips every layout request. Dispose raises it so that a
			// layout arriving after disposal does nothing.
			if(this.ignoreLayout != 0)
				return;
			adornment = this.border;
			// Until HasSize is set there is no size to lay out against. A full-layout request is
			// recorded in FrameFlags.FullLayoutPending so that the next sized layout refreshes the
			// adornment info first.
			if((this.frameFlags & FrameFlags.HasSize) == 0) {
				if((flags & LayoutFlag.FullLayout) != 0)
					this.frameFlags |= FrameFlags.FullLayoutPending;
				return;
			}
			// A zero width or height (for example a minimized control) leaves the previous layout
			// in place.
			if(rect.Width == 0 || rect.Height == 0)
				return;
			// Painting without bar content to a virtual or client surface swaps in a throwaway
			// default border. A different border changes the insets, so this forces a full layout.
			if((flags & LayoutFlag.BuiltinBorder) != 0) {
				adornment = this.CreateDefaultBorder();
				flags |= LayoutFlag.FullLayout;
			}
			if((flags & LayoutFlag.FullLayout) != 0 ||
				(this.frameFlags & FrameFlags.FullLayoutPending) != 0) {
				this.frameFlags &= ~FrameFlags.FullLayoutPending;
				GetAdornmentInfo(adornment);
			}
			// Gaps are captured before RecalcGaps so that PreLayout is sent only when a bar's
			// external gap actually changed.
			gaps = this.barGaps;
			RecalcGaps();
			// When the border reports a transparent content surface, the draw rectangle is treated
			// as already computed. The bars' draw rectangle is then never taken and ApplyLayout is
			// skipped.
			bTransparent = bCalcDraw = ((this.frameFlags & FrameFlags.TransparentContent) != 0);
			this.drawRect = rect;
			this.backRect = rect;
			if(adornment != null)
				adornment.RecalcLayout(AdornmentItem.ForCalcs, ref rect, ref this.backRect, 0);
			ble = new BarLayoutEventArgs(adornment, this.adornmentHost, ref rect, gx, flags);
			ble.m_rectBack = this.backRect;
			if(bTransparent)
				ble.m_bFixDraw = false;
			if(!this.barGaps.Equals(gaps))
				this.frameClient.LayoutClient(ble, LayoutClientState.PreLayout);
			// first, layout the bars
			if((flags & LayoutFlag.IgnoreBars) == 0) {
				IDockableBar dockableBar;
				IEnumerator myEnumerator = this.bars.GetEnumerator();
				while ( myEnumerator.MoveNext() )
				{
					dockableBar = ( (IDockableBar) myEnumerator.Current );
					if(dockableBar != null &&
                        dockableBar.Visible && dockableBar.PaintTest(flags)) {
						dockableBar.RecalcLayout(ble);
						// Only the first visible bar that leaves m_bCalcDraw unset supplies
						// drawRect. Later bars cannot replace it.
						if(!bCalcDraw && !ble.m_bCalcDraw) {
							bCalcDraw = true;
							this.drawRect = ble.m_rectDraw;
						}
					}
				}
			}
			// ApplyLayout runs once, after all bars have been laid out, and only for an opaque
			// frame.
			if(!bTransparent && ble.m_bCalcDraw) {
				ble.ApplyLayout();
				bCalcDraw = true;
				this.drawRect = ble.m_rectDraw;
			}
			// For print-like layouts with no computed draw rectangle, the border is laid out a
			// second time (pass 1) around the bars' remaining content area.
			if((flags & LayoutFlag.PrintLike) != 0 && !bTransparent && !bCalcDraw) {
				rClient = ble.m_rect;
				this.drawRect = ble.m_rect;
				if(adornment != null)
					adornment.RecalcLayout(AdornmentItem.ForCalcs, ref ble.m_rect, ref rClient, 1);
			}
			// FrameFlags.DrawRectValid records whether drawRect is valid. Paint and PaintInClient use
			// it to choose between drawing the border with the frame and drawing it in the client.
			if(bCalcDraw)
				this.frameFlags |= FrameFlags.DrawRectValid;
			else
				this.frameFlags &= ~FrameFlags.DrawRectValid;
			if(this.background != null)
				this.background.RecalcLayout(AdornmentItem.Background, ref this.drawRect, ref this.backRect, 0);
			this.origin = ble.m_rect.Location;
			// A visible layout keeps the previous inside location and only updates its size, then
			// repaints. A NoVisible layout, used while painting an image, takes the full rectangle
			// instead.
			if((flags & LayoutFlag.NoVisible) == 0) {
				this.frameClient.LayoutClient(ble, LayoutClientState.Layout);
				((IAmbientDisplay)this.frameClient).Repaint();
				this.insideRect.Size = ble.m_rect.Size;
				return;
			}
			this.frameClient.LayoutClient(ble, LayoutClientState.LayoutPaint);
			this.insideRect = ble.m_rect;
		}

		/// \brief Paints the frame wherever.
		/// \param gx The target Graphics.
		/// \param r A reference to the rectangle to be painted. For buffered paints, use {0, 0, size.Width, size.Height}.
		/// \param paintBarBase Specifies paint flags.
		public PaintBar Paint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBarBase)
		{
			PaintInfo paintInfo = new PaintInfo();
			paintInfo.gx = gx;
			paintInfo.rMain = this.insideRect;
			bool bTransparent = (this.frameFlags & FrameFlags.TransparentContent) != 0;
			IAdornment adornment = this.border;
			// This is the same condition as BeginPaint's BuiltinBorder request. It keeps the
			// border used to paint equal to the one used to lay out.
			if((paintBarBase & PaintBar.PaintBarContent) == 0 &&
				(paintBarBase & (PaintBar.VirtualPaint | PaintBar.UseClientDC)) != 0 &&
				adornment != null &&
				(adornment.Flags & AdornmentFlags.Transparent) == 0) {
				adornment = this.CreateDefaultBorder();
				bTransparent = true;
			}
			// Painting transparent surfaces implies painting the adornment back. The returned
			// flags drop that bit again (below), so the caller does not paint the back twice.
			if((paintBarBase & PaintBar.PaintTransparentSurfaces) != 0)
				paintBarBase |= PaintBar.PaintAdornmentBack;
			PaintBar paintBar = paintBarBase;
			paintInfo.adornment = adornment;
			frameClient.GetAdornmentInfo(ref paintInfo.adornmentInfo);
			Color clrBack = paintInfo.adornmentInfo.clrBack;
			IAdornment adornmentBack = paintInfo.adornmentInfo.adornmentBack;
			paintInfo.adornmentBack = adornmentBack;
			if((paintBarBase & PaintBar.PaintTransparentSurfaces) != 0) {
				paintBar &= ~PaintBar.PaintAdornmentBack;
				paintInfo.paintBar = paintBarBase | PaintBar.IsBarOwner;
				// UpdateTitle(true) also drops the title reference, so the title is cleared at
				// most once per AddObjectToShow.
				if(this.title != null)
					this.UpdateTitle(true);
				if(adornment == null) {
					AdornmentRenderer.PaintBackground(ref paintInfo, ref this.backRect, this.background, clrBack);
				} else if(bTransparent) {
					// layout once w/the final border
					paintInfo.adornmentInfo.rBack = r;
					// A copy is used so that this border pass fills only rBack and leaves the
					// caller's rectangle alone.
					Rectangle _r = r;
					adornment.RecalcLayout(AdornmentItem.ForCalcs, ref _r, ref paintInfo.adornmentInfo.rBack, 1);
					paintInfo.adornmentInfo.ptOffset = paintInfo.adornmentInfo.rBack.Location;
					paintInfo.paintBar |= PaintBar.PaintThrough | PaintBar.IsPaintThrough;
					AdornmentRenderer.PaintBackground(ref paintInfo, ref this.backRect, this.background, clrBack);
					// Paint-through is needed only for the back pass. IsPaintThrough and the
					// buffer DC flag are cleared before the bars are painted.
					paintInfo.paintBar = paintInfo.paintBar & ~(PaintBar.IsPaintThrough | PaintBar.UsePaintBufferDC);
				}
			}
			// ImageLayout is set by DoPaint, because BeginPaint has just laid out the frame even
			// when FrameFlags.DrawRectValid was not set.
			if((this.frameFlags & FrameFlags.DrawRectValid) != 0 ||
				(paintBarBase & PaintBar.ImageLayout) != 0) {
				// already layout'ed before
				paintInfo.adornmentInfo.clrBack = clrBack;
				paintInfo.adornmentInfo.bNoBack = bTransparent;
				if(bTransparent)
					paintInfo.adornmentInfo.adornmentBack = adornmentBack;
				paintInfo.adornmentInfo.dockBorder = DockBorder.None;
				// On return, r is overwritten with drawRect and later with the inside rectangle,
				// so callers must not reuse it as the outer area.
				r = this.drawRect;
				if(adornment != null)
					adornment.Draw(AdornmentItem.ForCalcs, paintInfo.gx, ref r, ref paintInfo.adornmentInfo, ref paintInfo);
			}
			if(this.title != null)
				this.UpdateTitle(false);
			paintInfo.paintBar = paintBarBase | PaintBar.IsBarOwner | PaintBar.PaintBarContent;
			if(bTransparent)
				paintInfo.paintBar |= PaintBar.PaintThrough;
			paintInfo.r = r;
			// Bars receive paintInfo.paintBar, but PaintTest is given the base flags, so NoBars is
			// checked against what the caller asked for.
			Paint(paintBarBase, ref paintInfo);
			r = this.insideRect;
			return paintBar;
		}

        /// <summary>
        /// Paints the visible bars.
        /// </summary>
        /// <param name="paintBar">Specifies how to paint.</param>
        /// <param name="paintInfo">Specifies the paint data passed to each bar.</param>
        private void Paint(PaintBar paintBar, ref PaintInfo paintInfo)
        {
            if ((paintBar & PaintBar.NoBars) != 0)
                return;
            IEnumerator enumerator = this.bars.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IDockableBar dockableBar = (IDockableBar)enumerator.Current;
                if (dockableBar != null && dockableBar.Visible && dockableBar.PaintTest(paintBar))
                    dockableBar.Paint(paintInfo.paintBar, ref paintInfo);
            }
        }

        /// <summary>
        /// Sends an event to all the bars.
        /// </summary>
        /// <param name="barEvent">Specifies the event.</param>
        /// <param name="objParam">Specifies the event parameter.</param>
        public void SendBarEvent(BarEvent barEvent, object objParam)
        {
            foreach (object obj in this.bars)
            {
                IDockableBar bar = obj as IDockableBar;
                if (bar != null)
                    bar.BarEvent(barEvent, objParam);
            }
        }

        void IPersistable.Serialize ( bool isStoring, IPersistBase archive )
        {
            // m_pos
            short pos = 1;
            if(isStoring) {
                // m_bars
                foreach(IDockableBar bar in this.bars)  {
                    if(bar == null)
                        continue;
                    archive.Serialize("_Pos", ref pos, 0);
                    // object
                    archive.Serialize("_Contents", bar, null, ObjFlags.Contents);
                }
                pos = 0;
                archive.Serialize("_Pos", ref pos, 0);
            } else {
                // load
                archive.Serialize("_Pos", ref pos, 0);
                while(pos != 0) {
                    IDockableBar bar = (IDockableBar)archive.Serialize("_Contents", null, null, ObjFlags.Contents);
                    // Loaded bars pass through Add, so they are re-sorted by ZOrder and attached
                    // to this frame and its ambient.
                    Add(bar, false);
                    archive.Serialize("_Pos", ref pos, 0);
                }
            }
            // m_border/m_back
            this.border = (IAdornment)archive.Serialize("_Adornment", this.border, null, ObjFlags.Contents);
            this.background = (IAdornment)archive.Serialize("_AdornmentBack", this.background, null, ObjFlags.Contents);
            // After loading, the border must be re-hosted and the transparent-content flag
            // recomputed. Otherwise layout would use the stale flag.
            if (isStoring)
                return;
            if (this.border != null)
                this.border.Host = this.adornmentHost;
            GetAdornmentInfo(this.border);
        }
        /// <summary>
        /// Prepares the beginning of a paint operation to handle right scale and internal layout for the following DoPaint.
        /// </summary>
        public void BeginPaint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar, out LayoutFlag layoutPaint, out LayoutFlag layoutReset)
        {
            // Image paints are laid out invisibly (NoVisible) and print-like. EndPaint lays out
            // again with layoutReset so the on-screen layout is restored.
            layoutPaint = LayoutFlag.NoVisible|LayoutFlag.ClientImage|LayoutFlag.PrintLike;
            layoutReset = LayoutFlag.NoVisible;
            if ((paintBar & PaintBar.VirtualPaint) != 0)
                layoutPaint |= LayoutFlag.Print;
            if ((paintBar & PaintBar.PaintBarContent) == 0 &&
                (paintBar & (PaintBar.VirtualPaint | PaintBar.UseClientDC)) != 0)  {
                if (this.border != null && (this.border.Flags & AdornmentFlags.Transparent) == 0)
                    layoutPaint |= LayoutFlag.BuiltinBorder;
                // Because BeginPaint may lay out with a temporary default border, the restoring
                // layout must be full so the real border's info is read again.
                layoutReset |= LayoutFlag.FullLayout;
            }
            Rectangle rMain = r;
            this.LayoutFrame(gx, layoutPaint, ref rMain);
            // PreLayoutPaint sees insideRect as just computed by the image layout.
            BarLayoutEventArgs barLayout = new BarLayoutEventArgs(this.border, this.adornmentHost, ref this.insideRect, gx, layoutPaint);
            this.frameClient.LayoutClient(barLayout, LayoutClientState.PreLayoutPaint);
        }
        /// <summary>
        /// Performs the paint operation.
        /// </summary>
        public void DoPaint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar, LayoutFlag layoutPaint)
        {
            // ImageLayout makes Paint draw the border from the layout BeginPaint just computed.
            PaintBar paintBar2 = this.Paint(gx, ref r, paintBar | PaintBar.UsePaintBufferDC | PaintBar.ImageLayout);
            this.frameClient.PaintClient(paintBar2, gx, ref this.insideRect);
        }
        /// <summary>
        /// Ends a paint operation restoring the layout.
        /// </summary>
        public void EndPaint(IGraphicsEx gx, LayoutFlag layoutReset)
        {
            RecalcLayout(gx, layoutReset);
        }
        /// <summary>
        /// Takes the object to show titles.
        /// </summary>
        /// <param name="objToShow"></param>
        public void AddObjectToShow(object objToShow)
        {
            this.title = objToShow as Title;
        }
        /// <summary>
        /// Gets an Ienumerable of IDockableBar objects.
        /// </summary>
        public IEnumerable Bars 
        {
            get { return this.bars;  }
        }
        /// <summary>
        /// Adds a bar to the border. Position depends on ZOrder.
        /// </summary>
        public virtual void Add(IDockableBar bar, bool designMode)
        {
            AmbientUtils.SetFrameAmbient(bar, this.frameClient);
            int barPosition = GetBarPosition(bar);
            // GetBarPosition returns -1 for a ZOrder of 0, and such bars are appended after all
            // others.
            if (barPosition != -1)
                this.bars.Insert(barPosition, bar);
            else
                this.bars.Add(bar);
            // AddToFrame is called only after the bar is in the list and has its ambient set.
            bar.AddToFrame(this);
        }
        /// <summary>
        /// Removes a bar from the border and recalc layout.
        /// </summary>
        /// <param name="barImpl"></param>
        public virtual void RemoveBar(IDockableBar barImpl)
        {
            this.bars.Remove(barImpl);
            RecalcLayout(null, LayoutFlag.FullLayout);
        }
        /// <summary>
        /// Removes all the bars and recalc layout.
        /// </summary>
        /// <param name="disposing"></param>
        /// <param name="controlMain"></param>
        public virtual void DeleteAll(bool disposing, object controlMain)
        {
            this.bars.Clear();
            RecalcLayout(null, LayoutFlag.FullLayout);
        }
        /// <summary>
        /// Paints the border in the client area.
        /// </summary>
        /// <param name="gx">Specifies the graphics in use.</param>
        /// <param name="r">Specifies the rectangle in the Graphics to paint.</param>
        /// <param name="paint">Specifies an enum describing the paint behaviour.</param>
        /// <returns>Returns the type of paint done.</returns>
        public virtual PaintBar PaintInClient(IGraphicsEx gx, ref Rectangle r, PaintBar paint)
        {
            // The border is drawn here only when no frame draw rectangle was computed, so it is
            // never painted both with the frame and in the client.
            if ((this.frameFlags & FrameFlags.DrawRectValid) == 0 && this.border != null)  {
                PaintInfo paintInfo = new PaintInfo();
                paintInfo.gx = gx;
                paintInfo.paintBar = (paint | PaintBar.IsPaintThrough);
                GetAdornmentInfo(ref paintInfo.adornmentInfo);
                if (this.title != null)
                    this.UpdateTitle(true);
                this.border.Draw(AdornmentItem.ForCalcs, gx, ref r, ref paintInfo.adornmentInfo, ref paintInfo);
            }
            return paint;
        }
        /// <summary>
        /// Lays out and paints the frame over the given graphics.
        /// </summary>
        /// <param name="gx">Specifies the graphics to paint to.</param>
        /// <param name="r">Specifies the rectangle to paint.</param>
        /// <param name="paintBar">Specifies how to paint.</param>
        public void PaintToGraphics(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar)
        {
            // Painting to an off-screen target must lay out even if the control has never been
            // sized, because LayoutFrame returns early without HasSize.
            HasSize = true;
            LayoutFlag layoutPaint, layoutReset;
            BeginPaint(gx, ref r, paintBar, out layoutPaint, out layoutReset);
            DoPaint(gx, ref r, paintBar, layoutPaint);
            EndPaint(gx, layoutReset);
        }
        /// <summary>
        /// Paints the frame to a new bitmap.
        /// </summary>
        /// <param name="size">Specifies the bitmap size.</param>
        /// <param name="paintBar">Specifies how to paint.</param>
        public Bitmap PaintToBitmap(Size size, PaintBar paintBar)
        {
            GraphicsBuffer buffer = new OffscreenGraphicsBuffer();
            Rectangle rectangle = new Rectangle(0, 0, size.Width, size.Height);
            // Painting is done into an off-screen buffer. PaintBuffer returns the resulting
            // bitmap, which belongs to the caller.
            Graphics graphics = buffer.RequestBuffer(null, size.Width, size.Height);
            GraphicsEx gx = new GraphicsEx(graphics);
            this.PaintToGraphics(gx, ref rectangle, paintBar);
            Bitmap result = buffer.PaintBuffer(true);
            gx.Dispose();
            buffer.Dispose();
            return result;
        }
        /// <summary>
        /// Draws the control over a metafile.
        /// </summary>
        /// <param name="mf">Soecifies the metafile</param>
        /// <param name="size">Specifies the size of drawing.</param>
        public void PaintToMetafile(Metafile mf, Size size)
        {
            Graphics graphics = Graphics.FromImage(mf);
            int left = 0;
            int top = 0;
            Rectangle rectangle = new Rectangle(left, top, size.Width, size.Height);
            GraphicsEx graphicsEx = new GraphicsEx(graphics);
            // The extra pixel in each direction covers the right and bottom edges, so the metafile
            // starts fully transparent.
            graphicsEx.FillRectangle(Brushes.Transparent, left, top, size.Width + 1, size.Height + 1);
            this.PaintToGraphics(graphicsEx, ref rectangle, PaintBar.PaintTransparentSurfaces | PaintBar.PaintBarContent | PaintBar.ImageBackground | PaintBar.UseClientDC);
            graphicsEx.Dispose();
        }
        /// <summary>
        /// Creates a default border hosted by this frame.
        /// </summary>
        internal IAdornment CreateDefaultBorder()
        {
            IAdornment adornment = new DravoTec.WinForms.Adornments.SimpleBorder();
            adornment.Host = this.adornmentHost;
            return adornment;
        }
        /// <summary>
        /// Clears internal bits of the title.
        /// </summary>
        /// <param name="set"></param>
        internal void UpdateTitle(bool set)
        {
            // When set is true, both bits are cleared and the reference is dropped. When set is
            // false, only Added is cleared and the title is kept.
            if (set)  {
                this.title.Flags &= ~(TitleFlags.StartPosFixed | TitleFlags.Added);
                this.title = null;
                return;
            }
            this.title.Flags &= ~TitleFlags.Added;
        }
        /// <summary>
        /// Recalc the gaps along the borders.
        /// </summary>
        protected void RecalcGaps()
        {
            // Each side keeps the gap of the last visible bar docked there, not the sum or the
            // maximum. For example, two top bars with gaps 4 then 2 give top = 2.
            this.barGaps.left = this.barGaps.top = this.barGaps.right = this.barGaps.bottom = 0;
            IEnumerator enumerator = this.bars.GetEnumerator();
            {
                while (enumerator.MoveNext())
                {
                    IDockableBar dockableBar = (IDockableBar)enumerator.Current;
                    if (dockableBar == null) {
                        continue;
                    }
                    if (!dockableBar.Visible) {
                        continue;
                    }
                    switch (dockableBar.Dock)
                    {
                        case DockArea.Left:
                            this.barGaps.left = dockableBar.ExternalGap;
                            break;
                        case DockArea.Top:
                            this.barGaps.top = dockableBar.ExternalGap;
                            break;
                        case DockArea.Right:
                            this.barGaps.right = dockableBar.ExternalGap;
                            break;
                        case DockArea.Bottom:
                            this.barGaps.bottom = dockableBar.ExternalGap;
                            break;
                        default:
                            break;

                    }
                }
            }
        }
        /// <summary>
        /// Updates the transparent content flag from the adornment.
        /// </summary>
        /// <param name="adornment"></param>
        protected void GetAdornmentInfo(IAdornment adornment)
        {
            // A null border clears the transparent-content flag.
            if((adornment == null) || 
                ((adornment.Flags & AdornmentFlags.TransparentContentSurface) == 0)) {
                this.frameFlags &= ~FrameFlags.TransparentContent;
                return;
            }
            this.frameFlags |= FrameFlags.TransparentContent;
        }
        /// <summary>
        /// Gt the bar position on basis of z order control.
        /// </summary>
        /// <param name="barNew"></param>
        protected int GetBarPosition(IDockableBar barNew)
        {
            // The bar goes before the first bar with a larger ZOrder, or before a null entry.
            // Equal ZOrders keep their insertion order. For example, ZOrders [1, 3, 5] with a new
            // 3 give position 2.
            int zOrder = barNew.ZOrder;
            if (zOrder == 0)
                return -1;
            int position = 0;
            IEnumerator enumerator = this.bars.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IDockableBar dockableBar = (IDockableBar)enumerator.Current;
                if (dockableBar == null || dockableBar.ZOrder > zOrder) {
                    break;
                }
                position++;
            }
            return position;
        }
	}
}
