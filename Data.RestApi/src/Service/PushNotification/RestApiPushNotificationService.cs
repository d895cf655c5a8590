/*
 * Registers this installation for pushes by POSTing the caller's registration as the JSON body to
 * one of two routes. It then returns what the server sends back, read into concrete classes. The
 * project registration extends the sign-in one with ProjectIds, so both share app id, installation
 * id, platform and device handle. The result is the server's reply, not the object passed in.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.PushNotification;
using Refit;

namespace Data.RestApi.Service.PushNotification
{
	/// <summary>
	/// Subscribes this app installation to the pushes of projects and of sign-in approvals.
	/// </summary>
	public class RestApiPushNotificationService : IRestApiPushNotificationService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiPushNotificationService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IPushNotificationApi Api => RestApiClient.For<IPushNotificationApi>(_httpClientFactory);

		public async Task<IProjectPushNotificationRegistration> RegisterProjectPushNotificationAsync(IProjectPushNotificationRegistration registration, CancellationToken? cancellationToken = null)
		{
			return await Api.RegisterProjectPushNotificationAsync(registration, cancellationToken ?? CancellationToken.None);
		}

		public async Task<IPushAuthenticationRegistration> RegisterPushAuthenticationAsync(IPushAuthenticationRegistration registration, CancellationToken? cancellationToken = null)
		{
			return await Api.RegisterPushAuthenticationAsync(registration, cancellationToken ?? CancellationToken.None);
		}

		internal class PushAuthenticationRegistration : IPushAuthenticationRegistration
		{
			public string AppId { get; set; }
			public string InstallationId { get; set; }
			public string Platform { get; set; }
			public string DeviceHandle { get; set; }
		}

		internal class ProjectPushNotificationRegistration : PushAuthenticationRegistration, IProjectPushNotificationRegistration
		{
			/// <summary>
			/// It has no initializer, so ProjectIds is null when the server's reply leaves it out.
			/// </summary>
			public IEnumerable<string> ProjectIds { get; set; }
		}

		[Headers("Authorization: Bearer")]
		internal interface IPushNotificationApi
		{
			/// <summary>
			/// Each route takes the body through its interface type; the reply is read into the
			/// concrete class named in the Task and returned as the interface.
			/// </summary>
			[Post(RestApiRoutes.ProjectPushNotifications)]
			Task<ProjectPushNotificationRegistration> RegisterProjectPushNotificationAsync([Body] IProjectPushNotificationRegistration registration, CancellationToken cancellationToken);

			[Post(RestApiRoutes.PushAuthentications)]
			Task<PushAuthenticationRegistration> RegisterPushAuthenticationAsync([Body] IPushAuthenticationRegistration registration, CancellationToken cancellationToken);
		}
	}
}
