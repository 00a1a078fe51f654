/*
 * Defines numbered color choices for a key's background and for its font text; both start at 1, so
 * 0 matches no named member.
 */
namespace Lordedor
{  
    public enum KeyBackColor : int
    {
        White  = 1,
        Gray   = 2,
        Sky    = 3,
        Blue1  = 4,
        Blue2  = 5,
        Green  = 6,
        Orange = 7,
        Pink   = 8,
        Purple = 9
    };

    public enum KeyFontColor : int
    {
        Black   = 1,
        Red     = 2,
        Green   = 3,
        Blue    = 4,
        Yellow  = 5,
        Cyan    = 6,
        Magenta = 7,
        White   = 8,
        Gray    = 9
    };
}
