/*
 * Turns one or several permission rule options plus a context into a predicate; TEntity must
 * implement IEntity, and the caller applies the returned Func to each entity.
 */
using Business.Contract.Model;

namespace Business.Contract.Helper.Permission
{
    using System;
    using System.Collections.Generic;
    using Model.Permission;

    public interface IPermissionRuleOptionHelper
    {
        Func<TEntity, bool> Evaluate<TEntity, TContext>(IPermissionRuleOption ruleOption, TContext context)
            where TEntity : IEntity;
        Func<TEntity, bool> Evaluate<TEntity, TContext>(IEnumerable<IPermissionRuleOption> ruleOptions, TContext context)
            where TEntity : IEntity;
    }
}
