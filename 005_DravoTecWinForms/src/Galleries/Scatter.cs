using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
    public sealed class Scatter : IGalleryType
    {
        void IGalleryType.Reset()
        {
        }

        /// <summary>
        /// One series per point, whatever gallery is.
        /// </summary>
        int IGalleryType.GetNumSeries(int gallery)
        {
            return 1;
        }

        GalleryProp IGalleryType.GetProperties(int gallery)
        {
            return GalleryProp.Horz | GalleryProp.Marker | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis;
        }

        object IGalleryType.GetAttr(int gallery, GalleryAttribute attr, object arg, PaintMarkBase paintMark)
        {
            GalleryAttribute galleryAttribute = attr;
            // Only Highlight gets a value, borrowed from the line chart's gallery attribute; every
            // other attribute yields null.
            if (galleryAttribute == GalleryAttribute.Highlight)
            {
                return Chart.SelectPointAttributes(Gallery.Lines, arg);
            }
            return null;
        }

        void IGalleryType.Paint(int gallery, PaintMarkBase paintMark, out int nextSeries, out int nextPoint)
        {
            // The marker is drawn only when painting is on and no clip flag is set; nextSeries and
            // nextPoint are assigned either way.
            if (paintMark.m_bPaint && paintMark.m_clippedFlags == 0)
            {
                paintMark.DrawMarker(paintMark.m_p3DMarker.x, paintMark.m_p3DMarker.y, paintMark.m_p3DMarker.z);
            }
            // nextSeries 0 and nextPoint 1 advance one point at a time.
            nextSeries = 0;
            nextPoint = 1;
        }

        public override string ToString()
        {
            return "Scatter";
        }
    }
}
