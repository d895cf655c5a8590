/*
 * Builds a removable list of item view models for a fixed set of mentioned users and keeps a
 * count-based title in sync with it. Each user becomes an item through the injected factory, and
 * all items share one deletion-permission stream. When an item's IsMarkedRemoved turns true, it is
 * dropped from the backing collection and its user is pushed to an optional observer. The title is
 * recomputed from the list's count and set on the main-thread scheduler, and a back command pops
 * the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.User;
using ApplicationService.Contract.Navigation;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.Detail
{
    public class IssueCommentMentionedUserListViewModel : BaseViewModel
    {
        #region dependency

        private readonly ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel>
            _readOnlyMentionedUsers;

        private readonly INavigationService _navigationService;

        #endregion

        #region constructor

        /// <summary>
        /// Called once per user with the user and the shared deletion-permission stream.
        /// </summary>
        private readonly Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel>
            _userGeneralUseRemovableItemViewModelFactory;

        /// <summary>
        /// Optional; when null, removals still happen locally but are not reported to anyone.
        /// </summary>
        private readonly IObserver<IUser> _removedUserObserver;


        public IssueCommentMentionedUserListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,

            INavigationService navigationService,
            Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel>
                userGeneralUseRemovableItemViewModelFactory,
            IEnumerable<IUser> mentionedUsers,
            IObservable<bool> canDeleteMentionedUser = null,
            IObserver<IUser> removedUserObserver = null
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userGeneralUseRemovableItemViewModelFactory.AssertNotNull(
                nameof(userGeneralUseRemovableItemViewModelFactory));
            mentionedUsers.AssertNotNull(nameof(mentionedUsers));
            _navigationService = navigationService;
            _userGeneralUseRemovableItemViewModelFactory = userGeneralUseRemovableItemViewModelFactory;
            _removedUserObserver = removedUserObserver;

            // mentionedUsers is copied once with ToList, so later changes to the source sequence
            // are not picked up. A null canDeleteMentionedUser is replaced by a stream that emits
            // only false.
            var mentionedUserObservableCollection = new ObservableCollection<UserGeneralUseRemovableItemViewModel>(
                mentionedUsers.ToList().Select(u =>
                    _userGeneralUseRemovableItemViewModelFactory.Invoke(u,
                        canDeleteMentionedUser ?? Observable.Return(false))
                )
            );

            // This wrapper is the public view; only the private collection captured by the
            // subscription below can change its contents.
            _readOnlyMentionedUsers = new ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel>(
                mentionedUserObservableCollection);
            // Watching the change set follows IsMarkedRemoved on every item currently in the
            // collection. The Where filter passes only true values, so clearing the flag triggers
            // nothing.
            _readOnlyMentionedUsers.ToObservableChangeSet().WhenPropertyChanged(x => x.IsMarkedRemoved)
                .Where(x => x.Value).Select(x => x.Sender)
                .SubscribeWithExceptionHandling(
                    this, user =>
                    {
                        EventTracker.UserEvent($"Remove user: {user.User.Id}");
                        // Removing the item lowers the count, which re-runs the title projection
                        // below.
                        mentionedUserObservableCollection.Remove(user);
                        _removedUserObserver?.OnNext(user.User);
                    }
                )
                .DisposeWith(Disposables);
            // A count of 2 or more uses the plural format string. Counts of 1 and 0 both use the
            // singular one, because only c > 1 selects the plural.
            _readOnlyMentionedUsers.ObserveCount().Select(c =>
                    c > 1
                        ? string.Format(Strings.IssueCommentMentionedUserListCountPluralForm, c)
                        : string.Format(Strings.IssueCommentMentionedUserListCountSingularForm, c)
                )
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back command exec...");
                return _navigationService.PopNavigationStackAsync(false);
            });
        }

        #endregion

        #region data

        /// <summary>
        /// Written only by the count binding set up in the constructor.
        /// </summary>
        [Reactive] public string Title { get; private set; }

        #endregion

        #region command

        public ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> MentionedUsers
            => _readOnlyMentionedUsers;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        #endregion
    }
}
