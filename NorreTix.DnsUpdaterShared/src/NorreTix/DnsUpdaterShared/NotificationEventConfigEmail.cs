/*
 * Keeps the mail settings of one notification event and moves them between the settings XML,
 * clones and other instances. Save always writes all four elements, Load reads back only those
 * present, and CopyFrom copies every field from another email config.
 */
using System;
using System.Xml;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// Notification that mails the filled template; missing elements on Load keep the current
	/// values.
	/// </summary>
	[Serializable()]
	public class NotificationEventConfigEmail : NotificationEventConfigBase
	{
		public NotificationEventConfigEmail()
		{
			Action = EventAction.SendEmail;
		}

		public string TemplateFilePath { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string Subject { get; set; }

		public override void Load( XmlNode rootNode )
		{
			// Elements are looked up by name, so their order in the file doesn't matter. An
			// element that is present but empty sets an empty string.
			XmlNode node = rootNode.SelectSingleNode( "To" );
			if ( node != null ) { To = node.InnerText; }

			node = rootNode.SelectSingleNode( "CC" );
			if ( node != null ) { CC = node.InnerText; }

			node = rootNode.SelectSingleNode( "Subject" );
			if ( node != null ) { Subject = node.InnerText; }

			node = rootNode.SelectSingleNode( "TemplateFile" );
			if ( node != null ) { TemplateFilePath = node.InnerText; }
		}

		public override void Save( XmlWriter writer )
		{
			writer.WriteStartElement( "notificationEvent" );
			// The action name is lowercased, so SendEmail becomes sendemail.
			// NotificationEvent.Load parses it without regard to case.
			writer.WriteAttributeString( "action", this.Action.ToString().ToLowerInvariant() );
			writer.WriteElementString( "To", this.To );
			writer.WriteElementString( "CC", this.CC );
			writer.WriteElementString( "Subject", this.Subject );
			writer.WriteElementString( "TemplateFile", this.TemplateFilePath );
			writer.WriteEndElement();
		}

		public override object Clone()
		{
			// A shallow copy; the fields are strings and an enum, so the copy shares nothing that
			// can change.
			return this.MemberwiseClone();
		}

		public override void CopyFrom( NotificationEventConfigBase source )
		{
			// The cast throws InvalidCastException if source is another config type.
			NotificationEventConfigEmail sourceConfig = (NotificationEventConfigEmail)source;
			this.Action = sourceConfig.Action;
			TemplateFilePath = sourceConfig.TemplateFilePath;
			To = sourceConfig.To;
			CC = sourceConfig.CC;
			Subject = sourceConfig.Subject;
		}
	}
}
