/*
 * Rebuilds an object graph from a binary stream by reading primitives, strings, colors, points,
 * fonts, images, enums, arrays, lists and typed objects in the exact order they were written,
 * since every tag and default argument is ignored. Start must run first: it checks the cookie,
 * records the caller's assembly and namespace, sets the format mode and reads the writer's
 * assembly name and namespace that ReadType relies on. Objects, types and assemblies are keyed by
 * 64-bit codes in an ObjectTable, so a later occurrence of a code returns the instance already
 * read instead of reading it again. TRACE is defined so the Trace.WriteLine calls in ReadType are
 * compiled in.
 */
#define TRACE

using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using DravoTec.WinForms.Internal;


namespace DravoTec.WinForms
{
	internal sealed class BinaryPersistReader: PersistenceBase, DravoTec.WinForms.Internal.IPersistBase, IDisposable
	{
		private BinaryReader reader;
		/// <summary>
		/// Code-to-instance table shared by the font, type, assembly and object readers; entries
		/// are added as soon as an instance exists.
		/// </summary>
		private ObjectTable objects;
		/// <summary>
		/// Writer-side assembly name read in Start; a type whose assembly name matches it, or is
		/// empty, resolves against the caller's own assembly.
		/// </summary>
		private string assemblyName;
		private string defaultNamespace;
		/// <summary>
		/// Namespace written into the stream; for types from the caller's assembly it is textually
		/// replaced by defaultNamespace.
		/// </summary>
		private string targetNamespace;
		private Assembly assembly;
		/// <summary>
		/// True when the low byte of the version word read in Start is 1; ReadType then resolves
		/// names through SerializationHelpers.FindType instead of a direct lookup.
		/// </summary>
		private bool currentFormat;

		public BinaryPersistReader( Stream s )
		{
			reader = new BinaryReader ( s );
			objects = new ObjectTable ( );
		}

		#region Internal primitive serialize methods

		/// <summary>
		/// Reads one byte as a bool; the tag and default are ignored here and in every primitive
		/// overload, so the read order must match the write order exactly.
		/// </summary>
		public bool     Serialize( string tag, ref bool v, bool defv )
		{
			v = reader.ReadBoolean ( );
			return true;
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref int v, int defv )
		{
			v = reader.ReadInt32 ( );
			return true;
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref short v, short defv )
		{
			v = reader.ReadInt16 ( );
			return true;
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref double v, double defv )
		{
			v = reader.ReadDouble ( );
			return true;
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref float v, float defv )
		{
			v = reader.ReadSingle ( );
			return true;
		}

		public bool Serialize( string tag, ref string v )
		{
			// A presence byte comes first: 0 yields null with nothing more read, any other value
			// is followed by a length-prefixed string.
			byte b = reader.ReadByte ();

			if ( b == 0 ) 
			{
				v = null;
				return (true);
			}
			v = reader.ReadString ();

			return (true);
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref Color v )
		{
			// Goes through the general object reader with code 0, so the color is not entered in
			// the object table; kind byte 1 with subkind 1 leads to PopulateColor.
			v = (Color) this.Serialize( v, "A", 0, 0 );
			return (true);
		}
			
		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref Point v )
		{
			v.X = reader.ReadInt32 ();
			v.Y = reader.ReadInt32 ();
			return (true);
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref Image v )
		{
			// A 32-bit byte count precedes the encoded image; the incoming image is disposed
			// first, and only a nonzero count is decoded with Image.FromStream.
			int n = reader.ReadInt32 ();
			if ( v != null )
				v.Dispose ();
			if ( n != 0 )
			{
				byte [] data = new byte [n];
				reader.Read ( data, 0, n );
				MemoryStream stm = new MemoryStream ( data );
				v = Image.FromStream ( stm );
			}
			return (true);
		}

		bool DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, ref Font v )
		{
			// When the body follows, the layout is a name count, that many strings, a float size
			// and a style enum; with a count of 2 both strings are consumed but only the first
			// family name builds the font.
			object result = Serialize ( out bool done, out long code );
			if ( done ) {
				string [] names;
				FontStyle style = FontStyle.Regular;
				float size = 8.0F;

				int c = 0;
				((DravoTec.WinForms.Internal.IPersistBase) this).Serialize ( tag, ref c, 1 );
				names = new string [c];
				for ( int i = 0; i < c; i++ )
					Serialize ( tag, ref names [i] );
				((DravoTec.WinForms.Internal.IPersistBase) this).Serialize ( tag, ref size, 8.0F );
				style = (FontStyle) this.ReadEnum ( tag, style, FontStyle.Regular );

				v = new Font ( names [0], size, style, GraphicsUnit.Point );
				objects.Set( v, code );
				return (true);
			}

			// A cached font or null reference is returned with false, meaning no body was read.
			v = (Font) result;
			return (false);
		}
		#endregion

		public Enum ReadEnum( string tag, Enum v, Enum defv )
		{
			// Reads 4 bytes when the enum's underlying type is int and 8 otherwise, then converts
			// to v's enum type, so v must be non-null; for FontStyle, which is int-based, 4 bytes
			// are read.
			ulong my = ( Enum.GetUnderlyingType( v.GetType( ) ) == typeof( int ) ) ? reader.ReadUInt32 () : reader.ReadUInt64 ();

			return (Enum)Enum.ToObject( v.GetType(), my);
		}

		Enum DravoTec.WinForms.Internal.IPersistBase.Serialize( string tag, Enum v, Enum defv )
		{
			return this.ReadEnum( tag, v, defv );
		}

		public object Serialize( string tag, object v, string name, ObjFlags flags )
		{
			// Reads the reference code; only when the code is new does the body follow, and it is
			// registered under that code.
			object result = Serialize ( out bool done, out long code );
			if ( !done )
				return (result);
			if ( name != null )
				flags |= ObjFlags.NoEnum;
			return Serialize( v, name, flags, code );
		}

		#region Lifecycle

		public bool Start( object sender, string cookie, PersFlags f )
		{
			// A cookie mismatch returns false before anything else is read.
			char [] c = reader.ReadChars(cookie.Length);
			for ( int i = 0, n = cookie.Length; i < n; i++ )
				if ( c[i] != cookie[i] )
					return false;

			assembly = sender.GetType ().Assembly;
			defaultNamespace = sender.GetType ().Namespace;

			ushort twoByte = reader.ReadUInt16();
			int endian = reader.ReadInt32();

			// Only a low byte of 1 switches on the Unicode flag and the current-format type
			// lookup.
			if ((twoByte & 0xFF) != 1) 
			{
				currentFormat = false;
			}
			else
			{
				CurrentFlags |= PersFlags.Unicode;
				currentFormat = true;
			}

			assemblyName = reader.ReadString ();
			targetNamespace = reader.ReadString ();

			return (true);
		}

		public void Dispose()
		{
		}
		#endregion

		#region Per instance methods

		public bool CanSerialize( string tag )
		{
			return (false);
		}

		#endregion

		#region Internal serialization methods

		/// <summary>
		/// Three outcomes: code 0 is a null reference (done false, null); a known code returns the
		/// cached object (done false); an unknown nonzero code returns done true, meaning the
		/// object's body comes next in the stream.
		/// </summary>
		object Serialize ( out bool done, out long code )
		{
			code = reader.ReadInt64 ();
			if ( code != 0 ) {
				object result = objects.Get ( code );
				if ( result == null ) {
					done = true;
					return null;
				}
				done = false;
				return result;
			}

			done = false;
			return null;
		}

		Type ReadType ( object v, string tag, out bool done, out long code )
		{
			done = true;
			code = reader.ReadInt64 ();
			if ( code == 0 )
				return null;

			Type vType = (Type) objects.Get ( code );
			// This flag is read even when the type is already cached, keeping the stream position
			// aligned.
			bool hasTypeInfo = reader.ReadBoolean ();
			if ( vType != null ) {
				done = false;
				return vType;
			}

			if ( hasTypeInfo ) {
				long assemblyCode = reader.ReadInt64 ();
				Assembly iAssembly = (Assembly) objects.Get ( assemblyCode );
				if ( iAssembly == null ) {
					string v1 = reader.ReadString ();
					// An empty assembly name or one equal to the writer's name maps to the
					// caller's assembly; anything else is loaded by name and cached under its own
					// code.
					if ( v1.Length == 0 || v1 == assemblyName )
						iAssembly = this.assembly;
					else
						iAssembly = SerializationHelpers.LoadAssembly ( v1, 0 != (CurrentFlags & PersFlags.Code) );
					objects.Set ( iAssembly, assemblyCode );
				}

				string typeNamespace = reader.ReadString ();
				string typeName = reader.ReadString ();

				if ( iAssembly == this.assembly )
					typeNamespace = typeNamespace.Replace ( this.targetNamespace, this.defaultNamespace );
				else
					typeNamespace = SerializationHelpers.NormalizeTypeName ( typeNamespace );

				if ( currentFormat ) {
					vType = SerializationHelpers.FindType ( vType, v, iAssembly, typeName, typeNamespace );
				}
				else {
					// The namespace and type name are joined with no separator; when the lookup
					// fails, the existing value's type is used, and without a value every type in
					// the assembly is scanned for a matching FullName.
					string fullName = typeNamespace + typeName;
					vType = iAssembly.GetType ( fullName );
					if ( vType == null ) {
						if ( v != null )
							vType = v.GetType ();
						else {
							Type [] aTypes = iAssembly.GetTypes ();
							int i = 0;
							while ( i < aTypes.Length ) {
								Type vt = aTypes [i];
								if ( vt.FullName == fullName ) {
									vType = vt;
									break;
								}
								i++;
							}
						}
					}
				}

				if ( vType == null )
					Trace.WriteLine ( String.Format( CultureInfo.InvariantCulture, "Serializing: Type is null {0}{1}", typeNamespace, typeName ) );
			}
			else {
				// Without type info the type comes from the existing value or from the tag; for
				// tag "Grid" in namespace "N" the lookup name is "N.Grid".
				if ( v == null )
					vType = assembly.GetType ( defaultNamespace + "." + tag );
				else
					vType = v.GetType ();

				if ( vType == null )
					Trace.WriteLine ( String.Format( CultureInfo.InvariantCulture, "Serializing: Type is null {0}.{1}", defaultNamespace, tag ) );
			}

			if ( vType != null )
				objects.Set( vType, code );

			done = true;
			return vType;
		}

		Type ReadType () {
			bool done;
			long code;
			return ReadType ( null, null, out done, out code );
		}

		void PopulateIList ( object o, ObjFlags flags ) 
		{
			// With the Types flag set, existing items are kept and refilled in place; otherwise
			// the collection is cleared before items are read.
			bool mergeItems = (CurrentFlags & PersFlags.Types) != 0;
			PropertyInfo pInfo = null;
			// One element TypeCode covers every item in the list.
			TypeCode iTypeCode = (TypeCode) reader.ReadInt16();
			ObjFlags itemFlags = ( (flags & ObjFlags.UseCreator) != 0 ) ? ObjFlags.UseCreator : 0;
			DravoTec.WinForms.Internal.IListPersist iList = o as DravoTec.WinForms.Internal.IListPersist;

			if ( iList != null ) 
			{
				int [] full;
				object extra;
				iList.EnumeratedItemToIndex( null, out full, out extra );
				if ( !mergeItems )
					iList.Clear ();
				// An IListPersist that reports no index is handled like any other collection,
				// through TryAdd.
				if ( full == null )
					iList = null;
			}
			else if ( mergeItems ) 
			{
				if ( o != null )
				{
					Type[] iTypes = new Type[1] { typeof(int) };
					pInfo = o.GetType ().GetProperty("Item", iTypes);
				}
			}
			else
				SerializationHelpers.TryClear ( o );

			int index = 0;
			// Each item is preceded by a nonzero byte; a zero byte ends the list.
			while ( reader.ReadByte() != 0 ) 
			{
				object current = null;
				int [] itemIndex = null;
				bool readItem = true;

				try 
				{
					if ( iList != null ) 
					{
						itemIndex = (int[]) this.Serialize( null, null, null, ObjFlags.NoCount );
						if ( itemIndex == null )
							readItem = false;
						else if ( mergeItems )
							current = iList.ItemFromIndex( itemIndex );
					}
					else if ( mergeItems && pInfo != null )
						current = pInfo.GetValue( o, new object[1] { index } );
				}
				catch
				{
				}

				if ( readItem ) 
				{
					object val = this.Serialize( current, null, iTypeCode, false, itemFlags );
					// In merge mode an existing item is filled in place and not added again.
					if ( !mergeItems || current == null ) 
					{
						if ( iList != null )
							iList.SetItem( itemIndex, val );
						else
							SerializationHelpers.TryAdd( o, val );
					}
				}
				index++;
			}
		}

		System.Array PopulateArray( System.Array o, ObjFlags flags ) 
		{
			System.Array arrayPtr;
			TypeCode code;
			int n;
			ObjFlags flags2;
			System.Type t;

			if ( (flags & ObjFlags.UseCreator) != 0 )
				flags2 = ObjFlags.UseCreator;
			else
				flags2 = 0;

			// A leading true means an explicit element TypeCode, followed by a type record when it
			// is Object; otherwise the element type comes from the existing array or defaults to
			// object.
			if ( reader.ReadBoolean () ) {
				code = (TypeCode) reader.ReadInt16 ();
				if ( code != TypeCode.Object )
					t = PersistenceBase.GetSystemType ( code );
				else {
					t = ReadType ();
					code = System.Type.GetTypeCode( t );
				}
			} else {
				t = ( o != null ) ? o.GetType ().GetElementType () : typeof ( object );
				code = TypeCode.Object;
			}

			n = reader.ReadInt32();
			// Two 32-bit values are read and only the second is kept as the element count.
			n = reader.ReadInt32();
			arrayPtr = o;

			// A new array is allocated unless Reuse is set and the existing array already has the
			// element count.
			if ( (flags & ObjFlags.Reuse) == 0 || n != o.Length )
				arrayPtr = System.Array.CreateInstance(t, n);

			// Int32 and Double arrays are stored raw; all other element types carry their own
			// 16-bit TypeCode per element.
			if ( code == TypeCode.Int32 ) {
				int [] iaPtr = (int []) arrayPtr;
				for ( int i = 0; i < n; ++i )
					iaPtr [i] = reader.ReadInt32 ();
			} else if ( code == TypeCode.Double ) {
				double [] daPtr = (double []) arrayPtr;
				for ( int i = 0; i < n; ++i )
					daPtr [i] = reader.ReadDouble ();
			} else for ( int i = 0; i < n; ++i ) {
				object vval = null;
				if ( (CurrentFlags & PersFlags.Types) != 0 && o != null && i < o.Length )
					vval = o.GetValue ( i );
				arrayPtr.SetValue ( this.Serialize ( vval, null, TypeCode.Empty, true, flags2 ), i );
			}

			return arrayPtr;
		}

		Color PopulateColor()
		{
			byte a = 0, r = 0, g = 0, b = 0;
			// Kind -1 is followed by A, R, G, B bytes, -2 means Color.Empty, and any other value
			// is a KnownColor number.
			short kind = reader.ReadInt16 ();

			switch ( kind ) 
			{
				case -1:
					a = reader.ReadByte ();
					r = reader.ReadByte ();
					g = reader.ReadByte ();
					b = reader.ReadByte ();
					break;
				case -2:
					return (Color.Empty);
				default:
					return ( Color.FromKnownColor( (KnownColor) kind ) );
			}

			// Zero alpha gives Color.Transparent whatever the RGB bytes are; bytes 0,255,0,0 read
			// as Transparent.
			if ( a == 0 )
				return (Color.Transparent);

			return (Color.FromArgb(a, r, g, b));
		}


		Point PopulatePoint ()
		{
			int x = reader.ReadInt32 ();
			int y = reader.ReadInt32 ();

			return (new Point(x,y));
		}
		
		private object Serialize( object v, string tag, ObjFlags flags, long code )
		{
			object original = v;

			// The passed value is dropped unless merging (Types) or Reuse is requested, so a fresh
			// object is built; original keeps it as a fallback.
			if ( (CurrentFlags & PersFlags.Types) == 0 && (flags & ObjFlags.Reuse) == 0 )
				v = null;

			// Kind byte: 5 returns the value unchanged, 1 selects color or point by a subkind
			// byte, 4 an array; other kinds read a type record and an object body.
			byte classVer = reader.ReadByte ();

			if ( classVer == 5 )
				return v;

			if ( classVer == 1 )
			{
				switch ( reader.ReadByte () )
				{
					case 1:
						return this.PopulateColor ();
					case 4:
						return this.PopulatePoint ();
					default:
						return null;
				}
			}

			if ( classVer == 4 )
				return this.PopulateArray ( v as System.Array, flags );

			bool	convert;
			long	typeCode;
			Type	vType = ReadType ( v, tag, out convert, out typeCode );

			if ( vType == null && v == null )
				return null;

			bool useCreator = (flags & ObjFlags.UseCreator) != 0;
			object result;

			// The existing object is kept when its type matches the stream type or Reuse is set;
			// otherwise one is created, optionally through ObjectCreator, falling back to the
			// original value.
			if ( v != null && ( vType == v.GetType () || (flags & ObjFlags.Reuse) != 0 ) )
				result = v;
			else
			{
				EventHandler overrideHandler = useCreator ? this.ObjectCreator : null;
				result = SerializationHelpers.CreateSerializedObject ( vType, overrideHandler, assembly );
				if ( result == null )
					result = original;
			}

			// Registering before the body is read lets nested references carrying the same code
			// resolve to this instance.
			if ( code != 0 )
				objects.Set ( result, code );

			if ( classVer == 2 )
			{
				this.PopulateIList ( result, flags );
				// A list body is followed by a second kind byte that decides what else is read.
				classVer = reader.ReadByte ();
			}

			switch ( classVer )
			{
				case 0:
					DravoTec.WinForms.Internal.IPersistable pIface = result as DravoTec.WinForms.Internal.IPersistable;
					if ( pIface != null )
						pIface.Serialize ( false, this );
					break;
				case 2:
					int index = 0;
					while ( reader.ReadByte () != 0 )
					{
						object item = Serialize ( index.ToString ( CultureSetting ), null, null, 0 );
						SerializationHelpers.TryAdd ( result, item );
						// Kind 2 after a list introduces further items, each flagged by a nonzero
						// byte and tagged with an even index string; this path returns without the
						// deserialization callback.
						index += 2;
					}
					return result;
			}

			IDeserializationCallback callback = result as IDeserializationCallback;
			if ( callback != null )
				callback.OnDeserialization ( null );

			return result;
		}

		private object Serialize ( object v, string tag, TypeCode code, bool convert, ObjFlags flags )
		{
			// When convert is set, a 16-bit TypeCode is read from the stream instead of using the
			// one passed in.
			if ( convert ) {
				code = ( TypeCode) reader.ReadInt16 ();
			}


			switch ( code ) 
			{
				case TypeCode.Empty:
				case TypeCode.DBNull:
					v = null;
					break;

				case TypeCode.Boolean:
					v = reader.ReadBoolean ();
					break;
				case TypeCode.Char:
					v = reader.ReadChar ();
					break;
				case TypeCode.SByte:
					v = reader.ReadSByte ();
					break;
				case TypeCode.Byte:
					v = reader.ReadByte ();
					break;
				case TypeCode.Int16:
					v = reader.ReadInt16 ();
					break;
				case TypeCode.UInt16:
					v = reader.ReadUInt16 ();
					break;
				case TypeCode.Int32:
					v = reader.ReadInt32 ();
					break;
				case TypeCode.UInt32:
					v = reader.ReadUInt32 ();
					break;
				case TypeCode.Int64:
					v = reader.ReadInt64 ();
					break;
				case TypeCode.UInt64:
					v = reader.ReadUInt64 ();
					break;

				case TypeCode.Single:
					v = reader.ReadSingle ();
					break;
				case TypeCode.Double:
					v = reader.ReadDouble ();
					break;
				case TypeCode.Decimal:
					v = reader.ReadDecimal ();
					break;

				case TypeCode.DateTime:
				{
					double date = reader.ReadDouble();
					// Dates are stored as a double and converted by AdornmentRenderer.ToDateTime.
					v = AdornmentRenderer.ToDateTime ( date );
					break;
				}
				case TypeCode.String:
					v = reader.ReadString ();
					break;

				case TypeCode.Object:
					// Object subkind 0 is an enum (type record then its value with its own
					// TypeCode), 1 an unregistered object, 3 an array, 4 a point; any other
					// subkind goes through the reference-checked reader.
					switch ( reader.ReadByte() ) 
					{
						case 0:
						{
							bool done;
							long code2;
							Type vType = ReadType ( v, null, out done, out code2 );
							return ( Enum.ToObject( vType, Serialize ( null, tag, TypeCode.Empty, true, flags ) ) );
						}
						case 1:
							return Serialize ( v, null, 0, 0 );
						case 3:
							return PopulateArray ( null, 0 );
						case 4:
							return PopulatePoint ();
						default:
							return Serialize ( tag, v, null, flags );
					}

				default:
					// Unrecognised TypeCodes read nothing and yield null.
					v = null;
					break;
			}
			return (v);
		}
		#endregion
	}
}
