/*
 * Carries the rectangles and flags for laying out one adornment inside a host, and bundles the
 * brushes, pens and font used to paint a command. BarLayoutEventArgs starts with its working, draw
 * and full rectangles all equal to the input rectangle. ApplyLayout then copies the working
 * rectangle into the draw rectangle and marks drawing as computed. If fix-draw is still set and an
 * adornment is present, it also asks that adornment to recalculate its layout against the working
 * rectangle. CommandPaint disposes only the resources it creates for itself.
 */
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal {
	public sealed class BarLayoutEventArgs : EventArgs {

    public IAdornment m_adornment;
    public IAdornmentHost m_host;
		public System.Drawing.Rectangle m_rect, m_rectBack, m_rectFull;
		public System.Drawing.Rectangle m_rectDraw;
    public IGraphicsEx m_gx;
    public Rectangle m_rectLastBar, m_rectLastBarClient;
    public bool m_bCalcDraw;
    public bool m_bFixDraw;
    public LayoutFlag m_flags;
    
    public BarLayoutEventArgs(IAdornment adornment, IAdornmentHost host, ref System.Drawing.Rectangle r, IGraphicsEx gx, LayoutFlag flags) {
      m_adornment = adornment;
      m_host = host;
			m_rectDraw = r;
			m_rect = r;
			m_rectFull = r;
			m_gx = gx;
      m_bFixDraw = true;
      m_bCalcDraw = true;
      m_flags     = flags;
   }

		/// <summary>
		/// The draw rectangle takes the working rectangle before RecalcLayout runs, so any later
		/// change the adornment makes to m_rect does not reach m_rectDraw.
		/// </summary>
		internal void ApplyLayout() {
			m_rectDraw = m_rect;
			m_bCalcDraw = false;

      if (!m_bFixDraw) return;
      if (m_adornment == null) return;
			Rectangle r = m_rect;
      // m_rect is passed by reference and may be changed by the adornment; r is a separate copy
      // taken before the call.
      m_adornment.RecalcLayout(AdornmentItem.Adornments, ref m_rect, ref r, 1);
		}
	}

  public struct CommandPaint : IDisposable {
    public IPainter painterBack;
    public System.Drawing.Brush brushBack;
    public System.Drawing.Pen penSeparatorDark;
    public System.Drawing.Pen penSeparatorLight;
    public System.Drawing.Brush brushText;
    public System.Drawing.SolidBrush brushTextDisabled;
    public System.Drawing.Font fontText;
    public int xGapText;
    public CommandStyles cmdStyle;
    public int imageGap;
    
    /// <summary>
    /// A painter, when set, replaces the brush fill entirely, so brushBack is only needed when
    /// painterBack is null.
    /// </summary>
    public void DrawBackground(IGraphicsEx gx, Rectangle r) {
      if (painterBack != null) {
        painterBack.Paint(gx, r);
        return;
      }
      gx.FillRectangle(brushBack, r);
    }

	  /// <summary>
	  /// Only the two separator pens, the back brush and the disabled-text brush are released here;
	  /// brushText, fontText and painterBack are left to their owners.
	  /// </summary>
	  public void Dispose() {
		  if (penSeparatorDark != null) {
			  penSeparatorDark.Dispose();
			  penSeparatorDark = null;
		  }
		  if (penSeparatorLight != null) {
			  penSeparatorLight.Dispose();
			  penSeparatorLight = null;
		  }
		  if (brushBack != null) {
			  brushBack.Dispose();
			  brushBack = null;
		  }
		  if (brushTextDisabled != null) {
			  brushTextDisabled.Dispose();
			  brushTextDisabled = null;
		  }
	  }

  }
}
