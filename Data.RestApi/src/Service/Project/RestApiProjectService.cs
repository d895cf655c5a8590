/*
 * Lists the projects of one user id with one authenticated GET; the List<ProjectInfo> read from
 * the response is returned as IEnumerable<IProjectInfo> without mapping.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Data.RestApi.Contract.Model.Project;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Project;
using Refit;

namespace Data.RestApi.Service.Project
{
	/// <summary>
	/// Lists the projects a user takes part in.
	/// </summary>
	public class RestApiProjectService : IRestApiProjectService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiProjectService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IProjectApi Api => RestApiClient.For<IProjectApi>(_httpClientFactory);

		public async Task<IEnumerable<IProjectInfo>> GetUserProjectsAsync(string userId, CancellationToken? cancellationToken = null)
		{
			return await Api.GetUserProjectsAsync(userId, cancellationToken ?? CancellationToken.None);
		}

		internal class ProjectInfo : IProjectInfo
		{
			public string Id { get; set; }
			public string Code { get; set; }
			public string DisplayName { get; set; }
			public string Language { get; set; }
			public string TimeZone { get; set; }
			/// <summary>
			/// SyncedDate may be null, while CreatedDate, being non-nullable, falls back to
			/// default(DateTimeOffset) when the response leaves it out.
			/// </summary>
			public DateTimeOffset? SyncedDate { get; set; }
			public DateTimeOffset CreatedDate { get; set; }
			public bool Current { get; set; }
			public string LogoUrl { get; set; }
			/// <summary>
			/// Tags starts empty, so it is not null when the field is absent; an empty array from
			/// the server also gives an empty sequence.
			/// </summary>
			public IEnumerable<string> Tags { get; set; } = new List<string>();
		}

		[Headers("Authorization: Bearer")]
		internal interface IProjectApi
		{
			[Get(RestApiRoutes.UserProjects)]
			Task<List<ProjectInfo>> GetUserProjectsAsync(string userId, CancellationToken cancellationToken);
		}
	}
}
