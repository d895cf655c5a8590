namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents deep link for a process.
    /// </summary>
    public interface IProcessDeepLinkContext : IProjectDeepLinkContext
    {
        /// <summary>
        /// Gets process id.
        /// </summary>
        string ProcessId { get; }
    }
}
