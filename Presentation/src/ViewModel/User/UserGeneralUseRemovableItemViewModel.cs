/*
 * Shows a user as a removable list item. Its display name, image stream and initial follow the
 * user's properties for the whole life of the view model, not only while it is active.
 * RemoveCommand only sets IsMarkedRemoved, and the internal User and IsMarkedRemoved members let
 * code in this assembly act on that mark.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.User
{
    public class UserGeneralUseRemovableItemViewModel : ActivableBaseViewModel
    {
        private readonly IUser _user;
        private readonly ReactiveCommand<Unit, Unit> _removeCommand;

        public UserGeneralUseRemovableItemViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IUser user, IObservable<bool> canBeRemovedObservable) : base(logger, schedulerProvider, eventTracker,
            errorTracker)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            user.AssertNotNull(nameof(user));

            _user = user;

            // These subscriptions are tied to Disposables, so they end only when the view model is
            // disposed, not when it is deactivated.
            _ = this.WhenAnyValue(x => x._user.DisplayName)
                .ToPropertyEx(this, t => t.DisplayName, false, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            _ = this.WhenAnyValue(x => x._user.ImageStream)
                .ToPropertyEx(this, t => t.ImageStreamProvider, false, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            // The initial is shown only when there is no image. With an image or an empty name it
            // is empty; otherwise it is the first character of the name, so a display name of
            // "Ana" gives "A".
            _ = this.WhenAnyValue(x => x._user.ImageStream, x => x._user.DisplayName, (a, b) => new {ImageStream = a, DisplayName = b})
                .Select(x =>
                {
                    if (x.ImageStream != null || string.IsNullOrEmpty(x.DisplayName))
                        return string.Empty;
                    return x.DisplayName.First().ToString();
                })
                .ToPropertyEx(this, t => t.Initial, false, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            // The command can run only while the latest value of canBeRemovedObservable, observed
            // on the main thread, is true. Running it again leaves the flag true, because nothing
            // here clears it.
            _removeCommand = ReactiveCommand.Create(
                () =>
                {
                    IsMarkedRemoved = true;
                },
                canBeRemovedObservable.ObserveOn(SchedulerProvider.MainThreadScheduler),
                outputScheduler: null);
        }

        [ObservableAsProperty]
        public Func<Stream> ImageStreamProvider { get; }

        [ObservableAsProperty]
        public string DisplayName { get; }

        [ObservableAsProperty]
        public string Initial { get; }

        public ReactiveCommand<Unit, Unit> RemoveCommand => _removeCommand;

        internal IUser User => _user;

        [Reactive]
        internal bool IsMarkedRemoved { get; set; }
    }
}
