namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// Tells a first sign-in apart from a renewal.
    /// </summary>
    public enum AuthenticationFlowType
    {
        /// <summary>
        /// The default authentication flow.
        /// </summary>
        Authentication,

        /// <summary>
        /// Re-authenticate the user e.g. when the token is about to expire.
        /// </summary>
        ReAuthentication,
    }
}
