/*
 * Represents an image field on the label, holding a PropertyImage as its property data. On every
 * draw the element passes that data to the native SetImage render call, turns the returned bytes
 * into a bitmap and paints it scaled by the zoom. Rendering also resizes the element, because its
 * right and bottom edges are recomputed from the width and height that the render leaves in the
 * property. Copy and Select produce a separate element for undo, while CopyFrom adopts another
 * element's property data.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using static ZaldetorPrtRender.PrtRenderLib; // ZaldetorPrtRender.dll: managed stand-in in stubs/ZaldetorPrtRender
using System.IO;

namespace CL_Works_Pro_LabelEditor
{
    public class CPRImage : CL_Works_Pro_LabelEditor.Ele
    {
        private Object m_property = null;


        /// <summary>
        /// Besides the bounds, the property's Left, Top, Width and Height are overwritten from the
        /// given corners. For example, (10,20)-(110,70) gives a width of 100 and a height of 50.
        /// </summary>
        public CPRImage(int x, int y, int x1, int y1, PropertyImage propertyImage)
        {

            this.X = x;
            this.Y = y;
            this.X1 = x1;
            this.Y1 = y1;
            Selected = true;
            endMoveRedim();
            this.fieldType = Define.FieldType.Image;

            propertyImage.Left = x;
            propertyImage.Top = y;
            propertyImage.Width = x1 - x;
            propertyImage.Height = y1 - y;

            m_property = (Object)propertyImage;
        }

        override public Object GetPropertyData()
        {
            return m_property;
        }

        override public void SetPropertyData(Object property)
        {
            m_property = property;
        }


        /// <summary>
        /// Builds a new PropertyImage field by field, so the copy holds its own property data. Its
        /// bounds come from this element's current X..Y1, which the new constructor writes back
        /// into Left, Top, Width and Height.
        /// </summary>
        public override Ele Copy(bool blPressKey = false, bool blClickButtonOfToolBar = false)
        {
            PropertyImage propertyImage = new PropertyImage();

            propertyImage = (PropertyImage)GetPropertyData();
            PropertyImage newPropertyImage = new PropertyImage();

            newPropertyImage.CmpPath = propertyImage.CmpPath;
            newPropertyImage.Height = propertyImage.Height;
            newPropertyImage.ID = propertyImage.ID;
            newPropertyImage.Left = propertyImage.Left;
            newPropertyImage.MagnitudeX = propertyImage.MagnitudeX;
            newPropertyImage.MagnitudeY = propertyImage.MagnitudeY;
            newPropertyImage.Opaque = propertyImage.Opaque;
            newPropertyImage.Rotation = propertyImage.Rotation;
            newPropertyImage.Top = propertyImage.Top;
            newPropertyImage.Width = propertyImage.Width;

          

            CPRImage newCPRImage = new CPRImage(X, Y, X1, Y1, newPropertyImage);
            

            return newCPRImage;
        }

        /// <summary>
        /// Unlike Copy, this takes over the property data returned by ele as it is, after
        /// copyStdProp has copied the standard fields.
        /// </summary>
        public override void CopyFrom(Ele ele)
        {
            Object objProperty = ele.GetPropertyData();
            copyStdProp(ele, this);
            this.SetPropertyData(objProperty);
        }

        /// <summary>
        /// Keeps a copy of the state at selection time in undoEle.
        /// </summary>
        public override void Select()
        {
            undoEle = Copy();
        }

        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            // GetRenderImage runs before the size is computed, so
            // X1/Y1 already hold the rendered size.
            using (Bitmap bmpRender = GetRenderImage())
            {
                g.DrawImage(bmpRender, (X + dx) * zoom, (Y + dy) * zoom, (X1 - X) * zoom, (Y1 - Y) * zoom);
            }
        }

        /// <summary>
        /// Runs on every Draw. The cache file path is rebuilt each time from the temp folder and
        /// the image ID, and the unmanaged buffer is freed before returning.
        /// </summary>
        private Bitmap GetRenderImage()
        {
            Bitmap bmpImage;
            IntPtr intPtr = Marshal.AllocHGlobal(256000);
            PropertyImage propertyImage = (PropertyImage)m_property;

            propertyImage.Left = X;
            propertyImage.Top = Y;
            propertyImage.CmpPath = string.Format("{0}\\{1}.cmp", Path.GetTempPath(), propertyImage.ID);
            
            // SetImage receives the property by ref and may change it. Its return value is clamped
            // to 0..256000, so the copy below never reads past the buffer or gets a negative
            // length.
            int int32 = Math.Max(0, Math.Min(SetImage(ref propertyImage, intPtr), 256000));

            // The element's size follows the rendered width and height, not the bounds it had
            // before drawing.
            X1 = X + propertyImage.Width;
            Y1 = Y + propertyImage.Height;     

            Byte[] bytArray = new Byte[int32];
            Marshal.Copy(intPtr, bytArray, 0, int32);

            CommonFunc.ConvertByteArrayToBitmap(ref bytArray, out bmpImage, propertyImage.Width, propertyImage.Height);

            // Stores the property as changed by SetImage, so later draws and copies see it.
            m_property = propertyImage;
            Marshal.FreeHGlobal(intPtr);

            Array.Clear(bytArray, 0, bytArray.Length);
            bytArray = null;

            return bmpImage;
        }
    }
}
