using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.AutomationRule
{
	/// <summary>
	/// An automation rule condition: its type and values.
	/// </summary>
	public interface IAutomationRuleCondition
	{
		string Type { get; }

		IEnumerable<string> Value { get; }
	}
}
