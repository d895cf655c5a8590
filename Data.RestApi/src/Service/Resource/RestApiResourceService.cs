/*
 * Fetches, with one authenticated GET keyed by project code, a JSON object of string values and
 * returns it directly as IDictionary<string, string>.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Resource;
using Refit;

namespace Data.RestApi.Service.Resource
{
	/// <summary>
	/// Reads the download address templates of a project's resources, keyed by resource type.
	/// </summary>
	public class RestApiResourceService : IRestApiResourceService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiResourceService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IResourceApi Api => RestApiClient.For<IResourceApi>(_httpClientFactory);

		public async Task<IDictionary<string, string>> GetResourcePresetUrlsAsync(string projectCode, CancellationToken? cancellationToken = null)
		{
			// An empty JSON object gives an empty dictionary; the values are returned as received,
			// with no template filling here.
			return await Api.GetResourcePresetUrlsAsync(projectCode, cancellationToken ?? CancellationToken.None);
		}

		[Headers("Authorization: Bearer")]
		internal interface IResourceApi
		{
			/// <summary>
			/// The route constant comes from RestApiRoutes; the project code is bound to it by
			/// parameter name.
			/// </summary>
			[Get(RestApiRoutes.ResourcePresetUrls)]
			Task<Dictionary<string, string>> GetResourcePresetUrlsAsync(string projectCode, CancellationToken cancellationToken);
		}
	}
}
