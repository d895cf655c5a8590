namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// Sign-in routes for the product.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,
        /// <summary>
        /// Sign-in through a web page, see IWebAuthenticationMethod.
        /// </summary>
        WebAuthentication,
        /// <summary>
        /// Native sign-in, see IRDriveAuthenticationMethod.
        /// </summary>
        RDriveNativeAuthentication
    }
}
