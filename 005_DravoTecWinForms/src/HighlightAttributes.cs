/*
 * Tracks which chart item is highlighted and changes the highlight in response to mouse, keyboard
 * and API calls. Mouse events from an IHighlightSource arrive through OnMouseMove, OnMouseHover
 * and OnMouseLeave, which hit-test through the source and then call _HighlightItem or
 * _DisableHighlight; both replace the current resolver and report the change through _Event, which
 * raises Highlighting and then Highlighted. A single flags field holds the persisted options
 * (enabled, dimmed, ignore point attributes) and the runtime state (url, mouse active, ignoring,
 * hover pending, queued), and its low three bits are copied into mode. A Lock counter suspends
 * mouse highlighting while a highlight set by HighlightItem is shown, and ApplyHighlight layers
 * gallery and user PointAttributes onto the items being drawn.
 */
namespace DravoTec.WinForms {
  using System.Windows.Forms;
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Resources;
  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;
  /// <summary>
  /// Provides access to highlight properties of the chart.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class HighlightAttributes : IHighlightManager, IDisposable, IPersistable, IRequiresAmbient {
    /// <summary>
    /// Selects the flag bits below 8, which are Dimmed2 and Url2; _HighlightItem, _DisableHighlight
    /// and RefreshHighlightModes copy these bits into mode.
    /// </summary>
    const HighlightFlags ModeMask = (HighlightFlags)7;

    // Instance members
    HighlightModes mode;
    HighlightSpeed speed = HighlightSpeed.Normal;
    HighlightFlags flags = HighlightFlags.Default;
    IHighlightSource source;
    Chart Chart;
    /// <summary>
    /// Nesting count kept by Lock; while it is nonzero MouseActive stays cleared and Enabled only
    /// changes Enabled2.
    /// </summary>
    int counter;
    /// <summary>
    /// Resolver of the item currently highlighted; _DisableHighlight sets it to null when the
    /// highlight is dropped.
    /// </summary>
    IHighlightResolver resolver;
    /// <summary>
    /// Number of hover ticks since the last move, leave or entry; OnMouseHover compares it with
    /// (int)speed.
    /// </summary>
    int mouseTimeout;
    /// <summary>
    /// highlightAttributes is set by the user and persisted; lockedAttributes is supplied by the
    /// gallery and reloaded in ApplyHighlight.
    /// </summary>
    PointAttributes highlightAttributes, lockedAttributes;
    Gallery gallery;
    /// <summary>
    /// Mode seen by the last ApplyHighlight call, so that a change of mode forces the gallery
    /// attributes to be fetched again.
    /// </summary>
    HighlightModes lastMode;
    public HighlightAttributes() : this(   /* Chart */ null) {
    }
    /// <summary>
    /// Chart may be null when the public constructor is used; SetAmbient assigns it later.
    /// </summary>
    internal HighlightAttributes(Chart Chart) {
      this.Chart = Chart;
    }
    /// <summary>
    /// Casting -1 to Gallery makes the comparison in ApplyHighlight fail for any attrs.gallery
    /// other than -1, so the gallery attributes are fetched again.
    /// </summary>
    private void Init() {
      lockedAttributes = null;
      gallery = (Gallery)(-1);
    }

    #region IDisposable
    /// <summary>
    /// Disposes the user attributes and then drops the cached gallery attributes through Init.
    /// </summary>
    void IDisposable.Dispose() {
      if (highlightAttributes != null) {
        ((IDisposable)highlightAttributes).Dispose();
      }
      Init();
    }
    #endregion

    #region IPersistable
    void IPersistable.Serialize(bool isSaving, IPersistBase persist) {
      // Only the Persisted bits are written, so saving with Default|Queued stores Default; on load
      // the stored value replaces flags entirely, which clears Url2, Ignoring, HoverPending and
      // Queued and sets MouseActive from the file regardless of counter.
      HighlightFlags persistedFlags = (HighlightFlags)persist.Serialize("Flags", flags & HighlightFlags.Persisted, HighlightFlags.Default);
      if (!isSaving) {
        flags = persistedFlags;
      }
      speed = (HighlightSpeed)persist.Serialize("Speed", speed, HighlightSpeed.Normal);
      highlightAttributes = (PointAttributes)persist.Serialize("PointAttributes", highlightAttributes, null, default(ObjFlags));
    }
    #endregion IPersistable

    #region IRequiresAmbient
    /// <summary>
    /// If the ambient object is not a Chart, Chart becomes null.
    /// </summary>
    void IRequiresAmbient.SetAmbient(IAmbient ambient) {
      Chart = ambient as Chart;
    }
    #endregion

    #region IHighlightManager
    void IHighlightManager.HighlightItem(object sender, HighlightEventArgs e) {
      _HighlightItem(sender, e, true);
    }

    /// <summary>
    /// Resets the hover count so that a hover only fires once the mouse has rested again. When the
    /// item under the cursor has a different resolver, Immediate mode switches to it at once;
    /// otherwise the current highlight is dropped and the new item waits for a hover. ResetMouse
    /// runs whenever the highlight was dropped or a pending hover was consumed, so the source
    /// restarts its hover timing.
    /// </summary>
    void IHighlightManager.OnMouseMove(int x, int y, IHighlightSource source) {
      if ((flags & HighlightFlags.MouseActive) == 0) {
        return;
      }
      bool highlightToggled = false;
      // A hover deferred while ignoring was recorded as HoverPending; the first move consumes it.
      if ((flags & HighlightFlags.HoverPending) != 0) {
        flags &= ~HighlightFlags.HoverPending;
        highlightToggled = true;
      }
      mouseTimeout = 0;
      if (this.IsHighlighting) {
        HighlightEventArgs e = new HighlightEventArgs();
        if (source.IsHighlight(Chart, new Point(x, y), e)) {
          if (!resolver.Equals(e.Resolver)) {
            if ((e.Mode & HighlightModes.Immediate) != 0) {
              _HighlightItem(source, e, false);
            } else {
              _DisableHighlight(source, false);
              highlightToggled = true;
            }
          }
        } else {
          _DisableHighlight(source, false);
          highlightToggled = true;
        }
      }
      if (highlightToggled) {
        source.ResetMouse();
      }
    }
    /// <summary>
    /// Each hover adds one to mouseTimeout, and the item is only evaluated once the count reaches
    /// (int)speed. If speed converts to 3, the first two hovers just call ResetMouse to ask for
    /// another hover and the third runs the hit test. The count is not reset here, so later hovers
    /// evaluate each time until a move or leave.
    /// </summary>
    void IHighlightManager.OnMouseHover(object sender, IHighlightSource source) {
      if ((flags & HighlightFlags.MouseActive) == 0) {
        return;
      }
      if (Chart.Capture) {
        return;
      }
      mouseTimeout++;
      if (mouseTimeout < (int)speed) {
        source.ResetMouse();
        return;
      }
      // While ignoring, the first hover that would evaluate only swaps Ignoring for HoverPending
      // and highlights nothing.
      if ((flags & HighlightFlags.Ignoring) != 0) {
        flags &= ~HighlightFlags.Ignoring;
        flags |= HighlightFlags.HoverPending;
        return;
      }
      // Uses the current cursor position in the sender's client coordinates, so sender has to be a
      // Control.
      Point pt = ((Control)sender).PointToClient(Control.MousePosition);
      HighlightEventArgs he = new HighlightEventArgs();
      if (source.IsHighlight(this.Chart, pt, he)) {
        _HighlightItem(source, he, false);
      } else {
        _DisableHighlight(source, false);
        source.ResetMouse();
      }
    }
    /// <summary>
    /// Drops the highlight, unless mouse highlighting is inactive or locked, and restarts hover
    /// counting.
    /// </summary>
    void IHighlightManager.OnMouseLeave(IHighlightSource source) {
      if ((flags & HighlightFlags.MouseActive) == 0) {
        return;
      }
      mouseTimeout = 0;
      _DisableHighlight(source, false);
    }
    /// <summary>
    /// Only acts while ignoring: the first entry records the source if Ignore was given none, and
    /// entering a different source ends ignoring; re-entering the same source keeps it.
    /// </summary>
    void IHighlightManager.OnMouseEnter(IHighlightSource source) {
      if ((flags & HighlightFlags.Ignoring) == 0) {
        return;
      }
      if (this.source == null) {
        this.source = source;
        return;
      }
      if (this.source != source) {
        flags &= ~HighlightFlags.Ignoring;
        this.source = null;
      }
    }
    
    IHighlightResolver IHighlightManager.Resolver { 
      get { 
        return resolver;
      }
    }
    /// <summary>
    /// With no resolver nothing is highlighted, so every item reports Normal.
    /// </summary>
    HighlightState IHighlightManager.GetState(HighlightType type, object objRef) {
      if (resolver == null) {
        return HighlightState.Normal;
      }
      return resolver.GetState(type, objRef);
    }
    Highlightable IHighlightManager.CanHighlight(HighlightType type, object objRef) {
      if (resolver == null) {
        return Highlightable.No;
      }
      return resolver.CanHighlight(type, objRef);
    }
    HighlightModes IHighlightManager.Mode { 
      get { 
        return mode;
      }
    }

    /// <summary>
    /// When the gallery or the mode differs from the previous call, the gallery's highlight
    /// attributes for attrs.galleryIndex are looked up again. The gallery attributes are applied
    /// first and the user's PointAttributes second.
    /// </summary>
    void IHighlightManager.ApplyHighlight(AttributesBase attrs) {
      if (gallery != attrs.gallery || lastMode != mode) {
        lastMode = mode;
        gallery = attrs.gallery;
        Init();
        lockedAttributes = (PointAttributes)attrs.galleryType.GetAttr(attrs.galleryIndex, GalleryAttribute.Highlight, this, null);
      }
      if (lockedAttributes != null) {
        lockedAttributes.Apply(attrs);
      }
      if (highlightAttributes != null) {
        highlightAttributes.Apply(attrs);
      }
    }
    /// <summary>
    /// Turns on ignoring for the given source; OnMouseEnter and OnMouseHover end it later.
    /// </summary>
    void IHighlightManager.Ignore(IHighlightSource source) {
      flags |= HighlightFlags.Ignoring;
      this.source = source;
      if (source != null) {
        source.ResetMouse();
      }
    }

    IUIObject IHighlightManager.GetUIObject(HighlightEventArgs e) {
      return null;
    }
    /// <summary>
    /// Adds value to counter. Going from 0 to a positive count clears MouseActive; returning to 0
    /// with a negative value restores it from Enabled2. Example: Lock(2) and then Lock(-1) leaves
    /// counter at 1 and the mouse still off; a further Lock(-1) reaches 0 and turns the mouse back
    /// on if Enabled is set.
    /// </summary>
    int IHighlightManager.Lock(int value) {
      if (counter == 0 && value > 0) {
        flags &= ~HighlightFlags.MouseActive;
      }
      counter += value;
      if (counter == 0 && value < 0) {
        if ((flags & HighlightFlags.Enabled2) != 0) {
          flags |= HighlightFlags.MouseActive;
        } else {
          flags &= ~HighlightFlags.MouseActive;
        }
      }
      return counter;
    }
    /// <summary>
    /// Only Url events are handled, and they are passed to the chart.
    /// </summary>
    void IHighlightManager.GenerateEvent(HighlightEvent evt, IUIObject uiObj) {
      switch (evt) {
        case HighlightEvent.Url:
          Chart.OnProcessUrl(uiObj);
          break;
        default:
          break;
      }
    }

    event HighlightEventHandler IHighlightManager.Highlighted {
      add {
        this.Highlighted += value;
      }
      remove {
        this.Highlighted -= value;
      }
    }

    /// <summary>
    /// Starts with the current resolver in the arguments and lets the hit-test object fill them in.
    /// The item is highlighted only if a resolver results, and with useUIS true, so an unchanged
    /// resolver is a no-op when handlers exist.
    /// </summary>
    void IHighlightManager.ShowHighlightedObject(IHitTestElement test, MouseButtons button) {
      IHighlightObject obj = test as IHighlightObject;
      if (obj == null) {
        return;
      }
      HighlightEventArgs e = new HighlightEventArgs();
      e.Resolver = this.resolver;
      e.MouseButton = button;
      if (obj.IsHighlight(Chart, test.ContextData, e) && e.Resolver != null) {
        _HighlightItem(null, e, true);
      }
    }

    void IHighlightManager.ClearHighlight(object sender) {
      _DisableHighlight(sender, false);
    }

    #endregion

    #region internal
    internal event HighlightEventHandler Highlighted;
    internal event HighlightingEventHandler Highlighting;

    internal bool IsHighlighting {
      get {
        return (mode & HighlightModes.On) != 0;
      }
    }
    
    /// <summary>
    /// Returns the resolver to keep: Highlighting handlers may replace it through e2.Resolver. With
    /// no old resolver, synthetic left-click arguments at 0,0 are used. Highlighted is raised with
    /// e afterwards.
    /// </summary>
    IHighlightResolver _Event(object sender, HighlightEventArgs e, IHighlightResolver oldResolver) {
      if (this.Highlighting != null) {
        HighlightingEventArgs e2;
        if (oldResolver != null) {
          e2 = oldResolver.GetHighlightingEventArgs();
          e2.Resolver = oldResolver;
        } else {
          MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
          e2 = new HighlightingEventArgs(me, null);
        }
        this.Highlighting(sender, e2);
        if (e2.Resolver != oldResolver) {
          oldResolver = e2.Resolver;
        }
      }
      if (this.Highlighted != null) {
        this.Highlighted(sender, e);
      }
      return oldResolver;
    }

    /// <summary>
    /// When handlers exist and a highlight is showing, a Transition event carrying the previous
    /// resolver is reported first, then the new highlight is reported with the On mode.
    /// </summary>
    void _HighlightItem(object sender, HighlightEventArgs e, bool useUIS) {
      if (this.Highlighted != null && this.IsHighlighting) {
        if (useUIS && resolver.Equals(e.Resolver)) {
          return;
        }
        mode = (HighlightModes)(flags & ModeMask);
        HighlightEventArgs e2 = new HighlightEventArgs(HighlightModes.Transition);
        e2.Resolver = this.resolver;
        resolver = e.Resolver;
        resolver = _Event(sender, e2, resolver);
      }
      bool enable = (flags & HighlightFlags.Queued) != 0;
      // Probes the new resolver with an empty SeriesPointInfo to see whether series highlighting
      // is allowed.
      bool persist = e.Resolver.CanHighlight(HighlightType.Series, new SeriesPointInfo()) != Highlightable.No;
      // When that answer differs from the stored Queued bit, the cached gallery attributes are
      // dropped so that ApplyHighlight reloads them.
      if (enable != persist) {
        Init();
      }
      if (persist) {
        flags |= HighlightFlags.Queued;
      } else {
        flags &= ~HighlightFlags.Queued;
      }
      // Example: if e.Mode is Immediate and Dimmed2 is set, mode becomes Immediate|On plus the bit
      // for 2, and e carries that mode to the handlers.
      mode = e.Mode | HighlightModes.On;
      resolver = e.Resolver;
      mode |= (HighlightModes)(flags & ModeMask);
      e.Mode = mode;
      resolver = _Event(sender, e, resolver);
    }

    /// <summary>
    /// If the resolver consumes the key, the same resolver is shown again in Immediate mode; useUIS
    /// is false, so it is not skipped.
    /// </summary>
    internal void HandleKey(bool up, KeyEventArgs args, IHighlightSource source) {
      if (resolver != null && resolver.OnKey(up, args)) {
        HighlightEventArgs e = new HighlightEventArgs(HighlightModes.Immediate);
        e.Resolver = this.resolver;
        _HighlightItem(source, e, false);
      }
    }
    /// <summary>
    /// Re-syncs the mode bits from flags and broadcasts GlobalChange with the current resolver; any
    /// resolver returned by the handlers is discarded.
    /// </summary>
    internal void RefreshHighlightModes() {
      mode &= ~(HighlightModes)ModeMask; // Remove remnants of previous mode as next mode should matter only
      mode |= (HighlightModes)(flags & ModeMask);
      _Event(null, new HighlightEventArgs(mode | HighlightModes.GlobalChange), resolver);
    }

    /// <summary>
    /// Url2 lies inside ModeMask, so the setter refreshes mode.
    /// </summary>
    internal bool Url {
      get {
        return (flags & HighlightFlags.Url2) != 0;
      }
      set {
        if (value) {
          flags |= HighlightFlags.Url2;
        } else {
          flags &= ~HighlightFlags.Url2;
        }
        RefreshHighlightModes();
      }
    }
    /// <summary>
    /// With force, every Lock is undone first, so a highlight set by HighlightItem can be cleared;
    /// without force, a locked manager has MouseActive cleared and nothing is dropped. When the
    /// highlight is dropped, mode loses On and the handlers get a None event.
    /// </summary>
    void _DisableHighlight(object sender, bool force) {
      if (force && counter != 0) {
        ((IHighlightManager)this).Lock(-counter);
      }
      if (this.IsHighlighting && (flags & HighlightFlags.MouseActive) != 0) {
        mode = (HighlightModes)(flags & ModeMask);
        if (this.Highlighted != null) {
          _Event(sender, new HighlightEventArgs(HighlightModes.None), null);
        }
        resolver = null;
      }
    }
    #endregion

    public override string ToString() {
      return "Highlight Attributes";
    }
    #region Properties

    #region Behavior

    /// <summary>
    /// Gets or sets a value that determines if mouse highlighting is enabled.
    /// </summary>
    [EldevexDescription("HighlightAttributes.Enabled"), DefaultValue(true), NotifyParentProperty(true)]
    public bool Enabled { // "Enabled"
      // While counter is nonzero only Enabled2 changes; Lock restores MouseActive from it when the
      // count returns to 0.
      get {
        return (flags & HighlightFlags.Enabled2) != 0;
      }
      set {
        if (value) {
          flags |= HighlightFlags.Enabled2;
          if (counter == 0) {
            flags |= HighlightFlags.MouseActive;
          }
        } else {
          flags &= ~HighlightFlags.Enabled2;
          if (counter == 0) {
            flags &= ~HighlightFlags.MouseActive;
          }
        }
      }
    }
    /// <summary>
    /// Gets or sets a value that determines if a series items not being highlighted should look dim.
    /// </summary>
    [EldevexDescription("HighlightAttributes.Dimmed"), DefaultValue(true), NotifyParentProperty(true)]
    public bool Dimmed { // "Dimmed"
      get {
        return ((flags & HighlightFlags.Dimmed2) != 0);
      }
      set {
        if (value) {
          flags |= HighlightFlags.Dimmed2;
        } else {
          flags &= ~HighlightFlags.Dimmed2;
        }
      }
    }

    #endregion Behavior

    #region Appearance

    /// <summary>
    /// Gets or sets a value that determines if get default apperance values from palette for certain point properties.
    /// </summary>
    [EldevexDescription("HighlightAttributes.IgnorePointAttributes"), DefaultValue(false), NotifyParentProperty(true)]
    public bool IgnorePointAttributes { // "IgnorePointAttributes"
      get {
        return (flags & HighlightFlags.IgnorePointAttributes2) != 0;
      }
      set {
        if (value) {
          flags |= HighlightFlags.IgnorePointAttributes2;
        } else {
          flags &= ~HighlightFlags.IgnorePointAttributes2;
        }
      }
    }

    /// <summary>
    /// Determines the interval between consequitive queries and highlight evaluations when the mouse remains persistent over the same item.
    /// </summary>
    [EldevexDescription("HighlightAttributes.Speed"), DefaultValue(HighlightSpeed.Normal), NotifyParentProperty(true)]
    public HighlightSpeed Speed { // T: HighlightSpeed, "Speed"
      get {
        return speed;
      }
      set {
        speed = value;
      }
    }
    /// <summary>
    /// Gets or set a PointAttributes the instance used to highlight objects on the series
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public PointAttributes PointAttributes {
      // Created on first access, so the getter never returns null.
      get {
        if (highlightAttributes == null) {
          highlightAttributes = new PointAttributes();
        }
        return highlightAttributes;
      }
    }

    #endregion

    #endregion Properties

    #region API
    /// <summary>
    /// Highlights a point.
    /// </summary>
    /// <param name="item">An instance of a <see cref="PointAttributes"/> class representing the point attributes.</param>
    public void HighlightItem(object item) {
      // Clears any highlight and unlocks before showing the new one. A PointAttributes item is
      // replaced by a hit element for its series and point; items that are not IHitTestElement
      // only clear. Lock(1) then holds the highlight against mouse movement until ClearHighlight.
      ClearHighlight(null);
      IHitTestElement test = item as IHitTestElement;
      if (test == null) {
        return;
      }
      PointAttributes attributes = item as PointAttributes;
      if (attributes != null) {
        test = new SeriesPointHitElement(Chart, attributes.Series, attributes.Point, true, false);
      }
      ((IHighlightManager)this).ShowHighlightedObject(test, MouseButtons.Left);
      ((IHighlightManager)this).Lock(1);
    }
    /// <summary>
    /// Clears highlighted item.
    /// </summary>
    /// <param name="sender">An instance of a <see cref="Chart"/> control.</param>
    public void ClearHighlight(object sender) {
      // Forces the highlight off even while it is locked.
      _DisableHighlight(sender, true);
    }
    #endregion

    [Flags]
    private enum HighlightFlags {
      Dimmed2 = 2,
      Url2 = 4,
      MouseActive = 256,
      Ignoring = 512,
      HoverPending = 1024,
      Enabled2 = 2048,
      Queued = 4096,
      IgnorePointAttributes2 = 8192,
      Persisted = Dimmed2 | MouseActive | Enabled2 | IgnorePointAttributes2,
      Default = Dimmed2 | MouseActive | Enabled2,
    }
  }
}
