/*
 * Turns permission rule options into entity predicates. A single option becomes a delegate over
 * its context-aware or entity-only Evaluate. A list of options becomes a delegate that requires
 * every option to accept the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Helper.Permission;
using Business.Contract.Model;
using Business.Contract.Model.Permission;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Helper.Permission
{
    public class PermissionRuleOptionHelper : IPermissionRuleOptionHelper
    {
        private readonly ILogger _logger;

        public PermissionRuleOptionHelper(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
        }

        public Func<TEntity, bool> Evaluate<TEntity, TContext>(IPermissionRuleOption ruleOption, TContext context) where TEntity : IEntity
        {
            ruleOption.AssertNotNull(nameof(ruleOption));

            switch (ruleOption)
            {
                // Cases are tried in order, so an option implementing both interfaces uses the
                // context-aware form, with the context captured in the closure.
                case IPermissionRuleOption<TEntity, TContext> entityOptionWithContext:
                {
                    return (TEntity entity) => entityOptionWithContext.Evaluate(entity, context);
                }
                case IPermissionRuleOption<TEntity> entityOption:
                {
                    return entityOption.Evaluate;
                }
                default:
                {
                    // An option matching neither interface for TEntity is logged and accepts every
                    // entity, so it never restricts the result.
                    _logger.Warn($"Cannot evaluate Option [{ruleOption.GetType().Name}] with entity type [{typeof(TEntity).Name}]");
                    return t => true;
                }
            }
        }

        public Func<TEntity, bool> Evaluate<TEntity, TContext>(IEnumerable<IPermissionRuleOption> ruleOptions, TContext context) where TEntity : IEntity
        {
            ruleOptions.AssertNotNull(nameof(ruleOptions));

            if (!ruleOptions.Any())
            {
                return t => true;
            }

            // The captured enumerable is enumerated, and each option's delegate rebuilt, on every
            // call of the returned predicate. All stops at the first option that rejects the
            // entity.
            return t => ruleOptions
                .Select(c => Evaluate<TEntity, TContext>(c, context))
                .All(v => v(t));
        }
    }
}
