namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents force project synchronization deep link attribute.
    /// </summary>
    public interface IForceProjectSynchronizationDeepLinkAttribute : IDeepLinkAttribute
    {
        /// <summary>
        /// Gets whether project should be fully synchronized.
        /// </summary>
        bool ForceProjectSynchronization { get; }
    }
}
