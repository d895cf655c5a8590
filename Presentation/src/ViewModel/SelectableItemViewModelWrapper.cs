/*
 * Wraps an item view model and adds an IsSelected flag that is fed by a selection observable. The
 * wrapper shares the wrapped view model's activator, so it is activated and deactivated together
 * with it. It subscribes to the observable only while it is active.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel
{
    public class
        SelectableItemViewModelWrapper<TViewModel> : ReactiveUI.ReactiveObject,
            IActivatableViewModel
        where TViewModel : class, IActivatableViewModel
    {
        private readonly TViewModel _viewModel;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IObservable<bool> _selectedObservable;

        public SelectableItemViewModelWrapper(TViewModel viewModel, ISchedulerProvider schedulerProvider,
            IObservable<bool> selectedObservable)
        {
            viewModel.AssertNotNull(nameof(viewModel));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            selectedObservable.AssertNotNull(nameof(selectedObservable));

            _viewModel = viewModel;
            _schedulerProvider = schedulerProvider;
            _selectedObservable = selectedObservable;

            this.WhenActivated(disposables =>
            {
                // Values are set on the main thread, so change notifications are raised there. The
                // subscription ends on deactivation, and IsSelected keeps its last value until the
                // next activation.
                _ = _selectedObservable.ObserveOn(_schedulerProvider.MainThreadScheduler).BindTo(this, x => x.IsSelected)
                    .DisposeWith(disposables);
            });
        }

        public ViewModelActivator Activator => _viewModel.Activator;

        public TViewModel ViewModel => _viewModel;

        [Reactive]
        public bool IsSelected { get; private set; }
    }
}
