namespace DravoTec.WinForms.Internal {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Globalization;
    using Microsoft.Win32;
	using System.Runtime.InteropServices;
    using System.ComponentModel.Design.Serialization;
	using System.Windows.Forms;

    #region Class AttributesBase

    /// <summary>
	/// Implements visual attributes for various chart elements.
	/// </summary>
	public sealed class AttributesBase {
		public const MarkerShape MarkerShapeDefault=MarkerShape.Marble;
		public const BorderEffect BorderEffectDefault=BorderEffect.Dark;

		#region Data
		/// <summary>
		/// Element flags (see AttributeFlags for further details)
		/// </summary>
		public AttributesFlags	flags;
		
		/// <summary>
		/// Element volume.  -1 means outer cylinders.  Otherwise, from 0 to 100.
		/// </summary>
		public short			volume;
		
		/// <summary>
		/// Border effect.  This property is superseeded by the border three-dimensional attribute.
		/// </summary>
		public BorderEffect		borderEffect;
		
		/// <summary>
		/// Bar shape for bar series only.
		/// </summary>
		public BarShape			barShape;
		
		/// <summary>
		/// The image used for images
		/// </summary>
		public Image			image;
		
		/// <summary>
		/// The fill mode
		/// </summary>
		public DravoTec.WinForms.FillMode			fillMode;
		
		/// <summary>
		/// Element color.
		/// </summary>
		public Color			color;

		/// <summary>
		/// Element alternate color. Used for Lighting FillMode.
		/// </summary>
		public Color			alternateColor;
		
		/// <summary>
		/// The HatchStyle for Pattern FillMode.
		/// </summary>
		public HatchStyle		pattern;
		
		/// <summary>
		/// The link to redirect to when the element is clicked on a Web page.
		/// </summary>
		public Link				link;
		
		/// <summary>
		/// Pie separation from center in percentages.  Valid only for pie segments.
		/// </summary>
		public short			sliceSeparation;
		
		/// <summary>
		/// Border attributes
		/// </summary>
		public LineInfo			border;
		
		/// <summary>
		/// Line attributes
		/// </summary>
		public LineInfo			line;

		/// <summary>
		/// Marker size.  Where applied.
		/// </summary>
		public short			markerSize;

		/// <summary>
		/// Marker shape.  Where applicable.
		/// </summary>
		public MarkerShape		markerShape;

		/// <summary>
		/// Point labels attributes
		/// </summary>
		public PointLabelAttributesBase pointLabels;
		
		/// <summary>
		/// Attributes for the axis X line.  Used for sub-axis here only.
		/// </summary>
		public AxisX			axisX;

		/// <summary>
		/// Attributes for the axis Y line.  Used for sub-axis here only.
		/// </summary>
		public AxisY			axisY;

		/// <summary>
		/// Text used for 3D text or HTML applications (parts, legend).
		/// </summary>
		public string			text;

		/// <summary>
		/// Whether the element is a stacked column or not.
		/// </summary>
		public Stacked			stacked;
		
		/// <summary>
		/// The element gallery
		/// </summary>
		public Gallery			gallery;
		
		/// <summary>
		/// The step for markers with which they will be rendered (one marker every <c>markerStep</c>
		/// points of a series).
		/// </summary>
		public short			markerStep;

		/// <summary>
		/// Font for markers
		/// </summary>
		public Font				markerFont;

		/// <summary>
		/// Index of the <see cref="Series"/> this element is bound to
		/// </summary>
		public int seriesIndex;

		/// <summary>
		/// Index of the <see cref="DravoTec.WinForms.Point"/> this element is bound to
		/// </summary>
		public int pointIndex;

		/// <summary>
		/// Object this element is bound to
		/// </summary>
		public object source;
		public MultiFlag multiMask;
        /// <summary>
        /// Gallery type of this element
        /// </summary>
        public IGalleryType galleryType;
        public IGalleryTypeEx galleryTypeEx;
		public int galleryIndex;
        public GalleryProp typeProp;
		#endregion

		#region Construction
		/// <summary>
        /// Initializes a new instance of the AttributesBase class.
		/// </summary>
		public AttributesBase() {
			// line and border are structs, so they already exist here and only their widths
			// change; every other member starts at its zero value.
			line.width=2;
			border.width=1;
			flags=AttributesFlags.None;
			volume=75;
			// pointLabels is a struct, so this replaces the whole value. The alignments must be
			// assigned after it or they would be wiped. They match the defaults that
			// PointLabelAttributesBase.Serialize uses.
			pointLabels=new PointLabelAttributesBase();
			pointLabels.alignment=StringAlignment.Center;
			pointLabels.lineAlignment=StringAlignment.Far;
			fillMode=DravoTec.WinForms.FillMode.Solid;
			color=Color.Empty;
            alternateColor=Color.Empty;
			gallery=Gallery.Lines;
			stacked=Stacked.No;
			markerStep=1;
			markerShape=MarkerShape.Marble;
			markerSize=3;
			borderEffect=BorderEffect.Dark;
			text=String.Empty;
			barShape=BarShape.Rectangle;
			// -1 is outside the HatchStyle values, so a fresh instance holds no usable pattern
			// until one is set.
			pattern=(HatchStyle)(-1);
 		}
		#endregion

		#region Methods
		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <returns></returns>
		public AttributesBase Clone() {
			// MemberwiseClone is shallow. The LineInfo and PointLabelAttributesBase structs are
			// copied by value, but reference fields such as image, markerFont, link, axisX, axisY
			// and galleryType are shared with the original.
			AttributesBase attrib=(AttributesBase)this.MemberwiseClone();
			// The copy starts unbound and with no multi mask, so it is not tied to the original's
			// object or its pending multiple-selection state.
			attrib.source=null;
			attrib.multiMask=0;
			return attrib;
		}
		
		
		/// <summary>
		/// Indicates whether a determined flag is set.
		/// </summary>
		/// <param name="flag"></param>
		/// <returns></returns>
		public bool IsFlag(AttributesFlags flag) {
			// True if any bit of flag is set, not all of them, when flag combines several bits.
			return (this.flags&flag)!=0;
		}
		
		/// <summary>
		/// Sets a flag.
		/// </summary>
		/// <param name="flag"></param>
		/// <param name="set"></param>
		public void SetFlag(AttributesFlags flag, bool set) {
			if (set)
				this.flags|=flag;
			else
				this.flags&=~flag;
		}
		#endregion
		public int GetReqSeries()
		{
			// Throws NullReferenceException while galleryType has not been assigned, because the
			// constructor leaves it null.
			return galleryType.GetNumSeries(galleryIndex);
		}

		/// <summary>
		/// This function is used for reading attribute values. Items fetched
		/// with this function must not have <see cref="MultiFlag.Multiple"/> mask.
		/// </summary>
		/// <param name="attributeCode">attribute code that identifies attribute to retrieve</param>
		/// <returns>value of the specified attribute</returns>
		/// <remarks>To fetch multiple attributes please use static methods in <see cref="Chart"/> class.</remarks>
		public object GetAttribute(AttributeCode attributeCode) {
			switch (attributeCode) {
				case AttributeCode.PointLabels_TextColor: return pointLabels.textColor;
				case AttributeCode.Gallery: return gallery;
				case AttributeCode.Line_EndCap: return line.endCap;
				case AttributeCode.Border_BetweenSegments: return IsFlag(AttributesFlags.InternalBorder);
				case AttributeCode.Volume: return volume;
				case AttributeCode.SeparateSlice: return sliceSeparation;
				case AttributeCode.PointLabels_Format: return pointLabels.format;
				case AttributeCode.AxisX: return axisX;
				case AttributeCode.Border_Width: return border.width;
				case AttributeCode.MarkerFont: return markerFont;
				case AttributeCode.DelayedMultiMask: return 0;
				case AttributeCode.Color: return color;
				case AttributeCode.Line_StartCap: return line.startCap;
				case AttributeCode.Line_Width: return line.width;
				case AttributeCode.Border_Color: return border.color;
				case AttributeCode.PointLabels_Offset: return pointLabels.offset;
				case AttributeCode.PointLabels_BorderWidth: return pointLabels.borderWidth;
				case AttributeCode.Border_Effect: return borderEffect;
				case AttributeCode.AlternateColor: return alternateColor;
				case AttributeCode.Border_Visible: return !IsFlag(AttributesFlags.NoBorders);
				case AttributeCode.PointLabels_LineAlignment: return pointLabels.lineAlignment;
				case AttributeCode.Border_Style: return border.dashStyle;
				case AttributeCode.Tag: return null;
				case AttributeCode.PointLabels_Alignment: return pointLabels.alignment;
				case AttributeCode.PointLabels_Angle: return pointLabels.angle;
				case AttributeCode.Line_Style: return line.dashStyle;
				case AttributeCode.Pattern: return pattern;
				case AttributeCode.BarShape: return barShape;
				case AttributeCode.AxisY: return axisY;
				case AttributeCode.Stacked: return stacked;
				case AttributeCode.Link: return link;
				case AttributeCode.PointLabels_Font: return pointLabels.font;
				case AttributeCode.MarkerStep: return markerStep;
				case AttributeCode.MarkerSize: return markerSize;
				case AttributeCode.MarkerShape: return markerShape;
				case AttributeCode.Border_UseForLines: return IsFlag(AttributesFlags.UseBorderForLines);
				case AttributeCode.FillMode: return fillMode;
				case AttributeCode.PointLabels_BackColor: return pointLabels.backColor;
				case AttributeCode.PointLabels_BorderColor: return pointLabels.borderColor;
				case AttributeCode.PointLabels_Visible: return pointLabels.visible;
				case AttributeCode.Picture: return image;
				case AttributeCode.Visible: return !IsFlag(AttributesFlags.HideSeries);
				case AttributeCode.Text: return text;
				case AttributeCode.PointLabels_RichText: return pointLabels.richText;
				// Any code without a case, such as CylSides, throws here even though it has a
				// multi-flag entry.
				default: throw new ArgumentException(Chart.GetResourceString("ErrAttrCode"));
			}
		}
		
		/// <summary>
		/// This function is used to set attribute values. Items fetched
		/// with this function must not have <see cref="MultiFlag.Multiple"/> mask.
		/// </summary>
		/// <param name="attributeCode">attribute code that identifies attribute to set</param>
		/// <param name="thisValue">specified attribute value</param>
		/// <remarks>To set multiple attributes please use static methods in <see cref="Chart"/> class.</remarks>
		public void SetAttribute(AttributeCode attributeCode, object thisValue) {
			switch (attributeCode) {
				case AttributeCode.PointLabels_TextColor: pointLabels.textColor=(Color)thisValue; break;
				case AttributeCode.Gallery: gallery=(Gallery)thisValue; break;
				case AttributeCode.Line_EndCap: line.endCap=(LineCap)thisValue; break;
				case AttributeCode.Border_BetweenSegments: SetFlag(AttributesFlags.InternalBorder, (bool)thisValue); break;
				// Each cast unboxes, so thisValue must be boxed as exactly the field's type (here
				// short). A boxed int throws InvalidCastException, and a null value throws for any
				// value-type field.
				case AttributeCode.Volume: volume=(short)thisValue; break;
				case AttributeCode.SeparateSlice: sliceSeparation=(short)thisValue; break;
				case AttributeCode.PointLabels_Format: pointLabels.format=(string)thisValue; break;
				case AttributeCode.AxisX: axisX=(AxisX)thisValue; break;
				case AttributeCode.Border_Width: border.width=(short)thisValue; break;
				case AttributeCode.MarkerFont: markerFont=(Font)thisValue; break;
				// DelayedMultiMask and Tag are accepted but store nothing. GetAttribute returns 0
				// and null for them whatever was set.
				case AttributeCode.DelayedMultiMask: break;
				case AttributeCode.Color: color=(Color)thisValue; break;
				case AttributeCode.Line_StartCap: line.startCap=(LineCap)thisValue; break;
				case AttributeCode.Line_Width: line.width=(short)thisValue; break;
				case AttributeCode.Border_Color: border.color=(Color)thisValue; break;
				case AttributeCode.PointLabels_Offset: pointLabels.offset=(Point)thisValue; break;
				case AttributeCode.PointLabels_BorderColor: pointLabels.borderColor=(Color)thisValue; break;
				case AttributeCode.Border_Effect: borderEffect=(BorderEffect)thisValue; break;
				case AttributeCode.FillMode: fillMode=(DravoTec.WinForms.FillMode)thisValue; break;
				// Stored inverted: Visible=true clears HideSeries. Border_Visible works the same
				// way with NoBorders.
				case AttributeCode.Visible: SetFlag(AttributesFlags.HideSeries, !(bool)thisValue); break;
				case AttributeCode.PointLabels_LineAlignment: pointLabels.lineAlignment=(StringAlignment)thisValue; break;
				case AttributeCode.Line_Style: line.dashStyle=(DashStyle)thisValue; break;
				case AttributeCode.PointLabels_Font: pointLabels.font=(Font)thisValue; break;
				case AttributeCode.PointLabels_Alignment: pointLabels.alignment=(StringAlignment)thisValue; break;
				case AttributeCode.Border_Style: border.dashStyle=(DashStyle)thisValue; break;
				case AttributeCode.PointLabels_Angle: pointLabels.angle=(short)thisValue; break;
				case AttributeCode.AxisY: axisY=(AxisY)thisValue; break;
				case AttributeCode.BarShape: barShape=(BarShape)thisValue; break;
				case AttributeCode.Stacked: stacked=(Stacked)thisValue; break;
				case AttributeCode.Link: link=(Link)thisValue; break;
				// Not implemented...
				case AttributeCode.Tag: break;
				case AttributeCode.PointLabels_BorderWidth: pointLabels.borderWidth=(short)thisValue; break;
				case AttributeCode.MarkerStep: markerStep=(short)thisValue; break;
				case AttributeCode.PointLabels_RichText: pointLabels.richText=(bool)thisValue; break;
				case AttributeCode.MarkerSize: markerSize=(short)thisValue; break;
				case AttributeCode.MarkerShape: markerShape=(MarkerShape)thisValue; break;
				case AttributeCode.Border_UseForLines: SetFlag(AttributesFlags.UseBorderForLines, (bool)thisValue); break;
				case AttributeCode.AlternateColor: alternateColor=(Color)thisValue; break;
				case AttributeCode.Picture: image=(Image)thisValue; break;
				case AttributeCode.PointLabels_BackColor: pointLabels.backColor=(Color)thisValue; break;
				// The value may be boxed as a HatchStyle, a short or an int; it is converted
				// to the enum's integer value.
				case AttributeCode.Pattern: pattern=(HatchStyle)Convert.ToInt32(thisValue, CultureInfo.InvariantCulture); break;
				case AttributeCode.Border_Visible: SetFlag(AttributesFlags.NoBorders, !(bool)thisValue); break;
				case AttributeCode.PointLabels_Visible: pointLabels.visible=(bool)thisValue; break;
				case AttributeCode.Text: text=(string)thisValue; break;
				default: throw new ArgumentException(Chart.GetResourceString("ErrAttrCode"));
			}
		}
		
		/// <summary>
		/// Converts an attribute code to multi flag.
		/// </summary>
		/// <param name="attribute"></param>
		/// <returns></returns>
		public static MultiFlag AttributeCodeToMultiFlag(AttributeCode attribute) {
            // No range check: the cast value is used directly as an index into multiFlagFromCode.
            return multiFlagFromCode[(int)attribute];
        }

        /// <summary>
        /// Indexed by the numeric value of AttributeCode, so entries must stay in the same order as
        /// the enum members; inserting or reordering a code shifts every later mapping. Several
        /// codes share one flag (both line caps map to LineCap, both border widths to BorderWidth).
        /// A code whose value is at or past the array length throws IndexOutOfRangeException.
        /// </summary>
        private static readonly MultiFlag[] multiFlagFromCode = new MultiFlag[] {
                MultiFlag.CylSides, MultiFlag.MarkerShape, MultiFlag.MarkerSize, MultiFlag.Picture,
                MultiFlag.Volume, MultiFlag.BorderWidth, MultiFlag.BorderStyle, MultiFlag.BorderWidth,
                MultiFlag.BorderStyle, MultiFlag.BorderColor, MultiFlag.PointLabelAlignment,
                MultiFlag.PointLabelAngle, MultiFlag.FillMode, MultiFlag.BorderEffect, MultiFlag.Color,
                MultiFlag.BkColor, MultiFlag.Link, MultiFlag.MarkerStep, MultiFlag.Stacked,
                MultiFlag.AxisY, MultiFlag.AxisX, MultiFlag.Gallery, MultiFlag.Pattern, MultiFlag.Visible,
                MultiFlag.Border, MultiFlag.PointLabels, MultiFlag.SeparateSlice, 
                MultiFlag.PointLabelTextColor, MultiFlag.PointLabelBackColor, MultiFlag.PointLabelBorderColor, 
                MultiFlag.PointLabelBorderWidth, MultiFlag.PointLabelFont, MultiFlag.Tag, MultiFlag.Text,
                MultiFlag.LineCap, MultiFlag.LineCap, MultiFlag.InternalBorder, MultiFlag.MarkerFont,
                MultiFlag.PointLabelAlignment, MultiFlag.PointLabelAlignment, MultiFlag.PointLabels,
                MultiFlag.PointLabels, MultiFlag.Border, (MultiFlag)0
            };
	}
    #endregion

    #region Struct LineInfo

    /// <summary>
    /// Defines a set of visual attributes associated with a line.
    /// </summary>
    public struct LineInfo : IPersistable {
        /// <summary>
        /// Line width
        /// </summary>
        public short width;

        /// <summary>
        /// Line color
        /// </summary>
        public Color color;

        /// <summary>
        /// Line dash style
        /// </summary>
        public DashStyle dashStyle;

        /// <summary>
        /// Start cap
        /// </summary>
        public LineCap startCap;

        /// <summary>
        /// End cap
        /// </summary>
        public LineCap endCap;

        /// <summary>
        /// Creates a pen based on this information
        /// </summary>
        /// <returns></returns>
        public Pen CreatePen() {
            Pen pen = new Pen(color, width);
            // A Custom dash style is not copied to the pen, so the pen keeps its default Solid
            // style. Pen's constructor throws if width is below zero.
            if (dashStyle != DashStyle.Custom) {
                pen.DashStyle = dashStyle;
            }
            pen.StartCap = startCap;
            pen.EndCap = endCap;
            return pen;
        }
        #region IPersistable interface
        /// <summary>
        /// Method of the <see cref="IPersistable"/> interface, to serialize the object.
        /// </summary>
        /// <param name="saving"></param>
        /// <param name="pers"></param>
        public void Serialize(bool saving, IPersistBase pers) {
            // Reads and writes go through the same calls, so the key order is shared by both
            // directions. The defaults (width 1, Solid, Flat) are the values assumed when a key is
            // missing.
            pers.Serialize("Width", ref width, 1);
            pers.Serialize("Color", ref color);
            // The boxed value returned by the persister is unboxed back into the enum, so it must
            // come back as a DashStyle or a type that unboxes to it.
            this.dashStyle = (DashStyle)pers.Serialize("Style", dashStyle, DashStyle.Solid);
            this.startCap = (LineCap)pers.Serialize("StartCap", startCap, LineCap.Flat);
            this.endCap = (LineCap)pers.Serialize("EndCap", endCap, LineCap.Flat);
        }
        #endregion
        #region Object wrappers
        /// <summary>
        /// Compares current instance with another specified object instance.
        /// Object instance must be of the <see cref="LineInfo"/>type.
        /// </summary>
        public override bool Equals(Object obj) {
            // Comparing exact types rejects boxed values of any other type.
            if (null == obj || this.GetType() != obj.GetType()) {
                return false;
            }
            LineInfo other = (LineInfo)obj;
            return this.Equals(ref other);
        }

        /// <summary>
        /// Returns a hash code for the current instance
        /// </summary>
        public override int GetHashCode() {
            // Uses only width and color, a subset of what Equals compares, so equal instances
            // still get equal hash codes.
            return this.width + this.color.GetHashCode();
        }
        #endregion
        #region Line info specific
        /// <summary>
        /// Compares all values of the current instance with another 
        /// <see cref="LineInfo"/> object
        /// </summary>
        public bool Equals(ref LineInfo line) {
            return this.width == line.width && this.color == line.color &&
                this.dashStyle == line.dashStyle && this.startCap == line.startCap &&
                this.endCap == line.endCap;
        }

        /// <summary>
        /// Compares two instances of <see cref="LineInfo"/>
        /// </summary>
        public static bool operator !=(LineInfo a, LineInfo b) {
            return !a.Equals(ref b);
        }
        public static bool operator ==(LineInfo a, LineInfo b) {
            return a.Equals(ref b);
        }
        #endregion
    }
    #endregion
    #region Struct PointLabelAttributesBase
    /// <summary>
    /// Define the values of the attributes to deal with the points labels.
    /// </summary>
    public struct PointLabelAttributesBase : IPersistable {
        //Attributes of the points labels

        /// <summary>
        /// Determine if the values are visible or not 
        /// </summary>
        public bool visible;

        /// <summary>
        /// Angle where label is drawn
        /// </summary>
        public short angle;

        /// <summary>
        /// Horizontal label alignment
        /// </summary>
        public StringAlignment alignment;

        /// <summary>
        /// Vertical label alignment
        /// </summary>
        public StringAlignment lineAlignment;

        /// <summary>
        /// Font to use for drawing the labels
        /// </summary>
        public Font font;

        /// <summary>
        /// Color to use for the title containing the label
        /// </summary>
        public Color textColor;

        /// <summary>
        /// Background color
        /// </summary>
        public Color backColor;

        /// <summary>
        /// Border color
        /// </summary>
        public Color borderColor;

        /// <summary>
        /// Border line width, in pixels
        /// </summary>
        public short borderWidth;

        /// <summary>
        /// Offset (pixels) from normal position
        /// </summary>
        public Point offset;

        /// <summary>
        /// String descriptor used for formatting label before it is drawn
        /// </summary>
        public string format;

        /// <summary>
        /// Rich Text display
        /// </summary>
        public bool richText;
        #region IPersistable interface
        public void Serialize(bool saving, IPersistBase pers) {
            // Only the groups whose bits are set in FileContents are read or written; fields in
            // groups not selected keep their current values.
            DravoTec.WinForms.FileContents contents = (DravoTec.WinForms.FileContents)pers.FileContents;
            if ((contents & DravoTec.WinForms.FileContents.General) != 0) {
                pers.Serialize("Visible", ref visible, false);
                // The Visible, Angle, Alignment and LineAlignment defaults here match what the
                // AttributesBase constructor sets.
                pers.Serialize("Angle", ref angle, 0);
                pers.Serialize("Format", ref format);
                this.alignment = (StringAlignment)pers.Serialize("Alignment", this.alignment, StringAlignment.Center);
                this.lineAlignment = (StringAlignment)pers.Serialize("LineAlignment", this.lineAlignment, StringAlignment.Far);
                pers.Serialize("Offset", ref offset);
                pers.Serialize("RichText", ref richText, false);
            }
            if ((contents & DravoTec.WinForms.FileContents.ColorsAndStyles) != 0) {
                pers.Serialize("TextColor", ref textColor);
                pers.Serialize("BackColor", ref backColor);
                pers.Serialize("BorderColor", ref borderColor);
                pers.Serialize("BorderWidth", ref borderWidth, 1);
            }
            if ((contents & DravoTec.WinForms.FileContents.Fonts) != 0) {
                pers.Serialize("Font", ref font);
            }
        }
        #endregion
    }
    #endregion

}

namespace DravoTec.WinForms.Internal {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Drawing.Design;
    using Microsoft.Win32;
	
	#region Struct Point3D
	/// <summary>
	/// Defines a point in a three-dimensional space.
	/// </summary>
	public struct Point3D {
		/// <summary>
		/// The x coordinate of the point
		/// </summary>
		public int x;
		
		/// <summary>
		/// The y coordinate of the point
		/// </summary>
		public int y;
		
		/// <summary>
		/// The z coordinate of the point
		/// </summary>
		public int z;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public Point3D(int x, int y, int z) {
			this.x=x;
			this.y=y;
			this.z=z;
		}

		public override string ToString() {
			// Uses the current culture, so the text can differ between machines. The separator is
			// always a comma, for example "1,2,3".
			CultureInfo ci = CultureInfo.CurrentCulture;
			return string.Format(ci, "{0},{1},{2}", x, y, z);
		}
	}
	#endregion

    #region Class ProductInfo
    /// <summary>
    /// Identifies the current version of DravoTec for .NET
    /// </summary>
    public sealed class ProductInfo {
        /// <summary>
        /// Product version
        /// </summary>
        public const string Version = "7.0";

        /// <summary>
        /// Product folder under `publicfolder'
        /// </summary>
        public const string VirtualFolder = "dravotec70";

        /// <summary>
        /// The product name
        /// </summary>
        public const string Name = "DravoTec for .NET";

        internal static string BaseDirectory;

        private ProductInfo() { }
        /// <summary>
        /// Registry path of the product
        /// </summary>
        public static string RegistryPath {
            get { 
                return string.Format(CultureInfo.InvariantCulture, 
                    "Software\\Example Vendor Ltd\\{0}\\{1}", Name, Version); 
            }
        }

        /// <summary>
        /// Returns subdirectory path of the product (it consists from ProductName key + specified folder from registry).
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static string GetSubdirectory(string folder) {
            string path = null;
            // With null, the setting is read directly at the product key. The cast to IDisposable
            // assumes every persister returned can be disposed.
            IPersistBase pers = ReadMachineConfiguration(null);
            using ((IDisposable)pers) {
                pers.Serialize("PathName", ref path);
            }
            // When the key is missing the result is empty, not null, so callers still get a
            // string. folder is only appended when a path was found.
            if (path != null) {
                if (folder != null) {
                    path = System.IO.Path.Combine(path, folder);
                }
            } else {
                path = string.Empty;
            }
            return path;
        }
        /// <summary>
        /// Returns persist object that can read machine wide admin flags.  Set value to null to read directly at ProductName key.
        /// </summary>
        public static IPersistBase ReadMachineConfiguration(string value) {
            IPersistBase pers = null;
            string name = RegistryPath;
            if (value != null) {
                // Throws IndexOutOfRangeException for an empty string. A separator is added only
                // when value does not already start with one.
                if (value[0] != '\\') {
                    name+= '\\';
                }
                name+= value;
            }
            pers = new DravoTec.WinForms.RegistryPersist(Registry.LocalMachine, name);
            // Always true after the constructor call above; the check only guards against a later
            // change.
            if (pers != null) {
                // If the machine key cannot be opened, an empty read-only writer is returned
                // instead, so reads fall back to their defaults rather than failing.
                if (!pers.Start(null, null, PersFlags.ReadOnly)) {
                    pers = new DravoTec.WinForms.PersistWriter(PersFlags.ReadOnly);
                }
            }
            return pers;
        }

        internal static string GetBinaryPath(string sub) {
            // BaseDirectory, when set, overrides the bin folder looked up from machine settings.
            string path = BaseDirectory;
            if (null == path) {
                path = GetSubdirectory("bin");
            }
            // If no install path is recorded, path is empty and only sub is returned, making it
            // relative.
            return System.IO.Path.Combine(path, sub);
        }

        internal static string GetBinaryLocation(string sub, bool file) {
            string path = ProductInfo.GetBinaryPath(sub);
            if (file) {
                return "file:///"+path.Replace("\\","/");
            }
            return path;
        }
    }
    #endregion

    #region Class InstanceDescriptorConverter
	[ComVisible(false)]
	public class InstanceDescriptorConverter: ExpandableObjectConverter {
		public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType) {
			if (destinationType==typeof(InstanceDescriptor)) return true;
			return base.CanConvertTo (context,destinationType);
		}
		public override object ConvertTo (ITypeDescriptorContext context,CultureInfo culture,object value, Type destinationType) {
			if (destinationType==typeof(InstanceDescriptor)) {
				// Needs a public parameterless constructor. If there is none, ci is null and
				// InstanceDescriptor's constructor is called with it. Passing false marks the
				// descriptor incomplete, so the designer also generates code for the properties.
				ConstructorInfo ci= value.GetType().GetConstructor(Type.EmptyTypes);
				return new InstanceDescriptor (ci,null,false);
				}
			return base.ConvertTo (context,culture,value,destinationType);
			}
	}
	#endregion
}
