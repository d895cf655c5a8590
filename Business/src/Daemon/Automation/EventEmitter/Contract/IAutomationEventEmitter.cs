/*
 * Exposes automation events as an observable stream. Emitters are disposable, so their owners
 * release them when done.
 */
using System;
using Business.Daemon.Automation.EventEmitter.EventArgument;

namespace Business.Daemon.Automation.EventEmitter.Contract
{
    internal interface IAutomationEventEmitter : IDisposable
    {
        IObservable<AutomationEventArgument> EventObservable { get; }
    }
}
