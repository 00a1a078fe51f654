/*
 * Reads a persisted object graph back into live objects, and leaves subclasses to find elements,
 * values and attributes in their own format through the abstract members. The value overloads read
 * text with ReadValue and parse it in the configured culture. When the text is missing they apply
 * the default only if the CaseMatch flag is clear; otherwise the caller's value is left as it was.
 * Objects go through DeserializeObject, which opens a named element, resolves and creates the
 * type, and hands collections and arrays to their helpers. It then lets IPersistable objects read
 * their own members back through this same instance, and records each result so that later
 * references can name it by index.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace DravoTec.WinForms
{
	internal abstract class PersistenceBase2: Internal.IPersistBase
	{
		protected				PersistenceBase2() : this(null, null)
		{
		}
		/// <summary>
		/// With no target, the namespace prefix stays null, so type names given to
		/// DeserializeObject are used exactly as written. A null culture falls back to the current
		/// culture.
		/// </summary>
		protected				PersistenceBase2(object target, CultureInfo cultureInfo)
		{
			culture		= cultureInfo == null? CultureInfo.CurrentCulture: cultureInfo;
			if (target != null)
			{
				Type targetType	= target.GetType();
				// The prefix is the target's namespace plus a dot, so a target in namespace A.B
				// turns a requested type name Item into A.B.Item.
				namespacePrefix		= targetType.Namespace;
				namespacePrefix	   += ".";
				assembly		= targetType.Assembly;
				baseAssembly		= assembly;
			}
			// CaseMatch is set by default, so the Serialize overloads keep the caller's values
			// when entries are missing unless the flags are changed.
			flags			= Internal.PersFlags.CaseMatch | Internal.PersFlags.IncludeCommon;
			elementStack	= new Stack();
			assemblyStack	= new Stack();
			objects			= new ArrayList();
		}

		// data members
		Assembly			assembly;
		/// <summary>
		/// Stays fixed at the target's assembly and is always the one passed to object creation,
		/// even while assembly is temporarily swapped.
		/// </summary>
		Assembly			baseAssembly;
		string				namespacePrefix;
		Stack				assemblyStack;

		Internal.PersFlags	flags;
		int					fileContents;
		int					fileVersion;
		EventHandler		createObjectDelegate;
		/// <summary>
		/// Created lazily the first time a missing element has to be applied to an existing
		/// IPersistable, then reused until Dispose.
		/// </summary>
		PersistWriter		defaultWriter;
						
		CultureInfo			culture;
		/// <summary>
		/// The path built up by the AppendPath option and exposed through ElementName. Names are
		/// joined with no separator.
		/// </summary>
		string				elementPath;
		/// <summary>
		/// Holds the elements opened by OpenElement; CloseElement pops them in reverse order.
		/// </summary>
		Stack				elementStack;
		/// <summary>
		/// The reference table: every object that DeserializeObject finishes is appended here, and
		/// Reference lookups index into it.
		/// </summary>
		ArrayList			objects;

		public virtual bool		Start(object target, string name, Internal.PersFlags persFlags)
		{
			// Emptying the reference table means indexes read later in this pass refer only to
			// objects deserialized in this pass.
			objects.Clear();
			return true;
		}
		public virtual void		ClearElements()
		{
			object item	= null;
			// Releases every non-null element still on the stack; the stack itself is not popped
			// here.
			foreach (object element in elementStack)
			{
				item		= element;
				if (item != null)
					ReleaseItem(item);
			}
		}
		public void				Dispose()
		{
			ClearElements();
			if (defaultWriter != null)
				defaultWriter.Dispose();
		}


		// serialization
		protected abstract string		ReadValue(string name);
		protected abstract object		GetElementObject(object node);
		protected abstract void			EndObject(object element);

		protected abstract string		GetObjectName(object node);
		protected abstract object		ResolveObject(string name);
		protected abstract void			ReleaseItem(object item);

		protected abstract string		ReadAttribute(string name);
		protected abstract IEnumerable	EnumerateItems { get; }

		protected string		ElementName
		{
			get {return elementPath;}
		}

		public bool				Serialize(string name, ref bool value, bool defaultValue)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				// With CaseMatch set, a missing entry leaves value untouched. The same rule holds
				// for every value overload below.
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= defaultValue;
				return false;
			}

			AdornmentRenderer.ParseBool(text, out value);
			return true;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref int value, int defaultValue)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= defaultValue;
				return false;
			}

			// Parses in the configured culture; text that does not parse raises a FormatException
			// to the caller.
			value			= int.Parse(text, culture);
			return true;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref short value, short defaultValue)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= defaultValue;
				return false;
			}

			value			= short.Parse(text, culture);
			return true;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref double value, double defaultValue)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= defaultValue;
				return false;
			}

			value			= double.Parse(text, culture);
			return true;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref float value, float defaultValue)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= defaultValue;
				return false;
			}

			value			= float.Parse(text, culture);
			return true;
		}
		public bool				Serialize(string name, ref string value)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= null;
				return false;
			}

			value			= text;
			return true;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref Color value)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= Color.Empty;
				return false;
			}

			value			= AdornmentRenderer.ParseColor(text);
			return true;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref Point value)
		{
			string	text	= ReadValue(name);

			if (text == null)
			{
				if ((flags & Internal.PersFlags.CaseMatch) == 0)
					value	= Point.Empty;
				return false;
			}

			value			= AdornmentRenderer.ParsePoint(text);
			return true;
		}
		/// <summary>
		/// Reads the entry as a file path and, if one is present, disposes the current image before
		/// loading the new one from that file.
		/// </summary>
		bool					Internal.IPersistBase.Serialize(string name, ref Image value)
		{
			string path	= null;
			if (Serialize(name, ref path))
			{
				if (value != null)
					value.Dispose();
				value		= Image.FromFile(path);
			}

			return false;
		}
		bool					Internal.IPersistBase.Serialize(string name, ref Font value)
		{
			// A missing font element leaves value unchanged.
			if (!OpenElement(name))
				return false;

			bool			bold		= false;
			bool			italic		= false;
			bool			underline	= false;
			bool			strikeout	= false;
			float			size		= 8f;

			// Locals are seeded from the current font, or from Arial at 8 points with no styles,
			// so that child entries that are missing keep these values while CaseMatch is set.
			if (value == null)
			{
				name		= "Arial";	// default name
			}
			else
			{
				name		= value.Name;
				bold		= value.Bold;
				italic		= value.Italic;
				underline	= value.Underline;
				strikeout	= value.Strikeout;
				size		= value.Size;
			}

			Serialize("Name", ref name);
			// If CaseMatch is clear and Name is missing, Serialize sets name to null, so the
			// fallback font name is restored here.
			if (name == null)
				name		= "Arial";	// default name

			((Internal.IPersistBase)this).Serialize("Size", ref size, 8f);
			Serialize("Bold", ref bold, false);
			Serialize("Italic", ref italic, false);
			Serialize("Underline", ref underline, false);
			Serialize("Strikeout", ref strikeout, false);

			FontStyle		style	= FontStyle.Regular;
			if (bold)
				style				|= FontStyle.Bold;
			if (italic)
				style				|= FontStyle.Italic;
			if (underline)
				style				|= FontStyle.Underline;
			if (strikeout)
				style				|= FontStyle.Strikeout;

			// Bold and Italic both read as true give a style of Bold | Italic; the size is always
			// read as points.
			value				= new Font(name, size, style, GraphicsUnit.Point);
			CloseElement();

			return true;
		}

		public Enum				ReadEnum(string name, Enum value, Enum defaultValue)
		{
			string	text	= ReadValue(name);

			// Text is matched against the members of value's runtime type, ignoring case, so value
			// must be non-null whenever the entry exists.
			if (text != null)
				return (Enum)Enum.Parse(value.GetType(), text, true);

			if ((flags & Internal.PersFlags.CaseMatch) != 0)
				return value;

			return defaultValue;
		}
		Enum					Internal.IPersistBase.Serialize(string name, Enum value, Enum defaultValue)
		{
			return ReadEnum(name, value, defaultValue);
		}
		public object			Serialize(string name, object value, string typeName, Internal.ObjFlags options)
		{
			return DeserializeObject(name, value, typeName, options);
		}

		Internal.PersFlags		Internal.IPersistBase.Flags
		{
			get {return flags;}
			set {flags = value;}
		}

		int						Internal.IPersistBase.FileContents
		{
			get {return fileContents;}
			set {fileContents = value;}
		}

		int						Internal.IPersistBase.FileVersion
		{
			get {return fileVersion;}
			set {fileVersion = value;}
		}

		CultureInfo				Internal.IPersistBase.Culture
		{
			get {return	culture;}
			set {culture		= value;}
		}

		public bool				CanSerialize(string name)
		{
			// Only checks that the entry exists; the text is not parsed.
			return ReadValue(name) != null;
		}

		EventHandler			Internal.IPersistBase.CreateObjectDelegate
		{
			get {return createObjectDelegate;}
			set {createObjectDelegate = value;}
		}

		/// <summary>
		/// Returns false without pushing anything when the name or its element object cannot be
		/// resolved. Every true result must be matched by one CloseElement.
		/// </summary>
		public bool				OpenElement(string name)
		{
			object	node	= ResolveObject(name);

			if (node == null)
				return false;

			object	element	= GetElementObject(node);

			if (element == null)
				return false;

			elementStack.Push(element);
			return true;
		}
		public void				CloseElement()
		{
			object	element	= elementStack.Pop();
			EndObject(element);
		}

		object					DeserializeCollection(object target, Type type, Internal.ObjFlags options)
		{
			Internal.IListPersist	list	= target as Internal.IListPersist;
			// Only the InheritToItems bit is passed on to items, so Collection, ArrayItems and
			// other options on the container do not apply to its items.
			Internal.ObjFlags		itemOptions	= (options & Internal.ObjFlags.InheritToItems) != 0
											? Internal.ObjFlags.InheritToItems
											: Internal.ObjFlags.None;

			if (list != null)
			{
				string[]	indexNames;
				// Each ITEM child must carry one integer attribute per index name. For index names
				// row and col with attributes row=2 and col=3, indexes becomes [2, 3].
				int			indexCount	= list.GetIndexes(out indexNames);
				int[]		indexes		= new int[indexCount];

				foreach (object node in EnumerateItems)
				{
					string	nodeName	= GetObjectName(node);

					if (string.Compare(nodeName, "ITEM", true, culture) == 0)
					{
						object	element	= GetElementObject(node);
						int		count	= 0;

						foreach (string indexName in indexNames)
						{
							string	text = ReadAttribute(indexName);
							// A missing attribute stops the loop early, leaving count below
							// indexCount, and that item is skipped.
							if (text == null)
								break;
							indexes[count++] = int.Parse(text, culture);
						}

						if (count == indexCount)
						{
							// Items in this path are never created; the list supplies the existing
							// item at those indexes and it is read in place.
							object	item	= list.ItemFromIndex(indexes);
							DeserializeObject(null, item, null, itemOptions);
						}

						EndObject(element);
					}
				}

				return target;
			}

			if (type == null)
				type	= target.GetType();

			Type			itemType = null;
			if ((options & Internal.ObjFlags.UntypedItems) == 0)
			{
				// Unless UntypedItems is given, the item type comes from the type's Item property.
				// Without one the collection is returned untouched and not cleared.
				PropertyInfo	itemProperty = type.GetProperty("Item");
				if (itemProperty == null)
					return target;
				itemType	= itemProperty.PropertyType;
			}

			// The collection is emptied before refilling, so its contents afterwards are only the
			// ITEM children read below.
			SerializationHelpers.TryClear(target);

			foreach (object node in EnumerateItems)
			{
				string		nodeName = GetObjectName(node);

				if (string.Compare(nodeName, "ITEM", true, culture) == 0)
				{
					object	element	= GetElementObject(node);
					object	item	= null;

					// Simple item types are converted straight from the element's own text. Other
					// types are created first and then filled; with UntypedItems there is no item
					// type, so the item's type has to come from its type attribute.
					if (itemType != null && SerializationHelpers.IsSimpleType(itemType))
					{
						TypeConverter	converter	= TypeDescriptor.GetConverter(itemType);
						string			text		= ReadValue(null);
						item		= converter.ConvertFrom(null, culture, text);
					}
					else
					{
						if (itemType != null)
							item	= SerializationHelpers.CreateSerializedObject(itemType, createObjectDelegate, baseAssembly);
						item		= DeserializeObject(null, item, null, itemOptions);
					}

					// Items that fail to resolve are left out rather than added as null.
					if (item != null)
						SerializationHelpers.TryAdd(target, item);

					EndObject(element);
				}
			}

			return target;
		}
		object					DeserializeArray(object target)
		{
			int				maxIndex = -1;
			Array			array	= target as Array;

			if (array == null)
				return target;

			Type			elementType = array.GetType().GetElementType();
			ArrayList		values = new ArrayList();	// values
			ArrayList		indexes = new ArrayList();	// indexes

			// Unlike collections, every child node is treated as an item whatever its name.
			foreach (object node in EnumerateItems)
			{
				object		element = GetElementObject(node);
				int			index;

				try
				{
					// int.Parse throws ArgumentNullException when the attribute is missing and
					// FormatException when it is malformed; both cases put the item at index 0.
					index	= int.Parse(ReadAttribute("index"), culture);
				}
				catch (FormatException)
				{
					index	= 0;
				}
				catch (ArgumentNullException)
				{
					index	= 0;
				}

				if (index > maxIndex)
				{
					maxIndex	= index;
				}

				indexes.Add(index);

				object		item	= null;
				if (SerializationHelpers.IsSimpleType(elementType))
				{
					TypeConverter	converter	= TypeDescriptor.GetConverter(elementType);
					string			text		= ReadValue(null);
					item		= converter.ConvertFrom(null, culture, text);
				}
				else
				{
					// An existing element at that position is read in place; only empty or
					// out-of-range slots get a new object.
					if (index < array.Length)
						item	= array.GetValue(index);

					if (item == null)
						item	= SerializationHelpers.CreateSerializedObject(elementType, createObjectDelegate, baseAssembly);

					item		= DeserializeObject(null, item, null, Internal.ObjFlags.SkipOpen);
				}

				values.Add(item);
				EndObject(element);
			}

			// The array only grows, never shrinks. With length 2 and indexes 0 and 4, a new array
			// of length 5 is made: slots 0 and 1 are copied over and slots 2 and 3 keep their
			// default. The caller must use the returned array.
			if (maxIndex >= array.Length)
			{
				Array		resized = Array.CreateInstance(elementType, maxIndex + 1);
				array.CopyTo(resized, 0);
				array		= resized;
				target		= array;
			}

			int position = 0;
			// Values are written in document order, so if two items share an index the later one
			// wins.
			foreach (object value in values)
			{
				array.SetValue(value, (int)indexes[position]);
				++position;
			}

			return target;
		}

		object					DeserializeObject(string name, object value, string typeName, Internal.ObjFlags options)
		{
			bool	opened			= false;
			bool	pushedAssembly	= false;
			Type	type			= null;
			Internal.IPersistable	persistable;

			// The entry holds an index into the reference table. Text that is missing or not a
			// number, or an index past the end, returns value unchanged.
			if ((options & Internal.ObjFlags.Reference) != 0)
			{
				string	text	= ReadValue(name);
				int		index;

				if (!int.TryParse(text, out index) || index >= objects.Count)
					return value;

				return objects[index];
			}

			// AppendPath and SkipOpen both read from the element that is already current, so no
			// element is opened.
			if ((options & (Internal.ObjFlags.AppendPath | Internal.ObjFlags.SkipOpen)) == 0)
			{
				if ((name != null) && !OpenElement(name))
				{
					// If the element is missing, CaseMatch is clear and value is IPersistable,
					// value is serialized against the shared default writer before being recorded.
					if ((value != null) && ((flags & Internal.PersFlags.CaseMatch) == 0))
					{
						persistable	= value as Internal.IPersistable;
						if (persistable != null)
						{
							if (defaultWriter == null)
								defaultWriter	= new PersistWriter(default(Internal.PersFlags));
							persistable.Serialize(false, defaultWriter);
						}
					}

					// Objects whose element is missing are still recorded, which keeps reference
					// indexes in step with the order of calls.
					objects.Add(value);
					return value;
				}

				// A null name means the current element is used, so there is nothing to close
				// later.
				opened	= (name != null);
			}

			if (typeName != null)
			{
				typeName	= namespacePrefix + typeName;
			}
			else
			{
				typeName		= ReadAttribute("type");
				string	assemblyName	= ReadAttribute("assembly");

				if ((typeName != null) && (assemblyName != null))
				{
					// The outer assembly is saved so it can be restored once this object is done,
					// which lets nested elements name different assemblies.
					assemblyStack.Push(assembly);
					assembly		= SerializationHelpers.LoadAssembly(assemblyName, (flags & Internal.PersFlags.LoadToLocalPath) != 0);
					pushedAssembly	= true;

					// A value of a different type than the one named cannot be loaded into, so it
					// is dropped and a new instance is created below.
					if ((value != null) && (value.GetType().FullName != typeName))
						value	= null;
				}
			}

			bool	load	= false;
			// With CaseMatch set, an existing value is filled in place and type stays null, so
			// DeserializeCollection falls back to the value's runtime type.
			if ((value != null) && ((flags & Internal.PersFlags.CaseMatch) != 0))
			{
				load	= true;
			}
			else if ((typeName != null) || (value != null))
			{
				type	= SerializationHelpers.ResolveType(assembly, typeName);
				if (type != null)
				{	// create a new object
					// Otherwise a new instance replaces any passed value. If the type does not
					// resolve, value is returned and recorded without being loaded.
					value	= SerializationHelpers.CreateSerializedObject(type, createObjectDelegate, baseAssembly);
					load	= (value != null);
				}
			}

			if (load)
			{
				if ((options & Internal.ObjFlags.Collection) != 0)
					value	= DeserializeCollection(value, type, options);
				else if ((options & Internal.ObjFlags.ArrayItems) != 0)
					value	= DeserializeArray(value);

				persistable	= value as Internal.IPersistable;
				if (persistable != null)
				{
					string	previousPath	= null;
					if ((options & Internal.ObjFlags.AppendPath) != 0)
					{
						previousPath	= elementPath;
						// With AppendPath, nested names build up from left to right, and the
						// previous path is restored once the object has read its members.
						if (previousPath == null)
							elementPath	= name;
						else
							elementPath	+= name;
					}

					// The object reads its own members through this instance, which can re-enter
					// DeserializeObject for its children.
					persistable.Serialize(false, this);

					if ((options & Internal.ObjFlags.AppendPath) != 0)
						elementPath	= previousPath;
				}
			}

			// Cleanup runs in reverse of setup: the element is closed first, then the outer
			// assembly is restored.
			if (opened)
				CloseElement();

			if (pushedAssembly)
				assembly	= (Assembly)assemblyStack.Pop();

			// Objects are recorded only after their members are read, so children come before
			// their parent. A parent with one child records the child at 0 and the parent at 1.
			objects.Add(value);
			return value;
		}
	}

}
