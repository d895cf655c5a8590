/*
 * Decides whether an action is allowed for a permission context by matching a live stream of
 * permission rules against that context. The constructor turns the rule source into a shared
 * replay-of-one stream. IsActionAllowed and RulesGrantingTheAction pair the latest rule set with
 * every property change of the context and re-run the same checks each time. A missing user or
 * project, no rules, or no rules for the action gives false or an empty set. Otherwise the
 * condition helper's per-rule match streams are combined. ActionOptionFilter turns the granting
 * rules into a cached per-entity predicate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Reactive.Extensions;
using Business.Contract.Helper.Permission;
using Business.Contract.Model;
using Business.Contract.Model.Permission;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;

namespace Business.Service.Permission
{
    /// <summary>
    /// Generic base for permission services. TActionType is a struct and rules are picked by
    /// comparing their Action to the requested one with Equals.
    /// </summary>
    internal abstract class AbstractResourcePermissionService<TRule, TEntity, TActionType, TContext> : DisposableReactiveObject, IPermissionService<TRule, TEntity, TActionType, TContext>
        where TRule : IPermissionRule<TEntity, TActionType>
        where TEntity : IEntity where TActionType : struct where TContext : IPermissionContext
    {
        private readonly IObservable<IEnumerable<TRule>> _permissionRulesReplaySubject;
        private readonly ILogger _logger;
        private readonly IPermissionRuleConditionHelper _permissionRuleConditionHelper;
        private readonly IPermissionRuleOptionHelper _permissionRuleOptionHelper;

        protected AbstractResourcePermissionService(ILogger logger, IObservable<IEnumerable<TRule>> permissionRuleSource, IPermissionRuleConditionHelper permissionRuleConditionHelper, IPermissionRuleOptionHelper permissionRuleOptionHelper)
        {
            logger.AssertNotNull(nameof(logger));
            permissionRuleSource.AssertNotNull(nameof(permissionRuleSource));
            permissionRuleConditionHelper.AssertNotNull(nameof(permissionRuleConditionHelper));
            permissionRuleOptionHelper.AssertNotNull(nameof(permissionRuleOptionHelper));

            _logger = logger;
            _permissionRuleConditionHelper = permissionRuleConditionHelper;
            _permissionRuleOptionHelper = permissionRuleOptionHelper;

            // Replay(1) keeps the most recent rule set, and Connect subscribes to the source
            // straight away and only once. Each later subscriber gets the current rules at once
            // without resubscribing the source. The connection is released when Disposables is
            // disposed.
            var permissionRulesReplaySubject = permissionRuleSource.Replay(1);
            permissionRulesReplaySubject.Connect()
                                        .DisposeWith(Disposables);

            _permissionRulesReplaySubject = permissionRulesReplaySubject;

            // Because of the replay, this logs once for the rule set already held and once for
            // each later update.
            _permissionRulesReplaySubject.Subscribe(_ => { _logger.Debug("Permission rules updated!"); })
                                         .DisposeWith(Disposables);
        }

        /// <summary>
        /// AsObservable hides the connectable stream, so callers can subscribe but cannot connect
        /// it again.
        /// </summary>
        public IObservable<IEnumerable<TRule>> PermissionRules => _permissionRulesReplaySubject.AsObservable();

        protected IObservable<IEnumerable<TRule>> PermissionRulesReplaySubject => _permissionRulesReplaySubject;

        protected IPermissionRuleConditionHelper ConditionHelper => _permissionRuleConditionHelper;

        /// <summary>
        /// Emits nothing until the rule source has produced at least one rule set, then emits again
        /// after each rule update, each context property change and each change in a rule's
        /// condition result.
        /// </summary>
        public virtual IObservable<bool> IsActionAllowed(TActionType action, TContext context)
        {
            Func<TRule, bool> actionMatch = r => r.Action.Equals(action);
            // StartWith gives the property-change side an initial value, so the first rule set is
            // evaluated without waiting for the context to change. Later PropertyChanged events
            // only re-emit the current rules to force a re-check.
            return PermissionRulesReplaySubject.CombineLatest(Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => context.PropertyChanged += h,
                                                                                                                                                 h => context.PropertyChanged -= h)
                                                                     .Select(_ => Unit.Default)
                                                                     .StartWith(Unit.Default),
                                                              (rules, _) => rules)
                                               .Select(rules =>
                                               {
                                                   // Without both a user and a project, nothing can be
                                                   // granted, so the answer is false whatever the rules
                                                   // say.
                                                   if (context.User == null
                                                    || context.Project == null)
                                                   {
                                                       return Observable.Return(false);
                                                   }

                                                   if (!rules.Any())
                                                   {
                                                       return Observable.Return(false);
                                                   }

                                                   // ToList fixes the matching rules once per
                                                   // evaluation, so the enumeration is not repeated for
                                                   // Any and Select.
                                                   var actionRules = rules.Where(actionMatch).ToList();

                                                   if (!actionRules.Any())
                                                   {
                                                       return Observable.Return(false);
                                                   }

                                                   // Each matching rule's condition stream is paired
                                                   // with its rule. CombineLatest waits until every
                                                   // rule has produced a value, then the action is
                                                   // allowed if any rule matches. For example, rule A
                                                   // emitting false and rule B emitting true gives
                                                   // true. The Switch below drops the previous
                                                   // evaluation whenever rules or context change.
                                                   return actionRules.Select(r => _permissionRuleConditionHelper.Matches(r, context)
                                                                                                                .Select(v => new { Rule = r, Value = v }))
                                                                     .CombineLatest()
                                                                     .Do(x => _logger.LazyLog(LogLevel.Debug,
                                                                                              () => $"Rule: '{string.Join(",", x.Select(v => $"{{R:{v.Rule}|M:{v.Value}}}"))}'" +
                                                                                                    $" on context: ${context}"))
                                                                     .Select(x => x.Any(v => v.Value));
                                               })
                                               .Switch()
                                               .Do(a => _logger.LazyLog(LogLevel.Debug,
                                                                        () => $"Action [{action}] is {(a ? "" : "not ")}allowed given the current context"));
        }

        /// <summary>
        /// Each time the set of granting rules changes, a new filter is built, so the previous
        /// filter's cache is no longer used.
        /// </summary>
        public virtual IObservable<Func<T, bool>> ActionOptionFilter<T>(TActionType action, TContext context) where T : IEntity
        {
            return RulesGrantingTheAction(action, context)
                  .Select(rules => ActionOptionFilter<T>(rules, context))
                  .Do(a => _logger.LazyLog(LogLevel.Debug,
                                           () => $"Action [{action}] option filter method has been refreshed"));
        }

        /// <summary>
        /// Uses the same pipeline as IsActionAllowed but emits the rules whose conditions currently
        /// match instead of a bool. An empty sequence here stands for the false cases there.
        /// </summary>
        protected IObservable<IEnumerable<TRule>> RulesGrantingTheAction(TActionType action, TContext context)
        {
            Func<TRule, bool> actionMatch = r => r.Action.Equals(action);
            // FromPropertyChangedPattern plays the same role as the explicit FromEventPattern
            // subscription in IsActionAllowed.
            return PermissionRulesReplaySubject.CombineLatest(context.FromPropertyChangedPattern()
                                                                     .Select(_ => Unit.Default)
                                                                     .StartWith(Unit.Default),
                                                              (rules, _) => rules)
                                               .Select(rules =>
                                               {
                                                   if (context.User == null
                                                    || context.Project == null)
                                                   {
                                                       return Observable.Return(Enumerable.Empty<TRule>());
                                                   }

                                                   if (!rules.Any())
                                                   {
                                                       return Observable.Return(Enumerable.Empty<TRule>());
                                                   }

                                                   var actionRules = rules.Where(actionMatch).ToList();

                                                   if (!actionRules.Any())
                                                   {
                                                       return Observable.Return(Enumerable.Empty<TRule>());
                                                   }

                                                   // Keeps only the rules whose latest condition value
                                                   // is true, in the order of the action's rules.
                                                   return actionRules.Select(r => _permissionRuleConditionHelper.Matches(r, context)
                                                                                                                .Select(v => new { Rule = r, Value = v }))
                                                                     .CombineLatest()
                                                                     .Do(x => _logger.LazyLog(LogLevel.Debug,
                                                                                              () => $"Rule: '{string.Join(",", x.Select(v => $"{{R:{v.Rule}|M:{v.Value}}}"))}'" +
                                                                                                    $" on context: ${context}"))
                                                                     .Select(x => x.Where(v => v.Value)
                                                                                   .Select(v => v.Rule));
                                               })
                                               .Switch()
                                               .Do(a => _logger.LazyLog(LogLevel.Debug,
                                                                        () => $"Action [{action}] is {(a.Any() ? "" : "not ")}allowed given the current context"));
        }

        /// <summary>
        /// Builds a predicate that accepts an entity if any of the given rules' option filters
        /// accepts it. The rules are enumerated again on each cache miss.
        /// </summary>
        protected Func<T, bool> ActionOptionFilter<T>(IEnumerable<TRule> rules, TContext context) where T : IEntity
        {
            // With no granting rules, every entity is rejected and no cache is created.
            if (!rules.Any())
            {
                return a => false;
            }

            // The cache lives as long as the returned predicate and is keyed by the entity's
            // equality. ConcurrentDictionary allows the predicate to be called from several
            // threads.
            IDictionary<T, bool> cache = new ConcurrentDictionary<T, bool>();

            bool Filter(T t)
            {
                // On a miss, a filter is built for each rule through MakeFilter and the entity is
                // tested in turn. Any stops at the first rule that accepts it, so later rules'
                // filters are then not built.
                if (!cache.TryGetValue(t, out var matches))
                {
                    matches = rules.Select(r => new
                                   {
                                       Rule = r,
                                       Value = _permissionRuleOptionHelper.MakeFilter(r, context)
                                   })
                                   .Any(e => e.Value(t));

                    // The indexer assignment stores the computed value for later calls with an
                    // equal entity.
                    cache[t] = matches;
                }

                return matches;
            }

            return Filter;
        }
    }
}
