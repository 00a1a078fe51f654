/*
 * Holds a set of menu or toolbar commands together with one horizontal image strip. The first
 * resourceCount commands come from a binary "Commands" resource and are built lazily; commands
 * added later follow them in the same array. Init must run first: it opens the reader over that
 * resource, reads the resource count, sets the id range and loads the strip. Merge appends another
 * resource set's commands under ids taken from the reserved range. PushCommandTree updates check
 * states and raises the change event, and the PushCommand overloads choose between a click event
 * and a submenu shown through the static CmdUI. Serialize writes only what the flags mark as
 * changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Resources;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Data;
using System.Drawing.Text;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Encapsulates a collection of <see cref="Command"/> objects.  
    /// Can include images for each command.
    /// </summary>
    public sealed class CommandCollection : MarshalByRefObject, ICollection,
        Internal.ICommandCollection, IDisposable, IPersistable
    {
        /// <summary>
        /// Holds the resource set and the memory/binary streams over the current "Commands" blob;
        /// GetCommand and Merge build commands by reading from it.
        /// </summary>
        PersistReader reader;
        /// <summary>
        /// itemCount is the number of used slots in commands (its Length is the capacity);
        /// resourceCount is how many leading slots belong to commands read from resources.
        /// </summary>
        int itemCount, resourceCount;
        Command[] commands;

        /// <summary>
        /// Resource command ids map to slots as id - minId; IsInRange treats minId..maxId as the
        /// inclusive id range.
        /// </summary>
        int minId;
        int maxId;
        /// <summary>
        /// Ids handed out by ReserveCommands start at firstReserved; nextReserved is the next free
        /// one.
        /// </summary>
        int firstReserved;
        int nextReserved;

        /// <summary>
        /// Single strip holding every command image side by side, each cell imageWidth pixels wide;
        /// imageHeight is taken from the strip's height.
        /// </summary>
        Image bitmap;
        int imageWidth, imageHeight;

        /// <summary>
        /// Bits kept in flags and persisted first by Serialize, so a load knows which sections
        /// follow.
        /// </summary>
        [Flags]
        internal enum CommandFlags
        {
            None = 0x00,
            Modified = 0x01,
            ImageChanged = 0x02,
            OutOfRange = 0x04,
            IgnoreDirty = 0x10,
            Interactive = 0x20,
            /// <summary>
            /// Shares the 0x20 bit with Interactive, so setting either sets both.
            /// </summary>
            InteractiveMode = 0x20
        }

        /// <summary>
        /// Starts as Interactive, which is also the default value passed to Serialize for Flags.
        /// </summary>
        CommandFlags flags = CommandFlags.Interactive;
        ICommandPaint painter = new PaintXP();

        static Internal.ICommandUI commandUI;
        static bool isClient = false;

        /// <summary>
        /// Gets or sets the user interface used to show command menus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Internal.ICommandUI CmdUI
        {
            get { return commandUI; }
            // Reads IsClient from the new value, so a null value throws; the same UI object is
            // also handed to PaintXP.
            set { commandUI = value; isClient = commandUI.IsClient; PaintXP.commandUi = value; }
        }

        /// <summary>
        /// Invariant culture keeps resource keys such as "0", "1" the same on every machine.
        /// </summary>
        CultureInfo culture = CultureInfo.InvariantCulture;

        internal CultureInfo Culture { get { return this.culture; } }

        ILinkHost linkHost;

        CommandEventHandler commandEvent, commandChange;
        DrawItemCmdEventHandler drawItem;
        MeasureItemCmdEventHandler measureItem;
        RenderItemCmdEventHandler renderItem;

        /// <summary>
        /// Constructs an empty collection.
        /// </summary>
        public CommandCollection() 
        {
        }

        #region IPersistable

        /// <excludoc />
        public void Dispose()
        {
            // Frees the painter and the strip and nulls them, so a second Dispose call skips these
            // two blocks.
            if (painter != null)
            {
                painter.Dispose();
                painter = null;
            }
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
            // reader.binaryReader and reader.memoryStream are set together in Init, so
            // reader.binaryReader alone decides whether both streams are closed.
            if (reader.binaryReader != null)
            {
                reader.binaryReader.Close();
                reader.memoryStream.Close();
            }
        }
        
        /// <summary>
        /// Reads and writes with the same call order; the flags are handled first, and on load the
        /// branches then follow the flags just read.
        /// </summary>
        void IPersistable.Serialize(bool storing, IPersistBase s)
        {
            // A persister that asks to skip commands gets nothing, not even the flags.
            if ((s.Flags & PersFlags.SkipCommands) != 0)
                return;

            flags = (CommandFlags)s.Serialize("Flags", (Enum)flags, (Enum)CommandFlags.Interactive);

            if ((flags & (CommandFlags.Modified | CommandFlags.OutOfRange)) != 0)
            {
                if (storing)
                {
                    int count = itemCount;
                    // With Modified set, resource commands may also have changed, so the scan
                    // starts at slot 0; with only OutOfRange set, only the commands after the
                    // resource block are scanned.
                    int first = (flags & CommandFlags.Modified) != 0 ? 0 : resourceCount;
                    s.Serialize("CommandCount", ref itemCount, 0);

                    for (int i = first; i < count; ++i)
                    {
                        ICommand item = commands[i];
                        // Only commands whose state has Dirty set are written; empty slots and
                        // unchanged commands are skipped, so the stored count can exceed the
                        // number of commands written.
                        if (item != null && (item.State & CommandStates.Dirty) != 0)
                            s.Serialize("Command", (object)item, (string)null, ObjFlags.None);
                    }

                    // A command whose position is -1 marks the end of the list; the loading loop
                    // below stops on it.
                    ICommand terminator = new Command(this, -1, 0);
                    s.Serialize("Command", (object)terminator, (string)null, ObjFlags.None);
                }
                else
                {
                    int count = 0;
                    s.Serialize("CommandCount", ref count, 0);

                    // Grows only when the stored count is larger, and then sets itemCount to the
                    // stored count, so slots not read back stay null and GetCommand builds them
                    // from the resources.
                    if (count > itemCount)
                        GrowTo(count);
                    itemCount = count;

                    for (;;)
                    {
                        ICommand item = new Command(this);
                        s.Serialize("Command", (object)item, "Command", ObjFlags.None);
                        // Each loaded command goes back into the slot given by its stored
                        // Position, so the order on disk does not matter.
                        if (item.Position == -1)
                            break;
                        commands[item.Position] = (Command)item;
                    }
                }
            }

            // The strip is persisted only after ReplaceImage or AppendImage set ImageChanged;
            // otherwise a load keeps the strip from the resources.
            if ((flags & CommandFlags.ImageChanged) != 0)
                s.Serialize("Picture", ref bitmap);
        }

        #endregion

        #region IPersistable methods implementation

        Image LoadImage(string name)
        {
            // The command table carries no icon strip (res/Tools.Commands.restext): a missing one
            // is a blank strip with one imageWidth x imageWidth cell per resource command.
            Image image = (Image)reader.resourceSet.GetObject(name);
            if (image == null && imageWidth > 0)
                image = new Bitmap(imageWidth * Math.Max(resourceCount, 1), imageWidth, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            return image;
        }

        /// <summary>
        /// Relies on imageWidth having been set already, because LoadImage uses it to size a blank
        /// strip. The loaded image must not be null, since its Size is read next.
        /// </summary>
        void LoadBitmaps()
        {
            if (bitmap == null)
                bitmap = LoadImage("Image");

            Size size = bitmap.Size;
            // Cell height is the strip height, while the cell width stays the one passed to Init.
            this.imageHeight = size.Height;
            this.painter.SetImage(bitmap, imageWidth, imageHeight);
        }

        /// <summary>
        /// Replaces the array and copies the first itemCount slots, so capacity must be at least
        /// itemCount; callers always pass itemCount plus something, or a larger loaded count.
        /// </summary>
        void GrowTo(int capacity)
        {
            Command[] temp = new Command[capacity];
            if (commands != null)
                Array.Copy(commands, 0, temp, 0, itemCount);
            commands = temp;
        }

        internal bool IsInRange(int id)
        {
            // Both ends are inclusive: with minId 100 and maxId 150, ids 100 and 150 are in range
            // and 151 is not.
            if (id < minId || id > maxId)
                return false;

            return true;
        }

        /// <summary>
        /// Records which kind of change a command edit made, for Serialize: Modified for ids in
        /// range, OutOfRange for others. It returns false and records nothing while IgnoreDirty is
        /// set.
        /// </summary>
        internal bool ValidateIndex(int id)
        {
            if ((flags & CommandFlags.IgnoreDirty) != 0)
                return false;
            else if (IsInRange(id))
                flags |= CommandFlags.Modified;
            else
                flags |= CommandFlags.OutOfRange;

            return true;
        }

        #endregion

        #region ICommandCollection implementation

        Internal.ICommandPaint Internal.ICommandCollection.Painter
        {
            get
            {
                return this.painter;
            }
            set
            {
                this.painter = value;
            }
        }

        /// <summary>
        /// Builds the strip only on demand. It returns true only when this call loaded the strip,
        /// and it never reloads an existing one. Without force, it loads only when the static UI
        /// reports a client.
        /// </summary>
        bool Internal.ICommandCollection.DelayedInit(bool forceBitmapCreation)
        {
            if (bitmap != null)
                return false;

            if (isClient || forceBitmapCreation)
            {
                LoadBitmaps();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Either loads a fresh command table or, when a table is already open and idMin is -1,
        /// only swaps in localized texts from the new resource set.
        /// </summary>
        void Internal.ICommandCollection.Init(ResourceSet asd,
            int imageWidth, int idMin, int idMax, int firstId, ILinkHost linkUI)
        {
            ResourceSet previous = reader.resourceSet;
            reader.resourceSet = asd;

            object comm = reader.resourceSet.GetObject("Commands");
            string text = comm as string;
            byte[] bytes;
            // The blob may be stored as base64 text or as raw bytes; both end up as the same byte
            // array.
            if (text != null)
                bytes = Convert.FromBase64String(text);
            else
                bytes = (byte[])comm;

            reader.memoryStream = new MemoryStream(bytes, false);
            reader.binaryReader = new BinaryReader(reader.memoryStream);

            // Localization pass: commands not yet built are skipped, because GetCommand will later
            // read them from the new reader. Built ones get their text from the string resource
            // whose key is their slot number.
            if (previous != null && idMin == -1)
            {
                for (int i = 0; i < resourceCount; i++)
                {
                    ICommand command = commands[i];
                    if (command != null)
                        command.Text = asd.GetString(i.ToString(culture));
                }
                return;
            }

            // The first Int32 of the blob is the number of resource commands; GetCommand reads the
            // rest on demand.
            resourceCount = reader.binaryReader.ReadInt32();
            // Keeps a count loaded earlier by Serialize, which may be larger, instead of shrinking
            // it to the resource count.
            if (itemCount == 0)
                itemCount = resourceCount;

            minId = idMin;
            // An idMax of -1 means the upper bound is taken from resourceCount.
            maxId = idMax == -1 ? resourceCount : idMax;
            this.nextReserved = this.firstReserved = firstId;

            if (commands == null)
                commands = new Command[itemCount];

            // Must come before LoadBitmaps, which sizes a missing strip from imageWidth.
            this.imageWidth = imageWidth;

            LoadBitmaps();
            this.linkHost = linkUI;
        }

        /// <summary>
        /// Appends z commands from another resource set. They get ids from the reserved range and
        /// image indexes after the current strip. Returns the first id reserved for them.
        /// </summary>
        int DravoTec.WinForms.Internal.ICommandCollection.Merge(ResourceSet asd, int z)
        {
            ((ICommandCollection)this).DelayedInit(true);

            // Saves the reader state, because building the merged commands needs the reader
            // pointed at the other blob. It is restored after the loop so lazy reads of this
            // collection's own commands keep working.
            ResourceSet dmp1 = this.reader.resourceSet;
            MemoryStream dmp2 = this.reader.memoryStream;
            BinaryReader dmp3 = this.reader.binaryReader;
            this.reader.resourceSet = asd;

            object comm = this.reader.resourceSet.GetObject("Commands");
            byte[] bytes;
            if (comm is string)
                bytes = Convert.FromBase64String((string)comm);
            else
                bytes = (byte[])comm;

            this.reader.memoryStream = new MemoryStream(bytes, false);
            this.reader.binaryReader = new BinaryReader(this.reader.memoryStream);

            // The merged set's whole strip is appended; imageId is the cell index where it begins.
            // The source image is disposed because AppendImage has already drawn it into a new
            // bitmap.
            Image img = LoadImage("Image");
            int imageId = AppendImage(img);
            img.Dispose();

            int ret = ((ICommandCollection)this).ReserveCommands(z);
            int cnt = this.itemCount;
            // Grows once for all z commands, so the loop below can fill slots
            // itemCount..itemCount+z-1 without further checks.
            this.GrowTo(
                this.itemCount + z);
            for (int i = 0; i < z; i++)
            {
                Command command = new Command(
                    this, ref this.reader, this.itemCount, i, ret, imageId);
                this.commands[this.itemCount++] = command;
            }

            this.reader.memoryStream.Close();
            this.reader.binaryReader.Close();

            this.reader.resourceSet = dmp1;
            this.reader.memoryStream = dmp2;
            this.reader.binaryReader = dmp3;

            // Runs after every merged command has its final slot cnt + i; selector commands pass
            // that slot to their sub-command lists as the parent index.
            for (int i = 0; i < z; i++)
            {
                Command command = this.commands[cnt + i];
                if ((command.Style & CommandStyles.Selector) != 0)
                    command.SubCommands.SetParentIndexForItems(cnt + i);
            }

            return ret;
        }

        /// <summary>
        /// Clears the slot but shrinks itemCount only for the last slot, so removing an earlier
        /// command leaves a null gap that IndexOf skips and Count still includes.
        /// </summary>
        void DravoTec.WinForms.Internal.ICommandCollection.Remove(int id)
        {
            int idx = this.IndexOf(id);
            if (idx != -1)
            {
                this.commands[idx] = null;
                if (idx == this.itemCount - 1)
                    this.itemCount--;
            }
        }

        ILinkHost DravoTec.WinForms.Internal.ICommandCollection.LinkHost
        {
            get
            {
                return this.linkHost;
            }
        }

        int DravoTec.WinForms.Internal.ICommandCollection.GetCommandIndexFromID(int id)
        {
            return this.IndexOf(id);
        }

        /// <summary>
        /// Resource commands are found directly: with minId 1000 and resourceCount 50, id 1003
        /// gives slot 3. Every other id is matched by a linear scan over the slots after the
        /// resource block; -1 means not found.
        /// </summary>
        int IndexOf(int commandId)
        {
            if (commandId >= minId)
            {
                int i = commandId - minId;
                if (i < this.resourceCount)
                    return i;
            }

            for (int i = this.resourceCount; i < this.itemCount; i++)
            {
                Command command = this.commands[i];
                if (command != null && command.ID == commandId)
                    return i;
            }

            return -1;
        }

        Command DravoTec.WinForms.Internal.ICommandCollection.GetCommandFromIndex(int pos)
        {
            return GetCommand(pos);
        }

        /// <summary>
        /// Builds a missing command from the reader on first access and caches it in its slot; the
        /// position is passed both as index and as record number, with image offset 0. Position
        /// must be below commands.Length.
        /// </summary>
        internal Command GetCommand(int position)
        {
            Command command = this.commands[position];
            if (command == null)
                this.commands[position] = command = new Command(
                    this, ref this.reader,
                position, position, this.minId, 0);

            return command;
        }

        int DravoTec.WinForms.Internal.ICommandCollection.ProcessPush(object parent, int me, ICommand command, out int index)
        {
            return PushCommandTree(parent, me, command, out index);
        }

        /// <summary>
        /// Applies a click to check state and returns the id the click is reported under. index
        /// receives a group offset or the sub-command id. The me parameter is used as the command's
        /// slot position.
        /// </summary>
        internal int PushCommandTree(
            object parent, int me, ICommand command, out int index)
        {
            int commandId = command.ID;
            int parentId;
            bool changed = false;
            int lastPos = -1, lastId = -1;

            index = 0;

            // Virtual lists store the negated position as the selected index and report it as the
            // parent id.
            if ((command.Style & CommandStyles.VirtualList) != 0)
            {
                command.SubCommands.SelectedIndex = -me;
                changed = true;
                parentId = -me;
            }
            else
            {
                parentId = commandId;

                if ((command.Style & (CommandStyles.TwoState | CommandStyles.Group)) != 0)
                {
                    bool isGroup = (command.Style & CommandStyles.Group) != 0;
                    ICommand command2 = command.ParentIndex != 0 ? GetCommand(command.ParentIndex) : null;

                    // Sub-command of a parent list: clears the first checked entry among the
                    // parent's sub-commands, remembering it as the previous one, then checks this
                    // command. This path requires ParentIndex to be non-zero, since command2 is
                    // read.
                    if ((command.State & CommandStates.SubCommand) != 0)
                    {
                        foreach (int id in command2.SubCommands)
                        {
                            int pos3 = this.IndexOf(id);
                            if (pos3 == -1)
                                continue;
                            ICommand sub = GetCommand(pos3);
                            if ((sub.State & CommandStates.Checked) != 0)
                            {
                                lastPos = pos3;
                                lastId = id;
                                sub.State &= ~CommandStates.Checked;
                                break;
                            }
                        }

                        command.State |= CommandStates.Checked;
                        index = commandId;
                        parentId = command2.ID;
                    }
                    else if ((command.State & CommandStates.Checked) != 0 && !isGroup)
                    {
                        command.State &= ~CommandStates.Checked;
                    }
                    else
                    {
                        if (isGroup)
                        {
                            // Walks back from me to the group head, clearing any checked member,
                            // the head included. Example: head at slot 5 and me = 7 visits 7, 6, 5
                            // and sets index to 2. If the command itself was checked, it is
                            // cleared here and checked again below.
                            int pos = me;
                            while (pos >= 0)
                            {
                                ICommand sibling = GetCommand(pos);
                                if ((sibling.State & CommandStates.Checked) != 0)
                                {
                                    sibling.State &= ~CommandStates.Checked;
                                    lastPos = pos;
                                    lastId = sibling.ID;
                                }

                                if ((sibling.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead)
                                {
                                    index = me - pos;
                                    break;
                                }

                                pos--;
                            }

                            // Nothing checked before the command, so the search continues forward
                            // until the next group head or the first command without the Group
                            // style, clearing at most one checked member.
                            if (lastPos == -1)
                            {
                                for (pos = me + 1; pos < this.itemCount; pos++)
                                {
                                    ICommand sibling = GetCommand(pos);
                                    if ((sibling.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead ||
                                        (sibling.Style & CommandStyles.Group) == 0)
                                        break;

                                    if ((sibling.State & CommandStates.Checked) != 0)
                                    {
                                        sibling.State &= ~CommandStates.Checked;
                                        lastPos = pos;
                                        lastId = sibling.ID;
                                        break;
                                    }
                                }
                            }
                        }

                        command.State |= CommandStates.Checked;
                        // For a group the reported parent is the head, found index slots back; for
                        // a two-state command index is 0, so it reports its own id. If no head was
                        // found, index stays 0 as well.
                        parentId = this.commands[command.Position - index].ID;
                    }

                    changed = true;

                    // A selector parent tracks the clicked child as its selection and, with
                    // ChildImage, shows the child's image.
                    if (command2 != null && (command2.Style & CommandStyles.Selector) != 0)
                    {
                        command2.SubCommands.SelectedIndex = command2.SubCommands.IndexOf(commandId);
                        if ((command2.Style & CommandStyles.ChildImage) != 0)
                            command2.ImageIndex = command.ImageIndex;
                    }
                }
            }

            // The change event fires only on clients, and it carries the clicked position and id,
            // then the previously checked position and id (both -1 when none was cleared).
            if (changed && isClient && commandChange != null)
                OnChangeEvent(parent, command.Position, commandId, lastPos, lastId);

            return parentId;
        }

        /// <summary>
        /// Returns true only when the command has sub-commands and abort is false, meaning the
        /// caller should open a submenu. Every other path raises the click event and returns false.
        /// </summary>
        bool Internal.ICommandCollection.PushCommand(object parent, int commandId,
            ICommand command, bool abort, Internal.IUIObject uiObject)
        {
            int index;
            Internal.ISubCommandList subCommands;
            int ptr;

            if (command == null)
                return false;

            ptr = PushCommandTree(parent, commandId, command, out index);
            subCommands = command.SubCommands;
            if (subCommands == null || subCommands.Count == 0)
            {
                // Leaf command: reported with the id from PushCommandTree and the group offset or
                // sub-command id.
                OnClickEvent(ptr, index, uiObject);
                return false;
            }

            if (!abort)
                return true;

            // Aborted submenu: reported with the command's own id first and the pushed id second.
            OnClickEvent(command.ID, ptr, uiObject);
            return false;
        }

        void DravoTec.WinForms.Internal.ICommandCollection.PushCommand(
            object parent,
            int me,
            ICommand command,
            Point position,
            CommandEventHandler callback,
            CommandMenuFlags menuStyle)
        {
            ICommandCollection collection = this;
            // Shows the menu only when the command has sub-commands; otherwise the click was
            // already raised.
            if (!collection.PushCommand(
                parent, me, command, false, null))
                return;
            collection.ShowCommandMenu(command, me, parent, position, callback, menuStyle, null);
        }

        void DravoTec.WinForms.Internal.ICommandCollection.ShowCommandMenu(
            ICommand command,
            int id,
            object parent,
            Point position,
            CommandEventHandler callback,
            Internal.CommandMenuFlags menuStyle,
            Internal.IUIObject uiObject)
        {
            // Without a command object, id is used as a slot position, not looked up as an id.
            if (command == null)
                command = GetCommand(id);

            // Uses the static UI, so CmdUI must be set before any menu is shown.
            commandUI.ShowMenu(
                parent, position, this, command, callback, menuStyle, this.commandEvent, uiObject);
        }

        /// <summary>
        /// Simple counter: with nextReserved 5000, ReserveCommands(10) returns 5000 and leaves 5010
        /// as the next start. Nothing checks for overlap with other ids.
        /// </summary>
        int DravoTec.WinForms.Internal.ICommandCollection.ReserveCommands(int space)
        {
            int dmp = this.nextReserved;

            this.nextReserved += space;

            return dmp;
        }

        /// <summary>
        /// Rewinds to firstReserved, so later reservations reuse ids handed out before.
        /// </summary>
        void DravoTec.WinForms.Internal.ICommandCollection.ResetReserved()
        {
            this.nextReserved = firstReserved;
        }

        bool DravoTec.WinForms.Internal.ICommandCollection.IgnoreDirty
        {
            get
            {
                return (flags & CommandFlags.IgnoreDirty) != 0;
            }
            set
            {
                if (value)
                    this.flags |= CommandFlags.IgnoreDirty;
                else
                    this.flags &= ~CommandFlags.IgnoreDirty;
            }
        }

        void DravoTec.WinForms.Internal.ICommandCollection.OnCommandEvent(CommandsEventArgs e)
        {
            RaiseCommandEvent(e);
        }

        internal void RaiseCommandEvent(CommandsEventArgs e)
        {
            if (commandEvent != null)
                commandEvent(this, e);
        }

        void OnClickEvent(
            int itemId, int parentId, Internal.IUIObject uiObject)
        {
            if (commandEvent != null)
            {
                CommandsEventArgs e = new CommandsEventArgs(itemId, parentId);
                e.uiObject = uiObject;
                commandEvent(this, e);
            }
        }

        void DravoTec.WinForms.Internal.ICommandCollection.OnCommandChange(object parent, int itemId, int uiType, int check, int expand)
        {
            OnChangeEvent(parent, itemId, uiType, check, expand);
        }

        void OnChangeEvent(
            object parent, int itemId, int uiType, int check, int expand)
        {
            if (commandChange != null)
                commandChange(this, new CommandsEventArgs(parent, itemId, uiType, check, expand));
        }

        void DravoTec.WinForms.Internal.ICommandCollection.OnDrawItem(
            System.Drawing.Graphics gfx,
            Font font,
            int parentId,
            int type,
            int left,
            int top,
            int width,
            int height,
            DrawItemCmdState state,
            int position)
        {
            if (drawItem != null)
            {
                drawItem(this,
                    new DrawItemCmdEventArgs(
                    gfx,
                    font,
                    new Rectangle(
                    left, top, width, height), parentId, state, type, position));
            }
        }

        void DravoTec.WinForms.Internal.ICommandCollection.OnMeasureItem(MeasureItemCmdEventArgs e)
        {
            // Default item size of 18 logical units, converted to screen units, applies when no
            // handler changes it.
            e.ItemWidth = e.ItemHeight = ScaleInfoBase.LogicalToScreen(18);
            if (measureItem != null)
                measureItem(this, e);
        }

        void DravoTec.WinForms.Internal.ICommandCollection.OnRederItem(RenderItemCmdEventArgs e)
        {
            if (renderItem != null)
                renderItem(this, e);
        }

        Image DravoTec.WinForms.Internal.ICommandCollection.LoadImage(string name)
        {
            return LoadImage(name);
        }

        bool DravoTec.WinForms.Internal.ICommandCollection.IsReserved(int id)
        {
            // Upper bound is inclusive: with firstReserved 5000 and nextReserved 5010, ids 5000
            // through 5010 return true.
            if (id >= firstReserved)
                return id <= nextReserved;

            return false;
        }

        bool DravoTec.WinForms.Internal.ICommandCollection.Interactive
        {
            get
            {
                return (flags & CommandFlags.Interactive) != 0;
            }
            set
            {
                if (value)
                    this.flags |= CommandFlags.Interactive;
                else
                    this.flags &= ~CommandFlags.Interactive;
            }
        }

        /// <summary>
        /// Walks back from the command's slot to the nearest group head and returns its id, with
        /// offset set to the distance. When no head is found or the command's id is unknown, it
        /// returns -1 and offset stays 0.
        /// </summary>
        int DravoTec.WinForms.Internal.ICommandCollection.GetGroupHead(ICommand command, out int offset)
        {
            offset = 0;
            int start = this.IndexOf(command.ID);

            for (int pos = start; pos >= 0; pos--)
            {
                Command head = GetCommand(pos);
                if ((head.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead)
                {
                    offset = start - pos;
                    return head.ID;
                }
            }

            return -1;
        }

        /// <summary>
        /// These private events and the explicit interface events below update the same delegate
        /// fields. Only these accessors lock the instance through the Synchronized attribute.
        /// </summary>
        private event CommandEventHandler CommandEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.commandEvent = (CommandEventHandler)Delegate.Combine(this.commandEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.commandEvent = (CommandEventHandler)Delegate.Remove(this.commandEvent, value);
            }
        }

        private event CommandEventHandler CommandChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.commandChange = (CommandEventHandler)Delegate.Combine(this.commandChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.commandChange = (CommandEventHandler)Delegate.Remove(this.commandChange, value);
            }
        }

        private event DrawItemCmdEventHandler DrawItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.drawItem = (DrawItemCmdEventHandler)Delegate.Combine(this.drawItem, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.drawItem = (DrawItemCmdEventHandler)Delegate.Remove(this.drawItem, value);
            }
        }

        private event MeasureItemCmdEventHandler MeasureItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.measureItem = (MeasureItemCmdEventHandler)Delegate.Combine(this.measureItem, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.measureItem = (MeasureItemCmdEventHandler)Delegate.Remove(this.measureItem, value);
            }
        }

        private event RenderItemCmdEventHandler RenderItem
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.renderItem = (RenderItemCmdEventHandler)Delegate.Combine(this.renderItem, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.renderItem = (RenderItemCmdEventHandler)Delegate.Remove(this.renderItem, value);
            }
        }


        event CommandEventHandler ICommandCollection.CommandEvent
        {
            add
            {
                this.commandEvent += value;
            }
            remove
            {
                this.commandEvent -= value;
            }
        }

        event CommandEventHandler ICommandCollection.CommandChange
        {
            add
            {
                this.commandChange += value;
            }
            remove
            {
                this.commandChange -= value;
            }
        }

        event DrawItemCmdEventHandler ICommandCollection.DrawItem
        {
            add
            {
                this.drawItem += value;
            }
            remove
            {
                this.drawItem -= value;
            }
        }


        event MeasureItemCmdEventHandler ICommandCollection.MeasureItem
        {
            add
            {
                this.measureItem += value;
            }
            remove
            {
                this.measureItem -= value;
            }
        }


        event RenderItemCmdEventHandler ICommandCollection.RenderItem
        {
            add
            {
                this.renderItem += value;
            }
            remove
            {
                this.renderItem -= value;
            }
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Obtains the font used to display the command menus.
        /// </summary>
        public Font Font
        {
            get
            {
                return this.painter.Font;
            }
            set
            {
                this.painter.Font = value;
            }
        }

        /// <summary>
        /// Gets the command with the given identifier.
        /// </summary>
        /// <param name="commandId">Identifier of the command.</param>
        public Command this[CommandId commandId]
        {
            get
            {
                return this[(int)commandId];
            }
        }

        /// <summary>
        /// Gets the command with the given identifier, or null when
        /// no such command exists.
        /// </summary>
        /// <param name="commandId">Identifier of the command.</param>
        public Command this[int commandId]
        {
            // Resource ids go through GetCommand, so the command is built on first access. Other
            // ids are found by scanning, and null is returned when none matches.
            get
            {
                int index;
                if (commandId >= minId)
                {
                    index = commandId - minId;
                    if (index < resourceCount)
                        return GetCommand(index);
                }

                index = this.IndexOf(commandId);
                if (index == -1)
                    return null;

                return commands[index];
            }
        }

        /// <summary>
        /// Replaces the image in the command set
        /// with the given image.  Image sizes must match.
        /// </summary>
        /// <param name="index">Index of the image to be replaced.</param>
        /// <param name="image">Image to replace in the set.</param>
        public void ReplaceImage( int index, Image image)
        {
            ((ICommandCollection)this).DelayedInit(true);
            if ((flags & CommandFlags.IgnoreDirty) == 0)
            {
                flags |= CommandFlags.ImageChanged;
            }

            Graphics gfx = Graphics.FromImage(bitmap);
            gfx.DrawImageUnscaled(image, this.imageWidth * index, 0, image.Width, bitmap.Height);
            gfx.Dispose();
        }

        /// <summary>
        /// Appends a new image to the end of the image set.
        /// </summary>
        /// <param name="image">Image to append, can be any size.</param>
        /// <returns>The index for the given image.</returns>
        public int AppendImage(Image image)
        {
            ((ICommandCollection)this).DelayedInit(true);
            if ((flags & CommandFlags.IgnoreDirty) == 0)
            {
                flags |= CommandFlags.ImageChanged;
            }

            // Builds a wider strip and copies the old one in, then places the new image to its
            // right, drawn at the old height. The old bitmap is disposed, so an Image reference
            // obtained earlier no longer works.
            int oldWidth = bitmap.Width;
            int oldHeight = bitmap.Height;
            int newWidth = image.Width;

            Bitmap newImage = new Bitmap(oldWidth + newWidth, oldHeight);
            Graphics gfx = Graphics.FromImage(newImage);
            gfx.DrawImageUnscaled(bitmap, 0, 0, oldWidth, oldHeight);
            gfx.DrawImageUnscaled(image, oldWidth, 0, newWidth, oldHeight);
            gfx.Dispose();
            bitmap.Dispose();

            bitmap = newImage;
            painter.SetImage(bitmap, imageWidth, imageHeight);
            // The old width divided by the cell width gives the first new cell: a 160-pixel strip
            // of 16-pixel cells gives 10. An imageWidth of 0 would divide by zero.
            return oldWidth / imageWidth;
        }

        /// <summary>
        /// The bitmap to be drawn or used for menu items.
        /// </summary>
        public Image Image
        {
            get
            {
                return bitmap;
            }
        }

        /// <summary>
        /// Adds an array of commands into the collection.
        /// </summary>
        /// <param name="items">Commands to add.</param>
        public void AddRange(Command[] items)
        {
            // Grows once to fit the whole array, so the Add calls below do not grow again one step
            // at a time.
            this.GrowTo(this.itemCount + items.Length);
            foreach (Command command in items)
                Add(command);
        }

        /// <summary>
        /// Appends a command to the command set.
        /// </summary>
        /// <param name="command">Command to add into the set.</param>
        public void Add(Command command)
        {
            // When full, grows by 10 slots; Attach then gives the command its slot as its
            // position.
            if (commands == null || itemCount == commands.Length)
                this.GrowTo(itemCount + 10);

            commands[itemCount] = command;
            command.Attach(this, itemCount);
            itemCount++;
        }

        /// <summary>
        /// Copies all of the items of the current set into an
        /// array of commands starting at the given index.
        /// </summary>
        /// <param name="items">Array of commands to append to</param>
        /// <param name="index">Index within the given list to start 
        /// copying into.</param>
        public void CopyTo(Command[] items, int index)
        {
            // Copies only the used slots, up to Count.
            Array.Copy(commands, 0, items, index, itemCount);
        }

        /// <summary>
        /// Gets the count of commands inside the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return itemCount;
            }
        }

        #region Interfaces

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new CommandCollectionEnumerator(this);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            Array.Copy(commands, 0, array, index, itemCount);
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                // Forwards to the current array, so SyncRoot changes each time GrowTo replaces the
                // array.
                return commands.IsSynchronized;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return commands.SyncRoot;
            }
        }

        #endregion

        #endregion
    } 
}
