/*
 * A title that docks to one edge of a chart. It is measured into the layout margins, painted with
 * colors and a font taken from an ambient context, saved and loaded through a persistence
 * interface, and edited in place with a temporary TextBox. The host supplies the context through
 * one of the two SetAmbient methods. Setters that change the title's size call UpdateMargin so the
 * frame recomputes the margin for the dock edge, while color and alignment setters only repaint.
 * Paint records the rectangle it drew in rcQueue, and EditOn later places the editing box over
 * that rectangle, so in-place editing relies on an earlier paint.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using DravoTec.WinForms.Internal;
namespace DravoTec.WinForms
{
	/// <summary>
	/// Title's are textual or shaped objects that can be attached to the top, bottom, left, right or centerof the chart.
	/// Notes:
	/// <para>Titles feature can be accessed through the <see cref="Title"/> and <see cref="Titles"/> classes.</para>
	/// </summary>
	[DefaultProperty("Text")]
	public class Title : MarshalByRefObject, IRequiresAmbient, IRequiresFrameAmbient, IPersistable, IUIObject, IRequiresIndex, IDisposable
	{
		#region Variables

		/// <summary>
		/// Default for Separation (m_lineSpacing), also used as the persistence default, so a value
		/// of 2 is not written out.
		/// </summary>
		const int DEFAULT_MARGIN = 2;
        const int DEFAULT_INDENTATION = 0;
		IAmbient m_ambient;
		IFrameAmbient m_frameAmbient;
		IUIObject m_owner;
		string m_text = null;
		AmbientColor m_textColor;
		AmbientColor m_backColor;
		/// <summary>
		/// Each alignment has a paired default; Serialize and the ShouldSerialize methods compare
		/// against the default, so only values that differ from it are persisted.
		/// </summary>
		StringAlignment m_alignment, m_alignmentDefault;
		StringAlignment m_lineAlignment, m_lineAlignmentDefault;
		DockArea m_dock;
		
		AmbientFont m_font;
		
		TitleFlags m_flags = TitleFlags.Default;
		
		
		/// <summary>
		/// m_lineSpacing (Separation) is added to the measured height and m_indentation to the
		/// measured width; the indentation also shifts the text in DrawText.
		/// </summary>
		int m_lineSpacing, m_indentation;
		Link m_link;
		/// <summary>
		/// Set only by a non-detecting Paint; before the first paint it is empty, so an editing box
		/// would get zero size at the origin.
		/// </summary>
		Rectangle rcQueue;
		/// <summary>
		/// Stays -1 until SetIndex is called; it appears in the ObjectId string whenever the title
		/// has no owner.
		/// </summary>
		int index;
		#endregion Variables
		#region Constructors
		public Title()
		{
			m_textColor = new AmbientColor(ElementColor.TitleText);
			m_backColor = new AmbientColor(ElementColor.TitleBackground);
			m_alignment = m_alignmentDefault = StringAlignment.Center;
			m_lineAlignment = m_lineAlignmentDefault = StringAlignment.Center;
			m_dock = DockArea.Top;
			m_lineSpacing = DEFAULT_MARGIN;
			m_indentation = DEFAULT_INDENTATION;
			
			index = -1;
		}
		#endregion Constructors
		#region Overrides
		void IDisposable.Dispose()
		{
			m_font.Dispose();
		}
		#endregion Overrides
		#region IRequiresAmbient Members
		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			m_ambient = ambient;
			// The full ambient also serves as the frame ambient, so colors, fonts, margins and
			// repaints resolve through it.
			m_frameAmbient = ambient;
			// An existing link is rebound to the new ambient; a link created later through the
			// Link property picks up m_ambient then.
			if (m_link != null)
				m_link.Init(this, ambient);
			UpdateMargin();
		}
		#endregion
		#region -Ambient-
		/// <include file='Doc\BaseComponent.doc.xml' path='Doc/ChartWindow_IRequiresFrameAmbient.SetAmbient/*' />
		void IRequiresFrameAmbient.SetAmbient(IFrameAmbient frameAmbient)
		{
			// A frame-only host clears m_ambient, so GetCommandMenu returns -1 and StartEditing
			// does nothing for this title.
			m_ambient = null;
			m_frameAmbient = frameAmbient;
			UpdateMargin();
		}
		#endregion -Ambient-
		#region IPersistable Members
		void IPersistable.Serialize(bool reading, IPersistBase p)
		{
			// The FileContents flags select which groups are read or written; each block runs
			// independently of the others.
			FileContents fileContents = (FileContents)p.FileContents;
			if ((fileContents & FileContents.General) != FileContents.None)
			{
				// DefaultDock is virtual; in this class it returns the current dock, so the
				// comparison value follows the dock already set.
				this.m_dock = (DockArea)p.Serialize("Dock", m_dock, DefaultDock);
				m_alignment = (StringAlignment)p.Serialize("Alignment", m_alignment, m_alignmentDefault);
				m_lineAlignment = (StringAlignment)p.Serialize("LineAlignment", m_lineAlignment, m_lineAlignmentDefault);
                m_link = Link.ReadLink(p, m_link);
				// In the lightweight format only the two bits with masks 1 and 16 are handled,
				// each as a separately named value; the other bits keep their current values.
				if ((p.Flags & PersFlags.Lightweight) == PersFlags.None)
					this.m_flags = (TitleFlags)p.Serialize("Flags", m_flags, TitleFlags.Default);
				else
				{
					this.m_flags = (TitleFlags)AdornmentRenderer.SerializeFlag(p, "PlotAreaOnly", (uint)m_flags, 1u, true, true);
					this.m_flags = (TitleFlags)AdornmentRenderer.SerializeFlag(p, "RichText", (uint)m_flags, 16u, false, true);
				}
				p.Serialize("Indentation", ref m_indentation, DEFAULT_INDENTATION);
				p.Serialize("Separation", ref m_lineSpacing, DEFAULT_MARGIN);
			}
			// Text is handled when either the general text group or the titles-only text group is
			// requested.
			if ((fileContents & (FileContents.Text | FileContents.TitlesText)) != FileContents.None)
			{
				p.Serialize("Text", ref m_text);
			}
			if ((fileContents & FileContents.ColorsAndStyles) != FileContents.None)
			{
				m_textColor.Serialize("TextColor", p);
				m_backColor.Serialize("BackColor", p);
			}
			if ((fileContents & FileContents.Fonts) != FileContents.None)
			{
				m_font.Serialize("Font", p);
			}
		}
		#endregion

		#region IRequiresIndex Members
		void IRequiresIndex.SetIndex(int index)
		{
			this.index = index;
		}
		#endregion
		#region IHitTestElement Members

		HitType IHitTestElement.HitType
		{
			get { return HitType.Title; }
		}

		object IHitTestElement.ContextData
		{
			get { return null; /* null = this */ }
		}

		#endregion

		#region IUIObject Members

		int IUIObject.GetCommandMenu()
		{
			if (m_ambient != null)
			{
				// EditTitle is disabled while RichText is set, because the in-place editor is a
				// plain TextBox.
				m_ambient.GetCommand(CommandId.EditTitle).Enabled = !RichText;
				return 36;
			}

			return -1;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool breakLoop)
		{
			switch ((CommandId)e.nID)
			{
				case CommandId.EditTitle :
                    // Cleared before editing starts; the edit finishes later through the TextBox
                    // focus and key handlers, not inside this call.
                    breakLoop = false;
					StartEditing();
					break;
				case CommandId.TextColor:
					// Keeps the current alpha of the text color and takes the RGB from the palette
					// entry chosen by nID2.
					TextColor = AdornmentRenderer.ColorToColor(TextColor.A, m_ambient.GetPaletteColor(e.nID2));
					break;
				case CommandId.Font:
					Font = AdornmentRenderer.ShowFontDialog(Font, ref breakLoop);
					break;
				default:
					// Unhandled commands set bContinue so that other handlers can process them.
					e.bContinue = true;
					break;
			}
		}

		string IUIObject.GetString(UIString id)
		{
			switch (id)
			{
				case UIString.ObjectId:
					// With an owner whose ObjectId is "X" this yields "t,0,X"; without an owner
					// and with index 3 it yields "T,3".
					if (m_owner != null)
						return String.Format(System.Globalization.CultureInfo.InvariantCulture,
							"{0},0,{1}", 't', m_owner.GetString(UIString.ObjectId));
					else
						return String.Format(System.Globalization.CultureInfo.InvariantCulture,
							"{0},{1}", 'T', index);
				case UIString.VisibleName:
					if (RichText)
						return DravoTec.WinForms.Internal.DrawText.RichTextToPlainText(m_text);
					return m_text;
			}

			return null;
		}

		object IUIObject.GetValue(UIValue id)
		{
			switch (id)
			{
				case UIValue.CsvHandler:
					return this.m_link;
				case UIValue.TextColor:
				case UIValue.SelectColor:
					return this.TextColor;
			}

			return null;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		#endregion

		#region -Editing of title-
		void TextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// Return only moves focus back to the chart; the resulting LostFocus commits the text
			// in TextBoxLostFocus.
			if (e.KeyCode == Keys.Return)
			{
				// enter key: do the edit
				m_ambient.SetFocus();
				return;
			}
			if (e.KeyCode == Keys.Escape)
			{
				// Escape copies the title's current text back into the box before focus leaves, so
				// the commit writes the unchanged text.
				TextBox tb = (TextBox)sender;
				tb.Text = Text;
				m_ambient.SetFocus();
			}
		}


		void TextBoxLostFocus(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			string s = tb.Text;
			// The flag records that a change must be reported. StartEditing also sets it when it
			// inserts placeholder text, so that case is reported even if the user edits nothing.
			if (!m_suppressRepaint && (s != Text))
				m_suppressRepaint = true;
			string newText;
			// An empty box becomes null, so the title measures as Size.Empty and takes no margin.
			if (s.Length == 0)
				newText = null;
			else
				newText = s;
			Text = newText;
			try
			{
				// The handler instances stored by EditOn are detached; a SecurityException is
				// ignored and the commit continues.
				tb.LostFocus -= txtHandler;
				tb.KeyDown -= txtKeyHandler;
			}
			catch (System.Security.SecurityException)
			{
			}
			m_ambient.SetFocus();
			try
			{
				tb.Hide();
				// The box is removed from its parent, so each editing session creates and discards
				// its own TextBox.
				tb.Parent.Controls.Remove(tb);
			}
			catch (System.Security.SecurityException)
			{
			}
			if (m_suppressRepaint)
			{
				// AfterUserChange is called once per commit that changed or inserted text, then
				// the flag is reset for the next edit.
				m_ambient.AfterUserChange();
				m_suppressRepaint = false;
			}
		}
		internal void StartEditing()
		{
			// Editing needs the full ambient for its window, string table and focus handling.
			if (m_ambient == null)
				return;
			Control parent = (Control)((IContainerX)m_ambient).Window;
			// An empty title gets placeholder text so that it paints into a real rectangle;
			// parent.Update handles pending paints so rcQueue can reflect that rectangle before
			// EditOn uses it.
			if (String.IsNullOrEmpty(m_text))
			{
				Text = m_ambient.GetStringFromTable("Title");
				m_suppressRepaint = true;
				parent.Update();
			}
		
			this.EditOn(parent);
		}
		EventHandler txtHandler;
		KeyEventHandler txtKeyHandler;
		bool m_suppressRepaint;
		void EditOn(Control parent)
		{	
			bool vertical = IsVertical;
			// get text on
			TextBox txt = new TextBox();
			txt.Text = m_text;
			txt.BorderStyle = BorderStyle.FixedSingle;
			txt.ForeColor = TextColor;
			Color back = BackColor;
			try
			{
				// A background with alpha below 255 is replaced by the frame's background element
				// color before it is given to the TextBox.
				if (back.A != 255)
				{
					// search color in stack or from frame
					back = ((IAmbientDisplay)m_frameAmbient).GetElementColor(ElementColor.Background);
				}
				txt.BackColor = back;
			}
			catch (System.Security.SecurityException)
			{
			}
			// Far alignment maps to right-to-left input; every other alignment inherits from the
			// parent.
			txt.RightToLeft = this.m_alignment == StringAlignment.Far ? RightToLeft.Yes : RightToLeft.Inherit;
			if (vertical)
			{
				// rcQueue is tall and narrow for side docks, so width and height swap. For rcQueue
				// (10,20,30,200) docked left: Left 10, Top 120, Size 200x30. Docked right: Left
				// 40-200 = -160.
				txt.Left = m_dock == DockArea.Left ? rcQueue.X : rcQueue.Right - rcQueue.Height;
				txt.Top = (rcQueue.Y + rcQueue.Bottom) / 2;
				txt.Size = new Size(rcQueue.Height, rcQueue.Width);
			}
			else
			{
				txt.Left = rcQueue.X;
				txt.Top = rcQueue.Y;
				txt.Size = new Size(rcQueue.Width, rcQueue.Height);
			}

			txt.Font = this.Font;
		
			txt.Parent = parent;
			txt.Show();
			// The handlers are kept in fields so that TextBoxLostFocus can unsubscribe the same
			// instances.
			txtHandler = new EventHandler(this.TextBoxLostFocus);
			txtKeyHandler = new KeyEventHandler(this.TextBoxKeyDown);
			
			try
			{
				// Focus is given before LostFocus is subscribed.
				txt.Focus();
				txt.SelectAll();
				txt.LostFocus += txtHandler;
				txt.KeyDown += txtKeyHandler;
			}
			catch (System.Security.SecurityException)
			{
			}
			
		}

		
		#endregion -Editing of title-
		#region -Internals-
		internal IUIObject Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		
		internal void Paint(MarkPainter painter, Rectangle[] rc, ref Rectangle rcParts, bool vertical, HighlightState hi)
		{
			// Horizontal painting also honors HiddenHorizontal; vertical painting checks only
			// Hidden.
			TitleFlags hiddenFlags = vertical ? TitleFlags.Hidden : (TitleFlags.Hidden | TitleFlags.HiddenHorizontal);
			IGraphicsEx gx = painter.m_gx;
			if ((m_flags & hiddenFlags) != 0)
				return;

			Size sz = this.GetMetrics(gx, true);
			DockArea da = this.Dock;
			bool isVertical = IsVertical;
			Rectangle r;

			// With per-dock rectangles and no rcParts, the title cuts a strip off its dock area's
			// rectangle. Otherwise it is centered across rcParts.
			if (rcParts.IsEmpty && (rc != null))
			{
				r = rc[(int) da];
				switch (da)
				{
					case DockArea.Left:
					case DockArea.Right:
						// Example, top dock: rc[Top]=(0,0,400,100) and height 24 give
						// r=(0,0,400,24) and leave rc[Top]=(0,24,400,76), so the next title stacks
						// below.
						rc[(int) da].X += sz.Width;
						rc[(int) da].Width -= sz.Width;
						r.Width = sz.Width;
						break;
					case DockArea.Top:
					case DockArea.Bottom:
						rc[(int) da].Y += sz.Height;
						rc[(int) da].Height -= sz.Height;
						r.Height = sz.Height;
						break;
				}
				// When no Default bit is set, the title's extent along its edge is limited to that
				// of rc[4].
				if ((m_flags & TitleFlags.Default) == 0)
				{
					if (isVertical)
					{
						r.Y = rc[4].Top;
						r.Height = rc[4].Height;
					}
					else
					{
						r.X = rc[4].Left;
						r.Width = rc[4].Width;
					}
				}
			}
			else if (isVertical)
				r = new Rectangle((rcParts.Left + rcParts.Right - sz.Width) / 2, rcParts.Y, sz.Width, rcParts.Height);
			else
				r = new Rectangle(rcParts.X, (rcParts.Top + rcParts.Bottom - sz.Height) / 2, rcParts.Width, sz.Height);

			gx.CurrentObject = this;
			// In detection mode only the area is filled with the detection brush; no text is drawn
			// and rcQueue is left unchanged.
			if (painter.m_bDetecting)
			{
				gx.FillRectangle(painter.m_brushFill, r);
			}
			else
			{
				Color[] s = { TextColor, BackColor };
				if (hi == HighlightState.Dimmed)
				{
					for (int i=0; i<2; i++)
						s[i] = painter.DimmedColor(s[i]);
				}
				// Monochrome style: a filled background becomes white text on black, and a
				// transparent one becomes black text.
				if (painter.IsStyle(ChartStyles.Monochrome))
				{
					if (s[1] != Color.Transparent)
					{
						s[0] = Color.White;
						s[1] = Color.Black;
					}
					else
						s[0] = Color.Black;
				}
				if ((s[1] != Color.Transparent))
				{
					Brush br = new SolidBrush(s[1]);
					gx.FillRectangle(br, r);
					br.Dispose();
				}
				rcQueue = r;
				DrawText(painter, r, isVertical, s[0]);
			}
			gx.CurrentObject = null;
		}
		void DrawText(MarkPainter painter, Rectangle r, bool vertical, Color color)
		{
			if (String.IsNullOrEmpty(m_text))
				return;
			// The indentation is converted from logical to physical units, preferring the
			// painter's scale info over the frame ambient.
			int shift = this.m_indentation;
			// shift by a standard scaling factor
			if (painter.m_scaleInfo != null)
				shift = painter.m_scaleInfo.LogicalToPhysical(shift);
			else if (this.m_frameAmbient != null)
				shift = ((IAmbientDisplay)this.m_frameAmbient).LogicalToPhysical(shift);
			// Near alignment moves the start inward and shortens the span; Far only shortens it;
			// Center ignores the indentation. Vertical rectangles are then swapped for rotated
			// drawing.
			if (vertical)
			{
				if (m_alignment == StringAlignment.Near)
				{
					r.Y += shift;
					r.Height -= shift;
				}
				else if (m_alignment == StringAlignment.Far)
					r.Height -= shift;
				AdornmentRenderer.Swap(ref r);
			}
			else
			{
				if (m_alignment == StringAlignment.Near)
				{
					r.X += shift;
					r.Width -= shift;
				}
				else if (m_alignment == StringAlignment.Far)
					r.Width -= shift;
			}
			// Left-docked text is drawn at angle 900 and right-docked text at 2700; all other
			// docks are unrotated.
			int angle;
			if (m_dock == DockArea.Left)
				angle = 900;
			else if (m_dock == DockArea.Right)
				angle = 2700;
			else
				angle = 0;
			int flags = (int)DrawTextStyles.NoSnap; 
			if (RichText)
				flags |= (int)DrawTextStyles.RichText;
			// The DrawText object is created per call and disposed right after drawing.
			DrawText dt = new DrawText(color, m_alignment, m_lineAlignment, (DrawTextStyles)flags, angle, true);
			dt.DrawString(painter.m_gx, Font, m_text, ref r);
			dt.Dispose();
		}
		private Size GetMetrics(IGraphicsEx gx, bool rotate)
		{
			if (String.IsNullOrEmpty(m_text))
				return Size.Empty;

            // Example: text measuring 80x14 with Separation 2 and Indentation 0 gives 80x16, or
            // 16x80 when rotated for a left or right dock. Without a frame ambient, no spacing is
            // added.
            Size result = gx.MeasureString(m_text, Font).ToSize();
            if (m_frameAmbient != null)
            {
				result.Width += ((IAmbientDisplay)m_frameAmbient).LogicalToPhysical(m_indentation);
                result.Height += ((IAmbientDisplay)m_frameAmbient).LogicalToPhysical(m_lineSpacing);
			}
			if (rotate && this.IsVertical)
				AdornmentRenderer.Swap(ref result);
			
			return result;
		}

		internal int MeasureHeight(IGraphicsEx gx)
		{
			// Unrotated, so for side docks this is the title's thickness before the swap.
			return this.GetMetrics(gx, false).Height;
		}
		internal void LayoutWithin(IGraphicsEx gx, RepaintFlags all, ref Rectangle rc, ref int maxWidth)
		{
			// Acts only when the title's dock bit is in all. PlotAreaOnly and Floating titles take
			// no margin; the others deflate rc by their height and widen maxWidth.
			RepaintFlags flag = Title.DockToRepaintFlags(this.m_dock);

			if (((int)flag & (int)all) != 0)
			{
				if ((m_flags & (TitleFlags.PlotAreaOnly | TitleFlags.Floating)) == 0)
				{
					Size r = this.GetMetrics(gx, false);

					maxWidth = Math.Max(maxWidth, r.Width);
					AdornmentRenderer.DeflateMargins(ref rc, (RepaintFlags)((int)flag & (int)all), r.Height);
				}
			}
		}

		internal static RepaintFlags DockToRepaintFlags(DockArea d)
		{
			// One bit per dock value; a DockArea of 2 maps to flag value 4.
			return (RepaintFlags)(1 << (int)d);
		}
		protected void UpdateMargin()
		{
			if (m_frameAmbient != null)
				m_frameAmbient.UpdateMargin(DockToRepaintFlags(m_dock));
		}
		protected void Repaint()
		{
			if (m_frameAmbient != null)
				((IAmbientDisplay)m_frameAmbient).Repaint();
		}
		internal TitleFlags Flags
		{
			get
			{
				return m_flags;
			}
			set
			{
				m_flags = value;
			}
		}
		internal StringAlignment LineAlignmentDefault
		{
			get
			{
				return m_lineAlignmentDefault;
			}
			set
			{
				m_lineAlignmentDefault = value;
			}
		}
		internal StringAlignment AlignmentDefault
		{
			get
			{
				return m_alignmentDefault;
			}
			set
			{
				m_alignmentDefault = value;
			}
		}
		protected virtual DockArea DefaultDock
		{
			get
			{
				return this.m_dock;
			}
		}
		bool IsVertical
		{
			get
			{
				return AdornmentRenderer.IsVerticalDock(m_dock);
			}
		}
		internal DockArea Dock
		{
			get
			{
				return this.m_dock;
			}
			set
			{
				// With FixedDock set, assignments are silently ignored.
				if ((m_flags & TitleFlags.FixedDock) != 0)
					return;
				m_dock = value;
			}
		}
		#endregion -Internals-
		#region -Externals-

		/// <summary> 
		/// Returns the textual content of this title.
		/// </summary>
		public override string ToString()
		{
			return String.IsNullOrEmpty(m_text) ? "<empty>" : m_text;
		}

		/// <summary> 
		/// Gets or sets the color for the text displayed.
		/// </summary>
		[EldevexDescription("Title.TextColor"), NotifyParentProperty(true)]
		public Color TextColor
		{
			get
			{
				// The stored color is resolved through the frame ambient, which can be null before
				// SetAmbient.
				return m_textColor.Get(m_frameAmbient);
			}
			set
			{
				m_textColor.Set(value);
				Repaint();
			}
		}

		/// <summary> 
		/// Gets or sets the displayable text of the Title.
		/// </summary>
		[EldevexDescription("Title.Text"), NotifyParentProperty(true), DefaultValue(null)]
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				// The new text changes the measured size, so the margin is recomputed rather than
				// only repainted.
				m_text = value;
				UpdateMargin();
			}
		}

		/// <summary> 
		/// Gets or sets the background color for this Title object.
		/// </summary>
		[EldevexDescription("Title.BackColor"), NotifyParentProperty(true)]
		public Color BackColor
		{
			get
			{
				return m_backColor.Get(m_frameAmbient);
			}
			set
			{
				m_backColor.Set(value);
				Repaint();
			}
		}

		/// <summary> 
		/// Gets or sets the horizontal alignment of the string.
		/// </summary>
		[EldevexDescription("Title.Alignment"), NotifyParentProperty(true)]
		public System.Drawing.StringAlignment Alignment
		{
			get
			{
				return m_alignment;
			}
			set
			{
				m_alignment = value;
				Repaint();
			}
		}
		/// <summary> 
		/// Gets or sets the vertical line alignment of the string.
		/// </summary>
		[EldevexDescription("Title.LineAlignment"), NotifyParentProperty(true)]
		public System.Drawing.StringAlignment LineAlignment
		{
			get
			{
				return m_lineAlignment;
			}
			set
			{
				m_lineAlignment = value;
				Repaint();
			}
		}
		/// <summary> 
		/// Gets or sets the font to be used when drawing the title string.
		/// </summary>
		[EldevexDescription("Title.Font"), NotifyParentProperty(true)]
		public System.Drawing.Font Font
		{
			get
			{
				return m_font.Get((IAmbientDisplay)m_frameAmbient);
			}
			set
			{
				m_font.Set(value);
				UpdateMargin();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Link Link
		{
			get
			{
				// Created on first access with the current m_ambient; SetAmbient rebinds it later.
				if (m_link == null)
					m_link = new Link(this, m_ambient, false);
				return m_link;
			}
		}
		/// <summary> 
		/// Spacing between the Title and the axis or contents.
		/// </summary>
		[EldevexDescription("Title.Separation"), NotifyParentProperty(true), DefaultValue(DEFAULT_MARGIN)]
		public int Separation
		{
			get
			{
				return m_lineSpacing;
			}
			set
			{
				m_lineSpacing = value;
				UpdateMargin();
			}
		}

		/// <summary> 
		/// Indentation of the text respect to the axis or containing object.
		/// </summary>
		[EldevexDescription("Title.Indentation"), DefaultValue(DEFAULT_INDENTATION), NotifyParentProperty(true)]
		public int Indentation
		{
			get
			{
				return m_indentation;
			}
			set
			{
				m_indentation = value;
				UpdateMargin();
			}
		}
		[NotifyParentProperty(true), DefaultValue(false)]
		[EldevexDescription("Title.RichText")]
		public bool RichText
		{
			get
			{
				// RichText is stored as a flag bit, which is why the lightweight format persists
				// it separately.
				return (Flags & TitleFlags.RichText) != TitleFlags.None;
			}
			set
			{
				if (value)
				{
					Flags |= TitleFlags.RichText;
				}
				else
				{
					Flags = Flags & ~TitleFlags.RichText;
				}
				Repaint();
			}
		}
		#endregion -Externals-

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor()
		{
			// Colors and the font are serialized only when they were set explicitly rather than
			// taken from the ambient.
			return !m_textColor.IsFromAmbient;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			return !m_backColor.IsFromAmbient;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			return !m_font.IsFromAmbient;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlignment()
		{
			return (m_alignment != m_alignmentDefault);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineAlignment()
		{
			return (m_lineAlignment != m_lineAlignmentDefault);
		}
	}
}
