/*
 * Registers this device with a remote service and keeps the outcome in key-value storage.
 * Registration fetches a TOTP configuration from the server and computes a first code. It sends
 * that code with the device's public key and hardware details, then stores the TOTP configuration
 * and the returned registration id. Every registration check reads the stored id, and
 * unregistering removes both stored entries before notifying the server. A lazily created replay
 * subject publishes state changes, and GenerateTotpAsync derives later codes from the stored
 * configuration, so it needs a completed registration first.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Model.Authentication;
using Business.Contract.Model.Device;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Device;
using Business.Model.Authentication;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service;
using Data.RestApi.Contract.Service.Authentication;
using Newtonsoft.Json;
using OtpNet;
using Refit;

namespace Business.Service.Authentication
{
    public class DeviceRegistrationService : IDeviceRegistrationService
    {
        #region Constructor

        public DeviceRegistrationService(ILogger logger,
            IRestApiDeviceRegistrationService restApiDeviceRegistrationService,
            IHardwareBasedDeviceSignatureService hardwareBasedDeviceSignatureService,
            IDeviceInfoService deviceInfoService,
            IStorageService<string, string> storageService)
        {
            // Each dependency is asserted non-null here, so the methods below use the fields
            // without further null checks.
            logger.AssertNotNull(nameof(logger));
            restApiDeviceRegistrationService.AssertNotNull(nameof(restApiDeviceRegistrationService));
            hardwareBasedDeviceSignatureService.AssertNotNull(nameof(hardwareBasedDeviceSignatureService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            storageService.AssertNotNull(nameof(storageService));

            _logger = logger;
            _restApiDeviceRegistrationService = restApiDeviceRegistrationService;
            _hardwareBasedDeviceSignatureService = hardwareBasedDeviceSignatureService;
            _deviceInfoService = deviceInfoService;
            _storageService = storageService;
        }

        #endregion

        #region Nested

        /// <summary>
        /// Outgoing request body. Id and CreatedDate are fixed values here because the id used
        /// afterwards comes from the object the REST service returns, not from this one.
        /// </summary>
        private class DeviceRegistration : Data.RestApi.Contract.Service.Authentication.IDeviceRegistration
        {
            public string Id => null;
            public DateTimeOffset CreatedDate => DateTimeOffset.MinValue;
            public Data.RestApi.Contract.Service.IDeviceInfo DeviceInfo { get; set; }
            public string DevicePublicKey { get; set; }
            public string Totp { get; set; }
            public string TotpSecret { get; set; }
        }

        private class DeviceInfo : Data.RestApi.Contract.Service.IDeviceInfo
        {
            public string Device { get; set; }
            public string DeviceName { get; set; }
            public string DeviceType { get; set; }
            public string Idiom { get; set; }
            public string Manufacturer { get; set; }
            public string Platform { get; set; }
            public string Version { get; set; }
        }

        /// <summary>
        /// Stored form of the server's TOTP settings, with the secret already decoded from Base32
        /// to bytes. It is saved as JSON, where Newtonsoft writes the byte array as a Base64
        /// string, and is read back by GenerateTotpAsync.
        /// </summary>
        private class TotpConfiguration
        {
            public byte[] Secret { get; set; }
            public int Size { get; set; }
            public int Step { get; set; }
            public OtpHashMode HashMode { get; set; }
        }

        private class DeviceRegistrationState : IDeviceRegistrationState
        {
            public DeviceRegistrationState(bool isRegistered, string registrationId)
            {
                IsRegistered = isRegistered;
                RegistrationId = registrationId;
            }

            public bool IsRegistered { get; set; }
            public string RegistrationId { get; set; }
        }

        #endregion

        /// <summary>
        /// A value under the id key counts as the device being registered, whether or not the TOTP
        /// entry exists.
        /// </summary>
        private const string _registrationIdRetrievalKey = "DeviceRegistrationId";
        private const string _totpConfigurationRetrievalKey = "TotpConfiguration";

        private readonly ILogger _logger;
        private readonly IRestApiDeviceRegistrationService _restApiDeviceRegistrationService;
        private readonly IHardwareBasedDeviceSignatureService _hardwareBasedDeviceSignatureService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IStorageService<string, string> _storageService;
        /// <summary>
        /// This is null until the first call to GetDeviceRegistrationStateObservableAsync. Until
        /// then, Register and Unregister publish nothing, and that first call reads the current
        /// state from storage instead.
        /// </summary>
        private ReplaySubject<IDeviceRegistrationState> _deviceRegistrationStateSubject;

        public async Task<IObservable<IDeviceRegistrationState>> GetDeviceRegistrationStateObservableAsync()
        {
            // Only the first call builds and seeds the subject; later calls return the same
            // instance. The ReplaySubject has no buffer limit, so each new subscriber receives
            // every state published so far, starting with the stored one.
            if (_deviceRegistrationStateSubject == null)
            {
                _deviceRegistrationStateSubject = new ReplaySubject<IDeviceRegistrationState>();

                DeviceRegistrationState newRegistrationState;
                if (await _storageService.ContainsAsync(_registrationIdRetrievalKey))
                {
                    var registrationId = await _storageService.RestoreAsync(_registrationIdRetrievalKey);
                    newRegistrationState = new DeviceRegistrationState(true, registrationId);
                }
                else
                {
                    newRegistrationState = new DeviceRegistrationState(false, null);
                }

                _deviceRegistrationStateSubject.OnNext(newRegistrationState);
            }

            return _deviceRegistrationStateSubject;
        }

        public Task<bool> IsDeviceRegisteredAsync()
        {
            return _storageService.ContainsAsync(_registrationIdRetrievalKey);
        }

        public async Task<string> GetDeviceRegistrationIdAsync()
        {
            return await _storageService.ContainsAsync(_registrationIdRetrievalKey)
                ? await _storageService.RestoreAsync(_registrationIdRetrievalKey)
                : null;
        }

        public async Task RegisterDeviceAsync(CancellationToken? cancellationToken = null)
        {
            // An already stored id skips everything, so a second call neither registers again nor
            // refreshes the TOTP secret.
            var alreadyStoredId = await HasRegistrationIdStored();

            if (alreadyStoredId)
            {
                return;
            }

            var publicKey = await _hardwareBasedDeviceSignatureService.GetPemFormatPublicKeyAsync();
            var rawConfiguration = await _restApiDeviceRegistrationService.GetNewTotpConfigurationAsync(cancellationToken);
            // The server sends the secret as Base32 text and the hash mode as an enum member name.
            // Enum.Parse throws ArgumentException if the name matches no OtpHashMode member,
            // before anything is sent or saved.
            var totpConfig = new TotpConfiguration
            {
                Secret = Base32Encoding.ToBytes(rawConfiguration.Secret),
                Size = rawConfiguration.Size,
                Step = rawConfiguration.Step,
                HashMode = (OtpHashMode) Enum.Parse(typeof(OtpHashMode), rawConfiguration.Mode),
            };
            // A code for the current time step is computed locally from the fresh configuration
            // and sent below, alongside the raw Base32 secret.
            var totp = GenerateTotpInternal(totpConfig);
            var deviceModel = await _deviceInfoService.GenerateDeviceInfoAsync();
            var deviceInfo = new DeviceInfo()
            {
                Device = deviceModel.Device,
                DeviceName = deviceModel.DeviceName,
                DeviceType = deviceModel.DeviceType,
                Idiom = deviceModel.Idiom,
                Manufacturer = deviceModel.Manufacturer,
                Platform = deviceModel.Platform,
                Version = deviceModel.Version,
            };

            Data.RestApi.Contract.Service.Authentication.IDeviceRegistration deviceRegistration = new DeviceRegistration()
            {
                DevicePublicKey = publicKey,
                Totp = totp.Code,
                TotpSecret = rawConfiguration.Secret,
                DeviceInfo = deviceInfo
            };

            // The returned registration replaces the local request object, and its Id is the value
            // that gets stored.
            deviceRegistration = await _restApiDeviceRegistrationService.RegisterDeviceAsync(deviceRegistration, cancellationToken);

            // The TOTP configuration is saved before the id, so the key every registration check
            // looks for is written only after the configuration save has returned.
            await _storageService.SaveAsync(_totpConfigurationRetrievalKey, JsonConvert.SerializeObject(totpConfig));
            await _storageService.SaveAsync(_registrationIdRetrievalKey, deviceRegistration.Id);

            _deviceRegistrationStateSubject?.OnNext(new DeviceRegistrationState(true, deviceRegistration.Id));
        }

        public async Task UnregisterDeviceAsync(CancellationToken? cancellationToken = null)
        {
            var oldRegistrationExists = await HasRegistrationIdStored();

            if (!oldRegistrationExists)
            {
                return;
            }

            // The id is read before the local entries are removed because the remote call at the
            // end still needs it.
            var registrationId = await _storageService.RestoreAsync(_registrationIdRetrievalKey);

            var failed = false;

            if (await HasRegistrationIdStored())
            {
                var result = await _storageService.RemoveAsync(_registrationIdRetrievalKey);
                failed = !result;
            }

            // This result is combined with the one from removing the id. If either removal fails,
            // failed ends up true and an exception is thrown.
            if (await _storageService.ContainsAsync(_totpConfigurationRetrievalKey))
            {
                var result = await _storageService.RemoveAsync(_totpConfigurationRetrievalKey);
                failed = failed || !result;
            }

            // A failed local removal throws before the server is contacted and before any state is
            // published.
            if (failed)
            {
                throw new Exception("Failed to remove registration locally.");
            }

            // A remote failure is only logged at debug level. The local registration is already
            // gone, so the method still completes and publishes the unregistered state.
            try
            {
                await _restApiDeviceRegistrationService.UnregisterDeviceAsync(registrationId, cancellationToken);
            }
            catch (Exception exception)
            {
                _logger.Debug("Failed to remove registration remotely.");
                _logger.Debug(exception.ToString());
            }

            _deviceRegistrationStateSubject?.OnNext(new DeviceRegistrationState(false, null));
        }

        public async Task<ITotp> GenerateTotpAsync()
        {
            // Reads the configuration saved during registration. Each call computes the code for
            // the current time step, so repeated calls within one step return the same code.
            var totpConfig = JsonConvert.DeserializeObject<TotpConfiguration>(await _storageService.RestoreAsync(_totpConfigurationRetrievalKey));
            return GenerateTotpInternal(totpConfig);
        }

        private Task<bool> HasRegistrationIdStored()
        {
            return _storageService.ContainsAsync(_registrationIdRetrievalKey);
        }

        private ITotp GenerateTotpInternal(TotpConfiguration totpConfig)
        {
            var code = new OtpNet.Totp(totpConfig.Secret, totpConfig.Step, totpConfig.HashMode, totpConfig.Size).ComputeTotp();
            // Seconds left in the current step are the step minus the seconds elapsed since the
            // Unix epoch, modulo the step. For example, with a 30 second step at 95 seconds after
            // the epoch, 95 % 30 = 5, so 25 seconds remain. TotalSeconds is a double, so the
            // result can be fractional.
            var remainingTime = totpConfig.Step - (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds % totpConfig.Step);
            return new Business.Model.Authentication.Totp()
            {
                Code = code,
                Step = TimeSpan.FromSeconds(totpConfig.Step),
                RemainingTime = TimeSpan.FromSeconds(remainingTime)
            };
        }
    }
}
