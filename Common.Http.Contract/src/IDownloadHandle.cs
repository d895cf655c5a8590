using System;
using System.Threading.Tasks;
using Common.IO;

namespace Common.Http.Contract
{
	/// <summary>
	/// A running download: its progress, its result once it ended, and a way to stop it.
	/// </summary>
	public interface IDownloadHandle
	{
		BytesTransferStat Stat { get; }

		Result Result { get; }

		Uri Uri { get; }

		Task<Result> Task { get; }

		void Cancel();
	}
}
