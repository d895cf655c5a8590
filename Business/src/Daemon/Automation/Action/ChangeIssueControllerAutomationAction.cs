/*
 * Sets the controlling team of an issue when an automation rule fires on an issue-created or
 * issue-status-changed event. InvokeAsyncInternal first takes the issue and its latest status
 * history from the event. It then picks the team in one of two ways: from the single team id in
 * the rule's team option, or from the newest team-typed field history entries of the issue, read
 * on the project Realm thread. Both conversions share one ConversionContext that lives for the
 * whole call. After that it reloads the issue aggregate and builds a permission context. Only when
 * both permission checks pass does it hand the team to the controller service.
 */
using System;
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
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Daemon.Automation.EventEmitter;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Realms;

namespace Business.Daemon.Automation.Action
{
    internal class ChangeIssueControllerAutomationAction :
        AbstractAutomationAction, IChangeIssueControllerAutomationAction
    {
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateEntityConverter;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly IIssueService _issueService;
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueControllerService _issueControllerService;
        private readonly IEnumConverter<IssueFieldTemplateContentType> _issueFieldTemplateContentTypeEnumConverter;
        private readonly IIssueFieldHistoryMetaDataConverter _issueFieldHistoryMetaDataConverter;

        /// <summary>
        /// Each dependency is checked with AssertNotNull before being stored; logger, rule action
        /// and semaphore go to the base class.
        /// </summary>
        public ChangeIssueControllerAutomationAction(
            ILogger logger,
            AutomationRuleAction automationRuleAction,
            SemaphoreSlim semaphore,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateEntityConverter,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IIssuePermissionService issuePermissionService,
            IIssueService issueService,
            IIssueStatusService issueStatusService,
            IIssueControllerService issueControllerService,
            IEnumConverter<IssueFieldTemplateContentType> issueFieldTemplateContentTypeEnumConverter,
            IIssueFieldHistoryMetaDataConverter issueFieldHistoryMetaDataConverter) : base(logger, automationRuleAction, semaphore)
        {
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            issueFieldTemplateEntityConverter.AssertNotNull(nameof(issueFieldTemplateEntityConverter));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            issueService.AssertNotNull(nameof(issueService));
            issueStatusService.AssertNotNull(nameof(issueStatusService));
            issueControllerService.AssertNotNull(nameof(issueControllerService));
            issueFieldTemplateContentTypeEnumConverter.AssertNotNull(nameof(issueFieldTemplateContentTypeEnumConverter));
            issueFieldHistoryMetaDataConverter.AssertNotNull(nameof(issueFieldHistoryMetaDataConverter));

            _teamEntityConverter = teamEntityConverter;
            _issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _issuePermissionService = issuePermissionService;
            _issueService = issueService;
            _issueStatusService = issueStatusService;
            _issueControllerService = issueControllerService;
            _issueFieldTemplateContentTypeEnumConverter = issueFieldTemplateContentTypeEnumConverter;
            _issueFieldHistoryMetaDataConverter = issueFieldHistoryMetaDataConverter;
        }

        protected override async Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule)
        {
            // Starts null and is assigned only inside the Realm-thread lambdas; the field-based
            // branch can leave it null, and that null then reaches the option filter and
            // SetControllerAsync.
            ITeam controllingTeam = null;
            IIssue issue;
            IIssueStatusHistory issueStatusHistory;

            switch (eventArg)
            {
                case IssueStatusChangedTypeAutomationEventArgument issueStatusChangedEventArg:
                    issue = issueStatusChangedEventArg.Issue;
                    issueStatusHistory = issueStatusChangedEventArg.IssueStatusHistory;
                    break;

                case IssueCreatedTypeAutomationEventArgument issueCreatedEventArg:
                    issue = issueCreatedEventArg.Issue;
                    // A created event carries no status history, so the first value of the
                    // latest-history observable is awaited; FirstOrDefaultAsync yields null if the
                    // observable completes without a value.
                    issueStatusHistory = await _issueStatusService.ObserveLatestIssueStatusHistory(issue).FirstOrDefaultAsync();
                    break;

                default:
                    // Any other event type is rejected before any Realm access or permission
                    // check.
                    throw new UnsupportedEventArgumentException();
            }

            // Team and field-template conversions below share this context, and the using block
            // disposes it even when a branch throws.
            using (var conversionContext = ConversionContext.CreateNew())
            {
                // The branch is chosen by rule.Action, and only the first option of the matching
                // type is read. If the action matches but no such option exists, control falls to
                // the final else and UnsupportedActionOptionException.
                if (rule.Action is AutomationRuleAction.ChangeIssueController
                    && rule.Options.FirstOrDefault(x => x is ITeamTypeAutomationRuleOption) is ITeamTypeAutomationRuleOption teamTypeOption)
                {
                    // The team option must hold exactly one id; both zero ids and two or more ids
                    // throw here.
                    if (teamTypeOption.TeamIds.Count() != 1)
                    {
                        throw new InvalidActionOptionException("More than one team id in team type option.");
                    }

                    // Realm objects are touched only inside this lambda on the Realm thread, and
                    // the converted team is waited on with .Result there, so the value is ready
                    // once the await returns.
                    await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        var realmTeam = realm.Find<RealmTeam>(teamTypeOption.TeamIds.FirstOrDefault());

                        if (realmTeam == null)
                        {
                            // An unknown id leaves controllingTeam null, which is turned into an
                            // exception right after the lambda.
                            return;
                        }

                        controllingTeam = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
                    });

                    if (controllingTeam is null)
                    {
                        throw new InvalidActionOptionException($"Could not find team.\nTeamId: {string.Join(", ", teamTypeOption.TeamIds)}\n");
                    }
                }
                else if (rule.Action is AutomationRuleAction.ChangeIssueControllerByIssueField
                    && rule.Options.FirstOrDefault(x => x is IIssueFieldTypeAutomationRuleOption) is IIssueFieldTypeAutomationRuleOption issueFieldTypeOption)
                {
                    await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // teamId is carried across all version references, and a later reference
                        // with a non-null TeamId overrides an earlier one. For example, references
                        // A and B yielding "t1" and null give "t1", while "t1" and "t2" give "t2".
                        string teamId = null;

                        foreach (var versionReference in issueFieldTypeOption.VersionReferenceIds)
                        {
                            // Rows are filtered by reference and issue, then materialized with
                            // ToList because the ordering runs in memory. A row without
                            // ReceivedDate counts as MaxValue and so ranks above every received
                            // row; ties fall to the newest CreatedDate.
                            var versionIssueFieldHistory = realm
                                .All<RealmIssueFieldHistory>()
                                .Where(x => x.IssueFieldVersionReference == versionReference && x.IssueId == issue.Id)
                                .ToList()
                                .OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue)
                                .ThenByDescending(x => x.CreatedDate)
                                .FirstOrDefault();
                            // A reference with no history row for this issue adds nothing and
                            // leaves teamId unchanged.
                            if (versionIssueFieldHistory != null)
                            {
                                var realmIssueFieldTemplate = versionIssueFieldHistory.IssueFieldTemplate;
                                // FieldType is stored as a string on the Realm template and is
                                // mapped to the enum before the content-type check.
                                var issueFieldTemplateContentType = _issueFieldTemplateContentTypeEnumConverter.FromString(realmIssueFieldTemplate.FieldType);
                                if (issueFieldTemplateContentType == IssueFieldTemplateContentType.TeamList || issueFieldTemplateContentType == IssueFieldTemplateContentType.CreatedByTeam)
                                {
                                    var issueFieldTemplate = _issueFieldTemplateEntityConverter.Convert(realmIssueFieldTemplate, conversionContext).ResolveAsync().Result;
                                    switch (issueFieldTemplateContentType)
                                    {
                                        case IssueFieldTemplateContentType.CreatedByTeam:
                                            // The meta JSON is parsed for this content type and
                                            // cast with as; ?? keeps the earlier teamId when the
                                            // parsed TeamId is null.
                                            teamId = (_issueFieldHistoryMetaDataConverter.FromJson(versionIssueFieldHistory.Meta, issueFieldTemplateContentType).ResolveAsync().Result as ICreatedByTeamIssueFieldHistoryMetaData).TeamId ?? teamId;
                                            break;

                                        case IssueFieldTemplateContentType.TeamList:
                                            teamId = (_issueFieldHistoryMetaDataConverter.FromJson(versionIssueFieldHistory.Meta, issueFieldTemplateContentType).ResolveAsync().Result as ITeamListIssueFieldHistoryMetaData).TeamId ?? teamId;
                                            break;
                                    }
                                }
                                else
                                {
                                    // A referenced field of any other content type aborts the
                                    // whole action, even if earlier references already produced a
                                    // team.
                                    throw new Exception($"Incorrect content type of [{issueFieldTemplateContentType}], expect [{IssueFieldTemplateContentType.TeamList}] or [{IssueFieldTemplateContentType.CreatedByTeam}].");
                                }
                            }
                        }

                        // Unlike the team-option branch, finding no team id or no matching
                        // RealmTeam here returns quietly and leaves controllingTeam null.
                        if (teamId is null)
                        {
                            return;
                        }

                        var realmTeam = realm.Find<RealmTeam>(teamId);
                        if (realmTeam == null)
                        {
                            return;
                        }

                        controllingTeam = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
                    });
                }
                else
                {
                    throw new UnsupportedActionOptionException();
                }

                // The aggregate is loaded again by id, so location, drawing and issue come from
                // the service rather than from the event's copy.
                var issueAggregate = await _issueService.GetIssueFromIdAsync(issue.Id);
                // Project, user and team come from the current business context, while the status
                // history is the one taken from the event or looked up above.
                var globalPermissionContext = new GlobalPermissionContext
                {
                    Project = _businessContextManager.CurrentProject,
                    User = _businessContextManager.CurrentUser,
                    Team = _businessContextManager.CurrentTeam,
                    Location = issueAggregate.Location,
                    Drawing = issueAggregate.Drawing,
                    Issue = issueAggregate.Issue,
                    IssueLatestIssueStatusHistory = issueStatusHistory
                };

                // The first check asks whether changing the controller is allowed at all in this
                // context; only its first emitted value is used.
                if (!await _issuePermissionService.IsActionAllowed(IssuePermissionAction.ChangeController, globalPermissionContext).FirstAsync())
                {
                    throw new PermissionDeniedException();
                }

                // The second check takes the first emitted predicate and applies it to the chosen
                // team's profile; a null team passes null to the predicate.
                if (!(await _issuePermissionService.ActionOptionFilter<ITeamProfile>(IssuePermissionAction.ChangeController, globalPermissionContext).FirstAsync())(controllingTeam?.TeamProfile))
                {
                    throw new PermissionDeniedException();
                }

                // Runs only after both checks pass and targets the freshly loaded issue; a null
                // team can reach this call only from the field-based branch.
                await _issueControllerService.SetControllerAsync(issueAggregate.Issue, controllingTeam);
            }
        }
    }
}
