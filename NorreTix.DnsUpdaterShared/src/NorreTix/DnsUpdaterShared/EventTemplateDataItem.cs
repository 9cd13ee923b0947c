using System;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// A template variable: DisplayName is the name between the %% marks, TestValue fills the
	/// preview and CurrentValue the real notification.
	/// </summary>
	[Serializable()]
	public class EventTemplateDataItem
	{
		public string DisplayName { get; set; }
		public string TestValue { get; set; }
		public string CurrentValue { get; set; }
	}
}
