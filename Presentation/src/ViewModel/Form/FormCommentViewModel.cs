/*
 * Wraps one form comment model as a bindable item in a comment list: it exposes display properties
 * for the author, text, date, reply target and mentioned users, plus commands for the actions a
 * user can take on the comment. The constructor checks and stores its dependencies and builds the
 * commands, whose enable state comes from the comment model. Display properties stay unset until
 * the view model is activated; WhenActivated then wires reactive bindings from the model, each
 * marshalled to the main thread and torn down with the activation's disposables. Navigation to a
 * parent comment, reply and edit are not handled here; they are pushed as notifications to
 * observers supplied by the owner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Contract.Service.Hyperlink;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Form
{
    /// <summary>
    /// Each instance is tied to a single IFormComment for its whole lifetime, because the model
    /// field is readonly and set only in the constructor.
    /// </summary>
    public class FormCommentViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IFormComment _formComment;
        private readonly ICreatedByFormatter<IFormComment> _formCommentCreatedByFormatter;
        /// <summary>
        /// Receives the parent comment when the user asks to jump to it, so the owner can select or
        /// scroll to it.
        /// </summary>
        private readonly IObserver<IFormComment> _selectedCommentObserver;
        /// <summary>
        /// The reply and edit observers receive this view model itself rather than the model, so
        /// the owner gets the bound display state along with FormComment.
        /// </summary>
        private readonly IObserver<FormCommentViewModel> _replyToCommentObserver;
        private readonly IObserver<FormCommentViewModel> _editCommentObserver;
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly IFormCommentService _formCommentService;
        private readonly IHyperlinkService _hyperlinkService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        /// <summary>
        /// Builds the modal shown by ShowMentionedUserListCommand from the model's user collection.
        /// </summary>
        private readonly Func<IEnumerable<IUser>, FormCommentMentionedUserListViewModel> _formCommentMentionedUserListViewModelFactory;
        private readonly ReactiveCommand<Unit, Unit> _goToParentCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _replyCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _editCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _deleteCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _showMentionedUserListCommand;
        private readonly ReactiveCommand<string, Unit> _selectHyperlinkCommand;

        public FormCommentViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IFormComment formComment,
            IObserver<IFormComment> selectedCommentObserver,
            IObserver<FormCommentViewModel> replyToCommentObserver,
            IObserver<FormCommentViewModel> editCommentObserver,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
            ICreatedByFormatter<IFormComment> formCommentCreatedByFormatter,
            IFormCommentService formCommentService,
            IHyperlinkService hyperlinkService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            Func<IEnumerable<IUser>, FormCommentMentionedUserListViewModel> formCommentMentionedUserListViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Every dependency except those passed to the base is checked here, so a missing one
            // fails at construction rather than when a command first runs.
            navigationService.AssertNotNull(nameof(navigationService));
            formComment.AssertNotNull(nameof(formComment));
            selectedCommentObserver.AssertNotNull(nameof(selectedCommentObserver));
            replyToCommentObserver.AssertNotNull(nameof(replyToCommentObserver));
            editCommentObserver.AssertNotNull(nameof(editCommentObserver));
            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
            formCommentCreatedByFormatter.AssertNotNull(nameof(formCommentCreatedByFormatter));
            formCommentService.AssertNotNull(nameof(formCommentService));
            hyperlinkService.AssertNotNull(nameof(hyperlinkService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            formCommentMentionedUserListViewModelFactory.AssertNotNull(nameof(formCommentMentionedUserListViewModelFactory));

            _navigationService = navigationService;
            _formComment = formComment;
            _formCommentCreatedByFormatter = formCommentCreatedByFormatter;
            _selectedCommentObserver = selectedCommentObserver;
            _replyToCommentObserver = replyToCommentObserver;
            _editCommentObserver = editCommentObserver;
            _recordDateLabelConverter = recordDateLabelConverter;
            _formCommentService = formCommentService;
            _hyperlinkService = hyperlinkService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _formCommentMentionedUserListViewModelFactory = formCommentMentionedUserListViewModelFactory;

            // Copied once, so Id stays fixed even if the model's Id later changes.
            Id = formComment.Id;

            // The can-execute value is computed once, here, so the command is enabled only if the
            // comment already had a ReplyToComment at construction.
            _goToParentCommentCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent($"Show replied comment {_formComment.ReplyToComment} of reply {_formComment}");
                _selectedCommentObserver.OnNext(formComment.ReplyToComment);
            }, Observable.Return(formComment.ReplyToComment != null))
                .HandleException(this, true);

            // Despite its name, this emits the negation of IsSynchronized. Edit and delete are
            // therefore enabled only while the comment's IsSynchronized is false, and they
            // re-evaluate whenever that flag changes.
            var isSynchronized = this
                .WhenAnyValue(x => x._formComment.IsSynchronized)
                .Select(v => !v)
                .ObserveOn(SchedulerProvider.MainThreadScheduler);

            // Passing default as can-execute leaves this command always enabled in ReactiveUI.
            _replyCommentCommand = ReactiveCommand.Create(() =>
				{
					EventTracker.UserEvent($"Reply {_formComment}");
					_replyToCommentObserver.OnNext(this);
				}, default)
				.HandleException(this, true);

			_editCommentCommand = ReactiveCommand.Create(() => 
                {
                    EventTracker.UserEvent($"Edit {_formComment}");
                    _editCommentObserver.OnNext(this);
                }, isSynchronized)
                .HandleException(this, true);

            // Deletion is a two-step flow: a confirmation dialog is awaited first, and the service
            // is only called afterwards.
            _deleteCommentCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent($"Delete {_formComment}");
                    var dialogResult = await _dialogService.ShowAsync(
                        _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(
                        Strings.FormViewerDeleteFormCommentDialogTitle,
                        Strings.FormViewerDeleteFormCommentDialogMessage,
                        "ok",
                        "cancel"));

                    // Matches the button by the id passed above. A dismissed dialog with no
                    // ButtonClicked yields null through ?., so "cancel" and a plain dismissal both
                    // leave the comment in place.
                    if (dialogResult.ButtonClicked?.Id == "ok")
                    {
                        await _formCommentService.RemoveCommentAsync(_formComment);
                    }
                },
                isSynchronized)
                .HandleException(this, true);

            // The modal receives the model's MentionedUsers collection, not the summary string.
            // The string serves only to enable the command; it becomes non-empty once activation
            // has mapped at least one mentioned user.
            _showMentionedUserListCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent($"Show mentioned user list of {_formComment}");

                    return _navigationService.PresentModalAsync(()
                        => _formCommentMentionedUserListViewModelFactory(_formComment.MentionedUsers), true);
                },
                this.WhenAnyValue(x => x.MentionedUsers).Select(x => !string.IsNullOrEmpty(x)))
                .HandleException(this, true);

            // The view supplies the tapped link text as the command parameter, and it is handed
            // unchanged to the hyperlink service.
            _selectHyperlinkCommand = ReactiveCommand.CreateFromTask(
                async (string hyperlink) =>
                {
                    EventTracker.UserEvent("Select hyperlink: " + hyperlink);
                    await _hyperlinkService.OpenLinkAsync(hyperlink);
                })
                .HandleException(this, true);
        }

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

        public ReactiveCommand<Unit, Unit> GoToParentCommentCommand => _goToParentCommentCommand;

        public ReactiveCommand<Unit, Unit> ReplyCommentCommand => _replyCommentCommand;

        public ReactiveCommand<Unit, Unit> EditCommentCommand => _editCommentCommand;

        public ReactiveCommand<Unit, Unit> DeleteCommentCommand => _deleteCommentCommand;

        public ReactiveCommand<Unit, Unit> ShowMentionedUserListCommand => _showMentionedUserListCommand;

        public ReactiveCommand<string, Unit> SelectHyperlinkCommand => _selectHyperlinkCommand;

        /// <summary>
        /// Exposes the underlying model to the rest of the assembly, for example to owners that
        /// receive this view model through the reply or edit observers.
        /// </summary>
        internal IFormComment FormComment => _formComment;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The base activation runs first so its own bindings are set up before this class adds
            // its own.
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x._formComment.CreatedByUser.ImageStream)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.UserProfilePicture)
                .DisposeWith(disposables);

            // Because _formComment is readonly, this emits once per activation, so CreatedBy does
            // not track later changes inside the model.
            this.WhenAnyValue(x => x._formComment)
                .Select(_formCommentCreatedByFormatter.Format)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CreatedBy)
                .DisposeWith(disposables);

            // Takes the first character of the display name in invariant upper case. For example,
            // "maria" becomes "M", while a null or empty name gives "" instead of failing on
            // Substring.
            this.WhenAnyValue(x => x._formComment.CreatedByUser.DisplayName)
                .Select(n => n == null || n.Length == 0 ? "" : n.Substring(0, 1).ToUpperInvariant())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.UserInitials)
                .DisposeWith(disposables);

            // Subtitle is assigned only for replies. For a top-level comment the filter drops the
            // null, and Subtitle keeps its default null. The author name is wrapped in bold
            // coloured markup with an "@" prefix and inserted into the localized template.
            this.WhenAnyValue(x => x._formComment.ReplyToComment)
                .Where(c => c != null)
                .Select(_formCommentCreatedByFormatter.Format)
                .Select(n => string.Format(Strings.FormCommentReplyingToTitle, "<b><font color=\"#3399ff\">@" + n + "</font></b>"))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Subtitle)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x._formComment.Value)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Comment)
                .DisposeWith(disposables);

            // The date label comes from an extension on the model, so its refresh behaviour is
            // governed there, not by this binding.
            _formComment
                .ToObservableRecordDateLabel(_recordDateLabelConverter)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Date)
                .DisposeWith(disposables);

            // Collapses the mentioned users into one line of text. A null result for zero users
            // also disables ShowMentionedUserListCommand.
            this.WhenAnyValue(x => x._formComment.MentionedUsers)
                .Select(users =>
                {
                    switch (users.Count)
                    {
                        case 0:
                            return null;
                        // With exactly one mention, the user's display name is shown directly.
                        case 1:
                            return users.FirstOrDefault().DisplayName;
                        // With two or more users, the count goes into the plural template. For
                        // example, three users produce that message formatted with 3.
                        default:
                            return string.Format(Strings.FormCommentMentionedUserCountPluralFormMessage, users.Count);
                    }
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.MentionedUsers)
                .DisposeWith(disposables);
        }
    }
}
