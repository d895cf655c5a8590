using System.Collections.Generic;
using System.Reactive.Linq;
using System;
using Business.Contract.Model;
using Common.Reactive.Extensions;
using DynamicData;

namespace Presentation.Extension
{
    public static class IObservableExtensions
    {
        /// <summary>
        /// Fills a string-keyed SourceCache from each emitted collection and keys each entity by
        /// its Id property.
        /// </summary>
        public static IObservable<TEnumerable> BindToSourceCache<TEnumerable, TItem>(this IObservable<TEnumerable> obs,
                                                                                     out SourceCache<TItem, string> sourceCache)
            where TEnumerable : IEnumerable<TItem>
            where TItem : IEntity
        {
            return obs.BindToSourceCache(item => item.Id, out sourceCache);
        }
    }
}
