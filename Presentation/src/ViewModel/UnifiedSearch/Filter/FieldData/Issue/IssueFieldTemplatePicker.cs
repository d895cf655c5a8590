/*
 * Lets the user pick an issue field template in a modal and returns it as a FieldTemplate.
 * PickFieldTemplateAsync hands a subject to the picker view model factory, presents the modal,
 * awaits the first view model pushed into that subject, then pops the modal. The issue template
 * chosen in the picker is remembered per parent template code in an in-memory dictionary. It is
 * passed to the factory on the next call, so reopening the picker for the same code starts from
 * the last choice.
 */
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    public class IssueFieldTemplatePicker : IFieldTemplatePicker
    {
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly IEventTracker _eventTracker;
        private readonly IConverter<IssueFieldTemplateContext, FieldTemplate> _issueFieldTemplateConverter;
        private readonly Func<IObserver<IssueFieldTemplateViewModel>, string, string, IssueFieldTemplatePickerViewModel>
            _issueFieldTemplatePickerViewModelFactory;
        /// <summary>
        /// Maps a parent template code to the Id of the issue template last selected for it; the
        /// stored value may be null when nothing was selected.
        /// </summary>
        private readonly IDictionary<string, string> _latestSelectedIssueTemplateIdCache;

        public IssueFieldTemplatePicker(
            ILogger logger, 
            INavigationService navigationService, 
            IEventTracker eventTracker,
            IConverter<IssueFieldTemplateContext, FieldTemplate> issueFieldTemplateConverter, 
            Func<IObserver<IssueFieldTemplateViewModel>, string, string, IssueFieldTemplatePickerViewModel>
                issueFieldTemplatePickerViewModelFactory)
        {
            _logger = logger.AssertNotNull(nameof(logger));
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _eventTracker = eventTracker;
            _issueFieldTemplateConverter = issueFieldTemplateConverter.AssertNotNull(nameof(issueFieldTemplateConverter));
            _issueFieldTemplatePickerViewModelFactory = issueFieldTemplatePickerViewModelFactory
                .AssertNotNull(nameof(issueFieldTemplatePickerViewModelFactory));
            _latestSelectedIssueTemplateIdCache = new Dictionary<string, string>();
        }

        public async Task<FieldTemplate?> PickFieldTemplateAsync(string parentTemplateCode)
        {
            var results = new Subject<IssueFieldTemplateViewModel>();
            // On a cache miss TryGetValue leaves the Id null, so the picker opens with no
            // preselected issue template.
            _latestSelectedIssueTemplateIdCache.TryGetValue(parentTemplateCode, out var latestSelectedIssueTemplateId);
            var viewModel =
                _issueFieldTemplatePickerViewModelFactory(results, parentTemplateCode,
                    latestSelectedIssueTemplateId);
            _logger.Info(
                $@"Show field templates of issue template {{ Id = {latestSelectedIssueTemplateId}, Code = {parentTemplateCode} }}");
            await _navigationService.PresentModalAsync(viewModel);
            // Completes with the first field template pushed by the picker; it yields null if the
            // subject completes without one, which is returned as null below.
            var fieldTemplateViewModel = await results.FirstOrDefaultAsync();
            await _navigationService.PopNavigationStackAsync();
            if (fieldTemplateViewModel is null)
            {
                return null;
            }

            _eventTracker.UserEvent($@"Pick {fieldTemplateViewModel.IssueFieldTemplate}");

            // Dictionary.Add throws on an existing key, so any earlier entry is removed first;
            // together the two steps overwrite the cached Id.
            if (_latestSelectedIssueTemplateIdCache.ContainsKey(parentTemplateCode))
            {
                _latestSelectedIssueTemplateIdCache.Remove(parentTemplateCode);
            }

            var selectedIssueTemplateId = viewModel.IssueTemplates.FirstOrDefault(t => t.IsSelected)?.IssueTemplate.Id;
            _latestSelectedIssueTemplateIdCache.Add(parentTemplateCode, selectedIssueTemplateId);
            _logger.Debug($@"Issue template Id cached: [Id: {selectedIssueTemplateId}]");
            // The converter receives both the chosen template and the full list of field templates
            // shown in the picker.
            return _issueFieldTemplateConverter.Convert(new IssueFieldTemplateContext(
                fieldTemplateViewModel.IssueFieldTemplate,
                viewModel.IssueFieldTemplates.Select(vm => vm.IssueFieldTemplate).ToList()));
        }
    }

    /// <summary>
    /// Carries a picked issue field template together with every field template the picker offered,
    /// as input for the FieldTemplate converter.
    /// </summary>
    public struct IssueFieldTemplateContext
    {
        public IssueFieldTemplateContext(IIssueFieldTemplate issueFieldTemplate,
            IList<IIssueFieldTemplate> allIssueFieldTemplates)
        {
            IssueFieldTemplate = issueFieldTemplate;
            AllIssueFieldTemplates = allIssueFieldTemplates;
        }

        public IIssueFieldTemplate IssueFieldTemplate { get; }
        public IList<IIssueFieldTemplate> AllIssueFieldTemplates { get; }
    }
}
