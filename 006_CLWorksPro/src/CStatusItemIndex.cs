/*
 * Fixed slot indexes 0 to 4, with each value slot directly after its caption slot.
 */
namespace CL_Works_Pro
{
    class CStatusItemIndex
    {
        public const int STATUS_MENU_NAME = 0;

        public const int STATUS_TOTAL_CAPTION = 1;
        public const int STATUS_TOTAL_VALUE = 2;

        public const int STATUS_SELECT_CAPTION = 3;
        public const int STATUS_SELECT_VALUE = 4;
    }
}
