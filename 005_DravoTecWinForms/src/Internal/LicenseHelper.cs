/*
 * Helpers for licensing. GetLicense decides whether a saved runtime key is enough or a key must be
 * fetched from a KeyedLicenseProvider, and it can tie that key to the public key token of the
 * assembly that calls the licensed type's constructor, which it finds by walking the stack.
 * License text is split at its first CRLF into a license part and a base-64 signature. The
 * signature is checked against an RSA public key that is read as a resource string, so
 * SetResourceSet must be called first. A hash mismatch against the main key leads to a retry with
 * an alternate key.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Security;
using System.Text;

namespace DravoTec.WinForms.Internal
{
	#region LicenseHelper
	/// <summary>
	/// Helper functions for license management.
	/// </summary>
	internal struct LicenseHelper
	{
		internal	const	string	LineBreak	= "\r\n";

		/// <summary>
		/// Chooses which main-key resource name TryVerifyLicense uses.
		/// </summary>
		internal static bool UseJavaLicense = false;
		
		#region Assembly agent-key

		// Stores a copy of all prepared localized resource information
		private static ResourceSet resources;

		// Get the public key token of a non-null assembly as hex string
		internal static string GetPublicKeyTokenHex(Assembly assembly)
		{
			if(assembly != null)
			{
				try
				{
					AssemblyName assemblyName = assembly.GetName();
					byte[] token = assemblyName.GetPublicKeyToken();
					if(token != null)
					{
						StringBuilder hex = new StringBuilder(token.Length);
						for (int i = 0; i < token.Length; i++)
							hex.Append(token[i].ToString("x2", CultureInfo.InvariantCulture));
						return hex.ToString();
					}
					return null;
				}
				catch(SecurityException)
                {
                    // When reading the name is denied, the token is cut from the display name
                    // instead, taking the text after "PublicKeyToken=" up to the next comma or the
                    // end of the name.
                    string fullName = assembly.FullName;
					int begin = fullName.IndexOf("PublicKeyToken=");
					if (begin == -1)
						return null;
					begin += "PublicKeyToken=".Length;
					int end = fullName.IndexOf(',',begin);
					if (end == -1)
						end = fullName.Length;
					return fullName.Substring(begin,end-begin);
				}
			}
			return null;
		}

		// Get assembly key of the client that constructs the given type
		internal static string FindCallerKeyToken(Type type, string key)
		{
			// Frames run from the innermost call outward, so the first constructor of type found
			// is the nearest one, and the frames after it are its callers.
			StackTrace trace = new StackTrace();
			for (int i = 0; i < trace.FrameCount; i++)
			{
				MethodBase method = trace.GetFrame(i).GetMethod();
				if (method.DeclaringType.Equals(type) && method.IsConstructor)
				{
					Assembly ownAssembly = method.DeclaringType.Assembly;
					// Steps past the constructor frame and then past every frame from the same
					// assembly, so that only outside callers are examined.
					i++;
					// skip frames that belong to the constructing assembly
					while (i < trace.FrameCount && trace.GetFrame(i).GetMethod().DeclaringType.Assembly == ownAssembly)
						i++;
					for (; i < trace.FrameCount; i++)
					{
						Assembly assembly = trace.GetFrame(i).GetMethod().DeclaringType.Assembly;
						string assemblyKey = GetPublicKeyTokenHex(assembly);
						// With a null key, the first outside frame decides the result: its token,
						// or null if it has none. With a key given, frames without a token are
						// skipped and only a token equal to the key is returned.
						if (assemblyKey == null)
						{
							if (key == null)
								return null;
							continue;
						}
						if (key == null)
							return assemblyKey;
						if (key == assemblyKey)
							return assemblyKey;
					}
					return null;
				}
			}
			return null;
		}
		#endregion //Assembly agent-key

		#region License creation
		public static ChartLicense GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions, LicenseProvider	licenseProvider)
		{
			bool requestKey = true;
			bool saveKey = false;
			LicenseUsageMode usage = LicenseUsageMode.Runtime;
			
			if (context != null)
				usage = context.UsageMode;

			// Design time always requests a key. At runtime a key saved in the context is used if
			// there is one, and only when none is saved is a key requested and marked for the
			// caller check.
			requestKey = (usage == LicenseUsageMode.Designtime);
			string savedLicense = null;
			if (!requestKey)
			{
				// Saved keys are read only when an entry assembly exists.
				if ((context != null) && (Assembly.GetEntryAssembly() != null))
					savedLicense = context.GetSavedLicenseKey(type, null);
				if (savedLicense == null)
				{
					saveKey = (usage == LicenseUsageMode.Runtime);
					requestKey = true;
				}
			}

			if (!requestKey)
				return new ChartLicense(type, savedLicense, false, LicenseFeatures.None);

			LicenseFeatures error = LicenseFeatures.None;
			KeyedLicenseProvider provider = (KeyedLicenseProvider)licenseProvider;
			// First asks for a key without a caller; if that returns nothing at runtime, it asks
			// again with the calling assembly's token.
			savedLicense = provider.GetLicenseKey(type, null, ref error);
			string callerKey = null;
			if ((savedLicense == null) && saveKey)
			{
				callerKey = FindCallerKeyToken(type, null);
				if (callerKey != null)
					savedLicense = provider.GetLicenseKey(type, callerKey, ref error);
			}

			ChartLicense license = null;
			if (savedLicense != null)
			{
				license = new ChartLicense(type, savedLicense, requestKey, LicenseFeatures.None);
				if (callerKey != null)
				{
					// A caller-bound key must contain "caller=" followed by that same token, or
					// the result is null. On success the flag CallerVerified is added and the key
					// text is cleared.
					if ((license.LicenseKey == null) || (license.LicenseKey.IndexOf("caller=" + callerKey) == -1))
						return null;
					license.SetFlags(license.GetFlags() | LicenseFeatures.CallerVerified);
					license.ClearLicenseKey();
					return license;
				}

				// A key that names a caller is rejected when it was obtained without a caller
				// token.
				if ((license.LicenseKey != null) && (license.LicenseKey.IndexOf("caller=") != -1))
					return null;

				// A runtime license flagged CallerRestricted is dropped when FindCallerKeyToken
				// finds no matching caller frame.
				if ((usage == LicenseUsageMode.Runtime) && ((license.GetFlags() & LicenseFeatures.CallerRestricted) != 0) && (FindCallerKeyToken(type, "") == null))
					license = null;

				// Design-time keys are stored in the context through SetSavedLicenseKey.
				if ((context != null) && (usage == LicenseUsageMode.Designtime))
					context.SetSavedLicenseKey(type, savedLicense);

				if (license != null)
					return license;
			}

			// On failure this returns null, unless allowExceptions is set, in which case it throws
			// a LicenseException that names the mode and the type.
			if (!allowExceptions)
				return null;

			string licTxt = (usage == LicenseUsageMode.Designtime) ? "Design Time" : "Run Time";
			throw new LicenseException(type, instance, "Couldn't get " + licTxt + " license for '" + type.FullName + "'");
		}

		public static void SetResourceSet(ResourceSet resourceSet)
		{
			resources = resourceSet;
		}

		public static object GetResourceObject(string name)
		{
			// Returns null until SetResourceSet has supplied a set.
			if (resources == null)
				return null;

            return resources.GetObject(name);
		}

		public static string BuildResourceName(Type type, string strURI)
		{
			string strAssembly;

			// expand resource name (strURI) in accordance with the type belong to it
			if (type != null)
			{
				// With exactly one ProductNameAttribute the name is namespace, product text and
				// strURI joined by dots, for example type A.B with product text P and strURI
				// License.xml gives A.P.License.xml. Otherwise the type's full name is used as the
				// prefix.
				object[] attrs = type.GetCustomAttributes(typeof(ProductNameAttribute),true);
				if (attrs != null && attrs.Length == 1)
				{
					ProductNameAttribute val = (ProductNameAttribute)attrs[0];
					strAssembly = type.Namespace + "." + val.Text + "." + strURI;
				}
				else
					strAssembly = type.FullName + "." + strURI;
			}
			else
				strAssembly = strURI;
			// The resource must be a string, or this cast throws.
			return (string)GetResourceObject(strAssembly);
		}

		#region Private methods that do licensing
		private static bool VerifyLicenseText(string publicKey, string license, string signature, ref LicenseFeatures error)
		{
			LicenseSigner licenseData = new LicenseSigner(publicKey, 0);
			bool verified = licenseData.VerifySignature(license, signature, ref error);
			licenseData.Dispose();
			return verified;
		}

		internal static bool VerifyLicense(string publicKey, string licenseText, out string license, ref LicenseFeatures error)
		{
			string key;

			// The key part passed on is null when the text contains no CRLF.
			SplitLicenseFile(licenseText, out license, out key);

			return VerifyLicenseText(publicKey, license, key, ref error);
		}

		internal static bool TryVerifyLicense(Type type, string fileName, out string license, out bool isRuntime, ref LicenseFeatures error)
		{
			bool ret;
			isRuntime = false;
			string signature;
			SplitLicenseFile(fileName, out license, out signature);
			// Text without a CRLF has no signature and fails at once.
			if (signature == null)
			{
				error = LicenseFeatures.CryptographyDoesNotVerify;
				return false;
			}
			ret = VerifyLicenseText(BuildResourceName(type, UseJavaLicense ? "LicenseJava.xml" : "License.xml"), license, signature, ref error);
			// Only a hash mismatch against the main key moves on to the alternate key; success and
			// other errors return here. A result from the alternate key sets isRuntime.
			if (ret || (error != LicenseFeatures.CryptographyVerifyHashFalse))
				return ret;
			error = LicenseFeatures.None;
			isRuntime = true;
			ret = VerifyLicenseText(BuildResourceName(null, "SysaVo.AlternateLicense.xml"), license, signature, ref error);
			return ret;
		}

		private static void SplitLicenseFile(string licenseText, out string license, out string key)
		{
			// Splits at the first CRLF, so "abc\r\ndef" gives license "abc" and key "def".
			int i = licenseText.IndexOf("\r\n");
			license = (i >= 0) ? licenseText.Substring(0,i) : licenseText;
			if (i >= 0)
				key = licenseText.Substring(i+2);
			else
				key = null;
		}

		#endregion Private methods that do licensing

		#endregion License creation
	}
	#endregion LicenseHelper
}//namespace
