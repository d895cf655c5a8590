using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.ItemHistory;

namespace Business.Contract.Service.Form
{
    /// <summary>
    /// Follows the history of a form: its status and field changes grouped into snapshots.
    /// </summary>
    public interface IFormHistoryService : IItemHistoryService<IForm, IFormStatusHistory, IFormFieldHistory>
    {
    }
}
