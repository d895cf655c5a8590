/*
 * Defers building an item factory until its items are first observed. The first construction runs
 * on the thread pool, and an empty list is emitted at once, so consumers have a value while the
 * factory is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    public class LazyItemFactoryDecorator<TItem> : IItemFactory<TItem>
    {
        private readonly Lazy<IItemFactory<TItem>> _lazyItemFactory;

        public LazyItemFactoryDecorator(Lazy<IItemFactory<TItem>> lazyItemFactory)
        {
            lazyItemFactory.AssertNotNull(nameof(lazyItemFactory));

            _lazyItemFactory = lazyItemFactory;
        }

        public IObservable<IEnumerable<TItem>> CreateObservableItems(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return Observable
                .DeferAsync(ct =>
                {
                    // Once the lazy factory exists it is called directly. Before that, Task.Run
                    // moves its construction off the subscribing thread, and the subscription's
                    // cancellation token cancels the run if it has not started yet.
                    if (_lazyItemFactory.IsValueCreated)
                    {
                        return Task.FromResult(_lazyItemFactory.Value.CreateObservableItems(user, project, observationCanBeSuspended));
                    }
                    else
                    {
                        return Task.Run(() => _lazyItemFactory.Value.CreateObservableItems(user, project, observationCanBeSuspended), ct);
                    }
                })
                .StartWith(Enumerable.Empty<TItem>());
        }
    }
}
