using System;
using System.Security.Cryptography;

namespace MineTra.SOLOServer.Components.ClientServices
{
	/// <summary>
	/// All work happens in the constructor: one remote call per instance, with the reply copied
	/// into read-only properties.
	/// </summary>
	public class ActivateLicense
	{
		private int m_ResultCode = 0;
		private string m_ProductName = "";
		private int m_LicenseID = 0;
		private int m_Quantity = 0;
		private int m_RegCode1 = 0;
		private int m_RegCode2 = 0;
		private string m_LicenseUpdate = "";
		private int m_RemainingActivations = 0;

		/// <summary>
		/// Activates a LicenseID and checks its information against the activation server.
		/// </summary>
		/// <remarks>
		/// If there is an error associated with activating the license, ResultCode will be set accordingly.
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
		/// 25 = License Listed In Revoked List.
		/// -2000 = Unhandled Exception.
		/// </remarks>
		public ActivateLicense(int licenseID, string password, int productID, int code1, int code2, int serialNumber, bool requireRegistration) 
		{
			// Instantiate the web service
			ActivationServerIS.ActivationServer objActivate=new ActivationServerIS.ActivationServer();
			//Create the result object
			ActivationServerIS.Activation objLic=new ActivationServerIS.Activation();
			try 
			{
				// Any failure of this call reaches the caller as an exception wrapping the
				// original as InnerException, never as a ResultCode value.
				objLic = objActivate.ActivateLicense(licenseID, password, productID, code1, code2, serialNumber, requireRegistration);
			}
			catch (Exception Exc) 
			{
				//Destroy the object
				objActivate.Dispose();
				// The proxy is disposed on this path too before rethrowing.
				objActivate = null;

				throw new Exception ("Unhandled exception calling the ActivateLicense web service.", Exc);
			}
						
			//Copy the result
			m_ResultCode = objLic.ErrorCode;
			// Fields are copied whatever ErrorCode says, so check ResultCode before trusting the
			// others.
			m_ProductName = objLic.Product;
			m_LicenseID = objLic.LicenseID;
			m_Quantity = objLic.Quantity;
			m_RegCode1 = objLic.RegCode1;
			m_RegCode2 = objLic.RegCode2;
			m_LicenseUpdate = objLic.LicenseUpdate;
			// The service's UnlocksLeft field becomes RemainingActivations.
			m_RemainingActivations = objLic.UnlocksLeft;

			//Destroy the object
			objActivate.Dispose();
			objActivate = null;
		}
		
		public int ResultCode {get {return m_ResultCode;}}
		public string ProductName {get {return m_ProductName;}}
		public int LicenseID {get {return m_LicenseID;}}
		public int Quantity {get {return m_Quantity;}}
		public int RegCode1 {get {return m_RegCode1;}}
		public int RegCode2 {get {return m_RegCode2;}}
		public string LicenseUpdate {get {return m_LicenseUpdate;}}
		public int RemainingActivations {get {return m_RemainingActivations;}}
	}
}
