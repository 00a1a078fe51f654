using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

#if !CFX_REDUCED

namespace DravoTec.WinForms
{
	/// <summary>
	/// This is a helper class that is not meant to be inherited!
	/// </summary>
	sealed internal class ContextMenuCommandUI : ICommandUI
    { 
		#region ICommandUI Members

        static ContextMenu CreateMenu(ICommandCollection coll, ICommand command, 
            CommandEventHandler drawEvent, CommandMenuFlags flags, CommandEventHandler handler, IUIObject uio)
        {
            ContextMenu standardMenu = new ContextMenu();
            CommandMenuItem.SyncPainter(coll, command.Style);
            CommandMenuItem.AddMenuItems(coll, command, standardMenu, drawEvent, ((flags & CommandMenuFlags.ExternalHandler) != 0), handler, uio);
            return standardMenu;
        }


		void ICommandUI.ShowMenu(object context, Point location, 
            ICommandCollection coll, ICommand command, CommandEventHandler drawEvent, CommandMenuFlags flags, CommandEventHandler handler, IUIObject uio)
		{
            ContextMenu standardMenu = CreateMenu(coll, command, drawEvent, flags, handler, uio);
			standardMenu.Show(context as Control, location);
		}

        Font ICommandUI.MenuFont
        {
            get
            {
                return SystemInformation.MenuFont;
            }
        }


        Size ICommandUI.MenuCheckSize
        {
            get
            {
                return SystemInformation.MenuCheckSize;
            }
        }


        bool ICommandUI.IsClient
        {
            get
            {
                return true;
            }
        }

        #endregion

    }
}

#endif
