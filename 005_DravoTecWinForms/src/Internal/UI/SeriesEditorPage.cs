/*
 * Builds and runs a chart options page that edits either one series or all series together. Bind
 * picks the target attributes and an index, with -1 meaning all series. The controls are built
 * only when the page is first shown, and LoadValues then copies the attributes into the controls
 * and into working fields. Those fields are gallery, fill mode, the three colours and the border
 * effect. Change handlers update the fields and refresh the enabled state, visibility and
 * owner-drawn previews of related controls. Apply reads the fields and controls back into the
 * chart, trims values a single series shares with all series, and requests a repaint, so Bind and
 * CreateControls must both have run first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Internal.UI {
internal sealed class SeriesEditorPage : AxisPageBase {
  internal GroupBox borderGroup;
  internal GroupBox markerGroup;
  internal CheckBox pointLabelsCheck;
  internal Label markerShapeLabel;
  internal GroupBox fillGroup;
  internal Label fillColorLabel;
  internal CheckBox useBorderForLinesCheck;
  internal Label seriesLabel;
  internal ComboBox borderStyleCombo;
  internal Label borderWeightLabel;
  internal ComboBox borderWeightCombo;
  internal Label markerSizeLabel;
  internal Label borderStyleLabel;
  internal Label borderColorLabel;
  internal Label galleryLabel;
  internal Label schemeLabel;
  internal Label patternLabel;
  internal Label alternateColorLabel;
  internal Label borderEffectLabel;
  internal ComboBox markerShapeCombo;
  internal ComboBox patternCombo;
  internal ComboBox borderEffectCombo;
  internal NumericUpDown markerSizeUpDown;
  internal CheckBox borderCheck;
  internal RadioButton squareRadio;
  internal RadioButton cylinderRadio;
  internal RadioButton coneRadio;
  internal Label gapWidthLabel;
  internal NumericUpDown gapWidthUpDown;
  internal GroupBox barGroup;
  /// <summary>
  /// Colour pickers and command-backed combos built by OptionsDialog; their selections reach the
  /// working fields only through the handlers hooked in CreateControls.
  /// </summary>
  CommandDropButton alternateColorButton, fillColorButton, borderColorButton;
  CommandComboBox galleryCombo, schemeCombo;

  ResourceSet resources;
  Chart chart;
  IAmbient ambient;

  /// <summary>
  /// Attributes read by LoadValues; Apply writes to this object only when seriesIndex is -1.
  /// </summary>
  SeriesAttributes series;
  /// <summary>
  /// -1 means all series; any other value is a series number and enables per-series colour, pattern
  /// and inheritance trimming.
  /// </summary>
  int seriesIndex;
  /// <summary>
  /// Translucent highlight for owner-drawn items; released with the window handle and recreated on
  /// demand.
  /// </summary>
  Brush highlightBrush;
  /// <summary>
  /// Working copies below are changed by the handlers and written out by Apply; the previews draw
  /// from them rather than from the chart.
  /// </summary>
  Gallery gallery;
  /// <summary>
  /// Set from GalleryProp.OneSeries in UpdateGalleryControls; when true every fill control is
  /// disabled.
  /// </summary>
  bool oneSeries;
  BarShape barShape;
  /// <summary>
  /// Property flags of the current gallery, cached by UpdateGalleryProperties.
  /// </summary>
  GalleryProp galleryProps;
  FillMode fillMode;
  Color seriesColor;
  Color alternateColor;
  Color borderColor;
  BorderEffect borderEffect;

  public SeriesEditorPage(ResourceSet resourceSet) {
    resources = resourceSet;
  }

  /// <summary>
  /// A clicked series point selects a series by index, a SeriesAttributes selects itself, and
  /// anything else falls back to chart.AllSeries with index -1.
  /// </summary>
  public override void Bind(object target, IUIObject uiObject, OptionsDialog dialog)
  {
    chart = (Chart) target;
    ambient = (IAmbient) chart;
    Text = ambient.GetStringFromTable("Series");
    SeriesPointHitElement point = uiObject as SeriesPointHitElement;
    if (point != null) {
      // Without multi flags a fresh SeriesAttributes for the point's index is used instead of the
      // chart.Series entry.
      series = (chart.HasMultiFlags() ? chart.Series[point.SeriesIndex()] : new SeriesAttributes(chart, point.SeriesIndex()));
      seriesIndex = point.SeriesIndex();
    } else {
      series = uiObject as SeriesAttributes;
      if (series != null) {
        seriesIndex = series.Series;
      } else {
        series = chart.AllSeries;
        seriesIndex = -1;
      }
    }
  }

  /// <summary>
  /// The page never blocks the dialog from closing.
  /// </summary>
  public override bool IsValid() {
    return true;
  }

  protected override void OnVisibleChanged(EventArgs ev) {
    if (Visible) {
      // An empty Controls collection marks a page never shown, so CreateControls runs once; it
      // reads series and chart, so Bind must come first.
      if (Controls.Count == 0) {
        CreateControls();
      }
    }
  }

  protected override void OnHandleDestroyed(EventArgs e) {
    // DrawItemBackground recreates the brush if items are painted again after this.
    base.OnHandleDestroyed(e);
    if (highlightBrush != null) {
      highlightBrush.Dispose();
      highlightBrush = null;
    }
  }

  void CreateControls ()
  {
    if (highlightBrush == null)
      highlightBrush = new SolidBrush (Color.FromArgb (64, SystemColors.Highlight.R, SystemColors.Highlight.G, SystemColors.Highlight.B));
    SuspendLayout ();
    ResourceContext context = new ResourceContext (resources, typeof (SeriesEditorPage));
    CommandCollection commands = chart.Commands;
    borderColorLabel = OptionsDialog.CreateLabel (context, "lbBorderColor");
    useBorderForLinesCheck = OptionsDialog.CreateCheckBox (context, "checkUseBorderForLines");
    fillColorLabel = OptionsDialog.CreateLabel (context, "lbFillColor");
    fillColorButton = OptionsDialog.CreateCommandPanel (context, "cbFillColor", commands, 19, series.Color.ToArgb ());
    pointLabelsCheck = OptionsDialog.CreateCheckBox (context, "checkPointLabels");
    markerSizeUpDown = OptionsDialog.CreateNumericUpDown (context, "udMarkerSize");
    markerSizeLabel = OptionsDialog.CreateLabel (context, "lbMarkerSize");
    markerShapeCombo = OptionsDialog.CreateComboBox (context, "cbMarkerShape");
    markerShapeLabel = OptionsDialog.CreateLabel (context, "lbMarkerShape");
    borderStyleLabel = OptionsDialog.CreateLabel (context, "lbBorderStyle");
    galleryLabel = OptionsDialog.CreateLabel (context, "lbGallery");
    galleryCombo = OptionsDialog.CreateCommandComboBox (context, "cbGallery", commands, 27, 41, -1);
    borderStyleCombo = OptionsDialog.CreateComboBox (context, "cbBorderStyle");
    borderColorButton = OptionsDialog.CreateCommandPanel (context, "cbBorderColor", commands, 19, series.Border.Color.ToArgb ());
    borderWeightLabel = OptionsDialog.CreateLabel (context, "lbBorderWeight");
    borderWeightCombo = OptionsDialog.CreateComboBox (context, "cbBorderWeight");
    seriesLabel = OptionsDialog.CreateLabel (context, "lbSeries");
    borderEffectLabel = OptionsDialog.CreateLabel (context, "lbBorderEffect");
    borderEffectCombo = OptionsDialog.CreateComboBox (context, "cbBorderEffect");
    schemeLabel = OptionsDialog.CreateLabel (context, "lbScheme");
    schemeCombo = OptionsDialog.CreateCommandComboBox (context, "cbScheme", commands, -1, 68, -1);
    patternLabel = OptionsDialog.CreateLabel (context, "lbPattern");
    patternCombo = OptionsDialog.CreateComboBox (context, "cbPattern");
    alternateColorLabel = OptionsDialog.CreateLabel (context, "lbAlternateColor");
    alternateColorButton = OptionsDialog.CreateCommandPanel (context, "cbAlternateColor", commands, 19, series.AlternateColor.ToArgb ());
    borderCheck = OptionsDialog.CreateCheckBox (context, "checkBorder");
    gapWidthLabel = OptionsDialog.CreateLabel (context, "lbGapWidth");
    gapWidthUpDown = OptionsDialog.CreateNumericUpDown (context, "udGapWidth");
    squareRadio = OptionsDialog.CreateRadioButton (context, "radioSquare");
    cylinderRadio = OptionsDialog.CreateRadioButton (context, "radioCylinder");
    coneRadio = OptionsDialog.CreateRadioButton (context, "radioCone");
    // A floor of 1 that LoadValues may lower when the stored size is smaller.
    markerSizeUpDown.Minimum = 1;
    gapWidthUpDown.Increment = 10;
    fillGroup = OptionsDialog.CreateGroupBox (context, "groupFill", new Control[] {fillColorLabel, fillColorButton, schemeLabel, schemeCombo, patternLabel, patternCombo, alternateColorLabel, alternateColorButton});
    markerGroup = OptionsDialog.CreateGroupBox (context, "groupMarker", new Control[] {markerSizeUpDown, markerSizeLabel, markerShapeCombo, markerShapeLabel, useBorderForLinesCheck});
    barGroup = OptionsDialog.CreateGroupBox (context, "groupBar", new Control[] {gapWidthLabel, gapWidthUpDown, squareRadio, cylinderRadio, coneRadio});
    borderGroup = OptionsDialog.CreateGroupBox (context, "groupBorder", new Control[] {borderStyleCombo, borderColorButton, borderWeightLabel, borderStyleLabel, borderColorLabel, borderWeightCombo, borderEffectLabel, borderEffectCombo, borderCheck});
    AdornmentRenderer.FillComboBox (markerShapeCombo, typeof (MarkerShape));
    AdornmentRenderer.FillComboBox (patternCombo, typeof (HatchStyle));
    AdornmentRenderer.FillComboBox (borderStyleCombo, typeof (DashStyle));
    // Drops the final entry; Apply and the draw handler cast indices straight to DashStyle, so the
    // list must not run past the values they accept.
    borderStyleCombo.Items.RemoveAt (borderStyleCombo.Items.Count - 1);
    // Apply and LoadValues map item i to width i + 1, so item 0 is width 1.
    AdornmentRenderer.FillComboBox( borderWeightCombo, 1, 5 );
    AdornmentRenderer.FillComboBox (borderEffectCombo, typeof (BorderEffect));
    // Owner drawing lets each item show a preview painted with the current working colours and
    // effect.
    markerShapeCombo.DrawMode = DrawMode.OwnerDrawFixed;
    patternCombo.DrawMode = DrawMode.OwnerDrawFixed;
    borderStyleCombo.DrawMode = DrawMode.OwnerDrawFixed;
    borderWeightCombo.DrawMode = DrawMode.OwnerDrawFixed;
    borderEffectCombo.DrawMode = DrawMode.OwnerDrawFixed;
    markerShapeCombo.DrawItem += OnDrawMarkerShapeItem;
    patternCombo.DrawItem += OnDrawPatternItem;
    borderStyleCombo.DrawItem += OnDrawBorderStyleItem;
    borderWeightCombo.DrawItem += OnDrawBorderWeightItem;
    borderEffectCombo.DrawItem += OnDrawBorderEffectItem;
    // SelectionChangeCommitted fires only on user choices, so LoadValues can set SelectedIndex
    // without triggering these handlers.
    borderEffectCombo.SelectionChangeCommitted += OnBorderEffectChanged;
    schemeCombo.SelectionChangeCommitted += OnSchemeChanged;
    galleryCombo.SelectionChangeCommitted += OnGalleryChanged;
    alternateColorButton.AddSelectionChanged (OnAlternateColorChanged);
    fillColorButton.AddSelectionChanged (OnFillColorChanged);
    borderColorButton.AddSelectionChanged (OnBorderColorChanged);
    borderCheck.CheckedChanged += OnBorderCheckChanged;
    Controls.AddRange (new Control[] {pointLabelsCheck, markerGroup, barGroup, borderGroup, fillGroup, seriesLabel, galleryLabel, galleryCombo});
    // Values are loaded before the use-border-for-lines handler is hooked, so setting that check
    // during load does not run UpdateGalleryControls early.
    LoadValues ();
    useBorderForLinesCheck.CheckedChanged += OnUseBorderForLinesChanged;
    ResumeLayout (false);
  }

  public override void Apply() {
    CultureInfo culture = CultureInfo.CurrentCulture;
    SeriesAttributes attributes;
    // For a single series the live chart.Series entry is written, not the object captured by Bind.
    if (seriesIndex >= 0)
      attributes = chart.Series[seriesIndex];
    else
      attributes = series;
    // SetSeriesGallery receives the index, which is -1 when all series change together.
    if (attributes.Gallery != gallery) {
      chart.SetSeriesGallery(seriesIndex, (int) gallery);
    }
    // Colours apply only to one series, matching UpdateFillControls, which disables the colour
    // buttons for all series.
    if (seriesIndex >= 0) {
      if (attributes.Color != seriesColor)
        attributes.Color = seriesColor;
      if (attributes.AlternateColor != alternateColor)
        attributes.AlternateColor = alternateColor;
    }
    // -1 means no shape is selected, so the stored shape is left as it is.
    int markerShape = markerShapeCombo.SelectedIndex;
    if (markerShape >= 0)
      attributes.MarkerShape = (MarkerShape) markerShape;
    attributes.FillMode = fillMode;
    HatchStyle pattern = (HatchStyle) patternCombo.SelectedIndex;
    if (attributes.Pattern != pattern)
      attributes.Pattern = pattern;
    // The user may have picked a new gallery, so the flags are recomputed before deciding which
    // pen the combos edit.
    UpdateGalleryProperties();
    bool needPen = (galleryProps & GalleryProp.NeedPen) != 0;
    // Galleries that need a pen take weight and style as their line; the border also gets them
    // when there is no pen or the check is on. For example, a pen gallery with the check off
    // changes only Line.
    if (needPen) {
      attributes.Line.Width = (short) (borderWeightCombo.SelectedIndex + 1);
      attributes.Line.Style = (DashStyle) borderStyleCombo.SelectedIndex;
    }
    if (!needPen || useBorderForLinesCheck.Checked) {
      attributes.Border.Width = (short) (borderWeightCombo.SelectedIndex + 1);
      attributes.Border.Style = (DashStyle) borderStyleCombo.SelectedIndex;
    }
    if (attributes.Border.Color != borderColor)
      attributes.Border.Color = borderColor;
    attributes.Border.Effect = borderEffect;
    attributes.Border.Visible = borderCheck.Checked;
    attributes.Border.UseForLines = useBorderForLinesCheck.Checked;
    attributes.PointLabels.Visible = pointLabelsCheck.Checked;
    attributes.MarkerSize = Convert.ToInt16(markerSizeUpDown.Value, culture);
    // Gap width is the complement of Volume: a gap of 30 stores Volume 70.
    attributes.Volume = (short) (100 - Convert.ToInt16(gapWidthUpDown.Value, culture));
    // If neither Square nor Cylinder is checked, Cone is written.
    if (squareRadio.Checked) {
      attributes.BarShape = BarShape.Square;
    } else {
      if (cylinderRadio.Checked) {
        attributes.BarShape = BarShape.Cylinder;
      } else {
        attributes.BarShape = BarShape.Cone;
      }
    }
    // Only a single series is trimmed of values equal to the all-series settings.
    if (seriesIndex != -1)
      RemoveInheritedAttributes(attributes);
    chart.ApplyRepaintFlags(RepaintFlags.Series | RepaintFlags.Border | RepaintFlags.LegendBox | RepaintFlags.Axes | RepaintFlags.Marker | RepaintFlags.Optimize);
  }

  void RemoveInheritedAttributes(SeriesAttributes attributes) {
    // The last code is taken as the value count minus one, treating the enum as numbered from zero
    // upward.
    AttributeCode last = (AttributeCode) (Enum.GetValues(typeof(AttributeCode)).Length - 1);
    SeriesAttributes allSeries = chart.AllSeries;
    // Values equal to the all-series value are dropped so the series inherits them again; for
    // example, a marker size of 5 on both is removed from the series. A null on either side leaves
    // the series value alone.
    for (AttributeCode code = AttributeCode.BarShape; code <= last; code++) {
      object common = allSeries.GetAttribute(code, false);
      object own = attributes.GetAttribute(code, false);
      if (own != null && common != null && common.Equals(own))
        attributes.RemoveAttribute(code);
    }
    // The delayed mask is cleared on the chart after the per-series trimming.
    chart.RemoveAttribute(AttributeCode.DelayedMultiMask);
  }

  void LoadValues () {
    // The caption shows the all-series string for index -1 and the series text otherwise.
    if (seriesIndex < 0)
      seriesLabel.Text = ambient.GetStringFromTable("AllSeries");
    else
      seriesLabel.Text = series.ToString();
    fillMode = series.FillMode;
    seriesColor = series.Color;
    // An empty colour falls back to default series colour 0 so the previews have something to
    // paint with.
    if (seriesColor.IsEmpty)
      seriesColor = ambient.GetDefaultSeriesColor(0);
    alternateColor = series.AlternateColor;
    gallery = series.Gallery;
    UpdateGalleryProperties();
    bool needPen = (galleryProps & GalleryProp.NeedPen) != 0;
    useBorderForLinesCheck.Checked = series.Border.UseForLines;
    // This mirrors Apply: for a pen gallery with the check off the combos show Line, otherwise
    // Border. A width of 3 selects item 2.
    if (needPen && !series.Border.UseForLines) {
      borderWeightCombo.SelectedIndex = series.Line.Width - 1;
      borderStyleCombo.SelectedIndex = (int) series.Line.Style;
    } else {
      borderWeightCombo.SelectedIndex = series.Border.Width - 1;
      borderStyleCombo.SelectedIndex = (int) series.Border.Style;
    }
    borderEffect = series.Border.Effect;
    borderColor = series.Border.Color;
    borderCheck.Checked = series.Border.Visible;
    // These combos hold enum values in order, so each index is the enum value itself.
    schemeCombo.SelectedIndex = (int) fillMode;
    patternCombo.SelectedIndex = (int) series.Pattern;
    borderEffectCombo.SelectedIndex = (int) borderEffect;
    int galleryIndex;
    // Galleries above 20 come from extensions and use their command index, while built-in
    // galleries 1 to 20 map to items 41 to 60. For example, gallery 2 becomes item 42, found by
    // value with IndexOf.
    if ((int) gallery > 20) {
      ICommandCollection commandCollection = chart.Commands;
      galleryIndex = commandCollection.GetCommandIndexFromID((int) gallery);
    } else
      galleryIndex = (int) gallery - 1 + 41;
    galleryCombo.SelectedIndex = galleryCombo.Items.IndexOf(galleryIndex);
    pointLabelsCheck.Checked = series.PointLabels.Visible;
    int markerShape = (int) series.MarkerShape;
    if (markerShape >= 0)
      markerShapeCombo.SelectedIndex = markerShape;
    int markerSize = series.MarkerSize;
    // The range is widened first because setting Value outside Minimum..Maximum throws; a stored
    // size of 0 lowers Minimum to 0.
    if (markerSize < markerSizeUpDown.Minimum)
      markerSizeUpDown.Minimum = markerSize;
    else if (markerSize > markerSizeUpDown.Maximum)
      markerSizeUpDown.Maximum = markerSize;
    markerSizeUpDown.Value = markerSize;
    // Volume 80 shows as a gap width of 20.
    gapWidthUpDown.Value = 100 - series.Volume;
    barShape = series.BarShape;
    if (barShape == BarShape.Square)
      squareRadio.Checked = true;
    else if (barShape == BarShape.Cone)
      coneRadio.Checked = true;
    else
      cylinderRadio.Checked = true;
    // Editing all series checks the Gallery permission, while one series checks SeriesGallery.
    galleryCombo.Enabled = chart.IsChangeAllowed(seriesIndex == -1 ? AllowChanges.Gallery : AllowChanges.SeriesGallery);
    // UpdateGalleryControls must run before UpdateFillControls because it sets oneSeries, which
    // the latter reads.
    UpdateGalleryControls();
    UpdateFillControls();
    UpdateBorderControls();
  }

  void UpdateGalleryControls () {
    UpdateGalleryProperties();
    oneSeries = (galleryProps & GalleryProp.OneSeries) != 0;
    bool marker = (galleryProps & GalleryProp.Marker) != 0;
    bool cylinder = (galleryProps & GalleryProp.Cylinder) != 0;
    bool needPen = (galleryProps & GalleryProp.NeedPen) != 0;
    markerGroup.Visible = marker;
    // The bar group shows only for cylinder-capable galleries that do not use markers.
    barGroup.Visible = (marker == false && cylinder);
    useBorderForLinesCheck.Visible = needPen;
    // In pen galleries the border check is disabled, and the group caption follows the check,
    // reading Border when it is on and Line when it is off.
    if (needPen) {
      borderCheck.Enabled = false;
      borderGroup.Text = ambient.GetStringFromTable(useBorderForLinesCheck.Checked ? "Border" : "Line");
    } else {
      borderCheck.Enabled = true;
      borderGroup.Text = ambient.GetStringFromTable("Border");
    }
    UpdateBorderControls();
  }

  void UpdateGalleryProperties () {
    IGalleryType galleryType;
    int galleryId;
    // IDs up to 20 are built-in galleries created from AllSeries; larger IDs are resolved through
    // chart.Extensions, which also returns the ID passed to GetProperties.
    if ((int) gallery <= 20) {
      IGalleryTypeEx galleryTypeEx;
      chart.AllSeries.CreateGalleryType(gallery, out galleryType, out galleryTypeEx);
      galleryId = (int) gallery;
    } else {
      galleryType = chart.Extensions.GetGalleryType((int) gallery, out galleryId);
    }
    galleryProps = galleryType.GetProperties(galleryId);
  }

  void UpdateFillControls() {
    // Monochrome enables only the pattern, Pattern enables pattern, fill and alternate, Gradient
    // enables fill and alternate, and other modes enable fill only. Each case also needs a single
    // series and a gallery without OneSeries.
    patternCombo.Enabled = (seriesIndex >= 0 && (fillMode == FillMode.Monochrome || fillMode == FillMode.Pattern) && oneSeries == false);
    fillColorButton.Enabled = (seriesIndex >= 0 && fillMode != FillMode.Monochrome && oneSeries == false);
    alternateColorButton.Enabled = (seriesIndex >= 0 && (fillMode == FillMode.Pattern || fillMode == FillMode.Gradient) && oneSeries == false);
  }

  void UpdateBorderControls() {
    bool borderVisible = borderCheck.Checked;
    // Lines-only means a pen gallery with the check off; effect and colour are then disabled while
    // weight and style stay usable.
    bool linesOnly = (galleryProps & GalleryProp.NeedPen) != 0 ? !useBorderForLinesCheck.Checked : false;
    borderEffectCombo.Enabled = borderVisible && !linesOnly;
    // The colour picker needs no effect because, when an effect is set, CreatePreviewPen ignores
    // borderColor.
    borderColorButton.Enabled = borderVisible && !linesOnly && borderEffect == BorderEffect.None;
    borderWeightCombo.Enabled = borderVisible;
    borderStyleCombo.Enabled = borderVisible;
  }

  void DrawItemBackground(object sender, DrawItemEventArgs e) {
    if (highlightBrush == null)
      highlightBrush = new SolidBrush (Color.FromArgb (64, SystemColors.Highlight.R, SystemColors.Highlight.G, SystemColors.Highlight.B));
    // A disabled combo paints the control colour, a selected item the highlight tint, and other
    // items the window colour.
    e.Graphics.FillRectangle (((Control) sender).Enabled ? ((e.State & DrawItemState.Selected) != 0 ? highlightBrush : SystemBrushes.Window) : SystemBrushes.Control, e.Bounds);
  }

  void OnDrawBorderEffectItem(object sender, DrawItemEventArgs e) {
    DrawItemBackground(sender, e);
    StringFormat format = new StringFormat ();
    format.LineAlignment = StringAlignment.Center;
    // Each item's text is a key looked up in the ambient string table before drawing.
    string text = borderEffectCombo.Items[e.Index].ToString();
    e.Graphics.DrawString(ambient.GetStringFromTable(text), e.Font, SystemBrushes.WindowText, (RectangleF) e.Bounds, format);
  }

  void OnDrawPatternItem(object sender, DrawItemEventArgs e) {
    DrawItemBackground (sender, e);
    if (e.Index >= 0) {
      HatchStyle style = (HatchStyle) (e.Index % 53);
      // Monochrome previews draw black on white; other modes use the series and alternate colours.
      Brush brush = new HatchBrush (style, fillMode == FillMode.Monochrome ? Color.Black : seriesColor, fillMode == FillMode.Monochrome ? Color.White : alternateColor);
      Rectangle rect = e.Bounds;
      rect.Inflate (-3, -3);
      e.Graphics.FillRectangle (brush, rect);
      e.Graphics.DrawRectangle (SystemPens.ControlDarkDark, rect);
      brush.Dispose ();
    }
  }

  /// <summary>
  /// When an effect is set, the pen colour is derived from seriesColor through
  /// SelectBrightnessColor, with empty treated as black; otherwise it is borderColor.
  /// </summary>
  Pen CreatePreviewPen (int width, DashStyle style) {
    Color penColor = seriesColor;
    if (penColor.IsEmpty)
      penColor = Color.Black;
    if (borderEffect != BorderEffect.None) {
      penColor = AdornmentRenderer.SelectBrightnessColor(borderEffect, penColor);
    } else {
      penColor = borderColor;
    }
    Pen pen = new Pen (penColor, width);
    pen.DashStyle = style;
    return pen;
  }

  void OnDrawBorderStyleItem(object sender, DrawItemEventArgs e) {
    DrawItemBackground (sender, e);
    // The item index is the DashStyle drawn, with a 2-pixel pen.
    Pen pen = CreatePreviewPen (2, (DashStyle) e.Index);
    int y;
    Rectangle rect = e.Bounds;
    // The line runs across the vertical middle of the item, inset 2 pixels at each end.
    y = (rect.Y + e.Bounds.Bottom) / 2;
    e.Graphics.DrawLine (pen, e.Bounds.X + 2, y, e.Bounds.Right - 2, y);
    pen.Dispose ();
  }

  void OnDrawBorderWeightItem(object sender, DrawItemEventArgs e) {
    DrawItemBackground (sender, e);
    // Item i is previewed at width i + 1, the same mapping Apply uses.
    Pen pen = CreatePreviewPen ((e.Index + 1), DashStyle.Solid);
    int y;
    Rectangle rect = e.Bounds;
    y = (rect.Y + e.Bounds.Bottom) / 2;
    e.Graphics.DrawLine (pen, e.Bounds.X + 2, y, e.Bounds.Right - 2, y);
    pen.Dispose ();
  }

  void OnDrawMarkerShapeItem(object sender, DrawItemEventArgs e) {
    DrawItemBackground (sender, e);
    if (e.Index < 0)
      return;
    Brush brush = new SolidBrush (seriesColor);
    Pen pen = CreatePreviewPen (1, DashStyle.Solid);
    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
    Rectangle rect = e.Bounds;
    // The marker is centred in the item with size half the height minus 2; a 16-pixel item gives
    // 6.
    MarkPainter.DrawMarkerShape (new GraphicsEx (e.Graphics), rect.X + rect.Width / 2, rect.Y + rect.Height / 2, rect.Height / 2 - 2, (MarkerShape) e.Index, brush, pen, pen, false, null, null, seriesColor);
    pen.Dispose ();
    brush.Dispose ();
  }

  void OnGalleryChanged(object sender, EventArgs e) {
    int item = (int) galleryCombo.SelectedItem;
    // Items 41 to 60 map back to built-in galleries, so item 45 becomes gallery 5; other items
    // resolve to the ID of their command.
    if (item >= 41 && item <= 60) {
      gallery = (Gallery) (item - 41 + 1);
    } else {
      CommandCollection commands = chart.Commands;
      gallery = (Gallery) ((ICommandCollection)commands).GetCommandFromIndex (item).ID;
    }
    UpdateGalleryControls();
    UpdateFillControls();
  }

  void OnSchemeChanged(object sender, EventArgs e) {
    // The scheme index is the FillMode value; only the enabled state of the fill controls is
    // refreshed.
    fillMode = (FillMode) schemeCombo.SelectedIndex;
    UpdateFillControls();
  }

  void OnBorderEffectChanged(object sender, EventArgs e) {
    borderEffect = (BorderEffect) borderEffectCombo.SelectedIndex;
    // The previews built with CreatePreviewPen depend on the effect, so they are repainted, and
    // the colour button's enabled state follows it.
    markerShapeCombo.Invalidate();
    borderWeightCombo.Invalidate();
    borderStyleCombo.Invalidate();
    UpdateBorderControls();
  }

  void OnFillColorChanged(object sender, EventArgs e) {
    int selected = fillColorButton.GetSelectedId ();
    // A negative ID means a custom colour taken from the command style as ARGB; otherwise the
    // palette colour keeps the current alpha, so an alpha of 128 stays 128.
    seriesColor = selected < 0 ? Color.FromArgb (fillColorButton.GetCommandStyle ()) : Color.FromArgb ((int) seriesColor.A, ambient.GetPaletteColor (selected));
    // Pattern, marker and line previews all paint with seriesColor, so each is repainted.
    patternCombo.Invalidate();
    markerShapeCombo.Invalidate();
    borderWeightCombo.Invalidate();
    borderStyleCombo.Invalidate();
  }

  void OnAlternateColorChanged(object sender, EventArgs e) {
    int selected = alternateColorButton.GetSelectedId ();
    // Same mapping as the fill colour; only the pattern previews use alternateColor.
    alternateColor = selected < 0 ? Color.FromArgb (alternateColorButton.GetCommandStyle ()) : Color.FromArgb ((int) alternateColor.A, ambient.GetPaletteColor (selected));
    patternCombo.Invalidate();
  }

  void OnBorderColorChanged(object sender, EventArgs e) {
    int selected = borderColorButton.GetSelectedId ();
    // Same mapping again; borderColor feeds every preview built with CreatePreviewPen.
    borderColor = selected < 0 ? Color.FromArgb (borderColorButton.GetCommandStyle ()) : Color.FromArgb ((int) borderColor.A, ambient.GetPaletteColor (selected));
    markerShapeCombo.Invalidate();
    borderWeightCombo.Invalidate();
    borderStyleCombo.Invalidate();
  }

  void OnBorderCheckChanged(object sender, EventArgs e) {
    // Border visibility gates the effect, colour, weight and style controls.
    UpdateBorderControls();
  }

  void OnUseBorderForLinesChanged(object sender, EventArgs e) {
    // The group caption and the border and line state both depend on this check, so the whole
    // gallery refresh runs.
    UpdateGalleryControls();
  }
}
}
