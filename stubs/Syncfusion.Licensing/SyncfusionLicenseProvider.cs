// Stands in for Syncfusion.Licensing.SyncfusionLicenseProvider: keeps the licence key registered.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string LicenseKey { get; private set; }

        public static void RegisterLicense(string licenseKey) => LicenseKey = licenseKey;
    }
}
