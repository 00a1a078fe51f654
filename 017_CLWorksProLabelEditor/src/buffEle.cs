/*
 * Holds one undo or redo record: the element acted on, a string naming the operation, and
 * snapshots of the element before and after it.
 */
using System;

namespace CL_Works_Pro_LabelEditor
{
    public class buffEle
    {
        public CL_Works_Pro_LabelEditor.Ele objRef;
        public String op;
        public CL_Works_Pro_LabelEditor.Ele oldE;
        public CL_Works_Pro_LabelEditor.Ele newE;

        public buffEle(CL_Works_Pro_LabelEditor.Ele refe,
            CL_Works_Pro_LabelEditor.Ele newe, CL_Works_Pro_LabelEditor.Ele olde, String o)
        {
            objRef = refe;
            oldE = olde;
            newE = newe;
            op = o;
        }
    }
}
