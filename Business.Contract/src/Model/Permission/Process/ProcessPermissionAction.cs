namespace Business.Contract.Model.Permission.Process
{
    /// <summary>
    /// Actions on a process that permission rules can govern.
    /// </summary>
    public enum ProcessPermissionAction
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,
        /// <summary>
        /// Adding a form to the process.
        /// </summary>
        CreateForm,
        ChangeController,
        Share
    }
}
