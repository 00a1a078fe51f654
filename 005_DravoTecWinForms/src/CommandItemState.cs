using DravoTec.WinForms.Internal;

#if !CFX_REDUCED

namespace DravoTec.WinForms
{
    sealed internal class CommandItemState
    {
        internal CommandStyles Style;
        internal ICommandCollection Collection;
        internal CommandPaintFlags PaintFlags;
        internal ICommand Command;
        internal CommandEventHandler Handler;
        internal CommandEventHandler SecondaryHandler;
        internal int CommandId;
        internal bool OwnerDraw;
        internal bool IsExternalHandler;
        internal IUIObject Owner;

        internal CommandItemState(ICommandCollection coll, ICommand command, CommandEventHandler draw, bool uiHandler, CommandEventHandler handler, IUIObject uio)
        {
            Collection = coll;
            Command = command;
            Style = command.Style;
            Handler = draw;
            SecondaryHandler = handler;
            CommandId = command.ID;
            OwnerDraw = ((Style & CommandStyles.OwnerDraw) != 0);
            IsExternalHandler = uiHandler;
            Owner = uio;

            PaintFlags = CommandPaintFlags.List | CommandPaintFlags.NoSelector | CommandPaintFlags.MenuBar | CommandPaintFlags.Text;
            
            if ((Style & CommandStyles.VirtualList) != 0)
            {
                PaintFlags |= CommandPaintFlags.NoImage;
                OwnerDraw = true;
            }
            else
            {
                PaintFlags |= CommandPaintFlags.ComboEdit;
            }

            if (draw != null)
            {
                PaintFlags |= CommandPaintFlags.NoListSel;
            }

            // must handle, at least in theory, the possibility of both NoImage and PreferImage being specified
            // by the user. PreferImage will win
            if ((Style & CommandStyles.PreferImage) != 0)
            {
                PaintFlags |= CommandPaintFlags.MenuFixes;
                PaintFlags &= ~CommandPaintFlags.ExtraCommon;
            }
        }
    }
}

#endif
