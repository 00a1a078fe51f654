/*
 * Supplies a rectangle stored as four edge coordinates, plus a holder for bar sizing data. RECT
 * converts to a Rectangle, which keeps position and size. Its Inflate, Width and Height methods
 * treat the fields as edges. InflateRectangle and DeflateRectangle instead read the same fields as
 * margin widths for each side.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;



namespace DravoTec.WinForms.Internal {
  public struct RECT {
    public int left;
    public int top;
    public int right;
    public int bottom;

    public RECT(int l, int t, int r, int b) {
      left = l;
      top = t;
      right = r;
      bottom = b;
    }

    /// <summary>
    /// Empty means zero width and zero height together: (0,0,0,5) is not empty.
    /// </summary>
    public bool IsEmpty() {
      return left == right && top == bottom;
    }

    public int Width {
      get {
        return right - left;
      }
    }

    public int Height {
      get {
        return bottom - top;
      }
    }

    public void Inflate(int nx, int ny) {
      left -= nx;      
      right += nx;      
      top -= ny;
      bottom += ny;
    }

    /// <summary>
    /// Edges become position and size: RECT(10,20,30,50) becomes Rectangle(10,20,20,30).
    /// </summary>
    public static implicit operator System.Drawing.Rectangle(RECT r) {
      return new System.Drawing.Rectangle(r.left, r.top, r.right - r.left, r.bottom - r.top);
    }

    public override string ToString() {
      return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0},{1},{2},{3}", left, top, right, bottom);
    }

    public void SetEmpty() {
      left = top = right = bottom = 0;
    }

    public void SetRect(int l, int t, int r, int b) {
      left = l;
      top = t;
      right = r;
      bottom = b;
    }

    /// <summary>
    /// All four edges count as inside, so (right, bottom) is contained, whereas Rectangle.Contains
    /// excludes the right and bottom edges.
    /// </summary>
    public bool Contains(int x, int y) {
      if (x >= left) {
        if (y >= top) {
          if (x <= right) {
            return y <= bottom;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Here each field is a margin width: left=2, top=1, right=3, bottom=4 turns
    /// Rectangle(10,10,100,50) into (8,9,105,55).
    /// </summary>
    public void InflateRectangle(ref System.Drawing.Rectangle r) {
      r.X -= left;
      r.Y -= top;
      r.Width += left + right;
      r.Height += top + bottom;
    }

    /// <summary>
    /// This is the reverse of InflateRectangle, so the same margins turn (8,9,105,55) back into
    /// (10,10,100,50).
    /// </summary>
    public void DeflateRectangle(ref System.Drawing.Rectangle r) {
      r.X += left;
      r.Y += top;
      r.Width -= left + right;
      r.Height -= top + bottom;
    }

    /// <summary>
    /// bHorz applies only the left and right margins, and bVert only the top and bottom ones, so
    /// one axis can keep its size.
    /// </summary>
    public void DeflateRectangle(ref System.Drawing.Rectangle r, bool bHorz, bool bVert) {
      if (bHorz) {
        r.X += left;
        r.Width -= left + right;
      }
      if (bVert) {
        r.Y += top;
        r.Height -= top + bottom;
      }
    }

    /// <summary>
    /// Equal RECTs always sum to the same value, as Equals requires. Different ones can share a
    /// hash, such as (1,0,0,0) and (0,1,0,0).
    /// </summary>
    public override int GetHashCode() {
      return left + top + right + bottom;
    }

    /// <summary>
    /// The exact-type check rejects any boxed value that is not a RECT before the unboxing cast.
    /// </summary>
    public override bool Equals(Object obj) {
      if (obj == null || this.GetType() != obj.GetType()) return false;

      RECT r = (RECT)obj;
      return Equals(ref r);
    }

    public bool Equals(ref RECT r) {
      if (left != r.left) return false;
      if (right != r.right) return false;
      if (top != r.top) return false;
      if (bottom != r.bottom) return false;
      return true;
    }

    public static bool operator == (RECT a, RECT b) {
      return a.Equals(ref b);
    }

    public static bool operator != (RECT a, RECT b) {
      return !a.Equals(ref b);
    }

  }

  /// <summary>
  /// Fields are public and unvalidated; rTotal and the two dock positions are stored for whoever
  /// fills and reads this object.
  /// </summary>
  public sealed class BarBestSize {
    public System.Drawing.Size size;
    public System.Drawing.Size sizeAvail;
    public DockArea nDockPos, nCurrDockPos;
    public System.Drawing.Rectangle rTotal;
    public IGraphicsEx gx;
    
    public bool printing; // do we print?

  }

}
