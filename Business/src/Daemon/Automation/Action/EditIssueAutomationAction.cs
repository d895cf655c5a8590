/*
 * Applies an automation rule's issue-editing action when an issue-created event arrives. It checks
 * that the current user may edit the new issue, then finds the field templates that the rule's
 * option values point to. Each value becomes a field history entry, and all entries are written in
 * one call. One ConversionContext serves both the template converter and the metadata converter
 * for a single event. Values whose template, metadata or conversion fails are logged and skipped,
 * so the rest of the batch still goes through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Option;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Service.Issue;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;

namespace Business.Daemon.Automation.Action {
    /// <summary>
    /// Keeps only injected services, so everything built for one event lives in locals of
    /// InvokeAsyncInternal and nothing carries over between events.
    /// </summary>
    internal class EditIssueAutomationAction : AbstractAutomationAction, IEditIssueAutomationAction {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly Business.Contract.Service.Issue.IIssueService _issueService;
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueFieldServiceInternal _issueFieldService;
        private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateEntityConverter;
        private readonly IIssueFieldHistoryMetaDataConverter _issueFieldHistoryMetaDataConverter;

        public EditIssueAutomationAction(
            ILogger logger,
            AutomationRuleAction automationRuleAction,
            SemaphoreSlim semaphore,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IIssuePermissionService issuePermissionService,
            Business.Contract.Service.Issue.IIssueService issueService,
            IIssueStatusService issueStatusService,
            IIssueFieldServiceInternal issueFieldService,
            IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateEntityConverter,
            IIssueFieldHistoryMetaDataConverter issueFieldHistoryMetaDataConverter) : base(logger, automationRuleAction, semaphore) {
            // AssertNotNull checks every dependency before any field is assigned, so a missing one
            // shows up when the action is built rather than when a rule first fires.
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            issueService.AssertNotNull(nameof(issueService));
            issueStatusService.AssertNotNull(nameof(issueStatusService));
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            issueFieldTemplateEntityConverter.AssertNotNull(nameof(issueFieldTemplateEntityConverter));
            issueFieldHistoryMetaDataConverter.AssertNotNull(nameof(issueFieldHistoryMetaDataConverter));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _issuePermissionService = issuePermissionService;
            _issueService = issueService;
            _issueStatusService = issueStatusService;
            _issueFieldService = issueFieldService;
            _issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
            _issueFieldHistoryMetaDataConverter = issueFieldHistoryMetaDataConverter;
        }

        /// <summary>
        /// Only an issue-created event whose rule has the EditIssue action and a field-value option
        /// is handled. Any other event argument or action, a missing option, or a failed permission
        /// check throws before any history is written.
        /// </summary>
        protected override async Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule) {
            switch (eventArg) {
                case IssueCreatedTypeAutomationEventArgument issueCreatedTypeAutomationEventArgument: {
                        var issue = issueCreatedTypeAutomationEventArgument.Issue;
                        // The latest status history is read once and passed into the permission
                        // context. FirstOrDefaultAsync takes the first value the observable emits,
                        // or null if it completes empty.
                        var issueStatusHistory = await _issueStatusService.ObserveLatestIssueStatusHistory(issue).FirstOrDefaultAsync();
                        // The using block keeps the conversion context alive across template
                        // conversion, metadata parsing and the final write, and disposes it after
                        // all of them.
                        using (var conversionContext = ConversionContext.CreateNew()) {
                            // Action.
                            switch (rule.Action) {
                                case AutomationRuleAction.EditIssue: {
                                        // Only the first option that implements the field-value
                                        // interface is used; any further options of that type are
                                        // ignored.
                                        var issueFieldValueTypeOption = rule.Options.FirstOrDefault(x => x is IIssueFieldValueTypeAutomationRuleOption) as IIssueFieldValueTypeAutomationRuleOption;
                                        if (issueFieldValueTypeOption != null) {
                                            // Check permission.
                                            var issueAggregate = await _issueService.GetIssueFromIdAsync(issue.Id);
                                            // The permission context combines the business
                                            // context's current project, user and team with the
                                            // location, drawing and issue from the freshly loaded
                                            // aggregate. FirstAsync waits for the first emitted
                                            // answer and throws if the sequence ends without one.
                                            var hasPermission = await _issuePermissionService.IsActionAllowed(
                                                Business.Contract.Model.Permission.Issue.IssuePermissionAction.Edit,
                                                new GlobalPermissionContext {
                                                    Project = _businessContextManager.CurrentProject,
                                                    User = _businessContextManager.CurrentUser,
                                                    Team = _businessContextManager.CurrentTeam,
                                                    Location = issueAggregate.Location,
                                                    Drawing = issueAggregate.Drawing,
                                                    Issue = issueAggregate.Issue,
                                                    IssueLatestIssueStatusHistory = issueStatusHistory,
                                                }
                                            ).FirstAsync();
                                            if (!hasPermission) {
                                                throw new PermissionDeniedException();
                                            }

                                            // Get issue field template.
                                            var issueFieldValueHistoryInfoList = new List<IIssueFieldHistoryInfo>();
                                            // Templates are queried on the project realm thread
                                            // and converted there to business models, all at once
                                            // through Task.WhenAll. An option value with no
                                            // matching template is simply left out here; the loop
                                            // below logs it.
                                            var issueFieldTemplates = await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
                                                .ExecuteInRealmThreadAsync(async realm => {
                                                    var realmIssueFieldTemplates = new List<RealmIssueFieldTemplate>();
                                                    foreach (var issueFieldValue in issueFieldValueTypeOption.Values) {
                                                        var realmIssueFieldTemplate = realm.All<RealmIssueFieldTemplate>()
                                                            .Where(x => x.VersionReference == issueFieldValue.VersionReference && x.IssueTemplateId == issue.IssueTemplate.Id).FirstOrDefault();
                                                        if (realmIssueFieldTemplate != null) {
                                                            realmIssueFieldTemplates.Add(realmIssueFieldTemplate);
                                                        }
                                                    }

                                                    return await Task.WhenAll(realmIssueFieldTemplates.Select(async t => await _issueFieldTemplateEntityConverter.Convert(t, conversionContext).ResolveAsync()));
                                                });
                                            // Two option values with the same version reference
                                            // produce the same template twice, and ToDictionary
                                            // would throw on the repeated key. For example, values
                                            // A, A and B give templates [tA, tA, tB], which
                                            // DistinctBy reduces to [tA, tB].
                                            var distinctIssueFieldTemplates = Enumerable.DistinctBy(issueFieldTemplates, t => t.VersionReference);
                                            var issueFieldTemplatesByVersionReference = distinctIssueFieldTemplates.ToDictionary(t => t.VersionReference, t => t);

                                            // Convert issue field value.
                                            foreach (var issueFieldValue in issueFieldValueTypeOption.Values) {
                                                try {
                                                    // A missing template skips only this value. The
                                                    // other values are still converted and written.
                                                    if (!issueFieldTemplatesByVersionReference.TryGetValue(issueFieldValue.VersionReference, out var issueFieldTemplateForValue)) {
                                                        Logger.Error($"Issue field template with issue template [{issue.IssueTemplate!.Id}] and version reference [{issueFieldValue.VersionReference}] is not found.");
                                                        continue;
                                                    }

                                                    IIssueFieldHistoryMetaData? issueFieldHistoryMetaData = null;
                                                    try {
                                                        // Metadata JSON is parsed according to the
                                                        // template's content type. A parse failure is logged
                                                        // and skips just this value.
                                                        issueFieldHistoryMetaData = await _issueFieldHistoryMetaDataConverter.FromJson(issueFieldValue.MetaData, issueFieldTemplateForValue.ContentType, conversionContext).ResolveAsync();
                                                    } catch (Exception ex) {
                                                        Logger.Error("Meta data of the issue field value carried by the automation rule could not be parsed.\n" + ex.ToString());
                                                        continue;
                                                    }

                                                    IIssueFieldHistoryInfo? issueFieldValueHistoryInfo = null;
                                                    // A null or empty value becomes an empty entry that
                                                    // still carries the metadata. Image, video and
                                                    // signature templates get a factory that turns the
                                                    // data-URL string into a byte stream only when it is
                                                    // called. All other content types keep the raw
                                                    // string.
                                                    if (string.IsNullOrEmpty(issueFieldValue.Value)) {
                                                        issueFieldValueHistoryInfo = new EmptyIssueFieldHistoryInfo(issueFieldTemplateForValue, issueFieldHistoryMetaData);
                                                    } else if (
                                                        issueFieldTemplateForValue.ContentType == IssueFieldTemplateContentType.Image
                                                        || issueFieldTemplateForValue.ContentType == IssueFieldTemplateContentType.Video
                                                        || issueFieldTemplateForValue.ContentType == IssueFieldTemplateContentType.Signature
                                                    ) {
                                                        // Create ImageBasedIssueFieldHistoryInfo
                                                        issueFieldValueHistoryInfo = new ImageBasedIssueFieldHistoryInfo(issueFieldTemplateForValue, () => issueFieldValue.Value.FromDataURLToByteStream(), issueFieldHistoryMetaData);
                                                    } else {
                                                        // Create StringBasedIssueFieldHistoryInfo
                                                        issueFieldValueHistoryInfo = new StringBasedIssueFieldHistoryInfo(issueFieldTemplateForValue, issueFieldValue.Value, issueFieldHistoryMetaData);
                                                    }
                                                    if (issueFieldValueHistoryInfo != null) {
                                                        issueFieldValueHistoryInfoList.Add(issueFieldValueHistoryInfo);
                                                    }
                                                } catch (Exception ex) {
                                                    // Any other failure while building one entry is
                                                    // logged here, and the loop moves on to the next
                                                    // value.
                                                    Logger.Error(ex);
                                                }
                                            }

                                            // All collected entries are written in one call with a
                                            // single shared timestamp. If every value was skipped,
                                            // the empty list is still passed.
                                            await _issueFieldService.AddIssueFieldHistoriesInternalAsync(issue, issueFieldValueHistoryInfoList, DateTimeOffset.Now);
                                        } else {
                                            // EditIssue without a field-value option cannot be
                                            // carried out, so it is rejected rather than silently
                                            // ignored.
                                            throw new UnsupportedActionOptionException();
                                        }
                                    }
                                    break;
                                default:
                                    // Any rule action other than EditIssue is rejected for an
                                    // issue-created event.
                                    throw new UnsupportedActionOptionException();
                            }
                        }
                    }
                    break;
                default:
                    // Event arguments other than issue-created are not supported by this action.
                    throw new UnsupportedEventArgumentException();
            }
        }
    }
}
