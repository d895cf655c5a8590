/*
 * Turns changes of one bindable property into a stream of its new values, cast to TProperty. Only
 * PropertyChanged events naming that property pass, nothing is emitted on subscription, and each
 * subscription holds its own handler until it is disposed.
 */
using System;
using Xamarin.Forms;
using System.Reactive.Linq;

namespace TalreRen.Toolkit.XF.Markups
{
    static class Utils
    {
        public static IObservable<TProperty> Observe<TProperty>(this BindableObject bindableObject, BindableProperty bindableProperty)
        {
            string key = bindableProperty.PropertyName;
            return Observable
                .FromEventPattern<System.ComponentModel.PropertyChangedEventHandler, System.ComponentModel.PropertyChangedEventArgs>(
                    handler => new System.ComponentModel.PropertyChangedEventHandler(handler.Invoke),
                    h => bindableObject.PropertyChanged += h,
                    h => bindableObject.PropertyChanged -= h)
                .Where(e => e.EventArgs.PropertyName == key)
                    .Select(e => (TProperty)bindableObject.GetValue(bindableProperty));
        }
    }
}
