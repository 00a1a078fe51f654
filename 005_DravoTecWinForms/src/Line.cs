/*
 * Holds pen settings for a chart line (width, color, dash style and end caps) and builds GDI+ pens
 * from them. The color is an AmbientColor that is resolved against the current ambient on every
 * read, so it can follow the ambient until it is set explicitly. Each property setter stores its
 * value and asks the ambient display to repaint, which does nothing while no ambient is set.
 * Serialization writes each setting with its default, and the ShouldSerialize members tell the
 * designer which values differ from those defaults.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DravoTec.WinForms.Internal;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Lets a property grid expand the line's settings; NotifyParentProperty on them makes the
    /// parent refresh when one changes.
    /// </summary>
    [TypeConverter (typeof (ExpandableObjectConverter))]
    public class Line : MarshalByRefObject, IPersistable, IRequiresAmbient
    {
        private IAmbient m_ambient;
        private int m_width;
        private AmbientColor m_color;
        /// <summary>
        /// Starts at DashStyle.Solid, the enum's zero value, which matches the base DefaultStyle.
        /// </summary>
        private DashStyle m_style;
        private LineCap m_startCap = LineCap.Flat, m_endCap = LineCap.Flat;
        #region Construction
        public Line()
        {
        }
        public Line( ElementColor elementColor )
            : this( null, elementColor )
        {
        }
        /// <summary>
        /// Width starts at 1, matching its DefaultValue, and the color is built from the given
        /// element color.
        /// </summary>
        internal Line( IAmbient ambient, ElementColor elementColor )
        {
            m_ambient = ambient;
            m_width = 1;
            m_color = new AmbientColor( elementColor );
        }

		#endregion
        #region Persistence
        void IPersistable.Serialize(bool writing, IPersistBase pers)
        {
            Serialize(pers);
        }
        protected void Serialize( IPersistBase pers )
        {
            pers.Serialize( "Width", ref m_width, 1 );
            m_color.Serialize( "Color", pers );
            // Style is persisted against DefaultStyle, so a subclass with a different default
            // writes only the values that differ from its own default.
            m_style = (DashStyle)pers.Serialize( "Style", m_style, DefaultStyle );
            m_startCap = (LineCap)pers.Serialize("StartCap", m_startCap, LineCap.Flat);
            m_endCap = (LineCap)pers.Serialize("EndCap", m_endCap, LineCap.Flat);
        }
        #endregion
        #region IRequiresAmbient Members
        void IRequiresAmbient.SetAmbient( IAmbient ambient )
        {
            SetAmbient( ambient );
        }
        /// <summary>
        /// Only swaps the stored ambient; later Color reads, CreatePen and Repaint use the new one.
        /// </summary>
        protected void SetAmbient( IAmbient ambient )
        {
            m_ambient = ambient;
        }
        #endregion
        #region Helper members
        protected IAmbient Ambient
        {
            get { return m_ambient; }
        }
        protected void Repaint()
        {
            // Without an ambient, setters only store their value; with one, the ambient must also
            // implement IAmbientDisplay.
            if ( m_ambient != null ) {
                ((IAmbientDisplay)m_ambient).Repaint();
			}
		}
        #endregion
        #region Public members
        [EditorBrowsable( EditorBrowsableState.Never )]
        public Pen CreatePen( Color color )
        {
            // Color.Empty means no override, so the line's own color, resolved through the
            // ambient, is used. Example: Width 2, Style Dash and an empty color give a 2-wide
            // dashed pen in the line's color.
            if ( color.IsEmpty )
                color = m_color.Get( m_ambient );
            Pen pen = new Pen( color, m_width );
            // Custom is not assigned, so such a line draws with the pen's default solid style.
            if ( m_style != DashStyle.Custom )
                pen.DashStyle = m_style;
            pen.StartCap = m_startCap;
            pen.EndCap = m_endCap;
            // The caller owns the returned Pen and must dispose it.
            return pen;
        }
        protected virtual DashStyle DefaultStyle
        {
            get { return DashStyle.Solid; }
        }

        #region Overrides

        /// <summary>
        /// Fixed text, so the collapsed entry in a property grid shows the same label for every
        /// line.
        /// </summary>
        public override string ToString()
        {
            return "Line attributes";
        }
        #endregion

        #region Properties

        [EldevexDescription( "Line.Color" )]
        [NotifyParentProperty( true )]
        public Color Color
        {
            // Resolved on every read, so an ambient-derived color can change when the ambient
            // does.
            get { return m_color.Get(this.m_ambient); }
            set
            {
                m_color.Set( value );
                Repaint();
            }
        }
        [DefaultValue( 1 )]
        [EldevexDescription( "Line.Width" )]
        [NotifyParentProperty( true )]
        public int Width
        {
            get { return m_width; }
            set
            {
                // No range check; the value goes as it is to each Pen that CreatePen builds.
                m_width = value;
                Repaint();
            }
        }
        [NotifyParentProperty( true )]
        [EldevexDescription( "Line.Style" )]
        public DashStyle Style
        {
            get { return m_style; }
            set
            {
                m_style = value;
                Repaint();
            }
        }
        [EldevexDescription( "Line.StartCap" )]
        [DefaultValue( LineCap.Flat )]
        [NotifyParentProperty( true )]
        public LineCap StartCap
        {
            get { return m_startCap; }
            set
            {
                m_startCap = value;
                Repaint();
            }
        }
        [EldevexDescription( "Line.EndCap" )]
        [NotifyParentProperty( true )]
        [DefaultValue( LineCap.Flat )]
        public LineCap EndCap
        {
            get { return m_endCap; }
            set
            {
                m_endCap = value;
                Repaint();
            }
        }
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeColor()
        {
            // Only an explicitly set color is serialized; one still taken from the ambient is left
            // out.
            return !m_color.IsFromAmbient;
        }
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeStyle()
        {
            // Style has no DefaultValue attribute because its default comes from the overridable
            // DefaultStyle, so this method compares against that instead.
            return ( Style != DefaultStyle );
        }
        #endregion

        #endregion

	}
}
