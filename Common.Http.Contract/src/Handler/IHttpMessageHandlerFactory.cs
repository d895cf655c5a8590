using System.Net.Http;

namespace Common.Http.Contract.Handler
{
	/// <summary>
	/// Creates the innermost handler that sends the requests.
	/// </summary>
	public interface IHttpMessageHandlerFactory
	{
		HttpMessageHandler Create();
	}
}
