using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal {
  /// <summary>
  /// Collects the drawing attributes for one section. The Read methods fill in the tick mark,
  /// visibility, pen and dash flag from a line, and Dispose releases the font, text drawer and pen.
  /// </summary>
  public struct SectionAttributes : IDisposable {
    public Font font;
    public DrawText udt;
    public Color colorInterlaced;
    public bool showGrid;
    public Pen penGrid;
    public TickMark tickMark;
    public bool major, interlaced;
    public bool dashLine;



    public void ReadGridInfo(PaintMarkBase pms, GridLine gridLine, HighlightState highlightState) {
      // Grid lines supply their own tick mark and visibility, and are otherwise read like any
      // line.
      ReadLineInfo(pms, gridLine, gridLine.TickMark, gridLine.Visible, highlightState);
    }

    public void ReadLineInfo(PaintMarkBase pms, Line line, TickMark tick, bool visible, HighlightState highlightState) {
      tickMark = tick;
      showGrid = visible;
      // The pen created here belongs to this struct and is released in Dispose.
      penGrid = pms.CreatePenWithDimming(line, highlightState);
      // Dashing applies only when 3D is off and the pen is solid.
      dashLine = !pms.IsFlag(AttributesFlags.Show3D) && penGrid.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid;
    }

    public void Dispose() {
      if (font != null) {
        font.Dispose();
        font = null;
      }
      if (udt != null) {
        udt.Dispose();
        udt = null;
      }
      if (penGrid != null) {
        penGrid.Dispose();
        penGrid = null;
      }
    }
  }
}
