/*
 * Holds the settings of a notification event whose action is SaveFile: a target file path and a
 * template file path. Save writes a notificationEvent element with a lowercase action attribute
 * and one child element per path. Load reads those children from the node it is given and leaves a
 * path unchanged when its element is absent. Clone builds a new instance with the same values, and
 * CopyFrom overwrites this one from another instance.
 */
using System;
using System.Xml;

namespace NorreTix.DnsUpdaterShared
{
	[Serializable()]
	public class NotificationEventConfigSaveFile : NotificationEventConfigBase
	{
		public NotificationEventConfigSaveFile()
		{
			// The action is fixed here, so a new instance reports SaveFile before any Load or
			// CopyFrom.
			Action = EventAction.SaveFile;
		}

		public string TargetFilePath { get; set; }
		public string TemplateFilePath { get; set; }

		public override void Load( XmlNode rootNode )
		{
			XmlNode node = rootNode.SelectSingleNode( "SaveFileName" );
			if ( node != null )
			{
				TargetFilePath = node.InnerText;
			}

			node = rootNode.SelectSingleNode( "TemplateFile" );
			if ( node != null )
			{
				TemplateFilePath = node.InnerText;
			}
		}

		public override void Save( XmlWriter writer )
		{
			writer.WriteStartElement( "notificationEvent" );
			// Example: EventAction.SaveFile is written as action="savefile".
			writer.WriteAttributeString( "action", this.Action.ToString().ToLowerInvariant() );

			writer.WriteStartElement( "SaveFileName" );
			writer.WriteString( this.TargetFilePath );
			writer.WriteEndElement();

			writer.WriteStartElement( "TemplateFile" );
			writer.WriteString( this.TemplateFilePath );
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		public override object Clone()
		{
			NotificationEventConfigSaveFile newConfig = new NotificationEventConfigSaveFile();
			newConfig.Action = this.Action;

			if ( this.TargetFilePath != null )
			{
				newConfig.TargetFilePath = (string)this.TargetFilePath.Clone();
			}
			else
			{
				newConfig.TargetFilePath = null;
			}

			if ( this.TemplateFilePath != null )
			{
				newConfig.TemplateFilePath = (string)this.TemplateFilePath.Clone();
			}
			else
			{
				newConfig.TemplateFilePath = null;
			}
			return newConfig;
		}

		public override void CopyFrom( NotificationEventConfigBase source )
		{
			// A source of another config type makes this cast throw InvalidCastException, and a
			// null source throws at the next line.
			NotificationEventConfigSaveFile sourceConfig = (NotificationEventConfigSaveFile)source;
			this.Action = sourceConfig.Action;
			TargetFilePath = sourceConfig.TargetFilePath;
			TemplateFilePath = sourceConfig.TemplateFilePath;
		}

	}
}
