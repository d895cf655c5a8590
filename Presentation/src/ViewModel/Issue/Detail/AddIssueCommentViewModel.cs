/*
 * A view model for writing a comment on an issue in one of three modes: posting a new comment,
 * editing an existing one, or replying to one. The constructor checks its dependencies and sets
 * the starting text, title and mentions for the mode. It then wires reactive pipelines for the
 * mention summary, the logged-in user's picture and initial, and the reply subtitle. Finally it
 * builds four commands. One SourceCache of mentioned users is shared by the summary, the user
 * picker's filter, the mentioned-user list screen and the save command, which reads it only when
 * saving and then pops the navigation stack.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Issue;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Manager;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

namespace Presentation.ViewModel.Issue.Detail
{
    /// <summary>
    /// The context supplies Context.Issue, which the Create and Reply saves post to; Edit instead
    /// targets the existing comment object.
    /// </summary>
    public class AddIssueCommentViewModel : ContextualBaseViewModel<Contract.Context.IIssueContext>
    {
        /// <summary>
        /// The mode is fixed at construction and picks both the starting state and which service
        /// call the save command makes.
        /// </summary>
        public enum AddIssueCommentMode
        {
            Create,
            Edit,
            Reply
        }
        
        [ObservableAsProperty]
        public Func<System.IO.Stream> UserProfilePicture { get; }

        [ObservableAsProperty]
        public string UserInitials { get; }

        [Reactive]
        public string Comment { get; set; }

        /// <summary>
        /// Not marked [Reactive]; it is assigned only in the constructor, before the subtitle
        /// pipeline subscribes, so that pipeline reads the value already set.
        /// </summary>
        public IssueCommentViewModel ReplyingToComment { get; private set; }

        [ObservableAsProperty]
        public string ReplyingToSubtitle { get; }

        [Reactive]
        public string ActionName { get; private set; }
        
        /// <summary>
        /// Holds a summary of the mention cache: null when it is empty, one display name for a
        /// single mention, or a formatted count for more. A non-empty value is also what enables
        /// ShowMentionedUserCommand.
        /// </summary>
        [Reactive]
        public string MentionedUsers { get; private set; }

        public ReactiveCommand<Unit, Unit> AddCommentCommand => _addCommentCommand;

        public ReactiveCommand<Unit, Unit> MentionUserCommand => _mentionUserCommand;

        public ReactiveCommand<Unit, Unit> ShowMentionedUserCommand => _showMentionedUserCommand;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        private readonly ReactiveCommand<Unit, Unit> _addCommentCommand;
        private readonly INavigationService _navigationService;
        private readonly IUserManager _userManager;
        private readonly IIssueCommentService _issueCommentService;
        private readonly ICreatedByFormatter<IIssueComment> _issueCommentCreatedByFormatter;
        /// <summary>
        /// Builds the picker from a stream of option filters plus picker options; the filter stream
        /// lets the picker hide users who are already mentioned.
        /// </summary>
        private readonly Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> _userPickerViewModelFactory;
        /// <summary>
        /// Builds the mentioned-user list screen from a snapshot of users, an always-true flag
        /// stream and an observer that receives the users removed on that screen.
        /// </summary>
        private readonly Func<IEnumerable<IUser>, IObservable<bool>, IObserver<IUser>, IssueCommentMentionedUserListViewModel> _issueCommentMentionedUserListViewModelFactory;
        private readonly AddIssueCommentMode _mode;
        /// <summary>
        /// This view model creates and subscribes to the subject, and the list screen only pushes
        /// removals into it, so every removal passes through this class before it reaches the
        /// cache.
        /// </summary>
        private readonly ISubject<IUser> _removeMentionedUserSubject;
        private readonly DynamicData.SourceCache<IUser, string> _mentionedUserSourceCache;
        private readonly ReactiveCommand<Unit, Unit> _mentionUserCommand;
        private readonly ReactiveCommand<Unit, Unit> _showMentionedUserCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        /// <summary>
        /// issueCommentViewModel may be null only in Create mode; Edit captures it for the update
        /// call and Reply stores it as ReplyingToComment.
        /// </summary>
        public AddIssueCommentViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, Contract.Context.IIssueContext issueContext, INavigationService navigationService, IUserManager userManager, IIssueCommentService issueCommentService, ICreatedByFormatter<IIssueComment> issueCommentCreatedByFormatter, Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory, Func<IEnumerable<IUser>, IObservable<bool>, IObserver<IUser>, IssueCommentMentionedUserListViewModel> issueCommentMentionedUserListViewModelFactory, IssueCommentViewModel issueCommentViewModel, AddIssueCommentMode mode) : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userManager.AssertNotNull(nameof(userManager));
            issueCommentService.AssertNotNull(nameof(issueCommentService));
            issueCommentCreatedByFormatter.AssertNotNull(nameof(issueCommentCreatedByFormatter));
            userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));
            issueCommentMentionedUserListViewModelFactory.AssertNotNull(nameof(issueCommentMentionedUserListViewModelFactory));

            // Edit and Reply both read from the existing comment, so it is required for them;
            // Create may pass null.
            if (mode != AddIssueCommentMode.Create)
            {
                issueCommentViewModel.AssertNotNull(nameof(issueCommentViewModel));
            }

            _navigationService = navigationService;
            _userManager = userManager;
            _issueCommentService = issueCommentService;
            _issueCommentCreatedByFormatter = issueCommentCreatedByFormatter;
            _userPickerViewModelFactory = userPickerViewModelFactory;
            _issueCommentMentionedUserListViewModelFactory = issueCommentMentionedUserListViewModelFactory;
            _mode = mode;
            _removeMentionedUserSubject = new Subject<IUser>();
            // Mentions are keyed by the entity Id, so each user, team or profile appears once.
            _mentionedUserSourceCache = new DynamicData.SourceCache<IUser, string>(u => u.Id);

            // In Create mode Comment stays null and the cache stays empty, so the save command
            // starts disabled until text is typed.
            switch (mode)
            {
                case AddIssueCommentMode.Create:
                    ActionName = Strings.IssueDetailViewAddCommentActionTitle;
                    break;
                case AddIssueCommentMode.Edit:
                    // Prefilling the text also enables the save command at once when the existing
                    // comment is not blank.
                    Comment = issueCommentViewModel.Comment;
                    ActionName = Strings.IssueDetailViewEditCommentActionTitle;
                    // In Edit mode the cache starts with the comment's existing mentions, so
                    // saving without changes sends the same list back.
                    _mentionedUserSourceCache.Edit(l => l.AddOrUpdate((IEnumerable<IUser>)issueCommentViewModel.IssueComment.MentionedUsers));
                    break;
                case AddIssueCommentMode.Reply:
                    // This is the only place ReplyingToComment is set, which is why the Reply
                    // branch of the save command can dereference it.
                    ReplyingToComment = issueCommentViewModel;
                    ActionName = Strings.IssueDetailViewReplyCommentActionTitle;
                    break;
            }
            
            // Each emission ignores the change set and recounts the cache directly. StartWithEmpty
            // forces a first value when the cache starts empty, so MentionedUsers is computed
            // before any edit. Example: after three distinct users are added, count is 3 and the
            // plural format message is filled with 3.
            _mentionedUserSourceCache.Connect()
                    .StartWithEmpty()
                    .Select(_ =>
                    {
                        var count = _mentionedUserSourceCache.Count;
                        switch (count)
                        {
                            case 0:
                                // Null, not an empty string, so that ShowMentionedUserCommand
                                // stays disabled while nothing is mentioned.
                                return (string)null;
                            case 1:
                                // With exactly one item this yields that user's DisplayName. If
                                // that name is null or empty, the summary is too, and the list
                                // screen stays unreachable.
                                return _mentionedUserSourceCache.Items.FirstOrDefault()?.DisplayName;
                            default:
                                return string.Format(Strings.IssueDetailViewAddCommentMentionedUserCountPluralFormMessage, count);
                        }
                    })
                    .BindTo(this, t => t.MentionedUsers, SchedulerProvider.MainThreadScheduler)
                    .DisposeWith(Disposables);
                    
            // The property path is re-evaluated when LoggedInUser or its ImageStream changes, so
            // the picture follows a change of user.
            this.WhenAnyValue(x => x._userManager.LoggedInUser.ImageStream)
                    .ToPropertyEx(this, t => t.UserProfilePicture, true, SchedulerProvider.MainThreadScheduler)
                    .DisposeWith(Disposables);
            
            // Takes one UTF-16 character of the display name, for example "Dana" gives "D". A null
            // or empty name gives an empty string instead of throwing.
            this.WhenAnyValue(x => x._userManager.LoggedInUser.DisplayName)
                .Select(n => n?.Length > 0 ? n.Substring(0, 1) : "")
                .ToPropertyEx(this, t => t.UserInitials, true, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            
            // In Create and Edit modes ReplyingToComment stays null. The subtitle is only
            // meaningful for a reply.
            this.WhenAnyValue(x => x.ReplyingToComment.IssueComment)
                .Select(issueCommentCreatedByFormatter.Format)
                .Select(n => string.Format(Strings.IssueCommentReplyingToTitle, $"<b style=\"color:#3399ff\">@{n}</b>"))
                .ToPropertyEx(this, t => t.ReplyingToSubtitle, true, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            
            // Null removals are dropped here, so the list screen cannot remove a null key from the
            // cache.
            _removeMentionedUserSubject.Where(u => u != null)
                .Subscribe(u => _mentionedUserSourceCache.Edit(l => l.Remove(u)))
                .DisposeWith(Disposables);

            // The save is enabled only while Comment contains a non-whitespace character. Each
            // branch copies the cache items into a new list at the moment of saving, so later
            // cache edits do not change what was sent.
            _addCommentCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        // The event is recorded before the save runs, so it is logged even when
                        // the save then fails.
                        EventTracker.UserEvent("Commit comment");

                        // Uses the mode captured at construction, so the save target cannot change
                        // after the screen is built.
                        switch (_mode)
                        {
                            case AddIssueCommentMode.Create:
                                // A new top-level comment carries no InResponseOf, which is what
                                // separates it from the Reply branch.
                                await issueCommentService.AddCommentAsync(Context.Issue, new CommentInfo
                                {
                                    Content = Comment,
                                    MentionedUsers = _mentionedUserSourceCache.Items.ToList()
                                });
                                break;
                            case AddIssueCommentMode.Edit:
                                // The update targets the IIssueComment captured from the
                                // constructor argument, not Context.Issue.
                                await issueCommentService.UpdateCommentAsync(issueCommentViewModel.IssueComment, new CommentUpdateInfo
                                {
                                    Content = Comment, 
                                    MentionedUsers = _mentionedUserSourceCache.Items.ToList()
                                });
                                break;
                            case AddIssueCommentMode.Reply:
                                // Posts to the same issue as Create, but InResponseOf links the
                                // new comment to the one being answered.
                                await issueCommentService.AddCommentAsync(Context.Issue, new CommentInfo
                                {
                                    Content = Comment,
                                    InResponseOf = ReplyingToComment.IssueComment,
                                    MentionedUsers = _mentionedUserSourceCache.Items.ToList()
                                });
                                break;
                        }

                        // Navigate back only after the save completes. If the save throws, the pop
                        // is skipped and the user stays on the screen with the text intact.
                        await _navigationService.PopNavigationStackAsync(false);
                    },
                    this.WhenAnyValue(x => x.Comment).Select(x => !string.IsNullOrWhiteSpace(x)))
                .HandleException(this);

            // Created without a canExecute observable, so adding mentions is always allowed, even
            // with no comment text.
            _mentionUserCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        EventTracker.UserEvent("Mention user");

                        // On every cache change the picker receives a new predicate that hides
                        // options whose User.Id is already a cache key; for example, once the id
                        // "u1" is mentioned, the option for "u1" disappears. StartWithEmpty gives
                        // the picker a first predicate while the cache is still empty. The
                        // selection flags let users, teams and team profiles all be picked.
                        var vm = _userPickerViewModelFactory(
                            DynamicData.ObservableCacheEx.StartWithEmpty(_mentionedUserSourceCache.Connect())
                                .Select(_ => new Func<UserOptionViewModel, bool>(u => !_mentionedUserSourceCache.Keys.Contains(u.User.Id))),
                            UserPickerViewModel.UserPickerOptions.From(
                                true, 
                                false, 
                                UserPickerViewModel.SelectionMode.ByUser | UserPickerViewModel.SelectionMode.ByTeam | UserPickerViewModel.SelectionMode.ByTeamProfile));

                        // Subscribe to the picker's result before presenting it, so a result
                        // emitted while the modal opens is not lost; FirstAsync takes only the
                        // first result and then completes.
                        var resultTask = vm.ActionObservable.FirstAsync().ToTask();

                        // This await covers presenting the modal, not picking; the choice arrives
                        // separately through resultTask.
                        await _navigationService.PresentModalAsync(vm);

                        // The result carries the action taken plus a value whose Option is the
                        // chosen IUser.
                        var result = await resultTask;

                        // Wait until the picker is no longer shown before touching the mention
                        // cache, so the added mention shows up on this screen only after the modal
                        // is gone.
                        await vm.WhenAnyValue(x => x.IsShown)
                            .Where(x => !x)
                            .FirstOrDefaultAsync()
                            .GetAwaiter();
                        
                        // Only an OK result adds a mention; any other action leaves the cache
                        // unchanged. AddOrUpdate is keyed by entity Id, so picking someone already
                        // mentioned adds no duplicate.
                        if (result.Action == DataInputResultAction.Set)
                        {
                            // The chosen option is stored as an IUser, whatever its kind, and
                            // keyed by its Id like any other mention.
                            _mentionedUserSourceCache.Edit(l => l.AddOrUpdate(result.Value.Option));
                        }
                    })
                .HandleException(this);

            // Enabled only while MentionedUsers is non-empty, which in practice means at least one
            // mention exists. Because a factory delegate is passed, the snapshot of cache items is
            // taken when the modal is built.
            _showMentionedUserCommand = ReactiveCommand.CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent("Show mentioned user");

                        // The list screen gets a snapshot of the current items and reports
                        // removals through _removeMentionedUserSubject, which feeds back into the
                        // cache.
                        await _navigationService.PresentModalAsync(() => _issueCommentMentionedUserListViewModelFactory(_mentionedUserSourceCache.Items, Observable.Return(true), _removeMentionedUserSubject));
                    },
                    this.WhenAnyValue(x => x.MentionedUsers).Select(x => !string.IsNullOrEmpty(x)))
                .HandleException(this);
            
            // Created without a canExecute observable, so going back is always available, even
            // while a save is running.
            _backCommand = ReactiveCommand.CreateFromTask(
                () =>
                {
                    // The event name is sent as written and is separate from the one the save
                    // command logs.
                    EventTracker.UserEvent("Back command exec...");
                    // Leaving this way pops without saving, so any unsaved text and mentions are
                    // dropped.
                    return _navigationService.PopNavigationStackAsync(false);
                });
        }
    }
}
