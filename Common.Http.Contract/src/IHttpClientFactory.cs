using System.Net.Http;

namespace Common.Http.Contract
{
	/// <summary>
	/// Creates HttpClients over the given handler, or over a handler of its own.
	/// </summary>
	public interface IHttpClientFactory
	{
		HttpClient Create();

		HttpClient Create(HttpMessageHandler handler);
	}
}
