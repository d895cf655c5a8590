using System.ComponentModel;
using Business.Contract.Model.Form.FormStatus;

namespace Business.Contract.Service.Permission.Form
{
    /// <summary>
    ///     Context for form option permission rules.
    /// </summary>
    public interface IFormOptionPermissionContext : INotifyPropertyChanged
    {
        /// <summary>
        ///     Selected form status of a form.
        /// </summary>
        IFormStatus SelectedFormStatus { get; }
    }
}
