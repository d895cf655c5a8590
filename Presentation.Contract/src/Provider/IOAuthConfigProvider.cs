namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface defines apis that provide oauth configuration related properties
    /// </summary>
    public interface IOAuthConfigProvider
    {
        /// <summary>
        /// Gets OAuth ClientId
        /// </summary>
        string OAuthClientId { get; }
    }
}
