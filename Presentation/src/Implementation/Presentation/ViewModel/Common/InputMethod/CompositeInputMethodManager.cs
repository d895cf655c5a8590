/*
 * Merges several input methods into one stream and lets a delegate pick the preferred method and
 * hear which method produced data. Subscribing to Data subscribes to every wrapped method. Each
 * value is first reported to the delegate through OnInputMethodChanged with its source method,
 * then forwarded unchanged. Disposing the subscription disposes all of the inner subscriptions
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Extension;
using Presentation.ViewModel.Common.InputMethod;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    public class CompositeInputMethodManager<TData> : ICompositeInputMethod, IInputManager, IInputMethod<TData>
    {
        private readonly IReadOnlyList<IInputMethod<TData>> _inputMethods;
        private readonly IInputMethodManagerDelegate<TData> _inputMethodManagerDelegate;

        public CompositeInputMethodManager(
            IEnumerable<IInputMethod<TData>> inputMethods,
            IInputMethodManagerDelegate<TData> inputMethodManagerDelegate)
        {
            inputMethods.AssertNotNull(nameof(inputMethods));
            inputMethodManagerDelegate.AssertNotNull(nameof(inputMethodManagerDelegate));

            // The sequence is enumerated once here, so later changes to the caller's collection
            // are not seen.
            _inputMethods = inputMethods.ToList();
            _inputMethodManagerDelegate = inputMethodManagerDelegate;
        }

        public string InputName => "InputMethodManager";

        public IInputMethod PreferredInputMethod => _inputMethodManagerDelegate.GetPreferredInputMethod(_inputMethods);

        public IReadOnlyList<IInputMethod> InputMethods => _inputMethods;

        /// <summary>
        /// Observable.Create makes this cold: each subscriber gets its own inner subscriptions, so
        /// the delegate is notified once per value per subscriber.
        /// </summary>
        public IObservable<(IInputMethod<TData> inputMethod, TData data)> Data =>
            Observable.Create<(IInputMethod<TData>, TData)>(observer =>
            {
                var disposable = new CompositeDisposable();

                foreach (var inputMethod in _inputMethods)
                {
                    inputMethod.Data
                        .Subscribe(d =>
                        {
                            // The delegate hears of the source before the value reaches downstream
                            // observers.
                            _inputMethodManagerDelegate.OnInputMethodChanged(d.inputMethod);

                            observer.OnNext(d);
                        })
                        .DisposeWith(disposable);
                }

                return disposable;
            });
    }
}
