using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel
{
    /// <summary>
    /// Activable view model holding a context object that is released when the view model is
    /// disposed.
    /// </summary>
    public class ContextualActivableBaseViewModel<TContext> : ActivableBaseViewModel
        where TContext : class
    {
        private TContext _context;

        public ContextualActivableBaseViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, TContext context) : base(
            logger, schedulerProvider, eventTracker, errorTracker)
        {
            _context = context;
        }

        /// <summary>
        /// Dropping the reference on dispose means Context reads null afterwards; it is dropped
        /// after the view model's own disposables, which may still read it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _context = null;
        }

        internal TContext Context => _context;
    }
}
