/*
 * A node of a doubly linked list, linked through Next and Prec, that carries any object.
 */
using System;

namespace CL_Works_Pro_LabelEditor
{
    public class buffObj
    {
        public buffObj Next;
        public buffObj Prec;
        public Object elem;

        public buffObj(Object o)
        {
            elem = o;
        }
    }
}
