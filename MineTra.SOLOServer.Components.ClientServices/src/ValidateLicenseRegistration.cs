/*
 * Asks the XML license service whether a license registration is valid and keeps the registered
 * customer's details. The constructor does all the work: it stores the license ID, password,
 * serial number and product ID, and BuildInput sends only these four under a
 * "ValidateRegistration" root. It then calls the service's ValidateRegistration, and ParseOutput
 * copies the reply's result code, customer ID, contact details and product data into fields.
 * Read-only properties expose those fields. If the call fails, the constructor throws, so a
 * constructed object always reflects a parsed reply.
 */
using System;
using System.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
    public class ValidateLicenseRegistration
    {
        #region local variables
        /// <summary>
        /// These four are the request inputs. m_ProductID is special: it is sent in the request and
        /// later overwritten with the reply's value.
        /// </summary>
        int m_LicenseID = 0;
        string m_Password = "";
        string m_SerialNumber = "";
        int m_ProductID = 0;

        /// <summary>
        /// Everything from here down starts empty or 0 and is filled only by ParseOutput from the
        /// service reply.
        /// </summary>
        int m_ResultCode = 0;			
        int m_CustomerID = 0;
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
        string m_EUVatNumber = "";

        /// <summary>
        /// m_ProdOptionID is never sent in the request; it comes only from the reply.
        /// </summary>
        int m_ProdOptionID = 0;
        #endregion	

        /// <summary>
        /// All four arguments must be stored before BuildInput runs, because it builds the request
        /// from the fields.
        /// </summary>
        public ValidateLicenseRegistration(int licenseID, string password, string serialNumber, int productID) 
        {
            m_LicenseID = licenseID;
            m_Password = password;
            m_SerialNumber = serialNumber;
            m_ProductID = productID;

            MineTra.SOLOServer.Components.ClientServices.XmlLicenseServiceIS.XmlLicenseService ws = 
                new MineTra.SOLOServer.Components.ClientServices.XmlLicenseServiceIS.XmlLicenseService();
            XmlDocument input = BuildInput();
            XmlDocument output = new XmlDocument();

            try 
            {
                // The reply is parsed from its OuterXml into a new document, so ParseOutput works
                // on a separate copy.
                output.LoadXml(ws.ValidateRegistration(input).OuterXml);					
            } 
            catch(Exception e) 
            {
                // On failure the service is disposed before the wrapping exception is thrown; the
                // cause is kept as InnerException.
                input = null;
                output = null;
                ws.Dispose();
                throw new Exception("Unhandled exception calling the ValidateLicenseRegistration web service.", e);
            }

            // This runs only after a successful call, so output is never null here.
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
        public string Company 
        {
            get 
            {
                return m_Company;
            }
        }
        public string FirstName 
        {
            get 
            {
                return m_FirstName;
            }
        }
        public string LastName 
        {
            get 
            {
                return m_LastName;
            }
        }
        public string Address1 
        {
            get 
            {
                return m_Address1;
            }
        }
        public string Address2 
        {
            get 
            {
                return m_Address2;
            }
        }
        public string City 
        {
            get 
            {
                return m_City;
            }
        }
        public string StateProvince 
        {
            get 
            {
                return m_StateProvince;
            }
        }
        public string PostalCode 
        {
            get 
            {
                return m_PostalCode;
            }
        }
        public string Country 
        {
            get 
            {
                return m_Country;
            }
        }
        public string Phone 
        {
            get 
            {
                return m_Phone;
            }
        }
        public string Fax 
        {
            get 
            {
                return m_Fax;
            }
        }
        public string Email 
        {
            get 
            {
                return m_Email;
            }
        }
        public string Notes 
        {
            get 
            {
                return m_Notes;
            }
        }
        public string EUVatNumber
        {
            get
            {
                return m_EUVatNumber;
            }
        }
        /// <summary>
        /// After construction this returns what ParseOutput read from the reply's ProductID
        /// element, not the productID argument.
        /// </summary>
        public int ProductID 
        {
            get
            {
                return m_ProductID;
            }
        }
        public int ProdOptionID
        {
            get
            {
                return m_ProdOptionID;
            }
        }
        #endregion

        #region Private XML methods
        /// <summary>
        /// The request carries only these four elements, in this order. The reply supplies all
        /// other data.
        /// </summary>
        private XmlDocument BuildInput()
        {
            XmlDocument output = XMLBuilderMethods.CreateDocument("ValidateRegistration");
            XMLBuilderMethods.AddElement(ref output, "LicenseID", m_LicenseID);
            XMLBuilderMethods.AddElement(ref output, "Password", m_Password);
            XMLBuilderMethods.AddElement(ref output, "SerialNumber", m_SerialNumber);
            XMLBuilderMethods.AddElement(ref output, "ProductID", m_ProductID);

            return output;
        }

        private void ParseOutput(XmlDocument output)
        {
            XmlNode root = output.DocumentElement;

            m_ResultCode = XMLDataMethods.GetXMLInt(root.SelectSingleNode("ResultCode"));
            m_CustomerID = XMLDataMethods.GetXMLInt(root.SelectSingleNode("CustomerID"));
            // The reply's element name differs from the property here: "CompanyName" fills
            // Company.
            m_Company = XMLDataMethods.GetXMLString(root.SelectSingleNode("CompanyName"));
            m_FirstName = XMLDataMethods.GetXMLString(root.SelectSingleNode("FirstName"));
            m_LastName = XMLDataMethods.GetXMLString(root.SelectSingleNode("LastName"));
            m_Address1 = XMLDataMethods.GetXMLString(root.SelectSingleNode("Address1"));
            m_Address2 = XMLDataMethods.GetXMLString(root.SelectSingleNode("Address2"));
            m_City = XMLDataMethods.GetXMLString(root.SelectSingleNode("City"));
            m_StateProvince = XMLDataMethods.GetXMLString(root.SelectSingleNode("StateProvince"));
            m_PostalCode = XMLDataMethods.GetXMLString(root.SelectSingleNode("PostalCode"));
            m_Country = XMLDataMethods.GetXMLString(root.SelectSingleNode("Country"));
            m_Phone = XMLDataMethods.GetXMLString(root.SelectSingleNode("Phone"));
            m_Fax = XMLDataMethods.GetXMLString(root.SelectSingleNode("Fax"));
            m_Email = XMLDataMethods.GetXMLString(root.SelectSingleNode("Email"));
            m_Notes = XMLDataMethods.GetXMLString(root.SelectSingleNode("Notes"));
            // The long element name "EuropeanUnionVATNumber" maps to the EUVatNumber property.
            m_EUVatNumber = XMLDataMethods.GetXMLString(root.SelectSingleNode("EuropeanUnionVATNumber"));
            // This replaces the product ID given to the constructor, so ProductID reports the
            // reply's value.
            m_ProductID = XMLDataMethods.GetXMLInt(root.SelectSingleNode("ProductID"));
            m_ProdOptionID = XMLDataMethods.GetXMLInt(root.SelectSingleNode("ProdOptionID"));
        }
        #endregion		
    }
}
