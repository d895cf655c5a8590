namespace Business.Contract.Model.Process
{
    /// <summary>
    /// Process attributes that can be shown on the process header.
    /// </summary>
    public enum ProcessHeaderDisplayAttribute
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Client id of the process.
        /// </summary>
        ClientId,
        ExternalReference,
        /// <summary>
        /// Image of the page.
        /// </summary>
        PageImage,
        ProfileTitle,
        TemplateTitle
    }
}
