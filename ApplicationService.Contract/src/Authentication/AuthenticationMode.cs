namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// The authentication mode.
    /// </summary>
    public enum AuthenticationMode
    {
        /// <summary>
        /// Specifies authentication using a pass-code.
        /// </summary>
        /// <remarks>
        /// Not all operating systems support specifying this option.
        /// </remarks>
        Passcode,

        /// <summary>
        /// Specifies authentication using a biometric solution.
        /// </summary>
        /// <remarks>
        /// Not all operating systems support specifying this option.
        /// </remarks>
        Biometric
    }
}
