using Business.Contract.Model.Form;
using Business.Contract.Service.ItemPercentageComplete;

namespace Business.Contract.Service.Form
{
    /// <summary>
    /// Follows how complete a form is.
    /// </summary>
    public interface IFormPercentageCompleteService : IItemPercentageCompleteService<IForm>
    {
    }
}
