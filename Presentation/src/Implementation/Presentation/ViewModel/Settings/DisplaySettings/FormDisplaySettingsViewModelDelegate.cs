/*
 * Builds a preview summary view model for form display settings by finding one sample form and
 * pairing it with the settings being edited. Each call creates a new process search, optionally
 * narrowed to processes linked to a form of the given template, and keeps only the first process
 * found. That process's forms are read from the first value of the form service's stream, and the
 * chosen form is wrapped in a form context. The settings reach the summary factory through a
 * nested manager that holds them fixed. Returns null when no process matches.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;
using Presentation.Extension.Entity.Form;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Form.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.Settings.DisplaySettings
{
    internal class FormDisplaySettingsViewModelDelegate : IFormDisplaySettingsViewModelDelegate
    {
        readonly IProcessSearchService _processSearchService;
        readonly IFormService _formService;
        /// <summary>
        /// Invoked once per preview call, so filters added in one call go to a separate builder
        /// from those of the next.
        /// </summary>
        readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> _searchWithFieldFilterBuilderFactory;
        readonly Func<IFormContext, IDisplaySettingsManager<IFormDisplaySettings>, FormSummaryViewModel> _formSearchViewModelFactory;

        public FormDisplaySettingsViewModelDelegate(
            IProcessSearchService processSearchService,
            IFormService formService,
            Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> searchWithFieldFilterBuilderFactory,
            Func<IFormContext, IDisplaySettingsManager<IFormDisplaySettings>, FormSummaryViewModel> formSearchViewModelFactory)
        {
            processSearchService.AssertNotNull(nameof(processSearchService));
            formService.AssertNotNull(nameof(formService));
            searchWithFieldFilterBuilderFactory.AssertNotNull(nameof(searchWithFieldFilterBuilderFactory));
            formSearchViewModelFactory.AssertNotNull(nameof(formSearchViewModelFactory));
            _processSearchService = processSearchService;
            _formService = formService;
            _searchWithFieldFilterBuilderFactory = searchWithFieldFilterBuilderFactory;
            _formSearchViewModelFactory = formSearchViewModelFactory;
        }

        /// <summary>
        /// A null formTemplate leaves the search unfiltered and accepts any form of the first
        /// process found.
        /// </summary>
        public async Task<FormSummaryViewModel> GetPreviewViewModelAsync(IFormDisplaySettings formDisplaySettings, IFormTemplate formTemplate = null)
        {
            ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess> searchBuilder = _searchWithFieldFilterBuilderFactory();

            if (formTemplate != null)
            {
                // The Id is copied into a local so the filter expression compares against a plain
                // string.
                string formTemplateId = formTemplate.Id;
                // Filters processes by their linked IForm entities, not by a field of the process
                // itself.
                searchBuilder.AddLinkedEntityAttributeFilter<IForm>(f => f.FormTemplate.Id == formTemplateId);

            }

            // Only the first result is used; which process that is depends on the order the search
            // service returns.
            IProcessAggregate processAggregate = (await _processSearchService.SearchProcessesAsync(searchBuilder.Build())).FirstOrDefault();
            if (processAggregate is null)
            {
                return null;
            }

            // FirstAsync awaits the first list the stream emits. If no form matches the template,
            // form is null and a context with a null Form still goes to the factory.
            IForm form = (await _formService.ObserveForms(processAggregate.Process).FirstAsync()).FirstOrDefault(f => formTemplate is null || f.FormTemplate.Id == formTemplate.Id);
            return _formSearchViewModelFactory(new FormContext { Form = form }, new StaticDisplaySettingsManager(formDisplaySettings));
        }

        /// <summary>
        /// Satisfies the manager interface with settings fixed at construction; PropertyChanged is
        /// never raised here, so subscribers never see a change.
        /// </summary>
        class StaticDisplaySettingsManager : IDisplaySettingsManager<IFormDisplaySettings>
        {
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public StaticDisplaySettingsManager(IFormDisplaySettings displaySettings)
            {
                DisplaySettings = displaySettings;
            }

            public IFormDisplaySettings DisplaySettings { get; }
        }
    }
}
