/*
 * Contract that shows a toast described by a configuration.
 */
namespace ApplicationService.Contract.Message
{
    public interface IToastMessageService
    {
        void Show(ToastConfiguration toastConfiguration);
    }
}
