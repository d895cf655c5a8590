/*
 * Builds a preview process summary view model for the process display settings being edited. Each
 * call creates a new process search, optionally narrowed to processes whose template belongs to
 * the given subcategory, and takes the first process found. That process is turned into a process
 * context and passed to the summary factory together with the settings wrapped in a fixed manager.
 * Returns null when the search finds nothing.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Extension.Entity.Process;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.Settings.DisplaySettings
{
    internal class ProcessDisplaySettingsViewModelDelegate : IProcessDisplaySettingsViewModelDelegate
    {
        readonly IProcessSearchService _processSearchService;
        /// <summary>
        /// Called once per preview, so each call filters a builder of its own rather than one
        /// shared across calls.
        /// </summary>
        readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _searchWithFieldFilterBuilderFactory;
        readonly Func<IProcessContext, IDisplaySettingsManager<IProcessDisplaySettings>, ProcessSummaryViewModel> _processSummaryViewModelFactory;

        public ProcessDisplaySettingsViewModelDelegate(
            IProcessSearchService processSearchService,
            Func<ISearchWithFieldFilterBuilder<IProcess>> searchWithFieldFilterBuilderFactory,
            Func<IProcessContext, IDisplaySettingsManager<IProcessDisplaySettings>, ProcessSummaryViewModel> processSummaryViewModelFactory)
        {
            processSearchService.AssertNotNull(nameof(processSearchService));
            searchWithFieldFilterBuilderFactory.AssertNotNull(nameof(searchWithFieldFilterBuilderFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            _processSearchService = processSearchService;
            _searchWithFieldFilterBuilderFactory = searchWithFieldFilterBuilderFactory;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
        }

        /// <summary>
        /// With no subcategory the search has no filter and the first process returned becomes the
        /// sample.
        /// </summary>
        public async Task<ProcessSummaryViewModel> GetPreviewViewModelAsync(IProcessDisplaySettings processDisplaySettings, ISubcategory subcategory = null)
        {
            ISearchWithFieldFilterBuilder<IProcess> searchBuilder = _searchWithFieldFilterBuilderFactory();

            if (subcategory != null)
            {
                string subcategoryId = subcategory.Id;
                // Copies the Id into a local first, so the lambda matches on a string through
                // ProcessTemplate.Subcategory.Id.
                searchBuilder.AddAttributeFilter(i => i.ProcessTemplate.Subcategory.Id == subcategoryId);
            }

            // Only the first result is kept; a null aggregate means no process matched and no
            // preview is built.
            IProcessAggregate processAggregate = (await _processSearchService.SearchProcessesAsync(searchBuilder.Build())).FirstOrDefault();
            if (processAggregate is null)
            {
                return null;
            }

            // The aggregate converts straight into the process context the summary factory takes.
            return _processSummaryViewModelFactory(processAggregate.ToProcessContext(), new StaticDisplaySettingsManager(processDisplaySettings));
        }

        /// <summary>
        /// Returns the settings given at construction and never raises PropertyChanged, so the
        /// preview does not follow later changes.
        /// </summary>
        class StaticDisplaySettingsManager : IDisplaySettingsManager<IProcessDisplaySettings>
        {
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public StaticDisplaySettingsManager(IProcessDisplaySettings displaySettings)
            {
                DisplaySettings = displaySettings;
            }

            public IProcessDisplaySettings DisplaySettings { get; }
        }
    }
}
