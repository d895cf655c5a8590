/*
 * Supplies the common behaviour for process summary list delegates. Concrete subclasses provide
 * the summaries, the reaction to a selection, whether items can be added, and the subcategory.
 * This base class converts that subcategory into process display settings options and opens the
 * edit process display settings view model as a modal via the navigation service.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Settings.DisplaySettings;
using Common.Extension;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public abstract class BaseProcessSummaryListViewModelDelegate :
        IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Creates the edit process display settings view model. It accepts nullable options, but
        /// ShowDisplaySettingsAsync only calls it with options derived from a subcategory.
        /// </summary>
        private readonly Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel>
            _editProcessDisplaySettingsViewModelFactory;

        public BaseProcessSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel>
                editProcessDisplaySettingsViewModelFactory)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            editProcessDisplaySettingsViewModelFactory.AssertNotNull(nameof(editProcessDisplaySettingsViewModelFactory));

            this._navigationService = navigationService;
            this._editProcessDisplaySettingsViewModelFactory = editProcessDisplaySettingsViewModelFactory;
        }

        /// <summary>
        /// By default this emits a single true and completes, so the display settings item is shown
        /// unless a subclass overrides this.
        /// </summary>
        public virtual IObservable<bool> CanShowDisplaySettingsItem => Observable.Return(true);

        public abstract IObservable<bool> CanAddItem { get; }

        /// <summary>
        /// Lets subclasses present their own screens through the same navigation service that was
        /// passed to the constructor.
        /// </summary>
        protected INavigationService NavigationService => this._navigationService;

        public Task ShowDisplaySettingsAsync()
        {
            var subcategory = GetSubcategoryForProcessDisplaySettingsOptions();
            // A null subcategory from the subclass hook means no modal opens, and the caller
            // receives a completed task.
            if (subcategory == null)
            {
                return Task.CompletedTask;
            }

            // Conversion and construction are deferred into the delegate, so no view model exists
            // until the navigation service calls it.
            return this._navigationService.PresentModalAsync(() =>
            {
                var processDisplaySettingsOptions = ProcessDisplaySettingsOptions.From(subcategory);
                return this._editProcessDisplaySettingsViewModelFactory.Invoke(processDisplaySettingsOptions);
            }, true);
        }

        public abstract Task AddItemAsync();

        public abstract IObservable<IEnumerable<ProcessSummaryViewModel>> ObserveSummaries();

        public abstract void OnSummarySelected(ProcessSummaryViewModel summary);

        protected abstract ISubcategory GetSubcategoryForProcessDisplaySettingsOptions();
    }
}
