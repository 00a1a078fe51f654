/*
 * Property description attribute whose text is looked up, by the string given, in one static
 * dictionary shared by all instances.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;
using System.Collections.Specialized;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Adornments
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EldevexDescriptionAttribute : DescriptionAttribute
	{
		static StringDictionary dict;
		
		public EldevexDescriptionAttribute()
		{
		}

		public EldevexDescriptionAttribute(string s) : base()
		{
			DescriptionValue = ResourceMap(s);
		}

		void Map()
		{
		}

		/// <summary>
		/// Creates the shared dictionary on first lookup and returns the key itself when no entry
		/// exists, so unmapped text shows unchanged.
		/// </summary>
		string ResourceMap(string s)
		{
			string r;
			if (dict == null)
			{
				dict = new StringDictionary();
				try
				{
					Map();
				}
				catch (XmlException)
				{
				}
			}
			r = dict[s];
			if (r == null)
				return s;
			return r;
		}

		/// <summary>
		/// Replacing it affects every later lookup; null makes the next lookup create a fresh empty
		/// one.
		/// </summary>
		public StringDictionary Dictionary
		{
			get
			{
				return dict;
			}
			set
			{
				dict = value;
			}
		}
	}
}
