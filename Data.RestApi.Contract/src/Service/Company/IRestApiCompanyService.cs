using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Company
{
	/// <summary>
	/// Reads the company of the current server.
	/// </summary>
	public interface IRestApiCompanyService
	{
		Task<ICompanyInformation> GetCompanyInformationAsync(CancellationToken? cancellationToken = null);
	}
}
