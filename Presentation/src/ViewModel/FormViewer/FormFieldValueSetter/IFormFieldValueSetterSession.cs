/*
 * Collects field history info per form, each with a throttling flag that defaults to false, and
 * commits the collected entries asynchronously through CommitAsync.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public interface IFormFieldValueSetterSession
    {
        void AddFieldHistoryInfo(IForm form, IFormFieldHistoryInfo formFieldHistoryInfo, bool throttling = false);
        Task CommitAsync();
    }
}
