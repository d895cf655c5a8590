/*
 * Builds toast configurations in the same five styles as the snackbar factory, each from message
 * text alone and with no action parameter.
 */
using ApplicationService.Contract.Message;

namespace Presentation.Contract.Factory.ToastMessage
{
    public interface IToastMessageConfigurationFactory
    {
        ToastConfiguration CreateNormalToastMessage(string message);
        ToastConfiguration CreateInfoToastMessage(string message);
        ToastConfiguration CreateSuccessToastMessage(string message);
        ToastConfiguration CreateWarningToastMessage(string message);
        ToastConfiguration CreateErrorToastMessage(string message);
    }
}
