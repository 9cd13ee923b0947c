using System;
using System.Xml;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// The settings of one action of a notification event; each action saves itself as a
	/// notificationEvent element whose action attribute names it.
	/// </summary>
	[Serializable()]
	public abstract class NotificationEventConfigBase
	{
		public EventAction Action { get; set; }

		public abstract void Load( XmlNode rootNode );
		public abstract void Save( XmlWriter writer );
		public abstract object Clone();
		public abstract void CopyFrom( NotificationEventConfigBase source );
	}
}
