/*
 * Loads a chart colour palette from a binary .pal resource and answers colour lookups for chart
 * series and chart elements. A palette name is resolved by ReadPal, first as a resource file name
 * with an optional sub-palette after the last dot, then as a '|'-separated resource path.
 * checkPalette decodes 49 RGB colours and then finds the requested sub-palette's 16 series indexes
 * and 28 element indexes. GetSeriesColor and GetElementColor map those indexes to colours.
 * Serialization stores either the palette name, which is re-resolved on load, or the raw arrays
 * for palettes read from a standalone resource set.
 */
using System.Drawing;
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Text;
using System.IO;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Summary description for Chart_Palette.
	/// </summary>
	public sealed class Palette : IPersistable
	{
		const short seriesColors=16;
		/// <summary>
		/// A .pal block starts with 49 colours of 3 bytes each (R, G, B), so the sub-palette list
		/// begins at byte 147.
		/// </summary>
		const short paletteColors=49;
		public const string DefaultPaletteName = "Default";
		Color[] colors;						    // Represents predefined colors
		byte[] seriescolors;					// Represents predefined series colors
		byte[] elemcolors;					    // Represents predefined chart colors
		string name;
		/// <summary>
		/// Set by ReadPal when the palette came from a standalone ResourceSet file; it makes
		/// Serialize persist the arrays rather than the name.
		/// </summary>
		bool user;
		/// <summary>
		/// Leaves every array null; they are filled only by Serialize or by the name constructor.
		/// </summary>
		public Palette()
		{
		}
		public Palette(string sName)
		{
			SetPalette(sName);
		}

        #region IPersistable Members

        void IPersistable.Serialize(bool saving, IPersistBase stg)
        {
            // The flag is serialized first because it decides which of the two layouts follows.
            stg.Serialize("User", ref user, false);
            if (user)
            {
                colors = (Color[])stg.Serialize("Colors", colors, null, ObjFlags.FillList);
                seriescolors = (byte[])stg.Serialize("Series", seriescolors, null, ObjFlags.FillList);
                elemcolors = (byte[])stg.Serialize("Elem", elemcolors, null, ObjFlags.FillList);
                return;
            }
            // Saving stops after the name; loading rebuilds all arrays from that name.
            stg.Serialize("Name", ref name);
            if (saving)
                return;
            // backward compatibility
            name = TranslateUri(name);
            SetPalette(name);
        }

        #endregion

        public string Name { get { return name; } }
        public Color GetElementColor(ElementColor elem)
        {
            // Element values below 49 index the colour table, values 242 to 255 select system
            // colours, and any other value falls through to black.
            byte col = elemcolors[(short)elem];
            if (col < paletteColors)
                return colors[col];
			switch (col)
            {
                case 242:
                    return AdornmentRenderer.LightFloat(32, SystemColors.Highlight);
                case 243:
                    return SystemColors.HighlightText;
                case 244:
                    return SystemColors.Highlight;
                case 245:
                    return SystemColors.ActiveCaptionText;
                case 246:
                    return SystemColors.ActiveCaption;
                case 247:
                    return SystemColors.ControlDarkDark;
                case 248:
                    if (!AdornmentRenderer.IsWinXP())
                        return SystemColors.ControlLightLight;
                    return SystemColors.Control;
                case 249:
                    if (!AdornmentRenderer.IsWinXP())
                        return SystemColors.ControlLight;
                    return SystemColors.Control;
                case 250:
                    return SystemColors.ControlText;
                case 251:
                    return SystemColors.WindowText;
                case 252:
                    return SystemColors.ControlDark;
                case 253:
                    return SystemColors.Control;
                case 254:
                    return SystemColors.Window;
                case 255:
                    return Color.Transparent;
                default:
                    break;
            }
            return Color.Black;
        }
        /// <summary>
        /// Series numbers wrap every 16, so series 17 uses slot 1; a negative number returns
        /// Color.Empty, because % would give a negative index.
        /// </summary>
        public Color GetSeriesColor(int nSeries)
		{
			if(nSeries<0)
				return Color.Empty;	// since exception - thrown
			return colors[seriescolors[nSeries%seriesColors]];
        }
        public Color[] Colors
        {
            get { return colors; }
        }

        /// <summary>
        /// With no '|' in the name, text before the last dot names the .pal resource and text after
        /// it names the sub-palette: "Default" gives a null path (first sub-palette) and
        /// "Default.Dark" gives path "Dark". A failed lookup, a missing file or a wrong resource
        /// type all give null.
        /// </summary>
        byte[] ReadPal(string uri, out string path)
        {
            string fileName;
            int dot = uri.LastIndexOf('.');
            if (dot == -1)
            {
                path = null;
                fileName = uri;
            }
            else
            {
                fileName = uri.Substring(0, dot);
                path = uri.Substring(dot + 1);
            }

            byte[] pal = (byte[])Chart.GetResource(fileName + ".pal", true);
            if (pal != null)
                return pal;

            try
            {
                string[] parts = uri.Split(new char[] { '|' });
                if (parts.Length < 2)
                    return pal;

                ResourceSet set = null;
                // Four parts mean assembly | resource base name | resource item | sub-palette,
                // read with the invariant culture.
                if (parts.Length == 4)
                {
                    Assembly assembly = Assembly.Load(parts[0]);
                    ResourceManager manager = new ResourceManager(parts[1], assembly, null);
                    set = manager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
                    pal = (byte[])AdornmentRenderer.GetResourceObject(set, parts[2], true);
                    path = parts[3];
                }

                // Otherwise parts[0] is taken as a resources file, parts[1] as the item and the
                // optional parts[2] as the sub-palette.
                if (pal == null)
                {
                    if (parts.Length < 3)
                        path = null;
                    else
                        path = parts[2];
                    set = new ResourceSet(parts[0]);
                    pal = (byte[])AdornmentRenderer.GetResourceObject(set, parts[1], true);
                    user = true;
                }

                if (set != null)
                    set.Close();
            }
            catch (FileNotFoundException)
            {
            }
            catch (InvalidCastException)
            {
            }
            return pal;
        }

		// Returns color palette pStr
        void SetPalette(string uri)
        {
            if (uri == null)
                uri = DefaultPaletteName;
            // A missing resource or an unmatched sub-palette falls back to "Default", and name is
            // overwritten to match.
            if (!checkPalette(uri))
                checkPalette(DefaultPaletteName);
        }

        bool checkPalette(string pUri)
        {
            string path;
            // name is assigned before reading, so it holds the last name tried even when reading
            // fails.
            name = pUri;
            byte[] rgbColor = ReadPal(pUri, out path);
            if (rgbColor == null)
                return false;

			colors=new Color[paletteColors];
			int iColor=0;
			int iLoc=0;
			while (iColor < paletteColors)			// create color data block
			{
				colors[iColor] = Color.FromArgb(
					rgbColor[iLoc], rgbColor[iLoc+1], rgbColor[iLoc+2]);
				iLoc += 3;
				iColor ++;
			}

			// find the requested sub-palette
			int len = rgbColor.Length;
			StringBuilder str = new StringBuilder(20);
			for (;;)
			{
				str.Length = 0;
				// Each sub-palette entry is one skipped byte, a name ended by a '.' that is not
				// followed by a letter, then 44 mapping bytes; the first pass skips byte 147.
				iLoc ++;
				if (iLoc > len)
					return false;

				while (iLoc < len)
				{
					if (rgbColor[iLoc] == (byte)'.' &&
						(iLoc + 1 >= len || !char.IsLetter((char)rgbColor[iLoc + 1])))
						break;
					str.Append((char)rgbColor[iLoc]);
					iLoc ++;
				}
				iLoc ++;

				// A null path accepts the first entry; otherwise names are compared without regard
				// to case.
				if (path == null || string.Compare(str.ToString(), path, true, CultureInfo.InvariantCulture) == 0)
					break;

				// Skips the 16 series bytes and 28 element bytes of an entry that does not match.
				iLoc += 44;
			}

			seriescolors=new byte[seriesColors];			// series color mapping
			iColor=0;
			while (iColor<seriesColors)
			{
				seriescolors[iColor] = rgbColor[iLoc];
				iColor ++;
				iLoc ++;
			}

			int elemCount = 28;
			elemcolors=new byte[elemCount];			// chart element color mapping
			iColor=0;
            while (iColor<elemCount)
			{
				elemcolors[iColor] = rgbColor[iLoc];
				iColor ++;
				iLoc ++;
			}

            return true;
        }

		// Prepares sub-palettes for full palette name or short name
		//
        public void GetSubPalettes(string sName, string[] palettes, int[] pos)
        {

            byte[] rgbPal;							// palette name
            int iLoc;								                // current location within pccol
            int iLenRgbPal;						            // length of rgbPal in bytes
            string path;

			rgbPal = ReadPal(sName, out path);
			if (rgbPal == null)
				return;
			iLenRgbPal = rgbPal.Length; 
			// Starts at the end of the 147-byte colour block; each pass skips one byte, reads a
			// name up to the first '.', then skips the dot and 44 mapping bytes (45).
			iLoc = 147;

			StringBuilder str = new StringBuilder(20);
			for (int iPalette = 0; iPalette < pos.Length; iPalette++)
			{
				str.Length=0;
				iLoc ++;
				while (iLoc < iLenRgbPal && rgbPal[iLoc] != (byte)'.')
				{
					str.Append((char)rgbPal[iLoc]);
					iLoc ++;
				}

				// pos holds one slot per sub-palette read, in file order; -1 drops that
				// sub-palette, and any other value is the index in palettes that receives
				// "sName.subname".
				if (pos[iPalette] != -1)
					palettes[pos[iPalette]] = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", sName, str);

				iLoc += 45;
			}
		}
		const string cprod = "DravoTec.";
		// Replaces old product name with a new one
        static string TranslateUri(string uri)
        {
            if (uri == null)
                return null;
            string[] str = uri.Split(new char[] { '|' });
            // Only four-part resource paths that contain "DravoTec." are rewritten; their assembly
            // and base-name parts go through NormalizeNamespace and the four parts are joined
            // again with '|'.
            if (str.Length != 4)
                return uri;
            if (uri.IndexOf(cprod) < 0)
                return uri;
            str[0] = SerializationHelpers.NormalizeNamespace(str[0]);
            str[1] = SerializationHelpers.NormalizeNamespace(str[1]);
            uri = string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", str[0], str[1], str[2], str[3]);
            return uri;
        }

        internal static bool IsCustomName(string name)
        {
            // Uses ordinal string equality, so any other spelling or case of "Default" counts as
            // custom.
            return name != DefaultPaletteName;
        }
    }
}
