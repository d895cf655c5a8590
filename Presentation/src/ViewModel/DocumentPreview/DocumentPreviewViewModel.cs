/*
 * Gives a preview view the document to show. The title, the file format and an asynchronous stream
 * loader are fixed at construction through an Options value, and the view reads them as plain
 * properties. Rendering failures flow the other way: the view pushes exceptions into
 * RenderingExceptionObserver, and a subject forwards each one to the injected error handler
 * together with this view model. The close command tracks a user event and pops the navigation
 * stack. WarningMessage is the only property that raises change notifications, and only code in
 * the same assembly can set it.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract;
using Presentation.ViewModel.Common;
using Presentation.Resources.i18n;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ApplicationService.Contract.Navigation;
using Common.Reactive.Contract.Provider;

namespace Presentation.ViewModel.DocumentPreview
{
    // View model for document content displaying
    public class DocumentPreviewViewModel : BaseViewModel
    {
        /// <summary>
        /// Immutable bundle of preview inputs. Because the constructor is private, instances come
        /// only from From, Default or default(Options).
        /// </summary>
        public struct Options
        {
            private Options(string title, FileFormatType fileFormatType, Func<Task<Stream>> asyncDocumentLoader)
            {
                this.Title = title;
                this.FileFormatType = fileFormatType;
                this.AsyncDocumentLoader = asyncDocumentLoader;
            }

            public string Title { get; }
            public FileFormatType FileFormatType { get; }

            public Func<Task<Stream>> AsyncDocumentLoader { get; }

            /// <summary>
            /// Same as calling From() with no arguments, which gives a null title, the default
            /// FileFormatType and a null loader.
            /// </summary>
            public static Options Default() => From();

            public static Options From(
                string title = default,
                FileFormatType fileFormatType = default,
                Func<Task<Stream>> asyncDocumentLoader = default)
            {
                return new Options(title, fileFormatType, asyncDocumentLoader);
            }
        }

        private readonly INavigationService _navigationService;
        private readonly IDocumentPreviewErrorHandler _documentPreviewErrorHandler;
        private readonly Options _options;

        private readonly ISubject<Exception> _renderingExceptionSubject;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;

        #region Constructors

        public DocumentPreviewViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IDocumentPreviewErrorHandler documentPreviewErrorHandler,
            Options? options = null
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker
        )
        {
            navigationService.AssertNotNull(nameof(navigationService));
            documentPreviewErrorHandler.AssertNotNull(nameof(documentPreviewErrorHandler));
            navigationService.AssertNotNull(nameof(navigationService));

            _navigationService = navigationService;
            _documentPreviewErrorHandler = documentPreviewErrorHandler;

            // A caller that passes no options gets Default(). In that case Title and
            // AsyncDocumentLoader return null.
            _options = options ?? Options.Default();

            _renderingExceptionSubject = new Subject<Exception>();

            _closeCommand = ReactiveCommand.CreateFromTask(() =>
            {
                this.EventTracker.UserEvent("Back");
                return navigationService.PopNavigationStackAsync();
            });

            // Subscribed once in the constructor and tied to the base class's Disposables rather
            // than to any activation. Every exception pushed into the subject therefore reaches
            // HandleRenderingException along with this instance.
            _renderingExceptionSubject.Subscribe(ex => _documentPreviewErrorHandler.HandleRenderingException(this, ex))
                .DisposeWith(Disposables);
        }

        #endregion

        #region Properties

        public string Title => _options.Title;

        public FileFormatType FileFormat => _options.FileFormatType;

        [Reactive]
        public InformativeMessage WarningMessage { get; internal set; }

        /// <summary>
        /// AsObserver hides the subject, so callers can push exceptions into it but cannot
        /// subscribe to it or cast back to it.
        /// </summary>
        public IObserver<Exception> RenderingExceptionObserver => _renderingExceptionSubject.AsObserver();

        #endregion

        #region Document loading

        /// <summary>
        /// This view model never invokes the loader itself. Each call of the returned function, and
        /// the stream it yields, is left to whoever reads this property.
        /// </summary>
        public Func<Task<Stream>> AsyncDocumentLoader => _options.AsyncDocumentLoader;

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;

        #endregion
    }
}
