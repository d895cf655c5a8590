/*
 * Shows a time-based passcode and the fraction of its validity that is left, and fetches a new
 * code when the old one runs out. On activation, one pipeline requests codes from the device
 * registration service and stores each result with its arrival time in a private reactive
 * container. A second pipeline recomputes the remaining fraction from that container on every
 * timer tick. When the time runs out, it pushes a refresh request back into the first pipeline. An
 * interlocked flag allows only one request to be outstanding at a time.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Business.Contract.Model.Authentication;
using Business.Contract.Service.Authentication;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Authentication
{
    public class PasscodeGeneratorViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// With 250 ms, the displayed fraction updates four times per second.
        /// </summary>
        private static readonly TimeSpan _remainingTimeUpdateInterval = TimeSpan.FromMilliseconds(250);
        private readonly ApplicationService.Contract.Navigation.INavigationService _navigationService;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        public PasscodeGeneratorViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            ApplicationService.Contract.Navigation.INavigationService navigationService, IDeviceRegistrationService deviceRegistrationService) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));

            _navigationService = navigationService;
            _deviceRegistrationService = deviceRegistrationService;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            _closeCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent("Back");
                _navigationService.PopNavigationStackAsync(false);
            });
        }

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;

        /// <summary>
        /// This property is replicated to the main Thread so access to it may lead to InvalidOperationException for Views, getting accessed from other Threads than the main Thread.
        /// </summary>
        [Reactive] public string TotpCode { get; private set; }

        /// <summary>
        /// This property is replicated to the main Thread so access to it may lead to InvalidOperationException for Views, getting accessed from other Threads than the main Thread.
        /// </summary>
        [Reactive] public float RemainingPortion { get; private set; }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Fed by the countdown pipeline to ask for a new code. refreshPending is 1 while a
            // request is outstanding and 0 otherwise. It is changed only through Interlocked,
            // since timer ticks and generation results may arrive on different threads.
            var totpRefreshSubject = new Subject<Unit>();
            var refreshPending = 0;

            // StartWith requests a code immediately on activation. Switch drops the result of an
            // earlier request if a newer trigger arrives.
            totpRefreshSubject.StartWith(Unit.Default)
                .Select(_ => Observable.FromAsync(() => _deviceRegistrationService.GenerateTotpAsync())
                    .Catch<ITotp, Exception>(ex =>
                    {
                        // A failed generation is swallowed and the flag is cleared, so a later
                        // tick with zero time left can request again.
                        Interlocked.Exchange(ref refreshPending, 0);
                        return Observable.Empty<ITotp>();
                    }))
                .Switch()
                .Subscribe(totp =>
                {
                    // Stamping the time along with the code is what lets the countdown measure
                    // RemainingTime from the moment the code arrived.
                    _propertyIsolationContainer.LastTotpGeneration = DateTime.Now;
                    _propertyIsolationContainer.Totp = totp;
                    Interlocked.Exchange(ref refreshPending, 0);
                })
                .DisposeWith(disposables);

            // CombineLatest waits until all three sources have emitted, so the first value appears
            // after the first 250 ms tick and then at least on every tick.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Totp)   // new Totp generated
                .CombineLatest(this.WhenAnyValue(x => x._propertyIsolationContainer.LastTotpGeneration),   // or LastTotpGeneration updated
                    Observable.Interval(_remainingTimeUpdateInterval))                       // or interval event
                .Select(x =>
                {
                    var totp = x.Item1;
                    if (totp == null)
                        return 0f;

                    // Example: RemainingTime 20 s, code received 5 s ago, so 15 s remain; with a
                    // 30 s Step the fraction is 15/30 = 0.5.
                    var remainingTime = x.Item2.Add(totp.RemainingTime) - DateTime.Now;
                    if (remainingTime <= TimeSpan.Zero)
                    {
                        // trigger genration of new passcode
                        if (Interlocked.CompareExchange(ref refreshPending, 1, 0) == 0)
                            totpRefreshSubject.OnNext(Unit.Default);
                        return 0f;
                    }
                    // Guards the division below against a zero or negative Step.
                    if (totp.Step <= TimeSpan.Zero)
                        return 0f;
                    return (float)remainingTime.Ticks / (float)totp.Step.Ticks;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.RemainingPortion)
                .DisposeWith(disposables);

            // Null codes are skipped, so the last shown code stays until a new one arrives.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Totp)
                .Where(x => x != null)
                .Select(x => x.Code)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.TotpCode)
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Holds the values written by the generation callback apart from the view-bound
        /// properties. The view only sees them after they are marshalled through ObserveOn.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public ITotp Totp { get; set; }

            [Reactive] public DateTime LastTotpGeneration { get; set; }
        }
    }
}
