namespace Business.Contract.Model.Permission.Drawing
{
    /// <summary>
    /// Actions on a drawing that permission rules can govern.
    /// </summary>
    public enum DrawingPermissionAction
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Creating a location on a drawing.
        /// </summary>
        CreateLocation,

        /// <summary>
        /// Quick-adding an item on a drawing.
        /// </summary>
        CreateQuickAdd
    }
}
