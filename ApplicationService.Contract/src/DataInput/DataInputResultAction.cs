namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Provides the action for the data input result.
    /// </summary>
    public enum DataInputResultAction
    {
        /// <summary>
        /// The value has been set.
        /// </summary>
        Set,

        /// <summary>
        /// The value has been cleared or reset.
        /// </summary>
        Clear,

        /// <summary>
        /// The dialog has been dismissed manually.
        /// </summary>
        Cancel,
    }
}
