/*
 * Evaluates one rule condition or a sequence of them against a context of any type, giving the
 * results as an observable of booleans.
 */
namespace Business.Contract.Helper.Permission
{
    using System;
    using System.Collections.Generic;
    using Model.Permission;

    public interface IPermissionRuleConditionHelper
    {
        IObservable<bool> Evaluate<TContext>(IPermissionRuleCondition ruleCondition, TContext context);
        IObservable<bool> Evaluate<TContext>(IEnumerable<IPermissionRuleCondition> ruleConditions, TContext context);
    }
}
