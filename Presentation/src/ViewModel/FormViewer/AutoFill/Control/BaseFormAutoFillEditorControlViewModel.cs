/*
 * Abstract base for auto-fill editor controls. It keeps the observable list of field view models
 * and the editor options given at construction, and owns one subject per instance for rendering
 * exceptions. Subclasses push errors through RenderingExceptionObserver, and code in the same
 * assembly subscribes through RenderingExceptionObservable; both wrap the same subject. The
 * constructor checks formFields with AssertNotNull but does not check options.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.AutoFill.Field;

namespace Presentation.ViewModel.FormViewer.AutoFill.Control
{
    [SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
    public abstract class BaseFormAutoFillEditorControlViewModel : ActivableBaseViewModel
    {
        private readonly IObservableList<BaseFormAutoFillFieldViewModel> _formFields;
        private readonly EditorOptions _options;
        private readonly ISubject<Exception> _renderingExceptionSubject;

        protected BaseFormAutoFillEditorControlViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IObservableList<BaseFormAutoFillFieldViewModel> formFields, EditorOptions options)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            formFields.AssertNotNull(nameof(formFields));
            _formFields = formFields;
            _options = options;
            // A new subject per instance, so exceptions from one editor never reach another
            // editor's subscribers.
            _renderingExceptionSubject = new Subject<Exception>();
        }

        protected IObservableList<BaseFormAutoFillFieldViewModel> Fields => _formFields;

        protected EditorOptions Options => _options;

        /// <summary>
        /// AsObserver hides the subject, so subclasses can push exceptions but cannot subscribe or
        /// cast back to the subject.
        /// </summary>
        protected IObserver<Exception> RenderingExceptionObserver => _renderingExceptionSubject.AsObserver();

        /// <summary>
        /// Virtual, so a subclass can expose a different exception stream.
        /// </summary>
        internal virtual IObservable<Exception> RenderingExceptionObservable =>
            _renderingExceptionSubject.AsObservable();
    }
}
