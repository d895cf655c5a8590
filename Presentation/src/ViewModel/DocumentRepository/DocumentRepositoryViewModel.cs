/*
 * Holds the four child view models of the document repository screen and adds a command to leave
 * it. The constructor checks each dependency, stores the children and registers them in
 * Disposables, and the properties then expose those same instances for binding. Closing records a
 * "Back" user event and asks the navigation service to pop its stack, passing false.
 */
using System.Reactive;
using System.Reactive.Disposables;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.DocumentRepository
{
    public partial class DocumentRepositoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the close command uses this service.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly DocumentListViewModel _documentListViewModel;
        private readonly BundleListViewModel _documentBundleListViewModel;
        private readonly DownloadedDocumentCategoryListViewModel _downloadedDocumentCategoryListViewModel;
        private readonly DocumentSearchViewModel _documentSearchViewModel;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;
        /// <summary>
        /// A container for the document repository screen. It takes ownership of the four child
        /// view models and disposes them together with itself.
        /// </summary>
        public DocumentRepositoryViewModel(
            ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, INavigationService navigationService,
            DocumentListViewModel documentListViewModel, BundleListViewModel documentBundleListViewModel, DownloadedDocumentCategoryListViewModel downloadedDocumentCategoryListViewModel,
            DocumentSearchViewModel documentSearchViewModel) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Every dependency is checked before any field is set or any child is registered for
            // disposal.
            navigationService.AssertNotNull(nameof(navigationService));
            documentListViewModel.AssertNotNull(nameof(documentListViewModel));
            documentBundleListViewModel.AssertNotNull(nameof(documentBundleListViewModel));
            downloadedDocumentCategoryListViewModel.AssertNotNull(nameof(downloadedDocumentCategoryListViewModel));
            documentSearchViewModel.AssertNotNull(nameof(documentSearchViewModel));

            _navigationService = navigationService;

            _documentListViewModel = documentListViewModel;
            _documentBundleListViewModel = documentBundleListViewModel;
            _downloadedDocumentCategoryListViewModel = downloadedDocumentCategoryListViewModel;
            _documentSearchViewModel = documentSearchViewModel;

            // The children are tied to this view model's lifetime, so they must not be shared with
            // another owner that disposes them separately.
            _documentListViewModel.DisposeWith(Disposables);
            _documentBundleListViewModel.DisposeWith(Disposables);
            _downloadedDocumentCategoryListViewModel.DisposeWith(Disposables);
            _documentSearchViewModel.DisposeWith(Disposables);

            // No can-execute observable is passed, so closing is enabled whenever the command is
            // not already running.
            _closeCommand = ReactiveCommand.Create(
                () =>
                {
                    // This is the same event name that the document list's back command records,
                    // so the two cannot be told apart by name alone.
                    EventTracker.UserEvent("Back");
                    // The returned task is not awaited, so the command completes before the
                    // navigation stack has been popped.
                    _navigationService.PopNavigationStackAsync(false);
                });
        }

        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;

        /// <summary>
        /// These getters return the instances given to the constructor, which stay fixed for the
        /// whole life of this view model, so a binding never has to handle a child being swapped
        /// out.
        /// </summary>
        public DocumentListViewModel DocumentListViewModel => _documentListViewModel;

        public BundleListViewModel DocumentBundleListViewModel => _documentBundleListViewModel;

        public DownloadedDocumentCategoryListViewModel DownloadedDocumentCategoryListViewModel => _downloadedDocumentCategoryListViewModel;

        public DocumentSearchViewModel DocumentSearchViewModel => _documentSearchViewModel;
    }
}
