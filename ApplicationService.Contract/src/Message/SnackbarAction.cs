using System;

namespace ApplicationService.Contract.Message
{
    /// <summary>
    /// Contains the configuration for a snackbar action.
    /// </summary>
    public class SnackbarAction
    {
        /// <summary>
        /// Gets or sets the Action to be performed when the user clicks on the snackbar action.
        /// </summary>
        public Action OnClicked { get; set; }

        /// <summary>
        /// Gets or sets the action title to show in the snackbar.
        /// </summary>
        public string Title { get; set; }
    }
}
