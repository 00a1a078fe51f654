#region   Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
#endregion

namespace DravoTec.WinForms
{
	/// <remarks>
	/// A <see cref="Pane"/> is a visual element in the Chart that contains a set of <see cref="Axis"/> objects and a <see cref="Title"/> object. A Pane groups axes that share a common area in the <see cref="ChartArea"/> of the Chart. You can have multiple Panes in the Chart. The separation between the Panes is controlled by the <see cref="Proportion"/> and <see cref="Pane.Separation"/> properties.
	/// </remarks>
	/// <seealso cref="Proportion"/>
	/// <seealso cref="Separation"/>
	/// <seealso cref="Title"/>
	/// <seealso cref="AxisYCollection"/>
	/// <seealso cref="AxisY"/>
	/// <seealso cref="AxisX"/>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class Pane : MarshalByRefObject, IRequiresAmbient, IRequiresIndex, IPersistable, IUIObject, IDisposable
	{
		private const int LIMIT = 15;

		private IAmbient ambient;
		private AmbientColor backColorValue;
		private Title title;
		private int offsetFromMin;
		private int offsetFromMax;
		private double proportion;
		private int separation;
		private int titleExtent;
		private AxisYCollection axes;
		private IAdornment background;
		private int index;
		private bool visible;

		private const int SPACE = 4;

		/// <summary>
		/// Initializes a new instance of the <see cref="Pane"/> class.
		/// </summary>
		public Pane() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Pane"/> class.
		/// </summary>
		public Pane(int index) : this(null)
		{
			this.index = index;
		}

		/// <summary>
		/// A separation of -1 selects the default spacing in CalculateExtent. A titleExtent of -1
		/// means the title has not been measured yet.
		/// </summary>
		internal Pane(IAmbient ambient)
		{
			this.ambient = ambient;
			this.index = -1;
			separation = -1;
			proportion = 1;
			titleExtent = -1;
			axes = new AxisYCollection(ambient, this);
			backColorValue = new AmbientColor(ElementColor.Backdrop);
			this.visible = true;
		}


		// IRequiresAmbient
		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			// The new ambient is passed on to the axes and title so they resolve colors and
			// repaints through the same chart.
			this.ambient = ambient;
            AmbientUtils.SetAmbient(this.axes, ambient);
			AmbientUtils.SetAmbient(title, ambient);
			if(title != null)
				title.AlignmentDefault = StringAlignment.Near;
		}

		// IRequiresIndex

		void IRequiresIndex.SetIndex(int index)
		{
			this.index = index;
		}

		// IPersist

		void IPersistable.Serialize(bool serialize, IPersistBase persistBase)
		{
			// Colors and the title are saved or loaded only when the matching FileContents flags
			// are set. The axes are always included and are reused in place when loading.
			FileContents contents = (FileContents)persistBase.FileContents;

			persistBase.Serialize("Index", ref this.index, 0);
			persistBase.Serialize("Proportion", ref proportion, 1);
			persistBase.Serialize("Separation", ref separation, -1);

			if ((contents & FileContents.ColorsAndStyles) != 0)
			{
				backColorValue.Serialize("BackColor", persistBase);
				this.background = (IAdornment)persistBase.Serialize("InsideBackground", this.background, null, ObjFlags.SerializeDefaultValues);
			}
			this.axes = (AxisYCollection)persistBase.Serialize("Axes", this.axes, "AxisYCollection",
				ObjFlags.Reuse | ObjFlags.SerializeCollectionAsSingleObject);
			if ((contents & FileContents.Titles) != 0)
			{
				title = (Title)persistBase.Serialize("Title", title, "Title", ObjFlags.None);
			}
			persistBase.Serialize("Visible", ref this.visible, true);
		}

		// IDisposable

		void IDisposable.Dispose()
		{
			((IDisposable)axes).Dispose();
			if (title != null)
			{
				((IDisposable)title).Dispose();
			}
		}

		/// <summary>
		/// Requests a repaint of the chart area.
		/// </summary>
		void Repaint()
		{
			if (ambient != null)
			{
				ambient.Repaint(RepaintFlags.ChartArea);
			}
		}

		/// <summary>
		/// Requests a repaint of the parts given by <paramref name="flags"/>.
		/// </summary>
		void Repaint(RepaintFlags flags)
		{
			if (ambient != null)
			{
				ambient.Repaint(flags);
			}
		}

		/// <summary>
		/// Returns the strip size reserved for the title and caches it in titleExtent, which
		/// GetTitleRectangle and UpdateOffsets read later. A non-negative separation always
		/// replaces the default gap. Example: a title 20 high with separation -1 gives 24, and with
		/// separation 6 gives 26. With no title and separation -1, a rotated view gives 15 and a
		/// non-rotated view gives 0.
		/// </summary>
		internal int CalculateExtent(IGraphicsEx gx, bool notRotated)
		{
			int offset = 0;
			if (title != null)
			{
				offset = title.MeasureHeight(gx);
			}
			// A title that is missing or measures zero falls into the else branch, so only the
			// separation or the rotation limit applies.
			if (offset > 0)
			{
				if (separation >= 0)
				{
					offset += separation;
				}
				else
				{
					offset += SPACE;
				}
			}
			else
			{
				if (separation >= 0)
				{
					offset += separation;
				}
				else
				{
					int offsetLimit = 0;
					// The LIMIT padding is reserved only when notRotated is false and no
					// separation is set.
					if (!notRotated)
					{
						offsetLimit = LIMIT;
					}
					offset += offsetLimit;
				}
			}
			this.titleExtent = offset;
			return titleExtent;
		}

		internal void PaintAxesRegion(ScaleInfoBase scaleInfo, IGraphicsEx graphics, RepaintFlags flags, ref Rectangle bounds)
		{
			if (!this.visible)
				return;

			this.axes.PaintAxes(scaleInfo, graphics, flags, ref bounds);
		}

		/// <summary>
		/// Paints the <see cref="Axis"/> elements in <see cref="Pane"/>.
		/// </summary>
		/// <param name="scaleInfo">
		/// <para>The ScaleInfo structure describing the drawing area.</para>
		/// </param>
		/// <param name="graphics">
		/// <para>The graphics object to use for painting.</para>
		/// </param>
		internal void PaintAllAxes(ScaleInfoBase scaleInfo, IGraphicsEx graphics, int xMin, int xMax)
		{
			if (!this.visible)
				return;

			foreach (Axis axis in axes)
			{
				axis.Paint(scaleInfo, graphics, xMin, xMax, this.offsetFromMin, this.offsetFromMax);
			}
		}

		internal AxisPaint ResolveAxisPaint(MarkPainter paintMark, Rectangle[] clipRectangles, AxisPaint axisPaint)
		{
			if (!this.visible)
				return AxisPaint.None;

			// The title is painted only in the Before pass, so it is drawn once and appears
			// beneath the axes.
			if ((axisPaint & AxisPaint.Before) != 0)
			{
				PaintTitle(paintMark);
			}

			axisPaint = axes.CollectAxisPaint(paintMark, clipRectangles, axisPaint);
			return axisPaint;
		}

		internal void PaintPane(MarkPainter paintMark, IAdornment adornment, bool paintGrid)
		{
			if (!this.visible)
				return;

			// The 3D path paints its walls and floor and ignores the adornment, which is used only
			// in 2D.
			if (paintMark.IsFlag(AttributesFlags.Show3D))
			{
				Paint3DBackground(paintMark);
			}
			else
			{
				PaintBackground(paintMark, adornment);
			}

			if (paintGrid)
			{
				((AxisCollection)axes).PrepareAxes(paintMark);
			}
		}

		void PaintBackground(PaintMarkBase paintMark, IAdornment adornment)
		{
			Color backColor;

			if (paintMark.IsStyle(ChartStyles.Monochrome))
				backColor = Color.Transparent;
			else
				backColor = BackColor;

			// A pane-specific background adornment overrides the one passed in by the caller.
			if (Background != null)
			{
				adornment = this.background;
			}

			bool drawBackground;
			// Painting is skipped only when the color is transparent and there is no adornment to
			// draw.
			if (backColor != Color.Transparent)
				drawBackground = true;
			else
				drawBackground = (adornment != null);

			Rectangle rc = GetPlotBounds(paintMark.m_scaleInfo);

			if (drawBackground && ((paintMark.m_wPaintBar & PaintBar.Background) != 0))
			{
				paintMark.m_gx.CurrentObject = this;
				AdornmentRenderer.PaintBackground(paintMark.m_gx, ref rc, adornment, backColor);
				paintMark.m_gx.CurrentObject = null;
			}

			switch (paintMark.m_axesStyle)
			{
				case AxesStyle.None:
					return;
				case AxesStyle.Frame3D:
					if (!paintMark.IsStyle(ChartStyles.Monochrome))
					{
						// The rectangle is grown by one pixel so the etched edge encloses the
						// right and bottom pixels of the plot. A Frame3D frame returns after the
						// edge, while a Monochrome chart falls through to plain lines.
						rc.Width += 1;
						rc.Height += 1;
						Color backgroundColor;
						// A fully transparent pane color would give an invisible edge, so the
						// ambient background color is used instead.
						if (BackColor.A != 0)
						{
							backgroundColor = BackColor;
						}
						else
						{
							backgroundColor = ((IAmbientDisplay)this.Ambient).GetElementColor(ElementColor.Background);
						}
						SimpleBorderCore.DrawEdge(paintMark.m_gx, ref rc, BorderCoreType.Etched, BorderCoreFlag.Left | BorderCoreFlag.Top | BorderCoreFlag.Right | BorderCoreFlag.Bottom, backgroundColor, false);
						return;
					}
					break;
				case AxesStyle.Math:
				case AxesStyle.FlatFrame:
					break;
				default:
					return;
			}

			bool paintLeft, paintRight, paintBottom, paintTop;
			// In Math style, only the sides whose margins are in use get a line. In a horizontal
			// chart the axes swap roles, so the left and right sides map to the bottom and top
			// margins.
			if (paintMark.m_axesStyle == AxesStyle.Math)
			{
				UsedMargins left, right, bottom, top;
				if (paintMark.m_scaleInfo.m_bHorizontal)
				{
					left = UsedMargins.Bottom;
					right = UsedMargins.Top;
					bottom = UsedMargins.Left;
					top = UsedMargins.Right;
				}
				else
				{
					left = UsedMargins.Left;
					right = UsedMargins.Right;
					bottom = UsedMargins.Bottom;
					top = UsedMargins.Top;
				}
				paintLeft = ((paintMark.m_scaleInfo.m_usedMargins & left) != 0);
				paintRight = ((paintMark.m_scaleInfo.m_usedMargins & right) != 0);
				paintBottom = ((paintMark.m_scaleInfo.m_usedMargins & bottom) != 0);
				paintTop = ((paintMark.m_scaleInfo.m_usedMargins & top) != 0);
			}
			else
			{
				paintLeft = paintRight = paintBottom = paintTop = true;
			}

			Color lineColor;
			if (paintMark.IsStyle(ChartStyles.Monochrome))
				lineColor = Color.Black;
			else
				lineColor = Color.Empty;

			Axis axis = paintMark.m_axisY;
			using (Pen pen = axis.Line.CreatePen(lineColor))
			{
				// The line's start and end points follow the axis direction, so an inverted axis
				// draws each side from the opposite end.
				bool inverted = (axis.Style & AxisStyles.Inverted) != 0;
				if (paintLeft)
				{
					if (inverted)
						paintMark.m_gx.DrawLine(pen, rc.Left, rc.Top, rc.Left, rc.Bottom);
					else
						paintMark.m_gx.DrawLine(pen, rc.Left, rc.Bottom, rc.Left, rc.Top);
				}
				if (paintRight)
				{
					if (inverted)
						paintMark.m_gx.DrawLine(pen, rc.Right, rc.Top, rc.Right, rc.Bottom);
					else
						paintMark.m_gx.DrawLine(pen, rc.Right, rc.Bottom, rc.Right, rc.Top);
				}
			}

			axis = paintMark.m_axisX;
			using (Pen pen = axis.Line.CreatePen(lineColor))
			{
				bool inverted = (axis.Style & AxisStyles.Inverted) != 0;
				if (paintTop)
				{
					if (inverted)
						paintMark.m_gx.DrawLine(pen, rc.Right, rc.Top, rc.Left, rc.Top);
					else
						paintMark.m_gx.DrawLine(pen, rc.Left, rc.Top, rc.Right, rc.Top);
				}
				if (paintBottom)
				{
					if (inverted)
						paintMark.m_gx.DrawLine(pen, rc.Right, rc.Bottom, rc.Left, rc.Bottom);
					else
						paintMark.m_gx.DrawLine(pen, rc.Left, rc.Bottom, rc.Right, rc.Bottom);
				}
			}
		}

		void Paint3DBackground(PaintMarkBase paintMark)
		{
			ScaleInfoBase scaleInfo = paintMark.m_scaleInfo;
			bool hasFloor = scaleInfo.HasFloor;

			bool mono = paintMark.IsStyle(ChartStyles.Monochrome);
			Color backColor = Color.Transparent;
			if (!mono)
			{
				backColor = BackColor;
			}

			int wallWidth = paintMark.m_scaleInfo.LogicalToPhysical(scaleInfo.m_wallWidth);
			Rectangle rc = this.GetPlotBounds(scaleInfo);

			paintMark.m_gx.CurrentObject = null;

			if (paintMark.m_axesStyle == AxesStyle.Frame3D || paintMark.m_axesStyle == AxesStyle.FlatFrame)
			{
				// Walls drawn with a transparent color would vanish, so the ambient background
				// color replaces it unless the chart is Monochrome.
				if (!mono && backColor.A == 0)
					backColor = ((IAmbientDisplay)this.Ambient).GetElementColor(ElementColor.Background);

				Pen pen = paintMark.CreateBorderPen(backColor, BorderEffect.Opposite, out bool tmpDispose);
				Brush brush = new SolidBrush(backColor);
				paintMark.m_engine3D.SelectColor(paintMark.m_gx, brush, backColor, BorderEffect.None);

				bool scrolling = scaleInfo.IsStyle(ChartStyles.ScrollBars) && scaleInfo.IsStyle(ChartStyles.AllowScroll);

				// While scrolling is enabled, an auto-scrolling axis needs its wall or floor at
				// least 8 units thick; otherwise the configured wall width is used.
				int wallJunk = (scrolling && paintMark.m_axisY.AutoScroll) ? Math.Max(wallWidth, 8) : wallWidth;
				int floorJunk = (scrolling && paintMark.m_axisX.AutoScroll) ? Math.Max(wallWidth, 8) : wallWidth;

				paintMark.m_gx.CurrentObject = this;

				Point3D from = new Point3D(), to = new Point3D();

				from.x = scaleInfo.m_xWall;
				to.x = scaleInfo.m_xWall + wallJunk * scaleInfo.m_x3DSig;
				from.y = rc.Y;
				to.y = rc.Bottom + (hasFloor ? floorJunk : 0);

				// The side of the z range that takes the extra wall thickness depends on the sign
				// of m_zSig, so the wall always sits behind the plot.
				from.z = scaleInfo.m_zSig > 0 ? 0 : -wallWidth;
				to.z = scaleInfo.m_zSig > 0 ? scaleInfo.m_zMax + wallWidth : scaleInfo.m_zMax;
				paintMark.m_engine3D.Cuboid(paintMark.m_gx, from, to, brush, pen, null, Face.All, Flag3D.None);

				from.x = rc.X;
				to.x = rc.Right;
				from.z = scaleInfo.m_zWall;
				to.z = scaleInfo.m_zWall + wallWidth * scaleInfo.m_zSig;
				paintMark.m_engine3D.Cuboid(paintMark.m_gx, from, to, brush, pen, null, Face.All, Flag3D.None);

				if (hasFloor)
				{
					from.x = rc.X;
					to.x = rc.Right;
					from.y = rc.Bottom;
					to.y = rc.Bottom + floorJunk;
					from.z = 0;
					to.z = scaleInfo.m_zMax;
					paintMark.m_engine3D.Cuboid(paintMark.m_gx, from, to, brush, pen, null, Face.All, Flag3D.None);
				}

				brush.Dispose();

				// The border pen is disposed only when CreateBorderPen reports it as temporary; a
				// shared pen must stay alive.
				if (tmpDispose)
				{
					pen.Dispose();
				}

				paintMark.m_gx.CurrentObject = null;
			}
			else if (paintMark.m_axesStyle == AxesStyle.Math)
			{
				Color lineColor = mono ? Color.Black : Color.Empty;

				Axis axis = paintMark.m_axisX;
				Pen pen = axis.Line.CreatePen(lineColor);
				paintMark.m_engine3D.DrawLine(paintMark.m_gx, pen, scaleInfo.m_xWall, rc.Y - 1, 0, scaleInfo.m_xWall, rc.Bottom, 0);
				pen.Dispose();

				axis = paintMark.m_axisY;
				pen = axis.Line.CreatePen(lineColor);
				paintMark.m_engine3D.DrawLine(paintMark.m_gx, pen, rc.Left, rc.Bottom, 0, rc.Right + 1, rc.Bottom, 0);
				paintMark.m_engine3D.DrawLine(paintMark.m_gx, pen, scaleInfo.m_xWall, rc.Bottom, 0, scaleInfo.m_xWall, rc.Bottom, scaleInfo.m_zMax);
				pen.Dispose();
			}
		}

		void PaintTitle(MarkPainter paintMark)
		{
			Rectangle rc = new Rectangle();
			HighlightState state;

			// In a rotated view no title is painted, matching what CalculateExtent reserves.
			if (PaintTitleLocation(paintMark))
			{
				if ((paintMark.m_modeHighlight != Internal.Highlight.HighlightModes.None))
				{
					state = paintMark.m_highlightManager.Resolver.GetState(Internal.Highlight.HighlightType.Pane, this);
				}
				else
				{
					state = HighlightState.Never;
				}

				rc = GetTitleRectangle(paintMark.m_scaleInfo);
				this.title.Paint(paintMark, null, ref rc, true, state);
			}
		}

		bool PaintTitleLocation(PaintMarkBase paintMark)
		{
			return (this.title != null) && !paintMark.m_rotatedView;
		}

		/// <summary>
		/// Hit testing goes from the most specific element to the least: axes first, then the plot
		/// area, then the title. The plot area is skipped when bWantText is set, so only text
		/// elements can match.
		/// </summary>
		internal IUIObject HitTest(MarkPainter paintMark, Rectangle[] clipRects, int x, int y, bool bWantText)
		{
			IUIObject hitElement;
			Rectangle rcTitle;
			Rectangle rcPane;

			hitElement = axes.FindUIObjectAt(paintMark, clipRects, x, y, bWantText);
			if (hitElement != null)
			{
				return hitElement;
			}

			if (!bWantText)
			{
				rcPane = GetPlotBounds(paintMark.m_scaleInfo);
				if (rcPane.Contains(x, y))
				{
					return this;
				}
			}

			if (PaintTitleLocation(paintMark))
			{
				rcTitle = this.GetTitleRectangle(paintMark.m_scaleInfo);
				if (rcTitle.Contains(x, y))
				{
					return title;
				}
			}
			return null;
		}

		/// <summary>
		/// Shrinks the chart rectangle by this pane's offsets along the stacking direction.
		/// Example: a vertical chart 300 high with offsetFromMin 40 and offsetFromMax 60 yields Y +
		/// 60 and height 200. A hidden pane returns an empty rectangle, so HitTest never reports it
		/// and the background paints nothing.
		/// </summary>
		internal Rectangle GetPlotBounds(ScaleInfoBase scaleInfo)
		{
			if (!this.visible)
				return Rectangle.Empty;

			Rectangle rc = (Rectangle)scaleInfo.m_rcChart;

			if (scaleInfo.m_bHorizontal)
			{
				rc.X += offsetFromMin;
				rc.Width -= offsetFromMin + offsetFromMax;
			}
			else
			{
				rc.Y += offsetFromMax;
				rc.Height -= offsetFromMin + offsetFromMax;
			}

			return rc;
		}

		/// <summary>
		/// The rectangle is shifted by the 3D depth displacement so the title follows the front
		/// face.
		/// </summary>
		Rectangle GetTitleRectangle(ScaleInfoBase scaleInfo)
		{
			Rectangle rc = (Rectangle)scaleInfo.m_rcChart;

			rc.Y -= scaleInfo.m_zDesp;
			rc.X += scaleInfo.m_zDesp;

			// titleExtent is -1 until CalculateExtent has run, so this method is only meaningful
			// after a measuring pass.
			int iHeight = titleExtent;

			// In a vertical chart the title ends one pixel below the pane's top edge and extends
			// titleExtent upward. In a horizontal chart it starts at the right edge minus
			// offsetFromMax and is titleExtent wide.
			if (!scaleInfo.m_bHorizontal)
			{
				rc.Y += offsetFromMax + 1 - iHeight;
				rc.Height = iHeight;
				return rc;
			}

			rc.X = rc.Right - offsetFromMax - 1;
			rc.Width = iHeight;
			return rc;
		}

		/// <summary>
		/// Called when the chart is horizontal or vertical.
		/// </summary>
		internal void UpdateTitleDock(ScaleInfoBase si)
		{
			if (title != null)
				title.Dock = si.m_bHorizontal ? DockArea.Right : DockArea.Top;
		}

		/// <summary>
		/// The title extent is applied to nLeft and nRight before the offsets are computed, so the
		/// caller's running edges already exclude this pane's title strip when the next pane is
		/// laid out.
		/// </summary>
		internal void UpdateOffsets(int cx, double scaleMin, double scaleMax, ref int nLeft, ref int nRight)
		{
			nLeft += titleExtent;
			nRight -= titleExtent;
			offsetFromMin = (int)(((scaleMin - proportion) * cx) / scaleMax + nRight);
			offsetFromMax = (int)(((scaleMax - scaleMin) * cx) / scaleMax + nLeft);
		}

		internal int OffsetFromMin { get { return offsetFromMin; } }
		internal int OffsetFromMax { get { return offsetFromMax; } }
		internal void ResetOffsets() { offsetFromMin = offsetFromMax = 0; }

		internal int Index { get { return this.index; } }
		internal IAmbient Ambient { get { return ambient; } }

		//
		// IHitTestElementBase object
		//

		HitType IHitTestElement.HitType { get { return HitType.Pane; } }
		object IHitTestElement.ContextData { get { return null; } }

		int IUIObject.GetCommandMenu()
		{
			// Editing the title is enabled only when title changes are allowed and there is either
			// no title yet or a title that is not rich text.
			ICommand cmd = ambient.GetCommand(CommandId.EditTitle);
			if (ambient.ScaleInfo.IsChangeAllowed(AllowChanges.Titles))
				cmd.Enabled = (title == null) ? true : !title.RichText;
			else
				cmd.Enabled = false;
			return 34;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs eventArgs, ref bool firePreviewEvent)
		{
			CommandId commandId = (CommandId)eventArgs.nID;
			switch (commandId)
			{
				// main menu options
				case CommandId.EditTitle:
					firePreviewEvent = false;
					this.Title.StartEditing();
					return;
				// The palette color goes to one of three places. A transparent pane color recolors
				// the whole chart. An inherited pane color changes the plot-area color but keeps
				// its alpha. An explicit pane color is replaced but keeps its own alpha.
				case CommandId.Color:
					{
						Color previousColor = this.BackColor;
						Color newColor = ambient.GetPaletteColor(eventArgs.nID2);
						if (previousColor.A == 0)
						{
							((Chart)ambient).BackColor = newColor;
						}
						else if(this.backColorValue.IsFromAmbient)
						{
							Color color = ((Chart)ambient).PlotAreaColor;
							((Chart)ambient).PlotAreaColor = AdornmentRenderer.ColorToColor(color.A, ambient.GetPaletteColor(eventArgs.nID2));
						}
						else
						{
							Color baseColor = this.backColorValue.Get(null);
							BackColor = AdornmentRenderer.ColorToColor(baseColor.A, newColor);
						}
					}
					return;
			}
			// Commands not handled here are passed on to other handlers.
			eventArgs.bContinue = true;
		}

		string IUIObject.GetString(UIString uiString)
		{
			switch (uiString)
			{
				case UIString.Text:
					if (this.title != null)
						return this.title.Text;
					return String.Empty;
				case UIString.UniqueHashKey:
					// Example: the pane with index 2 produces "B,2".
					return String.Format(CultureInfo.InvariantCulture, "{0},{1}", 'B', this.index);
			}
			return String.Empty;
		}

		object IUIObject.GetValue(UIValue uiValue)
		{
			switch (uiValue)
			{
				case UIValue.Background:
					return BackColor;
			}
			return null;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		/// <summary>
		/// Returns a string representation of the current object instance.
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string ToString()
		{
			// The display number is one-based, so index 0 shows as "Pane #1".
			return "Pane #" + (this.index + 1).ToString(CultureInfo.InvariantCulture);
		}

		// properties

		/// <summary>
		/// Gets or sets a value determining whether the pane is visible or not.
		/// </summary>
		[EldevexDescription("Pane.Visible")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
				Repaint(RepaintFlags.ChartArea | RepaintFlags.MetaFileBkg | RepaintFlags.Idle);
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="AxisY"/> objects which represent and constitute the <see cref="Pane"/>.
		/// </summary>
		/// <remarks>
		/// Use <c>Axes</c> to access and modify the collection of <see cref="AxisY"/> objects.
		/// </remarks>
		/// <seealso cref="AxisY"/>
		/// <seealso cref="AxisYCollection"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AxisYCollection Axes
		{
			get
			{
				return this.axes;
			}
		}

		/// <summary>
		/// Selects the axis belonging to this Pane whose Y value is shown in the chart.
		/// </summary>
		/// <remarks>
		/// If there is only <b>one axis</b> (<see cref="AxisY"/>) in a Pane, use this property to modify it.
		/// </remarks>
		[EldevexDescription("Pane.AxisY")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisY AxisY
		{
			get
			{
				// This returns the first axis, so the collection must not be empty.
				return this.axes[0];
			}
		}

		/// <summary>
		/// Specifies the proportion of the <see cref="Pane"/>.
		/// </summary>
		/// <example>
		/// In the following sample two Panes are created and the first pane is twice taller than the second.
		/// <code>
		/// chart1.Preset("Three Panes");
		/// chart1.Panes.Clear();
		/// chart1.Panes.Add(new Pane());
		/// chart1.Panes.Add(new Pane());
		/// chart1.Panes[0].Title.Text = "TallPane";
		/// chart1.Panes[0].Proportion = 2;
		/// chart1.Panes[1].Title.Text = "ShortPane";
		/// </code>
		/// </example>
		/// <seealso cref="Pane.Separation"/>
		[DefaultValue(1.0)]
		[NotifyParentProperty(true)]
		[EldevexDescription("Pane.Proportion")]
		public double Proportion
		{
			get
			{
				return proportion;
			}
			set
			{
				proportion = value;
				Repaint(RepaintFlags.Legends | RepaintFlags.ChartArea);
			}
		}

		/// <summary>
		/// Determines the separation in pixels between <see cref="Pane"/> objects.
		/// </summary>
		/// <seealso cref="Pane.Proportion"/>
		[EldevexDescription("Pane.Separation")]
		[NotifyParentProperty(true)]
		[DefaultValue(-1)]
		public int Separation
		{
			get
			{
				return separation;
			}
			set
			{
				separation = value;
				Repaint(RepaintFlags.Legends | RepaintFlags.ChartArea);
			}
		}

		/// <summary>
		/// Gets a reference to an instance of the <see cref="Title"/> object which describes the Pane.
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("Pane.Title")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Title Title
		{
			get
			{
				// The title is created on first access with near alignment and attached to the
				// current ambient, so reading Title always yields an object.
				if (title == null)
				{
					title = new Title();
					title.Alignment = title.AlignmentDefault = StringAlignment.Near;
					AmbientUtils.SetAmbient(title, ambient);
				}
				return title;
			}
			set
			{
				title = value;
				Repaint(RepaintFlags.Legends | RepaintFlags.ChartArea);
			}
		}

		/// <summary>
		/// Sets the background for the <see cref="Pane"/> area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAdornment Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;
				if (background != null)
				{
					this.background.Host = Ambient as IAdornmentHost;
				}
				Repaint();
			}
		}

		/// <summary>
		/// Gets or sets the color for the <see cref="Pane"/> area.
		/// </summary>
		/// <example>
		/// In the following sample a Pane's color is set from a Form event.
		/// <code lang="cs">
		/// private void pane_DoubleClick(object sender, System.EventArgs e)
		/// {
		///		DravoTec.WinForms.Pane pane = (DravoTec.WinForms.Pane)sender;
		///		pane.BackColor = Color.Red;		
		/// }
		/// </code>
		/// <code lang="vbnet">
		/// Public Sub pane_DoubleClick(ByVal sender As Object, ByVal e As System.EventArgs)
		/// 	Dim pane As DravoTec.WinForms.Pane = CType(sender, DravoTec.WinForms.Pane)
		/// 	pane.BackColor = Color.Red
		/// End Sub
		/// </code>
		/// </example>
		[EldevexDescription("Pane.BackColor")]
		public Color BackColor
		{
			get
			{
				return backColorValue.Get(ambient);
			}
			set
			{
				backColorValue.Set(value);
				Repaint();
			}
		}

		/// <summary>
		/// Used to specify the bounding area of the <see cref="Pane"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Rectangle BoundingRectangle
		{
			get
			{
				// Scale info is refreshed first so the returned bounds reflect the current layout.
				ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
				return this.GetPlotBounds(ambient.ScaleInfo);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			// The color is persisted only when it was set explicitly rather than inherited from
			// the chart.
			return !backColorValue.IsFromAmbient;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor()
		{
			backColorValue.Set(Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTitle()
		{
			return (title != null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisY()
		{
			// Only panes after the first serialize their AxisY.
			return index > 0;
		}
	}
}
