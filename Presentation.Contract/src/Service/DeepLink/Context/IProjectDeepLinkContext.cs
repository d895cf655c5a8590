namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents deep link for a project.
    /// </summary>
    public interface IProjectDeepLinkContext : IDeepLinkContext
    {
        /// <summary>
        /// Gets project id.
        /// </summary>
        string ProjectId { get; }

        /// <summary>
        /// Gets project code.
        /// </summary>
        string ProjectCode { get; }
    }
}
