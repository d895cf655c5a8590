/*
 * Backs an auto-fill editor for an external form by loading the form's page templates and
 * publishing the auto-fill fields, each carrying an attachment that describes its template. On
 * first activation, page templates are fetched asynchronously, wrapped in view models, ordered by
 * page and bound to FormPageTemplates on the main thread. Each field in the base Fields list is
 * given an attachment built from its FormFieldTemplate. The field collection is republished as
 * FormFields whenever the list changes or a signal arrives through ValueChangedObserver. Created
 * view models and subscriptions are added to the base Disposables.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor
{
    public class ExternalFormAutoFillEditorControlViewModel: BaseFormAutoFillEditorControlViewModel
    {
        private readonly IFormService _formService;
        private readonly Func<IFormPageTemplate, FormViewerFormPageTemplateViewModel> _formViewerFormPageTemplateViewModelFactory;
        private readonly Func<FormFieldTemplateFieldBox, IFormFieldTemplate, FormViewerFieldBoxViewModel> _formViewerFieldBoxViewModelFactory;
        /// <summary>
        /// Carries no data; each OnNext only forces the current field collection to be published
        /// again.
        /// </summary>
        private readonly ISubject<Unit> _valueChangedSubject;

        public ExternalFormAutoFillEditorControlViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormService formService,
            Func<IFormPageTemplate, FormViewerFormPageTemplateViewModel> formViewerFormPageTemplateViewModelFactory,
            Func<FormFieldTemplateFieldBox, IFormFieldTemplate, FormViewerFieldBoxViewModel> formViewerFieldBoxViewModelFactory,
            IObservableList<BaseFormAutoFillFieldViewModel> formFields,
            EditorOptions options
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            formFields,
            options
        )
        {
            // All three dependencies must be non-null before anything is stored.
            formService.AssertNotNull(nameof(formService));
            formViewerFormPageTemplateViewModelFactory.AssertNotNull(nameof(formViewerFormPageTemplateViewModelFactory));
            formViewerFieldBoxViewModelFactory.AssertNotNull(nameof(formViewerFieldBoxViewModelFactory));
            _formService = formService;
            _formViewerFormPageTemplateViewModelFactory = formViewerFormPageTemplateViewModelFactory;
            _formViewerFieldBoxViewModelFactory = formViewerFieldBoxViewModelFactory;
            _valueChangedSubject = new Subject<Unit>();
        }

        /// <summary>
        /// Sorted ascending by Page and replaced as a whole, so bindings see one change per load.
        /// </summary>
        [Reactive] public IReadOnlyCollection<FormViewerFormPageTemplateViewModel> FormPageTemplates { get; private set; }

        [Reactive] public IEnumerable<BaseFormAutoFillFieldViewModel> FormFields { get; private set; }

        [Reactive] public bool ControlIsLoaded { get; set; }

        /// <summary>
        /// Re-exposes the base observer publicly under the same name, so the view can report
        /// rendering exceptions.
        /// </summary>
        public new IObserver<Exception> RenderingExceptionObserver => base.RenderingExceptionObserver;

        /// <summary>
        /// Lets the view push value changes without getting access to the subject itself.
        /// </summary>
        public IObserver<Unit> ValueChangedObserver => Observer.AsObserver(_valueChangedSubject);

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Template loading starts here, so page templates stay null until the async call
            // completes.
            _formService.GetFormPageTemplatesAsync(Options.OriginalForm.FormTemplate)
                .ToObservable()
                .Select(x => x
                    .Select(y => _formViewerFormPageTemplateViewModelFactory(y).DisposeWith(Disposables))
                    .OrderBy(p => p.Page)
                    .ToList()
                    .AsReadOnly())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FormPageTemplates)
                .DisposeWith(Disposables);

            // Passing false means a refresh of an item does not run AttachToField again, so only
            // added fields get a new attachment.
            Fields.Connect()
                .Transform(AttachToField, false)
                .ToCollection()
                .CombineLatest(_valueChangedSubject.StartWith(Unit.Default), (c, _) => c)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(c => FormFields = c.ToList())
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Mutates the field in place and returns the same instance, so the list keeps its original
        /// view models.
        /// </summary>
        private BaseFormAutoFillFieldViewModel AttachToField(BaseFormAutoFillFieldViewModel field)
        {
            var formFieldTemplate = field.FormFieldTemplate;
            var attachment = new ExternalFormAutoFillEditorFieldAttachement
            {
                FormFieldTemplateId = formFieldTemplate.Id,
                Property = formFieldTemplate.Property,
                Tags = formFieldTemplate.Tags,
                IsMandatory = formFieldTemplate.IsMandatory,
                TemplateMetaData = formFieldTemplate.MetaData,
                ContentType = formFieldTemplate.ContentType,
                FieldBoxes = formFieldTemplate.FieldBoxes.ToDictionary(b => b.Id, b => _formViewerFieldBoxViewModelFactory(b, formFieldTemplate))
            };

            field.Attach(attachment);
            return field;
        }

        /// <summary>
        /// Private snapshot of the template's data handed to each field, with its box view models
        /// keyed by box Id.
        /// </summary>
        private class ExternalFormAutoFillEditorFieldAttachement : IExternalFormAutoFillEditorFieldAttachement
        {
            public string FormFieldTemplateId { get; set; }

            public string Property { get; set; }

            public IReadOnlyCollection<string> Tags { get; set; }

            public bool IsMandatory { get; set; }

            public IFormFieldTemplateMetaData TemplateMetaData { get; set; }

            public FormFieldTemplateContentType ContentType { get; set; }

            public IReadOnlyDictionary<string, FormViewerFieldBoxViewModel> FieldBoxes  { get; set; }
        }
    }
}
