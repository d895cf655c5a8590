/*
 * Fetches the automation rules of a project code with one authenticated GET and returns them as
 * the contract interfaces. The response is read into concrete AutomationRule and TypedValue
 * objects. The raw condition and option lists are then exposed through the read-only Conditions
 * and Options sequences, which share TypedValue as their element type.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.AutomationRule;
using Refit;

namespace Data.RestApi.Service.AutomationRule
{
	/// <summary>
	/// Reads the automation rules of a project.
	/// </summary>
	public class RestApiAutomationRuleService : IRestApiAutomationRuleService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiAutomationRuleService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IAutomationRuleApi Api => RestApiClient.For<IAutomationRuleApi>(_httpClientFactory);

		public async Task<IEnumerable<IAutomationRule>> GetAutomationRulesAsync(string projectCode, CancellationToken? cancellationToken = null)
		{
			// The List<AutomationRule> from the call is handed back as
			// IEnumerable<IAutomationRule> by covariance, with no copy or mapping.
			return await Api.GetAutomationRulesAsync(projectCode, cancellationToken ?? CancellationToken.None);
		}

		internal class AutomationRule : IAutomationRule
		{
			public string Id { get; set; }
			public string Trigger { get; set; }
			public string Action { get; set; }
			/// <summary>
			/// These lists start empty so Conditions, Options and Tags are not null when the JSON
			/// leaves a field out.
			/// </summary>
			public List<TypedValue> AutomationConditions { get; set; } = new List<TypedValue>();
			public List<TypedValue> AutomationOptions { get; set; } = new List<TypedValue>();
			public IEnumerable<string> Tags { get; set; } = new List<string>();

			public IEnumerable<IAutomationRuleCondition> Conditions => AutomationConditions;
			public IEnumerable<IAutomationRuleOption> Options => AutomationOptions;
		}

		/// <summary>
		/// Conditions and options share one shape: a type and its values.
		/// </summary>
		internal class TypedValue : IAutomationRuleCondition, IAutomationRuleOption
		{
			public string Type { get; set; }
			public IEnumerable<string> Value { get; set; } = new List<string>();
		}

		/// <summary>
		/// Every request from this interface carries the Authorization header declared here.
		/// </summary>
		[Headers("Authorization: Bearer")]
		internal interface IAutomationRuleApi
		{
			[Get(RestApiRoutes.AutomationRules)]
			Task<List<AutomationRule>> GetAutomationRulesAsync(string projectCode, CancellationToken cancellationToken);
		}
	}
}
