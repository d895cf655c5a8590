namespace TalreRen.Toolkit.XF.Platforms.Droid.Views.RecyclerView
{
    /// <summary>
    /// Decides which items of a recycler view may be dragged, and where to, and learns of each
    /// completed move (positions are adapter positions).
    /// </summary>
    public interface IReorderableRecyclerViewDelegate
    {
        bool CanMoveItem(int position);

        bool CanMoveItemToPosition(int sourcePosition, int destinationPosition);

        void OnItemMoved(int sourcePosition, int destinationPosition);
    }
}
