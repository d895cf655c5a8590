/*
 * Gives a view model a context object, which Context returns until the view model is disposed and
 * as null afterwards.
 */
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel
{
    public class ContextualBaseViewModel<TContext> : BaseViewModel
        where TContext : class
    {
        private TContext _context;

        public ContextualBaseViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, TContext context) : base(
            logger, schedulerProvider, eventTracker, errorTracker)
        {
            _context = context;

            // Because this is registered in Disposables, the reference is dropped when the view
            // model's disposables are disposed.
            Disposable.Create(() => _context = null).DisposeWith(Disposables);
        }

        internal TContext Context => _context;
    }
}
