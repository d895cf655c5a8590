/*
 * Displays the title of the location held by the context. The constructor copies the title once,
 * so a value is there before any view activates. Each activation then keeps Title in step with
 * Context.Location.Title on the main thread until that activation's disposables are released.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Document;
using Common.Contract.Logger;
using Common.Http.Contract;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Xamarin.Essentials;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.Document;
using Business.Contract.Service.Location;
using Business.Contract.Service.Permission;
using Presentation.Contract.Deleter;
using Business.Contract.Model;
using Business.Contract.Model.Location;

namespace Presentation.ViewModel.Location.Summary
{
    /// <summary>
    /// Shows only the title of the context's location.
    /// </summary>
    public class LocationSummaryViewModel : ContextualActivableBaseViewModel<ILocationContext>, ILocationSummaryViewModel
    {
        /// <summary>
        /// Only the constructor and the activation binding write this property.
        /// </summary>
        [Reactive] public string Title { get; private set; }
        
        public LocationSummaryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ILocationContext locationContext)
            : base(logger, schedulerProvider, eventTracker, errorTracker, locationContext)
        {
            // Sets the title once at construction so it is available before activation. If Context
            // is null, Title stays null, but a null Location would still throw.
            Title = Context?.Location.Title;
        }
        
        /// <summary>
        /// The base is called first, so its activation work is set up before this binding is added
        /// to the same disposables.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            
            // WhenAnyValue emits the current title when subscribed, so a title that changed
            // between construction and activation is picked up at once.
            this.WhenAnyValue(x => x.Context.Location.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);
        }
    }
}
