/*
 * Holds the logged-in user, that user's teams as a read-only observable collection, and the
 * selected team. Through this interface the selected team changes only via
 * SetCurrentUserTeamAsync.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Presentation.Contract.Manager
{
    public interface IUserManager : INotifyPropertyChanged
    {
        IUser LoggedInUser { get; set; }
        ReadOnlyObservableCollection<ITeam> UsersTeams { get; }
        ITeam SelectedTeam { get; }
        Task SetCurrentUserTeamAsync(ITeam team);
    }
}
