namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Decides which collection view items may be dragged where, and is told of each move.
    /// </summary>
    public interface ICollectionViewItemReorderingEffectDelegate
    {
        bool CanMoveItem(int position);

        bool CanMoveItemToPosition(int sourcePosition, int destinationPosition);

        void OnMoved(int sourcePosition, int targetPosition);
    }
}
