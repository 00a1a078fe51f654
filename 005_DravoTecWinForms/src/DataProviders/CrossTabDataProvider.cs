/*
 * Produces synthetic chart rows that stand in for a bound data source. TransformFieldMap rewrites
 * or invents the field map, GetItemProperties and PostColumnItems build matching column
 * descriptors, MoveNext steps the row, and each SeriesDescriptor.GetValue, handed the provider
 * returned by Current, makes that row's value for its column. The row position, the usage of the
 * column being read and a per-row buffer of gallery values are shared by all descriptors. Values
 * follow the chart's axis ranges or a 0..100 default, and an optional gallery design can override
 * series and point counts and supply values and labels. A column-heading field switches the map
 * into a crosstab with one value column per series.
 */
namespace DravoTec.WinForms.DataProviders
{
    using DravoTec.WinForms;
    using DravoTec.WinForms.Internal;
    using System;
    using System.ComponentModel;
    using System.Globalization;

    internal class CrossTabDataProvider : IDataProviderEx
    {
        /// <summary>
        /// Prefix for the filler value columns added in crosstab mode, followed by the column
        /// index, e.g. "CrossTabField3"; GetItemProperties builds the same names so descriptors
        /// line up with the map.
        /// </summary>
        private const string CrossTabFieldPrefix = "CrossTabField";

        /// <summary>
        /// Series count; the gallery design may replace it or round it up to a multiple of its
        /// series per group.
        /// </summary>
        private int amtSeries;
        /// <summary>
        /// Rows to produce; bounds MoveNext and is reported as Count.
        /// </summary>
        private int maxPoints;
        /// <summary>
        /// Current row, starting at -1 so the first MoveNext lands on row 0; indexes the sorted x
        /// values and gallery labels.
        /// </summary>
        private int position;
        private AxisRange yRange;
        private AxisRange xRange;
        private IGalleryDesign galleryDesign;
        private FieldMapCollection fieldMap;
        private PropertyDescriptorCollection propDescs;
        /// <summary>
        /// Usage of the column now being read, set through CurrentFieldUsage and reset to Default
        /// by MoveNext; GetValue and GetRandomValue branch on it.
        /// </summary>
        private FieldUsage fieldUsage;
        /// <summary>
        /// One slot per series, filled by the gallery design so all Value columns of a row come
        /// from one gallery call.
        /// </summary>
        private double[] nextDataPoint;
        private int nextDataPointIndex;
        /// <summary>
        /// Display name of the column-heading field; a non-empty value is what marks crosstab mode.
        /// </summary>
        private string baseFieldName;
        private RandomDataStyles style;
        private bool fromValues;
        /// <summary>
        /// Set when the row-heading field maps to a DateTime property, so its descriptor is typed
        /// DateTime.
        /// </summary>
        private bool isRow;

        /// <summary>
        /// The ambient must be a Chart, or the cast throws. Y values are unsorted and x values
        /// sorted, and both may go negative only under the NegativeValues style.
        /// </summary>
        public CrossTabDataProvider(IAmbient ambient, int series, int points, PropertyDescriptorCollection propDescs)
        {
            this.baseFieldName = string.Empty;
            this.amtSeries = series;
            this.maxPoints = points;
            this.propDescs = propDescs;
            this.style = ((Chart)ambient).RandomData.Style;
            this.fromValues = (this.style & RandomDataStyles.FromValues) != 0;
            AttributesBase attributes = ambient.GlobalAttributes;
            this.yRange = default(AxisRange);
            this.yRange.Initialize((Axis)attributes.axisY, points, false, (this.style & RandomDataStyles.NegativeValues) != 0);
            this.xRange = default(AxisRange);
            this.xRange.Initialize((Axis)attributes.axisX, points, true, (this.style & RandomDataStyles.NegativeValues) != 0);
            this.galleryDesign = (IGalleryDesign) attributes.galleryType.GetAttr(attributes.galleryIndex, GalleryAttribute.DesignObject, 0, null);
            if (this.galleryDesign != null)
            {
                if (this.galleryDesign.DesiredSeries != -1)
                {
                    this.amtSeries = this.galleryDesign.DesiredSeries;
                }
                else
                {
                    int numSeries = attributes.galleryType.GetNumSeries(attributes.galleryIndex);
                    // Rounds the series count up to a multiple of the gallery's series per group,
                    // e.g. 5 series with 3 per group gives (5 + 2) / 3 * 3 = 6.
                    this.amtSeries = (this.amtSeries + numSeries - 1) / numSeries * numSeries;
                }
                // The gallery design sees the final y range so its own generated data fits the
                // axis.
                this.galleryDesign.SetRange(this.yRange.GetMinimum(), this.yRange.GetMaximum());
                if (this.galleryDesign.DesiredPoints != -1)
                {
                    this.maxPoints = this.galleryDesign.DesiredPoints;
                }
            }
            // Done after any DesiredPoints override so the sorted x cache holds one value per row.
            this.xRange.SetCount(this.maxPoints);
            this.position = -1;
        }

        private bool HasCrossTab
        {
            get
            {
                return !string.IsNullOrEmpty(this.baseFieldName);
            }
        }

        /// <summary>
        /// In crosstab mode adds one descriptor per series, named from the heading plus the series
        /// index, e.g. "Region 0", "Region 1"; otherwise adds nothing.
        /// </summary>
        PropertyDescriptorCollection IDataProviderEx.PostColumnItems()
        {
            if (this.HasCrossTab)
            {
                PropertyDescriptor[] items = new PropertyDescriptor[this.amtSeries];
                for (int i = 0; i < this.amtSeries; i++)
                {
                    items[i] = new SeriesDescriptor(this.baseFieldName + " " + i, null, i);
                }
                return new PropertyDescriptorCollection(items);
            }

            return null;
        }

        /// <summary>
        /// Three paths: a non-empty map gets its heading fields rewritten; an empty map with no
        /// random style yields null; otherwise a map is built from the property descriptors or from
        /// default field names.
        /// </summary>
        FieldMapCollection IDataProviderEx.TransformFieldMap(FieldMapCollection fieldMap)
        {
            // Keeps the untransformed map; GetItemProperties reads it, so heading usages stay
            // visible there.
            this.fieldMap = fieldMap;

            if (!FieldMapCollection.IsNullOrEmpty(this.fieldMap))
            {
                FieldMapCollection fields = new FieldMapCollection();
                foreach (FieldMap field in this.fieldMap)
                {
                    FieldMap mapping = field;
                    // Heading fields are replaced by fresh FieldMap objects, leaving the caller's
                    // entries unchanged.
                    if ((field.Usage == FieldUsage.ColumnHeading) || (field.Usage == FieldUsage.RowHeading))
                    {
                        mapping = new FieldMap();
                        if (field.Usage == FieldUsage.ColumnHeading)
                        {
                            // With several column headings, the last one read sets the crosstab
                            // name.
                            this.baseFieldName = field.DisplayName;
                            mapping.Usage = FieldUsage.Value;
                        }
                        else if (this.propDescs == null)
                        {
                            mapping.Usage = FieldUsage.Label;
                        }
                        else
                        {
                            // The row heading becomes an XValue only when a property of the same
                            // name is a DateTime; with no matching name the new mapping keeps its
                            // default usage.
                            foreach (PropertyDescriptor descriptor in this.propDescs)
                            {
                                if (descriptor.Name == field.Name)
                                {
                                    if (descriptor.PropertyType == typeof(DateTime))
                                    {
                                        mapping.Usage = FieldUsage.XValue;
                                        this.isRow = true;
                                    }
                                    else
                                    {
                                        mapping.Usage = FieldUsage.Label;
                                    }
                                    break;
                                }
                            }
                        }
                        mapping.DisplayName = field.DisplayName;
                        mapping.Name = field.Name;
                    }
                    else if (field.Usage == FieldUsage.FromValue)
                    {
                        // A FromValue field turns on from/to splitting of the y range even if the
                        // style lacks FromValues.
                        this.fromValues = true;
                    }
                    fields.Add(mapping);
                }
                if (this.HasCrossTab)
                {
                    // Dropping the descriptors makes GetItemProperties size its columns from the
                    // field map.
                    this.propDescs = null;
                    // Pads to one field per series plus the heading column, e.g. 3 series and 2
                    // fields adds CrossTabField2 and CrossTabField3.
                    while (fields.Count < (this.amtSeries + 1))
                    {
                        fields.Add(new FieldMap(string.Format(CultureInfo.CurrentCulture, "{0}{1}", new object[] { CrossTabFieldPrefix, fields.Count }), FieldUsage.Value));
                    }
                }
                return fields;
            }

            if (this.style == 0)
            {
                return null;
            }

            FieldMapCollection map = new FieldMapCollection();
            int colIndex = 0;
            // Numeric columns alternate FromValue and Value under the FromValues style (plottable
            // column 0 from, 1 value, 2 from...). String and DateTime columns become labels and x
            // values only when x values are not randomly generated; other types get no field.
            if (this.propDescs != null)
            {
                foreach (PropertyDescriptor descriptor in this.propDescs)
                {
                    if (CrossTabDataProvider.IsPlottableType(descriptor.PropertyType))
                    {
                        if (((this.style & RandomDataStyles.FromValues) != 0) && ((colIndex % 2) == 0))
                        {
                            map.Add(new FieldMap(descriptor.Name, FieldUsage.FromValue));
                        }
                        else
                        {
                            map.Add(new FieldMap(descriptor.Name, FieldUsage.Value));
                        }
                        colIndex++;
                    }
                    else if (typeof(string) == descriptor.PropertyType)
                    {
                        if ((this.style & RandomDataStyles.XValues) == 0)
                        {
                            map.Add(new FieldMap(descriptor.Name, FieldUsage.Label));
                        }
                    }
                    else if (descriptor.PropertyType == typeof(DateTime))
                    {
                        if ((this.style & RandomDataStyles.XValues) == 0)
                        {
                            map.Add(new FieldMap(descriptor.Name, FieldUsage.XValue));
                        }
                    }
                }
                return map;
            }

            // Default layout: optional x column, optional Label, then per series an optional
            // from-column and a value column. With XValues and Labels, 2 series and no FromValues
            // this gives Field 1 (x), Label, Field 3, Field 4.
            if ((this.style & RandomDataStyles.XValues) != 0)
            {
                map.Add(new FieldMap(CrossTabDataProvider.GetDefaultFieldName(colIndex++), FieldUsage.XValue));
            }
            if ((this.style & RandomDataStyles.Labels) != 0)
            {
                map.Add(new FieldMap("Label", FieldUsage.Label));
                colIndex++;
            }
            for (int i = 0; i < this.amtSeries; i++)
            {
                if ((this.style & RandomDataStyles.FromValues) != 0)
                {
                    map.Add(new FieldMap(GetDefaultFieldName(colIndex++), FieldUsage.FromValue));
                }
                map.Add(new FieldMap(GetDefaultFieldName(colIndex++), FieldUsage.Value));
            }
            return map;
        }

        /// <summary>
        /// Prefers the gallery's label for the current row and falls back to the column name plus
        /// the 1-based row, e.g. "Sales 1" on row 0.
        /// </summary>
        internal string GetPointLabel(string category)
        {
            string label = string.Empty;
            if (this.galleryDesign != null)
            {
                label = this.galleryDesign.GetLabel(this.position);
            }
            if (string.IsNullOrEmpty(label))
            {
                label = category + " " + (this.position + 1).ToString(CultureInfo.CurrentCulture);
            }
            return label;
        }

        /// <summary>
        /// On row 0 the date steps back maxPoints days, then each call adds one day; from today
        /// with 10 points, row 0 gets today minus 9 and row 9 gets today, provided it is called
        /// once per row.
        /// </summary>
        internal DateTime AdjustDate(DateTime start)
        {
            if (this.position == 0)
            {
                start = start.AddDays((double) -this.maxPoints);
            }
            return start.AddDays(1.0);
        }

        /// <summary>
        /// X columns read the pre-sorted x values for the current row; other columns walk the y
        /// range, with from-columns in its lower third and values in its upper third when from/to
        /// splitting is on.
        /// </summary>
        internal double GetRandomValue(int series, double previousYValue, Random random)
        {
            double nextValue;
            if (this.fieldUsage == FieldUsage.XValue)
            {
                nextValue = this.xRange.GetSortedValue(random, previousYValue, this.position, false, false);
            }
            else
            {
                nextValue = this.yRange.GetSortedValue(random, previousYValue, this.position, this.fromValues, this.fieldUsage == FieldUsage.FromValue);
            }

            if ((this.galleryDesign != null) && (this.fieldUsage == FieldUsage.Value))
            {
                if (this.nextDataPoint == null)
                {
                    this.nextDataPoint = new double[this.amtSeries];
                }
                // The first Value read of a row (index reset by Current) or one past the buffer
                // end seeds slot 0 with the fresh value and has the gallery fill the rest; later
                // Value reads in that row take the next slots and ignore their own fresh value.
                if ((this.nextDataPointIndex == 0) || (this.nextDataPointIndex == this.nextDataPoint.Length))
                {
                    this.nextDataPoint[0] = nextValue;
                    this.galleryDesign.GetRandomData(this.nextDataPoint, random, series, this.amtSeries, this.position, this.maxPoints);
                    this.nextDataPointIndex = 0;
                }
                return this.nextDataPoint[this.nextDataPointIndex++];
            }
            return nextValue;
        }

        object IDataProviderEx.GetDataSource(Chart chart)
        {
            return null;
        }

        void IDataProviderEx.SetDataSource(object ds)
        {
        }

        /// <summary>
        /// Series indexes are not fixed by the data, since crosstab and gallery settings can change
        /// the series count.
        /// </summary>
        bool IDataProviderEx.DynamicSeriesIndex
        {
            get
            {
                return true;
            }
        }

        DravoTec.WinForms.Internal.IDataProvider IDataProviderEx.DataProvider
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Set before each column is read so the shared generators know whether an x, label, from
        /// or value column is asked for.
        /// </summary>
        FieldUsage IDataProviderEx.CurrentFieldUsage
        {
            get
            {
                return this.fieldUsage;
            }
            set
            {
                this.fieldUsage = value;
            }
        }

        bool IDataProviderEx.ForceRandomData
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        int IDataProviderEx.Series
        {
            get
            {
                return this.amtSeries;
            }
            // The buffer is dropped only when too small and reallocated at the new count on next
            // use; a larger buffer is kept.
            set
            {
                this.amtSeries = value;
                if ((this.nextDataPoint != null) && (this.nextDataPoint.Length < this.amtSeries))
                {
                    this.nextDataPoint = null;
                }
            }
        }

        int IDataProviderEx.Points
        {
            get
            {
                return this.maxPoints;
            }
            // Keeps the sorted x cache sized to the row count; a changed count discards the cached
            // values.
            set
            {
                this.maxPoints = value;
                this.xRange.SetCount(this.maxPoints);
            }
        }

        /// <summary>
        /// Column count comes from the descriptors, the crosstab size (series plus heading), the
        /// field map, or the default layout, e.g. 3 series with FromValues, XValues and Labels
        /// gives 3 * 2 + 1 + 1 = 8, matching TransformFieldMap's default map.
        /// </summary>
        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            int num;
            if (this.propDescs != null)
            {
                num = this.propDescs.Count;
            }
            else if (!FieldMapCollection.IsNullOrEmpty(this.fieldMap))
            {
                if (this.HasCrossTab)
                {
                    num = this.amtSeries + 1;
                }
                else
                {
                    num = this.fieldMap.Count;
                }
            }
            else
            {
                num = this.amtSeries;
                if ((this.style & RandomDataStyles.FromValues) != 0)
                {
                    num *= 2;
                }
                if ((this.style & RandomDataStyles.XValues) != 0)
                {
                    num++;
                }
                if ((this.style & RandomDataStyles.Labels) != 0)
                {
                    num++;
                }
            }
            PropertyDescriptor[] descriptorArray = new PropertyDescriptor[num];
            for (int index = 0; index < num; index++)
            {
                if (this.propDescs != null)
                {
                    PropertyDescriptor descriptor = this.propDescs[index];
                    descriptorArray[index] = new SeriesDescriptor(descriptor.Name, descriptor.PropertyType, index);
                }
                else if (!FieldMapCollection.IsNullOrEmpty(this.fieldMap) && (index < this.fieldMap.Count))
                {
                    FieldMap field = this.fieldMap[index];
                    Type propertyType = typeof(double);
                    FieldUsage usage = field.Usage;
                    if ((usage == FieldUsage.Label) || (usage == FieldUsage.KeyLabel))
                    {
                        propertyType = typeof(string);
                    }
                    else if (usage == FieldUsage.RowHeading)
                    {
                        // Only the untransformed map still holds row headings; the type follows
                        // what TransformFieldMap found for that field.
                        propertyType = this.isRow ? typeof(DateTime) : typeof(string);
                    }
                    descriptorArray[index] = new SeriesDescriptor(field.Name, propertyType, index);
                }
                else if (!FieldMapCollection.IsNullOrEmpty(this.fieldMap) && this.HasCrossTab)
                {
                    // Crosstab filler columns past the map's end, named exactly as
                    // TransformFieldMap padded them.
                    descriptorArray[index] = new SeriesDescriptor(string.Format(CultureInfo.CurrentCulture, "{0}{1}", new object[] { CrossTabFieldPrefix, index }), typeof(double), index);
                }
                else if ((index == (((this.style & RandomDataStyles.XValues) != 0) ? 1 : 0)) && ((this.style & RandomDataStyles.Labels) != 0))
                {
                    descriptorArray[index] = new SeriesDescriptor("Label", typeof(string), index);
                }
                else
                {
                    descriptorArray[index] = new SeriesDescriptor(CrossTabDataProvider.GetDefaultFieldName(index), typeof(double), index);
                }
            }
            return new PropertyDescriptorCollection(descriptorArray);
        }

        /// <summary>
        /// Reading the current item starts a new gallery batch for the row; the provider itself is
        /// the item, which each descriptor casts back.
        /// </summary>
        object IDataProvider.Current
        {
            get
            {
                this.nextDataPointIndex = 0;
                return this;
            }
        }

        int IDataProvider.Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        int IDataProvider.Count
        {
            get
            {
                return this.maxPoints;
            }
        }

        /// <summary>
        /// Random data never changes, so handlers are not stored.
        /// </summary>
        event DataChangedEventHandler IDataProvider.DataChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Each row starts with Default usage. With 3 points the calls return true, true, true,
        /// then false.
        /// </summary>
        bool IDataProvider.MoveNext()
        {
            this.position++;
            this.fieldUsage = FieldUsage.Default;
            return (this.position < this.maxPoints);
        }

        /// <summary>
        /// Random is always set; a typed context is reported whenever descriptors or a field map
        /// shape the columns.
        /// </summary>
        DataProviderFlags IDataProvider.Flags
        {
            get
            {
                DataProviderFlags flag = DataProviderFlags.Random;
                if (this.UsesPropertyDescriptors)
                {
                    flag |= DataProviderFlags.IsTypedDataContext;
                }
                return flag;
            }
        }

        /// <summary>
        /// 1-based and culture-invariant: index 0 gives "Field 1".
        /// </summary>
        private static string GetDefaultFieldName(int index)
        {
            return string.Format(CultureInfo.InvariantCulture, "Field {0}", new object[] { index + 1 });
        }

        /// <summary>
        /// True for the IsNumericType types plus double; every other type, such as bool or char, is
        /// false.
        /// </summary>
        public static bool IsPlottableType(Type type)
        {
            if (IsNumericType(type))
            {
                return true;
            }
            if (!type.Equals(typeof(float)) && !type.Equals(typeof(double)))
            {
                return type.Equals(typeof(double));
            }
            return true;
        }

        public static bool IsNumericType(Type type)
        {
            return type.Equals(typeof(short))
                || type.Equals(typeof(int))
                || type.Equals(typeof(long))
                || type.Equals(typeof(ushort))
                || type.Equals(typeof(uint))
                || type.Equals(typeof(ulong))
                || type.Equals(typeof(byte))
                || type.Equals(typeof(sbyte))
                || type.Equals(typeof(float))
                || type.Equals(typeof(decimal));
        }

        /// <summary>
        /// True when columns come from supplied descriptors or a field map rather than the default
        /// layout.
        /// </summary>
        private bool UsesPropertyDescriptors
        {
            get
            {
                return ((this.propDescs != null) || !FieldMapCollection.IsNullOrEmpty(this.fieldMap));
            }
        }

        /// <summary>
        /// Held in non-readonly fields, so methods called on yRange and xRange change those fields
        /// in place, which lets the sorted cache persist.
        /// </summary>
        private struct AxisRange
        {
            private double min;
            private double max;
            private double span;
            private bool sorted;
            private int count;
            private double[] values;

            /// <summary>
            /// Autoscaled axes or unset extremes fall back to 0..100, or -100..100 with negatives;
            /// reversed bounds are swapped, e.g. Min 50 and Max 10 give min 10, max 50, span 40.
            /// </summary>
            public void Initialize(Axis axis, int count, bool sorted, bool allowNegative)
            {
                double minimum = axis.Min;
                double maximum = axis.Max;
                if (axis.AutoScale || (minimum == double.MaxValue) || (minimum == double.MinValue) || (maximum == double.MaxValue) || (maximum == double.MinValue))
                {
                    maximum = 100.0;
                    minimum = allowNegative ? -100 : 0;
                }
                if (maximum < minimum)
                {
                    double temp = minimum;
                    minimum = maximum;
                    maximum = temp;
                }
                this.span = maximum - minimum;
                this.max = maximum;
                this.min = minimum;
                this.count = count;
                this.sorted = sorted;
            }

            /// <summary>
            /// Unsorted ranges walk on each call. Sorted ranges generate all count values once, pin
            /// the first slot to min plus 1% of the span and, except for from-values, the last to
            /// max minus 1%, then sort so that index order rises; index must be a valid row.
            /// </summary>
            public double GetSortedValue(Random random, double previousValue, int index, bool fromValues, bool isFromValue)
            {
                if (!this.sorted)
                {
                    return this.GetNextValue(random, previousValue, fromValues, isFromValue);
                }
                if (this.values == null)
                {
                    this.values = new double[this.count];
                    for (int i = 0; i < this.count; i++)
                    {
                        previousValue = this.GetNextValue(random, previousValue, fromValues, isFromValue);
                        this.values[i] = previousValue;
                    }
                    this.values[0] = this.min + this.span / 100.0;
                    if (!isFromValue)
                    {
                        this.values[this.count - 1] = this.max - this.span / 100.0;
                    }
                    Array.Sort<double>(this.values);
                }
                return this.values[index];
            }

            /// <summary>
            /// With from/to splitting, from-values start uniformly in [min, min + span/3) and
            /// values in [min + 2/3 span, max), e.g. [0, 33.3) and [66.7, 100) on 0..100. A NaN
            /// previous value starts fresh.
            /// </summary>
            public double GetNextValue(Random random, double previousValue, bool fromValues, bool isFromValue)
            {
                double range = this.span;
                double start = this.min;
                if (fromValues)
                {
                    range /= 3.0;
                    if (!isFromValue)
                    {
                        start = this.min + range * 2.0;
                    }
                }
                if (double.IsNaN(previousValue))
                {
                    return random.NextDouble() * range + start;
                }
                // Random walk: up to a fifth of the span added and subtracted; on leaving the
                // range the decrease is applied once more, e.g. span 100, previous 95, +15, -5
                // gives 105, above max, so 100.
                double increase = this.span / 5.0 * random.NextDouble();
                double decrease = this.span / 5.0 * random.NextDouble();
                double value = previousValue + increase - decrease;
                if (value < this.min)
                {
                    value += decrease;
                }
                else if (value > this.max)
                {
                    value -= decrease;
                }
                return value;
            }

            /// <summary>
            /// The cache is dropped only when the count really changes.
            /// </summary>
            public void SetCount(int count)
            {
                if (count != this.count)
                {
                    this.count = count;
                    this.values = null;
                }
            }

            public double GetMinimum()
            {
                return this.min;
            }

            public double GetMaximum()
            {
                return this.max;
            }
        }

        /// <summary>
        /// One per column. Its Random is seeded with the column index, so the same layout repeats
        /// the same sequence; the last y value starts as NaN so the first value is a fresh draw,
        /// and the last date starts today.
        /// </summary>
        private class SeriesDescriptor : TypedDescriptor
        {
            private int serieIndex;
            private double lastYValue;
            private Random random;
            private TypeCode tc;
            private DateTime lastDate = DateTime.Today;

            public SeriesDescriptor(string name, Type type, int serieIndex) : base(name, type)
            {
                this.serieIndex = serieIndex;
                this.lastYValue = double.NaN;
                this.random = new Random(serieIndex);
                this.tc = Type.GetTypeCode(base.PropertyType);
            }

            /// <summary>
            /// The item must be a CrossTabDataProvider or the cast throws. Under Label usage every
            /// non-date column returns the point label.
            /// </summary>
            public override object GetValue(object dp)
            {
                CrossTabDataProvider provider = (CrossTabDataProvider) dp;
                TypeCode tc = this.tc;
                if ((provider.fieldUsage == FieldUsage.Label) && (tc != TypeCode.DateTime))
                {
                    tc = TypeCode.String;
                }
                if ((tc != TypeCode.String) && (tc != TypeCode.DateTime))
                {
                    // The stored value seeds the next row's walk for this column; integer types
                    // truncate it toward zero.
                    this.lastYValue = provider.GetRandomValue(this.serieIndex, this.lastYValue, this.random);
                }
                switch (tc)
                {
                    case TypeCode.SByte:
                        return (sbyte) this.lastYValue;
                    case TypeCode.Byte:
                        return (byte) this.lastYValue;
                    case TypeCode.Int16:
                        return (short) this.lastYValue;
                    case TypeCode.UInt16:
                        return (ushort) this.lastYValue;
                    case TypeCode.Int32:
                        return (int) this.lastYValue;
                    case TypeCode.UInt32:
                        return (uint) this.lastYValue;
                    case TypeCode.Int64:
                        return (long) this.lastYValue;
                    case TypeCode.UInt64:
                        return (ulong) this.lastYValue;
                    case TypeCode.Single:
                        return (float) this.lastYValue;
                    case TypeCode.Double:
                        return this.lastYValue;
                    case TypeCode.Decimal:
                        return (decimal) this.lastYValue;
                    case TypeCode.DateTime:
                        this.lastDate = provider.AdjustDate(this.lastDate);
                        return this.lastDate;
                    case TypeCode.String:
                        return provider.GetPointLabel(base.Name);
                }
                // Type codes not listed, such as Boolean, return null after a numeric value has
                // still been generated.
                return null;
            }
        }
    }
}
