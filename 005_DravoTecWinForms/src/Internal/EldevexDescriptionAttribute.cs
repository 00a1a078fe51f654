/*
 * Supplies designer descriptions for properties by looking up a key in a shared dictionary built
 * from the assembly's XML documentation file. The first keyed construction creates the dictionary
 * and parses the file, and later lookups reuse it. A key without an entry is returned as its own
 * description.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DravoTec.WinForms.Internal
{
	[AttributeUsage(AttributeTargets.Property), ComVisible(false)]
	public sealed class EldevexDescriptionAttribute : DescriptionAttribute
	{
		private static StringDictionary mDict;

		public EldevexDescriptionAttribute()
			: base()
		{
		}

		public EldevexDescriptionAttribute(string descriptionKey)
		{
			DescriptionValue = GetDescription(descriptionKey);
		}

		private void ReadXMLDocumentation()
		{
			StringDictionary localDict;
			string fileName = ProductInfo.GetBinaryLocation(System.Reflection.Assembly.GetAssembly(GetType()).GetName().Name + ".xml", false);
			if (!File.Exists(fileName))
				return;
			// Dictionary has already been set by GetDescription, and a missing file leaves it
			// empty.
			localDict = Dictionary;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(fileName);
			foreach (XmlNode n in xmlDoc.DocumentElement.ChildNodes)
			{
				if (n.Name != "members")
					continue;
				foreach (XmlNode node in n.ChildNodes)
				{
					XmlAttribute xmlAttrib = node.Attributes["name"];
					if (xmlAttrib == null)
						continue;
					string name = xmlAttrib.Value;
					if (name == null)
						continue;
					if (!name.StartsWith("P:"))
						continue;
					int iStart = name.LastIndexOf('.');
					// Keeps the last two dotted segments, so "P:A.B.ChartCore.Title" becomes
					// "ChartCore.Title", then "Chart.Title" below.
					iStart = name.LastIndexOf('.', iStart - 1);
					name = name.Substring(iStart + 1);
					if(name.StartsWith("ChartCore."))
						name = name.Replace("ChartCore.", "Chart.");
					try
					{
						// Takes the first child's text, and the first entry for a repeated key
						// wins.
						localDict.Add(name, node.ChildNodes[0].InnerText);
					}
					catch (ArgumentException)
					{ // ignore key duplicates
					}
				}
			}
		}

		private string GetDescription(string key)
		{
			string desc;
			if (Dictionary == null)
			{
				Dictionary = new StringDictionary();
				try
				{
					ReadXMLDocumentation();
				}
				catch (XmlException)
				{
				}
			}
			if ((desc = Dictionary[key]) != null)
				return desc;
			return key;
		}

		/// <summary>
		/// Global dictionary reading
		/// </summary>
		public static StringDictionary Dictionary
		{
			get
			{
				return mDict;
			}
			set
			{
				mDict = value;
			}
		}
	}
}
