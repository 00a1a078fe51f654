namespace DravoTec.WinForms {
  using DravoTec.WinForms.Adornments;
  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;
  using System;
  using System.Drawing;
  /// <summary>
  /// Represents the parameters used for highlighting of a DataGrid.
  /// </summary>
  public sealed class HighlightDataGridAttributes : HighlightLegendAttributes, IPersistable {
    /// <summary>
    /// Stored separately from the base flags and serialized under their own "GridFlags" key.
    /// </summary>
    [Flags]
    internal enum GridHighlightFlags {
      Immediate2 = 0x1, // hover events are generated instantly
      DimText2 = 0x2
    }
    AmbientColor color, borderColor, textColor;
    FontStyle fontStyle;
    GridHighlightFlags flags;
    DataGridHighlightStyle dataCells;

    /// <summary>
    /// Initializes a new instance of the <see cref="HighlightDataGridAttributes" /> class.
    /// </summary>
    public HighlightDataGridAttributes()
      : base() {
      // The public constructor skips the base Clear, so base flags start at zero here, leaving
      // Enabled false until set.
      SetDefaults();
    }

    internal HighlightDataGridAttributes(HighlightOwner target)
      : base(target) {

      SetDefaults();
    }

    /// <summary>
    /// FontStyle is not reset here; its field default already equals Regular, the serialized
    /// default.
    /// </summary>
    void SetDefaults() {
      flags = GridHighlightFlags.Immediate2;
      dataCells = DataGridHighlightStyle.Marker;
      color = new AmbientColor(ElementColor.DataGridHighlightColor);
      this.borderColor = new AmbientColor(ElementColor.DataGridHighlightBorderColor);
      this.textColor = new AmbientColor(ElementColor.DataGridHighlightTextColor);
    }

    void IPersistable.Serialize(bool load, IPersistBase ib) {
      // Base flags are written first; the order of keys must match between save and load.
      base.SerializeFlags(ib);

      // Immediate2 is the default, so instances start firing highlight events on pointer move
      // rather than on hover.
      flags = (GridHighlightFlags)ib.Serialize("GridFlags", (Enum)flags, (Enum)GridHighlightFlags.Immediate2);
      dataCells = (DataGridHighlightStyle)ib.Serialize("DataCells", (Enum)dataCells, (Enum)DataGridHighlightStyle.Marker);
      color.Serialize("Color", ib);
      this.borderColor.Serialize("BorderColor", ib);
      this.textColor.Serialize("TextColor", ib);
      this.fontStyle = (FontStyle)ib.Serialize("FontStyle", (Enum)this.fontStyle, (Enum)FontStyle.Regular);
    }

    /// <summary>
    /// Gets or sets the color used as data grid highlight background.
    /// </summary>
    public Color Color {
      // Get resolves through Ambient, which is null until SetAmbient has run.
      get { return color.Get(Ambient); }
      set { color.Set(value); }
    }

    /// <summary>
    /// Gets or sets the color used for data grid highlight borders, when <see cref="DataCells"/> are set to <see cref="DataGridHighlightStyle.Border" /> or <see cref="DataGridHighlightStyle.MarkerWithBorder" />.
    /// </summary>
    public Color BorderColor {
      get { return this.borderColor.Get(Ambient); }
      set { this.borderColor.Set(value); }
    }
    /// <summary>
    /// Gets or sets the color used for data grid highlight texts.
    /// </summary>
    public Color TextColor {
      get { return this.textColor.Get(Ambient); }
      set {
        this.textColor.Set(value);
      }
    }

    /// <summary>
    /// Gets or sets the default appearance of the highlighted data cell text.
    /// </summary>
    public FontStyle FontStyle {
      get { return fontStyle; }
      set { fontStyle = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the highlight is generated instantaneously when the mouse is moving over a datapoint, as opposed to only being generated when the mouse hovers over the datapoint.
    /// </summary>
    public bool Immediate {
      get { return (flags & GridHighlightFlags.Immediate2) != 0; }
      set {
        if (value)
          flags |= GridHighlightFlags.Immediate2;
        else
          flags &= ~GridHighlightFlags.Immediate2;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the texts are dimmed, in order to shift the attention to the highlighted objects.
    /// </summary>
    public bool DimText {
      get { return (flags & GridHighlightFlags.DimText2) != 0; }
      set {
        if (value)
          flags |= GridHighlightFlags.DimText2;
        else
          flags &= ~GridHighlightFlags.DimText2;
      }
    }

    /// <summary>
    /// Gets or sets a value governing the appearance of the data cells under the mouse pointer.
    /// </summary>
    public DataGridHighlightStyle DataCells {
      get { return dataCells; }
      set { dataCells = value; }
    }

    /// <summary>
    /// The new brush and pen belong to the holder and are released in its Dispose.
    /// </summary>
    internal void ApplyRenderState(HighlightRenderState holder) {
      holder.brush = new SolidBrush(Color);
      holder.pen = new Pen(BorderColor);
      holder.textColor = TextColor;

      // Transparent text is mapped to Empty, so a transparent setting is not drawn as invisible
      // text.
      if (holder.textColor == Color.Transparent)
        holder.textColor = Color.Empty;
      // Regular leaves the caller's font in place; any other style creates a new font owned by the
      // holder, marked by fontReplaced.
      if (fontStyle != FontStyle.Regular) {
        holder.font = new Font(holder.font, fontStyle);
        holder.fontReplaced = true;
      }
      holder.dimText = DimText;
    }
  }
}
