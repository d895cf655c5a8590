/*
 * Represents a category as a group row that holds child groups and sorts by the category's Sort.
 * While the row is activated, its Icon and Title follow the category, and updates are applied on
 * the main thread.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Category;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using ReactiveUI;

#nullable enable
namespace Presentation.ViewModel.PlanViewer.Add
{
    public class CategoryGroupViewModel : ItemGroupViewModel
    {
        private readonly ICategory _category;
        private readonly IFontBasedIconFactory _fontBasedIconFactory;
        
        public CategoryGroupViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ICategory category,
            IFontBasedIconFactory fontBasedIconFactory,
            ReadOnlyObservableCollection<ItemGroupViewModel> subItems) : base(logger, schedulerProvider, eventTracker, errorTracker, subItems)
        {
            // Both dependencies are asserted before being stored.
            category.AssertNotNull(nameof(category));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            _category = category;
            _fontBasedIconFactory = fontBasedIconFactory;
        }

        public override int CategorySort => _category.Sort;

        /// <summary>
        /// Bindings made here are disposed with the activation's disposables, so they run only
        /// while the row is active; base setup runs first.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // Emits the current icon code on activation, and again later if the category reports a
            // change. The factory turns each code into a font icon.
            this.WhenAnyValue(x => x._category.Icon)
                .Select(icon => _fontBasedIconFactory.FromCode(icon))
                .BindTo(this, t => t.Icon, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            this.WhenAnyValue(x => x._category.Title)
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
