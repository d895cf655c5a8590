namespace Business.Contract.Helper.Permission
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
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
        /// The rule's options filter the entities the action offers (statuses, profiles, teams), each
        /// read as its own type.
        /// </summary>
        public static Func<IEntity, bool> MakeFilter<TEntity, TActionType, TContext>(this IPermissionRuleOptionHelper helper, IPermissionRule<TEntity, TActionType> rule, TContext context)
            where TEntity : IEntity where TActionType : struct
        {
            var evaluate = typeof(IPermissionRuleOptionHelper).GetMethods()
                .Single(m => m.Name == nameof(IPermissionRuleOptionHelper.Evaluate) && m.GetParameters()[0].ParameterType == typeof(IEnumerable<IPermissionRuleOption>));

            return e => (bool)((Delegate)evaluate.MakeGenericMethod(e.GetType(), typeof(TContext)).Invoke(helper, new object[] { rule.Options, context })).DynamicInvoke(e);
        }
    }
}
