/*
 * Holds toolbar or menu commands and their child-ID lists, with a plain enumerator over a
 * CommandCollection. A Command keeps its text, image, style and state flags, and is tied to its
 * owning CommandCollection through a position and an ID. It can be built empty, attached later, or
 * read from a packed binary record plus a resource set. Setting most properties calls AddStates,
 * which flags the command Changed only while it is attached and its ID validates.
 * SubCommandCollection stores child command IDs in an ArrayList, or works in virtual mode, where
 * the count comes from a command event. Editing it marks the parent command HasChildItems and, for
 * Selector parents, links each child back to the parent index.
 */
namespace DravoTec.WinForms
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using DravoTec.WinForms;
    using DravoTec.WinForms.Internal;

    /// <summary>
    /// Walks a CommandCollection by index, fetching each entry with GetCommand rather than
    /// iterating any stored list.
    /// </summary>
    internal sealed class CommandCollectionEnumerator : IEnumerator
    {
        /// <summary>
        /// Starts before the first item, so MoveNext must run before Current is read.
        /// </summary>
        int position = -1;
        CommandCollection commmands;

        public CommandCollectionEnumerator(CommandCollection commmands)
        {
            this.commmands = commmands;
            this.position = -1;
        }

        object IEnumerator.Current
        {
            get {
                // Reads the collection live, so changes to the collection during enumeration show
                // up at the current index.
                return commmands.GetCommand(position);
            }
        }
        public bool MoveNext() 
        {
            position++;
            // Count is read on every step, so a collection that grows or shrinks moves the end
            // point.
            return (position < commmands.Count);
        }
        public void Reset() 
        {
            position = -1;
        }
    }

    /// <include file='include/Command.xml' path='DRAVOTEC/class[@name="Command"]/class_intro/*' />
    public sealed class Command : ICommand, IPersistable
    {
        string     text;
        int        imageIndex;
        int        commandId;
        CommandStates states;
        CommandStyles style;
        SubCommandCollection subCommands;
        int        position;
        CommandCollection commands;
        int        parentItemPos;
        string     scriptString;
        bool       generatePostBack;

        /// <exclude />
        public Command(int id)
        {
            this.commandId = id;
        }

        internal Command(CommandCollection commands, int position, int id)
        {
            this.commands   = commands;
            this.position   = position;
            this.commandId  = id;
        }

        internal Command(CommandCollection commands)
        {
            this.commands   = commands;
        }

        /// <summary>
        /// Builds a command from record i of a packed table, giving it ID start + i; addId rebases
        /// image indexes and start rebases child IDs.
        /// </summary>
        internal Command(CommandCollection commands, ref PersistReader stream, int position, int i, int start, int addId)
        {
            this.commands       = commands;
            this.position       = position;
            this.commandId      = start + i;

            // Records are four Int32 values (16 bytes) after a 4-byte lead, so record i = 2 starts
            // at byte 36.
            stream.memoryStream.Position = 4 + i * sizeof(int) * 4;

            imageIndex  = stream.binaryReader.ReadInt32();

            // The value unchecked((int)0xffffffff) equals -1 and is left as is; any other index is
            // shifted, so stored 3 with addId 200 becomes 203.
            if (imageIndex != unchecked((int)0xffffffff))
                imageIndex += addId;

            style       = (CommandStyles)stream.binaryReader.ReadInt32();
            // Despite its name, this offset points at the table of child IDs read below, not at a
            // name.
            int ofsName = stream.binaryReader.ReadInt32();
            int nSub    = stream.binaryReader.ReadInt32();

            // The fourth field means different things: for a SelectorChild it is the parent
            // position, a negative value gives a virtual child count of -nSub, and a positive
            // value is the number of child IDs stored at ofsName.
            if (nSub != 0)
            {
                if ((style & CommandStyles.SelectorChild) != 0)
                    this.parentItemPos = nSub;
                else if (nSub < 0)
                    SubCommands.ResetVirtualCount(-nSub);
                else
                {
                    SubCommandCollection subs = SubCommands;

                    stream.memoryStream.Position = ofsName;

                    for (int sc = 0; sc < nSub; sc ++)
                    {
                        int ofsN = stream.binaryReader.ReadInt32();

                        // Each child ID is rebased by start, so a stored 5 with start 1000 becomes
                        // 1005, and -1 stays -1.
                        if (ofsN != unchecked((int)0xffffffff))
                            ofsN += start;

                        // Entries are written in order from index 0, so SetCommandAt always
                        // appends or overwrites.
                        subs.SetCommandAt(sc, ofsN);
                    }
                }
            }

            // The text is looked up in the resource set under the record number formatted with the
            // collection's culture, so it needs commands to be non-null.
            this.text = stream.resourceSet.GetString(i.ToString(commands.Culture));
        }

		/// <exclude />
        void IPersistable.Serialize(bool serializino, IPersistBase s)
        {
            // Pos is handled first because every other field depends on it; when position is zero
            // or less, nothing else is written or read.
            s.Serialize("Pos", ref position, 0);

            if (position <= 0)
                return;

            s.Serialize("ID", ref commandId, 0);
            s.Serialize("Text", ref text);
            s.Serialize("Picture", ref imageIndex, 0);
            s.Serialize("Script", ref scriptString);

            states = (CommandStates)s.Serialize("State", (System.Enum)states, (System.Enum)CommandStates.None);
            style = (CommandStyles)s.Serialize("Style", (System.Enum)style, (System.Enum)CommandStyles.None);

            subCommands = (SubCommandCollection)s.Serialize("SubCommands", (object)subCommands, "SubCommandCollection", ObjFlags.None);

            // GeneratePostBack exists only from file version 2 onward, so older files leave the
            // field at its default.
            if (s.FileVersion >= 2)
                s.Serialize("GeneratePostBack", ref generatePostBack, false);

            // A loaded child collection does not carry its owner, so it is linked back here to
            // this command's collection and ID.
            if (!serializino && subCommands != null)
            {
                subCommands.Commands = this.commands;
                subCommands.CommandId = commandId;
            }
        }

        /// <summary>
        /// Binds the command to a collection slot and flags it Changed when its ID validates. A
        /// command already Checked is also pushed into the command tree so the collection can track
        /// it.
        /// </summary>
        internal void Attach(CommandCollection coll, int pos)
        {
            this.position = pos;
            this.commands = coll;
            AddStates(CommandStates.None);

            if (Checked)
            {
                int index;
                this.commands.PushCommandTree(null, position, this, out index);
            }
        }

        /// <summary>
        /// Every property setter goes through here; detached commands or IDs rejected by
        /// ValidateIndex get no flags, and accepted ones always gain Changed on top of cs.
        /// </summary>
        internal void AddStates(CommandStates cs)
        {
            if (this.commands == null)
                return;

            if (this.commands.ValidateIndex(commandId))
                this.states |= cs | CommandStates.Changed;
        }

        CommandStates ICommand.State
        {
            get
            {
                return states;
            }

            set
            {
                states = value;
            }
        }

        ISubCommandList ICommand.SubCommands
        {
            get
            {
                return subCommands;
            }
        }

        ICommandCollection ICommand.Commands
        {
            get
            {
                return commands;
            }
        }

        int ICommand.ParentIndex
        {
            get
            {
                return parentItemPos;
            }
            set
            {
                this.parentItemPos = value;
            }
        }

        int ICommand.Position
        {
            get
            {
                return position;
            }
        }

        int ICommand.ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                this.imageIndex = value;
            }
        }

        string ICommand.Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        /// <exclude />
        public override string ToString()
        {
            return text;
        }

        public bool Enabled
        {
            get 
            {
                return (states & CommandStates.Disabled) == 0;
            }
            set 
            {
                // Returns early when the flag is already set as requested, so OnCommandChange
                // fires only on a real change.
                if (!value)
                {
                    if ((states & CommandStates.Disabled) != 0)
                        return;

                    states |= CommandStates.Disabled;
                }
                else
                {
                    if ((states & CommandStates.Disabled) == 0)
                        return;

                    states &= ~CommandStates.Disabled;
                }

                if (commands != null)
                    ((ICommandCollection)this.commands).OnCommandChange(this, position, commandId, -1, -1);
            }
        }

        public bool Checked
        {
            get
            {
                return (states & CommandStates.Checked) != 0;
            }
            set
            {
                int index;

                // The flag bit is never changed here; both a real check and a real uncheck hand
                // the command to PushCommandTree, and a detached command ignores the value.
                if (value)
                {
                    if ((states & CommandStates.Checked) == 0)
                    {
                        if (commands != null)
                            this.commands.PushCommandTree(null, position, this, out index);
                    }
                }
                else if ((states & CommandStates.Checked) != 0)
                {
                    if (commands != null)
                        this.commands.PushCommandTree(null, position, this, out index);
                }
            }
        }
        #region codeDom Support
        public int ID 
        {
            get
            { 
                return commandId;
            }
        }
        #endregion

        /// <include file='include/Command.xml' path='DRAVOTEC/class[@name="Command"]/property[@name="ImageIndex"]/*' />
        public int ImageIndex
        {
            get { return imageIndex; }
            set 
            { 
                imageIndex = value;
                AddStates(CommandStates.None);
            }
        }

        /// <include file='include/Command.xml' path='DRAVOTEC/class[@name="Command"]/property[@name="Text"]/*' />
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                AddStates(CommandStates.None);
            }
        }

        /// <include file='include/Command.xml' path='DRAVOTEC/class[@name="Command"]/property[@name="Style"]/*' />
        public CommandStyles Style
        {
            get { return style; }
            set
            {
                style = value;
                AddStates(CommandStates.None);
            }
        }

        /// <include file='include/Command.xml' path='DRAVOTEC/class[@name="Command"]/property[@name="SubCommands"]/*' />
        public SubCommandCollection SubCommands
        {
            get
            {
                // Created lazily with the current ID and collection; a command not yet attached
                // gets a child list with no collection, which ValidateId then rejects.
                if (subCommands == null)
                    subCommands = new SubCommandCollection(commandId, commands);

                return subCommands;
            }
        }


        /// <include file='include/Command.xml' path='DRAVOTEC/class[@name="Command"]/property[@name="Predefined"]/*' />
        public bool Predefined
        {
            get
            {   
                // A detached command counts as predefined; an attached one is predefined only if
                // the collection reports its ID in range.
                return (commands == null || commands.IsInRange(commandId));
            }
        }
    }

    /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/class_intro/*' />
    public sealed class SubCommandCollection : ISubCommandList, IPersistable, ICollection
    {
        /// <summary>
        /// Child command IDs in real mode; -1 entries are allowed and skipped by the refresh logic.
        /// </summary>
        private ArrayList   list;
        private int         selectedIndex;
        /// <summary>
        /// -1 selects real mode backed by list; any other value selects virtual mode, where items
        /// are just the numbers 0 to count - 1.
        /// </summary>
        private int         virtualCnt;
        private CommandCollection    commands;
        private int         mainCommand;

        /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/method[@name="ctor"]/*' />
        public SubCommandCollection()
        {
            this.list = new ArrayList();
            this.selectedIndex = -1;
            this.virtualCnt = -1;
        }

        internal SubCommandCollection(int mainCommand, CommandCollection commands) 
            : this()
        {
            this.commands = commands;
            this.mainCommand = mainCommand;
        }

        /// <exclude />
        void IPersistable.Serialize(bool serializing, IPersistBase stream)
        {
            // VirtualCount goes first so the mode is known before the items; on load, items are
            // appended to the existing list without refreshing parent links.
            stream.Serialize("VirtualCount", ref virtualCnt, -1);

            if (serializing) 
            {
                int[] arr = (int[])list.ToArray(typeof(int));

                stream.Serialize("Items", (object)arr, (string)null, ObjFlags.ValueArray);
            }
            else
            {
                int[] arr = (int[])(stream.Serialize("Items", (object)null, (string)null, ObjFlags.ValueArray));

                list.AddRange(arr);
            }
        }

        /// <summary>
        /// Asks the collection's handlers for the current count through a Count event seeded with
        /// the cached value, then caches and returns nID2. Each read raises the event again.
        /// </summary>
        private int VirtualCount
        {
            get
            {
                CommandsEventArgs args = new CommandsEventArgs(this.mainCommand, virtualCnt);

                args.nNotify = CommandEventNotify.Count;

                commands.RaiseCommandEvent(args);

                return (virtualCnt = args.nID2);
            }
        }

        internal void SetCommandAt(int ix, int id)
        {
            // Overwrites an existing slot or inserts at the end; ArrayList.Insert throws when ix
            // is beyond Count, so slots must be filled in order.
            if (ix < list.Count)
                list[ix] = id;
            else
                list.Insert(ix, id);
        }

        /// <summary>
        /// Switches to virtual mode with n items, drops any stored IDs, and selects the first item.
        /// </summary>
        internal void ResetVirtualCount(int n)
        {
            this.virtualCnt = n;
            this.list.Clear();
            this.selectedIndex = 0;
        }

        internal int CommandId
        {
            get { return mainCommand; }
            set { mainCommand = value; }
        }

        internal CommandCollection Commands
        {
            get { return commands;}
            set { commands = value;}
        }

        int ISubCommandList.VirtualCount
        {
            // Returns the cached count without raising the Count event, unlike the private
            // property.
            get
            {
                return virtualCnt;
            }
        }

        /// <summary>
        /// Marks the parent command HasChildItems, plus Changed through AddStates; a collection
        /// with no commands does nothing.
        /// </summary>
        private void CheckCommand()
        {
            if (commands == null)
                return;

            Command c = commands[mainCommand];

            c.AddStates(CommandStates.HasChildItems);
        }

        private void RefreshItem(int id)
        {
            if (id == -1)
                return;

            Command c = commands[mainCommand];

            // Only Selector parents link their children: every stored child gets the parent's
            // index and HasParent, and the new child is styled as a Group SelectorChild.
            if ((c.Style & CommandStyles.Selector) != 0)
            {
                int ofsName = ((ICommandCollection)commands).GetCommandIndexFromID(mainCommand);

                this.SetParentIndexForItems(ofsName);
                commands[id].Style |= CommandStyles.Group | CommandStyles.SelectorChild;
            }
		}

        internal void SetParentIndexForItems(int parentIndex)
        {
            foreach (int id in list)
            {
                if (id == -1)
                    continue;

                ICommand subItem = commands[id];

                subItem.ParentIndex = parentIndex;
                subItem.State |= CommandStates.HasParent;
            }
        }


        private void ValidateId(int commandId)
        {
            if (commands == null)
                throw new InvalidOperationException("The command must be added to the Commands collection");

            // -1 is accepted as a placeholder without a lookup; any other ID must resolve to a
            // command.
            if (commandId != -1 && commands[commandId] == null)
                throw new ArgumentOutOfRangeException("commandId");
        }

        /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/property[@name="Item"]/*' />
        /// <provalues>read only</provalues>
        public int this[int n]
        {   
            get 
            {
                // In real mode an index past the end yields -1 instead of throwing.
                if (this.virtualCnt == -1)
                {
                    if (n >= list.Count)
                        return -1;

                    return (int)list[n];
                }
                else
                {
                    // In virtual mode the item is its own index, checked against the cached count,
                    // so with virtualCnt 4, n = 2 gives 2 and n = 5 gives -1.
                    if (n < this.virtualCnt)
                        return (int)n;

                    return -1;
                }
            }

            set
            {
                // The setter skips ValidateId, so any ID can be stored at slot n.
                CheckCommand();
                SetCommandAt(n, value);
                RefreshItem(value);
            }
        }

        /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/property[@name="SelectedIndex"]/*' />
        public int SelectedIndex
        {
            get 
            {
                return selectedIndex;
            }
            set 
            {
                // Clamped into 0 to Count - 1, so with 5 items 9 becomes 4 and -3 becomes 0; with
                // no items the result is 0.
                selectedIndex = Math.Max(Math.Min(value, Count-1), 0);
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            list.CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return list.IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return list.SyncRoot; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            if (virtualCnt == -1)
                return list.GetEnumerator();

            // Virtual mode enumerates a generated range sized by a fresh Count event.
            return new CommandVirtualList(VirtualCount);
        }

        /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/property[@name="Count"]/*' />
        public int Count
	    {
		    get 
		    {
                if (virtualCnt == -1)
                    return this.list.Count;

                // In virtual mode Count raises the Count event each time it is read.
                return VirtualCount; 
		    }
	    }

	    /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/method[@name="AddRange"]/*' />
        public void AddRange(int[] commands)
        {
            // The whole range is stored before refreshing, so each Selector refresh stamps parent
            // links on all new items; IDs are not validated.
            this.list.AddRange(commands);

            foreach (int id in commands)
                RefreshItem(id);

            CheckCommand();
        }

        /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/method[@name="Add"]/*' />
        public void Add(int commandId)
        {
            // Validation runs before the list changes, so a rejected ID leaves the collection
            // unchanged.
            ValidateId(commandId);
            list.Add(commandId);
            RefreshItem(commandId);
            CheckCommand();
        }

        /// <exclude />
        public void Add(CommandId commandId)
        {
            Add((int)commandId);
        }

        /// <include file='include/SubCommandCollection.xml' path='DRAVOTEC/class[@name="SubCommandCollection"]/method[@name="Insert"]/*' />
        public void Insert(int index, int commandId)
        {
            ValidateId(commandId);
            list.Insert(index, commandId);
            RefreshItem(commandId);
            CheckCommand();
        }

        /// <exclude />
        public void Insert(int index, CommandId commandId)
        {
            Insert(index, (int)commandId);
        }

        /// <exclude />
        public void CopyTo(int[] items, int index)
        {
            list.CopyTo(items, index);
        }

        /// <exclude />
        public void Clear()
        {
            // The parent is marked HasChildItems even when children are being cleared.
            CheckCommand();
            list.Clear();
        }

        /// <exclude />
        public void RemoveAt(int index)
        {
            CheckCommand();
            list.RemoveAt(index);
        }

        public int IndexOf(int commandId)
        {
            // Searches only the stored list, never the virtual range.
            int count = list.Count;

            for(int i = 0; i < count; i++)
			{
				if(commandId == (int)list[i])
					return i;
			}

            return -1;
        }

        public bool Contains(int commandId)
        {
            return IndexOf(commandId) >= 0;
        }
    }
}
