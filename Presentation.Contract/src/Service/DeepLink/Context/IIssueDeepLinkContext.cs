namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents issue deep link.
    /// </summary>
    public interface IIssueDeepLinkContext : IProjectDeepLinkContext
    {
        /// <summary>
        /// Gets issue id.
        /// </summary>
        string IssueId { get; }
    }
}
