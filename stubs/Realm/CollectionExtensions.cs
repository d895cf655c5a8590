// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the query results of a database, their filter strings, snapshots and notifications.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Realms.Extensions;

namespace Realms
{
    /// <summary>
    /// Called after each committed write transaction of the realm the results come from.
    /// </summary>
    public delegate void NotificationCallbackDelegate<T>(IQueryable<T> sender, ChangeSet changes);

    /// <summary>
    /// What a write transaction changed; the callers read none of it.
    /// </summary>
    public sealed class ChangeSet
    {
        internal ChangeSet()
        {
        }
    }

    public static class CollectionExtensions
    {
        /// <summary>
        /// The results that match <paramref name="predicate"/>, a query string such as
        /// <c>Name CONTAINS[c] "a" AND (Count &gt; 2 OR Link.Id == nil)</c>.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> query, string predicate)
        {
            var match = FilterQuery.Parse(typeof(T), predicate);
            return query.AsEnumerable().Where(o => match(o)).AsQueryable();
        }

        /// <summary>
        /// A snapshot of the results as they stand now.
        /// </summary>
        public static IQueryable<T> Freeze<T>(this IQueryable<T> query)
        {
            return query.ToList().AsQueryable();
        }

        /// <summary>
        /// The object itself: objects here can be read on any thread.
        /// </summary>
        public static T Freeze<T>(this T obj) where T : IRealmObjectBase
        {
            return obj;
        }

        /// <summary>
        /// Calls <paramref name="callback"/> after each committed write transaction of the realm
        /// that <paramref name="results"/> come from, until the returned token is disposed.
        /// </summary>
        public static IDisposable SubscribeForNotifications<T>(this IQueryable<T> results, NotificationCallbackDelegate<T> callback)
        {
            var store = (results as RealmResults<T>)?.Realm.Store
                ?? throw new ArgumentException("Only the results of Realm.All can be subscribed to.", nameof(results));
            Action committed = () => callback(results, new ChangeSet());
            store.Committed += committed;
            return new Subscription(() => store.Committed -= committed);
        }

        private sealed class Subscription : IDisposable
        {
            private Action _unsubscribe;

            public Subscription(Action unsubscribe)
            {
                _unsubscribe = unsubscribe;
            }

            public void Dispose()
            {
                _unsubscribe?.Invoke();
                _unsubscribe = null;
            }
        }
    }

    /// <summary>
    /// The live results of <see cref="Realm.All{T}"/>: each reading sees the objects held then.
    /// </summary>
    internal sealed class RealmResults<T> : IQueryable<T>
    {
        private readonly IQueryable<T> _query;

        public RealmResults(Realm realm, IEnumerable<T> objects)
        {
            Realm = realm;
            _query = objects.AsQueryable();
        }

        public Realm Realm { get; }

        public Type ElementType => _query.ElementType;

        public Expression Expression => _query.Expression;

        public IQueryProvider Provider => _query.Provider;

        public IEnumerator<T> GetEnumerator() => _query.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
