using Business.Contract.Model;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using System;
using System.Threading.Tasks;

namespace Business.Contract.Service.Permission
{
    /// <summary>
    ///     Service enables management and retrieve of user permissions inside one project.
    /// </summary>
    public interface IPermissionService
    {
        /// <summary>
        ///     Asynchronously load the <see cref="IUser"/>'s permissions in a <see cref="IProject"/>.
        ///     Permissions are loaded once per <see cref="IUserCycle" />.
        /// </summary>
        Task ReloadPermissionsAsync(IUser user, IProject project);
    }

    /// <summary>
    ///     Service providing permissions for an entity type.
    /// </summary>
    /// <typeparam name="TRule">Rule type.</typeparam>
    /// <typeparam name="TEntity">Entity this permission service provide permission for.</typeparam>
    /// <typeparam name="TActionType">Action type.</typeparam>
    /// <typeparam name="TContext">Permission context.</typeparam>
    public interface IPermissionService<TRule, TEntity, TActionType, TContext> 
        where TRule : IPermissionRule<TEntity, TActionType>
        where TEntity : IEntity
        where TActionType : struct
    {
        /// <summary>
        ///     All permission rules tied to this service.
        /// </summary>
        IObservable<System.Collections.Generic.IEnumerable<TRule>> PermissionRules { get; }

        /// <summary>
        ///     Observe if the specified action is allowed by the current <see cref="IUser" />.
        /// </summary>
        /// <param name="action">Action to check permission to.</param>
        /// <param name="context">Context of the action request.</param>
        /// <returns>
        ///     An observable which emits <c>true</c> if the action is allowed, <c>false</c> if otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <paramref name="context"/> is <c>null</c>.</exception>
        IObservable<bool> IsActionAllowed(
            TActionType action,
            TContext context);

        /// <summary>
        ///     Observe filter to use to get permitted entities for the current <see cref="IUser" />.
        /// </summary>
        /// <param name="action">Action to check permission to.</param>
        /// <param name="context">Context of the action request.</param>
        /// <returns>
        ///     An observable which emits a <see cref="Func{T,TResult}"/> if the action can be filtered, <c>null</c>
        ///     otherwise. The <see cref="Func{T, TResult}"/> will return <c>true</c> if its T parameter is
        ///     allowed, <c>false</c> otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <paramref name="context"/> is <c>null</c>.</exception>
        IObservable<Func<T, bool>> ActionOptionFilter<T>(
            TActionType action,
            TContext context)
            where T : IEntity;
    }
}
