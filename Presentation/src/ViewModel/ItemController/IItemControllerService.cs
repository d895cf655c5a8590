using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Controller;
using Business.Contract.Model.Team;

namespace Presentation.ViewModel.ItemController
{
    /// <summary>
    /// Controlling team of the current item; unlike assignment, only a team is set, with no users.
    /// </summary>
    public interface IItemControllerService
    {
        /// <summary>
        /// Get the current controller for the form
        /// </summary>
        Task<IController> GetCurrentControllerAsync();

        /// <summary>
        /// Observe the controllers
        /// </summary>
        IObservable<IEnumerable<IController>> ObserveControllers();

        /// <summary>
        /// Observe the possible teams that can be assigned.
        /// </summary>
        IObservable<IEnumerable<ITeam>> ObservePossibleControllingTeams();

        /// <summary>
        /// Changes the controller.
        /// <param name="controllingTeam">The team to Control</param>
        /// </summary>
        Task<IController> ChangeControllerAsync(ITeam controllingTeam);

        /// <summary>
        /// Observe if user can change controller or not.
        /// </summary>
        IObservable<bool> CanChangeController { get; }
    }
}
