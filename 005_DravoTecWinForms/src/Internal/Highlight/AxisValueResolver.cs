/*
 * Decides how each chart item looks while a highlight tied to one value on one axis is active.
 * GetState tests series points against that value with the configured condition, and highlights,
 * dims or leaves normal the axes, axis values, axis sections and custom grid lines according to
 * whether they share the axis, its orientation or its pane. CanHighlight tells the caller which
 * item types take part, and it fills AxisValue items with this axis and value. Holding Shift swaps
 * GreaterThan and LessThan; the Shift state is read at construction and later updated through
 * OnKey.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Adornments;
using WFC = DravoTec.WinForms;

namespace DravoTec.WinForms.Internal.Highlight {
  public class HighlightEventArgs : EventArgs {
    HighlightModes highlightingMode;
    IHighlightResolver highlightResolver;
    MouseButtons button;
    
    public HighlightEventArgs() {
    }

    public HighlightEventArgs(HighlightModes mode) {
      this.highlightingMode = mode;
    }

    public HighlightModes Mode {
      get {
        return highlightingMode;
      }
      set {
        highlightingMode = value;
      }
    }

    public IHighlightResolver Resolver {
      get {
        return highlightResolver;
      }
      set {
        highlightResolver = value;
      }
    }

    public MouseButtons MouseButton {
      get {
        return button;
      }
      set {
        button = value;
      }
    }
  }

  public class AxisValueResolver : IHighlightResolver {
    Axis axis;
    double value;
    WFC.Chart chart;
    /// <summary>
    /// Read from the keyboard at construction and replaced by OnKey; while true, CheckDataValue
    /// swaps GreaterThan and LessThan, and Equals compares it.
    /// </summary>
    protected bool ShiftHeld;
    HighlightCondition testMode;
    /// <summary>
    /// Pane that owns the axis; GetState leaves series from any other pane Normal.
    /// </summary>
    Pane shiftKeyPane;
    bool showAxisValue;

    public AxisValueResolver(WFC.Chart chart, Axis axis, double value, HighlightCondition valuesTest, bool showAxisValue) {
      this.chart = chart;
      this.axis = axis;
      this.value = value;
      this.testMode = valuesTest;
      this.showAxisValue = showAxisValue;
      ShiftHeld = (Control.ModifierKeys & Keys.Shift) != 0;
      this.shiftKeyPane = axis.GetOwnerPane();
    }

    public override bool Equals(object obj) {
      AxisValueResolver resolver = obj as AxisValueResolver;
      if (resolver == null) {
        return false;
      }
      // Equality ignores the condition and showAxisValue: two resolvers on the same axis and value
      // with the same Shift state are equal.
      return this.value == resolver.value && this.axis == resolver.axis && this.ShiftHeld == resolver.ShiftHeld;
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    /// <summary>
    /// Only GreaterThan and LessThan have an inverse; any other condition comes back unchanged,
    /// which OnKey uses to ignore Shift.
    /// </summary>
    static HighlightCondition Invert(HighlightCondition value) {
      switch (value) {
      case HighlightCondition.GreaterThan: return HighlightCondition.LessThan;
      case HighlightCondition.LessThan: return HighlightCondition.GreaterThan;
      }
      return value;
    }

    /// <summary>
    /// A value equal to the threshold is always Highlighted. Example with threshold 10 and
    /// GreaterThan: 8 is Dimmed, while 10 and 12 are Highlighted; with Shift held the test becomes
    /// LessThan, so 12 is Dimmed. Any condition other than GreaterThan dims values above the
    /// threshold.
    /// </summary>
    protected virtual HighlightState CheckDataValue(double value) {
      HighlightCondition tmode = testMode;
      if (ShiftHeld)
        tmode = Invert(tmode);
      if (tmode == HighlightCondition.GreaterThan) {
        if (value < this.value)
          return HighlightState.Dimmed;
      } else if (value > this.value)
        return HighlightState.Dimmed;
      return HighlightState.Highlighted;
    }

    public virtual HighlightState GetState(HighlightType itemType, object item) {
      switch (itemType) {
      case HighlightType.Series:
      case HighlightType.SeriesPoint: {
          SeriesPointInfo sp = (SeriesPointInfo) item;
          int i = sp.Series;
          if (i < 0)
            return HighlightState.Normal;
          // The base Series is -1, meaning no series filter; a subclass can return an index to dim
          // every other series.
          if (Series >= 0 && i != Series)
            return HighlightState.Dimmed;
          SeriesAttributes sa = chart.Series[sp.Series];
          if (shiftKeyPane != null && shiftKeyPane != sa.Pane)
            return HighlightState.Normal;
          Axis ay;
          IDataArray ydata;
          // The series' own axis of the same orientation must be this axis, and the matching Y or
          // X data array supplies the tested values.
          if (axis.IsY()) {
            ay = sa.AxisY;
            ydata = chart.Data.Y;
          } else {
            ay = sa.AxisX;
            ydata = chart.Data.X;
          }
          if (axis != ay)
            return HighlightState.Dimmed;
          if (!ydata.HasData)
            return HighlightState.Normal;
          if (testMode == 0)
            return HighlightState.Normal;
          if (itemType != HighlightType.SeriesPoint)
            return HighlightState.Normal;
          int point = sp.Point;
          // A negative point index skips the value test and highlights.
          if (point < 0)
            return HighlightState.Highlighted;
          HighlightState r = CheckDataValue(ydata[i, point]);
          // For a segment between connected markers, both end points must pass: with GreaterThan
          // 10 and values 12 then 8, the second check turns the result Dimmed. The next point is
          // read only when it exists.
          if (sp.InBetween && sp.ConnectedMarkers && r == HighlightState.Highlighted && point + 1 < chart.Data.Points)
            r = CheckDataValue(ydata[i, point + 1]);
          return r;
        }
      case HighlightType.Point:
        return HighlightState.Normal;
      case HighlightType.Axis:
      case HighlightType.AxisValue: {
          AxisValue av = (AxisValue) item;
          Axis ay = av.Axis;
          // On this axis the axis itself is Highlighted, and its value labels are Highlighted only
          // for the exact value when showAxisValue is set.
          if (axis == ay) {
            if (itemType != HighlightType.AxisValue)
              return HighlightState.Highlighted;
            if (!showAxisValue)
              return HighlightState.Normal;
            if (value == av.Value)
              return HighlightState.Highlighted;
            return HighlightState.Dimmed;
          }
          // Other axes of the same orientation in the same pane are Dimmed; anything else stays
          // Normal.
          if (axis.IsY() != ay.IsY())
            return HighlightState.Normal;
          if (axis.GetOwnerPane() != ay.GetOwnerPane())
            return HighlightState.Normal;
          return HighlightState.Dimmed;
        }
      case HighlightType.AxisSection:
        if (showAxisValue)
          return HighlightState.Dimmed;
        return HighlightState.Normal;
      case HighlightType.AxisSectionText: {
          AxisSectionTest ast = (AxisSectionTest) item;
          if (ast.Axis == axis)
            return HighlightState.Normal;
          return HighlightState.Dimmed;
        }
      case HighlightType.Attributes:
        return HighlightState.Normal;
      case HighlightType.CustomGridLine: {
          CustomGridLine cgl = (CustomGridLine) item;
          if (cgl.Axis.GetOwnerPane() == axis.GetOwnerPane())
            return HighlightState.Dimmed;
          return HighlightState.Normal;
        }
      }
      return HighlightState.Normal;
    }

    protected virtual int Series { get { return -1; } }

    /// <summary>
    /// For Axis and AxisValue items this writes the resolver's axis and value into the passed item
    /// before answering Yes.
    /// </summary>
    public Highlightable CanHighlight(HighlightType itemType, object item) {
      switch (itemType) {
      case HighlightType.SeriesPoint:
        if (testMode == 0)
          return Highlightable.No;
        return Highlightable.Yes | Highlightable.Unknown;
      case HighlightType.Series:
        if (testMode == 0)
          return Highlightable.Yes | Highlightable.Unknown;
        if (Series < 0)
          return Highlightable.No;
        return Highlightable.Yes | Highlightable.Unknown;
      case HighlightType.AxisValue:
      case HighlightType.Axis: {
          if (itemType == HighlightType.AxisValue && !showAxisValue)
            return Highlightable.No;
          AxisValue av = (AxisValue) item;
          av.Axis = axis;
          av.Value = value;
          return Highlightable.Yes;
        }
      }
      return Highlightable.No;
    }

    #region IHighlightResolver Members

    /// <summary>
    /// Returns true only when Shift changed and the condition has an inverse, and records the new
    /// Shift state in that case; otherwise nothing changes.
    /// </summary>
    bool IHighlightResolver.OnKey(bool direction, KeyEventArgs e) {
      if (ShiftHeld == e.Shift)
        return false;
      if (testMode == Invert(testMode))
        return false;
      ShiftHeld = e.Shift;
      return true;
    }

    HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs() {
      return new HighlightingEventArgs(axis);
    }

    #endregion
  }
}
