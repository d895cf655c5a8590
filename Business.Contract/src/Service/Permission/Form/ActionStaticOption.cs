namespace Business.Contract.Service.Permission.Form
{
    /// <summary>
    ///     Static permission options.
    /// </summary>
    public enum ActionStaticOption
    {
        /// <summary>
        /// Value is zero, so this is the default when no option is set.
        /// </summary>
        RequiresMandatoryFieldsFilled = 0
    }
}
