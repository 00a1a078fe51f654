using System;
using System.Globalization;
using System.Drawing;
using DravoTec;
using DravoTec.WinForms;
using DravoTec.WinForms.DataProviders;

namespace DravoTec.WinForms.Internal {
	/// <summary>
	/// Use this struct to hold ambient values for IAmbientDisplay.
	/// </summary>
	public struct AmbientFont : IDisposable {		// value type
		/// <summary>
		/// Null means no local font is set, so Get falls back to the parent and then to the
		/// default.
		/// </summary>
		private Font _Font;

		/// <summary>
		/// Gets an ambient value. Either local value or value from the parent.
		/// If both are <c>null</c> then returns the default value for the object.
		/// </summary>
		public Font Get(IAmbientDisplay ambient) {
			if (_Font != null)
				return _Font;
			if (ambient != null)
				return ambient.AmbientFont;
			return AdornmentRenderer.GetDefaultFont();
		}

		/// <summary>
		/// Indicates whether the value comes from an ambient or is set.
		/// </summary>
		public bool IsFromAmbient {
			get { return _Font == null; }
		}

		/// <summary>
		/// Sets the ambient value locally. No event is fired.
		/// </summary>
		public void Set(Font font) {
			// A local font being replaced is disposed, so a font passed to Set belongs to this
			// struct afterwards.
			if (this._Font != font) {
				AdornmentRenderer.Dispose(ref this._Font, false);
			}
			this._Font = font;
		}

		/// <summary>
		/// Serializes the ambient value with the specified tag.
		/// </summary>
		public void Serialize(string tagName, IPersistBase pers) {
			pers.Serialize(tagName, ref _Font);
		}

		/// <summary>
		/// Disposes the Ambient Font
		/// </summary>
		public void Dispose() {
			// As a value type, a copy shares the same Font reference; disposing one copy affects
			// the font seen by the others.
			AdornmentRenderer.Dispose(ref this._Font, false);
		}
	}

	/// <summary>
	/// Use this struct to hold ambient culture values.
	/// </summary>
	public struct AmbientCulture {		// value type
		private CultureInfo _Culture;

		/// <summary>
		/// Indicates whether the value comes from an ambient or is set.
		/// </summary>
		public bool IsFromAmbient {
			get { return _Culture == null; }
		}

		/// <summary>
		/// Gets an ambient value. Either local value or value from the parent.
		/// If both are <c>null</c> then returns the default value for the object.
		/// </summary>
		public CultureInfo Get(IAmbient ambient) {
			if (_Culture != null)
				return _Culture;
			if (ambient != null)
				return ambient.Culture;
			// With no local culture and no parent, the current thread culture is used.
			return CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Sets the ambient value locally. No event is fired.
		/// </summary>
		public void Set(CultureInfo culture) {
			this._Culture = culture;
		}

		/// <summary>
		/// Serializes the ambient value with the specified tag.
		/// </summary>
		public void Serialize(string tagName, bool saving, IPersistBase pers) {
			// Only the culture name is stored; a null name on load clears the local value so the
			// parent's culture is used again.
			string cx = _Culture == null ? null : _Culture.Name;
			pers.Serialize(tagName, ref cx);
			if (saving)
				return;
			if (cx != null) {
				// Loading rebuilds the culture from its name.
				this._Culture = new CultureInfo(cx);
			} else {
				this._Culture = null;
			}
		}
	}

	/// <summary>
	/// Provides static utility methods for handling the ambient properties.
	/// </summary>
	public sealed class AmbientUtils {
		private AmbientUtils() {
		}

		/// <summary>
		/// Sets the ambient for an object that exposes itself as an ambient through the IRequiresAmbient interface.
		/// </summary>
		public static void SetAmbient(object obj, IAmbient ambient) {
			// Objects that do not take an ambient are skipped quietly, and null is allowed.
			if (obj == null) return;
			IRequiresAmbient ra = obj as IRequiresAmbient;
			if (ra == null) return;
			ra.SetAmbient(ambient);
		}

		/// <summary>
		/// Sets the FrameAmbient for an object that exposes itself as an ambient through the IRequiresFrameAmbient interface.
		/// </summary>
		public static void SetFrameAmbient(object obj, IFrameAmbient ambient) {
			if (obj == null) return;
			IRequiresFrameAmbient ra = obj as IRequiresFrameAmbient;
			if (ra == null) return;
			ra.SetAmbient(ambient);
		}
	}
}
