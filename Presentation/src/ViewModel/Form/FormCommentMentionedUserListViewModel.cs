/*
 * Shows the users mentioned in a form comment as a list of removable items, with a title that
 * gives how many there are and a command that goes back. Each user is wrapped once in an item view
 * model that lives in a private collection, and the view reads it only through a read-only
 * wrapper. When an item's IsMarkedRemoved flag turns true, the item is taken out of that
 * collection and its user is passed to the optional observer. The count binding then updates
 * Title, and all subscriptions end when Disposables is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Form
{
    public class FormCommentMentionedUserListViewModel : BaseViewModel
    {
        private readonly ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> _readOnlyMentionedUsers;
        private readonly INavigationService _navigationService;
        private readonly Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> _userGeneralUseRemovableItemViewModelFactory;
        private readonly IObserver<IUser> _removedUserObserver;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        public FormCommentMentionedUserListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> userGeneralUseRemovableItemViewModelFactory, IEnumerable<IUser> mentionedUsers,
            IObservable<bool> canDeleteMentionedUser = null, IObserver<IUser> removedUserObserver = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userGeneralUseRemovableItemViewModelFactory.AssertNotNull(nameof(userGeneralUseRemovableItemViewModelFactory));
            mentionedUsers.AssertNotNull(nameof(mentionedUsers));

            _navigationService = navigationService;
            _userGeneralUseRemovableItemViewModelFactory = userGeneralUseRemovableItemViewModelFactory;
            _removedUserObserver = removedUserObserver;

            // ToList reads the caller's sequence once. With no canDeleteMentionedUser given, every
            // item gets a stream that emits false.
            var mentionedUserObservableCollection = new ObservableCollection<UserGeneralUseRemovableItemViewModel>(
                mentionedUsers.ToList().Select(u => _userGeneralUseRemovableItemViewModelFactory(u, canDeleteMentionedUser ?? Observable.Return(false))));
            // The wrapper shows every change made to the local collection, which stays captured by
            // the removal handler below and is the only place items can be removed.
            _readOnlyMentionedUsers = new ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel>(mentionedUserObservableCollection);

            // The change set keeps watching IsMarkedRemoved on whatever items are present. Only
            // true values get through, so clearing the flag does nothing.
            _readOnlyMentionedUsers
                .ToObservableChangeSet()
                .WhenPropertyChanged(x => x.IsMarkedRemoved)
                .Where(x => x.Value)
                .Select(x => x.Sender)
                .SubscribeWithExceptionHandling(this, user =>
                {
                    EventTracker.UserEvent($"Remove {user.User}");

                    // This removal shrinks MentionedUsers, and the count stream then rewrites
                    // Title.
                    mentionedUserObservableCollection.Remove(user);
                    // The removed user is forwarded only if the caller supplied an observer.
                    _removedUserObserver?.OnNext(user.User);
                }).DisposeWith(Disposables);

            // Any count above one uses the plural text, for example 3 gives the plural format with
            // 3. Counts of 1 and also 0 use the singular text.
            _readOnlyMentionedUsers
                .ObserveCount()
                .Select(c => c > 1
                    ? string.Format(Strings.FormCommentMentionedUserListCountPluralForm, c)
                    : string.Format(Strings.FormCommentMentionedUserListCountSingularForm, c))
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync(false);
            });
        }

        /// <summary>
        /// Set only by the count binding, on the main-thread scheduler.
        /// </summary>
        [Reactive]
        public string Title { get; private set; }

        public ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> MentionedUsers => _readOnlyMentionedUsers;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
    }
}
