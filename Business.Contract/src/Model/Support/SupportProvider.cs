namespace Business.Contract.Model.Support
{
    /// <summary>
    /// Support chat providers.
    /// </summary>
    public enum SupportProvider
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Freshchat, the only provider listed.
        /// </summary>
        Freshchat
    }
}
