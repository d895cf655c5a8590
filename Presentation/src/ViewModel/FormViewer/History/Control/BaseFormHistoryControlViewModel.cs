/*
 * Abstract base for a control that shows one aggregated history item inside the form history
 * screen. The owner passes in a reload signal, which subclasses read through
 * ReloadControlObservable. A subject carries rendering errors the other way: subclasses push them
 * into RenderingExceptionObserver, and the owner listens on RenderingExceptionObservable. Two
 * reactive flags expose visibility and load state to the view.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.ItemHistory;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.History.Control
{
    public abstract class BaseFormHistoryControlViewModel : ContextualActivableBaseViewModel<IFormContext>
    {
        readonly IObservable<Unit> _reloadControlObservable;
        readonly ISubject<Exception> _renderingExceptionSubject;

        /// <summary>
        /// Called by the owner with the selected item, which is null when nothing is selected.
        /// </summary>
        public abstract void ShowAggregatedItemHistoryViewModel(IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel);

        public BaseFormHistoryControlViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, IObservable<Unit> reloadControlObservable) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            reloadControlObservable.AssertNotNull(nameof(reloadControlObservable));

            _reloadControlObservable = reloadControlObservable;
            _renderingExceptionSubject = new Subject<Exception>();
        }

        [Reactive]
        public bool ControlIsVisible
        {
            get;
            set;
        }

        [Reactive]
        public bool ControlIsLoaded
        {
            get;
            set;
        }

        protected IObservable<Unit> ReloadControlObservable
        {
            get
            {
                return _reloadControlObservable;
            }
        }

        protected IObserver<Exception> RenderingExceptionObserver
        {
            get
            {
                // AsObserver and AsObservable hide the subject, so neither side can cast it back
                // and use the other direction.
                return _renderingExceptionSubject.AsObserver();
            }
        }

        internal virtual IObservable<Exception> RenderingExceptionObservable
        {
            get
            {
                return _renderingExceptionSubject.AsObservable();
            }
        }
    }
}
