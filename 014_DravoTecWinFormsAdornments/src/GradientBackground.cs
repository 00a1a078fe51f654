/*
 * Fills a rectangle with a linear, angled or radial gradient built from a list of colors plus
 * optional blend positions and factors, each held in a small ArrayList-backed collection. When
 * there are two or fewer colors, the positions and factors, or else the effect area, become a
 * Blend over the start and end colors; when there are three or more, the colors become a
 * ColorBlend. RecalcLayout stores the inner rectangle that the later IAdornment.Draw call uses to
 * choose the brush geometry. Public setters call host.OnAdornmentDirty when a host is set.
 * IPersistable.Serialize exchanges the type, angle, effect area and the three collections with a
 * store.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
    /// <summary>
    /// Index 0 of the color list is the gradient start and the last entry is its end, so the
    /// two-color case and the multi-color case share one storage.
    /// </summary>
    [TypeConverter(typeof(InstanceDescriptorConverter))]
    public class GradientBackground : System.MarshalByRefObject, IAdornment, IPersistable, IBackgroundAdornment
    {
        /// <summary>
        /// Ordered colors stored boxed in an ArrayList, with ColorFrom and ColorTo as views onto
        /// the first and last entries.
        /// </summary>
        public class ColorCollection : System.Collections.ICollection
        {
            internal System.Collections.ArrayList items;
            /// <summary>
            /// Assigned together with the outer host by the IAdornment.Host setter.
            /// </summary>
            internal IAdornmentHost host;

            public ColorCollection()
            {
                items = new System.Collections.ArrayList();
            }

            public Color this[int n]
            {
                get { 
                    // Reading past the end returns Color.Empty instead of throwing, so a sparse
                    // list reads as unset colors.
                    return n < items.Count? (Color) items[n] : Color.Empty;
                }
                set {
                    // Writing past the end pads with Color.Empty first; for example, setting
                    // this[2] = Red on an empty list gives [Empty, Empty, Red].
                    for (int count = items.Count; count <= n; ++ count)
                        items.Add(Color.Empty);
                    items[n] = value;
                }
            }

            internal Color ColorFrom
            {
                get
                {
                    return items.Count > 0 ? (Color) items[0] : Color.Empty;
                }
                set
                {
                    if (items.Count > 0)
                        items[0] = value;
                    else
                        items.Add(value);
                }
            }
            internal Color ColorTo
            {
                get
                {
                    // A single entry counts only as the start, so with Count 1 this returns Empty
                    // rather than the same color twice.
                    return items.Count > 1 ? (Color)items[items.Count - 1] : Color.Empty;
                }
                set
                {
                    // With an empty list an Empty start is inserted first so the value lands at
                    // index 1, for example [] becomes [Empty, Blue]; with one entry the value is
                    // appended.
                    if (items.Count <= 1)
                    {
                        if (items.Count == 0)
                            items.Add(Color.Empty);
                        items.Add(value);
                    }
                    else
                        items[items.Count - 1] = value;
                }
            }

            internal Color[] Array
            {
                get
                {
                    // Copies into a new typed array, so changes to the result don't reach the
                    // collection.
                    return (Color[])items.ToArray(typeof(System.Drawing.Color));
                }
            }

            public void Clear()
            {
                items.Clear();
            }

            public void Add(Color color)
            {
                items.Add(color);
            }

            #region ICollection Members

            void System.Collections.ICollection.CopyTo(System.Array array, int index)
            {
                items.CopyTo(array, index);
            }

            public int Count
            {
                get { return items.Count; }
            }

            bool System.Collections.ICollection.IsSynchronized
            {
                get { return items.IsSynchronized; }
            }

            object System.Collections.ICollection.SyncRoot
            {
                get { return items.SyncRoot; }
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return items.GetEnumerator();
            }

            #endregion

            #region ICollection-legacy Members

            /// <summary>
            /// Typed copy used by Draw to build the ColorBlend colors.
            /// </summary>
            public void CopyTo(Color[] array, int index)
            {
                items.CopyTo(array, index);
            }

            #endregion

        }

        /// <summary>
        /// Same padding and indexing rules as ColorCollection, with 0 as the unset value; used for
        /// blend positions and factors.
        /// </summary>
        public class FloatCollection : System.Collections.ICollection
        {
            internal System.Collections.ArrayList items;

            public FloatCollection() 
            {
                items = new System.Collections.ArrayList();
            }

            public float this[int n]
            {
                // The unboxing cast needs each item to be a boxed float, which is why padding adds
                // 0f rather than an int 0.
                get { return n < items.Count ? (float)items[n] : 0; }
                set
                {
                    // Pads with 0f up to n; adding a boxed int here would make the getter's
                    // (float) cast throw InvalidCastException.
                    for (int count = items.Count; count <= n; ++count)
                        items.Add(0f);
                    items[n] = value;
                }
            }


            public void Clear()
            {
                items.Clear();
            }

            public void Add(float f)
            {
                items.Add(f);
            }

            #region ICollection Members

            void System.Collections.ICollection.CopyTo(System.Array array, int index)
            {
                items.CopyTo(array, index);
            }

            public int Count
            {
                get { return items.Count; }
            }

            bool System.Collections.ICollection.IsSynchronized
            {
                get { return items.IsSynchronized; }
            }

            object System.Collections.ICollection.SyncRoot
            {
                get { return items.SyncRoot; }
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return items.GetEnumerator();
            }

            #endregion

            #region ICollection-legacy Members

            /// <summary>
            /// Typed copy used by Draw to fill its position and factor arrays.
            /// </summary>
            public void CopyTo(float[] array, int index)
            {
                items.CopyTo(array, index);
            }

            #endregion

        }

        private ColorCollection colors;
        /// <summary>
        /// Null until the Position getter or Serialize supplies one; Draw treats null as "use the
        /// effect area".
        /// </summary>
        private FloatCollection positions;
        private FloatCollection factors;
        /// <summary>
        /// Inner rectangle from the last RecalcLayout; while empty, Draw fills the whole given
        /// rectangle.
        /// </summary>
        private Rectangle innerR;
        private IAdornmentHost host;
        private GradientType type;
        private float angle;
        /// <summary>
        /// Percentage from 0 to 100 of the gradient length over which the color change happens; 100
        /// means an ordinary full-length gradient.
        /// </summary>
        private int effectArea;

        /// <summary>
        /// The getter reports this assembly's simple name, the setter discards its value, and
        /// ShouldSerializeAssemblyName keeps the designer from writing it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string AssemblyName
        {
            get
            {
                return GetType().Assembly.GetName().Name;
            }
            set
            {
            }
        }

        public GradientBackground() : this(GradientType.Vertical)
        {
        }
        /// <summary>
        /// Leaves positions and factors null, so drawing starts out driven by the default effect
        /// area of 20.
        /// </summary>
        public GradientBackground(GradientType type)
        {
            colors = new ColorCollection();
            this.type = type;
            this.angle = DefaultAngle;
            this.effectArea = DefaultEffectArea;
        }


        public override string ToString()
        {
            return "Gradient";
        }

        #region IPersistable Members

        void DravoTec.WinForms.Internal.IPersistable.Serialize(bool firstTime, DravoTec.WinForms.Internal.IPersistBase store)
        {
            // Each field is reassigned from what the store returns, so after this call the three
            // collections are whatever objects the store hands back, not necessarily the ones held
            // before.
            type = (GradientType)store.Serialize("Type", (System.Enum)type, (System.Enum)DefaultGradientType);
            store.Serialize("Angle", ref angle, DefaultAngle);
            store.Serialize("EffectArea", ref effectArea, DefaultEffectArea);
            colors = (ColorCollection)store.Serialize("Colors", colors, null, DravoTec.WinForms.Internal.ObjFlags.Object | DravoTec.WinForms.Internal.ObjFlags.Empty);
            positions = (FloatCollection)store.Serialize("Position", positions, null, DravoTec.WinForms.Internal.ObjFlags.Object | DravoTec.WinForms.Internal.ObjFlags.Empty);
            factors = (FloatCollection)store.Serialize("Factor", factors, null, DravoTec.WinForms.Internal.ObjFlags.Object | DravoTec.WinForms.Internal.ObjFlags.Empty);
        }

        #endregion


        /// <summary>
        /// Wraps the caller's Graphics, builds minimal adornment and paint info, and routes through
        /// IAdornment.Draw as a background item; r is a local copy, so changes made through ref
        /// don't reach the caller.
        /// </summary>
        public void Draw(Graphics g, Rectangle r, Color clrExternal)
        {
            GraphicsEx gx = new GraphicsEx(g);

            AdornmentInfo info = new AdornmentInfo();
            info.clrExternal = clrExternal;

            PaintInfo paintInfo = new PaintInfo();
            paintInfo.adornment = this;
            paintInfo.gx = gx;
            
            ((IAdornment)this).Draw(DravoTec.WinForms.Internal.AdornmentItem.Background, gx, ref r, ref info, ref paintInfo);
            // Detaches the caller's Graphics from the wrapper once drawing is done.
            gx.Graphics = null;
        }

        #region IAdornment Members

        DravoTec.WinForms.Internal.AdornmentFlags IAdornment.Draw(DravoTec.WinForms.Internal.AdornmentItem item, DravoTec.WinForms.Internal.IGraphicsEx gx, 
			ref Rectangle r, ref 
			DravoTec.WinForms.Internal.AdornmentInfo info, 
			ref DravoTec.WinForms.Internal.PaintInfo paintInfo)
        {
            Rectangle rFill;
            if (innerR.IsEmpty)
                rFill = r;
            else
            {
                rFill = innerR;
                // Without PaintBar.Inside the inner rectangle is shifted relative to r plus the
                // offset: innerR at (10,10), r at (4,4) and offset (2,2) give rFill at (4,4) with
                // innerR's size; with Inside but not Border, the whole r is used.
                if ((paintInfo.paintBar & DravoTec.WinForms.PaintBar.Inside) == 0)
                {
                    rFill.X = innerR.X - (r.X + info.ptOffset.X);
                    rFill.Y = innerR.Y - (r.Y + info.ptOffset.Y);
                }
                else if ((paintInfo.paintBar & DravoTec.WinForms.PaintBar.Border) == 0)
                    rFill = r;
            }
            // GDI+ gradient brushes reject a zero-width or zero-height rectangle, so drawing stops
            // before any brush is created.
            if (rFill.Width == 0 || rFill.Height == 0)
                return DravoTec.WinForms.Internal.AdornmentFlags.Aborted;

            Blend blend = null;
            ColorBlend ca = null;

            // With at most two colors the start and end colors come from ColorFrom and ColorTo,
            // and only a Blend can reshape them.
            if (colors.Count <= 2)
            {
                float[] blendPositions = null;
                float[] factor = null;

                if (positions != null)
                {
                    blendPositions = new float[positions.Count];
                    positions.CopyTo(blendPositions, 0);
                }
                else if (effectArea != 100)
                    blendPositions = new float[] { 0, effectArea / 100f, 1 };

                if (factors != null)
                {
                    factor = new float[factors.Count];
                    factors.CopyTo(factor, 0);
                }
                else if (effectArea != 100)
                    factor = new float[] { 0, 1, 1 };

                // A Blend is made only when both arrays exist with equal length; an empty Position
                // collection against the three effect-area factors leaves blend null and a plain
                // gradient.
                if (factor != null && blendPositions != null && factor.Length == blendPositions.Length)
                {
                    blend = new Blend(blendPositions.Length);
                    blend.Factors = factor;
                    blend.Positions = blendPositions;
                }
            }
            else
            {
                Color[] colorArray = new Color[colors.Count];
                colors.CopyTo(colorArray, 0);

                float[] position;
                // Explicit positions apply only when there is one per color; otherwise they are
                // spread evenly.
                if (positions != null && positions.Count == colorArray.Length)
                {
                    position = new float[positions.Count];
                    positions.CopyTo(position, 0);
                }
                else
                {
                    position = new float[colorArray.Length];
                    // Even spacing for four colors gives a step of 1/3 and positions 0, 0.333,
                    // 0.667 and 1; the last is then set exactly to 1 because GDI+ needs the final
                    // position to be 1.
                    float step = 1f / (position.Length - 1);
                    for (int i = 0; i < position.Length; ++i)
                        position[i] = i * step;
                    position[position.Length - 1] = 1;
                }

                ca = new ColorBlend(colorArray.Length);
                ca.Colors = colorArray;
                ca.Positions = position;
            }

            Brush brush = null;
            // Reads the public properties, so empty ends fall back to the host's ambient colors.
            Color clrA = ColorFrom;
            Color clrB = ColorTo;
            bool radial = false;

            LinearGradientMode mode = LinearGradientMode.Horizontal;
            bool linear = true;
            // The four linear types map directly onto LinearGradientMode; any other type falls
            // through to the angled or radial branches below.
            switch (type)
            {
                case GradientType.Horizontal:
                    mode = LinearGradientMode.Horizontal;
                    break;
                case GradientType.Vertical:
                    mode = LinearGradientMode.Vertical;
                    break;
                case GradientType.BackwardDiagonal:
                    mode = LinearGradientMode.BackwardDiagonal;
                    break;
                case GradientType.ForwardDiagonal:
                    mode = LinearGradientMode.ForwardDiagonal;
                    break;
                default:
                    linear = false;
                    break;
            }

            if (linear)
            {
                LinearGradientBrush linearBrush = new LinearGradientBrush(rFill, clrA, clrB, mode);
                // At most one of blend and ca is non-null, because they come from opposite
                // branches of the color-count test.
                if (blend != null)
                    linearBrush.Blend = blend;
                else if (ca != null)
                    linearBrush.InterpolationColors = ca;
                brush = linearBrush;
            }
            else if (type == GradientType.Angled)
            {
                // The angle is in degrees, and passing true scales it to the rectangle's aspect
                // ratio.
                LinearGradientBrush linearBrush = new LinearGradientBrush(rFill, clrA, clrB, angle, true);
                if (blend != null)
                    linearBrush.Blend = blend;
                else if (ca != null)
                    linearBrush.InterpolationColors = ca;
                brush = linearBrush;
            }
            else if (type == GradientType.Radial)
            {
                // The ellipse inscribed in rFill runs from ColorTo at its center to ColorFrom at
                // its edge.
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(rFill);
                PathGradientBrush pathBrush = new PathGradientBrush(path);
                if (blend != null)
                    pathBrush.Blend = blend;
                else if (ca != null)
                    pathBrush.InterpolationColors = ca;
                brush = pathBrush;
                pathBrush.SurroundColors = new Color[] { clrA };
                pathBrush.CenterColor = clrB;
                path.Dispose();
                radial = true;
            }

            // A type that matched none of the branches leaves no brush, and nothing is painted.
            if (brush == null)
                return DravoTec.WinForms.Internal.AdornmentFlags.Aborted;

            // A path gradient paints only inside its ellipse, so r is first filled with the start
            // color to cover the corners.
            if (radial)
            {
                SolidBrush solid = new SolidBrush(clrA);
                gx.FillRectangle(solid, r);
                solid.Dispose();
            }

            // The brush geometry comes from rFill, but the painted area is the whole r.
            gx.FillRectangle(brush, r);
            brush.Dispose();

            return DravoTec.WinForms.Internal.AdornmentFlags.Aborted;
        }

        void DravoTec.WinForms.Internal.IAdornment.RecalcLayout(DravoTec.WinForms.Internal.AdornmentItem item, ref Rectangle  r, ref Rectangle  rInner, int cornerDiameter)
        {
            // Stored for the next Draw, which derives the fill rectangle from it.
            innerR = rInner;
        }

        void DravoTec.WinForms.Internal.IAdornment.GetInternalOffset(DravoTec.WinForms.Internal.IAdornment adornment, DockArea dockArea, out int offsetTop, out int offsetBottom)
        {
            // This background adds no top or bottom offset.
            offsetTop = offsetBottom = 0;
		}

        DravoTec.WinForms.Internal.AdornmentFlags DravoTec.WinForms.Internal.IAdornment.Flags
        {
            get { return AdornmentFlags.None; }
        }

        IAdornmentHost DravoTec.WinForms.Internal.IAdornment.Host
        {
            get
            {
                return host;
            }
            set
            {
                host = value; colors.host = value;
            }
        }

        /// <summary>
        /// The getter reads the stored start color without ambient fallback, while the setter
        /// writes the end color.
        /// </summary>
        Color DravoTec.WinForms.Internal.IAdornment.Color
        {
            get
            {
                return colors.ColorFrom;
            }
            set
            {
                colors.ColorTo = value;
            }
        }
        #endregion

        [NotifyParentProperty(true)]
        [EldevexDescription("GradientBackground.ColorFrom")]
        public Color ColorFrom
        {
            get
            {
                Color color = colors.ColorFrom;
                // An unset start color is taken from the host's ambient display as the RectAmbient
                // element color, and the stored value stays Empty.
                if (color.IsEmpty && host != null && host.FrameAmbient != null)
                    return ((IAmbientDisplay)host.FrameAmbient).GetElementColor(ElementColor.RectAmbient);
                return color;
            }
            set
            {
                colors.ColorFrom = value;

                if (host != null)
                    host.OnAdornmentDirty(false, false);
            }
        }

        [NotifyParentProperty(true)]
        [EldevexDescription("GradientBackground.ColorTo")]
        public Color ColorTo
        {
            get
            {
                Color color = colors.ColorTo;
                // An unset end color falls back to the ambient RectMotto element color.
                if (color.IsEmpty && host != null && host.FrameAmbient != null)
                    return ((IAmbientDisplay)host.FrameAmbient).GetElementColor(ElementColor.RectMotto);
                return color;
            }
            set
            {
                colors.ColorTo = value;

                if (host != null)
                    host.OnAdornmentDirty(false, false);
            }
        }

        /// <summary>
        /// Edits made through this collection do not call OnAdornmentDirty; only the property
        /// setters do.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorCollection Colors
        {
            get { return colors; }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FloatCollection Position
        {
            get { 
                // Reading Position creates the collection, which makes Draw use it instead of the
                // effect-area positions, even while it is still empty.
                if (positions == null)
                    positions = new FloatCollection();
                return positions; 
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FloatCollection Factor
        {
            get
            {
                // Created on first read, like Position; from then on Draw no longer supplies
                // effect-area factors.
                if (factors == null)
                    factors = new FloatCollection();
                return factors;
            }
        }

		const float				DefaultAngle = 45;

        [NotifyParentProperty(true)]
        [EldevexDescription("GradientBackground.Angle")]
        [System.ComponentModel.DefaultValue(DefaultAngle)]
        public float Angle
        {
            get { return angle; }
            set
            {
                angle = value; if (host != null)
                    host.OnAdornmentDirty(false, false);
            }
        }

        const GradientType       DefaultGradientType = GradientType.Vertical;

		[NotifyParentProperty(true)]
        [EldevexDescription("GradientBackground.Type")]
		[System.ComponentModel.DefaultValue(DefaultGradientType)]
        public GradientType Type
        {
            get { return type; }
            set
            {
                type = value; if (host != null)
                    host.OnAdornmentDirty(false, false);
            }
        }

        const int               DefaultEffectArea = 20;

		[NotifyParentProperty(true)]
        [EldevexDescription("GradientBackground.Type")]
		[System.ComponentModel.DefaultValue(DefaultEffectArea)]
        public int EffectArea
        {
            get { return effectArea; }
            set { 
                // Clamped into 0..100, so 150 becomes 100 and -5 becomes 0.
                effectArea = System.Math.Min(value, 100);
                effectArea = System.Math.Max(effectArea, 0);

                if (host != null)
                    host.OnAdornmentDirty(false, false);
            }
        }



		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColorFrom()
		{
            // The designer writes ColorFrom only when a non-empty start is actually stored; an
            // ambient fallback is not written.
            if (colors.Count == 0)
                return false;
			return ! colors[0].IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColorFrom()
		{
            // The entry is set to Empty rather than removed, so the end color's index stays the
            // same.
            if (colors.Count > 0)
                colors[0] = Color.Empty;
		}


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColorTo()
		{
			int count = colors.Count;	
			// With fewer than two entries there is no separate end color to write.
			if (count <= 1)
				return false;
			return ! colors[count - 1].IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColorTo()
		{
			int count = colors.Count;
			// Same rule as ResetColorFrom: the last entry becomes Empty and the list keeps its
			// length.
			if (count > 1)
				colors[count - 1] = Color.Empty;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAssemblyName()
        {
            return false;
        }

		#region IDisposable Members

		/// <summary>
		/// Brushes and paths are created and disposed within each Draw, so nothing is held here to
		/// release.
		/// </summary>
		void System.IDisposable.Dispose()
		{
		}

		#endregion


    }
}
