/*
 * Base of the permission contexts: the project and user a check runs for. Both can raise property
 * change notifications.
 */
using System.ComponentModel;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface IPermissionContext : INotifyPropertyChanged
    {
        IProject Project { get; }

        IUser User { get; }
    }
}
