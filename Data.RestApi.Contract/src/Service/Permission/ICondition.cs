using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.Permission
{
	/// <summary>
	/// A permission rule condition: its type and the values it matches.
	/// </summary>
	public interface ICondition
	{
		string Type { get; }

		IEnumerable<string> Value { get; }
	}
}
