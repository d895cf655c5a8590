namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents item finder deep link context.
    /// </summary>
    public interface IItemFinderDeepLinkContext: IProjectDeepLinkContext
    {
        /// <summary>
        /// Gets subcategory id.
        /// </summary>
        string SubcategoryId { get; }
    }
}
