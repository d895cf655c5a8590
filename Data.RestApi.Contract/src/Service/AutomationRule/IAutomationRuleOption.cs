using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.AutomationRule
{
	/// <summary>
	/// An automation rule action option: its type and values.
	/// </summary>
	public interface IAutomationRuleOption
	{
		string Type { get; }

		IEnumerable<string> Value { get; }
	}
}
