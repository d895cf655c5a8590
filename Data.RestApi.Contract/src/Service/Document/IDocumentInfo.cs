namespace Data.RestApi.Contract.Service.Document
{
	/// <summary>
	/// Where a document's file can be downloaded.
	/// </summary>
	public interface IDocumentInfo
	{
		string FileDownloadLink { get; }
	}
}
