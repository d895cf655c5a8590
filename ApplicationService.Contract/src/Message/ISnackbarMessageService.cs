/*
 * Contract that shows a snackbar described by a configuration.
 */
namespace ApplicationService.Contract.Message
{
    public interface ISnackbarMessageService
    {
        void Show(SnackbarConfiguration snackbarConfiguration);
    }
}
