/*
 * Builds snackbar configurations in five styles (normal, info, success, warning and error). Each
 * one takes the message text and an optional action, which defaults to null when the caller gives
 * none.
 */
using ApplicationService.Contract.Message;

namespace Presentation.Contract.Factory.ToastMessage
{
    public interface ISnackbarMessageConfigurationFactory
    {
        SnackbarConfiguration CreateNormalSnackbarMessage(string message, SnackbarAction snackbarAction = null);
        SnackbarConfiguration CreateInfoSnackbarMessage(string message, SnackbarAction snackbarAction = null);
        SnackbarConfiguration CreateSuccessSnackbarMessage(string message, SnackbarAction snackbarAction = null);
        SnackbarConfiguration CreateWarningSnackbarMessage(string message, SnackbarAction snackbarAction = null);
        SnackbarConfiguration CreateErrorSnackbarMessage(string message, SnackbarAction snackbarAction = null);
    }
}
