using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.Permission
{
	/// <summary>
	/// A permission rule option: its type and values.
	/// </summary>
	public interface IOption
	{
		string Type { get; }

		IEnumerable<string> Value { get; }
	}
}
