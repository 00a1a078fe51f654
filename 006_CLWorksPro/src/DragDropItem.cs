/*
 * Immutable carrier that bundles a key item with a number, a short key number and a string; the
 * constructor sets all four, and afterwards they can only be read.
 */
namespace CL_Works_Pro
{
    using System;

    public class DragDropItem
    {
        public int NumberValue { get; private set; }
        public KeyPad.KeyItem Item { get; private set; }
        public int ShortKeyNo { get; private set; }
        public string StringValue { get; private set; }

        public DragDropItem(KeyPad.KeyItem item, int nNumber, int nShortKeyNo, String strString)
        {
            Item = item;
            NumberValue = nNumber;
            ShortKeyNo = nShortKeyNo;
            StringValue = strString;
        }
    }
}
