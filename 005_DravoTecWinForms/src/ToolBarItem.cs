/*
 * Represents one toolbar entry bound to a command. While detached, the raw command ID waits in
 * commandIndex; once a toolbar is set, the CommandId setter resolves it to an index and command
 * from that toolbar's collection, syncs selector state and repaints.
 */
namespace DravoTec.WinForms
{
	using System.Drawing;
	using DravoTec.WinForms;
	using DravoTec.WinForms.Internal;
	
	public sealed class ToolBarItem : IPersistable
	{
		private ToolBar toolBar;
		private int commandIndex;
		private ICommand command;
		
		internal Rectangle bounds;
		
		public ToolBarItem()
		{
		}
		public ToolBarItem(int commandId)
		{
			commandIndex = commandId;
		}
		public ToolBarItem(CommandId commandId) : this((int) commandId)
		{
		}
		internal ToolBarItem(ToolBar toolBar)
		{
			this.toolBar = toolBar;
		}
		internal ToolBarItem(ToolBar toolBar, int commandIndex) : this(toolBar)
		{
			CommandId = commandIndex;
		}
		void IPersistable.Serialize(bool write, IPersistBase persist)
		{
			int id = 0;
			if (write)
				id = command != null ? command.ID : - 1;
			// With no resolved command, -1 is written; reading a missing entry yields the default
			// 0.
			persist.Serialize("Cmd", ref id, 0);
			
			if (!write)
				CommandId = id;
		}
		
		internal int CommandIndex
		{
			get
			{
				return commandIndex;
			}
		}
		internal ICommand Command
		{
			get
			{
				return command;
			}
		}
		
		internal ToolBar ToolBar
		{
			get
			{
				return toolBar;
			}
			set
			{
				if (toolBar == value)
					return;
				// Take the ID before clearing command so it can be re-resolved against the new
				// toolbar's collection.
				int id = command != null ? command.ID : commandIndex;
				this.toolBar = value;
				command = null;
				CommandId = id;
			}
		}
		public int CommandId
		{
			get
			{
				// Reads -1 while unresolved, even if commandIndex holds a pending ID.
				return command != null ? command.ID : - 1;
			}
			set
			{
				if (value == -1)
				{
					commandIndex = -1;
					command = null;
					return;
				}
				
				ICommandCollection commands;
				if (toolBar != null)
				{
					commands = ((IToolBar) toolBar).Commands;
					commandIndex = commands.GetCommandIndexFromID(value);
					command = commands.GetCommandFromIndex(commandIndex);
				}
				else
				{
					// Kept as the raw ID until the ToolBar setter resolves it.
					commandIndex = value;
					return;
				}
				if (command != null && (command.Style & CommandStyles.Selector) != 0)
				{
					ISubCommandList list = command.SubCommands;
					toolBar.Suspend();
					// Virtual lists just select entry 0; otherwise each checked subcommand's
					// position is passed to UpdateCommandSelection.
					if ((command.Style & CommandStyles.VirtualList) != 0)
						list.SelectedIndex = 0;
					else
					{
						for (int i = 0; i < list.Count; ++i)
						{
							ICommand subcommand = commands[list[i]];
							if (subcommand.Checked)
								toolBar.UpdateCommandSelection(command, i);
						}
					}
				}
				toolBar.Repaint();
			}
		}
	}
}
