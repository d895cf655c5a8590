/*
 * Abstract node in a tree of groups for adding items. Each node exposes an Icon and a Title that
 * subclasses set, a read-only list of child groups, and a CategorySort that subclasses supply for
 * ordering.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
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
    public abstract class ItemGroupViewModel : ActivableBaseViewModel
    {
        private readonly ReadOnlyObservableCollection<ItemGroupViewModel> _subItems;
        [Reactive] public IFontBasedIcon? Icon { get; protected set; }
        /// <summary>
        /// Stays unset until a subclass binds it, which the subclasses here do on activation.
        /// </summary>
        [Reactive] public string Title { get; protected set; }

        public ItemGroupViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ReadOnlyObservableCollection<ItemGroupViewModel>? subItems = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // A null subItems becomes an empty read-only collection, so SubItems is never null and
            // leaf groups simply have no children.
            _subItems = subItems ?? new ReadOnlyObservableCollection<ItemGroupViewModel>(new ObservableCollection<ItemGroupViewModel>());
        }

        /// <summary>
        /// Subclasses report their category's Sort, so groups from the same category share this
        /// key.
        /// </summary>
        public abstract int CategorySort { get; }

        public ReadOnlyObservableCollection<ItemGroupViewModel> SubItems => _subItems;
    }
}
