using Business.Contract.Model.Subscriber;

namespace Business.Contract.Model.Form
{
    /// <summary>
    /// A user following a form.
    /// </summary>
    public interface IFormSubscriber : ISubscriber
    {
    }
}
