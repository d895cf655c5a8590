/*
 * Asks, with one authenticated GET, for the download link of a document in a project and returns
 * the deserialized DocumentInfo as IDocumentInfo without reshaping it.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Document;
using Refit;

namespace Data.RestApi.Service.Document
{
	/// <summary>
	/// Reads where a document of a project can be downloaded.
	/// </summary>
	public class RestApiDocumentService : IRestApiDocumentService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiDocumentService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IDocumentApi Api => RestApiClient.For<IDocumentApi>(_httpClientFactory);

		public async Task<IDocumentInfo> GetDocumentInfoAsync(string projectCode, string documentId, CancellationToken? cancellationToken = null)
		{
			return await Api.GetDocumentInfoAsync(projectCode, documentId, cancellationToken ?? CancellationToken.None);
		}

		internal class DocumentInfo : IDocumentInfo
		{
			public string FileDownloadLink { get; set; }
		}

		[Headers("Authorization: Bearer")]
		internal interface IDocumentApi
		{
			/// <summary>
			/// projectCode and documentId are bound by name to the route's placeholders, or to the
			/// query string where no placeholder matches them.
			/// </summary>
			[Get(RestApiRoutes.Document)]
			Task<DocumentInfo> GetDocumentInfoAsync(string projectCode, string documentId, CancellationToken cancellationToken);
		}
	}
}
