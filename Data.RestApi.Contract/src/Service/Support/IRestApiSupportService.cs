using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Data.RestApi.Contract.Model.Support;

namespace Data.RestApi.Contract.Service.Support
{
	/// <summary>
	/// Reads and adds the current user's support provider settings.
	/// </summary>
	public interface IRestApiSupportService
	{
		Task AddCurrentUserConfigurationAsync(string provider, IDictionary<string, object> configuration, CancellationToken? cancellationToken = null);

		Task<IEnumerable<ISupportConfiguration>> GetCurrentUserConfigurationsAsync(CancellationToken? cancellationToken = null);
	}
}
