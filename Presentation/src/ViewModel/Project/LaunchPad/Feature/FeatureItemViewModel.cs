/*
 * Concrete launch-pad feature entry whose count can be live: it starts from an optional initial
 * value and, once the view model is activated, follows an optional count stream on the main
 * thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using Common.Extension;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Extension;
using ReactiveUI;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class FeatureItemViewModel : BaseFeatureItemViewModel
    {
        /// <summary>
        /// Optional source of count updates. It is subscribed in WhenActivated rather than here, so
        /// nothing listens to it before activation.
        /// </summary>
        private readonly IObservable<int?> _count;
        
        public FeatureItemViewModel(ILogger logger,
                                    ISchedulerProvider schedulerProvider,
                                    IEventTracker eventTracker,
                                    IErrorTracker errorTracker,
                                    string title,
                                    IFontBasedIcon icon,
                                    ReactiveCommand<Unit, Unit> featureCommand,
                                    IObservable<int?> count = null,
                                    int? initialCount = null,
                                    ReadOnlyObservableCollection<BaseFeatureItemViewModel> subItems = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            title.AssertNotNull(nameof(title));
            featureCommand.AssertNotNull(nameof(featureCommand));

            Title = title;
            Icon = icon;
            FeatureCommand = featureCommand;
            // A missing sub-item collection becomes an empty read-only one, so SubItems is never
            // null for bindings.
            SubItems = subItems ?? new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(new ObservableCollection<BaseFeatureItemViewModel>());
            _count = count;
            // For example, initialCount 3 with a stream that later emits 5 shows 3, then 5;
            // without a stream Count stays 3.
            Count = initialCount;

            FeatureCommand?.HandleException(this);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The subscription is tied to the activation disposables, and values are moved to the
            // main thread before they are assigned to Count.
            _count?.ObserveOn(SchedulerProvider.MainThreadScheduler)
                  .BindTo(this, t => t.Count)
                  .DisposeWith(disposables);
        }
    }
}
