/*
 * Resolves types and assemblies by name for persisted settings, and builds and fills objects
 * through reflection while they load. SerializationHelpers handles the names: it rewrites any
 * "DravoTec.<segment>." prefix to this library's name and maps a few framework assemblies to ones
 * already loaded. PersistWriter implements IPersistBase and walks an object graph. It records each
 * object it meets in an ObjectTable keyed by hash code and then calls that object's
 * IPersistable.Serialize with itself as the sink. Its scalar overloads only assign defaults.
 * PersistenceBase holds the same flags, version, culture and handler settings in protected fields,
 * along with a TypeCode-to-Type map.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
using DravoTec.WinForms.Galleries;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Stateless helpers except for the cached key bytes, so they can be called in any order.
    /// </summary>
    internal static class SerializationHelpers {
        
        /// <summary>
        /// Lazily filled cache for GetKey; null until the first call.
        /// </summary>
        static byte[] key = null;
        /// <summary>
        /// Parses the hex string once, turning each pair of digits into one byte, and then returns
        /// the same array on every call. LoadAssembly uses it as the public key token, so a caller
        /// that changes the returned array changes every later load.
        /// </summary>
        public static byte[] GetKey() {
            if (key == null) {
                string hex = "a1878e2052c08dce";
                byte[] bytes = new byte[hex.Length / 2];
                for (int index = 0; index < bytes.Length; index++) {
                    bytes[index] = byte.Parse(hex.Substring(index * 2, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                }
                key = bytes;
            }
            return key;
        }
        
        /// <summary>
        /// Tries the assembly first. If that fails, it maps only the framework names of int and
        /// double arrays. Every other unknown name yields null.
        /// </summary>
        public static System.Type ResolveType(System.Reflection.Assembly assembly, string typeName) {
            System.Type type = assembly.GetType(typeName);
            if (type != null) {
                return type;
            }
            if (typeName.EndsWith("[]") && typeName.StartsWith("System.")) {
                // Strips the 7-character "System." prefix and the 2-character "[]" suffix. For
                // example, "System.Int32[]" has length 14, so Substring(7, 5) gives "Int32".
                typeName = typeName.Substring(7, (typeName.Length - 9));
                if (typeName == "Int32") {
                    return typeof(int[]);
                }
                if (typeName == "Double") {
                    return typeof(double[]);
                }
            }
            return null;
        }
        
        /// <summary>
        /// Resolution order is: the caller's handler, then a public parameterless constructor, then
        /// an empty array. A handler that leaves Object null falls through to the later steps.
        /// Value types and non-array types with no such constructor yield null. The constructor is
        /// used only for types of this library or of the given assembly (the one being loaded), as
        /// a settings file may name any type; other types yield null too.
        /// </summary>
        public static object CreateSerializedObject(System.Type type, System.EventHandler createObject, System.Reflection.Assembly assembly) {
            if (createObject != null) {
                CreateSerializedObjectEventArgs args = new CreateSerializedObjectEventArgs(type, assembly);
                // The handler is called with a null sender and reports its result by setting
                // args.Object.
                createObject(null, args);
                object created = args.Object;
                if (created != null) {
                    return created;
                }
            }
            System.Reflection.ConstructorInfo constructor = type.GetConstructor((System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance), null, System.Type.EmptyTypes, null);
            // GetConstructor with these flags finds only a public instance constructor that takes
            // no parameters.
            if (constructor != null && (type.Assembly == typeof(SerializationHelpers).Assembly || type.Assembly == assembly)) {
                return constructor.Invoke(System.Reflection.BindingFlags.Default, null, new object[0], null);
            }
            string typeName = type.FullName;
            if (typeName == "System.Int32[]") {
                return new int[0];
            }
            if (typeName == "System.Double[]") {
                return new double[0];
            }
            // Multi-dimensional names such as "Foo[,]" do not end in "[]", so they return null
            // here.
            if (!typeName.EndsWith("[]")) {
                return null;
            }
            // For example, "Lib.Item[]" becomes "Lib.Item". The element type is looked up in the
            // array type's own assembly, and the result is an empty one-dimensional array.
            typeName = typeName.Substring(0, (typeName.Length - 2));
            System.Type elementType = type.Assembly.GetType(typeName);
            if (elementType != null) {
                return System.Array.CreateInstance(elementType, 0);
            }
            return null;
        }
        
        /// <summary>
        /// Always throws, passing the resource key and the type's string form to
        /// Chart.FormatResource to build the TypeLoadException message.
        /// </summary>
        public static void ThrowSerializeError(System.Type type) {
            throw new System.TypeLoadException(DravoTec.WinForms.Chart.FormatResource("ErrSerializeClass", new object[1] {type.ToString()}));
        }
        
        /// <summary>
        /// The incoming type argument is overwritten before it is read. Lookup first tries the
        /// given assembly and namespace. It then tries the assembly and namespace of Bar, then
        /// those of IGalleryType, stopping at the first hit. If all of these fail, the instance's
        /// runtime type is used. The result is null only when every lookup fails and instance is
        /// null.
        /// </summary>
        public static System.Type FindType(System.Type type, object instance, System.Reflection.Assembly assembly, string typeName, string typeNamespace) {
            System.Type[] knownTypes = new System.Type[2] {typeof(Bar), typeof(DravoTec.WinForms.Internal.IGalleryType)};
            int count = knownTypes.Length;
            // Converts a "$" nested-type separator into the "+" that reflection expects, so
            // "Outer$Inner" becomes "Outer+Inner".
            typeName = typeName.Replace("$", "+");
            // The namespace and name are concatenated as given, with no separator added.
            type = assembly.GetType((typeNamespace + typeName));
            for (int index = 0; index < count && type == null; index++) {
                System.Type knownType = knownTypes[index];
                assembly = knownType.Assembly;
                typeNamespace = knownType.Namespace;
                type = assembly.GetType((typeNamespace + typeName));
            }
            if (type == null && instance != null) {
                type = instance.GetType();
            }
            return type;
        }
        
        /// <summary>
        /// Splits off the simple name before the first comma. System.Drawing, mscorlib and
        /// System.Windows.Forms resolve to assemblies already loaded, whatever version the string
        /// names. Other names go through NormalizeNamespace. Assembly.Load throws if the resulting
        /// reference cannot be found.
        /// </summary>
        public static System.Reflection.Assembly LoadAssembly(string assemblyName, bool fullName) {
            int comma = assemblyName.IndexOf(',');
            string name = assemblyName;
            if (comma != -1) {
                name = assemblyName.Substring(0, comma);
            }
            if (name == "System.Drawing") {
                return typeof(System.Drawing.Color).Assembly;
            }
            if (name == "mscorlib") {
                return typeof(Int32).Assembly;
            }
            if (name == "System.Windows.Forms") {
                return typeof(System.Windows.Forms.BorderStyle).Assembly;
            }
            name = NormalizeNamespace(name);
            // With fullName set, the text from the comma on is kept. For example,
            // "DravoTec.Foo.Charts, Culture=neutral" becomes "DravoTec.WinForms.Charts,
            // Culture=neutral". Otherwise only the normalized simple name is used.
            if (fullName && comma != -1) {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                string format = "{0}{1}";
                object[] args = new object[2] {name, assemblyName.Substring(comma)};
                assemblyName = string.Format(culture, format, args);
            }
            else {
                assemblyName = name;
            }
            System.Reflection.AssemblyName reference = new System.Reflection.AssemblyName(assemblyName);
            // Replaces any token parsed from the name string with the cached key bytes.
            reference.SetPublicKeyToken(GetKey());
            return System.Reflection.Assembly.Load(reference);
        }
        
        /// <summary>
        /// With fullName false, returns the text before the first comma, so "Lib, Culture=neutral"
        /// gives "Lib".
        /// </summary>
        public static string GetAssemblyName(System.Reflection.Assembly assembly, bool fullName) {
            string name = assembly.FullName;
            if (!fullName) {
                int comma = name.IndexOf(',');
                if (comma != -1) {
                    name = name.Substring(0, comma);
                }
            }
            return name;
        }
        
        public static string NormalizeTypeName(string name) {
            return NormalizeNamespace(name);
        }
        
        /// <summary>
        /// Uses IndexOf, so the prefix may appear anywhere in the name, not only at its start.
        /// </summary>
        internal static string NormalizeNamespace(string name) {
            string prefix = "DravoTec.";
            int start = name.IndexOf(prefix);
            if (start >= 0) {
                start = (start + prefix.Length);
                int end = name.IndexOf('.', start);
                if (end >= 0) {
                    // Replaces the segment right after "DravoTec." with the product name. For
                    // example, "DravoTec.Foo.Bar" becomes "DravoTec.WinForms.Bar". Only the first
                    // match is changed, and a name with no dot after the segment is left as it is.
                    name = name.Remove(start, end - start);
                    name = name.Insert(start, GetProductName());
                }
            }
            return name;
        }
        
        /// <summary>
        /// An IList is cleared directly. Otherwise a public method named "Clear" is found by
        /// reflection and invoked with no arguments, so it must take no parameters. Returns false
        /// when neither exists, and a null target throws at GetType.
        /// </summary>
        internal static bool TryClear(object target) {
            System.Collections.IList list = (target as System.Collections.IList);
            if (list != null) {
                list.Clear();
                return true;
            }
            System.Reflection.MethodInfo method = target.GetType().GetMethod("Clear");
            if (method != null) {
                method.Invoke(target, System.Reflection.BindingFlags.Default, null, new object[0], null);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Mirrors TryClear, but the reflected "Add" is invoked with exactly one argument, so it
        /// must take a single parameter.
        /// </summary>
        internal static bool TryAdd(object target, object item) {
            System.Collections.IList list = (target as System.Collections.IList);
            if (list != null) {
                list.Add(item);
                return true;
            }
            System.Reflection.MethodInfo method = target.GetType().GetMethod("Add");
            if (method != null) {
                method.Invoke(target, System.Reflection.BindingFlags.Default, null, new object[1] {item}, null);
                return true;
            }
            return false;
        }

        internal static string GetProductName() {
            return "WinForms";
        }
        /// <summary>
        /// Decimal and DateTime are not primitive, so they return false. Only string, Point and
        /// Color are added to the primitives.
        /// </summary>
        internal static bool IsSimpleType(System.Type type) {
            return type.IsPrimitive || type == typeof(string) || type == typeof(System.Drawing.Point) || type == typeof(System.Drawing.Color);
        }
    }
    
    /// <summary>
    /// Walks objects without writing values. Each scalar overload overwrites its ref argument with
    /// the default, or with an empty value, and reports success.
    /// </summary>
    internal sealed class PersistWriter : DravoTec.WinForms.Internal.IPersistBase {        
        private DravoTec.WinForms.Internal.PersFlags flags;
        /// <summary>
        /// FileContents and FileVersion are only stored and returned here; nothing in this class
        /// reads them.
        /// </summary>
        private int fileContents;
        private int fileVersion;
        private System.Globalization.CultureInfo culture;
        private ObjectTable objectTable;
        
        internal PersistWriter(DravoTec.WinForms.Internal.PersFlags flags) {
            this.culture = System.Globalization.CultureInfo.InvariantCulture;
            this.flags = flags;
            this.objectTable = new ObjectTable();
        }
        
        /// <summary>
        /// The name and incoming value are ignored. The out value always equals defaultValue.
        /// </summary>
        public bool Serialize(string name, ref bool value, bool defaultValue) {
            value = defaultValue;
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref int value, int defaultValue) {
            value = defaultValue;
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref short value, short defaultValue) {
            value = defaultValue;
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref double value, double defaultValue) {
            value = defaultValue;
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref float value, float defaultValue) {
            value = defaultValue;
            return true;
        }
        
        /// <summary>
        /// The string is kept only when the Objects flag is set; otherwise it is reset to null.
        /// </summary>
        public bool Serialize(string name, ref string value) {
            if ((this.flags & DravoTec.WinForms.Internal.PersFlags.Objects) == 0) {
                value = null;
            }
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref System.Drawing.Color value) {
            value = Color.Empty;
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref System.Drawing.Point value) {
            value = Point.Empty;
            return true;
        }
        
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref System.Drawing.Font value) {
            value = null;
            return true;
        }
        
        /// <summary>
        /// Unlike the other overloads, this leaves the image reference unchanged.
        /// </summary>
        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref System.Drawing.Image value) {
            return true;
        }
        
        public System.Enum SerializeEnum(string name, System.Enum value, System.Enum defaultValue) {
            return defaultValue;
        }
        
        System.Enum DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, System.Enum value, System.Enum defaultValue) {
            return this.SerializeEnum(name, value, defaultValue);
        }
        
        /// <summary>
        /// Returns null for null input. For an object already recorded, it returns the recorded
        /// instance and does not walk it again. Otherwise it records the object, lets an
        /// IPersistable call back into this writer's overloads, and returns the same object.
        /// </summary>
        public object Serialize(string name, object value, string typeName, DravoTec.WinForms.Internal.ObjFlags objFlags) {
            if (value == null) {
                return null;
            }
            // Objects are matched by GetHashCode, not by reference, so two objects with equal hash
            // codes count as one.
            object existing = this.objectTable.Get(value.GetHashCode());
            if (existing != null) {
                return existing;
            }
            // Each element is walked with flags 0, so nested enumerables are not expanded further.
            // This happens before the container itself is recorded.
            if ((objFlags & DravoTec.WinForms.Internal.ObjFlags.PersistIEnumerableOnly) != 0) {
                System.Collections.IEnumerable items = value as System.Collections.IEnumerable;
                if (items != null) {
                    foreach (object item in items) {
                        this.Serialize(name, item, null, 0);
                    }
                }
            }
            this.objectTable.Set(value, value.GetHashCode());
            DravoTec.WinForms.Internal.IPersistable persistable = (value as DravoTec.WinForms.Internal.IPersistable);
            if (persistable != null) {
                persistable.Serialize(false, (DravoTec.WinForms.Internal.IPersistBase)this);
            }
            return value;
        }
        
        DravoTec.WinForms.Internal.PersFlags DravoTec.WinForms.Internal.IPersistBase.Flags {
            get {
                return this.flags;
            }
            set {
                this.flags = value;
            }
        }
        
        int DravoTec.WinForms.Internal.IPersistBase.FileContents {
            get {
                return this.fileContents;
            }
            set {
                this.fileContents = value;
            }
        }
        
        int DravoTec.WinForms.Internal.IPersistBase.FileVersion {
            get {
                return this.fileVersion;
            }
            set {
                this.fileVersion = value;
            }
        }
        
        System.Globalization.CultureInfo DravoTec.WinForms.Internal.IPersistBase.Culture {
            get {
                return this.culture;
            }
            // The setter discards the value, so the culture stays invariant.
            set {
            }
        }
        
        /// <summary>
        /// Start, CanSerialize and OpenElement always return true, and Dispose and CloseElement do
        /// nothing, so none of them puts a condition on the caller.
        /// </summary>
        public bool Start(object target, string name, DravoTec.WinForms.Internal.PersFlags flags) {
            return true;
        }
        
        public void Dispose() {
        }
        
        public bool CanSerialize(string name) {
            return true;
        }
        
        /// <summary>
        /// No handler is exposed, and an assigned handler is dropped.
        /// </summary>
        System.EventHandler DravoTec.WinForms.Internal.IPersistBase.CreateObjectDelegate {
            get {
                return null;
            }
            set {
            }
        }
        
        public bool OpenElement(string name) {
            return true;
        }
        
        public void CloseElement() {
        }
    }
    
    
    /// <summary>
    /// Holds the persistence settings in protected fields that a subclass can read and write
    /// directly. The public properties simply expose them.
    /// </summary>
    internal class PersistenceBase {
        
        /// <summary>
        /// Protected constants available to subclasses; nothing in this class reads them.
        /// </summary>
        protected const long DefaultOffset = 0;
        
        protected const byte ByteOne = 1;
        
        protected const byte ByteZero = 0;
        
        protected const byte DefaultByte = 0;
        
        protected const byte ByteFlagOne = 1;
        
        protected const byte ByteTwo = 2;
        
        protected const byte ByteThree = 3;
        
        protected const byte HeaderZero = 0;
        
        protected const byte HeaderOne = 1;
        
        protected const byte HeaderTwo = 2;
        
        protected const byte HeaderThree = 3;
        
        protected const byte HeaderFour = 4;
        
        protected const byte HeaderFive = 5;
        
        protected const byte VersionZero = 0;
        
        protected const byte VersionOne = 1;
        
        protected const byte VersionFour = 4;
        
        protected DravoTec.WinForms.Internal.PersFlags CurrentFlags;
        
        protected int ContentsCode;
        
        protected int VersionCode;
        
        protected System.Globalization.CultureInfo CultureSetting;
        
        /// <summary>
        /// Stored and returned as is, unlike PersistWriter, which drops it.
        /// </summary>
        protected System.EventHandler ObjectCreator;
        
        /// <summary>
        /// Starts with the invariant culture. The Culture setter ignores assignments, so it only
        /// changes through CultureSetting.
        /// </summary>
        public PersistenceBase() {
            this.CultureSetting = System.Globalization.CultureInfo.InvariantCulture;
        }
        
        public DravoTec.WinForms.Internal.PersFlags Flags {
            get {
                return this.CurrentFlags;
            }
            set {
                this.CurrentFlags = value;
            }
        }
        
        public int FileContents {
            get {
                return this.ContentsCode;
            }
            set {
                this.ContentsCode = value;
            }
        }
        
        public int FileVersion {
            get {
                return this.VersionCode;
            }
            set {
                this.VersionCode = value;
            }
        }
        
        public System.Globalization.CultureInfo Culture {
            get {
                return this.CultureSetting;
            }
            set {
            }
        }
        
        public System.EventHandler CreateObjectDelegate {
            get {
                return this.ObjectCreator;
            }
            set {
                this.ObjectCreator = value;
            }
        }
        
        public bool OpenElement(string name) {
            return true;
        }
        
        public void CloseElement() {
        }
        
        /// <summary>
        /// Maps a TypeCode to its runtime type. SByte, the unsigned integer codes and Single return
        /// null, as do Empty, Object, DBNull and String, which fall out of the switch.
        /// </summary>
        protected static System.Type GetSystemType(System.TypeCode typeCode) {            
            switch (typeCode) {
                case System.TypeCode.Boolean: return typeof(bool);
                case System.TypeCode.Char: return typeof(char);
                case System.TypeCode.SByte: return null;
                case System.TypeCode.Byte: return typeof(byte);                                            
                case System.TypeCode.Int16: return typeof(short);
                case System.TypeCode.UInt16: return null;
                case System.TypeCode.Int32: return typeof(int);
                case System.TypeCode.UInt32: return null;
                case System.TypeCode.Int64: return typeof(long);
                case System.TypeCode.UInt64: return null;
                case System.TypeCode.Single: return null;
                case System.TypeCode.Double: return typeof(double);
                case System.TypeCode.Decimal: return typeof(decimal);
                case System.TypeCode.DateTime: return typeof(DateTime);                                                                                                                              
            }
            return null;
        }               
    }
}
