/*
 * Works out which team and users a form should be assigned to when an automation rule fires,
 * checks that the current user may assign the form to that team, and then sets the assignee. The
 * form and its latest status history come from either a status-change or a form-created event. The
 * target depends on the rule action: fixed team and user ids in the rule options, the latest
 * values of chosen form fields, or the current controller of the form's process. Realm lookups run
 * inside the project's realm-thread callback. Realm entities are converted with one shared
 * conversion context, which is disposed once the action ends.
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
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Assignee;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Process;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Query;
using Realms;

namespace Business.Daemon.Automation.Action
{
    /// <summary>
    /// Automation action that sets a form's assignee; the base class receives the logger, the rule
    /// action and the semaphore.
    /// </summary>
    internal class AssignFormAutomationAction : AbstractAutomationAction, IAssignFormAutomationAction
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IFormPermissionService _formPermissionService;
        private readonly IFormAssigneeService _formAssigneeService;
        private readonly IFormStatusService _formStatusService;
        private readonly IProcessService _processService;
        private readonly IProcessControllerService _processControllerService;
        /// <summary>
        /// Turns a field template's stored FieldType string into the content type that selects the
        /// metadata shape.
        /// </summary>
        private readonly IEnumConverter<FormFieldTemplateContentType> _formFieldTemplateContentTypeEnumConverter;
        /// <summary>
        /// Parses a field history's JSON metadata into the typed metadata object for the given
        /// content type.
        /// </summary>
        private readonly IFormFieldHistoryMetaDataConverter _formFieldHistoryMetaDataConverter;

        /// <summary>
        /// Every dependency is checked with AssertNotNull before any field is assigned, so a
        /// missing service fails at construction and not during an event.
        /// </summary>
        public AssignFormAutomationAction(
            ILogger logger,
            AutomationRuleAction automationRuleAction,
            SemaphoreSlim semaphore,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IFormPermissionService formPermissionService,
            IFormAssigneeService formAssigneeService,
            IFormStatusService formStatusService,
            IProcessService processService,
            IProcessControllerService processControllerService,
            IEnumConverter<FormFieldTemplateContentType> formFieldTemplateContentTypeEnumConverter,
            IFormFieldHistoryMetaDataConverter formFieldHistoryMetaDataConverter
        ) : base(
            logger,
            automationRuleAction,
            semaphore
        )
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            formAssigneeService.AssertNotNull(nameof(formAssigneeService));
            formStatusService.AssertNotNull(nameof(formStatusService));
            processService.AssertNotNull(nameof(processService));
            processControllerService.AssertNotNull(nameof(processControllerService));
            formFieldTemplateContentTypeEnumConverter.AssertNotNull(nameof(formFieldTemplateContentTypeEnumConverter));
            formFieldHistoryMetaDataConverter.AssertNotNull(nameof(formFieldHistoryMetaDataConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _formPermissionService = formPermissionService;
            _formAssigneeService = formAssigneeService;
            _formStatusService = formStatusService;
            _processService = processService;
            _processControllerService = processControllerService;
            _formFieldTemplateContentTypeEnumConverter = formFieldTemplateContentTypeEnumConverter;
            _formFieldHistoryMetaDataConverter = formFieldHistoryMetaDataConverter;
        }

        /// <summary>
        /// Resolves the form, chooses the assignee team and users by rule action, runs two
        /// permission checks, then calls the assignee service; any failed step throws and no
        /// assignee is set.
        /// </summary>
        protected override async Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule)
        {
            var form = default(IForm);
            var formStatusHistory = default(IFormStatusHistory);
            {
                // A status-change event already carries the history that triggered it, so no
                // lookup is needed.
                if (eventArg is FormStatusChangedTypeAutomationEventArgument formStatusEventArg)
                {
                    form = formStatusEventArg.Form;
                    formStatusHistory = formStatusEventArg.FormStatusHistory;
                }
                else if (eventArg is FormCreatedTypeAutomationEventArgument formCreatedEventArg)
                {
                    form = formCreatedEventArg.Form;
                    // A created event has no history attached, so the first value of the
                    // latest-history observable is used; this is null if the sequence completes
                    // empty.
                    formStatusHistory = await _formStatusService.ObserveLatestFormStatusHistory(form).FirstOrDefaultAsync();
                }
                else throw new UnsupportedEventArgumentException();
            }

            // The process aggregate supplies the location, drawing and process for the permission
            // context and the process for the controller lookup.
            var processAggregate = await _processService.GetProcessFromFormAsync(form);
            // One conversion context is shared by every entity conversion below and disposed in
            // the finally block.
            var conversionContext = ConversionContext.CreateNew();
            try
            {
                var team = default(ITeam);
                var users = default(IEnumerable<IUser>);
                // Both a team option and a user option must be present; if either is missing, this
                // branch is skipped and the later checks fail on the action, so
                // UnsupportedActionOptionException is thrown.
                if (rule.Action == AutomationRuleAction.AssignForm &&
                    rule.Options.FirstOrDefault(x => x is ITeamTypeAutomationRuleOption) is ITeamTypeAutomationRuleOption teamTypeOption &&
                    rule.Options.FirstOrDefault(x => x is IUserTypeAutomationRuleOption) is IUserTypeAutomationRuleOption userTypeOption)
                {
                    // Requires exactly one team id; an empty id list also fails this check.
                    if (teamTypeOption.TeamIds.Count() != 1) throw new InvalidActionOptionException("More than one team id in team type option.");

                    // team and users are captured from inside the realm callback; conversions are
                    // resolved synchronously with .Result because the callback is not async.
                    await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        var teamId = teamTypeOption.TeamIds.FirstOrDefault();
                        var realmTeam = realm.Find<RealmTeam>(teamId);
                        if (realmTeam != null)
                        {
                            team = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
                        }

                        // Each user id maps to its realm user or null; null is kept in place so
                        // that unknown ids can be detected after the callback returns.
                        var usersQuery = userTypeOption.UserIds.Select(id => realm.Find<RealmUser>(id));
                        var enumerableUsers = usersQuery.ToList().Select(realmUser => realmUser != null ? _userEntityConverter.Convert(realmUser, conversionContext).ResolveAsync().Result : null);
                        users = new ReadOnlyCollection<IUser>(enumerableUsers.ToList());
                    });

                    // An unknown team or any unknown user id rejects the rule and lists the ids;
                    // e.g. UserIds [a, b] with b not stored gives users [A, null] and throws.
                    if (team == null || users.Contains(null)) throw new InvalidActionOptionException(
                        "Could not find team or user.\n" +
                        $"TeamIds: {string.Join(", ", teamTypeOption.TeamIds)}\n" +
                        $"UserIds: {string.Join(", ", userTypeOption.UserIds)}"
                    );
                }
                else if (rule.Action == AutomationRuleAction.AssignFormByFormField &&
                    rule.Options.FirstOrDefault(x => x is IFormFieldTypeAutomationRuleOption) is IFormFieldTypeAutomationRuleOption formFieldTypeOption)
                {
                    // Field-driven assignment: reads the latest value of each referenced form
                    // field and collects one team id and any number of user ids from them.
                    await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // teamId holds one value that later fields may overwrite, while userIds
                        // gathers ids from every field in VersionReferenceIds order.
                        var teamId = default(string);
                        var userIds = new List<string>();

                        foreach (var versionReference in formFieldTypeOption.VersionReferenceIds)
                        {
                            // Picks this form's newest history for the field: ReceivedDate
                            // descending with null treated as MaxValue, so a record without
                            // ReceivedDate sorts first, then CreatedDate breaks ties.
                            var formFieldHistory = new ExtendedRealmQuery<RealmFormFieldHistory>(realm).Where(x =>
                                x.FormFieldTemplate.VersionReference == versionReference &&
                                x.FormId == form.Id
                            ).ToList().OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.CreatedDate).FirstOrDefault();

                            // A field with no history for this form adds nothing and is skipped.
                            if (formFieldHistory != null)
                            {
                                var contentType = _formFieldTemplateContentTypeEnumConverter.FromString(formFieldHistory.FormFieldTemplate.FieldType);
                                switch (contentType)
                                {
                                    // Created-by-user and user-list fields each add one user id,
                                    // which may be null; nulls are dropped when users are
                                    // filtered.
                                    case FormFieldTemplateContentType.CreatedByUser:
                                    {
                                        var metaData = (ICreatedByUserFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formFieldHistory.Meta, contentType).ResolveAsync().Result;
                                        userIds.Add(metaData.UserId);
                                        break;
                                    }
                                    case FormFieldTemplateContentType.CreatedByTeam:
                                    {
                                        var metaData = (ICreatedByTeamFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formFieldHistory.Meta, contentType).ResolveAsync().Result;
                                        // A null TeamId keeps the earlier value, so the last field
                                        // with a non-null team id decides the team.
                                        teamId = metaData.TeamId ?? teamId;
                                        break;
                                    }
                                    case FormFieldTemplateContentType.UserList:
                                    {
                                        var metaData = (IUserListFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formFieldHistory.Meta, contentType).ResolveAsync().Result;
                                        userIds.Add(metaData.UserId);
                                        break;
                                    }
                                    case FormFieldTemplateContentType.TeamList:
                                    {
                                        var metaData = (ITeamListFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formFieldHistory.Meta, contentType).ResolveAsync().Result;
                                        teamId = metaData.TeamId ?? teamId;
                                        break;
                                    }
                                    // Any other content type aborts the whole action with a plain
                                    // Exception.
                                    default:
                                        throw new Exception($"Incorrect content type of [{contentType}], " +
                                                            $"expect [{FormFieldTemplateContentType.UserList}] or [{FormFieldTemplateContentType.TeamList}].");
                                }
                            }
                        }

                        if (teamId != null && realm.Find<RealmTeam>(teamId) is RealmTeam realmTeam)
                        {
                            // teamId comes from field metadata. An id with no stored team is
                            // treated like no team found, so team and users stay null.
                            team = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
                            // Keeps only non-null ids that have a RealmTeamUser row for the
                            // resolved team, in collection order; e.g. userIds [u1, null, u2] with
                            // only u2 in the team gives [u2].
                            users = userIds.Where(userId => userId != null && realm.All<RealmTeamUser>().Where(x => x.UserId == userId && x.TeamId == team.Id).FirstOrDefault() != null).Select(x => _userEntityConverter.Convert(realm.Find<RealmUser>(x), conversionContext).ResolveAsync().Result).ToList();
                        }
                    });
                }
                else if (rule.Action == AutomationRuleAction.AssignFormToController)
                {
                    // Assigns to the team of the process's current controller; users stay null,
                    // and with no controller team is null too.
                    var processController = await _processControllerService.GetCurrentControllerAsync(processAggregate.Process);
                    team = processController?.Team;
                }
                else throw new UnsupportedActionOptionException();

                // Built from the current session and the form's process aggregate so that both
                // permission queries judge the same situation.
                var globalPermissionContext = new GlobalPermissionContext
                {
                    Project = _businessContextManager.CurrentProject,
                    User = _businessContextManager.CurrentUser,
                    Team = _businessContextManager.CurrentTeam,
                    Location = processAggregate.Location,
                    Drawing = processAggregate.Drawing,
                    Process = processAggregate.Process,
                    Form = form,
                    FormLatestFormStatusHistory = formStatusHistory,
                };

                // Only the first value of the permission observable is used; false stops the
                // action before any assignee change.
                var permission = await _formPermissionService.IsActionAllowed(FormPermissionAction.Assign, globalPermissionContext).FirstAsync();
                if (!permission) throw new PermissionDeniedException();

                // A second check filters on the chosen team's profile; when no team was chosen the
                // filter receives null and decides alone.
                var teamProfileExpression = await _formPermissionService.ActionOptionFilter<ITeamProfile>(FormPermissionAction.Assign, globalPermissionContext).FirstAsync();
                if (!teamProfileExpression(team?.TeamProfile)) throw new PermissionDeniedException();

                // users may be null here in the controller and field branches; only team and users
                // are passed to the service.
                await _formAssigneeService.SetAssigneeAsync(form, new AssigneeUpdateInfo
                {
                    AssignedTeam = team,
                    AssignedUsers = users,
                });
            }
            finally
            {
                // Runs on success and on every exception above, so conversions made inside the
                // realm callbacks never keep the context alive.
                conversionContext?.Dispose();
            }
        }
    }
}
