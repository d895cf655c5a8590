using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Data.RestApi.Contract.Model.Project;

namespace Data.RestApi.Contract.Service.Project
{
	/// <summary>
	/// Lists the projects of a user.
	/// </summary>
	public interface IRestApiProjectService
	{
		Task<IEnumerable<IProjectInfo>> GetUserProjectsAsync(string userId, CancellationToken? cancellationToken = null);
	}
}
