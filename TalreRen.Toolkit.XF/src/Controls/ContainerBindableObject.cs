/*
 * Wraps an ObservableCollection in a bindable IList<T>, so list edits surface as property changes
 * on this BindableObject. Every change to the inner collection raises a change named Items. Add,
 * Insert, Remove, RemoveAt and Clear then also raise one named Invalidate, so each such call sends
 * two notifications, Items first. Reads and copying pass straight through to the inner collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class ContainerBindableObject<T> : BindableObject, IList<T> {
        private readonly ObservableCollection<T> _items;

        public ContainerBindableObject() {
            this._items = new ObservableCollection<T>();
            // Relays every collection change as a change of Items, including indexer writes, which
            // never call Invalidate.
            this._items.CollectionChanged += (s, e) => this.OnPropertyChanged(nameof(this.Items));
        }

        public T this[int index] {
            get { return this._items[index]; }
            set { this._items[index] = value; }
        }

        /// <summary>
        /// Raises a property change named Invalidate; callable with no edit at all, giving
        /// listeners a signal while the items stay unchanged.
        /// </summary>
        public void Invalidate() {
            this.OnPropertyChanged(nameof(this.Invalidate));
        }

        public ObservableCollection<T> Items {
            get { return this._items; }
        }

        public int Count {
            get { return this._items.Count; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public virtual void Add(T item) {
            this._items.Add(item);
            this.Invalidate();
        }

        public void Clear() {
            this._items.Clear();
            this.Invalidate();
        }

        public bool Contains(T item) {
            return this._items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex) {
            this._items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator() {
            return this._items.GetEnumerator();
        }

        public int IndexOf(T item) {
            return this._items.IndexOf(item);
        }

        public void Insert(int index, T item) {
            this._items.Insert(index, item);
            this.Invalidate();
        }


        public bool Remove(T item) {
            // Invalidate is raised even when item was absent and nothing was removed.
            var result = this._items.Remove(item);
            this.Invalidate();
            return result;
        }

        public void RemoveAt(int index) {
            this._items.RemoveAt(index);
            this.Invalidate();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this._items.GetEnumerator();
        }
    }
}
