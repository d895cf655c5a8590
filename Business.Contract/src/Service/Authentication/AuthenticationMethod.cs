namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// Ways a user can sign in.
    /// </summary>
    public enum AuthenticationMethod
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,
        /// <summary>
        /// Sign-in with a username and password.
        /// </summary>
        UsernamePassword,
        Passcode,
        PushApproval,
        /// <summary>
        /// Sign-in with a refresh token.
        /// </summary>
        RefreshToken,
        /// <summary>
        /// Sign-in with a JSON Web Token.
        /// </summary>
        JsonWebToken
    }
}
