namespace ApplicationService.Contract.Dialog
{
    /// <summary>
    /// The result of the message dialog.
    /// </summary>
    public sealed class DialogResult
    {
        /// <summary>
        /// Gets the clicked button.
        /// </summary>
        public DialogButton ButtonClicked { get; set; }
    }
}
