using Business.Contract.Model.Installation;
using Business.Contract.Model.Device;
using Business.Model.Entity.Installation;
using Common.Extension;
using Data.RealmDatabase.Model.Installation;

namespace Business.Extension.Installation
{
    /// <summary>
    /// Static helper class to handle installation info data conversion and manipulation
    /// </summary>
    internal static class InstallationInfoExtensions
    {
        /// <summary>
        /// Static method to convert a valid realm model to an IInstallationInfo abstraction, with values set from the model given
        /// </summary>
        /// <param name="realmInstallationInfo">realm instance being converted</param>
        /// <returns>IInstallationInfo model fully populated, ready for use in business logic</returns>
        public static IInstallationInfo ToAbstraction(this RealmInstallationInfo realmInstallationInfo)
        {
            // Check that the class model passed in is not a null reference
            realmInstallationInfo.AssertNotNull(nameof(realmInstallationInfo));

            // Create a new instance of an IInstallationInfo and assign all it's properties appropriately from incoming parameters
            IInstallationInfo installationInfo = new InstallationInfo(realmInstallationInfo.Id)
            {
                DeviceInfo = new DeviceInfo
                {
                    Device = realmInstallationInfo.Device,
                    DeviceName = realmInstallationInfo.DeviceName,
                    DeviceType = realmInstallationInfo.DeviceType,
                    Idiom = realmInstallationInfo.Idiom,
                    Manufacturer = realmInstallationInfo.Manufacturer,
                    Platform = realmInstallationInfo.Platform,
                    Version = realmInstallationInfo.Version
                }
            };

            // Return updated IInstallationInfo ready to use
            return installationInfo;
        }

        /// <summary>
        /// Static method to convert a valid installation info instance to a realm compatible model with values from the abstraction
        /// </summary>
        /// <param name="installationInfo">Installation info instance to convert</param>
        /// <returns>Relevant model created from instance given</returns>
        public static RealmInstallationInfo ToDB(this IInstallationInfo installationInfo)
        {
            // Check that the installation info passed in is not a null reference
            installationInfo.AssertNotNull(nameof(installationInfo));

            // Create a new instance of RealmInstallationInfo and assign all it's properties appropriately from incoming parameters
            RealmInstallationInfo realmInstallationInfo = new RealmInstallationInfo
            {
                Device = installationInfo.DeviceInfo.Device,
                DeviceName = installationInfo.DeviceInfo.DeviceName,
                DeviceType = installationInfo.DeviceInfo.DeviceType,
                Id = installationInfo.Id,
                Idiom = installationInfo.DeviceInfo.Idiom,
                Manufacturer = installationInfo.DeviceInfo.Manufacturer,
                Platform = installationInfo.DeviceInfo.Platform,
                Version = installationInfo.DeviceInfo.Version
            };

            // Return relevant model created from incoming parameters
            return realmInstallationInfo;
        }
    }
}
