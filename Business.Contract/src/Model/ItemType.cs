namespace Business.Contract.Model
{
    /// <summary>
    /// The item type.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// The unknown item.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The issue item.
        /// </summary>
        Issue = 1,

        /// <summary>
        /// The process item.
        /// </summary>
        Process = 2,

        /// <summary>
        /// The form item.
        /// </summary>
        Form = 3
    }
}
