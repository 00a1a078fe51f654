/*
 * Part of the Chart control plus two types for range-based point styling. The Chart part opens the
 * options dialog, releases resources, sets repaint flags before redraws, and raises its events
 * only while AllowEvents is true. It also hides several inherited Control properties. Condition
 * tests one value against a From/To range whose ends can each be open or closed, with Inverse and
 * Active switches and a choice of which data element to read. ConditionalAttributes pairs a
 * Condition with a series index, and a match means its point attributes apply. Edits flow from
 * Condition to its owner's ConditionChanged, which recalculates the parent collection in design
 * mode and always requests a full repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Remoting.Channels;
using System.Resources;
using System.ComponentModel.Design;
using System.Timers;
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Security.Cryptography;
using System.Runtime.ConstrainedExecution;
using System.Windows.Forms.VisualStyles;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Runtime.Remoting.Messaging;
namespace DravoTec.WinForms {
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.UI;

public partial class Chart : Control, IDeserializationCallback, Internal.IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
{

    /// <summary>
    /// Static, so every Chart instance shares this one lock object.
    /// </summary>
    static object syncRoot = new object(  );

    /// <summary>
    /// Holds flags, series and point attribute collections and two label collections together as
    /// one object.
    /// </summary>
    private class ChartState
    {
        public MultiFlag Flags;
        public SeriesAttributesCollection SeriesAttributes;
        public PointAttributesCollection PointAttributes;
        public ILabelCollection ValueLabels;
        public ILabelCollection AxisLabels;
    }

    /// <summary>
    /// Hands the drawing surface, this chart, the optional UI object and the start page to
    /// OptionsDialog together with the "UI.PropertyFrame" resource set. A context that is not an
    /// IUIObject becomes null through the "as" cast. The dialog's result is returned unchanged.
    /// </summary>
    public bool ShowPropertiesDialog( object context, int pageNumber )
    {
        return DravoTec.WinForms.Internal.UI.OptionsDialog.ShowOptions( drawSurface, this, context as DravoTec.WinForms.Internal.IUIObject, pageNumber,
                                                    GetResourceSet( "UI.PropertyFrame", typeof( DravoTec.WinForms.Internal.UI.ResourceSetOptimized ) ) );
    }


    /// <summary>
    /// DisposeResources runs only on an explicit Dispose (disposing true).
    /// </summary>
    protected override void Dispose( bool disposing ) {
        if( disposing )
            DisposeResources(  );

        // Unhooking runs on both paths so the back color source stops calling into this chart.
        // Clearing the field makes a second Dispose skip this block.
        if( backColorSource != null ) {
            backColorSource.BackColorChanged -= backColorHandler;
            backColorSource = null;
        }

        base.Dispose( disposing );
    }

    /// <summary>
    /// A font change only marks the indicator font for repaint through ApplyRepaintFlags.
    /// </summary>
    protected override void OnFontChanged( EventArgs e ) {
        ApplyRepaintFlags( RepaintFlags.IndicatorFont );
    }


    /// <summary>
    /// Hides Control.Focus. If focusing raises a SecurityException, it returns false instead of
    /// propagating it.
    /// </summary>
    public new bool Focus()
    {
        try
        {
            return base.Focus();
        }
        catch( SecurityException )
        {
        }
        return false;
    }


    public override void Refresh()
    {
        // The flags must be set before base.Refresh. Control.Refresh invalidates and repaints at
        // once, so the flags must already ask for rebanding, a full repaint and closed cached
        // surfaces.
        ApplyRepaintFlags( RepaintFlags.RebandAll | RepaintFlags.RepaintAll | RepaintFlags.CloseCachedSurfaces );
        base.Refresh(  );
    }


    // events support


    #region ProcessUrl
    /// <summary>
    /// Occurs when an URL needs to be processed.
    /// </summary>
    public event ProcessUrlEventHandler ProcessUrl
    {
        // Synchronized on an instance accessor locks on this chart. Concurrent subscribe and
        // unsubscribe calls therefore do not lose updates to the delegate field. The same holds
        // for the other event accessors below.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            processUrlHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            processUrlHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.ProcessUrl"/> event.
    /// </summary>
    /// <param name="uiObject">The Web location to be processed.</param>
    protected internal void OnProcessUrl( IUIObject uiObject )
    {
        // Raised only when AllowEvents is true and at least one handler is attached. A new
        // ProcessUrlEventArgs wraps the UI object for each raise.
        if( AllowEvents && processUrlHandler != null )
            processUrlHandler( this, new ProcessUrlEventArgs( uiObject ) );
    }
    #endregion


    #region MouseClick
    /// <summary>
    /// Occurs when the particular point of series is clicked.
    /// </summary>
    public event HitTestEventHandler MouseClick
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            hitTestMouseHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            hitTestMouseHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.MouseClick"/> event.
    /// </summary>
    /// <param name="args">The <see cref="DravoTec.WinForms.HitTestEventArgs"/> instance containing the event data.</param>
    protected internal void OnMouseClick( HitTestEventArgs args )
    {
        // The same AllowEvents and null gate as the other raisers. The caller's args object is
        // passed through unchanged.
        if( AllowEvents && hitTestMouseHandler != null )
            hitTestMouseHandler( this, args );
    }
    #endregion MouseClick

    #region MouseDoubleClick
    /// <summary>
    /// Occurs when the particular point of series is double-clicked.
    /// </summary>
    public event HitTestEventHandler MouseDoubleClick
    {
        // MouseDoubleClick subscribers are stored in hitTestClickHandler, and OnMouseDoubleClick
        // invokes that field.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            hitTestClickHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            hitTestClickHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.MouseDoubleClick"/> event.
    /// </summary>
    /// <param name="args">The <see cref="DravoTec.WinForms.HitTestEventArgs"/> instance containing the event data.</param>
    protected internal void OnMouseDoubleClick( HitTestEventArgs args )
    {
        if( AllowEvents && hitTestClickHandler != null )
            hitTestClickHandler( this, args );
    }
    #endregion MouseDoubleClick

    #region MouseDown
    /// <summary>
    /// Occurs on mouse down.
    /// </summary>
    public event HitTestEventHandler MouseDown
    {
        // MouseDown subscribers are stored in hitTestDoubleClickHandler, and OnMouseDown invokes
        // that field.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            hitTestDoubleClickHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            hitTestDoubleClickHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.MouseDown"/> event.
    /// </summary>
    /// <param name="args">The <see cref="DravoTec.WinForms.HitTestEventArgs"/> instance containing the event data.</param>
    protected internal void OnMouseDown( HitTestEventArgs args )
    {
        if( AllowEvents && hitTestDoubleClickHandler != null )
            hitTestDoubleClickHandler( this, args );
    }
    #endregion MouseDown

    #region MouseUp
    /// <summary>
    /// Occurs on mouse up.
    /// </summary>
    public event HitTestEventHandler MouseUp
    {
        // MouseUp subscribers are stored in hitTestDragHandler, and OnMouseUp invokes that field.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            hitTestDragHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            hitTestDragHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.MouseUp"/> event.
    /// </summary>
    /// <param name="args">The <see cref="DravoTec.WinForms.HitTestEventArgs"/> instance containing the event data.</param>
    protected internal void OnMouseUp( HitTestEventArgs args )
    {
        if( AllowEvents && hitTestDragHandler != null )
            hitTestDragHandler( this, args );
    }
    #endregion MouseUp

    #region MouseMove
    /// <summary>
    /// Occurs on mouse move.
    /// </summary>
    public event HitTestEventHandler MouseMove
    {
        // MouseMove subscribers are stored in hitTestTipHandler, and OnMouseMove invokes that
        // field.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            hitTestTipHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            hitTestTipHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.MouseMove"/> event.
    /// </summary>
    /// <param name="args">The <see cref="DravoTec.WinForms.HitTestEventArgs"/> instance containing the event data.</param>
    protected internal void OnMouseMove( HitTestEventArgs args )
    {
        if( AllowEvents && hitTestTipHandler != null )
            hitTestTipHandler( this, args );
    }
    #endregion MouseMove

    #region DataChangedByUser
    /// <summary>
    /// Occurs when point value is changed by user.
    /// </summary>
    public event PointLabelEventHandler DataChangedByUser
    {
        // Handlers for DataChangedByUser are kept in dataChangedHandler and fired by
        // OnDataChangedByUser.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            dataChangedHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            dataChangedHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.DataChangedByUser"/> event.
    /// </summary>
    /// <param name="e">The <see cref="DravoTec.WinForms.PointLabelEventArgs"/> instance containing the event data.</param>
    protected internal void OnDataChangedByUser( PointLabelEventArgs e )
    {
        if( AllowEvents && dataChangedHandler != null )
            dataChangedHandler( this, e );
    }
    #endregion DataChangedByUser

    #region GetTip
    /// <summary>
    /// Occurs when a tool tip needs to be provided for a particular point.
    /// </summary>
    public event GetTipEventHandler GetTip
    {
        // Handlers for GetTip are kept in getTipHandler. OnGetTip passes the caller's
        // GetTipEventArgs so a handler can fill it in.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            getTipHandler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove         {
            getTipHandler -= value;
        }
    }

    /// <summary>
    /// Raises the <see cref="E:DravoTec.WinForms.Chart.GetTip"/> event.
    /// </summary>
    /// <param name="e">The <see cref="DravoTec.WinForms.GetTipEventArgs"/> instance containing the event data.</param>
    protected internal void OnGetTip( GetTipEventArgs e )
    {
        if( AllowEvents && getTipHandler != null )
            getTipHandler( this, e );
    }
    #endregion GetTip

    #region Highlighting
    /// <summary>
    /// Highlighting event.
    /// </summary>
    public event HighlightingEventHandler Highlighting
    {
        // Chart holds no delegate field for Highlighting. Subscriptions go straight to the
        // highlightAttributes object, which raises the event itself.
        add
        {
            highlightAttributes.Highlighting += value;
        }
        remove
        {
            highlightAttributes.Highlighting -= value;
        }
    }
    #endregion Highlighting

    #region Control internal scope but shown Browsable(false)
    // browsable == false

    // hidden from designer and runtime integrated people
    /// <summary>
    /// This overridden hiding property cannot be used. <see cref="Titles"/> property should be used instead.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Bindable(false)]
    public override string Text
    {
        get
        {
            // Always null. Any assignment throws, so titles have to be set through Titles.
            return null;
        }
        set
        {
            throw new NotSupportedException( "Use Titles property instead." );
        }
    }


    // hidden from designer and editor, just show warnings in run-time environments
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override Image BackgroundImage
    {
        get
        {
            // Reads return null and writes throw, so a background image has to go through the
            // Background property.
            return null;
        }
        set
        {
            throw new NotSupportedException( "Use Background property to set an ImageBackground object." );
        }
    }

    /// <summary>
    /// Reads always report ImageLayout.None, and assignments throw NotSupportedException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override ImageLayout BackgroundImageLayout
    {
        get
        {
            return ImageLayout.None;
        }
        set
        {
            throw new NotSupportedException( "Use Background property to set an ImageBackground object." );
        }
    }

    // autosize is never used in the Chart control
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override bool AutoSize
    {
        // Always reports true. The setter discards the value, so the control's layout never
        // changes through this property.
        get
        {
            return true;
        }
        set
        {
            // auto size ignored
        }
    }

    /// <summary>
    /// This overridden hiding property cannot be used. <see cref="Commands"/> property should be used instead.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override ContextMenuStrip ContextMenuStrip
    {
        get
        {
            // Always null, and assigning a menu throws. Context commands go through Commands
            // instead.
            return null;
        }
        set
        {
            throw new NotSupportedException( "Use Commands property instead." );
        }
    }
    #endregion
}
}

namespace DravoTec.WinForms {

using DravoTec.WinForms.Internal;

/// <summary>
/// A numeric range test. From and To bound the range, FromOpen and ToOpen pick strict or inclusive
/// ends, Inverse flips the answer, and Active switches it off. The expandable converter lets the
/// property grid open its fields in place.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class Condition : MarshalByRefObject, Internal.IPersistable
{
    /// <summary>
    /// The default range runs from negative to positive infinity with closed ends. Every number
    /// except NaN evaluates true.
    /// </summary>
    public Condition(  ) : this( double.NegativeInfinity, double.PositiveInfinity )
    {
    }


    /// <summary>
    /// Sets the bounds, makes the condition Active and reads Y values by default. Both open-end
    /// flags and Inverse keep their default of false.
    /// </summary>
    internal Condition(double from, double to)
    {
        m_from = from;

        m_to = to;

        m_active = true;

        dataElem = DataElement.YValue;
    }


    /// <summary>
    /// Builds the default infinite range and records the owner. From then on, every property setter
    /// notifies that owner through EscalateChange.
    /// </summary>
    internal Condition( IConditionOwner condAttr )
        :this(  )
    {
        owner = condAttr;
    }


    /// <summary>
    /// One method both reads and writes, chosen by the archive. Each field is paired with a key and
    /// a default value. DataElement goes through the Enum overload and is cast back to its type.
    /// </summary>
    void Internal.IPersistable.Serialize( bool writing, IPersistBase archive ) {
        archive.Serialize( "From", ref m_from, double.NegativeInfinity );
        archive.Serialize( "To", ref m_to, double.PositiveInfinity );
        archive.Serialize( "FromOpen", ref m_fromOpen, false );
        archive.Serialize( "ToOpen", ref m_toOpen, false );
        archive.Serialize( "Inverse", ref m_inverse, false );
        archive.Serialize( "Active", ref m_active, true );
        dataElem = (DataElement)archive.Serialize( "DataElement", (Enum)dataElem, (Enum)DataElement.YValue );
    }


    /// <summary>
    /// The string is useful for the PropertyGrid in order to display the collection item.
    /// </summary>
    /// <returns>The string value representing the current state.</returns>
    public override string ToString()
    {
        // Returns a fixed label, so every condition looks alike in a property grid.
        return "Condition";
    }


    /// <summary>
    /// Lower bound. Assigning it notifies the owner without checking it against To. If From is
    /// greater than To, no value can pass unless Inverse is set.
    /// </summary>
    [EldevexDescription("Condition.From")]
    [DefaultValue(double.NegativeInfinity)]
    [NotifyParentProperty(true)]
    public double From
    {
        get
        {
            return m_from;
        }
        set
        {
            m_from = value;
            EscalateChange();

        }
    }


    /// <summary>
    /// True makes the lower bound strict (value &gt; From). False includes From itself.
    /// </summary>
    [EldevexDescription("Condition.FromOpen")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    public bool FromOpen
    {
        get
        {
            return m_fromOpen;
        }
        set
        {
            m_fromOpen = value;
            EscalateChange();

        }
    }


    /// <summary>
    /// Upper bound. Assigning it notifies the owner just as From does.
    /// </summary>
    [EldevexDescription("Condition.To")]
    [DefaultValue(double.PositiveInfinity)]
    [NotifyParentProperty(true)]
    public double To
    {
        get
        {
            return m_to;
        }
        set
        {
            m_to = value;
            EscalateChange();

        }
    }


    /// <summary>
    /// True makes the upper bound strict (value &lt; To). False includes To itself.
    /// </summary>
    [EldevexDescription("Condition.ToOpen")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    public bool ToOpen
    {
        get
        {
            return m_toOpen;
        }
        set
        {
            m_toOpen = value;
            EscalateChange();

        }
    }


    /// <summary>
    /// Flips the result of Evaluate, including for values that fall below the lower bound.
    /// </summary>
    [EldevexDescription("Condition.Inverse")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    public bool Inverse
    {
        get
        {
            return m_inverse;
        }
        set
        {
            m_inverse = value;
            EscalateChange();

        }
    }


    /// <summary>
    /// Only EvaluateAt checks this flag. When it is false, EvaluateAt returns false. Evaluate
    /// ignores the flag.
    /// </summary>
    [EldevexDescription("Condition.Active")]
    [DefaultValue(true)]
    [NotifyParentProperty(true)]
    public bool Active
    {
        get
        {
            return m_active;
        }
        set
        {
            m_active = value;
            EscalateChange();

        }
    }


    /// <summary>
    /// Chooses which data array EvaluateAt reads: Y, X, or YFrom for IniValue and any other value.
    /// </summary>
    [EldevexDescription("Condition.DataElement")]
    [DefaultValue(DataElement.YValue)]
    [NotifyParentProperty(true)]
    public DataElement DataElement
    {
        get
        {
            return dataElem;
        }
        set
        {
            dataElem = value;
            EscalateChange();
        }
    }


    //general condition checking routine
    public bool Evaluate(double value)
    {
        // Worked example with From=0, To=10, FromOpen=false, ToOpen=true. For 10 the lower check
        // passes, 10<10 fails, so the result is false. For 5 it is true. For -1 the lower check
        // fails.
        bool active = false;
        bool result = false;

        if (true == m_fromOpen)
        {
            active = (value > m_from);
        }
        else
        {
            active = (value >= m_from);
        }

        // Only values that pass the lower bound reach the upper test.
        if (true == active)
        {
            if (true == m_toOpen)
            {
                result = (value < m_to);
            }
            else
            {
                result = (value <= m_to);
            }

            if (true == m_inverse)
            {
                return !result;
            }
            else
            {
                return result;
            }
        }
        else
        {
            // Values below the lower bound yield m_inverse directly: false normally, true when
            // inverted. NaN fails every comparison and always lands here.
            return m_inverse;
        }
    }


    /// <summary>
    /// An inactive condition returns false before any data is read. For the chosen element, a
    /// present array value goes straight to Evaluate. Otherwise the fallback value decides, and NaN
    /// means false.
    /// </summary>
    internal bool EvaluateAt( IData data, int series, int point ) {
        if( Active ) {
            double value = double.NaN;
            switch( dataElem ) {
                case DataElement.YValue:
                    IDataArray ida = data.Y;
                    if( ida.HasData )
                        return Evaluate( ida[ series, point ] );
                    // With no Y data the fallback stays NaN, so the point does not match.
                    break;
                case DataElement.XValue:
                    ida = data.X;
                    if( ida.HasData )
                        return Evaluate( ida[ series, point ] );
                    // With no X data the one-based point position stands in for X. Point 0 is
                    // tested as 1, point 4 as 5.
                    value = point + 1;
                    break;
                case DataElement.IniValue:
                default:
                    ida = data.YFrom;
                    if( ida.HasData )
                        return Evaluate( ida[ series, point ] );
                    // With no YFrom data the fallback stays NaN, so the point does not match.
                    break;
            }
            if( double.IsNaN( value ) )
                return false;
            else
                return Evaluate( value );
        }
        
        return false;
    }


    /// <summary>
    /// A condition without an owner changes silently.
    /// </summary>
    private void EscalateChange(  ) {
        if( owner != null )
            owner.ConditionChanged(  );
    }


    # region private members
    /// <summary>
    /// The lower bound, negative infinity by default.
    /// </summary>
    double m_from;

    /// <summary>
    /// The upper bound, positive infinity by default.
    /// </summary>
    double m_to;

    /// <summary>
    /// Whether the lower bound is strict.
    /// </summary>
    bool m_fromOpen;

    /// <summary>
    /// Whether the upper bound is strict.
    /// </summary>
    bool m_toOpen;

    /// <summary>
    /// Inverts the outcome of Evaluate.
    /// </summary>
    bool m_inverse;

    /// <summary>
    /// Checked only by EvaluateAt.
    /// </summary>
    bool m_active;

    /// <summary>
    /// The data element EvaluateAt reads.
    /// </summary>
    DataElement dataElem;

    // interfaces holder
    internal IConditionOwner owner;
    #endregion
}
}

namespace DravoTec.WinForms {

using DravoTec.WinForms.Internal;

/// <summary>
/// Point attributes that apply to a point when its Condition matches and its series equals Series,
/// or to every series when Series is -1.
/// </summary>
[TypeConverter( typeof( DravoTec.WinForms.Internal.InstanceDescriptorConverter ) )]
public class ConditionalAttributes : DravoTec.WinForms.PointAttributes, Internal.IPersistable, IConditionOwner, ILegendItem,
                                    Internal.IRequiresIndex, ICollectionOwner
{
    public ConditionalAttributes()
    {
        // -1 means the attributes apply to all series.
        seriesIndex = -1;
    }


    public ConditionalAttributes( double from, double to, Color color ) :
        this(  )
    {
         // The condition gets the given bounds, and the color is set through the inherited Color
         // property.
         condition = new DravoTec.WinForms.Condition( from, to );

          Color = color;
    }


    /// <summary>
    /// Writes the base attributes first, then the series index with a default of -1, then the
    /// nested condition.
    /// </summary>
    void DravoTec.WinForms.Internal.IPersistable.Serialize( bool writing, DravoTec.WinForms.Internal.IPersistBase archive ) {
        base.SerializeAttributes( writing, archive );
        archive.Serialize( "Series", ref seriesIndex, -1 );
        condition = (DravoTec.WinForms.Condition)archive.Serialize( "Condition", condition, "Condition", 0 );

        // A freshly read condition has no owner. Reattaching this object lets later edits reach
        // ConditionChanged.
        if( !writing && condition != null )
            condition.owner = this;
    }


    /// <summary>
    /// Stores the owning collection, which escalateChange and SetAttribute use.
    /// </summary>
    void ICollectionOwner.SetCollection( AttributesCollectionBase parent ) {
        this.parentCollection = parent;
    }


    /// <summary>
    /// Only in design mode does a condition change recalculate the parent collection. A full
    /// repaint is requested in every case.
    /// </summary>
    void IConditionOwner.ConditionChanged(  ) {
        if( Ambient != null && Ambient.DesignMode )
            escalateChange(  );

        ApplyRepaintFlags( Internal.RepaintFlags.RepaintAll );
    }


    # region ILegendItem Members

    /// <summary>
    /// Gets the PointAttributes object corresponding to the particular legend item.
    /// </summary>
    PointAttributes ILegendItem.Attributes
    {
        // The legend reads its styling straight from this object.
        get
        {
            return this;
        }
    }
    #endregion


    # region IRequiresIndex Members

    /// <summary>
    /// Stub for the IRequiresIndex interface, so that not everyone should be aware of it.
    /// </summary>
    /// <param name="index">The index for the attributes.</param>
    void Internal.IRequiresIndex.SetIndex( int index )
    {
        // The position inside the parent collection, which SetAttribute passes to UpdateText.
        itemIndex =index;
    }
    #endregion


    /// <summary>
    /// The double cast assumes the parent set through SetCollection is a
    /// ConditionalAttributesCollection. Any other collection type makes the cast throw. A null
    /// parent makes this a no-op.
    /// </summary>
    private void escalateChange(  )
    {
        if( parentCollection != null )
            ((ConditionalAttributesCollection)(object)parentCollection).Recalculate(  );
    }


    /// <summary>
    /// Text changes also go to the parent collection under this item's index, so the collection's
    /// copy of the text stays in step. Every attribute then goes to the base implementation.
    /// </summary>
    protected override internal bool SetAttribute(Internal.AttributeCode attributeCode, object attributeValue)
    {
        if (parentCollection != null)
        {
            if (attributeCode == Internal.AttributeCode.Text)
                parentCollection.UpdateText(itemIndex, (string)attributeValue);
        }

        return base.SetAttribute (attributeCode, attributeValue);
    }


    /// <summary>
    /// Both tests must pass: the condition holds for the point, and the series is this one or the
    /// index is -1. With seriesIndex 2, a match on series 1 returns false. A null condition never
    /// matches.
    /// </summary>
    internal bool Matches( Internal.IData pdata, int series, int i )
    {
        if( condition != null && condition.EvaluateAt( pdata, series, i ) ) {
            if( series == seriesIndex || seriesIndex == -1 )
                return true;
        }
        return false;
    }


    /// <summary>
    /// The condition check (type and numeric) used by the attributes.
    /// </summary>
    [EldevexDescription("ConditionalAttributes.Condition")]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
    public DravoTec.WinForms.Condition Condition
    {
        // Created on first read with this object as owner, so edits made through the property grid
        // notify ConditionChanged.
        get
        {
            if ( condition == null )
                condition = new DravoTec.WinForms.Condition( this );

            return condition;
        }
    }


    /// <summary>
    /// The zero-based index of series that the attributes are applied to (-1 to apply to all the series).
    /// </summary>
    [EldevexDescription("ConditionalAttributes.Series")]
    [NotifyParentProperty(true)]
    [TypeConverter( typeof( Internal.SeriesIndexConverter ) )]
    [DefaultValue(-1)]
    public new int Series
    {
        get
        {
            return seriesIndex;
        }
        // The index is stored locally and in the base attributes, and then the parent collection
        // recalculates. Unlike ConditionChanged, this recalculation does not depend on design
        // mode.
        set
        {
            seriesIndex = value;

            base.Series = value;

            escalateChange(  );
        }
    }


    /// <summary>
    /// Converts this ConditionalAttributes object into the human-readable string.
    /// </summary>
    /// <returns>The human readable representation of the current object.</returns>
    public override string ToString()
    {
        // Uses the inherited Text, so a collection editor lists items by their label.
        return this.Text;
    }


    // interfaces holder
    AttributesCollectionBase parentCollection;
    /// <summary>
    /// Series filter, -1 for all series.
    /// </summary>
    int seriesIndex;
    /// <summary>
    /// Index assigned by the collection through IRequiresIndex.
    /// </summary>
    int itemIndex;

    /// <summary>
    /// Null until set by the range constructor, by deserialization or by the first read of
    /// Condition.
    /// </summary>
    Condition condition;
}

}
