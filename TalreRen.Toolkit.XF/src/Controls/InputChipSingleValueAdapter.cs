/*
 * Exposes one nullable value, read and written through caller-supplied delegates, as a list of
 * zero or one items with change notifications. Count is 1 when the getter returns non-null, else
 * 0, and index 0 is the only valid position. Every write goes through the setter and then raises a
 * Reset collection change plus property changes for Items[] and Count. The same notifications fire
 * whenever the supplied observable emits, so outside changes to the value also reach list
 * bindings; Dispose ends that subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive;

namespace TalreRen.Toolkit.XF.Controls {
    public class InputChipSingleValueAdapter<TItem> : IList, IList<TItem>, INotifyPropertyChanged, INotifyCollectionChanged, IDisposable where TItem : class {
        private readonly Func<TItem> _getter;
        private readonly Action<TItem> _setter;
        private readonly IObservable<Unit> _valueChanged;

        public InputChipSingleValueAdapter(Func<TItem> getter, Action<TItem> setter, IObservable<Unit> valueChanged) {
            this._getter = getter;
            this._setter = setter;
            this._valueChanged = valueChanged;

            this._handle = this._valueChanged.Subscribe(_ => {
                this.NotifyCollectionChanged();
            });
        }

        private IDisposable _handle;

        private void NotifyCollectionChanged() {
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Items[]"));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Count)));
        }

        private TItem Value {
            get { return this._getter(); }
        }

        public int Count {
            get { return this.Value == null ? 0 : 1; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public bool IsFixedSize {
            get { return false; }
        }

        public bool IsSynchronized {
            get { return false; }
        }

        public object SyncRoot {
            get { return this; }
        }

        /// <summary>
        /// Non-generic access casts with as, so a value that isn't a TItem is written as null.
        /// </summary>
        object IList.this[int index] {
            get { return this[index]; }
            set { this[index] = value as TItem; }
        }

        public TItem this[int index] {
            get {
                if (index != 0) {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                return this.Value;
            }
            set {
                if (index != 0) {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                this._setter(value);

                NotifyCollectionChanged();
            }
        }

        public int IndexOf(TItem item) {
            // Equality uses the stored value's Equals; with no value stored nothing matches and -1
            // is returned.
            if (this.Value?.Equals(item) == true) {
                return 0;
            }
            return -1;
        }

        public int IndexOf(object value) {
            return this.IndexOf(value as TItem);
        }

        public void Insert(int index, TItem item) {
            if (index != 0) {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // Inserting at 0 replaces the stored value rather than shifting it.
            this._setter(item);
            this.NotifyCollectionChanged();
        }

        public void Insert(int index, object value) {
            this.Insert(index, value as TItem);
        }

        public void RemoveAt(int index) {
            if (index != 0) {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            this._setter(null);
            this.NotifyCollectionChanged();
        }

        /// <summary>
        /// Add also replaces any existing value, since there is only one slot; adding B while A is
        /// stored leaves Count at 1, holding B.
        /// </summary>
        public void Add(TItem item) {
            this._setter(item);
            this.NotifyCollectionChanged();
        }

        public int Add(object value) {
            this.Add(value as TItem);
            // Returns 0, the one slot's index, whatever was added.
            return 0;
        }

        public void Clear() {
            this._setter(null);
            this.NotifyCollectionChanged();
        }

        public bool Contains(TItem item) {
            return this.Value?.Equals(item) == true;
        }

        public bool Contains(object value) {
            return this.Contains(value as TItem);
        }

        /// <summary>
        /// Writes nothing when no value is stored, otherwise one element at arrayIndex.
        /// </summary>
        public void CopyTo(TItem[] array, int arrayIndex) {
            var value = this.Value;
            if (value != null) {
                array[arrayIndex] = value;
            }
        }

        public void CopyTo(Array array, int index) {
            var value = this.Value;
            if (value != null) {
                array.SetValue(value, index);
            }
        }

        public bool Remove(TItem item) {
            // A stored value that differs from item is kept and false is returned; otherwise the
            // slot is cleared, notifications are raised and true is returned.
            if (this.Value?.Equals(item) == false)
                return false;

            this._setter(null);
            this.NotifyCollectionChanged();
            return true;
        }

        public void Remove(object value) {
            this.Remove(value as TItem);
        }

        public IEnumerator<TItem> GetEnumerator() {
            // Wraps the value current at call time in a one-element array and filters out null,
            // yielding zero or one item.
            return (new[] { this.Value }).Where(x => x != null).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }


        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose() {
            this._handle?.Dispose();
        }
    }
}
