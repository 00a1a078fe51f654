namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// Exposes properties for customizing the displayed appearance of number, date/time and string values within a chart.  
	/// </summary>
	/// <seealso cref="Axis.LabelFormat"/>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public sealed class ValueFormat : IPersistable, IRequiresAmbient
	{

		// the bits in our 'flags' field (internal flags member) 
		[Flags]
		private enum ValueFormatFlags
		{
			HasCustomFormat		= 0x0001
		}

		private IAmbient _ambient;
		private ValueFormatFlags _flags;
		private AxisFormat _format;
		private string _customFormat;
		private int _decimals;
		private int _customFormatSeparatorIndex;
		private AmbientCulture _culture;
		private RepaintFlags _affectedMargins;

		/// <summary>
		/// Constructs a ValueFormat instance.
		/// </summary>
		public ValueFormat()
		{
			// Fills _customFormat with the default generated pattern ("f0") so formatting works
			// before any property is set.
			UpdateFormat( false );
			_customFormatSeparatorIndex = -1;	// initialize it
			_culture = default(AmbientCulture);
		}

		/// <summary>
		/// Constructs a ValueFormat instance
		/// </summary>
		internal ValueFormat( IAmbient ambient ) : this()
		{
			_ambient = ambient;
		}

		void IPersistable.Serialize( bool writing, IPersistBase persist )
		{
			_format = (AxisFormat)persist.Serialize( "Format", _format, AxisFormat.None );
			persist.Serialize( "Decimals", ref _decimals, 0 );
			if( writing )
			{
				// Without a custom flag, _customFormat holds only the generated pattern, so null
				// is written instead to avoid persisting it as a custom format.
				if( (_flags & ValueFormatFlags.HasCustomFormat) == 0 )
				{
					string customFormat = null;
					persist.Serialize( "CustomFormat", ref customFormat );
				}
				else
				{
					persist.Serialize( "CustomFormat", ref _customFormat );
				}
			}
			else
			{
				// Cleared before reading so a missing entry leaves no custom pattern behind; a
				// null or empty value keeps the flag unset.
				_customFormat = null;
				_customFormatSeparatorIndex = -1;
				_flags &= ~ValueFormatFlags.HasCustomFormat;
				persist.Serialize( "CustomFormat", ref _customFormat );
				if( !string.IsNullOrEmpty( _customFormat ) )
				{
					_flags |= ValueFormatFlags.HasCustomFormat;
					// -1 when the pattern has no ';', which FormatDateTime treats as "use the
					// whole pattern".
					_customFormatSeparatorIndex = _customFormat.IndexOf( ';' );
				}
			}
			_culture.Serialize( "Culture", writing, persist );
			if( !writing )
			{
				// Regenerates the pattern from the loaded Format and Decimals when no custom
				// format was read; no repaint during load.
				UpdateFormat( false );
			}
		}

		void IRequiresAmbient.SetAmbient( IAmbient ambient )
		{
			_ambient = ambient;
		}

		internal RepaintFlags AffectedMargins
		{
			get
			{
				return _affectedMargins;
			}
			set
			{
				_affectedMargins = value;
			}
		}

		internal char GetFirstFormatChar()
		{
			// '_' is returned when there is no pattern, so a null or empty pattern still compares
			// as a distinct first character.
			return( !string.IsNullOrEmpty( _customFormat ) ? _customFormat[ 0 ] : '_' );
		}

		internal void UpdateFormat( bool repaint )
		{
			// With a user-supplied pattern, _customFormat holds that pattern and must not be
			// overwritten by the generated one; Format and Decimals then have no effect on the
			// pattern.
			if( ( _flags & ValueFormatFlags.HasCustomFormat ) != 0 )
			{
				if( repaint && ( _ambient != null ) )
					_ambient.Repaint( AffectedMargins | RepaintFlags.UpdateMargins | RepaintFlags.Invalidate | RepaintFlags.InvalidateSeriesLayout );
				return;
			}
			// Captured before regenerating so a change of the leading format character (for
			// example "f2" to "N2") can be detected and trigger a series layout refresh.
			char decSeparator = GetFirstFormatChar();
			// Without a custom format, _customFormat doubles as the generated pattern, e.g. Number
			// with 2 decimals gives "N2" and Percentage with 1 gives "P1".
			_customFormat = GetFormqt();
			if( repaint && ( _ambient != null ) )
			{
				// AffectedMargins lets the owner add the margins that depend on this format to
				// every repaint request.
				RepaintFlags flags = AffectedMargins | RepaintFlags.UpdateMargins | RepaintFlags.Invalidate;
				if( decSeparator != GetFirstFormatChar() )
				{
					flags |= RepaintFlags.InvalidateSeriesLayout;
				}
				_ambient.Repaint( flags );
			}
		}

		private string GetFormqt()
		{
			switch( _format )
			{
				case AxisFormat.None:
					return "f" + _decimals;
				case AxisFormat.Number:
					return "N" + _decimals;
				case AxisFormat.Currency:
					return "C" + _decimals;
				case AxisFormat.Scientific:
					return "E" + _decimals;
				case AxisFormat.Percentage:
					return "P" + _decimals;
				case AxisFormat.Date:
					return "d";
				case AxisFormat.LongDate:
					return "D";
				case AxisFormat.Time:
					return "T";
				case AxisFormat.DateTime:
					return "G";
			}
			// Any unlisted format falls back to fixed-point with the chosen decimals.
			return "f" + _decimals;
		}

		private string FormatValue( double value, CultureInfo culture )
		{
			switch( _format )
			{
				case AxisFormat.Percentage:
					// Cloned so the percent pattern change does not alter the shared culture
					// instance, which may be read-only.
					culture = (CultureInfo)culture.Clone();
					// from CultureInfo we would get 'x %' as format, not 'x%' ...
					culture.NumberFormat.PercentPositivePattern = 1;
					break;
				case AxisFormat.Date:
				case AxisFormat.LongDate:
				case AxisFormat.Time:
				case AxisFormat.DateTime:
					// Date formats treat the double as a scaled chart position and convert it back
					// to a DateTime before formatting.
					return FormatDateTime( AdornmentRenderer.UnscalePosition( value ), culture );
			}
			return value.ToString( _customFormat, culture );
		}

		private double Parse( string s, CultureInfo culture )
		{
			double multiplier = 1.0;
			NumberStyles style = NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowParentheses | NumberStyles.AllowDecimalPoint;
			switch( _format )
			{
				case AxisFormat.Percentage:
					// Text from the '%' onward is dropped; the parsed value is divided by 100, so
					// "45%" reads back as 0.45.
					int pos = s.IndexOf( '%' );
					style |= NumberStyles.AllowTrailingWhite | NumberStyles.AllowThousands;
					multiplier = 100.0;
					if( pos >= 0 )
						s = s.Substring( 0, pos );
					break;
				case AxisFormat.Scientific:
					style |= NumberStyles.AllowExponent;
					break;
				case AxisFormat.Currency:
					style |= NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
					break;
				case AxisFormat.Number:
					style |= NumberStyles.AllowThousands;
					break;
				case AxisFormat.Date:
				case AxisFormat.LongDate:
				case AxisFormat.Time:
				case AxisFormat.DateTime:
					// Returns a scaled chart position, the inverse of the unscaling in
					// FormatValue.
					DateTime dt = DateTime.Parse( s, culture );
					return AdornmentRenderer.ScalePosition( dt );
				default:
					break;
			}
			return double.Parse( s, style, culture ) / multiplier;
		}

		internal ValueFormat Clone()
		{
			// Shallow copy: the culture holder and ambient reference are shared with the original.
			ValueFormat vf = (ValueFormat)this.MemberwiseClone();
			return vf;
		}

		internal string FormatWithTemporaryPattern( double val )
		{
			// Swaps in the generated pattern for one call and restores the custom pattern and
			// separator index afterwards, so the custom state is left unchanged.
			string oldFormat = _customFormat;
			int index = _customFormatSeparatorIndex;
			_customFormat = GetFormqt();
			_customFormatSeparatorIndex = -1;
			string res = FormatNumber( val );
			_customFormat = oldFormat;
			_customFormatSeparatorIndex = index;
			return res;
		}
		
		/// <summary>
		/// A string describing the value format. Indicates which <see cref="AxisFormat"/> is currently set.
		/// </summary>
		public override string ToString()
		{
			return _format.ToString();
		}

		/// <summary>
		/// Gets or sets the custom format string to use. 
		/// </summary>
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		[EldevexDescription( "ValueFormat.CustomFormat" )]
		public string CustomFormat
		{
			get
			{
				if( ( _flags & ValueFormatFlags.HasCustomFormat ) != 0 )
					return _customFormat;
				return "";
			}
			set
			{
				_customFormat = value;
				if( string.IsNullOrEmpty( _customFormat ) )
				{
					_flags &= ~ValueFormatFlags.HasCustomFormat;
					_customFormatSeparatorIndex = -1;
				}
				else
				{
					_flags |= ValueFormatFlags.HasCustomFormat;
					_customFormatSeparatorIndex = _customFormat.IndexOf( ';' );
				}
				UpdateFormat( true );
			}
		}

		/// <summary>
		/// Gets or sets the format to use. If the format cannot be expressed with a predefined format, use the <see cref="ValueFormat.CustomFormat"/> property.
		/// </summary>
		/// <seealso cref="AxisFormat"/>
		[NotifyParentProperty( true )]
		[EldevexDescription( "ValueFormat.Format" )]
		[DefaultValue( AxisFormat.None )]
		public AxisFormat Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
				UpdateFormat( true );
			}
		}

		/// <summary>
		/// Gets or sets the number of decimal places to use when formatting the value. 
		/// </summary>
		[NotifyParentProperty( true )]
		[DefaultValue( 0 )]
		[EldevexDescription( "ValueFormat.Decimals" )]
		public int Decimals
		{
			get
			{
				return _decimals;
			}
			set
			{
				_decimals = value;
				UpdateFormat( true );
			}
		}

		/// <summary>
		/// Returns the formatted string representation of a number value.
		/// </summary>
		/// <param name="d">The value to convert to a string representation.</param>
		/// <returns>A string representation of the number value.</returns>
		public string FormatNumber( double d )
		{
			return FormatValue( d, Culture );
		}

		/// <summary>
		/// Returns the formatted string representation of a DateTime value.
		/// </summary>
		/// <param name="dt">The DateTime value to convert to a string representation.</param>
		/// <returns>A string representation of the DateTime value.</returns>
		public string FormatDateTime( DateTime dt )
		{
			return FormatDateTime( dt, Culture );
		}

		/// <summary>
		/// Returns the formatted string representation of a DateTime value.
		/// </summary>
		/// <param name="dt">The DateTime value to convert to a string representation.</param>
		/// <param name="format">Format functions for objects.</param>
		/// <returns>A string representation of the DateTime value.</returns>
		public string FormatDateTime( DateTime dt, IFormatProvider format )
		{
			// A custom format holding ';' has a date/time section before the separator; only that
			// part is applied to DateTime values. An index of 0 (leading ';') or -1 uses the whole
			// pattern.
			if( _customFormatSeparatorIndex > 0 )
			{
				return dt.ToString( _customFormat.Substring( 0, _customFormatSeparatorIndex ), format );
			}
			return dt.ToString( _customFormat, format );
		}

		/// <summary>
		/// Returns the numeric value represented by the given string.
		/// </summary>
		/// <param name="s">The string describing the number to parse.</param>
		public double Parse( string s )
		{
			return Parse( s, Culture );
		}

		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public CultureInfo Culture
		{
			get
			{
				// Resolved through the ambient, so the result may change when the owning chart's
				// culture changes.
				return _culture.Get( _ambient );
			}
			set
			{
				 _culture.Set( value );
			}
		}

		/// <summary>
		/// Determines whether or not the ValueFormat uses some kind of DateTime format.
		/// </summary>
		[Browsable(false)]
		public bool IsDateTime
		{
			get
			{
				// Relies on every date/time member of AxisFormat being ordered at or after Date.
				return ( _format >= AxisFormat.Date );
			}
		}

		/// <summary>
		/// Determines whether or not the ValueFormat uses some kind of Date format.
		/// </summary>
		[Browsable(false)]
		public bool IsDate
		{
			get
			{
				return ( _format == AxisFormat.Date ) || ( _format == AxisFormat.LongDate );
			}
		}

		/// <summary>
		/// Determines whether or not the ValueFormat uses some kind of Time format.
		/// </summary>
		[Browsable(false)]
		public bool IsTime
		{
			get
			{
				return ( _format == AxisFormat.Time ) || ( _format == AxisFormat.DateTime );
			}
		}
		/// <summary>
		/// Determines whether or not the ValueFormat uses some kind of Percentage format.
		/// </summary>
		[Browsable(false)]
		public bool IsPercentage
		{
			get
			{
				return ( _format == AxisFormat.Percentage );
			}
		}
	}
}
