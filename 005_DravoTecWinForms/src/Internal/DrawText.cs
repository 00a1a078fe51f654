/*
 * Draws strings through IGraphicsEx with a shared StringFormat, brush and rotation angle, either
 * as plain text or, when the RichText style is set, as markup split into fragments by the nested
 * RichTextLayout. The public DrawString overloads temporarily change the brush or alignments, hand
 * off to the point or rectangle drawing paths, and restore the previous values afterwards. Rich
 * text goes through SetMarkup, which builds the layout into _trd; the rich drawing paths and
 * GetTextBounds release and clear it after use. CalculateRectangle places a measured box around an
 * anchor point from the format's alignments, and GetTextBounds turns that box's corners by the
 * same angle.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Xml;

namespace DravoTec.WinForms.Internal
{
    public class DrawText : IDisposable
    {
        /// <summary>
        /// Copies angle, rotation mode and rich-text flag from reference; the format is cloned so
        /// later alignment or trimming changes on either instance stay separate, and a new brush of
        /// clr is created instead of sharing the reference's brush. The reference's cached layout
        /// is not carried over.
        /// </summary>
        public DrawText(DrawText reference, Color clr)
        {
            _angle = reference._angle;
            _rotateAroundCenter = reference._rotateAroundCenter;
            _format = (StringFormat)reference._format.Clone();
            _br = new SolidBrush(clr);
            _canUseRichText = reference._canUseRichText;
        }

        /// <summary>
        /// The angle argument is divided by ten and negated, so 450 gives an _angle of -45, the
        /// value later passed to DrawStringAngle and Matrix.Rotate; 0 keeps the unrotated drawing
        /// paths.
        /// </summary>
        public DrawText(Color color, StringAlignment alignment, StringAlignment lineAlignment, DrawTextStyles styles, int angle)
        {
            _angle = -angle / 10.0f;
            _canUseRichText = (styles & DrawTextStyles.RichText) != 0;

            // Only Far-aligned, unrotated text with RightAlignBug starts from the typographic
            // format with FitBlackBox, LineLimit and NoClip cleared; every other combination uses
            // a default StringFormat.
            if (alignment == StringAlignment.Far && (styles & DrawTextStyles.RightAlignBug) != 0 && _angle == 0)
            {
                _format = new StringFormat(StringFormat.GenericTypographic);
                _format.FormatFlags &= ~(StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit | StringFormatFlags.NoClip);
            }
            else
            {
                _format = new StringFormat();
            }

            _format.Alignment = alignment;
            _format.Trimming = StringTrimming.None;

            if ((styles & DrawTextStyles.NoClipping) != 0) _format.FormatFlags |= StringFormatFlags.NoClip;
            // Wrapping stays on only when WordBreak is given without SingleLine: WordBreak alone
            // wraps, while WordBreak with SingleLine, or neither flag, sets NoWrap.
            if ((styles & DrawTextStyles.SingleLine) != 0 || (styles & DrawTextStyles.WordBreak) == 0) _format.FormatFlags |= StringFormatFlags.NoWrap;

            _format.LineAlignment = lineAlignment;
            _br = new SolidBrush(color);
        }

        /// <summary>
        /// Defaults to single-line, unrotated text.
        /// </summary>
        public DrawText(Color color, StringAlignment alignment, StringAlignment lineAlignment) : this(color, alignment, lineAlignment, DrawTextStyles.SingleLine)
        {
        }

        public DrawText(Color color, StringAlignment alignment, StringAlignment lineAlignment, DrawTextStyles styles) : this(color, alignment, lineAlignment, styles, 0)
        {
        }

        /// <summary>
        /// rotateCenter makes rotated text in a rectangle turn around the rectangle's centre
        /// instead of going through the angle overload without a centre point.
        /// </summary>
        public DrawText(Color color, StringAlignment alignment, StringAlignment lineAlignment, DrawTextStyles style, int angle, bool rotateCenter) : this(color, alignment, lineAlignment, style, angle)
        {
            _rotateAroundCenter = rotateCenter;
        }

        /// <summary>
        /// Frees the brush and format and releases any fragment fonts still held by a cached
        /// layout.
        /// </summary>
        public void Dispose()
        {
            if (_br != null) _br.Dispose();
            if (_format != null) _format.Dispose();
            if (_trd != null) _trd.Release();
        }

        /// <summary>
        /// An empty clrText draws with the current brush; otherwise a temporary brush replaces _br
        /// for the call, because every inner path reads _br, and it is disposed before the original
        /// brush is put back.
        /// </summary>
        public void DrawString(IGraphicsEx gx, Font font, string s, ref Rectangle r, Color clrText)
        {
            SolidBrush br = null;
            if (!clrText.IsEmpty)
            {
                br = _br;
                _br = new SolidBrush(clrText);
                DrawString(gx, font, s, ref r);
                _br.Dispose();
                _br = br;
            }
            else
            {
                DrawString(gx, font, s, ref r);
            }
        }

        /// <summary>
        /// Line alignment is swapped only for this call and restored afterwards, so the instance
        /// keeps its configured vertical alignment.
        /// </summary>
        public void DrawString(IGraphicsEx gx, Font font, string s, ref Rectangle r, StringAlignment newlineAlignment)
        {
            StringAlignment oldLineAlignment = _format.LineAlignment;
            _format.LineAlignment = newlineAlignment;
            DrawString(gx, font, s, ref r);
            _format.LineAlignment = oldLineAlignment;
        }

        /// <summary>
        /// Same temporary swap for point anchoring, where LineAlignment decides whether pt marks
        /// the top, middle or bottom of the drawn text.
        /// </summary>
        public void DrawString(IGraphicsEx gx, Font font, string s, Point p, StringAlignment newlineAlignment)
        {
            StringAlignment oldLineAlignment = _format.LineAlignment;
            _format.LineAlignment = newlineAlignment;
            DrawString(gx, font, s, p);
            _format.LineAlignment = oldLineAlignment;
        }

        /// <summary>
        /// Markup text is drawn fragment by fragment from a near-aligned box placed by
        /// CalculateRectangle; the format's alignment is restored afterwards.
        /// </summary>
        public void DrawString(IGraphicsEx gx, Font font, string text, Point pt)
        {
            // Plain text, and empty strings even in rich mode, skip layout building and draw in
            // one call with _br.
            if (!_canUseRichText || text.Length <= 0)
            {
                DrawString(gx, font, _br, text, pt);
                return;
            }

            SetMarkup(text, font, gx);

            Rectangle r;
            // The box has the full layout size and is placed relative to pt using the original
            // alignments, before Alignment is forced to Near for the fragments.
            CalculateRectangle(pt, _trd.GetSize(), out r);
            StringAlignment oldAlignment = _format.Alignment;
            _format.Alignment = StringAlignment.Near;

            foreach (RichTextLayout.TextFragment t in _trd)
            {
                // Each fragment gets a box as wide as its measured text and as high as the whole
                // layout; X then advances by that width, so fragments sit side by side, all
                // rotated around pt.
                r.Width = t.width;

                gx.DrawStringAngle(t.text, t.font, t.brush, new RectangleF(r.X, r.Y, r.Width, r.Height), _format, _angle, pt);
                
                r.X += t.width;
            }
            
            _format.Alignment = oldAlignment;

            // The layout is released after each draw, so the next call parses and measures the
            // markup again.
            _trd.Release();
            _trd = null;
        }

        void DrawString(IGraphicsEx gx, Font font, Brush brush, string text, Point pt)
        {
            // Rotated plain text uses the angle overload anchored at pt; unrotated text is placed
            // by the format's alignments relative to pt.
            if (_angle != 0)
                gx.DrawStringAngle(text, font, brush, pt, _format, _angle);
            else
                gx.DrawString(text, font, brush, pt.X, pt.Y, _format);
        }

        public void DrawString(IGraphicsEx gx, Font font, string text, ref Rectangle r)
        {
            if (!_canUseRichText || text.Length <= 0)
            {
                DrawString(gx, font, _br, text, r);
                return;
            }

            SetMarkup(text, font, gx);

            // r2 copies r with the total layout width, then its X is moved so the whole run of
            // fragments keeps the format's horizontal alignment inside r; vertical placement is
            // left to LineAlignment on each full-height box. For Center with r.X 10, r.Right 110
            // and width 40, r2.X is (10 + 110 - 40) / 2 = 40.
            Rectangle r2 = r;
            Size size = _trd.GetSize();

            r2.Width = size.Width;

            StringAlignment alignment = _format.Alignment;

            Point rotationPoint;

            switch (alignment)
            {
                case StringAlignment.Near:
                    break;
                case StringAlignment.Center:
                    r2.X = (r.X + r.Right - r2.Width) / 2;
                    break;
                case StringAlignment.Far:
                    r2.X = r.Right - r2.Width;
                    break;
            }

            // Fragments must be drawn near-aligned at their computed X, otherwise each would be
            // realigned inside its own box; the format's alignment is restored afterwards.
            _format.Alignment = StringAlignment.Near;
            // With rotation around the centre, all fragments share the centre of r, so the string
            // turns as one piece; otherwise each fragment goes through the rectangle helper, which
            // draws it unrotated or rotated without a centre point.
            rotationPoint = Point.Empty;

            if (_angle != 0 && _rotateAroundCenter)
                rotationPoint = new Point((r.X + r.Right) / 2, (r.Y + r.Bottom) / 2);

            foreach (RichTextLayout.TextFragment t in _trd)
            {
                r2.Width = t.width;
                if (rotationPoint.IsEmpty)
                    DrawString(gx, t.font, t.brush, t.text, r2);
                else
                    gx.DrawStringAngle(t.text, t.font, t.brush, r2, _format, _angle, rotationPoint);

                r2.X += t.width;
            }

            _format.Alignment = alignment;

            _trd.Release();
            _trd = null;
        }

        /// <summary>
        /// Picks the drawing call by angle: unrotated text is drawn straight into rect, centre
        /// rotation turns around rect's midpoint, and any other rotation uses the angle overload
        /// without a centre.
        /// </summary>
        void DrawString(IGraphicsEx gx, Font font, Brush brush, string text, Rectangle rect)
        {
            if (_angle == 0)
            {
                gx.DrawString(text, font, brush, rect, _format);
            }
            else if (_rotateAroundCenter)
            {
                Point center = new Point((rect.X + rect.Right) / 2, (rect.Y + rect.Bottom) / 2);
                gx.DrawStringAngle(text, font, brush, rect, _format, _angle, center);
            }
            else
            {
                gx.DrawStringAngle(text, font, brush, rect, _format, _angle);
            }
        }

        /// <summary>
        /// Reuses the cached layout when the markup text is unchanged; a different text first
        /// releases the old layout's fonts, then a new layout is built with the current brush and
        /// font.
        /// </summary>
        void SetMarkup(string text, Font font, IGraphicsEx gx)
        {
            if (_trd != null)
            {
                if (_trd.GetSourceText() == text)
                    return;
                _trd.Release();
            }

            _trd = new RichTextLayout(text, _br, font, gx);
        }

        /// <summary>
        /// Returns null for unrotated text, leaving boundingRectangle as the only result; for
        /// rotated text it returns the four corners of that rectangle turned around pt by _angle.
        /// Rich text is measured from its layout, which is released straight away.
        /// </summary>
        public Point[] GetTextBounds(IGraphicsEx gx, Font font, string text, Point pt, out Rectangle boundingRectangle)
        {
            Size size;

            if (!_canUseRichText)
            {
                size = gx.MeasureString(text, font).ToSize();
            }
            else
            {
                SetMarkup(text, font, gx);
                size = _trd.GetSize();
                _trd.Release();
                _trd = null;
            }

            // Calculate bounding Rectangle
            CalculateRectangle(pt, size, out boundingRectangle);
            if (_angle == 0) return null;


            // Corners of the rectangle in clockwise order
            Point[] points = new[] { new Point(boundingRectangle.Left , boundingRectangle.Top),
                                     new Point(boundingRectangle.Right, boundingRectangle.Top),
                                     new Point(boundingRectangle.Right, boundingRectangle.Bottom),
                                     new Point(boundingRectangle.Left , boundingRectangle.Bottom) 
            };
            Point[] rotatedBounds = points;

            #region Code to rotate the Points which define the bounding Rectangle around "pt"
            // Translate, rotate and translate back compose a rotation around pt; the points are
            // transformed in place, so rotatedBounds and points are the same array.
            var matrix = new Matrix();
            matrix.Translate(pt.X, pt.Y);
            matrix.Rotate(_angle);
            matrix.Translate(-pt.X, -pt.Y);

            matrix.TransformPoints(rotatedBounds);

            matrix.Dispose();
            #endregion
            return rotatedBounds;
        }

        /// <summary>
        /// Places a box of the given size so that pt is its left edge, centre or right edge, and
        /// its top, middle or bottom, according to the format's alignments. Centring rounds half
        /// the extent up: width 41 at pt.X 100 gives X = 100 - 21 = 79.
        /// </summary>
        void CalculateRectangle(Point pt, Size size, out Rectangle rect)
        {
            rect = new Rectangle(0, 0, size.Width, size.Height);

            StringAlignment alignment = _format.Alignment;
            switch (alignment)
            {
                case StringAlignment.Near:
                    rect.X = pt.X;
                    break;
                case StringAlignment.Center:
                    rect.X = pt.X - (size.Width + 1) / 2;
                    break;
                case StringAlignment.Far:
                    rect.X = pt.X - size.Width;
                    break;
            }
            switch (_format.LineAlignment)
            {
                case StringAlignment.Near:
                    rect.Y = pt.Y;
                    break;
                case StringAlignment.Center:
                    rect.Y = pt.Y - (size.Height + 1) / 2;
                    break;
                case StringAlignment.Far:
                    rect.Y = pt.Y - size.Height;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// The getter reads the current brush; the setter swaps in a new SolidBrush only when the
        /// colour differs, and disposes the old one.
        /// </summary>
        public Color Color
        {
            get { return _br.Color; }
            set
            {
                if (_br == null || _br.Color != value)
                {
                    if (_br == null)
                        _br = new SolidBrush(value);
                    else
                    {
                        _br.Dispose();
                        _br = new SolidBrush(value);
                    }
                }
            }
        }

        public StringAlignment Alignment => _format.Alignment;

        public StringAlignment LineAlignment => _format.LineAlignment;

        public StringFormatFlags FormatFlags => _format.FormatFlags;

        /// <summary>
        /// Strips markup by dropping every span from '&lt;' to the next '&gt;'; text between tags,
        /// entities included, is copied unchanged. An unmatched '&lt;' ends the output there, so
        /// "a&lt;b" returns "a".
        /// </summary>
        public static string RichTextToPlainText(string text)
        {
            int len = text.Length;
            var sb = new StringBuilder(len);
            int i = 0;

            while (i < len)
            {
                char c = text[i];
                if (c == '<')
                {
                    int iNext = text.IndexOf('>', i + 1);

                    if (iNext < 0)
                    {
                        break;
                    }

                    i = iNext;
                    i++;

                    continue;
                }

                sb.Append(c);
                i++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Changes the shared format, so the setting applies to every later draw by this instance.
        /// </summary>
        public StringTrimming Trimming
        {
            get { return _format.Trimming; }
            set { _format.Trimming = value; }
        }

        StringFormat _format;
        SolidBrush _br;
        float _angle;
        bool _rotateAroundCenter;
        bool _canUseRichText;
        /// <summary>
        /// Holds the layout built by SetMarkup between parsing and drawing; it is null when no
        /// layout is cached.
        /// </summary>
        RichTextLayout _trd;
        /// <summary>
        /// Layout of the fragments of a rich text string.
        /// </summary>
        class RichTextLayout : IEnumerable
        {
            /// <summary>
            /// One run of text with a single font and brush; width is the measured pixel width used
            /// to advance X during drawing.
            /// </summary>
            public class TextFragment
            {
                public string text;
                public Brush brush;
                public Font font;
                public int width;
            }

            ArrayList _items;
            Size _size;
            string _text;
            Font _baseFont;

            /// <summary>
            /// Wraps the text in a root element so mixed text and tags parse as one XML document,
            /// then walks it with a current font and brush, and a stack saves the previous ones at
            /// each opening tag. Each text or whitespace node becomes a measured fragment; the
            /// total width is the sum of fragment widths and the height is the tallest fragment. An
            /// XmlException stops parsing and keeps the fragments read so far.
            /// </summary>
            public RichTextLayout(string text, Brush brush, Font font, IGraphicsEx gx)
            {
                XmlTextReader r;
                r = new XmlTextReader(new StringReader("<a>" + text + "</a>"));
                try
                {
                    Stack s = new Stack();

                    _baseFont = font;
                    _text = text;
                    _items = new ArrayList();
                    _size = new Size(0, 0);

                    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

                    while (r.Read())
                    {
                        // Whitespace nodes are not skipped, so spaces between tags become
                        // fragments of their own; other nodes advance to content.
                        if (r.NodeType != XmlNodeType.Whitespace && r.NodeType != XmlNodeType.SignificantWhitespace)
                            r.MoveToContent();
                        string name = r.Name.ToLower(culture);
                        // Self-closing tags such as <b/> are skipped, so they push nothing that a
                        // closing tag would later pop.
                        if (name.Length != 0 && r.IsEmptyElement)
                            continue;

                        switch (name)
                        {
                            case "font":
                                if (r.IsStartElement())
                                {
                                    string color = r.GetAttribute("color");

                                    // Brush is pushed before font, so the closing tag pops them in
                                    // reverse order.
                                    s.Push(brush);
                                    s.Push(font);

                                    if (color != null)
                                    {
                                        try
                                        {
                                            brush = new SolidBrush(AdornmentRenderer.ParseColor(color));
                                        }
                                        // Unrecognized colors are silently ignored.
                                        catch (XmlException) { }
                                    }

                                    string face = r.GetAttribute("face");

                                    if (face != null)
                                        // The style of the current font is preserved.
                                        font = new Font(face, font.SizeInPoints, font.Style);
                                }
                                else
                                {
                                    font = (Font)s.Pop();
                                    brush = (Brush)s.Pop();
                                }
                                break;

                            case "b":
                                SetFont(r, s, ref font, FontStyle.Bold);
                                break;

                            case "i":
                                SetFont(r, s, ref font, FontStyle.Italic);
                                break;

                            case "u":
                                SetFont(r, s, ref font, FontStyle.Underline);
                                break;

                            case "s":
                                SetFont(r, s, ref font, FontStyle.Strikeout);
                                break;

                            default:
                                // Text and whitespace nodes have an empty name; any other element,
                                // including the wrapping root, changes nothing.
                                if (name.Length == 0)
                                {
                                    TextFragment fragment = new TextFragment
                                    {
                                        text = r.Value,
                                        font = font,
                                        brush = brush
                                    };
                                    Size tSize = MeasureString(gx.Graphics, fragment.text, font);
                                    fragment.width = tSize.Width;
                                    _items.Add(fragment);
                                    _size.Width += fragment.width;
                                    _size.Height = Math.Max(_size.Height, tSize.Height);
                                }
                                break;
                        }
                    }
                }
                catch (XmlException) { }
                r.Close();
            }

            /// <summary>
            /// Disposes fragment fonts created for face or style tags and leaves the caller's base
            /// font; clearing _items makes a second call do nothing.
            /// </summary>
            public void Release()
            {
                if (_items == null)
                    return;

                foreach (TextFragment f in _items)
                    if (f.font != _baseFont)
                        f.font.Dispose();

                _items = null;
            }

            /// <summary>
            /// An opening tag saves the current font and adds style to it; the matching closing tag
            /// restores the saved font.
            /// </summary>
            static void SetFont(XmlTextReader xml, Stack s, ref Font font, FontStyle style)
            {
                if (xml.IsStartElement())
                {
                    s.Push(font);
                    font = new Font(font, font.Style | style);
                }
                else
                {
                    font = (Font)s.Pop();
                }
            }

            /// <summary>
            /// Measures the exact character range inside a 1000 by 1000 layout, then adds one pixel
            /// and truncates, so a right edge of 37.4 gives width 38; empty text measures as zero
            /// and adds no width.
            /// </summary>
            static Size MeasureString(Graphics g, string text, Font font)
            {
                if (text.Length == 0)
                    return Size.Empty;

                StringFormat format = new StringFormat();
                format.Trimming = StringTrimming.None;
                RectangleF layout = new RectangleF(0, 0, 1000, 1000);
                CharacterRange[] ranges = new[] { new CharacterRange(0, text.Length) };
                format.SetMeasurableCharacterRanges(ranges);
                Region[] regions = g.MeasureCharacterRanges(text, font, layout, format);
                layout = regions[0].GetBounds(g);
                return new Size((int)(layout.Right + 1), (int)(layout.Bottom + 1));
            }

            public Size GetSize()
            {
                return _size;
            }

            public string GetSourceText()
            {
                return _text;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }
        }
    }
}
