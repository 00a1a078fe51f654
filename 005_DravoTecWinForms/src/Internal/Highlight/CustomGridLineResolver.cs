/*
 * Narrows AxisValueResolver to one custom grid line, using that line's axis, value and highlight
 * condition with axis value display turned off. Among grid lines, only this same object is
 * Highlighted and the others are Dimmed. Every other item goes to the base rules, and Series
 * passes the line's highlight series index to the base series filter.
 */
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Adornments;
using WFC = DravoTec.WinForms;

namespace DravoTec.WinForms.Internal.Highlight {
  public sealed class CustomGridLineResolver : AxisValueResolver, IHighlightResolver {
    CustomGridLine gridLine;
    public CustomGridLineResolver(WFC.Chart chart, CustomGridLine gridLine)
      : base(chart, gridLine.Axis, gridLine.Value, gridLine.Highlight.Condition, false) {
      this.gridLine = gridLine;
    }

    #region IHighlightResolver Members
    HighlightState IHighlightResolver.GetState(HighlightType itemType, object item) {
      switch (itemType) {
      case HighlightType.CustomGridLine:
        if (item == (object) gridLine)
          return HighlightState.Highlighted;
        return HighlightState.Dimmed;
      }
      return base.GetState(itemType, item);
    }

    HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs() {
      return new HighlightingEventArgs(gridLine);
    }
    #endregion

    protected override int Series {
      get {
        return gridLine.Highlight.Series;
      }
    }
  }
}
