using Business.Contract.Model.Form;
using Business.Contract.Service.Subscriber;

namespace Business.Contract.Service.Form
{
    /// <summary>
    /// Follows and adds the subscribers of a form.
    /// </summary>
    public interface IFormSubscriberService : ISubscriberService<IForm, IFormSubscriber>
    {
    }
}
