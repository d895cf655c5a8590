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

		IDownloadHandle DownloadDocument(Uri uri, Func<Stream> streamProvider, CancellationToken? cancellationToken = null, bool disposeStream = true);
	}
}
