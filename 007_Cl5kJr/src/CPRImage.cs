/*
 * Places a bitmap element on the editing canvas. It keeps a PropertyImage record, has a native
 * library render that record into unmanaged memory, and draws the resulting bitmap scaled and
 * offset. Copy builds an independent element from a field-by-field duplicate of the record, and
 * Select keeps such a copy in undoEle. Each render also resets X1 and Y1 from the size the native
 * call leaves in the record, so the bounds follow the rendered image rather than the rectangle the
 * element was created with.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Cl5kJr
{
    public class CPRImage : Ele
    {
        /// <summary>
        /// Its return value is used as the number of pixel bytes written to pt.
        /// </summary>
        [DllImport("ZaldetorPrtRender.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImage(ref PropertyImage propertyImage, IntPtr pt);

        /// <summary>
        /// Held as object so the base class can read and replace it through GetPropertyData and
        /// SetPropertyData.
        /// </summary>
        Object m_property;
        public CPRImage(int x, int y, int x1, int y1, PropertyImage propertyImage)
            : base()
        {
            X = x;
            Y = y;
            X1 = x1;
            Y1 = y1;
            this.Selected = true;
            this.endMoveRedim();
            this.fieldType = Define.FieldType.Image;

            // The record starts from the given corners; for example, (10,20)-(110,70) gives Width
            // 100 and Height 50.
            propertyImage.Left = x;
            propertyImage.Top = y;
            propertyImage.Width = (x1 - x);
            propertyImage.Height = (y1 - y);
            this.m_property = propertyImage;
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
            PropertyImage property;
            property = new PropertyImage();

            PropertyImage old = (PropertyImage)this.GetPropertyData();

            property.CmpPath = old.CmpPath;
            property.Height = old.Height;
            property.ID = old.ID;
            property.Left = old.Left;
            property.MagnitudeX = old.MagnitudeX;
            property.MagnitudeY = old.MagnitudeY;
            property.Opaque = old.Opaque;
            property.Rotation = old.Rotation;
            property.Top = old.Top;
            property.Width = old.Width;

            // The constructor sets Left, Top, Width and Height again from the current corners,
            // over the copied values.
            CPRImage CPRImage = new CPRImage(this.X, this.Y, this.X1, this.Y1, property);
            return CPRImage;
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
            // GetRenderImage is evaluated before the size arguments are read, so they use the
            // bounds it has just updated; position and size are both scaled by zoom, e.g. X 10, dx
            // 5, zoom 2 draws at 30.
            using (System.Drawing.Bitmap image = GetRenderImage())
                g.DrawImage(image, (this.X + dx) * zoom, (this.Y + dy) * zoom,
                           (this.X1 - this.X) * zoom, (this.Y1 - this.Y) * zoom);
        }

        System.Drawing.Bitmap GetRenderImage()
        {
            int image_size;
            // A fixed 76800-byte unmanaged buffer receives the native output, and it is freed once
            // the bytes are copied out.
            IntPtr temparray = Marshal.AllocHGlobal(76800);
            System.Drawing.Bitmap image;

            PropertyImage property = (PropertyImage)this.m_property;
            property.Left = this.X;
            property.Top = this.Y;
            // The renderer is pointed at a .cmp file in the temp folder named after the record's
            // ID.
            property.CmpPath = string.Format("{0}\\{1}.cmp", Path.GetTempPath(), property.ID);

            image_size = SetImage(ref property, temparray);
            // The native call can change Width and Height, so the bounds are resized to the
            // rendered image.
            this.X1 = this.X + property.Width;
            this.Y1 = this.Y + property.Height;

            byte[] mybyte = new byte[image_size];

            Marshal.Copy(temparray, mybyte, 0, image_size);

            CommonFunc.ConvertByteArrayToBitmap(ref mybyte, out image, property.Width, property.Height);
            Marshal.FreeHGlobal(temparray);
            // Writing the record back keeps the changes even when PropertyImage is a value type.
            this.m_property = (PropertyImage)property;
            return image;
        }
    }
}
