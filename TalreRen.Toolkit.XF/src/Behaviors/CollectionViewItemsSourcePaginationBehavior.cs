/*
 * Shows a read-only list in a CollectionView a page at a time by wrapping the bound ItemsSource in
 * a platform-specific wrapper whose visible Count grows by PageSize. UpdateItemSource builds a
 * fresh wrapper whenever the source, its contents or PageSize change. It loads one extra page at
 * once if the list is longer than a page, then hands the wrapper to the view.
 * OnRemainingItemsThresholdReached asks the current wrapper for its next page until none is left.
 * The wrapper never copies items: it exposes a growing prefix of the backing list and announces
 * growth through its own CollectionChanged event.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class CollectionViewItemsSourcePaginationBehavior : BaseBehavior<CollectionView>
    {

        #region Bindable Properties

        /// <summary>
        /// Source list to paginate; it must be an IReadOnlyList&lt;object&gt; or null, and anything
        /// else makes UpdateItemSource throw.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CollectionViewItemsSourcePaginationBehavior));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Number of items added per page; a change rebuilds the wrapper, so paging restarts from
        /// the beginning.
        /// </summary>
        public static readonly BindableProperty PageSizeProperty = BindableProperty.Create(
            nameof(PageSize), typeof(int), typeof(CollectionViewItemsSourcePaginationBehavior),
            defaultValue: 15);

        public int PageSize
        {
            get => (int)GetValue(PageSizeProperty);
            set => SetValue(PageSizeProperty, value);
        }

        /// <summary>
        /// Copied onto the CollectionView's RemainingItemsThreshold, the number of loaded items
        /// that may remain past the last visible one when the view raises
        /// RemainingItemsThresholdReached.
        /// </summary>
        public static readonly BindableProperty RemainingItemThresholdProperty = BindableProperty.Create(
            nameof(RemainingItemThreshold), typeof(int), typeof(CollectionViewItemsSourcePaginationBehavior),
            defaultValue: 3);

        public int RemainingItemThreshold
        {
            get => (int)GetValue(RemainingItemThresholdProperty);
            set => SetValue(RemainingItemThresholdProperty, value);
        }

        #endregion

        /// <summary>
        /// Wrapper currently given to the view, kept so threshold events can load its next page;
        /// null while there is no source.
        /// </summary>
        private IPaginable? _paginableWrapper;

        protected override void OnAttachedTo(CollectionView view)
        {
            base.OnAttachedTo(view);

            // The event is hooked before the first wrapper is set. The two update calls then apply
            // property values that arrived before attachment, when the update methods returned
            // early.
            View.RemainingItemsThresholdReached += OnRemainingItemsThresholdReached;

            UpdateCollectionViewRemainingItemThreshold();
            UpdateItemSource();
        }

        protected override void OnDetachingFrom(CollectionView view)
        {
            base.OnDetachingFrom(view);

            View.RemainingItemsThresholdReached -= OnRemainingItemsThresholdReached;
        }

        /// <summary>
        /// Runs while the old ItemsSource is still in place, so this is the only point where the
        /// handler on the outgoing collection can be removed.
        /// </summary>
        protected override void OnPropertyChanging([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName
                && ItemsSource is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged -= OnCollectionChanged;
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                if (ItemsSource is INotifyCollectionChanged notifyCollectionChanged)
                {
                    // Any later change to the source's contents triggers OnCollectionChanged and a
                    // full rebuild.
                    notifyCollectionChanged.CollectionChanged += OnCollectionChanged;
                }
                
                UpdateItemSource();
            }
            else if (propertyName == PageSizeProperty.PropertyName)
            {
                UpdateItemSource();
            }
            else if (propertyName == RemainingItemThresholdProperty.PropertyName)
            {
                UpdateCollectionViewRemainingItemThreshold();
            }
        }

        private void UpdateItemSource()
        {
            if (!IsAttached)
                return;

            var itemsSource = ItemsSource;

            // IReadOnlyList<T> is covariant, so lists of reference types such as List<string>
            // match here, while a List<int> does not and reaches the exception branch.
            if (itemsSource is IReadOnlyList<object> readonlyListItemsSource)
            {
                // Android gets a wrapper that announces growth with Reset; other platforms get one
                // that announces the added items.
                var emulatedPaginationReadOnlyListItemSourceWrapper = Device.RuntimePlatform == "Android" ? 
                    (IEnumerable) new AndroidEmulatedPaginationReadOnlyListItemSourceWrapper<object>(readonlyListItemsSource, PageSize) : 
                    new IOSEmulatedPaginationReadOnlyListItemSourceWrapper<object>(readonlyListItemsSource, PageSize);

                // Both wrapper types inherit IPaginable from their base, so the cast always
                // succeeds.
                _paginableWrapper = emulatedPaginationReadOnlyListItemSourceWrapper as IPaginable;

                // A new wrapper starts with one page visible, and when more remain a second page
                // is loaded before the view sees it. For example, 40 items with PageSize 15 give
                // Count 15, and HasNextPage is true because 40 > 15. After the load the view
                // starts with 30 items; on Android this happens once the queued increment has run.
                if (_paginableWrapper!.HasNextPage)
                {
                    _paginableWrapper.LoadNextPage();
                }

                View.ItemsSource = emulatedPaginationReadOnlyListItemSourceWrapper;
            }
            else if (itemsSource != null)
            {
                throw new Exception($"{nameof(ItemsSource)} should be of type {typeof(IReadOnlyCollection<>).Name}");
            }
            else
            {
                _paginableWrapper = null;
                View.ItemsSource = null;
            }
        }

        /// <summary>
        /// Any add, remove or reset in the source discards the current wrapper and its progress, so
        /// the view falls back to the first pages.
        /// </summary>
        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => UpdateItemSource();

        private void UpdateCollectionViewRemainingItemThreshold()
        {
            if (!IsAttached)
                return;

            View.RemainingItemsThreshold = RemainingItemThreshold;
        }

        private void OnRemainingItemsThresholdReached(object? sender, EventArgs e)
        {
            // The property pattern returns both when there is no wrapper and when the last page is
            // already visible.
            if (!IsAttached || _paginableWrapper is not { HasNextPage: true })
                return;
            
            _paginableWrapper.LoadNextPage();
        }

        /// <summary>
        /// Paging state the behavior needs from a wrapper without knowing which platform variant it
        /// holds.
        /// </summary>
        private interface IPaginable
        {
            int CurrentPage { get; }

            int PageSize { get; }

            bool HasNextPage { get; }

            void LoadNextPage();
        }

        /// <summary>
        /// Read-only view over the first Page * PageSize items of a backing list; subclasses decide
        /// how a page increment is announced.
        /// </summary>
        private abstract class BaseEmulatedPaginationReadOnlyListItemSourceWrapper<T> : INotifyCollectionChanged, IPaginable
        {
            private readonly IReadOnlyList<T> _backingList;
            private readonly int _pageSize;
            private int _page;

            protected BaseEmulatedPaginationReadOnlyListItemSourceWrapper(IReadOnlyList<T> backingList, int pageSize)
            {
                _backingList = backingList;
                _pageSize = pageSize;
                _page = 1;
            }

            #region Implementation of IList
            
            public object this[int index]
            {
                // Returns the backing list's item at the same index; the visible items are a
                // prefix of the backing list, so indices coincide.
                get => _backingList[index];

                set => throw new NotImplementedException();
            }

            #endregion

            #region Implementation of IList

            public bool IsFixedSize => true;

            #endregion

            #region Implementation of IList

            public bool IsReadOnly => true;

            #endregion

            #region Implementation of ICollection

            /// <summary>
            /// Visible item count, capped at the list length: 40 items with PageSize 15 give
            /// min(40, 30) = 30 on page 2 and min(40, 45) = 40 on page 3.
            /// </summary>
            public int Count => Math.Min(_backingList.Count, _pageSize * _page);

            #endregion

            #region Implementation of ICollection

            public bool IsSynchronized => false;

            #endregion

            #region Implementation of ICollection

            public object SyncRoot => throw new NotImplementedException();

            #endregion

            protected IReadOnlyList<T> BackingList => _backingList;

            protected int Page
            {
                get => _page;
                set => _page = value;
            }

            public int CurrentPage => _page;

            public int PageSize => _pageSize;

            /// <summary>
            /// True while items lie past the visible prefix: with 40 items and PageSize 15, page 2
            /// gives 40 &gt; 30, true, and page 3 gives 40 &gt; 45, false.
            /// </summary>
            public bool HasNextPage => _backingList.Count > _page * _pageSize;

            #region Implementation of IList

            public int Add(object value)
            {
                throw new NotImplementedException();
            }

            public void Clear()
            {
                throw new NotImplementedException();
            }

            public bool Contains(object value)
            {
                throw new NotImplementedException();
            }

            public void CopyTo(Array array, int index)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Enumerates only the visible prefix, so a view that enumerates sees exactly Count
            /// items.
            /// </summary>
            public IEnumerator GetEnumerator() => _backingList.Take(Count).GetEnumerator();

            #endregion

            public event NotifyCollectionChangedEventHandler? CollectionChanged;

            public abstract void LoadNextPage();

            #region Implementation of IList

            public int IndexOf(object value)
            {
                // Searches the whole backing list; a value that is not a T gives -1.
                return value is T parameter ? _backingList.IndexOf(parameter) : -1;
            }

            public void Insert(int index, object value)
            {
                throw new NotImplementedException();
            }

            public void Remove(object value)
            {
                throw new NotImplementedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotImplementedException();
            }

            #endregion

            /// <summary>
            /// Handlers run on the calling thread; none is attached until the view takes the
            /// wrapper.
            /// </summary>
            protected void SendCollectionChanged(NotifyCollectionChangedEventArgs args) => CollectionChanged?.Invoke(this, args);
        }

        private class IOSEmulatedPaginationReadOnlyListItemSourceWrapper<T> : BaseEmulatedPaginationReadOnlyListItemSourceWrapper<T>, IList
        {
            public IOSEmulatedPaginationReadOnlyListItemSourceWrapper(IReadOnlyList<T> backingList, int pageSize) 
                : base(backingList, pageSize)
            {
            }

            public override void LoadNextPage()
            {
                // Items are taken from the current Count before Page is incremented, so they are
                // exactly the ones the increment makes visible. With 40 items, PageSize 15 and
                // page 2, Skip(30).Take(15) yields 10 items.
                var newItems = BackingList
                    .Skip(Count)
                    .Take(PageSize)
                    .ToList();

                Page++;
                
                // An Add event listing only the new items lets the view append them rather than
                // reload.
                var notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems);
                SendCollectionChanged(notifyCollectionChangedEventArgs);
            }
        }
        
        /// <summary>
        /// Adds only IEnumerable beyond the base, so the view reads the items through GetEnumerator
        /// after each Reset.
        /// </summary>
        private class AndroidEmulatedPaginationReadOnlyListItemSourceWrapper<T> : BaseEmulatedPaginationReadOnlyListItemSourceWrapper<T>, IEnumerable
        {
            public AndroidEmulatedPaginationReadOnlyListItemSourceWrapper(IReadOnlyList<T> backingList, int pageSize) 
                : base(backingList, pageSize)
            {
            }

            public override void LoadNextPage()
            {
                // For some reason on Android to make the CollectionView show the items immediately we have to call
                // BeginInvokeOnMainThread here. The same not applies to iOS
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The increment and the Reset run together on the main thread, so Count
                    // changes just as the view is told to reload.
                    Page++;
                    var notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    SendCollectionChanged(notifyCollectionChangedEventArgs);
                });
            }
        }
    }
}
