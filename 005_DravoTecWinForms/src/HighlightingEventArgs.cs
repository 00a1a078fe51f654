namespace DravoTec.WinForms {
  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// Provides data for the <see cref="Chart.Highlighting"/> event of a <see cref="Chart"/>.
  /// </summary>
  public class HighlightingEventArgs : HitTestEventArgs {

    /// <summary>
    /// Null until a caller sets Resolver; neither constructor assigns it.
    /// </summary>
    IHighlightResolver resolver;

    /// <summary>
    /// Initializes a new instance of the <see cref="HighlightingEventArgs"/> class using a given <see cref="IHitTestElement"/>.
    /// </summary>
    /// <param name="hitElement">The element found during hit-testing.</param>
    public HighlightingEventArgs(IHitTestElement hitElement)
      : base(hitElement) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="HighlightingEventArgs"/> class using given <see cref="MouseEventArgs"/> and <see cref="IHitTestElement"/>.
    /// </summary>
    /// <param name="mouseArgs">The <see cref="MouseEventArgs"/> describing the associated mouse movement.</param>
    /// <param name="hitElement">The element found during hit-testing.</param>
    public HighlightingEventArgs(MouseEventArgs mouseArgs, IHitTestElement hitElement)
      : base(mouseArgs, null, hitElement) { }

    /// <summary>
    /// Gets or sets the <see cref="IHighlightResolver"/> governing this HighlightingEventArgs.
    /// </summary>
    [Browsable(false)]
    public IHighlightResolver Resolver {
      // Plain field accessor with no validation, so null may be stored and returned.
      get => resolver;
      set => resolver = value;
    }
  }
}
