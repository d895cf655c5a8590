/*
 * Builds a leaf picker row for a single subcategory, with a count that is fixed when the row is
 * built. While the row is active, it binds the title to the subcategory and, only when asked to,
 * binds the icon to the icon of the parent category. The bindings are disposed of on deactivation
 * and write their values through the main-thread scheduler.
 */
using Business.Contract.Model.Category;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Icon;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;

namespace Presentation.ViewModel.Picker.Category
{
    public class SubcategoryGroupViewModel : ItemGroupViewModel
    {
        private readonly ISubcategory _subcategory;
        private readonly IFontBasedIconFactory _fontBasedIconFactory;
        private readonly bool _useCategoryIcon;

        public SubcategoryGroupViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            ISubcategory subcategory, IFontBasedIconFactory fontBasedIconFactory, int? itemCount, bool useCategoryIcon = false) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            subcategory.AssertNotNull(nameof(subcategory));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            _subcategory = subcategory;
            _fontBasedIconFactory = fontBasedIconFactory;
            _useCategoryIcon = useCategoryIcon;
            // Count is set once from the caller's value and is not observed afterwards, so later
            // changes to the source count do not reach this row.
            Count = itemCount;
        }

        /// <summary>
        /// Lets the picker in the same assembly recover the chosen subcategory when this row is
        /// selected.
        /// </summary>
        internal ISubcategory Subcategory => _subcategory;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Only rows built with useCategoryIcon set to true get an icon, taken from the parent
            // category. With false, this class never assigns Icon, so the row stays without one,
            // as the children of a category row do.
            if (_useCategoryIcon)
            {
                this
                    .WhenAnyValue(x => x._subcategory.Category.Icon)
                    .Select(icon => _fontBasedIconFactory.FromCode(icon))
                    .BindTo(this, t => t.Icon, SchedulerProvider.MainThreadScheduler)
                    .DisposeWith(disposables);
            }

            this.WhenAnyValue(x => x._subcategory.Title)
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
