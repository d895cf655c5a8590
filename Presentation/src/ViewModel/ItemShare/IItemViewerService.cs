using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Team;
using Business.Contract.Model.Viewer;
using Business.Contract.Model.User;


namespace Presentation.ViewModel.ItemShare
{
    /// <summary>
    /// Viewers of the current item; viewers are only added here, never removed.
    /// </summary>
    public interface IItemViewerService
    {
        /// <summary>
        /// Get Viewer for the form.
        /// </summary>
        Task<IViewer> GetViewerAsync();

        /// <summary>
        /// Observe if user can add new viewer.
        /// </summary>
        IObservable<bool> CanUpdateViewer { get; }

        /// <summary>
        /// Add viewers
        /// <param name="teams">Selected teams</param>
        /// <param name="users">Selected users</param>
        /// </summary>
        Task<IViewer> AddViewersAsync(IEnumerable<ITeam> teams, IEnumerable<IUser> users);

    }
}
