using System;
using System.Collections.Generic;
using System.Xml;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// What to do when an event of one LoggingType happens: which actions run, how often, and the
	/// settings of each action. Every action has its config, whether it is switched on or not.
	/// </summary>
	[Serializable()]
	public class NotificationEvent
	{
		public NotificationEvent()
			: this( LoggingType.None )
		{
		}

		public NotificationEvent( LoggingType type )
		{
			Event = type;
			Actions = EventAction.None;
			Frequency = EventNotificationProcessFrequency.Immediately;
			LastProcessedTime = DateTime.MinValue;
			NotificationEventConfigs = new Dictionary<EventAction, NotificationEventConfigBase>();
			NotificationEventConfigs.Add( EventAction.SendEmail, new NotificationEventConfigEmail() );
			NotificationEventConfigs.Add( EventAction.UploadFTP, new NotificationEventConfigFTP() );
			NotificationEventConfigs.Add( EventAction.SaveFile, new NotificationEventConfigSaveFile() );
		}

		public LoggingType Event { get; set; }
		public EventAction Actions { get; set; }
		public EventNotificationProcessFrequency Frequency { get; set; }
		public DateTime LastProcessedTime { get; set; }
		public Dictionary<EventAction, NotificationEventConfigBase> NotificationEventConfigs { get; private set; }

		/// <summary>
		/// Reads a Settings/NotificationEvents/NotificationEvent element as Save writes it.
		/// </summary>
		public void Load( XmlNode rootNode )
		{
			Event = (LoggingType)Enum.Parse( typeof( LoggingType ), rootNode.Attributes["event"].Value, true );
			Actions = (EventAction)Enum.Parse( typeof( EventAction ), rootNode.Attributes["actions"].Value, true );
			Frequency = (EventNotificationProcessFrequency)Enum.Parse( typeof( EventNotificationProcessFrequency ), rootNode.Attributes["frequency"].Value, true );

			foreach ( XmlNode configNode in rootNode.SelectNodes( "notificationEvent" ) )
			{
				EventAction action = (EventAction)Enum.Parse( typeof( EventAction ), configNode.Attributes["action"].Value, true );
				NotificationEventConfigs[action].Load( configNode );
			}
		}

		public void Save( XmlWriter writer )
		{
			writer.WriteStartElement( "NotificationEvent" );
			writer.WriteAttributeString( "event", Event.ToString() );
			writer.WriteAttributeString( "actions", Actions.ToString() );
			writer.WriteAttributeString( "frequency", Frequency.ToString() );
			foreach ( NotificationEventConfigBase config in NotificationEventConfigs.Values )
			{
				config.Save( writer );
			}
			writer.WriteEndElement();
		}

		public object Clone()
		{
			NotificationEvent newEvent = new NotificationEvent( Event );
			newEvent.CopyFrom( this );
			return newEvent;
		}

		/// <summary>
		/// Copies the settings of source into this event; the configs stay this event's own
		/// objects.
		/// </summary>
		public void CopyFrom( NotificationEvent source )
		{
			Event = source.Event;
			Actions = source.Actions;
			Frequency = source.Frequency;
			LastProcessedTime = source.LastProcessedTime;
			foreach ( KeyValuePair<EventAction, NotificationEventConfigBase> pair in source.NotificationEventConfigs )
			{
				NotificationEventConfigs[pair.Key].CopyFrom( pair.Value );
			}
		}
	}
}
