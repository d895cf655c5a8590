using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.AutomationRule
{
	/// <summary>
	/// Reads the automation rules of a project.
	/// </summary>
	public interface IRestApiAutomationRuleService
	{
		Task<IEnumerable<IAutomationRule>> GetAutomationRulesAsync(string projectCode, CancellationToken? cancellationToken = null);
	}
}
