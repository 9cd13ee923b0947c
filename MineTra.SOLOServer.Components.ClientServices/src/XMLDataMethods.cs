using System;
using System.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
	/// <summary>
	/// Reads a reply field's text. A null node (missing element) gives a null string, which the
	/// Convert calls turn into 0, as Convert.ToDateTime turns it into DateTime.MinValue.
	/// </summary>
	internal class XMLDataMethods
	{
		public static string GetXMLString(XmlNode node)
		{
			if (node == null)
				return null;
			return node.InnerText;
		}

		public static int GetXMLInt(XmlNode node)
		{
			return Convert.ToInt32(GetXMLString(node));
		}

		public static long GetXMLLong(XmlNode node)
		{
			return Convert.ToInt64(GetXMLString(node));
		}
	}
}
