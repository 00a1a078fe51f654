/*
 * Collects the point labels of one chart pass, can move them around their anchors so they overlap
 * less, and draws them. Callers run Reset, then AddLabel once per label in a fixed order, then
 * Draw, and finally DisposeLabels; unplaced must be non-null for the middle steps. Draw measures
 * the text. When AutoArrange is on and no cached arrangement exists, Arrange picks a slot for each
 * label by following the line of anchors, then pushes colliding labels to free slots or longer
 * leaders until nothing moves or time runs out. The result is kept in placed and reused on later
 * passes while every added label equals its cached counterpart at the same index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
  /// <summary>
  /// Organizes the point labels of a chart so that they overlap as little as possible.
  /// </summary>
  /// <!--UNLISTED-->
  public class PointLabelOrganizer : IRequiresAmbient, IPersistable {
    /// <summary>
    /// Default for maxCollisions; Arrange falls back to the unarranged labels when more than this
    /// fraction of labels still collide.
    /// </summary>
    const double TINY = .5;
    /// <summary>
    /// Default for maxTime, compared against Environment.TickCount differences, which are in
    /// milliseconds.
    /// </summary>
    const int MAXTIMEDEF = 50;
    //
    IAmbient ambient;
    //============================================================
    //
    ArrayList unplaced;
    /// <summary>
    /// unplaced holds the labels added since Reset in insertion order; placed holds the cached
    /// arrangement, or null when the next Draw must arrange again or draw unplaced as is.
    /// </summary>
    ArrayList placed;
    /// <summary>
    /// Milliseconds spent by the last arrangement.
    /// </summary>
    int lastBad;
    /// <summary>
    /// Only checked after a full push pass in Arrange, so one pass can run past it.
    /// </summary>
    int maxTime;

    /// <summary>
    /// A fraction of the label count: with 10 labels and 0.5, 6 colliding labels make Arrange
    /// discard its result.
    /// </summary>
    double maxCollisions;

    bool enabled;
    /// <summary>
    /// When set, Draw arranges labels and AddLabel tries to reuse the cached placement.
    /// </summary>
    bool autoArrange;

    /// <summary>
    /// When false, DisposeLabels drops the cached arrangement so every pass arranges afresh.
    /// </summary>
    bool cache;
    /// <summary>
    /// Counts labels added since Reset and serves as the index into placed for the cache comparison
    /// in AddLabel.
    /// </summary>
    int angle;
    /// <summary>
    /// Holds autoArrange while DisableAutoArrange has turned it off.
    /// </summary>
    bool autoArrangeTemp;
    //============================================================
    //
    /// <!--UNLISTED-->
    public PointLabelOrganizer() {
      // Same values as the defaults passed in Serialize.
      maxTime = MAXTIMEDEF;
      maxCollisions = TINY;
      cache = true;
    }
    //============================================================
    //
    void IRequiresAmbient.SetAmbient(IAmbient ambient) {
      // Repaint does nothing until this has been called.
      this.ambient = ambient;
    }
    void IPersistable.Serialize(bool isWriting, IPersistBase persistBase) {
      // Each field goes by ref so the persistence object can read or write it; the third argument
      // matches the constructor's value for that field.
      persistBase.Serialize("Cache", ref cache, true);
      persistBase.Serialize("Enabled", ref enabled, false);
      persistBase.Serialize("AutoArrange", ref autoArrange, false);
      persistBase.Serialize("MaximumCollisions", ref maxCollisions, TINY);
      persistBase.Serialize("MaximumTime", ref maxTime, MAXTIMEDEF);
    }
    internal void Reset() {
      // Only the counter and the new-label list reset; placed survives so AddLabel can compare the
      // new labels against the cached arrangement.
      angle = 0;
      unplaced = new ArrayList();
    }
    internal void DisposeLabels() {
      // Cached labels in placed may reference these same brush and pen objects; AddLabel's
      // CopyStyleFrom gives them the next pass's objects whenever the cache is kept.
      foreach (PointLabel pt in unplaced) {
        pt.Dispose();
      }
      // After this, AddLabel and Draw need a new Reset first.
      unplaced = null;
      if (!cache) ClearPlacements();
    }
    //============================================================
    //
    internal void AddLabel(DrawText drawText, string label, Point pt, int length, Font font, Brush brush, Pen pen) {
      PointLabel pointLabel = new PointLabel(drawText, label, pt, length, font, brush, pen);
      unplaced.Add(pointLabel);
      // A hit needs a cached label at the same index that matches by anchor, text, font, starting
      // slot and starting length; it keeps its placement and only takes the new brush and pen. Any
      // miss drops the whole cache, and with placed null every later label in this pass misses
      // too.
      if (autoArrange && placed != null && angle < placed.Count && pointLabel.Equals(placed[angle])) {
        ((PointLabel)placed[angle]).CopyStyleFrom(pointLabel);
      } else {
        ClearPlacements();
      }
      angle++;
    }
    internal void Draw(IGraphicsEx g, bool fixBad) {
      ArrayList points;
      StringFormat sf;
      //================================================================
      //
      MeasureLabels(g);
      // A cache whose label count differs from this pass, e.g. fewer labels added than cached, is
      // dropped.
      if (placed != null && placed.Count != unplaced.Count) ClearPlacements();
      // fixBad selects the line-following first placement; area weighting and the all-slots search
      // are off here.
      if (placed == null && this.autoArrange) {
        Arrange(fixBad, false, false);
      }
      points = placed;
      // Without an arrangement the labels draw at the slots given by their DrawText alignment.
      if (points == null) points = unplaced;
      sf = new StringFormat();
      // Bounds come from measured sizes cast down to int, so they can be a fraction short; NoWrap
      // and NoClip stop the text from wrapping or being cut at the rectangle.
      sf.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
      sf.Trimming = StringTrimming.None;
      foreach (PointLabel p in points) {
        // Labels hidden by the last step of Arrange are skipped.
        if (p.IsVisible()) {
          p.Draw(g, sf);
        }
      }
      sf.Dispose();
    }
    private void MeasureLabels(IGraphicsEx g) {
      foreach (PointLabel pt in unplaced) {
        // Must run before any bounds are computed, since GetBoundsF uses the measured width and
        // height.
        pt.MeasureText(g);
      }
    }
    //============================================================
    //
    private void Arrange(bool followLine, bool weighByArea, bool tryAllSlots) {
      // A new list of the same label objects: the steps below change those objects in place, so
      // unplaced sees the changed slots too, while labels keeps this list after placed is replaced
      // by snapshots.
      placed = new ArrayList(unplaced);
      int startTime = Environment.TickCount;
      ArrayList labels = placed;
      // Both ratios below are dx/dy; a zero dy gives an infinity, or NaN when dx is zero too, and
      // a NaN slope fails every comparison and lands in Slot7.
      if (followLine) {
        float lastX = float.NaN;
        float lastY = float.NaN;
        float prevX = float.NaN;
        float prevY = float.NaN;
        PointLabel last = null;
        int turns = 0;
        foreach (PointLabel p in labels) {
          Point anchor = p.GetAnchor();
          float x = anchor.X;
          float y = anchor.Y;
          // Only from the third label on are two earlier anchors known; the label placed is the
          // middle one, last, so the first and final labels keep their constructor slots.
          if (!float.IsNaN(lastX) && !float.IsNaN(prevX)) {
            double prevSlope = (lastX - prevX) / (lastY - prevY);
            double slope = (x - lastX) / (y - lastY);
            // Opposite signs mark a turn. Example: anchors (0,0), (10,10), (20,0) give prevSlope
            // 10/10 = 1 and slope 10/-10 = -1, product -1, so the label at (10,10) gets Slot1.
            if (prevSlope * slope < 0) {
              last.SetPlacement(prevSlope < 0 ? LabelSlot.Slot0 : LabelSlot.Slot1);
            } else {
              // turns grows once per middle label, turning or not, so the sign flips on every
              // other label; e.g. 0.1 gives Slot2 but -0.1 gives Slot3.
              if (turns % 2 == 1) slope *= -1;
              // Thresholds of 0.25, 1 and 4 split each sign into four slots; e.g. slope -2 lies
              // between -4 and -1 and gives Slot4.
              if (slope < 0) {
                if (slope > -1) {
                  last.SetPlacement(slope > -0.25 ? LabelSlot.Slot3 : LabelSlot.Slot5);
                } else {
                  last.SetPlacement(slope < -4 ? LabelSlot.Slot0 : LabelSlot.Slot4);
                }
              } else {
                if (slope < 1) {
                  last.SetPlacement(slope < 0.25 ? LabelSlot.Slot2 : LabelSlot.Slot6);
                } else {
                  last.SetPlacement(slope > 4 ? LabelSlot.Slot1 : LabelSlot.Slot7);
                }
              }
            }
            // Marks every side but the chosen one as blocked. TryPlaceAgainst adds the current
            // side to this mask, reaching All, so a collision only lengthens these labels'
            // leaders.
            last.SetSides(LabelSides.All & ~last.GetPlacementSides());
            turns++;
          }
          prevX = lastX;
          prevY = lastY;
          lastX = x;
          lastY = y;
          last = p;
        }
      } else if (tryAllSlots) {
        double best = double.PositiveInfinity;
        LabelSlot bestSlot = LabelSlot.Slot0;
        LabelSlot slot = LabelSlot.Slot0;
        foreach (PointLabel p in labels) {
          p.SetPlacement(LabelSlot.Slot0);
        }
        // slot is the last label's slot after advancing; since all labels move together it returns
        // to Slot0 after eight rounds and the loop ends.
        do {
          double score = 0;
          foreach (PointLabel p in labels) {
            // A label whose current side is blocked makes the whole slot unusable.
            if (!p.HasFreeSide()) {
              score = double.PositiveInfinity;
              break;
            }
            // q runs over all labels including p itself; with weighByArea false each overlapping
            // pair adds 1 instead of its area.
            foreach (PointLabel q in labels) {
              double area = p.GetOverlapArea(q);
              score += weighByArea ? area : area > 0 ? 1 : 0;
            }
          }
          if (score < best) {
            best = score;
            bestSlot = slot;
          }
          foreach (PointLabel p in labels) {
            p.NextPlacement();
            slot = p.GetPlacement();
          }
        } while (slot != LabelSlot.Slot0);
        // If every slot scored infinity, the labels are left in Slot0, where the eighth advance
        // put them.
        if (!double.IsPositiveInfinity(best)) {
          foreach (PointLabel p in labels) {
            p.SetPlacement(bestSlot);
          }
        }
      }
      // Number of labels that overlap at least one other label, the baseline for the first push
      // pass.
      int collisions = 0;
      foreach (PointLabel p in labels) {
        bool collides = false;
        foreach (PointLabel q in labels) {
          if (p == q) continue;
          if (p.Overlaps(q)) collides = true;
        }
        if (collides) collisions++;
      }
      bool moved;
      // Passes repeat while any label moved, no pass raised the collision count and the time
      // budget holds.
      do {
        moved = false;
        int previousCollisions = collisions;
        collisions = 0;
        try {
          foreach (PointLabel p in labels) {
            bool collides = false;
            foreach (PointLabel q in labels) {
              if (p == q) continue;
              if (!p.Overlaps(q)) continue;
              collides = true;
              if (p.TryPlaceAgainst(q)) moved = true;
            }
            if (collides) collisions++;
          }
        } catch {
          // Any exception in a pass ends the loop as though nothing moved.
          moved = false;
        }
        // A worse pass gets no snapshot; on the first pass placed is still the list built above,
        // whose labels this pass already changed.
        if (collisions > previousCollisions) break;
        // Clones freeze the current state, so later passes, which keep changing the objects in
        // labels, leave placed as it is.
        placed = new ArrayList();
        foreach (PointLabel p in labels) {
          placed.Add(p.Clone());
        }
        // Elapsed milliseconds since Arrange began, checked after each full pass.
        lastBad = Environment.TickCount - startTime;
        if (lastBad > maxTime) break;
      } while (moved);
      // moved is false when a pass changed nothing or threw; the check and hiding below run only
      // when the loop stopped early with moved still true.
      if (!moved) return;
      // With 10 labels and the default 0.5, more than 5 colliding labels make placed the unplaced
      // list itself.
      if (collisions > placed.Count * maxCollisions) {
        placed = unplaced;
      }
      // Of each overlapping visible pair met in this order, q is hidden; hidden labels then count
      // only through anchor-box overlaps, and Draw skips them.
      foreach (PointLabel p in placed) {
        foreach (PointLabel q in placed) {
          if (!p.IsVisible()) continue;
          if (!q.IsVisible()) continue;
          if (p == q) continue;
          if (!p.Overlaps(q)) continue;
          q.SetVisible(false);
        }
      }
    }
    private void ClearPlacements() {
      placed = null;
    }
    void Repaint() {
      // The ambient object must also implement IAmbientDisplay for the cast to succeed.
      if (ambient != null) {
        ((IAmbientDisplay)ambient).Repaint();
      }
    }
    internal void DisableAutoArrange() {
      // Calling this twice before RestoreAutoArrange saves false the second time, so the restore
      // leaves it off.
      autoArrangeTemp = autoArrange;
      autoArrange = false;
    }
    internal void RestoreAutoArrange() {
      autoArrange = autoArrangeTemp;
      // The cache is dropped even if auto-arrange stays off.
      ClearPlacements();
      if (autoArrange) Repaint();
    }
    //============================================================
    //
    /// <summary>
    /// This integer can be used to restrict the time the PointLabelOrganizer
    /// spends trying to find a good arrangement. 50 ms is the default.
    /// </summary>
    [EldevexDescription("PointLabelOrganizer.MaximumTime")]
    [DefaultValue(MAXTIMEDEF)]
    [NotifyParentProperty(true)]
    public int MaximumTime {
      get {
        return maxTime;
      }
      set {
        // Unlike the other setters this neither drops the cache nor repaints; the new budget
        // applies at the next arrangement.
        maxTime = value;
      }
    }
    /// <summary>
    /// This double indicates the maximum fraction of existing label collisions the PointLabelOrganizer will accept. 
    /// As the value increases, the chance of collisions increases.
    /// </summary>
    [EldevexDescription("PointLabelOrganizer.MaximumCollisions")]
    [DefaultValue(TINY)]
    [NotifyParentProperty(true)]
    public double MaximumCollisions {
      get {
        return maxCollisions;
      }
      set {
        maxCollisions = value;
        ClearPlacements();
        Repaint();
      }
    }
    [EldevexDescription("PointLabelOrganizer.Enabled")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    public bool Enabled {
      get {
        return enabled;
      }
      set {
        enabled = value;
        ClearPlacements();
        Repaint();
      }
    }
    /// <summary>
    /// When true, the organizer arranges the point labels when the chart is drawn.
    /// </summary>
    [EldevexDescription("PointLabelOrganizer.AutoArrange")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    public bool AutoArrange {
      get {
        return autoArrange;
      }
      set {
        autoArrange = value;
        // Turning arrangement on also sets enabled; turning it off leaves enabled as is.
        if (autoArrange) enabled = true;
        ClearPlacements();
        Repaint();
      }
    }
    /// <summary>
    /// When true, allows caching of previous point label arrangements, so labels will not move unless they must
    /// due to something changing in the chart, either a chart model property or data in the chart. This
    /// makes the arrangement more visually stable.
    /// </summary>
    [DefaultValue(true)]
    [NotifyParentProperty(true)]
    [EldevexDescription("PointLabelOrganizer.Cache")]
    public bool Cache {
      get {
        return cache;
      }
      set {
        cache = value;
        // Turning caching on only stops DisposeLabels from dropping placed; nothing is rebuilt
        // here.
        if (!cache) {
          ClearPlacements();
        }
      }
    }
    //============================================================
    //
    class PointLabel : IDisposable {
      //------------------------------------------------------------
      //
      Point textPoint;
      /// <summary>
      /// One label with its anchor, text, style and current slot; these hold the measured text size
      /// cast to int, zero until MeasureText runs.
      /// </summary>
      int stringWidth;
      int stringHeight;
      string label;
      Brush brush;
      Pen pen;
      Color color;
      Font font;
      /// <summary>
      /// length is the current leader distance, grown by TryPlaceAgainst; unitLength keeps the
      /// starting value for Equals.
      /// </summary>
      int length;
      int unitLength;
      /// <summary>
      /// angle is the current index into DRAWPROPS; savAngle is the slot TryPlaceAgainst restarts
      /// from, set by the constructor and SetPlacement.
      /// </summary>
      int angle;
      int savAngle;
      /// <summary>
      /// newLoc is the mask of sides blocked in the current pass, built up by TryPlaceAgainst; loc
      /// is the mask it resets to.
      /// </summary>
      LabelSides newLoc;
      LabelSides loc;
      /// <summary>
      /// Visibility flag read by IsVisible and Overlaps; starts true.
      /// </summary>
      bool lastBad;
      //============================================================
      //
      public PointLabel(DrawText drawText, string label, Point textPoint, int length, Font font, Brush brush, Pen pen) {
        this.label = label;
        this.textPoint = textPoint;
        this.unitLength = this.length = length;
        this.lastBad = true;
        this.font = font;
        this.brush = brush;
        this.pen = pen;
        this.color = drawText.Color;
        // The eight alignment pairs in DRAWPROPS are distinct, and Center/Center matches none,
        // which leaves slot 0.
        for (int i = 0; i < DRAWPROPS.Length; i++) {
          if (DRAWPROPS[i].HorizontalAlignment != drawText.Alignment) continue;
          if (DRAWPROPS[i].VerticalAlignment != drawText.LineAlignment) continue;
          angle = savAngle = i;
        }
      }
      //============================================================
      //
      public void Dispose() {
        // Only the brush and pen are disposed; the font is left alone.
        if (this.brush != null) {
          this.brush.Dispose();
        }
        if (this.pen != null) {
          this.pen.Dispose();
        }
      }
      /// <summary>
      /// Keeps this label's placement while taking the other label's brush and pen references.
      /// </summary>
      public void CopyStyleFrom(PointLabel labelTxt) {
        brush = labelTxt.brush;
        pen = labelTxt.pen;
      }
      public override bool Equals(Object obj) {
        PointLabel cmp = obj as PointLabel;
        if (cmp == null) return false;
        // Current slot, grown length and visibility are not compared, so a moved cached label
        // still matches the fresh one.
        if (textPoint != cmp.textPoint) return false;
        if (label != cmp.label) return false;
        if (font != cmp.font) return false;
        if (savAngle != cmp.savAngle) return false;
        return unitLength == cmp.unitLength;
      }
      public override int GetHashCode() {
        return base.GetHashCode();
      }
      public Point GetAnchor() {
        return textPoint;
      }
      public LabelSides GetCurrentSides() {
        return newLoc;
      }
      public void SetSides(LabelSides value) {
        loc = newLoc = value;
      }
      public Rectangle GetBounds() {
        RectangleF sRect = GetBoundsF();
        return new Rectangle((int)sRect.Left, (int)sRect.Top, (int)sRect.Width, (int)sRect.Height);
      }
      public RectangleF GetBoundsF() {
        // Example: anchor (100,50), length 10, text 40x15, East (angle 0): offsetX 10, offsetY 0,
        // giving left 110 and top 50 - 16/2 = 42.
        double angle = DRAWPROPS[this.angle].Angle;
        LabelSides mode = DRAWPROPS[this.angle].Side;
        double angleRad = angle / 180 * Math.PI;
        // At 90, 180 and 270 degrees the near-zero cosine or sine times length casts to 0.
        int offsetX = (int)(Math.Cos(angleRad) * length);
        int offsetY = (int)(Math.Sin(angleRad) * length);
        float left = textPoint.X;
        float top = textPoint.Y;
        //------------------------------------------
        //
        switch (mode) {
          case LabelSides.SouthEast:
            return new RectangleF(left - (stringWidth - offsetX), top - (stringHeight + offsetY), stringWidth, stringHeight);
          case LabelSides.South:
            return new RectangleF(left - (stringWidth + 1) / 2, top - (stringHeight + offsetY), stringWidth, stringHeight);
          case LabelSides.SouthWest:
            return new RectangleF(left + offsetX, top - (stringHeight + offsetY), stringWidth, stringHeight);
          case LabelSides.West:
            return new RectangleF(left - (stringWidth - offsetX), top - (stringHeight + 1) / 2, stringWidth, stringHeight);
          case LabelSides.East:
            return new RectangleF(left + offsetX, top - (stringHeight + 1) / 2, stringWidth, stringHeight);
          case LabelSides.NorthWest:
            return new RectangleF(left - (stringWidth - offsetX), top - offsetY, stringWidth, stringHeight);
          case LabelSides.North:
            return new RectangleF(left - (stringWidth + 1) / 2, top - offsetY, stringWidth, stringHeight);
          case LabelSides.NorthEast:
            return new RectangleF(left + offsetX, top - offsetY, stringWidth, stringHeight);
        }
        // Not reached for the eight DRAWPROPS entries, each of which has one of the handled sides.
        return new RectangleF(left, top, stringWidth, stringHeight);
      }
      /// <summary>
      /// The point where the leader starts: the corner or edge midpoint of the rectangle on the
      /// side facing the anchor.
      /// </summary>
      public Point GetConnectionPoint() {
        LabelSides mode = DRAWPROPS[this.angle].Side;
        Rectangle tRect = GetBounds();
        switch (mode) {
          case LabelSides.SouthEast:
            return new Point(tRect.Right, tRect.Bottom);
          case LabelSides.South:
            return new Point((tRect.Left + tRect.Right + 1) / 2, tRect.Bottom);
          case LabelSides.SouthWest:
            return new Point(tRect.Left, tRect.Bottom);
          case LabelSides.West:
            return new Point(tRect.Right, (tRect.Bottom + tRect.Top + 1) / 2);
          case LabelSides.East:
            return new Point(tRect.Left, (tRect.Bottom + tRect.Top + 1) / 2);
          case LabelSides.NorthWest:
            return new Point(tRect.Right, tRect.Top);
          case LabelSides.North:
            return new Point((tRect.Left + tRect.Right + 1) / 2, tRect.Top);
          case LabelSides.NorthEast:
            return new Point(tRect.Left, tRect.Top);
        }
        return Point.Empty;
      }
      public bool Overlaps(PointLabel compare) {
        RectangleF thisStringBounds = this.GetBoundsF();
        RectangleF cmpStringBounds = compare.GetBoundsF();
        //
        if (lastBad && compare.lastBad && thisStringBounds.IntersectsWith(cmpStringBounds)) {
          return true;
        }
        //
        Point thisTextPoint = this.GetAnchor();
        RectangleF stickBoundsTextPoint = new RectangleF(thisTextPoint.X - 3, thisTextPoint.Y - 3, 6, 6);
        Point cmpTextPoint = compare.GetAnchor();
        RectangleF stickBoundsCmpTextPoint = new RectangleF(cmpTextPoint.X - 3, cmpTextPoint.Y - 3, 6, 6);
        //
        if (thisStringBounds.IntersectsWith(stickBoundsCmpTextPoint)) {
          return true;
        }
        return cmpStringBounds.IntersectsWith(stickBoundsTextPoint);
      }
      public double GetOverlapArea(PointLabel compare) {
        RectangleF thisStringBounds = this.GetBoundsF();
        RectangleF cmpStringBounds = compare.GetBoundsF();
        //
        Point thisTextPoint = this.GetAnchor();
        RectangleF stickBoundsTextPoint = new RectangleF(thisTextPoint.X - 3, thisTextPoint.Y - 3, 6, 6);
        Point cmpTextPoint = compare.GetAnchor();
        RectangleF stickBoundsCmpTextPoint = new RectangleF(cmpTextPoint.X - 3, cmpTextPoint.Y - 3, 6, 6);
        //
        thisStringBounds.Intersect(stickBoundsCmpTextPoint);
        cmpStringBounds.Intersect(stickBoundsTextPoint);
        //
        RectangleF sticksIntersectionRect = thisStringBounds;
        sticksIntersectionRect.Intersect(cmpStringBounds);
        //
        return sticksIntersectionRect.Width * sticksIntersectionRect.Height +
            thisStringBounds.Width * thisStringBounds.Height +
            cmpStringBounds.Width * cmpStringBounds.Height;
      }
      public LabelSlot GetPlacement() {
        // LabelSlot values are DRAWPROPS indexes, e.g. Slot2 is the East entry.
        return (LabelSlot)angle;
      }
      public void SetPlacement(LabelSlot value) {
        // Also moves the restart slot, so TryPlaceAgainst starts searching from here.
        savAngle = angle = (int)value;
      }
      public bool IsVisible() {
        return lastBad;
      }
      public void SetVisible(bool value) {
        lastBad = value;
      }
      public override string ToString() {
        return label;
      }
      public void MeasureText(IGraphicsEx g) {
        SizeF layoutSize = g.MeasureString(label, font);
        stringWidth = (int)layoutSize.Width;
        stringHeight = (int)layoutSize.Height;
      }
      public bool HasFreeSide() {
        LabelSides sides = GetPlacementSides();
        // True when the side of the current slot is not in the blocked mask.
        return (sides & newLoc) == 0;
      }
      public void NextPlacement() {
        // Wraps from the eighth entry back to 0.
        angle = (angle + 1) % DRAWPROPS.Length;
      }
      public LabelSides GetPlacementSides() {
        return DRAWPROPS[angle].Side;
      }
      public void ResolveSides(RectangleF rect) {
        int saved = angle;
        int count = DRAWPROPS.Length;
        // Each slot whose bounds do not lie fully inside rect is marked blocked; the current slot
        // is restored afterwards.
        loc = 0;
        for (angle = 0; angle < count; angle++) {
          if (rect.Contains(GetBounds())) continue;
          loc |= DRAWPROPS[angle].Side;
        }
        angle = saved;
        newLoc = loc;
      }
      public bool TryPlaceAgainst(PointLabel current) {
        Point thisTextPoint = GetAnchor();
        Point curTextPoint = current.GetAnchor();
        // Direction from this anchor to the other one, converted to degrees in 0 to 360.
        double epts = Math.Atan2((double)(curTextPoint.Y - thisTextPoint.Y), (double)(curTextPoint.X - thisTextPoint.X));
        double angle = epts * (180 / Math.PI);
        if (angle < 0) angle += 360;
        //------------------------------------------------------------
        if (angle < 22) {
          newLoc |= LabelSides.East;
        } else if (angle < 67.5) {
          newLoc |= LabelSides.SouthWest;
        } else if (angle < 112.5) {
          newLoc |= LabelSides.South;
        } else if (angle < 157.5) {
          newLoc |= LabelSides.SouthEast;
        } else if (angle < 202.5) {
          newLoc |= LabelSides.West;
        } else if (angle < 247.5) {
          newLoc |= LabelSides.NorthWest;
        } else if (angle < 292.5) {
          newLoc |= LabelSides.North;
        } else if (angle < 337.5) {
          newLoc |= LabelSides.NorthEast;
        } else {
          newLoc |= LabelSides.East;
        }
        // The current side also counts as blocked, forcing a move.
        newLoc |= GetPlacementSides();
        // With all eight sides blocked, the leader grows by one, the mask resets to loc and the
        // restart slot is restored; true makes the caller run another pass.
        if (newLoc == LabelSides.All) {
          length++;
          newLoc = loc;
          this.angle = savAngle;
          return true;
        }
        this.angle = savAngle;
        bool moved = false;
        // Ends within eight steps because the mask is not All, so some slot's side is clear; moved
        // is true only when the restart slot was blocked.
        while (!HasFreeSide()) {
          NextPlacement();
          moved = true;
        }
        return moved;
      }
      public PointLabel Clone() {
        PointLabel newPoint = (PointLabel)MemberwiseClone();
        // The copy keeps the current state; afterwards this object's mask resets to loc and its
        // slot to 0, while savAngle stays.
        newLoc = loc;
        angle = 0;
        return newPoint;
      }
      //============================================================
      //
      public void Draw(IGraphicsEx g, StringFormat sf) {
        // Fill and border only when a brush or pen was given; the pen also draws the leader from
        // the connection point to the anchor.
        Rectangle textRectangle = GetBounds();
        if (brush != null) {
          g.FillRectangle(brush, textRectangle);
        }
        if (pen != null) {
          g.DrawRectangle(pen, textRectangle);
          Point sticked = this.GetConnectionPoint();
          g.DrawLine(pen, sticked.X, sticked.Y, textPoint.X, textPoint.Y);
        }
        // A brush is made per draw from the DrawText color and disposed right after.
        Brush textBrush = new SolidBrush(this.color);
        g.DrawString(label, font, textBrush, (RectangleF)textRectangle, sf);
        textBrush.Dispose();
      }
      /// <summary>
      /// One entry per slot, indexed by LabelSlot: alignment pair for matching DrawText, side bit,
      /// and offset angle in degrees. Each side bit appears once, so together they make All.
      /// </summary>
      static LabelPlacement[] DRAWPROPS = new LabelPlacement[] {
          new LabelPlacement(StringAlignment.Center, StringAlignment.Far   , LabelSides.South    , 90.0),
          new LabelPlacement(StringAlignment.Center, StringAlignment.Near  , LabelSides.North    , 270.0),
          new LabelPlacement(StringAlignment.Near  , StringAlignment.Center, LabelSides.East     , 0.0),
          new LabelPlacement(StringAlignment.Far   , StringAlignment.Center, LabelSides.West     , 180.0),
          new LabelPlacement(StringAlignment.Far   , StringAlignment.Far   , LabelSides.SouthEast, 135.0),
          new LabelPlacement(StringAlignment.Near  , StringAlignment.Far   , LabelSides.SouthWest, 45.0),
          new LabelPlacement(StringAlignment.Far   , StringAlignment.Near  , LabelSides.NorthWest, 225.0),
          new LabelPlacement(StringAlignment.Near  , StringAlignment.Near  , LabelSides.NorthEast, 315.0),
        };

      /// <summary>
      /// Angle is in degrees; GetBoundsF converts it to radians.
      /// </summary>
      struct LabelPlacement {
        public StringAlignment HorizontalAlignment;
        public StringAlignment VerticalAlignment;
        public LabelSides Side;
        public double Angle;
        public LabelPlacement(StringAlignment alignment, StringAlignment lineAlignment, LabelSides side, double angle) {
          this.HorizontalAlignment = alignment;
          this.VerticalAlignment = lineAlignment;
          this.Side = side;
          this.Angle = angle;
        }
      }
    }
    /// <summary>
    /// Single-bit flags, one per slot, combined into blocked masks; All (255) has all eight bits.
    /// </summary>
    enum LabelSides {
      SouthEast = 1,
      South = 2,
      SouthWest = 4,
      West = 8,
      East = 16,
      NorthWest = 32,
      North = 64,
      NorthEast = 128,
      All = 255,
    }
    /// <summary>
    /// Values double as DRAWPROPS indexes, so slot and index convert by a plain cast.
    /// </summary>
    enum LabelSlot {
      Slot0 = 0,
      Slot1 = 1,
      Slot2 = 2,
      Slot3 = 3,
      Slot4 = 4,
      Slot5 = 5,
      Slot6 = 6,
      Slot7 = 7,
    }
  }
}
