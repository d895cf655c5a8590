/*
 * Wraps one field template for the viewer. Its scalar properties are read into get-only properties
 * at construction. Each of its field boxes is turned into a box view-model through the injected
 * factory, keyed by box Id.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.Common;
using ReactiveUI;
using EntitySynchronizer.Contract.Entity;
using System;

namespace Presentation.ViewModel.FormTemplateViewer.ItemViewModel

{
    public class FormTemplateViewerFormFieldTemplateViewModel : BaseViewModel
    {
        private readonly IFormFieldTemplate _formFieldTemplate;

        private readonly Func<FormFieldTemplateFieldBox, IFormFieldTemplate, FormTemplateViewerFieldBoxViewModel>
            _formFieldTemplateFieldBoxViewModelFactory;

        private readonly IFormPageTemplate _formPageTemplate;

        public FormTemplateViewerFormFieldTemplateViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            Contract.EventTracking.IEventTracker eventTracker,
            Contract.ErrorTracking.IErrorTracker errorTracker,
            IFormPageTemplate formPageTemplate,
            IFormFieldTemplate formFieldTemplate,
            Func<FormFieldTemplateFieldBox, IFormFieldTemplate, FormTemplateViewerFieldBoxViewModel>
                formFieldTemplateFieldBoxViewModelFactory) :
            base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            formFieldTemplate.AssertNotNull(nameof(formFieldTemplate));
            formPageTemplate.AssertNotNull(nameof(formPageTemplate));
            formFieldTemplateFieldBoxViewModelFactory.AssertNotNull(nameof(formFieldTemplateFieldBoxViewModelFactory));

            // Must be assigned before FieldBoxes is built, because the factory call reads it
            // through FormFieldTemplate; otherwise every box would receive null as its owning
            // template.
            _formFieldTemplate = formFieldTemplate;
            _formFieldTemplateFieldBoxViewModelFactory = formFieldTemplateFieldBoxViewModelFactory;
            _formPageTemplate = formPageTemplate;
            FormFieldTemplateId = _formFieldTemplate.Id;
            Property = _formFieldTemplate.Property;
            TemplateMetaData = _formFieldTemplate.MetaData;
            Tags = _formFieldTemplate.Tags;
            IsMandatory = _formFieldTemplate.IsMandatory;
            ContentType = _formFieldTemplate.ContentType;
            // Built eagerly in the constructor. A duplicate box Id makes ToDictionary throw
            // ArgumentException, and a template with no boxes gives an empty dictionary.
            FieldBoxes = _formFieldTemplate.FieldBoxes.ToDictionary(x => x.Id,
                x => _formFieldTemplateFieldBoxViewModelFactory.Invoke(x, FormFieldTemplate));
            VersionReference = _formFieldTemplate.VersionReference;
        }

        /// <summary>
        /// Internal access to the wrapped template, used for box construction and for the
        /// interaction log message in the viewer's select command.
        /// </summary>
        internal IFormFieldTemplate FormFieldTemplate => _formFieldTemplate;

        public string FormFieldTemplateId { get; }
        public string Property { get; }
        public IReadOnlyCollection<string> Tags { get; }
        public bool IsMandatory { get; }
        public IFormFieldTemplateMetaData TemplateMetaData { get; }
        public FormFieldTemplateContentType ContentType { get; }

        public string VersionReference { get; }

        /// <summary>
        /// Keyed by field box Id; looking up an Id that belongs to no box on this field through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public IReadOnlyDictionary<string, FormTemplateViewerFieldBoxViewModel> FieldBoxes { get; }
    }
}
