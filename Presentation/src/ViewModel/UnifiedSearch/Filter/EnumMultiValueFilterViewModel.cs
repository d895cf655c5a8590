/*
 * Lets the user pick any number of items from the list loaded by the base class. The picks live in
 * SelectedValues. While the view model is active, every change to that collection is forwarded as
 * a Unit to the value-changed stream inherited from FilterViewModel.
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
    public class EnumMultiValueFilterViewModel<TEnumItemViewModel> : EnumBaseFilterViewModel<TEnumItemViewModel> where TEnumItemViewModel : IEnumItemViewModel
    {
        public EnumMultiValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }


        /// <summary>
        /// The instance is created once and never replaced, so bindings and the activation
        /// subscription always see the same collection.
        /// </summary>
        public ObservableCollection<TEnumItemViewModel> SelectedValues { get; } = new ObservableCollection<TEnumItemViewModel>();


        public override void ResetFilter()
        {
            SelectedValues.Clear();
            // The explicit push signals a reset even when the view model is inactive. When it is
            // active, listeners get two signals: one from the Reset event raised by Clear, and
            // this one.
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // This subscribes again on each activation and is disposed with that activation's
            // disposables. Adds, removes, moves and resets made while inactive are therefore not
            // forwarded by this pipeline.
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
    public class EnumMultiValueFilterViewModel : EnumMultiValueFilterViewModel<IEnumItemViewModel>
    {
        public EnumMultiValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }
    }
}
