using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Writes a chart in the binary format BinaryPersistReader reads: the same values in the same
	/// order, objects once (later occurrences by their code), each object with its type.
	/// </summary>
	internal sealed class BinaryPersistWriter : PersistenceBase, IPersistBase, IDisposable
	{
		private readonly BinaryWriter writer;
		// Object (and type, assembly) -> code; codes start at 1, 0 stands for null.
		private readonly Hashtable codes = new Hashtable();
		private long nextCode = 1;
		private Assembly assembly;

		public BinaryPersistWriter(Stream s)
		{
			writer = new BinaryWriter(s);
		}

		public void Flush()
		{
			writer.Flush();
		}

		// The stream stays open: it belongs to the caller.
		public void Dispose()
		{
			writer.Flush();
		}

		#region Lifecycle
		// The header: the cookie, the format (1: current), an endian mark, then the writing
		// assembly and namespace (the reader maps that namespace to its own).
		public bool Start(object sender, string cookie, PersFlags f)
		{
			writer.Write(cookie.ToCharArray());
			writer.Write((ushort)1);
			writer.Write(0x01020304);
			assembly = sender.GetType().Assembly;
			CurrentFlags |= PersFlags.Unicode;
			writer.Write(SerializationHelpers.GetAssemblyName(assembly, false));
			writer.Write(sender.GetType().Namespace);
			return true;
		}

		public bool CanSerialize(string tag)
		{
			return true;
		}
		#endregion

		#region Primitive values
		public bool Serialize(string tag, ref bool v, bool defv) { writer.Write(v); return true; }
		bool IPersistBase.Serialize(string tag, ref int v, int defv) { writer.Write(v); return true; }
		bool IPersistBase.Serialize(string tag, ref short v, short defv) { writer.Write(v); return true; }
		bool IPersistBase.Serialize(string tag, ref double v, double defv) { writer.Write(v); return true; }
		bool IPersistBase.Serialize(string tag, ref float v, float defv) { writer.Write(v); return true; }

		public bool Serialize(string tag, ref string v)
		{
			if (v == null)
			{
				writer.Write((byte)0);
				return true;
			}
			writer.Write((byte)1);
			writer.Write(v);
			return true;
		}

		bool IPersistBase.Serialize(string tag, ref Color v)
		{
			WriteBody(v, 0);
			return true;
		}

		bool IPersistBase.Serialize(string tag, ref Point v)
		{
			writer.Write(v.X);
			writer.Write(v.Y);
			return true;
		}

		// Images go as PNG bytes after their length (0 for none).
		bool IPersistBase.Serialize(string tag, ref Image v)
		{
			if (v == null)
			{
				writer.Write(0);
				return true;
			}
			using (MemoryStream stream = new MemoryStream())
			{
				v.Save(stream, ImageFormat.Png);
				writer.Write((int)stream.Length);
				writer.Write(stream.ToArray());
			}
			return true;
		}

		// A font is an object: its code, then (first time only) its family name, size in points
		// and style.
		bool IPersistBase.Serialize(string tag, ref Font v)
		{
			if (!WriteCode(v))
				return false;
			int count = 1;
			((IPersistBase)this).Serialize(tag, ref count, 1);
			string name = v.Name;
			Serialize(tag, ref name);
			float size = v.SizeInPoints;
			((IPersistBase)this).Serialize(tag, ref size, 8.0F);
			WriteEnum(v.Style);
			return true;
		}

		Enum IPersistBase.Serialize(string tag, Enum v, Enum defv)
		{
			WriteEnum(v);
			return v;
		}

		private void WriteEnum(Enum v)
		{
			if (Enum.GetUnderlyingType(v.GetType()) == typeof(int))
				writer.Write(unchecked((uint)Convert.ToInt32(v)));
			else
				writer.Write(Convert.ToUInt64(Convert.ToInt64(v)));
		}
		#endregion

		#region Objects
		public object Serialize(string tag, object v, string name, ObjFlags flags)
		{
			if (WriteCode(v))
				WriteBody(v, flags);
			return v;
		}

		// Writes the object's code; true when its contents must follow (first occurrence).
		private bool WriteCode(object v)
		{
			if (v == null)
			{
				writer.Write(0L);
				return false;
			}
			object known = codes[v];
			if (known != null)
			{
				writer.Write((long)known);
				return false;
			}
			long code = nextCode++;
			codes[v] = code;
			writer.Write(code);
			return true;
		}

		// The contents of an object: 1 a colour or point, 4 an array, 2 a list (its items, then
		// 0 or 3), 0 a persistable object, 5 nothing the reader can rebuild.
		private void WriteBody(object v, ObjFlags flags)
		{
			if (v is Color)
			{
				writer.Write((byte)1);
				writer.Write((byte)1);
				WriteColor((Color)v);
				return;
			}
			if (v is Point)
			{
				writer.Write((byte)1);
				writer.Write((byte)4);
				writer.Write(((Point)v).X);
				writer.Write(((Point)v).Y);
				return;
			}
			Array array = v as Array;
			if (array != null)
			{
				writer.Write((byte)4);
				WriteArray(array);
				return;
			}
			bool persistable = v is IPersistable;
			bool list = v is IListPersist || (v is IList && !persistable)
				|| ((flags & (ObjFlags.Collection | ObjFlags.FillList)) != 0 && v is IEnumerable && !(v is string));
			if (!persistable && !list)
			{
				writer.Write((byte)5);
				return;
			}
			writer.Write((byte)(list ? 2 : 0));
			WriteType(v.GetType());
			if (list)
			{
				WriteList((IEnumerable)v);
				writer.Write((byte)(persistable ? 0 : 3));
			}
			if (persistable)
				((IPersistable)v).Serialize(true, this);
		}

		private void WriteColor(Color color)
		{
			if (color.IsEmpty)
				writer.Write((short)-2);
			else if (color.IsKnownColor)
				writer.Write((short)color.ToKnownColor());
			else
			{
				writer.Write((short)-1);
				writer.Write(color.A);
				writer.Write(color.R);
				writer.Write(color.G);
				writer.Write(color.B);
			}
		}

		// A type's code and, the first time, its assembly (empty for this one), namespace (with
		// its dot) and name (nested types joined with '$').
		private void WriteType(Type type)
		{
			object known = codes[type];
			if (known != null)
			{
				writer.Write((long)known);
				writer.Write(false);
				return;
			}
			long code = nextCode++;
			codes[type] = code;
			writer.Write(code);
			writer.Write(true);
			Assembly typeAssembly = type.Assembly;
			object assemblyCode = codes[typeAssembly];
			if (assemblyCode != null)
				writer.Write((long)assemblyCode);
			else
			{
				long newCode = nextCode++;
				codes[typeAssembly] = newCode;
				writer.Write(newCode);
				writer.Write(typeAssembly == assembly ? string.Empty : SerializationHelpers.GetAssemblyName(typeAssembly, false));
			}
			string space = string.IsNullOrEmpty(type.Namespace) ? string.Empty : type.Namespace + ".";
			writer.Write(space);
			writer.Write(type.FullName.Substring(space.Length).Replace('+', '$'));
		}

		// The items of a list, each after a 1 (and its index, for lists that place items by
		// index), then a 0.
		private void WriteList(IEnumerable items)
		{
			writer.Write((short)TypeCode.Object);
			IListPersist indexed = items as IListPersist;
			if (indexed != null)
			{
				int[] full;
				object extra;
				indexed.EnumeratedItemToIndex(null, out full, out extra);
				if (full == null)
					indexed = null;
			}
			foreach (object item in items)
			{
				writer.Write((byte)1);
				object value = item;
				if (indexed != null)
				{
					int[] index;
					indexed.EnumeratedItemToIndex(item, out index, out value);
					Serialize(null, index, null, ObjFlags.NoCount);
				}
				WriteItem(value);
			}
			writer.Write((byte)0);
		}

		private void WriteItem(object value)
		{
			writer.Write((byte)2);
			Serialize(null, value, null, ObjFlags.None);
		}

		// An array: its element type, its length (twice), then the elements (ints and doubles
		// raw, the rest each with its type code).
		private void WriteArray(Array array)
		{
			Type elementType = array.GetType().GetElementType();
			TypeCode code = Type.GetTypeCode(elementType);
			if (elementType.IsEnum)
				code = TypeCode.Object;
			writer.Write(true);
			writer.Write((short)code);
			if (code == TypeCode.Object)
				WriteType(elementType);
			writer.Write(array.Length);
			writer.Write(array.Length);
			foreach (object element in array)
			{
				if (code == TypeCode.Int32)
					writer.Write((int)element);
				else if (code == TypeCode.Double)
					writer.Write((double)element);
				else
					WriteValue(element);
			}
		}

		// A value after its type code, as the reader's typed read takes it.
		private void WriteValue(object value)
		{
			if (value == null)
			{
				writer.Write((short)TypeCode.Empty);
				return;
			}
			Type type = value.GetType();
			TypeCode code = type.IsEnum ? TypeCode.Object : Type.GetTypeCode(type);
			writer.Write((short)code);
			switch (code)
			{
				case TypeCode.Boolean: writer.Write((bool)value); break;
				case TypeCode.Char: writer.Write((char)value); break;
				case TypeCode.SByte: writer.Write((sbyte)value); break;
				case TypeCode.Byte: writer.Write((byte)value); break;
				case TypeCode.Int16: writer.Write((short)value); break;
				case TypeCode.UInt16: writer.Write((ushort)value); break;
				case TypeCode.Int32: writer.Write((int)value); break;
				case TypeCode.UInt32: writer.Write((uint)value); break;
				case TypeCode.Int64: writer.Write((long)value); break;
				case TypeCode.UInt64: writer.Write((ulong)value); break;
				case TypeCode.Single: writer.Write((float)value); break;
				case TypeCode.Double: writer.Write((double)value); break;
				case TypeCode.Decimal: writer.Write((decimal)value); break;
				case TypeCode.DateTime: writer.Write(((DateTime)value).ToOADate()); break;
				case TypeCode.String: writer.Write((string)value); break;
				case TypeCode.Object:
					if (type.IsEnum)
					{
						// 0: an enum, its type, then its value as a typed integer.
						writer.Write((byte)0);
						WriteType(type);
						WriteValue(Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
					}
					else if (value is Color || value is Point)
					{
						writer.Write((byte)1);
						WriteBody(value, 0);
					}
					else
						WriteItem(value);
					break;
			}
		}
		#endregion
	}
}
