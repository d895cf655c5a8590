/*
 * Assigns an issue to a team and, optionally, users when an automation rule fires on issue
 * creation or a status change. The issue and its latest status history come from the event
 * argument. The rule's action then decides where the assignee comes from: fixed team and user
 * options, the issue's own field history, or the issue's current controller. Team and user lookups
 * run in a delegate on the project's Realm thread and write into locals captured from the outer
 * method. Permission to assign, and to assign that team, is checked before the assignee service is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Option;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Assignee;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Query;
using Realms;

namespace Business.Daemon.Automation.Action
{
	/// <summary>
	/// Automation action that works out an assignee for the issue in an incoming event, checks
	/// assign permissions and sets the assignee.
	/// </summary>
	internal class AssignIssueAutomationAction : AbstractAutomationAction, IAssignIssueAutomationAction
	{
		private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;

		private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

		private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateEntityConverter;

		private readonly IBusinessContextManager _businessContextManager;

		private readonly IProjectContextProvider _projectContextProvider;

		private readonly IIssueService _issueService;

		private readonly IIssueStatusService _issueStatusService;

		private readonly IIssuePermissionService _issuePermissionService;

		private readonly IIssueAssigneeService _issueAssigneeService;

		private readonly IIssueControllerService _issueControllerService;

		private readonly IIssueFieldHistoryMetaDataConverter _issueFieldHistoryMetaDataConverter;

		/// <summary>
		/// Every dependency is asserted non-null before it is stored; the logger, action kind and
		/// semaphore go to the base class.
		/// </summary>
		public AssignIssueAutomationAction(ILogger logger, AutomationRuleAction automationRuleAction, SemaphoreSlim semaphore, IEntityConverter<RealmUser, IUser> userEntityConverter, IEntityConverter<RealmTeam, ITeam> teamEntityConverter, IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateEntityConverter, IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IIssueService issueService, IIssueStatusService issueStatusService, IIssuePermissionService issuePermissionService, IIssueAssigneeService issueAssigneeService, IIssueControllerService issueControllerService, IIssueFieldHistoryMetaDataConverter issueFieldHistoryMetaDataConverter)
			: base(logger, automationRuleAction, semaphore)
		{
			ArgumentHelperExtensions.AssertNotNull(userEntityConverter, "userEntityConverter");
			ArgumentHelperExtensions.AssertNotNull(teamEntityConverter, "teamEntityConverter");
			ArgumentHelperExtensions.AssertNotNull(issueFieldTemplateEntityConverter, "issueFieldTemplateEntityConverter");
			ArgumentHelperExtensions.AssertNotNull(businessContextManager, "businessContextManager");
			ArgumentHelperExtensions.AssertNotNull(projectContextProvider, "projectContextProvider");
			ArgumentHelperExtensions.AssertNotNull(issueService, "issueService");
			ArgumentHelperExtensions.AssertNotNull(issueStatusService, "issueStatusService");
			ArgumentHelperExtensions.AssertNotNull(issuePermissionService, "issuePermissionService");
			ArgumentHelperExtensions.AssertNotNull(issueAssigneeService, "issueAssigneeService");
			ArgumentHelperExtensions.AssertNotNull(issueControllerService, "issueControllerService");
			ArgumentHelperExtensions.AssertNotNull(issueFieldHistoryMetaDataConverter, "issueFieldHistoryMetaDataConverter");
			_userEntityConverter = userEntityConverter;
			_teamEntityConverter = teamEntityConverter;
			_issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
			_businessContextManager = businessContextManager;
			_projectContextProvider = projectContextProvider;
			_issueService = issueService;
			_issueStatusService = issueStatusService;
			_issuePermissionService = issuePermissionService;
			_issueAssigneeService = issueAssigneeService;
			_issueControllerService = issueControllerService;
			_issueFieldHistoryMetaDataConverter = issueFieldHistoryMetaDataConverter;
		}

		/// <summary>
		/// Gets the issue and its status history, resolves team and users from the rule, checks
		/// assign permissions, then calls the assignee service. Any mismatch or failed check ends
		/// in an exception.
		/// </summary>
		protected override async Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule)
		{
			// Both stay null unless a branch below sets them; the Realm delegates assign them from
			// inside their closures.
			ITeam team = null;
			IEnumerable<IUser> users = null;
			IIssue issue;
			IIssueStatusHistory issueStatusHistory;
			if (eventArg is IssueStatusChangedTypeAutomationEventArgument issueStatusChangedTypeAutomationEventArgument)
			{
				issue = issueStatusChangedTypeAutomationEventArgument.Issue;
				issueStatusHistory = issueStatusChangedTypeAutomationEventArgument.IssueStatusHistory;
			}
			else if (eventArg is IssueCreatedTypeAutomationEventArgument issueCreatedTypeAutomationEventArgument)
			{
				issue = issueCreatedTypeAutomationEventArgument.Issue;
				// A created issue carries no status history in its argument, so the latest one is
				// read from the stream; this is null if the stream completes without a value.
				issueStatusHistory = await _issueStatusService.ObserveLatestIssueStatusHistory(issue).FirstOrDefaultAsync();
			}
			else
			{
				throw new UnsupportedEventArgumentException();
			}
			// One conversion context is shared by all entity conversions in this call and is
			// disposed in the finally block.
			ConversionContext conversionContext = ConversionContext.CreateNew();
			try
			{
				// This branch runs only when both a team option and a user option are present.
				// Otherwise control falls through the later checks and ends in
				// UnsupportedActionOptionException.
				if (rule.Action == AutomationRuleAction.AssignIssue
					&& rule.Options.FirstOrDefault((IAutomationRuleOption x) => x is ITeamTypeAutomationRuleOption) is ITeamTypeAutomationRuleOption teamTypeOption
					&& rule.Options.FirstOrDefault((IAutomationRuleOption x) => x is IUserTypeAutomationRuleOption) is IUserTypeAutomationRuleOption userTypeOption)
				{
					// Exactly one team id is accepted, so an empty list is rejected here as well
					// as two or more.
					if (teamTypeOption.TeamIds.Count() != 1)
					{
						throw new InvalidActionOptionException("More than one team id in team type option.");
					}
					await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(delegate(Realm realm)
					{
						string id = teamTypeOption.TeamIds.FirstOrDefault();
						RealmTeam realmTeam = realm.Find<RealmTeam>(id);
						if (realmTeam != null)
						{
							// The conversion is awaited synchronously through Result, so it
							// finishes before the delegate returns.
							team = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
						}
						// Each user id maps to one entry in the same order; an id with no stored
						// user yields a null entry instead of being dropped.
						IEnumerable<IUser> enumerable2 = from realmUser in (from userId in userTypeOption.UserIds
							select realm.Find<RealmUser>(userId)).ToList()
							select (realmUser != null) ? _userEntityConverter.Convert(realmUser, conversionContext).ResolveAsync().Result : null;
						users = new ReadOnlyCollection<IUser>(enumerable2.ToList());
					});
					// A missing team or any unresolved user id aborts the action. An empty user id
					// list gives an empty collection and passes.
					if (team == null || users.Contains(null))
					{
						throw new InvalidActionOptionException("Could not find team or user.\nTeamIds: " + string.Join(", ", teamTypeOption.TeamIds) + "\nUserIds: " + string.Join(", ", userTypeOption.UserIds));
					}
				}
				else if (rule.Action == AutomationRuleAction.AssignIssueByIssueField
					&& rule.Options.FirstOrDefault((IAutomationRuleOption x) => x is IIssueFieldTypeAutomationRuleOption) is IIssueFieldTypeAutomationRuleOption issueFieldTypeOption)
				{
					await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(delegate(Realm realm)
					{
						// Holds the chosen team id; user ids from every matching field are
						// collected in the list, duplicates included.
						string text = null;
						List<string> list = new List<string>();
						foreach (string versionReference in issueFieldTypeOption.VersionReferenceIds)
						{
							// The query is materialised and then sorted in memory. A null
							// ReceivedDate counts as DateTimeOffset.MaxValue, so unreceived
							// entries sort first, with CreatedDate breaking ties. The first result
							// is the latest entry for this field on this issue.
							RealmIssueFieldHistory realmIssueFieldHistory = (from x in (from x in new ExtendedRealmQuery<RealmIssueFieldHistory>(realm)
									where x.IssueFieldTemplate.VersionReference == versionReference && x.IssueId == issue.Id
									select x).ToList()
								orderby x.ReceivedDate ?? DateTimeOffset.MaxValue descending, x.CreatedDate descending
								select x).FirstOrDefault();
							if (realmIssueFieldHistory == null)
							{
								// A field with no history for this issue adds nothing.
								continue;
							}
							IIssueFieldTemplate issueFieldTemplate = _issueFieldTemplateEntityConverter.Convert(realmIssueFieldHistory.IssueFieldTemplate, conversionContext).ResolveAsync().Result;
							switch (issueFieldTemplate.ContentType)
							{
							default:
								// Only the four content types below are handled; any other field
								// type stops the whole action.
								throw new Exception($"Incorrect content type of [{issueFieldTemplate.ContentType}], expect [{IssueFieldTemplateContentType.UserList}] or [{IssueFieldTemplateContentType.TeamList}].");
							case IssueFieldTemplateContentType.CreatedByUser:
							{
								ICreatedByUserIssueFieldHistoryMetaData obj = (ICreatedByUserIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(realmIssueFieldHistory.Meta, issueFieldTemplate.ContentType).ResolveAsync().Result;
								list.Add(obj.UserId);
								break;
							}
							case IssueFieldTemplateContentType.UserList:
							{
								IUserListIssueFieldHistoryMetaData obj = (IUserListIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(realmIssueFieldHistory.Meta, issueFieldTemplate.ContentType).ResolveAsync().Result;
								list.Add(obj.UserId);
								break;
							}
							case IssueFieldTemplateContentType.CreatedByTeam:
							{
								ICreatedByTeamIssueFieldHistoryMetaData iCreatedByTeamIssueFieldHistoryMetaData = (ICreatedByTeamIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(realmIssueFieldHistory.Meta, issueFieldTemplate.ContentType).ResolveAsync().Result;
								// A later field overrides an earlier one only when its team id is
								// not null. For example, references [A→T1, B→null, C→T2] give T2,
								// and [A→T1, B→null] give T1.
								text = iCreatedByTeamIssueFieldHistoryMetaData.TeamId ?? text;
								break;
							}
							case IssueFieldTemplateContentType.TeamList:
							{
								ITeamListIssueFieldHistoryMetaData iTeamListIssueFieldHistoryMetaData = (ITeamListIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(realmIssueFieldHistory.Meta, issueFieldTemplate.ContentType).ResolveAsync().Result;
								text = iTeamListIssueFieldHistoryMetaData.TeamId ?? text;
								break;
							}
							}
						}
						if (text == null)
						{
							// With no team id, team and users stay null, and the assignment below
							// goes ahead with both empty.
							return;
						}
						RealmTeam realmTeam = realm.Find<RealmTeam>(text);
						if (realmTeam != null)
						{
							team = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
							// Only non-null user ids that have a RealmTeamUser link to the chosen
							// team are kept. For example, if users U1 and U2 were found but only
							// U1 belongs to the team, users ends up as [U1]. If the team id has no
							// stored team, team and users both stay null.
							users = (from userId in list
								where userId != null && realm.All<RealmTeamUser>().Where((RealmTeamUser x) => x.UserId == userId && x.TeamId == team.Id).FirstOrDefault() != null
								select userId).Select((string x) => _userEntityConverter.Convert(realm.Find<RealmUser>(x), conversionContext).ResolveAsync().Result).ToList();
						}
					});
				}
				else if (rule.Action == AutomationRuleAction.AssignIssueToController)
				{
					// Only a team is assigned here; users stay null. The team is null when there
					// is no current controller.
					team = (await _issueControllerService.GetCurrentControllerAsync(issue))?.Team;
				}
				else
				{
					throw new UnsupportedActionOptionException();
				}
				AssigneeUpdateInfo assigneeInfo = new AssigneeUpdateInfo
				{
					AssignedTeam = team,
					AssignedUsers = users
				};
				// The issue is reloaded as an aggregate so the permission context can include its
				// location and drawing.
				IIssueAggregate issueAggregate = await _issueService.GetIssueFromIdAsync(issue.Id);
				// Permissions are judged for the current project, user and team, together with the
				// issue's latest status history.
				GlobalPermissionContext permissionContext = new GlobalPermissionContext
				{
					Project = _businessContextManager.CurrentProject,
					User = _businessContextManager.CurrentUser,
					Team = _businessContextManager.CurrentTeam,
					Location = issueAggregate.Location,
					Drawing = issueAggregate.Drawing,
					Issue = issueAggregate.Issue,
					IssueLatestIssueStatusHistory = issueStatusHistory
				};
				// Only the first value emitted by the permission stream is used.
				if (!(await _issuePermissionService.IsActionAllowed(IssuePermissionAction.Assign, permissionContext).FirstAsync()))
				{
					throw new PermissionDeniedException();
				}
				// The filter returned for the assign action is applied to the chosen team's
				// profile, and a null team passes null. Both checks must pass before any change is
				// written.
				if (!(await _issuePermissionService.ActionOptionFilter<ITeamProfile>(IssuePermissionAction.Assign, permissionContext).FirstAsync())(team?.TeamProfile))
				{
					throw new PermissionDeniedException();
				}
				await _issueAssigneeService.SetAssigneeAsync(issue, assigneeInfo);
			}
			finally
			{
				// Disposes the shared conversion context on success and on every exception thrown
				// above.
				if (conversionContext != null)
				{
					conversionContext.Dispose();
				}
			}
		}
	}
}
