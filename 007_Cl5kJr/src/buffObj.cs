/*
 * A node holding one object, linked through Next and Prec.
 */
using System;

namespace Cl5kJr
{
    public class buffObj
    {
        public buffObj Next, Prec;
        public Object elem;

        public buffObj(Object o)
        {
            this.elem = o;
        }
    }
}
