using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal.Highlight
{
    /// <summary>
    /// Implements a highlighting resolver for a series point
    /// </summary>
    /// <param name="chart">A chart reference</param>
    /// <param name="series">Series index</param>
    /// <param name="point">Point index</param>
    public sealed class SeriesPointResolver : IHighlightResolver
    {
        int m_firstSeries;
        int m_points;
        int m_lastSeries;
        Pane m_pane;
        Chart m_chart;
        Axis m_axYSeries;
        Axis m_axXSeries;
        bool m_inbetween;
        bool m_connectedMarkers;
        int m_realpoint;

        /// <summary>
        /// Implements a highlighting resolver for a series point
        /// </summary>
        /// <param name="chart">A chart reference</param>
        /// <param name="series">Series index</param>
        /// <param name="point">Point index</param>
        /// <param name="pane">The pane</param>
        /// <param name="inBetween">A value indicating whether the colors of the previous/next point are taken into account too</param>
        /// <param name="connectedMarkers">A value indicatign whether the 2 points of the connectedmarker is taken into account</param>
        /// <param name="realPoint">The real point index in the value array (can be different from point if the point is a connected marker point)</param>
        public SeriesPointResolver(Chart chart, int series, int point, Pane pane, bool inBetween, bool connectedMarkers, int realPoint)
        {
            m_chart = chart;
            m_points = point;
            // -1 means no series, and then only the point is resolved. m_lastSeries stays 0, so
            // SeriesInRange then matches only the -2 wildcard.
            if (series == -1) // no series
                m_firstSeries = -1;
            else
            {
                // One series index can cover several consecutive indexes; the resolver keeps the
                // start and the exclusive end of that block.
                chart.GetSeriesRange(series, out m_firstSeries, out int seriesIndexes);
                m_lastSeries = m_firstSeries + seriesIndexes;
            }

            // the axes are only needed when the whole series is highlighted
            if (point == -1 && chart != null)
            {
                var sa = chart.Series[series];
                m_axYSeries = sa.AxisY;
                m_axXSeries = sa.AxisX;
            }
            
            m_pane = pane;
            m_inbetween = inBetween;
            m_connectedMarkers = connectedMarkers;
            m_realpoint = realPoint;
        }

        /// <summary>
        /// Implements a highlighting resolver for a series point
        /// </summary>
        /// <param name="chart">A chart reference</param>
        /// <param name="series">Series index</param>
        /// <param name="point">Point index</param>
        /// <param name="pane">The pane</param>
        /// <param name="inBetween">A value indicating whether the colors of the previous/next point are taken into account too</param>
        /// <param name="connectedMarkers">A value indicatign whether the 2 points of the connectedmarker is taken into account</param>
        public SeriesPointResolver(Chart chart, int series, int point, Pane pane, bool inBetween, bool connectedMarkers)
            : this(chart, series, point, pane, inBetween, connectedMarkers, point)
        {            
        }

        /// <summary>
        /// Implements a highlighting resolver for a series point
        /// </summary>
        /// <param name="chart">A chart reference</param>
        /// <param name="series">Series index</param>
        /// <param name="point">Point index</param>
        public SeriesPointResolver(Chart chart, int series, int point)
            : this(chart, series, point, null, false, false)
        {
        }

        /// <summary>
        /// Equality compares the first series, point and in-between flag. Pane, connected markers
        /// and the real point are not part of it, so two resolvers that differ only in those count
        /// as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as SeriesPointResolver;
            if (o == null)
                return false;
            if (this.m_firstSeries != o.m_firstSeries)
                return false;
            if (this.m_points != o.m_points)
                return false;
            else
                return this.m_inbetween == o.m_inbetween;
        }

        /// <summary>
        /// The hash is the reference hash, so equal resolvers can hash differently; these objects
        /// are not meant as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        bool TestPoint(SeriesPointInfo info)
        {
            int point = info.Point;

            // -2 is a wildcard point index that matches whatever point is targeted.
            if (point == -2)
                return true;

            // when forcing the point the real point index is compared
            int target = info.ForcePoint ? m_realpoint : m_points;

            // Connected-marker widening applies only when both this resolver and the tested item
            // have connected markers; otherwise only the exact target index matches.
            if (!m_connectedMarkers || !info.ConnectedMarkers)
                return point == target;

            // A connected marker spans two adjacent indexes. The tested item's InBetween flag is
            // compared with this resolver's to decide which neighbour also counts. Example with
            // target 5: if only the item is in-between, points 5 and 4 match; if only the resolver
            // is in-between, points 5 and 6 match.
            if (!m_inbetween)
            {
                if (!info.InBetween)
                    return point == target;
                return point == target || point == target - 1;
            }
            else
            {
                if (info.InBetween)
                    return point == target;
                return point == target || point - 1 == target;
            }
        }

        bool SeriesInRange(SeriesPointInfo info)
        {
            // -2 is a wildcard series index that is always in range.
            if (info.Series == -2)
                return true;
            else if (info.Series >= m_firstSeries && info.Series < m_lastSeries)
                return true;
            return false;
        }

        ///<summary>
        /// <see cref="IHighlightResolver.GetState"/>
        /// </summary>
        HighlightState IHighlightResolver.GetState(HighlightType itemType, object item)
        {
            SeriesPointInfo info = null;
            int p = m_points;

            // Only these three item types carry a SeriesPointInfo. For other types info stays null
            // and must not be read.
            if (itemType == HighlightType.Series || itemType == HighlightType.Point || itemType == HighlightType.SeriesPoint)
            {
                info = item as SeriesPointInfo;
                // when forcing the unscrolled point the real point index is used
                if (info.ForcePoint)
                    p = m_realpoint;
            }

            switch (itemType)
            {
                case HighlightType.Series:
                    {
                        // A point-based highlight leaves the series items alone, and only a
                        // whole-series highlight reaches the checks below.
                        if (p != -1)
                            return HighlightState.Normal;

                        if (SeriesInRange(info))
                            return HighlightState.Highlighted;

                        // Series outside the highlighted block are dimmed only in the same pane,
                        // or in every pane when no pane or chart is given.
                        if (this.m_pane == null || m_chart == null || m_chart.Series[info.Series].Pane == this.m_pane)
                            return HighlightState.Dimmed;
                        else
                            return HighlightState.Normal;
                    }
                case HighlightType.Point:
                    {
                        // Point items respond only when no series is set; a series-point highlight
                        // is decided in the SeriesPoint case.
                        if (m_firstSeries != -1)
                            return HighlightState.Normal;

                        return (TestPoint(info)) ? HighlightState.Highlighted : HighlightState.Dimmed;
                    }
                case HighlightType.SeriesPoint:
                    {
                        bool highlighted = true;

                        // Without a series, every series in another pane is left normal. Inside
                        // the pane only the point test decides.
                        if (m_firstSeries == -1)
                        {
                            if (this.m_pane != null && info.Series != -2 && m_chart.Series[info.Series].Pane != this.m_pane)
                                return HighlightState.Normal;
                        }
                        else
                            highlighted &= SeriesInRange(info);

                        // For a whole-series highlight (p == -1) every point of the series in
                        // range is highlighted.
                        if (p != -1)
                            highlighted &= TestPoint(info);

                        return (highlighted) ? HighlightState.Highlighted : HighlightState.Dimmed;
                    }
                case HighlightType.Axis:
                case HighlightType.AxisValue:
                    {
                        // Axes are dimmed only for a whole-series highlight. Point highlights
                        // leave all axes normal.
                        if (p != -1 || m_firstSeries == -1)
                            return HighlightState.Normal;

                        // Both Axis and AxisValue items are cast to AxisValue, so callers must
                        // pass that type for either.
                        var axisValue = (AxisValue)item;

                        // the axes of the highlighted series stay normal
                        if (axisValue.Axis == this.m_axYSeries || axisValue.Axis == this.m_axXSeries)
                            return HighlightState.Normal;

                        if (this.m_pane == null || this.m_pane == axisValue.Axis.GetOwnerPane())
                            return HighlightState.Dimmed;
                        else
                            return HighlightState.Normal;
                    }
                case HighlightType.AxisSection:
                    {
                        AxisSection section = ((AxisSectionTest)item).Section;

                        // A negative section series means the section is not bound to a series. -3
                        // keeps it normal and any other negative value dims it.
                        if (section.Series < 0)
                            return (section.Series == -3) ? HighlightState.Normal : HighlightState.Dimmed;
                        else if (section.Series == m_firstSeries)
                            return HighlightState.Highlighted;
                        else
                            return HighlightState.Dimmed;
                    }
                case HighlightType.AxisSectionText:
                case HighlightType.Attributes:                    
                    return HighlightState.Normal;
                case HighlightType.CustomGridLine:
                    {
                        CustomGridLine grid = ((CustomGridLine)item);

                        // Grid lines follow the same series binding rule as axis sections,
                        // including -3 for left normal.
                        if (grid.Highlight.Series < 0)
                            return (grid.Highlight.Series == -3) ? HighlightState.Normal : HighlightState.Dimmed;
                        else if (grid.Highlight.Series == m_firstSeries)
                            return HighlightState.Highlighted;
                        else
                            return HighlightState.Dimmed;
                    }
                default:
                    return HighlightState.Normal;
            }
        }

        /// <summary>
        /// <see cref="IHighlightResolver.CanHighlight"/>
        /// </summary>
        Highlightable IHighlightResolver.CanHighlight(HighlightType itemType, object item)
        {
            var h = Highlightable.No;
            SeriesPointInfo point = null;

            // The same ForcePoint substitution as in GetState, so that both methods agree on the
            // target point.
            int p = m_points;

            if (itemType == HighlightType.Series || itemType == HighlightType.Point || itemType == HighlightType.SeriesPoint)
            {
                point = item as SeriesPointInfo;
                // when forcing the unscrolled point the real point index is used
                if (point.ForcePoint)
                    p = m_realpoint;
            }

            // when the point is -1 we can still highlight the series but not the point
            switch (itemType)
            {
                case HighlightType.Series:
                    if (m_firstSeries != -1 && p == -1)
                    {
                        point.Series = m_firstSeries;
                        h = Highlightable.Yes;
                    }
                    break;
                case HighlightType.Point:
                    if (p != -1 && m_firstSeries == -1)
                    {
                        point.Point = p;
                        h = Highlightable.Yes;
                    }
                    break;
                case HighlightType.SeriesPoint:
                    if (p != -1 && m_firstSeries != -1)
                    {
                        point.Point = p;
                        point.Series = m_firstSeries;
                        h = Highlightable.Yes;
                    }
                    break;
                case HighlightType.Axis:
                    if (p == -1 && m_firstSeries != -1)
                        h = Highlightable.Yes | Highlightable.Unknown;
                    break;
            }
            return h;
        }

        /// <summary>
        /// <see cref="IHighlightResolver.OnKey"/>
        /// </summary>
        bool IHighlightResolver.OnKey(bool keyDown, KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// <see cref="IHighlightResolver.GetHighlightingEventArgs"/>
        /// </summary>
        HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs()
        {
            // The in-between flag is passed inverted to the hit element.
            return new HighlightingEventArgs(new SeriesPointHitElement(m_chart, m_firstSeries, m_points, this.m_inbetween == false,
                m_connectedMarkers));
        }

    }

    /// <summary>
    /// Implements a highlighting resolver for a <see cref="PointAttributes"/> object.
    /// </summary>
    /// <param name="chart">A chart reference</param>
    /// <param name="attributes">The attributes object</param>
    public sealed class PointAttributesResolver : IHighlightResolver
    {
        PointAttributes m_attributes;
        Chart m_chart;

        /// <summary>
        /// Implements a highlighting resolver for a <see cref="PointAttributes"/> object.
        /// </summary>
        /// <param name="chart">A chart reference</param>
        /// <param name="attributes">The attributes object</param>
        public PointAttributesResolver(Chart chart, PointAttributes attributes)
        {
            m_chart = chart;
            m_attributes = attributes;
        }

        /// <summary>
        /// Two attribute resolvers are equal only when they refer to the same PointAttributes
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as PointAttributesResolver;
            if (o == null)
                return false;
            else
                return (this.m_attributes == o.m_attributes);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// <see cref="IHighlightResolver.GetState"/>
        /// </summary>
        HighlightState IHighlightResolver.GetState(HighlightType itemType, object item)
        {
            PointAttributes p;

            switch (itemType)
            {
                default:
                    return HighlightState.Normal;
                case HighlightType.Attributes:
                    p = (PointAttributes)item;
                    if (p == this.m_attributes)
                        return HighlightState.Highlighted;
                    else
                        return HighlightState.Dimmed;
                case HighlightType.Point:
                    return HighlightState.Normal;
                case HighlightType.Series:
                    return HighlightState.Never;
                case HighlightType.SeriesPoint:
                    var test = (SeriesPointInfo)item;
                    
                    // Negative indexes such as -1 or -2 cannot be looked up, so they stay normal.
                    if (test.Series < 0 || test.Point < 0)
                        return HighlightState.Normal;

                    // Series items return Never. A series point is resolved through its
                    // PointAttributes, and negative indexes fall back to normal before the lookup.
                    p = m_chart.Points.GetAttributes(test.Series, test.Point);
                    
                    if (p == this.m_attributes)
                        return HighlightState.Highlighted;
                    else
                        return HighlightState.Dimmed;
            }
        }

        /// <summary>
        /// <see cref="IHighlightResolver.CanHighlight"/>
        /// </summary>
        Highlightable IHighlightResolver.CanHighlight(HighlightType itemType, object item)
        {
            switch (itemType)
            {
                case HighlightType.SeriesPoint:
                    // Whether a series point shares the attributes can only be found per point,
                    // hence Unknown together with Yes.
                    return Highlightable.Yes | Highlightable.Unknown;
                case HighlightType.Attributes:
                    return Highlightable.Yes;
                default:
                    return Highlightable.No;
            }
        }

        /// <summary>
        /// <see cref="IHighlightResolver.OnKey"/>
        /// </summary>
        bool IHighlightResolver.OnKey(bool keyDown, KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// <see cref="IHighlightResolver.GetHighlightingEventArgs"/>
        /// </summary>
        HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs()
        {
            return new HighlightingEventArgs(m_attributes);
        }
    }
        
    #region supporting classes

    /// <summary>
    /// Helper class to test when a series/point is highlighted
    /// </summary>
    sealed public class SeriesPointInfo
    {
        int series;
        int point;
        bool inBetween;
        bool connectedMarkers;
        bool forcePoint;

        /// <summary>
        /// Gets or sets the series index
        /// </summary>
        public int Series
        {
            get { return series; }
            set { series = value; }
        }
        /// <summary>
        /// Gets or sets the point index
        /// </summary>
        public int Point
        {
            get { return point; }
            set { point = value; }
        }
        /// <summary>
        /// Gets a value indicating whether the point should also be highlighted if the point before or after it is highlighted
        /// </summary>
        public bool InBetween
        {
            get { return inBetween; }
            set { inBetween = value; }
        }
        /// <summary>
        /// Gets a value indicating whether a 'connected marker' is present in this specific situation
        /// </summary>
        public bool ConnectedMarkers
        {
            get { return connectedMarkers; }
            set { connectedMarkers = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the real (unscrolled) point index is used instead of the point index.
        /// </summary>
        public bool ForcePoint
        {
            get { return forcePoint; }
            set { forcePoint = value; }
        }
    }
    /// <summary>
    /// Implements a highlighting resolver for a <see cref="Axis"/> object
    /// </summary>
    public class AxisResolver : IHighlightResolver
    {
        Axis m_axis;

        /// <summary>
        /// Implements a highlighting resolver for a <see cref="Axis"/> object
        /// </summary>
        /// <param name="axis">The axis</param>
        public AxisResolver(Axis axis)
        {
            m_axis = axis;
        }

        public override bool Equals(object obj)
        {
            var o = obj as AxisResolver;
            if (o == null)
                return false;
            else
                return (o.m_axis == this.m_axis);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// <see cref="IHighlightResolver.GetState"/>
        /// </summary>
        HighlightState IHighlightResolver.GetState(HighlightType itemType, object item)
        {
            switch (itemType)
            {
                case HighlightType.Axis:
                    var axisValue = (AxisValue)item;
                    if (axisValue.Axis == this.m_axis)
                        return HighlightState.Highlighted;
                    else if (axisValue.Axis.IsY() == this.m_axis.IsY())
                        return HighlightState.Dimmed;
                    else
                        return HighlightState.Normal;
                default:
                    return HighlightState.Normal;
            }
        }

        /// <summary>
        /// <see cref="IHighlightResolver.CanHighlight"/>
        /// </summary>
        Highlightable IHighlightResolver.CanHighlight(HighlightType itemType, object item)
        {
            switch (itemType)
            {
                case HighlightType.Axis:
                    var axisValue = (AxisValue)item;
                    // The item's axis is overwritten with the resolver's axis, which changes the
                    // caller's AxisValue.
                    axisValue.Axis = this.m_axis;
                    return Highlightable.Yes;
                default:
                    return Highlightable.No;
            }
        }

        /// <summary>
        /// <see cref="IHighlightResolver.OnKey"/>
        /// </summary>
        bool IHighlightResolver.OnKey(bool keyDown, KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// <see cref="IHighlightResolver.GetHighlightingEventArgs"/>
        /// </summary>
        HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs()
        {
            return new HighlightingEventArgs(m_axis);
        }
    }

    /// <summary>
    /// Supporting class for the <see cref="Axis"/> resolver to support the axis values
    /// </summary>
    sealed public class AxisValue
    {
        /// <summary>
        /// Creates a new supporting instance for the <see cref="Axis"/> item
        /// </summary>
        public AxisValue(Axis axis, double value)
        {
            this.m_axis = axis;
            this.m_value = value;
        }

        /// <summary>
        /// Creates a new supporting instance for the <see cref="Axis"/> item
        /// </summary>
        public AxisValue(Axis axis)
        {
            // With this constructor Value keeps its default of 0.
            this.m_axis = axis;
        }

        Axis m_axis;
        /// <summary>
        /// Gets/sets the axis of the value
        /// </summary>
        public Axis Axis
        {
            get { return m_axis; }
            set { m_axis = value; }
        }

        double m_value;
        /// <summary>
        /// Gets/sets the value
        /// </summary>
        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }

    /// <summary>
    /// Implements the axis value highlighting resolver for an axis section
    /// </summary>
    public class AxisSectionResolver : AxisValueResolver
    {
        double m_from;
        double m_to;
        AxisSection m_section;

        /// <summary>
        /// Equality and hash both rest on the section instance, so they stay consistent with each
        /// other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as AxisSectionResolver;
            if (o == null)
                return false;
            else
                return (o.m_section == this.m_section);
        }

        public override int GetHashCode()
        {
            return m_section.GetHashCode();
        }

        /// <summary>
        /// Implements the axis value highlighting resolver for an axis section
        /// </summary>
        /// <param name="chart">A chart reference</param>
        /// <param name="axis">The axis of the section</param>
        /// <param name="section">The section object</param>
        public AxisSectionResolver(Chart chart, Axis axis, AxisSection section)
            : base(chart, axis, 0.0, HighlightCondition.GreaterThan, false)
        {
            // The bounds are copied once, so later changes to the section's From and To are not
            // seen by this resolver.
            this.m_from = section.From;
            this.m_to = section.To;
            this.m_section = section;
        }

        protected override HighlightState CheckDataValue(double value)
        {
            // Both bounds are inclusive. Example: a section from 10 to 20 highlights 10, 15 and
            // 20.
            bool inSection = value >= this.m_from && value <= this.m_to;

            // with shift held the values outside the section are highlighted
            if (this.ShiftHeld)
                inSection = !inSection;

            if (inSection)
                return HighlightState.Highlighted;
            else
                return HighlightState.Dimmed;
        }

        public override HighlightState GetState(HighlightType itemType, object item)
        {
            switch (itemType)
            {
                case HighlightType.AxisSection:
                case HighlightType.AxisSectionText:
                    var test = (AxisSectionTest)item;
                    if (test.Section == this.m_section)
                        return HighlightState.Highlighted;
                    else
                        return HighlightState.Dimmed;
                case HighlightType.Axis:
                    // Whole axes are always dimmed while a section is highlighted.
                    return HighlightState.Dimmed;
                default:
                    return base.GetState(itemType, item);
            }
        }
    }

    /// <summary>
    /// Helper class to test when an axis section is highlighted, contains the axis and the <see cref="AxisSection"/> object
    /// </summary>
    sealed public class AxisSectionTest
    {
        Axis m_axis;
        AxisSection m_section;

        public AxisSectionTest(Axis axis, AxisSection section)
        {
            this.m_axis = axis;
            this.m_section = section;
        }

        /// <summary>
        /// Gets the section of the test.
        /// </summary>
        public AxisSection Section
        {
            get { return this.m_section; }
        }
        /// <summary>
        /// Gets the axis of the test
        /// </summary>
        public Axis Axis
        {
            get { return this.m_axis; }
        }
    }

    #endregion
}
