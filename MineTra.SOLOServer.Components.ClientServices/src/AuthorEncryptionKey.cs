/*
 * Holds an encryption key ID with its client and server key strings, set once by the constructor
 * and only readable afterwards; AuthorEncryptionKeyData takes an instance and loads both key
 * strings into RsaHelper objects through SetKeysFromCspBlob.
 */
using System;

namespace MineTra.SOLOServer.Components.ClientServices
{
	public class AuthorEncryptionKey
	{
		private string  m_encryptionKeyId;
		private string  m_clientKey;
		private string  m_serverKey;

		/// <summary>
		/// Object holder for a representation of the RSA KEY information.
		/// </summary>
        public AuthorEncryptionKey(string encryptionKeyId, string clientKey, string serverKey)
		{
			m_encryptionKeyId = encryptionKeyId;
			m_clientKey       = clientKey;
			m_serverKey       = serverKey;
		}

		/// <summary>
		/// AuthorEncryptionKeyData reads this property under this exact name, so renaming it means
		/// changing that caller too.
		/// </summary>
		public string EnryptionKeyID
		{
			get {return m_encryptionKeyId;}
		}

		public string ClientKey
		{
			get {return m_clientKey;}
		}

		public string ServerKey
		{
			get {return m_serverKey;}
		}
	}
}
