using System.Collections.Generic;
using System.Collections.Specialized;

namespace Common.Contract.Collection
{
    /// <summary>
    /// A keyed group of values which notifies about changes of its values.
    /// </summary>
    public interface IObservableGrouping<K, V> : IEnumerable<V>, INotifyCollectionChanged
    {
        K Key { get; }

        IEnumerable<V> Values { get; }

        int Count { get; }
    }
}
