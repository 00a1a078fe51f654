/*
 * Represents a text field on the label: it keeps PropertyString settings beside the element box
 * and renders them through SetString on every Draw. Geometry and rotation follow the same scheme
 * as the barcode element. Rotation 1 or 3 sets IsRotation, the drawn size is derived from the
 * origin box, and the property receives that size swapped. Unlike the barcode render, width and
 * height are both pushed into the property before rendering, and the box is not resized
 * afterwards.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using static ZaldetorPrtRender.PrtRenderLib; // ZaldetorPrtRender.dll: managed stand-in in stubs/ZaldetorPrtRender

namespace CL_Works_Pro_LabelEditor
{
    public class CPRString : Ele
    {
        /// <summary>
        /// Holds a PropertyString; every reader casts it back, so another type throws
        /// InvalidCastException.
        /// </summary>
        private object m_property;


        /// <summary>
        /// endMoveRedim runs before IsRotation is set, so it only snapshots the start coordinates.
        /// The origin box is the box as passed, and the property's position and size are
        /// overwritten with it.
        /// </summary>
        public CPRString(int x, int y, int x1, int y1, PropertyString propertyString)
        { 
            // 크기조정 최소 크기
            if (x1 - x < 5)
            {
                // A box under 5 in either direction falls back to 100 wide or 35 high. A click at
                // (10,10) with no drag gives (10,10)-(110,45).
                x1 = x + 100;
            }
            if (y1 - y < 5)
            {
                y1 = y + 35;
            }

            X = x;
            Y = y;
            X1 = x1;
            Y1 = y1;
            Selected = true;
            endMoveRedim();
            fieldType = Define.FieldType.String;

            if (propertyString.Rotation == 1 || propertyString.Rotation == 3)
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
            propertyString.Left = x;
            propertyString.Top = y;
            propertyString.Width = x1 - x;
            propertyString.Height = y1 - y;
            m_property = propertyString;
        }
        public override object GetPropertyData()
        {
            return m_property;
        }
        /// <summary>
        /// Replaces the settings and derives IsRotation from their Rotation again, so the next Draw
        /// and hit test follow the new value.
        /// </summary>
        public override void SetPropertyData(object property)
        {
            m_property = property;
            int rotation = ((PropertyString)property).Rotation;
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
        /// Copies each field into a new PropertyString, then builds the element through the
        /// constructor. That overwrites Left, Top, Width and Height with the current box and resets
        /// the copy's origin box to it. Origin and start values from this element reach another
        /// element only through CopyFrom.
        /// </summary>
        public override Ele Copy(bool blPressKey = false, bool blClickButtonOfToolBar = false)
        {
            PropertyString propertyString = new PropertyString();
            PropertyString prop = (PropertyString)GetPropertyData();
            propertyString.AlignHorizontal = prop.AlignHorizontal;
            propertyString.AlignVertical = prop.AlignVertical;
            propertyString.AutoShrink = prop.AutoShrink;
            propertyString.Bold = prop.Bold;
            propertyString.DoubleFontID = prop.DoubleFontID;
            propertyString.DoubleStrikeout = prop.DoubleStrikeout;
            propertyString.FieldType = prop.FieldType;
            propertyString.FixedWidth = prop.FixedWidth;
            propertyString.FontTable = prop.FontTable;
            propertyString.Height = prop.Height;
            propertyString.Interspacing = prop.Interspacing;
            propertyString.Italic = prop.Italic;
            propertyString.Left = prop.Left;
            propertyString.LineSpacing = prop.LineSpacing;
            propertyString.MagnitudeX = prop.MagnitudeX;
            propertyString.MagnitudeY = prop.MagnitudeY;
            propertyString.MirrorX = prop.MirrorX;
            propertyString.NoType = prop.NoType;
            propertyString.Opaque = prop.Opaque;
            propertyString.Outline = prop.Outline;
            propertyString.Reverse = prop.Reverse;
            propertyString.Rotation = prop.Rotation;
            propertyString.Shadow = prop.Shadow;
            propertyString.SingleFontID = prop.SingleFontID;
            propertyString.Strikeout = prop.Strikeout;
            propertyString.Text = prop.Text;
            propertyString.TextRotation = prop.TextRotation;
            propertyString.Top = prop.Top;
            propertyString.UnderLine = prop.UnderLine;
            propertyString.Width = prop.Width;
            propertyString.Wordwrap = prop.Wordwrap;
     
            CPRString strElemenet = new CPRString(X, Y, X1, Y1, propertyString);

            return strElemenet;
        }
        /// <summary>
        /// copyStdProp brings across all three boxes, including the origin and start values the
        /// constructor would not. SetPropertyData then installs the object returned by the source's
        /// GetPropertyData, without making a copy here, and resets IsRotation.
        /// </summary>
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
        /// Renders on every call, which rewrites m_property. Unrotated, the image fills the box.
        /// Rotated, it takes the size derived from the origin box: origin (0,0)-(100,35) unchanged
        /// draws 35 wide and 100 high.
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
                g.DrawImage(image, (X + dx) * zoom, (Y + dy) * zoom, (originX - X + (X1 - originX1) + (originY1 - originY)) * zoom, (originY - Y + (Y1 - originY1) + (originX1 - originX)) * zoom);
            }
        }

        /// <summary>
        /// Writes position and size into the property, renders with SetString, copies out the
        /// clamped byte count and converts it to a width by height bitmap. The buffer is freed
        /// after the conversion, and the property is stored back.
        /// </summary>
        private Bitmap GetRenderImage()
        {
            int length;
            int width = 0;
            int height = 0;
            // The native call fills this 76,800-byte buffer and returns the number of bytes it
            // wrote, which the copy below reads, no more than the buffer holds.
            IntPtr pt = Marshal.AllocHGlobal(320 * 240);
            Bitmap bitmap;
            PropertyString ps = (PropertyString)m_property;
            ps.Left = X;
            ps.Top = Y;
            // Rotated: width and height are the drawn size, and the property receives them
            // swapped. A drawn size of 35 by 100 gives the property Width 100 and Height 35.
            if (ps.Rotation == 1 || ps.Rotation == 3)
            {
                width = originX - X + (X1 - originX1) + (originY1 - originY);
                height = originY - Y + (Y1 - originY1) + (originX1 - originX);
                ps.Width = height;
                ps.Height = width;
            }
            else
            {
                // Unrotated: the property and the bitmap both take the current box size.
                ps.Width = X1 - X;
                ps.Height = Y1 - Y;
                width = ps.Width;
                height = ps.Height;
            }
            // The clamp keeps the copy within the 76,800 bytes and never negative.
            length = Math.Max(0, Math.Min(SetString(ref ps, pt), 320 * 240));
            Byte[] b = new Byte[length];
            Marshal.Copy(pt, b, 0, length);

            CommonFunc.ConvertByteArrayToBitmap(ref b, out bitmap, width, height);
            Marshal.FreeHGlobal(pt);

            m_property = ps;

            return bitmap;
        }

    }
}
