/*
 * Represents a rectangle or line box field whose PropertyBoxLine carries border, color, opacity
 * and type. Each draw passes that property to the native SetBoxLine render call, converts the
 * returned bytes to a bitmap and draws it scaled by the zoom. Unlike the image field, the size
 * follows the element's bounds, which are written into the property before rendering. Copy
 * produces an independent element, which Select keeps as the undo state, and it can first realign
 * the bounds with the stored property.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices; 
using static ZaldetorPrtRender.PrtRenderLib; // ZaldetorPrtRender.dll: managed stand-in in stubs/ZaldetorPrtRender

namespace CL_Works_Pro_LabelEditor
{
    public class CPRRect : CL_Works_Pro_LabelEditor.Ele
    {
        private Object m_property = null;


        /// <summary>
        /// The property's Left, Top, Width and Height are overwritten from the given corners, so
        /// whatever they held before is discarded.
        /// </summary>
        public CPRRect(int x, int y, int x1, int y1, PropertyBoxLine propertyBoxLine)
        {
            
            this.X = x;
            this.Y = y;
            this.X1 = x1;
            this.Y1 = y1;
            Selected = true;
            endMoveRedim();
            this.fieldType = Define.FieldType.Rect;            

            propertyBoxLine.Left = x;
            propertyBoxLine.Top = y;
            propertyBoxLine.Width = x1 - x;
            propertyBoxLine.Height = y1 - y;

            m_property = (Object)propertyBoxLine;
        }

        override public Object GetPropertyData()
        {
            return m_property;
        }

        override public void SetPropertyData(Object property)
        {
            m_property = property;
        }


        public override Ele Copy(bool blPressKey = false, bool blClickButtonOfToolBar = false)
        {
            PropertyBoxLine propertyBoxLine = new PropertyBoxLine();

            propertyBoxLine = (PropertyBoxLine)GetPropertyData();
            PropertyBoxLine newPropertyBoxLine = new PropertyBoxLine();

            newPropertyBoxLine.Border = propertyBoxLine.Border;
            newPropertyBoxLine.Color = propertyBoxLine.Color;
            newPropertyBoxLine.Height = propertyBoxLine.Height;
            newPropertyBoxLine.Left = propertyBoxLine.Left;
            newPropertyBoxLine.Opaque = propertyBoxLine.Opaque;
            newPropertyBoxLine.Top = propertyBoxLine.Top;
            newPropertyBoxLine.Type = propertyBoxLine.Type;
            newPropertyBoxLine.Width = propertyBoxLine.Width;

            // Unless the copy comes from a key press, the bounds are reset from the property. For
            // example, Left 10, Top 5, Width 40 and Height 20 give X=10, Y=5, X1=50 and Y1=25.
            if (!blPressKey)
            {
                X = newPropertyBoxLine.Left;
                Y = newPropertyBoxLine.Top;
                X1 = newPropertyBoxLine.Width + newPropertyBoxLine.Left;
                Y1 = newPropertyBoxLine.Height + newPropertyBoxLine.Top;
            }

            CPRRect newCPRRect = new CPRRect(X, Y, X1, Y1, newPropertyBoxLine);
            // These start values are set on this element, not on the copy, and record its current
            // bounds.
            startX = X;
            startX1 = X1;
            startY = Y;
            startY1 = Y1;

            return newCPRRect;
        }

        /// <summary>
        /// Takes over the property data returned by ele rather than building a new one, after
        /// copyStdProp copies the standard fields.
        /// </summary>
        public override void CopyFrom(Ele ele)
        {
            Object objProperty = ele.GetPropertyData();
            copyStdProp(ele, this);
            this.SetPropertyData(objProperty);
        }

        public override void Select()
        {
            undoEle = Copy();
        }

        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            using (Bitmap bmpRender = GetRenderImage())
            {
                g.DrawImage(bmpRender, (X + dx) * zoom, (Y + dy) * zoom, (X1 - X) * zoom, (Y1 - Y) * zoom);
            }
        }

        private Bitmap GetRenderImage()
        {
            Bitmap bmpRect;
            IntPtr intPtr = Marshal.AllocHGlobal(256000);
            PropertyBoxLine propertyBoxLine = (PropertyBoxLine)m_property;

            propertyBoxLine.Left = X;
            propertyBoxLine.Top = Y;
            // Width and height come from the current bounds, so a resized element renders at its
            // new size.
            propertyBoxLine.Width = X1-X;
            propertyBoxLine.Height = Y1 - Y;
                   
            // The byte count from SetBoxLine is clamped to 0..256000, the size of the unmanaged
            // buffer, before copying.
            int int32 = Math.Max(0, Math.Min(SetBoxLine(ref propertyBoxLine, intPtr), 256000));

            Byte[] bytArray = new Byte[int32];
            Marshal.Copy(intPtr, bytArray, 0, int32);

            CommonFunc.ConvertByteArrayToBitmap(ref bytArray, out bmpRect, propertyBoxLine.Width, propertyBoxLine.Height);

            // Writes back the property as changed by the ref call, so later draws and copies see
            // it.
            m_property = propertyBoxLine;
            Marshal.FreeHGlobal(intPtr);

            Array.Clear(bytArray, 0, bytArray.Length);
            bytArray = null;

            return bmpRect;
        }
    }
}
