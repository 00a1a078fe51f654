/*
 * Wraps a barcode field on the label as an element with a box and a PropertyBarcode. Each Draw
 * renders the field again: the box is written into the property, SetBarcode fills an unmanaged
 * buffer, and the returned bytes become a Bitmap that is stretched over the box. That render also
 * stores the property back and can reset the right edge. Rotation values 1 and 3 switch the
 * element to the rotated geometry that Ele keeps in the origin box. Copy builds an independent
 * element used as an undo snapshot, and CopyFrom restores one from another element.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using static ZaldetorPrtRender.PrtRenderLib; // ZaldetorPrtRender.dll: managed stand-in in stubs/ZaldetorPrtRender

namespace CL_Works_Pro_LabelEditor
{
    public class CPRBarcode : Ele
    {
        /// <summary>
        /// Holds a PropertyBarcode. It is typed as object to match the Ele property methods, so
        /// every reader casts it back and any other type throws InvalidCastException.
        /// </summary>
        private object m_property;


        /// <summary>
        /// Enforces a minimum box, then places the element as selected. endMoveRedim runs before
        /// IsRotation is set, so here it only snapshots the start coordinates. The origin box is
        /// then set to the box as passed, and the property's Left, Top, Width and Height are
        /// overwritten with it.
        /// </summary>
        public CPRBarcode(int x, int y, int x1, int y1, PropertyBarcode propertyBarcode)
        {
            // 크기조정 최소 크기
            if (x1 - x < 100)
            {
                // A box narrower than 100 grows to exactly 100 wide: x=10 and x1=50 give x1=110.
                x1 = x + 100;
            }
            if (y1 - y < 40)
            {
                y1 = y + 100;
            }

            X = x;
            Y = y;
            X1 = x1;
            Y1 = y1;
            Selected = true;
            endMoveRedim();
            fieldType = Define.FieldType.Barcode;

            // Rotation 1 and 3 are the two values handled as turned on their side; any other value
            // draws and hit-tests unrotated.
            if (propertyBarcode.Rotation == 1 || propertyBarcode.Rotation == 3)
            {
                IsRotation = true;
            }
            else
            {
                IsRotation = false;
            }

            originX = x;
            originX1 = x1;
            originY = y;
            originY1 = y1;
            propertyBarcode.Left = x;
            propertyBarcode.Top = y;
            propertyBarcode.Width = x1 - x;
            propertyBarcode.Height = y1 - y;
            m_property = propertyBarcode;
        }
        public override object GetPropertyData()
        {
            return m_property;
        }
        /// <summary>
        /// Replaces the settings and derives IsRotation from them again, so a rotation change made
        /// through a new property object affects the next Draw and hit test.
        /// </summary>
        public override void SetPropertyData(object property)
        {
            m_property = property;
            int rotation = ((PropertyBarcode)property).Rotation;
            if (rotation == 1 || rotation == 3)
            {
                IsRotation = true;
            }
            else
            {
                IsRotation = false;
            }
        }
        /// <summary>
        /// Copies each property field into a new PropertyBarcode, then builds a fresh element from
        /// the current box. The constructor reapplies the minimum size, overwrites the copied Left,
        /// Top, Width and Height with that box, marks the copy Selected and sets its origin box to
        /// the current box. This element's origin and start values are therefore not carried over;
        /// CopyFrom transfers them with copyStdProp.
        /// </summary>
        public override Ele Copy(bool blPressKey = false, bool blClickButtonOfToolBar = false)
        {
            PropertyBarcode propertyBarcode = new PropertyBarcode();
            PropertyBarcode prop = (PropertyBarcode)GetPropertyData();
            propertyBarcode.AlignHorizontal = prop.AlignHorizontal;
            propertyBarcode.AlignVertical = prop.AlignVertical;
            propertyBarcode.AutoShrink = prop.AutoShrink;
            propertyBarcode.BarGuard = prop.BarGuard;
            propertyBarcode.BarHeight = prop.BarHeight;
            propertyBarcode.BarSafetyLine = prop.BarSafetyLine;
            propertyBarcode.BarType = prop.BarType;
            propertyBarcode.BarWidth = prop.BarWidth;
            propertyBarcode.ChecksumType = prop.ChecksumType;
            propertyBarcode.DoubleFontID = prop.DoubleFontID;
            propertyBarcode.FieldType = prop.FieldType;
            propertyBarcode.FixedWidth = prop.FixedWidth;
            propertyBarcode.FullHeight = prop.FullHeight;
            propertyBarcode.Height = prop.Height;
            propertyBarcode.HRIChecksum = prop.HRIChecksum;
            propertyBarcode.HRIPosition = prop.HRIPosition;
            propertyBarcode.HRIPrint = prop.HRIPrint;
            propertyBarcode.HRIStartStop = prop.HRIStartStop;
            propertyBarcode.Interspacing = prop.Interspacing;
            propertyBarcode.Left = prop.Left;
            propertyBarcode.LineSpacing = prop.LineSpacing;
            propertyBarcode.MagnitudeX = prop.MagnitudeX;
            propertyBarcode.MagnitudeY = prop.MagnitudeY;
            propertyBarcode.MirrorX = prop.MirrorX;
            propertyBarcode.Opaque = prop.Opaque;
            propertyBarcode.Rotation = prop.Rotation;
            propertyBarcode.SampleNumber = prop.SampleNumber;
            propertyBarcode.SingleFontID = prop.SingleFontID;
            propertyBarcode.TextHeight = prop.TextHeight;
            propertyBarcode.TextRotation = prop.TextRotation;
            propertyBarcode.Top = prop.Top;
            propertyBarcode.UseOcr = prop.UseOcr;
            propertyBarcode.Width = prop.Width;
     
            CPRBarcode strElemenet = new CPRBarcode(X, Y, X1, Y1, propertyBarcode);

            return strElemenet;
        }
        public override void CopyFrom(Ele ele)
        {
            object property = ele.GetPropertyData();
            copyStdProp(ele, this);
            this.SetPropertyData(property);
        }
        /// <summary>
        /// Takes a snapshot at selection time; Shapes.storeDo uses it as the before state of the
        /// next update entry.
        /// </summary>
        public override void Select()
        {
            undoEle = Copy();
        }
        /// <summary>
        /// Renders on every call, and that render rewrites m_property and can move X1, so drawing
        /// changes the geometry. The bitmap is disposed once drawn. Unrotated, the image fills the
        /// current box. Rotated, it gets the swapped size derived from the origin box: origin
        /// (0,0)-(200,80) with no resize draws 80 wide and 200 high, and dragging the right edge 10
        /// further draws 90 by 200.
        /// </summary>
        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            using (Bitmap image = GetRenderImage())
            if (!IsRotation)
            {
                g.DrawImage(image, (X + dx) * zoom, (Y + dy) * zoom, (X1 - X) * zoom, (Y1 - Y) * zoom);
            }
            else
            {
                g.DrawImage(image, (X + dx) * zoom, (Y + dy) * zoom, (originX - X + (X1 - originX1) + (originY1 - originY)) * zoom, (originY - Y + (Y1 - originY1) + (originX1 - originX)) *zoom);
            }
        }

        /// <summary>
        /// Pushes the current position and size into the property and calls SetBarcode with the
        /// buffer. It then copies out the returned byte count and converts it to a width by height
        /// bitmap, and stores the updated property back. The buffer is freed right after the byte
        /// copy.
        /// </summary>
        private Bitmap GetRenderImage()
        {
            int length;
            int width = 0;
            int height = 0;

            // Unmanaged memory of 320 * 240 = 76,800 bytes; it must be released with FreeHGlobal,
            // which happens after the copy below.
            IntPtr pt = Marshal.AllocHGlobal(320 * 240);
            Bitmap bitmap;
            PropertyBarcode pb = (PropertyBarcode)m_property;
            pb.Left = X;
            pb.Top = Y;

            // Rotated: width and height are the drawn size from the origin box, and the property
            // receives them swapped. With the 80 by 200 drawn example above, the property gets
            // Width 200 and Height 80.
            if (pb.Rotation == 1 || pb.Rotation == 3)
            {
                width = originX - X + (X1 - originX1) + (originY1 - originY);
                height = originY - Y + (Y1 - originY1) + (originX1 - originX);
                pb.Width = height;
                pb.Height = width;
            }
            else
            {
                // Unrotated, only the height is pushed; the width is left for SetBarcode and read
                // back after the call.
                pb.Height = Y1 - Y;
                height = pb.Height;
            }

            pb.FullHeight = pb.Height;
            // A non-positive BarHeight is filled in from the full height minus the text height,
            // halved for BarType 12 and below. FullHeight 100 and TextHeight 20 give 80 for
            // BarType 13 and 40 for BarType 5. Because pb is stored back, the value persists for
            // later renders.
            if (pb.BarHeight <= 0)
            {
                if (pb.BarType > 12)
                {
                    pb.BarHeight = pb.FullHeight - pb.TextHeight;
                }
                else
                {
                    pb.BarHeight = (pb.FullHeight - pb.TextHeight) / 2;
                }
            }
            // The returned count is clamped to 0..76,800, so the copy below never reads past the
            // buffer or gets a negative length.
            length = Math.Max(0, Math.Min(SetBarcode(ref pb, pt), 320 * 240));
            // Unrotated, the element's width follows pb.Width as it stands after SetBarcode. X1 is
            // reset on every render, so a width set by dragging lasts only until the next Draw.
            if (!(pb.Rotation == 1 || pb.Rotation == 3))
            {
                width = pb.Width;
                X1 = X + pb.Width;
            }
            else
            {
                // A rotated element with zero width takes pb.Width as its bitmap height and widens
                // X1 to match. originX1 and startX1 are updated too, so the next redim and
                // endMoveRedim start from the new edge.
                if (X1 == X)
                {
                    height = pb.Width;
                    X1 = X + pb.Width;
                    originX1 = X1;
                    startX1 = X1;
                }
            }
            Byte[] b = new Byte[length];
            Marshal.Copy(pt, b, 0, length);
            Marshal.FreeHGlobal(pt);
            CommonFunc.ConvertByteArrayToBitmap(ref b, out bitmap, width, height);

            // Stores back the property as modified here and by SetBarcode, so GetPropertyData and
            // Copy see the rendered values.
            m_property = pb;

            return bitmap;
        }

    }
}
