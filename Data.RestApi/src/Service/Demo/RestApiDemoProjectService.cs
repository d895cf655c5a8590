using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Demo;
using Refit;

namespace Data.RestApi.Service.Demo
{
	/// <summary>
	/// Asks the server for a demo account, with its company address, user and project.
	/// </summary>
	public class RestApiDemoProjectService : IRestApiDemoProjectService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiDemoProjectService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		/// <summary>
		/// The setting (of the environment) naming the demo server, which onboarding asks before any
		/// company address is typed; without it the demo is asked of the company server set.
		/// </summary>
		public const string DemoServerUrlSetting = "PROGRAM_DEMO_SERVER_URL";

		private IDemoApi Api => RestApiClient.For<IDemoApi>(_httpClientFactory, Environment.GetEnvironmentVariable(DemoServerUrlSetting));

		public async Task<IDemoRequestResult> RequestDemoAccountAsync(DemoRequest request, CancellationToken? cancellationToken = null)
		{
			return await Api.RequestDemoAccountAsync(request, cancellationToken ?? CancellationToken.None);
		}

		internal class DemoRequestResult : IDemoRequestResult
		{
			public string CompanyURL { get; set; }
			public DemoUser User { get; set; }
			public DemoProject Project { get; set; }

			IDemoUser IDemoRequestResult.User => User;
			IDemoProject IDemoRequestResult.Project => Project;
		}

		internal class DemoUser : IDemoUser
		{
			public string EmailAddress { get; set; }
			public string Password { get; set; }
		}

		internal class DemoProject : IDemoProject
		{
			public string Id { get; set; }
			public string Code { get; set; }
		}

		internal interface IDemoApi
		{
			[Post(RestApiRoutes.DemoRequests)]
			Task<DemoRequestResult> RequestDemoAccountAsync([Body] DemoRequest request, CancellationToken cancellationToken);
		}
	}
}
