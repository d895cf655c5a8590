using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;

namespace Common.Reactive.Extensions
{
    public static class INotifyPropertyChangedExtensions
    {
        /// <summary>
        /// Each PropertyChanged event of the source, with its sender and arguments; the handler is
        /// attached per subscription and removed when it ends.
        /// </summary>
        public static IObservable<EventPattern<PropertyChangedEventArgs>> FromPropertyChangedPattern(this INotifyPropertyChanged source) =>
            Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                handler => source.PropertyChanged += handler,
                handler => source.PropertyChanged -= handler);
    }
}
