/*
 * Places a box-line element on the canvas. It keeps a PropertyBoxLine record that a native library
 * renders into a bitmap on every draw. Here the bounds drive the rendering: before each call the
 * record gets the element's current position and size, and the result is stretched to that box.
 * Copy builds an independent element from a duplicate of the record, and Select keeps such a copy
 * in undoEle.
 */
using System;
using System.Runtime.InteropServices;

namespace Cl5kJr
{
    public class CPRRect : Ele
    {
        /// <summary>
        /// Its return value is used as the number of pixel bytes written to pt.
        /// </summary>
        [DllImport("ZaldetorPrtRender.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetBoxLine(ref PropertyBoxLine propertyBoxLine, IntPtr pt);

        Object m_property;
        public CPRRect(int x, int y, int x1, int y1, PropertyBoxLine propertyBoxLine)
            : base()
        {
            // Each side must be at least 30 units, so (0,0)-(10,50) becomes (0,0)-(30,50) before
            // anything is stored.
            if ((x1 - x) < 30) { x1 = x + 30; }
            if ((y1 - y) < 30) { y1 = y + 30; }

            X = x;
            Y = y;
            X1 = x1;
            Y1 = y1;
            this.Selected = true;
            this.endMoveRedim();
            this.fieldType = Define.FieldType.Rect;

            propertyBoxLine.Left = x;
            propertyBoxLine.Top = y;
            propertyBoxLine.Width = (x1 - x);
            propertyBoxLine.Height = (y1 - y);

            m_property = propertyBoxLine;
        }

        public override object GetPropertyData()
        {
            return this.m_property;
        }

        public override void SetPropertyData(object property)
        {
            this.m_property = property;
        }

        public override Ele Copy()
        {
            PropertyBoxLine property;
            property = new PropertyBoxLine();

            PropertyBoxLine old = (PropertyBoxLine)this.GetPropertyData();

            property.Border = old.Border;
            property.Color = old.Color;
            property.Height = old.Height;
            property.Left = old.Left;
            property.Opaque = old.Opaque;
            property.Top = old.Top;
            property.Type = old.Type;
            property.Width = old.Width;

            // The constructor applies the 30-unit minimum and the corners again to the copied
            // record.
            CPRRect CPRRect = new CPRRect(this.X, this.Y, this.X1, this.Y1, property);
            return CPRRect;
        }

        public override void CopyFrom(Ele ele)
        {
            // Reads the other element's record before the shared fields are copied, then stores
            // that same record object as its own.
            Object oldProperty = ele.GetPropertyData();
            copyStdProp(ele, this);
            this.SetPropertyData(oldProperty);
        }

        public override void Select()
        {
            undoEle = Copy();
        }

        public override void Draw(System.Drawing.Graphics g, int dx, int dy, float zoom)
        {
            using (System.Drawing.Bitmap image = GetRenderImage())
                g.DrawImage(image, (this.X + dx) * zoom, (this.Y + dy) * zoom,
                           (this.X1 - this.X) * zoom, (this.Y1 - this.Y) * zoom);
        }

        System.Drawing.Bitmap GetRenderImage()
        {
            int image_size;
            // A fixed 76800-byte unmanaged buffer receives the native output.
            IntPtr temparray = Marshal.AllocHGlobal(76800);
            System.Drawing.Bitmap image;

            PropertyBoxLine property = (PropertyBoxLine)this.m_property;
            property.Left = this.X;
            property.Top = this.Y;
            // Size comes from the bounds, so a resized element renders at its new size.
            property.Width = (this.X1 - this.X);
            property.Height = (this.Y1 - this.Y);

            image_size = SetBoxLine(ref property, temparray);
            byte[] mybyte = new byte[image_size];

            Marshal.Copy(temparray, mybyte, 0, image_size);
            // Freed as soon as the bytes are copied, before the bitmap conversion.
            Marshal.FreeHGlobal(temparray);

            CommonFunc.ConvertByteArrayToBitmap(ref mybyte, out image, property.Width, property.Height);
            // Writing the record back keeps the updated position and size even when
            // PropertyBoxLine is a value type.
            this.m_property = (PropertyBoxLine)property;
            return image;
        }
    }
}
