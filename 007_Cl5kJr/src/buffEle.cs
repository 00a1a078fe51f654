/*
 * Pairs an element with its old and new copies and an operation label in one record.
 */
using System;

namespace Cl5kJr
{
    public class buffEle
    {
        public Ele objRef, oldE, newE;
        public String op;

        public buffEle(Ele refe, Ele newe, Ele olde, String o)
        {
            this.objRef = refe;
            this.oldE = olde;
            this.newE = newe;
            this.op = o;
        }
    }
}
