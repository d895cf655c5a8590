using System.Net.Http;

namespace Common.Http.Contract
{
	/// <summary>
	/// Creates HttpClients that put the access token on Bearer requests.
	/// </summary>
	public interface IAuthenticatedHttpClientFactory
	{
		HttpClient Create();

		HttpClient Create(HttpMessageHandler handler);
	}
}
