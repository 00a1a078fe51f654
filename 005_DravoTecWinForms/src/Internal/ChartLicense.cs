/*
 * Reads a license key for a chart component, unwraps it through LicenseHelper into a base64 binary
 * payload and turns the payload's fields into state. Two flag sets carry the result. gotFlags
 * holds what the key declared plus processing bits such as Pending, Watermark and Validated.
 * allowedFlags holds the outcome that GetRuntimeFlags exposes. Validate must run before
 * UpdateState, the trial checks or the ILicense members return meaningful values. The static
 * skipCheck, keyVerified and runCounter are shared by every instance in the process.
 */
namespace DravoTec.WinForms.Internal {
	#region Using

	using System;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Text;

	#endregion

	//----------------------------------------------------------------------------
	//	routines of License processing
	//----------------------------------------------------------------------------
	internal sealed class ChartLicense : System.ComponentModel.License, ILicense {
		#region Constants

		internal const string	ProductId	= "a1878e2052c08dce";

		#endregion

		#region Static Constants

		const int			ValidDays	= 6;

		#endregion

		#region Fields

		private Type				licenceType;			// Type associated with the licensed object. 
		private string				licensekey;				// License key we are using
		private LicenseFeatures		gotFlags;
		/// <summary>
		/// Validate resets this to zero after a full parse; early exits leave Pending or a single
		/// reason bit such as Extended or VerificationCode.
		/// </summary>
		private LicenseFeatures		allowedFlags;
		private DateTime			creationTime;
		private int					serial;
		private int					days;
		/// <summary>
		/// Grace period in days counted from creationTime; zero or less disables the grace check,
		/// and -1 makes CheckFeatureAccess refuse outright.
		/// </summary>
		private int					deviserial;
		private char				trialLimit;
		private char				omitTrialLimit;
		private string				message;
		private ProtectionLevel		flags;
		private string				licenseMessage;
		private string				expiredMessage;
		private string				serialPrefix;
		private string				userDefLic;
		private string				verificationCode;
		private string				caller;
		private string				callerApp;

		#endregion

		#region Static Fields

		private static bool		skipCheck;
		/// <summary>
		/// Set once LicenseChecker.Verify has run for any instance, so later instances skip
		/// verification.
		/// </summary>
		private static bool		keyVerified;
		private static int		runCounter;

		#endregion

		#region Creation

		// Use this constructor to pass in a license key at design time
		public ChartLicense(Type type, string licenseKey, bool libCaller, LicenseFeatures addFlags) : this(type) {
			this.licensekey = licenseKey;
			// Extra flags are ORed onto the Initialized default before validation; zero adds
			// nothing.
			if (addFlags != 0) this.allowedFlags |= addFlags;
			Validate(libCaller, null);
		}

		/// <summary>
		/// These defaults hold only until a key is parsed; Validate sets days to 0 when the key
		/// lacks the Days bit.
		/// </summary>
		public ChartLicense(Type type) {
			licenceType			= type;
			allowedFlags		= LicenseFeatures.Initialized;
			days				= 30;
			trialLimit			= 'T';
			omitTrialLimit		= 'T';
			flags				= ProtectionLevel.Default;
		}
		#endregion

		#region Licence loading

		// Skips the header lines up to the first empty line and takes the rest of the stream as the license key
		public void LoadFromStream(Stream stream) {
			StreamReader sr = new StreamReader(stream);
			bool headerOnly = true;
			// A read exception ends the loop just like end of stream, so a stream without a blank
			// line applies no key at all.
			for (;;) {
				string s;
				try {
					s = sr.ReadLine();
				} catch {
					break;
				}
				if (s == null)
					break;
				if (s.Length == 0) {
					headerOnly = false;
					break;
				}
			}
			if (!headerOnly)
				ApplyLicenseKey(sr.ReadToEnd());
			// Closing the reader also closes the stream that was passed in.
			sr.Close();
		}

		public void ApplyLicenseKey(string str) {
			licensekey	= str;
			Validate(false, null);
		}

		public override String LicenseKey {
			get { return licensekey; }
		}

		public override void Dispose() {
		}
		#endregion

		#region Have license controlling methods
		// Decodes the license key and stores data in the private fields
		internal void Validate(bool libCaller, string libVersion) {
			// Cleared first so that re-validating with a failing key keeps no values from an
			// earlier key.
			verificationCode = null;
			caller = null;
			callerApp = null;
			gotFlags |= LicenseFeatures.Initialized;
			allowedFlags |= LicenseFeatures.Pending;

			// With no key the license stays Pending and gotFlags carries only Initialized.
			if (licensekey == null)
				return;

			bool extraBuf = false;
			string s1;
			// A null libVersion verifies against the licensed type, which can also report
			// extraBuf; otherwise the version string is used. On failure allowedFlags is left
			// Pending.
			if (libVersion == null) {
				if (!LicenseHelper.TryVerifyLicense(licenceType, licensekey, out s1, out extraBuf, ref allowedFlags)) {
					return;
				}
			} else {
				if (!LicenseHelper.VerifyLicense(libVersion, licensekey, out s1, ref allowedFlags)) {
					return;
				}
			}

			byte[] s2;
			try {
				s2 = Convert.FromBase64String(s1);
			} catch {
				return;
			}

			MemoryStream stream = new MemoryStream(s2, false);
			BinaryReader inStream = new BinaryReader(stream);

			// The first Int32 is skipped; the second is ORed into gotFlags and decides which
			// optional fields follow.
			inStream.ReadInt32();
			LicenseFeatures savedFlags = gotFlags;
			gotFlags |= (LicenseFeatures)inStream.ReadInt32();

			// A count above 1 rejects the key with allowedFlags exactly Extended; otherwise the
			// next Int32 replaces the flag word on top of the pre-read flags.
			if ((gotFlags & LicenseFeatures.Extended) != 0) {
				inStream.ReadDouble();
				inStream.ReadInt32();
				inStream.ReadString();
				int cnt = inStream.ReadInt32();
				if (cnt > 1) {
					allowedFlags = LicenseFeatures.Extended;
					return;
				}
				gotFlags = savedFlags | (LicenseFeatures)inStream.ReadInt32();
			}

			// Override ends parsing and takes allowedFlags straight from the payload, so
			// UpdateState never runs for this key.
			if ((gotFlags & LicenseFeatures.Override) != 0) {
				allowedFlags = (LicenseFeatures)inStream.ReadInt32();
				return;
			}

			// Field order below must match the encoder: each present bit consumes its value in
			// this sequence, and reserved bits are read and discarded only to keep the reader
			// aligned.
			if ((gotFlags & LicenseFeatures.TimeLimited) != 0) {
				creationTime = AdornmentRenderer.ToDateTime(inStream.ReadDouble());
			}
			if ((gotFlags & LicenseFeatures.Serial) != 0) {
				serial = inStream.ReadInt32();
			}
			// Without the Days bit, days becomes 0, which makes ILicense.Trial false.
			if ((gotFlags & LicenseFeatures.Days) != 0) {
				days = inStream.ReadInt32();
			} else {
				days = 0;
			}
			if ((gotFlags & LicenseFeatures.Reserved1) != 0) {
				inStream.ReadInt32();
			}
			if ((gotFlags & LicenseFeatures.SerialPrefix) != 0) {
				serialPrefix = inStream.ReadString();
			}
			if ((gotFlags & LicenseFeatures.Reserved2) != 0) {
				inStream.ReadString();
			}
			if ((gotFlags & LicenseFeatures.Extra) != 0) {
				userDefLic = inStream.ReadString();
			}
			if ((gotFlags & LicenseFeatures.Reserved4) != 0) {
				inStream.ReadInt32();
			}
			// Only the first character is kept; an empty string leaves the default 'T'.
			if ((gotFlags & LicenseFeatures.TrialLimit) != 0) {
				string limit = inStream.ReadString();
				if (limit != null && limit.Length > 0)
					trialLimit = limit[0];
			}
			if ((gotFlags & LicenseFeatures.GraceDays) != 0) {
				deviserial = inStream.ReadInt32();
			} else {
				deviserial = 0;
			}
			if ((gotFlags & LicenseFeatures.Reserved6) != 0) {
				inStream.ReadString();
				inStream.ReadInt32();
			}
			if ((gotFlags & LicenseFeatures.Reserved3) != 0) {
				inStream.ReadString();
			}
			if ((gotFlags & LicenseFeatures.OmitTrialLimit) != 0) {
				string limit = inStream.ReadString();
				if (limit != null && limit.Length > 0)
					omitTrialLimit = limit[0];
			}
			if ((gotFlags & LicenseFeatures.VerificationCode) != 0) {
				verificationCode = inStream.ReadString();
			}
			if ((gotFlags & LicenseFeatures.Reserved5) != 0) {
				inStream.ReadString();
			}
			// With None, UpdateState clears Watermark in every case.
			if ((gotFlags & LicenseFeatures.Protection) != 0) {
				flags = (ProtectionLevel)inStream.ReadInt32();
			} else {
				flags = ProtectionLevel.None;
			}
			if ((gotFlags & LicenseFeatures.Message) != 0) {
				licenseMessage = inStream.ReadString();
			}
			if ((gotFlags & LicenseFeatures.ExpiredMessage) != 0) {
				expiredMessage = inStream.ReadString();
			}

			// extraBuf forces a 60-day time limit regardless of the parsed Days and TimeLimited
			// bits.
			if (extraBuf) {
				days = 60;
				gotFlags |= LicenseFeatures.TimeLimited | LicenseFeatures.Days;
			}

			// allowedFlags restarts at zero, and Pending plus Watermark are set so that
			// UpdateState will evaluate the key.
			allowedFlags = 0;
			gotFlags |= LicenseFeatures.Pending | LicenseFeatures.Watermark;
			inStream.Close();
			stream.Close();

			// A failed check for a library caller or an unregistered key ends with the
			// VerificationCode bit and skips UpdateState. A Registered key instead gets Validated
			// and Unverified, as it also does when it has no code.
			if ((libCaller || (gotFlags & LicenseFeatures.Registered) != 0) && verificationCode != null) {
				if (!keyVerified) {
					if (!LicenseChecker.Verify(gotFlags, verificationCode, ref allowedFlags)) {
						if (libCaller || (gotFlags & LicenseFeatures.Registered) == 0) {
							allowedFlags |= LicenseFeatures.VerificationCode;
							return;
						}
						gotFlags |= LicenseFeatures.Validated | LicenseFeatures.Unverified;
					}
					keyVerified = true;
				}
			} else if ((gotFlags & LicenseFeatures.Registered) != 0) {
				gotFlags |= LicenseFeatures.Validated | LicenseFeatures.Unverified;
			}

			// Both come from userDefLic; for example "caller=ab;callerApp=cd" yields "ab" and
			// "cd".
			caller = GetExtraValue("caller");
			callerApp = GetExtraValue("callerApp");
			UpdateState();
		}

		internal void UpdateState() {
			if ((gotFlags & LicenseFeatures.Pending) == 0)
				return;

			// Pending is put back at the end only when neither the time limit nor Validated
			// decided the result, so a later call can evaluate again.
			gotFlags &= ~LicenseFeatures.Pending;
			bool graceExpired = IsGraceExpired();

			// expiredMessage replaces licenseMessage once grace is over.
			if ((gotFlags & LicenseFeatures.Message) != 0)
				message = licenseMessage;

			if (graceExpired) {
				message = expiredMessage;
				if ((flags & ProtectionLevel.KeepWhenExpired) == 0)
					gotFlags &= ~LicenseFeatures.Watermark;
			} else if ((flags & ProtectionLevel.KeepAlways) == 0) {
				gotFlags &= ~LicenseFeatures.Watermark;
			}

			LicenseFeatures timed = LicenseFeatures.TimeLimited | LicenseFeatures.Days;
			// Needs both TimeLimited and Days; outside the window the result is exactly
			// TimeLimited.
			if ((gotFlags & timed) == timed && !IsWithinTrial(days)) {
				allowedFlags = LicenseFeatures.TimeLimited;
				return;
			}

			if ((gotFlags & LicenseFeatures.Validated) != 0) {
				allowedFlags = LicenseFeatures.Validated;
				return;
			}

			gotFlags |= LicenseFeatures.Pending;
			allowedFlags = 0;
		}

		internal bool IsWithinTrial(int check) {
			DateTime today = DateTime.Now;
			// Inclusive at both ends; a clock set before creationTime also counts as outside.
			return (today >= creationTime && (today <= creationTime.AddDays(check)));
		}

		internal bool IsGraceExpired() {
			if (deviserial <= 0)
				return false;
			return !IsWithinTrial(deviserial);
		}

		// looks up a value in the extra data given a certain key 
		internal string GetExtraValue(string key) {
			// Example: userDefLic "a=1;b=22" with key "b" gives i=4, and with no later ';' j=8; i
			// then moves to 6, returning "22". The first occurrence of the text "key=" anywhere is
			// used.
			int i = -1;
			if (userDefLic != null) {
				i = userDefLic.IndexOf(string.Format(CultureInfo.InvariantCulture, "{0}=", key));
			}
			if (i == -1) {
				return null;
			}
			int j = userDefLic.IndexOf(';', i);
			if (j == -1) {
				j = userDefLic.Length;
			}
			i += key.Length + 1;
			return userDefLic.Substring(i, j - i);
		}

		internal bool CheckFeatureAccess(bool force) {
			// Checks run in order: -1 grace refuses, an unregistered key passes unless forced,
			// Validated refuses, and a cached Extended passes. Otherwise the key is verified with
			// Registered added, and success is cached as Extended.
			if (deviserial == -1)
				return false;
			if (!force && (gotFlags & LicenseFeatures.Registered) == 0)
				return true;
			if ((gotFlags & LicenseFeatures.Validated) != 0)
				return false;
			if ((gotFlags & LicenseFeatures.Extended) != 0)
				return true;

			LicenseFeatures newFlags = 0;
			if (verificationCode == null || !LicenseChecker.Verify(gotFlags | LicenseFeatures.Registered, verificationCode, ref newFlags))
				return false;

			gotFlags |= LicenseFeatures.Extended;
			return true;
		}

		internal ChartLicense Clone() {
			return (ChartLicense) MemberwiseClone();
		}

		internal ChartLicense GetInstance(bool clone, bool validated) {
			ChartLicense lic = clone ? Clone() : this;
			// While skipCheck is on, this revalidates only on every fifth call; otherwise the
			// clone loses Validated in allowedFlags but keeps it in gotFlags.
			if (validated || ShouldRevalidate()) {
				lic.MarkValidated();
				return lic;
			}
			lic.allowedFlags &= ~LicenseFeatures.Validated;
			return lic;
		}

		internal bool IsLocked() {
			return ((allowedFlags & LicenseFeatures.Validated) != 0);
		}

		internal bool ShouldRevalidate() {
			if (!skipCheck)
				return true;

			runCounter++;
			// runCounter values 1 to 4 return false; 5 returns true and switches skipCheck off.
			if ((runCounter % 5) != 0)
				return false;

			skipCheck = false;
			return true;
		}

		internal void MarkValidated() {
			gotFlags |= LicenseFeatures.Validated;
			allowedFlags |= LicenseFeatures.Validated;
		}

		internal void ClearValidated() {
			gotFlags &= ~LicenseFeatures.Validated;
			allowedFlags &= ~LicenseFeatures.Validated;
		}

		internal LicenseFeatures GetRuntimeFlags() {
			return (allowedFlags);
		}

		internal void SetRuntimeFlags(LicenseFeatures allow) {
			allowedFlags = allow;
		}

		internal LicenseFeatures GetFlags() {
			return (gotFlags);
		}

		internal void SetFlags(LicenseFeatures unlock) {
			gotFlags = unlock;
		}

		internal static bool GetSkipCheck() {
			return (skipCheck);
		}

		internal static void SetSkipCheck(bool b) {
			skipCheck = b;
		}

		internal void ClearLicenseKey() {
			licensekey = null;
		}

		internal char GetFirstCode() {
			return trialLimit;
		}

		internal char GetSecondCode() {
			return omitTrialLimit;
		}
		#endregion

		#region ILicense

		string ILicense.Extra {
			get { return userDefLic; }
		}

		bool ILicense.Trial {
			get { return days != 0; }
		}

		bool ILicense.Expired {
			get { return !IsWithinTrial(days); }
		}

		string ILicense.Serial {
			get { return GenerateSerial(); }
		}

		string ILicense.Message {
			get { return message; }
		}

		int ILicense.DaysRemaining {
			get {
				DateTime today = DateTime.Now;
				DateTime end = creationTime.AddDays(days);
				// The cast truncates before adding 1, so 2.5 days left reports 3.
				return (int)(end - today).TotalDays + 1;
			}
		}
		#endregion

		#region Serial and caller checks

		// Builds the serial text from the prefix, the serial number and a hash of both
		internal string GenerateSerial() {
			CultureInfo culture = CultureInfo.InvariantCulture;
			// Example: serial 42 with prefix "A" pads to "000042". The hash is 42*5967=250614,
			// times 65 gives 16289910, under uint wraparound.
			string serialText = serial.ToString(culture).PadLeft(6, '0');
			uint hash = (uint)(serial * 13 * 27 * 17);

			byte[] prefixBytes = new ASCIIEncoding().GetBytes(serialPrefix);
			for (int i = 0; i < prefixBytes.Length; i++) {
				if (prefixBytes[i] == 0)
					break;
				hash *= prefixBytes[i];
			}

			string hashText = hash.ToString(culture).PadLeft(6, '0');
			string result = serialPrefix;
			for (int i = 0; i < 6; i++) {
				// Serial digits are interleaved with the first six hash digits read backwards, so
				// the example gives "A090908024621".
				result = result + serialText.Substring(i, 1) + hashText.Substring(6 - i - 1, 1);
			}
			return result;
		}

		internal void ResolveCallerInfo(Type type) {
			// callerApp takes precedence over caller; a mismatch only ORs CallerMismatch and never
			// clears it.
			if (!AdornmentRenderer.IsNullOrEmpty(callerApp)) {
				if (callerApp != LicenseHelper.GetPublicKeyTokenHex(Assembly.GetEntryAssembly()))
					allowedFlags |= LicenseFeatures.CallerMismatch;
			} else if (!AdornmentRenderer.IsNullOrEmpty(caller)) {
				if (caller != LicenseHelper.FindCallerKeyToken(type, null))
					allowedFlags |= LicenseFeatures.CallerMismatch;
			}
		}

		private bool MatchesCaller(string expected, string actual) {
			// An empty expected value returns false without flagging; a differing value returns
			// false and sets CallerMismatch.
			if (AdornmentRenderer.IsNullOrEmpty(expected))
				return false;
			if (expected == actual)
				return true;
			allowedFlags |= LicenseFeatures.CallerMismatch;
			return false;
		}
		#endregion
	}
}
