namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// Web sign-in with the address to open.
    /// </summary>
    public interface IWebAuthenticationMethod : IUserAuthenticationMethod
    {
        /// <summary>
        /// Gets the web authentication url for accessing the product.
        /// </summary>
        string WebAuthenticationUrl { get; }
    }
}
