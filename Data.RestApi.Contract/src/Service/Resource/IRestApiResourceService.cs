using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Resource
{
	/// <summary>
	/// Gives a project's download address templates by resource type; "{{resource}}"
	/// stands for the resource key.
	/// </summary>
	public interface IRestApiResourceService
	{
		Task<IDictionary<string, string>> GetResourcePresetUrlsAsync(string projectCode, CancellationToken? cancellationToken = null);
	}
}
