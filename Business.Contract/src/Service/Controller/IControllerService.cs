/*
 * Generic controller operations for any entity type: get the current controller, observe
 * controller collections as they change, and assign a new controlling team, getting the resulting
 * controller back.
 */
using Business.Contract.Model;
using Business.Contract.Model.Controller;
using Business.Contract.Model.Team;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Controller
{
    public interface IControllerService<TEntity, TController> where TEntity : IEntity where TController : IController
    {
        Task<TController> GetCurrentControllerAsync(TEntity entity);
        IObservable<IEnumerable<TController>> ObserveControllers(TEntity entity);
        Task<TController> SetControllerAsync(TEntity entity, ITeam controllingTeam);
    }
}
