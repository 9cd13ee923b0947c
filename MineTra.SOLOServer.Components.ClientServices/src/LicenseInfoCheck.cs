using System;
using System.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
	/// <summary>
	/// One instance performs a single InfoCheck round trip in its constructor; the properties then
	/// report the service's reply, not the arguments.
	/// </summary>
	public class LicenseInfoCheck
	{
		private int m_ResultCode = 0;
		private int m_ProductID = 0;
		private string m_ProductName = "";
		private int m_ProdOptionID = 0;
		private string m_ProdOptionName = "";
		private string m_LatestVersion = "";
		private string m_CurrentVersion = "";
		private int m_TCFixedValue = 0;
		private int m_Quantity = 0;
		private System.DateTime m_EnteredDate = System.DateTime.MinValue;
		private string m_Status = "";
		private int m_ReplacedBy = 0;
		private int m_RemainingActivations = 0;
		private System.DateTime m_DownloadExpiration = System.DateTime.MinValue;
		private string m_LicenseUpdate = "";
		private int m_InvoiceNumber = 0;
		private int m_CustomerID = 0;
		private int m_LicenseID;
		private string m_Password = "";
		private string m_Company = "";
		private string m_FirstName = "";
		private string m_LastName = "";
		private string m_Address1 = "";
		private string m_Address2 = "";
		private string m_City = "";
		private string m_StateProvince = "";
		private string m_PostalCode = "";
		private string m_Country = "";
		private string m_Email = "";
		private string m_Phone = "";
		private string m_Fax = "";

		/// <summary>
		/// Retrieves a LicenseID's information without changing its current state.
		/// </summary>
		/// <remarks>
		/// If there is an error reading the license, ResultCode will be set accordingly.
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
		/// 26 = License Listed In Revoked List.
		/// -2000 = Unhandled Exception.
		/// </remarks>
		public LicenseInfoCheck(int licenseID, string password, int productID)
		{
			// Copy the passed arguments
			m_LicenseID = licenseID;
			// The password only feeds the request and has no property.
			m_Password = password;
			// BuildInput reads these three fields, so they must be set before it is called.
			m_ProductID = productID;

			// Instantiate the web service
			XmlLicenseServiceIS.XmlLicenseService objService=new XmlLicenseServiceIS.XmlLicenseService();

			//Create the request xml packet
			XmlDocument objInput = BuildInput();
			XmlDocument objOutput = new XmlDocument();

			try 
			{
				// OuterXml is reparsed into objOutput, so the result is a separate document from
				// the one the proxy returned.
				objOutput.LoadXml(objService.InfoCheck(objInput).OuterXml);
			}
			catch (Exception Exc) 
			{
				//Destroy the objects
				objInput = null;
				objOutput = null;
				// The proxy is disposed before rethrowing; the original error stays as
				// InnerException.
				objService.Dispose();

				throw new Exception ("Unhandled exception calling the InfoCheck web service.", Exc);
			}
						
			//Parse the output document
			ParseOutput(objOutput);

			//Destroy the objects
			objInput = null;
			objOutput = null;
			objService.Dispose();
		}
		
		public int ResultCode {get {return m_ResultCode;}}
		public int ProductID {get {return m_ProductID;}}
		public string ProductName {get {return m_ProductName;}}
		public int ProdOptionID {get {return m_ProdOptionID;}}
		public string ProdOptionName {get {return m_ProdOptionName;}}
		public string LatestVersion {get {return m_LatestVersion;}}
		public string CurrentVersion {get {return m_CurrentVersion;}}
		public int TCFixedValue {get {return m_TCFixedValue;}}
		public int Quantity {get {return m_Quantity;}}
		public System.DateTime EnteredDate {get {return m_EnteredDate;}}
		public string Status {get {return m_Status;}}
		public int ReplacedBy {get {return m_ReplacedBy;}}
		public int RemainingActivations {get {return m_RemainingActivations;}}
		public System.DateTime DownloadExpiration {get {return m_DownloadExpiration;}}
		public string LicenseUpdate {get {return m_LicenseUpdate;}}
		public int InvoiceNumber {get {return m_InvoiceNumber;}}
		public int CustomerID {get {return m_CustomerID;}}
		public string Company {get {return m_Company;}}
		public string FirstName {get {return m_FirstName;}}
		public string LastName {get {return m_LastName;}}
		public string Address1 {get {return m_Address1;}}
		public string Address2 {get {return m_Address2;}}
		public string City {get {return m_City;}}
		public string StateProvince {get {return m_StateProvince;}}
		public string PostalCode {get {return m_PostalCode;}}
		public string Country {get {return m_Country;}}
		public string Email {get {return m_Email;}}
		public string Phone {get {return m_Phone;}}
		public string Fax {get {return m_Fax;}}

		/// <summary>
		/// Element names are the request's field names, so renaming one changes the request sent.
		/// </summary>
		private	XmlDocument BuildInput() 
		{
			//<input>
			//	<LicenseInfoCheck>
			//		<LicenseID></LicenseID>
			//		<Password></Password>
			//		<ProductID></ProductID>
			//	</LicenseInfoCheck>
			//</input>
			XmlDocument objInput = XMLBuilderMethods.CreateDocument ("LicenseInfoCheck");

			//Load the form data and create the XML fields...
			XMLBuilderMethods.AddElement (ref objInput, "LicenseID", m_LicenseID);
			XMLBuilderMethods.AddElement (ref objInput, "Password", m_Password);
			XMLBuilderMethods.AddElement (ref objInput, "ProductID", m_ProductID);

			return objInput;
		}	
		
		/// <summary>
		/// Each field is looked up as a direct child of the document element; a missing element
		/// makes SelectSingleNode return null, and that null is passed to the GetXML helpers.
		/// </summary>
		private void ParseOutput (XmlDocument output) 
		{
			//<output>
			//	<LicenseInfoCheck>
			//		<ResultCode></ResultCode>
			//		<Status></Status>
			//		<ReplacedBy></ReplacedBy>
			//		<RemainingActivations>10</RemainingActivations>
			//		<EnteredDate></EnteredDate>
			//		<DownloadExpiration></DownloadExpiration>
			//		<LicenseUpdate></LicenseUpdate>
			//		<ProductID></ProductID>
			//		<ProductName></ProductName>
			//		<ProdOptionID></ProdOptionID>
			//		<OptionName></OptionName>
			//		<LatestVersion></LatestVersion>
			//		<CurrentVersion></CurrentVersion>
			//		<TCFixedValue></TCFixedValue>
			//		<Quantity></Quantity>
			//		<InvoiceNo></InvoiceNo>
			//		<CustomerID></CustomerID>
			//		<Company></Company>
			//		<FirstName></FirstName>
			//		<LastName></LastName>
			//		<Address1></Address1>
			//		<Address2></Address2>
			//		<City></City>
			//		<StateProvince></StateProvince>
			//		<PostalCode></PostalCode>
			//		<Country></Country>
			//		<Email></Email>
			//		<Phone></Phone>
			//		<Fax></Fax>
			//	</LicenseInfoCheck>
			//</output>
			XmlNode objRoot = output.DocumentElement;

			// Field order does not matter here, but an exception from any line leaves the later
			// fields at their initial values.
			m_ResultCode = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ResultCode"));
			m_Status = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Status"));
			m_ReplacedBy = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ReplacedBy"));
			m_RemainingActivations = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("RemainingActivations"));
			// Convert.ToDateTime parses with the current culture, so day and month order can
			// differ between machines; a null string gives DateTime.MinValue, while an empty or
			// malformed one throws FormatException.
			m_EnteredDate = System.Convert.ToDateTime (XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("EnteredDate")));
			m_DownloadExpiration = System.Convert.ToDateTime (XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("DownloadExpiration")));
			m_LicenseUpdate = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("LicenseUpdate"));
			// This replaces the productID passed to the constructor with the value the service
			// returns.
			m_ProductID = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ProductID"));
			m_ProductName = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("ProductName"));
			m_ProdOptionID = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ProdOptionID"));
			// The reply's OptionName element feeds ProdOptionName.
			m_ProdOptionName = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("OptionName"));
			m_LatestVersion = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("LatestVersion"));
			m_CurrentVersion = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("CurrentVersion"));
			m_TCFixedValue = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("TCFixedValue"));
			m_Quantity = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("Quantity"));
			// The reply's InvoiceNo element feeds InvoiceNumber.
			m_InvoiceNumber = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("InvoiceNo"));
			m_CustomerID = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("CustomerID"));
			m_Company = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Company"));
			m_FirstName = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("FirstName"));
			m_LastName = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("LastName"));
			m_Address1 = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Address1"));
			m_Address2 = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Address2"));
			m_City = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("City"));
			m_StateProvince = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("StateProvince"));
			m_PostalCode = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("PostalCode"));
			m_Country = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Country"));
			m_Email = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Email"));
			m_Phone = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Phone"));
			m_Fax = XMLDataMethods.GetXMLString (objRoot.SelectSingleNode("Fax"));
		}
	}
}
