/*
 * Runs a caller-supplied capture task while tracking device location, and returns the task's
 * result paired with a geolocation status and the last location seen. The configured strategy
 * picks the path. NoLocation runs the task alone; other strategies check, and possibly request,
 * location permission, and Required also throws up front if location is off or permission is
 * missing. The capture then runs on a background task that feeds location updates into a
 * BehaviorSubject while awaiting the capture task. Under Required it also waits, with a
 * cancellable snackbar and a timeout, for a first point if none has arrived. Every outcome is
 * delivered through a TaskCompletionSource that the caller awaits.
 */
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Geolocation;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Geolocation;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Permission;
using ApplicationService.Contract.Message;
using Presentation.Resources.i18n;
using Presentation.Contract.Service;
using Presentation.Contract.Factory.ToastMessage;

namespace Presentation.Implementation.Presentation.Service.Geolocation
{
    public class CaptureWithGeolocationService : ICaptureWithGeolocationService
    {
        #region Private properties

        /// <summary>
        /// The single permission used by every check and request below.
        /// </summary>
        const Permission _locationPermission = Permission.Location;
        readonly ILogger _logger;
        readonly IGeolocationService _geolocationService;
        readonly IDevicePermissionService _devicePermissionService;
        readonly IConstantProvider _constantProvider;
        readonly ISnackbarMessageService _snackbarMessageService;
        readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        #endregion


        #region Constructors

        public CaptureWithGeolocationService(ILogger logger, IGeolocationService geolocationService, IDevicePermissionService devicePermissionService, IConstantProvider constantProvider, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            geolocationService.AssertNotNull(nameof(geolocationService));
            devicePermissionService.AssertNotNull(nameof(devicePermissionService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _logger = logger;
            _geolocationService = geolocationService;
            _devicePermissionService = devicePermissionService;
            _constantProvider = constantProvider;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        #endregion


        #region Protected properties

        /// <summary>
        /// Gives subclasses the same logger.
        /// </summary>
        protected ILogger Logger => _logger;

        #endregion


        #region ICaptureWithGeolocationService implementation

        public async Task<(TResult, global::Presentation.Contract.Service.IResultWithGeolocation)> CaptureAsync<TResult>(Func<CancellationToken, Task<TResult>> capturingTaskFactory, global::Presentation.Contract.Service.Geolocation.ICaptureWithGeolocationConfiguration captureWithGeolocationConfiguration)
        {
            var geolocationStrategy = captureWithGeolocationConfiguration.GeolocationCaptureStrategy;

            _logger.Debug($"Geolocation strategy set to: {geolocationStrategy}");

            // No permission prompt and no tracking. The capture task gets CancellationToken.None,
            // so nothing here can cancel it, and the status is Disabled with a null location.
            if (geolocationStrategy == GeolocationCaptureStrategy.NoLocation)
            {
                var capturingResult = await capturingTaskFactory(CancellationToken.None);
                return (capturingResult, new ResultWithGeolocation
                {
                    GeolocationCaptureStatus = GeolocationCaptureStatus.Disabled,
                    Geolocation = null
                });
            }


            // Even if on Android we could capture the geolocation without asking for the location permission, we will check first if the permission is granted. Also, the location needs to be enable.
            // Location is required
            // Check if the permission is granted or not
            if (await _devicePermissionService.CheckPermissionStatusAsync(_locationPermission) != PermissionStatus.Granted)
            {
                // With permission missing, the request is made when no rationale should be shown,
                // and always under Required. Under any other tracking strategy with a rationale
                // pending, no request is made and capture continues, likely without a location.
                if (!(await _devicePermissionService.ShouldShowRequestPermissionRationaleAsync(_locationPermission)) || geolocationStrategy == GeolocationCaptureStrategy.Required)
                {
                    await _devicePermissionService.RequestPermissionAsync(_locationPermission);
                }
            }

            // The outcome of the request above is not used, so permission is checked again here.
            // Location being enabled is checked first, so a disabled location wins over a denied
            // permission.
            if (geolocationStrategy == GeolocationCaptureStrategy.Required)
            {
                // Check if location is enable
                if (!await _geolocationService.IsLocationEnabledAsync())
                {
                    _logger.Error("Location feature is disable, but the location capture is required");
                    throw new GeolocationCaptureLocationDisabledException();
                }

                // Check if the permission if granted or not in case the user denied the permission
                if (await _devicePermissionService.CheckPermissionStatusAsync(_locationPermission) != PermissionStatus.Granted)
                {
                    _logger.Error("Location permission is denied, but the location capture is required");
                    throw new GeolocationCapturePermissionException();
                }
            }


            // Now start the geolocation capture
            var tcs = new TaskCompletionSource<(TResult, global::Presentation.Contract.Service.IResultWithGeolocation)>();

            // Not awaited; the method awaits tcs.Task instead, so every outcome must reach tcs.
            // TrySet calls are used because the tracking error callback and this flow can both
            // complete tcs, and only the first call takes effect.
            Task.Run(async () =>
            {
                try
                {
                    // Seeded with null, so Value stays null until the first point; each later
                    // point replaces it, keeping only the latest.
                    var lastRecordedLocationSubject = new BehaviorSubject<ILocationDataPoint>(null);

                    TResult result;
                    // Disposing ends the tracking subscription once the capture and any wait are
                    // over, so the location read after this block no longer changes.
                    using (var disposables = new CompositeDisposable())
                    {
                        var capturingTaskCancellationSource = new CancellationTokenSource();
                        // Start the location tracking
                        _geolocationService.TrackLocation(captureWithGeolocationConfiguration.GeolocationCaptureConfiguration)
                            .Subscribe(locationPoint => lastRecordedLocationSubject.OnNext(locationPoint), ex =>
                            {
                                // Tracking errors are ignored unless the strategy is Required. In
                                // that case the capture token is cancelled and tcs is faulted at
                                // once, so any later TrySet from the main flow has no effect.
                                if (geolocationStrategy == GeolocationCaptureStrategy.Required)
                                {
                                    capturingTaskCancellationSource.Cancel();
                                    tcs.TrySetException(ex);
                                }
                            })
                            .DisposeWith(disposables);

                        // Await the task
                        result = await capturingTaskFactory(capturingTaskCancellationSource.Token);

                        // A null capture result ends the call early with a default result and a
                        // null geolocation, skipping the wait and status logic. For a non-nullable
                        // value-type TResult this comparison is never true.
                        if (result == null)
                        {
                            tcs.TrySetResult((default(TResult), null));
                            return;
                        }

                        // Wait a little bit for the last captured location if the geolocation capture is required and no location is captured
                        var capturedLastLocation = lastRecordedLocationSubject.Value;
                        if (geolocationStrategy == GeolocationCaptureStrategy.Required && capturedLastLocation == null)
                        {
                            _logger.Info("Geolocation capture required, but no location has been captured yet, waiting a bit more...");

                            // Cancelled only by the snackbar's Cancel button; the resulting
                            // exception goes through the catch below and reaches the outer
                            // handlers.
                            var waintingForLocationCancellationTokenSource = new CancellationTokenSource();

                            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(Strings.GeolocationCaptureCaptureRequiredWaitingMessage, new SnackbarAction
                            {
                                Title = Strings.ButtonCancelTitle,
                                OnClicked = () =>
                                {
                                    _logger.Info("Cancelling geolocation capture");
                                    waintingForLocationCancellationTokenSource.Cancel();
                                }
                            }));

                            try
                            {
                                // A per-call timeout overrides the constant provider's value.
                                var requiredLocationCaptureTimeout = captureWithGeolocationConfiguration.RequiredLocationCaptureTimeoutDuration ?? _constantProvider.RequiredGeolocationCaptureTimeout;

                                // FirstOrDefaultAsync on the BehaviorSubject first sees the
                                // current value, then waits for the first non-null point. The
                                // whole wait is bounded by the timeout and the cancel token.
                                capturedLastLocation = await lastRecordedLocationSubject.FirstOrDefaultAsync(l => l != null).ToTask(waintingForLocationCancellationTokenSource.Token).AwaitWithTimeout(requiredLocationCaptureTimeout);

                                _logger.Info("Geolocation capture completed!");

                                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.GeolocationCaptureCaptureRequiredCompleteMessage, null));
                            }
                            catch (Exception ex)
                            {
                                // A timeout becomes GeolocationCaptureTimeoutException. A
                                // single-item AggregateException is unwrapped so callers see the
                                // inner type, for example a cancellation. Anything else is
                                // rethrown unchanged.
                                switch (ex)
                                {
                                    case TimeoutException _:
                                        _logger.Error("Geolocation capture failed!");
                                        throw new GeolocationCaptureTimeoutException();
                                    case AggregateException aggregateEx when aggregateEx.InnerExceptions.Count == 1:
                                        throw aggregateEx.InnerExceptions[0];
                                }

                                throw;
                            }
                        }
                    }

                    // Read again after the using block, so it is the final point seen while
                    // tracking was live, not only the one the wait returned.
                    var location = lastRecordedLocationSubject.Value;

                    var locationStatus = GeolocationCaptureStatus.Success;

                    // Success only when a point exists. Otherwise the current permission decides:
                    // not granted gives PermissionNotGranted, granted gives Disabled.
                    if (location == null)
                    {
                        _logger.Debug("No location captured...");

                        if (await _devicePermissionService.CheckPermissionStatusAsync(_locationPermission) != PermissionStatus.Granted)
                        {
                            _logger.Debug("Location permission is denied");
                            locationStatus = GeolocationCaptureStatus.PermissionNotGranted;
                        }
                        else
                        {
                            _logger.Debug("Location permission is granted, but no location were capture...");
                            locationStatus = GeolocationCaptureStatus.Disabled;
                        }
                    }
                    else
                    {
                        _logger.Debug($"Location captured: [Lat:{location.Latitude}, Long: {location.Longitude}, Alt: {location.Altitude}, H Accuracy: {location.HorizontalAccuracy}]");
                    }


                    // Then return them
                    tcs.TrySetResult((result, new ResultWithGeolocation
                    {
                        GeolocationCaptureStatus = locationStatus,
                        Geolocation = location
                    }));
                }
                catch (OperationCanceledException)
                {
                    // The caller's await then throws a cancellation exception rather than
                    // receiving a result.
                    tcs.TrySetCanceled();
                }
                catch (Exception ex)
                {
                    // Covers the timeout and required-location exceptions thrown above; they
                    // resurface from the caller's await.
                    tcs.TrySetException(ex);
                }
            });

            return await tcs.Task;
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Mutable result holder, filled once before being handed to tcs.
        /// </summary>
        private class ResultWithGeolocation : global::Presentation.Contract.Service.IResultWithGeolocation
        {
            public GeolocationCaptureStatus GeolocationCaptureStatus { get; set; }
            public ILocation Geolocation { get; set; }
        }

        #endregion
    }
}
