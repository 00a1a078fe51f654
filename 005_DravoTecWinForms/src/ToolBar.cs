/*
 * Lays out a row or column of command items inside a dockable bar, paints them through the command
 * collection's painter, tracks the mouse to highlight and push commands, and saves and loads its
 * item list. Changes to the item array (Init, Insert, RemoveAt, the indexer, Serialize) lead to
 * MeasureItems, which stores each item's bounds relative to the client area. DoPaint, FindItem and
 * Refresh then read those bounds. The mouse handlers share mouseTrackIndex, mouseDownIndex and the
 * flags bits. The command collection's CommandChange event triggers repaints of single items. A
 * command collection must be assigned before items are measured or painted, because both use its
 * painter.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms {
  /// <summary>
  /// Hidden from the designer toolbox, and shown as an expandable object in property grids.
  /// </summary>
  [
  ToolboxItem(false),
  TypeConverter(typeof(ExpandableObjectConverter))
  ]
  public sealed class ToolBar : DockableBar, IDockableBarMouse, IToolBar, IPersistable, IHitTest, IEnumerable, IPainter, IHitTestElement, ITipSource {
    /// <summary>
    /// Runs the public constructor first, so the default flags and docking settings exist before
    /// the frame ambient is attached.
    /// </summary>
    internal ToolBar(IFrameAmbient a) : this() {
      ((IRequiresFrameAmbient)this).SetAmbient(a);
    }
    /// <summary>
    /// Returned as the bar's size hint when the dock side changes.
    /// </summary>
    const int defCommandHeight = 28;
    ICommandCollection commands;
    ToolBarItem[] items;
    ToolBarState flags;
    /// <summary>
    /// Item under the pointer for tooltips, kept even when that item is disabled; -1 means none.
    /// </summary>
    int mouseOnIndex = -1;
    /// <summary>
    /// Highlighted item, -1 when none; disabled items are never tracked unless they are the pressed
    /// one.
    /// </summary>
    int mouseTrackIndex = -1;
    /// <summary>
    /// Item pressed with the left button, kept until the button is released; -1 when no press is
    /// active.
    /// </summary>
    int mouseDownIndex = -1;
    HiliteFlags mouseTrackHilite;
    /// <summary>
    /// The aligned command row computed by AlignCommandsRow: MeasureItems places items from its
    /// origin, and OnMouseMove tests its cross-axis span to decide whether the pointer is in the
    /// row.
    /// </summary>
    Rectangle mouseTrackRect;
    /// <summary>
    /// Width of a space in the current font, measured only when a text item is first measured;
    /// Prepare uses half of it as the text gap, so it is zero until then.
    /// </summary>
    Size separatorSize;
    public ToolBar() : base(ElementColor.Menu) {
      Flags |= BarFlags.PaintBackground | BarFlags.AdornmentGrabber | BarFlags.InteractiveOnly;
      Border = DockBorder.None;
      ZOrder = 10;
      AutoSize = true;
    }
    public override string ToString() {
      return "ToolBar";
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Length {
      get {
        return items.Length;
      }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowImages {
      get { 
        return (flags & ToolBarState.NoImages) == 0;
      }
      set {
        if (value)
          flags &= ~ToolBarState.NoImages;
        else
          flags |= ToolBarState.NoImages;
      }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolBarItem this[int n] {
      get {
        return items[n];
      }
      set {
        // Replacing an item gives it this bar as owner and remeasures the bar. Dirty2 is set so
        // that Serialize writes the item list.
        items[n] = value;
        value.ToolBar = this;
        MeasureItems();
        flags |= ToolBarState.Dirty2;
      }
    }      
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CommandCollection Commands {
      get {
        return commands as CommandCollection;
      }
    }

    void GuiInit() {
      if ((flags & ToolBarState.HideRequested) != 0)
        Visible = false;
    }
    internal void Suspend() {
      flags |= ToolBarState.Suspended;
    }
    
    /// <summary>
    /// The base data is always serialized; layout-only passes stop there. Flags are handled before
    /// items because the Dirty2 bit just read decides whether an item list is read at all. On load,
    /// items are given this bar as owner, a stale MenuOpen bit is cleared, the bar subscribes to
    /// CommandChange and the bar is remeasured.
    /// </summary>
    void IPersistable.Serialize(bool writing, IPersistBase p) {
      Serialize(writing, p);
      if ((p.Flags & PersFlags.Layout) != 0)
        return;
      flags = (ToolBarState)p.Serialize("Flags", flags, default(ToolBarState));
      commands = (ICommandCollection)p.Serialize("Commands", commands, null, default(ObjFlags));
      if ((flags & ToolBarState.Dirty2) != 0) {
        items = (ToolBarItem[])p.Serialize("Items", items, null, ObjFlags.DefaultIfEmpty);
        if (!writing) {
          foreach (ToolBarItem item in items)
            item.ToolBar = this;
        }
      }
      if (!writing) {
        flags &= ~ToolBarState.MenuOpen;
        commands.CommandChange += new CommandEventHandler(OnCommandChange);
        MeasureItems();
      }
    }

    public void Clear() {
      SetItems(null);
    }

    /// <summary>
    /// Clamps the range to the array. Example: with 5 items, RemoveAt(3, 4) gives newLen 7, clamped
    /// to 5, so count becomes 2 and items 0..2 are kept. A position at or past the end changes
    /// nothing.
    /// </summary>
    public void RemoveAt(int position, int count) {
      int prevLen = items.Length;
      if (position >= prevLen)
        return;
      int newLen = position + count;
      if (newLen > prevLen)
        newLen = prevLen;
      count = newLen - position;
      ToolBarItem[] newarr = new ToolBarItem[prevLen - count];
      Array.Copy(items, 0, newarr, 0, position);
      Array.Copy(items, newLen, newarr, position, prevLen - newLen);
      SetItems(newarr);
    }

    public void RemoveAt(int position) {
      RemoveAt(position, 1);
    }

    /// <summary>
    /// On an empty bar the array is sized to position + 1 and padded with placeholder items that
    /// have command id -1. Example: Insert(2, x) gives [placeholder, placeholder, x]. That path
    /// skips SetItems, so nothing is remeasured or marked dirty. Otherwise a position past the end
    /// appends.
    /// </summary>
    public void Insert(int position, ToolBarItem item) {
      item.ToolBar = this;
      if (items == null) {
        items = new ToolBarItem[position + 1];
        InitItems(items, 0, position + 1);
        items[position] = item;
        return;
      }
      int prevLen = items.Length;
      position = Math.Min(position, prevLen);
      ToolBarItem[] newarr = new ToolBarItem[prevLen + 1];
      Array.Copy(items, 0, newarr, 0, position);
      if (position < prevLen)
        Array.Copy(items, position, newarr, position + 1, prevLen - position);
      newarr[position] = item;
      item.ToolBar = this;
      SetItems(newarr);
    }

    /// <summary>
    /// Linear scan that returns the first index with a matching command id. It returns -1 when
    /// nothing matches or when there are no items.
    /// </summary>
    public int FindCommand(int id) {
      if (items == null)
        return -1;
      int n = 0;
      foreach (ToolBarItem item in items) {
        if (item.CommandId == id) {
          return n;
        }
        ++n;
      }
      return -1;
    }
    public int FindCommand(CommandId id) { return FindCommand((int)id); }

    #region IEnumerable Members

    /// <summary>
    /// Returns an empty enumerator when there are no items, so foreach works on an empty bar.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() {
      if (items != null)
        return items.GetEnumerator();
      return new ToolBarItem[0].GetEnumerator();
    }

    #endregion

    /// <summary>
    /// The whole bar reports itself as a single hit element; individual items are not distinguished
    /// here.
    /// </summary>
    IHitTestElement IHitTest.HitTest(int x, int y) { return this; }
    HitType IHitTestElement.HitType { get { return HitType.ToolBar; } }
    object IHitTestElement.ContextData { get { return null; } }

    /// <summary>
    /// Item bounds are relative to the client area, so each one is shifted by r's origin. Items
    /// with empty bounds have not been measured and are skipped. The tracked item is drawn On and
    /// the pressed item Pushed; both apply when they are the same item.
    /// </summary>
    void DoPaint(IGraphicsEx gx, Rectangle r) {
      CommandPaint paint;
      ICommandPaint painter;
      if (items == null)
        return;
      CommandPaintFlags paintFlags = Prepare(out paint);
      painter = commands.Painter;
      painter.SyncSystem(false, CommandStyles.None);
      int i = 0;
      foreach (ToolBarItem item in items) {
        Rectangle r2 = item.bounds;
        if (!r2.IsEmpty) {
          HiliteFlags hilite = HiliteFlags.None;
          if (i == mouseTrackIndex)
            hilite |= HiliteFlags.On;
          if (i == mouseDownIndex)
            hilite |= HiliteFlags.Pushed;
          r2.Offset(r.Location);
          painter.Paint(commands, gx, ref r2, paintFlags, item.Command, hilite, ref paint, item.CommandIndex, 0);
        }
        ++i;
      }
      paint.Dispose();
    }

    protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo) {
      DoPaint(paintInfo.gx, paintInfo.r);
      return true;
    }

    /// <summary>
    /// ChangeDock keeps the Vertical2 bit in step with IsHorizontal and returns the default command
    /// height; every other event returns 0.
    /// </summary>
    protected override int OnBarEvent(BarEvent barEvent, object param) {
      switch (barEvent) {
      case BarEvent.Init:
        GuiInit();
        return 0;
      case BarEvent.VisibleChanged:
        IAmbient iambient = Ambient as IAmbient;
        if (iambient != null)
          iambient.Repaint(RepaintFlags.LayoutAll);
        return 0;
      case BarEvent.ChangeClient:
        MeasureItems();
        return 0;
      case BarEvent.ChangeDock:
        if (IsHorizontal)
          flags &= ~ToolBarState.Vertical2;
        else
          flags |= ToolBarState.Vertical2;
        return defCommandHeight;
      }
      return 0;
    }

    /// <summary>
    /// Tooltips are enabled only while images are shown.
    /// </summary>
    bool ITipSource.ToolTipsEnabled() { return (flags & ToolBarState.NoImages) == 0; }
      
    /// <summary>
    /// Uses mouseOnIndex rather than mouseTrackIndex, so a disabled command still shows its text.
    /// Separators have a null command and give no tip.
    /// </summary>
    string ITipSource.GetTip(Point point) {
      ICommand cmd;
      if (mouseOnIndex < 0)
        return null;
      cmd = items[mouseOnIndex].Command;
      if (cmd == null)
        return null;
      return cmd.Text;
    }

    /// <summary>
    /// Fills count slots starting at position with placeholder items that have command id -1.
    /// </summary>
    void InitItems(ToolBarItem[] arr, int position, int count) {
      for (int n = 0; n < count; ++n)
        arr[position++] = new ToolBarItem(this, -1);
    }

    /// <summary>
    /// Repaints the item's bounds grown by one pixel on every side.
    /// </summary>
    void Refresh(int index) {
      ToolBarItem it = items[index];
      Rectangle r2 = it.bounds;
      r2.Inflate(1, 1);
      Repaint(r2);
    }

    /// <summary>
    /// Virtual lists are left alone. For other commands the sub-command at index becomes selected.
    /// With ChildImage, the parent command also takes the image of that sub-command, looked up by
    /// the sub-command's id.
    /// </summary>
    internal void UpdateCommandSelection(ICommand command, int index) {
      if ((command.Style & CommandStyles.VirtualList) != 0)
        return;
      ISubCommandList subs = command.SubCommands;
      subs.SelectedIndex = index;
      if ((command.Style & CommandStyles.ChildImage) != 0)
        command.ImageIndex = commands[subs[index]].ImageIndex;
    }

    /// <summary>
    /// Maps a command-collection position to an item index and skips placeholder items whose
    /// CommandIndex is -1. Only while suspended does it also search the sub-commands of Selector
    /// commands for id. On such a match it reports the sub-command index through subIndex.
    /// </summary>
    int FindPosition(int position, int id, out int subIndex) {
      int index, size, cmdIndex, sub;
      bool suspended;
      ICommand command;
      subIndex = -1;
      if (items == null)
        return -1;
      size = items.Length;
      suspended = (flags & ToolBarState.Suspended) != 0;
      for (index = 0; index < size; index++) {
        cmdIndex = items[index].CommandIndex;
        if (cmdIndex == -1)
          continue;
        if (cmdIndex == position)
          return index;
        if (!suspended)
          continue;
        command = commands.GetCommandFromIndex(cmdIndex);
        if ((command.Style & CommandStyles.Selector) == 0)
          continue;
        sub = command.SubCommands.IndexOf(id);
        if (sub != -1) {
          subIndex = sub;
          return index;
        }
      }
      return -1;
    }

    /// <summary>
    /// With nothing tracked, this does a plain scan. Otherwise it starts at the tracked item and
    /// walks toward the pointer along the main axis (y when vertical, x otherwise). This relies on
    /// MeasureItems placing items in increasing order.
    /// </summary>
    int FindItem(int x, int y) {
      int index, size, mouse;
      bool vertical, backward;
      ToolBarItem item;
      size = items.Length;
      vertical = (flags & ToolBarState.Vertical2) != 0;
      mouse = vertical ? y : x;
      if (mouseTrackIndex == -1) {
        for (index = 0; index < size; ++index) {
          if (items[index].bounds.Contains(x, y))
            return index;
        }
        return -1;
      }
      index = mouseTrackIndex;
      item = items[index];
      if (item.bounds.Contains(x, y))
        return index;
      // Example: horizontal layout, tracked item Left 100, pointer x 80, so the walk goes
      // backward.
      backward = mouse < (vertical ? item.bounds.Top : item.bounds.Left);
      for (;;) {
        if (backward) {
          --index;
          if (index < 0)
            return -1;
        }
        else {
          ++index;
          if (index >= size)
            return -1;
        }
        item = items[index];
        if (item.bounds.Contains(x, y))
          return index;
        if (backward) {
          // The pointer is past this item's far edge, so it lies in a gap between items and no
          // item is hit.
          if (mouse >= (vertical ? item.bounds.Bottom : item.bounds.Right))
            return -1;
        }
        else {
          if (mouse < (vertical ? item.bounds.Top : item.bounds.Left))
            return -1;
        }
      }
    }

    /// <summary>
    /// Does nothing when neither the tracked index nor its highlight changed; otherwise it
    /// refreshes both the previously tracked item and the newly tracked one.
    /// </summary>
    void Repaint(int oldIndex, HiliteFlags oldHilite) {
      if (mouseTrackIndex == oldIndex && mouseTrackHilite == oldHilite)
        return;
      if (oldIndex != -1)
        Refresh(oldIndex);
      if (mouseTrackIndex != -1)
        Refresh(mouseTrackIndex);
    }

    #region IDockableBarMouse Members

    /// <summary>
    /// Moves outside the client area are ignored unless a press is active, so a drag keeps being
    /// tracked. Only the cross-axis span of the row decides whether the pointer is inside it.
    /// During a press, tracking stays on the pressed item, which shows Pushed only while the
    /// pointer is over it.
    /// </summary>
    bool IDockableBarMouse.OnMouseMove(MouseEventArgs e) {
      int px, py, oldMouseOnIndex;
      HiliteFlags oldHilite;
      bool inside;
      Rectangle client;
      ToolBarItem it;
      ICommand cmd;
      px = e.X; py = e.Y;
      client = DisplayRectangle;
      if (mouseDownIndex == -1 && !client.Contains(px, py))
        return false;
      if (items == null)
        return false;
      if ((flags & ToolBarState.Vertical2) != 0)
        inside = px >= mouseTrackRect.Left && px < mouseTrackRect.Right;
      else
        inside = py >= mouseTrackRect.Top && py < mouseTrackRect.Bottom;
      oldMouseOnIndex = mouseTrackIndex;
      oldHilite = mouseTrackHilite;
      mouseTrackHilite = HiliteFlags.On;
      if (!inside)
        mouseTrackIndex = mouseDownIndex;
      else if (mouseDownIndex != -1) {
        it = items[mouseDownIndex];
        if (it.bounds.Contains(px, py))
          mouseTrackHilite |= HiliteFlags.Pushed;
        mouseTrackIndex = mouseDownIndex;
      }
      else
        mouseTrackIndex = FindItem(px, py);
      mouseOnIndex = mouseTrackIndex;
      // The item under the pointer is recorded for tooltips before disabled commands are dropped
      // from tracking.
      if (mouseTrackIndex != -1 && mouseTrackIndex != mouseDownIndex) {
        cmd = items[mouseTrackIndex].Command;
        if (cmd != null && !cmd.Enabled)
          mouseTrackIndex = -1;
      }
      Repaint(oldMouseOnIndex, oldHilite);
      return true;
    }
        
    /// <summary>
    /// Starts a press only with the left button, inside the client area and over an already
    /// tracked, enabled item.
    /// </summary>
    bool IDockableBarMouse.OnMouseDown(MouseEventArgs e) {
      if (e.Button != MouseButtons.Left)
        return false;
      Rectangle r = DisplayRectangle;
      if (!r.Contains(e.X, e.Y))
        return false;
      if (mouseTrackIndex == -1)
        return false;
      mouseDownIndex = mouseTrackIndex;
      mouseTrackHilite = HiliteFlags.On | HiliteFlags.Pushed;
      Refresh(mouseTrackIndex);
      return true;
    }

    /// <summary>
    /// The local flags variable holds menu options, so the bar's state is reached through
    /// this.flags. Releases that arrive while a menu is open are ignored. A command is pushed only
    /// if the pressed item is still shown Pushed; its menu is anchored at the item's bottom-left
    /// corner.
    /// </summary>
    bool IDockableBarMouse.OnMouseUp(MouseEventArgs e) {
      CommandMenuFlags flags;
      ToolBarItem downItem;
      if ((this.flags & ToolBarState.MenuOpen) != 0)
        return false;
      if (mouseDownIndex == -1)
        return false;
      if ((mouseTrackHilite & HiliteFlags.Pushed) != 0 && mouseTrackIndex != -1) {
        flags = default(CommandMenuFlags);
        downItem = items[mouseTrackIndex];
        // MenuOpen is set only while PushCommand runs, so mouse-up and mouse-leave events arriving
        // during that call leave the tracking state alone.
        this.flags |= ToolBarState.MenuOpen;
        if ((this.flags & ToolBarState.NoImages) != 0)
          flags |= CommandMenuFlags.TopMenu;
        commands.PushCommand(Control, downItem.CommandIndex, downItem.Command, new Point(downItem.bounds.Left, downItem.bounds.Bottom), null, flags);
        Refresh(mouseTrackIndex);
        this.flags &= ~ToolBarState.MenuOpen;
      }
      else if (mouseTrackIndex != -1)
        Refresh(mouseTrackIndex);
      mouseDownIndex = -1;
      mouseTrackIndex = -1;
      return true;
    }

    /// <summary>
    /// While a menu is open the highlight is kept; otherwise the tracked item is repainted and
    /// tracking ends. Any active press is left as it is.
    /// </summary>
    void IDockableBarMouse.OnMouseLeave() {
      if ((flags & ToolBarState.MenuOpen) != 0)
        return;
      if (mouseTrackIndex == -1)
        return;
      Refresh(mouseTrackIndex);
      mouseTrackIndex = -1;
    }

    void IDockableBarMouse.OnMouseEnter() {
    }

    void IDockableBarMouse.OnMouseHover() {
    }

    void IDockableBarMouse.OnCancel() {
    }

    #endregion

    #region CommandList Members
    /// <summary>
    /// Ignored while layout is suspended by IgnoreLayout; an id of -1 repaints the whole bar.
    /// Changes this bar raised itself are handled only when it is suspended. In that case a
    /// Selector change updates the selection, and any other self-raised change returns before the
    /// second position is checked.
    /// </summary>
    void OnCommandChange(object sender, CommandsEventArgs ev) { 
      bool suspended;
      int index, subIndex;
      ICommand cmd;
      if (IgnoreLayout != 0)
        return;
      if (ev.nID == -1) {
        Repaint();
        return;
      }
      suspended = (flags & ToolBarState.Suspended) != 0;
      if ((object)this != ev.control || suspended) {
        index = FindPosition(ev.nPos, ev.nID, out subIndex);
        if (index != -1) {
          if (suspended) {
            cmd = items[index].Command;
            if ((cmd.Style & CommandStyles.Selector) != 0 && subIndex >= 0)
              UpdateCommandSelection(cmd, subIndex);
            else if ((object)this == ev.control)
              return;
          }
          Refresh(index);
        }
      }
      // A change can name a second position, such as a previous selection, which is refreshed as
      // well.
      if (ev.nID2 == -1)
        return;
      index = FindPosition(ev.nPos2, ev.nID2, out subIndex);
      if (index != -1)
        Refresh(index);
    }
    protected override DockBorder DefaultDockBorder { get { return DockBorder.None; } }
    protected override DockArea DefaultDock { get { return DockArea.Top; } }
    /// <summary>
    /// Builds one item per id in the given order and replaces any existing items. It neither marks
    /// Dirty2 nor repaints.
    /// </summary>
    void IToolBar.Init(int[] ids) {
      int i, len;
      len = ids.Length;
      items = new ToolBarItem[len];
      i = 0;
      foreach (int n in ids) {
        items[i] = new ToolBarItem(this, n);
        ++i;
      }
      MeasureItems();
    }
    bool IToolBar.HasItems { get { return items != null; } }
    ICommandCollection IToolBar.Commands { get { return commands; } 
      // Each assignment subscribes OnCommandChange to the new collection.
      set { commands = value; commands.CommandChange += new CommandEventHandler(OnCommandChange); } 
    }
    bool IToolBar.Dirty { 
      get { return (flags & ToolBarState.Dirty2) != 0; }
      set {
        if (value)
          flags |= ToolBarState.Dirty2;
        else
          flags &= ~ToolBarState.Dirty2;
      }
    }

    System.Collections.ICollection IToolBar.Items { get { return items; } }
    #endregion

    #region Layout
    /// <summary>
    /// One-pixel spacing between consecutive items along the layout axis.
    /// </summary>
    const int delta_y = 1;
    const int delta_x = 1;

    /// <summary>
    /// Uses the command collection's font and falls back to the ambient font.
    /// </summary>
    System.Drawing.Font Font {
      get {
        System.Drawing.Font font = commands.Font;
        return font != null ? font : Ambient.AmbientFont;
      }
    }

    /// <summary>
    /// Marks the list dirty so Serialize writes it, then remeasures and repaints the whole bar.
    /// Clear passes null, which leaves HasItems false.
    /// </summary>
    void SetItems(ToolBarItem[] newArr) {
      flags |= ToolBarState.Dirty2;
      items = newArr;
      MeasureItems();
      Repaint();
    }

    void IPainter.Paint(IGraphicsEx gx, Rectangle r) {
      PaintBackground(gx, r);
    }

    /// <summary>
    /// Fills the paint state: a background brush from BackColor, no separator pens, and a text gap
    /// of half a space width. Text-only mode is turned on when images are hidden, and the Horz flag
    /// is set when the bar is not vertical.
    /// </summary>
    CommandPaintFlags Prepare(out CommandPaint paint) {
      CommandPaintFlags paintFlags;
      Color back, dark, light;
      back = BackColor;
      AdornmentRenderer.ColorPrepare(back, out dark, out light);
      paint.painterBack = this;
      paint.brushBack = new SolidBrush(back);
      paint.penSeparatorDark = null;
      paint.penSeparatorLight = null;
      paint.fontText = Font;
      paint.xGapText = separatorSize.Width / 2;
      paint.brushText = SystemBrushes.ControlText;
      paint.brushTextDisabled = new SolidBrush(SystemColors.GrayText);
      paint.cmdStyle = CommandStyles.None;
      paint.imageGap = 0;
      if ((flags & ToolBarState.NoImages) != 0)
        paint.cmdStyle |= CommandStyles.ShowTextOnly;
      paintFlags = CommandPaintFlags.ComboEdit | CommandPaintFlags.Toolbar;
      if ((flags & ToolBarState.Vertical2) == 0)
        paintFlags |= CommandPaintFlags.Horz;
      return paintFlags;
    }

    /// <summary>
    /// Shrinks r to the painter's full command size, centred across the bar and offset by the gap
    /// along it. Example: a horizontal r 30 high with a command height of 24 gives offset 3, and X
    /// moves by the gap width.
    /// </summary>
    void AlignCommandsRow(ref Rectangle r) {
      int offset;
      Size cmd, gap;
      cmd = commands.Painter.SizeFull;
      gap = commands.Painter.SizeGap;
      if ((flags & ToolBarState.Vertical2) != 0) {
        offset = (r.Width - cmd.Width) / 2;
        r.X += offset;
        r.Y += gap.Height;
      }
      else {
        offset = (r.Height - cmd.Height) / 2;
        r.X += gap.Width;
        r.Y += offset;
      }
      r.Size = cmd;
    }

    /// <summary>
    /// Returns early, keeping the previous bounds, when there are no items, no ambient, or a
    /// zero-size client area. A Graphics object is created only on the first item that needs its
    /// text or owner-drawn size measured. textIndentX is the width of "W", halved when images are
    /// shown.
    /// </summary>
    void MeasureItems() {
      System.Drawing.Graphics g;
      int cmdWidth, imageIndex, separatorGap, selectorBox, textIndentX, index;
      bool noImages, vertical;
      System.Drawing.Font font;
      Size textSize;
      Rectangle itemRect;
      ICommand command;
      if (items == null)
        return;
      if (Ambient == null)
        return;
      mouseTrackRect = DisplayRectangle;
      if (mouseTrackRect.Width == 0 || mouseTrackRect.Height == 0)
        return;
      AlignCommandsRow(ref mouseTrackRect);
      itemRect = mouseTrackRect;
      g = null;
      separatorGap = commands.Painter.SeparatorGap;
      selectorBox = commands.Painter.SelectorBox;
      noImages = (flags & ToolBarState.NoImages) != 0;
      vertical = (flags & ToolBarState.Vertical2) != 0;
      font = null;
      textIndentX = 0;
      foreach (ToolBarItem item in items) {
        command = item.Command;
        if (command == null)
          cmdWidth = separatorGap;
        else {
          imageIndex = noImages ? -1 : command.ImageIndex;
          // Image items, and items that prefer an image, take the row's full length along the axis
          // unless they are text-only.
          if ((imageIndex != -1 || (command.Style & CommandStyles.PreferImage) != 0) && (command.Style & CommandStyles.ShowTextOnly) == 0)
            cmdWidth = vertical ? itemRect.Height : itemRect.Width;
          else {
            if (g == null) {
              g = CreateGraphics().Graphics;
              font = Font;
              separatorSize = g.MeasureString(" ", font).ToSize();
              textIndentX = g.MeasureString("W", font).ToSize().Width;
              if (!noImages)
                textIndentX /= 2;
            }
            if ((command.Style & CommandStyles.OwnerDraw) == 0) {
              textSize = g.MeasureString(command.Text, font).ToSize();
              cmdWidth = textSize.Width + textIndentX;
            }
            else {
              // Owner-drawn items are measured through the command collection. A ChildImage
              // command is measured using its selected sub-command's id.
              index = command.ID;
              if ((command.Style & CommandStyles.ChildImage) != 0)
                index = command.SubCommands[command.SubCommands.SelectedIndex];
              MeasureItemCmdEventArgs args;
              args = new MeasureItemCmdEventArgs(g, font, index, 0);
              commands.OnMeasureItem(args);
              cmdWidth = vertical ? args.ItemHeight : args.ItemWidth;
            }
          }
          // Selector commands get extra length for the drop-down box, but only when images are
          // shown.
          if ((command.Style & CommandStyles.Selector) != 0 && !noImages)
            cmdWidth += selectorBox;
        }
        // Each item starts one pixel after the previous one. Example: horizontal, row X 2, width
        // 24 gives bounds 2..26, and the next item starts at 27.
        if (vertical) {
          item.bounds = new Rectangle(itemRect.X, itemRect.Y, itemRect.Width, cmdWidth);
          itemRect.Y = item.bounds.Bottom + delta_y;
        }
        else {
          item.bounds = new Rectangle(itemRect.X, itemRect.Y, cmdWidth, itemRect.Height);
          itemRect.X = item.bounds.Right + delta_x;
        }
      }
      if (g != null)
        g.Dispose();
    }

    #endregion
  }
}
