namespace Business.Contract.Helper.Permission
{
    using System;
    using Model;
    using Model.Permission;

    /// <summary>
    /// Evaluates a whole rule: its conditions against a context, its options against an entity.
    /// </summary>
    public static class PermissionRuleHelperExtensions
    {
        public static IObservable<bool> Matches<TContext>(this IPermissionRuleConditionHelper helper, IPermissionRule rule, TContext context)
        {
            return helper.Evaluate(rule.Conditions, context);
        }

        /// <summary>
        /// Entities that are not of the rule's entity type do not pass.
        /// </summary>
        public static Func<IEntity, bool> MakeFilter<TEntity, TActionType, TContext>(this IPermissionRuleOptionHelper helper, IPermissionRule<TEntity, TActionType> rule, TContext context)
            where TEntity : IEntity where TActionType : struct
        {
            var filter = helper.Evaluate<TEntity, TContext>(rule.Options, context);

            return e => e is TEntity entity && filter(entity);
        }
    }
}
