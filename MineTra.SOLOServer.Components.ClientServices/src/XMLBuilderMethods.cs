using System;
using System.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
	/// <summary>
	/// Builds request documents: a root element named after the request, with one child element
	/// per field, in the order added.
	/// </summary>
	internal class XMLBuilderMethods
	{
		public static XmlDocument CreateDocument(string rootName)
		{
			XmlDocument objDocument = new XmlDocument();
			objDocument.AppendChild(objDocument.CreateElement(rootName));
			return objDocument;
		}

		public static void AddElement(ref XmlDocument document, string name, string value)
		{
			XmlElement objElement = document.CreateElement(name);
			objElement.InnerText = value;
			document.DocumentElement.AppendChild(objElement);
		}

		public static void AddElement(ref XmlDocument document, string name, int value)
		{
			AddElement(ref document, name, XmlConvert.ToString(value));
		}

		public static void AddElement(ref XmlDocument document, string name, bool value)
		{
			AddElement(ref document, name, XmlConvert.ToString(value));
		}
	}
}
