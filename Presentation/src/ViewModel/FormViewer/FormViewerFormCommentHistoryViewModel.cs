/*
 * Lists the comments of the form in Context and routes user actions on them to modal screens. On
 * the first read of Comments, it subscribes to the comment service's stream for Context.Form,
 * keeps the comments in a source cache keyed by Id, wraps each in a comment view model, sorts them
 * by the wrapped comment and binds them on the main thread scheduler. Each comment view model
 * receives three observers that feed back into this class. A selected comment is looked up by Id
 * and republished on SelectedCommentObservable, while reply and edit requests open the add-comment
 * modal in the matching mode. The add and close commands log a user event, then present the modal
 * in Create mode or pop this view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.Form;
using ReactiveUI;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.FormViewer
{
    /// <summary>
    /// Shows a form's comments and opens modals to add, reply to or edit them; comment view models
    /// report selection, reply and edit back through the subjects below.
    /// </summary>
    public class FormViewerFormCommentHistoryViewModel : ContextualActivableBaseViewModel<IFormContext>
    {
        private readonly IFormCommentService _formCommentService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Builds the add-comment modal's view model from the context, a mode and the target
        /// comment; Create mode passes null as the target.
        /// </summary>
        private readonly Func<IFormContext, FormViewerAddFormCommentViewModel.AddFormCommentMode, FormCommentViewModel, FormViewerAddFormCommentViewModel> _formViewerAddFormCommentViewModelFactory;
        /// <summary>
        /// Takes the comment and then the selection, reply and edit observers, in the order the
        /// Transform call below passes them.
        /// </summary>
        private readonly Func<IFormComment, IObserver<IFormComment>, IObserver<FormCommentViewModel>, IObserver<FormCommentViewModel>, FormCommentViewModel> _formCommentViewModelFactory;

        private readonly Lazy<ReadOnlyObservableCollection<FormCommentViewModel>> _lazyComments;
        /// <summary>
        /// Assigned by Bind inside the lazy factory; Comments then keeps returning this same
        /// instance.
        /// </summary>
        private ReadOnlyObservableCollection<FormCommentViewModel> _readOnlyComments;

        private readonly ReactiveCommand<Unit, Unit> _addCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _closeHistoryCommand;

        /// <summary>
        /// Output of the selection pipeline, exposed through SelectedCommentObservable; as a plain
        /// subject it does not replay, so late subscribers miss earlier selections.
        /// </summary>
        private readonly Subject<FormCommentViewModel> _selectedCommentSubject;
        /// <summary>
        /// Passed to every comment view model so that a selection reports the underlying comment,
        /// not its view model.
        /// </summary>
        private readonly Subject<IFormComment> _selectedCommentObserver;
        private readonly Subject<FormCommentViewModel> _replyToCommentObserver;
        /// <summary>
        /// Passed to every comment view model to request editing; the constructor turns each
        /// request into an Edit-mode modal.
        /// </summary>
        private Subject<FormCommentViewModel> _editCommentObserver;

        public FormViewerFormCommentHistoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormCommentService formCommentService,
            INavigationService navigationService,
            Func<IFormContext, FormViewerAddFormCommentViewModel.AddFormCommentMode, FormCommentViewModel, FormViewerAddFormCommentViewModel> formViewerAddFormCommentViewModelFactory,
            Func<IFormComment, IObserver<IFormComment>, IObserver<FormCommentViewModel>, IObserver<FormCommentViewModel>, FormCommentViewModel> formCommentViewModelFactory
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            formContext
         )
        {
            // A missing dependency fails construction before any field is stored.
            formCommentService.AssertNotNull(nameof(formCommentService));
            navigationService.AssertNotNull(nameof(navigationService));
            formViewerAddFormCommentViewModelFactory.AssertNotNull(nameof(formViewerAddFormCommentViewModelFactory));
            formCommentViewModelFactory.AssertNotNull(nameof(formCommentViewModelFactory));

            _formCommentService = formCommentService;
            _navigationService = navigationService;
            _formViewerAddFormCommentViewModelFactory = formViewerAddFormCommentViewModelFactory;
            _formCommentViewModelFactory = formCommentViewModelFactory;

            _selectedCommentSubject = new Subject<FormCommentViewModel>();
            _selectedCommentObserver = new Subject<IFormComment>();
            // Maps a selected comment to its view model by Id; if it is not in the list, null is
            // emitted. It reads _readOnlyComments, which is only set once Comments has been read.
            _selectedCommentObserver
                .Where(formComment => formComment != null)
                .Select(formComment => _readOnlyComments.FirstOrDefault(c => c.FormComment.Id == formComment.Id))
                .Subscribe(_selectedCommentSubject);

            // Null requests are dropped; errors thrown by the handler go to this view model's
            // exception handling instead of ending the subscription.
            _replyToCommentObserver = new Subject<FormCommentViewModel>();
            _replyToCommentObserver
                .Where(formComment => formComment != null)
                .SubscribeWithExceptionHandling(this, comment =>
                {
                    EventTracker.UserEvent($"Reply {comment.Comment}");
                    // The modal task is not awaited here, so the subscription continues at once.
                    _navigationService.PresentModalAsync(() => 
                        _formViewerAddFormCommentViewModelFactory(Context, FormViewerAddFormCommentViewModel.AddFormCommentMode.Reply, comment)
                    );
                });

            // Same flow as replies, but the modal opens in Edit mode for the given comment view
            // model.
            _editCommentObserver = new Subject<FormCommentViewModel>();
            _editCommentObserver
                .Where(formComment => formComment != null)
                .SubscribeWithExceptionHandling(this, comment =>
                {
                    EventTracker.UserEvent($"Edit {comment.Comment}");
                    _navigationService.PresentModalAsync(() => 
                        _formViewerAddFormCommentViewModelFactory(Context, FormViewerAddFormCommentViewModel.AddFormCommentMode.Edit, comment)
                    );
                });

            #region Comments
            // The comment pipeline is built on first access to Comments, not when the view model
            // is constructed.
            _lazyComments = new Lazy<ReadOnlyObservableCollection<FormCommentViewModel>>(() =>
            {
                // Keys cached comments by Id; the subscription lives until Disposables is
                // disposed.
                _formCommentService
                   .ObserveComments(Context.Form)
                   .BindToSourceCache(c => c.Id, out SourceCache<IFormComment, string> comments)
                   .Subscribe()
                   .DisposeWith(Disposables);

                // DisposeMany disposes a comment view model when its entry is removed or replaced,
                // and ObserveOn moves collection changes to the main thread before Bind; with a
                // reset threshold of 25, a batch of 26 changes raises one reset rather than 26
                // notifications, and updates are applied as replacements.
                comments
                   .Connect()
                   .Transform(c => _formCommentViewModelFactory(c, _selectedCommentObserver, _replyToCommentObserver, _editCommentObserver))
                   .SortByEntityAscending(vm => vm.FormComment)
                   .DisposeMany()
                   .ObserveOn(SchedulerProvider.MainThreadScheduler)
                   .Bind(out _readOnlyComments, 25, true)
                   .SubscribeWithExceptionHandling(this)
                   .DisposeWith(Disposables);

                // Bind assigns the field while subscribing, so it is set before it is returned.
                return _readOnlyComments;
            });
            #endregion

            #region Command
            // The command runs until the PresentModalAsync task completes; failures go through
            // HandleException on this view model.
            _addCommentCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Add form comment");
                return _navigationService.PresentModalAsync(() => 
                    _formViewerAddFormCommentViewModelFactory(Context, FormViewerAddFormCommentViewModel.AddFormCommentMode.Create, null)
                );
            }).HandleException(this);

            // Logs the user event before popping, so the event is recorded even if navigation
            // fails.
            _closeHistoryCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Back");
                // Removes this view model from the navigation stack.
                await _navigationService.PopNavigationStackAsync(this);
            }).HandleException(this);
            #endregion
        }

        /// <summary>
        /// Lazy runs the factory at most once, so later reads reuse the same collection and
        /// subscriptions.
        /// </summary>
        public ReadOnlyObservableCollection<FormCommentViewModel> Comments => _lazyComments.Value;

        /// <summary>
        /// AsObservable hides the subject, so consumers can subscribe but cannot push selections
        /// into it.
        /// </summary>
        public IObservable<FormCommentViewModel> SelectedCommentObservable => _selectedCommentSubject.AsObservable();

        public ReactiveCommand<Unit, Unit> AddCommentCommand => _addCommentCommand;
        public ReactiveCommand<Unit, Unit> CloseHistoryCommand => _closeHistoryCommand;
    }
}
