/*
 * Lets the user pick any number of items from the grouped list loaded by the base class. The picks
 * live in one flat SelectedValues collection that does not record groups. While the view model is
 * active, every change to that collection is forwarded as a Unit to the inherited value-changed
 * stream.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData.Binding;
using ReactiveUI;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class GroupedEnumMultiValueFilterViewModel<TEnumItemViewModel> : GroupedEnumBaseFilterViewModel<TEnumItemViewModel> where TEnumItemViewModel : IEnumItemViewModel
    {
        public GroupedEnumMultiValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }


        /// <summary>
        /// The instance is created once and never replaced, so bindings and the activation
        /// subscription share it.
        /// </summary>
        public ObservableCollection<TEnumItemViewModel> SelectedValues { get; } = new ObservableCollection<TEnumItemViewModel>();


        public override void ResetFilter()
        {
            SelectedValues.Clear();
            // The explicit push signals even while the view model is inactive. When it is active,
            // listeners also get the Reset event raised by Clear, so two signals arrive.
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // This subscribes again on each activation and is disposed with that activation. Adds,
            // removes, moves and resets made while inactive are not forwarded by this pipeline.
            SelectedValues
                    .ObserveCollectionChanges()
                    .Select(_ => Unit.Default)
                    .Subscribe(ValueChangedObserver)
                    .DisposeWith(disposables);
        }
    }

    /// <summary>
    /// Fixes the item type to IEnumItemViewModel.
    /// </summary>
    public class GroupedEnumMultiValueFilterViewModel : GroupedEnumMultiValueFilterViewModel<IEnumItemViewModel>
    {
        public GroupedEnumMultiValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }
    }
}
