/*
 * Numbers the scale submenus from 1 to 7, so the default enum value 0 has no name.
 */
namespace CL_Works_Pro
{
    public class CScaleMenu
    {
        public enum ScaleSubMenu
        {
            ScaleSet = 1,
            ScaleGroup = 2,
            DataSync = 3,
            DateTimeSync = 4,
            SparSaleScreenSettings = 5,
            Parameter = 6,
            Parameter8000 = 7,
        }
    }
}
