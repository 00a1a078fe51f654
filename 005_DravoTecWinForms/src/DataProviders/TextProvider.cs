/*
 * Reads delimited text line by line and exposes it as typed columns through IDataProvider.
 * GetItemProperties reads the first line to fix the column count, names and types; if that line is
 * a header it reads one more line to retype the columns, and leaves that line pending as the first
 * data row. MoveNext moves the pending line into rowLine and reads ahead, and Current splits
 * rowLine into the shared row array that each ColumnDescriptor converts. ParseItem is the one
 * tokenizer for all of these steps, leaving each field in item.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Globalization;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.DataProviders {
	/// <summary>
	/// Implements a data provider that reads delimited text.
	/// </summary>
	public class TextProvider: IDataProvider {
		private TextReader reader;  // represents the data file
		private char[] separators;
		private string line;
		private string rowLine;
		private StringBuilder sb;
		private string item;
		private int itemCount;
		private bool hasColumnNames;
		private char decimalSeparator;
		/// <summary>
		/// True only when the reader was opened from a file name; MoveNext then closes it at end of
		/// data, while a caller-supplied reader stays open.
		/// </summary>
		private bool closeOnFinish;
		private PropertyDescriptorCollection itemProperties;
		private string dateFormat;
		private string[] row;
		private CultureInfo culture;
		
		public TextProvider() {
		}

		public TextProvider(string fileName) {
			this.Open(fileName);
		}

		public TextProvider(TextReader reader) {
			this.Open(reader);
		}

		/// <summary>
		/// Both Open overloads call this, so separators, culture and decimal separator set before
		/// Open are reset to comma and tab, en-US and '.'; set them after Open. DateFormat is not
		/// reset here.
		/// </summary>
		private void Initialize() {
			this.separators = new char[] { ',', '\t'};
			this.sb = new StringBuilder();
			this.hasColumnNames = false;
			this.decimalSeparator = '.';
			this.culture = new CultureInfo("en-US");
			this.itemProperties = null;
		}
		
		public void Open(string fileName) {
			this.reader = File.OpenText(fileName);
			this.closeOnFinish = true;
			this.Initialize();
		}

		public void Open(TextReader reader) {
			this.reader = reader;
			this.closeOnFinish = false;
			this.Initialize();
		}

		public void Close() {
			if (this.reader != null) {
				this.reader.Close();
				this.reader = null;
			}
			this.itemProperties = null;
		}

		/// <summary>
		/// Once ParseItem reports the line end, the remaining cells are set to null, so with three
		/// columns the line "a,b" gives {"a","b",null}. Returns the provider itself, which
		/// ColumnDescriptor.GetValue casts back to read row.
		/// </summary>
		object IDataProvider.Current {
			get {
				ValueFlags ft;
				int ip = 0, len = this.rowLine.Length, ic = 0;
				while (ic < itemCount) {
					ft = this.ParseItem(this.rowLine, len, ref ip, false);
					this.row[ic] = this.item;
					if ((ft & ValueFlags.Quoted) != 0) {
						++ic;
						while (ic < itemCount) {
							this.row[ic] = null;
							++ic;
						}
					}
					++ic;
				}		
				return this;
			}
		}

		/// <summary>
		/// The result is cached until Close or Open. If the first character is a separator, the
		/// line has a legend: column 0 is named Legend and the line counts as column names.
		/// </summary>
		PropertyDescriptorCollection IDataProvider.GetItemProperties() {
			if (this.itemProperties != null)
				return this.itemProperties;
			ValueFlags ft;
			int ip;
			bool hasLegend = false;
			char firstChar;
			ArrayList descs;
			int lineLength;
			int lineIndex;
			bool allStrings;
			string name;

			if (this.dateFormat == null)
				this.dateFormat = this.culture.DateTimeFormat.ShortDatePattern;

			this.line = this.reader.ReadLine();
			if (this.line == null || this.line.Length == 0) {
				this.itemCount = 0;
				this.row = new string[0];
				this.itemProperties = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
				return this.itemProperties;
			}
			firstChar = this.line[0];
			foreach (char separator in this.separators) {
				if (firstChar == separator) {
					this.hasColumnNames = hasLegend = true;
					break;
				}
			}

			descs = new ArrayList();
			allStrings = true;
			lineLength = this.line.Length;
			lineIndex = 0;
			ip = 0;
			if (hasLegend) {
				lineIndex++;
				descs.Add(new ColumnDescriptor(0, "Legend", typeof(string)));
				ip++;
			}
			// Each field of the first line becomes a column named by its trimmed text, or by its
			// index when blank; the loop stops when ParseItem reports the line end.
			while (true) {
				ft = this.ParseItem(this.line, lineLength, ref lineIndex, true);
				Type type = this.GetDataType(ft);
				name = this.item.Trim();
				if (name.Length == 0)
					name = ip.ToString(this.culture);
				descs.Add(new ColumnDescriptor(ip, name, type));
				if (type != typeof(string))
					allStrings = false;
				if ((ft & ValueFlags.Quoted) != 0)
					break;
				++ip;
			}

			this.itemCount = descs.Count;
			this.row = new string[itemCount];

			// An all-text first line, or one with a legend, is taken as a header, so types are
			// taken again from the next line. For ",Jan,Feb" then "Sales,10,12", Sales is skipped
			// and columns 1 and 2 become Double. That line stays in line and is the first row
			// MoveNext returns.
			if (allStrings || this.hasColumnNames) {
				this.line = this.reader.ReadLine();
				lineLength = this.line == null ? 0 : this.line.Length;
				lineIndex = 0;
				ip = 0;
				if (hasLegend) {
					this.ParseItem(this.line, lineLength, ref lineIndex, true);
					++ip;
				}
				while (this.line != null && ip < this.itemCount) {
					ft = this.ParseItem(this.line, lineLength, ref lineIndex, true);
					Type type = this.GetDataType(ft);
					ColumnDescriptor pd = (ColumnDescriptor)descs[ip];
					ColumnDescriptor pddesc = new ColumnDescriptor(ip, pd.Name, type);
					descs[ip] = pddesc;
					++ip;
				}
				this.hasColumnNames = true;
			}

			PropertyDescriptor[] pd2 = (PropertyDescriptor[])descs.ToArray(typeof(PropertyDescriptor));
			this.itemProperties = new PropertyDescriptorCollection(pd2); 
			return this.itemProperties;
		}

		int IDataProvider.Position {
			get { return -1; }
			set {  }
		}
		
		int IDataProvider.Count { get { return -1; } }

		/// <summary>
		/// Calling GetItemProperties first makes sure any header line has already been consumed
		/// before rows are handed out.
		/// </summary>
		bool IDataProvider.MoveNext() {
			if (itemProperties == null)
				((IDataProvider)this).GetItemProperties();
			rowLine = line;
			if (rowLine != null) {
				line = reader.ReadLine();
				return true;
			}
			if (closeOnFinish) {
				reader.Close();
				reader = null;
			}
			return false;
		}

		DataProviderFlags IDataProvider.Flags {
			get {
				DataProviderFlags ret = DataProviderFlags.None;
				if (hasColumnNames)
					ret |= DataProviderFlags.ColumnNames;
				return ret;
			}
		}

		event DataChangedEventHandler IDataProvider.DataChanged {
			add {  }
			remove {  }
		}
		
		/// <summary>
		/// Represents the separators that delimit fields (using unicode codepoint, defaults to ',' and '\t'[tab]).
		/// </summary>
		public string Separators {
			get { return new string(separators); }
			set { this.separators = value.ToCharArray(); }
		}

		/// <summary>
		/// Represents the date format that is recognized by the custom DateTime conversion algorithm ("M/d/yyyy").
		/// </summary>
		public string DateFormat {
			get { return dateFormat; }
			set { dateFormat = value; }
		}

		/// <summary>
		/// Represents the culture set that is used by the custom DateTime convertions algorithm (english (US)).
		/// </summary>
		public CultureInfo Culture {
			get { return culture; }
			// ParseItem's numeric test uses only the first character of the culture's decimal
			// separator.
			set { culture = value; decimalSeparator = culture.NumberFormat.NumberDecimalSeparator[0]; }
		}

		/// <summary>
		/// Reads one field from bufferIndex and leaves bufferIndex past the separator that ended
		/// it, or at bufferLength. An unquoted separator or '\0' ends the field; quotes toggle
		/// quoted mode and are not kept. With "a," the first call returns "a" and already reaches
		/// the line end, so no empty trailing field is produced.
		/// </summary>
		private ValueFlags ParseItem(string bufferLine, int bufferLength, ref int bufferIndex, bool primeItems) {
			char c;
			int sbIndex = 0;
			bool quotedString = false, isNumeric = true, escaped = false, finished = false;
			ValueFlags ft = 0;

			sb.Length = 0;

			while (!finished && bufferIndex < bufferLength) {
				c = bufferLine[bufferIndex];
				switch (c) {
				case '\0':
					finished = true;
					escaped = false;
					break;
				case '"':
					if (escaped && !quotedString)
						sb[sbIndex - 1] = '"';		// this is an escaped "
					else
						quotedString = !quotedString;
					isNumeric = false;
					escaped = false;
					break;
				case '\\':
					if (quotedString)
						sb.Append("\\");
					else {
						escaped = !escaped;
						if (escaped) {
							sb.Append('\\');
							// Outside quotes the backslash is written and sbIndex marks it, so the
							// next character overwrites it: \n gives CR LF, \t a tab, \" a quote.
							++sbIndex;
							isNumeric = false;
						}
					}
					break;
				case 'n':
					if (escaped) {
						sb[sbIndex - 1] = '\r';
						sb.Append('\n');
					} else
						sb.Append('n');
					++sbIndex;
					isNumeric = false;
					escaped = false;
					break;
				case 't':
					if (escaped)
						sb[sbIndex - 1] = '\t';
					else {
						sb.Append('t');
						++sbIndex;
					}
					isNumeric = false;
					escaped = false;
					break;
				default:
					if (c == '\n' && sbIndex == 0) {
						escaped = false;
						break;
					}
					bool keep = true;
					// A field stays numeric only while it holds digits, the decimal separator, '-'
					// or the separator that ends it, so an empty field or a lone "-" also counts
					// as numeric.
					if ((c < '0' || c > '9') && c != this.decimalSeparator && c != '-') {
						foreach (char sep in this.separators) {
							if (c == sep) {
								keep = quotedString;
								finished = !quotedString;
								break;
							}
						}
						if (!finished)
							isNumeric = false;
					}
					if (keep) {
						sb.Append(c);
						++sbIndex;
					}
					escaped = false;
					break;
				}
				bufferIndex++;
			}

			item = sb.ToString();
			if (primeItems) {
				if (isNumeric)
					ft |= ValueFlags.Numeric;
				else
					ft |= ValueFlags.Text2;
			}
			// This flag means the line is used up, and every caller stops reading fields on it.
			if (bufferIndex == bufferLength)
				ft |= ValueFlags.Quoted;
			return ft;	
		}

		/// <summary>
		/// Non-numeric text is tried as a date with dateFormat and culture before falling back to
		/// String.
		/// </summary>
		private Type GetDataType(ValueFlags ft) {
			if ((ft & ValueFlags.Numeric) != 0)
				return typeof(System.Double);
			if (item == null)
				return typeof(System.String);
			DateTime dt;
			if (AdornmentRenderer.TryParseDate(item, dateFormat, culture, out dt))
				return typeof(System.DateTime);
			return typeof(System.String);
		}

		private class ColumnDescriptor: TypedDescriptor {
			private int index;

			public ColumnDescriptor(int m_index, string m_name, Type m_type): base(m_name, m_type) {
				this.index = m_index;
			}

			/// <summary>
			/// Converts the raw cell on each call with the owner's culture and date format; null or
			/// empty cells give null, and text that fails to parse comes back unchanged as a
			/// string.
			/// </summary>
			public override object GetValue(object instance) {
				TextProvider owner = (TextProvider)instance;
				string s = owner.row[index];
				if (s == null)
					return null;
				if (s.Length == 0)
					return null;
				try {
					switch (System.Type.GetTypeCode(m_type)) {
						case TypeCode.Int32:
							return int.Parse(s, owner.culture);  
						case TypeCode.DateTime:
							return DateTime.ParseExact(s, owner.dateFormat, owner.culture);  
						case TypeCode.Double:
							return double.Parse(s, owner.culture);  
						case TypeCode.Decimal:
						default: return s;
					}
				} catch (FormatException) {
					return s;
				}
			}
		}
	}
}
