namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// Contains the web-authentication result.
    /// </summary>
    public interface IAuthenticationResult
    {
        /// <summary>
        /// Gets the JSON authentication result.
        /// </summary>
        /// <remarks>
        /// This attribute may contain deserializable JSON data.
        /// </remarks>
        string JsonAuthenticationResult { get; }
    }
}
