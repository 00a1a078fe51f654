using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
    public sealed class Scatter : IGalleryType
    {
        void IGalleryType.Reset()
        {
        }

        /// <summary>
        /// One series per point, whatever iSeries is.
        /// </summary>
        int IGalleryType.GetNumSeries(int iSeries)
        {
            return 1;
        }

        GalleryProp IGalleryType.GetProperties(int iSeries)
        {
            return GalleryProp.Horz | GalleryProp.Marker | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis;
        }

        object IGalleryType.GetAttr(int iSeries, GalleryAttribute attribute, object value, PaintMarkBase paintMark)
        {
            GalleryAttribute galleryAttribute = attribute;
            // Only Highlight gets a value, borrowed from the line chart's gallery attribute; every
            // other attribute yields null.
            if (galleryAttribute == GalleryAttribute.Highlight)
            {
                return Chart.SelectPointAttributes(Gallery.Lines, value);
            }
            return null;
        }

        void IGalleryType.Paint(int iSeries, PaintMarkBase paintMark, out int skip, out int step)
        {
            // The marker is drawn only when painting is on and no clip flag is set; skip and step
            // are assigned either way.
            if (paintMark.m_bPaint && paintMark.m_clippedFlags == 0)
            {
                paintMark.DrawMarker(paintMark.m_p3DMarker.x, paintMark.m_p3DMarker.y, paintMark.m_p3DMarker.z);
            }
            // Skip 0 and step 1 advance one point at a time.
            skip = 0;
            step = 1;
        }

        public override string ToString()
        {
            return "Scatter";
        }
    }
}
