/*
 * Builds owner-drawn WinForms controls that show entries of an ICommandCollection: menu items laid
 * out in a grid of columns, a combo box whose items are command indices, and a drop button that
 * opens a command's list and keeps the chosen id. All three resolve commands through
 * GetCommandFromIndex and hand drawing and measuring to the collection's Painter. AddMenuItems
 * creates CommandMenuItem children that share one CommandItemState, and each item's constructor
 * calls AddMenuItems again when its command has subcommands, so nested menus are built up front.
 * Menu clicks go either to the collection's PushCommand or to the handler stored in the shared
 * state.
 */
using System;
using System.Security;
using System.Windows.Forms;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
    //
    // Text based command items for command systems 
    //	
    internal sealed class CommandMenuItem : MenuItem {
        /// <summary>
        /// Command this item draws and pushes; stays unset for empty grid cells.
        /// </summary>
        ICommand command;
        /// <summary>
        /// Collection index of the command, the raw list position for virtual lists, or -1 for an
        /// empty cell.
        /// </summary>
        int commandIndex;
        /// <summary>
        /// Shared by every sibling created in one AddMenuItems call; supplies the handlers, style,
        /// owner and paint flags.
        /// </summary>
        CommandItemState itemState;
        /// <summary>
        /// A nonzero value adds IndentText when drawing and measuring; AddMenuItems copies its
        /// local value here.
        /// </summary>
        int indent;

        /// <summary>
        /// A target of -1 marks an empty grid cell, which is left disabled with no command. For
        /// virtual lists the target is a position and every item shares the parent command.
        /// Otherwise a non-null source means the target is already an index, and a null source
        /// means the target is an ID that must be converted.
        /// </summary>
        internal CommandMenuItem(ICommandCollection commands, CommandItemState state, ICommand source, int target) {
            itemState = state;
            OwnerDraw = true;
            if (target == -1) {
                commandIndex = -1;
                Enabled = false;
                return;
            }
            if ((state.Style & CommandStyles.VirtualList) != 0) {
                commandIndex = target;
                command = state.Command;
                return;
            }
            if (source != null) {
                commandIndex = target;
                command = source;
            }
            else {
                commandIndex = commands.GetCommandIndexFromID(target);
                command = commands.GetCommandFromIndex(commandIndex);
            }
            Enabled = command.Enabled;
            ISubCommandList subCommands = command.SubCommands;
            // Recursion builds the submenu now rather than when it opens.
            if (subCommands != null && subCommands.Count != 0)
                AddMenuItems(commands, command, this, state.Handler, state.IsExternalHandler, state.SecondaryHandler, state.Owner);
        }

        /// <summary>
        /// Adds one item per grid cell for the parent's subcommands. All items share a single
        /// CommandItemState built from the arguments.
        /// </summary>
        internal static void AddMenuItems(ICommandCollection commands, ICommand parent, Menu menu, CommandEventHandler handler, bool isExternalHandler, CommandEventHandler secondaryHandler, IUIObject owner) {
            CommandMenuItem item;
            Menu.MenuItemCollection items = menu.MenuItems;
            int itemsPerColumn, columnCount, row, column, cell, cellCount;
            bool breakColumns;
            CommandItemState state = new CommandItemState(commands, parent, handler, isExternalHandler, secondaryHandler, owner);
            int indent = 0;
            ISubCommandList subCommands = state.Command.SubCommands;
            int count = subCommands.Count;
            bool transposed = (state.Style & CommandStyles.Transposed) != 0;
            // Without PreferImage the list is one column holding every subcommand, and no column
            // breaks are made.
            if ((state.Style & CommandStyles.PreferImage) == 0) {
                breakColumns = false;
                itemsPerColumn = count;
                columnCount = 1;
            }
            else {
                // Asks the secondary handler for a grid size through a Size notification. The
                // returned Width is rows per column and Height is the column count.
                CommandsEventArgs sizeArgs = new CommandsEventArgs(state.Command.ID, -1);
                sizeArgs.nNotify = CommandEventNotify.Size;
                if (secondaryHandler != null) {
                    secondaryHandler(null, sizeArgs);
                }
                if (!sizeArgs.size.IsEmpty) {
                    itemsPerColumn = sizeArgs.size.Width;
                    columnCount = sizeArgs.size.Height;
                }
                else
                    GeometryUtils.IntegerSqrtBounds(count, out itemsPerColumn, out columnCount);
                breakColumns = true;
            }
            row = 0;
            column = 0;
            // The grid can hold more cells than there are subcommands. For example, 3 rows by 2
            // columns with 5 subcommands gives 6 cells, and the sixth gets id -1 and becomes a
            // disabled placeholder.
            cellCount = itemsPerColumn * columnCount;
            for (cell = 0; cell < cellCount; cell++) {
                // Cells are added down each column. Transposed mode reads the subcommand list
                // across rows instead: with 3 rows and 2 columns, cell 1 (row 1, column 0) takes
                // position 2.
                int position = transposed ? row * columnCount + column : cell;
                int id = position < count ? subCommands[position] : -1;
                Command entry = null;
                int target = id;
                // In virtual lists the id is passed through unchanged as a position.
                if (id != -1 && (state.Style & CommandStyles.VirtualList) == 0) {
                    target = commands.GetCommandIndexFromID(id);
                    entry = commands.GetCommandFromIndex(target);
                    // A SmartList entry with exactly one subcommand is replaced by that
                    // subcommand. Clearing entry makes the constructor treat the target as an ID
                    // and resolve it.
                    if ((entry.Style & CommandStyles.SmartList) != 0 && entry.SubCommands.Count == 1) {
                        target = entry.SubCommands[0];
                        entry = null;
                    }
                }
                item = new CommandMenuItem(commands, state, entry, target);
                item.indent = indent;
                // Each row-0 item, the first one included, starts a new menu column.
                if (breakColumns && row == 0)
                    item.Break = true;
                items.Add(item);
                row++;
                // Row wraps after itemsPerColumn items and moves to the next column.
                if (row == itemsPerColumn) {
                    row = 0;
                    column++;
                }
            }
        }

        /// <summary>
        /// Forwards the style to the painter's SyncSystem with the flag set to true.
        /// </summary>
        internal static void SyncPainter(ICommandCollection commands, CommandStyles style) {
            commands.Painter.SyncSystem(true, style);
        }

        /// <summary>
        /// Uses the shared paint flags but this item's own command and index.
        /// </summary>
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) {
            CommandPaintFlags flags = itemState.PaintFlags;
            if (indent != 0)
                flags |= CommandPaintFlags.IndentText;
            itemState.Collection.Painter.OnDrawItem(itemState.Collection, AdornmentRenderer.CreateDrawItemArgs(e, null, commandIndex), flags, command, commandIndex);
        }

        /// <summary>
        /// When the shared state is owner-drawn, every sibling measures against the parent command
        /// and its CommandId; otherwise the item measures its own command.
        /// </summary>
        void GetMeasureTarget(out ICommand target, out int targetIndex) {
            if (itemState.OwnerDraw) {
                target = itemState.Command;
                targetIndex = itemState.CommandId;
            }
            else {
                target = command;
                targetIndex = commandIndex;
            }
        }

        protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e) {
            ICommand target;
            int targetIndex;
            GetMeasureTarget(out target, out targetIndex);
            MeasureItemCmdEventArgs measureArgs = AdornmentRenderer.CreateMeasureItemArgs(e, null, targetIndex, e.Index);
            CommandPaintFlags flags = itemState.PaintFlags;
            if (indent != 0)
                flags |= CommandPaintFlags.IndentText;
            itemState.Collection.Painter.OnMeasureItem(itemState.Collection, measureArgs, flags, target, targetIndex);
            // The painter's size is copied back so WinForms lays out the item with it.
            e.ItemWidth = measureArgs.ItemWidth;
            e.ItemHeight = measureArgs.ItemHeight;
        }

        protected override void OnClick(EventArgs e) {
            CommandsEventArgs args;
            object source = null;
            // Virtual-list positions are pushed negated to set them apart from collection indices,
            // e.g. position 4 is pushed as -4.
            int pushed = commandIndex;
            if ((itemState.Style & CommandStyles.VirtualList) != 0)
                pushed = -commandIndex;
            // With no handler, the collection performs the push itself on behalf of the owner.
            if (itemState.Handler == null) {
                itemState.Collection.PushCommand(null, pushed, command, true, itemState.Owner);
                return;
            }
            // For an external handler, ProcessPush yields the resulting id and index. A command
            // with subcommands reports its own ID together with the result id; any other command
            // reports the result id and index. The sender is the control the context menu was
            // opened on.
            if (itemState.IsExternalHandler) {
                int resultIndex;
                int resultId = itemState.Collection.ProcessPush(this, pushed, command, out resultIndex);
                ISubCommandList subCommands = command.SubCommands;
                if (subCommands != null && subCommands.Count != 0)
                    args = new CommandsEventArgs(command.ID, resultId);
                else
                    args = new CommandsEventArgs(resultId, resultIndex);
                source = GetContextMenu().SourceControl;
            }
            else {
                // An internal handler receives this command's ID and item index with no sender.
                args = new CommandsEventArgs((object)null, command.ID, commandIndex, -1, -1);
            }
            args.uiObject = itemState.Owner;
            itemState.Handler(source, args);
        }
    }


    //
    // Non virtual combo controller
    //	
    internal sealed class CommandComboBox : ComboBox {
        /// <summary>
        /// Collection that resolves the boxed indices stored in Items.
        /// </summary>
        ICommandCollection commands;

        public CommandComboBox(ICommandCollection commands) {
            DrawMode = DrawMode.OwnerDrawFixed;
            this.commands = commands;
        }

        /// <summary>
        /// Appends command indices starting at startIndex; existing items stay. A count of -1 scans
        /// one group instead of a fixed number. When the selector command is pressed, only its
        /// subcommands are kept.
        /// </summary>
        public void RebuildItems(int selectorIndex, int startIndex, int count) {
            ObjectCollection items = Items;
            ISubCommandList selection = null;
            Command command;
            int position;
            if (selectorIndex != -1) {
                command = commands.GetCommandFromIndex(selectorIndex);
                if ((command.Style & CommandStyles.Selector) != 0) {
                    ICommand selector = command;
                    if ((selector.State & CommandStates.Press) != 0)
                        selection = command.SubCommands;
                }
            }
            int added = 0;
            while (true) {
                command = commands.GetCommandFromIndex(startIndex);
                // In group mode, scanning stops at the first command without Group, or at the next
                // group head once at least one command has been scanned.
                if (count == -1) {
                    if (command == null || (command.Style & CommandStyles.Group) == 0)
                        break;
                    // The masked value must equal GroupHead, so every GroupHead bit has to be
                    // present.
                    if ((command.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead && added != 0)
                        break;
                }
                bool include;
                if (selection == null)
                    include = true;
                else {
                    include = false;
                    int id = command.ID;
                    foreach (int subId in selection) {
                        if (subId == id) {
                            include = true;
                            break;
                        }
                    }
                }
                // When several commands are checked, the last one added becomes selected.
                if (include) {
                    position = items.Add(startIndex);
                    if (command.Checked)
                        SelectedIndex = position;
                }
                // Both counters advance even for excluded commands, so count limits commands
                // scanned, not items added.
                startIndex++;
                added++;
                if (count != -1 && added >= count)
                    break;
            }
            if (selection == null)
                return;
            // Adds selected subcommands that fell outside the scanned range, skipping indices
            // already listed.
            foreach (int subId in selection) {
                int subIndex = commands.GetCommandIndexFromID(subId);
                if (items.Contains(subIndex))
                    continue;
                command = commands.GetCommandFromIndex(subIndex);
                position = items.Add(subIndex);
                if (command.Checked)
                    SelectedIndex = position;
            }
        }

        /// <summary>
        /// Index -1 occurs when the edit area has no item, and nothing is painted then. The edit
        /// area gets ComboEdit on top of the shared flags.
        /// </summary>
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) {
            int commandIndex;
            CommandPaintFlags flags = CommandPaintFlags.List | CommandPaintFlags.NoSelector | CommandPaintFlags.NoCheck | CommandPaintFlags.Text | CommandPaintFlags.Combo;
            if (e.Index != -1) {
                commandIndex = (int)Items[e.Index];
                Command command = commands.GetCommandFromIndex(commandIndex);
                if ((e.State & DrawItemState.ComboBoxEdit) != 0)
                    flags |= CommandPaintFlags.ComboEdit;
                commands.Painter.OnDrawItem(commands, AdornmentRenderer.CreateDrawItemArgs(e, null, commandIndex), flags, command, commandIndex);
            }
        }

        /// <summary>
        /// Measuring leaves out Combo, unlike drawing.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e) {
            if (e.Index != -1) {
                int commandIndex = (int)Items[e.Index];
                Command command = commands.GetCommandFromIndex(commandIndex);
                commands.Painter.OnMeasureItem(commands, AdornmentRenderer.CreateMeasureItemArgs(e, null, commandIndex, e.Index), CommandPaintFlags.List | CommandPaintFlags.NoSelector | CommandPaintFlags.NoCheck | CommandPaintFlags.Text, command, commandIndex);
            }
        }
    }


    /// <summary>
    /// Edit-like control that opens its command's list below itself and shows the chosen
    /// subcommand.
    /// </summary>
    internal sealed class CommandDropButton : Control {
        ICommandCollection commands;
        ICommand command;
        int commandIndex;
        /// <summary>
        /// Toggled on every mouse down; only the press that sets it opens the list.
        /// </summary>
        bool dropped;
        /// <summary>
        /// Starts at -1 until a selection arrives through OnCommandSelected.
        /// </summary>
        int selectedId;
        /// <summary>
        /// Passed to the painter so the selected id is drawn in this style.
        /// </summary>
        int commandStyle;
        EventHandler selectionChanged;

        public int GetSelectedId() {
            return selectedId;
        }
        public int GetCommandStyle() {
            return commandStyle;
        }

        public CommandDropButton(ICommandCollection commands, int commandIndex, int commandStyle) {
            this.commands = commands;
            command = commands.GetCommandFromIndex(commandIndex);
            this.commandIndex = commandIndex;
            selectedId = -1;
            this.commandStyle = commandStyle;
        }

        /// <summary>
        /// Draws the edit border, then narrows the inner area by one pixel on the right and one on
        /// every side before the painter draws the selected id. The highlight follows focus.
        /// </summary>
        void PaintControl(System.Drawing.Graphics graphics) {
            System.Drawing.Rectangle client = ClientRectangle, bounds;
            bounds = AdornmentRenderer.DrawEditBorder(graphics, client, Enabled);
            HiliteFlags hilite = Focused ? HiliteFlags.On : HiliteFlags.Off;
            CommandPaint paint = new CommandPaint();
            paint.brushBack = Enabled ? SystemBrushes.Window : SystemBrushes.Control;
            bounds.Width--;
            bounds.Inflate(-1, -1);
            IGraphicsEx graphicsEx = new GraphicsEx(graphics);
            commands.Painter.Paint(commands, graphicsEx, ref bounds, CommandPaintFlags.NoSelector | CommandPaintFlags.NoListSel | CommandPaintFlags.ComboEdit | CommandPaintFlags.Combo, command, hilite, ref paint, selectedId, commandStyle);
        }

        protected override void OnPaint(PaintEventArgs e) {
            PaintControl(e.Graphics);
        }

        /// <summary>
        /// Callback for the pushed list: stores the chosen id, repaints right away, then notifies
        /// listeners.
        /// </summary>
        void OnCommandSelected(object sender, CommandsEventArgs e) {
            selectedId = e.nID;
            Refresh();
            RaiseSelectionChanged(EventArgs.Empty);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) {
            dropped = !dropped;
            if (!dropped)
                return;
            // A SecurityException from Focus is ignored so the list still opens.
            try {
                Focus();
            }
            catch (SecurityException) {
            }
            // The list opens at the control's bottom-left corner and reports its choice to
            // OnCommandSelected.
            commands.PushCommand(this, commandIndex, command, new Point(0, ClientSize.Height), OnCommandSelected, 0);
        }

        /// <summary>
        /// Paints at once on a temporary Graphics instead of waiting for a paint message, so the
        /// focus highlight changes immediately.
        /// </summary>
        void Redraw() {
            System.Drawing.Graphics graphics = CreateGraphics();
            PaintControl(graphics);
            graphics.Dispose();
        }

        protected override void OnLostFocus(EventArgs e) {
            Redraw();
        }

        protected override void OnGotFocus(EventArgs e) {
            Redraw();
        }

        /// <summary>
        /// Listeners are called from RaiseSelectionChanged after each selection.
        /// </summary>
        internal void AddSelectionChanged(EventHandler handler) {
            selectionChanged += handler;
        }

        internal void RemoveSelectionChanged(EventHandler handler) {
            selectionChanged -= handler;
        }

        internal void RaiseSelectionChanged(EventArgs e) {
            if (selectionChanged != null)
                selectionChanged(this, e);
        }
    }
}
