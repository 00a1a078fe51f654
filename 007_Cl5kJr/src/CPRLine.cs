/*
 * Represents a horizontal or vertical rule whose thickness is the property's Border. The
 * constructor and every render collapse the box to that thickness across the rule, choosing the
 * orientation from the box shape. SetBoxLine then renders the pixels that Draw stretches over the
 * box. Setting IsLine makes Ele use its distance-based hit test and skip the minimum-size clamp
 * when resizing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using static ZaldetorPrtRender.PrtRenderLib; // ZaldetorPrtRender.dll: managed stand-in in stubs/ZaldetorPrtRender

namespace CL_Works_Pro_LabelEditor
{
    public class CPRLine : Ele
    {
        /// <summary>
        /// Holds a PropertyBoxLine behind the untyped Ele property API.
        /// </summary>
        private object m_property;


        public CPRLine(int x, int y, int x1, int y1, PropertyBoxLine propertyBoxLine)
        {
            // 크기조정 최소 크기
            if (x1 - x < 30 && y1 - y < 30)
            {
                // A drag under 30 in both directions is stretched to 30 high before the type rule
                // below runs.
                y1 = y + 30;
            }

            X = x;
            Y = y;
            X1 = x1;
            Y1 = y1;
            Selected = true;
            endMoveRedim();
            fieldType = Define.FieldType.Line;
            IsLine = true;

            propertyBoxLine.Left = x;
            propertyBoxLine.Top = y;
            // Math.Abs keeps the size positive when the drag went up or left.
            propertyBoxLine.Width = Math.Abs(x1 - x);
            propertyBoxLine.Height = Math.Abs(y1 - y);

            // Type 0 collapses the box to Border high and Type 1 collapses it to Border wide. Any
            // other Type leaves the box and both orientation flags unchanged here.
            if (propertyBoxLine.Type == 0)//로직에서는 가로
            {
                IsHLine = true;
                Y1 = Y + propertyBoxLine.Border;
                propertyBoxLine.Height = propertyBoxLine.Border;
            }
            else if (propertyBoxLine.Type == 1)//세로
            {
                IsVLine = true;
                X1 = X + propertyBoxLine.Border;
                propertyBoxLine.Width = propertyBoxLine.Border;
            }

            m_property = propertyBoxLine;
        }

        public override object GetPropertyData()
        {
            return m_property;
        }
        /// <summary>
        /// No flags are derived here; the orientation is recomputed from the box on the next
        /// render.
        /// </summary>
        public override void SetPropertyData(object property)
        {
            m_property = property;
        }
        /// <summary>
        /// The copy runs back through the constructor, which reapplies the 30 minimum and the
        /// Border collapse using the copied Type.
        /// </summary>
        public override Ele Copy(bool blPressKey = false, bool blClickButtonOfToolBar = false)
        {
            PropertyBoxLine propertyBoxLine = new PropertyBoxLine();
            PropertyBoxLine prop = (PropertyBoxLine)GetPropertyData();
            propertyBoxLine.Border = prop.Border;
            propertyBoxLine.Color = prop.Color;
            propertyBoxLine.Height = prop.Height;
            propertyBoxLine.Left = prop.Left;
            propertyBoxLine.Opaque = prop.Opaque;
            propertyBoxLine.Top = prop.Top;
            propertyBoxLine.Type = prop.Type;
            propertyBoxLine.Width = prop.Width;
     
            CPRLine strElemenet = new CPRLine(X, Y, X1, Y1, propertyBoxLine);

            return strElemenet;
        }
        public override void CopyFrom(Ele ele)
        {
            object property = ele.GetPropertyData();
            copyStdProp(ele, this);
            this.SetPropertyData(property);
        }
        public override void Select()
        {
            undoEle = Copy();
        }
        /// <summary>
        /// GetRenderImage runs before the DrawImage arguments are read, so the image is drawn over
        /// the box as already collapsed by that render.
        /// </summary>
        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            using (Bitmap image = GetRenderImage())
                g.DrawImage(image, (X + dx) * zoom, (Y + dy) * zoom, (X1 - X) * zoom, (Y1 - Y) * zoom);
        }

        /// <summary>
        /// Pushes the box into the property, forces the orientation and thickness, renders with
        /// SetBoxLine and converts the bytes to a bitmap the size of the collapsed box. The
        /// adjusted property is stored back afterwards.
        /// </summary>
        private Bitmap GetRenderImage()
        {
            int length;
            IntPtr pt = Marshal.AllocHGlobal(320 * 240);
            Bitmap bitmap;
            PropertyBoxLine pbl = (PropertyBoxLine)m_property;
            pbl.Left = X;
            pbl.Top = Y;
            pbl.Width = Math.Abs(X1 - X);
            pbl.Height = Math.Abs(Y1 - Y);

            // The orientation is chosen from the box on every render, overriding the stored Type.
            // A 200 by 40 box with Border 3 becomes horizontal with Y1 = Y + 3. A square box
            // counts as vertical because the test is strictly greater.
            if (pbl.Width > pbl.Height)
            {

                IsHLine = true;
                IsVLine = false;
                pbl.Type = 0;
                Y1 = Y + pbl.Border;
                pbl.Height = pbl.Border;
            }
            else
            {
                IsHLine = false;
                IsVLine = true;
                pbl.Type = 1;
                X1 = X + pbl.Border;
                pbl.Width = pbl.Border;
            }
            // The returned count is clamped to the 76,800-byte buffer, so the copy stays inside it
            // and is never negative.
            length = Math.Max(0, Math.Min(SetBoxLine(ref pbl, pt), 320 * 240));
            Byte[] b = new Byte[length];
            Marshal.Copy(pt, b, 0, length);
            Marshal.FreeHGlobal(pt);
            CommonFunc.ConvertByteArrayToBitmap(ref b, out bitmap, pbl.Width, pbl.Height);
            m_property = pbl;
            return bitmap;
        }
    }
}
