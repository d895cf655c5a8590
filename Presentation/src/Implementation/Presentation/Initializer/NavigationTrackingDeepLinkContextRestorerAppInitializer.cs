/*
 * Records which deep-linkable screens the user opens and, on the next launch after the app was
 * killed or crashed, offers to reopen them. Init starts a background task that runs only when the
 * ApplicationContextRestorer feature preview is on and its configuration is enabled. That task
 * reads the last stored application state and the persisted deep link contexts, waits for the
 * project list screen, and may show a snackbar whose button hands the contexts to the deep link
 * service. It then subscribes to navigation events, keeping a queue of extracted contexts that
 * goes to the persister after each handled event. It also subscribes to lifecycle states and
 * stores each one under a fixed key for the next launch, and both subscriptions are collected in
 * the disposable Init returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using ApplicationService.Crash.Contract.Service;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.DeepLink;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.Implementation.Presentation.Provider;
using i18n = Presentation.Resources.i18n;
using Presentation.ViewModel.Project;

namespace Presentation.Implementation.Presentation.Initializer
{
    /// <summary>
    /// All behaviour lives in Init; the context queue is the only mutable state the instance keeps
    /// between events.
    /// </summary>
    public class NavigationTrackingDeepLinkContextRestorerAppInitializer : IAppInitializer
    {
        /// <summary>
        /// Storage key under which the name of each lifecycle state is written, and from which the
        /// previous session's last state is read at startup.
        /// </summary>
        private const string _lastApplicationStateStorageKey = "NavigationTrackingDeepLinkContextRestorerLastAppStateStorageKey";

        private readonly ILogger _logger;
        private readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;
        private readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;
        private readonly INavigationService _navigationService;
        private readonly IApplicationLifecycleManager _applicationLifecycleManager;
        private readonly IDeepLinkService _deepLinkService;
        private readonly IDataExtractor<INavigableViewModel, IDeepLinkContext> _deepLinkContextDataExtractor;
        private readonly IDeepLinkContextPersister _deepLinkContextPersister;
        private readonly IStorageService<string, string> _storageService;
        private readonly ICrashReportingService _crashReportingService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        /// <summary>
        /// Contexts of the screens on the tracked navigation path, oldest first. Only the
        /// navigation subscription changes it, and it is what gets handed to the persister after
        /// each handled event.
        /// </summary>
        private readonly Queue<IDeepLinkContext> _deepLinkContextQueue;

        /// <summary>
        /// Each dependency goes through AssertNotNull before any field is assigned.
        /// </summary>
        public NavigationTrackingDeepLinkContextRestorerAppInitializer(
            ILogger logger,
            IFeaturePreviewFlagProvider featurePreviewFlagProvider,
            IFeaturePreviewConfigurationManager featurePreviewConfigurationManager,
            INavigationService navigationService,
            IApplicationLifecycleManager applicationLifecycleManager,
            IDeepLinkService deepLinkService,
            IDataExtractor<INavigableViewModel, IDeepLinkContext> deepLinkContextDataExtractor,
            IDeepLinkContextPersister deepLinkContextPersister,
            IStorageService<string, string> storageService,
            ICrashReportingService crashReportingService,
            ISnackbarMessageService snackbarMessageService)
        {
            logger.AssertNotNull(nameof(logger));
            featurePreviewFlagProvider.AssertNotNull(nameof(featurePreviewFlagProvider));
            featurePreviewConfigurationManager.AssertNotNull(nameof(featurePreviewConfigurationManager));
            navigationService.AssertNotNull(nameof(navigationService));
            applicationLifecycleManager.AssertNotNull(nameof(applicationLifecycleManager));
            deepLinkService.AssertNotNull(nameof(deepLinkService));
            deepLinkContextDataExtractor.AssertNotNull(nameof(deepLinkContextDataExtractor));
            deepLinkContextPersister.AssertNotNull(nameof(deepLinkContextPersister));
            storageService.AssertNotNull(nameof(storageService));
            crashReportingService.AssertNotNull(nameof(crashReportingService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));

            _logger = logger;
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
            _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
            _navigationService = navigationService;
            _applicationLifecycleManager = applicationLifecycleManager;
            _deepLinkService = deepLinkService;
            _deepLinkContextDataExtractor = deepLinkContextDataExtractor;
            _deepLinkContextPersister = deepLinkContextPersister;
            _storageService = storageService;
            _crashReportingService = crashReportingService;
            _snackbarMessageService = snackbarMessageService;
            // The queue starts empty rather than from the restored contexts, so each save passes
            // only screens opened in the current session.
            _deepLinkContextQueue = new Queue<IDeepLinkContext>();
        }

        /// <summary>
        /// Returns at once; the checks, the restore offer and the subscriptions happen on a
        /// thread-pool task. Subscriptions therefore join the returned disposable some time after
        /// the caller receives it, and none join it when the feature is off.
        /// </summary>
        public IDisposable Init()
        {
            // Both subscriptions made in the finally block are added to this composite, so
            // disposing the returned object stops navigation tracking and state saving.
            var disposables = new CompositeDisposable();
            // Listened for from now on: the start screen may show while the stored state is read
            // below, and a navigation before the subscription would be missed.
            var projectListShown = _navigationService
                .NavigationEvents
                .FirstOrDefaultAsync(e => e.NavigationAction == NavigationAction.Navigated && e.WeakNavigableViewModel.TryGetTarget(out INavigableViewModel als) && als is ProjectListViewModel)
                .ToTask();
            // The task is neither awaited nor stored; anything thrown by the flag or configuration
            // calls, which sit before the try block, ends the task without reaching the logger or
            // the subscriptions.
            Task.Run(async () =>
            {
                bool isPreviewEnabled = await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.ApplicationContextRestorer);
                if (isPreviewEnabled)
                {
                    var configurationModel = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.ApplicationContextRestorer);
                    // Both the preview flag and the configuration's IsEnabled must be true; if
                    // either is false, neither the restore offer nor the navigation and lifecycle
                    // subscriptions are set up.
                    if (configurationModel.IsEnabled)
                    {
                        try
                        {
                            // Closed is the fallback when nothing was stored or the stored text
                            // does not parse as an ApplicationState, and it sends the decision
                            // below to the crash-service branch.
                            ApplicationState lastApplicationState = ApplicationState.Closed;
                            var isContains = await _storageService.ContainsAsync(_lastApplicationStateStorageKey);
                            if (isContains)
                            {
                                string lastApplicationStateReadResult = await _storageService.RestoreAsync(_lastApplicationStateStorageKey);
                                // The value was written with state.ToString() in the lifecycle
                                // subscription below, so a stored name such as Killed parses back
                                // to the same member.
                                if (Enum.TryParse(lastApplicationStateReadResult, out ApplicationState state))
                                {
                                    lastApplicationState = state;
                                }
                            }

                            var deepLinkContexts = await _deepLinkContextPersister.RestoreContextsAsync();
                            // Returning here still runs the finally block, so with nothing to
                            // restore, tracking starts immediately instead of after the project
                            // list appears.
                            if (deepLinkContexts == null || !deepLinkContexts.Any())
                            {
                                _logger.Debug("No deep link context to restore");
                                return;
                            }

                            // Both the offer and, through the finally block, the start of tracking
                            // wait for this. If NavigationEvents completes without a matching
                            // event, FirstOrDefaultAsync yields the default value and the wait
                            // ends anyway.
                            await projectListShown;

                            string reason = string.Empty;
                            // A session whose last recorded state is Background (the lifecycle
                            // records no later one) or Killed was killed; the crash service is
                            // only asked when the last recorded state was something else.
                            switch (lastApplicationState)
                            {
                                case ApplicationState.Background:
                                case ApplicationState.Killed:
                                    reason = i18n.Strings.AppplicationContextRestorerAppKilledReasonDialogMessage;
                                    break;
                                default:
                                    var isCrashedInLastSession = await _crashReportingService.HasCrashedInLastSessionAsync();
                                    if (isCrashedInLastSession)
                                    {
                                        reason = i18n.Strings.AppplicationContextRestorerAppCrashedReasonDialogMessage;
                                    }

                                    break;
                            }

                            // An empty reason means the last session ended in another state and
                            // the crash service reported no crash; no offer is shown and the
                            // restored contexts are dropped.
                            if (!string.IsNullOrEmpty(reason))
                            {
                                // The snackbar is of type Info with a ten-second duration, and
                                // restoration happens only through its action button.
                                _snackbarMessageService.Show(new SnackbarConfiguration.Builder
                                {
                                    Message = reason,
                                    SnackbarType = SnackbarType.Info,
                                    Duration = TimeSpan.FromSeconds(10),
                                    SnackbarAction = new SnackbarAction
                                    {
                                        Title = i18n.Strings.AppplicationContextRestorerSnackbarButtonTitle,
                                        OnClicked = () => Task.Run(async () =>
                                        {
                                            // The restore runs on its own thread-pool task, and
                                            // any exception from the deep link service is logged
                                            // inside that task.
                                            try
                                            {
                                                _logger.Info("User chose to restore the context");
                                                // All restored contexts are passed together, in the
                                                // order the persister returned them.
                                                await _deepLinkService.RestoreContextAsync(deepLinkContexts.ToArray());
                                            }
                                            catch (Exception e)
                                            {
                                                _logger.Error(e);
                                            }
                                        })
                                    }
                                }.Build());
                            }
                        }
                        catch (Exception e)
                        {
                            // Failures while reading the state, restoring contexts or showing the
                            // snackbar are only logged, and the finally block still starts
                            // tracking.
                            _logger.Error(e);
                        }
                        finally
                        {
                            // One comparer instance serves every back navigation, and it matches
                            // contexts by runtime type only.
                            var comparer = new DeepLinkContextEqualityComparer();
                            _navigationService
                                .NavigationEvents
                                .Subscribe(navigationEvent =>
                                {
                                    try
                                    {
                                        // Events whose view model has already been collected, or
                                        // from which the extractor cannot build a context, are
                                        // ignored and lead to no save.
                                        if (!navigationEvent.WeakNavigableViewModel.TryGetTarget(out INavigableViewModel alsViewModel) || !_deepLinkContextDataExtractor.CanExtract(alsViewModel))
                                        {
                                            return;
                                        }

                                        IDeepLinkContext deepLinkContext = _deepLinkContextDataExtractor.Extract(alsViewModel);
                                        switch (navigationEvent.NavigationAction)
                                        {
                                            // Every forward navigation appends, even when the same
                                            // screen type is already queued: opening A, then B,
                                            // then B again gives [A, B, B].
                                            case NavigationAction.Navigated:
                                                _deepLinkContextQueue.Enqueue(deepLinkContext);
                                                break;
                                            case NavigationAction.NavigatedBack:
                                                // A back navigation removes only the newest entry of
                                                // the queue, and only when the comparer matches it with
                                                // the context being left.
                                                if (_deepLinkContextQueue.Count > 0 && comparer.Equals(_deepLinkContextQueue.Last(), deepLinkContext))
                                                {
                                                    // Queue has no remove-last, so it is rebuilt from
                                                    // all but its newest element. For example, [A, B]
                                                    // with a back navigation from a B-typed context
                                                    // becomes [A], while a back navigation from a
                                                    // C-typed context leaves it unchanged.
                                                    var remaining = _deepLinkContextQueue.Take(_deepLinkContextQueue.Count - 1).ToArray();
                                                    _deepLinkContextQueue.Clear();
                                                    foreach (var item in remaining)
                                                    {
                                                        _deepLinkContextQueue.Enqueue(item);
                                                    }
                                                }

                                                break;
                                        }

                                        // The persister is called after both kinds of handled
                                        // event, including a back navigation that removed nothing,
                                        // so what it receives follows the queue as it now stands.
                                        _deepLinkContextPersister.SaveContextsAsync(_deepLinkContextQueue);
                                    }
                                    catch (Exception ex)
                                    {
                                        _logger.Error(ex);
                                    }
                                })
                                .DisposeWith(disposables);

                            // Each state the lifecycle manager publishes replaces the stored one,
                            // so the next launch reads back the last state this session published.
                            _applicationLifecycleManager
                                .ApplicationState
                                .Subscribe(state =>
                                {
                                    Task.Run(async () =>
                                    {
                                        await _storageService.RemoveAsync(_lastApplicationStateStorageKey);
                                        await _storageService.SaveAsync(_lastApplicationStateStorageKey, state.ToString());
                                    });
                                })
                                .DisposeWith(disposables);
                        }
                    }
                }
            });

            // This is the same composite the finally block adds to later.
            return disposables;
        }

        /// <summary>
        /// Two contexts count as equal when both are null or both have the same runtime type. Their
        /// contents are not compared, so any two contexts of one type match.
        /// </summary>
        private class DeepLinkContextEqualityComparer : IEqualityComparer<IDeepLinkContext>
        {
            public bool Equals(IDeepLinkContext x, IDeepLinkContext y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                // For example, two contexts of one concrete type carrying different data compare
                // equal here.
                return x.GetType() == y.GetType();
            }

            public int GetHashCode(IDeepLinkContext obj)
            {
                // Null gets the fixed hash -1, and a non-null context uses its own hash code.
                // Within this file only Equals is called on the comparer.
                if (obj == null)
                {
                    return -1;
                }

                return obj.GetHashCode();
            }
        }
    }
}
