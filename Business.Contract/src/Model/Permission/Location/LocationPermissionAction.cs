namespace Business.Contract.Model.Permission.Location
{
    /// <summary>
    /// Actions on a location that permission rules can govern.
    /// </summary>
    public enum LocationPermissionAction
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Creating an issue at the location.
        /// </summary>
        CreateIssue,
        /// <summary>
        /// Creating a process at the location.
        /// </summary>
        CreateProcess
    }
}
