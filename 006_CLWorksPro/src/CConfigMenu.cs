/*
 * Numbers the configuration submenus from 1 to 6, leaving 0 unnamed.
 */
namespace CL_Works_Pro
{
    public class CConfigMenu
    {
        public enum ConfigSubMenu
        {
            Langeage = 1,
            GerneralSet = 2,
            PLUFieldSet = 3,
            DatabaseSet = 4,
            User = 5,
            Keypad = 6,
        }
    }
}
