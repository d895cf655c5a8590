// Stands in for AndroidX.RecyclerView.Widget's RecyclerView, ItemTouchHelper and DividerItemDecoration: a list view
// keeping its adapter, item animator and scroll state; a touch helper attached to it (until it is detached) keeps its
// callback, which a caller drives as a drag would. Nothing is drawn.
using Android.Content;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : Android.Views.ViewGroup
    {
        private Adapter _adapter;
        private ItemAnimator _itemAnimator = new ItemAnimator();

        public RecyclerView(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Idle (0), dragged by the user (1) or settling (2).
        /// </summary>
        public int ScrollState { get; set; }

        public Adapter GetAdapter() => _adapter;

        public void SetAdapter(Adapter adapter) => _adapter = adapter;

        public ItemAnimator GetItemAnimator() => _itemAnimator;

        public void SetItemAnimator(ItemAnimator animator) => _itemAnimator = animator;

        public ItemTouchHelper ItemTouchHelper { get; internal set; }

        /// <summary>
        /// Nothing is laid out, so the content is never scrolled from its start.
        /// </summary>
        public int ComputeHorizontalScrollOffset() => 0;

        public int ComputeVerticalScrollOffset() => 0;

        public abstract partial class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            /// <summary>
            /// The moves the adapter was told of, in order.
            /// </summary>
            public System.Collections.Generic.IList<(int From, int To)> ItemsMoved { get; } = new System.Collections.Generic.List<(int From, int To)>();

            public void NotifyItemMoved(int fromPosition, int toPosition) => ItemsMoved.Add((fromPosition, toPosition));
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView;
            }

            public Android.Views.View ItemView { get; }

            public int AbsoluteAdapterPosition { get; set; } = -1;
        }

        public partial class ItemAnimator : Java.Lang.Object
        {
            public long ChangeDuration { get; set; } = 250;
        }
    }

    public partial class ItemTouchHelper : Java.Lang.Object
    {
        public const int Up = 1;

        public const int Down = 2;

        public ItemTouchHelper(Callback callback)
        {
            TouchCallback = callback;
        }

        public Callback TouchCallback { get; }

        private RecyclerView _recyclerView;

        /// <summary>
        /// Attaches to the list, leaving the one it was attached to; null only detaches.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            if (_recyclerView != null && _recyclerView.ItemTouchHelper == this)
            {
                _recyclerView.ItemTouchHelper = null;
            }
            _recyclerView = recyclerView;
            if (recyclerView != null)
            {
                recyclerView.ItemTouchHelper = this;
            }
        }

        public abstract partial class Callback : Java.Lang.Object
        {
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
            }

            /// <summary>
            /// The drag directions in the low byte's second place and the swipe ones in the first, as Android packs
            /// them for an idle item.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => (swipeFlags << 8) | (dragFlags << 16);
        }
    }

    public partial class DividerItemDecoration : Java.Lang.Object
    {
    }
}
