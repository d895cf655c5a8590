using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.Permission
{
	/// <summary>
	/// The permission rules of a project, by team.
	/// </summary>
	public interface IPermissionRuleSet
	{
		IDictionary<ITeam, IEnumerable<IPermissionRule>> Rules { get; }
	}
}
