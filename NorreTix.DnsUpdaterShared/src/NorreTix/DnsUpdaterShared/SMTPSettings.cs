using System;
using System.Xml;

namespace NorreTix.DnsUpdaterShared
{
	[Serializable()]
	public class SMTPSettings
	{
		/// <summary>
		/// Defaults apply when the settings file lacks the matching elements, because LoadSettings
		/// only overwrites what it finds.
		/// </summary>
		public SMTPSettings()
		{
			this.Port = 25;
			this.FromAddress = DnsUpdaterShared.NAME;
		}

		public string Server { get; set; }
		public int Port { get; set; }

		public string FromAddress { get; set; }

		public bool UseCredentials { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public bool UseSSL { get; set; }

		public void SaveSettings( XmlWriter writer )
		{
			writer.WriteElementString( "SMTPServer", this.Server );
			writer.WriteElementString( "SMTPPort", this.Port.ToString() );
			writer.WriteElementString( "SMTPFromAddress", this.FromAddress );
			writer.WriteElementString( "SMTPUseCredentials", this.UseCredentials.ToString().ToLower() );
			writer.WriteElementString( "SMTPUsername", this.Username );

			// A non-empty password is protected and prefixed so LoadSettings can tell protected
			// values from plain ones; null or empty is written as is.
			string pass = this.Password;
			if ( !string.IsNullOrEmpty( pass ) )
			{
				pass = Hasher.Protect( pass );
			}
			writer.WriteElementString( "SMTPPassword", pass );
			writer.WriteElementString( "SMTPUseSSL", this.UseSSL.ToString().ToLower() );
		}

		/// <summary>
		/// The key of passwords saved before Hasher.Protect: a fixed GUID in its "N" form (32 hex
		/// digits, no dashes), the same on every run and machine.
		/// </summary>
		private string GetCryptKey()
		{
			return new Guid( Hasher.CRYPT_KEY_RAW ).ToString( "N" );
		}


		public void LoadSettings( XmlNode settingsNode )
		{
			XmlNode node;

			node = settingsNode.SelectSingleNode( "SMTPServer" );
			if ( node != null ) { this.Server = node.InnerText; }

			node = settingsNode.SelectSingleNode( "SMTPPort" );
			// XmlConvert throws FormatException on a non-numeric port, and on a boolean other than
			// true, false, 1 or 0 below.
			if ( node != null ) { this.Port = XmlConvert.ToInt32( node.InnerText ); }

			node = settingsNode.SelectSingleNode( "SMTPFromAddress" );
			if ( node != null ) { this.FromAddress = node.InnerText; }

			node = settingsNode.SelectSingleNode( "SMTPUseCredentials" );
			if ( node != null ) { this.UseCredentials = XmlConvert.ToBoolean( node.InnerText ); }

			node = settingsNode.SelectSingleNode( "SMTPUsername" );
			if ( node != null ) { this.Username = node.InnerText; }

			node = settingsNode.SelectSingleNode( "SMTPPassword" );
			if ( node != null )
			{
				string value = node.InnerText;
				if ( !string.IsNullOrEmpty( value ) )
				{
					string prefix = Hasher.PASSWORD_ENCRYPTED_PREFIX;
					// Values without a prefix are taken as plain text, so a hand-edited password
					// still loads.
					if ( value.StartsWith( Hasher.PASSWORD_PROTECTED_PREFIX ) )
					{
						value = Hasher.Unprotect( value );
					}
					else if ( value.StartsWith( prefix ) )
					{
						value = value.Substring( prefix.Length );
						// A bare prefix with nothing after it yields an empty password instead of
						// calling Decrypt.
						if ( !string.IsNullOrEmpty( value ) && value.Length > 0 )
						{
							value = Hasher.Crypt( value, GetCryptKey(), Hasher.CryptType.Decrypt );
						}
					}
				}

				this.Password = value;
			}

			node = settingsNode.SelectSingleNode( "SMTPUseSSL" );
			if ( node != null ) { this.UseSSL = XmlConvert.ToBoolean( node.InnerText ); }
		}
	}
}
