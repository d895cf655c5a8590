using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Permission
{
	/// <summary>
	/// Reads the permission rules of a project.
	/// </summary>
	public interface IRestApiPermissionService
	{
		Task<IPermissionRuleSet> GetPermissionsAsync(string projectCode, CancellationToken? cancellationToken = null);
	}
}
