using System;
using System.Security.Cryptography;
using System.IO;
using System.Globalization;

namespace DravoTec.WinForms.Internal
{
	internal sealed class LicenseSigner : IDisposable
	{
		private static bool MessageBoardVisible	= false;
		internal static string KeyContainerName	= "SysaVo_DravoTec";

		private RSACryptoServiceProvider RSAKey;

		// Key management
		//
		private static RSACryptoServiceProvider GenerateNewKey()
		{
			RSACryptoServiceProvider RSA = null;
			CspParameters parms = new CspParameters();
			parms.KeyContainerName = KeyContainerName;
			parms.Flags = CspProviderFlags.UseMachineKeyStore;
			if(MessageBoardVisible)
			{
				try
				{
					RSA = new RSACryptoServiceProvider(parms);
				}
				catch
				{
					try
					{
						RSA = new RSACryptoServiceProvider();
					}
					catch
					{
						return null;
					}
				}
			}
			else
			{
				try
				{
					RSA = new RSACryptoServiceProvider();
				}
				catch
				{
					try
					{
						RSA = new RSACryptoServiceProvider(parms);
					}
					catch
					{
						return null;
					}
				}
			}
			try
			{
				RSA.PersistKeyInCsp = false;
			}
			catch {}
			return RSA;
		}

		private	const	string	keyFileToken	= "__##cfx__";

		private static string LoadKeyFile(string publicKeyFilePath)
		{
			StreamReader sr = File.OpenText(publicKeyFilePath);
			string key = sr.ReadToEnd();
			sr.Close();
			return key;
		}

		private static RSACryptoServiceProvider FromXmlStringRSA(string publicKey)
		{
			RSACryptoServiceProvider rsa = GenerateNewKey();

			try
			{
				rsa.FromXmlString(publicKey);
				return rsa;
			}
			catch
			{
				return null;
			}
		}

		private static RSACryptoServiceProvider PublicKey(string publicKeyFilePath) 
		{
			string key = LoadKeyFile(publicKeyFilePath);
			
			return FromXmlStringRSA(key);
		}

		private static void CreateRSAKeyPair(RSACryptoServiceProvider rsaKey, string publicKeyFilePath, string privateKeyFilePath) 
		{
			// Write out public and private key
			StreamWriter sr = File.CreateText(publicKeyFilePath);
			sr.Write(rsaKey.ToXmlString(false));
			sr.Close();
			sr = File.CreateText(privateKeyFilePath);
			sr.Write(rsaKey.ToXmlString(true));
			sr.Close();
		}

		public void Dispose()
		{
			if(RSAKey != null)
			{
				RSAKey.Clear();
				RSAKey = null;
			}
		}

		/// <summary>
		/// Generate new RSA key pair.
		/// </summary>
		public LicenseSigner()
		{
			RSAKey = GenerateNewKey();
		}

		/// <summary>
		/// Load the public key from an existing file, usually used for verification.
		/// </summary>
		/// <param name="publicKeyFile">The path to the public key file.</param>
		public LicenseSigner(string publicKeyFile)
		{
			RSAKey = PublicKey(publicKeyFile);
		}
		/// <summary>
		/// Load an existing public key from a string, usually used for verification.
		/// </summary>
		/// <param name="publicKeyString">The existing public key string.</param>
		public LicenseSigner(string publicKeyString,int bIsString)
		{
			RSAKey = FromXmlStringRSA(publicKeyString);
		}

		public void ExportKeys(string publicKeyFile, string privateKeyFile)
		{
			CreateRSAKeyPair(RSAKey, publicKeyFile , privateKeyFile);
		}

		/// <summary>
		/// Sign the given data.
		/// </summary>
		/// <param name="data">The data to be signed.</param>
		/// <param name="comment">True if the encoded data is to precede the signature, false otherwise.</param>
		/// <returns>A string containing the signature of the data.</returns>
		public string SignData(byte[] data, bool comment) 
		{
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
			byte[] sign = RSAKey.SignData(data, sha1);
			StringWriter sw = new StringWriter(CultureInfo.CurrentCulture);
			
			string b64;
			b64 = Convert.ToBase64String(sign);
	
			if (comment)
			{		
				sw.Write(Convert.ToBase64String(data));
				sw.Write("\r\n");
			}

			sw.Write(b64);
			sw.Close();
			sha1.Clear();
			return sw.ToString();
		}

		/// <summary>
		/// Sign the given stream.
		/// </summary>
		/// <param name="fs">A stream pointing to the data to be signed.</param>
		/// <param name="comment">True if the encoded data is to precede the signature, false otherwise.</param>
		/// <returns>A string containing the signature of the data.</returns>
		public string SignStream(Stream fs, bool comment) 
		{
			int len = (int)fs.Length;
			byte[] data = new byte[len];

			fs.Position = 0;
			fs.Read(data, 0, len);

			return SignData(data, comment);
		}

		/// <summary>
		/// Verify an application license.
		/// </summary>
		/// <param name="license">A base-64 encode string containing the data of the license to be tested.</param>
		/// <param name="signature">A base-64 encode string containing the applicable signature.</param>
		/// <param name="error">Error information if verification fails.</param>
		/// <returns>True if verification is successful, false otherwise.</returns>
		public bool VerifySignature(string license, string signature, ref LicenseFeatures error)
		{
			byte[] data;
			byte[] sign;
			
			try
			{
				data = Convert.FromBase64String(license);
				sign = Convert.FromBase64String(signature);
			}
			catch
			{
				error = LicenseFeatures.CryptographyStringNotValid;
				return false;
			}

			SHA1CryptoServiceProvider sha1;

			try
			{
				sha1 = new SHA1CryptoServiceProvider();
			}
			catch
			{
				error = LicenseFeatures.CryptographySHA1Null; 
				return false;
			}

			bool verify = false;

			if (RSAKey != null) 
			{
				try 
				{
					byte[] calculated = sha1.ComputeHash(data);

					if (RSAKey.VerifyHash(calculated, null, sign)) 
						verify = true;
					else
						error = LicenseFeatures.CryptographyVerifyHashFalse;
				} 
				catch 
				{
					error = LicenseFeatures.CryptographyVerifyHashThrows;	// may be the signature is corrupted
				}
			} 
			else 
			{
				sha1.Clear();
				return false;
			}

			sha1.Clear();
			return verify;
		}
	}
}
