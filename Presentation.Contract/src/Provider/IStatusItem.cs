namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface provides methods to support legend item.
    /// </summary>
    public interface IStatusItem
    {
        /// <summary>
        /// Gets status id.
        /// </summary>
        string StatusId { get; }

        /// <summary>
        ///  Gets status title.
        /// </summary>
        string StatusTitle { get; }
    }
}
