using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Demo
{
	/// <summary>
	/// Asks the server for a demo account.
	/// </summary>
	public interface IRestApiDemoProjectService
	{
		Task<IDemoRequestResult> RequestDemoAccountAsync(DemoRequest request, CancellationToken? cancellationToken = null);
	}
}
