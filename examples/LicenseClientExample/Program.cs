/*
 * Sends the same sample licence id, password and product id to each licence request in turn and
 * prints how each one ended. The process exit code tells whether the whole run finished without an
 * exception.
 */
using System;
using MineTra.SOLOServer.Components.ClientServices;

// Calls the six licence classes against the service URLs in App.config and prints each ResultCode.
class Program
{
	static int Main()
	{
		int licenseID = 1001;
		string password = "example";
		int productID = 1;
		// One try block covers all six requests, so the first exception skips the ones after it.
		// The program then prints only that exception's message and exits with 1 instead of 0.
		try
		{
			Console.WriteLine("ActivateLicense: " + new ActivateLicense(licenseID, password, productID, 0, 0, 0, true).ResultCode);
			Console.WriteLine("LicenseInfoCheck: " + new LicenseInfoCheck(licenseID, password, productID).ResultCode);
			Console.WriteLine("LicenseUpdateCheck: " + new LicenseUpdateCheck(licenseID, password, productID, "Example", "en", false, "1.0.0").ResultCode);
			Console.WriteLine("RegisterLicense: " + new RegisterLicense(licenseID, password, "", productID, "Example Ltd", "Ann", "Example", "1 Main St", "", "Town", "", "12345", "US", "", "", "ann@example.com", "", "").ResultCode);
			Console.WriteLine("UpdateLicenseRegistration: " + new UpdateLicenseRegistration(licenseID, password, "", productID, "Example Ltd", "Ann", "Example", "1 Main St", "", "Town", "", "12345", "US", "", "", "ann@example.com", "", "").ResultCode);
			Console.WriteLine("ValidateLicenseRegistration: " + new ValidateLicenseRegistration(licenseID, password, "", productID).ResultCode);
			return 0;
		}
		catch (Exception e)
		{
			Console.WriteLine(e.Message);
			return 1;
		}
	}
}
