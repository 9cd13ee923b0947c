/*
 * Keeps the FTP upload settings of one notification event and moves them between the settings XML,
 * clones and other instances. Save writes all six elements with the booleans in XML form. Load
 * reads back only the elements present, and CopyFrom copies every field from another FTP config.
 */
using System;
using System.Xml;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// Notification that uploads the filled template by FTP; missing elements on Load keep the
	/// current values.
	/// </summary>
	[Serializable()]
	public class NotificationEventConfigFTP : NotificationEventConfigBase
	{
		public NotificationEventConfigFTP()
		{
			Action = EventAction.UploadFTP;
			// Passive mode starts on and binary transfer off, unless Load or a caller changes
			// them.
			UsePassiveMode = true;
		}

		public string TemplateFilePath { get; set; }
		public string FTPServer { get; set; }
		public bool UseBinaryTransfer { get; set; }
		public bool UsePassiveMode { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }

		public override void Load( XmlNode rootNode )
		{
			XmlNode node = rootNode.SelectSingleNode( "FTPServer" );
			if ( node != null ) { FTPServer = node.InnerText; }

			node = rootNode.SelectSingleNode( "UseBinaryTransfer" );
			// XmlConvert.ToBoolean accepts true, false, 1 and 0, with surrounding whitespace
			// allowed. It throws FormatException on anything else, such as True.
			if ( node != null ) { UseBinaryTransfer = XmlConvert.ToBoolean( node.InnerText ); }

			node = rootNode.SelectSingleNode( "UsePassiveMode" );
			if ( node != null ) { UsePassiveMode = XmlConvert.ToBoolean( node.InnerText ); }

			node = rootNode.SelectSingleNode( "Username" );
			if ( node != null ) { Username = node.InnerText; }

			node = rootNode.SelectSingleNode( "Password" );
			if ( node != null ) { Password = node.InnerText; }

			node = rootNode.SelectSingleNode( "TemplateFile" );
			if ( node != null ) { TemplateFilePath = node.InnerText; }
		}

		public override void Save( XmlWriter writer )
		{
			writer.WriteStartElement( "notificationEvent" );
			writer.WriteAttributeString( "action", this.Action.ToString().ToLowerInvariant() );
			writer.WriteElementString( "FTPServer", this.FTPServer );
			// Booleans are written as true or false, which the ToBoolean calls in Load read back.
			writer.WriteElementString( "UseBinaryTransfer", XmlConvert.ToString( this.UseBinaryTransfer ) );
			writer.WriteElementString( "UsePassiveMode", XmlConvert.ToString( this.UsePassiveMode ) );
			writer.WriteElementString( "Username", this.Username );
			writer.WriteElementString( "Password", this.Password );
			writer.WriteElementString( "TemplateFile", this.TemplateFilePath );
			writer.WriteEndElement();
		}

		public override object Clone()
		{
			// A shallow copy; the fields are strings, bools and an enum, so nothing that can
			// change is shared.
			return this.MemberwiseClone();
		}

		public override void CopyFrom( NotificationEventConfigBase source )
		{
			// The cast throws InvalidCastException for any other config type.
			// NotificationEvent.CopyFrom passes configs stored under the same action key, and its
			// constructor fills each key with the matching type.
			NotificationEventConfigFTP sourceConfig = (NotificationEventConfigFTP)source;
			this.Action = sourceConfig.Action;
			TemplateFilePath = sourceConfig.TemplateFilePath;
			FTPServer = sourceConfig.FTPServer;
			UseBinaryTransfer = sourceConfig.UseBinaryTransfer;
			UsePassiveMode = sourceConfig.UsePassiveMode;
			Username = sourceConfig.Username;
			Password = sourceConfig.Password;
		}
	}
}
