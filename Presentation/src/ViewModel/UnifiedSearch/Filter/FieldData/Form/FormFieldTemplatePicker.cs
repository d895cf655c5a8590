/*
 * Opens a modal picker over the form templates that share one template code, waits for the user to
 * pick a field or back out, and turns the pick into a FieldTemplate. PickFieldTemplateAsync hands
 * a fresh subject to the picker view model, which reports the picked field through it. The modal
 * is then popped. After a pick, the selected form template's Id is cached under that code so the
 * next call for the same code preselects it. Cancelling completes the subject without a value, so
 * the call returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form.Field;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.ViewModel.FormTemplateViewer.ItemViewModel;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form
{
    public class FormFieldTemplatePicker : IFieldTemplatePicker
    {
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly IEventTracker _eventTracker;
        private readonly IConverter<FormFieldTemplateContext, FieldTemplate> _formFieldTemplateConverter;
        private readonly Func<IObserver<IFormFieldTemplate>, string, string, FormFieldTemplatePickerViewModel> _formFieldTemplatePickerViewModelFactory;
        /// <summary>
        /// Maps a parent template code to the Id of the form template last selected for it. It
        /// lives as long as this picker instance, is written only after a pick, and holds null when
        /// no form template was selected at that moment.
        /// </summary>
        private readonly IDictionary<string, string> _latestSelectedFormTemplateIdCache;

        public FormFieldTemplatePicker(
            ILogger logger,
            INavigationService navigationService,
            IEventTracker eventTracker,
            IConverter<FormFieldTemplateContext, FieldTemplate> formFieldTemplateConverter,
            Func<IObserver<IFormFieldTemplate>, string, string, FormFieldTemplatePickerViewModel> formFieldTemplatePickerViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            formFieldTemplateConverter.AssertNotNull(nameof(formFieldTemplateConverter));
            formFieldTemplatePickerViewModelFactory.AssertNotNull(nameof(formFieldTemplatePickerViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _eventTracker = eventTracker;
            _formFieldTemplateConverter = formFieldTemplateConverter;
            _formFieldTemplatePickerViewModelFactory = formFieldTemplatePickerViewModelFactory;
            _latestSelectedFormTemplateIdCache = new Dictionary<string, string>();
        }

        public async Task<FieldTemplate?> PickFieldTemplateAsync(string parentTemplateCode)
        {
            FieldTemplate? fieldTemplate = null;

            var formFieldTemplateSubject = new System.Reactive.Subjects.Subject<IFormFieldTemplate>();
            // On the first call for a code, TryGetValue leaves oldFormTemplateId null, so the view
            // model falls back to its own default selection.
            _latestSelectedFormTemplateIdCache.TryGetValue(parentTemplateCode, out string oldFormTemplateId);
            var viewModel = _formFieldTemplatePickerViewModelFactory(formFieldTemplateSubject, parentTemplateCode, oldFormTemplateId);

            _logger.Info($"Show field templates of form template {{ Id = {oldFormTemplateId}, Code = {parentTemplateCode} }}.");

            await _navigationService.PresentModalAsync(viewModel, true);

            // Ends with the first field template the view model reports. It yields null when the
            // subject completes empty, as the cancel command makes it do.
            var selectedFieldTemplate = await formFieldTemplateSubject.FirstOrDefaultAsync();

            // The modal is popped in both cases, pick or cancel, before the result is looked at.
            await _navigationService.PopNavigationStackAsync(false);

            if (selectedFieldTemplate != null)
            {
                _eventTracker.UserEvent($"Pick {selectedFieldTemplate}");

                // Lưu lại Id của biểu mẫu đã được chọn trước đó để lần sau mở được lên ngay
                if (_latestSelectedFormTemplateIdCache.ContainsKey(parentTemplateCode))
                {
                    // Dictionary.Add throws on an existing key, so the old entry is removed first;
                    // together the two steps overwrite the cached Id for this code.
                    _latestSelectedFormTemplateIdCache.Remove(parentTemplateCode);
                }
                // Read after the modal closed, so this is whichever form template was selected
                // when the field was picked, or null if none was.
                var latestSelectedFormTemplateId = viewModel.FormTemplates.FirstOrDefault(t => t.IsSelected)?.FormTemplate.Id;
                _latestSelectedFormTemplateIdCache.Add(parentTemplateCode, latestSelectedFormTemplateId);

                _logger.Debug($"Form template Id cached: [Id: {latestSelectedFormTemplateId}]");

                // Convert `FormFieldTemplate` to `FieldTemplate`
                var formFieldTemplateContext = new FormFieldTemplateContext(
                    selectedFieldTemplate,
                    viewModel.FormTemplateViewerViewModel.FormFieldTemplates.Values.Select(vm => vm.FormFieldTemplate).ToList());
                // The converter gets the picked field together with the full field list of the
                // form template shown in the viewer at that moment.
                fieldTemplate = _formFieldTemplateConverter.Convert(formFieldTemplateContext);
            }

            return fieldTemplate;
        }
    }

    /// <summary>
    /// Pairs a picked field template with the field list it came from, as the converter's single
    /// input.
    /// </summary>
    public struct FormFieldTemplateContext
    {
        public FormFieldTemplateContext(IFormFieldTemplate formFieldTemplate, IList<IFormFieldTemplate> allFormFieldTemplates)
        {
            FormFieldTemplate = formFieldTemplate;
            AllFormFieldTemplates = allFormFieldTemplates;
        }

        public IFormFieldTemplate FormFieldTemplate { get; }

        public IList<IFormFieldTemplate> AllFormFieldTemplates { get; }
    }
}
