/*
 * Calls the device endpoints for the signed-in user: fetching a fresh TOTP configuration,
 * registering a device and deleting a registration by id. Every call carries the Bearer header set
 * on the Refit interface, and Refit deserializes the answers into the concrete classes here.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service;
using Data.RestApi.Contract.Service.Authentication;
using Refit;

namespace Data.RestApi.Service.Authentication
{
	/// <summary>
	/// Registers the signed-in user's device for push approval, and removes it.
	/// </summary>
	public class RestApiDeviceRegistrationService : IRestApiDeviceRegistrationService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiDeviceRegistrationService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		/// <summary>
		/// A new client is built over the factory on each use.
		/// </summary>
		private IDeviceRegistrationApi Api => RestApiClient.For<IDeviceRegistrationApi>(_httpClientFactory);

		/// <summary>
		/// Awaited so the concrete TotpConfiguration can be returned as ITotpConfiguration, which
		/// Task&lt;T&gt; cannot convert to directly. RegisterDeviceAsync does the same.
		/// </summary>
		public async Task<ITotpConfiguration> GetNewTotpConfigurationAsync(CancellationToken? cancellationToken = null)
		{
			return await Api.GetNewTotpConfigurationAsync(cancellationToken ?? CancellationToken.None);
		}

		public async Task<IDeviceRegistration> RegisterDeviceAsync(IDeviceRegistration deviceRegistration, CancellationToken? cancellationToken = null)
		{
			return await Api.RegisterDeviceAsync(deviceRegistration, cancellationToken ?? CancellationToken.None);
		}

		/// <summary>
		/// The delete answers with no body, so the request task is returned directly.
		/// </summary>
		public Task UnregisterDeviceAsync(string registrationId, CancellationToken? cancellationToken = null)
		{
			return Api.UnregisterDeviceAsync(registrationId, cancellationToken ?? CancellationToken.None);
		}

		internal class TotpConfiguration : ITotpConfiguration
		{
			public string Secret { get; set; }
			public int Size { get; set; }
			public int Step { get; set; }
			public string Mode { get; set; }
		}

		internal class DeviceRegistration : IDeviceRegistration
		{
			public string Id { get; set; }
			public DateTimeOffset CreatedDate { get; set; }
			public DeviceInfo DeviceInfo { get; set; }
			public string DevicePublicKey { get; set; }
			public string Totp { get; set; }
			public string TotpSecret { get; set; }

			/// <summary>
			/// Explicit implementation keeps the concrete DeviceInfo for deserializing, while
			/// callers of the interface read it as IDeviceInfo.
			/// </summary>
			IDeviceInfo IDeviceRegistration.DeviceInfo => DeviceInfo;
		}

		internal class DeviceInfo : IDeviceInfo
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
		/// The Bearer header on the interface applies to all three calls.
		/// </summary>
		[Headers("Authorization: Bearer")]
		internal interface IDeviceRegistrationApi
		{
			[Get(RestApiRoutes.TotpConfiguration)]
			Task<TotpConfiguration> GetNewTotpConfigurationAsync(CancellationToken cancellationToken);

			[Post(RestApiRoutes.Devices)]
			Task<DeviceRegistration> RegisterDeviceAsync([Body] IDeviceRegistration deviceRegistration, CancellationToken cancellationToken);

			/// <summary>
			/// {registrationId} in the route is filled from the parameter of that name.
			/// </summary>
			[Delete(RestApiRoutes.Device)]
			Task UnregisterDeviceAsync(string registrationId, CancellationToken cancellationToken);
		}
	}
}
