using System;
using System.Collections.Generic;

namespace CL_Works_Pro_LabelEditor
{
    /// <summary>
    /// Bounded undo/redo history of the label shapes (Shapes.storeDo/Undo/Redo). Adding an entry
    /// drops everything that could still be redone; past nSize entries the oldest one is dropped.
    /// </summary>
    public class UndoBuffer
    {
        private int m_nSize;
        private List<object> m_arrBuff = new List<object>();
        private int m_nCurrent = 0;     // number of entries that can be undone

        public UndoBuffer(int nSize)
        {
            m_nSize = nSize;
        }

        public void add2Buff(object obj)
        {
            if (m_nCurrent < m_arrBuff.Count)
            {
                m_arrBuff.RemoveRange(m_nCurrent, m_arrBuff.Count - m_nCurrent);
            }
            m_arrBuff.Add(obj);
            if (m_arrBuff.Count > m_nSize)
            {
                m_arrBuff.RemoveAt(0);
            }
            m_nCurrent = m_arrBuff.Count;
        }

        public object Undo()
        {
            if (!unDoable())
            {
                return null;
            }
            m_nCurrent--;
            return m_arrBuff[m_nCurrent];
        }

        public object Redo()
        {
            if (!unRedoable())
            {
                return null;
            }
            object obj = m_arrBuff[m_nCurrent];
            m_nCurrent++;
            return obj;
        }

        public bool unDoable()
        {
            return m_nCurrent > 0;
        }

        public bool unRedoable()
        {
            return m_nCurrent < m_arrBuff.Count;
        }
    }
}
