/*
 * Sends a license holder's updated registration to the XML license service and keeps the answer.
 * The constructor does all the work: it copies its arguments into fields, BuildInput turns those
 * fields into a request document, the service's UpdateRegistration call returns a reply, and
 * ParseOutput reads the result code and customer ID from it. The fields must be set before
 * BuildInput runs, because it reads nothing else. Once construction returns, the object holds a
 * finished result that the two read-only properties expose. If the call fails, the constructor
 * throws and no object exists.
 */
using System;
using System.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
    public class UpdateLicenseRegistration
    {
        #region local variables
        int m_LicenseID = 0;
        int m_ProductID = 0;
        string m_Password = "";
        string m_SerialNumber = "";
        string m_Company = "";
        string m_FirstName = "";
        string m_LastName = "";
        string m_Address1 = "";
        string m_Address2 = "";
        string m_City = "";
        string m_StateProvince = "";
        string m_PostalCode = "";
        string m_Country = "";
        string m_Phone = "";
        string m_Fax = "";
        string m_Email = "";
        string m_Notes = "";			
        string m_NewPassword = "";

        /// <summary>
        /// These are written only by ParseOutput, so they keep 0 until a reply has been read.
        /// </summary>
        int m_ResultCode = 0;
        int m_CustomerID = 0;
        #endregion	
        
        public UpdateLicenseRegistration(int licenseID, string password, 
            string serialNumber, int productID, string company, 
            string firstName, string lastName, string address1, 
            string address2, string city, string stateProvince, 
            string postalCode, string country, string phone, 
            string fax, string email, string notes, 
            string newPassword) 
        {
            //Set local variables
            m_LicenseID = licenseID;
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
            m_Email =email;
            m_Notes = notes;			
            m_NewPassword = newPassword;

            // Every path out of the constructor disposes this service instance: the failure path
            // before it rethrows, the success path after parsing.
            MineTra.SOLOServer.Components.ClientServices.XmlLicenseServiceIS.XmlLicenseService ws = 
                new MineTra.SOLOServer.Components.ClientServices.XmlLicenseServiceIS.XmlLicenseService();
            XmlDocument input = BuildInput();
            XmlDocument output = new XmlDocument();

            try 
            {
                // LoadXml parses the reply's OuterXml into a new document, so ParseOutput reads a
                // separate copy rather than the node the service returned.
                output.LoadXml(ws.UpdateRegistration(input).OuterXml);					
            } 
            catch(Exception e) 
            {
                // The original exception travels as InnerException, so callers can still see what
                // the service call reported.
                input = null;
                output = null;
                ws.Dispose();
                throw new Exception("Unhandled exception calling the UpdateLicenseRegistration web service.", e);
            }

            // This is reached only when the call succeeded, so output always holds a loaded reply
            // here.
            ParseOutput(output);

            input = null;
            output = null;
            ws.Dispose();

        }

        #region Property accessors
        public int ResultCode 
        {
            get 
            {
                return m_ResultCode;
            }
        }

        public int CustomerID 
        {
            get 
            {
                return m_CustomerID;
            }
        }
        #endregion
	
        #region Private XML methods
        /// <summary>
        /// Builds a document rooted at "Register" with one child per field, in this order. The two
        /// IDs are passed as ints and the rest as strings. The service receives exactly these
        /// element names, so renaming one changes the request.
        /// </summary>
        private XmlDocument BuildInput()
        {
            XmlDocument output = XMLBuilderMethods.CreateDocument("Register");
            XMLBuilderMethods.AddElement(ref output, "LicenseID", m_LicenseID);
            XMLBuilderMethods.AddElement(ref output, "Password", m_Password);
            XMLBuilderMethods.AddElement(ref output, "SerialNumber", m_SerialNumber);
            XMLBuilderMethods.AddElement(ref output, "ProductID", m_ProductID);
            XMLBuilderMethods.AddElement(ref output, "Company", m_Company);
            XMLBuilderMethods.AddElement(ref output, "FirstName", m_FirstName);
            XMLBuilderMethods.AddElement(ref output, "LastName", m_LastName);
            XMLBuilderMethods.AddElement(ref output, "Address1", m_Address1);
            XMLBuilderMethods.AddElement(ref output, "Address2", m_Address2);
            XMLBuilderMethods.AddElement(ref output, "City", m_City);
            XMLBuilderMethods.AddElement(ref output, "StateProvince", m_StateProvince);
            XMLBuilderMethods.AddElement(ref output, "PostalCode", m_PostalCode);
            XMLBuilderMethods.AddElement(ref output, "Country", m_Country);
            XMLBuilderMethods.AddElement(ref output, "Phone", m_Phone);
            XMLBuilderMethods.AddElement(ref output, "Fax", m_Fax);
            XMLBuilderMethods.AddElement(ref output, "Email", m_Email);
            XMLBuilderMethods.AddElement(ref output, "Notes", m_Notes);			
            XMLBuilderMethods.AddElement(ref output, "NewPassword", m_NewPassword);

            return output;
        }

        /// <summary>
        /// The reply's children are looked up by name, relative to its root element. These names
        /// must match the reply for the two values to be read.
        /// </summary>
        private void ParseOutput(XmlDocument output)
        {
            XmlNode root = output.DocumentElement;

            m_ResultCode = XMLDataMethods.GetXMLInt(root.SelectSingleNode("ResultCode"));
            m_CustomerID = XMLDataMethods.GetXMLInt(root.SelectSingleNode("CustomerID"));

        }
        #endregion	
    }
}
