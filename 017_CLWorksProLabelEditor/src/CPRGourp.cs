/*
 * Builds a group element whose bounds form the smallest box around every element in the list. The
 * members are deselected, and the group becomes the selected, rotatable element.
 */
using System.Collections;

namespace CL_Works_Pro_LabelEditor
{
    //
    // 그룹컨트롤
    // 
    public class CPRGourp : CL_Works_Pro_LabelEditor.Ele
    {
        private ArrayList m_arrList;

        public CPRGourp(ArrayList arrList)
        {
            m_arrList = arrList;
            // The start values are inverted so the first element replaces them. An empty list
            // leaves X at 32000 and X1 at -32000. Example: (10,20)-(50,60) and (30,5)-(80,40) give
            // (10,5)-(80,60).
            int _x = 32000;
            int _x1 = -32000;
            int _y = 32000;
            int _y1 = -32000;

            foreach (Ele e in m_arrList)
            {
                if (e.getX() < _x)
                    _x = e.getX();
                if (e.getY() < _y)
                    _y = e.getY();
                if (e.getX1() > _x1)
                    _x1 = e.getX1();
                if (e.getY1() > _y1)
                    _y1 = e.getY1();
                e.Selected = false;
            }
            X = _x;
            Y = _y;
            X1 = _x1;
            Y1 = _y1;
            Selected = true;
            endMoveRedim();
            IsRotation = true;
        }
    }
}
