/*
 * Holds the current user, project and team as settable properties, and through
 * INotifyPropertyChanged exposes a PropertyChanged event that observers can subscribe to.
 */
using System.ComponentModel;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Contract.Manager
{
    public interface IBusinessContextManager : INotifyPropertyChanged
    {
        IUser CurrentUser { get; set; }
        IProject CurrentProject { get; set; }
        ITeam CurrentTeam { get; set; }
    }
}
