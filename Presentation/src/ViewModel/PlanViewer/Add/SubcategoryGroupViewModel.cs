/*
 * Leaf group for one subcategory, with no child groups because none are passed to the base. It
 * orders first by its parent category's Sort and then by its own Sort. Internally it exposes the
 * subcategory and its allowed locations, the same pair PlanViewerItemToAddSelectionResult carries.
 * While the row is activated, Title follows the subcategory's title. Icon follows the parent
 * category's icon only when useCategoryIcon is set; otherwise nothing here assigns it and it stays
 * null.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Unit = System.Reactive.Unit;

#nullable enable
namespace Presentation.ViewModel.PlanViewer.Add
{
    public class SubcategoryGroupViewModel : ItemGroupViewModel
    {
        private readonly ISubcategory _subcategory;
        private readonly IEnumerable<ILocation> _allowedLocations;
        private readonly IFontBasedIconFactory _fontBasedIconFactory;
        private readonly bool _useCategoryIcon;

        public SubcategoryGroupViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ISubcategory subcategory,
            IEnumerable<ILocation> allowedLocations,
            IFontBasedIconFactory fontBasedIconFactory,
            bool useCategoryIcon = false) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Only subcategory and the icon factory are asserted; allowedLocations is stored as
            // given.
            subcategory.AssertNotNull(nameof(subcategory));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            _subcategory = subcategory;
            _allowedLocations = allowedLocations;
            _fontBasedIconFactory = fontBasedIconFactory;
            _useCategoryIcon = useCategoryIcon;
        }

        /// <summary>
        /// Subcategories of one category all return the same value, and SubcategorySort breaks ties
        /// within that category.
        /// </summary>
        public override int CategorySort => _subcategory.Category.Sort;

        public int SubcategorySort => _subcategory.Sort;

        internal ISubcategory Subcategory => _subcategory;
        internal IEnumerable<ILocation> AllowedLocations => _allowedLocations;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // With the flag off, no icon binding is made, so Icon keeps its initial null.
            if (_useCategoryIcon)
            {
                this.WhenAnyValue(x => x._subcategory.Category.Icon)
                .Select(icon => _fontBasedIconFactory.FromCode(icon))
                .BindTo(this, t => t.Icon, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            }

            // Title is bound on every activation whether or not the icon is used.
            this.WhenAnyValue(x => x._subcategory.Title)
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
