using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Dashboard
{
	/// <summary>
	/// Gives the token that opens a project's dashboards.
	/// </summary>
	public interface IRestApiDashboardService
	{
		Task<string> GetDashboardAccessToken(string projectCode, CancellationToken? cancellationToken = null);
	}
}
