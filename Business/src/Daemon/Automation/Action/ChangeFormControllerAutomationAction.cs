/*
 * Sets the controlling team of the process behind a form when an automation rule fires for a form
 * creation or status change. The team comes either from the single team id in the rule's team
 * option or from the latest team-valued form field histories named by the rule's form-field
 * option. Lookups run inside the project's Realm thread callback and hand the converted team out
 * through a captured local. The ChangeController permission and its team-profile filter are
 * checked before the controller is written, and one conversion context serves both team
 * conversions and is disposed in a finally block.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Option;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Model.Team;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Permission.Process;
using Business.Contract.Service.Process;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Team;

namespace Business.Daemon.Automation.Action
{
    /// <summary>
    /// Automation action that handles both ChangeFormController and ChangeFormControllerByFormField
    /// rules; the base class receives the logger, the rule action and the semaphore.
    /// </summary>
    internal class ChangeFormControllerAutomationAction : AbstractAutomationAction, IChangeFormControllerAutomationAction
    {
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEnumConverter<FormFieldTemplateContentType> _formFieldTemplateContentTypeEnumConverter;
        private readonly IProcessPermissionService _processPermissionService;
        private readonly IProcessService _processService;
        private readonly IProcessControllerService _processControllerService;
        private readonly IFormFieldHistoryMetaDataConverter _formFieldHistoryMetaDataConverter;

        public ChangeFormControllerAutomationAction(
            ILogger logger,
            AutomationRuleAction automationRuleAction,
            System.Threading.SemaphoreSlim semaphore,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IProcessPermissionService processPermissionService,
            IProcessService processService,
            IProcessControllerService processControllerService,
            IEnumConverter<FormFieldTemplateContentType> formFieldTemplateContentTypeEnumConverter,
            IFormFieldHistoryMetaDataConverter formFieldHistoryMetaDataConverter
        ) : base(logger, automationRuleAction, semaphore)
        {
            // Each dependency is checked before any field is assigned, so a missing service fails
            // at construction rather than when a rule fires.
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            processPermissionService.AssertNotNull(nameof(processPermissionService));
            processService.AssertNotNull(nameof(processService));
            processControllerService.AssertNotNull(nameof(processControllerService));
            formFieldTemplateContentTypeEnumConverter.AssertNotNull(nameof(formFieldTemplateContentTypeEnumConverter));
            formFieldHistoryMetaDataConverter.AssertNotNull(nameof(formFieldHistoryMetaDataConverter));

            _teamEntityConverter = teamEntityConverter;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _processPermissionService = processPermissionService;
            _processService = processService;
            _processControllerService = processControllerService;
            _formFieldTemplateContentTypeEnumConverter = formFieldTemplateContentTypeEnumConverter;
            _formFieldHistoryMetaDataConverter = formFieldHistoryMetaDataConverter;
        }

        /// <summary>
        /// Resolves the form and its process, picks the team by rule action, checks permissions,
        /// then sets the controller; any failed step throws and leaves the controller unchanged.
        /// </summary>
        protected override async Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule)
        {
            // Assigned inside the Realm callbacks and read after they are awaited; it stays null
            // when no team is resolved.
            ITeam controllingTeam = null;

            // Only form-created and form-status-changed events carry a form; any other event
            // argument is rejected.
            var form = eventArg switch
            {
                FormStatusChangedTypeAutomationEventArgument formStatusChangedEvent => formStatusChangedEvent.Form,
                FormCreatedTypeAutomationEventArgument formCreatedEvent => formCreatedEvent.Form,
                _ => throw new UnsupportedEventArgumentException()
            };

            // The process aggregate also supplies the location, drawing and process used in the
            // permission context further down.
            IProcessAggregate processAggregate = await _processService.GetProcessFromFormAsync(form);

            // Created after the process lookup, so the finally block disposes it only once it
            // exists.
            ConversionContext conversionContext = ConversionContext.CreateNew();

            try
            {
                if (rule.Action == AutomationRuleAction.ChangeFormController)
                {
                    // Only the first option of the team type is used, and any others are ignored.
                    var teamTypeOption = rule.Options.FirstOrDefault(x => x is ITeamTypeAutomationRuleOption) as ITeamTypeAutomationRuleOption;

                    if (teamTypeOption != null)
                    {
                        // Exactly one team id is required, so an empty list is rejected here as
                        // well.
                        if (teamTypeOption.TeamIds.Count() != 1)
                        {
                            throw new InvalidActionOptionException("More than one team id in team type option.");
                        }

                        // Realm objects are read and converted inside this callback, and only the
                        // converted ITeam leaves it.
                        await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            var teamId = teamTypeOption.TeamIds.FirstOrDefault();
                            var realmTeam = realm.Find<RealmTeam>(teamId);

                            if (realmTeam == null)
                            {
                                controllingTeam = null;
                            }
                            else
                            {
                                // Blocks on the conversion because the callback is synchronous.
                                controllingTeam = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
                            }
                        });

                        // An id with no matching team is an invalid option; the message lists
                        // every configured id.
                        if (controllingTeam == null)
                        {
                            throw new InvalidActionOptionException("Could not find team.\n" +
                                                                   "TeamId: " + string.Join(", ", teamTypeOption.TeamIds) + "\n");
                        }
                    }
                    else
                    {
                        throw new UnsupportedActionOptionException();
                    }
                }
                else if (rule.Action == AutomationRuleAction.ChangeFormControllerByFormField)
                {
                    var formFieldTypeOption = rule.Options.FirstOrDefault(x => x is IFormFieldTypeAutomationRuleOption) as IFormFieldTypeAutomationRuleOption;

                    if (formFieldTypeOption != null)
                    {
                        await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            string teamId = null;

                            // Later references override earlier ones whenever their latest history
                            // holds a team id. For example, refs A=t1 and B=t2 give t2, while A=t1
                            // and B=null keep t1.
                            foreach (var versionReference in formFieldTypeOption.VersionReferenceIds)
                            {
                                // Histories are ordered in memory after ToList. A null
                                // ReceivedDate counts as MaxValue, so a history that has not yet
                                // been received sorts as newest, and ties fall back to the newest
                                // CreatedDate.
                                var latestFormFieldHistory = realm.All<RealmFormFieldHistory>()
                                    .Where(x => x.VersionReference == versionReference && x.FormId == form.Id)
                                    .ToList()
                                    .OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue)
                                    .ThenByDescending(x => x.CreatedDate)
                                    .FirstOrDefault();

                                // A reference with no history for this form is skipped and leaves
                                // teamId as it is.
                                if (latestFormFieldHistory != null)
                                {
                                    var contentType = _formFieldTemplateContentTypeEnumConverter.FromString(latestFormFieldHistory.FormFieldTemplate.FieldType);

                                    // Only team-list and created-by-team fields can name a team;
                                    // any other field type aborts the whole action.
                                    if (contentType != FormFieldTemplateContentType.TeamList && contentType != FormFieldTemplateContentType.CreatedByTeam)
                                    {
                                        throw new Exception($"Incorrect content type of [{contentType}], expect [{FormFieldTemplateContentType.TeamList}] or [{FormFieldTemplateContentType.TeamList}].");
                                    }

                                    if (contentType == FormFieldTemplateContentType.CreatedByTeam)
                                    {
                                        // The history's JSON meta is parsed for its content type
                                        // and then cast to the matching metadata interface.
                                        var metaData = _formFieldHistoryMetaDataConverter.FromJson(latestFormFieldHistory.Meta, contentType).ResolveAsync().Result;
                                        var createdByTeamMetaData = (ICreatedByTeamFormFieldHistoryMetaData)metaData;

                                        teamId = createdByTeamMetaData.TeamId ?? teamId;
                                    }
                                    else if (contentType == FormFieldTemplateContentType.TeamList)
                                    {
                                        var metaData = _formFieldHistoryMetaDataConverter.FromJson(latestFormFieldHistory.Meta, contentType).ResolveAsync().Result;
                                        var createdByTeamMetaData = (ITeamListFormFieldHistoryMetaData)metaData;

                                        teamId = createdByTeamMetaData.TeamId ?? teamId;
                                    }
                                }
                            }

                            // Unlike the fixed-team branch, a missing id or team does not throw
                            // here; controllingTeam stays null and is passed on to the permission
                            // filter and the controller service as null.
                            if (teamId != null)
                            {
                                var realmTeam = realm.Find<RealmTeam>(teamId);

                                if (realmTeam != null)
                                {
                                    controllingTeam = _teamEntityConverter.Convert(realmTeam, conversionContext).ResolveAsync().Result;
                                }
                            }
                        });
                    }
                    else
                    {
                        throw new UnsupportedActionOptionException();
                    }
                }
                else
                {
                    // Any other rule action is rejected before permissions are checked.
                    throw new UnsupportedActionOptionException();
                }

                // Describes the current user, project and team acting on this form and its
                // process; no status history is supplied.
                var globalPermissionContext = new GlobalPermissionContext
                {
                    Project = _businessContextManager.CurrentProject,
                    User = _businessContextManager.CurrentUser,
                    Team = _businessContextManager.CurrentTeam,
                    Location = processAggregate.Location,
                    Drawing = processAggregate.Drawing,
                    Process = processAggregate.Process,
                    Form = form,
                    FormLatestFormStatusHistory = null
                };

                // The permission result is an observable, so only its first value is awaited.
                var actionPermissionResult = await _processPermissionService.IsActionAllowed(ProcessPermissionAction.ChangeController, globalPermissionContext).FirstAsync();

                if (!actionPermissionResult)
                {
                    throw new PermissionDeniedException();
                }

                // The option filter is a predicate over team profiles that limits which team may
                // become controller.
                var actionOptionFilter = await _processPermissionService.ActionOptionFilter<ITeamProfile>(ProcessPermissionAction.ChangeController, globalPermissionContext).FirstAsync();

                // The profile is null when no team was resolved, and the filter decides whether
                // that is allowed.
                if (!actionOptionFilter(controllingTeam?.TeamProfile))
                {
                    throw new PermissionDeniedException();
                }

                // Reached only after both permission checks pass.
                await _processControllerService.SetControllerAsync(processAggregate.Process, controllingTeam);
            }
            finally
            {
                (conversionContext as IDisposable)?.Dispose();
            }
        }
    }
}
