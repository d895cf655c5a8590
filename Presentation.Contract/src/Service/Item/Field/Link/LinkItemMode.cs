namespace Presentation.Contract.Service.Item.Field.Link
{
    /// <summary>
    /// This enum represents linking mode for items.
    /// </summary>
    public enum LinkItemMode
    {
        /// <summary>
        /// New items
        /// </summary>
        NewItems,

        /// <summary>
        /// Existing items
        /// </summary>
        ExistingItems
    }
}
