using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using System.ComponentModel;

namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// Operation context of changing form status.
    /// </summary>
    public interface IFormStatusChangeOperationContext : IOperationContext, INotifyPropertyChanged
    {
        /// <summary>
        /// Form
        /// </summary>
        IForm Form { get; }

        /// <summary>
        /// Current form status value
        /// </summary>
        IFormStatus CurrentFormStatus { get; }

        /// <summary>
        /// New form status value
        /// </summary>
        IFormStatus NewFormStatus { get; }
    }
}
