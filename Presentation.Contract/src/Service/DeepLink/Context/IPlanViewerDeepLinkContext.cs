namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents plan viewer deep link.
    /// </summary>
    public interface IPlanViewerDeepLinkContext : IProjectDeepLinkContext
    {
        /// <summary>
        /// Gets drawing id.
        /// </summary>
        string DrawingId { get; }
    }
}
