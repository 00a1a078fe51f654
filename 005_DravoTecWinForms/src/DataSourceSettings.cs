/*
 * Binds a chart to an external data source and copies the source's rows into the chart's raw data.
 * Setting DataSource runs DetectDataProvider, which wraps the object in a provider, and hooks the
 * provider's change event when the provider reports one. RefreshChart then runs Load between
 * BeginUpdate and EndUpdate with the Updating flag set. Load calls Read to position the provider
 * and resolve field mappings, counts the fields by usage, and sizes the data in PrepareData. It
 * then walks the rows in ReadData and writes column headers in PostReadData before committing. The
 * field maps, style flags and label separator are the state that is persisted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ComponentModel;
using DravoTec.WinForms.Internal;
using System.Windows.Forms;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms
{
    /// <summary>
    /// A settings object shown as an expandable property. It owns the field mappings and style
    /// flags and holds the chart that data is loaded into.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class DataSourceSettings : IPersistable, IAssignDataProvider
    {
        /// <summary>
        /// LabelSeparator returns this while no separator has been set or loaded, so a null field
        /// means the default is used.
        /// </summary>
        private const string defaultValuesSeparator = " - ";

        // current chart
        private Chart chart;

        // pointer to data source object
        private object dataSource = null;

        // current data provider (usually IDataProviderEx object)
        private IDataProvider dataProvider = null;

        // internal flags
        private DataSourceState state;
        
        // raise if provider has changed his data
        private DataChangedEventHandler onDataChanged; 

        // field mappings
        private FieldMapCollection fields = null; 
        
        // settings for data from data provider (combination of DataSourceStyles)
        private DataSourceStyles sourceStyles; 

        // a separator for values in multiple labels.
        private string valuesSeparator;

        /// <summary>
        /// The change handler delegate is created once so that the same instance can be added to
        /// and removed from a provider's DataChanged event. The default style rewinds the provider
        /// before each read.
        /// </summary>
        public DataSourceSettings()
        {
            this.onDataChanged = new DataChangedEventHandler(OnDataChanged);
            this.sourceStyles = DataSourceStyles.RewindBeforeReading;
        }

        /// <summary>
        /// With the public constructor the chart stays null, so SetChart must run before Load,
        /// before change notification, and before detection can use a binding context.
        /// </summary>
        internal DataSourceSettings(Chart chart)
            : this()
        {
            this.chart = chart;
        }

        /// <summary>
        /// Stores the separator, the style flags and the field map collection under the keys
        /// LabelSeparator, Flags and Fields, with RewindBeforeReading as the flags default. Each
        /// result is assigned back to its field.
        /// </summary>
        void IPersistable.Serialize(bool sourceLoading, IPersistBase src)
        {
            src.Serialize("LabelSeparator", ref this.valuesSeparator);
            this.sourceStyles = (DataSourceStyles)src.Serialize("Flags", this.sourceStyles, DataSourceStyles.RewindBeforeReading);
            this.fields = (FieldMapCollection)src.Serialize("Fields", this.fields, "FieldMapCollection", ObjFlags.NoNew);
        }

        internal void SetChart(Chart chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// Stores a provider directly. This skips detection and does not hook the provider's
        /// DataChanged event.
        /// </summary>
        IDataProvider IAssignDataProvider.DataProvider
        {
            set { this.dataProvider = value; }
        }

        internal IDataProvider DataProvider
        {
            get { return this.dataProvider; }
        }

        /// <summary>
        /// Returns the provider that supplies data. This is the stored provider, or one detected
        /// from the data source when none is stored. When that provider is an IDataProviderEx with
        /// a non-null inner DataProvider, the inner one is returned instead. Unlike
        /// RefreshDataProvider, the result is not stored.
        /// </summary>
        internal IDataProvider ResolveDataProvider()
        {
            IDataProvider provider = this.dataProvider;
            if (provider == null)
                provider = DetectDataProvider(this.dataSource, this.chart);

            IDataProviderEx dpe = provider as IDataProviderEx;
            if (dpe != null)
            {
                if (dpe.DataProvider != null)
                    return dpe.DataProvider;
            }
            return provider;
        }

        /// <summary>
        /// Unhooks before replacing the provider so the old one stops triggering chart repaints,
        /// then hooks the newly detected one. Without the unhook, the old provider would keep the
        /// handler.
        /// </summary>
        internal void RefreshDataProvider()
        {
            this.UnhookDataChanged();
            this.dataProvider = DetectDataProvider(this.dataSource, this.chart);
            this.HookDataChanged();
        }

        /// <summary>
        /// Picks a provider by the first match in a fixed order. An IDataProvider is used as is and
        /// an IDataReader gets a DataReaderProvider. Any source with a binding manager in the
        /// chart's BindingContext gets a DataProviderWizardWrapper. Only then are DataTable,
        /// DataView and DataSet checked, so with a chart that has a BindingContext a DataTable is
        /// wrapped rather than given a DataTableProvider. Returns null for a null or unrecognised
        /// source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IDataProvider DetectDataProvider(object dataSource, Chart chart) 
        {
        	IDataProvider dataProvider;
			IDataProviderEx dataProviderEx;

			if (dataSource == null)
                return null;

			dataProvider = dataSource as IDataProvider;
			if (dataProvider != null)
			{
				dataProviderEx = dataProvider as IDataProviderEx;
				if (dataProviderEx != null && chart != null)
				{
					object src = dataProviderEx.GetDataSource(chart);
					GetBindingManager(src, chart);
				}
    			return dataProvider;
            }
            IDataReader rdr = dataSource as IDataReader;
			if ( rdr != null ) 
				return new DataReaderProvider(rdr);
			if ( chart != null ) 
			{
				BindingManagerBase bmb = GetBindingManager(dataSource, chart);
				if (bmb != null)
                    return new DataProviderWizardWrapper(bmb, dataSource);
			}
            DataTable dataTable = dataSource as DataTable;
			if ( dataTable != null ) 
				return new DataTableProvider(dataTable);
            DataView dataView = dataSource as DataView;
            if (dataView != null)
                return new DataViewProvider(dataView);
            DataSet dataSet = dataSource as DataSet;
            if (dataSet != null)
                return new DataTableProvider(dataSet.Tables[0]);
            return null;
        }

        private static BindingManagerBase GetBindingManager(object dataSource, Control control) 
        {
        	BindingManagerBase bmb = null;
            BindingContext bindingContext = control.BindingContext;
            if (bindingContext != null && dataSource != null)
            {
                bmb = bindingContext[dataSource];
            }
            return bmb;
        }

		/// <summary>
		/// Converts a field value to double according to its declared TypeCode. Booleans become 0
		/// or 1, DateTime becomes an OLE Automation date, strings are parsed with the chart's
		/// culture, and numeric types are widened. Any other code, such as Object or Empty, yields
		/// 0. The unboxing casts need the runtime type to match code exactly; for example, an int
		/// stored in a property declared as long would throw InvalidCastException.
		/// </summary>
		private double GetDouble(TypeCode code, object obj) 
		{
			bool bool_value;
			byte byte_value;
			char char_value;
			DateTime datetime_value;
			double double_value;
			short short_value;
			int int_value;
			long long_value;
			sbyte sbyte_value;
			float float_value;
			string string_value;
			ushort ushort_value;
			uint uint_value;
			ulong ulong_value;
			switch (code) 
			{
				case TypeCode.Boolean:
					bool_value = (bool) obj;
					return bool_value == false ? 0 : 1;
				case TypeCode.Byte:
					byte_value = (byte) obj;
					return byte_value;
				case TypeCode.Char:
					char_value = (char) obj;
					return char_value;
				case TypeCode.DateTime:
					datetime_value = (DateTime) obj;
					// The result is a fractional day count, so the time of day is kept in the
					// fraction.
					return datetime_value.ToOADate();
				case TypeCode.Decimal:
					return decimal.ToDouble((decimal) obj);
				case TypeCode.Double:
					double_value = (double) obj;
					return double_value;
				case TypeCode.Int16:
					short_value = (short) obj;
					return short_value;
				case TypeCode.Int32:
					int_value = (int) obj;
					return int_value;
				case TypeCode.Int64:
					long_value = (long) obj;
					return long_value;
				case TypeCode.SByte:
					sbyte_value = (sbyte) obj;
					return sbyte_value;
				case TypeCode.Single:
					float_value = (float) obj;
					return float_value;
				case TypeCode.String:
					string_value = (string) obj;
					// Parsing follows the chart culture's decimal and group separators, so the
					// same text can give different numbers under different cultures. Text that the
					// culture cannot read throws FormatException.
					return double.Parse(string_value, this.chart.Culture);
				case TypeCode.UInt16:
					ushort_value = (ushort) obj;
					return ushort_value;
				case TypeCode.UInt32:
					uint_value = (uint) obj;
					return uint_value;
				case TypeCode.UInt64:
					ulong_value = (ulong) obj;
					return (double) ulong_value;
			}
			return 0;
		}

        /// <summary>
        /// Makes label text. Strings are returned as they are and other non-date values use
        /// ToString. A DateTime uses the X axis label format when that format is Date or later in
        /// the AxisFormat order; otherwise it uses the short date string of the current culture.
        /// </summary>
        private static string GetString(TypeCode code, object obj, Axis xAxis) 
        {
        	DateTime date;
			ValueFormat format;

			if (code != TypeCode.DateTime) 
			{
				if (code == TypeCode.String)
					return (string) obj;
				return obj.ToString();
            }
			date = (DateTime) obj;
			format = xAxis.LabelsFormat;
			if (format.Format >= AxisFormat.Date) 
				return format.FormatDateTime(date, format.Culture);
			return date.ToShortDateString();
        }

        /// <summary>
        /// Handles provider DataChanged by requesting a data repaint and recalculation. It does
        /// nothing while RefreshChart is running, so changes raised during a load do not schedule
        /// another repaint.
        /// </summary>
        private void OnDataChanged(object obj, DataChangedEventArgs args)
        {
            if ((this.state & DataSourceState.Updating) == 0)
                this.chart.ApplyRepaintFlags(RepaintFlags.DataChanged | RepaintFlags.Recalculate);
        }

        /// <summary>
        /// Subscribes only when the provider has ChangedEvent in its flags. UnhookDataChanged
        /// applies the same test, so both must see the same flags for the subscribe and unsubscribe
        /// to pair up.
        /// </summary>
        internal void HookDataChanged()
        {
        	bool DataEvents;

			if (this.dataProvider != null)
				DataEvents = (this.dataProvider.Flags & DataProviderFlags.ChangedEvent) != 0;
			else
				DataEvents = false;
        	
			if (dataProvider == null || !DataEvents)
				return;
            this.dataProvider.DataChanged += this.onDataChanged;
        }

        internal void UnhookDataChanged()
        {
        	bool DataEvents;

			if (this.dataProvider != null)
				DataEvents = (this.dataProvider.Flags & DataProviderFlags.ChangedEvent) != 0;
			else
				DataEvents = false;
			
			if (dataProvider == null || !DataEvents)
				return;
            this. dataProvider.DataChanged -= this.onDataChanged;
        }

        /// <summary>
        /// Reloads all data inside a BeginUpdate and EndUpdate pair. The Updating flag blocks
        /// OnDataChanged during the load. The finally block clears the flag and ends the update
        /// even if Load throws.
        /// </summary>
        internal void RefreshChart()
        {
            chart.BeginUpdate();
            this.state |= DataSourceState.Updating;
            try
            {
                this.Load();
            }
            finally
            {
                this.state &= ~DataSourceState.Updating;
                chart.EndUpdate();
            }
        }

        /// <summary>
        /// Does nothing without a provider. When Read finds no rows, the raw data is cleared, and
        /// the displayed data too when it is a separate object. Random sample data is then shown in
        /// design mode or when an extended provider forces it. Otherwise the axis scale is reset
        /// unless KeepScale is set, and the label format follows the field types. The prepare, read
        /// and post-read steps then fill the raw data before it is committed.
        /// </summary>
        private void Load()
        {
            IDataProviderEx dpex;
            IDataEx data, rawData;
            FieldMapCollection fields;
            PropertyDescriptorCollection propDescCollection;
            int position;
            FieldCounts info;
            bool transpose;

            if (this.dataProvider == null)
                return;

            rawData = ((IDualData)this.chart).RawData;
            if (!this.Read(out fields, out propDescCollection, out position))
            {
                rawData.Clear();
                data = ((IDualData)this.chart).Data;
                if (rawData != data)
                    data.Clear();

                dpex = this.dataProvider as IDataProviderEx;
                if (this.chart.IsDesignMode || (dpex != null && dpex.ForceRandomData))
                    this.chart.RandomData.Update();
                return;
            }

            info = new FieldCounts(fields, propDescCollection);

            if ((this.sourceStyles & DataSourceStyles.KeepScale) == 0)
                ((IDataAmbient)this.chart).ResetAxesScale();

            this.UpdateLabelsFormat(info);

            // Avoid recalculating conditional attributes while reading
            if (this.chart.ShouldSerializeConditionalAttributes())
                this.chart.ConditionalAttributes.SuspendUpdate();

            // Order matters here. PrepareData clears and sizes the data before ReadData indexes
            // into it, and PostReadData writes headers only after all rows have been read.
            this.PrepareData(rawData, info, out transpose);
            this.ReadData(rawData, fields, propDescCollection, info, transpose);
            this.PostReadData(rawData, fields, propDescCollection, transpose);
            rawData.CommitChanges();

            if (this.chart.ShouldSerializeConditionalAttributes())
            {
                this.chart.ConditionalAttributes.ResumeUpdate();
                this.chart.ConditionalAttributes.Recalculate();
            }

            // Restores the position captured by Read. With RewindBeforeReading this is -1;
            // otherwise it is the position the provider had before reading.
            this.dataProvider.Position = position;
        }

/// <summary>
/// Moves the provider to its first row and returns false when there is none. Field maps come from
/// this object, transformed by an extended provider when there is one. When that leaves no maps, a
/// new collection is filled from every item property. That collection is returned but not stored in
/// the fields field, so it is rebuilt on each read.
/// </summary>
private bool Read(out FieldMapCollection fields, out PropertyDescriptorCollection propDescCollection, out int position)
        {
        	IDataProviderEx provider;

			position = -1;
			fields = this.fields;
            propDescCollection = null;
            provider = dataProvider as IDataProviderEx;
			
			if (provider != null)
            	fields = provider.TransformFieldMap(this.fields);

			// Position -1 puts the provider before its first row, so the MoveNext below lands on
			// row 0. Without the rewind, reading continues from the current row, and that row's
			// position is returned for Load to restore.
			if ((this.sourceStyles & DataSourceStyles.RewindBeforeReading) != 0)
                this.dataProvider.Position = -1;
			else
				position = this.dataProvider.Position;

			if (this.dataProvider.MoveNext() == false)
                return false;

			propDescCollection = this.dataProvider.GetItemProperties();

			if (fields == null || fields.Count == 0)
            {
                fields = new FieldMapCollection(this);
                fields.PopulateWithProperties(propDescCollection);
			}
			return true;
        }

        /// <summary>
        /// Decides the layout and sizes the data. Normally each Value field is a series and each
        /// row is a point. Transposed, each row is a series and each Value field is a point. One X
        /// field with several Value fields forces the normal layout. A Count of -1 gives 1 series
        /// when transposed, or 0 points otherwise. For example, 3 Value fields over 10 rows give 3
        /// series of 10 points, or 10 series of 3 points when transposed.
        /// </summary>
        private void PrepareData(IDataEx data, FieldCounts info, out bool transpose)
        {
            int series, points, count;
            IDataProviderEx provider;

            transpose = (this.sourceStyles & DataSourceStyles.Transpose) != 0;
            if (info.XValueCount == 1 && info.ValueCount > 1)
                transpose = false;

            count = this.dataProvider.Count;
            if (transpose)
            {
                series = (count == -1) ? 1 : count;
                points = info.ValueCount;
            }
            else
            {
                series = info.ValueCount;
                points = (count == -1) ? 0 : this.dataProvider.Count;
            }

            provider = this.dataProvider as IDataProviderEx;
            // Extended providers that set RequiredDataSize are given the same dimensions as the
            // data.
            if (provider != null && (this.dataProvider.Flags & DataProviderFlags.RequiredDataSize) != 0)
            {
                provider.Series = series;
                provider.Points = points;
            }

            data.Clear();
            data.Series = series;
            data.Points = points;
        }

        /// <summary>
        /// Switches the X axis labels to Date when an XValue or Label field maps to a DateTime
        /// property and the axis format is not already a date. It switches them to None when no
        /// such field exists but the axis format is a date. Any other existing format is kept.
        /// </summary>
        private void UpdateLabelsFormat(FieldCounts info)
        {
            Axis axisX = this.chart.AllSeries.AxisX;
            if (info.HasDateTimeX && !axisX.LabelsFormat.IsDateTime)
            {
                axisX.LabelsFormat.Format = AxisFormat.Date;
                return;
            }
            if (!info.HasDateTimeX && axisX.LabelsFormat.IsDateTime)
                axisX.LabelsFormat.Format = AxisFormat.None;
        }

        /// <summary>
        /// Walks every row from the current one until MoveNext fails, writing each mapped field
        /// according to its usage. After each write, Value and XValue fields advance the series
        /// index, or the point index when transposed, unless an extended provider turns off
        /// DynamicSeriesIndex. FromValue writes to the current Value slot without advancing. At the
        /// end of a row the point index advances (the series index when transposed) and the other
        /// index resets to 0.
        /// </summary>
        private void ReadData(IDataEx rawData, FieldMapCollection fields, PropertyDescriptorCollection propDescCollection, FieldCounts info, bool transpose)
        {
        	IDataArray ya, xa, yfa;
			ILabelCollection labels, keyLabels;
			StringBuilder labelBuf, keyLabelBuf;
			int ySeries, xSeries, yPoint, xPoint, labelIndex;
			TypeCode dbnull_tc;
			bool isDBNull, advance;
			object obj;
			IDataProviderEx provider;
			Axis axisX;

			axisX = this.chart.AllSeries.AxisX;
			provider = this.dataProvider as IDataProviderEx;
			advance = (provider != null) ? provider.DynamicSeriesIndex : true;
			// The TypeCode of DBNull, used to recognise database nulls among field values.
			dbnull_tc = Type.GetTypeCode(DBNull.Value.GetType());

            this.ReadDataRow(
				rawData,
				info,
				transpose,
				out ya,
				out xa,
				out yfa,
				out labels,
				out keyLabels
			);
            
            labelBuf = new StringBuilder(512);
			keyLabelBuf = new StringBuilder(512);
			ySeries = 0;
			xSeries = 0;
			yPoint = 0;
			xPoint = 0;
			labelIndex = 0;

			do
			{
				obj = this.dataProvider.Current;

				foreach(FieldMap map in fields)
				{
					// A field whose name matches no property, compared without regard to case, is
					// skipped and does not advance any index.
					PropertyDescriptor p = propDescCollection.Find(map.Name, true);
					if (p == null)
						continue;

					TypeCode code = Type.GetTypeCode(p.PropertyType);
					if (provider != null)
						provider.CurrentFieldUsage = map.Usage;

					object value = p.GetValue(obj);
					isDBNull = (value == null) || (Type.GetTypeCode(value.GetType()) == dbnull_tc);

					switch (map.Usage)
					{
						case FieldUsage.Value:
							// Null and DBNull values are written as 1e108 instead of being
							// converted.
							ya[ySeries, yPoint] = (isDBNull ? 1e108 : this.GetDouble(code, value));
							if (advance)
							{
								if (transpose)
									yPoint++;
								else
									ySeries++;
							}
							continue;

						case FieldUsage.XValue:
							xa[xSeries, xPoint] = (isDBNull ? 1e108 : this.GetDouble(code, value));
							if (advance)
							{
								if (transpose)
									xPoint++;
								else
									xSeries++;
							}
							continue;

						case FieldUsage.FromValue:
							// A null FromValue is written as 0, unlike Value and XValue.
							yfa[ySeries, yPoint] = (isDBNull ? 0 : this.GetDouble(code, value));
							continue;

						case FieldUsage.Label:
							if (isDBNull || labels == null)
								continue;

							string label = GetString(code, value, axisX);
							// With one Label field in the normal layout, the text goes straight
							// into this row's slot. Otherwise the texts of all Label fields in the
							// row are joined with LabelSeparator; for example, "North" and "Q1"
							// become "North - Q1" with the default separator.
							if (info.LabelCount == 1 && !transpose)
							{
								labels[labelIndex] = label;
								continue;
							}

							if (labelBuf.Length != 0)
								labelBuf.Append(this.LabelSeparator);
							labelBuf.Append(label);
							continue;

						case FieldUsage.KeyLabel:
							if (isDBNull || keyLabels == null)
								continue;

							string keyLabel = GetString(code, value, axisX);
							if (info.KeyLabelCount == 1 && !transpose)
							{
								keyLabels[labelIndex] = keyLabel;
								continue;
							}

							if (keyLabelBuf.Length != 0)
								keyLabelBuf.Append(this.LabelSeparator);
							keyLabelBuf.Append(keyLabel);
							continue;

						case FieldUsage.ColumnHeading:
							// Sets both series indices from the field value truncated to int, so
							// the Value and XValue fields that follow in the row are written into
							// that series.
							ySeries = xSeries = (int) this.GetDouble(code, value);
							continue;

						case FieldUsage.RowHeading:
							// Moves the point and label indices to the row number given by the
							// value. The increments at the end of the row still apply, and the
							// next row's heading overrides them.
							int row = (int) this.GetDouble(code, value);
							xPoint = row;
							yPoint = row;
							labelIndex = row;
							continue;
					}
				}

				if (transpose)
					FetchHeader((IData) rawData);

				// Joined labels are written only in the cases that filled the buffer above. The
				// buffer is then emptied so the next row starts fresh.
				if (labels != null && (info.LabelCount > 1 || (info.LabelCount == 1 && transpose)))
				{
					labels[labelIndex] = labelBuf.ToString();
					labelBuf.Length = 0;
				}

				if (keyLabels != null && (info.KeyLabelCount > 1 || (info.KeyLabelCount == 1 && transpose)))
				{
					keyLabels[labelIndex] = keyLabelBuf.ToString();
					keyLabelBuf.Length = 0;
				}

				if (transpose) 
				{
					ySeries++;
					xSeries++;
					yPoint = xPoint = 0;
				}
				else
				{
					yPoint++;
					xPoint++;
					xSeries = ySeries = 0;
				}

				labelIndex++;
			}
			while (this.dataProvider.MoveNext());
        }

		/// <summary>
		/// Fetches the arrays and label collections that ReadData writes into. X values are fetched
		/// only when an X field exists, and are marked Shared when there is exactly one. FromValue
		/// values are fetched only when a FromValue field exists. Labels come from the series
		/// attributes when transposed, otherwise from the values legend, with true selecting the
		/// key legend. Both collections are cleared first. With KeepLabels set, both stay null and
		/// ReadData skips every label field.
		/// </summary>
		private void ReadDataRow(
			IDataEx data,
			FieldCounts info,
			bool transpose,
			out IDataArray ya,
			out IDataArray xa,
			out IDataArray yfa,
			out ILabelCollection labels,
			out ILabelCollection keyLabels			
		)
		{
			ya = data.Y;

			if (info.XValueCount > 0)
            {
				xa = data.X;	
            	xa.Shared = (info.XValueCount == 1);
            }
            else
                xa = null;

			if (info.FromValueCount > 0)
				yfa = data.YFrom;	
			else
				yfa = null;

			labels = keyLabels = null;
			if ((this.sourceStyles & DataSourceStyles.KeepLabels) == 0)
            {
                labels   = (transpose ? data.GetSeriesAttributes() : data.GetValuesLegend(false));
                labels.Clear();
                keyLabels  = (transpose ? data.GetSeriesAttributes() : data.GetValuesLegend(true));
                keyLabels.Clear();
            }
		}

        /// <summary>
        /// Writes the series headers, or the point headers when transposed, unless KeepSeriesLegend
        /// is set or the provider lacks ColumnNames. When an extended provider's PostColumnItems
        /// returns a collection, its display names become the headers and the field maps are
        /// ignored. Otherwise each Value field, in map order, gets its map display name.
        /// </summary>
        private void PostReadData(IDataEx rawData, FieldMapCollection fields, PropertyDescriptorCollection propDescCollection, bool transpose)
        {
			IDataProviderEx provider;
			ILabelCollection column;
			DataProviderFlags providerFlags;

			providerFlags = this.dataProvider.Flags;
			if ((this.sourceStyles & DataSourceStyles.KeepSeriesLegend) != 0)
				return;
			if ((providerFlags & DataProviderFlags.ColumnNames) == 0)
				return;

			provider = this.dataProvider as IDataProviderEx;
			FetchHeader((IData) rawData);

			column = transpose ? rawData.GetValuesLegend(false) : rawData.GetSeriesAttributes();
			column.Clear();

			if (provider != null)
				propDescCollection = provider.PostColumnItems();
			else
				propDescCollection = null;

			if (propDescCollection != null)
            {
				int i = 0;
				foreach (PropertyDescriptor p in propDescCollection)
				{
					column[i++] = p.DisplayName;
				}
				fields = null;
			}

			if (fields == null)
                return;

			int index = 0;
			foreach(FieldMap map in fields)
			{
				if (map.Usage != FieldUsage.Value)
					continue;

				string header = map.DisplayName;
				if (propDescCollection != null)
				{
					PropertyDescriptor p = propDescCollection.Find(map.Name, true);
					if (p != null)
						header = p.DisplayName;
				}
				column[index++] = header;
			}
        }

        /// <summary>
        /// Reloads the series attributes collection from the data itself.
        /// </summary>
        private static void FetchHeader(IData data)
        {
            ((IData)data).GetSeriesAttributes().LoadFromData(data);
        }

		/// <summary>
		/// Finds the DataTable behind a source: the source itself, or the table of a BindingSource
		/// whose list is a DataView. For a BindingSource over a DataSet it is the table named by
		/// DataMember, or the first table when DataMember is empty. Returns null for anything else,
		/// including a bare DataView, which the DataSource setter handles on its own.
		/// </summary>
		private static DataTable GetDataTable(object dataSource) 
        {
			BindingSource bindingSource;
			DataView dataView;
			DataSet dataSet;

			DataTable dataTable = dataSource as DataTable;
			if (dataTable != null)
				return dataTable;
			bindingSource = dataSource as BindingSource;
			if (bindingSource == null)
				return null;
			dataView = bindingSource.List as DataView;
			if (dataView != null)
				return dataView.Table;
			dataSet = bindingSource.DataSource as DataSet;
			if (dataSet == null)
				return null;
			if (string.IsNullOrEmpty(bindingSource.DataMember))
				return dataSet.Tables[0];
			return dataSet.Tables[bindingSource.DataMember];
		}

		public void ReloadData()
		{
			this.RefreshChart();
		}

		/// <summary>
		/// Creates an empty collection on first access so that mappings can be added. Read still
		/// treats an empty collection as having no maps and maps every property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FieldMapCollection Fields
		{
			get 
			{
				if (this.fields == null)
					this.fields = new FieldMapCollection(this);
				return this.fields;
			}
		}

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataSourceStyles Style
        {
            get { return this.sourceStyles; }
            set { this.sourceStyles = value; }
        }

        /// <summary>
        /// Stores the source and detects its provider. Unlike the DataSource setter, it does not
        /// unhook, hook or load anything.
        /// </summary>
        internal void AssignDataSource(object value)
        {
            this.dataSource = value;
            this.dataProvider = DetectDataProvider(this.dataSource, this.chart);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get { return this.dataSource; }
            // Stores the source, detects and hooks its provider, then picks one follow-up. A table
            // named DravoTec.Wizard.DataTable shows random data. A table named
            // DravoTec.Wizard.DesignData is replaced as the source by its "Data" extended
            // property, which is then loaded. Otherwise a load happens when the table has rows, or
            // when a provider exists that is not a wizard wrapper with DelayReadToBind. Failing
            // that, design mode shows random data and notifies the chart if a previous source
            // existed, and at run time only a repaint is requested.
            set 
            {
                object dsOld = this.dataSource;
                this.state &= ~DataSourceState.Rebinding;
                bool reload = false;
                DataTable old = null;
                old = GetDataTable(value);
                if (old == null)
                {
                    DataView view = value as DataView;
                    if (view != null)
                        old = view.Table;
                    else
                        old = value as DataTable;
                }

                // For example, a bound table with 5 rows always reloads, while an empty one
                // reloads only through the provider tests below.
                if (old != null && old.Rows.Count != 0)
                    reload = true;

                this.dataSource = value;
                this.RefreshDataProvider();

                if (this.dataProvider != null)
                {
                    if (!(this.dataProvider is DataProviderWizardWrapper))
                        reload = true;
                    if ((this.dataProvider.Flags & DataProviderFlags.DelayReadToBind) == 0)
                        reload = true;
                }

                string tableName = (old != null) ? old.TableName : "";
                bool wizardTable = tableName == "DravoTec.Wizard.DataTable";
                if (wizardTable || tableName == "DravoTec.Wizard.DesignData")
                {
                    if (wizardTable)
                    {
                        this.chart.RandomData.Update();
                        return;
                    }

                    this.dataSource = old.ExtendedProperties["Data"];
                    this.RefreshDataProvider();
                    this.RefreshChart();
                    return;
                }

                if (reload)
                {
                    this.RefreshChart();
                    return;
                }

                if (this.chart.IsDesignMode)
                {
                    if (dsOld != null)
                        ((IDataAmbient)this.chart).ChangeDataSourceAtDesignTime();
                    this.chart.RandomData.Update();
                    return;
                }

                this.chart.ApplyRepaintFlags(RepaintFlags.DataChanged | RepaintFlags.Recalculate);
            }
        }

        /// <summary>
        /// Setting null makes the getter return the default " - ", while an empty string joins
        /// labels with nothing between them.
        /// </summary>
        [DefaultValue(" - ")]
        public string LabelSeparator
        {
            get
            {
                if (this.valuesSeparator == null)
                    return defaultValuesSeparator;
                return this.valuesSeparator;
            }
            set 
            { 
                this.valuesSeparator = value; 
            }
        }
        #region FieldCounts

        /// <summary>
        /// Tallies the field maps by usage for one load; ColumnHeading and RowHeading fields are
        /// not counted. HasDateTimeX is set by XValue and Label fields alike when their property,
        /// looked up without regard to case, is a DateTime. Lookups stop once it is set. The map
        /// collection must not be null, which Read ensures.
        /// </summary>
        class FieldCounts
        {
            public readonly int ValueCount = 0;
            public readonly int FromValueCount = 0;
            public readonly bool HasDateTimeX = false;
            public readonly int KeyLabelCount = 0;
            public readonly int XValueCount = 0;
            public readonly int LabelCount = 0;

            public FieldCounts(FieldMapCollection fieldsCollection, PropertyDescriptorCollection propDescCollection)
            {
                foreach (FieldMap fieldMap in fieldsCollection)
                {
                    bool checkType = false;
                    switch (fieldMap.Usage)
                    {
                        case FieldUsage.Value:
                            this.ValueCount++;
                            break;
                        case FieldUsage.KeyLabel:
                            this.KeyLabelCount++;
                            break;
                        case FieldUsage.XValue:
                            this.XValueCount++;
                            checkType = true;
                            break;
                        case FieldUsage.FromValue:
                            this.FromValueCount++;
                            break;
                        case FieldUsage.Label:
                            this.LabelCount++;
                            checkType = true;
                            break;
                    }

                    if (!checkType || this.HasDateTimeX)
                        continue;

                    PropertyDescriptor descriptor = propDescCollection.Find(fieldMap.Name, true);
                    if (descriptor != null && Type.GetTypeCode(descriptor.PropertyType) == TypeCode.DateTime)
                        this.HasDateTimeX = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Bit flags combined in the state field. Updating is set only while RefreshChart runs.
        /// </summary>
        private enum DataSourceState
        {
            Updating = 1,
            Rebinding = 2,
        }
    }
}
