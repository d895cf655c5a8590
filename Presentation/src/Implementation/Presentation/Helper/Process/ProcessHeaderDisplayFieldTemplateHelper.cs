/*
 * Resolves a process header display-field template into an observable value of the requested type.
 * Text templates emit their stored text once. Attribute templates read process properties or, for
 * the page image, look up the first page of the lowest-ranked form. Field templates pick the
 * newest matching form and follow that form field's latest history. Form lists from the form
 * service go through Switch, so only results derived from the most recent list reach the
 * subscriber, and unknown template kinds are logged and emit the default of the requested type.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Extension.Model.Process;
using Business.Contract.Model.Process;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Process;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model;
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;

namespace Presentation.Implementation.Presentation.Helper.Process
{
    public class ProcessHeaderDisplayFieldTemplateHelper : IProcessHeaderDisplayFieldTemplateHelper
    {
        private readonly ILogger _logger;

        private readonly IFormService _formService;
        private readonly IFormFieldService _formFieldService;
        /// <summary>
        /// Turns a page template image resource or an image field value into the view model
        /// returned when TValue is IResourceViewModel.
        /// </summary>
        private readonly Func<global::Business.Contract.Model.Resource.IResource, ResourceViewModel> _resourceViewModelFactory;

        public ProcessHeaderDisplayFieldTemplateHelper(
            ILogger logger,
            IFormService formService,
            IFormFieldService formFieldService,
            Func<global::Business.Contract.Model.Resource.IResource, ResourceViewModel> resourceViewModelFactory)
        {

            logger.AssertNotNull(nameof(logger));
            formService.AssertNotNull(nameof(formService));
            formFieldService.AssertNotNull(nameof(formFieldService));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));

            _logger = logger;
            _formService = formService;
            _formFieldService = formFieldService;
            _resourceViewModelFactory = resourceViewModelFactory;
        }

        public IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(
            IProcessContext processContext,
            IProcessHeaderDisplayFieldTemplate processDisplayFieldTemplate)
        {
            // Text templates hold a string, so Cast<TValue> requires TValue to accept a string;
            // otherwise the sequence errors on its only item.
            return processDisplayFieldTemplate switch
            {
                IProcessAttributeHeaderDisplayFieldTemplate attributeDisplayFieldTemplate =>
                    EvaluateHeaderDisplayFieldTemplate<TValue>(processContext, attributeDisplayFieldTemplate),
                IProcessFieldHeaderDisplayFieldTemplate fieldDisplayFieldTemplate =>
                    EvaluateHeaderDisplayFieldTemplate<TValue>(processContext, fieldDisplayFieldTemplate),
                IProcessTextHeaderDisplayFieldTemplate textDisplayFieldTemplate =>
                    Observable.Return(textDisplayFieldTemplate.Text).Cast<TValue>(),
                _ => EvaluateUnsupportedHeaderDisplayFieldTemplate<TValue>(processContext, processDisplayFieldTemplate)
            };
        }

        private IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(
            IProcessContext processContext,
            IProcessAttributeHeaderDisplayFieldTemplate processDisplayFieldTemplate)
        {
            // TValue selects which attributes are meaningful. An attribute asked for with the
            // other type falls to that switch's default branch: PageImage requested as a string
            // emits an empty string, and ClientId requested as a resource view model emits
            // default. Any other TValue emits default.
            if (typeof(TValue) == typeof(string))
            {
                switch (processDisplayFieldTemplate.Attribute)
                {
                    case ProcessHeaderDisplayAttribute.ClientId:
                        return Observable.Return(processContext.Process.GetClientId()).Cast<TValue>();
                    case ProcessHeaderDisplayAttribute.TemplateTitle:
                        return Observable.Return(processContext.Process.ProcessTemplate.Title).Cast<TValue>();
                    case ProcessHeaderDisplayAttribute.ProfileTitle:
                        return Observable.Return(processContext.Process.ProcessProfile.Title).Cast<TValue>();
                    case ProcessHeaderDisplayAttribute.ExternalReference:
                        // Unlike the other attributes, the external reference is live:
                        // WhenAnyValue emits the current value and then each change raised through
                        // the process's property-change notifications.
                        return processContext.Process.WhenAnyValue(p => p.ExternalReference).Cast<TValue>();
                    default:
                        return Observable.Return(string.Empty).Cast<TValue>();
                }
            }
            else if (typeof(TValue) == typeof(IResourceViewModel))
            {
                switch (processDisplayFieldTemplate.Attribute)
                {
                    case ProcessHeaderDisplayAttribute.PageImage:
                        // Page templates load asynchronously, so each form list becomes a task run
                        // on the thread pool and then an observable. Switch drops an earlier
                        // task's result once a newer form list has arrived, although that task
                        // itself keeps running.
                        return _formService
                            .ObserveForms(processContext.Process)
                            .Select(forms => Task.Run(async () =>
                            {
                                // The lowest Rank wins, so for ranks 3, 1 and 2 the rank-1 form is
                                // picked; an empty form list emits null.
                                var selectedForm = forms
                                    .OrderBy(f => f.Rank)
                                    .FirstOrDefault();
                                if (selectedForm == null)
                                {
                                    return null;
                                }

                                // Page templates are ordered by Page, so with pages 2 and 1 the
                                // image resource of page 1 is used.
                                var selectedPageTemplate = (await _formService.GetFormPageTemplatesAsync(selectedForm.FormTemplate))
                                    .OrderBy(t => t.Page)
                                    .FirstOrDefault();
                                if (selectedPageTemplate == null)
                                {
                                    // A form template with no page templates also yields null
                                    // rather than an error.
                                    return null;
                                }

                                return _resourceViewModelFactory(selectedPageTemplate.FormPageTemplateImageResource);
                            }).ToObservable())
                            .Switch()
                            .Cast<TValue>();
                    default:
                        return Observable.Return(default(TValue));
                }
            }

            return Observable.Return(default(TValue));
        }

        private IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(
            IProcessContext processContext,
            IProcessFieldHeaderDisplayFieldTemplate processDisplayFieldTemplate)
        {
            var fieldTemplate = processDisplayFieldTemplate.FieldTemplate;
            // Without a field template there is no field to observe, so one default value is
            // emitted and the form service is not queried.
            if (fieldTemplate == null)
            {
                return Observable.Return(default(TValue));
            }

            var formTemplateCode = processDisplayFieldTemplate.FormTemplateCode;
            return _formService
                .ObserveForms(processContext.Process)
                .Select(forms =>
                {
                    // Only forms with the configured template code qualify. Unreceived forms map
                    // to DateTimeOffset.MaxValue and so sort ahead of any received form, and ties
                    // such as two unreceived forms are broken by the newest creation date. With
                    // one form received earlier and one not yet received, the unreceived one is
                    // chosen; with two received forms, the later-received one wins.
                    var selectedForm = forms
                        .Where(f => f.FormTemplate.Code == formTemplateCode)
                        .OrderByDescending(f => f.ReceivedDate ?? DateTimeOffset.MaxValue)
                        .ThenByDescending(f => f.CreatedDate)
                        .FirstOrDefault();
                    if (selectedForm == null)
                    {
                        // When no form matches, a single null history flows on, and the conversion
                        // below turns it into null or default.
                        return Observable.Return(default(IFormFieldHistory));
                    }

                    // Switch keeps only the history stream of the form chosen from the latest form
                    // list, so updates from a previously selected form stop arriving once the
                    // selection changes.
                    return _formFieldService.ObserveFormFieldLatestHistory(selectedForm, fieldTemplate);
                })
                .Switch()
                .Select(h =>
                {
                    // A string request gets the raw value, or null when there is no history. An
                    // image history with a resource becomes a view model through the cast via
                    // object that generic casting needs, and anything else is default.
                    if (typeof(TValue) == typeof(string))
                    {
                        return (TValue)Convert.ChangeType(h?.RawValue, typeof(TValue));
                    }
                    else if (typeof(TValue) == typeof(IResourceViewModel) &&
                            h is IImageFormFieldHistory imageHistory && 
                            imageHistory.Value != null)
                    {
                        return (TValue)(object)_resourceViewModelFactory(imageHistory.Value);
                    }

                    return default;
                });
        }

        private IObservable<TValue> EvaluateUnsupportedHeaderDisplayFieldTemplate<TValue>(
            IProcessContext processContext,
            IProcessHeaderDisplayFieldTemplate processDisplayFieldTemplate)
        {
            // Unsupported kinds are logged with their id and field type and answered with a single
            // default value, so subscribers complete normally instead of receiving an error.
            _logger.Warn($"Unsupported header field template [Id: {processDisplayFieldTemplate.Id}, FieldType: {processDisplayFieldTemplate.FieldType}]");

            return Observable.Return(default(TValue));
        }
    }
}
