/*
 * Presents one issue comment to the view and routes user actions on it. The constructor checks and
 * stores its collaborators, then builds six commands. Select, reply and edit push to observers
 * supplied by the owner. Delete, open-link and show-mentions call services. Edit and delete are
 * enabled only while the comment's IsSynchronized is false. The display properties stay empty
 * until activation, when bindings that follow the wrapped comment fill them on the main-thread
 * scheduler. Those bindings are disposed with the activation's disposables, so after deactivation
 * the properties keep their last values but stop updating.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Service.Hyperlink;
using Presentation.Extension;
using ApplicationService.Contract.Dialog;
using Presentation.ViewModel.Common;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ApplicationService.Contract.Navigation;
using EntitySynchronizer.Contract.Entity;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.Detail
{
    /// <summary>
    /// Each instance wraps exactly one IIssueComment, fixed at construction, and it is never
    /// replaced.
    /// </summary>
    public class IssueCommentViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IIssueCommentService _issueCommentService;
        private readonly IIssueComment _issueComment;
        /// <summary>
        /// The owner supplies these observers: the selected-comment observer gets the target
        /// comment, while the reply and edit observers get this view model itself.
        /// </summary>
        private readonly IObserver<IIssueComment> _selectedCommentObserver;
        private readonly IObserver<IssueCommentViewModel> _replyToCommentObserver;
        private readonly IObserver<IssueCommentViewModel> _editCommentObserver;
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly ICreatedByFormatter<IIssueComment> _issueCommentCreatedByFormatter;
        private readonly IHyperlinkService _hyperlinkService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        /// <summary>
        /// Called only when the mentioned-user modal is presented, with the comment's raw
        /// MentionedUsers collection rather than the summary string.
        /// </summary>
        private readonly Func<IEnumerable<IUser>, IssueCommentMentionedUserListViewModel> _issueCommentMentionedUserListViewModelFactory;

        public IssueCommentViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,

            INavigationService navigationService,
            IIssueCommentService issueCommentService,

            IIssueComment issueComment,

            IObserver<IIssueComment> selectedCommentObserver,
            IObserver<IssueCommentViewModel> replyToCommentObserver,
            IObserver<IssueCommentViewModel> editCommentObserver,

            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
            ICreatedByFormatter<IIssueComment> issueCommentCreatedByFormatter,
            IHyperlinkService hyperlinkService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,

            Func<IEnumerable<IUser>, IssueCommentMentionedUserListViewModel> issueCommentMentionedUserListViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            issueCommentService.AssertNotNull(nameof(issueCommentService));

            issueComment.AssertNotNull(nameof(issueComment));

            selectedCommentObserver.AssertNotNull(nameof(selectedCommentObserver));
            replyToCommentObserver.AssertNotNull(nameof(replyToCommentObserver));
            editCommentObserver.AssertNotNull(nameof(editCommentObserver));

            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
            issueCommentCreatedByFormatter.AssertNotNull(nameof(issueCommentCreatedByFormatter));
            hyperlinkService.AssertNotNull(nameof(hyperlinkService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));

            issueCommentMentionedUserListViewModelFactory.AssertNotNull(nameof(issueCommentMentionedUserListViewModelFactory));

            _navigationService = navigationService;
            _issueCommentService = issueCommentService;

            _issueComment = issueComment;

            _selectedCommentObserver = selectedCommentObserver;
            _replyToCommentObserver = replyToCommentObserver;
            _editCommentObserver = editCommentObserver;

            _recordDateLabelConverter = recordDateLabelConverter;
            _issueCommentCreatedByFormatter = issueCommentCreatedByFormatter;
            _hyperlinkService = hyperlinkService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;

            _issueCommentMentionedUserListViewModelFactory = issueCommentMentionedUserListViewModelFactory;

            // Copied once, so Id does not follow any later change to the comment's Id.
            Id = issueComment.Id;

            // Enabled only if the comment is a reply, judged once at construction; the one-element
            // observable never emits again, so later changes to RepliedComment do not change
            // CanExecute.
            _goToParentCommentCommand = ReactiveCommand.Create(
                () =>
                {
                    EventTracker.UserEvent($"Show replied comment {_issueComment.RepliedComment} of reply {_issueComment}");
                    _selectedCommentObserver.OnNext(issueComment.RepliedComment);
                },
                new[] { issueComment.RepliedComment != null }.ToObservable()
            );

            // Shared gate for edit and delete: IsSynchronized true gives false, disabling both; it
            // is delivered on the main-thread scheduler.
            IObservable<bool> canOperateComment = this
                .WhenAnyValue(x => x._issueComment.IsSynchronized)
                .Select(v => !v)
                .ObserveOn(SchedulerProvider.MainThreadScheduler);

            // Reply has no CanExecute gate, so it stays available whatever the sync state is.
            _replyCommentCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent($"Reply {_issueComment}");
                _replyToCommentObserver.OnNext(this);
            });

            _editCommentCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent($"Edit {_issueComment}");
                _editCommentObserver.OnNext(this);
            }, canOperateComment);

            // Waits for the confirmation dialog before deciding, and removes the comment only if
            // the clicked button's id matches the ok id.
            _deleteCommentCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    EventTracker.UserEvent($"Delete {_issueComment}");

                    // The button ids "ok" and "cancel" are passed as the button ids and matched
                    // below, so both places must change together.
                    var dialog = await _dialogService.ShowAsync(
                        _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(
                            title: Strings.IssueDetailViewDeleteCommentDialogTitle,
                            message: Strings.IssueDetailViewDeleteCommentDialogMessage,
                            okButtonId: "ok",
                            cancelButtonId: "cancel"
                        )
                    );

                    // If the dialog closes with no clicked button, ButtonClicked is null, the
                    // comparison is false and nothing is removed.
                    if (dialog.ButtonClicked?.Id == "ok")
                    {
                        await _issueCommentService.RemoveCommentAsync(_issueComment);
                    }
                },
                canOperateComment
            );

            // Enabled only while the bound MentionedUsers summary is non-empty; before activation
            // it is null, so the command starts disabled.
            _showMentionedUserListCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent($"Show mentioned user list of {_issueComment}");
                return _navigationService.PresentModalAsync(() => _issueCommentMentionedUserListViewModelFactory(_issueComment.MentionedUsers));
            }, this.WhenAnyValue(x => x.MentionedUsers).Select(x => !string.IsNullOrEmpty(x)));

            // The view passes the link text as the parameter, and it is logged before being handed
            // to the hyperlink service.
            _selectHyperlinkCommand = ReactiveCommand.CreateFromTask<string>(
                async hyperlink =>
                {
                    EventTracker.UserEvent("Select hyperlink: " + hyperlink);
                    await _hyperlinkService.OpenLinkAsync(hyperlink);
                }
                ).HandleException(this);

        }

        /// <summary>
        /// Stable identity for list diffing or lookup; it is set only in the constructor.
        /// </summary>
        public string Id { get; }

        [Reactive]
        public Func<Stream> UserProfilePicture { get; private set; }

        [Reactive]
        public string UserInitials { get; private set; }

        [Reactive]
        public string CreatedBy { get; private set; }

        [Reactive]
        public string Subtitle { get; private set; }

        [Reactive]
        public string Comment { get; private set; }

        [Reactive]
        public RecordDateLabel Date { get; private set; }

        [Reactive]
        public string MentionedUsers { get; private set; }

        private readonly ReactiveCommand<Unit, Unit> _goToParentCommentCommand;
        public ReactiveCommand<Unit, Unit> GoToParentCommentCommand => _goToParentCommentCommand;

        private readonly ReactiveCommand<Unit, Unit> _replyCommentCommand;
        public ReactiveCommand<Unit, Unit> ReplyCommentCommand => _replyCommentCommand;

        private readonly ReactiveCommand<Unit, Unit> _editCommentCommand;
        public ReactiveCommand<Unit, Unit> EditCommentCommand => _editCommentCommand;

        private readonly ReactiveCommand<Unit, Unit> _deleteCommentCommand;
        public ReactiveCommand<Unit, Unit> DeleteCommentCommand => _deleteCommentCommand;

        private readonly ReactiveCommand<Unit, Unit> _showMentionedUserListCommand;
        public ReactiveCommand<Unit, Unit> ShowMentionedUserListCommand => _showMentionedUserListCommand;

        private readonly ReactiveCommand<string, Unit> _selectHyperlinkCommand;
        public ReactiveCommand<string, Unit> SelectHyperlinkCommand => _selectHyperlinkCommand;

        /// <summary>
        /// Lets receivers of the reply and edit observers, which get this view model, reach the
        /// underlying comment.
        /// </summary>
        internal IIssueComment IssueComment => _issueComment;

        /// <summary>
        /// Each binding below lives only for one activation. Subtitle is written only when the
        /// comment has a replied comment; otherwise it stays null.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The whole property path is observed, so replacing CreatedByUser or its ImageStream
            // both update the picture.
            this
                .WhenAnyValue(x => x._issueComment.CreatedByUser.ImageStream)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.UserProfilePicture)
                .DisposeWith(disposables);

            // _issueComment is readonly, so this emits once per activation, and the author text
            // does not follow later edits to the comment's author.
            this
                .WhenAnyValue(x => x._issueComment)
                .Select(c => _issueCommentCreatedByFormatter.Format(c))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CreatedBy)
                .DisposeWith(disposables);

            // Uses the upper-cased first character of the display name, so "example" gives "E"; a
            // null or empty name gives an empty string.
            this
                .WhenAnyValue(x => x._issueComment.CreatedByUser.DisplayName)
                .Select(n => String.IsNullOrEmpty(n) ? "" : n.Substring(0, 1).ToUpperInvariant())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.UserInitials)
                .DisposeWith(disposables);

            //show replied line
            this
                .WhenAnyValue(x => x._issueComment.RepliedComment)
                .Where(c => c != null)
                .Select(_issueCommentCreatedByFormatter.Format)
                .Select(n => string.Format(Strings.IssueCommentReplyingToTitle, $"<b><font color=\"#3399ff\">@{n}</font></b>"))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Subtitle)
                .DisposeWith(disposables);

            // The comment body is passed through unchanged.
            this
                .WhenAnyValue(x => x._issueComment.Value)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Comment)
                .DisposeWith(disposables);

            // The date label comes from the converter-backed extension rather than WhenAnyValue,
            // but it is still marshalled to the main thread.
            _issueComment
                .ToObservableRecordDateLabel(_recordDateLabelConverter)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Date)
                .DisposeWith(disposables);

            // Summarises mentions: 0 users gives null, which keeps ShowMentionedUserListCommand
            // disabled; 1 user gives that user's DisplayName; 3 users give the plural format
            // string filled with 3.
            this
                .WhenAnyValue(x => x._issueComment.MentionedUsers)
                .Select(users => users.Count switch
                {
                    0 => default,
                    1 => users.FirstOrDefault().DisplayName,
                    _ => string.Format(Strings.FormCommentMentionedUserCountPluralFormMessage, users.Count)
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.MentionedUsers)
                .DisposeWith(disposables);
        }
    }
}
