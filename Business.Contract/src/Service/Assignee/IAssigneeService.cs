/*
 * Generic assignee operations for any entity type: read the current assignee, observe the assignee
 * collections as they are emitted over time, and set a new assignee from update info, getting the
 * resulting assignee back.
 */
using Business.Contract.Model;
using Business.Contract.Model.Assignee;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Assignee
{
    public interface IAssigneeService<TEntity, TAssignee> where TEntity : IEntity where TAssignee : IAssignee
    {
        Task<TAssignee> GetCurrentAssigneeAsync(TEntity entity);
        IObservable<IEnumerable<TAssignee>> ObserveAssignees(TEntity entity);
        Task<TAssignee> SetAssigneeAsync(TEntity entity, AssigneeUpdateInfo assigneeInfo);
    }
}
