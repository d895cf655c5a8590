/*
 * Base for filter value editors, giving each one a change signal that subclasses push into and
 * other code in the assembly observes.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public abstract class ValueEditorViewModel : BaseViewModel
    {
        private readonly ISubject<Unit> _valueChangedSubject;

        protected ValueEditorViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // The subject is disposed along with the view model's other disposables.
            _valueChangedSubject = new Subject<Unit>()
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// AsObservable hides the subject, so observers of ValueChanged cannot push values into it.
        /// </summary>
        internal IObservable<Unit> ValueChanged => _valueChangedSubject.AsObservable();
        protected IObserver<Unit> ValueChangedObserver => _valueChangedSubject.AsObserver();
    }
}
