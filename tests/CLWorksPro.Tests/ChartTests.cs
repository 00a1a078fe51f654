using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using Xunit;

namespace CLWorksPro.Tests
{
	/// <summary>
	/// The chart library's licence check (005 Chart, ChartLicense, LicenseHelper, the keyed
	/// provider). No valid key exists here, so every path ends in a refusal.
	/// </summary>
	public class ChartTests
	{
		static readonly Type LicenseType = typeof(Chart).Assembly.GetType("DravoTec.WinForms.Internal.ChartLicense", true);

		// A key the way ChartLicense reads it: the Base64 record, "\r\n", the Base64 signature.
		static string MakeKey(LicenseFeatures recordFlags, int serial, int days, bool withSignature)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(0);
			writer.Write((int)recordFlags);
			writer.Write(serial);
			writer.Write(days);
			writer.Flush();
			string key = Convert.ToBase64String(stream.ToArray());
			if (withSignature)
				key += "\r\n" + Convert.ToBase64String(new byte[128]);
			return key;
		}

		static object Decode(string key)
		{
			return Activator.CreateInstance(LicenseType, BindingFlags.Public | BindingFlags.Instance, null,
				new object[] { typeof(Chart), key, false, LicenseFeatures.None }, null);
		}

		static LicenseFeatures Call(object license, string method)
		{
			return (LicenseFeatures)LicenseType.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(license, null);
		}

		[Fact]
		public void NewChart_WithoutLicenceKey_ThrowsLicenseException()
		{
			LicenseException ex = Assert.Throws<LicenseException>(() => new Chart());
			Assert.Equal(typeof(Chart), ex.LicensedType);
			Assert.Contains("Run Time license", ex.Message);
		}

		[Fact]
		public void ChartLicense_SignedRecordThatFailsVerification_TakesNoFieldAndStaysPending()
		{
			LicenseFeatures recordFlags = LicenseFeatures.Registered | LicenseFeatures.Serial | LicenseFeatures.Days;
			object license = Decode(MakeKey(recordFlags, 123, 90, true));

			// The record's flags, serial and days are not taken; the licence stays undecoded.
			LicenseFeatures got = Call(license, "GetFlags");
			Assert.Equal(LicenseFeatures.Initialized, got);
			Assert.Equal(LicenseFeatures.Initialized | LicenseFeatures.Pending, Call(license, "GetRuntimeFlags"));
			Assert.Null(((ILicense)license).Message);
		}

		[Fact]
		public void ChartLicense_RecordWithoutSignature_IsRefusedAsNotVerifiable()
		{
			object license = Decode(MakeKey(LicenseFeatures.Registered, 1, 30, false));

			Assert.Equal(LicenseFeatures.CryptographyDoesNotVerify, Call(license, "GetRuntimeFlags"));
			Assert.Equal(LicenseFeatures.Initialized, Call(license, "GetFlags"));
		}
	}
}
