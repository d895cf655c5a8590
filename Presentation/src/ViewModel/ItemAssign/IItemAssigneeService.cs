using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Assignee;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Presentation.ViewModel.ItemAssign
{
    /// <summary>
    /// Assignment of a team and its users to the current item, exposed as observables so the UI
    /// tracks changes live.
    /// </summary>
    public interface IItemAssigneeService
    {
        /// <summary>
        /// Get the current assignee for the form
        /// </summary>
        Task<IAssignee> GetCurrentAssigneeAsync();

        /// <summary>
        /// Observe the assignees
        /// </summary>
        IObservable<IEnumerable<IAssignee>> ObserveAssignees();

        /// <summary>
        /// Observe the possible teams that can be assigned.
        /// </summary>
        IObservable<IEnumerable<ITeam>> ObservePossibleAssignedTeams();

        /// <summary>
        /// Changes the assignee.
        /// <param name="assignedTeam">The team to assignment</param>
        /// <param name="assignedUser">The users to assignment</param>
        /// </summary>
        Task<IAssignee> ChangeAssigneeAsync(ITeam assignedTeam, IEnumerable<IUser> assignedUser);


        /// <summary>
        /// Observe if user can change assignee or not.
        /// </summary>
        IObservable<bool> CanChangeAssignee { get; }
    }
}
