namespace Business.Contract.Service.Document
{
    /// <summary>
    /// Enumerates the item types.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// The type of the item is a form.
        /// </summary>
        Form,

        /// <summary>
        /// The type of the item is a issue.
        /// </summary>
        Issue
    }
}
