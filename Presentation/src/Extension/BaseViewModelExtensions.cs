/*
 * Wraps collection factories in Lazy so that a read-only observable collection is built only on
 * the first access to Value. The second overload creates a Subject<bool> that goes to both sides:
 * the factory receives it as an observer to report loading state, and the caller gets the same
 * subject as the Loading stream.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using Common.Extension;
using Presentation.ViewModel;

namespace Presentation.Extension
{
    public static class BaseViewModelExtensions
    {
        public static Lazy<ReadOnlyObservableCollection<TValue>> CreateLazyReadOnlyObservableCollection<TValue>(this BaseViewModel a,
                                                                                                                 Func<ReadOnlyObservableCollection<TValue>> factory)
        {
            return new Lazy<ReadOnlyObservableCollection<TValue>>(factory);
        }

        public static (Lazy<ReadOnlyObservableCollection<TValue>> Lazy, IObservable<bool> Loading)
            CreateLazyReadOnlyObservableCollection<TValue>(this BaseViewModel a,
                                                           Func<IObserver<bool>, ReadOnlyObservableCollection<TValue>> factory)
        {
            // The subject is hot, so loading values pushed before the caller subscribes to Loading
            // are lost.
            var loadingSubject = new Subject<bool>();
            var toCreate = new Lazy<ReadOnlyObservableCollection<TValue>>(() => factory(loadingSubject));

            return (toCreate, loadingSubject);
        }
    }
}
