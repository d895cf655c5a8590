/*
 * Wraps one form field template for the form viewer, exposing the template's facts read-only and
 * holding the field's editability and display value as reactive properties. Field boxes become box
 * view models lazily, on first access to FieldBoxes, and are cached by box id. Callers push state
 * in through the two Update overloads: one combines form editability with the template's status
 * rule, the other takes the latest field history and derives Value from it, loading image
 * resources asynchronously into a data URI. The latest history and its metadata also go into a
 * nested reactive container, which ToFormFieldWrapper reads when it packages the field into a
 * FormFieldWrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Query;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Resource;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Resource;
using Business.Contract.Extension.Model.Form;
using Common.Reactive;
using Presentation.Contract.Context;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel
{
    public class FormViewerFormFieldViewModel : ContextualBaseViewModel<IFormContext>
    {
        private readonly IFormFieldTemplate _formFieldTemplate;
        private readonly IFormFieldService _formFieldService;
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly Func<FormFieldTemplateFieldBox, IFormFieldTemplate, FormViewerFieldBoxViewModel>
            _formFieldTemplateFieldBoxViewModelFactory;

        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        /// <summary>
        /// Built on first read of FieldBoxes; ToDictionary throws if two boxes of the template
        /// share an Id.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<string, FormViewerFieldBoxViewModel>> _lazyFieldBoxes;

        public FormViewerFormFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker, IFormContext formContext, IFormFieldTemplate formFieldTemplate,
            IFormFieldService formFieldService,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            Func<FormFieldTemplateFieldBox, IFormFieldTemplate, FormViewerFieldBoxViewModel>
                formFieldTemplateFieldBoxViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            formFieldTemplate.AssertNotNull(nameof(formFieldTemplate));
            formFieldService.AssertNotNull(nameof(formFieldService));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            formFieldTemplateFieldBoxViewModelFactory.AssertNotNull(nameof(formFieldTemplateFieldBoxViewModelFactory));

            _formFieldTemplate = formFieldTemplate;
            _formFieldService = formFieldService;
            _resourceViewModelFactory = resourceViewModelFactory;
            _formFieldTemplateFieldBoxViewModelFactory = formFieldTemplateFieldBoxViewModelFactory;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // The factory receives FormFieldTemplate, the same object as _formFieldTemplate, so
            // each box view model carries this template's id and page.
            _lazyFieldBoxes = new Lazy<IReadOnlyDictionary<string, FormViewerFieldBoxViewModel>>(() =>
                _formFieldTemplate.FieldBoxes.ToDictionary(x => x.Id,
                    x => _formFieldTemplateFieldBoxViewModelFactory(x, FormFieldTemplate)));
        }

        internal IFormFieldTemplate FormFieldTemplate => _formFieldTemplate;

        /// <summary>
        /// Each read makes a fresh service call for this form and template; nothing is cached here.
        /// </summary>
        internal IObservable<IFormFieldHistory?> LatestHistoryObservable =>
            _formFieldService.ObserveFormFieldLatestHistory(Context.Form, _formFieldTemplate);

        public string FormFieldTemplateId => _formFieldTemplate.Id;
        public string? Property => _formFieldTemplate.Property;
        public IReadOnlyCollection<string> Tags => _formFieldTemplate.Tags;
        public bool IsMandatory => _formFieldTemplate.IsMandatory;
        public IFormFieldTemplateMetaData? TemplateMetaData => _formFieldTemplate.MetaData;
        public FormFieldTemplateContentType ContentType => _formFieldTemplate.ContentType;
        public IReadOnlyDictionary<string, FormViewerFieldBoxViewModel> FieldBoxes => _lazyFieldBoxes.Value;

        [Reactive]
        public bool IsEditable { get; private set; }

        [Reactive]
        public string Value { get; private set; }

        internal PropertyIsolationContainer IsolationContainer => _propertyIsolationContainer;

        internal void Update(bool formIsEditable, IFormStatusHistory formStatusHistory)
        {
            // The field is editable only when the whole form is and the template allows editing
            // for the given status history; for example, an editable form with CanBeEdited false
            // gives false.
            IsEditable = formIsEditable && FormFieldTemplate.CanBeEdited(formStatusHistory);
        }

        internal void Update(IFormFieldHistory formFieldHistory)
        {
            try
            {
                // The history and its metadata are stored before any branch runs, so the container
                // reflects them even if deriving Value throws below; a null history stores null in
                // both.
                _propertyIsolationContainer.LatestFormFieldHistory = formFieldHistory;
                _propertyIsolationContainer.MetaData = formFieldHistory?.MetaData;

                // For a string history that is neither pass/fail/NA nor image, the final else
                // below also runs and sets Value again from RawValue.
                if (formFieldHistory is IStringFormFieldHistory stringFormFieldHistory &&
                    stringFormFieldHistory.Value != null)
                {
                    Value = stringFormFieldHistory.Value;
                }

                if (formFieldHistory is IPassFailNaFormFieldHistory passFailNaFormFieldHistory)
                {
                    // Pass/fail/NA histories use the raw value directly and take precedence over
                    // the image and fallback branches.
                    Value = passFailNaFormFieldHistory.RawValue;
                }
                else if (formFieldHistory is IImageFormFieldHistory imageFormFieldHistory &&
                         imageFormFieldHistory.Value != null)
                {
                    // Value is not changed synchronously in this branch; it keeps its previous
                    // content until the resource has loaded.
                    var resource = imageFormFieldHistory.Value;

                    // The loaded resource is converted to a data URI using the resource's file
                    // format, then marshalled to the main thread before Value is assigned; load
                    // errors are only logged at debug level.
                    _resourceViewModelFactory(resource)
                        .LoadResourceAsync()
                        .ToObservable()
                        .Select(s => s.ToByteArray().ToDataUri(resource.FileFormatType))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Subscribe(value => Value = value,
                            e => Logger.Debug(
                                $"Form field of template {_formFieldTemplate.Id} has errored. \n{e}"));
                }
                else
                {
                    // A null history or a null RawValue yields an empty string, so this branch
                    // never sets Value to null.
                    Value = formFieldHistory?.RawValue ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed; the container may then hold the new history
                // while Value still shows the old one.
                Logger.Debug(
                    $"Form field of template {_formFieldTemplate.Id} has errored. \n{e}");
            }
        }

        internal FormFieldWrapper ToFormFieldWrapper()
        {
            // IsEditable is passed as an observable so the wrapper follows later changes, while
            // LatestFormFieldHistory is a snapshot of the container at call time.
            return new FormFieldWrapper
            {
                FormFieldTemplate = FormFieldTemplate,
                Form = Context.Form,
                IsEditable = this.WhenAnyValue(x => x.IsEditable),
                LatestFormFieldHistory = _propertyIsolationContainer.LatestFormFieldHistory,
                LatestFormFieldHistoryObservable = LatestHistoryObservable
            };
        }

        /// <summary>
        /// Reactive holder for the latest history and its metadata, reachable internally through
        /// IsolationContainer; the history Update overload writes both.
        /// </summary>
        internal class PropertyIsolationContainer: ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public IFormFieldHistory? LatestFormFieldHistory { get; set; }
            [Reactive]
            public IFormFieldHistoryMetaData? MetaData { get; set; }
        }
    }
}
