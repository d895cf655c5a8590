using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.AutomationRule
{
	/// <summary>
	/// An automation rule: an action done on a trigger, under conditions, with options.
	/// </summary>
	public interface IAutomationRule
	{
		string Id { get; }

		string Trigger { get; }

		string Action { get; }

		IEnumerable<IAutomationRuleCondition> Conditions { get; }

		IEnumerable<IAutomationRuleOption> Options { get; }

		IEnumerable<string> Tags { get; }
	}
}
