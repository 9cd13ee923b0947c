using System;
using System.Security.Cryptography;
using System.Text;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// Encryption of the passwords kept in the settings file. Protect uses this machine's own key, so
	/// the file alone does not give them away. Crypt hashes a key text into the AES key and IV, so
	/// the same key text always decrypts what it encrypted; it reads passwords saved before Protect.
	/// </summary>
	public static class Hasher
	{
		public const string PASSWORD_ENCRYPTED_PREFIX = "enc:";
		public const string PASSWORD_PROTECTED_PREFIX = "dpapi:";
		public const string CRYPT_KEY_RAW = "{6F1D2A4B-8C3E-4B7A-9D15-2E8F0C7A3B61}";

		public enum CryptType
		{
			Encrypt,
			Decrypt
		}

		public static string Crypt( string text, string key, CryptType type )
		{
			using ( Aes aes = Aes.Create() )
			{
				byte[] keyBytes = Encoding.UTF8.GetBytes( key );
				aes.Key = SHA256.Create().ComputeHash( keyBytes );
				aes.IV = MD5.Create().ComputeHash( keyBytes );

				if ( type == CryptType.Encrypt )
				{
					byte[] plain = Encoding.UTF8.GetBytes( text );
					return Convert.ToBase64String( aes.CreateEncryptor().TransformFinalBlock( plain, 0, plain.Length ) );
				}

				byte[] cipher = Convert.FromBase64String( text );
				return Encoding.UTF8.GetString( aes.CreateDecryptor().TransformFinalBlock( cipher, 0, cipher.Length ) );
			}
		}

		public static string Protect( string text )
		{
			byte[] plain = Encoding.UTF8.GetBytes( text );
			return PASSWORD_PROTECTED_PREFIX + Convert.ToBase64String( ProtectedData.Protect( plain, null, DataProtectionScope.LocalMachine ) );
		}

		public static string Unprotect( string text )
		{
			byte[] cipher = Convert.FromBase64String( text.Substring( PASSWORD_PROTECTED_PREFIX.Length ) );
			return Encoding.UTF8.GetString( ProtectedData.Unprotect( cipher, null, DataProtectionScope.LocalMachine ) );
		}
	}
}
