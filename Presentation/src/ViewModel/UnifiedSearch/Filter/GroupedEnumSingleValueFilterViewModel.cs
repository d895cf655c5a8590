/*
 * Lets the user pick at most one item from the grouped list loaded by the base class. While the
 * view model is active, each change to SelectedValue pushes a Unit into the inherited
 * value-changed stream. ResetFilter clears the choice and always signals.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    /// <summary>
    /// The class constraint allows SelectedValue to be null, which means no item is picked.
    /// </summary>
    public class GroupedEnumSingleValueFilterViewModel<TEnumItemViewModel> : GroupedEnumBaseFilterViewModel<TEnumItemViewModel> where TEnumItemViewModel : class, IEnumItemViewModel
    {
        public GroupedEnumSingleValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }


        [Reactive]
        public TEnumItemViewModel SelectedValue { get; set; }


        public override void ResetFilter()
        {
            // If nothing was picked, the assignment raises no change and only the explicit push
            // below signals. If an item was picked and the view model is active, listeners get two
            // signals.
            SelectedValue = null;
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The current value is skipped again on every activation. Assigning the same item
            // again raises nothing, because the property only notifies when the value differs.
            this.WhenAnyValue(x => x.SelectedValue)
                .Skip(1)                                          // ignore the first change since it is initialisation
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(disposables);
        }
    }

    /// <summary>
    /// Fixes the item type to IEnumItemViewModel.
    /// </summary>
    public class GroupedEnumSingleValueFilterViewModel : GroupedEnumSingleValueFilterViewModel<IEnumItemViewModel>
    {
        public GroupedEnumSingleValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }
    }
}
