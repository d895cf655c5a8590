// Stands in for Android.Widget's list views and adapters: a ListView keeps its adapter; ArrayAdapter gives a text
// row an item; DataSetObserver hears of changes.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter
    {
        int Count { get; }

        bool HasStableIds { get; }

        bool IsEmpty { get; }

        int ViewTypeCount { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        int GetItemViewType(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);

        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }

    public partial interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();

        bool IsEnabled(int position);
    }

    public partial class ListView : AbsListView
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        public event System.EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        /// <summary>
        /// A user tapping the row at the position (only an enabled row answers).
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            // Android's performItemClick checks only that a listener is set and calls it even for
            // a row the adapter reports disabled; this stub also turns a disabled row away.
            if (ItemClick == null || Adapter?.IsEnabled(position) == false)
            {
                return false;
            }
            ItemClick(this, new AdapterView.ItemClickEventArgs(this, view, position, id));
            return true;
        }
    }

    public static partial class AdapterView
    {
        public partial class ItemClickEventArgs : System.EventArgs
        {
            public ItemClickEventArgs(ViewGroup parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public ViewGroup Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public partial class ArrayAdapter : Java.Lang.Object, IListAdapter
    {
        private readonly Context _context;
        private readonly IList<string> _items;
        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        public ArrayAdapter(Context context, IList<string> items)
        {
            _context = context;
            _items = items;
        }

        public int Count => _items.Count;

        public bool HasStableIds => false;

        public bool IsEmpty => _items.Count == 0;

        public int ViewTypeCount => 1;

        public bool AreAllItemsEnabled() => true;

        public bool IsEnabled(int position) => true;

        public Java.Lang.Object GetItem(int position) => new Java.Lang.String(_items[position]);

        public long GetItemId(int position) => position;

        public int GetItemViewType(int position) => 0;

        /// <summary>
        /// Always makes a new TextView and ignores convertView, while Android's ArrayAdapter reuses
        /// a convertView it is given.
        /// </summary>
        public View GetView(int position, View convertView, ViewGroup parent) =>
            new TextView(_context) { Text = _items[position] };

        public void NotifyDataSetChanged() => _observers.ForEach(o => o.OnChanged());

        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);
    }
}

namespace Android.Database
{
    public abstract partial class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }

        public virtual void OnInvalidated()
        {
        }
    }
}
