/*
 * Gets a project's dashboard access token with one authenticated GET keyed by project code, and
 * returns only the AccessToken string from the DashboardAccessToken envelope.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Dashboard;
using Refit;

namespace Data.RestApi.Service.Dashboard
{
	/// <summary>
	/// Gets the token that opens the dashboards of a project.
	/// </summary>
	public class RestApiDashboardService : IRestApiDashboardService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiDashboardService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IDashboardApi Api => RestApiClient.For<IDashboardApi>(_httpClientFactory);

		public async Task<string> GetDashboardAccessToken(string projectCode, CancellationToken? cancellationToken = null)
		{
			// This method has no Async suffix, but it still returns a Task that must be awaited; a
			// null token becomes CancellationToken.None.
			return (await Api.GetDashboardAccessTokenAsync(projectCode, cancellationToken ?? CancellationToken.None)).AccessToken;
		}

		internal class DashboardAccessToken
		{
			public string AccessToken { get; set; }
		}

		[Headers("Authorization: Bearer")]
		internal interface IDashboardApi
		{
			/// <summary>
			/// projectCode is bound by name to the route placeholder or, if none matches, to the
			/// query string.
			/// </summary>
			[Get(RestApiRoutes.DashboardAccessToken)]
			Task<DashboardAccessToken> GetDashboardAccessTokenAsync(string projectCode, CancellationToken cancellationToken);
		}
	}
}
