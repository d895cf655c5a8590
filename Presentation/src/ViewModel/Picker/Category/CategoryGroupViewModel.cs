/*
 * Builds a picker row for a category that holds child rows. While the row is active, it keeps the
 * icon and title in step with the category and keeps the count in step with the child rows. Every
 * binding is created when the view model activates and is disposed of when it deactivates, and
 * values are written back on the main-thread scheduler.
 */
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Category;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Icon;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.Category
{
    public class CategoryGroupViewModel : ItemGroupViewModel
    {
        private readonly ICategory _category;
        private readonly IFontBasedIconFactory _fontBasedIconFactory;

        public CategoryGroupViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, ICategory category, IFontBasedIconFactory fontBasedIconFactory, System.Collections.ObjectModel.ReadOnlyObservableCollection<ItemGroupViewModel> subItems) : base(logger, schedulerProvider, eventTracker, errorTracker, subItems)
        {
            category.AssertNotNull(nameof(category));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            _category = category;
            _fontBasedIconFactory = fontBasedIconFactory;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The category's icon code is turned into a font-based icon through the factory each
            // time the code changes, so the view never deals with raw codes.
            this
                .WhenAnyValue(x => x._category.Icon)
                .Select(icon => _fontBasedIconFactory.FromCode(icon))
                .BindTo(this, t => t.Icon, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x._category.Title)
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // The whole child collection is observed and Count is recomputed on every change. The
            // seed is null and only children that have a count are added, so counts 3, null and 2
            // give 5, while no children, or only null counts, leave Count null rather than 0.
            SubItems
                .ToObservableChangeSet()
                .ToCollection()
                .Select(c => c
                    .Aggregate((int?)null, (count, x) => x.Count.HasValue
                        ? (count ?? 0) + x.Count.Value
                        : count))
                .BindTo(this, t => t.Count, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
