/*
 * Loads icons, images and base64-encoded binary entries from .NET resource sets, and supplies the
 * designer conversion for ImageBorder. ResourceSetReader reads one resource set: callers open a
 * named entry, read numbers and strings from it in sequence, then close it with Refresh.
 * ResourceSetGroup chains several providers: icon and image lookups fall through them in the order
 * they were added, and every other call goes only to the first. OwnerState pairs a BorderPainter
 * with its own Mutex.
 */
namespace DravoTec.WinForms.Adornments
{
	using System;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Reflection;
	using System.Resources;
	using System.ComponentModel;
	using System.Collections;
	using System.Threading;
	using System.Globalization;

	#region Class ImageBorderTypeConverter
	/// <summary>
	/// Lets the forms designer write an ImageBorder as a constructor call; GetProperties also lets
	/// a property grid expand its properties.
	/// </summary>
	internal class ImageBorderTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo ci, object value, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// Reads the value's "Type" property by reflection and passes it to the
				// ImageBorder(ImageBorderType) constructor; isComplete is false, so the serializer
				// may still write other property settings after the call.
				object adornment = value.GetType().GetProperty("Type").GetValue(value, null);
				ConstructorInfo constructorInfo = typeof(ImageBorder).GetConstructor(new Type[] { typeof(ImageBorderType) });
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(constructorInfo, new object[] { adornment }, false);
			}
			return base.ConvertTo(context, ci, value, destinationType);
		}
		// Methods
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			return TypeDescriptor.GetProperties(value, filter);
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
	#endregion

	/// <summary>
	/// As a struct, copies made after Attach share the same Mutex object. Attach leaves BorderType
	/// unchanged.
	/// </summary>
	internal struct OwnerState
	{
		#region Members
		internal BorderPainter Owner;
		internal Mutex Lock;
		internal ImageBorderType BorderType;
		#endregion

		public void Attach(BorderPainter library)
		{
			Owner = library;
			Lock = new Mutex();
		}
	}

	#region Class ResourceSetReader
	internal sealed class ResourceSetReader : IResourceProvider
	{
		internal const string ResourcePrefix = "Res.";
		BinaryReader _reader;
		byte[] _rgbData;
		string _wd;
		ResourceSet _housingResourceSet;
		ResourceManager _resourceMan;

		/// <summary>
		/// A null wd makes library the path of a .resources file to read directly; otherwise wd +
		/// library names a resource manager, and its invariant-culture set is created if needed and
		/// falls back to parent cultures.
		/// </summary>
		public ResourceSetReader(string wd, string library)
		{
			_wd = wd;
			if (_wd == null)
			{
				_housingResourceSet = new ResourceSet(library);
			}
			else
			{
				_resourceMan = AdornmentHelpers.CreateResourceManager(_wd + library);
				_housingResourceSet = _resourceMan.GetResourceSet(CultureInfo.InvariantCulture, true, true);
			}
		}

		public Icon LoadIcon(string key)
		{
			// Keys match without regard to case; a stored object of another type throws on the
			// cast.
			return (Icon)_housingResourceSet.GetObject(key, true);
		}

		public Image LoadImage(string key)
		{
			return (Image)_housingResourceSet.GetObject(key, true);
		}

		/// <summary>
		/// Valid only between OpenEntry and the closing call, since _reader is null otherwise; the
		/// 16-bit value is widened to int.
		/// </summary>
		public int ReadInt16()
		{
			return _reader.ReadInt16();
		}

		int IResourceProvider.GetCount()
		{
			return ReadInt16();
		}

		public string GetCount()
		{
			return _reader.ReadString();
		}

		string IResourceProvider.GetName()
		{
			return GetCount();
		}

		/// <summary>
		/// Returns false when the key is absent or its value is null; otherwise decodes the base64
		/// text into a read-only stream that later reads walk through.
		/// </summary>
		public bool OpenEntry(string key)
		{
			string data = (string)_housingResourceSet.GetObject(key, true);
			if (data == null)
			{
				return false;
			}
			_rgbData = System.Convert.FromBase64String(data);
			MemoryStream mStream = new MemoryStream(_rgbData, false);
			_reader = new BinaryReader(mStream);
			return true;
		}

		bool IResourceProvider.OpenEntry(string key)
		{
			return OpenEntry(key);
		}

		/// <summary>
		/// Closes and clears the current entry's reader; Refresh and Dispose both route here.
		/// </summary>
		public void GetName()
		{
			if (_reader != null)
			{
				_reader.Close();
				_reader = null;
			}
		}

		void IResourceProvider.Refresh()
		{
			GetName();
		}

		/// <summary>
		/// Trace with no flags, path "skins\a.bmp", file "frame01.png", null suffix on Windows:
		/// "skins\" + "frame01", the trailing "01" is cut to give "skins\frame", then ".png" gives
		/// "skins\frame.png". With Exact set the result is "skins\frame{0:d2}.png", a format string
		/// that inserts a two-digit number.
		/// </summary>
		public string Resolve(string path, string file, string suffix, LookupOptions flags)
		{
			string basename = Path.GetFileNameWithoutExtension(file);
			StringBuilder keyBuffer = new StringBuilder(128);
			string directory = Path.GetDirectoryName(path);
			if (directory != null && directory.Length != 0)
			{
				keyBuffer.Append(directory);
				keyBuffer.Append(Path.DirectorySeparatorChar);
			}
			keyBuffer.Append(basename);
			if ((flags & LookupOptions.IgnoreCase) == 0)
			{
				// Remove trailing "01"
				if (basename.EndsWith("01"))
					keyBuffer.Length -= 2;
			}
			if ((flags & LookupOptions.Exact) != 0)
				keyBuffer.Append("{0:d2}");
			string ext = suffix != null ? suffix : Path.GetExtension(file);
			keyBuffer.Append(ext);
			return keyBuffer.ToString();
		}

		/// <summary>
		/// "." reuses this provider. A reader opened directly from a file has no resource manager,
		/// so it returns null. Otherwise a leading "..\" is removed from the item's directory, and
		/// a new reader opens that name under the same wd.
		/// </summary>
		public IResourceProvider CreateProvider(string item)
		{
			if (item == ".")
				return this;
			if (_resourceMan == null)
				return null;
			// Adjust the item to get the appropriate subdirectory
			string itemPath = Path.GetDirectoryName(item);
			if (itemPath.StartsWith(@"..\"))
				itemPath = itemPath.Substring(3);
			// Make a new provider instance, pointing to the new base directory
			return new ResourceSetReader(_wd, itemPath);
		}

		IResourceProvider IResourceProvider.CreateProvider(string item)
		{
			return CreateProvider(item);
		}


		public void Dispose()
		{
			GetName();
			_resourceMan = null;
			if (_housingResourceSet != null)
			{
				_housingResourceSet.Dispose();
				_housingResourceSet = null;
			}
		}
	}
	#endregion

	#region Class ResourceSetGroup
	internal sealed class ResourceSetGroup : IResourceProvider
	{
		private ArrayList _serviceList;

		public ResourceSetGroup()
		{
			_serviceList = new ArrayList();
		}

		internal void AddSource(IResourceProvider imageProvider)
		{
			_serviceList.Add(imageProvider);
		}

		/// <summary>
		/// Asks each provider in the order added and returns the first non-null icon, or null if
		/// none is found or the group is empty.
		/// </summary>
		public Icon LoadIcon(string key)
		{
			Icon icon = default(Icon);
			Icon outIcon = default(Icon);
			foreach (IResourceProvider provider in _serviceList)
			{
				icon = provider.LoadIcon(key);
				if (icon != null)
				{
					outIcon = icon;
					break;
				}
			}
			return outIcon;
		}

		public Image LoadImage(string key)
		{
			Image image = default(Image);
			Image outImage = default(Image);
			foreach (IResourceProvider provider in _serviceList)
			{
				image = provider.LoadImage(key);
				if (image != null)
				{
					outImage = image;
					break;
				}
			}
			return outImage;
		}

		/// <summary>
		/// This and the members below delegate only to the first source added, so they need at
		/// least one source; on an empty list the ArrayList index throws.
		/// </summary>
		public int ReadInt16()
		{
			return ((IResourceProvider)_serviceList[0]).GetCount();
		}

		int IResourceProvider.GetCount()
		{
			return ReadInt16();
		}

		public string GetName()
		{
			return ((IResourceProvider)_serviceList[0]).GetName();
		}

		public bool OpenEntry(string key)
		{
			return ((IResourceProvider)_serviceList[0]).OpenEntry(key);
		}

		public void Refresh()
		{
			((IResourceProvider)_serviceList[0]).Refresh();
		}

		public string Resolve(string path, string file, string suffix, LookupOptions flags)
		{
			return ((IResourceProvider)_serviceList[0]).Resolve(path, file, suffix, flags);
		}

		public IResourceProvider CreateProvider(string item)
		{
			return ((IResourceProvider)_serviceList[0]).CreateProvider(item);
		}

		IResourceProvider IResourceProvider.CreateProvider(string item)
		{
			return CreateProvider(item);
		}


		/// <summary>
		/// Disposes every source in the group, including ones shared with other owners.
		/// </summary>
		public void Dispose()
		{
			foreach (IDisposable disposable in _serviceList)
			{
				disposable.Dispose();
			}
		}
	}
	#endregion
}
