/*
 * Exposes the app's foreground or background state as an observable stream by feeding process
 * lifecycle events into a behavior subject. The constructor creates the subject and registers a
 * nested observer with the process lifecycle owner. That observer maps each event to a state and
 * pushes it into the subject. ApplicationState streams these values with consecutive repeats
 * removed, while CurrentState reads the subject's latest value synchronously.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using AndroidX.Lifecycle;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.Application;
using Common.Extension;

namespace ApplicationService.Android.Application;

/// <summary>
/// Starts as Unknown until the process lifecycle reports its first event.
/// </summary>
public class AndroidApplicationLifecycleManager : IApplicationLifecycleManager
{
    private readonly Func<global::Android.Content.Context> _contextProvider;
    /// <summary>
    /// Shared with the nested lifecycle observer, which writes into it, while CurrentState reads
    /// its last value.
    /// </summary>
    private BehaviorSubject<ApplicationState> _applicationStateSubject;

    public AndroidApplicationLifecycleManager(Func<global::Android.Content.Context> contextProvider)
    {
        contextProvider.AssertNotNull(nameof(contextProvider));
        _contextProvider = contextProvider;
        _applicationStateSubject = new BehaviorSubject<ApplicationState>(Contract.Application.ApplicationState.Unknown);

        // ProcessLifecycleOwner.Get() is bugged with "You should call setCurrentState(Lifecycle.State.STARTED)"
        // if LifecycleObserver is registered outside of main thread
        _contextProvider.Invoke().RunOnUiThread(() =>
        {
            ProcessLifecycleOwner.Get().Lifecycle.AddObserver(new LifecycleObserver(_applicationStateSubject));
        });
    }

    /// <summary>
    /// A new subscriber first receives the subject's current value, and repeats are dropped, so
    /// ON_START followed by ON_RESUME, both mapped to Foreground, yields a single Foreground.
    /// </summary>
    public IObservable<ApplicationState> ApplicationState
        => _applicationStateSubject.AsObservable().DistinctUntilChanged();

    public ApplicationState CurrentState
        => _applicationStateSubject.Value;

    private class LifecycleObserver : Java.Lang.Object, ILifecycleEventObserver
    {
        private readonly IObserver<ApplicationState> _applicationStateObserver;

        public LifecycleObserver(IObserver<ApplicationState> applicationStateObserver)
        {
            _applicationStateObserver = applicationStateObserver;
        }

        public void OnStateChanged(ILifecycleOwner owner, Lifecycle.Event @event)
        {
            // Every event is forwarded unfiltered; only the public stream removes repeats.
            _applicationStateObserver.OnNext(Convert(@event));
        }

        private ApplicationState Convert(Lifecycle.Event @event)
        {
            if (@event == null)
                return Contract.Application.ApplicationState.Unknown;

            // Only ON_STOP means Background; every other event, including ON_DESTROY and ON_PAUSE,
            // counts as Foreground.
            return @event.Name() == "ON_STOP"
                ? Contract.Application.ApplicationState.Background
                : Contract.Application.ApplicationState.Foreground;
        }
    }
}
