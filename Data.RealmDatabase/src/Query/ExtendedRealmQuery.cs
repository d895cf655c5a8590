using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Realms;

namespace Data.RealmDatabase.Query
{
    /// <summary>
    /// The objects of one type in a Realm, queried with LINQ, including predicates through links.
    /// </summary>
    public class ExtendedRealmQuery<T> : IQueryable<T>
        where T : IRealmObject
    {
        private readonly IQueryable<T> _query;

        public ExtendedRealmQuery(Realms.Realm realm)
        {
            _query = realm.All<T>();
        }

        public Type ElementType => _query.ElementType;

        public Expression Expression => _query.Expression;

        public IQueryProvider Provider => _query.Provider;

        public IEnumerator<T> GetEnumerator() => _query.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
