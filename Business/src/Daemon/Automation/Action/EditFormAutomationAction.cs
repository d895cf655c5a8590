/*
 * Applies the field values carried by an automation rule to a form once a form-created event
 * reaches this action. It first checks that the current user may edit the form, building the
 * permission context from the current project, user and team, the form's process, drawing and
 * location, and its latest status history. It then looks up the matching field templates in the
 * project Realm and turns each value into a history entry. The entries are saved to the form in
 * one batch. A value that cannot be matched or parsed is logged and skipped without stopping the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Option;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Process;
using Business.Context.Project;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Realms;

namespace Business.Daemon.Automation.Action
{
    /// <summary>
    /// Action run for rules whose action is EditForm; the base class receives the logger, the rule
    /// action and the semaphore.
    /// </summary>
    internal class EditFormAutomationAction : AbstractAutomationAction, IEditFormAutomationAction
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IFormPermissionService _formPermissionService;
        private readonly IFormFieldService _formFieldService;
        private readonly IFormStatusService _formStatusService;
        private readonly IProcessService _processService;

        /// <summary>
        /// Turns Realm field template records into IFormFieldTemplate objects; it is used only
        /// inside the Realm thread callback below.
        /// </summary>
        private readonly IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate>
            _formFieldTemplateEntityConverter;

        private readonly IFormFieldHistoryMetaDataConverter _formFieldHistoryMetaDataConverter;

        /// <summary>
        /// Every service argument is checked with AssertNotNull before it is stored, so a missing
        /// dependency fails when the action is constructed, not when it runs.
        /// </summary>
        public EditFormAutomationAction(ILogger logger, AutomationRuleAction automationRuleAction, SemaphoreSlim semaphore,
            IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider,
            IFormPermissionService formPermissionService, IFormFieldService formFieldService,
            IFormStatusService formStatusService, IProcessService processService,
            IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> formFieldTemplateEntityConverter,
            IFormFieldHistoryMetaDataConverter formFieldHistoryMetaDataConverter) : base(logger, automationRuleAction,
            semaphore)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            formFieldService.AssertNotNull(nameof(formFieldService));
            formStatusService.AssertNotNull(nameof(formStatusService));
            processService.AssertNotNull(nameof(processService));
            formFieldTemplateEntityConverter.AssertNotNull(nameof(formFieldTemplateEntityConverter));
            formFieldHistoryMetaDataConverter.AssertNotNull(nameof(formFieldHistoryMetaDataConverter));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _formPermissionService = formPermissionService;
            _formFieldService = formFieldService;
            _formStatusService = formStatusService;
            _processService = processService;
            _formFieldTemplateEntityConverter = formFieldTemplateEntityConverter;
            _formFieldHistoryMetaDataConverter = formFieldHistoryMetaDataConverter;
        }

        /// <summary>
        /// Reads status, process and permission before any lookup, so a denied permission or wrong
        /// event type stops the action before anything is written.
        /// </summary>
        protected override async Task InvokeAsyncInternal(AutomationEventArgument eventArg, IAutomationRule rule)
        {
            // Only form-created events carry the form this action edits; any other event argument
            // is rejected.
            if (!(eventArg is FormCreatedTypeAutomationEventArgument typedEventArg))
            {
                throw new UnsupportedEventArgumentException();
            }

            var form = typedEventArg.Form;
            // FirstOrDefaultAsync takes the first status history the observable emits, or null if
            // it completes without one; that value goes into the permission context as it is.
            var formLatestFormStatusHistory = await _formStatusService.ObserveLatestFormStatusHistory(form)
                .FirstOrDefaultAsync();
            // The process aggregate supplies the process, drawing and location for the permission
            // context.
            var processAggregate = await _processService.GetProcessFromFormAsync(form);

            // One conversion context is shared by every template and metadata conversion in this
            // call and is disposed when the call ends.
            using (var conversionContext = ConversionContext.CreateNew())
            {
                switch (rule.Action)
                {
                    case AutomationRuleAction.EditForm:
                    {
                        // If the rule has several options of this type, only the first one is
                        // used.
                        var formFieldValueTypeOption = rule.Options
                            .FirstOrDefault(x => x is IFormFieldValueTypeAutomationRuleOption)
                            as IFormFieldValueTypeAutomationRuleOption;

                        if (formFieldValueTypeOption != null)
                        {
                            // FirstAsync waits for the first permission result; if the observable
                            // completes without emitting, Rx throws instead of returning false.
                            var isFormEditable = await _formPermissionService
                                .IsActionAllowed(FormPermissionAction.Edit,
                                    new GlobalPermissionContext
                                    {
                                        Project = _businessContextManager.CurrentProject,
                                        User = _businessContextManager.CurrentUser,
                                        Team = _businessContextManager.CurrentTeam,
                                        Process = processAggregate.Process,
                                        Drawing = processAggregate.Drawing,
                                        Location = processAggregate.Location,
                                        Form = form,
                                        FormLatestFormStatusHistory = formLatestFormStatusHistory
                                    }).FirstAsync();
                            // A denial aborts the whole action, so no field of the form is
                            // changed.
                            if (!isFormEditable)
                            {
                                throw new PermissionDeniedException();
                            }

                            var formFieldHistories = new List<IFormFieldHistoryInfo>();

                            // Templates are read and converted inside the Realm thread callback,
                            // so only converted IFormFieldTemplate values leave it.
                            var allFormFieldTemplates = await _projectContextProvider
                                .GetProjectContext(_businessContextManager).ProjectRealmService
                                .ExecuteInRealmThreadAsync(async realm =>
                                {
                                    var formFieldTemplates = new List<RealmFormFieldTemplate>();
                                    foreach (var formFieldValue in formFieldValueTypeOption.Values)
                                    {
                                        // A template must match both the value's version reference
                                        // and the form's own template id; the first match wins.
                                        // Values with no match add nothing here and are logged in
                                        // the loop below.
                                        var formFieldTemplate = realm.All<RealmFormFieldTemplate>()
                                            .Where(x => x.VersionReference == formFieldValue.VersionReference &&
                                                        x.FormTemplateId == form.FormTemplate.Id).FirstOrDefault();
                                        if (formFieldTemplate != null)
                                        {
                                            formFieldTemplates.Add(formFieldTemplate);
                                        }
                                    }

                                    // The conversions run concurrently, and Task.WhenAll returns
                                    // the results in the order of formFieldTemplates.
                                    return await Task.WhenAll(formFieldTemplates.Select(async t =>
                                        await _formFieldTemplateEntityConverter.Convert(t, conversionContext)
                                            .ResolveAsync()));
                                });
                            // Two values with the same version reference each add the same
                            // template, so the array can hold duplicates. For references A, A, B
                            // the array is [A, A, B]. DistinctBy keeps the first A, giving {A, B},
                            // and ToDictionary then sees no repeated key, so it does not throw.
                            var formFieldTemplatesByVersionReference = Enumerable.DistinctBy(allFormFieldTemplates, t => t.VersionReference)
                                .ToDictionary(t => t.VersionReference, t => t);

                            // Each value is handled on its own. Both the inner continue statements
                            // and the outer catch skip just that value and keep the rest.
                            foreach (var formFieldValue in formFieldValueTypeOption.Values)
                            {
                                try
                                {
                                    if (!formFieldTemplatesByVersionReference.TryGetValue(
                                        formFieldValue.VersionReference, out var formFieldTemplate))
                                    {
                                        // This is where a value whose template was not found in
                                        // the Realm gets reported.
                                        Logger.Error(
                                            $"Form field template with form template [{form.FormTemplate.Id}] and version reference [{formFieldValue.VersionReference}] is not found.");
                                        continue;
                                    }

                                    IFormFieldHistoryMetaData formFieldHistoryMetaData = null;
                                    try
                                    {
                                        // The metadata JSON is read according to the template's
                                        // content type, so the same text can give different
                                        // metadata for different field kinds.
                                        formFieldHistoryMetaData = await _formFieldHistoryMetaDataConverter
                                            .FromJson(formFieldValue.MetaData, formFieldTemplate.ContentType,
                                                conversionContext)
                                            .ResolveAsync();
                                    }
                                    catch (Exception e)
                                    {
                                        // A value with unreadable metadata is logged with the full
                                        // exception and dropped.
                                        Logger.Error(
                                            $"Meta data of the form field value carried by the automation rule could not be parsed.\n{e.ToString()}");
                                        continue;
                                    }

                                    IFormFieldHistoryInfo formFieldHistoryInfo = null;
                                    // A null or empty value becomes an empty history entry
                                    // whatever the content type, so it never reaches the data URL
                                    // decoding below.
                                    if (string.IsNullOrEmpty(formFieldValue.Value))
                                    {
                                        formFieldHistoryInfo = new EmptyFormFieldHistoryInfo(formFieldTemplate,
                                            formFieldHistoryMetaData);
                                    }
                                    else if (formFieldTemplate.ContentType == FormFieldTemplateContentType.Image ||
                                             formFieldTemplate.ContentType == FormFieldTemplateContentType.Screenshot ||
                                             formFieldTemplate.ContentType == FormFieldTemplateContentType.Signature)
                                    {
                                        // For image, screenshot and signature fields the value is
                                        // read as a data URL. The lambda delays decoding until
                                        // whoever reads the history entry invokes it, so a bad
                                        // data URL fails there and not inside this try block.
                                        formFieldHistoryInfo = new ImageBasedFormFieldHistoryInfo(
                                            formFieldTemplate,
                                            () => formFieldValue.Value.FromDataURLToByteStream(),
                                            formFieldHistoryMetaData);
                                    }
                                    else
                                    {
                                        // All other content types store the value text unchanged.
                                        formFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(
                                            formFieldTemplate,
                                            formFieldValue.Value,
                                            formFieldHistoryMetaData);
                                    }

                                    if (formFieldHistoryInfo != null)
                                    {
                                        formFieldHistories.Add(formFieldHistoryInfo);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Anything else thrown while building an entry is logged, and
                                    // the loop moves on to the next value.
                                    Logger.Error(e);
                                }
                            }

                            // All collected entries are saved in one call. This call is still made
                            // with an empty list when every value was skipped.
                            await _formFieldService.AddFormFieldHistoriesAsync(form, formFieldHistories);
                        }
                        else
                        {
                            // An EditForm rule without a field value option cannot say what to
                            // write, so it is rejected.
                            throw new UnsupportedActionOptionException();
                        }

                        break;
                    }
                    // The rule's own Action is checked here; any action other than EditForm is
                    // rejected the same way.
                    default:
                        throw new UnsupportedActionOptionException();
                }
            }
        }
    }
}
