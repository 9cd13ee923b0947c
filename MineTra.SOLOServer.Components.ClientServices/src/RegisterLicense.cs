using System;
using System.Xml;
using System.Security.Cryptography;

namespace MineTra.SOLOServer.Components.ClientServices
{
	/// <summary>
	/// One instance sends a single Register request in its constructor; of the reply only
	/// ResultCode and CustomerID are kept.
	/// </summary>
	public class RegisterLicense
	{
		private int m_ResultCode = 0;
		private int m_CustomerID = 0;
		private int m_LicenseID;
		private int m_ProductID;
		private string m_Password = "";
		private string m_SerialNumber = "";
		private string m_Company = "";
		private string m_FirstName = "";
		private string m_LastName = "";
		private string m_Address1 = "";
		private string m_Address2 = "";
		private string m_City = "";
		private string m_StateProvince = "";
		private string m_PostalCode = "";
		private string m_Country = "";
		private string m_Phone = "";
		private string m_Fax = "";
		private string m_Email = "";
		private string m_Notes = "";
		private string m_NewPassword = "";

		/// <summary>
		/// Registers customer information for a particular LicenseID.
		/// </summary>
		/// <remarks>
		/// If there is an error with the registration, ResultCode will be set accordingly.
		/// Possible ResultCodes are:
		/// 
		/// 0 = Registration was successful
		/// -3 = A general system error has occurred, please contact GarraVan.
		/// -4 = ProductID is not valid.
		/// 3 = General Network Error.
		/// 7 = License ID/Password Combination Does Not Exist.
		/// 29 = License registration failed
		/// -2000 = Unhandled Exception.
		/// </remarks>
		public RegisterLicense(int licenseID, string password, string serialNumber, int productID, string company, string firstName, string lastName, string address1, string address2, string city, string stateProvince, string postalCode, string country, string phone, string fax, string email, string notes, string newPassword)
		{
			//Copy the passed arguments
			m_LicenseID = licenseID;
			// Every argument is sent as given; none is checked here or exposed afterwards.
			m_Password = password;
			m_SerialNumber = serialNumber;
			m_ProductID = productID;
			m_Company = company;
			m_FirstName = firstName;
			m_LastName = lastName;
			m_Address1 = address1;
			m_Address2 = address2;
			m_City = city;
			m_StateProvince = stateProvince;
			m_PostalCode = postalCode;
			m_Country = country;
			m_Phone = phone;
			m_Fax = fax;
			m_Email = email;
			m_Notes = notes;
			// NewPassword goes in the same request as the current Password.
			m_NewPassword = newPassword;

			//Instantiate the web service
			XmlLicenseServiceIS.XmlLicenseService objService=new XmlLicenseServiceIS.XmlLicenseService();
			//Create the request xml packet
			XmlDocument objInput = BuildInput();
			XmlDocument objOutput = new XmlDocument();

			try 
			{
				// A failed call surfaces as an exception, not as ResultCode 3 or -2000; ResultCode
				// is set only from the reply.
				objOutput.LoadXml(objService.Register(objInput).OuterXml);
			}
			catch (Exception Exc) 
			{
				//Destroy the objects
				objInput = null;
				objOutput = null;
				// Disposed before rethrowing; the original error stays as InnerException.
				objService.Dispose();

				throw new Exception ("Unhandled exception calling the RegisterLicense web service.", Exc);
			}
						
			//Parse the output document
			ParseOutput(objOutput);

			//Destroy the objects
			objInput = null;
			objOutput = null;
			objService.Dispose();
		}

		public int ResultCode {get {return m_ResultCode;}}
		public int CustomerID {get {return m_CustomerID;}}

		/// <summary>
		/// Builds 18 elements under a Register root, in the order of the layout below; BuildInput
		/// reads the fields, so the constructor must assign them first.
		/// </summary>
		private	XmlDocument BuildInput() 
		{
			//<input>
			//	<Register>
			//		<LicenseID></LicenseID>
			//		<Password></Password>
			//		<SerialNumber></SerialNumber>
			//		<ProductID></ProductID>
			//		<Company></Company>
			//		<FirstName></FirstName>
			//		<LastName></LastName>
			//		<Address1></Address1>
			//		<Address2></Address2>
			//		<City></City>
			//		<StateProvince></StateProvince>
			//		<PostalCode></PostalCode>
			//		<Country></Country>
			//		<Phone></Phone>
			//		<Fax></Fax>
			//		<Email></Email>
			//		<Notes></Notes>
			//		<NewPassword></NewPassword>
			//	</Register>
			//</input>
			XmlDocument objInput = XMLBuilderMethods.CreateDocument ("Register");

			//Load the form data and create the XML fields...
			XMLBuilderMethods.AddElement (ref objInput, "LicenseID", m_LicenseID);
			XMLBuilderMethods.AddElement (ref objInput, "Password", m_Password);
			XMLBuilderMethods.AddElement (ref objInput, "SerialNumber", m_SerialNumber);
			XMLBuilderMethods.AddElement (ref objInput, "ProductID", m_ProductID);
			XMLBuilderMethods.AddElement (ref objInput, "Company", m_Company);
			XMLBuilderMethods.AddElement (ref objInput, "FirstName", m_FirstName);
			XMLBuilderMethods.AddElement (ref objInput, "LastName", m_LastName);
			XMLBuilderMethods.AddElement (ref objInput, "Address1", m_Address1);
			XMLBuilderMethods.AddElement (ref objInput, "Address2", m_Address2);
			XMLBuilderMethods.AddElement (ref objInput, "City", m_City);
			XMLBuilderMethods.AddElement (ref objInput, "StateProvince", m_StateProvince);
			XMLBuilderMethods.AddElement (ref objInput, "PostalCode", m_PostalCode);
			XMLBuilderMethods.AddElement (ref objInput, "Country", m_Country);
			XMLBuilderMethods.AddElement (ref objInput, "Phone", m_Phone);
			XMLBuilderMethods.AddElement (ref objInput, "Fax", m_Fax);
			XMLBuilderMethods.AddElement (ref objInput, "Email", m_Email);
			XMLBuilderMethods.AddElement (ref objInput, "Notes", m_Notes);
			XMLBuilderMethods.AddElement (ref objInput, "NewPassword", m_NewPassword);
			return objInput;
		}	

		/// <summary>
		/// Fields are read as direct children of the document element; a missing one passes null
		/// from SelectSingleNode to GetXMLInt.
		/// </summary>
		private void ParseOutput (XmlDocument output)
		{
			//<output>
			//	<Register>
			//		<ResultCode></ResultCode>
			//		<CustomerID></CustomerID>
			//	</Register>
			//</output>
			XmlNode objRoot = output.DocumentElement;

			m_ResultCode = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("ResultCode"));
			// CustomerID is read whatever ResultCode holds, so check ResultCode before using it.
			m_CustomerID = XMLDataMethods.GetXMLInt (objRoot.SelectSingleNode("CustomerID"));
		}
	}
}
