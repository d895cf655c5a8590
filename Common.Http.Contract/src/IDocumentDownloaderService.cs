using System;
using System.IO;
using System.Threading;

namespace Common.Http.Contract
{
	/// <summary>
	/// Starts document downloads into a file or a stream.
	/// </summary>
	public interface IDocumentDownloaderService
	{
		IDownloadHandle DownloadDocument(Uri uri, string filePath, CancellationToken? cancellationToken = null);

		IDownloadHandle DownloadDocument(Uri uri, Stream stream, CancellationToken? cancellationToken = null);

		/// <param name="useETagCache">Sends the ETag of the last download of <paramref name="uri"/> and reuses its content when the server answers Not Modified.</param>
		IDownloadHandle DownloadDocument(Uri uri, Func<Stream> streamProvider, CancellationToken? cancellationToken = null, bool disposeStream = true, bool useETagCache = false);
	}
}
