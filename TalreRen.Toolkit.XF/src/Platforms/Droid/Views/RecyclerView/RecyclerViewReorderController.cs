using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Views.RecyclerView
{
    /// <summary>
    /// Used to enabled reordering support for RecyclerView.
    /// </summary>
    public class RecyclerViewReorderController : ItemTouchHelper.Callback
    {
        /// <summary>
        /// Decides which items may be dragged and where, and receives the final move once the drag
        /// ends.
        /// </summary>
        private readonly IReorderableRecyclerViewDelegate _reorderableRecyclerViewDelegate;
        /// <summary>
        /// -1 means no drag is in progress; any value of zero or more is the adapter position at
        /// drag start.
        /// </summary>
        private int _movingItemOriginalPosition = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reorderableRecyclerViewDelegate"></param>
        public RecyclerViewReorderController(IReorderableRecyclerViewDelegate reorderableRecyclerViewDelegate)
        {
            _reorderableRecyclerViewDelegate = reorderableRecyclerViewDelegate;
        }

        /// <summary>
        /// Is called by the Android.RecyclerView whenever instance is about to create a layout bound <see cref="Android.Views.ViewGroup.LayoutParams"/>
        /// and requests allow/forbbid swipe/drag support as flags.
        /// </summary>
        /// <param name="recyclerView">The <see cref="AndroidX.RecyclerView.Widget.RecyclerView"/></param>
        /// <param name="viewHolder">The <see cref="AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder"/></param>
        /// <returns></returns>
        public override int GetMovementFlags(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder)
        {
            // Items the delegate refuses get no movement flags at all, so they cannot be dragged.
            var canMoveItem = _reorderableRecyclerViewDelegate.CanMoveItem(viewHolder.AbsoluteAdapterPosition);

            // Only vertical dragging is allowed and swiping is switched off (swipe flags 0).
            return canMoveItem ? ItemTouchHelper.Callback.MakeMovementFlags(ItemTouchHelper.Down | ItemTouchHelper.Up, 0) : ItemTouchHelper.Callback.MakeMovementFlags(0, 0);
        }

        /// <summary>
        /// Is called by the Android.RecyclerView whenever two Items are about switch their positions. 
        /// </summary>
        /// <param name="recyclerView">The <see cref="AndroidX.RecyclerView.Widget.RecyclerView"/></param>
        /// <param name="sourceViewHolder">The <see cref="AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder"/></param>
        /// <param name="targetViewHolder">The predecessing <see cref="AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder"/></param>
        /// <returns></returns>
        public override bool OnMove(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder sourceViewHolder, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder targetViewHolder)
        {
            // Gets the original position if still not provided i.e. first move operation with dragging
            if (_movingItemOriginalPosition < 0)
            {
                // Recorded once per drag, because the source position changes with every swap; for
                // example, dragging item 2 down past 3 and 4 keeps 2 here.
                _movingItemOriginalPosition = sourceViewHolder.AbsoluteAdapterPosition;
            }

            // Checked against the drag-start position rather than the current one, so the delegate
            // judges the whole move.
            var canMoveItemToTargetPosition = _reorderableRecyclerViewDelegate.CanMoveItemToPosition(_movingItemOriginalPosition, targetViewHolder.AbsoluteAdapterPosition);

            // The adapter data is not changed here; only the view is animated, and the delegate
            // applies the real move in ClearView.
            if (canMoveItemToTargetPosition)
            {
                // Animate item swapping
                recyclerView.GetAdapter().NotifyItemMoved(sourceViewHolder.AbsoluteAdapterPosition, targetViewHolder.AbsoluteAdapterPosition);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is called by the Android.RecyclerView whenever a move drag interactions is finished and the recyclerView should reset its state.
        /// </summary>
        /// <param name="recyclerView">The <see cref="AndroidX.RecyclerView.Widget.RecyclerView"/></param>
        /// <param name="viewHolder">The <see cref="AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder"/></param>
        public override void ClearView(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);

            if (_movingItemOriginalPosition >= 0)
            {
                // Send event
                _reorderableRecyclerViewDelegate.OnItemMoved(_movingItemOriginalPosition, viewHolder.AbsoluteAdapterPosition);
            }
            // Reset original position for next move operation.
            _movingItemOriginalPosition = -1;
        }

        /// <summary>
        /// Never called, because GetMovementFlags always returns 0 swipe flags.
        /// </summary>
        public override void OnSwiped(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder recyclerView, int position)
        {
            // Do nothing, because TalreRen.Toolkit.XF does not support swipe-to-delete or similaar drag gestures
        }
    }
}
