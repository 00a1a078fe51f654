/*
 * Expands an info mask for one chart point into display text, and looks up localized strings.
 * BuildInfoString takes the caller's mask or a default one, then walks it and replaces each
 * percent token with a value, total, percentage or label drawn from the data set. LookupString
 * uses the chart's mask overrides first and falls back to a resource set that is loaded on first
 * use. GetResourceString and FormatResource read the current UI culture's resources directly.
 * GetLicenseError maps the license's runtime flags to a resource key and an optional hexadecimal
 * code.
 */
namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Drawing.Text;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Windows.Forms;
	using System.Resources;
	using System.Threading;

	using DravoTec.WinForms.Adornments;
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// This class represents the WinForms chart object. It 
	/// is the main object that you handle to manipulate a chart.
	/// </summary>
	public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
	{
		#region Methods

		private string BuildInfoString(string mask, HitType hitType, int series, int point, GetInfoStringFlag flags, string newLine)
		{
			// Given a string (mask), series number and point replaces
			// all the masks within it and returns the result.
			series = Math.Max(series, 0);
			// Negative series or point indexes are clamped to 0 before any lookup.
			point = Math.Max(point, 0);
			IData data = dataSet;
			SeriesAttributes att = GetSeriesAttributes(series);
			Axis ax = att.AxisX;
			Axis ay = att.AxisY;
			Gallery gallery = att.Gallery;
			GalleryProp prop = att.TypeProp;
			CultureInfo culture = Culture;
			ValueFormat formatx = ax.GetActiveFormat();
			ValueFormat formaty = ay.GetActiveFormat();
			string pe = "N" + formaty.Decimals.ToString(CultureInfo.InvariantCulture);
			// Ini (from) values count only when the gallery uses them and YFrom holds data.
			bool iniValues = data.YFrom.HasData && ((prop & GalleryProp.UseIniValues) != 0);
			bool xValues = data.X.HasData;

			// With no mask, a gallery that has the InfoString property supplies one. Otherwise a
			// resource key is chosen in priority order: percentage, ini values, X values, Between
			// hit, default.
			if (mask == null)
			{
				if ((prop & GalleryProp.InfoString) != 0)
				{
					// The hit type's bits are reused as attribute flags, with XData and IniData
					// added so the gallery returns a mask that fits the data present.
					GalleryAttrFlag attrFlags = (GalleryAttrFlag) hitType;
					if (xValues)
						attrFlags |= GalleryAttrFlag.XData;
					if (iniValues)
						attrFlags |= GalleryAttrFlag.IniData;
					mask = (string) att.GalleryType.GetAttr((int) att.Gallery, GalleryAttribute.InfoString, (int) attrFlags, null);
				}
				else
				{
					string key;
					if ((prop & GalleryProp.Percentage) != 0)
						key = "Mask.Percentage";
					else if (iniValues)
						key = "Mask.Ini";
					else if (xValues)
						key = "Mask.XY";
					else if (hitType == HitType.Between)
						// Y BetweenValue
						key = "Mask.Between";
					else
						key = "Mask.Default";
					mask = LookupString(key);
				}
			}

			object numSeries = att.GalleryType.GetAttr((int) att.Gallery, GalleryAttribute.NumSeriesPaint, null, null);
			// plotted is how many series the gallery paints together; it sizes the group that
			// digit suffixes index into.
			int plotted = (numSeries != null) ? (int) numSeries : att.RequiredSeries;

			// Hidden marks a total that has not been computed yet.
			double seriesTotal = Hidden;
			int totalSeries = -1;
			double pointTotal = Hidden;
			double maxNeg, absMax;
			double pointMaxNeg, pointAbsMax;
			// These counters make repeated tokens step through consecutive points. For example,
			// "%x, %x" at point 4 reads the X values of points 4 and 5; 'x', 'i', 'k' and 'l' wrap
			// modulo the point count.
			int yIndex = 0, xIndex = 0, iniIndex = 0, legendIndex = 0, keyLegendIndex = 0;
			int length = mask.Length;
			bool multiGallery = globalAttributes.HasMultiFlag(MultiFlag.Gallery);
			int points = data.Points;
			int firstSeries = -1;
			int baseSeries = series;
			ILabelCollection labels;
			StringBuilder str = new StringBuilder(128);
			int i = 0;

			while (i < length)
			{
				bool skipSeparators = false;
				char c = mask[i];
				if (c != '%')
				{
					// When newLine is given, each '\n' in the mask is replaced by it.
					if ((newLine != null) && (c == '\n'))
						str.Append(newLine);
					else
						str.Append(c);
				}
				else
				{
					i++;
					c = (i < length) ? mask[i] : '\0';
					bool hexDigit = ((c >= '0') && (c <= '9')) || ((c >= 'a') && (c <= 'f'));
					// Each token starts from the caller's series unless a digit suffix picks
					// another one.
					series = baseSeries;
					// A digit after a non-hex token letter selects a series within the group. With
					// plotted 3 and series 7 the group starts at 6, so "%v2" reads series 7. Hex
					// digits are excluded so that "%5" stays literal text.
					if (!hexDigit && (i + 1 < length) && char.IsDigit(mask[i + 1]))
					{
						char digit = mask[i + 1];
						if (firstSeries == -1)
						{
							if (!multiGallery)
							{
								// Without mixed galleries, groups are fixed blocks of plotted
								// series.
								firstSeries = series / plotted * plotted;
							}
							else
							{
								firstSeries = series;
								// With mixed galleries, the group starts at the first of the
								// consecutive series that share this gallery.
								while ((firstSeries > 0) && (GetSeriesAttributes(firstSeries - 1).Gallery == gallery))
									firstSeries--;
							}
						}
						int offset = digit - '1';
						i++;
						// A suffix beyond the group stops expansion and returns the text built so
						// far.
						if (offset >= plotted)
							return str.ToString();
						series = firstSeries + offset;
						// Selecting a series restarts the per-token point offsets.
						yIndex = 0;
						xIndex = 0;
						iniIndex = 0;
						legendIndex = 0;
						keyLegendIndex = 0;
					}

					string text = null;
					double dataPt = Hidden;
					ValueFormat format = formaty;
					bool isText = false;
					switch (c)
					{
						case '%':
							str.Append('%');
							break;
						case 'L':
							// Point label, or the label shared by all series
							if (pointAttributes != null)
							{
								PointAttributes pointAttr = pointAttributes.GetAttributes(series, point);
								if (pointAttr != null)
									text = pointAttr.Text;
								if (text == null)
								{
									pointAttr = pointAttributes.GetAttributes(-1, point);
									if (pointAttr != null)
										text = pointAttr.Text;
								}
							}
							isText = true;
							break;
						case 'N':
							str.Append(point);
							break;
						case 'P':
						case 'T':
							// The point total is computed at most once per call and the series
							// total once per series, then reused by later tokens; Hidden marks
							// "not yet computed".
							if (DataValues.IsHidden(pointTotal))
								pointTotal = data.GetPointTotal(point, out pointMaxNeg, out pointAbsMax);
							if (c == 'T')
							{
								dataPt = pointTotal;
							}
							else
							{
								// The percentage is this series' share of the point total,
								// formatted with the Y axis decimals. For example, Y 25 of a total
								// of 200 with 2 decimals gives "12.50"; a zero total gives 0.
								double percent = (pointTotal == 0) ? 0 : data.Y[series, point] / pointTotal * 100;
								str.Append(percent.ToString(pe, culture));
							}
							break;
						case 'S':
							str.Append(series);
							break;
						case 'i':
							if (iniValues)
							{
								dataPt = data.YFrom[series, (point + iniIndex) % points] / ay.ScaleUnit;
								iniIndex++;
							}
							break;
						case 'k':
							isText = true;
							labels = data.GetValuesLegend(true);
							if (labels != null)
								text = labels[(point + keyLegendIndex) % points];
							keyLegendIndex++;
							break;
						case 'l':
							isText = true;
							labels = data.GetValuesLegend(false);
							if (labels != null)
								text = labels[(point + legendIndex) % points];
							legendIndex++;
							break;
						case 'p':
						case 't':
							// The cached series total is recomputed after a digit suffix switches
							// to a different series.
							if (DataValues.IsHidden(seriesTotal) || (totalSeries != series))
							{
								seriesTotal = data.GetSeriesTotal(series, out maxNeg, out absMax);
								totalSeries = series;
							}
							if (c == 't')
							{
								dataPt = seriesTotal;
							}
							else
							{
								double percent = (seriesTotal == 0) ? 0 : data.Y[series, point] / seriesTotal * 100;
								str.Append(percent.ToString(pe, culture));
							}
							break;
						case 's':
							isText = true;
							labels = data.GetSeriesAttributes();
							if (labels != null)
								text = labels[series];
							break;
						case 'v':
							// Values are divided by the axis scale unit so they match the axis
							// labels.
							dataPt = data.Y[series, point + yIndex] / ay.ScaleUnit;
							yIndex++;
							break;
						case 'x':
							if (xValues)
							{
								dataPt = data.X[series, (point + xIndex) % points] / ax.ScaleUnit;
								format = formatx;
								xIndex++;
							}
							break;
						default:
							// A hex digit is emitted as "%" and then re-read as ordinary text; any
							// other unknown character is dropped along with its "%".
							if (hexDigit)
							{
								str.Append('%');
								i--;
							}
							break;
					}

					if (!isText)
					{
						if (!DataValues.IsHidden(dataPt))
							str.Append(format.FormatNumber(dataPt));
					}
					else if (!string.IsNullOrEmpty(text))
					{
						str.Append(AdornmentRenderer.FormatText(culture, text, flags));
					}
					else
					{
						// An empty label also removes the newlines, spaces and dashes that follow
						// it, so no dangling separator remains.
						skipSeparators = true;
					}
				}

				i++;
				if (skipSeparators)
				{
					while ((i < length) && ((mask[i] == '\n') || (mask[i] == ' ') || (mask[i] == '-')))
						i++;
				}
			}
			return str.ToString();
		}

		/// <summary>
		/// Returns a resource key rather than message text.
		/// </summary>
		internal string GetLicenseError(out string code)
		{
			code = null;
			LicenseFeatures lc = license.GetRuntimeFlags();
			int num = (int) lc;
			if ((lc & LicenseFeatures.Expired) != 0)
				return "LicExpired";
			// Expired licenses leave code null; otherwise the flags are reported in hexadecimal,
			// e.g. 26 becomes "1A".
			code = num.ToString("X", Culture);
			if ((lc & LicenseFeatures.Invalid) != 0)
				return "LicInvalid";
			return "LicError";
		}

		internal static string GetResourceString(string key)
		{
			ResourceManager resourceManager = CreateResourceManager("CfxStrings", null);
			// The set for the current UI culture falls back to parent cultures and is disposed
			// once the string has been read.
			using (ResourceSet resourceSet = resourceManager.GetResourceSet(Thread.CurrentThread.CurrentUICulture, createIfNotExists: true, tryParents: true))
			{
				return resourceSet.GetString(key);
			}
		}

		internal static string FormatResource(string key, params object[] args)
		{
			// Arguments are formatted with the current culture, while the lookup itself uses the
			// UI culture.
			return string.Format(CultureInfo.CurrentCulture, GetResourceString(key), args);
		}

		private string LookupString(string key)
		{
			string text = null;
			if (maskOverrides != null)
			{
				// An override takes precedence over resources; a missing or null entry falls
				// through to them.
				text = (string) maskOverrides[key];
			}
			if (text != null)
			{
				return text;
			}
			if (resourceSet2 == null)
			{
				// String resources are loaded on first use.
				EnsureStringResources();
			}
			return resourceSet2.GetString(key);
		}

		#endregion Methods
	}
}
