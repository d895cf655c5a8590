/*
 * Connects the synchronization library's installation handling to business services, scoped to the
 * user and project held in the shared synchronization context. Device details come from the
 * device-info service and are wrapped for the library. A created installation is recorded as
 * registered for that user and project, and later lookups read that registration back and present
 * it as an already created installation. Nested adapter classes convert between the library's
 * installation and device types and the business ones in both directions.
 */
using Common.Contract.Logger;
using Business.Contract.Model.Device;
using Business.Contract.Model.Installation;
using Business.Contract.Service.Device;
using Business.Contract.Service.Installation;
using Business.Implementation.Synchronization.Context;
using Common.Extension;
using TalreRen.RDrive.Synchronization.Contract;
using System.Threading.Tasks;

namespace Business.Implementation.Synchronization
{
    internal class InstallationManager : IInstallationManager
    {
        private readonly ILogger _logger;
        private readonly IInstallationInfoService _installationInfoService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IRealmSynchronizationContext _synchronizationContext;

        public InstallationManager(ILogger logger, IInstallationInfoService installationInfoService, IDeviceInfoService deviceInfoService, IRealmSynchronizationContext synchronizationContext)
        {
            logger.AssertNotNull(nameof(logger));
            installationInfoService.AssertNotNull(nameof(installationInfoService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            synchronizationContext.AssertNotNull(nameof(synchronizationContext));

            _logger = logger;
            _installationInfoService = installationInfoService;
            _deviceInfoService = deviceInfoService;
            _synchronizationContext = synchronizationContext;
        }

        public async Task<IDeviceInfo> CollectDeviceInfoAsync()
        {
            _logger.Debug("Collecting Device info...");
            // The service's DeviceInfo is wrapped, not copied, so the returned object reads its
            // fields from that same instance.
            return new BusinessDeviceInfoAdapter(await _deviceInfoService.GenerateDeviceInfoAsync());
        }

        public void OnInstallationCreated(IInstallation installation)
        {
            _logger.Debug("Installation created " + installation.Id + "!");
            // The library installation is converted to the business installation-info shape, with
            // its device fields copied into a new DeviceInfo.
            var businessInstallationInfo = new SynchronizationInstallationAdapter(installation);
            // User and project are read from the shared context at call time, so the registration
            // is keyed to whichever pair it holds then.
            _installationInfoService.MarkInstallationInfoAsRegisteredAsync(_synchronizationContext.User, _synchronizationContext.Project, businessInstallationInfo);
        }

        public bool TryGetInstallation(out IInstallation installation)
        {
            // The out parameter keeps this method synchronous, so it blocks on the async lookup
            // for the context's current user and project.
            var businessInstallation = _installationInfoService.GetRegisteredInstallationInfoAsync(_synchronizationContext.User, _synchronizationContext.Project).GetAwaiter().GetResult();
            // A null result is the only not-found signal; any non-null info counts as a registered
            // installation.
            if (businessInstallation == null)
            {
                _logger.Debug("Installation not yet created");
                installation = null;
                return false;
            }

            _logger.Debug("Using existing installation: " + businessInstallation.Id);
            installation = new BusinessInstallationInfoAdatper(businessInstallation);
            return true;
        }

        /// <summary>
        /// Presents a stored installation info to the library. It is only built from a registered
        /// record, so IsCreated is fixed at true.
        /// </summary>
        private class BusinessInstallationInfoAdatper : IInstallation
        {
            public BusinessInstallationInfoAdatper(IInstallationInfo installationInfo)
            {
                installationInfo.AssertNotNull(nameof(installationInfo));
                Id = installationInfo.Id;
                // The device info is wrapped, so its values are read through from the stored
                // record rather than copied.
                DeviceInfo = new BusinessDeviceInfoAdapter(installationInfo.DeviceInfo);
            }

            public string Id { get; }

            public IDeviceInfo DeviceInfo { get; }

            public bool IsCreated => true;
        }

        /// <summary>
        /// Carries a library installation into the business service. The attribute asks the
        /// PropertyChanged weaver to add change notification to the class.
        /// </summary>
        [PropertyChanged.AddINotifyPropertyChangedInterface]
        private class SynchronizationInstallationAdapter : IInstallationInfo
        {
            public SynchronizationInstallationAdapter(IInstallation installation)
            {
                installation.AssertNotNull(nameof(installation));
                Id = installation.Id;
                var deviceInfo = installation.DeviceInfo;
                // Fields are copied one by one into a new DeviceInfo, so the result no longer
                // depends on the library's device object.
                DeviceInfo = new DeviceInfo()
                {
                    Device = deviceInfo.Device,
                    DeviceName = deviceInfo.DeviceName,
                    DeviceType = deviceInfo.DeviceType,
                    Idiom = deviceInfo.Idiom,
                    Manufacturer = deviceInfo.Manufacturer,
                    Platform = deviceInfo.Platform,
                    Version = deviceInfo.Version
                };
            }

            public string Id { get; }

            public DeviceInfo DeviceInfo { get; }

            /// <summary>
            /// The adapter holds nothing that needs releasing, so Dispose does nothing.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Read-only view of a business DeviceInfo for the library. Each property reads the wrapped
        /// object on every access.
        /// </summary>
        private class BusinessDeviceInfoAdapter : IDeviceInfo
        {
            private readonly DeviceInfo _deviceInfo;

            public BusinessDeviceInfoAdapter(DeviceInfo deviceInfo)
            {
                _deviceInfo = deviceInfo;
            }

            public string Device => _deviceInfo.Device;

            public string Manufacturer => _deviceInfo.Manufacturer;

            public string DeviceName => _deviceInfo.DeviceName;

            public string Version => _deviceInfo.Version;

            public string Platform => _deviceInfo.Platform;

            public string Idiom => _deviceInfo.Idiom;

            public string DeviceType => _deviceInfo.DeviceType;
        }
    }
}
