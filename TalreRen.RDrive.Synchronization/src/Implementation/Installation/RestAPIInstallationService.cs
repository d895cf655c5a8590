using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.API;
using TalreRen.RDrive.Synchronization.Contract.Installation;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Installation
{
    /// <summary>
    /// Represents a REST API installation service.
    /// </summary>
    internal class RestAPIInstallationService : IInstallationService
    {
        /// <summary>
        /// Factory that builds the Refit client for each call; the installation request is created
        /// from it per call rather than held.
        /// </summary>
        private readonly IAPIServiceFactory _apiServiceProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="RestAPIInstallationService"/> class.
        /// </summary>
        /// <param name="apiServiceProvider">The API Service Provider.</param>
        public RestAPIInstallationService(IAPIServiceFactory apiServiceProvider)
        {
            // Fails fast with ArgumentNullException so a missing factory surfaces at construction,
            // not on the first request.
            apiServiceProvider.AssertNotNull(nameof(apiServiceProvider));
            _apiServiceProvider = apiServiceProvider;
        }

        /// <summary>
        /// Creates an installation for the given project and device.
        /// </summary>
        /// <param name="project">The Project.</param>
        /// <param name="deviceInfo">Provides device information</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        public async Task<IInstallation> CreateInstallationAsync(IProject project, IDeviceInfo deviceInfo, CancellationToken? cancellationToken = null)
        {
            // Both arguments are checked before any client is built, so a null never reaches the
            // HTTP layer.
            project.AssertNotNull(nameof(project));
            deviceInfo.AssertNotNull(nameof(deviceInfo));

            // A new client is created on every call; nothing is cached between installations.
            var installationRestAPI = _apiServiceProvider.Create<IInstallationRestAPI>();
            // A null token becomes CancellationToken.None, so the request cannot be cancelled
            // unless a token is given. The device info is sent wrapped under a "deviceInfo" key.
            return await installationRestAPI.CreateInstallationAsync(project.Code, DeviceInfoWrapperJsonMapper.From(deviceInfo), cancellationToken ?? CancellationToken.None);
        }


        /// <summary>
        /// Response shape of the create call: the server returns an id and the device info it
        /// stored.
        /// </summary>
        internal class InstallationJsonMapper : IInstallation
        {
            /// <summary>
            /// Gets or sets the id.
            /// </summary>
            [JsonPropertyName("id")]
            public string Id { get; set; }

            /// <summary>
            /// Gets the device info.
            /// </summary>
            [JsonIgnore]
            [ExcludeFromCodeCoverage]
            public IDeviceInfo DeviceInfo => DeviceInfoJsonMapper;


            /// <summary>
            /// Gets or sets the DTO device info.
            /// Intentional property needed by the .NET framework.
            /// </summary>
            [JsonPropertyName("deviceInfo")]
            public DeviceInfoJsonMapper DeviceInfoJsonMapper { get; set; }
        }


        /// <summary>
        /// JSON form of the device info; the property names in the attributes are the wire names
        /// and must match the server.
        /// </summary>
        internal class DeviceInfoJsonMapper : IDeviceInfo
        {
            [JsonPropertyName("device")]
            public string Device { get; set; }
            [JsonPropertyName("manufacturer")]
            public string Manufacturer { get; set; }
            [JsonPropertyName("deviceName")]
            public string DeviceName { get; set; }
            [JsonPropertyName("version")]
            public string Version { get; set; }
            [JsonPropertyName("platform")]
            public string Platform { get; set; }
            [JsonPropertyName("idiom")]
            public string Idiom { get; set; }
            [JsonPropertyName("deviceType")]
            public string DeviceType { get; set; }

            /// <summary>
            /// Copies each field as is, so null fields are sent as null; a null deviceInfo would
            /// throw here.
            /// </summary>
            public static DeviceInfoJsonMapper From(IDeviceInfo deviceInfo)
            {
                return new DeviceInfoJsonMapper
                {
                    Device = deviceInfo.Device,
                    Manufacturer = deviceInfo.Manufacturer,
                    DeviceName = deviceInfo.DeviceName,
                    Version = deviceInfo.Version,
                    Platform = deviceInfo.Platform,
                    Idiom = deviceInfo.Idiom,
                    DeviceType = deviceInfo.DeviceType
                };
            }
        }

        /// <summary>
        /// Body wrapper so the request JSON is an object with a single "deviceInfo" member rather
        /// than the bare fields.
        /// </summary>
        internal class DeviceInfoWrapperJsonMapper
        {
            /// <summary>
            /// Gets or sets the DTO device info.
            /// Intentional property name.
            /// </summary>
            [JsonPropertyName("deviceInfo")]
            public DeviceInfoJsonMapper DeviceInfoJsonMapper { get; set; }

            /// <summary>
            /// Wraps a fresh copy of the device info, not the caller's instance.
            /// </summary>
            public static DeviceInfoWrapperJsonMapper From(IDeviceInfo deviceInfo)
            {
                return new DeviceInfoWrapperJsonMapper
                {
                    DeviceInfoJsonMapper = DeviceInfoJsonMapper.From(deviceInfo)
                };
            }
        }

        /// <summary>
        /// Defines the requests used to create an installation.
        /// </summary>
        [Headers("Authorization: Bearer")]
        internal interface IInstallationRestAPI
        {
            /// <summary>
            /// Create an installation.
            /// </summary>
            [Post("/api/{projectCode}/synchronization/installations")]
            Task<InstallationJsonMapper> CreateInstallationAsync(string projectCode, [Body] DeviceInfoWrapperJsonMapper deviceInfoWrapper, CancellationToken cancellationToken);
        }
    }
}
