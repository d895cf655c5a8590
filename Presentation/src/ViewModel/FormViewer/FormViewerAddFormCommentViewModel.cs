/*
 * View model for a screen that creates a form comment, edits one, or replies to one, depending on
 * the mode given to the constructor. The constructor does all the setup. It picks the title and
 * seeds the comment text and mentions for Edit, or the reply target for Reply. It also wires
 * reactive properties and the four commands. Mentioned users live in one cache keyed by user Id.
 * That cache drives the mention summary text, filters the user picker, receives removals from the
 * mentioned-user list modal, and supplies the payload sent when the comment is committed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Context;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Manager;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Form;
using Presentation.ViewModel.Picker.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer
{
    public class FormViewerAddFormCommentViewModel : ContextualBaseViewModel<IFormContext>
    {
        #region Enumerations

        /// <summary>
        /// Selects both the title set in the constructor and which comment service call the add
        /// command makes.
        /// </summary>
        public enum AddFormCommentMode
        {
            Create,
            Edit,
            Reply
        }

        #endregion

        #region Fields

        private readonly INavigationService _navigationService;
        private readonly IUserManager _userManager;
        private readonly IFormCommentService _formCommentService;
        private readonly ICreatedByFormatter<IFormComment> _formCommentCreatedByFormatter;
        /// <summary>
        /// Builds the user picker from a stream of predicates deciding which options are offered,
        /// plus optional picker options.
        /// </summary>
        private readonly Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> _userPickerViewModelFactory;
        /// <summary>
        /// Builds the modal that lists mentioned users, given those users, a boolean stream and an
        /// observer that receives users to remove.
        /// </summary>
        private readonly Func<IEnumerable<IUser>, IObservable<bool>, IObserver<IUser>, FormCommentMentionedUserListViewModel> _formCommentMentionedUserListViewModelFactory;
        private readonly AddFormCommentMode _mode;

        /// <summary>
        /// Removals pushed by the mentioned-user list modal arrive here and are applied to the
        /// cache by a subscription in the constructor.
        /// </summary>
        private readonly ISubject<IUser> _removeMentionedUserSubject;

        /// <summary>
        /// Keyed by user Id, so adding a user already present replaces the entry instead of
        /// duplicating it.
        /// </summary>
        private readonly SourceCache<IUser, string> _mentionedUserSourceCache;

        private readonly ReactiveCommand<Unit, Unit> _addCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _mentionUserCommand;
        private readonly ReactiveCommand<Unit, Unit> _showMentionedUserCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;

        [Reactive]
        public string Comment { get; set; }
        /// <summary>
        /// Set only in Reply mode and stays null in Create and Edit.
        /// </summary>
        public FormCommentViewModel ReplyingToComment { get; private set; }
        
        [ObservableAsProperty]
        public Func<Stream> UserProfilePicture { get; }
        [ObservableAsProperty]
        public string UserInitials { get; }
        [ObservableAsProperty]
        public string ReplyingToSubtitle { get; }

        [Reactive]
        public string ActionName { get; private set; }
        [Reactive]
        public string MentionedUsers { get; private set; }

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<Unit, Unit> AddCommentCommand => _addCommentCommand;
        public ReactiveCommand<Unit, Unit> MentionUserCommand => _mentionUserCommand;
        public ReactiveCommand<Unit, Unit> ShowMentionedUserCommand => _showMentionedUserCommand;

        #endregion

        #region Constructors

        public FormViewerAddFormCommentViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, INavigationService navigationService, IUserManager userManager,
            IFormCommentService formCommentService, ICreatedByFormatter<IFormComment> formCommentCreatedByFormatter, Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory,
            Func<IEnumerable<IUser>, IObservable<bool>, IObserver<IUser>, FormCommentMentionedUserListViewModel> formCommentMentionedUserListViewModelFactory, FormCommentViewModel formCommentViewModel, AddFormCommentMode mode) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _userManager = userManager.AssertNotNull(nameof(userManager));

            _formCommentService = formCommentService.AssertNotNull(nameof(formCommentService));

            _formCommentCreatedByFormatter = formCommentCreatedByFormatter.AssertNotNull(nameof(formCommentCreatedByFormatter));
            _userPickerViewModelFactory = userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));
            _formCommentMentionedUserListViewModelFactory = formCommentMentionedUserListViewModelFactory.AssertNotNull(nameof(formCommentMentionedUserListViewModelFactory));

            // Create mode never reads formCommentViewModel, so it may be null there; Edit and
            // Reply dereference it.
            if (mode != AddFormCommentMode.Create)
            {
                formCommentViewModel.AssertNotNull(nameof(formCommentViewModel));
            }

            _mode = mode;

            _removeMentionedUserSubject = new Subject<IUser>();

            _mentionedUserSourceCache = new SourceCache<IUser, string>(u => u.Id);

            switch (mode)
            {
                case AddFormCommentMode.Create:
                    ActionName = Strings.FormViewerAddFormCommentActionTitle;
                    break;

                case AddFormCommentMode.Edit:
                    // Edit starts from the existing text and mentions, so committing unchanged
                    // content sends the same values back.
                    Comment = formCommentViewModel.Comment;
                    ActionName = Strings.FormViewerEditFormCommentActionTitle;
                    _mentionedUserSourceCache.Edit(l =>
                    {
                        l.AddOrUpdate(formCommentViewModel.FormComment.MentionedUsers);
                    });
                    break;

                case AddFormCommentMode.Reply:
                    ReplyingToComment = formCommentViewModel;
                    ActionName = Strings.FormViewerReplyFormCommentActionTitle;
                    break;
            }

            // StartWithEmpty makes the summary compute once immediately, before any cache change
            // arrives, so MentionedUsers starts as null for an empty cache.
            _mentionedUserSourceCache
                .Connect()
                .StartWithEmpty()
                .Select(a => {
                    // The change set is ignored and the cache is read directly. For example, three
                    // mentions give the plural message formatted with 3, and one mention gives
                    // that user's display name.
                    switch(_mentionedUserSourceCache.Count)
                    {
                        case 0: 
                            return null;

                        case 1:
                            return _mentionedUserSourceCache.Items.FirstOrDefault()?.DisplayName;

                        default:
                            return string.Format(Strings.FormCommentAddCommentMentionedUserCountPluralFormMessage, _mentionedUserSourceCache.Count);
                    }
                }).BindTo(this, t => t.MentionedUsers, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            // deferSubscription delays the subscription until the property is first read. The
            // chain follows the logged-in user's image stream.
            this
                .WhenAnyValue(x => x._userManager.LoggedInUser.ImageStream)
                .ToPropertyEx(this, t => t.UserProfilePicture, deferSubscription: true, scheduler: SchedulerProvider.MainThreadScheduler)
                .HandleException(this)
                .DisposeWith(Disposables);

            this
                .WhenAnyValue(x => x._userManager.LoggedInUser.DisplayName)
                .Select(n => n?.Length > 0 ? n.Substring(0, 1) : "")
                .ToPropertyEx(this, t => t.UserInitials, deferSubscription: true, scheduler: SchedulerProvider.MainThreadScheduler)
                .HandleException(this)
                .DisposeWith(Disposables);

            // Formats the replied-to comment's author into the localized title as a blue bold
            // "@name" HTML fragment, so the view must render the result as markup.
            this
                .WhenAnyValue(x => x.ReplyingToComment.FormComment)
                .Select(_formCommentCreatedByFormatter.Format)
                .Select(n => string.Format(Strings.FormCommentReplyingToTitle, $"<b style=\"color:#3399ff\">@{n}</b>"))
                .ToPropertyEx(this, t => t.ReplyingToSubtitle, deferSubscription: true, scheduler: SchedulerProvider.MainThreadScheduler)
                .HandleException(this)
                .DisposeWith(Disposables);

            // Null users are dropped before touching the cache. Removing a user not in the cache
            // has no effect there.
            _removeMentionedUserSubject
                .Where(u => u != null)
                .Subscribe(u => _mentionedUserSourceCache.Edit(l => l.Remove(u)))
                .DisposeWith(Disposables);

            // Leaves the screen without saving.
            _cancelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Cancel");

                await _navigationService.PopNavigationStackAsync();
            });

            // Every mode sends the current text and the full mention list. Only Reply adds
            // InResponseOf, and only Edit updates the existing comment instead of adding one to
            // Context.Form. The screen is popped only after the service call completes, so a
            // failure leaves the user on the screen.
            _addCommentCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Commit comment");

                switch (_mode)
                {
                    case AddFormCommentMode.Create:
                        await _formCommentService.AddCommentAsync(Context.Form, new CommentInfo
                        {
                            Content = Comment,
                            MentionedUsers = _mentionedUserSourceCache.Items.ToList()
                        });
                        break;

                    case AddFormCommentMode.Edit:
                        // Uses the constructor's formCommentViewModel captured by the lambda,
                        // which is non-null here because of the Edit-mode assertion.
                        await _formCommentService.UpdateCommentAsync(formCommentViewModel.FormComment, new CommentUpdateInfo {
                            Content = Comment,
                            MentionedUsers = _mentionedUserSourceCache.Items.ToList()
                        });
                        break;

                    case AddFormCommentMode.Reply:
                        await _formCommentService.AddCommentAsync(Context.Form, new CommentInfo
                        {
                            Content = Comment,
                            InResponseOf = ReplyingToComment.FormComment,
                            MentionedUsers = _mentionedUserSourceCache.Items.ToList()
                        });
                        break;
                }
                await _navigationService.PopNavigationStackAsync(false);
                        
            }, this.WhenAnyValue(x => x.Comment).Select(x => !string.IsNullOrWhiteSpace(x)))
            .HandleException(this);

            _mentionUserCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Mention user");

                // The predicate stream re-emits on every cache change. Users whose Id is already
                // mentioned are therefore hidden from the picker while it is open.
                var userPickerViewModel = _userPickerViewModelFactory(_mentionedUserSourceCache.Connect().StartWithEmpty().Select(_ => (Func<UserOptionViewModel, bool>)(u => !_mentionedUserSourceCache.Keys.Contains(u.User.Id))), UserPickerViewModel.UserPickerOptions.From());

                await _navigationService.PresentModalAsync(userPickerViewModel);

                // Waits for the picker's first result before continuing.
                var result = await userPickerViewModel.ActionObservable.FirstAsync();

                // Waits until the picker reports it is no longer shown, so the cache is changed
                // only after the modal has closed.
                await userPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();

                // Only a Set result adds a user; any other action leaves the mentions unchanged.
                if (result.Action == DataInputResultAction.Set)
                {
                    _mentionedUserSourceCache.Edit(l =>
                    {
                        l.AddOrUpdate(result.Value.Option);
                    });
                }

            }).HandleException(this);

            _showMentionedUserCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Show mentioned user");

                // Passes the removal subject as the observer, so users removed in the list flow
                // back into the cache through the subscription on _removeMentionedUserSubject.
                await _navigationService.PresentModalAsync(() => _formCommentMentionedUserListViewModelFactory(_mentionedUserSourceCache.Items, Observable.Return(true), _removeMentionedUserSubject));

            }, this.WhenAnyValue(x => x.MentionedUsers).Select(x => !string.IsNullOrEmpty(x))).HandleException(this);
        }

        #endregion
    }
}
