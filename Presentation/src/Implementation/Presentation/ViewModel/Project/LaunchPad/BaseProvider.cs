/*
 * Merges the item streams of several factories into one ordered list stream for the launch pad
 * providers that derive from this class. Each factory's lists are tagged with the factory's
 * position. If a factory fails, the error is tracked and that factory contributes an empty list.
 * The latest lists of all factories are combined, and after 250 ms with no new combination the
 * items are flattened, sorted by position and unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;
using Presentation.Contract.ErrorTracking;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    public abstract class BaseProvider<TFactory, TItem>
        where TFactory : IItemFactory<TItem>
    {
        private readonly IErrorTracker _errorTracker;
        private readonly IEnumerable<TFactory> _factories;

        public BaseProvider(IErrorTracker errorTracker, IEnumerable<TFactory> factories)
        {
            errorTracker.AssertNotNull(nameof(errorTracker));
            factories.AssertNotNull(nameof(factories));

            _errorTracker = errorTracker;
            _factories = factories;
        }

        /// <summary>
        /// Nothing is emitted until every factory's stream has produced at least one list, because
        /// CombineLatest waits for all sources. A factory that never emits therefore holds back the
        /// whole result.
        /// </summary>
        protected IObservable<IEnumerable<TItem>> ObserveItems(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _factories
                .Select((f, index) =>
                    {
                        // This try covers exceptions thrown while the factory builds its
                        // observable. The Catch below covers errors the observable signals later,
                        // after which that factory contributes an empty list.
                        try
                        {
                            return f.CreateObservableItems(user, project, observationCanBeSuspended)
                                .Select(x => (IEnumerable<ItemGroup>)x
                                    .Select(item => new ItemGroup
                                    {
                                        GroupIndex = index,
                                        Item = item,
                                    })
                                    .ToList())
                                .Catch((Exception e) =>
                                {
                                    _errorTracker.TrackError(e);

                                    return Observable.Return(Enumerable.Empty<ItemGroup>());
                                });
                        }
                        catch (Exception e)
                        {
                            _errorTracker.TrackError(e);

                            return Observable.Return(Enumerable.Empty<ItemGroup>());
                        }
                    })
                .CombineLatest()
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Select(c => c
                    .SelectMany(x => x)
                    .OrderBy(x => x.GroupIndex)
                    .Select(x => x.Item)
                    .ToList());
        }

        /// <summary>
        /// Pairs an item with the index of the factory that produced it, so the merged list can be
        /// regrouped by factory.
        /// </summary>
        private struct ItemGroup
        {
            #region Properties

            public int GroupIndex { get; set; }
            public TItem Item { get; set; }

            #endregion
        }
    }
}
