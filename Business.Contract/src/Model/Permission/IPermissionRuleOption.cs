using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Model.Permission
{
    /// <summary>
    /// Describes a base option that evaluates an <see cref="IEntity"/> in regard to a specific permission rule with no <see cref="IPermissionContext"/>.
    /// </summary>
    public interface IPermissionRuleOption
    {
        /// <summary>
        /// Name shown for this option.
        /// </summary>
        string Label { get; }
    }

    /// <summary>
    /// Describes a base option that evaluates the state of a <see cref="IEntity"/> in regard to a permission rule with no <see cref="IPermissionContext"/>.
    /// </summary>
    /// <typeparam name="TEntity">The <see cref="IEntity"/> that will be evaluated.</typeparam>
    public interface IPermissionRuleOption<in TEntity> : IPermissionRuleOption where TEntity : IEntity
    {
        /// <summary>
        /// Checks the entity alone, without any context.
        /// </summary>
        bool Evaluate(TEntity entity);
    }

    /// <summary>
    /// Describes a base option that evaluates the state of a <see cref="IEntity"/> in regard to a permission rule and <see cref="IPermissionContext"/>.
    /// </summary>
    /// <typeparam name="TEntity">The <see cref="IEntity"/> that will be evaluated.</typeparam>
    /// <typeparam name="TContext">The <see cref="IPermissionContext"/> in which the evaluation will be performed.</typeparam>
    public interface IPermissionRuleOption<in TEntity, TContext> : IPermissionRuleOption where TEntity : IEntity
    {
        /// <summary>
        /// Checks the entity together with the given context.
        /// </summary>
        bool Evaluate(TEntity entity, TContext context);
    }
}
