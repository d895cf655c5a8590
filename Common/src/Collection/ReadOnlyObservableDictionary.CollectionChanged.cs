using System.Collections.Specialized;

namespace Common.Collection
{
    public partial class ReadOnlyObservableDictionary<TKey, TValue>
    {
        /// <summary>
        /// Like PropertyChanged, handlers go straight onto the underlying dictionary.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _dictionary.CollectionChanged += value;
            }
            remove
            {
                _dictionary.CollectionChanged -= value;
            }
        }
    }
}
