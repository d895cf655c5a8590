using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Document
{
	/// <summary>
	/// Reads a document of a project.
	/// </summary>
	public interface IRestApiDocumentService
	{
		Task<IDocumentInfo> GetDocumentInfoAsync(string projectCode, string documentId, CancellationToken? cancellationToken = null);
	}
}
