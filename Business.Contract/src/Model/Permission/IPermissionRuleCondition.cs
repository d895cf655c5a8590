using Business.Contract.Service.Permission.PermissionContext;
using System;

namespace Business.Contract.Model.Permission
{
    /// <summary>
    /// Describes a condition of a permission rule, whatever the <see cref="IPermissionContext"/> it is evaluated in.
    /// </summary>
    public interface IPermissionRuleCondition
    {
    }

    /// <summary>
    /// Describes an action that evaluates the conditions of a specific permission rule in regard to a <see cref="IPermissionContext"/>.
    /// </summary>
    /// <typeparam name="TContext"><see cref="IPermissionContext"/> in which the conditions will be evaluated.</typeparam>
    public interface IPermissionRuleCondition<in TContext> : IPermissionRuleCondition where TContext : IPermissionContext
    {
        /// <summary>
        /// Evaluates the rule of the permission condition in regard to a <see cref="IPermissionContext"/>.
        /// </summary>
        /// <param name="context">The <see cref="IPermissionContext"/> in which the conditions will be evaluated.</param>
        /// <returns>An <see cref="IObservable{T}"/> that emits a single <see cref="bool"/> indicating whether the requirements are met.</returns>
        IObservable<bool> Evaluate(TContext context);
    }
}
