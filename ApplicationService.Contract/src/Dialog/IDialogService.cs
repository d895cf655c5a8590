/*
 * Contract that shows a dialog built from a configuration and awaits its result.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Dialog
{
    public interface IDialogService
    {
        Task<DialogResult> ShowAsync(DialogConfiguration dialogConfiguration);
    }
}
