/*
 * Reads and adds support provider settings for the signed-in user, both through the same route.
 * The GET returns the list of SupportConfiguration, and the POST sends a provider name with its
 * settings map. The list comes back as IEnumerable<ISupportConfiguration> without mapping.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Model.Support;
using Data.RestApi.Contract.Service.Support;
using Refit;

namespace Data.RestApi.Service.Support
{
	/// <summary>
	/// Reads and adds the support provider settings of the signed-in user.
	/// </summary>
	public class RestApiSupportService : IRestApiSupportService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiSupportService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private ISupportApi Api => RestApiClient.For<ISupportApi>(_httpClientFactory);

		public Task AddCurrentUserConfigurationAsync(string provider, IDictionary<string, object> configuration, CancellationToken? cancellationToken = null)
		{
			// This method is not async: the Refit task is returned directly, so an exception while
			// building Api is thrown at the call rather than stored in the task. The body is an
			// anonymous object whose members are named provider and configuration. For example,
			// "x" with { "k": 1 } sends both values under those names, cased by the serializer's
			// settings.
			return Api.AddCurrentUserConfigurationAsync(new { provider, configuration }, cancellationToken ?? CancellationToken.None);
		}

		public async Task<IEnumerable<ISupportConfiguration>> GetCurrentUserConfigurationsAsync(CancellationToken? cancellationToken = null)
		{
			return await Api.GetCurrentUserConfigurationsAsync(cancellationToken ?? CancellationToken.None);
		}

		internal class SupportConfiguration : ISupportConfiguration
		{
			public string Id { get; set; }
			public DateTime CreatedDate { get; set; }
			public string Provider { get; set; }
			public IDictionary<string, object> Configuration { get; set; }
		}

		[Headers("Authorization: Bearer")]
		internal interface ISupportApi
		{
			[Post(RestApiRoutes.CurrentUserSupportConfigurations)]
			Task AddCurrentUserConfigurationAsync([Body] object configuration, CancellationToken cancellationToken);

			[Get(RestApiRoutes.CurrentUserSupportConfigurations)]
			Task<List<SupportConfiguration>> GetCurrentUserConfigurationsAsync(CancellationToken cancellationToken);
		}
	}
}
