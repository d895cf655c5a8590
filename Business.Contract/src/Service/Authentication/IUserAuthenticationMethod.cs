namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// The sign-in route found for a user.
    /// </summary>
    public interface IUserAuthenticationMethod
    {
        /// <summary>
        /// Gets the authentication type for accessing the product.
        /// </summary>
        AuthenticationType AuthenticationType { get; }
    }
}
