using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Common.Contract.Collection
{
    /// <summary>
    /// A keyed group of values which notifies about changes of its values.
    /// </summary>
    public interface IObservableGrouping<K, V> : IGrouping<K, V>, INotifyCollectionChanged
    {
        IEnumerable<V> Values { get; }

        int Count { get; }
    }
}
