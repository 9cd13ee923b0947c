using System;
using System.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
	/// <summary>
	/// One instance performs a single UpdateCheck round trip in its constructor and exposes the
	/// reply through read-only properties.
	/// </summary>
	public class LicenseUpdateCheck
	{
		private int m_ResultCode = 0;
		private string m_Status = "";
		private int m_ReplacedBy = 0;
		private string m_LicenseUpdate = "";
		private string m_VersionString = "";
		private long m_VersionLong = 0;
		private string m_ActionToTake = "";
		private string m_URLInfo = "";
		private string m_URLFile = "";
		private string m_LatestFreeVersion = "";
		private System.DateTime m_ReleaseDate = System.DateTime.MinValue;
		private string m_ShortMessage = "";
		private int m_LicenseID;
		private int m_ProductID;
		private string m_Password = "";
		private string m_ProductName = "";
		private string m_LanguageCode = "";
		private bool m_VerifyDaysToDL;

		/// <summary>
		/// Checks a license against the activation server to determine if an update is available for the passed license and Version.
		/// </summary>
		/// <remarks>
		/// If there is an error checking the license, ResultCode will be set accordingly.
		/// Possible ResultCodes are:
		/// 
		/// -3 = A general system error has occurred, please contact GarraVan.
		/// -4 = ProductID is not valid.
		/// 0 = The License Is Valid.
		/// 3 = General Network Error.
		/// 7 = License ID/Password Combination Does Not Exist.
		/// 10 = This license is inactive.
		/// 11 = License needs updating.
		/// 12 = A major version update is required.
		/// 22 = License has not yet been registered.
		/// 17 = There are no more licenses available online, please contact GarraVan.
		/// 23 = Date Is Invalid.
		/// 24 = There Are No More Licenses Available Locally.
		/// 26 = License listed in revoked list.
		/// 30 = You have reached the maximun number of activations allowed, upgrade your license.
		/// -2000 = Unhandled Exception.
		/// </remarks>
		public LicenseUpdateCheck(int licenseID, string password, int productID, string productName, string languageCode, bool verifyDaysToDL, string version)
		{
			// Copy the passed arguments
			m_LicenseID = licenseID;
			// Password, product name, language code and the flag only feed the request; none of
			// them has a property.
			m_Password = password;
			m_ProductID = productID;
			m_ProductName = productName;
			m_LanguageCode = languageCode;
			m_VerifyDaysToDL = verifyDaysToDL;
			// This is the caller's version, sent in the request; ParseOutput then overwrites it
			// with the service's VersionString, so the property reports the reply.
			m_VersionString = version;

			// Instantiate the web service
			XmlLicenseServiceIS.XmlLicenseService objService=new XmlLicenseServiceIS.XmlLicenseService();

			//Create the request xml packet
			XmlDocument objInput = BuildInput();
			XmlDocument objOutput = new XmlDocument();

			try 
			{
				objOutput.LoadXml(objService.UpdateCheck(objInput).OuterXml);
			}
			catch (Exception Exc) 
			{
				//Destroy the objects
				objInput = null;
				objOutput = null;
				// Disposed before rethrowing; the original error stays as InnerException.
				objService.Dispose();

				throw new Exception ("Unhandled exception calling the UpdateCheck web service.", Exc);
			}
						
			//Parse the output document
			ParseOutput(objOutput);

			//Destroy the objects
			objInput = null;
			objOutput = null;
			objService.Dispose();
		}

		public int ResultCode {get {return m_ResultCode;}}
		public string Status {get {return m_Status;}}
		public int ReplacedBy {get {return m_ReplacedBy;}}
		public string LicenseUpdate {get {return m_LicenseUpdate;}}
		public string VersionString {get {return m_VersionString;}}
		public long VersionLong {get {return m_VersionLong;}}
		public string ActionToTake {get {return m_ActionToTake;}}
		public string URLInfo {get {return m_URLInfo;}}
		public string URLFile {get {return m_URLFile;}}
		public string LastestFreeVersion {get {return m_LatestFreeVersion;}}
		public System.DateTime ReleaseDate {get {return m_ReleaseDate;}}
		public string ShortMessage {get {return m_ShortMessage;}}

		/// <summary>
		/// The request uses the same LicenseInfoCheck root as the info-check request, adding
		/// ProductName, LanguageCode, VerifyDaysToDL and Version.
		/// </summary>
		private	XmlDocument BuildInput()
		{
			//<input>
			//	<LicenseInfoCheck>
			//		<LicenseID></LicenseID>
			//		<Password></Password>
			//		<ProductID></ProductID>
			//		<ProductName></ProductName>
			//		<LanguageCode></LanguageCode>
			//		<VerifyDaysToDL></VerifyDaysToDL>
			//		<Version></Version>
			//	</LicenseInfoCheck>
			//</input>
			XmlDocument objInput = XMLBuilderMethods.CreateDocument ("LicenseInfoCheck");

			//Load the form data and create the XML fields...
			XMLBuilderMethods.AddElement (ref objInput, "LicenseID", m_LicenseID);
			XMLBuilderMethods.AddElement (ref objInput, "Password", m_Password);
			XMLBuilderMethods.AddElement (ref objInput, "ProductID", m_ProductID);
			XMLBuilderMethods.AddElement (ref objInput, "ProductName", m_ProductName);
			XMLBuilderMethods.AddElement (ref objInput, "LanguageCode", m_LanguageCode);
			// A bool goes in here, unlike the int and string fields; its text form is whatever
			// AddElement writes.
			XMLBuilderMethods.AddElement (ref objInput, "VerifyDaysToDL", m_VerifyDaysToDL);
			XMLBuilderMethods.AddElement (ref objInput, "Version", m_VersionString);

			return objInput;
		}	
		
		/// <summary>
		/// Fields are read as direct children of the document element; a missing one hands null
		/// from SelectSingleNode to the GetXML helpers.
		/// </summary>
		private void ParseOutput (XmlDocument output)
		{
			//<output>
			//	<LicenseInfoCheck>
			//		<ResultCode></ResultCode>
			//		<Status></Status>
			//		<ReplacedBy></ReplacedBy>
			//		<LicenseUpdate></LicenseUpdate>
			//		<VersionString></VersionString>
			//		<VersionLong></VersionLong>
			//		<ActionToTake></ActionToTake>
			//		<URLInfo></URLInfo>
			//		<URLFile></URLFile>
			//		<LatestFreeVersion></LatestFreeVersion>
			//		<ShortMessage></ShortMessage>
			//	</LicenseInfoCheck>
			//</output>
			XmlNode objRoot = output.DocumentElement;

			m_ResultCode = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ResultCode"));
			m_Status = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Status"));
			m_ReplacedBy = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ReplacedBy"));
			m_LicenseUpdate = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("LicenseUpdate"));
			m_VersionString = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("VersionString"));
			// VersionLong is read as a 64-bit value, so it is not limited to the int range of the
			// other numeric fields.
			m_VersionLong = XMLDataMethods.GetXMLLong (objRoot.SelectSingleNode("VersionLong"));
			m_ActionToTake = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("ActionToTake"));
			m_URLInfo = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("URLInfo"));
			m_URLFile = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("URLFile"));
			m_LatestFreeVersion = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("LatestFreeVersion"));
			m_ShortMessage = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("ShortMessage"));
		}
	}
}
