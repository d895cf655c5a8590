namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// State of one step of a step progress bar.
    /// </summary>
    public enum StepStatus
    {
        Unchecked,
        NotChecked,
        InProgress,
        Checked,
        /// <summary>
        /// The name the synchronisation converter gives the in-progress state.
        /// </summary>
        Processing = InProgress,
        /// <summary>
        /// The names the project item's step markers give the states.
        /// </summary>
        Queued = Unchecked,
        Success = Checked,
        Succeeded = Checked,
        Failed = NotChecked,
        Cancelled
    }
}
