
/*
 * Identifies a point within a series by two indices. Equality compares both indices. A negative
 * series index is reported externally as the All marker.
 */
namespace DravoTec.WinForms.Internal {
  public sealed class SeriesPointIndex {
    public int series, point;
    public enum InternalEnum {
      All
    }
    public bool inBetween;

    public SeriesPointIndex(int series, int point) {
      this.series = series;
      this.point = point;
    }


    public override bool Equals(object obj) {
      SeriesPointIndex p = obj as SeriesPointIndex;
      if (p == null) return false;
      if (p.series != series) return false;
      if (p.point != point) return false;
      return true;
    }

    public override int GetHashCode() {
      // Series 2, point 5 gives 2 × 65535 + 5 = 131075.
      int n = series * 65535 + point;
      return n;
    }
      
    /// <summary>
    /// A negative series index, such as -1, is reported as InternalEnum.All rather than as a
    /// number.
    /// </summary>
    public object SeriesInternal {
      get {
        if (series >= 0) return series;
        return InternalEnum.All;
      }
    }
  }
}
