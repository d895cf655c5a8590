using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Compatibility
{
	/// <summary>
	/// Reads which app versions the server accepts.
	/// </summary>
	public interface IRestApiCompatibilityService
	{
		Task<IAppCompatibility> GetAppCompatibilityAsync(CancellationToken? cancellationToken = null);
	}
}
