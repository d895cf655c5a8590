/*
 * Fetches a project's permission rules as a JSON map from team id to rule list and reshapes it
 * into a PermissionRuleSet keyed by ITeam. Each key becomes a Team holding only its Id, and each
 * rule list is exposed as IPermissionRule. Conditions and options share the Condition shape.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Permission;
using Refit;

namespace Data.RestApi.Service.Permission
{
	/// <summary>
	/// Reads the permission rules of a project; the server lists them by team id.
	/// </summary>
	public class RestApiPermissionService : IRestApiPermissionService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiPermissionService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private IPermissionApi Api => RestApiClient.For<IPermissionApi>(_httpClientFactory);

		public async Task<IPermissionRuleSet> GetPermissionsAsync(string projectCode, CancellationToken? cancellationToken = null)
		{
			var rulesByTeamId = await Api.GetPermissionsAsync(projectCode, cancellationToken ?? CancellationToken.None);

			// For example, {"t1": [r1, r2]} gives one entry, Team { Id = "t1" } mapped to a
			// two-rule sequence. Team does not override equality, so keys compare by reference: a
			// new Team with the same Id will not find an entry, and callers have to enumerate.
			// Cast runs lazily over the deserialized list.
			return new PermissionRuleSet
			{
				Rules = rulesByTeamId.ToDictionary(kvp => (ITeam)new Team { Id = kvp.Key }, kvp => kvp.Value.Cast<IPermissionRule>())
			};
		}

		internal class PermissionRuleSet : IPermissionRuleSet
		{
			public IDictionary<ITeam, IEnumerable<IPermissionRule>> Rules { get; set; }
		}

		internal class Team : ITeam
		{
			public string Id { get; set; }
		}

		internal class PermissionRule : IPermissionRule
		{
			public string Id { get; set; }
			public string Effect { get; set; }
			public string Action { get; set; }
			public string Resource { get; set; }
			public List<Condition> PermissionConditions { get; set; } = new List<Condition>();
			public List<Condition> PermissionOptions { get; set; } = new List<Condition>();

			public IEnumerable<ICondition> Conditions => PermissionConditions;
			public IEnumerable<IOption> Options => PermissionOptions;
		}

		/// <summary>
		/// Conditions and options share one shape: a type and its values.
		/// </summary>
		internal class Condition : ICondition, IOption
		{
			public string Type { get; set; }
			public IEnumerable<string> Value { get; set; } = new List<string>();
		}

		[Headers("Authorization: Bearer")]
		internal interface IPermissionApi
		{
			[Get(RestApiRoutes.Permissions)]
			Task<Dictionary<string, List<PermissionRule>>> GetPermissionsAsync(string projectCode, CancellationToken cancellationToken);
		}
	}
}
