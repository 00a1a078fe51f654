/*
 * Keeps the highlight flags of one highlightable object and passes its mouse events to the
 * highlight manager from the ambient, which SetAmbient must supply before any mouse or highlight
 * call. Enter, move, hover and leave notices, series point highlighting, clearing and locking
 * reach the manager only while Enabled3 is set. The owner's HighlightingHandler is subscribed to
 * the manager's Highlighted event only while the control is visible and Persistent is set, and
 * UpdateBinding re-checks this whenever one of those changes. The low three bits copy the
 * manager's mode, and Links with ClickToOpen together turn on the hand cursor and Url events over
 * links.
 */
namespace DravoTec.WinForms {
  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  /// <summary>
  /// Implements behavior related to legend UI object highlighting.
  /// </summary>
  public class HighlightLegendAttributes : IPersistable, IRequiresAmbient {
    [Flags]
    internal enum HighlightFlags {
      Links = 1 << 5,
      Enabled3 = 1 << 8,
      Persistent = 1 << 9,
      ClickToOpen = 1 << 10,
      /// <summary>
      /// Links is left out of both masks, so it is not stored; SerializeFlags keeps its current
      /// value, as it does the mode bits.
      /// </summary>
      DefaultFlags = Enabled3 | Persistent | ClickToOpen,
      AllFlags = Enabled3 | Persistent | ClickToOpen
    }
    HighlightFlags flags;
    HighlightOwner target;
    IAmbient ambient;
    IHighlightManager highlightManager;
    HighlightEventHandler eventHandler;
    bool visible;
    Control control;

    /// <summary>
    /// Initializes a new instance of the <see cref="HighlightLegendAttributes"/> class.
    /// </summary>
    public HighlightLegendAttributes() {
    }

    /// <summary>
    /// Unlike the parameterless constructor, which leaves every flag cleared and the target null,
    /// this one starts from DefaultFlags, so highlighting is enabled, persistent and click-to-open.
    /// </summary>
    internal HighlightLegendAttributes(HighlightOwner target) {
      Clear();

      this.target = target;
    }

    void IPersistable.Serialize(bool load, IPersistBase ib) {
      SerializeFlags(ib);
    }

    internal HighlightOwner Target {
      get { return target; }
      set { target = value; }
    }

    /// <summary>
    /// The manager and its mode are taken here, and only then can UpdateBinding subscribe, since it
    /// does nothing while the manager is null.
    /// </summary>
    void IRequiresAmbient.SetAmbient(IAmbient ambient) {
      this.ambient = ambient;

      highlightManager = this.ambient.HighlightManager;
      SetHighlightMode(highlightManager.Mode);

      UpdateBinding();
    }

    internal IAmbient Ambient {
      get { return ambient; }
    }
    /// <summary>
    /// For internal use only.
    /// </summary>
    /// <param name="ib">A <see cref="IPersistBase"/> value.</param>
    internal void SerializeFlags(IPersistBase ib) {
      // Masking with DefaultFlags keeps the mode bits and Links out of the stored value, and the
      // assignment keeps their current values while taking the stored flags from the store.
      flags = (flags & ~HighlightFlags.DefaultFlags) | ((HighlightFlags)ib.Serialize("Flags", (Enum)(flags & HighlightFlags.DefaultFlags), (Enum)HighlightFlags.DefaultFlags) & HighlightFlags.DefaultFlags);
    }

    void Clear() {
      flags = HighlightFlags.DefaultFlags; // default values
    }

    /// <summary>
    /// Gets or sets a value indicating whether highlight is enabled.
    /// </summary>
    public bool Enabled {
      get { return (flags & HighlightFlags.Enabled3) != 0; }
      // Persistent is switched together with Enabled3, so turning highlighting off also drops the
      // Highlighted subscription at once.
      set {
        if (value)
          flags |= HighlightFlags.Enabled3 | HighlightFlags.Persistent;
        else
          flags &= ~(HighlightFlags.Enabled3 | HighlightFlags.Persistent);
        UpdateBinding();
      }
    }
    internal Control Control {
      get => control;
      // A null control leaves the stored visibility and the subscription as they were.
      set {
        control = value;
        if (control != null) {
          visible = control.Visible;
          UpdateBinding();
        }
      }
    }

    internal IHighlightManager HighlightManager =>
        highlightManager;

    internal void UpdateHover(MouseEventArgs mouseArgs, IHighlightSource highlightSource) {
      if ((flags & HighlightFlags.Enabled3) != 0)
        highlightManager.OnMouseMove(mouseArgs.X, mouseArgs.Y, highlightSource);
      // Both bits must be set; the control must then be non-null, as its cursor is replaced on
      // every move, with the arrow shown away from links.
      if ((flags & (HighlightFlags.Links | HighlightFlags.ClickToOpen)) == (HighlightFlags.Links | HighlightFlags.ClickToOpen)) {
        Cursor cursor = FindUrlUIObject(mouseArgs.X, mouseArgs.Y, highlightSource) != null ? Cursors.Hand : Cursors.Arrow;
        control.Cursor = cursor;
      }
    }
    internal void NotifyMouseLeave(IHighlightSource highlightSource) {
      if ((flags & HighlightFlags.Enabled3) != 0)
        highlightManager.OnMouseLeave(highlightSource);
    }

    internal void NotifyMouseEnter(IHighlightSource highlightSource) {
      if ((flags & HighlightFlags.Enabled3) != 0)
        highlightManager.OnMouseEnter(highlightSource);
    }

    internal void NotifyMouseHover(IHighlightSource highlightSource) {
      if ((flags & HighlightFlags.Enabled3) != 0)
        highlightManager.OnMouseHover(control, highlightSource);
    }

    internal void HandleClick(MouseEventArgs mouseArgs, IHighlightSource highlightSource) {
      IUIObject link = null;
      if ((flags & (HighlightFlags.Links | HighlightFlags.ClickToOpen)) == (HighlightFlags.Links | HighlightFlags.ClickToOpen))
        link = FindUrlUIObject(mouseArgs.X, mouseArgs.Y, highlightSource);
      if (link != null) {
        highlightManager.GenerateEvent(HighlightEvent.Url, link);
      }
    }

    internal void SetControlVisible(bool visible) {
      this.visible = visible;
      UpdateBinding();
    }

    /// <summary>
    /// Bits 0 to 2 are cleared and refilled from the mode, and the higher flags are kept; a mode of
    /// value 13 stores only 5, as 13 &amp; 7 is 5.
    /// </summary>
    internal void SetHighlightMode(HighlightModes mode) {
      flags &= (HighlightFlags)~7;
      flags |= (HighlightFlags)((int)mode & 7);
    }

    /// <summary>
    /// The point is hit-tested in Immediate mode, and the object found is returned only when its
    /// hint string is an ILink whose FinalUrl is not null.
    /// </summary>
    IUIObject FindUrlUIObject(int x, int y, IHighlightSource highlightSource) {
      var hie = new HighlightEventArgs();
      hie.Mode = HighlightModes.Immediate;
      if (!highlightSource.IsHighlight(null, new Point(x, y), hie))
        return null;
      IUIObject uiObject = highlightManager.GetUIObject(hie);
      if (uiObject == null)
        return null;
      ILink link = uiObject.GetValue(UIValue.HintString) as ILink;
      if (link == null)
        return null;
      if (link.FinalUrl == null)
        return null;
      return uiObject;
    }

    /// <summary>
    /// Calling this again changes nothing, as the eventHandler field guards against a second
    /// subscription; subscribing reads target, so it must be set by then, and the mode is copied
    /// again in case it changed.
    /// </summary>
    void UpdateBinding() {
      if (visible && (flags & HighlightFlags.Persistent) != 0) {
        if (eventHandler == null && highlightManager != null) {
          eventHandler = new HighlightEventHandler(target.HighlightingHandler);
          highlightManager.Highlighted += eventHandler;
          SetHighlightMode(highlightManager.Mode);
        }
      }
      else if (eventHandler != null) {
        if (highlightManager != null)
          highlightManager.Highlighted -= eventHandler;
        eventHandler = null;
      }
    }
    internal void HighlightSeriesPoint(Chart chart, int seriesIndex, int pointIndex) {
      if ((flags & HighlightFlags.Enabled3) != 0) {
        // The mode given to the constructor is replaced by Immediate before the item is
        // highlighted.
        var hightlightEventArgs = new HighlightEventArgs(HighlightModes.On);
        hightlightEventArgs.Resolver = new SeriesPointResolver(chart, seriesIndex, pointIndex);
        hightlightEventArgs.Mode = HighlightModes.Immediate;
        highlightManager.HighlightItem(target, hightlightEventArgs);
      }
    }

    internal void RemoveHighlight() {
      if ((flags & HighlightFlags.Enabled3) != 0)
        highlightManager.ClearHighlight(target);
    }

    internal void LockHighlight(int lockFlags) {
      if ((flags & HighlightFlags.Enabled3) != 0)
        highlightManager.Lock(lockFlags);
    }
  }
}
