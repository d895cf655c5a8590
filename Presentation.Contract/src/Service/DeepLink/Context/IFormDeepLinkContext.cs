namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents form deep link.
    /// </summary>
    public interface IFormDeepLinkContext : IProjectDeepLinkContext
    {
        /// <summary>
        /// Gets form id.
        /// </summary>
        string FormId { get; }
    }
}
