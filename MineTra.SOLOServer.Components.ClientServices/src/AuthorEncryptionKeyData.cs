using System;

namespace MineTra.SOLOServer.Components.ClientServices
{
	internal class AuthorEncryptionKeyData
	{
		private string     m_encryptionKeyId;
		private RsaHelper  m_clientKey;
		private RsaHelper  m_serverKey;

		/// <summary>
		/// Object holder for an AuthorEncryptionKey but converts it to RsaHelper instances.
		/// </summary>
		/// <param name="authorEncryptionKey"></param>
		public AuthorEncryptionKeyData(AuthorEncryptionKey authorEncryptionKey)
		{
			// copy the ID
			m_encryptionKeyId = authorEncryptionKey.EnryptionKeyID;

			// convert the base64 strings out into RSA helpers
			m_clientKey = new RsaHelper();
			// Parsing happens at construction, so an error from SetKeysFromCspBlob comes out of
			// this constructor, and the server key is left unparsed if the client key fails.
			m_clientKey.SetKeysFromCspBlob(authorEncryptionKey.ClientKey);

			m_serverKey = new RsaHelper();
			m_serverKey.SetKeysFromCspBlob(authorEncryptionKey.ServerKey);
		}

		public string EnryptionKeyID {get {return m_encryptionKeyId;}}
		public RsaHelper ClientKey {get {return m_clientKey;}}
		public RsaHelper ServerKey {get {return m_serverKey;}}
	}
}
