using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.Permission
{
	/// <summary>
	/// A permission rule: an effect of an action on a resource type, under conditions and options.
	/// </summary>
	public interface IPermissionRule
	{
		string Id { get; }

		string Effect { get; }

		string Action { get; }

		string Resource { get; }

		IEnumerable<ICondition> Conditions { get; }

		IEnumerable<IOption> Options { get; }
	}
}
