/*
 * Holds one template's text, read whole by Open. It fills %%Name%% variables with each item's
 * current value or its test value, and both getters share FillVariables.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NorreTix.DnsUpdaterShared
{
	/// <summary>
	/// A notification template: text with %%Name%% variables, read from FilePath.
	/// </summary>
	[Serializable()]
	public class EventTemplateFile
	{
		public string FilePath { get; set; }
		public string Text { get; set; }
		public bool IsDirty { get; set; }

		public void Open( string filePath )
		{
			FilePath = filePath;
			Text = File.ReadAllText( filePath );
			IsDirty = false;
		}

		public string GetProcessedText( List<EventTemplateDataItem> items )
		{
			return FillVariables( items, false );
		}

		public string GetPreviewText( List<EventTemplateDataItem> items )
		{
			return FillVariables( items, true );
		}

		private string FillVariables( List<EventTemplateDataItem> items, bool useTestValues )
		{
			string result = Text ?? string.Empty;
			foreach ( EventTemplateDataItem item in items )
			{
				string value = useTestValues ? item.TestValue : item.CurrentValue;
				result = result.Replace( string.Format( "%%{0}%%", item.DisplayName ), value ?? string.Empty );
			}
			return result;
		}
	}
}
