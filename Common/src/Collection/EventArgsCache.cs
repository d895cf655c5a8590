/*
 * Holds shared, immutable event-argument instances for a "Count" change, an indexer ("Item[]")
 * change and a collection reset, so the same objects can be raised repeatedly instead of
 * allocating new ones.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;


namespace Common.Collection
{
    static class EventArgsCache
    {
        internal static readonly PropertyChangedEventArgs CountPropertyChanged = new PropertyChangedEventArgs("Count");
        internal static readonly PropertyChangedEventArgs IndexerPropertyChanged = new PropertyChangedEventArgs("Item[]");
        internal static readonly NotifyCollectionChangedEventArgs ResetCollectionChanged = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
    }
}
