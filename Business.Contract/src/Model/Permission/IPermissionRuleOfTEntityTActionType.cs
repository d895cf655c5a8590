using System;

namespace Business.Contract.Model.Permission
{
    /// <summary>
    /// Describes a permission rule that applies to a specific action on an <see cref="IEntity"/>.
    /// </summary>
    /// <typeparam name="TEntity">The <see cref="IEntity"/> the rule applies to.</typeparam>
    /// <typeparam name="TActionType">The type of the action the rule applies to.</typeparam>
    public interface IPermissionRule<TEntity, TActionType> : IPermissionRule where TEntity : IEntity where TActionType : struct
    {
        /// <summary>
        /// Gets the action that the permission rule applies to.
        /// </summary>
        TActionType Action { get; }
    }
}
