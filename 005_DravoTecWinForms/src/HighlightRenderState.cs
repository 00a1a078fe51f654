/*
 * Holds the brush, pen, font and text color a highlight draws with, plus whether texts are dimmed,
 * which starts true. Dispose frees the brush and pen, and the font only when fontReplaced marks it
 * as newly made.
 */
namespace DravoTec.WinForms {
  using DravoTec.WinForms.Adornments;
  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;
  using System;
  using System.Drawing;
  internal sealed class HighlightRenderState : IDisposable {
    public Brush brush;
    public Pen pen;
    public System.Drawing.Font font;
    public Color textColor;
    public bool fontReplaced;
    public IHighlightManager manager;
    public bool dimText;

    public HighlightRenderState(IHighlightManager manager) {
      this.manager = manager;
      this.dimText = true;
    }

    /// <summary>
    /// A font not replaced is the one handed in, so it is left undisposed.
    /// </summary>
    public void Dispose() {
      if (fontReplaced) {
        font.Dispose();
      }
      if (brush != null) {
        brush.Dispose();
      }
      if (pen != null) {
        pen.Dispose();
      }
    }
  }
}
